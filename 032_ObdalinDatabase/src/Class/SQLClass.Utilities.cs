/*
 * Lets callers work with SQL Server tables through integer handles: they can keep a date format,
 * apply a row filter, seek keys in an index's loaded query, read key and scope strings, and write
 * field values. A setter writes in one of two ways. When OptimizedPut is off and the table is not
 * adding a record, it runs an UPDATE at once. Otherwise it stores the value in table._Fields, and
 * SQLSaveRecord later groups that buffer by record number into INSERT or UPDATE statements run by
 * ExecuteUpdateQuery. Those statements share mySqlTransaction, which is committed only once
 * transactionLock is empty. Queries are mostly reloaded lazily: methods set ActiveQuery.ToRefresh
 * and SQLSeek reloads a flagged query before searching. Tables whose name ends in PARAM also use
 * the Params dictionary cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class
{
    public partial class SQLClass
    {
        #region Date
        /// <summary>
        /// Set DateFormat.
        /// </summary>
        /// <param name="newFormat">represent the format of date used.</param>	
        /// <returns>0 or Error code.</returns>
        public int SQLSetDateFormat(string newFormat)
        {
            // The format is stored as given, with no check, and the call always returns 0.
            DateFormat = newFormat;
            return 0;
        }
        public int SQLGetDateFormat(ref string sDateFormat, ref int llength)
        {
            sDateFormat = DateFormat;
            // llength reports the character count of the returned format, e.g. 10 for
            // "MM/dd/yyyy".
            llength = sDateFormat.Length;
            return 0;
        }

        public int SQLClearAOF(int hTable)
        {

            // Clearing passes an empty filter, which sends SQLSetAOF down its reset branch:
            // queries are flagged for a later reload, not reloaded now.
            return SQLSetAOF(hTable, string.Empty, 0);
        }

        public int SQLSetAOF(int hTable, string sFilter, int iResolve)
        {
            SQLTable table = null;
            SQLIndex index = null;

            // GetHandleValue resolves the handle to its table and index; any nonzero code is
            // returned to the caller unchanged.
            int result = GetHandleValue(hTable, ref table, ref index);

            if (result != 0)
                return result;

            // These early exits cover a filter that already matches the active where clause or the
            // stored filter, or a case where both the old and new filters are blank; nothing is
            // changed and 0 is returned.
            if (sFilter.Equals(index.ActiveQuery.WhereClause))
                return 0;

            if (table.filter == sFilter)
                return 0;

            if (string.IsNullOrWhiteSpace(sFilter) && string.IsNullOrWhiteSpace(table.filter))
            {
                return 0;
            }
            
            // Reset filter
            if (string.IsNullOrWhiteSpace(sFilter))
            {
                // Reset: the filter is emptied, then the natural-order query and every named index
                // query are only flagged, so each reloads on its next use; unnamed indexes other
                // than the natural-order one are not flagged.
                table.filter = "";
                table.naturalOrderIndex.ActiveQuery.ToRefresh = true;

                foreach (var item in table.GetIndexes())
                {
                    if (!string.IsNullOrEmpty(item.Name))
                    {
                        item.ActiveQuery.ToRefresh = true;
                    }
                }
                return 0;
            }

            // Kept so the previous filter can be put back if reloading with the new one throws.
            string oldfilter = table.filter;

            try
            {
                table.filter = sFilter;

                // table.filter is assigned before this call, and the active index's query is
                // reloaded at once on the shared connection.
                index.ActiveQuery.RefreshData(index, table.sqlNameToRead, mySqlConnection);

                if (string.IsNullOrEmpty(index.Name))
                {
                    index.ActiveQuery.RefreshData(index, table.sqlNameToRead, mySqlConnection);
                }

                // Other named indexes and the natural-order index are only flagged and reload
                // lazily, e.g. at their next SQLSeek.
                foreach (var item in table.GetIndexes())
                {
                    if (item != index && !string.IsNullOrEmpty(item.Name))
                    {
                        item.ActiveQuery.ToRefresh = true;
                    }
                }


                if (index.handle != table.naturalOrderIndex.handle)
                {
                    table.naturalOrderIndex.ActiveQuery.ToRefresh = true;
                }

            }
            catch (Exception e)
            {
                // On any failure the old filter is restored and the active query reloaded again,
                // so it matches that filter; the caller gets SQL_INVALID_EXPRESSION.
                table.filter = oldfilter;
                index.ActiveQuery.RefreshData(index, table.sqlNameToRead, mySqlConnection);

                return SQL_INVALID_EXPRESSION;
            }
            return 0;
        }

        #endregion Date

       
        #region Index seek , key 
        /// <summary>
        /// Overload that casts the enum options to int and forwards to the integer version.
        /// </summary>
        public int SQLSeek(int hIndex, string sKey, int iKeyLen, AdsSeekDataTypeOptions iDataType, AdsSeekTypeOptions iSeekType, ref int bFound)
        {
            return SQLSeek(hIndex, sKey, iKeyLen, (int)iDataType, (int)iSeekType, ref bFound);
        }

        /// <summary>
        /// The result is reported through bFound, 1 for a match and 0 otherwise; the return value
        /// is 0 unless the handle lookup fails.
        /// </summary>
        public int SQLSeek(int hIndex, string sKey, int iKeyLen, int iDataType, int iSeekType, ref int bFound)
        {
            SQLTable table = null;
            SQLIndex index = null;

            int result = GetHandleValue(hIndex, ref table, ref index);

            if (result != 0)
                return result;

            // A null key becomes empty so the later PadRight, Substring and Length calls have a
            // string to work on.
            if (string.IsNullOrEmpty(sKey))
                sKey = string.Empty;

            //    'Save any changes before moving to another record
            if (table._Fields?.Count() > 0)
                SQLSaveRecord(table.handle);

            // Any buffered field changes are first written by SQLSaveRecord, whose return code is
            // ignored. Tables whose full name ends in PARAM are then looked up in the Params
            // cache, not in the index query.
            if (table.fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                SeekedParamFlag = true;
                if (Params.Count == 0)
                {
                    // The cache is filled only while empty, with every row that is not deleted
                    // (isnull(wb_deleted,0) = 0). Rows with a null first column are skipped.
                    string queryCS = "SELECT " + table.GetFieldsForSelect("") + " FROM " + $"[{table.sqlName}]" + " WHERE isnull(wb_deleted,0) = 0";
                    try
                    {
                        using (SqlCommand cmtSql = new SqlCommand(queryCS, mySqlConnection, mySqlTransaction))
                        {
                            using (SqlDataReader reader = cmtSql.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (!reader.IsDBNull(0))
                                    {
                                        try
                                        {
                                            // The key is column 0 uppercased, the value is columns
                                            // 1 and 2 joined, and recno comes from wb_recno. A
                                            // duplicate key makes Add throw, and that throw is
                                            // swallowed, so the first row read wins.
                                            Params.Add(reader.GetString(0).ToUpper(), new Param(Convert.ToInt32(reader["wb_recno"]), reader.GetString(1) + reader.GetString(2)));
                                        }
                                        catch (Exception e)
                                        {
                                            string message = e.Message;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed query is swallowed as well, which can leave Params empty or
                        // partly filled.
                        string message = e.Message;
                    }
                }

                // The lookup key is padded to 25 characters and uppercased, e.g. "tax" becomes
                // "TAX" plus 22 spaces; cached keys are only uppercased, so a hit needs a stored
                // value that is also 25 characters wide. On a hit, SeekedParam keeps the key for
                // SQLSetString.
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
            }
            else
            {
                // The key is passed through SQLTools.LeftString with the index's key length before
                // searching.
                sKey = SQLTools.LeftString(sKey, index.indexLength);

                // The seeked index becomes the table's current order.
                table.CurrentQuery = index.handle;

                if (index.ActiveQuery == null)
                {
                    index.ActiveQuery.RefreshData(index, table.sqlNameToRead, mySqlConnection);
                }
                else if (index.ActiveQuery.ToRefresh )
                {
                    // A flagged query is reloaded here, over the table's own sqlObj connection,
                    // and the flag is cleared; this is where the lazy refreshes set elsewhere take
                    // effect.
                    index.ActiveQuery.RefreshData(index, table.sqlNameToRead, table.sqlObj.mySqlConnection);
                    index.ActiveQuery.ToRefresh = false;
                }

                if (index.ActiveQuery.FindKey(sKey))
                {
                    bFound = 1;
                }
                else
                {
                    bFound = 0;
                    switch (iSeekType)
                    {
                        // A hard seek miss puts the table past the end: currentRecno becomes the
                        // record count plus 1 (e.g. 120 records gives 121), eof is set and
                        // noCurrentRecord is true.
                        case (int)AdsSeekTypeOptions.ADS_HARDSEEK:
                            table.currentRecno = table.recnoIndex.ActiveQuery.RecordCount(true) + 1;
                            index.ActiveQuery.bof = false;
                            index.ActiveQuery.eof = true;
                            table.noCurrentRecord = true;
                            table.gotoRecnoOutsideScope = false;
                            break;
                        case (int)AdsSeekTypeOptions.ADS_SOFTSEEK:
                        case (int)AdsSeekTypeOptions.ADS_SOFTSEEK_H:
                            // A soft seek tries prefixes of the key from length-1 down to 1
                            // character, e.g. "SMITH" tries "SMIT", "SMI", "SM", then "S". It
                            // positions on the first loaded key with that prefix that compares
                            // lower than sKey. Only ADS_SOFTSEEK_H reports bFound = 1; if nothing
                            // qualifies, the position is not moved.
                            for (int i = sKey.Length - 1; i > 0; i--)
                            {
                                var candidates = index.ActiveQuery.keys.Where(x => x.StartsWith(sKey.Substring(0, i)));
                                foreach (var item in candidates)
                                {
                                    if (string.Compare(sKey, item) > 0)
                                    {
                                        index.ActiveQuery.FindKey(item);
                                        if (iSeekType == (int)AdsSeekTypeOptions.ADS_SOFTSEEK_H)
                                            bFound = 1;
                                        return 0;
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            return 0;
        }
        #endregion Index Seek key

        /// <summary>
        /// Reads the current record's key as the field named after the index plus "IDX", e.g. index
        /// "CUST" reads "CUSTIDX". An unnamed index returns an empty key; otherwise the return code
        /// is SQLGetString's.
        /// </summary>
        public int SQLExtractKey(int hIndex, ref string sKey, ref int iLength)
        {
            SQLIndex oIndex = this._handles.GetIndex(hIndex);
            if (oIndex == null)
                return SQL_INVALID_INDEX_HANDLE;

            //'Return the key of the temporary index
            if (string.IsNullOrWhiteSpace(oIndex.Name))
            {
                sKey = string.Empty;
                iLength = 0;
                return 0;
            }

            int bRetour = SQLGetString(oIndex.HTable, oIndex.Name + "IDX", ref sKey, ref iLength, 0);
            // A short key is padded to the index length, e.g. "AB" with indexLength 10 becomes
            // "AB" plus 8 spaces, and iLength becomes 10.
            if (iLength < oIndex.indexLength)
            {
                sKey = sKey.PadRight(oIndex.indexLength, ' ');
                iLength = sKey.Length;
            }

            return bRetour;
        }

        /// <summary>
        /// ADS_SCOPED_TOP returns the trimmed KeyFrom and any other option returns the trimmed
        /// KeyTo. On entry iBufferLen is the caller's capacity; on success it becomes the scope's
        /// length.
        /// </summary>
        public int SQLGetScope(int hIndex, int iScopeOption, ref string sScope, ref int iBufferLen)
        {
            SQLIndex oIndex = this._handles.GetIndex(hIndex);

            if (oIndex == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (iScopeOption == (int)AdsScopeOptions.ADS_SCOPED_TOP)
            {
                // If the trimmed scope is longer than the buffer, nothing is written. E.g. KeyFrom
                // "A100  " trims to 4 characters, so an iBufferLen of 3 returns
                // SQL_INSUFFICIENT_BUFFER.
                if (oIndex.KeyFrom.Trim().Length > iBufferLen)
                {
                    return SQL_INSUFFICIENT_BUFFER;
                }
                sScope = oIndex.KeyFrom.Trim();
                iBufferLen = sScope.Length;
            }
            else
            {
                if (oIndex.KeyTo.Trim().Length > iBufferLen)
                {
                    return SQL_INSUFFICIENT_BUFFER;
                }
                sScope = oIndex.KeyTo.Trim();
                iBufferLen = sScope.Length;
            }

            return 0;
        }

        #region Records management
        /// <summary>
        /// Keys of _Fields have the form "recno###fieldname", and a negative recno marks a new
        /// record. Keys are walked in order, and consecutive keys with the same recno form one
        /// statement, so grouping relies on each record's keys being adjacent in GetFieldsKey
        /// order.
        /// </summary>
        public int SQLSaveRecord(int hTable)
        {
            // This function will write the current memory buffer for this table 
            // to the actual record (so the changes are not lost)
            string myQuery = "";
            int resultValue;
            int newRecno;
            bool newRecordInBuffer = false;             // to manage add in buffer when several lines are added
            List<SQLFields> buffer = new List<SQLFields>();
            string recnoValue = "";
            int recno = 0;
            string recKey = "";

            SQLTable table = null;
            SQLIndex index = null;

            int response = GetHandleValue(hTable, ref table, ref index);
            if (response != 0)
                return response;

            if (table.CountField() > 0)
            {
                //'the first field is negative in case if added of a record 
                //'the last field contains the latest added record value 
                string rChaine = table._Fields.Keys.Last();
                // The last key decides which record to return to, e.g. "-1###NAME" gives newRecno
                // -1 and newRecordInBuffer true, while "42###CITY" gives 42.
                newRecno = Convert.ToInt32(rChaine.Substring(0, rChaine.IndexOf("###")));
                newRecordInBuffer = (newRecno < 0);

                // in case of several lines update
                foreach (string field in table.GetFieldsKey())
                {
                    // The first key starts the first group; the sign of its recno decides between
                    // INSERT and UPDATE.
                    if (string.IsNullOrWhiteSpace(recnoValue))
                    {
                        //'initialization of variables
                        recnoValue = field.Substring(0, field.IndexOf("###"));
                        recno = int.Parse(recnoValue);
                        buffer = new List<SQLFields>();
                        table.AddRecord = Convert.ToInt32(recnoValue) < 0;
                    }

                    if (field.Substring(0, field.IndexOf("###")) == recnoValue)
                    {
                        //'on lit la ligne courante     
                        recKey = field.Substring(field.IndexOf("###") + 3);
                        // The field name starts 3 characters after "###", the separator's length.
                        buffer.Add(table.GetField(recnoValue, recKey));
                    }
                    else
                    {
                        //' update if same record has changed
                        myQuery = InitSaveQuery(table);
                        // A changed recno closes the previous group. An insert starts with
                        // resultValue 0 and gets the new WB_RECNO back; an update passes recno so
                        // ExecuteUpdateQuery can add its WHERE clause.
                        if (table.AddRecord)
                        {
                            CompleteInsertQuery(ref myQuery, table, buffer);
                            resultValue = 0;
                        }
                        else
                        {
                            CompleteUpdateQuery(hTable, ref myQuery, table, buffer);
                            resultValue = recno;
                        }

                        if (buffer.Count() > 0)
                        {
                            // The first failing statement ends the save with its code;
                            // ExecuteUpdateQuery has already rolled the transaction back, and
                            // _Fields is not cleared.
                            response = ExecuteUpdateQuery(myQuery, table, ref resultValue);
                            if (response != 0)
                                return response;
                            // When the inserted group is the one named by the last key, newRecno
                            // takes the real WB_RECNO so the pointer can move to the new row.
                            if (newRecordInBuffer && recno == newRecno)
                            {
                                newRecno = resultValue;
                            }
                        }
                        //traitement ligne courante
                        recnoValue = field.Substring(0, field.IndexOf("###"));
                        recno = int.Parse(recnoValue);
                        table.AddRecord = recno < 0;
                        buffer = new List<SQLFields>();
                        recKey = field.Substring(field.IndexOf("###") + 3);
                        buffer.Add(table.GetField(recnoValue, recKey));
                    }
                } //next

                // Traitement du last
                myQuery = InitSaveQuery(table);

                // The last group never meets a changed recno inside the loop, so it is flushed
                // here in the same way.
                if (table.AddRecord)
                {
                    CompleteInsertQuery(ref myQuery, table, buffer);
                    resultValue = 0;
                }
                else
                {
                    CompleteUpdateQuery(hTable, ref myQuery, table, buffer);
                    resultValue = recno;
                }


                if (buffer.Count() > 0)
                {
                    response = ExecuteUpdateQuery(myQuery, table, ref resultValue);
                    if (response != 0)
                        return response;
                    if (newRecordInBuffer && recno == newRecno)
                    {
                        newRecno = resultValue;
                    }
                }


                //  BTN-4059 : we can't reload data unless we committed the transaction
                if (transactionLock.FindAll(x => x == table.name).Count == 0)
                {
                    // The buffer is cleared and the queries reloaded only when transactionLock has
                    // no entry equal to table.name. Otherwise the buffered fields stay in _Fields.
                    table._Fields.Clear();
                    table.lastFlush = DateTime.Now;

                    RefreshDataTable(table.handle);
                    index.ActiveQuery.RefreshData(index, table.sqlNameToRead, mySqlConnection);

                    // Moves to the inserted row's new WB_RECNO, or to the last updated record.
                    this.SQLGoToRecord(hTable, newRecno);
                }
            }

            // The PARAM cache is dropped after a save, even when nothing was buffered, so the next
            // seek reloads it from the table.
            if (table.sqlName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                this.Params.Clear();
            }

            return 0;
        }

        /// <summary>
        /// Runs one statement inside mySqlTransaction, first opening a transaction when none exists
        /// or the old one has finished. On success the transaction is committed only once removing
        /// this table's alias leaves transactionLock empty; otherwise it stays open for the other
        /// tables. Any failure rolls back and clears both lists.
        /// </summary>
        private int ExecuteUpdateQuery(string myQuery, SQLTable table, ref int recno)
        {
            if (table.AddRecord)
            { 
                if (mySqlTransaction == null || mySqlTransaction.Connection == null)
                {
                    mySqlTransaction = mySqlConnection.BeginTransaction();
                    this.TransactionOpen = true;
                }

                using (SqlCommand cmtSql = new SqlCommand(myQuery, mySqlConnection, mySqlTransaction))
                {
                    try
                    {
                        cmtSql.Transaction = mySqlTransaction;
                        // The OUTPUT Inserted.WB_RECNO clause makes ExecuteScalar return the new
                        // record number, which goes back to the caller through recno.
                        recno = Convert.ToInt32(cmtSql.ExecuteScalar());
                        table.AddRecord = false;

                        // A record number of zero or less counts as a failed insert: the
                        // transaction is rolled back and 999999 is returned.
                        if (recno <= 0)
                        {
                            try 
                            {
                                mySqlTransaction.Rollback();
                                mySqlTransaction = null; 
                                this.TransactionOpen = false;
                            }
                            catch (Exception) 
                            { 
                                // erreur possible car il peut y avoir un mix entre la version .net et la version php.
                            }
                            tableInTransaction.Clear();
                            transactionLock.Clear();
                            return 999999;
                        }

                        // WINWEB-1464 : If the transaction need to be put to rollback the statement with the 0 recno must be execute first.
                        transactionLock.RemoveAll(x => x == table.alias);
                        if (transactionLock.Count == 0)
                        {
                            tableInTransaction.Clear();
                            mySqlTransaction.Commit();
                            mySqlTransaction = null; 
                            this.TransactionOpen = false;
                        }
                        return 0;
                    }
                    catch (Exception e1)
                    {
                        try
                        {
                            // An exception during an insert rolls back, ignoring a failing
                            // rollback, and returns 9999999, which differs from the 999999 of a
                            // bad record number.
                            mySqlTransaction?.Rollback();
                            mySqlTransaction = null;
                            this.TransactionOpen = false;
                        }
                        catch (Exception)
                        {
                        }
                        tableInTransaction.Clear();
                        transactionLock.Clear();
                        return 9999999;
                    } 
                }
            }


            // Updates target one row by record number, e.g. "UPDATE [T] SET WB_HASH = 'h', [NAME]
            // = 'Bob' WHERE WB_RECNO=42".
            myQuery += $" WHERE WB_RECNO={recno}";
            if (mySqlTransaction == null || mySqlTransaction.Connection == null)
            {
                mySqlTransaction = mySqlConnection.BeginTransaction();
                this.TransactionOpen = true;
            }

            using (SqlCommand cmtSql = new SqlCommand(myQuery, mySqlConnection, mySqlTransaction))
            {
                cmtSql.Transaction = mySqlTransaction;
                // Anything other than exactly one affected row rolls back the whole transaction
                // and returns 999999. Exceptions on this path are not caught here.
                if (cmtSql.ExecuteNonQuery() != 1)
                {
                    mySqlTransaction.Rollback();
                    mySqlTransaction = null;
                    this.TransactionOpen = false;
                    tableInTransaction.Clear();
                    transactionLock.Clear();
                    return 999999;
                }

                // July 01 2022 : transactionLock impacted by the query below.
                transactionLock.RemoveAll(x => x == table.alias);
                if (transactionLock.Count == 0)
                {
                    tableInTransaction.Clear();
                    mySqlTransaction.Commit();
                    mySqlTransaction = null; 
                    this.TransactionOpen = false;
                }
            }

            return 0;
        }

        /// <summary>
        /// Moves to the record, hashes it with HashRow and writes WB_HASH on mySqlConnection
        /// without the open transaction. The result is always true; the row count is not checked.
        /// </summary>
        private bool UpdateHash(int recno, SQLTable table)
        {
            SQLGoToRecord(table.handle, recno);
            var hash = HashRow(table.handle);
            var query = $"update [{table.sqlName}] set WB_HASH="+ "'" + hash + "'" + " where wb_recno=" + recno;
            SqlCommand command = new SqlCommand(query, mySqlConnection);
            int result = command.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Turns one buffered field into SQL literal text chosen by its upper-cased type. Quotes
        /// are doubled, e.g. O'Brien becomes 'O''Brien'. Numbers use the invariant culture, so 3.5
        /// prints as "3.5" in every locale. An unknown type leaves fieldValue as passed in, which
        /// callers set to "".
        /// </summary>
        private void GetFieldAndValue(SQLFields sqlField, ref string fieldName, ref string fieldValue)
        {
            fieldName = $"[{sqlField.fieldName}]";
            string fieldType = sqlField.fieldType.ToUpper();
            switch (fieldType)
            {
                case "STRING":
                    fieldValue = string.Format("'{0}'", sqlField.fieldValueString.Replace("'", "''"));
                    break;
                case "BOOL":
                case "BOOLEAN":
                    // A null bool becomes SQL null; otherwise true gives 1 and false gives 0.
                    if (sqlField.fieldBoolValue == null)
                        fieldValue = "null";
                    else
                        fieldValue = sqlField.fieldBoolValue == true ? "1" : "0";
                    break;
                case "DATE":
                    // The null test reads fieldDateValue, but a non-null value is written from
                    // fieldValueString.
                    if (sqlField.fieldDateValue == null)
                        fieldValue = "null";
                    else
                        fieldValue = string.Format("'{0}'", sqlField.fieldValueString.Replace("'", "''"));
                    break;
                case "DATETIME":
                    if (sqlField.fieldDateValue == null)
                        fieldValue = "null";
                    else
                        fieldValue = string.Format("'{0}'", sqlField.fieldValueString.Replace("'", "''"));
                    break;
                case "INT":
                case "NUMERIC":
                case "DOUBLE":
                case "LONG":
                    fieldValue = sqlField.fieldDoubleValue.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "MEMO":
                    fieldValue = sqlField.fieldValueString.Replace("'", "''");
                    // Memo text is sent as a quoted string cast to varbinary(max).
                    fieldValue = string.Format("CAST('{0}' as varbinary(max))", fieldValue );
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The prefix depends on table.AddRecord, which SQLSaveRecord sets for each group from the
        /// sign of its recno.
        /// </summary>
        private string InitSaveQuery(SQLTable table)
        {
            if (!table.AddRecord)
            {
                return string.Format("UPDATE {0} SET", $"[{table.sqlName}]");
            }
            return string.Format("INSERT INTO {0}", $"[{table.sqlName}]");
        }

        /// <summary>
        /// Builds the column and value lists with WB_HASH first, a hash of the record memory
        /// computed by SQLTools.GetHashString. Identity columns and WB_RECNO are skipped. Because
        /// both lists start non-empty, every field adds a separator first, e.g. " (WB_HASH, [NAME])
        /// OUTPUT Inserted.WB_RECNO VALUES ('h', 'Bob') ".
        /// </summary>
        private void CompleteInsertQuery(ref string myQuery, SQLTable table, List<SQLFields> sqlFields)
        {
            string rowHash = string.Empty;
            int size = 0;

            // 14 sept 2020 : we don't want the transaction to manage the readonly statement.
            SQLGetRecordMemory(ref rowHash, ref size, ref table, true);
            
            string fieldNameValue = "WB_HASH";
            rowHash = SQLTools.GetHashString(rowHash);
            string fieldValueValue = "'" + rowHash + "'";
            foreach (SQLFields item in sqlFields)
            {
                // WINWEB-1085 : The autoincrement field should not be included in the query
                if (item.isIdentity || item.fieldName == "WB_RECNO")
                    continue;
                
                string fieldName = "";
                string fieldValue = "";
                GetFieldAndValue(item, ref fieldName, ref fieldValue);

                if (!string.IsNullOrWhiteSpace(fieldNameValue))
                    fieldNameValue += ", ";
                fieldNameValue += fieldName;

                if (!string.IsNullOrWhiteSpace(fieldValueValue))
                    fieldValueValue += ", ";
                fieldValueValue += fieldValue ;
            }

            myQuery += string.Format(" ({0}) OUTPUT Inserted.WB_RECNO VALUES ({1}) ", fieldNameValue, fieldValueValue);
        }

        /// <summary>
        /// Builds the SET list with WB_HASH first, hashed from the record memory that
        /// SQLGetRecordMemoryUpdate returns for these buffered fields, then one "[name] = value"
        /// pair per field. Identity columns and WB_RECNO are skipped, and the WHERE clause is added
        /// later by ExecuteUpdateQuery.
        /// </summary>
        private void CompleteUpdateQuery(int hTable, ref string myQuery, SQLTable table, List<SQLFields> sqlFields)
        {
            var rowHash = string.Empty;
            int size = 0;
            SQLGetRecordMemoryUpdate(hTable, ref rowHash, ref size, sqlFields);
            rowHash = SQLTools.GetHashString(rowHash);
            rowHash = "'" + rowHash + "'";
            string updateParameters = string.Empty;

            updateParameters += string.Format("{0} = {1}", "WB_HASH", rowHash);

            foreach (SQLFields item in sqlFields)
            {
                // WINWEB-1085 : The autoincrement field should not be included in the query
                if (item.isIdentity || item.fieldName == "WB_RECNO")
                    continue;

                string fieldName = "";
                string fieldValue = "";
                GetFieldAndValue(item, ref fieldName, ref fieldValue);

                if (!string.IsNullOrWhiteSpace(updateParameters))
                    updateParameters += ", ";
                updateParameters += string.Format("{0} = {1}", fieldName, fieldValue);
            }

            myQuery += string.Format(" {0}",updateParameters);
        }

        private bool IsTransactionLockExist(string tableName)
        {
            // Membership test on tableInTransaction that ignores case.
            return (this.tableInTransaction.FindIndex(x => x.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) > -1);
        }


        /// <summary>
        /// Does no database work: it flags the query of every index on this table, plus the table's
        /// recno index, so each reloads on its next use.
        /// </summary>
        public void RefreshDataTable( int hTable)
        {
            SQLTable table;

            foreach(SQLIndex idx in _handles.IndexesHandles())
            {
                if ( idx.table.handle == hTable && idx.ActiveQuery != null )
                {
                    // July 09 2021 : no filter has been put so no need to refresh the query.
                    idx.ActiveQuery.ToRefresh = true;
                }
            }

            table = _handles.GetTable(hTable);
            if (table != null)
            {
                // July 09 2021 : no filter has been put so no need to refresh the query.
                table.recnoIndex.ActiveQuery.ToRefresh = true;
            }
        }
        #endregion Records management

        /// <summary>
        /// Acts only when OptimizedPut is on. It writes any buffered fields, then flags the table's
        /// queries and returns to the current record number; otherwise it returns 0 and does
        /// nothing.
        /// </summary>
        public int SQLFlushFileBuffers(int hTable)
        {
            //'Attention: For an ANTS table opened exclusively, this command will 
            //'write the 
            //'table header, along with the table any open index headers to disk.  
            //'When the table is opened in Share Mode any memo or index header 
            //'writes are immediate, note that some memo information can be lost if 
            //'the buffer is not flushed

            SQLTable table = null;
            SQLIndex index = null;
            HandleType handleType = HandleType.UNKNOWN;

            int response = GetHandleValue(hTable, ref table, ref index, ref handleType);
            if (response != 0)
            {
                return response;
            }

            if (OptimizedPut)
            {
                if (table._Fields?.Count() > 0)
                {
                    SQLSaveRecord(hTable);
                }

                if (index != null)
                {
                    // The record number is read after the save, which may already have moved the
                    // pointer to a newly inserted row.
                    int recno = table.currentRecno;
                    RefreshDataTable(table.handle);
                    SQLGoToRecord(table.handle, recno);
                }
            }
            return 0;
        }

        #region Set value
        /// <summary>
        /// A statement handle just gets a string parameter. For tables an index handle is required,
        /// an empty value is stored as one space, and an unknown field name is ignored with 0.
        /// </summary>
        public int SQLSetString(int hObj, string sFieldName, string sBuf, int lLen)
        {
            Handle.Handle oHandle = this._handles.GetHandle(hObj);

            if (oHandle.type == HandleType.STATEMENT)
            {
                oHandle.GetValue<SQLStatement>().AddParam(ParamType.STRING, sFieldName, sBuf);
                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;

            int result = GetHandleValue(hObj, ref table, ref index);
            if (result != 0)
                return result;

            if (index == null)
            {
                return SQL_INVALID_INDEX_HANDLE;
            }

            if (string.IsNullOrEmpty(sBuf))
            {
                sBuf = " ";
                lLen = 1;
            }

            // Field definitions are loaded lazily over systemSqlConnection the first time a setter
            // needs them.
            if (table._FieldDefinition == null)
                table.ResetFieldDescription(this.systemSqlConnection);

            // Field names are matched case-insensitively; a name not in the definitions makes the
            // call a silent no-op.
            SQLFields fieldDefinition = table._FieldDefinition.FirstOrDefault(fld => fld.fieldName.ToUpper() == sFieldName.ToUpper());
            if (fieldDefinition == null)
                return 0;

            int recno = 0;

            // PARAM tables after a seek. Writing ID while adding a record registers the new key in
            // Params with recno -1, so later VALUE or VALUEEXT writes in the same add can find it.
            if (table.sqlName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase) && SeekedParamFlag)
            {
                //'Special handling for new row in PARAM tables
                if (sFieldName.Equals("ID", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The candidate key goes through SQLTools.LeftString with width 25 and is
                    // uppercased, the same width SQLSeek pads its lookups to.
                    if (table.AddRecord && !Params.ContainsKey(SQLTools.LeftString(sBuf, 25, ' ').ToUpper()))
                    {
                        lLen = fieldDefinition.fieldLength;
                        sBuf = SQLTools.LeftString(sBuf, lLen, ' ');
                        SeekedParam = sBuf.ToUpper();

                        // when you add params, they are not append in Dictionary but in List => don't know if a rows was added from an add so if we put it in the Dictionary to avoid the error key null
                        Params.Add(SeekedParam, new Param(-1, string.Empty));
                    }
                }

                if (Params.TryGetValue(SeekedParam, out Param param))
                {
                    if (!string.IsNullOrEmpty(SeekedParam))
                    {
                        // The index query is moved to the cached record; for an ID just added,
                        // that recno is -1.
                        index.ActiveQuery.GotoRecno(param.recno);
                        recno = param.recno;
                    }

                    if (sFieldName.Equals("VALUE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Param.value keeps VALUE in its first 250 characters and VALUEEXT after
                        // them. Writing VALUE replaces the front and keeps the tail from position
                        // 250 on; writing VALUEEXT keeps the front 250 and adds the new trimmed
                        // text.
                        param.value = SQLTools.LeftString(sBuf, 250, ' ') + SQLTools.LeftString(param.value, 500, ' ').Substring(250);
                       
                        param.value = param.value.Trim();
                    }
                    else if (sFieldName.Equals("VALUEEXT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        param.value = SQLTools.LeftString(param.value, 250, ' ').Substring(0, 250) + SQLTools.LeftString(sBuf, 250, ' ').Trim();
                    }
                }
            }
            else
            {
                // July 09 2021 : table.currentRecno might not be up to data depending on if you reworked the index.
                recno = table.currentRecno;

                // Outside PARAM handling a current record is required; record number 0 gives
                // SQL_INVALID_RECORD_NUMBER.
                if (recno == 0)
                {
                    return SQL_INVALID_RECORD_NUMBER;
                }
            }

            // Direct write: one parameterised UPDATE that must affect exactly one row, else
            // 999999. The table's queries are then flagged, the index query re-run and the same
            // record selected again, and the PARAM cache takes the new value.
            if (!OptimizedPut && !table.AddRecord )
            {
                int currentRec = table.currentRecno;
                string query = string.Format("UPDATE {0} SET {1}=@value Where WB_RECNO={2}", "\"" + table.sqlName + "\"", sFieldName, table.currentRecno);
                using (SqlCommand cmtSql = new SqlCommand(query, mySqlConnection, mySqlTransaction))
                {
                    // The value is sent as a parameter, sized to the field length as buffered
                    // writes are.
                    cmtSql.Parameters.AddWithValue("@value", SQLTools.LeftString(sBuf, fieldDefinition.fieldLength));
                    if (cmtSql.ExecuteNonQuery() != 1)
                    {
                        return 999999;
                    }

                    RefreshDataTable(table.handle);
                    index.ActiveQuery.RefreshQuery(this.mySqlConnection);
                    index.ActiveQuery.GotoRecno(currentRec);

                    if (table.sqlName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (SeekedParam != null && Params.TryGetValue(SeekedParam, out Param par))
                            par.value = SQLTools.LeftString(sBuf, fieldDefinition.fieldLength, ' ');
                    }

                }
            }
            else
            {
                // Buffered write: the value is stored as a STRING field under this recno, negative
                // for a new record, and SQLSaveRecord later reads it from _Fields.
                SQLFields fields = new SQLFields();
                fields.fieldName = sFieldName;
                fields.fieldType = "STRING";
                fields.fieldValueString = SQLTools.LeftString(sBuf, fieldDefinition.fieldLength);

                table.AddFields(fields, recno.ToString(), sFieldName);
                recno = table.currentRecno;

                // When the current record lies inside the loaded query, the in-memory value is
                // updated too, so reads see it before the save.
                if (recno > 0 && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope(recno))
                {
                    index.ActiveQuery.SetFieldValue(sFieldName, fields.fieldValueString);
                }
                // The table's alias is recorded through AddTableInTansaction.
                AddTableInTansaction(table.alias);
            }

            return 0;
        }

        /// <summary>
        /// A statement handle just gets a date parameter. Blank input, "/  /" and "__/__/____" are
        /// ignored with 0, as is a string with an empty day, month or year part, or a field that is
        /// not defined.
        /// </summary>
        public int SQLSetDate(int hObj, string sFieldName, string sBuf, int lLen)
        {
            DateTime dtVal = DateTime.MinValue;
            bool bIsNull = true;

            Handle.Handle oHandle = this._handles.GetHandle(hObj);

            if (oHandle.type == HandleType.STATEMENT)
            {
                oHandle.GetValue<SQLStatement>().AddParam(ParamType.DATE,sFieldName, sBuf.ToString());
                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;
            
            int response = GetHandleValue( hObj, ref table, ref index);
            if (response != 0)
            {
                return response;
            }

            if (table._FieldDefinition == null)
                table.ResetFieldDescription(this.systemSqlConnection);

            bool found = false;
            if (table._FieldDefinition.Any(fld => fld.fieldName.ToUpper() == sFieldName.ToUpper()))
            {
                found = true;
            }

            if (!found)
                return 0;

            if (string.IsNullOrWhiteSpace(sBuf) || sBuf == "/  /" || sBuf == "__/__/____")
            {
                return 0;
            }

            //    'make sure we have a valid date format like 
            //    'MM/DD/YYYY or mm/dd/yy
            if (lLen == SQL_DOUBLE)
            {
                // Parsing DDMM/YYYY
                if (string.IsNullOrWhiteSpace(sBuf.Substring(6, 4)) || string.IsNullOrWhiteSpace(sBuf.Substring(3, 2)) || string.IsNullOrWhiteSpace(sBuf.Substring(0, 2)))
                {
                    return 0;
                }
            }
            if (lLen == 8)
            {
                // Parsing DDMM/YY
                if (string.IsNullOrWhiteSpace(sBuf.Substring(6, 2)) || string.IsNullOrWhiteSpace(sBuf.Substring(3, 2)) || string.IsNullOrWhiteSpace(sBuf.Substring(0, 2)))
                {
                    return 0;
                }
            }

            // With lLen equal to SQL_DOUBLE the text is read as dd/MM/yyyy, e.g. "25/12/2023"
            // gives day 25, month 12 and year 2023.
            if (lLen == SQL_DOUBLE)
            { // jj/MM/yyyy                
                bIsNull = false;
                dtVal = new DateTime( int.Parse(sBuf.Substring(6, 4)), int.Parse( sBuf.Substring(3, 2) ), int.Parse( sBuf.Substring(0, 2) ) );
            }

            // With lLen 8 the text is read as dd/MM/yy and the year is Epoch plus the two digits,
            // e.g. "25/12/24" gives year Epoch + 24. Any other lLen leaves bIsNull true and the
            // date at DateTime.MinValue.
            if (lLen == 8)
            {
                bIsNull = false;
                dtVal = new DateTime(Epoch + int.Parse (sBuf.Substring(6, 2)) , int.Parse( sBuf.Substring(3, 2) ), int.Parse( sBuf.Substring(0, 2) ));
            }


            int recno = table.currentRecno;

            if (!OptimizedPut && !table.AddRecord)
            {
                // Direct write: the date is sent as a parameter, or as DBNull when no date was
                // parsed, and anything other than one affected row returns 999999. Unlike
                // SQLSetString, no query is refreshed here.
                string query = string.Format("UPDATE {0} SET {1} = @value WHERE WB_RECNO = {2}", table.sqlName, sFieldName, recno);
                using (SqlCommand cmtSql = new SqlCommand(query, mySqlConnection, mySqlTransaction))
                {
                    cmtSql.Parameters.AddWithValue("@value", bIsNull ? (object)DBNull.Value : dtVal);
                    if (cmtSql.ExecuteNonQuery() != 1)
                    {
                        return 999999;
                    }
                }
            }
            else
            {
                SQLFields fields = new SQLFields();
                fields.fieldName = sFieldName;
                fields.fieldType = "DATE";
                // The buffered text uses MM/dd/yyyy, and "/" in a .NET format string prints the
                // current culture's date separator. An unparsed date is stored as MinValue.
                fields.fieldValueString = dtVal.ToString("MM/dd/yyyy");

                table.AddFields(fields, recno.ToString(), sFieldName);

                // When the current record lies inside the loaded query, the DateTime value is also
                // set in memory so it can be read before the save.
                if ( recno > 0  && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope(recno) )
                {
                    index.ActiveQuery.SetFieldValue(sFieldName, dtVal);
                }

                AddTableInTansaction(table.alias);
            }

            return 0;
        }
        #endregion Set value
    }
}
