/*
 * Equipment record exchanged as JSON, with a single switch for output: the inherited IsPostMode
 * flag. Properties from title through inactive are always written. Every property from id onward
 * has a ShouldSerialize method that Newtonsoft.Json looks up by naming convention, so setting
 * IsPostMode to true before serializing drops that whole block. The same object can therefore be
 * filled from a full response and then written back as a smaller post-mode body. These methods
 * have no effect on deserialization.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public class Equipment : PostModeBase
	{
		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("invNumber")]
		public string InvNumber { get; set; }

		/// <summary>
		/// Related records are referenced by nullable Guids, and a null value is written as JSON
		/// null under Newtonsoft.Json's default null handling.
		/// </summary>
		[JsonProperty("categoryId")]
		public Guid? CategoryId { get; set; }

		[JsonProperty("brandId")]
		public Guid? BrandId { get; set; }

		[JsonProperty("modelId")]
		public Guid? ModelId { get; set; }

		/// <summary>
		/// Year is a non-nullable int, so a missing key leaves 0 and a JSON null makes
		/// deserialization fail.
		/// </summary>
		[JsonProperty("year")]
		public int Year { get; set; }

		[JsonProperty("productId")]
		public Guid? ProductId { get; set; }

		/// <summary>
		/// Keys mix snake_case and camelCase, so each JSON name is fixed per property instead of by
		/// a naming strategy.
		/// </summary>
		[JsonProperty("last_client_service")]
		public DateTime? LastClientService { get; set; }

		[JsonProperty("structureId")]
		public Guid? StructureId { get; set; }

		[JsonProperty("special_number")]
		public string SpecialNumber { get; set; }

		[JsonProperty("responsible_person")]
		public Guid? ResponsiblePerson { get; set; }

		[JsonProperty("weight")]
		public double? Weight { get; set; }

		[JsonProperty("workingHours")]
		public double? WorkingHours { get; set; }

		[JsonProperty("price")]
		public decimal? Price { get; set; }

		[JsonProperty("month")]
		public int? Month { get; set; }

		[JsonProperty("operatingHoursTotal")]
		public double? OperatingHoursTotal { get; set; }

		[JsonProperty("productLine")]
		public string ProductLine { get; set; }

		[JsonProperty("subtitle")]
		public string Subtitle { get; set; }

		[JsonProperty("bgl_number")]
		public string BglNumber { get; set; }

		[JsonProperty("articleNr")]
		public string ArticleNr { get; set; }

		[JsonProperty("quickCoupler")]
		public string QuickCoupler { get; set; }

		[JsonProperty("serial_number")]
		public string SerialNumber { get; set; }

		[JsonProperty("additionalInformation")]
		public string AdditionalInformation { get; set; }

		[JsonProperty("unique_equipment_id")]
		public string UniqueEquipmentId { get; set; }

		[JsonProperty("beaconVendor")]
		public string BeaconVendor { get; set; }

		[JsonProperty("beaconId")]
		public string BeaconId { get; set; }

		[JsonProperty("beaconType")]
		public string BeaconType { get; set; }

		/// <summary>
		/// The JSON key is the uppercase RFID, while the property is named Rfid.
		/// </summary>
		[JsonProperty("RFID")]
		public string Rfid { get; set; }

		[JsonProperty("trackingTag")]
		public string TrackingTag { get; set; }

		[JsonProperty("warehouseId")]
		public string WarehouseId { get; set; }

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }

		/// <summary>
		/// Properties typed as object receive whatever token arrives, for example a JObject for a
		/// JSON object or a plain string or number for a scalar.
		/// </summary>
		[JsonProperty("specifications")]
		public object Specifications { get; set; }

		[JsonProperty("additional_specifications")]
		public object AdditionalSpecifications { get; set; }

		[JsonProperty("inactive")]
		public object Inactive { get; set; }


		/// <summary>
		/// From here on, each property is paired with a ShouldSerialize method below and is left
		/// out of the output whenever IsPostMode is true. Id is a non-nullable Guid, so it stays
		/// Guid.Empty if the key is missing.
		/// </summary>
		[JsonProperty("id")]
		public Guid Id { get; set; }

		[JsonProperty("organizationId")]
		public Guid? OrganizationId { get; set; }

		[JsonProperty("category")]
		public object Category { get; set; }

		[JsonProperty("plateNumber")]
		public string PlateNumber { get; set; }

		[JsonProperty("parentId")]
		public string ParentId { get; set; }

		[JsonProperty("installation")]
		public object Installation { get; set; }

		/// <summary>
		/// Lists of object hold raw JSON tokens, and a missing key leaves the list null instead of
		/// empty.
		/// </summary>
		[JsonProperty("inventory")]
		public List<object> Inventory { get; set; }

		[JsonProperty("structureIds")]
		public List<Guid> StructureIds { get; set; }

		[JsonProperty("operating_weight")]
		public double? OperatingWeight { get; set; }

		[JsonProperty("calculating_criteria")]
		public string CalculatingCriteria { get; set; }

		[JsonProperty("workingHoursPrice")]
		public decimal? WorkingHoursPrice { get; set; }

		[JsonProperty("calculating_conditions")]
		public object CalculatingConditions { get; set; }

		[JsonProperty("active")]
		public bool? Active { get; set; }

		[JsonProperty("media")]
		public List<object> Media { get; set; }

		[JsonProperty("isSyncedLectura")]
		public bool? IsSyncedLectura { get; set; }

		[JsonProperty("equipmentMedia")]
		public List<object> EquipmentMedia { get; set; }

		[JsonProperty("typeplateMedia")]
		public List<object> TypeplateMedia { get; set; }

		[JsonProperty("qrMedia")]
		public List<object> QrMedia { get; set; }

		[JsonProperty("otherMedia")]
		public List<object> OtherMedia { get; set; }

		[JsonProperty("isChild")]
		public bool? IsChild { get; set; }

		[JsonProperty("createdAt")]
		public DateTime? CreatedAt { get; set; }

		[JsonProperty("updatedAt")]
		public DateTime? UpdatedAt { get; set; }

		/// <summary>
		/// Each method returns the same negated flag, so the block is included or excluded as a
		/// whole. Renaming a property without renaming its method makes the serializer ignore the
		/// method, and that property is then written even in post mode.
		/// </summary>
		public bool ShouldSerializeId() => !IsPostMode;
		public bool ShouldSerializeOrganizationId() => !IsPostMode;
		public bool ShouldSerializeCategory() => !IsPostMode;
		public bool ShouldSerializePlateNumber() => !IsPostMode;
		public bool ShouldSerializeParentId() => !IsPostMode;
		public bool ShouldSerializeInstallation() => !IsPostMode;
		public bool ShouldSerializeInventory() => !IsPostMode;
		public bool ShouldSerializeStructureIds() => !IsPostMode;
		public bool ShouldSerializeOperatingWeight() => !IsPostMode;
		public bool ShouldSerializeCalculatingCriteria() => !IsPostMode;
		public bool ShouldSerializeWorkingHoursPrice() => !IsPostMode;
		public bool ShouldSerializeCalculatingConditions() => !IsPostMode;
		public bool ShouldSerializeActive() => !IsPostMode;
		public bool ShouldSerializeMedia() => !IsPostMode;
		public bool ShouldSerializeIsSyncedLectura() => !IsPostMode;
		public bool ShouldSerializeEquipmentMedia() => !IsPostMode;
		public bool ShouldSerializeTypeplateMedia() => !IsPostMode;
		public bool ShouldSerializeQrMedia() => !IsPostMode;
		public bool ShouldSerializeOtherMedia() => !IsPostMode;
		public bool ShouldSerializeIsChild() => !IsPostMode;
		public bool ShouldSerializeCreatedAt() => !IsPostMode;
		public bool ShouldSerializeUpdatedAt() => !IsPostMode;
	}
}
