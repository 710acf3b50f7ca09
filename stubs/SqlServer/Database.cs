// Stand-in for SQL Server: the SQLite files (one per database name) and a connection's session on them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public enum ColType { Int, BigInt, SmallInt, TinyInt, Bit, Float, NVarChar, NVarCharMax, DateTime, DateTime2, Guid, VarBinary, VarBinaryMax }

    public sealed class ResultColumn
    {
        public string Name;
        public ColType Type;
    }

    /// <summary>What one statement produced: rows (fully read), a row count and/or a database change.</summary>
    public sealed class StatementResult
    {
        public List<ResultColumn> Columns;
        public List<object[]> Rows;
        public long? Count;
        public ushort CurCmd;
        public string NewDatabase;
        public string OldDatabase;
    }

    public sealed class BatchResult
    {
        public List<StatementResult> Results = new List<StatementResult>();
        public SqlError Error;
    }

    /// <summary>The database files in the data folder: name -> &lt;name&gt;.sqlite, created (and seeded) when first named.</summary>
    public sealed class DatabaseRegistry
    {
        private readonly object gate = new object();
        private readonly Dictionary<string, string> names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly string seed;
        public readonly string Folder;
        public readonly string AddressDb;
        public readonly string SystemDb;

        public DatabaseRegistry(string folder, string addressDb, string systemDb, string seed)
        {
            Folder = folder;
            AddressDb = addressDb;
            SystemDb = systemDb;
            this.seed = seed;
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(folder, "*.sqlite"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                names[name] = name;
            }
        }

        public List<string> Names
        {
            get
            {
                lock (gate)
                {
                    return names.Values.ToList();
                }
            }
        }

        public string PathOf(string name) => Path.Combine(Folder, name + ".sqlite");

        /// <summary>Returns the database's name as first spelled; a new name gets a new file, seeded for the host databases.</summary>
        public string Ensure(string name)
        {
            if (!Regex.IsMatch(name ?? "", @"^[A-Za-z0-9_\-]{1,100}$"))
            {
                throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            }
            lock (gate)
            {
                if (names.TryGetValue(name, out var known))
                {
                    return known;
                }
                // Any name that passes the pattern above gets a new empty file here, so USE or a
                // three-part name never fails for a missing database. SQL Server raises error 911
                // for any database that was not created first.
                using (var c = new SqliteConnection("Data Source=" + PathOf(name)))
                {
                    c.Open();
                    using (var cmd = new SqliteCommand("PRAGMA journal_mode = WAL; " + Session.ConstraintsTable("main"), c))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                names[name] = name;
                string section = string.Equals(name, AddressDb, StringComparison.OrdinalIgnoreCase) ? "address"
                    : string.Equals(name, SystemDb, StringComparison.OrdinalIgnoreCase) ? "system" : null;
                string script = section == null ? null : SeedSection(section);
                if (!string.IsNullOrWhiteSpace(script))
                {
                    using (var session = new Session(this, name, "seed", Environment.MachineName))
                    {
                        var result = session.ExecuteBatch(script, null);
                        if (result.Error != null)
                        {
                            throw new InvalidOperationException("Seed script for " + name + " failed: " + result.Error.Message);
                        }
                    }
                }
                return name;
            }
        }

        /// <summary>The lines after "-- [section]" up to the next section mark.</summary>
        private string SeedSection(string section)
        {
            var lines = new List<string>();
            bool inside = false;
            foreach (var line in seed.Split('\n'))
            {
                var m = Regex.Match(line, @"^--\s*\[(\w+)\]");
                if (m.Success)
                {
                    inside = m.Groups[1].Value == section;
                    continue;
                }
                if (inside)
                {
                    lines.Add(line);
                }
            }
            return string.Join("\n", lines);
        }
    }

    /// <summary>
    /// One client connection's view: the current database is the SQLite "main" file, every other known database is
    /// attached under its own name. Statements run one by one; rows are read completely before they are sent.
    /// </summary>
    public sealed class Session : IRewriteContext, IDisposable
    {
        private readonly DatabaseRegistry registry;
        private readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private SqliteConnection conn;
        private bool inTransaction;

        public string CurrentDatabase { get; private set; }
        public string LoginDatabase { get; }
        public string UserName { get; }
        public string HostName { get; }

        public Session(DatabaseRegistry registry, string database, string user, string host)
        {
            this.registry = registry;
            UserName = user;
            HostName = host;
            LoginDatabase = database;
            Open(database);
        }

        public static string ConstraintsTable(string schema) =>
            "CREATE TABLE IF NOT EXISTS " + SqlRewriter.Quote(schema) + ".__constraints (CONSTRAINT_NAME TEXT COLLATE NOCASE, CONSTRAINT_TYPE TEXT, "
            + "TABLE_NAME TEXT COLLATE NOCASE, COLUMN_NAME TEXT COLLATE NOCASE, ORDINAL_POSITION INTEGER, REF_TABLE TEXT COLLATE NOCASE, REF_COLUMN TEXT COLLATE NOCASE, DELETE_RULE TEXT); "
            + "CREATE TABLE IF NOT EXISTS " + SqlRewriter.Quote(schema) + ".__functions (name TEXT COLLATE NOCASE)";

        private void Open(string database)
        {
            conn?.Dispose();
            attached.Clear();
            inTransaction = false;
            conn = new SqliteConnection("Data Source=" + registry.PathOf(database));
            conn.Open();
            Exec("PRAGMA busy_timeout = 10000");
            Exec("PRAGMA foreign_keys = ON");
            CurrentDatabase = database;
            SyncAttachments();
        }

        private void Exec(string sql)
        {
            using (var cmd = new SqliteCommand(sql, conn))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Attaches databases that were created (by any connection) since this one last looked.</summary>
        private void SyncAttachments()
        {
            foreach (var name in registry.Names)
            {
                Attach(name);
            }
        }

        private void Attach(string name)
        {
            if (string.Equals(name, CurrentDatabase, StringComparison.OrdinalIgnoreCase) || attached.Contains(name))
            {
                return;
            }
            Exec("ATTACH DATABASE " + SqlRewriter.Literal(registry.PathOf(name)) + " AS " + SqlRewriter.Quote(name));
            attached.Add(name);
        }

        public string SchemaOf(string database)
        {
            string name = registry.Ensure(database);
            if (string.Equals(name, CurrentDatabase, StringComparison.OrdinalIgnoreCase))
            {
                return "main";
            }
            Attach(name);
            return name;
        }

        /// <summary>USE [db]: the database becomes "main" (the file is reopened, the others attached).</summary>
        public string Use(string database)
        {
            string name = registry.Ensure(database);
            if (!string.Equals(name, CurrentDatabase, StringComparison.OrdinalIgnoreCase))
            {
                if (inTransaction)
                {
                    throw new SqlError(226, "USE statement not allowed within a transaction.");
                }
                Open(name);
            }
            return name;
        }

        /// <summary>sp_reset_connection: an open transaction is rolled back and the login database is current again.</summary>
        public void Reset()
        {
            if (inTransaction)
            {
                Rollback();
            }
            if (!string.Equals(CurrentDatabase, LoginDatabase, StringComparison.OrdinalIgnoreCase))
            {
                Open(LoginDatabase);
            }
        }

        public void Begin()
        {
            SyncAttachments();
            Exec("BEGIN");
            inTransaction = true;
        }

        public void Commit()
        {
            Exec("COMMIT");
            inTransaction = false;
        }

        public void Rollback()
        {
            Exec("ROLLBACK");
            inTransaction = false;
        }

        /// <summary>Runs a T-SQL batch; stops at the first error, keeping what ran before it.</summary>
        public BatchResult ExecuteBatch(string sql, IDictionary<string, object> parameters)
        {
            var batch = new BatchResult();
            try
            {
                if (!inTransaction)
                {
                    SyncAttachments();
                }
                // The first error ends the whole batch: the statements after it never run. With
                // default settings, SQL Server ends only the failing statement for errors such as
                // 2627, 515 or 547, and the batch goes on with the next statement.
                foreach (var stmt in SqlRewriter.Parse(sql))
                {
                    Run(stmt, parameters, batch.Results);
                }
            }
            catch (SqlError e)
            {
                batch.Error = e;
            }
            catch (SqliteException e)
            {
                batch.Error = Translate(e);
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException)
            {
                // Statements the translation cannot take apart (e.g. cut short) end here, as a syntax error would.
                batch.Error = new SqlError(102, "Incorrect syntax: " + e.Message);
            }
            return batch;
        }

        private void Run(Stmt stmt, IDictionary<string, object> parameters, List<StatementResult> results)
        {
            if (stmt is BlockStmt block)
            {
                foreach (var s in block.Body)
                {
                    Run(s, parameters, results);
                }
                return;
            }
            if (stmt is IfStmt ifStmt)
            {
                var cond = SqlRewriter.TranslateCondition(ifStmt.Condition, this);
                bool yes = Convert.ToInt64(Query(cond.Sql[0], cond.Params, parameters).Rows[0][0]) == 1;
                Stmt branch = yes ? ifStmt.Then : ifStmt.Else;
                if (branch != null)
                {
                    Run(branch, parameters, results);
                }
                return;
            }
            var tr = SqlRewriter.Translate(((SimpleStmt)stmt).Toks, this);
            if (tr.UseDatabase != null)
            {
                string old = CurrentDatabase;
                string now = Use(tr.UseDatabase);
                results.Add(new StatementResult { NewDatabase = now, OldDatabase = old });
                return;
            }
            foreach (var check in tr.Checks)
            {
                if (Query(check.Sql, tr.Params, parameters).Rows.Count == 0)
                {
                    throw new SqlError(check.Number, check.Message);
                }
            }
            var result = new StatementResult { CurCmd = tr.CurCmd };
            foreach (var sql in tr.Sql)
            {
                var r = Query(sql, tr.Params, parameters);
                if (r.Columns != null)
                {
                    result.Columns = r.Columns;
                    result.Rows = r.Rows;
                    result.Count = r.Rows.Count;
                    result.CurCmd = 0xC1;
                }
                else if (tr.CountRows)
                {
                    result.Count = r.Count;
                }
                if (sql == "BEGIN") inTransaction = true;
                if (sql == "COMMIT" || sql == "ROLLBACK") inTransaction = false;
            }
            results.Add(result);
        }

        /// <summary>Runs one SQLite statement; rows (if any) are read completely and typed for TDS.</summary>
        private StatementResult Query(string sql, List<string> names, IDictionary<string, object> parameters)
        {
            using (var cmd = new SqliteCommand(sql, conn))
            {
                cmd.CommandTimeout = 30;
                foreach (var name in names.Where(n => sql.IndexOf(n, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    object value = null;
                    if (parameters == null || !TryGet(parameters, name, out value))
                    {
                        throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
                    }
                    cmd.Parameters.Add(new SqliteParameter(name, ToSqlite(value)));
                }
                var result = new StatementResult();
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.FieldCount > 0)
                    {
                        result.Columns = new List<ResultColumn>();
                        result.Rows = new List<object[]>();
                        var declared = new string[reader.FieldCount];
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // SQLite names an unaliased expression by its text; SQL Server leaves it unnamed.
                            string columnName = reader.GetName(i);
                            // A bracket-quoted alias with a space or another sign also fails this
                            // pattern and is sent unnamed. SQL Server keeps such an alias as the
                            // column name.
                            result.Columns.Add(new ResultColumn { Name = Regex.IsMatch(columnName, @"^[\p{L}_][\p{L}\p{N}_@#$]*$") ? columnName : "" });
                            declared[i] = reader.GetDataTypeName(i) ?? "";
                        }
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            for (int i = 0; i < row.Length; i++)
                            {
                                row[i] = ReadValue(reader, i);
                            }
                            result.Rows.Add(row);
                        }
                        for (int i = 0; i < declared.Length; i++)
                        {
                            // Column types are settled from the values just read, so the same
                            // query can report different types as its data changes, and a column
                            // with no values comes out as nvarchar. SQL Server fixes result column
                            // types from the query alone.
                            result.Columns[i].Type = ColumnTyper.Decide(declared[i], result.Rows, i);
                        }
                    }
                    reader.Close();
                    result.Count = reader.RecordsAffected;
                }
                return result;
            }
        }

        private static bool TryGet(IDictionary<string, object> parameters, string name, out object value)
        {
            foreach (var p in parameters)
            {
                if (string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase) || string.Equals("@" + p.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    value = p.Value;
                    return true;
                }
            }
            value = null;
            return false;
        }

        private static object ReadValue(SqliteDataReader reader, int i)
        {
            if (reader.IsDBNull(i))
            {
                return null;
            }
            try
            {
                return reader.GetValue(i);
            }
            catch (FormatException)
            {
                // A value that does not fit the declared type (e.g. text in a datetime column) is sent as text.
                try
                {
                    return reader.GetString(i);
                }
                catch (InvalidCastException)
                {
                    return null;
                }
            }
        }

        private static object ToSqlite(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                case DateTime d: return d.ToString(SqlRewriter.DateFormat, CultureInfo.InvariantCulture);
                case Guid g: return g.ToString("D");
                // Decimals are stored as doubles, so digits beyond double precision are lost. SQL
                // Server's decimal keeps up to 38 exact digits.
                case decimal m: return (double)m;
                default: return v;
            }
        }

        /// <summary>Maps SQLite's message to SQL Server's error number where one is obvious.</summary>
        private static SqlError Translate(SqliteException e)
        {
            string msg = e.Message.Split('\n').Last().Trim();
            // A message with no match below keeps SQLite's text under number 50000. In SQL Server,
            // that number belongs to errors raised by user code with a message text, not to engine
            // errors.
            int number = 50000;
            Match m;
            if ((m = Regex.Match(msg, @"^no such table: (?:\w+\.)?(.+)$")).Success)
            {
                return new SqlError(208, "Invalid object name '" + m.Groups[1].Value + "'.");
            }
            if ((m = Regex.Match(msg, @"^no such column: (.+)$")).Success)
            {
                return new SqlError(207, "Invalid column name '" + m.Groups[1].Value + "'.");
            }
            if (msg.Contains("syntax error")) number = 102;
            else if (msg.StartsWith("UNIQUE constraint failed")) number = 2627;
            else if (msg.StartsWith("NOT NULL constraint failed")) number = 515;
            else if (msg.StartsWith("FOREIGN KEY constraint failed")) number = 547;
            else if (msg.Contains("already exists")) number = 2714;
            else if (msg.Contains("locked") || msg.Contains("busy")) number = 1222;
            else if (msg.StartsWith("no such function")) number = 195;
            return new SqlError(number, msg);
        }

        public void Dispose()
        {
            conn?.Dispose();
            conn = null;
        }
    }

    /// <summary>Chooses each result column's TDS type: the declared type first, else what the values are.</summary>
    public static class ColumnTyper
    {
        private static readonly DateTime MinDateTime = new DateTime(1753, 1, 1);
        private static readonly Regex StoredDate = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3}$");

        public static ColType Decide(string declared, List<object[]> rows, int col)
        {
            string b = SqlRewriter.BaseType(declared);
            ColType? wanted = null;
            // Declared decimal, numeric and money columns are all sent as float, where SQL Server
            // reports decimal or money types.
            if (b == "int" || b == "integer") wanted = ColType.Int;
            else if (b == "bigint") wanted = ColType.BigInt;
            else if (b == "smallint") wanted = ColType.SmallInt;
            else if (b == "tinyint") wanted = ColType.TinyInt;
            else if (b == "bit") wanted = ColType.Bit;
            else if (b.StartsWith("date") || b == "smalldatetime") wanted = ColType.DateTime;
            else if (b == "uniqueidentifier") wanted = ColType.Guid;
            else if (b == "float" || b == "real" || b == "double" || b == "decimal" || b == "numeric" || b.EndsWith("money")) wanted = ColType.Float;
            else if (b.Contains("char") || b.Contains("text") || b == "xml" || b == "sysname" || b == "clob") wanted = ColType.NVarChar;
            else if (b.Contains("binary") || b == "image" || b == "blob") wanted = ColType.VarBinary;

            ColType type = wanted ?? Infer(rows, col);
            if (!ConvertAll(rows, col, type))
            {
                type = Infer(rows, col);
                ConvertAll(rows, col, type);
            }
            var values = rows.Select(r => r[col]).Where(v => v != null).ToList();
            if (type == ColType.Int && values.Any(v => (long)v > int.MaxValue || (long)v < int.MinValue)) type = ColType.BigInt;
            if (type == ColType.NVarChar && (declared.Contains("(-1)") || b.Contains("text") || b == "xml" || values.Any(v => ((string)v).Length > 4000))) type = ColType.NVarCharMax;
            if (type == ColType.VarBinary && (declared.Contains("(-1)") || b == "image" || b == "blob" || values.Any(v => ((byte[])v).Length > 8000))) type = ColType.VarBinaryMax;
            if (type == ColType.DateTime && values.Any(v => (DateTime)v < MinDateTime)) type = ColType.DateTime2;
            return type;
        }

        private static ColType Infer(List<object[]> rows, int col)
        {
            var values = rows.Select(r => r[col]).Where(v => v != null).ToList();
            bool All(Func<object, bool> f) => values.All(f);
            if (values.Count == 0) return ColType.NVarChar;
            if (All(v => v is bool)) return ColType.Bit;
            if (All(v => v is long || v is int || v is short || v is byte)) return ColType.Int;
            if (All(v => v is long || v is int || v is short || v is byte || v is double || v is float || v is decimal)) return ColType.Float;
            // Text in the stored date form ('yyyy-MM-dd HH:mm:ss.fff', e.g. GETDATE() or a date parameter) is a date.
            if (All(v => v is DateTime || (v is string s && StoredDate.IsMatch(s)))) return ColType.DateTime;
            if (All(v => v is Guid)) return ColType.Guid;
            if (All(v => v is byte[])) return ColType.VarBinary;
            return ColType.NVarChar;
        }

        private static bool ConvertAll(List<object[]> rows, int col, ColType type)
        {
            var converted = new object[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                object v = rows[i][col];
                if (v != null && (converted[i] = Convert(v, type)) == null)
                {
                    return false;
                }
            }
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i][col] = converted[i];
            }
            return true;
        }

        /// <summary>The value as the column type's CLR value (long, bool, double, string, DateTime, Guid, byte[]); null if it does not fit.</summary>
        private static object Convert(object v, ColType type)
        {
            var inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                case ColType.Int:
                case ColType.BigInt:
                case ColType.SmallInt:
                case ColType.TinyInt:
                    long l;
                    if (v is bool bo) l = bo ? 1 : 0;
                    else if (v is long || v is int || v is short || v is byte) l = System.Convert.ToInt64(v);
                    else if (v is double d && d == Math.Floor(d) && Math.Abs(d) < 9e18) l = (long)d;
                    else if (!(v is string s && long.TryParse(s, NumberStyles.Integer, inv, out l))) return null;
                    if (type == ColType.SmallInt && (l < short.MinValue || l > short.MaxValue)) return null;
                    if (type == ColType.TinyInt && (l < 0 || l > 255)) return null;
                    return l;
                case ColType.Bit:
                    if (v is bool) return v;
                    if (v is long || v is int || v is short || v is byte) return System.Convert.ToInt64(v) != 0;
                    if (v is string bs && (bs == "1" || bs == "0")) return bs == "1";
                    return v is string bt && bool.TryParse(bt, out var bb) ? (object)bb : null;
                case ColType.Float:
                    if (v is double || v is float || v is decimal || v is long || v is int || v is short || v is byte) return System.Convert.ToDouble(v, inv);
                    return v is string fs && double.TryParse(fs, NumberStyles.Float, inv, out var f) ? (object)f : null;
                case ColType.DateTime:
                    if (v is DateTime) return v;
                    return v is string ds && DateTime.TryParse(ds, inv, DateTimeStyles.None, out var dt) ? (object)dt : null;
                case ColType.Guid:
                    if (v is Guid) return v;
                    if (v is byte[] gb && gb.Length == 16) return new Guid(gb);
                    return v is string gs && Guid.TryParse(gs, out var g) ? (object)g : null;
                case ColType.VarBinary:
                    return v as byte[];
                default:
                    switch (v)
                    {
                        case string s2: return s2;
                        case DateTime dt2: return dt2.ToString(SqlRewriter.DateFormat, inv);
                        case bool b2: return b2 ? "1" : "0";
                        case double d2: return d2.ToString("R", inv);
                        case byte[] bytes: return "0x" + BitConverter.ToString(bytes).Replace("-", "");
                        case IFormattable fm: return fm.ToString(null, inv);
                        default: return v.ToString();
                    }
            }
        }
    }
}
