// A stand-in for SQL Server, because SQL Server can't be had here: the T-SQL the project sends, turned into
// SQLite's dialect token by token ([names], dbo., TOP, IDENTITY, N'..', #temp tables, CONVERT, date parts ...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Turns T-SQL text into SQLite statements in three stages: Tokenize turns text into tokens,
    /// Split cuts a batch into statements, and Translate rewrites one statement's tokens, which
    /// Join then prints back as SQLite text. Translate first resolves multi-part names through
    /// Names, then rewrites functions, hints, string '+', paging, special functions, LIKE patterns,
    /// VALUES tables, date literals, OUTPUT and TOP in that order. It then applies one rewrite
    /// chosen by the statement's first word and, for data statements, adds comparison collations
    /// and numeric casts. Where an Engine is passed, it supplies database, schema, column, variable
    /// and user-type facts. CreateTable leaves a sequence default for the caller in the
    /// thread-local SeqDefault.
    /// </summary>
    public enum TokKind { Word, Ident, Str, Num, Var, Punct, Space }

    public sealed class Tok
    {
        public TokKind Kind; public string Text;
        public string Up => Kind == TokKind.Word ? Text.ToUpperInvariant() : Text;
        public static Tok W(string t) => new Tok { Kind = TokKind.Word, Text = t };
        public static Tok P(string t) => new Tok { Kind = TokKind.Punct, Text = t };
        public static Tok S(string t) => new Tok { Kind = TokKind.Str, Text = t };
        public static Tok I(string t) => new Tok { Kind = TokKind.Ident, Text = t };
        public override string ToString() => Text;
    }

    public static class TSql
    {
        /// <summary>Tokens without spaces and comments; [x] and "x" become identifiers, N'x' a string.</summary>
        public static List<Tok> Tokenize(string s)
        {
            var r = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder();
                    i++;
                    while (i < n)
                    {
                        if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    r.Add(Tok.S(sb.ToString()));
                    continue;
                }
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    // In SQL Server "]]" inside a bracketed name stands for one ']'; here the name
                    // ends at the first ']'.
                    int e = s.IndexOf(close, i + 1);
                    if (e < 0) e = n;
                    r.Add(Tok.I(s.Substring(i + 1, e - i - 1)));
                    i = e + 1;
                    continue;
                }
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    // a binary literal 0x... → SQLite's X'...' (an odd digit count gets a leading 0)
                    int st = i += 2;
                    while (i < n && Uri.IsHexDigit(s[i])) i++;
                    r.Add(Tok.W("X'" + ((i - st) % 2 == 1 ? "0" : "") + s.Substring(st, i - st) + "'"));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    int st = i;
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.' || ((s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-')))) { if (s[i] == 'e' || s[i] == 'E') i++; i++; }
                    r.Add(new Tok { Kind = TokKind.Num, Text = s.Substring(st, i - st) });
                    continue;
                }
                if (c == '@' || c == '#' || char.IsLetter(c) || c == '_')
                {
                    int st = i;
                    i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    string w = s.Substring(st, i - st);
                    r.Add(new Tok { Kind = c == '@' ? TokKind.Var : c == '#' ? TokKind.Ident : TokKind.Word, Text = w });
                    continue;
                }
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two == "<>" || two == "!=" || two == ">=" || two == "<=" || two == "+=" || two == "-=" || two == "||") { r.Add(Tok.P(two)); i += 2; continue; }
                r.Add(Tok.P(c.ToString()));
                i++;
            }
            return r;
        }

        static readonly HashSet<string> StatementStarts = new HashSet<string>
        { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "IF", "SET", "DECLARE", "EXEC", "EXECUTE", "USE",
          "BEGIN", "COMMIT", "ROLLBACK", "PRINT", "GRANT", "TRUNCATE", "WITH", "MERGE", "DENY", "REVOKE", "SAVE", "RETURN",
          "WHILE", "OPEN", "FETCH", "CLOSE", "DEALLOCATE", "BREAK", "CONTINUE" };

        /// <summary>Splits a batch into statements: at ';' and where a new statement begins at the top level;
        /// IF [ELSE] and BEGIN ... END blocks stay whole.</summary>
        public static List<List<Tok>> Split(List<Tok> toks)
        {
            var res = new List<List<Tok>>();
            int i = 0;
            while (i < toks.Count)
            {
                if (toks[i].Kind == TokKind.Punct && toks[i].Text == ";") { i++; continue; }
                int end = StatementEnd(toks, i);
                if (end <= i) end = i + 1;
                res.Add(toks.GetRange(i, end - i));
                i = end;
            }
            return res;
        }

        static bool IsBlockBegin(List<Tok> t, int i) => t[i].Up == "BEGIN" && t[i].Kind == TokKind.Word && !(i + 1 < t.Count && (t[i + 1].Up == "TRAN" || t[i + 1].Up == "TRANSACTION" || t[i + 1].Up == "DISTRIBUTED"));

        /// <summary>Index just past the statement that begins at i.</summary>
        static int StatementEnd(List<Tok> toks, int i)
        {
            if (toks[i].Up == "WHILE")
            {
                int body = ConditionEnd(toks, i + 1);
                return body >= toks.Count ? toks.Count : StatementEnd(toks, body);
            }
            if (toks[i].Up == "IF")
            {
                int body = ConditionEnd(toks, i + 1);
                if (body >= toks.Count) return toks.Count;
                int end = StatementEnd(toks, body);
                int k = end;
                while (k < toks.Count && toks[k].Kind == TokKind.Punct && toks[k].Text == ";") k++;
                if (k < toks.Count && toks[k].Up == "ELSE") return k + 1 < toks.Count ? StatementEnd(toks, k + 1) : toks.Count;
                return end;
            }
            if (IsBlockBegin(toks, i))
            {
                int depth = 0;
                for (int k = i; k < toks.Count; k++)
                {
                    if (toks[k].Kind != TokKind.Word) continue;
                    if ((toks[k].Up == "BEGIN" && IsBlockBegin(toks, k)) || toks[k].Up == "CASE") depth++;
                    else if (toks[k].Up == "END")
                    {
                        depth--;
                        bool tryEnd = k + 1 < toks.Count && toks[k + 1].Up == "TRY";
                        if (k + 1 < toks.Count && (toks[k + 1].Up == "TRY" || toks[k + 1].Up == "CATCH")) k++;
                        if (depth == 0)
                        {
                            // BEGIN TRY ... END TRY goes with the BEGIN CATCH ... END CATCH after it
                            if (tryEnd && k + 2 < toks.Count && toks[k + 1].Up == "BEGIN" && toks[k + 2].Up == "CATCH") return StatementEnd(toks, k + 1);
                            return k + 1;
                        }
                    }
                }
                return toks.Count;
            }
            var cur = new List<Tok>();
            int paren = 0, cases = 0, blocks = 0;
            for (int k = i; k < toks.Count; k++)
            {
                var t = toks[k];
                if (t.Kind == TokKind.Punct && t.Text == "(") paren++;
                else if (t.Kind == TokKind.Punct && t.Text == ")") paren--;
                if (paren == 0 && t.Kind == TokKind.Word)
                {
                    if (t.Up == "CASE") cases++;
                    else if (t.Up == "END")
                    {
                        if (cases > 0) cases--;
                        else if (blocks > 0) { blocks--; if (k + 1 < toks.Count && (toks[k + 1].Up == "TRY" || toks[k + 1].Up == "CATCH")) { cur.Add(t); t = toks[++k]; } }
                        else return k;
                    }
                    else if (blocks > 0) { if (IsBlockBegin(toks, k)) blocks++; }
                    else if (cases == 0 && k > i && t.Up == "ELSE") return k;
                    else if (cases == 0 && k > i && StatementStarts.Contains(t.Up) && StartsHere(cur, t, toks, k)) return k;
                    else if (IsBlockBegin(toks, k) && k > i) blocks++;
                }
                if (paren == 0 && blocks == 0 && t.Kind == TokKind.Punct && t.Text == ";") return k;
                cur.Add(t);
            }
            return toks.Count;
        }

        /// <summary>Whether a statement word begins a new statement here rather than continuing the current one.</summary>
        static bool StartsHere(List<Tok> cur, Tok t, List<Tok> toks, int i)
        {
            string first = cur[0].Up;
            string prev = cur[cur.Count - 1].Up;
            if (prev == "OR") return false;
            if (t.Up == "IF" && (prev == "TABLE" || prev == "VIEW" || prev == "SEQUENCE" || prev == "INDEX" || prev == "PROCEDURE" || prev == "PROC" || prev == "FUNCTION" || prev == "DATABASE" ||
                prev == "USER" || prev == "ROLE" || prev == "LOGIN" || prev == "SCHEMA" || prev == "TRIGGER" || prev == "COLUMN" || prev == "CONSTRAINT")) return false;
            if ((first == "CREATE" || first == "ALTER") && cur.Count > 1 && (cur[1].Up == "PROCEDURE" || cur[1].Up == "PROC" || cur[1].Up == "FUNCTION" || cur[1].Up == "TRIGGER" ||
                (cur[1].Up == "OR" && cur.Count > 3 && (cur[3].Up == "PROCEDURE" || cur[3].Up == "PROC" || cur[3].Up == "FUNCTION" || cur[3].Up == "TRIGGER")))) return false; // the body belongs to the module
            switch (t.Up)
            {
                case "FETCH": return prev != "ROWS" && prev != "ROW" && first != "SELECT" && first != "WITH";
                case "OPEN": case "CLOSE": case "DEALLOCATE": return first != "GRANT";
                case "SELECT":
                    if (first == "INSERT" || first == "WITH" || first == "GRANT" || first == "DENY" || first == "REVOKE") return false;
                    return prev != "UNION" && prev != "ALL" && prev != "EXCEPT" && prev != "INTERSECT" && prev != "(" && prev != "AS" && prev != "FOR" && prev != "=";
                case "SET": return first != "UPDATE" && prev != "DEFAULT" && first != "ALTER";
                case "WITH": return false;
                case "BEGIN": case "COMMIT": case "ROLLBACK": return prev != "ON" && prev != "DELETE" && prev != "UPDATE" && prev != "WITH"; // WITH ROLLBACK IMMEDIATE
                case "DELETE": case "UPDATE": case "INSERT": return prev != "ON" && prev != "FOR" && prev != "AFTER" && prev != "," && prev != "INSTEAD" && prev != "OF" && first != "GRANT" && first != "DENY" && first != "REVOKE";
                case "EXEC": case "EXECUTE": return first != "INSERT" && first != "GRANT" && first != "DENY" && first != "REVOKE";
                case "CREATE": case "DROP": case "ALTER": case "USE": case "DECLARE": case "PRINT": case "TRUNCATE": case "MERGE": case "RETURN":
                    return first != "GRANT" && first != "DENY" && first != "REVOKE";
                default: return true;
            }
        }


        /// <summary>Index just past the condition of IF: the condition ends where its statement begins.</summary>
        public static int ConditionEnd(List<Tok> s, int from)
        {
            int depth = 0;
            for (int i = from; i < s.Count; i++)
            {
                if (s[i].Text == "(") depth++;
                else if (s[i].Text == ")") depth--;
                else if (depth == 0 && i > from && s[i].Kind == TokKind.Word && (StatementStarts.Contains(s[i].Up) && s[i].Up != "WITH" && s[i].Up != "FETCH" || s[i].Up == "FETCH" && s[i - 1].Up != "ROWS") &&
                         !(s[i].Up == "SELECT" && s[i - 1].Text == "("))
                    return i;
            }
            return s.Count;
        }

        public static void SplitElse(List<Tok> rest, out List<Tok> then, out List<Tok> els)
        {
            int depth = 0, block = 0;
            for (int i = 0; i < rest.Count; i++)
            {
                var t = rest[i];
                if (t.Text == "(") depth++;
                else if (t.Text == ")") depth--;
                else if (t.Up == "BEGIN" || t.Up == "CASE") block++;
                else if (t.Up == "END") block--;
                else if (t.Up == "ELSE" && depth == 0 && block == 0)
                {
                    then = rest.GetRange(0, i);
                    els = rest.GetRange(i + 1, rest.Count - i - 1);
                    return;
                }
            }
            then = rest; els = new List<Tok>();
        }

        public static List<List<Tok>> SplitTop(List<Tok> s, string sep)
        {
            var res = new List<List<Tok>>();
            var cur = new List<Tok>();
            int depth = 0;
            foreach (var t in s)
            {
                if (t.Text == "(" || t.Up == "CASE") depth++;
                if (t.Text == ")" || t.Up == "END") depth--;
                if (depth == 0 && t.Text == sep && t.Kind == TokKind.Punct) { res.Add(cur); cur = new List<Tok>(); continue; }
                cur.Add(t);
            }
            res.Add(cur);
            return res;
        }

        public static int FindTop(List<Tok> s, int from, string word)
        {
            int depth = 0;
            for (int i = from; i < s.Count; i++)
            {
                if (s[i].Text == "(") depth++;
                else if (s[i].Text == ")") depth--;
                else if (depth == 0 && s[i].Up == word && s[i].Kind == TokKind.Word) return i;
            }
            return -1;
        }

        public static string Join(List<Tok> toks)
        {
            var sb = new StringBuilder();
            foreach (var t in toks)
            {
                if (sb.Length > 0) sb.Append(' ');
                switch (t.Kind)
                {
                    case TokKind.Str: sb.Append('\'').Append(t.Text.Replace("'", "''")).Append('\''); break;
                    case TokKind.Ident: sb.Append('"').Append(t.Text.Replace("\"", "\"\"")).Append('"'); break;
                    default: sb.Append(t.Text); break;
                }
            }
            return sb.ToString();
        }

        static readonly HashSet<string> DateParts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "year", "yy", "yyyy", "quarter", "qq", "q", "month", "mm", "m", "dayofyear", "dy", "y", "day", "dd", "d", "week", "wk", "ww", "weekday", "dw", "hour", "hh", "minute", "mi", "n", "second", "ss", "s", "millisecond", "ms" };

        static readonly Dictionary<string, string> Renamed = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ISNULL", "ifnull" }, { "LEFT", "tsql_left" }, { "RIGHT", "tsql_right" }, { "LEN", "tsql_len" },
            { "SCOPE_IDENTITY", "last_insert_rowid" }, { "REPLACE", "tsql_replace" }, { "CONCAT", "tsql_concat" },
            { "STRING_AGG", "group_concat" }, { "GETDATE", "getdate" }, { "FORMAT", "tsql_format" },
        };

        /// <summary>T-SQL statement to SQLite.</summary>
        public static List<Tok> Translate(List<Tok> s, Engine e)
        {
            var r = new List<Tok>(s);
            string w0 = r[0].Up;
            Names(r, e);
            for (int i = 0; i < r.Count; i++)
            {
                var t = r[i];
                if (t.Kind == TokKind.Var && t.Text.StartsWith("@@"))
                {
                    string v = t.Text.Substring(2).ToUpperInvariant();
                    r[i] = v == "IDENTITY" ? Tok.W("last_insert_rowid()") : Tok.W("tsql_global('" + v + "')");
                    continue;
                }
                if (t.Kind == TokKind.Ident && t.Text.StartsWith("#")) continue;
                if (t.Kind != TokKind.Word) continue;
                bool call = i + 1 < r.Count && r[i + 1].Text == "(";
                string u = t.Up;
                if (call && Renamed.TryGetValue(u, out var nn) && (i == 0 || r[i - 1].Text != ".")) { r[i] = Tok.W(nn); continue; }
                // Date parts missing from DateParts, which SQL Server accepts (such as
                // microsecond, nanosecond or iso_week), leave the call untranslated.
                if (call && (u == "DATEADD" || u == "DATEDIFF" || u == "DATEPART" || u == "DATENAME") && i + 2 < r.Count && DateParts.Contains(r[i + 2].Text))
                {
                    r[i] = Tok.W("tsql_" + u.ToLowerInvariant());
                    r[i + 2] = Tok.S(r[i + 2].Text.ToLowerInvariant());
                    continue;
                }
                if (u == "COLLATE" && i + 1 < r.Count)
                {
                    // T-SQL collations: the database default goes, case-sensitive ones compare binary, the rest as NOCASE
                    string coll = r[i + 1].Text.ToUpperInvariant();
                    if (coll == "NOCASE" || coll == "BINARY" || coll == "RTRIM") continue;
                    if (coll == "DATABASE_DEFAULT") { r.RemoveRange(i, 2); i--; continue; }
                    r[i + 1] = Tok.W(coll.Contains("_CS") || coll.Contains("_BIN") ? "BINARY" : "NOCASE");
                    continue;
                }
                if (call && (u == "CONVERT" || u == "TRY_CONVERT"))
                {
                    // CONVERT(type[(n)], expr[, style]) → tsql_convert('type', expr[, style])
                    int close = Close(r, i + 1);
                    var args = SplitTop(r.GetRange(i + 2, close - i - 2), ",");
                    var nt = new List<Tok> { Tok.W(u == "CONVERT" ? "tsql_convert" : "tsql_try_convert"), Tok.P("("), Tok.S(string.Join("", args[0].Select(x => x.Text))) };
                    for (int k = 1; k < args.Count; k++) { nt.Add(Tok.P(",")); nt.AddRange(args[k]); }
                    nt.Add(Tok.P(")"));
                    r.RemoveRange(i, close - i + 1);
                    r.InsertRange(i, nt);
                    continue;
                }
                if (call && (u == "CAST" || u == "TRY_CAST"))
                {
                    // CAST(expr AS type) → tsql_convert('type', expr)
                    int close = Close(r, i + 1);
                    int asAt = -1, depth = 0;
                    for (int k = i + 2; k < close; k++)
                    {
                        if (r[k].Text == "(") depth++; else if (r[k].Text == ")") depth--;
                        else if (depth == 0 && r[k].Up == "AS") asAt = k;
                    }
                    if (asAt > 0)
                    {
                        var nt = new List<Tok> { Tok.W(u == "CAST" ? "tsql_convert" : "tsql_try_convert"), Tok.P("("), Tok.S(string.Join("", r.GetRange(asAt + 1, close - asAt - 1).Select(x => x.Text))), Tok.P(",") };
                        nt.AddRange(r.GetRange(i + 2, asAt - i - 2));
                        nt.Add(Tok.P(")"));
                        r.RemoveRange(i, close - i + 1);
                        r.InsertRange(i, nt);
                    }
                    continue;
                }
                // Table hints: WITH (NOLOCK ...) and (NOLOCK)
                if (u == "WITH" && call && i + 2 < r.Count && IsHint(r[i + 2].Up))
                {
                    int close = Close(r, i + 1);
                    r.RemoveRange(i, close - i + 1);
                    i--;
                    continue;
                }
            }
            for (int i = 0; i + 2 < r.Count; i++)
                if (r[i].Text == "(" && IsHint(r[i + 1].Up) && r[i + 1].Kind == TokKind.Word && (i == 0 || r[i - 1].Kind != TokKind.Word || !IsCallable(r[i - 1])))
                {
                    int close = Close(r, i);
                    r.RemoveRange(i, close - i + 1);
                }
            // '+' between strings joins them: next to a string literal, a string function, a text column or another join.
            for (bool changed = true; changed;)
            {
                changed = false;
                for (int i = 0; i < r.Count; i++)
                    if (r[i].Text == "+" && r[i].Kind == TokKind.Punct && (Stringy(r, i - 1, true) || Stringy(r, i + 1, false) || TextColumn(r, i, e)))
                    { r[i] = Tok.P("||"); changed = true; }
            }
            // ORDER BY ... OFFSET n ROWS [FETCH NEXT m ROWS ONLY] → LIMIT m OFFSET n
            for (int i = 0; i < r.Count; i++)
            {
                if (r[i].Up != "OFFSET" || r[i].Kind != TokKind.Word) continue;
                int rows = r.FindIndex(i + 1, t => t.Up == "ROWS" || t.Up == "ROW");
                if (rows < 0) continue;
                var n = r.GetRange(i + 1, rows - i - 1);
                int end = rows + 1;
                List<Tok> m = new List<Tok> { new Tok { Kind = TokKind.Num, Text = "-1" } };
                if (end < r.Count && r[end].Up == "FETCH")
                {
                    int rows2 = r.FindIndex(end + 2, t => t.Up == "ROWS" || t.Up == "ROW");
                    m = r.GetRange(end + 2, rows2 - end - 2);
                    end = rows2 + 1;
                    if (end < r.Count && r[end].Up == "ONLY") end++;
                }
                r.RemoveRange(i, end - i);
                var lim = new List<Tok> { Tok.W("LIMIT") }; lim.AddRange(m); lim.Add(Tok.W("OFFSET")); lim.AddRange(n);
                r.InsertRange(i, lim);
            }
            // The WITHIN GROUP (ORDER BY ...) clause is removed, so group_concat joins values in
            // whatever order SQLite visits them, not the order SQL Server's STRING_AGG would use.
            for (int i = 0; i < r.Count; i++)
            {
                // WITHIN GROUP (ORDER BY ...) after STRING_AGG: dropped
                if (r[i].Up == "WITHIN" && i + 2 < r.Count && r[i + 1].Up == "GROUP" && r[i + 2].Text == "(") { r.RemoveRange(i, Close(r, i + 2) - i + 1); i--; continue; }
                // NEXT VALUE FOR seq → tsql_nextval('seq')
                if (r[i].Up == "NEXT" && i + 3 < r.Count && r[i + 1].Up == "VALUE" && r[i + 2].Up == "FOR")
                { string seq = r[i + 3].Text; r.RemoveRange(i, 4); r.InsertRange(i, new[] { Tok.W("tsql_nextval"), Tok.P("("), Tok.S(seq), Tok.P(")") }); continue; }
                // fn_listextendedproperty(name, 'Schema', 'dbo', 'Table', table, level2type, level2name) → rows of the stored properties
                if (r[i].Up == "FN_LISTEXTENDEDPROPERTY" && i + 1 < r.Count && r[i + 1].Text == "(")
                {
                    int close = Close(r, i + 1);
                    var a = SplitTop(r.GetRange(i + 2, close - i - 2), ",");
                    List<Tok> A(int n) => n < a.Count && a[n].Count > 0 ? a[n] : new List<Tok> { Tok.W("NULL") };
                    // The level0 and level1 arguments (indexes 1 to 3) are never read, and objtype
                    // is always 'dbo'; SQL Server filters on those arguments and reports the
                    // listed object's type in objtype.
                    var nt = new List<Tok> { Tok.P("("), Tok.W("SELECT 'dbo' AS objtype , level1name AS objname , name , value FROM tsql_extended_properties WHERE ( level1name =") };
                    nt.AddRange(A(4)); nt.Add(Tok.W("OR")); nt.AddRange(A(4)); nt.Add(Tok.W("IS NULL ) AND ( upper ( level2type ) = upper (")); nt.AddRange(A(5)); nt.Add(Tok.W(") OR ("));
                    nt.AddRange(A(5)); nt.Add(Tok.W("IS NULL AND level2type = '' ) ) AND ( level2name =")); nt.AddRange(A(6)); nt.Add(Tok.W("OR")); nt.AddRange(A(6));
                    nt.Add(Tok.W("IS NULL ) AND ( name =")); nt.AddRange(A(0)); nt.Add(Tok.W("OR")); nt.AddRange(A(0)); nt.Add(Tok.W("IS NULL ) )"));
                    r.RemoveRange(i, close - i + 1);
                    r.InsertRange(i, nt);
                    continue;
                }
                // STRING_SPLIT(s, sep[, 1]) → rows (value, ordinal) through json_each
                if (r[i].Up == "STRING_SPLIT" && i + 1 < r.Count && r[i + 1].Text == "(")
                {
                    int close = Close(r, i + 1);
                    var args = SplitTop(r.GetRange(i + 2, close - i - 2), ",");
                    // The ordinal column is always produced and a third argument is never read;
                    // SQL Server's STRING_SPLIT returns ordinal only when that argument is 1.
                    var nt = new List<Tok> { Tok.P("("), Tok.W("SELECT value AS value , key + 1 AS ordinal FROM json_each ( tsql_split_json (") };
                    nt.AddRange(args[0]); nt.Add(Tok.P(",")); nt.AddRange(args[1]); nt.Add(Tok.W(") ) )"));
                    r.RemoveRange(i, close - i + 1);
                    r.InsertRange(i, nt);
                    continue;
                }
            }
            // LIKE 'A[_]%': T-SQL's bracket classes for one character become escapes
            for (int i = 0; i + 1 < r.Count; i++)
                if (r[i].Up == "LIKE" && r[i + 1].Kind == TokKind.Str && r[i + 1].Text.Contains("[") && !(i + 2 < r.Count && r[i + 2].Up == "ESCAPE"))
                {
                    string p = r[i + 1].Text.Replace("\\", "\\\\");
                    p = System.Text.RegularExpressions.Regex.Replace(p, @"\[([_%\[])\]", m => "\\" + m.Groups[1].Value);
                    r[i + 1] = Tok.S(p);
                    r.Insert(i + 2, Tok.W("ESCAPE"));
                    r.Insert(i + 3, Tok.S("\\"));
                }
            // ( VALUES (..), (..) ) alias ( c1, c2 ) → ( SELECT column1 AS c1, ... FROM ( VALUES ... ) ) alias
            for (int i = 0; i + 1 < r.Count; i++)
            {
                if (r[i].Text != "(" || r[i + 1].Up != "VALUES") continue;
                int close = Close(r, i);
                int a = close + 1;
                if (a < r.Count && r[a].Up == "AS") a++;
                if (a + 1 >= r.Count || !IsName(r[a]) || r[a + 1].Text != "(") continue;
                int colsClose = Close(r, a + 1);
                var names = r.GetRange(a + 2, colsClose - a - 2).Where(IsName).ToList();
                var sel = new List<Tok> { Tok.P("("), Tok.W("SELECT") };
                for (int k = 0; k < names.Count; k++) { if (k > 0) sel.Add(Tok.P(",")); sel.Add(Tok.W("column" + (k + 1))); sel.Add(Tok.W("AS")); sel.Add(names[k]); }
                sel.Add(Tok.W("FROM"));
                sel.AddRange(r.GetRange(i, close - i + 1));
                sel.Add(Tok.P(")"));
                sel.Add(r[a]);
                r.RemoveRange(i, colsClose - i + 1);
                r.InsertRange(i, sel);
                i += sel.Count - 1;
            }
            DateLiterals(r, e);
            Output(r);
            Top(r);
            // The TRUNCATE branch below becomes DELETE FROM, which leaves an AUTOINCREMENT counter
            // where it was; SQL Server's TRUNCATE TABLE resets the identity to its seed.
            if (w0 == "CREATE" && r.Count > 2 && r[1].Up == "TABLE") CreateTable(r, e);
            else if (w0 == "CREATE" && r.Count > 2 && (r[1].Up == "INDEX" || r[1].Up == "UNIQUE" || r[1].Up == "CLUSTERED" || r[1].Up == "NONCLUSTERED")) CreateIndex(r);
            else if (w0 == "ALTER" && r.Count > 3 && r[1].Up == "TABLE") AlterTable(r);
            else if (w0 == "DROP" && r.Count > 2 && (r[1].Up == "TABLE" || r[1].Up == "VIEW" || r[1].Up == "INDEX")) DropObject(r);
            else if (w0 == "TRUNCATE") { r.RemoveAt(1); r[0] = Tok.W("DELETE FROM"); }
            else if (w0 == "SELECT") SelectInto(r);
            else if (w0 == "INSERT" && r.Count > 1 && r[1].Up != "INTO") r.Insert(1, Tok.W("INTO"));
            else if (w0 == "DELETE" && r.Count > 2 && r[1].Up != "FROM" && FindTop(r, 2, "FROM") > 0) DeleteFrom(r);
            else if (w0 == "DELETE" && r.Count > 1 && r[1].Up != "FROM") r.Insert(1, Tok.W("FROM"));
            else if (w0 == "UPDATE") UpdateFrom(r);
            if (w0 == "SELECT" || w0 == "INSERT" || w0 == "UPDATE" || w0 == "DELETE" || w0 == "WITH") Comparisons(r);
            return r;
        }

        /// <summary>Multi-part names: [db].[dbo].[t], dbo.t, db..t, sys.x, INFORMATION_SCHEMA.x; @table variables.</summary>
        static void Names(List<Tok> r, Engine e)
        {
            for (int i = 0; i < r.Count; i++)
            {
                if (r[i].Kind == TokKind.Var && !r[i].Text.StartsWith("@@") && i > 0 && r[0].Up != "FETCH" &&
                    (r[i - 1].Up == "FROM" || r[i - 1].Up == "JOIN" || r[i - 1].Up == "INTO" || (r[i - 1].Up == "UPDATE" && i == 1) || (r[i - 1].Up == "TABLE")))
                { r[i] = Tok.I("#" + r[i].Text); continue; }
                if (!IsName(r[i]) || (i > 0 && r[i - 1].Text == ".")) continue;
                // collect name . name . name (empty parts for ..)
                var parts = new List<Tok> { r[i] };
                int k = i + 1;
                while (k < r.Count && r[k].Text == "." && r[k].Kind == TokKind.Punct)
                {
                    if (k + 1 < r.Count && IsName(r[k + 1])) { parts.Add(r[k + 1]); k += 2; }
                    else if (k + 1 < r.Count && r[k + 1].Text == ".") { parts.Add(null); k += 1; }
                    else if (k + 1 < r.Count && r[k + 1].Text == "*") break;
                    else break;
                }
                if (parts.Count == 1) continue;
                string P(int n) => parts[n]?.Text ?? "";
                bool Is(int n, string w) => P(n).Equals(w, StringComparison.OrdinalIgnoreCase);
                List<Tok> rep = null;
                if (parts.Count == 4) { parts.RemoveAt(0); }
                if (parts.Count == 2)
                {
                    if (Is(0, "sys")) rep = new List<Tok> { Tok.I("sys_" + P(1).ToLowerInvariant()) };
                    else if (Is(0, "INFORMATION_SCHEMA")) rep = new List<Tok> { Tok.I("INFORMATION_SCHEMA_" + P(1).ToUpperInvariant()) };
                    else if (Is(0, "dbo")) rep = new List<Tok> { parts[1] };
                    else if (e != null && e.IsDatabase(P(0)) && !e.IsCurrent(P(0)) && IsAfterTableWord(r, i)) rep = e.Foreign(P(0), parts[1]);
                    else if (e != null && e.IsCurrent(P(0)) && IsAfterTableWord(r, i)) rep = new List<Tok> { parts[1] };
                    else if (e != null && IsAfterTableWord(r, i) && e.IsSchema(P(0))) rep = new List<Tok> { Tok.I(P(0) + "." + P(1)) };
                }
                else if (parts.Count == 3)
                {
                    if ((Is(1, "sys") || Is(1, "INFORMATION_SCHEMA")) && e != null && !e.IsCurrent(P(0)) && e.IsDatabase(P(0)) && !Is(0, "master") && !Is(0, "tempdb"))
                    {
                        // the catalog view of another database, over its attached schema
                        string view = Is(1, "sys") ? "sys_" + P(2).ToLowerInvariant() : "INFORMATION_SCHEMA_" + P(2).ToUpperInvariant();
                        e.Foreign(P(0), Tok.I(view));
                        string body = Catalogs.ForeignView(view, P(0));
                        rep = body == null ? new List<Tok> { Tok.I(view) } : new List<Tok> { Tok.P("("), Tok.W(body), Tok.P(")") };
                    }
                    else if (Is(1, "sys")) rep = new List<Tok> { Tok.I("sys_" + P(2).ToLowerInvariant()) };
                    else if (Is(1, "INFORMATION_SCHEMA")) rep = new List<Tok> { Tok.I("INFORMATION_SCHEMA_" + P(2).ToUpperInvariant()) };
                    else if (Is(0, "dbo")) rep = new List<Tok> { parts[1], Tok.P("."), parts[2] };
                    else if (e == null || e.IsCurrent(P(0)) || !e.IsDatabase(P(0))) rep = new List<Tok> { parts[2] };
                    else if (k < r.Count && r[k].Text == "(")
                    {
                        // a function of another database: db.dbo.fn(args) → tsql_xcall('db', 'fn', args)
                        bool noArgs = k + 1 < r.Count && r[k + 1].Text == ")";
                        r.RemoveRange(i, k - i + 1);
                        var call = new List<Tok> { Tok.W("tsql_xcall"), Tok.P("("), Tok.S(P(0)), Tok.P(","), Tok.S(P(2)) };
                        if (!noArgs) call.Add(Tok.P(","));
                        r.InsertRange(i, call);
                        i += call.Count - 1;
                        continue;
                    }
                    else rep = e.Foreign(P(0), parts[2]);
                }
                if (rep == null) { i = k - 1; continue; }
                r.RemoveRange(i, k - i);
                r.InsertRange(i, rep);
                i += rep.Count - 1;
            }
        }

        static bool IsAfterTableWord(List<Tok> r, int i) => i > 0 && (r[i - 1].Up == "FROM" || r[i - 1].Up == "JOIN" || r[i - 1].Up == "INTO" || r[i - 1].Up == "UPDATE" || r[i - 1].Up == "TABLE");

        static readonly System.Text.RegularExpressions.Regex DateLiteral =
            new System.Text.RegularExpressions.Regex(@"^(\d{8}|\d{4}-\d{2}-\d{2}([ T]\d{2}:\d{2}(:\d{2}(\.\d{1,7})?)?)?)$");

        /// <summary>A date written as text ('20230105', '2023-01-05') against a date column: in the form the dates are kept in.</summary>
        static void DateLiterals(List<Tok> r, Engine e)
        {
            if (e == null) return;
            string Canon(string v)
            {
                if (!DateLiteral.IsMatch(v)) return null;
                string[] formats = { "yyyyMMdd", "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF" };
                // Times are kept to milliseconds ("fff" truncates), so a literal such as
                // '2023-01-05 10:00:00.1234567' compares as '...00.123'; SQL Server's datetime2
                // keeps up to seven fractional digits.
                return DateTime.TryParseExact(v, formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d)
                    ? d.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) : null;
            }
            bool DateCol(int k) => k >= 0 && k < r.Count && IsName(r[k]) && !(k + 1 < r.Count && r[k + 1].Text == "(") && e.IsDateColumn(r[k].Text);
            for (int i = 0; i < r.Count; i++)
            {
                if (r[i].Kind != TokKind.Str) continue;
                string c = Canon(r[i].Text);
                if (c == null) continue;
                bool ok = false;
                // col op 'x' / 'x' op col / col BETWEEN 'x' AND 'y'
                if (i >= 2 && IsCompare(r[i - 1].Text) && DateCol(i - 2)) ok = true;
                if (i + 2 < r.Count && IsCompare(r[i + 1].Text)) { int k = i + 2; while (k + 2 < r.Count && r[k + 1].Text == ".") k += 2; if (DateCol(k)) ok = true; }
                if (i >= 2 && r[i - 1].Up == "BETWEEN" && DateCol(i - 2)) ok = true;
                if (i >= 4 && r[i - 1].Up == "AND" && r[i - 3].Up == "BETWEEN" && DateCol(i - 4)) ok = true;
                if (ok) r[i] = Tok.S(c);
            }
            // INSERT INTO t (cols) VALUES (...): by position
            if (r.Count > 3 && r[0].Up == "INSERT" && r[1].Up == "INTO" && r[3].Text == "(")
            {
                int close = Close(r, 3);
                var cols = SplitTop(r.GetRange(4, close - 4), ",").Select(x => x.Count > 0 ? x[x.Count - 1].Text : "").ToList();
                int v = close + 1;
                if (v < r.Count && r[v].Up == "VALUES")
                    for (int k = v + 1; k < r.Count && r[k].Text == "("; )
                    {
                        int end = Close(r, k);
                        var vals = SplitTop(r.GetRange(k + 1, end - k - 1), ",");
                        int at = k + 1;
                        for (int n = 0; n < vals.Count; n++)
                        {
                            if (n < cols.Count && vals[n].Count == 1 && vals[n][0].Kind == TokKind.Str && e.IsDateColumn(cols[n]) && Canon(vals[n][0].Text) is string cv)
                                r[at] = Tok.S(cv);
                            at += vals[n].Count + 1;
                        }
                        k = end + 1;
                        if (k < r.Count && r[k].Text == ",") k++;
                    }
            }
        }

        static bool IsCompare(string t) => t == "=" || t == "<" || t == ">" || t == "<=" || t == ">=" || t == "<>" || t == "!=";

        static readonly HashSet<string> NumberFns = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "year", "month", "day", "tsql_datepart", "tsql_datediff", "tsql_len", "charindex", "datalength", "ascii", "count" };
        static readonly string[] NumberTypes = { "int", "bigint", "smallint", "tinyint", "bit", "decimal", "numeric", "money", "float", "real" };

        /// <summary>Comparisons as SQL Server makes them: text under the database's collation (case and trailing blanks
        /// ignored) also where SQLite has none (literals, parameters, function results); a number against text turns
        /// the text into a number, so a numeric literal or function result next to the operator gets numeric affinity.</summary>
        static void Comparisons(List<Tok> r)
        {
            bool NumberCall(int name) => name >= 0 && name + 2 < r.Count && r[name].Kind == TokKind.Word && r[name + 1].Text == "(" &&
                (NumberFns.Contains(r[name].Text) || (r[name].Text == "tsql_convert" || r[name].Text == "tsql_try_convert") && r[name + 2].Kind == TokKind.Str &&
                 NumberTypes.Contains(r[name + 2].Text.Split('(')[0].Trim().ToLowerInvariant()));
            void Numeric(int from, int to) { r.Insert(to + 1, Tok.W("AS NUMERIC )")); r.Insert(from, Tok.W("CAST (")); }
            bool Collated(int k) => k + 1 < r.Count && r[k + 1].Up.StartsWith("COLLATE");
            for (int i = 1; i + 1 < r.Count; i++)
            {
                if (r[i].Kind != TokKind.Punct || !IsCompare(r[i].Text)) continue;
                // right operand
                int k = i + 1;
                // SQLite's NOCASE folds only ASCII letters, so text differing only in the case of
                // other letters compares unequal here, unlike under SQL Server's case-insensitive
                // collations.
                if ((r[k].Kind == TokKind.Str || r[k].Kind == TokKind.Var) && !Collated(k)) r.Insert(k + 1, Tok.W("COLLATE NOCASE"));
                else if (r[k].Kind == TokKind.Num || (r[k].Text == "-" || r[k].Text == "+") && k + 1 < r.Count && r[k + 1].Kind == TokKind.Num) Numeric(k, r[k].Kind == TokKind.Num ? k : k + 1);
                else if (NumberCall(k)) Numeric(k, Close(r, k + 1));
                // left operand
                k = i - 1;
                if ((r[k].Kind == TokKind.Str || r[k].Kind == TokKind.Var && k > 0 && r[k - 1].Up != "SET" && r[k - 1].Text != ",") && !Collated(k)) { r.Insert(k + 1, Tok.W("COLLATE NOCASE")); i++; }
                else if (r[k].Kind == TokKind.Num) { Numeric(k, k); i += 2; }
                else if (r[k].Text == ")")
                {
                    int depth = 0, open = k;
                    for (; open >= 0; open--) { if (r[open].Text == ")") depth++; else if (r[open].Text == "(" && --depth == 0) break; }
                    if (NumberCall(open - 1)) { Numeric(open - 1, k); i += 2; }
                }
            }
        }

        /// <summary>OUTPUT Inserted.x, ... → RETURNING x, ... at the end.</summary>
        static void Output(List<Tok> r)
        {
            int o = FindTop(r, 0, "OUTPUT");
            if (o < 0) return;
            int end = o + 1;
            var cols = new List<Tok>();
            while (end < r.Count)
            {
                var t = r[end];
                if (t.Up == "VALUES" || t.Up == "DEFAULT" || t.Up == "SELECT" || t.Up == "WHERE" || t.Up == "FROM" || t.Up == "INTO") break;
                if (t.Up == "INSERTED" || t.Up == "DELETED") { if (end + 1 < r.Count && r[end + 1].Text == ".") { end += 2; continue; } }
                cols.Add(t);
                end++;
            }
            r.RemoveRange(o, end - o);
            // SQLite's RETURNING yields values after the change, so a DELETED.x column in an
            // UPDATE gives the new value here, not the old value SQL Server returns.
            r.Add(Tok.W("RETURNING"));
            r.AddRange(cols);
        }

        static readonly HashSet<string> StringFns = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "quotename", "ltrim", "rtrim", "trim", "upper", "lower", "substring", "tsql_left", "tsql_right", "tsql_replace", "replace", "tsql_concat", "space", "replicate", "db_name", "suser_sname", "newid", "object_name" };

        /// <summary>Whether the operand ending (left) or starting (right) at i is text.</summary>
        static bool Stringy(List<Tok> r, int i, bool left)
        {
            if (i < 0 || i >= r.Count) return false;
            var t = r[i];
            if (t.Kind == TokKind.Str) return true;
            if (left)
            {
                int start = i;
                if (t.Text == ")")
                {
                    int depth = 0;
                    for (start = i; start >= 0; start--) { if (r[start].Text == ")") depth++; else if (r[start].Text == "(" && --depth == 0) break; }
                    if (start > 0 && IsStringCall(r, start - 1)) return true;
                    start--;
                }
                else if (t.Up == "END")
                {
                    int depth = 0;
                    for (start = i; start >= 0; start--) { if (r[start].Up == "END") depth++; else if (r[start].Up == "CASE" && --depth == 0) break; }
                    if (start >= 0 && CaseIsText(r, start)) return true;
                }
                return start > 0 && r[start - 1].Text == "||";
            }
            else
            {
                int end = i;
                if (t.Kind == TokKind.Word && i + 1 < r.Count && r[i + 1].Text == "(") { if (IsStringCall(r, i)) return true; end = Close(r, i + 1); }
                else if (t.Up == "CASE") { if (CaseIsText(r, i)) return true; int depth = 0; for (end = i; end < r.Count; end++) { if (r[end].Up == "CASE") depth++; else if (r[end].Up == "END" && --depth == 0) break; } }
                else if (t.Text == "(") end = Close(r, i);
                return end + 1 < r.Count && r[end + 1].Text == "||";
            }
        }

        /// <summary>Whether an operand of the '+' at i is a column declared as text.</summary>
        static bool TextColumn(List<Tok> r, int i, Engine e)
        {
            if (e == null) return false;
            bool Col(int k) => k >= 0 && k < r.Count && (IsName(r[k]) && !(k + 1 < r.Count && r[k + 1].Text == "(") && e.IsTextColumn(r[k].Text) ||
                r[k].Kind == TokKind.Var && e.IsTextVariable(r[k].Text));
            int right = i + 1;
            while (right + 2 < r.Count && r[right + 1].Text == "." && IsName(r[right + 2])) right += 2;
            return Col(i - 1) || Col(right);
        }

        static bool IsStringCall(List<Tok> r, int name) =>
            StringFns.Contains(r[name].Text) || ((r[name].Text == "tsql_convert" || r[name].Text == "tsql_try_convert") && name + 2 < r.Count && r[name + 2].Kind == TokKind.Str && r[name + 2].Text.ToUpperInvariant().Contains("CHAR"));

        static bool CaseIsText(List<Tok> r, int c)
        {
            int depth = 0;
            for (int k = c; k < r.Count; k++)
            {
                if (r[k].Up == "CASE") depth++;
                else if (r[k].Up == "END" && --depth == 0) return false;
                else if (depth == 1 && (r[k].Up == "THEN" || r[k].Up == "ELSE") && k + 1 < r.Count && r[k + 1].Kind == TokKind.Str) return true;
            }
            return false;
        }

        static bool IsHint(string u) => u == "NOLOCK" || u == "ROWLOCK" || u == "UPDLOCK" || u == "HOLDLOCK" || u == "READPAST" || u == "TABLOCK" || u == "TABLOCKX" || u == "XLOCK" || u == "PAGLOCK" || u == "READUNCOMMITTED" || u == "READCOMMITTED" || u == "NOWAIT" || u == "SERIALIZABLE" || u == "INDEX";
        static bool IsCallable(Tok t) => !(t.Up == "FROM" || t.Up == "JOIN" || t.Up == "AS" || t.Up == "UPDATE" || t.Up == "INTO") && t.Kind == TokKind.Word;

        static bool IsName(Tok t) => t.Kind == TokKind.Word || t.Kind == TokKind.Ident;

        public static int Close(List<Tok> r, int open)
        {
            int depth = 0;
            for (int k = open; k < r.Count; k++)
            {
                if (r[k].Text == "(") depth++;
                else if (r[k].Text == ")") { depth--; if (depth == 0) return k; }
            }
            return r.Count - 1;
        }

        /// <summary>SELECT [DISTINCT] TOP n ... → SELECT [DISTINCT] ... LIMIT n (at the end of that SELECT's level).</summary>
        static void Top(List<Tok> r)
        {
            for (int i = 0; i < r.Count; i++)
            {
                if (r[i].Up != "SELECT" || r[i].Kind != TokKind.Word) continue;
                int j = i + 1;
                if (j < r.Count && (r[j].Up == "DISTINCT" || r[j].Up == "ALL")) j++;
                if (j >= r.Count || r[j].Up != "TOP") continue;
                List<Tok> n;
                int end;
                if (r[j + 1].Text == "(") { end = Close(r, j + 1); n = r.GetRange(j + 2, end - j - 2); }
                else { end = j + 1; n = new List<Tok> { r[j + 1] }; }
                // PERCENT is dropped and n is used as a row count: TOP 10 PERCENT gives 10 rows
                // here, not a tenth of the result as in SQL Server.
                bool percent = end + 1 < r.Count && r[end + 1].Up == "PERCENT";
                r.RemoveRange(j, end - j + 1 + (percent ? 1 : 0));
                // end of this select: the ')' that closes its level, or the statement end
                int depth = 0, stop = r.Count;
                for (int k = i + 1; k < r.Count; k++)
                {
                    if (r[k].Text == "(") depth++;
                    else if (r[k].Text == ")") { if (depth == 0) { stop = k; break; } depth--; }
                    else if (depth == 0 && (r[k].Up == "UNION" || r[k].Up == "EXCEPT" || r[k].Up == "INTERSECT")) { stop = k; break; }
                }
                var lim = new List<Tok> { Tok.W("LIMIT") };
                lim.AddRange(n);
                r.InsertRange(stop, lim);
            }
        }

        static readonly HashSet<string> TextTypes = new HashSet<string> { "CHAR", "VARCHAR", "NCHAR", "NVARCHAR", "TEXT", "NTEXT", "SYSNAME" };

        /// <summary>CREATE TABLE: IDENTITY → INTEGER PRIMARY KEY AUTOINCREMENT, (max), text collation, storage options.</summary>
        static readonly HashSet<string> BuiltinTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "bigint", "binary", "bit", "char", "character", "date", "datetime", "datetime2", "datetimeoffset", "dec", "decimal", "double", "float", "geography", "geometry",
          "hierarchyid", "image", "int", "integer", "money", "national", "nchar", "ntext", "numeric", "nvarchar", "real", "rowversion", "smalldatetime", "smallint",
          "smallmoney", "sql_variant", "sysname", "text", "time", "timestamp", "tinyint", "uniqueidentifier", "varbinary", "varchar", "xml" };

        static void CreateTable(List<Tok> r, Engine e)
        {
            // user types (CREATE TYPE x FROM base): the base type; a type nobody declared is an error
            int o0 = r.FindIndex(t => t.Text == "(");
            if (o0 > 0)
            {
                int c0 = Close(r, o0);
                var parts = SplitTop(r.GetRange(o0 + 1, c0 - o0 - 1), ",");
                var body0 = new List<Tok>();
                foreach (var d in parts)
                {
                    var nd = d;
                    bool column = d.Count > 1 && d[0].Up != "CONSTRAINT" && d[0].Up != "PRIMARY" && d[0].Up != "UNIQUE" && d[0].Up != "FOREIGN" && d[0].Up != "CHECK" && d[0].Up != "INDEX" && d[1].Up != "AS";
                    if (column && (d[1].Kind == TokKind.Word || d[1].Kind == TokKind.Ident) && !BuiltinTypes.Contains(d[1].Text))
                    {
                        string baseType = e?.UserType(d[1].Text);
                        if (baseType == null) throw new SqlError(2715, $"Column, parameter, or variable #{parts.IndexOf(d) + 1}: Cannot find data type {d[1].Text}.");
                        nd = new List<Tok>(d);
                        nd.RemoveAt(1);
                        nd.InsertRange(1, Tokenize(baseType));
                    }
                    if (body0.Count > 0) body0.Add(Tok.P(","));
                    body0.AddRange(nd);
                }
                r.RemoveRange(o0 + 1, c0 - o0 - 1);
                r.InsertRange(o0 + 1, body0);
            }
            // CREATE TABLE #t → CREATE TEMP TABLE "#t"
            if (r[2].Text.StartsWith("#")) r.Insert(1, Tok.W("TEMP"));
            int tAt = r[1].Up == "TEMP" ? 3 : 2;
            int open = r.FindIndex(tAt, t => t.Text == "(");
            if (open < 0) return;
            int close = Close(r, open);
            // After the column list: ON [PRIMARY], TEXTIMAGE_ON, WITH (...)
            r.RemoveRange(close + 1, r.Count - close - 1);
            var defs = SplitTop(r.GetRange(open + 1, close - open - 1), ",");
            string identityCol = null;
            var outDefs = new List<List<Tok>>();
            foreach (var d0 in defs)
            {
                var d = Clean(d0);
                if (d.Count == 0) continue;
                bool constraint = d[0].Up == "CONSTRAINT" || d[0].Up == "PRIMARY" || d[0].Up == "UNIQUE" || d[0].Up == "FOREIGN" || d[0].Up == "CHECK" || d[0].Up == "INDEX";
                if (!constraint)
                {
                    int id = d.FindIndex(t => t.Up == "IDENTITY");
                    if (id > 0)
                    {
                        identityCol = d[0].Text;
                        // The seed and increment of IDENTITY(seed, increment) are skipped, and the
                        // column becomes an INTEGER key whatever its declared type. SQLite then
                        // numbers from 1 by 1, so IDENTITY(100, 10) gives 1, 2, 3 instead of SQL
                        // Server's 100, 110, 120.
                        var nd = new List<Tok> { d[0], Tok.W("INTEGER PRIMARY KEY AUTOINCREMENT") };
                        int k = id + 1;
                        if (k < d.Count && d[k].Text == "(") k = Close(d, k) + 1;
                        for (; k < d.Count; k++)
                        {
                            if (d[k].Up == "PRIMARY" && k + 1 < d.Count && d[k + 1].Up == "KEY") { k++; continue; }
                            if (d[k].Up == "NOT" && k + 1 < d.Count && d[k + 1].Up == "NULL") { k++; continue; }
                            nd.Add(d[k]);
                        }
                        outDefs.Add(nd);
                        continue;
                    }
                    if (d.Count > 1 && (TextTypes.Contains(d[1].Text.ToUpperInvariant()) || d[1].Text.Equals("uniqueidentifier", StringComparison.OrdinalIgnoreCase)))
                    {
                        int after = 2;
                        if (after < d.Count && d[after].Text == "(") after = Close(d, after) + 1;
                        if (!d.Any(t => t.Up == "COLLATE")) d.Insert(after, Tok.W("COLLATE NOCASE"));
                    }
                    outDefs.Add(d);
                }
                else
                {
                    int pk = d.FindIndex(t => t.Up == "PRIMARY");
                    if (pk >= 0 && identityCol != null)
                    {
                        // the identity column is already the key: the declared key becomes a unique one if it names others
                        int o = d.FindIndex(pk, t => t.Text == "(");
                        var cols = d.GetRange(o + 1, Close(d, o) - o - 1).Where(t => IsName(t) && t.Up != "ASC" && t.Up != "DESC").Select(t => t.Text).ToList();
                        if (cols.Count == 1 && cols[0].Equals(identityCol, StringComparison.OrdinalIgnoreCase)) continue;
                        d[pk] = Tok.W("UNIQUE"); d.RemoveAt(pk + 1);
                    }
                    outDefs.Add(d);
                }
            }
            var body = new List<Tok>();
            foreach (var d in outDefs) { if (body.Count > 0) body.Add(Tok.P(",")); body.AddRange(d); }
            r.RemoveRange(open + 1, close - open - 1);
            r.InsertRange(open + 1, body);
        }

        [ThreadStatic] public static (string column, string sequence)? SeqDefault;

        /// <summary>Drops what SQLite has no words for: CLUSTERED, ASC in keys kept, (max), column options.</summary>
        static List<Tok> Clean(List<Tok> d)
        {
            var o = new List<Tok>();
            for (int k = 0; k < d.Count; k++)
            {
                var t = d[k];
                if (t.Up == "CLUSTERED" || t.Up == "NONCLUSTERED" || t.Up == "ROWGUIDCOL" || t.Up == "SPARSE" || t.Up == "FILESTREAM") continue;
                if (t.Up == "WITH" && k + 1 < d.Count && d[k + 1].Text == "(") { k = Close(d, k + 1); continue; }
                if (t.Up == "ON" && k + 1 < d.Count && (d[k + 1].Up == "PRIMARY" || d[k + 1].Text.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase)) && (k + 2 >= d.Count || d[k + 2].Up != "KEY")) { k++; continue; }
                if (t.Up == "MAX" && k > 0 && d[k - 1].Text == "(") { o.Add(new Tok { Kind = TokKind.Num, Text = "2147483647" }); continue; }
                if (t.Up == "CONSTRAINT" && k > 0 && k + 2 < d.Count && d[k + 2].Up == "DEFAULT") { k++; continue; } // a named default
                if (t.Up == "DEFAULT" && k + 1 < d.Count)
                {
                    // DEFAULT (getdate()) → a constant SQLite accepts
                    int end = k + 1;
                    if (d[end].Text == "(") end = Close(d, end);
                    else if (end + 1 < d.Count && d[end + 1].Text == "(") end = Close(d, end + 1);
                    var expr = d.GetRange(k + 1, end - k);
                    int nv = expr.FindIndex(x => x.Text == "tsql_nextval");
                    if (nv >= 0) { SeqDefault = (d[0].Text, expr[nv + 2].Text); k = end; continue; }
                    if (expr.Any(x => x.Up == "GETDATE" || x.Up == "SYSDATETIME" || x.Up == "CURRENT_TIMESTAMP"))
                    { o.Add(t); o.Add(Tok.W("(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))")); k = end; continue; }
                    if (expr.Any(x => x.Up == "NEWID"))
                    { o.Add(t); o.Add(Tok.W("(upper(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6))))")); k = end; continue; }
                }
                o.Add(t);
            }
            return o;
        }

        static void CreateIndex(List<Tok> r)
        {
            var c = Clean(r);
            r.Clear(); r.AddRange(c);
            // INCLUDE (...) and WHERE filters stay out; a trailing ON [PRIMARY] is gone already.
            int inc = r.FindIndex(t => t.Up == "INCLUDE");
            // INCLUDE columns are not stored in the index, which only affects lookup cost, not
            // results.
            if (inc > 0) r.RemoveRange(inc, Close(r, inc + 1) - inc + 1);
        }

        static void AlterTable(List<Tok> r)
        {
            // ALTER TABLE t ADD a type, b type → ADD COLUMN (one at a time: the first is kept, the engine runs the rest)
            if (r[3].Up == "ADD" && r.Count > 4 && r[4].Up != "CONSTRAINT" && r[4].Up != "PRIMARY" && r[4].Up != "COLUMN")
            {
                r.Insert(4, Tok.W("COLUMN"));
                // computed column: AS (expr) [PERSISTED] → a generated column
                int p = r.FindIndex(t => t.Up == "PERSISTED");
                // A PERSISTED column becomes a VIRTUAL generated column, which is computed on each
                // read instead of stored as SQL Server does; the values read are the same.
                if (p > 0) r[p] = Tok.W("VIRTUAL");
                var c = Clean(r);
                r.Clear(); r.AddRange(c);
            }
            else if (r[3].Up == "DROP" && r.Count > 4 && r[4].Up != "COLUMN" && r[4].Up != "CONSTRAINT") r.Insert(4, Tok.W("COLUMN"));
        }

        static void DropObject(List<Tok> r)
        {
            // DROP INDEX t.ix / ix ON t → DROP INDEX ix
            if (r[1].Up == "INDEX")
            {
                int on = r.FindIndex(t => t.Up == "ON");
                if (on > 0) r.RemoveRange(on, r.Count - on);
                int dot = r.FindIndex(t => t.Text == ".");
                if (dot > 0) r.RemoveRange(dot - 1, 2);
            }
        }

        /// <summary>SELECT ... INTO #t FROM ... → CREATE TEMP TABLE "#t" AS SELECT ... FROM ...</summary>
        static void SelectInto(List<Tok> r)
        {
            int into = FindTop(r, 1, "INTO");
            if (into < 0) return;
            var target = r[into + 1];
            r.RemoveRange(into, 2);
            r.InsertRange(0, new[] { Tok.W("CREATE"), Tok.W(target.Text.StartsWith("#") ? "TEMP TABLE" : "TABLE"), target, Tok.W("AS") });
        }

        /// <summary>UPDATE a SET ... FROM t a JOIN ... → UPDATE t AS a SET ... FROM ... (SQLite 3.33 UPDATE FROM).</summary>
        /// <summary>DELETE t FROM t alias [JOIN ...] WHERE ...: the rows of t that the FROM clause finds.</summary>
        static void DeleteFrom(List<Tok> r)
        {
            int from = FindTop(r, 2, "FROM");
            string target = r[1].Text, table = target, refName = target;
            for (int k = from + 1; k < r.Count; k++)
            {
                if (!IsName(r[k]) || !(r[k - 1].Up == "FROM" || r[k - 1].Up == "JOIN" || r[k - 1].Text == ",")) continue;
                int a = k + 1;
                if (a < r.Count && r[a].Up == "AS") a++;
                string alias = a < r.Count && IsName(r[a]) && !IsClause(r[a].Up) ? r[a].Text : null;
                if (string.Equals(r[k].Text, target, StringComparison.OrdinalIgnoreCase) || string.Equals(alias, target, StringComparison.OrdinalIgnoreCase))
                { table = r[k].Text; refName = alias ?? r[k].Text; break; }
            }
            var sub = new List<Tok> { Tok.P("("), Tok.W("SELECT"), Tok.I(refName), Tok.P("."), Tok.W("rowid") };
            sub.AddRange(r.GetRange(from, r.Count - from));
            sub.Add(Tok.P(")"));
            r.Clear();
            r.AddRange(new[] { Tok.W("DELETE"), Tok.W("FROM"), Tok.I(table), Tok.W("WHERE"), Tok.W("rowid"), Tok.W("IN") });
            r.AddRange(sub);
        }

        static void UpdateFrom(List<Tok> r)
        {
            // SET t.col = ...: SQLite takes the bare column name
            int set = FindTop(r, 1, "SET");
            if (set > 0)
                for (int q = set + 1, depth = 0; q + 2 < r.Count; q++)
                {
                    if (r[q].Kind == TokKind.Punct && r[q].Text == "(") depth++;
                    else if (r[q].Kind == TokKind.Punct && r[q].Text == ")") depth--;
                    else if (depth == 0 && r[q].Kind == TokKind.Word && (r[q].Up == "WHERE" || r[q].Up == "FROM")) break;
                    bool itemStart = r[q - 1].Up == "SET" || (r[q - 1].Kind == TokKind.Punct && r[q - 1].Text == ",");
                    if (depth == 0 && itemStart && IsName(r[q]) && r[q + 1].Text == ".")
                    {
                        int eq = q;
                        while (eq + 2 < r.Count && r[eq + 1].Text == "." && IsName(r[eq + 2])) eq += 2;
                        r.RemoveRange(q, eq - q);
                    }
                }
            int from = FindTop(r, 1, "FROM");
            if (from < 0) return;
            string target = r[1].Text;
            // FROM t alias | FROM t AS alias where alias (or t) is the updated name
            int k = from + 1;
            if (k < r.Count && IsName(r[k]))
            {
                string table = r[k].Text;
                int aliasAt = k + 1;
                if (aliasAt < r.Count && r[aliasAt].Up == "AS") aliasAt++;
                string alias = aliasAt < r.Count && IsName(r[aliasAt]) && !IsClause(r[aliasAt].Up) ? r[aliasAt].Text : null;
                if (string.Equals(alias, target, StringComparison.OrdinalIgnoreCase) || string.Equals(table, target, StringComparison.OrdinalIgnoreCase))
                {
                    // take the updated table out of FROM
                    int end = alias != null ? aliasAt + 1 : k + 1;
                    var rest = r.GetRange(end, r.Count - end);
                    r.RemoveRange(from, r.Count - from);
                    r[1] = Tok.I(table);
                    if (alias != null) { r.Insert(2, Tok.W("AS")); r.Insert(3, Tok.I(alias)); }
                    // the first JOIN becomes FROM, its ON condition joins the WHERE
                    if (rest.Count == 0) return;
                    int j = 0;
                    while (j < rest.Count && (rest[j].Up == "INNER" || rest[j].Up == "LEFT" || rest[j].Up == "OUTER")) j++;
                    // LEFT or OUTER before JOIN is skipped and the ON condition is moved into
                    // WHERE, so target rows without a match are not updated; in SQL Server, a LEFT
                    // JOIN in UPDATE ... FROM still updates them, with NULLs from the joined
                    // table.
                    if (j < rest.Count && rest[j].Up == "JOIN")
                    {
                        int on = FindTop(rest, j, "ON");
                        int where = FindTop(rest, j, "WHERE");
                        var src = rest.GetRange(j + 1, on - j - 1);
                        int condEnd = where < 0 ? rest.Count : where;
                        var cond = rest.GetRange(on + 1, condEnd - on - 1);
                        r.Add(Tok.W("FROM")); r.AddRange(src);
                        r.Add(Tok.W("WHERE")); r.Add(Tok.P("(")); r.AddRange(cond); r.Add(Tok.P(")"));
                        if (where >= 0) { r.Add(Tok.W("AND")); r.Add(Tok.P("(")); r.AddRange(rest.GetRange(where + 1, rest.Count - where - 1)); r.Add(Tok.P(")")); }
                    }
                    else r.AddRange(rest);
                }
            }
        }

        static bool IsClause(string u) => u == "WHERE" || u == "JOIN" || u == "INNER" || u == "LEFT" || u == "ON" || u == "ORDER" || u == "GROUP";
    }
}
