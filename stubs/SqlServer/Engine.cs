// A stand-in for SQL Server, because SQL Server can't be had here: one client session's SQL, run on
// SQLite (one file per database in the data folder), with the server's catalog (databases, logins, roles).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>The server's catalog: databases are files data/&lt;name&gt;.db; logins, roles and members live in master.</summary>
    public sealed class Catalog
    {
        public readonly string Folder;
        public const string Version = "Microsoft SQL Server 2022 (RTM) - 16.0.1000.6 (X64) \n\tStand-in on SQLite";
        public string ServerName = "STANDIN";

        public Catalog(string folder, string saPassword)
        {
            Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Folder);
            using (var c = Open("master"))
            {
                Exec(c, "CREATE TABLE IF NOT EXISTS server_logins (name TEXT COLLATE NOCASE PRIMARY KEY, password_hash TEXT, default_database TEXT, is_disabled INTEGER DEFAULT 0, create_date TEXT)");
                Exec(c, "CREATE TABLE IF NOT EXISTS server_roles (name TEXT COLLATE NOCASE PRIMARY KEY, create_date TEXT)");
                Exec(c, "CREATE TABLE IF NOT EXISTS server_role_members (role TEXT COLLATE NOCASE, member TEXT COLLATE NOCASE, PRIMARY KEY (role, member))");
                Exec(c, "CREATE TABLE IF NOT EXISTS server_databases (name TEXT COLLATE NOCASE PRIMARY KEY, owner TEXT, create_date TEXT)");
                Exec(c, "INSERT OR IGNORE INTO server_databases VALUES ('master','sa',@d)", ("@d", Now()));
                Exec(c, "INSERT OR IGNORE INTO server_databases VALUES ('tempdb','sa',@d)", ("@d", Now()));
                Exec(c, "INSERT OR REPLACE INTO server_logins VALUES ('sa', @h, 'master', 0, @d)", ("@h", Hash(saPassword)), ("@d", Now()));
                foreach (var r in new[] { "sysadmin", "securityadmin", "serveradmin", "setupadmin", "processadmin", "diskadmin", "dbcreator", "bulkadmin", "public" })
                    Exec(c, "INSERT OR IGNORE INTO server_roles VALUES (@r, @d)", ("@r", r), ("@d", Now()));
                Exec(c, "INSERT OR IGNORE INTO server_role_members VALUES ('sysadmin','sa')");
                Exec(c, "CREATE TABLE IF NOT EXISTS server_sessions (session_id INTEGER PRIMARY KEY, login_name TEXT, host_name TEXT, program_name TEXT, host_process_id INTEGER, login_time TEXT)");
                Exec(c, "DELETE FROM server_sessions");
                Exec(c, "CREATE TABLE IF NOT EXISTS server_session_db (session_id INTEGER PRIMARY KEY, name TEXT COLLATE NOCASE)");
                Exec(c, "DELETE FROM server_session_db");
            }
        }

        int lastSpid = 50;

        /// <summary>Registers a connected session (sys.dm_exec_sessions) and gives its spid.</summary>
        public int NewSession(string login, string host, string program, int pid)
        {
            int spid = Interlocked.Increment(ref lastSpid);
            Master("INSERT INTO server_sessions VALUES (@s, @l, @h, @p, @i, @d)", ("@s", spid), ("@l", login), ("@h", host), ("@p", program), ("@i", pid), ("@d", Now()));
            return spid;
        }

        public void EndSession(int spid) { Master("DELETE FROM server_sessions WHERE session_id=@s", ("@s", spid)); Master("DELETE FROM server_session_db WHERE session_id=@s", ("@s", spid)); }

        /// <summary>The database a session is in now (sysprocesses.dbid).</summary>
        public void SessionDatabase(int spid, string db) => Master("INSERT OR REPLACE INTO server_session_db VALUES (@s, @n)", ("@s", spid), ("@n", db));

        public bool SessionExists(int spid) => Convert.ToInt64(Master("SELECT count(*) FROM server_sessions WHERE session_id=@s", ("@s", spid))) > 0;

        public static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        public static string Hash(string p) => Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(p ?? "")));

        public string FileOf(string db) => Path.Combine(Folder, db.ToLowerInvariant() + ".db");

        public SqliteConnection Open(string db)
        {
            var c = new SqliteConnection("Data Source=" + FileOf(db) + ";Pooling=False");
            c.Open();
            // A connection blocked by another writer waits at most 5000 ms here and then fails,
            // which Map turns into error 1222; SQL Server's default LOCK_TIMEOUT of -1 waits
            // without limit.
            Exec(c, "PRAGMA busy_timeout = 5000");
            // A "quoted" name that is no column is an error, as SQL Server's [name] is (SQLITE_DBCONFIG_DQS_DML: no string fallback).
            SQLitePCL.raw.sqlite3_db_config(c.Handle, 1013, 0, out int _);
            // Readers see the last committed state while another connection writes (the folders run with snapshot isolation).
            Scalar(c, "PRAGMA journal_mode = WAL");
            return c;
        }

        public static void Exec(SqliteConnection c, string sql, params (string, object)[] ps)
        {
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (var p in ps) cmd.Parameters.AddWithValue(p.Item1, p.Item2 ?? DBNull.Value);
                cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(SqliteConnection c, string sql, params (string, object)[] ps)
        {
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (var p in ps) cmd.Parameters.AddWithValue(p.Item1, p.Item2 ?? DBNull.Value);
                return cmd.ExecuteScalar();
            }
        }

        object Master(string sql, params (string, object)[] ps)
        {
            lock (this) using (var c = Open("master")) return Scalar(c, sql, ps);
        }

        public bool CheckLogin(string user, string password) =>
            Convert.ToInt64(Master("SELECT count(*) FROM server_logins WHERE name=@n AND password_hash=@h AND is_disabled=0", ("@n", user), ("@h", Hash(password)))) > 0;

        public string DefaultDatabase(string user) => Master("SELECT default_database FROM server_logins WHERE name=@n", ("@n", user)) as string ?? "master";

        public bool DatabaseExists(string db) => Convert.ToInt64(Master("SELECT count(*) FROM server_databases WHERE name=@n", ("@n", db))) > 0;

        public List<string> DatabaseNames()
        {
            lock (this) using (var c = Open("master")) using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM server_databases ORDER BY rowid";
                var l = new List<string>();
                using (var r = cmd.ExecuteReader()) while (r.Read()) l.Add(r.GetString(0));
                return l;
            }
        }

        public string DatabaseName(string db) => Master("SELECT name FROM server_databases WHERE name=@n", ("@n", db)) as string;

        public void CreateDatabase(string db, string owner)
        {
            if (DatabaseExists(db)) throw new SqlError(1801, $"Database '{db}' already exists. Choose a different database name.");
            // A leftover file of that name is deleted and the database starts empty, while SQL
            // Server refuses to create a database over an existing data file (error 5170).
            if (File.Exists(FileOf(db))) File.Delete(FileOf(db));
            Master("INSERT INTO server_databases VALUES (@n, @o, @d)", ("@n", db), ("@o", owner), ("@d", Now()));
        }

        public void DropDatabase(string db)
        {
            if (!DatabaseExists(db)) throw new SqlError(3701, $"Cannot drop the database '{db}', because it does not exist or you do not have permission.", 11);
            Master("DELETE FROM server_databases WHERE name=@n", ("@n", db));
            SqliteConnection.ClearAllPools();
            foreach (var f in new[] { FileOf(db), FileOf(db) + "-wal", FileOf(db) + "-shm" })
                try { File.Delete(f); } catch (IOException) { }
        }

        public void RenameDatabase(string from, string to)
        {
            if (!DatabaseExists(from)) throw new SqlError(15010, $"The database '{from}' does not exist. Supply a valid database name.", 11);
            if (DatabaseExists(to)) throw new SqlError(1801, $"Database '{to}' already exists. Choose a different database name.");
            SqliteConnection.ClearAllPools();
            // what is still in the write-ahead log goes into the file first, and the log moves with it
            using (var c = Open(from)) Scalar(c, "PRAGMA wal_checkpoint(TRUNCATE)");
            // The database's files are renamed along with it, whereas a rename in SQL Server
            // changes only the database name and leaves the physical files where they were.
            if (File.Exists(FileOf(from)) && !FileOf(from).Equals(FileOf(to)))
                foreach (var x in new[] { "", "-wal", "-shm" })
                    if (File.Exists(FileOf(from) + x)) File.Move(FileOf(from) + x, FileOf(to) + x);
            Master("UPDATE server_databases SET name=@t WHERE name=@f", ("@t", to), ("@f", from));
        }

        /// <summary>BACKUP DATABASE ... TO DISK: a copy of the database's file (SQLite online backup), marked with the database it came from.</summary>
        public void Backup(string db, string file)
        {
            // Any file already at that path is replaced, so a backup file holds one backup set;
            // SQL Server by default (NOINIT) appends the new set to the media and keeps the
            // earlier ones.
            if (File.Exists(file)) File.Delete(file);
            using (var src = Open(db))
            using (var dst = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
            {
                dst.Open();
                src.BackupDatabase(dst);
                Scalar(dst, "PRAGMA journal_mode = DELETE");
                Exec(dst, "CREATE TABLE tsql_backupset (database_name TEXT, backup_finish_date TEXT)");
                Exec(dst, "INSERT INTO tsql_backupset VALUES (@n, @d)", ("@n", DatabaseName(db)), ("@d", Now()));
            }
        }

        /// <summary>The database a backup file was taken from (RESTORE FILELISTONLY / HEADERONLY).</summary>
        public string BackupSetDatabase(string file)
        {
            if (!File.Exists(file)) throw new SqlError(3201, $"Cannot open backup device '{file}'. Operating system error 2(The system cannot find the file specified.).", 16);
            try
            {
                using (var c = new SqliteConnection("Data Source=" + file + ";Mode=ReadOnly;Pooling=False"))
                {
                    c.Open();
                    return Scalar(c, "SELECT database_name FROM tsql_backupset") as string ?? throw new SqliteException("no backup set", 1);
                }
            }
            catch (SqliteException) { throw new SqlError(3241, $"The media family on device '{file}' is incorrectly formed. SQL Server cannot process this media family.", 16); }
        }

        /// <summary>RESTORE DATABASE: the backup's copy becomes the database of that name (made when missing).</summary>
        public void Restore(string file, string db, string owner)
        {
            BackupSetDatabase(file);
            if (!DatabaseExists(db)) CreateDatabase(db, owner);
            using (var src = new SqliteConnection("Data Source=" + file + ";Mode=ReadOnly;Pooling=False"))
            using (var dst = Open(db))
            {
                src.Open();
                src.BackupDatabase(dst);
                Scalar(dst, "PRAGMA journal_mode = WAL");
                Exec(dst, "DROP TABLE IF EXISTS tsql_backupset");
            }
        }

        public void CreateLogin(string name, string password, string defaultDb)
        {
            if (Convert.ToInt64(Master("SELECT count(*) FROM server_logins WHERE name=@n", ("@n", name))) > 0)
                throw new SqlError(15025, $"The server principal '{name}' already exists.");
            Master("INSERT INTO server_logins VALUES (@n, @h, @db, 0, @d)", ("@n", name), ("@h", Hash(password)), ("@db", defaultDb ?? "master"), ("@d", Now()));
        }

        public void AlterLogin(string name, string password, bool? enable)
        {
            if (Convert.ToInt64(Master("SELECT count(*) FROM server_logins WHERE name=@n", ("@n", name))) == 0)
                throw new SqlError(15151, $"Cannot alter the login '{name}', because it does not exist or you do not have permission.");
            if (password != null) Master("UPDATE server_logins SET password_hash=@h WHERE name=@n", ("@n", name), ("@h", Hash(password)));
            if (enable != null) Master("UPDATE server_logins SET is_disabled=@x WHERE name=@n", ("@n", name), ("@x", enable.Value ? 0 : 1));
        }

        /// <summary>
        /// Dropping a login that does not exist does nothing here, where SQL Server raises error
        /// 15151.
        /// </summary>
        public void DropLogin(string name) => Master("DELETE FROM server_logins WHERE name=@n", ("@n", name));

        public void CreateServerRole(string name)
        {
            if (Convert.ToInt64(Master("SELECT count(*) FROM server_roles WHERE name=@n", ("@n", name))) > 0)
                throw new SqlError(15025, $"The server principal '{name}' already exists.");
            Master("INSERT INTO server_roles VALUES (@n, @d)", ("@n", name), ("@d", Now()));
        }

        public void AddServerRoleMember(string role, string member, bool add)
        {
            // Neither the role nor the member is checked: an unknown name is simply stored or
            // deleted, while SQL Server raises an error for an unknown server role or login.
            if (add) Master("INSERT OR IGNORE INTO server_role_members VALUES (@r, @m)", ("@r", role), ("@m", member));
            else Master("DELETE FROM server_role_members WHERE role=@r AND member=@m", ("@r", role), ("@m", member));
        }

        public bool IsServerRoleMember(string role, string member) =>
            Convert.ToInt64(Master("SELECT count(*) FROM server_role_members WHERE role=@r AND member=@m", ("@r", role), ("@m", member))) > 0;
    }

    /// <summary>One session: the current database's SQLite connection, the open transaction, the T-SQL run on it.</summary>
    public sealed class Engine : IDisposable
    {
        static long nextTran = 1;
        readonly Catalog catalog;
        public readonly string Login;
        public string Database;
        public bool Log;
        SqliteConnection conn;
        SqliteTransaction tran;
        long tranId;
        long rowCount;
        public readonly int Spid;
        readonly Dictionary<string, Engine> others = new Dictionary<string, Engine>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        sealed class ReturnSignal : Exception { public object Value; }
        sealed class BreakSignal : Exception { public bool Continue; }
        sealed class Cursor { public List<Tok> Query; public List<object[]> Rows; public int Position; }
        readonly Dictionary<string, Cursor> cursors = new Dictionary<string, Cursor>(StringComparer.OrdinalIgnoreCase);
        public long FetchStatus = -1;
        public SqlError LastError;
        readonly HashSet<string> textVars = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public bool IsTextVariable(string name) => textVars.Contains(name);

        /// <summary>Notes a declared variable or parameter (@v type ...) of a text type, for '+' to join strings.</summary>
        void Declared(List<Tok> decl)
        {
            if (decl.Count < 2 || decl[0].Kind != TokKind.Var) return;
            int t = decl[1].Up == "AS" && decl.Count > 2 ? 2 : 1;
            var ct = ColType.FromDecl(decl[t].Text);
            if (ct != null && (ct.Kind == Kind.NVarChar || ct.Kind == Kind.Char)) textVars.Add(decl[0].Text); else textVars.Remove(decl[0].Text);
        }

        readonly string loginDatabase;

        public Engine(Catalog catalog, string login, string database, int spid = 51)
        {
            this.catalog = catalog; Login = login; Spid = spid; loginDatabase = database;
            Switch(database);
        }

        /// <summary>sp_reset_connection: the session as it was after login (keepTransaction: RESETCONNECTIONSKIPTRAN, a pooled
        /// connection handed out again inside the transaction it is enlisted in keeps that transaction).</summary>
        public void Reset(bool keepTransaction = false)
        {
            fmtOnly = false; bulkTable = null; NoCount = false;
            if (tran != null && keepTransaction) return; // the transaction's work is on this database's connection
            if (tran != null) { try { tran.Rollback(); } catch (SqliteException) { } tran.Dispose(); tran = null; }
            foreach (var o in others.Values) o.Dispose();
            others.Clear();
            Switch(catalog.DatabaseExists(loginDatabase) ? loginDatabase : "master");
        }

        public bool IsDatabase(string db) => catalog.DatabaseExists(db);

        /// <summary>Whether this database has a schema of that name made by CREATE SCHEMA (its tables are kept as "schema.table").</summary>
        public bool IsSchema(string name) =>
            Convert.ToInt64(Catalog.Scalar(conn, "SELECT count(*) FROM sqlite_master WHERE name='tsql_principals'")) > 0 &&
            Convert.ToInt64(Catalog.Scalar(conn, "SELECT count(*) FROM tsql_principals WHERE name=@n AND type='SCHEMA'", ("@n", name))) > 0;

        /// <summary>SCHEMA_ID: the fixed schemas, then those made by CREATE SCHEMA; null for an unknown name.</summary>
        public long? SchemaId(string name)
        {
            int fixedId = Array.FindIndex(new[] { "dbo", "guest", "INFORMATION_SCHEMA", "sys" }, n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (fixedId >= 0) return fixedId + 1;
            return IsSchema(name) ? Convert.ToInt64(Catalog.Scalar(conn, "SELECT 4 + rowid FROM tsql_principals WHERE name=@n AND type='SCHEMA'", ("@n", name))) : (long?)null;
        }

        /// <summary>The base type of a user type of this database (CREATE TYPE ... FROM), or null.</summary>
        public string UserType(string name) => Catalog.Scalar(conn, "SELECT base FROM tsql_types WHERE name=@n", ("@n", name)) as string;
        public bool IsCurrent(string db) => db.Equals(Database, StringComparison.OrdinalIgnoreCase);

        /// <summary>A table or view of another database: its attached schema, or the view's query inlined.</summary>
        public List<Tok> Foreign(string db, Tok obj)
        {
            if (db.Equals("tempdb", StringComparison.OrdinalIgnoreCase)) return new List<Tok> { obj };
            var other = Other(db);
            string view = Catalog.Scalar(other.conn, "SELECT body FROM tsql_modules WHERE name=@n AND type='V'", ("@n", obj.Text)) as string;
            if (view != null)
            {
                var q = new List<Tok> { Tok.P("(") };
                q.AddRange(TSql.Translate(TSql.Tokenize(view), this));
                q.Add(Tok.P(")"));
                return q;
            }
            if (!attached.Contains(db))
            {
                Catalog.Exec(conn, "ATTACH DATABASE @f AS " + Quote(db), ("@f", catalog.FileOf(db)));
                attached.Add(db);
            }
            return new List<Tok> { Tok.I(db), Tok.P("."), obj };
        }

        /// <summary>A scalar function of another database, run there.</summary>
        public object CallForeign(string db, string fn, object[] args)
        {
            var other = Other(db);
            var ps = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var call = new StringBuilder("SELECT " + Quote(fn) + "(");
            for (int i = 0; i < args.Length; i++) { if (i > 0) call.Append(", "); call.Append("@x" + i); ps["@x" + i] = args[i] ?? DBNull.Value; }
            call.Append(")");
            var v = other.RunSql(call.ToString(), ps).Rows[0][0];
            return v is DBNull ? null : v;
        }

        static string Quote(string n) => "\"" + n.Replace("\"", "\"\"") + "\"";

        /// <summary>This session's engine on another database (procedures run in their own database).</summary>
        Engine Other(string db)
        {
            if (IsCurrent(db)) return this;
            if (!others.TryGetValue(db, out var e))
            {
                if (!catalog.DatabaseExists(db)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
                others[db] = e = new Engine(catalog, Login, db, Spid) { Log = Log };
            }
            return e;
        }

        void Switch(string db)
        {
            conn?.Dispose();
            attached.Clear();
            Database = catalog.DatabaseName(db) ?? db;
            catalog.SessionDatabase(Spid, Database);
            conn = catalog.Open(Database);
            Functions.Register(conn, this, catalog);
            Catalogs.CreateViews(conn, this, catalog);
            // the database's own views, as temp views of this connection
            var views = new List<(string, string)>();
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT name, body FROM tsql_modules WHERE type='V' ORDER BY rowid";
                using (var r = cmd.ExecuteReader()) while (r.Read()) views.Add((r.GetString(0), r.GetString(1)));
            }
            var fns = new List<string>();
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM tsql_modules WHERE type='FN'";
                using (var r = cmd.ExecuteReader()) while (r.Read()) fns.Add(r.GetString(0));
            }
            foreach (var f in fns) RegisterFunction(f);
            foreach (var v in views)
                try { Catalog.Exec(conn, "CREATE TEMP VIEW IF NOT EXISTS " + Quote(v.Item1) + " AS " + TSql.Join(TSql.Translate(TSql.Tokenize(v.Item2), this))); }
                catch (Exception x) { if (Log) Console.Error.WriteLine("view " + v.Item1 + ": " + x.Message); }
        }

        public void Dispose()
        {
            try { tran?.Rollback(); } catch { }
            foreach (var o in others.Values) o.Dispose();
            conn?.Dispose();
        }

        public SqliteConnection Connection => conn;

        /// <summary>ALTER TABLE t ADD/DROP CONSTRAINT and ALTER COLUMN: keys become unique indexes, the rest is kept in
        /// the catalog (tsql_constraints) for INFORMATION_SCHEMA; SQLite keeps a column's declared type.</summary>
        bool AlterConstraint(List<Tok> s, Dictionary<string, object> pars, List<Result> results)
        {
            int k = 2;
            string table = s[k].Text;
            while (k + 2 < s.Count && s[k + 1].Text == ".") { k += 2; table = s[k].Text; }
            k++;
            if (k + 1 >= s.Count) return false;
            if (s[k].Up == "ALTER" && s[k + 1].Up == "COLUMN") return true;
            if (s[k].Up == "DROP" && s[k + 1].Up == "CONSTRAINT")
            {
                string name = s[s.Count - 1].Text;
                Catalog.Exec(conn, "DELETE FROM tsql_constraints WHERE name=@n", ("@n", name));
                Catalog.Exec(conn, "DROP INDEX IF EXISTS " + Quote(name));
                return true;
            }
            if (!(s[k].Up == "ADD" || s[k].Up == "WITH") ) return false;
            int c = s.FindIndex(k, t => t.Up == "CONSTRAINT");
            if (c < 0 || c + 2 >= s.Count) return false;
            string cname = s[c + 1].Text;
            string type = s[c + 2].Up;
            List<string> Cols(int open) => s.GetRange(open + 1, TSql.Close(s, open) - open - 1).Where(t => t.Kind == TokKind.Word || t.Kind == TokKind.Ident).Select(t => t.Text).Where(t => t.ToUpperInvariant() != "ASC" && t.ToUpperInvariant() != "DESC").ToList();
            if (Convert.ToInt64(Catalog.Scalar(conn, "SELECT count(*) FROM tsql_constraints WHERE name=@n", ("@n", cname))) > 0)
                throw new SqlError(2714, $"There is already an object named '{cname}' in the database.");
            // A foreign key is only recorded for INFORMATION_SCHEMA: inserts, updates and deletes
            // are not checked against the referenced table, unlike SQL Server, which enforces it.
            if (type == "FOREIGN")
            {
                var cols = Cols(s.FindIndex(c, t => t.Text == "("));
                int refAt = s.FindIndex(c, t => t.Up == "REFERENCES");
                string refTable = s[refAt + 1].Text;
                int ro = refAt + 2;
                while (ro + 1 < s.Count && s[ro].Text == ".") { refTable = s[ro + 1].Text; ro += 2; }
                var refCols = ro < s.Count && s[ro].Text == "(" ? Cols(ro) : new List<string>();
                for (int i = 0; i < cols.Count; i++)
                    Catalog.Exec(conn, "INSERT INTO tsql_constraints VALUES (@n, @t, 'FOREIGN KEY', @c, @o, @rt, @rc)", ("@n", cname), ("@t", table), ("@c", cols[i]), ("@o", i + 1), ("@rt", refTable), ("@rc", i < refCols.Count ? refCols[i] : null));
                return true;
            }
            if (type == "PRIMARY" || type == "UNIQUE")
            {
                var cols = Cols(s.FindIndex(c, t => t.Text == "("));
                try { Catalog.Exec(conn, $"CREATE UNIQUE INDEX {Quote(cname)} ON {Quote(table)} ({string.Join(", ", cols.Select(Quote))})"); }
                catch (SqliteException e) { throw Map(e); }
                for (int i = 0; i < cols.Count; i++)
                    Catalog.Exec(conn, "INSERT INTO tsql_constraints VALUES (@n, @t, @ty, @c, @o, NULL, NULL)", ("@n", cname), ("@t", table), ("@ty", type == "PRIMARY" ? "PRIMARY KEY" : "UNIQUE"), ("@c", cols[i]), ("@o", i + 1));
                return true;
            }
            // DEFAULT and CHECK constraints added by ALTER TABLE are only recorded, so an insert
            // gets no default and no check runs, unlike SQL Server, which applies both.
            if (type == "DEFAULT" || type == "CHECK")
            {
                int f = s.FindIndex(c, t => t.Up == "FOR");
                Catalog.Exec(conn, "INSERT INTO tsql_constraints VALUES (@n, @t, @ty, @c, 1, NULL, NULL)", ("@n", cname), ("@t", table), ("@ty", type), ("@c", f > 0 ? s[f + 1].Text : null));
                return true;
            }
            return false;
        }

        bool fmtOnly;
        string bulkTable;
        public bool NoCount;

        /// <summary>INSERT BULK t (...): the next bulk load message fills t.</summary>
        void InsertBulk(List<Tok> s)
        {
            int k = 2;
            string table = s[k].Text;
            while (k + 2 < s.Count && s[k + 1].Text == ".") { k += 2; table = s[k].Text; }
            if (Convert.ToInt64(Catalog.Scalar(conn, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@n COLLATE NOCASE", ("@n", table))) == 0 &&
                Convert.ToInt64(Catalog.Scalar(conn, "SELECT count(*) FROM sqlite_temp_master WHERE type='table' AND name=@n COLLATE NOCASE", ("@n", table))) == 0)
                throw new SqlError(208, $"Invalid object name '{table}'.");
            bulkTable = table;
        }

        /// <summary>The rows of a bulk load, inserted into the table INSERT BULK named.</summary>
        public long BulkInsert(List<string> cols, List<object[]> rows)
        {
            if (bulkTable == null) throw new SqlError(4801, "Insert bulk has not been initialized correctly.");
            string sql = "INSERT INTO " + Quote(bulkTable) + " (" + string.Join(", ", cols.Select(Quote)) + ") VALUES (" + string.Join(", ", cols.Select((c, i) => "@b" + i)) + ")";
            // columns the load leaves out take their sequence defaults, as in any INSERT
            var toks = TSql.Tokenize(sql);
            SequenceInsert(toks);
            sql = TSql.Join(toks);
            var own = tran == null ? conn.BeginTransaction() : null;
            try
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.Transaction = tran ?? own;
                    for (int i = 0; i < cols.Count; i++) cmd.Parameters.Add(new SqliteParameter("@b" + i, DBNull.Value));
                    foreach (var row in rows)
                    {
                        for (int i = 0; i < cols.Count; i++) cmd.Parameters[i].Value = Bind(row[i]) ?? DBNull.Value;
                        cmd.ExecuteNonQuery();
                    }
                }
                own?.Commit();
            }
            catch (SqliteException e) { own?.Rollback(); throw Map(e); }
            finally { own?.Dispose(); bulkTable = null; }
            return rows.Count;
        }

        long schemaSeen = -1;
        HashSet<string> textCols, otherCols, dateCols;

        /// <summary>Whether a column of that name is declared as a date (and no column of that name is anything else).</summary>
        public bool IsDateColumn(string name)
        {
            IsTextColumn(name);
            return dateCols.Contains(name) && !textCols.Contains(name);
        }

        /// <summary>Whether a column of that name is declared as text (and no column of that name is anything else).</summary>
        public bool IsTextColumn(string name)
        {
            long v = Convert.ToInt64(Catalog.Scalar(conn, "PRAGMA schema_version")) * 100000 + Convert.ToInt64(Catalog.Scalar(conn, "PRAGMA temp.schema_version"));
            if (v != schemaSeen || textCols == null)
            {
                textCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                otherCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                dateCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var master in new[] { "main.sqlite_master", "temp.sqlite_master" })
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $"SELECT p.name, p.type FROM {master} m, pragma_table_xinfo(m.name) p WHERE m.type = 'table'";
                        using (var r = cmd.ExecuteReader())
                            while (r.Read())
                            {
                                var t = ColType.FromDecl(r.GetString(1));
                                (t != null && (t.Kind == Kind.NVarChar || t.Kind == Kind.Char) ? textCols : otherCols).Add(r.GetString(0));
                                if (t != null && (t.Kind == Kind.DateTime || t.Kind == Kind.Date)) dateCols.Add(r.GetString(0));
                            }
                    }
                schemaSeen = v;
            }
            return textCols.Contains(name) && !otherCols.Contains(name);
        }

        public long Begin()
        {
            if (tran == null)
            {
                // No ATTACH inside a transaction: the other databases a statement may name are attached first.
                foreach (var db in catalog.DatabaseNames())
                    if (!IsCurrent(db) && !attached.Contains(db) && attached.Count < 8 && !db.Equals("master", StringComparison.OrdinalIgnoreCase) && !db.Equals("tempdb", StringComparison.OrdinalIgnoreCase))
                    {
                        // At most eight other databases are attached (master and tempdb never), in
                        // catalog order, so a transaction can name only those; SQL Server lets one
                        // transaction reach any database on the server.
                        Catalog.Exec(conn, "ATTACH DATABASE @f AS " + Quote(db), ("@f", catalog.FileOf(db)));
                        attached.Add(db);
                    }
                tran = conn.BeginTransaction(deferred: true);
                tranId = Interlocked.Increment(ref nextTran);
                depth = 0;
            }
            depth++;
            return tranId;
        }

        public long End(bool commit)
        {
            if (tran == null)
            {
                if (commit) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            }
            // As SQL Server: the COMMIT of a nested BEGIN only lowers @@TRANCOUNT (0: nothing ended); ROLLBACK ends them all.
            if (commit && --depth > 0) return 0;
            if (commit) tran.Commit(); else tran.Rollback();
            tran.Dispose(); tran = null;
            savepoints.Clear();
            return tranId;
        }

        public int TranCount => tran == null ? 0 : depth;
        int depth;

        readonly HashSet<string> savepoints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>SAVE TRANSACTION name: a save point in the open transaction.</summary>
        public void Save(string name)
        {
            if (tran == null) throw new SqlError(628, "Cannot issue SAVE TRANSACTION when there is no active transaction.");
            using (var cmd = conn.CreateCommand()) { cmd.Transaction = tran; cmd.CommandText = "SAVEPOINT " + Quote(name); cmd.ExecuteNonQuery(); }
            savepoints.Add(name);
        }

        /// <summary>ROLLBACK TRANSACTION name of a save point: undoes the work after it, the transaction stays open.</summary>
        public void RollbackTo(string name)
        {
            if (tran == null || !savepoints.Contains(name)) throw new SqlError(6401, $"Cannot roll back {name}. No transaction or savepoint of that name was found.");
            using (var cmd = conn.CreateCommand()) { cmd.Transaction = tran; cmd.CommandText = "ROLLBACK TO " + Quote(name); cmd.ExecuteNonQuery(); }
        }

        public bool IsSavepoint(string name) => savepoints.Contains(name);

        /// <summary>Runs a T-SQL batch: one result per statement (result set, row count or environment change).</summary>
        public IEnumerable<Result> Run(string sql, List<Param> ps)
        {
            if (Log) Console.Error.WriteLine("sql> " + sql.Replace("\n", " ").Replace("\r", "") + (ps.Count > 0 ? "  [" + string.Join(", ", ps.Select(p => p.Name + "=" + ResultWriter.Text(p.Value))) + "]" : ""));
            var pars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var p in ps) pars[p.Name.StartsWith("@") ? p.Name : "@" + p.Name] = p.Value;
            var results = new List<Result>();
            foreach (var stmt in TSql.Split(TSql.Tokenize(sql)))
                RunStatement(stmt, pars, results);
            return results;
        }

        void RunStatement(List<Tok> s, Dictionary<string, object> pars, List<Result> results)
        {
            if (s.Count == 0) return;
            string w0 = s[0].Up, w1 = s.Count > 1 ? s[1].Up : "", w2 = s.Count > 2 ? s[2].Up : "";
            // Control flow: IF <condition> <statement> [ELSE <statement>], BEGIN ... END blocks.
            if (w0 == "IF")
            {
                int condEnd = TSql.ConditionEnd(s, 1);
                var cond = s.GetRange(1, condEnd - 1);
                var rest = s.GetRange(condEnd, s.Count - condEnd);
                TSql.SplitElse(rest, out var thenPart, out var elsePart);
                bool ok = Convert.ToInt64(Query(TSql.Join(TSql.Translate(new List<Tok> { Tok.W("SELECT"), Tok.W("CASE"), Tok.W("WHEN") }.Concat(cond).Concat(new[] { Tok.W("THEN"), Tok.W("1"), Tok.W("ELSE"), Tok.W("0"), Tok.W("END") }).ToList(), this)), pars).Rows[0][0]) != 0;
                foreach (var sub in TSql.Split(ok ? thenPart : elsePart)) RunStatement(sub, pars, results);
                return;
            }
            if (w0 == "WHILE")
            {
                int condEnd = TSql.ConditionEnd(s, 1);
                var cond = new List<Tok> { Tok.W("SELECT"), Tok.W("CASE"), Tok.W("WHEN") };
                cond.AddRange(s.GetRange(1, condEnd - 1));
                cond.AddRange(new[] { Tok.W("THEN"), Tok.W("1"), Tok.W("ELSE"), Tok.W("0"), Tok.W("END") });
                var body = TSql.Split(s.GetRange(condEnd, s.Count - condEnd));
                for (int guard = 0; Convert.ToInt64(Query(TSql.Join(TSql.Translate(new List<Tok>(cond), this)), pars).Rows[0][0]) != 0; guard++)
                {
                    // This cap of ten million iterations raising error 50000 has no counterpart in
                    // SQL Server, where a WHILE runs until its condition is false or a BREAK ends
                    // it.
                    if (guard > 10000000) throw new SqlError(50000, "WHILE loop runs away.");
                    try { foreach (var sub in body) RunStatement(sub, pars, results); }
                    catch (BreakSignal b) { if (b.Continue) continue; break; }
                }
                return;
            }
            if (w0 == "BREAK") throw new BreakSignal();
            if (w0 == "CONTINUE") throw new BreakSignal { Continue = true };
            if (w0 == "DECLARE" && s.Count > 2 && s[2].Up == "CURSOR" || w0 == "DECLARE" && s.Count > 3 && s[2].Up == "INSENSITIVE")
            {
                int f = s.FindIndex(t => t.Up == "FOR");
                cursors[s[1].Text] = new Cursor { Query = s.GetRange(f + 1, s.Count - f - 1) };
                return;
            }
            if (w0 == "OPEN" && cursors.TryGetValue(s[s.Count - 1].Text, out var oc))
            {
                oc.Rows = RunSql(TSql.Join(TSql.Translate(oc.Query, this)), pars).Rows;
                oc.Position = -1;
                return;
            }
            if (w0 == "FETCH")
            {
                int from = s.FindIndex(t => t.Up == "FROM");
                int into = s.FindIndex(t => t.Up == "INTO");
                string name = from >= 0 ? s[from + 1].Text : s[into - 1].Text;
                if (!cursors.TryGetValue(name, out var fc) || fc.Rows == null) throw new SqlError(16916, $"A cursor with the name '{name}' does not exist.");
                string dir = s[1].Up;
                // Only FIRST, LAST and PRIOR are told apart; NEXT, ABSOLUTE n and RELATIVE n all
                // move one row forward, while SQL Server moves ABSOLUTE and RELATIVE by n rows.
                fc.Position = dir == "FIRST" ? 0 : dir == "LAST" ? fc.Rows.Count - 1 : dir == "PRIOR" ? fc.Position - 1 : fc.Position + 1;
                bool ok = fc.Position >= 0 && fc.Position < fc.Rows.Count;
                FetchStatus = ok ? 0 : -1;
                if (ok && into > 0)
                {
                    var targets = s.Skip(into + 1).Where(t => t.Kind == TokKind.Var).ToList();
                    for (int k = 0; k < targets.Count && k < fc.Rows[fc.Position].Length; k++) pars[targets[k].Text] = fc.Rows[fc.Position][k] ?? DBNull.Value;
                }
                return;
            }
            if (w0 == "CLOSE" && cursors.TryGetValue(s[s.Count - 1].Text, out var cc)) { cc.Rows = null; return; }
            if (w0 == "DEALLOCATE") { cursors.Remove(s[s.Count - 1].Text); return; }
            if (w0 == "BEGIN" && w1 == "TRY")
            {
                // BEGIN TRY ... END TRY BEGIN CATCH ... END CATCH
                int endTry = -1, depth = 0;
                for (int k = 0; k < s.Count; k++)
                {
                    if (s[k].Up == "BEGIN" && !(k + 1 < s.Count && (s[k + 1].Up == "TRAN" || s[k + 1].Up == "TRANSACTION")) || s[k].Up == "CASE") depth++;
                    else if (s[k].Up == "END" && --depth == 0) { endTry = k; break; }
                }
                var body = s.GetRange(2, Math.Max(0, endTry - 2));
                var handler = endTry + 4 < s.Count ? s.GetRange(endTry + 4, s.Count - endTry - 4) : new List<Tok>();
                if (handler.Count >= 2 && handler[handler.Count - 1].Up == "CATCH") handler.RemoveRange(handler.Count - 2, 2);
                try { foreach (var sub in TSql.Split(body)) RunStatement(sub, pars, results); }
                catch (SqlError x)
                {
                    LastError = x;
                    foreach (var sub in TSql.Split(handler)) RunStatement(sub, pars, results);
                }
                return;
            }
            if (w0 == "BEGIN" && w1 != "TRAN" && w1 != "TRANSACTION" && w1 != "TRY" && w1 != "CATCH")
            {
                var inner = s.GetRange(1, s.Count - 1);
                if (inner.Count > 0 && inner[inner.Count - 1].Up == "END") inner.RemoveAt(inner.Count - 1);
                foreach (var sub in TSql.Split(inner)) RunStatement(sub, pars, results);
                return;
            }
            if ((w0 == "BEGIN" && (w1 == "TRAN" || w1 == "TRANSACTION")))
            {
                bool fresh = tran == null;
                long id = Begin();
                if (fresh) results.Add(new Result { TranBegin = id });
                return;
            }
            if (w0 == "SAVE" && s.Count > 2) { Save(s[2].Text); return; }
            if (w0 == "ROLLBACK" && s.Count > 2 && (w1 == "TRAN" || w1 == "TRANSACTION") && savepoints.Contains(s[2].Text)) { RollbackTo(s[2].Text); return; }
            if (w0 == "COMMIT" || w0 == "ROLLBACK")
            {
                bool commit = w0 == "COMMIT";
                long id = End(commit);
                if (id != 0) results.Add(new Result { TranEnd = id, Committed = commit });
                return;
            }
            if (w0 == "SET")
            {
                if (s.Count > 1 && s[1].Kind == TokKind.Var && !s[1].Text.StartsWith("@@"))
                {
                    // SET @v = expression
                    var expr = s.GetRange(3, s.Count - 3);
                    object v = Query(TSql.Join(TSql.Translate(new List<Tok> { Tok.W("SELECT") }.Concat(expr).ToList(), this)), pars).Rows[0][0];
                    pars[s[1].Text] = v;
                    return;
                }
                // Only FMTONLY and NOCOUNT are kept; XACT_ABORT, DATEFORMAT, LOCK_TIMEOUT and the
                // isolation level are accepted with no effect, whereas SQL Server changes error
                // handling, date parsing, lock waits and locking with them.
                if (w1 == "FMTONLY") fmtOnly = w2 == "ON";
                if (w1 == "NOCOUNT") NoCount = w2 == "ON";
                return; // session options: NOCOUNT, ANSI_*, XACT_ABORT, DATEFORMAT, LOCK_TIMEOUT, TRANSACTION ISOLATION LEVEL
            }
            if (w0 == "DECLARE" && !(s.Count > 2 && (s[2].Up == "TABLE" || s[2].Up == "CURSOR" || s[2].Up == "INSENSITIVE" || s[2].Up == "SCROLL")))
            {
                // DECLARE @a type [= value] [, @b type [= value]]
                foreach (var part in TSql.SplitTop(s.GetRange(1, s.Count - 1), ","))
                {
                    if (part.Count == 0 || part[0].Kind != TokKind.Var) continue;
                    Declared(part);
                    int eq = part.FindIndex(t => t.Text == "=");
                    object v = DBNull.Value;
                    if (eq > 0) v = Query(TSql.Join(TSql.Translate(new List<Tok> { Tok.W("SELECT") }.Concat(part.GetRange(eq + 1, part.Count - eq - 1)).ToList(), this)), pars).Rows[0][0];
                    pars[part[0].Text] = v;
                }
                return;
            }
            // PRINT sends nothing to the client here; SQL Server returns its text as an
            // informational message.
            if (w0 == "PRINT") return;
            if (w0 == "KILL")
            {
                // KILL spid: the session must exist; its connection is left to end by itself (SQLite needs no lock release)
                int spid = Convert.ToInt32(Literal(s[1], pars));
                if (spid == Spid) throw new SqlError(6104, "Cannot use KILL to kill your own process.");
                if (!catalog.SessionExists(spid)) throw new SqlError(6106, $"Process ID {spid} is not an active process ID.");
                return;
            }
            if (w0 == "RETURN")
            {
                object value = null;
                if (s.Count > 1) value = Query(TSql.Join(TSql.Translate(new List<Tok> { Tok.W("SELECT") }.Concat(s.Skip(1)).ToList(), this)), pars).Rows[0][0];
                throw new ReturnSignal { Value = value };
            }
            if (w0 == "CREATE" && w1 == "OR" && w2 == "ALTER") { s = new List<Tok>(s); s.RemoveRange(1, 2); w1 = s[1].Up; w2 = s.Count > 2 ? s[2].Up : ""; Module(s, true, results); return; }
            if ((w0 == "CREATE" || w0 == "ALTER") && (w1 == "VIEW" || w1 == "PROCEDURE" || w1 == "PROC" || w1 == "FUNCTION")) { Module(s, w0 == "ALTER", results); return; }
            if (w0 == "DROP" && (w1 == "VIEW" || w1 == "PROCEDURE" || w1 == "PROC" || w1 == "FUNCTION"))
            {
                string name = s[s.Count - 1].Text;
                int n = Convert.ToInt32(Catalog.Scalar(conn, "SELECT count(*) FROM tsql_modules WHERE name=@n", ("@n", name)));
                if (n == 0 && w1 == "VIEW" && !(w2 == "IF")) { results.Add(RunSql(TSql.Join(TSql.Translate(s, this)), pars)); return; }
                if (n == 0 && w2 != "IF") throw new SqlError(3701, $"Cannot drop the {w1.ToLowerInvariant()} '{name}', because it does not exist or you do not have permission.", 11);
                Catalog.Exec(conn, "DELETE FROM tsql_modules WHERE name=@n", ("@n", name));
                if (w1 == "VIEW") Catalog.Exec(conn, "DROP VIEW IF EXISTS temp." + Quote(name));
                return;
            }
            if (w0 == "CREATE" && w1 == "TYPE")
            {
                // CREATE TYPE [dbo].x FROM base [NULL | NOT NULL]
                int k = 2;
                string name = s[k].Text;
                while (k + 2 < s.Count && s[k + 1].Text == ".") { k += 2; name = s[k].Text; }
                int from = s.FindIndex(t => t.Up == "FROM");
                if (from < 0) throw new SqlError(102, "Incorrect syntax near 'TYPE': only alias types (FROM base type) are supported.", 15);
                int end = s.FindIndex(from, t => t.Up == "NULL" || t.Up == "NOT");
                string baseType = string.Concat(s.GetRange(from + 1, (end < 0 ? s.Count : end) - from - 1).Select(t => t.Text));
                if (UserType(name) != null) throw new SqlError(219, $"The type '{name}' already exists, or you do not have permission to create it.");
                Catalog.Exec(conn, "INSERT INTO tsql_types VALUES (@n, @b, @u)", ("@n", name), ("@b", baseType), ("@u", s.Any(t => t.Up == "NOT") ? 0 : 1));
                return;
            }
            // Dropping a type that does not exist does nothing here, where SQL Server raises error
            // 218.
            if (w0 == "DROP" && w1 == "TYPE") { Catalog.Exec(conn, "DELETE FROM tsql_types WHERE name=@n", ("@n", s[s.Count - 1].Text)); return; }
            if (w0 == "CREATE" && w1 == "SEQUENCE")
            {
                string name = s[2].Text;
                int st = s.FindIndex(t => t.Up == "START"), inc = s.FindIndex(t => t.Up == "INCREMENT");
                // START WITH defaults to 1 here, whereas SQL Server starts an ascending sequence
                // at the lowest value of its type; MINVALUE, MAXVALUE, CYCLE, CACHE and AS type
                // are not read.
                long start = st > 0 ? long.Parse(s[st + 2].Text) : 1, by = inc > 0 ? long.Parse(s[inc + 2].Text) : 1;
                if (Convert.ToInt32(Catalog.Scalar(conn, "SELECT count(*) FROM tsql_sequences WHERE name=@n", ("@n", name))) > 0)
                    throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
                Catalog.Exec(conn, "INSERT INTO tsql_sequences VALUES (@n, @v, @i)", ("@n", name), ("@v", start), ("@i", by));
                return;
            }
            if (w0 == "DROP" && w1 == "SEQUENCE")
            {
                string name = s[s.Count - 1].Text;
                if (w2 != "IF" && Convert.ToInt32(Catalog.Scalar(conn, "SELECT count(*) FROM tsql_sequences WHERE name=@n", ("@n", name))) == 0)
                    throw new SqlError(3701, $"Cannot drop the sequence '{name}', because it does not exist or you do not have permission.", 11);
                Catalog.Exec(conn, "DELETE FROM tsql_sequences WHERE name=@n", ("@n", name));
                return;
            }
            if (w0 == "DECLARE" && s.Count > 2 && s[1].Kind == TokKind.Var && s[2].Up == "TABLE")
            {
                // The table variable becomes a temp table named "#@name" on this connection, so
                // unlike a SQL Server table variable its rows are undone by ROLLBACK and it
                // outlives the batch until the same name is declared again or the connection
                // changes.
                var def = new List<Tok> { Tok.W("CREATE"), Tok.W("TABLE"), Tok.I("#" + s[1].Text) };
                def.AddRange(s.GetRange(3, s.Count - 3));
                Catalog.Exec(conn, "DROP TABLE IF EXISTS temp." + Quote("#" + s[1].Text));
                RunSql(TSql.Join(TSql.Translate(def, this)), pars);
                return;
            }
            if (w0 == "INSERT")
            {
                int ex = TSql.FindTop(s, 1, "EXEC");
                if (ex < 0) ex = TSql.FindTop(s, 1, "EXECUTE");
                if (ex > 0)
                {
                    var sub = new List<Result>();
                    Exec(s.GetRange(ex, s.Count - ex), pars, sub);
                    var rows = sub.LastOrDefault(x => x.Rows != null);
                    var head = s.GetRange(0, ex);
                    if (rows != null)
                        foreach (var row in rows.Rows)
                        {
                            var q = new List<Tok>(head) { Tok.W("VALUES"), Tok.P("(") };
                            var rp = new Dictionary<string, object>(pars, StringComparer.OrdinalIgnoreCase);
                            for (int i = 0; i < row.Length; i++) { if (i > 0) q.Add(Tok.P(",")); q.Add(new Tok { Kind = TokKind.Var, Text = "@__v" + i }); rp["@__v" + i] = row[i]; }
                            q.Add(Tok.P(")"));
                            RunSql(TSql.Join(TSql.Translate(q, this)), rp);
                        }
                    results.Add(new Result { RowCount = rows?.Rows.Count ?? 0 });
                    return;
                }
            }
            if (w0 == "USE")
            {
                string db = s[1].Text;
                if (!catalog.DatabaseExists(db)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
                // USE rolls back an open transaction here, while SQL Server keeps the transaction
                // open across a change of database.
                if (tran != null) End(false);
                string old = Database;
                Switch(db);
                results.Add(new Result { EnvDatabase = Database, OldDatabase = old });
                return;
            }
            if (Bookkeeping(s, w0, w1, w2, pars, results)) return;
            if (w0 == "INSERT" && w1 == "BULK") { InsertBulk(s); return; }
            if (w0 == "ALTER" && w1 == "TABLE" && AlterConstraint(s, pars, results)) return;
            if (w0 == "EXEC" || w0 == "EXECUTE") { Exec(s, pars, results); return; }
            // a procedure named alone at the start of a batch
            if (s[0].Kind == TokKind.Word && (w0.StartsWith("SP_") || (s.Count > 1 && s[1].Kind == TokKind.Var)) && w0 != "SELECT" && w0 != "SET")
            { Exec(new List<Tok> { Tok.W("EXEC") }.Concat(s).ToList(), pars, results); return; }
            // SELECT @v = expression [FROM ...]: assigns the variables, returns no rows.
            bool top1 = false;
            if (w0 == "SELECT" && s.Count > 5 && s[1].Up == "TOP" && s[3].Kind == TokKind.Var && s[4].Text == "=")
            { s = new List<Tok>(s); s.RemoveRange(1, 2); top1 = true; }
            if (w0 == "SELECT" && s.Count > 2 && s[1].Kind == TokKind.Var && !s[1].Text.StartsWith("@@") && s[2].Text == "=")
            {
                var assigns = new List<string>();
                var cols = new List<Tok>();
                int from = TSql.FindTop(s, 1, "FROM");
                var list = TSql.SplitTop(s.GetRange(1, (from < 0 ? s.Count : from) - 1), ",");
                foreach (var item in list)
                {
                    assigns.Add(item[0].Text);
                    if (cols.Count > 0) cols.Add(Tok.P(","));
                    cols.AddRange(item.GetRange(2, item.Count - 2));
                }
                var q = new List<Tok> { Tok.W("SELECT") };
                q.AddRange(cols);
                if (from >= 0) q.AddRange(s.GetRange(from, s.Count - from));
                var res = Query(TSql.Join(TSql.Translate(q, this)), pars);
                if (res.Rows.Count > 0)
                    for (int i = 0; i < assigns.Count; i++) pars[assigns[i]] = res.Rows[top1 ? 0 : res.Rows.Count - 1][i];
                return;
            }
            int intoAt = w0 == "SELECT" ? TSql.FindTop(s, 1, "INTO") : -1;
            if (intoAt > 0) { SelectInto(s, intoAt, pars, results); return; }
            TSql.SeqDefault = null;
            var translated = TSql.Translate(s, this);
            if (w0 == "INSERT") SequenceInsert(translated);
            string text = TSql.Join(translated);
            var sd = TSql.SeqDefault;
            results.Add(RunSql(text, pars));
            if (sd != null && w0 == "CREATE")
            {
                string table = translated[translated[1].Up == "TEMP" ? 3 : 2].Text;
                Catalog.Exec(conn, "INSERT OR REPLACE INTO tsql_seqdefaults VALUES (@t, @c, @s)", ("@t", table), ("@c", sd.Value.column), ("@s", sd.Value.sequence));
            }
        }

        /// <summary>SELECT ... INTO t FROM ...: as SQL Server, t is made with the declared types of the columns the query
        /// gives (a text or uniqueidentifier column compares without case, as every such column here), then filled.</summary>
        void SelectInto(List<Tok> s, int into, Dictionary<string, object> pars, List<Result> results)
        {
            int end = into + 2;
            while (end + 1 < s.Count && s[end].Text == "." && s[end].Kind == TokKind.Punct) end += s[end + 1].Text == "." ? 1 : 2;
            var parts = s.GetRange(into + 1, end - into - 1).Where(t => t != null && t.Text != ".").ToList();
            var query = new List<Tok>(s);
            query.RemoveRange(into, end - into);
            string select = TSql.Join(TSql.Translate(query, this));
            Tok table = parts[parts.Count - 1];
            List<Tok> name;
            if (parts.Count >= 3 && !IsCurrent(parts[parts.Count - 3].Text) && IsDatabase(parts[parts.Count - 3].Text)) name = Foreign(parts[parts.Count - 3].Text, table);
            else if (parts.Count >= 2 && !parts[parts.Count - 2].Text.Equals("dbo", StringComparison.OrdinalIgnoreCase) && IsSchema(parts[parts.Count - 2].Text)) name = new List<Tok> { Tok.I(parts[parts.Count - 2].Text + "." + table.Text) };
            else name = new List<Tok> { table };
            var defs = new List<string>();
            if (SQLitePCL.raw.sqlite3_prepare_v2(conn.Handle, select, out var stmt) != 0) throw new SqliteException(SQLitePCL.raw.sqlite3_errmsg(conn.Handle).utf8_to_string(), 1);
            using (stmt)
                for (int i = 0; i < SQLitePCL.raw.sqlite3_column_count(stmt); i++)
                {
                    string decl = SQLitePCL.raw.sqlite3_column_decltype(stmt, i).utf8_to_string() ?? "";
                    string up = decl.ToUpperInvariant();
                    defs.Add(Quote(SQLitePCL.raw.sqlite3_column_name(stmt, i).utf8_to_string()) + " " + decl +
                             (up.Contains("CHAR") || up.Contains("TEXT") || up.Contains("UNIQUEIDENTIFIER") ? " COLLATE NOCASE" : ""));
                }
            RunSql((table.Text.StartsWith("#") ? "CREATE TEMP TABLE " : "CREATE TABLE ") + TSql.Join(name) + " (" + string.Join(", ", defs) + ")", pars);
            results.Add(RunSql("INSERT INTO " + TSql.Join(name) + " " + select, pars));
        }

        /// <summary>INSERT into a table whose column takes its default from a sequence: the column gets the next value.</summary>
        void SequenceInsert(List<Tok> r)
        {
            if (r.Count < 3 || r[1].Up != "INTO") return;
            string table = r[2].Text;
            if (r.Count > 3 && r[3].Text == ".") return;
            var defs = new List<(string, string)>();
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT col, seq FROM tsql_seqdefaults WHERE tbl=@t";
                cmd.Parameters.AddWithValue("@t", table);
                using (var rd = cmd.ExecuteReader()) while (rd.Read()) defs.Add((rd.GetString(0), rd.GetString(1)));
            }
            if (defs.Count == 0) return;
            foreach (var (col, seq) in defs)
            {
                var val = new List<Tok> { Tok.W("tsql_nextval"), Tok.P("("), Tok.S(seq), Tok.P(")") };
                if (r.Count > 4 && r[3].Up == "DEFAULT" && r[4].Up == "VALUES")
                {
                    r.RemoveRange(3, 2);
                    var ins = new List<Tok> { Tok.P("("), Tok.I(col), Tok.P(")"), Tok.W("VALUES"), Tok.P("(") };
                    ins.AddRange(val); ins.Add(Tok.P(")"));
                    r.InsertRange(3, ins);
                    continue;
                }
                if (r.Count <= 3 || r[3].Text != "(") return;
                int close = TSql.Close(r, 3);
                if (r.GetRange(4, close - 4).Any(t => t.Text.Equals(col, StringComparison.OrdinalIgnoreCase))) continue;
                r.Insert(close, Tok.P(",")); r.Insert(close + 1, Tok.I(col));
                int at = close + 3;
                if (at < r.Count && r[at].Up == "VALUES")
                {
                    // each row of VALUES (...), (...)
                    for (int k = at + 1; k < r.Count; k++)
                    {
                        if (r[k].Text != "(") { if (r[k].Text == ",") continue; break; }
                        int c = TSql.Close(r, k);
                        var v = new List<Tok> { Tok.P(",") }; v.AddRange(val);
                        r.InsertRange(c, v);
                        k = c + v.Count;
                    }
                }
                else if (at < r.Count && r[at].Up == "SELECT")
                {
                    int from = TSql.FindTop(r, at + 1, "FROM");
                    var v = new List<Tok> { Tok.P(",") }; v.AddRange(val);
                    r.InsertRange(from < 0 ? r.Count : from, v);
                }
            }
        }

        /// <summary>CREATE VIEW / PROCEDURE / FUNCTION: kept as T-SQL in tsql_modules; views also as temp views.</summary>
        void Module(List<Tok> s, bool replace, List<Result> results)
        {
            string kind = s[1].Up == "VIEW" ? "V" : s[1].Up == "FUNCTION" ? "FN" : "P";
            int nameAt = 2;
            string name = s[nameAt].Text;
            int k = nameAt + 1;
            while (k + 1 < s.Count && s[k].Text == ".") { name = s[k + 1].Text; k += 2; }
            int asAt = TSql.FindTop(s, k, "AS");
            if (kind == "FN") asAt = s.FindIndex(k, t => t.Up == "AS" && s.IndexOf(t) > s.FindIndex(k, x => x.Up == "RETURNS"));
            string parms = TSql.Join(s.GetRange(k, Math.Max(0, asAt - k)));
            string body = TSql.Join(s.GetRange(asAt + 1, s.Count - asAt - 1));
            bool exists = Convert.ToInt32(Catalog.Scalar(conn, "SELECT count(*) FROM tsql_modules WHERE name=@n", ("@n", name))) > 0;
            if (exists && !replace) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
            if (kind == "V")
            {
                Catalog.Exec(conn, "DROP VIEW IF EXISTS temp." + Quote(name));
                try { Catalog.Exec(conn, "CREATE TEMP VIEW " + Quote(name) + " AS " + TSql.Join(TSql.Translate(TSql.Tokenize(body), this))); }
                catch (SqliteException e) { throw Map(e); }
            }
            Catalog.Exec(conn, "INSERT OR REPLACE INTO tsql_modules VALUES (@n, @t, @p, @b)", ("@n", name), ("@t", kind), ("@p", parms), ("@b", body));
            if (kind == "FN") RegisterFunction(name);
        }

        /// <summary>A scalar function of the database: its body runs with the arguments, RETURN gives the value.</summary>
        void RegisterFunction(string name)
        {
            conn.CreateFunction(name, (object[] args) =>
            {
                string parms = null, body = null;
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT params, body FROM tsql_modules WHERE name=@n AND type='FN'";
                    cmd.Parameters.AddWithValue("@n", name);
                    using (var r = cmd.ExecuteReader()) if (r.Read()) { parms = r.GetString(0); body = r.GetString(1); }
                }
                var ptoks = TSql.Tokenize(parms);
                int ret = ptoks.FindIndex(t => t.Up == "RETURNS");
                if (ret >= 0) ptoks = ptoks.GetRange(0, ret);
                if (ptoks.Count > 1 && ptoks[0].Text == "(" && ptoks[ptoks.Count - 1].Text == ")") ptoks = ptoks.GetRange(1, ptoks.Count - 2);
                var declared = TSql.SplitTop(ptoks, ",").Where(p => p.Count > 0 && p[0].Kind == TokKind.Var).ToList();
                var local = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < declared.Count; i++)
                {
                    Declared(declared[i]);
                    int eq = declared[i].FindIndex(t => t.Text == "=");
                    local[declared[i][0].Text] = i < args.Length && args[i] != null ? args[i] : eq > 0 ? Literal(declared[i][eq + 1], local) : DBNull.Value;
                }
                var sink = new List<Result>();
                try { foreach (var st in TSql.Split(TSql.Tokenize(body))) RunStatement(st, local, sink); }
                catch (ReturnSignal r) { return r.Value is DBNull ? null : r.Value; }
                return null;
            }, false);
        }

        /// <summary>Runs a stored procedure of this database with the given arguments.</summary>
        void RunProcedure(string name, List<List<Tok>> args, Dictionary<string, object> callerPars, List<Result> results)
        {
            string parms = null, body = null;
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT params, body FROM tsql_modules WHERE name=@n AND type='P'";
                cmd.Parameters.AddWithValue("@n", name);
                using (var r = cmd.ExecuteReader()) if (r.Read()) { parms = r.GetString(0); body = r.GetString(1); }
            }
            if (body == null) throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
            var declared = TSql.SplitTop(TSql.Tokenize(parms), ",").Where(p => p.Count > 0 && p[0].Kind == TokKind.Var).ToList();
            var local = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var d in declared)
            {
                Declared(d);
                int eq = d.FindIndex(t => t.Text == "=");
                local[d[0].Text] = eq > 0 ? Literal(d[eq + 1], callerPars) : DBNull.Value;
            }
            for (int i = 0; i < args.Count; i++)
            {
                var a = args[i];
                if (a.Count == 0) continue;
                if (a.Count >= 3 && a[0].Kind == TokKind.Var && a[1].Text == "=") local[a[0].Text] = Literal(a[2], callerPars);
                else if (i < declared.Count) local[declared[i][0].Text] = Literal(a[0], callerPars);
            }
            bool noCount = NoCount;
            try { foreach (var st in TSql.Split(TSql.Tokenize(body))) RunStatement(st, local, results); }
            catch (ReturnSignal) { }
            finally { NoCount = noCount; }
            // an OUTPUT argument (@p = @v OUTPUT, or @v OUTPUT in its place) gets the parameter's last value
            for (int i = 0; i < args.Count; i++)
            {
                var a = args[i];
                if (a.Count < 2 || (a[a.Count - 1].Up != "OUTPUT" && a[a.Count - 1].Up != "OUT")) continue;
                bool named = a.Count >= 4 && a[0].Kind == TokKind.Var && a[1].Text == "=";
                var target = a[named ? 2 : 0];
                string param = named ? a[0].Text : i < declared.Count ? declared[i][0].Text : null;
                if (param != null && target.Kind == TokKind.Var && local.TryGetValue(param, out var v)) callerPars[target.Text] = v;
            }
        }

        static object Literal(Tok t, Dictionary<string, object> pars)
        {
            if (t.Kind == TokKind.Var) return pars.TryGetValue(t.Text, out var v) ? v : DBNull.Value;
            if (t.Kind == TokKind.Num) return t.Text.Contains(".") ? (object)double.Parse(t.Text, CultureInfo.InvariantCulture) : long.Parse(t.Text);
            if (t.Up == "NULL") return DBNull.Value;
            return t.Text;
        }

        /// <summary>CREATE/DROP DATABASE, logins, roles, users and grants: server catalog bookkeeping.</summary>
        bool Bookkeeping(List<Tok> s, string w0, string w1, string w2, Dictionary<string, object> pars, List<Result> results)
        {
            if (w0 == "CREATE" && w1 == "DATABASE") { catalog.CreateDatabase(s[2].Text, Login); results.Add(new Result { RowCount = -1 }); return true; }
            if (w0 == "DROP" && w1 == "DATABASE")
            {
                int i = 2;
                if (w2 == "IF") i = 4;
                if (w2 == "IF" && !catalog.DatabaseExists(s[i].Text)) return true;
                // Dropping the session's own current database moves it to master first and then
                // succeeds, whereas SQL Server refuses with error 3702 because the database is in
                // use.
                if (Database.Equals(s[i].Text, StringComparison.OrdinalIgnoreCase)) Switch("master");
                catalog.DropDatabase(s[i].Text);
                return true;
            }
            if (w0 == "ALTER" && w1 == "DATABASE")
            {
                // MODIFY NAME = new renames; SET options (SINGLE_USER, MULTI_USER, RECOVERY ...) change nothing here
                int modify = s.FindIndex(t => t.Up == "MODIFY");
                if (modify > 0 && modify + 3 < s.Count && s[modify + 1].Up == "NAME")
                {
                    if (Database.Equals(s[2].Text, StringComparison.OrdinalIgnoreCase)) Switch("master");
                    catalog.RenameDatabase(s[2].Text, Convert.ToString(Literal(s[modify + 3], pars)));
                }
                return true;
            }
            if (w0 == "BACKUP" && w1 == "DATABASE")
            {
                // BACKUP DATABASE db TO DISK = 'file' [WITH ...]: the backup set is a copy of the database's file
                string db = s[2].Text;
                int disk = s.FindIndex(t => t.Up == "DISK");
                if (!catalog.DatabaseExists(db)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
                // WITH options such as INIT, COMPRESSION or COPY_ONLY are not read here, unlike in
                // SQL Server.
                catalog.Backup(db, Convert.ToString(Literal(s[s[disk + 1].Text == "=" ? disk + 2 : disk + 1], pars)));
                return true;
            }
            if (w0 == "RESTORE")
            {
                int disk = s.FindIndex(t => t.Up == "DISK");
                string file = Convert.ToString(Literal(s[s[disk + 1].Text == "=" ? disk + 2 : disk + 1], pars));
                string source = catalog.BackupSetDatabase(file);
                // FILELISTONLY gives six columns and a log row with a fixed size of 0, where SQL
                // Server returns many more columns and the real files and sizes recorded in the
                // backup set.
                if (w1 == "FILELISTONLY")
                {
                    // the data and log files of the database the set was taken from
                    var res = new Result { Columns = new List<string> { "LogicalName", "PhysicalName", "Type", "FileGroupName", "Size", "FileId" },
                        Types = new List<ColType> { new ColType { Kind = Kind.NVarChar, Length = 128 }, new ColType { Kind = Kind.NVarChar, Length = 260 }, new ColType { Kind = Kind.NVarChar, Length = 1 },
                            new ColType { Kind = Kind.NVarChar, Length = 128 }, new ColType { Kind = Kind.BigInt }, new ColType { Kind = Kind.BigInt } },
                        Rows = new List<object[]> { new object[] { source, catalog.FileOf(source), "D", "PRIMARY", new FileInfo(file).Length, 1L }, new object[] { source + "_log", catalog.FileOf(source) + "-journal", "L", DBNull.Value, 0L, 2L } } };
                    results.Add(res);
                    return true;
                }
                // RESTORE DATABASE db FROM DISK = 'file' [WITH MOVE ..., REPLACE]: the set's copy becomes the database
                string db = s[2].Text;
                if (catalog.DatabaseExists(db) && !s.Any(t => t.Up == "REPLACE") && !db.Equals(source, StringComparison.OrdinalIgnoreCase))
                    throw new SqlError(3154, $"The backup set holds a backup of a database other than the existing '{db}' database.", 16);
                // Restoring over the session's current database moves it to master first, while
                // SQL Server fails with error 3101 when the database is in use, by the restoring
                // session too.
                if (Database.Equals(db, StringComparison.OrdinalIgnoreCase)) Switch("master");
                // MOVE clauses are not read: the restored database always lives in the data folder
                // under its own name, whereas SQL Server places its files where MOVE says.
                catalog.Restore(file, db, Login);
                return true;
            }
            if (w0 == "CREATE" && w1 == "LOGIN")
            {
                string password = Option(s, "PASSWORD", pars);
                if (password == null) throw new SqlError(15247, "User does not have permission to perform this action: only SQL Server logins (WITH PASSWORD) are supported here.");
                catalog.CreateLogin(s[2].Text, password, Option(s, "DEFAULT_DATABASE", pars));
                return true;
            }
            if (w0 == "ALTER" && w1 == "LOGIN")
            {
                // Only PASSWORD, ENABLE and DISABLE are read; DEFAULT_DATABASE, NAME and
                // CHECK_POLICY change nothing here, unlike in SQL Server.
                bool? enable = s.Any(t => t.Up == "ENABLE") ? true : s.Any(t => t.Up == "DISABLE") ? (bool?)false : null;
                catalog.AlterLogin(s[2].Text, Option(s, "PASSWORD", pars), enable);
                return true;
            }
            if (w0 == "DROP" && w1 == "LOGIN") { catalog.DropLogin(s[2].Text); return true; }
            if (w0 == "CREATE" && w1 == "SERVER" && w2 == "ROLE") { catalog.CreateServerRole(s[3].Text); return true; }
            if (w0 == "ALTER" && w1 == "SERVER" && w2 == "ROLE")
            {
                int add = s.FindIndex(t => t.Up == "ADD" || t.Up == "DROP");
                if (add > 0) catalog.AddServerRoleMember(s[3].Text, s[add + 2].Text, s[add].Up == "ADD");
                return true;
            }
            if (w0 == "CREATE" && (w1 == "USER" || w1 == "ROLE" || w1 == "SCHEMA"))
            {
                EnsurePrincipals();
                string type = w1 == "USER" ? "S" : w1 == "ROLE" ? "R" : "SCHEMA";
                // SQL Server answers a CREATE SCHEMA of an existing name with error 2714, which
                // the schema branch below does not raise.
                if (type != "SCHEMA")
                {
                    if (Convert.ToInt64(Catalog.Scalar(conn, "SELECT count(*) FROM tsql_principals WHERE name=@n", ("@n", s[2].Text))) > 0)
                        throw new SqlError(15023, $"User, group, or role '{s[2].Text}' already exists in the current database.");
                    int forLogin = s.FindIndex(t => t.Up == "LOGIN");
                    Catalog.Exec(conn, "INSERT INTO tsql_principals VALUES (@n, @t, @l)", ("@n", s[2].Text), ("@t", type), ("@l", forLogin > 0 ? s[forLogin + 1].Text : s[2].Text));
                }
                // a schema of this database (SCHEMA_ID, [schema].[table]); a second CREATE of it is let pass
                else Catalog.Exec(conn, "INSERT INTO tsql_principals SELECT @n, 'SCHEMA', NULL WHERE NOT EXISTS (SELECT 1 FROM tsql_principals WHERE name=@n AND type='SCHEMA')", ("@n", s[2].Text));
                return true;
            }
            if (w0 == "ALTER" && w1 == "ROLE")
            {
                EnsurePrincipals();
                int add = s.FindIndex(t => t.Up == "ADD" || t.Up == "DROP");
                if (add > 0)
                {
                    if (s[add].Up == "ADD") Catalog.Exec(conn, "INSERT OR IGNORE INTO tsql_role_members VALUES (@r, @m)", ("@r", s[2].Text), ("@m", s[add + 2].Text));
                    else Catalog.Exec(conn, "DELETE FROM tsql_role_members WHERE role=@r AND member=@m", ("@r", s[2].Text), ("@m", s[add + 2].Text));
                }
                return true;
            }
            if ((w0 == "DROP" && (w1 == "USER" || w1 == "ROLE")))
            {
                EnsurePrincipals();
                // An unknown user or role name deletes nothing and raises nothing, while SQL
                // Server raises error 15151 when IF EXISTS is not given.
                Catalog.Exec(conn, "DELETE FROM tsql_principals WHERE name=@n", ("@n", s[w2 == "IF" ? 4 : 2].Text));
                return true;
            }
            // GRANT, DENY, REVOKE, ALTER AUTHORIZATION and ALTER USER are accepted and change
            // nothing, and no statement here checks permissions; SQL Server records these
            // permissions and ownership and checks them on each statement.
            if (w0 == "GRANT" || w0 == "DENY" || w0 == "REVOKE" || (w0 == "ALTER" && (w1 == "AUTHORIZATION" || w1 == "USER"))) return true;
            // CHECKPOINT, DBCC and RECONFIGURE do nothing and return nothing, where SQL Server
            // runs them and DBCC reports messages or rows.
            if (w0 == "CHECKPOINT" || w0 == "DBCC" || w0 == "RECONFIGURE") return true;
            return false;
        }

        internal void EnsurePrincipals()
        {
            Catalog.Exec(conn, "CREATE TABLE IF NOT EXISTS tsql_modules (name TEXT COLLATE NOCASE PRIMARY KEY, type TEXT, params TEXT, body TEXT)");
            Catalog.Exec(conn, "CREATE TABLE IF NOT EXISTS tsql_sequences (name TEXT COLLATE NOCASE PRIMARY KEY, next INTEGER, increment INTEGER)");
            Catalog.Exec(conn, "CREATE TABLE IF NOT EXISTS tsql_seqdefaults (tbl TEXT COLLATE NOCASE, col TEXT COLLATE NOCASE, seq TEXT COLLATE NOCASE, PRIMARY KEY (tbl, col))");
            Catalog.Exec(conn, "CREATE TABLE IF NOT EXISTS tsql_types (name TEXT COLLATE NOCASE PRIMARY KEY, base TEXT, nullable INTEGER)");
            Catalog.Exec(conn, "CREATE TABLE IF NOT EXISTS tsql_constraints (name TEXT COLLATE NOCASE, tbl TEXT COLLATE NOCASE, type TEXT, col TEXT COLLATE NOCASE, ordinal INTEGER, ref_tbl TEXT, ref_col TEXT)");
            Catalog.Exec(conn, "CREATE TABLE IF NOT EXISTS tsql_extended_properties (name TEXT COLLATE NOCASE, value TEXT, level1name TEXT COLLATE NOCASE, level2type TEXT, level2name TEXT COLLATE NOCASE)");
            Catalog.Exec(conn, "CREATE TABLE IF NOT EXISTS tsql_principals (name TEXT COLLATE NOCASE PRIMARY KEY, type TEXT, login TEXT COLLATE NOCASE)");
            Catalog.Exec(conn, "CREATE TABLE IF NOT EXISTS tsql_role_members (role TEXT COLLATE NOCASE, member TEXT COLLATE NOCASE, PRIMARY KEY (role, member))");
        }

        static string Option(List<Tok> s, string name, Dictionary<string, object> pars)
        {
            int i = s.FindIndex(t => t.Up == name);
            if (i < 0 || i + 2 >= s.Count) return null;
            var v = s[i + 2];
            if (v.Kind == TokKind.Var && pars.TryGetValue(v.Text, out var o)) return Convert.ToString(o);
            return v.Text;
        }

        void Exec(List<Tok> s, Dictionary<string, object> pars, List<Result> results)
        {
            if (s.Count > 2 && s[1].Kind == TokKind.Punct && s[1].Text == "(")
            {
                // EXEC (string expression): dynamic SQL, a batch of its own with its own variables
                var expr = new List<Tok> { Tok.W("SELECT") };
                expr.AddRange(s.GetRange(2, s.Count - 3));
                string batch = Convert.ToString(Query(TSql.Join(TSql.Translate(expr, this)), pars).Rows[0][0]);
                var own = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var st in TSql.Split(TSql.Tokenize(batch))) RunStatement(st, own, results);
                return;
            }
            int i = 1;
            string retVar = null;
            if (s.Count > 2 && s[1].Kind == TokKind.Var && s[2].Text == "=") { retVar = s[1].Text; i = 3; }
            // EXEC @proc ... : the procedure's name is in a variable
            var nameParts = new List<string>();
            while (i < s.Count && s[i].Text == ".") i++;
            int a0 = i;
            if (s[i].Kind == TokKind.Var && pars.TryGetValue(s[i].Text, out var pn))
            {
                foreach (var t in TSql.Tokenize(Convert.ToString(pn))) if (t.Text != ".") nameParts.Add(t.Text);
                a0 = i + 1;
            }
            else
            {
                nameParts.Add(s[i].Text);
                a0 = i + 1;
                while (a0 + 1 < s.Count && s[a0].Text == ".")
                {
                    if (s[a0 + 1].Text == ".") { nameParts.Add("dbo"); a0 += 1; continue; }
                    nameParts.Add(s[a0 + 1].Text); a0 += 2;
                }
            }
            string proc = nameParts[nameParts.Count - 1];
            string procDb = nameParts.Count >= 3 ? nameParts[nameParts.Count - 3] : null;
            var args = TSql.SplitTop(s.GetRange(a0, s.Count - a0), ",");
            if (args.Count == 1 && args[0].Count == 0) args.Clear();
            if (procDb != null && !IsCurrent(procDb))
            {
                var other = Other(procDb);
                // the arguments are read here, in the caller's variables
                var passed = new List<List<Tok>>();
                var carry = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int k = 0; k < args.Count; k++)
                {
                    var a = args[k];
                    var v = a[a.Count - 1];
                    var name = "@__a" + k;
                    carry[name] = Literal(v, pars);
                    var na = a.Count >= 3 && a[1].Text == "=" ? new List<Tok> { a[0], a[1], new Tok { Kind = TokKind.Var, Text = name } } : new List<Tok> { new Tok { Kind = TokKind.Var, Text = name } };
                    passed.Add(na);
                }
                var call = new List<Tok> { Tok.W("EXEC"), Tok.I(proc) };
                for (int k = 0; k < passed.Count; k++) { if (k > 0) call.Add(Tok.P(",")); call.AddRange(passed[k]); }
                other.Exec(call, carry, results);
                return;
            }
            string Arg(int k)
            {
                if (k >= args.Count || args[k].Count == 0) return null;
                var a = args[k];
                var val = a[a.Count - 1];
                if (val.Kind == TokKind.Var && pars.TryGetValue(val.Text, out var o)) return Convert.ToString(o);
                return val.Text;
            }
            switch (proc.ToLowerInvariant())
            {
                case "sp_executesql":
                    {
                        // sp_executesql @sql [, N'@a type, ...', @a = value | value, ...]
                        string sql = Arg(0);
                        var inner = new List<Param>();
                        if (args.Count > 1)
                        {
                            var decl = TSql.SplitTop(TSql.Tokenize(Arg(1) ?? ""), ",").Where(d => d.Count > 0).ToList();
                            for (int k = 2; k < args.Count; k++)
                            {
                                var a = args[k];
                                if (a.Count >= 3 && a[0].Kind == TokKind.Var && a[1].Text == "=") inner.Add(new Param { Name = a[0].Text, Value = Literal(a[2], pars) });
                                else if (k - 2 < decl.Count) inner.Add(new Param { Name = decl[k - 2][0].Text, Value = Literal(a[0], pars) });
                            }
                        }
                        // OUTPUT parameters are passed in, but their values are not copied back to
                        // the caller's variables, unlike SQL Server's sp_executesql.
                        foreach (var r in Run(sql, inner)) results.Add(r);
                        return;
                    }
                case "sp_addextendedproperty": case "sp_updateextendedproperty": case "sp_dropextendedproperty":
                    {
                        var named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        string[] order = { "@name", "@value", "@level0type", "@level0name", "@level1type", "@level1name", "@level2type", "@level2name" };
                        if (proc.ToLowerInvariant() == "sp_dropextendedproperty") order = new[] { "@name", "@level0type", "@level0name", "@level1type", "@level1name", "@level2type", "@level2name" };
                        for (int k = 0; k < args.Count; k++)
                        {
                            var a = args[k];
                            if (a.Count >= 3 && a[0].Kind == TokKind.Var && a[1].Text == "=") named[a[0].Text] = Convert.ToString(Literal(a[2], pars));
                            else if (k < order.Length) named[order[k]] = Convert.ToString(Literal(a[0], pars));
                        }
                        string N(string key) => named.TryGetValue(key, out var v) ? v ?? "" : "";
                        bool exists = Convert.ToInt32(Catalog.Scalar(conn, "SELECT count(*) FROM tsql_extended_properties WHERE name=@n AND level1name=@t AND level2type=@k AND level2name=@c",
                            ("@n", N("@name")), ("@t", N("@level1name")), ("@k", N("@level2type").ToUpperInvariant()), ("@c", N("@level2name")))) > 0;
                        string p = proc.ToLowerInvariant();
                        if (p == "sp_addextendedproperty" && exists) throw new SqlError(15233, $"Property cannot be added. Property '{N("@name")}' already exists for '{N("@level1name")}'.");
                        if (p != "sp_addextendedproperty" && !exists) throw new SqlError(15217, $"Property cannot be updated or deleted. Property '{N("@name")}' does not exist for '{N("@level1name")}'.");
                        Catalog.Exec(conn, "DELETE FROM tsql_extended_properties WHERE name=@n AND level1name=@t AND level2type=@k AND level2name=@c",
                            ("@n", N("@name")), ("@t", N("@level1name")), ("@k", N("@level2type").ToUpperInvariant()), ("@c", N("@level2name")));
                        if (p != "sp_dropextendedproperty")
                            Catalog.Exec(conn, "INSERT INTO tsql_extended_properties VALUES (@n, @v, @t, @k, @c)",
                                ("@n", N("@name")), ("@v", N("@value")), ("@t", N("@level1name")), ("@k", N("@level2type").ToUpperInvariant()), ("@c", N("@level2name")));
                        return;
                    }
                case "sp_addsrvrolemember": catalog.AddServerRoleMember(Arg(1), Arg(0), true); return;
                case "sp_dropsrvrolemember": catalog.AddServerRoleMember(Arg(1), Arg(0), false); return;
                case "sp_addrolemember":
                    EnsurePrincipals();
                    Catalog.Exec(conn, "INSERT OR IGNORE INTO tsql_role_members VALUES (@r, @m)", ("@r", Arg(0)), ("@m", Arg(1)));
                    return;
                case "sp_rename":
                    {
                        // The @objtype argument is not read: a name with a dot is taken as
                        // table.column and any other as a table, while SQL Server also renames
                        // indexes, constraints and other objects according to objtype.
                        string from = Arg(0), to = Arg(1);
                        if (from.Contains("."))
                        {
                            var parts = from.Split('.');
                            RunSql($"ALTER TABLE \"{parts[parts.Length - 2]}\" RENAME COLUMN \"{parts[parts.Length - 1]}\" TO \"{to}\"", pars);
                        }
                        else RunSql($"ALTER TABLE \"{from}\" RENAME TO \"{to}\"", pars);
                        return;
                    }
                // These procedures are accepted and do nothing; SQL Server changes the setting,
                // the login's default database or the owner, and sp_configure with no arguments
                // lists the options.
                case "sp_configure": case "sp_defaultdb": case "sp_changedbowner": return;
                case "sp_renamedb": catalog.RenameDatabase(Arg(0), Arg(1)); return;
                case "sp_tablecollations_100": case "sp_tablecollations_90": case "sp_tablecollations":
                    {
                        // the columns of a table and their collations (SqlBulkCopy reads them)
                        string t = TSql.Tokenize(Arg(0) ?? "").Where(x => x.Text != ".").Select(x => x.Text).LastOrDefault() ?? "";
                        var res = new Result { Columns = new List<string> { "colid", "name", "tds_collation_100", "collation_name" },
                            Types = new List<ColType> { new ColType { Kind = Kind.Int }, new ColType { Kind = Kind.NVarChar, Length = 128 }, new ColType { Kind = Kind.VarBinary, Length = -1 }, new ColType { Kind = Kind.NVarChar, Length = 128 } },
                            Rows = new List<object[]>() };
                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = "SELECT cid + 1, name, type FROM pragma_table_info(@t)";
                            cmd.Parameters.AddWithValue("@t", t);
                            using (var r = cmd.ExecuteReader())
                                while (r.Read())
                                {
                                    var ct = ColType.FromDecl(r.GetString(2));
                                    bool text = ct != null && (ct.Kind == Kind.NVarChar || ct.Kind == Kind.Char);
                                    // Every text column reports the same fixed collation, however
                                    // it was declared; SQL Server reports each column's own
                                    // collation.
                                    res.Rows.Add(new object[] { r.GetInt64(0), r.GetString(1), text ? new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 } : null, text ? "SQL_Latin1_General_CP1_CI_AS" : null });
                                }
                        }
                        results.Add(res);
                        return;
                    }
            }
            RunProcedure(proc, args, pars, results);
        }

        Result Query(string sql, Dictionary<string, object> pars) => RunSql(sql, pars);

        /// <summary>Runs one translated statement on SQLite.</summary>
        Result RunSql(string sql, Dictionary<string, object> pars, bool retried = false)
        {
            if (Log) Console.Error.WriteLine("  sqlite> " + sql);
            try
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.Transaction = tran;
                    foreach (Match m in Regex.Matches(sql, @"@\w+"))
                        if (!cmd.Parameters.Contains(m.Value))
                            cmd.Parameters.AddWithValue(m.Value, Bind(pars.TryGetValue(m.Value, out var v) ? v : DBNull.Value));
                    using (var r = cmd.ExecuteReader())
                    {
                        if (r.FieldCount == 0)
                        {
                            rowCount = r.RecordsAffected;
                            return new Result { RowCount = Math.Max(0, r.RecordsAffected) };
                        }
                        var res = new Result { Columns = new List<string>(), Types = new List<ColType>(), Rows = new List<object[]>() };
                        var decl = new string[r.FieldCount];
                        for (int i = 0; i < r.FieldCount; i++) res.Columns.Add(r.GetName(i));
                        // The declared type in full ("decimal(18,2)"): the provider gives only its first word.
                        try
                        {
                            var schema = r.GetSchemaTable();
                            for (int i = 0; i < r.FieldCount; i++)
                            {
                                var row = schema.Rows[i];
                                if (row["BaseTableName"] is string bt && row["BaseColumnName"] is string bc && bt.Length > 0)
                                    decl[i] = Catalog.Scalar(conn, "SELECT type FROM pragma_table_xinfo(@t) WHERE name=@c", ("@t", bt), ("@c", bc)) as string;
                            }
                        }
                        catch (Exception) { }
                        while (!fmtOnly && r.Read())
                        {
                            var row = new object[r.FieldCount];
                            r.GetValues(row);
                            res.Rows.Add(row);
                        }
                        for (int i = 0; i < r.FieldCount; i++)
                        {
                            string d = decl[i];
                            bool storage = d == "INTEGER" || string.IsNullOrEmpty(d);
                            res.Types.Add((storage ? null : ColType.FromDecl(d)) ?? ColType.FromValues(res.Rows, i));
                        }
                        rowCount = res.Rows.Count;
                        return res;
                    }
                }
            }
            catch (SqliteException e)
            {
                // a function another session created in this database since this connection opened
                var nf = Regex.Match(e.Message, @"no such function: (\w+)");
                if (nf.Success && !retried && Convert.ToInt64(Catalog.Scalar(conn, "SELECT count(*) FROM tsql_modules WHERE name=@n AND type='FN'", ("@n", nf.Groups[1].Value))) > 0)
                {
                    RegisterFunction(nf.Groups[1].Value);
                    return RunSql(sql, pars, true);
                }
                // an index on a view (an indexed view) only keeps what the view's query gives; SQLite answers the view through its query
                if (e.Message.Contains("views may not be indexed")) return new Result();
                throw Map(e);
            }
        }

        public long LastRowCount => rowCount;

        static object Bind(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                // A decimal is bound as a double, so digits beyond double precision are lost,
                // while SQL Server keeps decimal values exact.
                case decimal d: return (double)d;
                case DateTime t: return t.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case Guid g: return g.ToString().ToUpperInvariant();
                case byte b: return (long)b;
                case short sh: return (long)sh;
                case int i: return (long)i;
                case float f: return (double)f;
                default: return v;
            }
        }

        static SqlError Map(SqliteException e)
        {
            string m = e.Message;
            Match x;
            if ((x = Regex.Match(m, @"no such table: (?:\w+\.)?([^'\s]+)")).Success) return new SqlError(208, $"Invalid object name '{x.Groups[1].Value.Trim()}'.");
            if ((x = Regex.Match(m, @"no such column: ([^'\s]+)")).Success) return new SqlError(207, $"Invalid column name '{x.Groups[1].Value.Trim()}'.");
            if ((x = Regex.Match(m, @"(?:table|index|view) ""?([^""]+?)""? already exists")).Success) return new SqlError(2714, $"There is already an object named '{x.Groups[1].Value}' in the database.");
            // Every SQLite unique failure becomes 2627 with SQLite's text appended; SQL Server
            // gives 2601 for a unique index and names the constraint or index, the table and the
            // duplicate key value.
            if (m.Contains("UNIQUE constraint failed")) return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE constraint. Cannot insert duplicate key. " + m);
            if (m.Contains("NOT NULL constraint failed")) return new SqlError(515, "Cannot insert the value NULL into column. " + m);
            if ((x = Regex.Match(m, @"near ""(.+?)"": syntax error")).Success) return new SqlError(102, $"Incorrect syntax near '{x.Groups[1].Value}'.", 15);
            if (m.Contains("database is locked") || m.Contains("database table is locked")) return new SqlError(1222, "Lock request time out period exceeded.");
            if (m.Contains("no such function")) return new SqlError(195, m);
            return new SqlError(50000, m);
        }
    }
}
