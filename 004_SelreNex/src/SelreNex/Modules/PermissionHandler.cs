/*
 * Restricts entity lists to the permission groups mapped for the current users, seeds default
 * permission groups into per-module SQL tables, reads whether permissions are switched on for a
 * module, finds the current user among Cobra or AD users and sets up the DevExpress grids of the
 * permission dialog. The constructor creates a `DatabaseHandler` for the module and a
 * `CobraHandler`, and takes the default unit of work. Filtering and the entity dialog choose AD or
 * Cobra users from the global `adActive` flag, while `GetUser` takes that choice as a parameter.
 * Filtering stores each mapping it loads in the shared `permissionMapping` field.
 */
using SelreNex.Dialogs;
using SelreNex.Entities;
using SelreNex.Entities.Permission;
using SelreNex.Entities.Users;
using SelreNex.Logger;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using Cobra.Common;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common.UserManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace SelreNex.Modules
{
    public class PermissionHandler
    {
        private DatabaseHandler databaseHandler;
        private CobraHandler cobraHandler;
        public List<Account> accounts;
        /// <summary>
        /// Taken from the default provider at construction and replaced again in `GetUser`. The SQL
        /// in `SetDefaultPermissionsByModuleName` runs through it.
        /// </summary>
        private CobraUnitOfWork uow;
        /// <summary>
        /// Overwritten by every filter call, so it holds the mapping of the most recent call.
        /// </summary>
        private PermissionMapping permissionMapping;
        private IARXLogger logger;
        public PermissionHandler(staticFunctions.Functions.Module module, IARXLogger logger)
        {
            this.logger = logger;
            // The module is handed to the `DatabaseHandler`, which performs the table check and
            // loads the mappings used below.
            databaseHandler = new DatabaseHandler(module, logger);
            cobraHandler = new CobraHandler(logger);
            accounts = new List<Account>();
            uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
        }
        /// <summary>
        /// Filtert die Accounts nach den Berechtigungen des Nutzers und dem Zielsystem
        /// </summary>
        /// <param name="fullAccountList">Liste der Accounts</param>
        /// <param name="permissionSystem">Synchronisationseinstellung des Zielsystems</param>
        /// <param name="userSettings">Einstellungs-ID des Zielsystems</param>
        /// <param name="newsletter">Wird die Nutzerberechtigung für den Newsletter gesucht</param>
        /// <returns>Gefilterte Accounts</returns>
        public object FilterAccountsbyPermissions(object fullAccountList, bool permissionSystem, string userSettings, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            // The group name is fixed to "Anwender" for account filtering.
            return FilterEntitesByPermissionName(fullAccountList, permissionSystem, userSettings, "Anwender", newsletter);
        }

        /// <summary>
        /// Filtert die Einträge nach den Berechtigungen des Nutzers für die angegebene Berechtigungsgruppe
        /// </summary>
        /// <param name="fullEntityList">Liste der Einträge</param>
        /// <param name="permissionSystem">Synchronisationseinstellung des Zielsystems</param>
        /// <param name="userSettings">Einstellungs-ID des Zielsystems</param>
        /// <param name="permissionGroupName">Name der Berechtigungsgruppe</param>
        /// <param name="newsletter">Wird die Nutzerberechtigung für den Newsletter gesucht</param>
        /// <returns>Gefilterte Einträge</returns>
        public object FilterEntitesByPermissionName(object fullEntityList, bool permissionSystem, string userSettings, string permissionGroupName, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            // The result stays an empty account list when the permission tables are missing while
            // permissions are on, when no mapping exists, when the list type is not one of the
            // four handled below, or when an exception occurs.
            object accountPermissionList = new List<Account>();
            try
            {
                // Without both of the module's tables the result is empty, or the full list when
                // permissions are switched off.
                if (!databaseHandler.PermissionTablesExist())
                {
                    return permissionSystem ? accountPermissionList : fullEntityList;
                }
                object users;
                // `userSettings` only matters for the AD lookup; Cobra users are loaded without
                // it.
                if (staticFunctions.Functions.adActive)
                {
                    users = cobraHandler.GetADUsers(userSettings);
                }
                else
                {
                    users = cobraHandler.GetUsers();
                }
                // The mapping is loaded and stored even when permissions are off, so this database
                // call happens before the check below.
                permissionMapping = databaseHandler.GetPermssionWithAccountForUserAndTarget(users, fullEntityList, newsletter);
                if (permissionSystem == false)
                {
                    return fullEntityList;
                }

                if (permissionMapping == null || permissionMapping.permissionGroups == null)
                {
                    //Falls Permission noch nicht gesetzt noch gar nichts
                    return accountPermissionList;
                }
                else if (fullEntityList is List<NewsletterAccount> newsletterAccountList)
                {
                    // An entry is kept when any group named exactly `permissionGroupName`
                    // (case-sensitive) links an account with the entry's ID. Example: with groups
                    // (Anwender, account 5) and (Admin, account 7) and list IDs 5, 7, 9, only 5
                    // remains. Input order and duplicates are preserved. A group with a null
                    // `Name` or `Account` throws here, and the catch then returns the empty list.
                    accountPermissionList = (from x in newsletterAccountList
                                             where permissionMapping.permissionGroups.Where(z => z.Name.Equals(permissionGroupName)).Any(y => y.Account.ID == x.ID)
                                             select x).ToList();
                }
                else if (fullEntityList is List<Account> accountList)
                {
                    accountPermissionList = (from x in accountList
                                             where permissionMapping.permissionGroups.Where(z => z.Name.Equals(permissionGroupName)).Any(y => y.Account.ID == x.ID)
                                             select x).ToList();
                }
                else if (fullEntityList is List<SnapAddyAccount> snapAddyAccountList)
                {
                    accountPermissionList = (from x in snapAddyAccountList
                                             where permissionMapping.permissionGroups.Where(z => z.Name.Equals(permissionGroupName)).Any(y => y.Account.ID == x.ID)
                                             select x).ToList();
                }
                else if (fullEntityList is List<Database> databaseList)
                {
                    // Databases are matched through the group's `Database.Id`, not its account.
                    accountPermissionList = (from x in databaseList
                                             where permissionMapping.permissionGroups.Where(z => z.Name.Equals(permissionGroupName)).Any(y => y.Database.Id == x.Id)
                                             select x).ToList();
                }
            }
            catch (Exception e)
            {
                // The error goes both to the central Cobra logger and to the module logger.
                CobraMain.Logger.Error($"Error in FilterAccountsbyPermissions",e);
                logger.Error($"Error in FilterAccountsbyPermissions", e);
            }
            // For the four handled types the list keeps the input's element type. Otherwise it is
            // the empty `List<Account>`. Callers receive `object` and must cast.
            return accountPermissionList;
        }
        
        #region Permission Settings
        public void SetConfigPermissionSettings()
        {

        }
        /// <summary>
        /// Als Beispielhilfe, sollten für das Modul keinerlei Berechtigungen gesetzt sein, den nachfolgenden Code mit Anpassung auf die Module nutzen.
        /// Die Übergabe kann als Dictionary<string,bool> ohne inhalt übergeben werden.
        /// Die Struktur für die Default's muss für eine auswertung, die im Referenzmodul ausgeführt wird immer gleich sein.
        /// </summary>
        public void SetDefaultPermissionsByModuleName(Dictionary<string, bool> permissions, string moduleName)
        {
            // The module name becomes part of the table name and cannot be passed as a parameter,
            // so only letters, digits and underscores are accepted. For example, "Export"
            // addresses `CL_Export_Permissions_Group`. A rejected name is logged and nothing
            // touches the database.
            if (string.IsNullOrEmpty(moduleName) || !moduleName.All(c => char.IsLetterOrDigit(c) || c == '_'))
            {
                logger.Error($"Ungültiger Modulname: {moduleName}");
                return;
            }
            // Each permission has its own try block, so one failing statement does not stop the
            // remaining ones.
            foreach (KeyValuePair<string, bool> permission in permissions)
            {
                try
                {
                    // A row is inserted only when none with this name exists. It is inserted as
                    // system and active with an empty description, whether the dictionary value is
                    // true or false.
                    if (Convert.ToInt32(uow.ExecuteScalar($"Select count(*) FROM CL_{moduleName}_Permissions_Group WHERE Name = @name", new[] { "@name" }, new QueryParameterCollection() { new OperandValue(permission.Key) })) == 0)
                    {
                        uow.ExecuteNonQuery($"Insert into CL_{moduleName}_Permissions_Group (Name,Description,System,active) values(@name,@description,@system,@active)", new[] { "@name", "@description", "@system", "@active" }, new object[] { permission.Key, "", true, true });
                    }
                    // True only reactivates an existing inactive row; false never deactivates one.
                    // The update runs only when exactly one inactive row matches: two inactive
                    // rows with the same name give a count of 2 and no update.
                    if (permission.Value)
                    {
                        if (Convert.ToInt32(uow.ExecuteScalar($"Select count(*) FROM CL_{moduleName}_Permissions_Group WHERE Name = @name AND active = 0", new[] { "@name" }, new QueryParameterCollection() { new OperandValue(permission.Key) })) == 1)
                        {
                            uow.ExecuteNonQuery($"update CL_{moduleName}_Permissions_Group SET active = 1 WHERE Name = @name", new[] { "@name" }, new QueryParameterCollection() { new OperandValue(permission.Key) });
                        }
                    }
                }
                catch (Exception e)
                {
                    CobraMain.Logger.Error($"Error in setDefaultPermissions", e);
                    logger.Error($"Error in setDefaultPermissions", e);
                }
            }
        }
        #endregion

        #region Permission set UI
        /// <summary>
        /// With no columns the grid is not yet bound and nothing is changed. Otherwise the columns
        /// Selected, ID, Name, System, Account and Database must exist. A missing one yields null
        /// from the indexer, the resulting exception is logged and the settings after it are
        /// skipped.
        /// </summary>
        public void SetPermissionsGrid(GridView gvPermissionsGroups)
        {
            try
            {
                if (gvPermissionsGroups.Columns.Count == 0)
                {
                    return;
                }
                gvPermissionsGroups.Columns["Selected"].Caption = "Aktiv";
                gvPermissionsGroups.Columns["ID"].Visible = false;
                gvPermissionsGroups.Columns["ID"].OptionsColumn.ShowInCustomizationForm = false;
                gvPermissionsGroups.Columns["Name"].Caption = "Gruppe";
                gvPermissionsGroups.Columns["System"].Visible = false;
                gvPermissionsGroups.Columns["Account"].Visible = false;
                gvPermissionsGroups.Columns["Account"].OptionsColumn.ShowInCustomizationForm = false;
                gvPermissionsGroups.Columns["Database"].Visible = false;
                gvPermissionsGroups.Columns["Database"].OptionsColumn.ShowInCustomizationForm = false;
                gvPermissionsGroups.Columns["ID"].OptionsColumn.AllowFocus = false;
                gvPermissionsGroups.Columns["Name"].OptionsColumn.AllowFocus = false;
                gvPermissionsGroups.Columns["System"].OptionsColumn.AllowFocus = false;

            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            
        }

        /// <summary>
        /// Resets the global `isLicenced` flag to false on every call, and this method never sets
        /// it back. It returns null when the list is empty, of another type, has no match or
        /// loading fails.
        /// </summary>
        public object GetUser(bool isAD, string userSetting)
        {
            uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork ;
            staticFunctions.Functions.isLicenced = false;
            object user = null;
            try
            {
                object users;
                if (isAD)
                {
                    users = cobraHandler.GetADUsers(userSetting);
                }
                else
                {
                    users = cobraHandler.GetUsers();
                }
                if (users is List<User> cobraUsers)
                {
                    if (cobraUsers.Count != 0)
                    {
                        // Cobra users are matched on `Shortname`, ignoring case via `ToLower`. A
                        // null `Shortname` throws, and the catch returns null.
                        user = cobraUsers.FirstOrDefault(x => x.Shortname.ToLower() == uow.CurrentUser.Shortname.ToLower());
                    }
                }
                else if (users is List<AdUser> adUsers)
                {
                    if (adUsers.Count == 0)
                    {
                        return user;
                    }
                    // AD users are matched by name first against the current user's `Longname`,
                    // then against the `Shortname`.
                    user = adUsers.FirstOrDefault(x => x.Name.ToLower() == uow.CurrentUser.Longname.ToLower());
                    if (user == null)
                    {
                        user = adUsers.FirstOrDefault(x => x.Name.ToLower() == uow.CurrentUser.Shortname.ToLower());
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error($"Fehler beim Laden der Benutzer", e);
                return null;
            }
            return user;
        }

        /// <summary>
        /// <para>Lädt Berechtigungseinstellungen für das jeweilige Modul.</para>
        /// </summary>
        /// <param name="moduleName">Name des Moduls. Zum beispiel "Export". Muss am Ende nicht "Licenz" haben.</param>
        /// <returns>true || false | ob Berechtigungen in dem Modul aktiv sind.</returns>
        public bool GetPermissionSetting(string moduleName)
        {
            try
            {
                // The prefixed key is tried before the plain one. For "Export" these are
                // "CL_Export_Permission_Module" and then "Export_Permission_Module". A value
                // `Convert.ToBoolean` cannot read throws, and the catch returns false.
                object permissionSetting = staticFunctions.Functions.ReadSetting($"CL_{moduleName}_Permission_Module");
                if (permissionSetting == null)
                {
                    permissionSetting = staticFunctions.Functions.ReadSetting($"{moduleName}_Permission_Module");
                    if (permissionSetting == null)
                    {
                        return false;
                    }
                }
                return Convert.ToBoolean(permissionSetting);
            }
            catch (Exception e)
            {
                logger.Error($"Fehler beim Lesen der Berechtigungseinstellung {moduleName}",e);
                return false;
            }
           
        }

        /// <summary>
        /// Opens a loading splash only when none is shown and `splashOverride` is false. The passed
        /// mappings come back unchanged only for a null entity; otherwise they are replaced by
        /// freshly loaded ones. AD users are looked up with the key "{moduleName}_Licenced_User"
        /// and the given search text.
        /// </summary>
        public List<PermissionMapping> SetEntityPermissionSettings(object entity, string moduleName, List<PermissionMapping> permissionMappings, DevExpress.XtraGrid.GridControl gcPermssionsUsers, GridView gvPermissionsUsers, GridView gvPermissionsGroups, Form activeForm, string adUserText = "", bool splashOverride = false)
        {
            if (SplashScreenManager.Default == null && !splashOverride)
            {
                SplashScreenManager.ShowForm(activeForm, typeof(Loading), false, false);
            }
            SplashScreenManager.Default?.SetWaitFormDescription($"Account wird geladen");
            if (entity == null)
            {
                // On this early exit any open splash is closed, even one the caller owns under
                // `splashOverride`.
                if (SplashScreenManager.Default != null)
                {
                    SplashScreenManager.CloseForm();
                }
                return permissionMappings;
            }
            object users;
            if (staticFunctions.Functions.adActive)
            {
                users = cobraHandler.GetADUsers($"{moduleName}_Licenced_User", adUserText);
            }
            else
            {
                users = cobraHandler.GetUsers();
            }
            permissionMappings = databaseHandler.GetPermissionMappings(users, entity);
            // Clearing the data source first makes the grid rebind even if the same list instance
            // is assigned again.
            gcPermssionsUsers.DataSource = null;
            gcPermssionsUsers.DataSource = permissionMappings;
            if (staticFunctions.Functions.adActive)
            {
                // In AD mode all columns are dropped and one column bound to the nested property
                // `AdUser.Name` is added.
                gvPermissionsUsers.Columns.Clear();
                string fieldName = "AdUser.Name";
                var col = gvPermissionsUsers.Columns.AddField(fieldName);
                col.Visible = true;
                col.Caption = "Benutzer";
                gvPermissionsUsers.Columns[fieldName].OptionsColumn.AllowFocus = false;
                gvPermissionsUsers.Columns[fieldName].OptionsColumn.ShowInCustomizationForm = true;
            }
            else
            {
                var visableColumns = new List<string>();
                string fieldName = "User";
                visableColumns.Add(fieldName);
                SetMappingVisibleColumns(visableColumns, gvPermissionsUsers);
                gvPermissionsUsers.Columns[fieldName].Caption = "Benutzer";
            }
            // Master-detail is switched off so rows cannot be expanded into nested views.
            gvPermissionsUsers.OptionsDetail.EnableMasterViewMode = false;
            SetPermissionsGrid(gvPermissionsGroups);
            // With `splashOverride` the splash was not opened here, so closing it is left to the
            // caller.
            if (SplashScreenManager.Default != null && !splashOverride)
            {
                SplashScreenManager.CloseForm();
            }
            return permissionMappings;
        }
        /// <summary>
        /// Es sollen nur die in der Liste angegebenen Spalten im PermssionSettings GridView angezeigt werden.
        /// Diese Methode deaktiviert im übergebenen GridView die Standardspalten und akitviert sie anhand der Spaltennamen in der Liste.
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="gridView"></param>
        private void SetMappingVisibleColumns(List<string> columns, GridView gridView)
        {
            // Every column is hidden and removed from the customization form first, so only the
            // listed names become visible. Names missing from the grid are ignored.
            foreach (GridColumn col in gridView.Columns)
            {
                col.Visible = false;
                col.OptionsColumn.ShowInCustomizationForm = false;
            }
            foreach (string column in columns)
            {
                if (gridView.Columns[column] != null)
                {
                    gridView.Columns[column].Visible = true;
                    gridView.Columns[column].OptionsColumn.AllowFocus = false;
                    gridView.Columns[column].OptionsColumn.ShowInCustomizationForm = true;
                }
            }
        }

        #endregion

    }
}
