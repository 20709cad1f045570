/*
 * Maps handle-based table and index operations onto SQL Server commands that share one connection
 * and the current mySqlTransaction. It covers key-length lookup, fragmentation-driven index
 * maintenance, filters, seeks, scopes and writing pending field edits back to the database.
 * Handles are resolved through _handles or GetHandleValue into SQLTable and SQLIndex objects.
 * Public methods return 0 on success or an error code, and hand results back through ref
 * parameters. Cached index queries are mostly not reloaded eagerly: SQLSetAOF, SQLSaveRecord and
 * RefreshDataTable set ToRefresh, and SQLSeek reloads a stale index before searching it.
 * SQLSaveRecord turns the pending values in table._Fields into INSERT or UPDATE statements that
 * ExecuteUpdateQuery runs and commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Ana = Obdalin;

using System.Data;
using System.Data.SqlClient;
namespace Obdalin.Database.Class
{
    public partial class SQLClass
    {
        #region Generic
        /// <summary>
        /// Asks SQL Server for the defined length of the column named index.Name + "IDX" on the
        /// table's sqlNameToRead. COL_LENGTH reports bytes, so for a Unicode column the value is
        /// twice the character count. Fails with SQL_INVALID_INDEX_HANDLE for an unknown handle and
        /// SQL_INVALID_INDEX_NAME for an unnamed index, before any query is run.
        /// </summary>
        public int SQLGetKeyLength(int hIndex, ref int len)
        {
            var index = _handles.GetIndex(hIndex);
            if (index == null)
            {
                return (SQL_INVALID_INDEX_HANDLE);
            }
            if (string.IsNullOrEmpty(index.Name))
            {
                return (SQL_INVALID_INDEX_NAME);
            }
            // Reset before querying, so len stays 0 when the reader returns no row.
            len = 0;
            string sqlQuery = "SELECT COL_LENGTH(@tableName, @columnName)";
            using (SqlCommand cmd = new SqlCommand(sqlQuery, mySqlConnection, this.mySqlTransaction))
            {
                // A null sqlNameToRead is sent as DBNull, because AddWithValue cannot infer a SQL
                // type from a null reference.
                cmd.Parameters.AddWithValue("@tableName", (object)index.table.sqlNameToRead ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@columnName", index.Name + "IDX");
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                    if (rdr.Read())
                    {
                        len = System.Convert.ToInt32(rdr[0]);
                    }
                    rdr.Close();
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads the fragmentation of every index on the table from sys.dm_db_index_physical_stats
        /// in LIMITED mode. Indexes at 30% or more are rebuilt, indexes above 5% and below 30% are
        /// reorganized, and the rest are left alone. Rebuilds run before reorganizations, on the
        /// same connection and transaction. The percentage is rounded by Convert.ToInt32 before
        /// comparing: 29.6 becomes 30 and is rebuilt, while 5.4 becomes 5 and is skipped.
        /// </summary>
        public int Reindex(int hTable)
        {
            Ana.Database.Class.SQL.SQLTable table = _handles.GetTable(hTable);
            if (table == null) return SQL_INVALID_TABLE_HANDLE;
            List<string> idxToRebuild = new List<string>();
            List<string> idxReorg = new List<string>();

            // Rows are matched by table name through sys.tables and joined to sys.indexes by
            // object_id and index_id, which gives each physical-stats row its index name.
            string myQuery = @"SELECT idx.name,det.avg_fragmentation_in_percent
                    FROM sys.tables t
                    JOIN sys.dm_db_index_physical_stats(DB_ID(@dbName), default, NULL, NULL, 'LIMITED') det ON t.object_id = det.object_id
                    JOIN sys.indexes idx
                    ON det.object_id = idx.object_id AND det.index_id = idx.index_id
                    where t.name = @tableName";


            using (SqlCommand cmd = new SqlCommand(myQuery, mySqlConnection, this.mySqlTransaction))
            {
                cmd.Parameters.AddWithValue("@dbName", (object)table.dbName ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@tableName", (object)table.sqlName ?? DBNull.Value);
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        int percent = System.Convert.ToInt32(rdr[1]);
                        // A heap has no index name; DBNull.ToString() yields an empty string, so
                        // the emptiness checks below drop such rows.
                        string idxName = rdr[0].ToString();


                        if (percent >= 30 && (!string.IsNullOrEmpty(idxName)))
                        {
                            idxToRebuild.Add(idxName);
                        }
                        else if (percent < 30 && percent > 5 && (!string.IsNullOrEmpty(idxName)))
                        {
                            idxReorg.Add(idxName);
                        }

                    }
                    rdr.Close();
                }
            }

            // Both lists are fully collected before any ALTER runs, because the reader must be
            // closed before the same connection can execute another command.
            RebuildIndexes(idxToRebuild.ToArray(), table);
            ReorgIndexes(idxReorg.ToArray(), table);

            return 0;
        }

        /// <summary>
        /// Issues one ALTER INDEX ... REORGANIZE per name; any failing statement throws out of the
        /// loop and skips the remaining indexes.
        /// </summary>
        private void ReorgIndexes(string[] indexes, Ana.Database.Class.SQL.SQLTable table)
        {
            foreach (string index in indexes)
            {
                // The index name is bracket-quoted with any ']' doubled, so a name such as "a]b"
                // is sent as [a]]b]; the table name is only wrapped in brackets.
                string myQuery = $"ALTER INDEX [{index.Replace("]", "]]")}] ON [{table.sqlName}] REORGANIZE";
                using SqlCommand cmdReorg = new SqlCommand(myQuery, this.mySqlConnection, this.mySqlTransaction);
                cmdReorg.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Issues one ALTER INDEX ... REBUILD per name in list order; a failure stops the loop at
        /// that index.
        /// </summary>
        private void RebuildIndexes(string[] indexes, Ana.Database.Class.SQL.SQLTable table)
        {
            foreach (string index in indexes)
            {
                string myQuery = $"ALTER INDEX [{index.Replace("]", "]]")}] ON [{table.sqlName}] REBUILD";
                using SqlCommand cmdRebuild = new SqlCommand(myQuery, this.mySqlConnection, this.mySqlTransaction);
                cmdRebuild.ExecuteNonQuery();
            }
        }

        #endregion Generic

        #region Epoch
        /// <summary>
        /// Stores the value as given, without any range check.
        /// </summary>
        public int SQLSetEpoch(int epoch)
        {
            Epoch = epoch;
            return (0);
        }

        public int SQLGetEpoch(ref int epoch)
        {
            epoch = Epoch;
            return (0);
        }
        #endregion Epoch

        #region Plain query
        /// <summary>
        /// Reports how many table handles are currently registered in _handles.
        /// </summary>
        public int SQLGetNumOpenTables(ref int num)
        {
            num = _handles.TablesHandles().Length;
            return (0);
        }
        #endregion Plain query

        #region Ordonnancement
        public int SQLSetOptimizedAdd(bool value)
        {
            OptimizedAdd = value;
            return (0);
        }

        /// <summary>
        /// While this is true, SQLFlushFileBuffers saves pending field edits and repositions the
        /// table; while it is false, that method does nothing.
        /// </summary>
        public int SQLSetOptimizedPut(bool value)
        {
            OptimizedPut = value;
            return (0);
        }
        #endregion Ordonnancement

        #region Date
        public int SQLSetDateFormat(string newFormat)
        {
            DateFormat = newFormat;
            return (0);
        }

        /// <summary>
        /// llength receives the character count of the stored format.
        /// </summary>
        public int SQLGetDateFormat(ref string sDateFormat, ref int llength)
        {
            sDateFormat = DateFormat;
            llength = sDateFormat.Length;
            return (0);
        }
        #endregion Date

        #region Filter
        /// <summary>
        /// Passing an empty filter routes to SQLSetAOF's reset branch, which marks caches stale
        /// instead of querying.
        /// </summary>
        public int SQLClearAOF(int hTable)
        {
            return (SQLSetAOF(hTable, string.Empty, 0));
        }



        /// <summary>
        /// Sets the table-wide filter text stored in table.filter; iResolve is not read. The call
        /// returns 0 early when the filter equals the active index's WHERE clause, equals the
        /// current table filter, or both filters are blank. A blank filter only marks caches stale.
        /// A non-blank filter reloads the active index at once, so an invalid expression fails here
        /// and not on a later seek.
        /// </summary>
        public int SQLSetAOF(int hTable, string sFilter, int iResolve)
        {
            Ana.Database.Class.SQL.SQLTable table = null;
            Ana.Database.Class.SQL.SQLIndex index = null;
            int ret = GetHandleValue(hTable, ref table, ref index);
            if (ret != 0) return ret;

            if (sFilter.Equals(index.ActiveQuery.WhereClause))
            {
                return (0);
            }

            if (table.filter == sFilter)
            {
                return (0);
            }
            if (string.IsNullOrWhiteSpace(sFilter) && string.IsNullOrWhiteSpace(table.filter))
                return 0;
            if (string.IsNullOrWhiteSpace(sFilter))
            {
                // Clearing marks the natural-order index and every named index stale, so SQLSeek
                // reloads them lazily without the filter.
                table.filter = "";
                table.naturalOrderIndex.ActiveQuery.ToRefresh = true;
                foreach (Ana.Database.Class.SQL.SQLIndex indexToProcess in table.GetIndexes())
                {
                    if (string.IsNullOrEmpty(indexToProcess.Name)) continue;
                    indexToProcess.ActiveQuery.ToRefresh = true;
                }
                return 0;
            }


            string oldFilter = table.filter;
            try
            {
                table.filter = sFilter;
                // Assigning table.filter before RefreshData lets the reload build its query from
                // the new filter.
                index.ActiveQuery.RefreshData(index, table.sqlNameToRead, this.mySqlConnection);
                if (string.IsNullOrEmpty(index.Name))
                    index.ActiveQuery.RefreshData(index, table.sqlNameToRead, this.mySqlConnection);

                // The index just reloaded is skipped, and unnamed indexes are not marked here; the
                // natural-order index is handled separately below.
                foreach (Ana.Database.Class.SQL.SQLIndex indexToProcess in table.GetIndexes())
                {
                    if (indexToProcess == index) continue;
                    if (string.IsNullOrEmpty(indexToProcess.Name))
                        continue;
                    indexToProcess.ActiveQuery.ToRefresh = true;
                }
                // Compared by handle, so the natural-order index is marked stale unless it is the
                // index that was just reloaded.
                if (index.handle != table.naturalOrderIndex.handle)
                    table.naturalOrderIndex.ActiveQuery.ToRefresh = true;
            }
            catch (Exception)
            {
                // On any failure the previous filter is restored and the active index is reloaded
                // with it, so the cache matches table.filter again before SQL_INVALID_EXPRESSION
                // is returned.
                table.filter = oldFilter;
                index.ActiveQuery.RefreshData(index, table.sqlNameToRead, this.mySqlConnection);
                return (SQL_INVALID_EXPRESSION);
            }
            return (0);
        }

        #endregion Filter

        #region Seek
        /// <summary>
        /// Converts the enum arguments to their integer values and delegates to the int-based
        /// overload.
        /// </summary>
        public int SQLSeek(int hIndex, string sKey, int iKeyLen, AdsSeekDataTypeOptions iDataType, AdsSeekTypeOptions iSeekType, ref int bFound)
        {
            return (SQLSeek(hIndex, sKey, iKeyLen, (int)iDataType, (int)iSeekType, ref bFound));
        }

        /// <summary>
        /// Pending field edits are saved first, so the seek runs against stored data. Tables whose
        /// fullName ends in PARAM are looked up in the in-memory Params dictionary instead of an
        /// index. Other tables search the index's cached key list: an exact hit sets bFound to 1,
        /// and otherwise iSeekType picks how the cursor is placed. bFound and the return code are
        /// separate outputs; a key that is not found still returns 0.
        /// </summary>
        public int SQLSeek(int hIndex, string sKey, int iKeyLen, int iDataType, int iSeekType, ref int bFound)
        {
            Ana.Database.Class.SQL.SQLTable table = null;
            Ana.Database.Class.SQL.SQLIndex index = null;
            int ret = GetHandleValue(hIndex, ref table, ref index);
            if (ret != 0) return ret;

            if (string.IsNullOrEmpty(sKey))
            {
                sKey = "";
            }

            if (table._Fields?.Count() > 0) SQLSaveRecord(table.handle);

            if (table.fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                SeekedParamFlag = true;
                // Params is filled on first use and reused until SQLSaveRecord clears it after a
                // save on a PARAM table. Keys are the first column uppercased; values hold
                // wb_recno and the second and third columns joined.
                if (Params.Count == 0)
                {
                    string myQuery;
                    myQuery = $"SELECT {table.GetFieldsForSelect("")} FROM [{table.sqlName}] WHERE isnull(wb_deleted,0) = 0";
                    try
                    {
                        using (SqlCommand cmd = new SqlCommand(myQuery, mySqlConnection, this.mySqlTransaction))
                        {
                            using (SqlDataReader rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    if (!rdr.IsDBNull(0))
                                    {
                                        try
                                        {
                                            // A row whose conversion or Add throws is skipped, and
                                            // loading continues. A duplicate key makes Add throw,
                                            // so the first row loaded for that key wins.
                                            Params.Add(rdr.GetString(0).ToUpper(), new Param(System.Convert.ToInt32(rdr["wb_recno"]), rdr.GetString(1) + rdr.GetString(2)));
                                        }
                                        catch (Exception ex)
                                        {
                                            var msg = ex.Message;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var msg = ex.Message;
                    }
                }
                // The search key is padded to 25 characters and uppercased, so "tva" is looked up
                // as "TVA" plus 22 spaces. A stored first-column value matches only when its
                // uppercased text equals that padded form.
                if (Params.TryGetValue(sKey.PadRight(25).ToUpper(), out Param param))
                {
                    table.currentRecno = param.recno;
                    SeekedParam = sKey.PadRight(25).ToUpper();
                    bFound = 1;
                }
                else
                {
                    SeekedParam = "";
                    bFound = 0;
                }
                return 0;
            }

            // The key is cut to the index's key width, so a longer search key is compared on its
            // leading indexLength characters.
            sKey = Ana.Database.Class.SQL.SQLTools.LeftString(sKey, index.indexLength);
            // Records this index's handle as the table's CurrentQuery before searching.
            table.CurrentQuery = index.handle;

            if (index.ActiveQuery == null)
            {
                index.ActiveQuery.RefreshData(index, table.sqlNameToRead, this.mySqlConnection);
            }
            else if (index.ActiveQuery.ToRefresh)
            {
                // Reloads a cache that an earlier filter change or save marked stale, then clears
                // the flag so later seeks reuse it.
                index.ActiveQuery.RefreshData(index, table.sqlNameToRead, table.sqlObj.mySqlConnection);
                index.ActiveQuery.ToRefresh = false;
            }
            if (index.ActiveQuery.FindKey(sKey))
                bFound = 1;
            else
            {
                bFound = 0;
                switch (iSeekType)
                {
                    // A soft seek miss parks the table past the end. With 120 records counted on
                    // the recno index, currentRecno becomes 121, eof is set and the table has no
                    // current record.
                    case (int)AdsSeekTypeOptions.ADS_SOFTSEEK:
                        table.currentRecno = table.recnoIndex.ActiveQuery.RecordCount(true) + 1;
                        index.ActiveQuery.bof = false;
                        index.ActiveQuery.eof = true;
                        table.noCurrentRecord = true;
                        table.gotoRecnoOutsideScope = false;
                        break;
                    // The search shortens the prefix one character at a time, from length - 1 down
                    // to 1. Among cached keys with that prefix, the first one in list order that
                    // sorts below sKey (culture-sensitive string.Compare) and that FindKey accepts
                    // becomes the position. For sKey "ABD" with keys "ABA","ABC","ABE", prefix
                    // "AB" is tried first and "ABA" is chosen. Only the DESCEND option reports it
                    // as found.
                    case (int)AdsSeekTypeOptions.ADS_SOFTSEEK_DESCEND:
                    case (int)AdsSeekTypeOptions.ADS_SOFTSEEK_UNIQUE:
                        for (int i = sKey.Length - 1; i > 0; i--)
                        {
                            IEnumerable<string> query = index.ActiveQuery.keys.Where(x => x.StartsWith(sKey.Substring(0, i)));
                            foreach (string key in query)
                            {
                                if (string.Compare(sKey, key) > 0)
                                {
                                    if (index.ActiveQuery.FindKey(key))
                                    {
                                        if (iSeekType == (int)AdsSeekTypeOptions.ADS_SOFTSEEK_DESCEND)
                                        {
                                            bFound = 1;
                                        }
                                        return (0);
                                    }
                                }
                            }
                        }
                        // End of File, goto bottom
                        index.ActiveQuery.bof = false;
                        index.ActiveQuery.eof = true;
                        table.noCurrentRecord = true;
                        table.gotoRecnoOutsideScope = false;
                        break;
                    default:
                        break;
                }
            }
            return (0);
        }

        /// <summary>
        /// Reads the current record's value of column index.Name + "IDX" through SQLGetString; an
        /// unnamed index yields an empty key of length 0. Shorter values are padded with spaces to
        /// indexLength, the width SQLSeek cuts keys to. For example, with indexLength 10 the value
        /// "AB" is returned as "AB" plus 8 spaces and iLength is set to 10. The return code from
        /// SQLGetString is passed through.
        /// </summary>
        public int SQLExtractKey(int hIndex, ref string sKey, ref int iLength)
        {
            Ana.Database.Class.SQL.SQLIndex index = _handles.GetIndex(hIndex);
            if (index == null)
            {
                return (SQL_INVALID_INDEX_HANDLE);
            }
            if (string.IsNullOrWhiteSpace(index.Name))
            {
                sKey = "";
                iLength = 0;
                return (0);
            }
            int ret = SQLGetString(index.HTable, index.Name + "IDX", ref sKey, ref iLength, 0);
            if (iLength < index.indexLength)
            {
                sKey = sKey.PadRight(index.indexLength, ' ');
                iLength = sKey.Length;
            }
            return ret;
        }




        #endregion Seek

        #region Scope
        /// <summary>
        /// ADS_SCOPED_TOP returns the trimmed KeyFrom; any other option value returns the trimmed
        /// KeyTo. On entry iBufferLen is the caller's capacity, and on success it is set to the
        /// scope length. With a capacity of 5, a scope of "ABCDEF" returns SQL_INSUFFICIENT_BUFFER
        /// and sScope is left untouched.
        /// </summary>
        public int SQLGetScope(int hIndex, int iScopeOption, ref string sScope, ref int iBufferLen)
        {
            Ana.Database.Class.SQL.SQLIndex index = _handles.GetIndex(hIndex);
            if (index == null)
            {
                return (SQL_INVALID_INDEX_HANDLE);
            }
            if (iScopeOption == (int)AdsScopeOptions.ADS_SCOPED_TOP)
            {
                if (index.KeyFrom.Trim().Length > iBufferLen)
                {
                    return (SQL_INSUFFICIENT_BUFFER);
                }
                sScope = index.KeyFrom.Trim();
                iBufferLen = sScope.Length;
                return (0);
            }
            else
            {
                if (index.KeyTo.Trim().Length > iBufferLen)
                {
                    return (SQL_INSUFFICIENT_BUFFER);
                }
                sScope = index.KeyTo.Trim();
                iBufferLen = sScope.Length;
                return (0);
            }
        }



        #endregion Scope

        #region Save Record

        /// <summary>
        /// Writes the pending values held in table._Fields, whose keys look like "recno###field".
        /// Consecutive keys sharing a recno prefix form one group, and each group becomes one
        /// statement. A recno that reappears after other keys therefore produces a second
        /// statement. table.AddRecord picks INSERT or UPDATE; it is set from the sign of the first
        /// group's recno and cleared by ExecuteUpdateQuery after an insert. The first failing
        /// statement returns its code at once, and the pending fields stay in _Fields.
        /// </summary>
        public int SQLSaveRecord(int hTable)
        {
            string myQuery;
            int recno = 0;
            int recCount;
            bool ADD_ONLY = false;
            List<Ana.Database.Class.SQL.SQLFields> sqlFields = new List<Ana.Database.Class.SQL.SQLFields>();
            string memoryRecnoKey = "";
            int memoryRecno = 0;
            string memoryFieldKey = "";
            Ana.Database.Class.SQL.SQLTable table = null;
            Ana.Database.Class.SQL.SQLIndex index = null;
            int ret = GetHandleValue(hTable, ref table, ref index);
            if (ret != 0) return ret;

            if (table.CountField() > 0)
            {
                // recCount comes from the last key's recno. A negative value marks ADD_ONLY, and
                // that record's identity from the INSERT replaces recCount. For keys
                // "12###NAME","12###QTY","-1###NAME", group 12 is updated, group -1 is inserted,
                // and recCount changes from -1 to the new identity, e.g. 457.
                string myKey = table._Fields.Fields.Keys.Last();
                recCount = System.Convert.ToInt32(myKey.Substring(0, myKey.IndexOf("###")));
                ADD_ONLY = (recCount < 0);

                foreach (string fieldKey in table.GetFieldsKey())
                {
                    if (string.IsNullOrWhiteSpace(memoryRecnoKey))
                    {
                        memoryRecnoKey = fieldKey.Substring(0, fieldKey.IndexOf("###"));
                        memoryRecno = int.Parse(memoryRecnoKey);
                        sqlFields = new List<Ana.Database.Class.SQL.SQLFields>();
                        table.AddRecord = System.Convert.ToInt32(memoryRecnoKey) < 0;

                    }
                    // Keys belonging to the current group only add their field and move on; the
                    // group is written when a key with a different recno appears.
                    if (fieldKey.Substring(0, fieldKey.IndexOf("###")) == memoryRecnoKey)
                    {
                        memoryFieldKey = fieldKey.Substring(fieldKey.IndexOf("###") + 3);
                        sqlFields.Add(table.GetField(memoryRecnoKey, memoryFieldKey));
                        continue;
                    }
                    //Traitement sur fin enregistrement
                    myQuery = InitSaveQuery(table);
                    if (table.AddRecord)
                    {
                        CompleteInsertQuery(ref myQuery, table, sqlFields);
                        recno = 0;
                    }
                    else
                    {
                        CompleteUpdateQuery(hTable, ref myQuery, table, sqlFields);
                        recno = memoryRecno;
                    }
                    if (sqlFields.Count() > 0)
                    {
                        ret = ExecuteUpdateQuery(myQuery, table, ref recno);
                        if (ret != 0) return ret;
                        if (ADD_ONLY && memoryRecno == recCount)
                            recCount = recno;
                    }

                    // After writing a group, the key that ended it starts the next group and
                    // supplies its first field.
                    memoryRecnoKey = fieldKey.Substring(0, fieldKey.IndexOf("###"));
                    memoryRecno = int.Parse(memoryRecnoKey);
                    sqlFields = new List<Ana.Database.Class.SQL.SQLFields>();
                    memoryFieldKey = fieldKey.Substring(fieldKey.IndexOf("###") + 3);
                    sqlFields.Add(table.GetField(memoryRecnoKey, memoryFieldKey));

                }
                //Traitement final
                myQuery = InitSaveQuery(table);
                if (table.AddRecord)
                {
                    CompleteInsertQuery(ref myQuery, table, sqlFields);
                    recno = 0;
                }
                else
                {
                    CompleteUpdateQuery(hTable, ref myQuery, table, sqlFields);
                    recno = memoryRecno;
                }
                if (sqlFields.Count() > 0)
                {
                    ret = ExecuteUpdateQuery(myQuery, table, ref recno);
                    if (ret != 0) return ret;
                    if (ADD_ONLY && memoryRecno == recCount)
                        recCount = recno;
                }

                // While the table name is still listed in transactionLock, pending fields and
                // caches are kept as they are. Otherwise the pending fields are cleared and the
                // caches are brought up to date.
                if (transactionLock.FindAll(x => x == table.name).Count == 0)
                {
                    table._Fields.Clear();
                    table.lastFlush = DateTime.Now;
                    if (!this.sqlData.UseDataSetInMemory)
                    {
                        // Without the in-memory data set, every index of the table is marked
                        // stale, the active index is reloaded, and the cursor moves to recCount.
                        this.RefreshDataTable(table.handle);
                        index.ActiveQuery.RefreshData(index, table.sqlNameToRead, this.mySqlConnection);
                        this.SQLGoToRecord(hTable, recCount);
                    }
                    else
                    {
                        if (recCount != 0)
                        {
                            int tmpRecount;
                            //Update en memoire
                            if (sqlFields.Find(x => x.fieldName.Equals("WB_DELETED", StringComparison.InvariantCultureIgnoreCase)) != null)
                            {
                                try
                                {
                                    foreach (Ana.Database.Class.SQL.SQLIndex indexToProcess in this._handles.IndexesHandles())
                                    {
                                        if (indexToProcess.table.handle != hTable || indexToProcess.ActiveQuery == null) continue;
                                        if (indexToProcess.Name != index.Name)
                                        {
                                            indexToProcess.ActiveQuery.ToRefresh = true;
                                        }
                                    }
                                    // A deletion is applied to the cached data sets of the active
                                    // and recno indexes, while the table's other indexes are
                                    // marked for a full reload.
                                    SetDeletedInDataSet(index, recCount);
                                    SetDeletedInDataSet(table.recnoIndex, recCount);
                                }
                                catch (Exception ex)
                                { };
                                SQLGoToRecord(hTable, recCount);
                            }
                            else if (ADD_ONLY)
                            {
                                //Uniquement sur ajout.
                                if (table.recnoIndex.ActiveQuery._lstRecNo.TryGetValue(recCount, out tmpRecount) == false)
                                {
                                    // The new recno is appended to the recno index's list. Count -
                                    // 1 is read before Add, so with 10 existing entries the new
                                    // one is stored with value 9.
                                    table.recnoIndex.ActiveQuery._lstRecNo.Add(recCount, table.recnoIndex.ActiveQuery._lstRecNo.Count - 1);
                                    table.recnoIndex.ActiveQuery._LastRecnoKey = recCount;
                                    table.recnoIndex.ActiveQuery.countElementInScope++;
                                }
                                SQLGoToRecord(hTable, recCount);
                            }
                        }
                    }
                }
            }
            // Saving a PARAM table empties the Params cache, so the next PARAM seek reloads it
            // from the database.
            if (table.sqlName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase)) Params.Clear();
            return (0);
        }

        /// <summary>
        /// Runs one save statement inside mySqlTransaction. A new transaction is started when there
        /// is none, or when the existing one has been committed or rolled back, which leaves its
        /// Connection null. On success the table alias is removed from transactionLock, and the
        /// transaction is committed once the list is empty and globalTransaction is false. On
        /// failure it rolls back unless globalTransaction is set, empties both lock lists and
        /// returns a nonzero code.
        /// </summary>
        private int ExecuteUpdateQuery(string myQuery, Ana.Database.Class.SQL.SQLTable table, ref int recno)
        {
            if (table.AddRecord)
            {
                if (this.mySqlTransaction == null || this.mySqlTransaction.Connection == null)
                {
                    this.mySqlTransaction = this.mySqlConnection.BeginTransaction();
                    TransactionOpen = true;
                }
                using (SqlCommand cmd = new SqlCommand(myQuery, this.mySqlConnection, this.mySqlTransaction))
                {
                    try
                    {
                        cmd.Transaction = mySqlTransaction;
                        // The INSERT carries OUTPUT Inserted.WB_RECNO, so ExecuteScalar returns
                        // the identity of the new row into recno.
                        recno = System.Convert.ToInt32(cmd.ExecuteScalar());
                        // Cleared before the result is checked, so the next group in SQLSaveRecord
                        // is treated as an update even when this insert failed.
                        table.AddRecord = false;
                        if (recno <= 0)
                        {
                            try
                            {
                                if (!globalTransaction)
                                {
                                    this.mySqlTransaction.Rollback();
                                    this.mySqlTransaction = null;
                                    TransactionOpen = false;
                                }
                            }
                            catch (Exception ex) { }
                            this.tableInTransaction.Clear();
                            this.transactionLock.Clear();
                            return 999999;
                        }
                        this.transactionLock.RemoveAll(x => x == table.alias);
                        if (this.transactionLock.Count == 0 && !globalTransaction)
                        {
                            this.tableInTransaction.Clear();
                            this.mySqlTransaction.Commit();
                            this.mySqlTransaction = null;
                            TransactionOpen = false;
                        }
                    }
                    catch (Exception e)
                    {
                        if (!globalTransaction)
                        {
                            try { this.mySqlTransaction.Rollback(); } catch (Exception) { }
                            this.mySqlTransaction = null;
                            TransactionOpen = false;
                        }
                        this.tableInTransaction.Clear();
                        this.transactionLock.Clear();
                        // Exceptions during the insert map to 9999999, while a non-positive
                        // returned recno maps to 999999.
                        return 9999999;
                    }
                }
            }
            else
            {
                // Updates are targeted by record number, and exactly one affected row counts as
                // success. Zero or several affected rows go down the rollback path and return
                // 999999.
                myQuery = myQuery + string.Format(" WHERE WB_RECNO={0}", recno);
                if (this.mySqlTransaction == null || this.mySqlTransaction.Connection == null)
                {
                    this.mySqlTransaction = this.mySqlConnection.BeginTransaction();
                    TransactionOpen = true;
                }
                using (SqlCommand cmd = new SqlCommand(myQuery, this.mySqlConnection, this.mySqlTransaction))
                {
                    cmd.Transaction = mySqlTransaction;

                    if (cmd.ExecuteNonQuery() != 1)
                    {
                        if (!globalTransaction)
                        {
                            this.mySqlTransaction.Rollback();
                            this.mySqlTransaction = null;
                            TransactionOpen = false;
                        }

                        this.tableInTransaction.Clear();
                        this.transactionLock.Clear();
                        return 999999;
                    }
                    this.transactionLock.RemoveAll(x => x == table.alias);
                    if (this.transactionLock.Count == 0)
                    {
                        // In this branch tableInTransaction is cleared whenever transactionLock
                        // empties, even under globalTransaction; only the commit depends on that
                        // flag.
                        this.tableInTransaction.Clear();
                        if (!globalTransaction)
                        {
                            this.mySqlTransaction.Commit();
                            this.mySqlTransaction = null;
                            TransactionOpen = false;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Moves to the record, hashes the row with HashRow and writes that hash into its WB_HASH
        /// column.
        /// </summary>
        private bool UpdateHash(int recno, Ana.Database.Class.SQL.SQLTable table)
        {
            SQLGoToRecord(table.handle, recno);
            string HashRecord = HashRow(table.handle);
            SqlCommand cmd = new SqlCommand("update [" + table.sqlName + "] set WB_HASH='" + HashRecord + "' where wb_recno=" + recno.ToString(), this.mySqlConnection);
            cmd.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Renders one field as a bracketed column name and a SQL literal chosen by fieldType,
        /// compared case-insensitively. Strings and dates are quoted with embedded quotes doubled,
        /// and booleans become 1, 0 or null. Numeric types use invariant culture, so 3.5 is written
        /// as 3.5 and never as 3,5. Memo text is cast to varbinary(max). An unknown type leaves
        /// fieldValue as the caller passed it.
        /// </summary>
        private void GetFieldAndValue(Ana.Database.Class.SQL.SQLFields sqlField, ref string fieldName, ref string fieldValue)
        {
            fieldName = "[" + sqlField.fieldName + "]";
            switch (sqlField.fieldType.ToUpper())
            {
                case "STRING":
                    fieldValue = string.Format("'{0}'", sqlField.fieldValueString.Replace("'", "''"));
                    break;
                case "BOOL":
                case "BOOLEAN":
                    if (!sqlField.fieldBoolValue.HasValue)
                    {
                        fieldValue = "null";
                    }
                    else
                    {
                        fieldValue = sqlField.fieldBoolValue.Value ? "1" : "0";
                    }
                    break;
                case "DATE":
                case "DATETIME":
                    // A date field with no date value is written as null; otherwise its string
                    // form, not the DateTime value, is placed in quotes.
                    if (!sqlField.fieldDateValue.HasValue)
                    {
                        fieldValue = "null";
                    }
                    else
                    {
                        fieldValue = string.Format("'{0}'", sqlField.fieldValueString.Replace("'", "''"));
                    }
                    break;
                case "DOUBLE":
                case "LONG":
                case "NUMERIC":
                case "INT":
                    fieldValue = sqlField.fieldDoubleValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "MEMO":
                    fieldValue = sqlField.fieldValueString.Replace("'", "''");
                    fieldValue = string.Format("CAST('{0}' as varbinary(max))", fieldValue);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns only the statement head; the Complete* methods append the column part, and
        /// ExecuteUpdateQuery adds the WHERE clause for updates.
        /// </summary>
        private string InitSaveQuery(Ana.Database.Class.SQL.SQLTable table)
        {
            if (!table.AddRecord)
            {
                return string.Format("UPDATE {0} SET", "[" + table.sqlName + "]");
            }
            return string.Format("INSERT INTO {0}", "[" + table.sqlName + "]");
        }

        /// <summary>
        /// Builds the INSERT body with WB_HASH as the first column. Its value is the hash, from
        /// GetHashString, of the record image that SQLGetRecordMemory returns. Identity fields and
        /// a field named exactly WB_RECNO are left out. For fields NAME='A' and QTY=2 the result is
        /// " (WB_HASH, [NAME], [QTY]) OUTPUT Inserted.WB_RECNO VALUES ('h', 'A', 2) ".
        /// </summary>
        private void CompleteInsertQuery(ref string myQuery, Ana.Database.Class.SQL.SQLTable table, List<Ana.Database.Class.SQL.SQLFields> sqlFields)
        {
            string hashRecord = "";
            int Maxlen = 0;
            SQLGetRecordMemory(ref hashRecord, ref Maxlen, ref table, true);
            string fieldsList = "WB_HASH";
            hashRecord = Ana.Database.Class.SQL.SQLTools.GetHashString(hashRecord);
            string valuesList = "'" + hashRecord + "'";
            foreach (Ana.Database.Class.SQL.SQLFields sqlField in sqlFields)
            {
                string fieldName = "";
                string fieldValue = "";
                if (sqlField.isIdentity || sqlField.fieldName == "WB_RECNO") continue;
                GetFieldAndValue(sqlField, ref fieldName, ref fieldValue);
                if (!string.IsNullOrWhiteSpace(fieldsList))
                {
                    fieldsList = fieldsList + ", ";
                }
                fieldsList = fieldsList + fieldName;
                if (!string.IsNullOrWhiteSpace(valuesList))
                {
                    valuesList = valuesList + ", ";
                }
                valuesList = valuesList + fieldValue;
            }
            myQuery = myQuery + string.Format(" ({0}) OUTPUT Inserted.WB_RECNO VALUES ({1}) ", fieldsList, valuesList);
        }

        /// <summary>
        /// Builds the SET list for one record. WB_HASH is recomputed from SQLGetRecordMemoryUpdate
        /// over the changed fields unless the table was opened ADS_EXCLUSIVE, in which case the
        /// stored hash is not touched. Identity fields and WB_RECNO are never assigned. A typical
        /// result is "UPDATE [T] SET WB_HASH = 'h', [NAME] = 'A'".
        /// </summary>
        private void CompleteUpdateQuery(int hTable, ref string myQuery, Ana.Database.Class.SQL.SQLTable table, List<Ana.Database.Class.SQL.SQLFields> sqlFields)
        {
            string hashRecord = "";
            string fieldsAndValues = "";
            if (table.adsTableOption != AdsOpenTableOptions.ADS_EXCLUSIVE)
            {
                int Maxlen = 0;
                SQLGetRecordMemoryUpdate(hTable, ref hashRecord, ref Maxlen, sqlFields);
                hashRecord = Ana.Database.Class.SQL.SQLTools.GetHashString(hashRecord);
                hashRecord = "'" + hashRecord + "'";
                fieldsAndValues = fieldsAndValues + string.Format("{0} = {1}", "WB_HASH", hashRecord);
            }
            foreach (Ana.Database.Class.SQL.SQLFields sqlField in sqlFields)
            {
                string fieldName = "";
                string fieldValue = "";
                if (sqlField.isIdentity || sqlField.fieldName == "WB_RECNO") continue;
                GetFieldAndValue(sqlField, ref fieldName, ref fieldValue);
                if (!string.IsNullOrWhiteSpace(fieldsAndValues))
                {
                    fieldsAndValues = fieldsAndValues + ", ";
                }
                fieldsAndValues = fieldsAndValues + string.Format("{0} = {1}", fieldName, fieldValue);
            }
            myQuery = myQuery + string.Format(" {0}", fieldsAndValues);
        }

        /// <summary>
        /// Looks in tableInTransaction, not transactionLock, ignoring case.
        /// </summary>
        private bool IsTransactionLockExist(string s)
        {
            if (tableInTransaction.FindIndex(x => x.Equals(s, StringComparison.InvariantCultureIgnoreCase)) > -1)
                return true;
            return false;
        }



        #endregion Save Record

        #region Div
        /// <summary>
        /// Marks every index that belongs to the table, plus its recno index, as stale; nothing is
        /// reloaded here, as reloading waits for the next seek or explicit RefreshData.
        /// </summary>
        public void RefreshDataTable(int hTable)
        {
            foreach (Ana.Database.Class.SQL.SQLIndex indexToProcess in this._handles.IndexesHandles())
            {
                if (indexToProcess.table.handle != hTable || indexToProcess.ActiveQuery == null) continue;
                indexToProcess.ActiveQuery.ToRefresh = true;
            }
            Ana.Database.Class.SQL.SQLTable table = this._handles.GetTable(hTable);
            if (table != null)
            {
                table.recnoIndex.ActiveQuery.ToRefresh = true;
            }
        }
        #endregion Div

        #region FlushFileBuffers


        /// <summary>
        /// Does nothing and returns 0 unless OptimizedPut is set. When it is set, pending field
        /// edits are saved. If the handle resolved to an index, the current recno is read after
        /// that save, the table's caches are marked stale and the cursor is moved back to that
        /// record.
        /// </summary>
        public int SQLFlushFileBuffers(int hTable)
        {

            Ana.Database.Class.SQL.SQLTable table = null;
            Ana.Database.Class.SQL.SQLIndex index = null;
            Obdalin.Database.Class.Handle.HandleType type = Ana.Database.Class.Handle.HandleType.UNKNOWN;
            int ret = GetHandleValue(hTable, ref table, ref index, ref type);
            if (ret != 0) return ret;

            if (OptimizedPut)
            {
                if (table._Fields?.Count() > 0) SQLSaveRecord(hTable);
                if (index != null)
                {
                    int currentRecno = table.currentRecno;
                    RefreshDataTable(table.handle);
                    SQLGoToRecord(table.handle, currentRecno);
                }
            }
            return (0);
        }



        #endregion FlushFileBuffers


    }
}
