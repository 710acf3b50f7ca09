// The snapAddy configuration dialog and its sub-dialogs, driven through their controls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LannoVio.Entities;
using LannoVio.Modules;
using SelreNex.CL_Newsletter;
using SelreNex.Entities;
using SelreNex.Entities.Permission;
using SelreNex.Modules;
using SelreNex.staticFunctions;
using SnapAddy_API.Dialogs;
using Tests.Support;
using Xunit;

namespace Tests.SnapAddy
{
    /// <summary>
    /// "Einstellungen": the configuration dialog saves through ConfigurationModule.StoreConfiguration
    /// and shows the stored state again; the account and contact-type dialogs check their input.
    /// </summary>
    public class ConfigurationTests : IClassFixture<CobraFixture>
    {
        /// <summary>
        /// Class fixture shared by all tests here, so accounts and settings written by one test
        /// remain for the next.
        /// </summary>
        private readonly CobraFixture cobra;

        /// <summary>
        /// xUnit builds a new instance for each test, so this setup runs before every test and must
        /// tolerate tables, fields and groups that already exist.
        /// </summary>
        public ConfigurationTests(CobraFixture cobra)
        {
            this.cobra = cobra;
            // What the add-in's start does: its tables, the snapAddy fields and the default group.
            var manager = new ProgrammManager(cobra.Uow);
            manager.CheckAndFixDatabaseTables(manager.UpdatedTable);
            manager.SetParticipantFields();
            // Creates the default group "Anwender" for the module; the tests tick it for single
            // users below.
            new PermissionHandler(Functions.Module.snapaddy, ProgramInfo.Logger)
                .SetDefaultPermissionsByModuleName(new Dictionary<string, bool> { { "Anwender", true } }, ProgramInfo.databaseName);
        }

        [Fact]
        public void SavedConfigurationIsStoredAndShownOnReopening()
        {
            var dialog = Open();
            // Adding an account leaves it selected in lbAccounts, which is where the next lines
            // take it from.
            AddAccount(dialog, "Messe", "demo-api-key-1");
            // A plain snapAddy field for the first name and a template of two fields for the
            // company.
            Assign(dialog, "FIRSTNAME0", "<Vorname>");
            Assign(dialog, "COMPANY0", "<Firma> (<Stadt>)");
            // Index 2 is stored as the setting value "2", checked after saving.
            Find<RadioGroup>(dialog, "rgDownloadSetting").SelectedIndex = 2;
            Find<CheckEdit>(dialog, "cePermissionActive").Checked = true;
            var account = (SnapAddyAccount)Find<ListBoxControl>(dialog, "lbAccounts").SelectedItem;
            Find<LookUpEdit>(dialog, "luePermissionAccounts").EditValue = account;
            // Ticks the group for user ADMIN only; the reopened dialog must show MM without it.
            ShowGroupsOf(dialog, "ADMIN").Single(g => g.Name == "Anwender").Selected = true;
            // Saving stores everything and closes the dialog.
            Click(Find<SimpleButton>(dialog, "btnSave"));

            Assert.False(dialog.Visible);
            int id = Convert.ToInt32(cobra.Scalar("SELECT ID FROM CL_snapaddy_Accounts WHERE Name = 'Messe'"));
            string key = (string)cobra.Scalar($"SELECT apikey FROM CL_snapaddy_Accounts WHERE ID = {id}");
            // The key is stored encrypted; only Decrypt gives the entered value back.
            Assert.NotEqual("demo-api-key-1", key);
            Assert.Equal("demo-api-key-1", CL_Secure_Password.Decrypt(key));
            // The entry "<Vorname>" is stored against the existing snapAddy field whose logical
            // name is FirstName.
            Assert.Equal("FirstName", MappedField(id, "FIRSTNAME0"));
            Assert.Equal("<Firma> (<Stadt>)", MappedField(id, "COMPANY0"));
            // A template is stored as a field of its own, flagged custom, under the template text.
            Assert.True(Convert.ToBoolean(cobra.Scalar("SELECT custom FROM CL_snapaddy_Fields WHERE logicalName = '<Firma> (<Stadt>)'")));
            Assert.Equal(2, Count($"SELECT COUNT(*) FROM CL_snapaddy_Mapping WHERE accountId = {id}"));
            Assert.Equal("2", Functions.readSetting("CL_snapaddy_LoadAllReports"));
            Assert.Equal(1, Count($"SELECT COUNT(*) FROM CL_snapaddy_Permissions_Mapping PM JOIN CL_snapaddy_Permissions_Group PG ON PM.GroupID = PG.ID WHERE PM.AccountID = {id} AND PG.Name = 'Anwender'"));

            // A fresh dialog reads everything back from the database, not from the closed one.
            dialog = Open();
            var accounts = Find<ListBoxControl>(dialog, "lbAccounts");
            // Selecting the account loads its mapping into gcMapping.
            accounts.SelectedItem = ((List<SnapAddyAccount>)accounts.DataSource).Single(a => a.Name == "Messe");
            var shown = (List<SnapAddyMapping>)Find<GridControl>(dialog, "gcMapping").DataSource;
            // The grid shows the entry in its bracketed form again, not the stored logical name.
            Assert.Equal("<Vorname>", shown.Single(m => m.cobraField.logicalName == "FIRSTNAME0").snapaddyField.currentLogicalName);
            Assert.Equal("<Firma> (<Stadt>)", shown.Single(m => m.cobraField.logicalName == "COMPANY0").snapaddyField.currentLogicalName);
            Assert.Equal(2, Find<RadioGroup>(dialog, "rgDownloadSetting").SelectedIndex);
            Assert.True(Find<CheckEdit>(dialog, "cePermissionActive").Checked);
            // Picking the account in the permission lookup loads each user's groups for it.
            Find<LookUpEdit>(dialog, "luePermissionAccounts").EditValue = accounts.SelectedItem;
            Assert.True(ShowGroupsOf(dialog, "ADMIN").Single(g => g.Name == "Anwender").Selected);
            Assert.False(ShowGroupsOf(dialog, "MM").Single(g => g.Name == "Anwender").Selected);
            // Cancel closes without saving.
            Click(Find<SimpleButton>(dialog, "btnCancel"));
            Assert.False(dialog.Visible);
        }

        [Fact]
        public void DeletedAccountLeavesNoMappingAndPermissionRows()
        {
            var dialog = Open();
            AddAccount(dialog, "Außendienst", "demo-api-key-2");
            Assign(dialog, "LASTNAME0", "<Nachname>");
            var account = (SnapAddyAccount)Find<ListBoxControl>(dialog, "lbAccounts").SelectedItem;
            Find<LookUpEdit>(dialog, "luePermissionAccounts").EditValue = account;
            ShowGroupsOf(dialog, "MM").Single(g => g.Name == "Anwender").Selected = true;
            Click(Find<SimpleButton>(dialog, "btnSave"));
            // The account object has carried its database ID since it was saved.
            int id = account.ID;
            Assert.Equal(1, Count($"SELECT COUNT(*) FROM CL_snapaddy_Mapping WHERE accountId = {id}"));
            Assert.Equal(1, Count($"SELECT COUNT(*) FROM CL_snapaddy_Permissions_Mapping WHERE AccountID = {id}"));

            dialog = Open();
            var accounts = Find<ListBoxControl>(dialog, "lbAccounts");
            accounts.SelectedItem = ((List<SnapAddyAccount>)accounts.DataSource).Single(a => a.ID == id);
            // Removes the account from the list at once; its rows stay in the database until the
            // save below.
            Click(Find<SimpleButton>(dialog, "btnDeleteAccount"));
            Assert.DoesNotContain(((List<SnapAddyAccount>)accounts.DataSource), a => a.ID == id);
            Click(Find<SimpleButton>(dialog, "btnSave"));

            Assert.False(dialog.Visible);
            // Saving deletes the account row together with its mapping and permission rows.
            Assert.Equal(0, Count($"SELECT COUNT(*) FROM CL_snapaddy_Accounts WHERE ID = {id}"));
            Assert.Equal(0, Count($"SELECT COUNT(*) FROM CL_snapaddy_Mapping WHERE accountId = {id}"));
            Assert.Equal(0, Count($"SELECT COUNT(*) FROM CL_snapaddy_Permissions_Mapping WHERE AccountID = {id}"));
        }

        [Fact]
        public void AccountDialogRefusesAnEmptyName()
        {
            // selectedAccount is static and outlives earlier tests, so it is cleared to prove this
            // dialog sets nothing on refusal.
            DlgSnapAddyConfiguration.selectedAccount = null;
            var dialog = new DlgSnapAddyAccount(new ManagerWrapper());
            dialog.Show();
            string message = null;
            // The message box is modal and the click only returns after it is answered, so the
            // answer must be set up before the click.
            AnswerMessage(text => message = text);
            Click(Find<SimpleButton>(dialog, "btnSaveMapping"));

            Assert.Equal("Bitte geben Sie einen Namen an", message);
            Assert.Null(DlgSnapAddyConfiguration.selectedAccount);
            Assert.True(dialog.Visible);
            // Closed here because the refusal leaves it open.
            dialog.Close();
        }

        [Fact]
        public void NewContactTypeRefusesAShortNameThatExists()
        {
            var dialog = new DlgNewContactType();
            dialog.Show();
            Find<TextEdit>(dialog, "teContactName").Text = "Telefon";
            // TE already exists in the system database, so OK must refuse it.
            Find<TextEdit>(dialog, "teContactShort").Text = "TE";
            string message = null;
            AnswerMessage(text => message = text);
            Click(Find<SimpleButton>(dialog, "btnOK"));

            Assert.StartsWith("Eine Kontaktart mit dem Kürzel TE existiert bereits.", message);
            Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
            // Still exactly one TE row: the refusal wrote nothing.
            Assert.Equal(1, Convert.ToInt32(CobraMainSystemScalar("SELECT COUNT(*) FROM ContactTypes WHERE ShortName = 'TE'")));
            dialog.Close();
        }

        [Fact]
        public void ContactSettingsOkStaysOpenWithoutPathAndStoresNoFormatThatFailsTheCheck()
        {
            // Documents of external places stay where they are, so a path is required.
            cobra.Uow.ExecuteNonQuery("UPDATE DMS_SETTINGS SET PropertyValue = @value WHERE PropertyName = 'OptionExternalDocument'",
                new[] { "@value" }, new object[] { "True" });
            // The finally block restores the DMS setting and closes the dialog, since the database
            // is shared with the other tests.
            var dialog = new DlgContactSettings(new ManagerWrapper());
            try
            {
                dialog.Show();
                var questionnaire = Find<LookUpEdit>(dialog, "lueQuestionary");
                questionnaire.EditValue = ((List<CobraField>)questionnaire.Properties.DataSource).First();
                var notes = Find<LookUpEdit>(dialog, "lueNotes");
                // NOTES0 is the note field whose format the check and the save act on.
                notes.EditValue = ((List<Field>)notes.Properties.DataSource).Single(f => f.logicalName == "NOTES0");
                var format = Find<MemoEdit>(dialog, "meNotes");
                format.Text = "Besuch von <Vorname>";
                string message = null;
                AnswerMessage(text => message = text);
                // The format check on its own accepts "Besuch von <Vorname>".
                Click(Find<SimpleButton>(dialog, "btnCheckNoteMapping"));
                Assert.Equal("Das angegebene Format ist korrekt", message);

                AnswerMessage(text => message = text);
                // With external documents switched on, OK without a location is refused and the
                // dialog stays open.
                Click(Find<SimpleButton>(dialog, "btnOK"));
                Assert.StartsWith("Laut der Einstellung der Dokumentenverwaltung", message);
                Assert.True(dialog.Visible);

                Find<TextEdit>(dialog, "teDocumentLocation").Text = "/tmp/Besuchsberichte";
                // With a location set, the unbalanced "<Nachname:" now fails the format check that
                // OK runs.
                format.Text = "Besuch von <Vorname> <Nachname: <Notiz>";
                AnswerMessage(text => message = text);
                Click(Find<SimpleButton>(dialog, "btnOK"));
                Assert.StartsWith("In Anzeigeformaten sind spitze Klammern", message);
                Assert.True(dialog.Visible);
                // Nothing was stored: the note setting is still empty.
                Assert.Equal("", Functions.readSetting("CL_snapaddy_NOTES0_noteText"));
            }
            finally
            {
                dialog.Close();
                cobra.Uow.ExecuteNonQuery("UPDATE DMS_SETTINGS SET PropertyValue = @value WHERE PropertyName = 'OptionExternalDocument'",
                    new[] { "@value" }, new object[] { "False" });
            }
        }

        #region Helpers

        private int Count(string sql) => Convert.ToInt32(cobra.Scalar(sql));

        /// <summary>
        /// Runs on the system database, where ContactTypes lives, not on the fixture's own
        /// database.
        /// </summary>
        private static object CobraMainSystemScalar(string sql) =>
            Cobra.Common.CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.ExecuteScalar(sql);

        /// <summary>The snapAddy field (logical name) an address field is stored against.</summary>
        private string MappedField(int accountId, string addressField) =>
            (string)cobra.Scalar("SELECT FI.logicalName FROM CL_snapaddy_Mapping MA JOIN CL_snapaddy_Fields FI ON MA.snapaddyField = FI.ID " +
                $"JOIN AP_FIELDINFOS AP ON MA.cobraField = AP.ID WHERE MA.accountId = {accountId} AND AP.LOGICAL_NAME = '{addressField}'");

        /// <summary>
        /// Shows the dialog non-modally and pumps pending messages once so its load handlers have
        /// filled the controls before the test reads them.
        /// </summary>
        private static DlgSnapAddyConfiguration Open()
        {
            var dialog = new DlgSnapAddyConfiguration();
            dialog.Show();
            Application.DoEvents();
            return dialog;
        }

        /// <summary>
        /// Searches all nested controls; Single throws when the name is missing or appears twice.
        /// </summary>
        private static T Find<T>(Control root, string name) where T : Control =>
            (T)root.Controls.Find(name, true).Single();

        /// <summary>Raises the control's Click as a mouse click does (also for buttons that take no focus).</summary>
        private static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });

        /// <summary>
        /// Acts on the first form of type T that opens (modally) from now on, from a timer that runs
        /// inside the modal loop.
        /// </summary>
        private static void WhenShown<T>(Func<Form, bool> match, Action<T> act) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread's message loop, which keeps running
            // inside a modal ShowDialog, so it can act on a form opened modally by the code under
            // test.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Waits for a visible form that matches; until one appears each tick returns and
                // the timer keeps polling every 50 ms.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                // Stopped and disposed before act, because act may itself start a modal loop in
                // which the timer would otherwise tick again and act twice.
                timer.Stop();
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        /// <summary>Reads the next message box and presses its first button.</summary>
        private static void AnswerMessage(Action<string> read)
        {
            // The library's message box form is found by its type name; its text sits in the
            // control named "text".
            WhenShown<XtraForm>(f => f.GetType().Name == "MessageForm", box =>
            {
                read(box.Controls["text"].Text);
                Click(box.Controls.OfType<SimpleButton>().First());
            });
        }

        /// <summary>"Neu": enters name and key in DlgSnapAddyAccount and saves it.</summary>
        private static void AddAccount(DlgSnapAddyConfiguration dialog, string name, string apiKey)
        {
            // Registered before the click, since "Neu" opens the account dialog modally and Click
            // returns only once it closes.
            WhenShown<DlgSnapAddyAccount>(f => true, account =>
            {
                Find<TextEdit>(account, "teAccountName").Text = name;
                Find<TextEdit>(account, "TeAccountApiKey").Text = apiKey;
                Click(Find<SimpleButton>(account, "btnSaveMapping"));
            });
            Click(Find<SimpleButton>(dialog, "btnNewAccount"));
        }

        /// <summary>Focuses the address field's row, enters the snapAddy field and presses "Zuordnen".</summary>
        private static void Assign(DlgSnapAddyConfiguration dialog, string addressField, string entry)
        {
            // Assumes the grid shows rows in list order, so the list index serves as the row
            // handle.
            var grid = Find<GridControl>(dialog, "gcMapping");
            var rows = (List<SnapAddyMapping>)grid.DataSource;
            ((GridView)grid.MainView).FocusedRowHandle = rows.FindIndex(m => m.cobraField.logicalName == addressField);
            Find<ComboBoxEdit>(dialog, "cbeSnapAddyField").Text = entry;
            // Assigns the typed entry to the focused address field.
            Click(Find<SimpleButton>(dialog, "btnAssignField"));
        }

        /// <summary>Presses the user's groups button in the users grid and returns the groups shown.</summary>
        private static List<PermissionGroup> ShowGroupsOf(DlgSnapAddyConfiguration dialog, string shortName)
        {
            var users = Find<GridControl>(dialog, "gcPermissionsUsers");
            var view = (GridView)users.MainView;
            // Focuses the user's row, so the button below opens that user's groups.
            view.FocusedRowHandle = ((List<PermissionMapping>)users.DataSource).FindIndex(m => m.User.Shortname == shortName);
            var groupsButton = (DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)view.Columns["Gruppen"].ColumnEdit;
            // Pressing the column's first button fills gcPermissionsGroups for the focused user;
            // the returned list is the grid's own, so setting Selected on an item is what btnSave
            // stores.
            groupsButton.PerformClick(groupsButton.Buttons[0]);
            return (List<PermissionGroup>)Find<GridControl>(dialog, "gcPermissionsGroups").DataSource;
        }

        #endregion
    }
}
