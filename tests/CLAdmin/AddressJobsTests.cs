// The CL Admin add-in's licence dialog and, behind its licence check, the address jobs and the module-settings stores.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Commands.Extern.Classes;
using Cobra.Common.Commands.Extern.Interfaces;
using Cobra.Common.ProtocolParser.Interfaces;
using Cobra.Host;
using DevExpress.XtraEditors;
using SelreNex;
using Tests.Host;
using Xunit;
using static Tests.Support.Helpers;

namespace Tests.CLAdmin
{
    /// <summary>
    /// No licence key is made: the tab is read as the host composes it, and the commands behind the check are
    /// created and run as the tab would run them, on addresses each test adds.
    /// </summary>
    [Collection("Host")]
    public class AddressJobsTests
    {
        /// <summary>
        /// The host shared by the Host collection: its settings give the path the add-ins are
        /// loaded from, and its view gives the current record.
        /// </summary>
        private readonly HostFixture fixture;

        public AddressJobsTests(HostFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>In the address database; the values are the parameters @p0, @p1 ...</summary>
        private static object Scalar(string sql, params object[] values) => Scalar(Uow, sql, values);

        /// <summary>In the system database; the values are the parameters @p0, @p1 ...</summary>
        private static object SystemScalar(string sql, params object[] values) => Scalar(CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB, sql, values);

        /// <summary>
        /// Parameter names come from each value's position, so every value gets a name and the SQL
        /// must number its parameters in the same order. The two wrappers above differ only in the
        /// unit of work they pass here, which picks the database.
        /// </summary>
        private static object Scalar(Cobra.Common.UnitOfWorkManagement.CobraUnitOfWork uow, string sql, object[] values) =>
            uow.ExecuteScalar(sql, values.Select((v, i) => "@p" + i).ToArray(), values);

        /// <summary>A new address, made the current record as a click in the grid does.</summary>
        private static int Current(string mainSubMark, string firstName, string lastName)
        {
            // The INSERT and SCOPE_IDENTITY run in one batch, so the id returned is this row's
            // own. Every address gets the same company, position, street, city and phone, so the
            // successor test can check that these were carried over. INACTIVE starts at 0.
            int id = Convert.ToInt32(Uow.ExecuteScalar("INSERT INTO ADDRESSES (GUID, MAINSUBMARK, COMPANY0, FIRSTNAME0, LASTNAME0, POSITION0, STREET0, CITY0, PHONE0, INACTIVE) "
                + "VALUES (NEWID(), @mark, @company, @first, @last, @position, @street, @city, @phone, @inactive); SELECT CAST(SCOPE_IDENTITY() AS int)",
                new[] { "@mark", "@company", "@first", "@last", "@position", "@street", "@city", "@phone", "@inactive" },
                new object[] { mainSubMark, "Muster GmbH", firstName, lastName, "Einkauf", "Hauptstraße 1", "Berlin", "030 1234569", 0 }));
            // The commands under test take no id. They act on whatever record this navigation
            // leaves current, so each test must select the address before it runs a command.
            Select(id);
            return id;
        }

        /// <summary>
        /// The parser is resolved from the host container on every call. The URL names the
        /// ADDRESSES table and the row by its ID, the same route a click in the grid takes.
        /// </summary>
        private static void Select(int id) => CobraMain.Container.ResolveType<ICobraProtocolParser>().ProceedCobraURL("cobra://goto/ADDRESSES/ID=" + id);

        /// <summary>
        /// Value throws when no record is current, so a lost selection fails the test instead of
        /// giving a wrong id.
        /// </summary>
        private int SelectedId => fixture.Host.View.CurrentId.Value;

        /// <summary>The dialog's input fields carry no control name.</summary>
        private static TextEdit Edit(DlgNachfolger dialog, string field) =>
            (TextEdit)typeof(DlgNachfolger).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);

        [Fact]
        public void WithoutAKeyTheTabHoldsOnlyTheLicenceCommandAndItsDialogRefusesAnInvalidPair()
        {
            // Loads the add-ins from the host's system path as the host does. The tabs checked
            // below are therefore the ones a start without a licence key builds.
            List<IExternalModule> modules = ModuleLoader.Load(fixture.Host.Settings.SystemPath);
            // Asserts that the named module adds exactly one tab, captioned CL Admin, that holds
            // exactly one command across all its groups. That command is the licence command, and
            // it is returned. Assert.Single fails on none as well as on several.
            IExternalCommand LicenceOnlyTab(string module)
            {
                RibbonTab tab = Assert.Single(modules.Single(m => m.GetType().Name == module).Tabs);
                Assert.Equal("CL Admin", tab.Name);
                IExternalCommand command = Assert.Single(tab.Groups.SelectMany(g => g.Commands));
                Assert.Equal("Lizenzverwaltung", command.Caption);
                return command;
            }
            // Init_CRMFunctions builds its tab in the init() that the host calls.
            LicenceOnlyTab("Init_CRMFunctions");
            // Only the RibbonExtension command is run. The Init_CRMFunctions tab is checked for
            // its shape alone.
            IExternalCommand licence = LicenceOnlyTab("RibbonExtension");

            var shown = new List<string>();
            // Every form opened while licence.Execute runs is offered to this callback. The
            // callback returns the steps that answer that form, or null for forms the test does
            // not answer.
            AnsweringForms(form =>
            {
                if (form.GetType().Name == "Dlg_LicenseData")
                    return () =>
                    {
                        Find<TextEdit>(form, "editLicenseOwner").Text = "Muster GmbH";
                        // 52 digits: shorter than a code, which is owner code, expiry and modules (55).
                        Find<MemoEdit>(form, "editLicenseNo").Text = new string('7', 52);
                        // The refusal can come back in two ways. An exception from the click
                        // handler arrives wrapped in TargetInvocationException, and a status
                        // dialog (answered below) adds its label text. Both record the message,
                        // and the final assert allows exactly one message, so only one of the two
                        // may happen.
                        try
                        {
                            Click(Find<Control>(form, "simpleButton1"));
                        }
                        catch (TargetInvocationException ex)
                        {
                            shown.Add(ex.InnerException.Message);
                        }
                        // The licence dialog is closed whatever the OK click did, so that
                        // licence.Execute returns and the test can go on.
                        Click(Find<Control>(form, "btnClose"));
                    };
                if (form.GetType().Name == "Dlg_StatusMessage")
                    return () =>
                    {
                        shown.Add(Find<Control>(form, "lblMessage").Text);
                        Click(Find<Control>(form, "btnOK"));
                    };
                return null;
            }, licence.Execute);

            Assert.Equal(new[] { "Die Lizenz ist nicht gültig." }, shown);
            // Both licence settings read as empty strings, so the refused pair was written neither
            // as code nor as owner.
            Assert.Equal("", SystemScalar("SELECT Value FROM CL_Main_Settings WHERE Setting = @p0", "LicenseCode"));
            Assert.Equal("", SystemScalar("SELECT Value FROM CL_Main_Settings WHERE Setting = @p0", "LicenseOwner"));
        }

        [Fact]
        public void SuccessorGetsANewAddressWithTheCompanyAndTheOldOneTurnsInactive()
        {
            // The old address is current when the command runs. Its main/sub mark N is expected to
            // carry over to the successor.
            int old = Current("N", "Petra", "Neumann");
            var command = new CL_NachfolgerCommand();
            // StateChanged is called first so that Enabled reflects the address just selected
            // before it is asserted.
            command.StateChanged(default, null);
            Assert.True(command.Enabled);

            var shown = new List<string>();
            // Counts how often the successor dialog opens. The first, refused OK must keep the
            // same dialog open rather than open a second one, so the count must end at 1.
            int dialogs = 0;
            AnsweringForms(form =>
            {
                if (form is DlgNachfolger dialog)
                    return () =>
                    {
                        dialogs++;
                        // First without a last name, which is refused; then with one.
                        Edit(dialog, "editFirstname").Text = "Lena";
                        // This click shows the last-name message, which the branch below answers,
                        // and leaves the dialog open. The first name is kept for the second click.
                        Click(Find<Control>(dialog, "btnOK"));
                        Edit(dialog, "editLastname").Text = "Vogel";
                        Edit(dialog, "editEmail").Text = "lena.vogel@example.com";
                        Click(Find<Control>(dialog, "btnOK"));
                    };
                // The refusal may be a MessageForm, whose text sits in a control named text, or a
                // status dialog, whose text sits in lblMessage.
                if (form.GetType().Name == "MessageForm" || form is Dlg_StatusMessage)
                    return () =>
                    {
                        // The two searches are joined, so First takes the text control if there is
                        // one, else the label. First throws if neither exists.
                        shown.Add(form.Controls.Find("text", true).Concat(form.Controls.Find("lblMessage", true)).First().Text);
                        Click(form.Controls.OfType<SimpleButton>().First());
                    };
                return null;
            }, command.Execute);

            Assert.Equal(1, dialogs);
            Assert.Equal(new[] { "Bitte geben Sie den Nachnamen des Nachfolgers ein." }, shown);
            // The command leaves the new address as the current record, so its id is read from the
            // view and not from the database.
            int successor = SelectedId;
            Assert.NotEqual(old, successor);
            // A single joined string checks several things at once. Company, street, city, phone
            // and position are copied from the old address, the names and e-mail come from the
            // dialog, the mark N is kept and the new address is active (0).
            Assert.Equal("Muster GmbH|Hauptstraße 1|Berlin|030 1234569|Einkauf|Lena|Vogel|lena.vogel@example.com|N|0",
                Scalar("SELECT COMPANY0 + '|' + STREET0 + '|' + CITY0 + '|' + PHONE0 + '|' + POSITION0 + '|' + FIRSTNAME0 + '|' + LASTNAME0 + '|' + EMAIL0 + '|' + MAINSUBMARK + '|' + CAST(INACTIVE AS nvarchar(1)) "
                    + "FROM ADDRESSES WHERE ID = @p0", successor));
            // The old address is set inactive, not deleted.
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT INACTIVE FROM ADDRESSES WHERE ID = @p0", old)));
            // The function the command makes sure of is recorded once.
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM sysobjects WHERE name = @p0 AND type = @p1", "CL_DecimalToBinary", "FN")));
        }

        [Fact]
        public void ConnectMakesARoleForTwoPersonsAThirdJoinsItAndReleaseUnlinksOne()
        {
            // The administrator's part: the role and link tables and the six settings of the Roles module.
            new cls_DBTable_Settings().CheckInstallation();
            // These are minimal tables with only the columns that the six settings below name. The
            // commands find the tables and columns through those settings.
            Uow.ExecuteSql("CREATE TABLE CL_ROLES (ID int IDENTITY(1,1) PRIMARY KEY, LASTNAME nvarchar(100), FIRSTNAME nvarchar(100))", 60);
            Uow.ExecuteSql("CREATE TABLE CL_ROLES_ADDRESSES (ID int IDENTITY(1,1) PRIMARY KEY, FK_ROLES int, FK_ADDRESSES int)", 60);
            var settings = new Dictionary<string, string>
            {
                ["Table_Roles"] = "CL_ROLES", ["Table_AddressLink"] = "CL_ROLES_ADDRESSES", ["Field_FKRoles"] = "FK_ROLES",
                ["Field_FKAddresses"] = "FK_ADDRESSES", ["Field_Lastname"] = "LASTNAME", ["Field_Firstname"] = "FIRSTNAME",
            };
            // UPDATE, not INSERT: every row must already exist after CheckInstallation. An UPDATE
            // that matches no row raises no error, so a missing row would quietly leave that
            // setting unset.
            foreach (var setting in settings)
                Uow.ExecuteNonQuery("UPDATE CL_Settings SET Value = @value WHERE Module = @module AND Setting = @setting",
                    new[] { "@value", "@module", "@setting" }, new object[] { setting.Value, "Roles", setting.Key });

            // One instance is reused for all four runs. The pending first person is held in the
            // command between runs, as the caption shows.
            var connect = new CL_RolesNewCommand();
            int first = Current("N", "Jonas", "Berg");
            connect.Execute();
            // After one run on its own, the command holds the first person and waits for a
            // partner.
            Assert.Equal("Verbinden mit ...", connect.Caption);
            int second = Current("N", "Mia", "Stein");
            connect.Execute();
            // The second run makes the role from the two persons and resets the caption, so the
            // next run starts a new pairing.
            Assert.Equal("Personen verbinden", connect.Caption);
            int third = Current("N", "Ole", "Brandt");
            // The third person is picked here. The run on the first person, who already has a
            // role, then adds the third to that role instead of making a second one.
            connect.Execute();
            Select(first);
            connect.Execute();

            // The role is named after the second person; all three are linked to it.
            Assert.Equal("Stein, Mia", Scalar("SELECT LASTNAME + ', ' + FIRSTNAME FROM CL_ROLES"));
            // In SQL Server the subquery (SELECT ID FROM CL_ROLES) fails when there is more than
            // one role row. This count therefore also proves that only one role was made.
            string links = "SELECT COUNT(*) FROM CL_ROLES_ADDRESSES WHERE FK_ROLES = (SELECT ID FROM CL_ROLES) AND FK_ADDRESSES IN (@p0, @p1, @p2)";
            Assert.Equal(3, Convert.ToInt32(Scalar(links, first, second, third)));

            var release = new CL_RolesDeleteCommand();
            Select(second);
            // With the second person current, StateChanged must enable release, because that
            // person is linked to the role.
            release.StateChanged(default, null);
            Assert.True(release.Enabled);
            release.Execute();
            // Two links are left, and the subquery still finds the role, so only the second
            // person's link was removed and the role itself stays.
            Assert.Equal(2, Convert.ToInt32(Scalar(links, first, second, third)));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CL_ROLES_ADDRESSES WHERE FK_ADDRESSES = @p0", second)));
            // Releasing does not move the selection. The second person is still current.
            Assert.Equal(second, SelectedId);
        }

        [Fact]
        public void ModuleSettingStoresCreateTheirTablesAndKeepValues()
        {
            var moduleSettings = new cls_DBTable_Settings();
            // The database is shared by the collection, so another test may already have made this
            // table. The expected 1 must hold whether this call creates the table or finds it.
            Assert.Equal(1, moduleSettings.CheckInstallation());
            // The value holds an apostrophe and an umlaut. It reads back unchanged only if the
            // store keeps the quote out of the SQL text and keeps Unicode.
            moduleSettings.SetValue("Map", "GoogleKey", "schlüssel'1");
            Assert.Equal("schlüssel'1", moduleSettings.GetValue("Map", "GoogleKey"));
            // An unknown setting reads as an empty string, not null.
            Assert.Equal("", moduleSettings.GetValue("Map", "Unbekannt"));

            var mainSettings = new cls_DBTable_Main_Settings();
            Assert.Equal(1, mainSettings.CheckInstallation());
            // The main store is keyed by the setting alone, with no module.
            mainSettings.SetValue("ActivationClient", "PC-01");
            Assert.Equal("PC-01", mainSettings.GetValue("ActivationClient"));
            // Each store shows its own description.
            Assert.NotEqual(mainSettings.Caption, moduleSettings.Caption);

            var languages = new cls_DBTable_Languages();
            // No CheckInstallation is called for this store. The three rows are counted straight
            // after the store is constructed.
            Assert.Equal(3, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CL_Languages")));
            Assert.Equal(0, languages.GetNoActiveLanguages());
        }
    }
}
