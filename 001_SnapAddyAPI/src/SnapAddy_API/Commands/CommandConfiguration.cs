/*
 * Ribbon command that opens the interface configuration dialog modally. When the dialog closes, it
 * asks the download and query commands to recompute their enabled state, because their checks read
 * the tables and settings that configuration works on.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using SnapAddy_API.Dialogs;
using SelreNex.staticFunctions;
using Cobra.Common;
using Cobra.Common.Commands.Classes;
using Cobra.Common.Database.Data;
using Cobra.Common.Database.Interfaces.Data;
using Cobra.Common.Dialogs;
using Cobra.Common.FormHelper;
using Cobra.Common.ProtocolParser.Interfaces;
using Cobra.Common.ProtocolParser.ProtokollParameterParser;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common.UserInformation;
using Cobra.Common.Utils;
using SnapAddy_API.Properties;
using SelreNex;

namespace SnapAddy_API.Commands
{
    public class CommandConfiguration : CobraCommandBase
    {
        private CobraUnitOfWork uow;

        public CommandConfiguration()
        {
            SvgIcon = Resources.configuration_svgrepo_com;

            Caption = "Einstellungen";
            Tooltip = "Schnittstelle konfigurieren.";
        }

        public override void Execute()
        {
            using (var dialog = new DlgSnapAddyConfiguration())
                dialog.ShowDialog();
            // Both overrides ignore their arguments, so passing None and a null scheduler is
            // enough. They run only after the modal dialog has closed.
            Program.downloadReport.StateChanged(CommandStates.None, null);
            Program.CommandQuery.StateChanged(CommandStates.None, null);
        }

        public override void StateChanged(CommandStates states, TaskScheduler context)
        {
            
            // Enabled is set to true on every refresh; the catch can only be reached if a
            // PropertyChanged handler throws.
            try
            {
                Enabled = true;
            }
            catch
            {
                Enabled = false;
            }
        }
    }
}
