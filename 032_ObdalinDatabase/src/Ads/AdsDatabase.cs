/*
 * Implements the IDatabase contract by forwarding each call to a static native function on
 * AdsClass, converting between the interface's int handles, ref parameters and strings and the
 * IntPtr handles, raw pointers and byte buffers those functions take. Connection, table, index,
 * cursor and statement handles are created by calls such as Connect26, OpenTable, OpenIndex,
 * CreateSQLStatement and ExecuteSQL, come back as ints, and are passed back into later calls, so
 * the caller keeps them and must obtain one before using it. Text comes back through a
 * caller-sized buffer: the ref length carries the capacity in and the engine's length out, and
 * most readers cut the decoded text to that returned length. Most methods return the engine's
 * result code as it comes. A few helpers near the end (DropTable, TableCopy, TableExists and the
 * date getters) work directly on the file system and never touch the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.InteropServices;
using Obdalin.Database.Class;

namespace Obdalin.Database.Ads
{
    /// <summary>
    /// Stores no handles of its own. Every handle lives in the engine and is passed in by the
    /// caller, so one instance can serve several connections and tables. Each int handle is widened
    /// to IntPtr for the call, and each handle the engine returns is narrowed back to int.
    /// </summary>
    public class AdsDatabase : Interfaces.IDatabase
    {


        private readonly AdsClass adsClass;

        public string socShortName { get; set; }
        public string pathName { get; set; }
        public string wbUser { get; set; }
        public string tempPath { get; set; }
        public Interfaces.IDatabase archivdatabase { get; set; }

        /// <summary>
        /// Code page used for field data in GetString, GetBinary and SetBinary. Names, paths,
        /// expressions and filters are sent as ASCII, so characters outside ASCII in those
        /// arguments are replaced before they reach the engine.
        /// </summary>
        public readonly Encoding dbfEncoding = Encoding.GetEncoding("Windows-1252");

        public AdsDatabase()
        {
            adsClass = new AdsClass();
        }

        public int AddCustomKey(int hIndex)
        {
            return AdsClass.AdsAddCustomKey((IntPtr)hIndex);
        }

        public int AppendRecord(int hTable)
        {
            return AdsClass.AdsAppendRecord(new IntPtr(hTable));
        }

        /// <summary>
        /// The engine writes the flag into an IntPtr-sized out slot, and the slot is narrowed to
        /// int. The value bBOF holds on entry is ignored and always overwritten.
        /// </summary>
        public int AtBOF(int hTable, ref int bBOF)
        {

            IntPtr bofPtr = IntPtr.Zero;
            int iResult = AdsClass.AdsAtBOF((IntPtr)hTable, out bofPtr);
            bBOF = (int)bofPtr;
            return iResult;

        }

        /// <summary>
        /// Same out-slot pattern as AtBOF. The local is named bofPtr but carries the end-of-file
        /// flag.
        /// </summary>
        public int AtEOF(int hTable, ref int bEOF)
        {
            IntPtr bofPtr = IntPtr.Zero;
            int iResult = AdsClass.AdsAtEOF((IntPtr)hTable, out bofPtr);
            bEOF = (int)bofPtr;
            return iResult;

        }

        /// <summary>
        /// ASCIIEncoding.GetBytes adds no terminating zero byte, so each array is exactly as long
        /// as its string. Characters outside ASCII become '?', so a path containing "é" reaches the
        /// engine as a different name.
        /// </summary>
        public int BinaryToFile(int hTable, string sFieldName, string sFileName)
        {
            // Savefile
            return AdsClass.AdsBinaryToFile((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), new ASCIIEncoding().GetBytes(sFileName));
        }

        public int CacheOpenCursors(int iNumOpen)
        {
            return AdsClass.AdsCacheOpenCursors(iNumOpen);

        }

        public int CacheRecords(int hTable, int iNumRecord)
        {
            return AdsClass.AdsCacheRecords((IntPtr)hTable, iNumRecord);
        }

        public int ClearAOF(int hTable)
        {
            return AdsClass.AdsClearAOF((IntPtr)hTable);
        }

        public int ClearCallbackFunction()
        {
            return AdsClass.AdsClearCallbackFunction();
        }

        public int ClearFilter(int hTable)
        {
            return AdsClass.AdsClearFilter((IntPtr)hTable);
        }

        public int ClearSQLAbortFunc()
        {
            return AdsClass.AdsClearSQLAbortFunc();
        }

        public int ClearSQLParams(int lStatement)
        {
            return AdsClass.AdsClearSQLParams((IntPtr)lStatement);
        }

        public int CloseAllTables()
        {
            return AdsClass.AdsCloseAllTables();
        }

        public int CloseIndex(int hIndex)
        {
            return AdsClass.AdsCloseIndex((IntPtr)hIndex);
        }

        public int CloseSQLStatement(int lStatement)
        {
            return AdsClass.AdsCloseSQLStatement((IntPtr)lStatement);
        }

        public int CloseTable(int hTable)
        {
            return AdsClass.AdsCloseTable((IntPtr)hTable);
        }

        /// <summary>
        /// The server name is passed to AdsClass as a string rather than as ASCII bytes, so its
        /// conversion follows that declaration. The new connection handle is narrowed to int and
        /// stored in lConnect only after the call returns.
        /// </summary>
        public int Connect26(string sServerName, int iServerType, ref int lConnect)
        {
            IntPtr lconn = IntPtr.Zero;
            int iResult = AdsClass.AdsConnect26(sServerName, iServerType, out lconn);
            lConnect = (int)lconn;
            return iResult;
        }

        public int Connect60(string sServerName, int iServerType, string sUserName, string sPassword, int lOptions, ref int lConnect)
        {
            return 9999;
        }

        /// <summary>
        /// The found flag comes back through an IntPtr out slot and overwrites iFound whatever it
        /// held before.
        /// </summary>
        public int Continue(int hTable, ref int iFound)
        {
            IntPtr bFound;
            int iResult = AdsClass.AdsContinue((IntPtr)hTable, out bFound);
            iFound = (int)bFound;
            return iResult;
        }

        /// <summary>
        /// Only the destination file name is converted to ASCII bytes. iFilterOption is passed
        /// through unchanged.
        /// </summary>
        public int CopyTable(int hTable, int iFilterOption, string pucFile)
        {
            return AdsClass.AdsCopyTable((IntPtr)hTable, iFilterOption, new ASCIIEncoding().GetBytes(pucFile));
        }

        public int CopyTableContents(int hTable, int hTableTo, int iFilterOption)
        {
            return AdsClass.AdsCopyTableContents((IntPtr)hTable, (IntPtr)hTableTo, iFilterOption);
        }

        /// <summary>
        /// All five strings go through ASCIIEncoding.GetBytes, which throws ArgumentNullException
        /// on null. Pass empty strings for an unused condition or while clause. The new index
        /// handle is written to hIndex after the call.
        /// </summary>
        public int CreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile, int lOptions, ref int hIndex)
        {

            IntPtr hasIndex = IntPtr.Zero;
            int iResult = AdsClass.AdsCreateIndex((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFileName), new ASCIIEncoding().GetBytes(sTag), new ASCIIEncoding().GetBytes(sExpr), new ASCIIEncoding().GetBytes(sCondition), new ASCIIEncoding().GetBytes(sWhile), lOptions, out hasIndex);
            hIndex = (int)hasIndex;
            return iResult;

        }

        /// <summary>
        /// The incoming lStatement only seeds the local. Because the parameter is out, the engine's
        /// value replaces it, and that value is copied back to lStatement.
        /// </summary>
        public int CreateSQLStatement(int hConnect, ref int lStatement)
        {
            IntPtr sqlStout = (IntPtr)lStatement;
            int iresult = AdsClass.AdsCreateSQLStatement((IntPtr)hConnect, out sqlStout);
            lStatement = (int)sqlStout;
            return iresult;

        }

        /// <summary>
        /// The name, alias and field list are sent as ASCII bytes, and the numeric options pass
        /// through unchanged. The handle of the created table is returned in hTable in the same way
        /// OpenTable returns one.
        /// </summary>
        public int CreateTable(int hConnection, string sName, string sAlias, int iTableType, int iCharType, int iLockType, int iCheckRight, int iMemoSize, string sFields, ref int hTable)
        {
            IntPtr lout = IntPtr.Zero;
            int iResult = AdsClass.AdsCreateTable((IntPtr)hConnection, new ASCIIEncoding().GetBytes(sName), new ASCIIEncoding().GetBytes(sAlias), iTableType, iCharType, iLockType, iCheckRight, iMemoSize, new ASCIIEncoding().GetBytes(sFields), out lout);
            hTable = (int)lout;
            return iResult;

        }

        /// <summary>
        /// Adds a table entry to the dictionary behind hDictionary. The four strings become ASCII
        /// byte arrays, and a null string throws before the engine is called.
        /// </summary>
        public int DDAddTable(int hDictionary, string sTableName, string sTablePath, int iTableType, int iCharType, string sIndexFiles, string sComment)
        {

            return AdsClass.AdsDDAddTable((IntPtr)hDictionary, new ASCIIEncoding().GetBytes(sTableName), new ASCIIEncoding().GetBytes(sTablePath), iTableType, iCharType, new ASCIIEncoding().GetBytes(sIndexFiles), new ASCIIEncoding().GetBytes(sComment));


        }

        public int DDAddView(int hDictionary, string sName, string sComments, string sSQL)
        {
            return AdsClass.AdsDDAddView((IntPtr)hDictionary, new ASCIIEncoding().GetBytes(sName), new ASCIIEncoding().GetBytes(sComments), new ASCIIEncoding().GetBytes(sSQL));

        }

        /// <summary>
        /// Same seed-then-overwrite pattern as CreateSQLStatement. The dictionary handle the engine
        /// produces replaces the incoming lDictionary.
        /// </summary>
        public int DDCreate(string sDictionaryPath, int iEncrypt, string sDescription, ref int lDictionary)
        {
            IntPtr ldic = (IntPtr)lDictionary;
            int iResult = AdsClass.AdsDDCreate(new ASCIIEncoding().GetBytes(sDictionaryPath), iEncrypt, new ASCIIEncoding().GetBytes(sDescription), out ldic);
            lDictionary = (int)ldic;
            return iResult;
        }

        public int DDCreateUser(int hDictionary, string sGroupName, string sUserName, string sPassword, string sDescription)
        {
            return AdsClass.AdsDDCreateUser((IntPtr)hDictionary, new ASCIIEncoding().GetBytes(sGroupName), new ASCIIEncoding().GetBytes(sUserName), new ASCIIEncoding().GetBytes(sPassword), new ASCIIEncoding().GetBytes(sDescription));

        }

        /// <summary>
        /// oProperty and lPropertyLen pass straight to AdsClass. How the object is laid out for the
        /// engine depends on that declaration, so the length has to match what the marshaled value
        /// occupies.
        /// </summary>
        public int DDSetDatabaseProperty(int hDictionary, int iPropertyID, object oProperty, int lPropertyLen)
        {
            return AdsClass.AdsDDSetDatabaseProperty((IntPtr)hDictionary, iPropertyID, oProperty, lPropertyLen);
        }

        /// <summary>
        /// Only the user name is converted to ASCII bytes. The property object and its length are
        /// forwarded as given.
        /// </summary>
        public int DDSetUserProperty(int hDictionary, string sUsername, int iPropertyID, object oProperty, int lPropertyLen)
        {
            return AdsClass.AdsDDSetUserProperty((IntPtr)hDictionary, new ASCIIEncoding().GetBytes(sUsername), iPropertyID, oProperty, lPropertyLen);
        }

        public int DecryptTable(int hTable)
        {
            return AdsClass.AdsDecryptTable((IntPtr)hTable);
        }

        public int DeleteRecord(int hTable)
        {
            return AdsClass.AdsDeleteRecord((IntPtr)hTable);
        }

        public int Disconnect(int hConnect)
        {
            return AdsClass.AdsDisconnect((IntPtr)hConnect);
        }

        public int EnableEncryption(int hTable, string sPassword)
        {
            // The password goes to AdsClass as a string rather than as ASCII bytes.
            return AdsClass.AdsEnableEncryption((IntPtr)hTable, sPassword);
        }

        public int EncryptTable(int hTable)
        {
            return AdsClass.AdsEncryptTable((IntPtr)hTable);
        }

        /// <summary>
        /// The engine receives the address of a stack local seeded from hCursor. The cursor it
        /// writes there is copied back to hCursor. The pointer is only valid during the call,
        /// because the local goes out of scope when the method returns.
        /// </summary>
        public int ExecuteSQL(int lStatement, ref int hCursor)
        {
            IntPtr iCursor = (IntPtr)hCursor;
            unsafe
            {
                IntPtr* ppCursor = &iCursor;
                int iResult = AdsClass.AdsExecuteSQL((IntPtr)lStatement, ppCursor);
                hCursor = (int)iCursor;
                return iResult;
            }

        }

        /// <summary>
        /// The array is allocated with size iLength, and the ASCII bytes of sKey, up to that size,
        /// are copied into it. The engine's buffer is therefore exactly iLength long. Substring
        /// throws if the returned length is larger than that buffer.
        /// </summary>
        public int ExtractKey(int hIndex, ref string sKey, ref int iLength)
        {

            unsafe
            {
                byte[] sKeycheck = new byte[iLength];
                new ASCIIEncoding().GetBytes(sKey, 0, Math.Min(sKey.Length, iLength), sKeycheck, 0);
                int length = iLength;
                int* ilen = &length;
                int iResult = AdsClass.AdsExtractKey((IntPtr)hIndex, sKeycheck, ilen);
                sKey = new ASCIIEncoding().GetString(sKeycheck).Substring(0, length);
                iLength = length;
                return iResult;
            }
        }

        /// <summary>
        /// Looks up an existing connection by server name. The handle found replaces hConnect.
        /// </summary>
        public int FindConnection25(string sServerName, ref int hConnect)
        {
            IntPtr lNew = (IntPtr)hConnect;
            int iResult = AdsClass.AdsFindConnection25(new ASCIIEncoding().GetBytes(sServerName), out lNew);
            hConnect = (int)lNew;
            return iResult; ;

        }

        public int FlushFileBuffers(int hTable)
        {
            return AdsClass.AdsFlushFileBuffers((IntPtr)hTable);
        }

        /// <summary>
        /// The engine receives a buffer of iArrayLeng slots and a pointer to a copy of that count,
        /// which it overwrites with the number of indexes it filled.
        /// </summary>
        public int GetAllIndexes(int hTable, ref int iArrayLeng, ref int[] ahIndex)
        {
            int iResult;
            int iArrayLen = iArrayLeng;
            IntPtr[] iarray = new IntPtr[iArrayLen];
            unsafe
            {
                int* iArrLen = &iArrayLen;
                try
                {
                    iResult = AdsClass.AdsGetAllIndexes((IntPtr)hTable, iarray, iArrLen);
                    // Copies every slot of the buffer, not only the filled ones, so ahIndex needs
                    // at least as many entries as the incoming iArrayLeng. Unfilled slots copy
                    // over as zero. Example: capacity 4 with 2 indexes gives ahIndex {h1, h2, 0,
                    // 0} and iArrayLeng 2.
                    for (int i = 0; i < iarray.Count(); i++)
                    {
                        ahIndex[i] = (int)iarray[i];

                    }
                    // iArrayLeng is updated only after the copy loop finishes. If the loop throws,
                    // the count keeps its input value.
                    iArrayLeng = iArrayLen;
                }
                catch (Exception ex)
                {
                    // Any exception, such as IndexOutOfRangeException when ahIndex is shorter than
                    // the capacity, is turned into its HResult and returned instead of the
                    // engine's code.
                    iResult = ex.HResult;
                }
            }
            return iResult;
        }

        /// <summary>
        /// Lists every open table in the engine, then keeps only those whose owning connection
        /// equals hConnection. The matches are packed at the front of ahTable, and iArrayLen is set
        /// to their count.
        /// </summary>
        public int GetAllTable(ref int iArrayLen, ref int[] ahTable, int hConnection = 0)
        {
            int iResult = 0;
            IntPtr[] hArrTable = new IntPtr[iArrayLen];
            int iArrayLength = iArrayLen;
            int k = 0;
            unsafe
            {
                // Clears the first iArrayLen entries so slots past the matches read as zero.
                // ahTable must hold at least iArrayLen entries.
                for (int i = 0; i < iArrayLen; i++)
                {
                    ahTable[i] = 0;
                }
                int* piArrayLen = &iArrayLength;
                try
                {
                    iResult = AdsClass.AdsGetAllTables(hArrTable, piArrayLen);

                    // Loops over the count the engine returned, not the caller's capacity, asking
                    // the engine for each table's connection.
                    for (int i = 0; i < iArrayLength; i++)
                    {
                        IntPtr lconnected;
                        AdsClass.AdsGetTableConnection(hArrTable[i], out lconnected);
                        // With the default hConnection of 0 nothing ever matches, so the method
                        // reports zero tables. Example: the engine returns 3 tables, 2 of them on
                        // connection 5, and hConnection is 5. Then ahTable[0] and ahTable[1] are
                        // set and iArrayLen becomes 2.
                        if (hConnection != 0 && hConnection == (int)lconnected)
                        {
                            ahTable[k] = (int)hArrTable[i];
                            k++;
                        }
                    }
                    iArrayLen = k;

                    // On success, the engine's code from AdsGetAllTables is returned and the
                    // per-table lookup codes are not checked.
                    return iResult;
                }
                catch (Exception)
                {

                }

            }
            // Reached only when an exception was caught. iArrayLen then keeps its input value, and
            // iResult is whatever the engine returned before the failure, or 0 if the exception
            // came first.
            return iResult;
        }

        /// <summary>
        /// Same in-place pattern as GetString. The result is cut to the returned length with
        /// dbfEncoding decoding, so every byte of the binary data comes back as one character.
        /// </summary>
        public int GetBinary(int hTable, string sFieldName, int lOffset, ref string sBuffer, int sLen)
        {

            unsafe
            {
                // A zero sLen makes the array empty, so indexing element 0 on the call throws
                // IndexOutOfRangeException before the engine is reached.
                byte[] sBufCheck = new byte[sLen];

                int iLen = sLen;
                int* pFieldLen = &iLen;
                // Passing element 0 by reference hands the engine the start of the byte array.
                // pFieldLen tells it how many bytes it may write there and carries back how many
                // it wrote.
                int iResult = AdsClass.AdsGetBinary((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), lOffset, out sBufCheck[0], pFieldLen);
                sLen = iLen;
                sBuffer = dbfEncoding.GetString(sBufCheck).Substring(0, sLen);
                return iResult;

            }
        }

        public int GetBinaryLength(int hTable, string sFieldName, ref int lLength)
        {
            // lLength is passed by ref straight through, so its value on entry reaches the engine
            // and the engine's answer overwrites it.
            return AdsClass.AdsGetBinaryLength((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), ref lLength);

        }

        public int GetConnectionType(int hCursor, int pusConnectType)
        {
            return AdsClass.AdsGetConnectionType((IntPtr)hCursor, out pusConnectType);
        }

        /// <summary>
        /// The ref parameter is handed on as out, so the connection type the engine writes lands
        /// directly in the caller's variable.
        /// </summary>
        public int GetConnectionType(int hConnect, ref int pusConnectType)
        {

            return AdsClass.AdsGetConnectionType((IntPtr)hConnect, out pusConnectType);

        }

        /// <summary>
        /// iLen sets the buffer size. The decoded sBuffer is not cut to the returned length, so it
        /// always holds iLen characters, and positions the engine left unwritten are NUL
        /// characters. iLen then receives the length the engine reported.
        /// </summary>
        public int GetDate(int hTable, string sFieldName, ref string sBuffer, ref int iLen)
        {
            byte[] bBuffer = new byte[iLen];
            IntPtr iOutLen = new IntPtr(iLen);
            int iResult = AdsClass.AdsGetDate((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), bBuffer, out iOutLen);
            sBuffer = new ASCIIEncoding().GetString(bBuffer);
            iLen = (int)iOutLen;
            return iResult;

        }

        /// <summary>
        /// Same as GetDate: llength is the capacity, and sDateFormat keeps all llength characters
        /// with trailing NULs where the engine wrote nothing.
        /// </summary>
        public int GetDateFormat(ref string sDateFormat, ref int llength)
        {


            unsafe
            {
                int iFormatLen = llength;
                byte[] bBuffer = new byte[llength];
                int* iFormLen = &iFormatLen;
                int iResult = AdsClass.AdsGetDateFormat(bBuffer, iFormLen);
                llength = iFormatLen;
                sDateFormat = new ASCIIEncoding().GetString(bBuffer);
                return iResult;
            }
        }

        /// <summary>
        /// The engine fills a single byte, so iUseDeleted always ends between 0 and 255.
        /// </summary>
        public int GetDeleted(ref int iUseDeleted)
        {
            byte[] cUseDeleted = new byte[1];
            int iResult = AdsClass.AdsGetDeleted(cUseDeleted);
            iUseDeleted = cUseDeleted[0];
            return iResult;

        }

        /// <summary>
        /// The engine writes into a local double through a pointer, and the value is copied to
        /// dValue only after the call returns.
        /// </summary>
        public int GetDouble(int hTable, string sFieldName, ref double dValue)
        {

            unsafe
            {
                double dCheckvalue;

                double* lvalue = &dCheckvalue;
                int iResult = AdsClass.AdsGetDouble((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), lvalue);
                dValue = dCheckvalue;
                return iResult;

            }
        }

        /// <summary>
        /// The engine writes a 32-bit int, which is widened to long. dValue therefore never exceeds
        /// the int range, even though the parameter is a long.
        /// </summary>
        public int GetLong(int hTable, string sFieldName, ref long dValue)
        {

            unsafe
            {
                int dCheckvalue;

                int* lvalue = &dCheckvalue;
                int iResult = AdsClass.AdsGetLong((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), lvalue);
                dValue = dCheckvalue;
                return iResult;
            }
        }

        /// <summary>
        /// sEpoch seeds the local the engine writes through, so if the engine leaves it unwritten
        /// the caller's value comes back unchanged.
        /// </summary>
        public int GetEpoch(ref int sEpoch)
        {
            unsafe
            {
                int et = sEpoch;
                int* iEpoch = &et;
                int iResult = AdsClass.AdsGetEpoch(iEpoch);
                sEpoch = et;
                return iResult;
            }

        }

        /// <summary>
        /// Same buffer rule as ExtractKey: the capacity handed to the engine is iBufferLen.
        /// </summary>
        public int GetErrorString(int lErrCode, ref string sBuffer, ref int iBufferLen)
        {


            unsafe
            {
                byte[] bErrCode = new byte[iBufferLen];
                new ASCIIEncoding().GetBytes(sBuffer, 0, Math.Min(sBuffer.Length, iBufferLen), bErrCode, 0);
                int iLen = iBufferLen;
                int* iErrLen = &iLen;
                int iResult = AdsClass.AdsGetErrorString(lErrCode, bErrCode, iErrLen);
                sBuffer = new ASCIIEncoding().GetString(bErrCode).Substring(0, iLen);
                iBufferLen = iLen;
                return iResult;
            }
        }

        public int GetFieldDecimals(int hTable, string sFieldName, ref int iDecimals)
        {
            IntPtr iDosDecCheck = IntPtr.Zero;
            int iResult = AdsClass.AdsGetFieldDecimals((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), out iDosDecCheck);
            iDecimals = (int)iDosDecCheck;
            return iResult;

        }

        public int GetFieldLength(int hTable, string sFieldName, ref int lFieldLength)
        {
            IntPtr iLengthChec = IntPtr.Zero;
            int iWResult = AdsClass.AdsGetFieldLength((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), out iLengthChec);
            lFieldLength = (int)iLengthChec;
            return iWResult;

        }

        /// <summary>
        /// The buffer is always 50 bytes, whatever iBufferLen holds on entry. iBufferLen is only an
        /// output, set to the length the engine returns. That length must not exceed 50, or
        /// Substring throws.
        /// </summary>
        public int GetFieldName(int hTable, int iFieldNum, ref string sFieldName, ref int iBufferLen)
        {

            unsafe
            {
                byte[] bFieldName = new byte[50];
                int iLen = 50;
                int* iFieldNamLen = &iLen;

                int iResult = AdsClass.AdsGetFieldName((IntPtr)hTable, iFieldNum, bFieldName, iFieldNamLen);

                sFieldName = new ASCIIEncoding().GetString(bFieldName).Substring(0, iLen);
                iBufferLen = iLen;
                return iResult;
            }
        }

        /// <summary>
        /// The field number comes back through an IntPtr out slot seeded from iNum and overwrites
        /// it.
        /// </summary>
        public int GetFieldNum(int hTable, string sFieldName, ref int iNum)
        {

            IntPtr iNum6 = (IntPtr)iNum;
            int iResult = AdsClass.AdsGetFieldNum((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), out iNum6);
            iNum = (int)iNum6;
            return iResult;

        }

        public int GetFieldOffset(int hTable, string sFieldName, ref int lOffset)
        {
            unsafe
            {
                int offset = lOffset;
                int* iOffset = &offset;
                int iResult = AdsClass.AdsGetFieldOffset((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), iOffset);
                lOffset = offset;
                return iResult;
            }
        }

        public int GetFieldType(int hTable, string FledName, ref int iType)
        {
            IntPtr iTypelocal = IntPtr.Zero;
            int iReturn = AdsClass.AdsGetFieldType((IntPtr)hTable, new ASCIIEncoding().GetBytes(FledName), out iTypelocal);
            iType = (int)iTypelocal;
            return iReturn;
        }

        /// <summary>
        /// iLen is the capacity on entry and the filter length on return. The text is cut to the
        /// returned length, so a returned length larger than the original capacity throws from
        /// Substring.
        /// </summary>
        public int GetFilter(int hTable, ref string sFilter, ref int iLen)
        {

            unsafe
            {
                byte[] bFilter = new byte[iLen];
                int iLenInt = iLen;
                int* piLen = &iLenInt;
                int iResult = AdsClass.AdsGetFilter((IntPtr)hTable, bFilter, piLen);
                iLen = iLenInt;

                sFilter = new ASCIIEncoding().GetString(bFilter).Substring(0, iLen);

                return iResult;
            }
        }

        /// <summary>
        /// The value stored on the handle comes back through an IntPtr out slot and is narrowed to
        /// int.
        /// </summary>
        public int GetHandleLong(int hObject, ref int lVal)
        {
            IntPtr hresult = IntPtr.Zero;
            int iResult = AdsClass.AdsGetHandleLong((IntPtr)hObject, out hresult);
            lVal = (int)hresult;
            return iResult;

        }

        /// <summary>
        /// iType seeds the local the engine writes through, so a value the engine does not set is
        /// returned unchanged.
        /// </summary>
        public int GetHandleType(int hObject, ref int iType)
        {
            unsafe
            {
                int hHandleType = iType;
                int* phHandleType = &hHandleType;
                int iResult = AdsClass.AdsGetHandleType((IntPtr)hObject, phHandleType);

                iType = hHandleType;
                return iResult;
            }
        }

        /// <summary>
        /// The capacity handed to the engine is iLen; see ExtractKey.
        /// </summary>
        public int GetIndexCondition(int hIndex, ref string sExpr, ref int iLen)
        {

            unsafe
            {
                byte[] bExpr = new byte[iLen];
                new ASCIIEncoding().GetBytes(sExpr, 0, Math.Min(sExpr.Length, iLen), bExpr, 0);
                int iLenInt = iLen;
                int* piLen = &iLenInt;
                int iResult = AdsClass.AdsGetIndexCondition((IntPtr)hIndex, bExpr, piLen);
                iLen = iLenInt;
                sExpr = new ASCIIEncoding().GetString(bExpr).Substring(0, iLen);

                return iResult;
            }
        }

        /// <summary>
        /// The capacity handed to the engine is pusLen. The result is not cut to pusLen, so any
        /// bytes the engine does not overwrite keep the characters copied from pucExpr.
        /// </summary>
        public int GetIndexExpr(int hIndex, ref string pucExpr, ref int pusLen)
        {

            unsafe
            {
                byte[] pucExpCheck = new byte[pusLen];
                new ASCIIEncoding().GetBytes(pucExpr, 0, Math.Min(pucExpr.Length, pusLen), pucExpCheck, 0);
                int pusLenCheck = pusLen;
                int* pcusLen = &pusLenCheck;
                int iResult = AdsClass.AdsGetIndexExpr((IntPtr)hIndex, pucExpCheck, pcusLen);
                pucExpr = new ASCIIEncoding().GetString(pucExpCheck);
                pusLen = pusLenCheck;
                return iResult;
            }
        }

        /// <summary>
        /// The order name is sent as ASCII bytes. The matching index handle replaces hIndex after
        /// the call.
        /// </summary>
        public int GetIndexHandle(int hTable, string sIndexOrder, ref int hIndex)
        {

            IntPtr hindex = IntPtr.Zero;
            IntPtr htableLocal = new IntPtr(hTable);
            byte[] bOrder = new ASCIIEncoding().GetBytes(sIndexOrder);
            int iResult = AdsClass.AdsGetIndexHandle(htableLocal, bOrder, out hindex);
            hIndex = (int)hindex;
            return iResult;

        }

        /// <summary>
        /// Same as GetIndexHandle, but the index is selected by its numeric position instead of by
        /// name.
        /// </summary>
        public int GetIndexHandleByOrder(int hTable, int iIndexOrder, ref int hIndex)
        {
            IntPtr hindex = (IntPtr)hIndex;
            int iResult = AdsClass.AdsGetIndexHandleByOrder((IntPtr)hTable, iIndexOrder, out hindex);
            hIndex = (int)hindex;
            return iResult;
        }

        /// <summary>
        /// Unlike GetIndexCondition, no input text is copied into the buffer first. Only iLen bytes
        /// of capacity reach the engine, and the name is cut to the length it returns.
        /// </summary>
        public int GetIndexName(int hIndex, ref string sName, ref int iLen)
        {

            unsafe
            {
                byte[] bName = new byte[iLen];
                int iLenInt = iLen;
                int* piLen = &iLenInt;
                int iResult = AdsClass.AdsGetIndexName((IntPtr)hIndex, bName, piLen);
                sName = new ASCIIEncoding().GetString(bName).Substring(0, iLenInt);
                iLen = iLenInt;
                return iResult;
            }
        }

        /// <summary>
        /// The order number comes back through an IntPtr slot seeded from iIndexOrder.
        /// </summary>
        public int GetIndexOrderByHandle(int hIndex, ref int iIndexOrder)
        {
            IntPtr hindex = (IntPtr)iIndexOrder;
            int iResult = AdsClass.AdsGetIndexOrderByHandle((IntPtr)hIndex, out hindex);
            iIndexOrder = (int)hindex;
            return iResult;
        }

        /// <summary>
        /// Reads the field through AdsGetDouble and casts the double to int, which truncates toward
        /// zero. A stored 7.8 yields 7, and -7.8 yields -7.
        /// </summary>
        public int Getint(int hTable, string sFieldName, ref int lValue)
        {

            unsafe
            {
                double dCheckValue = 0;
                double* lGetint = &dCheckValue;
                int iResult = AdsClass.AdsGetDouble((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), lGetint);
                lValue = (int)dCheckValue;
                return iResult;
            }
        }

        /// <summary>
        /// iLength is capacity-free here. It only seeds the local the engine writes the key length
        /// into.
        /// </summary>
        public int GetKeyLength(int hIndex, ref int iLength)
        {

            unsafe
            {
                int iKeyLength = iLength;
                int* piLength = &iKeyLength;
                int iResult = AdsClass.AdsGetKeyLength((IntPtr)hIndex, piLength);
                iLength = iKeyLength;

                return iResult;
            }
        }

        /// <summary>
        /// lKey is handed on as out, so the engine's key position goes directly into the caller's
        /// variable.
        /// </summary>
        public int GetKeyNum(int hIndex, int iFilterOption, ref int lKey)
        {

            return AdsClass.AdsGetKeyNum((IntPtr)hIndex, iFilterOption, out lKey);


        }

        /// <summary>
        /// lErrCode and the length are passed by ref. The text is cut to the length the engine
        /// returns, which must fit within the iBufferLen capacity.
        /// </summary>
        public int GetLastError(ref int lErrCode, ref string sBuffer, ref int iBufferLen)
        {

            byte[] bBuffer = new byte[iBufferLen];
            int iBuffLen = iBufferLen;

            int iResult = AdsClass.AdsGetLastError(ref lErrCode, bBuffer, ref iBuffLen);
            sBuffer = new ASCIIEncoding().GetString(bBuffer).Substring(0, iBuffLen);
            iBufferLen = iBuffLen;
            return iResult;
        }

        /// <summary>
        /// The logical value arrives through an IntPtr out slot and is narrowed to int.
        /// </summary>
        public int GetLogical(int hTable, string sFieldName, ref int bValue)
        {
            IntPtr bOut = IntPtr.Zero;
            int iResult = AdsClass.AdsGetLogical((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), out bOut);
            bValue = (int)bOut;
            return iResult;
        }

        /// <summary>
        /// iType and, in GetMemoLength, lLength are passed by ref straight through to the engine.
        /// </summary>
        public int GetMemoDataType(int hTable, string sFieldName, ref int iType)
        {
            return AdsClass.AdsGetMemoDataType((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), ref iType);

        }

        public int GetMemoLength(int hTable, string sFieldName, ref int lLength)
        {
            return AdsClass.AdsGetMemoLength((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), ref lLength);
        }

        /// <summary>
        /// The field count comes back through an IntPtr out slot and is narrowed to int.
        /// </summary>
        public int GetNumFields(int hTable, ref int iCount)
        {
            IntPtr iCountLocal = IntPtr.Zero;
            int iResult = AdsClass.AdsGetNumFields((IntPtr)hTable, out iCountLocal);
            iCount = (int)iCountLocal;
            return iResult;

        }

        public int GetNumLocks(int hTable, ref int lNum)
        {

            return AdsClass.AdsGetNumLocks((IntPtr)hTable, out lNum);


        }

        public int GetNumOpenTables(ref int iNum)
        {
            return AdsClass.AdsGetNumOpenTables(out iNum);
        }

        /// <summary>
        /// sLength is the capacity. sRec is not cut to the returned length, so it holds sLength
        /// characters, and bytes the engine did not fill decode as NUL.
        /// </summary>
        public int GetRecord(int hTable, ref string sRec, ref int sLength)
        {

            unsafe
            {
                byte[] RecCheck = new byte[sLength];

                int isLength = sLength;
                int* psLength = &isLength;
                int iResult = AdsClass.AdsGetRecord((IntPtr)hTable, RecCheck, psLength);
                sRec = new ASCIIEncoding().GetString(RecCheck);
                sLength = isLength;
                return iResult;
            }
        }

        /// <summary>
        /// The count arrives through an IntPtr out slot and is narrowed to int. iFilterOption
        /// passes through unchanged.
        /// </summary>
        public int GetRecordCount(int hTable, int iFilterOption, ref int lCount)
        {

            IntPtr iCount = IntPtr.Zero;
            int iResult = AdsClass.AdsGetRecordCount((IntPtr)hTable, iFilterOption, out iCount);
            lCount = (int)iCount;
            return iResult;
        }

        /// <summary>
        /// lLength seeds the local the engine writes the record length into.
        /// </summary>
        public int GetRecordLength(int hTable, ref int lLength)
        {
            unsafe
            {
                int iRecLen = lLength;
                int* plRecLen = &iRecLen;
                int iResult = AdsClass.AdsGetRecordLength((IntPtr)hTable, plRecLen);
                lLength = iRecLen;
                return iResult;
            }

        }

        /// <summary>
        /// Same out-slot pattern as GetRecordCount, returning the current record number.
        /// </summary>
        public int GetRecordNum(int hTable, int iFilterOption, ref int lRec)
        {
            IntPtr iRecord = IntPtr.Zero;
            int iResult = AdsClass.AdsGetRecordNum((IntPtr)hTable, iFilterOption, out iRecord);
            lRec = (int)iRecord;
            return iResult;

        }

        /// <summary>
        /// Any position above 1 replaces the engine's code with 999, while lPos still receives the
        /// value. Example: a returned 1.2 makes the method return 999 with lPos set to 1.2, and 0.5
        /// returns the engine's code unchanged.
        /// </summary>
        public int GetRelKeyPos(int hIndex, ref double lPos)
        {
            int iResult = 0;
            unsafe
            {

                double pos = lPos;
                double* relkeypos = &pos;
                iResult = AdsClass.AdsGetRelKeyPos((IntPtr)hIndex, relkeypos);
                lPos = pos;
                if (lPos > 1) iResult = 999;

            }
            return iResult;

        }

        /// <summary>
        /// iBufferLen is the capacity in and the scope length out, and sScope is cut to that
        /// length.
        /// </summary>
        public int GetScope(int hIndex, int iScopeOption, ref string sScope, ref int iBufferLen)
        {

            unsafe
            {
                byte[] bBuffer = new byte[iBufferLen];
                int iBuffLen = iBufferLen;
                int* iPBuffLen = &iBuffLen;
                int iResult = AdsClass.AdsGetScope((IntPtr)hIndex, iScopeOption, bBuffer, iPBuffLen);
                sScope = new ASCIIEncoding().GetString(bBuffer).Substring(0, iBuffLen);
                iBufferLen = iBuffLen;
                return iResult;


            }
        }

        /// <summary>
        /// Both lengths are passed by ref straight to the engine. Each carries its buffer's
        /// capacity in and the written length out, and each string is cut to its own returned
        /// length. lTime passes through by ref.
        /// </summary>
        public int GetServerTime(int hConnect, ref string sDateBuf, ref int iDateBufLen, ref int lTime, ref string sTimeBuf, ref int iTimeBufLen)
        {


            unsafe
            {
                byte[] bDate = new byte[iDateBufLen];
                byte[] bTime = new byte[iTimeBufLen];
                int iResult = AdsClass.AdsGetServerTime((IntPtr)hConnect, bDate, ref iDateBufLen, ref lTime, bTime, ref iTimeBufLen);
                sDateBuf = new ASCIIEncoding().GetString(bDate).Substring(0, iDateBufLen);
                sTimeBuf = new ASCIIEncoding().GetString(bTime).Substring(0, iTimeBufLen);
                return iResult;
            }
        }

        /// <summary>
        /// Same as Getint: the field is read as a double and truncated toward zero into iValue.
        /// </summary>
        public int GetShort(int hTable, string sFieldName, ref int iValue)
        {


            unsafe
            {
                double dCheckValue = 0;

                double* lGetint = &dCheckValue;
                int iResult = AdsClass.AdsGetDouble((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), lGetint);
                iValue = (int)dCheckValue;
                return iResult;
            }
        }

        /// <summary>
        /// iLen goes by ref directly, so it is both the capacity of bSQL and the length that sSQL
        /// is cut to.
        /// </summary>
        public int GetSQLStatement(int lStatement, ref string sSQL, ref int iLen)
        {

            byte[] bSQL = new byte[iLen];
            int iResult = AdsClass.AdsGetSQLStatement((IntPtr)lStatement, bSQL, ref iLen);
            sSQL = new ASCIIEncoding().GetString(bSQL).Substring(0, iLen);

            return iResult;

        }

        /// <summary>
        /// lStatement is handed on as out and receives the statement that owns the cursor.
        /// </summary>
        public int GetSQLStatementHandle(int hCursor, ref int lStatement)
        {
            return AdsClass.AdsGetSQLStatementHandle((IntPtr)hCursor, out lStatement);


        }

        /// <summary>
        /// Unlike GetBinary, the decoded text is not cut. sBuffer always holds lLen characters from
        /// dbfEncoding, and trailing positions the engine did not write are NUL. lLen then receives
        /// the engine's length. A zero lLen throws on bBuffer[0] before the call.
        /// </summary>
        public int GetString(int hTable, string sFieldName, ref string sBuffer, ref int lLen, int iOption)
        {

            unsafe
            {
                byte[] bBuffer = new byte[lLen];
                int iLen = lLen;
                int* piLen = &iLen;


                int iResult = AdsClass.AdsGetString((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), out bBuffer[0], piLen, (UInt16)iOption);
                sBuffer = dbfEncoding.GetString(bBuffer);
                lLen = iLen;
                return iResult;
            }
        }

        /// <summary>
        /// The capacity handed to the engine is iLen.
        /// </summary>
        public int GetTableAlias(int hTable, ref string sAlias, ref int iLen)
        {

            byte[] bAlias = new byte[iLen];
            new ASCIIEncoding().GetBytes(sAlias, 0, Math.Min(sAlias.Length, iLen), bAlias, 0);
            int iLenInt = iLen;
            int iResult = AdsClass.AdsGetTableAlias((IntPtr)hTable, bAlias, out iLenInt);
            sAlias = new ASCIIEncoding().GetString(bAlias).Substring(0, iLenInt);
            iLen = iLenInt;

            return iResult;

        }

        /// <summary>
        /// iLen is the capacity in and the name length out, and sName is cut to that length.
        /// iOptions passes through unchanged.
        /// </summary>
        public int GetTableFileName(int hTable, int iOptions, ref string sName, ref int iLen)
        {
            unsafe
            {


                int iLenInt = iLen;
                int* plen = &iLenInt;
                byte[] bName = new byte[iLen];
                int iResult = AdsClass.AdsGetTableFilename((IntPtr)hTable, iOptions, bName, plen);
                sName = new ASCIIEncoding().GetString(bName).Substring(0, iLenInt); ;
                iLen = iLenInt;
                return iResult;

            }
        }

        /// <summary>
        /// The name is sent as ASCII bytes. The table handle found replaces hTable.
        /// </summary>
        public int GetTableHandle(string sName, ref int hTable)
        {
            IntPtr resulthTable = (IntPtr)hTable;
            int iResult = AdsClass.AdsGetTableHandle(new ASCIIEncoding().GetBytes(sName), out resulthTable);
            hTable = (int)resulthTable;
            return iResult;


        }

        /// <summary>
        /// lOptions is handed on as out and receives the table's open options.
        /// </summary>
        public int GetTableOpenOptions(int hTable, ref int lOptions)
        {
            return AdsClass.AdsGetTableOpenOptions((IntPtr)hTable, out lOptions);

        }

        /// <summary>
        /// The major and minor values pass through 32-bit buffers and the description length
        /// through a 16-bit buffer that carries iDescLen in. The description is cut to the returned
        /// length, which must not exceed iDescLen.
        /// </summary>
        public int GetVersion(ref int lMajor, ref int lMinor, ref string sLetter, ref string sDesc, ref int iDescLen)
        {
            byte[] lMAjorcheck = new byte[4];
            byte[] lMInorCheck = new byte[4];
            byte[] lletter = new byte[1];
            byte[] ldesc = new byte[iDescLen];
            // The cast keeps only the low 16 bits, while ldesc was sized from the full int.
            // Example: an iDescLen of 70000 tells the engine 4464, even though the buffer holds
            // 70000 bytes.
            byte[] liDescLen = BitConverter.GetBytes((ushort)iDescLen);

            int iResult = AdsClass.AdsGetVersion(lMAjorcheck, lMInorCheck, lletter, ldesc, liDescLen);
            sDesc = new ASCIIEncoding().GetString(ldesc).Substring(0, (int)BitConverter.ToUInt16(liDescLen, 0));
            lMajor = BitConverter.ToInt32(lMAjorcheck, 0);
            lMinor = BitConverter.ToInt32(lMInorCheck, 0);
            sLetter = new ASCIIEncoding().GetString(lletter);
            iDescLen = (int)BitConverter.ToUInt16(liDescLen, 0);
            return iResult;

        }

        public int GotoBottom(int hObj)
        {
            return AdsClass.AdsGotoBottom((IntPtr)hObj);
        }

        public int GotoRecord(int hTable, int lRec)
        {
            return AdsClass.AdsGotoRecord((IntPtr)hTable, lRec);
        }

        public int GotoTop(int hObj)
        {
            return AdsClass.AdsGotoTop((IntPtr)hObj);
        }

        public int IsEmpty(int hTable, string sFieldName, ref int bEmpty)
        {
            // 99 acts as a marker. bEmpty is overwritten only when the engine reports 0 or 1, so
            // any other value leaves the caller's bEmpty as it was.
            ushort ubEmpty = 99;
            int iResult = AdsClass.AdsIsEmpty((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFieldName), out ubEmpty);
            bEmpty = (ubEmpty == 0 || ubEmpty == 1) ? Convert.ToInt32(ubEmpty) : bEmpty;
            return iResult;
        }

        public int IsFound(int hObj, ref int bFound)
        {
            // bFound goes by ref straight to the engine.
            return AdsClass.AdsIsFound((IntPtr)hObj, ref bFound);
        }

        /// <summary>
        /// The flag comes back through an IntPtr out slot and is narrowed to int.
        /// IsIndexDescending, IsIndexUnique and IsIndexCustom follow the same pattern.
        /// </summary>
        public int IsIndexCompound(int hIndex, ref int bCompound)
        {
            IntPtr iCompound = IntPtr.Zero;
            int iResult = AdsClass.AdsIsIndexCompound((IntPtr)hIndex, out iCompound);
            bCompound = (int)iCompound;
            return iResult;

        }

        public int IsIndexDescending(int hIndex, ref int bDescending)
        {
            IntPtr idescending = IntPtr.Zero;
            int iResult = AdsClass.AdsIsIndexDescending((IntPtr)hIndex, out idescending);
            bDescending = (int)idescending;
            return iResult;

        }

        public int IsRecordDeleted(int hTalbe, ref int bDeleted)
        {
            // 99 seeds the flag. The value is copied out unconditionally, so if the engine leaves
            // the slot unwritten, bDeleted becomes 99. IsRecordVisible works the same way.
            ushort iBDeleted = 99;
            int iResult = AdsClass.AdsIsRecordDeleted((IntPtr)hTalbe, ref iBDeleted);
            bDeleted = Convert.ToInt32(iBDeleted);
            return iResult;
        }

        public int IsRecordVisible(int hTable, ref int bVisible)
        {
            ushort iBvisible = 99;
            int iResult = AdsClass.AdsIsRecordVisible((IntPtr)hTable, ref iBvisible);
            bVisible = Convert.ToInt32(iBvisible);
            return iResult;
        }

        public int IsTableEncrypted(int hTable, ref int bEncrypted)
        {

            unsafe
            {
                // bEncrypted seeds the local the engine writes through.
                int benc = bEncrypted;
                int* pEncrypted = &benc;
                int iResult = AdsClass.AdsIsTableEncrypted((IntPtr)hTable, pEncrypted);
                bEncrypted = benc;
                return iResult;

            }
        }

        public int IsTableLocked(int hTable, ref int bLocked)
        {
            return AdsClass.AdsIsTableLocked((IntPtr)hTable, ref bLocked);


        }

        /// <summary>
        /// The expression goes to AdsClass as a string rather than ASCII bytes. The found flag
        /// returns through an IntPtr slot.
        /// </summary>
        public int Locate(int hTable, string sExpr, int bForward, ref int bFound)
        {
            IntPtr iFound;
            int iResult = AdsClass.AdsLocate((IntPtr)hTable, sExpr, bForward, out iFound);
            bFound = (int)iFound;
            return iResult;


        }

        public int LockRecord(int hTable, int lRec)
        {
            return AdsClass.AdsLockRecord((IntPtr)hTable, lRec);
        }

        public int LockTable(int hTable)
        {
            return AdsClass.AdsLockTable((IntPtr)hTable);
        }

        /// <summary>
        /// Reads the server configuration into BrideVio structures, then copies each field into the
        /// DataStructures types the interface exposes, and finally reports the sizes the engine
        /// returned.
        /// </summary>
        public int MgGetConfigInfo(int hConnect, ref Obdalin.Database.Class.DataStructures.PARAM_CONFIG pStructConfig, ref int iSizeStructConfig, ref Obdalin.Database.Class.DataStructures.MGMT_CONFIG_MEMORY pStructMemory, ref int iSizeStructMemory)
        {

            unsafe
            {
                BrideVio.STRUCT_MGMT_CONFIG_MEMORY pStructMemoryLocal = new BrideVio.STRUCT_MGMT_CONFIG_MEMORY();
                BrideVio.STRUCT_PARAM_CONFIG pStructConfigLocal = new BrideVio.STRUCT_PARAM_CONFIG();

                // The engine receives the byte size of each structure as its capacity. Config is
                // measured with Marshal.SizeOf and memory with sizeof, and both counts may be
                // rewritten by the engine.
                int iSizeStructConfigLocal = Marshal.SizeOf(typeof(BrideVio.STRUCT_PARAM_CONFIG));
                int* piSizeStructConfig = &iSizeStructConfigLocal;
                int iSizeStructMemoryLocal = sizeof(BrideVio.STRUCT_MGMT_CONFIG_MEMORY);
                int* piSizeStructMemory = &iSizeStructMemoryLocal;
                int iResult = AdsClass.AdsMgGetConfigInfo((IntPtr)hConnect, out pStructConfigLocal, piSizeStructConfig, out pStructMemoryLocal, piSizeStructMemory);
                pStructConfig.iNumBurstPackets = pStructConfigLocal.iNumBurstPackets;
                pStructConfig.iNumReceiveECBs = pStructConfigLocal.iNumSendECBs;
                pStructConfig.lErrorLogMax = pStructConfigLocal.lErrorLogMax;
                pStructConfig.lNumConnections = pStructConfigLocal.lNumConnections;
                pStructConfig.lNumIndexes = pStructConfigLocal.lNumIndexes;
                pStructConfig.lNumLocks = pStructConfigLocal.lNumLocks;
                pStructConfig.lNumTables = pStructConfigLocal.lNumTables;
                pStructConfig.lNumTPSHeaderElems = pStructConfigLocal.lNumTPSHeaderElems;
                pStructConfig.lNumTPSMemoTransElems = pStructConfigLocal.lNumTPSMemoTransElems;
                pStructConfig.lNumTPSVisibilityElems = pStructConfigLocal.lNumTPSVisibilityElems;
                pStructConfig.lNumWorkAreas = pStructConfigLocal.lNumWorkAreas;
                pStructConfig.lStatDumpInterval = pStructConfigLocal.lStatDumpInterval;
                pStructConfig.lUsersBufferSize = pStructConfigLocal.lUsersBufferSize;
                pStructConfig.ucDisplayNWLoginNames = pStructConfigLocal.ucDisplayNWLoginNames;
                pStructConfig.ucFlushEveryUpdate = pStructConfigLocal.ucFlushEveryUpdate;
                pStructConfig.ucReserved1 = pStructConfigLocal.ucReserved1;
                pStructConfig.ucReserved2 = pStructConfigLocal.ucReserved2;
                pStructConfig.ucReserved3 = pStructConfigLocal.ucReserved3;
                pStructConfig.ucReserved4 = pStructConfigLocal.ucReserved4;

                pStructConfig.ucUseDynamicAOFs = pStructConfigLocal.ucUseDynamicAOFs;
                pStructConfig.ucUseInternet = pStructConfigLocal.ucUseInternet;
                pStructConfig.ucUseIPProtocol = pStructConfigLocal.ucUseIPProtocol;
                pStructConfig.ucUseSemaphoreFiles = pStructConfigLocal.ucUseSemaphoreFiles;
                pStructConfig.ulFlushFrequency = pStructConfigLocal.ulFlushFrequency;
                pStructConfig.ulGhostTimeout = pStructConfigLocal.ulGhostTimeout;
                pStructConfig.ulInternetKeepAlive = pStructConfigLocal.ulInternetKeepAlive;
                pStructConfig.ulKeepAliveTimeOut = pStructConfigLocal.ulKeepAliveTimeOut;
                pStructConfig.usInternetPort = pStructConfigLocal.usInternetPort;
                pStructConfig.usMaxConnFailures = pStructConfigLocal.usMaxConnFailures;
                pStructConfig.usNumWorkerThreads = pStructConfigLocal.usNumWorkerThreads;
                pStructConfig.usReceiveIPPort = pStructConfigLocal.usReceiveIPPort;
                pStructConfig.usSendIPPort = pStructConfigLocal.usSendIPPort;
                pStructConfig.usSortBuffSize = pStructConfigLocal.usSortBuffSize;
                pStructMemory.ulConnectionMem = pStructMemoryLocal.ulConnectionMem;
                pStructMemory.ulIndexMem = pStructMemoryLocal.ulIndexMem;
                pStructMemory.ulLockMem = pStructMemoryLocal.ulLockMem;
                pStructMemory.ulReceiveEcbMem = pStructMemoryLocal.ulReceiveEcbMem;
                pStructMemory.ulSendEcbMem = pStructMemoryLocal.ulSendEcbMem;
                pStructMemory.ulTableMem = pStructMemoryLocal.ulTableMem;
                pStructMemory.ulTotalConfigMem = pStructMemoryLocal.ulTotalConfigMem;
                pStructMemory.ulTPSHeaderElemMem = pStructMemoryLocal.ulTPSHeaderElemMem;
                pStructMemory.ulTPSMemoTransElemMem = pStructMemoryLocal.ulTPSMemoTransElemMem;
                pStructMemory.ulTPSVisibilityElemMem = pStructMemoryLocal.ulTPSVisibilityElemMem;
                pStructMemory.ulUserBufferMem = pStructMemoryLocal.ulUserBufferMem;
                pStructMemory.ulWorkAreaMem = pStructMemoryLocal.ulWorkAreaMem;
                pStructMemory.ulWorkerThreadMem = pStructMemoryLocal.ulWorkerThreadMem;
                // The sizes copied back are the engine's values, so they can differ from what was
                // passed in.
                iSizeStructMemory = iSizeStructMemoryLocal;
                iSizeStructConfig = iSizeStructConfigLocal;
                return iResult;

            }
        }

        /// <summary>
        /// The engine fills a buffer of iArrayLen slots with the handles of the indexes it opened
        /// from file sName.
        /// </summary>
        public int OpenIndex(int hTable, string sName, ref int[] ahIndex, ref int iArrayLen)
        {

            unsafe
            {
                int iIndexArray = iArrayLen;
                IntPtr[] hIndex = new IntPtr[iIndexArray];

                int* piarray = &iIndexArray;

                int iResult = AdsClass.AdsOpenIndex((IntPtr)hTable, new ASCIIEncoding().GetBytes(sName), hIndex, piarray);
                iArrayLen = (int)piarray;
                List<int> listIndex = new List<int>();
                // Stops at the first zero handle or the end of the buffer. Example: a 4-slot
                // buffer holding [11, 12, 0, 0] yields ahIndex {11, 12} and iArrayLen 2.
                for (int i = 0; i < hIndex.Count() && (int)hIndex[i] != 0; i++)
                {
                    listIndex.Add((int)hIndex[i]);
                }

                // The caller's array is replaced by a new one, so its previous length does not
                // matter and a null array is allowed.
                ahIndex = listIndex.ToArray();


                iArrayLen = listIndex.Count;
                return iResult;

            }
        }

        /// <summary>
        /// Name and alias pass to AdsClass as strings, and the character type is narrowed to
        /// UInt16. The new table handle is narrowed to int.
        /// </summary>
        public int OpenTable(int hConnect, string sNAme, string sAlias, int iTableType, int iChartType, int iLockType, int iCheckRights, int lOptions, ref int hTable)
        {
            IntPtr hresult = IntPtr.Zero;
            int iResult = AdsClass.AdsOpenTable((IntPtr)hConnect, sNAme, sAlias, iTableType, (UInt16)iChartType, iLockType, iCheckRights, lOptions, out hresult);
            hTable = (int)hresult;
            return iResult;

        }

        public int PackTable(int hTable)
        {
            return AdsClass.AdsPackTable((IntPtr)hTable);
        }

        /// <summary>
        /// The SQL text goes to AdsClass as a string rather than ASCII bytes.
        /// </summary>
        public int PrepareSQL(int lStatement, string sSQL)
        {
            return AdsClass.AdsPrepareSQL((IntPtr)lStatement, sSQL);

        }

        public int RegisterCallbackFunction(int lCallBack, int lIdCallBack)
        {
            return AdsClass.AdsRegisterCallbackFunction(lCallBack, lIdCallBack);
        }

        /// <summary>
        /// The int is widened to IntPtr, so it has to hold an address the engine can call.
        /// </summary>
        public int RegisterSQLAbortFunc(int lpfnCallback)
        {
            return AdsClass.AdsRegisterSQLAbortFunc((IntPtr)lpfnCallback);
        }

        public int Reindex(int hTable)
        {
            return AdsClass.AdsReindex((IntPtr)hTable);
        }

        public int SaveRecord(int hTable)
        {
            return 999;
        }

        /// <summary>
        /// The key becomes ASCII bytes, but iKeyLen is passed as given rather than derived from
        /// those bytes. The found flag returns through an IntPtr slot seeded from bFound.
        /// </summary>
        public int Seek(int hIndex, string sKey, int iKeyLen, int iDataType, int iSeekType, ref int bFound)
        {
            IntPtr iFound = (IntPtr)bFound;
            int iResult = AdsClass.AdsSeek((IntPtr)hIndex, new ASCIIEncoding().GetBytes(sKey), iKeyLen, iDataType, iSeekType, out iFound);
            bFound = (int)iFound;
            return iResult;

        }

        /// <summary>
        /// The filter goes to AdsClass as a string. In contrast, SetFilter converts its filter to
        /// ASCII bytes first.
        /// </summary>
        public int SetAOF(int hTable, string sFilter, int iResolve)
        {

            return AdsClass.AdsSetAOF((IntPtr)hTable, sFilter, iResolve);

        }

        public int SetBinary(int hTable, string sFldName, int iBinaryType, int lTotalLength, int lOffset, string sBuf, int lLen)
        {
            // With dbfEncoding each character maps to one byte, so an lLen equal to sBuf.Length
            // matches the buffer. Example: "Café" gives 4 bytes.
            return AdsClass.AdsSetBinary((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFldName), iBinaryType, lTotalLength, lOffset, dbfEncoding.GetBytes(sBuf), lLen);
        }

        public int SetDate(int hObj, string sFieldName, string sValue, int iLen)
        {
            // Value and field name are both sent as ASCII bytes, and iLen is passed as given.
            return AdsClass.AdsSetDate((IntPtr)hObj, new ASCIIEncoding().GetBytes(sFieldName), new ASCIIEncoding().GetBytes(sValue), iLen);

        }

        public int SetDateFormat(string sFormat)
        {
            return AdsClass.AdsSetDateFormat(new ASCIIEncoding().GetBytes(sFormat));

        }

        public int SetDouble(int hObj, string FieldName, double dValue)
        {
            return AdsClass.AdsSetDouble((IntPtr)hObj, new ASCIIEncoding().GetBytes(FieldName), dValue);

        }

        public int SetEpoch(int iCentury)
        {
            return AdsClass.AdsSetEpoch(iCentury);

        }

        public int SetFilter(int hTable, string sFilter)
        {
            return AdsClass.AdsSetFilter((IntPtr)hTable, new ASCIIEncoding().GetBytes(sFilter));


        }

        public int SetHandleLong(int hObj, int lVal)
        {
            return AdsClass.AdsSetHandleLong((IntPtr)hObj, lVal);

        }

        /// <summary>
        /// The int value is written through AdsSetDouble. Every int converts to double exactly, so
        /// no precision is lost. SetShort uses the same route.
        /// </summary>
        public int Setint(int hObj, string sFieldName, int lValue)
        {
            return AdsClass.AdsSetDouble((IntPtr)hObj, new ASCIIEncoding().GetBytes(sFieldName), lValue);

        }

        public int SetJulian(int hObj, string sFieldName, int lDate)
        {
            return AdsClass.AdsSetJulian((IntPtr)hObj, new ASCIIEncoding().GetBytes(sFieldName), lDate);

        }

        public int SetLogical(int hObj, string sFieldName, int bValue)
        {
            return AdsClass.AdsSetLogical((IntPtr)hObj, new ASCIIEncoding().GetBytes(sFieldName), bValue);
        }

        public int SetLong(int hOBj, string FieldName, int value)
        {
            // The cast keeps the bit pattern, so -1 arrives as 4294967295. The field name goes to
            // AdsClass as a string.
            uint uvalue = (uint)value;

            return AdsClass.AdsSetLong((IntPtr)hOBj, FieldName, uvalue);


        }

        public int SetOptimizedAdd(bool value)
        {
            return 999;
        }

        public int SetOptimizedPut(bool value)
        {
            return 999;
        }

        public int SetRecord(int hObj, string sRec, int lLen)
        {
            // The record is sent as ASCII bytes, and lLen is passed as given rather than taken
            // from the byte count.
            return AdsClass.AdsSetRecord((IntPtr)hObj, new ASCIIEncoding().GetBytes(sRec), lLen);
        }

        public int SetScope(int hIndex, int iScopeOption, string sScope, int iScopeLen, int iDataType)
        {
            // The scope option is narrowed to UInt16. The scope text becomes ASCII bytes, and its
            // length and data type pass through unchanged.
            return AdsClass.AdsSetScope((IntPtr)hIndex, (UInt16)iScopeOption, new ASCIIEncoding().GetBytes(sScope), iScopeLen, iDataType);
        }

        public int SetServerType(int sServerOptions)
        {
            return AdsClass.AdsSetServerType(sServerOptions);

        }

        public int SetShort(int hObj, string sFieldName, int iValue)
        {
            return AdsClass.AdsSetDouble((IntPtr)hObj, new ASCIIEncoding().GetBytes(sFieldName), iValue);

        }

        public int SetString(int hObj, string sFieldName, string sBuf, int lLen)
        {
            IntPtr FieldLength = IntPtr.Zero;
            AdsClass.AdsGetFieldLength((IntPtr)hObj, new ASCIIEncoding().GetBytes(sFieldName), out FieldLength);
            Byte[] bFormat = new byte[FieldLength.ToInt32()];

            // A null buffer is treated as empty, so the field is written with length 0 instead of
            // throwing.
            if (sBuf == null) sBuf = string.Empty;
            // The text is encoded as UTF-8 and then converted to code page 1252. Characters 1252
            // cannot represent are replaced, so they do not round-trip.
            bFormat = new UTF8Encoding().GetBytes(sBuf);
            bFormat = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding(1252), bFormat);

            // The length passed is the string's character count. It matches the converted bytes
            // when each character takes one byte in 1252, as in "Café", which gives 4 characters
            // and 4 bytes.
            return AdsClass.AdsSetString((IntPtr)hObj, new ASCIIEncoding().GetBytes(sFieldName), bFormat, sBuf.Length);
        }

        public int ShowDeleted(int bShowDeleted)
        {
            return AdsClass.AdsShowDeleted(bShowDeleted);

        }

        public int Skip(int hObj, int lRecs)
        {
            return AdsClass.AdsSkip((IntPtr)hObj, lRecs);

        }

        public int StmtEnableEncryption(int lStatement, string sPassword)
        {
            // The password is sent as ASCII bytes, so non-ASCII characters become '?' and the
            // engine sees a different password.
            return AdsClass.AdsStmtEnableEncryption((IntPtr)lStatement, new ASCIIEncoding().GetBytes(sPassword));
        }

        public int StmtSetTableCharType(int lStatement, int iChartType)
        {
            return AdsClass.AdsStmtSetTableCharType((IntPtr)lStatement, iChartType);
        }

        public int StmtSetTableLockType(int lStatement, int iLockType)
        {
            return AdsClass.AdsStmtSetTableLockType((IntPtr)lStatement, iLockType);

        }

        public int StmtSetTablePassword(int lStatement, string sTableName, string sPassword)
        {
            // Table name and password are both converted to ASCII bytes, with the same '?'
            // replacement.
            return AdsClass.AdsStmtSetTablePassword((IntPtr)lStatement, new ASCIIEncoding().GetBytes(sTableName), new ASCIIEncoding().GetBytes(sPassword));
        }

        public int StmtSetTableReadOnly(int lStatement, int iReadOnly)
        {
            return AdsClass.AdsStmtSetTableReadOnly((IntPtr)lStatement, iReadOnly);
        }

        public int StmtSetTableRights(int lStatement, int iCheckRights)
        {
            return AdsClass.AdsStmtSetTableRights((IntPtr)lStatement, iCheckRights);

        }

        public int StmtSetTableType(int lStatement, int iTableType)
        {
            return AdsClass.AdsStmtSetTableType((IntPtr)lStatement, iTableType);
        }

        public int UnlockRecord(int hTable, int lRec)
        {
            return AdsClass.AdsUnlockRecord((IntPtr)hTable, lRec);
        }

        public int UnlockTable(int hTable)
        {
            return AdsClass.AdsUnlockTable((IntPtr)hTable);
        }

        public int ZapTable(int hTable)
        {
            return AdsClass.AdsZapTable((IntPtr)hTable);
        }
        /// <summary>
        /// File.Delete does not throw when the file is absent, so a missing table still returns
        /// true. Any exception, such as a locked or protected file, returns false.
        /// </summary>
        public bool DropTable(string table)
        {
            try
            {
                System.IO.File.Delete(table);
            }
            catch (Exception)
            {

                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills a BrideVio structure from the engine and copies its scalar field and each fixed
        /// byte buffer into the caller's DataStructures value. iStructSize goes by ref as capacity
        /// in and size out.
        /// </summary>
        public int MgGetInstallInfo(int hMgmtConnect, ref Obdalin.Database.Class.DataStructures.MGMT_INSTALL_INFO pInstallInfo, ref int iStructSize)
        {
            unsafe
            {
                BrideVio.STRUCT_MGMT_INSTALL_INFO pMgmt_Info = new BrideVio.STRUCT_MGMT_INSTALL_INFO();
                int iResult = AdsClass.AdsMgGetInstallInfo((IntPtr)hMgmtConnect, ref pMgmt_Info, ref iStructSize);
                pInstallInfo.ulUserOption = pMgmt_Info.ulUserOption;
                // The copy length is taken from the caller's array, so each array in pInstallInfo
                // must already be allocated. A null array throws when its Length is read.
                fixed (byte* bRegistered = &pMgmt_Info.aucRegisteredOwner[0])
                {
                    Marshal.Copy((IntPtr)bRegistered, pInstallInfo.aucRegisteredOwner, 0, pInstallInfo.aucRegisteredOwner.Length);
                }

                fixed (byte* bVersionStr = &pMgmt_Info.aucVersionStr[0])
                {
                    Marshal.Copy((IntPtr)bVersionStr, pInstallInfo.aucVersionStr, 0, pInstallInfo.aucVersionStr.Length);
                }

                fixed (byte* bSerialNumber = &pMgmt_Info.aucSerialNumber[0])
                {
                    Marshal.Copy((IntPtr)bSerialNumber, pInstallInfo.aucSerialNumber, 0, pInstallInfo.aucSerialNumber.Length);
                }

                fixed (byte* bOemCharName = &pMgmt_Info.aucOemCharName[0])
                {
                    Marshal.Copy((IntPtr)bOemCharName, pInstallInfo.aucOemCharName, 0, pInstallInfo.aucOemCharName.Length);
                }

                fixed (byte* bInstallDate = &pMgmt_Info.aucInstallDate[0])
                {
                    Marshal.Copy((IntPtr)bInstallDate, pInstallInfo.aucInstallDate, 0, pInstallInfo.aucInstallDate.Length);
                }

                fixed (byte* bEvalExpireDate = &pMgmt_Info.aucEvalExpireDate[0])
                {
                    Marshal.Copy((IntPtr)bEvalExpireDate, pInstallInfo.aucEvalExpireDate, 0, pInstallInfo.aucEvalExpireDate.Length);
                }

                fixed (byte* bAnsiCharName = &pMgmt_Info.aucAnsiCharName[0])
                {
                    Marshal.Copy((IntPtr)bAnsiCharName, pInstallInfo.aucAnsiCharName, 0, pInstallInfo.aucAnsiCharName.Length);
                }
                return iResult;
            }
        }

        public bool TableExists(string file)
        {
            // File.Exists returns false instead of throwing for a missing file, an empty or
            // invalid path, or one the process cannot access.
            return System.IO.File.Exists(file);
        }

        public bool TableCopy(string fileOrigin, string fileDest, bool overWrite)
        {
            try
            {
                // Returns false on any exception, including an existing destination when overWrite
                // is false.
                System.IO.File.Copy(fileOrigin, fileDest, overWrite);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        public string GetTableCreateDate(string fileName)
        {

            if (System.IO.File.Exists(fileName))
            {
                // Uses the local creation time in eight-digit year, month, day form. A missing
                // file gives an empty string.
                return System.IO.File.GetCreationTime(fileName).ToString("yyyyMMdd");
            }
            return string.Empty;
        }

        public string GetTableModifyDate(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                // Uses the local last-write time with a 24-hour clock. The format differs from
                // GetTableCreateDate.
                return System.IO.File.GetLastWriteTime(fileName).ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
                return string.Empty;
        }
        public string GetMostRecentModifyDateFromDirectory(string path, string filterFile)
        {
            return string.Empty;
        }

        public bool TableDelete(string file)
        {
            return DropTable(file);
        }

        public int IsIndexUnique(int hIndex, ref int bUnique)
        {
            IntPtr uniq = IntPtr.Zero;
            int iResult = AdsClass.AdsIsIndexUnique((IntPtr)hIndex, out uniq);
            bUnique = (int)uniq;
            return iResult;
        }

        public int IsIndexCustom(int hIndex, ref int bCustom)
        {
            IntPtr custom = IntPtr.Zero;
            int iResult = AdsClass.AdsIsIndexCustom((IntPtr)hIndex, out custom);
            bCustom = (int)custom;
            return iResult;
        }

        public bool IsTableExclusive(string file)
        {
            // Both IsTableExclusive and TableIsExternalOpen return this same helper's answer, so
            // for a given file they always agree.
            return Class.SQL.SQLTools.CanOpenFileInExclusive(file);
        }

        public bool TableIsExternalOpen(string file)
        {
            return Class.SQL.SQLTools.CanOpenFileInExclusive(file);
        }
        public void InitCopyTableContents(string fileOrigin, string fileDest, string socNameOrigin, string sFilter)
        {
            // do not execute with ADS
        }

        public void CloseCopyTableContents()
        {
            //do not execute with ADS
        }
        public void ShrinkLogFile()
        {
            //do not execute with ADS
        }
        public int ImportTable(int sourceType, string origin, string destination)
        {
            return 99;
        }
        public void RefreshTable(string sAias)
        {
            // not implemented on ADS
        }
    }
}
