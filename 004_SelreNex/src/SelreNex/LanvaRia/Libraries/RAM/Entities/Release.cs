/*
 * Release record with optional start and end dates, a double percentage, a decimal price after
 * discount, a reason, an author, an organization and an external id. Unlike the other RAM records
 * shown here, its id is a string, not a Guid.
 */
using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public class Release
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("startDate")]
		public DateTime? StartDate { get; set; }

		[JsonProperty("endDate")]
		public DateTime? EndDate { get; set; }

		[JsonProperty("percentage")]
		public double Percentage { get; set; }

		[JsonProperty("priceAfterDiscount")]
		public decimal PriceAfterDiscount { get; set; }

		[JsonProperty("reason")]
		public string Reason { get; set; }

		[JsonProperty("author")]
		public string Author { get; set; }

		[JsonProperty("organizationId")]
		public Guid? OrganizationId { get; set; }

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }
	}
}
