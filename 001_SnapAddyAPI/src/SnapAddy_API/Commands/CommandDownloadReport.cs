/*
 * Ribbon command that imports SnapAddy visit reports as cobra addresses for accounts and a time
 * span the user chooses. Execute first checks the setup (DMS, document field, contact type) with
 * prompts and loads all accounts. For non-admins under the permission system it filters them by
 * licence. It then lets DlgSelectDownload pick accounts and dates, loads reports for each mapped
 * account through VisitreportManager, stamps and stores lastDownload, and shows the result.
 * StateChanged enables the command only when both the mapping table and the accounts table have
 * rows. ProgramInfo.CancelFlag is cleared at the start of each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class CommandDownloadReport : CobraCommandBase
    {
        /// <summary>
        /// Rebuilt at the start of each Execute around its own ManagerWrapper over the default unit
        /// of work.
        /// </summary>
        private VisitreportManager visitreport;
        private CobraUnitOfWork uow;
        /// <summary>
        /// Holds every loaded account (filtered for non-admins) until the dialog closes, then is
        /// replaced by the dialog's selection.
        /// </summary>
        private List<SnapAddyAccount> accounts;
        private DlgSelectDownload SelectDownload;
        /// <summary>
        /// A second wrapper over the same unit of work, used for permission lookups and loading
        /// accounts.
        /// </summary>
        private ManagerWrapper manager;

        public CommandDownloadReport()
        {
            SvgIcon = Resources.download_svgrepo_com;

            Caption = "Herunterladen";
            Tooltip = "neue Visitreports von SnapAddy laden.";
        }

        /// <summary>
        /// Downloads visit reports for the selected accounts, stores them as addresses and
        /// contacts, then shows a summary. The command stays disabled while this runs. The early
        /// returns after the prompts and the mapping check below skip the final re-enable, so the
        /// command stays disabled until StateChanged runs again.
        /// </summary>
        public override void Execute()
        {
            try
            {
                Enabled = false;
                // Without this reset, a cancel request left over from an earlier run would still
                // be set.
                ProgramInfo.CancelFlag = false;

                uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                visitreport = new VisitreportManager(new ManagerWrapper(uow), false);
                manager = new ManagerWrapper(uow);


                // Starts as Yes, so when a prompt is not shown the No checks below let the run
                // continue.
                DialogResult result = DialogResult.Yes;
                ProgramInfo.permissionSystem = manager.PermissionHandler.GetPermissionSetting(ProgramInfo.databaseName);
                bool dmsInUse = Functions.checkDMSInUse();
                // An empty stored setting counts as not configured. documentFieldFilled is later
                // passed to each load; contacttypeFieldFilled only triggers the warning.
                bool documentFieldFilled = visitreport.LoadDocumentFieldSetting().Equals("") ? false: true;
                bool contacttypeFieldFilled = visitreport.LoadContactTypeSetting().Equals("") ? false : true;

                if (!dmsInUse)
                {
                    result = XtraMessageBox.Show("Es ist keine Dokumentenverwaltung in cobra eingerichtet.\n" +
                      "Möchten Sie trotzdem fortfahren? Der Visitreport wird in diesem Fall keinem Kontakt zugewiesen.",
                       "Kein DMS System", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                }
                if (result == DialogResult.No)
                    return;

                if (!documentFieldFilled)
                {
                    result = XtraMessageBox.Show("Es wurde kein Dokumentenfeld konfigurert.\n" +
                     "Möchten Sie trotzdem fortfahren? Der Visitreport wird in diesem Fall keinem Kontakt zugewiesen.",
                      "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                }
                // If the document-field prompt was skipped, result still holds the DMS answer,
                // which can only be Yes here, so this check passes.
                if (result == DialogResult.No)
                    return;

                // This warning is informational only: the run continues whichever way it is
                // closed.
                if (!contacttypeFieldFilled)
                {
                    XtraMessageBox.Show("Es wurde keine Kontaktart konfigurert.\n" +
                     "Dem Visitreport wird dadurch keine Kontaktartzugewiesen. Dies kann aber noch angepasst werden.",
                      "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }


                // These feed the selection dialog. Zeitraum must hold both the "start" and "end"
                // keys; a missing key throws KeyNotFoundException, which the catch turns into the
                // error dialog.
                int downloadSetting = visitreport.GetDownloadSettings();
                Dictionary<string, DateTime?> Zeitraum = visitreport.Loadtimespan();
                DateTime? start = Zeitraum["start"];
                DateTime? end = Zeitraum["end"];
                accounts = manager.DatabaseManager.LoadAllAccounts();
                //if not admin, filter account selection by permission
                if (!Functions.IsSystemverwalter() && ProgramInfo.permissionSystem)
                {
                    // The table name is built from the database name; for example, "SnapAddy"
                    // gives CL_SnapAddy_Licenced_User.
                    accounts = manager.PermissionHandler.FilterAccountsbyPermissions(accounts, ProgramInfo.permissionSystem, "CL_" + ProgramInfo.databaseName + "_Licenced_User", null) as List<SnapAddyAccount>;
                }

                SelectDownload = new DlgSelectDownload(start, end, downloadSetting, accounts);
                SelectDownload.ShowDialog();
                // Its choices stay readable after the dialog is disposed.
                SelectDownload.Dispose();

                // Only a confirmed dialog saves the chosen dates through Savetimespan, and the
                // edited Zeitraum is what each account load receives below.
                if (SelectDownload.go)
                {
                    Zeitraum["start"] = SelectDownload.startDate;
                    Zeitraum["end"] = SelectDownload.endDate;
                    visitreport.Savetimespan(Zeitraum);
                }

                // Unlike the prompt exits above, a cancelled selection re-enables the command
                // straight away.
                if (!SelectDownload.go)
                {
                    Enabled = true;
                    return;
                }

                // Later calls use Default?. because Default is null when no splash form is open.
                SplashScreenManager.ShowForm(Form.ActiveForm, typeof(CancelableLoading), false, false);
                SplashScreenManager.Default?.SetWaitFormDescription("Besucherberichte Herunterladen starten");


                //load all snapaddyAccounts
                SplashScreenManager.Default?.SetWaitFormDescription("Accounts laden");
                // From here on, only the accounts ticked in the dialog are processed.
                accounts = SelectDownload.SelectedAccount;
                // The wait form is closed before the warning is shown.
                if (accounts.Count == 0)
                {
                    if (SplashScreenManager.Default != null)
                        SplashScreenManager.CloseForm();
                    Enabled = true;
                    XtraMessageBox.Show("Es wurden keine Accounts Gefunden.\n Bitte Konfigurieren Sie die Schnittstelle.",
                                  "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;

                }
                var resultAddress = new List<Address>();


                SplashScreenManager.Default?.SetWaitFormDescription("Besucherberichte laden");
                // Holds one entry per selected account, true when it has a mapping. After the loop
                // it is used to spot the case where none had one.
                List<bool> bAccountsHasMapping = new List<bool>();
                List<SnapAddyAccount> failedAccounts = new List<SnapAddyAccount>();
                foreach (var account in accounts)
                {
                    // A null lastDownload becomes DateTime.MinValue, so each account handed to
                    // LoadVisitreports carries a value.
                    if (!account.lastDownload.HasValue)
                        account.lastDownload = DateTime.MinValue;
                    bool bAccountHasMapping = visitreport.MappingAvailiable(account);
                    bAccountsHasMapping.Add(bAccountHasMapping);
                    if (bAccountHasMapping)
                    {
                        List<Address> loaded = visitreport.LoadVisitreports(account, Zeitraum, dmsInUse, documentFieldFilled);
                        // null marks a failed load. An empty list counts as a successful load with
                        // nothing new, so that account is still stamped.
                        if (loaded == null)
                            failedAccounts.Add(account);
                        else
                            resultAddress.AddRange(loaded);
                        SplashScreenManager.Default?.SetWaitFormDescription("Besucherberichte laden abgeschlossen");
                    }
                }


                // An account whose load failed keeps its last download, so that the next download
                // fetches its reports. Accounts without a mapping are stamped as well.
                List<SnapAddyAccount> loadedAccounts = accounts.Except(failedAccounts).ToList();
                foreach (var account in loadedAccounts)
                {
                    account.lastDownload = DateTime.UtcNow;
                }
                SplashScreenManager.Default?.SetWaitFormDescription("Accounts aktualisieren");
                //update lastDownload Flag

                visitreport.StoreAccounts(loadedAccounts);
                if (SplashScreenManager.Default != null)
                    SplashScreenManager.CloseForm();
                // This check runs after storing, so accounts are stamped even when none has a
                // mapping. For example, three selected accounts without mappings give [false,
                // false, false], All is true, and the summary is skipped. An empty selection never
                // gets here because of the earlier return.
                if (bAccountsHasMapping.All(x => x == false))
                {
                    XtraMessageBox.Show("Es wurde keine Zuweisungen zu den konfigurierten Accounts gefunden\n bitte konfigurieren Sie diese", "Keine Zuweisung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }


                if (resultAddress.Count > 0)
                {
                    //show last imported address
                    Address last = resultAddress.Last();
                    var protocolMgr = CobraMain.Container.ResolveType<ICobraProtocolParser>();
                    protocolMgr.ProceedCobraURL($"cobra://goto/ADDRESSES/ID={last.ID}");
                }

                // The summary also appears when accounts were mapped but no addresses came back.
                DlgImportSummary dlg = new DlgImportSummary(resultAddress, ProgramInfo.programmName);
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any exception closes a still-open wait form, shows the error dialog and logs the
                // exception; the command is then re-enabled below.
                if (SplashScreenManager.Default != null)
                    SplashScreenManager.CloseForm();
                DlgError dlg = new DlgError(ex, "Herunterladen");
                dlg.ShowDialog();
                ProgramInfo.Logger.Error(ex);
            }
            // Reached after a full run or a caught exception.
            Enabled = true;
        }

        public override void StateChanged(CommandStates states, TaskScheduler context)
        {
            try
            {
                uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                // Needs at least one mapping row and one account row. Unlike CommandBrowser, this
                // check applies to admins too and ignores the permission setting.
                Enabled = (Convert.ToInt32(uow.ExecuteScalar("SELECT count(*) FROM CL_SnapAddy_Mapping"))==0 || Convert.ToInt32(uow.ExecuteScalar("SELECT count(*) FROM CL_SnapAddy_Accounts"))==0) ? false : true;
            }
            catch
            {
                Enabled = false;
            }
        }
    }
}
