// Stand-in for DevExpress XPO: the objects of a collection member (e.g. an address's contacts).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// The saved objects whose reference member points to the owner, plus the ones added since.
    /// Added objects get the owner as reference and are saved after it.
    /// </summary>
    public class XPCollection : IEnumerable
    {
        private readonly XPBaseObject owner;
        private readonly XPClassInfo itemClassInfo;
        private readonly string itemReferenceMember;
        private readonly List<XPBaseObject> added = new List<XPBaseObject>();

        internal XPCollection(XPBaseObject owner, XPClassInfo itemClassInfo, string itemReferenceMember)
        {
            this.owner = owner;
            this.itemClassInfo = itemClassInfo;
            this.itemReferenceMember = itemReferenceMember;
        }

        public int Count => Items().Count;

        public object this[int index] => Items()[index];

        public void Add(object item)
        {
            var persistent = (XPBaseObject)item;
            persistent.SetMemberValue(itemReferenceMember, owner);
            if (!added.Contains(persistent))
                added.Add(persistent);
        }

        internal IEnumerable<XPBaseObject> AddedItems => added.ToList();

        private List<XPBaseObject> Items()
        {
            var items = new List<XPBaseObject>();
            if (!owner.IsNew && owner.KeyValue != null)
            {
                string column = itemClassInfo.FindReference(itemReferenceMember)?.ColumnName ?? itemReferenceMember;
                items.AddRange(owner.Session.LoadObjects(itemClassInfo, "[" + column + "] = @owner",
                    new[] { "@owner" }, new[] { owner.KeyValue }));
            }
            items.AddRange(added.Where(a => !items.Contains(a)));
            return items;
        }

        public IEnumerator GetEnumerator()
        {
            return Items().GetEnumerator();
        }
    }

    /// <summary>
    /// All saved objects of T's table, loaded when the collection is created.
    /// </summary>
    public class XPCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        public XPCollection(Session session)
        {
            items = session.LoadObjects(session.GetClassInfo(typeof(T)), null, new string[0], new object[0]).Cast<T>().ToList();
        }

        public int Count => items.Count;

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
