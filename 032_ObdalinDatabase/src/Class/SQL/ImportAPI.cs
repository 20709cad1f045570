/*
 * Loads rows from a DBF file or a comma-separated file into an existing SQL Server table through
 * SqlBulkCopy. ImportTable reads the destination's field list and builds a DataTable with one
 * column per field except WB_RECNO, each mapped to the server column by name. A fill method then
 * adds the source rows, converting each value to suit the destination field's type, and the table
 * is written to the server. The DBF path opens the file through an AdsDatabase session kept in a
 * field, walks it record by record and reads each value with GetData. Results are reported as 0
 * for success and 1 for failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Text;
using System.IO;
using Obdalin.Database.Ads;
using Obdalin.Database.Migration;
using System.Data.SqlClient;
using System.Data;
using Microsoft.VisualBasic.FileIO;

namespace Obdalin.Database.Class.SQL
{    
    internal class ImportAPI
    {
        private const int SUCCESS = 0;
        private const int FAILED = 1;
        /// <summary>
        /// EMPTY_DATE is how a blank date reads under the DD/MM/YYYY format set for the Ads
        /// session, and it is treated like an empty value.
        /// </summary>
        private const string EMPTY_DATE = "  /  /    ";

        /// <summary>
        /// A new instance is created by each DBF fill and is read by GetData, so GetData only works
        /// while a fill has the table open.
        /// </summary>
        private AdsDatabase DBSource;
        private SQLClass sqlClass;
        private SqlConnection mySqlConnection;

        internal ImportAPI(SQLClass sqlClass, SqlConnection mySqlConnection)
        {
            this.mySqlConnection = mySqlConnection;
            this.sqlClass = sqlClass;
        }
        
        /// <summary>
        /// Returns SUCCESS or FAILED. A .DBF suffix is removed from the destination in any case, so
        /// "clients.dbf" becomes "clients". The name is then passed through
        /// SQLTools.GetSqlObjTempName before its fields are read.
        /// </summary>
        internal int ImportTable(int sourceType, string origin, string destination)
        {
            if (destination.EndsWith(".DBF", StringComparison.CurrentCultureIgnoreCase)) destination = destination.Substring(0, destination.Length - 4);
            destination = SQLTools.GetSqlObjTempName(destination, sqlClass.sqlData);

            DataTable dataToImport = new DataTable();

            //copy data to table
            SqlBulkCopy bulkCopy = new SqlBulkCopy(mySqlConnection);

            //Make the DataTable and set the mapping
            bulkCopy.ColumnMappings.Clear();
            // Every destination field except WB_RECNO becomes a DataTable column of the same name,
            // mapped by name to the server column. The column order follows the field list.
            SQLFields[] fields = SQLTools.GetTableFields(sqlClass, destination, false);
            foreach (SQLFields field in fields)
            {
                //skip hidden fields
                 if (field.fieldName == "WB_RECNO") continue;

                bulkCopy.ColumnMappings.Add(new SqlBulkCopyColumnMapping(field.fieldName, field.fieldName));
                var dataColumn = new DataColumn(field.fieldName);
                dataToImport.Columns.Add(dataColumn);
            }
            // The filtered array keeps fields[i] lined up with DataTable column i, which both fill
            // methods index by position.
            fields = fields.Where(f => f.fieldName != "WB_RECNO").ToArray();

            //Put the source data into the DataTable
            int fillResult = SUCCESS;
            // Any other sourceType leaves the DataTable empty and still reaches the bulk copy,
            // with zero rows.
            switch (sourceType)
            {
                case 21: // CSV
                    // A failed fill stops the import before the bulk copy.
                    fillResult = FillDataSetFromCSV(origin, ref dataToImport, fields);
                    break;
                case 2: // DBF
                    fillResult = FillDataSetFromDBF(origin, ref dataToImport, fields);
                    break;
            }
            if (fillResult != SUCCESS)
            {
                bulkCopy.Close();
                return FAILED;
            }

            //Put the data into the Destination table in SQL
            bulkCopy.DestinationTableName = destination;
            // The timeout is in seconds. The bracketed name set next replaces the plain name set
            // just above.
            bulkCopy.BulkCopyTimeout = 240;
            bulkCopy.DestinationTableName = "[" + destination + "]";
            try
            {
                // An exception from the server is turned into FAILED.
                bulkCopy.WriteToServer(dataToImport);
            }
            catch (Exception)
            {
                return FAILED;
            }
            bulkCopy.Close();

            return SUCCESS;
        }
       
        /// <summary>
        /// Reads every non-deleted record of the DBF at origin into dataToImport. Each column is
        /// filled from the source field of the same name; columns with no such field are skipped
        /// and stay DBNull. Values are converted according to the destination type: numeric and
        /// integer fields get 0 when empty or unconvertible, logical and date fields get DBNull,
        /// and other fields get their text. Any exception while filling a row closes the table,
        /// disconnects and returns FAILED.
        /// </summary>
        private int FillDataSetFromDBF(string origin, ref DataTable dataToImport, SQLFields[] fields)           
        {
            // ret receives the connection handle from Connect26 and is passed to OpenTable and
            // Disconnect. tableHdl receives the open table handle.
            int ret = 0;
            int tableHdl = 0;
            int eof = 0;
            int del = 0;
            DefDbfField[] sourceFields = null;

            
            DBSource = new AdsDatabase();
            DBSource.pathName = Path.GetDirectoryName(origin);
            
            //Format the dates and set the session options
            DBSource.SetDateFormat("DD/MM/YYYY");
            DBSource.SetEpoch(2000);
            DBSource.ShowDeleted(0);
            DBSource.CacheOpenCursors(0);
            
            // Connect26 is given the root of the drive named by the machine-level windir variable,
            // for example "C:\".
            string driveLetter = new DirectoryInfo(Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine)).Root.Name;

            //Connect to a source database of advantage to get the file data

            if (DBSource.Connect26(driveLetter, 1, ref ret) != 0)
            {
                return FAILED;
            }

            //Open the DBF to import            
            if (DBSource.OpenTable(ret, origin, "", 2, 1, 0, 2, 4, ref tableHdl) != 0)
            {
                DBSource.Disconnect(ret);
                return FAILED;                
            }           

            //Fill the source field list
            sourceFields = GetFieldsInfo(tableHdl, DBSource);

            //Fill in the dataset
            DBSource.GotoTop(tableHdl);
            DBSource.AtEOF(tableHdl, ref eof);

            // AtEOF is read again after each Skip, so the loop ends once the cursor moves past the
            // last record. An empty table skips the loop entirely.
            while (eof == 0)
            {
                // Deleted records are stepped over without adding a row.
                DBSource.IsRecordDeleted(tableHdl, ref del);
                if (del == 1)
                {
                    DBSource.Skip(tableHdl, 1);
                    DBSource.AtEOF(tableHdl, ref eof);
                    continue;
                }

                //for each column
                DataRow row = dataToImport.NewRow();
                for (int fieldIndex = 0; fieldIndex < dataToImport.Columns.Count; fieldIndex++)
                {
                    try
                    {
                        //check if the data source has the field
                        string field = dataToImport.Columns[fieldIndex].ColumnName;
                        // Names are compared case-sensitively, so a DBF field whose case differs
                        // from the destination column is treated as missing.
                        DefDbfField sourceField = sourceFields.FirstOrDefault(f => f.fieldName == field);
                        if (sourceField == null)
                        {
                           continue;
                        }


                        //get the next data value to import                        
                        object data = GetData(tableHdl, dataToImport.Columns[fieldIndex].ColumnName, (int)sourceField.dbfType);

                        //null accepted only by varchar
                        if (fields[fieldIndex].GetAdsType() == AdsFieldType.NUMERIC || fields[fieldIndex].GetAdsType() == AdsFieldType.INTEGER)
                        {
                            if (data == null || string.IsNullOrWhiteSpace(data.ToString()))
                            {
                                row[fieldIndex] = 0;
                            }
                            else
                            {
                                try
                                {
                                    row[fieldIndex] = Convert.ToDecimal(data);
                                }
                                catch
                                {
                                    row[fieldIndex] = 0;
                                }                               
                            }                            
                        }
                        else if (fields[fieldIndex].GetAdsType() == AdsFieldType.LOGICAL)
                        {
                            if (data == null || string.IsNullOrWhiteSpace(data.ToString()))
                            {
                                row[fieldIndex] = DBNull.Value;
                            }
                            else
                            {
                                try
                                {
                                    // GetData returns logicals as ints, which Convert.ToBoolean
                                    // maps as 0 to false and any other value to true. Text such as
                                    // "T" fails to convert and becomes DBNull.
                                    row[fieldIndex] = Convert.ToBoolean(data);
                                }
                                catch
                                {
                                    row[fieldIndex] = DBNull.Value;
                                }
                            }
                        }
                        //DATE fields
                        else if (fields[fieldIndex].GetAdsType() == AdsFieldType.DATE)
                        {
                            if (data == null || string.IsNullOrWhiteSpace(data.ToString()) || data.ToString() == EMPTY_DATE)
                            {
                                row[fieldIndex] = DBNull.Value;
                            }
                            else
                            {
                                try
                                {
                                    // A DateTime from GetData passes through unchanged, and text
                                    // is parsed with the current culture.
                                    row[fieldIndex] = Convert.ToDateTime(data);
                                }
                                catch
                                {
                                    row[fieldIndex] = DBNull.Value;
                                }
                            }
                        }
                        else if (data == null || string.IsNullOrWhiteSpace(data.ToString()))
                        {
                            row[fieldIndex] = DBNull.Value;
                        }
                        else if (data is byte[])
                        {
                            // Memo and binary bytes are decoded as UTF-8.
                            row[fieldIndex] = System.Text.Encoding.UTF8.GetString((byte[])data);
                        }
                        else
                        {
                            try
                            {
                                row[fieldIndex] = Convert.ToString(data);
                            }
                            catch
                            {
                                row[fieldIndex] = DBNull.Value;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A failure in any row releases the table and the connection. Rows already
                        // added stay in dataToImport, but ImportTable stops before the bulk copy.
                        DBSource.CloseTable(tableHdl);
                        DBSource.Disconnect(ret);
                        return FAILED;
                    }
                }
                dataToImport.Rows.Add(row);
                DBSource.Skip(tableHdl, 1);
                DBSource.AtEOF(tableHdl, ref eof);
            }
            DBSource.CloseTable(tableHdl);
            DBSource.Disconnect(ret);
            return SUCCESS;
        }

        /// <summary>
        /// Reads one field of the current record with the Ads getter for its type. value is a
        /// 2000-character buffer whose used length comes back in valueLength, so strings are cut to
        /// that length. Dates come back as a DateTime, or null when blank; logicals and integers as
        /// int; numerics and doubles as double; strings as string; memo and binary fields as UTF-8
        /// bytes. Any other type returns null, which the caller treats as empty.
        /// </summary>
        private object GetData(int tableHdl, string fieldName, int fieldType)
        {
            string value = "".PadLeft(2000);
            int valueLength = value.Length;
            int dataType = 0;
            int hasEncrypted = 0;
            int majVersion = 0;
            int minVersion = 0;
            string adsVersion = "";
            string adsLowCost = "";
            int buildNumber = 0;

            const string EMPTY_DATE = "  /  /    ";

            switch ((AdsFieldType)fieldType)
            {
                case AdsFieldType.DATE:
                case AdsFieldType.COMPACTDATE:
                    DBSource.GetDate(tableHdl, fieldName, ref value, ref valueLength);
                    string sepDate = "".PadLeft(20);
                    int sepSize = 0;
                    DBSource.GetDateFormat(ref sepDate, ref sepSize);
                    value = value.Substring(0, valueLength);
                    if (value == EMPTY_DATE || string.IsNullOrWhiteSpace(value))
                    {
                        return null;
                    }
                    // The parts are taken as day, month and year. A value that does not split into
                    // three numbers throws, and the caller turns that into FAILED.
                    string[] sepdate = value.Split('/');
                    return new DateTime(int.Parse(sepdate[2]), int.Parse(sepdate[1]), int.Parse(sepdate[0]));
                case AdsFieldType.LOGICAL:
                    int logicValue = 0;
                    DBSource.GetLogical(tableHdl, fieldName, ref logicValue);
                    return logicValue;
                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    int intValue = 0;
                    DBSource.Getint(tableHdl, fieldName, ref intValue);
                    return intValue;
                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                    double doublevalue = 0.0;
                    DBSource.GetDouble(tableHdl, fieldName, ref doublevalue);
                    return doublevalue;
                case AdsFieldType.STRING:
                    DBSource.GetString(tableHdl, fieldName, ref value, ref valueLength, 0);
                    return value.Substring(0, valueLength);
                case AdsFieldType.MEMO:
                case AdsFieldType.BINARY:
                    // Encryption state, Ads version and memo data type are gathered to choose the
                    // read path. A memo data type of 5, or an encrypted table with major version 7
                    // or later, is read as text with GetString. Otherwise the byte length is
                    // fetched first and the buffer is sized to it.
                    DBSource.IsTableEncrypted(tableHdl, ref hasEncrypted);
                    DBSource.GetVersion(ref majVersion, ref minVersion, ref adsVersion, ref adsLowCost, ref buildNumber);
                    DBSource.GetMemoDataType(tableHdl, fieldName, ref dataType);
                    // The version check compares the major version numerically against 7.00.
                    if (dataType == 5 || (hasEncrypted == 1 && majVersion >= 7))
                    {
                        DBSource.GetString(tableHdl, fieldName, ref value, ref valueLength, 0);
                        return Encoding.UTF8.GetBytes(value.Substring(0, valueLength));
                    }
                    else
                    {
                        DBSource.GetBinaryLength(tableHdl, fieldName, ref valueLength);
                        // A zero length gives an empty byte array without calling GetBinary.
                        if (valueLength == 0)
                        {
                            value = "";
                        }
                        else
                        {
                            value = "".PadLeft(valueLength);
                            DBSource.GetBinary(tableHdl, fieldName, 0, ref value, valueLength);
                        }
                        return Encoding.UTF8.GetBytes(value);
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Lists the source table's fields with their name, length, type and decimals, numbering
        /// fields from 1. If GetNumFields returns non-zero, the array is empty; every column is
        /// then skipped, and the imported rows hold only DBNull values.
        /// </summary>
        public DefDbfField[] GetFieldsInfo(int tableHdl, Obdalin.Database.Interfaces.IDatabase db)
        {
            List<DefDbfField> lstFields = new List<DefDbfField>();
            int fieldCount = 0;

            if (db.GetNumFields(tableHdl, ref fieldCount) == 0)
            {
                for (int field = 1; field <= fieldCount; field++)
                {
                    string fieldName = "";
                    int fieldNameLength = 50;
                    int type = 0;
                    int length = 0;
                    int decCount = 0;
                    db.GetFieldName(tableHdl, field, ref fieldName, ref fieldNameLength);
                    db.GetFieldLength(tableHdl, fieldName, ref length);
                    db.GetFieldType(tableHdl, fieldName, ref type);
                    db.GetFieldDecimals(tableHdl, fieldName, ref decCount);
                    lstFields.Add(new DefDbfField(fieldName, type, length, decCount, false));
                }
            }
            return lstFields.ToArray();
        }

        
        /// <summary>
        /// Reads the CSV at origin, splitting on commas and honouring quoted fields. It adds one
        /// row per record, and the first line is read as data like any other. Values map to columns
        /// by position: values past the column count are dropped, and missing trailing values leave
        /// their columns DBNull. Numeric text that is empty or fails to convert gives 0. The method
        /// always returns SUCCESS, and exceptions from ReadFields are not caught here.
        /// </summary>
        private int FillDataSetFromCSV(string origin, ref DataTable dataToImport, SQLFields[] fields)
        {
            using (TextFieldParser parser = new TextFieldParser(origin))
            {
              
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");
                parser.HasFieldsEnclosedInQuotes = true;

                while (!parser.EndOfData)
                {
                    string[] values = parser.ReadFields();
                    DataRow row = dataToImport.NewRow();
                    for(int i = 0; i < values.Length; i++)
                    {
                        if (i < row.Table.Columns.Count)
                        {
                            //null accepted only by varchar
                            if (fields[i].GetAdsType() == AdsFieldType.NUMERIC || fields[i].GetAdsType() == AdsFieldType.INTEGER)
                            {
                                if (values[i] == null || values[i] == "")
                                {
                                    row[i] = 0;
                                }
                                else
                                {
                                    try
                                    {
                                        row[i] = Convert.ToDecimal(values[i]);
                                    }
                                    catch
                                    {
                                        row[i] = 0;
                                    }
                                }
                            }
                            else if (fields[i].GetAdsType() == AdsFieldType.LOGICAL)
                            {
                                if (values[i] == null || string.IsNullOrWhiteSpace(values[i]))
                                {
                                    row[i] = DBNull.Value;
                                }
                                else
                                {
                                    try
                                    {
                                        row[i] = Convert.ToBoolean(values[i]);
                                    }
                                    catch
                                    {
                                        row[i] = DBNull.Value;
                                    }
                                }
                            }
                            else if (fields[i].GetAdsType() == AdsFieldType.DATE)
                            {
                                if (values[i] == null || string.IsNullOrWhiteSpace(values[i]) || values[i] == EMPTY_DATE)
                                {
                                    row[i] = DBNull.Value;
                                }
                                else
                                {
                                    try
                                    {
                                        row[i] = Convert.ToDateTime(values[i]);
                                    }
                                    catch
                                    {
                                        row[i] = DBNull.Value;
                                    }
                                }
                            }
                            else
                            {
                                // Other types take the parsed text unchanged, including empty
                                // strings, where the DBF path would store DBNull.
                                row[i] = values[i];
                            }
                            
                        }
                    }
                    dataToImport.Rows.Add(row);
                }
                
            }
            return SUCCESS;
        }        
    }
}
