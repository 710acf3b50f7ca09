/*
 * Collects the migration options and passes them to DlgMigrateCobraWDStatus, which Start shows
 * modally. This dialog stays open afterwards, so several runs can follow. On load it fills the
 * document-field combo from the windream interface's table configurations and enables Start only
 * when at least one exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SelreNex
{
    /// <summary>
    /// Options of the cobra -> windream migration: the document field (a table configuration of the
    /// windream interface, "Table.Field" in user-level names) and the run options. Start opens
    /// DlgMigrateCobraWDStatus, which does the migration.
    /// </summary>
    public class DlgMigrateCobraWD : XtraForm
    {
        /// <summary>
        /// Created together with the form. Load reads its configexists flag and table
        /// configurations.
        /// </summary>
        private readonly CL_windreamInterface cobraWD = new CL_windreamInterface();
        private LabelControl labelHeader;
        private LabelControl labelField;
        private ComboBoxEdit cmbDocField;
        private LabelControl labelOptions;
        private ComboBoxEdit comboMigDocs;
        private CheckEdit chkIgnorePath;
        private CheckEdit chkKeepDocLinks;
        private CheckEdit chkLogFile;
        private CheckEdit checkLimitFiles;
        private TextEdit txtNumberDocsLimit;
        private SimpleButton btnStart;
        private SimpleButton btnOK;

        public DlgMigrateCobraWD() => this.InitializeComponent();

        private void DlgMigrateCobraWDLoad(object sender, EventArgs e)
        {
            this.Text = Properties.Resources.CL_ProductName + " - cobra -> windream";
            // Without a valid windream configuration there is nothing to choose; the interface has
            // already shown why.
            if (this.cobraWD.configexists)
                this.cmbDocField.Properties.Items.AddRange(this.cobraWD.getTableConfigs());
            if (this.cmbDocField.Properties.Items.Count > 0)
                this.cmbDocField.SelectedIndex = 0;
            this.btnStart.Enabled = this.cmbDocField.Properties.Items.Count > 0;
        }

        private void StartMigration(object sender, EventArgs e)
        {
            // Stays 0 when the limit box is unchecked or the text does not parse.
            var limit = 0;
            // The mask shows group separators ("1.000"), so the text is read in the current culture.
            if (this.checkLimitFiles.Checked)
                int.TryParse(this.txtNumberDocsLimit.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out limit);
            // Index 0 is the "delete at source" entry.
            var deleteAfterCopy = this.comboMigDocs.SelectedIndex == 0;
            // A single combo choice drives two arguments. Index 0 passes keep false and delete
            // true. Any other index, including the preselected entry, passes keep true and delete
            // false.
            var dlg = new DlgMigrateCobraWDStatus(this.cmbDocField.Text, this.chkIgnorePath.Checked, !deleteAfterCopy,
                this.chkLogFile.Checked, deleteAfterCopy, this.chkKeepDocLinks.Checked, limit);
            dlg.ShowDialog();
        }

        private void CloseDlg(object sender, EventArgs e)
        {
            // Always reports OK, whether or not a migration ran. btnOK is also the CancelButton,
            // so Escape ends here too.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelHeader = new LabelControl();
            this.labelField = new LabelControl();
            this.cmbDocField = new ComboBoxEdit();
            this.labelOptions = new LabelControl();
            this.comboMigDocs = new ComboBoxEdit();
            this.chkIgnorePath = new CheckEdit();
            this.chkKeepDocLinks = new CheckEdit();
            this.chkLogFile = new CheckEdit();
            this.checkLimitFiles = new CheckEdit();
            this.txtNumberDocsLimit = new TextEdit();
            this.btnStart = new SimpleButton();
            this.btnOK = new SimpleButton();
            ((ISupportInitialize)this.cmbDocField.Properties).BeginInit();
            ((ISupportInitialize)this.comboMigDocs.Properties).BeginInit();
            ((ISupportInitialize)this.chkIgnorePath.Properties).BeginInit();
            ((ISupportInitialize)this.chkKeepDocLinks.Properties).BeginInit();
            ((ISupportInitialize)this.chkLogFile.Properties).BeginInit();
            ((ISupportInitialize)this.checkLimitFiles.Properties).BeginInit();
            ((ISupportInitialize)this.txtNumberDocsLimit.Properties).BeginInit();
            this.SuspendLayout();
            this.labelHeader.Appearance.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelHeader.Location = new Point(13, 20);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new Size(340, 16);
            this.labelHeader.Text = "Dokumentenübernahme von cobra nach windream";
            this.labelField.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelField.Location = new Point(13, 63);
            this.labelField.Name = "labelField";
            this.labelField.Size = new Size(105, 13);
            this.labelField.Text = "Dokumentenfeld:";
            this.cmbDocField.Location = new Point(155, 60);
            this.cmbDocField.Name = "cmbDocField";
            this.cmbDocField.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbDocField.Size = new Size(440, 20);
            this.cmbDocField.TabIndex = 1;
            this.labelOptions.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelOptions.Location = new Point(13, 98);
            this.labelOptions.Name = "labelOptions";
            this.labelOptions.Size = new Size(54, 13);
            this.labelOptions.Text = "Optionen:";
            this.comboMigDocs.EditValue = "alle Dokumente ebenfalls am Ursprungsort belassen";
            this.comboMigDocs.Location = new Point(155, 95);
            this.comboMigDocs.Name = "comboMigDocs";
            this.comboMigDocs.Properties.Items.AddRange(new object[] {
            "erfolgreich übernommene Dokumente am Ursprungsort löschen",
            "alle Dokumente ebenfalls am Ursprungsort belassen"});
            this.comboMigDocs.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboMigDocs.Size = new Size(440, 20);
            this.comboMigDocs.TabIndex = 2;
            this.chkIgnorePath.Location = new Point(155, 125);
            this.chkIgnorePath.Name = "chkIgnorePath";
            this.chkIgnorePath.Properties.Caption = "Ablagestruktur aus cobra übernehmen (Pfadkonfiguration ignorieren)";
            this.chkIgnorePath.Size = new Size(440, 20);
            this.chkIgnorePath.TabIndex = 3;
            this.chkKeepDocLinks.Location = new Point(155, 150);
            this.chkKeepDocLinks.Name = "chkKeepDocLinks";
            this.chkKeepDocLinks.Properties.Caption = "Dokumentverknüpfungen in cobra unverändert lassen";
            this.chkKeepDocLinks.Size = new Size(440, 20);
            this.chkKeepDocLinks.TabIndex = 4;
            this.chkLogFile.Checked = true;
            this.chkLogFile.Location = new Point(155, 175);
            this.chkLogFile.Name = "chkLogFile";
            this.chkLogFile.Properties.Caption = "Protokolldatei erstellen";
            this.chkLogFile.Size = new Size(440, 20);
            this.chkLogFile.TabIndex = 5;
            this.checkLimitFiles.Location = new Point(155, 200);
            this.checkLimitFiles.Name = "checkLimitFiles";
            this.checkLimitFiles.Properties.Caption = "nur die ersten                        Dokumente übernehmen (Testlauf)";
            this.checkLimitFiles.Size = new Size(440, 20);
            this.checkLimitFiles.TabIndex = 6;
            this.txtNumberDocsLimit.Location = new Point(246, 200);
            this.txtNumberDocsLimit.Name = "txtNumberDocsLimit";
            this.txtNumberDocsLimit.Properties.Mask.EditMask = "n0";
            this.txtNumberDocsLimit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtNumberDocsLimit.Size = new Size(60, 20);
            this.txtNumberDocsLimit.TabIndex = 7;
            this.btnStart.Location = new Point(155, 240);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(197, 23);
            this.btnStart.TabIndex = 8;
            this.btnStart.Text = "Dokumentenübernahme starten";
            this.btnStart.Click += new EventHandler(this.StartMigration);
            this.btnOK.Location = new Point(520, 240);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "Schließen";
            this.btnOK.Click += new EventHandler(this.CloseDlg);
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(620, 280);
            this.Controls.Add(this.txtNumberDocsLimit);
            this.Controls.Add(this.checkLimitFiles);
            this.Controls.Add(this.chkLogFile);
            this.Controls.Add(this.chkKeepDocLinks);
            this.Controls.Add(this.chkIgnorePath);
            this.Controls.Add(this.comboMigDocs);
            this.Controls.Add(this.labelOptions);
            this.Controls.Add(this.cmbDocField);
            this.Controls.Add(this.labelField);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgMigrateCobraWD";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CL CRMTools - cobra -> windream";
            this.Load += new EventHandler(this.DlgMigrateCobraWDLoad);
            ((ISupportInitialize)this.cmbDocField.Properties).EndInit();
            ((ISupportInitialize)this.comboMigDocs.Properties).EndInit();
            ((ISupportInitialize)this.chkIgnorePath.Properties).EndInit();
            ((ISupportInitialize)this.chkKeepDocLinks.Properties).EndInit();
            ((ISupportInitialize)this.chkLogFile.Properties).EndInit();
            ((ISupportInitialize)this.checkLimitFiles.Properties).EndInit();
            ((ISupportInitialize)this.txtNumberDocsLimit.Properties).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
