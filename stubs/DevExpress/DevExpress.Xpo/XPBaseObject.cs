// Stand-in for DevExpress XPO: persistent objects whose members are read and written by column name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// A row of ClassInfo's table. Values are kept by column name; changes are tracked by the
    /// session and written by UnitOfWork.CommitChanges.
    /// </summary>
    public abstract class XPBaseObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, object> loadedValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> changedColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, XPBaseObject> references = new Dictionary<string, XPBaseObject>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, XPCollection> collections = new Dictionary<string, XPCollection>(StringComparer.OrdinalIgnoreCase);

        protected XPBaseObject(Session session)
            : this(session, null)
        {
        }

        protected XPBaseObject(Session session, XPClassInfo classInfo)
        {
            Session = session ?? throw new ArgumentNullException(nameof(session));
            ClassInfo = classInfo ?? session.GetClassInfo(GetType());
            IsNew = !Session.CreatingLoadedObject;
            if (IsNew)
                Session.RegisterNew(this);
        }

        public Session Session { get; }

        public XPClassInfo ClassInfo { get; }

        public bool IsDeleted { get; private set; }

        internal bool IsNew { get; set; }

        internal bool HasChanges => IsNew || IsDeleted || changedColumns.Count > 0;

        /// <summary>
        /// When true, objects this one refers to are not saved before it on commit.
        /// </summary>
        protected internal virtual bool SkipReferencesOnSave => false;

        internal object KeyValue
        {
            get
            {
                values.TryGetValue(ClassInfo.KeyFieldName, out object key);
                return key;
            }
            set
            {
                values[ClassInfo.KeyFieldName] = value;
            }
        }

        /// <summary>
        /// A column value, a referenced object (reference member) or an XPCollection
        /// (collection member). Unknown names give null.
        /// </summary>
        public virtual object GetMemberValue(string memberName)
        {
            CollectionAttribute collection = ClassInfo.FindCollection(memberName);
            if (collection != null)
            {
                if (!collections.TryGetValue(memberName, out XPCollection items))
                {
                    items = new XPCollection(this, Session.GetClassInfo(collection.ItemType), collection.ItemReferenceMember);
                    collections[memberName] = items;
                }
                return items;
            }

            ReferenceAttribute reference = ClassInfo.FindReference(memberName);
            if (reference != null)
            {
                if (references.TryGetValue(reference.MemberName, out XPBaseObject target))
                    return target;
                values.TryGetValue(reference.ColumnName, out object foreignKey);
                if (foreignKey == null)
                    return null;
                target = (XPBaseObject)Session.GetObjectByKey(Session.GetClassInfo(reference.ReferencedType), foreignKey);
                if (target != null)
                    references[reference.MemberName] = target;
                return target;
            }

            string column = ClassInfo.GetColumnName(memberName);
            ReferenceAttribute byColumn = ClassInfo.FindReferenceByColumn(column);
            if (byColumn != null && references.TryGetValue(byColumn.MemberName, out XPBaseObject referenced))
                return referenced.KeyValue;

            values.TryGetValue(column, out object value);
            return value;
        }

        /// <summary>
        /// Sets a column (or a reference member) and marks the object changed.
        /// </summary>
        public virtual void SetMemberValue(string memberName, object value)
        {
            if (value is DBNull)
                value = null;

            ReferenceAttribute reference = ClassInfo.FindReference(memberName);
            string column;
            if (reference != null)
            {
                column = reference.ColumnName;
            }
            else
            {
                column = ClassInfo.GetColumnName(memberName);
                reference = value is XPBaseObject ? ClassInfo.FindReferenceByColumn(column) : null;
            }

            if (reference != null)
            {
                var target = (XPBaseObject)value;
                if (target == null)
                    references.Remove(reference.MemberName);
                else
                    references[reference.MemberName] = target;
                values[column] = target?.KeyValue;
            }
            else
            {
                ReferenceAttribute byColumn = ClassInfo.FindReferenceByColumn(column);
                if (byColumn != null)
                    references.Remove(byColumn.MemberName);
                values[column] = value;
            }

            changedColumns.Add(column);
            Session.MarkChanged(this);
        }

        /// <summary>
        /// Marks the object for deletion at the next commit (a new object is just dropped).
        /// </summary>
        public void Delete()
        {
            IsDeleted = true;
            Session.MarkChanged(this);
        }

        /// <summary>
        /// Reads the row again and drops this object's pending changes.
        /// </summary>
        public void Reload()
        {
            if (IsNew)
                return;
            Session.ReloadObject(this);
        }

        /// <summary>
        /// A column value converted to T (null gives default(T)).
        /// </summary>
        protected T GetColumnValue<T>(string column)
        {
            return ConvertValue<T>(GetMemberValue(column));
        }

        internal static T ConvertValue<T>(object value)
        {
            if (value == null || value is DBNull)
                return default(T);
            if (value is T typed)
                return typed;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
                return (T)Enum.ToObject(target, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            if (target == typeof(Guid))
                return (T)(object)(value is byte[] bytes ? new Guid(bytes) : Guid.Parse(Convert.ToString(value, CultureInfo.InvariantCulture)));
            if (target == typeof(bool) && value is string text)
                return (T)(object)(text == "1" || bool.Parse(text));
            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        internal bool HasColumn(string column)
        {
            return values.ContainsKey(column);
        }

        /// <summary>
        /// Fills the values from a row read from the database; pending changes are dropped.
        /// </summary>
        internal void LoadValues(IDictionary<string, object> row)
        {
            values.Clear();
            foreach (KeyValuePair<string, object> pair in row)
                values[pair.Key] = pair.Value;
            KeyValue = ClassInfo.ConvertKey(KeyValue);
            AcceptChanges();
            references.Clear();
            collections.Clear();
        }

        /// <summary>
        /// Puts the values back to their state at the last load or commit.
        /// </summary>
        internal void RejectChanges()
        {
            values.Clear();
            foreach (KeyValuePair<string, object> pair in loadedValues)
                values[pair.Key] = pair.Value;
            changedColumns.Clear();
            references.Clear();
            collections.Clear();
            IsDeleted = false;
        }

        internal void AcceptChanges()
        {
            loadedValues = new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase);
            changedColumns.Clear();
        }

        internal IEnumerable<XPBaseObject> ReferencedObjects => references.Values.ToList();

        internal IEnumerable<XPCollection> Collections => collections.Values.ToList();

        /// <summary>
        /// The columns to write: all set values for an insert, the changed ones for an update.
        /// References are resolved to the referenced object's (now known) key.
        /// </summary>
        internal List<KeyValuePair<string, object>> GetColumnsToWrite(bool all)
        {
            foreach (ReferenceAttribute reference in ClassInfo.References)
            {
                if (references.TryGetValue(reference.MemberName, out XPBaseObject target))
                    values[reference.ColumnName] = target.KeyValue;
            }

            return values
                .Where(v => (all || changedColumns.Contains(v.Key))
                    && !string.Equals(v.Key, ClassInfo.KeyFieldName, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }
    }

    /// <summary>
    /// A persistent object with a key of its own (the base the host's classes derive from).
    /// </summary>
    public abstract class XPLiteObject : XPBaseObject
    {
        protected XPLiteObject(Session session)
            : base(session)
        {
        }

        protected XPLiteObject(Session session, XPClassInfo classInfo)
            : base(session, classInfo)
        {
        }
    }
}
