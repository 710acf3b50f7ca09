/*
 * Plain holder for a recipient list's name, its ID, a database ID and the inverted and selected
 * flags.
 */
namespace SelreNex.CL_Newsletter.Entities
{
    public class NewsletterRecipientList
    {
        public string Name { get; set; }
        public int ID { get; set; }
        public int DatabaseID { get; set; }
        public bool inverted { get; set; }
        public bool selected { get; set; }
    }
}
