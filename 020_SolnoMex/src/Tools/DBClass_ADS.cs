/*
 * Gives the engine one table-access object for the company tables. An object of exactly this type
 * builds a DBClass_SQL engine when constructed and forwards each virtual call to it. Any object
 * whose m_Owner is set keeps its state in that owner through S, so the current alias, the handles,
 * the open-table list and the saved queries form one set, whichever of the two reads or writes
 * them. Helpers resolve aliases to handles from that list, split "ALIAS->FIELD" names, build
 * column definitions and field labels, and read numbers. OpenUserFile runs here itself: it opens
 * USERS, sets the key taken from the serial and checks for the SYSTEM row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SolnoMex.Tools
{
    /// <summary>
    /// Table access of the engine. Used as is, it is the ADS mode: the company's DBF/CDX files
    /// through the BrideVio engine with the connection type "ADS" (the same table layer that
    /// DBClass_SQL runs with the connection type "SQL"). DBClass_SQL overrides every member.
    /// </summary>
    public class DBClass_ADS
    {
        /// <summary>The table layer in ADS mode; it shares this object's state. Null in DBClass_SQL.</summary>
        private readonly DBClass_SQL m_Engine;
        /// <summary>Set on the ADS-mode engine: it then keeps its state in the owner.</summary>
        internal DBClass_ADS m_Owner;
        /// <summary>
        /// Every state property reads and writes through this: the owner when m_Owner is set,
        /// otherwise this object. So a value the engine writes to CurrentSelectedFileAlias is the
        /// same value the owner's GetCurrentAlias returns.
        /// </summary>
        private DBClass_ADS S => m_Owner ?? this;

        #region State kept by both modes
        /// <summary>
        /// These backing fields are reached only through the properties below. On an object whose
        /// m_Owner is set they keep their initial values, and the owner's fields are used instead.
        /// </summary>
        private SocParam f_CurrentSocParam;
        private SocParamAnalytical f_CurrentSocParamAnalytical;
        private Ini f_CurrentIniFile;
        private User f_User;
        private string f_MainPath = "", f_WbLanguage = "", f_LastErrorMessage = "";
        private string f_CurrentSelectedFileAlias = "", f_CurrentQueryName = "", f_HandleUserSQLCusror = "", f_UserNameForCursor = "";
        private IntPtr f_CurrentSelectedFileHandle, f_CurrentSelectedIndexHandle, f_HandleDossierConnection, f_HandleLocalConnection,
                       f_HandleStartUserInClientServerConnection, f_HandleDictionnary, f_HandleConnexionUser, f_HandlePathSqlCursor;
        /// <summary>
        /// Each instance starts with its own empty lists, but with m_Owner set only the owner's
        /// lists are reached. The colAdsTable and colAdsQuery setters replace the owner's list, not
        /// only the caller's.
        /// </summary>
        private List<AdsPropertyClass> f_colAdsTable = new List<AdsPropertyClass>();
        private List<QueryClass> f_colAdsQuery = new List<QueryClass>();

        /// <summary>
        /// Each property in this block goes through S, so the engine and its owner read and write
        /// the same field.
        /// </summary>
        internal SocParam CurrentSocParam { get => S.f_CurrentSocParam; set => S.f_CurrentSocParam = value; }
        internal SocParamAnalytical CurrentSocParamAnalytical { get => S.f_CurrentSocParamAnalytical; set => S.f_CurrentSocParamAnalytical = value; }
        internal Ini CurrentIniFile { get => S.f_CurrentIniFile; set => S.f_CurrentIniFile = value; }
        /// <summary>
        /// USER and m_User are two names for the same f_User field, so a write through one is seen
        /// through the other.
        /// </summary>
        internal User USER { get => S.f_User; set => S.f_User = value; }
        internal User m_User { get => S.f_User; set => S.f_User = value; }
        public string MainPath { get => S.f_MainPath; set => S.f_MainPath = value; }
        public string WbLanguage { get => S.f_WbLanguage; set => S.f_WbLanguage = value; }
        public string LastErrorMessage { get => S.f_LastErrorMessage; set => S.f_LastErrorMessage = value; }
        protected string CurrentSelectedFileAlias { get => S.f_CurrentSelectedFileAlias; set => S.f_CurrentSelectedFileAlias = value; }
        protected string CurrentQueryName { get => S.f_CurrentQueryName; set => S.f_CurrentQueryName = value; }
        protected string m_HandleUserSQLCusror { get => S.f_HandleUserSQLCusror; set => S.f_HandleUserSQLCusror = value; }
        protected string m_UserNameForCursor { get => S.f_UserNameForCursor; set => S.f_UserNameForCursor = value; }
        protected IntPtr CurrentSelectedFileHandle { get => S.f_CurrentSelectedFileHandle; set => S.f_CurrentSelectedFileHandle = value; }
        protected IntPtr CurrentSelectedIndexHandle { get => S.f_CurrentSelectedIndexHandle; set => S.f_CurrentSelectedIndexHandle = value; }
        protected IntPtr HandleDossierConnection { get => S.f_HandleDossierConnection; set => S.f_HandleDossierConnection = value; }
        protected IntPtr HandleLocalConnection { get => S.f_HandleLocalConnection; set => S.f_HandleLocalConnection = value; }
        protected IntPtr HandleStartUserInClientServerConnection { get => S.f_HandleStartUserInClientServerConnection; set => S.f_HandleStartUserInClientServerConnection = value; }
        protected IntPtr HandleDictionnary { get => S.f_HandleDictionnary; set => S.f_HandleDictionnary = value; }
        protected IntPtr HandleConnexionUser { get => S.f_HandleConnexionUser; set => S.f_HandleConnexionUser = value; }
        protected IntPtr m_HandlePathSqlCursor { get => S.f_HandlePathSqlCursor; set => S.f_HandlePathSqlCursor = value; }
        protected List<AdsPropertyClass> colAdsTable { get => S.f_colAdsTable; set => S.f_colAdsTable = value; }
        protected List<QueryClass> colAdsQuery { get => S.f_colAdsQuery; set => S.f_colAdsQuery = value; }
        /// <summary>Column list built by sx_CreateFrom.</summary>
        protected string StrFieldsDef = "";
        #endregion

        /// <summary>The engine's error for a write on a table opened read-only.</summary>
        protected const int AE_TABLE_READONLY = 5072;
        /// <summary>Returned by sx_Tagname for an index handle of zero.</summary>
        protected const string Banco_TagNameError = "";

        /// <summary>An open table or cursor: its alias, handle, folder and active index.</summary>
        public class AdsPropertyClass
        {
            /// <summary>
            /// Lookups by alias trim this value and ignore case, so an entry stored as "acf " is
            /// found by "ACF".
            /// </summary>
            public string Alias { get; set; } = "";
            public string Name { get; set; } = "";
            public string Base { get; set; } = "";
            /// <summary>
            /// Stays IntPtr.Zero until a handle is stored. GetTableHandleFromAlias returns it as it
            /// is found.
            /// </summary>
            public IntPtr Handle { get; set; }
            public IntPtr ActiveIndexHandle { get; set; }
            public string IndexName { get; set; } = "";
            public int Order { get; set; }
        }

        /// <summary>A saved query: the alias it reads, its index, filter and scope.</summary>
        public class QueryClass
        {
            /// <summary>
            /// RemoveQuery trims this name but compares it with case, so removing "Q1" leaves a
            /// query named "q1".
            /// </summary>
            public string Name { get; set; } = "";
            public string Alias { get; set; } = "";
            public string IndexName { get; set; } = "";
            public string FilterExpression { get; set; } = "";
            public string BegScope { get; set; } = "";
            public string EndScope { get; set; } = "";
            public string Comment { get; set; } = "";
        }

        #region Helpers on the state and on the members above
        /// <summary>
        /// Searches the open-table list from its end, so when one alias was registered twice, the
        /// later entry's handle wins. Both sides are trimmed and compared without case, and a null
        /// alias is compared as "". IntPtr.Zero means no open table has that alias.
        /// </summary>
        protected IntPtr GetTableHandleFromAlias(string alias)
        {
            AdsPropertyClass item = colAdsTable.LastOrDefault(t => string.Equals(t.Alias.Trim(), (alias ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
            return item == null ? IntPtr.Zero : item.Handle;
        }

        /// <summary>
        /// Uses the same lookup as GetTableHandleFromAlias but returns the entry's active index
        /// handle. It returns IntPtr.Zero when the alias is absent.
        /// </summary>
        protected IntPtr GetLastIndexHandleInCollection(string alias)
        {
            AdsPropertyClass item = colAdsTable.LastOrDefault(t => string.Equals(t.Alias.Trim(), (alias ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
            return item == null ? IntPtr.Zero : item.ActiveIndexHandle;
        }

        /// <summary>"ALIAS->FIELD" gives the alias's table and leaves FIELD; a bare name reads the current table.</summary>
        protected IntPtr ExtractFieldNameAndAlias(ref string fieldname)
        {
            // Only the first "->" splits the name, so "A->B->C" looks up alias A and leaves
            // "B->C". A null fieldname throws NullReferenceException here.
            int pos = fieldname.IndexOf("->", StringComparison.Ordinal);
            if (pos < 0)
                return CurrentSelectedFileHandle;
            // When the alias is not in the list, the prefix is still stripped and IntPtr.Zero
            // comes back, so the caller gets the bare name with no table handle.
            IntPtr handle = GetTableHandleFromAlias(fieldname.Substring(0, pos));
            fieldname = fieldname.Substring(pos + 2);
            return handle;
        }

        /// <summary>
        /// Null becomes "". Any other value is upper-cased by the current culture.
        /// </summary>
        protected static string ConvertUcaseToAdvantageUpper(string value) => (value ?? "").ToUpper();

        public string GetCurrentAlias() => CurrentSelectedFileAlias;
        public IntPtr GetHandleDictionnary() => HandleDictionnary;
        public IntPtr GetHandleDossierConnection() => HandleDossierConnection;
        public IntPtr GetHandleLocalConnection() => HandleLocalConnection;
        public IntPtr GetHandleStartUserInClientServerConnection() => HandleStartUserInClientServerConnection;
        /// <summary>
        /// This is a property despite its Get name, so it is read without parentheses.
        /// </summary>
        public IntPtr GetCurrentSelectedIndexHandle => CurrentSelectedIndexHandle;
        /// <summary>Runs the table layer on the given engine (kept in this object's connection type).</summary>
        internal void UseBrideVio(Obdalin.Database.BrideVio brideVio) => (m_Engine ?? (DBClass_SQL)this).SetBrideVio(brideVio);
        /// <summary>
        /// Moves the current table through its selected handle. The overload in the forwarding
        /// block takes the handle directly.
        /// </summary>
        public void MoveAbsolute(int recno) => MoveAbsolute(recno, CurrentSelectedFileHandle);
        /// <summary>
        /// An alias that is not in the open-table list passes IntPtr.Zero on to the handle
        /// overload.
        /// </summary>
        public bool RecordAdd(string alias) => RecordAdd(GetTableHandleFromAlias(alias));
        public bool RecordDelete(string alias) => RecordDelete(GetTableHandleFromAlias(alias));

        /// <summary>Adds a column to the definition sx_CreateFrom builds.</summary>
        protected void sx_CreateField(string name, string type, int len, int dec)
        {
            // Appends one "name,type,length,decimals;" entry with the type letter turned into its
            // engine name: name " CODE ", type "c", length 10 and 0 decimals add
            // "CODE,Character,10,0;". StrFieldsDef is a plain field, not routed through S, so the
            // owner and the engine each keep their own text.
            StrFieldsDef += name.Trim() + "," + GetTypeToString(type) + "," + len + "," + dec + ";";
        }

        public void RemoveQuery(string queryname)
        {
            // Removes every saved query whose trimmed name matches, duplicates included. A null
            // name matches only names that trim to "".
            colAdsQuery.RemoveAll(q => q.Name.Trim() == (queryname ?? "").Trim());
        }

        /// <summary>A numeric field of the current record; 0 when empty or not numeric.</summary>
        public double GetDoubleValue(string fieldname)
        {
            // The value is parsed from its text with the invariant culture and NumberStyles.Any,
            // so "1,234.50" gives 1234.5. A comma counts as a group separator, so "12,5" gives
            // 125. Null, blank or non-numeric text gives 0.
            object value = GetFieldValue(fieldname);
            double result;
            return value != null && double.TryParse(value.ToString().Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        /// <summary>
        /// Both forms forward to the handle overload FlushAndUnlock (lower-case l). The first
        /// passes the current table; the second passes the alias's handle, which is IntPtr.Zero
        /// when that alias is not open.
        /// </summary>
        public void FlushAndUnLock() => FlushAndUnlock(CurrentSelectedFileHandle);
        public void FlushAndUnLock(string alias) => FlushAndUnlock(GetTableHandleFromAlias(alias));

        /// <summary>The label of a field of an open table: name, type letter, length and decimals.</summary>
        public string GetFieldDescription(string alias, string fieldname, object reserved)
        {
            // The current alias is saved here and set back before returning, so describing a field
            // of another table leaves the caller's selection as it was.
            string saveAlias = GetCurrentAlias();
            ActivateAlias(alias);
            string name = (fieldname ?? "").Trim();
            string type = sx_FieldType(name);
            // An empty type letter yields "". Otherwise decimals are added only when above 0: a
            // numeric AMOUNT of length 15 with 2 decimals gives "AMOUNT(N,15,2)", and a character
            // NAME of length 30 gives "NAME(C,30)".
            string description = string.IsNullOrEmpty(type) ? "" :
                string.Format("{0}({1},{2}{3})", name, type, FieldLength(name), FieldDecimals(name) > 0 ? "," + FieldDecimals(name) : "");
            ActivateAlias(saveAlias);
            return description;
        }
        #endregion

        /// <summary>
        /// Not virtual and reads m_Engine directly, so it works only on an object of exactly this
        /// type; a derived object's m_Engine is null.
        /// </summary>
        protected bool SetPassword(string key) => m_Engine.SetPasswordOfEngine(key);
        /// <summary>
        /// tablesNumber is a raw pointer, so callers need an unsafe context and a valid int for it
        /// to point at.
        /// </summary>
        public virtual unsafe int GetAllTables(ref IntPtr[] tablesHandle, int* tablesNumber) => m_Engine.GetAllTables(ref tablesHandle, tablesNumber);



        /// <summary>One column of a table to create.</summary>
        public class Fields
        {
            public string Name { get; set; }
            public string Type { get; set; }
            public int Len { get; set; }
            public int Decimal { get; set; }
        }

        /// <summary>A table to create: where, under which alias, with which columns.</summary>
        public class FileStructure
        {
            public string Path { get; set; } = "";
            public string Name { get; set; } = "";
            public string Alias { get; set; } = "";
            /// <summary>
            /// Inside DBClass_ADS, Fields names the nested column class above, not the
            /// SolnoMex.Fields field-list class.
            /// </summary>
            public List<Fields> Fields { get; } = new List<Fields>();

            /// <summary>
            /// Stores the type letter as given. This differs from the outer sx_CreateField, which
            /// turns the letter into its engine name in StrFieldsDef.
            /// </summary>
            public void sx_CreateField(string Name, string Type, int Len, int Decimal)
            {
                Fields.Add(new Fields { Name = Name, Type = Type, Len = Len, Decimal = Decimal });
            }
        }

        /// <summary>An index (tag) to create in a compound index file.</summary>
        public class IndexStructure
        {
            public enum IndexType { idxNone = 0, idxUnique = 1 }
            public enum IndexDirection { idxAscend = 0, idxDescend = 1 }

            /// <summary>
            /// Direction is ascending when the caller gives none.
            /// </summary>
            public IndexStructure(string Alias, string Name, string FileName, string Key, IndexType Type, IndexDirection Direction = IndexDirection.idxAscend)
            {
                this.Alias = Alias; this.Name = Name; this.FileName = FileName; this.Key = Key; this.Type = Type; this.Direction = Direction;
            }
            public string Alias { get; set; }
            public string Name { get; set; }
            public string FileName { get; set; }
            public string Key { get; set; }
            public IndexType Type { get; set; }
            public IndexDirection Direction { get; set; }
        }

        /// <summary>The engine's name of a column type letter (C, N, D, L, M, I).</summary>
        protected static string GetTypeToString(string Type)
        {
            // Trims and upper-cases before matching, so " n" gives "Numeric". Any other letter
            // comes back unchanged, spaces included, and null returns null.
            switch ((Type ?? "").Trim().ToUpper())
            {
                case "C": return "Character";
                case "N": return "Numeric";
                case "D": return "Date";
                case "L": return "Logical";
                case "M": return "Memo";
                case "I": return "Integer";
                default: return Type;
            }
        }

        public DBClass_ADS()
        {
            // Only an object of exactly this type builds an engine and hands itself to it. Any
            // derived object, the engine included, keeps m_Engine null, so building the engine
            // does not build yet another one.
            if (GetType() == typeof(DBClass_ADS))
                m_Engine = new DBClass_SQL(this);
        }

        /// <summary>
        /// Virtual, so a derived type can report a different connection type.
        /// </summary>
        public virtual string typeOfConnection { get { return "ADS"; } }
        /// <summary>
        /// From here on, each virtual member only forwards its arguments to the engine. A derived
        /// object has no engine, so a derived class must override every one of these members that
        /// gets called.
        /// </summary>
        public virtual bool Initialize(string strServerPath = "", string strConnectionMode = "") => m_Engine.Initialize(strServerPath, strConnectionMode);
        public virtual bool OpenFileExternal(string AliasName, string FileName, string WhichMode, bool bReturnOrder = false, bool bTryToFixCorruptedTable = false, bool openIndexFile = true) => m_Engine.OpenFileExternal(AliasName, FileName, WhichMode, bReturnOrder, bTryToFixCorruptedTable, openIndexFile);
        public virtual void CloseAlias(string Alias) => m_Engine.CloseAlias(Alias);
        public virtual void CloseAlias(IntPtr hHandle) => m_Engine.CloseAlias(hHandle);
        public virtual string ConvertADSErrNumToString(long AdsErrorNum) => m_Engine.ConvertADSErrNumToString(AdsErrorNum);
        public virtual void ActivateAlias(string alias) => m_Engine.ActivateAlias(alias);
        public virtual bool Locate(string Filter, bool FromBegin) => m_Engine.Locate(Filter, FromBegin);
        public virtual bool IsAlias(string AliasName) => m_Engine.IsAlias(AliasName);
        public virtual void MoveTop() => m_Engine.MoveTop();
        public virtual void MoveTop(IntPtr hTable) => m_Engine.MoveTop(hTable);
        public virtual int ShowDeleted { get => m_Engine.ShowDeleted; set => m_Engine.ShowDeleted = value; }
        public virtual bool SelectionBof() => m_Engine.SelectionBof();
        public virtual bool SelectionBof(IntPtr hHandle) => m_Engine.SelectionBof(hHandle);
        public virtual bool SelectionEof() => m_Engine.SelectionEof();
        public virtual bool SelectionEof(IntPtr hTable) => m_Engine.SelectionEof(hTable);
        public virtual void MoveNext() => m_Engine.MoveNext();
        public virtual void MoveNext(IntPtr hTable) => m_Engine.MoveNext(hTable);
        public virtual void AdsSkipToPos(IntPtr hTable, int nPos) => m_Engine.AdsSkipToPos(hTable, nPos);
        public virtual void MovePrevious() => m_Engine.MovePrevious();
        public virtual object GetFieldValue(string fieldname) => m_Engine.GetFieldValue(fieldname);
        public virtual object GetFieldValue(IntPtr hTable, string fieldname, bool bConvertToDateTime = true) => m_Engine.GetFieldValue(hTable, fieldname, bConvertToDateTime);
        unsafe public virtual void FileCloseAll(bool DontCloseParam = false) => m_Engine.FileCloseAll(DontCloseParam);
        public virtual void FileClose(string alias) => m_Engine.FileClose(alias);
        public virtual bool OpenFileParam(string path, string name, string mode = "SHARED") => m_Engine.OpenFileParam(path, name, mode);
        unsafe public virtual string GetTableAliasFromHandle(IntPtr handle, int* len) => m_Engine.GetTableAliasFromHandle(handle, len);
        public virtual bool SeekKey(string key) => m_Engine.SeekKey(key);
        public virtual void FilesOpenAll(string year, string wichmode = "SHARED") => m_Engine.FilesOpenAll(year, wichmode);
        public virtual void FileOpen(string alias, string year) => m_Engine.FileOpen(alias, year);
        public virtual string BaseName(IntPtr hAlias) => m_Engine.BaseName(hAlias);
        unsafe public virtual string BaseName(string alias) => m_Engine.BaseName(alias);
        public virtual void CloseSqlStatement(IntPtr hCursor) => m_Engine.CloseSqlStatement(hCursor);
        public virtual IntPtr CreateSqlStatement(ref string statement) => m_Engine.CreateSqlStatement(ref statement);
        public virtual IntPtr ExecuteSqlStatement(IntPtr hstatement) => m_Engine.ExecuteSqlStatement(hstatement);
        public virtual IntPtr ExecuteSqlStatement(IntPtr hstatement, out int lRet) => m_Engine.ExecuteSqlStatement(hstatement, out lRet);
        public virtual int GetRecordCount() => m_Engine.GetRecordCount();
        public virtual int GetRecordCount(IntPtr cursor) => m_Engine.GetRecordCount(cursor);
        public virtual int GetRecordCount(IntPtr cursor, out int lRet) => m_Engine.GetRecordCount(cursor, out lRet);
        public virtual int GetRecordCount(IntPtr cursor, ushort filteroption, out int lRet) => m_Engine.GetRecordCount(cursor, filteroption, out lRet);
        public virtual int GetFieldsCount() => m_Engine.GetFieldsCount();
        public virtual int GetFieldsCount(IntPtr cursor) => m_Engine.GetFieldsCount(cursor);
        public virtual String GetError() => m_Engine.GetError();
        public virtual string GetFieldName(int idx, IntPtr htable) => m_Engine.GetFieldName(idx, htable);
        public virtual string GetFieldName(int idx) => m_Engine.GetFieldName(idx);
        public virtual int FieldDecimals(string FieldName) => m_Engine.FieldDecimals(FieldName);
        public virtual void AddQuery(string alias, string queryname, string indexname, string filterexpression, long recnum, string begscope = "", string endscope = "", string comment = "") => m_Engine.AddQuery(alias, queryname, indexname, filterexpression, recnum, begscope, endscope, comment);
        public virtual int RecNo() => m_Engine.RecNo();
        public virtual int RecNo(string aliasname) => m_Engine.RecNo(aliasname);
        public virtual int RecNo(IntPtr hAlias) => m_Engine.RecNo(hAlias);
        public virtual void ActivateQuery(string queryname) => m_Engine.ActivateQuery(queryname);
        public virtual void SetFilterOnCurrentAlias(string FilterExpression) => m_Engine.SetFilterOnCurrentAlias(FilterExpression);
        public virtual void MoveAbsolute(int recno, IntPtr halias) => m_Engine.MoveAbsolute(recno, halias);
        public virtual bool RecordAdd(IntPtr hHandle) => m_Engine.RecordAdd(hHandle);
        public virtual bool PutFieldValue(string fieldname, object fieldvalue) => m_Engine.PutFieldValue(fieldname, fieldvalue);
        public virtual bool PutFieldValue(object[] field) => m_Engine.PutFieldValue(field);
        public virtual bool PutFieldValue(string Alias, params object[] field) => m_Engine.PutFieldValue(Alias, field);
        public virtual bool PutFieldValue(IntPtr hTable, string fieldname, object fielvalue) => m_Engine.PutFieldValue(hTable, fieldname, fielvalue);
        public virtual int GetFieldNum(IntPtr hTable, string fieldname) => m_Engine.GetFieldNum(hTable, fieldname);
        public virtual bool CreateNewTable(FileStructure filestructure, bool bActivateAlias = false) => m_Engine.CreateNewTable(filestructure, bActivateAlias);
        public virtual bool CreateNewIndexes(IndexStructure indexstructure, IntPtr? retIndexHandler = null) => m_Engine.CreateNewIndexes(indexstructure, retIndexHandler);
        public virtual void FlushAndUnlock(IntPtr hHandle) => m_Engine.FlushAndUnlock(hHandle);
        public virtual void Flush(IntPtr hHandle) => m_Engine.Flush(hHandle);
        public virtual void SetIndex(string alias, string indexname) => m_Engine.SetIndex(alias, indexname);
        public virtual bool RecordDelete(IntPtr htable) => m_Engine.RecordDelete(htable);
        public virtual bool RecordDelete(string alias, int recordnum) => m_Engine.RecordDelete(alias, recordnum);
        public virtual int SelectionRecCount => m_Engine.SelectionRecCount;
        public virtual void LoadUserCursor(string MyName, bool ForceReload = false) => m_Engine.LoadUserCursor(MyName, ForceReload);
        /// <summary>
        /// The default HandleConnection, new IntPtr(), is IntPtr.Zero.
        /// </summary>
        public virtual string ExecuteSQL(string SqlStatement, bool ObsoleteParamWithDeleted = false , IntPtr HandleConnection = new IntPtr()) => m_Engine.ExecuteSQL(SqlStatement, ObsoleteParamWithDeleted, HandleConnection);
        public virtual bool FileIsEncrypted(string AliasName) => m_Engine.FileIsEncrypted(AliasName);
        public virtual void ClearParams(IntPtr hSqli, IntPtr H_Cursor) => m_Engine.ClearParams(hSqli, H_Cursor);
        public virtual int CreateSQLStatement(IntPtr HandleConnection, out IntPtr hSql) => m_Engine.CreateSQLStatement(HandleConnection, out hSql);
        public virtual int EnableEncryption(IntPtr hStatement, string KeyPass) => m_Engine.EnableEncryption(hStatement, KeyPass);
        public virtual int SetTablePassword(IntPtr hStatement, string strPath, string KeyPass) => m_Engine.SetTablePassword(hStatement, strPath, KeyPass);
        public virtual int PrepareSQL(IntPtr hSql, string SqlStatement) => m_Engine.PrepareSQL(hSql, SqlStatement);
        public virtual void LoadPathCursor(bool ForceReload = false) => m_Engine.LoadPathCursor(ForceReload);
        public virtual String Version() => m_Engine.Version();
        public virtual bool IsClientServer() => m_Engine.IsClientServer();
        public virtual bool IsInternetServer() => m_Engine.IsInternetServer();
        public virtual void Disconnect(bool AllConnectionsBeforeQuit = false) => m_Engine.Disconnect(AllConnectionsBeforeQuit);
        public virtual int FieldLength(string FieldName) => m_Engine.FieldLength(FieldName);
        public virtual IntPtr GetCurrentSelectedFileHandle() => m_Engine.GetCurrentSelectedFileHandle();
        public virtual string sx_GetString(string FieldName) => m_Engine.sx_GetString(FieldName);
        public virtual decimal sx_GetDouble(string FieldName) => m_Engine.sx_GetDouble(FieldName);
        public virtual string sx_Fieldname(int FieldNum) => m_Engine.sx_Fieldname(FieldNum);
        public virtual IntPtr sx_FieldNum(string cpFieldName) => m_Engine.sx_FieldNum(cpFieldName);
        public virtual string sx_IndexKey() => m_Engine.sx_IndexKey();
        public virtual int sx_SetScope(string TopScope, string BottomScope) => m_Engine.sx_SetScope(TopScope, BottomScope);
        public virtual void sx_SetFilter(IntPtr CurrentSelectedIndexHandle , string cpFilter) => m_Engine.sx_SetFilter(CurrentSelectedIndexHandle, cpFilter);
        public virtual string sx_FieldType(string cpFieldName) => m_Engine.sx_FieldType(cpFieldName);
        public virtual string GetFieldType(string cpFieldName, IntPtr lHandle) => m_Engine.GetFieldType(cpFieldName, lHandle);
        public virtual int ConnectWithUser(string path, string Username, string password, int servertype = 1, int connexiontype = 1) => m_Engine.ConnectWithUser(path, Username, password, servertype, connexiontype);
        public virtual int GetViewProperty(string property, out string BuffProperty, out int BuffPropertyLen) => m_Engine.GetViewProperty(property, out BuffProperty, out BuffPropertyLen);
        public virtual int sx_CopyStructure(string cpFilename, string cpAlias) => m_Engine.sx_CopyStructure(cpFilename, cpAlias);
        public virtual bool FileOpenExternal(string AliasName, string FileName, string WhichMode, string cIndexFile = "", bool ForceDossierConnection = false) => m_Engine.FileOpenExternal(AliasName, FileName, WhichMode, cIndexFile, ForceDossierConnection);
        public virtual int sx_CopyStructureExtended(string cpFilename) => m_Engine.sx_CopyStructureExtended(cpFilename);
        public virtual bool sx_CreateFrom(string cpFilename, string cpAlias, string cpStruFile, int iRdeType) => m_Engine.sx_CreateFrom(cpFilename, cpAlias, cpStruFile, iRdeType);
        public virtual IntPtr sx_SetOrder(IntPtr iIndex) => m_Engine.sx_SetOrder(iIndex);
        public virtual string sx_Tagname(IntPtr OrderNum) => m_Engine.sx_Tagname(OrderNum);
        public virtual void TempPath(string value) => m_Engine.TempPath(value);
        public virtual bool tableExists(string filePath) => m_Engine.tableExists(filePath);
        public virtual void tableDelete(string filePath) => m_Engine.tableDelete(filePath);
        public virtual void indexDelete(string filePath) => m_Engine.indexDelete(filePath);
        public virtual int ImportTable(int sourcetype, string from, string destination) => m_Engine.ImportTable(sourcetype, from, destination);

        /// <summary>
        /// Opens USERS.DBF of the installation with the key of the serial (characters 2 to 8),
        /// as SQL mode does, but without a users.data file.
        /// </summary>
        public virtual bool OpenUserFile(bool IsExclusive = false)
        {
            string SerialUser;
            // CurrentIniFile must be set before this call. The file is USERS.dbf inside the ini's
            // user folder.
            string LocalServerPath = Path.Combine(CurrentIniFile.UserDbfPath, "USERS.dbf");

            // Opens the file with its index file, without returning the order and without
            // repairing a corrupted table. If the open fails, the method returns false before any
            // key is set.
            if (!OpenFileExternal("USERS", LocalServerPath, IsExclusive ? "EXCLUSIVE" : "SHARED", false, false, true))
                return false;

            // Characters 2 to 8 of the serial form the key, so the serial "S1234567X" gives
            // "1234567". A serial shorter than 8 characters makes Substring throw
            // ArgumentOutOfRangeException.
            SerialUser = CurrentIniFile.ReadValue("Install", "Serial").Substring(1, 7);
            // USERS is made current before SetPassword and Locate, neither of which takes an alias
            // or table handle.
            ActivateAlias("USERS");
            SetPassword(SerialUser);
            // Searches from the first record for the SYSTEM row. If that row is not found, the
            // file is reported as unreadable or belonging to another installation, with the
            // message stored in LastErrorMessage and in the log.
            if (!Locate("NAME='SYSTEM'", true))
            {
                LastErrorMessage = String.Format("The user file ({0}) is unreadable or corresponds to another Obdalin software !", LocalServerPath);
                ObdalinObject64.Log.Error = LastErrorMessage;
                return false;
            }
            return true;
        }
    }
}
