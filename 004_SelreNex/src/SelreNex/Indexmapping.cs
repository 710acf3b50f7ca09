/*
 * Links a cobra field name to a windream index name and its klarname. The constructor takes them
 * as cobra, windream, then the klarname.
 */
namespace SelreNex
{
    public class Indexmapping
    {
        public string cobra { get; set; }
        public string klarname { get; set; }
        public string windream { get; set; }

        public Indexmapping(string cobra, string windream, string windreamklarname)
        {
            this.cobra = cobra;
            this.windream = windream;
            this.klarname = windreamklarname;
        }

    }
}
