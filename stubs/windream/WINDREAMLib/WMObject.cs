// Stand-in for WINDREAMLib.WMObject: a document, object type or attribute of a WMSession.
using System.Collections.Generic;
using System.IO;

namespace WINDREAMLib
{
    public class WMObject
    {
        private readonly WMSession _session;
        private readonly WMEntity _entity;
        private readonly string _name;
        private readonly Dictionary<string, object> _variables;

        private WMObject(WMSession session, WMEntity entity, string name, Dictionary<string, object> variables)
        {
            _session = session;
            _entity = entity;
            _name = name;
            _variables = variables;
        }

        internal static WMObject Document(WMSession session, int id, string path, string objectType,
            Dictionary<string, object> values)
        {
            return new WMObject(session, WMEntity.WMEntityDocument, null, values)
                { Id = id, aPath = path, ObjectTypeName = objectType };
        }

        internal static WMObject ObjectType(WMSession session, string name, List<string> indexColumns)
        {
            return new WMObject(session, WMEntity.WMEntityObjectType, name, new Dictionary<string, object>())
                { IndexColumns = indexColumns };
        }

        internal static WMObject Attribute(WMSession session, Dictionary<string, object> variables)
        {
            variables.TryGetValue("szAttrName", out var name);
            return new WMObject(session, WMEntity.WMEntityAttribute, name as string, variables);
        }

        internal int Id { get; private set; }
        internal string ObjectTypeName { get; private set; }
        internal List<string> IndexColumns { get; private set; }
        internal IEnumerable<KeyValuePair<string, object>> Values => _variables;

        /// <summary>
        /// The file name of a document; the name of an object type or attribute.
        /// </summary>
        public string aName => _entity == WMEntity.WMEntityDocument ? aPath.Substring(aPath.LastIndexOf('\\') + 1) : _name;

        /// <summary>
        /// The windream path of a document including its name, without drive letter ("\Akten\a.pdf").
        /// </summary>
        public string aPath { get; private set; }

        /// <summary>
        /// The document's object type; a new one is kept by Save().
        /// </summary>
        public WMObject aObjectType
        {
            get => ObjectTypeName == null ? null : _session.GetObjectType(ObjectTypeName);
            set => ObjectTypeName = value?.aName;
        }

        /// <summary>
        /// dynamic, as the COM VARIANT is. Documents answer dwVersionID (their id), dwVersionNumber (always 1) and
        /// the index values set on them by column name; attributes their data-file variables. Unknown names give null.
        /// </summary>
        public dynamic GetVariableValue(string name)
        {
            if (_entity == WMEntity.WMEntityDocument)
            {
                if (name == "dwVersionID")
                    return Id;
                if (name == "dwVersionNumber")
                    return 1;
            }
            return _variables.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>
        /// Sets an index value of a document (by column name); Save() keeps it.
        /// </summary>
        public void SetVariableValue(string name, object value)
        {
            _variables[name] = value;
        }

        /// <summary>
        /// True for a document whose file exists, is not read-only and is not locked by another session.
        /// The rights mask is not modelled.
        /// </summary>
        public bool IsEditableFor(int rights)
        {
            if (_entity != WMEntity.WMEntityDocument)
                return false;
            var file = new FileInfo(ToFile());
            lock (WMSession.Locks)
            {
                return file.Exists && !file.IsReadOnly
                    && (!WMSession.Locks.TryGetValue(Id, out var owner) || owner == _session);
            }
        }

        public bool LockFor(int rights)
        {
            if (!IsEditableFor(rights))
                return false;
            lock (WMSession.Locks)
            {
                WMSession.Locks[Id] = _session;
            }
            return true;
        }

        public void unlock()
        {
            lock (WMSession.Locks)
            {
                if (WMSession.Locks.TryGetValue(Id, out var owner) && owner == _session)
                    WMSession.Locks.Remove(Id);
            }
        }

        /// <summary>
        /// Writes the document's object type and index values to the session's store.
        /// </summary>
        public void Save()
        {
            if (_entity != WMEntity.WMEntityDocument)
                throw new System.InvalidOperationException("Only documents are saved; types and attributes come from the data file.");
            _session.SaveDocument(this);
        }

        private string ToFile()
        {
            return WMSession.ToFileSystemPath(aPath);
        }
    }
}
