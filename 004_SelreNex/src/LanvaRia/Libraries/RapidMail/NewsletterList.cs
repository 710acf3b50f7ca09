/*
 * Base list model: only Name and id are serialized, as "name" and "id", and databaseID,
 * CombinedDisplayMember and AddressIDs stay local. id is virtual so subclasses can change how it
 * is serialized.
 */
using LanvaRia.Libraries;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LanvaRia.Libraries.RapidMail
{
    public class NewsletterList
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("id")]
        public virtual long? id { get; set; }

        [JsonIgnore]
        public virtual int databaseID { get; set; }

        [JsonIgnore]
        public virtual string CombinedDisplayMember { get; set; }

        [JsonIgnore]
        public virtual List<int> AddressIDs { get; set; } = new List<int>();

        /// <summary>
        /// The int Id widens to long? without loss.
        /// </summary>
        public NewsletterList(int Id, string name)
        {
            Name = name;
            id = Id;
        }

        public NewsletterList()
        {

        }

    }
}
