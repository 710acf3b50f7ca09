/*
 * Maps the JSON _embedded block, whose keys carry an inx: prefix, to one typed property per key. A
 * key missing from a response leaves its property null, so callers must check whichever entry they
 * expect.
 */
using SelreNex.LanvaRia.Libraries.Inxmail.Recipients;
using Newtonsoft.Json;

namespace SelreNex.LanvaRia.Libraries.Inxmail.Entities
{
    public class Embedded
    {
        [JsonProperty("inx:recipient")] public InxmailRecipientReceive RecipientReceive { get; set; }
        
        [JsonProperty("inx:response-statistics")] public ResponseStatistics ResponseStatistics { get; set; }

        [JsonProperty("inx:sending-statistics")] public SendingStatistics SendingStatistics { get; set; }

        [JsonProperty("inx:editor-content")] public EditorContent EditorContent { get; set; }
    }
}
