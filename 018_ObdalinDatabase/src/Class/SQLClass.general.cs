/*
 * Emulates a handle-based, record-at-a-time table API on top of SQL Server. Integer handles are
 * resolved to SQLTable and SQLIndex objects through GetHandleValue or _handles, and field
 * definitions are loaded lazily through ResetFieldDescription. Navigation state lives in each
 * index's ActiveQuery: current recno, bof/eof flags and scope keys. Writes run as SqlCommand
 * statements on mySqlConnection inside mySqlTransaction. SQLSetRecord turns a fixed-width buffer
 * into an UPDATE or INSERT, SQLAppendRecord either stages a blank record in memory or inserts a
 * default row, and SQLSkip flushes pending field edits through SQLSaveRecord before it moves the
 * cursor. Methods return 0 or an SQL_* code and hand results back through ref parameters; two
 * static helpers check for and create a database by connecting to master.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Obdalin.Database.Class;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class
{
    public partial class SQLClass
    {
        #region Get field length for memo fields

        /// <summary>
        /// Get the length of Memo.
        /// </summary>
        /// <param name="hTable">Table handle.</param>
        /// <param name="sFieldName">Name of the field.</param>
        /// <param name="lLength">Length of field.</param>
        /// <returns></returns>
        public int SQLGetBinaryLength(int hTable, string sFieldName, ref int lLength)
        {
            SQLTable table = null;
            SQLIndex index = null;
            // The handle gives both the table and the index; any nonzero code from GetHandleValue
            // is returned to the caller unchanged.
            int returnCode = GetHandleValue(hTable, ref table, ref index);

            if (returnCode != 0)
                return returnCode;

            // Definitions are reloaded when the list is null or empty, so the name lookup below
            // always has a list to search.
            if (table._FieldDefinition == null || table._FieldDefinition.Count == 0)
            {
                table.ResetFieldDescription(systemSqlConnection);
            }

            // On the SQL_INVALID_HANDLE and SQL_INVALID_RECORD_NUMBER returns below, lLength keeps
            // this Int32.MaxValue; every other path overwrites it.
            lLength = Int32.MaxValue;

            // Both names are trimmed and upper-cased before comparing, so " memo1" matches a
            // definition stored as "MEMO1 ".
            int fieldIndex = table._FieldDefinition.FindIndex(fld => sFieldName.Trim().ToUpper() == fld.fieldName.Trim().ToUpper());

            if (fieldIndex > -1)
            {
                // Only fields whose type reads "memo" in any casing are measured; any other type
                // sets lLength to -1 and returns SQL_INVALID_FIELD_TYPE.
                if (table._FieldDefinition[fieldIndex].fieldType.ToLower() != "memo")
                {
                    lLength = -1;
                    return SQL_INVALID_FIELD_TYPE;
                }
                else
                {
                    // When the table's current recno lies outside the current index's scope, the
                    // recno-order index is used instead, so a record reached outside the scope can
                    // still be measured.
                    if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
                    {
                        index = table.recnoIndex;
                    }
                    if (index == null)
                        return SQL_INVALID_HANDLE;

                    // Valid positions run from 0 to nbrRecord inclusive; a recno equal to
                    // nbrRecord passes both checks.
                    if (index.ActiveQuery.CurrentRecno < 0)
                        return SQL_INVALID_RECORD_NUMBER;

                    if (index.ActiveQuery.CurrentRecno > index.ActiveQuery.nbrRecord)
                        return SQL_INVALID_RECORD_NUMBER;

                    object m_vFieldValue = null;

                    // A field stored in the table under the current recno string, as AddFields
                    // does in SQLAppendRecord, takes precedence over the queried value; a blank
                    // fieldName from GetField means no such stored field exists.
                    if (!string.IsNullOrWhiteSpace(table.GetField(index.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldName))
                    {
                        m_vFieldValue = table.GetField(index.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldValueString;
                    }
                    else
                    {
                        m_vFieldValue = index.ActiveQuery.GetFieldValue(sFieldName);
                    }
                    // The length is the character count of the value's string form, e.g. "abc"
                    // gives 3, and a null value gives 0.
                    if (m_vFieldValue == null)
                        lLength = 0;
                    else
                        lLength = m_vFieldValue.ToString().Length;

                    return 0;
                }
               
            }
            else
            {
                // An unknown field name sets lLength to -1 and returns SQL_INVALID_FIELDNAME.
                lLength = -1;
                return SQL_INVALID_FIELDNAME;
            }
        }

        #endregion

        #region Determine a field length

        /// <summary>
        /// Determine specified filed length.
        /// </summary>
        /// <param name="hTable">Table handle.</param>
        /// <param name="sFieldName">Name of the field.</param>
        /// <param name="lFieldLength">Length of the field.</param>
        /// <returns></returns>
        public int SQLGetFieldLength(int hTable, string sFieldName, ref int lFieldLength)
        {
            SQLTable table = null;
            // Only the table is needed because the length comes from the column definition, not
            // from any record.
            int returnCode = GetHandleValue(hTable, ref table);

            if (returnCode != 0)
                return returnCode;

            if (table._FieldDefinition == null || table._FieldDefinition.Count == 0)
            {
                table.ResetFieldDescription(systemSqlConnection);
            }

            // Matching trims and upper-cases both names; on a miss lFieldLength is left unchanged
            // and SQL_INVALID_FIELDNAME is returned.
            int fieldIndex = table._FieldDefinition.FindIndex(fld => sFieldName.Trim().ToUpper() == fld.fieldName.Trim().ToUpper());

            if (fieldIndex > -1)
            {
                lFieldLength = table._FieldDefinition[fieldIndex].fieldLength;
                return 0;
            }
            else
            {
                return SQL_INVALID_FIELDNAME;
            }
        }

        #endregion
        #region Set index scope

        /// <summary>
        /// Set a record or index scope. The scope value copied into sScope is referred to as the scope expression and may be one or more characters in length
        /// </summary>
        /// <param name="hIndex"></param>
        /// <param name="iScopeOption"></param>
        /// <param name="sScope"></param>
        /// <param name="iScopeLen"></param>
        /// <param name="iDataType"></param>
        /// <returns></returns>
        public int SQLSetScope(int hIndex, int iScopeOption, string sScope, int iScopeLen, int iDataType)
        {
            // iLen receives the length of the field named after the index plus "IDX" and is used
            // to pad the upper key; it stays 0 when the index has no name or the lookup fails,
            // because SQLGetFieldLength then leaves it untouched.
            int iLen = 0;
            SQLIndex currentIndex = null;
            SQLTable m_Table = null;
            HandleType type = HandleType.UNKNOWN;

            int iRetCode = GetHandleValue(hIndex, ref m_Table, ref currentIndex, ref type); ;

            if (iRetCode != 0)
                return iRetCode;

            // Only index-order handles carry a scope; table and cursor handles are rejected with
            // SQL_INVALID_INDEX_HANDLE.
            if (type != HandleType.INDEX_ORDER)
                return SQL_INVALID_INDEX_HANDLE;

            // Setting a scope on any table whose full name ends in PARAM, in any casing, clears
            // SeekedParamFlag.
            if (m_Table.fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                SeekedParamFlag = false;
            }
            
            if (!string.IsNullOrWhiteSpace(currentIndex.Name))
            {

                SQLGetFieldLength(currentIndex.HTable, currentIndex.Name + "IDX", ref iLen);
            }
            // A scope longer than the index key is cut to the key length, e.g. sScope "ABCDEFG" on
            // an index of length 5 gives "ABCDE". Otherwise the caller's iScopeLen is used, so it
            // must not exceed sScope.Length or Substring throws.
            if (sScope.Length > currentIndex.indexLength && currentIndex.indexLength > 0)
                iScopeLen = currentIndex.indexLength;

            // ADS_BOTH writes only the upper bound in index order (KeyTo ascending, KeyFrom
            // descending) and then pushes both stored keys into the active query. Other options
            // write only the lower bound and leave the query untouched, so in this method that
            // bound reaches the query only through a later ADS_BOTH call.
            if (iScopeOption == (int)AdsScopeOptions.ADS_BOTH)
            {
                if (!currentIndex.isDescending)
                {
                    if (iScopeLen > 0 && !string.IsNullOrEmpty(sScope))
                        currentIndex.KeyTo = sScope.Substring(0, iScopeLen);
                    else
                        currentIndex.KeyTo = "";
                    // The upper key is padded with 'Z' up to the IDX field length, e.g. KeyTo "AB"
                    // with iLen 5 becomes "ABZZZ".
                    if (iLen > 0)
                        currentIndex.KeyTo = currentIndex.KeyTo.PadRight(iLen, 'Z');
                }
                else
                {
                    // For a descending index the key is stored in KeyFrom and is not padded.
                    if (iScopeLen > 0 && !string.IsNullOrEmpty(sScope))
                        currentIndex.KeyFrom = sScope.Substring(0, iScopeLen);
                    else
                        currentIndex.KeyFrom = "";
                }

                if (currentIndex.ActiveQuery == null)
                {
                    currentIndex.ActiveQuery.HandleTable = currentIndex.HTable;
                }

                // When the query already holds both keys, the scope is unchanged. Pending field
                // edits are saved and the data table refreshed, the query is reloaded and moved to
                // its top only if it was flagged ToRefresh earlier, and this index becomes the
                // table's current query.
                if (currentIndex.ActiveQuery.KeyFrom == currentIndex.KeyFrom &&
                    currentIndex.ActiveQuery.KeyTo == currentIndex.KeyTo)
                {
                    if ((m_Table._Fields?.Count() ?? 0) > 0)
                    {
                        SQLSaveRecord(m_Table.handle);
                        RefreshDataTable(m_Table.handle);
                    }

                    if (currentIndex.ActiveQuery.ToRefresh)
                    {
                        int iCurrRecno = currentIndex.ActiveQuery.GetRecNo();
                        currentIndex.ActiveQuery.RefreshData(currentIndex,
                            m_Table.sqlNameToRead, m_Table.sqlObj.mySqlConnection);
                        currentIndex.ActiveQuery.GotoTop();
                        currentIndex.ActiveQuery.ToRefresh = false;
                    }

                    m_Table.CurrentQuery = currentIndex.handle;
                    return 0;
                }
                else
                {
                    // A changed scope flags the query for refresh, copies both keys into it and
                    // positions it at its top through SQLGotoTop.
                    currentIndex.ActiveQuery.ToRefresh = true;
                    currentIndex.ActiveQuery.KeyFrom = currentIndex.KeyFrom;
                    currentIndex.ActiveQuery.KeyTo = currentIndex.KeyTo;
                    SQLGotoTop(currentIndex.handle);
                }
            }
            else
            {
                // For options other than ADS_BOTH the roles swap: a descending index stores the
                // scope as a padded KeyTo, and an ascending one as an unpadded KeyFrom.
                if (currentIndex.isDescending)
                {
                    if (iScopeLen > 0 && !String.IsNullOrEmpty(sScope))
                        currentIndex.KeyTo = sScope.Substring(0, iScopeLen);
                    else
                        currentIndex.KeyTo = "";
                    if (iLen > 0)
                        currentIndex.KeyTo = currentIndex.KeyTo.PadRight(iLen, 'Z');
                }
                else
                {
                    if (iScopeLen > 0 && !String.IsNullOrEmpty(sScope))
                        currentIndex.KeyFrom = sScope.Substring(0, iScopeLen);
                    else
                        currentIndex.KeyFrom = "";
                }
            }
            return 0;
        }

        #endregion Set index scope
        #region Get field type

        /// <summary>
        /// Get Type of FldName
        /// </summary>
        /// <param name="hTable"></param>
        /// <param name="FledName">Name of the field. It can be either a column name or an 
        /// expression aliased to a column name.</param>
        /// <param name="iType">(OUT) A pointer to storage for an integer which will hold the field type. </param>
        /// <returns></returns>
        public int SQLGetFieldType(int hTable, string FledName, ref int iType)
        {
            SQLTable tabTable = null;
            // iCount holds the return code from GetHandleValue, not a count.
            int iCount = GetHandleValue(hTable, ref tabTable);

            if (iCount != 0) // not OK
                return iCount;

            // Unlike the length methods, definitions are reloaded here only when the list is null,
            // not when it is empty.
            if (tabTable._FieldDefinition == null)
            {
                tabTable.ResetFieldDescription(systemSqlConnection);
            }
            // Check if uppercase is needed
            if (tabTable._FieldDefinition.Any(fld => fld.fieldName.Trim().ToUpper() == FledName.ToUpper().ToUpper()))
            {
                // The type string is matched case-sensitively, so "double" and "long" must be
                // lowercase and the others capitalised. Every numeric kind, including Decimal and
                // double, reports INTEGER, and Memo reports BINARY. A type not listed leaves iType
                // unchanged but still returns 0.
                switch (tabTable._FieldDefinition[tabTable._FieldDefinition.FindIndex(x => x.fieldName.Trim().ToUpper() == FledName.ToUpper().ToUpper())].fieldType)
                {
                    case "Boolean":
                        iType = (int)AdsFieldType.LOGICAL; break;
                    case "String":
                    case "Char":
                        iType = (int)AdsFieldType.STRING; break;
                    case "DateTime":
                        iType = (int)AdsFieldType.DATE; break;
                    case "Decimal":
                    case "Numeric":
                    case "double":
                    case "long":
                    case "Int":
                    case "Int16":
                        iType = (int)AdsFieldType.INTEGER;
                        break;
                    case "Memo":
                        iType = (int)AdsFieldType.BINARY; break;
                }
                return 0;
            }
            else
                return SQL_INVALID_FIELDNAME;
        }

        #endregion
        #region Set current rec ix with buffer content

        /// <summary>
        /// Writes a fixed-width record buffer to the table. Each field's text is cut at its defined
        /// length and turned into an SQL literal, then the row at the table's current recno is
        /// updated, or a new row is inserted when that recno is negative. For example, with
        /// definitions NAME length 3 and QTY length 2 and no skipped fields before them, sRec "
        /// ABC12" yields NAME 'ABC' and QTY 12.
        /// </summary>
        public int SQLSetRecord(int hObj, string sRec, int lLen)
        {
            RecordFilter recordFilter = new RecordFilter();

            List<string> lstFields = new List<string>();
            List<string> lstValues = new List<string>();
            // posRec first holds the WB_RECNO read from the buffer and later the target recno;
            // recordFilter.MatchesRecord uses it to select the cached field keys to drop after an
            // update.
            recordFilter.posRec = -1;            // Position of the record to update.

            SQLTable tabTable = null;
            SQLIndex indIndex = null;

            // Only a null table stops the method here; the index found with it is used at the end
            // to reload and reposition the active query.
            GetHandleValue(hObj, ref tabTable, ref indIndex);

            if (tabTable == null)
                return SQL_INVALID_TABLE_HANDLE;

            if (tabTable._FieldDefinition == null)
            {
                tabTable.ResetFieldDescription(systemSqlConnection);
            }

            bool bFind = false;
            bool bSuccess = true;
            // Offsets start at 1, so the first character of sRec belongs to no field.
            int iStartPos = 1;

            int m_posRec = -1;
            for (int i = 0; i < tabTable._FieldDefinition.Count; i++)
            {
                // WB_HASH, WB_DELETED and computed columns take no room in the buffer and are
                // never written.
                if (tabTable._FieldDefinition[i].fieldName.ToUpper() == "WB_HASH" || tabTable._FieldDefinition[i].fieldName.ToUpper() == "WB_DELETED" || tabTable._FieldDefinition[i].isComputed)
                    continue;
                // sRec must hold iStartPos plus fieldLength characters for every field read before
                // lLen is reached; otherwise Substring throws.
                var s = sRec.Substring(iStartPos, tabTable._FieldDefinition[i].fieldLength);
                // Reaching WB_RECNO ends parsing, so fields defined after it are never read. Its
                // value is kept only when it parses to something other than 0; otherwise posRec is
                // reset to -1.
                if (tabTable._FieldDefinition[i].fieldName.Trim().ToUpper() == "WB_RECNO")
                {
                    if (!int.TryParse(s, out recordFilter.posRec))
                    {
                        recordFilter.posRec = -1;
                    }

                    if (recordFilter.posRec != 0 && recordFilter.posRec != -1)
                        break;

                    recordFilter.posRec = -1;
                    break;
                }
                // Blank values are left out except for String fields. A blank non-string column
                // keeps its database value on update and is omitted from the insert column list,
                // while a blank String is written as ''.
                if (!string.IsNullOrWhiteSpace(s) || tabTable._FieldDefinition[i].fieldType == "String")
                {
                    lstFields.Add(tabTable._FieldDefinition[i].fieldName);
                    switch (tabTable._FieldDefinition[i].fieldType)
                    {
                        case "Boolean":
                            // Logical text F becomes 0 and T becomes 1, in any casing; any other
                            // text passes through trimmed.
                            if (s.Trim().ToUpper() == "F") lstValues.Add("0");
                            else
                            if (s.Trim().ToUpper() == "T") lstValues.Add("1");
                            else
                                lstValues.Add(s.Trim());
                            break;

                        case "String":
                        case "Char":
                            // Single quotes are doubled for the SQL literal, e.g. O'Neil becomes
                            // 'O''Neil'.
                            lstValues.Add($@"'{s.Trim().Replace("'", "''")}'");
                            break;
                        case "DateTime":
                            // The slice must start with eight digits in year, month, day order;
                            // int.Parse or the DateTime constructor throws on anything else, such
                            // as month 13.
                            DateTime dtDate = new DateTime(int.Parse(s.Substring(0, 4)), int.Parse(s.Substring(4, 2)), int.Parse(s.Substring(6, 2)));
                            lstValues.Add($"'{ dtDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture)}'");
                            break;
                        case "Decimal":
                        case "Numeric":
                        case "double":
                        case "long":
                        case "Int":
                        case "Int16":
                            // Numeric text goes into the statement unquoted, only trimmed.
                            lstValues.Add($"{s.Trim()}");
                            break;
                        case "Memo":
                            // Memo text is sent as a quoted literal cast to VARBINARY(MAX) and is
                            // not trimmed.
                            lstValues.Add($"CAST('{s.Replace("'", "''")}' as VARBINARY(MAX))");
                            break;
                    }
                }
                // The offset advances by the defined length whether or not the value was kept.
                iStartPos += tabTable._FieldDefinition[i].fieldLength;
                bFind = true;

                // lLen ends parsing: in the NAME/QTY example with lLen 6, the offset goes 1, 4,
                // then 6, and the loop stops.
                if (iStartPos >= lLen)
                    break;
            }

            if (bFind)
            {
                // The target row is the table's current recno, not the WB_RECNO read from the
                // buffer, which is overwritten here. A non-negative recno updates that row; a
                // negative one, such as the -1 set by SQLAppendRecord's optimized path, inserts.
                recordFilter.posRec = tabTable.currentRecno;
                if (recordFilter.posRec >= 0)  // Edit data
                {
                    // Builds UPDATE "table" SET [F1]=v1, [F2]=v2 WHERE WB_RECNO = n, pairing
                    // lstFields and lstValues by position.
                    string m_strSql = $"UPDATE {"\"" + tabTable.sqlName + "\""} SET ";
                    for (int i = 0; i < lstFields.Count; i++)
                    {
                        if (i > 0) m_strSql += ", ";
                        m_strSql += $@" [{lstFields[i]}]={lstValues[i]}";
                    }
                    m_strSql += $" WHERE WB_RECNO = {recordFilter.posRec}";
                    m_posRec = recordFilter.posRec;

                    SqlCommand m_Command = new SqlCommand(m_strSql, mySqlConnection, mySqlTransaction);
                    try
                    {
                        m_Command.ExecuteNonQuery();
                        // After a successful update, cached field entries matching posRec are
                        // removed from tabTable._Fields; ToArray takes the keys first, because
                        // removing entries while enumerating the live key collection would throw.
                        foreach (string key in tabTable._Fields.Fields.Keys.Where(recordFilter.MatchesRecord).ToArray())
                        {
                            tabTable._Fields.Remove(key);
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception makes the method return SQL_INVALID_EXPRESSION, but the
                        // refresh and repositioning after the if/else still run.
                        bSuccess = false;
                    }
                }
                else //insert
                {
                    string m_strSql = $@"INSERT INTO {"\"" + tabTable.sqlName + "\""} (";
                    tabTable.AddRecord = false;
                    for (int i = 0; i < lstFields.Count; i++)
                    {
                        if (i > 0) m_strSql += ", ";
                        m_strSql += $@"[{lstFields[i]}]";
                    }
                    // OUTPUT Inserted.WB_RECNO returns the new row's recno through ExecuteScalar,
                    // so the cursor can be moved onto it.
                    m_strSql += ") OUTPUT Inserted.WB_RECNO VALUES (";
                    for (int i = 0; i < lstValues.Count; i++)
                    {
                        if (i > 0) m_strSql += ", ";
                        m_strSql += $"{lstValues[i]}";
                    }

                    m_strSql += ")";

                    SqlCommand m_Command = new SqlCommand(m_strSql, mySqlConnection, mySqlTransaction);
                    try
                    {
                        m_posRec = int.Parse(m_Command.ExecuteScalar().ToString());
                    }
                    catch (Exception)
                    {
                        bSuccess = false;
                    }
                }
                // The flush time is stamped, the data table and the active query are reloaded, and
                // the cursor moves to m_posRec: the updated recno, the new WB_RECNO, or -1 when
                // the insert failed.
                tabTable.lastFlush = DateTime.Now;
                RefreshDataTable(tabTable.handle);
                indIndex.ActiveQuery.RefreshData(tabTable.currentIndex, tabTable.sqlNameToRead, mySqlConnection);
                indIndex.ActiveQuery.GotoRecno(m_posRec);
            }

            return bSuccess ? 0 : SQL_INVALID_EXPRESSION;
        }
        #endregion

        /// <summary>
        /// Mark a record as deleted.
        /// </summary>
        /// <param name="hTable">Table handle .</param>
        /// <returns></returns>
        public int SQLDeleteRecord(int hTable)
        {
            SQLTable tabTable = null;
            SQLIndex indIndex = null;

            // Rows are never removed; deletion sets WB_DELETED on the current record through
            // SQLSetLogical, and that call's error code is returned as is.
            int returnCode = GetHandleValue(hTable, ref tabTable, ref indIndex);
            if (returnCode != 0)
                return returnCode;

            // For the PARAM table with a seeked parameter, the cursor first moves to that
            // parameter's recno and the entry is removed from Params, so the flag lands on that
            // record.
            if(tabTable.sqlName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase) && !String.IsNullOrEmpty(SeekedParam))
            {
                if(Params.TryGetValue(SeekedParam, out Param param))
                {
                    tabTable.currentIndex.ActiveQuery.GotoRecno(param.recno);
                    Params.Remove(SeekedParam);
                }
            }
            // Change the  value of wb_delete to 1
            returnCode = SQLSetLogical(hTable, "WB_DELETED", 1);
            if (returnCode != 0)
                return returnCode;

            return 0;
        }
        #region Get Filter

        /// <summary>
        /// Returns the WHERE clause of the table's current query as the filter. iLen is in/out: the
        /// buffer capacity on entry and the filter length on exit.
        /// </summary>
        public int SQLGetFilter(int hTable, ref string sFilter, ref int iLen)
        {
            SQLTable m_Table = _handles.GetTable(hTable);
            if (m_Table == null)
                return SQL_INVALID_TABLE_HANDLE;

            // The filter comes from the index whose handle is stored in CurrentQuery, not from an
            // index bound to hTable.
            SQLIndex index = _handles.GetIndex(m_Table.CurrentQuery);
            if (index == null)
                return SQL_INVALID_HANDLE;
            if (index.ActiveQuery == null || string.IsNullOrWhiteSpace(index.ActiveQuery.WhereClause))
            {
                // No active query or a blank clause gives an empty filter, length 0 and success.
                sFilter = "";
                iLen = 0;
                return 0;
            }
            //This fonction put in sFilter the content of m_Table.sFilter to iLen length. If previous ilen is lower than current one... should return SQL_INSUFFICIENT_BUFFER
            sFilter = index.ActiveQuery.WhereClause.Trim();
            // For example, a 12-character clause with iLen 10 returns an empty sFilter, iLen 0 and
            // SQL_INSUFFICIENT_BUFFER.
            if (sFilter.Length > iLen)
            {
                sFilter = "";
                iLen = 0;
                return SQL_INSUFFICIENT_BUFFER;
            }
            iLen = sFilter.Length;
            return 0;
        }

        #endregion

        #region Get number of Fields

        public int SQLGetNumFields(int hTable, ref int iCount)
        {
            SQLTable tabTable = null;
            int returnCode = GetHandleValue(hTable, ref tabTable);

            if (returnCode != 0) // not OK
                return returnCode;


            // Definitions are loaded only when null. The count skips computed columns and every
            // column whose name starts with WB_ in any casing, e.g. NAME, QTY, WB_RECNO and
            // WB_DELETED give 2.
            if (tabTable._FieldDefinition == null)
            {
                tabTable.ResetFieldDescription(systemSqlConnection);
            }
            // Filter the entry with only the wanted fields
            iCount = tabTable._FieldDefinition.FindAll(x => x.isComputed == false && !x.fieldName.StartsWith("WB_", StringComparison.InvariantCultureIgnoreCase)).Count;

            return 0;
        }

        #endregion

        #region Add a custom key and set the @SELECTED flag to true

        /// <summary>
        /// For a custom index, marks the current row by setting its [fieldName@SELECTED] column to
        /// 1; any other index is left alone and the method returns 0. Exceptions from
        /// ExecuteNonQuery are not caught here.
        /// </summary>
        public int SQLAddCustomKey(int hIndex)
        {
            SQLTable tabTable = null;
            SQLIndex indIndex = null;

            int returnCode = GetHandleValue(hIndex, ref tabTable, ref indIndex);

            if (returnCode != 0) // not OK
                return returnCode;
            if (indIndex.isCustom)
            {
                string strSql =
                    $"UPDATE [{tabTable.sqlName}] SET [{indIndex.fieldName}@SELECTED] = 1 WHERE wb_recno = {tabTable.currentRecno}";
                SqlCommand command = new SqlCommand(strSql, mySqlConnection, mySqlTransaction);
                command.ExecuteNonQuery();
                // ToRefresh makes the next SQLSetScope call with unchanged keys reload the query,
                // so the new selection is read back.
                indIndex.ActiveQuery.ToRefresh = true;

            }
            return 0;
        }

        #endregion
        #region Add a record to the current SqlTable
        /// <summary>
        /// Add a record to the backend end of the current SqlTable
        /// </summary>
        /// <param name="hTable"></param>
        /// <returns></returns>
        public int SQLAppendRecord(int hTable)
        {
            int iNewPos;
            SQLTable m_Table = null;
            SQLIndex m_Index = null;

            #region Check handles

            int returnCode = GetHandleValue(hTable, ref m_Table, ref m_Index);
            if (returnCode != 0) // not OK
                return returnCode;

            // An index is required because the new record's position is stored in its ActiveQuery.
            if (m_Index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (mySqlConnection == null)
                return SQL_INVALID_CONNECTION_HANDLE;

            #endregion
            // The optimized path runs no SQL. Pending edits are saved, the staged fields are
            // cleared, AddRecord is set, and recno -1 is put on the query and the table; one
            // staged value per column is then added under the key "-1", and SQLSetRecord inserts
            // when the table's recno is negative.
            if (OptimizedAdd)
            {
                if ((m_Table._Fields?.Count() ?? 0) > 0)
                    SQLSaveRecord(hTable);
                m_Table.ResetFields();
                m_Table.AddRecord = true;

                m_Index.ActiveQuery.CurrentRecno = -1;
                m_Index.ActiveQuery.SetTableCurrentRecno(-1);
                // For each fieldName of the table to be a future record, 
                // add a value
                foreach (SQLFields fieldToSet in m_Table._FieldDefinition)
                {
                    // Computed, identity, WB_DELETED and WB_HASH columns get no staged value.
                    if (fieldToSet.isComputed || fieldToSet.isIdentity || fieldToSet.fieldName == "WB_DELETED" || fieldToSet.fieldName == "WB_HASH")
                        continue;

                    SQLFields field = new SQLFields();
                    string value = "";
                    // set the value depending on the type
                    switch (fieldToSet.GetAdsType())
                    {
                        // Staged defaults by type: unknown types are skipped, logical and date are
                        // null, numeric and integer use GetDefaultValue, string and memo are
                        // empty, and any other type falls back to GetDefaultValue.
                        case AdsFieldType.UNKNOW:
                            continue;
                        case AdsFieldType.LOGICAL:
                        case AdsFieldType.DATE:
                            value = null;
                            break;
                        case AdsFieldType.NUMERIC:
                        case AdsFieldType.INTEGER:
                            value = fieldToSet.GetDefaultValue();
                            break;
                        case AdsFieldType.STRING:
                        case AdsFieldType.MEMO:
                            value = "";
                            break;
                        default:
                            value = fieldToSet.GetDefaultValue();
                            break;
                    }

                    field.fieldName = fieldToSet.fieldName;
                    field.fieldValueString = value;
                    field.fieldType = fieldToSet.fieldType;
                    // The key is the recno string "-1" plus the field name, the same form that
                    // GetField lookups by recno use, as in SQLGetBinaryLength.
                    m_Table.AddFields(field, m_Index.ActiveQuery.CurrentRecno.ToString(), fieldToSet.fieldName);
                }
                return 0;
            }

            // The direct path inserts a row of column defaults at once and reads its WB_RECNO
            // through OUTPUT.
            string m_StrSql = $"INSERT INTO \"{m_Table.sqlName}\" OUTPUT Inserted.WB_RECNO DEFAULT VALUES";
            SqlCommand m_Command = new SqlCommand(m_StrSql, mySqlConnection, mySqlTransaction);

            try
            {
                // Text that is not an integer leaves iNewPos at 0 after TryParse; a null scalar
                // makes ToString throw, which is caught and returned as SQL_INVALID_EXPRESSION.
                int.TryParse(m_Command.ExecuteScalar().ToString(), out iNewPos);

                m_Index.ActiveQuery.CurrentRecno = iNewPos;
                m_Table.ResetFields();
                m_Table.AddRecord = false;
            }
            catch (Exception)
            {
                return SQL_INVALID_EXPRESSION;
            }
            finally
            {
                // The command is disposed on success and on failure.
                m_Command?.Dispose();
            }
            return 0;
        }

        #endregion

        #region Move the record pointer

        /// <summary>
        /// Moves the cursor lRecs records, forward when positive and backward when negative, within
        /// the index bound to hObj. Table and cursor handles navigate natural order instead.
        /// </summary>
        public int SQLSkip(int hObj, int lRecs)
        {
            SQLTable m_Table = null;
            SQLIndex m_Index = null;
            SQLIndex mainIndex = null;
            HandleType m_Type = HandleType.UNKNOWN;

            int iRetCode = GetHandleValue(hObj, ref m_Table, ref m_Index, ref m_Type);
            if (iRetCode != 0)
                return iRetCode;

            if (m_Type == HandleType.TABLE || m_Type == HandleType.CURSOR)
                m_Index = m_Table.naturalOrderIndex;

            // Check if there is something to write
            if ((m_Table._Fields?.Count() ?? 0) > 0)
                SQLSaveRecord(m_Table.handle);

            // A skip of 0 re-reads the current record through SQLGoToRecord and returns.
            if (lRecs == 0)
            {
                SQLGoToRecord(m_Table.handle, m_Table.currentRecno);
                return 0;
            }

            m_Table.noCurrentRecord = false;
            int iDeleted = 0;
            // The deleted flag is read only for natural order; a nonzero value blocks the jump
            // into the scope further down.
            if (m_Index.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase))
                SQLGetLogical(m_Table.handle, "WB_DELETED", ref iDeleted);            
            
            // When the navigated index is not the table's current index, it becomes CurrentQuery
            // and is first positioned on the table's current record.
            if (!m_Table.currentIndex.Equals(m_Index))
            {
                mainIndex = m_Table.currentIndex;
                m_Table.CurrentQuery = m_Index.handle;
                // For example, with 10 rows in recnoIndex and currentRecno 15, the recno becomes
                // 11, one past the last row.
                if (m_Table.currentRecno > m_Table.recnoIndex.ActiveQuery._lstRecNo.Count()) //Allow to avoid some problem when recno is bigger than the table
                {
                    m_Index.ActiveQuery.GotoRecno(m_Table.currentRecno);
                    m_Table.currentRecno = m_Table.recnoIndex.ActiveQuery._lstRecNo.Count() + 1;
                }
                else if (!mainIndex.ActiveQuery.eof && !mainIndex.ActiveQuery.bof)
                {
                    // This runs only when the previous index sat on a record. If that record is
                    // not in the new index and the move is backward, the cursor goes to the bottom
                    // and the method returns.
                    m_Index.ActiveQuery.GotoRecno(m_Table.currentRecno);
                    if (m_Index.ActiveQuery.eof && lRecs < 0)
                    {
                        if (lRecs < 0)
                        {
                            m_Index.ActiveQuery.GotoBottom(); //goto EOF
                        }

                        return 0;
                    }

                    // A forward move from a record missing in the new index, under RESPECTFILTERS
                    // or IGNOREFILTERS, ends at EOF with no current record and recno 0.
                    if (m_Index.ActiveQuery.eof && (m_Table.recnoFilter == AdsFilterOptions.ADS_RESPECTFILTERS || m_Table.recnoFilter == AdsFilterOptions.ADS_IGNOREFILTERS))
                    {
                        m_Table.noCurrentRecord = true;
                        m_Table.currentRecno = 0;
                        m_Index.ActiveQuery.bof = false;
                        m_Index.ActiveQuery.eof = true;
                        //goto EOF
                        return 0;
                    }
                }
            }
            else if (m_Index.ActiveQuery.GetRecNo() != m_Table.currentRecno && m_Table.gotoRecnoOutsideScope && !m_Index.ActiveQuery.RecnoInScope(m_Table.currentRecno) && iDeleted == 0)
            {
                // When the table's recno was set outside the scope on a live record the cursor is
                // not on, the first step lands on the scope's top (forward) or bottom (backward)
                // and uses up one step, e.g. lRecs 3 goes to the top and then skips 2 more.
                if (lRecs > 0)
                {
                    m_Index.ActiveQuery.GotoTop();
                    lRecs--;
                }
                else
                {
                    m_Index.ActiveQuery.GotoBottom();
                    lRecs++;
                }
            }
            else if (m_Table.gotoRecnoOutsideScope && lRecs == 1)
            {
                // A forward skip of 1 from an out-of-scope position walks recnoIndex one record at
                // a time until it finds a record in scope, e.g. from recno 7 with 9 and 12 in
                // scope it passes 8 and lands on 9.
                m_Table.recnoIndex.ActiveQuery.GotoRecno(m_Table.currentRecno);
                int iNbr = lRecs;
                int iCount = lRecs > 0 ? 1 : -1;

                while (iNbr != 0 && !m_Table.recnoIndex.ActiveQuery.IsOutOfTable())
                {
                    m_Table.recnoIndex.ActiveQuery.Skip(iCount);
                    if (m_Index.ActiveQuery.RecnoInScope(m_Table.recnoIndex.ActiveQuery.GetRecNo()))
                    {
                        iNbr -= iCount;
                    }
                }

                if (iNbr == 0 && !m_Table.recnoIndex.ActiveQuery.IsOutOfTable())
                {
                    m_Index.ActiveQuery.GotoRecno(m_Table.recnoIndex.ActiveQuery.GetRecNo());
                    m_Index.ActiveQuery.SetTableCurrentRecno(m_Index.ActiveQuery.GetRecNo());
                    return 0;
                }
                // When no in-scope record follows, eof is set and control falls through to the
                // checks below instead of returning.
                if (lRecs > 0)
                {
                    m_Index.ActiveQuery.eof = true;
                }
                else
                {
                    m_Index.ActiveQuery.bof = true;
                }
            }

            // A cursor before the first record (recno -1 with bof) moving forward one goes to the
            // top.
            if (m_Index.ActiveQuery.CurrentRecno == -1 && m_Index.ActiveQuery.bof && lRecs == 1)
            {
                m_Index.ActiveQuery.GotoTop();
                return 0;
            }
            // A cursor one past the last record with eof moving back one goes to the bottom.
            if (m_Index.ActiveQuery.CurrentRecno == m_Index.ActiveQuery._lstRecNo.Count() + 1 && m_Index.ActiveQuery.eof && lRecs == -1) //Because there is an error somewhere else => Should happend
            {
                m_Index.ActiveQuery.GotoBottom();
                return 0;
            }

            // When the table's record is in scope, the query is aligned to it if needed and then
            // skipped by lRecs.
            if (m_Index.ActiveQuery.RecnoInScope(m_Table.currentRecno))
            {
                if (m_Table.currentRecno != m_Index.ActiveQuery.GetRecNo())
                {
                    m_Index.ActiveQuery.GotoRecno(m_Table.currentRecno);
                }
                m_Index.ActiveQuery.Skip(lRecs);
                // With an in-memory dataset on an exclusive table and a non-natural index, further
                // skips in the same direction pass over rows whose WB_DELETED is 1 until a live
                // row or the table edge is reached. NeedRefreshDataset is set back to true
                // afterwards if it was true before.
                if (sqlData.UseDataSetInMemory && m_Table.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE && !m_Index.Name.Equals("NATURAL_ORDER", StringComparison.InvariantCultureIgnoreCase))
                {
                    bool needrefresh = m_Index.ActiveQuery.NeedRefreshDataset; //because need refresh is changing when we are changing record
                    do
                    {
                        SQLGetLogical(m_Table.handle, "WB_DELETED", ref iDeleted);
                        if (iDeleted == 1)
                        {
                            m_Index.ActiveQuery.Skip(lRecs);
                        }
                    } while (iDeleted == 1 && !m_Index.ActiveQuery.IsOutOfTable());
                    if (needrefresh)
                        m_Index.ActiveQuery.NeedRefreshDataset = true;
                }
            }
            else
            {
                // If we are trying to get to a record outside of the range then we should go bof or eof?: Not exactly...
                if (!m_Index.ActiveQuery.IsOutOfTable())
                {
                    // Outside the scope, recnoIndex is walked in the move's direction and only
                    // in-scope records count, e.g. lRecs -2 from recno 10 with 4 and 8 in scope
                    // passes 9, counts 8, then counts 4 and lands there.
                    m_Table.recnoIndex.ActiveQuery.GotoRecno(m_Table.currentRecno);
                    int iNbr = lRecs;
                    int iCount = lRecs > 0 ? 1 : -1;

                    while (iNbr != 0 && !m_Table.recnoIndex.ActiveQuery.IsOutOfTable())
                    {
                        m_Table.recnoIndex.ActiveQuery.Skip(iCount);
                        if (m_Index.ActiveQuery.RecnoInScope(m_Table.recnoIndex.ActiveQuery.GetRecNo()))
                        {
                            iNbr -= iCount;
                        }
                    }

                    if (iNbr == 0 && !m_Table.recnoIndex.ActiveQuery.IsOutOfTable())
                    {
                        m_Index.ActiveQuery.GotoRecno(m_Table.recnoIndex.ActiveQuery.GetRecNo());
                        m_Index.ActiveQuery.SetTableCurrentRecno(m_Index.ActiveQuery.GetRecNo());
                    }
                    else
                    {
                        // Check if we have to set the bof/eof flag
                        m_Table.noCurrentRecord = true;
                        // Running off the table leaves no current record; a forward move sets both
                        // bof and eof, a backward one only bof.
                        if (lRecs > 0)
                        {
                            m_Index.ActiveQuery.bof = true;
                            m_Index.ActiveQuery.eof = true;
                        }
                        else
                        {
                            m_Index.ActiveQuery.bof = true;
                        }
                    }
                    return 0;
                }
                else if (lRecs == -1 && m_Table.currentRecno == m_Table.recnoIndex.ActiveQuery._lstRecNo.Count() + 1)
                {
                    // An out-of-scope position already one past the last row, stepping back one,
                    // goes to the bottom.
                    m_Index.ActiveQuery.GotoBottom();
                    return 0;
                }
            }

            // Check if we are out of the table (bof/eof)
            if (m_Index.ActiveQuery.IsOutOfTable())
            {
                // Off the edge, both flags are cleared and then set by recnoFilter. RESPECTSCOPES
                // and RESPECTFILTERS set bof and eof in both directions, while IGNOREFILTERS
                // moving forward sets only eof. Backward moves put recno 0, forward moves
                // nbrRecord + 1 (50 records give 51), and other filter values leave both flags
                // false.
                m_Index.ActiveQuery.bof = m_Index.ActiveQuery.eof = false;
                m_Table.noCurrentRecord = true;
                switch (m_Table.recnoFilter)
                {
                    case AdsFilterOptions.ADS_RESPECTSCOPES:
                        if (lRecs < 0)  // Go to eof
                        {
                            m_Table.currentRecno = 0;
                            m_Index.ActiveQuery.bof = true;
                            m_Index.ActiveQuery.eof = true;
                        }
                        else
                        {
                            m_Table.currentRecno = m_Table.recnoIndex.ActiveQuery.nbrRecord + 1;
                            m_Index.ActiveQuery.bof = m_Index.ActiveQuery.eof = true;
                        }
                        break;
                    case AdsFilterOptions.ADS_RESPECTFILTERS:
                        if (lRecs < 0)  // Go to eof
                        {
                            m_Table.currentRecno = 0;
                            m_Index.ActiveQuery.bof = true;
                            m_Index.ActiveQuery.eof = true;
                        }
                        else
                        {
                            m_Table.currentRecno = m_Table.recnoIndex.ActiveQuery.nbrRecord + 1;
                            m_Index.ActiveQuery.bof = m_Index.ActiveQuery.eof = true;
                        }
                        break;
                    case AdsFilterOptions.ADS_IGNOREFILTERS:
                        if (lRecs < 0)  // Go to eof
                        {
                            m_Table.currentRecno = 0;
                            m_Index.ActiveQuery.bof = true;
                            m_Index.ActiveQuery.eof = true;
                        }
                        else
                        {
                            m_Table.currentRecno = m_Table.recnoIndex.ActiveQuery.nbrRecord + 1;
                            m_Index.ActiveQuery.bof = false;
                            m_Index.ActiveQuery.eof = true;
                        }
                        break;
                }

                return 0;
            }

            // After a normal move, the table's current recno follows the query's.
            m_Index.ActiveQuery.SetTableCurrentRecno(m_Index.ActiveQuery.GetRecNo());

            return 0;
        }

        #endregion
        #region Check if we are at the BOF

        /// <summary>
        /// Checks the bof.
        /// </summary>
        /// <param name="hTable">Table handle linked to the index.</param>
        /// <param name="bBOF">Check if we are at the beginning of the base</param>
        /// <returns></returns>
        public int SQLAtBOF(int hTable, ref int bBOF)
        {
            SQLTable tabTable = null;
            SQLIndex indIndex = null;

            int returnCode = GetHandleValue(hTable, ref tabTable, ref indIndex);
            if (returnCode != 0)
                return returnCode;

            // The bof flag is reported as 0 or 1, and an empty query always reports 1.
            bBOF = Convert.ToInt32(indIndex.ActiveQuery.bof);
            if (indIndex.ActiveQuery.nbrRecord == 0)
            {
                bBOF = 1;
            }
            return 0;
        }
        #endregion

        #region Check if we are at the EOF
        /// <summary>
        /// Checks the eof.
        /// </summary>
        /// <param name="hTable">Table handle linked to the index.</param>
        /// <param name="bEOF">Check if we are at the end of the base</param>
        /// <returns></returns>
        public int SQLAtEOF(int hTable, ref int bEOF)
        {
            SQLTable tabTable = null;
            SQLIndex indIndex = null;

            int returnCode = GetHandleValue(hTable, ref tabTable, ref indIndex);
            if (returnCode > 0) // not OK
                return returnCode;

            // Check if the record index is valid
            if (tabTable.noCurrentRecord && tabTable.recnoFilter != AdsFilterOptions.ADS_IGNOREFILTERS) //return eof for when you set outofscope record numbers
            {
                // After a skip has left no current record, EOF reads 1 unless recnoFilter is
                // IGNOREFILTERS.
                bEOF = 1;
                return 0;
            }

            // Under RESPECTSCOPES, a recno set outside the scope always reports EOF; an empty
            // query reports 1 in every case.
            if (tabTable.recnoFilter == AdsFilterOptions.ADS_RESPECTSCOPES && tabTable.gotoRecnoOutsideScope)
                bEOF = 1;
            else
                bEOF = Convert.ToInt32(indIndex.ActiveQuery.eof);

            if (indIndex.ActiveQuery.nbrRecord == 0)
            {
                bEOF = 1;
            }
            return 0;
        }

        #endregion

        public int SQLConnect(string sServerName, ref int lConnect)
        {
            // Forwards to the five-argument overload with 1 and two empty strings.
            return SQLConnect(sServerName, 1, "", "", ref lConnect);
        }

        #region Database

        /// <summary>
        /// A null or empty name returns false without connecting. Otherwise the method connects to
        /// master with the same credentials and asks for db_id, which gives DBNull for an unknown
        /// name. Connection and query errors propagate to the caller.
        /// </summary>
        internal static bool DatabaseExists(string connectionString, string databaseName)
        {
            bool databaseExists = false;
            if (!string.IsNullOrEmpty(databaseName))
            {
                SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
                connectionStringBuilder.InitialCatalog = "master"; // Connect to a database which may always exists

                using (SqlConnection connection = new SqlConnection(connectionStringBuilder.ConnectionString))
                {
                    connection.Open();
                    using (SqlCommand command = connection.CreateCommand())
                    {
                        command.CommandText = @"SELECT db_id(@databaseName)";
                        command.Parameters.AddWithValue("@databaseName", databaseName);
                        if (command.ExecuteScalar() != DBNull.Value)
                        {
                            databaseExists = true;
                        }
                    }
                    connection.Close();
                }
            }

            return databaseExists;
        }

        /// <summary>
        /// The database name is taken from InitialCatalog and the statement runs while connected to
        /// master. Double quotes in the name are doubled inside the quoted identifier, e.g. a"b
        /// becomes "a""b". Errors from the server, such as an existing name, propagate to the
        /// caller.
        /// </summary>
        private static void CreateDatabase(string connectionString)
        {
            SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
            string databaseName = connectionStringBuilder.InitialCatalog;            
            connectionStringBuilder.InitialCatalog = "master"; // Connect to a database which may always exists

            using (SqlConnection connection = new SqlConnection(connectionStringBuilder.ConnectionString))
            {
                connection.Open();
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = "CREATE DATABASE \"" + databaseName.Replace("\"", "\"\"") + "\"";
                    command.ExecuteNonQuery();
                }
                connection.Close();
            }
        }
        #endregion
    }
}
