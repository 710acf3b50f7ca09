/*
 * Static helpers for a newsletter integration that store and read settings, log errors, map email
 * addresses to address IDs, load contact types, create contact and campaign activity records, pick
 * a usable email from an address, and fill dialog editors from a data row. Every member is static
 * and works through the shared fields uow and uowSDB, which most methods reassign from the
 * unit-of-work provider before use. createCampaign reads uow without setting it, so an earlier
 * call in this class must have assigned it. Contact and campaign creation run under one lock and
 * commit through the default unit of work. Contact notes come from a settings template whose
 * placeholder keys setnoteText replaces with values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using Cobra.Common;
using DevExpress.XtraEditors;
using Cobra.Common.Database.Data;
using Cobra.Admin;
using Cobra.Common.Database.Schema;
using DevExpress.XtraSplashScreen;
using Cobra.Common.Typeface;
using System.Diagnostics;
using System.Xml;
using Cobra.Common.UnitOfWorkManagement;
using System.Windows.Forms;
using Cobra.Common.Database;
using Cobra.Common.IOControllers;

namespace SelreNex.CL_Newsletter
{
    /// <summary>
    /// Holds only static members, so all callers share the same unit-of-work fields and the same
    /// lock.
    /// </summary>
    public class CL_Newsletter_Functions
    {
        
        /// <summary>
        /// Public static list of newsletter configurations, shared by every caller of this class.
        /// </summary>
        public static List<CL_Newsletter> newsletters;
        /// <summary>
        /// Serialises contact and campaign creation, so concurrent callers cannot interleave
        /// SetMemberValue and CommitChanges on the default unit of work.
        /// </summary>
        private static readonly object _unitOfWorkLock = new object();
        /// <summary>
        /// Last default unit of work assigned by ErrorLog, getCobraID, DSGVO, GetContactTypes,
        /// GetContactTypeByID(object) or the createContact(bool, Address, ContactType, string)
        /// overload; createCampaign uses whatever value was left here.
        /// </summary>
        private static CobraUnitOfWork uow;
        /// <summary>
        /// System-database unit of work that the contact type lookups use to load ContactType
        /// objects by key, even when the query itself runs on another unit of work.
        /// </summary>
        private static CobraUnitOfWork uowSDB;
        

        /// <summary>
        /// filleditfields uses the type to choose an editor filler, and the Is… checks below test
        /// it.
        /// </summary>
        public enum NewsletterType
        {
            brevo,
            rapidmail,
            inxmail
        }


        #region "Saving and Reading Settings"

        //Save Setting
        public static void saveSetting(String key, String value)
        {
            // Delegates to the shared settings helper; callers build keys as a prefix plus a
            // suffix such as "_Art", "_Note", "_Activity" or "_Campaign".
            SelreNex.staticFunctions.Functions.saveSetting(key, value);
        }

        //Read Setting
        public static String readSetting(String key)
        {
            // Returns what the shared helper stores for the key; callers compare the result with
            // the exact string "True" or parse it as an ID or Guid.
            return SelreNex.staticFunctions.Functions.readSetting(key);
        }

        #endregion

        #region "client side"

        public static Cobra.Common.Commands.Extern.Classes.RibbonTab setRibbonTab(CL_Newsletter newsletter)
        {
            // The tab caption is the newsletter's name.
            return new Cobra.Common.Commands.Extern.Classes.RibbonTab(newsletter.name);
        }

        /// <summary>
        /// Writes the same error to two places: a text file in the temp folder and the
        /// CL_Newsletter_ErrorLog table through the default unit of work.
        /// </summary>
        public static void ErrorLog(string errorMsg, string user, string module, string json)
        {
            uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            // Appends one entry per call, timestamped with local time, for example "<now> -> Sync:
            // timeout\n json: {...}\n"; the file is created on first use.
            System.IO.File.AppendAllText(Path.GetTempPath() + "cobra_NewsletterAPI.log",
                string.Format("{0} -> {1}: {2}\n json: {3}\n", DateTime.Now, module, errorMsg, json));
            // Each single quote is doubled so the value stays inside its SQL string literal; a
            // null argument is concatenated as nothing and stored as ''. The row timestamp comes
            // from the database server's GETDATE, not the local clock used for the file.
            uow.ExecuteNonQuery("INSERT INTO CL_Newsletter_ErrorLog ([timestamp], [errormsg], [username], [module], [json]) values (GETDATE(), '" + errorMsg?.Replace("'", "''") + "', '" + user?.Replace("'", "''") + "', '" + module?.Replace("'", "''") + "', '" + json?.Replace("'","''") + "')");
        }

        #endregion
        #region "Database Access"

        #endregion
        #region "Funktion to update Newsletter Object"

        /// <summary>
        /// Finds the address whose email matches, checking the three columns that the dialog's
        /// LUE_Email1, LUE_Email2 and LUE_Email3 lookups name through their EditValue; that value
        /// goes into the SQL as a column name. Returns the first ID found or -1.
        /// </summary>
        public static int getCobraID(int cobraID, string email, CL_Newsletter_DialogAttributes attributes)
        {
            Int32 returnID = -1;
            string safeEmail = email?.Replace("'", "''");
            uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            // Each probe runs once to test for a row and again to read its ID, so a hit on the
            // third column costs four queries.
            if (uow.ExecuteScalar($"SELECT TOP 1 ID FROM ADDRESSES WHERE {attributes.LUE_Email1.EditValue} = '{safeEmail}'") != null)
            {
                returnID = Convert.ToInt32(uow.ExecuteScalar($"SELECT TOP 1 ID FROM ADDRESSES WHERE {attributes.LUE_Email1.EditValue} = '{safeEmail}'"));
            }
            else if (uow.ExecuteScalar($"SELECT TOP 1 ID FROM ADDRESSES WHERE {attributes.LUE_Email2.EditValue} = '{safeEmail}'") != null)
            {
                returnID = Convert.ToInt32(uow.ExecuteScalar($"SELECT TOP 1 ID FROM ADDRESSES WHERE {attributes.LUE_Email2.EditValue} = '{safeEmail}'"));
            }
            else if (uow.ExecuteScalar($"SELECT TOP 1 ID FROM ADDRESSES WHERE {attributes.LUE_Email3.EditValue} = '{safeEmail}'") != null)
            {
                returnID = Convert.ToInt32(uow.ExecuteScalar($"SELECT TOP 1 ID FROM ADDRESSES WHERE {attributes.LUE_Email3.EditValue} = '{safeEmail}'"));
            }
            // An ID of 0 is reported as -1, the same as no match.
            if (returnID == 0)
            {
                return -1;
            }
            // Both branches return returnID, because in the first one it equals cobraID; for
            // example, a match with ID 42 returns 42 whatever cobraID is.
            if (returnID == cobraID)
            {
                return cobraID;
            }
            else
            {
                return returnID;
            }
        }
        #endregion
        #region "Stammdaten"

        /// <summary>
        /// Picks the editor filler by type: brevo uses fillBrevoTextEdits, while rapidmail and
        /// inxmail both use fillRapidmailEdits, which also decrypts the newsletter's ApiPassword
        /// column. No other type changes the editors.
        /// </summary>
        public static void filleditfields(DevExpress.XtraGrid.Views.Grid.GridView gridView, CL_Newsletter newsletter, Dictionary<TextEdit, string> Textmapping, RadioGroup radioGroup, Dictionary<DevExpress.XtraEditors.Controls.RadioGroupItem, string> radioGroupItemMapping, DataRow _curRow)
        {
            if (newsletter.type == NewsletterType.brevo)
            {
                fillBrevoTextEdits(gridView, Textmapping, _curRow);
                
            }
            else if (newsletter.type == NewsletterType.rapidmail)
            {
                fillRapidmailEdits(Textmapping, _curRow, newsletter);
            }
            else if (newsletter.type == NewsletterType.inxmail)
            {
                fillRapidmailEdits(Textmapping, _curRow, newsletter);
            }
        }


        /// <summary>
        /// Same result as isRapidmail, under a capitalised name.
        /// </summary>
        public static bool IsRapidmail(CL_Newsletter newsletter)
        {
            return isRapidmail(newsletter);
        }

        /// <summary>
        /// Same result as isBrevo, under a capitalised name.
        /// </summary>
        public static bool IsBrevo(CL_Newsletter newsletter)
        {
            return isBrevo(newsletter);
        }

        /// <summary>
        /// True only when the newsletter's type is rapidmail.
        /// </summary>
        public static bool isRapidmail(CL_Newsletter newsletter)
        {
            if (newsletter.type.Equals(NewsletterType.rapidmail))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True only when the newsletter's type is brevo.
        /// </summary>
        public static bool isBrevo(CL_Newsletter newsletter)
        {
            if (newsletter.type.Equals(NewsletterType.brevo))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True only when the newsletter's type is inxmail.
        /// </summary>
        public static bool IsInxmail(CL_Newsletter newsletter)
        {
            if (newsletter.type.Equals(NewsletterType.inxmail))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Records a personal-data audit entry for an address when personal-data handling is on and
        /// its export settings ask for a reason. Otherwise it writes nothing.
        /// </summary>
        public static void DSGVO(int adrID, string xmlString, string newsletterDatabaseName, bool PERSONAL_DATA_ACTIVE)
        {

            // Hier musste zuvor cobraDB aus appsettings verwendet werden, dann aber für alle Namen, da Newsletter auch lokal in einer Adressdatenbank vorhanden sein kann
            uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

            // Leaves early after uow has already been reassigned, so the shared field changes even
            // when nothing is written.
            if (!PERSONAL_DATA_ACTIVE)
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            // LoadXml throws on malformed XML. If the ExportAskForReason node is missing,
            // SelectSingleNode returns null and reading InnerText throws.
            doc.LoadXml(xmlString);
            // Only the exact lowercase text "true" enables the audit entry; "True" does not.
            if (doc.SelectSingleNode("/PersonalDataSettings/SettingsExport/ExportAskForReason").InnerText.Equals("true"))
            {
                string safeDatabaseName = newsletterDatabaseName?.Replace("'", "''");
                // Writes AUDIT_OPERATION 3 for the ADDRESSES table, whose ID comes from AP_TABLES.
                // MODIFIEDBY is the current user's short name, and the newsletter database name
                // fills both REASON and TRANSFER_TARGET. The statement runs through ExecuteScalar
                // and its result is ignored.
                uow.ExecuteScalar($"INSERT INTO [PERSONALDATA_AUDIT] (TABLE_ID, AUDIT_OPERATION, DATEMODIFIED, MODIFIEDBY, MODIFIED_RECORD_ID, REASON, TRANSFER_TARGET) values ((SELECT ID FROM AP_TABLES WHERE LOGICAL_NAME = 'ADDRESSES'),3,GETDATE(), '{uow.UserShortName?.Replace("'", "''")}', '{adrID}', '{safeDatabaseName}', '{safeDatabaseName}')");
            }


        }

        /// <summary>
        /// Lists enabled contact types. The default address database queries the ContactTypes table
        /// of the system database by its qualified name, and each row is then loaded as an object
        /// through uowSDB.
        /// </summary>
        public static List<ContactType> GetContactTypes()
        {
            List<ContactType> contactTypes = new List<ContactType>();

            // Any exception, including a failed connection or a missing table, makes the method
            // return null instead of an empty list, so callers must check for null.
            try
            {
                uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                uowSDB = Cobra.Common.CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;

                using (SqlDataReader dr = uow.ExecuteReader(@"SELECT [ID]
                                        ,[DisplayName]
                                        ,[ShortName]
                                        ,[IconImage]
                                    FROM [" + uowSDB.DatabaseName + "].[dbo].[ContactTypes]\r\n" +
@"where IsEnable = 1"))
                {
                    while (dr.Read())
                    {
                        // Only the ID column is read; the other selected columns are not used,
                        // because the object is loaded by key.
                        var contactType = uowSDB.GetObjectByKey<ContactType>(dr.GetInt32(0));
                        contactTypes.Add(contactType);
                    }
                }

                return contactTypes;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the parameterless overload, except that the query runs on the given address
        /// database and names the given system database. The objects are still loaded through the
        /// provider's system unit of work held in uowSDB.
        /// </summary>
        public static List<ContactType> GetContactTypes(CobraUnitOfWork uowAddressDatabase, CobraUnitOfWork uowSystemDatabase)
        {
            List<ContactType> contactTypes = new List<ContactType>();
            try
            {
                uowSDB = Cobra.Common.CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;

                using (SqlDataReader dr = uowAddressDatabase.ExecuteReader(@"SELECT [ID]
                          ,[DisplayName]
                          ,[ShortName]
                          ,[IconImage]
                      FROM [" + uowSystemDatabase.DatabaseName + "].[dbo].[ContactTypes]\r\n" +
@"where IsEnable = 1"))
                {
                    while (dr.Read())
                    {
                        var contactType = uowSDB.GetObjectByKey<ContactType>(dr.GetInt32(0));
                        contactTypes.Add(contactType);
                    }
                }

                return contactTypes;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the enabled contact type whose ID matches key, or null when none matches or an
        /// error occurs. key is compared as a quoted string, for example ID = '5', with its single
        /// quotes doubled.
        /// </summary>
        public static ContactType GetContactTypeByID(object key)
        {
            uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            uowSDB = Cobra.Common.CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;

            ContactType contactType = null;

            try
            {
                // The system database name is read from the provider here rather than from uowSDB,
                // which holds the same provider value.
                using (SqlDataReader dr = uow.ExecuteReader($@"SELECT [ID]
                                      ,[DisplayName]
                                      ,[ShortName]
                                      ,[IconImage]
                                  FROM [{Cobra.Common.CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName}].[dbo].[ContactTypes]
                                  where IsEnable = 1 AND ID = '{key?.ToString().Replace("'", "''")}'"))
                {
                    // If more than one row comes back, the last one read wins.
                    while (dr.Read())
                    {
                        contactType = uowSDB.GetObjectByKey<ContactType>(dr.GetInt32(0));
                    }
                }

                return contactType;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Like GetContactTypeByID(object), but the query runs on the caller's unit of work, which
        /// hides the static uow field inside this method; the static uowSDB is still overwritten.
        /// </summary>
        public static ContactType GetContactTypeByID(object key, CobraUnitOfWork uow)
        {
            uowSDB = Cobra.Common.CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
            ContactType contactType = null;
            try
            {
                using (SqlDataReader dr = uow.ExecuteReader($@"SELECT [ID]
                              ,[DisplayName]
                              ,[ShortName]
                              ,[IconImage]
                          FROM [{Cobra.Common.CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName}].[dbo].[ContactTypes]
                          where IsEnable = 1 AND ID = '{key?.ToString().Replace("'", "''")}'"))
                {
                    while (dr.Read())
                    {
                        contactType = uowSDB.GetObjectByKey<ContactType>(dr.GetInt32(0));
                    }
                }

                return contactType;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up an enabled contact type by ShortName instead of ID. When several rows match,
        /// the last one read is returned; it returns null when none match or an error occurs.
        /// </summary>
        public static ContactType GetContactTypeByShortName(object key, CobraUnitOfWork uow)
        {
            uowSDB = Cobra.Common.CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
            ContactType contactType = null;
            try
            {
                using (SqlDataReader dr = uow.ExecuteReader($@"SELECT [ID]
                                      ,[DisplayName]
                                      ,[ShortName]
                                      ,[IconImage]
                                  FROM [{Cobra.Common.CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName}].[dbo].[ContactTypes]
                                  where IsEnable = 1 AND ShortName = '{key?.ToString().Replace("'", "''")}'"))
                {
                    while (dr.Read())
                    {
                        contactType = uowSDB.GetObjectByKey<ContactType>(dr.GetInt32(0));
                    }
                }

                return contactType;
            }
            catch
            {
                return null;
            }
        }

        #endregion
        #region "API Funktions"

        #region "Contact and Campaign"

        /// <summary>
        /// Returns false without touching the database when contactExport is false. Otherwise it
        /// creates a contact for the address, sets ART to the contact type's ShortName when a type
        /// is given, builds the note from contactNote via setnoteText, commits, and returns true.
        /// This overload sets no create or modify dates.
        /// </summary>
        public static bool createContact(bool contactExport, Address Adr, ContactType contactType, string contactNote,
            Dictionary<string, object> parameters)
        {
            lock (_unitOfWorkLock)
            {
                if (!contactExport)
                {
                    return false;
                }
                // The local variable hides the static uow, so this overload leaves the shared
                // field unchanged.
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                Contact contact = new Contact(uow);
                contact.SetMemberValue("ADDRESSES", Adr);
                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }
                contact.SetMemberValue("CREATEDBY", uow.UserShortName);
                // With null parameters the note is contactNote as is; a null value in parameters
                // makes setnoteText throw.
                contact.SetMemberValue("NOTES0", setnoteText(parameters, contactNote));
                uow.CommitChanges();
                return true;


            }



        }

        /// <summary>
        /// Same as the overload above, but it stores contactNote without placeholder replacement,
        /// stamps DATECREATE and DATEMODIFIED with local time, and assigns the static uow field.
        /// </summary>
        public static bool createContact(bool contactExport, Address Adr, ContactType contactType, string contactNote)
        {
            lock (_unitOfWorkLock)
            {
                if (!contactExport)
                {
                    return false;
                }
                uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                Contact contact = new Contact(uow);
                contact.SetMemberValue("ADDRESSES", Adr);
                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }
                contact.SetMemberValue("DATECREATE", DateTime.Now);
                contact.SetMemberValue("DATEMODIFIED", DateTime.Now);
                contact.SetMemberValue("CREATEDBY", uow.UserShortName);
                contact.SetMemberValue("NOTES0", contactNote);
                uow.CommitChanges();
                return true;
            }
        }

        /// <summary>
        /// Same as the local-time overload, but both dates are UTC. The default unit of work is
        /// fetched once before and once after the contactExport check, both times into a local
        /// variable.
        /// </summary>
        public static bool createContactUTC(bool contactExport, Address Adr, ContactType contactType, string contactNote)
        {
            lock (_unitOfWorkLock)
            {
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                if (!contactExport)
                {
                    return false;
                }
                uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                Contact contact = new Contact(uow);
                contact.SetMemberValue("ADDRESSES", Adr);
                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }
                contact.SetMemberValue("DATECREATE", DateTime.UtcNow);
                contact.SetMemberValue("DATEMODIFIED", DateTime.UtcNow);
                contact.SetMemberValue("CREATEDBY", uow.UserShortName);
                contact.SetMemberValue("NOTES0", contactNote);
                uow.CommitChanges();
                return true;
            }
        }

        /// <summary>
        /// Creates a contact whose type comes from the setting key + "_Art" and whose note template
        /// comes from key + "_Note", filled from dict. If the setting
        /// CL_Newsletter_Contact_Receivers_Doc is "True", it then attaches a matching HTML file
        /// from the temp folder to the contact.
        /// </summary>
        public static void createContact(String key, int adrID, int accountID, CL_Newsletter newsletter,
            Dictionary<string, object> dict)
        {
            lock (_unitOfWorkLock)
            {
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

                Address Adr = uow.GetObjectByKey<Address>(adrID);

                Contact contact = new Contact(uow);

                // A missing or unmatched "_Art" setting gives a null type, and the contact is
                // saved without ART.
                var contactType = GetContactTypeByID(readSetting(key + "_Art"));

                contact.SetMemberValue("ADDRESSES", Adr);
                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }

                contact.SetMemberValue("CREATEDBY", uow.UserShortName);
                
                // dict must contain the key "<datum>"; otherwise the indexer throws before
                // anything is committed.
                contact.SetMemberValue("DATECREATE", dict["<datum>"]);
                String storeString = readSetting(key + "_Note");
                contact.SetMemberValue("NOTES0", setnoteText(dict, storeString));

                // The contact is committed before the document step, which passes contact.ID to
                // the document controller as the foreign key.
                uow.CommitChanges();

                if (readSetting("CL_Newsletter_Contact_Receivers_Doc") == "True")
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    object listNameType;
                    // "<gruppe>" takes precedence. If neither "<gruppe>" nor "<listen>" is
                    // present, the indexer throws after the contact is already committed.
                    if(dict.Keys.Contains<string>("<gruppe>"))
                    {
                        listNameType = dict["<gruppe>"];
                    }
                    else
                    {
                        listNameType = dict["<listen>"];
                    }
                    // The path is built from the temp folder, accountID and the list value, for
                    // example accountID 12 and list "Kunden" give "<temp>sib_12_Kunden.html".
                    // GetTempPath already ends with a separator.
                    stringBuilder.Append(Path.GetTempPath()).Append("sib_").Append(accountID).Append("_").Append(listNameType).Append(".html");
                    string file = stringBuilder.ToString();

                    // A missing file ends the method quietly; the contact stays saved without a
                    // document.
                    if (!File.Exists(file))
                    {
                        return;
                    }

                    // Resolves the CONTACTS field named by the setting
                    // CL_Newsletter_Contact_Receivers_Doc_Field, passing the name with a comma in
                    // front.
                    var fieldInfo = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.Database.Interfaces.IDatabaseSchema>().GetFieldByName("CONTACTS", "," + readSetting("CL_Newsletter_Contact_Receivers_Doc_Field"));
                    // Copies the file into the document directory for this contact's ID and
                    // returns the stored file name, which is written into that field and committed
                    // a second time.
                    var fileName = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.DocumentManagement.Interfaces.IDmsController>().AddFile(String.Empty, file, fieldInfo, Cobra.Common.DocumentManagement.Interfaces.ExternalDocumentOption.CopyToForeignKeyDirectory, Convert.ToInt32(contact.ID), String.Empty);


                    contact.SetValue(fieldInfo, fileName);

                    uow.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Builds the note dictionary from the newsletter's parameter display names for email,
        /// datum and newsletter; all three parameters must exist, because List.Find returns null
        /// and reading DisplayName then throws. The attached file is named by sibID, for example
        /// "&lt;temp&gt;sib_12_345.html".
        /// </summary>
        public static void createContact(String key, string mailing, int adrID, DateTime date, string email,int accountID,int sibID, 
            CL_Newsletter newsletter)
        {

            
            lock (_unitOfWorkLock)
            {
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;


                Address Adr = uow.GetObjectByKey<Address>(adrID);

                Contact contact = new Contact(uow);
                var contactType = GetContactTypeByID(readSetting(key + "_Art"));
                contact.SetMemberValue("ADDRESSES", Adr);
                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }
                contact.SetMemberValue("CREATEDBY", uow.UserShortName);
                contact.SetMemberValue("DATECREATE", date);
                var storeString = readSetting(key + "_Note");
                // Two parameters with the same DisplayName make the collection initializer throw
                // on the duplicate key.
                Dictionary<string, object> dict = new Dictionary<string, object>()
                    {{newsletter.parametersObject.Find(x => x.Name.Equals("email")).DisplayName, email},
                        { newsletter.parametersObject.Find(x => x.Name.Equals("datum")).DisplayName,date.ToShortDateString() },
                        { newsletter.parametersObject.Find(x => x.Name.Equals("newsletter")).DisplayName,mailing}
                    };
                contact.SetMemberValue("NOTES0",
                    setnoteText(dict, storeString));

                uow.CommitChanges();

                // The document step is the same as in the dictionary overload: it runs only when
                // the setting is exactly "True", stops quietly if the file is missing, and commits
                // again after setting the field.
                if (readSetting("CL_Newsletter_Contact_Receivers_Doc") == "True")
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    
                    stringBuilder.Append(Path.GetTempPath()).Append("sib_").Append(accountID).Append("_").Append
                        (sibID).Append(".html");
                    string file = stringBuilder.ToString();

                    if (!File.Exists(file))
                    {
                        return;
                    }

                    var fieldInfo = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.Database.Interfaces.IDatabaseSchema>().GetFieldByName("CONTACTS", "," + readSetting("CL_Newsletter_Contact_Receivers_Doc_Field"));
                    var fileName = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.DocumentManagement.Interfaces.IDmsController>().AddFile(String.Empty, file, fieldInfo, Cobra.Common.DocumentManagement.Interfaces.ExternalDocumentOption.CopyToForeignKeyDirectory, Convert.ToInt32(contact.ID), String.Empty);


                    contact.SetValue(fieldInfo, fileName);

                    uow.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Reads the document setting and passes it to CreateContact, so the attachment happens
        /// only when the setting equals "True".
        /// </summary>
        public static Contact createContact(String key, int adrID, DateTime date,int accountID,int sibID,
            Dictionary<string, object> dict,
            CL_Newsletter newsletter)
        {
            return CreateContact(key, adrID, date, accountID, sibID, dict, newsletter, readSetting("CL_Newsletter_Contact_Receivers_Doc") == "True");
        }

        /// <summary>
        /// Creates and commits the contact as the other overloads do and always returns it. A
        /// document is attached only when storeDocument is true; null and false both skip that
        /// step, and a missing temp file returns the already saved contact.
        /// </summary>
        public static Contact CreateContact(String key, int adrID, DateTime date, int accountID, int sibID,
            Dictionary<string, object> dict,
            CL_Newsletter newsletter, bool? storeDocument)
        {

            lock (_unitOfWorkLock)
            {
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

                Address Adr = uow.GetObjectByKey<Address>(adrID);

                Contact contact = new Contact(uow);

                var contactType = GetContactTypeByID(readSetting(key + "_Art"));

                contact.SetMemberValue("ADDRESSES", Adr);
                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }

                contact.SetMemberValue("CREATEDBY", uow.UserShortName);

                contact.SetMemberValue("DATECREATE", date);
                String storeString = readSetting(key + "_Note");
                contact.SetMemberValue("NOTES0", setnoteText(dict, storeString));

                uow.CommitChanges();

                // A null storeDocument counts as false.
                if (storeDocument.HasValue && storeDocument.Value)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    
                    stringBuilder.Append(Path.GetTempPath()).Append("sib_").Append(accountID).Append("_").Append
                        (sibID).Append(".html");
                    string file = stringBuilder.ToString();

                    if (!File.Exists(file))
                    {
                        return contact;
                    }

                    var fieldInfo = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.Database.Interfaces.IDatabaseSchema>().GetFieldByName("CONTACTS", "," + readSetting("CL_Newsletter_Contact_Receivers_Doc_Field"));
                    var fileName = Cobra.Common.CobraMain.Container.ResolveType<Cobra.Common.DocumentManagement.Interfaces.IDmsController>().AddFile(String.Empty, file, fieldInfo, Cobra.Common.DocumentManagement.Interfaces.ExternalDocumentOption.CopyToForeignKeyDirectory, Convert.ToInt32(contact.ID), String.Empty);


                    contact.SetValue(fieldInfo, fileName);

                    uow.CommitChanges();
                }
                return contact;


            }
        }

        /// <summary>
        /// Fills the note template by direct replacement of the literal placeholders &lt;email&gt;,
        /// &lt;newsletter&gt; and &lt;datum&gt;; the date uses the current culture's short date
        /// format. A null template leaves NOTES0 null. DATECREATE and DATEMODIFIED both take the
        /// given date.
        /// </summary>
        public static void createContact(String key, string mailing, int adrID, DateTime date, string email)
        {

            lock (_unitOfWorkLock)
            {
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

                Address Adr = uow.GetObjectByKey<Address>(adrID);

                Contact contact = new Contact(uow);

                var contactType = GetContactTypeByID(readSetting(key + "_Art"));

                contact.SetMemberValue("ADDRESSES", Adr);
                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }

                contact.SetMemberValue("CREATEDBY", uow.UserShortName);

                contact.SetMemberValue("DATECREATE", date);
                contact.SetMemberValue("DATEMODIFIED", date);
                String storeString = readSetting(key + "_Note");
                contact.SetMemberValue("NOTES0", storeString?.Replace("<email>", email)?.Replace("<newsletter>", mailing)
                    ?.Replace("<datum>", date.ToShortDateString()));

                uow.CommitChanges();
            }
        }

        /// <summary>
        /// Same as the direct-replacement overload, but the placeholder keys come from the
        /// newsletter's parameter display names. Each of email, datum and newsletter must exist, or
        /// reading DisplayName throws.
        /// </summary>
        public static void createContact(string key, string mailing, int adrID, DateTime date, string email,
            CL_Newsletter newsletter)
        {
            lock (_unitOfWorkLock)
            {
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

                Address Adr = uow.GetObjectByKey<Address>(adrID);

                Contact contact = new Contact(uow);

                var contactType = GetContactTypeByID(readSetting(key + "_Art"));

                contact.SetMemberValue("ADDRESSES", Adr);
                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }
                contact.SetMemberValue("CREATEDBY", uow.UserShortName);
                contact.SetMemberValue("DATECREATE", date);
                contact.SetMemberValue("DATEMODIFIED", date);
                var storeString = readSetting(key + "_Note");
                Dictionary<string, object> dict = new Dictionary<string, object>()
                    {{newsletter.parametersObject.Find(x => x.Name.Equals("email")).DisplayName, email},
                        { newsletter.parametersObject.Find(x => x.Name.Equals("datum")).DisplayName,date.ToShortDateString() },
                        { newsletter.parametersObject.Find(x => x.Name.Equals("newsletter")).DisplayName,mailing}
                    };
                contact.SetMemberValue("NOTES0",
                    setnoteText(dict, storeString));

                uow.CommitChanges();
            }
        }

        /// <summary>
        /// Replaces each dictionary key found in text with its value, in dictionary order. A null
        /// dict returns text unchanged and a null text stays null. A null value throws when
        /// ToString is called on it.
        /// </summary>
        public static string setnoteText(Dictionary<string, object> dict, string text)
        {
            string outputString = text;
            if (dict == null)
            {
                return outputString;
            }
            foreach (KeyValuePair<string, object> entry in dict)
            {
                // For an empty value, the space before the placeholder is dropped first. For
                // example, "Mail an <email> am <datum>" with an empty <email> becomes "Mail
                // an<email> am <datum>" and then "Mail an am <datum>".
                if (string.IsNullOrEmpty(entry.Value.ToString()))
                {
                    string keyFound = " " + entry.Key;
                    outputString = outputString?.Replace(keyFound, entry.Key);
                }
                // Keys are matched literally and every occurrence is replaced. A value that
                // contains a key handled later in the loop is replaced as well.
                outputString = outputString?.Replace(entry.Key, entry.Value.ToString());
            }
            return outputString;
        }

        /// <summary>
        /// Direct-replacement variant that also fills &lt;grund&gt; with reason and puts listName
        /// into both &lt;listen&gt; and &lt;gruppen&gt;. It returns the committed contact.
        /// </summary>
        public static Contact createContactWithList(String key, string mailing, int adrID, DateTime date,
                                                    string email, string reason, string listName)
        {
            lock (_unitOfWorkLock)
            {
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

                Address Adr = uow.GetObjectByKey<Address>(adrID);

                Contact contact = new Contact(uow);

                ContactType contactType = GetContactTypeByID(readSetting(key + "_Art"));

                contact.SetMemberValue("ADDRESSES", Adr);

                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }
                contact.SetMemberValue("CREATEDBY", uow.UserShortName);
                contact.SetMemberValue("DATECREATE", date);
                contact.SetMemberValue("DATEMODIFIED", date);
                var storeString = readSetting(key + "_Note");
                contact.SetMemberValue("NOTES0",
                    storeString?.Replace("<email>", email)?.Replace("<newsletter>", mailing)
                        ?.Replace("<datum>", date.ToShortDateString())?.Replace("<grund>", reason)
                        ?.Replace("<listen>",
                            listName)?.Replace("<gruppen>", listName));
                uow.CommitChanges();
                return contact;
            }
        }

        /// <summary>
        /// Fills the note from parameters via setnoteText. If that throws, for example on a null
        /// value, the raw template is stored instead, so the contact is still committed.
        /// </summary>
        public static Contact createContactWithList(String key, int adrID, DateTime date, Dictionary<string, object> parameters)
        {
            lock (_unitOfWorkLock)
            {
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

                Address Adr = uow.GetObjectByKey<Address>(adrID);

                Contact contact = new Contact(uow);

                ContactType contactType = GetContactTypeByID(readSetting(key + "_Art"));

                contact.SetMemberValue("ADDRESSES", Adr);

                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }
                contact.SetMemberValue("CREATEDBY", uow.UserShortName);
                contact.SetMemberValue("DATECREATE", date);
                contact.SetMemberValue("DATEMODIFIED", date);
                var storeString = readSetting(key + "_Note");
                
                try
                {
                    contact.SetMemberValue("NOTES0", setnoteText(parameters, storeString));
                }
                catch
                {
                    // Wenn setnoteText nicht funktioniert dann einfach die Notiz so reinschreiben
                    contact.SetMemberValue("NOTES0", storeString);
                }
                uow.CommitChanges();
                return contact;
            }
        }

        /// <summary>
        /// Builds the note dictionary only from the parameters this newsletter defines; any of
        /// email, datum, newsletter, grund, listen, gruppen or typ that is missing is skipped
        /// instead of throwing. listen and gruppen both receive listName. If two parameters share a
        /// DisplayName, Add throws.
        /// </summary>
        public static Contact createContactWithList(String key, string mailing, int adrID, DateTime date,
            string email, string reason, string listName, string typ, CL_Newsletter newsletter)
        {
            lock (_unitOfWorkLock)
            {
                var uow = Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

                Address Adr = uow.GetObjectByKey<Address>(adrID);

                Contact contact = new Contact(uow);

                ContactType contactType = GetContactTypeByID(readSetting(key + "_Art"));

                contact.SetMemberValue("ADDRESSES", Adr);

                if (contactType != null)
                {
                    contact.SetMemberValue("ART", contactType.ShortName);
                }
                contact.SetMemberValue("CREATEDBY", uow.UserShortName);
                contact.SetMemberValue("DATECREATE", date);
                contact.SetMemberValue("DATEMODIFIED", date);
                var storeString = readSetting(key + "_Note");
                Dictionary<string, object> dict = new Dictionary<string, object>();
                var parameter = newsletter.parametersObject.Find(x => x.Name.Equals("email"));
                if (parameter != null)
                {
                    dict.Add(parameter.DisplayName, email);
                }

                parameter = newsletter.parametersObject.Find(x => x.Name.Equals("datum"));
                if (parameter != null)
                {
                    dict.Add(parameter.DisplayName, date.ToShortDateString());
                }

                parameter = newsletter.parametersObject.Find(x => x.Name.Equals("newsletter"));
                if (parameter != null)
                {
                    dict.Add(parameter.DisplayName, mailing);
                }

                parameter = newsletter.parametersObject.Find(x => x.Name.Equals("grund"));
                if (parameter != null)
                {
                    dict.Add(parameter.DisplayName, reason);
                }

                parameter = newsletter.parametersObject.Find(x => x.Name.Equals("listen"));
                if (parameter != null)
                {
                    dict.Add(parameter.DisplayName, listName);
                }

                parameter = newsletter.parametersObject.Find(x => x.Name.Equals("gruppen"));
                if (parameter != null)
                {
                    dict.Add(parameter.DisplayName, listName);
                }

                parameter = newsletter.parametersObject.Find(x => x.Name.Equals("typ"));
                if (parameter != null)
                {
                    dict.Add(parameter.DisplayName, typ);
                }

                contact.SetMemberValue("NOTES0", setnoteText(dict, storeString));
                uow.CommitChanges();
                return contact;
            }
        }


        /// <summary>
        /// Links a saved contact to a campaign activity. It reads the campaign and activity Guids
        /// from the settings key + "_Campaign" and key + "_Activity", creates an address activity
        /// due now for the contact's SUPERID address, adds a link captioned with the contact, and
        /// commits.
        /// </summary>
        public static void createCampaign(String key, Contact contact)
        {
            lock (_unitOfWorkLock)
            {
                string activityID = readSetting(key + "_Activity");
                string CampaignID = readSetting(key + "_Campaign");
                // Guid.Parse throws on a missing or malformed setting, before anything is created.
                // uow is the static field and must have been set by an earlier call.
                Cobra.Common.Campaign.Campaign campaign = uow.GetObjectByKey<Cobra.Common.Campaign.Campaign>(Guid.Parse(CampaignID));
                Cobra.Common.Campaign.Activity activity = uow.GetObjectByKey<Cobra.Common.Campaign.Activity>(Guid.Parse(activityID));

                Cobra.Common.Campaign.AdressActivity adrActiv = new Cobra.Common.Campaign.AdressActivity(uow);
                adrActiv.Campaign = campaign;
                adrActiv.Activity = activity;
                adrActiv.Deadline = DateTime.Now;
                adrActiv.Address =
                    uow.GetObjectByKey<Address>(Convert.ToInt32(contact.GetMemberValue("SUPERID")));

                Cobra.Common.Campaign.AdressActivityLink adrActivLink =
                    new Cobra.Common.Campaign.AdressActivityLink(uow);
                adrActivLink.AdressActivity = adrActiv;
                adrActivLink.Caption = contact.ToString();
                // The link stores a goto target for this contact's ID.
                adrActivLink.Link = $"cobra://goto/contacts/ID={contact.ID.ToString()}";


                uow.CommitChanges();
            }
        }

        #endregion

        /// <summary>
        /// Returns the first valid email from the three logical field names, in list order. The
        /// list must have at least three entries. If none of the three is valid, the method shows a
        /// message on the wait form, adds the address ID to adrInvalidMail, and returns null.
        /// </summary>
        public static String getEmail(Address Adr, List<String> email_LogicalFIeldNames, List<String> blackList, List<int> adrInvalidMail)
        {
            String returnString = "";
            String email_Normal = "";
            String email_Privat = "";
            String email_Geschäftlich = "";
            if (Adr.GetMemberValue(email_LogicalFIeldNames[0]) != null)
            {
                // string.Equals(object) is true only when the field value is a string with exactly
                // the same text, so the comparison is case-sensitive and uses the untrimmed value.
                // A blacklisted value leaves the candidate empty.
                if (!blackList.Any(item => item.Equals(Adr.GetMemberValue(email_LogicalFIeldNames[0]))))
                {
                    email_Normal = Adr.GetMemberValue(email_LogicalFIeldNames[0]).ToString().Trim();
                }
            }
            if (Adr.GetMemberValue(email_LogicalFIeldNames[1]) != null)
            {
                if (!blackList.Any(item => item.Equals(Adr.GetMemberValue(email_LogicalFIeldNames[1]))))
                {
                    email_Privat = Adr.GetMemberValue(email_LogicalFIeldNames[1]).ToString().Trim();
                }
            }
            if (Adr.GetMemberValue(email_LogicalFIeldNames[2]) != null)
            {
                if (!blackList.Any(item => item.Equals(Adr.GetMemberValue(email_LogicalFIeldNames[2]))))
                {
                    email_Geschäftlich = Adr.GetMemberValue(email_LogicalFIeldNames[2]).ToString().Trim();
                }
            }
            // An empty candidate fails the pattern, so blacklisted or missing fields fall through
            // to the next one.
            if (IsValidEmail(email_Normal))
            {
                returnString = email_Normal;
            }
            else if (IsValidEmail(email_Privat))
            {
                returnString = email_Privat;
            }
            else if (IsValidEmail(email_Geschäftlich))
            {
                returnString = email_Geschäftlich;
            }
            else
            {
                 // The wait form is updated only when a splash screen manager is active.
                 SplashScreenManager.Default?.SetWaitFormDescription("Ungültige E-Mail-Adresse");
                adrInvalidMail.Add(Adr.ID);
                return null;
            }
            return returnString;
        }

        public static bool IsValidEmail (string email)
        {
            // The local part allows word characters, hyphens and dots. The domain is either a
            // bracketed three-part numeric prefix or dotted labels, and the final part is 2 to 20
            // letters or 1 to 3 digits, followed by an optional closing bracket.
            string regex = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,20}|[0-9]{1,3})(\]?)$";
            if (Regex.IsMatch(email.ToLower(), regex))
            {
                if (isSpecialCaracter(email)) { return false; }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if the given text contains a special character.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static bool isSpecialCaracter(string text)
        {
            // Lowercasing first means uppercase forms such as "Ä" are caught by the lowercase list
            // below.
            text = text.ToLower();
            if (text.Contains("à") ||
                text.Contains("á") ||
                text.Contains("â") ||
                text.Contains("æ") ||
                text.Contains("à") ||
                text.Contains("æ") ||
                text.Contains("ç") ||
                text.Contains("è") ||
                text.Contains("ê") ||
                text.Contains("ë") ||
                text.Contains("î") ||
                text.Contains("ï") ||
                text.Contains("ô") ||
                text.Contains("œ") ||
                text.Contains("ù") ||
                text.Contains("û") ||
                text.Contains("ÿ") ||
                text.Contains("ä") ||
                text.Contains("ö") ||
                text.Contains("ü") ||
                text.Contains("í") ||
                text.Contains("ì") ||
                text.Contains("é") ||
                text.Contains("ó") ||
                text.Contains("ò") ||
                text.Contains("ú") ||
                text.Contains("ñ") ||
                text.Contains("ã") ||
                text.Contains("å") ||
                text.Contains("ð") ||
                text.Contains("õ") ||
                text.Contains("ø") ||
                text.Contains("ý") ||
                text.Contains("ÿ"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Copies each mapped DataRow column into its text editor. The Password and ApiKey columns
        /// are decrypted with CL_Secure_Password.Decrypt when they are not empty; an empty one
        /// clears the editor. A column name missing from the row makes the indexer throw.
        /// </summary>
        private static void fillBrevoTextEdits(DevExpress.XtraGrid.Views.Grid.GridView gridView, Dictionary<TextEdit, string> Textmapping, DataRow _curRow)
        {
            foreach (KeyValuePair<TextEdit, String> pair in Textmapping)
            {
                if (pair.Value.Equals("Password") || pair.Value.Equals("ApiKey"))
                {
                    if (_curRow[pair.Value] != null && !_curRow[pair.Value].ToString().Equals(""))
                    {
                        pair.Key.Text = CL_Secure_Password.Decrypt(_curRow[pair.Value].ToString());
                    }
                    else
                    {
                        pair.Key.Text = "";
                    }
                }
                else
                {
                    // A database null arrives as DBNull, whose ToString is empty, so such fields
                    // show as blank.
                    if (_curRow[pair.Value] != null)
                    {
                        pair.Key.Text = _curRow[pair.Value].ToString();
                    }
                    else
                    {
                        pair.Key.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Works like the brevo filler, but first returns if there is no row, and also decrypts the
        /// column named by the newsletter's ApiPassword editor name.
        /// </summary>
        private static void fillRapidmailEdits(Dictionary<TextEdit, string> Textmapping, DataRow _curRow, CL_Newsletter newsletter)
        {
            if (_curRow == null)
            {
                return;
            }
            foreach (KeyValuePair<TextEdit, String> pair in Textmapping)
            {
                if (pair.Value.Equals("Password") || pair.Value.Equals("ApiKey") || pair.Value.Equals(newsletter.TextEditNames.ApiPassword))
                {
                    if (_curRow[pair.Value] != null && !_curRow[pair.Value].ToString().Equals(""))
                    {
                        pair.Key.Text = CL_Secure_Password.Decrypt(_curRow[pair.Value].ToString());
                    }
                    else
                    {
                        pair.Key.Text = "";
                    }
                }
                else
                {
                    if (_curRow[pair.Value] != null)
                    {
                        pair.Key.Text = _curRow[pair.Value].ToString();
                    }
                    else
                    {
                        pair.Key.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Selects the radio item whose mapped value equals the row's Tarif text. If no item
        /// matches, it selects index 0. For example, with A mapped to "Free" and B to "Pro" and
        /// Tarif "Pro", the first pass sets 0 and the second selects B's index.
        /// </summary>
        private static void fillRadioGroup(RadioGroup radioGroup, Dictionary<DevExpress.XtraEditors.Controls.RadioGroupItem, string> radioGroupItemMapping, DataRow _curRow)
        {
            // DBNull passes this check and is compared as an empty string. With an empty mapping
            // the current selection is left unchanged.
            if (_curRow["Tarif"] != null)
            {
                foreach (KeyValuePair<DevExpress.XtraEditors.Controls.RadioGroupItem, String> pair in radioGroupItemMapping)
                {
                    if (_curRow["Tarif"].ToString().Equals(pair.Value))
                    {
                        radioGroup.SelectedIndex = radioGroup.Properties.Items.IndexOf(pair.Key);
                        break;
                    }
                    else
                    {
                        radioGroup.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                radioGroup.SelectedIndex = 0;
            }
        }

        #endregion
    }
}
