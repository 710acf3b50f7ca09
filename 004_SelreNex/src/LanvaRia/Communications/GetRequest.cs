/*
 * Reads data from the Rapidmail, Inxmail and SnapADDY APIs and from a RAM API through the
 * inherited RequestData call, and turns the JSON replies into typed response objects. Public
 * generic methods choose the provider from the requested response type and pass the call to a
 * provider-specific reader. Each reader creates a fresh response object, sends one or more
 * requests, fills lists through FillList or GetObjectList, and reports most failures as an
 * APIInformation on the result or as a null return. Rapidmail readers page through results by
 * comparing the reply's page with its page_count, using the shared instance field morePages as
 * their loop flag. Inxmail readers follow the next href under _links and treat a 503 status as the
 * signal to send another request. RAM readers raise a page parameter until a page comes back
 * empty.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net;
using LanvaRia.Libraries;
using LanvaRia.Libraries.RapidMail;
using SelreNex.LanvaRia.Libraries;
using SelreNex.LanvaRia.Libraries.Inxmail.Entities;
using SelreNex.LanvaRia.Libraries.Inxmail.Lists;
using SelreNex.LanvaRia.Libraries.Inxmail.Mailings;
using SelreNex.LanvaRia.Libraries.Inxmail.Recipients;
using SelreNex.LanvaRia.Libraries.RAM.Entities;
using SelreNex.LanvaRia.Libraries.RapidMail;
using SelreNex.LanvaRia.Libraries.Raidmail;
using SelreNex.LanvaRia.Libraries.SnapADDY;
using SelreNex.Logger;
using CL_SnapAddy_Communicationsmodule.SnapAddy_Library;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace LanvaRia.Communications
{
    /// <summary>
    /// Adds a request limit and a paging flag to its base class. One instance can serve reads
    /// against any of the supported APIs, because each call names its API when it calls
    /// RequestData.
    /// </summary>
    public class GetRequest : Request
    {
        /// <summary>
        /// Upper bound used by CheckRequestcount. When the counter passed in reaches this value,
        /// the reader stops and reports status "429" instead of sending another request.
        /// Constructors that take no limit set it to 100.
        /// </summary>
        public int MaxRequests;

        /// <summary>
        /// Loop flag shared by the Rapidmail paging readers. Each of them sets it to true before
        /// its page loop and clears it when a reply's page equals its page_count, so the value left
        /// over from an earlier call has no meaning for the next one.
        /// </summary>
        bool morePages = true;


        /// <summary>
        /// User and password form with the default limit of 100 requests. The base URL is stored
        /// exactly as given, with no placeholder replacement.
        /// </summary>
        public GetRequest(string BaseURL, string User, string Password)
        {
            this.BaseURL = BaseURL;
            this.User = User;
            this.Password = Password;
            MaxRequests = 100;
        }
        /// <summary>
        /// Same as the user and password form, but the caller chooses the request limit that
        /// CheckRequestcount enforces.
        /// </summary>
        public GetRequest(string BaseURL, string User, string Password, int maxRequests)
        {
            this.BaseURL = BaseURL;
            this.User = User;
            this.Password = Password;
            MaxRequests = maxRequests;
        }

        /// <summary>
        /// Also stores a logger. Readers call it through logger?., so when no logger is set,
        /// exceptions are still turned into results but are not logged anywhere.
        /// </summary>
        public GetRequest(string BaseURL, string User, string Password, int maxRequests, IARXLogger logger)
        {
            this.BaseURL = BaseURL;
            this.User = User;
            this.Password = Password;
            MaxRequests = maxRequests;
            this.logger = logger;
        }
        public GetRequest(string BaseURL, string User, string Password, string customer)
        {
            this.BaseURL = BaseURL?.Replace("@customer", customer);
            this.User = User;
            this.Password = Password;
            MaxRequests = 100;
        }
        /// <summary>
        /// Placeholder replacement as in the customer form above, combined with a caller-chosen
        /// request limit.
        /// </summary>
        public GetRequest(string BaseURL, string User, string Password, string customer, int maxRequests)
        {
            this.BaseURL = BaseURL?.Replace("@customer", customer);
            this.User = User;
            this.Password = Password;
            MaxRequests = maxRequests;
        }

        /// <summary>
        /// Placeholder replacement, caller-chosen request limit and a logger, all in one
        /// constructor.
        /// </summary>
        public GetRequest(string BaseURL, string User, string Password, string customer, int maxRequests, IARXLogger logger)
        {
            this.BaseURL = BaseURL?.Replace("@customer", customer);
            this.User = User;
            this.Password = Password;
            MaxRequests = maxRequests;
            this.logger = logger;
        }

        /// <summary>
        /// Stores an API key in place of user and password, with the default limit of 100 requests
        /// and the base URL taken as given.
        /// </summary>
        public GetRequest(string BaseURL, string APIKey)
        {
            this.BaseURL = BaseURL;
            this.APIKey = APIKey;
            MaxRequests = 100;
        }
        /// <summary>
        /// API key form with a logger. The request limit stays at the default of 100.
        /// </summary>
        public GetRequest(string BaseURL, string APIKey, IARXLogger logger)
        {
            this.BaseURL = BaseURL;
            this.APIKey = APIKey;
            MaxRequests = 100;
            this.logger = logger;
        }

        /// <summary>
        /// API key form with a caller-chosen request limit and no logger.
        /// </summary>
        public GetRequest(string BaseURL, string APIKey, int maxRequests)
        {
            this.BaseURL = BaseURL;
            this.APIKey = APIKey;
            MaxRequests = maxRequests;
        }

        /// <summary>
        /// User and password form that also stores a separate authentication URL in AuthBaseURL,
        /// next to the base URL used for data requests.
        /// </summary>
        public GetRequest(string BaseURL, string User, string Password, int maxRequests, string authUrl, IARXLogger logger)
        {
            this.BaseURL = BaseURL;
            this.User = User;
            this.Password = Password;
            MaxRequests = maxRequests;
            AuthBaseURL = authUrl;
            this.logger = logger;
        }

        /// <summary>
        /// Hole Informationen der Recipient Attributes
        /// </summary>
        public T GetRecipientAttributes<T>() where T : class
        {
            // Only the Inxmail response type is served here. Any other T throws
            // NotImplementedException before a request is sent. The as-cast matches because the
            // reader returns exactly that type.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetRecipientAttributtes() as T;
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Hole alle Mailings oder wenn eine id angegeben wird ein spezifisches Mailings.
        /// Wenn der parameter content auf true gesetzt wird, dann wird der Inhalt aus den Mailings extrahiert und per HTML in die API Response gelegt.
        /// </summary>
        public T GetMailings<T>(List<APIParameters> parameters = null, long? mailing_id = null, bool? content = null) where T : class
        {
            // For Rapidmail, the long id is narrowed to int. With no id, getAllMailings reads
            // every page of mailings; with an id, getMaillingById fetches that one mailing. The
            // parameters and content arguments are not used on this path.
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                int? id = (int?)mailing_id;
                return (id == null ? getAllMailings(id) : getMaillingById(id.Value)) as T;
            }
            // Inxmail receives the long id, the filter parameters and the content flag unchanged.
            // When content is true, the reader also fetches each mailing's rendered content.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetMailings(parameters, mailing_id, content) as T;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Holt die Mailingstatistiken einzeln oder die aller Mailings.
        /// </summary>
        public T GetMailingStats<T>(object mailings) where T : class
        {
            // The argument is typed object so that one signature serves both providers. It is cast
            // with as to the provider's mailing type, so an object of the wrong type reaches the
            // reader as null.
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                return getMailingStats(mailings as Mailings) as T;
            }
            // Uses the fully qualified Inxmail mailing type, which keeps this cast apart from the
            // Rapidmail Mailings type imported in the same scope.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetMailingStats(mailings as SelreNex.LanvaRia.Libraries.Inxmail.Mailings.InxmailMailings) as T;
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Holt alle Empfänger für Mailings.
        /// </summary>
        public T GetAllRecipients<T>(object mailings) where T : class
        {
            // The static type of the cast selects the Mailings overload of GetALLRecipients. That
            // overload reads the activity pages of one mailing, not the recipient list filtered by
            // modification date.
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                return (GetALLRecipients(mailings as Mailings)) as T;
            }
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                // For Inxmail, the argument is cast to InxmailMailings before it is handed on. A
                // mismatched object arrives as null.
                return InxmailGetAllRecipients(mailings as SelreNex.LanvaRia.Libraries.Inxmail.Mailings.InxmailMailings) as T;
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Casts both arguments with as to the provider's recipient and mailing types and passes
        /// them on. An argument of another type arrives at the reader as null.
        /// </summary>
        public T GetRecipientMailingStats<T>(object recipient, object mailings) where T : class
        {
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                return GetRecipientMailingStats(recipient as RecipientReceive, mailings as Mailings) as T;
            }
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetRecipientMailingStats(recipient as InxmailRecipientReceive, mailings as InxmailMailings) as T;
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Holt Recipietns 
        /// Wenn ein id (recipient_id) angegeben wird holt er sich nur diesen einen recipient 
        /// </summary>

        public T GetRecipients<T>(List<APIParameters> Parameter = null, long? recipient_id = null) where T : class
        {
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                // For Rapidmail, the id goes through Convert.ToInt32, which throws
                // OverflowException for values outside the int range.
                return (getRecipient(Parameter, Convert.ToInt32(recipient_id))) as T;
            }
            else if (typeof(T) == typeof(InxmailAPIResponse))
            {
                // Inxmail keeps the long id. With no id, the reader pages through all recipients
                // using the given parameters.
                return InxmailGetRecipients(Parameter, recipient_id) as T;
            }
            throw new NotImplementedException();
        }

        public T GetRecipientslists<T>(List<APIParameters> parameters = null, long? list_id = null) where T : class
        {
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                // The Rapidmail branch reads every recipient list. The parameters and list_id
                // arguments are not passed on to it.
                return (getRecipientslists()) as T;
            }
            else if (typeof(T) == typeof(InxmailAPIResponse))
            {
                // Inxmail either reads one list when list_id is set, or pages through all lists
                // using the given parameters.
                return InxmailGetRecipientslists(parameters, list_id) as T;
            }
            throw new NotImplementedException();
        }

        public T GetSubscriptions<T>(List<APIParameters> parameters = null) where T : class
        {
            // Inxmail only. Subscription events are read page by page, and the given parameters
            // are sent with every page request.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetSubscriptions(parameters) as T;
            }
            throw new NotImplementedException();
        }

        public T GetClicks<T>(List<APIParameters> parameters = null, long? sending_id = null) where T : class
        {
            // Inxmail only. A sending_id is appended as a path segment to the clicks endpoint.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetClicks(parameters, sending_id) as T;
            }
            throw new NotImplementedException();
        }

        public T GetBounces<T>(List<APIParameters> parameters = null, long? bounce_id = null) where T : class
        {
            // Inxmail only. A bounce_id selects a single bounce, which the reader recognises by
            // the missing collection key in the body.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetBounces(parameters, bounce_id) as T;
            }
            throw new NotImplementedException();
        }

        public T GetOpens<T>(List<APIParameters> parameters = null, long? open_id = null) where T : class
        {
            // Inxmail only. Opens are read as WebBeaconHits, either one by open_id or page by
            // page.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetOpens(parameters, open_id) as T;
            }
            throw new NotImplementedException();
        }
        public T GetUnsubscriptions<T>(List<APIParameters> parameters = null, long? unsubscribe_id = null) where T : class
        {
            // Inxmail only. While the reader follows next links, it can remove a listId entry from
            // the parameters list the caller passed in.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetUnsubscriptions(parameters, unsubscribe_id) as T;
            }
            throw new NotImplementedException();
        }

        public T GetSendingProtocol<T>(List<APIParameters> parameters = null, long? sending_id = null) where T : class
        {
            // Inxmail only. A null sending_id makes the reader return an empty APIInformation
            // without sending a request.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetSendingProtocol(parameters, sending_id) as T;
            }
            throw new NotImplementedException();
        }

        public T GetSendings<T>(List<APIParameters> parameters = null, long? sending_id = null) where T : class
        {
            // Inxmail only. With no sending_id, every page of sendings is collected into one list.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetSendings(parameters, sending_id) as T;
            }
            throw new NotImplementedException();
        }

        public T GetMailingLinks<T>(List<APIParameters> parameters = null, long? mailing_id = null) where T : class
        {
            // Inxmail only. The links of one mailing are read in a single request, without
            // following next links.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetMailingLinks(parameters, mailing_id) as T;
            }
            throw new NotImplementedException();
        }
        public T GetImportStatus<T>(long? import_Id) where T : class
        {
            // Checks Inxmail first, then Rapidmail. Both import readers return null on a 400, 401
            // or 403 reply, and that null is passed through to the caller.
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailGetImportStatus(import_Id) as T;
            }
            else if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                return RapidMailGetImportStatus(import_Id) as T;
            }
            throw new NotImplementedException();
        }
        #region RAPIDMAIL



        /// <summary>
        /// alle vorhandenen Mailings einlesen
        /// </summary>
        public RapidMailAPIResponse getAllMailings(int? id = null)
        {
            // A single parameter entry holds the page counter. The paging code raises
            // parameters[0].page after each page, so the entry must stay at index 0.
            List<APIParameters> parameters = new List<APIParameters>()
            {
                new RapidMailParameters(1)
            };

            RapidMailAPIResponse final = new RapidMailAPIResponse();
            List<Mailings> mailings = new List<Mailings>();
            // Declared outside the try so that the catch can read the last parsed page as error
            // info.
            JObject response = null;
            string content = "";
            IRestResponse restResponse = null;

            try
            {
                /*REQUEST*/

                do
                {
                    // Reset here because morePages is instance state that an earlier paging call
                    // may have left false.
                    morePages = true;
                    while (morePages)
                    {
                        restResponse = RequestData(Endpoints.mailings, API.Rapidmail, Type.Mailings, parameters);
                        // A status of 0 means no HTTP reply arrived at all. The reader stops and
                        // reports this through SetNoConnection, without reading a body.
                        if (restResponse.StatusCode == 0)
                        {
                            final.aPIInformation = SetNoConnection();
                            return final;
                        }
                        if (restResponse.StatusCode == HttpStatusCode.OK)
                            content = restResponse.Content;

                        else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                        {
                            // Inside while(morePages) this retries the same page, because the page
                            // counter has not moved yet.
                            continue;
                        }
                        else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // Authentication failures return null instead of a response object, so
                            // callers must be ready for a null result.
                            return null;
                        }
                        else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                        {
                            return null;
                        }
                        else
                        {
                            // Any other status has its body read as error info. If that body is
                            // not JSON, JObject.Parse throws and the catch builds the result
                            // instead.
                            final.aPIInformation = JObject.Parse(restResponse.Content).ToObject<APIInformation>();
                            return final;
                        }

                        // Reached only after a 200 reply, because every other branch either
                        // returns or repeats the loop. This means content always holds the current
                        // page's body here.
                        response = JObject.Parse(content);
                        IList<JToken> toks = new List<JToken>();
                        // Items sit under _embedded, in the property named by Endpoints.mailings.
                        // If that path is missing, the indexer gives null, the call throws, and
                        // the catch returns the error info.
                        foreach (JToken jToken in response["_embedded"][Endpoints.mailings].Children())
                        {
                            toks.Add(jToken);
                        }

                        // FillList leaves out items that fail to deserialize and logs each one, so
                        // the mailing count can be lower than the number of items in the reply.
                        mailings.AddRange(FillList<Mailings>(toks));

                        // The loop ends when the reply's page equals page_count. For example, with
                        // page_count 3, the replies for pages 1 and 2 keep it going and the reply
                        // for page 3 clears morePages. The counter is still raised once more after
                        // that, but it is not used again.
                        int pageNr = (int)response["page"];
                        int pageCnt = (int)response["page_count"];
                        if (pageNr == pageCnt)
                        {
                            morePages = false;
                        }

                        parameters[0].page++;
                    }
                    // MailingsList is set only after the page loop finishes. On an early return it
                    // stays unset, and any mailings gathered so far are dropped.
                    final.MailingsList = mailings;
                }
                while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                // The outer do-while ends once the last status is not 503. After a completed page
                // loop, that status is 200.
                return final;
            }
            catch
            {
                /*EXCEPTION*/
                final.aPIInformation = response?.ToObject<APIInformation>() ?? new APIInformation();
                // By this point, aPIInformation holds the last parsed page read as error info, or
                // a new empty instance when nothing was parsed. Mailings gathered before the
                // exception are not put on the result.
                return final;
                /*EXCEPTION*/
            }
           
        }

        /// <summary>
        /// spezifisches Mailing einlesen
        /// </summary>
        public RapidMailAPIResponse getMaillingById(int mailingID)
        {

            RapidMailAPIResponse final = new RapidMailAPIResponse();

            IRestResponse restResponse = null;
            // The request is repeated while the reply is 503. Each pass sends the same path: the
            // mailings endpoint followed by the id.
            do
            {
                /*REQUEST*/
                restResponse = RequestData($"{Endpoints.mailings}/{mailingID}", API.Rapidmail, Type.Mailings);
                // Status 0 means no reply arrived. break leaves the do-while because the condition
                // checks for 503, and the result then carries the no-connection info.
                if (restResponse.StatusCode == 0)
                {
                    final.aPIInformation = SetNoConnection();
                    break;
                }
                // The body is parsed before the status is checked. As a result, a 503 whose body
                // is not JSON ends the retries, with the body text stored as detail.
                JObject response = ParseBody(restResponse, final);
                if (response == null)
                {
                    break;
                }
                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    /*ANSWERS*/
                    try
                    {
                        // Deserializing is guarded, so a body that does not fit Mailings leaves
                        // the property null instead of throwing.
                        final.Mailings = response.ToObject<Mailings>();
                    }
                    catch {/*EXCEPTION*/}
                    // A 200 reply that produced no Mailings is read again as APIInformation, so
                    // the caller still gets whatever the body says.
                    if (final.Mailings == null)
                        final.aPIInformation = response.ToObject<APIInformation>();
                }
                else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    // continue jumps to the do-while condition, which still sees 503, so the same
                    // mailing is requested again.
                    continue;
                }
                else
                {
                    // Any status other than 200 or 503 has its JSON body stored as error info. The
                    // loop then ends because the status is not 503.
                    final.aPIInformation = response.ToObject<APIInformation>();
                }
                /*ANSWERS*/
            }
            while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);
            // Exactly one of Mailings or aPIInformation is normally set. Exceptions from
            // RequestData or ToObject outside the guarded call are not caught here.
            return final;
            /*REQUEST*/
        }

        /// <summary>
        /// Statistiken zu einem Mailing rausholen
        /// </summary>
        public RapidMailAPIResponse getMailingStats(Mailings mailings)
        {
            // No retry loop here: one request is made for the stats path under the mailing's id.
            RapidMailAPIResponse final = new RapidMailAPIResponse();

            /*REQUEST*/
            IRestResponse restResponse = RequestData($"{Endpoints.mailings}/{mailings.id}/stats", API.Rapidmail, Type.Mailings);
            if (restResponse == null)
            {
                Console.WriteLine("response is NULL");
            }
            // When no reply arrives, the passed mailing is left unchanged and only the
            // no-connection info is returned.
            if (restResponse.StatusCode == 0)
            {
                final.aPIInformation = SetNoConnection();
                return final;
            }
            JObject response = ParseBody(restResponse, final);
            if (response == null)
            {
                // The error page's text comes next to the mailing with empty statistics, as for
                // any error status.
                mailings.statistics = new MailingStatistics();
                final.Mailings = mailings;
                return final;
            }

            /*ANSWERS*/
            if (restResponse.StatusCode == HttpStatusCode.OK)
            {
                // On a 200 reply, the statistics are written into the Mailings object the caller
                // passed in, so the caller's own instance changes too.
                try
                {
                    // If deserializing throws, final.Mailings stays unset and no error info is
                    // stored.
                    mailings.statistics = response.ToObject<MailingStatistics>();
                    final.Mailings = mailings;
                }
                catch { /*EXCEPTION*/ }
            }

            /*ANSWERS*/
            else
            {

                // For a non-200 reply, the error info is stored and the mailing gets a fresh
                // statistics object. The mailing is still returned, so callers can keep processing
                // it.
                final.aPIInformation = response.ToObject<APIInformation>();
                mailings.statistics = new MailingStatistics();
                final.Mailings = mailings;

            }
            /*ANSWERS*/
            /*REQUEST*/

            return final;
        }

        /// <summary>
        /// holt alle empfänger die seit einem bestimmten zeitpunkt geändert wurden
        /// </summary>
        public RapidMailAPIResponse GetALLRecipients(List<APIParameters> parameters, DateTime? modifiedSince)
        {
            // Reads every recipient page and, when modifiedSince is set, keeps only recipients
            // updated after that point. The caller's parameters list must exist, and its first
            // entry carries the page number.
            RapidMailAPIResponse final = new RapidMailAPIResponse();
            try
            {


                IRestResponse restResponse = null;
                do
                {
                    // The flag is instance state, so it is reset before each page loop.
                    morePages = true;
                    // The page goes back to 1 on every pass of the outer loop. This write changes
                    // the caller's first parameter, which afterwards holds the page after the last
                    // one read.
                    parameters[0].page = 1;
                    while (morePages)
                    {
                        /*REQUEST*/
                        restResponse = RequestData(Endpoints.recipients, API.Rapidmail, Type.Recipients, parameters);
                        if (restResponse == null)
                        {
                            Console.WriteLine("response is NULL");
                        }
                        // break leaves only the page loop. The do-while then sees status 0, which
                        // is not 503, and the no-connection info is returned.
                        if (restResponse.StatusCode == 0)
                        {
                            final.aPIInformation = SetNoConnection();
                            break;
                        }
                        // Parsing comes before the status check. A reply that is not JSON throws,
                        // and the catch returns the recipients gathered so far without any error
                        // info.
                        JObject response = JObject.Parse(restResponse.Content);
                        /*ANSWERS*/
                        if (restResponse.StatusCode == HttpStatusCode.OK)
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"][Endpoints.recipients].Children())
                            {
                                toks.Add(jToken);
                            }

                            foreach (JToken jToken in toks)
                            {
                                try
                                {
                                    RecipientReceive receive = jToken.ToObject<RecipientReceive>();
                                    // The date filter uses a strict comparison: a recipient whose
                                    // updated value equals modifiedSince is skipped. With no date
                                    // given, every recipient that deserializes is kept.
                                    if (modifiedSince != null)
                                    {
                                        if (!(receive.updated > modifiedSince))
                                        {
                                            continue;
                                        }
                                    }
                                    // Recipients are added one by one. A token that fails to
                                    // deserialize is skipped silently by the empty catch.
                                    final.recipientReceives.Add(receive);
                                }
                                catch {/*EXCEPTION*/}
                            }

                            // Paging stops when page equals page_count. Each reply must carry both
                            // values, or the int cast throws into the outer catch.
                            int pageNr = (int)response["page"];
                            int pageCnt = (int)response["page_count"];
                            if (pageNr == pageCnt)
                            {
                                morePages = false;
                            }
                            // Advanced after every page, including the last one. That extra
                            // increment is the value the caller's parameter keeps.
                            parameters[0].page++;
                        }
                        else
                        {
                            // A non-200 reply returns at once with the error info, dropping no
                            // recipients already added to the result.
                            final.aPIInformation = response.ToObject<APIInformation>();
                            return final;
                        }
                        /*ANSWERS*/
                    }
                }
                while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                // The do-while condition sees the last real status, so a finished page loop ends
                // here with every collected recipient.
                return final;
                /*REQUEST*/


            }
            catch
            {
                // Any exception returns the result as built so far, without error info and without
                // logging.
                return final;
            }
        }

        /// <summary>
        /// hollt alle Empfänger für ein ganz bestimmtes Mailing
        /// </summary>
        public RapidMailAPIResponse GetALLRecipients(Mailings mailings)
        {
            RapidMailAPIResponse final = new RapidMailAPIResponse();
            // A fresh parameter list means paging starts from the value given to the
            // RapidMailParameters constructor on every call.
            List<APIParameters> parameters = new List<APIParameters>()
            {
                new RapidMailParameters(1)
            };
            IRestResponse restResponse = null;
            try
            {
                do
                {
                    morePages = true;
                    while (morePages)
                    {
                        /*REQUEST*/
                        restResponse = RequestData($"{Endpoints.mailings}/{mailings.id}/stats/activity", API.Rapidmail, Type.Recipients, parameters);
                        if (restResponse == null)
                        {
                            Console.WriteLine("response is NULL");
                        }
                        // No reply: break leaves the page loop, and the do-while condition, seeing
                        // status 0, ends the method with the no-connection info.
                        if (restResponse.StatusCode == 0)
                        {
                            final.aPIInformation = SetNoConnection();
                            break;
                        }
                        // On 503 the page counter has not moved yet, so continue sends the same
                        // page request again.
                        if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                        {
                            continue;
                        }
                        /*ANSWERS*/
                        else if (restResponse.StatusCode == HttpStatusCode.OK)
                        {
                            // Parsing happens only on 200 here. Other statuses are parsed
                            // separately as error info.
                            JObject response = JObject.Parse(restResponse.Content);
                            IList<JToken> toks = new List<JToken>();
                            // The activity entries sit under _embedded, in the property named by
                            // RapidmailEndpoints.mailingrecipient, and are read as RecipientStats.
                            foreach (JToken jToken in response["_embedded"][RapidmailEndpoints.mailingrecipient].Children())
                            {
                                toks.Add(jToken);
                            }

                            foreach (JToken jToken in toks)
                            {
                                try
                                {
                                    // Unlike FillList, a failing entry is dropped here without any
                                    // log message.
                                    RecipientStats receive = jToken.ToObject<RecipientStats>();
                                    final.recipientStats.Add(receive);
                                }
                                catch {/*EXCEPTION*/}
                            }

                            // The same page and page_count test as the other Rapidmail readers.
                            // For example, page_count 2 stops after the reply for page 2.
                            int pageNr = (int)response["page"];
                            int pageCnt = (int)response["page_count"];
                            if (pageNr == pageCnt)
                            {
                                morePages = false;
                            }
                            parameters[0].page++;

                        }
                        else
                        {
                            // Any status other than 0, 200 or 503 has its JSON body stored as
                            // error info. Entries already gathered stay on the result.
                            JObject response = JObject.Parse(restResponse.Content);
                            final.aPIInformation = response.ToObject<APIInformation>();
                            return final;
                        }
                        /*ANSWERS*/
                    }
                }
                while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                return final;
                /*REQUEST*/

            }
            catch
            {
                return final;
            }
        }

        public RapidMailAPIResponse GetRecipientMailingStats(RecipientReceive recipient, Mailings mailings)
        {
            RapidMailAPIResponse final = new RapidMailAPIResponse();
            return final;
        }

        /// <summary>
        /// holt einen bestimmten reipient (Empfänger) anhand von seiner ID
        /// </summary>
        public RapidMailAPIResponse getRecipient(List<APIParameters> Parameter, int recipient_id)
        {
            // One request, with no retry on 503. A 503 reply is handled like any other non-200
            // status.
            RapidMailAPIResponse final = new RapidMailAPIResponse();

            // With a connection, the body is read whatever the status is. On 200 it is read as a
            // recipient, and otherwise as error info.
            IRestResponse rapidResponse = RequestData($"{Endpoints.recipients}/{recipient_id}", API.Rapidmail, Type.Recipients, Parameter);
            if (rapidResponse.StatusCode == 0)
            {
                final.aPIInformation = SetNoConnection();
                return final;
            }
            // A body that is not JSON stops here, with its text already stored as detail by
            // ParseBody.
            JObject response = ParseBody(rapidResponse, final);
            if (response == null)
            {
                return final;
            }

            try
            {
                // Only a 200 reply is deserialized as a recipient. Any other status, or a
                // deserializing failure, leaves recipientReceive null.
                final.recipientReceive = rapidResponse.StatusCode == HttpStatusCode.OK ? response.ToObject<RecipientReceive>() : null;
            }
            catch { /*EXCEPTION*/}
            // A null recipient makes the same body be read as error info, so a 404 carries the
            // API's message back.
            if (final.recipientReceive == null)
                final.aPIInformation = response.ToObject<APIInformation>();

            return final;
        }

        /// <summary>
        /// holt alle Recipientlists (alle Verteilerlisten)
        /// </summary>
        public RapidMailAPIResponse getRecipientslists()
        {
            RapidMailAPIResponse final = new RapidMailAPIResponse();
            // One parameter object is placed into a new list on every request, so its page++
            // carries over from one request to the next.
            RapidMailParameters parameters = new RapidMailParameters(1);
            List<RecipientListReceive> receives = new List<RecipientListReceive>();
            IRestResponse response = null;
            try
            {
                do
                {
                    // Reset because morePages may still be false from an earlier Rapidmail paging
                    // call on this instance.
                    morePages = true;
                    while (morePages)
                    {
                        /*REQUEST*/
                        response = RequestData(RapidmailEndpoints.recipientlists, API.Rapidmail, Type.RecipientLists, new List<APIParameters> { parameters });

                        if (response == null)
                        {
                            Console.WriteLine("response is NULL");
                        }
                        if (response.StatusCode == 0)
                        {
                            final.aPIInformation = SetNoConnection();
                            return final;
                        }
                        // Parsed before the status is checked. A body that is not JSON throws, and
                        // the catch returns the lists gathered so far.
                        JObject content = JObject.Parse(response.Content);
                        /*ANSWERS*/
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            IList<JToken> toks = new List<JToken>();
                            // Lists are read from _embedded.recipientlists. The property name is a
                            // literal here, not an endpoint constant.
                            foreach (JToken jToken in content["_embedded"]["recipientlists"].Children())
                            {
                                toks.Add(jToken);
                            }

                            // receives holds only the current page. It is appended to the result
                            // below, after the paging values are updated.
                            receives = FillList<RecipientListReceive>(toks);
                            int pageNr = (int)content["page"];
                            int pageCnt = (int)content["page_count"];
                            if (pageNr == pageCnt)
                            {
                                morePages = false;
                            }
                            parameters.page++;
                        }
                        else
                        {
                            // Any reply other than 200, including 503, ends with an empty list and
                            // leaves aPIInformation unset.
                            final.recipientListReceives = new List<RecipientListReceive>();
                            return final;
                        }

                        // Appending after each page keeps earlier pages, because receives is
                        // replaced with every new page.
                        final.recipientListReceives.AddRange(receives);

                        /*ANSWERS*/
                    }
                }
                while (response.StatusCode == HttpStatusCode.ServiceUnavailable);
                // Reached once the last page is read. At that point the status is 200, so the
                // do-while does not repeat.
                return final;
                /*REQUEST*/
            }
            catch
            {
                // Exceptions return the partly filled result without logging and without error
                // info.
                return final;
            }
        }
        /// <summary>
        /// holt Informationen zum Status eines Imports
        /// </summary>
        public RapidMailAPIResponse RapidMailGetImportStatus(long? import_Id)
        {
            RapidMailAPIResponse final = new RapidMailAPIResponse();
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    // CheckRequestcount returns null while the count is below MaxRequests.
                    // Otherwise it returns status 429 info, which ends the reader with that info
                    // as the result.
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }

                    restResponse = RequestData($"{RapidmailEndpoints.job}/{import_Id}", API.Rapidmail, Type.Jobs);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }

                    // On 200 the import state is read from the body. The do-while then sees 200
                    // and stops after this single request.
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        JObject response = JObject.Parse(restResponse.Content);
                        final.importResponse = response.ToObject<SelreNex.LanvaRia.Libraries.Raidmail.ImportResponse>();
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        // continue moves to the do-while condition, which sees 503 and asks for
                        // the same job again.
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized ||
                         restResponse.StatusCode == HttpStatusCode.Forbidden ||
                         restResponse.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // 400, 401 and 403 return null rather than a response object.
                        // GetImportStatus passes that null on to its caller.
                        return null;
                    }
                    else
                    {
                        // Other statuses have their JSON body read as error info. A body that is
                        // not JSON throws into the catch below.
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                return final;
            }


            catch (Exception ex)
            {
                // The exception is logged when a logger is set and replaced by an empty
                // APIInformation, so the caller still receives a response object.
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }
        #endregion


        #region INXMAIL
        /// <summary>
        /// Returns object rather than InxmailAPIResponse. GetImportStatus casts it back with as,
        /// and on 400, 401 or 403 the value is null.
        /// </summary>
        object InxmailGetImportStatus(long? import_Id)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            try
            {
                // The counter is passed to CheckRequestcount at the start of each pass of the
                // retry loop.
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }

                    // The import id becomes the last path segment under
                    // InxmailEndpoints.importStatus. No filter parameters are sent.
                    restResponse = RequestData($"{InxmailEndpoints.importStatus}/{import_Id}", API.Inxmail, Type.importStatus);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        JObject response = JObject.Parse(restResponse.Content);
                        final.ImportResponse = response.ToObject<InxmailImportResponse>();
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized ||
                             restResponse.StatusCode == HttpStatusCode.Forbidden ||
                             restResponse.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // Client-side errors, 400 through 403 as listed here, return null and
                        // carry no error info.
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);
                return final;
            }


            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }

        /// <summary>
        /// One request for the links of one mailing. The loop repeats only on a real 503, not for
        /// paging.
        /// </summary>
        InxmailAPIResponse InxmailGetMailingLinks(List<APIParameters> parameters, long? mailing_id)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            List<InxmailMailingLinks> links = new List<InxmailMailingLinks>();
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }

                    // The path is a literal with a leading slash, with mailing_id placed between
                    // the mailings and links segments.
                    restResponse = RequestData($"/mailings/{mailing_id}/links", API.Inxmail, Type.MailingLinks, parameters);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        // The raw body text is searched for the key inx:links. If found, the reply
                        // is a collection and each embedded item becomes a link; otherwise the
                        // whole body is read as one link.
                        if (content.Contains("inx:links"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"]["inx:links"].Children())
                            {
                                toks.Add(jToken);
                            }
                            links = FillList<InxmailMailingLinks>(toks);
                            final.MailingLinks = links;
                        }
                        else
                        {
                            // A body without the collection key is taken as a single link. The
                            // do-while then ends, because the status is 200.
                            final.MailingLink = response.ToObject<InxmailMailingLinks>();
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);
                // Returns either MailingLinks or MailingLink, depending on which shape the body
                // had.
                return final;
            }


            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }

        /// <summary>
        /// With sending_id one sending is read; without it, every page is read by following next
        /// links.
        /// </summary>
        InxmailAPIResponse InxmailGetSendings(List<APIParameters> parameters = null, long? sending_id = null)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            List<Sendings> sendings = new List<Sendings>();
            string nextUrl = null;
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                string endpoint;
                // The base endpoint is chosen once before the loop. After that, only a next link
                // can replace it.
                if (sending_id!= null)
                {
                    endpoint = $"{InxmailEndpoints.sendings}/{sending_id}";
                }
                else
                {
                    endpoint = InxmailEndpoints.sendings;
                }
                do
                {
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    // Once a next link is known it replaces the endpoint, and the same parameters
                    // are sent with it again.
                    if (!string.IsNullOrEmpty(nextUrl))
                    {
                        endpoint = nextUrl;
                    }

                    restResponse = RequestData(endpoint, API.Inxmail, Type.Sendings, parameters);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        // The collection key in the raw text separates a page of sendings from a
                        // single sending body.
                        if (content.Contains("inx:sendings"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"]["inx:sendings"].Children())
                            {
                                toks.Add(jToken);
                            }
                            sendings = FillList<Sendings>(toks);

                            final.Sendings.AddRange(sendings);

                            // _links must be present on a collection page. Otherwise the indexer
                            // gives null, and ToObject throws into the catch.
                            var links = response["_links"].ToObject<Links>();

                            if (links.Next != null)
                            {
                                // The next href becomes the endpoint of the following pass.
                                // Rewriting the status to 503 keeps the do-while running so that
                                // pass happens.
                                nextUrl = links.Next.Href;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        else
                        {
                            // A single sending is stored and break leaves the loop, so no paging
                            // or status rewrite takes place.
                            final.Sending = response.ToObject<Sendings>();
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        // A real 503 falls through to the loop condition, and the same endpoint,
                        // or next link, is requested again.
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                // With no next link the status stays 200 and the loop ends here, with every page's
                // sendings in the result.
                return final;
            }


            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }

        InxmailAPIResponse InxmailGetSendingProtocol(List<APIParameters> parameters, long? sending_id)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            List<SendingProtocol> protocols = new List<SendingProtocol>();
            string nextUrl = null;
            // Without a sending id there is no protocol path to build, so an empty APIInformation
            // is returned without any request.
            if (sending_id == null)
            {
                final.aPIInformation = new APIInformation();
                return final;
            }
            try
            {

                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }

                    // Rebuilt on every pass from a literal path without a leading slash, then
                    // replaced by the next link when one is known.
                    var endpoint = $"sendings/{sending_id}/protocol";
                    if (!string.IsNullOrEmpty(nextUrl))
                    {
                        endpoint = nextUrl;
                    }

                    restResponse = RequestData(endpoint, API.Inxmail, Type.SendingProtocol, parameters);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        // Collection pages carry the key inx:protocol-entries. Their entries are
                        // added to SendingProtocols, and next links are followed.
                        if (content.Contains("inx:protocol-entries"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"]["inx:protocol-entries"].Children())
                            {
                                toks.Add(jToken);
                            }
                            protocols = FillList<SendingProtocol>(toks);

                            final.SendingProtocols.AddRange(protocols);

                            var links = response["_links"].ToObject<Links>();

                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        else
                        {
                            // A body without that key is stored as one protocol entry, and the
                            // loop ends at once.
                            final.SendingProtocol = response.ToObject<SendingProtocol>();
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                return final;
            }


            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }

        InxmailAPIResponse InxmailGetUnsubscriptions(List<APIParameters> parameters, long? unsubscribe_id)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            List<InxmailUnsubsciptions> unsubsciptions = new List<InxmailUnsubsciptions>();
            string nextUrl = null;
            try
            {
                string endpoint;
                // An unsubscribe_id selects one event. Without it, every page of events is read.
                if (unsubscribe_id!= null)
                {
                    endpoint = $"{InxmailEndpoints.unsubscriptions}/{unsubscribe_id}";
                }
                else
                {
                    endpoint = InxmailEndpoints.unsubscriptions;
                }
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    // Next links replace the endpoint on every pass after the first page.
                    if (!string.IsNullOrEmpty(nextUrl))
                    {
                        endpoint = nextUrl;
                        // While following a next link, the listId entry is removed from the
                        // parameters list. Because that list is the caller's own object, the
                        // caller sees the entry gone afterwards. When no listId exists,
                        // FirstOrDefault gives null and Remove finds nothing.
                        parameters?.Remove(parameters.FirstOrDefault(p => p.Name == "listId"));
                    }

                    restResponse = RequestData(endpoint, API.Inxmail, Type.Subscription, parameters);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        // Collection pages carry the key inx:unsubscription-events. Each one is
                        // added to Unsubsciptions before its next link is checked.
                        if (content.Contains("inx:unsubscription-events"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"]["inx:unsubscription-events"].Children())
                            {
                                toks.Add(jToken);
                            }
                            unsubsciptions = FillList<InxmailUnsubsciptions>(toks);

                            final.Unsubsciptions.AddRange(unsubsciptions);

                            // A next link rewrites the status to 503 so that the loop requests it.
                            // Without one, nextUrl is cleared and the real 200 ends the loop.
                            var links = response["_links"].ToObject<Links>();

                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        else
                        {
                            final.Unsubsciption = response.ToObject<InxmailUnsubsciptions>();
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                return final;
            }


            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }

        /// <summary>
        /// Reads every subscription event page by page. No id variant exists, so the single-item
        /// branch applies only when a body lacks the collection key.
        /// </summary>
        InxmailAPIResponse InxmailGetSubscriptions(List<APIParameters> parameters = null)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            List<InxmailSubscriptions> subscriptions = new List<InxmailSubscriptions>();
            string nextUrl = null;
            // Starts at the subscriptions endpoint and switches to each next link as pages arrive.
            string endpoint = InxmailEndpoints.subscriptions;
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    if (!string.IsNullOrEmpty(nextUrl))
                    {
                        endpoint = nextUrl;
                    }

                    // The given parameters are sent with every request, including requests to next
                    // links.
                    restResponse = RequestData(endpoint, API.Inxmail, Type.Subscription, parameters);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        // A page carrying inx:subscription-events is added to Subscriptions. Any
                        // other 200 body is read as one subscription.
                        if (content.Contains("inx:subscription-events"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"]["inx:subscription-events"].Children())
                            {
                                toks.Add(jToken);
                            }
                            subscriptions = FillList<InxmailSubscriptions>(toks);

                            final.Subscriptions.AddRange(subscriptions);

                            var links = response["_links"].ToObject<Links>();
                            
                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        else
                        {
                            // A single subscription ends the loop at once, without paging.
                            final.Subscription = response.ToObject<InxmailSubscriptions>();
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                return final;
            }


            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }

        /// <summary>
        /// Reads the recipient attribute definitions, following next links until none is left. No
        /// parameters are sent.
        /// </summary>
        InxmailAPIResponse InxmailGetRecipientAttributtes()
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            List<InxmailRecipientAttributesReceive> attributes = new List<InxmailRecipientAttributesReceive>();
            string nextUrl = null;
            string endpoint = InxmailEndpoints.attributes;
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    if (!string.IsNullOrEmpty(nextUrl))
                    {
                        endpoint = nextUrl;
                    }

                    // Only the endpoint, API and type are passed. Next links go through the same
                    // call with the link as endpoint.
                    restResponse = RequestData(endpoint, API.Inxmail, Type.RecipientAttributes);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        try
                        {
                            IList<JToken> toks = new List<JToken>();
                            // Each page is added, and a next link requests the following page. A
                            // parse failure ends the reading with no error info.
                            foreach (JToken jToken in response["_embedded"]["inx:attributes"].Children())
                            {
                                toks.Add(jToken);
                            }
                            attributes.AddRange(FillList<InxmailRecipientAttributesReceive>(toks));
                            // The same list object is assigned on every page, so Attributes grows
                            // as each page's items are added.
                            final.Attributes = attributes;

                            var links = response["_links"].ToObject<Links>();

                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                // The forced 503 makes the do-while request the next page.
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        catch { }


                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        // A real 503 repeats the request for the current endpoint, which is either
                        // the base path or the last next link.
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                return final;
            }

            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }

        /// <summary>
        /// Reads one mailing when Id is set, or every page of regular mailings otherwise. When
        /// content is true, the rendered content is also fetched for each mailing read.
        /// </summary>
        InxmailAPIResponse InxmailGetMailings(List<APIParameters> parameters, long? Id = null, bool? content = false)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            JObject response = null;
            string nextUrl = null;
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;

                do
                {
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    string endpoint;
                    // The endpoint is rebuilt on every pass, but once a next link exists it is not
                    // used any more.
                    if (Id!= null)
                    {
                        endpoint = $"{InxmailEndpoints.regularMailing}/{Id}";
                    }
                    else
                    {
                        endpoint = InxmailEndpoints.regularMailing;
                    }
                    // The first request carries the filter parameters. Next links go through the
                    // single-argument RequestData overload, which receives only the link.
                    if (string.IsNullOrEmpty(nextUrl))
                    {
                        restResponse = RequestData(endpoint, API.Inxmail, Type.Mailings, parameters);
                    }
                    else
                    {
                        restResponse = RequestData(nextUrl);
                    }
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {
                        var stringCont = restResponse.Content;
                        response = JObject.Parse(stringCont);
                        // The collection key is inx: followed by the regularMailing endpoint name,
                        // and its presence in the raw text marks a page of mailings.
                        if (stringCont.Contains($"inx:{InxmailEndpoints.regularMailing}"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"][$"inx:{InxmailEndpoints.regularMailing}"].Children())
                            {
                                toks.Add(jToken);
                            }
                            List<InxmailMailingsRegular> regulars = FillList<InxmailMailingsRegular>(toks);
                            // With content true, each mailing on the page is completed in place by
                            // the content reader. Its returned response is not used, so a failed
                            // content request leaves the remaining mailings of that page without
                            // content.
                            if (content == true)
                            {
                                InxmailGetMailingHTMLFile(regulars);
                            }
                            final.RegularMailings.AddRange(regulars);

                            var links = response["_links"].ToObject<Links>();

                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        else
                        {
                            // A body without the collection key is read as one regular mailing.
                            InxmailMailingsRegular regular = response.ToObject<InxmailMailingsRegular>();
                            if (content == true)
                            {
                                // For a single mailing with content true, the whole result is
                                // replaced by the content reader's response. That response carries
                                // the mailing as RegularMailing, or is null if the content request
                                // returned a status other than 200.
                                final = InxmailGetMailingHTMLFile(new List<InxmailMailingsRegular> { regular });
                            }
                            else
                            {
                                final.RegularMailing = regular;
                            }
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if(restResponse.StatusCode == HttpStatusCode.Unauthorized ||
                        restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        // 401 and 403 return null. A 400 goes to the next branch and is read as
                        // error info.
                        return null;
                    }
                        else
                    {
                        // The JSON body of any other status becomes the error info, and the result
                        // is returned without the mailings read so far being cleared.
                        final.aPIInformation = JObject.Parse(restResponse.Content).ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                return final;
            }

            catch (Exception ex)
            {
                logger?.Error(ex);
                // On an exception the last parsed body is read as error info, or an empty one
                // stands in when no body was parsed.
                final.aPIInformation = response == null ? new APIInformation() : JObject.Parse(response.ToString()).ToObject<APIInformation>();
                return final;
            }
        }

        InxmailAPIResponse InxmailGetMailingStats(InxmailMailings mailings)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();

            return final;
        }

        /// <summary>
        /// Reads one recipient when Id is set, or every page of recipients otherwise. The path uses
        /// the same Endpoints.recipients constant as the Rapidmail reader.
        /// </summary>
        InxmailAPIResponse InxmailGetRecipients( List<APIParameters>parameters = null, long? Id = null)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();

            // Marks that the next request should go to nextUrl instead of the endpoint. It is set
            // when a next link is found and cleared when none is left.
            bool nextRequestTriggered = false;
            string nextUrl = null;
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    string endpoint;
                    if (Id != null)
                    {
                        // Id becomes the last path segment under the recipients endpoint.
                        endpoint = $"{Endpoints.recipients}/{Id}";
                    }
                    else
                    {
                        endpoint = Endpoints.recipients;
                    }
                    // The first request sends the parameters. Later requests send only the next
                    // link, through the single-argument overload.
                    if (!nextRequestTriggered)
                    {
                        restResponse = RequestData(endpoint, API.Inxmail, Type.Recipients, parameters);
                    } 
                    else
                    {
                        restResponse = RequestData(nextUrl);
                    }
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        // The collection key is inx: followed by the recipients endpoint name. A
                        // single recipient body lacks it and is stored as Recipient.
                        if (content.Contains($"inx:{Endpoints.recipients}"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"][$"inx:{Endpoints.recipients}"].Children())
                            {
                                toks.Add(jToken);
                            }
                            List<InxmailRecipientReceive> recipients = FillList<InxmailRecipientReceive>(toks);
                            final.Recipients.AddRange(recipients);

                            var links = response["_links"].ToObject<Links>();
                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                // Setting the flag and rewriting the status to 503 together make
                                // the loop fetch the next link on its following pass.
                                nextRequestTriggered = true;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextRequestTriggered = false;
                        }
                        else
                        {
                            final.Recipient = response.ToObject<InxmailRecipientReceive>();
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized ||
                              restResponse.StatusCode == HttpStatusCode.Forbidden ||
                              restResponse.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // 400, 401 and 403 return null. Other error statuses are read as error
                        // info below.
                        return null;
                    }
                    else
                    {
                        final.aPIInformation = JObject.Parse(restResponse.Content).ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                return final;
            }

            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }

        InxmailAPIResponse InxmailGetAllRecipients(InxmailMailings mailings)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();

            return final;
        }

        InxmailAPIResponse InxmailGetRecipientMailingStats(InxmailRecipientReceive recipient, InxmailMailings mailings)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();

            return final;
        }
        
        /// <summary>
        /// Reads one recipient list when list_id is set, or every page of lists otherwise.
        /// </summary>
        InxmailAPIResponse InxmailGetRecipientslists( List<APIParameters> parameters, long? list_id = null)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();

            string nextUrl = null;
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    string endpoint;
                    // The endpoint is recomputed on each pass but is used only until a next link
                    // exists.
                    if (list_id != null)
                    {
                        endpoint = $"{InxmailEndpoints.inxmailists}/{list_id}";
                    }
                    else
                    {
                        endpoint = InxmailEndpoints.inxmailists;
                    }
                    // As in the mailing reader, next links go through the single-argument
                    // RequestData overload without parameters.
                    if (string.IsNullOrEmpty(nextUrl))
                    {
                        restResponse = RequestData(endpoint, API.Inxmail, Type.RecipientLists, parameters);
                    }
                    else
                    {
                        restResponse = RequestData(nextUrl);
                    }
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        // Pages carry the key inx: followed by the lists endpoint name, and their
                        // items are added to Lists.
                        if (content.Contains($"inx:{InxmailEndpoints.inxmailists}"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"][$"inx:{InxmailEndpoints.inxmailists}"].Children())
                            {
                                toks.Add(jToken);
                            }
                            List<InxmailLists> lists = FillList<InxmailLists>(toks);
                   
                            final.Lists.AddRange(lists);

                            var links = response["_links"].ToObject<Links>();

                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        else
                        {
                            // A body without that key is one list. break ends the loop without
                            // paging.
                            final.List = response.ToObject<InxmailLists>();
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        final.aPIInformation = JObject.Parse(restResponse.Content).ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

                return final;
            }

            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
        }

        /// <summary>
        /// Fetches each mailing's rendered content and stores it on that mailing object, so the
        /// caller's items are changed in place even when the returned response is discarded.
        /// </summary>
        InxmailAPIResponse InxmailGetMailingHTMLFile(List<InxmailMailingsRegular> mailings)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();

            try
            {
                // Mailings are handled in list order. A failure partway through leaves the earlier
                // ones with content and the later ones without.
                foreach (var regular in mailings)
                {
                    // The full href taken from the mailing's links is passed as the endpoint. Each
                    // mailing must therefore carry that link, or a NullReferenceException goes to
                    // the catch.
                    var restResponse = RequestData(regular.Links.RenderedContet.Href, API.Inxmail, Type.Mailings);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    string content;
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {
                        content = restResponse.Content;
                    }
                    else
                    {
                        // A reply other than 200 returns null at once, without error info.
                        // Mailings handled earlier already carry their content.
                        return null;
                    }
                    // The JSON body is read as MailingContent and attached to the mailing that was
                    // requested.
                    MailingContent mailingContent = JObject.Parse(content).ToObject<MailingContent>();
                    regular.Content = mailingContent;
                }
                
            }
            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }

            // One mailing goes to RegularMailing. Any other count, including zero, goes to
            // RegularMailings.
            if (mailings.Count == 1)
            {
                final.RegularMailing = mailings[0];
            }
            else
            {
                final.RegularMailings = mailings;
            }

            return final;
        }

        /// <summary>
        /// Reads one click entry when sending_id is set, or every page of clicks otherwise.
        /// </summary>
        InxmailAPIResponse InxmailGetClicks(List<APIParameters> parameters, long? sending_id = null)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            List<Clicks> clicks = new List<Clicks>();
            string nextUrl = null;
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {
                    
                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    string endpoint;
                    // The id is appended as the last path segment under the clicks endpoint.
                    if (sending_id!= null)
                    {
                        endpoint = $"{InxmailEndpoints.clicks}/{sending_id}";
                    }
                    else
                    {
                        endpoint = InxmailEndpoints.clicks;
                    }
                    // A known next link replaces the endpoint, and the same parameters are sent
                    // with it.
                    if (!string.IsNullOrEmpty(nextUrl))
                    {
                        endpoint = nextUrl;
                    }

                    restResponse = RequestData(endpoint, API.Inxmail, Type.Clicks, parameters);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        // Pages carry the key inx: followed by the clicks endpoint name. Their
                        // items are added to Clicks before the next link is checked.
                        if (content.Contains($"inx:{InxmailEndpoints.clicks}"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"][$"inx:{InxmailEndpoints.clicks}"].Children())
                            {
                                toks.Add(jToken);
                            }
                            clicks = FillList<Clicks>(toks);

                            final.Clicks.AddRange(clicks);

                            var links = response["_links"].ToObject<Links>();

                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        else
                        {
                            final.Click = response.ToObject<Clicks>();
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

            }

            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }

            // Reached after the loop ends on a status other than 503, which is 200 once the last
            // page or single click is stored.
            return final;
        }

        /// <summary>
        /// Reads one bounce when bounce_id is set, or every page of bounces otherwise.
        /// </summary>
        InxmailAPIResponse InxmailGetBounces(List<APIParameters> parameters, long? bounce_id = null)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            List<Bounces> bounces = new List<Bounces>();
            string nextUrl = null;
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {

                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    string endpoint;
                    if (bounce_id !=null)
                    {
                        endpoint = $"{InxmailEndpoints.bounces}/{bounce_id}";
                    }
                    else
                    {
                        endpoint = InxmailEndpoints.bounces;
                    }
                    if (!string.IsNullOrEmpty(nextUrl))
                    {
                        endpoint = nextUrl;
                    }

                    restResponse = RequestData(endpoint, API.Inxmail, Type.Clicks, parameters);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        // The collection key is the literal inx:bounces, while the path comes from
                        // InxmailEndpoints.bounces.
                        if (content.Contains($"inx:bounces"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"][$"inx:bounces"].Children())
                            {
                                toks.Add(jToken);
                            }
                            bounces = FillList<Bounces>(toks);

                            // Each page's bounces are appended. When a next link is present, the
                            // status is rewritten to 503 below so the loop requests it.
                            final.Bounces.AddRange(bounces);

                            var links = response["_links"].ToObject<Links>();

                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        else
                        {
                            final.Bounce = response.ToObject<Bounces>();
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

            }

            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }

            return final;
        }

        /// <summary>
        /// Reads one open when open_id is set, or every page of opens otherwise. Items are
        /// deserialized as WebBeaconHits.
        /// </summary>
        InxmailAPIResponse InxmailGetOpens(List<APIParameters> parameters, long? open_id = null)
        {
            InxmailAPIResponse final = new InxmailAPIResponse();
            List<WebBeaconHits> opens = new List<WebBeaconHits>();
            string nextUrl = null;
            try
            {
                int requestCnt = 0;
                IRestResponse restResponse;
                do
                {

                    var check = CheckRequestcount(requestCnt);
                    if (check != null)
                    {
                        final.aPIInformation = check;
                        return final;
                    }
                    string endpoint;
                    if (open_id!=null)
                    {
                        endpoint = $"{InxmailEndpoints.opens}/{open_id}";
                    }
                    else
                    {
                        endpoint = InxmailEndpoints.opens;
                    }
                    if (!string.IsNullOrEmpty(nextUrl))
                    {
                        endpoint = nextUrl;
                    }

                    restResponse = RequestData(endpoint, API.Inxmail, Type.Clicks, parameters);
                    if (restResponse.StatusCode == 0)
                    {
                        final.aPIInformation = SetNoConnection();
                        return final;
                    }
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {

                        var content = restResponse.Content;
                        JObject response = JObject.Parse(content);
                        if (content.Contains($"inx:{InxmailEndpoints.opens}"))
                        {
                            IList<JToken> toks = new List<JToken>();
                            foreach (JToken jToken in response["_embedded"][$"inx:{InxmailEndpoints.opens}"].Children())
                            {
                                toks.Add(jToken);
                            }
                            // Pages carry the key inx: followed by the opens endpoint name.
                            // FillList leaves out and logs items that fail to deserialize.
                            opens = FillList<WebBeaconHits>(toks);

                            final.Opens.AddRange(opens);

                            var links = response["_links"].ToObject<Links>();

                            if (links.Next != null)
                            {
                                nextUrl = links.Next.Href;
                                restResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
                            }
                            else
                                nextUrl = null;
                        }
                        else
                        {
                            final.Open = response.ToObject<WebBeaconHits>();
                            break;
                        }

                    }
                    else if (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        continue;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return null;
                    }
                    else if (restResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return null;
                    }
                    else
                    {
                        JObject response = JObject.Parse(restResponse.Content);
                        final.aPIInformation = response.ToObject<APIInformation>();
                        return final;
                    }

                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable);

            }

            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }

            return final;
        }
        #endregion

        /// <summary>
        /// Like FillList, but without the class constraint and without logging. Tokens that fail to
        /// deserialize are dropped silently, so the result can be shorter than the input.
        /// </summary>
        private List<T> GetObjectList<T>(IList<JToken> tokens)
        {
            List<T> final = new List<T>();

            foreach (JToken jToken in tokens)
            {
                try
                {
                    // Each token is converted separately, so one bad item does not stop the
                    // others.
                    final.Add(jToken.ToObject<T>());
                }
                catch {/*EXCEPTION*/}
            }
            return final;
        }

        #region SnapAddy
        /// <summary>
        /// ruft alle Fragebögen ab
        /// </summary>
        public SnapAddyAPIResponse getAllQuestionnaire(List<APIParameters> parameters)
        {
            // Writes the user name to the console, with the key replaced by asterisks.
            Console.WriteLine("Benutzer: " + base.User + " , Key: ****");
            SnapAddyAPIResponse final = new SnapAddyAPIResponse();
            List<Questionnaire> questionnaires = new List<Questionnaire>();
            JObject response = null;
            IRestResponse restResponse = null;
            try
            {
                // The path is the questionnaire endpoint followed by the All segment, with the
                // given parameters.
                restResponse = RequestData(SnapAddyEndpoints.Questionnaire + "/" + SnapAddyEndpoints.All, API.SnapAddy, Type.Questionnaire, parameters);

                // CheckStatusCode returns the body string on 200, the passed response object with
                // error info on no connection, 401 and statuses other than 403 and 404, or null on
                // 403.
                var returnObj = CheckStatusCode(restResponse, final);

                // The content type is tested before the status result. Any reply whose content
                // type is not exactly this UTF-8 JSON string gives null, even when CheckStatusCode
                // has just stored error info.
                if (restResponse.ContentType != "application/json; charset=utf-8") return null;
                if (returnObj == null) return null;
                else if (returnObj is SnapAddyAPIResponse) return returnObj as SnapAddyAPIResponse;
                
                // Reached only when the status result is the body string.
                response = JObject.Parse(returnObj as string);
                
                IList<JToken> toks = new List<JToken>();
                // Questionnaires are read from the top-level questionnaires array.
                foreach (JToken jToken in response["questionnaires"].Children())
                {
                    toks.Add(jToken);
                }
                // Items that fail to deserialize are left out without logging.
                questionnaires = GetObjectList<Questionnaire>(toks);
                final.QuestionnaireList = questionnaires;
                
            }
            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = response.ToObject<APIInformation>();
            }
            return final;
        }
        /// <summary>
        /// holt sich aus der API die PDF Datei die benötigt wird um den Bericht anzuzeigen
        /// </summary>
        public SnapAddyAPIResponse getVisitReportfile(List<APIParameters> parameters, Questionnaire questionnaire,  Participant participant)
        {
            // One request, with no status check. Only the content type decides the outcome.
            SnapAddyAPIResponse final = new SnapAddyAPIResponse();
            IRestResponse restResponse = null;
            // The path joins the PDF export endpoint, the questionnaire id and the participant id
            // with slashes.
            restResponse = RequestData(SnapAddyEndpoints.ConvertToPDF + "/"+ questionnaire.Id + "/" + participant.Id, API.SnapAddy, Type.QuestionnaireExport, parameters);

            // Only a content type of exactly application/pdf counts as success. The raw bytes are
            // then returned unchanged.
            if (restResponse.ContentType == "application/pdf")
            {
                final.byteArray = restResponse.RawBytes;
                return final;
            }
            // Any other reply, including one with no connection, gives null without error info.
            return null;
       
        }
        /// <summary>
        /// holt sich alle Teilnehmer der Eingegebenen Questionnaire Datensetz
        /// </summary>
        public SnapAddyAPIResponse getAllParticipantsInQuestionnaire(List<APIParameters> parameters, Questionnaire questionnaire)
        {
            Console.WriteLine("Benutzer: " + base.User + " , Key: ****");
            SnapAddyAPIResponse final = new SnapAddyAPIResponse();
            List<Participant> participants = new List<Participant>();
            JObject response = null;
            IRestResponse restResponse = null;
            try
            {
                // The path is the questionnaire endpoint, then the questionnaire id, then the
                // Participants and All segments.
                restResponse = RequestData(SnapAddyEndpoints.Questionnaire + "/" + questionnaire.Id + "/" + SnapAddyEndpoints.Participants+"/"+ SnapAddyEndpoints.All, API.SnapAddy, Type.Participant, parameters);

                var returnObj = CheckStatusCode(restResponse, final);
            
                // Unlike the questionnaire list, no content-type check comes first. Only the
                // status result decides between null, an error response and parsing.
                if (returnObj == null) return null;
                else if (returnObj is SnapAddyAPIResponse) return returnObj as SnapAddyAPIResponse;
                
                response = JObject.Parse(returnObj as string);
                IList<JToken> toks = new List<JToken>();
                // Participants are read from the top-level participants array and converted with
                // GetObjectList.
                foreach (JToken jToken in response["participants"].Children())
                {
                    toks.Add(jToken);
                }
                participants = GetObjectList<Participant>(toks);
                final.Participants = participants;
            }
            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = response.ToObject<APIInformation>();
            }
            return final;
        }
        #endregion
        #region RAM
        public RAMAPIResponse GetBookingsByExternalID(long externalID)
        {
            // A zero or negative id returns null without sending a request.
            if (externalID <= 0) return null;
            // Builds the booking path from the booking endpoint, the RAMEndpoints.extrenal segment
            // and the id.
            return GetBooking($"{RAMEndpoints.booking}/{RAMEndpoints.extrenal}/{externalID}");
        }

        /// <summary>
        /// Repeats the request in a do-while. Exceptions are logged and replaced by an empty
        /// APIInformation.
        /// </summary>
        private RAMAPIResponse GetBooking(string endpoint)
        {
            // A null or empty path returns null without a request.
            if (string.IsNullOrEmpty(endpoint)) return null;
            var final = new RAMAPIResponse();
            IRestResponse restResponse = null;

            try
            {
                int failCounter = 0;

                do
                {
                    // No parameters are sent. The path alone selects the booking.
                    restResponse = RequestData(endpoint, API.RAM, Type.Booking);
                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {
                        // Each 200 reply overwrites Booking with the parsed body. Other statuses
                        // leave Booking as it was.
                        final.Booking = JObject.Parse(restResponse.Content).ToObject<Booking>();
                    }

                    failCounter++;
                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable || failCounter <= 10);
            }
            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
            return final;
        }

        /// <param name="id">when not set all products will be returned</param>
        public RAMAPIResponse GetProducts(long? id = null)
        {
            // Without id, products are read page by page from a page parameter that starts at 1.
            // With id, one product is read and no parameters are sent.
            string endpoint;
            List<APIParameters> parameters = null;
            if (id == null)
            {
                endpoint = RAMEndpoints.product;

                // The page parameter is created only for the list case, so parameters stays null
                // for a single product.
                parameters = new List<APIParameters>(1)
                {
                    new APIParameters()
                    {
                        Name = "page",
                        Value = 1
                    }
                };
            }
            else
            {
                // The id becomes the last path segment under the product endpoint.
                endpoint = $"{RAMEndpoints.product}/{id}";
            }
            var final = new RAMAPIResponse();
            IRestResponse restResponse = null;

            try
            {
                int failCounter = 0;

                do
                {
                    restResponse = RequestData(endpoint, API.RAM, Type.Product, parameters);

                    if (restResponse.StatusCode == HttpStatusCode.OK)
                    {
                        if (id == null)
                        {
                            // Each page's products come from the content array. An empty page ends
                            // the loop through break.
                            var pageProducts = JObject.Parse(restResponse.Content)["content"].ToObject<List<Product>>();
                            if (pageProducts == null || pageProducts.Count == 0) break;
                            final.Products.AddRange(pageProducts);

                            // Value is held as an object, so it is converted to int before one is
                            // added; page 1 becomes page 2. continue moves to the loop condition
                            // without raising the fail counter.
                            parameters[0].Value = Convert.ToInt32(parameters[0].Value) + 1;
                            continue;
                        }
                        else
                        {
                            // A single product is read from the whole body. Each 200 reply
                            // overwrites it.
                            final.Product = JObject.Parse(restResponse.Content).ToObject<Product>();
                        }
                    }
                    failCounter++;
                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable || failCounter <= 10);
            }
            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
            return final;
        }

        /// <summary>
        /// allgemeiner Datenabria für ein Objekt der RAM API
        /// </summary>
        /// <typeparam name="T">Typ des Objektes welches abgefragt werden soll (wird verwendet um den richtigen Endpoint abzufragen)</typeparam>
        public RAMAPIResponse GetRAM<T>(Guid? id = null, List<APIParameters> parameters = null, Client client = null, ContactPerson contactPerson = null) where T : class
        {
            //Endpunkt des gesuchten Objektes ermitteln
            string endpoint;
            // T selects only the base endpoint. FillList and ToObject then use T to deserialize
            // the items.
            if (typeof(T) == typeof(Product))
            {
                endpoint = RAMEndpoints.product;
            }
            else if (typeof(T) == typeof(Equipment))
            {
                endpoint = RAMEndpoints.equipment;
            }
            else if (typeof(T) == typeof(Client))
            {
                endpoint = RAMEndpoints.client;
            }
            else if (typeof(T) == typeof(Booking))
            {
                endpoint = RAMEndpoints.booking;
            }
            else if (typeof(T) == typeof(Contract))
            {
                endpoint = RAMEndpoints.contract;
            }
            else if (typeof(T) == typeof(Brand))
            {
                endpoint = RAMEndpoints.brand;
            }
            else if (typeof(T) == typeof(Model))
            {
                endpoint = RAMEndpoints.model;
            }
            else if (typeof(T) == typeof(ContactPerson))
            {
                // Contact persons live under a client, so the path always starts with the client
                // id.
                if (contactPerson != null && client != null)
                {
                    // Without an external id, the contact person's own Id is used. When one is
                    // set, the external-id path is used instead.
                    if (string.IsNullOrEmpty(contactPerson.ExternalId))
                    {
                        endpoint = $"{RAMEndpoints.client}/{client.Id}/{RAMEndpoints.contactPerson}/{contactPerson.Id}";
                    }
                    else
                    {
                        endpoint = $"{RAMEndpoints.client}/{client.Id}/{RAMEndpoints.contactPerson}/external-id/{contactPerson.ExternalId}";
                    }
                }
                else if (contactPerson == null && client != null)
                {
                    // With only a client given, the path lists every contact person of that client
                    // and takes the paged branch below.
                    endpoint = $"{RAMEndpoints.client}/{client.Id}/{RAMEndpoints.contactPerson}";
                }
                else
                {
                    // Any other combination, including a contact person without a client, throws
                    // ArgumentException before a request is sent.
                    throw new ArgumentException("Für die Abfrage von Kontaktpersonen muss entweder die ID der Kontaktperson oder die ID des Clients und die externe ID der Kontaktperson angegeben werden.");
                }
            }
            else
            {
                // Types not listed above throw NotImplementedException before any request is sent.
                throw new NotImplementedException();
            }

            // An id is appended as the last path segment and turns the call into a single-object
            // read.
            if (id != null)
            {
                endpoint = $"{endpoint}/{id}";
            }
            else if(parameters == null && contactPerson == null)
            {
                // A default page list starting at 1 is created only for list reads with no caller
                // parameters. Caller-supplied parameters are used as they are.
                parameters = new List<APIParameters>(1)
                {
                    new APIParameters
                    {
                        Name = "page",
                        Value = 1
                    }
                };
            }

            var final = new RAMAPIResponse();
            IRestResponse restResponse = null;

            try
            {
                var failCounter = 0;

                do
                {
                    // Type.Dummy is passed for every T. Only the endpoint differs between object
                    // types.
                    restResponse = RequestData(endpoint, API.RAM, Type.Dummy, parameters);

                    if(restResponse.StatusCode == HttpStatusCode.OK)
                    {
                        // Listing applies when neither id nor contact person is given. The reply's
                        // content array is then read, and paging continues.
                        if (id == null && contactPerson == null)
                        {
                            var root = JObject.Parse(restResponse.Content);
                            IList<JToken> toks = new List<JToken>();

                            // Items come from the content array of the reply. A reply without that
                            // array makes the indexer give null and throws into the catch.
                            foreach (var jToken in root["content"].Children())
                            {
                                toks.Add(jToken);
                            }

                            // FillList converts each item to T and logs, by type name, any item it
                            // has to leave out.
                            var pageObjects = FillList<T>(toks);

                            // An empty page ends the reading with everything gathered so far.
                            if (pageObjects == null || pageObjects.Count == 0) break;

                            final.ResponseObjects.AddRange(pageObjects);


                            //when the responseobject has pagable response the whole data needs to be fetched
                            if (!parameters.Any(p => p.Name == "page")) break;
                            // The page value goes up by one, for example from 1 to 2. The fail
                            // counter restarts at 0, so a long paged read is not cut short by the
                            // counter.
                            var pageParameter = parameters.First(p => p.Name == "page");
                            pageParameter.Value = Convert.ToInt32(pageParameter.Value) + 1;

                            // continue goes straight to the loop condition, skipping the increment
                            // of the fail counter below.
                            failCounter = 0;
                            continue;
                        }
                        else
                        {
                            // Single reads, by id or by contact person, deserialize the whole body
                            // as T. Each 200 reply overwrites it.
                            final.ResponseObject = JObject.Parse(restResponse.Content).ToObject<T>();
                        }
                    }
                    else if(restResponse.StatusCode == HttpStatusCode.BadGateway)
                    {
                        // A 502 reply ends the loop at once and leaves the result without data or
                        // error info.
                        break;
                    }

                    failCounter++;
                } while (restResponse.StatusCode == HttpStatusCode.ServiceUnavailable || failCounter <= 10);
            }
            catch (Exception ex)
            {
                logger?.Error(ex);
                final.aPIInformation = new APIInformation();
                return final;
            }
            return final;
        }

        
        /// <summary>
        /// Deserializes each token to T. A token that throws is left out and logged by type name,
        /// so the list can be shorter than the token list.
        /// </summary>
        protected List<T> FillList<T>(IList<JToken> tokens) where T : class
        {
            List<T> final = new List<T>();

            foreach (JToken jToken in tokens)
            {
                try
                {
                    final.Add(jToken.ToObject<T>());
                }
                catch
                {
                    // Only the type name is logged, not the exception or the token.
                    logger?.Error($"Fehler beim Deserialisieren des Tokens zu {typeof(T).Name}");
                }
            }

            return final;
        }

        /// <summary>
        /// Returns one of three kinds of value, which callers tell apart by type: the body string,
        /// the passed response object with error info, or null.
        /// </summary>
        private object CheckStatusCode(IRestResponse response,APIResponse aPIResponse)
        {
            // Status 0 means no reply arrived. The response object carries the no-connection info
            // back.
            if (response.StatusCode == 0)
            {
                aPIResponse.aPIInformation = SetNoConnection();
                return aPIResponse;
            }
            // Only here is a string returned. Callers parse it as JSON.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return response.Content;
            }
            // A 401 body is parsed as error info, so it must be JSON or JObject.Parse throws to
            // the caller.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                aPIResponse.aPIInformation = JObject.Parse(response.Content).ToObject<APIInformation>();
                return aPIResponse;
            }
            // A 403 returns null, which both SnapADDY readers pass on to their callers as a null
            // result.
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                return null;
            }
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return aPIResponse.aPIInformation.detail = "notFound";
            }
            else
            {
                // Statuses other than 0, 200, 401, 403 and 404 have their JSON body stored as
                // error info.
                aPIResponse.aPIInformation = JObject.Parse(response.Content).ToObject<APIInformation>();
                return aPIResponse;
            }
        }

        /// <summary>
        /// Parses a Rapidmail reply. An error page that is no JSON gives null, and its text is
        /// reported as detail in final.
        /// </summary>
        private static JObject ParseBody(IRestResponse restResponse, RapidMailAPIResponse final)
        {
            try
            {
                return JObject.Parse(restResponse.Content);
            }
            catch (JsonReaderException)
            {
                // Only JSON syntax errors are caught. Any other exception goes on to the calling
                // reader.
                final.aPIInformation = new APIInformation { detail = restResponse.Content };
                return null;
            }
        }

        /// <summary>
        /// Compares a counter passed in by the caller with MaxRequests and returns the info to
        /// report once the limit is reached.
        /// </summary>
        private APIInformation CheckRequestcount(int count)
        {
            // The limit is reached when the count is at or above MaxRequests. For example, with
            // MaxRequests 100 a count of 100 stops and 99 passes, and with MaxRequests 0 even a
            // count of 0 stops.
            if (count++ >= MaxRequests)
            {
                return new APIInformation()
                {
                    detail = "Maximale Anzahl an Anfrageversuchen erreicht",
                    status = "429",

                };
            }

            // A null result tells the caller to go ahead with the request.
            return null;
        }

        /*REQUEST -END-*/
        #endregion
    }

}
