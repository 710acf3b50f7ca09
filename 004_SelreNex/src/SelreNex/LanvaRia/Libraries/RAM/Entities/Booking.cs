/*
 * JSON shape of a booking, used to read full records and, with IsPostMode set, to build a POST
 * body. In post mode the ShouldSerialize methods drop the id, the type and billing fields,
 * additional information, the price list, the audit fields, the nested contract and the releases,
 * so only fields a caller can supply are written. Attached products and warehouse distributions
 * are written in either mode.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
    public class Booking : PostModeBase
    {
        [JsonProperty("startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty("endDate")]
        public DateTime? EndDate { get; set; }

        [JsonProperty("entityId")]
        public Guid? EntityId { get; set; }

        [JsonProperty("productId")]
        public Guid? ProductId { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("changePrice")]
        public bool? ChangePrice { get; set; }

        [JsonProperty("normalUsage")]
        public double? NormalUsage { get; set; }

        [JsonProperty("normalPrice")]
        public double? NormalPrice { get; set; }

        [JsonProperty("exceptionalUsagePrice")]
        public double? ExceptionalUsagePrice { get; set; }

        [JsonProperty("periodType")]
        public string PeriodType { get; set; }

        [JsonProperty("normalUsageType")]
        public string NormalUsageType { get; set; }

        [JsonProperty("externalId")]
        public string ExternalId { get; set; }

        [JsonProperty("contractId")]
        public Guid? ContractId { get; set; }

        [JsonProperty("pickUpAddress")]
        public string PickUpAddress { get; set; }

        [JsonProperty("deliveryAddress")]
        public string DeliveryAddress { get; set; }

        [JsonProperty("selfPickUp")]
        public bool? SelfPickUp { get; set; }

        [JsonProperty("quantity")]
        public double? Quantity { get; set; }

        /// <summary>
        /// AttachedProduct has no post-mode flag, so each item is written in full whatever
        /// IsPostMode says.
        /// </summary>
        [JsonProperty("attachedProducts")]
        public List<AttachedProduct> AttachedProducts { get; set; }

        [JsonProperty("warehouseDistribution")]
        public List<WarehouseDistribution> WarehouseDistribution { get; set; }

        /// <summary>
        /// Id is a non-nullable Guid, so it always holds a value and only ShouldSerializeId keeps
        /// it out of post-mode output.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("productType")]
        public string ProductType { get; set; }

        [JsonProperty("unitType")]
        public string UnitType { get; set; }

        [JsonProperty("billingStatus")]
        public string BillingStatus { get; set; }

        [JsonProperty("additionalInformation")]
        public string AdditionalInformation { get; set; }

        [JsonProperty("priceList")]
        public object PriceList { get; set; }

        [JsonProperty("lastUpdatedById")]
        public string LastUpdatedById { get; set; }

        [JsonProperty("updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty("deletedAt")]
        public DateTime? DeletedAt { get; set; }

        /// <summary>
        /// The JSON name contract maps to DetailedContract, which is why its check is named
        /// ShouldSerializeDetailedContract.
        /// </summary>
        [JsonProperty("contract")]
        public Contract DetailedContract { get; set; }

        [JsonProperty("releases")]
        public List<Release> Releases { get; set; }

        // Bedingte Serialisierung in PostMode
        public bool ShouldSerializeId() => !IsPostMode;
        /// <summary>
        /// Each method returns false only in post mode. Newtonsoft.Json finds them by the name
        /// ShouldSerialize plus the property name, so renaming a property without its method makes
        /// that field be written again.
        /// </summary>
        public bool ShouldSerializeProductType() => !IsPostMode;
        public bool ShouldSerializeUnitType() => !IsPostMode;
        public bool ShouldSerializeBillingStatus() => !IsPostMode;
        public bool ShouldSerializeAdditionalInformation() => !IsPostMode;
        public bool ShouldSerializePriceList() => !IsPostMode;
        public bool ShouldSerializeLastUpdatedById() => !IsPostMode;
        public bool ShouldSerializeUpdatedAt() => !IsPostMode;
        public bool ShouldSerializeDeletedAt() => !IsPostMode;
        public bool ShouldSerializeDetailedContract() => !IsPostMode;
        public bool ShouldSerializeReleases() => !IsPostMode;
    }

}
