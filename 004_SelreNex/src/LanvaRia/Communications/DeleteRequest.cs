/*
 * Sends HTTP DELETE calls to three back ends (RapidMail, Inxmail and RAM) through RequestData,
 * using the connection settings inherited from Request. The generic public methods pick the back
 * end by comparing the type argument T with a response class. They then hand off to a private
 * helper that builds the resource path, sends the request and maps the HTTP status onto fields of
 * a fresh response object. RAM deletes choose a path from the entity type and repeat the call
 * while the service answers 503. Exceptions raised during a request are logged through the
 * optional logger and turned into an empty APIInformation instead of being rethrown.
 */
using LanvaRia.Libraries;
using LanvaRia.Libraries.RapidMail;
using SelreNex.LanvaRia.Libraries;
using SelreNex.LanvaRia.Libraries.Inxmail.Entities;
using SelreNex.LanvaRia.Libraries.Inxmail.Lists;
using SelreNex.LanvaRia.Libraries.Inxmail.Recipients;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;



namespace LanvaRia.Communications
{
    /// <summary>
    /// Holds no state of its own beyond MaxRequests; URL, credentials, key and logger live in
    /// Request members that the constructors fill.
    /// </summary>
    public class DeleteRequest : Request
    {
        /// <summary>
        /// Set only by the third constructor; it stays 0 when either of the other constructors is
        /// used.
        /// </summary>
        public int MaxRequests;

        /// <summary>
        /// User and password variant; AuthBaseURL and logger stay unset, so the logger?.Error calls
        /// in the catch blocks do nothing.
        /// </summary>
        public DeleteRequest(string BaseURL, string User, string Password)
        {
            this.BaseURL = BaseURL;
            this.User = User;
            this.Password = Password;
        }

        /// <summary>
        /// Key-based variant; User and Password stay unset, and no logger is attached.
        /// </summary>
        public DeleteRequest(string BaseURL, string APIKey)
        {
            this.BaseURL = BaseURL;
            this.APIKey = APIKey;
        }

        /// <summary>
        /// Full variant; passing a logger is what makes the catch blocks record exceptions.
        /// </summary>
        public DeleteRequest(string BaseURL, string User, string Password, int maxRequests, string authUrl, SelreNex.Logger.IARXLogger logger)
        {
            this.BaseURL = BaseURL;
            this.User = User;
            this.Password = Password;
            MaxRequests = maxRequests;
            AuthBaseURL = authUrl;
            this.logger = logger;
        }

        #region DELETE RECIPIENT LIST
        /// <summary>
        /// T only selects the back end and must be exactly RapidMailAPIResponse or
        /// InxmailAPIResponse, otherwise NotImplementedException is thrown before any request. For
        /// RapidMail the long id is cast to int, which keeps only the low 32 bits unless the build
        /// checks overflow.
        /// </summary>
        public T DeleteRecipientLists<T>(long recipientlist_id) where T : class
        {
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                // Passing the recipientlists endpoint makes deleteRecipients build
                // "{recipientlists}/{id}" instead of its default recipients path.
                return deleteRecipients((int)recipientlist_id, SelreNex.LanvaRia.Libraries.RapidMail.RapidmailEndpoints.recipientlists) as T;
            }
            else if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailDeleteRecipientLists(recipientlist_id) as T;
            }
            else
            {
                throw new NotImplementedException();
            }
        }
        #endregion
        #region DELETE RECIPIENT FROM LIST
        /// <summary>
        /// On the RapidMail branch the recipient must be a boxed int: unboxing a boxed long or a
        /// string throws InvalidCastException. That branch sends only the recipient id to the
        /// recipients path. On the Inxmail branch the recipient must be an InxmailRecipientReceive,
        /// and the list is resolved by InxmailDeleteRecipientFromList.
        /// </summary>
        public T DeleteRecipientFromList<T>(object recipient, object list) where T : class
        {
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                return deleteRecipients((int)recipient) as T;
            }
            else if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailDeleteRecipientFromList((InxmailRecipientReceive)recipient, list) as T;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        #endregion
        #region DELETE RECIPIENT 
        /// <summary>
        /// Same dispatch rules as DeleteRecipientFromList: a boxed int for RapidMail, an
        /// InxmailRecipientReceive for Inxmail, any other T throws.
        /// </summary>
        public T DeleteRecipient<T>(object recipient) where T : class
        {
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                return deleteRecipients((int)recipient) as T;
            }
            else if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return InxmailDeleteRecipient((InxmailRecipientReceive)recipient, null) as T;
            }
            else
            {
                throw new NotImplementedException();
            }
        }
        #endregion
        #region INXMAIL 

        /// <summary>
        /// Deletes one Inxmail recipient at "{Endpoints.recipients}/{Id}". Status 0 becomes a
        /// no-connection info, 204 stores the id in Success, 401 stores it in Faliure and 404 in
        /// NotFound. Any other status returns the response with its defaults untouched.
        /// </summary>
        private object InxmailDeleteRecipient(InxmailRecipientReceive recipient, object value)
        {
            InxmailAPIResponse response = new InxmailAPIResponse();
            IRestResponse restResponse = null;
            try
            {
                restResponse = RequestData($"{Endpoints.recipients}/{recipient.Id}", Request.API.Inxmail, Request.Type.Recipients, null, Method.DELETE);

                if (restResponse == null)
                {
                    Console.WriteLine("");
                }
                if (restResponse.StatusCode == 0)//If no connection then 0 
                {
                    response.aPIInformation = SetNoConnection();
                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.NoContent)
                {

                    // Only 204 No Content counts as success here, so a 200 with a body falls
                    // through to the unmatched case.
                    response.Success = recipient.Id;

                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // ERROR takes RestSharp's ErrorMessage and status the enum name, e.g.
                    // "Unauthorized" rather than "401".
                    response.aPIInformation = new APIInformation { ERROR = restResponse.ErrorMessage, status = restResponse.StatusCode.ToString() };
                    response.Faliure = recipient.Id;
                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    response.aPIInformation = new APIInformation { ERROR = restResponse.ErrorMessage, status = restResponse.StatusCode.ToString() };
                    response.NotFound = recipient.Id;
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from the status checks, ends here and the caller
                // still gets a response object whose aPIInformation is blank.
                logger?.Error(e);
                response.aPIInformation = new APIInformation();
            }
            return response;
        }

        /// <summary>
        /// Same status mapping as InxmailDeleteRecipient, but against the list resource and keyed
        /// by the list id; e.g. list 42 sends DELETE "{InxmailEndpoints.inxmailists}/42".
        /// </summary>
        private InxmailAPIResponse InxmailDeleteRecipientLists(long recipientlist_id)
        {

            InxmailAPIResponse response = new InxmailAPIResponse();
            IRestResponse restResponse = null;
            try
            {
                restResponse = RequestData($"{InxmailEndpoints.inxmailists}/{recipientlist_id}", Request.API.Inxmail, Request.Type.RecipientLists, null, Method.DELETE);

                if (restResponse == null)
                {
                    Console.WriteLine("");
                }
                if (restResponse.StatusCode == 0)//If no connection then 0 
                {
                    response.aPIInformation = SetNoConnection();
                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.NoContent)
                {

                    response.Success = recipientlist_id;

                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    response.aPIInformation = new APIInformation { ERROR = restResponse.ErrorMessage, status = restResponse.StatusCode.ToString() };
                    response.Faliure = recipientlist_id;
                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    response.aPIInformation = new APIInformation { ERROR = restResponse.ErrorMessage, status = restResponse.StatusCode.ToString() };
                    response.NotFound = recipientlist_id;
                }
            }
            catch (Exception e)
            {
                logger?.Error(e);
                response.aPIInformation = new APIInformation();
            }
            return response;
        }

        /// <summary>
        /// Removes a recipient from one Inxmail list. The list may be given as an InxmailLists
        /// object, whose Id is used, or as a boxed long. A boxed int such as 5 fails the "is long"
        /// test and throws NotImplementedException, while 5L works.
        /// </summary>
        private InxmailAPIResponse InxmailDeleteRecipientFromList(InxmailRecipientReceive recipient, object list)
        {
            InxmailAPIResponse response = new InxmailAPIResponse();
            IRestResponse restResponse;
            long? ListID;
            if (list is InxmailLists)
            {
                ListID = (list as InxmailLists).Id;

            }
            else if (list is long) { ListID = (long)list; }
            else
            {
                throw new NotImplementedException();
            }

            // A list object with a null Id returns at once with status "400" and no request sent.
            if (!ListID.HasValue) { response.aPIInformation = new APIInformation { ERROR = "List ID is not set", status = "400" }; return response; }
            try
            {
                // e.g. list 12 and recipient 34 give DELETE
                // "{InxmailEndpoints.inxmailists}/12/recipient/34".
                restResponse = RequestData($"{InxmailEndpoints.inxmailists}/{ListID}/recipient/{recipient.Id}", Request.API.Inxmail, Request.Type.RecipientLists, null, Method.DELETE);
                if (restResponse == null)
                {
                    Console.WriteLine("");
                }
                if (restResponse.StatusCode == 0)//If no connection then 0 
                {
                    response.aPIInformation = SetNoConnection();
                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.NoContent)
                {

                    // Success, Faliure and NotFound record the recipient id, not the list id.
                    response.Success = recipient.Id;

                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    response.aPIInformation = new APIInformation { ERROR = restResponse.ErrorMessage, status = restResponse.StatusCode.ToString() };
                    response.Faliure = recipient.Id;
                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    response.aPIInformation = new APIInformation { ERROR = restResponse.ErrorMessage, status = restResponse.StatusCode.ToString() };
                    response.NotFound = recipient.Id;
                }
            }
            catch (Exception e)
            {
                logger?.Error(e);
                response.aPIInformation = new APIInformation();
            }
            return response;
        }

        #endregion

        #region RAPIDMAIL
        // METHOD : DELETE
        public RapidMailAPIResponse deleteRecipients(int recipient_id, string endPoint = null)
        {
            // Shared RapidMail delete: endPoint falls back to Endpoints.recipients when null, so
            // one routine serves both recipient and recipient-list deletes. It uses the same
            // 0/204/401/404 mapping as the Inxmail helpers.
            RapidMailAPIResponse response = new RapidMailAPIResponse();
            IRestResponse restResponse = null;
            try
            {
                // e.g. endPoint null and id 7 give "{Endpoints.recipients}/7".
                // Request.Type.Recipients is passed even when a list is being deleted.
                restResponse = RequestData($"{endPoint ?? Endpoints.recipients}/{recipient_id}", Request.API.Rapidmail, Request.Type.Recipients, null, Method.DELETE);

                if (restResponse == null)
                {
                    Console.WriteLine("");
                }
                if (restResponse.StatusCode == 0)//If no connection then 0 
                {
                    response.aPIInformation = SetNoConnection();
                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.NoContent)
                {

                    response.Success = recipient_id;

                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    response.aPIInformation = new APIInformation { ERROR = restResponse.ErrorMessage, status = restResponse.StatusCode.ToString() };
                    response.Faliure = recipient_id;
                }
                else if (restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    response.aPIInformation = new APIInformation { ERROR = restResponse.ErrorMessage, status = restResponse.StatusCode.ToString() };
                    response.NotFound = recipient_id;
                }
            }
            catch (Exception e)
            {
                logger?.Error(e);
                response.aPIInformation = new APIInformation();
            }
            return response;
        }
        #endregion


        //RAM
        #region DELETE RAM OBJECT
        public Libraries.RAMAPIResponse DeteleRAM<T>(Guid id) where T : class
        {

            // Only Product, Equipment, Client, Booking, Contract, Brand and Model map to a RAM
            // endpoint. Any other T throws before a request is sent.
            string endpoint;

            if (typeof(T) == typeof(SelreNex.LanvaRia.Libraries.RAM.Entities.Product))
            {
                endpoint = SelreNex.LanvaRia.Libraries.RAM.Entities.RAMEndpoints.product;

            }
            else
            if (typeof(T) == typeof(SelreNex.LanvaRia.Libraries.RAM.Entities.Equipment))
            {
                endpoint = SelreNex.LanvaRia.Libraries.RAM.Entities.RAMEndpoints.equipment;

            }
            else
            if (typeof(T) == typeof(SelreNex.LanvaRia.Libraries.RAM.Entities.Client))
            {
                endpoint = SelreNex.LanvaRia.Libraries.RAM.Entities.RAMEndpoints.client;

            }
            else
            if (typeof(T) == typeof(SelreNex.LanvaRia.Libraries.RAM.Entities.Booking))
            {
                endpoint = SelreNex.LanvaRia.Libraries.RAM.Entities.RAMEndpoints.booking;
            }
            else
            if (typeof(T) == typeof(SelreNex.LanvaRia.Libraries.RAM.Entities.Contract))
            {
                endpoint = SelreNex.LanvaRia.Libraries.RAM.Entities.RAMEndpoints.contract;
            }
            else
            if (typeof(T) == typeof(SelreNex.LanvaRia.Libraries.RAM.Entities.Brand))
            {
                endpoint = SelreNex.LanvaRia.Libraries.RAM.Entities.RAMEndpoints.brand;
            }
            else
            if (typeof(T) == typeof(SelreNex.LanvaRia.Libraries.RAM.Entities.Model))
            {
                endpoint = SelreNex.LanvaRia.Libraries.RAM.Entities.RAMEndpoints.model;
            }
            else
            {
                throw new NotImplementedException();
            }
            // The Guid is formatted with hyphens, e.g.
            // "{RAMEndpoints.client}/3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            endpoint = string.Format("{0}/{1}", endpoint, id);
           
            Libraries.RAMAPIResponse response = new Libraries.RAMAPIResponse();
            IRestResponse restResponse = null;
            try
            {
                // The loop retries only on 503, with no pause between tries. attempt reaches 1
                // after the first call and 11 after the eleventh, when "attempt <= 10" fails, so
                // at most eleven requests are sent.
                int attempt = 0;
                do
                {
                    restResponse = RequestData(endpoint, Request.API.RAM, Request.Type.Dummy, null, Method.DELETE);
                    if (restResponse.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // ResponseObject receives the raw body string, not a parsed entity. Any
                        // status other than 200 or 503 leaves it null and aPIInformation unset.
                        response.ResponseObject = restResponse.Content;
                        break;
                    }
                    attempt++;
                } while ((restResponse.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable && attempt <= 10));

            }
            catch (Exception e)
            {
                logger?.Error(e);
                response.aPIInformation = new APIInformation();
                // Returning here gives the same object as the normal path, now with a blank
                // APIInformation.
                return response;
            }
            return response;
        }
        #endregion  
    }
}
