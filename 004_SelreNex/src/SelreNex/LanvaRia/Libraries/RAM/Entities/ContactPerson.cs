/*
 * JSON shape of a contact person; in post mode only the id is dropped.
 */
using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
    public class ContactPerson : PostModeBase
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("jobTitle")]
        public string JobTitle { get; set; }

        [JsonProperty("department")]
        public string Department { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("mobile")]
        public string Mobile { get; set; }

        /// <summary>
        /// IsMain is a plain bool, so it is always written, as false when never set.
        /// </summary>
        [JsonProperty("isMain")]
        public bool IsMain { get; set; }

        [JsonProperty("externalId")]
        public string ExternalId { get; set; }

        [JsonProperty("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// ClientID stays in post-mode output; only Id is governed by IsPostMode.
        /// </summary>
        [JsonProperty("clientId")]
        public Guid? ClientID { get; set; }
        public bool ShouldSerializeId() => !IsPostMode;
    }
}
