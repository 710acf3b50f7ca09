/*
 * Sends POST requests to three HTTP APIs, Rapidmail, Inxmail and RAM, through RestSharp, and wraps
 * each answer in a response object for that API. Public generic methods pick a worker by comparing
 * typeof(T) with a response type and cast the untyped argument to the matching entity. Every
 * worker ends in one of the two PostData overloads. These store the endpoint on the shared
 * EndPoint member, build the URL from BaseURL with SetBaseURL, build a client from the stored
 * credentials with SetRestClient and choose how the body is encoded. Several workers repeat the
 * request while the API answers 503 with the exact body "Service Unavailable", up to 11 times.
 */
using LanvaRia.Libraries;
using LanvaRia.Libraries.RapidMail;
using SelreNex.LanvaRia.Libraries.Inxmail.Lists;
using SelreNex.LanvaRia.Libraries.Inxmail.Recipients;
using SelreNex.LanvaRia.Libraries.Raidmail;
using SelreNex.LanvaRia.Libraries.RAM.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.AccessControl;

namespace LanvaRia.Communications
{
    /// <summary>
    /// Holds no state of its own beyond what the constructors copy into the base members, so all
    /// calls on one instance share the same base URL, credentials, key and logger.
    /// </summary>
    public class PostRequest : Request
    {
        /// <summary>
        /// For user and password access without a logger; PostRAM then skips logging because it
        /// calls the logger through a null-conditional.
        /// </summary>
        public PostRequest(string URL, string User, string Password)
        {
            this.BaseURL = URL;
            this.User = User;
            this.Password = Password;

        }

        public PostRequest(string URL, string User, string Password, SelreNex.Logger.IARXLogger logger)
        {
            this.BaseURL = URL;
            this.User = User;
            this.Password = Password;
            this.logger = logger;
        }

        /// <summary>
        /// Also records AuthBaseURL, which is kept on the base for authentication calls;
        /// PostRAMCredentials does not read it and sets BaseURL itself.
        /// </summary>
        public PostRequest(string URL, string User, string Password,string authURL, SelreNex.Logger.IARXLogger logger)
        {
            this.BaseURL = URL;
            this.User = User;
            this.Password = Password;
            this.AuthBaseURL = authURL;
            this.logger = logger;

        }

        /// <summary>
        /// For key-based access; SetRestClient later receives this APIKey together with User and
        /// Password on every request.
        /// </summary>
        public PostRequest(string URL, string APIKey)
        {
            this.BaseURL = URL;
            this.User = User;
            this.Password = Password;
            this.APIKey = APIKey;

        }

        public PostRequest(string URL, string APIKey, SelreNex.Logger.IARXLogger logger)
        {
            this.BaseURL = URL;
            this.User = User;
            this.Password = Password;
            this.APIKey = APIKey;
            this.logger = logger;
        }
        /// <summary>
        /// Dispatches on the response type: RapidMailAPIResponse routes to the RecipientList
        /// overload and InxmailAPIResponse to the InxmailListsPost overload. Because of the
        /// as-casts, an argument of the other entity type reaches the worker as null. Any other T
        /// throws NotSupportedException.
        /// </summary>
        public T PostRecipientLists<T>(object lists) where T : class
        {

            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                return PostRecipientLists(lists as RecipientList) as T;
            }
            else if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return PostRecipientLists(lists as InxmailListsPost) as T;
            }
            throw new NotSupportedException();
        }
        /// <summary>
        /// Same dispatch as PostRecipientLists: the argument is cast to Recipient for Rapidmail or
        /// to InxmailRecipient for Inxmail, and the result is cast back to T.
        /// </summary>
        public T PostRecipients<T>(object recipient) where T : class
        {

            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                return PostRecipients(recipient as Recipient) as T;
            }
            else if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return PostRecipients(recipient as InxmailRecipient) as T;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Rapidmail imports go through PostRecipients(RecipientImport), which sends its own fixed
        /// query parameter and ignores the parameters passed here. Inxmail imports forward them to
        /// the multipart upload.
        /// </summary>
        public T PostRecipientsCSV<T>(RecipientImport recipient, List<LanvaRia.Libraries.APIParameters> parameters = null) where T : class
        {
            if(typeof(T) == typeof(RapidMailAPIResponse))
            {
                return DoRapidmailPostRecipientsCSV(recipient) as T;
            }
            else if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return DoInxmailPostRecipientsCSV(recipient, parameters) as T;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only Inxmail is handled; any other T throws NotSupportedException.
        /// </summary>
        public T PostTrackingPermission<T>(object trackingPermission) where T : class
        {
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailPostTrackingPermission(trackingPermission) as T;
            }
            throw new NotSupportedException();
        }
        public T PostRecipientAttributes<T>(object recipientAttributes) where T:class
        {
            if(typeof(T) == typeof(InxmailAPIResponse))
            {
                return DoPostRecipientAttributes(recipientAttributes as InxmailRecipientAttributes) as T;
            }
            throw new NotSupportedException();
        }
        /// <summary>
        /// Posts attribute definitions as a raw application/json body through the four-argument
        /// PostData. On 200 or 201 the body becomes the Attribute field. Any other status stores
        /// the raw body as detail.
        /// </summary>
        private object DoPostRecipientAttributes(InxmailRecipientAttributes inxmailRecipientAttributes)
        {
            try
            {
                InxmailAPIResponse aPIResponse = new InxmailAPIResponse();
                

                dynamic response;
                // Retry rule shared with the next two methods: a 503 whose body is exactly
                // "Service Unavailable" loops again. Attempts runs 1, 2 … 11 before the condition
                // attempts <= 10 fails, so at most 11 posts are made. A 503 with any other body
                // ends after one post.
                int attempts = 0;
                do
                {
                     response = PostData(SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailEndpoints.attributes, Request.API.Inxmail, Request.Type.RecipientAttributes, inxmailRecipientAttributes);
                     if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                     {
                         JObject result = JObject.Parse(response.Content);
                         aPIResponse.Attribute = result.ToObject<InxmailRecipientAttributesReceive>();
                         return aPIResponse;
                    }
                    aPIResponse.aPIInformation = new APIInformation()
                    {
                        detail = response.Content
                    };
                    // Non-503 failures are final and return at once with the server's body as
                    // detail.
                    if(response.StatusCode != HttpStatusCode.ServiceUnavailable)
                    {
                        return aPIResponse;
                    }

                    attempts++;
                } while (aPIResponse.aPIInformation.detail.Equals("Service Unavailable") && attempts <= 10);
                return aPIResponse;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Goes through the five-argument PostData with no parameters. Since the type is
        /// TrackingPermission, the body is sent with AddJsonBody there, unlike the raw body used
        /// for attributes. A success is read as an InxmailImportResponse.
        /// </summary>
        private object InxmailPostTrackingPermission(object permission)
        {
            try
            {
                InxmailAPIResponse aPIResponse = new InxmailAPIResponse();


                dynamic response;
                int attempts = 0;
                do
                {
                    response = PostData(SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailEndpoints.trackngPermission, Request.API.Inxmail, Request.Type.TrackingPermission, permission, null);
                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                    {
                        JObject result = JObject.Parse(response.Content);
                        aPIResponse.ImportResponse = result.ToObject<SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailImportResponse>();
                        return aPIResponse;
                    }
                    aPIResponse.aPIInformation = new APIInformation()
                    {
                        detail = response.Content
                    };
                    if (response.StatusCode != HttpStatusCode.ServiceUnavailable)
                    {
                        return aPIResponse;
                    }

                    attempts++;
                } while (aPIResponse.aPIInformation.detail.Equals("Service Unavailable") && attempts <= 10);
                return aPIResponse;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Sends only recipient.file. The five-argument PostData writes its content to a temporary
        /// CSV file and uploads it as multipart form data, and the given parameters are added as
        /// request parameters.
        /// </summary>
        private object DoInxmailPostRecipientsCSV(RecipientImport recipient, List<LanvaRia.Libraries.APIParameters> parameters)
        {
            // Created before the try, but the catch still returns null, not this partly filled
            // object.
            InxmailAPIResponse aPIResponse = new InxmailAPIResponse();
            try
            {
                dynamic response;
                int attempts = 0;
                do
                {
                    response = PostData(SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailEndpoints.recipientsImport, Request.API.Inxmail, Request.Type.Import, recipient.file, parameters);

                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                    {
                        JObject result = JObject.Parse(response.Content);
                        aPIResponse.ImportResponse = result.ToObject<SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailImportResponse>();
                        return aPIResponse;
                    }
                    aPIResponse.aPIInformation = new APIInformation()
                    {
                        detail = response.Content
                    };
                    if(response.StatusCode != HttpStatusCode.ServiceUnavailable)
                    {
                        return aPIResponse;
                    }

                    attempts++;
                } while (aPIResponse.aPIInformation.detail.Equals("Service Unavailable") && attempts <= 10);
                return aPIResponse;
            }
            catch 
            {
                return null;
            }
        }


        /// <summary>
        /// Unlike the Inxmail retry methods, this makes a single attempt and reads error bodies as
        /// structured APIInformation instead of raw text.
        /// </summary>
        private InxmailAPIResponse PostRecipientLists(InxmailListsPost lists)
        {
            RestResponse response = PostData(SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailEndpoints.inxmailists, Request.API.Inxmail, Request.Type.RecipientLists, lists);
            InxmailAPIResponse aPIResponse = new InxmailAPIResponse();

            // RestSharp reports status 0 when no HTTP response arrived; SetNoConnection fills the
            // information returned for that case.
            if (response.StatusCode == 0)
            {
                aPIResponse.aPIInformation = SetNoConnection();
                return aPIResponse;
            }

            // Parsed outside the try, so a body that is not a JSON object throws out of this
            // method rather than reaching the catch.
            JObject result = JObject.Parse(response.Content);
            try
            {

                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {

                    aPIResponse.List = result.ToObject<InxmailLists>();
                }
                else
                {
                    aPIResponse.aPIInformation = result.ToObject<APIInformation>();
                }
                return aPIResponse;
            }
            catch
            {

                // When mapping into the typed field fails, the whole body is mapped onto
                // InxmailAPIResponse instead.
                return result.ToObject<InxmailAPIResponse>();

            }
        }

        private InxmailAPIResponse PostRecipients(InxmailRecipient recipient)
        {
            // Uses the general Endpoints.recipients path, the same one the Rapidmail Recipient
            // overload uses; SetBaseURL with the Inxmail API decides which host it goes to.
            RestResponse response = PostData(SelreNex.LanvaRia.Libraries.Endpoints.recipients, Request.API.Inxmail, Request.Type.Recipients, recipient);
            InxmailAPIResponse aPIResponse = new InxmailAPIResponse();

            if (response.StatusCode == 0)
            {
                aPIResponse.aPIInformation = SetNoConnection();
                return aPIResponse;
            }

            JObject result = JObject.Parse(response.Content);
            try
            {

                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {

                    aPIResponse.Recipient = result.ToObject<InxmailRecipientReceive>();
                }
                else
                {
                    aPIResponse.aPIInformation = result.ToObject<APIInformation>();
                }
                return aPIResponse;
            }
            catch
            {

                return result.ToObject<InxmailAPIResponse>();

            }
        }

        /// <summary>
        /// Passes the import straight to the Rapidmail PostRecipients(RecipientImport) overload,
        /// which returns RapidMailAPIResponse typed as object.
        /// </summary>
        private object DoRapidmailPostRecipientsCSV(RecipientImport recipient)
        {
           

                return PostRecipients(recipient);
         
        }

        /// <summary>
        /// Only 201 Created counts as success here; a 200 answer is read as APIInformation.
        /// </summary>
        public RapidMailAPIResponse PostRecipientLists(RecipientList recipientList)
        {
            RestResponse response = PostData(SelreNex.LanvaRia.Libraries.RapidMail.RapidmailEndpoints.recipientlists, Request.API.Rapidmail, Request.Type.RecipientLists, recipientList);
            RapidMailAPIResponse aPIResponse = new RapidMailAPIResponse();

            if (response.StatusCode == 0)
            {
                aPIResponse.aPIInformation = SetNoConnection();
                return aPIResponse;
            }

            JObject result = JObject.Parse(response.Content);
            try
            {
                
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    
                    aPIResponse.recipientListReceive = result.ToObject<RecipientListReceive>();
                }
                else
                {
                    aPIResponse.aPIInformation = result.ToObject<APIInformation>();
                }
                return aPIResponse;
            }
            catch 
            {

                return result.ToObject<RapidMailAPIResponse>();
                
            }


        }


        /// <summary>
        /// Clears mailtype before sending, so the request never carries the caller's value. The
        /// recipient object itself is changed.
        /// </summary>
        public RapidMailAPIResponse PostRecipients(Recipient recipient)
        {
            recipient.mailtype = "";

            try
            {
                var response = PostData(SelreNex.LanvaRia.Libraries.Endpoints.recipients, Request.API.Rapidmail, Request.Type.Recipients, recipient);
                RapidMailAPIResponse aPIResponse = new RapidMailAPIResponse();
                // 404, 400 and 422 return at once with the raw body as detail and the email
                // recorded in Faliure.
                if ((response.StatusCode == HttpStatusCode.NotFound) || (response.StatusCode == HttpStatusCode.BadRequest) || (response.StatusCode == (HttpStatusCode)422))
                {

                    aPIResponse.aPIInformation = new APIInformation();
                    aPIResponse.aPIInformation.detail = response.Content;
                    aPIResponse.Faliure = recipient.email;


                    return aPIResponse;
                }

                if (response == null) { return null; }

                // 409 does not return. The fixed detail message set here stays, because only a 201
                // in the next block overwrites it.
                if (response.StatusCode == HttpStatusCode.Conflict)
                {
                    aPIResponse.Faliure = recipient.email;
                    aPIResponse.recipientReceive = recipient as RecipientReceive;
                    // Fixed German text stored as the detail for the conflict case.
                    aPIResponse.aPIInformation = new APIInformation() { detail = "Empfänger bereits in Listeenthalten" };
                }
                

                try
                {
                    // On 201 the same body fills both recipientReceive and aPIInformation, and
                    // Success takes the email the server sent back. Any status not handled above
                    // returns an object with none of these set.
                    if(response.StatusCode == HttpStatusCode.Created)
                    {
                        JObject result = JObject.Parse(response.Content);
                        aPIResponse.recipientReceive = result.ToObject<RecipientReceive>();
                        aPIResponse.aPIInformation = result.ToObject<APIInformation>();
                        aPIResponse.Success = aPIResponse.recipientReceive.email;
                    }
                   

                    return aPIResponse;
                }
                catch
                {
                    return aPIResponse;
                }


            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Posts to the Rapidmail import endpoint with the query parameter
        /// recipient_deleted=import. With type Recipients, PostData sends the object as a JSON body
        /// rather than as a file upload.
        /// </summary>
        public RapidMailAPIResponse PostRecipients(RecipientImport recipient)
        {
            try
            {
                var response = PostData(SelreNex.LanvaRia.Libraries.RapidMail.RapidmailEndpoints.recipientsImport, Request.API.Rapidmail, Request.Type.Recipients, recipient, new List<APIParameters>() { new APIParameters() { Name = "recipient_deleted", Value = "import" } });
                RapidMailAPIResponse aPIResponse = new RapidMailAPIResponse();


                // Only 404 gets the raw-body treatment; every other status, including errors, is
                // parsed as an ImportResponse.
                if ((response.StatusCode == HttpStatusCode.NotFound))
                {

                    aPIResponse.aPIInformation = new APIInformation();
                    aPIResponse.aPIInformation.detail = response.Content;
                    return aPIResponse;
                }




                if (response == null) { return null; }


                try
                {
                    JObject result = JObject.Parse(response.Content);
                    aPIResponse.importResponse = result.ToObject<SelreNex.LanvaRia.Libraries.Raidmail.ImportResponse>();


                    return aPIResponse;
                }
                catch
                {
                    return null;
                }


            }
            catch
            {
                return null;
            }

        }
        /// <summary>
        /// JSON-only variant. Inxmail and RAM get the serialized string as a raw body with content
        /// type application/json. Rapidmail gets the same string through AddJsonBody.
        /// </summary>
        private dynamic PostData(string EndPoint, Enum api, Enum Type, object obj)
        {
            // Stored on the shared EndPoint member before SetBaseURL runs, so code in the base
            // class can read the endpoint of the current call.
            this.EndPoint = EndPoint;

            string URL = SetBaseURL(api, Type, BaseURL);

            try
            {
                RestClient client = SetRestClient(URL, User, Password, APIKey, api);

                RestRequest request = new RestRequest(EndPoint, Method.POST);

                var json = JsonConvert.SerializeObject(obj);

                

                if (api.Equals(Request.API.Inxmail)  || api.Equals(Request.API.RAM))
                {
                    request.AddParameter("application/json", json, ParameterType.RequestBody);
                }
                else { 
                    request.AddJsonBody(json);
                }

                // Returned as dynamic so that callers can read StatusCode and Content without a
                // static type; exceptions while building or sending become null.
                return client.Execute(request);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Body encoding depends on the API and type pair. An Inxmail Import becomes a multipart
        /// file upload, and a RAM Authentication sends no body, only a form content-type header.
        /// Every other pair is serialized to JSON and passed to AddJsonBody.
        /// </summary>
        private dynamic PostData(string EndPoint, Enum api, Enum type, object obj, List<LanvaRia.Libraries.APIParameters> parameters)
        {
            this.EndPoint = EndPoint;

            string URL = SetBaseURL(api, type, BaseURL);

            try
            {
                RestClient client = SetRestClient(URL, User, Password, APIKey, api);

                RestRequest request = new RestRequest(EndPoint, Method.POST);

                if (api.Equals(Request.API.Inxmail) && type.Equals(Request.Type.Import))
                {
                    // Expects obj to be a File entity whose content is the CSV text; any other
                    // object makes file null and the access throws into the catch, giving null.
                    SelreNex.LanvaRia.Libraries.Raidmail.File file = obj as SelreNex.LanvaRia.Libraries.Raidmail.File;
                    string csv = file.content;
                    string tempdir = Path.GetTempPath();
                    // A GUID name keeps concurrent imports from writing to the same temporary
                    // path.
                    string uniqueFileName = System.Guid.NewGuid().ToString() + ".csv";
                    string path = Path.Combine(tempdir, uniqueFileName);

                    System.IO.File.WriteAllText(path, csv);
                    // Uploaded under the form field name "file".
                    request.AddFile("file", path, "multipart/form-data");
                }
                else if(api.Equals(Request.API.RAM) && type.Equals(Request.Type.Authentication))
                {
                    request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                }
                else
                {
                    string json = JsonConvert.SerializeObject(obj);
                    request.AddJsonBody(json);
                }

                // Parameters with a null Name or Value are skipped. For Inxmail they go through
                // AddParameter, while Rapidmail and RAM receive them as query-string entries. For
                // example, Name "recipient_deleted" and Value "import" become
                // ?recipient_deleted=import on a Rapidmail call.
                if (parameters != null)
                {
                    foreach (APIParameters parameter in parameters)
                    {
                        if (parameter.Name != null && parameter.Value != null)
                        {
                            if (api.Equals(Request.API.Inxmail))
                            {
                                request.AddParameter(parameter.Name, parameter.Value.ToString());
                            }
                            else if(api.Equals(Request.API.Rapidmail) || api.Equals(Request.API.RAM))
                            {
                                request.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                            }
                        }
                    }
                }

                return client.Execute(request);
            }
            catch
            {
                return null;
            }
        }
        public RAMAPIResponse PostRAM<T>(object @object, Client client = null) where T : class
        {
            string endpoint;

            if (typeof(T) == typeof(Product))
            {
                endpoint  = RAMEndpoints.product;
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
            else if(typeof(T) == typeof(Contract))
            {
                endpoint = RAMEndpoints.contract;
            }
            else if (typeof(T) == typeof(ContactPerson))
            {
                endpoint = $"{RAMEndpoints.client}/{client.Id}/{RAMEndpoints.contactPerson}";
            }
            else { throw new NotSupportedException(); }

            RAMAPIResponse aPIResponse = new RAMAPIResponse();
            try
            {
                int attempts = 0;
                do
                {
                    var response = PostData(endpoint, Request.API.RAM, Request.Type.Dummy, @object);
                    // The previous response object is passed in and replaced, so retries
                    // accumulate into one result.
                    aPIResponse = this.ProcessResponse<T>(response, aPIResponse, @object);
                    attempts++;
                } while (aPIResponse.aPIInformation != null && (aPIResponse.aPIInformation.detail != null && (aPIResponse.aPIInformation.detail.Equals("Service Unavailable") && attempts <= 10)));
            }
            catch (Exception ex)
            {
                // Exceptions are logged when a logger was supplied and returned as detail, not
                // rethrown.
                logger?.Error(ex);
                aPIResponse.aPIInformation = new APIInformation()
                {
                    detail = ex.Message
                };
                return aPIResponse;
            }
            return aPIResponse;
        }
        /// <summary>
        /// Requests a RAM token with the given parameters sent as query entries and no body.
        /// Returns RAMAPIResponse typed as object, or null on any exception.
        /// </summary>
        public Object PostRAMCredentials(List<LanvaRia.Libraries.APIParameters> parameters)
        {
            try
            {
                // Overwrites the shared BaseURL with the fixed authentication host, so later calls
                // on this instance also use it unless BaseURL is set again.
                BaseURL = "https://ram-integration-api.auth.eu-central-1.amazoncognito.com/";
                RAMAPIResponse aPIResponse = new RAMAPIResponse();
                int attempts = 0;
                do
                {
                    // Uses the Authentication type so that PostData sets the form content type and
                    // skips serializing the null object.
                    var response = PostData(SelreNex.LanvaRia.Libraries.RAM.Entities.RAMEndpoints.auth, Request.API.RAM, Request.Type.Authentication,null, parameters);

                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                    {

                        JObject result = JObject.Parse(response.Content);
                        // On 200 or 201 the JSON body becomes the Token and the method returns at
                        // once.
                        aPIResponse.Token = result.ToObject<Token>();
                        return aPIResponse;
                    }
                    else
                    {
                        aPIResponse.aPIInformation = new APIInformation();
                        aPIResponse.aPIInformation.detail = response.Content;
                        // Keeps the HTTP status next to the raw body so callers can tell failures
                        // apart. A 503 falls through and retries under the same "Service
                        // Unavailable" rule, up to 11 posts.
                        aPIResponse.code = response.StatusCode;

                        if (response.StatusCode != HttpStatusCode.ServiceUnavailable) { 
                            return aPIResponse; 
                        }
                    }
                    

                    attempts++;
                } while ((aPIResponse.aPIInformation.detail.Equals("Service Unavailable") && attempts <= 10));
                return aPIResponse;
            }
            catch
            {
                return null;
            }
        }
    }
}
