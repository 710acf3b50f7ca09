using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	// Inxmail resources that the requests deserialise. No caller reads InxmailSubscriptions,
	// InxmailMailingLinks or TrackingPermission, so those carry no properties of their own.

	public class InxmailSubscriptions
	{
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
