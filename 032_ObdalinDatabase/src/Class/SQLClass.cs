/*
 * Exposes an integer-status, handle-based table API on top of SQL Server: every public method
 * returns an int code (0 for success, the constants below for failures) instead of throwing for
 * bad handles. Tables, indexes, cursors, statements and connections are all reached through
 * integer handles kept in `_handles`, and `GetHandleValue` resolves them into table, index and
 * query objects. Two connections are used: `mySqlConnection` with `mySqlTransaction` for tables
 * enlisted in a transaction, and `systemSqlConnection` with no transaction otherwise, as chosen by
 * `GetTableConnection`. The error-message table is loaded once in the constructor and read by
 * `SQLGetErrorString`.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Sql;

namespace Obdalin.Database.Class
{
    public partial class SQLClass
    {
        #region  API constants
        private int Antiflush = 0;
        private string SeekedParam;
        private bool SeekedParamFlag;
        private string DateFormat;
        public bool ShowDeleted = false;
        private int Epoch = 0;
        /// <summary>
        /// Maps numeric status codes to message text; filled by `LoadAdsErrorCode` during
        /// construction and read only through `SQLGetErrorString`.
        /// </summary>
        private Dictionary<int, String> AdsError;
        /// <summary>
        /// Passed alongside `mySqlConnection` to most commands here; `GetTableConnection` hands it
        /// out only for tables listed in `tableInTransaction`.
        /// </summary>
        public SqlTransaction mySqlTransaction;
        public LockEngine lockManager;
        public bool TransactionOpen = false;

        /// <summary>
        /// Status codes returned by the public methods: 0 is success, 9999 a failed SQL request,
        /// and the 5000 range covers specific failures such as bad handles or names.
        /// </summary>
        const int SQL_SUCCESS = 0;
        const int SQL_REQUEST_FAILED = 9999;
        const int SQL_ALLOCATION_FAILED = 5001;
        const int SQL_COMM_MISTMATCH = 5002;
        const int SQL_DATA_TOO_LONG = 5003;
        const int SQL_FILE_NOT_FOUND = 5004;
        const int SQL_INSUFFICIENT_BUFFER = 5005;
        const int SQL_INVALID_BOOKMARK = 5006;
        const int SQL_INVALID_CALLBACK = 5007;
        const int SQL_INVALID_CENTURY = 5008;
        const int SQL_INVALID_DATEFORMAT = 5009;
        const int SQL_INVALID_DECIMALS = 5010;
        const int SQL_INVALID_EXPRESSION = 5011;
        const int SQL_INVALID_FIELDDEF = 5012;
        const int SQL_INVALID_FILTER_OPTION = 5013;
        const int SQL_INVALID_INDEX_HANDLE = 5014;
        const int SQL_INVALID_INDEX_NAME = 5015;
        const int SQL_INVALID_INDEX_ORDER_NAME = 5016;
        const int SQL_INVALID_INDEX_TYPE = 5017;
        const int SQL_INVALID_HANDLE = 5018;
        const int SQL_INVALID_OPTION = 5019;
        const int SQL_INVALID_PATH = 5020;
        const int SQL_INVALID_POINTER = 5021;
        const int SQL_INVALID_RECORD_NUMBER = 5022;
        const int SQL_INVALID_TABLE_HANDLE = 5023;
        const int SQL_INVALID_CONNECTION_HANDLE = 5024;
        const int SQL_INVALIDTABLETYPE = 5025;
        const int SQL_INVALID_WORKAREA = 5026;
        const int SQL_INVALID_CHARSET = 5027;
        const int SQL_INVALID_LOCKTYPE = 5028;
        const int SQL_INVALID_RIGHTSOPTION = 5029;
        const int SQL_INVALID_FIELDNUMBER = 5030;
        const int SQL_INVALID_KEY_LENGTH = 5031;
        const int SQL_INVALID_FIELDNAME = 5032;
        const int SQL_NO_DRIVE_CONNECTION = 5033;
        const int SQL_FILE_NOT_ON_SERVER = 5034;
        const int SQL_LOCK_FAILED = 5035;
        const int SQL_NO_CONNECTION = 5036;
        const int SQL_NO_FILTER = 5037;
        const int SQL_NO_SCOPE = 5038;
        const int SQL_NO_TABLE = 5039;
        const int SQL_NO_WORKAREA = 5040;
        const int SQL_NOT_FOUND = 5041;
        const int SQL_NOT_IMPLEMENTED = 5042;
        const int SQL_MAX_THREADS_EXCEEDED = 5043;
        const int SQL_STRING_NOT_FOUND = 5055;
        const int SQL_TABLE_NOT_SHARED = 5064;
        const int SQL_INDEX_ALREADY_OPEN = 5065;
        const int SQL_INVALID_FIELD_TYPE = 5066;
        const int SQL_TABLE_NOT_EXCLUSIVE = 5067;
        const int SQL_NO_CURRENT_RECORD = 5068;
        const int SQL_BINARY_FILE_ERROR = 5083;
        const int SQL_INVALID_SQLSTATEMENT_HANDLE = 5106;
        const int SQL_INVALID_SQLCURSOR_HANDLE = 5107;
        const int SQL_NOT_PREPARED = 5108;
        const int SQL_CURSOR_NOT_CLOSED = 5109;
        const int SQL_INVALID_SQL_PARAM_NUMBER = 5110;
        const int SQL_INVALID_SQL_PARAM_NAME = 5111;
        const int SQL_INVALID_COLUMN_NUMBER = 5112;
        const int SQL_INVALID_COLUMN_NAME = 5113;
        const int SQL_INVALID_READONLY_OPTION = 5114;
        const int SQL_INFO_COPY_MADE_BY_CLIENT = 5169;

        const int SQL_TOP = 1;
        const int SQL_BOTTOM = 2;

        /// <summary>
        /// Index option bit flags meant to be OR-ed together; ascending is 0, so it is simply the
        /// absence of the descending bit 8.
        /// </summary>
        const int SQL_ASCENDING = 0;
        const int SQL_UNIQUE = 1;
        const int SQL_COMPOUND = 2;
        const int SQL_CUSTOM = 4;
        const int SQL_DESCENDING = 8;
        const int SQL_USER_DEFINED = 0x0010;


        /// <summary>
        /// Field type codes, numbered consecutively from 1 to 14.
        /// </summary>
        const int SQL_LOGICAL = 1;
        const int SQL_NUMERIC = 2;
        const int SQL_DATE = 3;
        const int SQL_STRING = 4;
        const int SQL_MEMO = 5;
        const int SQL_BINARY = 6;
        const int SQL_IMAGE = 7;
        const int SQL_VARCHAR = 8;
        const int SQL_COMPACTDATE = 9;
        const int SQL_DOUBLE = 10;
        const int SQL_INTEGER = 11;
        const int SQL_SHORTINT = 12;
        const int SQL_TIME = 13;
        const int SQL_TIMESTAMP = 14;


        /// <summary>
        /// Server type bits 1, 2 and 4, so several can be combined in one mask.
        /// </summary>
        const int SQL_LOCAL_SERVER = 1;
        const int SQL_REMOTE_SERVER = 2;
        const int SQL_AIS_SERVER = 4;


        private ServerConnexionType connexionTypeAuthorized = ServerConnexionType.All;

        //used by SQLSetFilterType
        const int SQL_RESPECTFILTERS = 1;
        const int SQL_IGNOREFILTERS = 2;
        const int SQL_RESPECTSCOPES = 3;

        //used by SQLGetHandleType
        const int SQL_CONNECTION = 1;
        const int SQL_TABLE = 2;
        const int SQL_INDEX_ORDER = 3;
        const int SQL_STATEMENT = 4;
        const int SQL_CURSOR = 5;
        const int SQL_DICTIONARY_CONNECTION = 6;
        const int SQL_DICTIONARY = 7;

        /// <summary>
        /// Cursor open modes: read-only is 0, read-write sets bit 1.
        /// </summary>
        const int SQL_CURSOR_READONLY = 0x0000;
        const int SQL_CURSOR_READWRITE = 0x0001;

        /// <summary>
        /// Both flags default to true and are changed only through `SQLSetOptimizedPut` and
        /// `SQLSetOptimizedAdd`.
        /// </summary>
        private bool OptimizedPut = true;
        private bool OptimizedAdd = true;
        #endregion
        #region constructor

        /// <summary>
        /// Loading the error table here means every line of the `AdsError` resource must be
        /// "code&lt;TAB&gt;text" with a unique integer code; anything else makes `Convert.ToInt32`
        /// or `Dictionary.Add` throw, and construction fails.
        /// </summary>
        public SQLClass(SqlDatabase d) { sqlData = d;  LoadAdsErrorCode(); }

        #endregion

        public int spid { get; private set; }
        public int adsCacheOpenCursors { get; private set; }
        public SqlDatabase sqlData { get; private set; }
        /// <summary>
        /// Registry that assigns integer handles to connections, tables, indexes, cursors and
        /// statements; every handle-taking method looks its argument up here first.
        /// </summary>
        internal Handle.HandlesDictionary _handles = new Handle.HandlesDictionary();

        internal SqlConnection mySqlConnection { get; private set; }
        internal SqlConnection systemSqlConnection { get; private set; }

        /// <summary>
        /// Returns null until `mySqlConnection` has been assigned.
        /// </summary>
        public string ConnectionString 
        {
            get 
            {
                if (mySqlConnection != null)
                    return mySqlConnection.ConnectionString;
                return null;
            }
        }



        #region prop
        private string[] _systemField = { "WB_HASH", "WB_RECNO" };
        /// <summary>
        /// Fixed Windows-1252 code page (single-byte Western European).
        /// </summary>
        public readonly System.Text.Encoding dbfEncoding = System.Text.Encoding.GetEncoding("Windows-1252");
        private Dictionary<string, Param> Params = new Dictionary<string, Param>();

        /// <summary>
        /// Stored as the integer value of the enum, not the enum itself.
        /// </summary>
        private int serverType = (int)ServerConnexionType.Remote;

        /// <summary>
        /// Table names, compared case-insensitively when added and looked up. `GetTableConnection`
        /// reads only `tableInTransaction`.
        /// </summary>
        public List<string> transactionLock = new List<string>();
        public List<string> tableInTransaction = new List<string>();

        /// <summary>
        /// Default batch size for reading records, matching the `recordsBySkip` concept that
        /// `SQLCacheRecords` sets per query.
        /// </summary>
        public int defaultNbrRecordBySkip = 1000;

        #endregion


        /// <summary>
        /// Matches by reference against the current connection object and returns its registered
        /// handle, or -1 when no entry holds it.
        /// </summary>
        public int GetHandleForActualConnection()
        {
            return _handles.Find(x => x.value == mySqlConnection)?.handle ?? -1;

        }
        #region system

        /// <summary>
        /// Splits the resource text on `Environment.NewLine`, then splits each line on a tab; a
        /// line "5041&lt;TAB&gt;text" becomes key 5041 with value "text". Any columns after the
        /// second are ignored.
        /// </summary>
        private void LoadAdsErrorCode()
        {
            AdsError = new Dictionary<int, string>();
            string[] tmpTxt = Obdalin.Database.Properties.Resources.AdsError.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            foreach (var str in tmpTxt)
            {
                string[] tmpW = str.Split('\t');
                AdsError.Add(Convert.ToInt32(tmpW[0]), tmpW[1]);
            }
        }
        #endregion
        #region handle
        internal Handle.Handle[] GetHandlesArray()
        {
            return _handles.Handles();
        }
        
        internal Handle.Handle GetHandle(int hObj)
        {
            return _handles.GetHandle(hObj);
        }
        /// <summary>
        /// These overloads supply throwaway locals for the outputs a caller does not need. All of
        /// them funnel into the five-argument version below.
        /// </summary>
        internal int GetHandleValue(int hObj, ref SQLTable table)
        {
            SQLIndex idx = null;
            SQLQuery query = null;
            HandleType hObjType = HandleType.UNKNOWN;
            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);
        }
        internal int GetHandleValue(int hObj, ref SQLTable table, ref HandleType hObjType)
        {
            SQLIndex idx = null;
            SQLQuery query = null;
            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);
        }
        internal int GetHandleValue(int hObj, ref SQLTable table, ref SQLIndex idx)
        {
            SQLQuery query = null;
            HandleType hObjType = HandleType.UNKNOWN;
            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);
        }
        internal int GetHandleValue(int hObj, ref SQLTable table, ref SQLIndex idx, ref HandleType hObjType)
        {
            SQLQuery query = null;
            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);
        }

        internal int GetHandleValue(int hObj, ref SQLTable table, ref SQLIndex idx, ref SQLQuery query)
        {
            HandleType hObjType = HandleType.UNKNOWN;
            return GetHandleValue(hObj, ref table, ref idx, ref query, ref hObjType);
        }
        /// <summary>
        /// Resolves a handle into its table, current index and active query. A table handle yields
        /// the table's current order index; an index handle yields the index and its owning table;
        /// a cursor handle yields the cursor, which also serves as the table. Returns 0 on success,
        /// `SQL_INVALID_HANDLE` for unknown or other kinds of handles, and
        /// `SQL_INVALID_TABLE_HANDLE` for an index with no table.
        /// </summary>
        internal int GetHandleValue(int hObj, ref SQLTable table, ref SQLIndex idx, ref SQLQuery query, ref HandleType hObjType)
        {
            Handle.Handle h = _handles.GetHandle(hObj);
            if (h == null)
            {
                return SQL_INVALID_HANDLE;
            }
            // Set before the switch, so a caller still learns the type of a connection or
            // statement handle even though the method then returns `SQL_INVALID_HANDLE`.
            hObjType = h.type;
            switch (h.type)
            {
                case HandleType.TABLE:
                    table = h.GetValue<SQLTable>();
                    // `CurrentQuery` 0 means no order is selected, so the table's natural-order
                    // index is used. Otherwise `CurrentQuery` is treated as an index handle.
                    if (table.CurrentQuery == 0)
                    {
                        int idx_handle = table.handle;
                        idx = table.naturalOrderIndex;

                    }
                    else
                    {
                        idx = _handles.GetIndex(table.CurrentQuery);

                    }
                    // The lookup returns null when `CurrentQuery` does not name a registered
                    // index. In that case `query` is cleared too, and callers such as
                    // `SQLCacheRecords` must test `idx`.
                    if (idx == null)
                    {
                        query = null;
                    }
                    else
                    {
                        query = idx.ActiveQuery;

                    }
                    break;
                case HandleType.INDEX_ORDER:
                    idx = h.GetValue<SQLIndex>();
                    query = idx.ActiveQuery;
                    table = idx.table;
                    if (table == null)
                    {
                        return SQL_INVALID_TABLE_HANDLE;
                    }
                    break;
                case HandleType.CURSOR:
                    SQLCursor cur = h.GetValue<SQLCursor>();
                    idx = cur.currentIndex;
                    // A cursor is returned as both table and cursor, so `SQLCursor` must be a
                    // `SQLTable`; its index comes from `currentIndex` rather than `CurrentQuery`.
                    table = cur;
                    query = idx.ActiveQuery;
                    break;
                default:
                    return SQL_INVALID_HANDLE;
            }
            
            return 0;
        }


        
        #endregion
        public void Log(string myLog)
        { 
        }

        #region transaction prop
  
        /// <summary>
        /// Adds the name to each list only if it is not already present, ignoring case. For
        /// example, "Client" followed by "CLIENT" leaves one entry in each list.
        /// </summary>
        internal void AddTableInTansaction(string tableName)
        {
            if (transactionLock.FindIndex(x => x.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) < 0)
            {
                transactionLock.Add(tableName);
            }
            if (tableInTransaction.FindIndex(x => x.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) < 0)
            {
                tableInTransaction.Add(tableName);
            }
        }

        /// <summary>
        /// Tables enlisted in the transaction get the transactional connection and its transaction,
        /// so their statements run inside it. All other tables get the system connection with a
        /// null transaction.
        /// </summary>
        internal (System.Data.SqlClient.SqlConnection, System.Data.SqlClient.SqlTransaction) GetTableConnection(string tableName)
        {
            if (tableInTransaction.FindIndex(x => x.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) > -1)
            {
                return (mySqlConnection, mySqlTransaction);
            }
            else
            {
                return (systemSqlConnection, null);
            }
        }




        #endregion








        #region redirected function

        /// <summary>
        /// Only checks the connection handle, then returns a zero option and empty fixed-size byte
        /// buffers. `iSize` is left untouched.
        /// </summary>
        public int SQLMgGetInstallInfo(int hConnect, ref MGMT_INSTALL_INFO install, ref int iSize)
        {
            Connection c = _handles.GetConnection(hConnect);
            if (c == null) { return SQL_INVALID_CONNECTION_HANDLE; }

            install.ulUserOption = 0;
            install.aucRegisteredOwner = new byte[36];   /* 35 characters null terminated        */
            install.aucVersionStr = new byte[16];        /* 15 characters null term              */
            install.aucInstallDate = new byte[16];       /* 15 characters null term              */
            install.aucOemCharName = new byte[16];       /* 15 characters null term              */
            install.aucAnsiCharName = new byte[16];      /* 15 characters null term              */
            install.aucEvalExpireDate = new byte[16];    /* 15 characters null term              */
            install.aucSerialNumber = new byte[16];      /* 8  chars for encrypt, 7 chars null term   */

            return SQL_SUCCESS;
        }

        /// <summary>
        /// Only the connection, table and index counts reflect real state, and they are counted
        /// from the handle registry. Every other setting and memory figure is zero, and the three
        /// paths are empty 256-byte buffers. `pSize` and `mSize` are left untouched.
        /// </summary>
        public int SQLMgGetConfigInfo(int hConnect, ref PARAM_CONFIG config, ref int pSize, ref MGMT_CONFIG_MEMORY memory, ref int mSize)
        {
            Connection c = _handles.GetConnection(hConnect);
            if (c == null) { return SQL_INVALID_CONNECTION_HANDLE; }
            
            config.lNumConnections = _handles.ConnectionsHandles().Length;
            config.lNumWorkAreas = 0;
            config.lNumTables = _handles.TablesHandles().Length;
            config.lNumIndexes = _handles.IndexesHandles().Length;
            config.lNumLocks = 0;
            config.lUsersBufferSize = 0;
            config.lStatDumpInterval = 0;
            config.lErrorLogMax = 0;
            config.lNumTPSHeaderElems = 0;
            config.lNumTPSVisibilityElems = 0;
            config.lNumTPSMemoTransElems = 0;
            config.iNumReceiveECBs = 0;
            config.iNumSendECBs = 0;
            config.iNumBurstPackets = 0;
            config.usNumWorkerThreads = 0;
            config.usSortBuffSize = 0;
            config.aucErLog = new byte[256];
            config.aucSempho = new byte[256];
            config.aucTrans = new byte[256];
            config.usSendIPPort = 0;
            config.usReceiveIPPort = 0;
            config.ucUseIPProtocol = 0;
            config.ucFlushEveryUpdate = 0;
            config.ulGhostTimeout = 0;
            config.ulFlushFrequency = 0;
            config.ulKeepAliveTimeOut = 0;
            config.ucDisplayNWLoginNames = 0;
            config.ucUseSemaphoreFiles = 0;
            config.ucUseDynamicAOFs = 0;
            config.ucUseInternet = 0;
            config.usInternetPort = 0;
            config.usMaxConnFailures = 0;
            config.ulInternetKeepAlive = 0;
            memory.ulTotalConfigMem = 0;
            memory.ulConnectionMem = 0;
            memory.ulWorkAreaMem = 0;
            memory.ulTableMem = 0;
            memory.ulIndexMem = 0;
            memory.ulLockMem = 0;
            memory.ulUserBufferMem = 0;
            memory.ulTPSHeaderElemMem = 0;
            memory.ulTPSVisibilityElemMem = 0;
            memory.ulTPSMemoTransElemMem = 0;
            memory.ulReceiveEcbMem = 0;
            memory.ulSendEcbMem = 0;
            memory.ulWorkerThreadMem = 0;
            return SQL_SUCCESS;
        }


        /// <summary>
        /// Returns the handle of the statement that produced the cursor.
        /// </summary>
        public int SQLGetStatementHandle(int hCursor, ref int lStatement)
        {
            SQLCursor c = _handles.GetCursor(hCursor);
            if (c == null) { return SQL_INVALID_HANDLE; }
            lStatement = c.statement.handle;
            return SQL_SUCCESS;
        }


        /// <summary>
        /// `iLen` is the character count of the SQL text, not a byte count.
        /// </summary>
        public int SQLGetStatement(int lStatement, ref string sSQL, ref int iLen)
        {
            SQLStatement s = _handles.GetStatement(lStatement);
            if (s == null) { return SQL_INVALID_SQLSTATEMENT_HANDLE; }
            sSQL = s.sqlRequest;
            iLen = sSQL.Length;
            return SQL_SUCCESS;
        }


        public int ClearSQLParams(int lStatement)
        {
            SQLStatement s = _handles.GetStatement(lStatement);
            if (s == null) { return SQL_INVALID_SQLSTATEMENT_HANDLE; }
            s.ClearParam();
            return SQL_SUCCESS;
        }

        /// <summary>
        /// Accepts a table, index or cursor handle via `GetHandleValue` and sets the batch size on
        /// the resolved index's active query. For a table with no selected order, this is the
        /// natural-order index.
        /// </summary>
        public int SQLCacheRecords(int hTable, int iNumRecord)
        {
            SQLTable t = null;
            SQLIndex i = null;
            int res = GetHandleValue(hTable, ref t, ref i);
            if (res != 0)
                return res;
            if (i == null)
                return SQL_INVALID_INDEX_HANDLE;
            i.ActiveQuery.recordsBySkip = iNumRecord;
            return SQL_SUCCESS;
        }
        
        #endregion

        #region new function

        /// <summary>
        /// A known code returns its resource text with `SQL_SUCCESS`. An unknown code, such as 1,
        /// returns "Error code 1 is unknown." with `SQL_STRING_NOT_FOUND`. In both cases
        /// `iBufferLen` is set to the text length.
        /// </summary>
        public int SQLGetErrorString(int lErrCode, ref string sBuffer, ref int iBufferLen)
        {
            int res = SQL_SUCCESS;
            if (!AdsError.TryGetValue(lErrCode, out sBuffer)) {
                sBuffer = String.Format("Error code {0} is unknown.", lErrCode);
                res = SQL_STRING_NOT_FOUND;
            }
            iBufferLen = sBuffer.Length;
            return res;
        }

        public int SQLGetTableOpenOptions(int hTable, ref int lOptions)
        {
            SQLTable t = _handles.GetTable(hTable);
            if (t == null) {
                return SQL_INVALID_TABLE_HANDLE; }
            lOptions = (int)t.adsTableOption;

            return SQL_SUCCESS;
        }

        /// <summary>
        /// Runs truncation, a restart of the table's "&lt;name&gt;_sequence" at 1, and a rebuild of
        /// all indexes as one server-side batch inside TRY/CATCH. The batch reports its outcome as
        /// a single row whose first column is 1 or 0, and 0 maps to `SQL_INVALID_EXPRESSION`.
        /// </summary>
        public int SQLZapTable(int hTable)
        {
            SQLTable t = _handles.GetTable(hTable);
            if (t == null) { return SQL_INVALID_TABLE_HANDLE; }
            bool res;
            using (SqlCommand cmd = new SqlCommand(
                $@"BEGIN TRY 
                                BEGIN TRANSACTION
                                    TRUNCATE TABLE {t.sqlName}
                                    ALTER SEQUENCE [{t.sqlName}_sequence] RESTART WITH 1
                                    ALTER INDEX ALL ON {t.sqlName} REBUILD
                                COMMIT
                                SELECT 1, 'OK'
                            END TRY  
                            BEGIN CATCH  
                                ROLLBACK
                                SELECT 0, ERROR_MESSAGE()
                            END CATCH  
                           ", mySqlConnection, mySqlTransaction))
            {
                using (SqlDataReader r = cmd.ExecuteReader())
                {
                    // Both the success path and the CATCH path select exactly one row, so one
                    // `Read` is enough before reading column 0.
                    r.Read();
                    res = Convert.ToBoolean(r[0]);
                    r.Close();
                }
            }
            if (res)
                return SQL_SUCCESS;
            else
                return SQL_INVALID_EXPRESSION;
        }

        /// <summary>
        /// Removes rows whose `wb_deleted` is set. Surviving rows are copied to a temp table with
        /// `WB_RECNO` renumbered, the table is truncated, the rows are copied back in batches, the
        /// record sequence is restarted after the last number, and the indexes are defragmented
        /// through `Reindex`. Each SQL step runs on the system connection inside one local
        /// transaction; any failed step rolls back and returns `SQL_REQUEST_FAILED`.
        /// </summary>
        public int SQLPackTable(int hTable)
        {
            SQLTable t = _handles.GetTable(hTable);
            if (t == null)
            {
                return SQL_INVALID_TABLE_HANDLE;
            }
            // The PARAM table is never packed; the call reports success without touching it.
            if (t.name.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                return SQL_SUCCESS;
            }

            // If `IsTransactionLockExist` reports a lock for the alias, locking is left to its
            // holder. Otherwise this method locks the table here and releases it in the finally
            // block.
            bool functionLock = IsTransactionLockExist(t.alias);
            if (!functionLock)
            {
                LockTable(t.handle);
            }

            StringBuilder fieldList = new StringBuilder();
            StringBuilder fieldListTarget = new StringBuilder();

            // Loads the field description through the system connection when none is cached,
            // because the column lists below are built from it.
            if (t.fieldDefinition == null || t.fieldDefinition.Length == 0)
                t.ResetFieldDescription(systemSqlConnection, null);

            // Computed columns are left out of both lists, because SQL Server rejects values
            // inserted into computed columns.
            foreach (SQLFields fd in t._FieldDefinition)
            {
                if (!fd.isComputed)
                {
                    if (fieldList.Length > 0)
                    {
                        fieldList.Append(",");
                        fieldListTarget.Append(",");
                    }

                    // Surviving records are renumbered consecutively in their old order; for
                    // example, record numbers 1, 4 and 7 become 1, 2 and 3.
                    if (fd.fieldName.ToUpper().Equals("WB_RECNO"))
                    {
                        fieldList.Append($"(ROW_NUMBER() OVER(ORDER BY WB_recno)) as " + fd.fieldName);
                    }
                    else
                    {
                        fieldList.Append("[" + fd.fieldName + "]");
                    }

                    fieldListTarget.Append("[" + fd.fieldName + "]");
                }
            }

            // The temp table `#pack_<name>` exists only in the session that created it, so every
            // step must use this same connection and transaction.
            SqlTransaction transaction = systemSqlConnection.BeginTransaction();
            try
            {
            if (SQLTools.SqlExecuteNonQuery($"DROP TABLE IF EXISTS[#pack_{t.sqlName}]", systemSqlConnection, transaction) == false)
            {
                transaction.Rollback();
                return SQL_REQUEST_FAILED;
            }

            if (
                SQLTools.SqlExecuteNonQuery(
                        $"SELECT {fieldList.ToString()} INTO [#pack_{t.sqlName}] FROM [{t.sqlName}] WHERE isnull(wb_deleted,0) = 0",
                        systemSqlConnection, transaction) == false)
            {
                transaction.Rollback();
                return SQL_REQUEST_FAILED;
            }

            // After renumbering, the maximum record number equals the number of surviving rows. An
            // empty temp table gives NULL, which leaves this at 0 and skips the copy loop.
            int nbrLineMax = 0;
            int nbrSkip = 50000;
            int pendingSkip = 0;

            {
                object objScalarMaxRecNumber = new SqlCommand($"SELECT MAX(wb_recno) FROM [#pack_{t.sqlName}]", systemSqlConnection, transaction).ExecuteScalar();
                if (objScalarMaxRecNumber != null && objScalarMaxRecNumber != DBNull.Value)
                    nbrLineMax = Convert.ToInt32(objScalarMaxRecNumber);
            }

            // Constraints are disabled before truncation and re-enabled WITH CHECK afterwards,
            // which revalidates the reinserted rows.
            if (SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{t.sqlName}] NOCHECK CONSTRAINT ALL;TRUNCATE TABLE [{t.sqlName}];", systemSqlConnection, transaction) == false)
            {
                transaction.Rollback();
                return SQL_REQUEST_FAILED;
            }

            // With 120000 rows, the batches start at offsets 0, 50000 and 100000, and the last one
            // fetches 20000 rows; the loop ends when `pendingSkip` reaches 150000. Each batch may
            // run for four times the connection timeout.
            while (pendingSkip < nbrLineMax)
            {
                if (SQLTools.SqlExecuteNonQuery(
                        $"INSERT INTO [{t.sqlName}] ({fieldListTarget.ToString()}) " +
                        $"SELECT {fieldListTarget.ToString()} FROM [#pack_{t.sqlName}] " +
                        $"ORDER BY WB_RECNO OFFSET {pendingSkip} ROWS FETCH NEXT {nbrSkip} ROWS ONLY"
                        , systemSqlConnection, transaction, out var ex, false, systemSqlConnection.ConnectionTimeout * 4) == false)
                {
                    transaction.Rollback();
                    return SQL_REQUEST_FAILED;
                }
                pendingSkip += nbrSkip;
            };

            // Restarting the sequence at `nbrLineMax` + 1 makes the next new record follow the
            // last copied one; for example, 3 surviving rows give 4.
            if (SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{t.sqlName}] WITH CHECK CHECK CONSTRAINT ALL;" +
                $"ALTER SEQUENCE [{t.sqlName}_sequence] RESTART WITH {nbrLineMax + 1};"
                , systemSqlConnection, transaction) == false)
            {
                transaction.Rollback();
                return SQL_REQUEST_FAILED;
            }

            transaction.Commit();
            }
            finally
            {
                // Runs on every exit, including the early returns after a rollback, so the
                // transaction is always disposed and a lock taken here is always released.
                transaction.Dispose();
                if (!functionLock)
                {
                    UnLockTable(t.handle);
                }
            }
            // Reached only after a commit; the status from `Reindex` becomes this method's result.
            return Reindex(hTable);


        }






        /// <summary>
        /// Normalizes the file name, gathers the handles of every index already open on the table,
        /// and, unless the requested index is among them, reads its definition and registers a new
        /// index. `ahIndex` always receives the gathered handles, even when the result is
        /// `SQL_INDEX_ALREADY_OPEN` or `SQL_INVALID_INDEX_NAME`.
        /// </summary>
        public int SQLOpenIndex(int hTable, string sName, ref int[] ahIndex, ref int iArrayLen)
        {
            SQLTable t = _handles.GetTable(hTable);
            if (t == null) { return SQL_INVALID_TABLE_HANDLE; }

            int res = SQL_SUCCESS;

            // Strips the directory and a case-sensitive ".CDX"; for example, "data\ORDERSIDX.CDX"
            // becomes "ORDERSIDX", and the next step turns it into "ORDERS".
            sName = Path.GetFileName(sName).Replace(".CDX", "");
            // `Replace` removes every occurrence of "IDX", not only a trailing one.
            if (sName.Contains("IDX"))
                sName = sName.Replace("IDX", "");

            List<int> lhIndex = new List<int>();

            foreach (SQLIndex idx in _handles.IndexesHandles())
            {
                if (idx.table.handle == hTable)
                {
                    lhIndex.Add(idx.handle);
                    if (idx.Name == sName)
                    {
                        res = SQL_INDEX_ALREADY_OPEN;
                    }
                }
            }

            if (res != SQL_INDEX_ALREADY_OPEN)
            {
                // The database name is bracketed for the catalog queries, and views are looked up
                // in `sys.views` instead of `sys.tables`.
                string db = $"[{t.dbName}]";

                string type = "sys.tables";
                if (t.sqlTableType == SqlTableType.View)
                    type = "sys.views";

                using (SqlCommand cmdIndex = new SqlCommand(
                    $@"SELECT TableName = t.name, IndexName = col.name, ColumnName = col.name, ColumnId = col.column_id,
                              prop.ADS_COMPOUND, prop.ADS_CUSTOM, prop.ADS_UNIQUE, prop.ADS_DESCENDING, prop.ADS_EXPRESSION, prop.ADS_CONDITION
                        FROM {db}.sys.columns col
                        INNER JOIN {db}.{type} t ON col.object_id = t.object_id 
                        INNER JOIN {db}.sys.indexes ind ON ind.object_id = t.object_id and col.name = ind.name
                        LEFT JOIN  {db}.dbo.Obdalin_Index_Properties_View prop ON col.name = prop.[Column] AND prop.[Table] = t.name
                        WHERE t.name = @tableName AND col.name = @indexName ORDER BY t.name, col.name", mySqlConnection, mySqlTransaction))
                {
                    cmdIndex.Parameters.AddWithValue("@tableName", (object)t.sqlNameToRead ?? DBNull.Value);
                    cmdIndex.Parameters.AddWithValue("@indexName", sName + "IDX");
                    using (SqlDataReader r = cmdIndex.ExecuteReader())
                    {
                        if (r.Read())
                        {
                            // A DBNull value is not null, so `??` does not apply, but
                            // `DBNull.ToString()` yields "", which makes a missing property read
                            // as false.
                            bool descending = ((r["ADS_DESCENDING"] ?? "").ToString() == "1");
                            bool unique = ((r["ADS_UNIQUE"] ?? "").ToString() == "1");
                            bool custom = ((r["ADS_CUSTOM"] ?? "").ToString() == "1");
                            bool compound = ((r["ADS_COMPOUND"] ?? "").ToString() == "1");
                            SQLIndex idx = new SQLIndex(r["IndexName"].ToString(), Database.Class.SQL.SQLTools.ReplaceIndex(r["ADS_EXPRESSION"].ToString(),
                                            t._FieldDefinition), unique, custom, descending, t);

                            // Empty key bounds leave the new index without a key range.
                            idx.KeyFrom = "";
                            idx.KeyTo = "";
                            idx.adsCondition = r["ADS_CONDITION"].ToString();
                            idx.adsExpression = r["ADS_EXPRESSION"].ToString();
                            _handles.AddIndex(idx);
                            lhIndex.Add(idx.handle);
                        }
                        else
                        {
                            res = SQL_INVALID_INDEX_NAME;
                        }
                        r.Close();
                    }
                }
            }
            ahIndex = lhIndex.ToArray(); iArrayLen = lhIndex.Count;
            return res;
        }


        /// <summary>
        /// `COL_LENGTH` returns the byte width of the "&lt;name&gt;IDX" column, so nvarchar columns
        /// report twice their character count. When the column does not exist, the result is NULL
        /// and `len` stays 0, yet the method still returns success.
        /// </summary>
        public int SQLGetKeyLength(int hIndex, ref int len)
        {
            SQLIndex idx = _handles.GetIndex(hIndex);
            if (idx == null) { return SQL_INVALID_INDEX_HANDLE; }
            if (String.IsNullOrEmpty(idx.Name)) { return SQL_INVALID_INDEX_NAME; }
            len = 0;
            using (SqlCommand cmd = new SqlCommand("SELECT COL_LENGTH(@tableName, @columnName)", mySqlConnection, mySqlTransaction))
            {
                cmd.Parameters.AddWithValue("@tableName", (object)idx.table.sqlNameToRead ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@columnName", idx.Name + "IDX");
                using (SqlDataReader r = cmd.ExecuteReader())
                {
                    if (r.Read() && !r.IsDBNull(0)) { len = Convert.ToInt32(r[0]); }
                    r.Close();
                }
            }
            return SQL_SUCCESS;
        }

        /// <summary>
        /// Reads index fragmentation in LIMITED mode and classifies each index. At 30% or more it
        /// is rebuilt; above 5% and below 30% it is reorganized; at 5% or less it is left alone.
        /// `Convert.ToInt32` rounds first, so 29.6 becomes 30 and leads to a rebuild, while 5.4
        /// becomes 5 and is skipped.
        /// </summary>
        public int Reindex(int hTable)
        {
            SQLTable t = _handles.GetTable(hTable);
            if (t == null) { return SQL_INVALID_TABLE_HANDLE; }

            List<string> toRebuild = new List<string>();
            List<string> toReorg = new List<string>();

            using (SqlCommand cmdIndex = new SqlCommand(
                @"SELECT idx.name,det.avg_fragmentation_in_percent
                    FROM sys.tables t
                    JOIN sys.dm_db_index_physical_stats(DB_ID(@dbName), default, NULL, NULL, 'LIMITED') det ON t.object_id = det.object_id
                    JOIN sys.indexes idx
                    ON det.object_id = idx.object_id AND det.index_id = idx.index_id
                    where t.name = @tableName", mySqlConnection, mySqlTransaction))
            {
                cmdIndex.Parameters.AddWithValue("@dbName", (object)t.dbName ?? DBNull.Value);
                cmdIndex.Parameters.AddWithValue("@tableName", (object)t.sqlName ?? DBNull.Value);
                using (SqlDataReader r = cmdIndex.ExecuteReader())
                {
                    while (r.Read())
                    {
                        int fragmentation = Convert.ToInt32(r[1]);
                        string indexName = r[0].ToString();

                        // Heaps have no index name, so rows with an empty name are never queued.
                        if (fragmentation >= 30 && string.IsNullOrEmpty(indexName) == false)
                        {
                            toRebuild.Add(indexName);
                        }
                        else if (fragmentation < 30 && fragmentation > 5 && string.IsNullOrEmpty(indexName) == false)
                        {
                            toReorg.Add(indexName);
                        }
                    }
                    // The reader is closed before any ALTER INDEX runs, because the same
                    // connection executes those commands.
                    r.Close();
                }
            }

            // Rebuilds run before reorganizations. A failing ALTER throws out of this method
            // instead of returning a status code.
            RebuildIndexes(toRebuild.ToArray(), t);
            ReorgIndexes(toReorg.ToArray(), t);

            return SQL_SUCCESS;
        }

        private void ReorgIndexes(string[] indexes, SQLTable table)
        {
            foreach (var indexname in indexes)
            {
                // Each index is reorganized with its own command on the transactional connection.
                using (var c = new SqlCommand($"ALTER INDEX [{indexname}] ON [{table.sqlName}] REORGANIZE", mySqlConnection, mySqlTransaction))
                {
                    c.ExecuteNonQuery();
                }
            }
        }
        private void RebuildIndexes(string[] indexes, SQLTable table)
        {
            foreach (var indexname in indexes)
            {
                using (var c = new SqlCommand($"ALTER INDEX [{indexname}] ON [{table.sqlName}] REBUILD", mySqlConnection, mySqlTransaction))
                {
                    c.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The epoch value is only stored and read back here; both calls always return success.
        /// </summary>
        public int SQLSetEpoch(int epoch) { Epoch = epoch; return SQL_SUCCESS; }
        public int SQLGetEpoch(ref int epoch) { epoch = Epoch; return SQL_SUCCESS; }

        /// <summary>
        /// Counts the table handles currently registered.
        /// </summary>
        public int SQLGetNumOpenTables(ref int num)
        {
            num = _handles.TablesHandles().Length;
            return SQL_SUCCESS;
        }

        public int SQLSetOptimizedAdd(bool value)
        {
            OptimizedAdd = value;
            return SQL_SUCCESS;
        }

        public int SQLSetOptimizedPut(bool value)
        {
            OptimizedPut = value;
            return SQL_SUCCESS;
        }

        #endregion
    }
}
