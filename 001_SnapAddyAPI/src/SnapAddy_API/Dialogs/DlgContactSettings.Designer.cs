namespace SnapAddy_API.Dialogs
{
    partial class DlgContactSettings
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgContactSettings));
            this.lblDocumentField = new DevExpress.XtraEditors.LabelControl();
            this.lblContactType = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.lueContactType = new DevExpress.XtraEditors.LookUpEdit();
            this.lueDocumentField = new DevExpress.XtraEditors.LookUpEdit();
            this.btnClear = new DevExpress.XtraEditors.SimpleButton();
            this.btnCheckNoteMapping = new DevExpress.XtraEditors.SimpleButton();
            this.lbNoteField = new DevExpress.XtraEditors.LabelControl();
            this.lbAutoclickColumns = new DevExpress.XtraEditors.LabelControl();
            this.sbAddColumn = new DevExpress.XtraEditors.SimpleButton();
            this.meNotes = new DevExpress.XtraEditors.MemoEdit();
            this.lbNotes = new DevExpress.XtraEditors.LabelControl();
            this.listBoxPostboxColumns = new DevExpress.XtraEditors.ListBoxControl();
            this.lueNotes = new DevExpress.XtraEditors.LookUpEdit();
            this.lueQuestionary = new DevExpress.XtraEditors.LookUpEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.teDocumentLocation = new DevExpress.XtraEditors.TextEdit();
            this.lcDocumentLocation = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.lueContactType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueDocumentField.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.meNotes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxPostboxColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueNotes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueQuestionary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDocumentLocation.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDocumentField
            // 
            this.lblDocumentField.Location = new System.Drawing.Point(14, 18);
            this.lblDocumentField.Margin = new System.Windows.Forms.Padding(4);
            this.lblDocumentField.Name = "lblDocumentField";
            this.lblDocumentField.Size = new System.Drawing.Size(92, 16);
            this.lblDocumentField.TabIndex = 0;
            this.lblDocumentField.Text = "Dokumentenfeld";
            // 
            // lblContactType
            // 
            this.lblContactType.Location = new System.Drawing.Point(14, 84);
            this.lblContactType.Margin = new System.Windows.Forms.Padding(4);
            this.lblContactType.Name = "lblContactType";
            this.lblContactType.Size = new System.Drawing.Size(58, 16);
            this.lblContactType.TabIndex = 0;
            this.lblContactType.Text = "Kontaktart";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(210, 577);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(106, 28);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(436, 577);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(106, 28);
            this.btnClose.TabIndex = 11;
            this.btnClose.Text = "Schließen";
            this.btnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(323, 577);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(106, 28);
            this.btnSave.TabIndex = 10;
            this.btnSave.Text = "Übernehmen";
            this.btnSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // lueContactType
            // 
            this.lueContactType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lueContactType.Location = new System.Drawing.Point(114, 81);
            this.lueContactType.Margin = new System.Windows.Forms.Padding(4);
            this.lueContactType.Name = "lueContactType";
            this.lueContactType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueContactType.Size = new System.Drawing.Size(428, 26);
            this.lueContactType.TabIndex = 2;
            this.lueContactType.EditValueChanged += new System.EventHandler(this.LueContactType_EditValueChanged);
            // 
            // lueDocumentField
            // 
            this.lueDocumentField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lueDocumentField.Location = new System.Drawing.Point(114, 15);
            this.lueDocumentField.Margin = new System.Windows.Forms.Padding(4);
            this.lueDocumentField.Name = "lueDocumentField";
            this.lueDocumentField.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueDocumentField.Size = new System.Drawing.Size(428, 26);
            this.lueDocumentField.TabIndex = 1;
            this.lueDocumentField.EditValueChanged += new System.EventHandler(this.LueDocumentField_EditValueChanged);
            // 
            // btnClear
            // 
            this.btnClear.ImageOptions.Image = global::SnapAddy_API.Properties.Resources.deleteicon;
            this.btnClear.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.btnClear.ImageOptions.ImageToTextIndent = 8;
            this.btnClear.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnClear.ImageOptions.SvgImage")));
            this.btnClear.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnClear.Location = new System.Drawing.Point(428, 458);
            this.btnClear.Margin = new System.Windows.Forms.Padding(4);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(114, 28);
            this.btnClear.TabIndex = 8;
            this.btnClear.Text = "Entfernen";
            this.btnClear.ToolTip = "Das Bemerkungsfeldformat zurücksetzen";
            this.btnClear.Click += new System.EventHandler(this.BtnClear_Click);
            // 
            // btnCheckNoteMapping
            // 
            this.btnCheckNoteMapping.ImageOptions.Image = global::SnapAddy_API.Properties.Resources.activate16v2icon;
            this.btnCheckNoteMapping.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.btnCheckNoteMapping.ImageOptions.ImageToTextIndent = 8;
            this.btnCheckNoteMapping.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnCheckNoteMapping.ImageOptions.SvgImage")));
            this.btnCheckNoteMapping.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnCheckNoteMapping.Location = new System.Drawing.Point(312, 458);
            this.btnCheckNoteMapping.Margin = new System.Windows.Forms.Padding(4);
            this.btnCheckNoteMapping.Name = "btnCheckNoteMapping";
            this.btnCheckNoteMapping.Size = new System.Drawing.Size(107, 28);
            this.btnCheckNoteMapping.TabIndex = 7;
            this.btnCheckNoteMapping.Text = "Überprüfen";
            this.btnCheckNoteMapping.Click += new System.EventHandler(this.BtnCheckNoteMapping_Click);
            // 
            // lbNoteField
            // 
            this.lbNoteField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lbNoteField.Location = new System.Drawing.Point(312, 185);
            this.lbNoteField.Margin = new System.Windows.Forms.Padding(4);
            this.lbNoteField.Name = "lbNoteField";
            this.lbNoteField.Size = new System.Drawing.Size(41, 16);
            this.lbNoteField.TabIndex = 0;
            this.lbNoteField.Text = "Format";
            // 
            // lbAutoclickColumns
            // 
            this.lbAutoclickColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lbAutoclickColumns.Location = new System.Drawing.Point(14, 185);
            this.lbAutoclickColumns.Margin = new System.Windows.Forms.Padding(4);
            this.lbAutoclickColumns.Name = "lbAutoclickColumns";
            this.lbAutoclickColumns.Size = new System.Drawing.Size(24, 16);
            this.lbAutoclickColumns.TabIndex = 0;
            this.lbAutoclickColumns.Text = "Feld";
            // 
            // sbAddColumn
            // 
            this.sbAddColumn.ImageOptions.Image = global::SnapAddy_API.Properties.Resources.ArrowRight;
            this.sbAddColumn.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.TopCenter;
            this.sbAddColumn.ImageOptions.ImageToTextIndent = 0;
            this.sbAddColumn.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("sbAddColumn.ImageOptions.SvgImage")));
            this.sbAddColumn.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.sbAddColumn.Location = new System.Drawing.Point(252, 209);
            this.sbAddColumn.Margin = new System.Windows.Forms.Padding(4);
            this.sbAddColumn.Name = "sbAddColumn";
            this.sbAddColumn.Size = new System.Drawing.Size(52, 28);
            this.sbAddColumn.TabIndex = 5;
            this.sbAddColumn.Click += new System.EventHandler(this.SbAddColumn_Click);
            // 
            // meNotes
            // 
            this.meNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.meNotes.Location = new System.Drawing.Point(312, 209);
            this.meNotes.Margin = new System.Windows.Forms.Padding(4);
            this.meNotes.Name = "meNotes";
            this.meNotes.Size = new System.Drawing.Size(231, 241);
            this.meNotes.TabIndex = 6;
            // 
            // lbNotes
            // 
            this.lbNotes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lbNotes.Location = new System.Drawing.Point(14, 148);
            this.lbNotes.Margin = new System.Windows.Forms.Padding(4);
            this.lbNotes.Name = "lbNotes";
            this.lbNotes.Size = new System.Drawing.Size(91, 16);
            this.lbNotes.TabIndex = 0;
            this.lbNotes.Text = "Bemerkungsfeld";
            // 
            // listBoxPostboxColumns
            // 
            this.listBoxPostboxColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxPostboxColumns.Location = new System.Drawing.Point(14, 209);
            this.listBoxPostboxColumns.Margin = new System.Windows.Forms.Padding(4);
            this.listBoxPostboxColumns.Name = "listBoxPostboxColumns";
            this.listBoxPostboxColumns.Size = new System.Drawing.Size(231, 361);
            this.listBoxPostboxColumns.TabIndex = 4;
            this.listBoxPostboxColumns.DoubleClick += new System.EventHandler(this.ListBoxPostboxColumns_DoubleClick);
            // 
            // lueNotes
            // 
            this.lueNotes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lueNotes.Location = new System.Drawing.Point(114, 145);
            this.lueNotes.Margin = new System.Windows.Forms.Padding(4);
            this.lueNotes.Name = "lueNotes";
            this.lueNotes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueNotes.Size = new System.Drawing.Size(428, 26);
            this.lueNotes.TabIndex = 3;
            this.lueNotes.EditValueChanged += new System.EventHandler(this.LueNotes_EditValueChanged);
            // 
            // lueQuestionary
            // 
            this.lueQuestionary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lueQuestionary.Location = new System.Drawing.Point(114, 113);
            this.lueQuestionary.Margin = new System.Windows.Forms.Padding(4);
            this.lueQuestionary.Name = "lueQuestionary";
            this.lueQuestionary.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueQuestionary.Size = new System.Drawing.Size(428, 26);
            this.lueQuestionary.TabIndex = 13;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(14, 116);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(84, 16);
            this.labelControl1.TabIndex = 12;
            this.labelControl1.Text = "Fragebogen ID";
            // 
            // teDocumentLocation
            // 
            this.teDocumentLocation.Enabled = false;
            this.teDocumentLocation.Location = new System.Drawing.Point(114, 48);
            this.teDocumentLocation.Name = "teDocumentLocation";
            this.teDocumentLocation.Size = new System.Drawing.Size(428, 26);
            this.teDocumentLocation.TabIndex = 14;
            this.teDocumentLocation.ToolTip = "Der Pfad muss gesetzt werden, wenn in der DMS-Einstellung die Dokumente am Ursprungsort belassen werden sollen.";
            this.teDocumentLocation.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
            this.teDocumentLocation.EditValueChanged += new System.EventHandler(this.TeDocumentLocation_EditValueChanged);
            // 
            // lcDocumentLocation
            // 
            this.lcDocumentLocation.Location = new System.Drawing.Point(14, 53);
            this.lcDocumentLocation.Margin = new System.Windows.Forms.Padding(4);
            this.lcDocumentLocation.Name = "lcDocumentLocation";
            this.lcDocumentLocation.Size = new System.Drawing.Size(25, 16);
            this.lcDocumentLocation.TabIndex = 15;
            this.lcDocumentLocation.Text = "Pfad";
            // 
            // DlgContactSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(556, 620);
            this.Controls.Add(this.lcDocumentLocation);
            this.Controls.Add(this.teDocumentLocation);
            this.Controls.Add(this.lueQuestionary);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.lueNotes);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnCheckNoteMapping);
            this.Controls.Add(this.lbNoteField);
            this.Controls.Add(this.lbAutoclickColumns);
            this.Controls.Add(this.sbAddColumn);
            this.Controls.Add(this.meNotes);
            this.Controls.Add(this.lbNotes);
            this.Controls.Add(this.listBoxPostboxColumns);
            this.Controls.Add(this.lueDocumentField);
            this.Controls.Add(this.lueContactType);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblContactType);
            this.Controls.Add(this.lblDocumentField);
            this.IconOptions.Image = global::SnapAddy_API.Properties.Resources.favicon1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgContactSettings";
            this.Text = "Kontakte";
            this.Load += new System.EventHandler(this.DlgContactSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lueContactType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueDocumentField.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.meNotes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxPostboxColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueNotes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueQuestionary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDocumentLocation.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DevExpress.XtraEditors.LabelControl lblDocumentField;
        private DevExpress.XtraEditors.LabelControl lblContactType;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.LookUpEdit lueContactType;
        private DevExpress.XtraEditors.LookUpEdit lueDocumentField;
        private DevExpress.XtraEditors.SimpleButton btnClear;
        private DevExpress.XtraEditors.SimpleButton btnCheckNoteMapping;
        private DevExpress.XtraEditors.LabelControl lbNoteField;
        private DevExpress.XtraEditors.LabelControl lbAutoclickColumns;
        private DevExpress.XtraEditors.SimpleButton sbAddColumn;
        private DevExpress.XtraEditors.MemoEdit meNotes;
        private DevExpress.XtraEditors.LabelControl lbNotes;
        private DevExpress.XtraEditors.ListBoxControl listBoxPostboxColumns;
        private DevExpress.XtraEditors.LookUpEdit lueNotes;
        private DevExpress.XtraEditors.LookUpEdit lueQuestionary;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit teDocumentLocation;
        private DevExpress.XtraEditors.LabelControl lcDocumentLocation;
    }
}
