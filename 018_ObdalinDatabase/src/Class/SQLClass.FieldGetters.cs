using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data;
using Obdalin.Database.Sql;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;
using System.Data.Common;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class
{
    /// <summary>
    /// <para>This class defines the SQL version of the (Full or Limited) ADS Object™ </para>
    /// </summary>
    public partial class SQLClass
    {

        #region GENERAL_FUNCTIONS

        /// <summary>Create a new table and open it</summary>
        /// <param name="sName">(null terminated string) to the name of the table or file with its path. This parameter can include the table extension or the index file extension.</param>
        /// <param name="sAlias">(null terminated string) to an alias to use for this table. If a zero-length string is passed, the alias will default to the name of the table.</param>
        /// <param name="sFields">Field definitions separated by ';', each as name,type,length,decimals</param>
        /// <param name="hTable"></param>
        /// <returns>Error Code</returns>
        public int SQLCreateTable(string sName, string sAlias, string sFields, ref int hTable)
        {
            int i;
            string[] sFieldDef;
            StringBuilder sSql = new ();
            string[] sTmp;
            string sType = "";
            string sDefault = "";
            string sCleanedTableName;
            // The bare cleaned name is computed first because a temporary table's SQL object name
            // is derived from it rather than from sName.
            string sqlTableName = Obdalin.Database.Class.SQL.SQLTools.GetCleanTableName(sName, sqlData);
            bool isTemp = Obdalin.Database.Class.SQL.SQLTools.IsTempTable(sName, sqlData);
            StringBuilder fieldsOutputBuilder = new StringBuilder();

            if (isTemp)
            {
                sCleanedTableName = Obdalin.Database.Class.SQL.SQLTools.GetSqlObjTempName(sqlTableName, sqlData);
            }
            else
            {
                sCleanedTableName = Obdalin.Database.Class.SQL.SQLTools.GetCleanTableName(sName, sqlData);
            }
            // hTable is reset before any early return, so a caller never keeps a stale handle when
            // creation fails.
            hTable = 0;
            if (mySqlConnection == null)
                return SQL_INVALID_CONNECTION_HANDLE;

            //control
            SQLTable[] lstExisting = _handles.TablesHandles();
            // Only open tables count as a clash; a closed table with the same name or alias does
            // not block creation.
            if (lstExisting.Where(x => x.name == sCleanedTableName && !x.isClose).Count() > 0)
            {
                return SQL_REQUEST_FAILED; //Table name already used
            }

            if (lstExisting.Where(x => x.alias == sAlias && !x.isClose).Count() > 0)
            {
                return 9998; //Alias already used
            }
            
            // The batch drops any existing table, creates its sequence, then creates the table.
            // WB_RECNO's constraint refers to that sequence, so the sequence script must come
            // before CREATE TABLE.
            sSql.Append(string.Format("DROP TABLE IF EXISTS [{0}];", sCleanedTableName));
            sSql.Append(Obdalin.Database.Class.SQL.SQLTools.GetCreateSequenceSQLScript(sCleanedTableName, true));  //Create sequence
            sSql.Append(string.Format( "CREATE TABLE [{0}] (",sCleanedTableName));
           
            // Each definition is "name,type,length,decimals". An entry without exactly four parts,
            // with an empty name, with a WB_ prefix or with a name already seen is skipped rather
            // than rejected.
            sTmp = sFields.Split(';');

            sType = "";
            //Creation sequence of the table
            List<string> lstAlias = new List<string>(); 
            for (i = 0;i < (sTmp.Count());i ++)
            {
                sFieldDef = sTmp[i].Split(',');

                if (sFieldDef == null || sFieldDef.Count() != 4)
                {
                    continue;
                }

                //Skip Empty Field Name
                if (string.IsNullOrEmpty(sFieldDef[0]))
                {
                    continue;
                }
                
                //Skip fieldsNames that stat with WB_
                if(sFieldDef[0].StartsWith("WB_", StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }
                
                //Check if the field alias is already in the field string builder - 
                if(lstAlias.Count > 0 && !string.IsNullOrEmpty(lstAlias.Find(x => x == sFieldDef[0])))
                {
                    continue;
                }

                // The separator depends on how many columns were written, so skipped entries do
                // not emit one.
                if (lstAlias.Count > 0)
                    sSql.Append(", ");


                switch (sFieldDef[1].ToUpper())
                {
                    case "CHARACTER":
                    case "CHAR":
                    case "C":
                        // A zero length becomes 1 so that the column still gets a valid VARCHAR
                        // size, e.g. "NAME,C,0,0" gives VARCHAR(1).
                        if (sFieldDef[2] == "0")
                            sFieldDef[2] = "1";

                        // Lengths are parsed with the invariant culture so the generated DDL does
                        // not depend on the machine locale.
                        if (!int.TryParse(sFieldDef[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int iCharLength))
                        {
                            return SQL_REQUEST_FAILED;
                        }

                        sType = string.Format(CultureInfo.InvariantCulture, "VARCHAR({0})", iCharLength);
                        sDefault = "DEFAULT ''";
                        break;
                    case "NUMERIC":
                    case "N":
                        // For "AMT,N,10,2", precision 10 and scale 2 produce NUMERIC(10,2) with a
                        // default of 0.
                        if (!int.TryParse(sFieldDef[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int iNumPrecision) ||
                            !int.TryParse(sFieldDef[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out int iNumScale))
                        {
                            return SQL_REQUEST_FAILED;
                        }

                        sType = string.Format(CultureInfo.InvariantCulture, "NUMERIC({0},{1})", iNumPrecision, iNumScale);
                        sDefault = "DEFAULT 0";
                        break;
                    case "DATE":
                    case "D":
                        sType = "DATE";
                        sDefault = "";
                        break;
                    case "LOGICAL":
                    case "L":
                        sType = "BIT";
                        sDefault = "";
                        break;
                    case "MEMO":
                    case "M":
                        sType = "VARBINARY(MAX)";
                        sDefault = "";
                        break;
                    default:
                        return SQL_REQUEST_FAILED;
                }

                // The name is recorded only after its type is resolved, so the duplicate check
                // sees only columns already written.
                lstAlias.Add(sFieldDef[0]);
                
                sSql.Append(" " + BracketFieldName(sFieldDef[0]) + " " + sType + " " + sDefault);

                //Add field name to the field output builder 
                if (sFieldDef[0] != "WB_HASH")
                {
                    if (fieldsOutputBuilder.Length > 0)
                        fieldsOutputBuilder.Append(", ");

                    fieldsOutputBuilder.Append(BracketFieldName(sFieldDef[0]));
                }
            }
            // Every table gets the bookkeeping columns. WB_RECNO takes its value from the sequence
            // constraint and is the primary key, which is why caller fields cannot carry record
            // numbers.
            sSql.Append($@", WB_HASH char(64), WB_DELETED BIT, WB_RECNO NUMERIC(8) {Obdalin.Database.Class.SQL.SQLTools.GetConstraintSequenceSQLScript(sCleanedTableName)}, PRIMARY KEY(WB_RECNO)");
            sSql.Append(");");

            if (!Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery(sSql.ToString(), systemSqlConnection))
            {
                return SQL_REQUEST_FAILED;
            }
            // The builder is cleared after the batch runs; everything after this point uses
            // separate commands.
            sSql.Clear();

            //If table is Param, add a read only view with all field but the WB_RECNPL CLUSTERED
            if (sCleanedTableName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                // A schema-bound view needs an explicit column list and two-part names, so the
                // collected field list is used rather than "*".
                if (!Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery( "CREATE VIEW dbo.[PARAM_VIEW] WITH SCHEMABINDING as " +
                    @"SELECT " + fieldsOutputBuilder.ToString() + ", WB_HASH, WB_DELETED, WB_RECNO " +
                    @"FROM dbo.[PARAM]; ", systemSqlConnection))
                {
                    return SQL_REQUEST_FAILED;
                }

                // The unique clustered index on WB_RECNO makes the view indexed. It requires the
                // schema binding above, so the two statements must stay in this order.
                if (!Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery(@"CREATE UNIQUE CLUSTERED INDEX [WB_RECNO_CLUSTERDIDX] ON [dbo].[PARAM_VIEW]([WB_RECNO]);", systemSqlConnection))
                {
                    return SQL_REQUEST_FAILED;
                }
            }

            // The new table is opened on the current connection, so on success hTable holds a live
            // handle just as after an explicit open.
            return SQLOpenTable(GetHandleForActualConnection(), sName, sAlias, 0, 0, 0, 0, 0, ref hTable);
        }

        /// <summary>Wrap a column name in brackets, doubling any closing bracket it contains</summary>
        private static string BracketFieldName(string sFieldName)
        {
            // A name such as "A]B" becomes "[A]]B]", which keeps the closing bracket inside the
            // quoted identifier.
            return "[" + sFieldName.Replace("]", "]]") + "]";
        }

        /// <summary>Get the column number of a specified field name</summary>
        /// <param name="hTable"></param>
        /// <param name="sFieldName"></param>
        /// <param name="iNum"></param>
        /// <returns></returns>
        public int SQLGetFieldNum(int hTable, string sFieldName, ref int iNum)
        {
            SQLTable myTable = null;
            int iRetVal = GetHandleValue(hTable, ref myTable);

            if (iRetVal != 0)
            {
                //somehow handle is not right  
                return iRetVal;
            }

            //Check if the table was closed - if yes reload structure 
            if (myTable._FieldDefinition == null || myTable._FieldDefinition.Count == 0)
            {
                // An empty definition list means the structure is not loaded (for example after a
                // close), so it is reread before the search.
                myTable.ResetFieldDescription(systemSqlConnection, null);
            }

            // FindIndex returns -1 when no name matches, so iNum is 0 for an unknown field and
            // 1-based otherwise. The comparison ignores case and surrounding spaces.
            iNum = myTable._FieldDefinition.FindIndex(fld => fld.fieldName.Trim().ToUpper() == sFieldName.Trim().ToUpper()) + 1;
           
            return 0;
        }

        /// <summary>Move the table's record pointer to the first record in the specified index (or table) order.</summary>
        /// <param name="hObj"></param>
        /// <returns></returns>
        public int SQLGotoTop(int hObj)
        {
            SQLTable myTable = null;
            SQLIndex myIndex = null;
            HandleType hType = HandleType.UNKNOWN;

            int iRetVal = GetHandleValue(hObj, ref myTable, ref myIndex, ref hType);

            if (iRetVal != 0)
            {
                //somehow handle is not right  
                return iRetVal;
            }

            //Flush edited data 
            if (myTable._Fields?.Count() > 0)
            {
                // Pending edits are saved before the pointer moves; otherwise they would stay
                // keyed to a record that is no longer current.
                SQLSaveRecord(myTable.handle);
            }

            //Refresh index collection if new records have been added
            if (myIndex.ActiveQuery.ToRefresh)
            {
                // The refresh happens before the move so that records added since the last load
                // are reachable from the top.
                myIndex.ActiveQuery.RefreshData(myIndex, myTable.sqlNameToRead, myTable.sqlObj.mySqlConnection);
                myIndex.ActiveQuery.ToRefresh = false;
            }

            if (hType == HandleType.TABLE || hType == HandleType.CURSOR)
            {
                // A table or cursor handle always navigates in natural order, whatever index was
                // resolved from the handle.
                myIndex = myTable.naturalOrderIndex;
            }

            if (myIndex == null)
            {
                return SQL_INVALID_INDEX_HANDLE;
            }

            //Goto first element in index query
            myIndex.ActiveQuery.GotoTop();

            //Change current index if different 
            if (!myTable.currentIndex.Equals(myIndex))
            {
                // The table's current query follows the index just used, so later reads go through
                // the same order.
                myTable.CurrentQuery = myIndex.handle;
            }
            return 0;
        }

        /// <summary>Go to Specified record number</summary>
        /// <param name="hTable"></param>
        /// <param name="lRec"></param>
        /// <returns></returns>
        public int SQLGoToRecord(int hTable, int lRec)
        {
            SQLTable myTable = null;
            SQLIndex myIndex = null;
            HandleType hType = HandleType.UNKNOWN;
            int iRetVal = GetHandleValue(hTable, ref myTable, ref myIndex, ref hType);

            if (iRetVal != 0)
            {
                //somehow handle is not right  
                return iRetVal;
            }

            //Flush edited data 
            if (myTable._Fields?.Count() > 0 && lRec != myTable.currentRecno)
            {
                // The counter makes only the outermost call save. A nested call made while a save
                // is running skips the save instead of starting another one.
                Antiflush++;
                if (Antiflush == 1)
                {
                    SQLSaveRecord(myTable.handle);
                }
                Antiflush--;
            }
            
            // Both end flags are cleared first; only the not-found branch sets them again.
            myIndex.ActiveQuery.eof = myIndex.ActiveQuery.bof = false;

            myTable.noCurrentRecord = false;
            //If pointed record is inside current index - reset recordPointerIndex 
            if (myIndex.ActiveQuery.RecnoInScope(lRec))
            {
                myIndex.ActiveQuery.GotoRecno(lRec);
                myTable.gotoRecnoOutsideScope = false;
            }
            //If point record not inside current index - use recno index to retrieve record pointed
            else if (myTable.recnoIndex.ActiveQuery.RecnoInScope(lRec))
            {
                myTable.recnoIndex.ActiveQuery.GotoRecno(lRec);
                myTable.gotoRecnoOutsideScope = true;
                myTable.currentIndex.ActiveQuery.eof = myTable.currentIndex.ActiveQuery.bof = false;
            }
            else
            {
                //Record not any index
                myTable.noCurrentRecord = true;                
                // With no matching record the pointer is placed one past the record count, e.g. 7
                // for 6 records, which is the usual end-of-file position.
                myTable.currentRecno = myTable.recnoIndex.ActiveQuery._lstRecNo.Count() + 1;
                myTable.currentIndex.ActiveQuery.eof = myTable.currentIndex.ActiveQuery.bof = true;

                myTable.noCurrentRecord = true;

            }
            return 0;
        }

        /// <summary>Moves the table's record pointer to the last record in the specified index (or table) order.</summary>
        /// <param name="hObj">Handle of the table or of the index whose order is used.</param>
        /// <returns></returns>
        public int SQLGotoBottom(int hObj)
        {
            SQLTable myTable = null;
            SQLIndex myIndex = null;
            HandleType hType = HandleType.UNKNOWN;

            int iRetVal = GetHandleValue(hObj, ref myTable, ref myIndex, ref hType);

            if (iRetVal != 0)
            {
                return iRetVal;
            }

            if (myIndex == null)
            {
                return SQL_INVALID_INDEX_HANDLE;
            }

            // As in SQLGotoTop, table and cursor handles use the natural order index.
            if (hType == HandleType.TABLE || hType == HandleType.CURSOR)
            {
                myIndex = myTable.naturalOrderIndex;
            }

            //Flush edited data 
            if (myTable._Fields?.Count() > 0)
            {
                // Pending edits are flushed before moving so they are saved against the record
                // they were made on.
                SQLSaveRecord(myTable.handle);
            }

            //Go to last element of current index query
            myIndex.ActiveQuery.GotoBottom();


            if (!myTable.currentIndex.Equals(myIndex))
            {
                myTable.CurrentQuery = myIndex.handle;
            }

            return 0;
        }
        
        /// <summary>Converts a logical field to a boolean value.</summary>
        /// <param name="hTable"></param>
        /// <param name="sFieldName"></param>
        /// <param name="iValue"></param>
        /// <returns></returns>
        public int SQLGetLogical(int hTable, string sFieldName, ref int iValue)
        {
            object oTmp;
            int iType = 0;
            SQLTable myTable = null;
            SQLIndex myIndex = null;
            
            int iRetVal = GetHandleValue(hTable, ref myTable, ref myIndex);

            if (iRetVal != 0)
            {
                return iRetVal;
            }

            if (myIndex == null)
            {
                return SQL_INVALID_INDEX_HANDLE;
            }

            SQLGetFieldType(hTable, sFieldName, ref iType);

            if (iType != 1)
            {
                return SQL_INVALID_FIELD_TYPE;
            }


            // Handle is valid, now let's see if there is a current record in this table
            if (myTable.noCurrentRecord)
            {
                return SQL_NO_CURRENT_RECORD;
            }

            // If the current record is outside the active index scope, values are read through the
            // record-number index instead.
            if (!myTable.currentIndex.ActiveQuery.RecnoInScope(myTable.currentRecno))
            {
                myIndex = myTable.recnoIndex;
            }

            if (myIndex.ActiveQuery.GetRecNo() == 0)
            {
                return SQL_INVALID_RECORD_NUMBER;
            }

            try
            {
                // An edited, unsaved value in the table's field buffer takes precedence over the
                // value held by the query.
                if (!string.IsNullOrWhiteSpace(myTable.GetField(myTable.currentRecno.ToString(), sFieldName).fieldName))
                {
                    oTmp = myTable.GetField(myTable.currentRecno.ToString(), sFieldName).fieldBoolValue;
                }
                else
                {
                    oTmp = myIndex.ActiveQuery.GetFieldValue(sFieldName);
                }

                // Null and DBNull both read as false (0).
                if (oTmp == null)
                {
                    iValue = 0;
                }
                else if (oTmp is DBNull)
                {
                    iValue = 0;
                }
                else
                {
                    iValue = (bool)oTmp ? 1 : 0; ;
                }
                return 0;
            }
            catch (Exception)
            {
                // Any conversion or lookup failure is reported as not found rather than thrown.
                return SQL_NOT_FOUND;
            }
        }

        /// <summary>Converts a field to a short value.</summary>
        /// <param name="hTable"></param>
        /// <param name="sFieldName"></param>
        /// <param name="iValue"></param>
        /// <returns></returns>
        public int SQLGetShort(int hTable, string sFieldName, ref int iValue)
        {
            object oTmp;
            SQLTable myTable = null;
            SQLIndex myIndex = null;
            
            int iRetVal = GetHandleValue(hTable, ref myTable, ref myIndex);

            if (iRetVal != 0)
            {
                return iRetVal;
            }

            if (myIndex == null)
            {
                return SQL_INVALID_INDEX_HANDLE;
            }

            // Handle is valid, now let's see if there is a current record in this table
            if (myTable.noCurrentRecord)
            {
                return SQL_NO_CURRENT_RECORD;
            }

            if (!myTable.currentIndex.ActiveQuery.RecnoInScope(myTable.currentRecno))
            {
                myIndex = myTable.recnoIndex;
            }

            if (myIndex.ActiveQuery.GetRecNo() == 0)
            {
                return SQL_INVALID_RECORD_NUMBER;
            }
            
            // The buffered edit wins over the stored value, as in the other getters.
            if (!string.IsNullOrWhiteSpace(myTable.GetField(myTable.currentRecno.ToString(), sFieldName).fieldName))
            {
                oTmp = myTable.GetField(myTable.currentRecno.ToString(), sFieldName).fieldDecimal;
            }
            else
            {
                oTmp = myIndex.ActiveQuery.GetFieldValue(sFieldName);
            }
                
            if (oTmp == null)
            {
                iValue = 0;
            }
            else
            {
                // A value that is not a whole number, such as "12.50", leaves iValue at 0 and
                // still returns success.
                if (!int.TryParse(oTmp.ToString(), out iValue) && decimal.TryParse(oTmp.ToString(), out decimal dValue) && dValue == decimal.Truncate(dValue) && dValue >= int.MinValue && dValue <= int.MaxValue)
                    iValue = (int)dValue;
            }
            
            return 0;
        }

        /// <summary>Converts a field to a long value.</summary>
        /// <param name="hTable"></param>
        /// <param name="sFieldName"></param>
        /// <param name="lValue"></param>
        /// <returns></returns>
        public int SQLGetint(int hTable, string sFieldName, ref int lValue)
        {
            object oTmp;
            SQLTable myTable = null;
            SQLIndex myIndex = null;
            
            int iRetVal = GetHandleValue(hTable, ref myTable, ref myIndex);

            if (iRetVal != 0)
            {
                return iRetVal;
            }

            if (myIndex == null)
            {
                return SQL_INVALID_INDEX_HANDLE;
            }

            // Handle is valid, now let's see if there is a current record in this table
            if (myTable.noCurrentRecord)
            {
                return SQL_NO_CURRENT_RECORD;
            }

            if (!myTable.currentIndex.ActiveQuery.RecnoInScope(myTable.currentRecno))
            {
                myIndex = myTable.recnoIndex;
            }

            if (myIndex.ActiveQuery.GetRecNo() == 0)
            {
                return SQL_INVALID_RECORD_NUMBER;
            }

            if (!string.IsNullOrWhiteSpace(myTable.GetField(myTable.currentRecno.ToString(), sFieldName).fieldName))
            {
                oTmp = myTable.GetField(myTable.currentRecno.ToString(), sFieldName).fieldDecimal;
            }
            else
            {
                oTmp = myIndex.ActiveQuery.GetFieldValue(sFieldName);
            }
            if (oTmp == null)
            {
                lValue = 0;
            }
            else
            {
                // A value that is not a whole number leaves lValue at 0 and still returns
                // success.
                if (!int.TryParse(oTmp.ToString(), out lValue) && decimal.TryParse(oTmp.ToString(), out decimal dValue) && dValue == decimal.Truncate(dValue) && dValue >= int.MinValue && dValue <= int.MaxValue)
                    lValue = (int)dValue;
            }
            
            return 0;
        }

        /// <summary>Convert from the selected string format to the default format for use in AdsPutString, AdsGetString, and AdsStrCmp. </summary>
        /// <param name="hTable"></param>
        /// <param name="sFieldName"></param>
        /// <param name="sBuffer"></param>
        /// <param name="lLen"></param>
        /// <param name="iOption">An option specifying how String data is to be stored from or retrieved from the index or table.</param>
        /// <returns></returns>
        public int SQLGetString(int hTable, string sFieldName, ref string sBuffer, ref int lLen, int iOption)
        {
            try
            {
                string tmpString;
                object tmpObject;

                int iRetVal = 0;
                SQLTable myTable = null;
                SQLIndex myIndex = null;

                iRetVal = GetHandleValue(hTable, ref myTable, ref myIndex);

                if (iRetVal != 0)
                {
                    //somehow handle is not right  
                    return iRetVal;
                }


                // PARAM reads after a seek are served from the Params cache, except through the
                // PARAMRO alias, which reads like any other table.
                if (myTable.fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase) && SeekedParamFlag && !myTable.alias.Equals("PARAMRO"))
                {
                    if (string.IsNullOrWhiteSpace(SeekedParam) || Params.Count == 0 || !Params.Keys.Contains(SeekedParam))
                    {
                        sBuffer = "";
                        lLen = 0;
                    }
                    else
                    {
                        //In ADS Handling Notes.  The ADSParam seek mechanism provides a :X method where X defines the field length of the return value. It has been decided that we will not support this Seek option in WB Data. 
                        if (SeekedParam.TrimEnd().EndsWith("MATCHNUMBER", StringComparison.InvariantCultureIgnoreCase) && sFieldName.Equals("VALUE", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // MATCHNUMBER entries are read from the view, filtered on both the
                            // seeked key and the current record, with parameters instead of
                            // concatenated values.
                            SqlCommand paramParamMatchNumberCommand = new SqlCommand(@"SELECT TOP 1 [value] FROM [param_view] WHERE [IDIDX] = @ididx AND WB_RECNO = @recno", systemSqlConnection);
                            paramParamMatchNumberCommand.Parameters.AddWithValue("@ididx", SeekedParam);
                            paramParamMatchNumberCommand.Parameters.AddWithValue("@recno", myTable.currentRecno);

                            tmpString = paramParamMatchNumberCommand.ExecuteScalar()?.ToString() ?? string.Empty;

                            // VALUE holds at most 250 characters, the same limit the cached branch
                            // applies.
                            if (tmpString.Length > 250)
                            {
                                tmpString = tmpString.Substring(0, 250);
                            }
                        }
                        else if (sFieldName.Equals("VALUEEXT"))
                        {
                            // Long values are split at 250 characters. For a 300-character value,
                            // VALUE returns the first 250 and VALUEEXT returns the remaining 50.
                            if (Params[SeekedParam].value.Length > 250)
                            {
                                tmpString = Params[SeekedParam].value.Substring(250);
                            }
                            else
                            {
                                tmpString = "";
                            }

                        }
                        else if (Params[SeekedParam].value.Length > 250)
                        {
                            tmpString = Params[SeekedParam].value.Substring(0, 250);
                        }
                        else
                        {
                            tmpString = Params[SeekedParam].value;
                        }

                        // The PARAM branch always trims, whatever iOption asks for.
                        sBuffer = tmpString.Trim();
                        lLen = sBuffer.Length;
                    }


                    return 0;
                }

                // Handle is valid, now let's see if there is a current record in this table
                if (myTable.noCurrentRecord)
                {
                    return SQL_NO_CURRENT_RECORD;
                }

                // If the record is outside the current index scope, the record-number index is
                // used.
                if (!myTable.currentIndex.ActiveQuery.RecnoInScope(myTable.currentRecno))
                {
                    myIndex = myTable.recnoIndex;
                }
                

                SQLFields fld = myTable.GetField(myTable.currentRecno.ToString(), sFieldName);

                if (!string.IsNullOrWhiteSpace(fld.fieldName))
                {
                    if (fld.GetAdsType() == AdsFieldType.DATE && fld.fieldDateValue.HasValue)
                    {
                        tmpObject = fld.fieldDateValue.Value;
                    }
                    else
                    {
                        tmpObject = fld.fieldValueString;
                    }
                }
                else
                {
                    // Only the unnamed index is refreshed here. After the refresh the pointer is
                    // put back on the same record, and the refresh can leave the table without
                    // one.
                    if (string.IsNullOrEmpty(myIndex.Name) && myIndex.ActiveQuery.ToRefresh)
                    {
                        myIndex.ActiveQuery.RefreshData(myIndex, myTable.sqlNameToRead, myTable.sqlObj.mySqlConnection);
                        myIndex.ActiveQuery.GotoRecno(myTable.currentRecno);

                        if (myTable.noCurrentRecord)
                        {
                            return SQL_NO_CURRENT_RECORD;
                        }
                    }

                    tmpObject = myIndex.ActiveQuery.GetFieldValue(sFieldName);
                }


                //For empty object must send a char and not <empty>  
                if (string.IsNullOrEmpty(Convert.ToString(tmpObject)))
                {
                    // An empty value comes back as spaces the length of the field rather than as
                    // an empty string.
                    tmpString = "".PadLeft(fld.fieldLength);
                }
                else if (tmpObject is DateTime)
                {
                    // Dates are returned as eight digits, e.g. 5 March 2024 gives "20240305".
                    tmpString = ((DateTime)tmpObject).ToString("yyyyMMdd");
                }
                else
                {
                    tmpString = tmpObject.ToString();
                    tmpString = Obdalin.Database.Class.SQL.SQLTools.formatDBFStringToSQL(tmpString);
                }

                switch (iOption)
                {
                    case (int)AdsGetStringOptions.ADS_LTRIM:
                        tmpString = tmpString.TrimStart();
                        break;
                    case (int)AdsGetStringOptions.ADS_RTRIM:
                        tmpString = tmpString.TrimEnd();
                        break;
                    case (int)AdsGetStringOptions.ADS_TRIM:
                        tmpString = tmpString.Trim();
                        break;
                    default:
                    case (int)AdsGetStringOptions.ADS_NONE:
                        // ADS_NONE and unknown options pad to the defined field length. A field
                        // missing from the definition pads to 0, which leaves the text unchanged.
                        tmpString = tmpString.PadRight(myTable.fieldDefinition.FirstOrDefault(x => x.fieldName.Equals(sFieldName, StringComparison.InvariantCultureIgnoreCase))?.fieldLength ?? default, ' ');
                        break;
                }

                lLen = tmpString.Length;
                sBuffer = tmpString;
                return 0;

            }
            catch (Exception)
            {

                // Any exception is reported as not found, with the buffers left as they were.
                return SQL_NOT_FOUND;
            }
        }

        /// <summary>Gets the ord num i.e. The N° of Record in the current filter of the current index depending on Filter used</summary>
        /// <param name="hIndex"></param>
        /// <param name="filterOption"></param>
        /// <param name="puKey"></param>
        /// <returns></returns>
        public int SQLGetKeyNum(int hIndex, int filterOption, ref int puKey)
        {
            SQLTable myTable = null;
            SQLIndex myIndex = null;
            
            int iRetVal = GetHandleValue(hIndex, ref myTable, ref myIndex);

            if (iRetVal != 0)
            {
                //somehow handle is not right  
                return iRetVal;
            }

            //Verify valid filter otpion
            if (string.IsNullOrEmpty(Enum.GetName(typeof(FilterOption), filterOption)))
            {
                return SQL_INVALID_FILTER_OPTION;
            }
            
            //Adjust index position
            if (myIndex.ActiveQuery.GetRecNo() != myTable.currentRecno)
            {
                // The index pointer is synchronised with the table's record before its position is
                // read.
                myIndex.ActiveQuery.GotoRecno(myTable.currentRecno);
            }

            //No current record
            if (myTable.noCurrentRecord || myTable.gotoRecnoOutsideScope) 
            {
                puKey = 0;
                return 0;
            }

            if (filterOption == (int)FilterOption.ADS_CURRENTORDER || filterOption == (int)FilterOption.ADS_RESPECTFILTERS || filterOption == (int)FilterOption.ADS_RESPECTSCOPES)
            {
                // The query position is zero-based, so the first key is reported as 1.
                puKey = myIndex.ActiveQuery.GetCurrentElementIndex() +1 ;
            }
            else
            {
                puKey = 0;
            }

            return 0;
        }

        /// <summary>Identifies the current record number controlled by the given table.</summary>
        /// <param name="hTable"></param>
        /// <param name="iFilterOption"></param>
        /// <param name="lRec"></param>
        /// <returns>
        ///     5005	The supplied plRec is too small to hold the requested data.
        ///     5013	The specified option parameter value is not one of the allowed possibilities.
        ///     5022	There is no current record in the table.
        ///     5023	The specified table handle (hTable) is NULL or invalid.
        /// </returns>
        public int SQLGetRecordNum(int hTable, AdsFilterOptions iFilterOption, ref int lRec)
        {
            return SQLGetRecordNum(hTable, (int)iFilterOption, ref lRec);
        }

        /// <summary>Identifies the current record number controlled by the given table.</summary>
        /// <param name="hTable"></param>
        /// <param name="iFilterOption"></param>
        /// <param name="lRec"></param>
        /// <returns>
        ///     5005	The supplied plRec is too small to hold the requested data.
        ///     5013	The specified option parameter value is not one of the allowed possibilities.
        ///     5022	There is no current record in the table.
        ///     5023	The specified table handle (hTable) is NULL or invalid.
        /// </returns>
        public int SQLGetRecordNum(int hTable, int iFilterOption, ref int lRec)
        {
            int iRetVal = 0;

            SQLTable myTable = null;
            SQLIndex myIndex = null;
            
            iRetVal = GetHandleValue(hTable, ref myTable, ref myIndex);

            if (iRetVal != 0)
            {
                //somehow handle is not right  
                return iRetVal;
            }

            lRec = myTable.currentRecno;

            // A negative record number means a new record exists only in memory. Reading its
            // number inserts the row, and the database assigns WB_RECNO.
            if(lRec < 0) //Create New record
            {
                StringBuilder sbFields = new StringBuilder();
                StringBuilder sbValues = new StringBuilder();

                foreach(SQLFields fld in myTable.fieldDefinition)
                {
                    //Computed Field
                    if (fld.isComputed || fld.fieldName.StartsWith("WB_", StringComparison.InvariantCultureIgnoreCase))
                        continue;
                    
                    if (sbFields.Length > 0)
                    {
                        sbFields.Append(",");
                        sbValues.Append(",");                      
                    }

                    sbFields.Append($@"[{fld.fieldName}]");
                    switch (fld.GetAdsType())
                    {
                        case AdsFieldType.LOGICAL:
                        case AdsFieldType.DATE:
                            // Logical and date columns start as NULL, which the getters read as
                            // false and as an empty date.
                            sbValues.Append("NULL");
                            break;
                        case AdsFieldType.NUMERIC:
                        case AdsFieldType.DOUBLE:
                        case AdsFieldType.INTEGER:
                        case AdsFieldType.SHORTINT:
                            sbValues.Append(fld.GetDefaultValue());
                            break;
                        case AdsFieldType.MEMO:
                            // Memo columns start as an empty binary value rather than NULL.
                            sbValues.Append($@"CONVERT(varbinary,0x)");
                            break;
                        default:
                            //for char and varchar
                            sbValues.Append($@"'{fld.GetDefaultValue()}'");
                            break;
                    }
                    
                }
                // The insert runs inside the current transaction, and OUTPUT returns the new
                // WB_RECNO in the same round trip.
                DbCommand cmd = new SqlCommand($@"INSERT INTO [{ myTable.sqlName}]({sbFields.ToString()}) OUTPUT Inserted.WB_RECNO VALUES ({sbValues.ToString()}) ", mySqlConnection, mySqlTransaction);
                object retVal = cmd.ExecuteScalar();

                if (int.TryParse(retVal.ToString(), out lRec))
                {
                    //const declaration and table creation are not added at this time : and thus new row are not properly initialised as far as Fields are concerned
                    //Should look if it would be better to put initialisation in place when line are added such as in here. 
                    //That is the diffrence between memory row (record is entered at a specific spot in the memory container) and SQL (Row order is defined by user)
                    //In SQL - Records are added in the table at the right place and are saved on the spot. 

                    //Update Fields index to use recno
                    foreach (var item in myTable._Fields.Fields.Where(x => x.Key.StartsWith("-1")).ToArray())
                    {
                        myTable._Fields.Add(item.Key.Replace("-1", lRec.ToString()), item.Value);
                        myTable._Fields.Fields.Remove(item.Key);
                    }

                    // The new row is not placed in the active order, so the table is marked as
                    // pointing outside its scope.
                    myTable.currentRecno = lRec;
                    myTable.gotoRecnoOutsideScope = true;
                    //Get record back into all "cursors"
                    myTable.recnoIndex.ActiveQuery._lstRecNo.Add(lRec, myTable.recnoIndex.ActiveQuery._lstRecNo.Count());
                    myTable.recnoIndex.ActiveQuery._LastRecnoKey = lRec;

                    myTable.naturalOrderIndex.ActiveQuery._lstRecNo.Add(lRec, myTable.naturalOrderIndex.ActiveQuery._lstRecNo.Count());
                    myTable.naturalOrderIndex.ActiveQuery._LastRecnoKey = lRec;

                }
                else
                {
                    return SQL_ALLOCATION_FAILED;
                }
            }
            return 0;
        }
        
        public int SQLSetJulian(int handle, string field, int dateJulian)
        {
            SQLTable myTable = null;

            int iRetVal = GetHandleValue(handle, ref myTable);

            if (iRetVal != 0)
            {
                return iRetVal;
            }
            //Control 
            SQLFields fld = myTable._FieldDefinition.Find(x => x.fieldName.ToLower() == field.ToLower());

            if (fld == null)
                return SQL_INVALID_FIELDNAME;


            //Conversion
            //The Julian date when written as an integer is composed of seven digits beginning with a four digit component for the year followed by a three digit component for the day of the year. In this system, January 1 is taken as day 001 so that December 31 is either day 365 or day 366 depending upon whether or not the year in question is a leap year.
            int iYear = Convert.ToInt32(dateJulian.ToString().Substring(0, 4));
            int iDay = Convert.ToInt32(dateJulian.ToString().Substring(4));

            DateTime date = new JulianCalendar().AddDays(new DateTime(iYear, 1, 1), iDay - 1);

            // The date is written through SQLSetDate, so that method's validation and buffering
            // apply.
            return SQLSetDate(myTable.handle, field, date.ToString(), date.ToString().Length);
        }
        
        /// <summary>Get the value of the field in iYYYYMMDD format</summary>
        /// <returns>
        ///5005	The supplied buffer is too small to hold the requested data.
        ///5014	The specified index handle (hIndex) is invalid.
        ///5022	There is no current record in the table.
        ///5023	The specified table handle (hTable) is NULL or invalid.
        ///5068	There is no current record to be retrieved/changed.
        /// </returns>
        public int SQLGetDate(int hTable, string sFieldName, ref string sBuffer, ref int iLen)
        {
            string sTmp;
            int iType = -1;

            DateTime? curValue;
            
            object fldVal;
            SQLTable myTable = null;
            SQLIndex myIndex = null;

            int iRetVal = GetHandleValue(hTable, ref myTable, ref myIndex);

            if (iRetVal != 0)
            {
                return iRetVal;
            }

            if (myIndex == null)
            {
                return SQL_INVALID_INDEX_HANDLE;
            }

            SQLGetFieldType(hTable, sFieldName, ref iType);

            if (iType != 3)
            {
                return SQL_INVALID_FIELD_TYPE;
            }

            // Handle is valid, now let's see if there is a current record in this table
            if (myTable.noCurrentRecord)
            {
                return SQL_NO_CURRENT_RECORD;
            }

            if (!myTable.currentIndex.ActiveQuery.RecnoInScope(myTable.currentRecno))
            {
                myIndex = myTable.recnoIndex;
            }

            if (myIndex.ActiveQuery.GetRecNo() == 0)
            {
                return SQL_INVALID_RECORD_NUMBER;
            }
            
            // An unsaved buffered date takes precedence over the stored one.
            if (!string.IsNullOrWhiteSpace(myTable.GetField(myTable.currentRecno.ToString(), sFieldName).fieldName))
            {
                fldVal = myTable.GetField(myTable.currentRecno.ToString(), sFieldName).fieldDateValue;
            }
            else
            {
                fldVal = myIndex.ActiveQuery.GetFieldValue(sFieldName);
            }

            // Null and DBNull both give an empty string, which passes any buffer length.
            if (fldVal == null || fldVal is DBNull)
            {
                sTmp = "";
            }
            else
            {
                if (fldVal is DateTime || fldVal is DateTime?)
                {
                    curValue = ((DateTime?)fldVal);
                }
                else
                {
                    sTmp = Convert.ToString(fldVal);
                    // A value that cannot be parsed yields DateTime.MinValue.
                    DateTime.TryParse(sTmp, out DateTime parsedDate);
                    curValue = parsedDate;
                }

                // Without a configured format, "YYYY-MM-DD" is used and stored back into
                // DateFormat.
                DateFormat = string.IsNullOrEmpty(DateFormat) ? "YYYY-MM-DD" : DateFormat;

                // Upper-case D and Y become .NET day and year specifiers, then dashes become
                // slashes. The default turns 5 March 2024 into "2024/03/05".
                sTmp = curValue.Value.ToString(DateFormat.Replace("D", "d").Replace("Y", "y")).Replace("-","/");

            }


            // iLen is the caller's buffer size on input and the returned length on output.
            if (sTmp.Trim().Length > iLen)
            {
                return SQL_INSUFFICIENT_BUFFER;
            }

            iLen = sTmp.Length;
            sBuffer = sTmp;            

            return 0;
        }

        /// <summary>Verify That the size of the pased payload is enough to store the values to be retrieved - Thuis can be used to check if the buffer contains fields or just the count 
        /// of fields the buffer has to be large enough.
        /// </summary>
        /// <param name="iArrayLen"></param>
        /// <param name="ahTable"></param>
        /// <returns>
        ///     5005	The supplied buffer is too small to hold the requested data.
        /// </returns>
        public int SQLGetAllTables(ref int iArrayLen, int[] ahTable)
        {

            // Only open tables and cursors are listed.
            List<Handle.Handle> lstTables = _handles.FindAll(x => (x.type == HandleType.TABLE || x.type == HandleType.CURSOR) && !x.GetValue<SQLTable>().isClose);
            
            for (int i = 0; i < ahTable.Length; i++)
            {
                if (i < lstTables.Count)
                {
                    ahTable[i] = lstTables[i].handle;
                }
                else
                {
                    ahTable[i] = 0;
                }
            }

            // The count is returned even when no slots were written, so a caller can pass a small
            // array to learn the size first.
            iArrayLen = lstTables.Count;

            return 0;
        }

        /// <summary>Get the alias of the designated table.</summary>
        /// <param name="hTable"></param>
        /// <param name="sAlias"></param>
        /// <param name="iLen"></param>
        /// <returns></returns>
        public int SQLGetTableAlias(int hTable, ref string sAlias, ref int iLen)
        {
            SQLTable myTable = null;
            int iRetVal = GetHandleValue(hTable, ref myTable);

            if (iRetVal != 0)
            {
                return iRetVal;
            }
            
            // When no alias is set, the table name is returned.
            sAlias = myTable?.alias ?? myTable.name;
            iLen = sAlias.Length;
            return 0;
        }

        /// <summary>Get the file handle for a given table name.</summary>
        /// <param name="sName"></param>
        /// <param name="hTable"></param>
        /// <returns></returns>
        public int SQLGetTableHandle(string sName, ref int hTable)
        {
            // Names match exactly, including case, and only open tables are considered.
            var returnedTable = _handles.TablesHandles().Where(x => x.name == sName && !x.isClose);

            if (returnedTable.Count() == 0)
            {
                return SQL_NOT_FOUND;
            }

            // When more than one open table has the name, the last match in the handle list is
            // returned.
            hTable = returnedTable.Last().handle;

            return 0;
        }

        /// <summary>Retrieve handles to all of the indexes that are associated with an open table.</summary>
        /// <param name="hTable"></param>
        /// <param name="ahIndex"></param>
        /// <param name="iArrayLeng"></param>
        /// <returns></returns>
        public int SQLGetAllIndexes(int hTable, ref int[] ahIndex, ref int iArrayLeng)
        {
            SQLTable myTable = null;
            GetHandleValue(hTable, ref myTable);

            if (myTable == null)
            {
                return SQL_INVALID_TABLE_HANDLE;
            }

        
            // Only named indexes of this table are listed; the unnamed internal orders are
            // excluded.
            List<Handle.Handle> hndIdx = _handles.FindAll(x => x.type == HandleType.INDEX_ORDER && x.GetValue<SQLIndex>().HTable == hTable && !string.IsNullOrEmpty(x.GetValue<SQLIndex>().Name));
        
            // The list is sorted by handle so that the order is stable from call to call.
            hndIdx.Sort((x,y) => x.handle.CompareTo(y.handle));

            Handle.Handle[] aHidx = hndIdx.ToArray();

            // A buffer that is too small fails before anything is written, so ahIndex is left
            // unchanged.
            if (aHidx.Count() > ahIndex.Length)
            {
                return SQL_INSUFFICIENT_BUFFER;
            }

            iArrayLeng = aHidx.Count(); 

            // Slots beyond the returned count are set to 0 so that no earlier handles remain in
            // the array.
            for (int i = 0; i < ahIndex.Count(); i++)
            {
                if (i < iArrayLeng)
                {
                    ahIndex[i] = aHidx[i].handle;
                }
                else
                {
                    ahIndex[i] = 0;
                }
            }
            aHidx = null;
            hndIdx = null ;

            return 0;
        }
     #endregion GENERAL_FUNCTIONS

    }
}
