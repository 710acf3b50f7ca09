// Stand-in for the host CRM's API (Cobra.Common.Database.Data): a record of any host table.
using System;
using System.Linq;
using Cobra.Common.Database.Schema;
using Cobra.Common.UnitOfWorkManagement;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace Cobra.Common.Database.Data
{
    [Flags]
    public enum IgnoreDynamicClassOptions
    {
        None = 0,
        IgnoreRelationshipSave = 1
    }

    /// <summary>
    /// A record of a host table, read by column name. Besides the columns, a record with a
    /// SUPERID column knows its parent record under the parent table's logical name
    /// (e.g. a contact's "ADDRESSES").
    /// </summary>
    public class ReadOnlyDynamicClass : XPLiteObject
    {
        public ReadOnlyDynamicClass(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        public ReadOnlyDynamicClass(DevExpress.Xpo.Session session, XPClassInfo classInfo)
            : base(session, classInfo)
        {
        }

        public override object GetMemberValue(string memberName)
        {
            if (memberName.Contains("."))
                return Evaluate(memberName);

            object value = base.GetMemberValue(memberName);
            if (value != null || HasColumn(memberName) || string.Equals(memberName, "SUPERID", StringComparison.OrdinalIgnoreCase))
                return value;

            object parentId = base.GetMemberValue("SUPERID");
            if (parentId == null || TableInfo.GetByLogicalName(Session, memberName) == null)
                return null;
            return Session.GetObjectByKey(CobraUnitOfWork.GetClassInfoForTable(memberName), parentId);
        }

        /// <summary>
        /// A member as T; a key value is loaded as the persistent object T.
        /// </summary>
        public T GetMemberValue<T>(string memberName)
        {
            object value = GetMemberValue(memberName);
            if (value == null || value is T)
                return (T)value;
            if (typeof(XPBaseObject).IsAssignableFrom(typeof(T)))
                return (T)Session.GetObjectByKey(Session.GetClassInfo(typeof(T)), value);
            return ConvertValue<T>(value);
        }

        /// <summary>
        /// Follows a path like "ADDRESSES.NAME" or "FKFIRMA.NAME": every step but the last is a
        /// parent table name or a foreign-key field (AP_FIELDINFOS.PARENT_FIELD_ID names the
        /// field it points to). Null when a step finds no record.
        /// </summary>
        public object Evaluate(string path)
        {
            string[] steps = path.Split('.');
            ReadOnlyDynamicClass current = this;
            foreach (string step in steps.Take(steps.Length - 1))
            {
                object next = current.GetMemberValue(step);
                if (next != null && !(next is ReadOnlyDynamicClass))
                    next = current.FollowForeignKey(step, next);
                current = next as ReadOnlyDynamicClass;
                if (current == null)
                    return null;
            }
            return current.GetMemberValue(steps[steps.Length - 1]);
        }

        private ReadOnlyDynamicClass FollowForeignKey(string fieldName, object value)
        {
            FieldInfo parentField = FieldInfo.GetByName(Session, ClassInfo.TableName, fieldName)?.ParentField;
            if (parentField?.Table == null)
                return null;
            XPClassInfo target = CobraUnitOfWork.GetClassInfoForTable(parentField.Table.LogicalName);
            return Session.LoadObjects(target, "[" + parentField.LogicalName + "] = @value", new[] { "@value" }, new[] { value })
                .FirstOrDefault() as ReadOnlyDynamicClass;
        }

        /// <summary>
        /// The AP_TABLES entry of this record's table.
        /// </summary>
        public TableInfo GetTableDefintion()
        {
            return TableInfo.GetByLogicalName(Session, ClassInfo.TableName);
        }
    }

    public class DynamicClass : ReadOnlyDynamicClass
    {
        public DynamicClass(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        public DynamicClass(DevExpress.Xpo.Session session, XPClassInfo classInfo)
            : base(session, classInfo)
        {
        }

        public IgnoreDynamicClassOptions IgnoreOptions { get; set; }

        protected internal override bool SkipReferencesOnSave => (IgnoreOptions & IgnoreDynamicClassOptions.IgnoreRelationshipSave) != 0;
    }
}
