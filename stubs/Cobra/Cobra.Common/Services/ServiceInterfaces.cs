// Stand-in for the host CRM's API: interfaces of services the host program registers in CobraMain.Container.
using System;
using System.Threading;

namespace Cobra.Common.DataPresentation
{
    using Cobra.Common.Database.Interfaces;

    public interface IDataSourceProvider
    {
        /// <summary>
        /// The current record of the view showing the table with this AP_TABLES ID.
        /// </summary>
        ICurrentViewData GetViewData(int tableId);
    }
}

namespace Cobra.Common.DataSourceInfo.Interfaces
{
    public interface IQueryInfo
    {
        /// <summary>
        /// The table holding the current query's record IDs (column QUERIED_ID).
        /// </summary>
        string QueryTableName { get; }
    }
}

namespace Cobra.Common.GridControls.Interfaces
{
    public interface IGridControl
    {
        string TableLogicalName { get; }

        /// <summary>
        /// The grid's data source, handed back to IGridControllerBridge.
        /// </summary>
        object DataSourceInfo { get; }
    }

    public interface IGridController
    {
        IGridControl GetGridControl(Func<IGridControl, bool> predicate);
    }

    /// <summary>
    /// Adds records to or removes them from a grid's query.
    /// </summary>
    public interface IGridControllerBridge
    {
        void AddToQuery(object dataSourceInfo, int recordId);

        void RemoveFromQuery(object dataSourceInfo, int recordId);
    }
}

namespace Cobra.Common.Permissions.Interfaces
{
    public interface IPermissionController
    {
        bool CurrentUserIsSysAdmin { get; }
        bool CurrentUserIsTempSysAdmin { get; }
    }
}

namespace Cobra.Common.ProtocolParser.Interfaces
{
    public interface ICobraProtocolParser
    {
        /// <summary>
        /// Runs a host link such as "cobra://goto/ADDRESSES/ID=12".
        /// </summary>
        void ProceedCobraURL(string url);
    }
}

namespace Cobra.Common.SessionManagement.Interfaces
{
    public enum LoginInfoAction
    {
    }

    public interface ILoginInfo
    {
        bool Accepted { get; set; }
        bool Canceled { get; set; }
        string Message { get; set; }
        LoginInfoAction Mode { get; }
        string Password { get; set; }
        AutoResetEvent SynchronizeEvent { get; }
        string UserName { get; set; }

        void Execute(LoginInfoAction mode);
    }
}
