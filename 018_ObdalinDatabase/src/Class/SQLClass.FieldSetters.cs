/*
 * Writes typed field values through a handle. For a statement handle, each setter only records a
 * named parameter on the SQLStatement. Otherwise the handle resolves to a table and index, and the
 * field name is checked against the table's field definitions. The value is then either written at
 * once with an UPDATE on row WB_RECNO = currentRecno inside mySqlTransaction, or, when
 * OptimizedPut is set or a record is being added, buffered in the table with AddFields, copied
 * into the active query and registered through AddTableInTansaction. The remaining methods create,
 * prepare and execute statements into cursors, and copy a memo field of the current row into a
 * string or a file.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Data.SqlClient;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class {
    public partial class SQLClass {

        #region "SQLSetFunction"

        /// <summary>
        /// Returns 0 on success, and also when the field is not in the table's definitions, so an
        /// unknown field is skipped without error. Tables whose sqlName ends in PARAM take extra
        /// steps while SeekedParamFlag is set: the Params dictionary is kept in step with writes to
        /// the ID, VALUE and VALUEEXT fields.
        /// </summary>
        public int SQLSetString( int hObj , string sFieldName , string sBuf , int lLen ){
            Handle.Handle oHandle = _handles.GetHandle( hObj );

            // A statement handle only collects the value as a named parameter; nothing reaches the
            // database until the statement is executed.
            if( oHandle.type == HandleType.STATEMENT ){
                SQLStatement stmt = oHandle.GetValue<SQLStatement>();

                stmt.AddParam( ParamType.STRING , sFieldName , sBuf );

                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;

            // GetHandleValue fills table and index from the handle; any nonzero code is passed
            // straight back to the caller.
            int iError = GetHandleValue( hObj , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }
            if( index == null ){
                return SQL_INVALID_INDEX_HANDLE;
            }

            // If formatDBFStringToSQL yields null or empty, a single space with length 1 is used
            // instead, so a blank value still writes one character.
            sBuf = SQLTools.formatDBFStringToSQL( sBuf );
            if( string.IsNullOrEmpty( sBuf ) ){
                sBuf = " ";
                lLen = 1;
            }

            // Field definitions are loaded on first use through the system connection; the lookup
            // below needs them to be non-null.
            if( table._FieldDefinition == null ){
                table.ResetFieldDescription( systemSqlConnection );
            }

            // The match is case-insensitive because both names are upper-cased, so "name" finds
            // the field "NAME".
            SQLFields field = table._FieldDefinition.FirstOrDefault( fld => fld.fieldName.ToUpper() == sFieldName.ToUpper() );

            if( field == null ){
                return 0;
            }

            int iRecno = 0;

            // For PARAM tables during a param seek, the target record comes from the Params entry
            // instead of currentRecno, so a currentRecno of zero is not rejected on this branch.
            if( table.sqlName.EndsWith( "PARAM" , StringComparison.InvariantCultureIgnoreCase ) && SeekedParamFlag ){
                // Writing ID while adding a record registers a new key when the 25-character
                // LeftString of the value, upper-cased, is not yet in Params. The stored key is
                // the value cut or padded to the field length and upper-cased, and its recno
                // starts at -1.
                if( sFieldName.Equals( "ID" , StringComparison.InvariantCultureIgnoreCase ) && table.AddRecord && !Params.ContainsKey( SQLTools.LeftString( sBuf , 25 , ' ' ).ToUpper() ) ){
                    lLen = field.fieldLength;
                    sBuf = SQLTools.LeftString( sBuf , lLen , ' ' );

                    SeekedParam = sBuf.ToUpper();
                    Params.Add( SeekedParam , new Param( -1 , string.Empty ) );
                }

                Param oParam;
                // When SeekedParam has an entry, the active query moves to the entry's stored
                // recno, which also becomes the record the value is written to.
                if( Params.TryGetValue( SeekedParam , out oParam ) ){
                    if( !string.IsNullOrEmpty( SeekedParam ) ){
                        index.ActiveQuery.GotoRecno( oParam.recno );
                        iRecno = oParam.recno;
                    }
                    if( sFieldName.Equals( "VALUE" , StringComparison.InvariantCultureIgnoreCase ) ){
                        // VALUE replaces the first 250 characters of the cached value and keeps
                        // its characters 250 to 499. VALUEEXT below does the reverse: it keeps the
                        // first 250 and replaces the rest. For example, an old value of 300 'x'
                        // characters written with VALUE "abc" becomes "abc", 247 spaces, then the
                        // last 50 'x' characters, because Trim only removes the outer spaces.
                        oParam.value = ( SQLTools.LeftString( sBuf , 250 , ' ' ) + SQLTools.LeftString( oParam.value , 500 , ' ' ).Substring( 250 ) ).Trim();
                    }else if( sFieldName.Equals( "VALUEEXT" , StringComparison.InvariantCultureIgnoreCase ) ){
                        oParam.value = SQLTools.LeftString( oParam.value , 250 , ' ' ).Substring( 0 , 250 ) + SQLTools.LeftString( sBuf , 250 , ' ' ).Trim();
                    }
                }
            } else{
                iRecno = table.currentRecno;
                // Every other table needs a current record; recno 0 returns
                // SQL_INVALID_RECORD_NUMBER before anything is written.
                if( iRecno == 0 ){
                    return SQL_INVALID_RECORD_NUMBER;
                }
            }

            // Direct path, taken without OptimizedPut and outside an add. The row is updated at
            // once within mySqlTransaction. The value travels as a parameter, while the table and
            // field names are placed in the query text.
            if( !OptimizedPut && !table.AddRecord ){
                iRecno = table.currentRecno;

                string query = string.Format( "UPDATE {0} SET {1}=@value Where WB_RECNO={2}" , '\"' + table.sqlName + '\"' , sFieldName , table.currentRecno );

                using( var cmd = new SqlCommand( query , mySqlConnection , mySqlTransaction ) ){
                    // The value is padded on the right to the field length, as the buffered path
                    // below does through LeftString.
                    cmd.Parameters.AddWithValue( "@value" , sBuf.PadRight( field.fieldLength ) );
                    // Any count other than exactly one affected row returns 999999 and skips the
                    // refresh steps below.
                    if( cmd.ExecuteNonQuery() != 1 ){
                        return 999999;
                    }

                    // After the update, the cached data table and the active query are reloaded,
                    // and the query moves back to the same recno so its position stays on the
                    // record just written.
                    RefreshDataTable( table.handle );

                    index.ActiveQuery.RefreshQuery( mySqlConnection );
                    index.ActiveQuery.GotoRecno( iRecno );


                    // For PARAM tables the cached parameter value is replaced too; this lookup
                    // needs SeekedParam to be a key already present in Params.
                    if( table.sqlName.EndsWith( "PARAM" , StringComparison.InvariantCultureIgnoreCase ) ){
                        Param param = Params[SeekedParam];
                        param.value = SQLTools.LeftString( sBuf , field.fieldLength , ' ' );
                    }
                    return 0;
                }
            }

            // Buffered path: the value is cut or padded by LeftString to the field length and
            // stored in the table under the recno string and the field name.
            SQLFields item = new SQLFields
            {
                fieldName = sFieldName ,
                fieldType = "STRING" ,
                fieldValueString = SQLTools.LeftString( sBuf , field.fieldLength )
            };

            table.AddFields( item , iRecno.ToString() , sFieldName );
            // currentRecno is read again after AddFields. The active query's row is patched only
            // when the query holds records and that recno lies within its scope.
            iRecno = table.currentRecno;
            if( iRecno > 0 && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope( iRecno ) ){
                index.ActiveQuery.SetFieldValue( sFieldName , item.fieldValueString );
            }

            // As in every buffered setter, the table alias is passed to AddTableInTansaction after
            // AddFields.
            AddTableInTansaction( table.alias );
            return 0;
        }
        /// <summary>
        /// Parses a day-first date: characters 0-1 are the day and 3-4 the month. The year is
        /// characters 6-9 when lLen equals SQL_DOUBLE, or characters 6-7 added to Epoch when lLen
        /// is 8. If lLen matches neither, bNull stays true: the direct update then writes NULL and
        /// the buffered path stores DateTime.MinValue.
        /// </summary>
        public int SQLSetDate( int hObj , string sFieldName , string sBuf , int lLen ){
            DateTime dtValue = DateTime.MinValue;
            bool bNull = true;
            Handle.Handle oHandle = _handles.GetHandle( hObj );

            if( oHandle.type == HandleType.STATEMENT ){
                SQLStatement stmt = oHandle.GetValue<SQLStatement>();
                stmt.AddParam( ParamType.DATE , sFieldName , sBuf );
                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;

            int iError = GetHandleValue( hObj , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }

            if( table._FieldDefinition == null ){
                table.ResetFieldDescription( systemSqlConnection );
            }

            bool bFieldExists = false;
            if( table._FieldDefinition.Any( fld => fld.fieldName.ToUpper() == sFieldName.ToUpper() ) ){
                bFieldExists = true;
            }

            if( !bFieldExists ){
                return 0;
            }

            // Blank input and the two empty-mask patterns return 0 without writing anything.
            if( string.IsNullOrWhiteSpace( sBuf ) || sBuf == "/  /" || sBuf == "__/__/____" ){
                return 0;
            }

            // Any blank day, month or year part also returns 0 before parsing, checked with the
            // layout that matches lLen.
            if( lLen == SQL_DOUBLE ){
                if( string.IsNullOrWhiteSpace( sBuf.Substring( 6 , 4 ) ) || string.IsNullOrWhiteSpace( sBuf.Substring( 3 , 2 ) ) || string.IsNullOrWhiteSpace( sBuf.Substring( 0 , 2 ) ) ){
                    return 0;
                }
            }

            if( lLen == 8 ){
                if( string.IsNullOrWhiteSpace( sBuf.Substring( 6 , 2 ) ) || string.IsNullOrWhiteSpace( sBuf.Substring( 3 , 2 ) ) || string.IsNullOrWhiteSpace( sBuf.Substring( 0 , 2 ) ) ){
                    return 0;
                }
            }

            if( lLen == SQL_DOUBLE ){
                bNull = false;
                dtValue = new DateTime( int.Parse( sBuf.Substring( 6 , 4 ) ) , int.Parse( sBuf.Substring( 3 , 2 ) ) , int.Parse( sBuf.Substring( 0 , 2 ) ) );
            }

            if( lLen == 8 ){
                bNull = false;
                // Two-digit year example: "25/12/07" with lLen 8 gives day 25, month 12 and year
                // Epoch + 7.
                dtValue = new DateTime( Epoch + int.Parse( sBuf.Substring( 6 , 2 ) ) , int.Parse( sBuf.Substring( 3 , 2 ) ) , int.Parse( sBuf.Substring( 0 , 2 ) ) );
            }

            int iRecno = table.currentRecno;
            int iResult;
            if( !OptimizedPut && !table.AddRecord ){
                string query = $"UPDATE {table.sqlName} SET {sFieldName} = @value" +
                                $" WHERE WB_RECNO = {iRecno}";

                using( var cmd = new SqlCommand( query , mySqlConnection , mySqlTransaction ) ){
                    // The date goes as a typed DateTime parameter; DBNull is sent only when bNull
                    // stayed true.
                    cmd.Parameters.Add( "@value" , SqlDbType.DateTime ).Value = bNull ? (object)DBNull.Value : dtValue;
                    iResult = cmd.ExecuteNonQuery();
                    if( iResult != 1 ){
                        return 999999;
                    }
                }

            } else{
                // Buffered dates are kept as invariant MM/dd/yyyy text, so 25 December 2007
                // becomes "12/25/2007", while the active query receives the DateTime value itself.
                SQLFields sqlField = new SQLFields
                {
                    fieldName = sFieldName ,
                    fieldType = "DATE" ,
                    fieldValueString = dtValue.ToString( "MM/dd/yyyy" , CultureInfo.InvariantCulture ),
                };

                table.AddFields( sqlField , iRecno.ToString() , sFieldName );

                if( iRecno > 0 && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope( iRecno ) ){
                    index.ActiveQuery.SetFieldValue( sFieldName , dtValue );
                }

                AddTableInTansaction( table.alias );
            }

            return 0;
        }
        /// <summary>
        /// Follows the same flow as the other setters for a double. The statement parameter uses
        /// the current culture's ToString, but the direct UPDATE formats with the invariant
        /// culture, so 1.5 is written as "1.5" even under a culture that uses a decimal comma.
        /// </summary>
        public int SQLSetDouble( int hObj , string sFieldName , double iValue ){
            Handle.Handle oHandle = _handles.GetHandle( hObj );
            if( oHandle.type == HandleType.STATEMENT ){
                SQLStatement stmt = oHandle.GetValue<SQLStatement>();
                stmt.AddParam( ParamType.DOUBLE , sFieldName , iValue.ToString() );
                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;
            int iError = GetHandleValue( hObj , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }
            if( table._FieldDefinition == null ){
                table.ResetFieldDescription( systemSqlConnection );
            }

            bool bFieldExists = false;
            if( table._FieldDefinition.Any( fld => fld.fieldName.ToUpper() == sFieldName.ToUpper() ) ){
                bFieldExists = true;
            }
            if( !bFieldExists ){
                return 0;
            }
            int iRecno = table.currentRecno;

            int iResult;
            if( !OptimizedPut && !table.AddRecord ){

                string query = $"UPDATE {'\"' + table.sqlName + '\"'} SET {sFieldName}={iValue.ToString( CultureInfo.InvariantCulture ) } Where WB_RECNO={iRecno}";

                using( var cmd = new SqlCommand( query , mySqlConnection , mySqlTransaction ) ){
                    iResult = cmd.ExecuteNonQuery();
                    if( iResult != 1 ){
                        return 999999;
                    }
                }
            } else{
                SQLFields sqlField = new SQLFields()
                {
                    fieldName = sFieldName ,
                    fieldType = "DOUBLE" ,
                    fieldDoubleValue = iValue ,
                };

                table.AddFields( sqlField , iRecno.ToString() , sFieldName );

                if( iRecno > 0 && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope( iRecno ) ){
                    index.ActiveQuery.SetFieldValue( sFieldName , sqlField.fieldDoubleValue );
                }

                AddTableInTansaction( table.alias );
            }
            return 0;
        }
        /// <summary>
        /// Writes an int. The direct UPDATE puts the number into the query text, and the buffered
        /// field is typed LONG and holds the number in fieldDoubleValue.
        /// </summary>
        public int SQLSetShort( int hObj , string sFieldName , int iValue ){
            Handle.Handle oHandle = _handles.GetHandle( hObj );
            if( oHandle.type == HandleType.STATEMENT ){
                SQLStatement stmt = oHandle.GetValue<SQLStatement>();
                stmt.AddParam( ParamType.SHORT , sFieldName , iValue.ToString() );
                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;

            int iError = GetHandleValue( hObj , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }

            if( table._FieldDefinition == null ){

                table.ResetFieldDescription( systemSqlConnection );
            }

            bool bFieldExists = false;
            if( table._FieldDefinition.Any( fld => fld.fieldName.ToUpper() == sFieldName.ToUpper() ) ){
                bFieldExists = true;
            }

            if( !bFieldExists ){
                return 0;
            }

            int iRecno = table.currentRecno;

            int iResult;
            if( !OptimizedPut && !table.AddRecord ){

                string query = $"UPDATE {table.sqlName} SET {sFieldName}={iValue} Where WB_RECNO={iRecno}";

                using( var cmd = new SqlCommand( query , mySqlConnection , mySqlTransaction ) ){
                    iResult = cmd.ExecuteNonQuery();
                    if( iResult != 1 ){
                        return 999999;
                    }
                }
            } else{
                SQLFields sqlField = new SQLFields()
                {
                    fieldName = sFieldName ,
                    fieldType = "LONG" ,
                    fieldDoubleValue = iValue ,
                };

                table.AddFields( sqlField , iRecno.ToString() , sFieldName );
                if( iRecno > 0 && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope( iRecno ) ){
                    index.ActiveQuery.SetFieldValue( sFieldName , sqlField.fieldDoubleValue );
                }
                AddTableInTansaction( table.alias );
            }
            return 0;
        }
        /// <summary>
        /// Int64 version of SQLSetShort. In the buffered path the value is converted to double for
        /// fieldDoubleValue, which is also what the active query receives.
        /// </summary>
        public int SQLSetLong( int hObj , string sFieldName , Int64 iValue ){
            Handle.Handle oHandle = _handles.GetHandle( hObj );
            if( oHandle.type == HandleType.STATEMENT ){
                SQLStatement stmt = oHandle.GetValue<SQLStatement>();
                stmt.AddParam( ParamType.LONG , sFieldName , iValue.ToString() );
                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;

            int iError = GetHandleValue( hObj , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }

            if( table._FieldDefinition == null ){
                table.ResetFieldDescription( systemSqlConnection );
            }

            bool bFieldExists = false;
            if( table._FieldDefinition.Any( fld => fld.fieldName.ToUpper() == sFieldName.ToUpper() ) ){
                bFieldExists = true;
            }

            if( !bFieldExists ){

                return 0;
            }

            int iResult;
            if( !OptimizedPut && !table.AddRecord ){

                // Like the other setters, this targets table.currentRecno.
                string query = $"UPDATE  {'\"' + table.sqlName + '\"'} SET {sFieldName}={iValue} Where WB_RECNO={table.currentRecno}";

                using( var cmd = new SqlCommand( query , mySqlConnection , mySqlTransaction ) ){
                    iResult = cmd.ExecuteNonQuery();
                    if( iResult != 1 ){
                        return 999999;
                    }
                }
            } else{
                int iRecno = table.currentRecno;
                SQLFields sqlField = new SQLFields()
                {
                    fieldName = sFieldName ,
                    fieldType = "LONG" ,
                    fieldDoubleValue = iValue ,
                };

                table.AddFields( sqlField , iRecno.ToString() , sFieldName );
                if( iRecno > 0 && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope( iRecno ) ){
                    index.ActiveQuery.SetFieldValue( sFieldName , sqlField.fieldDoubleValue );
                }
                AddTableInTansaction( table.alias );
            }
            return 0;
        }
        /// <summary>
        /// The direct UPDATE writes the raw integer. The buffered path stores
        /// Convert.ToBoolean(iValue), so 0 gives false and any other number, such as 1 or -1, gives
        /// true.
        /// </summary>
        public int SQLSetLogical( int hObj , string sFieldName , int iValue ){
            Handle.Handle oHandle = _handles.GetHandle( hObj );

            if( oHandle.type == HandleType.STATEMENT ){
                SQLStatement stmt = oHandle.GetValue<SQLStatement>();

                stmt.AddParam( ParamType.LOGICAL , sFieldName , iValue.ToString() );

                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;
            int iError = GetHandleValue( hObj , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }

            if( table._FieldDefinition == null ){
                table.ResetFieldDescription( systemSqlConnection );
            }

            bool bFieldExists = false;
            if( table._FieldDefinition.Any( fld => fld.fieldName.ToUpper() == sFieldName.ToUpper() ) ){
                bFieldExists = true;
            }

            if( !bFieldExists ){
                return 0;
            }

            int iRecno = table.currentRecno;

            int iResult;
            if( !OptimizedPut && !table.AddRecord ){

                string query = $"UPDATE {'\"' + table.sqlName + '\"'} SET {sFieldName}={iValue} Where WB_RECNO={iRecno}";

                using( var cmd = new SqlCommand( query , mySqlConnection , mySqlTransaction ) ){
                    iResult = cmd.ExecuteNonQuery();
                    if( iResult != 1 ){
                        return 999999;
                    }
                }
            } else{
                SQLFields sqlField = new SQLFields();
                sqlField.fieldName = sFieldName;
                sqlField.fieldType = "BOOL";
                sqlField.fieldBoolValue = Convert.ToBoolean( iValue );

                table.AddFields( sqlField , iRecno.ToString() , sFieldName );

                if( iRecno > 0 && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope( iRecno ) ){
                    // The query receives fieldBoolValue.
                    index.ActiveQuery.SetFieldValue( sFieldName , sqlField.fieldBoolValue );
                }

                AddTableInTansaction( table.alias );
            }

            // Runs after either path. Setting WB_DELETED records the recno in the active query's
            // deleted list, but only for an exclusive table with an in-memory data set and an
            // index other than NATURAL_ORDER.
            if( sFieldName.Equals( "WB_DELETED" , StringComparison.CurrentCultureIgnoreCase ) && table.sqlObj.sqlData.UseDataSetInMemory
                && table.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE && !index.Name.Equals( "NATURAL_ORDER" , StringComparison.InvariantCultureIgnoreCase ) ){

                index.ActiveQuery._lstRecNoDeleted.Add( iRecno , 1 );
            }
            return 0;
        }
        /// <summary>
        /// The direct path sends sBuf as varchar(max), with null turned into an empty string, and
        /// casts it to varbinary(max) in SQL. The buffered path keeps the text as a MEMO field and
        /// hands the active query its bytes in dbfEncoding.
        /// </summary>
        public int SQLSetBinary( int hObj , string sFieldName , int iBinaryType , int lTotalLength , int lOffset , string sBuf , int lLen ){
            Handle.Handle oHandle = _handles.GetHandle( hObj );

            if( oHandle.type == HandleType.STATEMENT ){
                SQLStatement stmt = oHandle.GetValue<SQLStatement>();
                stmt.AddParam( ParamType.BINARY , sFieldName , sBuf );

                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;

            int iError = GetHandleValue( hObj , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }

            if( table._FieldDefinition == null ){
                table.ResetFieldDescription( systemSqlConnection );
            }

            bool bFieldExists = false;
            if( table._FieldDefinition.Any( fld => fld.fieldName.ToUpper() == sFieldName.ToUpper() ) ){
                bFieldExists = true;
            }

            if( !bFieldExists ){
                return 0;
            }

            int iRecno = table.currentRecno;
            int iResult;
            if( !OptimizedPut && !table.AddRecord ){
                string query = $"UPDATE  {'\"' + table.sqlName + '\"'} SET {sFieldName}=CAST(@value as varbinary(max)) Where WB_RECNO={iRecno}";

                using( var cmd = new SqlCommand( query , mySqlConnection , mySqlTransaction ) ){
                    cmd.Parameters.Add( "@value" , SqlDbType.VarChar , -1 ).Value = sBuf ?? string.Empty;
                    iResult = cmd.ExecuteNonQuery();
                    if( iResult != 1 ){
                        return 999999;
                    }
                }
            } else{
                SQLFields sqlField = new SQLFields();
                sqlField.fieldName = sFieldName;
                sqlField.fieldType = "MEMO";
                sqlField.fieldValueString = sBuf;

                table.AddFields( sqlField , iRecno.ToString() , sFieldName );

                if( iRecno > 0 && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope( iRecno ) ){
                    index.ActiveQuery.SetFieldValue( sFieldName , dbfEncoding.GetBytes( sqlField.fieldValueString ) );
                }

                AddTableInTansaction( table.alias );
            }
            return 0;
        }
        #endregion

        #region SQLInternalCalls
        /// <summary>
        /// int version of the setters. The direct UPDATE writes the number as a quoted string
        /// literal. Like SQLSetString, it then reloads the data table and query and returns to the
        /// same recno. The buffered field keeps the number as text in fieldValueString.
        /// </summary>
        public int SQLSetint( int hObj , string sFieldName , int iValue ){
            Handle.Handle oHandle = _handles.GetHandle( hObj );
            if( oHandle.type == HandleType.STATEMENT ){
                SQLStatement stmt = oHandle.GetValue<SQLStatement>();
                stmt.AddParam( ParamType.LONG , sFieldName , iValue.ToString() );

                return 0;
            }

            SQLTable table = null;
            SQLIndex index = null;
            int iError = GetHandleValue( hObj , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }

            if( table._FieldDefinition == null ){
                table.ResetFieldDescription( systemSqlConnection );
            }



            bool bFieldExists = false;
            if( table._FieldDefinition.Any( fld => fld.fieldName.ToUpper() == sFieldName.ToUpper() ) ){
                bFieldExists = true;
            }

            if( !bFieldExists ){
                return 0;
            }

            int iRecno = table.currentRecno;
            int iResult;
            if( !OptimizedPut && !table.AddRecord ){
                iRecno = table.currentRecno;

                string query = $"UPDATE {'\"' + table.sqlName + '\"'} SET {sFieldName}='{iValue}' Where WB_RECNO={iRecno}";

                using( var cmd = new SqlCommand( query , mySqlConnection , mySqlTransaction ) ){
                    iResult = cmd.ExecuteNonQuery();
                    if( iResult != 1 ){
                        return 999999;
                    }

                    RefreshDataTable( table.handle );

                    index.ActiveQuery.RefreshQuery( mySqlConnection );
                    index.ActiveQuery.GotoRecno( iRecno );
                }
            } else{
                SQLFields item = new SQLFields();
                item.fieldName = sFieldName;
                item.fieldType = "LONG";
                item.fieldValueString = iValue.ToString();

                table.AddFields( item , iRecno.ToString() , sFieldName );

                if( iRecno > 0 && index.ActiveQuery.nbrRecord > 0 && index.ActiveQuery.RecnoInScope( iRecno ) ){
                    index.ActiveQuery.SetFieldValue( sFieldName , item.fieldValueString );
                }
                AddTableInTansaction( table.alias );
            }
            return 0;
        }
        #endregion

        #region "SQLHANDLE functions"
        /// <summary>
        /// Reads the integer slot held by the table behind the handle, which SQLSetHandleLong
        /// writes; lVal is left unchanged when the handle is rejected.
        /// </summary>
        public int SQLGetHandleLong( int hObject , ref int lVal ){
            SQLTable table = null;
            int iError = GetHandleValue( hObject , ref table );

            if( iError != 0 ){
                return iError;
            }

            lVal = table.intValue;
            return 0;
        }
        public int SQLSetHandleLong( int hObj , int lVal ){
            SQLTable table = null;
            int iError = GetHandleValue( hObj , ref table );

            if( iError != 0 ){
                return iError;
            }

            table.intValue = lVal;
            return 0;
        }
        #endregion

        #region "SQLBINARY function"
        public int SQLGetMemoLength( int hTable , string sFieldName , ref int lLength ){
            return SQLGetBinaryLength( hTable , sFieldName , ref lLength );
        }
        /// <summary>
        /// iType stays -1 on every error and becomes 5 only for a memo field. Names are trimmed and
        /// compared case-insensitively. The field definitions are not loaded here, so they must
        /// already be present.
        /// </summary>
        public int SQLGetMemoDataType( int hTable , string sFieldName , ref int iType ){
            iType = -1;
            SQLTable table = null;
            SQLIndex index = null;

            int iError = GetHandleValue( hTable , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }

            int iPosField = table._FieldDefinition.FindIndex( fld => sFieldName.Trim().ToUpper() == fld.fieldName.Trim().ToUpper() );

            if( iPosField < 0 ){
                return SQL_INVALID_FIELDNAME;
            }

            if( table._FieldDefinition[iPosField].fieldType.ToLower() != "memo" ){
                return SQL_INVALID_FIELD_TYPE;
            }

            iType = 5;

            return 0;
        }

        #endregion

        #region "SQLSTATEMENT functions"

        /// <summary>
        /// Only a known connection handle is accepted. The new statement is registered in _handles
        /// and its handle returned through hStatement, ready for PrepareSQL and AddParam calls from
        /// the setters.
        /// </summary>
        public int SQLCreateStatement( int hConnect , ref int hStatement ){
            if( _handles.GetConnection( hConnect ) == null ){
                return SQL_INVALID_CONNECTION_HANDLE;
            }

            SQLStatement stmt = new SQLStatement( this );
            hStatement = _handles.AddStatement( stmt );

            return 0;
        }

        public int PrepareSQL( int hStatement , string pucSQL ){
            SQLStatement stmt = _handles.GetStatement( hStatement );

            if( stmt == null ){
                return SQL_INVALID_SQLSTATEMENT_HANDLE;
            }

            // The text is stored before the empty check, so an empty string still replaces the
            // previous request even though SQL_INVALID_SQL_PARAM_NAME is returned.
            stmt.sqlRequest = pucSQL;

            if( string.IsNullOrEmpty( stmt.sqlRequest ) ){
                return SQL_INVALID_SQL_PARAM_NAME;
            }
            return 0;
        }

        public int SQLExecute( int hStatement , ref int hCursor ){
            SQLStatement stmt = _handles.GetStatement( hStatement );

            if( stmt == null ){
                return SQL_INVALID_SQLSTATEMENT_HANDLE;
            }

            // hCursor is set before Fill runs, so it holds the new cursor's handle even when
            // filling fails. A false Fill and any exception both return SQL_INVALID_EXPRESSION.
            try{
                SQLCursor cqry = new SQLCursor( stmt , this );
                hCursor = cqry.handle;
                if( cqry.Fill() ){
                    return 0;
                }

                return SQL_INVALID_EXPRESSION;
            } catch( Exception ){
                return SQL_INVALID_EXPRESSION;
            }
        }

        #endregion

        /// <summary>
        /// Gets the memo length, reads that many characters from offset 0, creates the target
        /// folder when it is missing, and writes the text with File.WriteAllText's default
        /// encoding.
        /// </summary>
        public int SQLBinaryToFile( int hTable , string fieldName , string fileName ){
            int iLength = 0;
            int iError = SQLGetBinaryLength( hTable , fieldName , ref iLength );

            if( iError != 0 ){
                return iError;
            }

            string buffer = "".PadLeft( iLength , ' ' );
            iError = SQLGetBinary( hTable , fieldName , 0 , ref buffer , iLength );

            if( iError != 0 ){
                return iError;
            }

            try{
                string DirectoryName = Path.GetDirectoryName( fileName );
                if( !string.IsNullOrEmpty( DirectoryName ) && !Directory.Exists( DirectoryName ) ){
                    Directory.CreateDirectory( DirectoryName );
                }

                File.WriteAllText( fileName , buffer );
            } catch( Exception ){
                if( File.Exists( fileName ) ){
                    File.Delete( fileName );
                }
                return SQL_BINARY_FILE_ERROR;
            }
            return 0;
        }
        /// <summary>
        /// Returns the memo of the active query's current row. The field must exist and be of memo
        /// type, the index must be present, and CurrentRecno must be zero or more, with
        /// CurrentRecno plus startRecord not beyond nbrRecord.
        /// </summary>
        public int SQLGetBinary( int hTable , string sFieldName , int lOffset , ref string sBuffer , int iLen ){
            // sBuffer is first padded with NUL characters up to iLen; every error return leaves
            // that padding in place, and success replaces it with the value.
            sBuffer = sBuffer.PadRight( iLen , '\0' );

            string slBuffer;
            object dfValue;

            SQLTable table = null;
            SQLIndex index = null;
            int iError = GetHandleValue( hTable , ref table , ref index );

            if( iError != 0 ){
                return iError;
            }

            int iPosField = table._FieldDefinition.FindIndex( fld => sFieldName.Trim().ToUpper() == fld.fieldName.Trim().ToUpper() );

            if( iPosField < 0 ){
                return SQL_INVALID_FIELDNAME;
            }

            if( table._FieldDefinition[iPosField].fieldType.ToLower() != "memo" ){
                return SQL_INVALID_FIELD_TYPE;
            }

            if( index == null ){
                return SQL_INVALID_INDEX_HANDLE;
            }

            if( index.ActiveQuery.CurrentRecno < 0 ){
                return SQL_INVALID_RECORD_NUMBER;
            }

            if(index.ActiveQuery.CurrentRecno + index.ActiveQuery.startRecord > index.ActiveQuery.nbrRecord ){
                return SQL_INVALID_RECORD_NUMBER;
            }

            // A value buffered in the table for this recno wins over the loaded row. Its
            // fieldValueString member is read.
            if( !string.IsNullOrWhiteSpace( table.GetField( index.ActiveQuery.GetRecNo().ToString() , sFieldName ).fieldName ) ){
                dfValue = table.GetField( index.ActiveQuery.GetRecNo().ToString() , sFieldName ).fieldValueString;
            }else {
                dfValue = index.ActiveQuery.GetFieldValue( sFieldName );
            }

            // A null field value becomes an empty string rather than an error.
            if( dfValue == null ){
                slBuffer = "";
            }else {
                slBuffer = dfValue.ToString();
            }

            // A value longer than iLen is cut to iLen characters starting at lOffset; a shorter
            // value is returned whole and lOffset has no effect. For example, a 10-character value
            // with iLen 4 and lOffset 2 yields characters 2 to 5.
            if( slBuffer.Length > iLen ){
                slBuffer = dfValue.ToString().Substring( lOffset , iLen );
            }else {
                iLen = slBuffer.Length;
            }

            sBuffer = slBuffer;

            return 0;
        }
    }
}
