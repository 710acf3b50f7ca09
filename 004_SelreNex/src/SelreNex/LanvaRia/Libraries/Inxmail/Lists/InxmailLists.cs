/*
 * Models a mailing list in two shapes. InxmailListsPost holds the writable fields for a request
 * body and keeps the inherited id out of the JSON. InxmailLists adds the response-only id,
 * timestamps and recipient count. A fetched InxmailLists can be turned into a post body through
 * the copy constructor, which copies the name, id, sender, reply-to, type and description.
 */
using System;
using LanvaRia.Libraries.RapidMail;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Lists
{
	public class InxmailListsPost : NewsletterList
		{
			[JsonProperty("senderAddress")] public string SenderAddress { get; set; }

			[JsonProperty("senderName")] public string SenderName { get; set; }

			[JsonProperty("replyToAddress")] public string ReplyToAddress { get; set; }

			[JsonProperty("replyToName")] public string ReplyToName { get; set; }

			[JsonProperty("type")] public string Type { get; set; }

			[JsonProperty("description")] public string Description { get; set; }
			
			/// <summary>
			/// JsonIgnore on this override drops the inherited id from both serialization and
			/// deserialization, so the request body never carries it.
			/// </summary>
			[JsonIgnore]
			public override long? id { get; set; }
			
			public InxmailListsPost(InxmailLists inxmailLists)
			{
				Name = inxmailLists.Name;
				// The incoming list's own Id is stored in the inherited id, where it is kept in
				// memory but never serialized.
				id = inxmailLists.Id;		
				SenderAddress = inxmailLists.SenderAddress;
				SenderName = inxmailLists.SenderName;
				ReplyToAddress = inxmailLists.ReplyToAddress;
				ReplyToName = inxmailLists.ReplyToName;
				Type = inxmailLists.Type;
				Description = inxmailLists.Description;
			}

			public InxmailListsPost() { }
		}
		
    public class InxmailLists : InxmailListsPost
    {
	    /// <summary>
	    /// The new modifier hides the inherited member, so a response's "id" key lands here rather
	    /// than in the ignored id.
	    /// </summary>
	    [JsonProperty("id")]
	    public new long? Id { get; set; }

	    [JsonProperty("creationDate")] 
	    public DateTime? CreationDate { set; get; }
	    
	    [JsonProperty("modificationDate")] 
	    public DateTime? ModificationDate { set; get; }
	    
	    [JsonProperty("recipientCount")] 
	    public int RecipientCount { set; get; }

		/// <summary>
		/// Delegates to the base copy constructor, so only the fields that constructor assigns are
		/// copied.
		/// </summary>
		public InxmailLists(InxmailLists inxmailLists):base(inxmailLists) {}

		public InxmailLists() { }
    }
}
