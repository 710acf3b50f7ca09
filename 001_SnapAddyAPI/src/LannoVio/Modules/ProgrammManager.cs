/*
 * Describes the program's SQL Server tables as DatabaseTable lists and brings an existing database
 * in line with one of them through the injected unit of work. The constructor fills
 * BaseDatabaseConfiguration with four tables (log, accounts, fields, mapping). UpdatedTable holds
 * a new list with the same four plus two permission tables. CheckAndFixDatabaseTables walks
 * whichever list the caller passes, in order. For each table it either creates the table in one
 * SQL batch, adds the columns it lacks, or, when no column is missing, checks and adds the primary
 * and foreign keys. CheckProductVersion compares a stored setting against the running version, and
 * SetParticipantFields seeds the fields table from ProgramInfo.Fields.
 */
using SelreNex.Entities;
using SelreNex.staticFunctions;

using LannoVio.Entities;

using Cobra.Common;
using Cobra.Common.UnitOfWorkManagement;

using DevExpress.Data.Linq.Helpers;
using DevExpress.Xpo;
using DevExpress.Xpo.DB.Helpers;
using DevExpress.XtraBars.FluentDesignSystem;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace LannoVio.Modules
{
    public class ProgrammManager
    {
        /// <summary>
        /// Every query and DDL statement in this class runs through this unit of work, including
        /// the database name used in CreateTable.
        /// </summary>
        private readonly CobraUnitOfWork uow;
        /// <summary>
        /// The four base tables. Their names all follow CL_&lt;databaseName&gt;_&lt;suffix&gt;,
        /// built from ProgramInfo.databaseName.
        /// </summary>
        public List<DatabaseTable> BaseDatabaseConfiguration;

        /// <summary>
        /// Built in the constructor from the base tables plus the two permission tables.
        /// </summary>
        public List<DatabaseTable> UpdatedTable;

        public ProgrammManager(CobraUnitOfWork uow)
        {
            this.uow = uow;
            // In each DatabaseFields, the third argument is the length. A value of -1 becomes
            // (max) for nvarchar, and SetDatatypeString ignores it for every other type. The
            // mapping table's third foreign key points at the AP_FIELDINFOS table outside this
            // list. Its second foreign key uses the column name databaseName + "Field", which
            // matches the last field declared.
            BaseDatabaseConfiguration = new List<DatabaseTable>
            {
                new DatabaseTable($"CL_{ProgramInfo.databaseName}_LOG",null, new List<DatabaseFields>
                {
                    new DatabaseFields("TIMESTAMP","datetime",-1,false,false),
                    new DatabaseFields("MESSAGE_TYPE","nvarchar",225,false,false),
                    new DatabaseFields("MODULE","nvarchar",255,false,false),
                    new DatabaseFields("MESSAGE","nvarchar",-1,false,false),
                    new DatabaseFields("USERNAME","nvarchar",255,false,false),
                }, false, 1),
                new DatabaseTable($"CL_{ProgramInfo.databaseName}_Accounts",null, new List<DatabaseFields>()
                {
                    new DatabaseFields("ID", "int", -1, true, true),
                    new DatabaseFields("Name", "nvarchar", -1, true, false),
                    new DatabaseFields("apikey", "nvarchar", -1, false, false),
                    new DatabaseFields("lastDownload","datetime",-1,false,false)
                }, false, 1),
                new DatabaseTable($"CL_{ProgramInfo.databaseName}_Fields",null, new List<DatabaseFields>()
                {
                    new DatabaseFields("ID", "int", -1, true, true),
                    new DatabaseFields("logicalName", "nvarchar", -1, true, false),
                    new DatabaseFields("userlevelName", "nvarchar", -1, true, false),
                    new DatabaseFields("type", "nvarchar", 50, true, false),
                    new DatabaseFields("custom", "bit", -1, false, false),
                }, false, 1),
                new DatabaseTable($"CL_{ProgramInfo.databaseName}_Mapping", new ForeignKeys(new List<ForeignKeyReference>()
                    {
                        new ForeignKeyReference("CL_" + ProgramInfo.databaseName + "_Accounts","accountId","ID",null,true),
                        new ForeignKeyReference("CL_" + ProgramInfo.databaseName + "_Fields",ProgramInfo.databaseName + "Field","ID",null,false),
                        new ForeignKeyReference("AP_FIELDINFOS","cobraField","ID",null,false)
                    }), new List<DatabaseFields>()
                    {
                        new DatabaseFields("ID", "int", -1, true, true),
                        new DatabaseFields("accountId", "int", -1, true, false),
                        new DatabaseFields("cobraField", "int", -1, true, false),
                        new DatabaseFields(ProgramInfo.databaseName + "Field", "int", -1, true, false)
                    }, false, 1)

            };

            UpdatedTable = new List<DatabaseTable>();
            // Select builds a new list, so the Add calls below extend only UpdatedTable and never
            // BaseDatabaseConfiguration.
            UpdatedTable = BaseDatabaseConfiguration.Select(x => x.DeepCopy()).ToList();
            var DT = new DatabaseTable($"CL_{ProgramInfo.databaseName}_Permissions_Group",null, new List<DatabaseFields>
                    {
                        new DatabaseFields("ID","int",-1,true,true),
                        new DatabaseFields("Name","nvarchar",255,false,false),
                        new DatabaseFields("Description","nvarchar",-1,false,false),
                        new DatabaseFields("System","bit",-1,false,false),
                        new DatabaseFields("active","bit",-1,false,false),

                    }, false, 2);

            UpdatedTable.Add(DT);
            // The mapping table references the group table and the accounts table by name. Both
            // come earlier in UpdatedTable, so a sequential pass over this list reaches them
            // first.
            DT = new DatabaseTable($"CL_{ProgramInfo.databaseName}_Permissions_Mapping", new ForeignKeys(new List<ForeignKeyReference>
                        {
                                new ForeignKeyReference($"CL_{ProgramInfo.databaseName}_Permissions_Group","GroupID","ID",null,true),
                                new ForeignKeyReference($"CL_{ProgramInfo.databaseName}_Accounts","AccountID","ID",null,true),
                        }), new List<DatabaseFields> {
                new DatabaseFields("ID","int",-1,true,true),
                new DatabaseFields("UserID","int",-1,false,false),
                new DatabaseFields("AccountID","int",-1,false,false),
                new DatabaseFields("GroupID","int",-1,false,false),
                new DatabaseFields("ADUser","nvarchar",-1,false,false),

            }, false, 2);
            UpdatedTable.Add(DT);
        }

        /// <summary>
        /// Returns oldVersion only when the stored setting converts to an integer larger than the
        /// running version's minor number. For example, with version 2.3 and setting "5", 5 &gt; 3,
        /// so the warning offers V2.5.0 and oldVersion is returned. Any exception while reading or
        /// converting is swallowed and counts as currentVersion.
        /// </summary>
        public VersionAction CheckProductVersion(Version version, string setting)
        {
            try
            {
                var tableVersion = Convert.ToInt32(Functions.readSetting(setting));
                if (tableVersion > version.Minor)
                {
                    OldVersionMessageBox(version, tableVersion);
                    return VersionAction.oldVersion;
                }
            }
            catch
            {
                // ignored
            }

            return VersionAction.currentVersion;
        }
        /// <summary>
        /// The two results of CheckProductVersion. Only oldVersion follows a warning shown to the
        /// user.
        /// </summary>
        public enum VersionAction
        {
            oldVersion,
            currentVersion
        }

        /// <summary>
        /// The suggested version reuses the running major number, with the stored table version as
        /// the minor number.
        /// </summary>
        private void OldVersionMessageBox(Version version, int tableVersion)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show($"Eine veraltete Version der Newsletterschnittstelle wird in dieser cobra\nInstallation verwendet. Bitte installieren Sie die Version V{version.Major}.{tableVersion}.0 oder neuer", "Veraltete Version", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }




        /// <summary>
        ///     Überprüft die benötigten Datenbanktabellen
        /// </summary>
        /// <returns></returns>
        public bool CheckAndFixDatabaseTables(List<DatabaseTable> tablePool)
        {
            // Returns false at the first exception, and later tables in the pool are then not
            // processed. Many failures inside each step are caught and logged further down, so
            // true does not mean every table was fixed.
            try
            {
                ProgramInfo.Logger.Debug("Datenbank Überprüfung.\n");
                foreach (var table in tablePool)
                {
                    // Tables without a name are skipped rather than sent to the existence query.
                    if (table.Name == null)
                    {
                        continue;
                    }

                    ProcesscheckandFix(table);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each table ends in one of three outcomes: created, missing columns added, or keys
        /// checked. Keys are only examined on a pass where no column was missing, so after columns
        /// are added the key checks wait for the next run.
        /// </summary>
        private void ProcesscheckandFix(DatabaseTable table)
        {
            // Überprüfen, ob die Tabelle existiert
            var tableExists = (int)uow.ExecuteScalar("IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @tableName) SELECT 1 ELSE SELECT 0", new string[] { "@tableName" }, new object[] { table.Name });
            // The IF EXISTS query yields exactly 1 or 0, so the cast to int and the comparison are
            // enough.
            if (tableExists == 1)
            {
                // Die Tabelle existiert:  Überprüfen, ob die Felder vorhanden sind
                var tableFields = GetTableFields(table);
                var missingFields = new List<DatabaseFields>();

                foreach (var field in table.Fields)
                {
                    // GetTableFields returns lowercase names, so the declared name is lowercased
                    // too. For example, a column stored as APIKEY still matches the field apikey
                    // and is not reported missing.
                    if (!tableFields.Contains(field.FieldName.ToLower()))
                    {
                        missingFields.Add(field);
                        ProgramInfo.Logger.Debug("Das Feld '" + field.FieldName + "' fehlt in der Tabelle '" + table.Name + "'.\n");
                    }
                }

                if (missingFields.Count == 0)
                {
                    CheckPrimaryKeys(table);
                    CheckForeignKeys(table);
                    return;
                }
                // Fehlende Felder zur Tabelle hinzufügen
                try
                {
                    // AddMissingFields runs one ALTER per field. Fields added before a failing one
                    // are already executed, and the failure itself is only logged here.
                    AddMissingFields(table, missingFields);
                }
                catch (Exception e)
                {
                    ProgramInfo.Logger.Error(e);
                }
            }
            else
            {
                // CreateTable logs its own exception, and this branch adds only a debug line when
                // creation fails.
                if (CreateTable(table))
                {
                    ProgramInfo.Logger.Debug("Tabelle: " + table.Name + " angelegt.\n");
                    return;
                }

                ProgramInfo.Logger.Debug("Fehler beim Anlegen der Tabelle: " + table.Name + "\n");
            }
        }



        /// <summary>
        /// Builds one batch and runs it with a single call: USE the database, CREATE TABLE with all
        /// columns, an optional inline primary key, then an ALTER for a composite key, then the
        /// foreign key statements. Any exception is logged and reported as false.
        /// </summary>
        private bool CreateTable(DatabaseTable table)
        {
            var query = new StringBuilder();
            try
            {
                query.AppendLine("USE [" + uow.DatabaseName + "]SET ANSI_NULLS ON SET QUOTED_IDENTIFIER ON CREATE TABLE [dbo].[" + table.Name + "](");
                //Fields
                query.AppendLine(BuildTableFieldQueryProperties(table.Fields));


                var primarykeyfields = table.getPrimaryKeyField();

                //PrimaryKey
                if (table.ForeignKeys != null)
                {
                    // Inline keys cover exactly one key field. A table with foreign keys gets a
                    // named constraint, PK_ plus the upper-cased table name; for example,
                    // CL_X_Mapping becomes PK_CL_X_MAPPING. A table without foreign keys gets an
                    // unnamed clustered key, and only when checkifprimary is true.
                    if (primarykeyfields.Count == 1)
                    {
                        query.AppendLine(",CONSTRAINT [PK_" + table.Name.ToUpper() + "] PRIMARY KEY CLUSTERED(" +
                                         "[" + primarykeyfields.First().FieldName + "] ASC " + ")WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
                    }
                }
                else
                {
                    if (table.checkifprimary())
                    {
                        if (primarykeyfields.Count == 1)
                        {
                            query.Append(",PRIMARY KEY CLUSTERED " +
                                         "([" + primarykeyfields.First().FieldName + "] ASC" + ")WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
                        }
                    }
                }
                // Closes the column list opened in the CREATE TABLE line.
                query.Append(") ON [PRIMARY]");

                // The TEXTIMAGE_ON clause has to follow the table's ON [PRIMARY], so it is
                // appended right after it.
                if (table.textImage)
                {
                    query.Append(" TEXTIMAGE_ON [PRIMARY]");
                }

                // Primärschlüssel hinzufügen
                if (primarykeyfields.Count > 1)
                {
                    // With two or more key fields, neither inline branch above applies, so the
                    // composite key is added by this ALTER in the same batch. For key fields A and
                    // B, the list becomes "A,\nB", in a constraint named PK_CL_ plus the table
                    // name.
                    query.Append("ALTER TABLE " + table.Name + " ADD CONSTRAINT\r\n" +
                                 "PK_CL_" + table.Name +
                                 " PRIMARY KEY CLUSTERED (\r\n");
                    int counter = 0;
                    foreach (var primaryKeyField in table.getPrimaryKeyField())
                    {
                        query.Append(primaryKeyField.FieldName);
                        // The counter stops a separator from following the last key field.
                        if (counter < primarykeyfields.Count - 1)
                        {
                            query.Append(",\n");
                        }
                        counter = counter + 1;
                    }
                    query.Append("\r\n) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");

                }
                // Fremdschlüssel hinzufügen

                if (table.ForeignKeys != null)
                {
                    // Foreign keys are appended last, after the table and its key exist within the
                    // batch.
                    query.AppendLine(BuildForeignKey(table));
                }

                uow.ExecuteNonQuery(query.ToString());
                return true;
            }
            catch (Exception e)
            {
                ProgramInfo.Logger.Error("Tabelle: " + table.Name + " konnte nicht angelegt werden.\n", e);
                return false;
            }
        }
        /// <summary>
        /// Joins the column definitions with ",\n", with no separator after the last one, so an
        /// empty list gives an empty string. When more than one field is a primary key, IDENTITY is
        /// switched off for all of them. For example, two int key fields get no IDENTITY, while a
        /// single int key field does.
        /// </summary>
        private string BuildTableFieldQueryProperties(List<DatabaseFields> fields)
        {
            var query = new StringBuilder();
            var counter = 0;
            var primaryKeyFields = fields.FindAll(x => x.PrimaryKey);
            var identity = true;
            if (primaryKeyFields.Count > 1)
            {

                identity = false;
            }
            foreach (var field in fields)
            {
                query.Append("[" + field.FieldName + "] ");
                query.Append(SetDatatypeString(field, identity));
                if (counter != fields.Count - 1)
                {
                    query.Append(",\n");
                }

                counter++;
            }

            return query.ToString();


        }
        /// <summary>
        /// Renders the type and nullability of one column. An int is bracketed, with IDENTITY(1,1)
        /// added only for a key field when identity is allowed. An nvarchar stays unbracketed, with
        /// its length or (max). Any other type is bracketed by name. For example, nvarchar with
        /// length 255 and NotNull gives "nvarchar(255) NOT NULL", and a nullable datetime gives
        /// "[datetime] NULL".
        /// </summary>
        private string SetDatatypeString(DatabaseFields field, bool identity)
        {
            var query = new StringBuilder();
            if (field.DataType.Equals("int"))
            {
                query.Append("[" + field.DataType + "]");
                if (field.PrimaryKey && identity)
                {
                    query.Append(" IDENTITY(1,1)");
                }
            }
            else if (field.DataType.Equals("nvarchar"))
            {

                query.Append(field.DataType ?? "");
                if (field.FieldLength == -1)
                {
                    query.Append("(max)");
                }
                else
                {
                    query.Append($"({field.FieldLength})");
                }
            }
            else if (field.FieldName.Equals("float"))
            {
                query.Append("[" + field.DataType + "]");
            }
            else
            {
                query.Append("[" + field.DataType + "]");
            }

            // Every column gets an explicit NULL or NOT NULL, taken from NotNull.
            if (field.NotNull)
            {
                query.Append(" NOT NULL");
            }
            else
            {
                query.Append(" NULL");
            }
            return query.ToString();

        }

        /// <summary>
        /// Emits one ALTER TABLE ... WITH CHECK ADD CONSTRAINT statement per reference that has a
        /// ConstraintName, followed by a CHECK CONSTRAINT for the same name. References whose
        /// ConstraintName is null produce nothing here.
        /// </summary>
        private string BuildForeignKey(DatabaseTable table)
        {
            var query = new StringBuilder();
            foreach (var foreinkeyinfo in table.ForeignKeys.References)
            {
                //ALTER TABLE [dbo].[CL_EXAMPLE] WITH CHECK ADD CONSTRAINT [FK_accountId_CL_EXAMPLEs] FOREIGN KEY([accountId])
                //REFERENCES [dbo].[cl_examples] ([cl_exampleId])
                //ON DELETE->OPTIONAL CASCADE

                //ALTER TABLE [dbo].[CL_EXAMPLE]->TABLE NAME DES HINZUFÜGENDEN FELDES
                // CHECK CONSTRAINT [FK_accountId_CL_EXAMPLEs]->FOLGT AUS
                //[dbo].[cl_examples]->TABLE NAME AUS DEM SICH  DER REFERENZWERT HOLT
                //cl_exampleId->FIELD VON DEM AUS DER REFERENZWERT HOLT
                if (foreinkeyinfo.ConstraintName != null)
                {
                    query.Append("ALTER TABLE [dbo].[" + table.Name + "]" + "" +
                        " WITH CHECK " +
                        "ADD CONSTRAINT " +
                        "[" + foreinkeyinfo.ConstraintName + "] " +
                        "FOREIGN KEY(" +
                        "[" + foreinkeyinfo.FieldName + "]) " +
                        "REFERENCES [dbo].[" + foreinkeyinfo.TableName + "]" + " " +
                        "([" + foreinkeyinfo.ReferenceFieldName + "])");
                    // ON DELETE CASCADE is added only for references whose Cascade flag is set.
                    if (foreinkeyinfo.Cascade)
                    {
                        query.Append("ON DELETE CASCADE");
                    }
                    query.Append(" ALTER TABLE [dbo].[" + table.Name + "]" + " " + "CHECK CONSTRAINT " + "[" + foreinkeyinfo.ConstraintName + "]");
                }

            }
            return query.ToString();
        }

        /// <summary>
        /// Does nothing unless checkifprimary is true. Otherwise it adds a key only when the table
        /// has no primary key column at all. The constraint name joins the key fields with
        /// underscores, and the column list joins them with commas. For example, table T with ID
        /// gives PK_T_ID PRIMARY KEY (ID). Errors are logged, not thrown.
        /// </summary>
        public void CheckPrimaryKeys(DatabaseTable table)
        {
            if (!table.checkifprimary())
            {
                return;
            }
            string sql = @"
                    SELECT COUNT(*) 
                    FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS TC
                    JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS KU
                    ON TC.CONSTRAINT_TYPE = 'PRIMARY KEY' 
                    AND TC.CONSTRAINT_NAME = KU.CONSTRAINT_NAME
                    AND KU.TABLE_NAME = @tableName";

            // The query counts the table's primary key columns whatever the constraint is called,
            // so any existing primary key, under any name, means nothing is added.
            var count = (int)uow.ExecuteScalar(sql, new string[] { "@tableName" }, new object[] { table.Name });

            if (count == 0)
            {
                var primaryKeyFields = table.getPrimaryKeyField();
                ProgramInfo.Logger.Debug("RibbonExtension: Kein Primärschlüssel in Tabelle " + table.Name + " vorhanden. Füge Primärschlüssel hinzu...\n");

                try
                {
                    StringBuilder query = new StringBuilder();
                    query.Append($@"
          ALTER TABLE {table.Name}
          ADD CONSTRAINT PK_{table.Name}_");
                    int counter = 0;
                    foreach (var field in primaryKeyFields)
                    {
                        query.Append($"{field.FieldName}" ?? "");
                        if (counter < primaryKeyFields.Count - 1)
                        {
                            query.Append($"_");
                        }
                        counter++;
                    }
                    query.Append(" PRIMARY KEY (");
                    counter = 0;
                    // The second pass reuses the same fields in the same order to build the column
                    // list.
                    foreach (var field in primaryKeyFields)
                    {
                        query.Append($"{field.FieldName}" ?? "");
                        if (counter < primaryKeyFields.Count - 1)
                        {
                            query.Append(",");
                        }
                        counter++;
                    }
                    query.Append(")");

                    uow.ExecuteNonQuery(query.ToString());

                    ProgramInfo.Logger.Debug($"RibbonExtension: Primärschlüssel in Tabelle {table.Name} erfolgreich hinzugefügt.\n");
                }
                catch (Exception ex)
                {
                    ProgramInfo.Logger.Error("RibbonExtension: Fehler beim Hinzufügen des Primärschlüssels: " + ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// Returns early when there are no references. For each reference, it counts foreign keys
        /// on that column that point at the referenced table's primary key. When the count is zero,
        /// it adds one under the reference's ConstraintName, or under
        /// FK_&lt;table&gt;_&lt;referenced table&gt;_&lt;column&gt; when that name is empty. For
        /// example, accountId referencing CL_X_Accounts gives
        /// FK_CL_X_Mapping_CL_X_Accounts_accountId.
        /// </summary>
        public void CheckForeignKeys(DatabaseTable table)
        {
            if (table.ForeignKeys == null || table.ForeignKeys.References == null || table.ForeignKeys.References.Count == 0)
            {
                return;
            }

            foreach (var foreignKeyReference in table.ForeignKeys.References)
            {
                string query = @"
                        SELECT COUNT(*) 
                        FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS RC
                        JOIN INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE CCU
                        ON RC.CONSTRAINT_NAME = CCU.CONSTRAINT_NAME
                        WHERE CCU.TABLE_NAME = @tableName AND CCU.COLUMN_NAME = @columnName 
                        AND RC.UNIQUE_CONSTRAINT_NAME IN (
                            SELECT CONSTRAINT_NAME 
                            FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS 
                            WHERE TABLE_NAME = @referenceTableName 
                            AND CONSTRAINT_TYPE = 'PRIMARY KEY')";


                // The subquery only matches constraints whose unique side is the referenced
                // table's PRIMARY KEY, so a foreign key aimed at some other unique constraint
                // still counts as missing.
                int count = (int)uow.ExecuteScalar(query, new string[] { "@tableName", "@columnName", "@referenceTableName" }, new object[] { table.Name, foreignKeyReference.FieldName, foreignKeyReference.TableName });

                if (count == 0)
                {
                    ProgramInfo.Logger.Debug($"RibbonExtension: Fremdschlüssel für Spalte {foreignKeyReference.FieldName} nicht vorhanden. Füge Fremdschlüssel hinzu...\n");

                    string constraintName = foreignKeyReference.ConstraintName;
                    if (string.IsNullOrEmpty(constraintName))
                    {
                        constraintName = $"FK_{table.Name}_{foreignKeyReference.TableName}_{foreignKeyReference.FieldName}";
                    }

                    // Erstellen des Fremdschlüssels
                    string alterTableQuery = $@"
            ALTER TABLE {table.Name}
            ADD CONSTRAINT {constraintName} FOREIGN KEY ({foreignKeyReference.FieldName})
            REFERENCES {foreignKeyReference.TableName}({foreignKeyReference.ReferenceFieldName})";

                    // A failed ALTER is logged, and the loop goes on with the next reference.
                    try
                    {
                        uow.ExecuteNonQuery(alterTableQuery);
                        ProgramInfo.Logger.Debug($"RibbonExtension: Fremdschlüssel für Spalte {foreignKeyReference.FieldName} erfolgreich hinzugefügt.\n");
                    }
                    catch (Exception ex)
                    {
                        ProgramInfo.Logger.Error($"RibbonExtension:  Fehler beim Hinzufügen des Fremdschlüssels für Spalte {foreignKeyReference.FieldName}: " + ex.Message + "\n");
                    }
                }
            }
        }
        /// <summary>
        /// Sends one ALTER TABLE ADD per field, executed immediately. An exception leaves the
        /// remaining fields unadded and propagates to the caller. A key field gets IDENTITY(1,1)
        /// PRIMARY KEY whatever its type. For example, a nullable bit field custom gives "ALTER
        /// TABLE &lt;table&gt; ADD custom bit NULL".
        /// </summary>
        public void AddMissingFields(DatabaseTable table, List<DatabaseFields> missingFields)
        {
            foreach (var field in missingFields)
            {
                string fieldType = field.DataType;
                StringBuilder query = new StringBuilder();
                query.Append($"ALTER TABLE {table.Name} ADD {field.FieldName} {fieldType}");
                if (fieldType.Equals("nvarchar"))
                {
                    if (field.FieldLength == -1)
                    {
                        query.Append($"(max)");
                    }
                    else
                    {
                        query.Append($"({field.FieldLength})");
                    }
                }
                if (field.PrimaryKey)
                {
                    query.Append(" IDENTITY(1,1) PRIMARY KEY");
                }
                if (field.NotNull)
                {
                    query.Append(" NOT NULL");
                }
                else
                {
                    query.Append(" NULL");
                }
                uow.ExecuteNonQuery(query.ToString());
                ProgramInfo.Logger.Debug($"Feld {field.FieldName} zur Tabelle {table.Name} hinzugefügt\n");
            }
        }
        /// <summary>
        /// Returns the table's column names in lowercase. If the read fails, the error is logged
        /// and whatever was read so far is returned, possibly an empty list, in which case the
        /// caller treats every declared field as missing.
        /// </summary>
        private List<string> GetTableFields(DatabaseTable table)
        {
            var fields = new List<string>();
            //  Eine SQL-Abfrage, um die Tabellenfelder zu erhalten
            string sql = @"SELECT COLUMN_NAME 
FROM INFORMATION_SCHEMA.COLUMNS 
WHERE TABLE_NAME = '" + table.Name + "'";
            try
            {
                // Datenreader, um die Tabellenfelder zu erhalten
                using (var reader = uow.ExecuteReader(sql))
                {
                    // Gehen Sie durch den Datenreader, um die Tabellenfelder zu erhalten
                    while (reader.Read())
                    {
                        // Fügen Sie den Feldnamen in Kleinbuchstaben zur Liste der Felder hinzu
                        fields.Add(reader["COLUMN_NAME"].ToString().ToLower());
                    }
                }
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
            }
            // Die Liste der Felder zurückgeben
            return fields;

        }


        /// <summary>
        /// For each entry in ProgramInfo.Fields, inserts a row only when no row with the same
        /// logicalName exists yet. Existing rows are never updated, and only logicalName,
        /// userlevelName and the type's string form are written. It stops at the first exception,
        /// logs it and returns false.
        /// </summary>
        public bool SetParticipantFields()
        {
            try
            {
                foreach (var field in ProgramInfo.Fields)
                {
                    if (Convert.ToInt32(this.uow.ExecuteScalar("SELECT count(*) FROM CL_" + ProgramInfo.databaseName + "_Fields WHERE logicalName = @fieldName", new string[] { "@fieldName" }, new object[] { field.logicalName })) == 0)
                    {
                        uow.ExecuteNonQuery("Insert into CL_" + ProgramInfo.databaseName + "_Fields (logicalName,userlevelName,type) VALUES (@logicalName,@userlevelName,@type)", new string[] { "@logicalName", "@userlevelName", "@type" }, new object[] { field.logicalName, field.userlevelName, field.type.ToString() });
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex.ToString());
                return false;
            }
        }
    }
}
