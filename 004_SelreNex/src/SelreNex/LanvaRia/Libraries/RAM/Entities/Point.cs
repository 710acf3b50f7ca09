/*
 * Another lng and lat pair of doubles, with the same shape as GeoPoint but declared as a separate
 * type.
 */
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	/// <summary>
	/// Geografische Positionsdaten
	/// </summary>
	public class Point
	{
		[JsonProperty("lng")]
		public double Lng { get; set; }

		[JsonProperty("lat")]
		public double Lat { get; set; }
	}
}
