/*
 * Bundles five collaborators (APIManager, CobraManager, DatabaseManager, PermissionHandler,
 * DatabaseHandler) into one object so they can be passed around together. They are either handed
 * in ready-made or built by the wrapper itself. The parameterless constructor does the same
 * building as the unit-of-work constructor, but takes the default unit of work from
 * CobraMain.UnitOfWorkProvider.
 */
using SelreNex.Modules;

using Cobra.Common;

namespace LannoVio.Modules
{
    public class ManagerWrapper
    {
        public APIManager APIManager { get; set; }
        public CobraManager CobraManager { get; set; }
        public DatabaseManager DatabaseManager { get; set; }
        public DatabaseHandler DatabaseHandler { get; set; }
        public PermissionHandler PermissionHandler { get; set; }


        /// <summary>
        /// The parameter order differs from the property order: the PermissionHandler comes fourth
        /// and the DatabaseHandler fifth, so positional callers must follow this order.
        /// </summary>
        public ManagerWrapper(APIManager apiManager, CobraManager cobraManager, DatabaseManager databaseManager, PermissionHandler permissionHandler, DatabaseHandler databaseHandler)
        {
            APIManager = apiManager;
            CobraManager = cobraManager;
            DatabaseManager = databaseManager;
            PermissionHandler = permissionHandler;
            DatabaseHandler = databaseHandler;
        }

        /// <summary>
        /// Only CobraManager and DatabaseManager share the given unit of work; the API manager and
        /// both handlers are built without it, bound to the snapAddy module and the program logger.
        /// </summary>
        public ManagerWrapper(Cobra.Common.UnitOfWorkManagement.CobraUnitOfWork uow)
        {
            APIManager = new APIManager();
            CobraManager = new CobraManager(uow);
            DatabaseManager = new DatabaseManager(uow);
            PermissionHandler=new PermissionHandler(SelreNex.staticFunctions.Functions.Module.snapaddy, Entities.ProgramInfo.Logger);
            DatabaseHandler=new DatabaseHandler(SelreNex.staticFunctions.Functions.Module.snapaddy, Entities.ProgramInfo.Logger);
        }

        public ManagerWrapper()
        {
            // Both the CobraManager and the DatabaseManager below get this same default unit of
            // work, so their database work runs through one shared instance.
            var uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            APIManager = new APIManager();
            CobraManager = new CobraManager(uow);
            DatabaseManager = new DatabaseManager(uow);
            PermissionHandler=new PermissionHandler(SelreNex.staticFunctions.Functions.Module.snapaddy, Entities.ProgramInfo.Logger);
            DatabaseHandler=new DatabaseHandler(SelreNex.staticFunctions.Functions.Module.snapaddy, Entities.ProgramInfo.Logger);    
        }
    }
}
