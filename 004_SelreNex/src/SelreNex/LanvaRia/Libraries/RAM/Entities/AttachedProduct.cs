/*
 * JSON shape of one entry in a booking's attachedProducts list. Quantity, Price and ChangePrice
 * are non-nullable, so missing JSON values read as 0 or false and are always written back.
 */
using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.RAM.Entities
{
    public class AttachedProduct
    {
        [JsonProperty("productId")]
        public Guid? ProductId { get; set; }

        [JsonProperty("periodType")]
        public string PeriodType { get; set; }

        [JsonProperty("quantity")]
        public double Quantity { get; set; }

        [JsonProperty("price")]
        public decimal Price { get; set; }

        [JsonProperty("changePrice")]
        public bool ChangePrice { get; set; }
        public AttachedProduct()
        { }
    }
}
