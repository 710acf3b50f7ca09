/*
 * Reads and writes SQL Server tables through a CobraUnitOfWork: permission groups and per-user
 * mappings, a change-history trigger on ADDRESSES, schema creation and repair, settings, query
 * results, auto-sync tasks and tracked accounts. The module passed to the constructor fixes the
 * permission table family: CL_Newsletter_* with a databaseName-prefixed account column,
 * CL_snapaddy_* keyed by AccountID, or CL_POSTBOX_* keyed by DatabaseID. Permission reads go from
 * a public entry point through a SetMappingQuery builder into the shared reader method, and
 * StorePermissions writes edited selections back. Most methods log failures and return an empty or
 * default value rather than throw.
 */
using Cobra.Common;
using Cobra.Common.Core.Interface;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common.UserManagement;
using SelreNex.Entities;
using SelreNex.Entities.Permission;
using SelreNex.Entities.Users;
using SelreNex.Logger;
using SelreNex.CL_Newsletter;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace SelreNex.Modules
{
    /// <summary>
    /// The module value cannot change after construction, so each instance works on one permission
    /// table family for its whole life.
    /// </summary>
    public class DatabaseHandler
    {
        #region private
        /// <summary>
        /// Readonly, so the family chosen at construction holds for every permission method. Any
        /// value other than newsletter, snapaddy or posteingang makes the query builders return
        /// empty strings and the delete and count helpers return 0.
        /// </summary>
        private readonly staticFunctions.Functions.Module module;
        /// <summary>
        /// Taken from the provider's default unit of work when the instance is built.
        /// GetPermissionMappings, the object overload of GetUserPermissionMappings and
        /// GetPermssionWithAccountForUserAndTarget reassign it, and every other method runs on
        /// whatever it last held.
        /// </summary>
        private CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
        /// <summary>
        /// Receives every caught exception; most methods log here and then return a fallback value
        /// instead of rethrowing.
        /// </summary>
        private readonly IARXLogger logger;
        #endregion
        #region public
        public DatabaseHandler(staticFunctions.Functions.Module module, IARXLogger logger)
        {
            this.module = module;
            this.logger = logger;
        }
        #endregion

        #region Group

        /// <summary>
        /// Reads every row of the CL_POSTBOX group table, whatever the module field holds. A NULL
        /// ID becomes 0 and a NULL Name stays null. After an error the groups read so far are
        /// returned once the error is logged.
        /// </summary>
        public List<PermissionGroup> GetPermissionGroups()
        {
            List<PermissionGroup> permissionGroups = new List<PermissionGroup>();
            try
            {
                string query = @"SELECT [ID]
      ,[Name]
      ,[Description]
      ,[System]
      ,[active]
  FROM [CL_POSTBOX_Permissions_Group]";

                // The using disposes the reader even when a row read throws, before the catch
                // logs.
                using (SqlDataReader reader = uow.ExecuteReader(query))
                    while (reader.Read())
                    {
                        int id = reader.IsDBNull(reader.GetOrdinal("ID")) ? 0 : reader.GetInt32(reader.GetOrdinal("ID"));
                        string name = reader.IsDBNull(reader.GetOrdinal("Name")) ? null : reader.GetString(reader.GetOrdinal("Name"));
                        // A NULL System or active column counts as false, because the IsDBNull
                        // test short-circuits the && before GetBoolean runs.
                        bool system = !reader.IsDBNull(reader.GetOrdinal("System")) && reader.GetBoolean(reader.GetOrdinal("System"));
                        bool active = !reader.IsDBNull(reader.GetOrdinal("active")) && reader.GetBoolean(reader.GetOrdinal("active"));

                        permissionGroups.Add(new PermissionGroup
                        {
                            ID = id,
                            Name = name,
                            System = system
                        });
                    }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return permissionGroups;
        }
        /// <summary>
        /// Builds one PermissionMapping per user for a single account or database. Each mapping
        /// lists every active group of the module and marks a group Selected when that user already
        /// has a mapping row for this entity. Returns an empty list when entity is neither Account
        /// nor Database, or when users is neither a List&lt;User&gt; nor a List&lt;AdUser&gt;.
        /// </summary>
        public List<PermissionMapping> GetPermissionMappings(object users, object entity, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            // Refreshes the shared unit of work, so the reads below and later calls on this
            // instance use the provider's current default.
            uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            List<PermissionMapping> mappingList = new List<PermissionMapping>();
            try
            {
                int? accountID;
                //Wenn Account
                #region Define Account
                if (entity is Account account)
                {
                    // Account and Database expose their keys under different property names (ID
                    // versus Id), so the type test is needed before both can feed one integer into
                    // the queries.
                    accountID = account.ID;
                }
                else if (entity is Database database)
                {
                    accountID = database.Id;
                }
                else
                {
                    // Returning before the user loop means an unsupported entity gives no entries
                    // at all, rather than entries with empty groups.
                    return mappingList;
                }
                #endregion
                #region For each user
                // Nur Windream User
                if (users is List<User> userList)
                {
                    // Each user gets its own query and its own mapping object.
                    // GetUserPermissionMappings appends that object to mappingList and hands the
                    // same list back, so the reassignment keeps everything accumulated so far.
                    foreach (User user in userList)
                    {
                        string query = SetMappingQueryByAccount(accountID, user.Id, newsletter);
                        PermissionMapping permission = new PermissionMapping
                        {
                            User = user,
                            permissionGroups = new List<PermissionGroup>()
                        };
                        mappingList = GetUserPermissionMappings(permission, mappingList, query, user.Shortname);
                    }
                }
                // Nur AD USER
                else if (users is List<AdUser> adUserList)
                {
                    foreach (AdUser adUser in adUserList)
                    {
                        // AD users are matched on the ADUser text column by name rather than on
                        // the numeric UserID column, which is why the AD-specific builder is used
                        // here.
                        string query = SetMappingQueryADByAccount(accountID, adUser.Name, newsletter);
                        PermissionMapping permission = new PermissionMapping
                        {
                            AdUser = adUser,
                            permissionGroups = new List<PermissionGroup>()
                        };
                        mappingList = GetUserPermissionMappings(permission, mappingList, query, adUser.Name);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return mappingList;
        }
        /// <summary>
        /// Single-user counterpart that reports whether the user holds each active group on any
        /// entity of the module, not one specific entity. A null user yields an empty list, while
        /// an exception yields null, so callers see two different outcomes.
        /// </summary>
        public List<PermissionMapping> GetUserPermissionMappings(object user, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            try
            {
                uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                List<PermissionMapping> permissionMappings = new List<PermissionMapping>();
                if (user == null)
                    return permissionMappings;
                if (user is User crmUser)
                {
                    // SetMappingQuery only tests the account column for NOT NULL. A user mapped to
                    // group 3 on accounts 10 and 11 therefore sees group 3 selected once, with
                    // selected = 1.
                    string query = SetMappingQuery(crmUser.Id, newsletter);
                    PermissionMapping permission = new PermissionMapping
                    {
                        User = crmUser,
                        permissionGroups = new List<PermissionGroup>()
                    };
                    permissionMappings = GetUserPermissionMappings(permission, permissionMappings, query, crmUser.Shortname);
                }
                else if (user is AdUser adUser)
                {
                    string query = SetMappingQueryAD(adUser.Name, newsletter);
                    PermissionMapping permission = new PermissionMapping
                    {
                        AdUser = adUser,
                        permissionGroups = new List<PermissionGroup>()
                    };
                    permissionMappings = GetUserPermissionMappings(permission, permissionMappings, query, adUser.Name);
                }
                return permissionMappings;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return null;
            }
        }

        #region Select
        /// <summary>
        /// Returns a query giving one row per active group with ID, Name and selected, which is 1
        /// when a mapping row for this entity, group and numeric user exists and 0 otherwise. A
        /// null entityID, an unknown module, or the newsletter module without a newsletter object
        /// all give an empty string.
        /// </summary>
        private string SetMappingQueryByAccount(int? entityID, int user, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            if (entityID == null) return "";
            if (module == staticFunctions.Functions.Module.newsletter)
            {
                // In the newsletter table each database has its own account column, so
                // databaseName is spliced into the column name; a databaseName of X makes the test
                // read NPM.XAccountID.
                if (newsletter != null)
                    return $@"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_Newsletter_Permissions_Mapping NPM where NPM.{newsletter.databaseName}AccountID = '{entityID}' and NPM.GroupID = NPG.ID AND NPM.UserID = '{user}' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_Newsletter_Permissions_Group NPG Where active = 1";
            }
            else if (module == staticFunctions.Functions.Module.snapaddy)
            {
                // The CASE over a correlated count turns any number of matching mapping rows into
                // 0 or 1, so duplicate mapping rows still read as a single selection.
                return $@"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_snapaddy_Permissions_Mapping NPM where NPM.AccountID = '{entityID}' and NPM.GroupID = NPG.ID AND NPM.UserID = '{user}' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_snapaddy_Permissions_Group NPG Where active = 1";
            }
            else if (module == staticFunctions.Functions.Module.posteingang)
            {
                // The posteingang tables key permissions by database, so DatabaseID stands where
                // the other families use AccountID.
                return $@"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_POSTBOX_Permissions_Mapping NPM where NPM.DatabaseID = '{entityID}' and NPM.GroupID = NPG.ID AND NPM.UserID = '{user}' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_POSTBOX_Permissions_Group NPG Where active = 1";
            }
            return "";
        }
        /// <summary>
        /// Has the same result shape as SetMappingQueryByAccount but takes no entity. Because the
        /// account column only has to be non-null, selected reflects any entity of the module.
        /// </summary>
        private string SetMappingQuery(int user, CL_Newsletter.CL_Newsletter newsletter = null)
        {

            if (module == staticFunctions.Functions.Module.newsletter)
            {
                if (newsletter != null)
                    return $@"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_Newsletter_Permissions_Mapping NPM where NPM.{newsletter.databaseName}AccountID is not null and NPM.GroupID = NPG.ID AND NPM.UserID = '{user}' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_Newsletter_Permissions_Group NPG Where active = 1";
            }
            else if (module == staticFunctions.Functions.Module.snapaddy)
            {
                return $@"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_snapaddy_Permissions_Mapping NPM where NPM.AccountID is not null and NPM.GroupID = NPG.ID AND NPM.UserID = '{user}' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_snapaddy_Permissions_Group NPG Where active = 1";
            }
            else if (module == staticFunctions.Functions.Module.posteingang)
            {
                return $@"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_POSTBOX_Permissions_Mapping NPM where NPM.DatabaseID is not null and NPM.GroupID = NPG.ID AND NPM.UserID = '{user}' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_POSTBOX_Permissions_Group NPG Where active = 1";
            }
            return "";
        }

        /// <summary>
        /// AD variant of the per-entity builder. It compares NPM.ADUser with the user's name
        /// instead of comparing NPM.UserID with a number.
        /// </summary>
        private string SetMappingQueryADByAccount(int? entityID, string user, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            if (entityID == null) return "";
            // Doubling single quotes keeps a name that contains an apostrophe inside the SQL
            // literal, so a'b becomes a''b. A null name stays null, and interpolation renders it
            // as nothing between the quotes.
            string escapedUser = user?.Replace("'", "''");
            if (module == staticFunctions.Functions.Module.newsletter)
            {
                if (newsletter != null)
                    return $@"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_Newsletter_Permissions_Mapping NPM where NPM.{newsletter.databaseName}AccountID = '{entityID}' and NPM.GroupID = NPG.ID AND NPM.ADUser = '{escapedUser}' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_Newsletter_Permissions_Group NPG Where active = 1";
            }
            else if (module == staticFunctions.Functions.Module.snapaddy)
            {
                return $@"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_snapaddy_Permissions_Mapping NPM where NPM.AccountID = '{entityID}' and NPM.GroupID = NPG.ID AND NPM.ADUser = '{escapedUser}' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_snapaddy_Permissions_Group NPG Where active = 1";
            }
            else if (module == staticFunctions.Functions.Module.posteingang)
            {
                return $@"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_POSTBOX_Permissions_Mapping NPM where NPM.DatabaseID = '{entityID}' and NPM.GroupID = NPG.ID AND NPM.ADUser = '{escapedUser}' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_POSTBOX_Permissions_Group NPG Where active = 1";
            }
            return "";
        }

        /// <summary>
        /// AD variant of SetMappingQuery, built by concatenation instead of interpolation but
        /// producing the same text. Here selected is 1 when the AD name holds the group on any
        /// entity of the module.
        /// </summary>
        private string SetMappingQueryAD(string user, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            string escapedUser = user?.Replace("'", "''");
            if (module == staticFunctions.Functions.Module.newsletter)
            {
                if (newsletter != null)
                    return @"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_Newsletter_Permissions_Mapping NPM where NPM." + newsletter.databaseName + "AccountID is not null and NPM.GroupID = NPG.ID AND NPM.ADUser = '" + escapedUser + @"' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_Newsletter_Permissions_Group NPG Where active = 1";
            }
            else if (module == staticFunctions.Functions.Module.snapaddy)
            {
                return @"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_snapaddy_Permissions_Mapping NPM where NPM.AccountID is not null and NPM.GroupID = NPG.ID AND NPM.ADUser = '" + escapedUser + @"' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_snapaddy_Permissions_Group NPG Where active = 1";
            }
            else if (module == staticFunctions.Functions.Module.posteingang)
            {
                return @"SELECT 
  ID,
  [Name] as ""Name"",
  case when (select count(*) FROM CL_POSTBOX_Permissions_Mapping NPM where NPM.DatabaseID is not null and NPM.GroupID = NPG.ID AND NPM.ADUser = '" + escapedUser + @"' ) > 0 THEN 1 ELSE 0 END as selected
  FROM CL_POSTBOX_Permissions_Group NPG Where active = 1";
            }
            return "";
        }

        /// <summary>
        /// Whether this module's permission tables, as the queries above name them, both exist.
        /// </summary>
        public bool PermissionTablesExist()
        {
            // Any module value other than snapaddy or posteingang falls through to the
            // CL_Newsletter prefix; posteingang, for example, checks
            // CL_POSTBOX_Permissions_Mapping and CL_POSTBOX_Permissions_Group.
            string tablePrefix = module == staticFunctions.Functions.Module.snapaddy ? "CL_snapaddy" : module == staticFunctions.Functions.Module.posteingang ? "CL_POSTBOX" : "CL_Newsletter";
            return staticFunctions.Functions.DoesTableExist(tablePrefix + "_Permissions_Mapping") && staticFunctions.Functions.DoesTableExist(tablePrefix + "_Permissions_Group");
        }

        /// <summary>
        /// Runs a query from one of the SetMappingQuery builders and adds one PermissionGroup per
        /// row to permission.permissionGroups. It then appends permission to permissionMappings and
        /// returns that same list object.
        /// </summary>
        public List<PermissionMapping> GetUserPermissionMappings(PermissionMapping permission, List<PermissionMapping> permissionMappings, string query, string userName)
        {
            try
            {
                // When the module's tables are absent, the user is not appended at all, and the
                // caller gets the list back unchanged.
                if (!PermissionTablesExist())
                {
                    return permissionMappings;
                }
                using (SqlDataReader reader = uow.ExecuteReader(query))
                while (reader.Read())
                {
                    // ID and Name are read without NULL checks because the builders select them
                    // straight from the group table. The selected column is the CASE result,
                    // always 0 or 1, so only 1 marks a group as chosen.
                    int id = reader.GetInt32(reader.GetOrdinal("ID"));
                    string name = reader.GetString(reader.GetOrdinal("Name"));
                    bool selected = reader.GetInt32(reader.GetOrdinal("selected")) == 1;
                    permission.permissionGroups.Add(new PermissionGroup
                    {
                        ID = id,
                        Name = name,
                        Selected = selected
                    });
                }
            }
            catch (Exception ex)
            {
                // After logging, execution carries on to the append below, so the user still
                // appears in the result with whatever groups were read before the failure.
                logger.Error("Load Permission User: " + userName, ex);
            }
            permissionMappings.Add(permission);
            return permissionMappings;
        }
        #endregion

        #region Lifecycle Raus Mapping
        /// <summary>
        /// Removes the mapping row of one group for one user on one entity and returns what
        /// ExecuteNonQuery gives back. It returns a boxed 0 when accountId is null or the module
        /// has no table family. With ad set, rows match by ADUser with a NULL UserID; otherwise
        /// they match by UserID with a NULL ADUser. A row that carries both values is never removed
        /// here.
        /// </summary>
        private object DeletePermission(bool ad, int? accountId, int groupId, string userName, int? userId, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            if (accountId == null) return 0;
            string query;
            string[] parameters;
            object[] values;
            if (ad)
            {
                if (module == staticFunctions.Functions.Module.newsletter && newsletter != null)
                {
                    // Only the newsletter column name is concatenated into the text. The entity,
                    // group and user values travel as parameters.
                    query = "DELETE FROM CL_Newsletter_Permissions_Mapping WHERE " + newsletter.databaseName + "AccountID = @accountID AND UserID is null and GroupID = @groupID and ADUser = @adUser";
                }
                else if (module == staticFunctions.Functions.Module.snapaddy)
                {
                    query = "DELETE FROM CL_snapaddy_Permissions_Mapping WHERE AccountID = @accountID AND UserID is null and GroupID = @groupID and ADUser = @adUser";
                }
                else if (module == staticFunctions.Functions.Module.posteingang)
                {
                    query = "DELETE FROM CL_POSTBOX_Permissions_Mapping WHERE DatabaseID = @accountID AND UserID is null and GroupID = @groupID and ADUser = @adUser";
                }
                else return 0;
                // Names and values are paired by position, so @accountID, @groupID and @adUser
                // must stay aligned with accountId, groupId and userName.
                parameters = new string[] { "@accountID", "@groupID", "@adUser" };
                values = new object[] { accountId, groupId, userName };
            }
            else
            {
                if (module == staticFunctions.Functions.Module.newsletter && newsletter != null)
                {
                    query = "DELETE FROM CL_Newsletter_Permissions_Mapping WHERE " + newsletter.databaseName + "AccountID = @accountID AND UserID = @userID and GroupID = @groupID and ADUser is null";
                }
                else if (module == staticFunctions.Functions.Module.snapaddy)
                {
                    query = "DELETE FROM CL_snapaddy_Permissions_Mapping WHERE AccountID = @accountID AND UserID = @userID and GroupID = @groupID and ADUser is null";
                }
                else if (module == staticFunctions.Functions.Module.posteingang)
                {
                    query = "DELETE FROM CL_POSTBOX_Permissions_Mapping WHERE DatabaseID = @accountID AND UserID = @userID and GroupID = @groupID and ADUser is null";
                }
                else
                {
                    return 0;
                }
                parameters = new string[] { "@accountID", "@userID", "@groupID" };
                values = new object[] { accountId, userId, groupId };

            }
            return uow.ExecuteNonQuery(query, parameters, values);
        }
        /// <summary>
        /// Mirrors DeletePermission with SELECT count(*) and the same matching rules, so
        /// StorePermissions can test for a row before deleting or inserting. A null accountId or an
        /// unknown module gives a boxed 0, which reads as "no row".
        /// </summary>
        private object GetPermissionCount(bool ad, int? accountId, int groupId, string userName, int? userId, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            if (accountId == null) return 0;
            string query;
            string[] parameters;
            object[] values;
            if (ad)
            {
                if (module == staticFunctions.Functions.Module.newsletter && newsletter != null)
                {
                    query = "SELECT count(*) FROM CL_Newsletter_Permissions_Mapping WHERE " + newsletter.databaseName + "AccountID = @accountID AND UserID is null and GroupID = @groupID and ADUser = @adUser";
                }
                else if (module == staticFunctions.Functions.Module.snapaddy)
                {
                    query = "SELECT count(*) FROM CL_snapaddy_Permissions_Mapping WHERE AccountID = @accountID AND UserID is null and GroupID = @groupID and ADUser = @adUser";
                }
                else if (module == staticFunctions.Functions.Module.posteingang)
                {
                    query = "SELECT count(*) FROM CL_POSTBOX_Permissions_Mapping WHERE DatabaseID = @accountID AND UserID is null and GroupID = @groupID and ADUser = @adUser";
                }
                else return 0;
                parameters = new string[] { "@accountID", "@groupID", "@adUser" };
                values = new object[] { accountId, groupId, userName };
            }
            else
            {
                if (module == staticFunctions.Functions.Module.newsletter && newsletter != null)
                {
                    query = "SELECT count(*) FROM CL_Newsletter_Permissions_Mapping WHERE " + newsletter.databaseName + "AccountID = @accountID AND UserID = @userID and GroupID = @groupID and ADUser is null";
                }
                else if (module == staticFunctions.Functions.Module.snapaddy)
                {
                    query = "SELECT count(*) FROM CL_snapaddy_Permissions_Mapping WHERE AccountID = @accountID AND UserID = @userID and GroupID = @groupID and ADUser is null";
                }
                else if (module == staticFunctions.Functions.Module.posteingang)
                {
                    query = "SELECT count(*) FROM CL_POSTBOX_Permissions_Mapping WHERE DatabaseID = @accountID AND UserID = @userID and GroupID = @groupID and ADUser is null";
                }
                else
                {
                    return 0;
                }
                parameters = new string[] { "@accountID", "@userID", "@groupID" };
                values = new object[] { accountId, userId, groupId };
            }
            return uow.ExecuteScalar(query, parameters, values);
        }
        /// <summary>
        /// Writes edited Selected flags back for one Account or Database: for every mapping, groups
        /// that are no longer selected lose their rows and newly selected groups gain one. Each
        /// change is guarded by GetPermissionCount, so a second run with the same input writes
        /// nothing. Any other entity type returns without writing. The ad flag must match the kind
        /// of user in the mappings, because it decides which columns identify a row.
        /// </summary>
        public void StorePermissions(List<PermissionMapping> mapping, object entity, bool ad, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            int? account;
            account = null;
            if (entity is Account accountEntity)
            {
                account = accountEntity.ID;
            }
            else if (entity is Database database)
            {
                account = database.Id;
            }
            else
            {
                return;
            }
            // There is no try/catch here. An exception from any statement goes to the caller, and
            // the groups already handled stay written.
            foreach (PermissionMapping permission in mapping)
            {
                // A mapping carries a User or an AdUser. Whichever is absent leaves its variable
                // null, and that null is passed as the value for the other column in the insert
                // below.
                User windreamUser = permission.User;
                AdUser adUser = permission.AdUser;
                int? userId = null;
                string adUserName = null;
                if (windreamUser != null)
                {
                    userId = windreamUser.Id;
                }
                if (adUser != null)
                {
                    adUserName = adUser.Name;
                }
                foreach (PermissionGroup unselectedGroup in permission.permissionGroups.Where(x => !x.Selected))
                {
                    if (Convert.ToInt32(GetPermissionCount(ad, account, unselectedGroup.ID, adUserName, userId, newsletter)) != 0)
                    {
                        DeletePermission(ad, account, unselectedGroup.ID, adUserName, userId, newsletter);
                    }
                }
                foreach (PermissionGroup selectedGroup in permission.permissionGroups.Where(x => x.Selected))
                {
                    // A count of 0 means the selection is new. For example, group 4 selected for
                    // user 7 on account 12 with no existing row leads to one insert with account
                    // 12, user 7, group 4 and a null AD name.
                    if (Convert.ToInt32(GetPermissionCount(ad, account, selectedGroup.ID, adUserName, userId, newsletter)) == 0)
                    {
                        if (module == staticFunctions.Functions.Module.newsletter)
                        {
                            // This branch reads newsletter.databaseName without a null test, so
                            // storing newsletter permissions requires the newsletter argument.
                            uow.ExecuteNonQuery("INSERT INTO CL_Newsletter_Permissions_Mapping (" + newsletter.databaseName + "AccountID, UserID, GroupID, ADUser) VALUES (@accountID, @userID, @groupID,@adUser)",
                                    new string[] { "@accountID", "@userID", "@groupID", "@adUser" }, new object[] { account, userId, selectedGroup.ID, adUserName });
                        }
                        else if (module == staticFunctions.Functions.Module.snapaddy)
                        {
                            uow.ExecuteNonQuery("INSERT INTO CL_snapaddy_Permissions_Mapping (AccountID, UserID, GroupID, ADUser) VALUES (@accountID, @userID, @groupID,@adUser)",
                                    new string[] { "@accountID", "@userID", "@groupID", "@adUser" }, new object[] { account, userId, selectedGroup.ID, adUserName });
                        }
                        else if (module == staticFunctions.Functions.Module.posteingang)
                        {
                            uow.ExecuteNonQuery("INSERT INTO CL_POSTBOX_Permissions_Mapping (DatabaseID, UserID, GroupID, ADUser) VALUES (@accountID, @userID, @groupID,@adUser)",
                                    new string[] { "@accountID", "@userID", "@groupID", "@adUser" }, new object[] { account, userId, selectedGroup.ID, adUserName });
                        }
                    }
                }
            }
        }
        #endregion
        #region Berechtigung
        /// <summary>
        /// Collects the groups the current unit-of-work user holds on each given account or
        /// database. The result is one PermissionMapping whose groups are all Selected and each
        /// carry the entity they apply to. Returns null when either argument is null or when the
        /// current user is not in the supplied list.
        /// </summary>
        public PermissionMapping GetPermssionWithAccountForUserAndTarget(object users, object accounts, CL_Newsletter.CL_Newsletter newsletter = null)
        {
            uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            PermissionMapping permission = null;
            User user = null;
            AdUser aduser = null;
            if (users == null || accounts == null)
            {
                return null;
            }
            if (users is List<User> userList)
            {
                // Finds the list entry for the logged-in user by shortname, ignoring case. The AD
                // branch compares the AD name with that same shortname.
                user = userList.Find(x => x.Shortname.ToLower() == uow.CurrentUser.Shortname.ToLower());
                if (user == null)
                    return permission;
                permission = new PermissionMapping
                {
                    User = user,
                    permissionGroups = new List<PermissionGroup>()
                };
            }
            else if (users is List<AdUser> adUserList)
            {
                aduser = adUserList.Find(x => x.Name.ToLower() == uow.CurrentUser.Shortname.ToLower());
                if (aduser == null)
                    return permission;
                permission = new PermissionMapping
                {
                    AdUser = aduser,
                    permissionGroups = new List<PermissionGroup>()
                };
            }
            // The type of accounts decides which list gets filled. The three Account list types
            // fill accountList, a Database list fills databaseList, and any other type leaves the
            // ID list empty, so the result has no groups.
            List<Account> accountList = new List<Account>();
            List<Database> databaseList = new List<Database>();
            List<int> accountIDList = new List<int>();
            #region Define Accounts
            if (accounts is List<NewsletterAccount> newsletterAccounts)
            {
                // Newsletter and snapaddy accounts are held as Account so that the loop below
                // needs only one list to look up the entity it attaches.
                accountList = newsletterAccounts.Cast<Account>().ToList();
                accountIDList = newsletterAccounts.Select(x => x.ID).ToList();
            }
            else if (accounts is List<Account> plainAccounts)
            {
                accountList = plainAccounts;
                accountIDList = plainAccounts.Select(x => x.ID).ToList();
            }
            else if (accounts is List<SnapAddyAccount> snapAddyAccounts)
            {
                accountList = snapAddyAccounts.Cast<Account>().ToList();
                accountIDList = snapAddyAccounts.Select(x => x.ID).ToList();
            }
            else if (accounts is List<Database> databases)
            {
                databaseList = databases;
                accountIDList = databases.Select(x => x.Id).ToList();
            }
            #endregion
            #region Init Mapping
            // Each entity ID gets its own query. Three accounts therefore mean three round trips,
            // and a group mapped on two of them appears twice, once per account.
            foreach (int entityID in accountIDList)
            {
                string query;
                // The adActive setting, not the type of users, chooses between the AD and the
                // numeric query. When it is set, users must have been a List<AdUser>; otherwise it
                // must have been a List<User>, because only the matching variable above is filled.
                if (staticFunctions.Functions.adActive)
                {
                    // Quotes in the AD name are doubled as in the other AD builders. The user ID
                    // in the other branch is an int and is rendered as digits.
                    string adUserName = aduser.Name?.Replace("'", "''");
                    if (module == staticFunctions.Functions.Module.newsletter && newsletter != null)
                    {
                        // Mapping rows drive this join and the group table is left-joined, so only
                        // groups actually mapped to the user on this entity come back.
                        query = $@"SELECT NPG.ID,NPG.Name,NPM.{newsletter.databaseName}AccountID FROM CL_Newsletter_Permissions_Mapping NPM left join CL_Newsletter_Permissions_Group NPG on NPM.GroupID = NPG.ID WHERE UserID is null AND NPM.ADUser = '{adUserName}' AND {newsletter.databaseName}AccountID = {entityID}";
                    }
                    else if (module == staticFunctions.Functions.Module.snapaddy)
                    {
                        query = $@"SELECT NPG.ID,NPG.Name,NPM.AccountID FROM CL_snapaddy_Permissions_Mapping NPM left join CL_snapaddy_Permissions_Group NPG on NPM.GroupID = NPG.ID WHERE UserID is null AND NPM.ADUser = '{adUserName}' AND AccountID = {entityID}";
                    }
                    else if (module == staticFunctions.Functions.Module.posteingang)
                    {
                        query = $@"SELECT NPG.ID,NPG.Name,NPM.DatabaseID FROM CL_POSTBOX_Permissions_Mapping NPM left join CL_POSTBOX_Permissions_Group NPG on NPM.GroupID = NPG.ID WHERE UserID is null AND NPM.ADUser = '{adUserName}' AND DatabaseID = {entityID}";
                    }
                    else continue;
                }
                else
                {
                    if (module == staticFunctions.Functions.Module.newsletter && newsletter != null)
                    {
                        query = $@"SELECT NPG.ID,NPG.Name,NPM.{newsletter.databaseName}AccountID FROM CL_Newsletter_Permissions_Mapping NPM left join CL_Newsletter_Permissions_Group NPG on NPM.GroupID = NPG.ID WHERE NPM.UserID = {user.Id} AND {newsletter.databaseName}AccountID = {entityID}";
                    }
                    else if (module == staticFunctions.Functions.Module.snapaddy)
                    {
                        query = $@"SELECT NPG.ID,NPG.Name,NPM.AccountID FROM CL_snapaddy_Permissions_Mapping NPM left join CL_snapaddy_Permissions_Group NPG on NPM.GroupID = NPG.ID WHERE NPM.UserID = {user.Id} AND AccountID = {entityID}";
                    }
                    else if (module == staticFunctions.Functions.Module.posteingang)
                    {
                        query = $@"SELECT NPG.ID,NPG.Name,NPM.DatabaseID FROM CL_POSTBOX_Permissions_Mapping NPM left join CL_POSTBOX_Permissions_Group NPG on NPM.GroupID = NPG.ID WHERE NPM.UserID = {user.Id} AND DatabaseID = {entityID}";
                    }
                    else continue;
                }
                // The try sits inside the loop, so a failing query for one entity is logged and
                // the remaining entities are still read.
                try
                {
                    using (SqlDataReader reader = uow.ExecuteReader(query))
                    while (reader.Read())
                    {
                        int id = reader.GetInt32(reader.GetOrdinal("ID"));
                        string name = reader.GetString(reader.GetOrdinal("Name"));

                        //Zusatz nach Account
                        //182092
                        if (accountList.Count() != 0)
                            permission.permissionGroups.Add(new PermissionGroup
                            {
                                ID = id,
                                Name = name,
                                Selected = true,
                                Account = accountList.FirstOrDefault(x => x.ID == entityID)
                            });
                        else if (databaseList.Count() != 0)
                            permission.permissionGroups.Add(new PermissionGroup
                            {
                                ID = id,
                                Name = name,
                                Selected = true,
                                Database = databaseList.FirstOrDefault(x => x.Id == entityID)
                            });
                    }
                }
                catch (Exception ex)
                {
                    // adActive picks the name for the log line the same way it picked the query
                    // above.
                    string userName = staticFunctions.Functions.adActive ? aduser?.Name : user?.Shortname;
                    logger.Error("Load Permission User: " + userName, ex);
                }
            }
            #endregion
            return permission;
        }
        #endregion

        #endregion

        #region Databasehistory
        /// <summary>
        /// Saving null under the given key clears whatever blocker value was stored there.
        /// </summary>
        public void ResetProcessBlocker(string name)
        {
            staticFunctions.Functions.SaveSetting(name, null);
        }
        /// <summary>
        /// Returns 0 when the setting was never saved. Otherwise it converts the stored text, which
        /// SaveHistoryProtocolType writes with type.ToString().
        /// </summary>
        public int LoadHistoryProtocolType()
        {
            object value = staticFunctions.Functions.ReadSetting("GALROZA_Newsletter_HistoryProtocolType");
            if (value == null) return 0;
            return Convert.ToInt32(value);
        }
        public void SaveHistoryProtocolType(int type)
        {
            SelreNex.staticFunctions.Functions.SaveSetting("GALROZA_Newsletter_HistoryProtocolType", type.ToString());
        }
        public void StoreHistoryProtocolSettings()
        {
        }
        /// <summary>
        /// Asks SQL Server whether the current login may ALTER dbo.ADDRESSES, which is needed to
        /// create or alter a trigger on that table. A null result or any error counts as no
        /// permission.
        /// </summary>
        public bool CheckTriggerPermission()
        {
            try
            {
                object result = uow.ExecuteScalar("SELECT HAS_PERMS_BY_NAME('dbo.ADDRESSES', 'OBJECT', 'ALTER') AS HasAlterPermission;");
                if (result == null)
                {
                    return false;
                }
                // Convert.ToBoolean turns the 1 or 0 returned by HAS_PERMS_BY_NAME into true or
                // false.
                return Convert.ToBoolean(result);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// Creates an AFTER UPDATE trigger on dbo.ADDRESSES, or alters it if it already exists. The
        /// trigger writes one CL_Newsletter_History_Protocol row per changed listed field, with the
        /// old value, new value, field ID and address ID. Returns false when permission is missing,
        /// the existence check fails, there is nothing to create, or a batch throws; returns true
        /// once both batches have run.
        /// </summary>
        public bool SetHistoryProtocolTrigger(string triggerName, List<CobraField> fields)
        {
            logger.Info("Setze Trigger '" + triggerName + "'");
            string query;
            try
            {
                if (!CheckTriggerPermission())
                {
                    logger.Error("Keine Berechtigung zum Anlegen/Ändern von Triggern in der Datenbank.");
                    return false;
                }
                // OBJECT_ID with type 'TR' finds only a trigger of that name, so the CASE yields 1
                // or 0. That value decides between ALTER and CREATE below.
                object returnValue = uow.ExecuteScalar("SELECT CASE WHEN OBJECT_ID(@trigger, 'TR') IS NOT NULL THEN 1 ELSE 0 END;", new string[] { "@trigger" }, new object[] { triggerName });
                logger.Debug($"Trigger '{triggerName}' existiert: {returnValue}");
                if (returnValue == null)
                {
                    return false;
                }

                bool alter = false;
                // A value that does not parse as an integer leaves alter false, so the trigger is
                // then created rather than altered.
                if (int.TryParse(returnValue?.ToString(), out int result))
                {
                    alter = Convert.ToBoolean(result);
                }
                logger.Debug($"Trigger '{triggerName}' existiert: {alter}");
                // With no fields and no trigger yet there is nothing to write. With no fields but
                // an existing trigger, the code continues and rebuilds it.
                if (fields.Count == 0 && !alter)
                {
                    return false;
                }

                StringBuilder triggerstatementpool = new StringBuilder();

                triggerstatementpool.Append(@"
IF (");
                int i = 0;
                foreach (CobraField field in fields)
                {
                    triggerstatementpool.Append("UPDATE(" + field.logicalName + ")");
                    // The counter adds the separator after every field except the last, so fields
                    // NAME and CITY give IF (UPDATE(NAME) OR UPDATE(CITY)).
                    if (i++ < fields.Count - 1)
                        triggerstatementpool.Append(" OR ");
                }
                triggerstatementpool.Append(")\r\n");
                // The EXISTS filter pairs inserted and deleted rows by ID. It also treats a
                // previously NULL value as a change, because NULL <> value is not true in SQL and
                // would otherwise hide a first assignment.
                triggerstatementpool.Append("BEGIN\r\n    IF EXISTS(SELECT I.ID FROM INSERTED I INNER JOIN DELETED D ON I.ID = D.ID WHERE ");
                i = 0;
                foreach (CobraField field in fields)
                {
                    triggerstatementpool.Append("(I." + field.logicalName + " <> D." + field.logicalName + ") OR (D." + field.logicalName + " is null)");
                    if (i++ < fields.Count - 1)
                        triggerstatementpool.Append(" OR ");
                }
                triggerstatementpool.Append(")\r\nBEGIN");
                foreach (CobraField field in fields)
                {
                    // Adds one block per field. UPDATE() only says the column was in the SET list,
                    // so the WHERE repeats the value comparison to log just the rows that really
                    // changed. ISNULL stores an old NULL as an empty string, and a field whose ID
                    // is 17 is logged with FieldID 17.
                    triggerstatementpool.Append($@"
IF (UPDATE({field.logicalName}))
  BEGIN
  INSERT INTO [CL_Newsletter_History_Protocol] ([Timestamp],NTUser,machineName,userName,oldValue,newValue,FieldID,ADDRESSID)
(SELECT getdate(),suser_name(),host_name(),I.[MODIFIEDBY],CAST (Isnull(D.[{field.logicalName}],'') AS NVARCHAR(255)), CAST (I.[{field.logicalName}] AS NVARCHAR(255)),{field.ID},I.ID FROM INSERTED I
INNER JOIN DELETED D ON I.ID = D.ID
           WHERE (D.{field.logicalName} <> I.{field.logicalName}) OR (D.{field.logicalName} is null) OR (I.{field.logicalName} is null))
END
");
                }


                StringBuilder sqlquery = new StringBuilder();
                // The header consists only of SQL comment lines, so CREATE or ALTER TRIGGER is
                // still the first statement of its batch, as SQL Server requires.
                sqlquery.Append($@"
-- =============================================
-- Author:		TALMETO GmbH
-- Create date: {DateTime.Now}
-- Description:	Änderungsprotokoll für die Listenpflege der Newsletterschnittstelle
-- =============================================
");
                if (alter)
                {
                    sqlquery.Append(@"
ALTER TRIGGER " + triggerName + @" on [dbo].[ADDRESSES] AFTER UPDATE NOT FOR REPLICATION
");
                }
                else
                {
                    sqlquery.Append(@"
CREATE TRIGGER " + triggerName + @" on [dbo].[ADDRESSES] AFTER UPDATE NOT FOR REPLICATION
");
                }
                // NOCOUNT stops the trigger's inserts from adding row-count messages to the UPDATE
                // that fired it.
                sqlquery.Append(@"AS 
BEGIN

	SET NOCOUNT ON;");

                sqlquery.Append(triggerstatementpool.ToString());
                // The three ENDs close, in order, the EXISTS block, the outer IF UPDATE block and
                // the BEGIN that follows AS.
                sqlquery.Append(@"END END END");


                // query is only assigned inside the try, and every path that leaves the try
                // without assigning it returns false, so it is always set when the check below
                // runs.
                query = sqlquery.ToString();
                logger.Debug(query);

            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return false;
            }
            if (string.IsNullOrEmpty(query))
            {
                return false;
            }
            try
            {
                // The session options run as their own batch before the trigger batch, because
                // CREATE TRIGGER must start its batch and SQL Server records these two options
                // with the trigger when it is created.
                uow.ExecuteNonQuery("SET ANSI_NULLS ON\r\n\r\nSET QUOTED_IDENTIFIER ON");
                uow.ExecuteNonQuery(query);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return false;
            }
            logger.Debug("Trigger '" + triggerName + "' erfolgreich erstellt/aktualisiert.");
            return true;
        }
        /// <summary>
        /// Returns the distinct address fields referenced by CL_Newsletter_ListMapping, with their
        /// logical and user-level names. A mapped ID without an AP_FIELDINFOS row comes back with
        /// null names, and a NULL field ID becomes 0. A missing table or any error gives an empty
        /// list, discarding anything partly read.
        /// </summary>
        public List<CobraField> LoadAllConfiguredListManagementAddressFields()
        {
            List<CobraField> fields = new List<CobraField>();
            try
            {
                if (!staticFunctions.Functions.DoesTableExist("CL_Newsletter_ListMapping"))
                    return fields;
                using (SqlDataReader reader = uow.ExecuteReader("SELECT distinct LM.cobraField, AP.LOGICAL_NAME as LOGICAL_NAME, AP.USERLEVEL_NAME as USERLEVEL_NAME  FROM [CL_Newsletter_ListMapping] LM left join AP_FIELDINFOS AP ON LM.cobraField = AP.ID"))
                    while (reader.Read())
                    {
                        string logicalName = reader.IsDBNull(reader.GetOrdinal("LOGICAL_NAME")) ? null : reader.GetString(reader.GetOrdinal("LOGICAL_NAME"));
                        string userlevelName = reader.IsDBNull(reader.GetOrdinal("USERLEVEL_NAME")) ? null : reader.GetString(reader.GetOrdinal("USERLEVEL_NAME"));
                        int ID = reader.IsDBNull(reader.GetOrdinal("cobraField")) ? 0 : reader.GetInt32(reader.GetOrdinal("cobraField"));

                        fields.Add(new CobraField
                        {
                            logicalName = logicalName,
                            userlevelName = userlevelName,
                            ID = ID
                        });
                    }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return new List<CobraField>();
            }

            return fields;
        }

        #region Created and Fix Tables
        #region Check and Fix Tables
        /// <summary>
        /// Walks the declared tables in order and returns true when none of them threw. Entries
        /// without a Name are skipped. The first exception that escapes ends the walk with false,
        /// and tables processed before it keep their changes.
        /// </summary>
        public bool CheckAndFixDatabaseTables(List<DatabaseTable> tablePool, bool update = false)
        {
            try
            {
                logger.Debug("Datenbank Überprüfung.");
                foreach (DatabaseTable table in tablePool)
                {
                    if (table.Name != null)
                        ProcesscheckandFix(table, update);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Existing tables are compared column by column and repaired; absent tables are created
        /// from the declaration. Key checks run only when no column was missing, so a table that
        /// just gained columns has its primary and foreign keys checked on the next pass.
        /// </summary>
        public void ProcesscheckandFix(DatabaseTable table, bool update = false)
        {
            if (staticFunctions.Functions.DoesTableExist(table.Name))
            {
                List<string> dbFields = GetTableFields(table);
                List<DatabaseFields> missingFields = new List<DatabaseFields>();
                foreach (DatabaseFields field in table.Fields)
                {
                    // GetTableFields lowercases the database names, so lowering the declared name
                    // makes the match case-insensitive; a declared UserID matches a column stored
                    // as userid.
                    if (!dbFields.Contains(field.FieldName.ToLower()))
                    {
                        missingFields.Add(field);
                        logger.Debug($"Das Feld '{field.FieldName}' fehlt in der Tabelle '{table.Name}'.");
                    }
                }

                if (missingFields.Count == 0)
                {
                    CheckPrimaryKeys(table);
                    CheckForeignKeys(table, update);
                    return;
                }

                try
                {
                    // A failure stops at the failing column. Columns added before it remain, and
                    // the error is logged rather than thrown.
                    AddMissingFields(table, missingFields);
                }
                catch (Exception ex)
                {
                    logger.Error(string.Format("Probleme beim Anlegen der Felder: {0}", ex));
                }
            }
            else
            {
                if (CreateTable(table))
                {
                    logger.Debug("Tabelle: " + table.Name + " angelegt.");
                }
                else
                {
                    logger.Debug("Tabelle: " + table.Name + " nicht angelegt");
                }
            }
        }
        /// <summary>
        /// Adds a primary key only when the declaration has one and the table currently has no
        /// primary key column at all. An existing key on other columns is left alone.
        /// </summary>
        private void CheckPrimaryKeys(DatabaseTable table)
        {
            if (!table.checkifprimary())
                return;
            string query = @"
                    SELECT COUNT(*) 
                    FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS TC
                    JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS KU
                    ON TC.CONSTRAINT_TYPE = 'PRIMARY KEY' 
                    AND TC.CONSTRAINT_NAME = KU.CONSTRAINT_NAME
                    AND KU.TABLE_NAME = '" + table.Name + "'";
            object result = uow.ExecuteScalar(query);

            // The cast needs the scalar to be a boxed int, which is what COUNT(*) returns in SQL
            // Server.
            if ((int)result != 0)
                return;

            List<DatabaseFields> primaryKeys = table.getPrimaryKeyField();

            logger.Debug("Kein Primärschlüssel in Tabelle " + table.Name + " vorhanden. Füge Primärschlüssel hinzu...\n");
            try
            {
                StringBuilder alterTable = new StringBuilder();
                alterTable.Append(
                    @"
          ALTER TABLE " + table.Name + @"
          ADD CONSTRAINT PK_" + table.Name + "_");
                // The constraint name joins the key columns with underscores, and the column list
                // joins them with commas. Table T with keys A and B gives ADD CONSTRAINT PK_T_A_B
                // PRIMARY KEY (A,B).
                int i = 0;
                foreach (DatabaseFields primaryKey in primaryKeys)
                {
                    alterTable.Append(primaryKey.FieldName ?? "");
                    if (i < primaryKeys.Count - 1)
                        alterTable.Append("_");
                    i++;
                }
                alterTable.Append(" PRIMARY KEY (");
                i = 0;
                foreach (DatabaseFields primaryKey in primaryKeys)
                {
                    alterTable.Append(primaryKey.FieldName ?? "");
                    if (i < primaryKeys.Count - 1)
                        alterTable.Append(",");
                    i++;
                }
                alterTable.Append(")");
                uow.ExecuteNonQuery(alterTable.ToString());

                logger.Debug("Primärschlüssel in Tabelle " + table.Name + " erfolgreich hinzugefügt.\n");
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("Fehler beim Hinzufügen des Primärschlüssels: {0}\n", ex));
            }
        }
        /// <summary>
        /// Brings declared foreign keys in line with the database. When update is set, existing
        /// constraints that point to tables no longer declared are dropped. Then each declared
        /// reference whose target table exists, and which has no constraint yet, gets one.
        /// </summary>
        private void CheckForeignKeys(DatabaseTable table, bool update)
        {
            // Nothing happens when no references are declared, and in that case existing foreign
            // keys are never dropped, even with update set.
            if (table.ForeignKeys == null || table.ForeignKeys.References == null || table.ForeignKeys.References.Count == 0)
                return;
            try
            {
                string query = @"SELECT 
    fk.name AS ForeignKeyName,
    OBJECT_NAME(fk.parent_object_id) AS SourceTable,
    COL_NAME(fc.parent_object_id, fc.parent_column_id) AS SourceColumn,
    OBJECT_NAME(fk.referenced_object_id) AS ReferencedTable,
    COL_NAME(fc.referenced_object_id, fc.referenced_column_id) AS ReferencedColumn
FROM sys.foreign_keys AS fk
INNER JOIN sys.foreign_key_columns AS fc
    ON fk.object_id = fc.constraint_object_id
WHERE OBJECT_NAME(fk.parent_object_id) = '" + table.Name + "';";
                // Keyed by constraint name, so each name may appear only once. A second row with
                // the same name makes Add throw, and the catch below then ends the drop step for
                // this table.
                var existingForeignKeys = new Dictionary<string, string>();

                if (update)
                {
                    using (SqlDataReader reader = uow.ExecuteReader(query))
                    while (reader.Read())
                    {
                        string foreignKeyName = reader["ForeignKeyName"]?.ToString();
                        string referencedTableName = reader["ReferencedTable"]?.ToString();
                        existingForeignKeys.Add(foreignKeyName, referencedTableName);
                    }

                    foreach (var foreignKey in existingForeignKeys)
                    {
                        // A constraint stays when any declared reference targets the same table.
                        // TableName is compared with ordinal, case-sensitive string equality.
                        if (!table.ForeignKeys.References.Any(x => x.TableName.Equals(foreignKey.Value)))
                        {
                            uow.ExecuteNonQuery(@"ALTER TABLE " + table.Name + @" DROP CONSTRAINT " + foreignKey.Key + ";");
                            logger.Debug($"Fremdschlüssel {foreignKey.Key} in Tabelle {table.Name} entfernt, da die referenzierte Tabelle {foreignKey.Value} nicht mehr existiert.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Fehler beim Überprüfen der vorhandenen Fremdschlüssel: {ex}");
            }

            // This loop runs outside the try above, so the add step still runs after a failed drop
            // step. Its queries outside the inner try throw to the caller.
            foreach (ForeignKeyReference field in table.ForeignKeys.References)
            {
                string query = @"
          SELECT COUNT(*) 
          FROM INFORMATION_SCHEMA.TABLES 
          WHERE TABLE_NAME = '" + field.TableName + "'";

                object tableexistresult = uow.ExecuteScalar(query);

                // A missing target table only logs a message. The reference is tried again on a
                // later run, once that table exists.
                if ((int)tableexistresult == 0)
                {
                    logger.Debug("Die referenzierte Tabelle '" + field.TableName + "' für den Fremdschlüssel auf '" + table.Name + "." + field.FieldName + "' existiert nicht. Fremdschlüssel wird nicht angelegt.");
                }
                else
                {
                    // Counts constraints on this column that reference the target table's primary
                    // key. A foreign key that points to a unique but non-primary key therefore
                    // counts as absent.
                    query = @"
          SELECT COUNT(*) 
          FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS RC
          JOIN INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE CCU
            ON RC.CONSTRAINT_NAME = CCU.CONSTRAINT_NAME
          WHERE CCU.TABLE_NAME = '" + table.Name + "' AND CCU.COLUMN_NAME = '" + field.FieldName + @"' 
            AND RC.UNIQUE_CONSTRAINT_NAME IN (
              SELECT CONSTRAINT_NAME 
              FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS 
              WHERE TABLE_NAME = '" + field.TableName + @"' 
                AND CONSTRAINT_TYPE = 'PRIMARY KEY')";

                    object result = uow.ExecuteScalar(query);


                    if ((int)result == 0)
                    {
                        logger.Debug("Fremdschlüssel in Tabelle " + table.Name + " für Spalte " + field.FieldName + " nicht vorhanden. Füge Fremdschlüssel hinzu...");
                        string constraintName = field.ConstraintName;
                        if (string.IsNullOrEmpty(constraintName))
                        {
                            // Without a declared name the constraint is called
                            // FK_<table>_<target>_<column>, so table Orders referencing Users
                            // through UserID gives FK_Orders_Users_UserID.
                            constraintName = "FK_" + table.Name + "_" + field.TableName + "_" + field.FieldName;
                        }
                        string alterTableQuery = @"
          ALTER TABLE " + table.Name + @"
          ADD CONSTRAINT " + constraintName + @" FOREIGN KEY (" + field.FieldName + @")
          REFERENCES " + field.TableName + "(" + field.ReferenceFieldName + ")";

                        try
                        {
                            // Rows whose value has no match in the referenced column are deleted
                            // first, because adding the constraint checks existing rows and would
                            // fail on them. Rows with a NULL value are kept. If the referenced
                            // column holds a NULL, NOT IN matches nothing and no row is deleted.
                            // This removes data: a row with UserID 9 goes when no referenced row
                            // holds 9.
                            string deletestatemet = "DELETE FROM " + table.Name + " where " + field.FieldName + " not in (SELECT " + field.ReferenceFieldName + " from " + field.TableName + ")";
                            uow.ExecuteNonQuery(deletestatemet);
                            uow.ExecuteNonQuery(alterTableQuery);
                            logger.Debug("Fremdschlüssel für Spalte " + field.FieldName + " erfolgreich hinzugefügt.");
                        }
                        catch (Exception ex)
                        {
                            logger.Error("Fehler beim Hinzufügen des Fremdschlüssels für Spalte " + field.FieldName, ex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the table's column names lowercased for case-insensitive matching. After a read
        /// error the list holds whatever was read, possibly nothing, and then every declared field
        /// counts as missing.
        /// </summary>
        private List<string> GetTableFields(DatabaseTable table)
        {
            List<string> list = new List<string>();
            string query = @"SELECT COLUMN_NAME 
FROM INFORMATION_SCHEMA.COLUMNS 
WHERE TABLE_NAME = '" + table.Name + @"'";
            try
            {
                using (SqlDataReader reader = uow.ExecuteReader(query))
                    while (reader.Read())
                        list.Add(reader["COLUMN_NAME"].ToString().ToLower());
            }
            catch
            {
                logger.Error("Datenbankfelder der Tabelle " + table.Name + " konnten nicht geladen werden\n");
            }

            return list;
        }
        /// <summary>
        /// Builds and runs a single batch that switches to the unit of work's database, sets the
        /// ANSI options, creates the table with its columns and keys, and appends named foreign
        /// keys. Any failure is logged at debug level and reported as false.
        /// </summary>
        private bool CreateTable(DatabaseTable table)
        {
            StringBuilder createTable = new StringBuilder();
            try
            {
                createTable.AppendLine(@"USE [" + uow.DatabaseName + "]" +
                    "SET ANSI_NULLS ON " +
                    "SET QUOTED_IDENTIFIER ON " +
                    "CREATE TABLE [dbo].[" + table.Name + "](");
                createTable.AppendLine(BuildTableFieldQueryProperties(table.Fields));
                List<DatabaseFields> primaryKeys = table.getPrimaryKeyField();
                if (table.ForeignKeys != null)
                {
                    // A single primary key becomes a named constraint PK_<NAME in upper case> when
                    // foreign keys are declared, and an unnamed PRIMARY KEY CLUSTERED clause
                    // otherwise. Composite keys are left to the ALTER below.
                    if (primaryKeys.Count == 1)
                    {
                        createTable.AppendLine(@",CONSTRAINT [PK_" + table.Name.ToUpper() + "] PRIMARY KEY CLUSTERED" +
                            "([" + primaryKeys.First().FieldName + "] ASC )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, " +
                            "IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
                    }
                }
                else
                {
                    if (table.checkifprimary() && primaryKeys.Count == 1)
                        createTable.Append(@",PRIMARY KEY CLUSTERED ([" + primaryKeys.First().FieldName + "] ASC" +
                            ")WITH (PAD_INDEX = OFF, " +
                            "STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
                }
                createTable.Append(") ON [PRIMARY]");
                // TEXTIMAGE_ON [PRIMARY] is added only when the declaration sets textImage.
                if (table.textImage)
                {
                    createTable.Append(" TEXTIMAGE_ON [PRIMARY]");
                }
                if (primaryKeys.Count > 1)
                {
                    // Composite keys are added by an ALTER that follows the CREATE in the same
                    // batch, named PK_CL_<table>. Keys A and B give PRIMARY KEY CLUSTERED (A, B),
                    // with each column on its own line.
                    createTable.Append(@"ALTER TABLE " + table.Name + @" ADD CONSTRAINT
PK_CL_" + table.Name + @" PRIMARY KEY CLUSTERED (
");
                    int i = 0;
                    foreach (var primaryKey in table.getPrimaryKeyField())
                    {
                        createTable.Append(primaryKey.FieldName);
                        if (i < primaryKeys.Count - 1)
                        {
                            createTable.Append(",\n");
                        }
                        i++;
                    }
                    createTable.Append(@"
) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
                }
                if (table.ForeignKeys != null)
                {
                    // The foreign keys come last in the batch, after the table and any composite
                    // key have been created.
                    createTable.AppendLine(BuildForeignKey(table));
                }
                uow.ExecuteNonQuery(createTable.ToString());
                return true;
            }
            catch (Exception ex)
            {
                logger.Debug(string.Format("Tabelle: {0} konnte nicht angelegt werden. Error:{1}", table.Name, ex));
                return false;
            }
        }
        /// <summary>
        /// Only references that have a ConstraintName produce SQL here; unnamed references are
        /// added on a later CheckAndFixDatabaseTables pass by CheckForeignKeys, under a generated
        /// name. Each named reference becomes an ALTER ... WITH CHECK ADD CONSTRAINT followed by
        /// CHECK CONSTRAINT, with ON DELETE CASCADE when Cascade is set.
        /// </summary>
        private string BuildForeignKey(DatabaseTable table)
        {
            StringBuilder foreignKey = new StringBuilder();
            foreach (ForeignKeyReference refer in table.ForeignKeys.References)
            {
                if (refer.ConstraintName != null)
                {
                    foreignKey.Append(@"ALTER TABLE [dbo].[" + table.Name + "] WITH CHECK ADD CONSTRAINT [" + refer.ConstraintName + "] " +
                                      "FOREIGN KEY([" + refer.FieldName + "]) " +
                                      "REFERENCES [dbo].[" + refer.TableName + "] ([" + refer.ReferenceFieldName + "])");
                    if (refer.Cascade)
                        foreignKey.Append("ON DELETE CASCADE");
                    foreignKey.Append(" ALTER TABLE [dbo].[" + table.Name + "] CHECK CONSTRAINT [" + refer.ConstraintName + "]");
                }
            }
            return foreignKey.ToString();
        }
        /// <summary>
        /// Joins one column definition per field, with a comma and newline between fields and none
        /// after the last. IDENTITY is allowed only when at most one field is a primary key, so a
        /// single int key ID declared NotNull becomes [ID] [int] IDENTITY(1,1) NOT NULL.
        /// </summary>
        private string BuildTableFieldQueryProperties(List<DatabaseFields> fields)
        {
            StringBuilder queryProperties = new StringBuilder();
            int i = 0;
            List<DatabaseFields> pks = fields.FindAll(x => x.PrimaryKey);
            bool identity = true;
            if (pks.Count > 1)
                identity = false;
            foreach (DatabaseFields field in fields)
            {
                queryProperties.Append(@"[" + field.FieldName + "] ");
                queryProperties.Append(SetDatatypeString(field, identity));
                if (i != fields.Count - 1)
                {
                    queryProperties.Append(",\n");
                }
                i++;
            }
            return queryProperties.ToString();
        }
        /// <summary>
        /// Maps a declared field to its SQL type text plus nullability. An int gets IDENTITY only
        /// as a primary key with identity allowed. An nvarchar takes its length, with -1 meaning
        /// max, so FieldLength 255 gives nvarchar(255). Other types are bracketed as declared.
        /// </summary>
        private string SetDatatypeString(DatabaseFields field, bool identity)
        {
            StringBuilder sb = new StringBuilder();
            if (field.DataType.Equals("int"))
            {
                sb.Append("[" + field.DataType + "]");
                if (field.PrimaryKey && identity) sb.Append(" IDENTITY(1,1)");
            }
            else if (field.DataType.Equals("nvarchar"))
            {
                sb.Append(field.DataType ?? "");
                if (field.FieldLength == -1)
                    sb.Append("(max)");
                else
                    sb.Append($"({field.FieldLength})");
            }
            else if (field.FieldName.Equals("float"))
            {
                sb.Append("[" + field.DataType + "]");
            }
            else
            {
                sb.Append("[" + field.DataType + "]");
            }
            if (field.NotNull)
            {
                sb.Append(" NOT NULL");
            }
            else
            {
                sb.Append(" NULL");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Adds each missing column with its own ALTER TABLE. A primary-key field is added as
        /// IDENTITY(1,1) PRIMARY KEY. The first failing statement throws out of the loop, and the
        /// fields after it are not added.
        /// </summary>
        private void AddMissingFields(DatabaseTable table, List<DatabaseFields> missingFields)
        {
            foreach (DatabaseFields field in missingFields)
            {
                string datatype = field.DataType;

                StringBuilder query = new StringBuilder();
                query.Append("ALTER TABLE " + table.Name + " ADD " + field.FieldName + " " + datatype);

                // The type is written unbracketed here, unlike in CreateTable. nvarchar follows
                // the same length rule, so length -1 gives nvarchar(max).
                if (datatype.Equals("nvarchar"))
                {
                    if (field.FieldLength == -1)
                        query.Append("(max)");
                    else
                        query.Append($"({field.FieldLength})");
                }

                if (field.PrimaryKey)
                {
                    query.Append(" IDENTITY(1,1) PRIMARY KEY");
                }

                if (field.NotNull)
                {
                    query.Append(" NOT NULL");
                }
                else
                {
                    query.Append(" NULL");
                }

                uow.ExecuteNonQuery(query.ToString());
                logger.Debug("Feld " + field.FieldName + " zur Tabelle " + table.Name + " hinzugefügt\n");
            }
        }
        #endregion
        #endregion
        #endregion

        #region Logger, History etc

        /// <summary>
        /// Commits pending changes of the current unit of work. Errors are logged and reported as
        /// false instead of thrown.
        /// </summary>
        public bool CommitChanges()
        {
            try
            {
                uow.CommitChanges();
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Fehler beim Speichern der Änderungen in der Datenbank.", ex);
                return false;
            }
        }
        /// <summary>
        /// Rolls back the current unit of work's transaction, and reports a failure as false after
        /// logging it.
        /// </summary>
        public bool RollbackChanges()
        {
            try
            {
                uow.RollbackTransaction();
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Fehler beim Zurücksetzen der Änderungen in der Datenbank.", ex);
                return false;
            }
        }

        #region Configuration
        /// <summary>
        /// Stored under CL_&lt;moduleName&gt;_Permission_Module as bool.ToString text, so the value
        /// reads back as True or False.
        /// </summary>
        public void StorePermissionActiveSetting(bool value, string moduleName)
        {
            staticFunctions.Functions.SaveSetting("CL_" + moduleName + "_Permission_Module", value.ToString());
        }
        /// <summary>
        /// True when the named table has at least one row. There is no catch, so a missing table or
        /// a failed query reaches the caller as an exception.
        /// </summary>
        public bool IsModuleConfigured(string module)
        {
            object result = uow.ExecuteScalar("SELECT count(*) FROM [" + module + "]");
            if (result == null) return false;
            return Convert.ToInt32(result) > 0;
        }
        /// <summary>
        /// Stores the users text under &lt;moduleName&gt;_Licenced_User through saveSetting.
        /// LoadLicencedUsers reads the same key back through readSetting.
        /// </summary>
        public void StoredLicencedUsers(string users, string moduleName)
        {
            staticFunctions.Functions.saveSetting(moduleName + "_Licenced_User", users);
        }
        public string LoadLicencedUsers(string moduleName)
        {
            return staticFunctions.Functions.readSetting(moduleName + "_Licenced_User");
        }



        #endregion

        #region Mail
        /// <summary>
        /// Deletes the rows where the column equals the value, which is passed as a parameter; the
        /// table and column names go into the text as given. Always returns true, because failures
        /// are not caught and surface as exceptions.
        /// </summary>
        public bool DeleteEntryFromTable(string table, string column, object value)
        {
            uow.ExecuteNonQuery("DELETE FROM " + table + " WHERE " + column + " = @value", new string[] { "@value" }, new object[] { value });
            return true;
        }
        #endregion

        #region Query
        /// <summary>
        /// Returns the QUERIED_ID values of the given query table in ascending order, or an empty
        /// list after logging when the read fails.
        /// </summary>
        public List<int> LoadQueryByUserQueryTableName(string queryTableName)
        {
            try
            {
                using (SqlDataReader reader = uow.ExecuteReader("SELECT [QUERIED_ID] FROM [dbo].[" + queryTableName + "] order by [QUERIED_ID] asc"))
                {
                    List<int> list = new List<int>();
                    while (reader.Read())
                        list.Add(reader.GetInt32(reader.GetOrdinal("QUERIED_ID")));
                    return list;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return new List<int>();
            }
        }

        /// <summary>
        /// Selects each queried ID together with the given address columns, aliased Field0, Field1
        /// and so on. [EMAIL, EMAIL2] gives SELECT [QUERIED_ID],EMAIL as Field0,EMAIL2 as Field1
        /// FROM ... ORDER by [QUERIED_ID] asc. The left join keeps IDs that have no address row,
        /// with NULL fields.
        /// </summary>
        public string SetQueryStatement(string queryTableName, List<string> Field_email)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"SELECT [QUERIED_ID]");
            int i = 0;
            foreach (string field_e_mail in Field_email)
            {
                // The postfix i++ numbers the aliases from 0 in list order.
                sb.Append($",{field_e_mail} as Field{i++}");
            }
            sb.Append(" FROM [dbo].[" + queryTableName + "] Q left join ADDRESSES A ON Q.QUERIED_ID = A.ID ORDER  by [QUERIED_ID] asc");
            return sb.ToString();
        }

        /// <summary>
        /// Same shape for a parked query: rows of PARKEDQUERIES_IDs whose PARKEDQUERY_FK is the
        /// GUID, ordered by ADDRESSES_FK. The GUID is placed inside quotes in its default string
        /// form.
        /// </summary>
        public string SetQueryStatement(Guid guid, List<string> Field_email)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"SELECT [ADDRESSES_FK]");
            int i = 0;
            foreach (string field_e_mail in Field_email)
            {
                sb.Append($",{field_e_mail} as Field{i++}");
            }
            sb.Append($" FROM [dbo].[PARKEDQUERIES_IDs] Q left join ADDRESSES A ON Q.[ADDRESSES_FK] = A.ID where [PARKEDQUERY_FK] = '{guid}' ORDER by [ADDRESSES_FK] asc");
            return sb.ToString();
        }
        /// <summary>
        /// Reads each key as a setting and fills empty entries with the first entry's value, so
        /// settings giving [E1, empty, E3] return [E1, E1, E3]. An empty key list throws on index
        /// 0, and the catch then returns an empty list.
        /// </summary>
        public List<string> SetConfiguredEmailFields(List<string> Fields)
        {
            try
            {
                List<string> Field_email = new List<string>();
                foreach (string field in Fields)
                {
                    object result = staticFunctions.Functions.ReadSetting(field);
                    string entry = result?.ToString();
                    Field_email.Add(entry);
                }
                string firstField = Field_email[0];
                for (int i = 0; i < Field_email.Count; i++)
                {
                    if (string.IsNullOrEmpty(Field_email[i]))
                        Field_email[i] = firstField;
                }

                return Field_email;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return new List<string>();
            }
        }
        /// <summary>
        /// Returns an open reader that the caller owns and must dispose, or null after logging when
        /// the command fails.
        /// </summary>
        public SqlDataReader SetQueryReader(string command)
        {
            try
            {
                return uow.ExecuteReader(command);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// Selects queried IDs whose address has any listed email field present in
        /// PERSONALDATA_BLACKLIST, with the conditions joined by OR. With no fields it returns
        /// SELECT -1, a query that still runs and yields the single value -1.
        /// </summary>
        public string BlacklistQueryStatement(List<string> emailFields)
        {
            if (emailFields == null || emailFields.Count == 0)
            {
                return "SELECT -1";
            }
            StringBuilder sb = new StringBuilder();

            // The query table comes from the unit of work's QueryTableName, so the result follows
            // whichever query table the current unit of work points to.
            sb.Append($@"SELECT 
	[QUERIED_ID]
  FROM [{uow.QueryTableName}] Q left join ADDRESSES A ON Q.QUERIED_ID = A.ID
  WHERE ");

            // Starting i at 1 puts OR after every condition except the last; two fields give A.F1
            // IN (...) OR A.F2 IN (...).
            int i = 1;
            foreach (string emailField in emailFields)
            {
                sb.Append("A." + emailField + " IN (SELECT E_MAIL FROM PERSONALDATA_BLACKLIST)");
                if (i < emailFields.Count)
                    sb.Append(" OR\n");
                i++;
            }

            return sb.ToString();
        }
        /// <summary>
        /// Returns the query table's row count, or 0 after logging a failure, so a failure and an
        /// empty table both yield 0.
        /// </summary>
        public int GetQueryCount(string queryTableName)
        {
            try
            {
                return Convert.ToInt32(uow.ExecuteScalar("SELECT COUNT(*) FROM [dbo].[" + queryTableName + "]"));
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return 0;
            }
        }
        /// <summary>
        /// Counts the parked query's IDs, with the GUID passed as a parameter; a failure also
        /// yields 0.
        /// </summary>
        public int GetQueryCount(Guid guid)
        {
            try
            {
                return Convert.ToInt32(uow.ExecuteScalar("SELECT count(*) FROM PARKEDQUERIES_IDs WHERE PARKEDQUERY_FK = @guid", new string[] { "@guid" }, new QueryParameterCollection { guid }));
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return 0;
            }
        }
        #endregion

        #region AutoSync
        /// <summary>
        /// Defines the four system task types and inserts any that GALROZA_AutoSyncTasksTypes
        /// lacks, matched by TaskName. The in-memory list is returned even when the table is
        /// missing or an insert fails. Only Export is non-recurring, so SetSystemAutoSyncTasks
        /// never schedules it.
        /// </summary>
        public List<AutoSyncTask> SetSystemAutoSyncTasksTypes()
        {
            List<AutoSyncTask> tasks = new List<AutoSyncTask>
            {
                new AutoSyncTask
                {
                    Name = "Report",
                    Recurring = true,
                    SystemTask = true,
                },
                new AutoSyncTask
                {
                    Name = "Registration",
                    Recurring = true,
                    SystemTask = true,
                },
                new AutoSyncTask
                {
                    Name = "Export",
                    Recurring = false,
                    SystemTask = true,
                },
                new AutoSyncTask
                {
                    Name = "ListManagement",
                    Recurring = true,
                    SystemTask = true,
                }
            };
            if (!staticFunctions.Functions.DoesTableExist("GALROZA_AutoSyncTasksTypes"))
                return tasks;
            try
            {
                foreach (AutoSyncTask task in tasks)
                {

                    // Types are matched by name only, so an existing row with the same TaskName
                    // keeps its stored flags.
                    object taskexists = uow.ExecuteScalar("SELECT count(*) FROM [GALROZA_AutoSyncTasksTypes] Where TaskName = @name", new string[] { "@name" }, new QueryParameterCollection { task.Name });
                    if (taskexists == null || Convert.ToInt32(taskexists) == 0)
                    {
                        // Booleans are written as 1 or 0. Running this again inserts nothing,
                        // because every name then counts as present.
                        uow.ExecuteNonQuery("INSERT INTO [GALROZA_AutoSyncTasksTypes] (TaskName,Recurring,System) VALUES (@name,@recurring,@systemtask)", new string[] { "@name", "@recurring", "@systemtask" }, new QueryParameterCollection { task.Name, task.Recurring ? 1 : 0, task.SystemTask ? 1 : 0 });
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return tasks;
        }
        /// <summary>
        /// Creates one Pending task row per recurring type for the module, unless such a row
        /// already exists. The type ID is looked up by name, so SetSystemAutoSyncTasksTypes must
        /// have seeded the types first, or the subquery finds no ID.
        /// </summary>
        public void SetSystemAutoSyncTasks(List<AutoSyncTask> tasks, string moduleName)
        {
            try
            {
                if (!staticFunctions.Functions.DoesTableExist("GALROZA_AutoSyncTasks"))
                    return;
                foreach (AutoSyncTask task in tasks.Where(t => t.Recurring))
                {
                    // Existence is checked per type and module, so each module gets its own copy
                    // of every recurring task.
                    object taskexists = uow.ExecuteScalar("SELECT count(*) FROM [GALROZA_AutoSyncTasks] Where [TaskTypeID] = (SELECT TOP 1 ID FROM GALROZA_AutoSyncTasksTypes WHERE TaskName = @name) AND ModuleName = @module", new string[] { "@name", "@module" }, new QueryParameterCollection { task.Name, moduleName });
                    if (taskexists == null || Convert.ToInt32(taskexists) == 0)
                    {
                        uow.ExecuteNonQuery(@"INSERT INTO [GALROZA_AutoSyncTasks] ([TaskTypeID],Active,Status,ModuleName) VALUES ((SELECT ID FROM [GALROZA_AutoSyncTasksTypes] where TaskName = @name),@active,@status,@module)",
                            new string[] { "@name", "@active", "@status", "@module" },
                            new QueryParameterCollection { task.Name, task.Active ? 1 : 1, "Pending", moduleName });
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
        /// <summary>
        /// Loads the module's tasks whose Status is Pending, together with the type name and flags
        /// from the type table. TaskDetails is parsed as JSON when possible and otherwise kept as
        /// the raw string. A read error is logged, and the tasks read so far are returned.
        /// </summary>
        public List<AutoSyncTask> GetAllPendingAutoSyncTasks(string moduleName)
        {
            List<AutoSyncTask> tasks = new List<AutoSyncTask>();
            try
            {
                // The Recurring column is aliased Recurrinf, and the reader below asks for that
                // exact alias, so the two must change together.
                using (SqlDataReader reader = uow.ExecuteReader(@"SELECT  AST.[ID] as ID
      ,ASTT.TaskName as Name
      ,ASTT.System as System
      ,ASTT.Recurring as Recurrinf 
      ,[LastRun] as LastRun
      ,[Active] as Active
      ,[Status] as Status
      ,[TaskDetails] as TaskDetails
  FROM [GALROZA_AutoSyncTasks] AST left join GALROZA_AutoSyncTasksTypes ASTT ON AST.TaskTypeID = ASTT.ID  where [Status] = 'Pending' AND ModuleName = '" + moduleName?.Replace("'", "''") + "'"))
                    while (reader.Read())
                    {
                        // These reads have no NULL checks, so a task whose type row is missing
                        // from the left join throws here and ends the read at that row.
                        int id = reader.GetInt32(reader.GetOrdinal("ID"));
                        string name = reader.GetString(reader.GetOrdinal("Name"));
                        bool system = reader.GetBoolean(reader.GetOrdinal("System"));
                        bool recurring = reader.GetBoolean(reader.GetOrdinal("Recurrinf"));
                        // LastRun stays null for a task that has never run.
                        DateTime? lastRun = !reader.IsDBNull(reader.GetOrdinal("LastRun")) ? reader.GetDateTime(reader.GetOrdinal("LastRun")) : (DateTime?)null;
                        bool active = reader.GetBoolean(reader.GetOrdinal("Active"));
                        string status = reader.GetString(reader.GetOrdinal("Status"));
                        string taskdetails = reader.IsDBNull(reader.GetOrdinal("TaskDetails")) ? null : reader.GetString(reader.GetOrdinal("TaskDetails"));
                        AutoSyncTask scheduleTask = new AutoSyncTask
                        {
                            ID = id,
                            Name = name,
                            SystemTask = system,
                            Recurring = recurring,
                            LastRun = lastRun,
                            Active = active,
                            Status = status,
                            ModuleName = moduleName
                        };

                        if (!string.IsNullOrEmpty(taskdetails))
                        {
                            try
                            {
                                // Without a target type, DeserializeObject returns a Json.NET
                                // value such as a JObject, and that is what TaskData holds. Text
                                // that is not valid JSON throws and is stored unchanged.
                                scheduleTask.TaskData = JsonConvert.DeserializeObject(taskdetails);
                            }
                            catch
                            {
                                scheduleTask.TaskData = taskdetails;
                            }
                        }
                        tasks.Add(scheduleTask);
                    }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return tasks;
        }
        public void SetParkedQuery()
        {
        }
        /// <summary>
        /// Sets the status and stamps LastRun with the local DateTime.Now in one update. Returns
        /// false after logging on failure.
        /// </summary>
        public bool SetAutoSyncTaskStatus(int taskID, string status)
        {
            try
            {
                uow.ExecuteNonQuery("UPDATE [GALROZA_AutoSyncTasks] SET [Status] = @status, [LastRun] = @lastrun WHERE ID = @id", new string[] { "@status", "@lastrun", "@id" }, new QueryParameterCollection { status, DateTime.Now, taskID });
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// Inserts an active, Pending Export task for the newsletter module, with exportData
        /// serialized as JSON. It then returns the task as GetAutoSyncTaskByID reads it back, or
        /// null on failure.
        /// </summary>
        public AutoSyncTask NewAutoSyncTask(object exportData)
        {
            try
            {
                object id = uow.ExecuteScalar(@"Insert into [GALROZA_AutoSyncTasks] (TaskTypeID, Active,ModuleName, Status, TaskDetails) VALUES ((SELECT TOP 1 ID FROM [GALROZA_AutoSyncTasksTypes] where TaskName = @taskName),@active,@module,@status,@details); SELECT CAST(SCOPE_IDENTITY() AS int);", new string[] { "@taskName", "@active", "@module", "@status", "@details" }, new object[] { "Export", true, "newsletter", "Pending", JsonConvert.SerializeObject(exportData) });
                // The new ID comes from CAST(SCOPE_IDENTITY() AS int) in the same batch.
                // SCOPE_IDENTITY limits it to this insert, even if triggers insert into other
                // tables.
                return GetAutoSyncTaskByID(Convert.ToInt32(id));
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// Always returns a task object. With no matching row it stays a fresh AutoSyncTask, and
        /// after an error the fields filled before the failure remain. Unlike the pending-task
        /// reader, every column here is NULL-checked.
        /// </summary>
        public AutoSyncTask GetAutoSyncTaskByID(int id)
        {
            AutoSyncTask task = new AutoSyncTask();
            try
            {
                using (SqlDataReader reader = uow.ExecuteReader(@"SELECT  AST.[ID] as ID,ASTT.TaskName as Name,ASTT.System as System,ASTT.Recurring as Recurring ,[LastRun] as LastRun,[Active] as Active,[Status] as Status,[TaskDetails] as TaskDetails  FROM [GALROZA_AutoSyncTasks] AST left join GALROZA_AutoSyncTasksTypes ASTT ON AST.TaskTypeID = ASTT.ID  where AST.ID = '" + id + "'"))
                    while (reader.Read())
                    {
                        string name = reader.IsDBNull(reader.GetOrdinal("Name")) ? null : reader.GetString(reader.GetOrdinal("Name"));
                        bool system = !reader.IsDBNull(reader.GetOrdinal("System")) && reader.GetBoolean(reader.GetOrdinal("System"));

                        task.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                        task.Name = name;
                        task.SystemTask = system;
                        bool recurring = !reader.IsDBNull(reader.GetOrdinal("Recurring")) && reader.GetBoolean(reader.GetOrdinal("Recurring"));
                        task.Recurring = recurring;
                        DateTime? lastRun = !reader.IsDBNull(reader.GetOrdinal("LastRun")) ? reader.GetDateTime(reader.GetOrdinal("LastRun")) : (DateTime?)null;
                        task.LastRun = lastRun;
                        bool active = !reader.IsDBNull(reader.GetOrdinal("Active")) && reader.GetBoolean(reader.GetOrdinal("Active"));
                        task.Active = active;
                        string status = reader.IsDBNull(reader.GetOrdinal("Status")) ? null : reader.GetString(reader.GetOrdinal("Status"));
                        task.Status = status;
                        string taskdetails = reader.IsDBNull(reader.GetOrdinal("TaskDetails")) ? null : reader.GetString(reader.GetOrdinal("TaskDetails"));
                        if (!string.IsNullOrEmpty(taskdetails))
                        {
                            try
                            {
                                task.TaskData = JsonConvert.DeserializeObject(taskdetails);
                            }
                            catch
                            {
                                task.TaskData = taskdetails;
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return task;
        }

        #endregion

        #region Account Trackings
        /// <summary>
        /// Records each value of one account column in GALROZA_AccountSettings in the system
        /// database. Each value first passes through CL_Secure_Password.Decrypt and is stored with
        /// the module, the information text and the time. Values already tracked for the module are
        /// skipped, and a missing source table ends the call without a write. The module parameter,
        /// not the instance field, tags the rows.
        /// </summary>
        public void TrackConfiguredAccounts(staticFunctions.Functions.Module module, string accountTable, string accountDataColumn, string information = null)
        {
            if (!staticFunctions.Functions.DoesTableExist(accountTable))
            {
                return;
            }

            string query = $@"SELECT {accountDataColumn} FROM {accountTable}";
            List<string> result = new List<string>();
            try
            {
                // All rows are read into result first. The inserts then go through the system
                // database's unit of work, not the one the reader came from.
                SqlDataReader reader = uow.ExecuteReader(query);
                while (reader.Read())
                {
                    string entry = reader.IsDBNull(reader.GetOrdinal(accountDataColumn)) ? null : reader.GetString(reader.GetOrdinal(accountDataColumn));
                    entry = CL_Secure_Password.Decrypt(entry);
                    result.Add(entry);
                }
                CobraUnitOfWork systemUow = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
                foreach (string data in result)
                {
                    // Each insert happens before the next value is checked, so a value repeated in
                    // the source column is stored only once.
                    if (!DoesAccountExist(module, data))
                    {
                        // DateTracked comes from sysdatetime() on the server, not from the client
                        // clock.
                        systemUow.ExecuteNonQuery("INSERT INTO [GALROZA_AccountSettings] (Module, AccountData, Info,DateTracked) VALUES (@module, @data, @information,sysdatetime())", new string[] { "@module", "@data", "@information" }, new object[] { module, data, information });
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
        /// <summary>
        /// Static, so it can be called without an instance. It always queries the system database
        /// and treats any error as "not found", which makes TrackConfiguredAccounts go on to
        /// insert.
        /// </summary>
        public static bool DoesAccountExist(staticFunctions.Functions.Module module, object data)
        {
            try
            {
                object result = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.ExecuteScalar("SELECT count(*) FROM [GALROZA_AccountSettings] where Module = @module AND AccountData = @data", new string[] { "@module", "@data" }, new object[] { module, data });
                if (result == null) return false;
                return Convert.ToInt32(result) > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// The local uow shadows the field, so this count runs on the system database where
        /// TrackConfiguredAccounts writes. count(AccountData) counts the module's rows whose
        /// AccountData is not NULL.
        /// </summary>
        public int CountUsedAccoutns(staticFunctions.Functions.Module module)
        {
            try
            {
                CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
                string query = $@"SELECT count(AccountData) FROM GALROZA_AccountSettings where module = @module";
                object result = uow.ExecuteScalar(query, new string[] { "@module" }, new object[] { module });
                if (result == null) return 0;
                return Convert.ToInt32(result);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return 0;
            }
        }
        #endregion
        #endregion
    }
}
