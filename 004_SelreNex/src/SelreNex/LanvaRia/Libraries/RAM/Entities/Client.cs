/*
 * JSON shape of a client record with address, contact and credit fields and a list of contact
 * persons. Setting IsPostMode hides the id, customPriceId, organization, createdAt, updatedAt and
 * point fields for a POST request. The ShouldSerialize methods leave every other field in place.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
    public class Client : PostModeBase
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// Credit and payment values are nullable doubles, so a JSON null or a missing field reads
        /// as null, not 0.
        /// </summary>
        [JsonProperty("creditLimit")]
        public double? CreditLimit { get; set; }

        [JsonProperty("usedLimit")]
        public double? UsedLimit { get; set; }

        [JsonProperty("paymentTerms")]
        public double? PaymentTerms { get; set; }

        [JsonProperty("additionalInformation")]
        public string AdditionalInformation { get; set; }

        [JsonProperty("frameContract")]
        public bool? FrameContract { get; set; }

        [JsonProperty("selfInsurance")]
        public bool? SelfInsurance { get; set; }

        [JsonProperty("pricing")]
        public string Pricing { get; set; }

        [JsonProperty("structureId")]
        public Guid? StructureId { get; set; }

        [JsonProperty("externalId")]
        public string ExternalId { get; set; }

        [JsonProperty("website")]
        public string Website { get; set; }

        [JsonProperty("fax")]
        public string Fax { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("streetAndNumber")]
        public string StreetAndNumber { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("partnerType")]
        public string PartnerType { get; set; }

        [JsonProperty("longName")]
        public string LongName { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty("creditworthiness")]
        public string Creditworthiness { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Each ContactPerson carries its own IsPostMode. Setting the flag on the client does not
        /// reach them, so a caller must set it on each item to drop their ids.
        /// </summary>
        [JsonProperty("contactPersons")]
        public List<ContactPerson> ContactPersons { get; set; }

        /// <summary>
        /// Id is a non-nullable Guid, unlike StructureId and Organization; in post mode it is left
        /// out through ShouldSerializeId.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("customPriceId")]
        public string CustomPriceId { get; set; }

        [JsonProperty("organization")]
        public Guid? Organization { get; set; }

        [JsonProperty("createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty("point")]
        public GeoPoint Point { get; set; }

        // Bedingte Serialisierung
        // Diese Felder sollen bei einem POST-Request wegfallen!
        public bool ShouldSerializeId() => !IsPostMode;
        /// <summary>
        /// Method names must match property names, for example ShouldSerializePoint for Point, or
        /// Newtonsoft.Json ignores them and the field is always sent.
        /// </summary>
        public bool ShouldSerializeCustomPriceId() => !IsPostMode;
        public bool ShouldSerializeOrganization() => !IsPostMode;
        public bool ShouldSerializeCreatedAt() => !IsPostMode;
        public bool ShouldSerializeUpdatedAt() => !IsPostMode;
        public bool ShouldSerializePoint() => !IsPostMode;
    }
}
