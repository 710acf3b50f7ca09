// Stand-in for the host CRM's API (Cobra.Common.UnitOfWorkManagement): the unit of work on one SQL Server database.
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Cobra.Common.Database.Data;
using Cobra.Common.UserManagement;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace Cobra.Common.UnitOfWorkManagement
{
    /// <summary>
    /// Direct SQL runs at once on its own connection (autocommit); persistent-object changes are
    /// written by CommitChanges.
    /// </summary>
    public class CobraUnitOfWork : UnitOfWork
    {
        /// <summary>
        /// Classes with their own members; any other table is loaded as a DynamicClass.
        /// </summary>
        private static readonly Type[] TableClasses = { typeof(Address), typeof(Contact), typeof(Opportunity.Opportunity) };

        private static readonly ConcurrentDictionary<string, XPClassInfo> ClassInfoByTable = new ConcurrentDictionary<string, XPClassInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// connectionString: server, login, options (e.g. "Data Source=127.0.0.1,14330;User ID=sa;
        /// Password=x"); its database is set to databaseName.
        /// </summary>
        public CobraUnitOfWork(string connectionString, string databaseName, IPrincipal currentUser)
            : base(new SqlConnectionStringBuilder(connectionString) { InitialCatalog = databaseName }.ConnectionString)
        {
            DatabaseName = databaseName;
            CurrentUser = currentUser;
        }

        public string DatabaseName { get; }

        public IPrincipal CurrentUser { get; }

        public string UserShortName => CurrentUser?.Shortname;

        public string SQLConnectionString => ConnectionString;

        public string ServerName => new SqlConnectionStringBuilder(ConnectionString).DataSource;

        /// <summary>
        /// The table holding the current query's record IDs (column QUERIED_ID); set by the host.
        /// </summary>
        public string QueryTableName { get; set; }

        /// <summary>
        /// A reader on its own connection, which closes with the reader.
        /// </summary>
        public SqlDataReader ExecuteReader(string sql)
        {
            SqlConnection connection = OpenConnection();
            try
            {
                using (var command = new SqlCommand(sql, connection))
                    return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        public object ExecuteScalar(string sql)
        {
            return ExecuteScalar(sql, null, (object[])null);
        }

        public object ExecuteScalar(string sql, string[] parameterNames, QueryParameterCollection parameterValues)
        {
            return ExecuteScalar(sql, parameterNames, parameterValues?.Select(p => p.Value).ToArray());
        }

        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, null, (object[])null);
        }

        public int ExecuteNonQuery(string sql, string[] parameterNames, QueryParameterCollection parameterValues)
        {
            return ExecuteNonQuery(sql, parameterNames, parameterValues?.Select(p => p.Value).ToArray());
        }

        /// <summary>
        /// Runs a statement batch with the given timeout in seconds; returns the rows affected.
        /// </summary>
        public int ExecuteSql(string sql, int timeout = 30)
        {
            using (SqlConnection connection = OpenConnection())
            using (var command = new SqlCommand(sql, connection) { CommandTimeout = timeout })
                return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Class metadata for a table name (className); the assembly name is not needed.
        /// </summary>
        public XPClassInfo GetClassInfo(string assemblyName, string className)
        {
            return GetClassInfoForTable(className);
        }

        internal static XPClassInfo GetClassInfoForTable(string tableName)
        {
            return ClassInfoByTable.GetOrAdd(tableName, table =>
            {
                XPClassInfo known = TableClasses.Select(XPClassInfo.FromType)
                    .FirstOrDefault(c => string.Equals(c.TableName, table, StringComparison.OrdinalIgnoreCase));
                return known ?? new XPClassInfo(typeof(DynamicClass), table, "ID", typeof(int), true);
            });
        }
    }
}
