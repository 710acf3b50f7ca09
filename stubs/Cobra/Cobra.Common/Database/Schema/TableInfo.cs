// Stand-in for the host CRM's API (Cobra.Common.Database.Schema): a table of the host's schema.
using System;
using System.Collections.Generic;
using System.Linq;
using Cobra.Common.UnitOfWorkManagement;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace Cobra.Common.Database.Schema
{
    /// <summary>
    /// Table AP_TABLES: ID (identity), LOGICAL_NAME, USERLEVEL_NAME.
    /// </summary>
    [Persistent("AP_TABLES")]
    public class TableInfo : XPLiteObject
    {
        private List<FieldInfo> fields;

        public TableInfo(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The ADDRESSES table of the default (address) database.
        /// </summary>
        public static TableInfo Addresses => GetByLogicalName(CobraMain.UnitOfWorkProvider.DefaultUnitOfWork, "ADDRESSES");

        [Key(true)]
        public int ID => GetColumnValue<int>("ID");

        [Persistent("LOGICAL_NAME")]
        public string LogicalName => GetColumnValue<string>("LOGICAL_NAME");

        [Persistent("USERLEVEL_NAME")]
        public string DisplayName => GetColumnValue<string>("USERLEVEL_NAME");

        /// <summary>
        /// The table's AP_FIELDINFOS entries, ordered by ID (read once).
        /// </summary>
        public List<FieldInfo> FieldCollection
        {
            get
            {
                if (fields == null)
                {
                    fields = Session.LoadObjects(Session.GetClassInfo(typeof(FieldInfo)), "[TABLE_ID] = @table ORDER BY [ID]",
                        new[] { "@table" }, new object[] { ID }).Cast<FieldInfo>().ToList();
                }
                return fields;
            }
        }

        /// <summary>
        /// Raised by Reload; the host program reads its view of the table again.
        /// </summary>
        public static event EventHandler Reloaded;

        /// <summary>
        /// Reads the entry again and lets the host refresh the table's view (ICurrentViewData.Table.Reload()).
        /// </summary>
        public new void Reload()
        {
            base.Reload();
            Reloaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Class metadata for loading records of this table.
        /// </summary>
        public XPClassInfo GetXPClassInfo()
        {
            return CobraUnitOfWork.GetClassInfoForTable(LogicalName);
        }

        internal static TableInfo GetByLogicalName(DevExpress.Xpo.Session session, string logicalName)
        {
            return session.LoadObjects(session.GetClassInfo(typeof(TableInfo)), "[LOGICAL_NAME] = @name",
                new[] { "@name" }, new object[] { logicalName }).Cast<TableInfo>().FirstOrDefault();
        }
    }
}
