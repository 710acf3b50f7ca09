/*
 * Bounce statistics record that extends Statistics with the bounce category and the matched email
 * address, both read from JSON.
 */
using Newtonsoft.Json;


namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	public class Bounces : Statistics
	{
		[JsonProperty("bounceCategory")]
		public string BounceCategory { get; set; }
	
		[JsonProperty("matchedEmailAddress")]
		public string MatchedEmailAddress { get; set; }
    }
}
