using System;
using System.Collections.Generic;
using Cobra.Common;
using Cobra.Common.Commands.Extern.Classes;
using Cobra.Common.UnitOfWorkManagement;
using LannoVio.Entities;
using LannoVio.Modules;
using SelreNex.Modules;
using SelreNex.staticFunctions;
using SnapAddy_API.Commands;

namespace SnapAddy_API
{
    /// <summary>
    /// Entry point of the add-in: SnapAddy_Client creates it by reflection and takes the ribbon tabs
    /// from Init. Init first prepares what the commands rely on (tables, fields, the default
    /// permission group, loggers, the service address); a failure there is logged and the tab is
    /// still returned.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// The ribbon's instances, refreshed by the configuration command and the query dialog.
        /// </summary>
        public static CommandDownloadReport downloadReport;

        public static CommandQuery CommandQuery;

        public List<RibbonTab> Init()
        {
            // Functions.Logger writes through the add-in's log4net settings.
            Functions.loggerSettingsPath = CobraMain.SystemPath + @"Renranex\Einstellungen\SnapAddyLoggerConfig.xml";
            Functions.loggerName = "LannoVio.Entities.SnapAddyLogger";

            try
            {
                CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                ProgrammManager programmManager = new ProgrammManager(uow);
                programmManager.CheckAndFixDatabaseTables(programmManager.UpdatedTable);
                programmManager.SetParticipantFields();
                new PermissionHandler(Functions.Module.snapaddy, ProgramInfo.Logger)
                    .SetDefaultPermissionsByModuleName(new Dictionary<string, bool> { { "Anwender", true } }, ProgramInfo.databaseName);

                // The service address may be stored in the settings; the built-in one is the default.
                string baseURL = Functions.readSetting("CL_" + ProgramInfo.databaseName + "_BaseURL");
                if (!string.IsNullOrEmpty(baseURL))
                    ProgramInfo.baseURL = baseURL;
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error("Fehler beim Start von " + ProgramInfo.programmName, ex);
            }

            RibbonTab tab = new RibbonTab(ProgramInfo.programmName);
            RibbonGroup group = new RibbonGroup(ProgramInfo.programmName);
            tab.Groups.Add(group);

            downloadReport = new CommandDownloadReport();
            CommandQuery = new CommandQuery();
            group.Commands.Add(new CommandConfiguration());
            group.Commands.Add(new CommandBrowser());
            group.Commands.Add(downloadReport);
            group.Commands.Add(CommandQuery);

            return new List<RibbonTab> { tab };
        }
    }
}
