/*
 * Imports visit reports from a questionnaire service into the database, one account per call.
 * LoadVisitreports fetches the account's finalized questionnaires and loads the settings once.
 * ProccessReport then loads each questionnaire's participants, and ProccessAddress turns each
 * participant chosen by the download setting into a new address and contact, storing the report
 * PDF in the document system where configured. SetAddress fills address fields from the account's
 * mappings; ReplacePlaceholder and GetPropertyValue read participant properties by reflection. The
 * private steps share uow, timespan and contactField, which LoadVisitreports sets, so it must run
 * first; the public wrappers load and store accounts, the date range and settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Database;
using Cobra.Common.Database.Data;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.DocumentManagement.Interfaces;
using Cobra.Common.UnitOfWorkManagement;
using LanvaRia.Libraries;
using SelreNex.CL_Newsletter;
using SelreNex.Entities;
using SelreNex.staticFunctions;
using LannoVio.Entities;
using CL_SnapAddy_Communicationsmodule.SnapAddy_Library;
using DevExpress.Xpo;
using DevExpress.XtraSplashScreen;

namespace LannoVio.Modules
{
    public class VisitreportManager
    {
        /// <summary>
        /// Gives access to both the API client used for downloads and the database layer used for
        /// accounts, settings and mappings.
        /// </summary>
        private readonly ManagerWrapper manager;
        /// <summary>
        /// Unit of work for every write. It is taken from the default provider here and again in
        /// SetAddress, and ProccessAddress commits it per participant.
        /// </summary>
        private CobraUnitOfWork uow;
        /// <summary>
        /// Date range keyed start and end. ProccessAddress indexes it directly when the download
        /// setting is 2, so a missing key there throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, DateTime?> timespan;
        /// <summary>
        /// When true, download settings 1 and 2 and the date range are ignored, and only
        /// participants newer than the account's last download are taken.
        /// </summary>
        private readonly bool console;
        /// <summary>
        /// Set once per run by LoadVisitreports and read for every contact created afterwards.
        /// </summary>
        private CobraField contactField;
        /// <summary>
        /// Default temporary folder for downloaded PDFs under the system path, used when documents
        /// are not kept in external local storage.
        /// </summary>
        private string pfad = Cobra.Common.CobraMain.SystemPath + "Renranex\\temp";
        /// <summary>
        /// Set per run from the DMS storage type, with null counting as false. When true, PDFs are
        /// written to the configured local storage location and are not deleted afterwards.
        /// </summary>
        private bool OptionExternalDocument;

        public VisitreportManager(ManagerWrapper manager, bool console)
        {
            this.console = console;
            uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            this.manager = manager;
        }

        /// <summary>
        /// Returns null after logging and showing a modal error dialog if loading fails, so callers
        /// must check for null.
        /// </summary>
        public List<SnapAddyAccount> LoadAccounts()
        {
            try
            {
                return manager.DatabaseManager.LoadAllAccounts();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);

                DlgError error = new DlgError(ex, "Accounts herunterladen");
                error.ShowDialog();

                return null;
            }
        }

        /// <summary>
        /// On failure it logs, shows a modal error dialog and returns the input list unchanged, so
        /// the result alone does not show whether storing worked.
        /// </summary>
        public List<SnapAddyAccount> StoreAccounts(List<SnapAddyAccount> accounts)
        {
            try
            {
                return manager.DatabaseManager.StoreAllAccounts(accounts);
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);

                DlgError error = new DlgError(ex, "Accounts herunterladen");
                error.ShowDialog();

                return accounts;
            }
        }

        /// <summary>
        /// Rows are committed per participant inside the loop. Cancelling returns before the final
        /// commit, and the catch only rolls back work that is still uncommitted. Returns null when the
        /// account's load failed (e.g. the service refused its API key).
        /// </summary>
        public List<Address> LoadVisitreports(SnapAddyAccount account, Dictionary<string, DateTime?> timespan, bool dmsConfigured,
            bool documentfieldConfigured)
        {
            var result = new List<Address>();
            this.timespan = timespan;
            try
            {
                // Points the API client at this account, so the requests that follow are made for
                // it.
                manager.APIManager.SetGetRequest(account);

                var downloadparameters = new List<APIParameters>
                {

                    new APIParameters("finalizedOnly", "finalizedOnly")
                };

                var questionaires = manager.APIManager.LoadAllQuestionnare(downloadparameters);
                // Throwing here sends control to the catch below, which logs and rolls back
                // instead of looping over nothing.
                if (questionaires == null)
                    throw new Exception("Die Fragebögen des Accounts " + account.Name + " wurden nicht geladen (vom Dienst abgelehnt oder abgebrochen).");

                // The settings needed for every participant are loaded once here, before the loop,
                // rather than once per report.
                var noteFields = manager.DatabaseManager.GetallContactNotesFields();
                var snapaddyFields = manager.DatabaseManager.LoadAllSimplesnapaddyFields();
                var documentsettings = manager.DatabaseManager.LoadDocumentFieldSetting();
                // Resolves the configured document field ID to the field name that is later looked
                // up on the CONTACTS table.
                var documentFieldName = manager.DatabaseManager.LoadDatabaseFieldNameByID(documentsettings);
                string contactType = manager.DatabaseManager.LoadContactTyp();
                contactField = manager.DatabaseManager.LoadQuestionareField();
                OptionExternalDocument = manager.DatabaseManager.GetDMSStorageType() ?? false;

                var localStoragePfad = "";

                if (OptionExternalDocument)
                {
                    localStoragePfad = manager.DatabaseManager.GetLocalStorageLocation();
                }
                else
                {
                    localStoragePfad = pfad;
                }

                // The folder must exist before any PDF is written, because File.WriteAllBytes does
                // not create missing directories.
                if (!Directory.Exists(localStoragePfad))
                {
                    Directory.CreateDirectory(localStoragePfad);
                }

                foreach (var questionnaire in questionaires)
                {
                    // The return value is not needed, because ProccessReport adds to result in
                    // place. A failure inside one questionnaire is logged there, and the loop goes
                    // on with the next one.
                    ProccessReport(account, result, questionnaire, noteFields, snapaddyFields, documentFieldName, contactType, dmsConfigured, documentfieldConfigured, localStoragePfad);

                    // Cancel is checked after each questionnaire as well as before each
                    // participant, so the whole run stops promptly.
                    if (ProgramInfo.CancelFlag)
                    {
                        return result;
                    }
                }
                // Commits anything still pending after the last participant.
                uow.CommitChanges();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex.ToString());
                uow.RollbackTransaction();
                return null;
            }

            return result;
        }

        /// <summary>
        /// Returns 0 when the setting cannot be read, logging the error without a dialog. In
        /// ProccessAddress, 0 is the mode that takes only participants newer than the last
        /// download.
        /// </summary>
        public int GetDownloadSettings()
        {
            try
            {
                return manager.DatabaseManager.LoadAllReportsSetting();
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
                return 0;
            }
        }

        /// <summary>
        /// Always produces both keys, start and end, so Savetimespan and ProccessAddress can index
        /// the result directly; an empty stored date becomes null.
        /// </summary>
        public Dictionary<string, DateTime?> Loadtimespan()
        {
            var start = manager.DatabaseManager.LoadStartDate();
            var end = manager.DatabaseManager.LoadEndDate();

            var times = new Dictionary<string, DateTime?>();

            if (!string.IsNullOrEmpty(start))
            {
                // Convert.ToDateTime parses with the current culture and throws FormatException on
                // text it cannot read; that exception is not caught here.
                times.Add("start", Convert.ToDateTime(start));
            }
            else
            {
                times.Add("start", null);
            }
            if (!string.IsNullOrEmpty(end))
            {
                times.Add("end", Convert.ToDateTime(end));
            }
            else
            {
                times.Add("end", null);
            }

            return times;
        }

        /// <summary>
        /// Expects both keys; a missing one throws KeyNotFoundException before anything is stored.
        /// Null values are passed to the store as they are.
        /// </summary>
        public void Savetimespan( Dictionary<string, DateTime?> timespan)
        {
            var start = timespan["start"];
            var end = timespan["end"];

            manager.DatabaseManager.StoreStartDate(start);
            manager.DatabaseManager.StoreEndDate(end);
        }

        #region private
        /// <summary>
        /// Handles one questionnaire by loading its participants and handing them on. Any error is
        /// logged and swallowed, so the caller's loop continues with the list as filled so far.
        /// </summary>
        private List<Address> ProccessReport(SnapAddyAccount account, List<Address> list, Questionnaire questionnaire,
            List<Field> noteFields, List<Field> snapaddyFields, string documentFieldName, string contactType, bool dmsConfigured, bool documentfieldConfigured, string pfad)
        {
            try
            {
                SplashScreenManager.Default?.SetWaitFormDescription("Besucher laden");
                var participants = manager.APIManager.LoadAllParticipants(questionnaire);
                return ProccessAddress(account, list, questionnaire, noteFields, snapaddyFields, documentFieldName, participants, contactType, dmsConfigured,
                    documentfieldConfigured, pfad);
            }
            catch (Exception ex)
            {
                ProgramInfo.Logger.Error(ex);
            }

            return list;
        }

        /// <summary>
        /// Chooses participants by the stored download setting: 0 takes those newer than the
        /// account's last download, 1 takes all, and 2 takes those inside the date range. Console
        /// mode filters as 0. For each chosen participant it creates an address and a contact and
        /// attaches the PDF.
        /// </summary>
        private List<Address> ProccessAddress(SnapAddyAccount account, List<Address> list, Questionnaire questionnaire,
            List<Field> noteFields, List<Field> snapaddyFields, string documentFieldName, List<Participant> participants, string contactType, bool dmsConfigured,
            bool documentfieldConfigured, string pfad)
        {
            var downloadSettings = manager.DatabaseManager.LoadAllReportsSetting();
            // count is the progress number shown in the wait form. It starts at 1, or at 0 when
            // the chosen filter matches nobody, because Convert.ToInt32 turns the Any result into
            // 1 or 0.
            var count = 1;
            if (!console && downloadSettings == 2)
            {
                count = Convert.ToInt32(participants.Any(x => x.Created >= timespan["start"] && x.Created <= timespan["end"]));
            }
            else if (downloadSettings == 0)
            {
                count = Convert.ToInt32(participants.Any(X => X.Created > account.lastDownload));
            }

            // max is the total shown after the slash: participants newer than the last download,
            // replaced by all of them for setting 1 and by those in range for setting 2. For
            // example, 3 participants with setting 1 show 1/3, 2/3 and 3/3.
            var max = participants.Count(x => x.Created > account.lastDownload);

            if (!console && downloadSettings == 1)
            {
                max = participants.Count();
            }
            else if (!console && downloadSettings == 2)
            {
                max = participants.Count(x => x.Created >= timespan["start"] && x.Created <= timespan["end"]);
            }

            foreach (var participant in participants)
            {
                // Cancelling here returns the addresses added so far; each of them was already
                // committed.
                if (ProgramInfo.CancelFlag)
                {
                    return list;
                }

                //Lade Datum heruntergeladen
                if (account.lastDownload != null)
                {
                    // A participant created up to lastDownload was fetched before, as the counts
                    // above take only later ones. With a null lastDownload, nothing is skipped.
                    if ((downloadSettings == 0 || console) && participant.Created <= account.lastDownload)
                    {
                        count++;
                        continue;
                    }
                }

                // Out-of-range participants are skipped but still advance count. A null start or
                // end makes its comparison false, so that bound excludes nobody here, while the
                // Any and Count above then match nobody.
                if (downloadSettings == 2 && !console && (participant.Created < timespan["start"] || participant.Created > timespan["end"]))
                {
                    count++;
                    continue;
                }

                // Titles.Values.First() throws when the questionnaire has no titles. That happens
                // outside the inner try, so ProccessReport logs the error and abandons the rest of
                // this questionnaire.
                SplashScreenManager.Default?.SetWaitFormDescription(
                    $"Lade Bericht von Besuchern {count}/{max} aus\n{questionnaire.Titles.Values.First()}");

                try
                {
                    var visitreportFile = manager.APIManager.LoadVisitreportFile(questionnaire, participant);
                    // A null file means this participant has no report, and it is skipped before
                    // any row is created.
                    if (visitreportFile == null)
                    {
                        count++;
                        continue;
                    }

                    var address = SetAddress(account, participant);
                    // The address is committed on its own, before the PDF and contact steps, so it
                    // persists even if a later step throws.
                    uow.CommitChanges();

                    var created = Convert.ToDateTime(participant.Created);
                    var guid = System.Guid.NewGuid();

                    // A fresh GUID per report keeps temp file names unique, so reports of
                    // different participants never overwrite each other.
                    var tempfilename = $"{pfad}\\report_{guid}.pdf";

                    try
                    {
                        File.WriteAllBytes(tempfilename, visitreportFile);
                    }
                    catch (Exception e)
                    {
                        // A failed write is only logged. The contact is still created, and the
                        // File.Exists check below then skips the document step.
                        ProgramInfo.Logger.Error(e);
                    }

                    var contact = new Contact(uow);
                    // Yields null when the member is not an XPCollection; the contact is then
                    // committed without being attached to the address.
                    var collection = address.GetMemberValue("CONTACTS") as XPCollection;

                    ContactType type = CL_Newsletter_Functions.GetContactTypeByID(contactType);

                    // An unknown type ID gives null, and the contact is then saved without ART.
                    if (type != null)
                    {
                        contact.SetMemberValue("ART", type.ShortName);
                    }

                    // The current user is recorded as creator and modifier, while both dates take
                    // the participant's creation time rather than the import time.
                    contact.SetMemberValue("CREATEDBY", uow.CurrentUser.Shortname);
                    contact.SetMemberValue("MODIFIEDBY", uow.CurrentUser.Shortname);
                    contact.SetMemberValue("DATEMODIFIED", created);
                    contact.SetMemberValue("DATECREATE", created);
                    // Links the contact to its questionnaire, where a questionnaire field is set.
                    // contactField is loaded in LoadVisitreports.
                    if (contactField != null)
                    {
                        contact.SetMemberValue(contactField.logicalName, questionnaire.Id);
                    }

                    // Each note field's stored template is filled with participant values and
                    // written to that field; an empty template leaves the field untouched.
                    foreach (var noteField in noteFields)
                    {
                        var snapaddyNote = manager.DatabaseManager.LoadNotesText(noteField);
                        if (!string.IsNullOrEmpty(snapaddyNote))
                        {
                            snapaddyNote = ReplacePlaceholder(participant, snapaddyNote, snapaddyFields);
                            contact.SetMemberValue(noteField.logicalName, snapaddyNote);
                        }
                    }

                    collection?.Add(contact);
                    // ID is read only after this commit, and it is then passed to AddFile below.
                    uow.CommitChanges();
                    var contactID = (int)contact.GetMemberValue("ID");

                    if (File.Exists(tempfilename))
                    {
                        // The PDF goes to the document system only when both a DMS and a document
                        // field are configured.
                        if (documentfieldConfigured && dmsConfigured)
                        {
                            try
                            {
                                var docField = CobraMain.Container.ResolveType<IDatabaseSchema>()
                                    .GetFieldByName("CONTACTS", documentFieldName);

                                // AddFile receives the Move option and the contact's ID. The name
                                // it returns is written to the document field and committed.
                                var fileName = CobraMain.Container.ResolveType<IDmsController>()
                                         .AddFile(string.Empty, tempfilename, docField, ExternalDocumentOption.Move, contactID, string.Empty);

                                contact.SetValue(docField, fileName);

                                uow.CommitChanges();
                            }
                            catch (Exception e)
                            {
                                // Rolls back only the uncommitted document field; the address and
                                // contact were committed earlier and remain.
                                uow.RollbackTransaction();
                                ProgramInfo.Logger.Error(e);
                            }
                        }

                        // With external storage the PDF is kept in the local storage folder;
                        // otherwise it is deleted here.
                        if (!OptionExternalDocument)
                        {
                            File.Delete(tempfilename);
                        }
                    }

                    // Only completed participants are added here. One whose step throws is logged
                    // and neither advances count nor appears in the list, although its committed
                    // address remains.
                    list.Add(address);
                    count++;
                }
                catch (Exception e)
                {
                    ProgramInfo.Logger.Error(e);
                }
            }

            return list;
        }

        /// <summary>
        /// Builds an unsaved Address in a freshly fetched default unit of work, which also replaces
        /// the shared uow used by the later commits.
        /// </summary>
        private Address SetAddress(SnapAddyAccount account, Participant participant)
        {
            uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            var address = new Address(uow);
            address.SetMemberValue("GUID", System.Guid.NewGuid());

            var mappings = manager.DatabaseManager.LoadMapping(account);

            List<Field> additionalFields = new List<Field>();
            // Without custom fields in the database this list stays empty, so custom templates are
            // written unchanged.
            if (manager.DatabaseManager.CustomFieldsindatabase())
            {
                additionalFields = manager.DatabaseManager.LoadAllSimplesnapaddyFields();
            }

            // A standard mapping copies the participant property named by the field's logical
            // name. A custom mapping treats the user-level name as a template whose <name>
            // placeholders are filled by ReplacePlaceholder.
            foreach (var mapping in mappings)
            {
                if (!mapping.snapaddyField.customField)
                {
                    address.SetMemberValue(mapping.cobraField.logicalName,
                        GetPropertyValue(participant, mapping.snapaddyField.logicalName));
                }
                else
                {
                    address.SetMemberValue(mapping.cobraField.logicalName, ReplacePlaceholder(participant, mapping.snapaddyField.userlevelName, additionalFields));
                }
            }

            // Creator, modifier and both dates get defaults only when no mapping already writes
            // them; the field names are compared case-sensitively.
            if (!mappings.Any(x => x.cobraField.logicalName.Equals("CREATEDBY")))
            {
                address.SetMemberValue("CREATEDBY", "snapAddy");
            }

            if (!mappings.Any(x => x.cobraField.logicalName.Equals("MODIFIEDBY")))
            {
                address.SetMemberValue("MODIFIEDBY", "snapAddy");
            }

            if (!mappings.Any(x => x.cobraField.logicalName.Equals("DATECREATE")))
            {
                address.SetMemberValue("DATECREATE", participant.Created);
            }

            if (!mappings.Any(x => x.cobraField.logicalName.Equals("DATEMODIFIED")))
            {
                address.SetMemberValue("DATEMODIFIED", participant.Created);
            }

            return address;
        }

        /// <summary>
        /// Replaces each &lt;user-level name&gt; in text with the participant property named by
        /// that field's logical name. For example, "Dear &lt;First name&gt;", with a field whose
        /// user-level name is First name and logical name is FirstName, becomes "Dear Ann" when
        /// FirstName is "Ann". Placeholders whose property is missing or null stay in the text.
        /// </summary>
        private string ReplacePlaceholder(Participant participant, string text, List<Field> snapaddyFields)
        {
            var result = text;

            try
            {
                foreach (var field in snapaddyFields)
                {
                    var substring = "<" + field.userlevelName + ">";

                    var attr = GetPropertyValue(participant, field.logicalName);
                    if (attr != null)
                    {
                        var replacestring = attr.ToString();

                        result = result.Replace(substring, replacestring);
                    }
                }
            }
            catch (Exception e)
            {
                // On error, the text is returned with the replacements made so far, and the log
                // entry includes the original text.
                ProgramInfo.Logger.Error($"{e} {text}");
            }

            return result;
        }

        /// <summary>
        /// Reads a public instance property by its exact, case-sensitive name through reflection;
        /// an unknown name gives null instead of throwing.
        /// </summary>
        private object GetPropertyValue(object obj, string propertyName)
        {
            var property = obj.GetType().GetProperty(propertyName);
            if (property != null)
            {
                return property.GetValue(obj);
            }
            else
            {
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Reports whether field mappings are stored for the account; SetAddress needs them to fill
        /// addresses.
        /// </summary>
        public bool MappingAvailiable(SnapAddyAccount account)
        {
            return manager.DatabaseManager.CheckAvailiableMappingsbyAccount(account);
        }

        public string LoadDocumentFieldSetting()
        {
            return manager.DatabaseManager.LoadDocumentFieldSetting();
        }

        public string LoadContactTypeSetting()
        {
            return manager.DatabaseManager.LoadContactTyp();
        }
    }
}
