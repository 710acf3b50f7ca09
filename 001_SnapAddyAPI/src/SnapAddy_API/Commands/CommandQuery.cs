/*
 * Ribbon command that opens the visit-report query dialog without blocking the main window.
 * StateChanged refreshes the shared permission flag. For non-admin users under the permission
 * system, it enables the command only when the questionnaire-field setting is non-empty; everyone
 * else gets it enabled. The tooltip then explains the missing setting or describes the command.
 * Execute disables the command while opening the dialog, and the command turns on again only
 * through a later StateChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Commands.Classes;
using Cobra.Common.Database.Data;
using Cobra.Common.Database.Interfaces.Data;
using Cobra.Common.Dialogs;
using Cobra.Common.FormHelper;
using Cobra.Common.ProtocolParser.Interfaces;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common.UserInformation;
using Cobra.Common.Utils;
using SelreNex.Entities;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using SnapAddy_API.Dialogs;
using SelreNex.staticFunctions;
using Cobra.Common.GridControls.Interfaces;
using LannoVio.Entities;
using LannoVio.Modules;
using SelreNex.Modules;
using log4net.Core;
using Cobra.Common.Database.Data.Interfaces;
using Cobra.Common.ProtocolParser;
using SnapAddy_API.Properties;
using SelreNex;

namespace SnapAddy_API.Commands
{
    public class CommandQuery : CobraCommandBase
    {
        private VisitreportManager visitreport;
        private CobraUnitOfWork uow;
        private List<SnapAddyAccount> accounts;
        private DlgSelectDownload SelectDate;
        /// <summary>
        /// Created once per command and reused on every StateChanged to read the permission
        /// setting.
        /// </summary>
        private PermissionHandler permissionModule;

        public CommandQuery()
        {
            SvgIcon = Resources.filter_svgrepo_com_1_;

            Caption = "Recherche";
            Tooltip = "Adressen nach Visitreport recherchieren.";
            permissionModule = new PermissionHandler(Functions.Module.snapaddy, ProgramInfo.Logger);
        }

        public override void Execute()
        {
            this.Enabled = false;
            try {
                
                DlgVisitrepotQuery query = new DlgVisitrepotQuery();

                // Show rather than ShowDialog: Execute returns at once, and the dialog stays open
                // next to the main window.
                query.Show();                 
            }
            catch (Exception ex)
            {
                // An error while creating or showing the dialog is shown and logged, and the
                // command stays disabled.
                DlgError dlg = new DlgError(ex, "Herunterladen");
                dlg.ShowDialog();
                Functions.Logger.Error(ex);
            }
        }

        public override void StateChanged(CommandStates states, TaskScheduler context)
        {
            
            try
            {
                uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                ProgramInfo.permissionSystem = permissionModule.GetPermissionSetting(ProgramInfo.databaseName);
                if (!Functions.IsSystemverwalter() && ProgramInfo.permissionSystem)
                    Enabled = Functions.readSetting("CL_" + ProgramInfo.databaseName + "_QuestionareField").Equals("") ? false : true;
                else
                    Enabled = true;
                // The tooltip follows Enabled.
                if (!Enabled)
                {
                    this.Tooltip = $"Bitte geben Sie in der Konfiguration ein Feld An\r\nin dem die ID des Fragebogens abgelegt werden kann.";
                }
                else
                {
                    this.Tooltip = $"Adressen nach Visitreport recherchieren.";
                }
            }
            catch
            {
                // A failed permission lookup or setting read disables the command, and the tooltip
                // keeps its previous text.
                Enabled = false;
            }
        }
    }
}
