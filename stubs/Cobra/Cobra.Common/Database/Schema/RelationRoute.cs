// Stand-in for the host CRM's API (Cobra.Common.Database.Schema): a path of field relations between tables.
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Cobra.Common.Database.Schema
{
    /// <summary>
    /// Steps from field to field. As XML: &lt;RelationRoute&gt;&lt;Point From="id" To="id"/&gt;...
    /// with AP_FIELDINFOS IDs, read through the default unit of work.
    /// </summary>
    public class RelationRoute : List<RelationRoute.RelationPoint>, IXmlSerializable
    {
        public class RelationPoint
        {
            public RelationPoint(FieldInfo from, FieldInfo to)
            {
                From = from;
                To = to;
            }

            public FieldInfo From { get; }
            public FieldInfo To { get; }
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            var session = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty)
                return;
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                Add(new RelationPoint(session.GetObjectByKey<FieldInfo>(reader.GetAttribute("From")),
                    session.GetObjectByKey<FieldInfo>(reader.GetAttribute("To"))));
                reader.Skip();
            }
            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            foreach (RelationPoint point in this)
            {
                writer.WriteStartElement("Point");
                writer.WriteAttributeString("From", point.From.ID.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("To", point.To.ID.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
        }
    }
}
