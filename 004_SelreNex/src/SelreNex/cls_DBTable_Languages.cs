/*
 * Manages a language table in the default database and two mapping tables that belong with it.
 * Constructing the command calls CheckInstallation, which creates and seeds all three tables when
 * the language table is missing, so the read methods can assume it exists. GetActiveLanguages and
 * GetNoActiveLanguages both read only rows whose Status is 1, one as a comma-separated list and
 * one as a count. All SQL runs through the shared static unit of work uoW, with the table name
 * taken from a resource string.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

using Cobra;
using Cobra.Common;

using Cobra.Common.UnitOfWorkManagement;

using CobraUtilities;

namespace SelreNex
{
    public class cls_DBTable_Languages : CobraCommandBase
    {
        /// <summary>
        /// Shared static name used in every query and in the sys.tables existence check.
        /// </summary>
        private static readonly string tableName = Properties.Resources.CL_DBTable_Languages;

        private static readonly CobraUnitOfWork uoW = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

        public cls_DBTable_Languages()
        {

            this.Caption = Properties.Resources.CL_LibraryDescription_CL_DBTable_Languages;

            // Runs on every construction; when the table already exists this costs only one COUNT
            // query.
            this.CheckInstallation();
        }

        public string GetActiveLanguages()
        {

            string returnvalue = "";
            string curlang = "";

            SqlDataReader oDataReader;

            // Status is a bit column, so the literal '1' selects the active rows, and ORDER BY
            // gives an alphabetical list.
            oDataReader = uoW.ExecuteReader("SELECT Language FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] WHERE Status='1' ORDER BY Language ASC");

            while (oDataReader.Read())
            {
                curlang = string.Format("{0}", oDataReader.GetString(0));

                // The separator goes only before the second and later names: two active rows
                // "deutsch" and "englisch" give "deutsch, englisch", and no active rows give "".
                if (returnvalue != "")
                {
                    returnvalue = returnvalue + ", ";
                }

                returnvalue = returnvalue + curlang;

            }
            oDataReader.Close();

            return returnvalue;
        }

        public int GetNoActiveLanguages()
        {

            int returnvalue = 0;

            // The scalar result is turned into text and parsed; if parsing fails, returnvalue
            // stays 0.
            _ = int.TryParse(uoW.ExecuteScalar("SELECT Count(*) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] WHERE Status='1'").ToString(), out returnvalue);

            return returnvalue;
        }

        /// <summary>
        /// Returns 1 when the table exists or was just created, and 0 when CreateTable failed,
        /// since Convert.ToInt32 maps true to 1 and false to 0.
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

        /// <summary>
        /// Looks in sys.tables by name only, without a schema, and treats any count other than "0"
        /// as present.
        /// </summary>
        static public bool DoesTableExist()
        {

            //Überprüfen ob Tabelle exisititert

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
            //MessageBox mit Informationsgehalt
            _ = MessageBox.Show(Properties.Resources.CL_LibraryDescription_CL_DBTable_Languages);
        }

        /// <summary>
        /// Creates the language table, a mapping table and a mapping detail table whose Ref column
        /// is a foreign key to the mapping table's ID, then seeds three languages. Each stage is
        /// committed on its own. When a later statement throws, the catch shows the error and
        /// returns false, and the stages before it have already been passed to CommitChanges.
        /// </summary>
        static private bool CreateTable()
        {

            try
            {
                //Tabelle erstellen
                uoW.ExecuteSql("CREATE TABLE ["
                    + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] ("
                    + "[ID] [int] IDENTITY(1,1) NOT NULL,"
                    + "[Language] [nvarchar](150) NOT NULL, "
                    + "[Status] [bit] NOT NULL DEFAULT 0,"
                    + "CONSTRAINT PK_CL_Languages PRIMARY KEY CLUSTERED (ID)"
                    + ") ON [PRIMARY]", 60);

                uoW.CommitChanges();

                uoW.ExecuteSql("CREATE TABLE ["
                    + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].["
                    + Properties.Resources.CL_DBTable_Languages_Mapping + "](	"
                    + "[ID] [int] IDENTITY(1,1) NOT NULL,"
                    + "[Table] [nvarchar](150) NOT NULL,"
                    + "CONSTRAINT [PK_CL_Languages_Mapping] PRIMARY KEY CLUSTERED "
                    + "( "
                    + "	[ID] ASC "
                    + ")"
                    + ") ON [PRIMARY]",
                60);

                uoW.CommitChanges();

                uoW.ExecuteSql("CREATE TABLE ["
                    + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].["
                    + Properties.Resources.CL_DBTable_Languages_Mapping_Details + "](	"
                    + "[ID] [int] IDENTITY(1,1) NOT NULL,"
                    + "[Ref] [int] NOT NULL,"
                    + "[LangID] [int] not NULL,"
                    + "[Field] [nvarchar](150) NOT NULL,"
                    + "[UserList] [nvarchar](150) NOT NULL,"
                    + "CONSTRAINT [PK_CL_Languages_Mapping_Details] PRIMARY KEY CLUSTERED "
                    + "( "
                    + "	[ID] ASC "
                    + ")"
                    + ") ON [PRIMARY]",
                60);

                uoW.CommitChanges();

                // WITH CHECK ADD validates existing rows while adding the key, and the following
                // CHECK CONSTRAINT statement keeps it enabled for later inserts.
                uoW.ExecuteSql("ALTER TABLE "
                + "[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + Properties.Resources.CL_DBTable_Languages_Mapping_Details + "] "
                + " WITH CHECK ADD "
                + " CONSTRAINT [FK_Languages_Mapping_Entries] FOREIGN KEY([Ref]) "
                + " REFERENCES "
                + "["
                    + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + Properties.Resources.CL_DBTable_Languages_Mapping + "] ([ID])"
                , 60);

                uoW.ExecuteSql("ALTER TABLE "
                + "[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + Properties.Resources.CL_DBTable_Languages_Mapping_Details + "]"
                + " CHECK CONSTRAINT [FK_Languages_Mapping_Entries] "
                , 60);

                uoW.CommitChanges();

                //Mit Basiswerten füllen
                uoW.ExecuteSql("INSERT INTO ["
                + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] "
                + "([Language],[Status])"
                + " VALUES "
                + "('deutsch',0)", 60);

                // All three seed rows use Status 0, so on a fresh install both read methods report
                // nothing until a row is activated.
                uoW.ExecuteSql("INSERT INTO ["
                + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] "
                + "([Language],[Status])"
                + " VALUES "
                + "('englisch',0)", 60);

                uoW.ExecuteSql("INSERT INTO ["
                + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "] "
                + "([Language],[Status])"
                + " VALUES "
                + "('französisch',0)", 60);

                uoW.CommitChanges();


                //Überprüfen ob Tabelle exisititert
                if (!DoesTableExist())
                {
                    //Meldung anzeigen
                    _ = MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"), CL_Functions.getLanguageString("Error_CreateTable_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    // True is returned only after the final existence check finds the table, so a
                    // CREATE that ran without error but left no table still reports failure.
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
        /// Drops only the language table; the two mapping tables created by CreateTable are left in
        /// place.
        /// </summary>
        static private void DeleteTable()
        {
            uoW.ExecuteSql("DROP TABLE ["
                + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + tableName + "]", 60);
            uoW.CommitChanges();
        }

    }
}
