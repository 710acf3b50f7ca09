// SelreNex's helpers for its callers: API-key and throttle checks, the AutoSync task queue, query and blacklist
// statements, account tracking, the newsletter functions, contact types and messages.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Cobra.Common;
using Cobra.Common.Database.Data;
using LannoVio.Entities;
using LannoVio.Modules;
using Newtonsoft.Json.Linq;
using SelreNex;
using SelreNex.CL_Newsletter;
using SelreNex.Entities;
using SelreNex.LanvaRia.Libraries;
using SelreNex.Logger;
using SelreNex.Modules;
using SelreNex.staticFunctions;
using Tests.Support;
using Xunit;

namespace Tests.Library
{
    /// <summary>
    /// The library's calls that no add-in in the tree makes, as a caller (the newsletter module) makes them,
    /// on a fresh database and the web stand-in. Tables that only the newsletter module creates are created
    /// here as it would.
    /// </summary>
    public class SelreNexHelperTests : IClassFixture<CobraFixture>, IClassFixture<WebServiceFixture>
    {
        /// <summary>
        /// Class fixture shared by every test in this class, so rows, settings and tables one test
        /// writes are still there in the next.
        /// </summary>
        private readonly CobraFixture cobra;
        private readonly WebServiceFixture web;
        /// <summary>
        /// Handed to every DatabaseHandler below; the tests that use it then assert that the
        /// fixture's SnapAddyLog holds no ERROR entry.
        /// </summary>
        private readonly IARXLogger logger;

        public SelreNexHelperTests(CobraFixture cobra, WebServiceFixture web)
        {
            this.cobra = cobra;
            this.web = web;
            logger = new GALROZALogger(Path.Combine(cobra.SystemPath, "RenraNex", "Einstellungen", "SnapAddyLoggerConfig.xml"),
                "LannoVio.Entities.SnapAddyLogger");
        }

        /// <summary>
        /// Convert.ToInt32 accepts whatever boxed numeric type the scalar comes back as, so
        /// COUNT(*) and similar queries read alike.
        /// </summary>
        private int Count(string sql) => Convert.ToInt32(cobra.Scalar(sql));

        /// <summary>
        /// Flattens each row into one string of its column values joined by single spaces, in
        /// column order: a row (1, a@x, a@x) becomes "1 a@x a@x", and a DBNull column adds an empty
        /// piece between two spaces.
        /// </summary>
        private static List<string> Rows(SqlDataReader reader)
        {
            var rows = new List<string>();
            // Disposes the reader even if Read throws, so the next statement on the same handler
            // does not meet an open reader.
            using (reader)
            {
                while (reader.Read())
                    rows.Add(string.Join(" ", Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue)));
            }
            return rows;
        }

        /// <summary>
        /// Each service kind is checked with a good credential (true) and a wrong one (false)
        /// through its own header scheme.
        /// </summary>
        [Fact]
        public async Task ApiKeysAreCheckedByTheirHeaderAndTheThrottleIsReadFromTheRateLimitHeaders()
        {
            string account = web.BrevoBaseUrl + "account";
            Assert.True(await Functions.ValidateWithApiKey(account, "xkeysib-demo-1", true));
            Assert.False(await Functions.ValidateWithApiKey(account, "xkeysib-unbekannt", true));
            // The list form: one URL that answers is enough.
            Assert.True(await Functions.ValidateWithApiKey(new List<string> { web.BrevoBaseUrl + "senders", account }, "xkeysib-demo-1", true));
            string questionnaires = web.SnapAddyBaseUrl + "backend/questionnaires/all";
            Assert.True(await Functions.ValidateWithXApiToken(questionnaires, "demo-api-key-1", true));
            Assert.False(await Functions.ValidateWithXApiToken(questionnaires, "demo-api-key-9", true));
            string lists = web.RapidmailBaseUrl + "/v1/recipientlists";
            Assert.True(await Functions.ValidateWithBasicAuth(lists, "rm-demo-api", "Rapid-Demo-2026", true));
            Assert.False(await Functions.ValidateWithBasicAuth(lists, "rm-demo-api", "Rapid-Demo-2025", true));
            // products and token are declared together; token is filled by a client-credentials
            // grant before the OAuth check uses it.
            string products = web.RamBaseUrl + "product-management/products?page=1", token;
            // The HttpClient is disposed once the token is read; the checks below make their own
            // requests.
            using (var client = new HttpClient())
            {
                var form = new Dictionary<string, string> { ["grant_type"] = "client_credentials", ["client_id"] = "ram-client-1", ["client_secret"] = "ram-secret-1" };
                HttpResponseMessage answer = await client.PostAsync(web.RamAuthUrl + "oauth2/token", new FormUrlEncodedContent(form));
                // The access_token field of the JSON answer; a changed token (token + "x") must
                // then fail the check below.
                token = (string)JObject.Parse(await answer.Content.ReadAsStringAsync())["access_token"];
            }
            Assert.True(await Functions.ValidateWithOAuth(products, token, true));
            Assert.False(await Functions.ValidateWithOAuth(products, token + "x", true));

            // xkeysib-demo-2 may send 3 requests an hour; past them the service answers 429 and the throttle still
            // reports the limits, while the key no longer validates.
            var remaining = new List<int>();
            // Four calls against a budget of 3: every call spends a request, so Remaining runs 2,
            // 1, 0 and the fourth, answered with 429, still reports 0 and the same Limit.
            for (int i = 0; i < 4; i++)
            {
                Throttle throttle = await Functions.CheckThrottle(account, "api-key", "xkeysib-demo-2");
                Assert.Equal(3, throttle.Limit);
                Assert.InRange(throttle.Reset, 1, 3600);
                remaining.Add(throttle.Remaining);
            }
            Assert.Equal(new[] { 2, 1, 0, 0 }, remaining);
            // The budget is spent by the loop above, so the same key that would otherwise validate
            // now fails.
            Assert.False(await Functions.ValidateWithApiKey(account, "xkeysib-demo-2", true));
            // An unknown key yields null rather than a Throttle with zeros.
            Assert.Null(await Functions.CheckThrottle(account, "api-key", "xkeysib-unbekannt"));
            // A service without rate-limit headers gives no throttle.
            Assert.Null(await Functions.CheckThrottle(questionnaires, "X-API-Token", "demo-api-key-1"));
        }

        [Fact]
        public void AutoSyncQueueSeedsTheTaskTypesKeepsRecurringTasksAndSetsTheStatusOfANewTask()
        {
            // Both tables are created by the test with the columns the handler reads and writes;
            // Status and LastRun start out NULL.
            cobra.Uow.ExecuteNonQuery("CREATE TABLE GALROZA_AutoSyncTasksTypes (ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, " +
                "TaskName nvarchar(100) NOT NULL, Recurring bit NOT NULL, System bit NOT NULL)");
            cobra.Uow.ExecuteNonQuery("CREATE TABLE GALROZA_AutoSyncTasks (ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, TaskTypeID int NULL, " +
                "Active bit NOT NULL, Status nvarchar(50) NULL, ModuleName nvarchar(100) NULL, LastRun datetime NULL, TaskDetails nvarchar(max) NULL)");
            var handler = new DatabaseHandler(Functions.Module.newsletter, logger);

            // Seeding types and tasks twice checks they are idempotent: still four types
            // afterwards and each recurring task listed once.
            List<AutoSyncTask> types = handler.SetSystemAutoSyncTasksTypes();
            handler.SetSystemAutoSyncTasksTypes();
            handler.SetSystemAutoSyncTasks(types, "newsletter");
            handler.SetSystemAutoSyncTasks(types, "newsletter");
            Assert.Equal(4, Count("SELECT COUNT(*) FROM GALROZA_AutoSyncTasksTypes"));
            // Only three of the four types show as pending recurring tasks; the fourth, Export, is
            // the non-recurring type that NewAutoSyncTask uses below.
            Assert.Equal(new[] { "Report", "Registration", "ListManagement" },
                handler.GetAllPendingAutoSyncTasks("newsletter").Select(t => t.Name));
            // Tasks are scoped by module name: the same table holds nothing pending for snapaddy.
            Assert.Empty(handler.GetAllPendingAutoSyncTasks("snapaddy"));

            // The anonymous object comes back in TaskData as a JObject, so ListID is read back as
            // 5 by name.
            AutoSyncTask export = handler.NewAutoSyncTask(new { ListID = 5 });
            Assert.Equal(("Export", "Pending", false), (export.Name, export.Status, export.Recurring));
            Assert.Equal(5, (int)((JObject)export.TaskData)["ListID"]);
            // A new task is listed as pending at once, alongside the seeded recurring ones.
            Assert.Contains(export.ID, handler.GetAllPendingAutoSyncTasks("newsletter").Select(t => t.ID));

            // True means the row was updated; the status change also stamps LastRun.
            Assert.True(handler.SetAutoSyncTaskStatus(export.ID, "Done"));
            AutoSyncTask done = handler.GetAutoSyncTaskByID(export.ID);
            Assert.Equal("Done", done.Status);
            Assert.NotNull(done.LastRun);
            // Once marked Done the task drops out of the pending list.
            Assert.DoesNotContain(export.ID, handler.GetAllPendingAutoSyncTasks("newsletter").Select(t => t.ID));
            Assert.DoesNotContain("ERROR", cobra.SnapAddyLog);
        }

        [Fact]
        public void QueryParkedQueryAndBlacklistStatementsReadTheirAddresses()
        {
            Guid parked = Guid.NewGuid();
            // Inserted as 3 then 1 so the ascending result (1, 3) shows the handler orders by ID,
            // not by insertion.
            foreach (int id in new[] { 3, 1 })
                cobra.Uow.ExecuteNonQuery("INSERT INTO QUERY_ADDRESSES (QUERIED_ID) VALUES (@id)", new[] { "@id" }, new object[] { id });
            foreach (int id in new[] { 4, 2 })
                cobra.Uow.ExecuteNonQuery("INSERT INTO PARKEDQUERIES_IDs (PARKEDQUERY_FK, ADDRESSES_FK) VALUES (@query, @id)",
                    new[] { "@query", "@id" }, new object[] { parked, id });
            // Address 1's second mail column is put on the blacklist; its first column keeps its
            // own mail.
            cobra.Uow.ExecuteNonQuery("UPDATE ADDRESSES SET EMAIL1 = @email WHERE ID = 1", new[] { "@email" }, new object[] { "max.privat@example.com" });
            cobra.Uow.ExecuteNonQuery("INSERT INTO PERSONALDATA_BLACKLIST (E_MAIL) VALUES (@email)", new[] { "@email" }, new object[] { "max.privat@example.com" });
            // The host names its query table; the second e-mail setting is empty and falls back to the first.
            cobra.Uow.QueryTableName = "QUERY_ADDRESSES";
            Functions.saveSetting("CL_Newsletter_EMailField1", "EMAIL0");
            var handler = new DatabaseHandler(Functions.Module.newsletter, logger);

            List<string> fields = handler.SetConfiguredEmailFields(new List<string> { "CL_Newsletter_EMailField1", "CL_Newsletter_EMailField2" });
            // Both settings resolve to EMAIL0: the second, unset, takes the first's value.
            Assert.Equal(new[] { "EMAIL0", "EMAIL0" }, fields);
            Assert.Equal(new[] { 1, 3 }, handler.LoadQueryByUserQueryTableName("QUERY_ADDRESSES"));
            // The statement selects the ID and then each configured field, so EMAIL0 listed twice
            // gives the same mail twice in each row.
            Assert.Equal(new[] { "1 max.mustermann@example.com max.mustermann@example.com", "3 jan.jansen@example.com jan.jansen@example.com" },
                Rows(handler.SetQueryReader(handler.SetQueryStatement("QUERY_ADDRESSES", fields))));
            // The parked-query overload reads the address IDs linked to the Guid, again in
            // ascending ID order.
            Assert.Equal(new[] { "2 erika.musterfrau@example.com", "4 anna.huber@example.com" },
                Rows(handler.SetQueryReader(handler.SetQueryStatement(parked, new List<string> { "EMAIL0" }))));
            // An unknown Guid counts 0 rather than failing.
            Assert.Equal((2, 2, 0), (handler.GetQueryCount("QUERY_ADDRESSES"), handler.GetQueryCount(parked), handler.GetQueryCount(Guid.NewGuid())));

            // Any listed field matching a blacklist entry selects the address: only address 1,
            // through EMAIL1.
            string blacklisted = handler.BlacklistQueryStatement(new List<string> { "EMAIL0", "EMAIL1" });
            Assert.Equal(new[] { "1" }, Rows(handler.SetQueryReader(blacklisted)));
            // The statement string is kept and run again below, so it reads the blacklist at
            // execution time: after the delete it returns no row.
            Assert.True(handler.DeleteEntryFromTable("PERSONALDATA_BLACKLIST", "E_MAIL", "max.privat@example.com"));
            Assert.Empty(Rows(handler.SetQueryReader(blacklisted)));
            // With no fields the statement is a fixed SELECT -1, which yields a value that is no
            // address ID.
            Assert.Equal("SELECT -1", handler.BlacklistQueryStatement(new List<string>()));
            Assert.DoesNotContain("ERROR", cobra.SnapAddyLog);
        }

        [Fact]
        public void NewsletterFunctionsFindAddressesAndWriteContactsWithTheirCampaignActivity()
        {
            const string key = "CL_Newsletter_Abmeldung";
            // The note template holds two placeholders, filled from the dictionary passed to
            // createContactWithList.
            CL_Newsletter_Functions.saveSetting(key + "_Note", "Abmeldung von <listen> <grund>");
            Assert.Equal("Abmeldung von <listen> <grund>", CL_Newsletter_Functions.readSetting(key + "_Note"));

            // The attributes dialog is disposed after the lookups; only its three e-mail field
            // choices are set.
            using (var attributes = new CL_Newsletter_DialogAttributes())
            {
                attributes.LUE_Email1.EditValue = "EMAIL1";
                attributes.LUE_Email2.EditValue = "EMAIL0";
                attributes.LUE_Email3.EditValue = "EMAIL2";
                // A known mail resolves to address 2; an unknown one gives -1, not an exception.
                Assert.Equal(2, CL_Newsletter_Functions.getCobraID(0, "erika.musterfrau@example.com", attributes));
                Assert.Equal(-1, CL_Newsletter_Functions.getCobraID(2, "niemand@example.com", attributes));
            }

            // The enabled contact types of the system database ("Brief" is disabled).
            Assert.Equal(new[] { "TE", "BE", "EM" }, CL_Newsletter_Functions.GetContactTypes().Select(t => t.ShortName));
            // Takes the caller's unit of work and returns the matching type with its display name.
            Assert.Equal("Besuch", CL_Newsletter_Functions.GetContactTypeByShortName("BE", cobra.Uow).DisplayName);
            // ID 4 yields null.
            Assert.Null(CL_Newsletter_Functions.GetContactTypeByID(4));

            Guid campaign = Guid.NewGuid(), activity = Guid.NewGuid();
            // Campaign and activity rows are inserted so that the IDs stored in the settings refer
            // to existing rows.
            cobra.Uow.ExecuteNonQuery("INSERT INTO CAMPAIGNS (ID) VALUES (@id)", new[] { "@id" }, new object[] { campaign });
            cobra.Uow.ExecuteNonQuery("INSERT INTO CAMPAIGN_ACTIVITIES (ID) VALUES (@id)", new[] { "@id" }, new object[] { activity });
            // Contact type setting 3 becomes ART "EM" in the contact, as the assertion below
            // shows.
            CL_Newsletter_Functions.saveSetting(key + "_Art", "3");
            CL_Newsletter_Functions.saveSetting(key + "_Campaign", campaign.ToString());
            CL_Newsletter_Functions.saveSetting(key + "_Activity", activity.ToString());
            var date = new DateTime(2026, 11, 20, 9, 0, 0);

            // "<listen>" becomes "Kunden" and "<grund>" becomes empty; the joined result below has
            // one space before ADMIN, so the stored note is "Abmeldung von Kunden" without a
            // trailing space.
            Contact contact = CL_Newsletter_Functions.createContactWithList(key, 2, date,
                new Dictionary<string, object> { { "<listen>", "Kunden" }, { "<grund>", "" } });
            // Writes the campaign activity of the contact's address, with a link that points at
            // the contact by its ID.
            CL_Newsletter_Functions.createCampaign(key, contact);

            // One parameter set serves the three queries below; each uses only the names it needs.
            string[] names = { "@id", "@campaign", "@activity", "@link" };
            object[] values = { contact.ID, campaign, activity, "cobra://goto/contacts/ID=" + contact.ID };
            // Address 2 as SUPERID, type EM, the filled note and the creating user, read in one
            // concatenated string.
            Assert.Equal("2 EM Abmeldung von Kunden ADMIN", cobra.Uow.ExecuteScalar(
                "SELECT CAST(SUPERID AS nvarchar(10)) + ' ' + ART + ' ' + NOTES0 + ' ' + CREATEDBY FROM CONTACTS WHERE ID = @id", names, values));
            Assert.Equal(date, cobra.Uow.ExecuteScalar("SELECT DATECREATE FROM CONTACTS WHERE ID = @id", names, values));
            // Exactly one activity row for address 2 in that campaign and activity, linked to the
            // new contact.
            Assert.Equal(1, Convert.ToInt32(cobra.Uow.ExecuteScalar("SELECT COUNT(*) FROM ADDRESS_ACTIVITIES A JOIN ADDRESS_ACTIVITY_LINKS L ON L.ADDRESS_ACTIVITY_ID = A.ID " +
                "WHERE A.ADDRESS_ID = 2 AND A.CAMPAIGN_ID = @campaign AND A.ACTIVITY_ID = @activity AND L.LINK = @link", names, values)));

            // The first valid address that is not blacklisted; none makes the address invalid.
            Address address = cobra.Uow.GetObjectByKey<Address>(1);
            // EMAIL1 gets surrounding spaces and EMAIL2 a non-ASCII domain, so the fields test
            // trimming and validity.
            address.SetMemberValue("EMAIL1", " max.privat@example.com ");
            address.SetMemberValue("EMAIL2", "max@büro.example");
            var fields = new List<string> { "EMAIL0", "EMAIL1", "EMAIL2" };
            var invalid = new List<int>();
            // EMAIL0 is blacklisted, so EMAIL1 is taken, returned trimmed; this call adds nothing
            // to invalid.
            Assert.Equal("max.privat@example.com", CL_Newsletter_Functions.getEmail(address, fields, new List<string> { "max.mustermann@example.com" }, invalid));
            // With EMAIL1 blacklisted too (the entry carries the stored spaces) and EMAIL2
            // invalid, no mail is left: null, and the address ID is added to invalid.
            Assert.Null(CL_Newsletter_Functions.getEmail(address, fields, new List<string> { "max.mustermann@example.com", " max.privat@example.com " }, invalid));
            Assert.Equal(new[] { 1 }, invalid);
            Assert.False(CL_Newsletter_Functions.IsValidEmail("kein.at-zeichen.example.com"));
            // A non-ASCII local part fails like a missing @.
            Assert.False(CL_Newsletter_Functions.IsValidEmail("jürgen@example.com"));
        }

        [Fact]
        public void ContactTypeLookupsLeaveNoConnectionHeld()
        {
            // Connections held to the fixture's server port before the lookups; the same number
            // afterwards means each lookup releases what it opened.
            int held = Helpers.HeldConnections(cobra.Server.Port);
            Assert.Equal(new[] { "TE", "BE", "EM" }, Functions.GetContactTypes().Select(t => t.ShortName));
            // The overload given both units of work returns the same three enabled types.
            Assert.Equal(3, Functions.GetContactTypes(cobra.Uow, CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB).Count);
            Assert.Equal("Besuch", Functions.GetContactTypeByID(2).DisplayName);
            Assert.Equal("Besuch", Functions.GetContactTypeByID(2, cobra.Uow).DisplayName);
            Assert.Equal("Besuch", Functions.GetContactTypeByShortName("BE", cobra.Uow).DisplayName);
            Assert.Equal(held, Helpers.HeldConnections(cobra.Server.Port));
        }

        [Fact]
        public void AUserInterfaceLanguageWithoutMessagesGetsTheGermanOnes()
        {
            // Kept so the finally block can restore it; CurrentUICulture belongs to the running
            // thread and would otherwise leak into later tests.
            CultureInfo culture = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo("it-IT");
            try
            {
                // Italian has no messages, so the German text comes back for the key.
                Assert.Equal("Abbrechen", CL_Functions.getLanguageString("Abbrechen"));
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
        }
    }
}
