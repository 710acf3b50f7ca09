/*
 * Keeps a module-scoped settings table in the default database, with one Value per (Module,
 * Setting) pair. CheckInstallation creates the table if it is missing. CheckTable then widens
 * Value to nvarchar(MAX) and adds an empty row for each key in three groups, each group filed
 * under one module name taken from resources. GetValue and SetValue read and update by module and
 * setting; SetValue never inserts, so it relies on the rows CheckTable seeded.
 */
using Cobra.Common;
using Cobra.Common.UnitOfWorkManagement;
using System;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;

namespace SelreNex
{
    /// <summary>
    /// A command object whose Execute only shows a description; the settings methods are called
    /// directly.
    /// </summary>
    public class cls_DBTable_Settings : CobraCommandBase
    {

        #region default

        /// <summary>
        /// A static unit of work on the default database, shared by every instance and fetched at
        /// type initialisation.
        /// </summary>
        static readonly CobraUnitOfWork uoW = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

        public cls_DBTable_Settings() : base()
        {
            Caption = Properties.Resources.CL_LibraryDescription_CL_DBTable_Settings;
        }

        #endregion default

        #region settings

        static readonly string tableName = Properties.Resources.CL_DBTable_Settings;

        /// <summary>
        /// Setting keys read from resources. The group arrays below are declared after these
        /// fields, so the static initialisers have already filled them when the arrays are built.
        /// </summary>
        public static string Roles_Field_Firstname = Properties.Resources.CL_DBEntry_Roles_Field_Firstname;
        public static string Roles_Field_FKAddresses = Properties.Resources.CL_DBEntry_Roles_Field_FKAddresses;
        public static string Roles_Field_FKRoles = Properties.Resources.CL_DBEntry_Roles_Field_FKRoles;
        public static string Roles_Field_Lastname = Properties.Resources.CL_DBEntry_Roles_Field_Lastname;
        public static string Roles_Table_AddressLink = Properties.Resources.CL_DBEntry_Roles_Table_AddressLink;
        public static string Roles_Table_Roles = Properties.Resources.CL_DBEntry_Roles_Table_Roles;

        public static string Corporation_Field_FK = Properties.Resources.CL_DBEntry_Corporation_Field_FK;
        public static string Corporation_Column_Config = Properties.Resources.CL_DBEntry_Corporation_Column_Config;

        public static string Map_Field_Street = Properties.Resources.CL_DBEntry_Map_Field_Street;
        public static string Map_Field_Zip = Properties.Resources.CL_DBEntry_Map_Field_Zip;
        public static string Map_Field_City = Properties.Resources.CL_DBEntry_Map_Field_City;
        public static string Map_Field_Country = Properties.Resources.CL_DBEntry_Map_Field_Country;
        public static string Map_Default_Address = Properties.Resources.CL_DBEntry_Map_Default_Address;
        public static string Map_GoogleKey = Properties.Resources.CL_DBEntry_Map_GoogleKey;
        public static string Map_BingKey = Properties.Resources.CL_DBEntry_Map_BingKey;

        /// <summary>
        /// Keys seeded under the roles module name.
        /// </summary>
        private static readonly string[] settingsRolesArray =
        {
            Roles_Table_Roles,
            Roles_Table_AddressLink,
            Roles_Field_FKAddresses,
            Roles_Field_FKRoles,
            Roles_Field_Firstname,
            Roles_Field_Lastname,
        };

        /// <summary>
        /// Keys seeded under the corporation module name.
        /// </summary>
        private static readonly string[] settingsKonzernArray =
        {
            Corporation_Field_FK,
            Corporation_Column_Config,
        };

        /// <summary>
        /// Keys seeded under the map module name.
        /// </summary>
        private static readonly string[] settingsMapArray =
        {
            Map_Field_Street,
            Map_Field_Zip,
            Map_Field_City,
            Map_Field_Country,
            Map_Default_Address,
            Map_GoogleKey,
            Map_BingKey,
        };

        #endregion settings

        #region TableManagement

        #region Install

        /// <summary>
        /// Prüft, ob die benötigte Tabelle existiert und erstellt diese (ggf.) auch.
        /// </summary>
        public int CheckInstallation()
        {
            if (!DoesTableExist())
            {
                bool erstellt = CreateTable();
                if (erstellt)
                {
                    CheckTable();
                }
                return Convert.ToInt32(erstellt);
            }

            CheckTable();
            return 1;
        }

        #endregion Install

        #region Update

        #endregion Update

        #region CheckTable

        /// <summary>
        ///
        /// Stellt sicher, dass alle benötigten Felder vorhanden sind
        ///
        /// </summary>
        private static void CheckTable()
        {
            // CHARACTER_MAXIMUM_LENGTH is -1 for nvarchar(MAX), so the ALTER runs only while Value
            // still has a fixed length. For example, 255 triggers the widen, while -1 skips it on
            // every later call.
            uoW.ExecuteSql("  IF((SELECT CHARACTER_MAXIMUM_LENGTH \r\n" +
                                "      FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + tableName + "' AND  COLUMN_NAME = 'Value') > 0)\r\n" +
                                "      ALTER TABLE [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] Alter Column [Value] nvarchar(MAX)", 60);

            foreach (string eintrag in settingsRolesArray)
            {
                // A key counts as present only together with its module. The same Setting name
                // under another module does not satisfy the check.
                if (uoW.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] WHERE [Module]='" + Properties.Resources.CL_Module_Roles + "' AND [Setting] = '" + eintrag + "'").ToString() == "0")
                {
                    uoW.ExecuteSql("INSERT INTO [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] ([Module],[Setting],[Value]) VALUES ('" + Properties.Resources.CL_Module_Roles + "','" + eintrag + "','')", 60);
                }
            }

            foreach (string eintrag in settingsKonzernArray)
            {
                if (uoW.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] WHERE [Module]='" + Properties.Resources.CL_Module_Corporation + "' AND [Setting] = '" + eintrag + "'").ToString() == "0")
                {
                    uoW.ExecuteSql("INSERT INTO [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] ([Module],[Setting],[Value]) VALUES ('" + Properties.Resources.CL_Module_Corporation + "','" + eintrag + "','')", 60);
                }
            }

            foreach (string eintrag in settingsMapArray)
            {
                if (uoW.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] WHERE [Module]='" + Properties.Resources.CL_Module_Map + "' AND [Setting] = '" + eintrag + "'").ToString() == "0")
                {
                    uoW.ExecuteSql("INSERT INTO [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] ([Module],[Setting],[Value]) VALUES ('" + Properties.Resources.CL_Module_Map + "','" + eintrag + "','')", 60);
                }
            }

            // One commit finalises the column change and all inserted rows.
            uoW.CommitChanges();
        }

        #endregion CheckTable

        #region CreateTable

        /// <summary>
        ///
        /// Erstellt eine Tabelle in der SQL Datenbank
        ///
        /// </summary>
        private static bool CreateTable()
        {
            try
            {
                uoW.ExecuteSql("CREATE TABLE [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] ([Module] [nvarchar](150) NOT NULL, [Setting] [nvarchar](150) NOT NULL, [Value] [nvarchar](MAX) NULL)", 60);
                uoW.CommitChanges();

                if (!DoesTableExist())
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

        #endregion CreateTable

        #region DoesTableExist

        /// <summary>
        /// Looks the name up in sys.tables of the connected database.
        /// </summary>
        public static bool DoesTableExist()
        {
            if (uoW.ExecuteScalar("SELECT COUNT(*) FROM sys.tables WHERE name = '" + tableName + "'").ToString() == "0")
            {
                return false;
            }

            return true;
        }

        #endregion DoesTableExist

        #region DeleteTable

        /// <summary>
        ///
        /// Löscht die Tabelle für die aktuell eingelogte Datenbank
        ///
        /// </summary>
        private static void DeleteTable()
        {
            uoW.ExecuteSql("DROP TABLE [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "]", 60);
            uoW.CommitChanges();
        }

        #endregion DeleteTable

        #endregion TableManagement

        #region Public Module Interface

        public override void Execute()
        {
            System.Windows.Forms.MessageBox.Show(Properties.Resources.CL_LibraryDescription_CL_DBTable_Settings);
        }

        /// <summary>
        ///
        /// Lädt den Wert einer Einstellung aus der Datenbank
        ///
        /// </summary>
        public string GetValue(string module, string setting)
        {
            string outputValue = "";
            SqlDataReader reader = uoW.ExecuteReader("SELECT Value FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] WHERE Module='" + EscapeSql(module) + "' AND Setting='" + EscapeSql(setting) + "'");

            if (reader.Read())
            {
                outputValue = string.Format("{0}", reader.GetString(0));
            }

            reader.Close();
            return outputValue;
        }

        /// <summary>
        ///
        /// Schreibt den Wert einer Einstellung in die Datenbank
        ///
        /// </summary>
        public void SetValue(string module, string setting, string value)
        {
            uoW.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] SET [Value]='" + EscapeSql(value) + "' WHERE [Module]='" + EscapeSql(module) + "' AND [Setting]='" + EscapeSql(setting) + "'", 60);
            uoW.CommitChanges();
        }

        /// <summary>
        /// Doubles single quotes for use inside SQL string literals. Null returns null.
        /// </summary>
        private static string EscapeSql(string text)
        {
            return text?.Replace("'", "''");
        }

        #endregion Public Module Interface
    }
}
