/*
 * Row for a user list. Sign and machine are trimmed, the last login text becomes a nullable
 * DateTime, and the app code is turned into a name by CL_Functions.getAppTypeName.
 */
using System;

namespace SelreNex
{
    public class Userlist
    {
        public string sign { get; set; }
        public string name { get; set; }
        public int active { get; set; }
        public DateTime? lastlogin { get; set; }
        public string machine { get; set; }
        public string lastdb { get; set; }
        public string userview { get; set; }
        public string apptype { get; set; }


        /// <summary>
        /// Sign, Machine and LastLogin must not be null, since Trim or ToString is called on them.
        /// An empty LastLogin gives null; unparsable text throws FormatException.
        /// </summary>
        public Userlist(string Sign, string Name, int Active, string LastLogin, string Machine, string LastDB, string UserView, string AppType)
        {
            this.name = Name;
            this.sign = Sign.Trim();
            this.active = Active;
            this.lastlogin = string.IsNullOrEmpty(LastLogin.ToString()) ? (DateTime?)null : DateTime.Parse(LastLogin.ToString());
            this.machine = Machine.Trim();
            this.lastdb = LastDB;
            this.userview = UserView;
            this.apptype = CL_Functions.getAppTypeName(AppType);
        }

    }
}
