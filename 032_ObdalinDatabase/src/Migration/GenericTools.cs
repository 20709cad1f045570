/*
 * Static helpers for moving data into SQL Server. They read the embedded SQL scripts from
 * resources in numeric order and run them, granting a database role rights on each created object.
 * They also work out database names and append table contents into a destination table, whether
 * the source is a DBF file, another database on the same server or another SQL Server. Every
 * append path follows the same steps: format the table names, reuse a handle that is already open
 * or open the table (recording whether it did so), flush the destination buffers before and after
 * the copy, then close only what it opened. Append methods return int codes and stop early on the
 * first nonzero code.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Obdalin.Database.Ads;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Interfaces;
using Obdalin.Database.Properties;
using Obdalin.Database.Sql;
using static Obdalin.Database.Class.AdsClass;

namespace Obdalin.Database.Migration
{
    /// <summary>
    /// SQL Server database generic class
    /// </summary>
    public static class GenericTools
    {

        /// <summary>
        /// Role that receives the object rights in CreateSqlScript, but only while the connection's
        /// database is ZALRINEX_DB_NAME.
        /// </summary>
        public const string DB_ROLE_NAME = "ZALRINEX-GeneralDatabase-DatabaseRole";
        public const string SERVER_ROLE_NAME = "Obdalin-Server-Role";
        public const string SERVER_ROLE_NAME_LIC = "Obdalin-Server-Role-Lic";
        /// <summary>
        /// Compared with the connected database name and with socShortName and socNameSource to
        /// switch to the special handling for this database.
        /// </summary>
        public const string ZALRINEX_DB_NAME = "ObdalinClassicDB";


        /// <summary>
        /// Shared instance used by the same-server and other-server append paths to build the
        /// parameter string for Connect26.
        /// </summary>
        internal static ZALRINEXSqlUtils utils = new ZALRINEXSqlUtils();

        /// <summary>
        /// recuperate all the sql scripts from resources 
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        internal static string[] GetScriptsArray(string db)
        {
            // Collects keys starting with "<db>_" or "BOTHDB_" and sorts them by the number that
            // follows the prefix.
            List<string> list = new List<string>();

            // Skips the prefix and its underscore. For db "ABC" and key "ABC_12_CreateTable_X",
            // dbLen is 4 and the text up to the next '_' is "12", so the sort key is 1012.
            int dbLen = db.Length + 1;
            foreach (System.Collections.DictionaryEntry item in Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true))
            {
                string key = item.Key.ToString();
                // Any key outside these two prefixes, from any other database, is ignored.
                if (key.StartsWith(db + "_") || key.StartsWith("BOTHDB_"))
                    list.Add(key);
            }

            // A BOTHDB key such as "BOTHDB_3_..." sorts as 3. The +1000 offset therefore places
            // shared scripts numbered below 1000 ahead of the database-specific ones. Each key
            // needs a number followed by a second underscore; otherwise Substring or
            // Convert.ToInt32 throws.
            return list.OrderBy(x =>
            {
                if (x.StartsWith(db))
                    return Convert.ToInt32(x.Substring(dbLen, x.IndexOf('_', dbLen) - dbLen)) + 1000;
                else
                    return Convert.ToInt32(x.Substring("BOTHDB_".Length, x.IndexOf('_', "BOTHDB_".Length) - "BOTHDB_".Length));
            }).ToArray();
        }

        /// <summary>
        /// Same as the overload below, discarding the count of created tables.
        /// </summary>
        internal static bool CreateSqlScript(string[] scripts, SqlConnection sqlConn, ref List<ErrorMigration> err)
        {
            return CreateSqlScript(scripts, sqlConn, ref err, out _);
        }
        /// <summary>
        /// Runs each script on sqlConn in array order. A missing or failing script adds a Critical
        /// error and the loop moves on, so the remaining scripts still run, and the result is false
        /// if any script or grant failed. The object name is the text after the last
        /// "_CreateProcedure_", "_CreateView_" or "_CreateTable_" marker in the key. Tables and
        /// views get viewRights and procedures get procRights.
        /// </summary>
        internal static bool CreateSqlScript(string[] scripts, SqlConnection sqlConn, ref List<ErrorMigration> err, out int tableCreated)
        {
            // The %VAL% placeholder is replaced by the object name, giving for example "SELECT ON
            // [dbo].[Customers]".
            string[] viewRights = new string[] { "ALTER ON [dbo].[%VAL%]", "CONTROL ON [dbo].[%VAL%]", "DELETE ON [dbo].[%VAL%]", "INSERT ON [dbo].[%VAL%]", "REFERENCES ON [dbo].[%VAL%]", "SELECT ON [dbo].[%VAL%]", "TAKE OWNERSHIP ON [dbo].[%VAL%]", "UPDATE ON [dbo].[%VAL%]" };
            string[] procRights = new string[] { "ALTER ON [dbo].[%VAL%]", "CONTROL ON [dbo].[%VAL%]", "EXECUTE ON [dbo].[%VAL%]", "TAKE OWNERSHIP ON [dbo].[%VAL%]", "VIEW DEFINITION ON [dbo].[%VAL%]" };
            List<string> rightsCommand = new List<string>();
            bool isError = false;
            tableCreated = 0;

            foreach (string item in scripts)
            {
                string qry = Resources.ResourceManager.GetString(item);
                if (string.IsNullOrEmpty(qry))
                {
                    err.Add(new ErrorMigration("Cannot found script " + item, MigrationErrorLevel.Critical, new Exception("Cannot found script " + item)));
                    isError = true;
                    continue;
                }

                if (!SQLTools.SqlExecuteNonQuery(qry, sqlConn))
                {
                    err.Add(new ErrorMigration("Cannot create script " + item + " in " + sqlConn.Database, MigrationErrorLevel.Critical, new Exception("Cannot create script " + item)));
                    isError = true;
                    continue;
                }

                // Counted only after the script executed successfully, so failed table scripts do
                // not add to tableCreated.
                if (item.Contains("_CreateTable_"))
                    tableCreated++;


                // The list is reused for every script, so it must be emptied before building this
                // script's grants.
                rightsCommand.Clear();
                string[] raw = null;
                string objectName = string.Empty;
                if (item.Contains("_CreateProcedure_"))
                {
                    raw = procRights;
                    // For example "BOTHDB_5_CreateProcedure_GetUsers" yields "GetUsers", which is
                    // then granted procRights.
                    objectName = item.Substring(item.LastIndexOf("_CreateProcedure_") + "_CreateProcedure_".Length);
                }
                else if (item.Contains("_CreateView_"))
                {
                    raw = viewRights;
                    objectName = item.Substring(item.LastIndexOf("_CreateView_") + "_CreateView_".Length);
                }
                else if (item.Contains("_CreateTable_"))
                {
                    raw = viewRights;
                    objectName = item.Substring(item.LastIndexOf("_CreateTable_") + "_CreateTable_".Length);
                }
                else
                    objectName = item.Substring(item.LastIndexOf("_") + 1);

                if (raw != null)
                {
                    foreach (string left in raw)
                        rightsCommand.Add(left.Replace("%VAL%", objectName));

                    if (sqlConn.Database == ZALRINEX_DB_NAME)
                    {
                        if (!UsersAndRolesTools.GrantTo(sqlConn, DB_ROLE_NAME, rightsCommand.ToArray()))
                        {
                            err.Add(new ErrorMigration("cannot add right on " + objectName, MigrationErrorLevel.Critical, new Exception("cannot add right on " + objectName)));
                            isError = true;
                            continue;
                        }
                    }
                }
            }

            return !isError;

        }

        /// <summary>
        /// Uses databaseName when it is given. Otherwise it takes the last folder of dbfPath,
        /// upper-cased; in that case dbfPath must be non-empty, because its last character is read.
        /// </summary>
        internal static string computeSQLDataBaseName(string dbfPath, string databaseName)
        {
            string result;
            if (string.IsNullOrEmpty(databaseName))
            {
                // The trailing backslash makes GetDirectoryName return the folder itself rather
                // than its parent. "C:\Data\Acme" becomes "C:\Data\Acme\", whose directory is
                // "C:\Data\Acme", giving "ACME".
                if (dbfPath[dbfPath.Length - 1] != '\\')
                    dbfPath += '\\';

                string[] folders = Path.GetDirectoryName(dbfPath).Split('/', '\\');
                result = folders[folders.Length - 1].ToUpper();
            }
            else
                result = databaseName;

            return result;
        }


        /// <summary>
        /// Migrates one DBF file into sqlTableName through an Export bound to the database's SQL
        /// connection. Any exception yields false.
        /// </summary>
        internal static bool CopyDbfInSQL(SqlDatabase sqlDB, string fileToCopy, string sqlTableName)
        {
            bool result = false;
            try
            {
                // An empty serial is replaced by "0" before it is passed to Export.
                var org = string.IsNullOrEmpty(sqlDB.serial) ? "0" : sqlDB.serial;

                var export = new Export("", org, sqlDB.socShortName, sqlDB.pathName, "", true, null, "");

                export.InitBulkConnection(sqlDB.sqlClass.mySqlConnection);
                result = export.MigrateTable(fileToCopy, sqlTableName);

                export.DBSource.CloseAllTables();
                export.DBSource.Disconnect(export.adsConnectHdl);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Copies rows between two tables of the same destination database. A handle that is not
        /// positive is looked up or opened through getTableHandle. Handles passed in by the caller
        /// are never closed here.
        /// </summary>
        internal static int AppendInsideSameDataBase(SqlDatabase sqlDBDest, SqlDatabase.CopyTableParameters copyTableParameters, int hdlOrigin, int hTableTo, int iFilterOption)
        {
            int iRetVal = 0;
            bool mustClosehdlSource = false;
            bool mustClosehdlDest = false;

            var originTbl = formatTableName(copyTableParameters.fileOrigin, sqlDBDest);
            var destTbl = formatTableName(copyTableParameters.fileDest, sqlDBDest);

            if (hdlOrigin <= 0)
            {
                iRetVal = getTableHandle(sqlDBDest, originTbl, copyTableParameters.fileOrigin, ref hdlOrigin, ref mustClosehdlSource);
                if (iRetVal != 0)
                    return iRetVal;
            }
            if (hTableTo <= 0)
            {
                iRetVal = getTableHandle(sqlDBDest, destTbl, copyTableParameters.fileDest, ref hTableTo, ref mustClosehdlDest);
                if (iRetVal != 0)
                    return iRetVal;
            }

            // If either handle is still not positive after the lookups, the method returns 5018
            // without copying.
            if (hdlOrigin > 0 && hTableTo > 0)
            {
                sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableTo);
                iRetVal = sqlDBDest.sqlClass.SQLCopyTableContents(hdlOrigin, hTableTo, iFilterOption);
                sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableTo);

                // Only the handles this method opened are closed.
                if (mustClosehdlSource)
                    sqlDBDest.CloseIndex(hdlOrigin);

                if (mustClosehdlDest)
                    sqlDBDest.CloseIndex(hTableTo);

                return iRetVal;
            }

            return 5018;
        }
        /// <summary>
        /// Copies from a table in another database on the same server into the destination table.
        /// The source SqlDatabase is described from the origin file's folder. If the origin table
        /// is not already open, the method connects using that folder's folder.data and opens it,
        /// returning 5004 when folder.data is absent.
        /// </summary>
        internal static int AppendInsideSameServer(SqlDatabase sqlDBDest, SqlDatabase.CopyTableParameters copyTableParameters, int hdlOrigin, int hTableTo, int iFilterOption)
        {

            int iRetVal = 0;
            SQLTable sqlTable = null;
            bool mustClosehdlDest = false;

            var destTbl = formatTableName(copyTableParameters.fileDest, sqlDBDest);

            bool closeDB = false;
            SqlDatabase sqlDBSource = null;
            SQLCursor cur = null;
            int iDBConnect = -1;

            int hstmt = -1;
            int hdlOriginCur = -1;
            SQLTable t = null;
            string tempTableName = string.Empty;


            if (hTableTo <= 0)
            {
                iRetVal = getTableHandle(sqlDBDest, destTbl, copyTableParameters.fileDest, ref hTableTo, ref mustClosehdlDest);
                if (iRetVal != 0)
                    return iRetVal;
            }

            // t is the destination table object behind hTableTo, the target of
            // SQLCopyTableContents.
            t = sqlDBDest.sqlClass._handles.GetTable(hTableTo);

            sqlDBSource = new SqlDatabase();
            sqlDBSource.tempPath = sqlDBDest.tempPath;
            sqlDBSource.socShortName = copyTableParameters.socNameSource;
            // The source path is the origin file's directory, normalized to end with a backslash.
            sqlDBSource.pathName = Path.GetDirectoryName(copyTableParameters.fileOrigin);

            if (!sqlDBSource.pathName.EndsWith("\\"))
                sqlDBSource.pathName += '\\';

            // Fills socShortName and serial from the catalog in the folder's connection string
            // before formatTableName uses sqlDBSource.
            getSQLDBInfoFromFolderDataFile(sqlDBSource);



            var originTbl = formatTableName(copyTableParameters.fileOrigin, sqlDBSource);

            // A nonzero result means the origin table is not open yet, so this method opens it and
            // owns the connection.
            if (sqlDBSource.sqlClass.SQLGetTableHandle(originTbl, ref hdlOrigin) != 0)
            {
                // closeDB marks the statement, table and connection that this method must release
                // at the end.
                closeDB = true;

                if (!File.Exists(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileOrigin), "folder.data")))
                    return 5004;

                FolderXml fileXmlInfo = new FolderXml(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileOrigin), "folder.data"));
                var connectionStringBuilder = new SqlConnectionStringBuilder(fileXmlInfo.GetConnectionString());

                // Connects with the connection string from folder.data combined with the source
                // path.
                iRetVal = sqlDBSource.Connect26(utils.Connect26CombineParam(connectionStringBuilder.ConnectionString, sqlDBSource.pathName), 0, ref iDBConnect);
                if (iRetVal != 0)
                    return iRetVal;

                iRetVal = sqlDBSource.sqlClass.SQLOpenTable(iDBConnect, copyTableParameters.fileOrigin, "", AdsTableTypeOptions.ADS_CDX, AdsCharacterTypes.ADS_ANSI, AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING, AdsTableCheckRightsOptions.ADS_CHECKRIGHTS, AdsOpenTableOptions.ADS_DEFAULT, ref hdlOrigin);
                if (iRetVal != 0)
                    return iRetVal;

                sqlTable = sqlDBSource.sqlClass._handles.GetTable(hdlOrigin);

            }
            else
            {
                sqlTable = sqlDBSource.sqlClass._handles.GetTable(hdlOrigin);
            }

            // Only with a filter is a cursor built; without one, the whole origin table is copied
            // and the copy mode passed is 0. Note that iDBConnect is still -1 when the origin was already open.
            if (!string.IsNullOrEmpty(copyTableParameters.sFilter))
            {
                sqlDBSource.CreateSQLStatement(iDBConnect, ref hstmt);
                sqlDBSource.PrepareSQL(hstmt, "SELECT * FROM [" + sqlTable.sqlName + "] WHERE " + copyTableParameters.sFilter);
                sqlDBSource.ExecuteSQL(hstmt, ref hdlOriginCur);
                cur = sqlDBSource.sqlClass._handles.GetCursor(hdlOriginCur);
            }

            sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableTo);
            iRetVal = sqlDBSource.sqlClass.SQLCopyTableContents(string.IsNullOrEmpty(copyTableParameters.sFilter) ? sqlTable : cur, t, string.IsNullOrEmpty(copyTableParameters.sFilter) ? 0 : 1);
            sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableTo);

            // A connection owned by this method is fully released: statement, origin table, then
            // connection.
            if (closeDB)
            {
                sqlDBSource.CloseSQLStatement(hstmt);
                sqlDBSource.CloseTable(hdlOrigin);
                sqlDBSource.Disconnect(iDBConnect);
            }
            else
            {
                // When the origin was already open, only a statement created here is closed, and
                // it is closed through the destination database.
                if (hstmt != -1)
                    sqlDBDest.CloseIndex(hstmt);
            }

            if (mustClosehdlDest)
                sqlDBDest.CloseTable(hTableTo);


            if (!string.IsNullOrEmpty(tempTableName))
            {
                if (iRetVal == 0)
                    sqlDBDest.DropTable(tempTableName);
                else
                    SQLTools.SqlExecuteNonQuery("EXEC sp_rename '" + tempTableName + "', '" + destTbl + "'", sqlDBDest.sqlClass.systemSqlConnection, null);
            }


            return iRetVal;

        }
        /// <summary>
        /// Copies from a database on another SQL Server by connecting to it and delegating the row
        /// transfer to Append. The connection string comes from the origin folder's folder.data.
        /// When the source is ZALRINEX_DB_NAME, it comes instead from the destination folder's
        /// folder.data, with the catalog switched to ZALRINEX_DB_NAME.
        /// </summary>
        internal static int AppendFromOtherSQLServer(SqlDatabase sqlDBDest, SqlDatabase.CopyTableParameters copyTableParameters, int hTableDest)
        {

            bool mustClosehdlDest = false;
            int iRetVal = 0;
            SqlDatabase sqlDBSource = new SqlDatabase();
            string fileDir = Path.GetDirectoryName(copyTableParameters.fileOrigin);
            string destTbl = formatTableName(copyTableParameters.fileDest, sqlDBDest);
            int iDBConnectSource = -1;
            SqlConnectionStringBuilder builder = null;

            if (copyTableParameters.socNameSource != ZALRINEX_DB_NAME)
            {
                FolderXml fileXmlInfoSource = new FolderXml(Path.Combine(fileDir, "folder.data"));
                builder = new SqlConnectionStringBuilder(fileXmlInfoSource.GetConnectionString());
            }
            else
            {
                FolderXml fileXmlInfoSource = new FolderXml(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileDest), "folder.data"));
                builder = new SqlConnectionStringBuilder(fileXmlInfoSource.GetConnectionString());
                // Sets both the builder's catalog and the source object's sqlDatabase to
                // ZALRINEX_DB_NAME.
                builder.InitialCatalog = sqlDBSource.sqlDatabase = ZALRINEX_DB_NAME;
            }
            // fileDir now holds the combined Connect26 parameter, not a directory.
            fileDir = utils.Connect26CombineParam(builder.ConnectionString, Path.GetDirectoryName(copyTableParameters.fileOrigin));
            // Setting serverOrigin makes Append connect with this combined string instead of the
            // origin directory.
            if (copyTableParameters.socNameSource == ZALRINEX_DB_NAME)
                copyTableParameters.serverOrigin = fileDir;

            iRetVal = sqlDBSource.Connect26(fileDir, 1, ref iDBConnectSource);
            if (iRetVal != 0)
                return iRetVal;

            sqlDBSource.pathName = Path.GetDirectoryName(copyTableParameters.fileOrigin);
            if (!sqlDBSource.pathName.EndsWith("\\"))
                sqlDBSource.pathName += '\\';

            if (hTableDest <= 0)
            {
                iRetVal = getTableHandle(sqlDBDest, destTbl, copyTableParameters.fileDest, ref hTableDest, ref mustClosehdlDest);
                if (iRetVal != 0)
                    return iRetVal;

            }

            // Derives the source socShortName and serial from the catalog before Append runs.
            getSQLDBInfoFromConnectionString(builder, sqlDBSource);

            sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableDest);

            iRetVal = Append(sqlDBDest, copyTableParameters, sqlDBSource);

            // The source connection is released after Append, whatever code it returned.
            sqlDBSource.Disconnect(iDBConnectSource);

            sqlDBDest.sqlClass.SQLFlushFileBuffers(hTableDest);

            if (mustClosehdlDest)
                sqlDBDest.CloseIndex(hTableDest);

            return iRetVal;

        }

        /// <summary>
        /// Appends a DBF file into an existing SQL table. It returns 5059 when the DBF file is
        /// missing or the destination table does not exist. The transfer itself is done by Append,
        /// with a new AdsDatabase as the source.
        /// </summary>
        internal static int AppendDbfInSQL(SqlDatabase sqlDB, SqlDatabase.CopyTableParameters copyTableParameters, int hTableTo = 0)
        {

            int iRetVal = 0;
            string destTbl = formatTableName(copyTableParameters.fileDest, sqlDB);
            bool mustClosehdlDest = false;


            if (!File.Exists(copyTableParameters.fileOrigin))
                return 5059;

            if (!sqlDB.sqlClass.SQLTableExists(copyTableParameters.fileDest))
                return 5059;

            // The lookup runs only when no handle was passed. If it finds an open handle, hTableTo
            // is filled and left open; otherwise getTableHandle opens the table and marks it for
            // closing.
            if (hTableTo <= 0 && sqlDB.sqlClass.SQLGetTableHandle(destTbl, ref hTableTo) != 0)
            {
                iRetVal = getTableHandle(sqlDB, destTbl, copyTableParameters.fileDest, ref hTableTo, ref mustClosehdlDest);
                if (iRetVal != 0)
                    return iRetVal;

            }


            sqlDB.sqlClass.SQLFlushFileBuffers(hTableTo);

            iRetVal = Append(sqlDB, copyTableParameters, new AdsDatabase());

            sqlDB.sqlClass.SQLFlushFileBuffers(hTableTo);

            if (mustClosehdlDest)
                sqlDB.CloseIndex(hTableTo);

            return iRetVal;
        }
        /// <summary>
        /// Connects to the origin through Export.connectToDBF, applying sFilter, and appends its
        /// rows to the destination with AppendTable. The result stays 9999 when the connection does
        /// not return 0. Exceptions are caught, leaving whatever value was last assigned.
        /// </summary>
        internal static int Append(SqlDatabase sqlDB, SqlDatabase.CopyTableParameters copyTableParameters, IDatabase dbSource)
        {
            int iRetVal = 9999;
            int adsConnect = 0;
            int hDBF = 0;
            bool mustClosehdlOrigin = false;
            string serverOrigine = "";

            try
            {
                dbSource.tempPath = sqlDB.tempPath;

                Export export = new Export(sqlDB, dbSource);

                export.InitBulkConnection(sqlDB.sqlClass.mySqlConnection);

                // A serverOrigin set by the caller takes precedence over the origin file's
                // directory.
                if (!string.IsNullOrEmpty(copyTableParameters.serverOrigin))
                    serverOrigine = copyTableParameters.serverOrigin;
                else
                    serverOrigine = Path.GetDirectoryName(copyTableParameters.fileOrigin);

                if (export.connectToDBF(serverOrigine,
                                     copyTableParameters.fileOrigin,
                                     copyTableParameters.sFilter,
                                     ref adsConnect,
                                     ref mustClosehdlOrigin,
                                     ref hDBF
                                     ) == 0)
                {
                    iRetVal = export.AppendTable(copyTableParameters, adsConnect, hDBF);

                }


                // Closes the origin only when connectToDBF reported that it opened it.
                if (mustClosehdlOrigin)
                    export.DBSource.CloseTable(adsConnect);
            }
            catch (Exception)
            { }

            return iRetVal;

        }

        /// <summary>
        /// Cleans the file name into a table name and maps it to the SQL temporary-object name when
        /// SQLTools treats the file as a temp table.
        /// </summary>
        internal static string formatTableName(string fileName, SqlDatabase sqlDatabase)
        {
            var tableName = SQLTools.GetCleanTableName(fileName, sqlDatabase);
            if (SQLTools.IsTempTable(fileName, sqlDatabase.sqlClass.sqlData))
                tableName = SQLTools.GetSqlObjTempName(tableName, sqlDatabase.sqlClass.sqlData);
            return tableName;
        }

        /// <summary>
        /// Returns 0 with needToClose false when the table is already open. Otherwise it opens
        /// tablePath on the current connection and returns the open result; needToClose is true
        /// even if that open fails.
        /// </summary>
        internal static int getTableHandle(SqlDatabase db, string tableName, string tablePath, ref int hTable, ref bool needToClose)
        {
            needToClose = false;

            if (db.sqlClass.SQLGetTableHandle(tableName, ref hTable) != 0)
            {
                needToClose = true;

                return db.sqlClass.SQLOpenTable(db.sqlClass.GetHandleForActualConnection(), tablePath, "", AdsTableTypeOptions.ADS_CDX, AdsCharacterTypes.ADS_ANSI, AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING, AdsTableCheckRightsOptions.ADS_CHECKRIGHTS, AdsOpenTableOptions.ADS_DEFAULT, ref hTable);
            }

            return 0;

        }

        /// <summary>
        /// Check and migrate orgFile's content in current database
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="orgPath"></param>
        /// <param name="exception"></param>
        /// <param name="forceOrgUpdate"></param>
        /// <returns></returns>
        public static bool CheckObdalinClassicDB(string connectionString, string orgPath, out Exception exception, bool forceOrgUpdate = false)
        {
            exception = null;

            // Runs the ObdalinClassicDB check with TypeOfUser.None. On failure, exception receives
            // the first recorded error's exception, or stays null when no error was recorded.
            var zalrinexDB = new ObdalinClassicDB(connectionString, orgPath, forceOrgUpdate, UsersAndRolesTools.TypeOfUser.None);

            bool res = zalrinexDB.Start();

            if (!res)
            {
                var errors = zalrinexDB.GetErrors();
                if (errors.Count() > 0)
                    exception = errors.First().exception;
            }

            return res;
        }
        #region Server log

        internal static string GetUsersEncryptCode(string serial)
        {
            // Returns the last 7 characters, for example "ABC1234567" gives "1234567". A shorter
            // serial is returned whole.
            if (serial.Length < 7)
                return serial;

            return serial.Substring(serial.Length - 7);
        }

        #endregion
        #region private function

        private static void getSQLDBInfoFromFolderDataFile(SqlDatabase sqlDatabase)
        {
            string connString;
            // Org.data is read for ZALRINEX_DB_NAME and folder.data for any other company, both
            // from pathName.
            if (!string.IsNullOrEmpty(sqlDatabase.socShortName) && sqlDatabase.socShortName == ZALRINEX_DB_NAME)
            {
                OrgXml fileXmlInfoSource = new OrgXml(Path.Combine(sqlDatabase.pathName, "Org.data"));
                connString = fileXmlInfoSource.GetConnectionString();
            }
            else
            {
                FolderXml fileXmlInfoSource = new FolderXml(Path.Combine(sqlDatabase.pathName, "folder.data"));
                connString = fileXmlInfoSource.GetConnectionString();
            }

            getSQLDBInfoFromConnectionString(new SqlConnectionStringBuilder(connString), sqlDatabase);
        }
        /// <summary>
        /// A catalog of the form "&lt;name&gt;_&lt;number&gt;" gives serial "&lt;number&gt;" and
        /// name "&lt;name&gt;"; "ACME_12" gives "ACME" and "12". Names starting with ZALRINEX_LIC_
        /// keep the full catalog. Catalogs without a numeric suffix leave both fields unchanged.
        /// </summary>
        private static void getSQLDBInfoFromConnectionString(SqlConnectionStringBuilder sqlConnectionStringBuilder, SqlDatabase sqlDatabase)
        {
            int orgID;
            // Parses the text after the last underscore. The serial is the parsed number's string,
            // so "X_007" gives serial "7".
            if (sqlConnectionStringBuilder.InitialCatalog.IndexOf('_') > -1 && int.TryParse(sqlConnectionStringBuilder.InitialCatalog.Substring(sqlConnectionStringBuilder.InitialCatalog.LastIndexOf('_') + 1), out orgID))
            {
                if (sqlConnectionStringBuilder.InitialCatalog.StartsWith("ZALRINEX_LIC_", StringComparison.InvariantCultureIgnoreCase))
                    sqlDatabase.socShortName = sqlConnectionStringBuilder.InitialCatalog;
                else
                    sqlDatabase.socShortName = sqlConnectionStringBuilder.InitialCatalog.Replace("_" + orgID.ToString(), string.Empty);
                sqlDatabase.serial = orgID.ToString();

            }
        }

        #endregion

    }
}
