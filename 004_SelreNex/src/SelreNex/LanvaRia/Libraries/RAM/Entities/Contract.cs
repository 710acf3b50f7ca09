/*
 * JSON shape of a contract with site, address and contact details. With IsPostMode set, the id,
 * author, organization, contactPosition, timestamps and bookings are left out, so a POST body
 * carries only the caller-supplied fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
    public class Contract : PostModeBase
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("pickUpAddress")]
        public string PickUpAddress { get; set; }

        [JsonProperty("deliveryAddress")]
        public string DeliveryAddress { get; set; }

        [JsonProperty("selfPickUp")]
        public bool? SelfPickUp { get; set; }

        [JsonProperty("clientId")]
        public Guid? ClientId { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// Dates are nullable, so an absent startDate or endDate reads as null.
        /// </summary>
        [JsonProperty("startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty("endDate")]
        public DateTime? EndDate { get; set; }

        [JsonProperty("structureId")]
        public Guid? StructureId { get; set; }

        [JsonProperty("externalId")]
        public string ExternalId { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("constructionName")]
        public string ConstructionName { get; set; }

        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("contactName")]
        public string ContactName { get; set; }

        /// <summary>
        /// contractPosition and contactPosition are separate JSON fields. Only ContactPosition is
        /// hidden in post mode, and ContractPosition is always written.
        /// </summary>
        [JsonProperty("contractPosition")]
        public string ContractPosition { get; set; }

        [JsonProperty("contactPhone")]
        public string ContactPhone { get; set; }

        [JsonProperty("contactEmail")]
        public string ContactEmail { get; set; }

        [JsonProperty("additionalInformation")]
        public string AdditionalInformation { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        /// <summary>
        /// Unlike the point on Client, this one has no ShouldSerialize method, so it is written in
        /// post mode too.
        /// </summary>
        [JsonProperty("point")]
        public Point Point { get; set; }

        /// <summary>
        /// Id is a non-nullable Guid; ShouldSerializeId is what keeps it out of post-mode output.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("author")]
        public Guid? Author { get; set; }

        [JsonProperty("organization")]
        public Guid? Organization { get; set; }

        [JsonProperty("contactPosition")]
        public string ContactPosition { get; set; }

        [JsonProperty("createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Bookings are held as untyped objects, so Newtonsoft.Json reads each entry as a raw JSON
        /// token rather than a Booking.
        /// </summary>
        [JsonProperty("bookings")]
        public List<object> Bookings { get; set; }

        // Bedingte Serialisierung
        public bool ShouldSerializeId() => !IsPostMode;
        public bool ShouldSerializeAuthor() => !IsPostMode;
        public bool ShouldSerializeOrganization() => !IsPostMode;
        public bool ShouldSerializeContactPosition() => !IsPostMode;
        public bool ShouldSerializeCreatedAt() => !IsPostMode;
        public bool ShouldSerializeUpdatedAt() => !IsPostMode;
        public bool ShouldSerializeBookings() => !IsPostMode;
    }
}
