/*
 * Row for a phone call list. Datum is parsed to a nullable DateTime: empty gives null, unparsable
 * text throws. The call code is turned into a label via CL_Functions.getCallTypeName, which is
 * empty for unknown codes.
 */
using System;

namespace SelreNex
{
    public class PhoneCallList
    {
        public DateTime? datum { get; set; }
        public string nummer { get; set; }
        public string adresse { get; set; }
        public string calltype { get; set; }
        public int cobraid { get; set; }


        public PhoneCallList(string Datum, string Nummer, string Adresse, string Calltype, int Cobraid)
        {
            this.datum = string.IsNullOrEmpty(Datum.ToString()) ? (DateTime?)null : DateTime.Parse(Datum.ToString());
            this.nummer = Nummer;
            this.adresse = Adresse;
            this.cobraid = Cobraid;
            this.calltype = CL_Functions.getCallTypeName(Calltype);
        }

    }
}
