/*
 * Longitude and latitude as doubles, mapped from the lng and lat keys.
 */
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{

	public class GeoPoint
	{
		[JsonProperty("lng")]
		public double Lng { get; set; }

		[JsonProperty("lat")]
		public double Lat { get; set; }
	}
}
