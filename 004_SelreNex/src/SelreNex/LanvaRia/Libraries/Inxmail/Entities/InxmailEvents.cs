using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	// Inxmail resources that the requests deserialise. No caller reads TrackingPermission, so it
	// carries no properties of its own.

	public class InxmailSubscriptions
	{
		[JsonProperty("id")]
		public long? Id { get; set; }

		[JsonProperty("listId")]
		public long? ListId { get; set; }

		[JsonProperty("recipientId")]
		public long? RecipientId { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("date")]
		public DateTime? Date { get; set; }
	}

	public class InxmailUnsubsciptions
	{
		[JsonProperty("id")]
		public long? Id { get; set; }

		[JsonProperty("listId")]
		public long? ListId { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("date")]
		public DateTime? Date { get; set; }
	}

	public class Sendings
	{
		[JsonProperty("id")]
		public long? Id { get; set; }

		[JsonProperty("mailingId")]
		public long? MailingId { get; set; }

		[JsonProperty("sendingBegin")]
		public DateTime? SendingBegin { get; set; }

		[JsonProperty("sendingEnd")]
		public DateTime? SendingEnd { get; set; }
	}

	/// <summary>
	/// One entry of a sending's protocol: the recipient's address and whether the mail went out.
	/// </summary>
	public class SendingProtocol
	{
		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("state")]
		public string State { get; set; }
	}

	public class InxmailMailingLinks
	{
		[JsonProperty("id")]
		public long? Id { get; set; }

		[JsonProperty("mailingId")]
		public long? MailingId { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("url")]
		public string Url { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }
	}

	public class TrackingPermission
	{
	}

	/// <summary>
	/// Adds the list and the state of a recipient import to its id and links.
	/// </summary>
	public class InxmailImportResponse : ImportResponse
	{
		[JsonProperty("listId")]
		public long? ListId { get; set; }

		[JsonProperty("state")]
		public string State { get; set; }
	}

	/// <summary>
	/// The rendered content of a mailing.
	/// </summary>
	public class MailingContent
	{
		[JsonProperty("htmlText")]
		public string HtmlText { get; set; }

		[JsonProperty("plainText")]
		public string PlainText { get; set; }
	}
}
