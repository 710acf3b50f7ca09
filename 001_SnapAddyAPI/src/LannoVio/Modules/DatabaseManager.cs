/*
 * Reads and writes the account, field and mapping tables named "CL_" + ProgramInfo.databaseName +
 * a suffix through the unit of work given to the constructor, and reads and writes settings
 * through Functions with keys built the same way. Account rows become SnapAddyAccount objects, and
 * LoadAllAccountsMapping attaches to each one the mappings built by SetinitMappingtoCobraField.
 * LoadAllAdressFields and LoadAllsnapaddyFields put a NOENTRY SubField at the head of their lists,
 * and the mapping builders look that entry up in the list they receive. StoreMapping writes edits
 * back: NOENTRY or null removes a mapping row, and a field name inserts or updates one. Most
 * database methods catch exceptions, log them and return whatever they collected before the
 * failure.
 */
using Cobra.Common.UnitOfWorkManagement;
using SelreNex.Entities;
using SelreNex.staticFunctions;
using LannoVio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LannoVio.Modules
{
    public class DatabaseManager
    {
        /// <summary>
        /// Every query in this class goes through this unit of work, and it is the only state an
        /// instance holds.
        /// </summary>
        private readonly CobraUnitOfWork uow;

        public DatabaseManager(CobraUnitOfWork uow)
        {
            this.uow = uow;
        }

        /// <summary>
        /// Returns one account per row, with apiKey and lastDownload set to null where the columns
        /// are NULL. On an error it shows a non-modal DlgError, logs the exception and returns the
        /// accounts read before the failure, which may be an empty list.
        /// </summary>
        public List<SnapAddyAccount> LoadAllAccounts()
        {
            List<SnapAddyAccount> list = new List<SnapAddyAccount>();

            try
            {
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader("SELECT ID, Name, apiKey, lastDownload FROM CL_" + ProgramInfo.databaseName + "_Accounts");
                while (reader.Read())
                {
                    // ID and Name are read with no NULL check, so a NULL in either column raises
                    // an exception and ends the read through the catch.
                    int id = reader.GetInt32(reader.GetOrdinal("ID"));
                    string name = reader.GetString(reader.GetOrdinal("Name"));
                    string key = reader.IsDBNull(reader.GetOrdinal("apiKey")) ? null : reader.GetString(reader.GetOrdinal("apiKey"));
                    DateTime? date = reader.IsDBNull(reader.GetOrdinal("lastDownload"))
                            ? new DateTime?()
                            : reader.GetDateTime(reader.GetOrdinal("lastDownload"));

                    list.Add(new SnapAddyAccount(id, name, key, date));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                DlgError dlgError = new DlgError(ex, "Benutzerkonten laden");
                dlgError.Show();
                ProgramInfo.Logger.Error(ex);
            }
            return list;
        }

        /// <summary>
        /// Reads the accounts the same way LoadAllAccounts does, then fills each account's
        /// mappings. SetinitMappingtoCobraField runs two reader queries per account, so loading n
        /// accounts costs 2n further queries.
        /// </summary>
        public List<SnapAddyAccount> LoadAllAccountsMapping(List<SubField> _subFields)
        {
            List<SnapAddyAccount> list = new List<SnapAddyAccount>();

            try
            {
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader("SELECT ID, Name, apiKey, lastDownload FROM CL_" + ProgramInfo.databaseName + "_Accounts");
                while (reader.Read())
                {
                    int id = reader.GetInt32(reader.GetOrdinal("ID"));
                    string name = reader.GetString(reader.GetOrdinal("Name"));
                    string key = reader.IsDBNull(reader.GetOrdinal("apiKey")) ? null : reader.GetString(reader.GetOrdinal("apiKey"));
                    DateTime? date = reader.IsDBNull(reader.GetOrdinal("lastDownload"))
                            ? new DateTime?()
                            : reader.GetDateTime(reader.GetOrdinal("lastDownload"));

                    list.Add(new SnapAddyAccount(id, name, key, date));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                DlgError dlgError = new DlgError(ex, "Benutzerkonten laden");
                dlgError.Show();
                ProgramInfo.Logger.Error(ex);
                // Returning here means that after a read failure no account gets its mappings. The
                // accounts read so far are returned with their mappings left as they were.
                return list;
            }

            // The mappings are built only after the account reader is closed, so each builder
            // opens its own readers one after another.
            foreach (SnapAddyAccount account in list)
                account.mappings = this.SetinitMappingtoCobraField(account, _subFields);

            return list;
        }

        /// <summary>
        /// Upserts each account by ID. It counts the rows with that ID and updates name, key and
        /// lastDownload when one exists. Otherwise it inserts the account and writes the
        /// SCOPE_IDENTITY value back into its ID. The same list object is returned, now holding
        /// those IDs.
        /// </summary>
        public List<SnapAddyAccount> StoreAllAccounts(List<SnapAddyAccount> accounts)
        {
            try
            {
                foreach (SnapAddyAccount snapAddyAccount in accounts)
                {
                    // count(*) comes back as an object and is converted, so any count above zero
                    // takes the update path.
                    if (Convert.ToInt32(this.uow.ExecuteScalar("SELECT count(*) FROM CL_" + ProgramInfo.databaseName + "_Accounts WHERE ID = @accountID", new string[] { "@accountID" }, new object[] { snapAddyAccount.ID })) > 0)
                        this.uow.ExecuteNonQuery("update CL_" + ProgramInfo.databaseName + "_Accounts SET NAME = @name, apiKey = @apikey, lastDownload = @lastDownload WHERE ID = @accountID", new string[] { "@name", "@apikey", "@lastDownload", "@accountID" }, new object[] { snapAddyAccount.Name, snapAddyAccount.apiKey, snapAddyAccount.lastDownload, snapAddyAccount.ID });
                    else
                        snapAddyAccount.ID = Convert.ToInt32(this.uow.ExecuteScalar("insert into CL_" + ProgramInfo.databaseName + "_Accounts (NAME,apiKey,lastDownload) values (@name,@apikey,@lastDownload); SELECT SCOPE_IDENTITY();", new string[] { "@name", "@apikey", "@lastDownload" }, new object[] { snapAddyAccount.Name, snapAddyAccount.apiKey, snapAddyAccount.lastDownload }));
                }

            }
            catch (Exception ex)
            {
                DlgError dlgError = new DlgError(ex, "Benutzerkonten speichern");
                dlgError.Show();
                ProgramInfo.Logger.Error(ex);
            }
            return accounts;
        }

        /// <summary>
        /// As in StoreAllAccounts, an inserted account gets the generated identity, so its further
        /// mappings update that row.
        /// </summary>
        public List<SnapAddyMapping> StoreAllAccountsByMapping(List<SnapAddyMapping> mappings)
        {
            // If an account fails to save, the loop stops there and the accounts of the later
            // mappings are not written. The list is still returned.
            try
            {
                foreach (SnapAddyMapping snapAddyMapping in mappings)
                {
                    SnapAddyAccount account = snapAddyMapping.account;
                    if (Convert.ToInt32(this.uow.ExecuteScalar("SELECT count(*) FROM CL_" + ProgramInfo.databaseName + "_Accounts WHERE ID = @accountID", new string[] { "@accountID" }, new object[] { account.ID })) > 0)
                        this.uow.ExecuteNonQuery("update CL_" + ProgramInfo.databaseName + "_Accounts SET NAME = @name, apiKey = @apikey, lastDownload = @lastDownload WHERE ID = @accountID", new string[] { "@name", "@apikey", "@lastDownload", "@accountID" }, new object[] { account.Name, account.apiKey, account.lastDownload, account.ID });
                    else
                        account.ID = Convert.ToInt32(this.uow.ExecuteScalar("insert into CL_" + ProgramInfo.databaseName + "_Accounts (NAME,apiKey,lastDownload) values (@name,@apikey,@lastDownload); SELECT SCOPE_IDENTITY();", new string[] { "@name", "@apikey", "@lastDownload" }, new object[] { account.Name, account.apiKey, account.lastDownload }));
                }

            }
            catch (Exception ex)
            {
                DlgError dlgError = new DlgError(ex, "Benutzerkonten speichern");
                dlgError.Show();
                ProgramInfo.Logger.Error(ex);
            }
            return mappings;
        }

        /// <summary>
        /// For each mapping it first registers a new field in _Fields when needed, then reconciles
        /// the mapping row for the pair of account ID and cobraField ID. An existing row with a
        /// null or NOENTRY field is deleted, an existing row with a field name is updated, and a
        /// missing row with a field name is inserted. A missing row with a null name is left alone.
        /// On an error the loop stops and a modal DlgError is shown.
        /// </summary>
        public void StoreMapping(List<SnapAddyMapping> mappings)
        {
            try
            {
                foreach (SnapAddyMapping snapAddyMapping in mappings)
                {
                    // A new field is added only if its logicalName contains both '<' and '>', is
                    // not NOENTRY and is not already in _Fields. It is stored as System.String
                    // with its custom flag. It must be added before the mapping update or insert
                    // below, because those statements find the field ID by LogicalName in a
                    // subquery.
                    if (snapAddyMapping.snapaddyField.logicalName != null && snapAddyMapping.snapaddyField.logicalName.Contains("<") && snapAddyMapping.snapaddyField.logicalName.Contains(">") && !snapAddyMapping.snapaddyField.logicalName.Equals("NOENTRY") && Convert.ToInt32(this.uow.ExecuteScalar("SELECT count(*) FROM CL_" + ProgramInfo.databaseName + "_Fields WHERE logicalName = @logicalName", new string[] { "@logicalName" }, new object[] { snapAddyMapping.snapaddyField.logicalName })) == 0)
                        this.uow.ExecuteNonQuery("insert into CL_" + ProgramInfo.databaseName + "_Fields (logicalName,userlevelName,type,custom) VALUES (@logicalName,@userlevelName,'System.String',@custom)", new string[] { "@logicalName", "@userlevelName", "@custom" }, new object[] { snapAddyMapping.snapaddyField.logicalName, snapAddyMapping.snapaddyField.userlevelName, snapAddyMapping.snapaddyField.customField });
                    // This existence check names the table with uow.DatabaseName in front, while
                    // the delete, update and insert statements use the bare table name.
                    if (Convert.ToInt32(this.uow.ExecuteScalar("SELECT count(*) FROM [" + this.uow.DatabaseName + "].[dbo].[CL_" + ProgramInfo.databaseName + "_Mapping] WHERE accountId = @accountID AND cobraField = @cobraFieldId", new string[] { "@accountID", "@cobraFieldId" }, new object[] { snapAddyMapping.account.ID, snapAddyMapping.cobraField.ID })) > 0)
                    {
                        if (snapAddyMapping.snapaddyField.logicalName == null || snapAddyMapping.snapaddyField.logicalName.Equals("NOENTRY"))
                            this.uow.ExecuteNonQuery("delete from CL_" + ProgramInfo.databaseName + "_Mapping WHERE accountId = @accountID AND cobraField = @cobraFieldId", new string[] { "@accountID", "@cobraFieldId" }, new object[] { snapAddyMapping.account.ID, snapAddyMapping.cobraField.ID });
                        else
                            this.uow.ExecuteNonQuery("update CL_" + ProgramInfo.databaseName + "_Mapping SET snapaddyField = (SELECT TOP 1 ID FROM CL_" + ProgramInfo.databaseName + "_Fields WHERE LogicalName = @snapaddyField) WHERE accountId = @accountID AND cobraField = @cobraField", new string[] { "@accountID", "@cobraField", "@snapaddyField" }, new object[] { snapAddyMapping.account.ID, snapAddyMapping.cobraField.ID, snapAddyMapping.snapaddyField.logicalName });
                    }
                    else if (snapAddyMapping.snapaddyField.logicalName != null && snapAddyMapping.snapaddyField.logicalName.Equals("NOENTRY"))
                    {
                        this.uow.ExecuteNonQuery("delete from CL_" + ProgramInfo.databaseName + "_Mapping WHERE accountId = @accountID AND cobraField = @cobraFieldId", new string[] { "@accountID", "@cobraFieldId" }, new object[] { snapAddyMapping.account.ID, snapAddyMapping.cobraField.ID });
                    }
                    else
                    {
                        if(snapAddyMapping.snapaddyField.logicalName!=null)
                            this.uow.ExecuteNonQuery("insert into CL_" + ProgramInfo.databaseName + "_Mapping (accountId,cobraField,snapaddyField) VALUES (@accountID,@cobraField,(SELECT TOP 1 ID FROM CL_" + ProgramInfo.databaseName + "_Fields WHERE LogicalName = @snapaddyField))", new string[] { "@cobraField", "@snapaddyField", "@accountID" }, new object[] { snapAddyMapping.cobraField.ID, snapAddyMapping.snapaddyField.logicalName, snapAddyMapping.account.ID });
                    }
                }
                // Runs once after every mapping is handled. Custom fields whose ID no mapping row
                // references any more are deleted, so a custom field removed from its last mapping
                // disappears from _Fields.
                this.uow.ExecuteNonQuery("DELETE FROM CL_" + ProgramInfo.databaseName + "_Fields WHERE [custom] = 1 AND ID not in(SELECT snapaddyField FROM CL_" + ProgramInfo.databaseName + "_Mapping)", new string[0], new object[0]);
            }
            catch (Exception ex)
            {
                new DlgError(ex, "Benutzerkonten speichern").ShowDialog();
                ProgramInfo.Logger.Error(ex);
            }
        }

        /// <summary>
        /// Builds one mapping per _Fields row, ordered by userlevelName. Each mapping starts with
        /// an empty CobraField and a Field made from the row. It then gives each field its list of
        /// choices and looks up which cobra field is mapped to it.
        /// </summary>
        public List<SnapAddyMapping> SetinitMappingtosnapAddyField(SnapAddyAccount account, List<SubField> _subFields)
        {
            List<SnapAddyMapping> snapAddyMappingList = new List<SnapAddyMapping>();
            try
            {
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader("SELECT ID,logicalName,userlevelName,type FROM CL_" + ProgramInfo.databaseName + "_Fields order by userlevelName");
                while (reader.Read())
                {
                    int id = reader.GetInt32(reader.GetOrdinal("ID"));
                    string logicalName = reader.IsDBNull(reader.GetOrdinal("logicalName")) ? null : reader.GetString(reader.GetOrdinal("logicalName"));
                    string userlevelName = reader.IsDBNull(reader.GetOrdinal("userlevelName")) ? null : reader.GetString(reader.GetOrdinal("userlevelName"));
                    string dataType = reader.IsDBNull(reader.GetOrdinal("type")) ? null : reader.GetString(reader.GetOrdinal("type"));
                    snapAddyMappingList.Add(new SnapAddyMapping(account, new CobraField(), new Field(userlevelName, logicalName, Functions.SetDatataype(dataType))));
                }
                // The field reader is closed before the loop below, because the loop opens one new
                // reader per mapping.
                reader.Close();
                // List.Find returns null when no entry has the name NOENTRY, and that null is what
                // gets added to each field's choices.
                SubField noEntry = _subFields.Find(i => i.logicalName.Equals("NOENTRY"));

                foreach (SnapAddyMapping mapping in snapAddyMappingList)
                {
                    // A field starts with NOENTRY. A string field then has its Subfields replaced
                    // by _subFields itself, which already starts with NOENTRY when it comes from
                    // the loaders. A field of any other non-null type keeps NOENTRY and adds the
                    // SubFields of the same type, so a DateTime field gets NOENTRY plus every
                    // DateTime SubField. A field with a null type keeps only NOENTRY.
                    mapping.snapaddyField.Subfields.Add(noEntry);
                    if (mapping.snapaddyField.type == typeof(string))
                        mapping.snapaddyField.Subfields = _subFields;
                    else if (mapping.snapaddyField.type != null)
                        mapping.snapaddyField.Subfields.AddRange(_subFields.Where(i => i.type.Equals(mapping.snapaddyField.type)).ToList());
                    // The join column is named ProgramInfo.databaseName + "Field". The logical
                    // name is put in quotes with its single quotes doubled. The query has no
                    // account filter, so mapping rows of every account that use this field match.
                    reader = this.uow.ExecuteReader("SELECT MA.ID as MappingID, AP.USERLEVEL_NAME,AP.LOGICAL_NAME as cobraName,Fi.userlevelName,FI.logicalName FROM [" + this.uow.DatabaseName + "].[dbo].[CL_" + ProgramInfo.databaseName + "_Mapping] MA left join [CL_" + ProgramInfo.databaseName + "_Fields] FI ON MA." + ProgramInfo.databaseName + "Field = FI.ID LEFT JOIN AP_FIELDINFOS AP on MA.cobraField = AP.ID WHERE FI.logicalName = '" + mapping.snapaddyField.logicalName?.Replace("'", "''") + "'");
                    while (reader.Read())
                    {
                        string logicalName = reader.IsDBNull(reader.GetOrdinal("cobraName")) ? null : reader.GetString(reader.GetOrdinal("cobraName"));
                        int _id = reader.GetInt32(reader.GetOrdinal("MappingID"));
                        // When several rows match, the last row read decides cobraField and ID. If
                        // no SubField has the cobra logical name, Find sets cobraField to null.
                        mapping.cobraField = _subFields.Find(x => x.logicalName.Equals(logicalName));
                        mapping.ID = _id;
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                new DlgError(ex, "Mapping").ShowDialog();
                ProgramInfo.Logger.Error(ex);
            }
            return snapAddyMappingList;
        }

        /// <summary>
        /// Returns an empty list for a null account. Otherwise it builds one mapping per ADDRESSES
        /// field that has a real column, then fills in the SubField and mapping ID stored for this
        /// account. Errors are only logged, and the mappings built so far are returned.
        /// </summary>
        public List<SnapAddyMapping> SetinitMappingtoCobraField(SnapAddyAccount account, List<SubField> _subFields)
        {
            List<SnapAddyMapping> mappings = new List<SnapAddyMapping>();
            if (account == null)
                return mappings;
            try
            {
                // The inner join condition "I.DATA_TYPE IS NOT NULL" drops fields that have no
                // column of the same name in the ADDRESSES table.
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader("SELECT AP.LOGICAL_NAME as logicalName, AP.USERLEVEL_NAME as userlevelName, I.DATA_TYPE as type, AP.ID AS ID FROM [dbo].[AP_FIELDINFOS] AP left JOIN INFORMATION_SCHEMA.COLUMNS I on AP.LOGICAL_NAME = I.COLUMN_NAME AND I.TABLE_NAME = 'ADDRESSES' WHERE TABLE_ID in (SELECT ID FROM [dbo].[AP_TABLES] WHERE [LOGICAL_NAME] = 'ADDRESSES') AND I.DATA_TYPE IS NOT NULL ");
                while (reader.Read())
                {
                    int id = reader.GetInt32(reader.GetOrdinal("ID"));
                    string logicalName = reader.IsDBNull(reader.GetOrdinal("logicalName")) ? null : reader.GetString(reader.GetOrdinal("logicalName"));
                    string userlevelName = reader.IsDBNull(reader.GetOrdinal("userlevelName")) ? null : reader.GetString(reader.GetOrdinal("userlevelName"));
                    string dataType = reader.IsDBNull(reader.GetOrdinal("type")) ? null : reader.GetString(reader.GetOrdinal("type"));
                    // Leaves out ID, GUID, MAINSUBMARK, MAINID, PRIVATEMARK, OWNER, ISPALM and any
                    // name containing USERGROUP. These fields never get a mapping entry. A NULL
                    // logicalName would throw here and end the load through the outer catch.
                    if (!logicalName.Equals("ID") && !logicalName.Equals("GUID") && (!logicalName.Contains("USERGROUP") && !logicalName.Equals("MAINSUBMARK")) && (!logicalName.Equals("MAINID") && !logicalName.Equals("PRIVATEMARK") && (!logicalName.Equals("PRIVATEMARK") && !logicalName.Equals("OWNER"))) && !logicalName.Equals("ISPALM"))
                        mappings.Add(new SnapAddyMapping(account, new CobraField(id, userlevelName, logicalName, Functions.SetDatataype(dataType)), new Field()));
                }
                reader.Close();
                SubField noEntry = _subFields.Find(i => i.logicalName.Equals("NOENTRY"));
                foreach (SnapAddyMapping mapping in mappings)
                {
                    mapping.cobraField.Subfields.Add(noEntry);
                    // The choices follow the same rules as in SetinitMappingtosnapAddyField:
                    // NOENTRY first, the whole _subFields list for strings, and the same-type
                    // SubFields for other types.
                    if (mapping.cobraField.type == typeof(string))
                        mapping.cobraField.Subfields = _subFields;
                    else if (mapping.cobraField.type != null)
                        mapping.cobraField.Subfields.AddRange(_subFields.Where(i => i.type.Equals(mapping.cobraField.type)).ToList());
                    // DateTime fields also get the Created and Updated SubFields, appended after
                    // the ones matched by type. If either name is missing from _subFields, Find
                    // adds a null entry in its place.
                    if (mapping.cobraField.type == typeof(DateTime))
                    {
                        mapping.cobraField.Subfields.Add(_subFields.Find(x => x.logicalName.Equals("Created")));
                        mapping.cobraField.Subfields.Add(_subFields.Find(x => x.logicalName.Equals("Updated")));
                    }
                }
                // The account ID is placed in the query as a quoted literal. Mapping rows join to
                // _Fields through the column named ProgramInfo.databaseName + "Field".
                reader = this.uow.ExecuteReader(string.Format("SELECT MA.ID as MappingID, AP.USERLEVEL_NAME,AP.LOGICAL_NAME as cobraName,FI.userlevelName,FI.logicalName as snapaddyfield FROM [{0}].[dbo].[CL_{1}_Mapping] MA left join [CL_{2}_Fields] FI ON MA.{3}Field = FI.ID LEFT JOIN AP_FIELDINFOS AP on MA.cobraField = AP.ID WHERE accountid = '{4}'", this.uow.DatabaseName, ProgramInfo.databaseName, ProgramInfo.databaseName, ProgramInfo.databaseName, account.ID));
                while (reader.Read())
                {
                    // Each row has its own catch. Take a row whose cobraName belongs to an
                    // excluded field such as OWNER: FirstOrDefault returns null, the assignment
                    // throws, and the exception is logged while the loop goes on to the next row.
                    try
                    {
                        string snapaddy = reader.IsDBNull(reader.GetOrdinal("snapaddyfield")) ? null : reader.GetString(reader.GetOrdinal("snapaddyfield"));
                        string cobraField = reader.IsDBNull(reader.GetOrdinal("cobraName")) ? null : reader.GetString(reader.GetOrdinal("cobraName"));
                        int _id = reader.GetInt32(reader.GetOrdinal("MappingID"));
                        // Rows with a null or empty cobra name are skipped, so they change no
                        // mapping.
                        if (!string.IsNullOrEmpty(cobraField))
                        {
                            SnapAddyMapping snapAddyMapping = mappings.FirstOrDefault(x => x.cobraField.logicalName.Equals(cobraField));
                            // This becomes null when no SubField has the stored logical name.
                            snapAddyMapping.snapaddyField = _subFields.Find(x => x.logicalName.Equals(snapaddy));
                            snapAddyMapping.ID = _id;
                        }
                    }
                    catch (Exception ex)
                    {
                        ProgramInfo.Logger.Error(ex);
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
            }
            return mappings;
        }

        /// <summary>
        /// Returns true when at least one _Fields row has custom = 1. There is no catch, so query
        /// errors reach the caller.
        /// </summary>
        public bool CustomFieldsindatabase()
        {
            return Convert.ToInt32(this.uow.ExecuteScalar("SELECT count(*) from CL_" + ProgramInfo.databaseName + "_Fields where [custom] = 1")) > 0;
        }

        /// <summary>
        /// Builds one mapping per mapping row of the account straight from the joined columns. Both
        /// sides are typed as string, and the right-hand side is a CobraField carrying the custom
        /// flag. Errors are logged and the rows read so far are returned.
        /// </summary>
        public List<SnapAddyMapping> LoadMapping(SnapAddyAccount account)
        {
            List<SnapAddyMapping> list = new List<SnapAddyMapping>();

            try
            {
                // account.ID is interpolated into the SQL text. Both joins are LEFT JOINs, so a
                // mapping row whose field or cobra field is missing still comes back, with NULL
                // columns.
                string sqlCommand = $@"SELECT 
	MA.id as MapID,
	FI.ID as SnapID,
	FI.logicalName as snapLog,
	FI.userlevelName as snapUser,
	FI.[custom] as snapCustom,
	AP.ID as cobraID,
	AP.LOGICAL_NAME as cobraLog,
	AP.USERLEVEL_NAME as cobraUser
FROM
	[CL_{ProgramInfo.databaseName}_Mapping] MA
	LEFT JOIN CL_{ProgramInfo.databaseName}_Fields FI on MA.snapaddyField = FI.ID
	LEFT JOIN AP_FIELDINFOS AP on MA.cobraField = AP.ID WHERE accountID = {account.ID}";
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader(sqlCommand);
               
                while (reader.Read())
                {
                    int _mapID = reader.GetInt32(reader.GetOrdinal("MapID"));
                    // SnapID and cobraID are read without a NULL check. A row whose join found
                    // nothing therefore throws here, and the list keeps only the rows read before
                    // it.
                    int _snapID = reader.GetInt32(reader.GetOrdinal("SnapID"));

                    string snapLog = reader.IsDBNull(reader.GetOrdinal("snapLog")) ? null : reader.GetString(reader.GetOrdinal("snapLog"));
                    string snapUser = reader.IsDBNull(reader.GetOrdinal("snapUser")) ? null : reader.GetString(reader.GetOrdinal("snapUser"));
                    // A NULL custom flag counts as false.
                    bool snapCustom = !reader.IsDBNull(reader.GetOrdinal("snapCustom")) && reader.GetBoolean(reader.GetOrdinal("snapCustom"));

                    int _cobraID = reader.GetInt32(reader.GetOrdinal("cobraID"));
                    string cobraLog = reader.IsDBNull(reader.GetOrdinal("cobraLog")) ? null : reader.GetString(reader.GetOrdinal("cobraLog"));
                    string cobraUser = reader.IsDBNull(reader.GetOrdinal("cobraUser")) ? null : reader.GetString(reader.GetOrdinal("cobraUser"));


                    list.Add(new SnapAddyMapping(account, new CobraField(_cobraID, cobraUser, cobraLog, typeof(string)), new CobraField(snapUser, snapLog, typeof(string), snapCustom), _mapID));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
            }
            return list;
        }

        /// <summary>
        /// Returns NOENTRY, with ID -1, followed by each ADDRESSES field whose data type
        /// Functions.SetDatataype maps to a non-null type. On a query error it logs, shows a modal
        /// dialog and still returns at least the NOENTRY entry.
        /// </summary>
        public List<SubField> LoadAllAdressFields()
        {
            List<SubField> fields = new List<SubField>() { new SubField("NOENTRY", "[Kein Eintrag]", typeof(string),-1,"[Kein Eintrag]") };
            try
            {
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader("SELECT AP.LOGICAL_NAME, AP.USERLEVEL_NAME, I.DATA_TYPE, AP.ID " +
                    "FROM [dbo].[AP_FIELDINFOS] AP left JOIN INFORMATION_SCHEMA.COLUMNS I on AP.LOGICAL_NAME = I.COLUMN_NAME AND I.TABLE_NAME = 'ADDRESSES' " +
                    "WHERE TABLE_ID in (SELECT ID FROM [dbo].[AP_TABLES] WHERE [LOGICAL_NAME] = 'ADDRESSES')");
   
                while (reader.Read())
                {
                    try
                    {
                        // The columns are read by position, in the SELECT's order: name, display
                        // name, type, ID. When a field has no matching column, the left join gives
                        // a NULL DATA_TYPE. GetString then throws, and the empty catch drops that
                        // row without a trace.
                        string logicalName = reader.GetString(0);
                        string userlevelName = reader.GetString(1);
                        string dataType = reader.GetString(2);
                        int ID = reader.GetInt32(3);

                        SubField sub = new SubField(logicalName, userlevelName, Functions.SetDatataype(dataType), ID) { currentLogicalName = userlevelName};

                        // Types that SetDatataype does not map come back as null and are left out.
                        if (sub.type != null)
                        {
                            fields.Add(sub);
                        }
                    }
                    catch
                    {
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
                new DlgError(ex, "Adressenfelder laden").ShowDialog();
            }
            return fields;
        }

        /// <summary>
        /// Returns NOENTRY, marked as not custom, followed by every _Fields row whose type maps to
        /// a non-null type. Rows with a NULL in ID, logicalName, userlevelName or type are dropped
        /// by the empty catch.
        /// </summary>
        public List<SubField> LoadAllsnapaddyFields()
        {
            List<SubField> fields = new List<SubField>() { new SubField("NOENTRY", "[Kein Eintrag]", typeof(string),-1,"[Kein Eintrag]", false) };
            try
            {
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader("SELECT " +
                    "[ID]," +
                    "[logicalName]," +
                    "[userlevelName]," +
                    "[type]," +
                    "[custom]" +
                    $"  FROM [{this.uow.DatabaseName}].[dbo].[CL_{ProgramInfo.databaseName}_Fields]");
                
                while (reader.Read())
                {
                    try
                    {
                        string logicalName = reader.GetString(1);
                        string userlevelName = reader.GetString(2);
                        string dataType = reader.GetString(3);
                        int ID = reader.GetInt32(0);
                        // The custom column is read by name, and a NULL in it counts as not
                        // custom.
                        bool customField = !reader.IsDBNull(reader.GetOrdinal("custom")) && reader.GetBoolean(reader.GetOrdinal("custom"));
                        string currentLogicalName = userlevelName;

                        // Non-custom fields get their display name wrapped in angle brackets, and
                        // currentLogicalName follows it, so "Name" becomes "<Name>". Custom fields
                        // keep the plain name.
                        if (customField == false)
                        {
                            userlevelName = "<" + userlevelName + ">";
                            currentLogicalName = userlevelName;
                        }

                        SubField sub = new SubField(logicalName, userlevelName, Functions.SetDatataype(dataType), ID, currentLogicalName, customField);

                        if (sub.type != null)
                        {
                            fields.Add(sub);
                        }
                    }
                    catch
                    {
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
                new DlgError(ex, "Adressenfelder laden").ShowDialog();
            }
            return fields;
        }

        /// <summary>
        /// Returns only the rows whose custom column IS NULL, each as a string Field, with no
        /// NOENTRY entry. Rows stored with custom = 0 are not included.
        /// </summary>
        public List<Field> LoadAllSimplesnapaddyFields()
        {
            List<Field> fields = new List<Field>();
            try
            {
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader("SELECT " +
                    "[ID]," +
                    "[logicalName]," +
                    "[userlevelName]" +
                    $" FROM [{this.uow.DatabaseName}].[dbo].[CL_{ProgramInfo.databaseName}_Fields] where [custom] IS NULL");

                while (reader.Read())
                {
                    try
                    {
                        string logicalName = reader.GetString(1);
                        string userlevelName = reader.GetString(2);
                        int ID = reader.GetInt32(0);

                        fields.Add(new Field(userlevelName, logicalName, typeof(string)));
                       
                    }
                    catch
                    {
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
                new DlgError(ex, "Adressenfelder laden").ShowDialog();
            }
            return fields;
        }

        /// <summary>
        /// Returns CONTACTS fields whose logical name starts with DOCUMENTREF. They are built as
        /// SubField objects and added to a CobraField list. Rows with NULL values or an unmapped
        /// type are skipped, just as in LoadAllAdressFields.
        /// </summary>
        public List<CobraField> LoadAllDocumentFields()
        {
            List<CobraField> fields = new List<CobraField>();
            try
            {
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader("SELECT AP.LOGICAL_NAME, AP.USERLEVEL_NAME, I.DATA_TYPE, AP.ID " +
                    "FROM [dbo].[AP_FIELDINFOS] AP left JOIN INFORMATION_SCHEMA.COLUMNS I on AP.LOGICAL_NAME = I.COLUMN_NAME AND I.TABLE_NAME = 'CONTACTS' " +
                    "WHERE TABLE_ID in (SELECT ID FROM [dbo].[AP_TABLES] WHERE [LOGICAL_NAME] = 'CONTACTS') AND LOGICAL_NAME LIKE 'DOCUMENTREF%'");

                while (reader.Read())
                {
                    try
                    {
                        string logicalName = reader.GetString(0);
                        string userlevelName = reader.GetString(1);
                        string dataType = reader.GetString(2);
                        int ID = reader.GetInt32(3);

                        SubField sub = new SubField(logicalName, userlevelName, Functions.SetDatataype(dataType), ID) { currentLogicalName = userlevelName };

                        if (sub.type != null)
                        {
                            fields.Add(sub);
                        }
                    }
                    catch
                    {
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
                new DlgError(ex, "Adressenfelder laden").ShowDialog();
            }
            return fields;
        }

        /// <summary>
        /// Returns CONTACTS fields whose logical name contains NOTE, sorted by display name, each
        /// as a string Field. This loop has no per-row catch, so a NULL name ends the read and
        /// shows the dialog.
        /// </summary>
        public List<Field> GetallContactNotesFields()
        {
            List<Field> fields = new List<Field>();
            try
            {
                string sqlContactFields = "SELECT FI.ID as ID, FI.USERLEVEL_NAME as userlevelName, FI.LOGICAL_NAME as logicalName FROM [dbo].[AP_FIELDINFOS] FI left join AP_TABLES TA ON FI.TABLE_ID = TA.ID WHERE TA.LOGICAL_NAME = 'CONTACTS' AND FI.LOGICAL_NAME LIKE '%NOTE%' ORDER BY FI.USERLEVEL_NAME ASC";
            
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader(sqlContactFields);
             
                while (reader.Read())
                {

                    string logicalName = reader.GetString(2);
                    string userlevelName = reader.GetString(1);
                    int ID = reader.GetInt32(0);
              
                    fields.Add(new Field(userlevelName, logicalName, typeof(string)));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                new DlgError(ex, "Bemerkungsfelder laden").ShowDialog();
                ProgramInfo.Logger.Error(ex);
            }
            return fields;
        }

        /// <summary>
        /// Returns 0 when the setting is missing or empty. A value that is not a number makes
        /// Convert.ToInt32 throw to the caller.
        /// </summary>
        public int LoadAllReportsSetting()
        {
            int result = 0;
            string setting = Functions.readSetting("CL_" + ProgramInfo.databaseName + "_LoadAllReports");
            if (!string.IsNullOrEmpty(setting))
                result = Convert.ToInt32(setting);
            return result;
        }

        /// <summary>
        /// Writes the value that LoadAllReportsSetting reads back, as decimal text.
        /// </summary>
        public void StoreAllReportsSettings(int load)
        {
            Functions.saveSetting("CL_" + ProgramInfo.databaseName + "_LoadAllReports", load.ToString());
        }

        /// <summary>
        /// Writes the same key that LoadLicencedUsers reads. The text is stored as given.
        /// </summary>
        public void StoredLicencedUsers(string users)
        {
            Functions.saveSetting("CL_" + ProgramInfo.databaseName + "_Licenced_User", users);
        }

        public string LoadLicencedUsers()
        {
            return Functions.readSetting("CL_" + ProgramInfo.databaseName + "_Licenced_User");
        }

        /// <summary>
        /// Returns null when nothing is stored. Otherwise the text is parsed with the current
        /// culture.
        /// </summary>
        public DateTime? LoadLastStart()
        {
            DateTime? lastStart = new DateTime?();
            string setting = Functions.readSetting("CL_" + ProgramInfo.databaseName + "_laststart");
            if (!string.IsNullOrEmpty(setting))
                lastStart = Convert.ToDateTime(setting);
            return lastStart;
        }

        public void StoreLastStart()
        {
            // Stores the current UTC time as text in the current culture. LoadLastStart reads it
            // back with the same culture, and the result does not carry the UTC kind.
            Functions.saveSetting("CL_" + ProgramInfo.databaseName + "_laststart", System.DateTime.UtcNow.ToString());
        }

        /// <summary>
        /// Returns the stored text unparsed, and the same holds for LoadEndDate. StoreStartDate and
        /// StoreEndDate write these keys.
        /// </summary>
        public string LoadStartDate()
        {
            return Functions.readSetting("CL_" + ProgramInfo.databaseName + "_storedStartDate");
        }

        public string LoadEndDate()
        {
            return Functions.readSetting("CL_" + ProgramInfo.databaseName + "_storedEndDate");
        }

        public void StoreStartDate(DateTime? startDate)
        {
            Functions.saveSetting("CL_" + ProgramInfo.databaseName + "_storedStartDate", startDate.ToString());
        }

        public void StoreEndDate(DateTime? endDate)
        {
            Functions.saveSetting("CL_" + ProgramInfo.databaseName + "_storedEndDate", endDate.ToString());
        }

        /// <summary>
        /// ExecuteScalar yields the first column of the first matching row. That value is converted
        /// to an int, and any nonzero value means mappings exist. With no rows the scalar is null,
        /// Convert.ToInt32 gives 0 and the result is false. Errors also give false.
        /// </summary>
        public bool CheckAvailiableMappingsbyAccount(SnapAddyAccount account)
        {
            try
            {
                return Convert.ToInt32(this.uow.ExecuteScalar("SELECT * FROM CL_" + ProgramInfo.databaseName + "_Mapping WHERE accountId = @accountId", new string[] { "@accountId" }, new object[] { account.ID })) != 0;
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Removes the account's mapping rows first, then its permission mapping rows, and the
        /// account row last. If a later delete fails, the earlier deletes have already run. The
        /// affected-row count is converted to bool, so deleting no account row returns false.
        /// </summary>
        public bool DeleteAccount(SnapAddyAccount account)
        {
            try
            {
                this.uow.ExecuteNonQuery("Delete FROM CL_" + ProgramInfo.databaseName + "_Mapping WHERE accountId = @accountId", new string[] { "@accountId" }, new object[] { account.ID });
                this.uow.ExecuteNonQuery("Delete FROM CL_" + ProgramInfo.databaseName + "_Permissions_Mapping WHERE AccountID = @accountId", new string[] { "@accountId" }, new object[] { account.ID });
                return Convert.ToBoolean(this.uow.ExecuteNonQuery("Delete FROM CL_" + ProgramInfo.databaseName + "_Accounts WHERE ID = @id", new string[] { "@id" }, new object[] { account.ID }));
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
                new DlgError(ex, "Account Löschen").ShowDialog();
                return false;
            }
        }

        /// <summary>
        /// Returns the stored field ID as text. LoadDatabaseFieldNameByID turns it into a logical
        /// name.
        /// </summary>
        public string LoadDocumentFieldSetting()
        {
            return Functions.readSetting("CL_" + ProgramInfo.databaseName + "_DocumentField");
        }

        /// <summary>
        /// Stores only the field's ID, not its names.
        /// </summary>
        public void StoreDocumentFieldSetting(CobraField documentField)
        {
            Functions.saveSetting("CL_" + ProgramInfo.databaseName + "_DocumentField", documentField.ID.ToString());
        }

        /// <summary>
        /// Returns the contact type ID saved by StoreContatctType, as text.
        /// </summary>
        public string LoadContactTyp()
        {
            return Functions.readSetting("CL_" + ProgramInfo.databaseName + "_ContactType");
        }

        public void StoreContatctType(Cobra.Common.Database.ContactType contact)
        {
            Functions.saveSetting("CL_" + ProgramInfo.databaseName + "_ContactType", contact.ID.ToString());
        }

        public string LoadDatabaseFieldNameByID(string documentFieldID)
        {
            // Null when no field has this ID (no document field configured).
            return this.uow.ExecuteScalar("SELECT LOGICAL_NAME FROM AP_FIELDINFOS where ID = @id", new string[] { "@id" }, new object[] { documentFieldID })?.ToString();
        }

        /// <summary>
        /// The key contains the field's logical name, so each notes field has its own text.
        /// StoreNotesText writes it.
        /// </summary>
        public string LoadNotesText(Field field)
        {
            return Functions.readSetting("CL_" + ProgramInfo.databaseName + "_" + field.logicalName + "_noteText").ToString();
        }

        public void StoreNotesText(Field field, string text)
        {
            Functions.saveSetting("CL_" + ProgramInfo.databaseName + "_" + field.logicalName + "_noteText", text);
        }

        public void StoreQuestionareField(CobraField field)
        {
            Functions.saveSetting("CL_" + ProgramInfo.databaseName + "_QuestionareField", field.ID.ToString());
        }

        /// <summary>
        /// Returns null when the setting is empty or no AP_FIELDINFOS row has the stored ID.
        /// Otherwise it returns a string-typed CobraField built from the first row. The ID is
        /// parsed outside the try, so text that is not a number throws to the caller.
        /// </summary>
        public CobraField LoadQuestionareField()
        {
            string savedField = Functions.readSetting("CL_" + ProgramInfo.databaseName + "_QuestionareField");

            if (savedField.Equals(""))
                return null;

            int ID = Convert.ToInt32(savedField);
            try
            {
                // The reader sits in a using block, so it is disposed even when the method returns
                // from inside the loop.
                using (System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader($"Select LOGICAL_NAME,USERLEVEL_NAME From AP_FIELDINFOS WHERE ID = {ID}"))
                {
                    while (reader.Read())
                    {
                        string logicalName = reader.GetString(0);
                        string userlevelName = reader.GetString(1);
                        return new CobraField(ID, userlevelName, logicalName, typeof(string));
                    }
                }
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Returns CONTACTS fields whose logical name starts with TEXT. The query fixes the type
        /// column to 'nvarchar', so every field is mapped from that one type name.
        /// </summary>
        public List<CobraField> LoadContactFields()
        {
            List<CobraField> fields = new List<CobraField> { };
            try
            {
                System.Data.SqlClient.SqlDataReader reader = this.uow.ExecuteReader("Select FI.ID as ID,FI.USERLEVEL_NAME as userlevelName,FI.LOGICAL_NAME as logicalName, 'nvarchar' as type From AP_FIELDINFOS FI left join AP_TABLES TA ON FI.TABLE_ID = TA.ID WHERE TA.LOGICAL_NAME = 'CONTACTS' AND FI.LOGICAL_NAME LIKE 'TEXT%'");
                while (reader.Read())
                {
                    int id = reader.GetInt32(reader.GetOrdinal("ID"));
                    string logicalName = reader.IsDBNull(reader.GetOrdinal("logicalName")) ? null : reader.GetString(reader.GetOrdinal("logicalName"));
                    string userlevelName = reader.IsDBNull(reader.GetOrdinal("userlevelName")) ? null : reader.GetString(reader.GetOrdinal("userlevelName"));
                    string dataType = reader.IsDBNull(reader.GetOrdinal("type")) ? null : reader.GetString(reader.GetOrdinal("type"));
                    fields.Add(new CobraField(id, userlevelName, logicalName, Functions.SetDatataype(dataType)));
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
                new DlgError(ex, "").ShowDialog();
            }
            return fields;
        }

        /// <summary>
        /// bool.TryParse sets the result to false when the value is missing or is not "true" or
        /// "false". So a missing setting gives false, and null comes back only when the query
        /// throws.
        /// </summary>
        public bool? GetDMSStorageType()
        {
            try
            {
                bool result;
                bool.TryParse(this.uow.ExecuteScalar("SELECT [PropertyValue] FROM [DMS_SETTINGS] where [PropertyName] = 'OptionExternalDocument'")?.ToString(), out result);
                return result;
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
                return new bool?();
            }
        }

        public string GetLocalStorageLocation()
        {
            // This key uses the GALROZA_ prefix and the ReadSetting/SaveSetting pair, unlike the CL_
            // settings above.
            return Functions.ReadSetting("GALROZA_" + ProgramInfo.databaseName + "_DocumentStorageLocation")?.ToString();
        }

        /// <summary>
        /// Writes the key that GetLocalStorageLocation reads.
        /// </summary>
        public void StoreLocalStorageLocation(string path)
        {
            Functions.SaveSetting("GALROZA_" + ProgramInfo.databaseName + "_DocumentStorageLocation", path);
        }
    }
}
