// Stand-in for WINDREAMLib.WMObjects, the collection GetAllObjects returns.
using System.Collections;
using System.Collections.Generic;

namespace WINDREAMLib
{
    /// <summary>
    /// Keeps the given list uncopied, exposing only Count and enumeration.
    /// </summary>
    public class WMObjects : IEnumerable<WMObject>
    {
        private readonly List<WMObject> _items;

        internal WMObjects(List<WMObject> items)
        {
            _items = items;
        }

        public int Count => _items.Count;

        public IEnumerator<WMObject> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
