/*
 * Holds one document type as an id, a name and a description.
 */
namespace SelreNex.Entities.AutoClick
{
    public class DocumentType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
