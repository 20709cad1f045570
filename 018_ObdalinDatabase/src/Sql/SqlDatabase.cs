/*
 * Implements IDatabase over SQL Server by forwarding each table, index, cursor and connection call
 * to an internal SQLClass object. Once ActivateDebug has run, calls go instead through
 * DebugTools.Invoke, keyed by the backend operation's name, with the arguments boxed in an object
 * array. Most calls pass their integer result through SaveReturnCode, so lastReturnCode holds the
 * code that GetLastError later reports. Copying is the most involved path. InitCopyTableContents
 * stores a CopyTableParameters object that makes CopyTableContents choose between same-database,
 * same-server, other-server and DBF appends until CloseCopyTableContents clears it, while
 * TableCopy branches on the source file extension. A few methods send catalog queries and DDL
 * straight through sqlClass.systemSqlConnection, for index maintenance, table dates and log
 * shrinking.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using Obdalin.Database.Class;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Interfaces;
using Obdalin.Database.Migration;
using Obdalin.Debug;

namespace Obdalin.Database.Sql
{
    /// <summary>
    /// Class for using the SQL Server database management system
    /// </summary>
    [ComVisible(false)]
    public class SqlDatabase : IDatabase
    {
        /// <summary>
        /// Single backend instance, created in the constructor with a reference back to this
        /// object. The wrapper methods below hand their handles to it, and PackTable and
        /// GetTableFieldsDefinition resolve handles through its _handles table.
        /// </summary>
        internal readonly SQLClass sqlClass;

        /// <summary>
        /// Default source name. CopyTableContents uses it when copyTableParameters.socNameSource is
        /// empty, and GetMostRecentModifyDateFromDirectory compares a directory name against it.
        /// </summary>
        public string socShortName { get; set; }
        /// <summary>
        /// Name of the target database, settable only inside the assembly. TableCopy splices it
        /// into the .org copy script, both as the destination of the CopyTable procedure and as the
        /// database part of a three-part table name.
        /// </summary>
        public string sqlDatabase { get; internal set; }
        /// <summary>
        /// Suffix joined with an underscore to the source name to form the database name that
        /// CopyTableContents probes; for example "ABC" and "01" give "ABC_01".
        /// </summary>
        public string serial { get; internal set; }
        /// <summary>
        /// Directory that CopyTableContents compares source and destination paths against, through
        /// SQLTools.IsPathSame, to decide whether a copy stays inside this database.
        /// </summary>
        public string pathName { get; set; }
        public string wbUser { get; set; }
        public string tempPath { get; set; }
        public bool UseDataSetInMemory { get; set; }


        #region Debugs

        /// <summary>
        /// Static, so every SqlDatabase instance in the process shares this one thread-safe queue
        /// of DebugFuncStruct entries.
        /// </summary>
        internal static ConcurrentQueue<DebugFuncStruct> traceCallQueue = new ConcurrentQueue<DebugFuncStruct>(); // Queue permettant de stocker la trace des appelles de fonction

        /// <summary>
        /// Switch read by most wrapper methods: true routes a call through debug.Invoke, false
        /// calls sqlClass directly. Only ActivateDebug sets it to true.
        /// </summary>
        public bool debugMode { get; private set; }

        #endregion


        #region Properties

        public string sqlServerAddress { get; set; }

        /// <summary>
        /// Null until the first ActivateDebug, which creates it; DeactivateDebugMode leaves it in
        /// place. Debug branches dereference it without a null check, so debugMode must only become
        /// true through ActivateDebug, which creates this object first.
        /// </summary>
        public DebugTools debug { get; private set; }

        #endregion

        public SqlDatabase()
        {
            // Registers the code-page encoding provider so that Encoding.GetEncoding can return
            // legacy code pages, which .NET Core and later do not include by default. It runs
            // before the backend is created, so every later call can already use those encodings.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            // Sets the invariant culture on the constructing thread only. Number and date
            // conversions on that thread, such as Convert.ToDateTime and the '/' format in
            // GetMostRecentModifyDateFromDirectory, then ignore the machine's regional settings,
            // while other threads keep their own culture.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            // The backend receives this object and is built before any wrapper method can run, so
            // it lives exactly as long as this instance.
            sqlClass = new SQLClass(this);

            UseDataSetInMemory = false;
        }
        ~SqlDatabase()
        {
        }


        public void OpenDebugForm()
        {

        }
        /// <summary>
        /// Creates the DebugTools helper only on the first activation (??=) and reuses it
        /// afterwards, so any state it keeps survives a deactivate/activate cycle.
        /// </summary>
        public void ActivateDebug()
        {
            debug ??= new DebugTools(this);
            debugMode = true;
        }
        /// <summary>
        /// Turns off only the routing switch; the debug helper stays allocated for a later
        /// ActivateDebug. Calling it while debug mode is already off returns at once and changes
        /// nothing.
        /// </summary>
        public void DeactivateDebugMode()
        {
            if (!debugMode)
            {
                return;
            }

            debugMode = false;
        }


        #region Database
        /// <summary>
        /// Code from the most recent call that went through SaveReturnCode; GetLastError reads it.
        /// Calls that return a code without SaveReturnCode, such as the direct paths of ExecuteSQL,
        /// LockRecord or IsIndexUnique and the constant 99 returns, leave it at its previous value.
        /// </summary>
        private int lastReturnCode;

        /// <summary>
        /// Stores the code and hands it back unchanged, so it can wrap a return expression: return
        /// SaveReturnCode(x) records x and returns x.
        /// </summary>
        private int SaveReturnCode(int response)
        {
            lastReturnCode = response;
            return response;
        }

        /// <summary>
        /// Shape shared by the wrappers in this region. In debug mode the arguments are boxed into
        /// an object array and DebugTools.Invoke is called with the backend operation's name.
        /// Otherwise the SQLClass method of that name is called directly. Both paths record the
        /// result in lastReturnCode.
        /// </summary>
        public int AddCustomKey(int hIndex)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex };

                return SaveReturnCode(debug.Invoke("SQLAddCustomKey", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLAddCustomKey(hIndex));
            }
        }
        public int AppendRecord(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLAppendRecord", args));

            }
            else
            {
                return SaveReturnCode(sqlClass.SQLAppendRecord(hTable));
            }
        }
        /// <summary>
        /// For a ref parameter, its current value is boxed into the array. After Invoke, the value
        /// at the same index is unboxed back into the parameter, so Invoke has to write its output
        /// into that slot, and the read-back index must match the slot used when the array was
        /// built.
        /// </summary>
        public int AtBOF(int hTable, ref int bBOF)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, bBOF };

                var returned = SaveReturnCode(debug.Invoke("SQLAtBOF", args));
                // bBOF was placed at index 1. The (int) unbox throws InvalidCastException if
                // Invoke leaves anything other than a boxed int there.
                bBOF = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLAtBOF(hTable, ref bBOF));
            }
        }
        public int AtEOF(int hTable, ref int bEOF)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, bEOF };

                var returned = SaveReturnCode(debug.Invoke("SQLAtEOF", args));
                // Same read-back as AtBOF: bEOF comes from index 1 of the two-element array.
                bEOF = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLAtEOF(hTable, ref bEOF));
            }
        }
        public int BinaryToFile(int hTable, string sFieldName, string sFileName)
        {
            if (debugMode)
            {
                object[] d = { hTable, sFieldName, sFileName };

                return SaveReturnCode(debug.Invoke("SQLBinaryToFile", d));
            }
            else
            {
                // The direct path returns the backend code as is, without SaveReturnCode.
                return sqlClass.SQLBinaryToFile(hTable, sFieldName, sFileName);
            }
        }
        /// <summary>
        /// Here the name given to Invoke is the same string as the backend method called in the
        /// other branch, SetCacheOpenCursors, rather than an SQL-prefixed name.
        /// </summary>
        public int CacheOpenCursors(int iNumOpen)
        {
            if (debugMode)
            {
                var args = new object[] { iNumOpen };

                return SaveReturnCode(debug.Invoke("SetCacheOpenCursors", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SetCacheOpenCursors(iNumOpen));
            }
        }
        public int CacheRecords(int hTable, int iNumRecord)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, iNumRecord };

                return SaveReturnCode(debug.Invoke("SQLCacheRecords", args));
            }
            else
            {
                // The direct path returns the record-cache code without recording it in
                // lastReturnCode.
                return sqlClass.SQLCacheRecords(hTable, iNumRecord);
            }
        }
        public int ClearAOF(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLClearAOF", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLClearAOF(hTable));
            }
        }
        /// <summary>
        /// Returns the constant 99 in both modes, without calling the backend or recording the
        /// code.
        /// </summary>
        public int ClearCallbackFunction()
        {
            return 99;
        }
        public int ClearFilter(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLClearFilter", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLClearFilter(hTable));
            }
        }
        /// <summary>
        /// Returns the constant 99 without calling the backend or recording the code, just as
        /// ClearCallbackFunction does.
        /// </summary>
        public int ClearSQLAbortFunc()
        {
            return 99;
        }
        public int ClearSQLParams(int lStatement)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement };

                return SaveReturnCode(debug.Invoke("ClearSQLParams", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.ClearSQLParams(lStatement));
            }
        }
        /// <summary>
        /// lStatement comes back by ref. It is the value that PrepareSQL, ExecuteSQL,
        /// ClearSQLParams, CloseSQLStatement and the Stmt* methods below take as their lStatement
        /// argument.
        /// </summary>
        public int CreateSQLStatement(int hConnect, ref int lStatement)
        {
            if (debugMode)
            {
                var args = new object[] { hConnect, lStatement };

                var returned = SaveReturnCode(debug.Invoke("SQLCreateStatement", args));

                // The statement handle is read back from index 1, the slot where lStatement was
                // boxed.
                lStatement = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLCreateStatement(hConnect, ref lStatement));
            }
        }
        public int CloseAllTables()
        {
            if (debugMode)
            {
                // An empty array: Invoke receives the operation name and no arguments.
                var args = new object[] { };

                return SaveReturnCode(debug.Invoke("SQLCloseAllTables", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLCloseAllTables());
            }
        }
        public int CloseIndex(int hIndex)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex };

                return SaveReturnCode(debug.Invoke("SQLCloseIndex", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLCloseIndex(hIndex));
            }
        }
        public int CloseSQLStatement(int lStatement)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement };

                return SaveReturnCode(debug.Invoke("SQLCloseSQLStatement", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLCloseSQLStatement(lStatement));
            }
        }
        /// <summary>
        /// TableCopy calls this public wrapper rather than the backend, so a close made during a
        /// copy also follows the debug routing and updates lastReturnCode.
        /// </summary>
        public int CloseTable(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLCloseTable", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLCloseTable(hTable));
            }
        }

        public int Connect26(string sServerName, int iServerType, ref int lConnect)
        {
            if (debugMode)
            {
                // The debug array holds only the server name and the handle, so the handle is read
                // back from index 1 rather than from a later position.
                var args = new object[] { sServerName, lConnect };

                var returned = SaveReturnCode(debug.Invoke("SQLConnect", args));

                lConnect = (int)args[1];

                return returned;
            }
            else
            {
                // The backend writes the connection handle into this local, which is then copied
                // into lConnect. Whatever lConnect held on entry is overwritten rather than passed
                // on.
                var handleCn = 0;
                var ret = SaveReturnCode(sqlClass.SQLConnect(sServerName, ref handleCn));

                lConnect = handleCn;

                return ret;
            }
        }
        public int Connect60(string sServerName, int iServerType, string sUserName, string sPassword, int lOptions, ref int lConnect)
        {
            if (debugMode)
            {
                // Uses the same Invoke name, SQLConnect, as Connect26, but with six arguments
                // instead of two.
                var args = new object[] { sServerName, iServerType, sUserName, sPassword, lOptions, lConnect };

                var returned = SaveReturnCode(debug.Invoke("SQLConnect", args));

                // Index 5 is the last slot of the six-element array, where lConnect was boxed.
                lConnect = (int)args[5];

                return returned;
            }
            else
            {
                // The backend overload takes lOptions before the user name and password, an order
                // that differs from this method's own parameter list.
                return SaveReturnCode(sqlClass.SQLConnect(sServerName, lOptions, sUserName, sPassword, ref lConnect));
            }
        }
        public int Continue(int hTable, ref int iFound)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, iFound };

                var returned = SaveReturnCode(debug.Invoke("SQLContinue", args));
                // iFound is read back from index 1 after Invoke.
                iFound = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLContinue(hTable, ref iFound));
            }
        }

        public int CopyTable(int hTable, int iFilterOption, string pucFile)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, iFilterOption, pucFile };

                return SaveReturnCode(debug.Invoke("SQLCopyTable", args));
            }
            else
            {
                // The direct call adds a final false flag; TableCopy calls the same backend method
                // with true instead.
                return SaveReturnCode(sqlClass.SQLCopyTable(hTable, iFilterOption, pucFile, false));
            }
        }

        /// <summary>
        /// Plain field bag. InitCopyTableContents fills it, CopyTableContents reads it, and it is
        /// passed whole to the GenericTools append helpers. During a copy, socNameSource can be
        /// rewritten.
        /// </summary>
        public class CopyTableParameters
        {
            public string fileOrigin;
            public string fileDest;
            public string serverOrigin;
            public string socNameSource;
            public string sFilter;
            public bool OpenSourceInExclusiveMode;
        }
        /// <summary>
        /// Null means CopyTableContents works purely on handles; non-null switches it to the
        /// path-driven branch. InitCopyTableContents sets it and CloseCopyTableContents clears it,
        /// and in between it is shared by every call on this instance.
        /// </summary>
        public CopyTableParameters copyTableParameters;

        /// <summary>
        /// Effectue la copie du contenu d'une table.
        /// </summary>
        /// <param name="hdlOrigin">Handle de la table d'origine DEFAULT : -1 (utilise les paramètres définit dans "InitCopyTableContents"</param>
        /// <param name="hTableTo">Handle de la table de destination DEFAULT : -1 (utilise les paramètres définit dans "InitCopyTableContents"</param>
        /// <param name="iFilterOption">Options de filtre</param>
        /// <returns></returns>
        public int CopyTableContents(int hdlOrigin, int hTableTo, int iFilterOption)
        {
            if (copyTableParameters == null)
            {
                // -1 stands for "no destination handle" here, so the flush before the copy is
                // skipped; the flushes after the copy receive hTableTo exactly as given.
                if (hTableTo != -1)
                {
                    // Destination buffers are flushed both before and after the copy, so writes
                    // buffered on that handle are pushed out on both sides of the copy.
                    sqlClass.SQLFlushFileBuffers(hTableTo);
                }

                if (debugMode)
                {
                    var args = new object[] { hdlOrigin, hTableTo, iFilterOption };

                    var ret = SaveReturnCode(debug.Invoke("SQLCopyTableContents", args));

                    // The flush runs directly on the backend in both modes and after the copy code
                    // has been recorded, so its own result never reaches lastReturnCode.
                    sqlClass.SQLFlushFileBuffers(hTableTo);

                    return ret;
                }
                else
                {
                    var ret = SaveReturnCode(sqlClass.SQLCopyTableContents(hdlOrigin, hTableTo, iFilterOption));
                    sqlClass.SQLFlushFileBuffers(hTableTo);
                    return ret;
                }
            }
            else //DataCopy function
            {
                // A folder.data file next to the source describes a SQL-backed source folder
                // through a FolderXml with a connection string. Without it, the method takes the
                // .org/.dbf file branch.
                if (File.Exists(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileOrigin), "folder.data")))
                {
                    //Same path, so we can use append directly in SQL (avoid using ADS and open folder.data)
                    if (SQLTools.IsPathSame(copyTableParameters.fileOrigin, copyTableParameters.fileDest) &&
                        SQLTools.IsPathSame(copyTableParameters.fileDest, pathName))
                    {
                        // Source, destination and pathName all name the same place, so the rows
                        // are appended within this database. Results on the path-driven branch are
                        // returned straight from the helpers, without SaveReturnCode.
                        return GenericTools.AppendInsideSameDataBase(this, copyTableParameters, hdlOrigin, hTableTo, iFilterOption);
                    }

                    // Reads the source folder's connection string from folder.data. The database
                    // name checked next is the source name plus "_" plus serial.
                    var xmlFolder = new FolderXml(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileOrigin), "folder.data"));
                    var pathOriginSource = Path.GetDirectoryName(copyTableParameters.fileOrigin);

                    // Path.GetDirectoryName returns no trailing separator, so one is added before
                    // the path goes to SQLTableExists; for example C:\Data\ABC becomes
                    // C:\Data\ABC\.
                    if (!pathOriginSource.EndsWith("\\")) pathOriginSource += "\\";

                    // the origin folder is in SQL Server
                    if (SQLClass.DatabaseExists(xmlFolder.GetConnectionString(), (string.IsNullOrEmpty(copyTableParameters.socNameSource)? socShortName : copyTableParameters.socNameSource) + "_" + serial))
                    {
                        //File exist in the SQL Database attached inside ADS ?
                        if (sqlClass.SQLTableExists(copyTableParameters.fileOrigin,
                            string.IsNullOrEmpty(copyTableParameters.socNameSource) ? socShortName : copyTableParameters.socNameSource, pathOriginSource, serial))
                        {
                            // Reached when both the source database and the table exist. The
                            // database name is socNameSource, or socShortName when that is empty,
                            // then "_" and serial; for example an empty source name, socShortName
                            // "ABC" and serial "01" probe ABC_01.
                            return GenericTools.AppendInsideSameServer(this, copyTableParameters, hdlOrigin, hTableTo, iFilterOption);
                        }
                    }

                    // Reached when the source database or table is missing. If the origin lies in
                    // this instance's own path, neither append runs and the method falls through
                    // to 9999.
                    if (!SQLTools.IsPathSame(copyTableParameters.fileOrigin, pathName))
                    {
                        return GenericTools.AppendFromOtherSQLServer(this, copyTableParameters, hTableTo, iFilterOption);
                    }
                }
                else
                {
                    // A .org source with an Org.data file beside it is handled through that file's
                    // connection string. Without Org.data, the .org file is appended as DBF data
                    // with filters ignored.
                    if (Path.GetExtension(copyTableParameters.fileOrigin).Equals(".org", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (File.Exists(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileOrigin), "Org.data")))
                        {
                            var xmlOrg = new OrgXml(Path.Combine(Path.GetDirectoryName(copyTableParameters.fileOrigin), "Org.data"));
                            var pathOriginSource = Path.GetDirectoryName(copyTableParameters.fileOrigin);

                            if (!pathOriginSource.EndsWith("\\")) pathOriginSource += "\\";

                            // Looks for the shared ObdalinClassicDB database on the server named
                            // in Org.data.
                            if (SQLClass.DatabaseExists(xmlOrg.GetConnectionString(), "ObdalinClassicDB"))
                            {
                                // Overwrites socNameSource on the stored parameters. The change
                                // persists for later CopyTableContents calls until
                                // CloseCopyTableContents or a new InitCopyTableContents.
                                copyTableParameters.socNameSource = "ObdalinClassicDB";
                                // If Org.data lists the data source of this instance's current
                                // connection, the same-server append runs with Org.data's
                                // connection string; otherwise the rows are pulled from the other
                                // server.
                                if (xmlOrg.IsDataSourceExist(sqlClass.mySqlConnection.DataSource))
                                {
                                    return GenericTools.AppendInsideSameServer(this, copyTableParameters, hdlOrigin, hTableTo, iFilterOption, xmlOrg.GetConnectionString());
                                }
                                else
                                {
                                    return GenericTools.AppendFromOtherSQLServer(this, copyTableParameters, hTableTo, iFilterOption);
                                }
                            }
                            else
                            {
                                // ObdalinClassicDB is missing, so the .org file is read as DBF
                                // data with ADS_IGNOREFILTERS, whatever iFilterOption the caller
                                // passed.
                                return GenericTools.AppendDbfInSQL(this, copyTableParameters, hTableTo, FilterOption.ADS_IGNOREFILTERS);
                            }
                        }
                        else
                        {
                            return GenericTools.AppendDbfInSQL(this, copyTableParameters, hTableTo, FilterOption.ADS_IGNOREFILTERS);
                        }
                    }
                    else if (Path.GetExtension(copyTableParameters.fileOrigin).Equals(".dbf", StringComparison.InvariantCultureIgnoreCase) &&
                        File.Exists(copyTableParameters.fileOrigin))
                    {
                        // A plain .dbf source that exists on disk honours the caller's filter
                        // option, cast to FilterOption. A missing .dbf, or any other extension,
                        // falls through to 9999.
                        return GenericTools.AppendDbfInSQL(this, copyTableParameters, hTableTo, (FilterOption)iFilterOption);
                    }
                }
            }

            // Returned when a path-driven combination matched none of the append helpers; like the
            // helpers' results, it does not pass through SaveReturnCode.
            return 9999;
        }

        /// <summary>
        /// The enum overloads, like this one, only cast to int and delegate. Both overloads
        /// therefore share one implementation, and debug traces always receive the int form.
        /// </summary>
        public int CreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile, AdsIndexCreationOptions lOptions, ref int hIndex)
        {
            return CreateIndex(hTable, sFileName, sTag, sExpr, sCondition, sWhile, (int)lOptions, ref hIndex);
        }
        public int CreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile, int lOptions, ref int hIndex)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFileName, sTag, sExpr, sCondition, sWhile, lOptions, hIndex };

                var returned = SaveReturnCode(debug.Invoke("SQLCreateIndex", args));
                // hIndex was boxed as the eighth and last element, so it is read back from index
                // 7.
                hIndex = (int)args[7];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLCreateIndex(hTable, sFileName, sTag, sExpr, sCondition, sWhile, lOptions, ref hIndex));
            }
        }

        public int CreateTable(int hConnection, string sName, string sAlias, int iTableType, int iCharType, int iLockType, int iCheckRight, int iMemoSize, string sFields, ref int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { sName, sAlias, sFields, hTable };

                var returned = SaveReturnCode(debug.Invoke("SQLCreateTable", args));
                // hTable was boxed at index 3 of the four-element debug array, which holds only
                // the name, alias, field list and handle.
                hTable = (int)args[3];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLCreateTable(sName, sAlias, sFields, ref hTable));
            }
        }
        public int DDAddTable(int hDictionary, string sTableName, string sTablePath, int iTableType, int iCharType, string sIndexFiles, string sComment)
        {
            if (debugMode)
            {
                var args = new object[] { hDictionary, sTableName, sTablePath, iTableType, iCharType, sIndexFiles, sComment };

                return SaveReturnCode(debug.Invoke("SQLDDAddTable", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLDDAddTable(hDictionary, sTableName, sTablePath, iTableType, iCharType, sIndexFiles, sComment));
            }
        }
        public int DDAddView(int hDictionary, string sName, string sComments, string sSQL)
        {
            if (debugMode)
            {
                var args = new object[] { hDictionary, sName, sComments, sSQL };

                return SaveReturnCode(debug.Invoke("SQLDDAddView", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLDDAddView(hDictionary, sName, sComments, sSQL));
            }
        }
        public int DDCreate(string sDictionaryPath, int iEncrypt, string sDescription, ref int lDictionary)
        {
            if (debugMode)
            {
                var args = new object[] { sDictionaryPath, iEncrypt, sDescription, lDictionary };

                var returned = SaveReturnCode(debug.Invoke("SQLDDCreate", args));
                // The dictionary handle is read back from index 3, the last slot.
                lDictionary = (int)args[3];

                return returned;

            }
            else
            {
                return SaveReturnCode(sqlClass.SQLDDCreate(sDictionaryPath, iEncrypt, sDescription, ref lDictionary));
            }
        }
        public int DDCreateUser(int hDictionary, string sGroupName, string sUserName, string sPassword, string sDescription)
        {
            if (debugMode)
            {
                var args = new object[] { hDictionary, sGroupName, sUserName, sPassword, sDescription };

                return SaveReturnCode(debug.Invoke("SQLDDCreateUser", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLDDCreateUser(hDictionary, sGroupName, sUserName, sPassword, sDescription));
            }
        }
        public int DDSetDatabaseProperty(int hDictionary, int iPropertyID, object oProperty, int lPropertyLen)
        {
            if (debugMode)
            {
                var args = new object[] { hDictionary, iPropertyID, oProperty, lPropertyLen };

                return SaveReturnCode(debug.Invoke("SQLDDSetDatabaseProperty", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLDDSetDatabaseProperty(hDictionary, iPropertyID, oProperty, lPropertyLen));
            }
        }
        public int DDSetUserProperty(int hDictionary, string sUsername, int iPropertyID, object oProperty, int lPropertyLen)
        {
            if (debugMode)
            {
                var args = new object[] { hDictionary, sUsername, iPropertyID, oProperty, lPropertyLen };

                return SaveReturnCode(debug.Invoke("SQLDDSetUserProperty", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLDDSetUserProperty(hDictionary, sUsername, iPropertyID, oProperty, lPropertyLen));
            }
        }

        public int DecryptTable(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLDecryptTable", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLDecryptTable(hTable));
            }
        }
        public int DeleteRecord(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLDeleteRecord", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLDeleteRecord(hTable));
            }
        }
        public int Disconnect(int hConnect)
        {
            if (debugMode)
            {
                var args = new object[] { hConnect };

                return SaveReturnCode(debug.Invoke("SQLDisconnect", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLDisconnect(hConnect));
            }
        }
        public int EnableEncryption(int hTable, string sPassword)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sPassword };

                return SaveReturnCode(debug.Invoke("SQLEnableEncryption", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLEnableEncryption(hTable, sPassword));
            }
        }
        public int EncryptTable(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLEncryptTable", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLEncryptTable(hTable));
            }
        }
        /// <summary>
        /// hCursor receives the cursor handle. The debug path records the result in lastReturnCode;
        /// the direct path returns the backend code without recording it.
        /// </summary>
        public int ExecuteSQL(int lStatement, ref int hCursor)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement, hCursor };

                var returned = SaveReturnCode(debug.Invoke("SQLExecute", args));
                hCursor = (int)args[1];

                return returned;
            }
            else
            {
                return sqlClass.SQLExecute(lStatement, ref hCursor);
            }
        }
        public int ExtractKey(int hIndex, ref string sKey, ref int iLength)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, sKey, iLength };

                var returned = SaveReturnCode(debug.Invoke("SQLExtractKey", args));

                // Both outputs are read back: the key string from index 1 and its length from
                // index 2.
                sKey = (string)args[1];
                iLength = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLExtractKey(hIndex, ref sKey, ref iLength));
            }
        }
        public int FindConnection25(string sServerName, ref int hConnect)
        {
            if (debugMode)
            {
                var args = new object[] { sServerName, hConnect };

                var returned = SaveReturnCode(debug.Invoke("SQLFindConnection25", args));
                // hConnect is read back from index 1 after the lookup.
                hConnect = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLFindConnection25(sServerName, ref hConnect));
            }
        }
        public int FlushFileBuffers(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLFlushFileBuffers", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLFlushFileBuffers(hTable));
            }
        }
        /// <summary>
        /// The debug array places the array before its length (hTable, ahIndex, iArrayLeng), the
        /// reverse of the parameter list, and the read-back uses indexes 2 and 1 to match. The
        /// backend call also takes the array before the length.
        /// </summary>
        public int GetAllIndexes(int hTable, ref int iArrayLeng, ref int[] ahIndex)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, ahIndex, iArrayLeng };

                var returned = SaveReturnCode(debug.Invoke("SQLGetAllIndexes", args));

                iArrayLeng = (int)args[2];
                ahIndex = (int[])args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetAllIndexes(hTable, ref ahIndex, ref iArrayLeng));
            }
        }
        public int GetAllTable(ref int iArrayLen, ref int[] ahTable, int hConnection = 0)
        {
            if (debugMode)
            {
                // The debug array starts with the length at index 0 and the array at index 1;
                // there is no handle slot.
                var args = new object[] { iArrayLen, ahTable };

                var returned = SaveReturnCode(debug.Invoke("SQLGetAllTables", args));
                iArrayLen = (int)args[0];
                ahTable = (int[])args[1];

                return returned;
            }
            else
            {
                // ahTable is passed by value here, so the backend can fill the caller's existing
                // array but cannot replace it. Only the debug path can hand back a different array
                // instance.
                return SaveReturnCode(sqlClass.SQLGetAllTables(ref iArrayLen, ahTable));
            }
        }
        public int GetBinary(int hTable, string sFieldName, int lOffset, ref string sBuffer, int sLen)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, lOffset, sBuffer, sLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetBinary", args));

                // Only sBuffer is read back, from index 3; sLen is an input only.
                sBuffer = (string)args[3];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetBinary(hTable, sFieldName, lOffset, ref sBuffer, sLen));
            }
        }
        public int GetBinaryLength(int hTable, string sFieldName, ref int lLength)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, lLength };

                var returned = SaveReturnCode(debug.Invoke("SQLGetBinaryLength", args));

                // The binary length is read back from index 2.
                lLength = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetBinaryLength(hTable, sFieldName, ref lLength));
            }
        }
        public int GetConnectionType(int hConnect, ref int pusConnectType)
        {
            if (debugMode)
            {
                var args = new object[] { hConnect, pusConnectType };

                var returned = SaveReturnCode(debug.Invoke("SQLGetConnectionType", args));

                pusConnectType = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetConnectionType(hConnect, ref pusConnectType));
            }
        }
        public int GetDateFormat(ref string sDateFormat, ref int llength)
        {
            if (debugMode)
            {
                var args = new object[] { sDateFormat, llength };

                var returned = SaveReturnCode(debug.Invoke("SQLGetDateFormat", args));

                sDateFormat = (string)args[0];
                llength = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetDateFormat(ref sDateFormat, ref llength));
            }
        }
        public int GetDate(int hTable, string sFieldName, ref string sBuffer, ref int iLen)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, sBuffer, iLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetDate", args));

                sBuffer = (string)args[2];
                iLen = (int)args[3];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetDate(hTable, sFieldName, ref sBuffer, ref iLen));
            }
        }
        public int GetDeleted(ref int iUseDeleted)
        {
            if (debugMode)
            {
                var args = new object[] { iUseDeleted };

                var returned = SaveReturnCode(debug.Invoke("SQLGetDeleted", args));

                iUseDeleted = (int)args[0];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetDeleted(ref iUseDeleted));
            }
        }
        public int GetDouble(int hTable, string sFieldName, ref double dValue)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, dValue };

                var returned = SaveReturnCode(debug.Invoke("SQLGetDouble", args));

                // The (double) unbox needs a boxed double at index 2; a boxed int or float there
                // would throw InvalidCastException.
                dValue = (double)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetDouble(hTable, sFieldName, ref dValue));
            }
        }

        public int GetLong(int hTable, string sFieldName, ref long dValue)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, dValue };

                var returned = SaveReturnCode(debug.Invoke("SQLGetLong", args));

                // The (long) unbox needs a boxed long at index 2; a boxed int there would throw
                // InvalidCastException even though the value would fit.
                dValue = (long)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetLong(hTable, sFieldName, ref dValue));
            }
        }

        public int GetEpoch(ref int sEpoch)
        {
            if (debugMode)
            {
                var args = new object[] { sEpoch };

                var returned = SaveReturnCode(debug.Invoke("SQLGetEpoch", args));

                sEpoch = (int)args[0];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetEpoch(ref sEpoch));
            }
        }
        /// <summary>
        /// Converts a code into text. GetLastError reuses the same backend method and the same
        /// Invoke name.
        /// </summary>
        public int GetErrorString(int lErrCode, ref string sBuffer, ref int iBufferLen)
        {
            if (debugMode)
            {
                var args = new object[] { lErrCode, sBuffer, iBufferLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetErrorString", args));

                sBuffer = (string)args[1];
                iBufferLen = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetErrorString(lErrCode, ref sBuffer, ref iBufferLen));
            }
        }
        public int GetFieldDecimals(int hTable, string sFieldName, ref int iDecimals)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, iDecimals };

                var returned = SaveReturnCode(debug.Invoke("SQLGetFieldDecimals", args));

                iDecimals = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetFieldDecimals(hTable, sFieldName, ref iDecimals));
            }
        }
        public int GetFieldLength(int hTable, string sFieldName, ref int lFieldLength)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, lFieldLength };

                var returned = SaveReturnCode(debug.Invoke("SQLGetFieldLength", args));

                lFieldLength = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetFieldLength(hTable, sFieldName, ref lFieldLength));
            }
        }
        public int GetFieldName(int hTable, int iFieldNum, ref string sFieldName, ref int iBufferLen)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, iFieldNum, sFieldName, iBufferLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetFieldName", args));

                sFieldName = (string)args[2];
                iBufferLen = (int)args[3];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetFieldName(hTable, iFieldNum, ref sFieldName, ref iBufferLen));
            }
        }
        public int GetFieldNum(int hTable, string sFieldName, ref int iNum)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, iNum };

                var returned = SaveReturnCode(debug.Invoke("SQLGetFieldNum", args));

                iNum = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetFieldNum(hTable, sFieldName, ref iNum));
            }
        }
        public int GetFieldOffset(int hTable, string sFieldName, ref int lOffset)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, lOffset };

                var returned = SaveReturnCode(debug.Invoke("SQLGetFieldOffset", args));

                lOffset = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetFieldOffset(hTable, sFieldName, ref lOffset));
            }
        }
        public int GetFieldType(int hTable, string FledName, ref int iType)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, FledName, iType };

                var returned = SaveReturnCode(debug.Invoke("SQLGetFieldType", args));

                iType = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetFieldType(hTable, FledName, ref iType));
            }
        }
        public int GetFilter(int hTable, ref string sFilter, ref int iLen)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFilter, iLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetFilter", args));

                sFilter = (string)args[1];
                iLen = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetFilter(hTable, ref sFilter, ref iLen));
            }
        }
        public int GetHandleLong(int hObject, ref int lVal)
        {
            // Calls the backend directly even in debug mode. GetSQLStatement,
            // GetSQLStatementHandle and GetTableAlias do the same, and IsIndexUnique and
            // IsIndexCustom also skip SaveReturnCode.
            return SaveReturnCode(sqlClass.SQLGetHandleLong(hObject, ref lVal));
        }
        public int GetHandleType(int hObject, ref int iType)
        {
            if (debugMode)
            {
                var args = new object[] { hObject, iType };

                var returned = SaveReturnCode(debug.Invoke("SQLGetHandleType", args));

                iType = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetHandleType(hObject, ref iType));
            }
        }
        public int GetIndexCondition(int hIndex, ref string sExpr, ref int iLen)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, sExpr, iLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetIndexCondition", args));

                sExpr = (string)args[1];
                iLen = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetIndexCondition(hIndex, ref sExpr, ref iLen));
            }
        }
        public int GetIndexExpr(int hIndex, ref string pucExpr, ref int pusLen)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, pucExpr, pusLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetIndexExpr", args));

                pucExpr = (string)args[1];
                pusLen = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetIndexExpr(hIndex, ref pucExpr, ref pusLen));
            }
        }
        public int GetIndexHandle(int hTable, string sIndexOrder, ref int hIndex)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sIndexOrder, hIndex };

                var returned = SaveReturnCode(debug.Invoke("SQLGetIndexHandle", args));

                hIndex = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetIndexHandle(hTable, sIndexOrder, ref hIndex));
            }
        }
        public int GetIndexHandleByOrder(int hTable, int iIndexOrder, ref int hIndex)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, iIndexOrder, hIndex };

                var returned = SaveReturnCode(debug.Invoke("SQLGetIndexHandleByOrder", args));
                // hIndex is read back from index 2, after the table handle and the order number.
                hIndex = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetIndexHandleByOrder(hTable, iIndexOrder, ref hIndex));
            }
        }
        public int GetIndexName(int hIndex, ref string sName, ref int iLen)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, sName, iLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetIndexName", args));

                sName = (string)args[1];
                iLen = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetIndexName(hIndex, ref sName, ref iLen));
            }
        }
        public int GetIndexOrderByHandle(int hIndex, ref int iIndexOrder)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, iIndexOrder };

                var returned = SaveReturnCode(debug.Invoke("SQLGetIndexOrderByHandle", args));

                iIndexOrder = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetIndexOrderByHandle(hIndex, ref iIndexOrder));
            }
        }
        public int Getint(int hTable, string sFieldName, ref int lValue)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, lValue };

                var returned = SaveReturnCode(debug.Invoke("SQLGetint", args));

                lValue = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetint(hTable, sFieldName, ref lValue));
            }
        }
        public int GetKeyLength(int hIndex, ref int iLength)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, iLength };

                var returned = SaveReturnCode(debug.Invoke("SQLGetKeyLength", args));

                iLength = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetKeyLength(hIndex, ref iLength));
            }
        }
        /// <summary>
        /// Casts the AdsFilterOptions value to int and delegates, so the debug path boxes an int
        /// rather than the enum.
        /// </summary>
        public int GetKeyNum(int hIndex, AdsFilterOptions iFilterOption, ref int lKey)
        {
            return GetKeyNum(hIndex, (int)iFilterOption, ref lKey);
        }
        public int GetKeyNum(int hIndex, int iFilterOption, ref int lKey)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, iFilterOption, lKey };

                var returned = SaveReturnCode(debug.Invoke("SQLGetKeyNum", args));

                lKey = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetKeyNum(hIndex, iFilterOption, ref lKey));
            }
        }

        public int GetLastError(ref int lErrCode, ref string sBuffer, ref int iBufferLen)
        {
            // The code is taken from lastReturnCode before the lookup, and the lookup's own result
            // then replaces lastReturnCode. For example, after a call that returned 5018,
            // GetLastError reports 5018 with its text; if that lookup returns 0, a second
            // GetLastError reports 0.
            lErrCode = lastReturnCode;

            if (debugMode)
            {
                var args = new object[] { lErrCode, sBuffer, iBufferLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetErrorString", args));

                // In debug mode lErrCode is read back from index 0, so whatever Invoke leaves
                // there replaces the code copied from lastReturnCode.
                lErrCode = (int)args[0];
                sBuffer = (string)args[1];
                iBufferLen = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetErrorString(lErrCode, ref sBuffer, ref iBufferLen));
            }
        }
        public int GetLogical(int hTable, string sFieldName, ref int bValue)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, bValue };

                var returned = SaveReturnCode(debug.Invoke("SQLGetLogical", args));

                bValue = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetLogical(hTable, sFieldName, ref bValue));
            }
        }
        public int GetMemoDataType(int hTable, string sFieldName, ref int iType)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, iType };

                var returned = SaveReturnCode(debug.Invoke("SQLGetMemoDataType", args));

                iType = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetMemoDataType(hTable, sFieldName, ref iType));
            }
        }
        public int GetMemoLength(int hTable, string sFieldName, ref int lLength)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, lLength };

                var returned = SaveReturnCode(debug.Invoke("SQLGetMemoLength", args));

                lLength = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetMemoLength(hTable, sFieldName, ref lLength));
            }
        }
        public int GetNumFields(int hTable, ref int iCount)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, iCount };

                var returned = SaveReturnCode(debug.Invoke("SQLGetNumFields", args));

                iCount = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetNumFields(hTable, ref iCount));
            }
        }
        /// <summary>
        /// The lock count reaches lNum as the return value of the underlying call rather than
        /// through a ref, and the method itself reports 0 in both modes.
        /// </summary>
        public int GetNumLocks(int hTable, ref int lNum)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                lNum = SaveReturnCode(debug.Invoke("GetNumLocks", args));

                return SaveReturnCode(0);
            }
            else
            {
                // The backend returns the number of locks directly; 0 is then recorded as the code
                // for this call.
                lNum = sqlClass.GetNumLocks(hTable);
                return SaveReturnCode(0);
            }
        }
        public int GetNumOpenTables(ref int iNum)
        {
            if (debugMode)
            {
                var args = new object[] { iNum };

                var returned = SaveReturnCode(debug.Invoke("SQLGetNumOpenTables", args));

                // The open-table count is read back from index 0, the array's only slot.
                iNum = (int)args[0];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetNumOpenTables(ref iNum));
            }
        }
        public int GetRecord(int hTable, ref string sRec, ref int sLength)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sRec, sLength };

                var returned = SaveReturnCode(debug.Invoke("SQLGetRecord", args));

                // Record text and length are read back from indexes 1 and 2.
                sRec = (string)args[1];
                sLength = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetRecord(hTable, ref sRec, ref sLength));
            }
        }
        /// <summary>
        /// Casts the filter enum to int and delegates to the int overload.
        /// </summary>
        public int GetRecordCount(int hTable, AdsFilterOptions iFilterOption, ref int lCount)
        {
            return GetRecordCount(hTable, (int)iFilterOption, ref lCount);
        }
        public int GetRecordCount(int hTable, int iFilterOption, ref int lCount)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, iFilterOption, lCount };

                var returned = SaveReturnCode(debug.Invoke("SQLGetRecordCount", args));

                lCount = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetRecordCount(hTable, iFilterOption, ref lCount));
            }
        }
        public int GetRecordLength(int hTable, ref int lLength)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, lLength };

                var returned = SaveReturnCode(debug.Invoke("SQLGetRecordLength", args));

                lLength = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetRecordLength(hTable, ref lLength));
            }
        }
        /// <summary>
        /// Same cast-and-delegate pattern as GetRecordCount's enum overload.
        /// </summary>
        public int GetRecordNum(int hTable, AdsFilterOptions iFilterOption, ref int lRec)
        {
            return GetRecordNum(hTable, (int)iFilterOption, ref lRec);
        }
        public int GetRecordNum(int hTable, int iFilterOption, ref int lRec)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, iFilterOption, lRec };

                var returned = SaveReturnCode(debug.Invoke("SQLGetRecordNum", args));

                lRec = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetRecordNum(hTable, iFilterOption, ref lRec));
            }
        }
        public int GetRelKeyPos(int hIndex, ref double lPos)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, lPos };

                var returned = SaveReturnCode(debug.Invoke("SQLGetRelKeyPos", args));

                // The (double) unbox requires a boxed double at index 1, which is where lPos was
                // placed.
                lPos = (double)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetRelKeyPos(hIndex, ref lPos));
            }
        }
        public int GetScope(int hIndex, int iScopeOption, ref string sScope, ref int iBufferLen)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, iScopeOption, sScope, iBufferLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetScope", args));

                sScope = (string)args[2];
                iBufferLen = (int)args[3];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetScope(hIndex, iScopeOption, ref sScope, ref iBufferLen));
            }
        }
        /// <summary>
        /// Five outputs are read back, from indexes 1 to 5. The debug path returns lastReturnCode,
        /// which SaveReturnCode has just set to Invoke's result, so this equals returning that
        /// result.
        /// </summary>
        public int GetServerTime(int hConnect, ref string sDateBuf, ref int iDateBufLen, ref int lTime, ref string sTimeBuf, ref int iTimeBufLen)
        {
            if (debugMode)
            {
                var args = new object[] { hConnect, sDateBuf, iDateBufLen, lTime, sTimeBuf, iTimeBufLen };

                SaveReturnCode(debug.Invoke("SQLGetServerTime", args));

                sDateBuf = (string)args[1];
                iDateBufLen = (int)args[2];
                lTime = (int)args[3];
                sTimeBuf = (string)args[4];
                iTimeBufLen = (int)args[5];

                return lastReturnCode;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetServerTime(hConnect, ref sDateBuf, ref iDateBufLen, ref lTime, ref sTimeBuf, ref iTimeBufLen));
            }
        }
        public int GetShort(int hTable, string sFieldName, ref int iValue)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, iValue };

                var returned = SaveReturnCode(debug.Invoke("SQLGetShort", args));

                iValue = (int)args[2];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetShort(hTable, sFieldName, ref iValue));
            }
        }
        public int GetSQLStatement(int lStatement, ref string sSQL, ref int iLen)
        {
            return SaveReturnCode(sqlClass.SQLGetStatement(lStatement, ref sSQL, ref iLen));
        }
        public int GetSQLStatementHandle(int hCursor, ref int lStatement)
        {
            return SaveReturnCode(sqlClass.SQLGetStatementHandle(hCursor, ref lStatement));
        }
        /// <summary>
        /// Only sBuffer and lLen are ref parameters, so those two copies are the only outputs the
        /// caller receives.
        /// </summary>
        public int GetString(int hTable, string sFieldName, ref string sBuffer, ref int lLen, int iOption)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFieldName, sBuffer, lLen, iOption };

                var returned = SaveReturnCode(debug.Invoke("SQLGetString", args));

                hTable = (int)args[0];
                sFieldName = (string)args[1];
                sBuffer = (string)args[2];
                lLen = (int)args[3];
                iOption = (int)args[4];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetString(hTable, sFieldName, ref sBuffer, ref lLen, iOption));
            }
        }
        public int GetTableAlias(int hTable, ref string sAlias, ref int iLen)
        {
            return SaveReturnCode(sqlClass.SQLGetTableAlias(hTable, ref sAlias, ref iLen));
        }
        public int GetTableFileName(int hTable, int iOptions, ref string sName, ref int iLen)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, iOptions, sName, iLen };

                var returned = SaveReturnCode(debug.Invoke("SQLGetTableFileName", args));

                sName = (string)args[2];
                iLen = (int)args[3];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetTableFileName(hTable, iOptions, ref sName, ref iLen));
            }
        }
        /// <summary>
        /// Resolves a table name or alias to an open handle. TableCopy calls the backend's version
        /// of this lookup to decide whether it must open the source itself.
        /// </summary>
        public int GetTableHandle(string sName, ref int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { sName, hTable };

                var returned = SaveReturnCode(debug.Invoke("SQLGetTableHandle", args));

                hTable = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetTableHandle(sName, ref hTable));
            }

        }
        public int GetTableOpenOptions(int hTable, ref int lOptions)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, lOptions };

                var returned = SaveReturnCode(debug.Invoke("SQLGetTableOpenOptions", args));

                lOptions = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGetTableOpenOptions(hTable, ref lOptions));
            }
        }
        public int GetVersion(ref int lMajor, ref int lMinor, ref string sLetter, ref string sDesc, ref int iDescLen)
        {
            AssemblyName asse = Assembly.GetExecutingAssembly().GetName();
            lMajor = asse.Version.Major;
            lMinor = asse.Version.Minor;
            sLetter = asse.Version.Build.ToString();
            sDesc = asse.Name;
            iDescLen = sDesc.Length;
            return SaveReturnCode(0);
        }
        public int GotoBottom(int hObj)
        {
            if (debugMode)
            {
                var args = new object[] { hObj };

                return SaveReturnCode(debug.Invoke("SQLGotoBottom", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGotoBottom(hObj));
            }
        }
        public int GotoRecord(int hTable, int lRec)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, lRec };

                return SaveReturnCode(debug.Invoke("SQLGoToRecord", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGoToRecord(hTable, lRec));
            }
        }
        public int GotoTop(int hObj)
        {
            if (debugMode)
            {
                var args = new object[] { hObj };

                return SaveReturnCode(debug.Invoke("SQLGotoTop", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLGotoTop(hObj));
            }
        }
        /// <summary>
        /// Both branches use the name IsEmpty, without the SQL prefix, as Invoke key and backend
        /// method.
        /// </summary>
        public int IsEmpty(int hTalbe, string sFieldName, ref int bEmpty)
        {
            if (debugMode)
            {
                var args = new object[] { hTalbe, sFieldName, bEmpty };

                var ret = SaveReturnCode(debug.Invoke("IsEmpty", args));

                bEmpty = (int)args[2];

                return ret;
            }
            else
            {
                return SaveReturnCode(sqlClass.IsEmpty(hTalbe, sFieldName, ref bEmpty));
            }
        }
        public int IsFound(int hObj, ref int bFound)
        {
            if (debugMode)
            {
                var args = new object[] { hObj, bFound };

                var returned = SaveReturnCode(debug.Invoke("SQLIsFound", args));

                bFound = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLIsFound(hObj, ref bFound));
            }
        }
        public int IsIndexCompound(int hIndex, ref int bCompound)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, bCompound };

                var returned = SaveReturnCode(debug.Invoke("SQLIsIndexCompound", args));

                bCompound = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLIsIndexCompound(hIndex, ref bCompound));
            }
        }
        public int IsIndexDescending(int hIndex, ref int bDescending)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, bDescending };

                var returned = SaveReturnCode(debug.Invoke("SQLIsIndexDescending", args));

                bDescending = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLIsIndexDescending(hIndex, ref bDescending));
            }
        }
        /// <summary>
        /// Calls the backend directly in every mode and returns its code without SaveReturnCode;
        /// IsIndexCustom below does the same.
        /// </summary>
        public int IsIndexUnique(int hIndex, ref int bUnique)
        {
            return sqlClass.SQLIsIndexUnique(hIndex, ref bUnique);
        }
        public int IsIndexCustom(int hIndex, ref int bCustom)
        {
            return sqlClass.SQLIsIndexCustom(hIndex, ref bCustom);
        }
        public int IsRecordDeleted(int hTalbe, ref int bDeleted)
        {
            if (debugMode)
            {
                var args = new object[] { hTalbe, bDeleted };

                var returned = SaveReturnCode(debug.Invoke("IsRecordDeleted", args));

                bDeleted = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.IsRecordDeleted(hTalbe, ref bDeleted));
            }
        }
        public int IsRecordVisible(int hTable, ref int bVisible)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, bVisible };

                var returned = SaveReturnCode(debug.Invoke("IsRecordVisible", args));

                bVisible = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.IsRecordVisible(hTable, ref bVisible));
            }
        }
        public int IsTableEncrypted(int hTable, ref int bEncrypted)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, bEncrypted };

                var returned = SaveReturnCode(debug.Invoke("SQLIsTableEncrypted", args));

                bEncrypted = (int)args[1];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLIsTableEncrypted(hTable, ref bEncrypted));
            }
        }
        /// <summary>
        /// Answers "not locked" (0) for any handle, valid or not, without querying the backend or
        /// changing lastReturnCode.
        /// </summary>
        public int IsTableLocked(int hTable, ref int bLocked)
        {
            bLocked = 0;
            return 0;
        }
        public int Locate(int hTable, string sExpr, int bForward, ref int bFound)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sExpr, bForward, bFound };

                var returned = SaveReturnCode(debug.Invoke("SQLLocate", args));

                // bFound is read back from index 3, after the handle, expression and direction.
                bFound = (int)args[3];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLLocate(hTable, sExpr, bForward, ref bFound));
            }
        }
        /// <summary>
        /// The record number comes before the table handle in both the debug array and the backend
        /// call, the reverse of this method's parameters. UnlockRecord keeps the table-then-record
        /// order.
        /// </summary>
        public int LockRecord(int hTable, int lRec)
        {
            if (debugMode)
            {
                var args = new object[] { lRec, hTable };

                return SaveReturnCode(debug.Invoke("LockRecord", args));
            }
            else
            {
                // The lock code goes back to the caller without SaveReturnCode, as in LockTable's
                // direct path.
                return sqlClass.LockRecord(lRec, hTable);
            }
        }
        public int LockTable(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("LockTable", args));
            }
            else
            {
                return sqlClass.LockTable(hTable);
            }
        }
        public int OpenIndex(int hTable, string sName, ref int[] ahIndex, ref int iArrayLen)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sName, ahIndex, iArrayLen };

                var returned = SaveReturnCode(debug.Invoke("SQLOpenIndex", args));

                // Both the array of index handles and its length are read back from the debug
                // array.
                ahIndex = (int[])args[2];
                iArrayLen = (int)args[3];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLOpenIndex(hTable, sName, ref ahIndex, ref iArrayLen));
            }
        }
        /// <summary>
        /// Yields the argument values of a single method call expression; for example () =&gt; F(1,
        /// "a") yields 1, then "a". It works only when the body is a method call whose arguments
        /// are all literal constants. A captured local compiles to a member access, so the cast
        /// throws InvalidCastException. Because this is an iterator, nothing is checked until the
        /// sequence is enumerated.
        /// </summary>
        private static IEnumerable<object> GetParametersFromConstants(Expression<Action> expr)
        {
            MethodCallExpression mce = (MethodCallExpression)expr.Body;

            foreach (Expression ex in mce.Arguments)
            {
                object value = ((ConstantExpression)ex).Value;
                yield return value;
            }
        }

        /// <summary>
        /// Casts each option enum to int and delegates. TableCopy calls the backend's enum-typed
        /// overload directly instead of this one.
        /// </summary>
        public int OpenTable(int hConnect, string sNAme, string sAlias, AdsTableTypeOptions iTableType, AdsCharacterTypes iChartType, AdsTableLockTypeOptions iLockType, AdsTableCheckRightsOptions iCheckRights, AdsOpenTableOptions lOptions, ref int hTable)
        {
            return OpenTable(hConnect, sNAme, sAlias, (int)iTableType, (int)iChartType, (int)iLockType, (int)iCheckRights, (int)lOptions, ref hTable);
        }
        public int OpenTable(int hConnect, string sNAme, string sAlias, int iTableType, int iChartType, int iLockType, int iCheckRights, int lOptions, ref int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hConnect, sNAme, sAlias, iTableType, iChartType, iLockType, iCheckRights, lOptions, hTable };

                var returned = SaveReturnCode(debug.Invoke("SQLOpenTable", args));
                // hTable was boxed as the ninth element, so it is read back from index 8.
                hTable = (int)args[8];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLOpenTable(hConnect, sNAme, sAlias, iTableType, iChartType, iLockType, iCheckRights, lOptions, ref hTable));
            }
        }
        /// <summary>
        /// Disables the table's nonclustered indexes, runs the pack, then rebuilds all indexes. SQL
        /// Server does not maintain a disabled nonclustered index while rows change. The rebuild
        /// runs whenever at least one index was disabled, whatever code the pack returned.
        /// </summary>
        public int PackTable(int hTable)
        {
            int returnCode;
            // Resolves the handle to the backend's table object, whose SQL name the index
            // statements need.
            var pTb = sqlClass._handles.GetTable(hTable);
            var cn = sqlClass.systemSqlConnection;

            if (pTb == null)
            {
                // For an unknown handle, 5018 is returned before any SQL runs.
                return SaveReturnCode(5018);
            }

            // Lists only the NONCLUSTERED indexes of user tables with that name. The clustered
            // index stays enabled; disabling it would leave the table's data unreadable until it
            // was rebuilt.
            var req = (@"SELECT  sys.indexes.name indexName
                            FROM    sys.indexes
                                    JOIN sys.objects ON sys.indexes.object_id = sys.objects.object_id
                            WHERE   sys.indexes.type_desc = 'NONCLUSTERED'
                                    AND sys.objects.type_desc = 'USER_TABLE'
		                            AND sys.objects.name = @tableName");

            var command = new System.Data.SqlClient.SqlCommand(req, cn);
            // A null SQL name is sent as DBNull, which matches no row, so nothing is disabled or
            // rebuilt.
            command.Parameters.AddWithValue("@tableName", (object)pTb.sqlName ?? DBNull.Value);

            var dr = command.ExecuteReader();
            var str = new StringBuilder();
            // Doubling ] keeps a name intact inside [...] delimiters: a]b becomes [a]]b].
            var quotedTableName = pTb.sqlName?.Replace("]", "]]");

            // Appends one DISABLE statement per index; indexes IX1 and IX2 give two lines, which
            // then run as a single batch.
            while (dr.Read() == true)
                str = str.AppendLine(@"ALTER INDEX [" + dr["indexName"].ToString().Replace("]", "]]") + @"] ON [" + quotedTableName + "] DISABLE;");

            // The reader must be closed before the same connection runs another command; without
            // MARS, SqlClient allows only one open reader per connection.
            dr.Close();

            if (str.Length > 0)
                SQLTools.SqlExecuteNonQuery(str.ToString(), cn);

            if (debugMode)
            {
                var args = new object[] { hTable };

                returnCode = SaveReturnCode(debug.Invoke("SQLPackTable", args));
            }
            else
            {
                returnCode = SaveReturnCode(sqlClass.SQLPackTable(hTable));
            }

            // ALTER INDEX ALL ... REBUILD re-enables the disabled indexes and rebuilds the others
            // as well. It is skipped when no index was disabled.
            if (str.Length > 0)
                SQLTools.SqlExecuteNonQuery(@"ALTER INDEX ALL ON [" + quotedTableName + "] REBUILD;", cn);

            return returnCode;
        }
        public int PrepareSQL(int lStatement, string sSQL)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement, sSQL };

                return SaveReturnCode(debug.Invoke("PrepareSQL", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.PrepareSQL(lStatement, sSQL));
            }
        }
        public int RegisterCallbackFunction(int lCallBack, int lIdCallBack)
        {
            if (debugMode)
            {
                var args = new object[] { lCallBack, lIdCallBack };

                return SaveReturnCode(debug.Invoke("SQLRegisterCallbackFunction", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLRegisterCallbackFunction(lCallBack, lIdCallBack));
            }
        }
        /// <summary>
        /// Returns the constant 99 without calling the backend or recording the code.
        /// </summary>
        public int RegisterSQLAbortFunc(int lpfnCallback)
        {
            return 99;
        }
        public int Reindex(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("Reindex", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.Reindex(hTable));
            }
        }
        public int SaveRecord(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLSaveRecord", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSaveRecord(hTable));
            }
        }
        public int Seek(int hIndex, string sKey, int iKeyLen, AdsSeekDataTypeOptions iDataType, AdsSeekTypeOptions iSeekType, ref int bFound)
        {
            return Seek(hIndex, sKey, iKeyLen, (int)iDataType, (int)iSeekType, ref bFound);
        }
        public int Seek(int hIndex, string sKey, int iKeyLen, int iDataType, int iSeekType, ref int bFound)
        {
            if (debugMode)
            {
                // Only the debug path turns a null key into an empty string before boxing; the
                // direct path passes null to the backend unchanged.
                if (sKey == null)
                {
                    sKey = "";
                }

                var args = new object[] { hIndex, sKey, iKeyLen, iDataType, iSeekType, bFound };
                var returned = SaveReturnCode(debug.Invoke("SQLSeek", args));

                // bFound is read back from index 5, the last slot of the debug array.
                bFound = (int)args[5];

                return returned;
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSeek(hIndex, sKey, iKeyLen, iDataType, iSeekType, ref bFound));
            }
        }
        /// <summary>
        /// Casts the AOF option enum to int and delegates to the int overload.
        /// </summary>
        public int SetAOF(int hTable, string sFilter, AdsAOFOptions iResolve)
        {
            return SetAOF(hTable, sFilter, (int)iResolve);
        }
        public int SetAOF(int hTable, string sFilter, int iResolve)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFilter, iResolve };

                return SaveReturnCode(debug.Invoke("SQLSetAOF", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetAOF(hTable, sFilter, iResolve));
            }
        }
        public int SetBinary(int hTable, string sFldName, int iBinaryType, int lTotalLength, int lOffset, string sBuf, int lLen)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFldName, iBinaryType, lTotalLength, lOffset, sBuf, lLen };

                return SaveReturnCode(debug.Invoke("SQLSetBinary", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetBinary(hTable, sFldName, iBinaryType, lTotalLength, lOffset, sBuf, lLen));
            }

        }
        public int SetDate(int hObj, string sFieldName, string sValue, int iLen)
        {
            if (debugMode)
            {
                // Debug path only: a null value is sent as "" with length 0. The direct path
                // passes both arguments as given.
                if (sValue == null)
                {
                    sValue = "";
                    iLen = 0;
                }

                var args = new object[] { hObj, sFieldName, sValue, iLen };

                return SaveReturnCode(debug.Invoke("SQLSetDate", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetDate(hObj, sFieldName, sValue, iLen));
            }
        }
        public int SetDateFormat(string sFormat)
        {
            if (debugMode)
            {
                var args = new object[] { sFormat };

                return SaveReturnCode(debug.Invoke("SQLSetDateFormat", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetDateFormat(sFormat));
            }
        }
        public int SetDouble(int hObj, string FieldName, double dValue)
        {
            if (debugMode)
            {
                var args = new object[] { hObj, FieldName, dValue };

                return SaveReturnCode(debug.Invoke("SQLSetDouble", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetDouble(hObj, FieldName, dValue));
            }
        }
        public int SetEpoch(int iCentury)
        {
            if (debugMode)
            {
                var args = new object[] { iCentury };

                return SaveReturnCode(debug.Invoke("SQLSetEpoch", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetEpoch(iCentury));
            }
        }
        public int SetFilter(int hTable, string sFilter)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, sFilter };

                return SaveReturnCode(debug.Invoke("SQLSetFilter", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetFilter(hTable, sFilter));
            }
        }
        public int SetHandleLong(int hObj, int lVal)
        {
            if (debugMode)
            {
                var args = new object[] { hObj, lVal };

                return SaveReturnCode(debug.Invoke("SQLSetHandleLong", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetHandleLong(hObj, lVal));
            }
        }
        public int Setint(int hObj, string sFieldName, int lValue)
        {
            if (debugMode)
            {
                var args = new object[] { hObj, sFieldName, lValue };

                return SaveReturnCode(debug.Invoke("SQLSetint", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetint(hObj, sFieldName, lValue));
            }
        }
        public int SetJulian(int hObj, string sFieldName, int lDate)
        {
            if (debugMode)
            {
                var args = new object[] { hObj, sFieldName, lDate };

                return SaveReturnCode(debug.Invoke("SQLSetJulian", args));
            }
            else
            {
                // The direct path returns the Julian-date write code without SaveReturnCode.
                return sqlClass.SQLSetJulian(hObj, sFieldName, lDate);
            }
        }
        public int SetLogical(int hObj, string sFieldName, int bValue)
        {
            if (debugMode)
            {
                var args = new object[] { hObj, sFieldName, bValue };

                return SaveReturnCode(debug.Invoke("SQLSetLogical", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetLogical(hObj, sFieldName, bValue));
            }
        }
        public int SetLong(int hOBj, string FieldName, int value)
        {
            if (debugMode)
            {
                var args = new object[] { hOBj, FieldName, value };

                return SaveReturnCode(debug.Invoke("SQLSetLong", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetLong(hOBj, FieldName, value));
            }
        }
        public int SetOptimizedPut(bool value)
        {
            if (debugMode)
            {
                var args = new object[] { value };

                return SaveReturnCode(debug.Invoke("SQLSetOptimizedPut", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetOptimizedPut(value));
            }
        }
        public int SetOptimizedAdd(bool value)
        {
            if (debugMode)
            {
                var args = new object[] { value };

                return SaveReturnCode(debug.Invoke("SQLSetOptimizedAdd", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetOptimizedAdd(value));
            }
        }
        public int SetRecord(int hObj, string sRec, int lLen)
        {
            if (debugMode)
            {
                var args = new object[] { hObj, sRec, lLen };

                return SaveReturnCode(debug.Invoke("SQLSetRecord", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetRecord(hObj, sRec, lLen));
            }
        }
        public int SetScope(int hIndex, int iScopeOption, string sScope, int iScopeLen, int iDataType)
        {
            if (debugMode)
            {
                var args = new object[] { hIndex, iScopeOption, sScope, iScopeLen, iDataType };

                return SaveReturnCode(debug.Invoke("SQLSetScope", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetScope(hIndex, iScopeOption, sScope, iScopeLen, iDataType));
            }
        }
        public int SetServerType(int sServerOptions)
        {
            if (debugMode)
            {
                var args = new object[] { sServerOptions };

                return SaveReturnCode(debug.Invoke("SQLSetServerType", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetServerType(sServerOptions));
            }
        }
        public int SetShort(int hObj, string sFieldName, int iValue)
        {
            if (debugMode)
            {
                var args = new object[] { hObj, sFieldName, iValue };

                return SaveReturnCode(debug.Invoke("SQLSetShort", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSetShort(hObj, sFieldName, iValue));
            }
        }
        public int SetString(int hObj, string sFieldName, string sBuf, int lLen)
        {
            if (debugMode)
            {
                // Debug path only: a null or empty buffer is sent as "" with length 1. The direct
                // path passes sBuf and lLen unchanged.
                if (string.IsNullOrEmpty(sBuf))
                {
                    sBuf = "";
                    lLen = 1;
                }

                var args = new object[] { hObj, sFieldName, sBuf, lLen };

                return SaveReturnCode(debug.Invoke("SQLSetString", args));
            }

            // There is no else branch: this line is reached only when debug mode is off, because
            // the debug branch always returns.
            return SaveReturnCode(sqlClass.SQLSetString(hObj, sFieldName, sBuf, lLen));
        }
        public int ShowDeleted(int bShowDeleted)
        {
            if (debugMode)
            {
                var args = new object[] { bShowDeleted };

                return SaveReturnCode(debug.Invoke("SQLShowDeleted", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLShowDeleted(bShowDeleted));
            }
        }
        public int Skip(int hObj, int lRecs)
        {
            if (debugMode)
            {
                var args = new object[] { hObj, lRecs };

                return SaveReturnCode(debug.Invoke("SQLSkip", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLSkip(hObj, lRecs));
            }
        }
        public int StmtEnableEncryption(int lStatement, string sPassword)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement, sPassword };

                return SaveReturnCode(debug.Invoke("SQLStmtEnableEncryption", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLStmtEnableEncryption(lStatement, sPassword));
            }
        }
        public int StmtSetTableCharType(int lStatement, int iChartType)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement, iChartType };

                return SaveReturnCode(debug.Invoke("SQLStmtSetTableCharType", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLStmtSetTableCharType(lStatement, iChartType));
            }
        }
        public int StmtSetTableLockType(int lStatement, int iLockType)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement, iLockType };

                return SaveReturnCode(debug.Invoke("SQLStmtSetTableLockType", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLStmtSetTableLockType(lStatement, iLockType));
            }
        }
        public int StmtSetTablePassword(int lStatement, string sTableName, string sPassword)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement, sTableName, sPassword };

                return SaveReturnCode(debug.Invoke("SQLStmtSetTablePassword", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLStmtSetTablePassword(lStatement, sTableName, sPassword));
            }
        }
        public int StmtSetTableReadOnly(int lStatement, int iReadOnly)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement, iReadOnly };

                return SaveReturnCode(debug.Invoke("SQLStmtSetTableReadOnly", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLStmtSetTableReadOnly(lStatement, iReadOnly));
            }
        }
        public int StmtSetTableRights(int lStatement, int iCheckRights)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement, iCheckRights };

                return SaveReturnCode(debug.Invoke("SQLStmtSetTableRights", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLStmtSetTableRights(lStatement, iCheckRights));
            }
        }
        public int StmtSetTableType(int lStatement, int iTableType)
        {
            if (debugMode)
            {
                var args = new object[] { lStatement, iTableType };

                return SaveReturnCode(debug.Invoke("SQLStmtSetTableType", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLStmtSetTableType(lStatement, iTableType));
            }
        }

        /// <summary>
        /// The table handle comes first here, unlike LockRecord. The direct path returns the code
        /// without SaveReturnCode.
        /// </summary>
        public int UnlockRecord(int hTable, int lRec)
        {
            if (debugMode)
            {
                var args = new object[] { hTable, lRec };

                return SaveReturnCode(debug.Invoke("UnLockRecord", args));
            }
            else
            {
                return sqlClass.UnLockRecord(hTable, lRec);
            }

        }
        public int UnlockTable(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("UnLockTable", args));
            }
            else
            {
                // As in LockTable, the direct path returns the backend code as is.
                return sqlClass.UnLockTable(hTable);
            }

        }
        public int ZapTable(int hTable)
        {
            if (debugMode)
            {
                var args = new object[] { hTable };

                return SaveReturnCode(debug.Invoke("SQLZapTable", args));
            }
            else
            {
                return SaveReturnCode(sqlClass.SQLZapTable(hTable));
            }
        }

        /// <summary>
        /// Takes a table name or path rather than a handle and returns bool, so it bypasses both
        /// debug routing and lastReturnCode. TableDelete forwards to the same backend method.
        /// </summary>
        public bool DropTable(string table)
        {
            return sqlClass.DropTable(table);
        }
        #endregion

        #region DB 

        /// <summary>
        /// Backup de la base de données dans un dossier défini en paramètres
        /// </summary>
        /// <param name="path">Path de sauvegarde de la base de données (Ex : C:\Backup\Data)</param>
        /// <returns>True si tout s'est bien passé, False sinon</returns>
        public bool BackupDB(string path)
        {
            // Forwards straight to the backend in every mode; neither backup nor restore touches
            // lastReturnCode.
            return sqlClass.BackupSQLDatabase(path);
        }

        /// <summary>
        /// Restore la base de données Sql Sever
        /// Kill toutes les connexions de la base de données
        /// 
        /// Vérifie l'egalité des versions de la base de données
        /// Si différents on génère un fichier error.log
        /// </summary>
        /// <param name="path">Path de la base de données à restaurer</param>
        /// <returns></returns>
        public bool RestoreDB(string path)
        {
            return sqlClass.RestoreSQLDatabase(path);
        }

        /// <summary>
        /// Lit les informations de la base via les variables enregistrées par le logiciel
        /// </summary>
        /// <param name="hConnect">Base de donnée concernée par la demande</param>
        /// <param name="pStructConfig">Retourne toutes les informations PARAM_CONFIG pour un connexion donnée</param>
        /// <param name="iSizeStructConfig">Retourne la taille des informations PARAM_CONFIG disponibles (taille maximale de la strcuture)</param>
        /// <param name="pStructMemory">Retourne toutes les informations MGMT_CONFIG_MEMORY pour un connexion donnée</param>
        /// <param name="iSizeStructMemory">Retourne la taille des informations MGMT_CONFIG_MEMORY disponibles (taille maximale de la strcuture)</param>
        /// <returns></returns>
        public int MgGetConfigInfo(int hConnect,
                                   ref PARAM_CONFIG pStructConfig,
                                   ref int iSizeStructConfig,
                                   ref MGMT_CONFIG_MEMORY pStructMemory,
                                   ref int iSizeStructMemory)
        {
            if (debugMode)
            {
                var args = new object[] { hConnect, pStructConfig, iSizeStructConfig, pStructMemory, iSizeStructMemory };

                var ret = SaveReturnCode(debug.Invoke("SQLMgGetConfigInfo", args));

                // Both objects and their sizes are read back from indexes 1 to 4, matching the
                // order in which they were boxed.
                pStructConfig = (PARAM_CONFIG)args[1];
                iSizeStructConfig = (int)args[2];
                pStructMemory = (MGMT_CONFIG_MEMORY)args[3];
                iSizeStructMemory = (int)args[4];

                return ret;
            }
            else
            {
                // The direct path returns the backend code without SaveReturnCode.
                return sqlClass.SQLMgGetConfigInfo(hConnect, ref pStructConfig, ref iSizeStructConfig, ref pStructMemory, ref iSizeStructMemory);
            }
        }

        /// <summary>
        /// Lit les informations d'installation de la base de données
        /// </summary>
        /// <param name="hMgmtConnect">Base de donnée concernée par la demande</param>
        /// <param name="pInstallInfo">Information de la base de données (retour de la function avec les données MGMT_INSTALL_INFO)</param>
        /// <param name="iStructSize">Taille de la structure MGMT_INSTALL_INFO (retourne la taille de la structure)</param>
        /// <returns></returns>
        public int MgGetInstallInfo(int hMgmtConnect, ref MGMT_INSTALL_INFO pInstallInfo, ref int iStructSize)
        {
            if (debugMode)
            {
                var args = new object[] { hMgmtConnect, pInstallInfo, iStructSize };

                var ret = SaveReturnCode(debug.Invoke("SQLMgGetConfigInfo", args));

                // The install info and its size are read back from indexes 1 and 2.
                pInstallInfo = (MGMT_INSTALL_INFO)args[1];
                iStructSize = (int)args[2];

                return ret;
            }
            else
            {
                return sqlClass.SQLMgGetInstallInfo(hMgmtConnect, ref pInstallInfo, ref iStructSize);
            }
        }

        #endregion

        #region Table

        /// <summary>
        /// Verifie la présence de la table
        /// </summary>
        /// <param name="file">Path de la table à vérifier</param>
        /// <returns></returns>
        public bool TableExists(string file)
        {
            // Takes a path. TableCopy calls it on fileDest to decide whether overWrite applies.
            return sqlClass.SQLTableExists(file);
        }

        /// <summary>
        /// Effectue la copie d'une table
        /// </summary>
        /// <param name="fileOrigin">Table à copier (path)</param>
        /// <param name="fileDest">Destination de la table (path)</param>
        /// <param name="overWrite">Accepte l'overwrite ou non si la destination existe deja</param>
        /// <returns></returns>
        public bool TableCopy(string fileOrigin, string fileDest, bool overWrite)
        {
            // The three-argument form always asks for a backup of an existing destination before
            // overwriting it.
            return TableCopy(fileOrigin, fileDest, overWrite, true);
        }
        /// <summary>
        /// Effectue la copie d'une table
        /// </summary>
        /// <param name="fileOrigin">Table à copier (path)</param>
        /// <param name="fileDest">Destination de la table (path)</param>
        /// <param name="overWrite">Accepte l'overwrite ou non si la destination existe deja</param>
        /// <param name="overWriteBackup">Utilisable si la destination existe deja et que overwrite = true</param>
        /// <returns></returns>
        public bool TableCopy(string fileOrigin, string fileDest, bool overWrite, bool overWriteBackup)
        {
            // Stays false unless a SQL copy below sets it. Those branches return it themselves, so
            // it is still false at the final return.
            var copySuccessful = false;
            // Stays empty unless the destination was backed up. A non-empty value later leads to
            // either dropping the backup or restoring from it.
            var backupTableName = string.Empty;

            // .org sources are first copied server-side from ObdalinClassicDB. Only when that
            // script does not report "0" does the method fall back to reading the .org file.
            if (Path.GetExtension(fileOrigin).Equals(".org", StringComparison.InvariantCultureIgnoreCase))
            {
                // The source table name is the file name, extension included, in upper case; for
                // example ...\tva.org gives TVA.ORG.
                var orgName = Path.GetFileName(fileOrigin).ToUpper();
                var orgDest = SQLTools.GetCleanTableName(fileDest, this);

                // A temporary destination is renamed to its SQL temp-object name before any SQL is
                // built.
                if (SQLTools.IsTempTable(fileDest, sqlClass.sqlData))
                    orgDest = SQLTools.GetSqlObjTempName(orgDest, sqlClass.sqlData);

                // Three escaped forms are built. Id doubles ] for use inside [...], Lit doubles '
                // for use inside '...', and IdLit does both, for bracketed names inside string
                // literals. For example, O'K]A gives Id O'K]]A, Lit O''K]A and IdLit O''K]]A.
                var orgNameId = orgName.Replace("]", "]]");
                var orgNameLit = orgName.Replace("'", "''");
                var orgNameIdLit = orgNameId.Replace("'", "''");
                var orgDestId = orgDest.Replace("]", "]]");
                var orgDestLit = orgDest.Replace("'", "''");
                var orgDestIdLit = orgDestId.Replace("'", "''");

                // When the source exists in ObdalinClassicDB, one transaction drops same-named
                // tables and sequences, copies the table through the CopyTable procedure, renames
                // the copy to the destination and re-creates the WB_RECNO sequence and default.
                // The script then selects 0 on success, 1 plus the error message after a rollback,
                // and 2 when the source is absent.
                var req = $@"IF OBJECT_ID('[ObdalinClassicDB].[dbo].[{orgNameIdLit}]') IS NOT NULL
                                BEGIN 
	                                BEGIN TRANSACTION
	                                BEGIN TRY
		                                DROP TABLE IF EXISTS [{orgNameId}]
                                        DROP SEQUENCE IF EXISTS [{orgNameId}_sequence]
		                                DROP TABLE IF EXISTS [{orgDestId}]
                                        DROP SEQUENCE IF EXISTS [{orgDestId}_sequence]

		                                Exec [ObdalinClassicDB].[dbo].[CopyTable] @dbsource = 'ObdalinClassicDB', @dbdest = '{sqlDatabase}', @table = '{orgNameLit}', @bookyear = '0' 
		                                Exec sp_rename '[dbo].[{orgNameIdLit}]', '{orgDestLit}'

		                                DECLARE @newseed NUMERIC(8);
		                                SELECT @newseed =  ISNULL(MAX(WB_RECNO),0)+1 FROM [{sqlDatabase}].[dbo].[{orgDestId}];
                                        DECLARE @req NVARCHAR(1000);

		                                SET @req = 'CREATE SEQUENCE [{orgDestIdLit}_sequence] AS NUMERIC(8,0) START WITH '+cast(@newseed as NVARCHAR)+' INCREMENT BY 1 NO CACHE;'
                                        EXEC sp_executesql @req

		                                ALTER TABLE [{orgDestId}] DROP CONSTRAINT IF EXISTS [{orgNameId}_WB_RECNO_SEQUENCE]
		                                DROP SEQUENCE IF EXISTS [{orgNameId}_sequence]

		                                ALTER TABLE [{orgDestId}] ADD  CONSTRAINT [{orgDestId}_WB_RECNO_SEQUENCE]  DEFAULT (NEXT VALUE FOR [{orgDestId}_sequence]) FOR [WB_RECNO]

		                                COMMIT
                                        SELECT 0
	                                END TRY
	                                BEGIN CATCH
		                                ROLLBACK
		                                SELECT 1, ERROR_MESSAGE()
	                                END CATCH
                                END
                                ELSE
                                BEGIN
                                    SELECT 2
                                END";

                // Runs on the system connection. The new sequence starts one past the highest
                // WB_RECNO: a maximum of 41 starts it at 42, and an empty table starts it at 1
                // through ISNULL.
                var cmd = new System.Data.SqlClient.SqlCommand(req, sqlClass.systemSqlConnection);
                var rd = cmd.ExecuteReader();

                var ret = string.Empty;

                // Each result set that has a row overwrites ret, so the first column of the last
                // non-empty result set decides the outcome, normally the final SELECT 0, 1 or 2.
                do
                {
                    if (rd.Read() == true)
                        ret = rd.GetValue(0).ToString();
                }
                while (rd.NextResult());

                rd.Close();

                // Only "0" counts as success; 1, 2 or no row at all lead to the file fallback.
                if (ret == "0")
                {
                    return true;
                }
                else
                {
                    // Si le fichier d'origine n'existe pas, retourné faux
                    if (!File.Exists(fileOrigin)) return false;

                    // An existing destination is dropped only when overWrite is true. This path
                    // takes no backup, whatever overWriteBackup says.
                    if (TableExists(fileDest))
                    {
                        if (overWrite)
                        {
                            // Drops by the cleaned SQL name orgDest, whereas the existence check
                            // used the path fileDest.
                            sqlClass.DropTable(orgDest);
                        }
                        else
                            return false;
                    }

                    return GenericTools.CopyDbfInSQL(this, fileOrigin, orgDest);            // On ne peut pas simplement faire une copy à froid car les .org sont des SQL directement 
                }
            }
            else if (Path.GetExtension(fileOrigin).Equals(".dbf", StringComparison.InvariantCultureIgnoreCase))
            {
                // A .dbf source is handled in SQL only when the backend finds its table; otherwise
                // control falls through to File.Copy at the end.
                if (sqlClass.SQLTableExists(fileOrigin))
                {
                    // Both source and destination paths are reduced to SQL table names, and temp
                    // tables are mapped to their temp-object names.
                    var orgName = SQLTools.GetCleanTableName(fileOrigin, this);

                    if (SQLTools.IsTempTable(fileOrigin, sqlClass.sqlData))
                        orgName = SQLTools.GetSqlObjTempName(orgName, sqlClass.sqlData);

                    var orgDest = SQLTools.GetCleanTableName(fileDest, this);

                    if (SQLTools.IsTempTable(fileDest, sqlClass.sqlData))
                        orgDest = SQLTools.GetSqlObjTempName(orgDest, sqlClass.sqlData);

                    if (TableExists(fileDest))
                    {
                        if (overWrite)
                        {
                            if (overWriteBackup)
                            {
                                // Make a backup of the file
                                backupTableName = Path.GetTempFileName();
                                // Path.GetTempFileName creates an empty file on disk and returns a
                                // unique path, which becomes the backup's name. Any leftover SQL
                                // table with the matching temp-object name is dropped first.
                                SQLTools.SqlExecuteNonQuery("DROP TABLE IF EXISTS [" + SQLTools.GetSqlObjTempName(backupTableName, this) + "]", sqlClass.systemSqlConnection);
                                // Recursively copies the current destination into the backup, with
                                // overWrite true and overWriteBackup false, so the nested call
                                // never backs up the backup. If the backup fails, the method
                                // returns before the destination is touched.
                                if (!TableCopy(fileDest, backupTableName, true, false))
                                {
                                    return false;
                                }
                            }

                            // The destination is dropped by path before the copy, because the copy
                            // needs the name to be free.
                            if (!DropTable(fileDest))
                            {
                                return false;
                            }
                        }
                        else
                            return false;
                    }

                    var hTable = 0;
                    var needToClose = false;

                    // A nonzero result means the source is not open yet. The method then opens it
                    // with CDX, ANSI, compatible locking and rights checking, and closes it
                    // afterwards; an already open handle is reused and left open.
                    if (sqlClass.SQLGetTableHandle(orgName, ref hTable) != 0)
                    {
                        needToClose = true;
                        if (sqlClass.SQLOpenTable(sqlClass.GetHandleForActualConnection(), fileOrigin, "", AdsTableTypeOptions.ADS_CDX, AdsCharacterTypes.ADS_ANSI,
                                                AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING, AdsTableCheckRightsOptions.ADS_CHECKRIGHTS, AdsOpenTableOptions.ADS_DEFAULT, ref hTable) != 0)
                        {
                            return false;
                        }
                    }

                    // Copies the open source into orgDest; only a backend code of 0 counts as
                    // success.
                    copySuccessful = sqlClass.SQLCopyTable(hTable, 0, @orgDest, true) == 0;

                    if (needToClose)
                    {
                        CloseTable(hTable);
                    }

                    // Backup handling: on success the backup is dropped. On failure the partial
                    // destination is dropped and the backup is copied back to fileDest without
                    // overwrite, while the method still returns false.
                    if (!string.IsNullOrEmpty(backupTableName))
                    {
                        if (copySuccessful)
                        {
                            DropTable(backupTableName);
                        }
                        else if (overWriteBackup)
                        {
                            DropTable(orgDest);
                            TableCopy(backupTableName, fileDest, false);
                        }
                    }

                    return copySuccessful;
                }
            }
            else if (Path.GetExtension(fileOrigin).Equals(".tmp", StringComparison.InvariantCultureIgnoreCase))
            {
                // Unlike the .dbf branch, a .tmp source is checked for existence under its cleaned
                // SQL name rather than its path.
                var orgName = SQLTools.GetCleanTableName(fileOrigin, this);

                if (SQLTools.IsTempTable(fileOrigin, sqlClass.sqlData))
                    orgName = SQLTools.GetSqlObjTempName(orgName, sqlClass.sqlData);

                if (sqlClass.SQLTableExists(orgName))
                {
                    var orgDest = SQLTools.GetCleanTableName(fileDest, this);

                    if (SQLTools.IsTempTable(fileDest, sqlClass.sqlData))
                        orgDest = SQLTools.GetSqlObjTempName(orgDest, sqlClass.sqlData);

                    if (TableExists(fileDest))
                    {
                        if (overWrite)
                        {
                            if (overWriteBackup)
                            {
                                // Same backup-before-overwrite sequence as the .dbf branch,
                                // including the nested copy without a second backup.
                                backupTableName = Path.GetTempFileName();
                                SQLTools.SqlExecuteNonQuery("DROP TABLE IF EXISTS [" + SQLTools.GetSqlObjTempName(backupTableName, this) + "]", sqlClass.systemSqlConnection);
                                if (!TableCopy(fileDest, backupTableName, true, false))
                                {
                                    return false;
                                }
                            }

                            if (!DropTable(fileDest))
                            {
                                return false;
                            }
                        }
                        else
                            return false;
                    }

                    var hTable = 0;
                    var needToClose = false;
                    // Same open-if-needed logic as the .dbf branch: the source is opened here only
                    // when it has no handle yet.
                    if (sqlClass.SQLGetTableHandle(orgName, ref hTable) != 0)
                    {
                        needToClose = true;
                        if (sqlClass.SQLOpenTable(sqlClass.GetHandleForActualConnection(), fileOrigin, "",
                            AdsTableTypeOptions.ADS_CDX, AdsCharacterTypes.ADS_ANSI, AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING,
                            AdsTableCheckRightsOptions.ADS_CHECKRIGHTS, AdsOpenTableOptions.ADS_DEFAULT, ref hTable) != 0)
                        {
                            return false;
                        }
                    }

                    copySuccessful = sqlClass.SQLCopyTable(hTable, 0, @orgDest, true) == 0;

                    // In this branch, backup cleanup and any restore run before the source is
                    // closed, the reverse of the .dbf branch's order.
                    if (!string.IsNullOrEmpty(backupTableName))
                    {
                        if (copySuccessful)
                        {
                            DropTable(backupTableName);
                        }
                        else if (overWriteBackup)
                        {
                            DropTable(orgDest);
                            TableCopy(backupTableName, fileDest, false);
                        }
                    }

                    if (needToClose)
                    {
                        CloseTable(hTable);
                    }

                    return copySuccessful;
                }
            }

            // On effectue la copie 
            try
            {
                // Plain file copy, used for other extensions and for .dbf or .tmp sources with no
                // SQL table. File.Copy throws when the destination exists and overWrite is false,
                // and any exception leads to the false return below.
                File.Copy(fileOrigin, fileDest, overWrite);
                return true;
            }
            catch (Exception)
            {
                // Ne rien faire on retourne faux
            }

            return copySuccessful;
        }
        /// <summary>
        /// Must be called before CopyTableContents for a path-driven copy. It replaces any earlier
        /// parameter set as a whole, and the exclusive-open flag defaults to false.
        /// </summary>
        public void InitCopyTableContents(string _fileSource, string _fileDest, string _socNameOrigin, string _sFilter, bool openSourceInExclusif = false)
        {
            copyTableParameters = new CopyTableParameters();

            copyTableParameters.fileOrigin = _fileSource;
            copyTableParameters.fileDest = _fileDest;
            copyTableParameters.socNameSource = _socNameOrigin;
            copyTableParameters.sFilter = _sFilter;
            copyTableParameters.OpenSourceInExclusiveMode = openSourceInExclusif;
        }
        /// <summary>
        /// Returns CopyTableContents to handle-only mode. Until this is called, every
        /// CopyTableContents call reuses the same parameters.
        /// </summary>
        public void CloseCopyTableContents()
        {
            copyTableParameters = null;
        }
        /// <summary>
        /// Same backend call as DropTable, taking a path.
        /// </summary>
        public bool TableDelete(string file)
        {
            return sqlClass.DropTable(file);
        }
        /// <summary>
        /// Takes the latest last_user_update for the table from SQL Server's index usage
        /// statistics, formatted by style 120 as yyyy-mm-dd hh:mi:ss. Those statistics start empty
        /// when the server restarts. With no row, the method falls back to the file's last write
        /// time in the same shape, or an empty string when no such file exists.
        /// </summary>
        public string GetTableModifyDate(string fileName)
        {
            var req = "";

            var tb = SQLTools.GetCleanTableName(fileName, this);

            // A temp table is looked up under its temp-object name.
            if (SQLTools.IsTempTable(fileName, this))
                tb = SQLTools.GetSqlObjTempName(tb, this);

            req = "SELECT TOP 1 convert(varchar,last_user_update,120) " +
                    "FROM sys.dm_db_index_usage_stats " +
                    "WHERE database_id = DB_ID() AND OBJECT_ID = OBJECT_ID(@tableName) AND NOT last_user_update IS NULL " +
                    "ORDER BY last_user_update DESC";

            var cmd = new System.Data.SqlClient.SqlCommand(req, sqlClass.systemSqlConnection);
            // The name is passed as a parameter to OBJECT_ID; a null name becomes DBNull and
            // yields no row.
            cmd.Parameters.AddWithValue("@tableName", (object)tb ?? DBNull.Value);

            var obj = cmd.ExecuteScalar();

            // ExecuteScalar returns null when the query yields no row, and the WHERE clause
            // already excludes NULL timestamps, so only a real value reaches ToString.
            if (obj == null)
            {
                if (File.Exists(fileName))
                {
                    return File.GetLastWriteTime(fileName).ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return obj.ToString();
            }
        }
        /// <summary>
        /// Checks the file first, unlike GetTableModifyDate. Both sources give eight digits in
        /// year-month-day order, because style 112 matches the "yyyyMMdd" file format.
        /// </summary>
        public string GetTableCreateDate(string fileName)
        {
            if (File.Exists(fileName))
            {
                return File.GetCreationTime(fileName).ToString("yyyyMMdd");
            }
            else
            {
                var tb = SQLTools.GetCleanTableName(fileName, this);

                if (SQLTools.IsTempTable(fileName, this))
                    tb = SQLTools.GetSqlObjTempName(tb, this);

                // Looks the table up in sys.tables by its bare name, passed as a parameter.
                var req = @"SELECT convert(varchar,create_date,112) FROM sys.tables WHERE name = @tableName";
                var cmd = new System.Data.SqlClient.SqlCommand(req, sqlClass.systemSqlConnection);
                cmd.Parameters.AddWithValue("@tableName", (object)tb ?? DBNull.Value);

                var obj = cmd.ExecuteScalar();

                if (obj == null)
                {
                    return string.Empty;
                }
                else
                {
                    return obj.ToString();
                }
            }


        }
        /// <summary>
        /// Returns the newest modify_date among the SQL tables that the name filter ties to the
        /// directory of path, formatted dd/MM/yyyy, or an empty string when no table matches.
        /// Tables of the root directory are expected to have names without a backslash; tables of
        /// any other directory are matched by the directory name plus a backslash as prefix.
        /// </summary>
        public string GetMostRecentModifyDateFromDirectory(string path, string filterFile)
        {
            var whereDir = string.Empty;
            string likePattern = null;

            var name = string.Empty;
            // Directory.GetParent gives the containing directory, so C:\Data\ABC\inv.dbf yields
            // ABC. A null or empty path leaves the name empty and selects the root-directory
            // filter.
            if (!string.IsNullOrEmpty(path))
                name = Directory.GetParent(path).Name;

            if (string.IsNullOrEmpty(name) || name.Equals(socShortName))
            {
                // The doubled backslash in C# is a single character, so SQL receives NOT LIKE
                // '%\%'. T-SQL LIKE treats the backslash literally, so this keeps only names
                // without a backslash.
                whereDir = "WHERE [name] NOT LIKE '%\\%'";
                if (!string.IsNullOrEmpty(filterFile))
                {
                    whereDir += " AND [name] LIKE @filter";
                    // Prefix match: filterFile INV gives the pattern INV%. Any % or _ inside
                    // filterFile also acts as a wildcard.
                    likePattern = filterFile + "%";
                }
            }
            else
            {
                // Si le path ne termine pas par \, on en rajoute un
                if (!name.EndsWith("\\"))
                    name += "\\";
                whereDir += "WHERE [name] LIKE @filter";
                // For example, directory XYZ with filterFile INV gives XYZ\INV%; a null filterFile
                // concatenates as empty, giving XYZ\%.
                likePattern = name + filterFile + "%";
            }

            var req = "SELECT MAX(modify_date) FROM sys.tables " + whereDir;
            var cmd = new System.Data.SqlClient.SqlCommand(req, sqlClass.systemSqlConnection);
            if (likePattern != null)
                cmd.Parameters.AddWithValue("@filter", likePattern);

            // MAX over no rows yields NULL, which ExecuteScalar returns as DBNull. Its ToString is
            // empty, which leads to the empty-string return.
            var maxDateTime = cmd.ExecuteScalar().ToString();

            if (string.IsNullOrEmpty(maxDateTime))
                return string.Empty;

            // The value round-trips through text and is parsed with the current culture. In the
            // output format, '/' is the current culture's date separator, which is a slash under
            // the invariant culture the constructor sets on its thread.
            var maxDate = Convert.ToDateTime(maxDateTime);
            return maxDate.ToString("dd/MM/yyyy");
        }

        public SQLFields[] GetTableFieldsDefinition(int tableHandle)
        {
            var table = sqlClass._handles.GetTable(tableHandle);
            // An unknown handle yields an empty array rather than null, so callers can enumerate
            // the result without a check.
            if (table == null) return (new SQLFields[0]); // no fields defined
            return table._FieldDefinition.ToArray();
        }

        #endregion

        /// <summary>
        /// Si l'ouverture de le table n'est pas possible en mode EXCLUSIF, retourne true.
        /// Sinon false
        /// </summary>
        /// <param name="file">Path</param>
        /// <returns></returns>
        public bool IsTableExclusive(string file)
        {
            var isInUse = false;

            // SQL-backed names go to the backend: .dbf, .org, no extension, .tmp, and .old when no
            // such file exists on disk. Any other file is tested on disk by
            // SQLTools.CanOpenFileInExclusive; an absent a.old is asked of SQL, an existing one is
            // opened as a file.
            if (file.EndsWith(".dbf", StringComparison.InvariantCultureIgnoreCase)
                || file.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase)
                || string.IsNullOrEmpty(Path.GetExtension(file))
                || (!File.Exists(file) && file.EndsWith(".old", StringComparison.InvariantCultureIgnoreCase))
                || file.EndsWith(".tmp", StringComparison.InvariantCultureIgnoreCase))
            {
                isInUse = sqlClass.IsTableExclusive(file);
            }
            else
                isInUse = SQLTools.CanOpenFileInExclusive(file);

            return isInUse;
        }

        #region External

        /// <summary>
        /// Si l'ouverture de le table n'est pas possible, retourn false.
        /// </summary>
        /// <param name="file">Path</param>
        /// <returns></returns>
        public bool TableIsExternalOpen(string file)
        {
            // Uses the same name routing as IsTableExclusive. Other files fall back to
            // IsTableExclusive, where the same tests fail again, so the file is checked on disk.
            if (file.EndsWith(".dbf", StringComparison.InvariantCultureIgnoreCase) ||
               file.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase) ||
               string.IsNullOrEmpty(Path.GetExtension(file)) ||
               (!File.Exists(file) && file.EndsWith(".old", StringComparison.InvariantCultureIgnoreCase)) ||
               file.EndsWith(".tmp", StringComparison.InvariantCultureIgnoreCase))
            {
                var tbName = SQLTools.GetCleanTableName(file, this);

                // Names already starting with @tmp@ are kept as they are; other temp tables are
                // mapped to their temp-object name before the lock manager is asked.
                if (!tbName.StartsWith("@tmp@") && SQLTools.IsTempTable(file, this))
                    tbName = SQLTools.GetSqlObjTempName(tbName, this);

                return sqlClass.lockManager.TableIsUse(tbName, true);
            }
            else
                return IsTableExclusive(file);
        }

        #endregion

        /// <summary>
        /// Shrink the log file of the SQL Server
        /// 
        /// The SQL login needs to have the permission : ALTER SERVER STATE GRANT
        /// </summary>
        public void ShrinkLogFile()
        {
            // The log's logical name is taken as the connection's database name plus _log, with
            // any quote doubled; for example, database Obd gives N'Obd_log'. TRUNCATEONLY releases
            // free space at the end of the file without moving pages, so the target size 0 is not
            // applied.
            SQLTools.SqlExecuteNonQuery("DBCC SHRINKFILE (N'" + sqlClass.systemSqlConnection.Database.Replace("'", "''") + "_log' , 0, TRUNCATEONLY)", sqlClass.systemSqlConnection);
        }

        public string ConnectionString
        {
            get
            {
                // Returns null only when there is no backend; otherwise it returns the backend's
                // connection string.
                if (sqlClass != null)
                {
                    return sqlClass.ConnectionString;
                }
                return null;
            }
        }

        public int ImportTable(int sourceType, string origin, string destination)
        {
            if (sqlClass != null)
            {
                return sqlClass.ImportTable(sourceType, origin, destination);
            }
            // Returns the constant 99 when there is no backend; otherwise the source type and both
            // names pass through unchanged.
            return 99;
        }

        public void RefreshTable(string sAlias)
        {
            if (sqlClass != null)
            {
                // Does nothing when there is no backend; otherwise the alias is passed to the
                // backend's refresh.
                sqlClass.RefreshTable(sAlias);
            }
        }

        public int SaveTableToXml(string tableName, string xmlFile, string cryptKey)
        {
            // The table name comes first and the XML file second, the reverse of LoadTableFromXml,
            // which takes the file first.
            return sqlClass.SaveTableToXml(tableName, xmlFile, cryptKey);
        }

        public int LoadTableFromXml(string xmlFile, string tableName, string cryptKey)
        {
            return sqlClass.LoadTableFromXml(xmlFile, tableName, cryptKey);
        }
    }
}
