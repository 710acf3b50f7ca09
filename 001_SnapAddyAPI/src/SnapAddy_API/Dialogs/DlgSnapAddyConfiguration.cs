using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using LannoVio.Entities;
using LannoVio.Modules;
using SelreNex.Entities;
using SelreNex.Entities.Permission;
using SelreNex.Modules;
using SelreNex.staticFunctions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SnapAddy_API.Dialogs
{
    /// <summary>
    /// The add-in's settings: the accounts with their field mapping, the download, permission and
    /// auto-sync settings. Nothing is written before Save, except what the contact settings dialog
    /// stores itself.
    /// </summary>
    public partial class DlgSnapAddyConfiguration : XtraForm
    {
        /// <summary>
        /// DlgSnapAddyAccount hands the account entered there back through this; null means
        /// cancelled.
        /// </summary>
        public static SnapAddyAccount selectedAccount;

        private const string LogConfigFile = "SnapAddyLoggerConfig.xml";
        private const string GroupsColumn = "Gruppen";

        private readonly ManagerWrapper managerWrapper;
        private readonly ConfigurationModule configurationModule;
        private readonly FileHandler fileHandler = new FileHandler(ProgramInfo.Logger);
        private readonly List<ButtonEdit> serverList;
        private readonly List<SnapAddyAccount> accountsToDelete = new List<SnapAddyAccount>();
        private List<SnapAddyAccount> accounts = new List<SnapAddyAccount>();
        /// <summary>
        /// NOENTRY and the rows of the snapAddy field table; the choices of every mapping row.
        /// </summary>
        private List<SubField> snapaddyFields = new List<SubField>();
        private List<PermissionMapping> permissionMappings = new List<PermissionMapping>();
        private AutoSyncXML autoSyncXml;
        private string storedLogLevel;

        public DlgSnapAddyConfiguration()
        {
            InitializeComponent();
            managerWrapper = new ManagerWrapper();
            configurationModule = new ConfigurationModule(this, managerWrapper, ProgramInfo.Logger);
            serverList = new List<ButtonEdit> { beDatabase1, beDatabase2, beDatabase3, beDatabase4, beDatabase5 };
            configurationModule.SetButtons(btnNewAccount, btnBlanc, btnBlancMapping, btnEditAccount, btnDeleteAccount, btnRefreshAccount, btnContact, btnRecommend, btnReset);
        }

        private DatabaseManager DatabaseManager
        {
            get { return managerWrapper.DatabaseManager; }
        }

        private SnapAddyAccount CurrentAccount
        {
            get { return lbAccounts.SelectedItem as SnapAddyAccount; }
        }

        private void DlgSnapAddyConfiguration_Load(object sender, EventArgs e)
        {
            LoadAccounts();
            rgDownloadSetting.SelectedIndex = DatabaseManager.LoadAllReportsSetting();
            teLicencedUsers.Text = DatabaseManager.LoadLicencedUsers();

            Exception exception;
            (exception, storedLogLevel) = fileHandler.GetLogLevel(LogConfigFile);
            if (exception != null)
                ProgramInfo.Logger.Error(exception);
            cbeLogLevel.EditValue = storedLogLevel.ToUpperInvariant();

            cePermissionActive.Checked = managerWrapper.PermissionHandler.GetPermissionSetting(ProgramInfo.databaseName);

            autoSyncXml = fileHandler.LoadAutoSyncXML(@"Renranex\Einstellungen\" + ProgramInfo._xmlFileName);
            int databaseCount = Functions.SetAutoSyncSettingsEdits(serverList.Count, autoSyncXml, serverList, txtAutoSyncUserName, beAutoSyncPassword, cbAdlogin);
            configurationModule.SetEdits(txtAutoSyncUserName, beAutoSyncPassword, cbAdlogin, databaseCount);
        }

        #region Accounts

        /// <summary>
        /// Loads the accounts with their mappings; unsaved changes and deletions are dropped.
        /// </summary>
        private void LoadAccounts()
        {
            snapaddyFields = DatabaseManager.LoadAllsnapaddyFields();
            accounts = DatabaseManager.LoadAllAccountsMapping(snapaddyFields);
            accountsToDelete.Clear();
            cbeSnapAddyField.Properties.Items.Clear();
            cbeSnapAddyField.Properties.Items.AddRange(snapaddyFields.Select(x => x.currentLogicalName).ToArray());
            // The permission account is looked up again by ID, since the list holds new objects.
            Account permissionAccount = luePermissionAccounts.EditValue as Account;
            BindAccounts(accounts.FirstOrDefault());
            luePermissionAccounts.EditValue = accounts.FirstOrDefault(x => permissionAccount != null && x.ID == permissionAccount.ID);
        }

        /// <summary>
        /// Shows the account list again (names may have changed) and selects the given account.
        /// </summary>
        private void BindAccounts(SnapAddyAccount select)
        {
            // A copy each time: the list box does not see changes of a list it is bound to.
            lbAccounts.DataSource = accounts.ToList();
            lbAccounts.DisplayMember = "Name";
            lbAccounts.SelectedIndex = accounts.IndexOf(select);
            ShowMapping();

            luePermissionAccounts.Properties.DataSource = null;
            luePermissionAccounts.Properties.DataSource = accounts;
            if (luePermissionAccounts.EditValue is SnapAddyAccount permissionAccount && !accounts.Contains(permissionAccount))
                luePermissionAccounts.EditValue = null;
        }

        private void LbAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowMapping();
        }

        private void BtnNewAccount_Click(object sender, EventArgs e)
        {
            selectedAccount = null;
            using (DlgSnapAddyAccount dialog = new DlgSnapAddyAccount(managerWrapper))
                dialog.ShowDialog(this);
            if (selectedAccount == null)
                return;

            SnapAddyAccount account = selectedAccount;
            selectedAccount = null;
            // A new account starts with every address field unmapped.
            account.mappings = DatabaseManager.SetinitMappingtoCobraField(account, snapaddyFields);
            accounts.Add(account);
            BindAccounts(account);
        }

        private void BtnEditAccount_Click(object sender, EventArgs e)
        {
            SnapAddyAccount account = CurrentAccount;
            if (account == null)
                return;

            selectedAccount = null;
            using (DlgSnapAddyAccount dialog = new DlgSnapAddyAccount(account, managerWrapper))
                dialog.ShowDialog(this);
            if (selectedAccount == null)
                return;

            // The dialog edits a copy; name and key are taken over, so the mapping rows and the
            // permission lookup keep pointing at the listed account.
            account.Name = selectedAccount.Name;
            account.apiKey = selectedAccount.apiKey;
            selectedAccount = null;
            BindAccounts(account);
        }

        /// <summary>
        /// Removes the account from the list; a stored one is deleted on save.
        /// </summary>
        private void BtnDeleteAccount_Click(object sender, EventArgs e)
        {
            SnapAddyAccount account = CurrentAccount;
            if (account == null)
                return;

            int index = lbAccounts.SelectedIndex;
            accounts.Remove(account);
            if (account.ID != 0)
                accountsToDelete.Add(account);
            BindAccounts(accounts.ElementAtOrDefault(Math.Min(index, accounts.Count - 1)));
        }

        private void BtnRefreshAccount_Click(object sender, EventArgs e)
        {
            LoadAccounts();
        }

        private void BtnContact_Click(object sender, EventArgs e)
        {
            using (DlgContactSettings dialog = new DlgContactSettings(managerWrapper))
                dialog.ShowDialog(this);
        }

        #endregion

        #region Mapping

        private void ShowMapping()
        {
            SnapAddyAccount account = CurrentAccount;
            lblMapping.Text = account == null ? "Zuordnung" : "Zuordnung von " + account.Name;
            gcMapping.DataSource = null;
            gcMapping.DataSource = account?.mappings;
            btnEditAccount.Enabled = account != null;
            btnDeleteAccount.Enabled = account != null;
            btnRecommend.Enabled = account != null;
            btnReset.Enabled = account != null;
            btnAssignField.Enabled = account != null;
        }

        private static bool IsUnmapped(SnapAddyMapping mapping)
        {
            return mapping.snapaddyField?.logicalName == null || mapping.snapaddyField.logicalName.Equals("NOENTRY");
        }

        /// <summary>
        /// Maps the row to the chosen or typed entry: one of the row's choices (a snapAddy field of a
        /// fitting type, or NOENTRY for an empty entry), or, for text fields, a template such as
        /// "&lt;Vorname&gt; &lt;Nachname&gt;", which StoreMapping keeps as a custom field. Returns false
        /// when the entry fits neither.
        /// </summary>
        private static bool AssignField(SnapAddyMapping mapping, string text)
        {
            text = string.IsNullOrWhiteSpace(text) ? null : text.Trim();
            SubField field = mapping.cobraField.Subfields.FirstOrDefault(x => x != null &&
                (text == null ? x.logicalName == "NOENTRY" : text == x.currentLogicalName || text == x.userlevelName));
            if (field != null)
            {
                mapping.snapaddyField = field;
                return true;
            }
            if (text != null && mapping.cobraField.type == typeof(string) && text.Contains("<") && text.Contains(">"))
            {
                mapping.snapaddyField = new CobraField(text, text, typeof(string), true) { currentLogicalName = text };
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the focused address field the entry of the snapAddy field box.
        /// </summary>
        private void BtnAssignField_Click(object sender, EventArgs e)
        {
            List<SnapAddyMapping> mappings = CurrentAccount?.mappings;
            int row = gvMapping.FocusedRowHandle;
            if (mappings == null || row < 0 || row >= mappings.Count)
                return;

            SnapAddyMapping mapping = mappings[row];
            if (!AssignField(mapping, cbeSnapAddyField.Text))
            {
                XtraMessageBox.Show($"\"{cbeSnapAddyField.Text}\" passt nicht zum Feld \"{mapping.cobraField.userlevelName}\".\r\n" +
                    "Wählen Sie ein snapAddy-Feld passenden Typs.\r\nTextfelder nehmen auch Vorlagen wie \"<Vorname> <Nachname>\".",
                    "Zuordnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            gcMapping.Refresh();
        }

        /// <summary>
        /// Fills the unmapped address fields the way the stored mappings (of any account) map them:
        /// SetinitMappingtosnapAddyField yields, per snapAddy field, the address field it is stored
        /// against. Fields that already have an entry stay as they are.
        /// </summary>
        private void BtnRecommend_Click(object sender, EventArgs e)
        {
            SnapAddyAccount account = CurrentAccount;
            if (account?.mappings == null)
                return;

            int count = 0;
            List<SnapAddyMapping> usedMappings = DatabaseManager.SetinitMappingtosnapAddyField(account, DatabaseManager.LoadAllAdressFields());
            foreach (SnapAddyMapping used in usedMappings.Where(x => x.cobraField != null))
            {
                SnapAddyMapping mapping = account.mappings.FirstOrDefault(x => x.cobraField.ID == used.cobraField.ID);
                if (mapping == null || !IsUnmapped(mapping))
                    continue;
                SubField field = mapping.cobraField.Subfields.FirstOrDefault(x => x != null && x.logicalName == used.snapaddyField.logicalName);
                if (field == null)
                    continue;
                mapping.snapaddyField = field;
                count++;
            }
            if (count == 0)
                XtraMessageBox.Show("Für die leeren Felder liegt keine Empfehlung vor.", "Empfehlen");
            gcMapping.Refresh();
        }

        /// <summary>
        /// Drops the unsaved changes of the account's mapping: the rows are built again from the
        /// stored mapping.
        /// </summary>
        private void BtnReset_Click(object sender, EventArgs e)
        {
            SnapAddyAccount account = CurrentAccount;
            if (account == null)
                return;

            account.mappings = DatabaseManager.SetinitMappingtoCobraField(account, snapaddyFields);
            ShowMapping();
        }

        #endregion

        #region Permissions

        private void LuePermissionAccounts_EditValueChanged(object sender, EventArgs e)
        {
            permissionMappings = configurationModule.SetAccountPermissionSettings(luePermissionAccounts, teLicencedUsers, permissionMappings, gcPermissionsUsers, gvPermissionsUsers, gvPermissionsGroups);
            if (luePermissionAccounts.EditValue == null)
            {
                permissionMappings = new List<PermissionMapping>();
                gcPermissionsUsers.DataSource = null;
                ShowGroups(null);
                return;
            }
            ShowGroupsColumn();
            ShowGroups(permissionMappings.FirstOrDefault());
        }

        /// <summary>
        /// The users grid gets a button per user that shows the user's groups. Added after
        /// SetAccountPermissionSettings, which hides or removes all other columns.
        /// </summary>
        private void ShowGroupsColumn()
        {
            GridColumn column = gvPermissionsUsers.Columns[GroupsColumn] ?? gvPermissionsUsers.Columns.AddField(GroupsColumn);
            column.Caption = "Gruppen";
            column.ColumnEdit = riShowGroups;
            column.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            column.OptionsColumn.ShowInCustomizationForm = false;
            column.Width = 60;
            column.Visible = true;
        }

        private void RiShowGroups_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ShowGroups(permissionMappings.ElementAtOrDefault(gvPermissionsUsers.FocusedRowHandle));
        }

        /// <summary>
        /// Shows the user's groups; checking one gives the user that group for the account.
        /// </summary>
        private void ShowGroups(PermissionMapping mapping)
        {
            string userName = mapping?.User?.Longname ?? mapping?.User?.Shortname ?? mapping?.AdUser?.Name;
            lblGroups.Text = userName == null ? "Gruppen" : "Gruppen von " + userName;
            gcPermissionsGroups.DataSource = null;
            gcPermissionsGroups.DataSource = mapping?.permissionGroups;
        }

        #endregion

        #region Auto-sync

        private void BeAutoSyncPassword_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            beAutoSyncPassword.UseSystemPasswordChar = !beAutoSyncPassword.UseSystemPasswordChar;
        }

        /// <summary>
        /// The plus button shows the next database box.
        /// </summary>
        private void BeDatabase_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit next = serverList.ElementAtOrDefault(serverList.IndexOf(sender as ButtonEdit) + 1);
            if (next == null)
                return;
            next.Visible = true;
            next.Focus();
        }

        #endregion

        private void BtnSave_Click(object sender, EventArgs e)
        {
            bool success;
            (_, success) = configurationModule.StoreConfiguration(
                accounts,
                accountsToDelete,
                teLicencedUsers.Text,
                Math.Max(0, rgDownloadSetting.SelectedIndex),
                cbeLogLevel.EditValue as string ?? storedLogLevel,
                luePermissionAccounts.EditValue as Account,
                serverList,
                txtAutoSyncUserName.Text,
                beAutoSyncPassword.Text,
                cbAdlogin.Checked,
                autoSyncXml,
                cePermissionActive.Checked,
                permissionMappings);
            if (!success)
                return;

            accountsToDelete.Clear();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
