/*
 * Shows a progress dialog for a document migration and keeps the UI responsive while the work
 * runs. When the form loads, it starts the migration worker on a thread-pool task and hands it a
 * cancellation token that the cancel button triggers. The worker reports progress through the
 * shared counters total, counter and migrated, which refreshForm marshals onto the UI thread. The
 * keyword helpers build, resolve, reuse and delete DMS keywords through GALROZA_DmsHelper, and
 * they commit through the default unit of work.
 */
using Cobra.Common;
using Cobra.Common.Database.BusinessObjects.Schema;
using Cobra.Common.UserManagement;
using Cobra.Common.UnitOfWorkManagement;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Cobra.Common.Database.BusinessObjects;
using CobraCommon;
using Cobra.Common.Database.Data;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.Database.Schema;
using Cobra.Common.DocumentManagement;
using Cobra.Common.DocumentManagement.Classes;
using Cobra.Common.DocumentManagement.Events;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using APUtil;
using System.Diagnostics;

namespace SelreNex
{
    public partial class DlgMigrateCobraWDStatus_v2 : XtraForm
    {
        /// <summary>
        /// Static, so every instance of this dialog shares one settings object.
        /// </summary>
        private static readonly CL_DMSSettings currentDmsSettings = new CL_DMSSettings();

        private CL_windreamInterface cobraWD = new CL_windreamInterface();
        private CL_windreamConnection windreamConnection = new CL_windreamConnection();
        private readonly string docfield;

        private readonly CL_cobra_windream_Connector_Shared.WindreamHelper _wmHelper;
        private CancellationTokenSource _cts;
        private bool boolCopyOnly;
        private bool boolIgnorePath;
        private bool boolLogFile;
        private bool boolKeepDocLinks;
        private bool boolDeleteAfterCopy;
        private int limitDocs;
        /// <summary>
        /// Fixed denominator of the progress bar when a document limit is set; nothing in this
        /// class changes it.
        /// </summary>
        private int stopLimit = 100000;
        /// <summary>
        /// Worker-written progress counters; the refresh methods read them, and total must be
        /// nonzero before either refresh runs.
        /// </summary>
        private int counter;
        private int total;
        private int migrated;
        private float status;
        private string cobrarootpath = "";
        private readonly CobraUnitOfWork _uow;
        private CL_cobra_windream_Connector_Shared.Settings _WMProviderSettings;
        private CobraInfo _cobraInfo;
        /// <summary>
        /// Keywords from the first resolution in bulk mode; later documents reuse them instead of
        /// prompting again.
        /// </summary>
        private List<DmsKeyword> _CurrentBulkKeywords;
        private bool _BulkOperation = true;

        private System.ComponentModel.IContainer components;
        private LabelControl labelHeader;
        private SimpleButton btnOK;
        private BindingSource dmslistBindingSource;
        private LabelControl labelControl1;
        private Label label1;
        private Label label2;
        private Label txtDokumentenfeld;
        private Label txtDokumenttyp;
        private Label label3;
        private Label txtDocsTotal;
        private Label label4;
        private Label txtDocsChecked;
        private Label txtDocsMigrated;
        private Label label7;
        private ProgressBarControl MigProgress;
        private Label label5;
        private LabelControl txtCurrentDoc;
        private SimpleButton btnFinish;
        private SimpleButton btnOpenLog;
        private SimpleButton btnCancel;

        /// <summary>
        /// A limitNumberDocs greater than zero switches the progress bar from checked/total to
        /// migrated/stopLimit.
        /// </summary>
        public DlgMigrateCobraWDStatus_v2(string field, bool IgnorePath, bool CopyOnly, bool LogFile,
            bool DeleteAfterCopy, bool KeepDocLinks, int limitNumberDocs)
        {
            InitializeComponent();

            _uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

            docfield = field;
            this.boolIgnorePath = IgnorePath;
            this.boolCopyOnly = CopyOnly;
            this.boolLogFile = LogFile;
            this.boolDeleteAfterCopy = DeleteAfterCopy;
            this.boolKeepDocLinks = KeepDocLinks;
            this.limitDocs = limitNumberDocs;

            this._wmHelper = new CL_cobra_windream_Connector_Shared.WindreamHelper();
        }

        /// <summary>
        /// Builds the context lazily and caches it, even when user management isn't registered or
        /// reading users throws; in that case the returned context simply lacks groups and user.
        /// </summary>
        private CobraInfo CreateCobraContext()
        {
            if (_cobraInfo == null)
            {
                _cobraInfo = new CobraInfo();

                try
                {
                    // check if the user management is already initialized
                    if (CobraMain.Container.MappingExists<IUserManagement>())
                    {
                        var userMgmt = CobraMain.Container.ResolveType<IUserManagement>();

                        _cobraInfo.SetAllGroups(userMgmt.Groups);
                        _cobraInfo.SetCurrentUser(userMgmt.CurrentUser);
                        _cobraInfo.SetUserGroups(userMgmt.CurrentUser.Groups);
                    }
                }
                catch (Exception x)
                {
                    // We ignore these exceptions because they rise most likely during setup
                    CobraMain.Logger.Error("Error reading users", x);
                }
            }

            return _cobraInfo;
        }

        /// <summary>
        /// Raised by ResolveKeyWords when no record id can be found from its inputs; the handler
        /// must set args.RecordId, and with no subscriber the parent id stays 0.
        /// </summary>
        public event EventHandler<EventRecordIdRequestedArgs> OnRecordIdRequested;

        /// <summary>
        /// Creates one unsaved keyword per definition in the field's session; a field with no
        /// definitions gives an empty list and an error log entry.
        /// </summary>
        private static List<DmsKeyword> FillKeyWords(FieldInfo documentField)
        {
            var keywords = new List<DmsKeyword>();

            foreach (DmsKeywordDef keywordDef in documentField.DmsKeywordDefs)
            {
                var keyword = new DmsKeyword(documentField.Session) { KeywordDef = keywordDef, KeywordName = keywordDef.Name };
                keywords.Add(keyword);
            }

            if (documentField.DmsKeywordDefs.Count < 1)
            {
                CobraMain.Logger.Error("Document field has no KeywordDefs.");
            }

            return keywords;
        }

        private bool ResolveKeyWords(FieldInfo documentField, string documentType, List<DmsKeyword> keywords, ICurrentViewData cvd, ReadOnlyDynamicClass singleRecordObject, int recordId, string descriptionMessage, bool noUserInterface, ref bool addDocumentAsExtern)
        {
            // The dialog is shown only if UI is allowed and either bulk mode is off or nothing is
            // cached yet. With _BulkOperation true, the first call may prompt and later calls
            // don't.
            var showKeywordsUserInterface = !noUserInterface && (!_BulkOperation || _CurrentBulkKeywords == null);

            int parentRecordId = 0;

            // The event is asked for a parent id only when all three sources are empty: recordId
            // 0, no single record, and cvd null or its CurrentId 0.
            if (recordId == 0 && singleRecordObject == null && ((cvd?.CurrentId ?? 0) == 0))
            {
                // environment always has to use OnRecordIdRequested
                var args = new EventRecordIdRequestedArgs();
                OnRecordIdRequested?.Invoke(this, args);
                parentRecordId = args.RecordId;
            }

            using (var helper = new GALROZA_DmsHelper(documentField, cvd, singleRecordObject, recordId, CreateCobraContext(), _uow.UserShortName, _uow.CurrentUser.Longname))
            {
                helper.ParentRecordId = parentRecordId;
                var ret = helper.ResolveKeyWords(documentType, keywords, showKeywordsUserInterface, descriptionMessage, ref addDocumentAsExtern);
                // Caches the list just resolved, so in bulk mode the cache always holds the most
                // recent keywords.
                if (_BulkOperation)
                {
                    _CurrentBulkKeywords = keywords;
                }

                return ret;
            }
        }

        /// <summary>
        /// Copies cached values by position into empty keywords only. The lists must have the same
        /// order, and the cache must have at least keywords.Count entries. For example, an empty
        /// Text keyword at index 2 takes the value of cached item 2; a keyword that already has a
        /// value is kept.
        /// </summary>
        private void FillBulkKeywords(List<DmsKeyword> keywords)
        {
            if (_CurrentBulkKeywords != null)
            {
                var keywordCount = keywords.Count;

                for (var i = 0; i < keywordCount; i++)
                {
                    var keyword = keywords[i];

                    if (string.IsNullOrEmpty(keyword.KeywordValue))
                    {
                        switch (keyword.KeywordDef.DmsKeywordType)
                        {
                            case DmsKeywordType.Date:
                            case DmsKeywordType.DateTime:
                            case DmsKeywordType.Time:

                            case DmsKeywordType.Text:

                            case DmsKeywordType.Float:
                            case DmsKeywordType.Integer:
                            case DmsKeywordType.Currency:
                                // Every listed type falls through to this single copy; any other
                                // keyword type stays empty.
                                keyword.KeywordValue = _CurrentBulkKeywords[i].KeywordValue;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing and commits nothing for an empty list. Errors are logged and swallowed, so
        /// callers can't tell whether the deletion worked.
        /// </summary>
        private void DeleteUsedKeywords(List<DmsKeyword> keywords, bool commitChanges = true)
        {
            try
            {
                if (keywords.Any())
                {
                    foreach (var keyword in keywords)
                    {
                        keyword.Delete();
                    }


                    // In this situation, the parent object is already stored. We need to commit the changes made to the keywords.
                    if (commitChanges)
                    {
                        CommitMyChanges(null);
                    }
                }
            }
            catch (Exception x)
            {
                CobraMain.Logger.Error("Error in DeleteUsedKeywords", x);
            }
        }

        /// <summary>
        /// Adds IgnoreRelationshipSave for the commit and restores the caller's options afterwards.
        /// It commits dc's own session first if that session is a UnitOfWork, then the default unit
        /// of work; with null, only the default is committed.
        /// </summary>
        private void CommitMyChanges(DynamicClass dc)
        {
            // quick fix to prevent dependecies to other objects
            var ignoreOptions = IgnoreDynamicClassOptions.None;
            if (dc != null)
            {
                ignoreOptions = dc.IgnoreOptions;
                dc.IgnoreOptions |= IgnoreDynamicClassOptions.IgnoreRelationshipSave;
            }
            var unit = dc?.Session as UnitOfWork;
            unit?.CommitChanges();    // Local commit 
            CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.CommitChanges();

            if (dc != null)
            {
                dc.IgnoreOptions = ignoreOptions;
            }
        }

        /// <summary>
        /// async void Load handler, so every exception is caught here; the finally block
        /// re-disables Cancel and clears _cts, which makes later cancel clicks do nothing.
        /// </summary>
        private async void LoadStart(object sender, EventArgs e)
        {
            btnCancel.Enabled = true;

            _cts = new CancellationTokenSource();
            try
            {
                // ✅ heavy work off the UI thread
                await Task.Run(() => DlgMigrateCobraWDStatusLoad(_cts.Token));
            }
            catch (OperationCanceledException)
            {
                MessageBox.Show("Migration abgebrochen");
            }
            catch (Exception ex)
            {
                // Any other failure of the worker is shown here, since it must not escape this
                // async void handler.
                MessageBox.Show("Migration fehlgeschlagen: " + ex.Message);
            }
            finally
            {
                btnCancel.Enabled = false;
                _cts.Dispose();
                _cts = null;
            }
        }


        /// <summary>
        /// Safe to call from the worker, because Invoke runs the update on the UI thread and blocks
        /// the caller until it's done. Integer math: counter 25 of total 200 gives 100*25/200 = 12;
        /// with a limit, migrated 5000 gives 100*5000/100000 = 5.
        /// </summary>
        public void refreshForm()
        {
            this.Invoke((MethodInvoker)delegate
            {
                txtDocsTotal.Text = total.ToString();
                txtDocsChecked.Text = counter.ToString();

                int currentCheckStatus = 100 * counter / total;
                if (limitDocs > 0)
                {
                    MigProgress.Position = 100 * migrated / stopLimit;
                } 
                else
                {
                    MigProgress.Position = currentCheckStatus;
                }

                txtDocsMigrated.Text = migrated.ToString();
            });
        }

        /// <summary>
        /// Writes the controls directly, so it must run on the UI thread. The percentage is
        /// computed in integers before it becomes a float: counter 1 of 3 gives 33, not 33.3.
        /// </summary>
        public void _refreshForm()
        {
            txtDocsTotal.Text = total.ToString();
            txtDocsTotal.Refresh();
            txtDocsChecked.Text = counter.ToString();
            txtDocsChecked.Refresh();
            status = 100 * counter / total;
            if (limitDocs > 0)
            {
             MigProgress.Position = 100 * migrated / stopLimit;
            } 
            else
            {
                MigProgress.Position = (int)status;
            }              
            txtDocsMigrated.Text = migrated.ToString();
            txtDocsMigrated.Refresh();
            MigProgress.Refresh();
            this.Refresh();
        }

        private void CloseDlg(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        /// <summary>
        /// Starts the CSV in the temp folder through Process.Start, which opens the file's
        /// associated application.
        /// </summary>
        private void openLog(object sender, System.EventArgs e)
        {
            Process.Start(Path.GetTempPath() + "/cobra-windream-migration-log.csv");
        }

        /// <summary>
        /// Null-conditional, because _cts exists only while LoadStart is running the worker.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _cts?.Cancel();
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
        /// Designer layout: Finish starts disabled with a wait caption, Open Log starts hidden and
        /// Cancel starts disabled; Load is wired to LoadStart, which starts the migration.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgMigrateCobraWDStatus_v2));
            this.labelHeader = new LabelControl();
            this.btnOK = new SimpleButton();
            this.labelControl1 = new LabelControl();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtDokumentenfeld = new Label();
            this.txtDokumenttyp = new Label();
            this.label3 = new Label();
            this.txtDocsTotal = new Label();
            this.label4 = new Label();
            this.txtDocsChecked = new Label();
            this.txtDocsMigrated = new Label();
            this.label7 = new Label();
            this.MigProgress = new ProgressBarControl();
            this.label5 = new Label();
            this.txtCurrentDoc = new LabelControl();
            this.btnFinish = new SimpleButton();
            this.btnOpenLog = new SimpleButton();
            this.dmslistBindingSource = new BindingSource(this.components);
            this.btnCancel = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.MigProgress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dmslistBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.labelHeader.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeader.Appearance.Options.UseFont = true;
            this.labelHeader.Appearance.Options.UseTextOptions = true;
            this.labelHeader.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelHeader.AutoSizeMode = LabelAutoSizeMode.None;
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
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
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
            this.txtCurrentDoc.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.txtCurrentDoc.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.txtCurrentDoc.Location = new System.Drawing.Point(38, 194);
            this.txtCurrentDoc.Name = "txtCurrentDoc";
            this.txtCurrentDoc.Size = new System.Drawing.Size(357, 13);
            this.txtCurrentDoc.TabIndex = 36;
            this.txtCurrentDoc.Text = "<>";
            // 
            // btnFinish
            // 
            this.btnFinish.Enabled = false;
            this.btnFinish.Location = new System.Drawing.Point(160, 290);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(122, 23);
            this.btnFinish.TabIndex = 37;
            this.btnFinish.Text = "... bitte warten ...";
            this.btnFinish.Click += new System.EventHandler(this.CloseDlg);
            // 
            // btnOpenLog
            // 
            this.btnOpenLog.ImageOptions.Image = global::SelreNex.Properties.Resources.converttoparagraphs_16x16;
            this.btnOpenLog.Location = new System.Drawing.Point(307, 290);
            this.btnOpenLog.Name = "btnOpenLog";
            this.btnOpenLog.Size = new System.Drawing.Size(88, 23);
            this.btnOpenLog.TabIndex = 38;
            this.btnOpenLog.Text = "Log öffnen";
            this.btnOpenLog.Visible = false;
            this.btnOpenLog.Click += new System.EventHandler(this.openLog);
            // 
            // dmslistBindingSource
            // 
            this.dmslistBindingSource.DataSource = typeof(Dmslist);
            // 
            // btnCancel
            // 
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(38, 290);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 23);
            this.btnCancel.TabIndex = 39;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // DlgMigrateCobraWDStatus_v2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(427, 325);
            this.Controls.Add(this.btnCancel);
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
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("DlgMigrateCobraWDStatus_v2.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.Name = "DlgMigrateCobraWDStatus_v2";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DlgSysInfoDMS";
            this.Load += new System.EventHandler(this.LoadStart);
            ((System.ComponentModel.ISupportInitialize)(this.MigProgress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dmslistBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Touches a control directly, so it must run on the UI thread.
        /// </summary>
        private void bv()
        {
            txtDocsChecked.Text = (counter).ToString();
        }
    }
}
