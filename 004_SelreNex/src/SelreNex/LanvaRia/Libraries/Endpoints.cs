/*
 * Resource path segments for recipients and mailings, held as public static strings.
 */
namespace SelreNex.LanvaRia.Libraries
{
    public class Endpoints
    {
        public Endpoints()
        { 
        }
        public static string recipients = "recipients";
        public static string mailings = "mailings";
    }
}
