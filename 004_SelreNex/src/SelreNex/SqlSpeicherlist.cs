/*
 * Row holding one table's name, row count and its reserved, data, index and unused sizes. All
 * values are copied unchanged from the constructor, with no unit conversion.
 */
namespace SelreNex
{
    public class SqlSpeicherlist
    {
        public string name { get; set; }
        public int rows { get; set; }
        public decimal reserved { get; set; }
        public decimal data { get; set; }
        public decimal index_size { get; set; }
        public decimal unused { get; set; }

        public SqlSpeicherlist(string Name, int Rows, decimal Reserved, decimal Data, decimal Index_size, decimal Unused)
        {
            this.name = Name;
            this.rows = Rows;
            this.reserved = Reserved;
            this.data = Data;
            this.index_size = Index_size;
            this.unused = Unused;
        }

    }
}
