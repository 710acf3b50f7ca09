// Stand-in for the host CRM's API (Cobra.Common.Database.Interfaces): services the host program implements.
using System.Collections.Generic;
using Cobra.Common.Database.Schema;

namespace Cobra.Common.Database.Interfaces
{
    /// <summary>
    /// The record currently shown for a table (e.g. the selected address).
    /// </summary>
    public interface ICurrentViewData
    {
        /// <summary>
        /// Selects the table whose current record the other members read.
        /// </summary>
        void Bind(TableInfo table);

        TableInfo Table { get; }

        int? CurrentId { get; }

        object GetValue(string fieldName);

        /// <summary>
        /// The current record as a persistent object (a ReadOnlyDynamicClass), or null.
        /// </summary>
        object GetInnerObject();
    }

    /// <summary>
    /// The host schema from AP_TABLES / AP_FIELDINFOS.
    /// </summary>
    public interface IDatabaseSchema
    {
        TableInfo GetTableByName(string tableName);

        FieldInfo GetFieldByName(string tableName, string fieldName);

        IEnumerable<RelationRoute> GetRelationRoutes(TableInfo fromTable, TableInfo toTable);
    }
}
