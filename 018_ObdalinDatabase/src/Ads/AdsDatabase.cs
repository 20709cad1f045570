/*
 * Wraps a native table-and-index data engine behind IDatabase. Each method turns .NET arguments
 * into what the static AdsClass entry points take: ASCII byte arrays, caller-sized buffers, raw
 * pointers and pointer-sized out values. It then calls the entry point, copies the results back
 * into ref parameters, and returns the native status code unchanged. Handles travel as int on the
 * interface side and are widened to nint or narrowed from nint at the call boundary. Names,
 * expressions and filters are encoded as ASCII, while field contents in the binary and string
 * accessors go through code page 1252. A few methods (DropTable, TableCopy, TableExists and the
 * date helpers) work on files directly through System.IO instead of the native layer.
 */
namespace Obdalin.Database.Ads;

using System;
using System.Runtime.InteropServices;
using System.Text;
using Obdalin.Database.Interfaces;
using Obdalin.Database.Class;
using System.IO;
using Obdalin.Database.Class.SQL;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps no table, cursor or connection state of its own. Callers hold the handles returned by
/// open, create and execute calls and pass them back into the navigation, field and close methods.
/// Most buffer-returning methods follow one protocol: the caller sets the ref length to the buffer
/// capacity, the method allocates that many bytes, the native call reports the length actually
/// written, and the string is trimmed to that length.
/// </summary>
[ComVisible(false)]
public class AdsDatabase : IDatabase {
    #region Private variables
    private readonly AdsClass adsClass;

    #endregion

    #region Public variables
    public string socShortName { get; set; }

    public string pathName { get; set; }

    public string wbUser { get; set; }

    public string tempPath { get; set; }

    public IDatabase archivdatabase { get; set; }

    #endregion

    #region Public properties
    /// <summary>
    /// Utilise les dataSet en memoire
    /// </summary>
    public bool UseDataSetInMemory { get; set; }

    #endregion

    #region Constructor and destructor
    /// <summary>
    /// Code page 1252 encoding for field contents in GetBinary, GetString and SetBinary. Unlike
    /// ASCIIEncoding, which turns every character above 0x7F into '?', it keeps accented Western
    /// European letters in a single byte per character.
    /// </summary>
    public readonly Encoding dbfEncoding;
    public AdsDatabase() {
        // On .NET Core and later, code page 1252 is only available after this provider is
        // registered. Without this line, the GetEncoding(1252) call below and
        // Encoding.GetEncoding(1252) in SetString would throw NotSupportedException. Registration
        // applies to the whole process, and every new instance repeats it.
        System.Text.Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        adsClass = new AdsClass();
        dbfEncoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1252);
        UseDataSetInMemory = false;
    }

    #endregion

    #region Public methods
    public int AddCustomKey(int hIndex) {
        return AdsClass.AdsAddCustomKey(hIndex);
    }

    /// <summary>
    /// The table handle is wrapped in an IntPtr because this entry point takes a pointer-sized
    /// handle. On a 64-bit process the int value is sign-extended.
    /// </summary>
    public int AppendRecord(int hTable) {
        return AdsClass.AdsAppendRecord(new IntPtr(hTable));
    }

    /// <summary>
    /// The native layer writes the flag as an nint, which is narrowed to int so the interface can
    /// keep int ref parameters. AtEOF, Continue, GetLogical and the other nint out values below use
    /// the same pattern.
    /// </summary>
    public int AtBOF(int hTable, ref int bBOF) {
        nint bTest = 0;
        int result;

        result = AdsClass.AdsAtBOF(hTable, out bTest);
        bBOF = (int)bTest;
        return result;
    }

    public int AtEOF(int hTable, ref int bEOF) {
        nint bTest = 0;
        int result;

        result = AdsClass.AdsAtEOF(hTable, out bTest);
        bEOF = (int)bTest;
        return result;
    }

    /// <summary>
    /// Both the field name and the target file path are encoded as ASCII. Any non-ASCII character
    /// in the path reaches the native call as '?'.
    /// </summary>
    public int BinaryToFile(int hTable, string sFieldName, string sFileName) {
        return AdsClass.AdsBinaryToFile(hTable, (new ASCIIEncoding().GetBytes(sFieldName)), (new ASCIIEncoding().GetBytes(sFileName)));
    }

    public int CacheOpenCursors(int iNumOpen) {
        return AdsClass.AdsCacheOpenCursors(iNumOpen);
    }

    public int CacheRecords(int hTable, int iNumRecord) {
        return AdsClass.AdsCacheRecords(hTable, iNumRecord);
    }

    public int ClearAOF(int hTable) {
        return AdsClass.AdsClearAOF(hTable);
    }

    public int ClearCallbackFunction() {
        return AdsClass.AdsClearCallbackFunction();
    }

    public int ClearFilter(int hTable) {
        return AdsClass.AdsClearFilter(hTable);
    }

    public int ClearSQLAbortFunc() {
        return AdsClass.AdsClearSQLAbortFunc();
    }

    public int ClearSQLParams(int lStatement) {
        return AdsClass.AdsClearSQLParams(lStatement);
    }

    public int CloseAllTables() {
        return AdsClass.AdsCloseAllTables();
    }

    public int CloseIndex(int hIndex) {
        return AdsClass.AdsCloseIndex(hIndex);
    }

    public int CloseSQLStatement(int lStatement) {
        return AdsClass.AdsCloseSQLStatement(lStatement);
    }

    public int CloseTable(int hTable) {
        return AdsClass.AdsCloseTable(hTable);
    }

    /// <summary>
    /// The connection handle comes back as an nint and is narrowed into lConnect. Callers pass this
    /// int handle to OpenTable, CreateSQLStatement, GetServerTime and Disconnect.
    /// </summary>
    public int Connect26(string sServerName, int iServerType, ref int lConnect) {
        nint lConnectTest = 0;
        int result;
        result = AdsClass.AdsConnect26(sServerName, iServerType, out lConnectTest);
        lConnect = (int)lConnectTest;
        return result;
    }

    public int Connect60(string sServerName, int iServerType, string sUserName, string sPassword, int lOptions, ref int
    lConnect) {
        return 9999;
    }

    /// <summary>
    /// iFound receives the native found flag for the continued search, narrowed from nint to int.
    /// </summary>
    public int Continue(int hTable, ref int iFound) {
        nint bOut;
        int result;

        result = AdsClass.AdsContinue(hTable, out bOut);
        iFound = (int)bOut;
        return result;
    }

    public int CopyTable(int hTable, int iFilterOption, string pucFile) {
        return AdsClass.AdsCopyTable(hTable, iFilterOption, new ASCIIEncoding().GetBytes(pucFile));
    }

    public int CopyTableContents(int hTable, int hTableTo, int iFilterOption) {
        return AdsClass.AdsCopyTableContents(hTable, hTableTo, iFilterOption);
    }

    /// <summary>
    /// The five strings are each encoded separately as ASCII and passed as byte arrays. The new
    /// index handle is narrowed from nint into hIndex, for use with the index methods such as Seek,
    /// GetScope and CloseIndex.
    /// </summary>
    public int CreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile,
    int lOptions, ref int hIndex) {
        nint lHIndex = 0;
        int result;

        result = AdsClass.AdsCreateIndex(hTable, new ASCIIEncoding().GetBytes(sFileName), new ASCIIEncoding().GetBytes
        (sTag), new ASCIIEncoding().GetBytes(sExpr), new ASCIIEncoding().GetBytes(sCondition), new ASCIIEncoding().
        GetBytes(sWhile), lOptions, out lHIndex);
        hIndex = (int)lHIndex;

        return result;
    }

    /// <summary>
    /// The statement handle written into lStatement is what PrepareSQL, ExecuteSQL, the Stmt*
    /// setters and CloseSQLStatement take. Create it first, prepare or execute through it, and
    /// close it when done.
    /// </summary>
    public int CreateSQLStatement(int hConnect, ref int lStatement) {
        nint lStatementTest = lStatement;
        int result;

        result = AdsClass.AdsCreateSQLStatement(hConnect, out lStatementTest);
        lStatement = (int)lStatementTest;
        return result;
    }

    /// <summary>
    /// The field list sFields is passed as one ASCII byte array. The handle of the created table
    /// comes back through an nint and is narrowed into hTable.
    /// </summary>
    public int CreateTable(int hConnection, string sName, string sAlias, int iTableType, int iCharType, int iLockType,
    int iCheckRight, int iMemoSize, string sFields, ref int hTable) {
        nint hTableOut = 0;
        int result;

        result = AdsClass.AdsCreateTable(hConnection, new ASCIIEncoding().GetBytes(sName), new ASCIIEncoding().
        GetBytes(sAlias), iTableType, iCharType, iLockType, iCheckRight, iMemoSize, new ASCIIEncoding().GetBytes(sFields),
        out hTableOut);
        hTable = (int)hTableOut;

        return result;
    }

    /// <summary>
    /// Every string argument, including the index file list and the comment, is encoded as ASCII
    /// before the call.
    /// </summary>
    public int DDAddTable(int hDictionary, string sTableName, string sTablePath, int iTableType, int iCharType,
    string sIndexFiles, string sComment) {
        return AdsClass.AdsDDAddTable(hDictionary, new ASCIIEncoding().GetBytes(sTableName), new
        ASCIIEncoding().GetBytes(sTablePath), iTableType, iCharType, new ASCIIEncoding().GetBytes(sIndexFiles),
        new ASCIIEncoding().GetBytes(sComment));
    }

    public int DDAddView(int hDictionary, string sName, string sComments, string sSQL) {
        return AdsClass.AdsDDAddView(hDictionary, new ASCIIEncoding().GetBytes(sName), new ASCIIEncoding().
        GetBytes(sComments), new ASCIIEncoding().GetBytes(sSQL));
    }

    /// <summary>
    /// The handle of the new dictionary is written into lDictionary. DDAddTable, DDAddView,
    /// DDCreateUser and the DD property setters take that handle.
    /// </summary>
    public int DDCreate(string sDictionaryPath, int iEncrypt, string sDescription, ref int lDictionary) {
        nint hDDOut = lDictionary;
        int result;

        result = AdsClass.AdsDDCreate(new ASCIIEncoding().GetBytes(sDictionaryPath), iEncrypt, new ASCIIEncoding().
        GetBytes(sDescription), out hDDOut);
        lDictionary = (int)hDDOut;

        return result;
    }

    public int DDCreateUser(int hDictionary, string sGroupName, string sUserName, string sPassword, string
    sDescription) {
        return AdsClass.AdsDDCreateUser(hDictionary, new ASCIIEncoding().GetBytes(sGroupName), new
        ASCIIEncoding().GetBytes(sUserName), new ASCIIEncoding().GetBytes(sPassword), new ASCIIEncoding().GetBytes(sDescription));
    }

    /// <summary>
    /// The property value is passed as an object, so its marshalling is whatever the AdsClass
    /// declaration defines. lPropertyLen tells the native side how many bytes to read from it.
    /// </summary>
    public int DDSetDatabaseProperty(int hDictionary, int iPropertyID, object oProperty, int lPropertyLen) {
        return AdsClass.AdsDDSetDatabaseProperty(hDictionary, iPropertyID, oProperty, lPropertyLen);
    }

    /// <summary>
    /// Only the user name is converted to ASCII bytes. The property value is passed through as an
    /// object with its byte length, as in DDSetDatabaseProperty.
    /// </summary>
    public int DDSetUserProperty(int hDictionary, string sUsername, int iPropertyID, object oProperty, int
    lPropertyLen) {
        return AdsClass.AdsDDSetUserProperty(hDictionary, new ASCIIEncoding().GetBytes(sUsername), iPropertyID,
        oProperty, lPropertyLen);
    }

    public int DecryptTable(int hTable) {
        return AdsClass.AdsDecryptTable(hTable);
    }

    public int DeleteRecord(int hTable) {
        return AdsClass.AdsDeleteRecord(hTable);
    }

    public int Disconnect(int hConnect) {
        return AdsClass.AdsDisconnect(hConnect);
    }

    /// <summary>
    /// The password is passed as a string rather than as ASCII bytes, so its conversion depends on
    /// the AdsClass declaration. StmtEnableEncryption, by contrast, encodes its password as ASCII
    /// first.
    /// </summary>
    public int EnableEncryption(int hTable, string sPassword) {
        return AdsClass.AdsEnableEncryption(hTable, sPassword);
    }

    public int EncryptTable(int hTable) {
        return AdsClass.AdsEncryptTable(hTable);
    }

    /// <summary>
    /// The caller's hCursor seeds a local nint whose address the native call receives. The cursor
    /// handle it writes there is narrowed back into hCursor, and GetSQLStatementHandle maps such a
    /// cursor back to its statement.
    /// </summary>
    public int ExecuteSQL(int lStatement, ref int hCursor) {
        nint hCursorIn = hCursor;
        int result;

        unsafe {
            result = AdsClass.AdsExecuteSQL(lStatement, &hCursorIn);
        }

        hCursor = (int)hCursorIn;

        return result;
    }

    /// <summary>
    /// sKey is first copied into the buffer, truncated to iLength characters, so the native call
    /// starts from the caller's text. iLength sets the buffer capacity on the way in and receives
    /// the key length on the way out.
    /// </summary>
    public int ExtractKey(int hIndex, ref string sKey, ref int iLength) {
        byte[] sByte = new byte[iLength];
        new ASCIIEncoding().GetBytes(sKey, 0, Math.Min(sKey.Length, iLength), sByte, 0);
        int iLengthTest = iLength;

        int result;

        unsafe {
            result = AdsClass.AdsExtractKey(hIndex, sByte, &iLengthTest);
        }

        // The decoded buffer holds exactly iLength characters. If the native call reports a longer
        // length than that, Substring throws ArgumentOutOfRangeException. The same applies to
        // every other method that trims with the returned length.
        sKey = new ASCIIEncoding().GetString(sByte).Substring(0, iLengthTest);
        iLength = iLengthTest;

        return result;
    }

    /// <summary>
    /// Looks up an existing connection by server name, encoded as ASCII, and narrows the returned
    /// handle into hConnect.
    /// </summary>
    public int FindConnection25(string sServerName, ref int hConnect) {
        nint lout = hConnect;

        int result;
        result = AdsClass.AdsFindConnection25(new ASCIIEncoding().GetBytes(sServerName), out lout);
        hConnect = (int)lout;

        return result;
    }

    public int FlushFileBuffers(int hTable) {
        return AdsClass.AdsFlushFileBuffers(hTable);
    }

    /// <summary>
    /// iArrayLeng is the capacity on input and the native count on output. ahIndex must already
    /// hold at least iArrayLeng elements.
    /// </summary>
    public int GetAllIndexes(int hTable, ref int iArrayLeng, ref int[] ahIndex) {
        int aIndexLen = iArrayLeng;
        nint[] aIndex = new nint[aIndexLen];

        int result;

        try {
            unsafe {
                result = AdsClass.AdsGetAllIndexes(hTable, aIndex, &aIndexLen);
            }

            // Every slot of the temporary array is copied, not just the count the native call
            // reports. Slots the native call did not fill stay at the 0 they were allocated with.
            for (int i = 0; i < aIndex.Count(); i++) {
                ahIndex[i] = (int)aIndex[i];
            }

            iArrayLeng = aIndexLen;

        } catch (Exception exception) {

            // Any exception, such as IndexOutOfRangeException when ahIndex is shorter than
            // iArrayLeng, is turned into its HResult and returned as the status code.
            result = exception.HResult;
        }

        return result;
    }

    /// <summary>
    /// Lists every open table, keeping only those on the connection hConnection. All iArrayLen
    /// slots of ahTable are zeroed first, so unused entries read 0. Example: capacity 10, three
    /// open tables of which two use hConnection: ahTable becomes [h1, h2, 0, …] and iArrayLen
    /// becomes 2.
    /// </summary>
    public int GetAllTable(ref int iArrayLen, ref int[] ahTable, int hConnection = 0) {
        int result = 0;
        nint[] aTable = new nint[iArrayLen];
        int iLenTest = iArrayLen;
        int iTableOut = 0;

        for (int i = 0; i < iArrayLen; i++) {
            ahTable[i] = 0;
        }

        try {
            unsafe {
                result = AdsClass.AdsGetAllTables(aTable, &iLenTest);
            }

            for (int i = 0; i < iLenTest; i++) {
                AdsClass.AdsGetTableConnection(aTable[i], out nint hConnectionTest);

                // With hConnection at its default of 0, no table passes this test, so ahTable
                // stays all zeros and iArrayLen becomes 0.
                if (hConnection != 0 && hConnection == (int)hConnectionTest) {
                    ahTable[iTableOut] = (int)aTable[i];
                    iTableOut++;
                }
            }

            iArrayLen = iTableOut;
            return result;
        } catch (Exception) {
            // On an exception the status from AdsGetAllTables is returned, and iArrayLen keeps its
            // input value.
            return result;
        }
    }

    /// <summary>
    /// sLen is the buffer capacity. Because it is passed by value, the caller learns the byte count
    /// only from the length of the returned string.
    /// </summary>
    public int GetBinary(int hTable, string sFieldName, int lOffset, ref string sBuffer, int sLen) {
        byte[] sBuff = new byte[sLen];
        int sLenTest = sLen;

        int result;

        unsafe {
            // Passing out sBuff[0] hands the native side a reference to the first element, so it
            // fills the managed array in place.
            result = AdsClass.AdsGetBinary(hTable, new ASCIIEncoding().GetBytes(sFieldName), lOffset, out
            sBuff[0], &sLenTest);
        }

        sLen = sLenTest;
        // The bytes are decoded with code page 1252, one byte per character, and cut to the length
        // the native call reported. Example: capacity 100 with 40 bytes written gives a
        // 40-character string.
        sBuffer = dbfEncoding.GetString(sBuff).Substring(0, sLen);

        return result;
    }

    public int GetBinaryLength(int hTable, string sFieldName, ref int lLength) {
        return AdsClass.AdsGetBinaryLength(hTable, new ASCIIEncoding().GetBytes(sFieldName), ref lLength);
    }

    /// <summary>
    /// The connection type goes straight into the caller's ref int. The handle is passed through as
    /// given.
    /// </summary>
    public int GetConnectionType(int hCursor, int pusConnectType) {
        return AdsClass.AdsGetConnectionType(hCursor, out pusConnectType);
    }

    public int GetConnectionType(int hConnect, ref int pusConnectType) {
        return AdsClass.AdsGetConnectionType(hConnect, out pusConnectType);
    }

    /// <summary>
    /// iLen sizes the buffer and then receives the native length. The whole buffer is decoded
    /// without trimming, so unused bytes appear as '\0' characters at the end of sBuffer.
    /// </summary>
    public int GetDate(int hTable, string sFieldName, ref string sBuffer, ref int iLen) {
        byte[] sBuff = new byte[iLen];
        nint sLh = new IntPtr(iLen);

        int result;

        result = AdsClass.AdsGetDate(hTable, new ASCIIEncoding().GetBytes(sFieldName), sBuff, out sLh);
        sBuffer = new ASCIIEncoding().GetString(sBuff);
        iLen = (int)sLh;

        return result;
    }

    /// <summary>
    /// llength is the capacity in and the written length out. sDateFormat is the whole buffer, not
    /// trimmed to llength.
    /// </summary>
    public int GetDateFormat(ref string sDateFormat, ref int llength) {
        int dataFormatLen = llength;
        byte[] bdataFormat = new byte[llength];

        int result;

        unsafe {
            result = AdsClass.AdsGetDateFormat(bdataFormat, &dataFormatLen);
        }

        llength = dataFormatLen;
        sDateFormat = new ASCIIEncoding().GetString(bdataFormat);

        return result;
    }

    /// <summary>
    /// The native setting is a single byte, widened to int. SetDateFormat, SetEpoch and ShowDeleted
    /// set this group of session-wide options.
    /// </summary>
    public int GetDeleted(ref int iUseDeleted) {
        byte[] ucDelTest = new byte[1];
        int result = AdsClass.AdsGetDeleted(ucDelTest);
        iUseDeleted = ucDelTest[0];
        return result;
    }

    /// <summary>
    /// The native call writes the double through a pointer to a local, which is then copied into
    /// dValue.
    /// </summary>
    public int GetDouble(int hTable, string sFieldName, ref double dValue) {
        double dOut = 0;
        int result;

        unsafe {
            result = AdsClass.AdsGetDouble(hTable, new ASCIIEncoding().GetBytes(sFieldName), &dOut);
        }

        dValue = dOut;
        return result;
    }

    /// <summary>
    /// The native value is a 32-bit int written through a pointer, then widened into the long
    /// dValue, so only the int range can come back.
    /// </summary>
    public int GetLong(int hTable, string sFieldName, ref long dValue) {
        int dValueOut = 0;

        int result;

        unsafe {
            result = AdsClass.AdsGetLong(hTable, new ASCIIEncoding().GetBytes(sFieldName), &dValueOut);
        }

        dValue = dValueOut;
        return result;
    }

    /// <summary>
    /// The caller's sEpoch seeds the local whose address is passed, and the value the native call
    /// writes is copied back. SetEpoch is the setter for this value.
    /// </summary>
    public int GetEpoch(ref int sEpoch) {
        int iEpochOut;

        int result;

        iEpochOut = sEpoch;

        unsafe {
            result = AdsClass.AdsGetEpoch(&iEpochOut);
        }

        sEpoch = iEpochOut;
        return result;
    }

    /// <summary>
    /// Any text already in sBuffer is copied into the buffer first, truncated to iBufferLen
    /// characters. The message is then cut to the length the native call reports.
    /// </summary>
    public int GetErrorString(int lErrCode, ref string sBuffer, ref int iBufferLen) {
        byte[] sBuff = new byte[iBufferLen];
        new ASCIIEncoding().GetBytes(sBuffer, 0, Math.Min(sBuffer.Length, iBufferLen), sBuff, 0);
        int iBufferLenTest = iBufferLen;

        int result;

        unsafe {
            result = AdsClass.AdsGetErrorString(lErrCode, sBuff, &iBufferLenTest);
        }

        sBuffer = new ASCIIEncoding().GetString(sBuff).Substring(0, iBufferLenTest);

        iBufferLen = iBufferLenTest;

        return result;
    }

    /// <summary>
    /// The decimal count arrives as an nint and is narrowed into iDecimals. GetFieldLength and
    /// GetFieldType use the same conversion.
    /// </summary>
    public int GetFieldDecimals(int hTable, string sFieldName, ref int iDecimals) {
        nint iDecimalTest = 0;

        int result;

        result = AdsClass.AdsGetFieldDecimals(hTable, new ASCIIEncoding().GetBytes(sFieldName), out iDecimalTest);
        iDecimals = (int)iDecimalTest;

        return result;
    }

    public int GetFieldLength(int hTable, string sFieldName, ref int lFieldLength) {
        nint iLenOut = 0;

        int result = AdsClass.AdsGetFieldLength(hTable, new ASCIIEncoding().GetBytes(sFieldName), out iLenOut);

        lFieldLength = (int)iLenOut;

        return result;
    }

    /// <summary>
    /// Always uses a fixed 50-byte buffer, whatever the caller passes in iBufferLen. The reported
    /// length is written back into iBufferLen, and the name is trimmed to it.
    /// </summary>
    public int GetFieldName(int hTable, int iFieldNum, ref string sFieldName, ref int iBufferLen) {
        byte[] sBytes = new byte[50];
        int iLenTest = 50;

        int result;

        unsafe {
            result = AdsClass.AdsGetFieldName(hTable, iFieldNum, sBytes, &iLenTest);
        }

        sFieldName = new ASCIIEncoding().GetString(sBytes).Substring(0, iLenTest);
        iBufferLen = iLenTest;

        return result;
    }

    /// <summary>
    /// Resolves a field name, encoded as ASCII, to its field number. GetFieldName performs the
    /// reverse lookup.
    /// </summary>
    public int GetFieldNum(int hTable, string sFieldName, ref int iNum) {
        nint iNumTest = iNum;
        int result;

        result = AdsClass.AdsGetFieldNum(hTable, new ASCIIEncoding().GetBytes(sFieldName), out iNumTest);
        iNum = (int)iNumTest;

        return result;
    }

    /// <summary>
    /// The offset is written through a pointer to a local seeded with the caller's lOffset, then
    /// copied back.
    /// </summary>
    public int GetFieldOffset(int hTable, string sFieldName, ref int lOffset) {
        int lOffsetTest = lOffset;

        int result;

        unsafe {
            result = AdsClass.AdsGetFieldOffset(hTable, new ASCIIEncoding().GetBytes(sFieldName), &lOffsetTest);
        }

        lOffset = lOffsetTest;

        return result;
    }

    public int GetFieldType(int hTable, string FledName, ref int iType) {
        nint iTest = 0;

        int result;

        result = AdsClass.AdsGetFieldType(hTable, new ASCIIEncoding().GetBytes(FledName), out iTest);
        iType = (int)iTest;

        return result;
    }

    /// <summary>
    /// iLen is the capacity in and the filter length out. The filter text is trimmed to that
    /// length. SetFilter writes what this reads.
    /// </summary>
    public int GetFilter(int hTable, ref string sFilter, ref int iLen) {
        byte[] cFilter = new byte[iLen];
        int iLenTest = iLen;

        int result;

        unsafe {
            result = AdsClass.AdsGetFilter(hTable, cFilter, &iLenTest);
        }

        iLen = iLenTest;
        sFilter = new ASCIIEncoding().GetString(cFilter).Substring(0, iLen);

        return result;
    }

    /// <summary>
    /// Reads the int value stored on a handle by SetHandleLong, narrowed from nint.
    /// </summary>
    public int GetHandleLong(int hObject, ref int lVal) {
        nint lValTest = 0;

        int result;

        result = AdsClass.AdsGetHandleLong(hObject, out lValTest);
        lVal = (int)lValTest;

        return result;
    }

    /// <summary>
    /// The handle type is written through a pointer to a local seeded with the caller's iType.
    /// </summary>
    public int GetHandleType(int hObject, ref int iType) {
        int iTip = iType;

        int result;

        unsafe {
            result = AdsClass.AdsGetHandleType(hObject, &iTip);
        }

        iType = iTip;

        return result;
    }

    /// <summary>
    /// sExpr is copied into the buffer first, truncated to iLen characters. The condition is then
    /// trimmed to the returned length.
    /// </summary>
    public int GetIndexCondition(int hIndex, ref string sExpr, ref int iLen) {
        byte[] cIndexOut = new byte[iLen];
        new ASCIIEncoding().GetBytes(sExpr, 0, Math.Min(sExpr.Length, iLen), cIndexOut, 0);

        int iLenTest = iLen;

        int result;

        unsafe {
            result = AdsClass.AdsGetIndexCondition(hIndex, cIndexOut, &iLenTest);
        }

        iLen = iLenTest;
        sExpr = new ASCIIEncoding().GetString(cIndexOut).Substring(0, iLen);

        return result;
    }

    /// <summary>
    /// Like GetIndexCondition, except the result is the whole buffer decoded, not trimmed to
    /// pusLen.
    /// </summary>
    public int GetIndexExpr(int hIndex, ref string pucExpr, ref int pusLen) {
        byte[] sOut = new byte[pusLen];
        new ASCIIEncoding().GetBytes(pucExpr, 0, Math.Min(pucExpr.Length, pusLen), sOut, 0);

        int pusLenTest = pusLen;

        int result;

        unsafe {
            result = AdsClass.AdsGetIndexExpr(hIndex, sOut, &pusLenTest);
        }

        pucExpr = new ASCIIEncoding().GetString(sOut);
        pusLen = pusLenTest;

        return result;
    }

    /// <summary>
    /// Finds an index by its order name, encoded as ASCII. The table handle goes in as an IntPtr,
    /// and the index handle comes back as an nint narrowed into hIndex.
    /// </summary>
    public int GetIndexHandle(int hTable, string sIndexOrder, ref int hIndex) {
        nint lhIndex = 0;
        byte[] indexOrderByte = new byte[0];
        nint hTableByte = new IntPtr(hTable);
        indexOrderByte = new ASCIIEncoding().GetBytes(sIndexOrder);

        int result;

        result = AdsClass.AdsGetIndexHandle(hTableByte, indexOrderByte, out lhIndex);
        hIndex = (int)lhIndex;

        return result;
    }

    /// <summary>
    /// Maps an index order position to its handle. GetIndexOrderByHandle below does the reverse.
    /// </summary>
    public int GetIndexHandleByOrder(int hTable, int iIndexOrder, ref int hIndex) {
        nint lhIndex = hIndex;

        int result;

        result = AdsClass.AdsGetIndexHandleByOrder(hTable, iIndexOrder, out lhIndex);
        hIndex = (int)lhIndex;

        return result;
    }

    /// <summary>
    /// iLen is the capacity in and the name length out. The name is trimmed to that length.
    /// </summary>
    public int GetIndexName(int hIndex, ref string sName, ref int iLen) {
        byte[] sNameByte = new byte[iLen];

        int iLenTest = iLen;

        int result;

        unsafe {
            result = AdsClass.AdsGetIndexName(hIndex, sNameByte, &iLenTest);
        }

        sName = new ASCIIEncoding().GetString(sNameByte).Substring(0, iLenTest);
        iLen = iLenTest;

        return result;
    }

    public int GetIndexOrderByHandle(int hIndex, ref int iIndexOrder) {
        nint lIndexOrderOut = iIndexOrder;

        int result;

        result = AdsClass.AdsGetIndexOrderByHandle(hIndex, out lIndexOrderOut);
        iIndexOrder = (int)lIndexOrderOut;

        return result;
    }

    /// <summary>
    /// Reads the field as a double and casts it to int. The cast truncates toward zero, so 3.9
    /// gives 3 and -3.9 gives -3. GetShort uses the same route.
    /// </summary>
    public int Getint(int hTable, string sFieldName, ref int lValue) {
        double lValueTest = 0;

        int result;

        unsafe {
            result = AdsClass.AdsGetDouble(hTable, new ASCIIEncoding().GetBytes(sFieldName), &lValueTest);
        }

        lValue = (int)lValueTest;

        return result;
    }

    /// <summary>
    /// The key length is written through a pointer to a local seeded with the caller's iLength.
    /// </summary>
    public int GetKeyLength(int hIndex, ref int iLength) {
        int iLenTest = iLength;

        int result;

        unsafe {
            result = AdsClass.AdsGetKeyLength(hIndex, &iLenTest);
        }

        iLength = iLenTest;

        return result;
    }

    /// <summary>
    /// The key number goes straight into the caller's lKey. iFilterOption is passed through to the
    /// native call unchanged.
    /// </summary>
    public int GetKeyNum(int hIndex, int iFilterOption, ref int lKey) {
        return AdsClass.AdsGetKeyNum(hIndex, iFilterOption, out lKey);
    }

    /// <summary>
    /// lErrCode receives the code directly. The message buffer is sized by iBufferLen and trimmed
    /// to the length the native call reports.
    /// </summary>
    public int GetLastError(ref int lErrCode, ref string sBuffer, ref int iBufferLen) {
        byte[] sBufferByte = new byte[iBufferLen];

        int iLenTest = iBufferLen;

        int result;

        result = AdsClass.AdsGetLastError(ref lErrCode, sBufferByte, ref iLenTest);

        sBuffer = new ASCIIEncoding().GetString(sBufferByte).Substring(0, iLenTest);
        iBufferLen = iLenTest;

        return result;
    }

    public int GetLogical(int hTable, string sFieldName, ref int bValue) {
        nint bValueTest = 0;

        int result;

        result = AdsClass.AdsGetLogical(hTable, new ASCIIEncoding().GetBytes(sFieldName), out bValueTest);
        bValue = (int)bValueTest;

        return result;
    }

    /// <summary>
    /// The memo data type and, below, the memo length are written straight into the caller's ref
    /// ints. Only the field name is converted, to ASCII.
    /// </summary>
    public int GetMemoDataType(int hTable, string sFieldName, ref int iType) {
        return AdsClass.AdsGetMemoDataType(hTable, new ASCIIEncoding().GetBytes(sFieldName), ref iType);
    }

    public int GetMemoLength(int hTable, string sFieldName, ref int lLength) {
        return AdsClass.AdsGetMemoLength(hTable, new ASCIIEncoding().GetBytes(sFieldName), ref lLength);
    }

    /// <summary>
    /// The field count arrives as an nint and is narrowed into iCount.
    /// </summary>
    public int GetNumFields(int hTable, ref int iCount) {
        nint iCountOut = 0;

        int result;

        result = AdsClass.AdsGetNumFields(hTable, out iCountOut);
        iCount = (int)iCountOut;

        return result;
    }

    public int GetNumLocks(int hTable, ref int lNum) {
        return AdsClass.AdsGetNumLocks(hTable, out lNum);
    }

    public int GetNumOpenTables(ref int iNum) {
        return AdsClass.AdsGetNumOpenTables(out iNum);
    }

    /// <summary>
    /// The record is decoded as ASCII, so bytes above 0x7F come back as '?'. It is not trimmed to
    /// sLength, although sLength receives the native length.
    /// </summary>
    public int GetRecord(int hTable, ref string sRec, ref int sLength) {
        byte[] sRecByte = new byte[sLength];

        int iLenTest = sLength;

        int result;

        unsafe {
            result = AdsClass.AdsGetRecord(hTable, sRecByte, &iLenTest);
        }

        sRec = new ASCIIEncoding().GetString(sRecByte);
        sLength = iLenTest;

        return result;
    }

    /// <summary>
    /// iFilterOption is passed through, and the count is narrowed from nint into lCount.
    /// GetRecordNum below converts its result the same way.
    /// </summary>
    public int GetRecordCount(int hTable, int iFilterOption, ref int lCount) {
        nint lCountOut = 0;

        int result;

        result = AdsClass.AdsGetRecordCount(hTable, iFilterOption, out lCountOut);
        lCount = (int)lCountOut;

        return result;
    }

    public int GetRecordLength(int hTable, ref int lLength) {
        int iLenTest = lLength;

        int result;

        unsafe {
            result = AdsClass.AdsGetRecordLength(hTable, &iLenTest);
        }

        lLength = iLenTest;

        return result;
    }

    public int GetRecordNum(int hTable, int iFilterOption, ref int lRec) {
        nint lRecTest = 0;

        int result;

        result = AdsClass.AdsGetRecordNum(hTable, iFilterOption, out lRecTest);
        lRec = (int)lRecTest;

        return result;
    }

    /// <summary>
    /// The position is written through a pointer to a local seeded with lPos.
    /// </summary>
    public int GetRelKeyPos(int hIndex, ref double lPos) {
        int result = 0;
        double lPosTest = lPos;

        unsafe {
            result = AdsClass.AdsGetRelKeyPos(hIndex, &lPosTest);
        }

        lPos = lPosTest;

        // A position above 1 replaces the native status with 999, while lPos still receives the
        // raw value. A position of exactly 1 keeps the native status.
        if (lPos > 1) {
            result = 999;
        }

        return result;
    }

    /// <summary>
    /// iScopeOption selects which scope to read. The scope text is trimmed to the returned length.
    /// SetScope is the matching setter.
    /// </summary>
    public int GetScope(int hIndex, int iScopeOption, ref string sScope, ref int iBufferLen) {
        byte[] sScopeByte = new byte[iBufferLen];

        int iLenTest = iBufferLen;

        int result;

        unsafe {
            result = AdsClass.AdsGetScope(hIndex, iScopeOption, sScopeByte, &iLenTest);
        }

        sScope = new ASCIIEncoding().GetString(sScopeByte).Substring(0, iLenTest);
        iBufferLen = iLenTest;

        return result;
    }

    /// <summary>
    /// Each of the two buffers is sized by its own ref length and trimmed to the length the native
    /// call writes back into it. lTime is written directly.
    /// </summary>
    public int GetServerTime(int hConnect, ref string sDateBuf, ref int iDateBufLen, ref int lTime, ref string sTimeBuf,
    ref int iTimeBufLen) {
        byte[] sDateBufByte = new byte[iDateBufLen];
        byte[] sTimeBufByte = new byte[iTimeBufLen];

        int result = AdsClass.AdsGetServerTime(hConnect, sDateBufByte, ref iDateBufLen, ref lTime,
        sTimeBufByte, ref iTimeBufLen);

        sDateBuf = new ASCIIEncoding().GetString(sDateBufByte).Substring(0, iDateBufLen);
        sTimeBuf = new ASCIIEncoding().GetString(sTimeBufByte).Substring(0, iTimeBufLen);

        return result;
    }

    /// <summary>
    /// Reads through AdsGetDouble and truncates to int, exactly like Getint.
    /// </summary>
    public int GetShort(int hTable, string sFieldName, ref int iValue) {
        double iValueTest = 0;

        int result;

        unsafe {
            result = AdsClass.AdsGetDouble(hTable, new ASCIIEncoding().GetBytes(sFieldName), &iValueTest);
        }

        iValue = (int)iValueTest;

        return result;
    }

    /// <summary>
    /// iLen is passed by ref, so it serves as both capacity and returned length. The SQL text is
    /// trimmed to it.
    /// </summary>
    public int GetSQLStatement(int lStatement, ref string sSQL, ref int iLen) {
        byte[] sSQLByte = new byte[iLen];

        int result = AdsClass.AdsGetSQLStatement(lStatement, sSQLByte, ref iLen);

        sSQL = new ASCIIEncoding().GetString(sSQLByte).Substring(0, iLen);

        return result;
    }

    /// <summary>
    /// The statement handle goes straight into the caller's lStatement.
    /// </summary>
    public int GetSQLStatementHandle(int hCursor, ref int lStatement) {
        return AdsClass.AdsGetSQLStatementHandle(hCursor, out lStatement);
    }

    /// <summary>
    /// lLen is the capacity in and the native length out. The value is decoded with code page 1252
    /// but not trimmed, so a short value is followed by '\0' characters up to the capacity. iOption
    /// is narrowed to ushort.
    /// </summary>
    public int GetString(int hTable, string sFieldName, ref string sBuffer, ref int lLen, int iOption) {
        byte[] sBufferByte = new byte[lLen];

        int iLenTest = lLen;

        int result;

        unsafe {
            result = AdsClass.AdsGetString(hTable, new ASCIIEncoding().GetBytes(sFieldName), out sBufferByte[0],
            &iLenTest, (ushort)iOption);
        }

        sBuffer = dbfEncoding.GetString(sBufferByte);

        lLen = iLenTest;

        return result;
    }

    /// <summary>
    /// sAlias is copied into the buffer first, truncated to iLen characters. The alias is then
    /// trimmed to the length the native call returns.
    /// </summary>
    public int GetTableAlias(int hTable, ref string sAlias, ref int iLen) {
        byte[] sAliasByte = new byte[iLen];
        new ASCIIEncoding().GetBytes(sAlias, 0, Math.Min(sAlias.Length, iLen), sAliasByte, 0);

        int iLenTest = iLen;

        int result;

        result = AdsClass.AdsGetTableAlias(hTable, sAliasByte, out iLenTest);

        sAlias = new ASCIIEncoding().GetString(sAliasByte).Substring(0, iLenTest);
        iLen = iLenTest;

        return result;
    }

    /// <summary>
    /// iOptions chooses what form of file name to return. iLen is the capacity in and the name
    /// length out.
    /// </summary>
    public int GetTableFileName(int hTable, int iOptions, ref string sName, ref int iLen) {
        int iLenTest = iLen;

        int result;

        byte[] bName = new byte[iLen];

        unsafe {
            result = AdsClass.AdsGetTableFilename(hTable, iOptions, bName, &iLenTest);
        }

        sName = new ASCIIEncoding().GetString(bName).Substring(0, iLenTest);
        iLen = iLenTest;

        return result;
    }

    /// <summary>
    /// Looks a table handle up by name, encoded as ASCII, and narrows the result into hTable.
    /// </summary>
    public int GetTableHandle(string sName, ref int hTable) {
        nint hTableTest = hTable;

        int result;

        result = AdsClass.AdsGetTableHandle(new ASCIIEncoding().GetBytes(sName), out hTableTest);
        hTable = (int)hTableTest;

        return result;
    }

    /// <summary>
    /// The open options go straight into the caller's lOptions.
    /// </summary>
    public int GetTableOpenOptions(int hTable, ref int lOptions) {
        return AdsClass.AdsGetTableOpenOptions(hTable, out lOptions);
    }

    /// <summary>
    /// Major, minor, letter and description length are each a single byte, so each tops out at 255.
    /// The letter is decoded as one ASCII character.
    /// </summary>
    public int GetVersion(ref int lMajor, ref int lMinor, ref string sLetter, ref string sDesc, ref int iDescLen) {
        byte[] lMajorByte = new byte[1];
        byte[] lMinorByte = new byte[1];
        byte[] lLetterByte = new byte[1];
        byte[] sDescByte = new byte[iDescLen];
        byte[] iDescLenByte = new byte[1];

        int result = AdsClass.AdsGetVersion(lMajorByte, lMinorByte, lLetterByte, sDescByte, iDescLenByte);

        // The description is trimmed to the one-byte length. If that byte exceeds iDescLen,
        // Substring throws ArgumentOutOfRangeException.
        sDesc = new ASCIIEncoding().GetString(sDescByte).Substring(0, iDescLenByte[0]);
        lMajor = lMajorByte[0];
        lMinor = lMinorByte[0];
        sLetter = new ASCIIEncoding().GetString(lLetterByte);
        iDescLen = iDescLenByte[0];

        return result;
    }

    /// <summary>
    /// Takes a generic object handle, as GotoTop does.
    /// </summary>
    public int GotoBottom(int hObj) {
        return AdsClass.AdsGotoBottom(hObj);
    }

    /// <summary>
    /// lRec is passed straight through to the native call.
    /// </summary>
    public int GotoRecord(int hTable, int lRec) {
        return AdsClass.AdsGotoRecord(hTable, lRec);
    }

    public int GotoTop(int hObj) {
        return AdsClass.AdsGotoTop(hObj);
    }

    /// <summary>
    /// bTest starts at 99, so a value the native call never wrote can be told apart from 0 and 1.
    /// </summary>
    public int IsEmpty(int hTable, string sFieldName, ref int bEmpty) {
        ushort bTest = 99;

        int result = AdsClass.AdsIsEmpty(hTable, new ASCIIEncoding().GetBytes(sFieldName), out bTest);

        // Any value other than 0 or 1 leaves the caller's bEmpty as it came in. Only 0 or 1 is
        // copied over.
        if (bTest != 0 && bTest != 1) {
            bEmpty = bEmpty;
        } else {
            bEmpty = Convert.ToInt32(bTest);
        }

        return result;
    }

    /// <summary>
    /// The found flag is written straight into the caller's bFound.
    /// </summary>
    public int IsFound(int hObj, ref int bFound) {
        return AdsClass.AdsIsFound(hObj, ref bFound);
    }

    /// <summary>
    /// The flag arrives as an nint and is narrowed into bCompound. IsIndexDescending, IsIndexUnique
    /// and IsIndexCustom do the same.
    /// </summary>
    public int IsIndexCompound(int hIndex, ref int bCompound) {
        nint bCompoundTest = 0;

        int result = AdsClass.AdsIsIndexCompound(hIndex, out bCompoundTest);
        bCompound = (int)bCompoundTest;

        return result;
    }

    public int IsIndexDescending(int hIndex, ref int bDescending) {
        nint bDecendingTest = 0;

        int result = AdsClass.AdsIsIndexDescending(hIndex, out bDecendingTest);
        bDescending = (int)bDecendingTest;

        return result;
    }

    /// <summary>
    /// The ushort flag, seeded with 99, is copied through Convert.ToInt32, so whatever value it
    /// holds after the call reaches bDeleted. IsRecordVisible does the same.
    /// </summary>
    public int IsRecordDeleted(int hTalbe, ref int bDeleted) {
        ushort bDeleteTest = 99;

        int result = AdsClass.AdsIsRecordDeleted(hTalbe, ref bDeleteTest);

        bDeleted = Convert.ToInt32(bDeleteTest);

        return result;
    }

    public int IsRecordVisible(int hTable, ref int bVisible) {
        ushort bVisibleTest = 99;

        int result = AdsClass.AdsIsRecordVisible(hTable, ref bVisibleTest);

        bVisible = Convert.ToInt32(bVisibleTest);

        return result;
    }

    /// <summary>
    /// The flag is written through a pointer to a local seeded with the caller's bEncrypted.
    /// </summary>
    public int IsTableEncrypted(int hTable, ref int bEncrypted) {
        int bEncryptedTest = bEncrypted;

        int result;

        unsafe {
            result = AdsClass.AdsIsTableEncrypted(hTable, &bEncryptedTest);
        }

        bEncrypted = bEncryptedTest;

        return result;
    }

    /// <summary>
    /// The lock flag goes straight into the caller's bLocked.
    /// </summary>
    public int IsTableLocked(int hTable, ref int bLocked) {
        return AdsClass.AdsIsTableLocked(hTable, ref bLocked);
    }

    /// <summary>
    /// The expression is passed as a string, not ASCII bytes, so its conversion is left to the
    /// AdsClass declaration. bForward sets the search direction.
    /// </summary>
    public int Locate(int hTable, string sExpr, int bForward, ref int bFound) {
        nint bFoundTest;

        int result;

        result = AdsClass.AdsLocate(hTable, sExpr, bForward, out bFoundTest);
        bFound = (int)bFoundTest;

        return result;
    }

    public int LockRecord(int hTable, int lRec) {
        return AdsClass.AdsLockRecord(hTable, lRec);
    }

    public int LockTable(int hTable) {
        int result = AdsClass.AdsLockTable(hTable);

        return result;
    }

    /// <summary>
    /// Reads the server configuration into interop structs, then copies each field into the
    /// caller's PARAM_CONFIG and MGMT_CONFIG_MEMORY. The sizes the native call writes back are
    /// returned through iSizeStructConfig and iSizeStructMemory.
    /// </summary>
    public unsafe int MgGetConfigInfo(int hConnect, ref
    PARAM_CONFIG pStructConfig, ref int iSizeStructConfig,
    ref MGMT_CONFIG_MEMORY pStructMemory, ref int iSizeStructMemory) {
        BrideVio.STRUCT_MGMT_CONFIG_MEMORY ConfigMemory = new BrideVio.STRUCT_MGMT_CONFIG_MEMORY() { };
        BrideVio.STRUCT_PARAM_CONFIG Config = new BrideVio.STRUCT_PARAM_CONFIG() { };

        // The config size comes from Marshal.SizeOf and the memory size from sizeof. The native
        // side receives these as the capacities of the two output structs.
        int iSizeConfig = Marshal.SizeOf(typeof(BrideVio.STRUCT_PARAM_CONFIG));
        int iSizeMemory = sizeof(BrideVio.STRUCT_MGMT_CONFIG_MEMORY);

        int result = AdsClass.AdsMgGetConfigInfo(hConnect, out Config, &iSizeConfig, out ConfigMemory,
        &iSizeMemory);

        pStructConfig.iNumBurstPackets = Config.iNumBurstPackets;
        pStructConfig.iNumReceiveECBs = Config.iNumReceiveECBs;
        pStructConfig.iNumSendECBs = Config.iNumSendECBs;
        pStructConfig.lErrorLogMax = Config.lErrorLogMax;
        pStructConfig.lNumConnections = Config.lNumConnections;
        pStructConfig.lNumIndexes = Config.lNumIndexes;
        pStructConfig.lNumLocks = Config.lNumLocks;
        pStructConfig.lNumTables = Config.lNumTables;
        pStructConfig.lNumTPSHeaderElems = Config.lNumTPSHeaderElems;
        pStructConfig.lNumTPSMemoTransElems = Config.lNumTPSMemoTransElems;
        pStructConfig.lNumTPSVisibilityElems = Config.lNumTPSVisibilityElems;
        pStructConfig.lNumWorkAreas = Config.lNumWorkAreas;
        pStructConfig.lStatDumpInterval = Config.lStatDumpInterval;
        pStructConfig.lUsersBufferSize = Config.lUsersBufferSize;
        pStructConfig.ucDisplayNWLoginNames = Config.ucDisplayNWLoginNames;
        pStructConfig.ucFlushEveryUpdate = Config.ucFlushEveryUpdate;
        pStructConfig.ucReserved1 = Config.ucReserved1;
        pStructConfig.ucReserved2 = Config.ucReserved2;
        pStructConfig.ucReserved3 = Config.ucReserved3;
        pStructConfig.ucReserved4 = Config.ucReserved4;
        pStructConfig.ucUseDynamicAOFs = Config.ucUseDynamicAOFs;
        pStructConfig.ucUseInternet = Config.ucUseInternet;
        pStructConfig.ucUseIPProtocol = Config.ucUseIPProtocol;
        pStructConfig.ucUseSemaphoreFiles = Config.ucUseSemaphoreFiles;
        pStructConfig.ulFlushFrequency = Config.ulFlushFrequency;
        pStructConfig.ulGhostTimeout = Config.ulGhostTimeout;
        pStructConfig.ulInternetKeepAlive = Config.ulInternetKeepAlive;
        pStructConfig.ulKeepAliveTimeOut = Config.ulKeepAliveTimeOut;
        pStructConfig.usInternetPort = Config.usInternetPort;
        pStructConfig.usMaxConnFailures = Config.usMaxConnFailures;
        pStructConfig.usNumWorkerThreads = Config.usNumWorkerThreads;
        pStructConfig.usReceiveIPPort = Config.usReceiveIPPort;
        pStructConfig.usSendIPPort = Config.usSendIPPort;
        pStructConfig.usSortBuffSize = Config.usSortBuffSize;

        // The memory figures are copied one by one from the interop struct into the caller's
        // struct.
        pStructMemory.ulConnectionMem = ConfigMemory.ulConnectionMem;
        pStructMemory.ulIndexMem = ConfigMemory.ulIndexMem;
        pStructMemory.ulLockMem = ConfigMemory.ulLockMem;
        pStructMemory.ulReceiveEcbMem = ConfigMemory.ulReceiveEcbMem;
        pStructMemory.ulSendEcbMem = ConfigMemory.ulSendEcbMem;
        pStructMemory.ulTableMem = ConfigMemory.ulTableMem;
        pStructMemory.ulTotalConfigMem = ConfigMemory.ulTotalConfigMem;
        pStructMemory.ulTPSHeaderElemMem = ConfigMemory.ulTPSHeaderElemMem;
        pStructMemory.ulTPSMemoTransElemMem = ConfigMemory.ulTPSMemoTransElemMem;
        pStructMemory.ulTPSVisibilityElemMem = ConfigMemory.ulTPSVisibilityElemMem;
        pStructMemory.ulUserBufferMem = ConfigMemory.ulUserBufferMem;
        pStructMemory.ulWorkAreaMem = ConfigMemory.ulWorkAreaMem;
        pStructMemory.ulWorkerThreadMem = ConfigMemory.ulWorkerThreadMem;

        // The caller receives the sizes the native call wrote, not the sizes it passed in.
        iSizeStructMemory = iSizeMemory;
        iSizeStructConfig = iSizeConfig;

        return result;
    }

    /// <summary>
    /// iArrayLen sets how many index handles the native call may return. Only the leading non-zero
    /// handles are kept.
    /// </summary>
    public int OpenIndex(int hTable, string sName, ref int[] ahIndex, ref int iArrayLen) {
        int iArrayLenTest = iArrayLen;
        nint[] ahIndexTest = new nint[iArrayLenTest];

        int result;

        unsafe {
            result = AdsClass.AdsOpenIndex(hTable, new ASCIIEncoding().GetBytes(sName), ahIndexTest,
            &iArrayLenTest);
        }

        iArrayLen = iArrayLenTest;
        var ahIndexList = new List<int>();
        // Copying stops at the first zero handle, and iArrayLen becomes the number copied,
        // replacing the native count. Example: capacity 4 filled [7, 9, 0, 0] gives ahIndex [7, 9]
        // and iArrayLen 2.
        for (int i = 0; i < ahIndexTest.Count() && (int)ahIndexTest[i] != 0; i++) {
            ahIndexList.Add((int)ahIndexTest[i]);
        }

        ahIndex = ahIndexList.ToArray();
        iArrayLen = ahIndexList.Count;

        return result;
    }

    /// <summary>
    /// Name and alias are passed as strings rather than ASCII bytes. The char type is narrowed to
    /// ushort. The new table handle comes back as an nint narrowed into hTable.
    /// </summary>
    public int OpenTable(int hConnect, string sNAme, string sAlias, int iTableType, int iChartType, int iLockType, int
    iCheckRights, int lOptions, ref int hTable) {
        nint lhTableTest = 0;

        int result;

        result = AdsClass.AdsOpenTable(hConnect, sNAme, sAlias, iTableType, (ushort)iChartType, iLockType, iCheckRights,
        lOptions, out lhTableTest);
        hTable = (int)lhTableTest;

        return result;
    }

    public int PackTable(int hTable) {
        return AdsClass.AdsPackTable(hTable);
    }

    /// <summary>
    /// The SQL text is passed as a string to the statement created by CreateSQLStatement.
    /// </summary>
    public int PrepareSQL(int lStatement, string sSQL) {
        int result = AdsClass.AdsPrepareSQL(lStatement, sSQL);

        return result;
    }

    /// <summary>
    /// The callback and its id are passed as plain ints. ClearCallbackFunction removes the
    /// registration.
    /// </summary>
    public int RegisterCallbackFunction(int lCallBack, int lIdCallBack) {
        return AdsClass.AdsRegisterCallbackFunction(lCallBack, lIdCallBack);
    }

    public int RegisterSQLAbortFunc(int lpfnCallback) {
        return AdsClass.AdsRegisterSQLAbortFunc(lpfnCallback);
    }

    public int Reindex(int hTable) {
        return AdsClass.AdsReindex(hTable);
    }

    public int SaveRecord(int hTable) {
        return 999;
    }

    /// <summary>
    /// The key is encoded as ASCII, and iKeyLen is passed separately, so it should match the byte
    /// count of sKey. The found flag is narrowed into bFound.
    /// </summary>
    public int Seek(int hIndex, string sKey, int iKeyLen, int iDataType, int iSeekType, ref int bFound) {
        nint bFoundTest = bFound;
        int result;

        result = AdsClass.AdsSeek(hIndex, new ASCIIEncoding().GetBytes(sKey), iKeyLen, iDataType, iSeekType,
        out bFoundTest);
        bFound = (int)bFoundTest;

        return result;
    }

    /// <summary>
    /// Passes the filter as a string with a resolve option. SetFilter passes its filter as ASCII
    /// bytes instead.
    /// </summary>
    public int SetAOF(int hTable, string sFilter, int iResolve) {
        return AdsClass.AdsSetAOF(hTable, sFilter, iResolve);
    }

    /// <summary>
    /// The field name is encoded as ASCII, but the content sBuf uses code page 1252. This matches
    /// how GetBinary decodes it.
    /// </summary>
    public int SetBinary(int hTable, string sFldName, int iBinaryType, int lTotalLength, int lOffset, string sBuf,
    int lLen) {
        return AdsClass.AdsSetBinary(hTable, new ASCIIEncoding().GetBytes(sFldName), iBinaryType, lTotalLength,
        lOffset, dbfEncoding.GetBytes(sBuf), lLen);
    }

    /// <summary>
    /// Both the field name and the date text are ASCII. iLen gives the length of the date text.
    /// </summary>
    public int SetDate(int hObj, string sFieldName, string sValue, int iLen) {
        return AdsClass.AdsSetDate(hObj, new ASCIIEncoding().GetBytes(sFieldName), new ASCIIEncoding().GetBytes
        (sValue), iLen);
    }

    public int SetDateFormat(string sFormat) {
        return AdsClass.AdsSetDateFormat(new ASCIIEncoding().GetBytes(sFormat));
    }

    /// <summary>
    /// Writes a double into the field named in FieldName, encoded as ASCII.
    /// </summary>
    public int SetDouble(int hObj, string FieldName, double dValue) {
        return AdsClass.AdsSetDouble(hObj, new ASCIIEncoding().GetBytes(FieldName), dValue);
    }

    public int SetEpoch(int iCentury) {
        return AdsClass.AdsSetEpoch(iCentury);
    }

    public int SetFilter(int hTable, string sFilter) {
        return AdsClass.AdsSetFilter(hTable, new ASCIIEncoding().GetBytes(sFilter));
    }

    public int SetHandleLong(int hObj, int lVal) {
        return AdsClass.AdsSetHandleLong(hObj, lVal);
    }

    /// <summary>
    /// The int is widened to double and written through AdsSetDouble. SetShort uses the same route.
    /// </summary>
    public int Setint(int hObj, string sFieldName, int lValue) {
        return AdsClass.AdsSetDouble(hObj, new ASCIIEncoding().GetBytes(sFieldName), lValue);
    }

    public int SetJulian(int hObj, string sFieldName, int lDate) {
        return AdsClass.AdsSetJulian(hObj, new ASCIIEncoding().GetBytes(sFieldName), lDate);
    }

    public int SetLogical(int hObj, string sFieldName, int bValue) {
        return AdsClass.AdsSetLogical(hObj, new ASCIIEncoding().GetBytes(sFieldName), bValue);
    }

    /// <summary>
    /// The int is reinterpreted as uint, keeping the bits: -1 is passed as 4294967295. The field
    /// name is passed as a string.
    /// </summary>
    public int SetLong(int hOBj, string FieldName, int value) {
        uint valueTest = (uint)value;

        return AdsClass.AdsSetLong(hOBj, FieldName, valueTest);
    }

    public int SetOptimizedAdd(bool value) {
        return 999;
    }

    public int SetOptimizedPut(bool value) {
        return 999;
    }

    /// <summary>
    /// The record text is encoded as ASCII, so characters outside ASCII reach the record as '?'.
    /// </summary>
    public int SetRecord(int hObj, string sRec, int lLen) {
        return AdsClass.AdsSetRecord(hObj, new ASCIIEncoding().GetBytes(sRec), lLen);
    }

    /// <summary>
    /// The scope option is narrowed to UInt16. The scope text is encoded as ASCII with its length
    /// and data type passed separately.
    /// </summary>
    public int SetScope(int hIndex, int iScopeOption, string sScope, int iScopeLen, int iDataType) {
        return AdsClass.AdsSetScope(hIndex, (UInt16)iScopeOption, new ASCIIEncoding().GetBytes(sScope), iScopeLen,
        iDataType);
    }

    public int SetServerType(int sServerOptions) {
        return AdsClass.AdsSetServerType(sServerOptions);
    }

    public int SetShort(int hObj, string sFieldName, int iValue) {
        return AdsClass.AdsSetDouble(hObj, new ASCIIEncoding().GetBytes(sFieldName), iValue);
    }

    /// <summary>
    /// Writes text to a string field, converting it to code page 1252 so accented characters are
    /// stored as single bytes.
    /// </summary>
    public int SetString(int hObj, string sFieldName, string sBuf, int lLen) {
        ASCIIEncoding encodingAnsi = new ASCIIEncoding();
        nint lLenTest;

        AdsClass.AdsGetFieldLength(hObj, encodingAnsi.GetBytes(sFieldName), out lLenTest);

        // The field length is read first. The checked cast throws OverflowException if the native
        // length does not fit in an int.
        byte[] bBuf = new byte[checked((int)lLenTest)];

        // A null value is stored as an empty string instead of failing in the encoding calls
        // below.
        if (sBuf == null) {
            sBuf = string.Empty;
        }

        // The text is encoded as UTF-8 and then converted to code page 1252. Characters that code
        // page cannot hold become '?'.
        bBuf = new UTF8Encoding().GetBytes(sBuf);
        bBuf = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding(1252), bBuf);

        // The length passed is the character count of sBuf. Because code page 1252 uses one byte
        // per character, that equals the byte count of bBuf for text the code page can hold.
        return AdsClass.AdsSetString(hObj, encodingAnsi.GetBytes(sFieldName), bBuf, sBuf.Length);
    }

    /// <summary>
    /// Sets whether deleted records are shown. GetDeleted reads the same setting back.
    /// </summary>
    public int ShowDeleted(int bShowDeleted) {
        return AdsClass.AdsShowDeleted(bShowDeleted);
    }

    public int Skip(int hObj, int lRecs) {
        return AdsClass.AdsSkip(hObj, lRecs);
    }

    /// <summary>
    /// The password is encoded as ASCII before being applied to the statement. StmtSetTablePassword
    /// below does the same for per-table passwords.
    /// </summary>
    public int StmtEnableEncryption(int lStatement, string sPassword) {
        return AdsClass.AdsStmtEnableEncryption(lStatement, new ASCIIEncoding().GetBytes(sPassword));
    }

    /// <summary>
    /// The Stmt* setters pass the statement handle and an int option straight through to the native
    /// call.
    /// </summary>
    public int StmtSetTableCharType(int lStatement, int iChartType) {
        return AdsClass.AdsStmtSetTableCharType(lStatement, iChartType);
    }

    public int StmtSetTableLockType(int lStatement, int iLockType) {
        return AdsClass.AdsStmtSetTableLockType(lStatement, iLockType);
    }

    public int StmtSetTablePassword(int lStatement, string sTableName, string sPassword) {
        return AdsClass.AdsStmtSetTablePassword(lStatement, new ASCIIEncoding().GetBytes(sTableName), new
        ASCIIEncoding().GetBytes(sPassword));
    }

    public int StmtSetTableReadOnly(int lStatement, int iReadOnly) {
        return AdsClass.AdsStmtSetTableReadOnly(lStatement, iReadOnly);
    }

    public int StmtSetTableRights(int lStatement, int iCheckRights) {
        return AdsClass.AdsStmtSetTableRights(lStatement, iCheckRights);
    }

    public int StmtSetTableType(int lStatement, int iTableType) {
        return AdsClass.AdsStmtSetTableType(lStatement, iTableType);
    }

    public int UnlockRecord(int hTable, int lRec) {
        return AdsClass.AdsUnlockRecord(hTable, lRec);
    }

    public int UnlockTable(int hTable) {
        return AdsClass.AdsUnlockTable(hTable);
    }

    public int ZapTable(int hTable) {
        return AdsClass.AdsZapTable(hTable);
    }

    /// <summary>
    /// Deletes the table file directly from disk without any native call. File.Delete does not
    /// throw for a missing file, so a missing table still returns true. Any exception, such as the
    /// file being in use or access being denied, returns false.
    /// </summary>
    public bool DropTable(string table) {
        try {
            File.Delete(table);
        } catch (Exception) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reads installation info into an interop struct. It copies ulUserOption, then each fixed byte
    /// buffer into the caller's matching byte array.
    /// </summary>
    public int MgGetInstallInfo(int hMgmtConnect, ref MGMT_INSTALL_INFO
            pInstallInfo, ref int iStructSize)
    {
    BrideVio.STRUCT_MGMT_INSTALL_INFO _pInstallInfo = new BrideVio.STRUCT_MGMT_INSTALL_INFO();

    int result = AdsClass.AdsMgGetInstallInfo(hMgmtConnect, ref _pInstallInfo, ref iStructSize);

    pInstallInfo.ulUserOption = _pInstallInfo.ulUserOption;

    unsafe {
                // Each fixed buffer is pinned for its Marshal.Copy. The copy length is the
                // destination array's length, so those arrays must already be allocated by the
                // caller.
                fixed (byte* byRegisteredOwner = _pInstallInfo.aucRegisteredOwner)
                {
        Marshal.Copy(new IntPtr(byRegisteredOwner), pInstallInfo.aucRegisteredOwner, 0,
        pInstallInfo.aucRegisteredOwner.Length);
                }

                fixed (byte* byVersionStr = _pInstallInfo.aucVersionStr)
                {
        Marshal.Copy(new IntPtr(byVersionStr), pInstallInfo.aucVersionStr, 0, pInstallInfo.aucVersionStr.Length);
                }

                fixed (byte* bySerialNumber = _pInstallInfo.aucSerialNumber)
                {
        Marshal.Copy(new IntPtr(bySerialNumber), pInstallInfo.aucSerialNumber, 0,
        pInstallInfo.aucSerialNumber.Length);
                }

                fixed (byte* byOemCharName = _pInstallInfo.aucOemCharName)
                {
        Marshal.Copy(new IntPtr(byOemCharName), pInstallInfo.aucOemCharName, 0, pInstallInfo.aucOemCharName.Length);
                }

                fixed (byte* byInstallDate = _pInstallInfo.aucInstallDate)
                {
        Marshal.Copy(new IntPtr(byInstallDate), pInstallInfo.aucInstallDate, 0, pInstallInfo.aucInstallDate.Length);
                }

                fixed (byte* byEvalExpireDate = _pInstallInfo.aucEvalExpireDate)
                {
        Marshal.Copy(new IntPtr(byEvalExpireDate), pInstallInfo.aucEvalExpireDate, 0,
        pInstallInfo.aucEvalExpireDate.Length);
                }

                fixed (byte* byAnsiCharName = _pInstallInfo.aucAnsiCharName)
                {
        Marshal.Copy(new IntPtr(byAnsiCharName), pInstallInfo.aucAnsiCharName, 0, pInstallInfo.aucAnsiCharName.Length);
                }
            }

    return result;
    }

    /// <summary>
    /// Checks the table file on disk with File.Exists.
    /// </summary>
    public bool TableExists(string file) {
        return File.Exists(file);
    }

    /// <summary>
    /// Any failure, such as a missing source or an existing destination when overWrite is false,
    /// returns false instead of throwing.
    /// </summary>
    public bool TableCopy(string fileOrigin, string fileDest, bool overWrite) {
        try {
            File.Copy(fileOrigin, fileDest, overWrite);

            return true;
        } catch (Exception) {
        }

        return false;
    }

    /// <summary>
    /// Returns the local creation time as eight digits, year month day, or an empty string when the
    /// file is absent.
    /// </summary>
    public string GetTableCreateDate(string fileName) {
        if (File.Exists(fileName)) {
            return File.GetCreationTime(fileName).ToString("yyyyMMdd");
        } else {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns the local last-write time with a 24-hour clock and seconds, or an empty string when
    /// the file is absent.
    /// </summary>
    public string GetTableModifyDate(string fileName) {
        if (File.Exists(fileName)) {
            return File.GetLastWriteTime(fileName).ToString("yyyy-MM-dd HH:mm:ss");
        } else {
            return string.Empty;
        }
    }

    public string GetMostRecentModifyDateFromDirectory(string path, string filterFile) {
        return string.Empty;
    }

    /// <summary>
    /// Deletes through DropTable and returns the same result.
    /// </summary>
    public bool TableDelete(string file) {
        return DropTable(file);
    }

    /// <summary>
    /// The unique flag arrives as an nint and is narrowed into bUnique. IsIndexCustom below does
    /// the same.
    /// </summary>
    public int IsIndexUnique(int hIndex, ref int bUnique) {
        nint bUniqueTest = 0;

        int result = AdsClass.AdsIsIndexUnique(hIndex, out bUniqueTest);
        bUnique = (int)bUniqueTest;

        return result;
    }

    public int IsIndexCustom(int hIndex, ref int bCustom) {
        nint bCustomTest = 0;

        int result = AdsClass.AdsIsIndexCustom(hIndex, out bCustomTest);
        bCustom = (int)bCustomTest;

        return result;
    }

    /// <summary>
    /// Returns SQLTools.CanOpenFileInExclusive for the file. TableIsExternalOpen below returns the
    /// same call, so both report the same value.
    /// </summary>
    public bool IsTableExclusive(string file)
    {
        return SQLTools.CanOpenFileInExclusive(file);
    }

    public bool TableIsExternalOpen(string file)
    {
        return SQLTools.CanOpenFileInExclusive(file);
    }

    public void InitCopyTableContents(string fileOrigin, string fileDest, string socNameOrigin, string sFilter, bool
    openSourceInExclusif=false) {
    }

    public void CloseCopyTableContents() {
    }

    public void ShrinkLogFile() {
    }

    public int ImportTable(int sourceType, string origin, string destination) {
        return 99;
    }

    public void RefreshTable(string sAias) {
    }

    public int SaveTableToXml(string tableName, string xmlFile, string cryptKey) {
        return (int)AdsReturnCode.NOT_IMPLEMENTED;
    }

    public int LoadTableFromXml(string xmlFile, string tableName, string cryptKey) {
        return (int)AdsReturnCode.NOT_IMPLEMENTED;
    }

    #endregion
}
