// SelreNex's account tracking (licence manager and CL_Main_Settings' account table), as the add-ins' configuration calls it,
// the environment settings in CL_Main_Settings, and the query dialog on the host's grid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Cobra.Common;
using DevExpress.XtraEditors;
using LannoVio.Entities;
using LannoVio.Modules;
using SelreNex;
using SelreNex.CL_Newsletter;
using SelreNex.Entities;
using SelreNex.Logger;
using SelreNex.staticFunctions;
using Tests.Host;
using Xunit;
using static Tests.Support.Helpers;

namespace Tests.Library
{
    /// <summary>
    /// cls_DBTable_Main_Settings keeps the system database it first meets, so this runs on the host's services
    /// with the CL Admin tests; Query works on the host's grid.
    /// </summary>
    [Collection("Host")]
    public class AccountTrackingTests
    {
        private readonly HostFixture fixture;

        public AccountTrackingTests(HostFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ConfiguredAccountsAreTrackedOnceInTheSystemDatabaseAndCounted()
        {
            IARXLogger logger = new GALROZALogger(Path.Combine(fixture.Host.Settings.SystemPath, "RenraNex", "Einstellungen", "SnapAddyLoggerConfig.xml"),
                "LannoVio.Entities.SnapAddyLogger");
            Assert.Equal(1, new cls_DBTable_Main_Settings().CheckAccountInstallation());
            // The snapAddy add-in's accounts, stored with encrypted keys as its configuration stores them.
            var manager = new ProgrammManager(Uow);
            manager.CheckAndFixDatabaseTables(manager.UpdatedTable);
            Uow.ExecuteSql("DELETE FROM CL_snapaddy_Accounts", 60);
            new DatabaseManager(Uow).StoreAllAccounts(new List<SnapAddyAccount>
            {
                new SnapAddyAccount { Name = "Messe", apiKey = CL_Secure_Password.Encrypt("demo-api-key-1") },
                new SnapAddyAccount { Name = "Außendienst", apiKey = CL_Secure_Password.Encrypt("demo-api-key-2") },
            });
            var licence = new cls_LicenseManager("", "");

            licence.TrackConfiguredAccounts(Functions.Module.snapaddy, logger, "CL_snapaddy_Accounts", "apikey", "snapADDy");
            licence.TrackConfiguredAccounts(Functions.Module.snapaddy, logger, "CL_snapaddy_Accounts", "apikey", "snapADDy");

            Assert.Equal(2, licence.CountUsedAccounts(Functions.Module.snapaddy, logger));
            Assert.Equal(0, licence.CountUsedAccounts(Functions.Module.newsletter, logger));
            Assert.Equal(1, Convert.ToInt32(CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.ExecuteScalar(
                "SELECT COUNT(*) FROM GALROZA_AccountSettings WHERE AccountData = @key AND Info = @info AND DateTracked IS NOT NULL",
                new[] { "@key", "@info" }, new object[] { "demo-api-key-2", "snapADDy" })));
        }

        [Fact]
        public void StoringTheEnvironmentSettingsLeavesNoConnectionHeld()
        {
            var settings = new cls_DBTable_Main_Settings();
            Assert.Equal(1, settings.CheckInstallation());
            int held = HeldConnections(fixture.Sql.Port);
            settings.SetSettings();
            Assert.Equal(held, HeldConnections(fixture.Sql.Port));
            Assert.Equal(fixture.Host.Settings.Server, settings.GetValue(cls_DBTable_Main_Settings.SqlServer));
        }

        [Fact]
        public void QueryOptionsThatReadTheQueryTableLeaveNoConnectionHeld()
        {
            fixture.Host.View.AddToQuery(1);
            fixture.Host.View.AddToQuery(2);
            int held = HeldConnections(fixture.Sql.Port);
            try
            {
                // "New query" (preselected) and "search within".
                foreach (int option in new[] { 0, 2 })
                {
                    AnsweringForms(form => form is Query query ? () =>
                    {
                        Find<RadioGroup>(query, "radioQuery").SelectedIndex = option;
                        Click(Find<Control>(query, "btnConfirm"));
                    } : (Action)null, () => new Query(new List<int> { 2, 3 }).ShowDialog());
                }
                Assert.Equal(new[] { 2, 3 }, fixture.Host.View.QueriedIds());
                Assert.Equal(held, HeldConnections(fixture.Sql.Port));
            }
            finally
            {
                // The other tests of the collection work on the whole grid.
                Uow.ExecuteNonQuery("DELETE FROM QUERY_ADDRESSES");
                fixture.Host.View.SetQuery(false);
            }
        }
    }
}
