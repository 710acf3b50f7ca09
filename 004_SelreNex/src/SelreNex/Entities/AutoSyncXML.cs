/*
 * Maps a set of sync settings to and from an XML document whose root element is AutoSyncXML, using
 * XmlSerializer attributes. It carries a list of database names, a user name, a password and an
 * Adlogin flag. It also holds one interval and one on/off switch each for export, report,
 * registration and list management, an overall interval, and scheduling values.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace SelreNex.Entities
{
    /// <summary>
    /// XmlSerializer reads and writes the element names given in the attributes, so renaming a C#
    /// property leaves the XML format unchanged.
    /// </summary>
    [XmlRootAttribute("AutoSyncXML")]
    public class AutoSyncXML
    {
        /// <summary>
        /// The list is written as one DataBase element that contains a Name child element for each
        /// entry.
        /// </summary>
        [XmlArray(ElementName = "DataBase")]
        [XmlArrayItem("Name")]
        public List<string> DataBase { get; set; }
        [XmlElement("Username")]
        public string UserName { get; set; }
        [XmlElement("Password")]
        public string password { get; set; }
        [XmlElement("Adlogin")]
        public bool Adlogin { get; set; }
        [XmlElement("IntervalExport")]
        public int IntervalExport { get; set; }
        [XmlElement("IntervalReport")]
        public int IntervalReport { get; set; }
        [XmlElement("IntervalRegistration")]
        public int IntervalRegistration { get; set; }
        [XmlElement("IntervalListManagement")]
        public int IntervalListManagement { get; set; }
        [XmlElement("IntervalOverall")]
        public int IntervalOverall { get; set; }
        [XmlElement("Export")]
        public bool Export { get; set; }
        [XmlElement("Report")]
        public bool Report { get; set; }
        [XmlElement("Registration")]
        public bool Registration { get; set; }
        [XmlElement("ListManagement")]
        public bool ListManagement { get; set; }
        /// <summary>
        /// DayInterval and StartDate are nullable, so they can hold no value. The int intervals
        /// fall back to 0 when their element is missing.
        /// </summary>
        [XmlElement("DayInterval")]
        public int? DayInterval { get; set; }
        [XmlElement("IntervalType")]
        public int IntervalType { get; set; }
        [XmlElement("StartDate")]
        public DateTime? StartDate { get; set; }
        [XmlElement("ListManagementMode")]
        public bool ListManagementMode { get; set; }
        [XmlElement("ExecutingSystem")]
        public string ExecutingSystem { get; set; }
    }
}
