/*
 * Dialog in which the user checks accounts in a checked combo box and may bound a date range. The
 * constructor fills the box from the given list and preloads the date editors; the check boxes
 * enable each editor and ItemCheck keeps SelectedAccount in step with the ticks. OK writes go,
 * startDate and endDate and closes; Cancel closes with go false. The caller reads these public
 * members once the form has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace SnapAddy_API
{
    public class DlgSelectDownload : XtraForm
    {
        /// <summary>
        /// Becomes true only through OK with at least one account selected and an accepted date
        /// order, and the form closes in that same step.
        /// </summary>
        public bool go = false;

        public DateTime? startDate = null;
        public DateTime? endDate = null;
        public List<SelreNex.Entities.SnapAddyAccount> SelectedAccount { get; private set; }

        private List<SelreNex.Entities.SnapAddyAccount> accountPool;

        /// <summary>
        /// Both date editors start disabled until their check boxes are ticked, and the date panel
        /// is enabled only when downloadSetting is 2. ValueMember "ID" is the key ItemCheck matches
        /// against the pool.
        /// </summary>
        public DlgSelectDownload(DateTime? startDate, DateTime? endDate, int downloadSetting, List<SelreNex.Entities.SnapAddyAccount> accounts)
        {
            InitializeComponent();
            CenterToParent();
            Text = "Account auswählen";

            deStart.Enabled = false;
            deEnd.Enabled = false;
            pcDateSelect.Enabled = downloadSetting == 2;

            ccbeAccount.Properties.DataSource = accountPool = accounts;
            ccbeAccount.Properties.DisplayMember = "Name";
            ccbeAccount.Properties.ValueMember = "ID";
            SelectedAccount = new List<SelreNex.Entities.SnapAddyAccount>();

            this.deStart.EditValueChanged += new System.EventHandler(this.DateEditStart_EditValueChanged);

            this.startDate = startDate;
            this.endDate = endDate;

            if (startDate.HasValue)
            {
                deStart.DateTime = this.startDate.Value;
            }

            if (endDate.HasValue)
            {
                deEnd.DateTime = this.endDate.Value;
            }
        }

        /// <summary>
        /// Keeps the end no earlier than the start: choosing 10 March as start while the end reads
        /// 5 March sets the minimum and moves the end to 10 March.
        /// </summary>
        private void DateEditStart_EditValueChanged(object sender, EventArgs e)
        {
            DateTime? dateStart = this.deStart.EditValue as DateTime?;
            if (dateStart.HasValue)
            {
                this.deEnd.Properties.MinValue = dateStart.Value;
                if (this.deEnd.DateTime < dateStart.Value)
                {
                    this.deEnd.EditValue = dateStart.Value;
                }
            }
        }
        private void CloseDialog(object sender, EventArgs e)
        {
            go = false;
            Close();
        }

        private void ConfirmDate(object sender, EventArgs e)
        {
            // This is set before the date check; the message below sets it back, so closing the
            // window then downloads nothing.
            go = SelectedAccount.Count != 0;

            if (deStart.DateTime > deEnd.DateTime && pcDateSelect.Enabled)
            {
                XtraMessageBox.Show("Das Startdatum dar nicht größer als das Enddatum sein.\nBitte korrigieren Sie ihr Eingabe.", "Datumsauswahl", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                go = false;
                return;
            }

            // Both bounds are read from the editors even when the panel is disabled; only with the
            // panel enabled can an unticked check box turn a bound into null.
            startDate = deStart.DateTime;
            endDate = deEnd.DateTime;

            if (pcDateSelect.Enabled)
            {
                if (!ceStartDate.Checked)
                {
                    startDate = null;
                }

                if (!ceEndDate.Checked)
                {
                    endDate = null;
                }
            }

            // Widens the range to whole days: a start of 5 March 14:30 becomes 5 March 00:00, and
            // an end of 7 March 09:00 becomes 7 March 23:59:59.
            if (startDate.HasValue)
            {
                startDate = startDate.Value.Date;
            }

            if (endDate.HasValue)
            {
                endDate = endDate.Value.Date.AddDays(1).AddSeconds(-1);
            }

            // Closes even when no account is selected; go then stays false.
            Close();
        }

        private void CcbeAccount_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void CeStartDate_EditValueChanged(object sender, EventArgs e)
        {
            deStart.Enabled = ceStartDate.Checked;
        }

        private void CeEndDate_EditValueChanged(object sender, EventArgs e)
        {
            deEnd.Enabled = ceEndDate.Checked;
        }

        /// <summary>
        /// Index 0 stands for the whole pool: checking it selects every account, unchecking empties
        /// the selection. Any other index n is read as Items[n - 1] and looked up in the pool by
        /// ID.
        /// </summary>
        private void CcbeAccount_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            DevExpress.XtraEditors.CheckedComboBoxEdit checkedComboBox = sender as DevExpress.XtraEditors.CheckedComboBoxEdit;

            // Any exception here, such as from a null sender, is swallowed, so the selection keeps
            // whatever it held at that point.
            try
            {
                if (e.Index == 0)
                {
                    if (e.State == CheckState.Checked)
                    {
                        // A copy, so that unchecking an account afterwards leaves the pool whole.
                        SelectedAccount = new List<SelreNex.Entities.SnapAddyAccount>(accountPool);
                    }
                    else
                    {
                        SelectedAccount = new List<SelreNex.Entities.SnapAddyAccount>();
                    }
                }
                else
                {
                    var item = checkedComboBox.Properties.Items[e.Index - 1];

                    var accountId = item.Value;
                    // The item's own CheckState, not e.State, picks the action: Unchecked adds the
                    // account, any other state removes it.
                    if (item.CheckState == CheckState.Unchecked)
                    {
                        SelectedAccount.Add(accountPool.Find(x => x.ID.Equals(accountId)));
                    }
                    else
                    {
                        SelectedAccount.Remove(accountPool.Find(x => x.ID.Equals(accountId)));
                    }
                }
            }
            catch
            {

            }
        }


        private DevExpress.XtraEditors.DateEdit deStart;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton BtnOk;
        private DevExpress.XtraEditors.LabelControl lblStart;
        private DevExpress.XtraEditors.DateEdit deEnd;
        private DevExpress.XtraEditors.PanelControl pcDateSelect;
        private DevExpress.XtraEditors.LabelControl lblAccount;
        private DevExpress.XtraEditors.PanelControl pcAccount;
        private DevExpress.XtraEditors.CheckedComboBoxEdit ccbeAccount;
        private CheckEdit ceEndDate;
        private CheckEdit ceStartDate;

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Lays out the account panel on top, the date panel below and the buttons at the bottom,
        /// wiring Cancel to CloseDialog and OK to ConfirmDate. The title set here is replaced by
        /// the constructor, which calls this first.
        /// </summary>
        private void InitializeComponent()
        {

            this.deStart = new DevExpress.XtraEditors.DateEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.BtnOk = new DevExpress.XtraEditors.SimpleButton();
            this.lblStart = new DevExpress.XtraEditors.LabelControl();
            this.deEnd = new DevExpress.XtraEditors.DateEdit();
            this.pcDateSelect = new DevExpress.XtraEditors.PanelControl();
            this.ceEndDate = new CheckEdit();
            this.ceStartDate = new CheckEdit();
            this.lblAccount = new DevExpress.XtraEditors.LabelControl();
            this.pcAccount = new DevExpress.XtraEditors.PanelControl();
            this.ccbeAccount = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.deStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStart.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deEnd.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcDateSelect)).BeginInit();
            this.pcDateSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceEndDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceStartDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcAccount)).BeginInit();
            this.pcAccount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbeAccount.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // deStart
            // 
            this.deStart.EditValue = null;
            this.deStart.Location = new System.Drawing.Point(79, 4);
            this.deStart.Name = "deStart";
            this.deStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deStart.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deStart.Size = new System.Drawing.Size(127, 22);
            this.deStart.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(308, 81);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.CloseDialog);
            // 
            // BtnOk
            // 
            this.BtnOk.Location = new System.Drawing.Point(227, 81);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(75, 23);
            this.BtnOk.TabIndex = 5;
            this.BtnOk.Text = "OK";
            this.BtnOk.Click += new System.EventHandler(this.ConfirmDate);
            // 
            // lblStart
            // 
            this.lblStart.Location = new System.Drawing.Point(5, 9);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(42, 13);
            this.lblStart.TabIndex = 0;
            this.lblStart.Text = "Zeitraum";
            // 
            // deEnd
            // 
            this.deEnd.EditValue = null;
            this.deEnd.Location = new System.Drawing.Point(239, 5);
            this.deEnd.Name = "deEnd";
            this.deEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deEnd.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deEnd.Size = new System.Drawing.Size(127, 22);
            this.deEnd.TabIndex = 4;
            // 
            // pcDateSelect
            // 
            this.pcDateSelect.Controls.Add(this.ceEndDate);
            this.pcDateSelect.Controls.Add(this.lblStart);
            this.pcDateSelect.Controls.Add(this.ceStartDate);
            this.pcDateSelect.Controls.Add(this.deStart);
            this.pcDateSelect.Controls.Add(this.deEnd);
            this.pcDateSelect.Location = new System.Drawing.Point(12, 44);
            this.pcDateSelect.Name = "pcDateSelect";
            this.pcDateSelect.Size = new System.Drawing.Size(371, 31);
            this.pcDateSelect.TabIndex = 5;
            // 
            // ceEndDate
            // 
            this.ceEndDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ceEndDate.Location = new System.Drawing.Point(213, 6);
            this.ceEndDate.Name = "ceEndDate";
            this.ceEndDate.Properties.Caption = "";
            this.ceEndDate.Size = new System.Drawing.Size(20, 20);
            this.ceEndDate.TabIndex = 3;
            this.ceEndDate.EditValueChanged += new EventHandler(CeEndDate_EditValueChanged);
            // 
            // ceStartDate
            // 
            this.ceStartDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ceStartDate.Location = new System.Drawing.Point(53, 6);
            this.ceStartDate.Name = "ceStartDate";
            this.ceStartDate.Properties.Caption = "";
            this.ceStartDate.Size = new System.Drawing.Size(20, 20);
            this.ceStartDate.TabIndex = 1;
            this.ceStartDate.EditValueChanged += new EventHandler(CeStartDate_EditValueChanged);
            // 
            // lblAccount
            // 
            this.lblAccount.Location = new System.Drawing.Point(5, 5);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(39, 13);
            this.lblAccount.TabIndex = 11;
            this.lblAccount.Text = "Account";
            // 
            // pcAccount
            // 
            this.pcAccount.Controls.Add(this.ccbeAccount);
            this.pcAccount.Controls.Add(this.lblAccount);
            this.pcAccount.Location = new System.Drawing.Point(12, 12);
            this.pcAccount.Name = "pcAccount";
            this.pcAccount.Size = new System.Drawing.Size(371, 26);
            this.pcAccount.TabIndex = 13;
            // 
            // ccbeAccount
            // 
            this.ccbeAccount.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.ccbeAccount.Location = new System.Drawing.Point(50, 2);
            this.ccbeAccount.Name = "ccbeAccount";
            this.ccbeAccount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ccbeAccount.Size = new System.Drawing.Size(316, 22);
            this.ccbeAccount.TabIndex = 0;
            this.ccbeAccount.ItemCheck += new EventHandler<DevExpress.XtraEditors.Controls.ItemCheckEventArgs>(CcbeAccount_ItemCheck);
            // 
            // DlgSelectDownload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 116);
            this.Controls.Add(this.pcAccount);
            this.Controls.Add(this.pcDateSelect);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Image = global::SnapAddy_API.Properties.Resources.favicon1;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(397, 170);
            this.MinimumSize = new System.Drawing.Size(397, 30);
            this.Name = "DlgSelectDownload";
            this.Text = "Accounts";
            ((System.ComponentModel.ISupportInitialize)(this.deStart.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deEnd.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcDateSelect)).EndInit();
            this.pcDateSelect.ResumeLayout(false);
            this.pcDateSelect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceEndDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceStartDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcAccount)).EndInit();
            this.pcAccount.ResumeLayout(false);
            this.pcAccount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccbeAccount.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
