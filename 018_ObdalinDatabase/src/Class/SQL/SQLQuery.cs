/*
 * Keeps a paged cursor over the rows of one SQL Server table, in the order of one index, for code
 * that moves through records one at a time. RefreshData builds a SELECT from the index: key range,
 * table filter, deleted-row rule and ORDER BY. RefreshQuery runs it and fills _lstRecNo, which
 * maps each WB_RECNO to its position in that order, plus KeyFound for key lookups. The navigation
 * methods GotoTop, GotoBottom, GotoRecno, Skip, Locate and FindKey only move a position, split
 * into a page start _startRecord and an offset CurrentRecno within the page; they set bof/eof and
 * push the resulting recno to the owning table. Field access then loads just that page of full
 * rows into _myResult through RefreshDataSet. ToRefresh forces the recno list to be rebuilt before
 * the next move, and NeedRefreshDataset forces the page to be reloaded before the next field read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Linq;
using System.Data.SqlClient;

namespace Obdalin.Database.Class.SQL
{
    /// <summary>
    /// Each instance is tied to one SQLIndex and its table. The index supplies field name,
    /// direction, key range and uniqueness. The table supplies filter, connection, transaction and
    /// the current recno that navigation writes back.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.ReadOnly(true)]
    public class SQLQuery
    {
        private int _indexHandle;
        private string _index;
        private string _keyFrom;
        private string _keyTo;
        private int _intValue;
        private int _handleTable;
        /// <summary>
        /// Holds only the current page of full rows, in the same order as the positions in
        /// _lstRecNo, so Rows[CurrentRecno] is the record at position _startRecord + CurrentRecno.
        /// </summary>
        internal DataSet _myResult;
        /// <summary>
        /// Absolute position of the first row of the loaded page; every method that changes it sets
        /// it to 0 or to a multiple of _nbrRecordByDataSet.
        /// </summary>
        private int _startRecord;
        protected SQLIndex _myIndex;
        protected SqlConnection _myConnection;
        /// <summary>
        /// True when _lstRecNo must be rebuilt. It starts true from the constructor and is cleared
        /// by RefreshQuery after a query has run, or by RecordCount when the list is still valid,
        /// so navigation methods check it and call RefreshData first.
        /// </summary>
        private bool _ToRefresh;
        /// <summary>
        /// True when the rows in _myResult no longer match _startRecord; set when a move crosses a
        /// page boundary and consumed by RefreshDataSet before field reads.
        /// </summary>
        private bool _NeedRefreshDataset = false;
        private SQLTable table { get { return _myIndex.table; } }

        public int recordsBySkip { get { return _nbrRecordByDataSet; } set { _nbrRecordByDataSet = value; } }
        protected string _myTableName { get { return _myIndex.table.sqlName; } }
        public DateTime lastDataSetRefresh = DateTime.MinValue;
        /// <summary>
        /// Page size, that is, how many full rows RefreshDataSet loads at once. It must not be
        /// zero, because positions are split into page start and offset by dividing by it.
        /// </summary>
        protected int _nbrRecordByDataSet = 1000;
        /// <summary>
        /// Maps WB_RECNO to its zero-based position in the index order. Its key sequence, filled in
        /// query order, is also read by index (Keys.ToArray()[pos]) to go from a position back to a
        /// recno.
        /// </summary>
        internal Dictionary<int, int> _lstRecNo = new Dictionary<int, int>();
        /// <summary>
        /// Cache of known deleted flags per recno, checked in GotoTop before asking the table or
        /// the page; cleared whenever RefreshQuery replaces the recno list.
        /// </summary>
        internal Dictionary<int, int> _lstRecNoDeleted = new Dictionary<int, int>();
        /// <summary>
        /// Recnos of the first and the last row returned by the last RefreshQuery, not the numeric
        /// minimum and maximum, or -1 when nothing was read. GetRecNo uses them as shortcuts, and
        /// GotoTop uses the last one as its stop point when skipping deleted records.
        /// </summary>
        internal int _LastRecnoKey = -1;
        internal int _FirstRecnoKey = -1;
        /// <summary>
        /// Maps each index key string to the recno of the first row carrying it; filled only when
        /// the query returns a key column, and searched by prefix in FindKey.
        /// </summary>
        private Dictionary<string, int> KeyFound = new Dictionary<string, int>();
        public string[] keys { get { if (KeyFound != null) { return KeyFound.Keys.ToArray(); } else { return new string[] { }; } } }


        //"Le nombre d'element dans le scope." : qd un filtre de sélection est pose il peut être différent du nombre total d'enregistrements
        public int countElementInScope { get; set; }
        /// <summary>
        /// Reading this can run RefreshData, because RecordCount refreshes when ToRefresh is set.
        /// </summary>
        public int nbrRecord { get { return RecordCount(true); } }
        public int startRecord { get { return _startRecord; } }
        /// <summary>
        /// Expression and direction of the last fresh Locate, kept so ContinueLocate can resume the
        /// same search.
        /// </summary>
        private string locateExpr = "";
        private bool locateForward = true;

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
        /// SqlClient requires every command on a connection with a pending transaction to carry
        /// that transaction, so each command built here passes this value, which is null when none
        /// is open.
        /// </summary>
        private SqlTransaction GetTransaction()
        {
            return _myIndex.table.sqlObj.mySqlTransaction;
        }

        /// <summary>
        /// Only stores the index and connection and sets ToRefresh, so no SQL runs until the first
        /// navigation or count triggers RefreshData.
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

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public DataSet MyResult
        {
            get { return _myResult; }
            set { _myResult = value; }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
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
        /// The filter is stored on the table, so every query on that table reads the same value;
        /// RefreshData and Locate parse it with SQLTools before adding it to their WHERE clauses.
        /// </summary>
        public string WhereClause
        {
            get { return table.filter; }
            set { table.filter = value; }
        }
        public int intValue
        {
            get
            {
                return _intValue;
            }
            set
            {
                _intValue = value;
            }
        }
        public int HandleTable
        {
            get
            {
                return _handleTable;
            }
            set
            {
                _handleTable = value;
            }
        }
        public string myQuery { get; set; }

        public string myOrder { get; set; }

        public bool bof { get; set; }

        public bool eof { get; set; }

        /// <summary>
        /// Recno at the cursor through GetRecNo, which can be negative for in-memory records or 0
        /// when outside the list.
        /// </summary>
        public int currentRec { get { return GetRecNo(); } }

        public int currentElement { get { return GetCurrentElementIndex(); } }

        public bool found { get; private set; }

        /// <summary>
        /// Sélectionne l'indice de l'élement courant sans changer les limites de la selections
        /// </summary>
        /// <param name="rec">Recno de l'élement à définir sur l'indexe courant</param>
        internal void SetTableCurrentRecno(int rec)
        {
            table.currentRecno = rec;
            // Every call marks the table as having a current record, clearing the noCurrentRecord
            // flag that the empty cases of GotoTop and GotoBottom set directly.
            table.gotoRecnoOutsideScope = false;
            table.noCurrentRecord = false;
        }

        /// <summary>
        /// Obtenir l'indice de l'elment courant dans le tableau principal (en prenant en compte les limites de la selection)
        /// </summary>
        /// <returns>'Indexe de l'element dans le tableau principal</returns>
        public int GetCurrentElementIndex()
        {
            // Page start plus offset: start 2000 with CurrentRecno 345 gives absolute position
            // 2345.
            return this.CurrentRecno + this._startRecord;
        }

        /// <summary>
        /// Définit les valeurs des variables de classe en prenant en compte le nombre d'enregistrement à travaille à la fois réglé sur le datagridview.
        /// </summary>
        /// <param name="index">Indexe de l'élement principal de la selection à travailler</param>
        public void SetStartAndCurrentRecno(int index)
        {
            //commencer par le début de la limite.
            //Utiliser modulo pour passer à la section suivante de la selection en fonction de l'indexe reçu en parametre
            _startRecord = index / _nbrRecordByDataSet;
            // With 1000 rows per page, index 2345 gives 2345 / 1000 = 2 by integer division, times
            // 1000 = 2000 as page start, and CurrentRecno 345. This only sets the position and
            // does not raise NeedRefreshDataset.
            _startRecord *= _nbrRecordByDataSet;

            //enregistre l'indexe de l'element courant dans la limite de la selection
            CurrentRecno = index - _startRecord;
        }

        public bool IsOutOfTable()
        {
            return this.bof || this.eof;
        }

        /// <summary>
        /// Retourne la 1ère occurence de la recherche dans le tableau/resultat de la recherche
        /// </summary> 
        /// <param name="sExpr">Condition de la recherche</param> 
        /// <param name="bForward">Recherche en descendance?</param> 
        /// <param name="bContinue">Continuer la recherche?</param> 
        /// <returns>retourne True si un élement a été trouve</returns>
        public bool Locate(string sExpr = "", bool bForward = true, bool bContinue = false)
        {
            // Flags are cleared first and found is recomputed from scratch on each call.
            eof = bof = false;
            found = false;

            // A fresh search saves expression and direction for ContinueLocate. A forward fresh
            // search restarts at the top, while a backward one starts from the current position. A
            // continued search keeps the saved values, so the bForward passed by ContinueLocate
            // has no effect.
            if (!bContinue)
            {
                locateExpr = sExpr;
                locateForward = bForward;
                if (bForward)
                    GotoTop();
            }

            int iValue = 0;
            int iBest = 0;
            if (ToRefresh)
            {
                RefreshData();
            }
            // Absolute position the search measures from, read after GotoTop and any refresh so it
            // reflects the final cursor.
            int iCurrent = GetCurrentElementIndex();

            myOrder = GetOrder();

            // Asks the server only for matching recnos, with the same deleted-row rule and table
            // filter as the index query. The winner is not decided by this order but by the
            // nearest position in _lstRecNo below.
            string query =
                $"SELECT WB_RECNO " +
                $"FROM [{GetTableNameToRead()}] " +
                $"WHERE 1 = 1 " +
                $"{(string.IsNullOrEmpty(locateExpr) ? "" : " AND " + SQLTools.ParseDBFSQL("(" + locateExpr + ")", table.fieldDefinition))}" +
                $"{(ShowDeleted() == false ? " AND isnull(WB_DELETED,0) <> 1" : "")}" +
                $"{(string.IsNullOrEmpty(WhereClause) ? "" : " AND " + SQLTools.ParseDBFSQL("(" + WhereClause + ")", table.fieldDefinition))}";
            query += myOrder;

            using (SqlCommand mySQLCommand = new SqlCommand(query, _myConnection, GetTransaction()))
            {
                using (SqlDataReader myReader = mySQLCommand.ExecuteReader())
                {
                    while (myReader.Read())
                    {
                        int recno = Convert.ToInt32(myReader[0]);
                        // Matches outside the current scope (key range, custom selection or filter
                        // of the index query) have no position and are ignored.
                        if (!_lstRecNo.TryGetValue(recno, out int pos))
                            continue;
                        // A fresh search includes the current position, while a continued one
                        // starts strictly after it, or before it when going backward, so
                        // ContinueLocate does not return the same record again.
                        bool inDirection = locateForward ? (bContinue ? pos > iCurrent : pos >= iCurrent) : (bContinue ? pos < iCurrent : pos <= iCurrent);
                        // Keeps the closest candidate in the search direction: the smallest
                        // qualifying position going forward, the largest going backward. Example:
                        // start 10, forward, matches at positions 40, 12 and 25 give 12.
                        if (inDirection && (!found || (locateForward ? pos < iBest : pos > iBest)))
                        {
                            found = true;
                            iValue = recno;
                            iBest = pos;
                        }
                    }
                    myReader.Close();
                }
            }

            // A miss leaves the cursor on the last record, with eof cleared when the scope is not
            // empty.
            if (found)
                GotoRecno(iValue);
            else
                GotoBottom();

            return found;
        }

        public bool ShowDeleted()
        {
            // Without an index no table is reachable, so deleted rows count as hidden.
            if (this._myIndex == null)
            {
                return false;
            }
            return _myIndex.table.sqlObj.ShowDeleted;

        }

        /// <summary>
        /// Resumes with the stored expression and direction; returns false when no search
        /// expression has been stored.
        /// </summary>
        public bool ContinueLocate()
        {
            if (string.IsNullOrEmpty(this.locateExpr))
            {
                return false;
            }
            else
            {
                return this.Locate("", true, true);
            }
        }

        /// <summary>
        /// Builds the ORDER BY suffix used by the recno query, the natural-order page query and
        /// Locate.
        /// </summary>
        public string GetOrder()
        {
            if (string.IsNullOrWhiteSpace(_myIndex.Name))
            {
                // An index with no name takes the order of the table's current index query.
                return table.currentIndex.ActiveQuery.GetOrder();
            }
            else if (_myIndex.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase) || _myIndex.Name.Equals("CUR_ORDERBYIDX", StringComparison.InvariantCultureIgnoreCase))
            {
                return " ORDER BY WB_RECNO";
            }
            else
            {
                // Example: field NAME descending gives " ORDER BY [NAME] DESC, WB_RECNO". The
                // trailing WB_RECNO keeps equal keys in the same order between the recno query and
                // the page query.
                return $" ORDER BY [{_myIndex.fieldName}] {(_myIndex.isDescending ? "DESC" : "ASC")}, WB_RECNO";
            }
        }


        /// <summary>
        /// Offset of the cursor inside the loaded page. Negative values point at records inserted
        /// in memory, and values past the page mark eof (see Skip).
        /// </summary>
        public int CurrentRecno { get; set; }

        /// <summary>
        /// Retourne le nombre de record actuel dans la requette
        /// </summary>
        /// <param name="withMemoryInsert">Ajouter le nombre d'element crées en mémoire</param>
        /// <returns></returns>
        public int RecordCount(bool withMemoryInsert = true)
        {
            int iOffset = 0;
            // When stale, the list is rebuilt. The exception is this table's recno-index query,
            // which just clears the flag when the current index's order equals myOrder and the
            // current index is not itself pending a refresh.
            if (ToRefresh)
            {
                if (table.recnoIndex.handle == _myIndex.handle)
                {
                    if (table.currentIndex.ActiveQuery.GetOrder() != myOrder || table.currentIndex.ActiveQuery.ToRefresh)
                    {
                        RefreshData();  //réordonner le tableau à cause de l'indexe de RECNO.
                    }
                    else
                    {
                        this.ToRefresh = false;
                    }
                }
                else
                {
                    RefreshData();
                }
            }
            if (_myResult == null)
            {
                return 0;
            }
            int iCount = countElementInScope;

            if (withMemoryInsert)
            {
                // A negative CurrentRecno adds in-memory inserts to the stored rows: scope 10 with
                // CurrentRecno -2 returns 12.
                iOffset = this.CurrentRecno < 0 ? Math.Abs(CurrentRecno) : 0;
            }

            return iCount + iOffset;
        }

        /// <summary>
        /// Retourne le nombre WB_RECNO pour l'élement sélectionné.
        /// <para>/!\ L'indexe ne prend pas en compte les limites du tableau. (retourne l'element en dehors du tableau)</para>
        /// </summary>
        /// <returns>Record pour l'élement sélectionné</returns>
        public int GetRecNo()
        {
            if (CurrentRecno <= -1)
            {
                return CurrentRecno;
            }

            //Vérifie que le tableau link a des élements, sinon renvoi 1
            if (this.nbrRecord == 0 && this.IsOutOfTable())
            {
                return 1;
            }

            //Vérifie que la selection ne soit pas sortie des limites
            if (CurrentRecno + _startRecord >= _lstRecNo.Count)
            {
                // The eof offset set by Skip lands here, so the recno at eof is 0.
                return 0;
            }

            //retourne rien si l'élément est en dehors de la selection
            if (this.IsOutOfTable() && CurrentRecno == 0)
            {
                return 0;
            }

            //Cette partie du code de GetRecNo ne devrait pas changer la valeur du->CurrentRecno.
            if (table.sqlObj.sqlData.UseDataSetInMemory && table.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE)
            {
                // In exclusive in-memory mode, the first and last recnos saved by RefreshQuery are
                // returned directly at the two ends of the list.
                if (_LastRecnoKey != -1 && CurrentRecno + _startRecord + 1 >= _lstRecNo.Count && _LastRecnoKey < _lstRecNo.Count)
                {
                    return _LastRecnoKey;
                }
                else if (_FirstRecnoKey != -1 && CurrentRecno + _startRecord == 0)
                {
                    return _FirstRecnoKey;
                }
            }

            // Usual path: the key found at the absolute position in _lstRecNo's key sequence.
            return _lstRecNo.Keys.ToArray()[(CurrentRecno + _startRecord)];
        }

        /// <summary>
        /// Changer le «curseur» dans l'index principal du tableau en prenant en compte les limites
        /// </summary>
        /// <param name="newRecNo">Element du tableau</param>
        public void GotoRecno(int newRecNo)
        {
            // Flags are cleared first because Skip subtracts one when bof or eof is set; this way
            // the computed distance is moved exactly.
            eof = bof = false;

            //si le tableau a besoin d'être rafraichi : on rafraichi
            if (ToRefresh)
            {
                RefreshData(this._myIndex, this.table.sqlNameToRead, this.table.sqlObj.mySqlConnection);
            }

            //si l'élement à atteindre est un memo
            if (newRecNo < 0)
            {
                //si l'élement à atteindre fait partie du tableau en memoire
                if (_myIndex.table._Fields != null && _myIndex.table._Fields.Count() > 0 && _myIndex.table._Fields.GetFirstKey(newRecNo.ToString()) != null)
                {
                    // Negative recnos name records held in the table's in-memory fields; an
                    // unknown one falls back to -1.
                    CurrentRecno = newRecNo;
                }
                else
                {
                    //sinon on met le curseur à -1 qui est défini comme étant le record de l'insertion non comitéé.
                    CurrentRecno = -1;
                }
                // Memory records do not move the page position; only the table's current recno is
                // updated.
                SetTableCurrentRecno(GetRecNo());
                return;
            }

            if (RecnoInScope(newRecNo) && _lstRecNo.TryGetValue(newRecNo,out int item))
            {
                // Moves by the gap between target and current absolute position and lets Skip
                // change page. Example: with at least 2501 records, target position 2500 from
                // offset 345 on page 0 skips 2155 and ends on page 2000, offset 500.
                this.Skip(item - (CurrentRecno + this.startRecord));
                SetTableCurrentRecno(GetRecNo());
            }
            else
            {
                eof = true;
                // A recno outside this scope sets eof and stores the count of the table's
                // recno-index list as the table's current recno.
                SetTableCurrentRecno(table.recnoIndex.ActiveQuery._lstRecNo.Count());   //Force une valeur pour indiquer que le record est hors selection
            }

        }

        /// <summary>
        /// Met le curseur au premier enregistrement en prenant en compte les limites de la selection
        /// <para>/!\ Applique la selection apres les modifications libres, mais avant les enregistrements non inscrits dans la DB (EOF n'est pas true après cette action si un insert est trouvé)</para>
        /// </summary>
        public void GotoTop()
        {
            // The position is reset before any refresh so RefreshData and the page reload both
            // work from page 0.
            bool needRefreshDataset = false;
            int oldStart = _startRecord;
            _startRecord = 0;
            CurrentRecno = 0;

            if (ToRefresh)
            {
                RefreshData(_myIndex, table.sqlNameToRead, table.sqlObj.mySqlConnection);
            }
            else
            {
                // Coming from a later page means the loaded rows no longer match page 0.
                if (oldStart != _startRecord)
                {
                    NeedRefreshDataset = true;
                }
            }

            int deleted = 0;

            // Soft-deleted records at the top are skipped only in exclusive in-memory mode and not
            // for natural order. In the other modes, deleted rows are either filtered out by the
            // index query or shown.
            if (table.sqlObj.sqlData.UseDataSetInMemory && table.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE && !_myIndex.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase))
            {
                // The first record's deleted flag comes from the cache, else from the table's
                // WB_DELETED field.
                if (!_lstRecNoDeleted.TryGetValue(this.currentRec, out deleted))
                {
                    table.sqlObj.SQLGetLogical(table.handle, "WB_DELETED", ref deleted);
                }
                if (deleted == 1)
                {
                    while (deleted == 1 && !this.IsOutOfTable())
                    {
                        this.Skip(1);
                        if (currentRec != 0 && !_lstRecNoDeleted.TryGetValue(currentRec, out deleted))
                        {
                            // Later records read the flag from the loaded page. A row missing from
                            // the page is treated as not deleted, and a pending page reload is
                            // remembered for the end of the method.
                            DataRow[] query = _myResult.Tables[0].Select($"[WB_RECNO]='{currentRec}'");
                            if (query != null && query.Count() > 0)
                            {
                                object value = query[0][_myResult.Tables[0].Columns.IndexOf("WB_DELETED")];
                                if (value != null)
                                {
                                    if (value is DBNull) deleted = 0;
                                    else deleted = (bool)value ? 1 : 0;
                                }
                            }
                            else
                            {
                                deleted = 0;
                                if (NeedRefreshDataset) needRefreshDataset = true;
                            }
                        }
                        // A deleted last record ends the loop at eof, because no undeleted record
                        // follows it.
                        if (deleted == 1 && currentRec == _LastRecnoKey)
                        {
                            eof = true;
                        }
                    }
                    // Running out of records while skipping deleted ones leaves the table with no
                    // current record.
                    if (this.IsOutOfTable())
                    {
                        eof = true;
                        bof = true;
                        table.currentRecno = 0;
                        table.noCurrentRecord = true;
                        return;
                    }
                }
            }
            // An empty scope is reported as both bof and eof, with no current record on the table.
            if (this.countElementInScope == 0)
            {
                eof = true;
                bof = true;
                table.currentRecno = 0;
                table.noCurrentRecord = true;
                return;
            }
            else
            {
                eof = false;
                bof = false;
            }
            SetTableCurrentRecno(this.GetRecNo());
            // The page is reloaded only after the table's current recno is set, because
            // RefreshDataSet keeps the existing page when that recno is already among its rows.
            if (needRefreshDataset)
            {
                RefreshDataSet();
            }

        }

        /// <summary>
        /// Met le curseur à la fin de la selection des élements/limites.
        /// <para>/!\ PROBLEME: Ne prend pas en compte les modifications non commitées pour mettre l'élement en EOF.</para>
        /// </summary>
        public void GotoBottom()
        {
            // Refreshes the list if needed; an empty scope sets both bof and eof and clears the
            // table's current record.
            if (ToRefresh)
            {
                RefreshData(_myIndex, table.sqlNameToRead, table.sqlObj.mySqlConnection);
            }
            if (this.countElementInScope == 0)
            {
                eof = true;
                bof = true;
                table.currentRecno = 0;
                table.noCurrentRecord = true;
                return;
            }
            else
            {
                eof = false;
                bof = false;
            }
            int oldStart = _startRecord;
            // Example: 2500 records with 1000 per page give last position 2499, page start 2000
            // and offset 499; a page change asks for a reload.
            CurrentRecno = _lstRecNo.Count() - 1;
            _startRecord = CurrentRecno / _nbrRecordByDataSet;
            _startRecord *= _nbrRecordByDataSet;
            CurrentRecno -= _startRecord;
            if (oldStart != _startRecord)
            {
                NeedRefreshDataset = true;
            }
            SetTableCurrentRecno(GetRecNo());
        }

        /// <summary>
        /// Va sur le premier élément correspondant à la clef entrée en parametre.
        /// (si la clé n'est pas trouvée, met le curseur en haut si l'index est décroissant sinon met le curseur en bas).
        /// <para>/!\ Ne prend pas en compte les modifications libres non commitées.</para>
        /// </summary>
        /// <param name="key">Clef unique a atteindre</param>
        /// <returns>Retourne si la clef a été trouvée dans les limites de la selection.</returns>
        public bool FindKey(string key)
        {
            if (this.KeyFound == null)
            {
                return false;
            }
            string keyFound = "";
            List<string> keyFoundKeys = KeyFound.Keys.ToList();

            try
            {
                // Prefix match: the first key in the dictionary's enumeration order that starts
                // with the searched text wins, so "AB" can land on "ABC". First throws when
                // nothing matches, and the empty catch leaves keyFound empty.
                keyFound = keyFoundKeys.First(k => k.StartsWith(key));
            }
            catch
            {
            }
            keyFoundKeys = null;
            if (!string.IsNullOrEmpty(keyFound))
            {
                this.GotoRecno(KeyFound[keyFound]);
                return true;
            }
            else
            {
                // On a miss the cursor goes to the end holding the larger keys: the top for a
                // descending index, the bottom otherwise.
                if (this._myIndex.isDescending)
                {
                    this.GotoTop();
                }
                else
                {
                    this.GotoBottom();
                }
            }
            return false;
        }

        /// <summary>
        /// Moves the cursor by a signed count added to the current offset. It changes page when the
        /// target leaves the current one and sets bof or eof at the ends.
        /// </summary>
        public void Skip(int newRecNo)
        {
            int newCurrent = this.CurrentRecno + newRecNo;
            // Starting from bof or eof subtracts one. At eof the offset sits two past the last
            // record, so from 2500 records, page 2000 and offset 501, Skip(-1) gives 499, the last
            // position.
            if (this.bof || eof) newCurrent--;
            this.eof = this.bof = false;

            if (newCurrent < 0)
            {
                // Going before the first record of page 0, or before absolute position 0, stops at
                // bof with offset -1.
                if (this._startRecord == 0 || this._startRecord + newCurrent < 0)
                {
                    this.bof = true;
                    this.CurrentRecno = -1;
                    return;
                }
                else
                {
                    // Otherwise the target moves to an earlier page: page 1000, offset 5 and
                    // Skip(-10) give -5, absolute 995, page 0, offset 995.
                    newCurrent = this._startRecord + newCurrent;
                    int iNewStart = newCurrent / this._nbrRecordByDataSet;
                    iNewStart *= this._nbrRecordByDataSet;
                    this._startRecord = iNewStart;
                    newCurrent = newCurrent - iNewStart;
                    NeedRefreshDataset = true;
                }
            }

            if (_lstRecNo == null)
            {
                this.CurrentRecno = 0;
                this.bof = this.eof = true;
                return;
            }
            // Past the last record: eof, with an offset beyond the end that GetRecNo turns into
            // recno 0.
            if (newCurrent + _startRecord >= _lstRecNo.Count())
            {
                this.eof = true;
                this.CurrentRecno = _lstRecNo.Count() - _startRecord + 1;
                return;
            }

            // Past the end of this page, the page start and offset are recomputed from the
            // absolute position: page 0, offset 998 and Skip(5) give absolute 1003, page 1000,
            // offset 3.
            if (newCurrent > this._nbrRecordByDataSet - 1)
            {
                newCurrent = this._startRecord + newCurrent;
                this._startRecord = newCurrent / this._nbrRecordByDataSet;
                this._startRecord *= this._nbrRecordByDataSet;
                newCurrent -= this._startRecord;
                NeedRefreshDataset = true;
            }

            this.CurrentRecno = newCurrent;
        }

        /// <summary>
        /// Returns the named field of the current row from the loaded page, reloading the page
        /// first when flagged. Returns null when the offset is negative or past the page's rows.
        /// </summary>
        public object GetFieldValue(string fieldname)
        {
            if (NeedRefreshDataset)
            {
                RefreshDataSet();
            }

            if (CurrentRecno > -1 && CurrentRecno < this._myResult.Tables[0].Rows.Count)
            {
                object temp = this._myResult.Tables[0].Rows[CurrentRecno][fieldname];
                // Binary columns are decoded to text with the table's DBF encoding, so callers get
                // a string instead of bytes.
                if (this._myResult.Tables[0].Columns[fieldname].DataType == Type.GetType("System.Byte[]"))
                {
                    temp = this.table.sqlObj.dbfEncoding.GetString((byte[])temp);
                }
                return temp;
            }
            return null;
        }

        /// <summary>
        /// Writes only to the DataRow in the loaded page. Nothing is sent to the database, and a
        /// later page reload replaces the row.
        /// </summary>
        public void SetFieldValue(string sFieldName, object value)
        {

            if (NeedRefreshDataset)
            {
                RefreshDataSet();
            }

            if (CurrentRecno > -1 && CurrentRecno < this._myResult.Tables[0].Rows.Count)
            {
                this._myResult.Tables[0].Rows[CurrentRecno].SetField<object>(sFieldName, value);
            }

        }

        /// <summary>
        /// Returns the current row as one string of its column values concatenated in column order;
        /// a negative offset gives an empty string and length -1.
        /// </summary>
        public void GetRecord(ref string sRec, ref int sLength)
        {
            if (NeedRefreshDataset)
            {
                RefreshDataSet();
            }

            if (CurrentRecno < 0 || CurrentRecno > _myResult.Tables[0].Rows.Count)
            {
                sRec = "";
                sLength = -1;
            }
            else
            {
                // Binary columns are decoded as in GetFieldValue, and null values add nothing.
                sRec = string.Concat(_myResult.Tables[0].Rows[CurrentRecno].ItemArray.Select(v => v is byte[] b ? this.table.sqlObj.dbfEncoding.GetString(b) : v?.ToString()));
                sLength = sRec.Length;
            }
        }

        /// <summary>
        /// Soft-deletes the record under the cursor, inside the table's transaction if one is open.
        /// Returns without action for offsets below -1 or above the page's row count, and for
        /// positions past the end of the list.
        /// </summary>
        public void DeleteRecord(SqlConnection mysqlConnection)
        {
            if (CurrentRecno < -1 || CurrentRecno > _myResult.Tables[0].Rows.Count)
            {
                return;
            }
            if (startRecord + CurrentRecno >= _lstRecNo.Count)
            {
                return;
            }
            // The recno is taken from the list by absolute position, not from the loaded row.
            string sql = string.Format("UPDATE {0} SET WB_DELETED = 1 WHERE WB_RECNO = {1}",
                "\"" + _myTableName + "\"", _lstRecNo.Keys.ElementAt(startRecord + CurrentRecno));
            using (SqlCommand mySQLcommand = new SqlCommand(sql, mysqlConnection, GetTransaction()))
            {
                mySQLcommand.ExecuteNonQuery();
            }

            // When deleted rows are hidden, the list is rebuilt with the stored query so the
            // record drops out of scope.
            if (!ShowDeleted())
            {
                this.RefreshQuery(mysqlConnection);
            }
        }

        /// <summary>
        /// Runs myQuery and rebuilds the recno-to-position map, the key map and the scope count;
        /// WB_RECNO must be a returned column. When myQuery is empty, the key map and count are
        /// still cleared, but no query runs and ToRefresh stays set.
        /// </summary>
        public void RefreshQuery(SqlConnection mysqlConnection)
        {
            KeyFound.Clear();
            int[] actualDataList = _lstRecNo.Keys.ToArray();
            Dictionary<int, int> newRecStruct = new Dictionary<int, int>();
            int recordMaxIndex = -1;
            int recordMInIndex = -1;

            countElementInScope = 0;
            // The result counts as a new list if no page was ever loaded or the table was flushed
            // after the last page load; otherwise the order is compared row by row below.
            bool isNewDataset = this._myResult.Tables.Count == 0 || this.table.lastFlush > this.lastDataSetRefresh;
            if (!string.IsNullOrWhiteSpace(myQuery))
            {
                SqlTransaction currentTransaction = GetTransaction();
                // Without an open table transaction, the read runs in its own snapshot-isolation
                // transaction, committed after the read or before an error is rethrown.
                if (currentTransaction == null)
                {
                    currentTransaction = mysqlConnection.BeginTransaction(IsolationLevel.Snapshot);
                }
                using (SqlCommand mySQLcommand = new SqlCommand(myQuery, mysqlConnection, currentTransaction))
                {
                    try
                    {
                        using (SqlDataReader sqlReader = mySQLcommand.ExecuteReader())
                        {
                            // Index queries return the key in column 0 plus WB_RECNO, while
                            // natural-order queries return only WB_RECNO, so the field count picks
                            // the branch.
                            bool hasCustomReccordKey = sqlReader.FieldCount > 1;
                            while (sqlReader.Read())
                            {
                                countElementInScope++;
                                int recno = Convert.ToInt32(sqlReader["WB_RECNO"]);
                                if (hasCustomReccordKey)
                                {
                                    // Rows with a null key are not counted and get no position,
                                    // which keeps positions contiguous.
                                    if (!sqlReader.IsDBNull(0) && sqlReader.GetString(0) != null)
                                    {
                                        try
                                        {
                                            // Position equals the running count minus one, so kept
                                            // rows are numbered from 0.
                                            newRecStruct.Add(recno, countElementInScope - 1);
                                            if (recordMInIndex == -1)
                                            {
                                                recordMInIndex = recno;
                                            }
                                            recordMaxIndex = recno;
                                            // A recno that differs from the old list at the same
                                            // position marks the list as changed, even when the
                                            // count is the same.
                                            if (!isNewDataset && countElementInScope <= actualDataList.Length)
                                            {
                                                if (actualDataList[countElementInScope - 1] != recno)
                                                {
                                                    isNewDataset = true;
                                                }
                                            }
                                            // Only the first recno per key is kept, which in index
                                            // order is the first record with that key.
                                            if (!this.KeyFound.ContainsKey(sqlReader.GetString(0)))
                                            {
                                                this.KeyFound.Add(sqlReader.GetString(0), recno);
                                            }
                                        }
                                        catch (Exception) //Duplication de clé
                                        {
                                            // Add throws when a recno repeats; the loop ends there
                                            // and keeps the rows read so far.
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        countElementInScope--;
                                    }
                                }
                                else
                                {
                                    // Natural-order rows are not compared with the old list, so a
                                    // change is detected only by the count or by the flush check
                                    // above.
                                    newRecStruct.Add(Convert.ToInt32(sqlReader["WB_RECNO"]), countElementInScope - 1);
                                    if (recordMInIndex == -1)
                                    {
                                        recordMInIndex = recno;
                                    }
                                    recordMaxIndex = recno;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A locally started transaction is committed before the error propagates,
                        // so it does not stay open on the connection.
                        if (GetTransaction() == null)
                        {
                            currentTransaction.Commit();
                        }
                        throw e;
                    }
                }



                if (GetTransaction() == null)
                    currentTransaction.Commit();

                // The list, the first/last recnos, the page start and the deleted cache are
                // replaced only on change; otherwise the current position survives the refresh.
                if (isNewDataset || newRecStruct.Count() != actualDataList.Length)
                {
                    this._lstRecNo = newRecStruct;
                    this._FirstRecnoKey = recordMInIndex;
                    this._LastRecnoKey = recordMaxIndex;
                    // A new list invalidates the page, so the position restarts at page 0 and the
                    // page is reloaded on the next field access.
                    this._startRecord = 0;
                    NeedRefreshDataset = true;
                    _lstRecNoDeleted.Clear();
                    if (this.countElementInScope == 0)
                        this.eof= this.bof = true;
                }
                // Cleared only after a query has actually run.
                this._ToRefresh = false;
            }
        }

        /// <summary>
        /// Names ending in PARAM are read through their _VIEW variant, unless the name is this
        /// table's own full name (with sqlObj and sqlData set) and the table is a temp table. A
        /// null or empty name means this table's SQL name.
        /// </summary>
        protected string GetTableNameToRead(string? table = "")
        {
            if (table == null) table = string.Empty;
            table = string.IsNullOrEmpty(table) ? _myIndex.table.sqlName : table;
            if (table.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                if (_myIndex.table.sqlObj != null &&
                    _myIndex.table.sqlObj.sqlData != null &&
                    _myIndex.table.fullName.Equals(table, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!_myIndex.table.IsTempTable())
                    {
                        return table + "_VIEW";
                    }
                    else
                    {
                        return table;
                    }
                }
                else
                {
                    return table + "_VIEW";
                }
            }
            return table;
        }

        /// <summary>
        /// Refreshes with this query's own index, the table's read name and the table's connection.
        /// </summary>
        public void RefreshData()
        {
            RefreshData(this._myIndex, this.table.sqlNameToRead, this.table.sqlObj.mySqlConnection);
        }
        /// <summary>
        /// Rafraichir le contenu du tableau en fonction de l'élément _myIndex, du tableau _myTableName et de la base de donnée _myConnection enregistré dans la classe à l'instanciation.
        /// </summary>
        public void RefreshData(SQLIndex myindex, string tableName, SqlConnection mysqlConnection)
        {  
            string Query;
            string tmp = "";
            string order = "";

            // The new DataSet has no tables, so the RefreshQuery run at the end always treats the
            // list as new and resets the page start to 0.
            _myResult = new DataSet();
            _indexHandle = myindex.handle;
            _index = myindex.Name;
            _keyFrom = "";
            _keyTo = "";
            _myIndex = myindex;
            tableName = GetTableNameToRead(tableName);
            
            _myConnection = mysqlConnection;

            // Without a table name nothing is queried and the old list stays.
            if (string.IsNullOrWhiteSpace(tableName))
            {
                this._startRecord = 0;
                return;
            }
            if (!string.IsNullOrEmpty(myindex.KeyFrom) || !string.IsNullOrEmpty(myindex.KeyTo))
            {
                // A custom index whose range is whitespace-only selects the rows flagged in its
                // @SELECTED column instead of a key range.
                if (myindex.isCustom && string.IsNullOrEmpty(myindex.KeyFrom.Trim()) && string.IsNullOrEmpty(myindex.KeyTo.Trim()))
                {
                    tmp = $"([{myindex.fieldName}@SELECTED] = 1)";

                }
                else
                {
                    string query = string.Empty;
                    // WB_RECNO is converted to text so it can use the same string bounds as other
                    // keys.
                    if (myindex.fieldName.Equals("wb_recno", StringComparison.InvariantCultureIgnoreCase))
                    {
                        query = "convert([varchar],[WB_RECNO])";
                    }
                    else
                    {
                        query = $"[{myindex.fieldName}]";
                    }

                    // KeyTo is padded with Z up to the index length to widen the upper bound, so
                    // KeyTo "AB" with length 5 becomes "ABZZZ". Single quotes are doubled to fit
                    // in the SQL literal.
                    tmp = $"({query} BETWEEN '{myindex.KeyFrom.Replace("'", "''")}' AND '{myindex.KeyTo.PadRight(_myIndex.indexLength, 'Z').Replace("'", "''")}')";

                    _keyFrom = myindex.KeyFrom;
                    _keyTo = myindex.KeyTo;
                }
            }

            order = this.GetOrder();
            myOrder = order;
            // The table's recno index covers every record: its query gets neither the table filter
            // nor the deleted-row condition.
            if (!table.recnoIndex.Equals(myindex))
            {

                if (!string.IsNullOrWhiteSpace(WhereClause))
                {
                    if (!string.IsNullOrWhiteSpace(tmp)) tmp += " AND ";
                    tmp += "(" + SQLTools.ConvertDBFSQLCondition(SQLTools.ParseDBFSQL(WhereClause, this._myIndex.table._FieldDefinition)) + ")";
                }

                if (ShowDeleted() == false)
                {
                    if (!string.IsNullOrWhiteSpace(tmp))
                        tmp += " AND isnull(WB_DELETED,0) <> 1";
                    else
                        tmp = "isnull(WB_DELETED,0) <> 1";
                }
            }
            // Natural order or an unnamed index returns WB_RECNO alone, so RefreshQuery builds no
            // key map. The other indexes return the key, aliased as the index name plus IDX,
            // followed by WB_RECNO.
            if (string.IsNullOrWhiteSpace(myindex.Name) || _myIndex.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase))
            {
                Query = "SELECT WB_RECNO FROM [" + tableName + "] " + (tmp.Equals(string.Empty) ? "" : "WHERE " + tmp) + order;
            }
            else if (myindex.isUnique)
            {
                // A unique index keeps one row per key, represented by the lowest recno carrying
                // it.
                Query = $"SELECT [{myindex.fieldName}] AS [{myindex.Name}IDX], MIN(WB_RECNO) AS WB_RECNO FROM [{tableName}] " + (tmp.Equals(string.Empty) ? "" : "WHERE " + tmp + " ") + "GROUP BY [" + myindex.fieldName + "] " + order;
            }
            else
            {
                if (myindex.isCustom)
                {
                    // A custom index also requires its @SELECTED flag column to be 1.
                    tmp = "ISNULL([" + myindex.fieldName + "@SELECTED],0)=1" + (tmp.Equals(string.Empty) ? string.Empty : " AND " + tmp);
                }
                Query = $"SELECT [{myindex.fieldName}] AS [{myindex.Name}IDX], WB_RECNO FROM [{tableName}] " + (tmp.Equals(string.Empty) ? "" : "WHERE " + tmp) + order;

            }
            myQuery = Query;
            this.RefreshQuery(mysqlConnection);
        }

        /// <summary>
        /// Loads the full rows of the current page into _myResult. If the table's current recno is
        /// already among the loaded rows, the page is kept and only the flag is cleared.
        /// </summary>
        public void RefreshDataSet()
        {

            string Query;
            string tmp = "";
            StringBuilder strBlockList = new StringBuilder();

            if (_myResult != null && _myResult.Tables.Count > 0 && _myResult.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < _myResult.Tables[0].Rows.Count; i++)
                {
                    if (Convert.ToInt32(_myResult.Tables[0].Rows[i]["WB_RECNO"]) == table.currentRecno)
                    {
                        this.NeedRefreshDataset = false;
                        return;
                    }
                }
            }

            string tableName = GetTableNameToRead();

            this._myResult = new DataSet();

            if (string.IsNullOrWhiteSpace(tableName)) return;

            if (this._myIndex == null || string.IsNullOrWhiteSpace(this._myIndex.Name))
            {
                this._indexHandle = -1;
                this._index = "";
            }
            else
            {
                this._indexHandle = this._myIndex.handle;
                this._index = this._myIndex.Name;
            }


            if (_lstRecNo != null && _lstRecNo.Count() > 0)
            {
                var temp = _lstRecNo.Keys.ToArray();
                // Collects recnos from _startRecord for one page, stopping at the end of the list:
                // 2500 records, page start 2000 and size 1000 give positions 2000 to 2499.
                for (int i = _startRecord; i < _startRecord + this._nbrRecordByDataSet; i++)
                {
                    if (i >= _lstRecNo.Count())
                    {
                        break;
                    }
                    if (strBlockList.Length > 0) strBlockList.Append(',');
                    strBlockList.Append(temp[i]);
                }
                temp = null;
            }
            if (strBlockList.Length > 0)
            {
                tmp = string.Format("(WB_RECNO in ({0}))", strBlockList);
            }
            else
            {
                // With an empty list the query filters on recno -1 instead of an empty IN list,
                // which SQL Server would reject.
                tmp = string.Format("WB_RECNO = -1");
            }

            if (this._myIndex != null && !string.IsNullOrWhiteSpace(this._myIndex.Name)
                && !this._myIndex.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase)
                && !this._myIndex.Name.Equals("CUR_ORDERBYIDX", StringComparison.InvariantCultureIgnoreCase))
            {
                // Rows are sorted the same way as the index query sorts positions, so row i of the
                // page is position _startRecord + i.
                Query = $"SELECT {table.GetFieldsForSelect(this._myIndex.fieldName)} FROM [{tableName}] WHERE {tmp} ORDER BY [{this._myIndex.fieldName}] {(this._myIndex.isDescending ? "DESC" : "ASC")}, WB_RECNO";
            }
            else
            {
                // Natural order and CUR_ORDERBYIDX follow GetOrder; for CUR_ORDERBYIDX that name
                // is also passed as the field to GetFieldsForSelect.
                string oldField = string.Empty;
                if (this._myIndex != null && !string.IsNullOrEmpty(this._myIndex.Name) && this._myIndex.Name.Equals("CUR_ORDERBYIDX", StringComparison.InvariantCultureIgnoreCase))
                {
                    oldField = "CUR_ORDERBYIDX";
                }
                this.myOrder = this.GetOrder();
                Query = $"SELECT {table.GetFieldsForSelect(oldField)} FROM [{tableName}] WHERE {tmp} {myOrder}";
            }
            using (SqlCommand mySQLcommand = new SqlCommand(Query, this._myConnection, GetTransaction()))
            {
                using (SqlDataAdapter adapter = new SqlDataAdapter(mySQLcommand))
                {
                    adapter.Fill(this._myResult);
                }
            }
            // RefreshQuery compares this timestamp with table.lastFlush to decide whether the list
            // must be rebuilt.
            this.lastDataSetRefresh = DateTime.Now;
            this.NeedRefreshDataset = false;
        }

        /// <summary>
        /// True when the recno belongs to this query's scope; the list is refreshed first when
        /// ToRefresh is set.
        /// </summary>
        public bool RecnoInScope(int recno)
        {
            if (ToRefresh)
            {
                RefreshData(this._myIndex, table.sqlName, this.table.sqlObj.mySqlConnection);
            }
            return this._lstRecNo.TryGetValue(recno, out _);
        }

        /// <summary>
        /// Summary for display; the call to GetRecNo can itself trigger a refresh through
        /// nbrRecord.
        /// </summary>
        public override string ToString()
        {
            return $"{_myIndex.table.alias}({_myIndex.Name}) Recno:{GetRecNo()} | bof: {bof} eof: {eof}";
        }

        /// <summary>
        /// Returns the given column or expression for the current recno as text, or an empty string
        /// when no row comes back; the argument becomes the SELECT list.
        /// </summary>
        public string GetIndexValue(string indexname)
        {
            string RetVal = "";
            using (SqlCommand mySQLralue = new SqlCommand($"SELECT {indexname} FROM [{GetTableNameToRead()}] where WB_RECNO = {GetRecNo()}", _myConnection, GetTransaction()))
            {
                using (SqlDataReader reader = mySQLralue.ExecuteReader())
                {
                    if (reader.Read())
                        RetVal = reader[0].ToString();
                    reader.Close();
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Column position of a field in the loaded page, loading the page first when flagged; a
        /// missing column makes the lookup fail.
        /// </summary>
        public int GetOrdinal(string fieldname)
        {
            if (NeedRefreshDataset)
            {
                RefreshDataSet();
            }
            return MyResult.Tables[0].Columns[fieldname].Ordinal;
        }

        /// <summary>
        /// Orders strings with nulls first and treats a string that starts with the other as equal.
        /// Compare("ABC", "AB") is 0, but Compare("AB", "ABC") is negative; all other pairs fall
        /// back to string.CompareTo.
        /// </summary>
        private class KeyComparer : IComparer<string>
        {
            public int Compare(string? x, string? y)
            {
                if (x == null)
                    if (y == null)
                        return 0;
                    else
                        return -1;
                else
                    if (y == null)
                    return 1;
                if (x.StartsWith(y))
                    return 0;
                return x.CompareTo(y);
            }

        }
    }
}
