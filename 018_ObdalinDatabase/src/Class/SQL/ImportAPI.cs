/*
 * Copies rows from a CSV or DBF file into an SQL Server table with SqlBulkCopy. ImportTable and
 * ImportWBSQLTable read the destination's field list, build an untyped DataTable and a same-name
 * column mapping for every field except WB_RECNO, fill the table from the source, then bulk-write
 * it. FillDataSetFromCSV reads the file with TextFieldParser. FillDataSetFromDBF opens the file
 * through AdsDatabase, stores that session in DBSource and calls GetData for each field. In both
 * readers the value is converted according to the SQL field type at the same position in the field
 * list.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Obdalin.Database.Ads;
using Obdalin.Database.Migration;

namespace Obdalin.Database.Class.SQL
{
    internal class ImportAPI
    {
        private const int SUCCESS = 0;
        private const int FAILED = 1;
        /// <summary>
        /// Blank value of a date in the DD/MM/YYYY layout set in FillDataSetFromDBF; GetData and
        /// both fill routines turn it into null or DBNull.
        /// </summary>
        private const string EMPTY_DATE = "  /  /    ";
        /// <summary>
        /// Replaced by each FillDataSetFromDBF call and used by GetData, so GetData only works
        /// while that read has a table open.
        /// </summary>
        private AdsDatabase DBSource = null;
        private SQLClass sqlClass;
        private SqlConnection mySqlConnection;

        internal ImportAPI(SQLClass sqlClass, SqlConnection mySqlConnection)
        {
            this.mySqlConnection = mySqlConnection;
            this.sqlClass = sqlClass;
        }

        /// <summary>
        /// Returns SUCCESS or FAILED. sourceType is compared with the DataType enum values;
        /// destination is a table name that is resolved before its fields are read.
        /// </summary>
        internal int ImportTable(int sourceType, string origin, string destination)
        {
            // Any other name is cleaned and, for a temp table, mapped to its SQL temp object name,
            // so fields and the bulk copy target the real server object.
            if (!destination.Equals("WBSQL", StringComparison.InvariantCultureIgnoreCase))
            {
                string tableName = SQLTools.GetCleanTableName(destination, sqlClass.sqlData);
                if (SQLTools.IsTempTable(destination, sqlClass.sqlData))
                    destination = SQLTools.GetSqlObjTempName(tableName, sqlClass.sqlData);
                else
                    destination = tableName;
            }
            else
            {
                // on enlève le dbf de la fin si c'est le wbsql
                if (destination.EndsWith(".DBF", StringComparison.CurrentCultureIgnoreCase))
                    destination = destination.Substring(0, destination.Length - 4);
            }
            DataTable dataToImport = new DataTable();
            SqlBulkCopy mySqlBulkCopy = new SqlBulkCopy(mySqlConnection);
            mySqlBulkCopy.ColumnMappings.Clear();
            // Fields come from the destination, not the source. WB_RECNO gets neither a mapping
            // nor a column, so the insert leaves that column out.
            SQLFields[] fields = SQLTools.GetTableFields(sqlClass, destination, false);
            foreach (SQLFields fld in fields)
            {
                if (fld.fieldName != "WB_RECNO")
                {
                    mySqlBulkCopy.ColumnMappings.Add(new SqlBulkCopyColumnMapping(fld.fieldName, fld.fieldName));
                    // A DataColumn created with only a name has the default string type.
                    DataColumn column = new DataColumn(fld.fieldName);
                    dataToImport.Columns.Add(column);
                }
            }
            // For TYPE_SQL and any other value, nothing is filled, so an empty table is written
            // and SUCCESS is still returned. A FAILED result from a fill routine is returned
            // without bulk-copying.
            switch (sourceType)
            {
                case (int)Obdalin.Database.Enums.DataType.TYPE_CSV:
                    if (FillDataSetFromCSV(origin, ref dataToImport, fields) != SUCCESS)
                        return FAILED;
                    break;
                case (int)Obdalin.Database.Enums.DataType.TYPE_DBF:
                    if (FillDataSetFromDBF(origin, ref dataToImport, fields) != SUCCESS)
                        return FAILED;
                    break;
                case (int)Obdalin.Database.Enums.DataType.TYPE_SQL:
                    break;
            }

            mySqlBulkCopy.DestinationTableName = destination;
            // BulkCopyTimeout is in seconds, so a write taking longer than four minutes throws and
            // FAILED is returned.
            mySqlBulkCopy.BulkCopyTimeout = 240;
            // Brackets let names with spaces or reserved words work; for example, Clients becomes
            // [Clients].
            mySqlBulkCopy.DestinationTableName = "[" + destination + "]";
            // Only the server write is guarded here. Exceptions thrown while reading the source,
            // such as a missing or malformed CSV file, propagate to the caller.
            try
            {
                mySqlBulkCopy.WriteToServer(dataToImport);
            }
            catch (Exception)
            {
                return FAILED;
            }
            mySqlBulkCopy.Close();
            return SUCCESS;
        }

        /// <summary>
        /// Same steps as ImportTable for the DBF case, with the destination fixed to WbSql and the
        /// name not resolved through SQLTools.
        /// </summary>
        internal int ImportWBSQLTable(string origin)
        {
            string destination = "WbSql";
            DataTable dataToImport = new DataTable();
            SqlBulkCopy mySqlBulkCopy = new SqlBulkCopy(mySqlConnection);
            mySqlBulkCopy.ColumnMappings.Clear();
            SQLFields[] fields = SQLTools.GetTableFields(sqlClass, destination, false);
            foreach (SQLFields fld in fields)
            {
                if (fld.fieldName != "WB_RECNO")
                {
                    mySqlBulkCopy.ColumnMappings.Add(new SqlBulkCopyColumnMapping(fld.fieldName, fld.fieldName));
                    DataColumn column = new DataColumn(fld.fieldName);
                    dataToImport.Columns.Add(column);
                }
            }
            FillDataSetFromDBF(origin, ref dataToImport, fields);
            mySqlBulkCopy.DestinationTableName = destination;
            mySqlBulkCopy.BulkCopyTimeout = 240;
            mySqlBulkCopy.DestinationTableName = "[" + destination + "]";
            try
            {
                mySqlBulkCopy.WriteToServer(dataToImport);
            }
            catch (Exception)
            {
                return FAILED;
            }
            mySqlBulkCopy.Close();
            return SUCCESS;
        }

        /// <summary>
        /// Appends one DataRow per non-deleted DBF record to dataToImport and returns SUCCESS, or
        /// FAILED if the connection, the open or a field read fails. Rows added before a failure
        /// stay in the table.
        /// </summary>
        private int FillDataSetFromDBF(string origin, ref DataTable dataToImport, SQLFields[] fields)
        {
            int connectionHdl = 0, tableHdl = 0, iAtEOF = 0, isDeleted = 0;
            DefDbfField[] arrdL = null;

            //connect to the Ads database
            DBSource = new AdsDatabase();
            DBSource.pathName = Path.GetDirectoryName(origin);
            // GetData splits dates on '/' and takes day, month and year from positions 0, 1 and 2,
            // so it depends on this layout.
            DBSource.SetDateFormat("DD/MM/YYYY");
            DBSource.SetEpoch(2000);
            DBSource.ShowDeleted(0);
            DBSource.CacheOpenCursors(0);
            // The connection path is the root of the Windows directory's drive, for example C:\
            // when windir is C:\Windows.
            DirectoryInfo WindowsDirectory = new DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine));

            // An early return here or after OpenTable leaves dataToImport without rows.
            // ImportTable then returns FAILED without bulk-copying.
            if (DBSource.Connect26(WindowsDirectory.Root.Name, 1, ref connectionHdl) != 0)
                return FAILED;

            // open the file in the Ads database
            if (DBSource.OpenTable(connectionHdl, origin, "", 2, 1, 0, 2, 4, ref tableHdl) != 0)
            {
                DBSource.Disconnect(connectionHdl);
                return FAILED;
            }

            // The DBF field list supplies each source field's type so GetData can pick the
            // matching read call by name.
            arrdL = this.GetFieldsInfo(tableHdl, DBSource);
            //read all records in the file
            DBSource.GotoTop(tableHdl);
            DBSource.AtEOF(tableHdl, ref iAtEOF);
            // The EOF flag is re-read after every skip, whether the record was kept or deleted.
            while (iAtEOF == 0)
            {
                DBSource.IsRecordDeleted(tableHdl, ref isDeleted);
                if (isDeleted == 1)
                {
                    DBSource.Skip(tableHdl, 1);
                    DBSource.AtEOF(tableHdl, ref iAtEOF);
                }
                else
                {
                    // NewRow starts every column as DBNull, so columns with no matching DBF field
                    // are written as NULL.
                    DataRow dataRow = dataToImport.NewRow();
                    for (int nCol = 0; nCol < dataToImport.Columns.Count; nCol++)
                    {
                        try
                        {
                            string fieldName = dataToImport.Columns[nCol].ColumnName;
                            // Matching is exact and case-sensitive. If GetNumFields failed, the
                            // list is empty and every column is skipped.
                            DefDbfField dbfField = arrdL.FirstOrDefault(f => f.fieldName == fieldName);
                            if (dbfField == null)
                                continue;
                            object unknow;
                            // fields is indexed by nCol, the position in dataToImport, while the
                            // DBF field is matched by name.
                            unknow = GetData(tableHdl, dataToImport.Columns[nCol].ColumnName, (int)dbfField.dbfType);
                            // The value is read by its DBF type but converted by the SQL type. For
                            // example, a DBF string "12.5" sent to a NUMERIC column goes through
                            // Convert.ToDecimal.
                            if (fields[nCol].GetAdsType() == AdsFieldType.NUMERIC || fields[nCol].GetAdsType() == AdsFieldType.INTEGER)
                            {
                                if (unknow == null || string.IsNullOrWhiteSpace(unknow.ToString()))
                                    dataRow[nCol] = 0;
                                else
                                {
                                    try
                                    {
                                        // The value is an int or a double from GetData, or a
                                        // string. For example, the double 12.5 becomes 12.5m, and
                                        // a string that does not parse becomes 0.
                                        dataRow[nCol] = Convert.ToDecimal(unknow);
                                    }
                                    catch
                                    {
                                        dataRow[nCol] = 0;
                                    }
                                }
                            }
                            else if (fields[nCol].GetAdsType() == AdsFieldType.LOGICAL)
                            {
                                if (unknow == null || string.IsNullOrWhiteSpace(unknow.ToString()))
                                    dataRow[nCol] = DBNull.Value;
                                else
                                {
                                    try
                                    {
                                        // GetData returns logicals as an int, and
                                        // Convert.ToBoolean maps 0 to false and any other value to
                                        // true.
                                        dataRow[nCol] = Convert.ToBoolean(unknow);
                                    }
                                    catch
                                    {
                                        dataRow[nCol] = DBNull.Value;
                                    }
                                }
                            }
                            else if (fields[nCol].GetAdsType() == AdsFieldType.DATE)
                            {
                                if (unknow == null || string.IsNullOrWhiteSpace(unknow.ToString()) || unknow.ToString() == EMPTY_DATE)
                                    dataRow[nCol] = DBNull.Value;
                                else
                                {
                                    try
                                    {
                                        // A DATE read by GetData is already a DateTime and passes
                                        // through unchanged. A string value is parsed with the
                                        // current culture.
                                        dataRow[nCol] = Convert.ToDateTime(unknow);
                                    }
                                    catch
                                    {
                                        dataRow[nCol] = DBNull.Value;
                                    }
                                }
                            }
                            else
                            {
                                // Memo and binary data arrive as byte[] and are decoded as UTF-8,
                                // matching how GetData encodes them.
                                if (unknow == null || string.IsNullOrWhiteSpace(unknow.ToString()))
                                    dataRow[nCol] = DBNull.Value;
                                else if (unknow is byte[])
                                    dataRow[nCol] = Encoding.UTF8.GetString((byte[])unknow);
                                else
                                {
                                    try
                                    {
                                        dataRow[nCol] = Convert.ToString(unknow);
                                    }
                                    catch
                                    {
                                        dataRow[nCol] = DBNull.Value;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any unexpected error stops the whole read with FAILED, after the
                            // table is closed and the connection dropped.
                            DBSource.CloseTable(tableHdl);
                            DBSource.Disconnect(connectionHdl);
                            return FAILED;
                        }
                    }
                    // Skip and AtEOF run only after the row is added, so the loop always advances
                    // one record per pass.
                    dataToImport.Rows.Add(dataRow);
                    DBSource.Skip(tableHdl, 1);
                    DBSource.AtEOF(tableHdl, ref iAtEOF);
                }
            }
            DBSource.CloseTable(tableHdl);
            DBSource.Disconnect(connectionHdl);
            return SUCCESS;
        }

        /// <summary>
        /// Returns the current record's value for fieldName, typed by the DBF field type: DateTime
        /// or null for dates, int for logical and integer fields, double for numeric fields,
        /// string, or UTF-8 bytes for memo and binary. Any other type returns null.
        /// </summary>
        private object GetData(int tableHdl, string fieldName, int fieldType)
        {
            // The 2000-space buffer and pLen are passed in and out. After a call, pLen holds the
            // real length, so Substring(0, pLen) keeps only the returned characters.
            string pString = "".PadLeft(2000);
            int pLen = pString.Length;
            int mtDepr = 0;
            int iEncrypt = 0, iMajor = 0, iMinor = 0;
            string who = "", role = "";
            int connid = 0;
            string dateFormat = EMPTY_DATE;

            switch ((AdsFieldType)fieldType)
            {
                case AdsFieldType.DATE:
                case AdsFieldType.COMPACTDATE:
                    DBSource.GetDate(tableHdl, fieldName, ref pString, ref pLen);
                    string format = "".PadLeft(20);
                    int formatLen = 0;
                    DBSource.GetDateFormat(ref format, ref formatLen);
                    pString = pString.Substring(0, pLen);
                    if (pString == dateFormat || string.IsNullOrWhiteSpace(pString))
                        return null;
                    // The string is in day/month/year order. A value that does not have three
                    // numeric parts throws here, and FillDataSetFromDBF's outer catch turns that
                    // into FAILED.
                    string[] valueDate = pString.Split('/');
                    return new DateTime(int.Parse(valueDate[2]), int.Parse(valueDate[1]), int.Parse(valueDate[0]));
                case AdsFieldType.LOGICAL:
                    int resultLogical = 0;
                    DBSource.GetLogical(tableHdl, fieldName, ref resultLogical);
                    return resultLogical;
                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    int resultInt = 0;
                    DBSource.Getint(tableHdl, fieldName, ref resultInt);
                    return resultInt;
                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                    double resultDouble = 0;
                    DBSource.GetDouble(tableHdl, fieldName, ref resultDouble);
                    return resultDouble;
                case AdsFieldType.STRING:
                    DBSource.GetString(tableHdl, fieldName, ref pString, ref pLen, 0);
                    return pString.Substring(0, pLen);
                case AdsFieldType.MEMO:
                case AdsFieldType.BINARY:
                    DBSource.IsTableEncrypted(tableHdl, ref iEncrypt);
                    DBSource.GetVersion(ref iMajor, ref iMinor, ref who, ref role, ref connid);
                    DBSource.GetMemoDataType(tableHdl, fieldName, ref mtDepr);
                    // In this case the whole memo is read as one string. Otherwise its byte length
                    // is read first, and a buffer of exactly that size is filled.
                    if ((mtDepr == 5) || ((iEncrypt == 1) && (iMajor >= 7)))
                    {
                        /* get whole contents of the block at one time */
                        DBSource.GetString(tableHdl, fieldName, ref pString, ref pLen, 0);
                        return Encoding.UTF8.GetBytes(pString.Substring(0, pLen));
                    }
                    else
                    {
                        DBSource.GetBinaryLength(tableHdl, fieldName, ref pLen);
                        // A zero length yields an empty byte array, which FillDataSetFromDBF
                        // stores as DBNull through its whitespace check.
                        if (pLen == 0)
                            pString = "";
                        else
                        {
                            pString = "".PadLeft(pLen);
                            DBSource.GetBinary(tableHdl, fieldName, 0, ref pString, pLen);
                        }
                        return Encoding.UTF8.GetBytes(pString);
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a DefDbfField for each field of the open table, with its name, type, length and
        /// decimals. If GetNumFields returns non-zero, the array is empty.
        /// </summary>
        public DefDbfField[] GetFieldsInfo(int tableHdl, Obdalin.Database.Interfaces.IDatabase db)
        {
            List<DefDbfField> dL = new List<DefDbfField>();
            int fields = 0;
            if (db.GetNumFields(tableHdl, ref fields) == 0)
            {
                // Ads field numbers start at 1. The other attributes are then fetched by the name
                // returned here.
                for (int i = 1; i <= fields; i++)
                {
                    string fieldName = "";
                    // Passed in as the name buffer size and updated by GetFieldName.
                    int fieldNameLength = 50;
                    int fieldType = 0;
                    int fieldLength = 0;
                    int width = 0;
                    db.GetFieldName(tableHdl, i, ref fieldName, ref fieldNameLength);
                    db.GetFieldLength(tableHdl, fieldName, ref fieldLength);
                    db.GetFieldType(tableHdl, fieldName, ref fieldType);
                    db.GetFieldDecimals(tableHdl, fieldName, ref width);
                    dL.Add(new DefDbfField(fieldName, fieldType, fieldLength, width, false));
                }
            }
            return dL.ToArray();
        }

        /// <summary>
        /// Every line of the file becomes one row, including a first line that may hold headers.
        /// Columns are filled by position, not by name.
        /// </summary>
        private int FillDataSetFromCSV(string origin, ref DataTable dataToImport, SQLFields[] fields)
        {
            using (Microsoft.VisualBasic.FileIO.TextFieldParser myReader = new Microsoft.VisualBasic.FileIO.TextFieldParser(origin))
            {
                // The decimal separator is fixed to '.', so "12.50" parses as 12.50 whatever the
                // machine culture. Unparseable text gives 0.
                NumberFormatInfo provider = new NumberFormatInfo
                {
                    NumberDecimalSeparator = "."
                };
                myReader.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                myReader.SetDelimiters(new string[] { "," });
                // Quoted fields may contain commas. For example, a,"b,c",d yields three fields.
                myReader.HasFieldsEnclosedInQuotes = true;
                while (!myReader.EndOfData)
                {
                    string[] currentRow = myReader.ReadFields();
                    DataRow dataRow = dataToImport.NewRow();
                    for (int nCol = 0; nCol < currentRow.Length; nCol++)
                    {
                        // Fields beyond the DataTable's columns are dropped. Columns beyond a
                        // short line stay DBNull.
                        if (nCol < dataRow.Table.Columns.Count)
                        {
                            if (fields[nCol].GetAdsType() == AdsFieldType.NUMERIC || fields[nCol].GetAdsType() == AdsFieldType.INTEGER)
                            {
                                if (currentRow[nCol] == null || currentRow[nCol] == "")
                                    dataRow[nCol] = 0;
                                else
                                {
                                    try
                                    {
                                        dataRow[nCol] = Convert.ToDecimal(currentRow[nCol], provider);
                                    }
                                    catch
                                    {
                                        dataRow[nCol] = 0;
                                    }
                                }
                            }
                            else if (fields[nCol].GetAdsType() == AdsFieldType.LOGICAL)
                            {
                                if (currentRow[nCol] == null || string.IsNullOrWhiteSpace(currentRow[nCol]))
                                    dataRow[nCol] = DBNull.Value;
                                else
                                {
                                    try
                                    {
                                        // "T" and "F" in any case are accepted, then anything
                                        // Convert.ToBoolean takes, such as "true". Other text,
                                        // such as "Y", becomes DBNull.
                                        if (currentRow[nCol].Equals("T", StringComparison.InvariantCultureIgnoreCase))
                                            dataRow[nCol] = true;
                                        else if (currentRow[nCol].Equals("F", StringComparison.InvariantCultureIgnoreCase))
                                            dataRow[nCol] = false;
                                        else
                                            dataRow[nCol] = Convert.ToBoolean(currentRow[nCol]);
                                    }
                                    catch
                                    {
                                        dataRow[nCol] = DBNull.Value;
                                    }
                                }
                            }
                            else if (fields[nCol].GetAdsType() == AdsFieldType.DATE)
                            {
                                if (currentRow[nCol] == null || string.IsNullOrWhiteSpace(currentRow[nCol]) || currentRow[nCol] == EMPTY_DATE)
                                    dataRow[nCol] = DBNull.Value;
                                else
                                {
                                    try
                                    {
                                        // Dashes become slashes before culture-based parsing. An
                                        // eight-digit year-month-day string has no dashes, fails
                                        // that parse and falls to the exact yyyyMMdd parse below.
                                        currentRow[nCol] = currentRow[nCol].Replace("-", "/");
                                        dataRow[nCol] = Convert.ToDateTime(currentRow[nCol]);
                                    }
                                    catch
                                    {
                                        try
                                        {
                                           // cas où c'est une date sous forme de string avec le format yyyyMMdd
                                           dataRow[nCol] = DateTime.ParseExact(currentRow[nCol], "yyyyMMdd", CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                            dataRow[nCol] = DBNull.Value;
                                        }
                                    }
                                }
                            }
                            else
                                dataRow[nCol] = currentRow[nCol];
                        }
                    }
                    dataToImport.Rows.Add(dataRow);
                }
            }
            // Always returns SUCCESS once the file is read, because parser exceptions are not
            // caught here.
            return SUCCESS;
        }

    }
}
