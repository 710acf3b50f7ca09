// Stand-in for CL_cobra_windream_Connector_Shared.Settings: the WindreamECM provider XML (only the members the code uses).
using System.Xml.Serialization;

namespace CL_cobra_windream_Connector_Shared
{
    [XmlRoot("Settings")]
    public class Settings
    {
        /// <summary>
        /// "true" when stored paths are shortened to MaxLengthValue characters.
        /// </summary>
        public string MaxLength { get; set; }

        public string MaxLengthValue { get; set; }
    }
}
