/*
 * Keeps a table of Setting/Value rows in the system database, and also creates and fills a table
 * of directory users and creates an account-settings table. The install checks create whichever
 * table is missing. CheckTable then adds an empty row for each key in settingsArray, because
 * SetSettings and SetValue only UPDATE rows and never insert them. All SQL runs through one static
 * unit of work, and writes are finalised only by its CommitChanges calls. The instance field
 * LDAPRoot is filled by DoesADTableExist and getLDAPRoot, and CheckADInstallation reads it to
 * decide whether UpdateADList should import directory users.
 */
namespace SelreNex
{
    using Cobra.Common;
    using Cobra.Common.MainUtilities;
    using Cobra.Common.UnitOfWorkManagement;
    using System;
    using System.ComponentModel.Composition;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// A command object whose Execute only shows a description; the table methods are meant to be
    /// called directly.
    /// </summary>
    public class cls_DBTable_Main_Settings : CobraCommandBase
    {
        #region default values

        /// <summary>
        /// One static unit of work shared by every instance and static method. It is fetched when
        /// the type is first initialised, so the provider must already be set up by then.
        /// </summary>
        static readonly CobraUnitOfWork uoWSys = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;

        /// <summary>
        /// Stays null until getLDAPRoot finds exactly one non-empty stored root. Once set, it keeps
        /// its value even if a later lookup finds none.
        /// </summary>
        public string LDAPRoot;

        public cls_DBTable_Main_Settings() : base()
        {
            Caption = Properties.Resources.CL_LibraryDescription_CL_DBTable_Main_Settings;
        }

        #endregion default values

        #region table management

        #region settings

        /// <summary>
        /// Table names are read from resources, so changing a resource string changes which table
        /// every query here targets.
        /// </summary>
        static readonly string tableName = Properties.Resources.CL_DBTable_Main_Settings;
        static readonly string tableNameAD = Properties.Resources.CL_DBTable_Main_ADUsers;

        /// <summary>
        /// Each of these is a key stored in the Setting column. They are static initialisers that
        /// run in textual order, so settingsArray, declared below them, receives their values;
        /// declaring the array above them would fill it with nulls.
        /// </summary>
        public static string ActivatedBy = Properties.Resources.CL_DBEntry_Setting_ActivatedBy;
        public static string ActivationClient = Properties.Resources.CL_DBEntry_Setting_ActivationClient;
        public static string ActivationDate = Properties.Resources.CL_DBEntry_Setting_ActivationDate;
        public static string CobraAppType = Properties.Resources.CL_DBEntry_Setting_CobraAppType;
        public static string CobraLicenseCount = Properties.Resources.CL_DBEntry_Setting_CobraLicenseCount;
        public static string CobraSystemPath = Properties.Resources.CL_DBEntry_Setting_CobraSystemPath;
        public static string CobraVersion = Properties.Resources.CL_DBEntry_Setting_CobraVersion;
        public static string LicenseCode = Properties.Resources.CL_DBEntry_Setting_LicenseCode;
        public static string LicenseOwner = Properties.Resources.CL_DBEntry_Setting_LicenseOwner;
        public static string SqlConnString = Properties.Resources.CL_DBEntry_Setting_SqlConnString;
        public static string SqlDbAppointments = Properties.Resources.CL_DBEntry_Setting_SqlDbAppointments;
        public static string SqlDbSystem = Properties.Resources.CL_DBEntry_Setting_SqlDbSystem;
        public static string SqlDbUsers = Properties.Resources.CL_DBEntry_Setting_SqlDbUsers;
        public static string SqlServer = Properties.Resources.CL_DBEntry_Setting_SqlServer;
        public static string SqlVersion = Properties.Resources.CL_DBEntry_Setting_SqlVersion;
        public static string Version = Properties.Resources.CL_DBEntry_Setting_Version;
        public static string DomainName = Properties.Resources.CL_DBEntry_Setting_DomainName;
        public static string LimitUsage = Properties.Resources.CL_DBEntry_Setting_LimitUsage;
        public static string LimitUser = Properties.Resources.CL_DBEntry_Setting_LimitUser;
        public static string LimitComputer = Properties.Resources.CL_DBEntry_Setting_LimitComputer;

        /// <summary>
        /// These are the keys for which CheckTable guarantees a row. A key added above but left out
        /// here gets no row, so SetSettings' UPDATE for it changes nothing.
        /// </summary>
        private static readonly string[] settingsArray =
        {
            LicenseOwner,
            LicenseCode,
            ActivationDate,
            ActivatedBy,
            ActivationClient,
            Version,
            CobraVersion,
            CobraAppType,
            CobraSystemPath,
            CobraLicenseCount,
            SqlServer,
            SqlVersion,
            SqlConnString,
            SqlDbUsers,
            SqlDbSystem,
            SqlDbAppointments,
            LimitUsage,
            LimitUser,
            LimitComputer,
            DomainName
        };

        #endregion settings

        #region install

        /// <summary>
        /// Prüft, ob die benötigte Tabelle existiert und erstellt diese (ggf.) auch.
        /// </summary>
        public int CheckInstallation()
        {
            // Returns 1 when the table exists or was created and seeded, and 0 otherwise. Any
            // exception, including one from CheckTable, becomes 0.
            try
            {
                if (!DoesTableExist(tableName))
                {
                    bool erstellt = CreateTable();
                    if (erstellt)
                    {
                        CheckTable();
                    }
                    // Convert.ToInt32(true) is 1 and Convert.ToInt32(false) is 0, so a failed
                    // create returns 0 without seeding.
                    return Convert.ToInt32(erstellt);
                }

                // An existing table is still seeded, so keys added to settingsArray since the
                // table was created get their rows.
                CheckTable();
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates the account-settings table when it is missing and adds no rows. The composite
        /// primary key allows each (Module, AccountData) pair only once. Returns 1 if the table
        /// exists or was created, and 0 on failure or exception.
        /// </summary>
        public int CheckAccountInstallation()
        {
            try
            {
                string tName = "GALROZA_AccountSettings";
                if (!DoesTableExist(tName))
                {
                    string command =
"CREATE TABLE dbo." + tName + " (\r\n" +
"    Module NVARCHAR(100) NOT NULL,\r\n" +
"    AccountData NVARCHAR(100) NOT NULL,\r\n" +
"    DateTracked DATETIME NULL,\r\n" +
"    Info NVARCHAR(MAX) NULL,\r\n" +
"    CONSTRAINT PK_GALROZA_AccountSettings PRIMARY KEY (Module, AccountData)\r\n" +
");";
                    // The two-argument CreateTable runs the given DDL, commits, and then confirms
                    // that the table exists.
                    return Convert.ToInt32(CreateTable(command, tName));
                }
                return 1;
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Has no try/catch, so a failure in DoesADTableExist propagates to the caller. When
        /// directory integration is disabled, DoesADTableExist returns true, so nothing is created.
        /// Right after a create, no import runs on this call.
        /// </summary>
        public int CheckADInstallation()
        {
            if (!DoesADTableExist())
            {
                return Convert.ToInt32(CreateADTable());
            }

            // LDAPRoot is non-null here only if DoesADTableExist ran getLDAPRoot with a stored
            // root, or an earlier call had already set it.
            if (LDAPRoot != null)
            {
                UpdateADList();
            }

            return 1;
        }

        /// <summary>
        /// Pulls users of category Person and class user from the directory at the stored LDAP root
        /// through OPENROWSET. Accounts whose sAMAccountName is already in the table are skipped,
        /// so repeated calls add only new users. Every exception is swallowed, so a failed import
        /// leaves nothing in the table and shows no message.
        /// </summary>
        public void UpdateADList()
        {
            try
            {
                // OPENROWSET with an ad hoc provider fails unless this server option is on, so the
                // insert is skipped in that case; the cleanup below still runs.
                if (IsAdHocDistributedQueriesEnabled())
                {
                    // objectguid is cast to uniqueidentifier, but the USERID column is
                    // nvarchar(255), so the GUID is stored as text. The DELETE below compares it
                    // against UserGUID.
                    uoWSys.ExecuteSql("INSERT INTO [" + uoWSys.DatabaseName + "].[dbo].[" + tableNameAD + "] " +
                        "([accountName],[displayName],[name],[company],[phone],[mail],[department],[givenName],[sn],[USERID]) " +
                        "SELECT sAMAccountName AS accountName, " +
                        "displayName as displayName," +
                        "name as name, " +
                        "company as company, " +
                        "telephoneNumber as phone, " +
                        "mail as mail, " +
                        "department as department, " +
                        "GivenName as givenName, " +
                        "sn as sn, " +
                        "CAST(objectguid AS uniqueidentifier) AS USERID " +
                        "FROM OPENROWSET('ADSDSOObject','adsdatasource;', " +
                        "'SELECT objectguid, displayName, sAMAccountName, name, company, telephoneNumber, mail, department, GivenName, sn " +
                        "FROM ''" + getLDAPRoot() + "'' " +
                        "WHERE objectCategory = ''Person'' AND objectClass = ''user'' ') " +
                        "WHERE sAMAccountName NOT IN (SELECT [accountName] FROM [" + uoWSys.DatabaseName + "].[dbo].[" + tableNameAD + "])", 60);
                }

                if (!DoesTableExist(Properties.Resources.CL_DBTable_Main_LoginProtocol))
                {
                    uoWSys.CommitChanges();
                    return;
                }
                // Removes every directory user whose GUID is not in the login protocol, including
                // rows just inserted above, so the table ends up holding only users who appear
                // there. Without the protocol table the inserted users are committed and the
                // method returns before this delete.
                uoWSys.ExecuteSql("DELETE FROM [" + uoWSys.DatabaseName + "].[dbo].[" + tableNameAD + "] " +
                                        "WHERE USERID NOT IN(SELECT DISTINCT(UserGUID) " +
                                        "FROM [" + uoWSys.DatabaseName + "].[dbo].[" + Properties.Resources.CL_DBTable_Main_LoginProtocol + "])", 60);
                uoWSys.CommitChanges();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when value_in_use for the option is 1. A missing row (null), a value
        /// of 0, or any query error gives false.
        /// </summary>
        private bool IsAdHocDistributedQueriesEnabled()
        {
            try
            {
                string query = "\r\n            SELECT value_in_use \r\n            FROM sys.configurations \r\n            WHERE name = 'Ad Hoc Distributed Queries'";

                object result = uoWSys.ExecuteScalar(query);
                return result != null && Convert.ToInt32(result) == 1;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Returns false only when the disable flag row reads exactly 'False' and the table is
        /// missing. The count must equal "1": zero matching rows, or two, are treated as disabled
        /// and return true. As a side effect it refreshes LDAPRoot.
        /// </summary>
        public bool DoesADTableExist()
        {
            if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM [" + uoWSys.DatabaseName + "].[dbo].[AP_Settings] WHERE [PROPERTY_NAME]='ADSettings/Security/DisableAD' AND [PROPERTY_VALUE]='False'").ToString() == "1")
            {
                LDAPRoot = getLDAPRoot();
                // Checks sys.tables, while DoesTableExist uses INFORMATION_SCHEMA.TABLES.
                if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM sys.tables WHERE name = '" + tableNameAD + "'").ToString() == "0")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the stored LDAP root only when exactly one non-empty row exists. Otherwise it
        /// returns LDAPRoot unchanged, which may be null or a value found earlier.
        /// </summary>
        public string getLDAPRoot()
        {
            if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM [" + uoWSys.DatabaseName + "].[dbo].[AP_Settings] WHERE [PROPERTY_NAME]='ADSettings/Security/AD/Default/LDAPRoot' AND [PROPERTY_VALUE]!=''").ToString() == "1")
            {
                LDAPRoot = uoWSys.ExecuteScalar("SELECT [PROPERTY_VALUE]  FROM [" + uoWSys.DatabaseName + "].[dbo].[AP_Settings] WHERE [PROPERTY_NAME]='ADSettings/Security/AD/Default/LDAPRoot'").ToString();
            }
            return LDAPRoot;
        }

        #endregion install

        #region check tables

        /// <summary>
        /// Stellt sicher, dass alle benötigten Felder vorhanden sind
        /// </summary>
        private static void CheckTable()
        {
            foreach (string eintrag in settingsArray)
            {
                if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] WHERE [Setting] = '" + eintrag + "'").ToString() == "0")
                {
                    uoWSys.ExecuteSql("INSERT INTO [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] ([Setting],[Value]) VALUES ('" + eintrag + "','')", 60);
                }
            }

            uoWSys.CommitChanges();
        }

        /// <summary>
        /// Same seeding for any table that has Setting and Value columns. The parameters shadow the
        /// static fields of the same names, so this overload never touches the main table unless
        /// the caller passes it.
        /// </summary>
        private static void CheckTable(string[] settingsArray, string tableName)
        {

            foreach (string eintrag in settingsArray)
            {
                if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] WHERE [Setting] = '" + eintrag + "'").ToString() == "0")
                {
                    uoWSys.ExecuteSql("INSERT INTO [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] ([Setting],[Value]) VALUES ('" + eintrag + "','')", 60);
                }
            }
            uoWSys.CommitChanges();

        }

        #endregion check tables

        #region create tables

        /// <summary>
        /// Erstellt die Tabelle der AD-Benutzer in der SQL Datenbank
        /// </summary>
        private bool CreateADTable()
        {
            try
            {
                uoWSys.ExecuteSql("CREATE TABLE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableNameAD + "] " +
                    "([accountName] [nvarchar](150) NOT NULL, " +
                    "[displayName] [nvarchar](150)  NULL, " +
                    "[name] [nvarchar](150)  NULL, " +
                    "[company] [nvarchar](150)  NULL, " +
                    "[phone] [nvarchar](150)  NULL, " +
                    "[mail] [nvarchar](150)  NULL, " +
                    "[department] [nvarchar](150)  NULL, " +
                    "[givenName] [nvarchar](150)  NULL, " +
                    "[sn] [nvarchar](150)  NULL, " +
                    "[USERID] [nvarchar](255) NULL)", 60);
                uoWSys.CommitChanges();

                if (!DoesADTableExist())
                {
                    System.Windows.Forms.MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"),
                        CL_Functions.getLanguageString("Error_CreateTable_Title"), System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"),
                        CL_Functions.getLanguageString("Error_CreateTable_Title"), System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Erstellt eine Tabelle in der SQL Datenbank
        /// </summary>
        private static bool CreateTable()
        {
            try
            {
                uoWSys.ExecuteSql("CREATE TABLE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] ([Setting] [nvarchar](150) NOT NULL, [Value] [nvarchar](255) NULL)", 60);
                uoWSys.CommitChanges();

                if (!DoesTableExist(tableName))
                {
                    System.Windows.Forms.MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"),
                        CL_Functions.getLanguageString("Error_CreateTable_Title"), System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"),
                        CL_Functions.getLanguageString("Error_CreateTable_Title"), System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Runs caller-supplied DDL. The tableName argument only names the table checked
        /// afterwards, so it must match the table that command creates.
        /// </summary>
        private static bool CreateTable(string command, string tableName)
        {
            try
            {
                uoWSys.ExecuteSql(command, 60);
                uoWSys.CommitChanges();

                if (!DoesTableExist(tableName))
                {
                    System.Windows.Forms.MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"),
                        CL_Functions.getLanguageString("Error_CreateTable_Title"), System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"),
                        CL_Functions.getLanguageString("Error_CreateTable_Title"), System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        #endregion create tables

        #region bool exist

        /// <summary>
        /// Matches by name only in the connected database, in any schema. A table with this name in
        /// another schema also counts as existing.
        /// </summary>
        public static bool DoesTableExist(string tableName)
        {
            if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '" + tableName + "'").ToString() == "0")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check, fixed to the main settings table.
        /// </summary>
        public static bool DoesTableExist()
        {
            if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '" + tableName + "'").ToString() == "0")
            {
                return false;
            }

            return true;
        }

        #endregion bool exist

        #region delete tables

        /// <summary>
        /// Löscht die Tabelle für die aktuell eingelogte Datenbank
        /// </summary>
        private static void DeleteTable()
        {
            uoWSys.ExecuteSql("DROP TABLE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "]", 60);
            uoWSys.CommitChanges();
        }

        #endregion delete tables

        #endregion table management

        #region public FNCTions

        public override void Execute()
        {
            System.Windows.Forms.MessageBox.Show(Properties.Resources.CL_LibraryDescription_CL_DBTable_Main_Settings);
        }

        /// <summary>
        /// Lädt den Wert einer Einstellung aus der Datenbank
        /// </summary>
        public string GetValue(string setting)
        {
            string outputValue = "";
            System.Data.SqlClient.SqlDataReader reader =
                uoWSys.ExecuteReader("SELECT Value FROM [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" +
                tableName + "] WHERE Setting='" + EscapeSql(setting) + "'");

            if (reader.Read())
            {
                outputValue = string.Format("{0}", reader.GetString(0));
            }

            reader.Close();
            return outputValue;
        }

        /// <summary>
        /// Writes server and runtime facts into rows that CheckTable seeded. Missing rows are
        /// silently left unchanged, because only UPDATE is used. Every update is committed once, at
        /// the end.
        /// </summary>
        public void SetSettings()
        {
            // Built from three server properties joined by spaces: "<productversion>
            // <productlevel> <edition>". A property whose read returns no row is left out.
            string sqlVersion = "";
            System.Data.SqlClient.SqlDataReader reader = uoWSys.ExecuteReader("SELECT CAST(SERVERPROPERTY('productversion') as nvarchar(50))");
            if (reader.Read())
            {
                sqlVersion = string.Format("{0}", reader.GetString(0));
            }

            reader.Close();
            reader = uoWSys.ExecuteReader("SELECT CAST(SERVERPROPERTY('productlevel') as nvarchar(50))");
            if (reader.Read())
            {
                sqlVersion = $"{sqlVersion} {string.Format("{0}", reader.GetString(0))}";
            }

            reader.Close();
            reader = uoWSys.ExecuteReader("SELECT CAST(SERVERPROPERTY('edition') as nvarchar(50))");
            if (reader.Read())
            {
                sqlVersion = $"{sqlVersion} {string.Format("{0}", reader.GetString(0))}";
            }

            reader.Close();

            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" +
                tableName + "] SET [Value]='" + Assembly.GetExecutingAssembly().GetName().Version.ToString() +
                "' WHERE [Setting]='" + Version + "'", 60);
            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" +
                tableName + "] SET [Value]='" + CobraMain.CobraSystemInfo.VersionMajor + "." +
                CobraMain.CobraSystemInfo.VersionRelease + "." + CobraMain.CobraSystemInfo.VersionBuild + "' WHERE [Setting] = '" +
                CobraVersion + "'", 60);

            // For one specific VersionName, that name itself is stored as the app type. Any other
            // name stores RealAppType instead.
            if (CobraMain.CobraSystemInfo.VersionName == "Pröbchen")
            {
                uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" +
                    tableName + "] SET [Value]='" + CobraMain.CobraSystemInfo.VersionName + "' WHERE [Setting] = '" +
                    CobraAppType + "'", 60);
            }
            else
            {
                try
                {
                    uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" +
                    tableName + "] SET [Value]='" + CobraMain.CobraSystemInfo.RealAppType + "' WHERE [Setting] = '" +
                    CobraAppType + "'", 60);
                }
                catch (Exception ex)
                {
                    // A failure while writing the app type is shown to the user, and the remaining
                    // updates still run.
                    MessageBox.Show(ex.ToString());
                }
            }

            // The system path and the connection string are passed as parameters instead of being
            // spliced into the SQL text like the other values.
            uoWSys.ExecuteNonQuery("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName +
                "] SET [Value]=@value WHERE [Setting] = '" + CobraSystemPath + "'", new string[] { "@value" }, new object[] { CobraMain.SystemPath });
            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName +
                "] SET [Value]='" + CobraMain.CobraSystemInfo.LicenseCount + "' WHERE [Setting] = '" + CobraLicenseCount + "'", 60);
            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName +
                "] SET [Value]='" + System.Environment.UserDomainName + "' WHERE [Setting] = '" + DomainName + "'", 60);
            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName +
                "] SET [Value]='" + uoWSys.ServerName + "' WHERE [Setting] = '" + SqlServer + "'", 60);
            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName +
                "] SET [Value]='" + sqlVersion + "' WHERE [Setting] = '" + SqlVersion + "'", 60);
            uoWSys.ExecuteNonQuery("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName +
                "] SET [Value]=@value WHERE [Setting] = '" + SqlConnString + "'", new string[] { "@value" }, new object[] { uoWSys.SQLConnectionString });
            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName +
                "] SET [Value]='" + CobraMain.UnitOfWorkProvider.UnitOfWorkUserDB.DatabaseName + "' WHERE [Setting] = '" +
                SqlDbUsers + "'", 60);
            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName +
                "] SET [Value]='" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "' WHERE [Setting] = '" +
                SqlDbSystem + "'", 60);
            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName +
                "] SET [Value]='" + CobraMain.UnitOfWorkProvider.UnitOfWorkAppointmentDB.DatabaseName + "' WHERE [Setting] = '" +
                SqlDbAppointments + "'", 60);

            uoWSys.CommitChanges();
        }

        /// <summary>
        /// Schreibt den Wert einer Einstellung in die Datenbank
        /// </summary>
        public void SetValue(string setting, string value)
        {
            uoWSys.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] SET [Value]='" + EscapeSql(value) + "' WHERE [Setting]='" + EscapeSql(setting) + "'", 60);
            uoWSys.CommitChanges();
        }

        /// <summary>
        /// Doubles each single quote for use inside a SQL string literal. Null input returns null.
        /// </summary>
        private static string EscapeSql(string text)
        {
            return text?.Replace("'", "''");
        }

        #endregion public FNCTions
    }
}
