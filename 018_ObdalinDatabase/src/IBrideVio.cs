/*
 * A COM-visible facade whose members mostly take int handles for connections, tables, indexes,
 * statements and cursors, return an int, and pass further results back through ref parameters.
 * Handles travel between calls as plain ints: CreateSQLStatement passes back lStatement, which
 * PrepareSQL, ExecuteSQL, ClearSQLParams and the Stmt* setters take, and ExecuteSQL passes back
 * hCursor. Text results mostly come as a ref string with a ref length. A second group works on
 * file names and paths and returns bool or string. IWBCSqlUtils is a separate two-method COM
 * interface.
 */
using System;
using System.Runtime.InteropServices;
using Obdalin.Database.Interfaces;

namespace Obdalin.Database
{
    /// <summary>
    /// Its members carry no PreserveSig, so COM clients see each method as returning an HRESULT
    /// with the int, bool or string result as a retval, and an exception thrown by the
    /// implementation surfaces as a failing HRESULT.
    /// </summary>
    [ComVisible(true)]
    [Guid("41801215-C453-40C5-A92A-D9BAFDB3C753")] 
    public interface IBrideVio
    {
        IDatabase database { get; }

        int HandleStart { get; set; }
        string tempPath { get; set; }
        string TypeOfConnection { get; set; }
        string wbUser { get; set; }


        int AddCustomKey(int hIndex);
        /// <summary>
        /// Results come back through ref, not out, so C# callers must assign every ref variable
        /// before the call and COM sees it as in/out; the int return carries the call's status.
        /// </summary>
        int AdsGetMemoDataType(int hTable, string fieldName, ref int memoType);
        int AdsGetMemoLength(int hTable, string fieldName, ref int len);
        int AppendRecord(int hTable);
        int AtBOF(int hTable, ref int bBOF);
        int AtEOF(int hTable, ref int bEOF);
        int BinaryToFile(int hTable, string sFieldName, string sFileName);
        int CacheOpenCursors(int iNumOpen);
        int CacheRecords(int hTable, int iNumRecord);
        int ClearAOF(int hTable);
        int ClearCallbackFunction();
        int ClearFilter(int hTable);
        int ClearSQLAbortFunc();
        int ClearSQLParams(int lStatement);
        int CloseAllTables();
        int CloseIndex(int hIndex);
        int CloseSQLStatement(int lStatement);
        int CloseTable(int hTable);
        /// <summary>
        /// Two connect forms, the second adding user name, password and an options int; both pass
        /// the connection handle back through lConnect.
        /// </summary>
        int Connect26(string sServerName, int iServerType, ref int lConnect);
        int Connect60(string sServerName, int iServerType, string sUserName, string sPassword, int lOptions, ref int lConnect);
        int Continue(int hTable, ref int iFound);
        int CopyTable(int hTable, int iFilterOption, string pucFile);
        int CopyTableContents(int hTable, int hTableTo, int iFilterOption);
        int CreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile, int lOptions, ref int hIndex);
        int CreateSQLStatement(int hConnect, ref int lStatement);
        int CreateTable(int hConnection, string sName, string sAlias, int iTableType, int iCharType, int iLockType, int iCheckRight, int iMemoSize, string sFields, ref int hTable);
        int DDAddTable(int hDictionary, string sTableName, string sTablePath, int iTableType, int iCharType, string sIndexFiles, string sComment);
        int DDAddView(int hDictionary, string sName, string sComments, string sSQL);
        int DDCreate(string sDictionaryPath, int iEncrypt, string sDescription, ref int lDictionary);
        int DDCreateUser(int hDictionary, string sGroupName, string sUserName, string sPassword, string sDescription);
        /// <summary>
        /// oProperty is object, so any value fits, with its length given separately; a COM caller
        /// passes it as a VARIANT.
        /// </summary>
        int DDSetDatabaseProperty(int hDictionary, int iPropertyID, object oProperty, int lPropertyLen);
        int DDSetUserProperty(int hDictionary, string sUsername, int iPropertyID, object oProperty, int lPropertyLen);
        int DecryptTable(int hTable);
        int DeleteRecord(int hTable);
        int Disconnect(int hConnect);
        bool DropTable(string table);
        int EnableEncryption(int hTable, string sPassword);
        int EncryptTable(int hTable);
        int ExecuteSQL(int lStatement, ref int hCursor);
        int ExtractKey(int hIndex, ref String sKey, ref int iLength);
        int FindConnection25(string sServerName, ref int hConnect);
        int FlushFileBuffers(int hTable);
        /// <summary>
        /// ref int[] lets the implementation replace the caller's array, not just fill it, so the
        /// array passed in need not be the one that comes back; the length travels beside it by
        /// ref.
        /// </summary>
        int GetAllIndexes(int hTable, ref int iArrayLeng, ref int[] ahIndex);
        int GetAllTable(ref int iArrayLen, ref int[] ahTable);
        /// <summary>
        /// Unlike most buffer reads here, the length sLen goes in by value, so only sBuffer can
        /// come back changed.
        /// </summary>
        int GetBinary(int hTable, string sFieldName, int lOffset, ref string sBuffer, int sLen);
        int GetBinaryLength(int hTable, string sFieldName, ref int lLength);
        int GetConnectionType(int hConnect, ref int iConenctType);
        int GetDate(int hTable, string sFieldName, ref String sBuffer, ref int iLen);
        int GetDateFormat(ref string sDateFormat, ref int llength);
        int GetDeleted(ref int iUseDeleted);
        int GetDouble(int hTable, string sFieldName, ref double dValue);
        /// <summary>
        /// GetLong passes back a 64-bit long while SetLong takes a 32-bit int, so a value above
        /// int.MaxValue read here cannot be written back without narrowing; Getint passes back an
        /// int.
        /// </summary>
        int GetLong(int hTable, string sFieldName, ref long dValue);
        int GetEpoch(ref int sEpoch);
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
        int GetKeyNum(int hIndex, int iFilterOption, ref int lKey);
        int GetLastError(ref int lErrCode, ref string sBuffer, ref int iBufferLen);
        int GetLogical(int hTable, string sFieldName, ref int bValue);
        int GetMemoDataType(int hTable, string sFieldName, ref int iType);
        int GetMemoLength(int hTable, string sFieldName, ref int lLength);
        int GetNumFields(int hTable, ref int iCount);
        int GetNumLocks(int hTable, ref int lNum);
        int GetNumOpenTables(ref int iNum);
        int GetRecord(int hTable, ref string sRec, ref int sLength);
        int GetRecordCount(int hTable, int iFilterOption, ref int lCount);
        int GetRecordLength(int hTable, ref int lLength);
        int GetRecordNum(int hTable, int iFilterOption, ref int lRec);
        int GetRelKeyPos(int hIndex, ref double lPos);
        int GetScope(int hIndex, int iScopeOption, ref string sScope, ref int iBufferLen);
        /// <summary>
        /// Two separate buffer-and-length pairs plus lTime make six ref arguments, each of which
        /// the caller must initialise first.
        /// </summary>
        int GetServerTime(int hConnect, ref string sDateBuf, ref int iDateBufLen, ref int lTime, ref string sTimeBuf, ref int iTimeBufLen);
        int GetShort(int hTable, string sFieldName, ref int iValue);
        int GetSQLStatement(int lStatement, ref string sSQL, ref int iLen);
        int GetSQLStatementHandle(int hCursor, ref int lStatement);
        int GetString(int hTable, string sFieldName, ref string sBuffer, ref int lLen, int iOption);
        int GetTableAlias(int hTable, ref string sAlias, ref int iLen);
        int GetTableFileName(int hTable, int iOptions, ref string sName, ref int iLen);
        int GetTableHandle(string sName, ref int hTable);
        int GetTableOpenOptions(int hTable, ref int lOptions);
        int GetVersion(ref int lMajor, ref int lMinor, ref string sLetter, ref string sDesc, ref int iDescLen);
        int GotoBottom(int hObj);
        int GotoRecord(int hTable, int lRec);
        int GotoTop(int hObj);
        int IsEmpty(int hTalbe, string sFieldName, ref int bEmpty);
        int IsFound(int hObj, ref int bFound);
        int IsIndexCompound(int hIndex, ref int bCompound);
        int IsIndexDescending(int hIndex, ref int bDescending);
        int IsIndexUnique(int hIndex, ref int bUnique);
        int IsIndexCustom(int hindex, ref int bCustom);
        int IsRecordDeleted(int hTable, ref int bDeleted);
        int IsRecordVisible(int hTable, ref int bVisible);
        int IsTableEncrypted(int hTable, ref int bEncrypted);
        int IsTableLocked(int hTable, ref int bLocked);
        int Locate(int hTable, string sExpr, int bForward, ref int bFound);
        int LockRecord(int hTable, int lRec);
        int LockTable(int hTable);
        void Log(string myLog);
        /// <summary>
        /// Each struct goes by ref, with its size passed beside it in a ref int.
        /// </summary>
        int MgGetConfigInfo(int hConnect, ref PARAM_CONFIG pStructConfig, ref int iSizeStructConfig, ref MGMT_CONFIG_MEMORY pStructMemory, ref int iSizeStructMemory);
        int MgGetInstallInfo(int hMgmtConnect, ref MGMT_INSTALL_INFO pInstallInfo, ref int iStructSize);
        /// <summary>
        /// Here the array comes before its length, the reverse of the order in GetAllIndexes and
        /// GetAllTable.
        /// </summary>
        int OpenIndex(int hTable, string sName, ref int[] ahIndex, ref int iArrayLen);
        int OpenTable(int hConnect, string sNAme, string sAlias, int iTableType, int iChartType, int iLockType, int iCheckRights, int lOptions, ref int hTable);
        int PackTable(int hTable);
        int PrepareSQL(int lStatement, string sSQL);
        int RegisterCallbackFunction(int lCallBack, int lIdCallBack);
        int RegisterSQLAbortFunc(int lpfnCallback);
        int Reindex(int hTable);
        int SaveRecord(int hTable);
        int Seek(int hIndex, string sKey, int iKeyLen, int iDataType, int iSeekType, ref int bFound);
        int SetAOF(int hTable, string sFilter, int iResolve);
        int SetBinary(int hTable, string sFldName, int iBinaryType, int lTotalLength, int lOffset, string sBuf, int lLen);
        int SetDate(int hObj, string sFieldName, string sValue, int iLen);
        int SetDateFormat(string sFormat);
        int SetDouble(int hObj, string FieldName, double dValue);
        int SetEpoch(int iCentury);
        int SetFilter(int hTable, string sFilter);
        int SetHandleLong(int hObj, int lVal);
        int SetInt(int hObj, string FieldName, int iValue);
        int SetJulian(int hObj, string sFieldName, int lDate);
        int SetLogical(int hObj, string sFieldName, int bValue);
        int SetLong(int hOBj, string FieldName, int value);
        /// <summary>
        /// These take a bool, where other on/off arguments in this interface, such as ShowDeleted
        /// and SetLogical's bValue, use int.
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
        int StmtEnableEncryption(int lStatement, string sPassword);
        int StmtSetTableCharType(int lStatement, int iChartType);
        int StmtSetTableLockType(int lStatement, int iLockType);
        int StmtSetTablePassword(int lStatement, string sTableName, string sPassword);
        int StmtSetTableReadOnly(int lStatement, int iReadOnly);
        int StmtSetTableRights(int lStatement, int iCheckRights);
        int StmtSetTableType(int lStatement, int iTableType);
        /// <summary>
        /// These name-keyed helpers take a file name or path string rather than a handle and report
        /// through a bool or string return, not an int status with ref results.
        /// </summary>
        bool TableDelete(string file);
        bool TableExists(string file);
        string GetTableCreateDate(string fileName);
        string GetTableModifyDate(string fileName);
        bool TableCopy(string fileOrigin,string fileDest, bool overWrite);
        bool IsTableExclusive(string file);
        string GetMostRecentModifyDateFromDirectory(string path, string filterfile);
        bool TableIsExternalOpen(string file);
        int UnlockRecord(int hTable, int lRec);
        int UnlockTable(int hTable);
        int ZapTable(int hTable);
        int RestructureTable(int hConnect, string pucName, string pucPassword, int usTableType, int usCharType, int usLockType, int usCheckRights, string pucAddFields, string pucDeleteFields, string pucChangeFields);
        /// <summary>
        /// Counterpart of DDSetDatabaseProperty, but the object is ref, so a value can come back
        /// through it, while the length goes in by value and cannot.
        /// </summary>
        int DDGetDatabaseProperty(int hDBConn, int usPropertyID, ref object pvProperty, int pusPropertyLen);
        /// <summary>
        /// openSourceInExclusif is optional, and its false default is compiled into each C# call
        /// site that omits it, so changing the default means rebuilding callers.
        /// CloseCopyTableContents takes no arguments, so anything the pair shares must be held by
        /// the implementing object or in static state.
        /// </summary>
        void InitCopyTableContents(string fileOrigin, string fileDest, string socNameOrigin, string sFilter, bool openSourceInExclusif = false);
        void CloseCopyTableContents();
        int ImportTable(int sourceType, string origin, string destination);
        void ShrinkLogFile();
        void RefreshTable(string sAlias);
        /// <summary>
        /// The two XML calls take the same three strings in different orders: table then XML file
        /// for saving, XML file then table for loading. Swapping them still compiles, because all
        /// three are strings.
        /// </summary>
        int SaveTableToXml(string tableName,string xmlFile,string cryptKey);
        int LoadTableFromXml(string xmlFile,string tableName,string cryptKey);
    }

    /// <summary>
    /// PreserveSig here makes the void and bool results the COM signature itself, with no HRESULT
    /// in between.
    /// </summary>
    [ComVisible(true)]
    [Guid("a54869fb-614a-4017-befe-20faff480ec9")]
    public interface IWBCSqlUtils
    {
        /// <summary>
        /// Takes IFolderXml.AddFiscalYearInXml's three strings after a leading path but returns
        /// void, so no success flag reaches the caller.
        /// </summary>
        [PreserveSig]
        void AddFiscalYearInXml(string path, string bookYearID, string shortLabel, string folder);

        [PreserveSig]
        bool MajSqlOrgFile(string path);
    }
}
