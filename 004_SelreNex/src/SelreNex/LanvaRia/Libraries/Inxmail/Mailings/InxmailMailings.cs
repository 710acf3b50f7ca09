/*
 * Base mailing record read from JSON, with id, type, list id, name, subject, timestamps and links.
 * InxmailMailingsTypes adds the mailing state and serves as the parent of type-specific mailings.
 */
using System;
using Newtonsoft.Json;
using SelreNex.LanvaRia.Libraries.Inxmail.Entities;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Mailings
{
	public class InxmailMailings
	{
		[JsonProperty("id")] public long? Id { get; set; }

		[JsonProperty("type")] public string Type { get; set; }

		/// <summary>
		/// JSON keys in this class are all lowercase, such as listid and creationdate, unlike the
		/// camelCase mailingState used in the subclass.
		/// </summary>
		[JsonProperty("listid")] public long? ListID { get; set; }

		[JsonProperty("name")] public string Name { get; set; }

		[JsonProperty("subject")] public string Subject { get; set; }

		[JsonProperty("creationdate")] public DateTime? CreationDate { get; set; }

		[JsonProperty("modificationdate")] public DateTime? ModificationDate { get; set; }
		
		[JsonProperty("_links")]	public Links Links { get; set; }
	}

	public class InxmailMailingsTypes : InxmailMailings
	{
		[JsonProperty("mailingState")]	public string MailingState { get; set; }
	}
}
