// Stand-in for SQL Server: splits T-SQL batches into statements and translates them to SQLite.
//
// Translated: [db].[dbo].[t], db..t and dbo.t names (db -> its attached file, "main" for the current one), TOP n
// (-> LIMIT n), IDENTITY(1,1) (-> INTEGER PRIMARY KEY AUTOINCREMENT), bracketed and (max) types (nvarchar(max) is kept
// as nvarchar(-1), which INFORMATION_SCHEMA reports as length -1), CLUSTERED / WITH (...) / ON [PRIMARY] /
// TEXTIMAGE_ON, text columns COLLATE NOCASE, N'..', 'a' + b (-> ||), GETDATE / SYSDATETIME, ISNULL, LEN,
// SCOPE_IDENTITY / @@IDENTITY, CAST AS nvarchar(n) / int / bit / uniqueidentifier ..., OBJECT_ID, SERVERPROPERTY,
// HOST_NAME, SUSER_NAME, NEWID, IF [NOT] EXISTS (...) / IF (expr) ... [ELSE ...], BEGIN ... END, BEGIN TRAN / COMMIT /
// ROLLBACK, USE [db], ALTER TABLE ADD column(s), ALTER TABLE ... [WITH CHECK] ADD CONSTRAINT / DROP CONSTRAINT
// (recorded in the file's __constraints table, which INFORMATION_SCHEMA reads), INFORMATION_SCHEMA.TABLES / COLUMNS /
// TABLE_CONSTRAINTS / KEY_COLUMN_USAGE / REFERENTIAL_CONSTRAINTS / CONSTRAINT_COLUMN_USAGE, sys.tables,
// sys.objects, sysobjects (with the names of functions made by CREATE FUNCTION, whose T-SQL body is not kept, so a
// call of one fails); culture-formatted date literals after < > <= >= become 'yyyy-MM-dd HH:mm:ss.fff', the
// form in which dates are stored.
// Accepted without effect: SET options (ANSI_NULLS, QUOTED_IDENTIFIER, NOCOUNT ...), ALTER TABLE ... [NO]CHECK
// CONSTRAINT. ALTER TABLE ADD of a NOT NULL column without default drops the NOT NULL (SQLite cannot add it).
//
// Refused with an SQL error, as a server that cannot run them would:
//  - CREATE/ALTER TRIGGER, ALTER FUNCTION, PROCEDURE (T-SQL bodies); DECLARE, SET @var, WHILE, EXEC, PRINT, MERGE
//  - OPENROWSET / OPENQUERY / OPENDATASOURCE; four-part (linked server) names
//  - sys.* views other than sys.tables / sys.objects (e.g. sys.configurations, sys.foreign_keys)
//  - ALTER TABLE ... ALTER COLUMN / DROP COLUMN; adding an IDENTITY or PRIMARY KEY column to an existing table
//  - anything else SQLite rejects, e.g. functions it lacks (HAS_PERMS_BY_NAME, OBJECT_NAME, COL_NAME, CONVERT ...)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Turns a T-SQL batch into SQLite statements. Tokenize scans the text into tokens, and Parse
    /// groups them into simple statements, IF trees and BEGIN…END blocks. Translate turns each
    /// simple statement into a Translation, and TranslateCondition does the same for an IF
    /// condition. Expr rewrites multi-part names, known function calls, TOP, string + and date
    /// literals, and Render joins the tokens back into text. A Translation's Checks are queries run
    /// before its Sql; each raises its paired error when it returns no row. Constraints added later
    /// live only in each schema's __constraints table and functions in __functions, both of which
    /// the catalog views union in.
    /// </summary>
    public enum TokKind { Word, Name, Str, Num, Param, Sym, Raw }

    /// <summary>A token; Text is the unquoted name for Name, the content for Str, else the text itself.</summary>
    public sealed class Tok
    {
        public TokKind Kind;
        public string Text;

        public Tok(TokKind kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public bool Is(params string[] words) => Kind == TokKind.Word && words.Any(w => string.Equals(Text, w, StringComparison.OrdinalIgnoreCase));
        public bool IsSym(string s) => Kind == TokKind.Sym && Text == s;
        public bool IsName => Kind == TokKind.Word || Kind == TokKind.Name;
        public bool NameIs(string s) => IsName && string.Equals(Text, s, StringComparison.OrdinalIgnoreCase);

        public string Render()
        {
            switch (Kind)
            {
                case TokKind.Name: return SqlRewriter.Quote(Text);
                case TokKind.Str: return SqlRewriter.Literal(Text);
                default: return Text;
            }
        }
    }

    public abstract class Stmt { }

    public sealed class SimpleStmt : Stmt
    {
        public List<Tok> Toks = new List<Tok>();
    }

    public sealed class IfStmt : Stmt
    {
        public List<Tok> Condition = new List<Tok>();
        public Stmt Then;
        public Stmt Else;
    }

    public sealed class BlockStmt : Stmt
    {
        public List<Stmt> Body = new List<Stmt>();
    }

    /// <summary>An error sent to the client as an ERROR token.</summary>
    public sealed class SqlError : Exception
    {
        public int Number;

        public SqlError(int number, string message) : base(message)
        {
            Number = number;
        }
    }

    /// <summary>What the session needs from its state while translating.</summary>
    public interface IRewriteContext
    {
        string CurrentDatabase { get; }
        string UserName { get; }
        string HostName { get; }

        /// <summary>The SQLite schema of a database ("main" for the current one); creates and attaches it if new.</summary>
        string SchemaOf(string database);
    }

    /// <summary>One statement in SQLite form.</summary>
    public sealed class Translation
    {
        public string UseDatabase;
        // Each check is a query that must return a row, else the error is raised.
        public List<(string Sql, int Number, string Message)> Checks = new List<(string, int, string)>();
        public List<string> Sql = new List<string>();
        public List<string> Params = new List<string>();
        public ushort CurCmd;
        public bool CountRows;
    }

    public static class SqlRewriter
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private const string Now = "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')";

        private static readonly string[] Starters = { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "USE", "SET", "IF", "BEGIN", "DECLARE", "EXEC", "EXECUTE", "PRINT", "COMMIT", "ROLLBACK", "MERGE", "WHILE", "RETURN" };
        private static readonly string[] ObjectKinds = { "TABLE", "VIEW", "INDEX", "TRIGGER", "FUNCTION", "PROCEDURE", "PROC", "DATABASE", "UNIQUE", "CLUSTERED", "NONCLUSTERED", "SCHEMA" };
        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd HH:mm:ss",
            "dd.MM.yyyy HH:mm:ss", "d.M.yyyy H:mm:ss", "dd.MM.yyyy", "d.M.yyyy",
            "MM/dd/yyyy HH:mm:ss", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt", "MM/dd/yyyy", "M/d/yyyy"
        };

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
        public static string Literal(string s) => "'" + s.Replace("'", "''") + "'";

        private static SqlError Refuse(string what) => new SqlError(40000, "Not supported by the SQL Server stand-in: " + what + ".");

        #region Tokenizer

        public static List<Tok> Tokenize(string sql)
        {
            var toks = new List<Tok>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '-' && At(sql, i + 1) == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                }
                else if (c == '/' && At(sql, i + 1) == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && At(sql, i + 1) == '\''))
                {
                    i += c == '\'' ? 1 : 2;
                    var sb = new StringBuilder();
                    while (i < sql.Length)
                    {
                        if (sql[i] == '\'')
                        {
                            if (At(sql, i + 1) == '\'')
                            {
                                sb.Append('\'');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    toks.Add(new Tok(TokKind.Str, sb.ToString()));
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    i++;
                    var sb = new StringBuilder();
                    while (i < sql.Length)
                    {
                        if (sql[i] == close)
                        {
                            if (At(sql, i + 1) == close)
                            {
                                sb.Append(close);
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    toks.Add(new Tok(TokKind.Name, sb.ToString()));
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(sql, i + 1))))
                {
                    // SQL Server reads 0x1F as a binary literal. Here the number stops at the x,
                    // so 0x1F becomes the number 0 followed by the word x1F.
                    int start = i;
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < sql.Length && (sql[i] == 'e' || sql[i] == 'E') && (char.IsDigit(At(sql, i + 1)) || ((At(sql, i + 1) == '-' || At(sql, i + 1) == '+') && char.IsDigit(At(sql, i + 2)))))
                    {
                        i += 2;
                        while (i < sql.Length && char.IsDigit(sql[i])) i++;
                    }
                    toks.Add(new Tok(TokKind.Num, sql.Substring(start, i - start)));
                }
                else if (c == '@' || c == '#' || c == '_' || char.IsLetter(c))
                {
                    int start = i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    string word = sql.Substring(start, i - start);
                    // A #name or ##name is a plain word passed on as written, not a table moved
                    // into a temporary database as SQL Server does with tempdb.
                    toks.Add(new Tok(c == '@' ? TokKind.Param : TokKind.Word, word));
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||")
                    {
                        toks.Add(new Tok(TokKind.Sym, two));
                        i += 2;
                    }
                    else
                    {
                        toks.Add(new Tok(TokKind.Sym, c.ToString()));
                        i++;
                    }
                }
            }
            return toks;
        }

        private static char At(string s, int i) => i < s.Length ? s[i] : '\0';

        public static string Render(IEnumerable<Tok> toks)
        {
            var sb = new StringBuilder();
            Tok prev = null;
            foreach (var t in toks)
            {
                bool call = prev != null && t.IsSym("(") && (prev.Kind == TokKind.Word || prev.Kind == TokKind.Raw);
                bool tight = prev == null || call || prev.IsSym(".") || prev.IsSym("(") || t.IsSym(".") || t.IsSym(",") || t.IsSym(")") || t.IsSym(";");
                if (!tight)
                {
                    sb.Append(' ');
                }
                sb.Append(t.Render());
                prev = t;
            }
            return sb.ToString();
        }

        #endregion

        #region Statement parser

        /// <summary>Splits a batch into statements (T-SQL needs no semicolons between them).</summary>
        public static List<Stmt> Parse(string sql)
        {
            var toks = Tokenize(sql);
            if (toks.Count > 2 && toks[0].Is("CREATE") && toks[1].Is("FUNCTION"))
            {
                // The body is T-SQL, which the stand-in cannot run: only the name is recorded (see Translate).
                var head = new SimpleStmt();
                head.Toks.AddRange(toks.Take(2).Concat(toks.Skip(2).TakeWhile(x => !x.IsSym("(") && !x.Is("RETURNS"))));
                return new List<Stmt> { head };
            }
            for (int i = 0; i + 1 < toks.Count; i++)
            {
                if (toks[i].Is("CREATE", "ALTER") && toks[i + 1].Is("TRIGGER", "FUNCTION", "PROCEDURE", "PROC"))
                {
                    throw Refuse(toks[i].Text.ToUpperInvariant() + " " + toks[i + 1].Text.ToUpperInvariant() + " (T-SQL bodies)");
                }
            }
            int pos = 0;
            var list = new List<Stmt>();
            while (pos < toks.Count)
            {
                if (toks[pos].IsSym(";"))
                {
                    pos++;
                    continue;
                }
                if (toks[pos].Is("END", "ELSE"))
                {
                    throw new SqlError(156, "Incorrect syntax near the keyword '" + toks[pos].Text + "'.");
                }
                list.Add(ParseOne(toks, ref pos));
            }
            return list;
        }

        private static Stmt ParseOne(List<Tok> toks, ref int pos)
        {
            Tok t = toks[pos];
            if (t.Is("IF"))
            {
                var s = new IfStmt();
                pos++;
                int depth = 0;
                while (pos < toks.Count)
                {
                    Tok c = toks[pos];
                    if (depth == 0 && s.Condition.Count > 0 && IsStarter(toks, pos, s.Condition))
                    {
                        break;
                    }
                    depth += c.IsSym("(") ? 1 : c.IsSym(")") ? -1 : 0;
                    s.Condition.Add(c);
                    pos++;
                }
                if (pos >= toks.Count)
                {
                    throw new SqlError(102, "Incorrect syntax near the end of the IF statement.");
                }
                s.Then = ParseOne(toks, ref pos);
                while (pos < toks.Count && toks[pos].IsSym(";")) pos++;
                if (pos < toks.Count && toks[pos].Is("ELSE"))
                {
                    pos++;
                    s.Else = ParseOne(toks, ref pos);
                }
                return s;
            }
            if (t.Is("BEGIN") && !(pos + 1 < toks.Count && toks[pos + 1].Is("TRAN", "TRANSACTION")))
            {
                var b = new BlockStmt();
                pos++;
                while (true)
                {
                    if (pos >= toks.Count)
                    {
                        throw new SqlError(102, "Incorrect syntax: BEGIN without END.");
                    }
                    if (toks[pos].IsSym(";"))
                    {
                        pos++;
                        continue;
                    }
                    if (toks[pos].Is("END"))
                    {
                        pos++;
                        return b;
                    }
                    b.Body.Add(ParseOne(toks, ref pos));
                }
            }
            var simple = new SimpleStmt();
            int level = 0, cases = 0;
            while (pos < toks.Count)
            {
                Tok c = toks[pos];
                if (level == 0 && simple.Toks.Count > 0)
                {
                    if (c.IsSym(";") || (cases == 0 && c.Is("END", "ELSE")) || IsStarter(toks, pos, simple.Toks))
                    {
                        break;
                    }
                }
                if (c.IsSym("(")) level++;
                if (c.IsSym(")")) level--;
                if (c.Is("CASE")) cases++;
                if (c.Is("END") && cases > 0) cases--;
                simple.Toks.Add(c);
                pos++;
            }
            return simple;
        }

        /// <summary>Whether the keyword at pos starts a new statement after the tokens gathered so far.</summary>
        private static bool IsStarter(List<Tok> toks, int pos, List<Tok> sofar)
        {
            Tok t = toks[pos];
            if (t.Kind != TokKind.Word || !t.Is(Starters))
            {
                return false;
            }
            Tok prev = sofar.Count > 0 ? sofar[sofar.Count - 1] : null;
            Tok next = pos + 1 < toks.Count ? toks[pos + 1] : null;
            Tok first = sofar.Count > 0 ? sofar[0] : null;
            if (t.Is("SELECT"))
            {
                if ((prev != null && prev.Is("UNION", "ALL", "EXCEPT", "INTERSECT", "AS")) || (first != null && first.Is("WITH")))
                {
                    return false;
                }
                if (first != null && first.Is("INSERT") && !DepthZero(sofar).Any(x => x.Is("VALUES")))
                {
                    return false;
                }
                return true;
            }
            if (t.Is("UPDATE", "DELETE", "INSERT"))
            {
                return prev == null || !(prev.Is("ON", "FOR", "AFTER", "OF") || prev.IsSym(","));
            }
            if (t.Is("SET"))
            {
                if (prev != null && prev.Is("DELETE", "UPDATE"))
                {
                    return false;
                }
                return !(first != null && first.Is("UPDATE") && !DepthZero(sofar).Any(x => x.Is("SET")));
            }
            if (t.Is("ALTER", "DROP"))
            {
                return next != null && next.Is(ObjectKinds);
            }
            if (t.Is("IF"))
            {
                return prev == null || !prev.Is(ObjectKinds);
            }
            return true;
        }

        private static IEnumerable<Tok> DepthZero(List<Tok> toks)
        {
            int depth = 0;
            foreach (var t in toks)
            {
                if (t.IsSym("(")) depth++;
                else if (t.IsSym(")")) depth--;
                else if (depth == 0) yield return t;
            }
        }

        #endregion

        #region Statement translation

        /// <summary>The IF condition as a query returning 1 or 0.</summary>
        public static Translation TranslateCondition(List<Tok> cond, IRewriteContext ctx)
        {
            var tr = new Translation();
            var body = Expr(cond, ctx, tr.Params);
            tr.Sql.Add("SELECT CASE WHEN (" + Render(body) + ") THEN 1 ELSE 0 END");
            return tr;
        }

        public static Translation Translate(List<Tok> t, IRewriteContext ctx)
        {
            var tr = new Translation();
            Tok first = t[0];
            Tok second = t.Count > 1 ? t[1] : null;
            if (first.Is("USE"))
            {
                tr.UseDatabase = second?.Text ?? throw new SqlError(102, "Incorrect syntax near 'USE'.");
                return tr;
            }
            if (first.Is("SET"))
            {
                if (second != null && second.Kind == TokKind.Param)
                {
                    throw Refuse("T-SQL variables");
                }
                return tr;
            }
            if (first.Is("BEGIN") || first.Is("COMMIT") || first.Is("ROLLBACK"))
            {
                // Only the first keyword is sent, so transaction and savepoint names are dropped.
                // A nested BEGIN TRAN fails in SQLite, although SQL Server allows it. ROLLBACK
                // TRAN with a savepoint name undoes the whole transaction, not just back to the
                // savepoint.
                tr.Sql.Add(first.Is("BEGIN") ? "BEGIN" : first.Text.ToUpperInvariant());
                return tr;
            }
            if (first.Is("CREATE") && second != null && second.Is("TABLE"))
            {
                return CreateTable(t, ctx, tr);
            }
            if (first.Is("CREATE") && second != null && second.Is("FUNCTION"))
            {
                // Listed in sys.objects with type FN; a call of it fails, as SQLite has no such function.
                var (schema, name, _) = ObjectName(t, 2, ctx);
                string functions = Quote(schema ?? "main") + ".__functions";
                tr.Checks.Add(("SELECT 1 WHERE NOT EXISTS (SELECT 1 FROM " + functions + " WHERE name = " + Literal(name) + ")", 2714,
                    "There is already an object named '" + name + "' in the database."));
                tr.Sql.Add("INSERT INTO " + functions + " (name) VALUES (" + Literal(name) + ")");
                return tr;
            }
            if (first.Is("ALTER"))
            {
                if (second == null || !second.Is("TABLE"))
                {
                    throw Refuse("ALTER " + second?.Text);
                }
                return AlterTable(t, ctx, tr);
            }
            if (first.Is("DROP") && second != null && second.Is("TABLE"))
            {
                int p = 2;
                bool ifExists = t.Count > 3 && t[2].Is("IF") && t[3].Is("EXISTS");
                if (ifExists) p = 4;
                var (schema, name, _) = ObjectName(t, p, ctx);
                tr.Sql.Add("DROP TABLE " + (ifExists ? "IF EXISTS " : "") + Qualified(schema, name));
                tr.Sql.Add("DELETE FROM " + Quote(schema ?? "main") + ".__constraints WHERE TABLE_NAME = " + Literal(name) + " COLLATE NOCASE");
                return tr;
            }
            if (first.Is("DECLARE", "EXEC", "EXECUTE", "PRINT", "MERGE", "WHILE", "RETURN"))
            {
                throw Refuse(first.Text.ToUpperInvariant());
            }
            if (first.Is("SELECT")) tr.CurCmd = 0xC1;
            if (first.Is("INSERT")) tr.CurCmd = 0xC3;
            if (first.Is("DELETE")) tr.CurCmd = 0xC4;
            if (first.Is("UPDATE")) tr.CurCmd = 0xC5;
            tr.CountRows = tr.CurCmd != 0 && tr.CurCmd != 0xC1;
            tr.Sql.Add(Render(Expr(t, ctx, tr.Params)));
            return tr;
        }

        private static string Qualified(string schema, string name) => schema == null ? Quote(name) : Quote(schema) + "." + Quote(name);

        /// <summary>Reads a one- to three-part object name at p; the schema is null for an unqualified name.</summary>
        private static (string Schema, string Name, int Next) ObjectName(List<Tok> t, int p, IRewriteContext ctx)
        {
            var parts = new List<string>();
            if (p >= t.Count || !t[p].IsName)
            {
                throw new SqlError(102, "Incorrect syntax: object name expected.");
            }
            parts.Add(t[p].Text);
            p++;
            while (p < t.Count && t[p].IsSym("."))
            {
                if (p + 1 < t.Count && t[p + 1].IsSym("."))
                {
                    parts.Add("");
                    p++;
                    continue;
                }
                parts.Add(t[p + 1].Text);
                p += 2;
            }
            if (parts.Count > 3)
            {
                throw Refuse("four-part (linked server) names");
            }
            string schema = parts.Count == 3 ? ctx.SchemaOf(parts[0]) : null;
            return (schema, parts[parts.Count - 1], p);
        }

        private static int Match(List<Tok> t, int open)
        {
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].IsSym("(")) depth++;
                if (t[i].IsSym(")") && --depth == 0) return i;
            }
            throw new SqlError(102, "Incorrect syntax: unbalanced parentheses.");
        }

        /// <summary>Splits t[from..to) at top-level commas.</summary>
        private static List<List<Tok>> Split(List<Tok> t, int from, int to)
        {
            var items = new List<List<Tok>> { new List<Tok>() };
            int depth = 0;
            for (int i = from; i < to; i++)
            {
                if (t[i].IsSym("(")) depth++;
                if (t[i].IsSym(")")) depth--;
                if (depth == 0 && t[i].IsSym(","))
                {
                    items.Add(new List<Tok>());
                    continue;
                }
                items[items.Count - 1].Add(t[i]);
            }
            return items.Where(x => x.Count > 0).ToList();
        }

        private static bool IsTextType(string type)
        {
            string b = BaseType(type);
            return b.Contains("char") || b == "text" || b == "ntext" || b == "xml" || b == "sysname" || b == "uniqueidentifier";
        }

        public static string BaseType(string type)
        {
            int p = type.IndexOf('(');
            return (p < 0 ? type : type.Substring(0, p)).Trim().ToLowerInvariant();
        }

        /// <summary>Reads a column type at p (e.g. [nvarchar](max), decimal(18, 2)) as a SQLite declared type.</summary>
        private static string ColumnType(List<Tok> t, ref int p)
        {
            string type = t[p++].Text.ToLowerInvariant();
            if (p < t.Count && t[p].IsSym("("))
            {
                int close = Match(t, p);
                var args = t.Skip(p + 1).Take(close - p - 1).Where(x => !x.IsSym(",")).Select(x => x.Is("MAX") ? "-1" : x.Text);
                type += "(" + string.Join(",", args) + ")";
                p = close + 1;
            }
            return type;
        }

        /// <summary>Translates one column definition; identity tells whether it is the table's autoincrement key.</summary>
        private static string ColumnDef(List<Tok> c, IRewriteContext ctx, List<string> prms, bool identityKey, bool adding)
        {
            int p = 1;
            string type = ColumnType(c, ref p);
            var rest = new List<string>();
            bool notNull = false, hasDefault = false;
            while (p < c.Count)
            {
                Tok k = c[p];
                if (k.Is("IDENTITY"))
                {
                    if (adding)
                    {
                        throw Refuse("adding an IDENTITY column to an existing table");
                    }
                    p++;
                    if (p < c.Count && c[p].IsSym("(")) p = Match(c, p) + 1;
                }
                else if (k.Is("PRIMARY"))
                {
                    if (adding)
                    {
                        throw Refuse("adding a PRIMARY KEY column to an existing table");
                    }
                    p += 2;
                    while (p < c.Count && c[p].Is("CLUSTERED", "NONCLUSTERED", "ASC", "DESC")) p++;
                    if (!identityKey) rest.Add("PRIMARY KEY");
                }
                else if (k.Is("COLLATE"))
                {
                    // The declared collation is dropped, and every text column gets NOCASE, which
                    // folds only ASCII letters. SQL Server keeps the named collation, so a
                    // case-sensitive one stays case-sensitive there.
                    p += 2;
                }
                else if (k.Is("ROWGUIDCOL", "SPARSE", "CLUSTERED", "NONCLUSTERED"))
                {
                    p++;
                }
                else if (k.Is("NOT") && p + 1 < c.Count && c[p + 1].Is("NULL"))
                {
                    notNull = true;
                    p += 2;
                }
                else if (k.Is("DEFAULT"))
                {
                    int end = p + 1;
                    int depth = 0;
                    while (end < c.Count && (depth > 0 || !c[end].Is("NOT", "NULL", "CONSTRAINT", "PRIMARY", "UNIQUE", "CHECK", "REFERENCES", "COLLATE", "IDENTITY")))
                    {
                        depth += c[end].IsSym("(") ? 1 : c[end].IsSym(")") ? -1 : 0;
                        end++;
                    }
                    rest.Add("DEFAULT (" + Render(Expr(c.GetRange(p + 1, end - p - 1), ctx, prms)) + ")");
                    hasDefault = true;
                    p = end;
                }
                else
                {
                    rest.Add(k.Render());
                    p++;
                }
            }
            var sb = new StringBuilder(Quote(c[0].Text));
            sb.Append(identityKey ? " INTEGER PRIMARY KEY AUTOINCREMENT" : " " + type);
            if (IsTextType(type))
            {
                sb.Append(" COLLATE NOCASE");
            }
            if (notNull && !(adding && !hasDefault))
            {
                sb.Append(" NOT NULL");
            }
            foreach (var r in rest)
            {
                sb.Append(' ').Append(r);
            }
            return sb.ToString();
        }

        private static Translation CreateTable(List<Tok> t, IRewriteContext ctx, Translation tr)
        {
            var (schema, name, p) = ObjectName(t, 2, ctx);
            if (p >= t.Count || !t[p].IsSym("("))
            {
                throw new SqlError(102, "Incorrect syntax near '" + name + "'.");
            }
            int close = Match(t, p);
            var items = Split(t, p + 1, close);
            bool IsConstraint(List<Tok> item) => item[0].Is("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK");

            // The identity column becomes the rowid key when it is the only key column (or there is no key).
            string identity = items.Where(x => !IsConstraint(x) && x.Any(k => k.Is("IDENTITY"))).Select(x => x[0].Text).FirstOrDefault();
            var keyColumns = new List<string>();
            foreach (var item in items)
            {
                int pk = item.FindIndex(k => k.Is("PRIMARY"));
                if (pk < 0) continue;
                if (IsConstraint(item))
                {
                    int open = item.FindIndex(pk, k => k.IsSym("("));
                    keyColumns.AddRange(item.Skip(open + 1).Take(Match(item, open) - open - 1).Where(k => k.IsName && !k.Is("ASC", "DESC")).Select(k => k.Text));
                }
                else
                {
                    keyColumns.Add(item[0].Text);
                }
            }
            bool identityKey = identity != null && (keyColumns.Count == 0 || (keyColumns.Count == 1 && string.Equals(keyColumns[0], identity, StringComparison.OrdinalIgnoreCase)));

            var defs = new List<string>();
            foreach (var item in items)
            {
                if (!IsConstraint(item))
                {
                    defs.Add(ColumnDef(item, ctx, tr.Params, identityKey && string.Equals(item[0].Text, identity, StringComparison.OrdinalIgnoreCase), false));
                    continue;
                }
                if (identityKey && item.Any(k => k.Is("PRIMARY")))
                {
                    continue;
                }
                defs.Add(TableConstraint(item, ctx, tr.Params));
            }
            tr.Sql.Add("CREATE TABLE " + Qualified(schema, name) + " (" + string.Join(", ", defs) + ")");
            return tr;
        }

        /// <summary>A table constraint without the SQL Server index and filegroup options.</summary>
        private static string TableConstraint(List<Tok> item, IRewriteContext ctx, List<string> prms)
        {
            var o = new List<Tok>();
            for (int p = 0; p < item.Count; p++)
            {
                Tok k = item[p];
                if (k.Is("CLUSTERED", "NONCLUSTERED"))
                {
                    continue;
                }
                if (k.Is("WITH") && p + 1 < item.Count && item[p + 1].IsSym("("))
                {
                    p = Match(item, p + 1);
                    continue;
                }
                if (k.Is("ON") && p + 1 < item.Count && !item[p + 1].Is("DELETE", "UPDATE"))
                {
                    p++;
                    continue;
                }
                o.Add(k);
            }
            return Render(Expr(o, ctx, prms));
        }

        private static Translation AlterTable(List<Tok> t, IRewriteContext ctx, Translation tr)
        {
            var (schemaOrNull, table, p) = ObjectName(t, 2, ctx);
            string schema = schemaOrNull ?? "main";
            if (p < t.Count && t[p].Is("WITH") && p + 1 < t.Count && t[p + 1].Is("CHECK", "NOCHECK"))
            {
                p += 2;
            }
            Tok k = p < t.Count ? t[p] : null;
            Tok n = p + 1 < t.Count ? t[p + 1] : null;
            if (k != null && k.Is("CHECK", "NOCHECK") && n != null && n.Is("CONSTRAINT"))
            {
                return tr;
            }
            string tableCheck = "SELECT 1 FROM " + Quote(schema) + ".sqlite_master WHERE type = 'table' AND name = " + Literal(table) + " COLLATE NOCASE";
            tr.Checks.Add((tableCheck, 4902, "Cannot find the object \"" + table + "\" because it does not exist or you do not have permissions."));
            if (k != null && k.Is("ADD") && n != null && n.Is("CONSTRAINT", "PRIMARY", "FOREIGN", "UNIQUE", "CHECK"))
            {
                // A constraint added here is only recorded and never enforced on data, and WITH
                // CHECK does not validate existing rows, unlike SQL Server.
                return AddConstraint(t, p + 1, schema, table, tr);
            }
            if (k != null && k.Is("ADD"))
            {
                foreach (var item in Split(t, n != null && n.Is("COLUMN") ? p + 2 : p + 1, t.Count))
                {
                    // Every default is rendered as DEFAULT (expr). SQLite refuses a non-constant
                    // default such as GETDATE() when adding a column, which SQL Server accepts.
                    tr.Sql.Add("ALTER TABLE " + Qualified(schemaOrNull, table) + " ADD COLUMN " + ColumnDef(item, ctx, tr.Params, false, true));
                }
                return tr;
            }
            if (k != null && k.Is("DROP") && n != null && n.Is("CONSTRAINT"))
            {
                int q = p + 2;
                bool ifExists = q + 1 < t.Count && t[q].Is("IF") && t[q + 1].Is("EXISTS");
                if (ifExists) q += 2;
                string cn = t[q].Text;
                string where = " WHERE CONSTRAINT_NAME = " + Literal(cn) + " COLLATE NOCASE";
                if (!ifExists)
                {
                    // Only recorded constraints are found. Dropping a key declared in CREATE TABLE
                    // raises 3728 here, while SQL Server drops it.
                    tr.Checks.Add(("SELECT 1 FROM " + Quote(schema) + ".__constraints" + where, 3728, "'" + cn + "' is not a constraint."));
                }
                tr.Sql.Add("DELETE FROM " + Quote(schema) + ".__constraints" + where);
                return tr;
            }
            throw Refuse("ALTER TABLE ... " + k?.Text?.ToUpperInvariant() + " " + n?.Text?.ToUpperInvariant());
        }

        /// <summary>Records a constraint added after CREATE TABLE (SQLite cannot add one) for INFORMATION_SCHEMA.</summary>
        private static Translation AddConstraint(List<Tok> t, int p, string schema, string table, Translation tr)
        {
            string name = null;
            if (t[p].Is("CONSTRAINT"))
            {
                name = t[p + 1].Text;
                p += 2;
            }
            string type = t[p].Is("PRIMARY") ? "PRIMARY KEY" : t[p].Is("FOREIGN") ? "FOREIGN KEY" : t[p].Is("UNIQUE") ? "UNIQUE" : "CHECK";
            var columns = new List<string>();
            var refColumns = new List<string>();
            string refTable = null, deleteRule = "NO ACTION";
            int open = t.FindIndex(p, x => x.IsSym("("));
            if (type != "CHECK")
            {
                columns = t.Skip(open + 1).Take(Match(t, open) - open - 1).Where(x => x.IsName && !x.Is("ASC", "DESC")).Select(x => x.Text).ToList();
            }
            if (type == "FOREIGN KEY")
            {
                int r = t.FindIndex(p, x => x.Is("REFERENCES"));
                int q = r + 1;
                while (q + 1 < t.Count && t[q + 1].IsSym(".")) q += 2;
                refTable = t[q].Text;
                if (q + 1 < t.Count && t[q + 1].IsSym("("))
                {
                    refColumns = t.Skip(q + 2).Take(Match(t, q + 1) - q - 2).Where(x => x.IsName).Select(x => x.Text).ToList();
                }
                int del = t.FindIndex(r, x => x.Is("DELETE"));
                if (del > 0 && del + 1 < t.Count && t[del - 1].Is("ON"))
                {
                    deleteRule = t[del + 1].Is("CASCADE") ? "CASCADE" : t[del + 1].Is("SET") ? "SET " + t[del + 2].Text.ToUpperInvariant() : "NO ACTION";
                }
                tr.Checks.Add(("SELECT 1 FROM " + Quote(schema) + ".sqlite_master WHERE type = 'table' AND name = " + Literal(refTable) + " COLLATE NOCASE", 1767,
                    "Foreign key '" + (name ?? "") + "' references invalid table '" + refTable + "'."));
            }
            // SQL Server names an unnamed constraint with a generated suffix, such as PK__Orders__
            // followed by hex digits. Here it is simply PK_Orders.
            name = name ?? (type == "PRIMARY KEY" ? "PK_" + table : type == "FOREIGN KEY" ? "FK_" + table + "_" + refTable + "_" + columns.FirstOrDefault() : "UQ_" + table + "_" + columns.FirstOrDefault());
            string constraints = Quote(schema) + ".__constraints";
            tr.Checks.Add(("SELECT 1 WHERE NOT EXISTS (SELECT 1 FROM " + constraints + " WHERE CONSTRAINT_NAME = " + Literal(name) + " COLLATE NOCASE)", 2714,
                "There is already an object named '" + name + "' in the database."));
            if (type == "PRIMARY KEY")
            {
                tr.Checks.Add(("SELECT 1 WHERE NOT EXISTS (SELECT 1 FROM pragma_table_info(" + Literal(table) + ", " + Literal(schema) + ") WHERE pk > 0) AND NOT EXISTS (SELECT 1 FROM "
                    + constraints + " WHERE TABLE_NAME = " + Literal(table) + " COLLATE NOCASE AND CONSTRAINT_TYPE = 'PRIMARY KEY')", 1779,
                    "Table '" + table + "' already has a primary key defined on it."));
            }
            foreach (var column in columns)
            {
                tr.Checks.Add(("SELECT 1 FROM pragma_table_info(" + Literal(table) + ", " + Literal(schema) + ") WHERE name = " + Literal(column) + " COLLATE NOCASE", 1911,
                    "Column name '" + column + "' does not exist in the target table or view."));
            }
            for (int i = 0; i < Math.Max(1, columns.Count); i++)
            {
                tr.Sql.Add("INSERT INTO " + constraints + " (CONSTRAINT_NAME, CONSTRAINT_TYPE, TABLE_NAME, COLUMN_NAME, ORDINAL_POSITION, REF_TABLE, REF_COLUMN, DELETE_RULE) VALUES ("
                    + string.Join(", ", new[] { Literal(name), Literal(type), Literal(table), Lit(columns.ElementAtOrDefault(i)), (i + 1).ToString(), Lit(refTable), Lit(refColumns.ElementAtOrDefault(i)), Literal(deleteRule) }) + ")");
            }
            return tr;
        }

        private static string Lit(string s) => s == null ? "NULL" : Literal(s);

        #endregion

        #region Expressions, names and functions

        /// <summary>Rewrites names, functions and literals of a statement or expression.</summary>
        private static List<Tok> Expr(List<Tok> t, IRewriteContext ctx, List<string> prms)
        {
            var o = new List<Tok>();
            var limits = new Dictionary<int, List<string>>();
            for (int i = 0; i < t.Count; i++)
            {
                if (limits.TryGetValue(i, out var pending))
                {
                    o.AddRange(pending.Select(x => new Tok(TokKind.Raw, x)));
                }
                Tok k = t[i];
                Tok prev = i > 0 ? t[i - 1] : null;
                Tok next = i + 1 < t.Count ? t[i + 1] : null;

                // Multi-part names: db.dbo.t, db..t, dbo.t, INFORMATION_SCHEMA.x, sys.x
                if (k.IsName && next != null && next.IsSym(".") && (prev == null || !prev.IsSym(".")))
                {
                    var parts = new List<string> { k.Text };
                    int j = i;
                    while (j + 1 < t.Count && t[j + 1].IsSym("."))
                    {
                        if (j + 2 < t.Count && t[j + 2].IsSym("."))
                        {
                            parts.Add("");
                            j++;
                            continue;
                        }
                        if (j + 2 < t.Count && (t[j + 2].IsName || t[j + 2].IsSym("*")))
                        {
                            parts.Add(t[j + 2].Text);
                            j += 2;
                            continue;
                        }
                        break;
                    }
                    o.AddRange(MultiPart(parts, ctx));
                    i = j;
                    continue;
                }
                if (k.IsName && (k.NameIs("sysobjects")) && (prev == null || !prev.IsSym(".")) && (next == null || !next.IsSym(".")))
                {
                    o.Add(new Tok(TokKind.Raw, SysView("main", "objects")));
                    continue;
                }
                if (k.Kind == TokKind.Word && next != null && next.IsSym("("))
                {
                    int close = Match(t, i + 1);
                    var fn = Function(k.Text.ToUpperInvariant(), t, i + 1, close, ctx, prms);
                    if (fn != null)
                    {
                        o.AddRange(fn);
                        i = close;
                        continue;
                    }
                }
                if (k.Kind == TokKind.Param)
                {
                    if (k.Text.StartsWith("@@", StringComparison.Ordinal))
                    {
                        // Other @@ globals such as @@ROWCOUNT, @@VERSION or @@TRANCOUNT are
                        // refused, though SQL Server supports them.
                        o.Add(new Tok(TokKind.Raw, k.Text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase) ? "last_insert_rowid()" : throw Refuse(k.Text)));
                        continue;
                    }
                    if (!prms.Contains(k.Text, StringComparer.OrdinalIgnoreCase))
                    {
                        prms.Add(k.Text);
                    }
                    o.Add(k);
                    continue;
                }
                // Only the count is taken, so TOP n PERCENT and WITH TIES are not rewritten,
                // unlike in SQL Server.
                if (k.Is("TOP") && prev != null && (prev.Is("SELECT") || (prev.Is("DISTINCT", "ALL") && i > 1 && t[i - 2].Is("SELECT"))))
                {
                    int j = i + 1;
                    string count;
                    if (j < t.Count && t[j].IsSym("("))
                    {
                        int close = Match(t, j);
                        count = Render(Expr(t.GetRange(j + 1, close - j - 1), ctx, prms));
                        j = close + 1;
                    }
                    else
                    {
                        count = t[j++].Text;
                    }
                    int end = j, depth = 0;
                    for (; end < t.Count; end++)
                    {
                        if (t[end].IsSym("(")) depth++;
                        if (t[end].IsSym(")") && depth-- == 0) break;
                        if (depth == 0 && (t[end].IsSym(";") || t[end].Is("UNION", "EXCEPT", "INTERSECT"))) break;
                    }
                    if (!limits.ContainsKey(end)) limits[end] = new List<string>();
                    limits[end].Add("LIMIT " + count);
                    i = j - 1;
                    continue;
                }
                // The + becomes || only next to a string literal. Two text columns joined with +
                // are added as numbers by SQLite, while SQL Server concatenates them.
                if (k.IsSym("+") && ((prev != null && prev.Kind == TokKind.Str) || (next != null && next.Kind == TokKind.Str)))
                {
                    o.Add(new Tok(TokKind.Sym, "||"));
                    continue;
                }
                if (k.Kind == TokKind.Str && prev != null && (prev.IsSym("<") || prev.IsSym(">") || prev.IsSym("<=") || prev.IsSym(">=")))
                {
                    if (DateTime.TryParseExact(k.Text.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                    {
                        o.Add(new Tok(TokKind.Str, d.ToString(DateFormat, CultureInfo.InvariantCulture)));
                        continue;
                    }
                }
                o.Add(k);
            }
            if (limits.TryGetValue(t.Count, out var last))
            {
                o.AddRange(last.Select(x => new Tok(TokKind.Raw, x)));
            }
            return o;
        }

        private static List<Tok> MultiPart(List<string> parts, IRewriteContext ctx)
        {
            var o = new List<Tok>();
            bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            if (parts.Count > 3)
            {
                throw Refuse("four-part (linked server) names");
            }
            if (parts.Count == 2)
            {
                if (Eq(parts[0], "dbo"))
                {
                    o.Add(Eq(parts[1], "sysobjects") ? new Tok(TokKind.Raw, SysView("main", "objects")) : new Tok(TokKind.Name, parts[1]));
                    return o;
                }
                if (Eq(parts[0], "INFORMATION_SCHEMA"))
                {
                    o.Add(new Tok(TokKind.Raw, InformationSchema("main", ctx.CurrentDatabase, parts[1])));
                    return o;
                }
                if (Eq(parts[0], "sys"))
                {
                    o.Add(new Tok(TokKind.Raw, SysView("main", parts[1])));
                    return o;
                }
                o.Add(new Tok(TokKind.Name, parts[0]));
                o.Add(new Tok(TokKind.Sym, "."));
                o.Add(parts[1] == "*" ? new Tok(TokKind.Sym, "*") : new Tok(TokKind.Name, parts[1]));
                return o;
            }
            string schema = ctx.SchemaOf(parts[0]);
            if (Eq(parts[1], "INFORMATION_SCHEMA"))
            {
                o.Add(new Tok(TokKind.Raw, InformationSchema(schema, parts[0], parts[2])));
            }
            else if (Eq(parts[1], "sys") || Eq(parts[2], "sysobjects"))
            {
                o.Add(new Tok(TokKind.Raw, SysView(schema, Eq(parts[1], "sys") ? parts[2] : "objects")));
            }
            else
            {
                o.Add(new Tok(TokKind.Name, schema));
                o.Add(new Tok(TokKind.Sym, "."));
                o.Add(new Tok(TokKind.Name, parts[2]));
            }
            return o;
        }

        /// <summary>Rewrites the call t[open-1](t[open+1..close-1]); null leaves it as it is.</summary>
        private static List<Tok> Function(string name, List<Tok> t, int open, int close, IRewriteContext ctx, List<string> prms)
        {
            var args = Split(t, open + 1, close);
            List<Tok> Arg(int n) => Expr(args[n], ctx, prms);
            Tok Raw(string s) => new Tok(TokKind.Raw, s);
            switch (name)
            {
                case "GETDATE":
                case "SYSDATETIME":
                    // Both give local-time text with milliseconds. SQL Server's GETDATE is a
                    // datetime rounded to 1/300 second, and SYSDATETIME is a datetime2 with seven
                    // fractional digits.
                    return new List<Tok> { Raw(Now) };
                case "SCOPE_IDENTITY":
                    // last_insert_rowid() gives the connection's last rowid from any insert, and 0
                    // when there was none. SQL Server gives only identity values from the current
                    // scope, and NULL when there was none.
                    return new List<Tok> { Raw("last_insert_rowid()") };
                case "HOST_NAME":
                    return new List<Tok> { new Tok(TokKind.Str, ctx.HostName ?? "") };
                case "SUSER_NAME":
                    return new List<Tok> { new Tok(TokKind.Str, ctx.UserName ?? "") };
                case "NEWID":
                    // Returns lowercase text built from random bytes, without the version bits SQL
                    // Server sets. SQL Server returns a uniqueidentifier, which converts to
                    // uppercase text.
                    return new List<Tok> { Raw("lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))") };
                case "ISNULL":
                    // SQL Server's ISNULL takes the type of its first argument and can truncate
                    // the replacement. SQLite's ifnull does not.
                    return Wrap("ifnull(", Arg(0), ", ", Arg(1), ")");
                case "LEN":
                    return Wrap("length(rtrim(", Arg(0), "))");
                case "SERVERPROPERTY":
                    {
                        string prop = args.Count == 1 && args[0].Count == 1 ? args[0][0].Text.ToLowerInvariant() : "";
                        // Only ProductVersion, ProductLevel and Edition get fixed answers. Every
                        // other property gives NULL, where SQL Server returns real values for
                        // names such as ServerName or MachineName.
                        string value = prop == "productversion" ? "16.0.1000.6" : prop == "productlevel" ? "RTM" : prop == "edition" ? "SQLite stand-in" : null;
                        return new List<Tok> { value == null ? Raw("NULL") : new Tok(TokKind.Str, value) };
                    }
                case "OBJECT_ID":
                    {
                        string type = args.Count > 1 && args[1].Count == 1 ? args[1][0].Text.Trim().ToUpperInvariant() : null;
                        string types = type == null ? "'table', 'view'" : type == "U" ? "'table'" : type == "V" ? "'view'" : type == "TR" ? "'trigger'" : "'-'";
                        // Only the current database is searched, and a three-part name such as
                        // db.dbo.t never matches. Type codes other than U, V and TR give NULL, so
                        // OBJECT_ID(name, 'FN') misses even recorded functions. SQL Server
                        // resolves all of these.
                        return Wrap("(SELECT rowid FROM main.sqlite_master WHERE name = replace(replace(replace(", Arg(0), ", '[', ''), ']', ''), 'dbo.', '') COLLATE NOCASE AND type IN (" + types + "))");
                    }
                case "CAST":
                    {
                        var inner = t.GetRange(open + 1, close - open - 1);
                        int depth = 0, asAt = -1;
                        for (int i = 0; i < inner.Count; i++)
                        {
                            depth += inner[i].IsSym("(") ? 1 : inner[i].IsSym(")") ? -1 : 0;
                            if (depth == 0 && inner[i].Is("AS")) asAt = i;
                        }
                        if (asAt < 0)
                        {
                            throw new SqlError(102, "Incorrect syntax near 'CAST'.");
                        }
                        // The length is dropped, so CAST('abcdef' AS varchar(3)) stays 'abcdef',
                        // which SQL Server would cut to 'abc'.
                        string type = BaseType(inner[asAt + 1].Text);
                        var expr = Expr(inner.GetRange(0, asAt), ctx, prms);
                        if (type == "bit")
                        {
                            // CAST('true' AS bit) gives 0 here, since SQLite reads the text as
                            // integer 0, where SQL Server gives 1. Other text such as 'abc' also
                            // gives 0 here, while SQL Server raises a conversion error.
                            return Wrap("(CAST(", expr, " AS INTEGER) <> 0)");
                        }
                        return Wrap("CAST(", expr, " AS " + CastType(type) + ")");
                    }
                case "OPENROWSET":
                case "OPENQUERY":
                case "OPENDATASOURCE":
                    throw Refuse(name);
                default:
                    return null;
            }
        }

        private static List<Tok> Wrap(params object[] pieces)
        {
            var o = new List<Tok>();
            foreach (var piece in pieces)
            {
                if (piece is string s) o.Add(new Tok(TokKind.Raw, s));
                else o.AddRange((List<Tok>)piece);
            }
            return o;
        }

        private static string CastType(string type)
        {
            if (type.Contains("char") || type == "text" || type == "ntext" || type == "xml" || type == "uniqueidentifier" || type == "sysname" || type.StartsWith("date") || type == "time" || type == "smalldatetime")
                return "TEXT";
            if (type.EndsWith("int"))
                return "INTEGER";
            if (type == "float" || type == "real")
                return "REAL";
            if (type == "decimal" || type == "numeric" || type.EndsWith("money"))
                return "NUMERIC";
            if (type.Contains("binary") || type == "image")
                return "BLOB";
            throw Refuse("CAST AS " + type);
        }

        #endregion

        #region Catalog views

        /// <summary>Leaves out SQLite's own tables and the stand-in's __constraints.</summary>
        private static string UserTable(string alias) => alias + "name NOT LIKE 'sqlite\\_%' ESCAPE '\\' AND " + alias + "name NOT LIKE '\\_\\_%' ESCAPE '\\'";

        /// <summary>sys.tables / sys.objects of one database as a subquery.</summary>
        private static string SysView(string schema, string view)
        {
            string s = Quote(schema);
            switch (view.ToLowerInvariant())
            {
                case "tables":
                    // Gives only five columns, where SQL Server's sys.tables has many more, such
                    // as create_date.
                    return "(SELECT name COLLATE NOCASE AS name, rowid AS object_id, 1 AS schema_id, 'U' AS type, 'USER_TABLE' AS type_desc FROM " + s + ".sqlite_master WHERE type = 'table' AND " + UserTable("") + ")";
                case "objects":
                    return "(SELECT name COLLATE NOCASE AS name, rowid AS object_id, rowid AS id, 1 AS schema_id, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'TR' END AS type, "
                        + "CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'TR' END AS xtype FROM " + s + ".sqlite_master WHERE type IN ('table', 'view', 'trigger') AND " + UserTable("")
                        + " UNION ALL SELECT name, -rowid, -rowid, 1, 'FN', 'FN' FROM " + s + ".__functions)";
                default:
                    throw Refuse("sys." + view);
            }
        }

        /// <summary>An INFORMATION_SCHEMA view of one database (schema = its SQLite schema, catalog = its name) as a subquery.</summary>
        private static string InformationSchema(string schema, string catalog, string view)
        {
            string s = Quote(schema), sl = Literal(schema), c = Literal(catalog);
            string tables = "FROM " + s + ".sqlite_master m WHERE m.type IN ('table', 'view') AND " + UserTable("m.");
            // One row per constraint column: keys SQLite knows from CREATE TABLE, plus the recorded ALTER TABLE ones.
            string keys = "WITH K AS (SELECT 'PK_' || m.name AS cn, 'PRIMARY KEY' AS ct, m.name AS tn, p.name AS col, p.pk AS pos, NULL AS rt, NULL AS rc, NULL AS dr "
                + "FROM " + s + ".sqlite_master m, pragma_table_info(m.name, " + sl + ") p WHERE m.type = 'table' AND p.pk > 0 AND " + UserTable("m.")
                + " UNION ALL SELECT 'FK_' || m.name || '_' || f.id, 'FOREIGN KEY', m.name, f.\"from\", f.seq + 1, f.\"table\", f.\"to\", f.on_delete "
                + "FROM " + s + ".sqlite_master m, pragma_foreign_key_list(m.name, " + sl + ") f WHERE m.type = 'table' AND " + UserTable("m.")
                + " UNION ALL SELECT CONSTRAINT_NAME, CONSTRAINT_TYPE, TABLE_NAME, COLUMN_NAME, ORDINAL_POSITION, REF_TABLE, REF_COLUMN, DELETE_RULE FROM " + s + ".__constraints) ";
            switch (view.ToUpperInvariant())
            {
                case "TABLES":
                    return "(SELECT " + c + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME, CASE m.type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE " + tables + ")";
                case "COLUMNS":
                    return "(SELECT " + c + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME, p.name COLLATE NOCASE AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, "
                        + "p.dflt_value AS COLUMN_DEFAULT, CASE WHEN p.\"notnull\" = 1 OR p.pk > 0 THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, "
                        + "CASE WHEN lower(p.type) = 'integer' THEN 'int' WHEN instr(p.type, '(') > 0 THEN lower(trim(substr(p.type, 1, instr(p.type, '(') - 1))) ELSE lower(trim(p.type)) END AS DATA_TYPE, "
                        + "CASE WHEN instr(p.type, '(') > 0 AND instr(p.type, ',') = 0 AND (lower(p.type) LIKE '%char%' OR lower(p.type) LIKE '%binary%') "
                        + "THEN CAST(substr(p.type, instr(p.type, '(') + 1) AS INTEGER) END AS CHARACTER_MAXIMUM_LENGTH "
                        + "FROM " + s + ".sqlite_master m, pragma_table_info(m.name, " + sl + ") p WHERE m.type IN ('table', 'view') AND " + UserTable("m.") + ")";
                case "TABLE_CONSTRAINTS":
                    return "(" + keys + "SELECT DISTINCT " + c + " AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, cn COLLATE NOCASE AS CONSTRAINT_NAME, " + c + " AS TABLE_CATALOG, "
                        + "'dbo' AS TABLE_SCHEMA, tn COLLATE NOCASE AS TABLE_NAME, ct AS CONSTRAINT_TYPE, 'NO' AS IS_DEFERRABLE, 'NO' AS INITIALLY_DEFERRED FROM K)";
                case "KEY_COLUMN_USAGE":
                    return "(" + keys + "SELECT " + c + " AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, cn COLLATE NOCASE AS CONSTRAINT_NAME, " + c + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, "
                        + "tn COLLATE NOCASE AS TABLE_NAME, col COLLATE NOCASE AS COLUMN_NAME, pos AS ORDINAL_POSITION FROM K WHERE ct IN ('PRIMARY KEY', 'FOREIGN KEY', 'UNIQUE'))";
                case "CONSTRAINT_COLUMN_USAGE":
                    return "(" + keys + "SELECT " + c + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, tn COLLATE NOCASE AS TABLE_NAME, col COLLATE NOCASE AS COLUMN_NAME, " + c + " AS CONSTRAINT_CATALOG, "
                        + "'dbo' AS CONSTRAINT_SCHEMA, cn COLLATE NOCASE AS CONSTRAINT_NAME FROM K WHERE col IS NOT NULL)";
                case "REFERENTIAL_CONSTRAINTS":
                    return "(" + keys + "SELECT DISTINCT " + c + " AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, k.cn COLLATE NOCASE AS CONSTRAINT_NAME, " + c + " AS UNIQUE_CONSTRAINT_CATALOG, "
                        + "'dbo' AS UNIQUE_CONSTRAINT_SCHEMA, (SELECT u.cn FROM K u WHERE u.ct = 'PRIMARY KEY' AND u.tn = k.rt COLLATE NOCASE LIMIT 1) COLLATE NOCASE AS UNIQUE_CONSTRAINT_NAME, "
                        + "'SIMPLE' AS MATCH_OPTION, 'NO ACTION' AS UPDATE_RULE, CASE WHEN upper(k.dr) = 'CASCADE' THEN 'CASCADE' ELSE 'NO ACTION' END AS DELETE_RULE FROM K k WHERE k.ct = 'FOREIGN KEY')";
                default:
                    throw new SqlError(208, "Invalid object name 'INFORMATION_SCHEMA." + view + "'.");
            }
        }

        #endregion
    }
}
