// Stand-in for the host CRM (cobra): the settings file of the host program.
using System;
using System.IO;
using System.Xml.Linq;

namespace Cobra.Host
{
    /// <summary>
    /// An XML file, e.g.
    /// &lt;CobraHost&gt;
    ///   &lt;SystemPath&gt;/repo/out/SystemPath/&lt;/SystemPath&gt;
    ///   &lt;Server&gt;127.0.0.1,14330&lt;/Server&gt;
    ///   &lt;AddressDatabase&gt;COBRA&lt;/AddressDatabase&gt;
    ///   &lt;SystemDatabase&gt;COBRA_SYSTEM&lt;/SystemDatabase&gt;
    ///   &lt;User&gt;ADMIN&lt;/User&gt;
    ///   &lt;Culture&gt;de-DE&lt;/Culture&gt;
    ///   &lt;LogFolder&gt;/repo/out/log&lt;/LogFolder&gt;
    /// &lt;/CobraHost&gt;
    /// Only SystemPath is required. User is the short name of a USERS row in the system database; the long
    /// name and the sysadmin flag come from that row. Optional: UserDatabase and AppointmentDatabase (default:
    /// the system database), DocumentsFolder (default: SystemPath + "Dokumente"), LogFolder (default: the
    /// settings file's folder).
    /// </summary>
    public class HostSettings
    {
        public string SystemPath { get; set; }
        public string Server { get; set; } = "127.0.0.1,14330";
        public string AddressDatabase { get; set; } = "COBRA";
        public string SystemDatabase { get; set; } = "COBRA_SYSTEM";
        public string UserDatabase { get; set; }
        public string AppointmentDatabase { get; set; }
        public string User { get; set; } = "ADMIN";
        public string Culture { get; set; } = "de-DE";
        public string LogFolder { get; set; }
        public string DocumentsFolder { get; set; }

        /// <summary>
        /// Server, login and timeout without a database; the units of work add theirs.
        /// </summary>
        public string ConnectionString => "Data Source=" + Server + ";User ID=sa;Password=standin;Connect Timeout=15";

        public string LogFile => Path.Combine(LogFolder, "cobra.log");

        /// <summary>
        /// Every cobra:// link the add-ins ask the host to follow, one per line.
        /// </summary>
        public string UrlFile => Path.Combine(LogFolder, "cobra-urls.txt");

        public static HostSettings Load(string file)
        {
            XElement root = XDocument.Load(file).Root;
            string Value(string name, string fallback) => (string)root.Element(name) ?? fallback;

            var settings = new HostSettings();
            settings.SystemPath = Value("SystemPath", null) ?? throw new InvalidDataException("SystemPath is missing in " + file);
            settings.Server = Value("Server", settings.Server);
            settings.AddressDatabase = Value("AddressDatabase", settings.AddressDatabase);
            settings.SystemDatabase = Value("SystemDatabase", settings.SystemDatabase);
            settings.UserDatabase = Value("UserDatabase", null);
            settings.AppointmentDatabase = Value("AppointmentDatabase", null);
            settings.User = Value("User", settings.User);
            settings.Culture = Value("Culture", settings.Culture);
            settings.LogFolder = Value("LogFolder", Path.GetDirectoryName(Path.GetFullPath(file)));
            settings.DocumentsFolder = Value("DocumentsFolder", null);
            return settings;
        }

        /// <summary>
        /// Fills the defaults that depend on other values; SystemPath gets its trailing separator
        /// (the add-ins append "RenraNex\..." to it).
        /// </summary>
        internal void Complete()
        {
            SystemPath = Path.GetFullPath(SystemPath);
            if (!SystemPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                SystemPath += Path.DirectorySeparatorChar;
            UserDatabase = UserDatabase ?? SystemDatabase;
            AppointmentDatabase = AppointmentDatabase ?? SystemDatabase;
            LogFolder = Path.GetFullPath(LogFolder ?? ".");
            DocumentsFolder = Path.GetFullPath(DocumentsFolder ?? SystemPath + "Dokumente");
        }
    }
}
