/*
 * Reads an import reply: a nullable numeric id and the _links object, each null when the JSON
 * omits it.
 */
using SelreNex.LanvaRia.Libraries.Inxmail.Entities;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries
{
    public class ImportResponse
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("_links")]
        public Links Links { get; set; }
        public ImportResponse()
        {
        }
    }
}
