/*
 * Holds editor content as a Base64-encoded XML string, together with its _links block, mapped
 * through Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
	public class EditorContent
	{
		[JsonProperty("xmlContentBase64")]
		public string XMLContentBase64 { get; set; }
		
		[JsonProperty("_links")]
		public Links Links { get; set; }
	}
}
