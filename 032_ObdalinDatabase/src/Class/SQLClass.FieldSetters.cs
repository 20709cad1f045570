/*
 * Writes, reads and describes field values through integer handles, and drives prepared
 * statements. Each typed setter first checks whether the handle is a statement; if so, the value
 * is added to it as a text parameter. Otherwise the setter resolves the table and index, loads
 * field definitions on first use and ignores names the table doesn't define. It then either runs
 * an immediate UPDATE on the current WB_RECNO or buffers the value on the table, copies it into
 * the index's active query and registers the table with the transaction. The memo readers look for
 * a buffered value first and fall back to the query's copy.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Delegate;

namespace Obdalin.Database.Class
{
    public partial class SQLClass
    {

        /// <summary>
        /// Writes a double into the named field of the current record, or adds it as a parameter
        /// when the handle is a statement. It returns 0 when the field is unknown, 999999 when the
        /// UPDATE affects a row count other than one, and otherwise the code from handle
        /// resolution.
        /// </summary>
        public int SQLSetDouble(int hObj, string sFieldName, double iValue)
        {
            Obdalin.Database.Class.SQL.SQLFields fld;

            // Statement handles need no table or record, so the value is only stored as a
            // parameter and the method returns at once.
            Handle.Handle handleToSet = _handles.GetHandle(hObj);
            if (handleToSet.type == HandleType.STATEMENT)
            {
                handleToSet.GetValue<SQLStatement>().AddParam(ParamType.DOUBLE, sFieldName, iValue.ToString());
                return 0;
            }
            SQLTable mytable = null;
            SQLIndex myindex = null;
            // GetHandleValue fills both the table and its index; any nonzero code is passed back
            // unchanged before either is used.
            int iRet = GetHandleValue(hObj, ref mytable, ref myindex);
            if (iRet != 0)
            {
                return iRet;
            }
            // Field definitions are loaded lazily on first use, from the system connection rather
            // than the working one.
            if (mytable._FieldDefinition == null)
            {
                mytable.ResetFieldDescription(systemSqlConnection, null);
            }
            bool fieldDefinitionExist = false;

            // The match ignores case, so "amount" finds a field defined as "AMOUNT".
            if (mytable._FieldDefinition.Any(field => field.fieldName.ToUpper() == sFieldName.ToUpper()))
            {
                fieldDefinitionExist = true;
            }

            // An undefined field counts as success: nothing is written and no error code is
            // produced.
            if (!fieldDefinitionExist)
                return 0;

            int recno = mytable.currentRecno;

            // With OptimizedPut off and no record being appended, the change goes straight to the
            // server. In every other case it is buffered on the table.
            if (!OptimizedPut  && !mytable.AddRecord)
            {
                // Invariant culture keeps the decimal point in the SQL text, so 1234.5 is written
                // as 1234.5 even under a culture that uses a comma. The command joins the open
                // transaction.
                using (var cmd = new SqlCommand($"UPDATE {"\"" + mytable.sqlName + "\""} SET {sFieldName}={iValue.ToString(System.Globalization.CultureInfo.InvariantCulture)} Where WB_RECNO={recno}", (SqlConnection)mySqlConnection, mySqlTransaction))
                {
                    int nRow = cmd.ExecuteNonQuery();
                    // A key of WB_RECNO should match exactly one row, so zero or several rows both
                    // give 999999.
                    if (nRow != 1)
                        return 999999;
                }
            }
            else
            {
                // Buffered path: the value is held as a pending field on the table, keyed by
                // record number.
                fld = new SQLFields
                {
                    fieldName = sFieldName,
                    fieldType = "DOUBLE",
                    fieldDoubleValue = iValue
                };
                // The record number is passed as a string key, so later reads must look it up with
                // the same text form.
                mytable.AddFields(fld, recno.ToString(), sFieldName);

                // The active query's cached row is updated only when the record number is
                // positive, the query holds rows and the record is inside its scope. Reads through
                // the query then see the new value before it is saved.
                if (recno > 0 && myindex.ActiveQuery.nbrRecord > 0)
                    if (myindex.ActiveQuery.RecnoInScope(recno))
                        myindex.ActiveQuery.SetFieldValue(sFieldName, fld.fieldDoubleValue);

                // Registers the table alias so the buffered change is included when the
                // transaction is processed.
                AddTableInTansaction(mytable.alias);
            }
            return 0;
        }

        /// <summary>
        /// Same flow as SQLSetDouble for a short integer. The buffered copy is tagged "LONG" and
        /// stored in the double slot.
        /// </summary>
        public int SQLSetShort(int hObj, string sFieldName, int iValue)
        {
            Obdalin.Database.Class.SQL.SQLFields fld;

            Handle.Handle handleToSet = _handles.GetHandle(hObj);
            if (handleToSet.type == HandleType.STATEMENT)
            {
                handleToSet.GetValue<SQLStatement>().AddParam(ParamType.SHORT, sFieldName, iValue.ToString());
                return 0;
            }

            SQLTable mytable = null;
            SQLIndex myindex = null;
            
            int iRet = GetHandleValue(hObj, ref mytable, ref myindex);
            if (iRet != 0)
            {
                return iRet;
            }
            if (mytable._FieldDefinition == null)
            {
                mytable.ResetFieldDescription(systemSqlConnection, null);
            }
            bool fieldDefinitionExist = false;

            if ( mytable._FieldDefinition.Any(field => field.fieldName.ToUpper() == sFieldName.ToUpper()))
            {
                fieldDefinitionExist = true;
            }
      
            if (!fieldDefinitionExist)
                return 0;

            int recno = mytable.currentRecno;

            if (!OptimizedPut && !mytable.AddRecord)
            {
                // Here the integer is placed in the SQL text as it is, and its string form never
                // contains a decimal separator.
                using (var cmd = new SqlCommand($"UPDATE {mytable.sqlName} SET {sFieldName}={iValue} Where WB_RECNO={recno}", (SqlConnection)mySqlConnection,  mySqlTransaction))
                {
                    int nRow = cmd.ExecuteNonQuery();
                    if (nRow != 1)
                        return 999999;
                }
            }
            else
            {
                // Short values share the LONG tag and the numeric double slot, so readers of
                // buffered fields see no separate short type.
                fld = new SQLFields
                {
                    fieldName = sFieldName,
                    fieldType = "LONG",
                    fieldDoubleValue = iValue
                };
                mytable.AddFields(fld, recno.ToString(), sFieldName);

                if (recno > 0 && myindex.ActiveQuery.nbrRecord > 0)
                    if (myindex.ActiveQuery.RecnoInScope(recno))
                        myindex.ActiveQuery.SetFieldValue(sFieldName, fld.fieldDoubleValue);

                AddTableInTansaction(mytable.alias);
            }

            return 0;
        }

        /// <summary>
        /// Writes a long integer with the same statement/UPDATE/buffer flow. A long converts to
        /// double exactly only up to 2^53, which is the limit for values buffered in
        /// fieldDoubleValue.
        /// </summary>
        public int SQLSetLong(int hObj, string sFieldName, long iValue)
        {
            Obdalin.Database.Class.SQL.SQLFields fld;

            Handle.Handle handleToSet = _handles.GetHandle(hObj);
            if (handleToSet.type == HandleType.STATEMENT)
            {
                handleToSet.GetValue<SQLStatement>().AddParam(ParamType.LONG, sFieldName, iValue.ToString());
                return 0;
            }

            SQLTable mytable = null;
            SQLIndex myindex = null;

            int iRet = GetHandleValue(hObj, ref mytable, ref myindex);
            if (iRet != 0)
            {
                return iRet;
            }

            if (mytable._FieldDefinition == null)
            {
                mytable.ResetFieldDescription(systemSqlConnection, null);
            }
            bool fieldDefinitionExist = false;
            
            if (mytable._FieldDefinition.Any(field => field.fieldName.ToUpper() == sFieldName.ToUpper()))
            {
                fieldDefinitionExist = true;
            }
            if (!fieldDefinitionExist)
                return 0;



            if (!OptimizedPut && !mytable.AddRecord)
            {
                // The WHERE clause reads currentRecno directly, because the local recno is only
                // taken in the buffered branch.
                using (var cmd = new SqlCommand($"UPDATE  {"\"" + mytable.sqlName + "\""} SET {sFieldName}={iValue} Where WB_RECNO={mytable.currentRecno}", (SqlConnection)mySqlConnection, mySqlTransaction))
                {
                    int nRow = cmd.ExecuteNonQuery();
                    if (nRow != 1)
                        return 999999;
                }
            }
            else
            {
                int recno = mytable.currentRecno;
               
                fld = new SQLFields
                {
                    fieldName = sFieldName,
                    fieldType = "LONG",
                    fieldDoubleValue = iValue
                };
                mytable.AddFields(fld, recno.ToString(), sFieldName);
                if (recno > 0 && myindex.ActiveQuery.nbrRecord > 0)
                    if (myindex.ActiveQuery.RecnoInScope(recno))
                        myindex.ActiveQuery.SetFieldValue(sFieldName, fld.fieldDoubleValue);

                AddTableInTansaction(mytable.alias);
            }

            return 0;
        }

        /// <summary>
        /// Writes a logical value given as an int. The UPDATE sends the integer as it is, while the
        /// buffered copy is converted to bool.
        /// </summary>
        public int SQLSetLogical(int hObj, string sFieldName, int iValue)
        {
            Obdalin.Database.Class.SQL.SQLFields fld;

            Handle.Handle handleToSet = _handles.GetHandle(hObj);
            if (handleToSet.type == HandleType.STATEMENT)
            {
                handleToSet.GetValue<SQLStatement>().AddParam(ParamType.LOGICAL, sFieldName, iValue.ToString());
                return 0;
            }

            SQLTable mytable = null;
            SQLIndex myindex = null;

            int iRet = GetHandleValue(hObj, ref mytable, ref myindex);
            if (iRet != 0)
            {
                return iRet;
            }
            if (mytable._FieldDefinition == null)
            {
                mytable.ResetFieldDescription(systemSqlConnection, null);
            }
            bool fieldDefinitionExist = false;
            
            if (mytable._FieldDefinition.Any(field => field.fieldName.ToUpper() == sFieldName.ToUpper()))
            {
                fieldDefinitionExist = true;
            }
            
            if (!fieldDefinitionExist)
                return 0;
            int recno = mytable.currentRecno;

            if (!OptimizedPut && !mytable.AddRecord)
            {
               
                using (var cmd = new SqlCommand($"UPDATE {"\"" + mytable.sqlName + "\""} SET {sFieldName}={iValue} Where WB_RECNO={recno}", (SqlConnection)mySqlConnection, mySqlTransaction))
                {
                    int nRow = cmd.ExecuteNonQuery();
                    if (nRow != 1)
                        return 999999;
                }
            }
            else
            {
                fld = new SQLFields
                {
                    fieldName = sFieldName,
                    fieldType = "BOOL",
                    fieldBoolValue = Convert.ToBoolean(iValue)
                };
                mytable.AddFields(fld, recno.ToString(), sFieldName);

                if (recno > 0 && myindex.ActiveQuery.nbrRecord > 0)
                    if (myindex.ActiveQuery.RecnoInScope(recno))
                        myindex.ActiveQuery.SetFieldValue(sFieldName, fld.fieldBoolValue);

                AddTableInTansaction(mytable.alias);
            }

            return 0;
        }
        
        /// <summary>
        /// Writes memo/binary text into the field. Only sBuf is used as the content; the length,
        /// offset and type arguments are not read by this code.
        /// </summary>
        public int SQLSetBinary(int hObj, string sFieldName, int iBinaryType, int lTotalLength, int lOffset, string sBuf, int lLen)
        {
            Obdalin.Database.Class.SQL.SQLFields fld;

            Handle.Handle handleToSet = _handles.GetHandle(hObj);
            if (handleToSet.type == HandleType.STATEMENT)
            {
                handleToSet.GetValue<SQLStatement>().AddParam(ParamType.BINARY, sFieldName, sBuf);
                return 0;
            }

            SQLTable mytable = null;
            SQLIndex myindex = null;
            
            int iRet = GetHandleValue(hObj, ref mytable, ref myindex);
            if (iRet != 0)
            {
                return iRet;
            }
            if (mytable._FieldDefinition == null)
            {
                mytable.ResetFieldDescription(systemSqlConnection, null);
            }
            bool fieldDefinitionExist = false;
            
            if (mytable._FieldDefinition.Any(field => field.fieldName.ToUpper() == sFieldName.ToUpper()))
            {
                fieldDefinitionExist = true;
            }
           

            if (!fieldDefinitionExist)
                return 0;
            int recno = mytable.currentRecno;


            if (!OptimizedPut && !mytable.AddRecord)
            {
                // The text travels as a parameter and is cast to varbinary(max) on the server, so
                // its content never becomes part of the SQL text.
                using (var cmd = new SqlCommand($"UPDATE  {"\"" + mytable.sqlName + "\""} SET {sFieldName}=CAST(@value as varbinary(max)) Where WB_RECNO={recno}", (SqlConnection)mySqlConnection, mySqlTransaction))
                {
                    // Size -1 declares varchar(max). A null buffer is sent as an empty string
                    // rather than DBNull, so the column becomes an empty binary.
                    cmd.Parameters.Add("@value", SqlDbType.VarChar, -1).Value = sBuf ?? string.Empty;
                    int nRow = cmd.ExecuteNonQuery();
                    if (nRow != 1)
                        return 999999;
                }
            }
            else
            {
                // Buffered memo values are kept as strings under the "MEMO" tag; SQLGetBinary and
                // SQLGetBinaryLength read this same fieldValueString.
                fld = new SQLFields
                {
                    fieldName = sFieldName,
                    fieldType = "MEMO",
                    fieldValueString = sBuf
                };
                mytable.AddFields(fld, recno.ToString(), sFieldName);

                if (recno > 0 && myindex.ActiveQuery.nbrRecord > 0 )
                    if (myindex.ActiveQuery.RecnoInScope(recno))
                        myindex.ActiveQuery.SetFieldValue(sFieldName, dbfEncoding.GetBytes(fld.fieldValueString));
                AddTableInTansaction(mytable.alias);

            }
            return 0;
        }


        /// <summary>
        /// Writes an int with the same flow, but on the direct path it also reloads the table data
        /// and the active query afterwards. The buffered copy is stored as text.
        /// </summary>
        public int SQLSetint(int hObj,string sFieldName, int iValue)
        {
            Obdalin.Database.Class.SQL.SQLFields fld;
            
            Handle.Handle handleToSet = _handles.GetHandle(hObj);
            if (handleToSet.type == HandleType.STATEMENT)
            {
                handleToSet.GetValue<SQLStatement>().AddParam(ParamType.LONG, sFieldName, iValue.ToString());
                return 0;
            }

            SQLTable mytable= null;
            SQLIndex myindex = null;
            
            int iRet = GetHandleValue(hObj, ref mytable, ref myindex);
            if (iRet != 0)
            {
                return iRet;
            }
            if (mytable._FieldDefinition == null)
            {
                mytable.ResetFieldDescription(systemSqlConnection, null);
            }
            bool fieldDefinitionExist = false;
            
            if (mytable._FieldDefinition.Any(field => field.fieldName.ToUpper() == sFieldName.ToUpper()))
            {
                fieldDefinitionExist = true;
            }
         
            if (!fieldDefinitionExist)
                return 0;
            int recno = mytable.currentRecno;


            if (!OptimizedPut && !mytable.AddRecord)
            {
                // The record number is saved before the refresh so the query can be put back on
                // the same record.
                int iCurrrentRecord = mytable.currentRecno;
                // The value is written as a quoted literal, so the server converts '42' to the
                // column type.
                using (var cmd = new SqlCommand($"UPDATE {"\"" + mytable.sqlName + "\""} SET {sFieldName}='{iValue}' Where WB_RECNO={recno}", (SqlConnection)mySqlConnection, mySqlTransaction))
                {
                    int nRow = cmd.ExecuteNonQuery();
                    if (nRow != 1)
                        return 999999;
                    else
                        RefreshDataTable(mytable.handle);

                    // These two steps run only after a successful one-row update, because the
                    // failure branch has already returned. Without them the cached query would
                    // still show the old value.
                    myindex.ActiveQuery.RefreshQuery(mySqlConnection);
                    myindex.ActiveQuery.GotoRecno(iCurrrentRecord);
                }
            }
            else
            {
                fld = new SQLFields
                {
                    fieldName = sFieldName,
                    fieldType = "LONG",
                    fieldValueString = iValue.ToString()
                };

                // The buffered value is the decimal string, e.g. 42 becomes "42", and the same
                // string is passed to the active query.
                mytable.AddFields(fld, recno.ToString(), sFieldName);
                if (recno > 0 && myindex.ActiveQuery.nbrRecord > 0)
                    if (myindex.ActiveQuery.RecnoInScope(recno))
                        myindex.ActiveQuery.SetFieldValue(sFieldName, fld.fieldValueString);

                AddTableInTansaction(mytable.alias);
            }
            
            return 0;
        }

        /// <summary>
        /// Returns the integer kept in the intValue slot of the table resolved from the handle.
        /// lVal is left unchanged on error.
        /// </summary>
        public int SQLGetHandleLong(int hObject, ref int lVal)
        {
            SQLTable mytable = null;
            int iRet = GetHandleValue(hObject, ref mytable);
            if (iRet != 0)
            {
                return iRet;
            }
            lVal = mytable.intValue;
            return 0;
        }

        /// <summary>
        /// Stores an integer in the table's intValue slot, where SQLGetHandleLong reads it back.
        /// Nothing is written to the database.
        /// </summary>
        public int SQLSetHandleLong(int hObj, int lVal)
        {
            SQLTable mytable = null;
            int iRet = GetHandleValue(hObj, ref mytable);
            if (iRet != 0)
            {
                return iRet;
            }
            mytable.intValue = lVal;
            return 0;
        }



        /// <summary>
        /// Memo length is the binary length; see SQLGetBinaryLength for the codes and the -1 /
        /// int.MaxValue outcomes.
        /// </summary>
        public int SQLGetMemoLength(int hTable, string sFieldName, ref int lLength)
        {
            return SQLGetBinaryLength(hTable, sFieldName, ref lLength);
        }

        /// <summary>
        /// Sets iType to 5 for a memo field. Because -1 is assigned first, every error return
        /// leaves iType at -1.
        /// </summary>
        public int SQLGetMemoDataType(int hTable, string sFieldName, ref int iType)
        {
            iType = -1;
            Obdalin.Database.Class.SQL.SQLTable myTable = _handles.GetTable(hTable);
            if (myTable == null)
                return SQL_INVALID_TABLE_HANDLE;

            // Both names are trimmed and upper-cased, so " notes" matches "NOTES". Definitions are
            // not loaded here, so they must already exist on the table.
            int index = myTable._FieldDefinition.FindIndex(fld => sFieldName.Trim().ToUpper() == fld.fieldName.Trim().ToUpper());

            if (index < 0)
                return SQL_INVALID_FIELDNAME;

            // The type check ignores case, so both "Memo" and "MEMO" pass.
            if (myTable._FieldDefinition[index].fieldType.ToLower() != "memo")
                return SQL_INVALID_FIELD_TYPE;

            iType = 5;
            return 0;
        }

        /// <summary>
        /// Only checks that the connection handle exists. The new statement gets this object, not
        /// the connection, and its handle comes from the handle registry.
        /// </summary>
        public int SQLCreateStatement(int hConnect, ref int hStatement)
        {
            if (_handles.GetConnection(hConnect) == null)
                return SQL_INVALID_CONNECTION_HANDLE;

            SQLStatement mystatement = new SQLStatement(this);
            hStatement = _handles.AddStatement(mystatement);
            return 0;
        }

        /// <summary>
        /// The SQL text is stored before the emptiness check, so a null or empty string still
        /// replaces any earlier request while returning an error.
        /// </summary>
        public int PrepareSQL(int hStatement, string pucSQL)
        {
            SQLStatement mystatement = _handles.GetStatement(hStatement);
            if (mystatement == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;
            mystatement.sqlRequest = pucSQL;
            if (string.IsNullOrEmpty(mystatement.sqlRequest))
                return SQL_INVALID_SQL_PARAM_NAME;
            return 0;
        }

        /// <summary>
        /// Runs a prepared statement into a new cursor. hCursor is set before Fill runs, so the
        /// caller gets a cursor handle even when the method returns SQL_INVALID_EXPRESSION.
        /// </summary>
        public int SQLExecute(int hStatement, ref int hCursor)
        {
            SQLStatement mystatement = _handles.GetStatement(hStatement);
            if (mystatement == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;
            SQLCursor cursor = new SQLCursor(mystatement, this);
            hCursor = cursor.handle;
            if (cursor.Fill())
                return 0;
            return SQL_INVALID_EXPRESSION;
        }


        /// <summary>
        /// Writes a memo field of the current record to a text file. It asks for the length first,
        /// reads that many characters, creates a missing directory and writes the text with
        /// File.WriteAllText, which uses UTF-8.
        /// </summary>
        public int SQLBinaryToFile(int hTable, string fieldName, string fileName)
        {
            int length = 0;

            int rc = SQLGetBinaryLength(hTable, fieldName, ref length);
            if (rc != 0)
                return rc;
            // Pre-sizes the buffer to the reported length; SQLGetBinary replaces it with the
            // actual value.
            string buff = "".PadLeft(length);

            rc = SQLGetBinary(hTable, fieldName, 0, ref buff, length);
            if (rc != 0)
                return rc;
            try
            {
                string sTmp = System.IO.Path.GetDirectoryName(fileName);
                // A bare file name has an empty directory part, so no directory is created and the
                // file goes to the current directory.
                if (!string.IsNullOrEmpty(sTmp) && !System.IO.Directory.Exists(sTmp))
                {
                    System.IO.Directory.CreateDirectory(sTmp);
                }
                System.IO.File.WriteAllText(fileName, buff);
            }
            catch (Exception)
            {
                // After any I/O failure the file is removed if it exists, so no partly written
                // file is left, and the method returns SQL_BINARY_FILE_ERROR.
                if (System.IO.File.Exists(fileName))
                    System.IO.File.Delete(fileName);
                return SQL_BINARY_FILE_ERROR;
            }
            return 0;
        }


        /// <summary>
        /// Reads a memo field of the current record into sBuffer, taking a buffered pending value
        /// over the query's copy. At most iLen characters come back. lOffset applies only when the
        /// value is longer than iLen.
        /// </summary>
        public int SQLGetBinary(int hTable, string sFieldName, int lOffset, ref string sBuffer, int iLen)
        {
            // Pads the incoming buffer to iLen with NUL characters; every successful path replaces
            // it with the value read.
            sBuffer = sBuffer.PadRight(iLen,'\0');

            Obdalin.Database.Class.SQL.SQLTable myTable = null;
            Obdalin.Database.Class.SQL.SQLIndex myindex = null;
            int iRet = GetHandleValue(hTable, ref myTable, ref myindex);
            if (iRet != 0)
            {
                return iRet;
            }

            // Field names are compared trimmed and without regard to case; an unknown name or a
            // non-memo field stops the read before the record checks.
            int index = myTable._FieldDefinition.FindIndex(fld => sFieldName.Trim().ToUpper() == fld.fieldName.Trim().ToUpper());            if (index < 0)
                return SQL_INVALID_FIELDNAME;
            if (myTable._FieldDefinition[index].fieldType.ToLower() != "memo")
                return SQL_INVALID_FIELD_TYPE;

          
                // A record position is needed, so a handle that resolves to no index is rejected.
                if (myindex == null)
                    return SQL_INVALID_INDEX_HANDLE;
                // The position plus the query's start offset must not pass the record count; e.g.
                // CurrentRecno 5 with startRecord 10 needs at least 15 records.
                if (myindex.ActiveQuery.CurrentRecno < 0)
                    return SQL_INVALID_RECORD_NUMBER;

                if (myindex.ActiveQuery.CurrentRecno + myindex.ActiveQuery.startRecord > myindex.ActiveQuery.nbrRecord)
                    return SQL_INVALID_RECORD_NUMBER;

                object buffer;

                // Is there a temporary Value for this field
                if (!string.IsNullOrWhiteSpace(myTable.GetField(myindex.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldName))
                    buffer = myTable.GetField(myindex.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldValueString;
                else
                    buffer = myindex.ActiveQuery.GetFieldValue(sFieldName);

            // A null value reads as an empty string, length 0.
            string sTmp;
            if (buffer == null)
                sTmp = "";
            else
                sTmp = buffer.ToString();


            // Truncation case: a 10-character value with iLen 4 and lOffset 2 returns the
            // characters at positions 2 to 5. Values that fit are returned whole, starting at 0.
            if (sTmp.Length > iLen)
            {
                sTmp = sTmp.Substring(lOffset, iLen);
            }
            else
            {
                iLen = sTmp.Length;
            }
            sBuffer = sTmp;
            return 0;
        }


        /// <summary>
        /// Returns in lLength the character length of a memo field in the current record. A
        /// buffered value counts first; a null value gives 0.
        /// </summary>
        public int SQLGetBinaryLength(int hTable, string sFieldName, ref int lLength)
        {
            SQLTable mytable = null;
            SQLIndex myindex = null;

            int iRet = GetHandleValue(hTable, ref mytable, ref myindex);
            if (iRet != 0)
            {
                return iRet;
            }
            // Unlike the setters, this also reloads definitions when the list is empty, not only
            // when it is null.
            if (mytable._FieldDefinition == null || mytable._FieldDefinition.Count == 0)
            {
                mytable.ResetFieldDescription(systemSqlConnection, null);
            }

            // int.MaxValue is preset, so the index and record errors below return with lLength
            // still at that value.
            lLength = int.MaxValue;

            int index = mytable._FieldDefinition.FindIndex(fld => sFieldName.Trim().ToUpper() == fld.fieldName.Trim().ToUpper());

            if (index > -1)
            {
                // A field that exists but is not a memo gives lLength -1 and
                // SQL_INVALID_FIELD_TYPE.
                if (mytable._FieldDefinition[index].fieldType.ToLower() != "memo")
                {
                    lLength = -1;
                    return SQL_INVALID_FIELD_TYPE;
                }
                if (myindex == null)
                    return SQL_INVALID_HANDLE;
                if (myindex.ActiveQuery.CurrentRecno < 0)
                    return SQL_INVALID_RECORD_NUMBER;
                // This bound compares the position alone with the record count, without the start
                // offset used in SQLGetBinary.
                if (myindex.ActiveQuery.CurrentRecno > myindex.ActiveQuery.nbrRecord)
                    return SQL_INVALID_RECORD_NUMBER;


                // Is there a temporary Value for this field
                object valeur = null;
                // A pending field counts as present when its fieldName is not blank; otherwise the
                // length comes from the active query's value.
                if (!string.IsNullOrWhiteSpace(mytable.GetField(myindex.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldName))
                    valeur = mytable.GetField(myindex.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldValueString;
                else
                    valeur = myindex.ActiveQuery.GetFieldValue(sFieldName);

                if (valeur == null)
                    lLength = 0;
                else
                    lLength = valeur.ToString().Length;

                return 0;
            }
            // An unknown field name gives -1 and SQL_INVALID_FIELDNAME.
            lLength = -1;

            return SQL_INVALID_FIELDNAME;

        }




        /// <summary>
        /// Returns the declared length from the field definitions, not the length of the stored
        /// data. lFieldLength is left unchanged when the name isn't found.
        /// </summary>
        public int SQLGetFieldLength(int hTable, string sFieldName, ref int lFieldLength)
        {

            SQLTable mytable = null;

            int iRet = GetHandleValue(hTable, ref mytable);
            if (iRet != 0)
            {
                return iRet;
            }
            if (mytable._FieldDefinition == null || mytable._FieldDefinition.Count == 0)
            {
                mytable.ResetFieldDescription(systemSqlConnection, null);
            }

            int index = mytable._FieldDefinition.FindIndex(fld => sFieldName.Trim().ToUpper() == fld.fieldName.Trim().ToUpper());

            if (index > -1)
            {
                lFieldLength = mytable._FieldDefinition[index].fieldLength;
                return 0;
            }
            return SQL_INVALID_FIELDNAME;
        }


        /// <summary>
        /// Sets a scope bound on an index handle. Option 2 sets the upper bound of an ascending
        /// index, or the lower bound of a descending one, and applies both bounds to the active
        /// query. Any other option sets the opposite bound on the index only.
        /// </summary>
        public int SQLSetScope(int hIndex, int iScopeOption, string sScope, int iScopeLen, int iDataType)
        {
            int iIdxLen = 0;
            SQLTable mytable = null;
            SQLIndex myindex = null;

            HandleType iType = HandleType.UNKNOWN;
            int iRet = GetHandleValue(hIndex, ref mytable, ref myindex, ref iType);
            if (iRet != 0)
            {
                return iRet;
            }
            // Only index-order handles can carry a scope; table handles are rejected here.
            if (iType != HandleType.INDEX_ORDER)
            {
                return SQL_INVALID_INDEX_HANDLE;
            }


            // Setting a scope on a table whose name ends in PARAM, in any case, clears
            // SeekedParamFlag.
            if (mytable.fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
                SeekedParamFlag = false;
            // The key width comes from a field named after the index plus "IDX", e.g. index "CUST"
            // gives "CUSTIDX". The return code is ignored, so iIdxLen stays 0 when that field is
            // missing.
            if (!string.IsNullOrWhiteSpace(myindex.Name))
                SQLGetFieldLength(myindex.HTable, myindex.Name + "IDX", ref iIdxLen);

            // We cannot seek a key larger tahn an index
            // This IS OK when checking for PreOrder or PostOrder
            if (sScope.Length > myindex.indexLength && myindex.indexLength > 0 )
                iScopeLen = myindex.indexLength;

           
            // Option 2 on an ascending index sets the upper bound, KeyTo.
            if (iScopeOption == 2)
            {
                if (!myindex.isDescending)
                {
                    if (iScopeLen > 0 && !string.IsNullOrEmpty(sScope))
                        myindex.KeyTo = sScope.Substring(0, iScopeLen);
                    else
                        myindex.KeyTo = "";

                    // Padding with 'Z' lets keys that begin with the prefix fall inside the range;
                    // e.g. "AB" with iIdxLen 5 becomes "ABZZZ". Without it, "ABC" would sort past
                    // the bound "AB".
                    if (iIdxLen > 0)
                        myindex.KeyTo = myindex.KeyTo.PadRight(iIdxLen, 'Z');

                }
                else
                {
                    // On a descending index the same option sets KeyFrom, without padding.
                    if (iScopeLen > 0 && !string.IsNullOrEmpty(sScope))
                        myindex.KeyFrom = sScope.Substring(0, iScopeLen);
                    else
                        myindex.KeyFrom = "";
                }

                if (myindex.ActiveQuery == null)
                    myindex.ActiveQuery.HandleTable = myindex.HTable;

                // If the bounds already match the active query, the query reloads only when
                // ToRefresh is set, then goes to its first row and becomes the table's current
                // query.
                if (myindex.ActiveQuery.KeyFrom == myindex.KeyFrom && myindex.ActiveQuery.KeyTo == myindex.KeyTo)
                {
                    if (myindex.ActiveQuery.ToRefresh)
                    {
                        int? recno= myindex.ActiveQuery.GetRecNo();
                        myindex.ActiveQuery.RefreshData(myindex, mytable.sqlNameToRead, mytable.sqlObj.mySqlConnection);
                        myindex.ActiveQuery.GotoTop();
                        myindex.ActiveQuery.ToRefresh = false;
                    }

                    mytable.CurrentQuery = myindex.handle;
                    return 0;
                }
                else
                {
                    // New bounds are copied to the active query and flagged for refresh.
                    // SQLGotoTop then repositions the query under the new scope.
                    myindex.ActiveQuery.ToRefresh = true;
                    myindex.ActiveQuery.KeyFrom = myindex.KeyFrom;
                    myindex.ActiveQuery.KeyTo = myindex.KeyTo;
                    SQLGotoTop(myindex.handle);

                }
            }
            else
            {

                // For other options the roles swap: a descending index sets a padded KeyTo and an
                // ascending one sets KeyFrom. The active query is not changed here; the bound
                // reaches it when a later option-2 call copies both bounds.
                if (myindex.isDescending)
                {
                    if (iScopeLen > 0 && !string.IsNullOrEmpty(sScope))
                        myindex.KeyTo = sScope.Substring(0, iScopeLen);
                    else
                        myindex.KeyTo = "";
                    if (iIdxLen > 0)
                        myindex.KeyTo = myindex.KeyTo.PadRight(iIdxLen, 'Z');
                }
                else
                {
                    if (iScopeLen > 0 && !string.IsNullOrEmpty(sScope))
                        myindex.KeyFrom = sScope.Substring(0, iScopeLen);
                    else
                        myindex.KeyFrom = "";
                }
            }
            return 0;
        }


        /// <summary>
        /// Maps a field's type name to a numeric code: Boolean 1, numeric types 2, DateTime 3,
        /// String/Char 4, Memo 6. An unlisted type name still returns 0 with iType unchanged.
        /// </summary>
        public int SQLGetFieldType(int hTable, string FledName, ref int iType)
        {
            SQLTable mytable = null;

            int iRet = GetHandleValue(hTable, ref mytable);
            if (iRet != 0)
            {
                return iRet;
            }
            if (mytable._FieldDefinition == null)
            {
                mytable.ResetFieldDescription(systemSqlConnection, null);
            }
            // Only the stored name is trimmed, so a requested name with surrounding spaces won't
            // match and gives SQL_INVALID_FIELDNAME.
            if (mytable._FieldDefinition.Any(fld => fld.fieldName.Trim().ToUpper() == FledName.ToUpper().ToUpper()))
            {
                int index = mytable._FieldDefinition.FindIndex(x => x.fieldName.Trim().ToUpper() == FledName.ToUpper().ToUpper());
                // The switch compares type names exactly, case included; "memo" in lower case
                // matches none of these labels, even though the memo checks elsewhere ignore case.
                switch (mytable._FieldDefinition[index].fieldType)
                {
                    case "Boolean":
                        iType = 1;
                        break;

                    case "String":
                    case "Char":
                        iType = 4;
                        break;
                    case "DateTime":
                        iType = 3;
                        break;
                    case "Decimal":
                    case "Numeric":
                    case "Int":
                    case "Int16":
                    case "long":
                    case "double":
                        iType = 2;
                        break;
                    case "Memo":
                        iType = 6;
                        break;
                }
                return 0;
            }
            return SQL_INVALID_FIELDNAME;
        }
    }
}
