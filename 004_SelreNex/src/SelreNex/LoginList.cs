/*
 * Row for login history. Login and logout texts are parsed, the session duration is derived when
 * both exist, and the app code becomes a name through CL_Functions.getAppTypeName.
 */
using System;

namespace SelreNex
{
    public class LoginList
    {
        public DateTime? login { get; set; }
        public DateTime? logout { get; set; }
        public string machine { get; set; }
        public string apptype { get; set; }
        public TimeSpan? duration { get; set; }


        public LoginList(string Login, string Logout, string Machine, string appcode)
        {
            this.login = string.IsNullOrEmpty(Login.ToString()) ? (DateTime?)null : DateTime.Parse(Login.ToString());
            this.logout = string.IsNullOrEmpty(Logout.ToString()) ? (DateTime?)null : DateTime.Parse(Logout.ToString());
            this.machine = Machine;
            // E.g. a login at 08:00 and a logout at 09:30 give a duration of 1:30. A missing
            // logout leaves duration null. A null Login or Logout throws at ToString.
            if (this.login != null && this.logout != null) duration = logout.Value - login.Value;
            else duration = null;
            this.apptype = CL_Functions.getAppTypeName(appcode);
        }

    }
}
