using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	/// <summary>
	/// The _links object of an Inxmail resource or page. Next is absent on the last page.
	/// </summary>
	public class Links
	{
		[JsonProperty("self")]
		public Link Self { get; set; }

		[JsonProperty("next")]
		public Link Next { get; set; }

		[JsonProperty("inx:rendered-content")]
		public Link RenderedContet { get; set; }

		[JsonProperty("curies")]
		public List<Cury> Curies { get; set; }
	}

	public class Link
	{
		[JsonProperty("href")]
		public string Href { get; set; }
	}
}
