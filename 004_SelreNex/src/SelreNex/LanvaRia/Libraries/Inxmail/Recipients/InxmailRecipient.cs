/*
 * Recipient payload with an email address and a string-keyed dictionary whose values may be of any
 * type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Recipients
{
	public class InxmailRecipient
	{
		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("attributes")] public Dictionary<string, object> Attributes { get; set; }
	}
}
