/*
 * Migrates DBF tables, read through an IDatabase source, into SQL Server tables with SqlBulkCopy,
 * and reports progress through events and most failures through errorList rather than exceptions.
 * Start runs a whole folder migration: it reads selected PARAM rows, runs the eligibility and
 * licence checks, recreates the target database, sends each qualifying file through MigrateTable,
 * runs the DB scripts, then writes folder.data, updates the users table and may zip and delete the
 * copied files. MigrateTable and MigrateUsersDBFLike load a DefTable into actualTable, create the
 * SQL table and indexes, then write FillDataTableFromDbf batches of at most maxRead rows through
 * the shared bulkImport. InitBulkConnection must set sqlConnection before any of these run.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using Obdalin.Database.Interfaces;
using Obdalin.Database.Sql;
using Obdalin.Database.Ads;
using System.Timers;
using System.Windows.Forms;
using System.Diagnostics;
using Obdalin.Database.Class.SQL;
using System.Threading;
using Obdalin.Database.Class;
using System.IO.Compression;

namespace Obdalin.Database.Migration
{
    /// <summary>
    /// Holds one migration's state, so it is shared by every method. This includes the source
    /// handle, the open SQL connection, the current table and the error list. The three
    /// constructors prepare it for a folder migration, a table copy into an existing SqlDatabase,
    /// or a users migration.
    /// </summary>
    public class Export
    {
        /// <summary>
        /// Text the source returns for a blank date under the DD/MM/YYYY format that each
        /// constructor sets. GetData turns it into null instead of parsing it.
        /// </summary>
        private const string EMPTY_DATE = "  /  /    ";
        /// <summary>
        /// Every read goes through this object. Start and CloseSourceConnection disconnect it and
        /// set it to null, so no source reads are possible after either of them has run.
        /// </summary>
        internal IDatabase DBSource;
        /// <summary>
        /// Set only by the table-copy constructor. AppendTable reads destination table layouts and
        /// temp-table names from it.
        /// </summary>
        private SqlDatabase DBDest;
        /// <summary>
        /// Assigned by InitBulkConnection. Bulk copies, CreateTable, CreateIndexes,
        /// CreateViewFromTable and the DB scripts all run on this one connection.
        /// </summary>
        private SqlConnection sqlConnection;
        private string connectionString;
        /// <summary>
        /// Appended to the SQL database name, and passed to GetUsersEncryptCode to unlock the
        /// encrypted users table.
        /// </summary>
        private string serialNumber;
        /// <summary>
        /// True only after the users constructor has run. While it is true, MigrateTable lets table
        /// names that contain a dot through instead of skipping them.
        /// </summary>
        private bool migrateUsers;

        /// <summary>
        /// Connection handle filled by Connect26 in the folder and users constructors. OpenTable
        /// calls and the final Disconnect use it.
        /// </summary>
        internal int adsConnectHdl;
        /// <summary>
        /// MigrateTable and MigrateUsersDBFLike replace this with a fresh instance for each table
        /// through InitSQLBulkCopy. AppendTable creates it only when null and then reuses it,
        /// clearing its mappings on each call.
        /// </summary>
        private SqlBulkCopy bulkImport;

        /// <summary>
        /// Table currently being migrated. The timer and SqlRowsCopied handlers read its counters
        /// to compute progress.
        /// </summary>
        private DefTable actualTable;

        /// <summary>
        /// Path of the users file. Start uses its directory to locate sql.data and passes the path
        /// itself to UpdateUsers.
        /// </summary>
        public string usersPath { get; private set; }
        public string dataPath { get; private set; }
        /// <summary>
        /// Parent folder of the SQL folder. The folder constructor defaults it to the parent of
        /// dataPath. In the users constructor it holds the users DBF path itself, which
        /// MigrateUsersDBFLike opens.
        /// </summary>
        public string destPath { get; private set; }
        /// <summary>
        /// Target catalog, built as sqlFolderName plus "_" plus the serial number. For example,
        /// "SQL-ACME" with serial 1234 gives "SQL-ACME_1234".
        /// </summary>
        public string sqlDatabaseName { get; private set; }
        /// <summary>
        /// Prefix stripped from DBF file names to form table names, and the base of the _param file
        /// names. The users constructor sets it to an empty string.
        /// </summary>
        public string folderName { get; private set; }
        /// <summary>
        /// Database name without the serial suffix. It names the folder created under destPath and
        /// is written to CODESOC in the users table.
        /// </summary>
        public string sqlFolderName { get; private set; }

        /// <summary>
        /// Returns a snapshot copy, so later errors do not appear in an array that was already
        /// read.
        /// </summary>
        public ErrorMigration[] errorsArray
        {
            get
            {
                return errorList.ToArray();
            }
        }
        /// <summary>
        /// Description of the most recently added error, or an empty string when nothing has been
        /// logged.
        /// </summary>
        public string LastError
        {
            get
            {
                if (errorList.Count > 0)
                { return errorList.ElementAt(errorList.Count - 1).description; }
                return "";
            }
        }

        /// <summary>
        /// Signature d'un événement
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void EventArgs(object sender, object e);


        /// <summary>
        /// Evénement "Nouvelle table en cours de migration"
        /// </summary>
        public event EventArgs newTable;
        /// <summary>
        /// Evénement "Progression du traitement de migration de la table en cours"
        /// </summary>
        public event EventArgs tableMigrationProgress;
        /// <summary>
        /// Evénement "fin de migration"
        /// </summary>
        public event EventArgs migrationFinished;
        /// <summary>
        /// Evénement "Nouvelle table en cours de migration"
        /// </summary>
        public event EventArgs logNewTable;
        /// <summary>
        /// Evénement "Fin de table en cours de migration"
        /// </summary>
        public event EventArgs logEndTable;

        /// <summary>
        /// Numbers of rows readed before Activate BulkImport
        /// </summary>
        public int maxRead = 50000;
        /// <summary>
        /// Timer evaluation in ms
        /// </summary>
        public int timerElaspeTime = 500;

        private string csvSeparate = ";";
        /// <summary>
        /// Collects failures instead of throwing them. Start skips its final steps if any entry is
        /// Critical, and returns true only when the list is completely empty.
        /// </summary>
        private List<ErrorMigration> errorList = new List<ErrorMigration>();

        /// <summary>
        /// Num rows in buldimport before call tablemigrationprogress
        /// </summary>
        public int notifybulkafter = 100;

        /// <summary>
        /// Constructor for migration of a DBF folder to a SQL database
        /// </summary>
        public Export(string usersPath, string serialNumber, string folderName, string dbfPath, string connectionString, bool copyFolder  = true,string destinationPath = null, string databaseName ="")
        { 

            // Sets the calling thread's culture to invariant. This affects every later
            // culture-sensitive parse and format on that thread, including the int.Parse calls in
            // GetData.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            this.folderName = folderName;
            this.serialNumber = serialNumber;
            this.usersPath = usersPath;
            this.dataPath = dbfPath;

            // The source is an AdsDatabase rooted at the DBF folder. Table files are later opened
            // by full path through adsConnectHdl.
            DBSource = new AdsDatabase();
            DBSource.pathName = dbfPath;

            // GetData relies on this format: it splits dates on '/' and reads day, month and year
            // in that order.
            DBSource.SetDateFormat("DD/MM/YYYY");
            DBSource.SetEpoch(2000);
            DBSource.ShowDeleted(0);
            DBSource.CacheOpenCursors(0);
            // A blank or whitespace databaseName falls back to folderName before the SQL name is
            // computed.
            if (string.IsNullOrWhiteSpace(databaseName)) {  databaseName = folderName; }
            sqlDatabaseName = GenericTools.computeSQLDataBaseName(dbfPath, databaseName);
            // Without an explicit destination, the SQL folder goes beside the DBF folder. For
            // example, dbfPath C:\Data\ACME gives destPath C:\Data.
            if (string.IsNullOrEmpty(destinationPath))
            { destPath = Directory.GetParent(this.dataPath).FullName; }
            else { destPath = destinationPath; }

            // When the computed name equals the folder name and copyFolder is set, the name gets a
            // "SQL-" prefix so the two folders differ. PadLeft(15) adds only leading spaces and
            // Trim removes them again, so "ACME" becomes "SQL-ACME".
            if (folderName.Equals(sqlDatabaseName) & copyFolder)
            { sqlDatabaseName = ("SQL-" + sqlDatabaseName).PadLeft(15).Trim(); }

            sqlFolderName = sqlDatabaseName;
            sqlDatabaseName = sqlDatabaseName + "_" + serialNumber;

            this.connectionString = connectionString;

            // Connects to the root of the drive that holds the Windows directory, for example
            // "C:\", taken from the machine-level windir variable.
            DirectoryInfo d = new DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine));
            DBSource.Connect26(d.Root.Name, 1, ref adsConnectHdl);
        }
        /// <summary>
        /// constructeur Pour les copies de tables d'une base source vers une base SQL
        /// </summary>
        /// <param name="_sqlDB"></param>
        /// <param name="source"></param>
        public Export(SqlDatabase _sqlDB, IDatabase source)
        {
           
            // Unlike the other constructors, this one neither connects nor opens sqlConnection.
            // AppendTable builds its SqlBulkCopy on sqlConnection, so InitBulkConnection has to be
            // called first.
            DBSource = source;
            DBSource.SetDateFormat("DD/MM/YYYY");
            DBSource.SetEpoch(2000);
            DBSource.ShowDeleted(0);
            DBSource.CacheOpenCursors(0);
            DBDest = _sqlDB;
        }

        /// <summary>
        /// constructeur Pour les Mirgrations de users.dbf ou users.sql vers table users dans une bdd SQL
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="destinationPath"></param>
        /// <param name="serialnumber"></param>
        /// <param name="usersPath"></param>
        public Export(string connectionString, string destinationPath, string serialnumber, string usersPath) 
        {
            DBSource = null;
            DBSource = new AdsDatabase();
            // The source is rooted at the users file's directory. The users file path itself is
            // kept in destPath, where MigrateUsersDBFLike expects it.
            DBSource.pathName = Path.GetDirectoryName(usersPath); 
            DBSource.SetDateFormat("DD/MM/YYYY");
            DBSource.SetEpoch(2000);
            DBSource.ShowDeleted(0);
            DBSource.CacheOpenCursors(0);
            DirectoryInfo d = new DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine));
            DBSource.Connect26(d.Root.Name, 1, ref adsConnectHdl);
            this.connectionString = connectionString;
            destPath = destinationPath;
            serialNumber = serialnumber;
            folderName = "";
            // Makes MigrateTable accept dotted table names for the user-related tables migrated
            // later.
            migrateUsers = true;
        }

        /// <summary>
        /// Finds the handle of a table that is already open by comparing the file name the source
        /// reports against tableFullPath. It asks for up to 99 open tables and returns 0 when none
        /// matches, which callers treat as "not open".
        /// </summary>
        internal int getTableHandleFromFullPath(IDatabase db, string tableFullPath, int hConnection = 0)
        {
            int result = 0;
            int tableCount = 99;
            int[] tables;
            tables = new int[tableCount];
            db.GetAllTable(ref tableCount, ref tables, hConnection);
            for (var i = 0; i < tableCount; i++)
            {
                var tableFileLength = 255;
                string tableFileName = new String(' ', tableFileLength);
                db.GetTableFileName(tables[i], 3, ref tableFileName,  ref tableFileLength);
                // GetTableFileName returns a padded buffer plus its real length. The comparison
                // uses only that prefix and is an exact, case-sensitive match, so the path must be
                // spelled as the source reports it.
                if (tableFileName.Substring(0, tableFileLength).Equals(tableFullPath))
                {
                    result = tables[i];
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Connexion to a DBF using ADSDatabase
        /// </summary>
        /// <param name="serverName">X:\</param>
        /// <param name="fileToCopy">FULLPATH OF DBF </param>
        /// <param name="filter">Expression csv</param>
        /// <param name="handleSource">Outparam False if fail</param>
        /// <param name="manualyCloseDB">existing handle if dbf using by obdalin, true if open by tools</param>
        /// <param name="hIndexSource">index handle to order to recuperate result</param>
        /// <returns>adsconnection handle</returns>
        internal int connectToDBF(string serverName, string fileToCopy, string filter, ref int handleSource, ref bool manualyCloseDB, ref int hIndexSource)
        {
            // Returns the source error code: AX_NO_ERROR on success, otherwise the code from the
            // failing connect, open or filter call. handleSource is reset to 0 first, so a failure
            // before the table is found leaves it at 0.
            int connectRes = 9999;
            int adsConnectionHandleSource = -1;
            handleSource = 0;
            // Reuses an existing connection to serverName when one is found, and opens a new one
            // only when FindConnection25 reports an error.
            connectRes = DBSource.FindConnection25(serverName, ref adsConnectionHandleSource);
            if (connectRes != (int)enumAxErrorCode.AX_NO_ERROR)
            {
                connectRes = DBSource.Connect26(serverName, 1, ref adsConnectionHandleSource);
            }
            if (connectRes != (int)enumAxErrorCode.AX_NO_ERROR)
            {
                return connectRes;
            }
            // A table that is already open is reused. Only a table this method opens itself sets
            // manualyCloseDB to true. The flag is never set to false here, so otherwise it keeps
            // the caller's value.
            handleSource = getTableHandleFromFullPath(DBSource, fileToCopy, adsConnectionHandleSource);
            if (handleSource == 0)
            {
                manualyCloseDB = true;
                connectRes = DBSource.OpenTable(adsConnectionHandleSource, fileToCopy, "", 2, 1, 0, 2, 4, ref handleSource);
                if (connectRes != (int)enumAxErrorCode.AX_NO_ERROR)
                {
                    return connectRes;
                }
            }

            // Without a filter the method returns right after the table is obtained, leaving both
            // the record position and hIndexSource untouched.
            if (!String.IsNullOrEmpty(filter) && handleSource != 0)
            {
                DefDbfIndex[] indexes = GetIndexesInfo(handleSource, DBSource);

                // With at least one index, the first index becomes the read order, its handle is
                // returned in hIndexSource, and the filter is applied. With no index, the table is
                // only moved to its top and the filter is not set.
                if (connectRes == (int)enumAxErrorCode.AX_NO_ERROR && indexes != null && indexes.Length != 0)
                {
                    DBSource.GetIndexHandle(handleSource, indexes[0].name, ref hIndexSource);
                    DBSource.GotoTop(hIndexSource);
                    connectRes = DBSource.SetFilter(handleSource, filter);
                    DBSource.GotoTop(hIndexSource);
                }
                else
                {
                    DBSource.GotoTop(handleSource);
                }
            }
            return connectRes;
        }
        /// <summary>
        /// Convenience overload that wraps a connection string in a new SqlConnection.
        /// </summary>
        internal void InitBulkConnection(string cs)
        {
            InitBulkConnection(new SqlConnection(cs));
        }
        internal void InitBulkConnection(SqlConnection sqlConnect)
        {
            try
            {
                // The field is assigned before Open. If opening fails, sqlConnection still holds
                // the unopened connection, and the failure appears only as a Critical entry in
                // errorList.
                sqlConnection = sqlConnect;
                if (sqlConnect.State != ConnectionState.Open)
                {
                    sqlConnection.Open();
                }
            }
            catch (SqlException e)
            {
                errorList.Add(new ErrorMigration("InitBulkConnection : " + e.Message, MigrationErrorLevel.Critical, e));

            }
            catch (Exception e)
            {
                errorList.Add(new ErrorMigration("InitBulkConnection : " + e.Message, MigrationErrorLevel.Critical, e));
            }
        }

        /// <summary>
        /// Replaces bulkImport for the table in actualTable. Notifications and batch size scale
        /// with the row count. For example, rowCount 1200 gives NotifyAfter 12 and BatchSize 1201,
        /// while rowCount 200000 with maxRead 50000 gives NotifyAfter 500 and BatchSize 50000.
        /// </summary>
        private void InitSQLBulkCopy()
        {
            bulkImport = null;
            bulkImport = new SqlBulkCopy(sqlConnection);
            bulkImport.BulkCopyTimeout = 240;
            // The integer division yields 0 for tables under 100 rows. SqlBulkCopy treats
            // NotifyAfter 0 as no notifications, so such tables report progress only from the read
            // side.
            bulkImport.NotifyAfter = actualTable.rowCount < maxRead ? actualTable.rowCount / 100 : maxRead / 100;
            bulkImport.SqlRowsCopied += BulkImport_SqlRowsCopied;
            // The name is bracket-quoted because table names can contain a backslash, for example
            // "ARCH\CLIENT", when built from a subfolder path.
            bulkImport.DestinationTableName = "[" + actualTable.name + "]";
            bulkImport.BatchSize = actualTable.rowCount < maxRead ? actualTable.rowCount + 1 : maxRead;
        }

        /// <summary>
        /// Migrates one DBF file into a new SQL table named by GetTableNameFromDbfFile unless
        /// tableNewName is given. It raises newTable and logNewTable first and logEndTable at the
        /// end. Only a CreateTable failure returns false; every other problem is logged and the
        /// method still returns true.
        /// </summary>
        internal bool MigrateTable(string file, string tableNewName = "")
        {
            System.Timers.Timer timer = new System.Timers.Timer(timerElaspeTime);
            timer.Elapsed += Timer_Elapsed;
            timer.AutoReset = true;

            if (newTable != null)
            { newTable(this, file); }

            if (logNewTable != null)
            { logNewTable(this, file); }

            try
            {
                actualTable = GetDefTableFromDbf(file, tableNewName);
                bool skipTable = false;

                // Rejects empty names and names that contain a dot, unless they end in .org or
                // .old. For example, "CLIENT.BAK" is skipped with a Warning, while "CLIENT.OLD"
                // goes on. During a users migration the check logs nothing and the table is not
                // skipped.
                if ((actualTable.name.Contains('.') && !actualTable.name.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase) && !actualTable.name.EndsWith(".old", StringComparison.InvariantCultureIgnoreCase)) || string.IsNullOrEmpty(actualTable.name))
                {
                    if (!migrateUsers)
                    { errorList.Add(new ErrorMigration("Invalid table name : '" + actualTable.name + "' for file " + file, MigrationErrorLevel.Warning, new Exception(". is not allowed for a table name"))); skipTable = true; }
                }

                if (!skipTable)
                {
                    // A table without fields gets a Warning, and no SQL table is created for it.
                    if (actualTable.fields.Length == 0)
                    {
                        errorList.Add(new ErrorMigration("table " + actualTable.name + " have not field description", MigrationErrorLevel.Warning, new Exception("table have not field description")));
                    }
                    else
                    {
                        // The bulk copy is built before the SQL table exists. It needs
                        // actualTable.rowCount and name, which GetDefTableFromDbf has just filled
                        // in.
                        InitSQLBulkCopy();
                        foreach (DataColumn c in actualTable.dataTable.Columns)
                        {
                            // A field of an unmapped type (object column) has no SQL column.
                            if (c.DataType != typeof(object))
                                bulkImport.ColumnMappings.Add(new SqlBulkCopyColumnMapping(c.ColumnName, c.ColumnName));
                        }

                        // Returning here skips logEndTable and the close of the source handle
                        // below.
                        if (!CreateTable(actualTable)) { return false; }

                        // PARAM gets an indexed view through CreateViewFromTable instead of the
                        // computed-column indexes that other tables get. In both cases the indexes
                        // are built before any row is loaded.
                        if (actualTable.name.Equals("PARAM", StringComparison.CurrentCultureIgnoreCase))
                        { CreateViewFromTable(actualTable); }
                        else
                        {
                            CreateIndexes(actualTable);
                        }

                        // Batches are read and written until the read position passes the record
                        // count or a batch comes back empty. A failed WriteToServer is logged and
                        // the loop goes on with the next batch, so one bad batch does not stop the
                        // table.
                        while (actualTable.actualRow <= actualTable.rowCount)
                        {
                            FillDataTableFromDbf(actualTable);
                            if (actualTable.dataTable.Rows.Count == 0)
                            { break; }

                            try
                            {
                                bulkImport.WriteToServer(actualTable.dataTable);
                            }
                            catch (Exception e)
                            {
                                // Approximates where the failed batch began by subtracting one
                                // maxRead from rowsMigrated, floored at 0. For example, 120000
                                // migrated rows give "70000@120000" in the message.
                                int num = (actualTable.rowsMigrated - maxRead) < 0 ? 0 : (actualTable.rowsMigrated - maxRead);
                                errorList.Add(new ErrorMigration(string.Format("Table {0} in batch row {1}@{2} : {3} => check dbf fields values", actualTable.name, num, actualTable.rowsMigrated, e.Message), MigrationErrorLevel.Critical, e));
                            }
                        }
                    }
                }
                // The _param file was opened by Start under the alias PARAM, so it is left open
                // here. It is closed by CloseAllTables in Start's finally block.
                if (actualTable.adsHandle > 0 && !@file.EndsWith("_param.dbf", StringComparison.InvariantCultureIgnoreCase))
                {
                    DBSource.CloseTable(actualTable.adsHandle);
                }
            }
            catch (Exception e)
            {
                // An exception anywhere above, including in GetDefTableFromDbf, is logged as
                // Critical, and the method still goes on to return true.
                errorList.Add(new ErrorMigration(file + " : " + e.Message, MigrationErrorLevel.Critical, e));
            }

            timer.Stop();

            if (logEndTable != null)
            { logEndTable(this, file); }

            return true;
        }
        /// <summary>
        /// Appends every row of a source table to an existing table in DBDest, reading through
        /// handleSource or hIndexSource. Returns 0 once the copy loop ends, and 9999 when the name
        /// is invalid, the table has no fields, or an exception occurs. Failed batches are logged
        /// but still lead to a return of 0.
        /// </summary>
        internal int AppendTable(SqlDatabase.CopyTableParameters copyTableParameters, int handleSource, int hIndexSource)
        {
            if (newTable != null)
            { newTable(this, copyTableParameters.fileOrigin); }

            // Temp-table handling is decided by the destination name for both sides, so the origin
            // name is also mapped to its SQL temp name when the destination is temporary.
            string destTableName = SQLTools.GetCleanTableName(copyTableParameters.fileDest, DBDest);
            if (SQLTools.IsTempTable(copyTableParameters.fileDest, DBDest.sqlClass.sqlData))
                destTableName = SQLTools.GetSqlObjTempName(destTableName, DBDest.sqlClass.sqlData);

            string originTableName;
            // For a .org origin, the bare file name without extension is used. Any other origin is
            // cleaned against the source company and path.
            if (Path.GetExtension(copyTableParameters.fileOrigin).Equals(".org", StringComparison.InvariantCultureIgnoreCase))
                originTableName = Path.GetFileNameWithoutExtension(Path.GetFileName(copyTableParameters.fileOrigin));
            else
                originTableName = SQLTools.GetCleanTableName(copyTableParameters.fileOrigin, copyTableParameters.socNameSource, DBSource.pathName);
            if (SQLTools.IsTempTable(copyTableParameters.fileDest, DBDest.sqlClass.sqlData))
                originTableName = SQLTools.GetSqlObjTempName(originTableName, DBDest.sqlClass.sqlData);

            try
            {
                // The destination DefTable supplies the SQL column layout. The source's handle,
                // position, row count and indexes are then copied onto it, so FillDataTable reads
                // source records into destination-shaped rows.
                DefTable destTable = GetDefTable(DBDest, copyTableParameters.fileDest, destTableName);

                actualTable = GetDefTable(DBSource, copyTableParameters.fileOrigin, originTableName, handleSource, hIndexSource);
                destTable.adsHandle = handleSource;
                // When the source is itself a SqlDatabase, reading goes through the index handle
                // if one was given, so rows come in index order.
                if ((DBSource is SqlDatabase) && hIndexSource != 0)
                    destTable.adsHandle = hIndexSource;
                destTable.actualRow = actualTable.actualRow;
                destTable.rowCount = actualTable.rowCount;
                destTable.indexes = actualTable.indexes;
                // Unlike MigrateTable, this check rejects any dotted name, including ones ending
                // in .org or .old.
                if (destTable.name.Contains('.') || string.IsNullOrEmpty(destTable.name))
                {
                    errorList.Add(new ErrorMigration("Invalid table name : '" + destTable.name + "' for file " + copyTableParameters.fileDest, MigrationErrorLevel.Warning, new Exception(". is not allowed for a table name")));
                }
                else if (destTable.fields.Length == 0)
                {
                    errorList.Add(new ErrorMigration("table " + actualTable.name + " have not field description", MigrationErrorLevel.Warning, new Exception("table have not field description")));
                }
                else
                {
                    // No NotifyAfter or SqlRowsCopied handler is set on this path. Progress here
                    // comes only from FillDataTable calling TableProgress.
                    if (bulkImport == null)
                    {
                        bulkImport = new SqlBulkCopy(sqlConnection);
                        bulkImport.BulkCopyTimeout = 240;
                    }
                    bulkImport.DestinationTableName = "[" + destTable.name + "]";
                    // Mappings are cleared first because bulkImport may still hold the previous
                    // table's columns from an earlier AppendTable call.
                    bulkImport.ColumnMappings.Clear();
                    foreach (DataColumn c in destTable.dataTable.Columns)
                    {
                        bulkImport.ColumnMappings.Add(new SqlBulkCopyColumnMapping(c.ColumnName, c.ColumnName));
                    }
                    // Rewinds before reading, so the copy starts from the first record in the
                    // order of destTable.adsHandle. FillDataTable never repositions by itself.
                    DBSource.GotoTop(destTable.adsHandle);
                    while (destTable.actualRow <= destTable.rowCount)
                    {
                        FillDataTable(destTable);
                        if (destTable.dataTable.Rows.Count == 0)
                        { break; }

                        try
                        {
                            bulkImport.WriteToServer(destTable.dataTable);
                        }
                        catch (Exception e)
                        {
                            int num = (actualTable.rowsMigrated - maxRead) < 0 ? 0 : (actualTable.rowsMigrated - maxRead);
                            errorList.Add(new ErrorMigration(string.Format("Table {0} in batch row {1}@{2} : {3} => check dbf fields values", actualTable.name, num, actualTable.rowsMigrated, e.Message), MigrationErrorLevel.Critical, e));

                        }
                    }
                    return 0;
                }
            }
            catch (Exception e)
            {
                errorList.Add(new ErrorMigration(copyTableParameters.fileOrigin + " : " + e.Message, MigrationErrorLevel.Critical, e));
            }

            return 9999;
        }
        /// <summary>
        /// Runs the folder migration in this order: PARAM read, eligibility check, licence user
        /// check, sql.data setup, database recreation, table loop and scripts, source and
        /// connection cleanup, then the post steps. It raises migrationFinished with the errors and
        /// returns true only when errorList is empty, so a single Warning makes it false.
        /// </summary>
        public bool Start()
        {
            List<string> migratedTable = new List<string>();
            List<string> tableToCopy = new List<string>();
            int nbTable = 0;
            Dictionary<string, string> obdalinSetPR = new Dictionary<string, string>();
            // Only PARAM rows with these IDs, compared trimmed and upper-cased, are collected and
            // passed to the eligibility check.
            List<string> paramsToCheck = new List<string> { "LEGISLATION", "ASKINTRASTAT", "ISSETPR", "ISFORFAIT"};

            System.Timers.Timer timer = new System.Timers.Timer(timerElaspeTime);
            try
            {
                // The migration needs "<folderName>_param.dbf" and its .cdx index directly in
                // dataPath. If either is missing, Start logs a Critical error and returns false
                // before anything is created.
                string[] paramFiles = Directory.GetFiles(dataPath, folderName + "_param.dbf", SearchOption.TopDirectoryOnly);
                if (paramFiles.Length == 0)
                {
                    errorList.Add(new ErrorMigration("Folder param.dbf is not found", MigrationErrorLevel.Critical, new Exception( )));
                    return false;
                }
                string[] paramIndexCheck = Directory.GetFiles(dataPath, folderName + "_param.cdx", SearchOption.TopDirectoryOnly);
                if (paramIndexCheck.Length == 0)
                {
                    errorList.Add(new ErrorMigration("param.dbf haven't index, please reindex folder before migrate", MigrationErrorLevel.Critical, new Exception( )));
                    return false;
                }
                var exclusiveExeclusivity = 0;
                // Opens the param file under the alias PARAM and reports any failure as the folder
                // being in use. The handle stays open, and GetDefTableFromDbf later takes it with
                // GetTableHandle instead of opening the file again.
                if (DBSource.OpenTable(adsConnectHdl, paramFiles[0], "PARAM", 2, 1, 0, 2, 1, ref exclusiveExeclusivity) !=((int)enumAxErrorCode.AX_NO_ERROR))
                {
                    errorList.Add(new ErrorMigration("Folder param.dbf cannot be locked, you must be alone in folder for the migration", MigrationErrorLevel.Critical, new Exception()));
                    return false;
                }
                DBSource.GotoTop(exclusiveExeclusivity);
                int eof = 0;
                DBSource.AtEOF(exclusiveExeclusivity, ref eof);
                // Reads every PARAM record from the top until end of file.
                while (eof != (int)enumAxBasics.AX_TRUE)
                {
                    string id = "";
                    int stringLengthId = 255;
                    string valueField = "";
                    int stringLengthValueField = 255;
                    string value = "";
                    // GetString fills a padded buffer and returns the real length in the ref
                    // argument, so Substring keeps only the real text.
                    DBSource.GetString(exclusiveExeclusivity, "ID", ref id, ref stringLengthId, 0);
                    id = id.Substring(0, stringLengthId);
                    DBSource.GetString(exclusiveExeclusivity, "VALUE", ref valueField, ref stringLengthValueField, 0);
                    value = valueField.Substring(0, stringLengthValueField);
                    // The buffer and its length are reset before reading VALUEEXT, because the
                    // previous call overwrote the length. The full value is VALUE followed by
                    // VALUEEXT, trimmed only at its ends.
                    valueField = "";
                    stringLengthValueField = 255;
                    DBSource.GetString(exclusiveExeclusivity, "VALUEEXT", ref valueField, ref stringLengthValueField, 0);
                    value = value + valueField.Substring(0, stringLengthValueField);
                    if (paramsToCheck.Contains(id.Trim().ToUpper()))
                    {
                        // Dictionary.Add throws on a repeated ID. The catch below then turns that
                        // into the generic "Error when trying to open PARAM" failure.
                        obdalinSetPR.Add(id.Trim().ToUpper(), value.Trim());
                    }
                    DBSource.Skip(exclusiveExeclusivity,(int)enumAxConstants.AX_SKIPFORWARD);
                    DBSource.AtEOF(exclusiveExeclusivity, ref eof);
                }
            }
            catch 
            {

                errorList.Add(new ErrorMigration("Error when trying to open PARAM", MigrationErrorLevel.Critical, new Exception()));
                return false;
            }

            //Check if dbf folder is eligible to migrate
            (bool canBeMigrated, string strFolder) chkWBDBFCanBeMigrated = SQLTools.CheckObdaLinDBFCanBeMigrated(dataPath, folderName, obdalinSetPR);
            // A refusal stores the message returned by the check as a Critical error and
            // disconnects the source before returning.
            if (chkWBDBFCanBeMigrated.canBeMigrated == false)
            {
                errorList.Add(new ErrorMigration(chkWBDBFCanBeMigrated.strFolder, MigrationErrorLevel.Critical, new Exception(chkWBDBFCanBeMigrated.strFolder)));
                CloseSourceConnection();
                return false;
            }

            //Check the licence server user for the serial number
            SqlConnection cnnServerPrefix = new SqlConnection(connectionString);
            // Opens the server connection from the caller's connection string, which the licence
            // user check needs.
            cnnServerPrefix.Open();

            (bool hasUserSerial, string strConnectionStringNewUser) chkUserSerial = UsersAndRolesTools.CheckObdalinLicenceServerUser(cnnServerPrefix, serialNumber.ToString());
            // The check returns a connection string for the serial number's server user. From here
            // on it replaces connectionString for all SQL work.
            if (chkUserSerial.hasUserSerial == false)
            {
                cnnServerPrefix.Close();
                errorList.Add(new ErrorMigration(chkUserSerial.strConnectionStringNewUser, MigrationErrorLevel.Critical, new Exception(chkUserSerial.strConnectionStringNewUser)));
                CloseSourceConnection();
                return false;
            }
            connectionString = chkUserSerial.strConnectionStringNewUser;

            SqlConnectionStringBuilder chnStringDest = new SqlConnectionStringBuilder(connectionString);
            // Initialises sql.data beside the users file with the server, user ID and password
            // taken from the new connection string.
            SqlXml sqlDataFile = new SqlXml(Path.Combine(Path.GetDirectoryName(usersPath), "sql.data"));
            sqlDataFile.InitializeOrgData(Path.GetDirectoryName(usersPath), chnStringDest.DataSource, chnStringDest.UserID, chnStringDest.Password, false);

            // CreateDatabase drops any database of the same name before creating it, so earlier
            // data under sqlDatabaseName is lost.
            if (!CreateDatabase(sqlDatabaseName, connectionString))
            {
                cnnServerPrefix.Close();
                CloseSourceConnection();
                return false;
            }
            cnnServerPrefix.Close();

            try
            {
                // Later SQL work targets the new database through chnStringDest, which the post
                // steps reuse.
                chnStringDest.InitialCatalog = sqlDatabaseName;
                InitBulkConnection(chnStringDest.ConnectionString);

                // Collects .dbf and .old files from dataPath and all of its subfolders.
                string[] fileToCopieArray = new string[] { "*.dbf", "*.old" };
                List<string> filesToCopie = new List<string>();
                foreach (string t in fileToCopieArray)
                {
                    filesToCopie.AddRange(System.IO.Directory.GetFiles(dataPath, t, System.IO.SearchOption.AllDirectories));
                }
                int result;
                //Migrate dbf files
                foreach (string file in filesToCopie)
                {
                    // Skips copies, names ending in ")", error tables, USERSLOG, files with no
                    // base name, and anything whose path starts with the LINK folder under
                    // dataPath.
                    if (!file.EndsWith("COPY.DBF", StringComparison.InvariantCultureIgnoreCase) &&
                        !file.EndsWith(").DBF", StringComparison.InvariantCultureIgnoreCase) &&
                        !file.EndsWith("ERROR.DBF", StringComparison.InvariantCultureIgnoreCase) &&
                        !file.EndsWith("ERR.DBF", StringComparison.InvariantCultureIgnoreCase) &&
                        !file.EndsWith("USERSLOG.DBF", StringComparison.InvariantCultureIgnoreCase) &&
                        !file.EndsWith("\\.DBF", StringComparison.InvariantCultureIgnoreCase) &&
                        !file.EndsWith("\\ .DBF", StringComparison.InvariantCultureIgnoreCase) &&
                        !file.StartsWith(Path.Combine(this.dataPath,"LINK"), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // File names with more than one dot, such as "a.b.dbf", are skipped.
                        // MustMigrateFile decides for the rest.
                        if (Path.GetFileName(file).Count(x => x == '.') <= 1 && SQLTools.MustMigrateFile(dataPath, file, folderName))
                        {
                            if (newTable != null)
                            { newTable(this, file); }
                            // A true result only means CreateTable succeeded. The table name and
                            // file path are recorded for the table count check and for the backup
                            // and delete step.
                            if (MigrateTable(file))
                            {
                                nbTable++;
                                migratedTable.Add(GetTableNameFromDbfFile(file));
                                tableToCopy.Add(file);
                            }
                            else
                            {
                                Trace.WriteLine(file + " migration error");
                            }
                        }
                    }
                }
                // Runs the DB scripts on the same connection and adds the number they report to
                // nbTable, which the count check message later shows.
                GenericTools.CreateSqlScript(GenericTools.GetScriptsArray("DB"), sqlConnection, ref errorList, out result);
                nbTable = nbTable + result;
            }
            catch (Exception e)
            {
                errorList.Add(new ErrorMigration("open connexion : " + e.Message, MigrationErrorLevel.Critical, e));
            }
            finally
            {
                // Cleanup runs even after an exception in the table loop. The source is
                // disconnected and set to null, and the bulk connection is closed, so the post
                // steps open their own SQL connection.
                timer.Elapsed -= Timer_Elapsed;
                timer.Close();
                if (DBSource != null)
                {
                    DBSource.CloseAllTables();
                    DBSource.Disconnect(adsConnectHdl);
                    DBSource = null;
                    GC.Collect();
                }
                if (sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                }
            }

            //Update Users.dbf and Folder.data
            if (errorList.Count(x => x.level == MigrationErrorLevel.Critical) == 0)
            {
                Obdalin.Database.BrideVio db1 = new BrideVio();
                db1.TypeOfConnection = "SQL";
                db1.HandleStart = 700000;
                ((SqlDatabase)db1.database).sqlServerAddress = chnStringDest.DataSource;
                int connectionDB = 0;

                connectionString = chnStringDest.ConnectionString;

                // Connects to the new database by combining the connection string with dataPath
                // into the single Connect26 parameter.
                db1.Connect26(GenericTools.utils.Connect26CombineParam(chnStringDest.ConnectionString, this.dataPath), 0, ref connectionDB);

                // This local connection belongs to db1. It shadows the field, which was closed in
                // the finally block above.
                SqlConnection sqlConnection = ((SqlDatabase)db1.database).sqlClass.mySqlConnection;
                int nbTable1 = 0;
                StringBuilder tableNotMigrate = new StringBuilder();
                SqlCommand sqlCommand = new SqlCommand("select name from sys.tables", sqlConnection);
                SqlDataReader sqlReader = sqlCommand.ExecuteReader();
                // Counts SQL tables whose names are in migratedTable and lists the others, except
                // lockRecord. Any listed table produces a Warning. For example, "(40/43)" means 40
                // tables matched while the loop and scripts counted 43.
                while (sqlReader.Read())
                {
                    if (migratedTable.Contains(sqlReader.GetString(0))) { nbTable1++; }
                    else { if (!sqlReader.GetString(0).Equals("lockRecord", StringComparison.InvariantCultureIgnoreCase)) { tableNotMigrate.AppendLine(sqlReader.GetString(0)); } }
                }
                sqlReader.Close();

                if (!string.IsNullOrEmpty(tableNotMigrate.ToString()))
                {
                    errorList.Add(new ErrorMigration($"Count table in SQL database is not equals with table export counter ({nbTable1}/{nbTable})\n\n" + tableNotMigrate.ToString(), MigrationErrorLevel.Warning, null));
                }

                // folder.data is written into destPath\sqlFolderName. If this fails, the users
                // update and the backup are skipped and a Critical error is logged.
                if (FolderXml.CreateFolderXml(Path.Combine(destPath, sqlFolderName,"folder.data"), chnStringDest.ConnectionString, db1, connectionDB))
                {
                    // A failed users update is logged as Critical, but the backup below still
                    // runs.
                    if (!UpdateUsers(usersPath, serialNumber))
                    {
                        errorList.Add(new ErrorMigration("cannot update users.dbf " + dataPath, MigrationErrorLevel.Critical, null));
                    }
                    // Original files are zipped and deleted only when the SQL folder path equals
                    // dataPath as a plain string comparison, so a difference in case or a trailing
                    // separator skips this step.
                    if( Path.Combine(destPath, sqlFolderName) == this.dataPath)
                    {
                        if( !Directory.Exists(Path.Combine(dataPath,"BackupMigration")))
                        {        
                            Directory.CreateDirectory(Path.Combine(dataPath, "BackupMigration"));
                        }
                        // The zip name carries the time to the second, and an existing file with
                        // that name is deleted first.
                        string zipPath = Path.Combine(dataPath, "BackupMigration", string.Format("Migration_{0}",DateTime.Now.ToString("yyyyMMdd_HHmmss")) + ".zip");
                        if (File.Exists(zipPath))
                        {
                            File.Delete(zipPath);
                        }
                        using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                        {
                            foreach (string file in tableToCopy)
                            {
                                if( System.IO.File.Exists(file) == true)
                                {
                                    ZipFileExtensions.CreateEntryFromFile(archive, file, Path.GetFileName(file));
                                    // Companion .cdx and .fpt files are found by lower-casing the
                                    // path and replacing ".dbf". This works because Windows file
                                    // names ignore case.
                                    if (System.IO.File.Exists(file.ToLower().Replace(".dbf", ".cdx")))
                                    {
                                        ZipFileExtensions.CreateEntryFromFile(archive, file.ToLower().Replace(".dbf", ".cdx"), Path.GetFileName(file.ToLower().Replace(".dbf", ".cdx")));
                                    }
                                    if (File.Exists(file.ToLower().Replace(".dbf", ".fpt")))
                                    {
                                        ZipFileExtensions.CreateEntryFromFile(archive, file.ToLower().Replace(".dbf", ".fpt"), Path.GetFileName(file.ToLower().Replace(".dbf", ".fpt")));
                                    }
                                }
                            }
                        }
                        // Files are deleted only after the using block has closed the archive, and
                        // only those that MigrateTable reported as migrated.
                        foreach (string file in tableToCopy)
                        {
                            if (System.IO.File.Exists(file) == true)
                            { 
                                System.IO.File.Delete(file);
                                if (System.IO.File.Exists(file.ToLower().Replace(".dbf", ".cdx")))
                                {
                                    System.IO.File.Delete(file.ToLower().Replace(".dbf", ".cdx"));
                                }
                                if( File.Exists(file.ToLower().Replace(".dbf",".fpt")))
                                {
                                    File.Delete(file.ToLower().Replace(".dbf", ".fpt"));
                                }
                            }
                        }

                    }

                }
                else
                {
                    errorList.Add(new ErrorMigration("cannot generate folder.data into path: " + dataPath, MigrationErrorLevel.Critical, null));
                }
            }

            if (migrationFinished != null)
            {
                migrationFinished(this, errorList.ToArray());
            }
            // Warnings count here too, so a run that only logged Warnings still returns false even
            // though all post steps ran.
            return errorList.Count == 0;
        }

        /// <summary>
        /// The null check makes repeated calls harmless. After the first call, DBSource is null.
        /// </summary>
        private void CloseSourceConnection()
        {
            if (DBSource != null)
            {
                DBSource.CloseAllTables();
                DBSource.Disconnect(adsConnectHdl);
                DBSource = null;
            }
        }

        /// <summary>
        /// When no table is set yet, a trace line records the source, target folder and server.
        /// That line reads sqlConnection.DataSource.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (actualTable != null)
            {
                TableProgress();
            }
            else
                Trace.WriteLine("Prepare Migrate " + dataPath + " in " + sqlFolderName + " on " + sqlConnection.DataSource);
        }

        private void BulkImport_SqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
        {
            // Each notification adds NotifyAfter rows, so rowsMigrated grows in steps of that size
            // and lags the real count by up to one step.
            actualTable.rowsMigrated += bulkImport.NotifyAfter;
            if (actualTable != null)
            {
                TableProgress();
            }
        }

        /// <summary>
        /// Progress counts reading and writing as one half each: percent = (actualRow +
        /// rowsMigrated) × 100 / (2 × rowCount). For example, 1000 rows read and 500 written out of
        /// 1000 gives 75. Division is decimal, so fractional changes also raise
        /// tableMigrationProgress. Tables with zero rows never report.
        /// </summary>
        private void TableProgress()
        {
            if (actualTable.rowCount > 0 && ((actualTable.actualRow + actualTable.rowsMigrated) * 100) / (decimal)(2 * actualTable.rowCount) != actualTable.currentPercent)
            {
                actualTable.currentPercent = ((actualTable.actualRow + actualTable.rowsMigrated) * 100) / (decimal)(2 * actualTable.rowCount);
                if (tableMigrationProgress != null)
                {
                    tableMigrationProgress.Invoke(this, actualTable.currentPercent);
                }
                Trace.WriteLine(string.Format("{0} : {1}/{2} (READED {3})", actualTable.name, actualTable.rowsMigrated, actualTable.rowCount, actualTable.actualRow));
            }
        }

        /// <summary>
        /// Connects to master, drops the database if it already exists after forcing single-user
        /// mode with immediate rollback, and then runs the create expression. Returns false and
        /// logs a Critical error on any failure, and the connection is closed either way.
        /// </summary>
        public bool CreateDatabase(string database, string connectionString)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            builder.InitialCatalog = database;

            bool result = false;
            SqlConnection Conn = null;
            bool bDatabaseExists = false;
             
            try
            {                
                bDatabaseExists = SQLClass.DatabaseExists(builder.ConnectionString, database);
                // Doubles ']' so the name stays inside the bracket quoting of the ALTER and DROP
                // statements. The create expression receives the raw name.
                string quotedDatabase = database.Replace("]", "]]");
                builder.InitialCatalog = "master";
                Conn = new SqlConnection(builder.ConnectionString);
                Conn.Open();
                SqlCommand cmd = new SqlCommand((bDatabaseExists ? "ALTER DATABASE [" + quotedDatabase + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE\r\n                                                     DROP DATABASE IF EXISTS [" + quotedDatabase + "]" : "") +
                                                "\r\n                                        " + SQLTools.GetSQLCreateDatabaseExpr(database, true, true), Conn);
                cmd.ExecuteNonQuery();
                result = true;
                
            }
            catch (Exception e)
            {
                result = false;
                errorList.Add(new ErrorMigration("Create database " + database + " :" + e.Message, MigrationErrorLevel.Critical, e));

            }
            finally
            {
                if (Conn != null && Conn.State == ConnectionState.Open)
                {
                    Conn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Records where the migrated folder now lives. It opens the users table, finds or appends
        /// the SYSTEM record for sqlFolderName, sets PATH and saves. Returns false when the table
        /// cannot be opened, the append fails, or PATH cannot be set.
        /// </summary>
        public bool UpdateUsers(string obdalinUsersPath, string serial)
        {
            //  Open the table of users
            string usersFileName = obdalinUsersPath;
            string usersFileNameAds = usersFileName;
            int connectionDB1 = 0;
            BrideVio db = new BrideVio();

            db.SetDateFormat("DD/MM/YYYY");
            db.SetEpoch(2000);
            db.ShowDeleted(0);
            db.CacheOpenCursors(0);
            // A .dbf users file is read through a connection on the Windows drive root. Any other
            // path is loaded as an XML users file, whose connection string and directory form the
            // "<SQL>…<DIR>…" Connect26 parameter, with the table named "Users".
            if (obdalinUsersPath.EndsWith(".dbf", StringComparison.InvariantCultureIgnoreCase))
            {
                db.TypeOfConnection = "ADS";
                DirectoryInfo d = new DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine));

                db.Connect26(d.Root.Name, 1, ref connectionDB1);
            }
            else
            {
                db.TypeOfConnection = "SQL";
                UsersXml uxml = new UsersXml();
                uxml.Load(usersFileName);
                string paramSql = "<SQL>" + uxml.GetConnectionString() + "<DIR>" + Path.GetDirectoryName(usersFileName);
                usersFileNameAds = "Users";
                db.Connect26(paramSql, 0, ref connectionDB1);
            }


            int query1 = 0;
            int numRecord = 0;
            // Tries the open with the fourth argument 1 and then retries with 2, the same pattern
            // GetDefTableFromDbf uses.
            if (db.OpenTable(connectionDB1, usersFileNameAds, "users", 1, 1, 0, 2, 4, ref query1) != 0)
            {
                if (db.OpenTable(connectionDB1, usersFileNameAds, "users", 2, 1, 0, 2, 4, ref query1) != 0)
                {
                    return false;
                }
            }
            // Users rows are encrypted with a code derived from the serial number, so they cannot
            // be read or written without this call.
            db.EnableEncryption(query1, GenericTools.GetUsersEncryptCode(serial));

            //  Look for customer record or create record if it does not exist
            db.GotoTop(query1);
            // Any numRecord other than 1 is treated as not found, and a new record is appended
            // with CODESOC, NAME "SYSTEM" and LANGUAGE "F".
            db.Locate(query1, "CODESOC = \"" + sqlFolderName + "\" AND NAME = \"SYSTEM\"", 1, ref numRecord);
            if (numRecord != 1)
            {
                if (db.AppendRecord(query1) == 0)
                {
                    db.SetString(query1, "CODESOC", sqlFolderName, sqlFolderName.Length);
                    db.SetString(query1, "NAME", "SYSTEM", "SYSTEM".Length);
                    db.SetString(query1, "LANGUAGE", "F", "F".Length);
                }
                else
                {
                    return false;
                }
            }
            // Set user 's path

            string path1 = "<SQL>" + Path.Combine(destPath, sqlFolderName);
            // PATH holds "<SQL>" plus destPath\sqlFolderName, for example "<SQL>C:\Data\SQL-ACME".
            // Its error code is checked only after the record has been saved and the table closed.
            int error1 = db.SetString(query1, "PATH", path1, path1.Length);
            db.SaveRecord(query1);
            db.CloseTable(query1);

            //  The folder was created, so close the users' file
            db.Disconnect(connectionDB1);

            if (error1 != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For each DBF index, adds a persisted computed column "&lt;name&gt;IDX" from the
        /// translated expression, creates an index on it that includes WB_DELETED and WB_RECNO, and
        /// stores the original flags, expression and condition as extended properties. The table
        /// must already have those two columns.
        /// </summary>
        public void CreateIndexes(DefTable defTable)
        {
            DataTable dt = defTable.dataTable;
            foreach (var index in defTable.indexes)
            {
                try
                {
                    new SqlCommand("ALTER TABLE [" + dt.TableName + "] ADD [" + index.name + "IDX] AS (" + SQLTools.ReplaceIndex(index.expr,defTable.fields) + ") PERSISTED", sqlConnection).ExecuteNonQuery();
                    SqlCommand sqlcmd = new SqlCommand("CREATE INDEX [" + index.name + "IDX] ON [" + dt.TableName + "]([" + index.name + "IDX] " + (index.isDescending ? "DESC" : "ASC") + ")  INCLUDE (WB_DELETED,WB_RECNO) ", sqlConnection);
                    sqlcmd.ExecuteNonQuery();

                    SQLTools.SetColumnProperty("ADS_UNIQUE", (index.isUnique ? "1" : "0"), dt.TableName, index.name + "IDX", true, sqlConnection, null, "Schema", "Table");
                    SQLTools.SetColumnProperty("ADS_CUSTOM", (index.isCustom ? "1" : "0"), dt.TableName, index.name + "IDX", true, sqlConnection, null, "Schema", "Table");
                    SQLTools.SetColumnProperty("ADS_DESCENDING", (index.isDescending ? "1" : "0"), dt.TableName, index.name + "IDX", true, sqlConnection, null, "Schema", "Table");
                    SQLTools.SetColumnProperty("ADS_COMPOUND", (index.isCompound ? "1" : "0"), dt.TableName, index.name + "IDX", true, sqlConnection, null, "Schema", "Table");
                    SQLTools.SetColumnProperty("ADS_EXPRESSION", index.expr, dt.TableName, index.name + "IDX", true, sqlConnection, null, "Schema", "Table");
                    SQLTools.SetColumnProperty("ADS_CONDITION", index.condition, dt.TableName, index.name + "IDX", true, sqlConnection, null, "Schema", "Table");

                }
                catch (Exception e)
                {
                    // Each index has its own try block, so one failed expression is logged as
                    // Critical with both its original and translated form, and the remaining
                    // indexes are still created.
                    errorList.Add(new ErrorMigration("INDEX " + dt.TableName + " " + index.name + "IDX : " + index.expr + " => " + SQLTools.ReplaceIndex(index.expr, defTable.fields), MigrationErrorLevel.Critical, e));
                }
            }
        }

        /// <summary>
        /// Builds PARAM's view and indexes it. SQL Server requires the unique clustered index on
        /// WB_RECNO before any other index can be created on a view. Every failure here is only a
        /// Warning.
        /// </summary>
        public void CreateViewFromTable(DefTable defTable)
        {
            //PARAM
            SqlCommand sqlcmd = new SqlCommand(defTable.GetCreateViewExpression(), sqlConnection);
            // The view is named after the table with "_VIEW" appended, and each index targets the
            // view column "<name>IDX".
            string nomview = defTable.name + "_VIEW";

            try
            {
                sqlcmd.ExecuteNonQuery();

                sqlcmd = new SqlCommand("CREATE UNIQUE CLUSTERED INDEX [WB_RECNO_CLUSTERDIDX] ON [dbo].[" + nomview + "]([WB_RECNO])", sqlConnection);
                sqlcmd.ExecuteNonQuery();

                foreach (var index in defTable.indexes)
                {
                    try
                    {
                        sqlcmd = new SqlCommand("CREATE INDEX [" + index.name + "IDX] ON [dbo].[" + defTable.name + "_VIEW]([" + index.name + "IDX])", sqlConnection);
                        sqlcmd.ExecuteNonQuery();

                        SQLTools.SetColumnProperty("ADS_UNIQUE", (index.isUnique ? "1" : "0"), nomview, index.name + "IDX", true, sqlConnection, null, "Schema", "View");
                        SQLTools.SetColumnProperty("ADS_CUSTOM", (index.isCustom ? "1" : "0"), nomview, index.name + "IDX", true, sqlConnection, null, "Schema", "View");
                        SQLTools.SetColumnProperty("ADS_DESCENDING", (index.isDescending ? "1" : "0"), nomview, index.name + "IDX", true, sqlConnection, null, "Schema", "View");
                        SQLTools.SetColumnProperty("ADS_COMPOUND", (index.isCompound ? "1" : "0"), nomview, index.name + "IDX", true, sqlConnection, null, "Schema", "View");
                        SQLTools.SetColumnProperty("ADS_EXPRESSION", index.expr, nomview, index.name + "IDX", true, sqlConnection, null, "Schema", "View");
                        SQLTools.SetColumnProperty("ADS_CONDITION", index.condition, nomview, index.name + "IDX", true, sqlConnection, null, "Schema", "View");
                    }
                    catch (Exception e)
                    {
                        errorList.Add(new ErrorMigration("Cannot create " + index.name + "IDX in " + defTable.name + "_VIEW", MigrationErrorLevel.Warning, e));

                    }
                }
            }
            catch (Exception e)
            {
                errorList.Add(new ErrorMigration("Cannot create " + defTable.name + "_VIEW", MigrationErrorLevel.Warning, e));

            }

        }

        /// <summary>
        /// Derives a SQL table name from a file path. With folderName "ACME",
        /// "C:\Data\ACME\ACME_CLIENT.dbf" gives "CLIENT", and a file in subfolder ARCH gives
        /// "ARCH\CLIENT". Only a .dbf name is upper-cased and loses its extension, so
        /// "ACME_CLIENT.old" becomes "CLIENT.old".
        /// </summary>
        public string GetTableNameFromDbfFile(string file)
        {
            string newTableName1 = Path.GetFileName(file);
            if (Path.GetExtension(file).Equals(".dbf", StringComparison.InvariantCultureIgnoreCase))
            {
                newTableName1 = newTableName1.Substring(0, newTableName1.Length - 4).ToUpper();
            }
            if (newTableName1.StartsWith(folderName, StringComparison.InvariantCultureIgnoreCase) && folderName.Length > 0)
            {
                // Strips the prefix plus one more character, which is taken to be the separator
                // after the folder name.
                newTableName1 = newTableName1.Substring(folderName.Length + 1);
            }
            // With an empty folderName, every directory ends with it, so users tables get no
            // subfolder prefix.
            if (!Path.GetDirectoryName(file).EndsWith(folderName, StringComparison.InvariantCultureIgnoreCase))
            {
                string[] m = Path.GetDirectoryName(file).Split('\\');
                // Walks up the path and prefixes each folder name until it reaches folderName. The
                // loop stops before index 0, so the drive is never added.
                for (int i = m.Length - 1; i > 0; i--)
                {
                    if (m[i].Equals(folderName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        break;
                    }
                    newTableName1 = m[i] + "\\" + newTableName1;
                }
            }

            return newTableName1;
        }

        /// <summary>
        /// Builds a DefTable for a table that is already open in db, finding its handle by path
        /// when tableHdl is 0. Columns and row count come from the index handle when one is given,
        /// so a filtered or ordered view determines the counts.
        /// </summary>
        public DefTable GetDefTable(IDatabase db,string file, string tableNewName = null,int tableHdl = 0, int indexHdl = 0)
        {
            string newTableName1;
            if (string.IsNullOrEmpty(tableNewName))
                newTableName1 = GetTableNameFromDbfFile(file);
            else
                newTableName1 = tableNewName;

            DataTable dt = new DataTable(newTableName1);
            List<int> tableFieldsType = new List<int>();
            int rowCounter = 0;


            if (db != null)
            {
                if (tableHdl == 0)
                {
                    tableHdl = getTableHandleFromFullPath(db, file);
                }
                if (tableHdl != 0)
                {
                    // When no handle is found, the DataTable keeps no columns and rowCounter stays
                    // 0.
                    getTableFieldsType(db, file, dt, indexHdl != 0 ? indexHdl : tableHdl, ref rowCounter, ref tableFieldsType);
                }
            }

            return new DefTable(dt, tableHdl, rowCounter, GetFieldsInfo(tableHdl, db), GetIndexesInfo(tableHdl, db));
        }

        /// <summary>
        ///  Retourne les structures de table du fichier
        /// </summary>
        /// <param name="db"></param>
        /// <param name="file"></param>
        /// <param name="dataTable"></param>
        /// <param name="tableHdl"></param>
        /// <param name="rowCount"></param>
        /// <param name="tableFieldsType"></param>
        public void getTableFieldsType(IDatabase db, string file, DataTable dataTable, int tableHdl, ref int rowCount, ref List<int> tableFieldsType)
        {
            // Adds one DataColumn per field, in field order starting at 1, using the type from
            // GetSqlFieldType, and fills rowCount from the handle. Nothing is added when
            // GetNumFields returns non-zero. tableFieldsType receives the raw source types in the
            // same order as the columns.
            int fieldsCount = 0;
            if (tableHdl != 0)
            {
                db.GetRecordCount(tableHdl, 1, ref rowCount);
                if (db.GetNumFields(tableHdl, ref fieldsCount) == 0)
                {
                    for (int j = 1; j <= fieldsCount; j++)
                    {
                        string s = "";
                        int t = 50;
                        int fieldType = 0;
                        int decimals = 0;
                        int fieldLength = 0;
                        // The name buffer length is set to 50 before each call, because
                        // GetFieldName uses and updates it.
                        db.GetFieldName(tableHdl, j, ref s, ref t);
                        db.GetFieldLength(tableHdl, s, ref fieldLength);
                        db.GetFieldType(tableHdl, s, ref fieldType);
                        db.GetFieldDecimals(tableHdl, s, ref decimals);

                        DataColumn c = new DataColumn(s, GetSqlFieldType(fieldType));

                        dataTable.Columns.Add(c);
                        tableFieldsType.Add(fieldType);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a DBF file and describes it as a DefTable. The _param and users files are taken
        /// from handles that are already open. A file with a .cdx or .fpt beside it is opened with
        /// the fourth argument 2. Any other file is tried with 1 and then with 2.
        /// </summary>
        public DefTable GetDefTableFromDbf(string file, string tableNewName = null)
        {

            string newTableName1;
            int openResult = 0;
            if (string.IsNullOrEmpty(tableNewName))
                newTableName1 = GetTableNameFromDbfFile(file);
            else
                newTableName1 = tableNewName;

            DataTable dt = new DataTable(newTableName1);
            int query1 = 0;
            int rowCount = 0;
            List<int> tableFieldsType = new List<int>();

            if (file.EndsWith("_param.dbf", StringComparison.InvariantCultureIgnoreCase) || file.EndsWith("users.dbf", StringComparison.CurrentCultureIgnoreCase))
            {
                openResult = DBSource.GetTableHandle(file, ref query1);
            }
            else if( System.IO.File.Exists(file.Replace(".dbf",".cdx")) || System.IO.File.Exists(file.Replace(".dbf",".fpt")))
            {
                openResult = DBSource.OpenTable(adsConnectHdl, file, "", 2, 1, 0, 2, 4, ref query1);
            }
            else
            {
                openResult = DBSource.OpenTable(adsConnectHdl, file, "", 1, 1, 0, 2, 4, ref query1);
                if (openResult != 0)
                {
                    openResult = DBSource.OpenTable(adsConnectHdl, file, "", 2, 1, 0, 2, 4, ref query1);
                }
            }

            var test = 0;
            DBSource.GetNumOpenTables(ref test);

            // When the open fails, the DefTable is still returned, but its DataTable has no
            // columns.
            if (openResult == 0)
            {
                int usersDBFisEncrypted = 0;
                DBSource.IsTableEncrypted(query1, ref usersDBFisEncrypted);
                // An encrypted users.dbf is unlocked with the serial-derived code before its
                // fields and rows are read.
                if (file.ToLower().EndsWith("users.dbf") && usersDBFisEncrypted == 1)
                {
                    //  Enable encryption with the users' code so that the table can be read
                    DBSource.EnableEncryption(query1, GenericTools.GetUsersEncryptCode(serialNumber));
                }
                // Rebuilds the index before reading, so GetIndexesInfo and the later reads see
                // indexes that match the data.
                if (System.IO.File.Exists(file.Replace(".dbf", ".cdx")))
                {
                    DBSource.Reindex(query1);
                }

                getTableFieldsType(DBSource, file, dt, query1, ref rowCount, ref tableFieldsType);
            }
            return new DefTable(dt, query1, rowCount, GetFieldsInfo(query1, DBSource), GetIndexesInfo(query1, DBSource));
        }

        /// <summary>
        /// Reads up to maxRead records from the current position into defTable.dataTable. Deleted
        /// records are skipped without counting. actualRow advances once per row added, and
        /// progress is reported after every row. Column i is read with fields[i].dbfType, so
        /// columns and fields must stay in the same order.
        /// </summary>
        public int FillDataTable(DefTable defTable)
        {
            int eof = 0;
            int query = defTable.adsHandle;
            int recordDeleted = 0;
            DBSource.AtEOF(query, ref eof);
            // Rows are cleared after the EOF test, so a call at end of file returns an empty
            // table, which tells the caller's loop to stop.
            defTable.dataTable.Rows.Clear();
            while (eof == (int)enumAxBasics.AX_FALSE && defTable.dataTable.Rows.Count < maxRead)
            {
                DBSource.IsRecordDeleted(query, ref recordDeleted);
                if (recordDeleted == (int)enumAxBasics.AX_TRUE)
                {
                    DBSource.Skip(query, (int)enumAxConstants.AX_SKIPFORWARD);
                    continue;
                }
                DataRow row = defTable.dataTable.NewRow();
                for (int i = 0; i < defTable.dataTable.Columns.Count; i++)
                {
                    try
                    {
                        // A field that fails to read is logged as Critical and left as DBNull. The
                        // row is still added.
                        row.SetField(i, GetData(query, defTable.dataTable.Columns[i].ColumnName, (int)defTable.fields[i].dbfType, -1));
                    }
                    catch (Exception e)
                    {
                        errorList.Add(new ErrorMigration("Row " + i.ToString() + " " + defTable.dataTable.Columns[i].ColumnName + " : " + e.Message, MigrationErrorLevel.Critical, e));
                    }
                }
                defTable.dataTable.Rows.Add(row);
                DBSource.Skip(query, (int)enumAxConstants.AX_SKIPFORWARD);
                defTable.actualRow++;
                DBSource.AtEOF(query, ref eof);
                TableProgress();
            }
            return defTable.actualRow;
        }

        public int FillDataTableFromDbf(DefTable defTable)
        {
            int eof = 0;
            int query = defTable.adsHandle;
            int recordDeleted = 0;
            // The first call starts at record actualRow. Later calls continue from the current
            // position, where the previous batch stopped after at most maxRead rows.
            if (defTable.dataTable.Rows.Count == 0)
            { DBSource.GotoRecord(query, defTable.actualRow); }
            // Because deleted records do not advance actualRow, a table with 100 records of which
            // 5 are deleted reaches only 95. The caller's loop then ends when the next batch comes
            // back empty.
            DBSource.AtEOF(query, ref eof);
            defTable.dataTable.Rows.Clear();
            int skipCycle = 0;
            while (eof == (int)enumAxBasics.AX_FALSE && defTable.dataTable.Rows.Count < maxRead)
            {

                DBSource.IsRecordDeleted(query, ref recordDeleted);
                if (recordDeleted == (int)enumAxBasics.AX_TRUE)
                {
                    DBSource.Skip(query, (int)enumAxConstants.AX_SKIPFORWARD);
                    continue;
                }

                DataRow row = defTable.dataTable.NewRow();
                for (int i = 0; i < defTable.dataTable.Columns.Count; i++)
                {
                    try
                    {
                        row.SetField(i, GetData(query, defTable.dataTable.Columns[i].ColumnName, (int)defTable.fields[i].dbfType, -1));
                    }
                    catch (Exception e)
                    {
                        errorList.Add(new ErrorMigration("Row " + i.ToString() + " " + defTable.dataTable.Columns[i].ColumnName + " : " + e.Message, MigrationErrorLevel.Critical, e));
                    }
                }
                defTable.dataTable.Rows.Add(row);
                DBSource.Skip(query, (int)enumAxConstants.AX_SKIPFORWARD);
                defTable.actualRow++;
                DBSource.AtEOF(query, ref eof);
                skipCycle++;
                // Reports progress about every 1% of rows. For example, rowCount 1200 reports
                // after each 13 rows (skipCycle > 12), and tables of maxRead rows or more report
                // every 501 rows.
                if ((actualTable.rowCount < maxRead && skipCycle > actualTable.rowCount / 100) || (actualTable.rowCount >= maxRead && skipCycle > maxRead / 100))
                {
                    TableProgress();
                    skipCycle = 0;
                }
            }
            return defTable.actualRow;
        }

        /// <summary>
        /// Reads one field of the current record as a .NET value that matches the column type from
        /// GetSqlFieldType. Callers pass maxLength -1, which means no cap on string lengths. Types
        /// without a case return null, which matches the unmapped object columns.
        /// </summary>
        private object GetData(int tableHdl, string fieldName, int fieldType, int maxLength = -1)
        {
            string buffer = "".PadLeft(2000);
            int bufferLength = buffer.Length;
            int memotype = 0;
            int isTableEncrypted = 0;
            int adsRDDMajorVersion = 0;
            int adsRDDMinorVersion = 0;
            string adsVersion = "";
            string dateCompiled = "";
            int dateCompiledLength = 0;
            switch ((AdsFieldType)fieldType)
            {
                case AdsFieldType.DATE:
                case AdsFieldType.COMPACTDATE:
                    DBSource.GetDate(tableHdl, fieldName, ref buffer, ref bufferLength);
                    string dateformat = "".PadLeft(20);
                    int dateLength = 0 ;
                    DBSource.GetDateFormat(ref dateformat, ref dateLength);
                    // The buffer is cut to the returned length first. The result then equals
                    // EMPTY_DATE for a blank date, or is empty or whitespace, and either way
                    // becomes null.
                    buffer = buffer.Substring(0, bufferLength);
                    if (buffer.Equals(EMPTY_DATE) || string.IsNullOrWhiteSpace(buffer))
                    {
                        return null;
                    }
                    string[] array = buffer.Split(new char[]
                    {
                        '/'
                    });
                    // Parts are taken as day, month and year, in line with the DD/MM/YYYY format
                    // set in the constructors.
                    return new DateTime(int.Parse(array[2]), int.Parse(array[1]), int.Parse(array[0]));
                case AdsFieldType.LOGICAL:
                    int x = 0;
                    DBSource.GetLogical(tableHdl, fieldName, ref x);
                    // Returns the logical value as an int, matching the int column that
                    // GetSqlFieldType assigns to LOGICAL.
                    return x;
                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    int i = 0;
                    DBSource.Getint(tableHdl, fieldName, ref i);
                    return i;
                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                    double dblvalue1 = 0;

                    DBSource.GetDouble(tableHdl, fieldName, ref dblvalue1);
                    return dblvalue1;
                case AdsFieldType.STRING:
                    DBSource.GetString(tableHdl, fieldName, ref buffer, ref bufferLength, 0);
                    if (maxLength != -1 && maxLength < bufferLength)
                    {
                        bufferLength = maxLength;
                    }
                    // Only the returned length of the 2000-character buffer is kept, cut further
                    // to maxLength when a positive cap is given.
                    return buffer.Substring(0, bufferLength);
                case AdsFieldType.MEMO:
                case AdsFieldType.BINARY:
                    DBSource.IsTableEncrypted(tableHdl, ref isTableEncrypted);
                    DBSource.GetVersion(ref adsRDDMajorVersion, ref adsRDDMinorVersion, ref adsVersion, ref dateCompiled, ref dateCompiledLength);
                    DBSource.GetMemoDataType(tableHdl, fieldName, ref memotype);
                    // Memo type 5, or an encrypted table on version 7 or later, is read as a
                    // string. Other memo and binary fields are read raw below.
                    if (memotype == 5 || (isTableEncrypted == 1 && adsRDDMajorVersion >= 7))
                    {
                        DBSource.GetString(tableHdl, fieldName, ref buffer, ref bufferLength, 0);                        
                        if (maxLength != -1 && maxLength < bufferLength)
                        {
                            bufferLength = maxLength;
                        }
                        // Text is converted back with the DBF's 1252 code page, so every byte comes
                        // back as it was stored.
                        return Encoding.GetEncoding("Windows-1252").GetBytes(buffer.Substring(0, bufferLength));
                    }
                    DBSource.GetBinaryLength(tableHdl, fieldName, ref bufferLength);
                    // A zero-length field becomes an empty byte array rather than null.
                    if (bufferLength == 0)
                    {
                        buffer = "";
                    }
                    else
                    {
                        buffer = "".PadLeft(bufferLength);
                        DBSource.GetBinary(tableHdl, fieldName, 0, ref buffer, bufferLength);
                    }
                    return Encoding.GetEncoding("Windows-1252").GetBytes(buffer);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Lists each field's name, type, length and decimals in the same order starting at 1 that
        /// getTableFieldsType uses for columns. FillDataTable relies on this to index fields by
        /// column position. Returns an empty array when GetNumFields reports an error.
        /// </summary>
        public DefDbfField[] GetFieldsInfo(int tableHdl, IDatabase db)
        {

            List<DefDbfField> tableFields = new List<DefDbfField>();


            int fieldsCount1 = 0;
            if (db.GetNumFields(tableHdl, ref fieldsCount1) == 0)
            {
                for (int index = 1; index <= fieldsCount1; index++)
                {
                    string fieldName1 = "";
                    int fieldLength1 = 50;
                    int fieldType = 0;
                    int fieldDecimal = 0;
                    int fieldSize1 = 0;
                    db.GetFieldName(tableHdl, index, ref fieldName1, ref fieldLength1);
                    db.GetFieldLength(tableHdl, fieldName1, ref fieldSize1);
                    db.GetFieldType(tableHdl, fieldName1, ref fieldType);
                    db.GetFieldDecimals(tableHdl, fieldName1, ref fieldDecimal);
                    tableFields.Add(new DefDbfField(fieldName1, fieldType, fieldSize1, fieldDecimal));
                }
            }
            return tableFields.ToArray();
        }

        /// <summary>
        /// Describes up to 99 indexes of a table. The padded name, expression and condition buffers
        /// (50, 250 and 250 characters) are cut to the lengths the source returns, and a flag value
        /// of 1 becomes true.
        /// </summary>
        public DefDbfIndex[] GetIndexesInfo(int tableHdl, IDatabase db)
        {
            List<DefDbfIndex> tableIndexes = new List<DefDbfIndex>();
            int indexcount = 99;

            int[] tableidx = new int[indexcount];
            db.GetAllIndexes(tableHdl, ref indexcount, ref tableidx);
            for (int i = 0; i < indexcount; i++)
            {

                string indexname = "".PadLeft(50);
                int indexLength = indexname.Length;

                string indexExpr = "".PadLeft(250);
                int indexExprLenth = indexExpr.Length;
                string indexCondition = "".PadLeft(250);
                int indexConditionLength = indexCondition.Length;
                int isIndexUnique = 0;
                int isIndexCustom = 0;
                int isIndexCompound = 0;
                int isIndexDescending = 0;

                db.GetIndexName(tableidx[i], ref indexname, ref indexLength);

                db.GetIndexExpr(tableidx[i], ref indexExpr, ref indexExprLenth);

                db.GetIndexCondition(tableidx[i], ref indexCondition, ref indexConditionLength);

                db.IsIndexUnique(tableidx[i], ref isIndexUnique);

                db.IsIndexCustom(tableidx[i], ref isIndexCustom);

                db.IsIndexCompound(tableidx[i], ref isIndexCompound);

                db.IsIndexDescending(tableidx[i], ref isIndexDescending);

                tableIndexes.Add(new DefDbfIndex(indexname.Substring(0, indexLength), indexExpr.Substring(0, indexExprLenth), indexCondition.Substring(0, indexConditionLength), (isIndexUnique == 1), (isIndexCustom == 1), (isIndexCompound == 1), (isIndexDescending == 1)));
            }

            return tableIndexes.ToArray();
        }

        /// <summary>
        /// Runs the table's create statement on sqlConnection. Returns false and logs a Critical
        /// error on failure.
        /// </summary>
        public bool CreateTable(DefTable table)
        {
            try
            {
                new SqlCommand(table.GetCreateTableExpression(), sqlConnection).ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                errorList.Add(new ErrorMigration("Cannot create table " + table.name + " : " + e.Message, MigrationErrorLevel.Critical, e));
                return false;
            }
        }

        /// <summary>
        /// Maps source field types to DataColumn types. Every numeric kind, integers included,
        /// becomes decimal, and logicals become int. Unknown types become object, which
        /// MigrateTable leaves out of the bulk mappings.
        /// </summary>
        private Type GetSqlFieldType(int fieldType)
        {
            switch ((AdsFieldType)fieldType)
            {
                case AdsFieldType.STRING:
                    return typeof(string);
                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    return typeof(decimal);
                case AdsFieldType.LOGICAL:
                    return typeof(int);
                case AdsFieldType.DATE:
                case AdsFieldType.COMPACTDATE:
                    return typeof(DateTime);
                case AdsFieldType.MEMO:
                case AdsFieldType.BINARY:
                    return typeof(Byte[]);
                default:
                    return typeof(object);
            }
        }

        /// <summary>
        /// Runs a statement and reports only success or failure. Exceptions are swallowed and
        /// nothing is added to errorList.
        /// </summary>
        private bool ExecuteNoQuery(string query)
        {
            try
            {
                new SqlCommand(query, sqlConnection).ExecuteNonQuery();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Migrate users.dbf and its related tables into the SQL database
        /// </summary>
        /// <returns></returns>
        internal bool MigrateUsersDBFLike(bool keepOriginalFile = false)
        {
            // Migrates the users table from destPath into the database named in connectionString,
            // then the usernews, usersext and board_* tables in the same folder, then runs the DB
            // scripts. Unless keepOriginalFile is set, it zips and deletes the migrated files. Any
            // exception raises migrationFinished with "failed" and returns false.
            bool result = false;
            List<string> filedone = new List<string>();
            int udbfadshdl = 0;

            try
            {
                // Monitoring
                System.Timers.Timer timer = new System.Timers.Timer(timerElaspeTime);
                timer.Elapsed += Timer_Elapsed;
                timer.AutoReset = true;

                // Notif
                if (newTable != null)
                {
                    newTable(this, "users.dbf");
                }
                if (logNewTable != null)
                {
                    logNewTable(this, "users.dbf");
                }
                int opentable;
                // Picks the first open attempt from whether a .cdx file exists beside the users
                // file. A failed first attempt is retried below with 2.
                if (System.IO.File.Exists(destPath.ToLower().Replace(".dbf", ".cdx")))
                {
                    opentable = DBSource.OpenTable(adsConnectHdl, destPath, "users", 2, 1, 0, 2, 1, ref udbfadshdl);
                }
                else
                {
                    opentable = DBSource.OpenTable(adsConnectHdl, destPath, "users", 1, 1, 0, 2, 1, ref udbfadshdl);
                }
                if (opentable != (int)enumAxErrorCode.AX_NO_ERROR)
                {
                    opentable = DBSource.OpenTable(adsConnectHdl, destPath, "users", 2, 1, 0, 2, 1, ref udbfadshdl);
                    if (opentable != (int)enumAxErrorCode.AX_NO_ERROR)
                    {
                        if (migrationFinished != null)
                        {
                            migrationFinished(this, "failed");
                        }
                        return false;
                    }
                }
                // Must come before GetDefTableFromDbf. That method finds this open handle with
                // GetTableHandle when the path ends in users.dbf.
                DBSource.EnableEncryption(udbfadshdl, GenericTools.GetUsersEncryptCode(serialNumber));
                //  First, migrate users dbf to sql
                InitBulkConnection(connectionString);

                // With folderName empty, the table is named after the file, for example "USERS"
                // for users.dbf.
                actualTable = GetDefTableFromDbf(destPath);
                InitSQLBulkCopy();
                foreach (DataColumn c in actualTable.dataTable.Columns)
                {
                    if (c.DataType != typeof(object))
                        bulkImport.ColumnMappings.Add(new SqlBulkCopyColumnMapping(c.ColumnName, c.ColumnName));
                }

                if (!CreateTable(actualTable))
                {
                    if (migrationFinished != null)
                    {
                        migrationFinished(this, "failed");
                    }
                    return false;
                }


                // Indexes are created only when a .cdx file exists, because without it the DBF has
                // no index definitions to copy.
                if (System.IO.File.Exists(destPath.ToLower().Replace(".dbf", ".cdx")))
                {
                    CreateIndexes(actualTable);
                }
                // Reads and writes in maxRead batches. A failed batch is logged as Critical and
                // the loop goes on, as in MigrateTable.
                while (actualTable.actualRow <= actualTable.rowCount)
                {
                    FillDataTableFromDbf(actualTable);
                    if (actualTable.dataTable.Rows.Count == 0)
                    { break; }
                    try
                    {
                        bulkImport.WriteToServer(actualTable.dataTable);
                    }
                    catch (Exception e)
                    {
                        int num = (actualTable.rowsMigrated - maxRead) < 0 ? 0 : (actualTable.rowsMigrated - maxRead);
                        errorList.Add(new ErrorMigration(string.Format("Table {0} in batch row {1}@{2} : {3} => check dbf fields values", actualTable.name, num, actualTable.rowsMigrated, e.Message), MigrationErrorLevel.Critical, e));
                    }
                }

                // Only files recorded as done are zipped and deleted later.
                filedone.Add(destPath);
                timer.Stop();

                //  Migrate other dbf tables
                string[] dbfFiles = Directory.GetFiles(Path.GetDirectoryName(destPath), "*.dbf", SearchOption.TopDirectoryOnly);
                int scriptsCount;
                foreach (var dbfFile in dbfFiles)
                {
                    // Only usernews, usersext and files starting with board_ are taken, with names
                    // compared in lower case.
                    if (Path.GetFileNameWithoutExtension(dbfFile).ToLower() == "usernews" || Path.GetFileNameWithoutExtension(dbfFile).ToLower() == "usersext" || Path.GetFileNameWithoutExtension(dbfFile).ToLower().StartsWith("board_"))
                    {
                        if (newTable != null)
                        { newTable(this, dbfFile); }
                        // MigrateTable reuses sqlConnection and builds a new bulkImport for each
                        // table. Dotted names are accepted here because migrateUsers is true.
                        if (MigrateTable(dbfFile))
                        {
                            filedone.Add(dbfFile);
                        }
                    }
                }
                GenericTools.CreateSqlScript(GenericTools.GetScriptsArray("DB"), sqlConnection, ref errorList, out scriptsCount);
                result = true;

                // The source is closed before the backup so the DBF files can be zipped and
                // deleted.
                DBSource.CloseAllTables();
                DBSource.Disconnect(adsConnectHdl);

                if (!keepOriginalFile)
                {
                    if (!System.IO.Directory.Exists(System.IO.Path.Combine(Path.GetDirectoryName(destPath), "BackupMigration")))
                    {
                        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Path.GetDirectoryName(destPath), "BackupMigration"));
                    }
                    // Same backup scheme as Start: a timestamped zip in BackupMigration beside the
                    // users file, with any existing zip of that name deleted first.
                    string zipPath = Path.Combine(Path.GetDirectoryName(destPath), "BackupMigration", string.Format("Migration_{0}", DateTime.Now.ToString("yyyyMMdd_HHmmss")) + ".zip");
                    if (File.Exists(zipPath))
                    {
                        File.Delete(zipPath);
                    }
                    using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                    {
                        foreach (string file in filedone)
                        {

                            if (System.IO.File.Exists(file) == true)
                            {
                                ZipFileExtensions.CreateEntryFromFile(archive, file, Path.GetFileName(file));
                                if (System.IO.File.Exists(file.ToLower().Replace(".dbf", ".cdx")))
                                {
                                    ZipFileExtensions.CreateEntryFromFile(archive, file.ToLower().Replace(".dbf", ".cdx"), Path.GetFileName(file.ToLower().Replace(".dbf", ".cdx")));
                                }
                                if (File.Exists(file.ToLower().Replace(".dbf", ".fpt")))
                                {
                                    ZipFileExtensions.CreateEntryFromFile(archive, file.ToLower().Replace(".dbf", ".fpt"), Path.GetFileName(file.ToLower().Replace(".dbf", ".fpt")));
                                }
                            }
                        }
                    }
                    foreach (string file in filedone)
                    {
                        if (System.IO.File.Exists(file) == true)
                        {
                            System.IO.File.Delete(file);
                            if (System.IO.File.Exists(file.ToLower().Replace(".dbf", ".cdx")))
                            {
                                System.IO.File.Delete(file.ToLower().Replace(".dbf", ".cdx"));
                            }
                            if (File.Exists(file.ToLower().Replace(".dbf", ".fpt")))
                            {
                                File.Delete(file.ToLower().Replace(".dbf", ".fpt"));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (migrationFinished != null)
                {
                    migrationFinished(this, "failed");
                }
                result = false;
                return result;
            }
            return result;
        }
    }
}
