/*
 * Abstracts a table-and-index database engine behind one interface. It covers server connections,
 * a data dictionary, record navigation, typed field reads and writes, filters, scopes, indexes,
 * SQL statements, encryption, locking and file-level table administration. Most members return an
 * int and pass their results out through ref parameters, and text outputs pair a ref string with a
 * ref length. Handles flow from one call to the next, but their width varies between nint and int
 * across members, so a caller must convert each handle to the type each signature expects.
 */
namespace Obdalin.Database.Interfaces;

public interface IDatabase
{
    #region SERVER
	int SetServerType(int sServerOptions);

    /// <summary>
    /// The connection comes back as an IntPtr here but as an int from Connect60, while Disconnect
    /// takes an nint, so an int handle must be widened before disconnecting.
    /// </summary>
    int Connect26(string sServerName, int iServerType, ref System.IntPtr lConnect);

    /// <summary>
    /// This is the only connect overload that carries credentials and an lOptions word.
    /// </summary>
    int Connect60(string sServerName, int iServerType, string sUserName, string sPassword, int lOptions, ref int lConnect);

    int Disconnect(nint hConnect);

    /// <summary>
    /// The array and its length are both passed by ref, so the callee can replace the array and
    /// report how many slots it filled.
    /// </summary>
    int OpenIndex(int hTable, string sName, ref int[] ahIndex, ref int iArrayLen);

    /// <summary>
    /// The length comes before the array here, the reverse of OpenIndex and GetAllTable, so
    /// positional callers must not copy argument order between them.
    /// </summary>
    int GetAllIndexes(int hTable, ref int iArrayLeng, ref int[] ahIndex);

    int FindConnection25(string sServerName, ref nint hConnect);

    /// <summary>
    /// Callers that omit hConnection pass 0.
    /// </summary>
    int GetAllTable(ref int iArrayLen, ref int[] ahTable, nint hConnection = 0);

    int GetConnectionType(int hConnect, ref int pusConnectType);

    /// <summary>
    /// The date and the time text each have their own by-ref length, and an integer form of the
    /// time comes back in lTime.
    /// </summary>
    int GetServerTime(int hConnect, ref string sDateBuf, ref int iDateBufLen, ref int lTime, ref string sTimeBuf,
        ref int iTimeBufLen);

    int GetVersion(ref int lMajor, ref int lMinor, ref string sLetter, ref string sDesc, ref int iDescLen);

    // MIGRATION WINDEV

    // wd190020 // Ajout des fonctions pour récupérer les info d'installation du serveur
    int MgGetInstallInfo(int hMgmtConnect, ref MGMT_INSTALL_INFO pInstallInfo, ref int iStructSize);

    // wd190020 // Ajout des functions pour récupérer les infos sur le fichier de configuration INI
    int MgGetConfigInfo(int hConnect, ref PARAM_CONFIG pStructConfig, ref int iSizeStructConfig,
        ref MGMT_CONFIG_MEMORY pStructMemory, ref int iSizeStructMemory);



    #endregion
    #region Database
    /// <summary>
    /// The dictionary handle comes back in lDictionary. It is the int hDictionary expected by
    /// DDCreateUser, DDAddTable, DDAddView and both property setters.
    /// </summary>
    int DDCreate(string sDictionaryPath, int iEncrypt, string sDescription, ref int lDictionary);

    int DDCreateUser(int hDictionary, string sGroupName, string sUserName, string sPassword, string sDescription);

    int DDAddTable(int hDictionary, string sTableName, string sTablePath, int iTableType, int iCharType, string sIndexFiles, string sComment);

	int DDAddView(int hDictionary, string sName, string sComments, string sSQL);

    /// <summary>
    /// The property arrives boxed as object, so its byte length must be given separately in
    /// lPropertyLen.
    /// </summary>
    int DDSetDatabaseProperty(int hDictionary, int iPropertyID, object oProperty, int lPropertyLen);

    int DDSetUserProperty(int hDictionary, string sUsername, int iPropertyID, object oProperty, int lPropertyLen);

	int DecryptTable(int hTable);

    int DeleteRecord(int hTable);

	int EncryptTable(int hTable);

    /// <summary>
    /// Takes the nint statement handle produced by CreateSQLStatement and returns a cursor handle
    /// by ref.
    /// </summary>
    int ExecuteSQL(nint lStatement, ref nint hCursor);

	/// <summary>
	/// lOffset and sLen let a caller read a slice of a binary field rather than the whole value,
	/// with GetBinaryLength giving the full size.
	/// </summary>
	int GetBinary(nint hTable, string sFieldName, int lOffset, ref string sBuffer, int sLen);

	int GetBinaryLength(nint hTable, string sFieldName, ref int lLength);

	int GetDate(nint hTable, string sFieldName, ref string sBuffer, ref int iLen);

	int GetDateFormat(ref string sDateFormat, ref int llength);

	/// <summary>
	/// Neither GetDeleted nor ShowDeleted takes a handle, so the setting is not tied to a single
	/// table.
	/// </summary>
	int GetDeleted(ref int iUseDeleted);

	int ShowDeleted(int bShowDeleted);

	int GetDouble(nint hTable, string sFieldName, ref double dValue);

    /// <summary>
    /// Reads into a long, while SetLong writes an int, so only Int32-range values round-trip
    /// through this pair.
    /// </summary>
    int GetLong(int hTable, string sFieldName, ref long dValue);

    int Getint(nint hTable, string sFieldName, ref int lValue);

    int SetLong(int hOBj, string FieldName, int value);

    int Setint(int hObj, string sFieldName, int lValue);

	int GetEpoch(ref int sEpoch);

	/// <summary>
	/// Translates a given code into text, while GetLastError returns both the code and its text.
	/// </summary>
	int GetErrorString(int lErrCode, ref string sBuffer, ref int iBufferLen);

	int GetFieldDecimals(nint hTable, string sFieldName, ref int iDecimals);

	int GetFieldLength(nint hTable, string sFieldName, ref int lFieldLength);

	int GetFieldName(nint hTable, int iFieldNum, ref string sFieldName, ref int iBufferLen);

	int GetFieldNum(int hTable, string sFieldName, ref int iNum);

	int GetFieldOffset(int hTable, string sFieldName, ref int lOffset);

	int GetFieldType(nint hTable, string FledName, ref int iType);

	int GetFilter(int hTable, ref string sFilter, ref int iLen);

    int GetHandleLong(int hObject, ref int lVal);

    int GetHandleType(int hObject, ref int iType);

	int GetIndexHandle(int hTable, string sIndexOrder, ref int hIndex);

	int GetIndexHandleByOrder(int hTable, int iIndexOrder, ref int hIndex);

    int GetIndexName(int hIndex, ref string sName, ref int iLen);

    int GetIndexOrderByHandle(int hIndex, ref int iIndexOrder);

    int GetLastError(ref int lErrCode, ref string sBuffer, ref int iBufferLen);

	int GetLogical(nint hTable, string sFieldName, ref int bValue);

    int GetMemoDataType(nint hTable, string sFieldName, ref int iType);

    int GetMemoLength(int hTable, string sFieldName, ref int lLength);

    int GetNumFields(nint hTable, ref int iCount);

    int GetNumLocks(int hTable, ref int lNum);

    int GetNumOpenTables(ref int iNum);

    /// <summary>
    /// The whole record travels as one string. GetRecordLength gives the size to expect, and
    /// SetRecord writes the same form back.
    /// </summary>
    int GetRecord(int hTable, ref string sRec, ref int sLength);

    int GetRecordCount(int hTable, int iFilterOption, ref int lCount);

    int GetRecordLength(int hTable, ref int lLength);

    int GetRecordNum(int hTable, int iFilterOption, ref int lRec);

    int GetRelKeyPos(int hIndex, ref double lPos);
    int IsRecordDeleted(nint hTalbe, ref int bDeleted);

    int GetScope(int hIndex, int iScopeOption, ref string sScope, ref int iBufferLen);

    int GetShort(int hTable, string sFieldName, ref int iValue);

	/// <summary>
	/// Unlike the other typed getters, this one takes an extra iOption argument.
	/// </summary>
	int GetString(nint hTable, string sFieldName, ref string sBuffer, ref int lLen, int iOption);

	int GetTableAlias(int hTable, ref string sAlias, ref int iLen);

	int GetTableFileName(int hTable, int iOptions, ref string sName, ref int iLen);

	int GetTableHandle(string sName, ref int hTable);

	int GetTableOpenOptions(int hTable, ref int lOptions);

	/// <summary>
	/// Takes a generic object handle, so it serves both tables and indexes.
	/// </summary>
	int IsFound(int hObj, ref int bFound);

	int IsRecordVisible(int hTable, ref int bVisible);

 	int IsTableEncrypted(nint hTable, ref int bEncrypted);

	int IsTableLocked(int hTable, ref int bLocked);

	int SaveRecord(int hTable);

	int SetAOF(int hTable, string sFilter, int iResolve);

    /// <summary>
    /// A total length, an offset and a chunk length let a value be written in parts. For example, a
    /// 10,000-byte value can be sent as offsets 0 and 5,000, each with lLen 5,000.
    /// </summary>
    int SetBinary(int hTable, string sFldName, int iBinaryType, int lTotalLength, int lOffset, string sBuf, int lLen);

    int SetDate(int hObj, string sFieldName, string sValue, int iLen);

    int SetDateFormat(string sFormat);

    int SetDouble(int hObj, string FieldName, double dValue);

    int SetEpoch(int iCentury);

    int SetFilter(int hTable, string sFilter);

    int SetHandleLong(int hObj, int lVal);

    int SetJulian(int hObj, string sFieldName, int lDate);

    int SetLogical(int hObj, string sFieldName, int bValue);

    /// <summary>
    /// These optimisation switches take a bool, not the int flags used elsewhere.
    /// </summary>
    int SetOptimizedAdd(bool value);

	int SetOptimizedPut(bool value);

    int SetRecord(int hObj, string sRec, int lLen);

    int SetScope(int hIndex, int iScopeOption, string sScope, int iScopeLen, int iDataType);

    int SetShort(int hObj, string sFieldName, int iValue);

    int SetString(int hObj, string sFieldName, string sBuf, int lLen);


	#endregion
	#region Connection
	int FlushFileBuffers(int hTable);
	#endregion
	#region Error

	#endregion
	#region InformationAdvantageEntreprise
	/// <summary>
	/// Takes the statement as an int, although CreateSQLStatement yields an nint, so the handle
	/// must be narrowed here.
	/// </summary>
	int GetSQLStatement(int lStatement, ref string sSQL, ref int iLen);

	int GetSQLStatementHandle(int hCursor, ref int lStatement);

	#endregion
	#region SQLStatement
	/// <summary>
	/// Statement lifecycle calls such as PrepareSQL, ExecuteSQL and CloseSQLStatement take nint,
	/// while ClearSQLParams and the Stmt* setters take int.
	/// </summary>
	int CreateSQLStatement(nint hConnect, ref nint lStatement);

	int CloseSQLStatement(nint lStatement);

	int PrepareSQL(nint lStatement, string sSQL);

    int ClearSQLParams(int lStatement);

    int StmtSetTableType(int lStatement, int iTableType);

	int StmtSetTableCharType(int lStatement, int iChartType);

	int StmtSetTableLockType(int lStatement, int iLockType);

    int StmtSetTableRights(int lStatement, int iCheckRights);

    int StmtSetTablePassword(int lStatement, string sTableName, string sPassword);

    int StmtSetTableReadOnly(int lStatement, int iReadOnly);

    int StmtEnableEncryption(int lStatement, string sPassword);
	#endregion
	#region TableDataTraitement

	int AddCustomKey(int hIndex);

	int AppendRecord(int hTable);

    int AtBOF(int hTable, ref int bBOF);

    int AtEOF(nint hTable, ref int bEOF);

    int BinaryToFile(int hTable, string sFieldName, string sFileName);

    int EnableEncryption(int hTable, string sPassword);

    int ExtractKey(int hIndex, ref string sKey, ref int iLength);

    int GetIndexCondition(int hIndex, ref string sExpr, ref int iLen);

    int GetIndexExpr(int hIndex, ref string pucExpr, ref int pusLen);

    int GetKeyLength(int hIndex, ref int iLength);

    int GetKeyNum(int hIndex, int iFilterOption, ref int lKey);

	int IsEmpty(int hTalbe, string sFieldName, ref int bEmpty);

	int IsIndexCompound(int hIndex, ref int bCompound);

	int IsIndexCustom(int hindex, ref int bCustom);

	int IsIndexDescending(int hIndex, ref int bDescending);

	int IsIndexUnique(int hIndex, ref int bUnique);
	#endregion
	#region Navigation

	/// <summary>
	/// Reports success through iFound, whereas Locate and Seek use bFound.
	/// </summary>
	int Continue(int hTable, ref int iFound);

	int GotoBottom(int hObj);

	int GotoRecord(int hTable, int lRec);

	/// <summary>
	/// Takes an nint, while GotoBottom and GotoRecord take an int handle.
	/// </summary>
	int GotoTop(nint hObj);

	int Locate(int hTable, string sExpr, int bForward, ref int bFound);

	int Skip(nint hObj, int lRecs);

	int ZapTable(int hTable);

	#endregion
	#region TableAccess

	int CacheRecords(int hTable, int iNumRecord);

	int ClearAOF(int hTable);

	#endregion
	#region TableAdministration

	int CacheOpenCursors(int iNumOpen);

	int ClearFilter(int hTable);

	int CloseAllTables();

	int CloseIndex(nint hIndex);

	int CloseTable(nint hTable);

    int CopyTable(int hTable, int iFilterOption, string pucFile);

    int CopyTableContents(int hTable, int hTableTo, int iFilterOption);

    /// <summary>
    /// The new index handle comes back in hIndex.
    /// </summary>
    int CreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile,
        int lOptions, ref int hIndex);

    /// <summary>
    /// sFields carries the whole field layout as one string, and the new table handle comes back in
    /// hTable.
    /// </summary>
    int CreateTable(
        int hConnection,
        string sName,
        string sAlias,
        int iTableType,
        int iCharType,
        int iLockType,
        int iCheckRight,
        int iMemoSize,
        string sFields,
        ref int hTable);

	int LockRecord(int hTable, int lRec);

	int LockTable(int hTable);

	/// <summary>
	/// Both OpenTable overloads differ only in the type of the ref table handle, so the compiler
	/// chooses by the caller's variable type.
	/// </summary>
	int OpenTable(nint hConnect, string sNAme, string sAlias, int iTableType, int iChartType, int iLockType, int iCheckRights, int lOptions, ref nint hTable);

	int OpenTable(nint hConnect, string sNAme, string sAlias, int iTableType, int iChartType, int iLockType, int iCheckRights, int lOptions, ref int hTable);

	int PackTable(int hTable);

	/// <summary>
	/// The callback is passed as an int, not as a delegate.
	/// </summary>
	int RegisterSQLAbortFunc(int lpfnCallback );

	int ClearSQLAbortFunc();

    int Reindex(int hTable);

    /// <summary>
    /// The key is given with its length and data type, and a match is reported in bFound.
    /// </summary>
    int Seek(int hIndex, string sKey, int iKeyLen, int iDataType, int iSeekType, ref int bFound);

    int UnlockRecord(int hTable, int lRec);

    int UnlockTable(int hTable);
	#endregion
	#region Window Message

	int RegisterCallbackFunction(int lCallBack, int lIdCallBack);

	int ClearCallbackFunction();
	#endregion

	#region WBDatabase


		    /// <summary>
		    /// Ends what InitCopyTableContents starts.
		    /// </summary>
		    void CloseCopyTableContents();
    string pathName { get; set; }

    string tempPath { get; set; }

    /// <summary>
    /// Takes source and destination files, a source company name, a filter and whether the source
    /// is opened exclusively.
    /// </summary>
    void InitCopyTableContents(string fileOrigin, string fileDest, string socNameOrigin, string sFilter,
        bool openSourceInExclusif);

    //  Methods
    bool DropTable(string table);

    /// <summary>
    /// The members from here on address tables by file or name rather than by handle, and return
    /// bool, string or void instead of int codes.
    /// </summary>
    bool TableExists(string file);

    string GetTableCreateDate(string fileName);

    string GetTableModifyDate(string fileName);

    bool IsTableExclusive(string file);

    /// <summary>
    /// filterFile narrows which files in the directory are compared.
    /// </summary>
    string GetMostRecentModifyDateFromDirectory(string path, string filterFile);

    bool TableIsExternalOpen(string file);

    /// <summary>
    /// With overWrite false, an existing destination is not replaced.
    /// </summary>
    bool TableCopy(string fileOrigin, string fileDest, bool overWrite);

    bool TableDelete(string file);

    void ShrinkLogFile();

    int ImportTable(int sourceType, string origin, string destination);

    void RefreshTable(string sAlias);

    bool UseDataSetInMemory { get; set; }

    /// <summary>
    /// SaveTableToXml takes the table first, while LoadTableFromXml takes the XML file first, so
    /// their argument orders are mirrored.
    /// </summary>
    int SaveTableToXml(string tableName, string xmlFile, string cryptKey);

    int LoadTableFromXml(string xmlFile, string tableName, string cryptKey);

    string socShortName { get; set; }

    string wbUser { get; set; }
    #endregion

}
