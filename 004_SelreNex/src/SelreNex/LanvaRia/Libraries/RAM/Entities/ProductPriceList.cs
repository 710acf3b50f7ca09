/*
 * One price entry of a product. Id and productId are left out of the JSON while the inherited
 * IsPostMode is true, and price, from and calculation type are always written.
 */
using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
	public class ProductPriceList: PostModeBase
	{


		[JsonProperty("price")]
		public double Price { get; set; }

		[JsonProperty("from")]
		public double From { get; set; }

		[JsonProperty("calculationType")]
		public string CalculationType { get; set; }

		[JsonProperty("id")]
		public Guid Id { get; set; }

		[JsonProperty("productId")]
		public Guid ProductId { get; set; }

		public bool ShouldSerializeId() => !IsPostMode;
		public bool ShouldSerializeProductId() => !IsPostMode;
	}
}
