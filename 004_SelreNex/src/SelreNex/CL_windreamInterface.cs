/*
 * Loads an XML settings document stored in the DMS settings table and uses it to derive a folder
 * path, a document type and an index mapping for a record of the host database. The constructor
 * parses the XML and reads its root path once. The lookup methods then search the
 * TableConfiguration nodes for one whose TableName equals the given docfield. getTranslatedPath
 * resolves each path keyword through parseContent, which maps user-level names to logical ones
 * with a shared CL_DMSSettings and loads the record and its parent records from the unit of work.
 * getIndexMapping fills a static column-to-attribute cache from the WINDREAMLib session on first
 * use, and the two listening methods switch the index service through WMIndexServerLib.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Cobra.Common;
using Cobra.Common.UnitOfWorkManagement;
using System.Xml;
using System.ServiceProcess;
using UnitOfWorkManagement = Cobra.Common.UnitOfWorkManagement;


namespace SelreNex
{
    public class CL_windreamInterface : CobraCommandBase
    {
        private static readonly string tableName = Properties.Resources.CL_DBTable_DMSSettings;
        
        /// <summary>
        /// Text of /Settings/CobraRoot and the prefix of every path built here; it stays null if
        /// the constructor did not reach that node.
        /// </summary>
        private string rootpath;
        private XmlDocument xdoc;
        /// <summary>
        /// True only when the XML parsed and CobraRoot was read. The other members dereference
        /// xdoc, which is still null when the setting was empty, so callers should check this flag
        /// first.
        /// </summary>
        public bool configexists;
        /// <summary>
        /// Static, so every instance queries through the same settings object.
        /// </summary>
        private static readonly CL_DMSSettings currentDmsSettings = new CL_DMSSettings();
       /// <summary>
       /// Static cache keyed by column name with the attribute name as value, shared by all
       /// instances and filled by BuildIndex.
       /// </summary>
       private static Dictionary<string, string> dict = new Dictionary<string, string>();
        public readonly UnitOfWorkManagement.CobraUnitOfWork _uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
       
        /// <summary>
        /// Created per instance; BuildIndex enumerates attribute objects through its oWMSession.
        /// </summary>
        private CL_windreamConnection windreamConnection = new CL_windreamConnection();
        /// <summary>
        /// parseContent runs its CREATEDBY lookup only while this is "".
        /// </summary>
        private string benutzerzeichen = "";
        public CL_windreamInterface()
        {
            this.Caption = Properties.Resources.CL_LibraryDescription_CL_windreamInterface;

            // GetValue matches provider and property without regard to case and returns "" when no
            // settings row exists.
            string setting_windreamECM = currentDmsSettings.GetValue("WindreamECM", "ProviderTag");


            // An empty setting shows an error dialog and returns early, leaving xdoc and rootpath
            // null.
            if (setting_windreamECM.Length == 0)
            {
                Form dlg_Fehler = new Dlg_StatusMessage(
                    CL_Functions.getLanguageString("windreamSystemInfo"),
                    CL_Functions.getLanguageString("windreamConfigMissing"),
                    Properties.Resources.cancel_32x32);

                dlg_Fehler.ShowDialog();
                configexists = false;
                return;
            }

            try
            {               
                xdoc = new XmlDocument();
                xdoc.LoadXml(setting_windreamECM);

                // The flag is set before CobraRoot is read; if that node is missing, pathnode is
                // null, the dereference throws, and the catch resets the flag to false.
                configexists = true;

                XmlNode pathnode = xdoc.SelectSingleNode("/Settings/CobraRoot");
                rootpath = pathnode.InnerText;
            }
            catch
            {
                // Reached on malformed XML as well as on a missing CobraRoot node.
                Form dlg_Fehler = new Dlg_StatusMessage(
                    CL_Functions.getLanguageString("windreamSystemInfo"),
                    CL_Functions.getLanguageString("windreamConfigInvalid"),
                    Properties.Resources.cancel_32x32);

                dlg_Fehler.ShowDialog();

                configexists = false;
            }
        }

        /// <summary>
        /// List of tables registered in KONFIGURATION
        /// </summary>
        /// <returns></returns>
        public List<string> getTableConfigs()
        {
            List<string> result = new List<string>();

            // Names come back in document order; a TableConfiguration without a TableName child
            // throws NullReferenceException.
            foreach (XmlNode configurationnode in xdoc.SelectNodes("/Settings/TableConfigurations/TableConfiguration"))
            {
                result.Add(configurationnode["TableName"].InnerText);
            }

            return result;
        }

       
        /// <summary>
        /// Build the windream index in cache
        /// </summary>
        private void BuildIndex()
        {
            // Keeps only attributes whose szTableName is "BaseAttributes", mapping szColumnName to
            // szAttrName.
            foreach (WINDREAMLib.WMObject attrib in windreamConnection.oWMSession.GetAllObjects(WINDREAMLib.WMEntity.WMEntityAttribute))
            {
                if (attrib.GetVariableValue("szTableName") == "BaseAttributes")
                {
                    // Dictionary.Add throws if the same column name appears twice, and
                    // getIndexMapping calls this method outside its try block.
                    dict.Add((string)attrib.GetVariableValue("szColumnName"), (string)attrib.GetVariableValue("szAttrName"));
                }
            }
        }

        /// <summary>
        /// Get the path chart from configuration
        /// </summary>
        /// <param name="docfield"></param>
        /// <returns></returns>
        public string getPath(string docfield)
        {
            // Builds a path template, not real values: each non-empty keyword is followed by its
            // delimiter.
            XmlNodeList notelistvollstaendig = xdoc.SelectNodes("/Settings/TableConfigurations/TableConfiguration");                       
            string pathitems = "";
            string filename = "";

            foreach (XmlNode tablenode in notelistvollstaendig)
            {
                // The loop does not stop at the first match, so every configuration with this name
                // adds its items.
                if (tablenode["TableName"].InnerText == docfield)
                {
                    foreach (XmlNode pathitem in tablenode.SelectNodes("PathItems/PathItem"))
                    {
                        if (pathitem["Keyword"].InnerText != "")
                        {
                            pathitems = pathitems + pathitem["Keyword"].InnerText + pathitem["Delimiter"].InnerText;
                        }
                    }
                    // The comparison is exact and case-sensitive, so only "true" appends the
                    // literal placeholder text.
                    if (tablenode["AttachFilename"].InnerText == "true")
                    {
                        filename = "Dateiname";
                    }
                }
            }
            // With rootpath "D:\Root" and items (A.B, "\") and (Datum, ""), the result is
            // "D:\Root\A.B\Datum".
            return rootpath + "\\" + pathitems + filename;
        }

        /// <summary>
        /// Get the attributes configuration
        /// </summary>
        /// <param name="docfield"></param>
        /// <returns></returns>
        public BindingList<Indexmapping> getIndexMapping(string docfield)
        {
            BindingList<Indexmapping> indexresult = new BindingList<Indexmapping>();

            XmlNodeList notelistvollstaendig = xdoc.SelectNodes("/Settings/TableConfigurations/TableConfiguration");

            // The cache is built only while empty, so a build that found no attributes is repeated
            // on the next call.
            if (dict is null || dict.Count == 0)
            {
                BuildIndex();
            }

            try
            {
                foreach (XmlNode tablenode in notelistvollstaendig)
                {
                    if (tablenode["TableName"].InnerText == docfield)
                    {
                        foreach (XmlNode indexmapping in tablenode.SelectNodes("IndexMapping/CobraWindreamMapping"))
                        {
                            // A mapping is kept only when CobraIndex is non-empty and its
                            // WindreamIndex/ColumnName is a key in the cache, so the dict lookup
                            // below cannot miss.
                            if (indexmapping["CobraIndex"].InnerText != "" && dict.ContainsKey(indexmapping.SelectSingleNode("WindreamIndex")["ColumnName"].InnerText))
                            {

                                indexresult.Add(new Indexmapping(
                                        indexmapping["CobraIndex"].InnerText,
                                        indexmapping.SelectSingleNode("WindreamIndex")["ColumnName"].InnerText,
                                        dict[indexmapping.SelectSingleNode("WindreamIndex")["ColumnName"].InnerText]
                                        ));
                            }
                        }
                    }
                }
            }
            catch 
            {
                // Any failure while reading mappings, such as a missing child element, shows a
                // dialog; the entries collected before the failure are still returned.
                Form dlg_Fehler = new Dlg_StatusMessage(
                CL_Functions.getLanguageString("windreamSystemInfo"),
                CL_Functions.getLanguageString("windreamIndexesFailed"),
                Properties.Resources.cancel_32x32);

                dlg_Fehler.ShowDialog();
            }
            return indexresult;
        }

        /// <summary>
        /// Get the windream Classname for the folder configuration
        /// </summary>
        /// <param name="docfield"></param>
        /// <returns></returns>
        public string getDocumentType(string docfield)
        {

            foreach (XmlNode tablenode in xdoc.SelectNodes("/Settings/TableConfigurations/TableConfiguration"))
            {
                if (tablenode["TableName"].InnerText == docfield)
                {
                    // Returns the DocumentType/Name text of the first matching configuration, or
                    // "" if none matches.
                    return tablenode["DocumentType"].SelectSingleNode("Name").InnerText;
                }
            }
            return "";
        }

        public string getRootPath()
        {
            return rootpath;
        }

        internal void StopIndexListening()
        {
            try
            {
                // Creates the index-server control object and calls ListeningStop through its
                // IWMIdxSvControl2 interface; any failure shows a message box instead of throwing.
                WMIndexServerLib.WMIdxSvControl winIndexSvControl = new WMIndexServerLib.WMIdxSvControl();
                WMIndexServerLib.IWMIdxSvControl2 winIndexSvControl2 = (WMIndexServerLib.IWMIdxSvControl2)winIndexSvControl;

                winIndexSvControl2.ListeningStop();
            }
            catch 
            {
                MessageBox.Show("windream Index Dienst konnte nicht gestoppt werden.");
            }
        }

        internal void StartIndexListening()
        {
            try
            {
                // Mirrors StopIndexListening but calls ListeningStart.
                WMIndexServerLib.WMIdxSvControl winIndexSvControl = new WMIndexServerLib.WMIdxSvControl();
                WMIndexServerLib.IWMIdxSvControl2 winIndexSvControl2 = (WMIndexServerLib.IWMIdxSvControl2)winIndexSvControl;

                winIndexSvControl2.ListeningStart();
            }
            catch 
            {
                MessageBox.Show("windream Index Dienst konnte nicht gestartet werden.");
            }
        }

        public override void Execute()
        {
            MessageBox.Show(Properties.Resources.CL_LibraryDescription_CL_windreamInterface);
        }

        /// <summary>
        /// Build the final path with all the values from database
        /// </summary>
        /// <param name="docfield"></param>
        /// <param name="checkTable"></param>
        /// <param name="dataid"></param>
        /// <returns></returns>
        internal string getTranslatedPath(string docfield, string checkTable, int dataid)
        {
            // Like getPath, but each keyword is replaced by its value for record dataid in
            // checkTable and then cut to the FromPos/Length window.
            XmlNodeList notelistvollstaendig = xdoc.SelectNodes("/Settings/TableConfigurations/TableConfiguration");
            string pathitems = "";
            

            foreach (XmlNode tablenode in notelistvollstaendig)
            {
                if (tablenode["TableName"].InnerText == docfield)
                {
                    foreach (XmlNode pathitem in tablenode.SelectNodes("PathItems/PathItem"))
                    {
                        if (pathitem["Keyword"].InnerText != "")
                        {
                            string keywordvalue = "";
                            int parsepos = 0, parselen = 0;

                            keywordvalue = parseContent(pathitem["Keyword"].InnerText, checkTable, dataid);
                            // An empty or non-numeric FromPos or Length parses as 0.
                            int.TryParse(pathitem["FromPos"].InnerText, out parsepos);
                            int.TryParse(pathitem["Length"].InnerText, out parselen);

                            // For the value "ABCDEFGH": FromPos 2, Length 3 gives "CDE"; FromPos
                            // 6, Length 5 reaches the end and gives "GH"; FromPos 9 leaves the
                            // value unchanged. With FromPos 0 and Length 0, a non-empty value
                            // becomes "".
                            if (parsepos < keywordvalue.Length)
                            {
                                if (parsepos + parselen < keywordvalue.Length)
                                {
                                    keywordvalue = keywordvalue.Substring(parsepos, parselen);
                                }
                                else
                                {
                                    keywordvalue = keywordvalue.Substring(parsepos);
                                }
                            }
                            pathitems = pathitems + keywordvalue + pathitem["Delimiter"].InnerText;                            
                        }
                    }                    
                }
            }
            // No file name is appended here; addCompleteFilename tells the caller whether one
            // belongs.
            return rootpath + "\\" + pathitems;
        }

        /// <summary>
        /// Decide wether filename should be added to path or not
        /// </summary>
        /// <param name="docfield"></param>
        /// <param name="checkTable"></param>
        /// <param name="dataid"></param>
        /// <returns></returns>
        internal bool addCompleteFilename(string docfield, string checkTable, int dataid)
        {
            // Only docfield and the exact text "true" in AttachFilename decide the answer.
            foreach (XmlNode tablenode in xdoc.SelectNodes("/Settings/TableConfigurations/TableConfiguration"))
            {
                if (tablenode["TableName"].InnerText == docfield && tablenode["AttachFilename"].InnerText == "true")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parse the content of keywords
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="table"></param>
        /// <param name="dataid"></param>
        /// <returns></returns>
        internal string parseContent(string keyword, string table, int dataid)
        {
            // result starts as the keyword itself, so a keyword that matches no rule below is
            // returned as written, trimmed.
            string result = keyword;

            if (keyword.Contains("."))
            {
                // "Table.Field" is split into user-level table and field names; parts after the
                // second are ignored.
                string[] keywordParts = keyword.Split('.');
                string currentlogicaltable = currentDmsSettings.GetLogicalTableName(keywordParts[0], keywordParts[1]);
                string currentlogicalfield = currentDmsSettings.GetLogicalFieldName(keywordParts[0], keywordParts[1]);

                DevExpress.Xpo.Metadata.XPClassInfo objMetaInfo;

                Cobra.Common.Database.Data.Address address_cobra = null;
                Cobra.Common.Database.Data.Contact contact_cobra = null;
                Cobra.Common.Database.Data.DynamicClass additional_cobra = null;
                Cobra.Common.Database.Data.DynamicClass subtable_cobra = null;
                Cobra.Common.Database.Data.DynamicClass free_cobra = null;

                try
                {
                    // The record's own table decides what gets loaded: ADDRESSES loads the
                    // address, CONTACT the contact and its address, ADDITIONAL the row and its
                    // address, SUBTABLE the row, its parent and the parent's address, and FREE the
                    // row alone.
                    if (table.Contains("ADDRESSES"))
                    {
                        address_cobra = _uow.GetObjectByKey<Cobra.Common.Database.Data.Address>(dataid);
                    }
                    else if (table.Contains("CONTACT"))
                    {
                        contact_cobra = _uow.GetObjectByKey<Cobra.Common.Database.Data.Contact>(dataid);
                        // A contact's SUPERID holds the key of its address.
                        address_cobra = _uow.GetObjectByKey<Cobra.Common.Database.Data.Address>(int.Parse(contact_cobra.GetMemberValue("SUPERID").ToString()));
                    }
                    else
                    {
                        objMetaInfo = _uow.GetClassInfo("", table);
                        if (table.Contains("ADDITIONAL"))
                        {
                            additional_cobra = _uow.GetObjectByKey(objMetaInfo, dataid) as Cobra.Common.Database.Data.DynamicClass;
                            address_cobra = _uow.GetObjectByKey<Cobra.Common.Database.Data.Address>(int.Parse(additional_cobra.GetMemberValue("SUPERID").ToString()));
                        }
                        else if (table.Contains("SUBTABLE"))
                        {
                            subtable_cobra = _uow.GetObjectByKey(objMetaInfo, dataid) as Cobra.Common.Database.Data.DynamicClass;
                            // The parent table is found through the foreign key on SUPERID, and
                            // the parent row is kept in additional_cobra so that its own SUPERID
                            // leads to the address.
                            DevExpress.Xpo.Metadata.XPClassInfo objMetaInfo2 = _uow.GetClassInfo("", currentDmsSettings.GetParentTable(table, "SUPERID"));
                            additional_cobra = _uow.GetObjectByKey(objMetaInfo2, subtable_cobra.GetMemberValue("SUPERID")) as Cobra.Common.Database.Data.DynamicClass;
                            address_cobra = _uow.GetObjectByKey<Cobra.Common.Database.Data.Address>(int.Parse(additional_cobra.GetMemberValue("SUPERID").ToString()));
                        }
                        else if (table.Contains("FREE"))
                        {
                            free_cobra = _uow.GetObjectByKey(objMetaInfo, dataid) as Cobra.Common.Database.Data.DynamicClass;
                        }
                    }


                    // The keyword's logical table picks which loaded object supplies the field; if
                    // no loaded object fits, result keeps the keyword text.
                    if (currentlogicaltable.Contains("ADDRESSES") && address_cobra != null)
                    {
                        result = address_cobra.GetMemberValue(currentlogicalfield).ToString();
                    }
                    else if (currentlogicaltable.Contains("CONTACTS") && contact_cobra != null)
                    {
                        result = contact_cobra.GetMemberValue(currentlogicalfield).ToString();
                    }
                    else if (currentlogicaltable.Contains("ADDITIONAL") && additional_cobra != null)
                    {
                        result = additional_cobra.GetMemberValue(currentlogicalfield).ToString();
                    }
                    else if (currentlogicaltable.Contains("SUBTABLE") && subtable_cobra != null)
                    {
                        result = subtable_cobra.GetMemberValue(currentlogicalfield).ToString();
                    }
                    else if (currentlogicaltable.Contains("FREE") && free_cobra != null)
                    {
                        result = free_cobra.GetMemberValue(currentlogicalfield).ToString();
                    }
                }
                catch
                {
                    // Any failure, such as a record that is not found or a SUPERID that does not
                    // parse, turns the keyword into an empty string.
                    return "";
                }
            }
            else if (keyword.Equals("Benutzerzeichen"))
            {
                if (benutzerzeichen == "")
                {
                    using SqlDataReader reader = _uow.ExecuteReader("SELECT CREATEDBY FROM [" + _uow.DatabaseName + "].[dbo].[" + CL_DMSSettings.EscapeSqlIdentifier(table) + "] WHERE ID='" + dataid.ToString() + "'");
                    if (reader.Read())
                    {
                        result = string.Format("{0}", reader.GetString(0));
                    }
                    reader.Close();
                }
            }
            else if (keyword.Equals("Datum"))
            {
                // Today's date as four-digit year, month and day separated by hyphens.
                result = DateTime.Now.ToString("yyyy-MM-dd");
            }
            // Trimming applies to every branch, including keywords returned unchanged.
            return result.Trim();
        }
    }
}
