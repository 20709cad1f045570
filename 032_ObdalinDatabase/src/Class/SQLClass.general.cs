/*
 * Implements record navigation and editing for SQL Server tables behind integer handles. Each
 * method resolves its handle to a SQLTable and SQLIndex through GetHandleValue or _handles, and
 * returns 0 on success or a status constant. SQLSetRecord turns a fixed-width record into a
 * parameterized UPDATE or INSERT. SQLAppendRecord either stages default values under record number
 * -1 or inserts a default row at once. SQLSkip moves within the active query and records the
 * result in bof, eof, tab.currentRecno and tab.noCurrentRecord, which SQLAtBOF and SQLAtEOF read
 * back. The SQLConnect overloads fill sqlData, open mySqlConnection and systemSqlConnection and
 * register the connection handle, so they must run before any method that sends a command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Sql;

namespace Obdalin.Database.Class
{
    /// <summary>
    /// Class which define all new method used by the new dll
    /// </summary>
    public partial class SQLClass
    {
        /// <summary>
        /// Sets the values of the fields of the record for a table.  The passed record must contain the field in the 
        /// exact order defined in the table. Please note that the primary key is taken in account.  This function 
        /// is mainly use for Import
        /// </summary>
        /// <param name="hObj"></param>
        /// <param name="sRec"></param>
        /// <param name="lLen"></param>
        /// <returns></returns>
        public int SQLSetRecord(int hObj, string sRec, int lLen)
        {
            // val is the record number the active query is positioned on at the end. correct turns
            // false when the UPDATE or INSERT throws, and the method then returns
            // SQL_INVALID_EXPRESSION.
            int val = -1;
            bool correct = true;
            SQLTable tab = null;
            SQLIndex ind = null;

            string sRequete = "";
            int posRec = -1;
            List<string> lstFieldsName = new List<string>();
            List<string> lstValues = new List<string>();
            List<SqlParameter> lstParameters = new List<SqlParameter>();
            // The handle may name a table or an index. When it resolves to no table,
            // SQL_INVALID_TABLE_HANDLE is returned before anything is read.
            GetHandleValue(hObj, ref tab, ref ind);
            if (tab == null)
                return SQL_INVALID_TABLE_HANDLE;
            // Field definitions are loaded on first use through systemSqlConnection, because the
            // loop below depends on their order and lengths.
            if (tab._FieldDefinition == null)
                tab.ResetFieldDescription(systemSqlConnection, null);
            bool atLeast1Written = false;
            // Field data starts at offset 1 of sRec, so the first character is skipped. Each field
            // then takes exactly fieldLength characters. Example: with fields of length 3 and 5,
            // the first is read from sRec[1..3] and the second from sRec[4..8], and pos ends at 9.
            int pos = 1;
            for (int i = 0; i < tab._FieldDefinition.Count; i++)
            {
                // WB_HASH, WB_DELETED and computed columns have no slot in the record text, so
                // they are skipped without moving pos.
                if (tab._FieldDefinition[i].fieldName.ToUpper() == "WB_HASH" ||
                    tab._FieldDefinition[i].fieldName.ToUpper() == "WB_DELETED" ||
                    tab._FieldDefinition[i].isComputed)
                    continue;
                // When sRec is shorter than pos plus the field length, Substring throws out of the
                // method. The lLen check below only stops the loop after a full field has been
                // read.
                string rec = sRec.Substring(pos, tab._FieldDefinition[i].fieldLength);
                // Reaching WB_RECNO ends the scan, so no field after it is read. The value parsed
                // here is replaced by tab.currentRecno before it is used.
                if (tab._FieldDefinition[i].fieldName.Trim().ToUpper() == "WB_RECNO")
                {
                    if (!int.TryParse(rec, out posRec) || posRec == 0)
                        posRec = -1;
                    break ;
                }

                // Blank slices are left out of the statement. On UPDATE those columns keep their
                // values, and on INSERT they take column defaults. String fields are always
                // written, trimmed, so a blank String field stores an empty string.
                if (!string.IsNullOrWhiteSpace(rec) || tab._FieldDefinition[i].fieldType == "String")     //Ne pas mettre les valeurs vides sauf pour le type String
                {
                    lstFieldsName.Add(tab._FieldDefinition[i].fieldName);
                    // Each value is sent as a VarChar parameter, and SQL Server converts the text
                    // to the column type when it runs the statement.
                    switch (tab._FieldDefinition[i].fieldType)
                    {
                        case "Boolean":
                            // Text F and T become 0 and 1. Any other text is passed trimmed, for
                            // the server to convert.
                            if (rec.Trim().ToUpper() == "F")
                            { lstValues.Add(AddRecordParameter(lstParameters, "0")); }
                            else if (rec.Trim().ToUpper() == "T")
                            { lstValues.Add(AddRecordParameter(lstParameters, "1")); }
                            else { lstValues.Add(AddRecordParameter(lstParameters, rec.Trim())); }
                            break;
                        case "String":
                        case "Char":
                            lstValues.Add(AddRecordParameter(lstParameters, rec.Trim()));
                            break;
                        case "DateTime":
                            // Characters 0-3 are read as the year, 4-5 as the month and 6-7 as the
                            // day. The value is rewritten as month/day/year text, which matches
                            // the us_english session language set in SQLConnect. Non-digit text
                            // makes int.Parse throw out of the method.
                            DateTime date = new DateTime(int.Parse(rec.Substring(0, 4)), int.Parse(rec.Substring(4, 2)),
                                int.Parse(rec.Substring(6, 2)));
                            lstValues.Add(AddRecordParameter(lstParameters, date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)));
                            break;
                        case "Decimal":
                        case "Numeric":
                        case "Int":
                        case "Int16":
                        case "long":
                        case "double":
                            lstValues.Add(AddRecordParameter(lstParameters, rec.Trim()));
                            break;
                        case "Memo":
                            // Memo text is passed untrimmed and cast to VARBINARY(MAX), so the
                            // column receives the bytes of the varchar parameter.
                            lstValues.Add(string.Format("CAST({0} as VARBINARY(MAX))", AddRecordParameter(lstParameters, rec)));
                            break;
                        default:
                            break;
                    }
                }
                // pos advances for blank, unwritten fields as well, which keeps every later field
                // aligned with its slot.
                pos += tab._FieldDefinition[i].fieldLength;
                atLeast1Written = true;
                // lLen caps how far the record is read. Example: with lLen 9 and fields of length
                // 3 and 5, pos reaches 9 after the second field and the loop stops.
                if (pos >= lLen)
                    break;
            }
            // atLeast1Written is set once any slot has been consumed. When WB_RECNO is the first
            // field read, no statement runs and the method returns 0.
            if (atLeast1Written)
            {
                // A current record number of 0 or more updates that row. A negative one, such as
                // the -1 left by SQLAppendRecord in optimized mode, inserts a new row.
                posRec = tab.currentRecno;

                if (posRec >= 0)
                {
                    // The table name is a double-quoted identifier, and each column is bracketed.
                    // Values are parameter names such as @p0 made by AddRecordParameter.
                    sRequete = string.Format("UPDATE {0} SET ", "\"" + tab.sqlName + "\"");
                    
                    for (int i = 0; i < lstFieldsName.Count; i++)
                    {
                        if (i > 0)
                            sRequete += ", ";
                        sRequete += string.Format(" [{0}]={1}", lstFieldsName[i], lstValues[i]);

                    } 
                    // The row is chosen by WB_RECNO alone. val is set before execution, so the
                    // query is repositioned on this record even when the update fails.
                    sRequete += string.Format(" WHERE WB_RECNO = {0}", posRec);
                    val = posRec;
                    
                    SqlCommand cde = new SqlCommand(sRequete, mySqlConnection, mySqlTransaction);
                    cde.Parameters.AddRange(lstParameters.ToArray());
                    try
                    {
                        cde.ExecuteNonQuery();
                        // After a successful update, cached values in tab._Fields are dropped so
                        // later reads go back to the database. When the active query has to
                        // refresh its data, only fields flagged refreshValueIfIndexChanges are
                        // dropped. ToArray takes a copy of the keys so removing entries does not
                        // disturb the enumeration.
                        foreach (string fieldName in tab._Fields.Keys.Where(fieldName => !ind.ActiveQuery.HaveToRefreshData || tab._Fields[fieldName].refreshValueIfIndexChanges).ToArray())
                        {
                            //The remove is done ONLY if the index used doesn't cause the query to be refresh
                            tab._Fields.Remove(fieldName);
                        }
                    }
                    catch (Exception)
                    {
                        correct = false;
                    }
                }
                else
                {
                    sRequete = string.Format("INSERT INTO {0} (",
                        "\"" + tab.sqlName + "\"");
                    // AddRecord is cleared before the insert is tried, so the pending-append state
                    // ends even if the insert fails.
                    tab.AddRecord = false;
                    for (int i = 0; i < lstFieldsName.Count; i++)
                    {
                        if (i > 0)
                            sRequete += ", ";
                        sRequete += string.Format("[{0}]", lstFieldsName[i]);
                    }
                    // OUTPUT Inserted.WB_RECNO returns the new row number as the single result,
                    // which ExecuteScalar reads.
                    sRequete += ") OUTPUT Inserted.WB_RECNO VALUES (";
                    for (int i = 0; i < lstValues.Count; i++)
                    {
                        if (i > 0)
                            sRequete += ", ";
                        sRequete += string.Format("{0}", lstValues[i]);
                    }
                    sRequete += ")";

                    SqlCommand cde = new SqlCommand(sRequete, mySqlConnection, mySqlTransaction);
                    cde.Parameters.AddRange(lstParameters.ToArray());
                    try
                    {
                        // If the insert throws, val stays -1 and the query is later positioned
                        // with GotoRecno(-1).
                        val = int.Parse(cde.ExecuteScalar().ToString());


                    }
                    catch (Exception)
                    {
                        correct = false;
                    }

                }

                // These steps run whether or not the statement succeeded. The flush time is
                // stamped, the table data and the active query are refreshed, and the query is
                // moved to val.
                tab.lastFlush = DateTime.Now;
                RefreshDataTable(tab.handle);
                ind.ActiveQuery.RefreshData(tab.currentIndex, tab.sqlNameToRead, mySqlConnection);
                ind.ActiveQuery.GotoRecno(val);
            }

            return correct ? 0 : SQL_INVALID_EXPRESSION;
        }

        private static string AddRecordParameter(List<SqlParameter> parameters, string value)
        {
            // Names come from the list count, so within one statement they run @p0, @p1, @p2 and
            // never repeat. The caller puts the returned name into the SQL text and passes the
            // list to the command.
            string name = "@p" + parameters.Count.ToString(CultureInfo.InvariantCulture);
            parameters.Add(new SqlParameter(name, SqlDbType.VarChar) { Value = value });
            return name;
        }

        /// <summary>
        /// Deletes the current record from the table (record is only flagged for deletion).
        /// </summary>
        /// <param name="hTable"></param>
        /// <returns></returns>
        public int SQLDeleteRecord(int hTable)
        {
            SQLTable tab = null;
            SQLIndex ind = null;
            // Deletion is only logical. WB_DELETED is set to 1 on the current record through
            // SQLSetLogical, and no row is removed.
            int rc = GetHandleValue(hTable, ref tab, ref ind);
            if (rc != 0)
                return rc;
            //Case of the param
            Param par;
            // For the PARAM table, when SeekedParam names a cached Param, the query is first moved
            // to that parameter's record and the cache entry is removed. This puts the deleted
            // flag on the sought parameter.
            if (tab.sqlName.Equals("PARAM",StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(SeekedParam) && Params.TryGetValue(SeekedParam, out par))
            {
                tab.currentIndex.ActiveQuery.GotoRecno(par.recno);
                Params.Remove(SeekedParam);
            }


            // Any error code from SQLSetLogical is passed back unchanged.
            rc = SQLSetLogical(hTable, "WB_DELETED",1);
            if (rc != 0)
                return rc;
            return 0;
        }
        /// <summary>
        /// Retreives the filter expression from the query.
        /// </summary>
        /// <param name="hTable"></param>
        /// <param name="sFilter"></param>
        /// <param name="iLen"></param>
        /// <returns></returns>
        public int SQLGetFilter(int hTable, ref string sFilter, ref int iLen)
        {
            // The index is looked up from the table's CurrentQuery handle, not from hTable itself.
            SQLTable tab = _handles.GetTable(hTable);
            if (tab == null) return SQL_INVALID_TABLE_HANDLE;
            SQLIndex ind = _handles.GetIndex(tab.CurrentQuery);
            if (ind == null) return SQL_INVALID_HANDLE;
            // With no active query, or a blank WHERE clause, the result is an empty filter of
            // length 0 with success.
            if (ind.ActiveQuery == null || string.IsNullOrWhiteSpace(ind.ActiveQuery.WhereClause))
            {
                sFilter = "";
                iLen = 0;
                return 0;
            }
            sFilter = ind.ActiveQuery.WhereClause.Trim();
            // iLen is the caller's buffer size on input and the filter length on output. Example:
            // a trimmed clause of 12 characters with iLen 10 returns SQL_INSUFFICIENT_BUFFER with
            // both outputs cleared, while with iLen 20 it returns the clause and sets iLen to 12.
            if (sFilter.Length > iLen)
            {
                sFilter = "";
                iLen = 0;
                return SQL_INSUFFICIENT_BUFFER;
            }
            iLen = sFilter.Length;
            return 0;
        }

        /// <summary>
        /// Retrieves the number of fields defined in the table.
        /// </summary>
        /// <param name="hTable"></param>
        /// <param name="iCount"></param>
        /// <returns></returns>
        public int SQLGetNumFields(int hTable, ref int iCount)
        {
            SQLTable tab = null;
            int rc = GetHandleValue(hTable, ref tab);
            if (rc != 0) return rc;
            if (tab._FieldDefinition == null)
                tab.ResetFieldDescription(systemSqlConnection, null);
            // Only user fields are counted. Computed columns and any name starting with WB_ in any
            // case are excluded, so definitions Name, Price, WB_RECNO and WB_DELETED give 2.
            iCount = tab._FieldDefinition.FindAll(x => !x.isComputed && !x.fieldName.StartsWith("WB_", StringComparison.InvariantCultureIgnoreCase)).Count;
            return 0;
        }
        /// <summary>
        /// Add a key to the custom index.  An exception will occur if the field is not selectable.
        /// </summary>
        /// <param name="hIndex"></param>
        /// <returns></returns>
        public int SQLAddCustomKey(int hIndex)
        {
            SQLTable tab = null;
            SQLIndex ind = null;
            int rc = GetHandleValue(hIndex, ref tab, ref ind);
            if (rc != 0) return rc;
            // Only custom indexes act. For other indexes the call returns 0 with nothing changed.
            if(ind.isCustom)
            {
                // The current row is marked by setting to 1 the column named after the index field
                // with @SELECTED appended. The active query is then flagged to refresh, so the
                // next read sees the selection. A SQL error from ExecuteNonQuery is thrown to the
                // caller.
                string Request = string.Format("UPDATE [{0}] SET [{1}@SELECTED] = 1 WHERE wb_recno = {2}", tab.sqlName, ind.fieldName, tab.currentRecno);
                new SqlCommand(Request, mySqlConnection, mySqlTransaction).ExecuteNonQuery();
                ind.ActiveQuery.ToRefresh = true;
            }
            return 0;
        }
        /// <summary>
        /// Appends a new blank record at the end of the table.
        /// </summary>
        /// <param name="hTable"></param>
        /// <returns></returns>
        public int SQLAppendRecord(int hTable)
        {
            SQLTable tab = null;
            SQLIndex ind = null;
            int rc = GetHandleValue(hTable, ref tab, ref ind);
            if (rc != 0)
                return rc;
            if (ind == null)
                return SQL_INVALID_INDEX_HANDLE;
            if (mySqlConnection == null)
                return SQL_INVALID_CONNECTION_HANDLE;
            // With OptimizedAdd no INSERT is sent here. Pending cached values are saved first, and
            // then each writable field gets a default in the table's field cache.
            if (OptimizedAdd)
            {
                if (tab._Fields?.Count() > 0)
                    SQLSaveRecord(hTable);
                tab.ResetFields();

                tab.AddRecord = true;
                // Record number -1 marks an unsaved new row. SQLSetRecord reads a negative current
                // record number as a request to insert.
                ind.ActiveQuery.CurrentRecno = -1;
                ind.ActiveQuery.SetTableCurrentRecno(-1);
                foreach (SQLFields fie in tab._FieldDefinition)
                {
                    // Identity and computed columns, WB_DELETED and WB_HASH are never given a
                    // staged value.
                    if (fie.isComputed || fie.isIdentity)
                        continue;
                    if (fie.fieldName == "WB_DELETED" || fie.fieldName == "WB_HASH")
                        continue;
                    SQLFields inf = new SQLFields();
                    string val = "";
                    // Logical and date fields stage null, and string and memo fields stage an
                    // empty string. Numeric, integer and any other listed type take
                    // GetDefaultValue, while unknown types are skipped.
                    switch (fie.GetAdsType())
                    {

                        case AdsFieldType.UNKNOW:
                            continue;
                        case AdsFieldType.LOGICAL:
                        case AdsFieldType.DATE:
                            val = null;
                            break;

                        case AdsFieldType.NUMERIC:
                        case AdsFieldType.INTEGER:
                            val = fie.GetDefaultValue();
                            break;
                        case AdsFieldType.STRING:
                        case AdsFieldType.MEMO:
                            val = "";
                            break;
                        default:
                            val = fie.GetDefaultValue();
                            break;
                    }

                    inf.fieldName = fie.fieldName;
                    inf.fieldValueString = val;
                    inf.fieldType = fie.fieldType;

                    // The cached values are keyed by the current record number as text, which is
                    // -1 here.
                    tab.AddFields(inf, ind.ActiveQuery.CurrentRecno.ToString(), fie.fieldName);
                }
                return 0;
            }
            // Otherwise an empty row is inserted at once with column defaults, and the query is
            // positioned on the WB_RECNO that comes back.
            using (SqlCommand cde = new SqlCommand("INSERT INTO \"" + tab.sqlName + "\" OUTPUT Inserted.WB_RECNO DEFAULT VALUES", mySqlConnection, mySqlTransaction))
            {
                try
                {
                    // A failed insert returns SQL_INVALID_EXPRESSION and leaves the position as it
                    // was. A failed parse sets the current record number to 0.
                    int.TryParse(cde.ExecuteScalar().ToString(), out int valeurretour);
                    ind.ActiveQuery.CurrentRecno = valeurretour;
                    tab.ResetFields();
                    tab.AddRecord = false;
                }
                catch (Exception)
                {
                    return SQL_INVALID_EXPRESSION;
                }
            }



            return 0;
        }

        /// <summary>
        /// Skip over one or more records in the table based on the resulting rank order.
        /// </summary>
        /// <param name="hObj"></param>
        /// <param name="lRecs"></param>
        /// <returns></returns>
        public int SQLSkip(int hObj, int lRecs)
        {
            // Moves lRecs records in the order of the index, going backwards when lRecs is
            // negative. The result is left in the query's bof and eof, in tab.currentRecno and in
            // tab.noCurrentRecord.
            SQLTable tab = null;
            SQLIndex ind = null;
            SQLIndex ind2 = null;
            HandleType typeCas = HandleType.UNKNOWN;
            int rc = GetHandleValue(hObj, ref tab, ref ind, ref typeCas);
            if (rc != 0)
                return rc;
            // Table and cursor handles always move in natural order, whatever index is current on
            // the table.
            if (typeCas == HandleType.TABLE || typeCas == HandleType.CURSOR)
                ind = tab.naturalOrderIndex;
            // Pending cached field values are saved before the position changes.
            if (tab._Fields?.Count() > 0)
                SQLSaveRecord(tab.handle);

            // A move of 0 rereads the current record through SQLGoToRecord.
            if (lRecs == 0)
            {

                SQLGoToRecord(tab.handle, tab.currentRecno);
                return 0;
            }

            tab.noCurrentRecord = false;
            // iIsLogicalDeleted stays 0 under any other index. A deleted current record in natural
            // order therefore does not take the out-of-scope restart below.
            int iIsLogicalDeleted = 0;
            if (ind.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase)) //Recupération de l'attribut de suppression que si c'est le natural order qui est atcif
                SQLGetLogical(tab.handle, "WB_DELETED", ref iIsLogicalDeleted);
            // When the index to move through differs from the table's current one, the table
            // switches to it, and the new index is placed on the record the old one held.
            if (!tab.currentIndex.Equals(ind))
            {
                ind2 = tab.currentIndex;
                tab.CurrentQuery = ind.handle;

                // A current record number beyond the record count leaves the table past its end.
                // Example: with 10 records and current record 15, currentRecno becomes 11.
                if (tab.currentRecno > tab.recnoIndex.ActiveQuery._lstRecNo.Count() )
                {

                    ind.ActiveQuery.GotoRecno(tab.currentRecno);
                    tab.currentRecno = tab.recnoIndex.ActiveQuery._lstRecNo.Count() + 1;
                }
                else if (!ind2.ActiveQuery.eof && !ind2.ActiveQuery.bof) //we do not ook for the record if we are out of table
                {
                    // When the record is not in the new index and the move is backwards, the index
                    // goes to its last record and returns without counting a step.
                    ind.ActiveQuery.GotoRecno(tab.currentRecno);
                    if (ind.ActiveQuery.eof && lRecs < 0)
                    {
                        if (lRecs < 0)
                            ind.ActiveQuery.GotoBottom();
                        return 0;
                    }
                    else if (ind.ActiveQuery.eof && (tab.recnoFilter == AdsFilterOptions.ADS_RESPECTFILTERS || tab.recnoFilter == AdsFilterOptions.ADS_IGNOREFILTERS))
                    {
                        // When the record is not found and the filter option respects or ignores
                        // filters, the table ends with no current record, record number 0 and eof
                        // set.
                        tab.noCurrentRecord = true;
                        tab.currentRecno = 0;
                        ind.ActiveQuery.bof = false;
                        ind.ActiveQuery.eof = true;
                        return 0;
                    }

                }
            }
            else if (ind.ActiveQuery.GetRecNo() != tab.currentRecno && tab.gotoRecnoOutsideScope && !ind.ActiveQuery.RecnoInScope(tab.currentRecno) && iIsLogicalDeleted == 0)
            {
                // When the current record is outside the index's scope and gotoRecnoOutsideScope
                // is set, the first in-scope record at the top or bottom counts as one step.
                // Example: lRecs 3 goes to the top with 2 steps left.
                if (lRecs > 0)
                {
                    ind.ActiveQuery.GotoTop();
                    lRecs--;
                }
                else
                {
                    ind.ActiveQuery.GotoBottom();
                    lRecs++;
                }
            }
            else if (tab.gotoRecnoOutsideScope && lRecs == 1)
            {
                // A forward step of one from outside the scope walks the record-number index one
                // row at a time. Only rows that lie in the active query's scope are counted, until
                // the step is used or the table ends.
                tab.recnoIndex.ActiveQuery.GotoRecno(tab.currentRecno);
                int rtCalc = lRecs;
                int move = lRecs > 0 ? 1 : -1;
                while (rtCalc != 0 && !tab.recnoIndex.ActiveQuery.IsOutOfTable())
                {

                    tab.recnoIndex.ActiveQuery.Skip(move);
                    if (ind.ActiveQuery.RecnoInScope(tab.recnoIndex.ActiveQuery.GetRecNo()))
                        rtCalc -= move;


                }
                // If an in-scope row was reached, the query and the table move to it. Otherwise
                // eof is set, because lRecs is 1 in this branch.
                if (rtCalc == 0 && !tab.recnoIndex.ActiveQuery.IsOutOfTable())
                {
                    ind.ActiveQuery.GotoRecno(tab.recnoIndex.ActiveQuery.GetRecNo());
                    ind.ActiveQuery.SetTableCurrentRecno(ind.ActiveQuery.GetRecNo());
                    return 0;
                }
                if (lRecs > 0)
                    ind.ActiveQuery.eof = true;
                else ind.ActiveQuery.bof = true;

            }
            // Before the first record (position -1 with bof), a step of 1 goes to the first
            // record. After the last (position count+1 with eof), a step of -1 goes to the last.
            if (ind.ActiveQuery.CurrentRecno == -1 && ind.ActiveQuery.bof && lRecs == 1)
            {
                ind.ActiveQuery.GotoTop();
                return 0;
            }
            else if (ind.ActiveQuery.CurrentRecno == ind.ActiveQuery._lstRecNo.Count() + 1 && ind.ActiveQuery.eof && lRecs == -1)
            {
                ind.ActiveQuery.GotoBottom();
                return 0;
            }
            // When the current record is in scope, the query moves from it directly.
            if (ind.ActiveQuery.RecnoInScope(tab.currentRecno))
            {
                if (tab.currentRecno != ind.ActiveQuery.GetRecNo())
                    ind.ActiveQuery.GotoRecno(tab.currentRecno);
                ind.ActiveQuery.Skip(lRecs);
            }
            else
            {
                if (!ind.ActiveQuery.IsOutOfTable())
                {
                    // Outside the scope, the walk goes through record-number order and counts only
                    // in-scope rows. Example: from record 4 with lRecs 2, where only 5 and 7 are
                    // in scope, the walk passes 5 (1 left), 6 (not counted) and 7 (0 left), and
                    // lands on 7.
                    tab.recnoIndex.ActiveQuery.GotoRecno(tab.currentRecno);
                    int rtCalc = lRecs;
                    int move = lRecs > 0 ? 1 : -1;
                    while (rtCalc != 0 && !tab.recnoIndex.ActiveQuery.IsOutOfTable())
                    {

                        tab.recnoIndex.ActiveQuery.Skip(move);
                        if (ind.ActiveQuery.RecnoInScope(tab.recnoIndex.ActiveQuery.GetRecNo()))
                            rtCalc -= move;
                        

                    }
                    if (rtCalc == 0 && !tab.recnoIndex.ActiveQuery.IsOutOfTable())
                    {
                        ind.ActiveQuery.GotoRecno(tab.recnoIndex.ActiveQuery.GetRecNo());
                        ind.ActiveQuery.SetTableCurrentRecno(ind.ActiveQuery.GetRecNo());
                    }
                        
                    else
                    {
                        // When no in-scope row is found, the table has no current record. A
                        // forward move sets both bof and eof, and a backward move sets only bof.
                        tab.noCurrentRecord = true;
                        if (lRecs > 0)
                        {
                            ind.ActiveQuery.bof = true;
                            ind.ActiveQuery.eof = true;
                        }
                        else
                        {
                            ind.ActiveQuery.bof = true;
                        }
                    }
                    return 0;
                }
                else if (lRecs == -1 && tab.currentRecno == tab.recnoIndex.ActiveQuery._lstRecNo.Count() + 1)
                {
                    // When the query is already off the table and the move is -1 from record
                    // count+1, it goes to the last record.
                    ind.ActiveQuery.GotoBottom();
                    return 0;
                }
            }
            // The skip ran off an end, so both flags are cleared and set again by the filter
            // option. A backward move gives record 0 with bof and eof. A forward move gives record
            // count+1 with both flags set, except under ADS_IGNOREFILTERS, where only eof is set.
            // Any other option leaves both flags false and currentRecno unchanged.
            if (ind.ActiveQuery.IsOutOfTable())
            {
                ind.ActiveQuery.bof = ind.ActiveQuery.eof = false;
                tab.noCurrentRecord = true;

                switch (tab.recnoFilter)
                {
                    case AdsFilterOptions.ADS_RESPECTSCOPES:
                        if (lRecs < 0)
                        {
                            tab.currentRecno = 0;
                            ind.ActiveQuery.bof = true;
                            ind.ActiveQuery.eof = true;
                        }
                        else
                        {
                            tab.currentRecno = tab.recnoIndex.ActiveQuery.nbrRecord + 1;
                            ind.ActiveQuery.bof = ind.ActiveQuery.eof = true;
                        }
                        break;
                    case AdsFilterOptions.ADS_RESPECTFILTERS:
                        if (lRecs < 0)
                        {
                            tab.currentRecno = 0;
                            ind.ActiveQuery.bof = true;
                            ind.ActiveQuery.eof = true;
                        }
                        else
                        {
                            tab.currentRecno = tab.recnoIndex.ActiveQuery.nbrRecord + 1;
                            ind.ActiveQuery.bof = ind.ActiveQuery.eof = true;
                        }
                        break;
                    case AdsFilterOptions.ADS_IGNOREFILTERS:
                        if (lRecs < 0)
                        {
                            tab.currentRecno = 0;
                            ind.ActiveQuery.bof = true;
                            ind.ActiveQuery.eof = true;
                        }
                        else
                        {
                            tab.currentRecno = tab.recnoIndex.ActiveQuery.nbrRecord + 1;
                            ind.ActiveQuery.bof = false;
                            ind.ActiveQuery.eof = true;
                        }
                        break;
                    default:
                        break;
                }

                return 0;
            }
            // After a normal move, the table's current record number follows the query.
            ind.ActiveQuery.SetTableCurrentRecno(ind.ActiveQuery.GetRecNo());

            return 0;
        }
        /// <summary>
        /// Retrieves information about whether the record pointer is positioned at the beginning of the table.
        /// </summary>
        /// <param name="hTable"></param>
        /// <param name="bBOF"></param>
        /// <returns></returns>
        public int SQLAtBOF(int hTable, ref int bBOF)
        {
            SQLTable tab = null;
            SQLIndex ind = null;
            int rc = GetHandleValue(hTable, ref tab, ref ind);
            if (rc != 0) return rc;

            // An active query with no records always reports BOF, whatever its flag says.
            bBOF = Convert.ToInt32(ind.ActiveQuery.bof);
            if (ind.ActiveQuery.nbrRecord == 0)
                bBOF = 1;
            return 0;
        }
        /// <summary>
        /// Retrieves information about whether the record is positioned at the end of the table.
        /// </summary>
        /// <param name="hTable"></param>
        /// <param name="bEOF"></param>
        /// <returns></returns>
        public int SQLAtEOF(int hTable, ref int bEOF)
        {
            SQLTable tab = null;
            SQLIndex ind = null;
            int rc = GetHandleValue(hTable, ref tab, ref ind);
            // Only a positive return code from GetHandleValue ends the call here.
            if (rc > 0) return rc;
            // No current record reads as EOF unless the filter option is ADS_IGNOREFILTERS. In
            // that case, and otherwise too, the query's eof flag is used, and an empty query
            // always reports EOF.
            if (tab.noCurrentRecord && tab.recnoFilter != AdsFilterOptions.ADS_IGNOREFILTERS)
            {
                bEOF = 1;
                return 0;
            }
            else
            {
                bEOF = Convert.ToInt32(ind.ActiveQuery.eof);
                if (ind.ActiveQuery.nbrRecord == 0)
                    bEOF = 1;
                return 0;
            }

        }
        /// <summary>
        /// Connects to the server with the default connection options
        /// </summary>
        /// <param name="sServerName"></param>
        /// <param name="lConnect"></param>
        /// <returns></returns>
        public int SQLConnect(string sServerName, ref int lConnect)
        {
            // Option 1 with an empty user name and password, so the credentials inside the parsed
            // connection string are kept.
            return SQLConnect(sServerName, 1, "", "", ref lConnect);
        }

        internal static bool DatabaseExists(string connectionString, string databaseName)
        {
            // A null or empty name returns false without connecting.
            bool dbExists = false;

            if (!string.IsNullOrEmpty(databaseName))
            {
                // The check runs on its own connection to master. db_id returns NULL for an
                // unknown name, which ExecuteScalar gives back as DBNull, so the result is false.
                var csBuilder = new SqlConnectionStringBuilder(connectionString);
                csBuilder.InitialCatalog = "master";

                using (var connection = new SqlConnection(csBuilder.ConnectionString))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT db_id(@databaseName)";
                        command.Parameters.AddWithValue("@databaseName", databaseName);

                        if (command.ExecuteScalar() != DBNull.Value)
                        {
                            dbExists = true;
                        }
                    }

                    connection.Close();
                }
            }

            return dbExists;
        }

        private static void CreateDatabase(string connectionString)
        {
            // The name to create is taken from InitialCatalog. The command connects to master,
            // because the target database does not exist yet.
            var csBuilder = new SqlConnectionStringBuilder(connectionString);
            var databaseName = csBuilder.InitialCatalog;
            csBuilder.InitialCatalog = "master";

            using (var connection = new SqlConnection(csBuilder.ConnectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Double quotes inside the name are doubled, so the whole name stays a single
                    // quoted identifier.
                    command.CommandText = "CREATE DATABASE \"" + databaseName.Replace("\"", "\"\"") + "\"";
                    command.ExecuteNonQuery();
                }
                connection.Close();
            }
        }
        /// <summary>
        /// Check the presence of the table in the base
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool SQLTableExists(string file)
        {
            // A null or empty name is never a table.
            if (string.IsNullOrEmpty(file))
                return false;
            // Names that neither end in .DBF nor start with @tmp@ are first looked for as files on
            // disk, with the <SQL> marker removed. A file that exists answers true. A missing one
            // answers false, except that .TMP and .OLD names go on to the database check.
            if (!Path.GetExtension(file).Equals(".DBF", StringComparison.InvariantCultureIgnoreCase) && !file.StartsWith("@tmp@"))
            {
                if (File.Exists(file.Replace("<SQL>", "")))
                    return true;
                else if (!Path.GetExtension(file).Equals(".TMP", StringComparison.InvariantCultureIgnoreCase) &&
                    !Path.GetExtension(file).Equals(".OLD", StringComparison.InvariantCultureIgnoreCase))
                    return false;
            }
            // A closed or missing connection throws instead of returning a status code.
            if (mySqlConnection == null || mySqlConnection.State != ConnectionState.Open)
                throw new Exception("SQL Connection is not open");

            // The name is cleaned for SQL, and temporary tables are mapped to their SQL temporary
            // object name. Names starting with @tmp@ are used as cleaned.
            string tableName = SQLTools.GetCleanTableName(file, sqlData);
            if (SQLTools.IsTempTable(file, sqlData) && !file.StartsWith("@tmp@"))
                tableName = SQLTools.GetSqlObjTempName(tableName, sqlData);

            // Looks for the name in sys.tables of sqlData.sqlDatabase. The database name is
            // bracketed and the table name is passed as a parameter, with null sent as DBNull,
            // which matches no row.
            SqlCommand catalogCheckCmd = new SqlCommand("SELECT count(*) FROM [" + sqlData.sqlDatabase + "].sys.tables WHERE name = @tableName", mySqlConnection, mySqlTransaction);
            catalogCheckCmd.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
            return Convert.ToInt32(catalogCheckCmd.ExecuteScalar()) > 0;
        }

        /// <summary>
        /// Check the presence of the table in the base
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        /// THIS METHOD IS CREATED FOR POPULATE.
        public bool SQLTableExists(string file,string dbName,string pathRoot)
        {
            // Same check, with the database name and root path supplied by the caller. Here only
            // .TMP names, not .OLD, go on to the database check, and temporary-table detection
            // still uses sqlData.
            if (string.IsNullOrEmpty(file))
                return false;
            if (!Path.GetExtension(file).Equals(".DBF", StringComparison.InvariantCultureIgnoreCase) && !file.StartsWith("@tmp@"))
            {
                if (File.Exists(file.Replace("<SQL>", "")))
                    return true;
                else if (!Path.GetExtension(file).Equals(".TMP", StringComparison.InvariantCultureIgnoreCase))
                    return false;
            }
            if (mySqlConnection == null || mySqlConnection.State != ConnectionState.Open)
                throw new Exception("SQL Connection is not open");

            string tableName = SQLTools.GetCleanTableName(file, dbName,pathRoot);
            if (SQLTools.IsTempTable(file, sqlData) && !file.StartsWith("@tmp@"))
                tableName = SQLTools.GetSqlObjTempName(tableName, sqlData);

            SqlCommand catalogCheckCmd = new SqlCommand("SELECT count(*) FROM [" + dbName + "].sys.tables WHERE name = @tableName", mySqlConnection, mySqlTransaction);
            catalogCheckCmd.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
            return Convert.ToInt32(catalogCheckCmd.ExecuteScalar()) > 0;
        }


        /// <summary>
        /// Connection established to remote Database. Option lets you specify the type of database you are connecting to.
        /// </summary>
        /// <param name="sServerOptions"></param>
        /// <returns></returns>
        public int SQLSetServerType(int sServerOptions)
        {
            // Enum.GetName returns null for a value that is not a member of ServerConnexionType,
            // so only defined members are accepted.
            if (string.IsNullOrEmpty(Enum.GetName(typeof(ServerConnexionType), sServerOptions)))
                return SQL_INVALID_OPTION;
            connexionTypeAuthorized = (ServerConnexionType)sServerOptions;
            serverType = sServerOptions;
            return 0;
        }

        /// <summary>
        /// Retrieves information about the connection. Retrieves information such as whether the connection is local 
        /// to the current machine or remote and, if it is remote, the connection protocol.
        /// </summary>
        /// <param name="hConnect"></param>
        /// <param name="pusConnectType"></param>
        /// <returns></returns>
        public int SQLGetConnectionType(int hConnect, ref int pusConnectType)
        {
            // The type is always reported as 2. It is set before the handle check, so the caller
            // receives 2 even when the handle is invalid.
            pusConnectType = 2;
            Handle.Handle hand = _handles.GetHandle(hConnect);
            if (hand == null || hand.type != HandleType.CONNECTION)
                return SQL_INVALID_CONNECTION_HANDLE;
            return 0;
        }
        /// <summary>
        /// Connection established to remote Database. Option lets you specify the type of database you are connecting to.
        /// </summary>
        /// <param name="cs">SQLConnection string  </param>
        /// <param name="path">Folder where Obdalin folder are saved</param>
        /// <returns></returns>
        public int SQLConnect(SqlConnectionStringBuilder cs, string path, ref int lConnect)
        {
            //Init data connection
            sqlData.pathName = path;
            // sqlData is filled before any connection is opened, so it keeps the new catalog and
            // path even if the open fails.
            sqlData.sqlDatabase = cs.InitialCatalog;
            sqlData.serial = string.Empty;
            int ser;
            // A catalog whose name ends in _digits supplies a serial. Example: "ABC_12" gives
            // short name "ABC" and serial "12". Names starting with ZALRINEX_LIC_ keep the full name as
            // the short name.
            if (cs.InitialCatalog.IndexOf('_') > -1 && int.TryParse(cs.InitialCatalog.Substring(cs.InitialCatalog.LastIndexOf('_') + 1),out ser))
            {
                if (cs.InitialCatalog.StartsWith("ZALRINEX_LIC_", StringComparison.InvariantCultureIgnoreCase))
                    sqlData.socShortName = cs.InitialCatalog;
                else
                    sqlData.socShortName = cs.InitialCatalog.Replace("_" + ser, string.Empty);
                // The serial is the parsed integer, so leading zeros are dropped and a suffix 007
                // gives serial 7.
                sqlData.serial = ser.ToString();
            }
            else
                sqlData.socShortName = cs.InitialCatalog;
            
            // Both connections use the same string. mySqlConnection carries commands and the
            // transaction, while systemSqlConnection serves field descriptions and the unlock
            // call.
            mySqlConnection = new SqlConnection(cs.ConnectionString);
            // Open connection and connect to database 

            systemSqlConnection = new SqlConnection(cs.ConnectionString);
            // Any exception while opening, setting the language, reading the SPID or unlocking
            // returns SQL_NO_CONNECTION. By the SPID step a connection handle has already been
            // registered.
            try
            {
                mySqlConnection.Open();
                // If the session language is not us_english (LANGID 0), it is switched for this
                // session and, when a user id is given, the login's default is changed, so that
                // MM/dd/yyyy date text is read month first. ALTER LOGIN needs rights on the login.
                string query = @"IF @@LANGID <> 0 
                                BEGIN 
                                    SET LANGUAGE [us_english];" + (string.IsNullOrEmpty(cs.UserID) ? "" : @"
                                    ALTER LOGIN [" + cs.UserID.Replace("]", "]]") + @"] WITH DEFAULT_LANGUAGE=[us_english] ") + @"
                                END";

                SqlCommand passLangage = new SqlCommand(query, mySqlConnection);
                passLangage.ExecuteNonQuery();

                systemSqlConnection.Open();
                // The handle registered for mySqlConnection is returned to the caller in lConnect.
                lConnect = _handles.AddConnexion(mySqlConnection);

                //Retrieveing SPID
                using (var reader = new SqlCommand("SELECT @@SPID", mySqlConnection).ExecuteReader())
                {
                    reader.Read();
                    spid = Convert.ToInt32(reader[0].ToString());
                    reader.Close();
                }

                // Each connect creates a new lock engine and clears the cached Params.
                lockManager = new LockEngine(this);
                Params.Clear();

                //Release row not unlock in class but when sql connection failed.
                SQLTools.SqlExecuteNonQuery("Exec [ObdalinClassicDB].[dbo].[UnlockRecordsForInactiveSession] @db = '" + systemSqlConnection.Database.Replace("'", "''") + "'", systemSqlConnection);
            }
            catch (Exception)
            {
                return SQL_NO_CONNECTION;
            }
            return 0;
        }

        /// <summary>
        /// Connection established to remote Database. Option lets you specify the type of database you are connecting to.
        /// </summary>
        /// <param name="sServerName">host\instance or dsn/ISAM path</param>
        /// <param name="iOptions"></param>
        /// <param name="sUserName"></param>
        /// <param name="sPassword"></param>
        /// <returns></returns>
        public int SQLConnect(string sServerName, int iOptions, string sUserName, string sPassword, ref int lConnect)
        {

            // Two input forms are accepted. "<SQL>cs<DIR>p" is split on the markers into
            // connection string cs and path p. Any other text is handed to ParseUsersPath, and
            // when that fails and leaves no connection string, 8010 is returned.
            string path; string connexion; path = connexion = "";
            ZALRINEXSqlUtils sqlUtils = new ZALRINEXSqlUtils();
            if (sServerName.StartsWith("<SQL>") && sServerName.Contains("<DIR>"))
            {
                var tmp = sServerName.Split(new string[] { "<SQL>", "<DIR>" }, StringSplitOptions.RemoveEmptyEntries);
                connexion = tmp[0];
                path = tmp[1];
            }
            else if (!sqlUtils.ParseUsersPath(sServerName, ref path, ref connexion) && string.IsNullOrEmpty(connexion))
                return 8010; //Error msg: non valid information

            // iOptions is stored as serverType, and the connection string text is loaded into a
            // builder.
            serverType = iOptions;
            SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder();
            cs.ConnectionString = connexion;
            // A non-empty user name replaces UserID and Password. An empty one keeps the
            // credentials already in the string.
            if (!string.IsNullOrEmpty(sUserName))
            {
                cs.UserID = sUserName;
                cs.Password = sPassword;
            }
            return SQLConnect(cs, path, ref lConnect);
        }

        /// <summary>
        /// This method is called by PARAM.  It will return a pointer to an active connection
        /// This method is only called under 2.5 Mode.  It can only be used because the user was open 
        /// with version 2.5
        /// </summary>
        /// <param name="sServerName"></param>
        /// <param name="hConnect"></param>
        /// <returns></returns>
        public int SQLFindConnection25(string sServerName, ref int hConnect)
        {
            // Resolves sServerName to a data source. It returns the existing connection handle
            // only when that data source matches the one of the open mySqlConnection.
            string path; string connexion; path = connexion = "";
            // For a directory, a folder.data file supplies the connection string. Otherwise
            // ParseUsersPath is used, and when it fails with no string the result is
            // SQL_NO_CONNECTION.
            if (Directory.Exists(sServerName))
            {
                ZALRINEXSqlUtils sqlUtils = new ZALRINEXSqlUtils();
                if (File.Exists(Path.Combine(sServerName, "folder.data")))
                {
                    FolderXml folder = new FolderXml(Path.Combine(sServerName, "folder.data"));
                    connexion = folder.GetConnectionString();
                }
                else if (!sqlUtils.ParseUsersPath(sServerName, ref path, ref connexion) && string.IsNullOrEmpty(connexion))
                    return SQL_NO_CONNECTION; //Error msg: non valid information
                SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder(connexion);
                sServerName = cs.DataSource;
            }
            else if (sServerName.StartsWith("<SQL>") && sServerName.Contains("<DIR>"))
            {
                // The marker form is split as in SQLConnect. Any other string is compared as
                // given.
                var tmp = sServerName.Split(new string[] { "<SQL>", "<DIR>" }, StringSplitOptions.RemoveEmptyEntries);
                connexion = tmp[0];
                path = tmp[1];
                SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder(connexion);
                sServerName = cs.DataSource;
            }
            //Check if the connection requested is open
            SqlConnectionStringBuilder current = new SqlConnectionStringBuilder(this.mySqlConnection.ConnectionString);
            if (!current.DataSource.Equals(sServerName))
                return SQL_NO_CONNECTION;
            //Retrieve the handle
            Handle.Handle hand = _handles.First((Handle.Handle x) => { return x.type == HandleType.CONNECTION; });
            if (hand == null)
                return SQL_NO_CONNECTION;
            hConnect = hand.handle;
            return 0;
        }
    }
}
