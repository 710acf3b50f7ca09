/*
 * Opens the DlgNachfolger dialog for the current address, but only when its MAINSUBMARK field is
 * "N". Both methods first bind the current view data to the address table. StateChanged enables or
 * disables the command from MAINSUBMARK. Execute runs a function check and then shows the dialog
 * modally. Any exception in Execute is reported in a status dialog instead.
 */
using System.Threading.Tasks;
using Cobra.Common;
using Cobra.Common.Commands.Classes;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.ProtocolParser.Interfaces;
using Cobra.Common.UnitOfWorkManagement;
using SelreNex.Properties;

namespace SelreNex
{
    public class CL_NachfolgerCommand : CobraCommandBase
    {
        public CL_NachfolgerCommand()
        {
            LargeIcon = Resources.assignto_32x32;
            SmallIcon = Resources.assignto_16x16;
            Caption = "Nachfolger anlegen";
            Tooltip = "Setzen Sie einen Ansprechpartner im Unternehmen auf inaktiv und vererben alle relevanten Daten an den Nachfolger.";
        }

        public override void Execute()
        {
            try
            {
                var currentAddress = CobraMain.Container.ResolveType<ICurrentViewData>();
                currentAddress.Bind(Cobra.Common.Database.Schema.TableInfo.Addresses);
                // This runs before the dialog is created, so an exception here skips the dialog
                // and ends in the catch below.
                CL_Functions.CheckFuncDecimalToBinaryExist();
                var frmNachfolger = new DlgNachfolger();
                frmNachfolger.ShowDialog();
            }
            catch { new Dlg_StatusMessage(CL_Functions.getLanguageString("Nachfolger"), CL_Functions.getLanguageString("Error_AddressNotFound"), Resources.cancel_32x32).ShowDialog(); }
        }

        public override void StateChanged(CommandStates states, TaskScheduler context)
        {
            try
            {
                var currentAddress = CobraMain.Container.ResolveType<ICurrentViewData>();
                currentAddress.Bind(Cobra.Common.Database.Schema.TableInfo.Addresses);

                // Any other value disables the command. So does a null field, because ToString
                // throws and the catch below sets Enabled to false.
                if (currentAddress.GetValue("MAINSUBMARK").ToString() == "N")
                {
                    Enabled = true;
                }
                else Enabled = false;
            }
            catch
            {
                Enabled = false;
            }
        }
    }
}
