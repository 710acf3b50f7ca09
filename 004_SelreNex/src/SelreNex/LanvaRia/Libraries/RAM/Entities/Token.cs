/*
 * OAuth 2.0 style token response: the access token, its lifetime in seconds from expires_in, and
 * the token type.
 */
using Newtonsoft.Json;


namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public class Token
	{
		[JsonProperty("access_token")]
		public string AccessToken { get; set; }

		[JsonProperty("expires_in")]
		public int ExpiresIn { get; set; }

		[JsonProperty("token_type")]
		public string TokenType { get; set; }
	}
}
