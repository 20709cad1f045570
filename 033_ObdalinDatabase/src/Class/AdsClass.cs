/*
 * Declares the exports of the native ace64.dll as static extern methods so that code in this
 * assembly can call the engine through platform invoke. Every method returns an int status code.
 * Any other result comes back through out, ref or pointer parameters. Handles come back as opaque
 * IntPtr values from calls such as AdsConnect26, AdsOpenTable, AdsCreateSQLStatement,
 * AdsCreateIndex and AdsDDCreate, and later calls take them as their first argument. Four names
 * are overloaded: AdsEnableEncryption, AdsGetLastError, AdsGetErrorString and AdsGetRecordCount
 * each have two declarations bound to the same export that differ only in how an argument is
 * marshalled.
 */
using System;
using Obdalin.Database;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class
{
    /// <summary>
    /// ComVisible(false) keeps the class out of any COM type library built from the assembly. With
    /// no access modifier the class is internal, so only this assembly can reach these bindings.
    /// </summary>
    [ComVisible(false)]
    class AdsClass
    {
        /// <summary>
        /// This call takes no handle, and neither do AdsSetEpoch, AdsShowDeleted,
        /// AdsCacheOpenCursors and AdsSetServerType. So these calls act on engine-wide settings
        /// rather than on one table or connection. A byte array is passed as a pointer to its first
        /// element and no terminator is appended, so any terminating zero byte the engine needs
        /// must already be in the array.
        /// </summary>
        [DllImport("ace64.dll", EntryPoint = "AdsSetDateFormat")]
        public static extern int AdsSetDateFormat(byte[] pucFormat);

        [DllImport("ace64.dll", EntryPoint = "AdsCloseAllTables")]
        public static extern int AdsCloseAllTables();

        [DllImport("ace64.dll", EntryPoint = "AdsSetEpoch")]
        public static extern int AdsSetEpoch(int usCentury);

        [DllImport("ace64.dll", EntryPoint = "AdsShowDeleted")]
        public static extern int AdsShowDeleted(int bShowDeleted);

        /// <summary>
        /// The string argument is copied into a null-terminated ANSI buffer for the call. The
        /// handle written to phConnect is the hConnect value taken by AdsOpenTable,
        /// AdsCreateSQLStatement, AdsCreateTable, AdsGetServerTime and AdsDisconnect.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsConnect26(string pucServerName, int usServerTypes, out IntPtr phConnect);

        [DllImport("ace64.dll", EntryPoint = "AdsCacheOpenCursors")]
        public static extern int AdsCacheOpenCursors(int usOpen);

        /// <summary>
        /// This is one of two AdsEnableEncryption overloads on the same export. It passes the
        /// password bytes exactly as given, so the array needs its own trailing zero if the engine
        /// reads a C string. The string overload further down lets the marshaller build that
        /// terminated copy.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsEnableEncryption(IntPtr hTable, Byte[] pucPassword);

        /// <summary>
        /// usCharType is the only ushort among the option arguments; the rest go across as 32-bit
        /// ints. The handle written to phTable is the hTable used by the field, navigation, filter
        /// and lock calls below.
        /// </summary>
        [DllImport("ace64.dll", EntryPoint = "AdsOpenTable")]
        public static extern int AdsOpenTable(IntPtr hConnect, string pucName, string pucAlias, int usTableType, ushort usCharType, int usLockType, int usCheckRights, int ulOptions, out IntPtr phTable);

        /// <summary>
        /// The caller allocates ahTables and stores its length in the int that pusArrayLen points
        /// to. IntPtr is blittable, so the array is pinned rather than copied and anything the
        /// engine writes into it is visible afterwards. For example, a 10-element array with the
        /// count set to 10 gives the engine room for 10 handles.
        /// </summary>
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetAllTables([MarshalAs(UnmanagedType.LPArray)] IntPtr[] ahTables, int* pusArrayLen);

        [DllImport("ace64.dll")]
        public static extern int AdsGetTableAlias(IntPtr hTable, Byte[] pucAlias, out int pusLen);

        [DllImport("ace64.dll", EntryPoint = "AdsGetSQLStatementHandle")]
        public static extern int AdsGetSQLStatementHandle(IntPtr hTable, out IntPtr phStmt);

        [DllImport("ace64.dll")]
        public static extern int AdsCacheRecords(IntPtr hTable, int phStmt);

        [DllImport("ace64.dll", EntryPoint = "AdsGetConnectionType")]
        public static extern int AdsGetConnectionType(IntPtr hTable, out int iConnectionType);

        [DllImport("ace64.dll")]
        public static extern int AdsGetNumOpenTables(out int iNumber);

        [DllImport("ace64.dll")]
        public static extern int AdsBinaryToFile(IntPtr hTable, Byte[] pucFldName, Byte[] pucFileName);

        [DllImport("ace64.dll")]
        public static extern int AdsIsEmpty(IntPtr hTable, Byte[] pucFldName, out ushort pbEmpty);

        [DllImport("ace64.dll")]
        public static extern int AdsGetKeyNum(IntPtr hTable, int pusFilterOption, out int pulKey);

        [DllImport("ace64.dll")]
        public static extern int AdsClearCallbackFunction();

        /// <summary>
        /// lpfnCallback is a raw function pointer, usually from
        /// Marshal.GetFunctionPointerForDelegate. The delegate it came from must stay referenced
        /// until AdsClearCallbackFunction is called, or the garbage collector can reclaim the thunk
        /// the engine still calls.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsRegisterCallbackFunction(IntPtr lpfnCallback, int ulCallbackID);

        [DllImport("ace64.dll")]
        public static extern int AdsEncryptTable(IntPtr hTable);

        [DllImport("ace64.dll")]
        public static extern int AdsDecryptTable(IntPtr hTable);

        [DllImport("ace64.dll")]
        public static extern int AdsFindConnection25(Byte[] pucFullPath, out IntPtr hConnect);

        /// <summary>
        /// out byte passes the address of a single byte, so a caller hands over a whole buffer by
        /// passing its first element, as in out buffer[0]; the runtime pins the array for the call.
        /// pulLen must point at buffer.Length, because nothing else in the signature tells the
        /// engine how much room it has.
        /// </summary>
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetBinary(IntPtr hTable, Byte[] pucFldNAme, int ulOffset, out byte pucBuff, int* pulLen);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetFieldOffset(IntPtr hTable, Byte[] pucFldNAme, int* pulOffset);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetFilter(IntPtr hTable, Byte[] pucFldNAme, int* pulOffset);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetHandleType(IntPtr hTable, int* pulOffset);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetIndexCondition(IntPtr hIndex, Byte[] pucExpr, int* pulOffset);

        [DllImport("ace64.dll")]
        public static extern int AdsSetFilter(IntPtr hTable, Byte[] pucFilter);

        [DllImport("ace64.dll")]
        public static extern int AdsGetHandleLong(IntPtr hObj, out IntPtr pulVal);

        /// <summary>
        /// ref int arguments must be initialised before the call and are written back after it, so
        /// pusBufLen should hold pucBuf.Length going in. The overload further down, which takes out
        /// IntPtr and int*, calls the same export.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsGetLastError(ref int pulErrCode, Byte[] pucBuf, ref int pusBufLen);

        [DllImport("ace64.dll")]
        public static extern int AdsGetMemoLength(IntPtr hTable, Byte[] pucFldNAme, ref int pulLength);

        [DllImport("ace64.dll")]
        public static extern int AdsGetMemoDataType(IntPtr hTable, Byte[] pucFldNAme, ref int pulType);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetRelKeyPos(IntPtr hTable, double* pulOffset);

        /// <summary>
        /// The date and time come back in two separate caller buffers, each with its own ref length
        /// that should start at that buffer's size. plTime is a third, numeric output.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsGetServerTime(IntPtr hConnect, Byte[] pucDateBuf, ref int pusDateBufLen, ref int plTime, Byte[] pucTimeBuf, ref int pusTimeBufLen);

        [DllImport("ace64.dll")]
        public static extern int AdsGetBinaryLength(IntPtr hTable, Byte[] pucFldNAme, ref int pulLength);

        [DllImport("ace64.dll")]
        public static extern int AdsGetTableHandle(Byte[] pucNAme, out IntPtr pulOffset);

        [DllImport("ace64.dll")]
        public static extern int AdsIsFound(IntPtr hTable, ref int pbFound);

        [DllImport("ace64.dll")]
        public static extern int AdsIsRecordDeleted(IntPtr hTable, ref ushort pbDeleted);

        [DllImport("ace64.dll")]
        public static extern int AdsIsRecordVisible(IntPtr hTable, ref ushort pulOffset);

        [DllImport("ace64.dll")]
        public static extern int AdsIsTableLocked(IntPtr hTable, ref int pbLocked);

        [DllImport("ace64.dll")]
        public static extern int AdsPackTable(IntPtr hTable);

        [DllImport("ace64.dll")]
        public static extern int AdsReindex(IntPtr hTable);

        [DllImport("ace64.dll")]
        public static extern int AdsSetJulian(IntPtr hTable, Byte[] pucFldName, int lDate);

        [DllImport("ace64.dll")]
        public static extern int AdsSetServerType(int usServerType);

        [DllImport("ace64.dll")]
        public static extern int AdsUnlockRecord(IntPtr hTable, int ulRec);

        [DllImport("ace64.dll")]
        public static extern int AdsZapTable(IntPtr hTable);

        [DllImport("ace64.dll")]
        public static extern int AdsStmtEnableEncryption(IntPtr hStatement, Byte[] pucPassword);

        [DllImport("ace64.dll")]
        public static extern int AdsStmtSetTablePassword(IntPtr hStatement, Byte[] pucTableName, Byte[] pucPassword);

        [DllImport("ace64.dll")]
        public static extern int AdsClearSQLAbortFunc();

        /// <summary>
        /// The same lifetime rule as AdsRegisterCallbackFunction applies: the delegate behind
        /// lpfnCallBask must stay alive until AdsClearSQLAbortFunc is called.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsRegisterSQLAbortFunc(IntPtr lpfnCallBask);

        [DllImport("ace64.dll")]
        public static extern int AdsGetSQLStatement(IntPtr hStatement, byte[] pucSQL, ref int pulLength);

        /// <summary>
        /// The two BrideVio structs are passed out, so each is filled by the engine and copied
        /// back. The two int* size arguments should point at the Marshal.SizeOf value of the
        /// matching struct, giving the engine the layout size the caller expects.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern unsafe int AdsMgGetConfigInfo(IntPtr hMgmtConnect, out Database.BrideVio.STRUCT_PARAM_CONFIG pstConfigValues, int* pusConfigValuesStructSize, out Database.BrideVio.STRUCT_MGMT_CONFIG_MEMORY psConfigMemory, int* pusConfigMemoryStructSize);

        /// <summary>
        /// Unlike AdsMgGetConfigInfo, the struct here is passed by ref, so it is copied to native
        /// memory before the call and back afterwards. usStructSize should hold its marshalled size
        /// going in.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsMgGetInstallInfo(IntPtr hMgmtConnect, ref Database.BrideVio.STRUCT_MGMT_INSTALL_INFO pstInstallInfo, ref int usStructSize);

        /// <summary>
        /// The index handles are returned the same way as in AdsGetAllTables: the caller sizes
        /// ahIndex and puts its length behind pusArrayLen.
        /// </summary>
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsOpenIndex(IntPtr hTable, byte[] pucName, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] ahIndex, int* pusArrayLen);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetKeyLength(IntPtr hIndex, int* pulLength);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetErrorString(int ulErrCoden, byte[] pucBuf, int* pusBufLen);

        [DllImport("ace64.dll")]
        public static extern int AdsSetHandleLong(IntPtr hObj, int ulVal);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetAllIndexes(IntPtr hTable, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] ahIndex, int* pusArrayLen);

        /// <summary>
        /// Overload resolution picks between this ushort version and the int version further down
        /// by the argument's type. A literal such as 0, or any int variable, binds to the int
        /// version; only a ushort-typed argument reaches this one. Both call the same export.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsGetRecordCount(IntPtr hTable, ushort usFilterOption, out IntPtr pulCount);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetRecordLength(IntPtr hTable, int* pulLength);

        [DllImport("ace64.dll")]
        public static extern int AdsEnableEncryption(IntPtr hTable, string pucPassword);

        /// <summary>
        /// Results declared as out IntPtr, here and in AdsContinue, AdsAtEOF, AdsAtBOF,
        /// AdsGetFieldType and similar calls, arrive in a pointer-sized slot that callers read with
        /// ToInt32 or ToInt64.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsLocate(IntPtr hTable, string pucExpr, int bForward, out IntPtr pbFound);

        [DllImport("ace64.dll")]
        public static extern int AdsContinue(IntPtr hTable, out IntPtr pbFound);

        [DllImport("ace64.dll")]
        public static extern int AdsGotoTop(IntPtr hObj);

        [DllImport("ace64.dll")]
        public static extern int AdsGotoBottom(IntPtr hObj);

        [DllImport("ace64.dll")]
        public static extern int AdsAtEOF(IntPtr hTable, out IntPtr pbEof);

        [DllImport("ace64.dll")]
        public static extern int AdsAtBOF(IntPtr hTable, out IntPtr pbEof);

        [DllImport("ace64.dll")]
        public static extern int AdsGetFieldType(IntPtr hTable, byte[] pucFldName, out IntPtr pusType);

        [DllImport("ace64.dll")]
        public static extern int AdsGetFieldDecimals(IntPtr hTable, Byte[] pubcFldName, out IntPtr pusDecimals);

        /// <summary>
        /// The pointer parameters here and in AdsGetLong, AdsGetRelKeyPos and AdsGetEpoch need the
        /// address of a local taken inside an unsafe block. The project must therefore compile with
        /// unsafe code enabled.
        /// </summary>
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetDouble(IntPtr hTable, Byte[] pucFldName, double* pdValue);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetLong(IntPtr hTable, Byte[] pucFldName, int* pdValue);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetDateFormat(Byte[] pucFormat, int* pusLen);

        [DllImport("ace64.dll")]
        public static extern int AdsGetDate(IntPtr hTable, Byte[] pucFldName, Byte[] pucBuf, out IntPtr pusLen);

        [DllImport("ace64.dll")]
        public static extern int AdsGetLogical(IntPtr hTable, byte[] pucFldName, out IntPtr epbValue);

        [DllImport("ace64.dll")]
        public static extern int AdsSkip(IntPtr hObj, int lRecs);

        /// <summary>
        /// The buffer is passed the same way as in AdsGetBinary: the first element goes by out and
        /// its capacity is given through pulLen. usOption is the only extra argument.
        /// </summary>
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetString(IntPtr hTable, byte[] pucFldName, out byte pucBuf, int* pulLen, ushort usOption);

        /// <summary>
        /// The key is passed as raw bytes with its length in usKeyLen, so the key need not fill the
        /// whole array. The call takes an index handle, not a table handle.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsSeek(IntPtr hIndex, byte[] pucKey, int usKeyLen, int usDataType, int usSeekType, out IntPtr pbFound);

        [DllImport("ace64.dll")]
        public static extern int AdsCreateSQLStatement(IntPtr hConnect, out IntPtr phStatement);

        [DllImport("ace64.dll")]
        public static extern int AdsClearSQLParams(IntPtr hStatement);

        [DllImport("ace64.dll")]
        public static extern int AdsGetFieldLength(IntPtr hTable, byte[] pucFldName, out IntPtr pulLength);

        [DllImport("ace64.dll")]
        public static extern int AdsStmtSetTableRights(IntPtr hStatement, int usCheckRights);

        [DllImport("ace64.dll")]
        public static extern int AdsStmtSetTableCharType(IntPtr hStatement, int usCharType);

        [DllImport("ace64.dll")]
        public static extern int AdsStmtSetTableReadOnly(IntPtr hStatement, int usReadOnly);

        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetTableFilename(IntPtr hTable, int usOption, byte[] pucName, int* pusLen);

        /// <summary>
        /// phCursor is a pointer to an IntPtr, so the caller declares a local IntPtr and passes its
        /// address. The statement handle must come from AdsCreateSQLStatement.
        /// </summary>
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsExecuteSQL(IntPtr hStatement, IntPtr* phCursor);

        /// <summary>
        /// The SQL text is copied into a null-terminated ANSI buffer. The AdsStmtSet calls take the
        /// same statement handle, and AdsCloseSQLStatement releases it.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsPrepareSQL(IntPtr hStatement, String pucSQL);

        [DllImport("ace64.dll")]
        public static extern int AdsStmtSetTableLockType(IntPtr hStatement, int usLockType);

        [DllImport("ace64.dll")]
        public static extern int AdsGetDeleted(byte[] pbShowDeleted);
        [DllImport("ace64.dll")]
        public static extern int AdsGetNumFields(IntPtr hTable, out IntPtr pusCount);
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetFieldName(IntPtr hTable, int usFld, Byte[] pucName, int* pusBufLen);
        /// <summary>
        /// This overload reports the error code in a pointer-sized slot and takes the buffer length
        /// by pointer. The ref int overload above calls the same export.
        /// </summary>
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetLastError(out IntPtr pulErrCode, byte[] pucBuf, int* pusBufLen);
        /// <summary>
        /// Here the length goes through ref IntPtr, while the int* overload above passes a 32-bit
        /// slot. Callers choose between them by the type of the variable they pass.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsGetErrorString(int ulErrCode, byte[] pucBuf, ref IntPtr pusBufLen);
        [DllImport("ace64.dll")]
        public static extern int AdsCloseSQLStatement(IntPtr hStatement);
        [DllImport("ace64.dll")]
        public static extern int AdsStmtSetTableType(IntPtr hStatement, int usTableType);
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetEpoch(int* pusCentury);
        [DllImport("ace64.dll")]
        public static extern int AdsCloseTable(IntPtr hTable);
        [DllImport("ace64.dll")]
        public static extern int AdsIsIndexCompound(IntPtr hIndex, out IntPtr pbCompound);
        [DllImport("ace64.dll")]
        public static extern int AdsIsIndexUnique(IntPtr hIndex, out IntPtr pbUnique);
        [DllImport("ace64.dll")]
        public static extern int AdsIsIndexCustom(IntPtr hIndex, out IntPtr pbCustom);
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetIndexName(IntPtr hIndex, Byte[] pucName, int* pusLen);
        [DllImport("ace64.dll")]
        public static extern int AdsCloseIndex(IntPtr hIndex);
        [DllImport("ace64.dll")]
        public static extern int AdsGetRecordNum(IntPtr hTable, int usFilterOption, out IntPtr pulRec);
        /// <summary>
        /// The record buffer and *pulLen should match in size. AdsGetRecordLength provides a length
        /// through a matching int* parameter.
        /// </summary>
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetRecord(IntPtr hTable, Byte[] pucRec, int* pulLen);
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsSetRecord(IntPtr hObj, Byte[] pucRec, int ulLeng);
        [DllImport("ace64.dll")]
        public static extern int AdsGotoRecord(IntPtr hTable, int ulRec);
        [DllImport("ace64.dll")]
        public static extern int AdsGetIndexHandle(IntPtr hTable, byte[] pucIndexOrder, out IntPtr phIndex);
        [DllImport("ace64.dll")]
        public static extern int AdsClearAOF(IntPtr hTable);
        /// <summary>
        /// The filter expression goes as a terminated ANSI copy, unlike AdsSetFilter, which takes
        /// raw bytes that must carry their own terminator.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsSetAOF(IntPtr hTable, string pucFilter, int usResolve);
        [DllImport("ace64.dll")]
        public static extern int AdsIsIndexDescending(IntPtr hIndex, out IntPtr pbDescending);
        /// <summary>
        /// The scope value is raw bytes with an explicit length, as with AdsSeek. usScopeOption is
        /// a ushort while usDataType is an int.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsSetScope(IntPtr hIndex, ushort usScopeOption, byte[] pucScope, int usScopeLen, int usDataType);
        [DllImport("ace64.dll")]
        public static extern int AdsAppendRecord(IntPtr hTable);
        /// <summary>
        /// The engine reads ulLen bytes from pucBuff, so ulLen must not exceed pucBuff.Length. The
        /// array does not need a terminator for this argument.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsSetString(IntPtr htable, Byte[] pucFldName, Byte[] pucBuff, int ulLen);
        /// <summary>
        /// Unlike its neighbours, this call takes the field name as a string, which the marshaller
        /// turns into a terminated ANSI copy. The value is passed as an unsigned 32-bit integer.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsSetLong(IntPtr hTable, string pucFldName, uint dValue);
        [DllImport("ace64.dll")]
        public static extern int AdsSetDouble(IntPtr hTable, Byte[] pucFldName, double dValue);
        [DllImport("ace64.dll")]
        public static extern int AdsSetLogical(IntPtr hTable, Byte[] pucFldName, int bValue);
        [DllImport("ace64.dll")]
        public static extern int AdsSetDate(IntPtr hTable, Byte[] pucFldName, Byte[] pucValue, int uLen);
        /// <summary>
        /// The total length, offset and chunk length are separate arguments, so the data written
        /// can be a slice of ulLen bytes rather than the whole of pucBuf.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsSetBinary(IntPtr hTable, Byte[] pucFldName, int usBinaryType, int ulTotalLength, int ulOffset, Byte[] pucBuf, int ulLen);
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsIsTableEncrypted(IntPtr hTable, int* pbEncrypted);
        [DllImport("ace64.dll")]
        public static extern int AdsAddCustomKey(IntPtr hTable);
        [DllImport("ace64.dll")]
        public static extern int AdsClearFilter(IntPtr hTable);
        [DllImport("ace64.dll")]
        public static extern int AdsCopyTable(IntPtr hObj, int usFilterOption, Byte[] pucFile);
        [DllImport("ace64.dll")]
        public static extern int AdsCopyTableContents(IntPtr hObj, IntPtr hTableTo, int usFilterOption);
        /// <summary>
        /// The handle written to phAdminConn is the hAdminConn taken by AdsDDSetDatabaseProperty,
        /// AdsDDAddTable, AdsDDAddView and AdsDDCreateUser.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsDDCreate(byte[] pucDictionaryPath, int usEncrypt, byte[] pucDescription, out IntPtr phAdminConn);
        /// <summary>
        /// The object argument is passed as a pointer to its data. usPropertyLen gives
        /// the byte size the engine reads.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsDDSetDatabaseProperty(IntPtr hAdminConn, int pvPRopertyID, [MarshalAs(UnmanagedType.AsAny)] object pvProperty, int usPropertyLen);
        /// <summary>
        /// The AsAny rule above applies here too. The user name bytes must carry any terminator the
        /// engine needs, as with the other byte-array name arguments.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsDDSetUserProperty(IntPtr hDBConn, Byte[] pucUSerName, int usPropertyID, [MarshalAs(UnmanagedType.AsAny)] object pvProperty, int usPropertyLen);
        [DllImport("ace64.dll")]
        public static extern int AdsDDAddTable(IntPtr hAdminConn, Byte[] pucTableName, Byte[] pucTablePath, int usTableType, int usCharType, Byte[] pucIndexFiles, Byte[] pucComments);
        [DllImport("ace64.dll")]
        public static extern int AdsDDAddView(IntPtr hAdminConn, Byte[] pucName, Byte[] pucComments, Byte[] pucSQL);
        [DllImport("ace64.dll")]
        public static extern int AdsDDCreateUser(IntPtr hAdminConn, Byte[] pucGroupName, Byte[] pucUserName, Byte[] pucPassword, Byte[] pucDescription);
        [DllImport("ace64.dll")]
        public static extern int AdsDisconnect(IntPtr hConnect);
        [DllImport("ace64.dll")]
        public static extern int AdsGetVersion(Byte[] pulMajor, Byte[] pulMinor, Byte[] pucLetter, Byte[] pucDesc, Byte[] pusDescLen);
        [DllImport("ace64.dll")]
        public static extern int AdsUnlockTable(IntPtr hTable);
        [DllImport("ace64.dll")]
        public static extern int AdsFlushFileBuffers(IntPtr hTable);
        [DllImport("ace64.dll")]
        public static extern int AdsGetFieldNum(IntPtr hTable, Byte[] pucFldName, out IntPtr pusNum);
        /// <summary>
        /// Every text argument is a raw byte array, so each needs its own terminator if read as a C
        /// string. The new table's handle is written to phTable.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsCreateTable(IntPtr hConnect, Byte[] pucName, Byte[] pucAlias, int usTableType, int usCharType, int usLockType, int udCheckRights, int usMemoSize, Byte[] pucFields, out IntPtr phTable);
        /// <summary>
        /// The index handle written to phIndex can be converted to its order number with
        /// AdsGetIndexOrderByHandle, and back with AdsGetIndexHandleByOrder.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsCreateIndex(IntPtr hObj, Byte[] pucFileName, Byte[] pucTag, Byte[] pucKeyExpr, Byte[] pucConditions, Byte[] pucWhile, int ulOptions, out IntPtr phIndex);
        [DllImport("ace64.dll")]
        public static extern int AdsGetIndexOrderByHandle(IntPtr hIndex, out IntPtr pusIndexOrder);
        [DllImport("ace64.dll")]
        public static extern int AdsGetIndexHandleByOrder(IntPtr hTable, int usIndexOrder, out IntPtr phIndex);
        [DllImport("ace64.dll")]
        public static extern int AdsDeleteRecord(IntPtr hTable);
        [DllImport("ace64.dll")]
        public static extern int AdsGetRecordCount(IntPtr hObj, int usFilterOptions, out IntPtr pulCount);
        [DllImport("ace64.dll")]
        public static extern int AdsLockTable(IntPtr hTable);
        [DllImport("ace64.dll")]
        public static extern int AdsGetTableOpenOptions(IntPtr hTable, out int pulOptions);
        [DllImport("ace64.dll")]
        public static extern int AdsGetNumLocks(IntPtr hTable, out int pulNum);
        [DllImport("ace64.dll")]
        public static extern int AdsLockRecord(IntPtr hTable, int ulRec);
        /// <summary>
        /// AdsExtractKey, AdsGetScope and AdsGetIndexExpr share one pattern: a caller buffer plus
        /// an int* holding that buffer's length.
        /// </summary>
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsExtractKey(IntPtr hIndex, Byte[] pucKey, int* pusLen);
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetScope(IntPtr hIndex, int usScopeOption, Byte[] pucScope, int* pusBufLen);
        [DllImport("ace64.dll")]
        public unsafe static extern int AdsGetIndexExpr(IntPtr hIndex, Byte[] pucExpr, int* pusLen);
        /// <summary>
        /// This maps a table handle back to the connection handle it was opened on.
        /// </summary>
        [DllImport("ace64.dll")]
        public static extern int AdsGetTableConnection(IntPtr hTable, out IntPtr hConnexion);
    }
}
