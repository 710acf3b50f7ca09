/*
 * Click statistics record that extends Statistics with a tracking hash and an integer link id from
 * JSON.
 */
using Newtonsoft.Json;


namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	public class Clicks : Statistics
	{
		[JsonProperty("trackingHash")]
		public string TrackingHash { get; set; }
	
		[JsonProperty("linkId")]
		public int LinkId { get; set; }
	}
}
