// Stand-in for SQL Server Management Objects (SMO): the members the DAL (029) calls -- a server's databases,
// their schemas, tables and files, dropping a database and scripting a table -- each done with T-SQL over
// System.Data.SqlClient on the server the connection names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Microsoft.Data.SqlClient
{
    /// <summary>The connection SMO is handed: here only its connection string, opened through System.Data.SqlClient.</summary>
    public sealed class SqlConnection : IDisposable
    {
        /// <summary>
        /// Unlike the library's SqlConnection, this one never opens or holds a connection and its
        /// Dispose does nothing; each query opens its own System.Data.SqlClient connection from the
        /// string.
        /// </summary>
        public SqlConnection(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; set; }
        public void Dispose() { }
    }
}

namespace Microsoft.SqlServer.Management.Sdk.Sfc
{
    /// <summary>The address of an object on the server: Server/Database[@Name='db']/Table[@Name='t' and @Schema='s'].</summary>
    public sealed class Urn
    {
        public Urn(string value) { Value = value; }
        public string Value { get; }
        public override string ToString() => Value;
        public static implicit operator Urn(string value) => new Urn(value);
    }
}

namespace Microsoft.SqlServer.Management.Common
{
    public sealed class ServerConnection
    {
        readonly string connectionString;

        public ServerConnection(Microsoft.Data.SqlClient.SqlConnection connection) { connectionString = connection.ConnectionString; }

        /// <summary>Seconds a statement may run (0: no limit).</summary>
        public int StatementTimeout { get; set; } = 600;

        /// <summary>
        /// Does nothing here, because every query opens and closes its own unpooled connection;
        /// SMO's Disconnect closes the connection it keeps open.
        /// </summary>
        public void Disconnect() { }

        /// <summary>The connection string with another database as the initial catalog.</summary>
        internal string On(string database)
        {
            var b = new SqlConnectionStringBuilder(connectionString);
            if (database != null) b.InitialCatalog = database;
            b.Pooling = false;
            return b.ConnectionString;
        }

        internal List<object[]> Query(string database, string sql, params (string, object)[] args)
        {
            using (var c = new SqlConnection(On(database)))
            using (var cmd = new SqlCommand(sql, c) { CommandTimeout = StatementTimeout })
            {
                foreach (var a in args) cmd.Parameters.AddWithValue(a.Item1, a.Item2 ?? DBNull.Value);
                c.Open();
                var rows = new List<object[]>();
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rows.Add(row); }
                return rows;
            }
        }

        internal object Scalar(string database, string sql, params (string, object)[] args)
        {
            var rows = Query(database, sql, args);
            return rows.Count == 0 || rows[0][0] is DBNull ? null : rows[0][0];
        }
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    using Microsoft.SqlServer.Management.Common;
    using Microsoft.SqlServer.Management.Sdk.Sfc;

    public sealed class Server
    {
        public Server(ServerConnection connection) { ConnectionContext = connection; }

        public ServerConnection ConnectionContext { get; }
        /// <summary>
        /// Each access builds a fresh collection, and each Contains, indexer or enumeration queries
        /// the server again, where SMO fills a collection once and caches it until Refresh.
        /// </summary>
        public DatabaseCollection Databases => new DatabaseCollection(this);
        public Settings Settings => new Settings(this);

        /// <summary>The folder of master's data and log files.</summary>
        public string MasterDBPath => System.IO.Path.GetDirectoryName(Convert.ToString(ConnectionContext.Scalar("master", "SELECT physical_name FROM sys.master_files WHERE database_id = 1 AND type = 0")));
        public string MasterDBLogPath => System.IO.Path.GetDirectoryName(Convert.ToString(ConnectionContext.Scalar("master", "SELECT physical_name FROM sys.master_files WHERE database_id = 1 AND type = 1")));

        /// <summary>Ends the database's sessions and drops it.</summary>
        public void KillDatabase(string database)
        {
            string name = "[" + database.Replace("]", "]]") + "]";
            ConnectionContext.Query("master", "ALTER DATABASE " + name + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE " + name);
        }
    }

    public sealed class Settings
    {
        readonly Server server;
        internal Settings(Server server) { this.server = server; }
        public string DefaultFile => Convert.ToString(server.ConnectionContext.Scalar("master", "SELECT CONVERT(nvarchar(260), SERVERPROPERTY('InstanceDefaultDataPath'))"));
        public string DefaultLog => Convert.ToString(server.ConnectionContext.Scalar("master", "SELECT CONVERT(nvarchar(260), SERVERPROPERTY('InstanceDefaultLogPath'))"));
    }

    public sealed class DatabaseCollection
    {
        readonly Server server;
        internal DatabaseCollection(Server server) { this.server = server; }
        public bool Contains(string name) => server.ConnectionContext.Scalar("master", "SELECT name FROM sys.databases WHERE name = @n", ("@n", name)) != null;
        public Database this[string name] => Contains(name) ? new Database(server, Convert.ToString(server.ConnectionContext.Scalar("master", "SELECT name FROM sys.databases WHERE name = @n", ("@n", name)))) : null;
    }

    public sealed class Database
    {
        internal readonly Server Server;
        internal Database(Server server, string name) { Server = server; Name = name; }
        public string Name { get; }
        public SchemaCollection Schemas => new SchemaCollection(this);
        public TableCollection Tables => new TableCollection(this);
        public FileGroupCollection FileGroups => new FileGroupCollection(this);
        internal List<object[]> Query(string sql, params (string, object)[] args) => Server.ConnectionContext.Query(Name, sql, args);
    }

    public sealed class Schema
    {
        internal Schema(string name) { Name = name; }
        public string Name { get; }
    }

    public sealed class SchemaCollection
    {
        readonly Database db;
        internal SchemaCollection(Database db) { this.db = db; }
        public bool Contains(string name) => db.Query("SELECT SCHEMA_ID(@n)", ("@n", name)).Any(r => !(r[0] is DBNull));
        public Schema this[string name] => Contains(name) ? new Schema(name) : null;
    }

    public sealed class Table
    {
        internal Table(Database db, string schema, string name) { Parent = db; Schema = schema; Name = name; }
        public Database Parent { get; }
        public string Schema { get; }
        public string Name { get; }
        public Urn Urn => new Urn($"Server/Database[@Name='{Parent.Name}']/Table[@Name='{Name}' and @Schema='{Schema}']");
    }

    public sealed class TableCollection : IEnumerable<Table>
    {
        readonly Database db;
        internal TableCollection(Database db) { this.db = db; }
        List<Table> All() => db.Query("SELECT TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE' ORDER BY TABLE_SCHEMA, TABLE_NAME")
                               .Select(r => new Table(db, Convert.ToString(r[0]), Convert.ToString(r[1]))).ToList();
        /// <summary>
        /// Names are compared ignoring case whatever the database's collation, where SMO compares
        /// them by the collation.
        /// </summary>
        public bool Contains(string name, string schema) => All().Any(t => t.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && t.Schema.Equals(schema, StringComparison.OrdinalIgnoreCase));
        public IEnumerator<Table> GetEnumerator() => All().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class DataFile
    {
        internal DataFile(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }

    public sealed class FileGroup
    {
        internal FileGroup(List<DataFile> files) { Files = files; }
        public IList<DataFile> Files { get; }
    }

    public sealed class FileGroupCollection
    {
        readonly Database db;
        /// <summary>
        /// The indexer below ignores the group name: any name, even an unknown one, gives every
        /// data file of the database, where SMO gives null for an unknown group and only that
        /// group's files otherwise.
        /// </summary>
        internal FileGroupCollection(Database db) { this.db = db; }
        /// <summary>The data files of the group (the stand-in knows PRIMARY, the group of every data file).</summary>
        public FileGroup this[string name] => new FileGroup(db.Query("SELECT physical_name FROM sys.database_files WHERE type = 0 ORDER BY file_id").Select(r => new DataFile(Convert.ToString(r[0]))).ToList());
    }

    public sealed class ScriptingOptions
    {
        /// <summary>Script the table's keys and constraints too.</summary>
        public bool DriAll { get; set; }
    }

    /// <summary>Writes the CREATE TABLE statement of a table from the catalog views.</summary>
    public sealed class Scripter
    {
        readonly Server server;
        public Scripter(Server server) { this.server = server; }
        public ScriptingOptions Options { get; } = new ScriptingOptions();

        public IEnumerable<string> EnumScriptWithList(Urn[] urns)
        {
            foreach (var urn in urns)
            {
                string Part(string key) { int i = urn.Value.IndexOf(key + "='", StringComparison.Ordinal) + key.Length + 2; return urn.Value.Substring(i, urn.Value.IndexOf('\'', i) - i); }
                string dbName = Part("Database[@Name"), name = Part("Table[@Name"), schema = Part("@Schema");
                var cols = server.ConnectionContext.Query(dbName,
                    "SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, IS_NULLABLE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = @s AND TABLE_NAME = @t ORDER BY ORDINAL_POSITION",
                    ("@s", schema), ("@t", name));
                string Q(object n) => "[" + Convert.ToString(n).Replace("]", "]]") + "]";
                var sb = new StringBuilder();
                sb.Append("CREATE TABLE ").Append(Q(schema)).Append('.').Append(Q(name)).Append("(");
                for (int i = 0; i < cols.Count; i++)
                {
                    var c = cols[i];
                    // Only char, binary, decimal and numeric types get a length or precision;
                    // types such as datetime2 or float are written bare, where SMO scripts their
                    // scale, and IDENTITY, defaults and collations are left out.
                    string type = Convert.ToString(c[1]).ToLowerInvariant();
                    sb.Append(i == 0 ? "\r\n\t" : ",\r\n\t").Append(Q(c[0])).Append(' ').Append(Q(type));
                    if (type.EndsWith("char") || type.EndsWith("binary"))
                        sb.Append('(').Append(c[2] is DBNull || Convert.ToInt64(c[2]) < 0 ? "max" : Convert.ToString(c[2])).Append(')');
                    else if (type == "decimal" || type == "numeric")
                        sb.Append('(').Append(c[3]).Append(", ").Append(c[4]).Append(')');
                    sb.Append(Convert.ToString(c[5]) == "YES" ? " NULL" : " NOT NULL");
                }
                // DriAll adds only the primary key, always as CLUSTERED; SMO's DriAll also scripts
                // foreign keys, unique and check constraints and defaults, and scripts a
                // nonclustered key as NONCLUSTERED.
                if (Options.DriAll)
                {
                    var keys = server.ConnectionContext.Query(dbName,
                        "SELECT k.CONSTRAINT_NAME, k.COLUMN_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS c JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE k ON k.CONSTRAINT_NAME = c.CONSTRAINT_NAME AND k.TABLE_NAME = c.TABLE_NAME " +
                        "WHERE c.CONSTRAINT_TYPE = 'PRIMARY KEY' AND c.TABLE_SCHEMA = @s AND c.TABLE_NAME = @t ORDER BY k.ORDINAL_POSITION", ("@s", schema), ("@t", name));
                    if (keys.Count > 0)
                        sb.Append(",\r\n CONSTRAINT ").Append(Q(keys[0][0])).Append(" PRIMARY KEY CLUSTERED (").Append(string.Join(", ", keys.Select(k => Q(k[1])))).Append(')');
                }
                sb.Append("\r\n)");
                yield return "SET ANSI_NULLS ON";
                yield return "SET QUOTED_IDENTIFIER ON";
                yield return sb.ToString();
            }
        }
    }
}
