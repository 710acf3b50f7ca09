// Stand-in for the host CRM (cobra): sets up CobraMain and serves the host's services on the stand-in database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Cobra.APUtil.APModules;
using Cobra.Common;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.Database.Schema;
using Cobra.Common.DataPresentation;
using Cobra.Common.DataSourceInfo.Interfaces;
using Cobra.Common.DocumentManagement.Interfaces;
using Cobra.Common.GridControls.Interfaces;
using Cobra.Common.Permissions.Interfaces;
using Cobra.Common.ProtocolParser.Interfaces;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common.UserManagement;
using FieldInfo = Cobra.Common.Database.Schema.FieldInfo;

namespace Cobra.Host
{
    /// <summary>
    /// The host's state and services. The constructor sets CobraMain (paths, version, logger, units of work)
    /// and registers the services in CobraMain.Container; the window and the tests use View.
    /// </summary>
    public sealed class HostServices : ICobraProtocolParser, IGridController, IGridControllerBridge, IQueryInfo,
        IPermissionController, IUserManagement, IDatabaseSchema, IDataSourceProvider, IDisposable
    {
        public const string QueryTable = "QUERY_ADDRESSES";
        public const string QueryOnOffMessage = "$SYS_MODMSG_QUERYONOFF";

        private static readonly Regex GotoUrl = new Regex(@"^cobra://goto/([^/]+)/id=(\d+)", RegexOptions.IgnoreCase);

        private readonly bool isSysAdmin;

        public HostServices(HostSettings settings)
        {
            settings.Complete();
            Settings = settings;
            Directory.CreateDirectory(settings.LogFolder);
            Directory.CreateDirectory(settings.DocumentsFolder);

            CultureInfo culture = CultureInfo.GetCultureInfo(settings.Culture);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;

            CobraMain.SystemPath = settings.SystemPath;
            CobraMain.ProgramPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            Version version = typeof(HostServices).Assembly.GetName().Version;
            CobraMain.Version = version.ToString(3);
            CobraMain.CobraSystemInfo = new CobraSystemInfo
            {
                VersionMajor = version.Major,
                VersionRelease = version.Minor,
                VersionBuild = version.Build,
                VersionName = "Stand-in",
                LicenseCount = 1
            };
            CobraMain.Logger = new CobraLogger(settings.LogFile);

            // The current user is a USERS row of the system database.
            var reader = new CobraUnitOfWork(settings.ConnectionString, settings.SystemDatabase, null);
            object userId = reader.ExecuteScalar("SELECT [ID] FROM [USERS] WHERE [SHORTNAME] = @name", new[] { "@name" }, new object[] { settings.User });
            if (userId == null)
                throw new InvalidOperationException("User " + settings.User + " is not in USERS of " + settings.SystemDatabase + ".");
            CurrentUser = reader.GetObjectByKey<User>(userId);
            isSysAdmin = Convert.ToBoolean(reader.ExecuteScalar("SELECT [ISSYSADMIN] FROM [USERS] WHERE [ID] = @id", new[] { "@id" }, new[] { userId }));

            var provider = new UnitOfWorkProvider
            {
                DefaultUnitOfWork = new CobraUnitOfWork(settings.ConnectionString, settings.AddressDatabase, CurrentUser) { QueryTableName = QueryTable },
                UnitOfWorkSystemDB = new CobraUnitOfWork(settings.ConnectionString, settings.SystemDatabase, CurrentUser),
                CurrentAddressDataBase = settings.AddressDatabase
            };
            provider.UnitOfWorkUserDB = UnitOfWorkFor(provider, settings.UserDatabase);
            provider.UnitOfWorkAppointmentDB = UnitOfWorkFor(provider, settings.AppointmentDatabase);
            CobraMain.UnitOfWorkProvider = provider;

            View = new AddressView(provider.DefaultUnitOfWork, QueryTable);
            CurrentViewData = new CurrentViewData(this, TableInfo.Addresses);
            Dms = new DmsService(settings.DocumentsFolder);
            Dms.StoreRootPath();

            CobraContainer container = CobraMain.Container;
            container.Register<ICobraProtocolParser>(this);
            container.Register<IGridController>(this);
            container.Register<IGridControllerBridge>(this);
            container.Register<IQueryInfo>(this);
            container.Register<IPermissionController>(this);
            container.Register<IUserManagement>(this);
            container.Register<IDatabaseSchema>(this);
            container.Register<IDataSourceProvider>(this);
            container.Register<ICurrentViewData>(CurrentViewData);
            container.Register<IDmsController>(Dms);
            container.Register<IDmsUI>(Dms);

            ModuleManager.MessageSent += OnModuleMessage;
            TableInfo.Reloaded += OnTableReloaded;
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAddInAssembly;
            CobraMain.Logger.Debug("Host started: SystemPath " + settings.SystemPath + ", server " + settings.Server + ", user " + settings.User
                + ", display " + Environment.GetEnvironmentVariable("DISPLAY"));
        }

        public HostSettings Settings { get; }

        public AddressView View { get; }

        public CurrentViewData CurrentViewData { get; }

        public DmsService Dms { get; }

        /// <summary>
        /// Runs an action on the window's thread; set by the window (null: run directly).
        /// </summary>
        public Action<Action> Dispatch { get; set; }

        private void OnUiThread(Action action)
        {
            if (Dispatch != null)
                Dispatch(action);
            else
                action();
        }

        private static CobraUnitOfWork UnitOfWorkFor(UnitOfWorkProvider provider, string database)
        {
            if (string.Equals(database, provider.UnitOfWorkSystemDB.DatabaseName, StringComparison.OrdinalIgnoreCase))
                return provider.UnitOfWorkSystemDB;
            return new CobraUnitOfWork(provider.UnitOfWorkSystemDB.ConnectionString, database, provider.UnitOfWorkSystemDB.CurrentUser);
        }

        /// <summary>
        /// The add-in loads SelreNex.dll and SnapAddy_API.dll from their folders (LoadFrom); references that
        /// Mono does not find beside the requesting assembly are looked up in those folders by simple name.
        /// </summary>
        private Assembly ResolveAddInAssembly(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            foreach (string folder in new[] { "RenraNex", Path.Combine("RenraNex", "SnapAddyApi") })
            {
                string file = Path.Combine(Settings.SystemPath, folder, name + ".dll");
                if (File.Exists(file))
                {
                    CobraMain.Logger.Debug("Resolved " + args.Name + " from " + file);
                    return Assembly.LoadFrom(file);
                }
            }
            return null;
        }

        #region ICobraProtocolParser

        /// <summary>
        /// Records the link; "cobra://goto/ADDRESSES/ID=n" selects that address in the grid. Other tables have
        /// no view here: the link is only recorded.
        /// </summary>
        public void ProceedCobraURL(string url)
        {
            File.AppendAllText(Settings.UrlFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + url + Environment.NewLine);
            Match match = GotoUrl.Match(url ?? "");
            if (!match.Success || !string.Equals(match.Groups[1].Value, AddressView.TableName, StringComparison.OrdinalIgnoreCase))
            {
                CobraMain.Logger.Debug("Link recorded, no view for it: " + url);
                return;
            }
            int id = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            OnUiThread(() =>
            {
                if (!View.Select(id))
                    CobraMain.Logger.Debug("Link " + url + ": the grid does not show address " + id + ".");
            });
        }

        #endregion

        #region grid and query

        public IGridControl GetGridControl(Func<IGridControl, bool> predicate)
        {
            return predicate(View) ? View : null;
        }

        public void AddToQuery(object dataSourceInfo, int recordId)
        {
            ((AddressView)dataSourceInfo).AddToQuery(recordId);
        }

        public void RemoveFromQuery(object dataSourceInfo, int recordId)
        {
            ((AddressView)dataSourceInfo).RemoveFromQuery(recordId);
        }

        public string QueryTableName => QueryTable;

        /// <summary>
        /// "$SYS_MODMSG_QUERYONOFF": 0 switches the query off, any other value on; the grid is read again
        /// each time.
        /// </summary>
        private void OnModuleMessage(string module, string message, int parameter)
        {
            CobraMain.Logger.Debug("Module message " + module + " " + message + " " + parameter);
            if (message == QueryOnOffMessage)
                OnUiThread(() => View.SetQuery(parameter != 0));
        }

        private void OnTableReloaded(object sender, EventArgs e)
        {
            if (string.Equals(((TableInfo)sender).LogicalName, AddressView.TableName, StringComparison.OrdinalIgnoreCase))
                OnUiThread(View.Reload);
        }

        #endregion

        #region users and permissions

        public bool CurrentUserIsSysAdmin => isSysAdmin;

        public bool CurrentUserIsTempSysAdmin => false;

        public IPrincipal CurrentUser { get; }

        /// <summary>
        /// The stand-in database has no group or user-attribute tables.
        /// </summary>
        public IEnumerable<IPrincipalGroup> Groups => new List<IPrincipalGroup>();

        public IEnumerable<IUserAttribute> UserAttributes => new List<IUserAttribute>();

        #endregion

        #region IDatabaseSchema, IDataSourceProvider

        public TableInfo GetTableByName(string tableName)
        {
            CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            object id = uow.ExecuteScalar("SELECT [ID] FROM [AP_TABLES] WHERE [LOGICAL_NAME] = @name", new[] { "@name" }, new object[] { tableName });
            return id == null ? null : uow.GetObjectByKey<TableInfo>(id);
        }

        public FieldInfo GetFieldByName(string tableName, string fieldName)
        {
            CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            object id = uow.ExecuteScalar("SELECT f.[ID] FROM [AP_FIELDINFOS] f, [AP_TABLES] t WHERE t.[ID] = f.[TABLE_ID] AND t.[LOGICAL_NAME] = @table AND f.[LOGICAL_NAME] = @field",
                new[] { "@table", "@field" }, new object[] { tableName, fieldName });
            return id == null ? null : uow.GetObjectByKey<FieldInfo>(id);
        }

        /// <summary>
        /// One-step routes: a field of one table whose parent field (foreign key) is in the other.
        /// </summary>
        public IEnumerable<RelationRoute> GetRelationRoutes(TableInfo fromTable, TableInfo toTable)
        {
            var routes = new List<RelationRoute>();
            foreach (FieldInfo field in fromTable.FieldCollection.Where(f => f.ParentField?.Table?.ID == toTable.ID))
                routes.Add(new RelationRoute { new RelationRoute.RelationPoint(field, field.ParentField) });
            foreach (FieldInfo field in toTable.FieldCollection.Where(f => f.ParentField?.Table?.ID == fromTable.ID))
                routes.Add(new RelationRoute { new RelationRoute.RelationPoint(field.ParentField, field) });
            return routes;
        }

        public ICurrentViewData GetViewData(int tableId)
        {
            CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            return new CurrentViewData(this, uow.GetObjectByKey<TableInfo>(tableId));
        }

        #endregion

        public void Dispose()
        {
            ModuleManager.MessageSent -= OnModuleMessage;
            TableInfo.Reloaded -= OnTableReloaded;
            AppDomain.CurrentDomain.AssemblyResolve -= ResolveAddInAssembly;
        }
    }

    /// <summary>
    /// The current record of the view bound to a table: the grid's selected address for ADDRESSES, nothing
    /// for other tables (the host stand-in shows no other view).
    /// </summary>
    public class CurrentViewData : ICurrentViewData
    {
        private readonly HostServices host;

        public CurrentViewData(HostServices host, TableInfo table)
        {
            this.host = host;
            Table = table;
        }

        public TableInfo Table { get; private set; }

        public void Bind(TableInfo table)
        {
            Table = table;
        }

        private bool ShowsAddresses => string.Equals(Table?.LogicalName, AddressView.TableName, StringComparison.OrdinalIgnoreCase);

        public int? CurrentId => ShowsAddresses ? host.View.CurrentId : null;

        /// <summary>
        /// The column value of the current row (DBNull for NULL); null without a current record or column.
        /// </summary>
        public object GetValue(string fieldName)
        {
            DataRow row = ShowsAddresses ? host.View.CurrentRow : null;
            if (row == null || !row.Table.Columns.Contains(fieldName))
                return null;
            return row[fieldName];
        }

        public object GetInnerObject()
        {
            if (CurrentId == null)
                return null;
            var record = (DevExpress.Xpo.XPBaseObject)CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.GetObjectByKey(Table.GetXPClassInfo(), CurrentId.Value);
            record?.Reload();
            return record;
        }
    }
}
