/*
 * Keeps a paged, ordered view of one SQL Server table as seen through an index, with
 * record-by-record navigation over it. RefreshData builds a query returning WB_RECNO (plus the key
 * column for named indexes) under the key range, table filter and deleted-row rule. RefreshQuery
 * runs it to fill _lstRecNo, which maps each record number to its position in that order, and
 * KeyFound. Positions are split into a page start (_startRecord) and an offset in the page
 * (CurrentRecno). RefreshDataSet loads full rows for the current page only into _myResult. The
 * navigation methods (GotoTop, GotoBottom, Skip, GotoRecno, Locate, FindKey) move that pair and
 * raise ToRefresh or NeedRefreshDataset, and field access reloads the page lazily before reading
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Design;

using Obdalin;
using Obdalin.Database;
using System.Linq;


namespace Obdalin.Database.Class.SQL
{
    /// <summary>
    /// The ComponentModel attributes let a property grid show an instance but not edit it.
    /// </summary>
    [Browsable(true)]
    [ReadOnly(true)]
    public class SQLQuery
    {
        //Id who match the index
        private int _indexHandle = 0;
        /// <summary>
        /// Index name, copied from the index in the constructor and again on every RefreshData.
        /// </summary>
        private string _index = "";
        /// <summary>
        /// Set only when RefreshData builds a BETWEEN range from the index keys, and reset to empty
        /// on every refresh.
        /// </summary>
        private string _keyFrom = "";
        private string _keyTo = "";
        //IndexNumber
        private int _intValue = 0;
        //Id who match the open table
        private int _handleTable = 0;

        //rs current selectionned
        protected DataSet _myResult;
        /// <summary>
        /// Absolute position of the first row of the loaded page. Every path that changes it sets
        /// it to 0 or rounds it down to a multiple of _nbrRecordByDataSet.
        /// </summary>
        private int _startRecord=0;
        /// <summary>
        /// Stamped by RefreshDataSet. RefreshQuery compares table.lastFlush against it to decide
        /// whether the loaded page may be stale.
        /// </summary>
        public DateTime lastDataSetRefresh = DateTime.MinValue;
        /// <summary>
        /// Page size: how many full rows RefreshDataSet loads at once. The constructor replaces the
        /// default.
        /// </summary>
        protected int _nbrRecordByDataSet = 1000;
        protected SQLIndex _myIndex = null;
        protected SqlConnection _myConnection = null;
        //contains a list of records that matches data
        //key : is the record number
        //Value : is a sequential record
        internal Dictionary<int, int> _lstRecNo = new Dictionary<int,int>();
        //used to search a key in the index, occurence in key is possible
        //one key can be related to different key
        private Dictionary<string, int> KeyFound = new Dictionary<string, int>();

        /// <summary>
        /// Dereferences _myIndex, so every member that uses it needs an index to have been
        /// supplied.
        /// </summary>
        private SQLTable table => _myIndex.table;

        /// <summary>
        /// Used as the divisor when positions are split into page start and offset, so it must be
        /// positive or those divisions throw.
        /// </summary>
        public int recordsBySkip
        {
            get { return _nbrRecordByDataSet; }
            set { _nbrRecordByDataSet = value; }
        }
        /// <summary>
        /// Name used by DeleteRecord for its UPDATE statement.
        /// </summary>
        protected string _myTableName { get { return _myIndex.table.sqlName; } }
        /// <summary>
        /// Distinct index key strings gathered by the last RefreshQuery. It is empty when that
        /// query returned only WB_RECNO.
        /// </summary>
        public string[] keys { get {
                if(KeyFound != null)
                    return KeyFound.Keys.ToArray();
                return new string[0];
            } }

        /// <summary>
        /// Number of rows read by the last RefreshQuery, counted before each row is processed.
        /// </summary>
        public int countElementInScope { get; protected set; }

        /// <summary>
        /// Nbr record global
        /// </summary>
        public int nbrRecord
        {
            // Goes through RecordCount, so reading it can re-query the database when ToRefresh is
            // set.
            get { 
                return RecordCount(); }
        }

        public int startRecord
        {
            get { return _startRecord; }
        }

        private string locateExpr = "";
        private bool locateForward = true;

        /// <summary>
        /// Set when the record list (_lstRecNo) has to be re-queried. RefreshQuery clears it.
        /// </summary>
        private bool _ToRefresh = false;
        /// <summary>
        /// Set when the rows of the current page have to be reloaded. RefreshDataSet clears it.
        /// </summary>
        private bool _NeedRefreshDataset = false;

        public bool NeedRefreshDataset
        {
            get { return _NeedRefreshDataset; }
            set { _NeedRefreshDataset = value; }
        }
        public bool ToRefresh
        {
            get { return _ToRefresh; }
            set { _ToRefresh = value; }
        }

         
        /// <summary>
        /// Only stores the arguments and sets ToRefresh, so the first navigation or count runs the
        /// scope query.
        /// </summary>
        public SQLQuery(int nbrRecordBySkip, SQLIndex myIndex, SqlConnection myConnection, int myTableHandle)
        {
            this.recordsBySkip = nbrRecordBySkip;
            _myResult = new DataSet();
            _indexHandle = myIndex.handle;
            _index = myIndex.Name;
            _keyFrom = "";
            _keyTo = "";
            _myIndex = myIndex;
            _myConnection = myConnection;
            _handleTable = myTableHandle;
            _ToRefresh = true;
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public DataSet MyResult
        {
            get { return _myResult; }
            set { _myResult = value; }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public string Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string KeyFrom
        {
            get { return _keyFrom; }
            set { _keyFrom = value; }
        }
        public string KeyTo
        {
            get { return _keyTo; }
            set { _keyTo = value; }
        }

        /// <summary>
        /// Reads and writes the filter held by the table, so every query built on the same table
        /// sees the same filter.
        /// </summary>
        public string WhereClause {
            get {
                return table.filter;
            }
            set {
                table.filter = value;
            }
        }
        public int intValue
        {
            get { return _intValue; }
            set { _intValue = value; }
        }
        public int HandleTable
        {
            get { return _handleTable; }
            set { _handleTable = value; }
        }

        /// <summary>
        /// Every command here is created with this transaction so it runs inside the table's open
        /// transaction on the connection.
        /// </summary>
        private SqlTransaction GetTransaction()
        {
            return _myIndex.table.sqlObj.mySqlTransaction;
        }

        /// <summary>
        /// myQuery is the scope SQL built by RefreshData and run by RefreshQuery. myOrder is the
        /// last ORDER BY clause built.
        /// </summary>
        public string myQuery { get; set; }
        public string myOrder { get; set; }

        public bool bof { get; set; }
        public bool eof { get; set; }

        /// <summary>
        ///Return the Rec number From internal view
        /// </summary>
        public int currentRec
        {
            get { return GetRecNo(); }
        }

        /// <summary>
        /// Return the current record index
        /// </summary>
        public int currentElement
        {
            get { return GetCurrentElementIndex(); }
        }
        /// <summary>
        /// Result of the last Locate.
        /// </summary>
        public bool found { get; private set; }
        /// <summary>
        /// Copies a record number to the table and marks it as a current record inside the scope,
        /// so field definitions work on it.
        /// </summary>
        internal void SetTableCurrentRecno(int rec)
        {
            table.currentRecno = rec;
            table.gotoRecnoOutsideScope = false;
            table.noCurrentRecord = false;
        }
        /// <summary>
        /// Absolute position in the scope. For example, a page start of 2000 and CurrentRecno 15
        /// give 2015.
        /// </summary>
        public int GetCurrentElementIndex()
        {
            return CurrentRecno + _startRecord;
        }
        /// <summary>
        /// Splits an absolute position into a page start and an offset. With a page size of 1000,
        /// index 2345 gives start 2000 and offset 345. A change of page flags the page for reload.
        /// </summary>
        public void SetStartAndCurrentRecno(int index)
        {
            int iStart = _startRecord;
            _startRecord = index / _nbrRecordByDataSet;
            _startRecord *= _nbrRecordByDataSet;
            CurrentRecno = index - _startRecord;
            if (iStart != _startRecord)
                NeedRefreshDataset = true;
        }

        public bool IsOutOfTable()
        {
            return bof || eof;
        }
        /// <summary>
        /// Finds the nearest record in the current direction that matches sExpr, the table filter
        /// and the deleted rule. Matches are compared by their position in _lstRecNo, so records
        /// outside the scope are ignored. Positions on the match, or on the last record when there
        /// is none.
        /// </summary>
        public bool Locate(string sExpr = "", bool bForward = true, bool bContinue = false)
        {
            eof = bof = false;
            found = false;
            // A fresh locate stores the expression and direction for ContinueLocate. A forward
            // search starts from the top, while a backward one starts from the current record.
            if (!bContinue)
            {
                locateExpr = sExpr;
                locateForward = bForward;

                // first time locate is foing to be called, goTop
                if (bForward)
                {
                    GotoTop();
                }
            }
            int rec = 0;
            int best = 0;
            // The record list must be current before positions are compared against it.
            if (ToRefresh)
                RefreshData();
            // Matches are compared by their position in the active order, not by record number,
            // so under an index a match with a lower record number is still found.
            int current = GetCurrentElementIndex();

            myOrder = GetOrder();
            // The constant 1 = 1 lets each optional condition be appended with AND. The locate
            // expression and the filter go through SQLTools.ParseDBFSQL with the field
            // definitions.
            using (SqlCommand cmd = new SqlCommand("SELECT WB_RECNO FROM [" + GetTableNameToRead() + "] WHERE 1 = 1 "
                + (string.IsNullOrEmpty(locateExpr) ? "" : " AND " + SQLTools.ParseDBFSQL("(" + locateExpr + ")", table.fieldDefinition))
                + (ShowDeleted() ? "" : " AND isnull(WB_DELETED,0) <> 1")
                + (string.IsNullOrEmpty(WhereClause) ? "" : " AND " + SQLTools.ParseDBFSQL("(" + WhereClause + ")", table.fieldDefinition))
                + myOrder, _myConnection, GetTransaction()))
            {
                using (SqlDataReader rsLocate = cmd.ExecuteReader())
                {
                    while (rsLocate.Read())
                    {
                        int pos;
                        // Matching records that are not in the scope list, such as those outside
                        // the key range, are skipped.
                        if (!_lstRecNo.TryGetValue(System.Convert.ToInt32(rsLocate[0]), out pos))
                            continue;
                        // The nearest match in the search direction wins; a continued locate
                        // starts past the current record.
                        bool inDirection = locateForward ? (bContinue ? pos > current : pos >= current) : (bContinue ? pos < current : pos <= current);
                        // Going forward from position 10 with matches at 4, 12 and 30, position 12
                        // wins. A continued search excludes 10 itself, while a fresh one would
                        // accept it.
                        if (inDirection && (!found || (locateForward ? pos < best : pos > best)))
                        {
                            found = true;
                            rec = System.Convert.ToInt32(rsLocate[0]);
                            best = pos;
                        }
                    }
                    rsLocate.Close();

                }
            }

            if (found)
                GotoRecno(rec);
            else
                GotoBottom();
            return found;
        }
        
        /// <summary>
        /// Without an index, deleted rows count as hidden.
        /// </summary>
        public bool ShowDeleted() {
            if (_myIndex == null)
                return false;
            return _myIndex.table.sqlObj.ShowDeleted;
        }
        /// <summary>
        /// Passes bContinue, so the stored expression and the stored direction are kept. The true
        /// argument does not change the direction.
        /// </summary>
        public bool ContinueLocate()
        {
            if (string.IsNullOrEmpty(locateExpr))
                return false;
            return Locate("", true, true);
        }

        /// <summary>
        /// An unnamed index borrows the order of the table's current index. Key ordering adds
        /// WB_RECNO after the key so equal keys always come back in the same order.
        /// </summary>
        public string GetOrder()
        {
            if (string.IsNullOrWhiteSpace(_myIndex.Name))
                return table.currentIndex.ActiveQuery.GetOrder();

            if (_myIndex.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase) ||
                _myIndex.Name.Equals("CUR_ORDERBYIDX", StringComparison.InvariantCultureIgnoreCase))
            {
                return ((" ORDER BY WB_RECNO"));
            }
            else
                return (" ORDER BY [" + _myIndex.fieldName + "] "
                + (_myIndex.isDescending ? "DESC" : "ASC") + ", WB_RECNO");
        }

        /// <summary>
        /// The index of the record within the dataset (internal) . 
        /// Do not confuse it with actual data record number.
        /// </summary>
        public int CurrentRecno { get; set; }

        /// <summary>
        /// Number of record in the scope of the query
        /// </summary>
        /// <returns></returns>
        public int RecordCount(bool withMemoryInsert = true)
        {
            // When a refresh is pending on the record-number index, the query is rerun only if the
            // active index's order differs from the last one used here or that query itself awaits
            // a refresh. Otherwise the flag is just cleared.
            int ibuffer = 0;
            
            if (ToRefresh)
            {
                if (table.recnoIndex.handle == _myIndex.handle)
                {
                    // if recno then check is order has changed
                    if (table.currentIndex.ActiveQuery.GetOrder() != myOrder ||
                        table.currentIndex.ActiveQuery.ToRefresh)
                    {
                        RefreshData();
                    }
                    else
                        ToRefresh = false;
                }
                else
                {
                    RefreshData();
                }
                
            }

            if (_myResult == null)
                return 0;
            int count = countElementInScope;
            // A negative CurrentRecno marks appended records held only in memory, so it adds to
            // the count. For example, 50 rows in scope and CurrentRecno -2 give 52.
            if (withMemoryInsert)
            {
                ibuffer = (CurrentRecno < 0 ? Math.Abs(CurrentRecno) : 0);
            }
            return count + ibuffer;
        }

        /// <summary>
        /// Internal use only not to modify
        /// </summary>
        /// <returns></returns>
        public int GetRecNo()
        {
            // Negative values pass through as new-record markers. An empty table at bof or eof
            // reports 1, and a position past the list reports 0. Otherwise the result is the key
            // at the absolute position in _lstRecNo's key sequence.
            if (CurrentRecno <= -1)
                return CurrentRecno;
            if (nbrRecord == 0 && IsOutOfTable())
                return 1;
            if (CurrentRecno + _startRecord >= _lstRecNo.Count)
                return 0;
            if (IsOutOfTable() && CurrentRecno == 0)
                return 0;
            return _lstRecNo.Keys.ToArray()[CurrentRecno + _startRecord];   
        }
        /// <summary>
        /// Internal use only not to modify
        /// </summary>
        /// <returns></returns>
        public void GotoRecno(int newRecNo)
        {
            // Clearing the flags first matters because Skip subtracts one step when bof or eof is
            // set.
            eof = bof = false;
            if (ToRefresh)
                RefreshData(_myIndex, table.sqlNameToRead, table.sqlObj.mySqlConnection); 
            // A negative number is kept only when some key in the table's _Fields starts with its
            // text, for example "-3". Any other negative number becomes -1.
            if (newRecNo < 0)
            {
                // to add a record 
                if (_myIndex.table._Fields != null && _myIndex.table._Fields.Count() > 0 &&
                    _myIndex.table._Fields.Keys.FirstOrDefault(x=>x.StartsWith(newRecNo.ToString())) != null)
                    CurrentRecno = newRecNo;
                else
                    CurrentRecno = -1;

                // set the recno of the table to be able to work with field definition
                SetTableCurrentRecno(GetRecNo());
                return;
            }
            int index;
            // Moves by the gap between the target position and the current one and lets Skip
            // handle any page change. From position 5 to position 1203, it calls Skip(1198).
            if (RecnoInScope(newRecNo) && _lstRecNo.TryGetValue(newRecNo, out index))
            {
                Skip(index - (CurrentRecno + startRecord));
                // set the recno of the table to be able to work with field definition
                SetTableCurrentRecno(GetRecNo());
            }
            else
            {
                // For a record outside the scope, the table's record number becomes the size of
                // the record-number index's list.
                eof = true;
                SetTableCurrentRecno(table.recnoIndex.ActiveQuery._lstRecNo.Count());
            }
        }
        /// <summary>
        /// Resets to position 0. A pending refresh re-queries, which also resets the page.
        /// Otherwise, a change of page flags the rows for reload.
        /// </summary>
        public void GotoTop()
        {
            int iStart = _startRecord;
            _startRecord = 0;
            CurrentRecno = 0;
            if (ToRefresh)
                RefreshData(_myIndex, table.sqlNameToRead, table.sqlObj.mySqlConnection);
            else if (iStart != _startRecord)
                NeedRefreshDataset = true;
            // An empty scope sets both bof and eof, and leaves the table with no current record.
            if (countElementInScope == 0)
            {
                eof = true;
                bof = true;
                table.currentRecno = 0;
                table.noCurrentRecord = true;
            }
            else
            {
                eof = false;
                bof = false;
                // set the recno of the table to be able to work with field definition
                SetTableCurrentRecno(GetRecNo());
            }
        }
        /// <summary>
        /// Jumps to the last position in the scope.
        /// </summary>
        public void GotoBottom()
        {
            if (ToRefresh)
                RefreshData(_myIndex, table.sqlNameToRead, table.sqlObj.mySqlConnection);

            if (countElementInScope == 0)
            {
                eof = true;
                bof = true;
                table.currentRecno = 0;
                table.noCurrentRecord = true;
            }
            else
            {
                eof = false;
                bof = false;
                // The last position is split into page and offset. With 2500 records and a page
                // size of 1000, position 2499 gives start 2000 and offset 499.
                int iStart = _startRecord;
                CurrentRecno = _lstRecNo.Count() - 1;
                _startRecord = CurrentRecno / _nbrRecordByDataSet;
                _startRecord *= _nbrRecordByDataSet;
                CurrentRecno -= _startRecord;
                if (iStart != _startRecord)
                    NeedRefreshDataset = true;
                // set the recno of the table to be able to work with field definition
                SetTableCurrentRecno(GetRecNo());
            }
        }
        /// <summary>
        /// Tries an exact key first, then the first key in KeyFound's enumeration that starts with
        /// the given text. KeyFound holds the first record number for each key and is filled only
        /// when the scope query returns a key column.
        /// </summary>
        public bool FindKey(string key)
        {
            if (KeyFound == null)
                return false;
            int autoPos = 0;
            if (KeyFound.TryGetValue(key, out autoPos))
            {
                GotoRecno(autoPos);
                return true;
            }
            else if (KeyFound.Keys.Any(k => k.StartsWith(key)))
            {
                string first = KeyFound.Keys.First(k => k.StartsWith(key));
                GotoRecno(KeyFound[first]);
                return true;
            }
            // On a miss, a descending index moves to the top and any other index moves to the
            // bottom.
            if (_myIndex.isDescending)
                GotoTop();
            else
                GotoBottom();
            return false;
        }
        /// <summary>
        /// The argument is a relative step, not a record number. The method moves the page start
        /// and offset and reports bof or eof when the step leaves the scope.
        /// </summary>
        public void Skip(int newRecNo)
        {
            int iNewRecNo = CurrentRecno + newRecNo;
            //if we are at eof or bof, 1 recor less can be skip
            if (bof || eof)
                iNewRecNo--;

            eof = bof = false;
            // A step before the page start either hits bof (CurrentRecno -1) or moves to an
            // earlier page. From start 2000 and offset 10, Skip(-30) reaches absolute 1980, so the
            // start becomes 1000 and the offset 980.
            if (iNewRecNo < 0)
            {
                if (_startRecord == 0 || (_startRecord + iNewRecNo) < 0)
                {
                    bof = true;
                    CurrentRecno = -1;
                    return;
                }
                iNewRecNo = _startRecord + iNewRecNo;
                int res = iNewRecNo / _nbrRecordByDataSet;
                res *= _nbrRecordByDataSet;
                _startRecord = res;
                iNewRecNo -= res;
                NeedRefreshDataset = true;
            }
            if (_lstRecNo == null)
            {
                CurrentRecno = 0;
                bof = eof = true;
                return;
            }
            // Past the end, eof is set and the offset is put beyond the last row, so GetRecNo
            // reports 0.
            if (iNewRecNo + _startRecord >= _lstRecNo.Count())
            {
                eof = true;
                CurrentRecno = _lstRecNo.Count() - _startRecord + 1;
                return;
            }
            // A step beyond the page moves forward a whole page. From start 0 and offset 990,
            // Skip(25) reaches 1015, so the start becomes 1000 and the offset 15.
            if (iNewRecNo > _nbrRecordByDataSet - 1)
            {
                iNewRecNo = _startRecord + iNewRecNo;
                _startRecord = iNewRecNo / _nbrRecordByDataSet;
                _startRecord *= _nbrRecordByDataSet;
                iNewRecNo -= _startRecord;
                NeedRefreshDataset = true;
            }
            CurrentRecno = iNewRecNo;
        }

        /// <summary>
        /// Reads from the loaded page, reloading it first if flagged. Byte-array columns are
        /// decoded with Encoding.Default. Returns null when the offset is not a row of the page.
        /// </summary>
        public object GetFieldValue(string fieldname)
        {
            if (NeedRefreshDataset) RefreshDataSet();
            if (CurrentRecno > -1 && CurrentRecno < _myResult.Tables[0].Rows.Count)
            {
                object result = _myResult.Tables[0].Rows[CurrentRecno][fieldname];
                if (_myResult.Tables[0].Columns[fieldname].DataType == System.Type.GetType("System.Byte[]"))
                {
                    result = System.Text.Encoding.Default.GetString((byte[])_myResult.Tables[0].Rows[CurrentRecno][fieldname]);
                }
                return result;
            }
            return null;
        }
        /// <summary>
        /// Changes only the row in the loaded page and sends nothing to the database.
        /// </summary>
        public void SetFieldValue(string sFieldName, object value)
        {
            if (NeedRefreshDataset) RefreshDataSet();
            if (CurrentRecno > -1 && CurrentRecno < _myResult.Tables[0].Rows.Count)
            {
                _myResult.Tables[0].Rows[CurrentRecno].SetField(sFieldName, value);
            }
        }
        /// <summary>
        /// Joins every column value of the current row into one string with no separators. Returns
        /// an empty string and length -1 when there is no row.
        /// </summary>
        public void GetRecord(ref string sRec, ref int sLength)
        {
            if (NeedRefreshDataset) RefreshDataSet();

            if (CurrentRecno < 0 || CurrentRecno >= _myResult.Tables[0].Rows.Count)
            {
                sRec = "";
                sLength = -1;
            }
            else{
                sRec = string.Concat(_myResult.Tables[0].Rows[CurrentRecno].ItemArray.Select(v => v is byte[] ? System.Text.Encoding.Default.GetString((byte[])v) : Convert.ToString(v)));
                sLength = sRec.Length;
            }
        }

        /// <summary>
        /// Not to be used it is deprecated and will update all existing index on table
        /// </summary>
        /// <param name="mysqlConnection"></param>

        public void DeleteRecord(SqlConnection mysqlConnection)
        {
            // Marks the record at the current absolute position as deleted by setting WB_DELETED
            // rather than removing the row. When deleted rows are hidden, the scope is re-queried
            // so the record drops out of it.
            if (CurrentRecno < 0 || CurrentRecno > _myResult.Tables[0].Rows.Count)
                return;

            if (startRecord + CurrentRecno >= _lstRecNo.Count)
                return;

            using (SqlCommand cmddel = new SqlCommand(String.Format("UPDATE {0} SET WB_DELETED = 1 WHERE WB_RECNO = {1}", "\"" + _myTableName + "\"", _lstRecNo.Keys.ToArray()[startRecord + CurrentRecno]), mysqlConnection, GetTransaction()))
            {
                cmddel.ExecuteNonQuery();
            }

            if (!ShowDeleted())
                RefreshQuery(mysqlConnection);
        }

        /// <summary>
        /// Runs myQuery and rebuilds the record list. When there is more than one column, column 0
        /// is the key string and is also gathered into KeyFound.
        /// </summary>
        public void RefreshQuery(SqlConnection mysqlConnection)
        {
            KeyFound.Clear();
            var oldLstRecNo = _lstRecNo.Keys.ToArray();
            var newLstRecNo = new Dictionary<int, int>();
            countElementInScope = 0;
            // A reload is forced when no page has been loaded yet, or when the table was flushed
            // after the last page load.
            bool bRefreshData = _myResult.Tables.Count == 0 || table.lastFlush>lastDataSetRefresh;
            // An empty query returns here after the count and KeyFound were already cleared. It
            // leaves _lstRecNo untouched and ToRefresh set.
            if (string.IsNullOrWhiteSpace(myQuery))
                return;
            using (SqlCommand cmd = new SqlCommand(myQuery, mysqlConnection, GetTransaction()))
            {
                using (SqlDataReader rsCursor = cmd.ExecuteReader())
                {
                    bool addKey = rsCursor.FieldCount > 1;
                    while (rsCursor.Read())
                    {
                        countElementInScope++;
                        if (addKey)
                        { 
                            // Only keyed rows go through the try block. Any exception there, such
                            // as a duplicate record number, ends the whole read loop with the rows
                            // gathered so far.
                            if (!rsCursor.IsDBNull(0) && rsCursor.GetString(0) != null)
                            {
                                try
                                {
                                    var wb_recno = Convert.ToInt32(rsCursor["WB_RECNO"]);
                                    newLstRecNo.Add(wb_recno, countElementInScope - 1);

                                    // Compares position by position with the previous list to see
                                    // whether the order changed.
                                    if (bRefreshData == false 
                                        && countElementInScope <= oldLstRecNo.Length 
                                        && oldLstRecNo[countElementInScope - 1] != wb_recno)
                                        bRefreshData = true;

                                    // Duplicate keys keep the record number of their first row in
                                    // query order.
                                    if (!KeyFound.ContainsKey(rsCursor.GetString(0)))
                                        KeyFound.Add(rsCursor.GetString(0), wb_recno);
                                }
                                catch (Exception)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // Rows with a null key still join the scope but get no entry in
                                // KeyFound.
                                newLstRecNo.Add(Convert.ToInt32(rsCursor["WB_RECNO"]), countElementInScope - 1);
                            }
                        }
                        else
                        {
                            newLstRecNo.Add(Convert.ToInt32(rsCursor["WB_RECNO"]), countElementInScope - 1);
                        }

                    }
                }
            }
            // The list is replaced, and the page reset to 0, only when the order or the count
            // changed, so an unchanged scope keeps its position.
            if (bRefreshData || newLstRecNo.Count() != oldLstRecNo.Length)
            {
                _lstRecNo = newLstRecNo;
                _startRecord = 0;
                NeedRefreshDataset = true;
                if (countElementInScope == 0)
                {
                    eof = bof = true;
                }
            }

            // Cleared even when the list was kept, since the query has now been run.
            _ToRefresh = false;
        }

        /// <summary>
        /// A name ending in PARAM is read from its _VIEW companion. The exception is when it names
        /// this table, sqlObj and sqlData are present, and the table is temporary.
        /// </summary>
        protected string GetTableNameToRead(string table = "")
        {
            table = string.IsNullOrEmpty(table) ? _myIndex.table.sqlName : table;
            if (table.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                if (_myIndex.table.sqlObj != null 
                    && _myIndex.table.sqlObj.sqlData != null 
                    && _myIndex.table.fullName.Equals(table, StringComparison.InvariantCultureIgnoreCase))
                    if (_myIndex.table.IsTempTable())
                        return table;
                    else
                        return (table + "_VIEW");
                else
                    return (table + "_VIEW");
            }
            return table;
        }
        public void RefreshData()
        {
            RefreshData(_myIndex, table.sqlNameToRead, table.sqlObj.mySqlConnection);
        }
        /// <summary>
        /// Builds the scope query for the index and runs it through RefreshQuery. An empty resolved
        /// table name resets the page and returns without running anything.
        /// </summary>
        public void RefreshData(SQLIndex myindex, string tableName, SqlConnection mysqlConnection)
        {
            string myRequest = "";
            string cond = "";
            string orderClause = "";
            _myResult = new DataSet();
            _indexHandle = myindex.handle;
            _index = myindex.Name;
            _keyFrom = "";
            _keyTo = "";
            _myIndex = myindex;
            tableName = GetTableNameToRead(tableName);
            _myConnection = mysqlConnection;

            if (string.IsNullOrWhiteSpace(tableName))
            {
                _startRecord = 0;
                return;
            }

            if (!string.IsNullOrEmpty(myindex.KeyFrom) || !string.IsNullOrEmpty(myindex.KeyTo))
            {
                // A custom index with a blank key range selects the rows flagged in its @SELECTED
                // column.
                if (myindex.isCustom && (string.IsNullOrEmpty(myindex.KeyFrom.Trim()) && string.IsNullOrEmpty(myindex.KeyTo.Trim())))
                {
                    cond = "([" + myindex.fieldName + "@SELECTED] = 1)";
                }
                else
                {
                    string fieldAndKey = string.Empty;
                    //index on WB_RECNO field, if we are in AF, converted to int, otherwise varchar
                    if (myindex.fieldName.Equals("wb_recno", StringComparison.InvariantCultureIgnoreCase))
                        fieldAndKey = "convert([varchar],[WB_RECNO])";
                    else
                        fieldAndKey = "[" + myindex.fieldName + "]";

                    // KeyTo is padded with 'Z' to the index length so keys that begin with it fall
                    // inside the range. KeyFrom "AB", KeyTo "AB" and length 5 give BETWEEN 'AB'
                    // AND 'ABZZZ'. Quotes are doubled.
                    cond = "(" + fieldAndKey + " BETWEEN '" +
                    myindex.KeyFrom.Replace("'","''") + "' AND '" + myindex.KeyTo.PadRight(_myIndex.indexLength, 'Z').Replace("'", "''") + "')";
                    _keyFrom = myindex.KeyFrom;
                    _keyTo = myindex.KeyTo;
                }
            }
            orderClause = GetOrder();
            myOrder = orderClause;
            // The table filter and the deleted-row rule apply to every index except the table's
            // record-number index.
            if (!table.recnoIndex.Equals(myindex))
            {
                if (!string.IsNullOrWhiteSpace(WhereClause))
                {
                    if (!string.IsNullOrWhiteSpace(cond))
                        cond += " AND ";
                    cond += "(" +  SQLTools.ConvertDBFSQLCondition(SQLTools.ParseDBFSQL(WhereClause, _myIndex.table._FieldDefinition)) + ")";
                }
                if (!ShowDeleted())
                {
                    if (!string.IsNullOrWhiteSpace(cond))
                        cond += " AND isnull(WB_DELETED,0) <> 1";
                    else
                        cond = "isnull(WB_DELETED,0) <> 1";
                }
            }

            // Natural order and unnamed indexes return only WB_RECNO, so RefreshQuery gathers no
            // keys for them.
            if (string.IsNullOrWhiteSpace(myindex.Name) || _myIndex.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase))
            {
                myRequest = "SELECT WB_RECNO FROM [" + tableName + "] " +
                    (string.IsNullOrEmpty(cond) ? "" : "WHERE " + cond) +
                    orderClause;
            }
            else
            {
                // A unique index returns one row per key, carrying the lowest record number for
                // that key.
                if (myindex.isUnique)
                {
                    myRequest = "SELECT [" + myindex.fieldName + "] AS [" + myindex.Name + "IDX]" +
                        ", MIN(WB_RECNO) AS WB_RECNO FROM [" + tableName + "] "
                        + (string.IsNullOrEmpty(cond) ? "" : "WHERE " + cond + " ")
                        + "GROUP BY [" + myindex.fieldName + "] "
                        + orderClause;
                }
                else
                {
                    if (myindex.isCustom)
                    {
                        cond = "ISNULL([" + myindex.fieldName + "@SELECTED],0)=1" +
                            (string.IsNullOrEmpty(cond) ? string.Empty : " AND " + cond);
                    }
                    myRequest = "SELECT [" + myindex.fieldName + "] AS [" + myindex.Name + "IDX]" +
                        ", WB_RECNO FROM [" + tableName + "] " +
                        (string.IsNullOrEmpty(cond) ? "" : "WHERE " + cond) + orderClause;
                }
            }
            myQuery = myRequest;
            RefreshQuery( mysqlConnection);
        }
        /// <summary>
        /// Loads the full rows of the current page into a new DataSet, in the same order as the
        /// scope, so row offsets line up with CurrentRecno.
        /// </summary>
        public void RefreshDataSet()
        {
            string sqlRecord = "";
            string cond = "";
            StringBuilder strLstRecord = new StringBuilder();
            //need to re refresh?
            if (_myResult != null && _myResult.Tables.Count > 0 &&  _myResult.Tables[0].Rows.Count>0)
            {
                // When the table's current record is already among the loaded rows, the page is
                // kept as it is.
                for (int exp = 0; exp < _myResult.Tables[0].Rows.Count; exp++)
                {
                    if ((Convert.ToInt32(_myResult.Tables[0].Rows[exp]["WB_RECNO"])) == table.currentRecno)
                    {
                        NeedRefreshDataset = false;
                        return;
                    }
                }
            }

            string tableName = GetTableNameToRead();
            _myResult = new DataSet();
            if (string.IsNullOrWhiteSpace(tableName))
                return;

            if (_myIndex == null || string.IsNullOrWhiteSpace(_myIndex.Name))
            {
                _indexHandle = -1;
                _index = "";
            }
            else
            {
                _indexHandle = _myIndex.handle;
                _index = _myIndex.Name;
            }
            if (_lstRecNo != null && _lstRecNo.Count() > 0)
            {
                int[] allKeys = _lstRecNo.Keys.ToArray();
                // Takes the record numbers at positions _startRecord up to one page later,
                // stopping at the end of the list.
                for (int cur = _startRecord; cur < _startRecord + _nbrRecordByDataSet; cur++)
                {
                    if (cur >= _lstRecNo.Count())
                        break;
                    if (strLstRecord.Length > 0)
                        strLstRecord.Append(',');
                    strLstRecord.Append(allKeys[cur]);
                }
                allKeys = null;
            }

            if (strLstRecord.Length > 0)
                cond = String.Format("(WB_RECNO in ({0}))", strLstRecord);
            else
                cond = String.Format("WB_RECNO = -1");

            if (_myIndex != null && !string.IsNullOrWhiteSpace(_myIndex.Name) && !_myIndex.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase)
                && !_myIndex.Name.Equals("CUR_ORDERBYIDX", StringComparison.InvariantCultureIgnoreCase))
            {
                // Orders by the key and then WB_RECNO, as GetOrder does for named indexes, so the
                // page rows follow the scope order.
                sqlRecord = "SELECT " + table.GetFieldsForSelect(_myIndex.fieldName) + " FROM [" + tableName + "] WHERE " + cond +
                        " ORDER BY [" + _myIndex.fieldName + "] " + (_myIndex.isDescending ? "DESC" : "ASC") + ", WB_RECNO";
            }
            else
            {
                string orderByidx = string.Empty;
                if (_myIndex != null && !string.IsNullOrEmpty(_myIndex.Name) &&
                    _myIndex.Name.Equals("CUR_ORDERBYIDX", StringComparison.InvariantCultureIgnoreCase))
                    orderByidx = "CUR_ORDERBYIDX";
                myOrder = GetOrder();
                sqlRecord = "SELECT " + table.GetFieldsForSelect(orderByidx) + " FROM [" + tableName + "] WHERE " + cond + " " + myOrder;
            }
            using (SqlCommand cmd = new SqlCommand(sqlRecord, _myConnection, GetTransaction()))
            {
                using (SqlDataAdapter adapt = new SqlDataAdapter(cmd))
                {
                    adapt.Fill(_myResult);
                }
            }
            lastDataSetRefresh = DateTime.Now;
            NeedRefreshDataset = false;
        }

        public bool RecnoInScope(int recno)
        {
            // Re-queries before the lookup when a refresh is pending. Here the refresh uses
            // table.sqlName rather than sqlNameToRead.
            if (ToRefresh)
                RefreshData(_myIndex, table.sqlName, table.sqlObj.mySqlConnection);
                
            int index;
            return _lstRecNo.TryGetValue(recno, out index);
        }

        public override string ToString()
        {
            // GetRecNo reads nbrRecord, so building this text can re-query the database.
            return string.Format("{0}({1}) Recno:{2} | bof: {3} eof: {4}",_myIndex.table.alias,_myIndex.Name,GetRecNo(), bof, eof);
        }

        /// <summary>
        /// Reads one column of the current record straight from the database, bypassing the loaded
        /// page. Returns an empty string when no row comes back.
        /// </summary>
        public string GetIndexValue(string indexname)
        {
            string value = "";

            using (SqlCommand cmd = new SqlCommand(string.Format("SELECT {0} FROM {1} where WB_RECNO = {2}", QuoteIdentifier(indexname), QuoteIdentifier(GetTableNameToRead()), GetRecNo()), _myConnection, GetTransaction()))
            {
                using (SqlDataReader rsCursor = cmd.ExecuteReader())
                {
                    if (rsCursor.Read())
                    {
                        value = rsCursor[0].ToString();
                    }
                    rsCursor.Close();
                }
            }

            return value;
        }

        private static string QuoteIdentifier(string name)
        {
            if (name == null)
                name = string.Empty;
            // Wraps the name in brackets and doubles any closing bracket, so "a]b" becomes
            // "[a]]b]". A null name gives "[]".
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Reloads the page first if flagged, since the ordinal comes from the page's column
        /// layout.
        /// </summary>
        public int GetOrdinal(string fieldname)
        {
            if (NeedRefreshDataset) RefreshDataSet();
            return MyResult.Tables[0].Columns[fieldname].Ordinal;
        }
    }
}
