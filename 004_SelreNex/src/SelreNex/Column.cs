/*
 * Describes one column of a table layout as an XML "column" element. Each property maps to a child
 * element through XmlElement. The Description and Category attributes carry German texts and group
 * names that a property grid can show next to each value.
 */
using System.Xml.Serialization;
using System.ComponentModel;

namespace SelreNex
{
    [XmlRoot(ElementName = "column")]
    public class Column
    {
        [XmlElement(ElementName = "position")]
        [Description("")]
        [Category("Allgemein")]
        public int Position { get; set; }
        
        [XmlElement(ElementName = "logicalName")]
        [Description("")]
        [Category("Allgemein")]
        public string LogicalName { get; set; }
        
        [XmlElement(ElementName = "altName")]
        [Description("Ermöglicht die Vergabe eines eigenen Spaltennamens.")]
        [Category("Allgemein")]
        public string AltName { get; set; }

        /// <summary>
        /// DefaultValueAttribute does not set the property, so a new Column still has a null
        /// Aggregate. It only tells designers which value counts as the default, and XmlSerializer
        /// leaves out the element when the value equals it.
        /// </summary>
        [DefaultValueAttribute("Keine")]
        [XmlElement(ElementName = "aggregate")]
        [Description("Gibt an, ob eine Summe über diese Spalte gebildet werden soll.")]
        [Category("Gruppenfußzeile")]
        public string Aggregate { get; set; }

        /// <summary>
        /// This is a composite format string in which {0} is the aggregated value. For example,
        /// "Durchschnitt={0:N2} kg" applied to 12.5 in a German culture gives "Durchschnitt=12,50
        /// kg".
        /// </summary>
        [XmlElement(ElementName = "groupFormat")]
        [Description("Gibt an, wie die Summen-Elemente formatiert werden sollen. {0} ist als Platzhalter für den Wert einzusetzen. Bsp.:\nDurchschnitt={0:N2} kg")]
        [Category("Gruppenfußzeile")]
        public string GroupFormat { get; set; }

        [DefaultValueAttribute("Standard")]
        [XmlElement(ElementName = "alignment")]
        [Description("Definiert an welche Position der Text innerhalb der Zelle stehen soll.")]
        [Category("Allgemein")]
        public string Alignment { get; set; }

        [XmlElement(ElementName = "format")]
        [Description("Definiert, in welchem Format die Spalte innerhalb der Tabelle dargerstellt werden soll. Es können Standardformate angegeben werden.")]
        [Category("Allgemein")]
        public string Format { get; set; }

    }
}
