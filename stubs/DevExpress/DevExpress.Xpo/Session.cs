// Stand-in for DevExpress XPO: a session on SQL Server (System.Data.SqlClient) running direct SQL and persistent objects.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// An XPO session works through a data layer; this stub takes an SQL Server connection string
    /// and opens a new connection for every query and statement, so no two statements share a
    /// connection or a transaction.
    /// </summary>
    public class Session
    {
        [ThreadStatic]
        private static bool creatingLoadedObject;

        private readonly object sync = new object();
        private readonly List<XPBaseObject> pending = new List<XPBaseObject>();
        private readonly Dictionary<string, XPBaseObject> identityMap = new Dictionary<string, XPBaseObject>(StringComparer.OrdinalIgnoreCase);

        public Session(string connectionString)
        {
            ConnectionString = connectionString ?? throw new ArgumentNullException(nameof(connectionString));
        }

        public string ConnectionString { get; }

        internal static bool CreatingLoadedObject => creatingLoadedObject;

        #region direct SQL

        /// <summary>
        /// First column of the first row; null when there is no row or the value is NULL.
        /// </summary>
        public object ExecuteScalar(string sql, string[] parameterNames, object[] parameterValues)
        {
            using (SqlConnection connection = OpenConnection())
            using (SqlCommand command = CreateCommand(connection, sql, parameterNames, parameterValues))
            {
                object result = command.ExecuteScalar();
                return result is DBNull ? null : result;
            }
        }

        public int ExecuteNonQuery(string sql, string[] parameterNames, object[] parameterValues)
        {
            using (SqlConnection connection = OpenConnection())
            using (SqlCommand command = CreateCommand(connection, sql, parameterNames, parameterValues))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the statement(s) and returns every result set read.
        /// </summary>
        public SelectedData ExecuteQuery(string sql, string[] parameterNames, object[] parameterValues)
        {
            var resultSets = new List<SelectStatementResult>();
            using (SqlConnection connection = OpenConnection())
            using (SqlCommand command = CreateCommand(connection, sql, parameterNames, parameterValues))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount == 0)
                        continue;
                    var rows = new List<SelectStatementResultRow>();
                    while (reader.Read())
                    {
                        var rowValues = new object[reader.FieldCount];
                        reader.GetValues(rowValues);
                        rows.Add(new SelectStatementResultRow(rowValues.Select(v => v is DBNull ? null : v).ToArray()));
                    }
                    resultSets.Add(new SelectStatementResult(rows.ToArray()));
                }
                while (reader.NextResult());
            }
            return new SelectedData(resultSets.ToArray());
        }

        protected SqlConnection OpenConnection()
        {
            var connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Parameters are named "@" + name unless the name already starts with "@".
        /// </summary>
        protected static SqlCommand CreateCommand(SqlConnection connection, string sql, string[] parameterNames, IList<object> parameterValues)
        {
            var command = new SqlCommand(sql, connection);
            if (parameterNames != null)
            {
                if (parameterValues == null || parameterValues.Count < parameterNames.Length)
                    throw new ArgumentException("Each parameter name needs a value.", nameof(parameterValues));
                for (int i = 0; i < parameterNames.Length; i++)
                {
                    string name = parameterNames[i].StartsWith("@", StringComparison.Ordinal) ? parameterNames[i] : "@" + parameterNames[i];
                    command.Parameters.AddWithValue(name, ToParameterValue(parameterValues[i]));
                }
            }
            return command;
        }

        private static object ToParameterValue(object value)
        {
            if (value is OperandValue operand)
                value = operand.Value;
            if (value is XPBaseObject persistent)
                value = persistent.KeyValue;
            if (value == null)
                return DBNull.Value;
            if (value is Enum)
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return value;
        }

        private List<Dictionary<string, object>> ReadRows(string sql, string[] parameterNames, object[] parameterValues)
        {
            var rows = new List<Dictionary<string, object>>();
            using (SqlConnection connection = OpenConnection())
            using (SqlCommand command = CreateCommand(connection, sql, parameterNames, parameterValues))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    rows.Add(row);
                }
            }
            return rows;
        }

        #endregion

        #region persistent objects

        public XPClassInfo GetClassInfo(Type type)
        {
            return XPClassInfo.FromType(type);
        }

        /// <summary>
        /// The object of T's table whose key column equals key, or null.
        /// </summary>
        public T GetObjectByKey<T>(object key)
        {
            return (T)GetObjectByKey(GetClassInfo(typeof(T)), key);
        }

        /// <summary>
        /// XPO returns an object already loaded in the session without a query; this stub always
        /// reads the row first and reuses the cached instance only afterwards, and a missing row
        /// also drops the key from the identity map.
        /// </summary>
        public object GetObjectByKey(XPClassInfo classInfo, object key)
        {
            key = classInfo.ConvertKey(key);
            if (key == null)
                return null;
            List<XPBaseObject> found = LoadObjects(classInfo, "[" + classInfo.KeyFieldName + "] = @key", new[] { "@key" }, new[] { key });
            if (found.Count == 0)
            {
                lock (sync)
                    identityMap.Remove(IdentityKey(classInfo, key));
                return null;
            }
            return found[0];
        }

        /// <summary>
        /// The first object of T's table that matches the criteria, or null.
        /// </summary>
        public T FindObject<T>(CriteriaOperator criteria)
        {
            XPClassInfo classInfo = GetClassInfo(typeof(T));
            var values = new List<object>();
            // The criteria become SQL through the stub's own ToSql, which maps each property name
            // to one column of this table; property paths through references are not joined as XPO
            // joins them.
            string where = criteria?.ToSql(classInfo.GetColumnName, values);
            string[] names = values.Select((v, i) => "@p" + i.ToString(CultureInfo.InvariantCulture)).ToArray();
            List<XPBaseObject> found = LoadObjects(classInfo, where, names, values.ToArray());
            return found.Count == 0 ? default(T) : (T)(object)found[0];
        }

        /// <summary>
        /// Drops all pending changes: new objects are forgotten, changed and deleted ones get
        /// back the values they had at their last load or commit.
        /// </summary>
        public virtual void RollbackTransaction()
        {
            List<XPBaseObject> work;
            lock (sync)
            {
                work = pending.ToList();
                pending.Clear();
            }
            foreach (XPBaseObject obj in work.Where(o => !o.IsNew))
                obj.RejectChanges();
        }

        /// <summary>
        /// Loads the rows of the class's table matching the WHERE clause (may end with ORDER BY).
        /// An object already loaded in this session is reused; without pending changes it gets
        /// the fresh values.
        /// </summary>
        internal List<XPBaseObject> LoadObjects(XPClassInfo classInfo, string where, string[] parameterNames, object[] parameterValues)
        {
            string sql = "SELECT * FROM [" + classInfo.TableName + "]" + (string.IsNullOrEmpty(where) ? "" : " WHERE " + where);
            var result = new List<XPBaseObject>();
            foreach (Dictionary<string, object> row in ReadRows(sql, parameterNames, parameterValues))
            {
                row.TryGetValue(classInfo.KeyFieldName, out object key);
                string identity = IdentityKey(classInfo, classInfo.ConvertKey(key));
                XPBaseObject obj;
                lock (sync)
                    identityMap.TryGetValue(identity, out obj);
                if (obj == null)
                {
                    creatingLoadedObject = true;
                    try
                    {
                        obj = classInfo.CreateObject(this);
                    }
                    finally
                    {
                        creatingLoadedObject = false;
                    }
                    obj.LoadValues(row);
                    lock (sync)
                        identityMap[identity] = obj;
                }
                else if (!obj.HasChanges)
                {
                    obj.LoadValues(row);
                }
                result.Add(obj);
            }
            return result;
        }

        internal void ReloadObject(XPBaseObject obj)
        {
            XPClassInfo classInfo = obj.ClassInfo;
            List<Dictionary<string, object>> rows = ReadRows("SELECT * FROM [" + classInfo.TableName + "] WHERE [" + classInfo.KeyFieldName + "] = @key",
                new[] { "@key" }, new[] { obj.KeyValue });
            lock (sync)
                pending.Remove(obj);
            if (rows.Count > 0)
                obj.LoadValues(rows[0]);
            else
                obj.RejectChanges();
        }

        internal void RegisterNew(XPBaseObject obj)
        {
            lock (sync)
                pending.Add(obj);
        }

        internal void MarkChanged(XPBaseObject obj)
        {
            lock (sync)
            {
                if (obj.IsNew && obj.IsDeleted)
                    pending.Remove(obj);
                else if (!pending.Contains(obj))
                    pending.Add(obj);
            }
        }

        private static string IdentityKey(XPClassInfo classInfo, object key)
        {
            return classInfo.ClassType.FullName + "|" + classInfo.TableName + "|" + Convert.ToString(key, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes all pending objects. Referenced objects are saved before the objects that refer
        /// to them, and objects added to a collection after its owner. Each statement runs on its
        /// own (no transaction): after a failure the statements already run stay.
        /// </summary>
        protected void CommitPendingObjects()
        {
            List<XPBaseObject> work;
            lock (sync)
                work = pending.ToList();
            var saved = new HashSet<XPBaseObject>();
            foreach (XPBaseObject obj in work)
                Save(obj, saved);
        }

        private void Save(XPBaseObject obj, HashSet<XPBaseObject> saved)
        {
            if (!saved.Add(obj))
                return;

            if (obj.IsDeleted)
            {
                if (!obj.IsNew)
                {
                    ExecuteNonQuery("DELETE FROM [" + obj.ClassInfo.TableName + "] WHERE [" + obj.ClassInfo.KeyFieldName + "] = @key",
                        new[] { "@key" }, new[] { obj.KeyValue });
                }
                lock (sync)
                {
                    pending.Remove(obj);
                    identityMap.Remove(IdentityKey(obj.ClassInfo, obj.KeyValue));
                }
                return;
            }

            if (!obj.SkipReferencesOnSave)
            {
                foreach (XPBaseObject target in obj.ReferencedObjects)
                {
                    if (target.Session == this && target.HasChanges)
                        Save(target, saved);
                }
            }

            if (obj.IsNew)
                Insert(obj);
            else if (obj.HasChanges)
                Update(obj);

            obj.AcceptChanges();
            lock (sync)
                pending.Remove(obj);

            foreach (XPCollection collection in obj.Collections)
            {
                foreach (XPBaseObject item in collection.AddedItems)
                {
                    if (item.HasChanges)
                        Save(item, saved);
                }
            }
        }

        private void Insert(XPBaseObject obj)
        {
            XPClassInfo classInfo = obj.ClassInfo;
            List<KeyValuePair<string, object>> columns = obj.GetColumnsToWrite(true);
            Type keyType = Nullable.GetUnderlyingType(classInfo.KeyType) ?? classInfo.KeyType;
            bool identity = classInfo.AutoGenerateKey && keyType != typeof(Guid) && keyType != typeof(string);

            if (!identity)
            {
                if (obj.KeyValue == null && classInfo.AutoGenerateKey && keyType == typeof(Guid))
                    obj.KeyValue = Guid.NewGuid();
                columns.Insert(0, new KeyValuePair<string, object>(classInfo.KeyFieldName, obj.KeyValue));
            }

            string sql = columns.Count == 0
                ? "INSERT INTO [" + classInfo.TableName + "] DEFAULT VALUES"
                : "INSERT INTO [" + classInfo.TableName + "] (" + string.Join(", ", columns.Select(c => "[" + c.Key + "]")) + ") VALUES ("
                    + string.Join(", ", columns.Select((c, i) => "@p" + i.ToString(CultureInfo.InvariantCulture))) + ")";
            string[] names = columns.Select((c, i) => "@p" + i.ToString(CultureInfo.InvariantCulture)).ToArray();
            object[] values = columns.Select(c => c.Value).ToArray();

            if (identity)
                obj.KeyValue = classInfo.ConvertKey(ExecuteScalar(sql + "; SELECT SCOPE_IDENTITY()", names, values));
            else
                ExecuteNonQuery(sql, names, values);

            obj.IsNew = false;
            lock (sync)
                identityMap[IdentityKey(classInfo, obj.KeyValue)] = obj;
        }

        private void Update(XPBaseObject obj)
        {
            XPClassInfo classInfo = obj.ClassInfo;
            List<KeyValuePair<string, object>> columns = obj.GetColumnsToWrite(false);
            if (columns.Count == 0)
                return;
            string sql = "UPDATE [" + classInfo.TableName + "] SET "
                + string.Join(", ", columns.Select((c, i) => "[" + c.Key + "] = @p" + i.ToString(CultureInfo.InvariantCulture)))
                + " WHERE [" + classInfo.KeyFieldName + "] = @key";
            var names = columns.Select((c, i) => "@p" + i.ToString(CultureInfo.InvariantCulture)).ToList();
            var values = columns.Select(c => c.Value).ToList();
            names.Add("@key");
            values.Add(obj.KeyValue);
            ExecuteNonQuery(sql, names.ToArray(), values.ToArray());
        }

        #endregion
    }
}
