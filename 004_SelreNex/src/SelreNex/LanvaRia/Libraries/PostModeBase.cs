/*
 * Supplies the IsPostMode flag that derived entities' ShouldSerialize methods check; JsonIgnore
 * keeps the flag itself out of JSON.
 */
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries
{
    public abstract class PostModeBase
    {
        [JsonIgnore]
        public bool IsPostMode { get; set; }
    }
}
