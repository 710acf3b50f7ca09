// The Inxmail client of SelreNex (GetRequest, PostRequest, PatchRequest, DeleteRequest) against the Inxmail stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using LanvaRia.Communications;
using LanvaRia.Libraries;
using SelreNex.LanvaRia.Libraries.Inxmail.Lists;
using SelreNex.LanvaRia.Libraries.Inxmail.Recipients;
using SelreNex.LanvaRia.Libraries.Raidmail;
using Tests.Support;
using Xunit;
using CsvFile = SelreNex.LanvaRia.Libraries.Raidmail.File;

namespace Tests.Library
{
    /// <summary>
    /// Jobs I-a to I-e for the customer "nordwerk" of inxmail-data.json (collections paged by two). The GetRequest
    /// replaces the customer in the base URL; the other request classes take the URL it made. Each test writes only
    /// to items it creates itself or to a list no other test reads.
    /// </summary>
    public class InxmailTests : IClassFixture<WebServiceFixture>
    {
        private const string Customer = "nordwerk";
        /// <summary>
        /// This user and password pair authorises only the Customer account, so the same pair with
        /// another customer name is refused.
        /// </summary>
        private const string User = "nordwerk-api";
        private const string Password = "Versand#2026";

        private readonly WebServiceFixture web;

        public InxmailTests(WebServiceFixture web)
        {
            this.web = web;
        }

        /// <summary>
        /// Builds a new GetRequest on each call; the optional customer lets a test use the same
        /// credentials for another customer. The other request classes are then built from the
        /// BaseURL this object produced.
        /// </summary>
        private GetRequest Get(string customer = Customer) => new GetRequest(web.InxmailBaseUrl, User, Password, customer);

        [Fact]
        public void ListsAreCreatedReadOverAllPagesEmptiedAndDeleted()
        {
            GetRequest get = Get();
            // The DeleteRequest gets get.BaseURL instead of the fixture's URL, so it reaches the
            // customer-specific path.
            var delete = new DeleteRequest(get.BaseURL, User, Password);
            // PostRecipientLists returns the response wrapper, and its List holds the list as the
            // service created it, including the new Id.
            InxmailLists created = new PostRequest(get.BaseURL, User, Password).PostRecipientLists<InxmailAPIResponse>(new InxmailListsPost
            {
                Name = "Händlertag 2026",
                SenderAddress = "events@nordwerk.example",
                SenderName = "Nordwerk Events",
                Type = "STANDARD",
                Description = "Einladungen zum Händlertag",
            }).List;

            Assert.Equal("events@nordwerk.example", created.SenderAddress);
            // Subset lets further lists exist, but all four names must appear among those gathered
            // from every page; four or more lists in pages of two means at least two pages are
            // read.
            Assert.Subset(new HashSet<string> { "Kunden-Newsletter", "Fachhandel", "Messe-Einladungen", "Händlertag 2026" },
                new HashSet<string>(get.GetRecipientslists<InxmailAPIResponse>().Lists.Select(l => l.Name)));
            // Recipient 1 was the only one on "Messe-Einladungen" (id 3).
            Assert.Equal(1L, delete.DeleteRecipientFromList<InxmailAPIResponse>(new InxmailRecipientReceive { Id = 1 }, 3L).Success);
            // Passing an id as the second argument reads one list, which comes back in List
            // instead of Lists.
            InxmailLists emptied = get.GetRecipientslists<InxmailAPIResponse>(null, 3).List;
            // Name and count are joined into one string so that a failing assertion shows both
            // values; the count falls from one to zero.
            Assert.Equal("Messe-Einladungen/0", emptied.Name + "/" + emptied.RecipientCount);
            // The first delete reports the id in Success, and deleting the same id again reports
            // it in NotFound instead.
            Assert.Equal(created.Id, delete.DeleteRecipientLists<InxmailAPIResponse>(created.Id.Value).Success);
            Assert.Equal(created.Id, delete.DeleteRecipientLists<InxmailAPIResponse>(created.Id.Value).NotFound);
            // The deleted list is also gone from the read that spans every page.
            Assert.DoesNotContain(created.Id, get.GetRecipientslists<InxmailAPIResponse>().Lists.Select(l => l.Id));
            // A customer that the credentials do not belong to is refused (401), which the client returns as null.
            Assert.Null(Get("suedwerk").GetRecipientslists<InxmailAPIResponse>());
        }

        [Fact]
        public void RecipientWithANewAttributeIsCreatedChangedReadAndDeleted()
        {
            GetRequest get = Get();
            var post = new PostRequest(get.BaseURL, User, Password);
            // Before the new attribute is added the customer has two attributes, which fit on one
            // page.
            Assert.Equal(new[] { "Vorname", "Nachname" }, get.GetRecipientAttributes<InxmailAPIResponse>().Attributes.Select(a => a.Name));

            InxmailRecipientAttributesReceive firma = post.PostRecipientAttributes<InxmailAPIResponse>(
                new InxmailRecipientAttributes { Name = "Firma", Type = "TEXT", Length = 120 }).Attribute;
            Assert.Equal("Firma/TEXT/120", firma.Name + "/" + firma.Type + "/" + firma.Length);
            // Three attributes are two pages.
            Assert.Equal(new[] { "Vorname", "Nachname", "Firma" }, get.GetRecipientAttributes<InxmailAPIResponse>().Attributes.Select(a => a.Name));
            // The stand-in refuses attributes it does not know, so this recipient needs the new one.
            InxmailRecipientReceive created = post.PostRecipients<InxmailAPIResponse>(new InxmailRecipient
            {
                Email = "marie.wagner@wagner-technik.example",
                Attributes = new Dictionary<string, object> { ["Vorname"] = "Marie", ["Nachname"] = "Wagner", ["Firma"] = "Wagner Technik GmbH" },
            }).Recipient;
            // The patch sends only the email and the changed attribute, with the recipient's id as
            // the second argument; the attributes left out are expected to keep their values.
            InxmailRecipientReceive changed = new PatchRequest(get.BaseURL, User, Password).PatchRecipient<InxmailAPIResponse>(new InxmailRecipient
            {
                Email = created.Email,
                Attributes = new Dictionary<string, object> { ["Firma"] = "Wagner Antriebe GmbH" },
            }, created.Id).Recipient;

            Assert.Equal(created.Id, changed.Id);
            InxmailRecipientReceive read = get.GetRecipients<InxmailAPIResponse>(null, created.Id).Recipient;
            // Reading by id shows the untouched name values together with the patched company
            // value.
            Assert.Equal("Marie Wagner, Wagner Antriebe GmbH", $"{read.Attributes["Vorname"]} {read.Attributes["Nachname"]}, {read.Attributes["Firma"]}");
            // The recipient also appears in the full recipient list read over all pages.
            Assert.Contains(created.Email, get.GetRecipients<InxmailAPIResponse>().Recipients.Select(r => r.Email));
            // DeleteRecipient takes the whole received recipient, and ?. turns a null response
            // into a failed comparison instead of an exception.
            Assert.Equal(created.Id, new DeleteRequest(get.BaseURL, User, Password).DeleteRecipient<InxmailAPIResponse>(created)?.Success);
            // After the delete, reading by id returns a response whose aPIInformation carries the
            // status as the string "404"; no exception is thrown.
            Assert.Equal("404", get.GetRecipients<InxmailAPIResponse>(null, created.Id).aPIInformation.status);
            // A patch with a null id is also expected to end with a 404 status.
            Assert.Equal("404", new PatchRequest(get.BaseURL, User, Password).PatchRecipient<InxmailAPIResponse>(new InxmailRecipient { Email = created.Email }, null).aPIInformation.status);
        }

        [Fact]
        public void CsvImportAddsTheRecipientsToTheListAndReportsItsState()
        {
            GetRequest get = Get();
            // The CSV goes as plain text, separated by semicolons, with a header row that names
            // email and the two attribute columns.
            var import = new RecipientImport
            {
                file = new CsvFile { content = "email;Vorname;Nachname\nkarl.schulz@schulz-maschinen.example;Karl;Schulz\npetra.lange@lange-hydraulik.example;Petra;Lange\n" },
            };

            // The target list goes as the listId=2 parameter rather than inside the import object,
            // and ImportResponse.Id identifies the import job.
            long? importId = new PostRequest(get.BaseURL, User, Password).PostRecipientsCSV<InxmailAPIResponse>(import,
                new List<APIParameters> { new APIParameters("listId", 2) }).ImportResponse.Id;

            // The status is read right after the post, and the job is expected to report SUCCESS
            // for list 2 already.
            var state = get.GetImportStatus<InxmailAPIResponse>(importId).ImportResponse;
            Assert.Equal("SUCCESS/2", state.State + "/" + state.ListId);
            // "Fachhandel" had one recipient.
            Assert.Equal(3, get.GetRecipientslists<InxmailAPIResponse>(null, 2).List.RecipientCount);
            // Single fails if the import left that email out or added it twice.
            InxmailRecipientReceive karl = get.GetRecipients<InxmailAPIResponse>().Recipients.Single(r => r.Email == "karl.schulz@schulz-maschinen.example");
            Assert.Equal("Karl Schulz", $"{karl.Attributes["Vorname"]} {karl.Attributes["Nachname"]}");
        }

        [Fact]
        public void MailingsAreReadWithTheirRenderedContentOverAllPages()
        {
            GetRequest get = Get();
            string[] names = { "Newsletter Januar 2026", "Newsletter Februar 2026", "Fachhandel-Info März 2026" };

            // Without the third argument the mailings come without content, and the three names
            // span two pages in this order.
            Assert.Equal(names, get.GetMailings<InxmailAPIResponse>().RegularMailings.Select(m => m.Name));
            // Passing true as the third argument asks for rendered content, which fills
            // Content.HtmlText and Content.PlainText.
            var withContent = get.GetMailings<InxmailAPIResponse>(null, null, true).RegularMailings;
            Assert.Equal(names, withContent.Select(m => m.Name));
            Assert.Contains("<p>unser Stirnradgetriebe G-40 ist ab sofort lieferbar.</p>", withContent[0].Content.HtmlText);
            Assert.Contains("Preisliste", withContent[2].Content.HtmlText);
            // The second argument picks one mailing by id, which comes back in RegularMailing
            // rather than RegularMailings.
            var february = get.GetMailings<InxmailAPIResponse>(null, 2, true).RegularMailing;
            // The plain text must start with the subject, then a blank line, then the greeting.
            Assert.StartsWith(february.Subject + "\n\nLiebe Kundinnen und Kunden,", february.Content.PlainText);
        }

        [Fact]
        public void AnUnavailableServiceIsAskedElevenTimesAndAnErrorPageGivesErrorInfo()
        {
            // The server is built from a status code, a content type and a body, and its Requests
            // property counts the calls that reached it.
            using (var busy = new FailingServer(503, "text/plain", "Service Unavailable"))
            {
                var attribute = new PostRequest(busy.Url, User, Password).PostRecipientAttributes<InxmailAPIResponse>(new InxmailRecipientAttributes { Name = "Firma", Type = "TEXT" });
                Assert.Equal("Service Unavailable", attribute.aPIInformation.detail);
                // A 503 is retried: eleven requests in all, one plus ten repeats, and the body
                // text ends up in aPIInformation.detail.
                Assert.Equal(11, busy.Requests);
            }
            using (var proxy = new FailingServer(502, "text/html", "<html><body>Bad Gateway</body></html>"))
            {
                // For an HTML error page, both the read and the patch are expected to return error
                // info instead of throwing or returning null.
                Assert.NotNull(new GetRequest(proxy.Url, User, Password, Customer).GetMailings<InxmailAPIResponse>().aPIInformation);
                Assert.NotNull(new PatchRequest(proxy.Url, User, Password).PatchRecipient<InxmailAPIResponse>(new InxmailRecipient { Email = "marie.wagner@wagner-technik.example" }, null).aPIInformation);
            }
        }

        [Fact]
        public void ReactionsAndSendingsAreReadOverAllPages()
        {
            GetRequest get = Get();
            // A local helper that wraps one name and value into the parameter list these calls
            // take as a filter.
            List<APIParameters> Filter(string name, object value) => new List<APIParameters> { new APIParameters(name, value) };

            var sendings = get.GetSendings<InxmailAPIResponse>().Sendings;
            // Three sendings in pages of two means the second page must be read as well.
            Assert.Equal(new[] { "101/1", "102/2", "103/3" }, sendings.Select(s => s.Id + "/" + s.MailingId));
            // Four minutes and ten seconds lie between the first sending's begin and end.
            Assert.Equal(new TimeSpan(0, 4, 10), sendings[0].SendingEnd - sendings[0].SendingBegin);
            // The protocol lists each recipient of the first sending with its state, including
            // those not sent.
            Assert.Equal(new[] { "anna.keller@keller-maschinenbau.example SENT", "jonas.brandt@brandt-technik.example SENT", "lea.vogt@vogt-foerdertechnik.example NOT_SENT" },
                get.GetSendingProtocol<InxmailAPIResponse>(null, sendings[0].Id).SendingProtocols.Select(p => p.Email + " " + p.State));
            // The filter goes along on every page.
            Assert.Equal(new[] { "501/101/11", "502/101/11", "504/101/12" },
                get.GetClicks<InxmailAPIResponse>(Filter("sendingId", 101)).Clicks.Select(c => c.Id + "/" + c.SendingId + "/" + c.LinkId));
            // The bounces keep the order the service returns them in, not recipient order.
            Assert.Equal(new[] { "3 HARDBOUNCE", "2 SOFTBOUNCE", "2 AUTORESPONDER" },
                get.GetBounces<InxmailAPIResponse>().Bounces.Select(b => b.RecipientId + " " + b.BounceCategory));
            // Date is nullable, so ?. formats only the dates that are present, as day.month.year.
            Assert.Equal(new[] { "1 20.01.2026", "1 21.01.2026", "1 22.01.2026" },
                get.GetOpens<InxmailAPIResponse>(Filter("mailingId", 1)).Opens.Select(o => o.MailingId + " " + o.Date?.ToString("dd.MM.yyyy")));
            InxmailAPIResponse unsubscriptions = get.GetUnsubscriptions<InxmailAPIResponse>();
            // A successful read leaves aPIInformation null; Unsubsciptions is the property's name
            // as the response type spells it.
            Assert.Null(unsubscriptions.aPIInformation);
            Assert.Equal(new[] { "901 1 t.richter@richter-antriebe.example 21.01.2026", "902 2 s.meyer@meyer-handel.example 02.02.2026", "903 1 p.koch@koch-gmbh.example 18.02.2026" },
                unsubscriptions.Unsubsciptions.Select(u => $"{u.Id} {u.ListId} {u.Email} {u.Date:dd.MM.yyyy}"));
            Assert.Equal(new[] { "801 1 VERIFIED_SUBSCRIPTION", "802 2 VERIFIED_SUBSCRIPTION", "803 2 MANUAL_SUBSCRIPTION" },
                get.GetSubscriptions<InxmailAPIResponse>().Subscriptions.Select(s => $"{s.Id} {s.RecipientId} {s.Type}"));
            // The second argument selects the mailing whose links are read.
            Assert.Equal(new[] { "11 https://nordwerk.example/g40", "12 https://nordwerk.example/abmelden" },
                get.GetMailingLinks<InxmailAPIResponse>(null, 1).MailingLinks.Select(l => $"{l.Id} {l.Url}"));
        }
    }
}
