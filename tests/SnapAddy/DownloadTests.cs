// "Herunterladen": visit reports from the snapAddy stand-in become addresses, contacts and documents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Database.Data;
using Cobra.Common.UnitOfWorkManagement;
using DevExpress.XtraEditors;
using LannoVio.Entities;
using LannoVio.Modules;
using SelreNex.CL_Newsletter;
using SelreNex.Entities;
using SelreNex.staticFunctions;
using SnapAddy_API;
using SnapAddy_API.Commands;
using Tests.Host;
using Tests.Support;
using Xunit;
using static Tests.Support.Helpers;

namespace Tests.SnapAddy
{
    /// <summary>
    /// The download against the web stand-in (tokens of snapaddy-data.json), on the host's services and a fresh
    /// database of its own. Each test adds its own account (mapped FIRSTNAME0, LASTNAME0 and the template
    /// "&lt;Firma&gt; (&lt;Stadt&gt;)" on COMPANY0); the contact settings are the document field DOCUMENTREF0, the
    /// questionnaire field TEXT1, the contact type "BE" and a note template on NOTES0.
    /// </summary>
    public class DownloadTests : IClassFixture<HostFixture>, IClassFixture<WebServiceFixture>
    {
        /// <summary>
        /// Host fixture shared by this class; its database and document store keep what earlier
        /// tests imported.
        /// </summary>
        private readonly HostFixture host;

        /// <summary>
        /// Runs before every test: repeated table and field setup must leave existing rows alone.
        /// </summary>
        public DownloadTests(HostFixture host, WebServiceFixture web)
        {
            this.host = host;
            var manager = new ProgrammManager(Uow);
            manager.CheckAndFixDatabaseTables(manager.UpdatedTable);
            manager.SetParticipantFields();
            // ProgramInfo holds static state, so the base URL and the cancel flag are set again
            // for each test.
            ProgramInfo.baseURL = web.SnapAddyBaseUrl;
            ProgramInfo.CancelFlag = false;
            // Field settings are stored as the field's ID in text form, looked up by table and
            // logical name.
            Functions.saveSetting("CL_snapaddy_DocumentField", FieldId("CONTACTS", "DOCUMENTREF0").ToString());
            Functions.saveSetting("CL_snapaddy_QuestionareField", FieldId("CONTACTS", "TEXT1").ToString());
            // The contact type setting is the ID of BE in the system database.
            Functions.saveSetting("CL_snapaddy_ContactType",
                Convert.ToString(CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.ExecuteScalar("SELECT ID FROM ContactTypes WHERE ShortName = 'BE'")));
            Functions.saveSetting("CL_snapaddy_NOTES0_noteText", "Besuch von <Vorname> <Nachname>: <Notiz>");
            // Setting 0, under which the first test takes only the reports created after the
            // account's last download; the period test switches to 2.
            Functions.saveSetting("CL_snapaddy_LoadAllReports", "0");
        }

        [Fact]
        public void DownloadImportsEachNewParticipantWithContactAndDocumentAndTheSummaryQueriesThem()
        {
            // The last download lies before some reports, so only the reports after it are
            // expected.
            SnapAddyAccount account = NewAccount("Messe", "demo-api-key-1", new DateTime(2026, 11, 18));
            // Highest address ID before the download; everything imported gets a higher ID.
            int before = LastAddressId();
            // One second back, so the stamp stored at the database's datetime precision still
            // compares as later.
            DateTime started = DateTime.UtcNow.AddSeconds(-1);
            string counts = null;

            // Picks the one account, reads the summary's counts, ticks "all" and starts the query
            // from the summary.
            List<string> shown = Download(accounts => Check(accounts, "Messe"), summary =>
            {
                counts = Find<Control>(summary, "txtAll").Text + "/" + Find<Control>(summary, "txtNew").Text;
                Find<CheckEdit>(summary, "ceAll").Checked = true;
                Click(Find<Control>(summary, "btnQuery"));
            });

            // No message box or error dialog came up.
            Assert.Empty(shown);
            List<Imported> rows = ImportedAfter(before);
            // Created after the last download (18.11.): the last two of q-1001 and of q-1002 the last three.
            Assert.Equal(new[] { "Hoffmann", "Schäfer", "Neumann", "Becker", "Wolf" }, rows.Select(r => r.LastName));
            Imported hoffmann = rows[0];
            Assert.Equal("Michael", hoffmann.FirstName);
            // The company template filled from the report's company and city.
            Assert.Equal("Hoffmann Automation GmbH (München)", hoffmann.Company);
            Assert.Equal("snapAddy", hoffmann.CreatedBy);
            // The contact keeps the report's creation time, not the time of import.
            Assert.Equal(new DateTime(2026, 11, 18, 10, 20, 0), hoffmann.ContactCreated);
            Assert.StartsWith("Besuch von Michael Hoffmann: Möchte Muster", hoffmann.Note);
            Assert.Equal(new[] { "q-1001", "q-1001", "q-1002", "q-1002", "q-1002" }, rows.Select(r => r.Questionnaire));
            Assert.All(rows, r => Assert.Equal("BE", r.ContactType));
            // Every contact's document file starts with the PDF header bytes.
            Assert.All(rows, r => Assert.StartsWith("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(DocumentOf(r)).Take(4).ToArray())));

            Assert.True(Convert.ToDateTime(Uow.ExecuteScalar($"SELECT lastDownload FROM CL_snapaddy_Accounts WHERE ID = {account.ID}")) >= started);
            // After the download the host view stands on the last imported address.
            Assert.Equal(rows.Last().Id, host.Host.View.CurrentId);
            // All five reports counted and all five new, as "all/new".
            Assert.Equal("5/5", counts);
            // "Recherchieren" with all addresses: the grid shows just the imported ones.
            Assert.True(host.Host.View.QueryOn);
            Assert.Equal(rows.Select(r => r.Id), host.Host.View.Rows.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r["ID"])));
        }

        [Fact]
        public void PeriodSettingTakesOnlyTheParticipantsInsideThePeriod()
        {
            // Setting 2 makes the command ask for a period instead of using the last download.
            Functions.saveSetting("CL_snapaddy_LoadAllReports", "2");
            SnapAddyAccount account = NewAccount("Zeitraum", "demo-api-key-1", null);
            int before = LastAddressId();

            // The dialog as the command shows it for setting 2: both bounds ticked, taken as whole days.
            var dialog = new DlgSelectDownload(null, null, 2, new List<SnapAddyAccount> { account });
            dialog.Show();
            Find<CheckEdit>(dialog, "ceStartDate").Checked = true;
            Find<DateEdit>(dialog, "deStart").DateTime = new DateTime(2026, 11, 16, 14, 0, 0);
            Find<CheckEdit>(dialog, "ceEndDate").Checked = true;
            Find<DateEdit>(dialog, "deEnd").DateTime = new DateTime(2026, 11, 19, 8, 0, 0);
            Check(Find<CheckedComboBoxEdit>(dialog, "ccbeAccount"), "Zeitraum");
            Click(Find<Control>(dialog, "BtnOk"));
            Assert.True(dialog.go);
            // Whole days: a start in the afternoon becomes midnight of its day and an end in the
            // morning becomes 23:59:59 of its day.
            Assert.Equal(new DateTime(2026, 11, 16), dialog.startDate);
            Assert.Equal(new DateTime(2026, 11, 19, 23, 59, 59), dialog.endDate);

            // The period is passed with the keys "start" and "end".
            var period = new Dictionary<string, DateTime?> { ["start"] = dialog.startDate, ["end"] = dialog.endDate };
            List<Address> result = new VisitreportManager(new ManagerWrapper(Uow), false)
                .LoadVisitreports(dialog.SelectedAccount.Single(), period, true, true);

            // Four reports fall inside the period, and four addresses are imported in report
            // order.
            Assert.Equal(4, result.Count);
            Assert.Equal(new[] { "Berger", "Krüger", "Hoffmann", "Schäfer" }, ImportedAfter(before).Select(r => r.LastName));
        }

        [Fact]
        public void RefusedApiKeyLeavesNoRowsAndKeepsTheLastDownload()
        {
            // The encrypted key is refused by the web fixture.
            SnapAddyAccount account = NewAccount("Falscher Schlüssel", "wrong-key", null);
            int before = LastAddressId();
            // Contact count before, so the test can show no contact was written.
            int contacts = Convert.ToInt32(Uow.ExecuteScalar("SELECT COUNT(*) FROM CONTACTS"));
            string counts = null;

            List<string> shown = Download(accounts => Check(accounts, "Falscher Schlüssel"),
                summary => counts = Find<Control>(summary, "txtAll").Text);

            Assert.Empty(shown);
            // The summary still opens and counts no report.
            Assert.Equal("0", counts);
            Assert.Empty(ImportedAfter(before));
            Assert.Equal(contacts, Convert.ToInt32(Uow.ExecuteScalar("SELECT COUNT(*) FROM CONTACTS")));
            // Not stamped, so the next download with the right key still fetches everything.
            Assert.Equal(1, Convert.ToInt32(Uow.ExecuteScalar($"SELECT COUNT(*) FROM CL_snapaddy_Accounts WHERE ID = {account.ID} AND lastDownload IS NULL")));
        }

        [Fact]
        public void WithoutDocumentFieldTheContactsAreCreatedWithoutDocument()
        {
            // An empty document field setting.
            Functions.saveSetting("CL_snapaddy_DocumentField", "");
            // The later last download leaves only the last two reports of the second
            // questionnaire.
            SnapAddyAccount account = NewAccount("Ohne Dokument", "demo-api-key-1", new DateTime(2026, 12, 1));
            int before = LastAddressId();

            // Both bounds null, so the account's last download alone limits the reports.
            List<Address> result = new VisitreportManager(new ManagerWrapper(Uow), false)
                .LoadVisitreports(account, new Dictionary<string, DateTime?> { ["start"] = null, ["end"] = null }, true, false);

            Assert.Equal(2, result.Count);
            List<Imported> rows = ImportedAfter(before);
            Assert.Equal(new[] { "Becker", "Wolf" }, rows.Select(r => r.LastName));
            Assert.All(rows, r => Assert.Equal("q-1002", r.Questionnaire));
            // Contacts are written but their document reference stays null.
            Assert.All(rows, r => Assert.Null(r.Document));
        }

        [Fact]
        public void WithoutQuestionnaireFieldTheContactsAndDocumentsAreCreatedWithoutTheLink()
        {
            // An empty questionnaire field setting; the document field is still set.
            Functions.saveSetting("CL_snapaddy_QuestionareField", "");
            NewAccount("Ohne Fragebogen", "demo-api-key-1", new DateTime(2026, 12, 1));
            int before = LastAddressId();
            string counts = null;

            List<string> shown = Download(accounts => Check(accounts, "Ohne Fragebogen"),
                summary => counts = Find<Control>(summary, "txtAll").Text + "/" + Find<Control>(summary, "txtNew").Text);

            Assert.Empty(shown);
            Assert.Equal("2/2", counts);
            List<Imported> rows = ImportedAfter(before);
            Assert.Equal(new[] { "Becker", "Wolf" }, rows.Select(r => r.LastName));
            Assert.All(rows, r => Assert.Null(r.Questionnaire));
            // Documents are still filed although the questionnaire link is empty.
            Assert.All(rows, r => Assert.True(File.Exists(DocumentOf(r))));
        }

        [Fact]
        public void AllThenUncheckingAndRecheckingAnAccountSelectsEachAccountOnce()
        {
            // Two accounts that are never stored; only the dialog's selection is under test.
            var first = new SnapAddyAccount(1, "Erstes", null, null);
            var second = new SnapAddyAccount(2, "Zweites", null, null);
            var pool = new List<SnapAddyAccount> { first, second };
            var dialog = new DlgSelectDownload(null, null, 0, pool);
            dialog.Show();
            // The popup list has one more item than the pool, the "all" entry at index 0, so index
            // 2 is the second account.
            CheckedListBox list = Find<CheckedComboBoxEdit>(dialog, "ccbeAccount").PopupList;

            // Checks all, then unchecks and rechecks the second account; the selection must not
            // hold it twice.
            list.SetItemChecked(0, true);
            list.SetItemChecked(2, false);
            list.SetItemChecked(2, true);
            Click(Find<Control>(dialog, "BtnOk"));

            Assert.True(dialog.go);
            Assert.Equal(new[] { first, second }, dialog.SelectedAccount);
            // The pool passed in is left unchanged by the dialog.
            Assert.Equal(new[] { first, second }, pool);
        }

        #region Helpers

        /// <summary>
        /// ISNULL makes an empty table give 0, so all imported rows count as after it.
        /// </summary>
        private static int LastAddressId() => Convert.ToInt32(Uow.ExecuteScalar("SELECT ISNULL(MAX(ID), 0) FROM ADDRESSES"));

        /// <summary>Stores an account with its mapping, as the configuration dialog saves them.</summary>
        private static SnapAddyAccount NewAccount(string name, string apiKey, DateTime? lastDownload)
        {
            // ID 0 until stored; the key is encrypted as the configuration dialog stores it.
            var account = new SnapAddyAccount(0, name, CL_Secure_Password.Encrypt(apiKey), lastDownload);
            var database = new DatabaseManager(Uow);
            // Storing sets the account's ID, which the mapping below and the tests' queries need.
            database.StoreAllAccounts(new List<SnapAddyAccount> { account });
            const string template = "<Firma> (<Stadt>)";
            database.StoreMapping(new List<SnapAddyMapping>
            {
                new SnapAddyMapping(account, AddressField("FIRSTNAME0"), new Field("Vorname", "FirstName", typeof(string))),
                new SnapAddyMapping(account, AddressField("LASTNAME0"), new Field("Nachname", "LastName", typeof(string))),
                new SnapAddyMapping(account, AddressField("COMPANY0"), new CobraField(template, template, typeof(string), true) { currentLogicalName = template }),
            });
            return account;
        }

        /// <summary>
        /// The field's ID comes from the database field info, looked up by table and name.
        /// </summary>
        private static CobraField AddressField(string name) => new CobraField(FieldId("ADDRESSES", name), name, name, typeof(string));

        private sealed class Imported
        {
            public int Id, ContactId;
            public string FirstName, LastName, Company, CreatedBy, ContactType, Questionnaire, Note, Document;
            public DateTime ContactCreated;
        }

        /// <summary>The addresses after the given ID with their (one) contact.</summary>
        private static List<Imported> ImportedAfter(int addressId)
        {
            // One row per address and contact pair, ordered by address ID.
            var rows = new List<Imported>();
            using (var reader = Uow.ExecuteReader("SELECT A.ID, A.FIRSTNAME0, A.LASTNAME0, A.COMPANY0, A.CREATEDBY, C.ART, C.TEXT1, C.NOTES0, C.DOCUMENTREF0, C.DATECREATE, C.ID " +
                $"FROM ADDRESSES A JOIN CONTACTS C ON C.SUPERID = A.ID WHERE A.ID > {addressId} ORDER BY A.ID"))
            {
                while (reader.Read())
                {
                    rows.Add(new Imported
                    {
                        Id = reader.GetInt32(0),
                        FirstName = reader[1] as string,
                        LastName = reader[2] as string,
                        Company = reader[3] as string,
                        CreatedBy = reader[4] as string,
                        ContactType = reader[5] as string,
                        Questionnaire = reader[6] as string,
                        Note = reader[7] as string,
                        Document = reader[8] as string,
                        ContactCreated = reader.GetDateTime(9),
                        ContactId = reader.GetInt32(10),
                    });
                }
            }
            // Each new address must contribute one joined row, so no imported address goes without
            // its contact.
            Assert.Equal(rows.Count, Convert.ToInt32(Uow.ExecuteScalar($"SELECT COUNT(*) FROM ADDRESSES WHERE ID > {addressId}")));
            return rows;
        }

        /// <summary>
        /// The file behind the contact's document reference ("cobraDms*NAME#ID", ID of AP_DOC_FBDMS), which must lie
        /// in the contact's folder of the host's document store.
        /// </summary>
        private string DocumentOf(Imported row)
        {
            // The ID after the last '#': a reference "cobraDms*report#17" gives 17.
            int id = Convert.ToInt32(row.Document.Substring(row.Document.LastIndexOf('#') + 1));
            using (var reader = Uow.ExecuteReader($"SELECT PATH, NAME, EXT FROM AP_DOC_FBDMS WHERE ID = {id}"))
            {
                Assert.True(reader.Read());
                // The document must be filed under the contact's own folder in the DMS table.
                Assert.Equal("CONTACTS\\" + row.ContactId, reader.GetString(0));
                // NAME and EXT are concatenated as stored to form the file name inside the
                // documents folder.
                return Path.Combine(host.Host.Settings.DocumentsFolder, "CONTACTS", row.ContactId.ToString(), reader.GetString(1) + reader.GetString(2));
            }
        }

        /// <summary>
        /// Runs "Herunterladen" and answers its forms as a user does: picks the accounts in DlgSelectDownload and
        /// presses OK, confirms the Query dialog, closes the summary after <paramref name="summary"/>. Returns the
        /// message boxes and error dialogs that came up.
        /// </summary>
        private static List<string> Download(Action<CheckedComboBoxEdit> pick, Action<DlgImportSummary> summary)
        {
            var shown = new List<string>();
            // For each form Answered accepts the selector returns the user's action, for any other
            // form null, while the command runs in the body.
            AnsweringForms(form => Answered(form) ? () => Answer(form, pick, summary, shown) : (Action)null, () =>
            {
                var command = new CommandDownloadReport();
                command.Execute();
                // The command remains enabled after a run.
                Assert.True(command.Enabled);
            });
            return shown;
        }

        /// <summary>
        /// Only these forms are answered: the download's own dialogs, Query, error dialogs and
        /// message boxes.
        /// </summary>
        private static bool Answered(Form form) =>
            form is DlgSelectDownload || form is DlgImportSummary || form is Query || form is DlgError || form.GetType().Name == "MessageForm";

        /// <summary>What a user does in the form.</summary>
        private static void Answer(Form form, Action<CheckedComboBoxEdit> pick, Action<DlgImportSummary> summary, List<string> shown)
        {
            // Picks accounts and confirms, which starts the download.
            if (form is DlgSelectDownload select)
            {
                pick(Find<CheckedComboBoxEdit>(select, "ccbeAccount"));
                Click(Find<Control>(select, "BtnOk"));
            }
            else if (form is DlgImportSummary dialog)
            {
                // The test's action runs first; the summary is then closed so the command can
                // finish.
                summary(dialog);
                dialog.Close();
            }
            else if (form is Query query)
            {
                // Confirms the query dialog so the command goes on.
                Click(Find<Control>(query, "btnConfirm"));
            }
            else if (form is DlgError error)
            {
                // The error text is recorded so a test can assert that none came up.
                shown.Add(error.Controls.Find("richTxtError", true).Single().Text);
                error.Close();
            }
            else
            {
                // A message box: its text is recorded and its first button pressed.
                shown.Add(form.Controls["text"].Text);
                Click(form.Controls.OfType<SimpleButton>().First());
            }
        }

        #endregion
    }
}
