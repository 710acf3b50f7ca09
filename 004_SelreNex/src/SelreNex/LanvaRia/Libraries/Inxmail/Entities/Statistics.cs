using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	/// <summary>
	/// The fields that clicks, bounces and web-beacon hits share: the reaction, its sending,
	/// mailing and recipient, and when it happened.
	/// </summary>
	public class Statistics
	{
		[JsonProperty("id")]
		public long? Id { get; set; }

		[JsonProperty("sendingId")]
		public long? SendingId { get; set; }

		[JsonProperty("mailingId")]
		public long? MailingId { get; set; }

		[JsonProperty("recipientId")]
		public long? RecipientId { get; set; }

		[JsonProperty("date")]
		public DateTime? Date { get; set; }
	}

	public class WebBeaconHits : Statistics
	{
	}

	// Mailing statistics that the requests only deserialise; no member of them is read, so they
	// carry no properties of their own.

	public class ResponseStatistics
	{
	}

	public class SendingStatistics
	{
	}
}
