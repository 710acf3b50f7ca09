using System;
using WINDREAMLib;
using WMCNNCTDLLLib;
using CtrlId = WM_CtrlDataId.WM_CtrlDataId;

namespace SelreNex
{
    /// <summary>
    /// The windream session and the connection details of the local windream client. The
    /// constructor opens the session and reads the client's control data, so callers that never
    /// log in (migration, file checks) can use oWMSession and WDdrive right away.
    /// </summary>
    public class CL_windreamConnection
    {
        public WMSession oWMSession { get; private set; }

        public string WDInstPath { get; private set; } = "";
        public string WDServername { get; private set; } = "";
        public string WDremotePath { get; private set; } = "";
        public string WDtcpPort { get; private set; } = "";
        public string WDuser { get; private set; } = "";
        /// <summary>
        /// Drive letter of the windream drive, without ":".
        /// </summary>
        public string WDdrive { get; private set; } = "";
        public string WDclientVersion { get; private set; } = "";
        public string WDserverVersion { get; private set; } = "";
        public bool WDVFS { get; private set; }
        public bool WDclient { get; private set; }
        public bool WDserver { get; private set; }

        public CL_windreamConnection()
        {
            oWMSession = new WMSession();
            ReadControlData();
        }

        /// <summary>
        /// Opens a new session if destroySession ended the last one, reads the connection details
        /// again and checks that the session answers. False if no server is configured or the
        /// session fails.
        /// </summary>
        public bool Login2Windream()
        {
            try
            {
                if (oWMSession == null)
                    oWMSession = new WMSession();
                ReadControlData();
                oWMSession.GetAllObjects(WMEntity.WMEntityObjectType);
                return WDServername.Length > 0;
            }
            catch
            {
                return false;
            }
        }

        public void destroySession()
        {
            oWMSession = null;
        }

        private void ReadControlData()
        {
            var ctrlData = new WMCtrlData();
            WDclientVersion = ctrlData.GetCtrlData(CtrlId.AIS_CTRL_ID_STR_PRODUCT_CURRENTVERSION);
            WDdrive = ctrlData.GetCtrlData(CtrlId.AIS_CTRL_ID_STR_FSD_DRIVELETTER).TrimEnd(':');
            WDInstPath = ctrlData.GetCtrlData(CtrlId.AIS_CTRL_ID_STR_COMMONFILES_APPPATH);
            WDServername = ctrlData.GetCtrlData("ServerName");
            WDtcpPort = ctrlData.GetCtrlData("TcpPort");
            WDremotePath = ctrlData.GetCtrlData("RemotePath");
            WDserverVersion = ctrlData.GetCtrlData("ServerVersion");
            WDVFS = ctrlData.GetCtrlData("VFS") == "1";
            // windream works with the Windows login of the current user.
            WDuser = Environment.UserDomainName + "\\" + Environment.UserName;
            WDclient = WDclientVersion.Length > 0;
            WDserver = WDServername.Length > 0 && string.Equals(WDServername, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
