// A stand-in for SQL Server, because SQL Server can't be had here: the T-SQL built-in functions and the
// sys.* / INFORMATION_SCHEMA views the project reads, made on each SQLite connection.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Functions
    {
        const string Fmt = "yyyy-MM-dd HH:mm:ss.fff";

        static string D(DateTime d) => d.ToString(Fmt, CultureInfo.InvariantCulture);

        public static void Register(SqliteConnection c, Engine e, Catalog cat)
        {
            // Text compares as SQL Server's SQL_Latin1_General_CP1_CI_AS does: case-insensitive, trailing spaces ignored.
            c.CreateCollation("NOCASE", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
            c.CreateFunction("getdate", () => D(DateTime.Now), false);
            // Both getdate and sysdatetime give local time to the millisecond as text. SQL
            // Server's SYSDATETIME returns datetime2(7) with seven fractional digits, and GETDATE
            // rounds to datetime's steps of about three milliseconds.
            c.CreateFunction("sysdatetime", () => D(DateTime.Now), false);
            c.CreateFunction("getutcdate", () => D(DateTime.UtcNow), false);
            c.CreateFunction("tsql_global", (string n) => Global(n, e, cat), false);
            c.CreateFunction("tsql_len", (string s) => s == null ? (long?)null : s.TrimEnd(' ').Length, true);
            // A negative length gives an empty string here, and tsql_right below does the same.
            // SQL Server's LEFT and RIGHT raise an invalid length error instead.
            c.CreateFunction("tsql_left", (string s, long n) => s == null ? null : s.Substring(0, (int)Math.Min(Math.Max(n, 0), s.Length)), true);
            c.CreateFunction("tsql_right", (string s, long n) => s == null ? null : s.Substring(s.Length - (int)Math.Min(Math.Max(n, 0), s.Length)), true);
            c.CreateFunction("tsql_replace", (string s, string a, string b) => s == null || a == null || b == null ? null : a.Length == 0 ? s : Replace(s, a, b), true);
            c.CreateFunction("tsql_concat", (object[] a) => string.Concat(a.Select(x => x == null || x is DBNull ? "" : ResultWriter.Text(x))), true);
            c.CreateFunction("charindex", (string sub, string s) => s == null || sub == null ? (long?)null : s.IndexOf(sub, StringComparison.OrdinalIgnoreCase) + 1, true);
            c.CreateFunction("charindex", (string sub, string s, long start) => s == null || sub == null ? (long?)null : s.IndexOf(sub, (int)Math.Min(Math.Max(start - 1, 0), s.Length), StringComparison.OrdinalIgnoreCase) + 1, true);
            c.CreateFunction("ascii", (string v) => string.IsNullOrEmpty(v) ? (long?)null : (long)(v[0] & 0xFF), true);
            // A rounded value longer than ten characters comes back whole here. SQL Server's STR
            // returns ten asterisks instead, as Str below does for the two- and three-argument
            // forms.
            c.CreateFunction("str", (double? x) => x == null ? null : Math.Round(x.Value, MidpointRounding.AwayFromZero).ToString("0", CultureInfo.InvariantCulture).PadLeft(10), true);
            c.CreateFunction("str", (double? x, long len) => x == null ? null : Str(x.Value, len, 0), true);
            c.CreateFunction("str", (double? x, long len, long dec) => x == null ? null : Str(x.Value, len, dec), true);
            // A negative count gives an empty string here, and replicate below does the same. SQL
            // Server's SPACE and REPLICATE return NULL for it.
            c.CreateFunction("space", (long n) => new string(' ', (int)Math.Max(0, n)), true);
            c.CreateFunction("replicate", (string s, long n) => s == null ? null : string.Concat(Enumerable.Repeat(s, (int)Math.Max(0, n))), true);
            // the folders' text columns are varchar: one byte a character
            c.CreateFunction("datalength", (object v) => v == null || v is DBNull ? (long?)null : v is byte[] b ? b.Length : v is string s ? s.Length : 8, true);
            c.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
            c.CreateFunction("year", (object d) => Date(d)?.Year, true);
            c.CreateFunction("month", (object d) => Date(d)?.Month, true);
            c.CreateFunction("day", (object d) => Date(d)?.Day, true);
            c.CreateFunction("floor", (double? x) => x == null ? null : (double?)Math.Floor(x.Value), true);
            c.CreateFunction("ceiling", (double? x) => x == null ? null : (double?)Math.Ceiling(x.Value), true);
            c.CreateFunction("isnumeric", (object v) => v is long || v is double ? 1L : v is string s && double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out _) ? 1L : 0L, true);
            // A part not named in Add, such as microsecond, adds days here. SQL Server adds
            // microseconds for that part and rejects a part it does not know.
            c.CreateFunction("tsql_dateadd", (string part, long n, object d) => Date(d) is DateTime t ? D(Add(part, n, t)) : null, true);
            c.CreateFunction("tsql_datediff", (string part, object a, object b) => Date(a) is DateTime x && Date(b) is DateTime y ? Diff(part, x, y) : (long?)null, true);
            c.CreateFunction("tsql_datepart", (string part, object d) => Date(d) is DateTime t ? Part(part, t) : (long?)null, true);
            c.CreateFunction("tsql_convert", (string type, object v) => Convert(type, v, 0), true);
            c.CreateFunction("tsql_try_convert", (string type, object v) => { try { return Convert(type, v, 0); } catch (SqliteException) { return null; } }, true);
            // There is no length check here. SQL Server's QUOTENAME returns NULL for input longer
            // than 128 characters.
            c.CreateFunction("quotename", (string n) => n == null ? null : "[" + n.Replace("]", "]]") + "]", true);
            // Any quote character other than a single or double quote gives brackets here. SQL
            // Server also uses parentheses, angle brackets, braces or a backtick when given one,
            // and returns NULL for a character it does not accept.
            c.CreateFunction("quotename", (string n, string q) => n == null ? null : q == "'" ? "'" + n.Replace("'", "''") + "'" : q == "\"" ? "\"" + n.Replace("\"", "\"\"") + "\"" : "[" + n.Replace("]", "]]") + "]", true);
            c.CreateFunction("tsql_split_json", (string v, string sep) => v == null ? "[]" : "[" + string.Join(",", v.Split(new[] { sep }, StringSplitOptions.None).Select(x => "\"" + x.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")) + "]", true);
            c.CreateFunction("col_length", (string t, string col) =>
            {
                string n = t.Split('.').Last().Trim('[', ']', '"');
                var decl = Catalog.Scalar(c, "SELECT type FROM pragma_table_info(@t) WHERE name=@c COLLATE NOCASE", ("@t", n), ("@c", col)) as string;
                return decl == null ? null : Catalogs.TypeInfoPublic(decl, "max_length");
            }, false);
            c.CreateFunction("tsql_nextval", (string seq) =>
            {
                var v = Catalog.Scalar(c, "UPDATE tsql_sequences SET next = next + increment WHERE name=@n RETURNING next - increment", ("@n", seq.Trim('[', ']')));
                if (v == null) throw new SqliteException($"Invalid object name '{seq}'.", 208);
                return (long)v;
            }, false);
            c.CreateFunction("tsql_format", (object v, string f) => v == null || v is DBNull ? null : Date(v) is DateTime dt && !(v is long) && !(v is double) ? dt.ToString(f, CultureInfo.InvariantCulture) : (v is long || v is double) ? System.Convert.ToDouble(v).ToString(f, CultureInfo.InvariantCulture) : ResultWriter.Text(v), true);
            c.CreateFunction("tsql_convert", (string type, object v, long style) => Convert(type, v, style), true);
            c.CreateFunction("db_name", () => e.Database, false);
            c.CreateFunction("tsql_xcall", (object[] a) => e.CallForeign((string)a[0], (string)a[1], a.Skip(2).ToArray()), false);
            c.CreateFunction("error_message", () => e.LastError?.Message, false);
            c.CreateFunction("error_number", () => (long?)e.LastError?.Number, false);
            c.CreateFunction("error_severity", () => (long?)e.LastError?.Class, false);
            // While an error is set, ERROR_STATE and ERROR_LINE are fixed at 1 and ERROR_PROCEDURE
            // is always NULL. SQL Server reports the error's real state, line and procedure.
            c.CreateFunction("error_state", () => e.LastError == null ? (long?)null : 1L, false);
            c.CreateFunction("error_line", () => e.LastError == null ? (long?)null : 1L, false);
            c.CreateFunction("error_procedure", () => (string)null, false);
            c.CreateFunction("db_id", () => Catalog.Scalar(c, "SELECT rowid FROM srv.server_databases WHERE name=@n", ("@n", e.Database)) as long?, false);
            c.CreateFunction("db_id", (string n) => Catalog.Scalar(c, "SELECT rowid FROM srv.server_databases WHERE name=@n", ("@n", n)) as long?, false);
            c.CreateFunction("tsql_dbfile", (string n) => cat.FileOf(n), true);
            c.CreateFunction("columnproperty", (long? id, string col, string prop) =>
            {
                if (id == null || col == null) return null;
                var r = Catalog.Scalar(c, "SELECT CASE @p WHEN 'isidentity' THEN is_identity WHEN 'allowsnull' THEN is_nullable WHEN 'iscomputed' THEN is_computed WHEN 'precision' THEN precision WHEN 'scale' THEN scale ELSE NULL END FROM sys_columns WHERE object_id=@i AND name=@c COLLATE NOCASE",
                    ("@p", (prop ?? "").ToLowerInvariant()), ("@i", id), ("@c", col));
                return r as long?;
            }, false);
            c.CreateFunction("suser_sname", () => e.Login, false);
            c.CreateFunction("suser_name", () => e.Login, false);
            c.CreateFunction("system_user", () => e.Login, false);
            // Always dbo here. SQL Server's USER_NAME gives the caller's user in the current
            // database.
            c.CreateFunction("user_name", () => "dbo", false);
            c.CreateFunction("serverproperty", (string p) => ServerProperty(p, cat), false);
            c.CreateFunction("is_srvrolemember", (string role) => cat.IsServerRoleMember(role, e.Login) || cat.IsServerRoleMember("sysadmin", e.Login) ? 1L : 0L, false);
            c.CreateFunction("is_srvrolemember", (string role, string login) => cat.IsServerRoleMember(role, login) ? 1L : 0L, false);
            // Any database that exists gives 1 here, whatever the login. SQL Server's HAS_DBACCESS
            // reports whether the current user may use that database.
            c.CreateFunction("has_dbaccess", (string db) => cat.DatabaseExists(db) ? 1L : 0L, false);
            c.CreateFunction("schema_id", (string name) => e.SchemaId(name), false);
            c.CreateFunction("schema_id", () => 1L, false);
            c.CreateFunction("object_id", (string name) => ObjectId(c, name, e, cat), false);
            // The type argument is ignored here. SQL Server's OBJECT_ID returns NULL when the
            // object is not of that type.
            c.CreateFunction("object_id", (string name, string type) => ObjectId(c, name, e, cat), false);
            c.CreateFunction("object_name", (long id) => Catalog.Scalar(c, "SELECT name FROM sqlite_master WHERE rowid=@i", ("@i", id)) as string, false);
        }

        static string Str(double x, long len, long dec)
        {
            string s = Math.Round(x, (int)Math.Min(dec, 15), MidpointRounding.AwayFromZero).ToString("F" + Math.Min(dec, 15), CultureInfo.InvariantCulture);
            return s.Length > len ? new string('*', (int)len) : s.PadLeft((int)len);
        }

        static string Replace(string s, string a, string b)
        {
            var sb = new StringBuilder();
            int i = 0;
            while (true)
            {
                int k = s.IndexOf(a, i, StringComparison.OrdinalIgnoreCase);
                if (k < 0) break;
                sb.Append(s, i, k - i).Append(b);
                i = k + a.Length;
            }
            return sb.Append(s.Substring(i)).ToString();
        }

        static object Global(string n, Engine e, Catalog cat)
        {
            switch (n)
            {
                case "VERSION": return Catalog.Version;
                case "SERVERNAME": return cat.ServerName;
                case "SERVICENAME": return "MSSQLSERVER";
                case "TRANCOUNT": return (long)e.TranCount;
                case "ROWCOUNT": return e.LastRowCount;
                // @@ERROR is always 0 here. SQL Server gives the number of the last statement's
                // error.
                case "ERROR": return 0L;
                case "LANGUAGE": return "us_english";
                case "DATEFIRST": return 7L;
                case "LANGID": return 0L;
                case "FETCH_STATUS": return e.FetchStatus;
                case "SPID": return (long)e.Spid;
                case "MICROSOFTVERSION": return 0x10000000L | 1000;
                default: return null;
            }
        }

        static object ServerProperty(string p, Catalog cat)
        {
            switch ((p ?? "").ToLowerInvariant())
            {
                case "productversion": return "16.0.1000.6";
                case "productmajorversion": return "16";
                case "productminorversion": return "0";
                case "productlevel": return "RTM";
                case "edition": return "Developer Edition (64-bit)";
                case "engineedition": return 3L;
                case "isintegratedsecurityonly": return 0L;
                case "servername": case "machinename": return cat.ServerName;
                case "instancename": return null;
                case "collation": return "SQL_Latin1_General_CP1_CI_AS";
                case "isclustered": case "ishadrenabled": case "issingleuser": return 0L;
                default: return null;
            }
        }

        static long? ObjectId(SqliteConnection c, string name, Engine e, Catalog cat)
        {
            if (name == null) return null;
            var parts = TSql.Tokenize(name).Where(t => t.Text != ".").Select(t => t.Text).ToList();
            if (parts.Count == 0) return null;
            string n = parts.Last();
            if (n.StartsWith("#"))
                return Catalog.Scalar(c, "SELECT rowid FROM sqlite_temp_master WHERE name=@n COLLATE NOCASE AND type IN ('table','view')", ("@n", n)) is long t ? -t : (long?)null;
            if (parts.Count >= 3 && name.Contains("..")) parts.Insert(parts.Count - 1, "dbo");
            if (parts.Count >= 3 && !e.IsCurrent(parts[parts.Count - 3]))
            {
                string db = parts[parts.Count - 3];
                if (!cat.DatabaseExists(db)) return null;
                using (var o = cat.Open(db)) return Look(o, n);
            }
            if (parts.Count == 2 && !parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase) && e.IsSchema(parts[0])) return Look(c, parts[0] + "." + n);
            return Look(c, n);
        }

        static long? Look(SqliteConnection c, string n)
        {
            if (Catalog.Scalar(c, "SELECT rowid FROM main.sqlite_master WHERE name=@n COLLATE NOCASE AND type IN ('table','view','index','trigger')", ("@n", n)) is long id) return id;
            try { if (Catalog.Scalar(c, "SELECT 1000000 + rowid FROM main.tsql_modules WHERE name=@n", ("@n", n)) is long m) return m; } catch (SqliteException) { }
            try { if (Catalog.Scalar(c, "SELECT 2000000 + rowid FROM main.tsql_sequences WHERE name=@n", ("@n", n)) is long q) return q; } catch (SqliteException) { }
            return null;
        }

        public static DateTime? Date(object v) => v == null || v is DBNull ? null : ColType.ParseDate(v);

        static DateTime Add(string part, long n, DateTime t)
        {
            switch (part)
            {
                case "year": case "yy": case "yyyy": return t.AddYears((int)n);
                case "quarter": case "qq": case "q": return t.AddMonths(3 * (int)n);
                case "month": case "mm": case "m": return t.AddMonths((int)n);
                case "week": case "wk": case "ww": return t.AddDays(7 * n);
                case "hour": case "hh": return t.AddHours(n);
                case "minute": case "mi": case "n": return t.AddMinutes(n);
                case "second": case "ss": case "s": return t.AddSeconds(n);
                case "millisecond": case "ms": return t.AddMilliseconds(n);
                default: return t.AddDays(n);
            }
        }

        static long Diff(string part, DateTime a, DateTime b)
        {
            switch (part)
            {
                case "year": case "yy": case "yyyy": return b.Year - a.Year;
                case "quarter": case "qq": case "q": return (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3;
                case "month": case "mm": case "m": return (b.Year - a.Year) * 12 + b.Month - a.Month;
                case "week": case "wk": case "ww": return (long)Math.Floor((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7);
                // Hours come from the floored elapsed time, so 10:59 to 11:01 gives 0 here. SQL
                // Server's DATEDIFF counts hour boundaries crossed and gives 1; the minute and
                // second cases below do count boundaries.
                case "hour": case "hh": return (long)Math.Floor((b - a).TotalHours);
                case "minute": case "mi": case "n": return (long)((b.Ticks / TimeSpan.TicksPerMinute) - (a.Ticks / TimeSpan.TicksPerMinute));
                case "second": case "ss": case "s": return (long)((b.Ticks / TimeSpan.TicksPerSecond) - (a.Ticks / TimeSpan.TicksPerSecond));
                case "millisecond": case "ms": return (long)(b - a).TotalMilliseconds;
                default: return (long)(b.Date - a.Date).TotalDays;
            }
        }

        static long Part(string part, DateTime t)
        {
            switch (part)
            {
                case "year": case "yy": case "yyyy": return t.Year;
                case "quarter": case "qq": case "q": return (t.Month - 1) / 3 + 1;
                case "month": case "mm": case "m": return t.Month;
                case "dayofyear": case "dy": case "y": return t.DayOfYear;
                case "weekday": case "dw": return (int)t.DayOfWeek + 1;
                case "week": case "wk": case "ww": return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(t, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
                case "hour": case "hh": return t.Hour;
                case "minute": case "mi": case "n": return t.Minute;
                case "second": case "ss": case "s": return t.Second;
                case "millisecond": case "ms": return t.Millisecond;
                default: return t.Day;
            }
        }

        /// <summary>CONVERT/CAST to a named type, with the date styles 103 (dd/mm/yyyy), 112 (yyyymmdd), 120/121, 104.</summary>
        static object Convert(string type, object v, long style)
        {
            if (v == null || v is DBNull) return null;
            string t = type.ToLowerInvariant();
            int p = t.IndexOf('(');
            string name = p < 0 ? t : t.Substring(0, p);
            int len = 0;
            if (p > 0) int.TryParse(t.Substring(p + 1).TrimEnd(')').Split(',')[0], out len);
            switch (name)
            {
                case "int": case "bigint": case "smallint": case "tinyint": case "bit":
                    {
                        // Integers pass through with no range check, so converting 300 to tinyint
                        // gives 300 and 5 to bit gives 5 here. SQL Server raises an arithmetic
                        // overflow for the first and gives 1 for the second.
                        if (v is long) return v;
                        if (v is double d) return (long)Math.Truncate(d);
                        string s = ResultWriter.Text(v).Trim();
                        if (s.Length == 0) return 0L; // '' converts to 0
                        if (long.TryParse(s, out long l)) return name == "bit" ? (l != 0 ? 1L : 0L) : l;
                        // Text such as '2.5' becomes 2 here. SQL Server raises conversion error
                        // 245 when the target is an integer type.
                        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (long)Math.Truncate(d);
                        throw new SqliteException($"Conversion failed when converting the varchar value '{s}' to data type {name}.", 245);
                    }
                case "decimal": case "numeric": case "money": case "float": case "real":
                    {
                        // Numbers come back without the decimal scale, so 2.567 converted to
                        // decimal(10,2) stays 2.567 here, where SQL Server gives 2.57. Only text
                        // input is rounded below.
                        if (v is long l) return (double)l;
                        if (v is double) return v;
                        string s = ResultWriter.Text(v).Trim();
                        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                        {
                            if (name == "decimal" || name == "numeric")
                            {
                                int scale = 0;
                                var parts = t.Substring(Math.Max(p, 0)).Trim('(', ')').Split(',');
                                if (parts.Length > 1) int.TryParse(parts[1], out scale);
                                return Math.Round(d, scale, MidpointRounding.AwayFromZero);
                            }
                            return d;
                        }
                        throw new SqliteException($"Error converting data type varchar to {name}.", 8114);
                    }
                case "datetime": case "date": case "smalldatetime": case "datetime2":
                    {
                        DateTime? d = null;
                        string s = ResultWriter.Text(v).Trim();
                        if (style == 103 || style == 104) d = DateTime.TryParseExact(s, new[] { "dd/MM/yyyy", "dd.MM.yyyy", "dd/MM/yy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var x) ? x : (DateTime?)null;
                        else if (style == 112 || (s.Length == 8 && s.All(char.IsDigit))) d = DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var x) ? x : (DateTime?)null;
                        else d = Date(v);
                        if (d == null) throw new SqliteException("Conversion failed when converting date and/or time from character string.", 241);
                        // smalldatetime keeps its seconds here. SQL Server rounds it to the
                        // nearest minute.
                        return D(name == "date" ? d.Value.Date : d.Value);
                    }
                case "time":
                    {
                        DateTime? d = Date(v);
                        if (d == null) throw new SqliteException("Conversion failed when converting date and/or time from character string.", 241);
                        return d.Value.ToString("HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
                    }
                default:
                    {
                        // character types: dates by style, then the length
                        string s;
                        DateTime? dt = v is string str && str.Length >= 10 && char.IsDigit(str[0]) && str[4] == '-' ? Date(v) : null;
                        if (dt != null && style != 0)
                        {
                            switch (style)
                            {
                                case 103: s = dt.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture); break;
                                case 104: s = dt.Value.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture); break;
                                case 112: s = dt.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture); break;
                                case 108: s = dt.Value.ToString("HH:mm:ss", CultureInfo.InvariantCulture); break;
                                case 120: s = dt.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); break;
                                // Styles not listed, such as 101, give the default yyyy-MM-dd
                                // HH:mm:ss.fff text here. SQL Server formats each documented style
                                // its own way, for example 101 as mm/dd/yyyy.
                                default: s = D(dt.Value); break;
                            }
                        }
                        else if (v is double d) s = d.ToString("0.##############", CultureInfo.InvariantCulture);
                        else s = ResultWriter.Text(v);
                        // A zero length, as for a type with no size, leaves the text whole here.
                        // SQL Server's CAST and CONVERT treat varchar with no length as
                        // varchar(30).
                        if (len > 0 && s.Length > len) s = s.Substring(0, len);
                        return s;
                    }
            }
        }
    }

    /// <summary>The catalog views, as temp views over sqlite_master, pragma_table_info and the master catalog.</summary>
    static class Catalogs
    {
        public static void CreateViews(SqliteConnection c, Engine e, Catalog cat)
        {
            c.CreateFunction("tsql_typeinfo", (string decl, string what) => TypeInfo(decl, what));
            c.CreateFunction("tsql_generated", (string sql, string col) =>
            {
                // the expression of a generated column, from the table's CREATE text: "col" ... AS ( expr )
                var m = System.Text.RegularExpressions.Regex.Match(sql ?? "", "\"?" + System.Text.RegularExpressions.Regex.Escape(col) + "\"?[^,(]*?\\bAS\\s*\\(", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (!m.Success) return null;
                int start = m.Index + m.Length - 1, depth = 0;
                for (int k = start; k < sql.Length; k++)
                {
                    if (sql[k] == '(') depth++;
                    else if (sql[k] == ')' && --depth == 0) return "(" + sql.Substring(start + 1, k - start - 1).Trim() + ")";
                }
                return null;
            });
            Catalog.Exec(c, "ATTACH DATABASE @f AS srv", ("@f", cat.FileOf("master")));
            e.EnsurePrincipals();
            // Every object is put in schema 1 (dbo), and sys_schemas holds only dbo.
            // sys_procedures and the routines view are always empty, and create and modify dates
            // are NULL. Every index is listed as nonclustered, unlike SQL Server, where primary
            // keys are clustered by default.
            string[] views =
            {
                "sys_objects AS SELECT name, rowid AS object_id, 1 AS schema_id, 0 AS parent_object_id, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'TR' END AS type, CASE type WHEN 'table' THEN 'USER_TABLE' WHEN 'view' THEN 'VIEW' ELSE 'SQL_TRIGGER' END AS type_desc, 0 AS is_ms_shipped, NULL AS create_date, NULL AS modify_date FROM main.sqlite_master WHERE type IN ('table','view','trigger') AND name NOT LIKE 'sqlite_%' AND name NOT LIKE 'tsql!_%' ESCAPE '!' " +
                    "UNION ALL SELECT name, 1000000 + rowid, 1, 0, type, CASE type WHEN 'V' THEN 'VIEW' WHEN 'P' THEN 'SQL_STORED_PROCEDURE' ELSE 'SQL_SCALAR_FUNCTION' END, 0, NULL, NULL FROM main.tsql_modules " +
                    "UNION ALL SELECT name, 2000000 + rowid, 1, 0, 'SO', 'SEQUENCE_OBJECT', 0, NULL, NULL FROM main.tsql_sequences",
                "sys_sequences AS SELECT name, 2000000 + rowid AS object_id, next AS current_value, increment FROM main.tsql_sequences",
                "sys_sysprocesses AS SELECT s.session_id AS spid, coalesce((SELECT d.rowid FROM srv.server_databases d WHERE d.name = sd.name), 0) AS dbid, s.login_name AS loginame, s.host_name AS hostname, s.program_name AS program_name, s.host_process_id AS hostprocess, s.login_time AS login_time, 'runnable' AS status FROM srv.server_sessions s LEFT JOIN srv.server_session_db sd ON sd.session_id = s.session_id",
                "sysprocesses AS SELECT * FROM sys_sysprocesses",
                "sys_dm_exec_sessions AS SELECT session_id, login_name, host_name, program_name, host_process_id, 1 AS is_user_process, 'running' AS status FROM srv.server_sessions",
                "sys_types AS SELECT column1 AS name, column2 AS system_type_id, column2 AS user_type_id FROM (VALUES ('int',56),('bigint',127),('smallint',52),('tinyint',48),('bit',104),('decimal',106),('numeric',108),('money',60),('float',62),('real',59),('datetime',61),('date',40),('datetime2',42),('smalldatetime',58),('char',175),('varchar',167),('nchar',239),('nvarchar',231),('text',35),('ntext',99),('varbinary',165),('binary',173),('image',34),('uniqueidentifier',36))",
                "sys_default_constraints AS SELECT 'DF_' || m.name || '_' || p.name AS name, m.rowid * 1000 + p.cid + 1 AS object_id, m.rowid AS parent_object_id, p.cid + 1 AS parent_column_id, '(' || p.dflt_value || ')' AS definition FROM main.sqlite_master m, pragma_table_xinfo(m.name) p WHERE m.type = 'table' AND p.dflt_value IS NOT NULL",
                "sys_computed_columns AS SELECT m.rowid AS object_id, p.cid + 1 AS column_id, p.name AS name, tsql_generated(m.sql, p.name) AS definition, 1 AS is_persisted FROM main.sqlite_master m, pragma_table_xinfo(m.name) p WHERE m.type = 'table' AND p.hidden IN (2,3)",
                "sys_extended_properties AS SELECT CASE WHEN p.level2type = 'INDEX' THEN 7 ELSE 1 END AS class, m.rowid AS major_id, CASE p.level2type WHEN 'COLUMN' THEN (SELECT c.cid + 1 FROM pragma_table_xinfo(m.name) c WHERE c.name = p.level2name COLLATE NOCASE) WHEN 'INDEX' THEN (SELECT i.seq + 1 FROM pragma_index_list(m.name) i WHERE i.name = p.level2name COLLATE NOCASE) ELSE 0 END AS minor_id, p.name AS name, p.value AS value FROM main.tsql_extended_properties p JOIN main.sqlite_master m ON m.name = p.level1name COLLATE NOCASE AND m.type IN ('table','view') " +
                    "UNION ALL SELECT 1, 1000000 + t.rowid, CASE p.level2type WHEN 'COLUMN' THEN (SELECT c.cid + 1 FROM pragma_table_xinfo(t.name) c WHERE c.name = p.level2name COLLATE NOCASE) ELSE 0 END, p.name, p.value FROM main.tsql_extended_properties p JOIN main.tsql_modules t ON t.name = p.level1name COLLATE NOCASE AND t.type = 'V'",
                "sys_tables AS SELECT name, rowid AS object_id, 1 AS schema_id, 'U' AS type, 'USER_TABLE' AS type_desc, 0 AS is_ms_shipped, NULL AS create_date FROM main.sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%' AND name NOT LIKE 'tsql!_%' ESCAPE '!'",
                "sys_views AS SELECT name, rowid AS object_id, 1 AS schema_id, 'V' AS type FROM main.sqlite_master WHERE type='view'",
                "sys_procedures AS SELECT name, 0 AS object_id, 1 AS schema_id, 'P' AS type FROM main.sqlite_master WHERE 0",
                "sys_schemas AS SELECT 'dbo' AS name, 1 AS schema_id, 1 AS principal_id",
                "sys_columns AS SELECT p.name AS name, m.rowid AS object_id, p.cid + 1 AS column_id, tsql_typeinfo(p.type,'max_length') AS max_length, tsql_typeinfo(p.type,'precision') AS precision, tsql_typeinfo(p.type,'scale') AS scale, CASE WHEN p.\"notnull\" THEN 0 ELSE 1 END AS is_nullable, CASE WHEN p.pk = 1 AND upper(p.type) = 'INTEGER' AND m.sql LIKE '%AUTOINCREMENT%' THEN 1 ELSE 0 END AS is_identity, CASE WHEN p.hidden IN (2,3) THEN 1 ELSE 0 END AS is_computed, CASE WHEN p.dflt_value IS NOT NULL THEN m.rowid * 1000 + p.cid + 1 ELSE 0 END AS default_object_id, tsql_typeinfo(p.type,'type_id') AS system_type_id, tsql_typeinfo(p.type,'type_id') AS user_type_id FROM main.sqlite_master m, pragma_table_xinfo(m.name) p WHERE m.type IN ('table','view') " +
                    "UNION ALL SELECT p.name, 1000000 + t.rowid, p.cid + 1, tsql_typeinfo(p.type,'max_length'), tsql_typeinfo(p.type,'precision'), tsql_typeinfo(p.type,'scale'), CASE WHEN p.\"notnull\" THEN 0 ELSE 1 END, 0, 0, 0, tsql_typeinfo(p.type,'type_id'), tsql_typeinfo(p.type,'type_id') FROM main.tsql_modules t, pragma_table_xinfo(t.name) p WHERE t.type = 'V'",
                "sys_indexes AS SELECT i.name AS name, m.rowid AS object_id, i.seq + 1 AS index_id, i.\"unique\" AS is_unique, CASE i.origin WHEN 'pk' THEN 1 ELSE 0 END AS is_primary_key, 2 AS type, 'NONCLUSTERED' AS type_desc FROM main.sqlite_master m, pragma_index_list(m.name) i WHERE m.type='table'",
                "sys_databases AS SELECT name, rowid AS database_id, create_date, 0 AS state, 'ONLINE' AS state_desc, 160 AS compatibility_level, 'SQL_Latin1_General_CP1_CI_AS' AS collation_name, owner AS owner_name, 1 AS snapshot_isolation_state, 1 AS is_read_committed_snapshot_on, 'SIMPLE' AS recovery_model_desc FROM srv.server_databases",
                "sys_server_principals AS SELECT name, rowid AS principal_id, 'S' AS type, 'SQL_LOGIN' AS type_desc, is_disabled, default_database AS default_database_name, create_date FROM srv.server_logins UNION ALL SELECT name, 1000 + rowid, 'R', 'SERVER_ROLE', 0, NULL, create_date FROM srv.server_roles",
                "sys_sql_logins AS SELECT name, rowid AS principal_id, 'S' AS type, 'SQL_LOGIN' AS type_desc, is_disabled, default_database AS default_database_name, create_date, lower(name) AS sid FROM srv.server_logins",
                "sys_syslogins AS SELECT name, name AS loginname, default_database AS dbname FROM srv.server_logins",
                "sys_server_role_members AS SELECT 1000 + r.rowid AS role_principal_id, l.rowid AS member_principal_id FROM srv.server_role_members m JOIN srv.server_roles r ON r.name = m.role JOIN srv.server_logins l ON l.name = m.member",
                "sys_database_principals AS SELECT 'dbo' AS name, 1 AS principal_id, 'S' AS type, 'SQL_USER' AS type_desc, 'sa' AS sid UNION ALL SELECT 'public', 0, 'R', 'DATABASE_ROLE', NULL UNION ALL SELECT name, 100 + rowid, type, CASE type WHEN 'R' THEN 'DATABASE_ROLE' ELSE 'SQL_USER' END, CASE type WHEN 'S' THEN lower(login) END FROM main.tsql_principals WHERE type <> 'SCHEMA'",
                "sys_sysusers AS SELECT principal_id AS uid, name, sid, CASE type WHEN 'R' THEN 1 ELSE 0 END AS issqlrole, CASE type WHEN 'S' THEN 1 ELSE 0 END AS issqluser, CASE type WHEN 'S' THEN 1 ELSE 0 END AS isuser, 0 AS isntuser, 0 AS isntgroup FROM sys_database_principals",
                "sysusers AS SELECT * FROM sys_sysusers",
                "sys_database_role_members AS SELECT 100 + r.rowid AS role_principal_id, 100 + u.rowid AS member_principal_id FROM main.tsql_role_members m JOIN main.tsql_principals r ON r.name = m.role JOIN main.tsql_principals u ON u.name = m.member",
                "INFORMATION_SCHEMA_TABLES AS SELECT db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name COLLATE NOCASE AS TABLE_NAME, CASE type WHEN 'table' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE FROM main.sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' AND name NOT LIKE 'tsql!_%' ESCAPE '!'",
                "INFORMATION_SCHEMA_COLUMNS AS SELECT db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, p.dflt_value AS COLUMN_DEFAULT, CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, tsql_typeinfo(p.type,'name') AS DATA_TYPE, tsql_typeinfo(p.type,'chars') AS CHARACTER_MAXIMUM_LENGTH, tsql_typeinfo(p.type,'precision') AS NUMERIC_PRECISION, tsql_typeinfo(p.type,'scale') AS NUMERIC_SCALE FROM main.sqlite_master m, pragma_table_xinfo(m.name) p WHERE m.type IN ('table','view') AND m.name NOT LIKE 'sqlite_%' AND m.name NOT LIKE 'tsql!_%' ESCAPE '!' " +
                    "UNION ALL SELECT db_name(), 'dbo', t.name, p.name, p.cid + 1, NULL, CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END, tsql_typeinfo(p.type,'name'), tsql_typeinfo(p.type,'chars'), tsql_typeinfo(p.type,'precision'), tsql_typeinfo(p.type,'scale') FROM main.tsql_modules t, pragma_table_xinfo(t.name) p WHERE t.type = 'V'",
                "sys_master_files AS SELECT rowid AS database_id, 1 AS file_id, 0 AS type, 'ROWS' AS type_desc, name AS name, tsql_dbfile(name) AS physical_name, 0 AS state FROM srv.server_databases UNION ALL SELECT rowid, 2, 1, 'LOG', name || '_log', tsql_dbfile(name) || '-journal', 0 FROM srv.server_databases",
                "sys_database_files AS SELECT file_id, type, type_desc, name, physical_name, state, 0 AS size FROM sys_master_files WHERE database_id = db_id()",
                "INFORMATION_SCHEMA_TABLE_CONSTRAINTS AS SELECT DISTINCT db_name() AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, name AS CONSTRAINT_NAME, db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, tbl AS TABLE_NAME, type AS CONSTRAINT_TYPE FROM main.tsql_constraints WHERE type IN ('PRIMARY KEY','UNIQUE','FOREIGN KEY','CHECK') " +
                    "UNION SELECT db_name(), 'dbo', 'PK_' || m.name, db_name(), 'dbo', m.name, 'PRIMARY KEY' FROM main.sqlite_master m WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite_%' AND m.name NOT LIKE 'tsql!_%' ESCAPE '!' AND EXISTS (SELECT 1 FROM pragma_table_xinfo(m.name) p WHERE p.pk > 0)",
                "INFORMATION_SCHEMA_KEY_COLUMN_USAGE AS SELECT db_name() AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, name AS CONSTRAINT_NAME, db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, tbl AS TABLE_NAME, col AS COLUMN_NAME, ordinal AS ORDINAL_POSITION FROM main.tsql_constraints WHERE type IN ('PRIMARY KEY','UNIQUE','FOREIGN KEY') " +
                    "UNION ALL SELECT db_name(), 'dbo', 'PK_' || m.name, db_name(), 'dbo', m.name, p.name, p.pk FROM main.sqlite_master m, pragma_table_xinfo(m.name) p WHERE m.type = 'table' AND p.pk > 0 AND m.name NOT LIKE 'sqlite_%' AND m.name NOT LIKE 'tsql!_%' ESCAPE '!'",
                "INFORMATION_SCHEMA_REFERENTIAL_CONSTRAINTS AS SELECT DISTINCT db_name() AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, name AS CONSTRAINT_NAME, db_name() AS UNIQUE_CONSTRAINT_CATALOG, 'dbo' AS UNIQUE_CONSTRAINT_SCHEMA, 'PK_' || ref_tbl AS UNIQUE_CONSTRAINT_NAME, 'SIMPLE' AS MATCH_OPTION, 'NO ACTION' AS UPDATE_RULE, 'NO ACTION' AS DELETE_RULE FROM main.tsql_constraints WHERE type = 'FOREIGN KEY'",
                "INFORMATION_SCHEMA_VIEWS AS SELECT db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, sql AS VIEW_DEFINITION FROM main.sqlite_master WHERE type='view' " +
                    "UNION ALL SELECT db_name(), 'dbo', name, body FROM main.tsql_modules WHERE type = 'V'",
                "INFORMATION_SCHEMA_ROUTINES AS SELECT NULL AS ROUTINE_NAME, NULL AS ROUTINE_TYPE, NULL AS ROUTINE_SCHEMA WHERE 0",
            };
            foreach (var v in views) Catalog.Exec(c, "CREATE TEMP VIEW IF NOT EXISTS " + v);
            lock (Bodies) if (Bodies.Count == 0) foreach (var v in views) { int a = v.IndexOf(" AS "); Bodies[v.Substring(0, a)] = v.Substring(a + 4); }
        }

        static readonly System.Collections.Generic.Dictionary<string, string> Bodies = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A catalog view's query over another (attached) database.</summary>
        public static string ForeignView(string view, string schema)
        {
            string body;
            lock (Bodies) if (!Bodies.TryGetValue(view, out body)) return null;
            string q = "\"" + schema.Replace("\"", "\"\"") + "\".";
            body = body.Replace("main.", q);
            foreach (var p in new[] { "pragma_table_xinfo", "pragma_table_info", "pragma_index_list" })
                body = body.Replace(p + "(m.name)", p + "(m.name, '" + schema.Replace("'", "''") + "')");
            return body;
        }

        public static object TypeInfoPublic(string decl, string what) => TypeInfo(decl, what);

        static object TypeInfo(string decl, string what)
        {
            var t = ColType.FromDecl(decl ?? "");
            string name = (decl ?? "").Split('(')[0].Trim().ToLowerInvariant();
            if (name == "integer") name = "int";
            int len = 0;
            var m = System.Text.RegularExpressions.Regex.Match(decl ?? "", @"\(\s*(\d+)");
            if (m.Success) int.TryParse(m.Groups[1].Value, out len);
            switch (what)
            {
                case "name": return name;
                case "chars": return t != null && (t.Kind == Kind.NVarChar || t.Kind == Kind.Char) ? (t.Length < 0 ? -1 : (object)(long)len) : null;
                case "max_length":
                    if (t == null) return 8L;
                    switch (t.Kind)
                    {
                        case Kind.NVarChar: case Kind.Char: return t.Length < 0 ? -1L : name.StartsWith("n") ? 2L * len : len;
                        case Kind.TinyInt: case Kind.Bit: return 1L;
                        case Kind.SmallInt: return 2L;
                        case Kind.Int: case Kind.Real: return 4L;
                        // Every decimal reports 9 bytes here. In SQL Server the size grows with
                        // precision, from 5 bytes for precision up to 9 to 17 bytes for 29 to 38.
                        case Kind.Decimal: return 9L;
                        case Kind.Guid: return 16L;
                        case Kind.VarBinary: return -1L;
                        default: return 8L;
                    }
                case "precision": return t != null && t.Kind == Kind.Decimal ? t.Precision : t != null && t.Kind == Kind.Int ? 10L : (object)0L;
                case "scale": return t != null && t.Kind == Kind.Decimal ? (long)t.Scale : 0L;
                case "type_id":
                    switch (name)
                    {
                        case "int": return 56L; case "bigint": return 127L; case "smallint": return 52L; case "tinyint": return 48L; case "bit": return 104L;
                        case "decimal": return 106L; case "numeric": return 108L; case "money": return 60L; case "float": return 62L; case "real": return 59L;
                        case "datetime": return 61L; case "date": return 40L; case "datetime2": return 42L; case "smalldatetime": return 58L;
                        case "char": return 175L; case "varchar": return 167L; case "nchar": return 239L; case "nvarchar": return 231L; case "text": return 35L; case "ntext": return 99L;
                        case "varbinary": return 165L; case "binary": return 173L; case "image": return 34L; case "uniqueidentifier": return 36L;
                        default: return 231L;
                    }
            }
            return null;
        }
    }
}
