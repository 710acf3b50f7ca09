// Stand-in for the host CRM (cobra): the ADDRESSES grid's data, its current record and its query.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Cobra.Common.GridControls.Interfaces;
using Cobra.Common.UnitOfWorkManagement;

namespace Cobra.Host
{
    /// <summary>
    /// The rows the ADDRESSES grid shows: all addresses, or while the query is on only those whose ID is in
    /// the query table (QUERIED_ID). The window shows Rows and follows CurrentId.
    /// </summary>
    public class AddressView : IGridControl
    {
        public const string TableName = "ADDRESSES";

        private readonly CobraUnitOfWork uow;

        public AddressView(CobraUnitOfWork uow, string queryTableName)
        {
            this.uow = uow;
            QueryTableName = queryTableName;
        }

        public string QueryTableName { get; }

        public DataTable Rows { get; private set; } = new DataTable();

        public bool QueryOn { get; private set; }

        public int? CurrentId { get; private set; }

        public string TableLogicalName => TableName;

        /// <summary>
        /// Handed back to IGridControllerBridge.AddToQuery / RemoveFromQuery.
        /// </summary>
        public object DataSourceInfo => this;

        /// <summary>
        /// Rows was read again (the window rebinds).
        /// </summary>
        public event EventHandler Reloaded;

        /// <summary>
        /// CurrentId changed (the window moves its selection).
        /// </summary>
        public event EventHandler CurrentChanged;

        /// <summary>
        /// Reads the rows again; the current record stays if it is still shown, else the first row is.
        /// </summary>
        public void Reload()
        {
            string sql = "SELECT * FROM [" + TableName + "]"
                + (QueryOn ? " WHERE [ID] IN (SELECT [QUERIED_ID] FROM [" + QueryTableName + "])" : "")
                + " ORDER BY [ID]";
            var table = new DataTable(TableName);
            using (SqlDataReader reader = uow.ExecuteReader(sql))
            {
                for (int i = 0; i < reader.FieldCount; i++)
                    table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                var values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            }
            Rows = table;
            Reloaded?.Invoke(this, EventArgs.Empty);
            if (CurrentId == null || Find(CurrentId.Value) == null)
                SetCurrent(table.Rows.Count > 0 ? Convert.ToInt32(table.Rows[0]["ID"]) : (int?)null);
        }

        public void SetQuery(bool on)
        {
            QueryOn = on;
            Reload();
        }

        /// <summary>
        /// Makes the record current; false if the grid does not show it (not there, or not in the query).
        /// </summary>
        public bool Select(int id)
        {
            if (Find(id) == null)
                Reload();
            if (Find(id) == null)
                return false;
            SetCurrent(id);
            return true;
        }

        /// <summary>
        /// Called by the window when the user selects a row.
        /// </summary>
        public void SetCurrent(int? id)
        {
            if (CurrentId == id)
                return;
            CurrentId = id;
            CurrentChanged?.Invoke(this, EventArgs.Empty);
        }

        public DataRow CurrentRow => CurrentId == null ? null : Find(CurrentId.Value);

        public DataRow Find(int id)
        {
            foreach (DataRow row in Rows.Rows)
            {
                if (Convert.ToInt32(row["ID"]) == id)
                    return row;
            }
            return null;
        }

        public IEnumerable<int> QueriedIds()
        {
            var ids = new List<int>();
            using (SqlDataReader reader = uow.ExecuteReader("SELECT [QUERIED_ID] FROM [" + QueryTableName + "] ORDER BY [QUERIED_ID]"))
            {
                while (reader.Read())
                    ids.Add(reader.GetInt32(0));
            }
            return ids;
        }

        public void AddToQuery(int id)
        {
            object count = uow.ExecuteScalar("SELECT COUNT(*) FROM [" + QueryTableName + "] WHERE [QUERIED_ID] = @id", new[] { "@id" }, new object[] { id });
            if (Convert.ToInt32(count) == 0)
                uow.ExecuteNonQuery("INSERT INTO [" + QueryTableName + "] ([QUERIED_ID]) VALUES (@id)", new[] { "@id" }, new object[] { id });
        }

        public void RemoveFromQuery(int id)
        {
            uow.ExecuteNonQuery("DELETE FROM [" + QueryTableName + "] WHERE [QUERIED_ID] = @id", new[] { "@id" }, new object[] { id });
        }
    }
}
