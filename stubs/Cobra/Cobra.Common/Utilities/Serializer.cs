// Stand-in for the host CRM's API (Cobra.Common.Utilities): objects stored as XML text.
using System.IO;
using System.Xml.Serialization;

namespace Cobra.Common.Utilities
{
    public static class Serializer<T>
    {
        public static T LoadFromString(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
