/*
 * Forwards database calls from COM clients to an IDatabase backend, which is either a SqlDatabase
 * or an AdsDatabase chosen through TypeOfConnection. Callers never handle backend handles
 * directly. Each handle the backend hands out goes through NextKeyDico, which stores it in
 * _DicoHandle under a public key of HandleStart plus a running counter. Each handle a caller
 * passes in is turned back into the backend handle by DicoHandleGet before forwarding. Close
 * methods drop map entries, and _HandleConnection keeps the raw backend connection that
 * GetAllTable lists tables for. Most methods return the backend's int status unchanged, and the
 * code treats 0 as success.
 */
using System.Collections.Generic;
using Obdalin.Database.Ads;
using Obdalin.Database.Interfaces;
using Obdalin.Database.Sql;
using System.Runtime.InteropServices;
using System.Linq;

namespace Obdalin.Database
{
    /// <summary>
    /// The fixed Guid together with ComVisible gives COM clients a stable class identifier, so
    /// changing it breaks existing registrations.
    /// </summary>
    [ComVisible(true)]
    [Guid("DC5EB555-D7E9-4AA5-9F51-624FB2FD7A96")]
    public class BrideVio : IBrideVio
    {
        /// <summary>
        /// Reads back from _isSqlDataBase, so it only ever reports "SQL" or "ADS", whatever string
        /// was assigned.
        /// </summary>
        public string TypeOfConnection
        {
            get
            {
                return _isSqlDataBase ? "SQL" : "ADS";
            }
            set
            {
                // The comparison is ordinal and case-sensitive, so "sql", "Ads", an empty string
                // or null all throw before anything changes.
                if (value != "SQL" && value != "ADS")
                {
                    throw new System.Exception("TypeOfConnection must be ADS or SQL");
                }

                // Assigning the current type again is a no-op that keeps the existing backend and
                // whatever it has open. A real change builds a fresh backend. Only the backend
                // object is replaced: _DicoHandle, _nbrHandle and _HandleConnection keep their
                // entries.
                if (TypeOfConnection != value)
                {
                    this.database = null;
                    _isSqlDataBase = value == "SQL";
                    if (_isSqlDataBase)
                    {
                        this.database = new SqlDatabase();
                    }
                    else
                    {
                        this.database = new AdsDatabase();
                    }
                }
            }
        }
        public string wbUser
        {
            get
            {
                // The getters fall back to "" or false when database is null, but the setters
                // write straight through to the backend.
                return this.database == null ? "" : this.database.wbUser;
            }
            set
            {
                this.database.wbUser = value;
            }
        }
        public string tempPath
        {
            get
            {
                return this.database == null ? "" : this.database.tempPath;
            }
            set
            {
                this.database.tempPath = value;
            }
        }

        public bool UseDataSetInMemory
        {
            get
            {
                return this.database == null ? false : this.database.UseDataSetInMemory;
            }
            set
            {
                this.database.UseDataSetInMemory = value;
            }
            
        }

        /// <summary>
        /// Starts as an AdsDatabase, which matches _isSqlDataBase being false, so TypeOfConnection
        /// reads "ADS" before anything is assigned.
        /// </summary>
        public IDatabase database { get; private set; } = new AdsDatabase();
        /// <summary>
        /// Base of the public handle numbers. The key HandleStart itself is reserved for backend
        /// handle 0, and issued handles are HandleStart+1, HandleStart+2 and so on. Several guards
        /// treat HandleStart as a handle with no object behind it.
        /// </summary>
        public int HandleStart
        {
            get
            {
                return _HandleStart;
            }
            set 
            { 
                _HandleStart = value; 
            }
        }

        /// <summary>
        /// Maps each public handle (key) to its backend handle (value). NextKeyDico keeps values
        /// distinct, so reverse lookups with Keys.ToArray()[Values.ToList().IndexOf(v)] find
        /// exactly one key. That lookup relies on Dictionary enumerating Keys and Values in
        /// matching order.
        /// </summary>
        internal Dictionary<int, int> _DicoHandle = new Dictionary<int, int>();
        /// <summary>
        /// Only ever incremented, so a public key that has been removed is never handed out again.
        /// </summary>
        private int _nbrHandle = 0;
        private int _HandleStart = 0;
        private bool _isSqlDataBase = false;
        /// <summary>
        /// Holds a raw backend connection handle, not a public key. It is set by Connect26,
        /// Connect60, FindConnection25 and a successful OpenTable.
        /// </summary>
        private int _HandleConnection = 0;

        /// <summary>
        /// Thirteen int fields. Their declaration order is their marshaled layout, so reordering
        /// them changes what native code reads.
        /// </summary>
        public struct STRUCT_MGMT_CONFIG_MEMORY
        {
            public int ulTotalConfigMem;
            public int ulConnectionMem;
            public int ulWorkAreaMem;
            public int ulTableMem;
            public int ulIndexMem;
            public int ulLockMem;
            public int ulUserBufferMem;
            public int ulTPSHeaderElemMem;
            public int ulTPSVisibilityElemMem;
            public int ulTPSMemoTransElemMem;
            public int ulReceiveEcbMem;
            public int ulSendEcbMem;
            public int ulWorkerThreadMem;
        }
        /// <summary>
        /// One int followed by seven byte arrays. Their marshaling attributes fix the element count
        /// at 36 for the owner array and 16 for each of the other six.
        /// </summary>
        public struct STRUCT_MGMT_INSTALL_INFO
        {
            public int ulUserOption;

            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 36)]
            public byte[] aucRegisteredOwner;

            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
            public byte[] aucVersionStr;

            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
            public byte[] aucInstallDate;

            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
            public byte[] aucOemCharName;

            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
            public byte[] aucAnsiCharName;

            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
            public byte[] aucEvalExpireDate;

            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
            public byte[] aucSerialNumber;
        }

        /// <summary>
        /// The three ByValArray fields with SizeConst 256 are laid out inline as 256 bytes each
        /// inside the struct rather than as pointers. Field order and sizes set every later offset.
        /// </summary>
        public struct STRUCT_PARAM_CONFIG
        {
            public int lNumConnections;
            public int lNumWorkAreas;
            public int lNumTables;
            public int lNumIndexes;
            public int lNumLocks;
            public int lUsersBufferSize;
            public int lStatDumpInterval;
            public int lErrorLogMax;
            public int lNumTPSHeaderElems;
            public int lNumTPSVisibilityElems;
            public int lNumTPSMemoTransElems;
            public int iNumReceiveECBs;
            public int iNumSendECBs;
            public int iNumBurstPackets;
            public int usNumWorkerThreads;
            public int usSortBuffSize;
            public byte ucReserved1;
            public byte ucReserved2;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.U8)]
            public byte[] aucErLog;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.U8)]
            public byte[] aucSempho;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.U8)]
            public byte[] aucTrans;

            public byte ucReserved3;
            public byte ucReserved4;
            public int usSendIPPort;
            public int usReceiveIPPort;
            public byte ucUseIPProtocol;
            public byte ucFlushEveryUpdate;
            public int ulGhostTimeout;
            public int ulFlushFrequency;
            public int ulKeepAliveTimeOut;
            public byte ucDisplayNWLoginNames;
            public byte ucUseSemaphoreFiles;
            public byte ucUseDynamicAOFs;
            public byte ucUseInternet;
            public int usInternetPort;
            public int usMaxConnFailures;
            public int ulInternetKeepAlive;
        }

        /// <summary>
        /// Translates a public handle to its backend handle. Unknown keys give -1, which is
        /// forwarded to the backend as is. For example, with a map of {1000→0, 1001→57}, input 1001
        /// gives 57, 1000 gives 0 and 5 gives -1.
        /// </summary>
        private int DicoHandleGet(int handle)
        {
            int result = 0;
            // TryGetValue avoids the KeyNotFoundException that the indexer would throw for an
            // unregistered handle.
            return _DicoHandle.TryGetValue(handle, out result) ? result : -1;
        }

        /// <summary>
        /// Methods that take file or table names, such as this one, bypass the handle map entirely.
        /// </summary>
        public bool TableExists(string file)
        {
            return this.database.TableExists(file);
        }
        public void Log(string myLog)
        {
        }

        /// <summary>
        /// Session-wide settings like the date format and epoch take no handle, so nothing is
        /// translated.
        /// </summary>
        public int GetDateFormat(ref string sDateFormat, ref int llength)
        {
            return this.database.GetDateFormat(ref sDateFormat, ref llength);
        }

        public int GetEpoch(ref int sEpoch)
        {
            return this.database.GetEpoch(ref sEpoch);
        }
        public int GetIndexExpr(int hIndex, ref string pucExpr, ref int pusLen)
        {
            // Index handles share the same map as tables, connections, statements and cursors, so
            // any public handle resolves the same way here.
            return this.database.GetIndexExpr(DicoHandleGet(hIndex), ref pucExpr, ref pusLen);
        }
        public int AddCustomKey(int hIndex)
        {
            return this.database.AddCustomKey(DicoHandleGet(hIndex));
        }
        public int AppendRecord(int hTable)
        {
            return this.database.AppendRecord(DicoHandleGet(hTable));
        }
        public int AtBOF(int hTable, ref int bBOF)
        {
            return this.database.AtBOF(DicoHandleGet(hTable), ref bBOF);
        }
        public int AtEOF(int hTable, ref int bEOF)
        {
            return this.database.AtEOF(DicoHandleGet(hTable), ref bEOF);
        }
        public int BinaryToFile(int hTable, string sFieldName, string sFileName)
        {
            return this.database.BinaryToFile(DicoHandleGet(hTable), sFieldName, sFileName);
        }
        public int CacheOpenCursors(int iNumOpen)
        {
            return this.database.CacheOpenCursors(iNumOpen);
        }
        public int CacheRecords(int hTable, int iNumRecord)
        {
            return this.database.CacheRecords(DicoHandleGet(hTable), iNumRecord);
        }
        public int ClearFilter(int hTable)
        {
            return this.database.ClearFilter(DicoHandleGet(hTable));
        }
        public int CloseAllTables()
        {
            int retVal = 0;
            // Loops over a ToList snapshot because entries are removed inside the loop.
            // Enumerating Values directly while removing would throw InvalidOperationException.
            // Each backend handle is classified by the type GetHandleType reports.
            foreach (int pair in _DicoHandle.Values.ToList())
            {
                try
                {
                    int intType = 0;
                    // A status of 5018 drops the entry without any close call. The pair != 0 test
                    // keeps the entry for backend handle 0 (the HandleStart key) out of this
                    // branch, so it falls through to the type checks instead.
                    if (this.database.GetHandleType(pair, ref intType) == 5018 && pair != 0)
                    {
                        _DicoHandle.Remove(_DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(pair)]);
                    }
                    else
                    {
                        // Types 2 and 5 are closed with the backend's CloseTable, type 3 with
                        // CloseIndex, and type 4 is only forgotten. Any other type keeps its
                        // entry. For example, values {0, 57 type 2, 60 type 3, 61 type 4} close 57
                        // and 60 and forget 57, 60 and 61.
                        if (intType == 2 || intType == 5)
                        {
                            // retVal is overwritten by each close, so the method returns the
                            // status of the last close it performed, or 0 if it performed none.
                            retVal = this.database.CloseTable(pair);
                            _DicoHandle.Remove(_DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(pair)]);
                        }

                        if (intType == 3)
                        {
                            retVal = this.database.CloseIndex(pair);
                            _DicoHandle.Remove(_DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(pair)]);
                        }

                        if (intType == 4)
                            _DicoHandle.Remove(_DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(pair)]);
                    }
                }
                catch
                {
                    // Any exception during classification or closing drops the entry anyway, so
                    // one bad handle does not stop the remaining ones from being processed.
                    _DicoHandle.Remove(_DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(pair)]);
                }
            }
            return retVal;
        }
        public int CloseIndex(int hIndex)
        {
            // An unknown public handle reaches the backend as -1.
            int value = this.database.CloseIndex(DicoHandleGet(hIndex));
            // The entry is removed only on status 0, so a failed close leaves the mapping usable
            // for a retry. The HandleStart key is never removed here, and removing an absent key
            // does nothing.
            if (value == 0 && hIndex !=_HandleStart)
                _DicoHandle.Remove(hIndex);
            return value;
        }
        public int CloseTable(int hTable)
        {
            // Only a registered public handle other than HandleStart takes the full path. Anything
            // else ends in a backend CloseTable(0).
            if(_DicoHandle.ContainsKey(hTable) && hTable != _HandleStart)
            {
                // count goes in as the capacity of a_hIndex (99) and comes back as the number of
                // index handles the backend filled in.
                int count = 99;
                int[] a_hIndex = new int[99];

                if (this.database.GetAllIndexes(_DicoHandle[hTable], ref count, ref a_hIndex) == 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Each positive, mapped index handle of this table loses its map entry, so
                        // its public key stops resolving once the table is closed. The indexes get
                        // no separate CloseIndex call here.
                        if (a_hIndex[i] > 0 && _DicoHandle.Values.ToList().Contains(a_hIndex[i]))
                        {
                            if (a_hIndex[i] != 0)
                                _DicoHandle.Remove(_DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(a_hIndex[i])]);
                        }
                    }
                }

                // The table's entry is removed whatever status the backend returns, unlike
                // CloseIndex, which keeps the entry on failure.
                int value = this.database.CloseTable(_DicoHandle[hTable]);
                _DicoHandle.Remove(hTable);
                return value;
            }
            return this.database.CloseTable(0);
        }

        public int Connect26(string sServerName, int iServerType, ref int lConnect)
        {
            int handle = 0;
            // The backend fills a local first. _HandleConnection is then set from that raw value
            // before NextKeyDico overwrites lConnect with the public key. Swapping these two steps
            // would store the public key as the connection.
            int tmp = this.database.Connect26(sServerName, iServerType, ref handle);
            lConnect = handle;
            this._HandleConnection = lConnect;
            NextKeyDico(ref lConnect);
            return tmp;
        }
        public int Connect60(string sServerName, int iServerType, string sUserName, string sPassword, int lOptions, ref int lConnect)
        {
            // Unlike Connect26, the caller's lConnect goes straight to the backend, so its
            // incoming value is what the backend starts from.
            int tmp = this.database.Connect60(sServerName, iServerType, sUserName, sPassword, lOptions, ref lConnect);
            this._HandleConnection = lConnect;
            NextKeyDico(ref lConnect);
            return tmp;
        }
        public int Continue(int hTable, ref int iFound)
        {
            return this.database.Continue(DicoHandleGet(hTable), ref iFound);
        }
        public int CopyTable(int hTable, int iFilterOption, string pucFile)
        {
            return this.database.CopyTable(DicoHandleGet(hTable), iFilterOption, pucFile);
        }
        public int CopyTableContents(int hTable, int hTableTo, int iFilterOption)
        {
            // Both the source and the target table handles are translated independently. Either
            // one unknown becomes -1.
            return this.database.CopyTableContents(DicoHandleGet(hTable), DicoHandleGet(hTableTo), iFilterOption);
        }
        public void InitCopyTableContents(string fileOrigin, string fileDest, string socNameOrigin, string sFilter, bool OpenopenSourceInExclusif = false)
        {
            // These copy helpers work on file names and check database for null before forwarding.
            if (this.database != null)
            {
                this.database.InitCopyTableContents(fileOrigin, fileDest, socNameOrigin, sFilter, OpenopenSourceInExclusif);
            }
        }

        public void CloseCopyTableContents()
        {
            if (this.database != null)
            {
                this.database.CloseCopyTableContents();
            }
        }

        public int CreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile, int lOptions, ref int hIndex)
        {
            // NextKeyDico runs regardless of tmp, so whatever the backend left in hIndex is mapped
            // and replaced by a public key even when creation fails. A value of 0 comes back as
            // HandleStart.
            int tmp = this.database.CreateIndex(DicoHandleGet(hTable), sFileName, sTag, sExpr, sCondition, sWhile, lOptions, ref hIndex);
            NextKeyDico(ref hIndex);
            return tmp;
        }
        public int CreateTable(int hConnection, string sName, string sAlias, int iTableType, int iCharType, int iLockType, int iCheckRight, int iMemoSize, string sFields, ref int hTable)
        {
            // The connection argument is a public key and is translated. The new table handle is
            // registered in the same way as in CreateIndex.
            int tmp = this.database.CreateTable(DicoHandleGet(hConnection), sName, sAlias, iTableType, iCharType, iLockType, iCheckRight, iMemoSize, sFields, ref hTable);
            NextKeyDico(ref hTable);
            return tmp;
        }

        /// <summary>
        /// Registers a backend handle and replaces it in place with its public key. For example,
        /// with HandleStart 1000 and an empty map, the call first adds 1000→0. Then 57 becomes 1001
        /// (map 1001→57). A later call with 57 returns 1001 again, and a call with 0 returns 1000.
        /// </summary>
        private void NextKeyDico(ref int hOrigin)
        {
            // The reserved HandleStart→0 entry is created on the first registration and recreated
            // if it has gone missing, so backend handle 0 always maps to HandleStart.
            if (_DicoHandle.Count == 0 || !_DicoHandle.ContainsKey(_HandleStart))
                _DicoHandle.Add(_HandleStart, 0);
            // Reusing the existing key means a backend handle seen twice, such as from OpenTable
            // and then GetTableHandle, yields the same public handle both times.
            if (_DicoHandle.Values.ToList().Contains(hOrigin))
                hOrigin = _DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(hOrigin)];
            else
            {
                // The new key is HandleStart plus the incremented counter. Dictionary.Add throws
                // if that key already exists.
                _nbrHandle++;
                _DicoHandle.Add(this._HandleStart+_nbrHandle, hOrigin);
                hOrigin = this._HandleStart + _nbrHandle;
            }
        }

        public int DDCreate(string sDictionaryPath, int iEncrypt, string sDescription, ref int lDictionary)
        {
            // Dictionary handles are registered like any other, so the DD* methods below take the
            // public key and translate it.
            int tmp = this.database.DDCreate(sDictionaryPath, iEncrypt, sDescription, ref lDictionary);
            NextKeyDico(ref lDictionary);
            return tmp;
        }
        public int DDSetDatabaseProperty(int hDictionary, int iPropertyID, object oProperty, int lPropertyLen)
        {
            return this.database.DDSetDatabaseProperty(DicoHandleGet(hDictionary), iPropertyID, oProperty, lPropertyLen);
        }
        public int DDSetUserProperty(int hDictionary, string sUsername, int iPropertyID, object oProperty, int lPropertyLen)
        {
            return this.database.DDSetUserProperty(DicoHandleGet(hDictionary), sUsername, iPropertyID, oProperty, lPropertyLen);
        }
        public int DDAddTable(int hDictionary, string sTableName, string sTablePath, int iTableType, int iCharType, string sIndexFiles, string sComment)
        {
            return this.database.DDAddTable(DicoHandleGet(hDictionary), sTableName, sTablePath, iTableType, iCharType, sIndexFiles, sComment);
        }
        public int DDAddView(int hDictionary, string sName, string sComments, string sSQL)
        {
            return this.database.DDAddView(DicoHandleGet(hDictionary), sName, sComments, sSQL);
        }
        public int DDCreateUser(int hDictionary, string sGroupName, string sUserName, string sPassword, string sDescription)
        {
            return this.database.DDCreateUser(DicoHandleGet(hDictionary), sGroupName, sUserName, sPassword, sDescription);
        }
        public int DecryptTable(int hTable)
        {
            return this.database.DecryptTable(DicoHandleGet(hTable));
        }
        public int DeleteRecord(int hTable)
        {
            return this.database.DeleteRecord(DicoHandleGet(hTable));
        }
        public int Disconnect(int hConnect)
        {
            // On success with an SQL backend, the type reverts to ADS, which swaps in a new
            // AdsDatabase. An ADS disconnect keeps its backend. In both cases the connection's
            // public key stays in the map.
            int res = this.database.Disconnect(DicoHandleGet(hConnect));
            if (res == 0 && TypeOfConnection == "SQL")
                TypeOfConnection = "ADS";
            return res;
        }
        public int EnableEncryption(int hTable, string sPassword)
        {
            return this.database.EnableEncryption(DicoHandleGet(hTable), sPassword);
        }
        public int EncryptTable(int hTable)
        {
            return this.database.EncryptTable(DicoHandleGet(hTable));
        }
        public int ExtractKey(int hIndex, ref string sKey, ref int iLength)
        {
            return this.database.ExtractKey(DicoHandleGet(hIndex), ref sKey, ref iLength);
        }
        public int FindConnection25(string sServerName, ref int hConnect)
        {
            int handle = 0;
            // Mirrors Connect26: the raw found handle goes into _HandleConnection before it is
            // converted to a public key.
            int tmp = this.database.FindConnection25(sServerName, ref handle);
            hConnect = handle;
            this._HandleConnection = hConnect;
            NextKeyDico(ref hConnect);
            return tmp;
        }
        public int GetAllIndexes(int hTable, ref int iArrayLeng, ref int[] ahIndex)
        {
            // Pre-fills the caller's array with HandleStart, so ahIndex needs at least iArrayLeng
            // elements or this loop throws IndexOutOfRangeException.
            for (int i = 0; i < iArrayLeng; i++)
            {
                ahIndex[i] = this._HandleStart;
            }
            int result;
            // Handle 0, HandleStart and unregistered handles never reach the backend.
            if (_DicoHandle.ContainsKey(hTable) && hTable != 0 && hTable != _HandleStart)
            {
                result = this.database.GetAllIndexes(_DicoHandle[hTable], ref iArrayLeng, ref ahIndex);

                // The loop runs over the count the backend returned, converting each backend index
                // handle to its public key and registering any handle not seen before.
                for (int i = 0; i < iArrayLeng; i++)
                {
                    if (!_DicoHandle.Values.ToList().Contains(ahIndex[i]))
                        NextKeyDico(ref ahIndex[i]);
                    else
                        ahIndex[i] = _DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(ahIndex[i])];
                }
            }
            else
            {
                // An empty result with status 0. The array keeps its HandleStart fill.
                iArrayLeng = 0;
                result = 0;
            }

            return result;
        }
        public int GetAllTable(ref int iArrayLen, ref int[] ahTable)
        {
            // Lists tables for the stored raw connection rather than a caller-supplied handle, so
            // the answer depends on which connect or open call ran last.
            int tmp = this.database.GetAllTable(ref iArrayLen, ref ahTable, this._HandleConnection);
            for (int i = 0; i < iArrayLen; i++)
            {
                // Each returned backend table handle is converted in place to a public key,
                // allocating one for any table not yet mapped.
                if (!_DicoHandle.Values.Contains(ahTable[i]))
                    NextKeyDico(ref ahTable[i]);
                else
                    ahTable[i] = _DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(ahTable[i])];
            }
            return tmp;
        }
        public int GetBinary(int hTable, string sFieldName, int lOffset, ref string sBuffer, int sLen)
        {
            return this.database.GetBinary(DicoHandleGet(hTable), sFieldName, lOffset, ref sBuffer, sLen);
        }
        public int GetBinaryLength(int hTable, string sFieldName, ref int lLength)
        {
            return this.database.GetBinaryLength(DicoHandleGet(hTable), sFieldName, ref lLength);
        }
        public int GetConnectionType(int hConnect, ref int iConenctType)
        {
            return this.database.GetConnectionType(DicoHandleGet(hConnect), ref iConenctType);
        }
        public int GetDate(int hTable, string sFieldName, ref string sBuffer, ref int iLen)
        {
            return this.database.GetDate(DicoHandleGet(hTable), sFieldName, ref sBuffer, ref iLen);
        }
        public int GetDeleted(ref int iUseDeleted)
        {
            return this.database.GetDeleted(ref iUseDeleted);
        }
        public int GetDouble(int hTable, string sFieldName, ref double dValue)
        {
            return this.database.GetDouble(DicoHandleGet(hTable), sFieldName, ref dValue);
        }
        public int GetErrorString(int lErrCode, ref string sBuffer, ref int iBufferLen)
        {
            // lErrCode is an error number, not a handle, so it is passed through untranslated.
            return this.database.GetErrorString(lErrCode, ref sBuffer, ref iBufferLen);
        }
        public int GetFieldDecimals(int hTable, string sFieldName, ref int iDecimals)
        {
            return this.database.GetFieldDecimals(DicoHandleGet(hTable), sFieldName, ref iDecimals);
        }
        public int GetFieldLength(int hTable, string sFieldName, ref int lFieldLength)
        {
            return this.database.GetFieldLength(DicoHandleGet(hTable), sFieldName, ref lFieldLength);
        }
        public int GetFieldName(int hTable, int iFieldNum, ref string sFieldName, ref int iBufferLen)
        {
            return this.database.GetFieldName(DicoHandleGet(hTable), iFieldNum, ref sFieldName, ref iBufferLen);
        }
        public int GetFieldNum(int hTable, string sFieldName, ref int iNum)
        {
            return this.database.GetFieldNum(DicoHandleGet(hTable), sFieldName, ref iNum);
        }
        public int GetFieldOffset(int hTable, string sFieldName, ref int lOffset)
        {
            return this.database.GetFieldOffset(DicoHandleGet(hTable), sFieldName, ref lOffset);
        }
        public int GetFieldType(int hTable, string FledName, ref int iType)
        {
            return this.database.GetFieldType(DicoHandleGet(hTable), FledName, ref iType);
        }
        public int GetFilter(int hTable, ref string sFilter, ref int iLen)
        {
            return this.database.GetFilter(DicoHandleGet(hTable), ref sFilter, ref iLen);
        }
        public int GetHandleLong(int hObject, ref int lVal)
        {
            // Handle 0, HandleStart and unregistered handles report lVal = 0 with status 0 instead
            // of calling the backend.
            if(_DicoHandle.ContainsKey(hObject) && hObject != 0 && hObject != _HandleStart)
                return this.database.GetHandleLong(_DicoHandle[hObject], ref lVal);
            else
            {
                lVal = 0;
                return 0;
            }
        }
        public int GetHandleType(int hObject, ref int iType)
        {
            // No guard here, so an unregistered handle is forwarded as -1 and the backend decides
            // the outcome.
            return this.database.GetHandleType(DicoHandleGet(hObject), ref iType);
        }
        public int GetIndexCondition(int hIndex, ref string sExpr, ref int iLen)
        {
            return this.database.GetIndexCondition(DicoHandleGet(hIndex), ref sExpr, ref iLen);
        }
        public int GetIndexHandle(int hTable, string sIndexOrder, ref int hIndex)
        {
            int retVal = this.database.GetIndexHandle(DicoHandleGet(hTable), sIndexOrder, ref hIndex);
            // The backend's output handle is converted back to an existing public key when one
            // exists. Otherwise it is registered, even if the lookup failed.
            if (_DicoHandle.Values.ToList().Contains(hIndex))
            {
                hIndex = _DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(hIndex)];
                return retVal;
            }
            NextKeyDico(ref hIndex);
            return retVal;
        }
        public int GetIndexHandleByOrder(int hTable, int iIndexOrder, ref int hIndex)
        {
            int retVal = this.database.GetIndexHandleByOrder(DicoHandleGet(hTable), iIndexOrder, ref hIndex);
            // Same conversion as GetIndexHandle, with the index chosen by position instead of
            // name.
            if (_DicoHandle.Values.ToList().Contains(hIndex))
            {
                hIndex = _DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(hIndex)];
                return retVal;
            }
            this.NextKeyDico(ref hIndex);
            return retVal;
        }
        public int GetIndexName(int hIndex, ref string sName, ref int iLen)
        {
            return this.database.GetIndexName(DicoHandleGet(hIndex), ref sName, ref iLen);
        }
        public int GetIndexOrderByHandle(int hIndex, ref int iIndexOrder)
        {
            return this.database.GetIndexOrderByHandle(DicoHandleGet(hIndex), ref iIndexOrder);
        }
        public int GetKeyNum(int hIndex, int iFilterOption, ref int lKey)
        {
            return this.database.GetKeyNum(DicoHandleGet(hIndex), iFilterOption, ref lKey);
        }
        public int GetKeyLength(int hIndex, ref int iLength)
        {
            return this.database.GetKeyLength(DicoHandleGet(hIndex), ref iLength);
        }
        public int GetLastError(ref int lErrCode, ref string sBuffer, ref int iBufferLen)
        {
            // Reports the backend's last error state and involves no handle.
            return this.database.GetLastError(ref lErrCode, ref sBuffer, ref iBufferLen);
        }
        public int GetLogical(int hTable, string sFieldName, ref int bValue)
        {
            return this.database.GetLogical(DicoHandleGet(hTable), sFieldName, ref bValue);
        }
        public int GetLong(int hTable, string sFieldName, ref long longValue)
        {
            return this.database.GetLong(DicoHandleGet(hTable), sFieldName, ref longValue);
        }
        public int Getint(int hTable, string sFieldName, ref int lValue)
        {
            return this.database.Getint(DicoHandleGet(hTable), sFieldName, ref lValue);
        }
        public int GetMemoLength(int hTable, string sFieldName, ref int lLength)
        {
            return this.database.GetMemoLength(DicoHandleGet(hTable), sFieldName, ref lLength);
        }
        public int GetMemoDataType(int hTable, string sFieldName, ref int iType)
        {
            return this.database.GetMemoDataType(DicoHandleGet(hTable), sFieldName, ref iType);
        }
        public int GetNumFields(int hTable, ref int iCount)
        {
            return this.database.GetNumFields(DicoHandleGet(hTable), ref iCount);
        }
        public int GetNumLocks(int hTable, ref int lNum)
        {
            return this.database.GetNumLocks(DicoHandleGet(hTable), ref lNum);
        }
        public int GetNumOpenTables(ref int iNum)
        {
            return this.database.GetNumOpenTables(ref iNum);
        }
        public int GetRecord(int hTable, ref string sRec, ref int sLength)
        {
            return this.database.GetRecord(DicoHandleGet(hTable), ref sRec, ref sLength);
        }
        public int GetRecordCount(int hTable, int iFilterOption, ref int lCount)
        {
            return this.database.GetRecordCount(DicoHandleGet(hTable), iFilterOption, ref lCount);
        }
        public int GetRecordNum(int hTable, int iFilterOption, ref int lRec)
        {
            return this.database.GetRecordNum(DicoHandleGet(hTable), iFilterOption, ref lRec);
        }
        public int GetRecordLength(int hTable, ref int lLength)
        {
            return this.database.GetRecordLength(DicoHandleGet(hTable), ref lLength);
        }
        public int GetRelKeyPos(int hIndex, ref double lPos)
        {
            return this.database.GetRelKeyPos(DicoHandleGet(hIndex), ref lPos);
        }
        public int GetScope(int hIndex, int iScopeOption, ref string sScope, ref int iBufferLen)
        {
            return this.database.GetScope(DicoHandleGet(hIndex), iScopeOption, ref sScope, ref iBufferLen);
        }
        public int GetServerTime(int hConnect, ref string sDateBuf, ref int iDateBufLen, ref int lTime, ref string sTimeBuf, ref int iTimeBufLen)
        {
            return this.database.GetServerTime(DicoHandleGet(hConnect), ref sDateBuf, ref iDateBufLen, ref lTime, ref sTimeBuf, ref iTimeBufLen);
        }
        public int GetShort(int hTable, string sFieldName, ref int iValue)
        {
            return this.database.GetShort(DicoHandleGet(hTable), sFieldName, ref iValue);
        }
        public int AdsGetMemoDataType(int hTable, string fieldName, ref int memoType)
        {
            // Makes the same backend call as GetMemoDataType under a second public name.
            return this.database.GetMemoDataType(DicoHandleGet(hTable), fieldName, ref memoType);
        }
        public int AdsGetMemoLength(int hTable, string fieldName, ref int len)
        {
            // Makes the same backend call as GetMemoLength under a second public name.
            return this.database.GetMemoLength(DicoHandleGet(hTable), fieldName, ref len);
        }
        public int GetString(int hTable, string sFieldName, ref string sBuffer, ref int lLen, int iOption)
        {
            return this.database.GetString(DicoHandleGet(hTable), sFieldName, ref sBuffer, ref lLen, iOption);
        }
        public int GetTableAlias(int hTable, ref string sAlias, ref int iLen)
        {
            // Handle 0, HandleStart and unregistered handles return an empty alias, length 0 and
            // status 0 without reaching the backend.
            if(_DicoHandle.ContainsKey(hTable) && hTable != 0 && hTable != _HandleStart)
                return this.database.GetTableAlias(this._DicoHandle[hTable], ref sAlias, ref iLen);
            else
            {
                sAlias = "";
                iLen = 0;
                return 0;
            }
        }
        public int GetTableFileName(int hTable, int iOptions, ref string sName, ref int iLen)
        {
            return this.database.GetTableFileName(DicoHandleGet(hTable), iOptions, ref sName, ref iLen);
        }
        public int GetTableHandle(string sName, ref int hTable)
        {
            // Looks up by name. If the table was already opened through this class, its existing
            // public key is returned rather than a new one.
            int retVal = this.database.GetTableHandle(sName, ref hTable);
            if (_DicoHandle.Values.ToList().Contains(hTable))
            {
                hTable = _DicoHandle.Keys.ToArray()[_DicoHandle.Values.ToList().IndexOf(hTable)];
                return retVal;
            }
            NextKeyDico(ref hTable);
            return retVal;
        }
        public int GetTableOpenOptions(int hTable, ref int lOptions)
        {
            return this.database.GetTableOpenOptions(DicoHandleGet(hTable), ref lOptions);
        }
        public int GetVersion(ref int lMajor, ref int lMinor, ref string sLetter, ref string sDesc, ref int iDescLen)
        {
            return this.database.GetVersion(ref lMajor, ref lMinor, ref sLetter, ref sDesc, ref iDescLen);
        }
        public int GotoBottom(int hObj)
        {
            return this.database.GotoBottom(DicoHandleGet(hObj));
        }
        public int GotoRecord(int hTable, int lRec)
        {
            return this.database.GotoRecord(DicoHandleGet(hTable), lRec);
        }
        public int GotoTop(int hObj)
        {
            return this.database.GotoTop(DicoHandleGet(hObj));
        }
        public int IsEmpty(int hTalbe, string sFieldName, ref int bEmpty)
        {
            return this.database.IsEmpty(DicoHandleGet(hTalbe), sFieldName, ref bEmpty);
        }
        public int IsFound(int hObj, ref int bFound)
        {
            return this.database.IsFound(DicoHandleGet(hObj), ref bFound);
        }
        public int IsIndexCompound(int hIndex, ref int bCompound)
        {
            return this.database.IsIndexCompound(DicoHandleGet(hIndex), ref bCompound);
        }
        public int IsIndexDescending(int hIndex, ref int bDescending)
        {
            return this.database.IsIndexDescending(DicoHandleGet(hIndex), ref bDescending);
        }
        public int IsRecordDeleted(int hTable, ref int bDeleted)
        {
            return this.database.IsRecordDeleted(DicoHandleGet(hTable), ref bDeleted);
        }
        public int IsRecordVisible(int hTable, ref int bVisible)
        {
            return this.database.IsRecordVisible(DicoHandleGet(hTable), ref bVisible);
        }
        public int IsTableEncrypted(int hTable, ref int bEncrypted)
        {
            // Same guard as GetTableAlias: handle 0, HandleStart and unknown handles report
            // bEncrypted = 0 and status 0.
            if(_DicoHandle.ContainsKey(hTable) && hTable != 0 && hTable != _HandleStart)
                return this.database.IsTableEncrypted(_DicoHandle[hTable], ref bEncrypted);
            else
            {
                bEncrypted = 0;
                return 0;
            }
        }
        public int IsTableLocked(int hTable, ref int bLocked)
        {
            return this.database.IsTableLocked(DicoHandleGet(hTable), ref bLocked);
        }
        public int Locate(int hTable, string sExpr, int bForward, ref int bFound)
        {
            return this.database.Locate(DicoHandleGet(hTable), sExpr, bForward, ref bFound);
        }
        public int LockRecord(int hTable, int lRec)
        {
            return this.database.LockRecord(DicoHandleGet(hTable), lRec);
        }
        public int LockTable(int hTable)
        {
            return this.database.LockTable(DicoHandleGet(hTable));
        }
        public int OpenIndex(int hTable, string sName, ref int[] ahIndex, ref int iArrayLen)
        {
            // The backend fills ahIndex and iArrayLen. Each filled entry is then converted in
            // place to a public key.
            int retVal = this.database.OpenIndex(DicoHandleGet(hTable), sName, ref ahIndex, ref iArrayLen);
            for (int i = 0; i < iArrayLen; i++)
            {
                NextKeyDico(ref ahIndex[i]);
            }
            return retVal;
        }
        public int OpenTable(int hConnect, string sNAme, string sAlias, int iTableType, int iChartType, int iLockType, int iCheckRights, int lOptions, ref int hTable)
        {
            int tmp = this.database.OpenTable(DicoHandleGet(hConnect), sNAme, sAlias, iTableType, iChartType, iLockType, iCheckRights, lOptions, ref hTable);
            // After a successful open, _HandleConnection follows the connection this table was
            // opened on, which GetAllTable relies on. The indexer throws KeyNotFoundException if
            // the call succeeded with an unregistered hConnect.
            if (tmp == 0 && _HandleConnection !=this._DicoHandle[hConnect])
            {
                _HandleConnection = this._DicoHandle[hConnect];
            }
            // Registration happens whatever tmp is, so the value left in hTable after a failed
            // open is also mapped.
            NextKeyDico(ref hTable);
            return tmp;
        }
        public int PackTable(int hTable)
        {
            return this.database.PackTable(DicoHandleGet(hTable));
        }

        public int RegisterCallbackFunction(int lCallBack, int lIdCallBack)
        {
            // Callback values are plain ints passed through without translation.
            return this.database.RegisterCallbackFunction(lCallBack, lIdCallBack);
        }

        public int ClearCallbackFunction()
        {
            return this.database.ClearCallbackFunction();
        }

        public int Reindex(int hTable)
        {
            return this.database.Reindex(DicoHandleGet(hTable));
        }
        public int Seek(int hIndex, string sKey, int iKeyLen, int iDataType, int iSeekType, ref int bFound)
        {
            return this.database.Seek(DicoHandleGet(hIndex), sKey, iKeyLen, iDataType, iSeekType, ref bFound);
        }
        public int SetBinary(int hTable, string sFldName, int iBinaryType, int lTotalLength, int lOffset, string sBuf, int lLen)
        {
            return this.database.SetBinary(DicoHandleGet(hTable), sFldName, iBinaryType, lTotalLength, lOffset, sBuf, lLen);
        }
        public int SetDate(int hObj, string sFieldName, string sValue, int iLen)
        {
            return this.database.SetDate(DicoHandleGet(hObj), sFieldName, sValue, iLen);
        }
        public int SetDateFormat(string sFormat)
        {
            // Formats, epoch, deleted-record visibility and server type are backend-wide settings
            // that take no handle.
            return this.database.SetDateFormat(sFormat);
        }
        public int ShowDeleted(int bShowDeleted)
        {
            return this.database.ShowDeleted(bShowDeleted);
        }
        public int SetDouble(int hObj, string FieldName, double dValue)
        {
            return this.database.SetDouble(DicoHandleGet(hObj), FieldName, dValue);
        }
        public int SetLong(int hOBj, string FieldName, int value)
        {
            return this.database.SetLong(DicoHandleGet(hOBj), FieldName, value);
        }
        public int SetEpoch(int iCentury)
        {
            return this.database.SetEpoch(iCentury);
        }
        public int SetFilter(int hTable, string sFilter)
        {
            return this.database.SetFilter(DicoHandleGet(hTable), sFilter);
        }
        public int SetHandleLong(int hObj, int lVal)
        {
            return this.database.SetHandleLong(DicoHandleGet(hObj), lVal);
        }
        public int SetJulian(int hObj, string sFieldName, int lDate)
        {
            return this.database.SetJulian(DicoHandleGet(hObj), sFieldName, lDate);
        }
        public int SetLogical(int hObj, string sFieldName, int bValue)
        {
            return this.database.SetLogical(DicoHandleGet(hObj), sFieldName, bValue);
        }
        public int SetRecord(int hObj, string sRec, int lLen)
        {
            return this.database.SetRecord(DicoHandleGet(hObj), sRec, lLen);
        }
        public int SetScope(int hIndex, int iScopeOption, string sScope, int iScopeLen, int iDataType)
        {
            return this.database.SetScope(DicoHandleGet(hIndex), iScopeOption, sScope, iScopeLen, iDataType);
        }
        public int SetServerType(int sServerOptions)
        {
            return this.database.SetServerType(sServerOptions);
        }
        public int SetShort(int hObj, string sFieldName, int iValue)
        {
            return this.database.SetShort(DicoHandleGet(hObj), sFieldName, iValue);
        }
        public int SetString(int hObj, string sFieldName, string sBuf, int lLen)
        {
            return this.database.SetString(DicoHandleGet(hObj), sFieldName, sBuf, lLen);
        }
        public int SetInt(int hObj, string FieldName, int iValue)
        {
            // Routes to the backend's SetLong with the int value, the same call SetLong makes.
            return this.database.SetLong(DicoHandleGet(hObj), FieldName, iValue);
        }
        public int SetOptimizedPut(bool value)
        {
            // The optimized put and add switches go straight to the backend as booleans.
            return this.database.SetOptimizedPut(value);
        }
        public int SetOptimizedAdd(bool value)
        {
            return this.database.SetOptimizedAdd(value);
        }
        
        public int SaveRecord(int hTable)
        {
            return this.database.SaveRecord(DicoHandleGet(hTable));
        }
        public int Skip(int hObj, int lRecs)
        {
            return this.database.Skip(DicoHandleGet(hObj), lRecs);
        }
        public int UnlockRecord(int hTable, int lRec)
        {
            return this.database.UnlockRecord(DicoHandleGet(hTable), lRec);
        }
        public int UnlockTable(int hTable)
        {
            return this.database.UnlockTable(DicoHandleGet(hTable));
        }
        public int ZapTable(int hTable)
        {
            return this.database.ZapTable(DicoHandleGet(hTable));
        }
        public int SetAOF(int hTable, string sFilter, int iResolve)
        {
            return this.database.SetAOF(DicoHandleGet(hTable), sFilter, iResolve);
        }
        public int ClearAOF(int hTable)
        {
            return this.database.ClearAOF(DicoHandleGet(hTable));
        }
        public int CreateSQLStatement(int hConnect, ref int lStatement)
        {
            int iStatement = 0;
            // The connection is translated and the new statement handle is registered, so later
            // Stmt* and PrepareSQL calls take its public key.
            int tmp = this.database.CreateSQLStatement(DicoHandleGet(hConnect), ref iStatement);
            lStatement = iStatement;
            NextKeyDico(ref lStatement);
            return tmp;
        }
        public int PrepareSQL(int lStatement, string sSQL)
        {
            return this.database.PrepareSQL(DicoHandleGet(lStatement), sSQL);
        }
        public int ExecuteSQL(int lStatement, ref int hCursor)
        {
            int lII = 0;
            // The cursor gets a public key from the same map as tables, so table methods such as
            // Skip, GetString and CloseTable accept it.
            int tmp = this.database.ExecuteSQL(DicoHandleGet(lStatement), ref lII);
            hCursor = lII;
            NextKeyDico(ref hCursor);
            return tmp;
        }
        public int CloseSQLStatement(int lStatement)
        {
            return this.database.CloseSQLStatement(DicoHandleGet(lStatement));
        }
        public int StmtSetTableRights(int lStatement, int iCheckRights)
        {
            return this.database.StmtSetTableRights(DicoHandleGet(lStatement), iCheckRights);
        }
        public int StmtSetTableReadOnly(int lStatement, int iReadOnly)
        {
            return this.database.StmtSetTableReadOnly(DicoHandleGet(lStatement), iReadOnly);
        }
        public int StmtSetTableLockType(int lStatement, int iLockType)
        {
            return this.database.StmtSetTableLockType(DicoHandleGet(lStatement), iLockType);
        }
        public int StmtSetTableCharType(int lStatement, int iChartType)
        {
            return this.database.StmtSetTableCharType(DicoHandleGet(lStatement), iChartType);
        }
        public int StmtSetTableType(int lStatement, int iTableType)
        {
            return this.database.StmtSetTableType(DicoHandleGet(lStatement), iTableType);
        }
        public int StmtEnableEncryption(int lStatement, string sPassword)
        {
            return this.database.StmtEnableEncryption(DicoHandleGet(lStatement), sPassword);
        }
        public int StmtSetTablePassword(int lStatement, string sTableName, string sPassword)
        {
            return this.database.StmtSetTablePassword(DicoHandleGet(lStatement), sTableName, sPassword);
        }
        public int ClearSQLParams(int lStatement)
        {
            return this.database.ClearSQLParams(DicoHandleGet(lStatement));
        }
        public int ClearSQLAbortFunc()
        {
            return this.database.ClearSQLAbortFunc();
        }

        public int RegisterSQLAbortFunc(int lpfnCallback)
        {
            return this.database.RegisterSQLAbortFunc(lpfnCallback);
        }

        public int GetSQLStatementHandle(int hCursor, ref int lStatement)
        {
            // The returned statement handle is converted back to a public key. A statement created
            // through CreateSQLStatement resolves to the key it already has.
            int result = this.database.GetSQLStatementHandle(DicoHandleGet(hCursor), ref lStatement);
            NextKeyDico(ref lStatement);
            return result;
        }

        public int GetSQLStatement(int lStatement, ref string sSQL, ref int iLen)
        {
            return this.database.GetSQLStatement(DicoHandleGet(lStatement), ref sSQL, ref iLen);
        }
        public int FlushFileBuffers(int hTable)
        {
            return this.database.FlushFileBuffers(DicoHandleGet(hTable));
        }
        public int MgGetConfigInfo(int hConnect, ref PARAM_CONFIG pStructConfig, ref int iSizeStructConfig, ref MGMT_CONFIG_MEMORY pStructMemory, ref int iSizeStructMemory)
        {
            // The connection is translated. The PARAM_CONFIG and MGMT_CONFIG_MEMORY values and
            // their size arguments are passed by ref for the backend to fill.
            return this.database.MgGetConfigInfo(DicoHandleGet(hConnect), ref pStructConfig, ref iSizeStructConfig, ref pStructMemory, ref iSizeStructMemory);
        }
        public int MgGetInstallInfo(int hMgmtConnect, ref MGMT_INSTALL_INFO pInstallInfo, ref int iStructSize)
        {
            // Only the management connection handle is translated. The install info and its size
            // pass by ref.
            return this.database.MgGetInstallInfo(DicoHandleGet(hMgmtConnect), ref pInstallInfo, ref iStructSize);
        }
        public bool DropTable(string table)
        {
            // Works by table name and returns the backend's bool instead of a status code.
            return this.database.DropTable(table);
        }
        public int RestructureTable(int hConnect, string pucName, string pucPassword, int usTableType, int usCharType, int usLockType, int usCheckRights, string pucAddFields, string pucDeleteFields, string pucChangeFields)
        {
            return 99;
        }
        public int DDGetDatabaseProperty(int hDBConn, int usPropertyID, ref object pvProperty, int pusPropertyLen)
        {
            return 99;
        }
        public bool TableCopy(string fileOrigin, string fileDest, bool overWrite)
        {
            // A file-level copy by name that returns the backend's bool.
            return this.database.TableCopy(fileOrigin, fileDest, overWrite);
        }
        public bool TableDelete(string file)
        {
            // Forwards to the backend's DropTable, exactly as DropTable does.
            return this.database.DropTable(file);
        }
        public string GetTableCreateDate(string fileName)
        {
            // Both date queries return the backend's string as is, with no parsing here.
            return this.database.GetTableCreateDate(fileName);
        }
        public string GetTableModifyDate(string fileName)
        {
            return this.database.GetTableModifyDate(fileName);
        }
        public string GetMostRecentModifyDateFromDirectory(string path, string filterFile)
        {
            // Passes the directory and file filter straight through and returns the backend's
            // string.
            return this.database.GetMostRecentModifyDateFromDirectory(path, filterFile);
        }
        public int IsIndexUnique(int hIndex, ref int bUnique)
        {
            // Both index flag queries translate the index handle and report through the ref int.
            return this.database.IsIndexUnique(DicoHandleGet(hIndex), ref bUnique);
        }
        public int IsIndexCustom(int hindex, ref int bCustom)
        {
            return this.database.IsIndexCustom(DicoHandleGet(hindex), ref bCustom);
        }
        public bool IsTableExclusive(string file)
        {
            // These file checks take a path, not a handle, and return the backend's bool.
            return this.database.IsTableExclusive(file);
        }
        public bool TableIsExternalOpen(string file)
        {
            return this.database.TableIsExternalOpen(file);
        }
        public void ShrinkLogFile()
        {
            this.database.ShrinkLogFile();
        }
        public int ImportTable(int sourceType, string origin, string destination)
        {
            // sourceType is an int passed through to the backend untranslated.
            return this.database.ImportTable(sourceType, origin, destination);
        }

        public void RefreshTable(string sAlias)
        {
            // Refreshes by alias, so no handle translation is involved.
            this.database.RefreshTable(sAlias);
        }

        public int SaveTableToXml(string tableName,string xmlFile, string cryptKey)
        {
            // Both XML methods work by table name and pass the file path and key through
            // unchanged.
            return this.database.SaveTableToXml(tableName,xmlFile, cryptKey);
        }
        public int LoadTableFromXml(string tableName, string xmlFile, string cryptKey)
        {
            return this.database.LoadTableFromXml(tableName, xmlFile, cryptKey);
        }
    }
}
