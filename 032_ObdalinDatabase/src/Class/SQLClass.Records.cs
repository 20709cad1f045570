/*
 * Turns the current row of a SQL-backed table into a fixed-width text record. It also moves a
 * table or index handle to the top, the bottom or a given record number, closes and creates
 * tables, and answers field and index metadata queries. Each public call first resolves its handle
 * through GetHandleValue into a SQLTable and, where needed, a SQLIndex whose ActiveQuery holds the
 * loaded rows (MyResult) and a cursor position (CurrentRecno). SQLGoToRecord sets the table state
 * that SQLGetRecord reads later: currentRecno, gotoRecnoOutsideScope and noCurrentRecord.
 * Navigation and close calls save pending field edits through SQLSaveRecord before moving.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Class.Handle;
using System.Diagnostics;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace Obdalin.Database.Class
{
	public partial class SQLClass
	{
		/// <summary>
		/// Builds the record from the current query row, except that any field whose name exactly
		/// matches an entry in sqlFields takes its value from that entry. Row columns are read by
		/// position iCpt, so _FieldDefinition order must match the column order of MyResult.
		/// </summary>
		public int SQLGetRecordMemoryUpdate(int hTable, ref string sRec, ref int sLength, List<SQLFields> sqlFields, bool withRecno = true)
		{
			SQLTable myTable = null;
			SQLIndex currentIndex = null;
			int iRetVal = GetHandleValue(hTable, ref myTable, ref currentIndex);
			if (iRetVal != (int)ReturnCodesEnum.SQL_SUCCESS)
			{
				return iRetVal;
			}
			if (currentIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}

			// No recordset
			if (currentIndex.ActiveQuery.CurrentRecno < 0)
			{
				// A negative CurrentRecno means there is no current row, so the record comes from
				// SQLGetRecordMemory; withRecno is always passed as true here, whatever the caller
				// asked for.
				return SQLGetRecordMemory(ref sRec, ref sLength, ref myTable, true);
			}

			// Recalculate no sql dataset
			if (currentIndex.ActiveQuery.NeedRefreshDataset)
				currentIndex.ActiveQuery.RefreshData(currentIndex, myTable.sqlNameToRead, mySqlConnection);

			// The dataset is refreshed first when flagged, so nbrRecord is current before this
			// range check; an out-of-range position yields a blank record of structure length.
			if (currentIndex.ActiveQuery.CurrentRecno >= 0 && currentIndex.ActiveQuery.CurrentRecno < currentIndex.ActiveQuery.nbrRecord)
			{
				sRec = "";
				for (int iCpt = 0; iCpt < myTable._FieldDefinition.Count; iCpt++)
				{
					// Get value
					var result = sqlFields.FirstOrDefault(s => s.fieldName == myTable._FieldDefinition[iCpt].fieldName);

					string sValue, sFormat;
					// With withRecno only the hash column and computed columns are left out;
					// without it every name in _systemField is skipped too, compared in upper
					// case.
					if (withRecno)
					{
						if (myTable._FieldDefinition[iCpt].fieldName.ToUpper() == SQLClass.FIELD_SYSTEM.HASH)
							continue;
						if (myTable._FieldDefinition[iCpt].isComputed)
							continue;
					}
					else
					{
						if (_systemField.Contains(myTable._FieldDefinition[iCpt].fieldName.ToUpper()) || myTable._FieldDefinition[iCpt].isComputed)
							continue;
					}
					switch (myTable._FieldDefinition[iCpt].fieldType.ToUpper())
					{
						case "DATETIME":
							{
								try
								{
									if (result == null)
									{
										// DateTime.Parse uses the current culture; an empty or
										// unparsable value throws and is caught below, giving 8
										// spaces in place of yyyyMMdd.
										sRec += DateTime.Parse(currentIndex.ActiveQuery.MyResult.Tables[0].Rows[currentIndex.ActiveQuery.CurrentRecno].ItemArray[iCpt].ToString()).ToString("yyyyMMdd");
									}
									else
										sRec += DateTime.Parse(result.fieldDateValue.ToString()).ToString("yyyyMMdd");
								}
								catch
								{
									sRec += "".PadRight(8);
								}

								break;
							}
						case "NUMERIC":
							{
								if (myTable._FieldDefinition[iCpt].fieldDecimal > 0)
								{
									// Builds a picture with exactly fieldLength characters.
									// Example: length 10 with 2 decimals gives 6 '#' + "0." + "00"
									// = "######0.00"; length 5 with no decimals gives "####0".
									sFormat = "".PadRight(myTable._FieldDefinition[iCpt].fieldLength - myTable._FieldDefinition[iCpt].fieldDecimal - 2, '#') + "0." + "".PadRight(myTable._FieldDefinition[iCpt].fieldDecimal, '0');
								}
								else
								{
									sFormat = "".PadRight(myTable._FieldDefinition[iCpt].fieldLength - 1, '#') + "0";
								}

								try
								{
									if (result == null)
									{
										// Example: "12.5" formatted with "######0.00" gives
										// "12.50", and the PadLeft below turns it into "
										// 12.50", because '#' positions emit nothing.
										sValue = decimal.Parse(currentIndex.ActiveQuery.MyResult.Tables[0].Rows[currentIndex.ActiveQuery.CurrentRecno].ItemArray[iCpt].ToString(), CultureInfo.InvariantCulture).ToString(sFormat, CultureInfo.InvariantCulture);
									}
									else
										sValue = decimal.Parse(result.fieldDoubleValue.ToString(), CultureInfo.InvariantCulture).ToString(sFormat,CultureInfo.InvariantCulture);
								}
								catch
								{
									// A value that fails to parse becomes zero in the same
									// picture, for example "0.00".
									sValue = 0.ToString(sFormat, CultureInfo.InvariantCulture);
								}

								// PadLeft never truncates, so a value wider than fieldLength
								// lengthens the record.
								sRec += sValue.PadLeft(myTable._FieldDefinition[iCpt].fieldLength);
								break;
							}
						case "BOOLEAN":
							{
								if (result == null)
								{
									// Only the text "TRUE" in any case gives "T"; null, empty or
									// any other value gives "F".
									if (currentIndex.ActiveQuery.MyResult.Tables[0].Rows[currentIndex.ActiveQuery.CurrentRecno].ItemArray[iCpt].ToString().ToUpper() == "TRUE")
									{
										sRec += "T";
									}
									else
									{
										sRec += "F";
									}
								}
								else
								{
									if (result.fieldBoolValue.ToString().ToUpper() == "TRUE")
									{
										sRec += "T";
									}
									else
									{
										sRec += "F";
									}
								}
								break;
							}
						default:
							{
								if (result == null)
								{
									// Text fields are right-padded to fieldLength but never cut,
									// so sLength can exceed the structure length.
									sRec += currentIndex.ActiveQuery.MyResult.Tables[0].Rows[currentIndex.ActiveQuery.CurrentRecno].ItemArray[iCpt].ToString().PadRight(myTable._FieldDefinition[iCpt].fieldLength);
								}
								else
								{
									sRec += result.fieldValueString.ToString().PadRight(myTable._FieldDefinition[iCpt].fieldLength);
								}
								break;
							}
					}
				}
				sLength = sRec.Length;
			}
			else
			{
				// Get structure length
				SQLGetRecordLength(hTable, ref sLength);
				// The blank record keeps callers that read fixed offsets working when there is no
				// row to read.
				sRec = new string(' ', sLength);
			}
			return 0;
		}

		/// <summary>
		/// Leaves out every system field, so the record holds user columns only.
		/// </summary>
		public int SQLGetRecord(int hTable, ref string sRec, ref int sLength)
		{
			return SQLGetRecord(hTable, ref sRec, ref sLength, false);
		}

		public int SQLGetRecord(int hTable, ref string sRec, ref int sLength, bool withRecno)
		{
			SQLTable myTable = null;
			SQLIndex currentIndex = null;
			int iRetVal = GetHandleValue(hTable, ref myTable, ref currentIndex);
			if (iRetVal != (int)ReturnCodesEnum.SQL_SUCCESS)
			{
				return iRetVal;
			}
			if (currentIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}

			if (Debugger.IsAttached)
			{
				Debugger.Log(0, "SQLGetRecord", $"{myTable.name}\n");
			}

			// Recordset and recno synchronization
			if (currentIndex.ActiveQuery.GetRecNo() != myTable.currentRecno)
				currentIndex.ActiveQuery.GotoRecno(myTable.currentRecno);

			// No recordset
			if (currentIndex.ActiveQuery.CurrentRecno < 0 || currentIndex.ActiveQuery.countElementInScope == 0 || currentIndex.ActiveQuery.IsOutOfTable())
			{
				// At this point the query has already been moved to myTable.currentRecno. A
				// negative position, an empty scope or a position outside the table all give the
				// in-memory record; only the out-of-table case is reported as
				// SQL_NO_CURRENT_RECORD, and the others return success.
				SQLGetRecordMemory(ref sRec, ref sLength, ref myTable, withRecno);
				if (currentIndex.ActiveQuery.IsOutOfTable())
					return SQL_NO_CURRENT_RECORD;
				else
					return (int)ReturnCodesEnum.SQL_SUCCESS;
			}

			if (myTable.gotoRecnoOutsideScope)
			{
				// After SQLGoToRecord reached a recno outside the active scope, the row is read
				// from recnoIndex, whose query holds that position.
				currentIndex = myTable.recnoIndex;
			}

			// This range check admits a CurrentRecno equal to nbrRecord.
			if (currentIndex.ActiveQuery.CurrentRecno >= 0 && currentIndex.ActiveQuery.CurrentRecno <= currentIndex.ActiveQuery.nbrRecord)
			{
				sRec = "";

				var sb = new StringBuilder();

				string sValue;
				string sFormat;
				for (int iCpt = 0; iCpt < myTable._FieldDefinition.Count; iCpt++)
				{
					SQLFields tableField = myTable._FieldDefinition[iCpt];
					// Get Value
					sValue = string.Empty;
					sFormat = string.Empty;

					if (withRecno)
					{
						// Unlike SQLGetRecordMemoryUpdate, the name checks here are exact and
						// case-sensitive.
						if (tableField.fieldName.Equals(FIELD_SYSTEM.HASH))
							continue;
						if (tableField.isComputed)
							continue;
					}
					else
					{
						if (_systemField.Contains(tableField.fieldName) || tableField.isComputed)
							continue;
					}

					// The column is located by name, so the column order in MyResult does not need
					// to match the field definitions.
					var nIdx = currentIndex.ActiveQuery.GetOrdinal(tableField.fieldName);
					switch (tableField.GetAdsType())
					{
						case AdsFieldType.DATE:
							{
								try
								{
									sValue = DateTime.Parse(currentIndex.ActiveQuery.MyResult.Tables[0].Rows[currentIndex.ActiveQuery.CurrentRecno].ItemArray[nIdx].ToString()).ToString("yyyyMMdd");
								}
								catch
								{
									sValue = "".PadRight(8);
								}

								break;
							}
						case AdsFieldType.NUMERIC:
							{
								if (myTable._FieldDefinition[iCpt].fieldDecimal > 0)
								{
									sFormat = "".PadRight(myTable._FieldDefinition[iCpt].fieldLength - myTable._FieldDefinition[iCpt].fieldDecimal - 2, '#') + "0." + "".PadRight(myTable._FieldDefinition[iCpt].fieldDecimal, '0');
								}
								else
								{
									sFormat = "".PadRight(myTable._FieldDefinition[iCpt].fieldLength - 1, '#') + "0";
								}

								try
								{
									// Parsing uses the current culture, while formatting uses the
									// invariant culture; the picture is built the same way as in
									// SQLGetRecordMemoryUpdate.
									sValue = decimal.Parse(currentIndex.ActiveQuery.MyResult.Tables[0].Rows[currentIndex.ActiveQuery.CurrentRecno].ItemArray[nIdx].ToString()).ToString(sFormat, CultureInfo.InvariantCulture);
								}
								catch
								{
									sValue = 0.ToString(sFormat, CultureInfo.InvariantCulture);
								}

								sValue = sValue.PadLeft(tableField.fieldLength);

								break;
							}
						case AdsFieldType.LOGICAL:
							{
								bool bValue = currentIndex.ActiveQuery.MyResult.Tables[0].Rows[currentIndex.ActiveQuery.CurrentRecno].ItemArray[nIdx].ToString().ToUpper() == "TRUE";
								// The deleted flag becomes 'T' or a space and is placed in front
								// of everything built so far. Example: sb "ABC  " with a deleted
								// row becomes "TABC  ". That makes it the first character wherever
								// the field sits in the definition list, which matches the offset
								// 0 that SQLGetFieldOffset reports for DELETED.
								if (tableField.fieldName.Equals(FIELD_SYSTEM.DELETED))
								{
									if (bValue)
									{
										sValue = ('T').ToString();
									}
									else
									{
										sValue = " ";
									}
									if (Debugger.IsAttached)
									{
										Debugger.Log(0, "SQLGetRecord", $"{tableField.fieldName}[{tableField.fieldType}({tableField.fieldLength})]\n");
										Debugger.Log(0, "SQLGetRecord", $"[{sValue}]{sb}\n");
									}
									sValue += sb;
									sb.Clear();
									sb.Append(sValue);
									// continue skips the shared append at the end of the loop,
									// because the flag is already in sb.
									continue;
								}

								if (bValue)
								{
									sValue = "T";
								}
								else
								{
									sValue = "F";
								}
								break;
							}
						default:

							// sValue starts empty here, so += only appends the padded text value.
							sValue += currentIndex.ActiveQuery.MyResult.Tables[0].Rows[currentIndex.ActiveQuery.CurrentRecno].ItemArray[nIdx].ToString().PadRight(tableField.fieldLength);
							break;
					}

					if (Debugger.IsAttached)
					{
						Debugger.Log(0, "SQLGetRecord", $"{tableField.fieldName}[{tableField.fieldType}({tableField.fieldLength})]\n");
						Debugger.Log(0, "SQLGetRecord", $"{sb}[{sValue}]\n");
					}
					sb.Append(sValue);
				}
				sRec = sb.ToString();
				sLength = sRec.Length;
			}
			else
			{
				// Get structure length
				SQLGetRecordLength(hTable, ref sLength, withRecno);
				sRec = new string(' ', sLength);
			}
			// Under a debugger the built length is logged next to the length computed from the
			// structure, so the two can be compared.
			if (Debugger.IsAttached)
			{
				Debugger.Log(0, "SQLGetRecord", $" sRec length : {sLength}\n");
				int lenCalc = 0;
				SQLGetRecordLength(hTable, ref lenCalc, withRecno);
				Debugger.Log(0, "SQLGetRecord", $" Calc length : {lenCalc}\n");
				Debugger.Log(0, "SQLGetRecord", "\n------\n[" + sRec + "]\n------\n");
			}
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}

		/// <summary>
		/// Field definitions are loaded on first use when still null. An unknown or differently
		/// cased name leaves iDecimals at 0 and still returns success.
		/// </summary>
		public int SQLGetFieldDecimals(int hTable, string sFieldName, ref int iDecimals)
		{
			SQLTable myTable = null;
			int iRetVal = GetHandleValue(hTable, ref myTable);
			if (iRetVal != (int)ReturnCodesEnum.SQL_SUCCESS)
			{
				return iRetVal;
			}
			if (myTable._FieldDefinition == null)
			{
				myTable.ResetFieldDescription(systemSqlConnection, null);
			}
			iDecimals = 0;
			int index = myTable._FieldDefinition.FindIndex((fld => fld.fieldName == sFieldName));
			if (index > -1)
			{
				iDecimals = myTable._FieldDefinition[index].fieldDecimal;
			}
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}

		/// <summary>
		/// SQLIsIndexUnique return bUnique  !=0 if the index is unique
		/// </summary>
		/// <param name="hIndex"></param>
		/// <param name="bUnique"></param>
		/// <returns></returns>
		public int SQLIsIndexUnique(int hIndex, ref int bUnique)
		{
			// Reports a flag as 1 or 0, the integer convention used by every SQLIsIndex* call in
			// this class.
			SQLIndex myIndex = _handles.GetIndex(hIndex);
			if (myIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}
			bUnique = myIndex.isUnique ? 1 : 0;
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}
		/// <summary>
		/// SQLIsIndexCustom returns bCustom !=0 if the index is custom
		/// </summary>
		/// <param name="hIndex"></param>
		/// <param name="bCustom"></param>
		/// <returns></returns>
		public int SQLIsIndexCustom(int hIndex, ref int bCustom)
		{
			SQLIndex myIndex = _handles.GetIndex(hIndex);
			if (myIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}
			bCustom = myIndex.isCustom ? 1 : 0;
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}

		/// <summary>
		/// SQLIsIndexDescending set bDescending to 1 if the index is descending
		/// </summary>
		/// <param name="hIndex"></param>
		/// <param name="bDescending"></param>
		/// <returns></returns>
		public int SQLIsIndexDescending(int hIndex, ref int bDescending)
		{
			SQLIndex myIndex = _handles.GetIndex(hIndex);
			if (myIndex != null)
			{
				if (myIndex.isDescending)
				{
					bDescending = 1;
				}
				else
				{
					bDescending = 0;
				}
				return (int)ReturnCodesEnum.SQL_SUCCESS;
			}
			return SQL_INVALID_INDEX_HANDLE;
		}

		/// <summary>
		/// SQLIsIndexCompound return bCompound != 0 if the index is compound
		/// </summary>
		/// <param name="hIndex"></param>
		/// <param name="bCompound"></param>
		/// <returns></returns>
		public int SQLIsIndexCompound(int hIndex, ref int bCompound)
		{
			SQLIndex myIndex = _handles.GetIndex(hIndex);
			if (myIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}
			// Every valid index handle reports compound.
			bCompound = 1;
			return 0;
		}

		public int SQLCloseTable(int hTable)
		{
			return CloseTable(hTable);
		}

		/// <summary>
		/// Closes TABLE and CURSOR handles and refuses every other handle type. With killLock false
		/// the table's locks are left to the caller. When sqlData.debugMode and debug.log are both
		/// set, handles stay registered so they can still be inspected.
		/// </summary>
		internal int CloseTable(int hTable, bool killLock = true)
		{
			HandleType handleType = HandleType.UNKNOWN;
			SQLTable myTable = null;
			int iRetVal = GetHandleValue(hTable, ref myTable, ref handleType);
			if (iRetVal != (int)ReturnCodesEnum.SQL_SUCCESS)
			{
				return iRetVal;
			}
			switch (handleType)
			{
				case HandleType.TABLE:
				case HandleType.CURSOR:
					// Pending field edits are written before anything is released.
					if ((myTable._Fields?.Count() ?? 0) > 0)
					{
						SQLSaveRecord(myTable.handle);
					}

					if (handleType == HandleType.TABLE)
					{
						if(killLock)
							lockManager.CloseTable(myTable);

						// DEBUG : if we close in debug mode, the debugger enters break mode
						if (!sqlData.debugMode || !sqlData.debug.log)
						{
							// A table closes each of its indexes and unregisters them. _Fields is
							// then cleared and isClose set, which lets SQLCreateTable reuse the
							// table's name and alias.
							foreach (var currentIndex in myTable.GetIndexes())
							{
								SQLCloseIndex(currentIndex.handle);
								_handles.RemoveHandle(currentIndex.handle);
							}
						}
						myTable._Fields?.Clear();
						myTable.isClose = true;
					}

					if (handleType == HandleType.CURSOR)
					{
						if (!sqlData.debugMode || !sqlData.debug.log)
						{
							// A cursor only unregisters its index handles, then drops the view
							// that backs it unless it is a temp table.
							foreach (var currentIndex in myTable.GetIndexes())
							{
								_handles.RemoveHandle(currentIndex.handle);
							}
						}
						if (!myTable.IsTempTable())
						{
							// Doubling ']' keeps the name inside the bracketed identifier.
							SQLTools.SqlExecuteNonQuery("DROP VIEW IF EXISTS [" + myTable.name.Replace("]", "]]") + "]", systemSqlConnection);
						}
					}
					// DEBUG : if we close in debug mode, the debugger enters break mode
					if (!sqlData.debugMode || !sqlData.debug.log)
					{
						_handles.RemoveHandle(myTable.handle);
					}
					return (int)ReturnCodesEnum.SQL_SUCCESS;
				default:
					return SQL_INVALID_HANDLE;
			}
		}

		public int SQLGetDeleted(ref int pShowDeleted)
		{
			pShowDeleted = ShowDeleted ? 1 : 0;
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}

		public int SQLShowDeleted(int bShowDeleted)
		{
			// Only exactly 1 turns showing on; any other value, including 2, turns it off.
			ShowDeleted = bShowDeleted == 1;
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}

		public int SQLCloseAllTables()
		{
			// Per-table return codes are ignored, so this always reports success.
			foreach (SQLTable myTable in _handles.TablesHandles())
			{
				SQLCloseTable(myTable.handle);
			}
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}

		public int SQLGetFieldOffset(int hTable, string sFieldName, ref int lOffset)
		{
			// Get tables
			bool found = false;
			SQLTable myTable = null;
			int iRetVal = GetHandleValue(hTable, ref myTable);
			if (iRetVal != (int)ReturnCodesEnum.SQL_SUCCESS)
			{
				return iRetVal;
			}
			// DELETED is matched case-insensitively and always sits at offset 0.
			if (sFieldName.ToUpper() == "DELETED")
			{
				lOffset = 0;
				return (int)ReturnCodesEnum.SQL_SUCCESS;
			}
			else
			{
				// Le premier caractère est occupé par D.
				lOffset = 1;
				// Each offset is 1 plus the lengths of all earlier entries in _FieldDefinition.
				// Example: fields A(10) and B(5) before C give C an offset of 1 + 10 + 5 = 16.
				for (int iCpt = 0; iCpt < myTable._FieldDefinition.Count(); iCpt++)
				{
					if (myTable._FieldDefinition[iCpt].fieldName.Trim().ToUpper() == sFieldName.Trim().ToUpper())
					{
						found = true;
						break;
					}
					lOffset += myTable._FieldDefinition[iCpt].fieldLength;
				}
			}
			if (!found)
			{
				// An unknown name resets lOffset to 0 and reports SQL_INVALID_FIELDNAME.
				lOffset = 0;
				return SQL_INVALID_FIELDNAME;
			}
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}

		/// <summary>
		/// Creates a table from sFields written as "name,type,size,decimals" entries separated by
		/// ';'. Example: "CODE,C,10,0;PRICE,N,8,2" gives [CODE] VARCHAR(10) DEFAULT '' and [PRICE]
		/// NUMERIC(8,2) DEFAULT 0. System columns are appended at the end, and the table is then
		/// opened under the original sName and sAlias.
		/// </summary>
		public int SQLCreateTable(string sName, string sAlias, string sFields, ref int hTable)
		{
			int iCpt;
			StringBuilder sbSqlData = new StringBuilder();
			string[] sFieldsNameTypeSizeDecimal;
			string SQLFieldType;
			string defaultValue = "";

			string cleanTableName = SQLTools.GetCleanTableName(sName, sqlData);
			bool tempTable = SQLTools.IsTempTable(sName, sqlData);

			string sqlTableName;
			if (tempTable)
			{
				sqlTableName = SQLTools.GetSqlObjTempName(cleanTableName, sqlData);
			}
			else
			{
				sqlTableName = SQLTools.GetCleanTableName(sName, sqlData);
			}
			StringBuilder fieldInsert = new StringBuilder();

			// hTable is cleared before any check, so every failure leaves it at 0.
			hTable = 0;
			if (mySqlConnection == null)
			{
				return SQL_INVALID_CONNECTION_HANDLE;
			}

			// Check if table name and alias does not already, created but not closed
			SQLTable[] tables = _handles.TablesHandles();
			// Only handles that are still open block a new table. A name clash returns
			// SQL_REQUEST_FAILED, and an alias clash returns one less so the two cases can be told
			// apart.
			if (tables.Where(x => x.name == sqlTableName && !x.isClose).Count() > 0)
				return SQL_REQUEST_FAILED;
			if (tables.Where(x => x.alias == sAlias && !x.isClose).Count() > 0)
				return SQL_REQUEST_FAILED - 1;

			// Create the table with the structure defined in the argument.
			if (sqlTableName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
				sbSqlData.Append("DROP VIEW IF EXISTS dbo.[PARAM_VIEW];");
			// Any existing table of that name is dropped with its data. For PARAM the view is
			// dropped first, because a schema-bound view would block DROP TABLE.
			sbSqlData.Append("DROP TABLE IF EXISTS [" + sqlTableName.Replace("]", "]]") + "];");
			sbSqlData.Append(SQLTools.GetCreateSequenceSQLScript(sqlTableName, true));
			sbSqlData.Append("CREATE TABLE [" + sqlTableName.Replace("]", "]]") + "] (");
			// Parse all fields to create
			var fieldDefinitions = sFields.Split(new char[] { ';' });
			SQLFieldType = "";

			List<string> addedField = new List<string>();
			for (iCpt = 0; iCpt < fieldDefinitions.Count(); iCpt++)
			{
				sFieldsNameTypeSizeDecimal = fieldDefinitions[iCpt].Split(',');
				if (sFieldsNameTypeSizeDecimal == null)
					continue;
				// Entries without exactly four parts, with an empty name or with a WB_ prefix are
				// skipped silently; the WB_ columns are added after the loop.
				if (sFieldsNameTypeSizeDecimal.Count() != 4)
					continue;
				if (string.IsNullOrEmpty(sFieldsNameTypeSizeDecimal[0]))
					continue;
				if (sFieldsNameTypeSizeDecimal[0].StartsWith("WB_", StringComparison.InvariantCultureIgnoreCase))
					continue;

				if (addedField.Count > 0)
				{
					// A repeated name, compared case-sensitively, is added only once.
					if (!string.IsNullOrEmpty(addedField.Find(x => x == sFieldsNameTypeSizeDecimal[0])))
						continue;
				}

				if (addedField.Count > 0)
				{
					sbSqlData.Append(", ");
				}
				switch (sFieldsNameTypeSizeDecimal[1].ToUpper())
				{
					case "CHAR":
					case "C":
						if (!int.TryParse(sFieldsNameTypeSizeDecimal[2].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int charSize))
							return SQL_REQUEST_FAILED;
						// A size of 0 is raised to VARCHAR(1).
						if (charSize == 0)
							charSize = 1;
						SQLFieldType = $"VARCHAR({charSize.ToString(CultureInfo.InvariantCulture)})";
						defaultValue = "DEFAULT ''";
						break;
					case "NUMERIC":
					case "N":
						// Bad numbers fail the whole call before any SQL runs.
						if (!int.TryParse(sFieldsNameTypeSizeDecimal[2].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int numPrecision)
							|| !int.TryParse(sFieldsNameTypeSizeDecimal[3].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int numScale))
							return SQL_REQUEST_FAILED;
						SQLFieldType = $"NUMERIC({numPrecision.ToString(CultureInfo.InvariantCulture)},{numScale.ToString(CultureInfo.InvariantCulture)})";
						defaultValue = "DEFAULT 0";
						break;
					case "DATE":
					case "D":
						SQLFieldType = "DATE";
						defaultValue = "";
						break;
					case "LOGICAL":
					case "L":
						SQLFieldType = "BIT";
						defaultValue = "";
						break;
					case "MEMO":
					case "M":
						SQLFieldType = "VARBINARY(MAX)";
						defaultValue = "";
						break;
					// An unrecognized type leaves SQLFieldType and defaultValue as the previous
					// field set them, or empty for the first field.
					default:
						break;
				}
				addedField.Add(sFieldsNameTypeSizeDecimal[0]);
				sbSqlData.Append(" [" + sFieldsNameTypeSizeDecimal[0].Replace("]", "]]") + "] " + SQLFieldType + " " + defaultValue);

				// add fields for insert
				if (sFieldsNameTypeSizeDecimal[0] != "WB_HASH")
				{
					// fieldInsert collects the bracketed user column names for the PARAM view's
					// select list.
					if (fieldInsert.Length > 0)
						fieldInsert.Append(", ");
					fieldInsert.Append("[" + sFieldsNameTypeSizeDecimal[0].Replace("]", "]]") + "]");
				}
			}
			// Adds the hash, deleted and recno system columns, the sequence constraint on the
			// recno and a primary key on WB_RECNO.
			sbSqlData.Append(", " + SQLClass.FIELD_SYSTEM.HASH + " char(64), " + SQLClass.FIELD_SYSTEM.DELETED + " BIT, " + SQLClass.FIELD_SYSTEM.N_RECNO + " NUMERIC(8) " + SQLTools.GetConstraintSequenceSQLScript(sqlTableName) + ", PRIMARY KEY(WB_RECNO)");
			sbSqlData.Append(");");

			// Create the table
			if (!SQLTools.SqlExecuteNonQuery(sbSqlData.ToString(), systemSqlConnection))
			{
				return SQL_REQUEST_FAILED;
			}

			// Create Custom view for fast access :
			sbSqlData.Clear();
			// For PARAM, the SCHEMABINDING view with a unique clustered index becomes an indexed
			// view in SQL Server; both statements run only after the table exists.
			if (sqlTableName.Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
			{
				if (!SQLTools.SqlExecuteNonQuery($@"CREATE VIEW dbo.[PARAM_VIEW] WITH SCHEMABINDING as SELECT {fieldInsert.ToString()}, WB_HASH, WB_DELETED, WB_RECNO FROM dbo.[PARAM]; ", systemSqlConnection))
				{
					return SQL_REQUEST_FAILED;
				}
				if (!SQLTools.SqlExecuteNonQuery($@"CREATE UNIQUE CLUSTERED INDEX [WB_RECNO_CLUSTERDIDX] ON [dbo].[PARAM_VIEW]([WB_RECNO]);", systemSqlConnection))
				{
					return SQL_REQUEST_FAILED;
				}
			}

			// Open TABLE
			return SQLOpenTable(GetHandleForActualConnection(), sName, sAlias, 0, 0, 0, 0, 0, ref hTable);
		}

		/// <summary>
		/// Returns a 1-based position, matched with trimming and no regard to case; an unknown name
		/// gives FindIndex -1 + 1 = 0 and still returns success.
		/// </summary>
		public int SQLGetFieldNum(int hTable, string sFieldName, ref int iNum)
		{
			SQLTable myTable = null;
			int iRetVal = GetHandleValue(hTable, ref myTable);
			if (iRetVal != (int)ReturnCodesEnum.SQL_SUCCESS)
			{
				return iRetVal;
			}
			if (myTable._FieldDefinition == null || myTable._FieldDefinition.Count == 0)
			{
				myTable.ResetFieldDescription(systemSqlConnection, null);
			}
			iNum = myTable._FieldDefinition.FindIndex((fld => fld.fieldName.Trim().ToUpper() == sFieldName.Trim().ToUpper())) + 1;
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}


		/// <summary>
		/// SQLGotoTop
		/// </summary>
		/// <param name="hObj"></param>
		/// <returns></returns>
		public int SQLGotoTop(int hObj)
		{
			SQLTable myTable = null;
			SQLIndex myIndex = null;
			HandleType oResult = HandleType.UNKNOWN;

			// Valider les arguments
			int iRetVal = GetHandleValue(hObj, ref myTable, ref myIndex, ref oResult);
			if (iRetVal != (int)ReturnCodesEnum.SQL_SUCCESS)
			{
				return iRetVal;
			}
			// Pending edits are saved, and a flagged query is refreshed, before the position
			// moves.
			if (myTable._Fields?.Count() > 0)
			{
				SQLSaveRecord(myTable.handle);
			}
			if (myIndex != null && myIndex.ActiveQuery.ToRefresh)
			{
				myIndex.ActiveQuery.RefreshData(myIndex, myTable.sqlNameToRead, myTable.sqlObj.mySqlConnection);
				myIndex.ActiveQuery.ToRefresh = false;
			}

			// How to reset an index seek for table and cursor
			if (oResult == HandleType.TABLE || oResult == HandleType.CURSOR)
			{
				// With table or cursor, take natural order index
				// Reset query input to start
				myIndex = myTable.naturalOrderIndex;
			}

			// No index provide on a Cursor
			if (myIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}

			// For table and cursor handles myIndex now points to naturalOrderIndex, so only an
			// index handle moves in its own order; the table then follows whichever query moved.
			myIndex.ActiveQuery.GotoTop();
			if (!myTable.currentIndex.Equals(myIndex))
			{
				myTable.CurrentQuery = myIndex.handle;
			}
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}

		public int SQLGoToRecord(int hTable, int lRec)
		{
			// Valider les arguments
			SQLTable myTable = null;
			SQLIndex myIndex = null;
			HandleType oResult = HandleType.UNKNOWN;
			int iRetVal = GetHandleValue(hTable, ref myTable, ref myIndex, ref oResult);
			if (iRetVal != (int)ReturnCodesEnum.SQL_SUCCESS)
			{
				return iRetVal;
			}

			// If necessary save record
			if ((myTable._Fields?.Count() ?? 0) > 0 && lRec != myTable.currentRecno)
			{
				// The counter lets only the outermost call save. A nested SQLGoToRecord that runs
				// while a save is in progress sees Antiflush of 2 and skips saving.
				Antiflush += 1;
				if (Antiflush == 1)
				{
					SQLSaveRecord(myTable.handle);
				}
				Antiflush -= 1;
			}

			// In case Record number is in defined query scope
			myIndex.ActiveQuery.eof = myIndex.ActiveQuery.bof = false;
			// Flags are cleared first, so each of the three branches starts from a positioned
			// state.
			myTable.noCurrentRecord = false;
			if (myIndex.ActiveQuery.RecnoInScope(lRec))
			{
				myIndex.ActiveQuery.GotoRecno(lRec);
				myTable.gotoRecnoOutsideScope = false;
			}
			// In case Recno is Out of scope of current Query
			else if (myTable.recnoIndex.ActiveQuery.RecnoInScope(lRec)) // Scope must be ignored for goto record case 
			{
				// A recno outside the active scope is reached through recnoIndex.
				// gotoRecnoOutsideScope then sends SQLGetRecord to read from that index.
				myTable.recnoIndex.ActiveQuery.GotoRecno(lRec);
				myTable.gotoRecnoOutsideScope = true;
				myTable.currentIndex.ActiveQuery.eof = myTable.currentIndex.ActiveQuery.bof = false;
			}
			// Record doesn't exist : set Query to BOF/EOF to simulate no record access and goto record will set query to current recno defined in query
			else
			{
				myTable.noCurrentRecord = true;
				// A missing record puts currentRecno one past the recno list. Example: 50 recnos
				// give 51, and both eof and bof are set on the current query.
				myTable.currentRecno = myTable.recnoIndex.ActiveQuery._lstRecNo.Count() + 1;
				myTable.currentIndex.ActiveQuery.eof = myTable.currentIndex.ActiveQuery.bof = true;
				myTable.noCurrentRecord = true;
			}
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}

		public int SQLGotoBottom(int hObj)
		{
			SQLTable myTable = null;
			SQLIndex myIndex = null;
			HandleType oResult = HandleType.UNKNOWN;

			// Valider les arguments
			int iRetVal = GetHandleValue(hObj, ref myTable, ref myIndex, ref oResult);
			if (iRetVal != (int)ReturnCodesEnum.SQL_SUCCESS)
			{
				return iRetVal;
			}
			// Unlike SQLGotoTop, the null check comes before naturalOrderIndex is substituted, and
			// pending edits are saved after that choice.
			if (myIndex == null)
			{
				return SQL_INVALID_INDEX_HANDLE;
			}

			// How to reset an index seek for table and cursor
			if (oResult == HandleType.TABLE || oResult == HandleType.CURSOR)
			{
				// With table or cursor, take natural order index
				// Reset query input to start
				myIndex = myTable.naturalOrderIndex;
			}
			if (myTable._Fields?.Count() > 0)
			{
				SQLSaveRecord(myTable.handle);
			}
			myIndex.ActiveQuery.GotoBottom();
			if (!myTable.currentIndex.Equals(myIndex))
			{
				myTable.CurrentQuery = myIndex.handle;
			}
			return (int)ReturnCodesEnum.SQL_SUCCESS;
		}
	}
}
