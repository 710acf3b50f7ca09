/*
 * Builds and sends REST calls through RestSharp for several mail and data services, then turns
 * their responses into result objects. A caller sets BaseURL, the credentials and APIKey, then
 * calls RequestData. RequestData stores the type, parameters and endpoint in fields, picks a
 * versioned base URL, creates the client with its authenticator, builds the request, adds headers,
 * a body or query values, and dispatches by HTTP method. SetRequest and ExecuteRequest read the
 * client, request, type, parameters and EndPoint fields, so RequestData must set them first. An
 * exception on that path is logged and yields null; ProcessResponse then sorts a response into
 * success or failure on one result object.
 */
using LanvaRia.Libraries;
using SelreNex.LanvaRia.Libraries;
using SelreNex.Logger;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace LanvaRia.Communications
{
    /// <summary>
    /// Each RequestData call replaces the client, request, type and parameters held in fields, so
    /// the helpers always see the values of the latest call.
    /// </summary>
    public class Request
    {
        #region public members

        public string BaseURL { get; set; }

        public string EndPoint { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public string APIKey { get; set; }

        /// <summary>
        /// Set by the EndPoint overload of RequestData and read by SetRequest to decide whether a
        /// write builds its path from parameter values.
        /// </summary>
        private Enum type { get; set; }

        /// <summary>
        /// Read only when the client is built for RAM, where it is handed to the OAuth2 token
        /// authenticator.
        /// </summary>
        public string AuthBaseURL { get; set; }

        #endregion public members

        #region protected methods

        #region webservice-tools-methods

        /// <summary>
        /// Only Rapidmail gets a version suffix: with base "base", Forms gives "base/v2", and the
        /// seven listed types give "base/v1". Every other type, a null Type or any other API
        /// returns the base unchanged.
        /// </summary>
        protected string SetBaseURL(Enum API, Enum Type, string baseURL)
        {
            if (API.Equals(Request.API.Rapidmail) && Type != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(baseURL);
                if (Type.Equals(Request.Type.Forms))
                {
                    sb.Append("/v2");
                }
                else if (Type.Equals(Request.Type.Blacklist) ||
                         Type.Equals(Request.Type.RecipientLists) ||
                         Type.Equals(Request.Type.Mailings) ||
                         Type.Equals(Request.Type.ApiUser) ||
                         Type.Equals(Request.Type.Jobs) ||
                         Type.Equals(Request.Type.TrxEmails) ||
                         Type.Equals(Request.Type.Recipients))
                {
                    sb.Append("/v1");
                }
                baseURL = sb.ToString();
            }
            return baseURL;
        }

        /// <summary>
        /// The authenticator is chosen in order. RAM always uses OAuth2 with user, password and
        /// AuthBaseURL. Otherwise a non-empty user and password give Basic auth. An API key alone
        /// gives a client with no authenticator, because the key travels in a header. With none of
        /// these, the result is null and the caller stops.
        /// </summary>
        protected RestClient SetRestClient(string baseURL, string user, string password, string apiKey, Enum API)
        {
            RestClient client = new RestClient(baseURL);
            if (API.Equals(Request.API.RAM))
            {
                client.Authenticator = new OAuth2TokenAuthenticator(user, password, AuthBaseURL);
            }
            else if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password))
            {
                client.Authenticator = new HttpBasicAuthenticator(user, password);
            }
            else if (!string.IsNullOrEmpty(apiKey))
            {
                return client;
            }
            else
            {
                return null;
            }
            return client;
        }

        protected IRestResponse RequestData(string EndPoint,
                                             Enum API,
                                             Enum Type,
                                             List<APIParameters> parameters = null,
                                             Method method = Method.GET)
        {
            // These fields must be set before SetRequest runs, because it reads type, parameters
            // and EndPoint rather than its own arguments.
            this.type = Type;
            this.parameters = parameters;
            this.EndPoint = EndPoint;
            string baseURL = SetBaseURL(API, type, this.BaseURL);
            try
            {
                client = SetRestClient(baseURL, User, Password, APIKey, API);
                if (client == null)
                {
                    return null;
                }

                // A null resource makes SetRequest use EndPoint, or EndPoint plus parameter
                // segments for a Recipients write.
                request = SetRequest(method, null);
                if (API.Equals(Request.API.Palturai) || API.Equals(Request.API.SnapAddy))
                {
                    // For Palturai and SnapAddy the token header is added only when the key stands
                    // alone; with user and password the request relies on Basic auth.
                    if (!string.IsNullOrEmpty(this.APIKey) && string.IsNullOrEmpty(User)
                                  && string.IsNullOrEmpty(Password))
                    {
                        request.AddHeader("x-api-token", this.APIKey);
                    }
                }

                else
                {
                    // All other APIs get a bearer header, so an empty APIKey still sends "Bearer "
                    // with nothing after it.
                    request.AddHeader("Authorization", "Bearer " + this.APIKey);
                }

                if (method == Method.PATCH || method == Method.POST || method == Method.PUT)
                {
                    // Only a Recipients write receives a JSON body; the parameter list is
                    // otherwise used for path segments and not sent.
                    request = SetRequestBody(request, Type, API, parameters);
                }
                else if (method == Method.GET)
                {
                    if (parameters != null)
                    {
                        foreach (APIParameters param in this.parameters)
                        {
                            // Entries with a null name or value are skipped, and values are sent
                            // as their ToString text.
                            if (param.Name != null && param.Value != null)
                            {
                                request.AddParameter(param.Name, param.Value.ToString());
                            }
                        }
                    }
                }
                if (API.Equals(Request.API.Rapidmail))
                {
                    if (parameters != null)
                    {
                        // The first list entry must be RapidMailParameters. Any other type makes
                        // the cast null, the next line throws, and the catch returns null. A page
                        // of 0 or less adds no page parameter.
                        RapidMailParameters rmparam = parameters[0] as RapidMailParameters;
                        if (rmparam.page > 0)
                        {
                            request.AddParameter("page", rmparam.page);
                        }
                    }
                }
                request.UseDefaultCredentials = true;

                return ExecuteRequest(method);
            }
            catch (Exception ex)
            {
                logger?.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Sends to a full URL with no type or parameters, so writes carry no body and the stored
        /// type is not read.
        /// </summary>
        protected IRestResponse RequestData(string url, Method method = Method.GET)
        {
            try
            {
                // Passing Inxmail keeps the RAM OAuth2 branch out, so authentication comes only
                // from User and Password; with none, a non-empty APIKey is still needed to get a
                // client.
                client = SetRestClient(url, User, Password, APIKey, API.Inxmail);

                if (client == null)
                {
                    return null;
                }

                // The same URL serves as both the client base and the request resource.
                request = SetRequest(method, url);

                request.UseDefaultCredentials = true;

                return ExecuteRequest(method);
            }
            catch (Exception ex)
            {
                logger?.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// The first parameter entry must be of the wrapper type matching the API. A null list or
        /// an empty one throws, which RequestData's catch turns into null.
        /// </summary>
        private RestRequest SetRequestBody(RestRequest request, Enum type, Enum api,
                                           List<APIParameters> parameter)
        {
            if (type.Equals(Request.Type.Recipients))
            {
                if (api.Equals(Request.API.Rapidmail))
                {
                    RapidMailParameters param = parameter[0] as RapidMailParameters;
                    request.AddJsonBody(param.Recipient);
                }
                else if (api.Equals(Request.API.Inxmail))
                {
                    InxmailParameters param = parameter[0] as InxmailParameters;
                    request.AddJsonBody(param.Recipient);
                }
            }
            return request;
        }

        private RestRequest SetRequest(Method method, string resource = null)
        {
            if (method == Method.PATCH || method == Method.POST || method == Method.PUT)
            {
                // A write to Recipients by EndPoint builds its path from EndPoint plus one segment
                // per parameter value, in list order. For example, EndPoint "recipients" with
                // values 12 and 5 gives "recipients/12/5". A write by URL goes to that URL.
                if (resource == null && type.Equals(Request.Type.Recipients)) //PUT Recipient
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(this.EndPoint != null ? this.EndPoint : "");
                    foreach (APIParameters param in this.parameters)
                    {
                        sb.Append(string.Format("/{0}", param.Value));
                    }
                    return new RestRequest(sb.ToString(), method);
                }
            }
            if (resource != null)
            {
                return new RestRequest(resource, method);
            }
            else
            {
                return new RestRequest(EndPoint, method);
            }
        }

        /// <summary>
        /// Uses the client and request fields, so SetRestClient and SetRequest must have run first.
        /// Methods other than the five handled here return null without sending.
        /// </summary>
        private IRestResponse ExecuteRequest(Method method)
        {
            if (method == Method.GET)
            {
                return client.Get(request);
            }
            else if (method == Method.PATCH)
            {
                return client.Patch(request);
            }
            else if (method == Method.POST)
            {
                return client.Post(request);
            }
            else if (method == Method.DELETE)
            {
                return client.Delete(request);
            }
            else if (method == Method.PUT)
            {
                return client.Put(request);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a fixed failure record with status "0" and German title and detail text for when
        /// no connection could be made.
        /// </summary>
        protected APIInformation SetNoConnection()
        {
            return new APIInformation()
            {
                title = "keine Internetverbindung",
                detail = "es konnte keine Verbindung zum Newsletter hergestellt werden",
                status = "0"
            };
        }

        protected object ProcessResponse<T>(IRestResponse response, RAMAPIResponse aPIRepsonse, object @object) where T : class
        {
            // These five statuses, including 422, count as failures; the raw body becomes the
            // detail so callers can show the service's message.
            if (response.StatusCode == HttpStatusCode.NotFound ||
                response.StatusCode == HttpStatusCode.BadRequest ||
                response.StatusCode == (HttpStatusCode)422 ||
                response.StatusCode == HttpStatusCode.InternalServerError ||
                response.StatusCode == HttpStatusCode.Forbidden)
            {
                aPIRepsonse.aPIInformation = new APIInformation
                {
                    detail = response.Content
                };
                aPIRepsonse.Faliure = @object;
                return aPIRepsonse;
            }
            else
            {
                try
                {
                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                    {
                        if (String.IsNullOrEmpty(response.Content) == true)
                        {
                            // An empty 200 or 201 body has nothing to parse, so the caller's own
                            // object stands in as the result.
                            aPIRepsonse.ResponseObject = @object;
                        }
                        else
                        {
                            // JObject.Parse accepts only a JSON object, so an array body throws
                            // and the catch returns aPIRepsonse with the error as detail. The same
                            // object is read twice: once as T and once for its APIInformation fields.
                            JObject data = JObject.Parse(response.Content);
                            aPIRepsonse.ResponseObject = data.ToObject<T>();
                            aPIRepsonse.aPIInformation = data.ToObject<APIInformation>();
                        }
                        return aPIRepsonse;
                    }
                    else
                    {
                        // Any other status (401, 409, 503, ...) is a failure like those above; its
                        // detail lets the callers retry on "Service Unavailable".
                        aPIRepsonse.aPIInformation = new APIInformation { detail = response.Content };
                        aPIRepsonse.Faliure = @object;
                        return aPIRepsonse;
                    }
                }
                catch (Exception ex)
                {
                    logger?.Error(ex);
                    aPIRepsonse.aPIInformation = new APIInformation { detail = ex.Message };
                    return aPIRepsonse;
                }
            }
        }

        #endregion webservice-tools-methods

        #endregion protected methods

        public enum API
        {
            Rapidmail,
            SnapAddy,
            Inxmail,
            Palturai,
            RAM,
        }

        public enum Type
        {
            ApiUser,
            Blacklist,
            Forms,
            Jobs,

            Mailings,
            RecipientLists,
            Recipients,
            TrxEmails,
            Questionnaire,
            Group,
            Question,
            QuestionOption,
            Participant,
            Answer,
            AnswerOption,
            QuestionnaireExport,
            RecipientAttributes,
            Subscription,
            Import,
            Clicks,
            SendingProtocol,
            Sendings,
            MailingLinks,
            importStatus,
            TrackingPermission,
            Authentication,
            Companies,
            Persons,
            ConnectionCheck,
            Booking,
            Contract,
            Client,
            Equipment,
            Product,
            Dummy
        }

        protected IARXLogger logger;
        private RestRequest request;
        private RestClient client;
        private List<APIParameters> parameters;
    }
}
