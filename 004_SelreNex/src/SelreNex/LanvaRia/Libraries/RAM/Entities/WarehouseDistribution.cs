/*
 * Pairs a warehouse id string with a double quantity, so fractional amounts are allowed.
 */
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public class WarehouseDistribution
	{
		[JsonProperty("warehouseId")]
		public string WarehouseId { get; set; }

		[JsonProperty("quantity")]
		public double Quantity { get; set; }
	}
}
