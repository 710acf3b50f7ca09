/*
 * Sends HTTP PATCH requests to the services named by the API enum: Inxmail and Rapidmail recipient
 * updates, and RAM entity updates. Every public path goes through PatchData, which builds the URL
 * and client with the inherited SetBaseURL and SetRestClient helpers, serializes the object to
 * JSON and executes the request. The recipient methods turn the raw response into a typed result:
 * a 200 body becomes the recipient and any other body becomes APIInformation. Patch<T> builds its
 * endpoint from the entity type and its Id, and retries while the service reports it is
 * unavailable. Credentials, API key, logger and base URLs are kept on the instance by the
 * constructors.
 */
using System;
using System.Reflection;
using LanvaRia.Libraries;
using LanvaRia.Libraries.RapidMail;
using SelreNex.LanvaRia.Libraries;
using SelreNex.LanvaRia.Libraries.Inxmail.Recipients;
using SelreNex.LanvaRia.Libraries.RAM.Entities;
using SelreNex.Logger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace LanvaRia.Communications
{
    public class PatchRequest : Request

    {
        #region constructor
        public PatchRequest(string BaseURL, string User, string Password) 
        {
            this.BaseURL = BaseURL;
            this.User = User;
            this.Password = Password;

        }
        public PatchRequest(string BaseURL, string User, string Password, IARXLogger logger) 
        {
            this.BaseURL = BaseURL;
            this.User = User;
            this.Password = Password;
            this.logger = logger;

        }
        /// <summary>
        /// The authURL argument is stored as AuthBaseURL; nothing in this class reads it directly.
        /// </summary>
        public PatchRequest(string URL, string User, string Password, string authURL, IARXLogger logger)
        {
            this.BaseURL = URL;
            this.User = User;
            this.Password = Password;
            this.AuthBaseURL = authURL;
            this.logger = logger;
        }

        /// <summary>
        /// Key-based constructors store APIKey, which PatchData passes to SetRestClient alongside
        /// User and Password.
        /// </summary>
        public PatchRequest(string BaseURL, string APIKey)
        {

            this.APIKey = APIKey;
        }
        public PatchRequest(string BaseURL, string APIKey, IARXLogger logger)
        {

            this.APIKey = APIKey;
            this.logger = logger;
        }

        #endregion
        #region public method

        /// <summary>
        /// Dispatches on T, not on the recipient's runtime type. A recipient of the wrong class
        /// throws InvalidCastException, and any other T throws NotImplementedException.
        /// </summary>
        public T PatchRecipient <T>(object recipient, long? recipient_id) where T : class
        {
            if (typeof(T) == typeof(InxmailAPIResponse))
            {
                return PatchRecipient((InxmailRecipient)recipient, recipient_id) as T;
            }
            if (typeof(T) == typeof(RapidMailAPIResponse))
            {
                // Converting the nullable id to int needs a value, so null throws
                // InvalidOperationException. Under default unchecked conversion, values above
                // int.MaxValue wrap.
                return PatchRecipient((Recipient)recipient, (int)recipient_id) as T;
            }
            throw new NotImplementedException();

        }

        private InxmailAPIResponse PatchRecipient(InxmailRecipient recipient, long? recipient_id)
        {
            InxmailAPIResponse response = new InxmailAPIResponse();


            // Inxmail identifies the recipient by its e-mail in the path.
            IRestResponse restResponse = PatchData($"{Endpoints.recipients}/{recipient.Email}", API.Inxmail, Type.Recipients, recipient);

            // Null comes from PatchData's exception path. StatusCode 0 means RestSharp received no
            // HTTP response at all.
            if (restResponse == null || restResponse.StatusCode == 0)
            {
                 response.aPIInformation = SetNoConnection();
                return response;
            }

            try
            {
                // A body that is not a JSON object makes Parse throw, which the catch reports the
                // same way as a lost connection.
                var resJObject = JObject.Parse(restResponse.Content);
                response.Recipient = restResponse.StatusCode == System.Net.HttpStatusCode.OK ? resJObject.ToObject<InxmailRecipientReceive>() : null;
                // When the status is an error (any JSON object maps to a recipient), the body is
                // read as error information instead.
                if (response.Recipient == null)
                {
                    response.aPIInformation = resJObject.ToObject<APIInformation>();
                }
                return response;
            }
            catch (Exception e)
            {
                logger?.Error(e);
                response.aPIInformation = SetNoConnection();
                return response;
            }



        }



        public RapidMailAPIResponse PatchRecipient(Recipient recipient, int recipient_id)
        {
            RapidMailAPIResponse response = new RapidMailAPIResponse();

            // Rapidmail identifies the recipient by its numeric id in the path.
            IRestResponse restResponse = PatchData($"{Endpoints.recipients}/{recipient_id}", API.Rapidmail, Type.Recipients, recipient);

            if (restResponse == null || restResponse.StatusCode == 0)
            {
                response.aPIInformation = SetNoConnection();
                return response;
            }

            try
            {
                var resJObject = JObject.Parse(restResponse.Content);
                // Only a 200 status is mapped to the recipient; any other status leaves it null so
                // the body is read as APIInformation.
                response.recipientReceive = restResponse.StatusCode == System.Net.HttpStatusCode.OK ? resJObject.ToObject<RecipientReceive>() : null;
                if (response.recipientReceive == null)
                {
                    response.aPIInformation = resJObject.ToObject<APIInformation>();
                }
                return response;
            }
            catch (Exception e)
            {
                logger?.Error(e);
                response.aPIInformation = SetNoConnection();
                return response;
            }



        }





        /// <summary>
        /// Returns the RestSharp response as dynamic, or null when building or executing the
        /// request throws.
        /// </summary>
        private dynamic PatchData(string EndPoint, System.Enum api, System.Enum Type, object obj)
        {
            // The endpoint is recorded on the instance as well as passed to the RestRequest below.
            this.EndPoint = EndPoint;


            string URL = SetBaseURL(api, Type, this.BaseURL);

            try
            {
                var client = SetRestClient(URL, User, Password, APIKey, api);


                var request = new RestRequest(EndPoint, Method.PATCH);
                var jsonBody = JsonConvert.SerializeObject(obj);
                if (api.Equals(API.Inxmail))
                {
                    // Inxmail receives the JSON with the merge-patch media type, so only the
                    // fields present in the body are changed.
                    request.AddParameter("application/merge-patch+json", jsonBody, ParameterType.RequestBody);
                }
                else
                {
                    request.AddJsonBody(jsonBody);

                }

                return client.Execute(request);
            }
            catch (Exception e)
            {
                logger?.Error(e);

                return null;

            }

        }
        #endregion


        #region RAM

        /// <summary>
        /// RAM API Request ( methode : PATCH)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="object"></param>
        /// <returns>RAM Response with all informations</returns>
        public RAMAPIResponse Patch<T>(object @object, Client client = null) where T : class
        {

            // The Id is read by reflection, so any object with a readable public Id property can
            // be patched.
            var type = @object.GetType();

            string EndPoint;


            object id = null;
            var prop = type.GetProperty("Id");
            if (prop != null && prop.CanRead)
            {
                id = prop.GetValue(@object);

                Console.WriteLine(id);
            }

            RAMAPIResponse responseObject = new RAMAPIResponse();



            // Without an Id no request is sent and an empty response is returned.
            if (id == null)
            {

                return responseObject;
            }
            // The endpoint is chosen by T. For example, a Product with Id 42 gives "{product
            // endpoint}/42".
            if (typeof(T) == typeof(Product))
            {
              EndPoint = string.Format("{0}/{1}", RAMEndpoints.product, id);
            }
            else if (typeof(T) == typeof(Equipment))
            {
                EndPoint = string.Format("{0}/{1}", RAMEndpoints.equipment, id);

            }
            else if (typeof(T) == typeof(Client))
            {
                EndPoint = string.Format("{0}/{1}", RAMEndpoints.client, id);

            }
            else if (typeof(T) == typeof(Booking))
            {
                EndPoint = string.Format("{0}/{1}", RAMEndpoints.booking, id);
            }
            else if (typeof(T) == typeof(Contract))
            {
                EndPoint = string.Format("{0}/{1}", RAMEndpoints.contract, id);
            }
            else if(typeof(T) == typeof(ContactPerson))
            {
                // Contact persons sit under their client, so client must be supplied here; its Id
                // forms the parent segment.
                EndPoint = $"{RAMEndpoints.client}/{client.Id}/{RAMEndpoints.contactPerson}/{id}";
            }
            else
            {
                throw new NotImplementedException();
            }
        

          
            
            try {
                int attempts = 0;
                // The loop ends at once when there is no error detail, or when the detail is
                // anything other than "Service Unavailable". Otherwise it repeats while attempts
                // is at most 10, so up to 11 requests are sent in total.
                do
                {
                    var data = PatchData(EndPoint, API.RAM, Type.Dummy, @object);

                    responseObject = ProcessResponse<T>(data, responseObject, @object);
                    if (responseObject.aPIInformation == null || responseObject.aPIInformation.detail == null)
                    {
                        break;
                    }
                    attempts++;

                } while ((responseObject.aPIInformation.detail.Equals("Service Unavailable") && attempts <= 10));


            }
            catch (Exception e)
            {
                logger?.Error(e);

                // An exception's message becomes the error detail and the partial response is
                // returned.
                responseObject.aPIInformation = new APIInformation() { detail = e.Message };
                return responseObject;
            }




            return responseObject;
        }
        #endregion





    }
}
