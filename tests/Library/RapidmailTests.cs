// SelreNex as a library: the Rapidmail jobs through its request classes against the web stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanvaRia.Communications;
using LanvaRia.Libraries;
using LanvaRia.Libraries.RapidMail;
using SelreNex.LanvaRia.Libraries.Raidmail;
using Tests.Support;
using Xunit;

namespace Tests.Library
{
    /// <summary>
    /// The account rm-demo-api of rapidmail-data.json: lists 101-103, four recipients (three in list 101),
    /// mailings 7001-7003 with their activity. Lists, recipients and mailings come in pages of two.
    /// Tests that write make their own list.
    /// </summary>
    public class RapidmailTests : IClassFixture<WebServiceFixture>
    {
        private const string User = "rm-demo-api";
        private const string Password = "Rapid-Demo-2026";

        /// <summary>
        /// Only the base URL is kept; each test builds its own request objects from it.
        /// </summary>
        private readonly string url;

        public RapidmailTests(WebServiceFixture web)
        {
            url = web.RapidmailBaseUrl;
        }

        [Fact]
        public void ListsArePagedAndAListIsCreatedAndDeleted()
        {
            var get = new GetRequest(url, User, Password);

            // RecipientList takes the name in its constructor, and description is optional.
            RapidMailAPIResponse created = new PostRequest(url, User, Password).PostRecipientLists<RapidMailAPIResponse>(new RecipientList("Händler Süd") { description = "Region Süd" });
            // The id is nullable, and Value throws if the create failed, which ends the test
            // early.
            long id = created.recipientListReceive.id.Value;
            // The lists are read after the create, so they include the new list.
            List<RecipientListReceive> lists = get.GetRecipientslists<RapidMailAPIResponse>().recipientListReceives;
            RapidMailAPIResponse deleted = new DeleteRequest(url, User, Password).DeleteRecipientLists<RapidMailAPIResponse>(id);
            List<RecipientListReceive> after = get.GetRecipientslists<RapidMailAPIResponse>().recipientListReceives;

            // The seeded lists come first, in id order, even though they span two pages.
            Assert.Equal(new long?[] { 101, 102, 103 }, lists.Take(3).Select(l => l.id));
            Assert.Equal("Händler Süd", lists.Single(l => l.id == id).Name);
            // No id may appear twice, which would happen if the paging read a page twice.
            Assert.Equal(lists.Count, lists.Select(l => l.id).Distinct().Count());
            // Success carries the deleted id as an int, hence the cast from long.
            Assert.Equal((int)id, deleted.Success);
            // Exactly one list fewer than before the delete.
            Assert.Equal(lists.Count - 1, after.Count);
            Assert.DoesNotContain(after, l => l.id == id);
        }

        [Fact]
        public void RecipientsAreCreatedReadUpdatedDeletedAndListedChangedSince()
        {
            var get = new GetRequest(url, User, Password);
            var post = new PostRequest(url, User, Password);
            // Each test gets a new list, so the checks on this list's recipients below see only
            // this test's recipients.
            int list = (int)post.PostRecipientLists<RapidMailAPIResponse>(new RecipientList("Rückruf Messe")).recipientListReceive.id;

            RapidMailAPIResponse anna = post.PostRecipients<RapidMailAPIResponse>(new RecipientPost { recipientlist_id = list, email = "anna.weber@weber-bau.example", firstname = "Anna", lastname = "Weber" });
            RapidMailAPIResponse jonas = post.PostRecipients<RapidMailAPIResponse>(new RecipientPost { recipientlist_id = list, email = "j.braun@braun-technik.example", firstname = "Jonas", lastname = "Braun" });
            int annaId = anna.recipientReceive.id;
            // Only lastname is set on the patch object; the first name and the email must stay as
            // created, as the read below confirms.
            RapidMailAPIResponse patched = new PatchRequest(url, User, Password).PatchRecipient<RapidMailAPIResponse>(new Recipient { lastname = "Weber-Schulz" }, annaId);
            // The delete reports the removed recipient's id in Success.
            RapidMailAPIResponse deleted = new DeleteRequest(url, User, Password).DeleteRecipient<RapidMailAPIResponse>(jonas.recipientReceive.id);
            RecipientReceive read = get.GetRecipients<RapidMailAPIResponse>(null, annaId).recipientReceive;
            // Of(list) filters by list, and null sets no change date, so every recipient of the
            // list is returned.
            List<RecipientReceive> inList = get.GetALLRecipients(Of(list), null).recipientReceives;
            // The second argument keeps only the recipients changed after that date.
            List<RecipientReceive> changed = get.GetALLRecipients(Of(101), new DateTime(2026, 2, 1)).recipientReceives;

            // For a created recipient, Success holds the email address, not the id.
            Assert.Equal("anna.weber@weber-bau.example", anna.Success);
            Assert.Equal("Weber-Schulz", patched.recipientReceive.lastname);
            Assert.Equal(jonas.recipientReceive.id, deleted.Success);
            Assert.Equal(new[] { "Anna", "Weber-Schulz", "anna.weber@weber-bau.example" }, new[] { read.firstname, read.lastname, read.email });
            // Only the first recipient is left, because the second one was deleted.
            Assert.Equal(new[] { annaId }, inList.Select(r => r.id));
            // List 101 has three recipients on two pages; Keller and Hoffmann changed after 1 February.
            Assert.Equal(new[] { "Keller", "Hoffmann" }, changed.Select(r => r.lastname));
        }

        [Fact]
        public void CsvImportAddsTheRecipientsAndItsJobReportsFinished()
        {
            var get = new GetRequest(url, User, Password);
            var post = new PostRequest(url, User, Password);
            int list = (int)post.PostRecipientLists<RapidMailAPIResponse>(new RecipientList("Import Herbst")).recipientListReceive.id;
            string csv = "email;firstname;lastname\n"
                + "k.wolf@wolf-maschinen.example;Klaus;Wolf\n"
                + "l.neumann@neumann-gruppe.example;Lena;Neumann\n"
                + "p.becker@becker-holz.example;Peter;Becker\n";
            // The CSV is encoded as UTF-8 and sent base64 in file.content, and the target list
            // goes inside the import object itself.
            var import = new RecipientImport { recipientlist_id = list, file = new SelreNex.LanvaRia.Libraries.Raidmail.File { content = Convert.ToBase64String(Encoding.UTF8.GetBytes(csv)) } };

            ImportResponse started = post.PostRecipientsCSV<RapidMailAPIResponse>(import).importResponse;
            ImportResponse job = get.GetImportStatus<RapidMailAPIResponse>(started.id).importResponse;
            List<RecipientReceive> recipients = get.GetALLRecipients(Of(list), null).recipientReceives;

            // The job read back has the same id, the status finished, and a self link that ends
            // with the jobs path followed by that id.
            Assert.Equal(started.id, job.id);
            Assert.Equal("finished", job.status);
            Assert.EndsWith("/rapidmail/v1/jobs/" + job.id, job._links.self.href);
            // The three rows arrive in file order.
            Assert.Equal(new[] { "Wolf", "Neumann", "Becker" }, recipients.Select(r => r.lastname));
        }

        [Fact]
        public void MailingsAreReadAllAndByIdWithStatisticsAndActivity()
        {
            var get = new GetRequest(url, User, Password);

            List<Mailings> mailings = get.GetMailings<RapidMailAPIResponse>().MailingsList;
            // Passing an id as the second argument returns that mailing in Mailings, while
            // MailingsList stays empty rather than null.
            RapidMailAPIResponse one = get.GetMailings<RapidMailAPIResponse>(null, 7002);
            // The statistics and the per-recipient activity both take the whole Mailings object of
            // the first mailing.
            MailingStatistics stats = get.GetMailingStats<RapidMailAPIResponse>(mailings[0]).Mailings.statistics;
            List<RecipientStats> activity = get.GetAllRecipients<RapidMailAPIResponse>(mailings[0]).recipientStats;

            Assert.Equal(new[] { 7001, 7002, 7003 }, mailings.Select(m => m.id));
            Assert.Equal(102, mailings[1].destinations.Single().id);
            Assert.Equal("Einladung Messe Hannover", one.Mailings.title);
            Assert.Empty(one.MailingsList);
            // The eight counters go into one array so that a single assertion compares them all,
            // in the order listed.
            Assert.Equal(new[] { 3, 2, 1, 1, 4, 2, 2, 1 },
                new[] { stats.recipients, stats.receives, stats.bounces, stats.unsubscribes, stats.opens, stats.opens_unique, stats.clicks, stats.clicks_unique });
            Assert.Equal(new[] { 5001, 5002, 5003 }, activity.Select(a => a.recipient_id));
            // Of the three recipients, the third one has a bounced value set.
            Assert.NotNull(activity[2].bounced);
        }

        [Fact]
        public void AWrongPasswordReadsNothingAndCreatesNothing()
        {
            var get = new GetRequest(url, User, "falsch");

            // With a wrong password the list read gives an empty list rather than null, while
            // GetMailings below gives null.
            List<RecipientListReceive> lists = get.GetRecipientslists<RapidMailAPIResponse>().recipientListReceives;
            RapidMailAPIResponse created = new PostRequest(url, User, "falsch").PostRecipientLists<RapidMailAPIResponse>(new RecipientList("Abgewiesen"));

            Assert.Empty(lists);
            Assert.Null(get.GetMailings<RapidMailAPIResponse>());
            // The status is the HTTP code as a string, and a refused create returns no list.
            Assert.Equal("401", created.aPIInformation.status);
            Assert.Null(created.recipientListReceive);
            Assert.Equal("401", get.GetRecipients<RapidMailAPIResponse>(null, 5001).aPIInformation.status);
            Assert.Equal("401", new PatchRequest(url, User, "falsch").PatchRecipient<RapidMailAPIResponse>(new Recipient { lastname = "Abgewiesen" }, 5001).aPIInformation.status);
            // A read with the right password confirms that the refused list was never created.
            Assert.DoesNotContain(new GetRequest(url, User, Password).GetRecipientslists<RapidMailAPIResponse>().recipientListReceives, l => l.Name == "Abgewiesen");
        }

        [Fact]
        public void NoConnectionOrAnErrorPageGivesErrorInfoInsteadOfAnException()
        {
            // Nothing listens on port 1.
            var offline = new GetRequest("http://127.0.0.1:1/rapidmail", User, Password);
            // With no connection no HTTP status arrives, so status is reported as "0".
            Assert.Equal("0", offline.GetMailings<RapidMailAPIResponse>(null, 7002).aPIInformation.status);
            Assert.Equal("0", offline.GetRecipients<RapidMailAPIResponse>(null, 5001).aPIInformation.status);
            using (var proxy = new FailingServer(502, "text/html", "<html><body>Bad Gateway</body></html>"))
            {
                var get = new GetRequest(proxy.Url, User, Password);
                Assert.NotNull(get.GetMailings<RapidMailAPIResponse>().aPIInformation);
                // Text from the HTML error body reaches detail for both the single-mailing read
                // and the recipient read.
                Assert.Contains("Bad Gateway", get.GetMailings<RapidMailAPIResponse>(null, 7002).aPIInformation.detail);
                Assert.Contains("Bad Gateway", get.GetRecipients<RapidMailAPIResponse>(null, 5001).aPIInformation.detail);
                Assert.NotNull(new PatchRequest(proxy.Url, User, Password).PatchRecipient<RapidMailAPIResponse>(new Recipient { lastname = "Weber" }, 5001).aPIInformation);
            }
        }

        // The paging entry first: its name and value filter the recipients by list.
        private static List<APIParameters> Of(int list)
        {
            // The list holds APIParameters, so RapidMailParameters has to be assignable to that
            // type.
            return new List<APIParameters> { new RapidMailParameters(RapidMailParameters.recipientlist_id, list) };
        }
    }
}
