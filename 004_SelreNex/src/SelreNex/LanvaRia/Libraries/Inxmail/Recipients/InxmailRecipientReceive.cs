/*
 * Recipient as read from a response. It adds a nullable id, a last-modified time, an unavailable
 * flag, links and a lowerEmail value to the base email and attributes.
 */
using System;
using Newtonsoft.Json;
using SelreNex.LanvaRia.Libraries.Inxmail.Entities;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Recipients
{
	public class InxmailRecipientReceive: InxmailRecipient
	{
        /// <summary>
        ///  Id des Recipients im Inxmail
        ///  </summary>
        [JsonProperty("id")]
		public long? Id { get; set; }

        
        [JsonProperty("last_modified")]
		public DateTime? Last_modified { get; set; }

       
        [JsonProperty("unavailable")]
		public bool Unavailable { get; set; }
        
        [JsonProperty("_links")]
        public Links Links { get; set; }
        
        /// <summary>
        /// This is a public field, not a property, preset to an empty string. Newtonsoft.Json still
        /// maps it, because it handles public fields by default.
        /// </summary>
        [JsonProperty("lowerEmail")]
        public string LowerEmail = "";
    }
}
