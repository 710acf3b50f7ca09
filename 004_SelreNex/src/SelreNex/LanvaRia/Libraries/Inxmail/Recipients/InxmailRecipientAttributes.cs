/*
 * Describes recipient attribute definitions. The base class carries name, type and maximum length,
 * and the Receive subclass adds id, description, timestamps and untyped links from responses.
 */
using System;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Recipients
{
	public class InxmailRecipientAttributesReceive : InxmailRecipientAttributes
	{
		
		[JsonProperty("id")]
		public int Id { get; set; }
	
		[JsonProperty("description")]
		public string Description { get; set; }
		
		[JsonProperty("creationDate")]
		public DateTime? CreationDate { get; set; }
		
		[JsonProperty("modificationDate")]
		public DateTime? ModificationDate { get; set; }

		[JsonProperty("_links")]
		public object Links { get; set; }
	}

	public class InxmailRecipientAttributes
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("maxLength")]
		public int? Length { get; set; }

		/// <summary>
		/// Newtonsoft.Json calls this method by naming convention. maxLength is written only when
		/// Type equals "TEXT" exactly, so any other type, or a null one, omits it.
		/// </summary>
		public bool ShouldSerializeLength() => Type == "TEXT";
	}
}
