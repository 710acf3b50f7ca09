// Stand-in for CL_cobra_windream_Connector_Shared.WindreamHelper: reads object types and their index fields from windream.
using System.Collections.Generic;
using System.Linq;
using WINDREAMLib;

namespace CL_cobra_windream_Connector_Shared
{
    public class WindreamHelper
    {
        internal WMSession Session { get; } = new WMSession();

        /// <summary>
        /// Object type name -> its index fields (display name and column).
        /// </summary>
        public Dictionary<string, List<WindreamIndex>> GetAllObjects()
        {
            var result = new Dictionary<string, List<WindreamIndex>>();
            foreach (WMObject objectType in Session.GetAllObjects(WMEntity.WMEntityObjectType))
            {
                result[objectType.aName] = Session.GetIndexAttributes(objectType)
                    .Select(a => new WindreamIndex
                    {
                        Name = (string)a.GetVariableValue("szAttrName"),
                        Spalte = (string)a.GetVariableValue("szColumnName")
                    })
                    .ToList();
            }
            return result;
        }
    }
}
