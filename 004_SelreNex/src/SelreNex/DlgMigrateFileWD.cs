/*
 * Copies a single file or a whole folder tree from the file system into windream. The constructor
 * loads the windream object types and their index fields. The Load handler reads the provider
 * settings and builds the empty index-mapping grid. The user then picks a source, an object type,
 * a target path, mapping rows and options, and DocMigrate walks the source through Iteratefolder
 * and HandleFile while index listening is paused. The run options and counters live in fields that
 * DocMigrate resets on each run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using CL_cobra_windream_Connector;
using CL_cobra_windream_Connector_Shared;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using WindreamBase;

namespace SelreNex
{
    public partial class DlgMigrateFileWD : XtraForm
    {
        /// <summary>
        /// Static, so every instance of this dialog reads the same DMS settings object; Load reads
        /// the windream provider tag from it.
        /// </summary>
        private static readonly CL_DMSSettings currentDmsSettings = new CL_DMSSettings();
        CL_windreamInterface cobraWD = new CL_windreamInterface();
        CL_windreamConnection windreamConnection = new CL_windreamConnection();
        private readonly WindreamHelper _wmHelper;
        /// <summary>
        /// Set in the Load handler, either deserialized from the provider tag or newly created.
        /// DocMigrate writes MaxLength into it, so it relies on Load having run first.
        /// </summary>
        private Settings _WMProviderSettings;

        /// <summary>
        /// Maps each object type name to its index fields. The keys fill cmbWMObjectType, and
        /// cmbWMObjectType_SelectedIndexChanged looks up the selected name here.
        /// </summary>
        private Dictionary<string, List<WindreamIndex>> _wmObjects;
        /// <summary>
        /// Backs the mapping grid with the columns "windream" and "Inhalt". One row per mapping,
        /// added through the grid's new-item row and removed by DeleteButtonClick.
        /// </summary>
        private DataTable _dataTableMapping;

        /// <summary>
        /// Per-run options and counter, all reset at the start of DocMigrate; _countDocs is the
        /// number shown in the closing message.
        /// </summary>
        private bool _delAfterCopy;
        private int _limitDocs;
        private int _countDocs;

        private IContainer components;
        private LabelControl labelControl1;
        private LabelControl labelHeader;
        private SimpleButton btnOK;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private LabelControl labelControl8;
        private BindingSource bindingSource1;
        private SimpleButton DocMigrateStart;
        private LabelControl labelControl12;
        private CheckEdit checkLimitFiles;
        private ComboBoxEdit comboMigDocs;
        private LabelControl labelControl13;
        private TextEdit txtNumberDocsLimit;
        private TextEdit txtSourcePath;
        private ComboBoxEdit cmbWMObjectType;
        private LabelControl lblWMObjectType;
        private LabelControl lblMaxLengthInfo;
        private CheckEdit chkMaxLength;
        private LabelControl lblWMPath;
        private SimpleButton btnWMPath;
        private TextEdit txtRootPath;
        private SimpleButton btnSourcePath;
        private DevExpress.XtraGrid.GridControl gridControlIndexMapping;
        private GridView gridViewIndexMapping;
        private CheckEdit chkEmptyFolder;

        /// <summary>
        /// InitializeComponent must run first so that cmbWMObjectType exists when the object type
        /// names are added to it. The object list is fetched once per dialog.
        /// </summary>
        public DlgMigrateFileWD()
        {
            InitializeComponent();
            _wmHelper = new WindreamHelper();
            _wmObjects = _wmHelper.GetAllObjects();
            cmbWMObjectType.Properties.Items.AddRange(_wmObjects.Keys);
        }

        /// <summary>
        /// The caption of chkMaxLength holds the placeholder "xyz", which is replaced by the
        /// configured maximum length. If no tag is stored, or the stored tag has no MaxLengthValue,
        /// both the caption and the settings fall back to 245. For example, a stored value of "200"
        /// gives "auf 200 Zeichen reduzieren".
        /// </summary>
        void DlgMigrateFileWDLoad(object sender, EventArgs e)
        {
            CL_Functions.logUsage("windream Dokumentenübernahme");
            Text = Properties.Resources.CL_ProductName + " - windream Dokumentenübernahme";
            Show();
            var providerXmlTag = currentDmsSettings.GetValue("windreamecm", "providertag");
            if (!String.IsNullOrEmpty(providerXmlTag))
            {
                XmlSerializer reader = new XmlSerializer(typeof(Settings));
                _WMProviderSettings = (Settings)reader.Deserialize(new StringReader(providerXmlTag));

                if (!String.IsNullOrEmpty(_WMProviderSettings.MaxLengthValue))
                {
                    chkMaxLength.Text = chkMaxLength.Text?.Replace("xyz", _WMProviderSettings.MaxLengthValue);
                }
                else
                {
                    chkMaxLength.Text = chkMaxLength.Text?.Replace("xyz", "245");
                    _WMProviderSettings.MaxLengthValue = "245";
                }
            }
            else
            {
                _WMProviderSettings = new Settings();
                chkMaxLength.Text = chkMaxLength.Text?.Replace("xyz", "245");
                _WMProviderSettings.MaxLengthValue = "245";
            }

            InitGridView();
        }

        /// <summary>
        /// Replaces the grid's data source with a fresh table, then adds an unbound button column
        /// that is not part of _dataTableMapping.
        /// </summary>
        private void InitGridView()
        {
            _dataTableMapping = new DataTable();
            _dataTableMapping.Columns.Add("windream", typeof(string));
            _dataTableMapping.Columns.Add("Inhalt", typeof(string));
            gridControlIndexMapping.DataSource = _dataTableMapping;
            // A placeholder editor with no items. cmbWMObjectType_SelectedIndexChanged swaps it
            // for a lookup once an object type is chosen.
            gridViewIndexMapping.Columns["windream"].ColumnEdit = new RepositoryItemComboBox
                { TextEditStyle = TextEditStyles.DisableTextEditor };
            gridViewIndexMapping.Columns["Inhalt"].ColumnEdit = new RepositoryItemTextEdit();
            // Action Column
            var dropColumn = gridViewIndexMapping.Columns.AddVisible("DeleteButton", " ");
            dropColumn.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            dropColumn.ColumnEdit = new RepositoryItemButtonEdit();
            ((RepositoryItemButtonEdit)dropColumn.RealColumnEdit).TextEditStyle = TextEditStyles.HideTextEditor;
            EditorButton actionButton = new EditorButton(ButtonPredefines.Glyph);
            actionButton.Image = Properties.Resources.minus_Small;
            ((RepositoryItemButtonEdit)dropColumn.RealColumnEdit).Buttons.Clear();
            ((RepositoryItemButtonEdit)dropColumn.RealColumnEdit).Buttons.Add(actionButton);
            // Keeps the delete column as narrow as the grid allows, so that it takes little space
            // next to the two mapping columns.
            dropColumn.Width = 2;
            ((RepositoryItemButtonEdit)dropColumn.RealColumnEdit).ButtonClick += DeleteButtonClick;
        }

        private void DeleteButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The row handle counts in the view's order, which sorting changes, so the table row
            // is looked up by it.
            int rowindex = ((GridView)gridControlIndexMapping.FocusedView).FocusedRowHandle;

            // Negative handles, such as the new-item row at the bottom, have no table row, so
            // nothing is removed for them.
            if (rowindex >= 0)
                _dataTableMapping.Rows.Remove(((GridView)gridControlIndexMapping.FocusedView).GetDataRow(rowindex));
        }

        /// <summary>
        /// The steps run in a fixed order: reset the run state, read the options, show the wait
        /// form, stop index listening, copy, restart listening, close the wait form, and report. On
        /// any exception the catch block closes the wait form if it is visible, restarts listening
        /// and shows the exception text. Listening therefore resumes on both paths.
        /// </summary>
        void DocMigrate(object sender, EventArgs e)
        {
            try
            {
                _delAfterCopy = false;
                _limitDocs = 0;
                _countDocs = 0;

                // If the text cannot be parsed, _limitDocs stays 0. The mask shows group separators
                // ("1.000"), so the text is read in the current culture.
                if (checkLimitFiles.Checked) Int32.TryParse(txtNumberDocsLimit.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out _limitDocs);
                _WMProviderSettings.MaxLength = chkMaxLength.Checked ? "true" : "false";
                // Index 0 is the "löschen" entry in comboMigDocs. Index 1, or no selection, leaves
                // _delAfterCopy false.
                if (comboMigDocs.SelectedIndex == 0) _delAfterCopy = true;

                // Splashscreen
                SplashScreenManager.ShowDefaultWaitForm("Bitte warten...", "Dokumente werden übernommen");
                
                // CobraWD stoppen
                cobraWD.StopIndexListening();
                
                //Iterate through source path
                var destinationPath = txtRootPath.Text;
                // A folder source is copied under a subfolder of the target that carries the
                // folder's own name. The trailing separator is trimmed first so the last name is
                // not empty. For example, source "C:\Data\Invoices\" and target "\Archive" become
                // "\Archive\Invoices". Any other text, including a path that does not exist, is
                // passed to HandleFile as a single file.
                if (Directory.Exists(txtSourcePath.Text))
                {
                    var lastFolderName = Windream.IO.Path.GetFileName((txtSourcePath.Text).TrimEnd(Windream.IO.Path.DirectorySeparatorChar));
                    destinationPath = destinationPath + "\\" + lastFolderName;
                    Iteratefolder(txtSourcePath.Text, destinationPath);
                }
                else
                {
                    HandleFile(txtSourcePath.Text, destinationPath);
                }
                
                // CobraWD starten
                cobraWD.StartIndexListening();
               
                // Splashscreen schließen
                SplashScreenManager.CloseDefaultWaitForm();
                
                // Übernahme abgeschlossen Nachricht          
                XtraMessageBox.Show($"{_countDocs} Dokument(e) übernommen!", "Migration", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible)
                    SplashScreenManager.CloseDefaultWaitForm();

                // CobraWD starten
                cobraWD.StartIndexListening();

                XtraMessageBox.Show(ex.ToString(), "Migration", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Depth-first: subfolders are handled before the files of the current folder. A false
        /// result from HandleFile stops the whole walk and is passed up through every level.
        /// Exceptions go on to the catch block in DocMigrate.
        /// </summary>
        bool Iteratefolder(string sourceDir, string destDir)
        {
            try
            {
                //Iterate folders
                foreach (var directory in Directory.GetDirectories(sourceDir))
                {
                    // When chkEmptyFolder is checked, subtrees without a single file anywhere
                    // below them are skipped. When it is unchecked, every subfolder is walked.
                    if (!chkEmptyFolder.Checked || ContainsFilesRecursive(directory))
                    {
                        var lastFolderName = Path.GetFileName(directory);
                        var nextDestpath = Windream.IO.Path.Combine(destDir, lastFolderName);
                        if (!Iteratefolder(directory, nextDestpath))
                            return false;
                    }
                }

                //Iterate through file in current directory
                foreach (var file in Directory.GetFiles(sourceDir))
                {
                    if (!HandleFile(file, destDir))
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns true at the first file it finds, searching the current folder before its
        /// subfolders. A tree that holds only folders returns false.
        /// </summary>
        bool ContainsFilesRecursive(string folderPath)
        {
            if (Directory.GetFiles(folderPath).Length > 0)
                return true;

            foreach (var folder in Directory.GetDirectories(folderPath))
            {
                if (ContainsFilesRecursive(folder))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Used as the click handler of btnOK, which is also the form's Accept and Cancel button.
        /// </summary>
        void CloseDlg(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The path dialog shares _wmHelper. The target path is taken only when the dialog sets
        /// _commit; otherwise the current text stays.
        /// </summary>
        private void btnWMPath_Click(object sender, EventArgs e)
        {
            using (var wmPathDlg = new DlgWMPath(_wmHelper))
            {
                wmPathDlg.ShowDialog();

                if(wmPathDlg._commit)
                    txtRootPath.Text = wmPathDlg._path;
            }
        }

        /// <summary>
        /// Asks Yes/No, with the buttons relabelled "Ordner" and "Datei". Yes opens a folder
        /// browser and No opens a file picker. Either picker can be cancelled and then leaves
        /// txtSourcePath unchanged.
        /// </summary>
        private void btnSourcePath_Click(object sender, EventArgs e)
        {
            //Check if ordner or file
            XtraMessageBoxArgs args = new XtraMessageBoxArgs();
            args.ImageOptions.Icon = System.Drawing.SystemIcons.Question;
            args.Caption = "Quellenauswahl";
            args.Text = "Möchten Sie eine Ordnerstruktur oder eine einezelene Datei übernehmen?";
            args.Buttons = new[] { DialogResult.Yes, DialogResult.No };
            args.Buttons[0] = DialogResult.Yes;
            args.Buttons[1] = DialogResult.No;

            // Runs before the message box appears. It finds the buttons by their DialogResult and
            // widens them to 180x23 so the new labels fit.
            args.Showing += (_, showingArgs) =>
            {
                foreach (Control control in showingArgs.Form.Controls)
                {
                    if (control is SimpleButton button)
                    {
                        // set text
                        if (button.DialogResult == DialogResult.Yes)
                            button.Text = "Ordner";
                        else if (button.DialogResult == DialogResult.No)
                            button.Text = "Datei";
                        // set size
                        button.Size = new System.Drawing.Size(180, 23);
                    }
                }
            };

            var res = XtraMessageBox.Show(args);
            if (res == DialogResult.Cancel)
                return;

            if (res == DialogResult.Yes)
            {
                using (XtraFolderBrowserDialog dlg = new XtraFolderBrowserDialog())
                {
                    dlg.ShowNewFolderButton = true;
                    if (dlg.ShowDialog() == DialogResult.OK)
                        txtSourcePath.Text = dlg.SelectedPath;
                }
            }
            else
            {
                using (XtraOpenFileDialog dlg = new XtraOpenFileDialog())
                {
                    dlg.Title = "Select a file";
                    dlg.Filter = "All files (*.*)|*.*";
                    dlg.CheckFileExists = true;
                    if (dlg.ShowDialog() == DialogResult.OK)
                        txtSourcePath.Text = dlg.FileName;
                }
            }
        }

        /// <summary>
        /// Each change builds a new lookup that shows "Name" and stores "Spalte" as the cell value.
        /// If the type name is not in _wmObjects, the lookup has no data source. Rows already in
        /// the mapping table are not cleared.
        /// </summary>
        private void cmbWMObjectType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RepositoryItemGridLookUpEdit ri = new RepositoryItemGridLookUpEdit();
            ri.DisplayMember = "Name";
            ri.ValueMember = "Spalte";
            _wmObjects.TryGetValue(cmbWMObjectType.Text, out List<WindreamIndex> indexFields);
            if (indexFields != null)
            {
                ri.DataSource = indexFields;
            }
            gridViewIndexMapping.Columns["windream"].ColumnEdit = ri;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the event handlers. The order of the
        /// comboMigDocs items fixes index 0 as the delete option that DocMigrate checks, and the
        /// default value keeps the files at the source. txtNumberDocsLimit uses the numeric mask
        /// n0, which is why DocMigrate parses it with group separators.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgMigrateFileWD));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelHeader = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.DocMigrateStart = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.checkLimitFiles = new DevExpress.XtraEditors.CheckEdit();
            this.comboMigDocs = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.txtNumberDocsLimit = new DevExpress.XtraEditors.TextEdit();
            this.txtSourcePath = new DevExpress.XtraEditors.TextEdit();
            this.cmbWMObjectType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblWMObjectType = new DevExpress.XtraEditors.LabelControl();
            this.lblMaxLengthInfo = new DevExpress.XtraEditors.LabelControl();
            this.chkMaxLength = new DevExpress.XtraEditors.CheckEdit();
            this.lblWMPath = new DevExpress.XtraEditors.LabelControl();
            this.btnWMPath = new DevExpress.XtraEditors.SimpleButton();
            this.txtRootPath = new DevExpress.XtraEditors.TextEdit();
            this.btnSourcePath = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlIndexMapping = new DevExpress.XtraGrid.GridControl();
            this.gridViewIndexMapping = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.chkEmptyFolder = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLimitFiles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboMigDocs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberDocsLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSourcePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWMObjectType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMaxLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRootPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlIndexMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIndexMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEmptyFolder.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(13, 13);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(0, 13);
            this.labelControl1.TabIndex = 0;
            // 
            // labelHeader
            // 
            this.labelHeader.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelHeader.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeader.Appearance.Options.UseFont = true;
            this.labelHeader.Location = new System.Drawing.Point(155, 13);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(437, 16);
            this.labelHeader.TabIndex = 1;
            this.labelHeader.Text = "Dokumentenübernahme-Assistent von Dateisystem nach windream";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(659, 506);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(105, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "Schließen";
            this.btnOK.Click += new System.EventHandler(this.CloseDlg);
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Location = new System.Drawing.Point(13, 102);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(92, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Quelverzeichnis:";
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl3.Appearance.Options.UseTextOptions = true;
            this.labelControl3.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl3.Location = new System.Drawing.Point(13, 51);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(751, 26);
            this.labelControl3.TabIndex = 4;
            this.labelControl3.Text = resources.GetString("labelControl3.Text");
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl8.Appearance.Options.UseFont = true;
            this.labelControl8.Location = new System.Drawing.Point(14, 153);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(87, 13);
            this.labelControl8.TabIndex = 17;
            this.labelControl8.Text = "Index Mapping:";
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(Indexmapping);
            // 
            // DocMigrateStart
            // 
            this.DocMigrateStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.DocMigrateStart.ImageOptions.Image = global::SelreNex.Properties.Resources.up_16x16;
            this.DocMigrateStart.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.DocMigrateStart.Location = new System.Drawing.Point(314, 506);
            this.DocMigrateStart.Name = "DocMigrateStart";
            this.DocMigrateStart.Size = new System.Drawing.Size(197, 23);
            this.DocMigrateStart.TabIndex = 19;
            this.DocMigrateStart.Text = "Dokumentenübernahme starten";
            this.DocMigrateStart.Click += new System.EventHandler(this.DocMigrate);
            // 
            // labelControl12
            // 
            this.labelControl12.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelControl12.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl12.Appearance.Options.UseFont = true;
            this.labelControl12.Location = new System.Drawing.Point(13, 430);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(54, 13);
            this.labelControl12.TabIndex = 35;
            this.labelControl12.Text = "Optionen:";
            // 
            // checkLimitFiles
            // 
            this.checkLimitFiles.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.checkLimitFiles.Location = new System.Drawing.Point(155, 427);
            this.checkLimitFiles.Name = "checkLimitFiles";
            this.checkLimitFiles.Properties.Caption = "nur die ersten                        Dokumente übernehmen (Testlauf)";
            this.checkLimitFiles.Size = new System.Drawing.Size(567, 20);
            this.checkLimitFiles.TabIndex = 41;
            // 
            // comboMigDocs
            // 
            this.comboMigDocs.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.comboMigDocs.EditValue = "alle Dokumente ebenfalls am Ursprungsort belassen";
            this.comboMigDocs.Location = new System.Drawing.Point(155, 392);
            this.comboMigDocs.Name = "comboMigDocs";
            this.comboMigDocs.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.comboMigDocs.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboMigDocs.Properties.DropDownRows = 3;
            this.comboMigDocs.Properties.Items.AddRange(new object[] {
            "erfolgreich übernommene Dokumente am Ursprungsort löschen",
            "alle Dokumente ebenfalls am Ursprungsort belassen"});
            this.comboMigDocs.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboMigDocs.Size = new System.Drawing.Size(609, 20);
            this.comboMigDocs.TabIndex = 42;
            // 
            // labelControl13
            // 
            this.labelControl13.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelControl13.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl13.Appearance.Options.UseFont = true;
            this.labelControl13.Location = new System.Drawing.Point(13, 395);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(124, 13);
            this.labelControl13.TabIndex = 43;
            this.labelControl13.Text = "Migrierte Dokumente:";
            // 
            // txtNumberDocsLimit
            // 
            this.txtNumberDocsLimit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.txtNumberDocsLimit.Location = new System.Drawing.Point(246, 427);
            this.txtNumberDocsLimit.Name = "txtNumberDocsLimit";
            this.txtNumberDocsLimit.Properties.Mask.EditMask = "n0";
            this.txtNumberDocsLimit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtNumberDocsLimit.Size = new System.Drawing.Size(60, 20);
            this.txtNumberDocsLimit.TabIndex = 44;
            // 
            // txtSourcePath
            // 
            this.txtSourcePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSourcePath.Location = new System.Drawing.Point(155, 99);
            this.txtSourcePath.Name = "txtSourcePath";
            this.txtSourcePath.Size = new System.Drawing.Size(578, 20);
            this.txtSourcePath.TabIndex = 45;
            // 
            // cmbWMObjectType
            // 
            this.cmbWMObjectType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbWMObjectType.Location = new System.Drawing.Point(155, 125);
            this.cmbWMObjectType.Name = "cmbWMObjectType";
            this.cmbWMObjectType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbWMObjectType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbWMObjectType.Size = new System.Drawing.Size(609, 20);
            this.cmbWMObjectType.TabIndex = 46;
            this.cmbWMObjectType.SelectedIndexChanged += new System.EventHandler(this.cmbWMObjectType_SelectedIndexChanged);
            // 
            // lblWMObjectType
            // 
            this.lblWMObjectType.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWMObjectType.Appearance.Options.UseFont = true;
            this.lblWMObjectType.Location = new System.Drawing.Point(14, 128);
            this.lblWMObjectType.Name = "lblWMObjectType";
            this.lblWMObjectType.Size = new System.Drawing.Size(119, 13);
            this.lblWMObjectType.TabIndex = 47;
            this.lblWMObjectType.Text = "windream Objekttyp:";
            // 
            // lblMaxLengthInfo
            // 
            this.lblMaxLengthInfo.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("lblMaxLengthInfo.ImageOptions.SvgImage")));
            this.lblMaxLengthInfo.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.lblMaxLengthInfo.Location = new System.Drawing.Point(463, 455);
            this.lblMaxLengthInfo.Name = "lblMaxLengthInfo";
            this.lblMaxLengthInfo.Size = new System.Drawing.Size(16, 16);
            this.lblMaxLengthInfo.TabIndex = 49;
            this.lblMaxLengthInfo.ToolTip = resources.GetString("lblMaxLengthInfo.ToolTip");
            // 
            // chkMaxLength
            // 
            this.chkMaxLength.Location = new System.Drawing.Point(155, 453);
            this.chkMaxLength.Name = "chkMaxLength";
            this.chkMaxLength.Properties.Caption = "Gesamtlänge der Ablagepfade auf xyz Zeichen reduzieren";
            this.chkMaxLength.Size = new System.Drawing.Size(302, 20);
            this.chkMaxLength.TabIndex = 48;
            // 
            // lblWMPath
            // 
            this.lblWMPath.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWMPath.Appearance.Options.UseFont = true;
            this.lblWMPath.Location = new System.Drawing.Point(14, 369);
            this.lblWMPath.Name = "lblWMPath";
            this.lblWMPath.Size = new System.Drawing.Size(87, 13);
            this.lblWMPath.TabIndex = 52;
            this.lblWMPath.Text = "Zielverzeichnis:";
            // 
            // btnWMPath
            // 
            this.btnWMPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnWMPath.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnWMPath.ImageOptions.SvgImage")));
            this.btnWMPath.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnWMPath.Location = new System.Drawing.Point(739, 366);
            this.btnWMPath.Name = "btnWMPath";
            this.btnWMPath.Size = new System.Drawing.Size(25, 20);
            this.btnWMPath.TabIndex = 51;
            this.btnWMPath.Click += new System.EventHandler(this.btnWMPath_Click);
            // 
            // txtRootPath
            // 
            this.txtRootPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRootPath.Location = new System.Drawing.Point(155, 366);
            this.txtRootPath.Name = "txtRootPath";
            this.txtRootPath.Size = new System.Drawing.Size(578, 20);
            this.txtRootPath.TabIndex = 50;
            // 
            // btnSourcePath
            // 
            this.btnSourcePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSourcePath.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnSourcePath.ImageOptions.SvgImage")));
            this.btnSourcePath.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnSourcePath.Location = new System.Drawing.Point(739, 99);
            this.btnSourcePath.Name = "btnSourcePath";
            this.btnSourcePath.Size = new System.Drawing.Size(25, 20);
            this.btnSourcePath.TabIndex = 53;
            this.btnSourcePath.Click += new System.EventHandler(this.btnSourcePath_Click);
            // 
            // gridControlIndexMapping
            // 
            this.gridControlIndexMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlIndexMapping.Location = new System.Drawing.Point(155, 153);
            this.gridControlIndexMapping.MainView = this.gridViewIndexMapping;
            this.gridControlIndexMapping.Name = "gridControlIndexMapping";
            this.gridControlIndexMapping.Size = new System.Drawing.Size(609, 207);
            this.gridControlIndexMapping.TabIndex = 54;
            this.gridControlIndexMapping.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewIndexMapping});
            // 
            // gridViewIndexMapping
            // 
            this.gridViewIndexMapping.GridControl = this.gridControlIndexMapping;
            this.gridViewIndexMapping.Name = "gridViewIndexMapping";
            this.gridViewIndexMapping.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewIndexMapping.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewIndexMapping.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewIndexMapping.OptionsNavigation.AutoFocusNewRow = true;
            this.gridViewIndexMapping.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewIndexMapping.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewIndexMapping.OptionsView.ShowGroupPanel = false;
            this.gridViewIndexMapping.OptionsView.ShowIndicator = false;
            // 
            // chkEmptyFolder
            // 
            this.chkEmptyFolder.Location = new System.Drawing.Point(155, 479);
            this.chkEmptyFolder.Name = "chkEmptyFolder";
            this.chkEmptyFolder.Properties.Caption = "Verzeichnisstrukturen ohne Dokumente nicht übernehmen";
            this.chkEmptyFolder.Size = new System.Drawing.Size(324, 20);
            this.chkEmptyFolder.TabIndex = 55;
            // 
            // DlgMigrateFileWD
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(791, 546);
            this.Controls.Add(this.chkEmptyFolder);
            this.Controls.Add(this.gridControlIndexMapping);
            this.Controls.Add(this.btnSourcePath);
            this.Controls.Add(this.lblWMPath);
            this.Controls.Add(this.btnWMPath);
            this.Controls.Add(this.txtRootPath);
            this.Controls.Add(this.lblMaxLengthInfo);
            this.Controls.Add(this.chkMaxLength);
            this.Controls.Add(this.cmbWMObjectType);
            this.Controls.Add(this.lblWMObjectType);
            this.Controls.Add(this.txtSourcePath);
            this.Controls.Add(this.txtNumberDocsLimit);
            this.Controls.Add(this.labelControl13);
            this.Controls.Add(this.comboMigDocs);
            this.Controls.Add(this.checkLimitFiles);
            this.Controls.Add(this.labelControl12);
            this.Controls.Add(this.DocMigrateStart);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("DlgMigrateFileWD.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.Name = "DlgMigrateFileWD";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CL CRMTools - windream Dokumentenübernahme";
            this.Load += new System.EventHandler(this.DlgMigrateFileWDLoad);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLimitFiles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboMigDocs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberDocsLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSourcePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWMObjectType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMaxLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRootPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlIndexMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIndexMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEmptyFolder.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
