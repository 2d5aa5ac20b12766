// Stand-in for SQL Server, used because SQL Server can't be had on this machine.
// This file is its SQL side: it turns the few T-SQL forms that the log viewer and its schema
// script use into SQLite SQL, runs every statement on the database file through
// Microsoft.Data.Sqlite, and gives each result column the SQL Server type the client expects
// (taken from the schema's declared types, or from the expression for Count(...) and Cast(...)).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    // The SQL Server types the stand-in sends back.
    enum Kind { BigInt, Int, Bit, DateTime, Float, Text, Binary }

    // What one statement gave: a result set (Names not null) and/or a row count.
    class StatementResult
    {
        public byte CurCmd;            // 0xC1 select, 0xC3 insert, 0xC4 delete, 0xC5 update, 0 other
        public long Count;             // rows returned or affected
        public string[] Names;
        public Kind[] Kinds;
        public List<object[]> Rows;    // values already converted: long, int, bool, DateTime, double, string, byte[] or null
    }

    class Database
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        const RegexOptions CI = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        readonly SqliteConnection cn;
        readonly object gate = new object();
        // "table.column" -> SQL Server type declared in a Create Table (bigint, int, bit, ...).
        // SQLite's own declared type can't serve: an identity column must be declared INTEGER there.
        readonly Dictionary<string, string> declared = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Database(string file, string schemaFile)
        {
            bool isNew = !File.Exists(file);
            string schema = File.ReadAllText(schemaFile);
            cn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
            cn.Open();
            if (isNew)
            {
                Execute(schema, new List<SqliteParameter>(), out string error);
                if (error != null) throw new Exception("schema script failed: " + error);
            }
            else
            {
                foreach (string stmt in Statements(schema)) LearnTypes(stmt);
            }
        }

        // Runs each statement of a batch in turn under one lock (one SQLite connection serves all
        // clients). Stops at the first error, whose message comes back in error.
        public List<StatementResult> Execute(string sql, List<SqliteParameter> parameters, out string error)
        {
            var results = new List<StatementResult>();
            error = null;
            lock (gate)
            {
                foreach (string stmt in Statements(sql))
                {
                    try { results.Add(Run(stmt, parameters)); }
                    catch (Exception e) { error = e.Message; break; }
                }
            }
            return results;
        }

        StatementResult Run(string stmt, List<SqliteParameter> parameters)
        {
            LearnTypes(stmt);
            using var cmd = cn.CreateCommand();
            cmd.CommandText = Translate(stmt);
            // A parameter the statement doesn't use is ignored by Microsoft.Data.Sqlite.
            foreach (var p in parameters) cmd.Parameters.AddWithValue(p.ParameterName, p.Value);
            string verb = Regex.Match(stmt, @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant();
            var result = new StatementResult
            {
                CurCmd = verb switch { "select" => (byte)0xC1, "insert" => (byte)0xC3, "delete" => (byte)0xC4, "update" => (byte)0xC5, _ => (byte)0 }
            };

            using var reader = cmd.ExecuteReader();
            if (reader.FieldCount == 0)
            {
                result.Count = reader.RecordsAffected;
                return result;
            }
            int n = reader.FieldCount;
            DataTable schema = reader.GetSchemaTable();
            var raw = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[n];
                reader.GetValues(values);
                raw.Add(values);
            }
            result.Names = new string[n];
            result.Kinds = new Kind[n];
            for (int i = 0; i < n; i++)
            {
                result.Names[i] = reader.GetName(i);
                result.Kinds[i] = KindOf(ColumnType(schema.Rows[i], reader.GetName(i), raw, i));
            }
            result.Rows = new List<object[]>();
            foreach (var values in raw)
            {
                var row = new object[n];
                for (int i = 0; i < n; i++) row[i] = Convert(values[i], result.Kinds[i]);
                result.Rows.Add(row);
            }
            result.Count = result.Rows.Count;
            return result;
        }

        // The SQL Server type of a result column: the declared type of the table column it comes
        // from; for an expression, int for Count(...) and T for Cast(... As T); else from the values.
        string ColumnType(DataRow column, string name, List<object[]> rows, int i)
        {
            string table = column["BaseTableName"] as string, col = column["BaseColumnName"] as string;
            if (table != null && col != null)
            {
                if (declared.TryGetValue(table + "." + col, out string type)) return type;
                return (column["DataTypeName"] as string ?? "").ToLowerInvariant();
            }
            if (Regex.IsMatch(name, @"^\s*count\s*\(", CI)) return "int";
            Match cast = Regex.Match(name, @"^\s*cast\s*\(.*\sas\s+(\w+)\s*(\([^)]*\))?\s*\)\s*$", CI | RegexOptions.Singleline);
            if (cast.Success) return cast.Groups[1].Value.ToLowerInvariant();
            foreach (var values in rows)
            {
                if (values[i] is long) return "bigint";
                if (values[i] is double) return "float";
                if (values[i] is byte[]) return "varbinary";
                if (values[i] is string) return "nvarchar";
            }
            return "nvarchar";
        }

        static Kind KindOf(string type) => type switch
        {
            "bigint" or "integer" => Kind.BigInt,
            "int" or "smallint" or "tinyint" => Kind.Int,
            "bit" => Kind.Bit,
            "datetime" or "smalldatetime" or "date" or "datetime2" => Kind.DateTime,
            "float" or "real" or "decimal" or "numeric" or "money" => Kind.Float,
            "varbinary" or "binary" or "image" or "blob" => Kind.Binary,
            _ => Kind.Text,
        };

        // Turns a value SQLite gave into the .NET value that is sent for the column's type.
        // Dates are stored as text in DateFormat.
        static object Convert(object value, Kind kind)
        {
            if (value == null || value is DBNull) return null;
            switch (kind)
            {
                case Kind.BigInt: return System.Convert.ToInt64(value, Inv);
                case Kind.Int: return System.Convert.ToInt32(value, Inv);
                case Kind.Bit:
                    if (value is string s) return s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "1";
                    return System.Convert.ToInt64(value, Inv) != 0;
                case Kind.DateTime: return System.Convert.ToDateTime(value, Inv);
                case Kind.Float: return System.Convert.ToDouble(value, Inv);
                case Kind.Binary: return value as byte[] ?? Encoding.UTF8.GetBytes(System.Convert.ToString(value, Inv));
                default: return value is byte[] b ? Encoding.UTF8.GetString(b) : System.Convert.ToString(value, Inv);
            }
        }

        // Remembers the declared column types of a Create Table statement.
        void LearnTypes(string stmt)
        {
            Match m = Regex.Match(stmt, @"^\s*create\s+table\s+([^(]+?)\s*\(", CI);
            if (!m.Success) return;
            string table = m.Groups[1].Value;
            table = table.Substring(table.LastIndexOf('.') + 1).Trim('[', ']', ' ');
            int depth = 1, start = m.Index + m.Length;
            for (int i = start; i < stmt.Length && depth > 0; i++)
            {
                if (stmt[i] == '(') depth++;
                else if (stmt[i] == ')') depth--;
                if ((stmt[i] == ',' && depth == 1) || depth == 0)
                {
                    Match def = Regex.Match(stmt.Substring(start, i - start), @"^\s*(\[[^\]]+\]|\w+)\s+(\w+)", CI);
                    string col = def.Groups[1].Value.Trim('[', ']');
                    if (def.Success && !Regex.IsMatch(col, "^(constraint|primary|foreign|unique|check)$", CI))
                        declared[table + "." + col] = def.Groups[2].Value.ToLowerInvariant();
                    start = i + 1;
                }
            }
        }

        // Splits a batch into statements at ';', dropping -- and /* */ comments (never inside quotes).
        static List<string> Statements(string sql)
        {
            var list = new List<string>();
            var sb = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    int end = sql.IndexOf('\'', i + 1);
                    while (end >= 0 && end + 1 < sql.Length && sql[end + 1] == '\'') end = sql.IndexOf('\'', end + 2);
                    if (end < 0) end = sql.Length - 1;
                    sb.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int end = sql.IndexOf('\n', i);
                    i = end < 0 ? sql.Length : end - 1;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 1;
                    sb.Append(' ');
                }
                else if (c == ';')
                {
                    list.Add(sb.ToString());
                    sb.Clear();
                }
                else sb.Append(c);
            }
            list.Add(sb.ToString());
            return list.FindAll(s => s.Trim().Length > 0);
        }

        // Rewrites one T-SQL statement for SQLite; text inside quotes is left alone.
        static string Translate(string stmt)
        {
            var sb = new StringBuilder();
            string limit = null;
            int pos = 0;
            while (pos < stmt.Length)
            {
                int q = stmt.IndexOf('\'', pos);
                string code = TranslateCode(q < 0 ? stmt.Substring(pos) : stmt.Substring(pos, q - pos), ref limit);
                if (q < 0) { sb.Append(code); break; }
                int end = q + 1;
                while (true)
                {
                    end = stmt.IndexOf('\'', end);
                    if (end < 0) { end = stmt.Length; break; }
                    if (end + 1 < stmt.Length && stmt[end + 1] == '\'') { end += 2; continue; }
                    end++;
                    break;
                }
                string literal = stmt.Substring(q, end - q);
                // N'...' -> '...'
                if (Regex.IsMatch(code, @"(?<![\w\]\.])N$", CI)) code = code.Substring(0, code.Length - 1);
                // hide = 'False', accessType0 = 'True' (bit columns) -> 0 / 1
                if (Regex.IsMatch(code, @"(=|<>|!=)\s*$"))
                {
                    if (literal.Equals("'True'", StringComparison.OrdinalIgnoreCase)) literal = "1";
                    else if (literal.Equals("'False'", StringComparison.OrdinalIgnoreCase)) literal = "0";
                }
                sb.Append(code).Append(literal);
                pos = end;
            }
            if (limit != null) sb.Append(" Limit ").Append(limit);
            return sb.ToString();
        }

        static string TranslateCode(string code, ref string limit)
        {
            // [AlphaEntry].[dbo].[Logs] -> [Logs]
            code = Regex.Replace(code, @"(?:\[[^\]]*\]|\w+)\.(?:\[[^\]]*\]|\w*)\.(\[[^\]]*\]|\w+)", "$1");
            // Select Top N ... -> Select ... Limit N
            string top = null;
            code = Regex.Replace(code, @"\bselect\s+top\s*\(?\s*(\d+)\s*\)?\s", m => { top = m.Groups[1].Value; return "Select "; }, CI);
            if (top != null) limit = top;
            code = Regex.Replace(code, @"\bgetdate\s*\(\s*\)", m => "'" + DateTime.Now.ToString(DateFormat, Inv) + "'", CI);
            code = Regex.Replace(code, @"\bscope_identity\s*\(\s*\)", "last_insert_rowid()", CI);
            // Schema: an identity column becomes SQLite's auto-numbered rowid column.
            code = Regex.Replace(code, @"\s\w+\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+not\s+null|\s+null|\s+primary\s+key)*",
                " INTEGER PRIMARY KEY AUTOINCREMENT", CI);
            // Schema: nvarchar(max), varbinary(max) -> nvarchar, varbinary
            code = Regex.Replace(code, @"\(\s*max\s*\)", "", CI);
            return code;
        }
    }
}
