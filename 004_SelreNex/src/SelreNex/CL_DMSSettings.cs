/*
 * Reads settings and schema facts from the SQL Server database of the default unit of work by
 * building SQL text and running it through uoW. Settings rows are found by provider and property
 * name in the table named by a resource. Field metadata comes from AP_FIELDINFOS joined to
 * AP_TABLES, which pair user-level table and field names with logical ones. Counts and foreign-key
 * lookups query data tables and INFORMATION_SCHEMA directly. Caller-supplied text goes through
 * EscapeSqlLiteral or EscapeSqlIdentifier before it is spliced into a query, each reader is closed
 * before the method returns, and the string lookups return "" when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using UnitOfWorkManagement = Cobra.Common.UnitOfWorkManagement;

namespace SelreNex
{
    using Cobra.Common;
    using System.Text;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;

    public class CL_DMSSettings : CobraCommandBase
    {
        /// <summary>
        /// Name of the settings table, taken from resources; DoesTableExist, GetCobraRootPath and
        /// GetValue all query it.
        /// </summary>
        private static readonly string tableName = Properties.Resources.CL_DBTable_DMSSettings;
        /// <summary>
        /// Captured once when the type is initialised and shared by every instance; the database
        /// name in each query is still read from the provider at call time.
        /// </summary>
        private static readonly UnitOfWorkManagement.CobraUnitOfWork uoW = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

       

        public CL_DMSSettings()
        {
            this.Caption = Properties.Resources.CL_LibraryDescription_CL_DMSSettings;
        }


        /// <summary>
        /// Check table existence
        /// </summary>
        /// <returns></returns>
        public static bool DoesTableExist()
        {
            // COUNT(*) comes back as an object, so its text is compared with "0"; any other count
            // means the table exists.
            if (uoW.ExecuteScalar("SELECT COUNT(*) FROM sys.tables WHERE name = '" + tableName + "'").ToString() == "0")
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
            MessageBox.Show(Properties.Resources.CL_LibraryDescription_CL_DMSSettings);
        }
        /// <summary>
        /// Read the cobra root path from database
        /// </summary>
        /// <returns></returns>
        public string GetCobraRootPath()
        {
            string result = "";

            // Selects the value column named by a resource for one provider/property pair that is
            // also fixed by resources, so no caller input reaches this query.
            SqlDataReader reader = uoW.ExecuteReader("SELECT " + Properties.Resources.constPropertyValue + " FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].["
                                                                                        + tableName + "] WHERE ProviderName='" + Properties.Resources.constCobraDms + "' AND PropertyName='"
                                                                                        + Properties.Resources.constProviderTag + "'");

            // Only the first row is read; with no row the result stays "".
            if (reader.Read())
            {
                result = string.Format("{0}", reader.GetString(0));
                // The stored value may be XML. For "<S><RootPath>C:\Docs</RootPath></S>", skipping
                // past the 10-character tag leaves "C:\Docs</RootPath></S>", and cutting at the
                // next "<" leaves "C:\Docs". A value without the tag is returned whole.
                if (result.Contains("<RootPath>"))
                {
                    result = result.Substring(result.IndexOf("<RootPath>", StringComparison.Ordinal) + 10);
                    result = result.Substring(0, result.IndexOf("<", StringComparison.Ordinal));
                }
            }
            reader.Close();

            return result;
        }

        /// <summary>
        /// Builds a list of DOCUMENTREFXX fields to list in dialog
        /// </summary>
        /// <returns></returns>
        public List<string[]> GetDocumentFields()
        {
            List<string[]> fields = new List<string[]>();

            // Lists every field whose logical name begins with DOCUMENTREF, together with its
            // table, ordered by table ID.
            SqlDataReader reader = uoW.ExecuteReader("SELECT fi.[USERLEVEL_NAME],fi.[LOGICAL_NAME],t.[USERLEVEL_NAME],t.[LOGICAL_NAME] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_FIELDINFOS] fi,"
                                                    + "[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] t "
                                                    + "WHERE t.ID=fi.TABLE_ID "
                                                    + "AND fi.LOGICAL_NAME LIKE 'DOCUMENTREF%' ORDER BY fi.TABLE_ID ASC");
            while (reader.Read())
            {
                // Columns are reordered: each array holds table logical name, field logical name,
                // table user-level name and field user-level name, in that order.
                fields.Add(new string[] { string.Format("{0}", reader.GetString(3)), string.Format("{0}", reader.GetString(1)),
                    string.Format("{0}", reader.GetString(2)), string.Format("{0}", reader.GetString(0)) });
            }
            reader.Close();


            return fields;
        }
        /// <summary>
        /// Get the name of the source datafield
        /// </summary>
        /// <param name="userleveltable"></param>
        /// <param name="userlevelfield"></param>
        /// <returns></returns>
        public string GetLogicalFieldName(string userleveltable, string userlevelfield)
        {
            string result = "";
            // Maps a user-level table and field pair to the field's logical name.
            SqlDataReader reader = uoW.ExecuteReader("SELECT fi.[USERLEVEL_NAME],fi.[LOGICAL_NAME],t.[USERLEVEL_NAME],t.[LOGICAL_NAME] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_FIELDINFOS] fi,"
                                                    + "[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] t "
                                                    + "WHERE t.ID=fi.TABLE_ID AND fi.[USERLEVEL_NAME]='" + EscapeSqlLiteral(userlevelfield) + "' AND t.[USERLEVEL_NAME]='" + EscapeSqlLiteral(userleveltable) + "' ORDER BY fi.TABLE_ID ASC");



            // Every matching row overwrites result, so when several rows match the last one wins;
            // with none the result is "".
            while (reader.Read())
            {
                result = reader.GetString(1);
            }
            reader.Close();

            return result;
        }
        /// <summary>
        /// convert between table level user and logical layer
        /// </summary>
        /// <param name="userleveltable"></param>
        /// <param name="userlevelfield"></param>
        /// <returns></returns>
        public object GetIDofdocfield(string userleveltable, string userlevelfield)
        {

            // Both arguments are compared against LOGICAL_NAME columns, so callers pass logical
            // names here. The scalar is returned as an object without conversion.
            return uoW.ExecuteScalar("SELECT fi.ID FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_FIELDINFOS] fi,"
                                                    + "[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] t "
                                                    + "WHERE t.ID=fi.TABLE_ID AND fi.[LOGICAL_NAME]='" + EscapeSqlLiteral(userlevelfield) + "' AND t.[LOGICAL_NAME]='" + EscapeSqlLiteral(userleveltable) + "' ORDER BY fi.TABLE_ID ASC");
        }


        /// <summary>
        /// Get the name of the source datafield
        /// </summary>
        /// <param name="userleveltable"></param>
        /// <param name="userlevelfield"></param>
        /// <returns></returns>
        public string GetLogicalTableName(string userleveltable, string userlevelfield)
        {
            string result = "";
            // Same query as GetLogicalFieldName; this one keeps column 3, the table's logical
            // name, again from the last matching row.
            SqlDataReader reader = uoW.ExecuteReader("SELECT fi.[USERLEVEL_NAME],fi.[LOGICAL_NAME],t.[USERLEVEL_NAME],t.[LOGICAL_NAME] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_FIELDINFOS] fi,"
                                                    + "[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] t "
                                                    + "WHERE t.ID=fi.TABLE_ID AND fi.[USERLEVEL_NAME]='" + EscapeSqlLiteral(userlevelfield) + "' AND t.[USERLEVEL_NAME]='" + EscapeSqlLiteral(userleveltable) + "' ORDER BY fi.TABLE_ID ASC");
            while (reader.Read())
            {
                result = reader.GetString(3);
            }
            reader.Close();

            return result;
        }
        /// <summary>
        /// Get amount documents in field
        /// </summary>
        /// <param name="checkTable"></param>
        /// <param name="checkField"></param>
        /// <returns></returns>
        public int GetTotalDocsForField(string checkTable, string checkField)
        {
            int val;
            // Counts rows whose field has non-empty text. Names are escaped for use inside
            // brackets, and if the scalar text is not an integer, TryParse leaves val at 0.
            int.TryParse(uoW.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + EscapeSqlIdentifier(checkTable) + "] WHERE len([" + EscapeSqlIdentifier(checkField) + "])>0").ToString(), out val);
            return val;
        }
        /// <summary>
        /// Get amount of filled cells in table
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="fieldname"></param>
        /// <returns></returns>
        public int GetTotalNumberOfDocs(string tablename, string fieldname)
        {
            int val;
            // Runs the same count query as GetTotalDocsForField.
            int.TryParse(uoW.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + EscapeSqlIdentifier(tablename) + "] WHERE len([" + EscapeSqlIdentifier(fieldname) + "])>0").ToString(), out val);
            return val;
        }

        /// <summary>
        /// Total windream docs in field
        /// </summary>
        /// <param name="checkTable"></param>
        /// <param name="checkField"></param>
        /// <returns></returns>
        public int GetTotalWindreamDocsForField(string checkTable, string checkField)
        {
            int val;
            // The pattern is the resource prefix, then a literal "*", then anything; in SQL Server
            // LIKE the asterisk is not a wildcard, so only values carrying that exact marker are
            // counted.
            int.TryParse(uoW.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + EscapeSqlIdentifier(checkTable) +
            "] WHERE [" + EscapeSqlIdentifier(checkField) + "] LIKE '" + Properties.Resources.constWindreamECM + "*%' AND len([" + EscapeSqlIdentifier(checkField) + "])>0").ToString(), out val);

            return val;
        }


        /// <summary>
        /// Get string for dms property in provider
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public string GetValue(string provider, string property)
        {
            string result = "";

            // Provider and property are compared through LOWER on both sides, so the match ignores
            // case; only the first matching row is used.
            SqlDataReader reader = uoW.ExecuteReader("SELECT PropertyValue FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].["
                                                                                        + tableName + "] WHERE LOWER(ProviderName)=LOWER('" + EscapeSqlLiteral(provider) + "') AND LOWER(PropertyName)=LOWER('" + EscapeSqlLiteral(property) + "')");

            if (reader.Read())
            {
                result = string.Format("{0}", reader.GetString(0));
            }
            reader.Close();
            return result;
        }

        internal string GetParentTable(string table, string column)
        {
            string result = "";



            // Finds the table referenced by a foreign key on the given table. KEY_COLUMN_USAGE is
            // joined once for the referencing side and once for the referenced unique key, and
            // equal ORDINAL_POSITION pairs the columns of composite keys. The column filter is a
            // substring match.
            SqlDataReader reader = uoW.ExecuteReader("SELECT "
+ " KCU1.CONSTRAINT_CATALOG AS FK_CONSTRAINT_CATALOG "
+ " ,KCU1.TABLE_NAME AS FK_TABLE_NAME "
 + " ,KCU1.COLUMN_NAME AS FK_COLUMN_NAME "
+ " ,KCU2.TABLE_NAME AS REFERENCED_TABLE_NAME "
 + " ,KCU2.COLUMN_NAME AS REFERENCED_COLUMN_NAME "
+ "FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS AS RC "
+ "INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS KCU1 "
+ " ON KCU1.CONSTRAINT_CATALOG = RC.CONSTRAINT_CATALOG "
+ "AND KCU1.CONSTRAINT_SCHEMA = RC.CONSTRAINT_SCHEMA "
+ "AND KCU1.CONSTRAINT_NAME = RC.CONSTRAINT_NAME "
+ "INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS KCU2 "
+ "ON KCU2.CONSTRAINT_CATALOG = RC.UNIQUE_CONSTRAINT_CATALOG "
+ "AND KCU2.CONSTRAINT_SCHEMA = RC.UNIQUE_CONSTRAINT_SCHEMA "
+ "AND KCU2.CONSTRAINT_NAME = RC.UNIQUE_CONSTRAINT_NAME "
+ "AND KCU2.ORDINAL_POSITION = KCU1.ORDINAL_POSITION "
+ "WHERE KCU1.CONSTRAINT_CATALOG='" + EscapeSqlLiteral(CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName) +
"' AND KCU1.TABLE_NAME='" + EscapeSqlLiteral(table) +
"' AND KCU1.COLUMN_NAME LIKE '%" + EscapeSqlLiteral(column) + "%'");



            // Column 3 is REFERENCED_TABLE_NAME; only the first matching constraint is used.
            if (reader.Read())
            {
                result = reader.GetString(3);
            }
            reader.Close();
            return result;
        }

        internal string GetTableNameById(int tableid)
        {
            string result = "";

            // tableid is an int, so it is inserted without quotes or escaping; the last matching
            // row wins.
            SqlDataReader reader = uoW.ExecuteReader("SELECT [LOGICAL_NAME] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] WHERE ID=" + tableid.ToString());
            while (reader.Read())
            {
                result = reader.GetString(0);
            }
            reader.Close();

            return result;
        }

        /// <summary>
        /// Escape a value for use inside a quoted SQL string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes so the value stays inside its quoted literal, e.g. O'Brien
            // becomes O''Brien; null becomes "".
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Escape a name for use inside square brackets
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string EscapeSqlIdentifier(string value)
        {
            // Doubles closing brackets so the name stays inside [..], e.g. a]b becomes a]]b; null
            // becomes "".
            return value == null ? "" : value.Replace("]", "]]");
        }
    }
}
