// SelreNex's handlers as the add-ins call them: a table description's deep copy, the log level in the logger's
// settings file and the account filter by permission.
using System;
using System.Collections.Generic;
using System.IO;
using SelreNex.Entities;
using SelreNex.Logger;
using SelreNex.Modules;
using SelreNex.staticFunctions;
using Tests.Support;
using Xunit;

namespace Tests.Library
{
    /// <summary>
    /// On a fresh database, which has none of the add-ins' tables.
    /// </summary>
    public class HandlerTests : IClassFixture<CobraFixture>
    {
        /// <summary>
        /// One logger is built from the fixture's system path for each test instance and is passed
        /// to both handlers below.
        /// </summary>
        private readonly IARXLogger logger;

        public HandlerTests(CobraFixture cobra)
        {
            // The settings file lies under the fixture's system path, and the second argument is
            // passed as it stands.
            logger = new GALROZALogger(Path.Combine(cobra.SystemPath, "RenraNex", "Einstellungen", "SnapAddyLoggerConfig.xml"),
                "LannoVio.Entities.SnapAddyLogger");
        }

        [Fact]
        public void DeepCopyKeepsTheVersionAndHasForeignKeysOfItsOwn()
        {
            var table = new DatabaseTable("CL_snapaddy_Mapping", new ForeignKeys(new List<ForeignKeyReference>
                { new ForeignKeyReference("CL_snapaddy_Accounts", "accountId", "ID", null, true) }), new List<DatabaseFields>(), false, 2);
            DatabaseTable copy = table.DeepCopy();
            // Adding a foreign key to the copy must leave the original's reference list alone: the
            // copy ends with two references and the original keeps one.
            copy.AddForeignKey("AP_FIELDINFOS", "cobraField", "ID", null, false);

            Assert.Equal(2, copy.Version);
            Assert.Equal(2, copy.ForeignKeys.References.Count);
            Assert.Single(table.ForeignKeys.References);
        }

        [Fact]
        public void StoredLogLevelIsReportedAsStored()
        {
            var files = new FileHandler(logger);
            // StoreLogLevel returns a tuple of an exception and a success flag, and success shows
            // as a null exception with true.
            Assert.Equal(((Exception)null, true), files.StoreLogLevel("DEBUG", "SnapAddyLoggerConfig.xml"));
            // Item2 of GetLogLevel's tuple carries the level read back from the same file.
            Assert.Equal("DEBUG", files.GetLogLevel("SnapAddyLoggerConfig.xml").Item2);
        }

        [Fact]
        public void WithoutPermissionTablesEveryAccountIsKeptWhilePermissionsAreOff()
        {
            var accounts = new List<SnapAddyAccount> { new SnapAddyAccount(1, "Messe", "demo-api-key-1", null) };
            var permissions = new PermissionHandler(Functions.Module.snapaddy, logger);
            // With permissions off, the same list instance comes back untouched. With them on, the
            // test expects an empty List<Account>, because the fresh database has no permission
            // table.
            Assert.Same(accounts, permissions.FilterAccountsbyPermissions(accounts, false, "CL_snapaddy_Licenced_User"));
            Assert.Empty((List<Account>)permissions.FilterAccountsbyPermissions(accounts, true, "CL_snapaddy_Licenced_User"));
        }
    }
}
