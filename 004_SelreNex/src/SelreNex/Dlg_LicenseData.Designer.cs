namespace SelreNex
{
  partial class Dlg_LicenseData
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dlg_LicenseData));
            this.labelHeader = new DevExpress.XtraEditors.LabelControl();
            this.txtLicenseOwner = new DevExpress.XtraEditors.LabelControl();
            this.txtLicenseCode = new DevExpress.XtraEditors.LabelControl();
            this.txtCurrentLicData = new DevExpress.XtraEditors.LabelControl();
            this.txtProduktinfo = new DevExpress.XtraEditors.LabelControl();
            this.labelLicenseOwner = new DevExpress.XtraEditors.LabelControl();
            this.labelLicenseCode = new DevExpress.XtraEditors.LabelControl();
            this.btnDeleteLicense = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelLicenseOwnerEdit = new DevExpress.XtraEditors.LabelControl();
            this.labelLicenseNoEdit = new DevExpress.XtraEditors.LabelControl();
            this.editLicenseOwner = new DevExpress.XtraEditors.TextEdit();
            this.editLicenseNo = new DevExpress.XtraEditors.MemoEdit();
            this.labelDauer = new DevExpress.XtraEditors.LabelControl();
            this.txtDauer = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.pictureEdit2 = new DevExpress.XtraEditors.PictureEdit();
            this.linkRenraNex = new DevExpress.XtraEditors.HyperlinkLabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.editLicenseOwner.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editLicenseNo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelHeader.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeader.Appearance.Options.UseFont = true;
            this.labelHeader.Location = new System.Drawing.Point(257, 25);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(138, 16);
            this.labelHeader.TabIndex = 2;
            this.labelHeader.Text = "Lizenz-Informationen";
            // 
            // txtLicenseOwner
            // 
            this.txtLicenseOwner.Location = new System.Drawing.Point(88, 99);
            this.txtLicenseOwner.Name = "txtLicenseOwner";
            this.txtLicenseOwner.Size = new System.Drawing.Size(83, 13);
            this.txtLicenseOwner.TabIndex = 3;
            this.txtLicenseOwner.Text = "<LicenseOwner>";
            // 
            // txtLicenseCode
            // 
            this.txtLicenseCode.Location = new System.Drawing.Point(88, 137);
            this.txtLicenseCode.Name = "txtLicenseCode";
            this.txtLicenseCode.Size = new System.Drawing.Size(76, 13);
            this.txtLicenseCode.TabIndex = 4;
            this.txtLicenseCode.Text = "<LicenseCode>";
            this.txtLicenseCode.Visible = false;
            // 
            // txtCurrentLicData
            // 
            this.txtCurrentLicData.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCurrentLicData.Appearance.Options.UseFont = true;
            this.txtCurrentLicData.Location = new System.Drawing.Point(12, 77);
            this.txtCurrentLicData.Name = "txtCurrentLicData";
            this.txtCurrentLicData.Size = new System.Drawing.Size(55, 13);
            this.txtCurrentLicData.TabIndex = 5;
            this.txtCurrentLicData.Text = "<Status>";
            // 
            // txtProduktinfo
            // 
            this.txtProduktinfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtProduktinfo.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProduktinfo.Appearance.Options.UseFont = true;
            this.txtProduktinfo.Appearance.Options.UseTextOptions = true;
            this.txtProduktinfo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtProduktinfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.txtProduktinfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.txtProduktinfo.Location = new System.Drawing.Point(183, 44);
            this.txtProduktinfo.Name = "txtProduktinfo";
            this.txtProduktinfo.Size = new System.Drawing.Size(286, 19);
            this.txtProduktinfo.TabIndex = 6;
            this.txtProduktinfo.Text = "TALMETO Toolbox <Version>";
            // 
            // labelLicenseOwner
            // 
            this.labelLicenseOwner.Location = new System.Drawing.Point(13, 99);
            this.labelLicenseOwner.Name = "labelLicenseOwner";
            this.labelLicenseOwner.Size = new System.Drawing.Size(69, 13);
            this.labelLicenseOwner.TabIndex = 7;
            this.labelLicenseOwner.Text = "Lizenzinhaber:";
            // 
            // labelLicenseCode
            // 
            this.labelLicenseCode.Location = new System.Drawing.Point(13, 137);
            this.labelLicenseCode.Name = "labelLicenseCode";
            this.labelLicenseCode.Size = new System.Drawing.Size(71, 13);
            this.labelLicenseCode.TabIndex = 8;
            this.labelLicenseCode.Text = "Lizenznummer:";
            this.labelLicenseCode.Visible = false;
            // 
            // btnDeleteLicense
            // 
            this.btnDeleteLicense.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteLicense.ImageOptions.Image")));
            this.btnDeleteLicense.Location = new System.Drawing.Point(257, 173);
            this.btnDeleteLicense.Name = "btnDeleteLicense";
            this.btnDeleteLicense.Size = new System.Drawing.Size(138, 23);
            this.btnDeleteLicense.TabIndex = 9;
            this.btnDeleteLicense.Text = "Lizenz entfernen";
            this.btnDeleteLicense.Click += new System.EventHandler(this.DlgLicDataDelete);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(12, 220);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(130, 13);
            this.labelControl1.TabIndex = 10;
            this.labelControl1.Text = "neue Lizenz aktivieren:";
            // 
            // labelLicenseOwnerEdit
            // 
            this.labelLicenseOwnerEdit.Location = new System.Drawing.Point(12, 239);
            this.labelLicenseOwnerEdit.Name = "labelLicenseOwnerEdit";
            this.labelLicenseOwnerEdit.Size = new System.Drawing.Size(69, 13);
            this.labelLicenseOwnerEdit.TabIndex = 11;
            this.labelLicenseOwnerEdit.Text = "Lizenzinhaber:";
            // 
            // labelLicenseNoEdit
            // 
            this.labelLicenseNoEdit.Location = new System.Drawing.Point(12, 258);
            this.labelLicenseNoEdit.Name = "labelLicenseNoEdit";
            this.labelLicenseNoEdit.Size = new System.Drawing.Size(71, 13);
            this.labelLicenseNoEdit.TabIndex = 12;
            this.labelLicenseNoEdit.Text = "Lizenznummer:";
            // 
            // editLicenseOwner
            // 
            this.editLicenseOwner.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.editLicenseOwner.Location = new System.Drawing.Point(107, 235);
            this.editLicenseOwner.Name = "editLicenseOwner";
            this.editLicenseOwner.Size = new System.Drawing.Size(533, 22);
            this.editLicenseOwner.TabIndex = 13;
            // 
            // editLicenseNo
            // 
            this.editLicenseNo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.editLicenseNo.Location = new System.Drawing.Point(107, 258);
            this.editLicenseNo.Name = "editLicenseNo";
            this.editLicenseNo.Size = new System.Drawing.Size(533, 53);
            this.editLicenseNo.TabIndex = 14;
            // 
            // labelDauer
            // 
            this.labelDauer.Location = new System.Drawing.Point(13, 118);
            this.labelDauer.Name = "labelDauer";
            this.labelDauer.Size = new System.Drawing.Size(46, 13);
            this.labelDauer.TabIndex = 15;
            this.labelDauer.Text = "gültig bis:";
            // 
            // txtDauer
            // 
            this.txtDauer.Location = new System.Drawing.Point(88, 118);
            this.txtDauer.Name = "txtDauer";
            this.txtDauer.Size = new System.Drawing.Size(58, 13);
            this.txtDauer.TabIndex = 16;
            this.txtDauer.Text = "<gültig bis>";
            // 
            // simpleButton1
            // 
            this.simpleButton1.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton1.ImageOptions.Image")));
            this.simpleButton1.Location = new System.Drawing.Point(257, 323);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(138, 23);
            this.simpleButton1.TabIndex = 17;
            this.simpleButton1.Text = "Lizenz aktivieren";
            this.simpleButton1.Click += new System.EventHandler(this.DlgLicDataActivate);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(565, 345);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 18;
            this.btnClose.Text = "Schließen";
            this.btnClose.Click += new System.EventHandler(this.DlgLicDataClose);
            // 
            // pictureEdit2
            // 
            this.pictureEdit2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureEdit2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureEdit2.EditValue = global::SelreNex.Properties.Resources.Logo_Talmeto_hoch1;
            this.pictureEdit2.Location = new System.Drawing.Point(414, 10);
            this.pictureEdit2.Name = "pictureEdit2";
            this.pictureEdit2.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            this.pictureEdit2.Properties.SvgImageSize = new System.Drawing.Size(100, 0);
            this.pictureEdit2.Size = new System.Drawing.Size(230, 131);
            this.pictureEdit2.TabIndex = 71;
            this.pictureEdit2.Click += new System.EventHandler(this.openWebRenranex);
            // 
            // linkRenraNex
            // 
            this.linkRenraNex.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkRenraNex.Location = new System.Drawing.Point(472, 147);
            this.linkRenraNex.Name = "linkRenraNex";
            this.linkRenraNex.Size = new System.Drawing.Size(72, 13);
            this.linkRenraNex.TabIndex = 73;
            this.linkRenraNex.Text = "www.vendor.example";
            this.linkRenraNex.Click += new System.EventHandler(this.openWebRenranex);
            // 
            // Dlg_LicenseData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(652, 380);
            this.Controls.Add(this.linkRenraNex);
            this.Controls.Add(this.pictureEdit2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.txtDauer);
            this.Controls.Add(this.labelDauer);
            this.Controls.Add(this.editLicenseNo);
            this.Controls.Add(this.editLicenseOwner);
            this.Controls.Add(this.labelLicenseNoEdit);
            this.Controls.Add(this.labelLicenseOwnerEdit);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnDeleteLicense);
            this.Controls.Add(this.labelLicenseCode);
            this.Controls.Add(this.labelLicenseOwner);
            this.Controls.Add(this.txtProduktinfo);
            this.Controls.Add(this.txtCurrentLicData);
            this.Controls.Add(this.txtLicenseCode);
            this.Controls.Add(this.txtLicenseOwner);
            this.Controls.Add(this.labelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("Dlg_LicenseData.IconOptions.Icon")));
            this.IconOptions.Image = global::SelreNex.Properties.Resources.Talmeto_white;
            this.MaximizeBox = false;
            this.Name = "Dlg_LicenseData";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Lizenz-Aktivierung";
            this.Load += new System.EventHandler(this.DlgLicDataLoad);
            ((System.ComponentModel.ISupportInitialize)(this.editLicenseOwner.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editLicenseNo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit2.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private DevExpress.XtraEditors.LabelControl labelHeader;
          private DevExpress.XtraEditors.LabelControl txtLicenseOwner;
          private DevExpress.XtraEditors.LabelControl txtLicenseCode;
          private DevExpress.XtraEditors.LabelControl txtCurrentLicData;
    private DevExpress.XtraEditors.LabelControl txtProduktinfo;
    private DevExpress.XtraEditors.LabelControl labelLicenseOwner;
    private DevExpress.XtraEditors.LabelControl labelLicenseCode;
    private DevExpress.XtraEditors.SimpleButton btnDeleteLicense;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.LabelControl labelLicenseOwnerEdit;
    private DevExpress.XtraEditors.LabelControl labelLicenseNoEdit;
    private DevExpress.XtraEditors.TextEdit editLicenseOwner;
    private DevExpress.XtraEditors.MemoEdit editLicenseNo;
    private DevExpress.XtraEditors.LabelControl labelDauer;
    private DevExpress.XtraEditors.LabelControl txtDauer;
    private DevExpress.XtraEditors.SimpleButton simpleButton1;
    private DevExpress.XtraEditors.SimpleButton btnClose;
    private DevExpress.XtraEditors.PictureEdit pictureEdit2;
    private DevExpress.XtraEditors.HyperlinkLabelControl linkRenraNex;
  }
}
