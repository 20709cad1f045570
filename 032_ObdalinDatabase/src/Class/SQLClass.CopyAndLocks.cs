/*
 * Implements table-level operations over SQL Server tables addressed through integer handles: the
 * deleted flag, file-name resolution, table copies, record search, dropping tables, database
 * backup and restore, statement options, and table and record locks. A table copy runs in a fixed
 * order. SQLCopyTable cleans the target name, SQLCopyTableStructure creates the sequence and the
 * table, SQLOpenTable opens a handle on the new table, and SQLCopyTableContents inserts the rows
 * before that handle is closed. Locks go through lockManager, keyed by table name, sqlData.wbUser
 * and spid. Tables opened ADS_EXCLUSIVE bypass record locks.
 */
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using static Obdalin.Database.Class.SQL.SQLTools;
using System.Security.Policy;
using static System.Collections.Specialized.BitVector32;
using SqlParameter = System.Data.SqlClient.SqlParameter;

namespace Obdalin.Database.Class
{
	public partial class SQLClass
	{
		public struct Param
		{
			public string value;
			public int recno;
			public Param(int recno, string value)
			{
				this.value = value;
				this.recno = recno;
			}
		}

		/// <summary>
		/// Reads WB_DELETED for the row under the index's active query. A cached pending value
		/// (GetField with a non-blank fieldName, keyed by record number) takes priority over the
		/// query row. DBNull reads as 0, and any other value goes through Convert.ToInt32. A table
		/// handle without an index returns SQL_INVALID_INDEX_HANDLE.
		/// </summary>
		public int IsRecordDeleted(int hTable, ref int pbDeleted)
		{
			string colDeleted = "WB_DELETED";
			object colDeletedValue = null;
			SQLTable workTable = null;
			SQLIndex workIndex = null;
			int lRet = GetHandleValue(hTable, ref workTable, ref workIndex);
			if (lRet != 0)
			{
				return lRet;
			}

			if (workIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}

			if (!string.IsNullOrWhiteSpace(workTable.GetField(workIndex.ActiveQuery.GetRecNo().ToString(), colDeleted).fieldName))
			{
				colDeletedValue = workTable.GetField(workIndex.ActiveQuery.GetRecNo().ToString(), colDeleted).fieldValueString;
			}
			else
			{
				colDeletedValue = workIndex.ActiveQuery.GetFieldValue(colDeleted);
			}

			if (colDeletedValue is DBNull)
			{
				pbDeleted = 0;
			}
			else
			{
				pbDeleted = Convert.ToInt32(colDeletedValue);
			}

			return 0;
		}

		/// <summary>
		/// Option 1 returns fullName unchanged. Option 2 appends ".DBF" unless the name already
		/// ends in .org or .tmp, ignoring case. Option 3 does the same after prefixing
		/// sqlData.pathName and adds a backslash when the path lacks a trailing separator. For
		/// example, path "C:\data" and table "CLIENTS" give "C:\data\CLIENTS.DBF", len 20. Any
		/// other option behaves like 1.
		/// </summary>
		public int SQLGetTableFileName(int handle, int option, ref string file, ref int len)
		{
			SQLTable workTable = _handles.GetTable(handle);

			if (workTable == null)
			{
				return SQL_INVALID_HANDLE;
			}

			file = workTable.fullName;

			switch (option)
			{
				case 2:
					if (!(file.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase) || file.EndsWith(".tmp", StringComparison.InvariantCultureIgnoreCase)))
					{
						file = file + ".DBF";
					}

					break;
				case 3:
					_ = sqlData.pathName;
					file = sqlData.pathName + ((sqlData.pathName.EndsWith("/") || sqlData.pathName.EndsWith("\\")) ? "" : "\\") + file;

					if (!(file.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase) || file.EndsWith(".tmp", StringComparison.InvariantCultureIgnoreCase)))
					{
						file = file + ".DBF";
					}

					break;
				case 1:
					break;
			}

			len = file.Length;

			return 0;
		}

		/// <summary>
		/// A failure while creating the structure or opening the new table returns that code with
		/// no rows copied. A failure while copying rows returns SQL_INFO_COPY_MADE_BY_CLIENT
		/// instead of the raw code. The destination handle is closed in either case.
		/// </summary>
		public int SQLCopyTable(int hTable, int usFilterOption, string pucFile, bool withIndex = false)
		{
			// The name is cleaned once here so that structure creation and SQLOpenTable both use
			// the same target name.
			pucFile = GetCleanTableName(pucFile, sqlData);

			SQLTable workTable = _handles.GetTable(hTable);

			if (workTable == null)
			{
				return SQL_INVALID_TABLE_HANDLE;
			}

			int ret = SQLCopyTableStructure(hTable, pucFile, withIndex);

			if (ret != 0)
			{
				return ret;
			}

			int destHandle = 0;

			ret = SQLOpenTable(GetHandleForActualConnection(), pucFile, pucFile, 0, 0, 0, 0, 0, ref destHandle);
			if (ret != 0)
			{
				return ret;
			}

			ret = SQLCopyTableContents(hTable, destHandle, usFilterOption);

			SQLCloseTable(destHandle);

			return ret == 0? 0 : SQL_INFO_COPY_MADE_BY_CLIENT;
		}

		/// <summary>
		/// Builds a single CREATE TABLE column list from the source field definitions. Computed
		/// columns are copied only when withIndex is set. Their definitions come from
		/// sys.computed_columns, matched on the source sqlName, and they are recreated as
		/// PERSISTED.
		/// </summary>
		public int SQLCopyTableStructure(int hTable, string pucFile, bool withIndex = false)
		{
			SQLTable workTable = _handles.GetTable(hTable);
			StringBuilder definition = new StringBuilder();

			var computedColumns = new Dictionary<string, string>();
			if (withIndex)
			{
				var sqlCmd = new SqlCommand(@"SELECT name AS [column], definition
                                FROM sys.computed_columns
                                WHERE OBJECT_NAME(object_id) = @tableName", systemSqlConnection);
				sqlCmd.Parameters.AddWithValue("@tableName", (object)workTable.sqlName ?? DBNull.Value);

				using (var reader = sqlCmd.ExecuteReader())
				{
					while (reader.Read())
					{
						computedColumns.Add(reader["column"].ToString(), reader["definition"].ToString());
					}
				}
			}
			

			foreach (SQLFields f in workTable._FieldDefinition)
			{
				if (f.isComputed)
				{
					if (withIndex) definition.Append((definition.Length > 0 ? "," : "") + "[" + f.fieldName + "] AS (" + computedColumns[f.fieldName] + ") PERSISTED");
				}
				else
				{
					string defValue = ""; 
					// The comma is written only after the first column, so the list never starts
					// with one.
					if (definition.Length > 0)
					{
						definition.Append(",");
					}

					definition.Append("[" + f.fieldName + "]");
					// Maps each field type: STRING and VARCHAR become VARCHAR(length), LOGICAL
					// becomes BIT, NUMERIC and INTEGER become NUMERIC(length,decimals), MEMO
					// becomes VARBINARY(max) and DATE becomes DATETIME. Any other type returns
					// SQL_INVALID_EXPRESSION before anything is sent to the server.
					switch (f.GetAdsType())
					{
						case AdsFieldType.STRING:
						case AdsFieldType.VARCHAR:
							definition.Append($" VARCHAR({f.fieldLength})");
							// Single quotes in the default are doubled, so O'Neil becomes
							// 'O''Neil'. A null default still produces '', so every string column
							// gets DEFAULT ''.
							defValue = $"'{f.GetDefaultValue()?.Replace("'", "''")}'";
							break;
						case AdsFieldType.LOGICAL:
							definition.Append(" BIT");
							// The literal text "null" is not empty, so BIT and DATETIME columns
							// get DEFAULT null.
							defValue = "null";
							break;
						case AdsFieldType.NUMERIC:
						case AdsFieldType.INTEGER:
							definition.Append($" NUMERIC({f.fieldLength},{f.fieldDecimal})");
							defValue = f.GetDefaultValue()  ??  "";
							break;
						case AdsFieldType.MEMO:
							definition.Append(" VARBINARY(max)");
							defValue = f.GetDefaultValue()  ?? "";
							break;
						case AdsFieldType.DATE:
							definition.Append(" DATETIME");
							defValue = "null";
							break;
						default:
							return SQL_INVALID_EXPRESSION;
					}

					// An identity column takes its default from the sequence constraint script and
					// gets neither NULL nor DEFAULT.
					if (f.isIdentity)
					{
						definition.Append(GetConstraintSequenceSQLScript(pucFile));
					}
					else
					{
						if (f.isNullable)
						{
							definition.Append($" NULL");
						}

						if (!string.IsNullOrEmpty(defValue))
						{
							definition.Append($" DEFAULT {defValue}");
						}
					}
				}
			}
			

			// Any exception raised while creating the table or its indexes is returned as
			// SQL_REQUEST_FAILED.
			try
			{
				string tableIdent = EscapeIdentifier(pucFile);
				// The sequence script runs ahead of CREATE TABLE in the same batch, so the
				// sequence already exists when the identity column's constraint refers to it.
				using (var cmd = new SqlCommand(GetCreateSequenceSQLScript(pucFile, true) + " CREATE TABLE [" + tableIdent + "] (" + definition.ToString() + ")", systemSqlConnection))
				{
					cmd.ExecuteNonQuery();
				}

				// Indexes are rebuilt only when withIndex is set and the source has at least one
				// computed column. Each index is named after its field and includes WB_DELETED and
				// WB_RECNO. The ADS attributes are stored as extended properties on that column.
				// All statements go to the server as one batch.
				if (withIndex && computedColumns.Count > 0)
				{
					var sqlRequest = new StringBuilder();
					foreach (SQLIndex idx in workTable.GetIndexes())
					{
						sqlRequest.Append("CREATE INDEX [" + idx.fieldName + "] ON [" + tableIdent + "] (" + idx.fieldName + ") INCLUDE(WB_DELETED, WB_RECNO);");

						sqlRequest.Append($"EXEC sp_addextendedproperty @name='ADS_UNIQUE', @value='{(idx.isUnique ? 1 : 0)}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{tableIdent}], @level2type = 'Column', @level2name = [{idx.fieldName}];");

						sqlRequest.Append($"EXEC sp_addextendedproperty @name='ADS_CUSTOM', @value='{(idx.isCustom ? 1 : 0)}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{tableIdent}], @level2type = 'Column', @level2name = [{idx.fieldName}];");

						sqlRequest.Append($"EXEC sp_addextendedproperty @name='ADS_DESCENDING', @value='{(idx.isDescending ? 1 : 0)}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{tableIdent}], @level2type = 'Column', @level2name = [{idx.fieldName}];");

						sqlRequest.Append(@"EXEC sp_addextendedproperty @name='ADS_COMPOUND', @value='1', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableIdent + @"], @level2type = 'Column', @level2name = [" + idx.fieldName + @"];");
						// Index expressions and conditions have their single quotes doubled so
						// they fit inside the quoted @value literal.
						sqlRequest.Append(@"EXEC sp_addextendedproperty @name='ADS_EXPRESSION', @value='" + idx.adsExpression.Replace("'", "''") + @"', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableIdent + @"], @level2type = 'Column', @level2name = [" + idx.fieldName + @"];");
						sqlRequest.Append(@"EXEC sp_addextendedproperty @name='ADS_CONDITION', @value='" + idx.adsCondition.Replace("'", "''") + @"',  @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [" + tableIdent + @"], @level2type = 'Column', @level2name = [" + idx.fieldName + @"];");
					}
					
					using (var cmd = new SqlCommand(sqlRequest.ToString(), systemSqlConnection))
					{
						cmd.ExecuteNonQuery();
					}
				}
			}
			catch (Exception)
			{
				return SQL_REQUEST_FAILED;
			}

			return 0;
		}

		/// <summary>
		/// Filter option 1 copies only the rows matching the source's current filter, read through
		/// SQLGetFilter with a 255-character limit. Options 2 and 3, and any other value, copy
		/// every row. A non-empty filter is translated by ParseDBFSQL against the destination's
		/// field definitions.
		/// </summary>
		public int SQLCopyTableContents(int hTable, int hTableTo, int iFilterOption)
		{
			SQLTable tableFrom = _handles.GetTable(hTable);
			SQLTable tableTo = _handles.GetTable(hTableTo);
			if (tableFrom == null || tableTo == null)
			{
				return SQL_INVALID_TABLE_HANDLE;
			}

			string filter = "";
			int maxSize = 255;

			switch (iFilterOption)
			{
				case 2:
					filter = "";
					break;
				case 1:
					SQLGetFilter(tableFrom.handle, ref filter, ref maxSize);
					break;
				case 3:
					break;
			}

			if (!string.IsNullOrEmpty(filter))
			{
				filter = " WHERE " + ParseDBFSQL(filter.TrimEnd(), tableTo.fieldDefinition);
			}

			StringBuilder fields_list = new StringBuilder();
			// The column list holds the destination fields that are neither identity nor computed
			// and that also exist in the source under exactly the same name, in destination order.
			// For example, destination A, B, WB_RECNO (identity) and source B, C give [B].
			foreach (SQLFields f in tableTo._FieldDefinition)
			{
				if (!f.isIdentity && !f.isComputed)
				{
					foreach (SQLFields f2 in tableFrom._FieldDefinition)
					{
						if (f.fieldName == f2.fieldName)
						{
							fields_list.Append((string.IsNullOrEmpty(fields_list.ToString()) ? "" : ",") + "[" + f2.fieldName + "]");
							break;
						}
					}
				}
			}

			// Both tables use database.schema.table names, so they may sit in different databases.
			// ORDER BY WB_RECNO inserts the rows in source record order.
			string fields_definition = "INSERT INTO [" + tableTo.dbName + "].["+tableTo.schema + "].[" + tableTo.sqlName + "] (" + fields_list.ToString() + ") SELECT " + fields_list.ToString() + " FROM [" + tableFrom.dbName + "].[" + tableFrom.schema + "].[" + tableFrom.sqlName + "] " + filter;
			fields_definition += " ORDER BY WB_RECNO";
			var tableConnect = GetTableConnection(tableFrom.alias);
			// Runs on the source table's connection and transaction. Errors come back through err
			// rather than as an exception.
			SqlExecuteNonQuery(fields_definition, tableConnect.conn, tableConnect.transac, out var err, false);
			if(err != null)
            {
				return SQL_REQUEST_FAILED;
			}

			return 0;
		}

		/// <summary>
		/// Copies every source row. A PARAM destination gets a plain INSERT…SELECT. Any other
		/// destination has its rows renumbered after the current sequence value.
		/// </summary>
		public int SQLCopyTableContents(SQLTable tableSrc, SQLTable tableTo, int iFilterOption)
		{
			if (tableSrc == null || tableTo == null)
			{
				return SQL_INVALID_TABLE_HANDLE;
			}

			string filter = "";			

			StringBuilder fields_list = new StringBuilder();
			foreach (SQLFields f in tableTo._FieldDefinition)
			{
				if (!f.isIdentity && !f.isComputed)
				{
					foreach (SQLFields f2 in tableSrc._FieldDefinition)
					{
						if (f.fieldName == f2.fieldName)
						{
							fields_list.Append((string.IsNullOrEmpty(fields_list.ToString()) ? "" : ",") + "[" + f2.fieldName + "]");
							break;
						}
					}
				}
			}

			string fields_definition = "";
			if (tableTo.sqlName == "PARAM")
			{
				fields_definition = "INSERT INTO [" + tableTo.dbName + "].[" + tableTo.schema + "].[" + tableTo.sqlName + "] (" + fields_list.ToString() + ") SELECT " + fields_list.ToString() + " FROM [" + tableSrc.dbName + "].[" + tableSrc.schema + "].[" + tableSrc.sqlName + "] " + filter;
			}
			else
            {
				// The new WB_RECNO is the row's position in source WB_RECNO order plus the
				// sequence's current value, with a current value of 1 treated as 0. For example, a
				// current value of 10 and three rows give 11, 12 and 13, and the sequence then
				// restarts at MAX+1, which is 14. An empty destination at 1 gives 1, 2 and 3 and
				// restarts at 4. Constraints are disabled for the insert and rechecked afterwards.
				fields_definition = $@"DECLARE @newrecno NUMERIC(8);
                        SELECT @newrecno=cast(current_value as NUMERIC(8)) FROM [{tableTo.dbName}].[sys].[sequences] WHERE name='{tableTo.sqlName}_sequence';
       	                    IF @newrecno = 1 
		                    BEGIN 
				                    SET @newrecno = 0
		                    END;
                            ALTER TABLE [{tableTo.dbName}].[{tableTo.schema}].[{tableTo.sqlName}] NOCHECK CONSTRAINT ALL;
		                    INSERT INTO [{tableTo.dbName}].[{tableTo.schema}].[{tableTo.sqlName}] ({fields_list}, WB_RECNO) SELECT {fields_list}, (ROW_NUMBER() OVER (ORDER BY WB_recno) + @newrecno) as WB_RECNO FROM [{tableSrc.dbName}].[{tableSrc.schema}].[{tableSrc.sqlName}] {filter} 
		                    ALTER TABLE [{tableTo.dbName}].[{tableTo.schema}].[{tableTo.sqlName}] WITH CHECK CHECK CONSTRAINT ALL;
		                    DECLARE @newseed NUMERIC(8);
		                    SELECT @newseed =  ISNULL(MAX(WB_RECNO),0)+1 FROM [{tableTo.dbName}].[{tableTo.schema}].[{tableTo.sqlName}];
                            DECLARE @req NVARCHAR(1000);
		                    SET @req = ' ALTER SEQUENCE [{tableTo.sqlName}_sequence] RESTART WITH '+cast(@newseed as NVARCHAR);
                            EXEC sp_executesql @req;";
			}

			var tableConnectionSrc = GetTableConnection(tableSrc.alias);
			SqlExecuteNonQuery(fields_definition, tableConnectionSrc.conn, tableConnectionSrc.transac, out var err, false);
			if (err != null)
			{
				return SQL_REQUEST_FAILED;
			}

			return 0;
		}
		
		public int SQLGetHandleType(int hObject, ref int iType)
		{
			// Unknown handles return SQL_INVALID_HANDLE. Otherwise the handle's type enum is
			// returned as an int.
			Handle.Handle h = _handles.GetHandle(hObject);
			if (h == null)
			{
				return SQL_INVALID_HANDLE;
			}
			iType = (int)h.type;
			return 0;
		}

		public int SQLLocate(int hTable, string sExpr, int bForward, ref int bFound)
		{
			bFound = 0;
			SQLTable workTable = null;
			SQLIndex workIndex = null;
			int lRet = GetHandleValue(hTable, ref workTable, ref workIndex);
			if (lRet != 0)
			{
				return lRet;
			}

			if (workIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}

			// For tables whose fullName ends in PARAM, the sought-parameter state is cleared, so
			// SQLGetString goes back to reading record values instead of the Params dictionary.
			if (workTable.fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
			{
				SeekedParamFlag = false;
				SeekedParam = "";
			}

			var queryObj = workIndex.ActiveQuery;

			// A nonzero bForward searches forward. bFound is 1 or 0 according to Locate's result.
			bFound = queryObj.Locate(sExpr, bForward != 0, false) ? 1 : 0;

			return 0;
		}

		public int SQLContinue(int hTable, ref int bFound)
		{
			bFound = 0;
			SQLTable workTable = null;
			SQLIndex workIndex = null;
			int lRet = GetHandleValue(hTable, ref workTable, ref workIndex);
			if (lRet != 0)
			{
				return lRet;
			}

			if (workIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}

			// Repeats the previous Locate on the same active query. SQLIsFound reports that
			// query's found flag without moving.
			bFound = workIndex.ActiveQuery.ContinueLocate() ? 1 : 0;

			return 0;
		}

		public int SQLIsFound(int hTable, ref int bFound)
		{
			bFound = 0;
			SQLTable workTable = null;
			SQLIndex workIndex = null;
			int lRet = GetHandleValue(hTable, ref workTable, ref workIndex);
			if (lRet != 0)
			{
				return lRet;
			}

			if (workIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}

			bFound = workIndex.ActiveQuery.found ? 1 : 0;

			return 0;
		}

		public bool DropTable(string tableName)
		{
			// A name with a dot after the first character that does not contain ".dbf" is treated
			// as a file on disk and deleted. For example, "export.csv" is deleted from disk, while
			// "clients.dbf" is dropped on the server.
			if (tableName.LastIndexOf(".dbf", StringComparison.InvariantCultureIgnoreCase) < 0 && tableName.IndexOf('.') > 0)
			{
				try
				{
					//C'est un fichier de temps (txt:,csv:,xls:), l'enlève
					File.Delete(tableName);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}

			var tablename = GetCleanTableName(tableName, sqlData);
			var dbName = mySqlConnection.Database;

			if (IsTempTable(tableName, sqlData))
			{
				tablename = GetSqlObjTempName(tablename, sqlData);
			}

			// A table that lockManager reports as in use is not dropped, and the method returns
			// false.
			if (lockManager.TableIsUse(tablename, true))
				return false;

			// Drops the table and its matching <name>_sequence on mySqlConnection inside
			// mySqlTransaction, so the drop belongs to the current transaction. Any SQL error
			// returns false.
			using (var sqlCmd = new SqlCommand($"DROP TABLE IF EXISTS [{EscapeIdentifier(dbName)}].dbo.[{EscapeIdentifier(tablename)}];DROP SEQUENCE IF EXISTS [{EscapeIdentifier(tablename)}_sequence];" , mySqlConnection, mySqlTransaction))
			{
				try
				{
					sqlCmd.ExecuteNonQuery();
				}
				catch (Exception)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Doubles closing brackets so the name can sit inside [ ]. A null name gives null.
		/// </summary>
		private static string EscapeIdentifier(string name)
		{
			return name?.Replace("]", "]]");
		}

		private bool BackupRestore(string typeCmd, string path)
		{
			bool retour = true;
			string db = mySqlConnection.Database;

			// BACKUP, in any letter case, selects TO DISK, and any other command selects FROM
			// DISK. The database is set to single-user mode around the command and back to
			// multi-user afterwards. The path is passed as a parameter.
			string backupCmd = $@"ALTER DATABASE [{sqlData.sqlDatabase}] SET SINGLE_USER WITH NO_WAIT 
                            {typeCmd} DATABASE [{sqlData.sqlDatabase}]
                            {(typeCmd.ToUpper() == "BACKUP" ? "TO" : "FROM")} DISK = @path
                            ALTER DATABASE [{sqlData.sqlDatabase}] SET MULTI_USER WITH NO_WAIT";
			try
			{
				// The command runs from master, and the finally block switches the connection back
				// to the original database whether or not the command succeeded.
				mySqlConnection.ChangeDatabase("master");
				using (SqlCommand cmd = new SqlCommand(backupCmd, mySqlConnection, mySqlTransaction))
				{
					cmd.Parameters.AddWithValue("@path", (object)path ?? DBNull.Value);
					cmd.ExecuteNonQuery();
				}
			}
			catch (Exception)
			{
				retour = false;
			}
			finally
			{
				mySqlConnection.ChangeDatabase(db);
			}

			return retour;
		}

		public bool BackupSQLDatabase(string path)
		{
			return BackupRestore("BACKUP", path);
		}

		public bool RestoreSQLDatabase(string path)
		{
			return BackupRestore("RESTORE", path);
		}

		public int SQLDecryptTable(int hTable)
		{
			return 0;
		}

		public int SQLEnableEncryption(int hTable, string sPassword)
		{
			return 0;
		}

		public int SQLEncryptTable(int hTable)
		{
			return 0;
		}

		public int SQLIsTableEncrypted(int hTable, ref int bEncrypted)
		{
			bEncrypted = 0;

			return 0;
		}

		public int SQLDDAddTable(int hDictionary, string sTableName, string sTablePath, int iTableType, int iCharType, string sIndexFiles, string sComment)
		{
			return 0;
		}

		public int SQLDDAddView(int hDictionary, string sName, string sComments, string sSQL)
		{
			return 0;
		}

		public int SQLDDCreate(string sDictionaryPath, int iEncrypt, string sDescription, ref int lDictionary)
		{
			return 0;
		}

		public int SQLDDCreateUser(int hDictionary, string sGroupName, string sUserName, string sPassword, string sDescription)
		{
			return 0;
		}

		public int SQLDDSetDatabaseProperty(int hDictionary, int iPropertyID, object oProperty, int lPropertyLen)
		{
			return 0;
		}

		public int SQLDDSetUserProperty(int hDictionary, string sUsername, int iPropertyID, object oProperty, int lPropertyLen)
		{
			return 0;
		}

		public int SQLStmtEnableEncryption(int lStatement, string sPassword)
		{
			return 0;
		}

		public int SQLStmtSetTableCharType(int lStatement, int iChartType)
		{
			SQLStatement statement = _handles.GetStatement(lStatement);
			if (statement == null)
			{
				return SQL_INVALID_SQLSTATEMENT_HANDLE;
			}
			// The character type is stored as given, without validation.
			statement.charType = iChartType;
			return 0;
		}

		public int SQLStmtSetTableReadOnly(int lStatement, int iReadOnly)
		{
			SQLStatement statement = _handles.GetStatement(lStatement);
			if (statement == null)
			{
				return SQL_INVALID_SQLSTATEMENT_HANDLE;
			}
			if (iReadOnly != 0 && iReadOnly != 1)
			{
				return SQL_INVALID_READONLY_OPTION;
			}

			statement.readOnly = iReadOnly == 0 ? true : false;
			return 0;
		}

		public int SQLStmtSetTableRights(int lStatement, int iCheckRights)
		{
			SQLStatement statement = _handles.GetStatement(lStatement);
			if (statement == null)
			{
				return SQL_INVALID_SQLSTATEMENT_HANDLE;
			}
			// The value must be a defined member of the enum before it is stored. Otherwise the
			// setter returns its own error code and leaves the statement unchanged. The table-type
			// and lock-type setters follow the same rule.
			if (!Enum.IsDefined(typeof(AdsTableCheckRightsOptions), iCheckRights))
			{
				return SQL_INVALID_RIGHTSOPTION;
			}
			statement.checkRights = EnumGetObject<AdsTableCheckRightsOptions>(iCheckRights);
			return 0;
		}

		public int SQLStmtSetTableType(int lStatement, int iTableType)
		{
			SQLStatement statement = _handles.GetStatement(lStatement);
			if (statement == null)
			{
				return SQL_INVALID_SQLSTATEMENT_HANDLE;
			}
			if (!Enum.IsDefined(typeof(AdsTableTypeOptions), iTableType))
			{
				return SQL_INVALIDTABLETYPE;
			}
			statement.typeTable = EnumGetObject<AdsTableTypeOptions>(iTableType);
			return 0;
		}

		public int SQLStmtSetTablePassword(int lStatement, string sTableName, string sPassword)
		{
			SQLStatement statement = _handles.GetStatement(lStatement);
			if (statement == null)
			{
				return SQL_INVALID_SQLSTATEMENT_HANDLE;
			}

			return 0;
		}

		public int SQLStmtSetTableLockType(int lStatement, int iLockType)
		{
			SQLStatement statement = _handles.GetStatement(lStatement);
			if (statement == null)
			{
				return SQL_INVALID_SQLSTATEMENT_HANDLE;
			}
			if (!Enum.IsDefined(typeof(AdsTableLockTypeOptions), iLockType))
			{
				return SQL_INVALID_LOCKTYPE;
			}
			statement.lockType = EnumGetObject<AdsTableLockTypeOptions>(iLockType);
			return 0;
		}

		public int SetCacheOpenCursors(int iNumOpen)
		{
			// Stores the count without validation.
			adsCacheOpenCursors = iNumOpen;
			return 0;
		}

		public int GetNumLocks(int handle)
		{
			SQLTable workTable = null;
			int lRet = GetHandleValue(handle, ref workTable);
			if (lRet != 0)
			{
				return lRet;
			}

			// A table opened ADS_EXCLUSIVE reports 0 locks without asking lockManager.
			if (workTable.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE) // Cas d'une table temp
				return 0;

			return lockManager.GetNumLocks(workTable.name);
		}

		public bool IsTableExclusive(string file)
		{
			bool exclusive = false;
			if (SQLTableExists(file))
			{
				var tableName = GetCleanTableName(file, sqlData);
				// Nombre de lock pour différent sur la table
				var countCmd = new SqlCommand($"SELECT COUNT(*) FROM lockrecord WHERE ConnectionId != {spid} AND ProcessID != {Process.GetCurrentProcess().Id} AND alias = @alias AND wb_recno = -2", systemSqlConnection);
				countCmd.Parameters.AddWithValue("@alias", (object)tableName ?? DBNull.Value);
				exclusive = Convert.ToInt32(countCmd.ExecuteScalar()) > 0;
			}
			return exclusive;
		}

		public int LockTable(int handle)
		{
			SQLTable workTable = null;
			int lRet = GetHandleValue(handle, ref workTable);
			if (lRet != 0)
			{
				return lRet;
			}

			// Asks lockManager.RecLock for record -1 under the current user and spid. A refusal
			// returns 1.
			if (!lockManager.RecLock(workTable.name, -1, sqlData.wbUser, spid))
			{
				return 1;
			}
			return 0;
		}

		public int UnLockTable(int handle)
		{
			SQLTable workTable = null;
			int lRet = GetHandleValue(handle, ref workTable);
			if (lRet != 0)
			{
				return lRet;
			}

			return lockManager.UnlockTable(workTable.name, sqlData.wbUser, spid);
		}

			public int UnLockRecord(int rec, int handle)
		{
			SQLTable workTable = null;
			int lRet = GetHandleValue(handle, ref workTable);
			if (lRet != 0)
			{
				return lRet;
			}

			// Tables opened ADS_EXCLUSIVE return SQL_TABLE_NOT_SHARED, as they also do in
			// LockRecord.
			if (workTable.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE) // Cas d'une table temp
			{
				return SQL_TABLE_NOT_SHARED;
			}

			// The result of UnLockRec is not checked, and the method returns 0.
			lockManager.UnLockRec(workTable.name, rec);

			return 0;
		}

		public int LockRecord(int rec, int handle)
		{
			SQLTable workTable = null;
			int lRet = GetHandleValue(handle, ref workTable);
			if (lRet != 0)
			{
				return lRet;
			}

			if (workTable.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE) // Cas d'une table temp
			{
				return SQL_TABLE_NOT_SHARED;
			}

			// The lock is held under sqlData.wbUser and spid. A refused lock returns 1.
			if (lockManager.RecLock(workTable.name, rec, sqlData.wbUser, spid))
			{
				return 0;
			}

			return 1;
		}

		~SQLClass()
		{
		}

		public void Dispose()
		{
		}

		public string HashRow(int hTable)
		{
			string record = "";
			int recno = 0;

			// The return code is not checked. If SQLGetRecord leaves record unset, the hash is
			// taken of the empty string.
			SQLGetRecord(hTable, ref record, ref recno, false);

			return GetHashString(record);
		}

		public int ImportTable(int sourceType, string origin, string destination)
		{
			// A new ImportAPI is created on each call and shares this instance and
			// mySqlConnection.
			var importAPI = new ImportAPI(this, mySqlConnection);
			return importAPI.ImportTable(sourceType, origin, destination);
		}

		public void RefreshTable(string sAlias)
		{
			// Only the first table whose alias matches, ignoring case, is marked. Its
			// natural-order query and each named index's query are flagged ToRefresh and reload
			// later when read, as SQLGetString does for unnamed indexes.
			foreach (var table in _handles.TablesHandles())
			{
				if (table.alias.Equals(sAlias, StringComparison.InvariantCultureIgnoreCase))
				{
					table.naturalOrderIndex.ActiveQuery.ToRefresh = true;
					foreach (var idx in table.GetIndexes())
					{
						if (!string.IsNullOrEmpty(idx.Name))
						{
							idx.ActiveQuery.ToRefresh = true;
						}
					}

					break;
				}
			}

			return ;
		}
	}
}
