/*
 * One destination of a mailing, carried in Mailings.destinations.
 */
namespace LanvaRia.Libraries.RapidMail
{
    public class Destinations
    {
        public string type { get; set; }
        public int id { get; set; }
        public string action { get; set; }
    }
}
