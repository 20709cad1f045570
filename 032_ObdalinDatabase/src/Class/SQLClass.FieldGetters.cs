/*
 * Reads field values and table and index metadata for the table API built over SQL Server,
 * returning an int status where 0 means success and passing results out through ref parameters.
 * Most field getters resolve an integer handle through GetHandleValue into a table and its index,
 * check that the table has a current record, then read the value from the table's field cache
 * (GetField, keyed by the record number as text) when it holds an entry, and otherwise from the
 * index's active query. When the current record lies outside the current index's scope, the
 * record-number index is read instead. SQLGetRecordNum is the one getter that writes: a negative
 * current record number makes it insert a row of defaults and re-key the cached fields under the
 * new number. Other methods list or look up table and index handles held in _handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using Obdalin.Database.Sql;
using Obdalin.Database.Class.Handle;
using System.Globalization;
using Obdalin.Database.Class.Extensions;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Migration.Helpers;

namespace Obdalin.Database.Class
{
    public partial class SQLClass
    {
        /// <summary>
        /// Reads a field of the current record as text into sBuffer and sets lLen to its length.
        /// Any exception is reported as SQL_NOT_FOUND, with sBuffer and lLen unchanged.
        /// </summary>
        public int SQLGetString(Int32 hTable, String sFieldName, ref String sBuffer, ref Int32 lLen, Int32 iOption)
        {
            try
            {
                String value;
                object values;
                Int32 retValue = 0;
                SQLTable table = null;
                SQLIndex index = null;
                // GetHandleValue fills both table and index from hTable; any nonzero status is
                // handed straight back to the caller.
                retValue = GetHandleValue(hTable, ref table, ref index);
                if (retValue != 0)
                    return retValue;

                #region MESSAGE FOR EXTENDED PARAMS
                // A table whose full name ends in PARAM, with SeekedParamFlag set and an alias
                // other than PARAMRO, is answered from the Params dictionary under the key
                // SeekedParam rather than from the current record. This branch returns before the
                // no-current-record check.
                if (table.fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase) && SeekedParamFlag &&
                    !table.alias.Equals("PARAMRO"))
                {
                    // When no key has been sought, the dictionary is empty or the key is missing,
                    // the result is an empty buffer of length 0 with a success status.
                    if (string.IsNullOrWhiteSpace(SeekedParam) || Params.Count == 0 || !Params.Keys.Contains(SeekedParam))
                    {
                        sBuffer = "";
                        lLen = 0;
                        return 0;
                    }
                    // For a sought key ending in MATCHNUMBER (trailing spaces ignored) and the
                    // field VALUE, the text comes from param_view for the table's current record
                    // number instead of from Params.
                    if (SeekedParam.TrimEnd().EndsWith("MATCHNUMBER", StringComparison.InvariantCultureIgnoreCase) && sFieldName.Equals("VALUE", StringComparison.InvariantCultureIgnoreCase))//Match number
                    {
                        SqlCommand commandMatchNumber = new SqlCommand($"SELECT TOP 1 [value] FROM [param_view] WHERE [IDIDX] = @ididx AND WB_RECNO = {table.currentRecno}", systemSqlConnection);
                        commandMatchNumber.Parameters.AddWithValue("@ididx", SeekedParam);
                        value = (commandMatchNumber.ExecuteScalar()?.ToString()) ?? string.Empty;
                        // The match-number text is capped at 250 characters, the same limit VALUE
                        // uses below.
                        if (value.Length > 250) value = value.Substring(0, 250);
                    }
                    else if (sFieldName.Equals("VALUEEXT"))
                    {
                        // Stored values are split at 250 characters: VALUEEXT gets everything
                        // after the first 250 and any other field name gets the first 250. For a
                        // 300-character value, VALUE returns characters 0 to 249 and VALUEEXT the
                        // last 50, while a 200-character value gives VALUEEXT an empty string.
                        // VALUEEXT is matched case-sensitively.
                        if (Params[SeekedParam].value.Length > 250)
                        {
                            value = Params[SeekedParam].value.Substring(250);
                        }
                        else
                        {
                            value = "";
                        }
                    }
                    else
                    {
                        if (Params[SeekedParam].value.Length > 250)
                        {
                            value = Params[SeekedParam].value.Substring(0, 250);
                        }
                        else
                        {
                            value = Params[SeekedParam].value;
                        }
                    }
                    // This branch always trims both ends, whatever iOption asks for.
                    sBuffer = value.Trim();
                    lLen = sBuffer.Length;
                    return 0;
                }
                #endregion MESSAGE FOR EXTENDED PARAMS

                if (table.noCurrentRecord) { return SQL_NO_CURRENT_RECORD; }
                // A current record outside the scope of the table's current index is read through
                // the record-number index instead; the switch only matters for the query fallback
                // below.
                if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
                {
                    index = table.recnoIndex;
                }
                // An empty fieldName in the GetField result means the cache has no entry for this
                // record and field, so the value comes from the index query.
                var field = table.GetField(table.currentRecno.ToString(), sFieldName);
                if (!string.IsNullOrWhiteSpace(field.fieldName))
                {
                    // A cached date field that has a value keeps its DateTime, so it is formatted
                    // as eight digits below; every other cached field uses its string form.
                    values = field.GetAdsType() == AdsFieldType.DATE && field.fieldDateValue.HasValue ? field.fieldDateValue.Value : (object)field.fieldValueString;
                }
                else
                {
                    // An unnamed index whose query is flagged ToRefresh is reloaded from the
                    // table's SQL source and moved back to the current record before reading. If
                    // the table then has no current record, the read stops there.
                    if (string.IsNullOrEmpty(index.Name) && index.ActiveQuery.ToRefresh)
                    {
                        index.ActiveQuery.RefreshData(index, table.sqlNameToRead, table.sqlObj.mySqlConnection);
                        index.ActiveQuery.GotoRecno(table.currentRecno);
                        if (table.noCurrentRecord)
                        {
                            return SQL_NO_CURRENT_RECORD;
                        }
                    }
                    values = index.ActiveQuery.GetFieldValue(sFieldName);
                }
                // A null or empty value becomes blanks padded to the fieldLength of the GetField
                // result.
                if (string.IsNullOrEmpty(Convert.ToString(values)))
                {
                    value = string.Empty.PadLeft(field.fieldLength, ' ');
                }
                else if (values is DateTime)
                {
                    // Dates become year, month and day digits, so 5 March 2024 reads as 20240305.
                    value = ((DateTime)values).ToString("yyyyMMdd");
                }
                else
                {
                    value = values.ToString();
                }
                // iOption selects the trimming. ADS_NONE and any unknown number pad on the right
                // to the length in fieldDefinition, or to 0 when the field is not defined, which
                // leaves the text as it is. PadRight never shortens, so a value longer than the
                // defined length is returned whole.
                switch ((AdsGetStringOptions)iOption)
                {
                    case AdsGetStringOptions.ADS_LTRIM: value = value.TrimStart(); break;
                    case AdsGetStringOptions.ADS_RTRIM: value = value.TrimEnd(); break;
                    case AdsGetStringOptions.ADS_TRIM: value = value.Trim(); break;
                    case AdsGetStringOptions.ADS_NONE:
                    default:
                        value = value.PadRight(table.fieldDefinition.FirstOrDefault(x => x.fieldName.Equals(sFieldName, StringComparison.InvariantCultureIgnoreCase))?.fieldLength ?? 0, ' ');
                        break;
                }
                lLen = value.Length;
                sBuffer = value;
                return 0;
            }
            catch (Exception)
            {
                return SQL_NOT_FOUND;
            }
        }

        public int SQLGetKeyNum(Int32 hIndex, Int32 filterOption, ref Int32 puKey)
        {
            SQLTable table = null;
            SQLIndex index = null;
            Int32 retValue = GetHandleValue(hIndex, ref table, ref index);
            if (retValue != 0)
                return retValue;

            // filterOption must be a defined FilterOption value; any other number is rejected
            // before the query is touched.
            if (String.IsNullOrEmpty(Enum.GetName(typeof(FilterOption), filterOption)))
                return SQL_INVALID_FILTER_OPTION;

            // The query is moved to the table's current record first, so the position read below
            // refers to that record.
            if (index.ActiveQuery.GetRecNo() != table.currentRecno)
                index.ActiveQuery.GotoRecno(table.currentRecno);

            // A key of 0 stands for no position. It is returned when there is no current record,
            // or when the record was reached outside the scope, as happens after SQLGetRecordNum
            // inserts a row.
            puKey = 0;
            if (table.noCurrentRecord || table.gotoRecnoOutsideScope)
                return 0;

            // Only the three respect options give a position. It is the zero-based element index
            // plus one, so element 4 gives key 5. Any other defined option returns 0.
            if (filterOption == (int)FilterOption.RESPECTFILTER
                || filterOption == (int)FilterOption.RESPECTSCOPE
                || filterOption == (int)FilterOption.RESPECTSETANDFILTER)
            {
                puKey = index.ActiveQuery.GetCurrentElementIndex() + 1;
            }
            return 0;
        }

        public int SQLGetRecordNum(Int32 hTable, AdsFilterOptions iFilterOption, ref Int32 lRec)
        {
            // The enum overload only casts and forwards.
            return SQLGetRecordNum(hTable, (int)iFilterOption, ref lRec);
        }
        public int SQLGetRecordNum(Int32 hTable, int iFilterOption, ref Int32 lRec)
        {
            SQLTable table = null;
            SQLIndex index = null;
            Int32 retValue = GetHandleValue(hTable, ref table, ref index);
            if (retValue != 0)
                return retValue;
            // A record number of zero or more is returned as it is. A negative number makes this
            // method insert a new row and return that row's number.
            lRec = table.currentRecno;
            if (lRec < 0)
            {
                StringBuilder sbFields = new StringBuilder();
                StringBuilder sbValues = new StringBuilder();

                foreach (SQLFields field in table.fieldDefinition)
                {
                    // Computed fields and fields prefixed WB_ are left out of the INSERT, so the
                    // server supplies their values, including the WB_RECNO read back below.
                    if (!field.isComputed && !field.fieldName.StartsWith("WB_", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The separator is added to both lists together, so column and value
                        // positions stay paired.
                        if (sbFields.Length > 0)
                        {
                            sbFields.Append(",");
                            sbValues.Append(",");
                        }
                        sbFields.Append("[" + field.fieldName + "]");
                        // Values are chosen by type: DATE and LOGICAL as NULL, the numeric types
                        // as their unquoted default, MEMO as an empty varbinary and everything
                        // else as a quoted default. A string NAME and an integer QTY give the
                        // columns [NAME],[QTY] and values of the form 'x',n.
                        switch (field.GetAdsType())
                        {
                            case AdsFieldType.DATE:
                            case AdsFieldType.LOGICAL:
                                sbValues.Append("NULL");
                                break;
                            case AdsFieldType.INTEGER:
                            case AdsFieldType.SHORTINT:
                            case AdsFieldType.DOUBLE:
                            case AdsFieldType.NUMERIC:
                                sbValues.Append(field.GetDefaultValue());
                                break;
                            case AdsFieldType.MEMO:
                                sbValues.Append("CONVERT(varbinary,0x)");
                                break;
                            default:
                                sbValues.Append("'" + field.GetDefaultValue() + "'");
                                break;
                        }
                    }
                }
                // OUTPUT Inserted.WB_RECNO returns the new row's record number as the single
                // scalar result, which is read here as text.
                var lastId = new SqlCommand(string.Concat("INSERT INTO [", table.sqlName, "](", sbFields.ToString(), ") OUTPUT Inserted.WB_RECNO VALUES (", sbValues.ToString(), ") "), mySqlConnection).ExecuteScalar().ToString();
                // Text that does not parse as an integer ends with SQL_ALLOCATION_FAILED, and lRec
                // is then 0 because TryParse sets it on failure.
                if (int.TryParse(lastId, out lRec))
                {
                    #region Mise à jour des recordNo
                    // Cached field entries whose keys begin with -1, the pending record, are moved
                    // to keys built from the new number. ToArray takes a snapshot first, because
                    // the loop adds to and removes from the same collection.
                    foreach (var item in table._Fields.Where(x => x.Key.StartsWith("-1")).ToArray())
                    {
                        table._Fields.Add(item.Key.Replace("-1", lRec.ToString()), item.Value);
                        table._Fields.Remove(item.Key);
                    }
                    // The table now stands on the new row, flagged as outside the scope, which
                    // SQLGetKeyNum reports as key 0.
                    table.currentRecno = lRec;
                    table.gotoRecnoOutsideScope = true;
                    // The new record number is added to the record lists of both the record-number
                    // index and the natural-order index. Its mapped value is the list's count
                    // minus one, taken before the Add, so a list of 10 entries maps the new number
                    // to 9.
                    table.recnoIndex.ActiveQuery._lstRecNo.Add(lRec, table.recnoIndex.ActiveQuery._lstRecNo.Count() - 1);
                    table.naturalOrderIndex.ActiveQuery._lstRecNo.Add(lRec, table.naturalOrderIndex.ActiveQuery._lstRecNo.Count() - 1);
                    #endregion
                }
                else
                {
                    return SQL_ALLOCATION_FAILED;
                }
            }
            return 0;
        }

        /// <summary>
        /// dateJulian is read as a year in its first four digits followed by a day count. For
        /// example, 2024031 gives year 2024 and day 31, counted with 1 January as day 1 in the
        /// Julian calendar. The result is stored through SQLSetDate.
        /// </summary>
        public int SQLSetJulian(int handle, string field, int dateJulian)
        {
            SQLTable table = null;
            Int32 retValue = GetHandleValue(handle, ref table);
            if (retValue != 0)
                return retValue;

            // The field name is matched against the definitions case-insensitively before any
            // parsing, so an unknown field fails without touching the date.
            if (table._FieldDefinition.Find(x => x.fieldName.ToLower() == field.ToLower()) == null)
                return SQL_INVALID_FIELDNAME;

            // The split is done on the decimal text. With fewer than four digits Substring throws,
            // and with exactly four digits the day text is empty and the conversion throws;
            // neither exception is caught here.
            Int32 year = Convert.ToInt32(dateJulian.ToString().Substring(0, 4));
            Int32 day = Convert.ToInt32(dateJulian.ToString().Substring(4));

            // Day 1 is 1 January, so 2024031 adds 30 days to give 31 January 2024, and day 0 falls
            // on the last day of the year before.
            DateTime date = new JulianCalendar().AddDays(new DateTime(year, 1, 1), day - 1);
            // The date is passed on as text in the current culture's default date and time format,
            // together with that text's length.
            return SQLSetDate(table.handle, field, date.ToString(), date.ToString().Length);
        }

        public int SQLGetDate(Int32 hTable, String sFieldName, ref String sBuffer, ref Int32 iLen)
        {
            string value;
            int type = -1;
            DateTime date;
            object objValue;
            SQLTable table = null;
            SQLIndex index = null;
            Int32 retValue = GetHandleValue(hTable, ref table, ref index);
            if (retValue != 0)
                return retValue;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;
            // The field type is checked before the record position. The status from
            // SQLGetFieldType is not read, so an unknown field leaves type at -1 and fails as an
            // invalid field type.
            SQLGetFieldType(hTable, sFieldName, ref type);
            if (type != (int)FieldDataType.ADSDATE)
                return SQL_INVALID_FIELD_TYPE;
            if (table.noCurrentRecord) { return SQL_NO_CURRENT_RECORD; }
            if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
            {
                index = table.recnoIndex;
            }
            // A record number of 0 from the query means it is not positioned on a row.
            if (index.ActiveQuery.GetRecNo() == 0)
                return SQL_INVALID_RECORD_NUMBER;
            if (!string.IsNullOrWhiteSpace(table.GetField(table.currentRecno.ToString(), sFieldName).fieldName))
            {
                objValue = table.GetField(table.currentRecno.ToString(), sFieldName).fieldDateValue;
            }
            else
            {
                objValue = index.ActiveQuery.GetFieldValue(sFieldName);
            }
            // A null or DBNull value gives an empty string, which always fits the buffer.
            if (objValue == null || objValue is DBNull)
            {
                value = "";
            }
            else
            {
                if (objValue is DateTime || objValue is DateTime?)
                {
                    date = (DateTime)objValue;
                }
                else
                {
                    value = Convert.ToString(objValue);
                    // Text that does not parse as a date leaves date at DateTime.MinValue, and
                    // that value is still formatted below.
                    DateTime.TryParse(value, out date);
                }
                // D and Y in DateFormat are lowered to the .NET day and year specifiers, so
                // MM/DD/YYYY becomes MM/dd/yyyy and 5 March 2024 gives 03/05/2024. Any dashes in
                // the output then become slashes.
                value = date.ToString(DateFormat.Replace("D", "d").Replace("Y", "y")).Replace("-", "/");
            }
            // On entry iLen is the caller's buffer capacity, which is compared with the trimmed
            // length; on success it is replaced by the full length.
            if (value.Trim().Length > iLen)
                return SQL_INSUFFICIENT_BUFFER;
            iLen = value.Length;
            sBuffer = value;
            return 0;
        }

        public int SQLGetAllTables(ref Int32 iArrayLen, Int32[] ahTable)
        {
            // Open table and cursor handles are collected; closed ones are skipped.
            List<Handle.Handle> list = _handles.FindAll(x => (x.type == HandleType.TABLE || x.type == HandleType.CURSOR) && !x.GetValue<SQLTable>().isClose);
            // ahTable must hold at least as many entries as there are open tables. Slots beyond
            // that count are not written, and the incoming iArrayLen is not read.
            for (int i = 0; i < list.Count; i++)
            {
                if (i < list.Count)
                    ahTable[i] = list[i].handle;
                else
                    ahTable[i] = 0;
            }
            iArrayLen = list.Count;
            return 0;
        }

        public int SQLGetTableAlias(Int32 hTable, ref String sAlias, ref Int32 iLen)
        {
            SQLTable table = null;
            Int32 retValue = GetHandleValue(hTable, ref table);
            if (retValue != 0)
                return retValue;

            // A null alias falls back to the table's name.
            sAlias = table?.alias ?? table.name;
            iLen = sAlias.Length;

            return 0;
        }

        public int SQLGetTableHandle(String sName, ref Int32 hTable)
        {
            // The name match is exact and case-sensitive, and closed tables are ignored. When
            // several open tables share the name, the last one in _handles order wins.
            IEnumerable<SQLTable> tables = _handles.TablesHandles().Where(x => x.name == sName && !x.isClose);
            if (tables.Count() == 0)
                return SQL_NOT_FOUND;

            hTable = tables.Last().handle;

            return 0;
        }

        public int SQLGetAllIndexes(Int32 hTable, ref Int32[] ahIndex, ref Int32 iArrayLeng)
        {
            SQLTable table = null;
            // The status from GetHandleValue is not checked here; only a null table is treated as
            // a bad handle.
            GetHandleValue(hTable, ref table);
            if (table == null)
                return SQL_INVALID_TABLE_HANDLE;

            // Only named index orders of this table are listed, sorted by ascending handle.
            List<Handle.Handle> list = _handles.FindAll(x => x.type == HandleType.INDEX_ORDER && x.GetValue<SQLIndex>().HTable == hTable && !string.IsNullOrEmpty(x.GetValue<SQLIndex>().Name));
            list.Sort((x, y) => x.handle.CompareTo(y.handle));
            var tmp = list.ToArray();

            // The array's length is its capacity. When it is too small, the method returns before
            // iArrayLeng is changed.
            if (tmp.Count() > ahIndex.Length)
                return SQL_INSUFFICIENT_BUFFER;

            iArrayLeng = tmp.Count();

            // Slots past the found indexes are set to 0, so the whole array is overwritten.
            for (int i = 0; i < ahIndex.Count(); i++)
            {
                if (i < iArrayLeng)
                    ahIndex[i] = tmp[i].handle;
                else
                    ahIndex[i] = 0;
            }
            return 0;
        }

        public int SQLGetShort(Int32 hTable, String sFieldName, ref Int32 iValue)
        {
            object value;
            SQLTable table = null;
            SQLIndex index = null;
            Int32 retValue = GetHandleValue(hTable, ref table, ref index);
            if (retValue != 0)
                return retValue;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (table.noCurrentRecord) { return SQL_NO_CURRENT_RECORD; }
            if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
            {
                index = table.recnoIndex;
            }
            if (index.ActiveQuery.GetRecNo() == 0)
                return SQL_INVALID_RECORD_NUMBER;
            // Cached values come from fieldDecimal, and query values are used as they are; no
            // field type check is made.
            if (!string.IsNullOrWhiteSpace(table.GetField(table.currentRecno.ToString(), sFieldName).fieldName))
            {
                value = table.GetField(table.currentRecno.ToString(), sFieldName).fieldDecimal;
            }
            else
            {
                value = index.ActiveQuery.GetFieldValue(sFieldName);
            }
            if (value == null)
                iValue = 0;
            else
            {
                Decimal decValue;
                // Only whole values within the Int32 range are kept, and anything else gives 0.
                // For example, 12.0 gives 12, while 12.5 and 3000000000 both give 0. Parsing uses
                // the current culture.
                if (Decimal.TryParse(value.ToString(), out decValue) && decValue == Decimal.Truncate(decValue)
                    && decValue >= Int32.MinValue && decValue <= Int32.MaxValue)
                    iValue = (Int32)decValue;
                else
                    iValue = 0;
            }
            return 0;
        }

        public int SQLGetLogical(Int32 hTable, String sFieldName, ref Int32 iValue)
        {
            object value;
            int type = 0;
            SQLTable table = null;
            SQLIndex index = null;
            Int32 retValue = GetHandleValue(hTable, ref table, ref index);
            if (retValue != 0)
                return retValue;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;
            SQLGetFieldType(hTable, sFieldName, ref type);
            // Only logical fields are accepted. As in SQLGetDate, an unknown field fails here as
            // an invalid field type.
            if (type != (int)FieldDataType.ADSLOGICAL)
                return SQL_INVALID_FIELD_TYPE;
            if (table.noCurrentRecord) { return SQL_NO_CURRENT_RECORD; }
            if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
            {
                index = table.recnoIndex;
            }
            if (index.ActiveQuery.GetRecNo() == 0)
                return SQL_INVALID_RECORD_NUMBER;
            try
            {
                if (!string.IsNullOrWhiteSpace( table.GetField(table.currentRecno.ToString(), sFieldName).fieldName))
                {
                    value = table.GetField(table.currentRecno.ToString(), sFieldName).fieldBoolValue;
                }
                else
                {
                    value = index.ActiveQuery.GetFieldValue(sFieldName);
                }
                // Null and DBNull both read as 0. Any other value is cast to bool, and a value of
                // another type throws, which the catch reports as SQL_NOT_FOUND.
                if (value == null)
                    iValue = 0;
                else if (value is DBNull)
                    iValue = 0;
                else
                    iValue = ((bool)value) ? 1 : 0;
            }
            catch (Exception)
            {
                return SQL_NOT_FOUND;
            }
            return 0;
        }

        public int SQLGetint(Int32 hTable, String sFieldName, ref Int32 lValue)
        {
            object value;
            SQLTable table = null;
            SQLIndex index = null;
            Int32 retValue = GetHandleValue(hTable, ref table, ref index);
            if (retValue != 0)
                return retValue;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (table.noCurrentRecord) { return SQL_NO_CURRENT_RECORD; }
            if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
            {
                index = table.recnoIndex;
            }
            if (index.ActiveQuery.GetRecNo() == 0)
                return SQL_INVALID_RECORD_NUMBER;
            if (!string.IsNullOrWhiteSpace(table.GetField(table.currentRecno.ToString(), sFieldName).fieldName))
            {
                value = table.GetField(table.currentRecno.ToString(), sFieldName).fieldDecimal;
            }
            else
            {
                value = index.ActiveQuery.GetFieldValue(sFieldName);
            }
            // Integer text is parsed directly. When that fails, TryParse has already set lValue to
            // 0, and only a whole decimal within the Int32 range replaces it. So 12.5 gives 0 and
            // 12.0 gives 12, as in SQLGetShort.
            if (value == null)
                lValue = 0;
            else if (!Int32.TryParse(value.ToString(), out lValue) && Decimal.TryParse(value.ToString(), out Decimal decValue) && decValue == Decimal.Truncate(decValue)
                && decValue >= Int32.MinValue && decValue <= Int32.MaxValue)
                lValue = (Int32)decValue;
            return 0;
        }

        public int SQLGetRelKeyPos(Int32 hIndex, ref Double lPos)
        {
            SQLIndex index = _handles.GetIndex(hIndex);
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;
            // The position is the query's current record plus its start record, divided by the
            // number of elements in scope. Position 5 from start 0 in a scope of 20 gives 0.25,
            // and an empty scope gives 0 rather than dividing by zero.
            if (index.ActiveQuery.countElementInScope == 0)
                lPos = 0;
            else
                lPos = (double)(index.ActiveQuery.CurrentRecno + index.ActiveQuery.startRecord) / (double)index.ActiveQuery.countElementInScope;
            return 0;
        }

        public int SQLGetDouble(Int32 hTable, String sFieldName, ref Double dValue)
        {
            // Zeroing first means every early error return leaves dValue at 0.
            dValue = 0;
            object value;
            SQLTable table = null;
            SQLIndex index = null;
            Int32 retValue = GetHandleValue(hTable, ref table, ref index);
            if (retValue != 0)
                return retValue;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (table.noCurrentRecord) { return SQL_NO_CURRENT_RECORD; }
            if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
            {
                index = table.recnoIndex;
            }
            if (index.ActiveQuery.GetRecNo() == 0)
                return SQL_INVALID_RECORD_NUMBER;

            var numField = -1;
            // A failing status from SQLGetFieldType is passed back, and any existing field that is
            // not ADSDOUBLE is rejected.
            retValue = SQLGetFieldType(hTable, sFieldName, ref numField);
            if (retValue == 0)
            {
                if (numField != (int)FieldDataType.ADSDOUBLE)
                    return SQL_INVALID_FIELD_TYPE;
            }
            else
            {
                return retValue;
            }

            if (!string.IsNullOrWhiteSpace(table.GetField(table.currentRecno.ToString(), sFieldName).fieldName))
            {
                value = table.GetField(table.currentRecno.ToString(), sFieldName).fieldDoubleValue;
            }
            else
            {
                value = index.ActiveQuery.GetFieldValue(sFieldName);
            }
            // The value goes through its string form; text that fails to parse leaves dValue at 0.
            if (value != null)
                Double.TryParse(value.ToString(), out dValue);
            return 0;

        }

        /// <summary>
        /// Also requires an ADSDOUBLE field. A value with a fractional part is cut to its whole
        /// part, so 12.75 reads as 12.
        /// </summary>
        public int SQLGetLong(Int32 hTable, String sFieldName, ref long dValue)
        {
            dValue = 0;
            object value;
            SQLTable table = null;
            SQLIndex index = null;
            Int32 retValue = GetHandleValue(hTable, ref table, ref index);
            if (retValue != 0)
                return retValue;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (table.noCurrentRecord) { return SQL_NO_CURRENT_RECORD; }
            if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
            {
                index = table.recnoIndex;
            }
            if (index.ActiveQuery.GetRecNo() == 0)
                return SQL_INVALID_RECORD_NUMBER;

            var numField = -1;
            retValue = SQLGetFieldType(hTable, sFieldName, ref numField);
            if (retValue == 0)
            {
                if (numField != (int)FieldDataType.ADSDOUBLE)
                    return SQL_INVALID_FIELD_TYPE;
            }
            else
            {
                return retValue;
            }

            if (!string.IsNullOrWhiteSpace(table.GetField(table.currentRecno.ToString(), sFieldName).fieldName))
            {
                value = table.GetField(table.currentRecno.ToString(), sFieldName).fieldDoubleValue;
            }
            else
            {
                value = index.ActiveQuery.GetFieldValue(sFieldName);
            }
            // The cast drops the fractional part toward zero, so -12.75 reads as -12.
            if (value != null && Double.TryParse(value.ToString(), out Double dLong))
                dValue = (long)dLong;
            return 0;


        }

        public int SQLGetIndexName(Int32 hIndex, ref String sName, ref Int32 iLen)
        {
            // The outputs are cleared first, so every failure returns an empty name of length 0.
            sName = string.Empty;
            iLen = 0;
            string name;
            SQLTable table = null;
            SQLIndex index = null;
            HandleType type = HandleType.UNKNOWN;
            Int32 retValue = GetHandleValue(hIndex, ref table, ref index, ref type);
            if (retValue != 0)
                return retValue;
            
            // Table and cursor handles resolve here as well, but only index-order handles are
            // accepted.
            if (type != HandleType.INDEX_ORDER)
                return SQL_INVALID_INDEX_HANDLE;
            name = index.Name;
            sName = name.Trim();
            iLen = sName.Length;
            return 0;
        }

        public int SQLGetIndexOrderByHandle(Int32 hIndex, ref Int32 iIndexOrder)
        {
            Int32 index = 0;
            Int32 current = -1;
            Boolean found = false;
            // Handle 0 is reported as order 1 without any lookup.
            if (hIndex == 0)
            {
                iIndexOrder = 1;
                return 0;
            }
            SQLIndex _index = _handles.GetIndex(hIndex);
            if (_index == null)
                return SQL_INVALID_HANDLE;
            current = _index.HTable;
            var indexes = _handles.IndexesHandles();
            // The indexes of the same table are counted in IndexesHandles order up to and
            // including hIndex, which gives its 1-based position: the table's third index gives 3.
            // If the handle is not in the list, iIndexOrder is left unchanged and 0 is still
            // returned.
            for (int i = 0; i < indexes.Length; i++)
            {
                if (indexes[i].HTable == current)
                    index++;
                if (indexes[i].handle == hIndex)
                {
                    found = true;
                    break;
                }
            }
            if (found)
                iIndexOrder = index;
            return 0;
        }

        public int SQLSetFilter(Int32 hTable, String sFilter)
        {
            // A filter is set through SQLSetAOF with option 0.
            return SQLSetAOF(hTable, sFilter, 0);
        }

        public int SQLClearFilter(Int32 hTable)
        {
            // An empty expression clears the filter through the same path as setting one.
            return this.SQLSetFilter(hTable, string.Empty);
        }

        public int SQLGetIndexCondition(Int32 hIndex, ref String sExpr, ref Int32 iLen)
        {
            SQLIndex index = _handles.GetIndex(hIndex);
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;
            // This returns the index's Expression property, while SQLGetIndexExpr returns
            // adsExpression.
            sExpr = index.Expression.Trim();
            iLen = sExpr.Length;
            return 0;
        }

        public int SQLGetIndexExpr(Int32 hIndex, ref String pucExpr, ref Int32 pusLen)
        {
            SQLIndex index = _handles.GetIndex(hIndex);
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;
            pucExpr = index.adsExpression.Trim();
            pusLen = pucExpr.Length;
            return 0;
        }

        public int SQLGetIndexHandle(Int32 hTable, String sIndexOrder, ref Int32 hIndex)
        {
            SQLTable table = _handles.GetTable(hTable);
            if (table == null)
                return SQL_INVALID_HANDLE;
            // hIndex is zeroed only after the table handle is found valid.
            hIndex = 0;
            // Names are compared case-insensitively. A null or empty name matches nothing and
            // gives SQL_INVALID_INDEX_NAME, and when several indexes match, the first in
            // enumeration order is used.
            IEnumerable<SQLIndex> restIndex = _handles.IndexesHandles().Where(i => i.HTable == table.handle && !string.IsNullOrEmpty(sIndexOrder) && i.Name.Equals(sIndexOrder, StringComparison.InvariantCultureIgnoreCase));
            if (restIndex.Count() == 0)
                return SQL_INVALID_INDEX_NAME;
            hIndex = restIndex.First().handle;
            return 0;

        }

        public int IsEmpty(Int32 hTable, String sFieldName, ref Int32 bEmpty)
        {
            object value;
            int fieldType = -1;
            SQLTable table = null;
            SQLIndex index = null;
            Int32 retValue = GetHandleValue(hTable, ref table, ref index);
            if (retValue != 0)
                return retValue;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            retValue = SQLGetFieldType(hTable, sFieldName, ref fieldType);
            if (retValue != 0)
                return retValue;

            // The query's current position must lie between 0 and nbrRecord, both included.
            if (index.ActiveQuery.CurrentRecno < 0)
                return SQL_INVALID_RECORD_NUMBER;
            if (index.ActiveQuery.CurrentRecno > index.ActiveQuery.nbrRecord)
                return SQL_INVALID_RECORD_NUMBER;

            // Unlike the getters above, the record number here comes from the index query, not
            // from table.currentRecno, and no scope switch is made.
            if (!string.IsNullOrWhiteSpace(table.GetField(index.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldName))
            {
                value = table.GetField(index.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldValueString;
            }
            else
            {
                value = index.ActiveQuery.GetFieldValue(sFieldName);
            }
            // Logical and double fields count as empty only when the value is DBNull. String and
            // memo fields count as empty when null or whitespace, and dates when null, DBNull,
            // DateTime.MinValue or blank text. Any other type leaves bEmpty unchanged.
            switch (fieldType)
            {
                case (int)FieldDataType.ADSLOGICAL:
                    bEmpty = value is DBNull ? 1 : 0;
                    break;
                case (int)FieldDataType.ADSDOUBLE:
                    bEmpty = value is DBNull ? 1 : 0;
                    break;
                case (int)FieldDataType.ADSSTRING:
                case (int)FieldDataType.ADSMEMO:
                    bEmpty = string.IsNullOrWhiteSpace(Convert.ToString(value)) ? 1 : 0;
                    break;
                case (int)FieldDataType.ADSDATE:
                    bEmpty = !(value == null || value is DBNull || (value is DateTime ? DateTime.MinValue == (DateTime)value : string.IsNullOrWhiteSpace(Convert.ToString(value)))) ? 0 : 1;
                    break;

                default:
                    break;
            }
            return 0;
        }

        public int IsRecordVisible(Int32 hTable, ref Int32 bVisible)
        {
            int bDeleted = 0;
            // A deleted record is reported invisible without consulting the filter.
            Int32 retValue = this.IsRecordDeleted(hTable, ref bDeleted);
            if (retValue != 0)
                return retValue;
            if (bDeleted == 1)
            {
                bVisible = 0;
                return 0;
            }
            SQLTable table = null;
            SQLIndex index = null;
            retValue = GetHandleValue(hTable, ref table, ref index);
            if (retValue != 0)
                return retValue;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;
            String expression = "";
            expression = index.ActiveQuery.WhereClause;
            bVisible = 1;
            // With no WHERE clause on the query, every non-deleted record is visible.
            if (string.IsNullOrEmpty(expression))
                return 0;
            int wb_recno = index.ActiveQuery.GetRecNo();
            // The query's WHERE clause is converted by SQLTools.DBFtoSQL, and the rows with this
            // record number that satisfy it are counted on the class's connection and transaction.
            // A count above zero means the record is visible.
            using (SqlCommand cmd = new SqlCommand($"SELECT COUNT(*) as COUNTREC FROM [{table.sqlName}] WHERE WB_RECNO = {wb_recno} AND ({SQLTools.DBFtoSQL(expression)})",mySqlConnection,mySqlTransaction))
            {
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        bVisible = reader.GetInt32(0) > 0 ? 1 : 0;
                    }
                    reader.Close();
                }
            }
            return 0;
        }
    }
}
