/*
 * Copies the documents referenced by one field of a database table into a windream document store
 * and shows live progress while it runs. The constructor only stores the options; the Load handler
 * then does all the work on the UI thread. It counts the pending rows, finds the target object
 * type, and walks each distinct field value, turning it into a source file and copying it under a
 * target path. It then sets the object type and mapped index values and can rewrite the row so it
 * points at the stored object. The counters it updates feed refreshForm, and each outcome is added
 * to a semicolon-separated log that can be saved to the temp folder.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using System.Data.SqlClient;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common;
using WINDREAMLib;
using WMCNNCTDLLLib;
using System.IO;
using cl_cobra_windream_Connector_docu;
using CL_cobra_windream_Connector_Shared;
using System.ComponentModel;
using WMOMISCDLLLib;
using System.Runtime.InteropServices;

namespace SelreNex
{
    public partial class DlgMigrateCobraWDStatus : DevExpress.XtraEditors.XtraForm
    {

        /// <summary>
        /// Static and read-only, so every instance of the dialog shares this one settings object.
        /// </summary>
        private static readonly cls_DBTable_Main_Settings clsettingsmain = new cls_DBTable_Main_Settings();
        /// <summary>
        /// Declared but not read anywhere in this class; the designer's binding source is given
        /// only the Dmslist type.
        /// </summary>
        readonly private BindingList<Dmslist> _listDataSource = new BindingList<Dmslist>();
        /// <summary>
        /// Shared settings helper that the Load handler uses to map the field, count documents and
        /// read the root storage path.
        /// </summary>
        static readonly CL_DMSSettings currentDmsSettings = new CL_DMSSettings();
        /// <summary>
        /// Unit of work taken once, when the class is first used; every query, update and the final
        /// CommitChanges in this class go through it.
        /// </summary>
        static readonly CobraUnitOfWork uoW = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

        /// <summary>
        /// The name of the cobra field the migration has to use
        /// </summary>
        private readonly string docfield;

        /// <summary>
        /// The <see cref="CL_cobra_windream_Connector_Shared.WindreamHelper"/>-instance the form uses.
        /// </summary>
        private readonly WindreamHelper _wmHelper;

        /// <summary>
        /// Helper for document type, path translation, index mapping, content parsing and index
        /// listening, all keyed by the docfield string.
        /// </summary>
        CL_windreamInterface cobraWD = new CL_windreamInterface();
        /// <summary>
        /// Supplies the open session used to look up objects and the drive letter that is put in
        /// front of every target path on disk.
        /// </summary>
        CL_windreamConnection windreamConnection = new CL_windreamConnection();

        /// <summary>
        /// Filled in the Load handler with every object type in the session; it is searched by name
        /// to set oDocType.
        /// </summary>
        public  WMObjects oObjectTypes;

        /// <summary>
        /// Target object type whose name matches the type configured for docfield; it stays null if
        /// none matches, and then copied documents get no type change and no index values.
        /// </summary>
        public  WMObject  oDocType;

        /// <summary>
        /// Reset to null for each row and never given another value in this class.
        /// </summary>
        public WMObjectRelation oWMRelation;

        /// <summary>
        /// Reset to null for each row and never given another value in this class.
        /// </summary>
        public WINDREAMLib.WMObject oFullText;

        /// <summary>
        /// boolean, if the selection from the check/unchecked should be copied instead of moved
        /// </summary>
        private bool boolCopyOnly; 
        
        /// <summary>
        /// boolean, if the path from cobra should be ignored
        /// </summary>
        private bool boolIgnorePath;
        /// <summary>
        /// boolean, if log file should be generated
        /// </summary>
        private bool boolLogFile;
        /// <summary>
        /// boolean, if the document relations to other cobra-entities should be still set
        /// </summary>
        private bool boolKeepDocLinks;
        /// <summary>
        /// boolean, if the docuemnt should be deleted on source path after copy to windream is done
        /// </summary>
        private bool boolDeleteAfterCopy;
        /// <summary>
        /// Sets the limit of documents that should be migrated.
        /// 0 = no limit
        /// </summary>
        private int limitDocs;

        /// <summary>
        /// Integer for internal counter of checked documents
        /// </summary>
        private int counter;
        /// <summary>
        /// Integer for internal counter of all documents
        /// </summary>
        private int total;
        /// <summary>
        /// Integer for internal counter of migrated documents
        /// </summary>
        private int migrated;
        /// <summary>
        /// float value of current progress (counter/total*100) 
        /// </summary>
        private float status;

        /// <summary>
        /// default value for migration (used to stop after 100.000 documents)
        /// </summary>
        private int stopLimit = 100000;

        /// <summary>
        /// path to cobra file storage location (prevent reading multiple times)
        /// </summary>
        private string cobrarootpath = "";

        /// <summary>
        /// Only stores the options; nothing runs until the form loads. limitNumberDocs above zero
        /// replaces the default stop limit, and zero keeps it.
        /// </summary>
        public DlgMigrateCobraWDStatus(string field, bool IgnorePath, bool CopyOnly,bool LogFile,bool DeleteAfterCopy, bool KeepDocLinks, int limitNumberDocs)
        {
            // Must come first so the designer controls exist before any later code touches them.
            this.InitializeComponent();
            this.docfield = field;
            this.boolIgnorePath = IgnorePath;
            this.boolCopyOnly = CopyOnly;
            this.boolLogFile = LogFile;
            this.boolDeleteAfterCopy = DeleteAfterCopy;
            this.boolKeepDocLinks = KeepDocLinks;
            this.limitDocs = limitNumberDocs;
            // Created here, but no method of this class reads it.
            _wmHelper = new WindreamHelper();
        }

        /// <summary>
        /// event function that starts the documenttransfer itself
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DlgMigrateCobraWDStatusLoad(object sender, EventArgs e)
        {
            // The title set by the designer is replaced at runtime with the product name plus the
            // task name.
            this.Text = SelreNex.Properties.Resources.CL_ProductName + " - windream Dokumentenübernahme";

            txtDokumentenfeld.Text = "";
            txtDokumenttyp.Text = "";

            this.txtDokumentenfeld.Text = this.docfield;
            // The same lookup runs again inside the type search below, once for each object type
            // until a match is found.
            txtDokumenttyp.Text = cobraWD.getDocumentType(this.docfield);
            // The whole transfer runs inside Load and blocks the message loop, so the form is
            // shown here and the loop later calls Refresh to repaint labels by hand.
            this.Show();

            // With no limit, stopLimit stays at 100000, so a run never migrates more rows than
            // that.
            if(this.limitDocs > 0)
            {
                this.stopLimit = limitDocs;
            }

            // docfield is expected as two dot-separated parts, such as "A.B", which gives table
            // part "A" and field part "B". A value with no dot makes index 1 throw.
            var strPartitionKey = docfield.Split('.');
            var LogTableName = currentDmsSettings.GetLogicalTableName(strPartitionKey[0], strPartitionKey[1]);
            var LogFieldName = currentDmsSettings.GetLogicalFieldName(strPartitionKey[0], strPartitionKey[1]);

            CL_Functions.logUsage("windream Dokumentenübernahme gestartet: " + LogTableName + "." + LogFieldName);

            // Pending count is all documents for the field minus those already in the store. For
            // example, 1200 minus 200 gives 1000. This also guards the divide in refreshForm.
            this.total = (currentDmsSettings.GetTotalDocsForField(LogTableName, LogFieldName) - currentDmsSettings.GetTotalWindreamDocsForField(LogTableName, LogFieldName));
            this.txtDocsTotal.Text = this.total.ToString();
            this.txtDocsTotal.Refresh();

            // Loaded once here so the type search below needs only this one session call.
            this.oObjectTypes = windreamConnection.oWMSession.GetAllObjects(WINDREAMLib.WMEntity.WMEntityObjectType);

            this.oDocType = null;
            // First name match wins. If nothing matches, oDocType stays null.
            foreach (WINDREAMLib.WMObject currentType in this.oObjectTypes)
            {
                if (currentType.aName == cobraWD.getDocumentType(this.docfield))
                {
                    this.oDocType = currentType;
                    break;
                }
            }

            // When nothing is pending, the loop, logging and final commit are skipped, and the
            // finish button stays disabled.
            if(this.total > 0)
            {
                // Paired with StartIndexListening after the loop, so the index updates made during
                // the run happen while listening is stopped.
                cobraWD.StopIndexListening();


                this.status = 0;
                this.counter = 0;
                this.migrated = 0;

                // Read once per run rather than once per row.
                this.cobrarootpath = currentDmsSettings.GetCobraRootPath();

                StringBuilder sbLogging = new StringBuilder();
                //header line
                string logLine = "Referenz;Quelle;Ziel";
                // Every later log line uses the same three columns: reference, source and target.
                sbLogging.AppendLine(logLine);

                // Values already starting with the literal "WindreamECM*" prefix are left out, and
                // so are empty ones. Rows rewritten by an earlier run are skipped in the same way.
                SqlDataReader reader1 = uoW.ExecuteReader("SELECT DISTINCT([" + LogFieldName + "]) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + LogTableName + "] WHERE [" + LogFieldName + "] NOT LIKE 'WindreamECM*%' AND len([" + LogFieldName + "])>0");
                while (reader1.Read())
                {
                    // After the limit is reached the outer reader keeps being read, but the
                    // remaining values are skipped without any work.
                    if(this.migrated < this.stopLimit)
                    {
                        // These are declared once per distinct value, not once per row. Every row
                        // of the group shares the same identifier, so they all resolve to the same
                        // file.
                        var filepath = "";
                        var fileidentifier = "";
                        int logid = 0;
                        WMObject oDoc = null;
                        // Set when any row of this group ends with a stored object; after the
                        // group it decides whether the source file is deleted.
                        bool locked = false;
                        try
                        {
                            using SqlDataReader reader2 = uoW.ExecuteReader("SELECT [" + LogFieldName + "],[ID] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + LogTableName + "] WHERE [" + LogFieldName + "] =N'" + reader1.GetString(0)?.Replace("'", "''") + "' ORDER BY [ID] ASC");
                            // Rows sharing the identifier come in ID order. The first row copies
                            // the file; later rows find the target already present and reuse that
                            // object.
                            while (reader2.Read())
                            {
                                fileidentifier = reader2.GetString(0);
                                logid = reader2.GetInt32(1);

                                var strIndexPathShort = "";
                                this.oWMRelation = null;
                                this.oFullText = null;
                                var sourceLogging = "";
                                var targetLogging = "";


                                try
                                {
                                    // Identifiers with this prefix are resolved against the root
                                    // path, and they are the only kind that also gives a relative
                                    // path, which IgnorePath mode needs.
                                    if (fileidentifier.StartsWith("cobraDms*"))
                                    {
                                        CL_DMSFile_cobra DMSFile = new CL_DMSFile_cobra(cobrarootpath);
                                        if (DMSFile.DoesFileExist(fileidentifier))
                                        {
                                            filepath = DMSFile.GetPath(fileidentifier);
                                            strIndexPathShort = DMSFile.GetRelPath(fileidentifier);
                                            txtCurrentDoc.Text = filepath;
                                            txtCurrentDoc.Refresh();
                                        }
                                    }
                                    else if (fileidentifier.StartsWith("*#\\\\"))
                                    {
                                        CL_DMSFile_NoDMS DMSFile_NoDMS = new CL_DMSFile_NoDMS();
                                        if (DMSFile_NoDMS.DoesFileExist(fileidentifier))
                                        {
                                            filepath = DMSFile_NoDMS.GetPath(fileidentifier);
                                            txtCurrentDoc.Text = filepath;
                                            txtCurrentDoc.Refresh();
                                        }
                                    }

                                    else if (fileidentifier.IndexOf(":") == 3)
                                    {
                                        CL_DMSFile_NoDMS DMSFile_NoDMS = new CL_DMSFile_NoDMS();
                                        if (DMSFile_NoDMS.DoesFileExist(fileidentifier))
                                        {
                                            filepath = DMSFile_NoDMS.GetPath(fileidentifier);
                                            txtCurrentDoc.Text = filepath;
                                            txtCurrentDoc.Refresh();
                                        }
                                    }
                                }
                                catch
                                {
                                    // A failure here is logged, and then, if filepath is still
                                    // empty, the row also gets a "File Not Found" line.
                                    logLine = string.Format("{0};{1};{2}", fileidentifier, "Unknown error", "");
                                    sbLogging.AppendLine(logLine);
                                }

                                if (filepath != "")
                                {
                                    string strPath = "";
                                    string strFilename = "";

                                    /* define Targetpath */
                                    try
                                    {
                                        // For example "X:\a\b\report.pdf" ends as "report.pdf".
                                        // Split always returns at least one element, so the last
                                        // one is always used.
                                        string[] splits = filepath.Split('\\');
                                        if (splits.Length > 0)
                                        {
                                            strFilename = splits[splits.Length - 1];
                                        }
                                        else
                                        {
                                            strFilename = filepath;
                                        }

                                        if (!this.boolIgnorePath)
                                        {
                                            // In normal mode the target folder comes from
                                            // translating the field for this row ID.
                                            strPath = cobraWD.getTranslatedPath(this.docfield, LogTableName, logid);
                                            bool checkWindreamFilename = cobraWD.addCompleteFilename(this.docfield, LogTableName, logid);
                                            if (!checkWindreamFilename)
                                            {
                                                // With this option off the name becomes just the
                                                // extension, for example ".pdf", which is added
                                                // straight onto the translated path.
                                                strFilename = Path.GetExtension(filepath);
                                            }
                                        }
                                        else
                                        {
                                            // In ignore-path mode only identifiers with a relative
                                            // path get a target. Others keep strPath empty and are
                                            // logged with an empty target.
                                            if (strIndexPathShort != "")
                                            {
                                                strPath = (cobraWD.getRootPath() + "\\" + strIndexPathShort + "\\");
                                            }
                                        }

                                        if(strPath != "")
                                        {

                                            oDoc = null;

                                            strPath = CL_Functions.cleanPath(strPath);
                                            strFilename = CL_Functions.cleanFilename(strFilename);

                                            // If a file is already at the target, the existing
                                            // object is reused with no copy, no type change and no
                                            // index update.
                                            if (File.Exists(windreamConnection.WDdrive + ":" + strPath + strFilename))
                                            {
                                                oDoc = windreamConnection.oWMSession.GetWMObjectByPath(WINDREAMLib.WMEntity.WMEntityDocument, strPath + strFilename);
                                            }
                                            else
                                            {
                                                File.Delete(windreamConnection.WDdrive + ":" + strPath + strFilename);
                                                var strPathcreate = strPath;
                                                if (strPath.LastIndexOf("\\") > 0)
                                                {
                                                    strPathcreate = strPath.Substring(0, strPath.LastIndexOf("\\"));
                                                }
                                                // For example, strPath "\a\b\" has its last
                                                // backslash at the end, so "\a\b" is created.
                                                // Creating a folder that already exists does not
                                                // fail.
                                                Directory.CreateDirectory(windreamConnection.WDdrive + ":" + strPathcreate);
                                                File.Copy(filepath, windreamConnection.WDdrive + ":" + strPath + strFilename);
                                                oDoc = windreamConnection.oWMSession.GetWMObjectByPath(WINDREAMLib.WMEntity.WMEntityDocument, strPath + strFilename);

                                                if (oDoc != null)
                                                {
                                                    // Type and index values are set only if a type was
                                                    // found and the object can be edited and locked.
                                                    // Because of the short-circuit, LockFor runs only
                                                    // after the first two checks pass.
                                                    if(this.oDocType != null && oDoc.IsEditableFor(31) && oDoc.LockFor(31))
                                                    {
                                                        try
                                                        {
                                                            // Saved only when the type really changes. The index
                                                            // values below get their own Save.
                                                            if (oDoc.aObjectType.aName != this.oDocType.aName)
                                                            {
                                                                oDoc.aObjectType = this.oDocType;
                                                                oDoc.Save();
                                                            }

                                                            BindingList<Indexmapping> indexmap = cobraWD.getIndexMapping(this.docfield);
                                                            // Loaded once per document, then searched for each
                                                            // mapping that has content.
                                                            var oWmAttrs = windreamConnection.oWMSession.GetAllObjects(WINDREAMLib.WMEntity.WMEntityAttribute);

                                                            var origValue = 0;

                                                            foreach (Indexmapping currentMapping in indexmap)
                                                            {
                                                                var fieldname = currentMapping.windream;
                                                                // A windream field not found below keeps 0, the text type.
                                                                origValue = 0;
                                                                // Content is read from the mapped source column of
                                                                // this row. Empty content leaves the target
                                                                // attribute untouched.
                                                                var fieldcontent = cobraWD.parseContent(currentMapping.cobra, LogTableName, logid);

                                                                if (fieldcontent.Length > 0)
                                                                {
                                                                    foreach (WINDREAMLib.WMObject curObject in oWmAttrs)
                                                                    {
                                                                        // Only base attributes count; the first one whose
                                                                        // column name matches sets the type code.
                                                                        if ((curObject.GetVariableValue("szColumnName")) == fieldname && (curObject.GetVariableValue("szTableName")) == "BaseAttributes")
                                                                        {
                                                                            origValue = (int)curObject.GetVariableValue("dwAttrType");
                                                                            break;
                                                                        }
                                                                    }


                                                                    if (origValue == 2) // Int
                                                                    {

                                                                        int val = 0;
                                                                        // Failed parses give 0, and only positive values are
                                                                        // written, so "abc", "0" and "-5" all leave the
                                                                        // field unset.
                                                                        int.TryParse(fieldcontent, out val);

                                                                        if (val > 0)
                                                                        {
                                                                            oDoc.SetVariableValue(fieldname, val);
                                                                        }


                                                                    }
                                                                    else if (origValue == 3) // Float
                                                                    {
                                                                        // Parse errors here, and in the bool, timestamp,
                                                                        // currency and AT_DATE branches, are not caught
                                                                        // locally. They go to the catch below, which logs
                                                                        // the message, and the finally still unlocks the
                                                                        // object.
                                                                        oDoc.SetVariableValue(fieldname, float.Parse(fieldcontent));
                                                                    }
                                                                    else if (origValue == 4) // Bool
                                                                    {
                                                                        oDoc.SetVariableValue(fieldname, bool.Parse(fieldcontent));
                                                                    }
                                                                    else if (origValue == 5) // Date
                                                                    {
                                                                        // Date parse errors are swallowed, and dates in 1900
                                                                        // or earlier are skipped, so a bad date never stops
                                                                        // the rest of the mapping.
                                                                        try
                                                                        {
                                                                            var dt = DateTime.Parse(fieldcontent);
                                                                            if (dt.Year > 1900)
                                                                            {
                                                                                oDoc.SetVariableValue(fieldname, dt);
                                                                            }


                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                    }
                                                                    else if (origValue ==7) // Timestamp
                                                                    {
                                                                        var dt = DateTime.Parse(fieldcontent);
                                                                        if (dt.Year > 1900)
                                                                        {
                                                                            oDoc.SetVariableValue(fieldname, dt);
                                                                        }
                                                                    }
                                                                    else if (origValue == 8) // currency
                                                                    {
                                                                        oDoc.SetVariableValue(fieldname, float.Parse(fieldcontent));
                                                                    }
                                                                    else if (origValue == 9) // AT_DATE
                                                                    {
                                                                        oDoc.SetVariableValue(fieldname, DateTime.Parse(fieldcontent));
                                                                    }
                                                                    else
                                                                    {
                                                                        // Long text is cut: 1500 characters keep the first
                                                                        // 999, while exactly 1000 characters are written
                                                                        // whole.
                                                                        if(fieldcontent.Length > 1000)
                                                                        {
                                                                            oDoc.SetVariableValue(fieldname, fieldcontent.Substring(0,999));
                                                                        }
                                                                        else
                                                                        {
                                                                            oDoc.SetVariableValue(fieldname, fieldcontent);
                                                                        }
                                                               

                                                                    }


                                                                }
                                                            

                                                            }

                                                            // One Save writes all index values. The finally
                                                            // unlocks even if the loop or Save throws.
                                                            oDoc.Save();
                                                        }
                                                        finally
                                                        {
                                                            oDoc.unlock();
                                                        }
                                                    }



                                                }
                                            }

                                            if (oDoc != null)
                                            {

                                                // Marks the group as holding at least one stored
                                                // object, so the source file may be deleted after
                                                // all its rows are done.
                                                locked = true;

                                                if (!this.boolKeepDocLinks)
                                                {
                                                    // Without keeping links, the row is rewritten to the
                                                    // prefix plus object name, "#", version ID, ";" and
                                                    // version number. The prefix is what the outer query
                                                    // excludes next time.
                                                    uoW.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + LogTableName + "] SET [" + LogFieldName + "]=N'" + "WindreamECM*" + oDoc.aName?.Replace("'", "''") + "#" + oDoc.GetVariableValue("dwVersionID") + ";" + oDoc.GetVariableValue("dwVersionNumber") + "' WHERE [ID]='" + logid + "'");
                                                }
                                                targetLogging = windreamConnection.WDdrive + ":" + strPath + strFilename;
                                                // Counted once per row, so a group of three rows
                                                // sharing one file adds 3 even though only one copy
                                                // was made.
                                                this.migrated = this.migrated + 1;

                                                txtDocsMigrated.Text = this.migrated.ToString();
                                                txtDocsMigrated.Refresh();
                                            }
                                        }

                                        // A row whose target path stays empty still gets a log
                                        // line, with an empty target column.
                                        sourceLogging = filepath;

                                        logLine = string.Format("{0};{1};{2}", fileidentifier, sourceLogging, targetLogging);

                                        sbLogging.AppendLine(logLine);
                                    }
                                    catch (COMException ze) {
                                        // Exceptions from the store interop are logged with the
                                        // attempted target path. Processing then moves on to the
                                        // next row.
                                        logLine = string.Format("{0};{1};{2}", fileidentifier, filepath, (ze.Message + " (" + strPath + strFilename + ")"));
                                        sbLogging.AppendLine(logLine);
                                    }
                                    catch (Exception ex)
                                    {
                                        logLine = string.Format("{0};{1};{2}", fileidentifier, filepath, (ex.Message + " (" + strPath + strFilename + ")"));
                                        sbLogging.AppendLine(logLine);
                                    }
                                }
                                else
                                {
                                    logLine = string.Format("{0};{1};{2}", fileidentifier, "File Not Found", "");
                                    sbLogging.AppendLine(logLine);
                                }

                                // Counts every row checked, whether or not it migrated.
                                this.counter = this.counter + 1;
                                txtDocsChecked.Text = this.counter.ToString();
                                txtDocsChecked.Refresh();

                                // A full refresh, including the progress bar, happens once every
                                // 100 checked rows; in between only the label updates.
                                if (this.counter % 100 == 0)
                                {
                                    this.refreshForm();
                                }
                            }

                            // The source is deleted once per group, only after all its rows are
                            // processed and only if one of them ended with a stored object.
                            if (locked && this.boolDeleteAfterCopy)
                            {
                                File.Delete(filepath);
                            }
                            reader2.Close();
                        }
                        catch
                        {
                            // Any failure not caught inside, including a failing inner query, gets
                            // one log line for the group; the loop then goes on with the next
                            // value.
                            logLine = string.Format("{0};{1};{2}", fileidentifier, "Error", "");
                            sbLogging.AppendLine(logLine);
                        }

                    }
                    
                 }

                if (this.boolLogFile)
                {
                    // Any log from an earlier run is replaced. Every run writes to the same file
                    // name in the temp folder.
                    File.Delete(Path.GetTempPath() + "/cobra-windream-migration-log.csv");
                    File.WriteAllText(Path.GetTempPath() + "/cobra-windream-migration-log.csv", sbLogging.ToString());
                    // The button copies the form's Enabled state and is shown only when a log file
                    // was written.
                    btnOpenLog.Visible = this.Enabled;
                    btnOpenLog.Refresh();
                }
                sbLogging = null;
                // The finish button is enabled only here, once the whole loop has ended.
                btnFinish.Enabled = true;
                btnFinish.Text = "Fertig !";
                labelHeader.Text = "Dokumentenübernahme beendet";
                CL_Functions.logUsage("windream Dokumentenübernahme beendet: " + LogTableName + "." + LogFieldName);

                // Restarts the listening that was stopped before the loop.
                cobraWD.StartIndexListening();
                reader1.Close();
                this.refreshForm();
                // Committed only once, at the very end of the run.
                uoW.CommitChanges();
            }
        }

        /// <summary>
        /// function to refresh the form after certain steps in migration
        /// </summary>
        public void refreshForm()
        {

            // Repaints every counter at once. Within this class it is called only when total is
            // above zero, so the divide below never sees zero.
            this.txtDocsTotal.Text = this.total.ToString();
            this.txtDocsTotal.Refresh();
            this.txtDocsChecked.Text = this.counter.ToString();
            this.txtDocsChecked.Refresh();

            // Integer percentage of rows checked. For example, 250 of 1000 gives 25. The result is
            // whole even though status is a float.
            this.status = (100*this.counter) / this.total;
            if (this.limitDocs > 0)
            {
                // With a limit the bar tracks migrations against the limit. For example, 30
                // migrated of 120 gives 25.
                this.MigProgress.Position = (100 * this.migrated) / this.stopLimit;
            }
            else
            {
                this.MigProgress.Position = (int)this.status;
            }

            this.txtDocsMigrated.Text = this.migrated.ToString();
            this.txtDocsMigrated.Refresh();
            this.MigProgress.Refresh();

            // A forced repaint is needed because the caller keeps the UI thread busy and the
            // message loop cannot paint.
            this.Refresh();
        }

        /// <summary>
        /// event functio to hide form on click (bottom button)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseDlg(object sender, EventArgs e)
        {
            // The finish button and the close button both run this handler, so both return OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// event function to open migration logfile (if needed and selected)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openLog(object sender, EventArgs e)
        {
            // Opens the log file that the Load handler wrote, using the shell's default program
            // for the file type.
            System.Diagnostics.Process.Start(Path.GetTempPath() + "/cobra-windream-migration-log.csv");
        }
    }
}
