/*
 * Records which client machine runs the installed program and reads that record back. Constructing
 * cls_DBTable_Main_Clients makes sure the clients table exists in the system database, then calls
 * SetSettings. SetSettings gathers the computer name, the screen size or terminal-server flag, the
 * processor, the operating system, and the install location, name and version found among the
 * registry uninstall entries. It then inserts or updates the row for that PcName. cls_oClientPC
 * loads such a row by computer name into plain properties. Both classes reach the system database
 * through static unit-of-work fields and double single quotes in values embedded in SQL.
 */
using System;
using System.Windows.Forms;
using System.Management;
using System.Linq;

using Microsoft.Win32;

using Cobra;
using Cobra.Common;

using Cobra.Common.UnitOfWorkManagement;

using CobraUtilities;

namespace SelreNex
{
    /// <summary>
    /// Holds one clients-table row; status is not a column of the table and is set to -1 by the
    /// name-based constructor.
    /// </summary>
    public class cls_oClientPC
    {
        private static readonly string tableName = Properties.Resources.CL_DBTable_Main_Clients;

        private static readonly CobraUnitOfWork uoWSys = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;

        public string pcname { get; set; }
        public string pcip { get; set; }
        public DateTime? logindate { get; set; }
        public string product { get; set; }
        public string version { get; set; }
        public string programdir { get; set; }
        public string os { get; set; }
        public string cpu { get; set; }
        public string monitor { get; set; }
        public int status { get; set; }

        /// <summary>
        /// Starts every text property as "" and logindate as null, while status keeps its default
        /// 0.
        /// </summary>
        public cls_oClientPC()
        {
            pcname = "";
            pcip = "";
            logindate = null;
            product = "";
            version = "";
            programdir = "";
            os = "";
            cpu = "";
            monitor = "";
        }
        /// <summary>
        /// Only the first row returned is read, because CreateTable declares no key on PcName. A
        /// null rechner becomes '' in the query and so matches rows with an empty PcName.
        /// </summary>
        public cls_oClientPC(string rechner)
        {

            var oDataReader = uoWSys.ExecuteReader("SELECT [PcName],[PcIP], [LastLogin], [cobraClient],[cobraVersion],[ProgramDir],[OS],[CPU],[Monitor] FROM [" + uoWSys.DatabaseName + "].[dbo].[" + Properties.Resources.CL_DBTable_Main_Clients + "] WHERE [PcName] ='" + rechner?.Replace("'", "''") + "'");

            if (oDataReader.Read())
            {
                // NULL columns are skipped, so the matching string property stays null here,
                // unlike the not-found branch, which sets "".
                if (!oDataReader.IsDBNull(0)) { pcname = string.Format("{0}", oDataReader.GetString(0)); }
                if (!oDataReader.IsDBNull(1)) { pcip = string.Format("{0}", oDataReader.GetString(1)); }
                if (!oDataReader.IsDBNull(2)) { logindate = oDataReader.GetDateTime(2); }
                if (!oDataReader.IsDBNull(3)) { product = string.Format("{0}", oDataReader.GetString(3)); }
                if (!oDataReader.IsDBNull(4)) { version = string.Format("{0}", oDataReader.GetString(4)); }
                if (!oDataReader.IsDBNull(5)) { programdir = string.Format("{0}", oDataReader.GetString(5)); }
                if (!oDataReader.IsDBNull(6)) { os = string.Format("{0}", oDataReader.GetString(6)); }
                if (!oDataReader.IsDBNull(7)) { cpu = string.Format("{0}", oDataReader.GetString(7)); }
                if (!oDataReader.IsDBNull(8)) { monitor = string.Format("{0}", oDataReader.GetString(8)); }
                // status is -1 whether or not a row was found, so it does not tell the two cases
                // apart; an empty pcname does.
                status = -1;
            }
            else
            {
                pcname = "";
                pcip = "";
                logindate = null;
                product = "";
                version = "";
                programdir = "";
                os = "";
                cpu = "";
                monitor = "";
                status = -1;
            }

            oDataReader.Close();
        }
    }

    public class cls_DBTable_Main_Clients : CobraCommandBase
    {
        private static readonly string tableName = Properties.Resources.CL_DBTable_Main_Clients;

        private static readonly CobraUnitOfWork uoWSys = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;


        /// <summary>
        /// Creating the command writes this machine's row as a side effect whenever the table
        /// exists or could be created.
        /// </summary>
        public cls_DBTable_Main_Clients()
        {
            Caption = Properties.Resources.CL_LibraryDescription_CL_DBTable_Main_Clients;
            if (CheckInstallation() == 1)
            {
                SetSettings();
            }
        }

        /// <summary>
        /// Returns 1 when the table is present or was just created, and 0 when creation failed,
        /// because Convert.ToInt32 maps the bool from CreateTable.
        /// </summary>
        public int CheckInstallation()
        {

            if (!DoesTableExist())
            {
                return System.Convert.ToInt32(CreateTable());
            }
            else
            {
                return 1;
            }

        }

        static public bool DoesTableExist()
        {

            if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM sys.tables WHERE name = '" + tableName + "'").ToString() == "0")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override void Execute()
        {
            //MessageBox mit Informationsgehalt
            _ = MessageBox.Show(Properties.Resources.CL_LibraryDescription_CL_DBTable_Main_Clients);
        }

        public void SetSettings()
        {

            //Server abfragen
            string pcname = SystemInformation.ComputerName;
            // In a remote session the monitor size is not stored; this flag later replaces it with
            // "(Terminalserver)".
            bool myblnIsTerminalServer = SystemInformation.TerminalServerSession;

            //Monitor abfragen
            var monitorheight = SystemInformation.PrimaryMonitorSize.Height;
            var monitorwidth = SystemInformation.PrimaryMonitorSize.Width;

            //verwendeten Prozessor abfragen
            string processorName = (string)new ManagementObjectSearcher("SELECT * FROM Win32_Processor").Get().Cast<ManagementObject>().First()["Name"];

            //verwendete OS abfragen
            ManagementObject oselement = new ManagementObjectSearcher("select * from Win32_OperatingSystem").Get().Cast<ManagementObject>().First();
            // Only the first processor and the first OS object returned by WMI are used, and First
            // throws if a query returns none. A trimmed caption "X", version "1.2" and
            // architecture "64-bit" give "X 1.2 (64-bit)".
            string myos = ((string)oselement["Caption"]).Trim() + " " + (string)oselement["Version"] + " (" + (string)oselement["OSArchitecture"] + ")";

            //Pfad und Programmname auslesen
            string myfilepath = System.String.Empty;
            string myprogramname = System.String.Empty;
            string myprogramversion = System.String.Empty;
            string mymonitor = System.String.Empty;
            // The same key path is read through the 32-bit registry view and, if needed, the
            // 64-bit view below.
            string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";    // 32-bit key

            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                using (RegistryKey key = baseKey.OpenSubKey(keyName))
                {
                    // Every matching subkey overwrites the three values, so the last match in
                    // GetSubKeyNames order wins.
                    foreach (string subkeyName in key.GetSubKeyNames())
                    {
                        using (RegistryKey subkey = key.OpenSubKey(subkeyName))
                        {
                            try
                            {
                                // The match is case-insensitive through ToUpper: the display name
                                // must contain COBRA and none of GEODATA, UPDATER, AUTOMATION or
                                // MOBILE.
                                var myentry = subkey.GetValue("DisplayName");
                                //Sollte die Version S + erweiterung Exthaben, dann ist dies hier falsch, da es ein Aktualisierungsprogramm gibt!
                                if (myentry != null && (myentry.ToString().ToUpper().Contains("COBRA") && !myentry.ToString().ToUpper().Contains("GEODATA") && !myentry.ToString().ToUpper().Contains("UPDATER") && !myentry.ToString().ToUpper().Contains("AUTOMATION") && !myentry.ToString().ToUpper().Contains("MOBILE")))
                                {
                                    // A missing value makes ToString throw and the catch skips the
                                    // rest of that subkey. If InstallLocation is missing nothing
                                    // changes, but if only DisplayVersion is missing, path and
                                    // name from this subkey are kept while the version stays from
                                    // an earlier match.
                                    myfilepath = subkey.GetValue("InstallLocation").ToString();
                                    myprogramname = subkey.GetValue("DisplayName").ToString();
                                    myprogramversion = subkey.GetValue("DisplayVersion").ToString();
                                }
                            }
                            catch
                            {
                                //keine Aktion
                            }

                        }
                    }
                }
            }//Ende 32 biter


            //64biter
            if (myfilepath == System.String.Empty)
            {
                // The 64-bit view is searched only when the 32-bit pass left the path empty, which
                // also happens for a match whose InstallLocation is an empty string.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using (RegistryKey key = baseKey.OpenSubKey(keyName))
                    {
                        foreach (string subkeyName in key.GetSubKeyNames())
                        {
                            using (RegistryKey subkey = key.OpenSubKey(subkeyName))
                            {
                                try
                                {
                                    var myentry = subkey.GetValue("DisplayName");
                                    // This pass filters on COBRA alone, without the exclusions
                                    // used in the 32-bit pass.
                                    if (myentry != null && (myentry.ToString().ToUpper().Contains("COBRA")))
                                    {
                                        myfilepath = subkey.GetValue("InstallLocation").ToString();
                                        myprogramname = subkey.GetValue("DisplayName").ToString();
                                        myprogramversion = subkey.GetValue("DisplayVersion").ToString();
                                    }
                                }
                                catch
                                {
                                    //keine Aktion
                                }

                            }
                        }
                    }
                }
            }//Ende 64 biter

            //Monitorauflösung prüfen
            if (myblnIsTerminalServer == true)
            {//Remoteverbindung
                mymonitor = "(Terminalserver)";
            }
            else
            {//Lokale Verbindung
                // A 1920 by 1080 primary screen gives "1920 x 1080".
                mymonitor = monitorwidth.ToString() + " x " + monitorheight.ToString();
            }

            //Datensatz für diesen PC abfragen
            if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] WHERE [PcName] = '" + pcname?.Replace("'", "''") + "'").ToString() == "0")
            {

                // Runs when the preceding count found no row for this name; PcIP is always written
                // as an empty string and LastLogin as the server's GETDATE().
                uoWSys.ExecuteSql("INSERT INTO [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] ([PcName],[PcIP],[LastLogin],[cobraClient],[cobraVersion],[ProgramDir],[OS],[CPU],[Monitor]) VALUES ('" + pcname?.Replace("'", "''") + "','',GETDATE(),'" + myprogramname?.Replace("'", "''") + "','" + myprogramversion?.Replace("'", "''") + "','" + myfilepath?.Replace("'", "''") + "','" + myos?.Replace("'", "''") + "','" + processorName?.Replace("'", "''") + "','" + mymonitor?.Replace("'", "''") + "')", 60);

            }
            else
            {

                // Updates every row carrying this PcName, and a single CommitChanges after the
                // branch covers both the insert and the update.
                uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] SET [PcIP]='', [LastLogin] = GETDATE(), [cobraClient]='" + myprogramname?.Replace("'", "''") + "',[cobraVersion]='" + myprogramversion?.Replace("'", "''") + "',[ProgramDir]='" + myfilepath?.Replace("'", "''") + "',[OS]='" + myos?.Replace("'", "''") + "',[CPU]='" + processorName?.Replace("'", "''") + "',[Monitor]='" + mymonitor?.Replace("'", "''") + "' WHERE [PcName]='" + pcname?.Replace("'", "''") + "'", 60);

            }//Ende Prüfung ob Datensatz vorhanden ist

            //ändern in DB übernehmen
            uoWSys.CommitChanges();
        }

        /// <summary>
        /// Creates the clients table with PcName as the only required column and no key; LastLogin
        /// is a date column, so the time part of GETDATE() is not kept. Returns true only when the
        /// final existence check finds the table, and any exception shows the error dialog and
        /// returns false.
        /// </summary>
        static private bool CreateTable()
        {

            //Tabelle anlegen, wenn diese nicht vorhanden ist!
            try
            {
                //Tabelle erstellen
                uoWSys.ExecuteSql("CREATE TABLE ["
                    + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] "
                    + "([PcName] [nvarchar](150) NOT NULL, "
                    + "[PcIP] [nvarchar](50) NULL, "
                    + "[LastLogin] [date] NULL, "
                    + "[cobraClient] [nvarchar](50) NULL, "
                    + "[cobraVersion] [nvarchar](50) NULL, "
                    + "[ProgramDir] [nvarchar](250) NULL, "
                    + "[OS] [nvarchar](150) NULL, "
                    + "[CPU] [nvarchar](150) NULL, "
                    + "[Monitor] [nvarchar](50) NULL"
                    + ")", 60);

                uoWSys.CommitChanges();

                //Überprüfen ob Tabelle exisititert
                if (!DoesTableExist())
                {
                    //Meldung anzeigen
                    _ = MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"), CL_Functions.getLanguageString("Error_CreateTable_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                //Meldung anzeigen
                _ = MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"), CL_Functions.getLanguageString("Error_CreateTable_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Drops the clients table and commits at once, discarding all recorded machines.
        /// </summary>
        static private void DeleteTable()
        {
            uoWSys.ExecuteSql("DROP TABLE ["
                + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "]", 60);
            uoWSys.CommitChanges();
        }

    }
}
