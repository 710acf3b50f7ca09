/*
 * JSON shape holding an href, a name and a templated flag, each bound by an explicit
 * Newtonsoft.Json property name.
 */
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	public class Cury
	{
		[JsonProperty("href")]
		public string Href { get; set; }
	
		[JsonProperty("name")]
		public string Name { get; set; }
	
		[JsonProperty("templated")]
		public bool Templated { get; set; }
	}}
