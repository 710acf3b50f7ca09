/*
 * Reports document-management usage in a read-only grid. On load it decides which DMS is
 * configured, then for each document field it collects the total count, the count stored via the
 * windream provider and the number of references whose file cannot be found, and adds one Dmslist
 * row per field to the BindingList shown in the grid. CountMissingFiles reads every non-empty
 * value of one column and checks it with the file class chosen by the value's prefix. All work
 * runs in the load handler under a wait cursor, so the dialog appears only after every field has
 * been scanned.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Cobra.Common;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace SelreNex
{
    /// <summary>
    /// Read-only dialog: the DMS in use and, per document field (DOCUMENTREF...), the number of
    /// linked documents, how many of them are in windream and how many files are missing.
    /// </summary>
    public class DlgSysInfoDMS : XtraForm
    {
        /// <summary>
        /// Static, so one settings instance is shared by every opening of this dialog.
        /// </summary>
        private static readonly CL_DMSSettings currentDmsSettings = new CL_DMSSettings();
        /// <summary>
        /// Set as the grid's data source in InitializeComponent; rows added at load reach the grid
        /// through the BindingList's change notifications.
        /// </summary>
        private readonly BindingList<Dmslist> _listDataSource = new BindingList<Dmslist>();
        private LabelControl labelHeader;
        private LabelControl labelDMS;
        private LabelControl txtDMS;
        private LabelControl labelCobraRoot;
        private LabelControl txtCobraRoot;
        private LabelControl labelFields;
        private GridControl gridDmsList;
        private GridView gridViewDmsList;
        private SimpleButton btnOK;

        public DlgSysInfoDMS() => this.InitializeComponent();

        private void DlgSysInfoDMSLoad(object sender, EventArgs e)
        {
            CL_Functions.logUsage("DMS Analyse");
            this.Text = Properties.Resources.CL_ProductName + " - DMS Analyse";
            this.Cursor = Cursors.WaitCursor;
            try
            {
                var cobraRoot = currentDmsSettings.GetCobraRootPath();
                var windreamConfig = currentDmsSettings.GetValue(Properties.Resources.constWindreamECM, Properties.Resources.constProviderTag);
                // A non-empty provider setting takes precedence over a root path: both set gives
                // "windream", only a root path gives "cobra DMS", and neither gives the no-DMS
                // text.
                this.txtDMS.Text = windreamConfig.Length > 0 ? "windream" : cobraRoot.Length > 0 ? "cobra DMS" : "kein DMS eingerichtet";
                this.txtCobraRoot.Text = cobraRoot.Length > 0 ? cobraRoot : "-";

                // Field entries: [0] table logical, [1] field logical, [2] table user-level, [3] field user-level.
                foreach (var field in currentDmsSettings.GetDocumentFields())
                {
                    var total = currentDmsSettings.GetTotalNumberOfDocs(field[0], field[1]);
                    var windream = currentDmsSettings.GetTotalWindreamDocsForField(field[0], field[1]);
                    // Scans the whole column of the field, so load time grows with the number of
                    // linked documents.
                    var missing = CountMissingFiles(field[0], field[1], cobraRoot);
                    var files = total + " (windream: " + windream + ", fehlend: " + missing + ")";
                    // The user-level table and field names come first, followed by the files text
                    // and then the logical and user-level names as table and field pairs.
                    this._listDataSource.Add(new Dmslist(field[2], field[3], files, field[0], field[2], field[1], field[3]));
                }
            }
            finally
            {
                // Restores the cursor even when a settings call or the scan throws.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks each linked document of the field with the DMSFile class of its reference: cobra
        /// DMS, windream, or a plain file path ("*#..."). Other references count as missing.
        /// </summary>
        private static int CountMissingFiles(string table, string field, string cobraRoot)
        {
            // One checker of each kind is built per call and reused for every row.
            var cobraFile = new CL_DMSFile_cobra(cobraRoot);
            var windreamFile = new CL_DMSFile_windream();
            var plainFile = new CL_DMSFile_NoDMS();
            var missing = 0;
            var uoW = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            var column = "[" + CL_DMSSettings.EscapeSqlIdentifier(field) + "]";
            // LEN ignores trailing spaces, so NULL, empty and all-space references are skipped and
            // count as neither found nor missing.
            SqlDataReader reader = uoW.ExecuteReader("SELECT " + column + " FROM [" + uoW.DatabaseName + "].[dbo].[" + CL_DMSSettings.EscapeSqlIdentifier(table) + "] WHERE len(" + column + ")>0");
            while (reader.Read())
            {
                var reference = string.Format("{0}", reader.GetValue(0));
                bool found;
                try
                {
                    // The constCobraDms prefix is tested before constWindreamECM; any other
                    // reference goes to the no-DMS check.
                    if (reference.StartsWith(Properties.Resources.constCobraDms))
                        found = cobraFile.DoesFileExist(reference);
                    else if (reference.StartsWith(Properties.Resources.constWindreamECM))
                        found = windreamFile.DoesFileExist(reference);
                    else
                        found = plainFile.DoesFileExist(reference);
                }
                catch
                {
                    // A checker that throws counts the reference as missing instead of stopping
                    // the scan.
                    found = false;
                }
                if (!found)
                    missing++;
            }
            reader.Close();
            return missing;
        }

        /// <summary>
        /// btnOK is both the accept and the cancel button, so Enter, Escape and a click all close
        /// the dialog here with OK.
        /// </summary>
        private void CloseDlg(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Each grid column's field name (Tabelle, Feld, TLogical, FLogical, Dateien) is the
        /// Dmslist property the grid reads for that column.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelHeader = new LabelControl();
            this.labelDMS = new LabelControl();
            this.txtDMS = new LabelControl();
            this.labelCobraRoot = new LabelControl();
            this.txtCobraRoot = new LabelControl();
            this.labelFields = new LabelControl();
            this.gridDmsList = new GridControl();
            this.gridViewDmsList = new GridView();
            this.btnOK = new SimpleButton();
            ((ISupportInitialize)this.gridDmsList).BeginInit();
            ((ISupportInitialize)this.gridViewDmsList).BeginInit();
            this.SuspendLayout();
            this.labelHeader.Appearance.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelHeader.Location = new Point(25, 20);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new Size(90, 16);
            this.labelHeader.Text = "DMS Analyse";
            this.labelDMS.Location = new Point(25, 55);
            this.labelDMS.Name = "labelDMS";
            this.labelDMS.Size = new Size(75, 13);
            this.labelDMS.Text = "Aktuelles DMS:";
            this.txtDMS.Location = new Point(194, 55);
            this.txtDMS.Name = "txtDMS";
            this.txtDMS.Size = new Size(60, 13);
            this.txtDMS.Text = "<DMS>";
            this.labelCobraRoot.Location = new Point(25, 74);
            this.labelCobraRoot.Name = "labelCobraRoot";
            this.labelCobraRoot.Size = new Size(120, 13);
            this.labelCobraRoot.Text = "cobra DMS Ablagepfad:";
            this.txtCobraRoot.Location = new Point(194, 74);
            this.txtCobraRoot.Name = "txtCobraRoot";
            this.txtCobraRoot.Size = new Size(100, 13);
            this.txtCobraRoot.Text = "<Ablagepfad>";
            this.labelFields.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelFields.Location = new Point(25, 105);
            this.labelFields.Name = "labelFields";
            this.labelFields.Size = new Size(180, 13);
            this.labelFields.Text = "Mit cobra verknüpfte Dokumente:";
            this.gridDmsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridDmsList.Location = new Point(25, 125);
            this.gridDmsList.MainView = this.gridViewDmsList;
            this.gridDmsList.Name = "gridDmsList";
            this.gridDmsList.Size = new Size(640, 240);
            this.gridViewDmsList.GridControl = this.gridDmsList;
            this.gridViewDmsList.Name = "gridViewDmsList";
            this.gridViewDmsList.OptionsView.ShowGroupPanel = false;
            this.gridViewDmsList.OptionsView.ShowIndicator = false;
            this.gridViewDmsList.Columns.AddVisible("Tabelle", "Tabelle");
            this.gridViewDmsList.Columns.AddVisible("Feld", "Feld");
            this.gridViewDmsList.Columns.AddVisible("TLogical", "Tabelle (logisch)");
            this.gridViewDmsList.Columns.AddVisible("FLogical", "Feld (logisch)");
            this.gridViewDmsList.Columns.AddVisible("Dateien", "Dateien").Width = 230;
            this.gridDmsList.DataSource = this._listDataSource;
            this.btnOK.Anchor = AnchorStyles.Bottom;
            this.btnOK.Location = new Point(307, 380);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "Schließen";
            this.btnOK.Click += new EventHandler(this.CloseDlg);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(690, 415);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gridDmsList);
            this.Controls.Add(this.labelFields);
            this.Controls.Add(this.txtCobraRoot);
            this.Controls.Add(this.labelCobraRoot);
            this.Controls.Add(this.txtDMS);
            this.Controls.Add(this.labelDMS);
            this.Controls.Add(this.labelHeader);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgSysInfoDMS";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CL CRMTools - DMS Analyse";
            this.Load += new EventHandler(this.DlgSysInfoDMSLoad);
            ((ISupportInitialize)this.gridDmsList).EndInit();
            ((ISupportInitialize)this.gridViewDmsList).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
