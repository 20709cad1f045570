/*
 * Methods of the SQL class that resolve integer handles to table, index and statement objects and
 * hand results back through ref parameters, returning 0 on success or an SQL_* error code. Field
 * definitions are loaded on first use through the system connection. Record reads go through the
 * index's active query, whose DataSet row at CurrentRecno is turned into one fixed-width string:
 * dates as yyyyMMdd, numerics right-aligned, logicals as T/F, and WB_DELETED placed first. Closing
 * a statement closes its tables, and closing a table closes its indexes, before the handles are
 * unregistered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Data.SqlClient;
using Obdalin;
using Obdalin.Database.Class.Handle;

namespace Obdalin.Database.Class
{
    #region Classes SQL

    /// <summary>
    /// Classe permettant de d√©finir les signatures de fonctions retro compbatible avec la DLL ADSINTF32.DLL
    /// </summary>
    public partial class SQLClass
    {
        #region Fonctions

        /// <summary>
        /// Recup√©rer la date et l'heure du serveur SQL.
        /// </summary>
        /// <param name="hConnect">Le handle de la connection SQL</param>
        /// <param name="sDateBuf">Le buffer d'√©change pour recup√©rer la date</param>
        /// <param name="iDateBufLen">la taille du buffer d'√©change pour la date</param>
        /// <param name="lTime">Mis a 1 quand la date et l'heure ont ete lues</param>
        /// <param name="sTimeBuf">Le buffer d'√©change pour recup√©rer l'heure</param>
        /// <param name="iTimeBufLen">la taille du buffer d'√©change pour l'heure</param>
        /// <returns>Code operation</returns>
        public int SQLGetServerTime(int hConnect, ref string sDateBuf, ref int iDateBufLen, ref int lTime, ref string sTimeBuf, ref int iTimeBufLen)
        {
            // Style 103 gives the date as dd/mm/yyyy and style 108 gives the time as hh:mi:ss. The
            // query runs on the working connection inside the current transaction, if there is
            // one.
            using (SqlCommand myCommand = new SqlCommand("SELECT CONVERT(varchar, CURRENT_TIMESTAMP,103) as CURDATE, CONVERT(varchar, CURRENT_TIMESTAMP,108) as CURTIME;", mySqlConnection, mySqlTransaction))
            using (SqlDataReader myReader = myCommand.ExecuteReader())
            {
                // With no row the ref parameters keep their incoming values and lTime stays
                // unchanged. The method still returns 0.
                if (myReader.HasRows)
                {
                    myReader.Read();
                    sDateBuf = myReader["CURDATE"].ToString();
                    // Date text longer than SQL_DOUBLE characters is cut down to that many
                    // characters.
                    if (sDateBuf.Length > SQL_DOUBLE)
                    {
                        sDateBuf = sDateBuf.Substring(0, SQL_DOUBLE);
                    }
                    sTimeBuf = myReader["CURTIME"].ToString();
                    // Everything from the last dot onward is dropped, so a value such as
                    // 14:05:09.123 would become 14:05:09. A dot at position 0 is not treated as a
                    // separator.
                    if (sTimeBuf.LastIndexOf('.') > 0)
                    {
                        sTimeBuf = sTimeBuf.Substring(0, sTimeBuf.LastIndexOf('.'));
                    }
                    // The lengths returned are those of the trimmed text, while the buffers
                    // themselves keep any spaces.
                    iDateBufLen = sDateBuf.Trim().Length;
                    iTimeBufLen = sTimeBuf.Trim().Length;
                    // lTime is set only after both values have been filled, so 1 means a row was
                    // read.
                    lTime = 1;
                }
            }
            // This method has no failure code. Errors from the command or reader are raised as
            // exceptions.
            return 0;
        }

        /// <summary>
        /// R√©cup√©rer le nom d'un champs dans la table
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="iFieldNum">Le num√©ro du champs dans la struct</param>
        /// <param name="sFieldName">Le buffer pour r√©cuperer le nom du champs</param>
        /// <param name="iBufferLen">La longeur du buffer </param>
        /// <returns>Code d'erreur</returns>
        public int SQLGetFieldName(int hTable, int iFieldNum, ref string sFieldName, ref int iBufferLen)
        {
            Class.SQL.SQLTable mytable = null;
            int errValue = this.GetHandleValue(hTable, ref mytable);
            if (errValue != 0) return errValue;

            // Field definitions are loaded lazily through the system connection the first time a
            // caller needs them.
            if (mytable._FieldDefinition == null) mytable.ResetFieldDescription(this.systemSqlConnection);
            // iFieldNum is 1-based, so with 5 fields the accepted range is 1 to 5, and 0 or 6
            // gives SQL_INVALID_FIELDNUMBER.
            if (iFieldNum < 1 || iFieldNum > mytable._FieldDefinition.Count) return SQL_INVALID_FIELDNUMBER;

            // The buffer check uses the trimmed name. For a stored name "NOM  " with iBufferLen 2,
            // the trimmed length 3 exceeds 2, so SQL_INSUFFICIENT_BUFFER is returned and
            // sFieldName is left untouched.
            if (mytable._FieldDefinition[iFieldNum - 1].fieldName.Trim().Length > iBufferLen) return SQL_INSUFFICIENT_BUFFER;

            sFieldName = mytable._FieldDefinition[iFieldNum - 1].fieldName.Trim();
            // On success iBufferLen is overwritten with the real name length, for example 3 for
            // "NOM".
            iBufferLen = sFieldName.Length;
            return 0;
        }

        /// <summary>
        /// Fermer un index
        /// </summary>
        /// <param name="hIndex">Handle de l'index</param>
        /// <returns>code operation</returns>
        public int SQLCloseIndex(int hIndex)
        {
            Class.SQL.SQLTable mytable = null;
            Class.SQL.SQLIndex myIndex = null;
            int errValue = this.GetHandleValue(hIndex, ref mytable, ref myIndex);
            if (errValue != 0) return errValue;
            // The key range is cleared for every index that is closed, temporary or not.
            myIndex.KeyFrom = "";
            myIndex.KeyTo = "";

            // Indexes whose name starts with "@tmp@" are backed by a SQL index and two helper
            // columns on the table. Closing them removes all three and unregisters the handle.
            // Other indexes keep their handle.
            if (myIndex.fieldName.StartsWith("@tmp@"))
            {
                // IF EXISTS lets each of the three drops succeed even when the object is already
                // gone. The statement runs on the system connection.
                String sqlstatament = @$"DROP INDEX IF EXISTS [{myIndex.fieldName}] ON [{myIndex.table.dbName}].[{myIndex.table.schema}].[{myIndex.table.sqlName}];
					                           ALTER TABLE [{myIndex.table.dbName}].[{myIndex.table.schema}].[{myIndex.table.sqlName}] DROP COLUMN IF EXISTS [{myIndex.fieldName}]
					                           ALTER TABLE [{myIndex.table.dbName}].[{myIndex.table.schema}].[{myIndex.table.sqlName}] DROP COLUMN IF EXISTS [{myIndex.fieldName}@SELECTED]";
                Class.SQL.SQLTools.SqlExecuteNonQuery(sqlstatament, systemSqlConnection);

                this._handles.RemoveHandle(myIndex.handle);
            }

            // If the closed index was the table's current index, or no index was current, the
            // table falls back to its recno index as the current query.
            if (mytable.currentIndex == null || mytable.currentIndex.Equals(myIndex))
                mytable.CurrentQuery = mytable.recnoIndex.handle;
            // Detaching the active query means a later read through this index must rebuild its
            // query first.
            myIndex.ActiveQuery = null;

            return 0;
        }

        /// <summary>
        /// Fermer un statement SQL
        /// </summary>
        /// <param name="lStatement">Le handle du sql</param>
        /// <returns>Code operation</returns>
        public int SQLCloseSQLStatement(int lStatement)
        {
            // Statement handles are looked up on their own, so a table or index handle passed here
            // gives SQL_INVALID_SQLSTATEMENT_HANDLE.
            Class.SQL.SQLStatement mySTM = this._handles.GetStatement(lStatement);
            if (mySTM == null) return SQL_INVALID_SQLSTATEMENT_HANDLE;

            // All table handles created from this statement are found by statementHandle and
            // closed first. Only then is the statement handle itself removed.
            var tableLinked = this._handles.FindAll(ht => { return ht.statementHandle == mySTM.handle; });
            foreach (var table in tableLinked)
            {
                SQLCloseTable(table.handle);
            }

            this._handles.RemoveHandle(mySTM.handle);

            return 0;
        }

        /// <summary>
        /// Recupere le nombre d'enregistrement de la table en fonction des options
        /// </summary>
        /// <param name="hTable">le handle de la table</param>
        /// <param name="iFilterOption">Les option pour la taille de la requete</param>
        /// <param name="lCount">Le nombre d'enregistrements</param>
        /// <returns>Code d'erreur</returns>
        public int SQLGetRecordCount(int hTable, int iFilterOption, ref int lCount)
        {
            SQL.SQLTable mytable = null;
            SQL.SQLIndex myIndex = null;
            HandleType hType = HandleType.UNKNOWN;

            int errValue = this.GetHandleValue(hTable, ref mytable, ref myIndex, ref hType);
            if (errValue != 0) return errValue;

            // The raw integer is cast to AdsFilterOptions without a range check.
            AdsFilterOptions iOption = (AdsFilterOptions)iFilterOption;

            // Any option other than ADS_REFRESHCOUNT is stored on the table as its recno filter,
            // so later calls keep that choice.
            if (iOption != AdsFilterOptions.ADS_REFRESHCOUNT)
                mytable.recnoFilter = (AdsFilterOptions)iFilterOption;

            // Handle types other than TABLE, CURSOR and INDEX_ORDER leave lCount unchanged and
            // still return 0.
            switch (hType)
            {
                case HandleType.TABLE:
                case HandleType.CURSOR:
                    // Plain tables and cursors always count through the recno index. Its data is
                    // reloaded only when ADS_REFRESHCOUNT is asked for or the query is flagged
                    // ToRefresh.
                    if (iOption == AdsFilterOptions.ADS_REFRESHCOUNT || mytable.recnoIndex.ActiveQuery.ToRefresh)
                        mytable.recnoIndex.ActiveQuery.RefreshData(mytable.recnoIndex, mytable.sqlNameToRead, mySqlConnection);
                    lCount = mytable.recnoIndex.ActiveQuery.countElementInScope;
                    break;

                case HandleType.INDEX_ORDER:
                    // An INDEX_ORDER handle that resolves to no index object is rejected here,
                    // before its query is touched.
                    if (myIndex == null) { return SQL_INVALID_INDEX_HANDLE; }

                    if (iOption == AdsFilterOptions.ADS_REFRESHCOUNT || myIndex.ActiveQuery.ToRefresh)
                        myIndex.ActiveQuery.RefreshData(myIndex, mytable.sqlNameToRead, mySqlConnection);

                    // Respect-filters and respect-scopes both count through the index's own query
                    // with RecordCount(false). Every other option counts the recno index scope, as
                    // a plain table does.
                    switch (iOption)
                    {
                        case AdsFilterOptions.ADS_RESPECTFILTERS:
                            lCount = myIndex.ActiveQuery.RecordCount(false);
                            break;

                        case AdsFilterOptions.ADS_RESPECTSCOPES:
                            lCount = myIndex.ActiveQuery.RecordCount(false);
                            break;

                        default:
                            if (iOption == AdsFilterOptions.ADS_REFRESHCOUNT || mytable.recnoIndex.ActiveQuery.ToRefresh)
                                mytable.recnoIndex.ActiveQuery.RefreshData(mytable.recnoIndex, mytable.sqlNameToRead, mySqlConnection);
                            lCount = mytable.recnoIndex.ActiveQuery.countElementInScope;
                            break;
                    }
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Overload that leaves out the system fields, with withRecno false.
        /// </summary>
        public int SQLGetRecordLength(int hTable, ref int sLength)
        {
            return SQLGetRecordLength(hTable, ref sLength, false);
        }
        /// <summary>
        /// Sums the declared fieldLength of every field that would appear in a record string, so
        /// the total matches the buffers built by the record methods.
        /// </summary>
        public int SQLGetRecordLength(int hTable, ref int sLength, bool withRecno)
        {
            // sLength is reset first, so an invalid handle returns 0 as the length along with the
            // error code.
            sLength = 0;
            //Strcture de la table dont on veut la taille
            SQL.SQLTable mytable = _handles.GetTable(hTable);

            if (mytable == null) return SQL_INVALID_TABLE_HANDLE;

            if (mytable._FieldDefinition == null) mytable.ResetFieldDescription(this.systemSqlConnection);

            foreach (SQL.SQLFields field in mytable._FieldDefinition)
            {
                // With withRecno only WB_HASH and computed fields are skipped. Otherwise every
                // name in _systemField, compared upper-cased, is skipped as well. For example,
                // fields of 10, 5 and 8 where the 8 is computed give 15.
                if (withRecno)
                {
                    if (field.fieldName.ToUpper() == "WB_HASH") continue;
                    if (field.isComputed) continue;
                }
                else
                {
                    if (_systemField.Contains(field.fieldName.ToUpper())) continue;
                    if (field.isComputed) continue;
                }
                sLength += field.fieldLength;
            }

            return 0;
        }
        /// <summary>
        /// Builds the record string from the table's in-memory field values rather than from a
        /// query row. The record methods fall back to it when there is no current row. It expects
        /// _FieldDefinition to be loaded already.
        /// </summary>
        public int SQLGetRecordMemory(ref string sRec, ref int sLength, ref SQL.SQLTable table, bool withRecno = true)
        {
            // sRec is rebuilt from scratch, so any incoming content is discarded.
            sRec = "";
            for (int ind = 0; ind < table._FieldDefinition.Count; ind++)
            {
                if (withRecno)
                {
                    if (table._FieldDefinition[ind].fieldName.ToUpper() == "WB_HASH") continue;
                    if (table._FieldDefinition[ind].isComputed) continue;
                }
                else
                {
                    if (_systemField.Contains(table._FieldDefinition[ind].fieldName.ToUpper())) continue;
                    if (table._FieldDefinition[ind].isComputed) continue;
                }

                String Result;
                // The in-memory value of each field is read with the key "-1".
                SQL.SQLFields myfield = table.GetField("-1", table._FieldDefinition[ind].fieldName);

                // A null value is replaced with an empty string on the field object itself, so the
                // change persists after this call.
                if (myfield.fieldValueString == null) myfield.fieldValueString = "";

                switch (table._FieldDefinition[ind].fieldType.ToUpper())
                {
                    // The date is parsed with the invariant culture and written as 8 characters in
                    // yyyyMMdd form. Text that does not parse gives 8 spaces, so the width of the
                    // record is kept.
                    case "DATETIME":
                        try
                        {
                            sRec += DateTime.Parse(myfield.fieldValueString, CultureInfo.InvariantCulture).ToString("yyyyMMdd");
                        }
                        catch
                        {
                            sRec += "".PadRight(8);
                        }
                        break;

                    case "NUMERIC":
                        // The format string is sized from the field's length and decimals, and the
                        // result is right-aligned. For length 8 and 2 decimals the format is
                        // "####0.00", and 12.5 becomes "   12.50".
                        if (table._FieldDefinition[ind].fieldDecimal > 0)
                        {
                            // This line expects fieldLength to be at least fieldDecimal + 2,
                            // because PadRight throws ArgumentOutOfRangeException on a negative
                            // count. The line sits outside the try below.
                            Result = string.Format("{0}0.{1}", "".PadRight(table._FieldDefinition[ind].fieldLength - table._FieldDefinition[ind].fieldDecimal - 2, '#'), "".PadRight(table._FieldDefinition[ind].fieldDecimal, '0'));
                        }
                        else
                        {
                            // With no decimals and length 5 the format is "####0", so 42 gives
                            // "42", which is padded to "   42".
                            Result = string.Format("{0}0", "".PadRight(table._FieldDefinition[ind].fieldLength - 1, '#'));
                        }
                        try
                        {
                            // Decimal.Parse uses the current culture here, while formatting uses
                            // the invariant culture.
                            Result = Decimal.Parse(myfield.fieldValueString).ToString(Result, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            // Text that is not a number is written as zero in the same format, for
                            // example "0.00" for 2 decimals.
                            Result = 0.ToString(Result, CultureInfo.InvariantCulture);
                        }
                        sRec += Result.PadLeft(table._FieldDefinition[ind].fieldLength);
                        break;

                    case "BOOLEAN":
                    case "BOOL":
                        if (myfield.fieldValueString.ToUpper() == "TRUE")
                        {
                            // WB_DELETED is put at the front of the record whatever its column
                            // position, as "T" when set and a space when not, which lines up with
                            // offset 0 in SQLGetFieldOffset. Other logicals are appended as T or
                            // F.
                            if (table._FieldDefinition[ind].fieldName.ToUpper() == "WB_DELETED") { sRec = "T" + sRec; }
                            else { sRec += "T"; }
                        }
                        else
                        {
                            if (table._FieldDefinition[ind].fieldName.ToUpper() == "WB_DELETED") { sRec = " " + sRec; }
                            else { sRec += "F"; }
                        }
                        break;

                    // Any other type is written as text, left-aligned and padded to fieldLength.
                    // Text longer than fieldLength is kept whole, which makes the record longer.
                    default:
                        if (myfield.fieldValueString == null)
                            sRec += "".PadRight(table._FieldDefinition[ind].fieldLength);
                        else
                            sRec += myfield.fieldValueString.PadRight(table._FieldDefinition[ind].fieldLength);
                        break;
                }
            }
            // sLength is the length of the built string, which can differ from SQLGetRecordLength
            // when a value overflows its width.
            sLength = sRec.Length;
            return 0;
        }

        /// <summary>
        /// Builds the current row's record string while overlaying the values from sqlFields,
        /// matched by exact field name, in place of the row values. Fields that are not in
        /// sqlFields keep the value from the active query row.
        /// </summary>
        public int SQLGetRecordMemoryUpdate(int hTable, ref String sRec, ref int sLength, List<SQL.SQLFields> sqlFields, bool withRecno = true)
        {
            SQL.SQLTable table = null;
            SQL.SQLIndex index = null;

            int errValue = this.GetHandleValue(hTable, ref table, ref index);
            if (errValue != 0) return errValue;
            if (index == null) return SQL_INVALID_INDEX_HANDLE;

            // Pas d'enregistrement courant
            if (index.ActiveQuery.CurrentRecno < 0) return SQLGetRecordMemory(ref sRec, ref sLength, ref table, withRecno);

            // The dataset is reloaded before reading so the row at CurrentRecno reflects pending
            // changes.
            if (index.ActiveQuery.NeedRefreshDataset)
                index.ActiveQuery.RefreshData(index, table.sqlNameToRead, mySqlConnection);

            // A CurrentRecno beyond the loaded rows gives a record made of spaces, sized by
            // SQLGetRecordLength.
            if ((index.ActiveQuery.CurrentRecno >= 0) && (index.ActiveQuery.CurrentRecno < index.ActiveQuery.nbrRecord))
            {
                sRec = "";
                for (int ind = 0; ind < table._FieldDefinition.Count; ind++)
                {
                    if (withRecno)
                    {
                        if (table._FieldDefinition[ind].fieldName.ToUpper() == "WB_HASH") continue;
                        if (table._FieldDefinition[ind].isComputed) continue;
                    }
                    else
                    {
                        if (_systemField.Contains(table._FieldDefinition[ind].fieldName.ToUpper())) continue;
                        if (table._FieldDefinition[ind].isComputed) continue;
                    }

                    //verif si le champs doit etre update
                    SQL.SQLFields myFields = sqlFields.FirstOrDefault(s => s.fieldName == table._FieldDefinition[ind].fieldName);

                    String Result;
                    // Row values are taken by their position in _FieldDefinition, so this relies
                    // on the query's columns being in the same order as the definitions.
                    switch (table._FieldDefinition[ind].fieldType.ToUpper())
                    {
                        case "DATETIME":
                            try
                            {
                                // Overlay dates come from fieldDateValue, and row dates are parsed
                                // from text. Both are written as yyyyMMdd, and any parse failure
                                // gives 8 spaces.
                                if (myFields == null)
                                    sRec += DateTime.Parse(index.ActiveQuery.MyResult.Tables[0].Rows[index.ActiveQuery.CurrentRecno].ItemArray[ind].ToString()).ToString("yyyyMMdd");
                                else
                                    sRec += DateTime.Parse(myFields.fieldDateValue.ToString()).ToString("yyyyMMdd");
                            }
                            catch
                            {
                                sRec += "".PadRight(8);
                            }
                            break;

                        case "NUMERIC":
                            if (table._FieldDefinition[ind].fieldDecimal > 0)
                            {
                                Result = string.Format("{0}0.{1}", "".PadRight(table._FieldDefinition[ind].fieldLength - table._FieldDefinition[ind].fieldDecimal - 2, '#'), "".PadRight(table._FieldDefinition[ind].fieldDecimal, '0'));
                            }
                            else
                            {
                                Result = string.Format("{0}0", "".PadRight(table._FieldDefinition[ind].fieldLength - 1, '#'));
                            }
                            try
                            {
                                // Overlay numerics come from fieldDoubleValue. Both sources are
                                // parsed with the invariant culture and then formatted with the
                                // same width rule as in SQLGetRecordMemory.
                                if (myFields == null)
                                    Result = Decimal.Parse(Convert.ToString(index.ActiveQuery.MyResult.Tables[0].Rows[index.ActiveQuery.CurrentRecno].ItemArray[ind], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture).ToString(Result, CultureInfo.InvariantCulture);
                                else
                                    Result = Decimal.Parse(Convert.ToString(myFields.fieldDoubleValue, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture).ToString(Result, CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                Result = 0.ToString(Result, CultureInfo.InvariantCulture);
                            }
                            sRec += Result.PadLeft(table._FieldDefinition[ind].fieldLength);
                            break;

                        // Only the type names "BOOLEAN" and "BOOL" take this path. Other type names
                        // fall through to the text branch. WB_DELETED is written in column
                        // order here, not at the front.
                        case "BOOLEAN":
                        case "BOOL":
                            if (myFields == null)
                            {
                                if (index.ActiveQuery.MyResult.Tables[0].Rows[index.ActiveQuery.CurrentRecno].ItemArray[ind].ToString().ToUpper() == "TRUE")
                                    sRec += "T";
                                else
                                    sRec += "F";
                            }
                            else
                            {
                                if (myFields.fieldBoolValue.ToString().ToUpper() == "TRUE")
                                    sRec += "T";
                                else
                                    sRec += "F";
                            }
                            break;

                        default:
                            // Row text comes from ItemArray, and overlay text comes from
                            // fieldValueString. Both are padded on the right to fieldLength.
                            if (myFields == null)
                                sRec += index.ActiveQuery.MyResult.Tables[0].Rows[index.ActiveQuery.CurrentRecno].ItemArray[ind].ToString().PadRight(table._FieldDefinition[ind].fieldLength);
                            else
                                sRec += myFields.fieldValueString.ToString().PadRight(table._FieldDefinition[ind].fieldLength);
                            break;
                    }
                }
                sLength = sRec.Length;
            }
            else
            {
                // The error code from SQLGetRecordLength is ignored here. The blank buffer is
                // sized from whatever length comes back.
                this.SQLGetRecordLength(hTable, ref sLength, withRecno);
                sRec = new string(' ', sLength);
            }

            return 0;
        }

        /// <summary>
        /// R√©cup√®re un enregistrement
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="sRec">Le buffer qui va recup√©rer l'enregistrement</param>
        /// <param name="sLength">La taille de l'enregistrmenet</param>
        /// <returns>Code d'erreur</returns>
        public int SQLGetRecord(int hTable, ref string sRec, ref int sLength)
        {
            return SQLGetRecord(hTable, ref sRec, ref sLength, false);
        }
        /// <summary>
        /// Reads the current record of the table through the handle's index and returns it as one
        /// fixed-width string. When there is no current row, the in-memory record is returned
        /// instead.
        /// </summary>
        public int SQLGetRecord(int hTable, ref string sRec, ref int sLength, bool withRecno)
        {
            SQL.SQLTable table = null;
            SQL.SQLIndex index = null;

            int errValue = this.GetHandleValue(hTable, ref table, ref index);
            if (errValue != 0) return errValue;
            if (index == null) return SQL_INVALID_INDEX_HANDLE;

            // The debug output is produced only when a debugger is attached and does not change
            // the result.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Log(0, "SQLGetRecord", table.name + "\n");
            }

            // The table's currentRecno is the reference position, so the index query is moved to
            // it before any read.
            if (index.ActiveQuery.GetRecNo() != table.currentRecno)
            {
                index.ActiveQuery.GotoRecno(table.currentRecno);
            }
            // An empty scope, a negative position or a position past the end of the table gives
            // the in-memory record instead of a row.
            if (index.ActiveQuery.CurrentRecno < 0 || index.ActiveQuery.countElementInScope == 0 || index.ActiveQuery.IsOutOfTable())
            {
                SQLGetRecordMemory(ref sRec, ref sLength, ref table, withRecno);
                // Only a position past the end of the table is reported, as SQL_NO_CURRENT_RECORD.
                // The other cases return 0 together with the memory record.
                if (index.ActiveQuery.IsOutOfTable())
                    return SQL_NO_CURRENT_RECORD;
                return 0;
            }
            // After a goto by recno that landed outside the index scope, the row is read from the
            // table's recno index instead of the index that was passed in.
            if (table.gotoRecnoOutsideScope)
            {
                index = table.recnoIndex;
            }
            // The upper bound here is compared with <=, unlike the < used in
            // SQLGetRecordMemoryUpdate.
            if (index.ActiveQuery.CurrentRecno >= 0 && index.ActiveQuery.CurrentRecno <= index.ActiveQuery.nbrRecord)
            {
                sRec = "";
                String Result;
                // The record is built in a StringBuilder so that WB_DELETED can be put in front of
                // the fields already appended.
                StringBuilder stbRec = new StringBuilder();
                for (int ind = 0; ind < table._FieldDefinition.Count; ind++)
                {
                    SQL.SQLFields fld = table._FieldDefinition[ind];
                    Result = String.Empty;
                    string ssFormat = String.Empty;
                    // Names are compared as stored, without upper-casing, for both WB_HASH and the
                    // _systemField list.
                    if (withRecno)
                    {
                        if (fld.fieldName.Equals("WB_HASH")) continue;
                        if (fld.isComputed) continue;
                    }
                    else
                    {
                        if (_systemField.Contains(fld.fieldName)) continue;
                        if (fld.isComputed) continue;
                    }

                    // Columns are found by name through GetOrdinal, so the order of the query's
                    // columns does not matter here.
                    int myOrdinal = index.ActiveQuery.GetOrdinal(fld.fieldName);

                    // The branch is chosen by the ADS type mapped from the field, not by the raw
                    // SQL type name used in the other record methods.
                    switch (fld.GetAdsType())
                    {
                        case AdsFieldType.DATE:
                            try
                            {
                                Result = DateTime.Parse(index.ActiveQuery.MyResult.Tables[0].Rows[index.ActiveQuery.CurrentRecno].ItemArray[myOrdinal].ToString()).ToString("yyyyMMdd");
                            }
                            catch
                            {
                                Result = "".PadRight(8);
                            }
                            break;

                        case AdsFieldType.NUMERIC:
                            if (table._FieldDefinition[ind].fieldDecimal > 0)
                            {
                                ssFormat = string.Format("{0}0.{1}", "".PadRight(table._FieldDefinition[ind].fieldLength - table._FieldDefinition[ind].fieldDecimal - 2, '#'), "".PadRight(table._FieldDefinition[ind].fieldDecimal, '0'));
                            }
                            else
                            {
                                ssFormat = string.Format("{0}0", "".PadRight(table._FieldDefinition[ind].fieldLength - 1, '#'));
                            }
                            try
                            {
                                Result = Decimal.Parse(index.ActiveQuery.MyResult.Tables[0].Rows[index.ActiveQuery.CurrentRecno].ItemArray[myOrdinal].ToString()).ToString(ssFormat, CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                Result = 0.ToString(ssFormat, CultureInfo.InvariantCulture);
                            }
                            Result = Result.PadLeft(fld.fieldLength);
                            break;

                        case AdsFieldType.LOGICAL:
                            bool value = index.ActiveQuery.MyResult.Tables[0].Rows[index.ActiveQuery.CurrentRecno].ItemArray[myOrdinal].ToString().ToUpper() == "TRUE";
                            // WB_DELETED becomes "T" or a space and is moved to the front of
                            // everything built so far. For example, with "ABC" already built and
                            // the flag set, the buffer becomes "TABC". The continue skips the
                            // normal append.
                            if (fld.fieldName.Equals("WB_DELETED"))
                            {
                                Result = value ? "T" : " ";
                                if (System.Diagnostics.Debugger.IsAttached)
                                {
                                    System.Diagnostics.Debugger.Log(0, "SQLGetRecord", $"{fld.fieldName}[{fld.fieldType}({fld.fieldLength})]\n");
                                    System.Diagnostics.Debugger.Log(0, "SQLGetRecord", $"[{Result}]{stbRec}\n");
                                }
                                Result = Result + stbRec;
                                stbRec.Clear();
                                stbRec.Append(Result);
                                continue;
                            }
                            else
                            {
                                Result = value ? "T" : "F";
                            }
                            break;

                        default:
                            // Row text is padded on the right to fieldLength. Longer text is kept
                            // whole.
                            Result += index.ActiveQuery.MyResult.Tables[0].Rows[index.ActiveQuery.CurrentRecno].ItemArray[myOrdinal].ToString().PadRight(fld.fieldLength);
                            break;
                    }
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Log(0, "SQLGetRecord", $"{fld.fieldName}[{fld.fieldType}({fld.fieldLength})]\n");
                        System.Diagnostics.Debugger.Log(0, "SQLGetRecord", $"{stbRec}[{Result}]\n");
                    }
                    stbRec.Append(Result);
                }
                sRec = stbRec.ToString();
                sLength = sRec.Length;
            }
            else
            {
                // The error code from SQLGetRecordLength is ignored, and the blank buffer uses
                // whatever length it returns.
                SQLGetRecordLength(hTable, ref sLength, withRecno);
                sRec = new string(' ', sLength);
            }
            // The length is recomputed here only so the debug output can compare the built length
            // with the declared one.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Log(0, "SQLGetRecord", $" sRec length : {sLength}\n");
                int taille = 0;
                SQLGetRecordLength(hTable, ref taille, withRecno);
                System.Diagnostics.Debugger.Log(0, "SQLGetRecord", $" Calc length : {taille}\n");
                System.Diagnostics.Debugger.Log(0, "SQLGetRecord", "\n------\n[" + sRec + "]\n------\n");
            }

            return 0;
        }

        /// <summary>
        /// R√©cup√®re le nombre de decimal pour un champs
        /// </summary>
        /// <param name="hTable">Le handle de la table</param>
        /// <param name="sFieldName">Le nom du champs</param>
        /// <param name="iDecimals">Le nombre de decimals</param>
        /// <returns>Code d'erreur</returns>
        public int SQLGetFieldDecimals(int hTable, string sFieldName, ref int iDecimals)
        {
            SQL.SQLTable mytable = null;
            int errValue = this.GetHandleValue(hTable, ref mytable);
            if (errValue != 0) return errValue;

            // Definitions are loaded on demand, as in SQLGetFieldName.
            if (mytable._FieldDefinition == null) mytable.ResetFieldDescription(this.systemSqlConnection);

            iDecimals = 0;

            // The name must match exactly, including case and padding. An unknown name leaves
            // iDecimals at 0 and still returns 0.
            int indexOfRecord = mytable._FieldDefinition.FindIndex(fld => fld.fieldName == sFieldName);
            if (indexOfRecord > -1)
                iDecimals = mytable._FieldDefinition[indexOfRecord].fieldDecimal;

            return 0;
        }

        /// <summary>
        /// V√©rifie si l'index est un index sur un champs unique
        /// </summary>
        /// <param name="hIndex">Le handle de l'index</param>
        /// <param name="bUnique">True si l'index est sur un champs unique</param>
        /// <returns>code d'erreur</returns>
        public int SQLIsIndexUnique(int hIndex, ref int bUnique)
        {
            Class.SQL.SQLIndex myIndex = _handles.GetIndex(hIndex);
            if (myIndex == null) { return SQL_INVALID_INDEX_HANDLE; }
            // The flag is returned as 1 or 0 rather than as a bool.
            bUnique = (myIndex.isUnique ? 1 : 0);
            return 0;
        }

        /// <summary>
        /// V√©rifie si l'index est un index personnalis√©
        /// </summary>
        /// <param name="hIndex">Le handle de l'index</param>
        /// <param name="bCustom">True si personnalis√©</param>
        /// <returns>code d'erreur</returns>
        public int SQLIsIndexCustom(int hIndex, ref int bCustom)
        {
            Class.SQL.SQLIndex myIndex = _handles.GetIndex(hIndex); ;
            if (myIndex == null) { return SQL_INVALID_INDEX_HANDLE; }
            // Same 1 or 0 conversion as SQLIsIndexUnique, here from isCustom.
            bCustom = (myIndex.isCustom ? 1 : 0);
            return 0;
        }

        /// <summary>
        /// V√©rifie si l'index est descendant
        /// </summary>
        /// <param name="hIndex">Le handle de l'index</param>
        /// <param name="bDescending">1 si l'index est descendant</param>
        /// <returns>code d'erreur</returns>
        public int SQLIsIndexDescending(int hIndex, ref int bDescending)
        {
            Class.SQL.SQLIndex myIndex = _handles.GetIndex(hIndex); ;
            if (myIndex != null)
            {
                if (myIndex.isDescending == true) { bDescending = 1; }
                else { bDescending = 0; }

                return 0;
            }
            else
            {
                return SQL_INVALID_INDEX_HANDLE;
            }
        }

        /// <summary>
        /// V√©rifie si l'index est un index sur plusieurs champs
        /// </summary>
        /// <param name="hIndex">Le handle de l'index</param>
        /// <param name="bCompound">Toujours 1</param>
        /// <returns>code d'erreur</returns>
        public int SQLIsIndexCompound(int hIndex, ref int bCompound)
        {
            Class.SQL.SQLIndex myIndex = _handles.GetIndex(hIndex);
            if (myIndex == null) { return SQL_INVALID_INDEX_HANDLE; }
            // Any valid index handle reports 1. The index object is fetched only to check the
            // handle.
            bCompound = 1;
            return 0;
        }

        /// <summary>
        /// Ferme une table
        /// </summary>
        /// <param name="hTable">Le handle de la table</param>
        /// <returns>Code d'erreur</returns>
        public int SQLCloseTable(int hTable)
        {
            return CloseTable(hTable);
        }
        /// <summary>
        /// Closes a table or cursor handle. killLock false keeps the lock manager's locks for the
        /// table, while SQLCloseTable always passes true.
        /// </summary>
        internal int CloseTable(int hTable, bool killLock = true)
        {
            HandleType ht = HandleType.UNKNOWN;
            SQL.SQLTable mytable = null;
            int errValue = this.GetHandleValue(hTable, ref mytable, ref ht);
            if (errValue != 0) return errValue;

            switch (ht)
            {
                case HandleType.TABLE:
                case HandleType.CURSOR:
                    // Pending field values are saved before anything is released, so they are
                    // written while the handle is still valid.
                    if ((mytable._Fields?.Count() ?? 0) > 0) SQLSaveRecord(mytable.handle);

                    if (ht == HandleType.TABLE)
                    {
                        // Only real tables go through the lock manager. Cursors have no lock
                        // release step.
                        if (killLock)
                            lockManager.CloseTable(mytable);

                        // In debug mode with logging on, the index handles and the table handle
                        // are kept registered so they can still be inspected after the close.
                        if (!(this.sqlData.debugMode && this.sqlData.debug.log))
                            foreach (SQL.SQLIndex myIndex in mytable.GetIndexes())
                            {
                                SQLCloseIndex(myIndex.handle);
                                //suprresion de l'index de table des handle
                                this._handles.RemoveHandle(myIndex.handle);
                            }
                        // The table object stays in memory marked as closed, with its field values
                        // cleared.
                        mytable._Fields?.Clear();
                        mytable.isClose = true;
                    }
                    // For cursors the index handles are unregistered without calling
                    // SQLCloseIndex, and the view named after the cursor is dropped unless the
                    // cursor is a temporary table.
                    if (ht == HandleType.CURSOR)
                    {
                        if (!(this.sqlData.debugMode && this.sqlData.debug.log))
                            foreach (SQL.SQLIndex myIndex in mytable.GetIndexes())
                                _handles.RemoveHandle(myIndex.handle);
                        if (!mytable.IsTempTable()) SQL.SQLTools.SqlExecuteNonQuery("DROP VIEW IF EXISTS [" + mytable.name + "]", systemSqlConnection);
                    }

                    // The handle is removed last, after the save and the index clean-up that still
                    // need it.
                    if (!(this.sqlData.debugMode && this.sqlData.debug.log))
                        _handles.RemoveHandle(mytable.handle);

                    return 0;
            }
            // Index or statement handles are not closed here and give SQL_INVALID_HANDLE.
            return SQL_INVALID_HANDLE;
        }

        /// <summary>
        /// Recuperer la valeur de la variable Show deleted de la classe SQL
        /// </summary>
        /// <param name="pShowDeleted">la rvaleur vrai ou faux de la variable showDeleted</param>
        /// <returns>code d'erreur</returns>
        public int SQLGetDeleted(ref int pShowDeleted)
        {
            pShowDeleted = (ShowDeleted ? 1 : 0);
            return 0;
        }

        /// <summary>
        /// Permet de montrer les champs "Delete"
        /// </summary>
        /// <param name="bShowDeleted">1 pour montrer les enregistrements effaces</param>
        /// <returns>code d'erreur</returns>
        public int SQLShowDeleted(int bShowDeleted)
        {
            // Only exactly 1 turns the option on. Any other value, such as 2 or -1, turns it off.
            ShowDeleted = (bShowDeleted == 1);
            return 0;
        }

        /// <summary>
        /// Fermer toutes les tables ouverte
        /// </summary>
        /// <returns>Code erreur</returns>
        public int SQLCloseAllTables()
        {
            // The handle list is taken before the loop, so the closes inside it that remove
            // handles do not change what is being iterated.
            var lstHandle = _handles.TablesHandles();

            foreach (var hTable in lstHandle)
            {
                SQLCloseTable(hTable.handle);
            }

            return 0;
        }

        /// <summary>
        /// Recup√®re le tableau d'offset pour un champs
        /// </summary>
        /// <param name="hTable">Le handle de la table</param>
        /// <param name="sFieldName">Le nom du champs</param>
        /// <param name="lOffset">L'offset</param>
        /// <returns>Code d'erreur</returns>
        public int SQLGetFieldOffset(int hTable, string sFieldName, ref int lOffset)
        {
            bool bFieldFound;
            SQL.SQLTable mytable = null;
            int errValue = this.GetHandleValue(hTable, ref mytable);
            if (errValue != 0) return errValue;

            bFieldFound = false;
            // "DELETED", in any case, names the deletion flag at position 0 of the record.
            if (sFieldName.ToUpper() == "DELETED") { lOffset = 0; return 0; }
            // Field offsets start at 1 because position 0 holds the deletion flag.
            lOffset = 1;
            // Every definition before the match adds its length, including system and computed
            // fields. For fields A(10), B(5) and C, C is at offset 1 + 10 + 5 = 16. Names are
            // compared trimmed and upper-cased.
            for (int ind = 0; ind < mytable._FieldDefinition.Count(); ind++)
            {
                if (mytable._FieldDefinition[ind].fieldName.Trim().ToUpper() == sFieldName.Trim().ToUpper())
                {
                    bFieldFound = true;
                    break;
                }
                lOffset += mytable._FieldDefinition[ind].fieldLength;
            }
            // An unknown name gives offset 0 together with SQL_INVALID_FIELDNAME.
            if (!bFieldFound)
            {
                lOffset = 0;
                return SQL_INVALID_FIELDNAME;
            }
            return 0;
        }

        #endregion Fonctions

    }

    #endregion Class sql
}
