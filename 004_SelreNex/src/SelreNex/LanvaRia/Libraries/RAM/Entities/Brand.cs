/*
 * JSON shape of a brand: a Guid id, a name, and nullable created, updated and deleted times. It
 * does not derive from PostModeBase, so all fields are always written.
 */
using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
    public class Brand
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty("deletedAt")]
        public DateTime? DeletedAt { get; set; }
    }
}
