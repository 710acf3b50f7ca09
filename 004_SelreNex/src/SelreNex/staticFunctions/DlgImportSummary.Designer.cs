using SelreNex.Properties;

namespace SelreNex.staticFunctions
{
    partial class DlgImportSummary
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

        #region Windows-Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgImportSummary));
            this.lblService = new DevExpress.XtraEditors.LabelControl();
            this.lblAnzahl = new DevExpress.XtraEditors.LabelControl();
            this.lblAuswahl = new DevExpress.XtraEditors.LabelControl();
            this.txtAll = new DevExpress.XtraEditors.TextEdit();
            this.txtNew = new DevExpress.XtraEditors.TextEdit();
            this.txtFound = new DevExpress.XtraEditors.TextEdit();
            this.txtNo = new DevExpress.XtraEditors.TextEdit();
            this.txtSperr = new DevExpress.XtraEditors.TextEdit();
            this.txtBlack = new DevExpress.XtraEditors.TextEdit();
            this.lblAll = new DevExpress.XtraEditors.LabelControl();
            this.lblNew = new DevExpress.XtraEditors.LabelControl();
            this.lblfound = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.ceAll = new DevExpress.XtraEditors.CheckEdit();
            this.ceNew = new DevExpress.XtraEditors.CheckEdit();
            this.ceFound = new DevExpress.XtraEditors.CheckEdit();
            this.chkNo = new DevExpress.XtraEditors.CheckEdit();
            this.chkSperr = new DevExpress.XtraEditors.CheckEdit();
            this.chkBlack = new DevExpress.XtraEditors.CheckEdit();
            this.btnQuery = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.separatorControl1 = new DevExpress.XtraEditors.SeparatorControl();
            this.separatorControl2 = new DevExpress.XtraEditors.SeparatorControl();
            this.ceDouble = new DevExpress.XtraEditors.CheckEdit();
            this.lblDouble = new DevExpress.XtraEditors.LabelControl();
            this.txtDouble = new DevExpress.XtraEditors.TextEdit();
            this.ceOtherFail = new DevExpress.XtraEditors.CheckEdit();
            this.lblOtherFail = new DevExpress.XtraEditors.LabelControl();
            this.txtOther = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNew.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFound.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSperr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceNew.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceFound.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkNo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSperr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceDouble.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDouble.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOtherFail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOther.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblService
            // 
            this.lblService.Appearance.Options.UseTextOptions = true;
            this.lblService.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblService.Location = new System.Drawing.Point(12, 12);
            this.lblService.Name = "lblService";
            this.lblService.Size = new System.Drawing.Size(565, 13);
            this.lblService.TabIndex = 0;
            this.lblService.Text = "Nach dem Herunterladen aus service, wurden folgende Anmeldungen automatisch angen" +
    "ommen und Adressen erstellt";
            // 
            // lblAnzahl
            // 
            this.lblAnzahl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAnzahl.Appearance.Options.UseFont = true;
            this.lblAnzahl.Location = new System.Drawing.Point(13, 60);
            this.lblAnzahl.Name = "lblAnzahl";
            this.lblAnzahl.Size = new System.Drawing.Size(38, 13);
            this.lblAnzahl.TabIndex = 1;
            this.lblAnzahl.Text = "Anzahl";
            // 
            // lblAuswahl
            // 
            this.lblAuswahl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAuswahl.Appearance.Options.UseFont = true;
            this.lblAuswahl.Location = new System.Drawing.Point(351, 63);
            this.lblAuswahl.Name = "lblAuswahl";
            this.lblAuswahl.Size = new System.Drawing.Size(47, 13);
            this.lblAuswahl.TabIndex = 2;
            this.lblAuswahl.Text = "Auswahl";
            // 
            // txtAll
            // 
            this.txtAll.Enabled = false;
            this.txtAll.Location = new System.Drawing.Point(13, 79);
            this.txtAll.Name = "txtAll";
            this.txtAll.Properties.Appearance.Options.UseTextOptions = true;
            this.txtAll.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtAll.Properties.ReadOnly = true;
            this.txtAll.Size = new System.Drawing.Size(100, 22);
            this.txtAll.TabIndex = 0;
            // 
            // txtNew
            // 
            this.txtNew.Enabled = false;
            this.txtNew.Location = new System.Drawing.Point(13, 105);
            this.txtNew.Name = "txtNew";
            this.txtNew.Properties.Appearance.Options.UseTextOptions = true;
            this.txtNew.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtNew.Properties.ReadOnly = true;
            this.txtNew.Size = new System.Drawing.Size(100, 22);
            this.txtNew.TabIndex = 0;
            // 
            // txtFound
            // 
            this.txtFound.Enabled = false;
            this.txtFound.Location = new System.Drawing.Point(13, 131);
            this.txtFound.Name = "txtFound";
            this.txtFound.Properties.Appearance.Options.UseTextOptions = true;
            this.txtFound.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtFound.Properties.ReadOnly = true;
            this.txtFound.Size = new System.Drawing.Size(100, 22);
            this.txtFound.TabIndex = 0;
            // 
            // txtNo
            // 
            this.txtNo.Enabled = false;
            this.txtNo.Location = new System.Drawing.Point(13, 157);
            this.txtNo.Name = "txtNo";
            this.txtNo.Properties.Appearance.Options.UseTextOptions = true;
            this.txtNo.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtNo.Properties.ReadOnly = true;
            this.txtNo.Size = new System.Drawing.Size(100, 22);
            this.txtNo.TabIndex = 0;
            this.txtNo.Visible = false;
            // 
            // txtSperr
            // 
            this.txtSperr.Enabled = false;
            this.txtSperr.Location = new System.Drawing.Point(13, 183);
            this.txtSperr.Name = "txtSperr";
            this.txtSperr.Properties.Appearance.Options.UseTextOptions = true;
            this.txtSperr.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtSperr.Properties.ReadOnly = true;
            this.txtSperr.Size = new System.Drawing.Size(100, 22);
            this.txtSperr.TabIndex = 0;
            this.txtSperr.Visible = false;
            // 
            // txtBlack
            // 
            this.txtBlack.Enabled = false;
            this.txtBlack.Location = new System.Drawing.Point(13, 209);
            this.txtBlack.Name = "txtBlack";
            this.txtBlack.Properties.Appearance.Options.UseTextOptions = true;
            this.txtBlack.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtBlack.Properties.ReadOnly = true;
            this.txtBlack.Size = new System.Drawing.Size(100, 22);
            this.txtBlack.TabIndex = 0;
            this.txtBlack.Visible = false;
            // 
            // lblAll
            // 
            this.lblAll.Location = new System.Drawing.Point(127, 82);
            this.lblAll.Name = "lblAll";
            this.lblAll.Size = new System.Drawing.Size(65, 13);
            this.lblAll.TabIndex = 9;
            this.lblAll.Text = "Alle Adressen";
            // 
            // lblNew
            // 
            this.lblNew.Location = new System.Drawing.Point(127, 108);
            this.lblNew.Name = "lblNew";
            this.lblNew.Size = new System.Drawing.Size(67, 13);
            this.lblNew.TabIndex = 10;
            this.lblNew.Text = "Neue Adresse";
            // 
            // lblfound
            // 
            this.lblfound.Location = new System.Drawing.Point(127, 134);
            this.lblfound.Name = "lblfound";
            this.lblfound.Size = new System.Drawing.Size(101, 13);
            this.lblfound.TabIndex = 11;
            this.lblfound.Text = "Gefundene Adressen";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(127, 160);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(100, 13);
            this.labelControl4.TabIndex = 12;
            this.labelControl4.Text = "Keine E-Mail-Adresse";
            this.labelControl4.Visible = false;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(127, 186);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(97, 13);
            this.labelControl5.TabIndex = 13;
            this.labelControl5.Text = "E-Mail-Sperrvermerk";
            this.labelControl5.Visible = false;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(127, 212);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(144, 13);
            this.labelControl6.TabIndex = 14;
            this.labelControl6.Text = "Datensatz mit Blacklist-Eintrag";
            this.labelControl6.Visible = false;
            // 
            // ceAll
            // 
            this.ceAll.Location = new System.Drawing.Point(348, 79);
            this.ceAll.Name = "ceAll";
            this.ceAll.Properties.Caption = "checkEdit1";
            this.ceAll.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ceAll.Size = new System.Drawing.Size(22, 20);
            this.ceAll.TabIndex = 1;
            // 
            // ceNew
            // 
            this.ceNew.Location = new System.Drawing.Point(348, 105);
            this.ceNew.Name = "ceNew";
            this.ceNew.Properties.Caption = "checkEdit2";
            this.ceNew.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ceNew.Size = new System.Drawing.Size(22, 20);
            this.ceNew.TabIndex = 2;
            // 
            // ceFound
            // 
            this.ceFound.Location = new System.Drawing.Point(348, 131);
            this.ceFound.Name = "ceFound";
            this.ceFound.Properties.Caption = "checkEdit3";
            this.ceFound.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ceFound.Size = new System.Drawing.Size(22, 20);
            this.ceFound.TabIndex = 17;
            // 
            // chkNo
            // 
            this.chkNo.Location = new System.Drawing.Point(348, 157);
            this.chkNo.Name = "chkNo";
            this.chkNo.Properties.Caption = "checkEdit4";
            this.chkNo.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.chkNo.Size = new System.Drawing.Size(22, 20);
            this.chkNo.TabIndex = 18;
            this.chkNo.Visible = false;
            // 
            // chkSperr
            // 
            this.chkSperr.Location = new System.Drawing.Point(348, 183);
            this.chkSperr.Name = "chkSperr";
            this.chkSperr.Properties.Caption = "checkEdit5";
            this.chkSperr.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.chkSperr.Size = new System.Drawing.Size(22, 20);
            this.chkSperr.TabIndex = 19;
            this.chkSperr.Visible = false;
            // 
            // chkBlack
            // 
            this.chkBlack.Location = new System.Drawing.Point(348, 209);
            this.chkBlack.Name = "chkBlack";
            this.chkBlack.Properties.Caption = "";
            this.chkBlack.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.chkBlack.Size = new System.Drawing.Size(22, 20);
            this.chkBlack.TabIndex = 20;
            this.chkBlack.Visible = false;
            // 
            // btnQuery
            // 
            this.btnQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnQuery.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnQuery.ImageOptions.Image")));
            this.btnQuery.Location = new System.Drawing.Point(196, 204);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(109, 23);
            this.btnQuery.TabIndex = 21;
            this.btnQuery.Text = "Recherchieren";
            this.btnQuery.Click += new System.EventHandler(this.QueryGo);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(311, 204);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(87, 23);
            this.btnClose.TabIndex = 22;
            this.btnClose.Text = "Beenden";
            this.btnClose.Click += new System.EventHandler(this.Close);
            // 
            // separatorControl1
            // 
            this.separatorControl1.LineAlignment = DevExpress.XtraEditors.Alignment.Center;
            this.separatorControl1.Location = new System.Drawing.Point(57, 56);
            this.separatorControl1.Name = "separatorControl1";
            this.separatorControl1.Size = new System.Drawing.Size(240, 20);
            this.separatorControl1.TabIndex = 23;
            // 
            // separatorControl2
            // 
            this.separatorControl2.LineAlignment = DevExpress.XtraEditors.Alignment.Center;
            this.separatorControl2.Location = new System.Drawing.Point(404, 60);
            this.separatorControl2.Name = "separatorControl2";
            this.separatorControl2.Size = new System.Drawing.Size(41, 20);
            this.separatorControl2.TabIndex = 24;
            // 
            // ceDouble
            // 
            this.ceDouble.Location = new System.Drawing.Point(348, 235);
            this.ceDouble.Name = "ceDouble";
            this.ceDouble.Properties.Caption = "";
            this.ceDouble.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ceDouble.Size = new System.Drawing.Size(22, 20);
            this.ceDouble.TabIndex = 27;
            this.ceDouble.Visible = false;
            // 
            // lblDouble
            // 
            this.lblDouble.Location = new System.Drawing.Point(127, 238);
            this.lblDouble.Name = "lblDouble";
            this.lblDouble.Size = new System.Drawing.Size(201, 13);
            this.lblDouble.TabIndex = 26;
            this.lblDouble.Text = "Bereits in der angegebenen Liste existend";
            this.lblDouble.Visible = false;
            // 
            // txtDouble
            // 
            this.txtDouble.Enabled = false;
            this.txtDouble.Location = new System.Drawing.Point(13, 235);
            this.txtDouble.Name = "txtDouble";
            this.txtDouble.Properties.Appearance.Options.UseTextOptions = true;
            this.txtDouble.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtDouble.Properties.ReadOnly = true;
            this.txtDouble.Size = new System.Drawing.Size(100, 22);
            this.txtDouble.TabIndex = 0;
            this.txtDouble.Visible = false;
            // 
            // ceOtherFail
            // 
            this.ceOtherFail.Location = new System.Drawing.Point(348, 261);
            this.ceOtherFail.Name = "ceOtherFail";
            this.ceOtherFail.Properties.Caption = "";
            this.ceOtherFail.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ceOtherFail.Size = new System.Drawing.Size(22, 20);
            this.ceOtherFail.TabIndex = 30;
            this.ceOtherFail.Visible = false;
            // 
            // lblOtherFail
            // 
            this.lblOtherFail.Location = new System.Drawing.Point(127, 264);
            this.lblOtherFail.Name = "lblOtherFail";
            this.lblOtherFail.Size = new System.Drawing.Size(71, 13);
            this.lblOtherFail.TabIndex = 29;
            this.lblOtherFail.Text = "Anderer Grund";
            this.lblOtherFail.Visible = false;
            // 
            // txtOther
            // 
            this.txtOther.Enabled = false;
            this.txtOther.Location = new System.Drawing.Point(13, 261);
            this.txtOther.Name = "txtOther";
            this.txtOther.Properties.Appearance.Options.UseTextOptions = true;
            this.txtOther.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtOther.Properties.ReadOnly = true;
            this.txtOther.Size = new System.Drawing.Size(100, 22);
            this.txtOther.TabIndex = 28;
            this.txtOther.Visible = false;
            // 
            // DlgImportSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 239);
            this.Controls.Add(this.ceOtherFail);
            this.Controls.Add(this.lblOtherFail);
            this.Controls.Add(this.txtOther);
            this.Controls.Add(this.ceDouble);
            this.Controls.Add(this.lblDouble);
            this.Controls.Add(this.txtDouble);
            this.Controls.Add(this.separatorControl2);
            this.Controls.Add(this.separatorControl1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnQuery);
            this.Controls.Add(this.chkBlack);
            this.Controls.Add(this.chkSperr);
            this.Controls.Add(this.chkNo);
            this.Controls.Add(this.ceFound);
            this.Controls.Add(this.ceNew);
            this.Controls.Add(this.ceAll);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.lblfound);
            this.Controls.Add(this.lblNew);
            this.Controls.Add(this.lblAll);
            this.Controls.Add(this.txtBlack);
            this.Controls.Add(this.txtSperr);
            this.Controls.Add(this.txtNo);
            this.Controls.Add(this.txtFound);
            this.Controls.Add(this.txtNew);
            this.Controls.Add(this.txtAll);
            this.Controls.Add(this.lblAuswahl);
            this.Controls.Add(this.lblAnzahl);
            this.Controls.Add(this.lblService);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("DlgImportSummary.IconOptions.Icon")));
            this.IconOptions.Image = global::SelreNex.Properties.Resources.Talmeto_white;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgImportSummary";
            this.Text = "Visitreportsimport : Information";
            ((System.ComponentModel.ISupportInitialize)(this.txtAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNew.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFound.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSperr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceNew.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceFound.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkNo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSperr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceDouble.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDouble.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOtherFail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOther.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl lblService;
        private DevExpress.XtraEditors.LabelControl lblAnzahl;
        private DevExpress.XtraEditors.LabelControl lblAuswahl;
        private DevExpress.XtraEditors.TextEdit txtAll;
        private DevExpress.XtraEditors.TextEdit txtNew;
        private DevExpress.XtraEditors.TextEdit txtFound;
        private DevExpress.XtraEditors.TextEdit txtNo;
        private DevExpress.XtraEditors.TextEdit txtSperr;
        private DevExpress.XtraEditors.TextEdit txtBlack;
        private DevExpress.XtraEditors.LabelControl lblAll;
        private DevExpress.XtraEditors.LabelControl lblNew;
        private DevExpress.XtraEditors.LabelControl lblfound;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.CheckEdit ceAll;
        private DevExpress.XtraEditors.CheckEdit ceNew;
        private DevExpress.XtraEditors.CheckEdit ceFound;
        private DevExpress.XtraEditors.CheckEdit chkNo;
        private DevExpress.XtraEditors.CheckEdit chkSperr;
        private DevExpress.XtraEditors.CheckEdit chkBlack;
        private DevExpress.XtraEditors.SimpleButton btnQuery;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SeparatorControl separatorControl1;
        private DevExpress.XtraEditors.SeparatorControl separatorControl2;
        private DevExpress.XtraEditors.CheckEdit ceDouble;
        private DevExpress.XtraEditors.LabelControl lblDouble;
        private DevExpress.XtraEditors.TextEdit txtDouble;
        private DevExpress.XtraEditors.CheckEdit ceOtherFail;
        private DevExpress.XtraEditors.LabelControl lblOtherFail;
        private DevExpress.XtraEditors.TextEdit txtOther;
    }
}
