/*
 * Supplies RestSharp requests with a Bearer token obtained through the OAuth 2.0
 * client-credentials grant. Authenticate reuses the cached token and calls RefreshTokens only when
 * no token exists or it is near expiry. RefreshTokens posts the client id and secret as form
 * fields to oauth2/token on the base URL and stores the returned token and its UTC expiry.
 */
using RestSharp;
using RestSharp.Authenticators;
using System;

namespace SelreNex.LanvaRia.Libraries
{
    public class OAuth2TokenAuthenticator : IAuthenticator
    {
        /// <summary>
        /// Token and expiry are shared between Authenticate and RefreshTokens and live as long as
        /// this authenticator instance.
        /// </summary>
        private string _accessToken;
        private DateTime _expirationDate;

        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly string _baseURL;

        public OAuth2TokenAuthenticator(string clientId, string clientSecret, string baseURL)
        {
            _clientId = clientId;
            _clientSecret = clientSecret;
            _baseURL = baseURL;
        }

        public void Authenticate(IRestClient client, IRestRequest request)
        {
            // Prüfen, ob das Token existiert oder abgelaufen ist
            if (string.IsNullOrEmpty(_accessToken) || DateTime.UtcNow.AddSeconds(30) >= _expirationDate)
            {
                // Refresh starts 30 seconds early: with ExpiresIn 3600 the check first passes 3570
                // seconds after the fetch. A failed refresh throws here, so the Authorization
                // header is never set on that request.
                RefreshTokens();
            }

            // Authorization-Header einfügen
            request.AddOrUpdateParameter("Authorization", $"Bearer {_accessToken}", ParameterType.HttpHeader);
        }

        private void RefreshTokens()
        {
            var client = new RestClient(_baseURL);
            var request = new RestRequest("oauth2/token", Method.POST);

            // Formatierung für OAuth 2.0 Client Credentials
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("grant_type", "client_credentials");
            request.AddParameter("client_id", _clientId);
            request.AddParameter("client_secret", _clientSecret);

            var response = client.Execute<TokenResponse>(request);

            if (response.IsSuccessful && response.Data != null)
            {
                _accessToken = response.Data.AccessToken;
                _expirationDate = DateTime.UtcNow.AddSeconds(response.Data.ExpiresIn);
            }
            else
            {
                throw new Exception("Authentifizierung fehlgeschlagen!");
            }
        }
    }

    public class TokenResponse
    {
        public string AccessToken { get; set; }
        public int ExpiresIn { get; set; }
    }
}
