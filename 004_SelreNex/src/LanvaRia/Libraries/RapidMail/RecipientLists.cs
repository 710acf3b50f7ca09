/*
 * RapidMail recipient-list models. RecipientList extends NewsletterList with text settings and
 * overrides id with JsonIgnore, so its serialized form has no id. RecipientListReceive adds
 * created and updated and hides id again with new, and RecipientLists_Collection wraps a private
 * list.
 */
using LanvaRia.Libraries;
using Newtonsoft.Json;
using RestSharp.Extensions;
using System;
using System.Collections.Generic;

namespace LanvaRia.Libraries.RapidMail
{
    public class RecipientList : NewsletterList
    {
      
        public string description { get; set; }
        public string unsubscribe_blacklist { get; set; }
        public string recipient_subscribe_email { get; set; }
        [JsonProperty("default")]
        public string Default { get; set; }
        /// <summary>
        /// The override repeats the base accessors but drops "id" from RecipientList JSON.
        /// </summary>
        [JsonIgnore]
        public override long? id { get; set; }

        public RecipientList(string name)
        {
            Name = name;
        }
        /// <summary>
        /// Copies only the name and the three text settings; id, Default and the timestamps are not
        /// carried over.
        /// </summary>
        public RecipientList(RecipientListReceive recipientListReceive)
        {
            Name = recipientListReceive.Name;
            description = recipientListReceive.description;
            unsubscribe_blacklist = recipientListReceive.unsubscribe_blacklist;
            recipient_subscribe_email = recipientListReceive.recipient_subscribe_email;
        }
        public RecipientList()
        {
        }
    }

    public class RecipientListReceive : RecipientList
    {
        public DateTime created { get; set; }
        public DateTime updated { get; set; }

        /// <summary>
        /// Because this hides rather than overrides, a RecipientListReceive seen as RecipientList
        /// or NewsletterList reads the other, inherited id: after RecipientListReceive(3, "a"),
        /// ((NewsletterList)x).id is still null.
        /// </summary>
        public new long? id { get; set; }
        /// <summary>
        /// Also hides the inherited databaseID, with the same split between the two views of one
        /// object.
        /// </summary>
        public int databaseID { get; set; }

        public RecipientListReceive()
        {

        }

        /// <summary>
        /// Sets the hiding id, not the inherited one.
        /// </summary>
        public RecipientListReceive(int id,string name)
        {
            this.id = id;
            Name = name;
        }


    }

    public class RecipientLists_Collection
    {

        /// <summary>
        /// Created empty in the constructor and never exposed outside the class.
        /// </summary>
        private List<RecipientList> recipientLists;

        public RecipientLists_Collection()
        {
            recipientLists = new List<RecipientList>();
        }

    }

}
