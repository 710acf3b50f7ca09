/*
 * Row holding a table and field pair with their logical and user-level names and a Dateien text.
 * All values are copied from the constructor as given, without null checks.
 */
namespace SelreNex
{
    public class Dmslist
    {
        public string Dateien { get; set; }
        public string Feld { get; set; }
        public string FLogical { get; set; }
        public string FUserlevel { get; set; }
        public string Tabelle { get; set; }
        public string TLogical { get; set; }
        public string TUserlevel { get; set; }

        /// <summary>
        /// Arguments come in a different order from the properties: tabelle, feld and dateien
        /// first, then the table names, then the field names.
        /// </summary>
        public Dmslist(string tabelle, string feld, string dateien, string tlogical, string tuserlevel, string flogical, string fuserlevel)
        {
            this.Tabelle = tabelle;
            this.Feld = feld;
            this.Dateien = dateien;
            this.TLogical = tlogical;
            this.TUserlevel = tuserlevel;
            this.FLogical = flogical;
            this.FUserlevel = fuserlevel;
        }

    }
}
