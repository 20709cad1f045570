/*
 * Declares the native entry points of ace32.dll so managed code can open connections, tables,
 * indexes and SQL statements and then read, write, navigate, lock, filter and manage them. Open
 * and create calls return a handle through an out or pointer argument, and that handle is the
 * first argument to later calls until the matching close or disconnect releases it. Each function
 * returns an int status; AdsGetLastError or AdsGetErrorString turns a failure into text. Calls
 * that fill a byte[] take a length argument that callers set to the buffer size and read back
 * afterwards.
 */
using System;
using System.Runtime.InteropServices;
using Obdalin.Database.Class;

#pragma warning disable SEC0277   // Uses Deprecated Function without Gate

namespace Obdalin.Database.Class
{
    /// <summary>
    /// Static binding class with default internal access: each extern maps to the named ace32.dll
    /// export, and string parameters marshal as ANSI because no CharSet is given. A byte[] argument
    /// reaches native code as a bare pointer with no terminator added, so any terminator the native
    /// side expects must already be in the array. Several exports, such as AdsEnableEncryption,
    /// AdsGetLastError, AdsGetErrorString and AdsGetRecordCount, are declared twice with different
    /// parameter types for different call styles. The unsafe overloads need a caller compiled with
    /// unsafe code that passes addresses of fixed or local variables.
    /// </summary>
    class AdsClass
    {

        ///<summary>
        ///AdsSetDateFormat
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetDateFormat")]
        public static extern int AdsSetDateFormat(byte[] pucFormat);
        ///<summary>
        ///AdsCloseAllTables
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCloseAllTables")]
        public static extern int AdsCloseAllTables();
        ///<summary>
        ///AdsSetEpoch
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetEpoch")]
        public static extern int AdsSetEpoch(int usCentury);
        ///<summary>
        ///AdsShowDeleted
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsShowDeleted")]
        public static extern int AdsShowDeleted(int bShowDeleted);
        ///<summary>
        ///AdsConnect26
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsConnect26")]
        public static extern int AdsConnect26(String pucServerName, Int32 usServerTypes, out IntPtr phConnect);

        ///<summary>
        ///AdsCacheOpenCursors
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCacheOpenCursors")]
        public static extern int AdsCacheOpenCursors(int usOpen);


        ///<summary>
        ///AdsEnableEncryption
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsEnableEncryption")]
        public static extern int AdsEnableEncryption(IntPtr hTable, byte[] pucPassword);


        ///<summary>
        ///AdsOpenTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsOpenTable")]
        public static extern int AdsOpenTable(IntPtr hConnect, string pucName, string pucAlias, int usTableType, UInt16 usCharType, int usLockType, int usCheckRights, int ulOptions, out IntPtr phTable);
        ///<summary>
        ///Getting all the tables open 
        ///AdsGetAllTables
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetAllTables")]
        public static extern unsafe int AdsGetAllTables([MarshalAs(UnmanagedType.LPArray)] IntPtr[] ahTables, int* pusArrayLen);
        ///<summary>
        ///get the alias of a table , the user coul pass a handle to a table or almost on a cursor
        ///AdsGetTableAlias
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetTableAlias")]
        public static extern int AdsGetTableAlias(IntPtr hTable, byte[] pucAlias, out int pusLen);
        ///<summary>
        ///get the statement handle from a cursor
        ///AdsGetSQLStatementHandle
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetSQLStatementHandle")]
        public static extern int AdsGetSQLStatementHandle(IntPtr hTable, out int phStmt);
        ///<summary>
        ///force cache of some records for one cursor
        ///AdsCacheRecords
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCacheRecords")]
        public static extern int AdsCacheRecords(IntPtr hTable, int phStmt);
        ///<summary>
        ///checks if the connection is an Internet or local connection
        ///AdsGetConnectionType
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetConnectionType")]
        public static extern int AdsGetConnectionType(IntPtr hTable, out int iConnectionType);
        ///<summary>
        ///Get the number of open tables
        ///AdsGetNumOpenTables
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetNumOpenTables")]
        public static extern int AdsGetNumOpenTables(out int iNumber);
        ///<summary>
        ///extract a blob field to a file
        ///AdsBinaryToFile
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsBinaryToFile")]
        public static extern int AdsBinaryToFile(IntPtr hTable, byte[] pucFldName, byte[] pucFileName);
        ///<summary>
        ///AdsIsEmpty
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsEmpty")]
        public static extern int AdsIsEmpty(IntPtr hTable, byte[] pucFldName, out UInt16 pbEmpty);
        ///<summary>
        ///AdsGetKeyNum
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetKeyNum")]
        public static extern int AdsGetKeyNum(IntPtr hTable, Int32 pusFilterOption, out Int32 pulKey);
        ///<summary>
        ///AdsClearCallbackFunction
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsClearCallbackFunction")]
        public static extern int AdsClearCallbackFunction();
        ///<summary>
        ///AdsRegisterCallbackFunction
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsRegisterCallbackFunction")]
        public static extern int AdsRegisterCallbackFunction(Int32 lpfnCallback, Int32 ulCallbackID);
        ///<summary>
        ///To encrypt an opened table
        ///AdsEncryptTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsEncryptTable")]
        public static extern int AdsEncryptTable(IntPtr hTable);
        ///<summary>
        ///To decrypt an opened table
        ///AdsDecryptTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsDecryptTable")]
        public static extern int AdsDecryptTable(IntPtr hTable);
        ///<summary>
        ///AdsFindConnection25
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsFindConnection25")]
        public static extern int AdsFindConnection25(byte[] pucFullPath, out IntPtr hConnect);
        ///<summary>
        ///AdsGetBinary
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetBinary")]
        public static extern unsafe int AdsGetBinary(IntPtr hTable, byte[] pucFldNAme, int ulOffset, out byte pucBuff, Int32* pulLen);
        ///<summary>
        ///AdsGetFieldOffset
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetFieldOffset")]
        public static extern unsafe int AdsGetFieldOffset(IntPtr hTable, byte[] pucFldNAme, Int32* pulOffset);
        ///<summary>
        ///AdsGetFilter
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetFilter")]
        public static extern unsafe int AdsGetFilter(IntPtr hTable, byte[] pucFldNAme, Int32* pulOffset);
        ///<summary>
        ///AdsGetHandleType
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetHandleType")]
        public static extern unsafe int AdsGetHandleType(IntPtr hTable, Int32* pulOffset);
        ///<summary>
        ///AdsGetIndexCondition
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetIndexCondition")]
        public static extern unsafe int AdsGetIndexCondition(IntPtr hIndex, byte[] pucExpr, Int32* pulOffset);
        ///<summary>
        ///AdsSetFilter
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetFilter")]
        public static extern int AdsSetFilter(IntPtr hTable, byte[] pucFilter);

        ///<summary>
        ///AdsGetHandleLong
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetHandleLong")]
        public static extern int AdsGetHandleLong(IntPtr hObj, out IntPtr pulVal);
        ///<summary>
        ///AdsGetLastError
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetLastError")]
        public static extern int AdsGetLastError(ref int pulErrCode, byte[] pucBuf, ref int pusBufLen);

        ///<summary>
        ///AdsGetMemoLength
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetMemoLength")]
        public static extern int AdsGetMemoLength(IntPtr hTable, byte[] pucFldNAme, ref int pulLength);
        ///<summary>
        ///AdsGetMemoDataType
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetMemoDataType")]
        public static extern int AdsGetMemoDataType(IntPtr hTable, byte[] pucFldNAme, ref int pulType);
        ///<summary>
        ///AdsGetRelKeyPos
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetRelKeyPos")]
        public static extern unsafe int AdsGetRelKeyPos(IntPtr hTable, double* pulOffset);
        ///<summary>
        ///AdsGetServerTime
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetServerTime")]
        public static extern int AdsGetServerTime(IntPtr hConnect, byte[] pucDateBuf, ref int pusDateBufLen, ref int plTime, byte[] pucTimeBuf, ref int pusTimeBufLen);
        ///<summary>
        ///AdsGetBinaryLength
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetBinaryLength")]
        public static extern int AdsGetBinaryLength(IntPtr hTable, byte[] pucFldNAme, ref int pulLength);
        ///<summary>
        ///AdsGetTableHandle
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetTableHandle")]
        public static extern int AdsGetTableHandle(byte[] pucNAme, out IntPtr pulOffset);
        ///<summary>
        ///AdsIsFound
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsFound")]
        public static extern int AdsIsFound(IntPtr hTable, ref int pbFound);
        ///<summary>
        ///AdsIsRecordDeleted
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsRecordDeleted")]
        public static extern int AdsIsRecordDeleted(IntPtr hTable, ref UInt16 pbDeleted);
        ///<summary>
        ///AdsIsRecordVisible
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsRecordVisible")]
        public static extern int AdsIsRecordVisible(IntPtr hTable, ref UInt16 pulOffset);
        ///<summary>
        ///AdsIsTableLocked
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsTableLocked")]
        public static extern int AdsIsTableLocked(IntPtr hTable, ref int pbLocked);
        ///<summary>
        ///AdsPackTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsPackTable")]
        public static extern int AdsPackTable(IntPtr hTable);
        ///<summary>
        ///AdsReindex
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsReindex")]
        public static extern int AdsReindex(IntPtr hTable);
        ///<summary>
        ///AdsSetJulian
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetJulian")]
        public static extern int AdsSetJulian(IntPtr hTable, byte[] pucFldName, int lDate);
        ///<summary>
        ///AdsSetServerType
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetServerType")]
        public static extern int AdsSetServerType(int usServerType);
        ///<summary>
        ///AdsUnlockRecord
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsUnlockRecord")]
        public static extern int AdsUnlockRecord(IntPtr hTable, int ulRec);
        ///<summary>
        ///AdsZapTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsZapTable")]
        public static extern int AdsZapTable(IntPtr hTable);

        //#### SQL (Structured Query Language) function
        ///<summary>
        ///AdsStmtEnableEncryption
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsStmtEnableEncryption")]
        public static extern int AdsStmtEnableEncryption(IntPtr hStatement, byte[] pucPassword);
        ///<summary>
        ///AdsStmtSetTablePassword
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsStmtSetTablePassword")]
        public static extern int AdsStmtSetTablePassword(IntPtr hStatement, byte[] pucTableName, byte[] pucPassword);
        ///<summary>
        ///AdsClearSQLAbortFunc
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsClearSQLAbortFunc")]
        public static extern int AdsClearSQLAbortFunc();
        ///<summary>
        ///AdsRegisterSQLAbortFunc
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsRegisterSQLAbortFunc")]
        public static extern Int32 AdsRegisterSQLAbortFunc(IntPtr lpfnCallBask);
        ///<summary>
        ///AdsGetSQLStatement
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetSQLStatement")]
        public static extern int AdsGetSQLStatement(IntPtr hStatement, byte[] pucSQL, ref Int32 pulLength);

        /// <summary>
        /// AdsMgGetConfigInfo
        /// </summary>
        /// <param name="hMgmtConnect">A handle of the management server.To get the management server handle use aceConnect() with server type : ADS_REMOTE_SERVER</param>
        /// <param name="pstConfigValues">if null : ignoring this parametre</param>
        /// <param name="pusConfigValuesStructSize">the pstConfigValues sizeof </param>
        /// <param name="psConfigMemory"> if null:ignoring this parametre</param>
        /// <param name="pusConfigMemoryStructSize">the psConfigMemory sizeof </param>
        [DllImport("ace32.dll", EntryPoint = "AdsMgGetConfigInfo")]
        public static extern unsafe int AdsMgGetConfigInfo(IntPtr hMgmtConnect, out BrideVio.STRUCT_PARAM_CONFIG pstConfigValues, Int32* pusConfigValuesStructSize, out BrideVio.STRUCT_MGMT_CONFIG_MEMORY psConfigMemory, Int32* pusConfigMemoryStructSize);
        /// <summary>
        /// AdsMgGetInstallInfo
        /// </summary>
        [DllImport("ace32.dll", EntryPoint = "AdsMgGetInstallInfo")]
        public static extern int AdsMgGetInstallInfo(IntPtr hMgmtConnect, ref BrideVio.STRUCT_MGMT_INSTALL_INFO pstInstallInfo, ref Int32 usStructSize);
        ///<summary>
        ///AdsOpenIndex
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsOpenIndex")]
        public static extern unsafe int AdsOpenIndex(IntPtr hTable, byte[] pucName, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] ahIndex, Int32* pusArrayLen);
        ///<summary>
        ///AdsGetKeyLength
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetKeyLength")]
        public static extern unsafe int AdsGetKeyLength(IntPtr hIndex, Int32* pulLength);
        ///<summary>
        ///AdsGetErrorString
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetErrorString")]
        public static extern unsafe int AdsGetErrorString(int ulErrCoden, byte[] pucBuf, int* pusBufLen);
        ///<summary>
        ///AdsSetHandleLong
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetHandleLong")]
        public static extern int AdsSetHandleLong(IntPtr hObj, int ulVal);
        ///<summary>
        ///AdsGetAllIndexes
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetAllIndexes")]
        public static extern unsafe int AdsGetAllIndexes(IntPtr hTable, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] ahIndex, Int32* pusArrayLen);
        ///<summary>
        ///AdsGetRecordCount
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetRecordCount")]
        public static extern int AdsGetRecordCount(IntPtr hTable, UInt16 usFilterOption, out IntPtr pulCount);
        ///<summary>
        ///AdsGetRecordLength
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetRecordLength")]
        public static extern unsafe int AdsGetRecordLength(IntPtr hTable, int* pulLength);
        ///<summary>
        ///AdsEnableEncryption
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsEnableEncryption")]
        public static extern int AdsEnableEncryption(IntPtr hTable, string pucPassword);
        ///<summary>
        ///AdsLocate
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsLocate")]
        public static extern int AdsLocate(IntPtr hTable, string pucExpr, Int32 bForward, out IntPtr pbFound);
        ///<summary>
        ///AdsContinue
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsContinue")]
        public static extern int AdsContinue(IntPtr hTable, out IntPtr pbFound);
        ///<summary>
        ///AdsGotoTop
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGotoTop")]
        public static extern int AdsGotoTop(IntPtr hObj);
        ///<summary>
        ///AdsGotoBottom
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGotoBottom")]
        public static extern int AdsGotoBottom(IntPtr hObj);
        ///<summary>
        ///AdsAtEOF
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsAtEOF")]
        public static extern int AdsAtEOF(IntPtr hTable, out IntPtr pbEof);
        ///<summary>
        ///AdsAtBOF
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsAtBOF")]
        public static extern int AdsAtBOF(IntPtr hTable, out IntPtr pbEof);
        ///<summary>
        ///AdsGetFieldType
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetFieldType")]
        public static extern int AdsGetFieldType(IntPtr hTable, byte[] pucFldName, out IntPtr pusType);
        ///<summary>
        ///AdsGetFieldDecimals
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetFieldDecimals")]
        public static extern int AdsGetFieldDecimals(IntPtr hTable, byte[] pubcFldName, out IntPtr pusDecimals);
        ///<summary>
        ///AdsGetDouble
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetDouble")]
        public static extern unsafe int AdsGetDouble(IntPtr hTable, byte[] pucFldName, double* pdValue);
        ///<summary>
        ///AdsGetLong
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetLong")]
        public static extern unsafe int AdsGetLong(IntPtr hTable, byte[] pucFldName, Int32* pdValue);

        ///<summary>
        ///AdsGetDateFormat
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetDateFormat")]
        public static extern unsafe int AdsGetDateFormat(byte[] pucFormat, int* pusLen);
        ///<summary>
        ///AdsGetDate
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetDate")]
        public static extern int AdsGetDate(IntPtr hTable, byte[] pucFldName, byte[] pucBuf, out IntPtr pusLen);
        ///<summary>
        ///AdsGetLogical
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetLogical")]
        public static extern int AdsGetLogical(IntPtr hTable, byte[] pucFldName, out IntPtr epbValue);
        ///<summary>
        ///AdsSkip
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSkip")]
        public static extern int AdsSkip(IntPtr hObj, Int32 lRecs);
        ///<summary>
        ///AdsGetString
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetString")]
        public static extern unsafe int AdsGetString(IntPtr hTable, byte[] pucFldName, out byte pucBuf, Int32* pulLen, UInt16 usOption);
        ///<summary>
        ///AdsSeek
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSeek")]
        public static extern int AdsSeek(IntPtr hIndex, byte[] pucKey, Int32 usKeyLen, Int32 usDataType, Int32 usSeekType, out IntPtr pbFound);
        ///<summary>
        ///AdsCreateSQLStatement
        ///</summary>

        [DllImport("ace32.dll", EntryPoint = "AdsCreateSQLStatement")]
        public static extern int AdsCreateSQLStatement(IntPtr hConnect, out IntPtr phStatement);

        ///<summary>
        ///AdsClearSQLParams
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsClearSQLParams")]
        public static extern int AdsClearSQLParams(IntPtr hStatement);
        ///<summary>
        ///AdsGetFieldLength
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetFieldLength")]
        public static extern int AdsGetFieldLength(IntPtr hTable, byte[] pucFldName, out IntPtr pulLength);
        ///<summary>
        ///AdsStmtSetTableRights
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsStmtSetTableRights")]
        public static extern int AdsStmtSetTableRights(IntPtr hStatement, Int32 usCheckRights);
        ///<summary>
        ///AdsStmtSetTableCharType
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsStmtSetTableCharType")]
        public static extern int AdsStmtSetTableCharType(IntPtr hStatement, Int32 usCharType);
        ///<summary>
        ///AdsStmtSetTableReadOnly
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsStmtSetTableReadOnly")]
        public static extern int AdsStmtSetTableReadOnly(IntPtr hStatement, Int32 usReadOnly);

        ///<summary>
        ///AdsGetTableFilename
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetTableFilename")]
        public static extern unsafe int AdsGetTableFilename(IntPtr hTable, Int32 usOption, byte[] pucName, int* pusLen);
        ///<summary>
        ///AdsExecuteSQL
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsExecuteSQL")]
        public static extern unsafe int AdsExecuteSQL(IntPtr hStatement, IntPtr* phCursor);
        ///<summary>
        ///AdsPrepareSQL
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsPrepareSQL")]
        public static extern int AdsPrepareSQL(IntPtr hStatement, string pucSQL);

        ///<summary>
        ///AdsStmtSetTableLockType
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsStmtSetTableLockType")]
        public static extern int AdsStmtSetTableLockType(IntPtr hStatement, Int32 usLockType);
        ///<summary>
        ///Get the status of showing deleted records
        ///AdsGetDeleted
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetDeleted")]
        public static extern int AdsGetDeleted(byte[] pbShowDeleted);
        ///<summary>
        ///Get the number of fiels of a table
        ///AdsGetNumFields
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetNumFields")]
        public static extern int AdsGetNumFields(IntPtr hTable, out IntPtr pusCount);
        ///<summary>
        ///Get the field name of a table
        ///AdsGetFieldName
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetFieldName")]
        public static extern unsafe int AdsGetFieldName(IntPtr hTable, int usFld, byte[] pucName, Int32* pusBufLen);
        ///<summary>
        ///AdsGetLastError
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetLastError")]
        public static extern unsafe int AdsGetLastError(out IntPtr pulErrCode, byte[] pucBuf, Int32* pusBufLen);
        ///<summary>
        ///AdsGetErrorString
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetErrorString")]
        public static extern int AdsGetErrorString(Int32 ulErrCode, byte[] pucBuf, ref IntPtr pusBufLen);
        ///<summary>
        ///AdsCloseSQLStatement
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCloseSQLStatement")]
        public static extern int AdsCloseSQLStatement(IntPtr hStatement);
        ///<summary>
        ///AdsStmtSetTableType
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsStmtSetTableType")]
        public static extern int AdsStmtSetTableType(IntPtr hStatement, Int32 usTableType);
        ///<summary>
        ///AdsGetEpoch
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetEpoch")]
        public static extern unsafe int AdsGetEpoch(Int32* pusCentury);
        ///<summary>
        ///Close a table
        ///AdsCLoseTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCloseTable")]
        public static extern int AdsCloseTable(IntPtr hTable);
        ///<summary>
        ///AdsIsIndexCompound
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsIndexCompound")]
        public static extern int AdsIsIndexCompound(IntPtr hIndex, out IntPtr pbCompound);
        ///<summary>
        ///AdsIsIndexUnique
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsIndexUnique")]
        public static extern int AdsIsIndexUnique(IntPtr hIndex, out IntPtr pbUnique);
        ///<summary>
        ///AdsIsIndexCustom
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsIndexCustom")]
        public static extern int AdsIsIndexCustom(IntPtr hIndex, out IntPtr pbCustom);
        ///<summary>
        ///Get the name of an index
        ///AdsGetIndexName
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetIndexName")]
        public static extern unsafe int AdsGetIndexName(IntPtr hIndex, byte[] pucName, Int32* pusLen);
        ///<summary>
        ///AdsCloseIndex
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCloseIndex")]
        public static extern int AdsCloseIndex(IntPtr hIndex);
        ///<summary>
        ///AdsGetRecordNum
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetRecordNum")]
        public static extern int AdsGetRecordNum(IntPtr hTable, Int32 usFilterOption, out IntPtr pulRec);
        ///<summary>
        ///AdsGetRecord
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetRecord")]
        public static extern unsafe int AdsGetRecord(IntPtr hTable, byte[] pucRec, int* pulLen);
        ///<summary>
        ///AdsSetRecord
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetRecord")]
        public static extern unsafe int AdsSetRecord(IntPtr hObj, byte[] pucRec, int ulLeng);
        ///<summary>
        ///AdsGotoRecord
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGotoRecord")]
        public static extern int AdsGotoRecord(IntPtr hTable, Int32 ulRec);
        ///<summary>
        ///AdsGetIndexHandle
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetIndexHandle")]
        public static extern int AdsGetIndexHandle(IntPtr hTable, byte[] pucIndexOrder, out IntPtr phIndex);
        ///<summary>
        ///Clear a filter set with AdsSetAOF
        ///AdsClearAOF
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsClearAOF")]
        public static extern Int32 AdsClearAOF(IntPtr hTable);
        ///<summary>
        ///Set a filter that acts on a table and all its cursors
        ///AdsSetAOF
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetAOF")]
        public static extern int AdsSetAOF(IntPtr hTable, string pucFilter, Int32 usResolve);
        ///<summary>
        ///AdsIsIndexDescending
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsIndexDescending")]
        public static extern int AdsIsIndexDescending(IntPtr hIndex, out IntPtr pbDescending);
        ///<summary>
        ///AdsSetScope
        ///</summary>

        [DllImport("ace32.dll", EntryPoint = "AdsSetScope")]
        public static extern int AdsSetScope(IntPtr hIndex, UInt16 usScopeOption, byte[] pucScope, Int32 usScopeLen, Int32 usDataType);
        ///<summary>
        ///AdsAppendRecord
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsAppendRecord")]
        public static extern int AdsAppendRecord(IntPtr hTable);
        ///<summary>
        ///AdsSetString
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetString")]
        public static extern int AdsSetString(IntPtr htable, byte[] pucFldName, byte[] pucBuff, Int32 ulLen);
        ///<summary>
        ///AdsSetLong
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetLong")]
        public static extern int AdsSetLong(IntPtr hTable, string pucFldName, UInt32 dValue);
        ///<summary>
        ///AdsSetDouble
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetDouble")]
        public static extern int AdsSetDouble(IntPtr hTable, byte[] pucFldName, double dValue);
        ///<summary>
        ///AdsSetLogical
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetLogical")]
        public static extern int AdsSetLogical(IntPtr hTable, byte[] pucFldName, int bValue);
        ///<summary>
        ///AdsSetDate
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetDate")]
        public static extern int AdsSetDate(IntPtr hTable, byte[] pucFldName, byte[] pucValue, int uLen);
        ///<summary>
        ///AdsSetBinary
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsSetBinary")]
        public static extern int AdsSetBinary(IntPtr hTable, byte[] pucFldName, Int32 usBinaryType, Int32 ulTotalLength, Int32 ulOffset, byte[] pucBuf, Int32 ulLen);
        ///<summary>
        ///AdsIsTableEncrypted
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsIsTableEncrypted")]
        public static extern unsafe int AdsIsTableEncrypted(IntPtr hTable, Int32* pbEncrypted);
        ///<summary>
        ///AdsAddCustomkey
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsAddCustomKey")]
        public static extern int AdsAddCustomKey(IntPtr hTable);
        ///<summary>
        ///AdsClearFilter
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsClearFilter")]
        public static extern int AdsClearFilter(IntPtr hTable);
        ///<summary>
        ///AdsCopyTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCopyTable")]
        public static extern int AdsCopyTable(IntPtr hObj, Int32 usFilterOption, byte[] pucFile);
        ///<summary>
        ///AdsCopyTableContents
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCopyTableContents")]
        public static extern int AdsCopyTableContents(IntPtr hObj, IntPtr hTableTo, Int32 usFilterOption);
        ///<summary>
        ///AdsDDCreate
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsDDCreate")]
        public static extern int AdsDDCreate(byte[] pucDictionaryPath, int usEncrypt, byte[] pucDescription, out IntPtr phAdminConn);
        ///<summary>
        ///AdsDDSetDatabaseProperty
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsDDSetDatabaseProperty")]
        public static extern int AdsDDSetDatabaseProperty(IntPtr hAdminConn, Int32 pvPRopertyID, [MarshalAs(UnmanagedType.AsAny)] Object pvProperty, Int32 usPropertyLen);
        ///<summary>
        ///AdsDDSetUserProperty
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsDDSetUserProperty")]
        public static extern int AdsDDSetUserProperty(IntPtr hDBConn, byte[] pucUSerName, Int32 usPropertyID, [MarshalAs(UnmanagedType.AsAny)] Object pvProperty, Int32 usPropertyLen);
        ///<summary>
        ///AdsDDAddTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsDDAddTable")]
        public static extern int AdsDDAddTable(IntPtr hAdminConn, byte[] pucTableName, byte[] pucTablePath, Int32 usTableType, Int32 usCharType, byte[] pucIndexFiles, byte[] pucComments);
        ///<summary>
        ///AdsDDAddView
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsDDAddView")]
        public static extern int AdsDDAddView(IntPtr hAdminConn, byte[] pucName, byte[] pucComments, byte[] pucSQL);
        ///<summary>
        ///AdsDDCreateUser
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsDDCreateUser")]
        public static extern int AdsDDCreateUser(IntPtr hAdminConn, byte[] pucGroupName, byte[] pucUserName, byte[] pucPassword, byte[] pucDescription);
        ///<summary>
        ///AdsDisconnect
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsDisconnect")]
        public static extern int AdsDisconnect(IntPtr hConnect);
        ///<summary>
        ///AdsGetVersion
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetVersion")]
        public static extern int AdsGetVersion(byte[] pulMajor, byte[] pulMinor, byte[] pucLetter, byte[] pucDesc, byte[] pusDescLen);
        ///<summary>
        ///AdsUnlockTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsUnlockTable")]
        public static extern int AdsUnlockTable(IntPtr hTable);
        ///<summary>
        ///AdsFlushFileBuffers
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsFlushFileBuffers")]
        public static extern int AdsFlushFileBuffers(IntPtr hTable);
        ///<summary>
        ///AdsGetFieldNum
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetFieldNum")]
        public static extern int AdsGetFieldNum(IntPtr hTable, byte[] pucFldName, out IntPtr pusNum);
        ///<summary>
        ///AdsCreateTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCreateTable")]
        public static extern int AdsCreateTable(IntPtr hConnect, byte[] pucName, byte[] pucAlias, Int32 usTableType, Int32 usCharType, Int32 usLockType, Int32 udCheckRights, Int32 usMemoSize, byte[] pucFields, out IntPtr phTable);
        /// <summary>
        /// AdsCreateIndex
        /// </summary>
        [DllImport("ace32.dll", EntryPoint = "AdsCreateIndex")]
        public static extern int AdsCreateIndex(IntPtr hObj, byte[] pucFileName, byte[] pucTag, byte[] pucKeyExpr, byte[] pucConditions, byte[] pucWhile, int ulOptions, out IntPtr phIndex);
        ///<summary>
        ///AdsGetIndexOrderByHandle
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetIndexOrderByHandle")]
        public static extern int AdsGetIndexOrderByHandle(IntPtr hIndex, out IntPtr pusIndexOrder);
        ///<summary>
        ///AdsGetIndexHandleByOrder
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetIndexHandleByOrder")]
        public static extern int AdsGetIndexHandleByOrder(IntPtr hTable, Int32 usIndexOrder, out IntPtr phIndex);
        ///<summary>
        ///AdsDeleteRecord
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsDeleteRecord")]
        public static extern int AdsDeleteRecord(IntPtr hTable);
        ///<summary>
        ///AdsGetRecordCount
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetRecordCount")]
        public static extern int AdsGetRecordCount(IntPtr hObj, Int32 usFilterOptions, out IntPtr pulCount);
        ///<summary>
        ///AdsLockTable
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsLockTable")]
        public static extern int AdsLockTable(IntPtr hTable);
        ///<summary>
        ///AdsGetTableOpenOptions
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetTableOpenOptions")]
        public static extern int AdsGetTableOpenOptions(IntPtr hTable, out Int32 pulOptions);
        ///<summary>
        ///AdsGetNumLocks
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetNumLocks")]
        public static extern int AdsGetNumLocks(IntPtr hTable, out Int32 pulNum);

        ///<summary>
        ///AdsLockRecord
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsLockRecord")]
        public static extern int AdsLockRecord(IntPtr hTable, int ulRec);
        ///<summary>
        ///AdsExtractKey
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsExtractKey")]
        public static extern unsafe int AdsExtractKey(IntPtr hIndex, byte[] pucKey, Int32* pusLen);
        ///<summary>
        ///AdsGetScope
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetScope")]
        public static extern unsafe int AdsGetScope(IntPtr hIndex, Int32 usScopeOption, byte[] pucScope, Int32* pusBufLen);
        ///<summary>
        ///AdsGetIndexExpr
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetIndexExpr")]
        public static extern unsafe int AdsGetIndexExpr(IntPtr hIndex, byte[] pucExpr, Int32* pusLen);
        ///<summary>
        ///AdsGetTableConnection
        ///</summary>
        [DllImport("ace32.dll", EntryPoint = "AdsGetTableConnection")]
        public static extern int AdsGetTableConnection(IntPtr hTable, out IntPtr hConnexion);
    }
}
#pragma warning restore SEC0277   // Uses Deprecated Function without Gate
