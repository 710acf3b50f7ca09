/*
 * A dialog that looks up addresses linked to visit report questionnaires. On load it fills an
 * account lookup, and filters those accounts by permission when Functions.IsSystemverwalter() is
 * false and the permission system is on. Choosing an account loads that account's live
 * questionnaires from the API into a checked combo box. Each change to the checked items rebuilds
 * selectedQuestionnaires. OK trims the optional start and end dates, calls one of four
 * CobraManager queries depending on which date boxes are ticked, and shows the result in a Query
 * dialog. The handlers rely on manager, which exists only once Load has run.
 */
using SelreNex.CL_Newsletter;
using SelreNex.Entities;
using SelreNex.staticFunctions;
using CL_SnapAddy_Communicationsmodule.SnapAddy_Library;
using LannoVio.Entities;
using LannoVio.Modules;
using Cobra.Common.Database.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraSplashScreen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SnapAddy_API.Dialogs
{
    public class DlgVisitrepotQuery : XtraForm
    {
        private ManagerWrapper manager;
        private GridControl gridControl;
        /// <summary>
        /// Replaced on every account change and used to map checked IDs back to Questionnaire
        /// objects.
        /// </summary>
        private List<Questionnaire> questionnaires;
        /// <summary>
        /// Starts empty, so pressing OK before checking anything passes an empty list to the query.
        /// </summary>
        private List<Questionnaire> selectedQuestionnaires = new List<Questionnaire>();
        private CobraField contactField;
        /// <summary>
        /// Set only in BtnOk_Click, after being trimmed to the start and end of the chosen days.
        /// </summary>
        private DateTime? startDate;
        private DateTime? endDate;
        private System.ComponentModel.IContainer components;
        private LabelControl lblVisitreport;
        private CheckedComboBoxEdit ccbeVisitReport;
        private CheckEdit ceStartDate;
        private CheckEdit ceEndDate;
        private DateEdit deEndDate;
        private DateEdit deStartDate;
        private SimpleButton BtnOk;
        private SimpleButton btnCancel;
        private LabelControl labelControl2;
        private LabelControl lblAccount;
        private LookUpEdit lueAccount;
        public DlgVisitrepotQuery()
        {
            InitializeComponent();
            this.CenterToParent();
        }

        private void DlgVisitrepotQuery_Load(object sender, EventArgs e)
        {
            // Created here rather than in the constructor, so every later handler depends on Load
            // having run first.
            this.manager = new ManagerWrapper();
            this.deStartDate.DateTime = System.DateTime.Now;
            this.deEndDate.DateTime = System.DateTime.Now;

            // Subscribed after both dates are set to now, so those first assignments do not run
            // the range check.
            this.deStartDate.EditValueChanged += DateEditStart_EditValueChanged;
            this.deStartDate.Enabled = this.ceStartDate.Checked;
            this.deEndDate.Enabled = this.ceEndDate.Checked;
            // Stays disabled until an account is chosen, because there are no questionnaires to
            // offer before then.
            this.ccbeVisitReport.Enabled = false;

            this.contactField = this.manager.DatabaseManager.LoadQuestionareField();
            ProgramInfo.permissionSystem = this.manager.PermissionHandler.GetPermissionSetting(ProgramInfo.databaseName);
            var accounts = this.manager.DatabaseManager.LoadAllAccounts();


            // Accounts are filtered only for users for whom IsSystemverwalter() is false, and only
            // when the permission system is on for this database.
            if (!Functions.IsSystemverwalter() && ProgramInfo.permissionSystem)
            {
                accounts = this.manager.PermissionHandler.FilterAccountsbyPermissions(accounts, ProgramInfo.permissionSystem, "CL_" + ProgramInfo.databaseName + "_Licenced_User") as List<SnapAddyAccount>;
            }

            this.lueAccount.Properties.DataSource = accounts;
            this.lueAccount.Properties.DisplayMember = "Name";
            this.lueAccount.Properties.Columns.Add(new LookUpColumnInfo("Name", "Name"));

            this.ccbeVisitReport.Properties.DisplayMember = "Name";
            this.ccbeVisitReport.Properties.ValueMember = "Id";
        }

        /// <summary>
        /// Keeps the end date from falling before the start date. It raises MinValue and moves an
        /// earlier end date up; for example, a start on the 10th with an end on the 5th makes the
        /// end the 10th.
        /// </summary>
        private void DateEditStart_EditValueChanged(object sender, EventArgs e)
        {
            DateTime? startDate = this.deStartDate.EditValue as DateTime?;
            if (startDate.HasValue)
            {
                this.deEndDate.Properties.MinValue = startDate.Value;
                if (this.deEndDate.DateTime < startDate.Value)
                {
                    this.deEndDate.EditValue = startDate.Value;
                }
            }
        }

        private void CeStartDate_EditValueChanged(object sender, EventArgs e)
        {
            this.deStartDate.Enabled = this.ceStartDate.Checked;
        }

        private void CeEndDate_EditValueChanged(object sender, EventArgs e)
        {
            this.deEndDate.Enabled = this.ceEndDate.Checked;
        }

        /// <summary>
        /// An empty selection disables the questionnaire box. A real account clears the old list,
        /// points the API at the account, and loads its live questionnaires behind a cancelable
        /// splash screen.
        /// </summary>
        private void LueAccount_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                SnapAddyAccount account = this.lueAccount.EditValue as SnapAddyAccount;
                if (account == null)
                {
                    this.ccbeVisitReport.Enabled = false;
                    return;
                }
                this.ccbeVisitReport.Enabled = true;
                // Cleared first so the previous account's questionnaires are not left visible
                // while loading or after a failure.
                this.ccbeVisitReport.Properties.DataSource = null;

                // Must run before LoadAllLiveQuestionnare, so the request targets the chosen
                // account.
                this.manager.APIManager.SetGetRequest(account);

                // A cancel from an earlier load does not stop this one.
                ProgramInfo.CancelFlag = false;
                SplashScreenManager.ShowForm(Form.ActiveForm, typeof(CancelableLoading), false, false);
                SplashScreenManager.Default?.SetWaitFormDescription("Fragebögen werden geladen");
                this.questionnaires = manager.APIManager.LoadAllLiveQuestionnare();
                this.ccbeVisitReport.Properties.DataSource = this.questionnaires;

                if (SplashScreenManager.Default != null)
                {
                    SplashScreenManager.CloseForm();
                }

            }
            catch (Exception ex)
            {
                // The splash screen is closed on the error path too, so a failed load does not
                // leave it open over the error dialog.
                if (SplashScreenManager.Default != null)
                {
                    SplashScreenManager.CloseForm();
                }
                ProgramInfo.Logger.Error(ex);
                DlgError error = new DlgError(ex, "Fragebögen herunterladen");
                error.ShowDialog();
            }
        }

        private void CcbeVisitReport_EditValueChanged(object sender, EventArgs e)
        {
            // Checked values are the questionnaire Ids (ValueMember), cast to strings and matched
            // back with Find.
            List<string> IDs = this.ccbeVisitReport.Properties.Items.GetCheckedValues().Cast<string>().ToList();
            this.selectedQuestionnaires = new List<Questionnaire>();
            this.selectedQuestionnaires.AddRange(IDs.Select(item => this.questionnaires.Find(x => x.Id.Equals(item))).ToList());
        }

        /// <summary>
        /// Dates are widened to whole days. The start becomes midnight and the end becomes 23:59:59
        /// of its day, so an end picked at 14:30 covers that whole day.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            this.startDate = this.deStartDate.DateTime;
            this.endDate = this.deEndDate.DateTime;

            if (this.startDate.HasValue)
            {
                this.startDate = this.startDate.Value.Date;
            }
            if (this.endDate.HasValue)
            {
                this.endDate = this.endDate.Value.Date.AddDays(1).AddSeconds(-1);
            }

            List<Address> addresses = new List<Address>();
            // An unticked check box drops that bound even though its date editor still holds a
            // value; with neither ticked, no date filter is used.
            if (this.ceStartDate.Checked && this.ceEndDate.Checked)
            {
                addresses = this.manager.CobraManager.getAddressesbyQuestionnaireID(this.selectedQuestionnaires, this.contactField, this.startDate, this.endDate);
            }
            else if (this.ceStartDate.Checked && !ceEndDate.Checked)
            {
                addresses = this.manager.CobraManager.getAddressesbyQuestionnaireIDByStartDate(this.selectedQuestionnaires, this.contactField, this.startDate);
            }
            else if (!this.ceStartDate.Checked && this.ceEndDate.Checked)
            {
                addresses = this.manager.CobraManager.getAddressesbyQuestionnaireIDByEndDate(this.selectedQuestionnaires, this.contactField, this.endDate);
            }
            else
            {
                addresses = this.manager.CobraManager.getAddressesbyQuestionnaireID(this.selectedQuestionnaires, this.contactField);
            }
            // The Query dialog is modal and is disposed once the user closes it.
            using (Query query = new Query(addresses))
                query.ShowDialog();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void DlgVisitrepotQuery_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs however the dialog closes, whether by cancel, the window button, or otherwise.
            Program.CommandQuery.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every handler except the start-date change, which Load adds.
        /// Both date editors start empty until Load sets them.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblVisitreport = new LabelControl();
            this.ccbeVisitReport = new CheckedComboBoxEdit();
            this.ceStartDate = new CheckEdit();
            this.ceEndDate = new CheckEdit();
            this.deEndDate = new DateEdit();
            this.deStartDate = new DateEdit();
            this.BtnOk = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.labelControl2 = new LabelControl();
            this.lblAccount = new LabelControl();
            this.lueAccount = new LookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ccbeVisitReport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceStartDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceEndDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deEndDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deEndDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStartDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStartDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueAccount.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblVisitreport
            // 
            this.lblVisitreport.Location = new System.Drawing.Point(12, 41);
            this.lblVisitreport.Name = "lblVisitreport";
            this.lblVisitreport.Size = new System.Drawing.Size(49, 13);
            this.lblVisitreport.TabIndex = 0;
            this.lblVisitreport.Text = "Visitreport";
            // 
            // ccbeVisitReport
            // 
            this.ccbeVisitReport.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ccbeVisitReport.Location = new System.Drawing.Point(67, 38);
            this.ccbeVisitReport.Name = "ccbeVisitReport";
            this.ccbeVisitReport.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.ccbeVisitReport.Size = new System.Drawing.Size(316, 22);
            this.ccbeVisitReport.TabIndex = 1;
            this.ccbeVisitReport.EditValueChanged += new EventHandler(this.CcbeVisitReport_EditValueChanged);
            // 
            // ceStartDate
            // 
            this.ceStartDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ceStartDate.Location = new System.Drawing.Point(67, 64);
            this.ceStartDate.Name = "ceStartDate";
            this.ceStartDate.Properties.Caption = "";
            this.ceStartDate.Size = new System.Drawing.Size(20, 20);
            this.ceStartDate.TabIndex = 2;
            this.ceStartDate.EditValueChanged += new EventHandler(this.CeStartDate_EditValueChanged);
            // 
            // ceEndDate
            // 
            this.ceEndDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ceEndDate.Location = new System.Drawing.Point(227, 64);
            this.ceEndDate.Name = "ceEndDate";
            this.ceEndDate.Properties.Caption = "";
            this.ceEndDate.Size = new System.Drawing.Size(20, 20);
            this.ceEndDate.TabIndex = 3;
            this.ceEndDate.EditValueChanged += new EventHandler(this.CeEndDate_EditValueChanged);
            // 
            // deEndDate
            // 
            this.deEndDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.deEndDate.EditValue = null;
            this.deEndDate.Location = new System.Drawing.Point(252, 64);
            this.deEndDate.Name = "deEndDate";
            this.deEndDate.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.deEndDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.deEndDate.Size = new System.Drawing.Size(131, 22);
            this.deEndDate.TabIndex = 4;
            // 
            // deStartDate
            // 
            this.deStartDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.deStartDate.EditValue = null;
            this.deStartDate.Location = new System.Drawing.Point(93, 64);
            this.deStartDate.Name = "deStartDate";
            this.deStartDate.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.deStartDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.deStartDate.Size = new System.Drawing.Size(127, 22);
            this.deStartDate.TabIndex = 5;
            // 
            // BtnOk
            // 
            this.BtnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.BtnOk.Location = new System.Drawing.Point(227, 92);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(75, 23);
            this.BtnOk.TabIndex = 6;
            this.BtnOk.Text = "OK";
            this.BtnOk.Click += new EventHandler(this.BtnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new System.Drawing.Point(308, 92);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
            // 
            // labelControl2
            // 
            this.labelControl2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelControl2.Location = new System.Drawing.Point(12, 67);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(42, 13);
            this.labelControl2.TabIndex = 8;
            this.labelControl2.Text = "Zeitraum";
            // 
            // lblAccount
            // 
            this.lblAccount.Location = new System.Drawing.Point(12, 15);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(39, 13);
            this.lblAccount.TabIndex = 9;
            this.lblAccount.Text = "Account";
            // 
            // lueAccount
            // 
            this.lueAccount.Location = new System.Drawing.Point(67, 12);
            this.lueAccount.Name = "lueAccount";
            this.lueAccount.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.lueAccount.Size = new System.Drawing.Size(316, 22);
            this.lueAccount.TabIndex = 10;
            this.lueAccount.EditValueChanged += new EventHandler(this.LueAccount_EditValueChanged);
            // 
            // DlgVisitrepotQuery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 127);
            this.Controls.Add(this.lueAccount);
            this.Controls.Add(this.lblAccount);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.deStartDate);
            this.Controls.Add(this.deEndDate);
            this.Controls.Add(this.ceEndDate);
            this.Controls.Add(this.ceStartDate);
            this.Controls.Add(this.ccbeVisitReport);
            this.Controls.Add(this.lblVisitreport);
            this.IconOptions.Image = global::SnapAddy_API.Properties.Resources.favicon1;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(397, 159);
            this.MinimumSize = new System.Drawing.Size(397, 157);
            this.Name = "DlgVisitrepotQuery";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "Visitreport Recherche";
            this.FormClosed += new FormClosedEventHandler(this.DlgVisitrepotQuery_FormClosed);
            this.Load += new EventHandler(this.DlgVisitrepotQuery_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ccbeVisitReport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceStartDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceEndDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deEndDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deEndDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStartDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStartDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueAccount.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
