using System;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class;

#pragma warning disable IDE1006 // Styles d'affectation de noms
#pragma warning disable SYSLIB1054 //Simplifier l'utilisation
#pragma warning disable CA1416	// To remove a warning on non supported plateform
/// <summary>
/// Raw P/Invoke entry points into the Advantage client library. Every function returns the
/// library's status code, where 0 means success and any other value is an error code that
/// AdsGetLastError or AdsGetErrorString can describe. Nothing here throws on failure, so callers
/// must check each return value. ace32.dll is the 32-bit client, so the host process has to run as
/// 32-bit for these imports to load.
/// </summary>
[ComVisible(false)]
internal  class AdsClass
{
	// Methods
	[DllImport("ace32.dll")]
	public static extern int AdsSetDateFormat(byte[] pucFormat);

	[DllImport("ace32.dll")]
	public static extern int AdsCloseAllTables();

	[DllImport("ace32.dll")]
	public static extern int AdsSetEpoch(int usCentury);

	[DllImport("ace32.dll")]
	public static extern int AdsShowDeleted(int bShowDeleted);

	[DllImport("ace32.dll")]
	public static extern int AdsConnect26(string pucServerName, int usServerTypes, out IntPtr phConnect);

	[DllImport("ace32.dll")]
	public static extern int AdsCacheOpenCursors(int usOpen);

	[DllImport("ace32.dll")]
	public static extern int AdsEnableEncryption(IntPtr hTable, byte[] pucPassword);

	/// <summary>
	/// Declared string parameters use the default ANSI marshalling, so non-ANSI characters in names
	/// or aliases do not survive. The table handle is valid only when the return code is 0.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsOpenTable(IntPtr hConnect, string pucName, string pucAlias, int usTableType, ushort usCharType, int usLockType, int usCheckRights, int ulOptions, out IntPtr phTable);

	/// <summary>
	/// On input, *pusArrayLen must hold the capacity of ahTables. On return it holds the number of
	/// handles written. The IntPtr array is blittable and pinned, so the native writes show up in
	/// the managed array even though it is marked [In].
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetAllTables([In] [MarshalAs(UnmanagedType.LPArray)] IntPtr[] ahTables, int* pusArrayLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetTableAlias(IntPtr hTable, byte[] pucAlias, out int pusLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetSQLStatementHandle(IntPtr hTable, out int phStmt);

	[DllImport("ace32.dll")]
	public static extern int AdsCacheRecords(IntPtr hTable, int phStmt);

	[DllImport("ace32.dll")]
	public static extern int AdsGetConnectionType(IntPtr hTable, out int iConnectionType);

	[DllImport("ace32.dll")]
	public static extern int AdsGetNumOpenTables(out int iNumber);

	[DllImport("ace32.dll")]
	public static extern int AdsBinaryToFile(IntPtr hTable, byte[] pucFldName, byte[] pucFileName);

	[DllImport("ace32.dll")]
	public static extern int AdsIsEmpty(IntPtr hTable, byte[] pucFldName, out ushort pbEmpty);

	[DllImport("ace32.dll")]
	public static extern int AdsGetKeyNum(IntPtr hTable, int pusFilterOption, out int pulKey);

	[DllImport("ace32.dll")]
	public static extern int AdsClearCallbackFunction();

	[DllImport("ace32.dll")]
	public static extern int AdsRegisterCallbackFunction(int lpfnCallback, int ulCallbackID);

	[DllImport("ace32.dll")]
	public static extern int AdsEncryptTable(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsDecryptTable(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsFindConnection25(byte[] pucFullPath, out IntPtr hConnect);

	/// <summary>
	/// The library writes *pulLen bytes starting at the address of pucBuff. Pass the first element
	/// of a buffer that is at least that long. On return, *pulLen holds the number of bytes
	/// actually copied.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetBinary(IntPtr hTable, byte[] pucFldNAme, int ulOffset, out byte pucBuff, int* pulLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetFieldOffset(IntPtr hTable, byte[] pucFldNAme, int* pulOffset);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetFilter(IntPtr hTable, byte[] pucFldNAme, int* pulOffset);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetHandleType(IntPtr hTable, int* pulOffset);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetIndexCondition(IntPtr hIndex, byte[] pucExpr, int* pulOffset);

	[DllImport("ace32.dll")]
	public static extern int AdsSetFilter(IntPtr hTable, byte[] pucFilter);

	[DllImport("ace32.dll")]
	public static extern int AdsGetHandleLong(IntPtr hObj, out IntPtr pulVal);

	[DllImport("ace32.dll")]
	public static extern int AdsGetLastError(ref int pulErrCode, byte[] pucBuf, ref int pusBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetMemoLength(IntPtr hTable, byte[] pucFldNAme, ref int pulLength);

	[DllImport("ace32.dll")]
	public static extern int AdsGetMemoDataType(IntPtr hTable, byte[] pucFldNAme, ref int pulType);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetRelKeyPos(IntPtr hTable, double* pulOffset);

	[DllImport("ace32.dll")]
	public static extern int AdsGetServerTime(IntPtr hConnect, byte[] pucDateBuf, ref int pusDateBufLen, ref int plTime, byte[] pucTimeBuf, ref int pusTimeBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetBinaryLength(IntPtr hTable, byte[] pucFldNAme, ref int pulLength);

	[DllImport("ace32.dll")]
	public static extern int AdsGetTableHandle(byte[] pucNAme, out IntPtr pulOffset);

	[DllImport("ace32.dll")]
	public static extern int AdsIsFound(IntPtr hTable, ref int pbFound);

	[DllImport("ace32.dll")]
	public static extern int AdsIsRecordDeleted(IntPtr hTable, ref ushort pbDeleted);

	[DllImport("ace32.dll")]
	public static extern int AdsIsRecordVisible(IntPtr hTable, ref ushort pulOffset);

	[DllImport("ace32.dll")]
	public static extern int AdsIsTableLocked(IntPtr hTable, ref int pbLocked);

	[DllImport("ace32.dll")]
	public static extern int AdsPackTable(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsReindex(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsSetJulian(IntPtr hTable, byte[] pucFldName, int lDate);

	[DllImport("ace32.dll")]
	public static extern int AdsSetServerType(int usServerType);

	[DllImport("ace32.dll")]
	public static extern int AdsUnlockRecord(IntPtr hTable, int ulRec);

	[DllImport("ace32.dll")]
	public static extern int AdsZapTable(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtEnableEncryption(IntPtr hStatement, byte[] pucPassword);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTablePassword(IntPtr hStatement, byte[] pucTableName, byte[] pucPassword);

	[DllImport("ace32.dll")]
	public static extern int AdsClearSQLAbortFunc();

	[DllImport("ace32.dll")]
	public static extern int AdsRegisterSQLAbortFunc(IntPtr lpfnCallBask);

	[DllImport("ace32.dll")]
	public static extern int AdsGetSQLStatement(IntPtr hStatement, byte[] pucSQL, ref int pulLength);

	/// <summary>
	/// Both struct-size arguments are in/out. Set each one to the managed size of its struct before
	/// the call so the library does not write past it.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsMgGetConfigInfo(IntPtr hMgmtConnect, out BrideVio.STRUCT_PARAM_CONFIG pstConfigValues, int* pusConfigValuesStructSize, out BrideVio.STRUCT_MGMT_CONFIG_MEMORY psConfigMemory, int* pusConfigMemoryStructSize);

	/// <summary>
	/// usStructSize must hold the size of the struct on entry, for the same reason as
	/// AdsMgGetInstallInfo's sibling AdsMgGetConfigInfo.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsMgGetInstallInfo(IntPtr hMgmtConnect, ref BrideVio.STRUCT_MGMT_INSTALL_INFO pstInstallInfo, ref int usStructSize);

	/// <summary>
	/// Opening an index file can yield several tag handles. This works like AdsGetAllTables: the
	/// capacity goes in and the count comes out through pusArrayLen.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsOpenIndex(IntPtr hTable, byte[] pucName, [In] [MarshalAs(UnmanagedType.LPArray)] IntPtr[] ahIndex, int* pusArrayLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetKeyLength(IntPtr hIndex, int* pulLength);

	/// <summary>
	/// This overload fills a caller-owned buffer. *pusBufLen carries its size in and the text
	/// length out.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetErrorString(int ulErrCoden, byte[] pucBuf, int* pusBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsSetHandleLong(IntPtr hObj, int ulVal);

	/// <summary>
	/// *pusArrayLen carries the capacity of ahIndex in and the number of index handles written out.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetAllIndexes(IntPtr hTable, [In] [MarshalAs(UnmanagedType.LPArray)] IntPtr[] ahIndex, int* pusArrayLen);

	/// <summary>
	/// Overload chosen when the filter option is typed as ushort. The int overload further down
	/// binds to the same native function.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetRecordCount(IntPtr hTable, ushort usFilterOption, out IntPtr pulCount);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetRecordLength(IntPtr hTable, int* pulLength);

	/// <summary>
	/// String overload of the byte[] AdsEnableEncryption above. The password is marshalled as ANSI,
	/// with the terminating zero added by the marshaller.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsEnableEncryption(IntPtr hTable, string pucPassword);

	/// <summary>
	/// bForward is a C boolean, where non-zero searches forward. pbFound is valid only when the
	/// return code is 0.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsLocate(IntPtr hTable, string pucExpr, int bForward, out IntPtr pbFound);

	[DllImport("ace32.dll")]
	public static extern int AdsContinue(IntPtr hTable, out IntPtr pbFound);

	[DllImport("ace32.dll")]
	public static extern int AdsGotoTop(IntPtr hObj);

	[DllImport("ace32.dll")]
	public static extern int AdsGotoBottom(IntPtr hObj);

	[DllImport("ace32.dll")]
	public static extern int AdsAtEOF(IntPtr hTable, out IntPtr pbEof);

	[DllImport("ace32.dll")]
	public static extern int AdsAtBOF(IntPtr hTable, out IntPtr pbEof);

	[DllImport("ace32.dll")]
	public static extern int AdsGetFieldType(IntPtr hTable, byte[] pucFldName, out IntPtr pusType);

	[DllImport("ace32.dll")]
	public static extern int AdsGetFieldDecimals(IntPtr hTable, byte[] pubcFldName, out IntPtr pusDecimals);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetDouble(IntPtr hTable, byte[] pucFldName, double* pdValue);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetLong(IntPtr hTable, byte[] pucFldName, long* pdValue);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetDateFormat(byte[] pucFormat, int* pusLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetDate(IntPtr hTable, byte[] pucFldName, byte[] pucBuf, out IntPtr pusLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetLogical(IntPtr hTable, byte[] pucFldName, out IntPtr epbValue);

	/// <summary>
	/// lRecs may be negative to move backward. Moving past either end leaves the cursor at BOF or
	/// EOF instead of failing, which AdsAtBOF and AdsAtEOF report.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSkip(IntPtr hObj, int lRecs);

	/// <summary>
	/// Same buffer contract as AdsGetBinary. *pulLen must not exceed the room left in the buffer
	/// that starts at pucBuf.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetString(IntPtr hTable, byte[] pucFldName, out byte pucBuf, int* pulLen, ushort usOption);

	/// <summary>
	/// usKeyLen must equal the number of key bytes the library should read from pucKey, excluding
	/// any terminating zero when the key is text.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSeek(IntPtr hIndex, byte[] pucKey, int usKeyLen, int usDataType, int usSeekType, out IntPtr pbFound);

	/// <summary>
	/// The statement handle must be released with AdsCloseSQLStatement. Closing the connection
	/// first leaves that handle unusable.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsCreateSQLStatement(IntPtr hConnect, out IntPtr phStatement);

	[DllImport("ace32.dll")]
	public static extern int AdsClearSQLParams(IntPtr hStatement);

	[DllImport("ace32.dll")]
	public static extern int AdsGetFieldLength(IntPtr hTable, byte[] pucFldName, out IntPtr pulLength);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableRights(IntPtr hStatement, int usCheckRights);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableCharType(IntPtr hStatement, int usCharType);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableReadOnly(IntPtr hStatement, int usReadOnly);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetTableFilename(IntPtr hTable, int usOption, byte[] pucName, int* pusLen);

	/// <summary>
	/// On success *phCursor receives a cursor handle that behaves like a table handle and needs
	/// AdsCloseTable. Statements that return no rows leave it at zero.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsExecuteSQL(IntPtr hStatement, IntPtr* phCursor);

	/// <summary>
	/// The SQL text is marshalled as ANSI. Parameters from an earlier prepare stay set until
	/// AdsClearSQLParams is called.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsPrepareSQL(IntPtr hStatement, string pucSQL);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableLockType(IntPtr hStatement, int usLockType);

	[DllImport("ace32.dll")]
	public static extern int AdsGetDeleted(byte[] pbShowDeleted);

	[DllImport("ace32.dll")]
	public static extern int AdsGetNumFields(IntPtr hTable, out IntPtr pusCount);

	/// <summary>
	/// usFld is 1-based. *pusBufLen carries the buffer size in and the name length out.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetFieldName(IntPtr hTable, int usFld, byte[] pucName, int* pusBufLen);

	/// <summary>
	/// pointer-length overload. Prepare *pusBufLen exactly as for AdsGetErrorString.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetLastError(out IntPtr pulErrCode, byte[] pucBuf, int* pusBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetErrorString(int ulErrCode, out byte[] pucBuf, out IntPtr pusBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsCloseSQLStatement(IntPtr hStatement);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableType(IntPtr hStatement, int usTableType);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetEpoch(int* pusCentury);

	[DllImport("ace32.dll")]
	public static extern int AdsCloseTable(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsIsIndexCompound(IntPtr hIndex, out IntPtr pbCompound);

	[DllImport("ace32.dll")]
	public static extern int AdsIsIndexUnique(IntPtr hIndex, out IntPtr pbUnique);

	[DllImport("ace32.dll")]
	public static extern int AdsIsIndexCustom(IntPtr hIndex, out IntPtr pbCustom);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetIndexName(IntPtr hIndex, byte[] pucName, int* pusLen);

	[DllImport("ace32.dll")]
	public static extern int AdsCloseIndex(IntPtr hIndex);

	[DllImport("ace32.dll")]
	public static extern int AdsGetRecordNum(IntPtr hTable, int usFilterOption, out IntPtr pulRec);

	/// <summary>
	/// *pulLen must be at least the AdsGetRecordLength value. A smaller buffer makes the call fail
	/// instead of truncating the record.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetRecord(IntPtr hTable, byte[] pucRec, int* pulLen);

	/// <summary>
	/// The buffer must follow the table's raw record layout, with the length taken from
	/// AdsGetRecordLength.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsSetRecord(IntPtr hObj, byte[] pucRec, int* ulLeng);

	/// <summary>
	/// Record numbers start at 1. Moving to a record does not lock it, so AdsLockRecord must be
	/// called before writing when the table is shared.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGotoRecord(IntPtr hTable, int ulRec);

	[DllImport("ace32.dll")]
	public static extern int AdsGetIndexHandle(IntPtr hTable, byte[] pucIndexOrder, out IntPtr phIndex);

	[DllImport("ace32.dll")]
	public static extern int AdsClearAOF(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsSetAOF(IntPtr hTable, string pucFilter, int usResolve);

	[DllImport("ace32.dll")]
	public static extern int AdsIsIndexDescending(IntPtr hIndex, out IntPtr pbDescending);

	/// <summary>
	/// usScopeLen is the number of bytes of pucScope to use. usDataType tells the library how to
	/// interpret those bytes.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSetScope(IntPtr hIndex, ushort usScopeOption, byte[] pucScope, int usScopeLen, int usDataType);

	[DllImport("ace32.dll")]
	public static extern int AdsAppendRecord(IntPtr hTable);

	/// <summary>
	/// ulLen is the count of bytes taken from pucBuff. The library pads or truncates the value to
	/// fit the field.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSetString(IntPtr htable, byte[] pucFldName, byte[] pucBuff, int ulLen);

	[DllImport("ace32.dll")]
	public static extern int AdsSetLong(IntPtr hTable, string pucFldName, uint dValue);

	[DllImport("ace32.dll")]
	public static extern int AdsSetDouble(IntPtr hTable, byte[] pucFldName, double dValue);

	[DllImport("ace32.dll")]
	public static extern int AdsSetLogical(IntPtr hTable, byte[] pucFldName, int bValue);

	[DllImport("ace32.dll")]
	public static extern int AdsSetDate(IntPtr hTable, byte[] pucFldName, byte[] pucValue, int uLen);

	/// <summary>
	/// For a value written in several chunks, ulTotalLength stays the full size on every call while
	/// ulOffset and ulLen describe the current chunk.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSetBinary(IntPtr hTable, byte[] pucFldName, int usBinaryType, int ulTotalLength, int ulOffset, byte[] pucBuf, int ulLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsIsTableEncrypted(IntPtr hTable, int* pbEncrypted);

	[DllImport("ace32.dll")]
	public static extern int AdsAddCustomKey(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsClearFilter(IntPtr hTable);

	/// <summary>
	/// pucFile names the new table to create. Records are copied according to usFilterOption.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsCopyTable(IntPtr hObj, int usFilterOption, byte[] pucFile);

	[DllImport("ace32.dll")]
	public static extern int AdsCopyTableContents(IntPtr hObj, IntPtr hTableTo, int usFilterOption);

	/// <summary>
	/// On success phAdminConn is an administrative connection to the new dictionary, to be closed
	/// with AdsDisconnect.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsDDCreate(byte[] pucDictionaryPath, int usEncrypt, byte[] pucDescription, out IntPtr phAdminConn);

	[DllImport("ace32.dll")]
	public static extern int AdsDDSetDatabaseProperty(IntPtr hAdminConn, int pvPRopertyID, object pvProperty, int usPropertyLen);

	[DllImport("ace32.dll")]
	public static extern int AdsDDSetUserProperty(IntPtr hDBConn, byte[] pucUSerName, int usPropertyID, object pvProperty, int usPropertyLen);

	[DllImport("ace32.dll")]
	public static extern int AdsDDAddTable(IntPtr hAdminConn, byte[] pucTableName, byte[] pucTablePath, int usTableType, int usCharType, byte[] pucIndexFiles, byte[] pucComments);

	[DllImport("ace32.dll")]
	public static extern int AdsDDAddView(IntPtr hAdminConn, byte[] pucName, byte[] pucComments, byte[] pucSQL);

	[DllImport("ace32.dll")]
	public static extern int AdsDDCreateUser(IntPtr hAdminConn, byte[] pucGroupName, byte[] pucUserName, byte[] pucPassword, byte[] pucDescription);

	[DllImport("ace32.dll")]
	public static extern int AdsDisconnect(IntPtr hConnect);

	[DllImport("ace32.dll")]
	public static extern int AdsGetVersion(byte[] pulMajor, byte[] pulMinor, byte[] pucLetter, byte[] pucDesc, byte[] pusDescLen);

	[DllImport("ace32.dll")]
	public static extern int AdsUnlockTable(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsFlushFileBuffers(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsGetFieldNum(IntPtr hTable, byte[] pucFldName, out IntPtr pusNum);

	[DllImport("ace32.dll")]
	public static extern int AdsCreateTable(IntPtr hConnect, byte[] pucName, byte[] pucAlias, int usTableType, int usCharType, int usLockType, int udCheckRights, int usMemoSize, byte[] pucFields, out IntPtr phTable);

	/// <summary>
	/// Optional expressions such as pucConditions and pucWhile may be passed as an empty C string.
	/// The resulting index handle belongs to the table and closes with it.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsCreateIndex(IntPtr hObj, byte[] pucFileName, byte[] pucTag, byte[] pucKeyExpr, byte[] pucConditions, byte[] pucWhile, int ulOptions, out IntPtr phIndex);

	[DllImport("ace32.dll")]
	public static extern int AdsGetIndexOrderByHandle(IntPtr hIndex, out IntPtr pusIndexOrder);

	[DllImport("ace32.dll")]
	public static extern int AdsGetIndexHandleByOrder(IntPtr hTable, int usIndexOrder, out IntPtr phIndex);

	[DllImport("ace32.dll")]
	public static extern int AdsDeleteRecord(IntPtr hTable);

	/// <summary>
	/// Int overload of AdsGetRecordCount. It binds to the same native function as the ushort
	/// version above.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetRecordCount(IntPtr hObj, int usFilterOptions, out IntPtr pulCount);

	[DllImport("ace32.dll")]
	public static extern int AdsLockTable(IntPtr hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsGetTableOpenOptions(IntPtr hTable, out int pulOptions);

	[DllImport("ace32.dll")]
	public static extern int AdsGetNumLocks(IntPtr hTable, out int pulNum);

	/// <summary>
	/// The record must stay locked until AdsUnlockRecord is called with the same number, or until
	/// the table is closed or unlocked.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsLockRecord(IntPtr hTable, int ulRec);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsExtractKey(IntPtr hIndex, byte[] pucKey, int* pusLen);

	/// <summary>
	/// *pusBufLen carries the buffer size in and the scope key length out.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetScope(IntPtr hIndex, int usScopeOption, byte[] pucScope, int* pusBufLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetIndexExpr(IntPtr hIndex, byte[] pucExpr, int* pusLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetTableConnection(IntPtr hTable, out IntPtr hConnexion);
}
#pragma warning restore IDE1006 // Styles d'affectation de noms
#pragma warning restore CA1416	// To remove a warning on non supported plateform
#pragma warning restore SYSLIB1054 // Simplifier l'utilisation
