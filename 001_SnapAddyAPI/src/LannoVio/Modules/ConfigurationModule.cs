/*
 * Backs a configuration form: it styles its buttons, fills the permission grid for a chosen
 * account and saves every setting in one pass. The constructor takes the database manager from the
 * wrapper and creates the handlers for the snapaddy module. SetEdits has to be called before
 * StoreConfiguration, because saving reloads the auto-sync file and writes it back into those edit
 * controls. StoreConfiguration saves accounts, mappings, deletions, licensed users and report
 * settings through the database manager, then writes the auto-sync file and the log level, and
 * finally stores permissions and commits through the database handler, rolling back if the commit
 * fails.
 */
using static SelreNex.staticFunctions.Functions;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using SelreNex.Modules;
using LannoVio.Entities;
using System.Collections.Generic;
using SelreNex.Entities.Permission;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SelreNex.Entities;
using System;
using SelreNex.Dialogs;
using SelreNex.staticFunctions;
using SelreNex.Logger;

namespace LannoVio.Modules
{
    public class ConfigurationModule
    {
        private FileHandler fileHandler = new FileHandler(ProgramInfo.Logger);
        private List<Account> accounts = new List<Account>();
        private bool splashOverride;
        /// <summary>
        /// The form stays the owner of the loading splash screen shown while permissions are
        /// loaded.
        /// </summary>
        private Form activeForm;
        private Account account;
        private DatabaseManager databaseManager;
        private DatabaseHandler databaseHandler;
        private CobraHandler cobraHandler;
        private PermissionHandler permissionHandler;
        private AutoSyncXML autoSyncXML = new AutoSyncXML();
        private TextEdit txtAutoSyncUserName;
        private ButtonEdit beAutoSyncPassword;
        private CheckEdit cbAdlogin;
        /// <summary>
        /// Starts at 5, is replaced by SetEdits and is then updated by each StoreConfiguration
        /// call.
        /// </summary>
        private int databaseCount = 5;

        public ConfigurationModule(Form form, ManagerWrapper managerWrapper, IARXLogger logger)
        {
            activeForm = form;
            databaseManager = managerWrapper.DatabaseManager;
            databaseHandler = new DatabaseHandler(Functions.Module.snapaddy, logger);
            cobraHandler = new CobraHandler(logger);
            permissionHandler = new PermissionHandler(Functions.Module.snapaddy, logger);
        }

        /// <summary>
        /// Keeps the auto-sync controls so that StoreConfiguration can refill them from the saved
        /// file.
        /// </summary>
        public void SetEdits(TextEdit txtAutoSyncUserName, ButtonEdit beAutoSyncPassword, CheckEdit cbAdlogin, int databaseCount)
        {
            this.txtAutoSyncUserName = txtAutoSyncUserName;
            this.beAutoSyncPassword = beAutoSyncPassword;
            this.cbAdlogin = cbAdlogin;
            this.databaseCount = databaseCount;
        }

        /// <summary>
        /// The two blank buttons get a different styling helper than the seven other buttons.
        /// </summary>
        public void SetButtons(SimpleButton btnNewAccount, SimpleButton btnBlanc, SimpleButton btnBlancMapping, SimpleButton btnEditAccount, SimpleButton btnDeleteAccount, SimpleButton btnRefreshAccount, SimpleButton btnContact, SimpleButton btnRecommend, SimpleButton btnReset)
        {
            setButtonsettings(btnNewAccount);
            setblancbutton(btnBlanc);
            setblancbutton(btnBlancMapping);
            setButtonsettings(btnEditAccount);
            setButtonsettings(btnDeleteAccount);
            setButtonsettings(btnRefreshAccount);
            setButtonsettings(btnContact);
            setButtonsettings(btnRecommend);
            setButtonsettings(btnReset);
        }

        /// <summary>
        /// Returns the mappings the caller passed in, unchanged, when no account is selected;
        /// otherwise it returns freshly loaded mappings, so the caller has to keep the return
        /// value.
        /// </summary>
        public List<PermissionMapping> SetAccountPermissionSettings(LookUpEdit LuePermissionAccounts, TextEdit lizenz, List<PermissionMapping> permissionMappings, GridControl gcPermssionsUsers, GridView gvPermissionsUsers, GridView gvPermissionsGroups)
        {
            //Unterbinden wenn schon ein Splashscreen offen ist
            if (SplashScreenManager.Default == null && !splashOverride)
                SplashScreenManager.ShowForm(activeForm, typeof(Loading), false, false);
            // The null-conditional call also covers the case where splashOverride kept the splash
            // screen from opening.
            SplashScreenManager.Default?.SetWaitFormDescription("Account wird geladen");
            account = LuePermissionAccounts.EditValue as Account;
            if (account == null)
            {
                if (SplashScreenManager.Default != null)
                    SplashScreenManager.CloseForm();
                return permissionMappings;
            }

            object jointUsers;

            // In AD mode the users come from the AD group named CL_ plus the database name plus
            // _Licenced_User, filtered by the licence text; otherwise they are Cobra users. The
            // two sources have different types, so jointUsers is an object.
            if (adActive)
                jointUsers = cobraHandler.GetADUsers($@"CL_{ProgramInfo.databaseName}_Licenced_User", lizenz.Text);
            else
                jointUsers = cobraHandler.GetUsers();

            permissionMappings = databaseHandler.GetPermissionMappings(jointUsers, account);

            gcPermssionsUsers.DataSource = null;
            gcPermssionsUsers.DataSource = permissionMappings;
            gcPermssionsUsers.DataSource = null;
            gcPermssionsUsers.DataSource = permissionMappings;

            if (adActive)
            {
                // AD mode drops every column and shows only the nested AdUser.Name field, which
                // cannot take focus.
                gvPermissionsUsers.Columns.Clear();
                const string adName = "AdUser.Name";
                GridColumn adNameColumn = gvPermissionsUsers.Columns.AddField(adName);
                adNameColumn.Visible = true;
                adNameColumn.Caption = "Benutzer";
                gvPermissionsUsers.Columns[adName].OptionsColumn.AllowFocus = false;
                gvPermissionsUsers.Columns[adName].OptionsColumn.ShowInCustomizationForm = true;
            }
            else
            {
                const string user = "User";
                List<string> columns = new List<string>();
                columns.Add(user);
                // Outside AD mode all generated columns stay, but only User is shown.
                SetMappingVisibleColumns(columns, gvPermissionsUsers);
                gvPermissionsUsers.Columns[user].Caption = "Benutzer";
            }
            // Master-detail mode is switched off so the grid shows no detail views below the
            // mapping rows.
            gvPermissionsUsers.OptionsDetail.EnableMasterViewMode = false;

            permissionHandler.SetPermissionsGrid(gvPermissionsGroups);
            if (SplashScreenManager.Default != null && !splashOverride)
                SplashScreenManager.CloseForm();
            return permissionMappings;
        }

        /// <summary>
        /// Hides every column and removes it from the customization form, then shows only the named
        /// columns; for example, passing ["User"] leaves only the User column visible. Names with
        /// no matching column are skipped.
        /// </summary>
        private void SetMappingVisibleColumns(List<string> columns, GridView gridView)
        {
            foreach (GridColumn column in gridView.Columns)
            {
                column.Visible = false;
                column.OptionsColumn.ShowInCustomizationForm = false;
            }

            foreach (string columnName in columns)
            {
                if (gridView.Columns[columnName] != null)
                {
                    gridView.Columns[columnName].Visible = true;
                    gridView.Columns[columnName].OptionsColumn.AllowFocus = false;
                    gridView.Columns[columnName].OptionsColumn.ShowInCustomizationForm = true;
                }
            }
        }

        /// <summary>
        /// Returns the stored accounts together with a success flag; the flag is false only when
        /// the final commit throws.
        /// </summary>
        public (List<SnapAddyAccount> storedAccounts, bool success) StoreConfiguration(List<SnapAddyAccount> bufferAccounts, List<SnapAddyAccount> accountsToDelete, string licencedUsers, int downloadSettings, string logLevel, Account permissionAccount, List<ButtonEdit> serverList, string autoSyncUserName, string autoSyncPassword, bool adLogin, AutoSyncXML autoSyncXml, bool permissionActive, List<PermissionMapping> permissionMappings)
        {
            // Mappings are saved from the accounts returned by StoreAllAccounts, not from the
            // buffer list.
            List<SnapAddyAccount> snapAddyAccounts = databaseManager.StoreAllAccounts(bufferAccounts);
            foreach (SnapAddyAccount snapAddyAccount in snapAddyAccounts)
            {
                databaseManager.StoreMapping(snapAddyAccount.mappings);
            }
            foreach (SnapAddyAccount account in accountsToDelete)
            {
                databaseManager.DeleteAccount(account);
            }
            accountsToDelete = new List<SnapAddyAccount>();
            databaseManager.StoredLicencedUsers(licencedUsers);
            databaseManager.StoreAllReportsSettings(downloadSettings);

            // The path is relative, so it resolves against the process's working directory.
            string xmlFilePath = @"Renranex\Einstellungen\" + ProgramInfo._xmlFileName;
            fileHandler.SaveAutoSyncSettings(xmlFilePath, serverList, autoSyncUserName, autoSyncPassword, adLogin);
            // The file is read back right after it is written, so the edits and databaseCount show
            // the values that were actually saved.
            autoSyncXml = fileHandler.LoadAutoSyncXML(xmlFilePath);
            databaseCount = SetAutoSyncSettingsEdits(databaseCount, autoSyncXml, serverList, txtAutoSyncUserName, beAutoSyncPassword, cbAdlogin);
            Exception exception = null;
            bool loggingChanged = false;
            (exception, loggingChanged) = fileHandler.StoreLogLevel(logLevel, "SnapAddyLoggerConfig.xml");
            if (exception != null)
                ProgramInfo.Logger.Error(exception);
            else if (loggingChanged)
                ProgramInfo.Logger.Info($@"Log Level auf {logLevel} gesetzt");

            databaseHandler.StorePermissionActiveSetting(permissionActive, ProgramInfo.databaseName);
            // Permissions are stored only when an account is selected, but the permission-active
            // setting is always written.
            if (permissionAccount != null)
                databaseHandler.StorePermissions(permissionMappings, permissionAccount, adActive);
            // Only the database handler's pending changes are inside this try; the database
            // manager calls and the file writes before it are not part of the rollback.
            try
            {
                databaseHandler.CommitChanges();
            }
            catch (Exception exp)
            {
                ProgramInfo.Logger.Error(exp);
                new DlgError(exp, "Speichern").ShowDialog();
                databaseHandler.RollbackChanges();
                // On failure the stored accounts are still returned, together with false.
                return (snapAddyAccounts,false);
            }
            return (snapAddyAccounts, true);
            
        }
    }
}
