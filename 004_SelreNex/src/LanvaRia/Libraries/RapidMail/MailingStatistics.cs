/*
 * Per-mailing counters, carried in Mailings.statistics; with no JsonProperty attributes,
 * Newtonsoft maps them by property name.
 */
namespace LanvaRia.Libraries.RapidMail
{
    public class MailingStatistics
    {
        public int recipients { get; set; }
        public int receives { get; set; }
        public int bounces { get; set; }
        public int unsubscribes { get; set; }
        public int abuses { get; set; }
        public int opens { get; set; }
        public int opens_unique { get; set; }
        public int clicks { get; set; }
        public int clicks_unique { get; set; }

    }
}
