/*
 * Row pairing an id with tabelle, felder and listen texts, stored exactly as passed to the
 * constructor.
 */
namespace SelreNex
{
    public class LanguageMapping
    {
        public int id { get; set; }
        public string tabelle { get; set; }
        public string felder { get; set; }
        public string listen { get; set; }

        public LanguageMapping(int Id, string Tabelle, string Felder, string Listen)
        {
            this.id = Id;
            this.tabelle = Tabelle;
            this.felder = Felder;
            this.listen = Listen;
        }

    }
}
