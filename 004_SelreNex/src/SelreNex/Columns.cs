/*
 * Holds the list of Column entries under a "columns" root and converts between that list and XML
 * text. String2Xml reads the text with XmlSerializer. Xml2String writes the text by hand, so the
 * two directions do not share code and must be kept in step when Column gains or loses an element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security;
using System.Xml;

namespace SelreNex
{
    [XmlRoot(ElementName = "columns")]
    public class Columns
    {

        [XmlElement(ElementName = "column")]
        public List<Column> Column { get; set; }



        /// <summary>
        /// This is a public field without XmlIgnore, so XmlSerializer treats it as an element named
        /// descAltName. Xml2String never writes it, and it is filled from the language lookup each
        /// time an instance is created, including during deserialization.
        /// </summary>
        public string descAltName = CL_Functions.getLanguageString("DescAltName");


        /// <summary>
        /// The reader prohibits DTDs and has no resolver, so no DTD is expanded and no external
        /// entity is fetched. Text that is not valid XML, or whose root is not "columns", makes
        /// Deserialize throw InvalidOperationException.
        /// </summary>
        public static Columns String2Xml(string xml)
        {
            XmlSerializer x = new XmlSerializer(typeof(Columns));
            using (var sr = new StringReader(xml))
            using (var reader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                return (Columns)x.Deserialize(reader);
            }
        }

        /// <summary>
        /// Builds the XML by string concatenation instead of the serializer. Each string value goes
        /// through SecurityElement.Escape, which turns &lt;, &gt;, &amp;, quotes and apostrophes
        /// into entities. A null value comes back as null, which concatenates as an empty element,
        /// so it reads back as an empty string rather than null.
        /// </summary>
        public static string Xml2String(Columns xmlColumns)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<columns>");

            // A null Column list, or a null xmlColumns, throws NullReferenceException here. An
            // empty list yields just "<columns></columns>".
            foreach (var item in xmlColumns.Column)
            {
                sb.Append("<column>");
                sb.Append("<position>" + item.Position.ToString() + "</position><logicalName>" + SecurityElement.Escape(item.LogicalName) + "</logicalName><altName>" + SecurityElement.Escape(item.AltName) + "</altName><aggregate>" + SecurityElement.Escape(item.Aggregate) + "</aggregate><format>" + SecurityElement.Escape(item.Format) + "</format><groupFormat>" + SecurityElement.Escape(item.GroupFormat) + "</groupFormat><alignment>" + SecurityElement.Escape(item.Alignment) + "</alignment>");
                sb.Append("</column>");
            }

            sb.Append("</columns>");

            return sb.ToString();
        }
    }
}
