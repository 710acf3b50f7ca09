/*
 * JSON shape of an API message: message, code, details and target, each read as a string and null
 * when absent.
 */
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries
{
    public class APIMessage
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("details")]
        public string Details { get; set; }

        [JsonProperty("target")]
        public string Target { get; set; }
        public APIMessage()
        {
        }
    }
}
