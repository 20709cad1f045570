using System.Data.SqlClient;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Obdalin;
using Obdalin.Database.Class;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Sql;

namespace Obdalin.Database.Class
{
    [ComVisible (false)]
    public partial class SQLClass
    {
        #region const

        // General
        const int SQL_SUCCESS = 0;          // Function successfully completed
        const int SQL_REQUEST_FAILED = 9999;         // Request failed

        // Error
        const int SQL_ALLOCATION_FAILED = 5001;      // Memory allocation for the requested operation failed
        const int SQL_COMM_MISTMATCH = 5002;         // Client-server mismatch
        const int SQL_DATA_TOO_LONG = 5003;     // Data received overloaded the maximum size of the buffer
        const int SQL_FILE_NOT_FOUND = 5004;       // Non-existent or corrupted ADT

        const int SQL_INSUFFICIENT_BUFFER = 5005;    // The buffer to receive the handle int length is insufficient
        const int SQL_INVALID_BOOKMARK = 5006;       // The bookmark handle is no longer a valid reference to a record
        const int SQL_INVALID_CALLBACK = 5007;       // Function pointer for the call back routine is not valid
        const int SQL_INVALID_CENTURY = 5008;        // The century information found in the DBF table is wrong
        const int SQL_INVALID_DATEFORMAT = 5009;           // Invalid date format specified
        const int SQL_INVALID_DECIMALS = 5010;       // The number of decimal digits is below zero or too large
        const int SQL_INVALID_EXPRESSION = 5011;     // Filter, range, or relation expression is invalid
        const int SQL_INVALID_FIELDDEF = 5012;       // One or more entries in the SQLFields structure are invalid
        const int SQL_INVALID_FILTER_OPTION = 5013;  // Invalid filter option was requested
        const int SQL_INVALID_INDEX_HANDLE = 5014;   // Invalid index handle
        const int SQL_INVALID_INDEX_NAME = 5015;     // Index name does not exist
        const int SQL_INVALID_INDEX_ORDER_NAME = 5016;     // The index order name does not exist
        const int SQL_INVALID_INDEX_TYPE = 5017;     // Invalid index type
        const int SQL_INVALID_HANDLE = 5018;         // Invalid connection handle,  object handle,  or object type
        const int SQL_INVALID_OPTION = 5019;         // Invalid option specified
        const int SQL_INVALID_PATH = 5020;           // Empty or invalid path
        const int SQL_INVALID_POINTER = 5021;        // Invalid pointer specified
        const int SQL_INVALID_RECORD_NUMBER = 5022;  // Invalid record number used
        const int SQL_INVALID_TABLE_HANDLE = 5023;   // Invalid table handle
        const int SQL_INVALID_CONNECTION_HANDLE = 5024;   // Invalid connection handle
        const int SQL_INVALIDTABLETYPE = 5025;       // Type of table does not exist
        const int SQL_INVALID_WORKAREA = 5026;       // The requested work area is invalid
        const int SQL_INVALID_CHARSET = 5027;       // The requested character set is invalid
        const int SQL_INVALID_LOCKTYPE = 5028;       // The lock type is invalid
        const int SQL_INVALID_RIGHTSOPTION = 5029;   // The append rights option is invalid
        const int SQL_INVALID_FIELDNUMBER = 5030;    // Invalid field number
        const int SQL_INVALID_KEY_LENGTH = 5031;     // Key length is too big or too long
        const int SQL_INVALID_FIELDNAME = 5032;      // Invalid field name
        const int SQL_NO_DRIVE_CONNECTION = 5033;    // Drive for data file may not connected to the remote client
        const int SQL_FILE_NOT_ON_SERVER = 5034;     // Path of data file is not (yet) recognized as defined on the server
        const int SQL_LOCK_FAILED = 5035;            // Table could not be locked
        const int SQL_NO_CONNECTION = 5036;          // No connection handle has been defined
        const int SQL_NO_FILTER = 5037;              // Missing filter string
        const int SQL_NO_SCOPE = 5038;               // Missing scope
        const int SQL_NO_TABLE = 5039;               // Missing table name
        const int SQL_NO_WORKAREA = 5040;            // No work area is specified in the table path or DBC name
        const int SQL_NOT_FOUND = 5041;              // Record could not be found
        const int SQL_NOT_IMPLEMENTED = 5042;        // Unimplemented feature
        const int SQL_MAX_THREADS_EXCEEDED = 5043;   // The number of threads being used has exceeded the configured maximum
        const int SQL_STRING_NOT_FOUND = 5055;       // The error code table has no information for the error code
        const int SQL_TABLE_NOT_SHARED = 5064;       // The table is in use and cannot be opened exclusively
        const int SQL_INDEX_ALREADY_OPEN = 5065;     // A second instance of the index is not allowed to be opened
        const int SQL_INVALID_FIELD_TYPE = 5066;     // The requested field type(s) are not supported
        const int SQL_TABLE_NOT_EXCLUSIVE = 5067;    // The database table can't be opened to be shared
        const int SQL_NO_CURRENT_RECORD = 5068;      // The context does not have a current record
        const int SQL_BINARY_FILE_ERROR = 5083;      // Error either reading or writing the binary file to or from the client machine
        const int SQL_INVALID_SQLSTATEMENT_HANDLE = 5106;   // Invalid statement handle
        const int SQL_INVALID_SQLCURSOR_HANDLE = 5107;      // Invalid SQL cursor handle
        const int SQL_NOT_PREPARED = 5108;      // The statement is not prepared
        const int SQL_CURSOR_NOT_CLOSED = 5109;      // The cursor is not closed
        const int SQL_INVALID_SQL_PARAM_NUMBER = 5110;      // Invalid parameter number
        const int SQL_INVALID_SQL_PARAM_NAME = 5111;      // Invalid parameter name
        const int SQL_INVALID_COLUMN_NUMBER = 5112;      // Invalid column number
        const int SQL_INVALID_COLUMN_NAME = 5113;      // Invalid column name
        const int SQL_INVALID_READONLY_OPTION = 5114;  // Invalid enumerated value for pR_OnlyOpen: must be either SQL_CURSOR_READONLY (0) or SQL_CURSOR_READWRITE (1)


        // Informational
        const int SQL_INFO_COPY_MADE_BY_CLIENT = 5169;    // A copied file was retrieved from from the local client machne cache


        //Enumerated Types For Parameters//

        // SQL indexes
        const int SQL_TOP = 1;        // Record at top of list
        const int SQL_BOTTOM = 2;        // Record at bottom of list

        // SQL index options
        const int SQL_ASCENDING = 0;    // use an ascending key
        const int SQL_UNIQUE = 1;    // Unique key/index
        const int SQL_COMPOUND = 2;    // use SQL_COMPOUND key if referenced by list of tags
        const int SQL_CUSTOM = 4;    // use SQL_CUSTOM keys
        const int SQL_DESCENDING = 8;    // use a descending key
        const int SQL_USER_DEFINED = 16;   // Is a user defined index filter expression

        // Field types
        const int SQL_LOGICAL = 1;        // 'L'
        const int SQL_NUMERIC = 2;        // 'N'
        const int SQL_DATE = 3;        // 'D'
        const int SQL_STRING = 4;        // not supported
        const int SQL_MEMO = 5;        // 'M'
        const int SQL_BINARY = 6;        // 'B'
        const int SQL_IMAGE = 7;        // 'Q'
        const int SQL_VARCHAR = 8;        // 'V'
        const int SQL_COMPACTDATE = 9;        // 'C'
        const int SQL_DOUBLE = 10;
        const int SQL_INTEGER = 11;
        const int SQL_SHORTINT = 12;
        const int SQL_TIME = 13;
        const int SQL_TIMESTAMP = 14;

        // Connection types
        const int SQL_LOCAL_SERVER = 1;       // local server
        const int SQL_REMOTE_SERVER = 2;       // remote server
        const int SQL_AIS_SERVER = 4;              // Definie le serveur comme appartenant au "Domaine ISA"

        // Filter option
        const int SQL_RESPECTFILTERS = 1;      // Respect current filter
        const int SQL_IGNOREFILTERS = 2;      // Ignore current filter
        const int SQL_RESPECTSCOPES = 3;      // Respect current scopes

        // Handle Type
        const int SQL_CONNECTION = 1;      // The handle is a connection
        const int SQL_TABLE = 2;      // The handle is a table
        const int SQL_INDEX_ORDER = 3;      // The handle is an index
        const int SQL_STATEMENT = 4;      // The handle is an SQLStatement
        const int SQL_CURSOR = 5;      // The handle is an SQLCursor
        const int SQL_DICTIONARY_CONNECTION = 6;      // The handle is a dictionary connection
        const int SQL_DICTIONARY = 7;      // The handle is a dictionary object
        const int SQL_CURSOR_READONLY = 0;      // table cursor is read only
        const int SQL_CURSOR_READWRITE = 1;      // table cursor is read/write (updatable)




        #endregion

        int Antiflush = 0;
        String SeekedParam;
        bool SeekedParamFlag;
        public bool ShowDeleted;
        int Epoch;


        Dictionary<int, string> AdsError;
        public SqlTransaction mySqlTransaction;
        internal bool globalTransaction;
        public LockEngine lockManager;
        public bool TransactionOpen;
        public readonly System.Text.Encoding dbfEncoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1252);
        public int defaultNbrRecordBySkip = 1000;

        internal HandlesDictionary _handles = new();

        string[] _systemField = new string[] { "WB_HASH", "WB_RECNO" };


        internal Dictionary<String, Param> Params = new Dictionary<string, Param>();

        private ServerConnexionType connexionTypeAuthorized = ServerConnexionType.SierraData;

        private string DateFormat = "YYYY-MM-DD";

        private bool OptimizedPut = true, OptimizedAdd = true;
        private int serverType = SQL_REMOTE_SERVER;
        public List<string> transactionLock = new List<string>();
        public List<string> tableInTransaction = new List<string>();
        public int spid { get; private set; }
        public int adsCacheOpenCursors { get; private set; }
        public SqlDatabase sqlData { get; private set; }
        internal SqlConnection mySqlConnection { get; private set; }
        internal SqlConnection systemSqlConnection { get; private set; }
        public string ConnectionString => mySqlConnection?.ConnectionString;


        public SQLClass(SqlDatabase d)
        {
            sqlData = d;
            LoadAdsErrorCode();
        }

        /// <summary>
        /// The connection handle is found by reference equality with the current connection. It is
        /// -1 when that connection has no handle.
        /// </summary>
        public int GetHandleForActualConnection() => _handles.Find(x => x.value == (object)mySqlConnection)?.handle ?? -1;

        /// <summary>
        /// Each resource line must be "code&lt;TAB&gt;text". An integer that does not parse, a
        /// missing tab or a repeated code throws, and that throw happens in the constructor.
        /// </summary>
        private void LoadAdsErrorCode()
        {
            AdsError = new Dictionary<int, string>();
            foreach (var item in Obdalin.Database.Properties.Resources.AdsError.Split(new[] { Environment.NewLine }, StringSplitOptions.None))
            {
                var line = item.Split('\t');
                AdsError.Add(Convert.ToInt32(line[0]), line[1]);
            }
        }
        #region Handle

        internal Handle.Handle[] GetHandlesArray()
        {
            return _handles.Handles(); ;
        }

        internal Handle.Handle GetHandle(int hObj)
        {
            return _handles.GetHandle(hObj);
        }

        internal int GetHandleValue(IntPtr hObj, ref SQLTable table) => GetHandleValue(hObj.ToInt32(), ref table);

        internal int GetHandleValue(int hObj, ref SQLTable table)
        {
            SQLIndex idx = null;
            SQLQuery query = null;
            HandleType hObjType = HandleType.UNKNOWN;


            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);
        }


        internal int GetHandleValue(IntPtr hObj, ref SQLTable table, ref HandleType hObjType) => GetHandleValue(hObj.ToInt32(), ref table, ref hObjType);


        internal int GetHandleValue(int hObj, ref SQLTable table, ref HandleType hObjType)
        {
            SQLIndex idx = null;
            SQLQuery query = null;

            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);
        }

        internal int GetHandleValue(IntPtr hObj, ref SQLTable table, ref SQLIndex idx) => GetHandleValue(hObj.ToInt32(), ref table, ref idx);

        internal int GetHandleValue(int hObj, ref SQLTable table, ref SQLIndex idx)
        {
            SQLQuery query = null;
            var hObjType = HandleType.UNKNOWN;

            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);
        }

        internal int GetHandleValue(IntPtr hObj, ref SQLTable table, ref SQLIndex idx, ref HandleType hObjType) => GetHandleValue(hObj.ToInt32(), ref table, ref idx, ref hObjType);

        internal int GetHandleValue(int hObj, ref SQLTable table, ref SQLIndex idx, ref HandleType hObjType)
        {
            SQLQuery query = null;
            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);


        }

        internal int GetHandleValue(int hObj, ref SQLTable table, ref SQLIndex idx, ref SQLQuery query)
        {
            var hObjType = HandleType.UNKNOWN;

            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);
        }

        /// <summary>
        /// This function returns a SQLTable, a SQLIndex and a SQLQuery. take corresponding object with a the hObj parameter whose can be a cursor, a table or an index.
        /// </summary>
        /// <param name="hObj">The table, cursor or index order handle</param>
        /// <param name="table">The returned table</param>
        /// <param name="idx">The returned index</param>
        /// <param name="query">The returned query</param>
        /// <param name="hObjType">The handle type HandleType.TABLE,HandleType.INDEX_ORDER or HandleType.CURSOR</param>
        /// <returns>0 on success, otherwise an error code</returns>
        internal int GetHandleValue(int hObj, ref SQLTable table, ref SQLIndex idx, ref SQLQuery query, ref HandleType hObjType)
        {

            // This resolves a table, index or cursor handle into its table, the active index and
            // that index's query. Any other handle type is rejected.
            Handle.Handle myHandle = _handles.GetHandle(hObj);
            if (myHandle == null)
            {
                return SQL_INVALID_HANDLE;
            }

            hObjType = myHandle.type;
            switch (myHandle.type)
            {
                case HandleType.TABLE: //It's a table
                    table = myHandle.GetValue<SQLTable>();
                    // CurrentQuery 0 means natural order. Any other value is the handle of the
                    // selected index.
                    if (table.CurrentQuery == 0)
                    {
                        idx = table.naturalOrderIndex;
                    }
                    else
                    {
                        idx = _handles.GetIndex(table.CurrentQuery);
                    }
                    // The query stays null when the index handle no longer resolves.
                    if (idx == null)
                        query = null;
                    else
                        query = idx.ActiveQuery;
                    break;
                case HandleType.INDEX_ORDER: //It's an index
                    idx = myHandle.GetValue<SQLIndex>();
                    query = idx.ActiveQuery;
                    table = idx.table;
                    // An index handle whose table is gone is reported as a bad table handle. idx
                    // and query have already been assigned by then.
                    if (table == null)
                        return SQL_INVALID_TABLE_HANDLE;
                    break;
                case HandleType.CURSOR: //it's a cursor
                    SQLCursor cursor = myHandle.GetValue<SQLCursor>();
                    idx = cursor.currentIndex;
                    // The cursor itself is returned as the table, so a cursor is used as a
                    // SQLTable.
                    table = cursor;
                    query = idx.ActiveQuery;
                    break;
                default: //Invalid handle
                    return SQL_INVALID_HANDLE;
            }

            return 0;
        }

        #endregion


        #region Miscellanious
        public void Log(String myLog)
        {
        }

        internal bool BeginGlobalTransaction()
        {
            // Nested calls are refused rather than counted. Only the first caller gets true and
            // owns the commit or rollback.
            if (globalTransaction) return false;
            // A transaction already open on the connection is adopted rather than replaced.
            if (mySqlTransaction == null)
            {
                mySqlTransaction = mySqlConnection.BeginTransaction();
            }
            TransactionOpen = true;
            globalTransaction = true;
            return true;
        }

        /// <summary>
        /// Commit the actual transaction
        /// </summary>
        /// <returns></returns>
        internal bool CommitGlobalTransaction()
        {
            if (!globalTransaction || mySqlTransaction == null) return false;
            // The flags are cleared before Commit. If Commit throws, the flags read as closed
            // while mySqlTransaction is still set.
            globalTransaction = false;
            TransactionOpen = false;
            mySqlTransaction.Commit();
            mySqlTransaction = null;
            return true;
        }

        /// <summary>
        /// Rollback the actual globlatransaction
        /// </summary>
        /// <returns></returns>
        internal bool RollbackGlobalTransaction()
        {
            if (!globalTransaction || mySqlTransaction == null) return false;
            globalTransaction = false;
            TransactionOpen = false;
            mySqlTransaction.Rollback();
            mySqlTransaction = null;
            return true;
        }


        /// <summary>
        /// Add a table in Transaction
        /// If we need a table lock, the connexion will be unique, else, we define a connexion to read the datas.
        /// </summary>
        /// <param name="tableName">The name to add in table</param>
        internal void AddTableInTansaction(string tableName)
        {
            // Both lists stay free of duplicates, with names compared case-insensitively.
            if (transactionLock.FindIndex(x => x.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) < 0)
                transactionLock.Add(tableName);
            if (tableInTransaction.FindIndex(x => x.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) < 0)
                tableInTransaction.Add(tableName);
        }

        /// <summary>
        /// Take a table name and a returned a connexion to make query on table
        /// If the transaction isn't or isn't change the table the method take a second connexion and nothing transaction
        /// </summary>
        /// <param name="tableName">The name of table to analyzed</param>
        /// <returns>The connexion of table</returns>
        internal (SqlConnection conn, SqlTransaction trans) GetTableConnection(String tableName)
        {

            // Tables that joined the transaction are read through the main connection and its
            // transaction, so they see uncommitted changes. All other tables use the system
            // connection with no transaction.
            if (tableInTransaction.FindIndex(x => x.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) > -1)
                return (mySqlConnection, mySqlTransaction);
            return (systemSqlConnection, null);
        }
        #endregion

        #region Server Manager  // SQLMgGetXxxx 

        /// <summary>
        /// Obtain installation information from the Advantage Client Engine.
        /// </summary>
        /// <param name="hConnect">Connection handle</param>
        /// <param name="install">The MGMT_INSTALL_INFO structure to store installation information returned from ACE.</param>
        /// <param name="iSize">Size of the structure</param>
        /// <returns>SQL_SUCCESS, or SQL_INVALID_CONNECTION_HANDLE for an unknown connection</returns>
        public int SQLMgGetInstallInfo(Int32 hConnect, ref MGMT_INSTALL_INFO install, ref Int32 iSize)
        {
            if (_handles.GetConnection(hConnect) == null)
                return SQL_INVALID_CONNECTION_HANDLE;

            install.ulUserOption = 0;
            install.aucRegisteredOwner = new byte[36];
            // SQL_USER_DEFINED is 16, so these buffers are 16 bytes long and all zero.
            install.aucVersionStr = new byte[SQL_USER_DEFINED];
            install.aucInstallDate = new byte[SQL_USER_DEFINED];
            install.aucOemCharName = new byte[SQL_USER_DEFINED];
            install.aucAnsiCharName = new byte[SQL_USER_DEFINED];
            install.aucEvalExpireDate = new byte[SQL_USER_DEFINED];
            install.aucSerialNumber = new byte[SQL_USER_DEFINED];
            return SQL_SUCCESS;

        }

        /// <summary>
        /// Obtain config information from the Advantage Client Engine.
        /// </summary>
        /// <param name="hConnect">Connection handle</param>
        /// <param name="config">Receives the configuration parameters</param>
        /// <param name="pSize">&gt;=150</param>
        /// <param name="memory">Receives the memory configuration</param>
        /// <param name="mSize">&gt;=98</param>
        /// <returns>SQL_SUCCESS, or SQL_INVALID_CONNECTION_HANDLE for an unknown connection</returns>
        public int SQLMgGetConfigInfo(Int32 hConnect, ref PARAM_CONFIG config, ref Int32 pSize, ref MGMT_CONFIG_MEMORY memory, ref Int32 mSize)
        {
            if (_handles.GetConnection(hConnect) == null)
                return SQL_INVALID_CONNECTION_HANDLE;


           

            // Only the connection, table and index counts are real. Everything else is reported as
            // zero or as empty buffers.
            config.lNumConnections = _handles.ConnectionsHandles().Length; // Number of open connections
            config.lNumWorkAreas = 0;
            config.lNumTables = _handles.TablesHandles().Length;// Number of open tables
            config.lNumIndexes = _handles.IndexesHandles().Length;// Number of open indexes
            config.lNumLocks = 0; // Depends on how many records we lock at a time (readonly)
            config.lUsersBufferSize = 0; // Size of buffer for TPS transactions
            config.lStatDumpInterval = 0; // Interval at which statistics are written to disk
            config.lErrorLogMax = 0; // Maximum size of error log in bytes (set in the ext. table property) (readonly)
            config.lNumTPSHeaderElems = 0; // Number of elements in the TPS header.  
            config.lNumTPSVisibilityElems = 0;// Number of elements in the TPS header.  
            config.lNumTPSMemoTransElems = 0;// Number of elements in the TPS header.  
            // There are platforms that do not allow a connection, but there should be not be any ECBs to implement this feature.
            config.iNumReceiveECBs = 0; // Number of buffers for receive requests.  
            config.iNumSendECBs = 0; // NA
            config.iNumBurstPackets = 0;// NA
            config.usNumWorkerThreads = 0; // Used for Transacton processing  
            config.usSortBuffSize = 0;// Size of sorting buffer (set in the ext. table property) 
            config.aucErLog = new byte[256];  // Error log filepath/name (set in the ext. table property) (readonly)
            config.aucSempho = new byte[256];// As above (readonly)
            config.aucTrans = new byte[256];// Transactions filepath/name (set in the ext. table property) (readonly)
            config.usSendIPPort = 0;// Internet port number assigned to the Advantage server (readonly)
            config.usReceiveIPPort = 0;
            config.ucUseIPProtocol = 0; // 0 if off,  negative number if on
            config.ucFlushEveryUpdate = 0; // set to non-zero, when in log recover mode
            config.ulGhostTimeout = 0; // set in the ext. table property
            config.ulFlushFrequency = 0; // times at which the buffers are flushed in lazy write mode
            config.ulKeepAliveTimeOut = 0;
            config.ucDisplayNWLoginNames = 0; // 0=off,  neg=on.  NA
            config.ucUseSemaphoreFiles = 0;  // 0=off,neg=on  NA
            config.ucUseDynamicAOFs = 0; // 0=off,neg=on  NA
            config.ucUseInternet = 0; // 0=off,neg=on NA
            config.usInternetPort = 0; // NA
            config.usMaxConnFailures = 0; // NA
            config.ulInternetKeepAlive = 0; // NA


            //Memory Configuration Info
            memory.ulTotalConfigMem = 0; // Total config mem used and allocated by the server
            memory.ulConnectionMem = 0; // Memory allocated for connection  
            memory.ulWorkAreaMem = 0;  // Memory allocated for work areas  
            memory.ulTableMem = 0;// Memory allocated for tables  
            memory.ulIndexMem = 0;// Memory allocated for indexes  
            memory.ulLockMem = 0;// Memory allocated for locks  
            memory.ulUserBufferMem = 0;// Memory allocated for buffer size  
            memory.ulTPSHeaderElemMem = 0;// Memory allocated for the TPS header  
            memory.ulTPSVisibilityElemMem = 0;// Memory allocated for the TPS header  
            memory.ulTPSMemoTransElemMem = 0;// Memory allocated for the TPS header  
            memory.ulReceiveEcbMem = 0;// NA  
            memory.ulSendEcbMem = 0;// NA  
            memory.ulWorkerThreadMem = 0;// Memory  
            return SQL_SUCCESS;

        }

        #endregion

        #region Statements, cache and tables

        /// <summary>
        /// Obtain the statement handle from a cursor handle
        /// </summary>
        /// <param name="hCursor">Cursor handle</param>
        /// <param name="lStatement">Receives the statement handle</param>
        /// <returns>SQL_SUCCESS or SQL_INVALID_HANDLE</returns>
        public Int32 SQLGetStatementHandle(Int32 hCursor, ref Int32 lStatement)
        {
            SQLCursor cursor = _handles.GetCursor(hCursor);
            if (cursor == null)
                return SQL_INVALID_HANDLE;
            // The handle of the statement that owns the cursor is returned.
            lStatement = cursor.statement.handle;
            return SQL_SUCCESS;
        }
        public Int32 SQLGetStatement(Int32 lStatement, ref string sSQL, ref Int32 iLen)
        {
            SQLStatement stmt = _handles.GetStatement(lStatement);
            if (stmt == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;

            sSQL = stmt.sqlRequest;
            iLen = sSQL.Length;
            return SQL_SUCCESS;

        }
        public int ClearSQLParams(Int32 lStatement)
        {
            SQLStatement stmt = _handles.GetStatement(lStatement);
            if (stmt == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;

            stmt.ClearParam();

            return SQL_SUCCESS;
        }

        public int SQLCacheRecords(int hTable, int iNumRecord)
        {
            SQLTable table = null;
            SQLIndex tmpIdx = null;

            int iResult = GetHandleValue(hTable, ref table, ref tmpIdx);
            if (iResult != SQL_SUCCESS)
                return iResult;

            // The index is null only when a table's current index handle no longer resolves.
            if (tmpIdx == null)
                return SQL_INVALID_INDEX_HANDLE;

            // This sets how many records each fetch reads for the active query. No range check is
            // made.
            tmpIdx.ActiveQuery.recordsBySkip = iNumRecord;
            return SQL_SUCCESS;
        }



        public int SQLGetErrorString(int lErrCode, ref string sBuffer, ref int iBufferLen)
        {
            int result = SQL_SUCCESS;
            // Unknown codes still produce a text and its length, but return SQL_STRING_NOT_FOUND.
            bool found = AdsError.TryGetValue(lErrCode, out sBuffer);
            if (!found)
            {
                sBuffer = $"Error code {lErrCode} is unknown.";
                result = SQL_STRING_NOT_FOUND;
            }

            iBufferLen = sBuffer.Length;
            return result;

        }

        public Int32 SQLGetTableOpenOptions(Int32 hTable, ref Int32 lOptions)
        {
            SQLTable table = _handles.GetTable(hTable);
            if (table == null)
                return SQL_INVALID_TABLE_HANDLE;
            lOptions = (int)table.adsTableOption;
            return SQL_SUCCESS;
        }

        public Int32 SQLZapTable(Int32 hTable)
        {
            SQLTable table = _handles.GetTable(hTable);
            if (table == null)
                return SQL_INVALID_TABLE_HANDLE;


            // Everything runs in one batch with its own TRY/CATCH, so a failure rolls back and
            // comes back as a row starting with 0 rather than as an exception. The first column of
            // the single row decides the return code.
            var zapText = $@"BEGIN TRY 
                                BEGIN TRANSACTION
                                    TRUNCATE TABLE {table.sqlName}
                                    ALTER SEQUENCE [{table.sqlName}_sequence] RESTART WITH 1
                                    ALTER INDEX ALL ON {table.sqlName} REBUILD
                                COMMIT
                                SELECT 1, 'OK'
                            END TRY  
                            BEGIN CATCH  
                                ROLLBACK
                                SELECT 0, ERROR_MESSAGE()
                            END CATCH  
                           ";
            // Any failure inside the batch maps to SQL_INVALID_EXPRESSION. The error message
            // returned in the second column is read by nobody.
            bool zapResult;
            // This runs on the main connection with mySqlTransaction, which is null while no
            // transaction is open on that connection.
            using (var cmd = new SqlCommand(zapText, this.mySqlConnection, this.mySqlTransaction))
            {
                using (var myReader = cmd.ExecuteReader())
                {
                    myReader.Read();
                    // The batch always selects exactly one row, so Read is not checked.
                    zapResult = Convert.ToBoolean(myReader[0]);
                    myReader.Close();
                }
            }

            return zapResult ? SQL_SUCCESS : SQL_INVALID_EXPRESSION;

        }

        /// <summary>
        /// Function replace the ADSTools.SQLPackTable. 
        /// </summary>
        /// <param name="hTable">Table Handle </param>
        /// <returns>Succes or error</returns>
        public Int32 SQLPackTable(Int32 hTable)
        {
            SQLTable table = _handles.GetTable(hTable);
            if (table == null)
                return SQL_INVALID_TABLE_HANDLE;
            // The PARAM table is never packed, and the call still reports success.
            if (table.name.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase)) return SQL_SUCCESS;

            // The table is locked here only when no transaction lock already covers it. The
            // matching unlock below runs only in that case too. An exception before the pack
            // steps leaves the table locked.
            bool tableInTransaction = IsTransactionLockExist(table.alias);
            if (!tableInTransaction)
            {
                LockTable(table.handle);

            }

            // Generate the list of fields to copy, skipping computed fields.

            var sbFieldsSelect = new StringBuilder();
            var sbFieldSelect = new StringBuilder();

            // The field list is loaded lazily, through the system connection, when it has not been
            // read yet.
            if (table.fieldDefinition == null || table.fieldDefinition.Length == 0) table.ResetFieldDescription(systemSqlConnection, null);

            foreach (SQLFields field in table._FieldDefinition)
            {
                // Computed columns can be neither selected into the copy nor inserted back, so
                // both lists skip them.
                if (field.isComputed) continue;

                if (sbFieldsSelect.Length > 0)
                {
                    sbFieldsSelect.Append(",");
                    sbFieldSelect.Append(",");

                }
                // The compare is case-insensitive through ToUpper. The select list gets the
                // renumbered expression for this column, while the insert list keeps the plain
                // column name.
                if (field.fieldName.ToUpper().Equals("WB_RECNO"))
                    sbFieldsSelect.Append($"(ROW_NUMBER() OVER(ORDER BY WB_recno)) as {field.fieldName}");
                else
                    sbFieldsSelect.Append($@"[" + field.fieldName + "]");
                sbFieldSelect.Append($@"[" + field.fieldName + "]");

            }

            Int32 result = 0;

            // All pack steps share one transaction on the system connection. Any failed step rolls
            // back the whole sequence, so the table is never left truncated.
            var sqlTransaction = systemSqlConnection.BeginTransaction();
            try
            {
            // The temp table name is derived from the table name, and any leftover from a previous
            // run on this connection is dropped first.
            var b0 = Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery("DROP TABLE IF EXISTS" + $@"[#pack_" + table.sqlName + "]", this.systemSqlConnection, sqlTransaction);
            if (!b0)
            {
                sqlTransaction.Rollback();
                return SQL_REQUEST_FAILED;
            }

            // Only rows not marked deleted are copied, and a NULL wb_deleted counts as live.
            // WB_RECNO is replaced by ROW_NUMBER over the old record numbers, so the surviving
            // rows become 1..n with no gaps.
            var b = Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"SELECT {sbFieldsSelect.ToString()} INTO [#pack_{table.sqlName}] FROM [{table.sqlName}] WHERE isnull(wb_deleted,0) = 0", this.systemSqlConnection, sqlTransaction);
            if (!b)
            {
                sqlTransaction.Rollback();
                return SQL_REQUEST_FAILED;
            }

            int expectedSequenceNumber = 0;
            // The highest WB_RECNO in the temp table equals the number of surviving rows, because
            // WB_RECNO was renumbered 1..n just above. For example, 7 live rows give 7, and the
            // sequence restarts at 8. If there are no live rows, MAX is NULL, the value stays 0
            // and the sequence restarts at 1.
            var objMinSeq = new SqlCommand($"SELECT MAX(wb_recno) FROM [#pack_" + table.sqlName + "]", this.systemSqlConnection, sqlTransaction).ExecuteScalar();
            if (objMinSeq != null && objMinSeq != DBNull.Value)
                expectedSequenceNumber = Convert.ToInt32(objMinSeq);

            // Constraints are disabled before the truncate and re-enabled with WITH CHECK after
            // the reinsert. Re-enabling this way revalidates the existing rows, so bad data fails
            // b3 and rolls everything back.
            var b1 = Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{table.sqlName}] NOCHECK CONSTRAINT ALL;" +
                                                                            $"TRUNCATE TABLE [{table.sqlName}];", this.systemSqlConnection, sqlTransaction);
            if (!b1)
            {
                sqlTransaction.Rollback();
                return SQL_REQUEST_FAILED;
            }

            // The timeout is ten times the connection timeout, because the reinsert rewrites the
            // whole table. ORDER BY WB_RECNO keeps the renumbered order.
            var b2 = Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"INSERT INTO [{table.sqlName}] ({sbFieldSelect.ToString()}) SELECT {sbFieldSelect.ToString()} FROM [#pack_{table.sqlName}] ORDER BY WB_RECNO", this.systemSqlConnection, sqlTransaction, out _, false, this.systemSqlConnection.ConnectionTimeout * 10);
            if (!b2)
            {
                sqlTransaction.Rollback();
                return SQL_REQUEST_FAILED;
            }

            var b3 = Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{table.sqlName}] WITH CHECK CHECK CONSTRAINT ALL;"+ 
                $"ALTER SEQUENCE [{table.sqlName}_sequence] RESTART WITH {expectedSequenceNumber + 1};" , 
                this.systemSqlConnection, sqlTransaction);
            if (!b3)
            {
                sqlTransaction.Rollback();
                return SQL_REQUEST_FAILED;
            }

            sqlTransaction.Commit();
            }
            catch
            {
                if (sqlTransaction.Connection != null) sqlTransaction.Rollback();
                throw;
            }
            finally
            {
            if (!tableInTransaction)
            {
                 UnLockTable(table.handle);

            }
            }
            result = 0;
            return result;
        }


        /// <summary>
        /// Permet de rajouter un index à un tableau
        /// </summary>
        /// <param name="hTable">Handle de la table à rajouter l'index</param>
        /// <param name="sName">Nom de l'index</param>
        /// <param name="ahIndex">Données retournées par la fonction</param>
        /// <param name="iArrayLen">Données retournées par la fonction</param>
        /// <returns></returns>
        public int SQLOpenIndex(int hTable, string sName, ref int[] ahIndex, ref int iArrayLen)
        {
            SQLTable table = _handles.GetTable(hTable);
            if (table == null)
                return SQL_INVALID_TABLE_HANDLE;

            int result = 0;

            // The name is reduced to the tag: the path and ".CDX" are stripped, and every "IDX" is
            // removed. It is then looked up with "IDX" appended, which matches the column whose
            // name equals the index name.
            sName = System.IO.Path.GetFileName(sName).Replace(".CDX", "");
            if (sName.Contains("IDX")) sName = sName.Replace("IDX", "");
            List<int> hdx = new List<int>();
            // The returned array always lists every index already open on this table, even when
            // the call fails.
            foreach (var item in _handles.IndexesHandles().Where(x => x.table.handle == hTable))
            {
                hdx.Add(item.handle);
                // A name matching an open index returns SQL_INDEX_ALREADY_OPEN, and nothing is
                // added.
                if (item.Name == sName)
                    result = SQL_INDEX_ALREADY_OPEN;
            }

            if (result != SQL_INDEX_ALREADY_OPEN)
            {
                var _TABLE_CATALOG = "[" + table.dbName + "]";
                var _tableType = "sys.tables";

                // For views the table rows are taken from sys.views instead of sys.tables.
                if ((table.sqlTableType == SqlTableType.View))
                {
                    _tableType = "sys.views";
                }

                using (SqlCommand cmd = new SqlCommand($@"SELECT TableName = t.name, IndexName = col.name, ColumnName = col.name, ColumnId = col.column_id,
                              prop.ADS_COMPOUND, prop.ADS_CUSTOM, prop.ADS_UNIQUE, prop.ADS_DESCENDING, prop.ADS_EXPRESSION, prop.ADS_CONDITION
                        FROM {_TABLE_CATALOG}.sys.columns col
                        INNER JOIN {_TABLE_CATALOG}.{_tableType} t ON col.object_id = t.object_id 
                        INNER JOIN { _TABLE_CATALOG}.sys.indexes ind ON ind.object_id = t.object_id and col.name = ind.name
                        LEFT JOIN  { _TABLE_CATALOG}.dbo.Obdalin_Index_Properties_View prop ON col.name = prop.[Column] AND prop.[Table] = t.name
                        WHERE t.name = @tableName AND col.name = @indexName ORDER BY t.name, col.name", this.mySqlConnection, this.mySqlTransaction))
                {
                    // If sqlNameToRead is null, it is sent as DBNull. The comparison then matches
                    // no rows and the call ends with SQL_INVALID_INDEX_NAME.
                    cmd.Parameters.AddWithValue("@tableName", (object)table.sqlNameToRead ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@indexName", sName + "IDX");
                    using (SqlDataReader myReader = cmd.ExecuteReader())
                    {

                        // Only the first matching row is used.
                        if (myReader.Read())
                        {
                            // A flag counts as set only when the property reads exactly "1". A
                            // NULL from the left-joined view therefore counts as not set.
                            Boolean bDescending = myReader["ADS_DESCENDING"].ToString() == "1";
                            Boolean bUnique = myReader["ADS_UNIQUE"].ToString() == "1";
                            Boolean bCustom = myReader["ADS_CUSTOM"].ToString() == "1";

                            var ind = new SQLIndex(myReader["IndexName"].ToString()
                                                        , Obdalin.Database.Class.SQL.SQLTools.ReplaceIndex(myReader["ADS_EXPRESSION"].ToString(), table._FieldDefinition)
                                                        , bUnique, bCustom, bDescending, table);

                            ind.KeyFrom = "";
                            ind.KeyTo = "";
                            ind.adsCondition = myReader["ADS_CONDITION"].ToString();
                            ind.adsExpression = myReader["ADS_EXPRESSION"].ToString();
                            // Registering the index assigns its handle, which is appended after
                            // the handles of the indexes already open.
                            _handles.AddIndex(ind);
                            hdx.Add(ind.handle);

                        }
                        else
                            result = SQL_INVALID_INDEX_NAME;

                        myReader.Close();
                    }
                }
            }


            ahIndex = hdx.ToArray();

            iArrayLen = ahIndex.Length;

            return result;
        }
        #endregion


    }
}
