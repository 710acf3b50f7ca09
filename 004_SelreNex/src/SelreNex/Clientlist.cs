/*
 * Row type for a workstation list. The constructor turns null or empty inputs into empty strings
 * and parses the last login text into a nullable DateTime. It leaves status at its default of 0
 * for the caller to set.
 */
using System;

namespace SelreNex
{
    public class Clientlist
    {
        public string pcname { get; set; }
        public string pcip { get; set; }
        public DateTime? lastlogin { get; set; }
        public string cobraclient { get; set; }
        public string cobraversion { get; set; }
        public string programdir { get; set; }
        public string os { get; set; }
        public string cpu { get; set; }
        public string monitor { get; set; }
        public int status { get; set; }

        /// <summary>
        /// DateTime.Parse uses the current culture, so a non-empty LastLogin that cannot be parsed
        /// throws FormatException. Null or empty gives a null lastlogin.
        /// </summary>
        public Clientlist(string PcName, string PcIP, string LastLogin, string CobraClient, string CobraVersion, string ProgramDir, string OS, string CPU, string Monitor)
        {
            this.pcname = string.IsNullOrEmpty(PcName) ? string.Empty : PcName;
            this.pcip = string.IsNullOrEmpty(PcIP) ? string.Empty : PcIP;
            this.lastlogin = string.IsNullOrEmpty(LastLogin) ? (DateTime?)null : DateTime.Parse(LastLogin);
            this.cobraclient = string.IsNullOrEmpty(CobraClient) ? string.Empty : CobraClient;
            this.cobraversion = string.IsNullOrEmpty(CobraVersion) ? string.Empty : CobraVersion;
            this.programdir = string.IsNullOrEmpty(ProgramDir) ? string.Empty : ProgramDir;
            this.os = string.IsNullOrEmpty(OS) ? string.Empty : OS;
            this.cpu = string.IsNullOrEmpty(CPU) ? string.Empty : CPU;
            this.monitor = string.IsNullOrEmpty(Monitor) ? string.Empty : Monitor;
        }

    }
}
