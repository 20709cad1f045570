/*
 * Declares the native entry points of the ace32.dll client library for use from managed code,
 * covering connections, tables, records, fields, indexes, scopes, locks, SQL statements,
 * data-dictionary administration and error text. Every member is a static extern method that
 * returns the native int status. Because no SetLastError or PreserveSig change is set, failures
 * come back only through that int, not as exceptions. The class keeps no state of its own: the
 * nint connection, table, index and statement handles that one call returns through an out
 * parameter are what later calls take. Members that take pointers are declared unsafe, so their
 * callers need an unsafe context.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class;

#pragma warning disable IDE1006 // Styles d'affectation de noms
#pragma warning disable SYSLIB1054 //Simplifier l'utilisation
#pragma warning disable CA1416	// To remove a warning on non supported plateform
[ComVisible(false)]
internal  class AdsClass
{
	// Methods
	[DllImport("ace32.dll")]
	public static extern int AdsSetDateFormat(byte[] pucFormat);

	/// <summary>
	/// Takes no handle, so from here it cannot be limited to one connection or table.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsCloseAllTables();

	[DllImport("ace32.dll")]
	public static extern int AdsSetEpoch(int usCentury);

	[DllImport("ace32.dll")]
	public static extern int AdsShowDeleted(int bShowDeleted);

	/// <summary>
	/// The string is copied as a null-terminated ANSI string, since no CharSet is given. The out
	/// nint receives the connection handle that AdsOpenTable, AdsCreateTable,
	/// AdsCreateSQLStatement, AdsGetServerTime and AdsDisconnect take.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsConnect26(string pucServerName, int usServerTypes, out nint phConnect);

	[DllImport("ace32.dll")]
	public static extern int AdsCacheOpenCursors(int usOpen);

	[DllImport("ace32.dll")]
	public static extern int AdsEnableEncryption(nint hTable, byte[] pucPassword);

	/// <summary>
	/// Needs a connection handle from AdsConnect26 or AdsFindConnection25 first. The table handle
	/// it returns feeds nearly every record, field and index call below. usCharType is a ushort
	/// here, while the other option arguments are ints.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsOpenTable(nint hConnect, string pucName, string pucAlias, int usTableType, ushort usCharType, int usLockType, int usCheckRights, int ulOptions, out nint phTable);

	/// <summary>
	/// nint elements are blittable, so the array is pinned and passed as a pointer to its first
	/// element. The length goes through an int pointer that the native side can both read and
	/// overwrite.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetAllTables([In] [MarshalAs(UnmanagedType.LPArray)] nint[] ahTables, int* pusArrayLen);

	/// <summary>
	/// A blittable byte array is pinned rather than copied, so bytes the native side writes into it
	/// land directly in the caller's array.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetTableAlias(nint hTable, byte[] pucAlias, out int pusLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetSQLStatementHandle(nint hTable, out int phStmt);

	[DllImport("ace32.dll")]
	public static extern int AdsCacheRecords(nint hTable, int phStmt);

	[DllImport("ace32.dll")]
	public static extern int AdsGetConnectionType(nint hTable, out int iConnectionType);

	[DllImport("ace32.dll")]
	public static extern int AdsGetNumOpenTables(out int iNumber);

	[DllImport("ace32.dll")]
	public static extern int AdsBinaryToFile(nint hTable, byte[] pucFldName, byte[] pucFileName);

	/// <summary>
	/// The flag comes back as a 16-bit value, not as a bool.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsIsEmpty(nint hTable, byte[] pucFldName, out ushort pbEmpty);

	[DllImport("ace32.dll")]
	public static extern int AdsGetKeyNum(nint hTable, int pusFilterOption, out int pulKey);

	[DllImport("ace32.dll")]
	public static extern int AdsClearCallbackFunction();

	[DllImport("ace32.dll")]
	public static extern int AdsRegisterCallbackFunction(int lpfnCallback, int ulCallbackID);

	[DllImport("ace32.dll")]
	public static extern int AdsEncryptTable(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsDecryptTable(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsFindConnection25(byte[] pucFullPath, out nint hConnect);

	/// <summary>
	/// out byte passes the address of a single byte. When a caller passes the first element of a
	/// byte array, the native side receives the array's start, and the int pointer carries the
	/// length.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetBinary(nint hTable, byte[] pucFldNAme, int ulOffset, out byte pucBuff, int* pulLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetFieldOffset(nint hTable, byte[] pucFldNAme, int* pulOffset);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetFilter(nint hTable, byte[] pucFldNAme, int* pulOffset);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetHandleType(nint hTable, int* pulOffset);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetIndexCondition(nint hIndex, byte[] pucExpr, int* pulOffset);

	[DllImport("ace32.dll")]
	public static extern int AdsSetFilter(nint hTable, byte[] pucFilter);

	/// <summary>
	/// Pairs with AdsSetHandleLong on the same object handle.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetHandleLong(nint hObj, out nint pulVal);

	/// <summary>
	/// Overload of the form at the other AdsGetLastError. Here the length is a ref int, so C#
	/// requires the caller to assign it before the call, typically to the buffer size.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetLastError(ref int pulErrCode, byte[] pucBuf, ref int pusBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetMemoLength(nint hTable, byte[] pucFldNAme, ref int pulLength);

	[DllImport("ace32.dll")]
	public static extern int AdsGetMemoDataType(nint hTable, byte[] pucFldNAme, ref int pulType);

	/// <summary>
	/// The native side writes a full 8-byte double through this pointer.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetRelKeyPos(nint hTable, double* pulOffset);

	/// <summary>
	/// Date and time text come back in two separate buffers, each with its own ref length.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetServerTime(nint hConnect, byte[] pucDateBuf, ref int pusDateBufLen, ref int plTime, byte[] pucTimeBuf, ref int pusTimeBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetBinaryLength(nint hTable, byte[] pucFldNAme, ref int pulLength);

	/// <summary>
	/// Looks up a table by name alone, with no connection handle.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetTableHandle(byte[] pucNAme, out nint pulOffset);

	[DllImport("ace32.dll")]
	public static extern int AdsIsFound(nint hTable, ref int pbFound);

	[DllImport("ace32.dll")]
	public static extern int AdsIsRecordDeleted(nint hTable, ref ushort pbDeleted);

	[DllImport("ace32.dll")]
	public static extern int AdsIsRecordVisible(nint hTable, ref ushort pulOffset);

	[DllImport("ace32.dll")]
	public static extern int AdsIsTableLocked(nint hTable, ref int pbLocked);

	[DllImport("ace32.dll")]
	public static extern int AdsPackTable(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsReindex(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsSetJulian(nint hTable, byte[] pucFldName, int lDate);

	[DllImport("ace32.dll")]
	public static extern int AdsSetServerType(int usServerType);

	[DllImport("ace32.dll")]
	public static extern int AdsUnlockRecord(nint hTable, int ulRec);

	[DllImport("ace32.dll")]
	public static extern int AdsZapTable(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtEnableEncryption(nint hStatement, byte[] pucPassword);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTablePassword(nint hStatement, byte[] pucTableName, byte[] pucPassword);

	[DllImport("ace32.dll")]
	public static extern int AdsClearSQLAbortFunc();

	/// <summary>
	/// Takes a raw function pointer. If it comes from a delegate through
	/// Marshal.GetFunctionPointerForDelegate, that delegate must stay reachable until
	/// AdsClearSQLAbortFunc. Otherwise the garbage collector can free the thunk the native side
	/// still calls.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsRegisterSQLAbortFunc(nint lpfnCallBask);

	[DllImport("ace32.dll")]
	public static extern int AdsGetSQLStatement(nint hStatement, byte[] pucSQL, ref int pulLength);

	/// <summary>
	/// Each struct has its own size pointer, so the two are sized independently. Their managed
	/// layouts must match the native structs field for field.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsMgGetConfigInfo(nint hMgmtConnect, out BrideVio.STRUCT_PARAM_CONFIG pstConfigValues, int* pusConfigValuesStructSize, out BrideVio.STRUCT_MGMT_CONFIG_MEMORY psConfigMemory, int* pusConfigMemoryStructSize);

	[DllImport("ace32.dll")]
	public static extern int AdsMgGetInstallInfo(nint hMgmtConnect, ref BrideVio.STRUCT_MGMT_INSTALL_INFO pstInstallInfo, ref int usStructSize);

	/// <summary>
	/// The nint array receives index handles and is pinned, like the array in AdsGetAllTables.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsOpenIndex(nint hTable, byte[] pucName, [In] [MarshalAs(UnmanagedType.LPArray)] nint[] ahIndex, int* pusArrayLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetKeyLength(nint hIndex, int* pulLength);

	/// <summary>
	/// Two AdsGetErrorString overloads exist. This one passes the length as an int pointer; the
	/// other passes it as a ref nint, and argument types choose between them.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetErrorString(int ulErrCoden, byte[] pucBuf, int* pusBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsSetHandleLong(nint hObj, int ulVal);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetAllIndexes(nint hTable, [In] [MarshalAs(UnmanagedType.LPArray)] nint[] ahIndex, int* pusArrayLen);

	/// <summary>
	/// Overloaded with the int form further down. An int argument binds to that one, and only an
	/// argument already typed ushort binds to this one.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetRecordCount(nint hTable, ushort usFilterOption, out nint pulCount);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetRecordLength(nint hTable, int* pulLength);

	/// <summary>
	/// A string argument picks this overload and is converted to null-terminated ANSI. A byte array
	/// picks the earlier overload and passes its bytes unchanged.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsEnableEncryption(nint hTable, string pucPassword);

	/// <summary>
	/// The out value reports whether a match was found. AdsContinue takes only the table handle, so
	/// it moves on from the position this call leaves.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsLocate(nint hTable, string pucExpr, int bForward, out nint pbFound);

	[DllImport("ace32.dll")]
	public static extern int AdsContinue(nint hTable, out nint pbFound);

	[DllImport("ace32.dll")]
	public static extern int AdsGotoTop(nint hObj);

	[DllImport("ace32.dll")]
	public static extern int AdsGotoBottom(nint hObj);

	/// <summary>
	/// The flag comes back pointer-sized, so callers compare it with zero rather than reading it as
	/// a bool.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsAtEOF(nint hTable, out nint pbEof);

	[DllImport("ace32.dll")]
	public static extern int AdsAtBOF(nint hTable, out nint pbEof);

	[DllImport("ace32.dll")]
	public static extern int AdsGetFieldType(nint hTable, byte[] pucFldName, out nint pusType);

	[DllImport("ace32.dll")]
	public static extern int AdsGetFieldDecimals(nint hTable, byte[] pubcFldName, out nint pusDecimals);

	/// <summary>
	/// Callers pass the address of a local double, such as &amp;value inside unsafe code.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetDouble(nint hTable, byte[] pucFldName, double* pdValue);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetLong(nint hTable, byte[] pucFldName, int* pdValue);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetDateFormat(byte[] pucFormat, int* pusLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetDate(nint hTable, byte[] pucFldName, byte[] pucBuf, out nint pusLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetLogical(nint hTable, byte[] pucFldName, out nint epbValue);

	[DllImport("ace32.dll")]
	public static extern int AdsSkip(nint hObj, int lRecs);

	/// <summary>
	/// Same single-byte buffer pattern as AdsGetBinary, plus a ushort option passed by value.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetString(nint hTable, byte[] pucFldName, out byte pucBuf, int* pulLen, ushort usOption);

	/// <summary>
	/// The key length travels with the key, so the key bytes need no terminator.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSeek(nint hIndex, byte[] pucKey, int usKeyLen, int usDataType, int usSeekType, out nint pbFound);

	/// <summary>
	/// Every AdsStmt* setter, and AdsPrepareSQL, AdsExecuteSQL, AdsGetSQLStatement and
	/// AdsCloseSQLStatement, takes the statement handle returned here, so this call must come
	/// first.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsCreateSQLStatement(nint hConnect, out nint phStatement);

	[DllImport("ace32.dll")]
	public static extern int AdsClearSQLParams(nint hStatement);

	[DllImport("ace32.dll")]
	public static extern int AdsGetFieldLength(nint hTable, byte[] pucFldName, out nint pulLength);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableRights(nint hStatement, int usCheckRights);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableCharType(nint hStatement, int usCharType);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableReadOnly(nint hStatement, int usReadOnly);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetTableFilename(nint hTable, int usOption, byte[] pucName, int* pusLen);

	/// <summary>
	/// Callers pass the address of a local nint, which receives the cursor handle.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsExecuteSQL(nint hStatement, nint* phCursor);

	/// <summary>
	/// The SQL text goes through ANSI conversion. With the default best-fit mapping and no throwing
	/// on unmappable characters, characters missing from the code page are replaced, not rejected.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsPrepareSQL(nint hStatement, string pucSQL);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableLockType(nint hStatement, int usLockType);

	[DllImport("ace32.dll")]
	public static extern int AdsGetDeleted(byte[] pbShowDeleted);

	[DllImport("ace32.dll")]
	public static extern int AdsGetNumFields(nint hTable, out nint pusCount);

	/// <summary>
	/// Used together with AdsGetNumFields, whose count bounds the usFld values a loop over the
	/// fields would pass.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetFieldName(nint hTable, int usFld, byte[] pucName, int* pusBufLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetLastError(out nint pulErrCode, byte[] pucBuf, int* pusBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsGetErrorString(int ulErrCode, byte[] pucBuf, ref nint pusBufLen);

	[DllImport("ace32.dll")]
	public static extern int AdsCloseSQLStatement(nint hStatement);

	[DllImport("ace32.dll")]
	public static extern int AdsStmtSetTableType(nint hStatement, int usTableType);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetEpoch(int* pusCentury);

	/// <summary>
	/// Releases a handle from AdsOpenTable or AdsCreateTable. Index handles have their own
	/// AdsCloseIndex, and connections close through AdsDisconnect.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsCloseTable(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsIsIndexCompound(nint hIndex, out nint pbCompound);

	[DllImport("ace32.dll")]
	public static extern int AdsIsIndexUnique(nint hIndex, out nint pbUnique);

	[DllImport("ace32.dll")]
	public static extern int AdsIsIndexCustom(nint hIndex, out nint pbCustom);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetIndexName(nint hIndex, byte[] pucName, int* pusLen);

	[DllImport("ace32.dll")]
	public static extern int AdsCloseIndex(nint hIndex);

	[DllImport("ace32.dll")]
	public static extern int AdsGetRecordNum(nint hTable, int usFilterOption, out nint pulRec);

	/// <summary>
	/// The buffer can be sized from AdsGetRecordLength. AdsSetRecord below takes the length by
	/// value instead of through a pointer.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetRecord(nint hTable, byte[] pucRec, int* pulLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsSetRecord(nint hObj, byte[] pucRec, int ulLeng);

	[DllImport("ace32.dll")]
	public static extern int AdsGotoRecord(nint hTable, int ulRec);

	[DllImport("ace32.dll")]
	public static extern int AdsGetIndexHandle(nint hTable, byte[] pucIndexOrder, out nint phIndex);

	[DllImport("ace32.dll")]
	public static extern int AdsClearAOF(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsSetAOF(nint hTable, string pucFilter, int usResolve);

	[DllImport("ace32.dll")]
	public static extern int AdsIsIndexDescending(nint hIndex, out nint pbDescending);

	/// <summary>
	/// The scope bytes carry an explicit length and data type. AdsGetScope reads a scope back
	/// through a pointer length.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSetScope(nint hIndex, ushort usScopeOption, byte[] pucScope, int usScopeLen, int usDataType);

	[DllImport("ace32.dll")]
	public static extern int AdsAppendRecord(nint hTable);

	/// <summary>
	/// ulLen bounds how much of pucBuff is used, so the buffer can be longer than the value.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSetString(nint htable, byte[] pucFldName, byte[] pucBuff, int ulLen);

	/// <summary>
	/// Unlike the other setters, this one takes the field name as a string and the value as a uint.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSetLong(nint hTable, string pucFldName, uint dValue);

	[DllImport("ace32.dll")]
	public static extern int AdsSetDouble(nint hTable, byte[] pucFldName, double dValue);

	[DllImport("ace32.dll")]
	public static extern int AdsSetLogical(nint hTable, byte[] pucFldName, int bValue);

	[DllImport("ace32.dll")]
	public static extern int AdsSetDate(nint hTable, byte[] pucFldName, byte[] pucValue, int uLen);

	/// <summary>
	/// The total length is given separately from the offset and chunk length, so one value can be
	/// written in several calls.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsSetBinary(nint hTable, byte[] pucFldName, int usBinaryType, int ulTotalLength, int ulOffset, byte[] pucBuf, int ulLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsIsTableEncrypted(nint hTable, int* pbEncrypted);

	[DllImport("ace32.dll")]
	public static extern int AdsAddCustomKey(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsClearFilter(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsCopyTable(nint hObj, int usFilterOption, byte[] pucFile);

	[DllImport("ace32.dll")]
	public static extern int AdsCopyTableContents(nint hObj, nint hTableTo, int usFilterOption);

	/// <summary>
	/// The admin handle returned here is what AdsDDSetDatabaseProperty, AdsDDAddTable, AdsDDAddView
	/// and AdsDDCreateUser take.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsDDCreate(byte[] pucDictionaryPath, int usEncrypt, byte[] pucDescription, out nint phAdminConn);

	/// <summary>
	/// AsAny lets the marshaler pick the native form from the object's runtime type, while
	/// usPropertyLen gives the byte count.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsDDSetDatabaseProperty(nint hAdminConn, int pvPRopertyID, [MarshalAs(UnmanagedType.AsAny)] object pvProperty, int usPropertyLen);

	[DllImport("ace32.dll")]
	public static extern int AdsDDSetUserProperty(nint hDBConn, byte[] pucUSerName, int usPropertyID, [MarshalAs(UnmanagedType.AsAny)] object pvProperty, int usPropertyLen);

	[DllImport("ace32.dll")]
	public static extern int AdsDDAddTable(nint hAdminConn, byte[] pucTableName, byte[] pucTablePath, int usTableType, int usCharType, byte[] pucIndexFiles, byte[] pucComments);

	[DllImport("ace32.dll")]
	public static extern int AdsDDAddView(nint hAdminConn, byte[] pucName, byte[] pucComments, byte[] pucSQL);

	[DllImport("ace32.dll")]
	public static extern int AdsDDCreateUser(nint hAdminConn, byte[] pucGroupName, byte[] pucUserName, byte[] pucPassword, byte[] pucDescription);

	[DllImport("ace32.dll")]
	public static extern int AdsDisconnect(nint hConnect);

	/// <summary>
	/// Every argument is a byte array, pinned and written in place.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetVersion(byte[] pulMajor, byte[] pulMinor, byte[] pucLetter, byte[] pucDesc, byte[] pusDescLen);

	[DllImport("ace32.dll")]
	public static extern int AdsUnlockTable(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsFlushFileBuffers(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsGetFieldNum(nint hTable, byte[] pucFldName, out nint pusNum);

	/// <summary>
	/// Returns a table handle through its out parameter, just as AdsOpenTable does.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsCreateTable(nint hConnect, byte[] pucName, byte[] pucAlias, int usTableType, int usCharType, int usLockType, int udCheckRights, int usMemoSize, byte[] pucFields, out nint phTable);

	/// <summary>
	/// The out handle can go straight to the index calls, such as AdsSeek or AdsSetScope.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsCreateIndex(nint hObj, byte[] pucFileName, byte[] pucTag, byte[] pucKeyExpr, byte[] pucConditions, byte[] pucWhile, int ulOptions, out nint phIndex);

	/// <summary>
	/// Converts an index handle to its order number. AdsGetIndexHandleByOrder does the reverse.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetIndexOrderByHandle(nint hIndex, out nint pusIndexOrder);

	[DllImport("ace32.dll")]
	public static extern int AdsGetIndexHandleByOrder(nint hTable, int usIndexOrder, out nint phIndex);

	[DllImport("ace32.dll")]
	public static extern int AdsDeleteRecord(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsGetRecordCount(nint hObj, int usFilterOptions, out nint pulCount);

	[DllImport("ace32.dll")]
	public static extern int AdsLockTable(nint hTable);

	[DllImport("ace32.dll")]
	public static extern int AdsGetTableOpenOptions(nint hTable, out int pulOptions);

	[DllImport("ace32.dll")]
	public static extern int AdsGetNumLocks(nint hTable, out int pulNum);

	/// <summary>
	/// Pairs with AdsUnlockRecord, which takes the same record number. AdsLockTable pairs with
	/// AdsUnlockTable in the same way.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsLockRecord(nint hTable, int ulRec);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsExtractKey(nint hIndex, byte[] pucKey, int* pusLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetScope(nint hIndex, int usScopeOption, byte[] pucScope, int* pusBufLen);

	[DllImport("ace32.dll")]
	public static extern unsafe int AdsGetIndexExpr(nint hIndex, byte[] pucExpr, int* pusLen);

	/// <summary>
	/// Recovers the connection handle from a table handle.
	/// </summary>
	[DllImport("ace32.dll")]
	public static extern int AdsGetTableConnection(nint hTable, out nint hConnexion);
}
#pragma warning restore IDE1006 // Styles d'affectation de noms
#pragma warning restore CA1416	// To remove a warning on non supported plateform
#pragma warning restore SYSLIB1054 // Simplifier l'utilisation
