// Stand-in for DevExpress XPO: the attributes that map a persistent class to its table.
using System;

namespace DevExpress.Xpo
{
    /// <summary>
    /// On a class: the table it is stored in. On a property: the column it stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = true)]
    public sealed class PersistentAttribute : Attribute
    {
        public PersistentAttribute(string mapTo)
        {
            MapTo = mapTo;
        }

        public string MapTo { get; }
    }

    /// <summary>
    /// Marks the key property. AutoGenerate: an int key is an identity column filled by the
    /// server, a Guid key is created before the insert.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute()
        {
        }

        public KeyAttribute(bool autoGenerate)
        {
            AutoGenerate = autoGenerate;
        }

        public bool AutoGenerate { get; set; }
    }

    /// <summary>
    /// Declares a member that holds another persistent object, stored as that object's key in a
    /// foreign-key column (e.g. member "ADDRESSES" of a contact, column SUPERID).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class ReferenceAttribute : Attribute
    {
        public ReferenceAttribute(string memberName, string columnName, Type referencedType)
        {
            MemberName = memberName;
            ColumnName = columnName;
            ReferencedType = referencedType;
        }

        public string MemberName { get; }
        public string ColumnName { get; }
        public Type ReferencedType { get; }
    }

    /// <summary>
    /// Declares a collection member: the objects of ItemType whose reference member
    /// ItemReferenceMember points to the owner (e.g. an address's CONTACTS).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class CollectionAttribute : Attribute
    {
        public CollectionAttribute(string memberName, Type itemType, string itemReferenceMember)
        {
            MemberName = memberName;
            ItemType = itemType;
            ItemReferenceMember = itemReferenceMember;
        }

        public string MemberName { get; }
        public Type ItemType { get; }
        public string ItemReferenceMember { get; }
    }
}
