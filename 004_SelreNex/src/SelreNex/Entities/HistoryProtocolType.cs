/*
 * Pairs a history protocol type id with its name.
 */
namespace SelreNex.Entities
{
    public class HistoryProtocolType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
