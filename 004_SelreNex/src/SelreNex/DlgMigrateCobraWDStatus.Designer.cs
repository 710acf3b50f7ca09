namespace SelreNex
{
    partial class DlgMigrateCobraWDStatus
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgMigrateCobraWDStatus));
            this.labelHeader = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.dmslistBindingSource = new System.Windows.Forms.BindingSource();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDokumentenfeld = new System.Windows.Forms.Label();
            this.txtDokumenttyp = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDocsTotal = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDocsChecked = new System.Windows.Forms.Label();
            this.txtDocsMigrated = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.MigProgress = new DevExpress.XtraEditors.ProgressBarControl();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCurrentDoc = new DevExpress.XtraEditors.LabelControl();
            this.btnFinish = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpenLog = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.MigProgress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dmslistBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHeader.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeader.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelHeader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelHeader.Location = new System.Drawing.Point(12, 24);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(403, 18);
            this.labelHeader.TabIndex = 2;
            this.labelHeader.Text = "Dokumentenübernahme gestartet";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(648, 514);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "Schließen";
            this.btnOK.Click += new System.EventHandler(this.CloseDlg);
            // 
            // dmslistBindingSource
            // 
            this.dmslistBindingSource.DataSource = typeof(Dmslist);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Location = new System.Drawing.Point(38, 70);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(95, 13);
            this.labelControl1.TabIndex = 14;
            this.labelControl1.Text = "Aktueller Status:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(35, 91);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "cobra Dokumentenfeld:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(35, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(108, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "windream Objekttyp:";
            // 
            // txtDokumentenfeld
            // 
            this.txtDokumentenfeld.AutoSize = true;
            this.txtDokumentenfeld.Location = new System.Drawing.Point(194, 91);
            this.txtDokumentenfeld.Name = "txtDokumentenfeld";
            this.txtDokumentenfeld.Size = new System.Drawing.Size(131, 13);
            this.txtDokumentenfeld.TabIndex = 17;
            this.txtDokumentenfeld.Text = "<cobra Dokumentenfeld>";
            // 
            // txtDokumenttyp
            // 
            this.txtDokumenttyp.AutoSize = true;
            this.txtDokumenttyp.Location = new System.Drawing.Point(194, 109);
            this.txtDokumenttyp.Name = "txtDokumenttyp";
            this.txtDokumenttyp.Size = new System.Drawing.Size(136, 13);
            this.txtDokumenttyp.TabIndex = 18;
            this.txtDokumenttyp.Text = "<windream Dokumenttyp>";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(35, 127);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(126, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "zu prüfende Dokumente:";
            // 
            // txtDocsTotal
            // 
            this.txtDocsTotal.AutoSize = true;
            this.txtDocsTotal.Location = new System.Drawing.Point(194, 127);
            this.txtDocsTotal.Name = "txtDocsTotal";
            this.txtDocsTotal.Size = new System.Drawing.Size(13, 13);
            this.txtDocsTotal.TabIndex = 29;
            this.txtDocsTotal.Text = "0";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(35, 143);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 13);
            this.label4.TabIndex = 20;
            this.label4.Text = "geprüft:";
            // 
            // txtDocsChecked
            // 
            this.txtDocsChecked.AutoSize = true;
            this.txtDocsChecked.Location = new System.Drawing.Point(194, 142);
            this.txtDocsChecked.Name = "txtDocsChecked";
            this.txtDocsChecked.Size = new System.Drawing.Size(13, 13);
            this.txtDocsChecked.TabIndex = 30;
            this.txtDocsChecked.Text = "0";
            // 
            // txtDocsMigrated
            // 
            this.txtDocsMigrated.AutoSize = true;
            this.txtDocsMigrated.Location = new System.Drawing.Point(194, 158);
            this.txtDocsMigrated.Name = "txtDocsMigrated";
            this.txtDocsMigrated.Size = new System.Drawing.Size(13, 13);
            this.txtDocsMigrated.TabIndex = 32;
            this.txtDocsMigrated.Text = "0";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(35, 159);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(73, 13);
            this.label7.TabIndex = 31;
            this.label7.Text = "übernommen:";
            // 
            // MigProgress
            // 
            this.MigProgress.Location = new System.Drawing.Point(38, 262);
            this.MigProgress.Name = "MigProgress";
            this.MigProgress.Properties.Step = 1;
            this.MigProgress.Size = new System.Drawing.Size(357, 18);
            this.MigProgress.TabIndex = 33;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(35, 176);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 34;
            this.label5.Text = "aktuelle Datei:";
            // 
            // txtCurrentDoc
            // 
            this.txtCurrentDoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCurrentDoc.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.txtCurrentDoc.Location = new System.Drawing.Point(38, 194);
            this.txtCurrentDoc.Name = "txtCurrentDoc";
            this.txtCurrentDoc.Size = new System.Drawing.Size(357, 13);
            this.txtCurrentDoc.TabIndex = 36;
            this.txtCurrentDoc.Text = "<>";
            // 
            // btnFinish
            // 
            this.btnFinish.Enabled = false;
            this.btnFinish.Location = new System.Drawing.Point(144, 289);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(122, 23);
            this.btnFinish.TabIndex = 37;
            this.btnFinish.Text = "... bitte warten ...";
            this.btnFinish.Click += new System.EventHandler(this.CloseDlg);
            // 
            // btnOpenLog
            // 
            this.btnOpenLog.Image = global::SelreNex.Properties.Resources.converttoparagraphs_16x16;
            this.btnOpenLog.Location = new System.Drawing.Point(307, 289);
            this.btnOpenLog.Name = "btnOpenLog";
            this.btnOpenLog.Size = new System.Drawing.Size(88, 23);
            this.btnOpenLog.TabIndex = 38;
            this.btnOpenLog.Text = "Log öffnen";
            this.btnOpenLog.Visible = false;
            this.btnOpenLog.Click += new System.EventHandler(this.openLog);
            // 
            // DlgMigrateCobraWDStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(427, 325);
            this.Controls.Add(this.btnOpenLog);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.txtCurrentDoc);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.MigProgress);
            this.Controls.Add(this.txtDocsMigrated);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtDocsChecked);
            this.Controls.Add(this.txtDocsTotal);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtDokumenttyp);
            this.Controls.Add(this.txtDokumentenfeld);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DlgMigrateCobraWDStatus";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DlgSysInfoDMS";
            this.Load += new System.EventHandler(this.DlgMigrateCobraWDStatusLoad);
            ((System.ComponentModel.ISupportInitialize)(this.MigProgress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dmslistBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private DevExpress.XtraEditors.LabelControl labelHeader;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private System.Windows.Forms.BindingSource dmslistBindingSource;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label txtDokumentenfeld;
        private System.Windows.Forms.Label txtDokumenttyp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label txtDocsTotal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label txtDocsChecked;
        private System.Windows.Forms.Label txtDocsMigrated;
        private System.Windows.Forms.Label label7;
        private DevExpress.XtraEditors.ProgressBarControl MigProgress;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraEditors.LabelControl txtCurrentDoc;
        private DevExpress.XtraEditors.SimpleButton btnFinish;
        private DevExpress.XtraEditors.SimpleButton btnOpenLog;
    }
}
