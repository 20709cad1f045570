/*
 * Wraps one BrideVio engine object behind the DBClass_ADS interface, covering connecting, opening
 * and closing DBF tables with their CDX indexes, moving a record pointer, reading and writing
 * fields by engine type code, and building and running SQL statements. Initialize must run before
 * any open, because it creates the local connection and the two lists that every open, close and
 * query call reads. Tables opened through OpenFile or CreateNewTable are recorded as
 * AdsPropertyClass entries holding alias, file name, handle, active index and order, and
 * alias-based calls find their handle through GetTableHandleFromAlias. Many cursor and field calls
 * act on the shared CurrentSelectedFileHandle and CurrentSelectedIndexHandle, which ActivateAlias,
 * SetIndex and ActivateQuery set, so the wanted alias must be activated before MoveTop, Locate or
 * bare-name field access. SQL text refers to open tables as [ALIAS], and these references are
 * replaced with quoted file paths before the statement is prepared.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Globalization;
using System.IO;
using System.Data;
using Obdalin.Database;

namespace SolnoMex.Tools
{
    /// <summary>
    /// Table access through the BrideVio engine with the connection type set to "SQL". It tracks
    /// open tables in colAdsTable and saved queries in colAdsQuery. Status codes are logged through
    /// ObdalinObject64.Log and are not thrown.
    /// </summary>
    internal partial class DBClass_SQL : DBClass_ADS
    {
        public override string typeOfConnection { get { return "SQL"; } }
        /// <summary>
        /// Code page 1252 taken directly from CodePagesEncodingProvider.Instance, which returns it
        /// without the provider first being registered with Encoding.
        /// </summary>
        public readonly Encoding dbfEncoding = CodePagesEncodingProvider.Instance.GetEncoding(1252);
        /// <summary>
        /// Engine object that every database call in this class goes through; both constructors set
        /// its connection type to "SQL" before anything else touches it.
        /// </summary>
        BrideVio mBrideVio = new BrideVio();

        public DBClass_SQL() { mBrideVio.TypeOfConnection = "SQL"; }

        /// <summary>
        /// Keeps the company parameters for later calls: CurrentSocParam supplies PathName, Name
        /// and the module flags used by OpenFile, FileOpen and FilesOpenAll, and
        /// CurrentSocParamAnalytical decides whether FilesOpenAll opens the analytical tables.
        /// </summary>
        public DBClass_SQL(SocParam currentsocparam, SocParamAnalytical _currentSocParamAnalytical)
        {
            mBrideVio.TypeOfConnection = "SQL";
            CurrentSocParam = currentsocparam;
            CurrentSocParamAnalytical = _currentSocParamAnalytical;
        }
        /// <summary>
        /// Reads the filter set on the current file handle. GetFilter receives a capacity of 255 in
        /// plength and writes the real length back, which is then used to cut the text. On a
        /// non-zero status the error is logged and the buffer is returned uncut. SelectionRecCount
        /// uses this to choose how to count.
        /// </summary>
        private string CurrentFilterExpression
        {
            get
            {
                int plength = 255;
                string pexpr = "";
                int result = mBrideVio.GetFilter(CurrentSelectedFileHandle.ToInt32(), ref pexpr, ref plength);
                if (result != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(result);
                    return pexpr;
                }
                return pexpr.Substring(0, plength);
            }
        }

        /// <summary>
        /// Sets the engine-wide date format, epoch, deleted-record and cursor-cache options, then
        /// opens the local connection whose handle becomes HandleLocalConnection. Each step logs
        /// the server path and mode and returns false on its first non-zero status, so false means
        /// Initialize stopped somewhere in that chain.
        /// </summary>
        public override bool Initialize(string strServerPath = "", string strConnectionMode = "")
        {
            long pluAdsErr = 0;
            try
            {
                // For Advantage RDD to use local date format regardless of client set value use:
                pluAdsErr = mBrideVio.SetDateFormat("DD/MM/YYYY");
                // A failure in any of these option calls returns before a connection is attempted,
                // so HandleLocalConnection, colAdsTable and colAdsQuery keep whatever values they
                // had before the call.
                if (pluAdsErr != 0)
                {
                    ObdalinObject64.Log.SetDBInformation(strServerPath, "", "", "", "", "", "", strConnectionMode, "");
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(pluAdsErr);
                    return false;
                }

                // To force the ShortDateFormat date to be valid for data inserts use:
                pluAdsErr = mBrideVio.SetEpoch(2000);
                if (pluAdsErr != 0)
                {
                    ObdalinObject64.Log.SetDBInformation(strServerPath, "", "", "", "", "", "", strConnectionMode, "");
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(pluAdsErr);
                    return false;
                }
                pluAdsErr = mBrideVio.ShowDeleted(0);
                if (pluAdsErr != 0)
                {
                    ObdalinObject64.Log.SetDBInformation(strServerPath, "", "", "", "", "", "", strConnectionMode, "");
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(pluAdsErr);
                    return false;
                }
                pluAdsErr = mBrideVio.CacheOpenCursors(0);
                if (pluAdsErr != 0)
                {
                    ObdalinObject64.Log.SetDBInformation(strServerPath, "", "", "", "", "", "", strConnectionMode, "");
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(pluAdsErr);
                    return false;
                }
                // With no server path, the root of the drive that holds the Windows folder is
                // used; for example a machine windir of C:\Windows gives C:\. If the machine
                // variable is missing, the C:\Windows fallback also gives C:\.
                if (string.IsNullOrEmpty(strServerPath))
                {
                    //le lecteur qui contient le dossier windows
                    strServerPath = new DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine) ?? @"C:\Windows").Root.Name;
                }
                if (string.IsNullOrEmpty(strConnectionMode))
                    strConnectionMode = "AUTOMATIC";
                // Make an ADS connection;
                int pdwConnectionHandle = 0;

                // The mode text is matched case-insensitively. LOCAL connects with server type 1,
                // CLIENTSERVER with 2, and AUTOMATIC tries 2 and then falls back to 1. Any other
                // text makes no connection call, so pluAdsErr stays 0 from the last option call
                // and Initialize returns true with a zero local handle.
                switch (strConnectionMode.ToUpper())
                {
                    case "LOCAL":
                        pluAdsErr = mBrideVio.Connect26(strServerPath, 1, ref pdwConnectionHandle);
                        break;
                    case "CLIENTSERVER":
                        pluAdsErr = mBrideVio.Connect26(strServerPath, 2, ref pdwConnectionHandle);
                        break;
                    case "AUTOMATIC":
                        pluAdsErr = mBrideVio.Connect26(strServerPath, 2, ref pdwConnectionHandle);
                        if (pluAdsErr != 0)
                        {
                            ObdalinObject64.Log.SetDBInformation(strServerPath, "", "", "", "", "", "", strConnectionMode, "");
                            pluAdsErr = mBrideVio.Connect26(strServerPath, 1, ref pdwConnectionHandle);
                        }
                        break;
                }
                // The handle and both fresh lists are assigned before the connection status is
                // checked. A failed connection therefore still leaves empty colAdsTable and
                // colAdsQuery lists and a zero HandleLocalConnection.
                HandleLocalConnection = new IntPtr(pdwConnectionHandle);
                colAdsTable = new List<AdsPropertyClass>();
                colAdsQuery = new List<QueryClass>();
                if (pluAdsErr != 0)
                {
                    ObdalinObject64.Log.SetDBInformation(strServerPath, "", "", "", "", "", "", strConnectionMode, "");
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(pluAdsErr);
                    return false;
                }
            }
            catch
            {
                // Any exception from the path or connection steps ends here. pluAdsErr holds the
                // last status returned before the throw, which may be 0, and that value is what
                // gets converted and logged.
                ObdalinObject64.Log.SetDBInformation(strServerPath, "", "", "", "", "", "", strConnectionMode, "");
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(pluAdsErr);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Public entry for opening a table under an alias. It maps the mode text, checks that the
        /// file exists through the engine, derives the index name and delegates to OpenFile. It
        /// returns false for an unknown mode, a missing file, or an OpenFile result of 0.
        /// </summary>
        public override bool OpenFileExternal(string AliasName, string FileName, string WhichMode, bool bReturnOrder = false,
                                              bool bTryToFixCorruptedTable = false, bool openIndexFile = true)
        {
            int mode_open;
            long res_open;
            string cpIndexFile = "";
            // SHARED and READWRITE both become 0, READONLY becomes 1 and EXCLUSIVE becomes 2.
            // OpenFile translates these codes a second time into the engine's own open mode.
            switch (WhichMode.ToUpper())
            {
                case "SHARED":
                case "READWRITE":
                    mode_open = 0;
                    break;
                case "EXCLUSIVE":
                    mode_open = 2;
                    break;
                case "READONLY":
                    mode_open = 1;
                    break;
                default:
                    return false;
            }

            if (!mBrideVio.TableExists(FileName))
            {
                ObdalinObject64.Log.SetDBInformation("", "", "", "", "", FileName, AliasName, WhichMode, "");
                ObdalinObject64.Log.Error = string.Format("Cannot open external file.  Error:{0} ({1})", "File doesn't exist",
                                                           System.Security.Principal.WindowsIdentity.GetCurrent().Name);
                return false;
            }
            // The index name is the upper-cased data file name with .DBF replaced by .CDX; for
            // example d:\data\soc_act.dbf gives D:\DATA\SOC_ACT.CDX. It stays empty for the USERS
            // alias or when openIndexFile is false, and an empty name makes OpenFile skip its
            // index check.
            if (openIndexFile && AliasName.ToUpper() != "USERS")
                cpIndexFile = FileName.ToUpper().Replace(".DBF", ".CDX");
            res_open = OpenFile(FileName, cpIndexFile, AliasName, mode_open, false, bReturnOrder, bTryToFixCorruptedTable);
            // OpenFile returns 0 for every failure and a non-zero order number on success, so
            // comparing with 0 is the only success test needed here.
            if (res_open.Equals(0))
            {
                ObdalinObject64.Log.SetDBInformation("", "", "", "", "", FileName, AliasName, WhichMode, "");
                ObdalinObject64.Log.Error = string.Format("Cannot open external file.  Error ADS:{0} - {1}/{2}", res_open, GetError(),
                                                           System.Security.Principal.WindowsIdentity.GetCurrent().Name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Core open routine. It picks a connection for the alias, refuses files reported as open
        /// exclusively, closes any table already open under the same alias, opens the file, checks
        /// its indexes and appends an entry to colAdsTable. It returns 0 on failure; on success it
        /// returns 1, or the new entry's Order when bReturnOrder is set.
        /// </summary>
        int OpenFile(string filename, string indexname, string alias, int openmode, bool ForceDossierConnection = false,
                      bool bReturnOrder = false, bool bTryToFixCorruptedTable = false)
        {
            int lError = 0;
            int pTableHandle = 0;
            int pConnectionHandle = 0;
            IntPtr hServerSelected = IntPtr.Zero;
            IntPtr TableHandle = IntPtr.Zero;
            // Capacity of the index-handle array passed to GetAllIndexes. The engine writes the
            // real count back, and only the first handle in the array is kept as the table's
            // active index.
            int ulNumberOfIndexes = 15;
            int ptRet = 0;
            int PathMode = 1;
            int cachedRecord = 1;
            int SysDefaultTop = 1;
            // Converts the caller's mode code into the engine's: 2 becomes 1, 1 becomes 2, and
            // every other value, including 0, becomes 4. For example EXCLUSIVE from
            // OpenFileExternal arrives as 2 and is opened with engine mode 1.
            int mode = openmode == 2 ? 1 : openmode == 1 ? 2 : 4;
            string CStyle = string.Empty;

            // USERS, LICENSES, SQL and ACTTOT aliases use the start-user client/server connection
            // when it exists and the local connection otherwise. Every other alias goes through
            // the dossier-connection branch below.
            if ((
                    alias.ToUpper().Equals("USERS") ||
                    alias.ToUpper().Equals("LICENSES") ||
                    alias.ToUpper().Equals("SQL") ||
                    alias.ToUpper().Equals("ACTTOT")
                ))
            {
                //active alias mode sql pour accèder dossier
                if (HandleStartUserInClientServerConnection != IntPtr.Zero)
                    hServerSelected = HandleStartUserInClientServerConnection;
                else
                    hServerSelected = HandleLocalConnection;
                if (alias.ToUpper().Equals("USERS"))
                {
                    // CreateSqlStatement sends any statement containing [USERS] to
                    // HandleConnexionUser, so it is set to the same connection the USERS table is
                    // opened on.
                    HandleConnexionUser = hServerSelected;
                }
            }
            else
            {
                // The dossier connection is opened on demand, on the first non-system alias opened
                // while CurrentSocParam.PathName is set. Its settings come from the Connection
                // section of CurrentIniFile. Once HandleDossierConnection is non-zero this block
                // is skipped and the connection is reused.
                if (!string.IsNullOrEmpty(CurrentSocParam.PathName))
                {
                    /*si on ouvre un fichier dans le serveur dossier , ouvrir une connexion vers le dossier */
                    if (HandleDossierConnection == IntPtr.Zero)
                    {
                        CStyle = CurrentIniFile.ReadValue("Connection", "Mode").ToUpper();

                        if (!string.IsNullOrEmpty(CurrentIniFile.ReadValue("Connection", "CachedRecord")))
                            cachedRecord = System.Convert.ToInt32(CurrentIniFile.ReadValue("Connection", "CachedRecord"));

                        string statelocal = CurrentIniFile.ReadValue("Connection", "AskLocal");

                        // Maps the ini Mode to a server type: CLIENTSERVER gives 2, AUTOMATIC 3,
                        // INTERNET 4, and LOCAL or any other text 1. The value was upper-cased
                        // when read, so the match ignores case.
                        switch (CStyle)
                        {
                            case "CLIENTSERVER":
                                PathMode = 2;
                                break;
                            case "AUTOMATIC":
                                PathMode = 3;
                                break;
                            case "INTERNET":
                                PathMode = 4;
                                break;
                            case "LOCAL":
                                PathMode = 1;
                                break;
                            default:
                                PathMode = 1;
                                break;
                        }
                        if (HandleDossierConnection == IntPtr.Zero)
                        {
                            #region  manage dossier connection

                            // Connect26 writes the new handle into pConnectionHandle. The checks
                            // that follow test whether this handle is zero, not the returned
                            // status in ptRet.
                            ptRet = mBrideVio.Connect26(CurrentSocParam.PathName, PathMode, ref pConnectionHandle);
                            HandleDossierConnection = new IntPtr(pConnectionHandle);
                            // A single retry with server type 1 happens only when the type-2
                            // attempt gave no handle and AskLocal reads YES in any case. AUTOMATIC
                            // (3) and INTERNET (4) get no retry here.
                            if (HandleDossierConnection == IntPtr.Zero && PathMode == 2 && !string.IsNullOrEmpty(statelocal) &&
                                statelocal.ToUpper() == "YES")
                            {
                                PathMode = 1;
                                ptRet = mBrideVio.Connect26(CurrentSocParam.PathName, PathMode, ref pConnectionHandle);

                                HandleDossierConnection = new IntPtr(pConnectionHandle);
                            }

                            // A zero handle after any retry means the dossier could not be
                            // reached. LastErrorMessage receives "message (Code: n)", the log
                            // receives the engine's last error text and the Windows user name, and
                            // the open returns 0.
                            if (HandleDossierConnection == IntPtr.Zero)
                            {
                                ObdalinObject64.Log.SetDBInformation("", "", "", "", "", CurrentSocParam.PathName, "", CStyle, "");
                                LastErrorMessage = String.Format("{0} (Code: {1})", ConvertADSErrNumToString(ptRet), ptRet);
                                ObdalinObject64.Log.Error = string.Format("Cannot connect to folder.  Error ads:{0} - {1}/{2}", ptRet, GetError(),
                                                                           System.Security.Principal.WindowsIdentity.GetCurrent().Name);
                                return 0;
                            }

                            HandleDossierConnection = new IntPtr(pConnectionHandle);

                            #endregion
                        }

                        // Further down, with no handle chosen by this point, the dossier
                        // connection is used anyway; this line only covers the case where the
                        // dossier connection was just opened.
                        if ((new FileInfo(filename).Directory.Equals(CurrentSocParam.PathName) | ForceDossierConnection))
                            hServerSelected = HandleDossierConnection;
                    }
                }
            }

            // Reached when none of the branches above chose a connection, including non-system
            // aliases opened while the dossier connection already existed. The dossier connection
            // is then used. If ForceDossierConnection was asked for and no dossier connection
            // exists, the open fails with a message in LastErrorMessage.
            if (hServerSelected == IntPtr.Zero)
            {
                if (ForceDossierConnection && HandleDossierConnection == IntPtr.Zero)
                {
                    LastErrorMessage = "Cant force dossier connection";
                    return 0;
                }
                hServerSelected = HandleDossierConnection;
            }

            // USERS and any alias ending in PARAM skip the exclusive-use check. Both comparisons
            // here are case-sensitive, unlike the upper-cased alias checks at the start of the
            // method.
            if (!alias.Equals("USERS") && !alias.EndsWith("PARAM"))
            {
                if (mBrideVio.IsTableExclusive(filename))
                {
                    LastErrorMessage = "File early opend in exclusive mode";
                    return 0;
                }
            }

            //on ferme le fichier s'il est déjà ouvert
            CloseAlias(alias);
            // The CloseAlias call just above means that opening an alias a second time replaces
            // its table and its colAdsTable entry instead of adding another one. The file name is
            // logged at info level before the engine call.
            ObdalinObject64.Log.Info(String.Format("Filename=\"{0}\"", filename));
            // The open uses fixed engine options around the computed mode. The retry below repeats
            // exactly the same argument list after the repair attempt.
            lError = mBrideVio.OpenTable(hServerSelected.ToInt32(), filename, alias, 2, SysDefaultTop, 0, 2, mode, ref pTableHandle);
            if (!lError.Equals(0))
            {
                // Only status 7016 together with bTryToFixCorruptedTable triggers
                // TryToFixCorruptedTable and one more OpenTable call. Every other failure, and a
                // failed second attempt, logs the file name and error text and returns 0.
                if (bTryToFixCorruptedTable && lError.Equals(7016))
                {
                    TryToFixCorruptedTable(filename);
                    lError = mBrideVio.OpenTable(hServerSelected.ToInt32(), filename, alias, 2, SysDefaultTop, 0, 2, mode, ref pTableHandle);
                    if (!lError.Equals(0))
                    {
                        ObdalinObject64.Log.SetDBInformation("", "", "", "", "", filename, "", "", "");
                        ObdalinObject64.Log.Error = ConvertADSErrNumToString(lError);
                        return 0;
                    }
                }
                else
                {
                    ObdalinObject64.Log.SetDBInformation("", "", "", "", "", filename, "", "", "");
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(lError);
                    return 0;
                }
            }
            TableHandle = (IntPtr)pTableHandle;

            int ordretoreturn = 1;

            var itemtoadd = new AdsPropertyClass();
            itemtoadd.ActiveIndexHandle = IntPtr.Zero;
            // Order is one more than the Order of the last entry in colAdsTable, or 1 when the
            // list is empty; for example, after entries ordered 1 and 2 the new table gets 3. It
            // follows list position, so it can repeat values after entries are removed.
            itemtoadd.Order = colAdsTable.Count > 0 ? colAdsTable.ElementAt(colAdsTable.Count - 1).Order + 1 : 1;
            var persize = 0;

            // A failed record count is logged with the file name, but the open still continues.
            lError = mBrideVio.GetRecordCount(TableHandle.ToInt32(), 2, ref persize);
            if (lError != 0)
            {
                ObdalinObject64.Log.SetDBInformation("", "", "", "", "", filename, "", "", "");
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(lError);
            }

            var indexHandles = new int[ulNumberOfIndexes];
            // The index check only runs when an index name was given. Reporting zero indexes for
            // any alias other than USERS is treated as corrupted indexes: the log,
            // LastErrorMessage and a return of 0 report it.
            if (!String.IsNullOrEmpty(indexname))
            {
                lError = mBrideVio.GetAllIndexes(TableHandle.ToInt32(), ref ulNumberOfIndexes, ref indexHandles);
                if (!alias.Equals("USERS") && ulNumberOfIndexes.Equals(0))
                {
                    ObdalinObject64.Log.SetDBInformation("", "", "", "", "", filename, "", "", "");
                    ObdalinObject64.Log.Error = string.Format("Indexes corrupted: \"{0}\" {1}", indexname,
                                                               System.Security.Principal.WindowsIdentity.GetCurrent().Name);
                    LastErrorMessage = "Indexes corrupted";
                    return 0;
                }
            }

            itemtoadd.Alias = alias;
            itemtoadd.Base = filename;
            itemtoadd.Handle = TableHandle;
            // The first index handle becomes the table's active index. With no index name the
            // array was never filled and still holds zeros, so the entry gets IntPtr.Zero.
            itemtoadd.ActiveIndexHandle = new IntPtr(indexHandles[0]);
            colAdsTable.Add(itemtoadd);

            // With bReturnOrder, the Order of the entry whose Handle matches this table is
            // returned. Without it a successful open returns 1, which OpenFileParam depends on.
            if (bReturnOrder)
            {
                IEnumerable<AdsPropertyClass> items2 = from hh in colAdsTable where hh.Handle.Equals(TableHandle) select hh;
                foreach (AdsPropertyClass item in items2)
                    ordretoreturn = item.Order;
            }
            if (!(TableHandle == IntPtr.Zero))
            {
                // Tags the new table handle with the value 2 through SetHandleLong. CloseAlias and
                // ActivateAlias read this tag back with GetHandleLong to tell tables opened here
                // from SQL cursors.
                lError = mBrideVio.SetHandleLong(TableHandle.ToInt32(), 2);
            }
            return ordretoreturn;
        }

        /// <summary>
        /// Resolves the alias to a handle and returns silently when there is none. A handle tagged
        /// 2 is closed as a plain table. Any other handle is treated as a cursor: its SQL statement
        /// handle is fetched before CloseTable and closed afterwards. The colAdsTable entry is
        /// removed only when the status kept in state is 0.
        /// </summary>
        public override void CloseAlias(string Alias)
        {
            int state = 0;
            int ClosePending = 0;
            IntPtr hHandle = GetTableHandleFromAlias(Alias);
            if (hHandle == IntPtr.Zero)
                return;
            int DontCloseQueryHandle = 0;
            state = mBrideVio.GetHandleLong(hHandle.ToInt32(), ref DontCloseQueryHandle);
            if (DontCloseQueryHandle == 2)
                state = mBrideVio.CloseTable(hHandle.ToInt32());
            else
            {
                // In the cursor path state still holds the GetHandleLong status, because the
                // CloseTable result is not stored. The removal below therefore depends on that
                // earlier call.
                mBrideVio.GetSQLStatementHandle(hHandle.ToInt32(), ref ClosePending);
                mBrideVio.CloseTable(hHandle.ToInt32());
                if (ClosePending != 0)
                {
                    CloseSqlStatement(new IntPtr(ClosePending));
                }
            }
            if (state.Equals(0))
            {
                AdsPropertyClass obj = null;
                IEnumerable<AdsPropertyClass> items2 = from hh in colAdsTable where hh.Handle.Equals(hHandle) select hh;
                foreach (AdsPropertyClass item in items2)
                    obj = item;
                // When nothing matched, obj stays null, and List.Remove(null) returns false
                // without changing the list.
                colAdsTable.Remove(obj);
            }
        }

        /// <summary>
        /// Closes a raw handle without looking at colAdsTable or removing an entry. Callers closing
        /// listed tables through this overload must clear or rebuild the list themselves, as
        /// FilesOpenAll does. An exception from CloseTable is swallowed, and state stays 0.
        /// </summary>
        public override void CloseAlias(IntPtr hHandle)
        {
            int state = 0;
            try
            {
                state = mBrideVio.CloseTable(hHandle.ToInt32());
            }
            catch
            {
            }
            if (state != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(state);
            }
        }

        /// <summary>
        /// Turns an engine status into text of the form "Error (n) : ..." for the log. The capacity
        /// 1000 goes into _Buflen, and GetErrorString overwrites it with the length used by the
        /// Substring. If any step throws, a separate message is logged and the method returns
        /// whatever _Buffer holds at that point.
        /// </summary>
        public override string ConvertADSErrNumToString(long AdsErrorNum)
        {
            string _Buffer;
            int _status;
            int _Buflen = 1000; // Max error message length is 1000 bytes
            byte[] _StrBuff = new byte[_Buflen];
            _Buffer = "";
            try
            {
                _status = mBrideVio.GetErrorString(System.Convert.ToInt32(AdsErrorNum), ref _Buffer, ref _Buflen);
                _Buffer = String.Format("Error ({0}) : {1}", AdsErrorNum, new ASCIIEncoding().GetString(_StrBuff).Substring(0, _Buflen));
            }
            catch (Exception)
            {
                ObdalinObject64.Log.Error = string.Format("Error when getting error message {0}", AdsErrorNum);
            }
            return _Buffer;
        }
    
        /// <summary>
        /// Opens USERS.dbf from the users folder and proves the key by locating the SYSTEM user
        /// after enabling encryption. It returns false when users.data is missing, an open fails,
        /// or SYSTEM cannot be found with the serial-derived key. After that it reopens the table
        /// and tries the key again.
        /// </summary>
        public override bool OpenUserFile(bool IsExclusive)
        {
            string SerialUser;
            string LocalServerPath = Path.Combine(CurrentIniFile.UserDbfPath, "USERS.dbf");

            // users.data has to exist in the same folder as USERS.dbf; without it no open is
            // attempted and the method returns false.
            if (!File.Exists(Path.Combine(CurrentIniFile.UserDbfPath, "users.data")))
                return false;

            if (!OpenFileExternal("USERS", LocalServerPath, "SHARED", false, false, true))
                return false;

            // The key is the seven characters starting at the second character of the Install
            // Serial value; for example a serial of A12345678 gives 1234567. Substring throws when
            // the serial has fewer than eight characters.
            SerialUser = CurrentIniFile.ReadValue("Install", "Serial").Substring(1, 7);

            // SetPassword and Locate both act on CurrentSelectedFileHandle, so USERS has to be the
            // active alias before either runs.
            ActivateAlias("USERS");
            SetPassword(SerialUser);
            if (!Locate("NAME='SYSTEM'", true))
            {
                LastErrorMessage = String.Format("The user file ({0}) is unreadable or corresponds to another Obdalin software !",
                                                 LocalServerPath);
                ObdalinObject64.Log.Error = string.Format("The user file ({0}) is unreadable or corresponds to another Obdalin software ! {1}",
                                                           LocalServerPath, System.Security.Principal.WindowsIdentity.GetCurrent().Name);
                return false; // ne pas exploser car passer de ads à zalrinex on reouvrir avec d'autres parametres
            }

            // OpenFile closes the existing USERS alias before opening, so this second open
            // replaces the first handle and its list entry. USERS must then be activated again.
            if (!OpenFileExternal("USERS", LocalServerPath, "SHARED", false, false, true))
            {
                ObdalinObject64.Log.Error = "Impossible to open the user file ";
                return false; // ne pas exploser car passer de ads à zalrinex on reouvrir avec d'autres parametres
            }
            ActivateAlias("USERS");
            // The second key is the last seven characters of the trimmed first key. For a
            // seven-character key such as 1234567 this gives the same string again.
            SerialUser = SerialUser.Trim().Substring(SerialUser.Length - 7);
            SetPassword(SerialUser);
            // If SYSTEM is not found with the serial key, a fixed fallback key is tried. Finding
            // SYSTEM with that fallback makes the method return false, while not finding it leaves
            // the result true.
            if (!Locate("NAME='SYSTEM'", true))
            {
                SetPassword("<USERS_TABLE_PASSWORD>");
                if (Locate("NAME='SYSTEM'", true))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Makes an alias the current selection. A numeric string is converted directly into a
        /// handle; any other text is looked up by alias. An empty string or an alias with no handle
        /// returns without changing the current file, alias or index.
        /// </summary>
        public override void ActivateAlias(string alias)
        {
            int plState = 0;
            IntPtr pAliasHandle = IntPtr.Zero;
            int mode = 0;
            if (String.IsNullOrEmpty(alias))
                return;
            if (!Tools.IsNumeric(alias))
            {
                pAliasHandle = GetTableHandleFromAlias(alias.Trim());
            }
            else
                pAliasHandle = Tools.ConvertStringToIntPtr(alias.Trim());
            if (pAliasHandle == IntPtr.Zero)
                return;
            CurrentSelectedFileHandle = pAliasHandle;
            CurrentSelectedFileAlias = alias.Trim();
            // The index is reset before the tag is read, so a cursor, or a table with no recorded
            // index, ends up with no current index.
            CurrentSelectedIndexHandle = IntPtr.Zero;
            plState = mBrideVio.GetHandleLong(pAliasHandle.ToInt32(), ref mode);
            // Handles tagged 2 by OpenFile are tables and take their last recorded index from the
            // collection. Other handles, such as SQL cursors from ExecutePrivateSql, have their
            // file handle replaced by the first index handle that CursorIndexHandle reports.
            if (mode == 2)
            {
                CurrentSelectedIndexHandle = GetLastIndexHandleInCollection(alias);
            }
            else
            {
                CurrentSelectedFileHandle = CursorIndexHandle(pAliasHandle);
            }
        }

        /// <summary>
        /// Returns the first of up to five index handles reported for the handle, or IntPtr.Zero
        /// when none is written. LoadPathCursor uses a zero result to decide that the cursor has no
        /// index and must be rebuilt.
        /// </summary>
        IntPtr CursorIndexHandle(IntPtr tablehandle)
        {
            int bReturn = 0;
            int ulNumberOfIndexes = 5;
            var indexHandles = new int[ulNumberOfIndexes];

            bReturn = mBrideVio.GetAllIndexes(tablehandle.ToInt32(), ref ulNumberOfIndexes, ref indexHandles);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
            return new IntPtr(indexHandles[0]);
        }

        /// <summary>
        /// Returns the engine's open-table count, but 99 when the call fails or reports 0.
        /// FileCloseAll and ExecutePrivateSql use it to size their handle arrays, so they never
        /// allocate a zero-length array.
        /// </summary>
        private int GetNumberOfOpenTables()
        {
            int iTotalOpenTables = 99;
            int lRet = mBrideVio.GetNumOpenTables(ref iTotalOpenTables);
            if (lRet != 0 || iTotalOpenTables == 0)
            {
                iTotalOpenTables = 99;
            }
            return iTotalOpenTables;
        }

        /// <summary>
        /// Enables encryption with the given key on the current file handle. It returns true only
        /// for status 0. On failure it logs a fixed message that does not contain the key.
        /// </summary>
        bool SetPassword(string Key)
        {
            int bReturn = 0;
            bReturn = mBrideVio.EnableEncryption(CurrentSelectedFileHandle.ToInt32(), Key);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = "Error when setting password";
            }

            return bReturn == 0;
        }

        /// <summary>
        /// With FromBegin the filter is applied from the start through Locate; otherwise Continue
        /// resumes the previous search, and the Filter argument is not passed to it. The result is
        /// the found flag, not the call status, so an engine error reads as not found.
        /// </summary>
        public override bool Locate(string Filter, bool FromBegin)
        {
            int ulRetVal = 0;
            int pFounded = 0;

            if (FromBegin)
                ulRetVal = mBrideVio.Locate(CurrentSelectedFileHandle.ToInt32(), Filter, 1, ref pFounded);
            else
                ulRetVal = mBrideVio.Continue(CurrentSelectedFileHandle.ToInt32(), ref pFounded);

            if (ulRetVal != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ulRetVal);
            }

            return pFounded != 0;
        }

        public override bool IsAlias(string AliasName)
        {
            return !GetTableHandleFromAlias(AliasName).Equals(IntPtr.Zero);
        }

        public override void MoveTop()
        {
            // Moves through the active index when one is selected, so the top follows index order;
            // otherwise it uses the raw file handle. MoveNext and MovePrevious make the same
            // choice.
            int bReturn = mBrideVio.GotoTop(CurrentSelectedIndexHandle.Equals(IntPtr.Zero) ? CurrentSelectedFileHandle.ToInt32() : CurrentSelectedIndexHandle.ToInt32());
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
        }

        public override void MoveTop(IntPtr hTable)
        {
            // A zero handle falls back to the current file handle. Unlike the parameterless
            // MoveTop, the current index is not used here.
            int bReturn = mBrideVio.GotoTop(hTable.Equals(IntPtr.Zero) ? CurrentSelectedFileHandle.ToInt32() : hTable.ToInt32());
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
        }

        /// <summary>
        /// Reads and writes the engine-wide deleted-record option that Initialize sets to 0. A
        /// failed call is logged; the getter then returns its starting value of 0.
        /// </summary>
        public override int ShowDeleted
        {
            get
            {
                int _Value = 0;
                int bReturn = mBrideVio.GetDeleted(ref _Value);
                if (bReturn != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
                return _Value;
            }
            set
            {
                int bReturn = mBrideVio.ShowDeleted(value);
                if (bReturn != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
            }
        }

        public override bool SelectionBof()
        {
            // Tests the current file handle, not the active index handle that the move methods may
            // be using.
            return SelectionBof(CurrentSelectedFileHandle);
        }

        public override bool SelectionBof(IntPtr hHandle)
        {
            int pbBOF = 0;
            // Returns true only when AtBOF writes a non-zero flag. A failed call is logged and
            // reads as false. SelectionEof follows the same pattern with AtEOF.
            int bReturn = mBrideVio.AtBOF(hHandle.ToInt32(), ref pbBOF);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
            return pbBOF != 0;
        }

        public override bool SelectionEof()
        {
            return SelectionEof(CurrentSelectedFileHandle);
        }

        public override bool SelectionEof(IntPtr hTable)
        {
            int pbEOF = 0;
            int bReturn = mBrideVio.AtEOF(hTable.ToInt32(), ref pbEOF);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
            return pbEOF != 0;
        }

        public override void MoveNext()
        {
            int bReturn = mBrideVio.Skip(CurrentSelectedIndexHandle.Equals(IntPtr.Zero) ? CurrentSelectedFileHandle.ToInt32() : CurrentSelectedIndexHandle.ToInt32(), 1);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
        }

        public override void MoveNext(IntPtr hTable)
        {
            // Skips on exactly the handle given. A zero handle is passed to the engine as is,
            // unlike MoveTop(IntPtr), which replaces it with the current file handle.
            int bReturn = mBrideVio.Skip(hTable.ToInt32(), 1);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
        }

        /// <summary>
        /// Skip moves relative to the current record: nPos records forward, or backward when
        /// negative. MoveAbsolute is the call that goes to a record number.
        /// </summary>
        public override void AdsSkipToPos(IntPtr hTable, int nPos)
        {
            int bReturn = mBrideVio.Skip(hTable.ToInt32(), nPos);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
        }

        public override void MovePrevious()
        {
            int bReturn = mBrideVio.Skip(CurrentSelectedIndexHandle.Equals(IntPtr.Zero) ? CurrentSelectedFileHandle.ToInt32() : CurrentSelectedIndexHandle.ToInt32(), -1);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
        }

        public override object GetFieldValue(string fieldname)
        {
            // ExtractFieldNameAndAlias returns the table handle for the name, which may be written
            // as alias->field as described on FieldDecimals, and rewrites fieldname through ref
            // before the read.
            IntPtr hTable = ExtractFieldNameAndAlias(ref fieldname);
            return GetFieldValue(hTable, fieldname);
        }

        /// <summary>
        /// Reads a field according to its engine type code: 1 returns a bool, 2, 10, 11 and 12 a
        /// double, 3 a DateTime or date text, and 4 and 23 a string. Codes 5 to 9 and unknown codes
        /// return null. If GetFieldType fails, the code stays 0 and the result is null.
        /// </summary>
        public override object GetFieldValue(IntPtr hTable, string fieldname, bool bConvertToDateTime = true)
        {
            int lenth = 11;
            unsafe
            {
                int* Res = &lenth;
                string tableAlias = GetTableAliasFromHandle(hTable, Res).ToUpper().Trim();
            }
            int datatypentype = 0;
            int bReturn = 0;
            int iFieldLength = fieldname.Length;

            bReturn = mBrideVio.GetFieldType(hTable.ToInt32(), fieldname, ref datatypentype);
            if (bReturn != 0 )
            {
                ObdalinObject64.Log.SetDBInformation("", "", "", "", "", this.BaseName(hTable), "", "", fieldname);
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }

            try
            {
                string Buffer = null;
                
                switch (datatypentype)
                {
                    case 1:
                        int _boolTemp = 0;
                        bReturn = mBrideVio.GetLogical(hTable.ToInt32(), fieldname, ref _boolTemp);
                        if (bReturn != 0)
                        {
                            ObdalinObject64.Log.SetDBInformation("", "", "", "", "", this.BaseName(hTable), "", "", fieldname);
                            ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                        }
                        // Only a stored value of 1 counts as true; any other value returns false.
                        return (_boolTemp == 1);

                    case 2:
                    case 10:
                    case 11:
                    case 12:
                        double _doLento = 0;
                        // Code 10, which sx_FieldType reports as I, is also read as a double here,
                        // so callers wanting an integer must convert it themselves.
                        bReturn = mBrideVio.GetDouble(hTable.ToInt32(), fieldname, ref _doLento);
                        if (bReturn != 0)
                        {
                            ObdalinObject64.Log.SetDBInformation("", "", "", "", "", this.BaseName(hTable), "", "", fieldname);
                            ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                        }
                        return _doLento;

                    case 3:
                        int BufferSize2 = 11;
                        String _dt = "";

                        // BufferSize2 starts at 11, the ten characters of dd/MM/yyyy plus one. The
                        // engine writes back the length that is then used to cut the text.
                        bReturn = mBrideVio.GetDate(hTable.ToInt32(), fieldname, ref _dt, ref BufferSize2);

                        if (bReturn != 0)
                        {
                            ObdalinObject64.Log.SetDBInformation("", "", "", "", "", this.BaseName(hTable), "", "", fieldname);
                            ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                        }
                        Buffer = _dt;

                        if (Buffer.Length > 0)
                        {
                            Buffer = Buffer.Substring(0, BufferSize2);
                            try
                            {
                                // A date whose text is only slashes once spaces are removed, such
                                // as "  /  /    ", returns "" whatever bConvertToDateTime says.
                                // Otherwise the text is parsed as dd/MM/yyyy, the format
                                // Initialize sets. A parse failure falls through to return the raw
                                // text.
                                if ((Buffer.ToString().Replace(" ", "")) != "//")
                                {
                                    if (bConvertToDateTime)
                                    {
                                        return DateTime.ParseExact(Buffer, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                    }
                                    return Buffer;
                                }
                                return "";
                            }
                            catch { }
                        }
                        return Buffer;
                    case 23:
                    case 4:
                        // The capacity is the field length plus one; for example a 10-character
                        // field asks GetString for 11. The length written back cuts the buffer,
                        // and text made only of NUL characters is turned into "".
                        int lenthbuffer = 0;
                        bReturn = mBrideVio.GetFieldLength(hTable.ToInt32(), fieldname, ref lenthbuffer);
                        int lenth2 = lenthbuffer + 1;
                        string valbuffer = "";
                        int lengthdata = lenth2;

                        bReturn = mBrideVio.GetString(hTable.ToInt32(), fieldname, ref valbuffer, ref  lengthdata, 0);
                        if (bReturn != 0)
                        {
                            ObdalinObject64.Log.SetDBInformation("", "", "", "", "", this.BaseName(hTable), "", "", fieldname);
                            ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                        }
                        Buffer = valbuffer;

                        if (Buffer.Length > 0)
                        {
                            Buffer = Buffer.Substring(0, lengthdata);
                        }

                        if (String.IsNullOrEmpty(Buffer.Trim('\0')))
                        {
                            //dans certains cas un string vide renvoi a null
                            Buffer = "";
                        }

                        return Buffer;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        break;
                }
            }
            catch (Exception Exception)
            {
                // Any exception thrown while reading is logged with the file name, field name and
                // exception message, and the method returns null.
                ObdalinObject64.Log.SetDBInformation("", "", "", "", "", this.BaseName(hTable), "", "", fieldname);
                ObdalinObject64.Log.Error = String.Format("GetFieldValue(\"{0}\") ->{1}", fieldname, Exception.Message);
            }
            return null;
        }

        /// <summary>
        /// Closes tables by asking the engine for every open handle, not only those in colAdsTable.
        /// USERS is never closed, and PARAM is closed only when DontCloseParam is true. colAdsTable
        /// is cleared at the end even when USERS or PARAM are still open.
        /// </summary>
        unsafe public override void FileCloseAll(bool DontCloseParam = false)
        {
            // The array holds 99 slots, or one more than the open-table count when that count is
            // 99 or more; for example 120 open tables give 121 slots. GetAllTable writes the real
            // number of handles back into lNumHandles.
            int lNumHandles = 99;
            int iTotalOpenTables = GetNumberOfOpenTables();
            if (!(lNumHandles > iTotalOpenTables))
                lNumHandles = iTotalOpenTables + 1;
            int bReturn;
            int[] phTable = new int[lNumHandles];
            bReturn = mBrideVio.GetAllTable(ref lNumHandles, ref phTable);
            if (bReturn != 0)
            {
                // Status 5005 causes one more GetAllTable call with a new array. Any other error
                // is logged, and the loop runs with whatever count was written back.
                if (bReturn == 5005)
                {
                    phTable = null;
                    phTable = new int[lNumHandles];
                    bReturn = mBrideVio.GetAllTable(ref lNumHandles, ref phTable); // Get all open table handles
                }
                else
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
            }

            for (int i = 0; i < lNumHandles; i++)
            {
                int lenth = 11;
                int* Res = &lenth;

                // The alias is read with an 11-character capacity, then cut to the length written
                // back and upper-cased. A handle whose alias cannot be read gives "", which does
                // not match USERS or PARAM and is passed to CloseAlias.
                string strAlias = GetTableAliasFromHandle(new IntPtr(phTable[i]), Res).ToUpper().Trim();
                if (strAlias != "")
                    strAlias = strAlias.Substring(0, lenth).ToUpper();

                if (!strAlias.Equals("USERS") && (DontCloseParam || !strAlias.Equals("PARAM")))
                {
                    CloseAlias(strAlias);
                }
            }
            colAdsTable.Clear();
        }

        public override void FileClose(string alias)
        {
            CloseAlias(alias);
        }

        /// <summary>
        /// Builds path\name_PARAM.DBF and the matching .CDX, for example D:\data with SOC gives
        /// D:\data\SOC_PARAM.DBF, and opens it under the PARAM alias. EXCLUSIVE maps to 2 and
        /// anything else to shared 0. Success means OpenFile returned exactly 1, which it does for
        /// any success here because bReturnOrder is left false.
        /// </summary>
        public override bool OpenFileParam(string path, string name, string mode)
        {
            int mode_open;
            string filename = string.Format(@"{0}\{1}_PARAM.DBF", path, name);
            string IndexFile = string.Format(@"{0}\{1}_PARAM.CDX", path, name);

            switch (mode.ToUpper())
            {
                case "EXCLUSIVE":
                    mode_open = 2;
                    break;
                default:
                    mode_open = 0; // ADS_SHARED
                    break;
            }

            return OpenFile(filename, IndexFile, "PARAM", mode_open).Equals(1);
        }

        /// <summary>
        /// *len carries the buffer capacity in and the alias length out; a null pointer means a
        /// capacity of 0 and no write-back. On error the method returns "" without touching *len,
        /// which is why callers check for "" before cutting the text.
        /// </summary>
        unsafe public override string GetTableAliasFromHandle(IntPtr handle, int* len)
        {
            int _boolTemp = 0;
            int iBufferLength = len == (int*)0 ? 0 : *len;
            string PathName = new string(' ', iBufferLength);

            _boolTemp = mBrideVio.GetTableAlias(handle.ToInt32(), ref PathName, ref iBufferLength);
            bool isnogood = (_boolTemp != 0);
            if (isnogood)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(_boolTemp);
                return "";
            }
            bool isnot0 = !(len == (int*)0);
            if (isnot0)
            {
                *len = iBufferLength;
            }
            return PathName.Substring(0, iBufferLength);
        }

        /// <summary>
        /// Seeks the key on the current index handle, passing the key's character count as its
        /// length. With no index selected the handle passed is 0. It returns true only when the
        /// found flag comes back as 1.
        /// </summary>
        public override bool SeekKey(string key)
        {
            int keylen = key.Length;
            int bReturn = 0;
            int foundkey = 0;

            bReturn = mBrideVio.Seek(CurrentSelectedIndexHandle.ToInt32(), key, keylen, 2, 2, ref foundkey);

            if (bReturn!=0)
            {   
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }


            if (foundkey == 1)            
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reopens a company's tables for a year. Every listed table except PARAM is closed,
        /// colAdsTable is rebuilt with only the PARAM entry, and then the base tables, the module
        /// tables enabled in CurrentSocParam or CurrentSocParamAnalytical, and optional tables
        /// whose DBF exists are opened. Without an open PARAM, a new blank AdsPropertyClass takes
        /// its place in the list.
        /// </summary>
        public override void FilesOpenAll(string year, string wichmode)
        {
            AdsPropertyClass paramitem = new AdsPropertyClass();
            foreach (AdsPropertyClass item in colAdsTable)
            {
                if (item.Alias.Equals("PARAM"))
                {
                    paramitem = item;
                    continue;
                }
                // CloseAlias(IntPtr) closes the handle without removing its entry, and the list is
                // rebuilt just below.
                CloseAlias(item.Handle);
            }

            string pathname = CurrentSocParam.PathName;

            string shortname = CurrentSocParam.SocShortName;
            colAdsTable.Clear();
            colAdsTable.Add(paramitem);
            FileOpen("ACT", year);
            FileOpen("ACF", year);
            FileOpen("CSF", year);
            FileOpen("ZIPCODE", year);
            FileOpen("CURRENCY", year);
            FileOpen("TABLE", year);
            FileOpen("COUNTRY", year);
            FileOpen("DBK", year);
            FileOpen("CODEVAT", year);
            FileOpen("MEMO", year);
            // Invoice tables are opened only when IsInvoice is set. FileOpen maps ART, HDC, LDC
            // and LAY to the _iart, _ihdc, _ildc and _ilayout files.
            if (CurrentSocParam.IsInvoice)
            {
                FileOpen("ART", year);
                FileOpen("HDC", year);
                FileOpen("LDC", year);
                FileOpen("LAY", year);
                FileOpen("MEMOINV", year);
            }
            if (CurrentSocParamAnalytical.IsInstalled())
            {
                FileOpen("ANF", year);
                FileOpen("ANT", year);
                FileOpen("ANMEMO", year);
            }
            if (CurrentSocParam.IsAsset)
            {
                FileOpen("ASF", year);
                FileOpen("AST", year);
                FileOpen("ASMEMO", year);
                // The optional-table checks build pathname\shortname_X.DBF from SocShortName.
                // FileOpen builds the file it opens from CurrentSocParam.Name, so the check and
                // the opened file refer to the same file only when the two give the same text.
                if (tableExists(pathname + "\\" + shortname.Trim() + "_ASACC.DBF"))
                {
                    FileOpen("ASACC", year);
                }
            }
            if (tableExists(pathname + "\\" + shortname.Trim() + "_OPCODA.DBF"))
            {
                FileOpen("OPERCODA", year);
            }
            if (tableExists(pathname + "\\" + shortname.Trim() + "_BNKCODA.DBF"))
            {
                FileOpen("BNKCODA", year);
            }
            // BPAYBENEF is opened only when one of three module masks is registered in group 0 and
            // its DBF exists.
            if (CurrentSocParam.IsModuleRegistered(0, 0x7FFC00) || CurrentSocParam.IsModuleRegistered(0, 0x1FFF0) || CurrentSocParam.IsModuleRegistered(0, 0x2000))
            {
                if (tableExists(pathname + "\\" + shortname.Trim() + "_BPAYBENEF.DBF"))
                {
                    FileOpen("BPAYBENEF", year);
                }
            }

            if (tableExists(pathname + "\\" + shortname.Trim() + "_logbook.dbf"))
            {
                FileOpen("LOGBOOK", year);
            }

            if (tableExists(pathname + "\\" + shortname.Trim() + "_CODENAE.dbf"))
            {
                FileOpen("CODENAE", year);
            }

            if (tableExists(pathname + "\\" + shortname.Trim() + "_TABSETPR.dbf"))
            {
                FileOpen("FORFAIT", year);
            }

            if (tableExists(pathname + "\\" + shortname.Trim() + "_TABSETPR2.dbf"))
            {
                FileOpen("RISTOU", year);
            }

            if (tableExists(pathname + "\\" + shortname.Trim() + "_LUXTREE.dbf"))
            {
                FileOpen("LUXTREE", year);
            }
        }
        /// <summary>
        /// Maps an alias to its DBF and CDX under CurrentSocParam.PathName and opens it with mode 0
        /// (shared). The default pattern is PathName\Name_ALIAS.DBF with Name untrimmed. Special
        /// aliases use fixed suffixes built with Name.Trim(). OPERCODA, FORFAIT and RISTOU map to
        /// _OPCODA, _TABSETPR and _TABSETPR2.
        /// </summary>
        public override void FileOpen(string alias, string year)
        {
            string filename = "{0}\\{1}_{2}.DBF";
            string cpIndexFile = "{0}\\{1}_{2}.CDX";
            int open = 0;
            
            // DBK appends the year as at least two digits, so year 5 gives Name_DBK_05.DBF and
            // 2023 gives Name_DBK_2023.DBF. Convert.ToInt32 throws when the year text is not a
            // number.
            if (alias.Equals("DBK"))
            {
                filename = "{0}\\{1}_{2}_{3:00}.DBF";
                cpIndexFile = "{0}\\{1}_{2}_{3:00}.CDX";
                filename = string.Format(filename, CurrentSocParam.PathName,
                                                   CurrentSocParam.Name,
                                                   alias,
                                                   Convert.ToInt32(year));


                cpIndexFile = string.Format(cpIndexFile, CurrentSocParam.PathName,
                                                         CurrentSocParam.Name,
                                                         alias,
                                                         Convert.ToInt32(year));
            }
            else if (alias.Equals("OPERCODA"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_OPCODA.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_OPCODA.CDX";
            }
            else if (alias.Equals("ART"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_iart.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_iart.CDX";
            }
            else if (alias.Equals("HDC"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_ihdc.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_ihdc.CDX";
            }
            else if (alias.Equals("LDC"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_ildc.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_ildc.CDX";
            }
            else if (alias.Equals("LAY"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_ilayout.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_ilayout.CDX";
            }
            else if (alias.Equals("DICO"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_dic.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_dic.CDX";
            }
            else if (alias.Equals("DICOTREE"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_dictree.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_dictree.CDX";
            }
            else if (alias.Equals("ACTTOT"))
            {
                // ACTTOT appends _TOTPER0 and then the year text unchanged, so year 3 gives
                // Name_TOTPER03.DBF.
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_TOTPER0" + year + ".DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_TOTPER0" + year + ".CDX";
            }
            else if (alias.Equals("HSUB"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_IHSUB.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_IHSUB.CDX";
            }
            else if (alias.Equals("LSUB"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_ILSUB.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_ILSUB.CDX";
            }
            else if (alias.Equals("FORFAIT"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_TABSETPR.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_TABSETPR.CDX";
            }
            else if (alias.Equals("RISTOU"))
            {
                filename = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_TABSETPR2.DBF";
                cpIndexFile = CurrentSocParam.PathName + "\\" + CurrentSocParam.Name.Trim() + "_TABSETPR2.CDX";
            }
            else
            {
                filename = string.Format(filename, CurrentSocParam.PathName,
                                                   CurrentSocParam.Name,
                                                   alias);


                cpIndexFile = string.Format(cpIndexFile, CurrentSocParam.PathName,
                                                         CurrentSocParam.Name,
                                                         alias);
            }

            // FileOpen returns nothing. A failed open is visible only through the log and
            // LastErrorMessage, both written inside OpenFile.
            open = OpenFile(filename, cpIndexFile, alias, open);
        }

        public override string BaseName(IntPtr hAlias)
        {
            int nRet = 0;
            int nLen = 255;
            String strBuff = "";

            // GetTableFileName with option 3 fills strBuff, and the length it writes into nLen
            // (capacity 255) cuts the returned text. On a failure the error is logged and the cut
            // is still applied.
            nRet = mBrideVio.GetTableFileName(hAlias.ToInt32(), 3, ref strBuff, ref nLen);

            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }

            return strBuff.Substring(0, nLen);
        }

        unsafe public override string BaseName(string alias)
        {
            int iSize = 255;
            IntPtr hAlias;
            byte[] strBuff = new byte[iSize];
            int* RealSize = &iSize;
            // Resolves the alias and delegates to the handle overload. An unknown alias passes a
            // zero handle to the engine.
            hAlias = GetTableHandleFromAlias(alias);
            return BaseName(hAlias);
        }

        public override void CloseSqlStatement(IntPtr hCursor)
        {
            int nRet = 0;
            nRet = mBrideVio.CloseSQLStatement(hCursor.ToInt32());
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
        }

        /// <summary>
        /// Creates and prepares a statement. Text containing [USERS] runs on HandleConnexionUser,
        /// anything else on the dossier connection. Each listed alias written as [ALIAS] is
        /// replaced by its file name in quotes with a space on each side. It returns the statement
        /// handle, or IntPtr.Zero when PrepareSQL fails, and the rewritten text goes back through
        /// the ref parameter.
        /// </summary>
        public override IntPtr CreateSqlStatement(ref string statement)
        {
            int nRet = 0;
            int hPointeurReturn = 0;
            // The connection is chosen from the original text, before the alias replacement below
            // removes [USERS].
            nRet = mBrideVio.CreateSQLStatement(statement.IndexOf("[USERS]") != -1 ? HandleConnexionUser.ToInt32() : HandleDossierConnection.ToInt32(), ref hPointeurReturn);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            // The statement options follow the same sequence used in CreateSQLStatement and
            // ExecutePrivateSql: table type 2, rights 2, char type 1, read-only 1 and lock type 0.
            // A failure is logged and the next option is still set.
            nRet = mBrideVio.StmtSetTableType(hPointeurReturn, 2);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            nRet = mBrideVio.StmtSetTableRights(hPointeurReturn, 2);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            nRet = mBrideVio.StmtSetTableCharType(hPointeurReturn, 1);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            nRet = mBrideVio.StmtSetTableReadOnly(hPointeurReturn, 1);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            nRet = mBrideVio.StmtSetTableLockType(hPointeurReturn, 0); //0: shared
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            foreach (AdsPropertyClass item in colAdsTable)
            {
                // The match is case-sensitive and uses the trimmed alias. For example [ACT]
                // becomes " \"D:\data\SOC_ACT.DBF\" " for an ACT entry whose Base is that path.
                if (!statement.IndexOf("[" + item.Alias.Trim() + "]").Equals(-1))
                {
                    statement = statement.Replace("[" + item.Alias.Trim() + "]", " \"" + item.Base.Trim()+ "\" ");
                }
            }
            nRet = mBrideVio.PrepareSQL(hPointeurReturn, statement);
            if (nRet.Equals(0))
            {
                return new IntPtr(hPointeurReturn);
            }
            ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            return IntPtr.Zero;
        }

        public override IntPtr ExecuteSqlStatement(IntPtr hstatement)
        {
            int lRet = 0;
            int pHandle = 0;

            // Returns the cursor handle written by ExecuteSQL. A failure is only logged, and the
            // handle returned is whatever was written, possibly zero. The overload below returns
            // the status as well.
            lRet = mBrideVio.ExecuteSQL(hstatement.ToInt32(), ref pHandle);
            if (lRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(lRet);
            }
            return new IntPtr(pHandle);
        }

        public override IntPtr ExecuteSqlStatement(IntPtr hstatement, out int lRet)
        {
            lRet = 0;
            int cursor = 0;
            lRet = mBrideVio.ExecuteSQL(hstatement.ToInt32(), ref cursor);
            if (lRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(lRet);
            }
            return new IntPtr(cursor);

        }

        public override int GetRecordCount()
        {
            int nRet = 0;
            int ulNumOfRecords = 0;
            // Counts on the current file handle with option 3. The overloads that follow differ
            // only in the handle used, whether the status is returned, and whether the caller
            // picks the option.
            nRet = mBrideVio.GetRecordCount(CurrentSelectedFileHandle.ToInt32(), 3, ref ulNumOfRecords);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            return ulNumOfRecords;
        }

        public override int GetRecordCount(IntPtr cursor)
        {
            int nRet = 0;
            int ulNumOfRecords = 0;
            nRet = mBrideVio.GetRecordCount(cursor.ToInt32(), 3, ref ulNumOfRecords);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            return ulNumOfRecords;
        }

        public override int GetRecordCount(IntPtr cursor, out int lRet)
        {
            lRet = 0;
            int plRecordCount = 0;
            lRet = mBrideVio.GetRecordCount(cursor.ToInt32(), 3, ref plRecordCount);
            if (lRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(lRet);
            }
            return plRecordCount;
        }
        /// <summary>
        /// Lets the caller choose the option that the other overloads fix at 3; OpenFile passes 2
        /// and SelectionRecCount passes 1 or 3.
        /// </summary>
        public override int GetRecordCount(IntPtr cursor, ushort filteroption, out int lRet)
        {
            lRet = 0;
            int plRecordCount = 0;
            lRet = mBrideVio.GetRecordCount(cursor.ToInt32(), filteroption, ref plRecordCount);
            if (lRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(lRet);
            }
            return plRecordCount;
        }

        public override int GetFieldsCount()
        {
            return GetFieldsCount(CurrentSelectedFileHandle);
        }

        public override int GetFieldsCount(IntPtr cursor)
        {
            int nRet;
            int pusCount = 0;
            // Writes the field count into pusCount. A failure is logged and reads as 0 fields.
            nRet = mBrideVio.GetNumFields(cursor.ToInt32(), ref pusCount);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            return pusCount;
        }

        public override String GetError()
        {
            int nRet = 0;
            int plLength = 500;
            string pcMessageText = "";
            int slots = 0;
            try
            {
                // Asks for the last engine error with a 500-character capacity, and the length
                // written back cuts the text. The error number written into slots is not returned.
                // An exception is logged and gives "".
                nRet = mBrideVio.GetLastError(ref slots, ref pcMessageText, ref plLength);
            }
            catch (Exception)
            {
                ObdalinObject64.Log.Error = string.Format("Error when getting last error");
                return "";
            }
            return pcMessageText.Substring(0, plLength);
        }

        public override string GetFieldName(int idx, IntPtr htable)
        {
            int nRet;
            int iBufLen = 50;
            string pBuf = "";

            // Capacity 50; the name is cut to the length written back into iBufLen and trimmed of
            // padding. sx_Fieldname does the same on the current file handle.
            nRet = mBrideVio.GetFieldName(htable.ToInt32(), idx, ref pBuf, ref iBufLen);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            return pBuf.Substring(0, iBufLen).Trim();
        }

        public override string GetFieldName(int idx)
        {
            return GetFieldName(idx, CurrentSelectedFileHandle);
        }

        /// <summary>
        /// permet de récupérer le nb de décimal du fichier par défaut, ou on peut le spécifier dans cpFiledName avec la syntaxe alias->fielname
        /// </summary>
        /// <param name="FieldName">peux être alias->FieldName</param>
        /// <returns></returns>
        public override int FieldDecimals(string FieldName)
        {
            // ExtractFieldNameAndAlias returns the table handle and leaves the bare field name in
            // FieldName for GetFieldDecimals.
            IntPtr hcurrent = ExtractFieldNameAndAlias(ref FieldName);

            int retour = 0;

            int nRet = mBrideVio.GetFieldDecimals(hcurrent.ToInt32(), FieldName, ref retour);
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            return retour;
        }

        /// <summary>
        /// Registers a named query in colAdsQuery, replacing any query with the same padded name.
        /// Before the replacement, non-compound indexes on the alias's table whose name equals the
        /// replaced query's IndexName, and differs from queryname, are closed. If the current index
        /// was one of them it is reset to zero.
        /// </summary>
        public override void AddQuery(string alias, string queryname, string indexname, string filterexpression, long recnum, string begscope, string endscope, string comment)
        {
            var ItemCol = new QueryClass();

            int bReturn = 0;
            int bufferSize = 15;
            int bufferLenght = 255;
            int[] arIndexHandles = new int[bufferSize];
            int nextElement = 0;

            // Alias and name are passed through Tools.UnTrim to widths 10 and 25. ActivateQuery
            // applies the same UnTrim(…, 25) to its lookup name so the names compare equal.
            ItemCol.Alias = Tools.UnTrim(alias, 10);
            ItemCol.Name = Tools.UnTrim(queryname, 25);
            ItemCol.IndexName = indexname;
            ItemCol.BegScope = begscope;
            ItemCol.EndScope = endscope;
            ItemCol.Comment = comment;
            ItemCol.FilterExpression = filterexpression;

            string StringReturned = "";
            string IndexName = "";

            // Finds an earlier query by the padded name; its IndexName decides which index handles
            // the loop below may close.
            QueryClass item = colAdsQuery.Find(
                delegate(QueryClass query)
                {
                    return query.Name == ItemCol.Name;
                });

            if (item != null)
            {
                StringReturned = item.IndexName;
            }

            IntPtr querytable = GetTableHandleFromAlias(alias);

            bReturn = mBrideVio.GetAllIndexes(querytable.ToInt32(), ref bufferSize, ref arIndexHandles);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }

            // Loops over the count GetAllIndexes wrote back, stopping with a logged message if
            // that count exceeds the 15-slot array.
            for (int dwLoop = 0; dwLoop < bufferSize; dwLoop++)
            {
                if (!(dwLoop < arIndexHandles.Length))
                {
                    ObdalinObject64.Log.Error = "index out of bound GetAllIndexes " + bReturn.ToString();
                    break;
                }

                // nextElement is reset to the 255 capacity on each pass, because GetIndexName
                // overwrites it with the length of the name just read.
                nextElement = bufferLenght;
                int ret = 0;
                        
                bReturn = mBrideVio.IsIndexCompound(arIndexHandles[dwLoop] , ref ret);
                if (bReturn != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
                        
                // On ne touche pas au index compose 
                if (ret == 0)
                {
                    bReturn = mBrideVio.GetIndexName(arIndexHandles[dwLoop], ref IndexName, ref nextElement);

                    string finalStringIdxName = IndexName.Substring(0, nextElement);

                    if (!String.IsNullOrEmpty(finalStringIdxName) && finalStringIdxName != null)
                    {
                        // The index name is compared with the queryname argument as passed, not
                        // with the padded ItemCol.Name.
                        if (finalStringIdxName == StringReturned && finalStringIdxName != queryname)
                        {
                            bReturn = mBrideVio.CloseIndex(arIndexHandles[dwLoop]);
                            if (CurrentSelectedIndexHandle.ToInt32() == arIndexHandles[dwLoop])
                            {
                                CurrentSelectedIndexHandle = IntPtr.Zero;
                            }
                        }
                    }
                    
                }
                    
            }

            #region Remove previous occurence of queryname
            // Removing the old entry before adding puts the new query at the end of the list, and
            // keeps only one entry per padded name.
            if (item != null)
            {
                colAdsQuery.Remove(item);
            }
            #endregion

            colAdsQuery.Add(ItemCol);
        }

        public override int RecNo()
        {
            return RecNo(CurrentSelectedFileHandle);
        }

        public override int RecNo(string aliasname)
        {
            return RecNo(GetTableHandleFromAlias(aliasname));
        }

        /// <summary>
        /// Reads the current record number with option 2. A failure is logged and returns 0, which
        /// ActivateQuery treats as no position to restore.
        /// </summary>
        public override int RecNo(IntPtr hAlias)
        {
            int ret = 0, recnum = 0;

            ret = mBrideVio.GetRecordNum(hAlias.ToInt32(), 2, ref recnum);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            return recnum;
        }

        /// <summary>
        /// Applies every stored query whose padded name matches. It activates the query's alias,
        /// switches to its index, replaces the table's filter with the query's filter, records the
        /// index in colAdsTable, applies the scope and restores the record position.
        /// CurrentQueryName keeps the padded name.
        /// </summary>
        public override void ActivateQuery(string queryname)
        {
            int bReturn = 0;

            queryname = Tools.UnTrim(queryname, 25);

            IEnumerable<QueryClass> items2 = from item in colAdsQuery where item.Name.Equals(queryname) select item;
            foreach (QueryClass query in items2)
            {
                int QueryTableHandle = 0;
                int indexorder = 0;
                ActivateAlias(query.Alias);

                bReturn = mBrideVio.GetIndexHandle(CurrentSelectedFileHandle.ToInt32(), query.IndexName, ref QueryTableHandle);
                if (bReturn != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
                // If the index found through the current file handle differs from the selected
                // index, the lookup is repeated on the alias's own table handle, and that result
                // becomes the current index.
                if (!CurrentSelectedIndexHandle.Equals((IntPtr)QueryTableHandle))
                {
                    bReturn = mBrideVio.GetIndexHandle(GetTableHandleFromAlias(query.Alias).ToInt32(), query.IndexName, ref QueryTableHandle);
                    if (bReturn != 0)
                    {
                        ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                    }
                    CurrentSelectedIndexHandle = new IntPtr(QueryTableHandle);
                }

                string FilterExpression = query.FilterExpression.Trim();

                //Clear the filter if there's one
                bReturn = mBrideVio.ClearAOF(CurrentSelectedFileHandle.ToInt32());
                // Status 5037 from ClearAOF is not logged; any other non-zero status is.
                if (bReturn != 0 && bReturn != 5037)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
                if (FilterExpression != "")
                {
                    // A non-empty filter is set with option 2, the same call
                    // SetFilterOnCurrentAlias makes. Its status is not checked here.
                    bReturn = mBrideVio.SetAOF(CurrentSelectedFileHandle.ToInt32(), FilterExpression, 2);
                }
                // The record number is taken after the filter change and before the scope. It is
                // passed to MoveAbsolute below to return to the same record, and landing at EOF or
                // BOF then moves to the top.
                int udRecnum = RecNo(CurrentSelectedFileHandle);

                // Every colAdsTable entry for the query's alias gets the new index, so a later
                // ActivateAlias on a tagged table picks this index up again.
                IEnumerable<AdsPropertyClass> queryTables = from t in colAdsTable where t.Alias == query.Alias.Trim() select t;
                foreach (AdsPropertyClass table in queryTables)
                    table.ActiveIndexHandle = CurrentSelectedIndexHandle;

                bReturn = mBrideVio.IsIndexDescending(CurrentSelectedIndexHandle.ToInt32(), ref indexorder);
                if (bReturn != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }

                string StartScope = query.BegScope;
                string EndScope = query.EndScope;

                // Empty scopes become "0" and "z"; for example a query with only BegScope A is
                // scoped from A to z by sx_SetScope.
                if (StartScope == "")
                {
                    StartScope = "0";
                }
                if (EndScope == "")
                {
                    EndScope = "z";
                }
                sx_SetScope(StartScope, EndScope);
                if (!udRecnum.Equals(0))
                    MoveAbsolute(udRecnum, CurrentSelectedFileHandle);
                if (SelectionEof() || SelectionBof())
                    MoveTop();
                CurrentQueryName = queryname;
            }

        }

        public override void SetFilterOnCurrentAlias(string FilterExpression)
        {
            int bReturn = 0;

            // Blank or whitespace-only text clears the filter on the current file handle; any
            // other text is set with option 2. Both outcomes log a non-zero status.
            if (FilterExpression.Trim() == "")
            {
                bReturn = mBrideVio.ClearAOF(CurrentSelectedFileHandle.ToInt32());
            }
            else
            {
                bReturn = mBrideVio.SetAOF(CurrentSelectedFileHandle.ToInt32(), FilterExpression, 2);
            }

            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
        }
        
        public override void MoveAbsolute(int recno, IntPtr halias)
        {
            int bReturn =0;

            // Goes to a record number on the given handle. A failure is logged and not reported to
            // the caller.
            bReturn = mBrideVio.GotoRecord(halias.ToInt32(), recno);

            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
        }

        /// <summary>
        /// Calls AppendRecord again after each failure. A read-only status returns false at once;
        /// any other failure is logged and counted. There is no pause between attempts.
        /// </summary>
        public override bool RecordAdd(IntPtr hHandle)
        {

            int bReturn = 0;
            int count = 0;

            while (true)
            {

                bReturn = mBrideVio.AppendRecord(hHandle.ToInt32());

                if (!bReturn.Equals(0))
                {
                    if (bReturn.Equals(AE_TABLE_READONLY))
                    {
                        ObdalinObject64.Log.Error = "read only database";
                        return false;
                    }

                    count++;

                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                    // For example, if every call fails with the same non-read-only status, the
                    // method writes 5000 log entries and returns false after the 5000th call.
                    if (count.Equals(5000))
                    {
                        return false;
                    }

                }
                else
                {
                    return true;
                }
            }
        }

        public override bool PutFieldValue(string fieldname, object fieldvalue)
        {
            return PutFieldValue(CurrentSelectedFileHandle, fieldname, fieldvalue);
        }

        /// <summary>
        /// Takes name/value pairs, such as { "NAME", "X", "AMOUNT", 12.5 }, writing items 0 and 1,
        /// then 2 and 3, and so on; a trailing name with no value is skipped. Results are OR-ed, so
        /// the method returns true if any one write succeeded.
        /// </summary>
        public override bool PutFieldValue(object[] field)
        {
            bool result = false;
            for (int i = 1; i < field.Length; i += 2)
            {
                result |= PutFieldValue(CurrentSelectedFileHandle, (string)field[i - 1], field[i]);
            }
            return result;
        }

        public override bool PutFieldValue(string Alias, object[] field)
        {
            bool result = false;
            // Same pairing as above, but on the table found for Alias. An unknown alias passes a
            // zero handle to every write.
            IntPtr hTable = GetTableHandleFromAlias(Alias);
            for (int i = 1; i < field.Length; i += 2)
            {
                result |= PutFieldValue(hTable, (string)field[i - 1], field[i]);
            }
            return result;
        }

        /// <summary>
        /// Writes according to the engine type code. 1 goes through SetLogical with
        /// Convert.ToInt32, and 2, 10, 11 and 12 go through SetDouble. 3 is sent as text, and 4
        /// goes through SetString with the full text length. Any other code, including 6 and 23,
        /// returns false without writing. A conversion exception is logged with the value and also
        /// returns false.
        /// </summary>
        public override bool PutFieldValue(IntPtr hTable, string fieldname, object fielvalue)
        {
            int ulRetVal = 0;
            int field_type = 0;

            ulRetVal = mBrideVio.GetFieldType(hTable.ToInt32(), fieldname, ref field_type);
            if (ulRetVal != 0)
            {
                ObdalinObject64.Log.SetDBInformation("", "", "", "", "", this.BaseName(hTable), "", "", fieldname);
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ulRetVal);
            }

            try
            {
                switch (field_type)
                {
                    case 1:
                        // Convert.ToInt32 turns true into 1 and false into 0, the same values
                        // GetFieldValue reads back.
                        ulRetVal = mBrideVio.SetLogical(hTable.ToInt32(), fieldname, Convert.ToInt32(fielvalue));
                        if (ulRetVal != 0)
                        {
                            ObdalinObject64.Log.Error = ConvertADSErrNumToString(ulRetVal);
                        }
                        return (ulRetVal.Equals(0));

                    case 2:
                    case 10:
                    case 11:
                    case 12:

                        ulRetVal = mBrideVio.SetDouble(hTable.ToInt32(), fieldname, Convert.ToDouble(fielvalue));
                        if (ulRetVal != 0)
                        {
                            ObdalinObject64.Log.Error = ConvertADSErrNumToString(ulRetVal);
                        }
                        return (ulRetVal.Equals(0));

                    case 3:
                        // A DateTime is formatted as two-digit day, two-digit month and four-digit
                        // year separated by slashes, matching the format Initialize sets. Any
                        // other value is sent through Convert.ToString unchanged.
                        string _cont = fielvalue is DateTime ? ((DateTime)fielvalue).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : Convert.ToString(fielvalue);
                        int PlLength = _cont.Length;
                        ulRetVal = mBrideVio.SetDate(hTable.ToInt32(), fieldname, _cont, PlLength);
                        if (ulRetVal != 0)
                        {
                            ObdalinObject64.Log.Error = ConvertADSErrNumToString(ulRetVal);
                        }
                        return (ulRetVal.Equals(0));
                    case 4:
                        int iLength = 0;
                        ulRetVal = mBrideVio.GetFieldLength(hTable.ToInt32(), fieldname, ref iLength);
                        string Buffer = fielvalue.ToString();
                        // The full text length is passed. Whatever the engine does with text
                        // longer than the field is left to SetString.
                        ulRetVal = mBrideVio.SetString(hTable.ToInt32(), fieldname, Buffer, Buffer.Length);
                        if (ulRetVal != 0)
                        {
                            ObdalinObject64.Log.Error = ConvertADSErrNumToString(ulRetVal);
                        }
                        return (ulRetVal.Equals(0));
                    case 6:
                        break;
                }
            }
            catch (Exception Exception)
            {
                ObdalinObject64.Log.Error = string.Format("PutFieldValue(\"{0}\") Value={1} ->{2}", fieldname, fielvalue, Exception.Message);

            }
            return false;
        }

        public override int GetFieldNum(IntPtr hTable, string fieldname)
        {
            int ulRetVal = 0;
            int num = 0;
            // Returns the field's number as written by GetFieldNum. A failure is logged and
            // returns 0.
            ulRetVal = mBrideVio.GetFieldNum(hTable.ToInt32(), fieldname, ref num);
            if (ulRetVal != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ulRetVal);
            }
            return Convert.ToInt32(num);

        }

        /// <summary>
        /// Creates a DBF on the dossier connection from a field list, encoded as one
        /// name,type,length,decimals; group per field. For example a field CODE of length 10 with
        /// no decimals adds CODE, then the GetTypeToString text, then ,10,0;. On success the table
        /// is added to colAdsTable with Order 0.
        /// </summary>
        public override bool CreateNewTable(FileStructure filestructure, bool bActivateAlias = false)
        {
            int lRetValue = 0;
            int iTableReference = 0;
            string cpFilename = Path.Combine(filestructure.Path, filestructure.Name + ".DBF");

            string Buffer = "";


            foreach (Fields field in filestructure.Fields)
                Buffer += field.Name + "," + GetTypeToString(field.Type) + "," + field.Len + "," + field.Decimal + ";";


            lRetValue = mBrideVio.CreateTable(HandleDossierConnection.ToInt32(), cpFilename, filestructure.Alias, 2,
                                           1, 0, 2, 0, Buffer, ref iTableReference);

            if (lRetValue.Equals(0))
            {

                var itemtoadd = new AdsPropertyClass();
                itemtoadd.Alias = filestructure.Alias.Trim();
                itemtoadd.Base = cpFilename.Trim();
                itemtoadd.ActiveIndexHandle = IntPtr.Zero;
                // Order 0 sits outside OpenFile's numbering, which starts at 1. If this entry is
                // last in the list, the next OpenFile call gives 1.
                itemtoadd.Order = 0;
                itemtoadd.Handle = new IntPtr(iTableReference);
                colAdsTable.Add(itemtoadd);
                if (bActivateAlias == true)
                {
                    // The alias is activated only when the tag 2 was set successfully, so
                    // ActivateAlias treats the new handle as a table and not as a cursor.
                    if ((mBrideVio.SetHandleLong(iTableReference, 2)).Equals(0))
                        ActivateAlias(filestructure.Alias);
                }
            }
            else
            {
                ObdalinObject64.Log.Error = string.Format("Creation table failed (error ads:{0} - {1}/{2} - hndl:{3}", lRetValue, GetError(),
                                               System.Security.Principal.WindowsIdentity.GetCurrent().Name, HandleDossierConnection);
            }
            return lRetValue.Equals(0);
        }

        public override bool CreateNewIndexes(IndexStructure indexstructure, IntPtr? retIndexHandler = null)
        {
            #region Create Index

            int bReturn = 0;
            int indexType =0;
            int indexordevalue = 0;
            int hIndexReturned = 0;
            string pCondition = "";
            string pScopeTop = "";

            // Maps type and direction to an engine index option: plain ascending gives 2, plain
            // descending 10, unique ascending 3 and unique descending 11. Any other type leaves 0.
            switch ((int)indexstructure.Type)
            {
                case (int)IndexStructure.IndexType.idxNone:
                    if (indexstructure.Direction.Equals(IndexStructure.IndexDirection.idxDescend))
                        indexType = 10;
                    else
                        indexType = 2;
                    break;
                case (int)IndexStructure.IndexType.idxUnique:
                    if (indexstructure.Direction.Equals(IndexStructure.IndexDirection.idxDescend))
                        indexType = 11;
                    else
                        indexType = 3;
                    break;
            }

            // The index is created with no condition and no scope on the alias's table; on success
            // SetIndex makes it the active index by name.
            bReturn = mBrideVio.CreateIndex(GetTableHandleFromAlias(indexstructure.Alias).ToInt32(),
                                               indexstructure.FileName,
                                               indexstructure.Name,
                                               indexstructure.Key,
                                               pCondition,
                                               pScopeTop,
                                               indexType,
                                               ref hIndexReturned);

            if (bReturn.Equals(0))
            {
                bReturn = mBrideVio.GetIndexOrderByHandle(hIndexReturned, ref indexordevalue);

                SetIndex(indexstructure.Alias, indexstructure.Name);
                if (retIndexHandler != null)
                {
                    retIndexHandler = new IntPtr(indexordevalue);                    
                }
                return true;
            }

            ObdalinObject64.Log.Error = string.Format("Cannot create index - Error ads:{0} - {1}/{2}",
                                                       bReturn, GetError(),
                                                       System.Security.Principal.WindowsIdentity.GetCurrent().Name);
            return false;
            #endregion
        }

        /// <summary>
        /// Unlocks and then flushes the handle. Each failure is logged with the table file name,
        /// and the flush still runs when the unlock fails.
        /// </summary>
        public override void FlushAndUnlock(IntPtr hHandle)
        {
            int lRetValue = 0;

            lRetValue = mBrideVio.UnlockTable(hHandle.ToInt32());
            if (lRetValue != 0)
            {
                ObdalinObject64.Log.SetDBInformation("", "", "", "", "", this.BaseName(hHandle), "", "", "");
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(lRetValue);
            }
            lRetValue = mBrideVio.FlushFileBuffers(hHandle.ToInt32());
            if (lRetValue != 0)
            {
                ObdalinObject64.Log.SetDBInformation("", "", "", "", "", this.BaseName(hHandle), "", "", "");
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(lRetValue);
            }
        }

        public override void Flush(IntPtr hHandle)
        {
            int lRetValue = 0;

            lRetValue = mBrideVio.FlushFileBuffers(hHandle.ToInt32());
            if (lRetValue != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(lRetValue);
            }
        }

        /// <summary>
        /// Looks up the index by name on the alias's table. The handle goes into every colAdsTable
        /// entry with that alias, and into CurrentSelectedIndexHandle when that table is the
        /// current file. An empty alias skips the lookup and stores 0.
        /// </summary>
        public override void SetIndex(string alias, string indexname)
        {
            int ulHandle = 0;
            int lRetValue = 0;
            if (!String.IsNullOrEmpty(alias))
            {
                lRetValue = mBrideVio.GetIndexHandle(GetTableHandleFromAlias(alias).ToInt32(), indexname, ref ulHandle);
                if (lRetValue != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(lRetValue);
                }
            }

            IEnumerable<AdsPropertyClass> items2 = from v in colAdsTable where v.Alias.Equals(alias) select v;
            foreach (AdsPropertyClass item in items2)
                item.ActiveIndexHandle = new IntPtr(ulHandle);
            // The current index changes only when this alias's table is the current file, so
            // setting an index on another alias does not disturb navigation.
            if (GetTableHandleFromAlias(alias).Equals(CurrentSelectedFileHandle))
                CurrentSelectedIndexHandle = new IntPtr(ulHandle);
        }

        public override bool RecordDelete(IntPtr htable)
        {
            int lRetValue = 0;
            // Deletes the current record of the handle and returns true for status 0. A failure is
            // not logged.
            lRetValue = mBrideVio.DeleteRecord(htable.ToInt32());
            return lRetValue.Equals(0);
        }

        public override bool RecordDelete(string alias, int recordnum)
        {
            // Moves to recordnum and deletes the record that MoveAbsolute leaves current.
            IntPtr ptable = GetTableHandleFromAlias(alias);
            MoveAbsolute(recordnum, ptable);
            return RecordDelete(ptable);
        }

        public override int SelectionRecCount
        {
            get
            {
                int ulNumOfRecords = 0;
                int ulRetVal = 0;
                // With no filter on the current file and an index selected, the count runs on the
                // index with option 3. Otherwise option 1 is used on the index, or on the file
                // when no index is selected.
                if (CurrentFilterExpression.Trim() == "" && (!(CurrentSelectedIndexHandle == IntPtr.Zero)))
                {
                    ulRetVal = mBrideVio.GetRecordCount((CurrentSelectedIndexHandle).ToInt32(), 3, ref ulNumOfRecords);

                }
                else
                {
                    ulRetVal = mBrideVio.GetRecordCount((CurrentSelectedIndexHandle == IntPtr.Zero ? CurrentSelectedFileHandle.ToInt32() : CurrentSelectedIndexHandle.ToInt32()), 1, ref ulNumOfRecords);
                }
                if (ulRetVal != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(ulRetVal);
                }
                return ulNumOfRecords;
            }
        }

        /// <summary>
        /// Builds the SQL cursor of USERS rows that a user may see and keeps its handle text in
        /// m_HandleUserSQLCusror. An open cursor for the same user is reused unless ForceReload is
        /// set. The alias that was active beforehand is restored at the end.
        /// </summary>
        public override void LoadUserCursor(string MyName, bool ForceReload = false)
        {
            string Res;
            string strUser;
            IntPtr hServerSelected = IntPtr.Zero;


            string pAliasTemp = GetCurrentAlias();

            if (m_UserNameForCursor == MyName && IsAlias(m_HandleUserSQLCusror) && !ForceReload)
            {
                //on ne recharge pas le cursor si il est deja chargé
                return;
            }

            // The user object is needed below to find the alternate name; without it the method
            // logs and returns before any cursor is closed.
            if (m_User == null)
            {
                ObdalinObject64.Log.Error = "No user defined in DbClass";
                return;
            }

            if (IsAlias(m_HandleUserSQLCusror))
            {
                CloseAlias(m_HandleUserSQLCusror);
            }

            //on charge la configuration dossier de cet utilisateur
            strUser = Tools.InsertCharInString(Tools.GetItemFromList(m_User.GetAlternateUsernameAndDossier(MyName, false), 1), ' ', 15);
            if (!(HandleStartUserInClientServerConnection == IntPtr.Zero))
            {
                hServerSelected = HandleStartUserInClientServerConnection;
            }
            else
            {
                hServerSelected = HandleLocalConnection;
            }
            // The rights filter is SUBSTRING(PATH,36,1)<>'1', with the position written as 37 - 1.
            // Rows with '1' at that place in PATH are left out for users other than the system
            // user.
            string queryfilterrights = "SUBSTRING(PATH," + ((long)(37 - 1)).ToString() + ",1)<>'1'";
            // Single quotes are doubled, so a'b becomes a''b and stays inside the SQL string
            // literal. The alternate name gets the same treatment below.
            string escapedName = MyName.Replace("'", "''");

            // The system user gets its own row with PATH and no rights filter. Other users get
            // ROWID, CODESOC and NAME rows for their name, and their alternate when present, with
            // the rights filter applied.
            if (MyName.Trim() == ConstVariables.USERSYSTEM.Trim())
            {
                //le user system a le droit de voir tous les dossiers
                Res = "select ROWID,CODESOC,PATH from [USERS] where NAME ='" + escapedName + "'";
            }
            else
            {
                //le user doit avoir ses propres droits
                if (strUser.Trim() == "")
                {
                    //User sans alternate                    
                    Res = "select ROWID,CODESOC,NAME from [USERS] where ( NAME ='" + escapedName + "' AND " + queryfilterrights + ") ";
                }
                else
                {
                    //User avec alternate
                    Res = "select ROWID,CODESOC,NAME from [USERS] where (NAME IN ('" + escapedName + "','" + Tools.InsertCharInString(strUser, ' ', 15).Replace("'", "''") + "') AND " + queryfilterrights + ")";
                }
            }

            Res = ExecuteSQL(Res, false, hServerSelected);

            // ExecuteSQL returns "statement,cursor", and item 2 of that list, the cursor handle
            // text, is kept. IsAlias and CloseAlias accept this text because ActivateAlias-style
            // lookups take numeric strings as handles.
            m_HandleUserSQLCusror = Tools.GetItemFromList(Res, 2);
            m_UserNameForCursor = MyName;
            if (pAliasTemp.Trim() != "")
                ActivateAlias(pAliasTemp);
        }

        /// <summary>
        /// Runs through ExecutePrivateSql on the given connection. When no connection was given and
        /// the first run returns "", it is run again on the local connection. The result is
        /// "statementHandle,cursorHandle", or "" on failure.
        /// </summary>
        public override string ExecuteSQL(string SqlStatement, bool ObsoleteParamWithDeleted = false , IntPtr HandleConnection = new IntPtr())
        {
            string ResPrivateSql = ExecutePrivateSql(SqlStatement, HandleConnection);
            if (ResPrivateSql == "" && HandleConnection == IntPtr.Zero)
            {
                ResPrivateSql = ExecutePrivateSql(SqlStatement, HandleLocalConnection);
            }
            return ResPrivateSql;
        }
        
        public override bool FileIsEncrypted(string AliasName)
        {
            long ret;
            int is_Encrypted = 0;
            IntPtr hTable = IntPtr.Zero;
            hTable = GetTableHandleFromAlias(AliasName);
            // An unknown alias passes a zero handle. Any engine error is logged and reported as
            // not encrypted.
            ret = mBrideVio.IsTableEncrypted(hTable.ToInt32(), ref is_Encrypted);
            if (ret == 0)
                return (is_Encrypted != 0);

            ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            return false;

        }

        /// <summary>
        /// Releases a statement by clearing its parameters and then closing it. It then closes a
        /// cursor through CloseAlias(IntPtr) and disconnects the connection ConnectWithUser stored
        /// in HandleDictionnary. Each step is skipped when its handle is zero.
        /// </summary>
        public override void ClearParams(IntPtr hSqli, IntPtr H_Cursor)
        {
            int ret;

            if (!(hSqli == IntPtr.Zero))
            {
                ret = mBrideVio.ClearSQLParams(hSqli.ToInt32());
                if (ret != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                }
                ret = mBrideVio.CloseSQLStatement(hSqli.ToInt32());
                if (ret != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                }
            }
            if (!(H_Cursor == IntPtr.Zero))
            {
                CloseAlias(H_Cursor);
            }

            if (!(HandleDictionnary == IntPtr.Zero))
            {
                ret = mBrideVio.Disconnect(HandleDictionnary.ToInt32());
                if (ret != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                }
            }
        }

        /// <summary>
        /// Creates a statement on the given connection and applies the standard option sequence.
        /// hSql is set even when creation fails. The returned status is that of the last option
        /// call, so an earlier failure is visible only in the log.
        /// </summary>
        public override int CreateSQLStatement(IntPtr HandleConnection, out IntPtr hSql)
        {
            int r = 0;

            int retpointeur = 0;
            r = mBrideVio.CreateSQLStatement(HandleConnection.ToInt32(), ref retpointeur);

            hSql = new IntPtr(retpointeur);

            if (r != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(r);
            }

            r = mBrideVio.StmtSetTableType(hSql.ToInt32(), 2);
            if (r != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(r);
            }

            r = mBrideVio.StmtSetTableRights(hSql.ToInt32(), 2);
            if (r != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(r);
            }

            r = mBrideVio.StmtSetTableCharType(hSql.ToInt32(), 1);
            if (r != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(r);
            }
            r = mBrideVio.StmtSetTableReadOnly(hSql.ToInt32(), 1);
            if (r != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(r);
            }
            r = mBrideVio.StmtSetTableLockType(hSql.ToInt32() ,0);
            if (r != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(r);
            }
            return r;
        }

        public override int EnableEncryption(IntPtr hStatement, string KeyPass)
        {
            int ret = mBrideVio.StmtEnableEncryption(hStatement.ToInt32(), KeyPass);
            
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            return ret;
        }

        public override int SetTablePassword(IntPtr hStatement, string strPath, string KeyPass)
        {
            int ret;
            // The table path goes through Tools.GetUniversalPath before the password is set, the
            // same form ExecutePrivateSql writes into the SQL text, so the password is attached to
            // the path the statement uses.
            ret = mBrideVio.StmtSetTablePassword(hStatement.ToInt32(), Tools.GetUniversalPath( strPath), KeyPass);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            return ret;
        }

        public override int PrepareSQL(IntPtr hSql, string SqlStatement)
        {
            int ret = mBrideVio.PrepareSQL(hSql.ToInt32(), SqlStatement);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            return ret;
        }

        /// <summary>
        /// Runs one SQL statement and returns "statementHandle,cursorHandle", or "" when execution
        /// fails. It resolves [ALIAS] references against every table the engine has open, enabling
        /// encryption for encrypted ones. It then prepares and runs the text, tags the cursor 5,
        /// and tags 9 on every table that opened during execution.
        /// </summary>
        private string ExecutePrivateSql(string SqlStatement, IntPtr HandleConnection = new IntPtr())
        {
            int pdwSqlStatement = 0;

            int pdwCursor = 0;
            long ret;
            string Result = "";
            int plFilteredOption = 0;

            int iTotalOpenTables;
            int maxtable = 99;

            string strAlias;
            string TMPSTRALIAS;
            string StrUserName = "";
            int paliaslen;
            string UserListAlias = "";

            ret = mBrideVio.CreateSQLStatement(HandleConnection.ToInt32(), ref pdwSqlStatement);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }


            ret = mBrideVio.ClearSQLParams(pdwSqlStatement);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }

            ret =mBrideVio.StmtSetTableType(pdwSqlStatement, 2);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }

            ret = mBrideVio.StmtSetTableRights(pdwSqlStatement, 2);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            ret = mBrideVio.StmtSetTableCharType(pdwSqlStatement, 1);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            ret = mBrideVio.StmtSetTableReadOnly(pdwSqlStatement, 1);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            ret = mBrideVio.StmtSetTableLockType(pdwSqlStatement, 0);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }

            ret = mBrideVio.GetDeleted(ref plFilteredOption);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            
            // The handle array is sized the same way as in FileCloseAll: 99 slots, or one more
            // than the open-table count when that reaches 99. Status 5005 again causes one more
            // call with a new array.
            iTotalOpenTables = GetNumberOfOpenTables();
            if (!(maxtable > iTotalOpenTables))
                maxtable = iTotalOpenTables + 1;

            int iTotalOpenTables2 = maxtable; // specify max array size
            int[] phTable = new int[maxtable];
            ret = mBrideVio.GetAllTable(ref iTotalOpenTables2, ref phTable);
            if(ret!=0)
            {
                if(ret==5005)
                {
                    phTable=null;
                    phTable = new int[maxtable];
                    ret = mBrideVio.GetAllTable(ref iTotalOpenTables2, ref phTable);
                }
                else
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                }
            }
            // Get all open table handles            
            for (int s = 0; s < iTotalOpenTables2; s++)
            {
                // Each handle open before execution is appended as $handle$, for example
                // "$17$$42$". The delimiters stop handle 4 from matching inside 42 when the list
                // is searched after execution.
                UserListAlias += "$" + phTable[s].ToString() + "$";
                paliaslen = 11;
                strAlias = Tools.InsertCharInString("", ' ', paliaslen);

                unsafe
                {
                    int* Res = &paliaslen;
                    TMPSTRALIAS = GetTableAliasFromHandle(new IntPtr(phTable[s]),Res);

                }
                // Without an alias the value stays the 11-space string, which no [ALIAS] reference
                // in the statement matches.
                if (TMPSTRALIAS != "")
                    strAlias = TMPSTRALIAS.Substring(0, paliaslen).ToUpper();

                StrUserName = "";
                // A match upper-cases the whole statement text and replaces [ALIAS] with the
                // table's file path, passed through GetUniversalPath and wrapped in quotes.
                if (SqlStatement.ToUpper().IndexOf("[" + strAlias.ToUpper() + "]") != -1)
                {
                    SqlStatement = SqlStatement.ToUpper().Replace("[" + strAlias.ToUpper() + "]", "\"" + Tools.GetUniversalPath(BaseName(strAlias)) + "\"");
                    if (FileIsEncrypted(strAlias))
                    {
                        // USERS takes its key from the last seven characters of the Install
                        // Serial. The serial comes from obdalin.ini in the users folder when that
                        // file exists, otherwise from the main ini. Other encrypted tables use
                        // CurrentSocParam.ProtectBy when it is not empty.
                        if (strAlias.ToUpper() == "USERS")
                        {
                            MainPath = Tools.GetObdaLinMainPath();

                            CurrentIniFile.FileName = MainPath + "\\obdalin.ini";
                            string UserPath = CurrentIniFile.UserDbfPath;

                            #region Get KeyPass Serial for Users
                            // A obdalin.ini in the users folder, when present, supplies the
                            // serial. The main ini file name is restored afterwards.
                            if (File.Exists(UserPath + "\\obdalin.ini"))
                            {
                                CurrentIniFile.SetFileName = UserPath + "\\obdalin.ini";
                            }
                            StrUserName = CurrentIniFile.ReadValue("Install", "Serial");
                            // Substring throws when the serial has fewer than seven characters,
                            // and the exception leaves this method.
                            StrUserName = StrUserName.Substring(StrUserName.Length - 7);
                            CurrentIniFile.FileName = MainPath + "\\obdalin.ini";

                            #endregion
                        }
                        else
                        {
                            if (CurrentSocParam.ProtectBy != "")
                            {
                                StrUserName = CurrentSocParam.ProtectBy;
                            }
                        }

                        // With no key, neither encryption nor a table password is set for this
                        // table in the statement.
                        if (StrUserName.Trim() != "")
                        {
                            ret = (mBrideVio.StmtEnableEncryption(pdwSqlStatement, StrUserName));
                            if (ret != 0)
                            {
                                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                            }
                            ret = mBrideVio.StmtSetTablePassword(pdwSqlStatement, Tools.GetUniversalPath(BaseName(strAlias)), StrUserName);
                            if (ret != 0)
                            {
                                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                            }
                        }
                    }
                }
            }
            if (SqlStatement.ToUpper().IndexOf("{STATIC}") == -1)
            {
                if (SqlStatement.ToUpper().Trim().Substring(6) == "SELECT")
                {
                    TMPSTRALIAS = SqlStatement.TrimEnd();
                    SqlStatement = "SELECT {static} " + TMPSTRALIAS.Substring(8);
                }
            }
            ret = mBrideVio.PrepareSQL(pdwSqlStatement, SqlStatement);
            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            ret = mBrideVio.ExecuteSQL(pdwSqlStatement, ref pdwCursor);

            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }

            // On success the handles are joined with a comma; for example statement 12 and cursor
            // 34 give "12,34". LoadUserCursor and LoadPathCursor take item 2 of this list as the
            // cursor.
            if (ret == 0)
            {
                Result = pdwSqlStatement.ToString() + "," + pdwCursor.ToString();

                // Tag 5 marks the result cursor. CloseAlias treats any tag other than 2 as a
                // cursor and also closes its statement.
                ret = mBrideVio.SetHandleLong(pdwCursor, 5);
                if (ret != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                }

                // FermeTable ABS and pending sql
                maxtable = 99;
                iTotalOpenTables = GetNumberOfOpenTables();
                if (!(maxtable > iTotalOpenTables))
                    maxtable = iTotalOpenTables + 1;

                iTotalOpenTables2 = maxtable; // specify max array size
                phTable = new int[maxtable];
                try
                {
                    ret = mBrideVio.GetAllTable(ref iTotalOpenTables2, ref phTable);
                    if (ret == 5005)
                    {
                        phTable = null;
                        phTable = new int[maxtable];
                        ret = mBrideVio.GetAllTable(ref iTotalOpenTables2, ref phTable);
                    }
                }
                catch (System.Runtime.InteropServices.COMException Exception)
                {
                    Console.WriteLine(Exception.Message);
                }
                

                // The loop runs over every array slot, not only the count written back. Slots the
                // engine did not fill are still zero and are skipped, and the result cursor is
                // skipped too.
                for (int s = 0; s < maxtable; s++)
                {
                    if (phTable[s] != pdwCursor)
                    {
                        //si la table n'est pas le resultat de la requete
                        if (phTable[s] != 0)
                        {
                            if (UserListAlias.IndexOf("$" + phTable[s].ToString() + "$") == -1)
                            {
                                mBrideVio.SetHandleLong(phTable[s], 9);
                            }
                        }
                    }
                }
            }
            else
            {
                // The failure was already logged right after ExecuteSQL; on the local connection a
                // second log entry is written.
                if (HandleConnection == HandleLocalConnection) // pour ne pas toujours afficher l'erreur
                {
                    if (ret != 0)
                    {
                        ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                    }
                }
            }
            return Result;
           
        }

        /// <summary>
        /// Opens a cursor over the SYSTEM rows of USERS ordered by CODESOC and keeps its handle in
        /// m_HandlePathSqlCursor. An open cursor is kept unless ForceReload is set. The previously
        /// active alias is activated again afterwards.
        /// </summary>
        public override void LoadPathCursor(bool ForceReload = false)
        {
            string Res = "";
            IntPtr hServerSelected = IntPtr.Zero;

            string pAliasTemp = GetCurrentAlias();

            
            if (IsAlias(m_HandlePathSqlCursor.ToString()) && !ForceReload)
            {
                //on ne recharge pas le cursor si il est deja chargé
            }
            else
            {
                if (IsAlias(m_HandlePathSqlCursor.ToString()))
                {
                    CloseAlias(m_HandlePathSqlCursor.ToString());
                }

                if (!(HandleStartUserInClientServerConnection == IntPtr.Zero))
                {
                    hServerSelected = HandleStartUserInClientServerConnection;
                }
                else
                {
                    hServerSelected = HandleLocalConnection;
                }

                // NAME is compared with SYSTEM padded by spaces to 15 characters, the same width
                // LoadUserCursor pads names to.
                Res = ExecuteSQL("select ROWID,CODESOC,PATH from [USERS] where NAME ='SYSTEM         " +
                                                "' ORDER BY CODESOC", false, hServerSelected);

                if (Res != "")
                {
                    m_HandlePathSqlCursor = Tools.ConvertStringToIntPtr(Tools.GetItemFromList(Res, 2));

                    // When the cursor reports no index handle, it is closed and replaced by a
                    // query that adds, for each USERS row, a row whose CODESOC and PATH are both
                    // ZZZZZZZZZZZZZZZ. The result is still ordered by CODESOC.
                    if (CursorIndexHandle(m_HandlePathSqlCursor) == IntPtr.Zero)
                    {
                        CloseAlias(m_HandlePathSqlCursor);
                        Res = ExecuteSQL("select ROWID,CODESOC,PATH from [USERS] where NAME ='SYSTEM         ' UNION SELECT ROWID,'ZZZZZZZZZZZZZZZ','ZZZZZZZZZZZZZZZ' from [USERS] ORDER BY CODESOC", false, hServerSelected);
                        if (Res != "")
                        {
                            m_HandlePathSqlCursor = Tools.ConvertStringToIntPtr(Tools.GetItemFromList(Res, 2));
                        }
                    }
                }
                ActivateAlias(pAliasTemp);
            }
        }

        public override String Version()
        {
            return "Obdalin.DataBase";
        }

        /// <summary>
        /// Returns true only when the dossier connection exists and GetConnectionType reports 2,
        /// the value OpenFile uses for CLIENTSERVER. IsInternetServer checks for 4, the INTERNET
        /// value, in the same way.
        /// </summary>
        public override bool IsClientServer()
        {
            int state = 0;
            if (!(HandleDossierConnection == IntPtr.Zero))
            {
                if (mBrideVio.GetConnectionType(HandleDossierConnection.ToInt32(), ref state) == 0)
                {

                    if (state == 2)
                        return true;

                    return false;
                }
            }
            return false;
        }

        public override bool IsInternetServer()
        {
            int state = 0;
            if (!(HandleDossierConnection == IntPtr.Zero))
            {
                if (mBrideVio.GetConnectionType(HandleDossierConnection.ToInt32(), ref state) == 0)
                {
                    if (state == 4)
                        return true;

                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// With AllConnectionsBeforeQuit, the dossier, local and start-user connections are
        /// disconnected and each handle is zeroed, without closing tables first. Otherwise the
        /// tables are closed first, keeping USERS and PARAM, and only the dossier connection is
        /// dropped.
        /// </summary>
        public override void Disconnect(bool AllConnectionsBeforeQuit = false)
        {
            int bReturn = 0;

            if (AllConnectionsBeforeQuit)
            {

                if (!(HandleDossierConnection == IntPtr.Zero))
                {
                    bReturn = mBrideVio.Disconnect(HandleDossierConnection.ToInt32());
                    HandleDossierConnection = IntPtr.Zero;
                }

                if (!(HandleLocalConnection == IntPtr.Zero))
                {
                    bReturn = mBrideVio.Disconnect(HandleLocalConnection.ToInt32());
                    HandleLocalConnection = IntPtr.Zero;
                }

                if (!(HandleStartUserInClientServerConnection == IntPtr.Zero))
                {
                    bReturn = mBrideVio.Disconnect(HandleStartUserInClientServerConnection.ToInt32());
                    HandleStartUserInClientServerConnection = IntPtr.Zero;
                }

            }
            else
            {
                FileCloseAll(false); // if we have handle dico and dico and user we wont closeparam

                if (HandleDossierConnection != IntPtr.Zero)
                {
                    // When the dossier handle equals the start-user handle, the engine disconnect
                    // is skipped so that connection stays usable, but HandleDossierConnection is
                    // still zeroed.
                    if (!HandleDossierConnection.Equals(HandleStartUserInClientServerConnection))
                    {
                        bReturn = mBrideVio.Disconnect(HandleDossierConnection.ToInt32());
                    }
                    HandleDossierConnection = IntPtr.Zero;
                }
            }
        }

        public override int FieldLength(string FieldName)
        {
            IntPtr hcurrent = CurrentSelectedFileHandle;
            // Splits at the first "->", so "ACT->NAME" reads NAME on the ACT table. Without the
            // arrow the current file handle is used.
            int i = FieldName.IndexOf("->");
            if (i != -1)
            {
                hcurrent = GetTableHandleFromAlias(FieldName.Substring(0, i));
                FieldName = FieldName.Substring(i + 2);
            }
            else
            {
                hcurrent = CurrentSelectedFileHandle;
            }
            int retour = 0;

            int nRet = mBrideVio.GetFieldLength(hcurrent.ToInt32(), FieldName, ref retour);
            
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }

            return retour;
        }

        public override IntPtr GetCurrentSelectedFileHandle()
        {
            return CurrentSelectedFileHandle;
        }

        /// <summary>
        /// Reads a character field with a buffer one longer than the field and cuts the text to the
        /// returned length. It then pads the text with spaces to the returned length. For the field
        /// named by ConstVariables.FISCANNUS, that text is replaced by Tools.YearVal of it. A
        /// failing GetString logs and returns "".
        /// </summary>
        public override string sx_GetString(string FieldName)
        {
            string retour;
            long longueurvalue;
            IntPtr tablehandle = ExtractFieldNameAndAlias(ref FieldName);
            int fieldsize = 0;
            mBrideVio.GetFieldLength(tablehandle.ToInt32(), FieldName, ref fieldsize);

            retour = Tools.InsertCharInString("", ' ', fieldsize);
            longueurvalue = retour.Length;
            int temppluresultlen = fieldsize + 1;
            string tempcpdata = "";
            int ret = mBrideVio.GetString(tablehandle.ToInt32(), FieldName, ref tempcpdata, ref temppluresultlen , 0);

            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                return "";

            }

            // The buffer is one byte longer than the field; the value is the returned length of it.
            retour = tempcpdata.Length > temppluresultlen ? tempcpdata.Substring(0, temppluresultlen) : tempcpdata;
            string test = Tools.InsertCharInString(retour, ' ', temppluresultlen);
            if (FieldName.ToUpper() == ConstVariables.FISCANNUS)
            {
                test = Tools.YearVal(test).ToString();
            }
            return test;
        }
        public override decimal sx_GetDouble(string FieldName)
        {
            decimal retour;
            retour = 0;
            // Converts whatever GetFieldValue returns through its text, so a double or a numeric
            // string works. Text that Convert.ToDecimal cannot parse with the current culture, and
            // null, give 0.
            Object temp = GetFieldValue(FieldName);
            if (temp != null)
            {
                try { retour = Convert.ToDecimal(temp.ToString()); }
                catch { }
            }
            return retour;
        }
        public override string sx_Fieldname(int FieldNum)
        {
            int nRet = 0;
            int iBufLen = 50;
            string pBuf = "";

            nRet = mBrideVio.GetFieldName(CurrentSelectedFileHandle.ToInt32(), FieldNum, ref pBuf, ref iBufLen);
            
            if (nRet != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(nRet);
            }
            return pBuf.Substring(0, iBufLen).Trim();
        }
        public override IntPtr sx_FieldNum(string cpFieldName)
        {
            IntPtr pAlias;
            int ret = 0;
            pAlias = ExtractFieldNameAndAlias(ref cpFieldName);
            // Returns the field number wrapped in an IntPtr, or IntPtr.Zero when GetFieldNum
            // fails. The alias->field form is handled by ExtractFieldNameAndAlias.
            if (mBrideVio.GetFieldNum(pAlias.ToInt32(), cpFieldName, ref ret) == 0)
                return new IntPtr(ret);
            return IntPtr.Zero;
        }
        public override string sx_IndexKey()
        {

            string retourtiag = "";
		    int temp_size;
            string temp_buffer="";
		    temp_size=255;

		    // Reads the current index's key expression with a 255-character capacity and returns
		    // it upper-cased. A failed call returns "".
		    if(mBrideVio.GetIndexExpr(CurrentSelectedIndexHandle.ToInt32(), ref temp_buffer, ref temp_size)==0)
            {
			    retourtiag=temp_buffer.Substring(0,temp_size);
                retourtiag = retourtiag.ToUpper();
            }
            return retourtiag;
        }
        /// <summary>
        /// Passes both bounds through ConvertUcaseToAdvantageUpper, then sets scope 1 and scope 2
        /// on the current index. For a descending index the bounds are swapped: top A and bottom M
        /// are set as scope 1 M and scope 2 A. The method returns 1 whatever the statuses were.
        /// </summary>
        public override int sx_SetScope(string TopScope, string BottomScope)
        {
            TopScope = ConvertUcaseToAdvantageUpper(TopScope);
            BottomScope = ConvertUcaseToAdvantageUpper(BottomScope);

            int descindex = 0;

            int bReturn = mBrideVio.IsIndexDescending(CurrentSelectedIndexHandle.ToInt32(), ref descindex);
            if (bReturn != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }

            // on inverse 
            if (descindex == 1)
            {
                bReturn = mBrideVio.SetScope(CurrentSelectedIndexHandle.ToInt32(), 1, BottomScope, BottomScope.Length , 2);
                if (bReturn != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
                bReturn = mBrideVio.SetScope(CurrentSelectedIndexHandle.ToInt32(), 2, TopScope, TopScope.Length, 2);
                if (bReturn != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
            }
            else
            {
                bReturn = mBrideVio.SetScope(CurrentSelectedIndexHandle.ToInt32(), 1, TopScope, TopScope.Length, 2);
                if (bReturn != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
                bReturn = mBrideVio.SetScope(CurrentSelectedIndexHandle.ToInt32(), 2, BottomScope, BottomScope.Length, 2);
                if (bReturn != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
                }
            }
            return 1;
        }
        public override void sx_SetFilter(IntPtr CurrentSelectedIndexHandle , string cpFilter)
        {
            // The parameter hides the CurrentSelectedIndexHandle property, so the filter is set on
            // the handle passed in.
            int bReturn = mBrideVio.SetFilter(CurrentSelectedIndexHandle.ToInt32(), cpFilter);
            if (bReturn!=0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(bReturn);
            }
        }
        /// <summary>
        /// Maps engine type codes to one-letter codes: 1 to L, 2, 11 and 12 to N, 10 to I, 3 to D,
        /// 4 to C, 6 to B and 5 to M. Other codes and failed lookups give "".
        /// sx_CopyStructureExtended stores these letters in FIELD_TYPE.
        /// </summary>
        public override string sx_FieldType(string cpFieldName)
        {
            long ret = 0;
            int fieldtype = 0;
            IntPtr current;
            string Buffer = "";

            current = ExtractFieldNameAndAlias(ref cpFieldName); //with usage of "->" operator
            ret = mBrideVio.GetFieldType(current.ToInt32(), cpFieldName, ref fieldtype);
            if (ret == 0)
                switch (fieldtype)
                {
                    case 1:
                        Buffer = "L";
                        break;
                    case 2:
                    case 12:
                    case 11:
                        Buffer = "N";
                        break;
                    case 10:
                        Buffer = "I";
                        break;
                    case 3:
                        Buffer = "D";
                        break;
                    case 4:
                        Buffer = "C";
                        break;
                    case 6:
                        Buffer = "B";
                        break;
                    case 5:
                        Buffer = "M";
                        break;
                }
            else
            {

                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);


            }


            return Buffer;
        }

        public override string GetFieldType(string cpFieldName, IntPtr lHandle)
        {
            long ret = 0;
            int fieldtype = 0;
            string Buffer = "";

            // Same mapping as sx_FieldType, but for a plain field name on an explicit handle, with
            // no alias->field splitting.
            ret = mBrideVio.GetFieldType(lHandle.ToInt32(), cpFieldName, ref fieldtype);
            if (ret == 0)
                switch (fieldtype)
                {
                    case 1:
                        Buffer = "L";
                        break;
                    case 2:
                    case 12:
                    case 11:
                        Buffer = "N";
                        break;
                    case 10:
                        Buffer = "I";
                        break;
                    case 3:
                        Buffer = "D";
                        break;
                    case 4:
                        Buffer = "C";
                        break;
                    case 6:
                        Buffer = "B";
                        break;
                    case 5:
                        Buffer = "M";
                        break;
                }
            else
            {

                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);


            }

            return Buffer;
        }
        public override int ConnectWithUser(string path, string Username, string password, int servertype = 1, int connexiontype = 1)
        {

            int retournbconnexion = 0;

            // Opens a connection with a user name and password and stores its handle in
            // HandleDictionnary, which ClearParams later disconnects. The handle is stored even
            // when the status is non-zero.
            int ret = mBrideVio.Connect60(path, servertype , Username, password, connexiontype, ref retournbconnexion);

            HandleDictionnary = new IntPtr(retournbconnexion);

            if (ret != 0)
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }

            return ret;
        }

        /// <summary>
        /// Returns empty values and 0 without calling the engine.
        /// </summary>
        public override int GetViewProperty(string property, out string BuffProperty, out int BuffPropertyLen)
        {
            BuffProperty = "";
            BuffPropertyLen = 0;
            return 0;
        }
        /// <summary>
        /// Copies the current table's structure into a new table. A field-description table is
        /// written at a temp path, sx_CreateFrom builds cpFilename from it under cpAlias, and then
        /// the alias is closed. The result is 1 only when both steps succeed.
        /// </summary>
        public override int sx_CopyStructure(string cpFilename, string cpAlias)
        {
            int bRetour = 0;
            string pcFilenameTemp = "";
            // Path.GetTempFileName creates an empty file in the system temp folder on each call,
            // and only its name without extension is reused under Tools.TempPath. A new name is
            // drawn while a folder with that name exists.
            pcFilenameTemp = Tools.TempPath(false, this, CurrentSocParam, CurrentIniFile, m_User) + "\\" + Path.GetFileNameWithoutExtension(Path.GetTempFileName());

            while (Directory.Exists(pcFilenameTemp))
            {
                pcFilenameTemp = Tools.TempPath(false, this, CurrentSocParam, CurrentIniFile, m_User) + "\\" + Path.GetFileNameWithoutExtension(Path.GetTempFileName());
            }


            if (sx_CopyStructureExtended(pcFilenameTemp) == 1)
            {
                if (sx_CreateFrom(cpFilename, cpAlias, pcFilenameTemp, 2))
                {
                    bRetour = 1;

                }
            }
            CloseAlias(cpAlias);

            return bRetour;
        }

        public override bool FileOpenExternal(string AliasName, string FileName, string WhichMode, string cIndexFile = "", bool ForceDossierConnection = false)
        {
            bool bRetour = false;
            int mode;
            switch (WhichMode.ToUpper())
            {
                case "SHARED":
                    mode = 0;
                    break;
                case "EXCLUSIVE":
                    mode = 2;
                    break;
                default:
                    MessageBox.Show("Parameter error");
                    return bRetour;

            }
            // The file is checked through the engine's TableExists. A missing file returns false
            // with no message, unlike an unknown mode, which shows a message box.
            if (tableExists(FileName))
            {
                int res;
                // An empty or whitespace index name is passed as "", which makes OpenFile skip its
                // index check.
                if (string.IsNullOrWhiteSpace(cIndexFile))
                {
                    res = OpenFile(FileName, "", AliasName, mode, ForceDossierConnection);
                }
                else
                {
                    res = OpenFile(FileName, cIndexFile, AliasName, mode, ForceDossierConnection);
                }

                bRetour = (res != 0);
            }
            return bRetour;
        }

        /// <summary>
        /// Creates a table on the local connection with FIELD_NAME, FIELD_TYPE, FIELD_LEN and
        /// FIELD_DEC columns. One row is appended per field of the current table, filled from
        /// sx_Fieldname, FieldLength, sx_FieldType and FieldDecimals. It returns 1 when the create
        /// and the field count succeed; the row writes are not checked.
        /// </summary>
        public override int sx_CopyStructureExtended(string cpFilename)
        {
            int ptableh = 0;
            int piIndex = 0;
            int fielndb = 0;
            string Temp;
            int fieldlength;
            string fieldtype;
            int fielddec;
            string cpStruFields = "FIELD_NAME,CHAR,10,0;FIELD_TYPE,CHAR,1,0;FIELD_LEN,NUMERIC,5,0;FIELD_DEC,NUMERIC,3,0";

            string aliasname = "SXCOPYSTRU";
            long ret;

            if ((ret = mBrideVio.CreateTable(HandleLocalConnection.ToInt32(), cpFilename, aliasname, 2, 1, 0, 2, 0, cpStruFields, ref ptableh)) == 0)
            {
                ret = mBrideVio.SetHandleLong(ptableh, 2);
                if (ret != 0)
                {
                    ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
                }

                ret = mBrideVio.GetNumFields(CurrentSelectedFileHandle.ToInt32(), ref fielndb);
                // Field numbers go from 0 to count - 1 and are passed unchanged to sx_Fieldname,
                // and the name found is then used for the length, type and decimals lookups.
                for (piIndex = 0; piIndex < fielndb; piIndex++)
                {
                    
                    Temp = sx_Fieldname(piIndex);
                    fieldlength = FieldLength(Temp);
                    fieldtype = sx_FieldType(Temp);
                    fielddec = FieldDecimals(Temp);
                    
                    mBrideVio.AppendRecord(ptableh);

                    mBrideVio.SetString(ptableh, "FIELD_NAME", Temp, Temp.Length);
                    mBrideVio.SetString(ptableh, "FIELD_TYPE", fieldtype, fieldtype.Length);
                    mBrideVio.SetShort(ptableh, "FIELD_LEN", Convert.ToInt16(fieldlength));
                    mBrideVio.SetShort(ptableh, "FIELD_DEC", Convert.ToInt16(fielddec));

                }
                mBrideVio.CloseTable(ptableh);
                if (ret == 0)
                {
                    return 1;
                }
            }
            else
            {
                ObdalinObject64.Log.Error = ConvertADSErrNumToString(ret);
            }
            return 0;
        }

        /// <summary>
        /// Reads a structure table row by row and passes each field's name, type, length and
        /// decimals to sx_CreateField, which builds StrFieldsDef. A table is then created at
        /// cpFilename from that definition and tagged 2. The read loop runs at least once before
        /// EOF is tested.
        /// </summary>
        public override bool sx_CreateFrom(string cpFilename, string cpAlias, string cpStruFile, int iRdeType)
        {
            int ptableh = 0;
            int pidimensions = 0;
            bool nbdimensions;
            string fieldname, fieldtype;
            int fieldsize = 0;
            int dimensions = 0;
            int fieldlength;
            if (mBrideVio.OpenTable(HandleLocalConnection.ToInt32(), cpStruFile, "SXCREATEFR", iRdeType, 1, 0, 2, 1, ref ptableh) == 0)
            {
                mBrideVio.GotoTop(ptableh);
                StrFieldsDef = "";
                nbdimensions = false;

                while (!nbdimensions)
                {
                    fieldname = Tools.UnTrim("", 100);
                    fieldtype = Tools.UnTrim("", 50);
                    fieldlength = fieldname.Length;
                    // pidimensions becomes the digit count of its own value: it starts at 0,
                    // becomes 1, and stays 1. Only the first character of FIELD_TYPE is therefore
                    // used, for example N.
                    pidimensions = pidimensions.ToString().Length;
                    int temppluresultlen = 0;
                    mBrideVio.GetFieldLength(ptableh, "FIELD_NAME", ref temppluresultlen);

                    temppluresultlen = temppluresultlen + 1;

                    mBrideVio.GetString(ptableh, "FIELD_NAME", ref fieldname, ref temppluresultlen, 3);

                    if (fieldname.Length > 0)
                        fieldname = fieldname.Substring(0, temppluresultlen - 1);
                    temppluresultlen = 0;
                    mBrideVio.GetFieldLength(ptableh, "FIELD_TYPE", ref temppluresultlen);
                    temppluresultlen = temppluresultlen + 1;


                    mBrideVio.GetString(ptableh, "FIELD_TYPE", ref fieldtype, ref temppluresultlen, 3);

                    if (fieldtype.Length > 0)
                        fieldtype = fieldtype.Substring(0, temppluresultlen - 1);

                    mBrideVio.GetShort(ptableh, "FIELD_LEN", ref fieldsize);
                    mBrideVio.GetShort(ptableh, "FIELD_DEC", ref dimensions);
                    sx_CreateField(fieldname.Substring(0, Math.Min(fieldlength, fieldname.Length)), fieldtype.Substring(0, pidimensions), fieldsize, dimensions);

                    // Moves to the next row and stops once AtEOF reports a non-zero flag.
                    mBrideVio.Skip(ptableh, 1);

                    int atEof = 0;
                    mBrideVio.AtEOF(ptableh, ref atEof);

                    nbdimensions = atEof != 0;
                    fieldname = "";
                    fieldtype = "";
                }
                mBrideVio.CloseTable(ptableh);
            }
            if (mBrideVio.CreateTable(HandleLocalConnection.ToInt32(), cpFilename, cpAlias, iRdeType, 1, 0, 2, 2, StrFieldsDef, ref ptableh) == 0)
            {
                mBrideVio.SetHandleLong(ptableh, 2);
                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the order number of the index that was active before the change. Order 0 clears
        /// the active index, and any other order selects the index that sx_Tagname names for it on
        /// the current alias.
        /// </summary>
        public override IntPtr sx_SetOrder(IntPtr iIndex)
        {
            int order = 0;
            int bReturn = 0;
            bReturn = mBrideVio.GetIndexOrderByHandle(CurrentSelectedIndexHandle.ToInt32(), ref order);
            if (iIndex == IntPtr.Zero)
            {
                SetIndex(GetCurrentAlias(), "");
            }
            else
            {
                SetIndex(GetCurrentAlias(), sx_Tagname(iIndex));
            }
            return new IntPtr(order);
        }
        public override string sx_Tagname(IntPtr OrderNum)
        {
            int pIndex = 0;

            // Order 0 means the current index. Any other value is looked up by order on the
            // current file handle, and a zero handle from either path returns Banco_TagNameError.
            if (!(OrderNum == IntPtr.Zero))
            {
                mBrideVio.GetIndexHandleByOrder(CurrentSelectedFileHandle.ToInt32(), OrderNum.ToInt32(), ref pIndex);
            }
            else
            {
                pIndex = CurrentSelectedIndexHandle.ToInt32();
            }

            if (pIndex != 0)
            {
                int nameLength = 0;
                string temp = "";
                mBrideVio.GetIndexName(pIndex, ref temp, ref nameLength);
                return temp.Substring(0, nameLength);
            }
            else
            {
                return Banco_TagNameError;

            }

        }

        public override void TempPath(string value)
        {
            // These engine wrappers do nothing, return false, or return 9999 when mBrideVio is
            // null. Otherwise they hand the call straight to the engine.
            if (mBrideVio != null)
            {
                mBrideVio.tempPath = value;
            }
        }

        public override bool tableExists(string filePath)
        {
            if (mBrideVio != null)
            {
                return mBrideVio.TableExists(filePath);
            }
            return false;
        }

        public override void tableDelete(string filePath)
        {
            if (mBrideVio != null)
            {
                mBrideVio.TableDelete(filePath);
            }
        }

        public override void indexDelete(string filePath)
        {
        }

        public override int ImportTable(int sourcetype, string from, string destination)
        {
            if (mBrideVio != null)
            {
                // Returns the engine's status for the import, or 9999 when there is no engine
                // object.
                return mBrideVio.ImportTable(sourcetype, from, destination);
            }
            return 9999;
        }
    }
}
