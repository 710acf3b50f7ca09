/*
 * Reads and writes the logger level in a log4net-style XML file, and saves and loads the auto-sync
 * settings as an `AutoSyncXML` document under `CobraMain.SystemPath`. `GetLogLevel` and
 * `StoreLogLevel` never throw. Each returns a tuple whose first element carries any caught
 * exception. `SaveAutoSyncSettings` builds a new `AutoSyncXML` from the server text fields,
 * credentials and flags, then writes it through `WriteXmlFile`, which replaces the whole file.
 * `LoadAutoSyncXML` reads it back through `ReadXmlFile`.
 */
using SelreNex.CL_Newsletter;
using SelreNex.Dialogs;
using SelreNex.Entities;
using SelreNex.Logger;
using SelreNex.staticFunctions;
using Cobra.Common;
using DevExpress.Utils.CommonDialogs.Internal;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using static SelreNex.staticFunctions.Functions;

namespace SelreNex.Modules
{
    public class FileHandler
    {
        private readonly IARXLogger logger;

        public FileHandler(IARXLogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// The result is "WARN" unless the file has a logger node whose level child carries a value
        /// attribute. That includes a failed load, whose exception comes back as the first tuple
        /// element. The XPath "//log4net/logger" takes the first logger directly under any log4net
        /// element in document order.
        /// </summary>
        public (Exception, string) GetLogLevel(string fileName)
        {
            string logLevel = "WARN";
            // `SystemPath` is joined to the folder by plain concatenation before `Path.Combine`,
            // so the folder text must supply its own leading backslash.
            string filePath = Path.Combine(CobraMain.SystemPath + @"\RenraNex\\Einstellungen", fileName);

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);

                XmlNode loggerNode = doc.SelectSingleNode("//log4net/logger");
                if (loggerNode == null)
                {
                    return (null, logLevel);
                }

                // Finde den level-Knoten im logger-Knoten
                XmlNode levelNode = loggerNode.SelectSingleNode("level");
                // The `Attributes` indexer yields null when the element has no value attribute, so
                // both checks are needed before reading `Value`.
                if (levelNode == null || levelNode.Attributes["value"] == null)
                {
                    return (null, logLevel);
                }

                logLevel = levelNode.Attributes["value"].Value;
            }
            catch (Exception ex)
            {
                return (ex, logLevel);
            }

            return (null, logLevel);
        }

        /// <summary>
        /// Only overwrites an existing value attribute; it never creates missing nodes. A file
        /// without them returns (null, false) and stays untouched. The level string is written
        /// exactly as given.
        /// </summary>
        public (Exception, bool) StoreLogLevel(string logLevel, string fileName)
        {
            string filePath = Path.Combine(CobraMain.SystemPath + @"\RenraNex\\Einstellungen", fileName);
            bool success = false;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);

                XmlNode loggerNode = doc.SelectSingleNode("//log4net/logger");
                if (loggerNode != null)
                {
                    XmlNode levelNode = loggerNode.SelectSingleNode("level");
                    if (levelNode != null && levelNode.Attributes["value"] != null)
                    {
                        levelNode.Attributes["value"].Value = logLevel;
                        // The document is saved back to the same path only after the attribute
                        // changed, so `success` is true only after a successful save.
                        doc.Save(filePath);
                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                return (ex, false);
            }

            return (null, success);
        }
        /// <summary>
        /// `listManagementFull` ends up in `ListManagementMode`. The nullable day interval and
        /// start time pass through unchanged. The returned object reflects the inputs even when
        /// writing the file failed.
        /// </summary>
        public AutoSyncXML SaveAutoSyncSettings(string xmlFileName, List<ButtonEdit> serverList, 
            string userName, string password, bool adLogin,
            int intervalOverall, int intervalType, int? intervalDays, DateTime? startTime,
            bool export = false, bool report = false,
            bool registration = false, bool listManagement = false,
            bool listManagementFull = false)
        {
            string path = CobraMain.SystemPath + xmlFileName;
            AutoSyncXML autoSync = new AutoSyncXML
            {
                DataBase = new System.Collections.Generic.List<string>()
            };
            foreach (ButtonEdit item in serverList)
            {
                // Blank entries and a bare ".adl" are skipped. Otherwise the suffix is appended
                // once: "Kunden" becomes "Kunden.adl", while "Kunden.adl" stays as is. The
                // ordinal, case-sensitive check turns "Kunden.ADL" into "Kunden.ADL.adl".
                if (item.Text != null && item.Text != "" && item.Text != ".adl")
                {
                    string databaseName;
                    if (!item.Text.EndsWith(".adl", StringComparison.Ordinal))
                    {
                        databaseName = item.Text + ".adl";
                    }
                    else
                    {
                        databaseName = item.Text;
                    }
                    autoSync.DataBase.Add(databaseName);
                }
            }
            autoSync.UserName = userName;
            // A null password becomes an empty string so `Encrypt` always receives a string. Only
            // the encrypted form is stored.
            if (password == null)
            {
                password = "";
            }
            autoSync.password = CL_Secure_Password.Encrypt(password);
            autoSync.Adlogin = adLogin;
            autoSync.Export = export;
            autoSync.Report = report;
            autoSync.Registration = registration;
            autoSync.ListManagement = listManagement;
            autoSync.IntervalOverall = intervalOverall;
            autoSync.IntervalType = intervalType;
            autoSync.DayInterval = intervalDays;
            autoSync.StartDate = startTime;
            autoSync.ListManagementMode = listManagementFull;
            
            try
            {
                XmlSerializer writerAutoSync = new XmlSerializer(typeof(AutoSyncXML));
                WriteXmlFile(path, writerAutoSync, autoSync);
            }
            catch (Exception e)
            {
                // Every exception, whatever its cause, is reported to the user as missing rights
                // and then logged.
                XtraMessageBox.Show($"Fehlende Nutzerrechte zum Speichern der Konfiguration.\r\nBitte wenden Sie sich an einen Administrator", "Fehlende Berechtigung", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                logger.Error(e);
            }

            return autoSync;
        }

        /// <summary>
        /// Sets only databases, user name, password and the AD flag. All other properties keep the
        /// defaults of a new `AutoSyncXML`. Because the file is recreated, saving through this
        /// overload replaces any interval or module flags stored before.
        /// </summary>
        public AutoSyncXML SaveAutoSyncSettings(string xmlFileName, List<ButtonEdit> serverList,
            string userName, string password, bool adLogin)
        {
            string path = CobraMain.SystemPath + xmlFileName;
            AutoSyncXML autoSync = new AutoSyncXML
            {
                DataBase = new System.Collections.Generic.List<string>()
            };
            foreach (ButtonEdit item in serverList)
            {
                if (item.Text != null && item.Text != "" && item.Text != ".adl")
                {
                    string databaseName;
                    if (!item.Text.EndsWith(".adl", StringComparison.Ordinal))
                    {
                        databaseName = item.Text + ".adl";
                    }
                    else
                    {
                        databaseName = item.Text;
                    }
                    autoSync.DataBase.Add(databaseName);
                }
            }
            autoSync.UserName = userName;
            if (password == null)
            {
                password = "";
            }
            autoSync.password = CL_Secure_Password.Encrypt(password);
            autoSync.Adlogin = adLogin;

            try
            {
                XmlSerializer writerAutoSync = new XmlSerializer(typeof(AutoSyncXML));
                WriteXmlFile(path, writerAutoSync, autoSync);
            }
            catch (Exception e)
            {
                XtraMessageBox.Show($"Fehlende Nutzerrechte zum Speichern der Konfiguration.\r\nBitte wenden Sie sich an einen Administrator", "Fehlende Berechtigung", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                logger.Error(e);
            }
            return autoSync;
        }

        #region XML

        /// <summary>
        /// Creates only the fixed settings folder under `SystemPath`. The target path comes from
        /// the caller. `File.Create` truncates an existing file before the object is serialized
        /// into it.
        /// </summary>
        public void WriteXmlFile(string path, XmlSerializer writer, object obj)
        {
            if (!Directory.Exists(CobraMain.SystemPath + "Renranex\\Einstellungen"))
            {
                Directory.CreateDirectory(CobraMain.SystemPath + "Renranex\\Einstellungen");
            }
            FileStream file = File.Create(path);

            writer.Serialize(file, obj);

            file.Close();
        }

        /// <summary>
        /// The serializer must have been built for `AutoSyncXML`, or the cast fails.
        /// Deserialization errors are not caught here or in `LoadAutoSyncXML`.
        /// </summary>
        AutoSyncXML ReadXmlFile(string path, XmlSerializer reader)
        {
            using (StreamReader file = new StreamReader(path))
            {
                return (AutoSyncXML)reader.Deserialize(file);
            }
        }

        public AutoSyncXML LoadAutoSyncXML(string fileName)
        {
            string path = string.Empty;
            try
            {
                // If evaluating `CobraMain.SystemPath` throws, the file name is used on its own as
                // the path.
                path = CobraMain.SystemPath + fileName;
            }
            catch
            {
                path = fileName;
            }
            if (File.Exists(path))
            {
                XmlSerializer reader = new XmlSerializer(typeof(AutoSyncXML));
                return ReadXmlFile(path, reader);
            }
            else
            {
                // A missing file yields an object with an empty `DataBase` list, so callers can
                // iterate it without a null check.
                return new AutoSyncXML
                {
                    DataBase = new System.Collections.Generic.List<string>()
                };
            }
        }
        #endregion

    }
}
