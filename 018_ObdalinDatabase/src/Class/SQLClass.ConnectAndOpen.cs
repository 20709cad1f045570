using System;
using System.IO;
using System.IO.Compression;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;
using Obdalin.Database;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Sql;
using System.Data.SqlClient;
using Obdalin.Database.Class.Handle;

namespace Obdalin.Database.Class
{
    public partial class SQLClass
    {
        //Table method
        /// <summary>
        /// Test if a windev SQL table exist
        /// </summary>
        public bool SQLTableExists(String file)
        {
            // Empty or null names count as missing and return false before any database access, so
            // no open connection is needed for them.
            if (string.IsNullOrEmpty(file))
                return false;
            string fileExt = Path.GetExtension(file);
            // Only names that are neither .DBF files nor "@tmp@" names get the file-system checks;
            // those two kinds always go straight to the sys.tables lookup.
            if (Path.GetExtension(file).Equals(".DBF", StringComparison.InvariantCultureIgnoreCase) == false && file.StartsWith("@tmp@") == false)
            {
                //Windev Query case
                if (File.Exists(file.Replace("<SQL>", "")))
                    return true;

                // A name with any other extension is treated as absent without querying SQL; a
                // name with no extension, or one starting .WB or .ORG, or equal to .TMP or .OLD,
                // falls through to the database lookup.
                if (!string.IsNullOrEmpty(fileExt) && !fileExt.StartsWith(".WB",StringComparison.InvariantCultureIgnoreCase) && !fileExt.StartsWith(".ORG", StringComparison.InvariantCultureIgnoreCase) && !fileExt.Equals(".TMP", StringComparison.InvariantCultureIgnoreCase) && !fileExt.Equals(".OLD", StringComparison.InvariantCultureIgnoreCase))
                    return false;
            }
            // The connection is checked only after the cheap file-system exits, so a missing
            // connection throws only for names that really need SQL.
            if (mySqlConnection == null || mySqlConnection.State != ConnectionState.Open)
                throw new Exception("SQL Connection is not open");
            string fileName = SQLTools.GetCleanTableName(file, sqlData);
            // A name that already starts with "@tmp@" keeps its name; other temp tables are
            // renamed to the session's SQL temp-object name before the lookup.
            if (SQLTools.IsTempTable(file, sqlData) && file.StartsWith("@tmp@") == false)
                fileName = SQLTools.GetSqlObjTempName(fileName, sqlData);
            // The database name is placed in the text unescaped, unlike the overload below that
            // doubles "]"; the table name itself goes through a parameter.
            string s = $"SELECT count(*) FROM [{sqlData.sqlDatabase}].sys.tables WHERE name = @name";
            SqlCommand cmd = new SqlCommand(s, mySqlConnection, mySqlTransaction);
            cmd.Parameters.AddWithValue("@name", (object)fileName ?? DBNull.Value);
            object o = cmd.ExecuteScalar();
            // count(*) gives 0 or more rows with that name, so any positive count means the table
            // exists.
            return Convert.ToInt32(o) > 0;
        }

        /// <summary>
        /// Same rules as the overload above, but the table name is cleaned against the given
        /// database and root path, and the search runs in dbName, or in dbName_serial when a serial
        /// is given.
        /// </summary>
        public bool SQLTableExists(String file, string dbName, string pathRoot, string serial = "")
        {
            if (string.IsNullOrEmpty(file))
                return false;
            string fileExt = Path.GetExtension(file);
            if (Path.GetExtension(file).Equals(".DBF", StringComparison.InvariantCultureIgnoreCase) == false && file.StartsWith("@tmp@") == false)
            {
                //Windev Query case
                if (File.Exists(file.Replace("<SQL>", "")))
                    return true;

                if (!string.IsNullOrEmpty(fileExt) && !fileExt.StartsWith(".WB",StringComparison.InvariantCultureIgnoreCase)  && !fileExt.StartsWith(".ORG",StringComparison.InvariantCultureIgnoreCase) && !fileExt.Equals(".TMP", StringComparison.InvariantCultureIgnoreCase) && !fileExt.Equals(".OLD", StringComparison.InvariantCultureIgnoreCase))
                    return false;
            }
            if (mySqlConnection == null || mySqlConnection.State != ConnectionState.Open)
                throw new Exception("SQL Connection is not open");
            string fileName = SQLTools.GetCleanTableName(file, dbName, pathRoot);
            if (SQLTools.IsTempTable(file, sqlData) && file.StartsWith("@tmp@") == false)
                fileName = SQLTools.GetSqlObjTempName(fileName, sqlData);
            // An underscore is added only for a non-empty serial, so "ACME" with serial "3"
            // searches [ACME_3] while an empty serial searches [ACME].
            if (string.IsNullOrEmpty(serial) == false)
                serial = "_" + serial;
            string dbToSearch = dbName + serial;
            // "]" is doubled so a database name holding a bracket cannot close the quoted
            // identifier early.
            string s = $"SELECT count(*) FROM [{dbToSearch.Replace("]", "]]")}].sys.tables WHERE name = @name";
            SqlCommand cmd = new SqlCommand(s, mySqlConnection, mySqlTransaction);
            cmd.Parameters.AddWithValue("@name", (object)fileName ?? DBNull.Value);
            object o = cmd.ExecuteScalar();
            return Convert.ToInt32(o) > 0;
        }
        /// <summary>
        /// Set the connection type authorized
        /// </summary>
        /// <param name="sServerOptions"></param>
        /// <returns></returns>
        public int SQLSetServerType(Int32 sServerOptions)
        {
            string val;
            // Only values that are defined members of ServerConnexionType are accepted; any other
            // number leaves both the authorized type and serverType unchanged.
            if (string.IsNullOrEmpty(val = System.Enum.GetName(typeof(ServerConnexionType), sServerOptions)))
                return SQL_INVALID_OPTION;
            connexionTypeAuthorized = (ServerConnexionType)sServerOptions;
            serverType = sServerOptions;
            return 0;
        }
        /// <summary>
        /// Get the connection type for the specific connection
        /// </summary>
        /// <param name="hConnect"></param>
        /// <param name="pusConnectType"></param>
        /// <returns></returns>
        public int SQLGetConnectionType(int hConnect, ref Int32 pusConnectType) {
            //It seems that everytime the connection type is true/connected
            pusConnectType = 2;
            // The type is set to 2 before the handle check, so the caller receives 2 even when the
            // handle turns out to be invalid.
            Handle.Handle conn = _handles.GetHandle(hConnect);
            if (conn == null || conn.type != HandleType.CONNECTION)
                return SQL_INVALID_CONNECTION_HANDLE;
            return 0;
        }
        /// <summary>
        /// Connect to a SQL database using connexion string information
        /// "<SEVER>remote_host<SQL>sql_database[;username=sql_user;password=sql_user_password]<DIR>users_path"
        /// "<SEVER>remote_host\mssql_instance<SQL>sql_database[;username=sql_user;password=sql_user_password]<DIR>users_path"
        /// </summary>
        /// <param name="cs">a connectionstring containing <SQL> section information Windows or SQL authentication is Mandatory</param>
        /// <param name="lConnect">output, the handle connection</param>
        /// <returns>Return code for success or error code</returns>
        public int SQLConnect(SqlConnectionStringBuilder cs, string path, ref int lConnect)
        {
            // Session naming state is overwritten here, before the connection is tried, so it
            // holds the new values even if opening fails.
            sqlData.pathName = path;
            sqlData.sqlDatabase = cs.InitialCatalog;
            sqlData.serial = string.Empty;
            // A "_DEMO" suffix is removed to get the short name, and the serial stays empty.
            if(cs.InitialCatalog.EndsWith("_DEMO"))
            {
                sqlData.socShortName = cs.InitialCatalog.Replace("_DEMO", string.Empty);
            } 
            else
            {
                int n;
                // A catalog ending in "_<number>" has that number taken as the serial, so
                // "ACME_12" gives short name "ACME" and serial "12".
                if (cs.InitialCatalog.IndexOf('_') > -1  && Int32.TryParse(cs.InitialCatalog.Substring(cs.InitialCatalog.LastIndexOf('_') + 1), out n))
                {
                    // License catalogs keep their full name as the short name while still
                    // recording the numeric serial.
                    if(cs.InitialCatalog.StartsWith("ZALRINEX_LIC_",StringComparison.InvariantCultureIgnoreCase))
                    {
                        sqlData.socShortName = cs.InitialCatalog;
                    }
                    else
                    {
                        // Replace removes every "_12" in the name, not only the trailing one, so
                        // "A_12B_12" becomes "AB".
                        sqlData.socShortName = cs.InitialCatalog.Replace("_" + n.ToString(), string.Empty);
                    }
                    sqlData.serial = (n.ToString());
                }
                else
                {
                    sqlData.socShortName = cs.InitialCatalog.ToString();
                }
            }
            // Two separate connections are built from the same string: one for the session's own
            // work and one for system and maintenance commands.
            mySqlConnection = new SqlConnection(cs.ConnectionString);
            systemSqlConnection = new SqlConnection(cs.ConnectionString);
            try
            {

                mySqlConnection.Open();

                // The login's default language is forced to us_english whenever the session
                // language is not it and a login name is given, and snapshot isolation is turned
                // on for the catalog if it is off; the login and catalog names are bracket-escaped
                // because they are put straight into the SQL text.
                string alterLogin = string.IsNullOrEmpty(cs.UserID) ? string.Empty : $"ALTER LOGIN [{cs.UserID.Replace("]", "]]")}] WITH DEFAULT_LANGUAGE=[us_english]";
                string sqlCmd = $@"IF @@LANGID <> 0 
                                BEGIN 
                                    SET LANGUAGE [us_english];
                                    {alterLogin} 
                                END
                                DECLARE @snapshotAllow as integer

                                SELECT @snapshotAllow = ISNULL(snapshot_isolation_state,0)
                                FROM sys.databases
                                WHERE name = @dbName

                                IF @snapshotAllow = 0
                                BEGIN
	                                ALTER DATABASE [{cs.InitialCatalog.Replace("]", "]]")}] SET ALLOW_SNAPSHOT_ISOLATION ON
                                END";
                SqlCommand cmd = new SqlCommand(sqlCmd, mySqlConnection);
                cmd.Parameters.AddWithValue("@dbName", cs.InitialCatalog);
                // This batch runs before the system connection opens and before a handle is
                // registered, so a failure here leaves no handle behind.
                cmd.ExecuteNonQuery();

                //Here, we are trying to speed up a bit by using a System SQL connection
                systemSqlConnection.Open();

                //We save this connection to reach it when want 
                lConnect = _handles.AddConnexion(mySqlConnection);

                //Get the SQL SPID number
                using (SqlDataReader rs = new SqlCommand("SELECT @@SPID", mySqlConnection).ExecuteReader())
                {
                    rs.Read();
                    // The server process id is saved for the cleanup call made at disconnect.
                    spid = Convert.ToInt32(rs[0].ToString());
                    rs.Close();
                }

                //Initialize lock manager for the session
                lockManager = new LockEngine(this);

                //Unlock record and reset the PARAM structure
                Params.Clear();
                // Locks left by sessions that are no longer active are released on this database;
                // the quote doubling keeps the name inside the string literal.
                SQLTools.SqlExecuteNonQuery($"Exec [ObdalinClassicDB].[dbo].[UnlockRecordsForInactiveSession] @db = '{systemSqlConnection.Database.Replace("'", "''")}'", systemSqlConnection);

                return 0;
            }
            catch (Exception)
            {
                // Every failure after the naming step, including failures from the language,
                // snapshot or unlock commands, is reported as this one code, and any connection
                // already opened is left as it is.
                return SQL_NO_CONNECTION;
            }

        }
        /// <summary>
        /// Connect to a SQL database using path or connexion string information
        /// </summary>
        /// <param name="sServerName">Path or connextion string CS in WDL.FICELEM (Structure sThe_ficelem as HSC_OUT_INI_FICELEM)</param>
        /// <param name="iOptions">the server connextion options enum constant of ServerConnectionType WDL.FICELEM</param>
        /// <param name="sUserName">optionnal user</param>
        /// <param name="sPassword">optionnal password</param>
        /// <param name="lConnect">output, the handle connection</param>
        /// <returns>Return code for success or error code</returns>
        public int SQLConnect(string sServerName, int iOptions, string sUserName, string sPassword, ref int lConnect)
        {
            string path = "";
            string conStr = "";
            ZALRINEXSqlUtils u = new ZALRINEXSqlUtils();

            // A "<SQL>connection<DIR>path" value is split directly; the connection string must
            // come before the path.
            if (sServerName.StartsWith("<SQL>") && sServerName.Contains("<DIR>"))
            {
                // Empty pieces are dropped, so an input with nothing after "<DIR>" leaves one
                // element and reading parts[1] throws.
                string[] parts = sServerName.Split(new string[] { "<SQL>", "<DIR>" }, StringSplitOptions.RemoveEmptyEntries);
                conStr = parts[0];
                path = parts[1];
            }
            else
            {
                bool returnVal = u.ParseUsersPath(sServerName, ref path, ref conStr);

                // The parse is treated as failed only when it returns false and also gives no
                // connection string; a false result that still gives one goes on.
                if (returnVal == false && string.IsNullOrEmpty(conStr))
                {
                    return 8010;
                }
            }
            serverType = iOptions;
            SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder();
            cs.ConnectionString = conStr;

            // Explicit credentials replace any user and password already in the connection string;
            // the password is ignored when no user name is given.
            if (string.IsNullOrEmpty(sUserName) == false)
            {
                cs.UserID = sUserName;
                cs.Password = sPassword;
            }
            return SQLConnect(cs, path, ref lConnect);
        }
        /// <summary>
        /// Look for the if a connection is opened to the server
        /// </summary>
        /// <param name="sServerName"></param>
        /// <param name="hConnect"></param>
        /// <returns></returns>
        public int SQLFindConnection25(String sServerName, ref int hConnect)
        {
            string path = "";
            string conStr = "";
            // A folder name is first turned into a connection string, from folder.data when
            // present, so that only the server name (DataSource) is compared.
            if (Directory.Exists(sServerName))
            {
                ZALRINEXSqlUtils u = new ZALRINEXSqlUtils();
                if (File.Exists(Path.Combine(sServerName, "folder.data")))
                {
                    FolderXml fData = new FolderXml(Path.Combine(sServerName, "folder.data"));
                    conStr = fData.GetConnectionString();
                }
                else
                {
                    bool returnVal = u.ParseUsersPath(sServerName, ref path, ref conStr);

                    if (returnVal == false && string.IsNullOrEmpty(conStr))
                    {
                        return SQL_NO_CONNECTION;
                    }
                }
                // Only DataSource is kept; setting TrustServerCertificate has no effect on that
                // value.
                sServerName = new SqlConnectionStringBuilder(conStr) { TrustServerCertificate = true }.DataSource;
            }
            else if (sServerName.StartsWith("<SQL>") && sServerName.Contains("<DIR>")) {
                string[] parts = sServerName.Split(new String[] { "<SQL>", "<DIR>" }, StringSplitOptions.RemoveEmptyEntries);
                conStr = parts[0];
                path = parts[1];
                sServerName = new SqlConnectionStringBuilder(conStr) { TrustServerCertificate = true }.DataSource;
            }

            // The comparison is exact and case-sensitive, so "SRV" and "srv" count as different
            // servers.
            if (mySqlConnection == null || new SqlConnectionStringBuilder(mySqlConnection.ConnectionString) { TrustServerCertificate = true }.DataSource.Equals(sServerName) == false)
                return SQL_NO_CONNECTION;

            //Here, we should search for a connection

            Handle.Handle connect = _handles.First(x => x.type == HandleType.CONNECTION);

            // there is no connection, exit
            if (connect == null)
                return SQL_NO_CONNECTION;

            // The first connection handle is returned whatever the server, because the session
            // holds one SQL connection.
            hConnect = connect.handle;
          
            return 0;
        }
        /// <summary>
        /// Disconnect the current connection
        /// </summary>
        /// <param name="hConnect"></param>
        /// <returns></returns>
        public int SQLDisconnect(int hConnect)
        {

            //Here we must disconnect every connection to the server
            Handle.Handle connect = _handles.First(x => x.type == HandleType.CONNECTION);

            // there is no connection, exit
            if (connect == null)
                return SQL_NO_CONNECTION;

            // Locks and open tables are released while the connection is still open, before it
            // closes.
            lockManager.UnlockAll();
            Params.Clear();
            SQLCloseAllTables();

            // The handle's connection and the session connection are both closed; in SQLConnect
            // the handle was registered with the same object, so the second Close then has no
            // effect.
            connect.GetValue<SqlConnection>().Close();
            mySqlConnection.Close();

            // Values are quote-doubled because they are placed inside string literals in the
            // cleanup batch.
            string database = systemSqlConnection.Database.Replace("'", "''");
            string user = sqlData.wbUser?.Replace("'", "''");

            //Unlock record and clean the tables and views reserved for the user
            SQLTools.SqlExecuteNonQuery($"Exec [ObdalinClassicDB].[dbo].[UnlockRecordsForInactiveSession] @db = '{database}';" +
                $"Exec [ObdalinClassicDB].[dbo].[CleanAllTemporaryTables] @database = '{database}';" +
                $"Exec [ObdalinClassicDB].[dbo].[CleanAllTemporaryViews] @database = '{database}';" +
                $"Exec [ObdalinClassicDB].[dbo].[CleanTemporaryElementsForUser] " +
                $"@database = '{database}', @user = '{user}', @pid = '{lockManager.processID}', @spid = '{spid}';", systemSqlConnection);
            // Cleanup runs on the system connection, so it must close last, after the batch has
            // run.
            systemSqlConnection.Close();

            return 0;
        }
        /// <summary>
        /// Create a custom field that is an index
        /// </summary>
        /// <param name="hTable"></param>
        /// <param name="sFileName"></param>
        /// <param name="sTag"></param>
        /// <param name="sExpr"></param>
        /// <param name="sCondition"></param>
        /// <param name="sWhile"></param>
        /// <param name="lOptions"></param>
        /// <param name="hIndex"></param>
        /// <returns></returns>
        public int SQLCreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile, int lOptions, ref int hIndex)
        {
            // Dealt with nulls to avoid problems
            if (sCondition == null)
                sCondition = string.Empty;

            // Null condition and "while" values become empty so later Equals and
            // IsNullOrWhiteSpace calls cannot throw.
            if (sWhile == null)
                sWhile = string.Empty;

            //Set default values
            string schema = "Schema";
            string type = "Table";
            bool isTemp = false;
            bool isUnique = false;
            bool isCustom = false;
            bool isDescending = false;
            bool isCompound = true;

            // Option values are matched in pairs, for example 1/3 or 8/10, with both members
            // having the same effect; 24/26 act like 8/10, and any unlisted value leaves every
            // flag false.
            switch (lOptions)
            {
                case 1:
                case 3:
                    isUnique = true;
                    break;
                case 4:
                case 6:
                    isCustom = true;
                    break;
                case 8:
                case 10:
                    isDescending = true;
                    break;
                case 9:
                case 11:
                    isUnique = true;
                    isDescending = true;
                    break;
                case 12:
                case 14:
                    isCustom = true;
                    isDescending = true;
                    break;
                case 24:
                case 26:
                    isDescending = true;
                    break;
            }

            SQLTable table = _handles.GetTable(hTable);
            if (table == null)
                return SQL_INVALID_TABLE_HANDLE;

            // no custom and some index exist, then use it
            if (isCustom == false)
            {
                // A non-custom request that matches an existing index's expression, condition and
                // flags reuses that index instead of building a new one.
                foreach (SQLIndex oldIndex in table.GetIndexes())
                {
                    if (oldIndex.adsExpression.Equals(sExpr, StringComparison.InvariantCultureIgnoreCase)
                       && oldIndex.isUnique == isUnique
                       && oldIndex.isCustom == isCustom
                       && oldIndex.isDescending == isDescending
                       && oldIndex.adsCondition.Equals(sCondition, StringComparison.InvariantCultureIgnoreCase))
                    {
                        hIndex = oldIndex.handle;
                        // A different tag adds another handle for the same index under the new
                        // name, while hIndex still returns the existing handle.
                        if (oldIndex.Name.Equals(sTag, StringComparison.InvariantCultureIgnoreCase) == false)
                        {
                            SQLIndex newIndex = new SQLIndex(oldIndex, sTag);
                            _handles.AddIndex(newIndex);
                        }
                        return 0;
                    }
                        

                }

                
            }

            // A condition must ensure that if the tag is empty
            // then the user expects a new index will be built
            if(string.IsNullOrWhiteSpace(sTag))
            {
                // An empty tag gets a unique name taken from a temp file, and that index is made a
                // session temp object.
                isTemp = true;
                // Only a name is needed, so no temp file is created on disk.
                sTag = "tmp" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
            }

            (SqlConnection, SqlTransaction) connectionTransaction = GetTableConnection(table.alias);

            // The timeout is the connection's command timeout times SQL_DOUBLE, giving long ALTER
            // and CREATE steps more time.
            int timeout = connectionTransaction.Item1.CommandTimeout() * SQL_DOUBLE ;

            // system field indexes should have IDX suffix 
            sTag = sTag + "IDX";

            //Let's be sure that it is a temporary index
            if (isCustom || isTemp)
                sTag = SQLTools.GetSqlObjTempName(sTag, sqlData);

            // Because the "IDX" suffix is added after the temp step, a tag of "CUST" becomes
            // "CUSTIDX", or the temp name of "CUSTIDX" for custom or temp indexes.
            if (mySqlConnection == null)
                return SQL_INVALID_CONNECTION_HANDLE;

            // Field definitions are loaded on demand so the column-name check and the expression
            // rewrite below have data to work with.
            if (table._FieldDefinition == null)
                table.ResetFieldDescription(this.systemSqlConnection, null);

            // When a column with this tag already exists, its index and column, plus the @SELECTED
            // flag for custom indexes, are dropped before the column is rebuilt under the same
            // name.
            if (table._FieldDefinition.Find(f => f.fieldName.Equals(sTag, StringComparison.CurrentCultureIgnoreCase)) != null)
            {
                if (SQLTools.SqlExecuteNonQuery($"DROP INDEX IF EXISTS [{table.sqlName}].[{sTag}]", connectionTransaction.Item1,
                    connectionTransaction.Item2, timeout) == false)
                    return 99999;
                if (SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{table.sqlName}] DROP COLUMN IF EXISTS [{sTag}]", connectionTransaction.Item1,
                        connectionTransaction.Item2, timeout) == false)
                    return 88888;
                if (isCustom)
                {
                    if (SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{table.sqlName}] DROP COLUMN IF EXISTS [{sTag}@SELECTED]", connectionTransaction.Item1,
                            connectionTransaction.Item2, timeout) == false)
                        return 88887;
                }
            }

            // The raw condition is kept so the stored ADS_CONDITION and the reuse check above
            // compare against what the caller passed, not the translated SQL.
            string ContidionalFields = sCondition;
            string indexFields = SQLTools.ReplaceIndex(sExpr, table._FieldDefinition);

            if (string.IsNullOrWhiteSpace(sCondition) == false)
            {
                sCondition = SQLTools.ParseDBFSQL(ContidionalFields, table._FieldDefinition);

                // Rows that fail the condition get '*' as their key, so a condition "X>1" yields
                // iif(<sql condition>, <key>, '*').
                indexFields = string.Format("iif({0}, {1}, '*')", sCondition, indexFields);
            }

            if (isCustom)
            {
                //we need to create a field as bit in order to not save the result
                if (SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{table.sqlName}] ADD [{sTag}@SELECTED] BIT", connectionTransaction.Item1,
                        connectionTransaction.Item2, timeout) == false)
                    return 777779;

                // Custom index rows get a real key only when their @SELECTED bit is 1; other rows,
                // including those with a NULL bit, all share the '* ' key.
                indexFields = $"iif(ISNULL([{sTag}@SELECTED],0)=1,{indexFields},'* ')";
            }

            // For PARAM, the view over the table is rebuilt with schemabinding and a unique
            // clustered index on WB_RECNO; the new index is built on the view, and its properties
            // are recorded against the view.
            if (table.sqlName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                StringBuilder columns = new StringBuilder();

                foreach (var field in table._FieldDefinition)
                {
                    // WB_HASH and computed columns are left out of the view's column list.
                    if (field.fieldName != "WB_HASH" && !field.isComputed)
                    { 
                        if (columns.Length > 0) columns.Append(", ");
                        columns.Append("[" + field.fieldName + "]");
                    }
                }

                // The view adds IDIDX, the upper-case Id padded to 25 characters, or 25 spaces for
                // rows marked deleted.
                if (SQLTools.SqlExecuteNonQuery($"ALTER VIEW {table.schema}.[{table.sqlNameToRead}] WITH SCHEMABINDING AS SELECT {columns.ToString()}, (iif( isnull(wb_deleted,0) <> 1,UPPER(cast([Id] as CHAR(25))),space(25))) as IDIDX FROM {table.schema}.[{table.sqlName}]", connectionTransaction.Item1,
                        connectionTransaction.Item2, timeout) == false)
                    return 77777;
                if (SQLTools.SqlExecuteNonQuery($"CREATE UNIQUE CLUSTERED INDEX [WB_RECNO_CLUSTERDIDX] ON {table.schema}.[{table.sqlNameToRead}]([WB_RECNO]);", connectionTransaction.Item1,
                        connectionTransaction.Item2, timeout) == false)
                    return 77777;

                if (SQLTools.SqlExecuteNonQuery($"CREATE INDEX [{sTag}] ON {table.schema}.[{table.sqlNameToRead}] ([{sTag}])", connectionTransaction.Item1,
                        connectionTransaction.Item2, timeout) == false)
                    return 66666;
                type = "View";
            }
            else
            {
                // The key is stored as a persisted computed column so that it can be indexed.
                if (SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{table.sqlName}] ADD [{sTag}] AS ({indexFields}) PERSISTED", connectionTransaction.Item1,
                        connectionTransaction.Item2, out _, false, timeout) == false)
                    return 77777;

                // WB_RECNO follows the key in the index, which gives rows with equal keys a fixed
                // order.
                if (SQLTools.SqlExecuteNonQuery($"CREATE INDEX [{sTag}] ON [{table.sqlName}] ([{sTag}], WB_RECNO)", connectionTransaction.Item1,
                        connectionTransaction.Item2, timeout) == false)
                    return 66666;
            }

            // The index flags, expression and condition are stored as column properties;
            // SQLOpenTable reads them back from Obdalin_Index_Properties_View to rebuild the
            // index.
            SQLTools.SetColumnProperty("ADS_UNIQUE", isUnique ? "1" : "0", table.sqlNameToRead, sTag, true, connectionTransaction.Item1,
                        connectionTransaction.Item2, schema, type);
            SQLTools.SetColumnProperty("ADS_CUSTOM", isCustom ? "1" : "0", table.sqlNameToRead, sTag, true, connectionTransaction.Item1,
                        connectionTransaction.Item2, schema, type);
            SQLTools.SetColumnProperty("ADS_DESCENDING", isDescending ? "1" : "0", table.sqlNameToRead, sTag, true, connectionTransaction.Item1,
                        connectionTransaction.Item2, schema, type);
            SQLTools.SetColumnProperty("ADS_COMPOUND", isCompound ? "1" : "0", table.sqlNameToRead, sTag, true, connectionTransaction.Item1,
                        connectionTransaction.Item2, schema, type);
            SQLTools.SetColumnProperty("ADS_EXPRESSION", sExpr, table.sqlNameToRead, sTag, true, connectionTransaction.Item1,
                        connectionTransaction.Item2, schema, type);
            SQLTools.SetColumnProperty("ADS_CONDITION", ContidionalFields, table.sqlNameToRead, sTag, true, connectionTransaction.Item1,
                        connectionTransaction.Item2, schema, type);

            // The handle is built with the rewritten SQL key, but its ADS expression and condition
            // are set to the caller's values so later reuse checks can match.
            SQLIndex idx = new SQLIndex(sTag, indexFields, isUnique, isCustom, isDescending, table);
            idx.HTable = table.handle;
            // isDescending on the handle matches the requested value recorded in ADS_DESCENDING
            // above.
            idx.isDescending = isDescending;
            idx.KeyFrom = "";
            idx.KeyTo = "";
            idx.Expression = sExpr;
            idx.adsExpression = sExpr;
            idx.adsCondition = ContidionalFields;
            hIndex = _handles.AddIndex(idx);

            // An older handle on this table with the same name is removed, and a table positioned
            // on it is moved to the new handle.
            SQLIndex oldHandle = _handles.IndexesHandles().Where(x => x.table.handle == table.handle && x.Name.Equals(idx.Name, StringComparison.InvariantCultureIgnoreCase) && x.handle != idx.handle).FirstOrDefault();

            if (oldHandle != null)
            {
                _handles.RemoveHandle(oldHandle.handle);
                if (table.CurrentQuery == oldHandle.handle)
                {
                    table.CurrentQuery = idx.handle;
                }
            }


            // Field definitions are reloaded because the table now has a new column.
            table.ResetFieldDescription(connectionTransaction.Item1, connectionTransaction.Item2);

            return 0;
        }
        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="lCallBack"></param>
        /// <param name="lIdCallBack"></param>
        /// <returns>0</returns>
        public int SQLRegisterCallbackFunction(int lCallBack, int lIdCallBack)
        {
            return 0;
        }
        /// <summary>
        /// Get the current order
        /// </summary>
        /// <param name="hTable"></param>
        /// <param name="iIndexOrder"></param>
        /// <param name="hIndex"></param>
        /// <returns></returns>
        public int SQLGetIndexHandleByOrder(int hTable, int iIndexOrder, ref int hIndex)
        {
            // An invalid table handle gives an error, but an order with no match returns 0 and
            // leaves hIndex as it was.
            SQLTable table = _handles.GetTable(hTable);
            if (table == null)
                return SQL_INVALID_TABLE_HANDLE;

            SQLIndex[] indexes = _handles.IndexesHandles();
            int j = 0;
            // Order is counted from 1 across this table's index handles in the order the handle
            // store returns them.
            for (int i = 0; i < indexes.Length; i++)
            {
                if (indexes[i].HTable == hTable)
                {
                    j = j + 1;
                    if (j == iIndexOrder)
                    {
                        hIndex = indexes[i].handle;
                        break;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Open a SQL table
        /// </summary>
        /// <param name="hConnect">Connection identifier</param>
        /// <param name="sName">table name</param>
        /// <param name="sAlias">table alias</param>
        /// <param name="iTableType">table type</param>
        /// <param name="iChartType">Character type</param>
        /// <param name="iLockType">Optimistic / Pessimistic</param>
        /// <param name="iCheckRights">flag to control Data dictionnnary</param>
        /// <param name="lOptions">any options for opening the table</param>
        /// <param name="hTable">address for the table identifier</param>
        /// <returns>return code</returns>
        public int SQLOpenTable(int hConnect, string sName, string sAlias, AdsTableTypeOptions iTableType, AdsCharacterTypes iChartType, AdsTableLockTypeOptions iLockType, AdsTableCheckRightsOptions iCheckRights, AdsOpenTableOptions lOptions, ref int hTable)
        {
            // The enum overload only casts to int and calls the int overload.
            return SQLOpenTable(hConnect, sName, sAlias, (int)iTableType, (int)iChartType, (int)iLockType, (int)iCheckRights, (int)lOptions, ref hTable);
        }
        /// <summary>
        /// Open a SQL table
        /// </summary>
        /// <param name="hConnect">Connection identifier</param>
        /// <param name="sName">table name</param>
        /// <param name="sAlias">table alias</param>
        /// <param name="iTableType">table type</param>
        /// <param name="iChartType">Character type</param> 
        /// <param name="iLockType">Optimistic / Pessimistic</param>
        /// <param name="iCheckRights">flag to control Data dictionnnary</param>
        /// <param name="lOptions">any options for opening the table</param>
        /// <param name="hTable">address for the table identifier</param>
        /// <returns>return code</returns>
        public int SQLOpenTable(int hConnect, string sName, string sAlias, int iTableType, int iChartType, int iLockType, int iCheckRights, int lOptions, ref int hTable)
        {

            if (sAlias == null)
                sAlias = string.Empty;

            string indexName = string.Empty;
            string tableName = sName;
            SQLTable windTable;
            SQLIndex windIndex;
            bool isTemp = false;

            if ((object)_handles.GetConnection(hConnect) == null)
            {
                return SQL_INVALID_CONNECTION_HANDLE;
            }

            //Is this alias already opened
            var tables = _handles.TablesHandles().Where(tbl => string.Equals(tbl.alias, sAlias, StringComparison.CurrentCultureIgnoreCase) && tbl.isClose == false);

            // Reopening an alias that is already open returns the last open handle for it instead
            // of opening the table again.
            if (tables.Count() > 0)
            {
                hTable = tables.Last().handle;
                return 0;
            }

            // Select table name in order to keep the same structure as needed
            string nameToUse = SQLTools.GetCleanTableName(sName, sqlData);

            // Temp tables are given the session temp-object name unless the name already starts
            // with "@tmp@".
            if (SQLTools.IsTempTable(tableName, sqlData))
            {
                isTemp = true;
                if (nameToUse.StartsWith("@tmp@", StringComparison.InvariantCultureIgnoreCase) == false)
                    nameToUse = SQLTools.GetSqlObjTempName(nameToUse, sqlData);
            }

            // database name
            string EncodedDatabase = "[" + sqlData.sqlDatabase + "]";

            //Cannot Open a table that has been deleted
            if (_handles.TablesHandles().FirstOrDefault(x => x.sqlName.Equals(nameToUse, StringComparison.InvariantCultureIgnoreCase) && x.isClose == false && x.alias.Equals(sAlias, StringComparison.CurrentCultureIgnoreCase)) != null)
            {
                return 7008;
            }

            // Option values that are not defined fall back to these defaults.
            AdsTableTypeOptions TableTypeOption = AdsEnum.GetEnumByInt<AdsTableTypeOptions>(iTableType, AdsTableTypeOptions.ADS_CDX);
            AdsCharacterTypes CharacterTypeOption = AdsEnum.GetEnumByInt<AdsCharacterTypes>(iChartType, AdsCharacterTypes.ADS_ANSI);
            AdsTableLockTypeOptions LockTypeOption = AdsEnum.GetEnumByInt<AdsTableLockTypeOptions>(iLockType, AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING);
            AdsTableCheckRightsOptions CheckRightOption = AdsEnum.GetEnumByInt<AdsTableCheckRightsOptions>(iCheckRights, AdsTableCheckRightsOptions.ADS_CHECKRIGHTS);
            AdsOpenTableOptions OpenTableOption = AdsEnum.GetEnumByInt<AdsOpenTableOptions>(lOptions, AdsOpenTableOptions.ADS_DEFAULT);

            // check if the table exist, do not use fullname anymore because it will do some exception when [ ] are included and case insensitive
            var cmd = new SqlCommand($"SELECT COUNT(*) FROM {EncodedDatabase}." +
                "INFORMATION_SCHEMA.TABLES where table_name = @tableName",
                mySqlConnection, mySqlTransaction);
            cmd.Parameters.AddWithValue("@tableName", (object)nameToUse ?? DBNull.Value);
            // A table that does not exist in the session database is reported with the same 7008
            // code.
            if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
            {
                return 7008;
            }

            int recno;
            // The lock manager can refuse the open; an option value of 1 is passed to it as a
            // flag.
            if (lockManager.SetOpenTable(nameToUse, lOptions == 1, out recno) == false)
                return 7008;

            // create the SQLTable ADT and set its current handle as hTable
            windTable = new SQLTable(nameToUse, TableTypeOption, CharacterTypeOption, LockTypeOption,
                CheckRightOption, OpenTableOption, this, isTemp? SqlTableType.TemporaryTable: SqlTableType.Table);
            windTable.lockRecno = recno;
            // The alias is stored in upper case, and the already-open check above ignores case,
            // so a lower-case alias matches an open table.
            windTable.alias = sAlias.ToUpper();

            _handles.AddTable(windTable);

            // Field definitions must be loaded before the stored index expressions below are
            // rewritten from them.
            windTable.ResetFieldDescription(systemSqlConnection);

            // set the opened table as hTable
            hTable = windTable.handle;

            // create a default index on the current selected table
            windIndex = new SQLIndex(windTable, "WB_RECNO");
            windIndex.HTable = windTable.handle;
            windIndex.isDescending = false;
            windIndex.Name = "";
            windIndex.KeyFrom = "";
            windIndex.KeyTo = "";
            windIndex.Expression = "";
            windTable.recnoIndex = windIndex;
            windIndex = new SQLIndex(windTable, "WB_RECNO");
            windIndex.HTable = windTable.handle;
            windIndex.isDescending = false;
            windIndex.Name = "NATURAL_ORDER";
            windIndex.KeyFrom = "";
            windIndex.KeyTo = "";
            windIndex.Expression = "";
            windTable.naturalOrderIndex = windIndex;

            // create an index on the current selected table based on the Obdalin user_index_properties table
            cmd = new SqlCommand("SELECT [column] as IndexName, [order], ADS_DESCENDING, ADS_UNIQUE, ADS_CUSTOM, ADS_COMPOUND, ADS_EXPRESSION, ADS_CONDITION " +
                 "FROM [Obdalin_Index_Properties_View] WHERE [TABLE] = @table " +
                 "ORDER BY [order]", systemSqlConnection);
            cmd.Parameters.AddWithValue("@table", (object)windTable.sqlNameToRead ?? DBNull.Value);

            using (cmd)
            using (SqlDataReader rs = cmd.ExecuteReader())
            {
                if (rs.HasRows)
                {
                    while (rs.Read())
                    {
                        string name = rs["IndexName"].ToString();
                        // Names starting with "@tmp@" are session temp indexes and are skipped; so
                        // is a row named the same as the one before it plus "IDX".
                        if (name != indexName + "IDX" && !name.StartsWith("@tmp@"))
                        {
                            bool nDescending = rs["ADS_DESCENDING"].ToString() == "1";
                            bool nUnique = rs["ADS_UNIQUE"].ToString() == "1";
                            bool nCustom = rs["ADS_CUSTOM"].ToString() == "1";
                            bool nComposed = rs["ADS_COMPOUND"].ToString() == "1";

                            windIndex = new SQLIndex(name, SQLTools.ReplaceIndex(rs["ADS_EXPRESSION"].ToString(), windTable._FieldDefinition), nUnique, nCustom, nDescending, windTable);
                            windIndex.KeyFrom = "";
                            windIndex.KeyTo = "";
                            windIndex.adsCondition = rs["ADS_CONDITION"].ToString();
                            windIndex.adsExpression = rs["ADS_EXPRESSION"].ToString();
                            // Only indexes read from the stored properties are registered as
                            // handles, in their stored order, which sets the order
                            // SQLGetIndexHandleByOrder counts by.
                            _handles.AddIndex(windIndex);
                            indexName = windIndex.Name;
                        }
                    }
                }
            }

            // A newly opened table starts on record 1.
            windTable.currentRecno = 1;

            return 0;
        }

    }
}
