/*
 * Declares a handle-based table and SQL API plus some file-level helpers. Connect26 or Connect60
 * yields a connection through a ref, and OpenTable, CreateTable and CreateSQLStatement take an int
 * connection handle and yield table or statement handles the same way. ExecuteSQL turns a prepared
 * statement into a cursor handle. Navigation, field, index, lock and encryption calls then take
 * those handles, and the Close calls release them. The int-returning getters hand every value back
 * through ref parameters, and yes/no answers such as bFound or bEOF come back as ref ints rather
 * than bools.
 */
namespace Obdalin.Database.Interfaces
{
    public interface IDatabase
    {
        /// <summary>
        /// Read-write string settings kept on the object itself, separate from the per-call handles
        /// below.
        /// </summary>
        string socShortName { get; set; }
        string pathName { get; set; }
        string wbUser { get; set; }

        string tempPath { get; set; }

        int AddCustomKey(int hIndex);
        int AppendRecord(int hTable);
        /// <summary>
        /// The BOF and EOF state arrives in the ref int flag, so it must be read from that argument
        /// after the call rather than from the return value.
        /// </summary>
        int AtBOF(int hTable, ref int bBOF);
        int AtEOF(int hTable, ref int bEOF);
        int BinaryToFile(int hTable, string sFieldName, string sFileName);
        int CacheOpenCursors(int iNumOpen);
        int CacheRecords(int hTable, int iNumRecord);
        int ClearAOF(int hTable);
        int ClearCallbackFunction();
        int ClearSQLAbortFunc();
        int ClearFilter(int hTable);
        int ClearSQLParams(int lStatement);
        int CloseAllTables();
        int CloseIndex(int hIndex);
        int CloseSQLStatement(int lStatement);
        int CloseTable(int hTable);
        /// <summary>
        /// Connect60 adds a user name, password and options int to what Connect26 takes, and both
        /// hand the connection back through lConnect.
        /// </summary>
        int Connect26(string sServerName, int iServerType, ref int lConnect);
        int Connect60(string sServerName, int iServerType, string sUserName, string sPassword, int lOptions, ref int lConnect);
        int Continue(int hTable, ref int iFound);
        /// <summary>
        /// CopyTable writes to a file name, while CopyTableContents copies into a second open table
        /// handle. Both take iFilterOption as a plain int, so an enum such as FilterOption has to
        /// be cast.
        /// </summary>
        int CopyTable(int hTable, int iFilterOption, string pucFile);
        int CopyTableContents(int hTable, int hTableTo, int iFilterOption);

        /// <summary>
        /// The index expression, optional condition and while clause all go in as strings, and the
        /// new index handle comes back through hIndex.
        /// </summary>
        int CreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile, int lOptions, ref int hIndex);
        int CreateSQLStatement(int hConnect, ref int lStatement);
        /// <summary>
        /// The whole field layout is passed as one sFields string, and the char type, lock type and
        /// rights arguments are plain ints.
        /// </summary>
        int CreateTable(int hConnection, string sName, string sAlias, int iTableType, int iCharType, int iLockType, int iCheckRight, int iMemoSize, string sFields, ref int hTable);
        /// <summary>
        /// DDCreate yields an int through lDictionary, and every other DD method takes an int
        /// dictionary handle as its first argument.
        /// </summary>
        int DDCreate(string sDictionaryPath, int iEncrypt, string sDescription, ref int lDictionary);
        int DDCreateUser(int hDictionary, string sGroupName, string sUserName, string sPassword, string sDescription);
        int DDAddTable(int hDictionary, string sTableName, string sTablePath, int iTableType, int iCharType, string sIndexFiles, string sComment);
        int DDAddView(int hDictionary, string sName, string sComments, string sSQL);
        /// <summary>
        /// Property values are passed boxed as object, with their length given as a separate int.
        /// </summary>
        int DDSetDatabaseProperty(int hDictionary, int iPropertyID, object oProperty, int lPropertyLen);
        int DDSetUserProperty(int hDictionary, string sUsername, int iPropertyID, object oProperty, int lPropertyLen);

        int DecryptTable(int hTable);
        int DeleteRecord(int hTable);
        int Disconnect(int hConnect);

        /// <summary>
        /// EnableEncryption gives a table handle a password, and EncryptTable, DecryptTable and
        /// IsTableEncrypted act on a table handle of the same kind.
        /// </summary>
        int EnableEncryption(int hTable, string sPassword);
        int EncryptTable(int hTable);

        /// <summary>
        /// The statement comes from CreateSQLStatement and its text is set through PrepareSQL. The
        /// result cursor returns through hCursor, and GetSQLStatementHandle maps a cursor back to
        /// its statement.
        /// </summary>
        int ExecuteSQL(int lStatement, ref int hCursor);

        int ExtractKey(int hIndex, ref string sKey, ref int iLength);
        /// <summary>
        /// Looks up a connection by server name and returns it through hConnect.
        /// </summary>
        int FindConnection25(string sServerName, ref int hConnect);
        int FlushFileBuffers(int hTable);

        /// <summary>
        /// GetAllIndexes takes the length before the array, OpenIndex takes the array before the
        /// length, and GetAllTable defaults hConnection to 0. In each of them, both the array and
        /// its length go by ref.
        /// </summary>
        int GetAllIndexes(int hTable, ref int iArrayLeng, ref int[] ahIndex);
        int GetAllTable(ref int iArrayLen, ref int[] ahTable, int hConnection = 0);

        /// <summary>
        /// String and binary getters pair a buffer with a length argument. GetBinary takes its
        /// length by value along with a read offset, while GetDate, GetFilter and most others take
        /// the length by ref.
        /// </summary>
        int GetBinary(int hTable, string sFieldName, int lOffset, ref string sBuffer, int sLen);
        int GetBinaryLength(int hTable, string sFieldName, ref int lLength);
        int GetConnectionType(int hConnect, ref int pusConnectType);
        int GetDate(int hTable, string sFieldName, ref string sBuffer, ref int iLen);
        int GetDateFormat(ref string sDateFormat, ref int llength);
        int GetDeleted(ref int iUseDeleted);
        int GetDouble(int hTable, string sFieldName, ref double dValue);
        int GetLong(int hTable, string sFieldName, ref long dValue);
        int GetEpoch(ref int sEpoch);
        /// <summary>
        /// GetErrorString maps a given code to text, while GetLastError yields both the code and
        /// its text. Each takes its buffer length by ref.
        /// </summary>
        int GetErrorString(int lErrCode, ref string sBuffer, ref int iBufferLen);
        int GetFieldDecimals(int hTable, string sFieldName, ref int iDecimals);
        int GetFieldLength(int hTable, string sFieldName, ref int lFieldLength);
        int GetFieldName(int hTable, int iFieldNum, ref string sFieldName, ref int iBufferLen);
        int GetFieldNum(int hTable, string sFieldName, ref int iNum);
        int GetFieldOffset(int hTable, string sFieldName, ref int lOffset);
        int GetFieldType(int hTable, string FledName, ref int iType);
        int GetFilter(int hTable, ref string sFilter, ref int iLen);
        int GetHandleLong(int hObject, ref int lVal);
        int GetHandleType(int hObject, ref int iType);
        int GetIndexCondition(int hIndex, ref string sExpr, ref int iLen);
        int GetIndexExpr(int hIndex, ref string pucExpr, ref int pusLen);
        int GetIndexHandle(int hTable, string sIndexOrder, ref int hIndex);
        int GetIndexHandleByOrder(int hTable, int iIndexOrder, ref int hIndex);
        int GetIndexName(int hIndex, ref string sName, ref int iLen);
        int GetIndexOrderByHandle(int hIndex, ref int iIndexOrder);
        int Getint(int hTable, string sFieldName, ref int lValue);
        int GetKeyLength(int hIndex, ref int iLength);

        /// <summary>
        /// GetKeyNum takes the same int filter option as CopyTable, and GetRelKeyPos reports its
        /// position as a double.
        /// </summary>
        int GetKeyNum(int hIndex, int iFilterOption, ref int lKey);
        int GetLastError(ref int lErrCode, ref string sBuffer, ref int iBufferLen);
        int GetLogical(int hTable, string sFieldName, ref int bValue);
        int GetMemoDataType(int hTable, string sFieldName, ref int iType);
        int GetMemoLength(int hTable, string sFieldName, ref int lLength);
        int GetNumFields(int hTable, ref int iCount);
        int GetNumLocks(int hTable, ref int lNum);
        int GetNumOpenTables(ref int iNum);
        int GetRecord(int hTable, ref string sRec, ref int sLength);
        /// <summary>
        /// Record count and record number also depend on an int filter option passed by the caller.
        /// </summary>
        int GetRecordCount(int hTable, int iFilterOption, ref int lCount);
        int GetRecordLength(int hTable, ref int lLength);
        int GetRecordNum(int hTable, int iFilterOption, ref int lRec);
        int GetRelKeyPos(int hIndex, ref double lPos);
        int GetScope(int hIndex, int iScopeOption, ref string sScope, ref int iBufferLen);
        /// <summary>
        /// The date and the time strings each have their own ref length, and lTime carries the time
        /// as an int as well.
        /// </summary>
        int GetServerTime(int hConnect, ref string sDateBuf, ref int iDateBufLen, ref int lTime, ref string sTimeBuf, ref int iTimeBufLen);
        int GetShort(int hTable, string sFieldName, ref int iValue);
        int GetSQLStatement(int lStatement, ref string sSQL, ref int iLen);
        int GetSQLStatementHandle(int hCursor, ref int lStatement);
        int GetString(int hTable, string sFieldName, ref string sBuffer, ref int lLen, int iOption);
        int GetTableAlias(int hTable, ref string sAlias, ref int iLen);
        /// <summary>
        /// iOptions is a plain int. TableFileNameOptions lists base name as 1, name with extension
        /// as 2 and full path as 3.
        /// </summary>
        int GetTableFileName(int hTable, int iOptions, ref string sName, ref int iLen);
        int GetTableHandle(string sName, ref int hTable);
        int GetTableOpenOptions(int hTable, ref int lOptions);
        int GetVersion(ref int lMajor, ref int lMinor, ref string sLetter, ref string sDesc, ref int iDescLen);
        /// <summary>
        /// GotoTop, GotoBottom and Skip take hObj rather than hTable. Skip moves by lRecs, which is
        /// a signed int.
        /// </summary>
        int GotoBottom(int hObj);
        int GotoRecord(int hTable, int lRec);
        int GotoTop(int hObj);

        /// <summary>
        /// IsEmpty, IsFound and the IsIndex and IsRecord queries report their answer through a ref
        /// int, not through a bool return.
        /// </summary>
        int IsEmpty(int hTalbe, string sFieldName, ref int bEmpty);
        int IsFound(int hObj, ref int bFound);
        int IsIndexCompound(int hIndex, ref int bCompound);
        int IsIndexDescending(int hIndex, ref int bDescending);
        int IsIndexUnique(int hIndex, ref int bUnique);
        int IsIndexCustom(int hindex, ref int bCustom);
        int IsRecordDeleted(int hTalbe, ref int bDeleted);
        int IsRecordVisible(int hTable, ref int bVisible);
        int IsTableEncrypted(int hTable, ref int bEncrypted);
        int IsTableLocked(int hTable, ref int bLocked);

        /// <summary>
        /// Locate searches a table by an expression string with bForward as an int flag. Seek
        /// searches an index by key and needs the key length, data type and seek type.
        /// </summary>
        int Locate(int hTable, string sExpr, int bForward, ref int bFound);
        /// <summary>
        /// Record locks take a record number and table locks take only the handle. Each lock call
        /// has a matching unlock call.
        /// </summary>
        int LockRecord(int hTable, int lRec);
        int LockTable(int hTable);
        /// <summary>
        /// Each management struct is passed by ref together with its size as a ref int.
        /// </summary>
        int MgGetConfigInfo(int hConnect, ref PARAM_CONFIG pStructConfig, ref int iSizeStructConfig, ref MGMT_CONFIG_MEMORY pStructMemory, ref int iSizeStructMemory);
        int MgGetInstallInfo(int hMgmtConnect, ref MGMT_INSTALL_INFO pInstallInfo, ref int iStructSize);

        int OpenIndex(int hTable, string sName, ref int[] ahIndex, ref int iArrayLen);
        int OpenTable(int hConnect, string sNAme, string sAlias, int iTableType, int iChartType, int iLockType, int iCheckRights, int lOptions, ref int hTable);

        int PackTable(int hTable);
        int PrepareSQL(int lStatement, string sSQL);

        /// <summary>
        /// Callbacks are registered as int values rather than delegates, and each has a matching
        /// Clear call.
        /// </summary>
        int RegisterCallbackFunction(int lCallBack, int lIdCallBack);
        int RegisterSQLAbortFunc(int lpfnCallback);
        int Reindex(int hTable);

        int SaveRecord(int hTable);

        int Seek(int hIndex, string sKey, int iKeyLen, int iDataType, int iSeekType, ref int bFound);
        /// <summary>
        /// SetAOF takes a filter string and an iResolve int, and SetFilter takes only the string.
        /// ClearAOF and ClearFilter are the matching clear calls.
        /// </summary>
        int SetAOF(int hTable, string sFilter, int iResolve);

        /// <summary>
        /// SetBinary takes the total length, an offset and the length of the chunk in sBuf as
        /// separate ints.
        /// </summary>
        int SetBinary(int hTable, string sFldName, int iBinaryType, int lTotalLength, int lOffset, string sBuf, int lLen);
        int SetDate(int hObj, string sFieldName, string sValue, int iLen);
        int SetDateFormat(string sFormat);
        int SetDouble(int hObj, string FieldName, double dValue);
        int SetEpoch(int iCentury);
        int SetFilter(int hTable, string sFilter);
        int SetHandleLong(int hObj, int lVal);
        int Setint(int hObj, string sFieldName, int lValue);
        int SetJulian(int hObj, string sFieldName, int lDate);
        int SetLogical(int hObj, string sFieldName, int bValue);
        int SetLong(int hOBj, string FieldName, int value);
        /// <summary>
        /// These two take bool, unlike the other flag arguments in this interface, which are ints.
        /// </summary>
        int SetOptimizedAdd(bool value);
        int SetOptimizedPut(bool value);
        int SetRecord(int hObj, string sRec, int lLen);
        int SetScope(int hIndex, int iScopeOption, string sScope, int iScopeLen, int iDataType);
        int SetServerType(int sServerOptions);
        int SetShort(int hObj, string sFieldName, int iValue);
        int SetString(int hObj, string sFieldName, string sBuf, int lLen);
        int ShowDeleted(int bShowDeleted);
        int Skip(int hObj, int lRecs);
        /// <summary>
        /// The Stmt methods set table password, type, lock, rights, char type and read-only state
        /// on a statement handle rather than on an open table.
        /// </summary>
        int StmtEnableEncryption(int lStatement, string sPassword);
        int StmtSetTableCharType(int lStatement, int iChartType);
        int StmtSetTableLockType(int lStatement, int iLockType);
        int StmtSetTablePassword(int lStatement, string sTableName, string sPassword);
        int StmtSetTableReadOnly(int lStatement, int iReadOnly);
        int StmtSetTableRights(int lStatement, int iCheckRights);
        int StmtSetTableType(int lStatement, int iTableType);

        int UnlockRecord(int hTable, int lRec);
        int UnlockTable(int hTable);
        int ZapTable(int hTable);

        /// <summary>
        /// These helpers take table names or file paths as strings instead of handles, and answer
        /// with a bool or a string.
        /// </summary>
        bool DropTable(string table);
        bool TableExists(string file);
        string GetTableCreateDate(string fileName);
        string GetTableModifyDate(string fileName);
        bool IsTableExclusive(string file);
        string GetMostRecentModifyDateFromDirectory(string path, string filterFile);
        bool TableIsExternalOpen(string file);

        /// <summary>
        /// TableCopy and ImportTable both take the origin first and the destination second.
        /// </summary>
        bool TableCopy(string fileOrigin, string fileDest, bool overWrite);
        bool TableDelete(string file);
        /// <summary>
        /// Both return void, so they report nothing through a return value.
        /// </summary>
        void InitCopyTableContents(string fileOrigin, string fileDest, string socNameOrigin, string sFilter, bool openSourceInExclusif);
        void CloseCopyTableContents();
        void ShrinkLogFile();

        int ImportTable(int sourceType, string origin, string destination);
        void RefreshTable(string sAlias);

        bool UseDataSetInMemory { get; set; }

        /// <summary>
        /// SaveTableToXml takes the table and then the file, while LoadTableFromXml takes the file
        /// and then the table. Both take cryptKey last.
        /// </summary>
        int SaveTableToXml(string tableName, string xmlFile, string cryptKey);
        int LoadTableFromXml(string xmlFile, string tableName, string cryptKey);
    }
}
