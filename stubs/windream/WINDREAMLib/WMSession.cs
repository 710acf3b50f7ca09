// Stand-in for the WINDREAMLib session (the type of CL_windreamConnection.oWMSession).
// The windream drive is a plain folder: WMSession.Root, settable, by default the environment variable WINDREAM_ROOT,
// else <temp>/windream. Paths passed in are windream paths without drive letter ("\Akten\a.pdf"), taken below Root.
// Object types and attributes come from windream-objects.xml: WMSession.ObjectsFile if set, else Root/windream-objects.xml
// if it exists, else the file beside windream.dll. Documents are the files under Root; each gets an id when first looked
// up, and its id, object type and index values are kept in Root/.windream-store.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WINDREAMLib
{
    public class WMSession
    {
        private const string StoreFileName = ".windream-store.xml";
        private const string ObjectsFileName = "windream-objects.xml";

        /// <summary>
        /// Document locks, shared by all sessions of the process: document id -> session holding the lock.
        /// </summary>
        internal static readonly Dictionary<int, WMSession> Locks = new Dictionary<int, WMSession>();

        private List<WMObject> _objectTypes;
        private List<WMObject> _attributes;

        public static string Root { get; set; } =
            Environment.GetEnvironmentVariable("WINDREAM_ROOT") is string root && root.Length > 0
                ? root
                : System.IO.Path.Combine(System.IO.Path.GetTempPath(), "windream");

        public static string ObjectsFile { get; set; }

        public WMObjects GetAllObjects(WMEntity entity)
        {
            LoadObjects();
            switch (entity)
            {
                case WMEntity.WMEntityObjectType:
                    return new WMObjects(new List<WMObject>(_objectTypes));
                case WMEntity.WMEntityAttribute:
                    return new WMObjects(new List<WMObject>(_attributes));
                default:
                    throw new ArgumentOutOfRangeException(nameof(entity), entity, "GetAllObjects lists object types and attributes only.");
            }
        }

        /// <summary>
        /// The document with this id, or null if there is none or its file is gone.
        /// </summary>
        public WMObject GetWMObjectById(WMEntity entity, int id)
        {
            CheckDocument(entity);
            var doc = LoadStore().Root.Elements("Document").FirstOrDefault(d => (int)d.Attribute("Id") == id);
            if (doc == null || !File.Exists(ToFileSystemPath((string)doc.Attribute("Path"))))
                return null;
            return ReadDocument(doc);
        }

        /// <summary>
        /// The document at this windream path (without drive letter), or null if there is no such file.
        /// A file not yet known gets the next id and the first object type.
        /// </summary>
        public WMObject GetWMObjectByPath(WMEntity entity, string path)
        {
            CheckDocument(entity);
            var wmPath = NormalizePath(path);
            if (!File.Exists(ToFileSystemPath(wmPath)))
                return null;

            var store = LoadStore();
            var doc = FindDocument(store, wmPath);
            if (doc == null)
            {
                var id = (int)store.Root.Attribute("NextId");
                store.Root.SetAttributeValue("NextId", id + 1);
                doc = new XElement("Document",
                    new XAttribute("Id", id),
                    new XAttribute("Path", wmPath),
                    new XAttribute("ObjectType", DefaultObjectType?.aName ?? ""));
                store.Root.Add(doc);
                SaveStore(store);
            }
            return ReadDocument(doc);
        }

        internal WMObject DefaultObjectType
        {
            get
            {
                LoadObjects();
                return _objectTypes.FirstOrDefault();
            }
        }

        internal WMObject GetObjectType(string name)
        {
            LoadObjects();
            return _objectTypes.FirstOrDefault(t => t.aName == name);
        }

        /// <summary>
        /// Index attributes of an object type, in the order of the data file.
        /// </summary>
        internal IEnumerable<WMObject> GetIndexAttributes(WMObject objectType)
        {
            LoadObjects();
            return objectType.IndexColumns
                .Select(c => _attributes.FirstOrDefault(a => (string)a.GetVariableValue("szColumnName") == c))
                .Where(a => a != null);
        }

        /// <summary>
        /// "\A\\B/c.pdf" -> "\A\B\c.pdf"; the windream root is "\".
        /// </summary>
        internal static string NormalizePath(string wmPath)
        {
            var parts = (wmPath ?? "").Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            return "\\" + string.Join("\\", parts);
        }

        internal static string ToFileSystemPath(string wmPath)
        {
            var parts = (wmPath ?? "").Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Aggregate(Root, System.IO.Path.Combine);
        }

        /// <summary>
        /// Writes the document's object type and index values to the store.
        /// </summary>
        internal void SaveDocument(WMObject document)
        {
            var store = LoadStore();
            var doc = store.Root.Elements("Document").FirstOrDefault(d => (int)d.Attribute("Id") == document.Id);
            if (doc == null)
            {
                doc = new XElement("Document", new XAttribute("Id", document.Id));
                store.Root.Add(doc);
            }
            doc.SetAttributeValue("Path", document.aPath);
            doc.SetAttributeValue("ObjectType", document.ObjectTypeName ?? "");
            doc.Elements("Value").Remove();
            foreach (var pair in document.Values)
            {
                doc.Add(new XElement("Value", new XAttribute("Name", pair.Key),
                    new XAttribute("Type", TypeName(pair.Value)), ToText(pair.Value)));
            }
            SaveStore(store);
        }

        private static void CheckDocument(WMEntity entity)
        {
            if (entity != WMEntity.WMEntityDocument)
                throw new ArgumentOutOfRangeException(nameof(entity), entity, "Only documents are looked up by id or path.");
        }

        private static XElement FindDocument(XDocument store, string wmPath)
        {
            return store.Root.Elements("Document")
                .FirstOrDefault(d => string.Equals((string)d.Attribute("Path"), wmPath, StringComparison.OrdinalIgnoreCase));
        }

        private WMObject ReadDocument(XElement doc)
        {
            var values = new Dictionary<string, object>();
            foreach (var value in doc.Elements("Value"))
            {
                values[(string)value.Attribute("Name")] = FromText((string)value.Attribute("Type"), value.Value);
            }
            return WMObject.Document(this, (int)doc.Attribute("Id"), (string)doc.Attribute("Path"),
                (string)doc.Attribute("ObjectType"), values);
        }

        private static string StorePath => System.IO.Path.Combine(Root, StoreFileName);

        private static XDocument LoadStore()
        {
            if (File.Exists(StorePath))
                return XDocument.Load(StorePath);
            return new XDocument(new XElement("Documents", new XAttribute("NextId", 1)));
        }

        private static void SaveStore(XDocument store)
        {
            Directory.CreateDirectory(Root);
            store.Save(StorePath);
        }

        /// <summary>
        /// The data file: ObjectsFile if set, else Root/windream-objects.xml if it exists, else the file beside windream.dll.
        /// </summary>
        internal static string DataFile
        {
            get
            {
                if (!string.IsNullOrEmpty(ObjectsFile))
                    return ObjectsFile;
                var file = System.IO.Path.Combine(Root, ObjectsFileName);
                if (File.Exists(file))
                    return file;
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(WMSession).Assembly.Location), ObjectsFileName);
            }
        }

        private void LoadObjects()
        {
            if (_objectTypes != null)
                return;

            _objectTypes = new List<WMObject>();
            _attributes = new List<WMObject>();
            var file = DataFile;
            if (!File.Exists(file))
                return;

            var data = XDocument.Load(file).Root;
            foreach (var attribute in data.Elements("Attribute"))
            {
                // XML attribute names are the variable names; "dw..." values are numbers.
                var variables = attribute.Attributes().ToDictionary(a => a.Name.LocalName,
                    a => a.Name.LocalName.StartsWith("dw") ? (object)int.Parse(a.Value, CultureInfo.InvariantCulture) : a.Value);
                _attributes.Add(WMObject.Attribute(this, variables));
            }
            foreach (var type in data.Elements("ObjectType"))
            {
                _objectTypes.Add(WMObject.ObjectType(this, (string)type.Attribute("Name"),
                    type.Elements("Index").Select(i => (string)i.Attribute("ColumnName")).ToList()));
            }
        }

        private static string TypeName(object value)
        {
            switch (value)
            {
                case int _: return "int";
                case float _: return "float";
                case bool _: return "bool";
                case DateTime _: return "date";
                default: return "string";
            }
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case float f: return f.ToString("R", CultureInfo.InvariantCulture);
                case DateTime d: return d.ToString("o", CultureInfo.InvariantCulture);
                case null: return "";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static object FromText(string type, string text)
        {
            switch (type)
            {
                case "int": return int.Parse(text, CultureInfo.InvariantCulture);
                case "float": return float.Parse(text, CultureInfo.InvariantCulture);
                case "bool": return bool.Parse(text);
                case "date": return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                default: return text;
            }
        }
    }
}
