namespace SnapAddy_API.Dialogs
{
    partial class DlgSnapAddyAccount
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.TextEdit teAccountName;
        private DevExpress.XtraEditors.LabelControl lcAcountName;
        private DevExpress.XtraEditors.LabelControl lcAccountApiKey;
        private DevExpress.XtraEditors.SimpleButton btnSaveMapping;
        private DevExpress.XtraEditors.SimpleButton btnDlgClose;
        private DevExpress.XtraEditors.SimpleButton btnConnectionTest;
        private DevExpress.XtraEditors.TextEdit TeAccountApiKey;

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
            this.teAccountName = new DevExpress.XtraEditors.TextEdit();
            this.lcAcountName = new DevExpress.XtraEditors.LabelControl();
            this.lcAccountApiKey = new DevExpress.XtraEditors.LabelControl();
            this.btnSaveMapping = new DevExpress.XtraEditors.SimpleButton();
            this.btnDlgClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnConnectionTest = new DevExpress.XtraEditors.SimpleButton();
            this.TeAccountApiKey = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.teAccountName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TeAccountApiKey.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // teAccountName
            // 
            this.teAccountName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.teAccountName.Location = new System.Drawing.Point(72, 9);
            this.teAccountName.Name = "teAccountName";
            this.teAccountName.Size = new System.Drawing.Size(335, 22);
            this.teAccountName.TabIndex = 1;
            this.teAccountName.EditValueChanged += new System.EventHandler(this.TeAccountName_EditValueChanged);
            // 
            // lcAcountName
            // 
            this.lcAcountName.Location = new System.Drawing.Point(12, 12);
            this.lcAcountName.Name = "lcAcountName";
            this.lcAcountName.Size = new System.Drawing.Size(54, 13);
            this.lcAcountName.TabIndex = 0;
            this.lcAcountName.Text = "Kontoname";
            // 
            // lcAccountApiKey
            // 
            this.lcAccountApiKey.Location = new System.Drawing.Point(12, 38);
            this.lcAccountApiKey.Name = "lcAccountApiKey";
            this.lcAccountApiKey.Size = new System.Drawing.Size(33, 13);
            this.lcAccountApiKey.TabIndex = 0;
            this.lcAccountApiKey.Text = "ApiKey";
            // 
            // btnSaveMapping
            // 
            this.btnSaveMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveMapping.Location = new System.Drawing.Point(174, 61);
            this.btnSaveMapping.Name = "btnSaveMapping";
            this.btnSaveMapping.Size = new System.Drawing.Size(136, 23);
            this.btnSaveMapping.TabIndex = 4;
            this.btnSaveMapping.Text = "Speichern und Schließen";
            this.btnSaveMapping.Click += new System.EventHandler(this.BtnSaveMapping_Click);
            // 
            // btnDlgClose
            // 
            this.btnDlgClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDlgClose.Location = new System.Drawing.Point(316, 61);
            this.btnDlgClose.Name = "btnDlgClose";
            this.btnDlgClose.Size = new System.Drawing.Size(91, 23);
            this.btnDlgClose.TabIndex = 5;
            this.btnDlgClose.Text = "Abbrechen";
            this.btnDlgClose.Click += new System.EventHandler(this.BtnDlgClose_Click);
            // 
            // btnConnectionTest
            // 
            this.btnConnectionTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConnectionTest.Location = new System.Drawing.Point(72, 61);
            this.btnConnectionTest.Name = "btnConnectionTest";
            this.btnConnectionTest.Size = new System.Drawing.Size(96, 23);
            this.btnConnectionTest.TabIndex = 3;
            this.btnConnectionTest.Text = "Verbindungstest";
            this.btnConnectionTest.ToolTip = "Verbindung zu SnapAddy überprüfen";
            this.btnConnectionTest.Click += new System.EventHandler(this.BtnConnectionTest_Click);
            // 
            // TeAccountApiKey
            // 
            this.TeAccountApiKey.Location = new System.Drawing.Point(72, 35);
            this.TeAccountApiKey.Name = "TeAccountApiKey";
            this.TeAccountApiKey.Size = new System.Drawing.Size(335, 22);
            this.TeAccountApiKey.TabIndex = 2;
            this.TeAccountApiKey.EditValueChanged += new System.EventHandler(this.TeAccountApiKey_EditValueChanged_1);
            // 
            // DlgSnapAddyAccount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(419, 96);
            this.Controls.Add(this.TeAccountApiKey);
            this.Controls.Add(this.btnConnectionTest);
            this.Controls.Add(this.btnSaveMapping);
            this.Controls.Add(this.btnDlgClose);
            this.Controls.Add(this.lcAccountApiKey);
            this.Controls.Add(this.lcAcountName);
            this.Controls.Add(this.teAccountName);
            this.IconOptions.Image = global::SnapAddy_API.Properties.Resources.favicon1;
            this.Name = "DlgSnapAddyAccount";
            this.Text = "Benutzerkonten";
            this.Load += new System.EventHandler(this.DlgSnapAddyAccount_Load);
            ((System.ComponentModel.ISupportInitialize)(this.teAccountName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TeAccountApiKey.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
