/*
 * Product record using the same post-mode switch as Equipment. Title through priceList are always
 * written. Id, timestamps, author, organization, custom price list, attachments and attachedTo are
 * left out when the inherited IsPostMode is true. Each nested ProductPriceList entry decides its
 * own id and productId output through its own ShouldSerialize methods.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public class Product: PostModeBase
	{
		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }

		[JsonProperty("number")]
		public string Number { get; set; }

		[JsonProperty("additionalInformation")]
		public string AdditionalInformation { get; set; }

		/// <summary>
		/// DefaultQuantity is a non-nullable double, so a missing key leaves 0.
		/// </summary>
		[JsonProperty("defaultQuantity")]
		public double DefaultQuantity { get; set; }

		[JsonProperty("defaultPeriodType")]
		public string DefaultPeriodType { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("unitType")]
		public string UnitType { get; set; }

		[JsonProperty("priceList")]
		public List<ProductPriceList> PriceList { get; set; }


		[JsonProperty("id")]
		public Guid Id { get; set; }

		/// <summary>
		/// CreatedAt and UpdatedAt are non-nullable, so a missing key leaves DateTime.MinValue and
		/// a JSON null makes deserialization fail.
		/// </summary>
		[JsonProperty("createdAt")]
		public DateTime CreatedAt { get; set; }

		[JsonProperty("updatedAt")]
		public DateTime UpdatedAt { get; set; }

		[JsonProperty("authorId")]
		public Guid? AuthorId { get; set; }

		[JsonProperty("organizationId")]
		public Guid? OrganizationId { get; set; }

		[JsonProperty("customPriceList")]
		public List<object> CustomPriceList { get; set; }

		[JsonProperty("attachments")]
		public List<object> Attachments { get; set; }

		[JsonProperty("attachedTo")]
		public List<object> AttachedTo { get; set; }

		/// <summary>
		/// Newtonsoft.Json finds each method by its ShouldSerialize-plus-property-name pattern, and
		/// a false result drops that property from the output.
		/// </summary>
		public bool ShouldSerializeId() => !IsPostMode;
		public bool ShouldSerializeCreatedAt() => !IsPostMode;
		public bool ShouldSerializeUpdatedAt() => !IsPostMode;
		public bool ShouldSerializeAuthorId() => !IsPostMode;
		public bool ShouldSerializeOrganizationId() => !IsPostMode;
		public bool ShouldSerializeCustomPriceList() => !IsPostMode;
		public bool ShouldSerializeAttachments() => !IsPostMode;
		public bool ShouldSerializeAttachedTo() => !IsPostMode;
	}
}
