// Stand-in for WMIndexServerLib: the control object of the windream index service.
namespace WMIndexServerLib
{
    public interface IWMIdxSvControl2
    {
        void ListeningStart();
        void ListeningStop();
    }

    /// <summary>
    /// Starts and stops the index service's listening. The service is one per machine, so the state is static.
    /// </summary>
    public class WMIdxSvControl : IWMIdxSvControl2
    {
        public static bool IsListening { get; private set; } = true;

        public void ListeningStart()
        {
            IsListening = true;
        }

        public void ListeningStop()
        {
            IsListening = false;
        }
    }
}
