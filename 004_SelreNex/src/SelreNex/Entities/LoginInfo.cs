/*
 * Implements ILoginInfo as a carrier for credentials, the accept or cancel outcome, a message and
 * a thread signalling event.
 */
using Cobra.Common.SessionManagement.Interfaces;

using System.Threading;

namespace SelreNex.Entities
{
    public class LoginInfo : ILoginInfo
    {
        public bool Accepted { get; set; }
        public bool Canceled { get; set; }
        public string Message { get; set; }
        public LoginInfoAction Mode { get; }
        public string Password { get; set; }
        public AutoResetEvent SynchronizeEvent { get; }
        public string UserName { get; set; }

        public LoginInfo()
        {
            // The event starts unsignalled, so a thread that waits on it blocks until Set is
            // called.
            this.SynchronizeEvent = new AutoResetEvent(false);
        }
        public void Execute(LoginInfoAction mode)
        {
        }
    }
}
