/*
 * Ribbon command that opens the dashboard link and enables itself only when the current user may
 * use it. Each StateChanged call reloads the permission setting into the shared
 * ProgramInfo.permissionSystem and queries two tables through the default unit of work. An
 * exception anywhere in that check disables the command.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelreNex.Entities;
using SelreNex.Modules;
using SelreNex.staticFunctions;
using LannoVio.Entities;
using Cobra.Common;
using Cobra.Common.Commands.Classes;
using Cobra.Common.FormHelper;
using Cobra.Common.UnitOfWorkManagement;
using SnapAddy_API.Properties;
using SelreNex;

namespace SnapAddy_API.Commands
{
    public class CommandBrowser : CobraCommandBase
    {
        /// <summary>
        /// Re-read from the provider on every StateChanged rather than kept from construction.
        /// </summary>
        private CobraUnitOfWork uow;
        private PermissionHandler permissionModule;

        public CommandBrowser()
        {
            SvgIcon = Resources.snaplogo;

            Caption = ProgramInfo.programmName + " öffnen";
            Tooltip = "Öffnet das " + ProgramInfo.programmName + " Dashboard im Browser.";
            permissionModule = new PermissionHandler(Functions.Module.snapaddy, ProgramInfo.Logger);
        }

        public override void Execute()
        {
            // Process.Start with a link string hands it to the shell, which opens it with the
            // registered handler.
            Process.Start(ProgramInfo.dashboardLink);
        }

        public override void StateChanged(CommandStates states, TaskScheduler context)
        {

            try
            {
                uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                // CommandDownloadReport and CommandQuery write this same shared flag, and
                // CommandDownloadReport reads it afterwards.
                ProgramInfo.permissionSystem = permissionModule.GetPermissionSetting(ProgramInfo.databaseName);
                // Only non-admin users under the permission system are restricted here: the
                // command is disabled while either the mapping table or the accounts table is
                // empty. For anyone else it is enabled.
                if (!Functions.IsSystemverwalter() && ProgramInfo.permissionSystem)
                    Enabled = (Convert.ToInt32(uow.ExecuteScalar("SELECT count(*) FROM CL_SnapAddy_Mapping"))==0 || Convert.ToInt32(uow.ExecuteScalar("SELECT count(*) FROM CL_SnapAddy_Accounts"))==0) ? false : true;
                else
                    Enabled = true;
            }
            catch
            {
                // A failed query or permission lookup disables the command instead of letting the
                // exception reach the host.
                Enabled = false;
            }
        }
    }
}
