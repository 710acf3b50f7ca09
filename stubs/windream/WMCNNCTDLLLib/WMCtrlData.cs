// Stand-in for the windream client's control data (the client's configuration: version, drive letter, install path,
// server connection), read through WMCNNCTDLLLib. Values come from the <ControlData> section of windream-objects.xml
// (the file WMSession reads): by the numeric control-data ID, or by name for the facts the code has no ID for.
// The drive letter names the windream drive: when WMSession.Root ends in ":" (e.g. /tmp/windream:), its answer is
// Root without the ":", so that "<letter>:" + a windream path names the file below Root.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WINDREAMLib;

namespace WMCNNCTDLLLib
{
    public class WMCtrlData
    {
        private const int DriveLetterId = 0x10040003;

        /// <summary>
        /// The value stored under this control-data ID ("Id" written as hex, e.g. 0x10040003), or "" if there is none.
        /// The drive letter is WMSession.Root without its ":" when Root ends in ":".
        /// </summary>
        public string GetCtrlData(int id)
        {
            var root = WMSession.Root.TrimEnd('/', '\\');
            if (id == DriveLetterId && root.EndsWith(":"))
                return root.Substring(0, root.Length - 1);
            return Find(v => (string)v.Attribute("Id") is string text
                && int.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) == id);
        }

        /// <summary>
        /// The value stored under this name, or "" if there is none.
        /// </summary>
        public string GetCtrlData(string name)
        {
            return Find(v => string.Equals((string)v.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase));
        }

        private static string Find(Func<XElement, bool> match)
        {
            var file = WMSession.DataFile;
            if (!File.Exists(file))
                return "";
            var section = XDocument.Load(file).Root.Element("ControlData");
            return section?.Elements("Value").FirstOrDefault(match)?.Value ?? "";
        }
    }
}
