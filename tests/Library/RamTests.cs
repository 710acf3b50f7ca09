// RAM master data through SelreNex's request classes against the web stand-in (ram-data.json): token, reads, writes.
using System;
using System.Linq;
using LanvaRia.Communications;
using SelreNex.LanvaRia.Libraries.RAM.Entities;
using Tests.Support;
using Xunit;

namespace Tests.Library
{
    /// <summary>
    /// Each request class as a caller builds it for RAM (base URL, client id and secret, auth URL); the stand-in
    /// answers master data only to a bearer token it issued, and pages its collections by two.
    /// </summary>
    public class RamTests : IClassFixture<WebServiceFixture>
    {
        private const string ClientId = "ram-client-1";
        private const string Secret = "ram-secret-1";
        /// <summary>
        /// A fixed client id from the data file, used for the reads and for the delete with the
        /// wrong secret.
        /// </summary>
        private static readonly Guid Kraemer = new Guid("b7a6c5d4-e3f2-4a1b-8c9d-0e1f2a3b0501");

        private readonly WebServiceFixture web;

        public RamTests(WebServiceFixture web)
        {
            this.web = web;
        }

        /// <summary>
        /// GetRequest and DeleteRequest take an extra argument of 100 that PostRequest does not,
        /// passed as it stands; the auth URL is where each request gets the bearer token that RAM
        /// expects.
        /// </summary>
        private GetRequest Get(string secret = Secret) => new GetRequest(web.RamBaseUrl, ClientId, secret, 100, web.RamAuthUrl, null);

        private PostRequest Post(string secret = Secret) => new PostRequest(web.RamBaseUrl, ClientId, secret, web.RamAuthUrl, null);

        private DeleteRequest Delete(string secret = Secret) => new DeleteRequest(web.RamBaseUrl, ClientId, secret, 100, web.RamAuthUrl, null);

        [Fact]
        public void EachCallGetsItsTokenAndAWrongSecretReadsAndWritesNothing()
        {
            // ResponseObject has the type object, so it has to be cast to Client.
            Assert.Equal("Baustoffe Krämer GmbH", ((Client)Get().GetRAM<Client>(Kraemer).ResponseObject).Name);

            // Each call uses the wrong secret, so no token is issued; each result must have a null
            // ResponseObject and a filled aPIInformation, and none may throw.
            var read = Get("falsch").GetRAM<Client>(Kraemer);
            var created = Post("falsch").PostRAM<Client>(new Client { Name = "Falsch GmbH", IsPostMode = true });
            var deleted = Delete("falsch").DeteleRAM<Client>(Kraemer);

            Assert.Null(read.ResponseObject);
            Assert.NotNull(read.aPIInformation);
            Assert.Null(created.ResponseObject);
            Assert.NotNull(created.aPIInformation);
            Assert.Null(deleted.ResponseObject);
            Assert.NotNull(deleted.aPIInformation);
            // This read with the right secret shows that the refused post created nothing and that
            // the refused delete left the client in place.
            var names = Get().GetRAM<Client>().ResponseObjects.Cast<Client>().Select(c => c.Name).ToList();
            Assert.Contains("Baustoffe Krämer GmbH", names);
            Assert.DoesNotContain("Falsch GmbH", names);
        }

        [Fact]
        public void ReadsListsOverPagesOneClientItsContactPersonsAndABookingByExternalId()
        {
            GetRequest get = Get();
            var client = (Client)get.GetRAM<Client>(Kraemer).ResponseObject;

            // Take(3) allows for clients that other tests add; the first three names span two
            // pages.
            Assert.Equal(new[] { "Baustoffe Krämer GmbH", "Tiefbau Lindner KG", "Gerüstbau Wagner" },
                get.GetRAM<Client>().ResponseObjects.Cast<Client>().Select(c => c.Name).Take(3));
            Assert.Equal(new[] { "Minibagger 1,8 t", "Radlader 5 t", "Rüttelplatte 90 kg" }, get.GetProducts().Products.Select(p => p.Title));
            Assert.Equal("Bielefeld", client.City);
            Assert.Equal(new[] { "Anna Krämer", "Jonas Vogt" },
                get.GetRAM<ContactPerson>(null, null, client).ResponseObjects.Cast<ContactPerson>().Select(c => c.Name));
            Assert.Equal("Jonas Vogt",
                ((ContactPerson)get.GetRAM<ContactPerson>(null, null, client, new ContactPerson { ExternalId = "AP-502" }).ResponseObject).Name);
            Assert.Equal("Anna Krämer",
                ((ContactPerson)get.GetRAM<ContactPerson>(null, null, client, new ContactPerson { Id = client.ContactPersons[0].Id }).ResponseObject).Name);
            // The booking is looked up by its numeric external id and comes back as a single
            // Booking.
            Booking booking = get.GetBookingsByExternalID(70002).Booking;
            Assert.Equal("requested", booking.Status);
            Assert.Equal(new Guid("3f2b8c10-4a6d-4e21-9b0a-1c5d7e8f0103"), booking.ProductId);
        }

        [Fact]
        public void ARefusedPostIsSentOnceAndAnUnavailableServiceElevenTimes()
        {
            using (var refusing = new FailingServer(400, "application/json", "{\"title\":\"Bad Request\"}"))
            {
                // A 400 is not retried: exactly one request reaches the server, and the title from
                // the JSON body shows up in detail.
                var refused = new PostRequest(refusing.Url, ClientId, Secret, web.RamAuthUrl, null).PostRAM<Client>(new Client { City = "Bünde", IsPostMode = true });
                Assert.Contains("Bad Request", refused.aPIInformation.detail);
                Assert.Equal(1, refusing.Requests);
            }
            using (var busy = new FailingServer(503, "text/plain", "Service Unavailable"))
            {
                // The auth URL still points at the working token service, so only the post itself
                // fails, and it is repeated until eleven requests have been made.
                var unavailable = new PostRequest(busy.Url, ClientId, Secret, web.RamAuthUrl, null).PostRAM<Client>(new Client { Name = "Bau Schmidt", IsPostMode = true });
                Assert.Equal("Service Unavailable", unavailable.aPIInformation.detail);
                Assert.Equal(11, busy.Requests);
            }
        }

        [Fact]
        public void CreatesChangesAndDeletesAClient()
        {
            var created = (Client)Post().PostRAM<Client>(new Client { Name = "Abbruch Meier GmbH", City = "Gütersloh", IsPostMode = true }).ResponseObject;
            // A non-empty Guid shows that the service assigned the id.
            Assert.NotEqual(Guid.Empty, created.Id);

            created.City = "Herford";
            // Patch sends the whole object, in which only City has changed.
            var changed = new PatchRequest(web.RamBaseUrl, ClientId, Secret, web.RamAuthUrl, null).Patch<Client>(created);

            Assert.Equal("Herford", ((Client)changed.ResponseObject).City);
            Assert.Equal("Herford", ((Client)Get().GetRAM<Client>(created.Id).ResponseObject).City);
            // DeteleRAM returns the deleted object, and after the delete a read of the same id
            // gives a null ResponseObject.
            Assert.NotNull(Delete().DeteleRAM<Client>(created.Id).ResponseObject);
            Assert.Null(Get().GetRAM<Client>(created.Id).ResponseObject);
        }
    }
}
