/*
 * Plain integer holder for Limit, Remaining and Reset values; nothing here relates them.
 */
namespace SelreNex.LanvaRia.Libraries
{
    public class Throttle
    {
        public int Limit { get; set; }
        public int Remaining { get; set; }
        public int Reset { get; set; }
    }
}
