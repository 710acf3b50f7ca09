// Stand-in for DevExpress XPO: class metadata (table, key column, references, collections).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DevExpress.Xpo.Metadata
{
    /// <summary>
    /// XPO's XPClassInfo is abstract and comes from an XPDictionary; this stub's class is concrete
    /// and is built directly or from attributes.
    /// </summary>
    public class XPClassInfo
    {
        /// <summary>
        /// Metadata is cached once per type for the whole process, while XPO keeps class infos per
        /// dictionary.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, XPClassInfo> byType = new ConcurrentDictionary<Type, XPClassInfo>();

        private readonly Dictionary<string, string> propertyColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, ReferenceAttribute> references = new Dictionary<string, ReferenceAttribute>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CollectionAttribute> collections = new Dictionary<string, CollectionAttribute>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Metadata for a class that is mapped at run time (one class, many tables).
        /// </summary>
        public XPClassInfo(Type classType, string tableName, string keyFieldName, Type keyType, bool autoGenerateKey)
        {
            ClassType = classType;
            TableName = tableName;
            KeyFieldName = keyFieldName;
            KeyType = keyType;
            AutoGenerateKey = autoGenerateKey;
            ReadMembers(classType);
        }

        public Type ClassType { get; }
        public string TableName { get; }
        public string KeyFieldName { get; }
        public Type KeyType { get; }
        public bool AutoGenerateKey { get; }

        /// <summary>
        /// Metadata read from the attributes of a persistent class.
        /// </summary>
        internal static XPClassInfo FromType(Type type)
        {
            // A class without a [Persistent] table name throws here, while XPO maps such a class
            // to a table named after the class.
            return byType.GetOrAdd(type, t =>
            {
                var table = t.GetCustomAttribute<PersistentAttribute>(true);
                if (table == null)
                    throw new InvalidOperationException("Class " + t.FullName + " has no [Persistent] table.");

                PropertyInfo keyProperty = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.GetCustomAttribute<KeyAttribute>(true) != null);
                if (keyProperty == null)
                    throw new InvalidOperationException("Class " + t.FullName + " has no [Key] property.");

                string keyColumn = keyProperty.GetCustomAttribute<PersistentAttribute>(true)?.MapTo ?? keyProperty.Name;
                return new XPClassInfo(t, table.MapTo, keyColumn, keyProperty.PropertyType,
                    keyProperty.GetCustomAttribute<KeyAttribute>(true).AutoGenerate);
            });
        }

        private void ReadMembers(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var column = property.GetCustomAttribute<PersistentAttribute>(true);
                if (column != null)
                    propertyColumns[property.Name] = column.MapTo;
            }

            foreach (ReferenceAttribute reference in type.GetCustomAttributes<ReferenceAttribute>(true))
                references[reference.MemberName] = reference;

            foreach (CollectionAttribute collection in type.GetCustomAttributes<CollectionAttribute>(true))
                collections[collection.MemberName] = collection;
        }

        /// <summary>
        /// The column behind a member: a mapped property's column, else the name itself.
        /// </summary>
        internal string GetColumnName(string memberName)
        {
            return propertyColumns.TryGetValue(memberName, out string column) ? column : memberName;
        }

        internal ReferenceAttribute FindReference(string memberName)
        {
            return references.TryGetValue(memberName, out ReferenceAttribute reference) ? reference : null;
        }

        internal ReferenceAttribute FindReferenceByColumn(string columnName)
        {
            return references.Values.FirstOrDefault(r => string.Equals(r.ColumnName, columnName, StringComparison.OrdinalIgnoreCase));
        }

        internal IEnumerable<ReferenceAttribute> References => references.Values;

        internal CollectionAttribute FindCollection(string memberName)
        {
            return collections.TryGetValue(memberName, out CollectionAttribute collection) ? collection : null;
        }

        /// <summary>
        /// Brings a key to the key property's type (e.g. "12" to 12 for an int key).
        /// </summary>
        internal object ConvertKey(object key)
        {
            if (key == null || key is DBNull)
                return null;
            if (KeyType.IsInstanceOfType(key))
                return key;
            if (KeyType == typeof(Guid))
                return key is byte[] bytes ? new Guid(bytes) : Guid.Parse(Convert.ToString(key, CultureInfo.InvariantCulture));
            return Convert.ChangeType(key, KeyType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates an empty instance; constructors (Session, XPClassInfo) and (Session) are tried.
        /// </summary>
        internal XPBaseObject CreateObject(Session session)
        {
            ConstructorInfo withClassInfo = ClassType.GetConstructor(new[] { typeof(Session), typeof(XPClassInfo) });
            if (withClassInfo != null)
                return (XPBaseObject)withClassInfo.Invoke(new object[] { session, this });
            return (XPBaseObject)Activator.CreateInstance(ClassType, session);
        }

        public override string ToString()
        {
            return ClassType.Name + " [" + TableName + "]";
        }
    }
}
