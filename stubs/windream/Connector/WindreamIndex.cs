// Stand-in for CL_cobra_windream_Connector_Shared.WindreamIndex: one index field of an object type.
namespace CL_cobra_windream_Connector_Shared
{
    public class WindreamIndex
    {
        /// <summary>
        /// Display name of the attribute.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// windream column name of the attribute.
        /// </summary>
        public string Spalte { get; set; }
    }
}
