/*
 * Exposes a handle-based table API over SQL Server. Callers pass integer handles for connections,
 * tables, indexes and statements, which are resolved through the shared _handles registry, and
 * most methods report failure by returning a nonzero code, with 0 meaning success. SQLOpenTable
 * registers a table with two built-in record-number indexes plus the indexes listed in
 * Obdalin_Index_Properties_View. SQLCreateIndex builds an index as a persisted computed column
 * with a SQL index on it, then records its options as column properties, which SQLOpenTable reads
 * back when the table is reopened. SQLGetRecordMemory packs the current field values into one
 * fixed-width string, skipping the same fields as SQLGetRecordLength.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Transactions;
using System.Dynamic;
using Obdalin.Database.Sql;
using System.Data.Common;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Class
{
    public partial class SQLClass
    {
        /// <summary>
        /// Tears down in a fixed order. Record locks, parameters and open tables are released while
        /// the connections are still open. Then both user connections close. Then a server-side
        /// cleanup batch runs over systemSqlConnection, which is closed last because that batch
        /// needs it.
        /// </summary>
        public int SQLDisconnect(int hConnect)
        {
            Handle.Handle connectHandle = _handles.First(x => x.type == HandleType.CONNECTION);
            if (connectHandle == null)
                return SQL_NO_CONNECTION;

            lockManager.UnlockAll();
            this.Params.Clear();
            this.SQLCloseAllTables();

            SqlConnection myConnection = connectHandle.GetValue<SqlConnection>();
            myConnection.Close();
            this.mySqlConnection.Close();

            //Unlock all records for this session
            Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"Exec [ObdalinClassicDB].[dbo].[UnlockRecordsForInactiveSession] @db = '{systemSqlConnection.Database.Replace("'", "''")}';" +
                                                                    $"Exec [ObdalinClassicDB].[dbo].[CleanAllTemporaryTables] @database = '{systemSqlConnection.Database.Replace("'", "''")}';" +
                                                                    $"Exec [ObdalinClassicDB].[dbo].[CleanAllTemporaryViews] @database = '{systemSqlConnection.Database.Replace("'", "''")}';" +
                                                                    $"Exec [ObdalinClassicDB].[dbo].[CleanTemporaryElementsForUser] " +
                                                                    $"@database = '{systemSqlConnection.Database.Replace("'", "''")}', @user = '{sqlData.wbUser?.Replace("'", "''")}', @pid = '{lockManager.processID}', @spid = '{spid}';", systemSqlConnection);

            // The database and user names embedded in the batch above have every single quote
            // doubled, so a quote in a name cannot end the string literal early.
            systemSqlConnection.Close();
            return 0;
        }

        /// <summary>
        /// Reuses a matching index when one exists. Otherwise it adds a persisted computed column
        /// named after the tag that evaluates the key expression, optionally filtered by the
        /// condition. It indexes that column together with WB_RECNO, stores the index options as
        /// column properties, and registers a new index handle. It returns 0 with hIndex set, or a
        /// nonzero code whose value differs by the step that failed.
        /// </summary>
        public int SQLCreateIndex(int hTable, string sFileName, string sTag, string sExpr, string sCondition, string sWhile, int lOptions, ref int hIndex)
        {
            // Normalised to empty so that the comparison with adsCondition below can call Equals
            // on it.
            if (sCondition == null)
                sCondition = string.Empty;

            if (sWhile == null)
                sWhile = string.Empty;

            string strObjectType = "Schema";
            string strObjectName = "Table";
            bool noTag = false;
            // compound is never cleared, so ADS_COMPOUND is always stored as 1.
            bool customNback = false, customIback = false, customIdesc = false, compound = true;

            // lOptions is matched as a whole value, not bit by bit. Values not listed leave all
            // three flags false, and each pair of case labels sets the same flags.
            switch (lOptions)
            {
                case 1:// ADS_UNIQUE
                case 3:// ADS_UNIQUE + ADS_COMPOUND
                    customNback = true;
                    break;
                case 4:// ADS_CUSTOM
                case 6:
                    customIback = true;
                    break;
                case 8:// ADS_DESCENDING
                case 10:
                    customIdesc = true;
                    break;
                case 9:
                case 11: // unique + descending
                    customNback = true;
                    customIdesc = true;
                    break;
                case 12:
                case 14:// custom + desc   // I_back index
                    customIback = true;
                    customIdesc = true;
                    break;
                case 24:
                case 26:
                    customIdesc = true;
                    break;
            }

            Class.SQL.SQLTable hTableName = _handles.GetTable(hTable);
            if (hTableName == null)
                return SQL_INVALID_TABLE_HANDLE;

            // Only non-custom indexes are reused. An existing index with the same expression,
            // condition, unique flag and descending flag returns its handle without touching the
            // database. Custom indexes always get a new column.
            if (!customIback)
            {
                foreach (Class.SQL.SQLIndex index in hTableName.GetIndexes())
                {
                    if (index.adsExpression.Equals(sExpr, StringComparison.InvariantCultureIgnoreCase) &&
                        index.isUnique == customNback && index.isCustom == customIback && index.isDescending == customIdesc && index.adsCondition.Equals(sCondition, StringComparison.InvariantCultureIgnoreCase))
                    {
                        hIndex = index.handle;
                        return 0;
                    }
                }
            }

            // An empty or blank tag becomes "tmp" followed by the random part of
            // GetRandomFileName, without its extension.
            if (string.IsNullOrWhiteSpace(sTag))
            {
                noTag = true;
                sTag = "tmp" + System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName());   // genere un nom hasard
            }

            (SqlConnection sqlConnection, SqlTransaction sqlTransaction) externalSqlConnect = this.GetTableConnection(hTableName.alias);

            // The column name always ends in IDX. Custom and untagged indexes are then renamed by
            // GetSqlObjTempName. SQLCloseIndex drops the columns of indexes whose names start with
            // @tmp@, and SQLOpenTable skips such names when it reloads indexes.
            sTag += "IDX";
            if (customIback || noTag)
                sTag = Class.SQL.SQLTools.GetSqlObjTempName(sTag, sqlData);

            if (this.mySqlConnection == null)
            {
                return SQL_INVALID_CONNECTION_HANDLE;
            }
            // The field list is needed below, both to detect a column that already has the tag's
            // name and to translate the expression.
            if (hTableName._FieldDefinition == null)
            {
                hTableName.ResetFieldDescription(systemSqlConnection, null);
            }
            // si le champ du name index existe deja dans la table on le supprime (par forcé on detruit le champs et l'index)
            if (hTableName._FieldDefinition.Find(f => f.fieldName.Equals(sTag, StringComparison.CurrentCultureIgnoreCase)) != null)
            {
                // The index is dropped before its column, because SQL Server will not drop a
                // column that an index still uses. For custom indexes the companion @SELECTED flag
                // column is dropped as well.
                bool success = Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"DROP INDEX IF EXISTS [{hTableName.sqlName}].[{sTag}]", externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction);
                if (!success)
                    return 99999;
                success = Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{hTableName.sqlName}] DROP COLUMN IF EXISTS [{sTag}]", externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction);
                if (!success)
                    return 88888;

                if (customIback && !Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{hTableName.sqlName}] DROP COLUMN IF EXISTS [{sTag}@SELECTED]", externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction))
                    return 88887;

            }

            // strFilter2 keeps the caller's original condition, while sCondition is overwritten
            // with its SQL translation. The stored properties and the SQLIndex record use the
            // original condition.
            string strFilter2 = sCondition;
            string strIndex = Class.SQL.SQLTools.ReplaceIndex(sExpr, hTableName._FieldDefinition);   // replace index reference (like {  by [ if needed
            // add where clause to index
            if (!string.IsNullOrWhiteSpace(sCondition))
            {
                sCondition = Class.SQL.SQLTools.ParseDBFSQL(strFilter2, hTableName._FieldDefinition, null);
                // Rows that fail the condition get the key '*' instead of their own key. They stay
                // in the column but sort together as one group.
                strIndex = $"iif({sCondition}, {strIndex}, '*')";
            }
            // create Flag Index
            if (customIback)
            {
                // Custom indexes add a nullable BIT flag column. Only rows whose flag is 1 get
                // their real key; every other row gets '* '. Which rows belong to the index is
                // therefore controlled by setting that flag.
                if (!SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{hTableName.sqlName}] ADD [{sTag}@SELECTED] BIT", externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction))
                    return 777779;
                strIndex = $"iif(ISNULL([{sTag}@SELECTED],0)=1,{strIndex},'* ')";
            }

            // SPECIAL CASE : PARAM
            if (hTableName.sqlName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                //PARAM view is used for performance issue to index Id field is the more used it is unique and we set is as a clustered index wich give best fast as possible
                //we need to recreate the view it self (WB_HASH columns must be excluded)
                StringBuilder columns = new StringBuilder();
                // Computed columns are left out too, so the rebuilt view lists only stored columns
                // apart from WB_HASH.
                foreach (SQLFields field in hTableName._FieldDefinition)
                {
                    if (field.fieldName != "WB_HASH" && field.isComputed == false)
                    {
                        if (columns.Length > 0)
                            columns.Append(", ");
                        columns.Append($"[{field.fieldName}]");
                    }
                }
                // The view adds IDIDX, which holds the upper-cased Id as CHAR(25) for rows not
                // marked deleted and 25 spaces for deleted rows. The index created further down on
                // [sTag] refers to a column of this view.
                if (!SQLTools.SqlExecuteNonQuery($"ALTER VIEW {hTableName.schema}.[{hTableName.sqlNameToRead}] WITH SCHEMABINDING AS SELECT {columns.ToString()}, (iif( isnull(wb_deleted,0) <> 1,UPPER(cast([Id] as CHAR(25))),space(25))) as IDIDX FROM {hTableName.schema}.[{hTableName.sqlName}]", externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction))
                {
                    return 77777;	// error adding index script 1
                }

                //Clustered index must be used on view needs specific mode, see: https://docs.microsoft.com/en-us/sql/t-sql/statements/create-index-transact-sql?view=sql-server-ver15#considerations-when-creating-indexes-on-views
                if (!SQLTools.SqlExecuteNonQuery($"CREATE UNIQUE CLUSTERED INDEX [WB_RECNO_CLUSTERDIDX] ON {hTableName.schema}.[{hTableName.sqlNameToRead}]([WB_RECNO]);", externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction))
                {
                    return 77777;	// error adding index script 1
                }
                if (!Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"CREATE INDEX [{sTag}] ON {hTableName.schema}.[{hTableName.sqlNameToRead}] ([{sTag}])", externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction))
                {
                    return 66666;	// error adding index script 2
                }
                // The options are then stored against the view instead of the table.
                strObjectName = "View";
            }
            else
            {// NORMAL CASE
                // The computed column is PERSISTED so SQL Server can index it. The ALTER is given
                // four times the connection timeout because persisting computes the key for every
                // existing row.
                if (!SQLTools.SqlExecuteNonQuery($"ALTER TABLE [{hTableName.sqlName}] ADD [{sTag}] AS ({strIndex}) PERSISTED"
                                               , externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction, out Exception ex, false, externalSqlConnect.sqlConnection.ConnectionTimeout * 4))
                {
                    return 77777;	// error adding index script 1
                }
                // WB_RECNO is the second key column, so rows with equal keys are ordered by record
                // number.
                if (!Obdalin.Database.Class.SQL.SQLTools.SqlExecuteNonQuery($"CREATE INDEX [{sTag}] ON [{hTableName.sqlName}] ([{sTag}], WB_RECNO)"
                                               , externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction))
                {
                    return 66666;	// error adding index script 2
                }
            }

            // SQLOpenTable reads these properties back from Obdalin_Index_Properties_View to
            // rebuild the index on reopen. ADS_CONDITION holds the untranslated condition, which
            // the reuse check compares with the caller's condition.
            SQLTools.SetColumnProperty("ADS_UNIQUE", (customNback ? "1" : "0"), hTableName.sqlNameToRead, sTag, true, externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction, strObjectType, strObjectName);
            SQLTools.SetColumnProperty("ADS_CUSTOM", (customIback ? "1" : "0"), hTableName.sqlNameToRead, sTag, true, externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction, strObjectType, strObjectName);
            SQLTools.SetColumnProperty("ADS_DESCENDING", (customIdesc ? "1" : "0"), hTableName.sqlNameToRead, sTag, true, externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction, strObjectType, strObjectName);
            SQLTools.SetColumnProperty("ADS_COMPOUND", (compound ? "1" : "0"), hTableName.sqlNameToRead, sTag, true, externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction, strObjectType, strObjectName);
            SQLTools.SetColumnProperty("ADS_EXPRESSION", sExpr, hTableName.sqlNameToRead, sTag, true, externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction, strObjectType, strObjectName);
            SQLTools.SetColumnProperty("ADS_CONDITION", strFilter2, hTableName.sqlNameToRead, sTag, true, externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction, strObjectType, strObjectName);

            // add it in obdalin index
            Class.SQL.SQLIndex idx = new Class.SQL.SQLIndex(sTag, strIndex, customNback, customIback, customIdesc, hTableName);
            // The SQLIndex is built from the translated key strIndex. Expression and adsExpression
            // hold the caller's expression, which is what the reuse check above compares against.
            idx.HTable = hTableName.handle;
            idx.isDescending = customIdesc;
            idx.KeyFrom = "";
            idx.KeyTo = "";
            idx.Expression = sExpr;
            idx.adsExpression = sExpr;
            idx.adsCondition = strFilter2;

            // Define Q.Index as current index if needed 
            hIndex = _handles.AddIndex(idx);
            // An index registered earlier on the same table under the same name, for example after
            // its column was dropped and recreated above, loses its handle. If the table's current
            // query pointed at that old handle, it is moved to the new one.
            var dupIndex = _handles.IndexesHandles().Where(x => x.table.handle == hTableName.handle && x.Name.Equals(idx.Name, StringComparison.InvariantCultureIgnoreCase) && x.handle != idx.handle).FirstOrDefault();
            if (dupIndex != null)
            {
                _handles.RemoveHandle(dupIndex.handle);
                if (hTableName.CurrentQuery == dupIndex.handle)
                {
                    hTableName.CurrentQuery = idx.handle;
                }
            }
            // Reloads the field list so that the new computed column, and any flag column, appear
            // in _FieldDefinition.
            hTableName.ResetFieldDescription(externalSqlConnect.sqlConnection, externalSqlConnect.sqlTransaction);
            return 0;
        }

        public int SQLRegisterCallbackFunction(int lCallBack, int lIdCallBack)
        {
            return 0;
        }

        /// <summary>
        /// Returns the iIndexOrder-th registered index (1-based) that belongs to hTable, in
        /// registry order. For example, with indexes registered for tables A, B, A, order 2 for A
        /// gives the second A index. When fewer indexes match, or the order is 0 or negative,
        /// hIndex keeps its incoming value and 0 is returned.
        /// </summary>
        public int SQLGetIndexHandleByOrder(int hTable, int iIndexOrder, ref int hIndex)
        {
            if (_handles.GetTable(hTable) == null)
                return SQL_INVALID_TABLE_HANDLE;

            Class.SQL.SQLIndex[] indexes = _handles.IndexesHandles();
            int counter = 0;

            for (int i = 0; i < indexes.Length; i++)
            {
                if (indexes[i].HTable == hTable)
                {
                    counter++;
                    if (counter == iIndexOrder)
                    {
                        hIndex = indexes[i].handle;
                        break;
                    }
                }
            }
            return 0;
        }

        public int SQLOpenTable(int hConnect, string sName, string sAlias, AdsTableTypeOptions iTableType, AdsCharacterTypes iChartType, AdsTableLockTypeOptions iLockType, AdsTableCheckRightsOptions iCheckRights, AdsOpenTableOptions lOptions, ref int hTable)
        {
            // Casts each enum option to int and delegates to the integer overload.
            return SQLOpenTable(hConnect, sName, sAlias, (int)iTableType, (int)iChartType, (int)iLockType, (int)iCheckRights, (int)lOptions, ref hTable);
        }

        /// <summary>
        /// Opens a table under an alias. If a handle for that alias is already open, it is
        /// returned. Otherwise the method checks that the table exists, takes the open lock,
        /// registers a new SQLTable with its record-number and natural-order indexes, loads the
        /// stored indexes, and positions on record 1.
        /// </summary>
        public int SQLOpenTable(int hConnect, string sName, string sAlias, int iTableType, int iChartType, int iLockType, int iCheckRights, int lOptions, ref int hTable)
        {
            if (sAlias == null)
                sAlias = string.Empty;

            Class.SQL.SQLTable sqlTable;
            Class.SQL.SQLIndex idx;

            string strLastIndex = "";
            string tempTableName = sName;
            bool isCkJobTable = false;

            if (_handles.GetConnection(hConnect) == null)
                return SQL_INVALID_CONNECTION_HANDLE;

            // The alias match is case-insensitive and ignores closed tables. It returns the most
            // recently registered matching handle, whatever table name that handle was opened
            // with.
            var alreadyOpen = _handles.TablesHandles().Where(tbl => string.Equals(tbl.alias, sAlias, StringComparison.CurrentCultureIgnoreCase) && !tbl.isClose);
            if (alreadyOpen.Count() > 0)
            {
                hTable = alreadyOpen.Last().handle;
                return 0;
            }

            string tableName = SQLTools.GetCleanTableName(sName, sqlData);

            // A temporary table gets the temporary-object name unless the caller already passed a
            // name starting with @tmp@. It is registered as TEMPTABLE.
            if (Class.SQL.SQLTools.IsTempTable(tempTableName, sqlData))
            {
                isCkJobTable = true;
                if (!tableName.StartsWith("@tmp@", StringComparison.InvariantCultureIgnoreCase))
                    tableName = Class.SQL.SQLTools.GetSqlObjTempName(tableName, sqlData);
            }

            var activeDataBase = $"[{sqlData.sqlDatabase}]";

            //Check if table with the same alias is already open
            if (_handles.TablesHandles().Where(x => x.sqlName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase) && x.isClose == false && x.alias.Equals(sAlias, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault() != null)
                return 7008;

            AdsTableTypeOptions at = AdsEnum.GetEnumByInt<AdsTableTypeOptions>(iTableType, AdsTableTypeOptions.ADS_CDX);
            AdsCharacterTypes ct = AdsEnum.GetEnumByInt<AdsCharacterTypes>(iChartType, AdsCharacterTypes.ADS_ANSI);
            AdsTableLockTypeOptions lt = AdsEnum.GetEnumByInt<AdsTableLockTypeOptions>(iLockType, AdsTableLockTypeOptions.ADS_COMPATIBLE_LOCKING);
            AdsTableCheckRightsOptions cr = AdsEnum.GetEnumByInt<AdsTableCheckRightsOptions>(iCheckRights, AdsTableCheckRightsOptions.ADS_CHECKRIGHTS);
            AdsOpenTableOptions lo = AdsEnum.GetEnumByInt<AdsOpenTableOptions>(lOptions, AdsOpenTableOptions.ADS_DEFAULT);

            // Existence is checked in the active database's INFORMATION_SCHEMA, with the name
            // passed as a parameter. A missing table returns the same code as a failed lock.
            var command = new SqlCommand($"SELECT COUNT(*) FROM {activeDataBase}.INFORMATION_SCHEMA.TABLES where table_name = @tableName", mySqlConnection, mySqlTransaction);
            command.Parameters.AddWithValue("@tableName", tableName);
            int tableExist = Convert.ToInt32(command.ExecuteScalar());
            if (tableExist == 0)
            {
                return 7008; // unable to open the file
            }

            // The lock manager receives lOptions == 1 as a flag. The lock record number it returns
            // is kept on the table as lockRecno.
            if (!this.lockManager.SetOpenTable(tableName, lOptions == 1, out int lockRecordNumber))
                return 7008; // unable to open the file

            sqlTable = new Class.SQL.SQLTable(tableName, at, ct, lt, cr, lo, this, isCkJobTable ? SqlTableType.TEMPTABLE : SqlTableType.TABLE);
            sqlTable.lockRecno = lockRecordNumber;
            sqlTable.alias = sAlias.ToUpper();
            // The table is registered first, and hTable is taken from the handle that AddTable
            // assigns. The field list is then read over systemSqlConnection.
            _handles.AddTable(sqlTable);
            sqlTable.ResetFieldDescription(systemSqlConnection);
            hTable = sqlTable.handle;

            // Two internal indexes over WB_RECNO are built here. The unnamed recnoIndex is used
            // for table record counts and the initial positioning; the other is named
            // NATURAL_ORDER. Neither is passed to AddIndex here.
            idx = new Class.SQL.SQLIndex(sqlTable, "WB_RECNO");
            idx.HTable = sqlTable.handle;
            idx.isDescending = false;
            idx.Name = "";
            idx.KeyFrom = "";
            idx.KeyTo = "";
            idx.Expression = "";
            sqlTable.recnoIndex = idx;
            idx = new Class.SQL.SQLIndex(sqlTable, "WB_RECNO");
            idx.HTable = sqlTable.handle;
            idx.isDescending = false;
            idx.Name = "NATURAL_ORDER";
            idx.KeyFrom = "";
            idx.KeyTo = "";
            idx.Expression = "";
            sqlTable.naturalOrderIndex = idx;

            /*
			 *  RETRIEVE ASSOCIED INDEX
			 */
            using (SqlCommand mySqlCommand = new SqlCommand("SELECT [column] as IndexName, [order], ADS_DESCENDING, ADS_UNIQUE, ADS_CUSTOM, ADS_COMPOUND, ADS_EXPRESSION, ADS_CONDITION FROM [Obdalin_Index_Properties_View] WHERE [TABLE] = @tableName ORDER BY [order]", systemSqlConnection))
            {
                // Properties are looked up by sqlNameToRead, the name that SQLCreateIndex stores
                // them under.
                mySqlCommand.Parameters.AddWithValue("@tableName", sqlTable.sqlNameToRead);
                using (SqlDataReader myResultSet = mySqlCommand.ExecuteReader())
                {
                    if (myResultSet.HasRows)
                    {
                        while (myResultSet.Read())
                        {
                            string indexName = myResultSet["IndexName"].ToString();
                            // Skips names starting with @tmp@, and any name equal to the last
                            // loaded index's Name followed by IDX. For example, once an index
                            // named X is loaded, a following row named XIDX is skipped.
                            if (indexName != $"{strLastIndex}IDX" && !indexName.StartsWith("@tmp@"))
                            {
                                bool customIdesc = myResultSet["ADS_DESCENDING"].ToString() == "1";
                                bool customNback = myResultSet["ADS_UNIQUE"].ToString() == "1";
                                bool customIback = myResultSet["ADS_CUSTOM"].ToString() == "1";
                                bool compound = myResultSet["ADS_COMPOUND"].ToString() == "1";
                                // The stored expression is translated again against the current
                                // field list. adsExpression and adsCondition keep the raw stored
                                // values, so SQLCreateIndex can match them for reuse.
                                idx = new Class.SQL.SQLIndex(indexName, Class.SQL.SQLTools.ReplaceIndex(myResultSet["ADS_EXPRESSION"].ToString(), sqlTable._FieldDefinition), customNback, customIback, customIdesc, sqlTable);

                                idx.KeyFrom = "";
                                idx.KeyTo = "";
                                idx.adsCondition = myResultSet["ADS_CONDITION"].ToString();
                                idx.adsExpression = myResultSet["ADS_EXPRESSION"].ToString();
                                _handles.AddIndex(idx);
                                strLastIndex = idx.Name;
                            }
                        }
                    }
                }
            }
            // Positions the record-number index on record 1 before returning.
            sqlTable.recnoIndex.ActiveQuery.GotoRecno(1);
            return 0;
        }

        /// <summary>
        /// Reads the server's current date (style 103, dd/mm/yyyy) and time (style 108, hh:mi:ss)
        /// in one query. If no row comes back nothing is set, and 0 is returned either way. lTime
        /// is set to 1, not to a time value.
        /// </summary>
        public int SQLGetServerTime(int hConnect, ref string sDateBuf, ref int iDateBufLen, ref int lTime, ref string sTimeBuf, ref int iTimeBufLen)
        {
            using (SqlCommand sqlGetTimestamp = new SqlCommand("SELECT CONVERT(varchar, CURRENT_TIMESTAMP,103) as CURDATE, CONVERT(varchar, CURRENT_TIMESTAMP,108) as CURTIME;", mySqlConnection, mySqlTransaction))
            {
                using (SqlDataReader odr = sqlGetTimestamp.ExecuteReader())
                {
                    if (odr.HasRows == true)
                    {
                        odr.Read();
                        sDateBuf = odr["CURDATE"].ToString();
                        if (sDateBuf.Length > SQL_DOUBLE)
                        {
                            sDateBuf = sDateBuf.Substring(0, SQL_DOUBLE);
                        }

                        sTimeBuf = odr["CURTIME"].ToString();
                        // Removes any part from the last dot onward, such as fractional seconds.
                        // Style 108 output normally has none.
                        if (sTimeBuf.LastIndexOf('.') > 0)
                        {
                            sTimeBuf = sTimeBuf.Substring(0, sTimeBuf.LastIndexOf('.'));
                        }

                        // The reported lengths are those of the trimmed strings, while the
                        // returned strings themselves are not trimmed.
                        iDateBufLen = sDateBuf.Trim().Length;
                        iTimeBufLen = sTimeBuf.Trim().Length;
                        lTime = 1;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Field numbers are 1-based and count every entry in _FieldDefinition, computed fields
        /// included. For example, iFieldNum 1 returns _FieldDefinition[0]. On entry iBufferLen is
        /// the caller's capacity; on return it is the trimmed name's length. A longer name returns
        /// SQL_INSUFFICIENT_BUFFER and leaves sFieldName unchanged.
        /// </summary>
        public int SQLGetFieldName(int hTable, int iFieldNum, ref string sFieldName, ref int iBufferLen)
        {
            Class.SQL.SQLTable tbl = null;
            int err = this.GetHandleValue(hTable, out tbl);
            if (err != 0)
            { return err; }
            if (tbl._FieldDefinition == null)
            {
                tbl.ResetFieldDescription(systemSqlConnection);
            }
            if (iFieldNum < 1 || iFieldNum > tbl._FieldDefinition.Count)
            {
                return SQL_INVALID_FIELDNUMBER;
            }
            if (tbl._FieldDefinition[iFieldNum - 1].fieldName.Trim().Length > iBufferLen)
            {
                return SQL_INSUFFICIENT_BUFFER;
            }
            sFieldName = tbl._FieldDefinition[iFieldNum - 1].fieldName.Trim();
            iBufferLen = sFieldName.Length;
            return 0;
        }

        /// <summary>
        /// Clears the index's key range and active query. The index itself stays registered unless
        /// its field name marks it as temporary.
        /// </summary>
        public int SQLCloseIndex(int hIndex)
        {
            Class.SQL.SQLTable tbl = null;
            Class.SQL.SQLIndex idx = null;

            int err = this.GetHandleValue(hIndex, out tbl, out idx);
            if (err != 0)
            { return err; }

            idx.KeyFrom = "";
            idx.KeyTo = "";

            if (idx.fieldName.StartsWith("@tmp@"))
            {
                // Runs over systemSqlConnection with no transaction, using the fully qualified
                // table name. The index is dropped before the column it is built on, then the
                // @SELECTED flag column, and then the handle is removed.
                Class.SQL.SQLTools.SqlExecuteNonQuery($@"DROP INDEX IF EXISTS [{idx.fieldName}] ON [{idx.table.dbName}].[{idx.table.schema}].[{idx.table.sqlName}];
					                           ALTER TABLE [{idx.table.dbName}].[{idx.table.schema}].[{idx.table.sqlName}] DROP COLUMN IF EXISTS [{idx.fieldName}]
					                           ALTER TABLE [{idx.table.dbName}].[{idx.table.schema}].[{idx.table.sqlName}] DROP COLUMN IF EXISTS [{idx.fieldName}@SELECTED]", systemSqlConnection, null);
                _handles.RemoveHandle(idx.handle);
            }
            // If the table has no current index or is using this one, the table falls back to its
            // record-number index.
            if (tbl.currentIndex == null || tbl.currentIndex.Equals(idx))
                tbl.CurrentQuery = tbl.recnoIndex.handle;

            // raz the filter index
            idx.ActiveQuery = null;

            return 0;
        }

        /// <summary>
        /// Every table or cursor handle opened from this statement is closed before the statement
        /// handle itself is removed.
        /// </summary>
        public int SQLCloseSQLStatement(int lStatement)
        {
            Class.SQL.SQLStatement sqlStatement = _handles.GetStatement(lStatement);
            if (sqlStatement == null)
            {
                return SQL_INVALID_SQLSTATEMENT_HANDLE;
            }

            foreach (var handle in _handles.FindAll(h => (h.type == HandleType.TABLE || h.type == HandleType.CURSOR) && ((Class.SQL.SQLTable)h.handleValue).sqlStatement == lStatement))
                this.SQLCloseTable(handle.handle);

            _handles.RemoveHandle(sqlStatement.handle);
            return 0;
        }

        /// <summary>
        /// ADS_REFRESHCOUNT only forces a reload and is not stored; any other option is remembered
        /// in recnoFilter. Tables and cursors are counted through recnoIndex. Index handles are
        /// counted through their own query, and options other than the two respect options fall
        /// back to the table's scope count.
        /// </summary>
        public int SQLGetRecordCount(int hTable, int iFilterOption, ref int lCount)
        {
            Class.SQL.SQLTable tbl = null;
            Class.SQL.SQLIndex idx = null;
            HandleType type = HandleType.UNKNOWN;
            int error = this.GetHandleValue(hTable, out tbl, out idx, out type);
            if (error != 0)
            { return error; }

            AdsFilterOptions iFilter = (AdsFilterOptions)iFilterOption;

            if (iFilter != AdsFilterOptions.ADS_REFRESHCOUNT)
                tbl.recnoFilter = (AdsFilterOptions)iFilterOption;

            switch (type)
            {
                case HandleType.TABLE:
                case HandleType.CURSOR:

                    // The data is reloaded only when a refresh is requested or the query is marked
                    // stale. Otherwise the cached count is returned.
                    if (iFilter == AdsFilterOptions.ADS_REFRESHCOUNT || tbl.recnoIndex.ActiveQuery.ToRefresh)
                        tbl.recnoIndex.ActiveQuery.RefreshData(tbl.recnoIndex, tbl.sqlNameToRead, mySqlConnection);

                    lCount = tbl.recnoIndex.ActiveQuery.countElementInScope;
                    break;
                case HandleType.INDEX_ORDER:
                    if (idx == null)
                        return SQL_INVALID_INDEX_HANDLE;

                    if (iFilter == AdsFilterOptions.ADS_REFRESHCOUNT || idx.ActiveQuery.ToRefresh)
                        idx.ActiveQuery.RefreshData(idx, tbl.sqlNameToRead, mySqlConnection);

                    switch (iFilter)
                    {
                        case AdsFilterOptions.ADS_RESPECTFILTERS:
                            // Both respect options give the same RecordCount(false) result here.
                            lCount = idx.ActiveQuery.RecordCount(false);
                            break;
                        case AdsFilterOptions.ADS_RESPECTSCOPES:
                            lCount = idx.ActiveQuery.RecordCount(false);
                            break;
                        default:
                            lCount = tbl.recnoIndex.ActiveQuery.countElementInScope;
                            break;
                    }
                    break;
            }
            return 0;
        }

        public int SQLGetRecordLength(int hTable, ref int sLength)
        {
            // Delegates with withRecno false, so the system fields are excluded.
            return SQLGetRecordLength(hTable, ref sLength, false);
        }
        /// <summary>
        /// Sums fieldLength over the fields that the record buffer carries. Without withRecno,
        /// every name in _systemField and every computed field is skipped; with it, only WB_HASH
        /// and computed fields are skipped. If no fields remain, the length is 0.
        /// </summary>
        public int SQLGetRecordLength(int hTable, ref int sLength, bool withRecno)
        {
            sLength = 0;
            Class.SQL.SQLTable tbl = _handles.GetTable(hTable);
            if (tbl == null)
            {
                return SQL_INVALID_TABLE_HANDLE;
            }

            if (tbl._FieldDefinition == null)
            {
                tbl.ResetFieldDescription(systemSqlConnection);
            }

            for (int i = 0; i < tbl._FieldDefinition.Count; i++)
            {
                if (withRecno == false)
                {
                    if (this._systemField.Contains(tbl._FieldDefinition[i].fieldName.ToUpper()) || tbl._FieldDefinition[i].isComputed == true)
                        continue;
                }
                else
                {
                    if (tbl._FieldDefinition[i].fieldName.ToUpper() == "WB_HASH" || tbl._FieldDefinition[i].isComputed == true)
                        continue;
                }

                sLength += tbl._FieldDefinition[i].fieldLength;
            }

            return 0;
        }

        /// <summary>
        /// Builds the record buffer from the values returned by table.GetField("-1", ...), skipping
        /// the same fields as SQLGetRecordLength. Each field type has its own layout, and sLength
        /// is the length of the resulting string. A missing value is treated as an empty string.
        /// </summary>
        public int SQLGetRecordMemory(ref string sRec, ref int sLength, ref Class.SQL.SQLTable table, bool withRecno = true)
        {
            sRec = "";
            for (int i = 0; i < table._FieldDefinition.Count; i++)
            {
                if (withRecno == false)
                {
                    if (this._systemField.Contains(table._FieldDefinition[i].fieldName.ToUpper()) || table._FieldDefinition[i].isComputed == true)
                        continue;
                }
                else
                {
                    if (table._FieldDefinition[i].fieldName.ToUpper() == "WB_HASH" || table._FieldDefinition[i].isComputed == true)
                        continue;
                }

                Class.SQL.SQLFields field = table.GetField("-1", table._FieldDefinition[i].fieldName);
                if (field.fieldValueString == null)
                {
                    field.fieldValueString = "";
                }
                switch (table._FieldDefinition[i].fieldType.ToUpper())
                {
                    case "DATETIME":
                        try
                        {
                            // Dates are written as yyyyMMdd. An unparsable or empty value becomes
                            // 8 spaces.
                            sRec = sRec + DateTime.Parse(field.fieldValueString).ToString("yyyyMMdd");
                        }
                        catch
                        {
                            sRec = sRec + "".PadRight(8);
                        }
                        continue;
                    case "NUMERIC":
                        string pattern;
                        // Builds a right-aligned numeric pattern with fieldDecimal decimals. For
                        // example, length 8 with 2 decimals gives fieldLength minus fieldDecimal
                        // minus 2 = 4 '#' signs, so the pattern is "####0.00", and 12.5 becomes
                        // "12.50", padded on the left to "   12.50". Without decimals, length 5
                        // gives "####0".
                        if (table._FieldDefinition[i].fieldDecimal > 0)
                        {
                            pattern = string.Format("{0}0.{1}",
                                "".PadRight(table._FieldDefinition[i].fieldLength - table._FieldDefinition[i].fieldDecimal - 2, '#'),
                                "".PadRight(table._FieldDefinition[i].fieldDecimal, '0')
                                );
                        }
                        else
                        {
                            pattern = string.Format("{0}0",
                                "".PadRight(table._FieldDefinition[i].fieldLength - 1, '#')
                                );
                        }
                        string valueFormated = "";
                        try
                        {
                            valueFormated = Decimal.Parse(field.fieldValueString).ToString(pattern, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            // An unparsable value is written as zero in the same pattern, for
                            // example "0.00".
                            valueFormated = 0.ToString(pattern, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        sRec = sRec + valueFormated.PadLeft(table._FieldDefinition[i].fieldLength);
                        continue;
                    case "BOOLEAN":
                    case "BOOL":
                        if (field.fieldValueString.ToUpper() == "TRUE")
                        { // True
                            // The WB_DELETED flag is moved to the front of the buffer, 'T' when
                            // the row is deleted and a space otherwise. Other boolean fields
                            // append 'T' or 'F' at their own position.
                            if (table._FieldDefinition[i].fieldName.ToUpper() == "WB_DELETED")
                            { // deleted field
                                sRec = "T" + sRec;  // add character fonction for true
                                continue;
                            }
                            sRec = sRec + "T";  // add character fonction for true
                            continue;
                        }
                        else if (table._FieldDefinition[i].fieldName.ToUpper() == "WB_DELETED")
                        { // deleted field
                            sRec = " " + sRec;  // add character fonction for false
                            continue;
                        }
                        sRec = sRec + "F";  // add character fonction for false
                        continue;
                    default:
                        if (field.fieldValueString == null)
                        {
                            sRec = sRec + "".PadRight(table._FieldDefinition[i].fieldLength);
                            continue;
                        }
                        // Other types are written as their string value, right-padded with spaces
                        // to fieldLength.
                        if (field.fieldValueString.Length <= table._FieldDefinition[i].fieldLength)
                        {
                            sRec = sRec + field.fieldValueString.PadRight(table._FieldDefinition[i].fieldLength);
                            continue;
                        }
                        sRec = sRec + field.fieldValueString.PadRight(table._FieldDefinition[i].fieldLength);
                        continue;
                }
            }
            sLength = sRec.Length;
            return 0;
        }
    }
}
