/*
 * Wraps BrideVio to open a company data folder either as SQL, when a marker data file is present,
 * or as ADS, and exposes table, cursor, field, index and scope calls. InitConnection must run
 * first: it creates wbDatabaseFolder and fills hdlConnectionDBFolder, which every later call
 * relies on. Table handles from CreateTable or OpenTable are passed to the record and field
 * methods and released with CloseTable, and CloseDatabase ends the connection. Most methods store
 * the library's return code in lastAdsCode, and most boolean ones return true only when it equals
 * SUCCESS_CODE. The getters return a default value instead, so callers read LastAdsCode to tell a
 * failure from a genuine empty or zero value.
 */
using System;
using System.IO;
using Obdalin.Database;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Sql;

namespace Obdalin.Intrastat.Classes
{
    internal class WbDatabase
    {
        /// <summary>
        /// Set by InitConnection; it decides SQL or ADS behaviour in OpenTable and GetSQLTableName.
        /// </summary>
        internal bool isSqlFolder { get; private set; }
        internal const int SUCCESS_CODE = 0;
        private SharedProperties properties;

        internal BrideVio wbDatabaseFolder;
        internal int hdlConnectionDBFolder;

        /// <summary>
        /// Return code of the latest wrapped call; 0 means success.
        /// </summary>
        internal int lastAdsCode;
        internal AdsReturnCode LastAdsCode { get { return (AdsReturnCode)lastAdsCode; } }

        internal WbDatabase(SharedProperties properties = null)
        {
            this.properties = properties;
        }

        /// <summary>
        /// path defaults to the company folder, and the method returns false when neither a path
        /// nor properties is given; each call creates a fresh wbDatabaseFolder.
        /// </summary>
        internal bool InitConnection(string? path = null, string sqlDataFile = "folder.data", int handleStart = 0)
        {
            wbDatabaseFolder = new BrideVio(); 
            if (path == null)
            {
                // compagny folder
                if (properties == null) return false;
                path = properties.CompagnyPath;
            }

            // The SQL marker is a file named sqlDataFile inside the folder; without it the folder
            // is treated as plain ADS tables.
            isSqlFolder = File.Exists(System.IO.Path.Combine(path, sqlDataFile));
            if (isSqlFolder)
            {
                wbDatabaseFolder.TypeOfConnection = "SQL";
                wbDatabaseFolder.HandleStart = handleStart;
                SqlDatabase user = (SqlDatabase)wbDatabaseFolder.database;
                // socShortName and pathName set here are read again by GetSQLTableName.
                user.socShortName = properties?.CompagnyCode ?? string.Empty;
                user.pathName = path;
                wbDatabaseFolder.wbUser = "INTRASTAT";

                // A fixed "Intrastat" folder under the system temp path is created if needed and
                // handed to the library as its temp folder.
                if (!System.IO.Directory.Exists(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Intrastat")))
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Intrastat"));

                wbDatabaseFolder.tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Intrastat");

                // For an org.Data file, the connection string of the first listed server is
                // wrapped with the folder as "<SQL>connection<DIR>folder" and used as the connect
                // path.
                if (sqlDataFile.Equals("org.Data", StringComparison.InvariantCultureIgnoreCase))
                {
                    OrgXml oXML = new Obdalin.Database.OrgXml(System.IO.Path.Combine(path, sqlDataFile));
                    string connection = oXML.GetConnectionString(oXML.GetServersToArray()[0]); // ServerName - OracleService
                    path = "<SQL>" + connection + "<DIR>" + user.pathName;
                }

            }
            else
            {
                wbDatabaseFolder.TypeOfConnection = "ADS";
            }
            // Date format, epoch and cursor options are set before connecting, for both connection
            // types.
            wbDatabaseFolder.SetDateFormat("DD/MM/YYYY");
            wbDatabaseFolder.SetEpoch(2000);
            wbDatabaseFolder.ShowDeleted(0);
            wbDatabaseFolder.CacheOpenCursors(0);
            // SQL connects to the prepared path; ADS connects to the drive root of the machine
            // windir, e.g. "C:\Windows" gives "C:\".
            if (isSqlFolder)
                lastAdsCode = wbDatabaseFolder.Connect26(path, 2, ref hdlConnectionDBFolder);
            else
            {
                string windir = Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine);
                // No machine-level windir outside Windows (Mono): the company folder's drive stands in.
                if (string.IsNullOrEmpty(windir)) windir = path;
                lastAdsCode = wbDatabaseFolder.Connect26(new System.IO.DirectoryInfo(windir).Root.Name, 1, ref hdlConnectionDBFolder);
            }
            // The connection handle is written to hdlConnectionDBFolder by ref.
            return lastAdsCode == SUCCESS_CODE;
        }


        /// <summary>
        /// File extension must be .dbf for all formats
        /// </summary>
        /// <param name="fields">format :name,type,size[,decimal];...</param>
        internal int CreateTable(string table, string alias, string fields)
        {
            // The handle stays -1 unless the library fills it; callers check LastAdsCode to know
            // whether creation succeeded.
            int hdl = -1;
            // readOnly holds the VFP table type and shared holds exclusive creation, whatever the
            // variable names suggest.
            int readOnly = (int)AdsTableTypeOptions.ADS_VFP;
            int shared = (int)AdsOpenTableOptions.ADS_EXCLUSIVE;
            int openshared = (int)AdsOpenTableOptions.ADS_DEFAULT;
            int charType = 2; // Windows ASNI

            lastAdsCode = wbDatabaseFolder.CreateTable(hdlConnectionDBFolder, table, alias, readOnly, shared, openshared, charType, 0, fields, ref hdl);

            return hdl;
        }

        internal bool OpenTable(string table, string alias, out int hdl, AdsOpenTableOptions options = AdsOpenTableOptions.ADS_EXCLUSIVE)
        {
            // hdl is reset first, so a failed open leaves -1 unless the library has set it.
            hdl = -1;
            AdsTableTypeOptions shared = AdsTableTypeOptions.ADS_VFP;
            if (this.wbDatabaseFolder.TypeOfConnection == "ADS")
            {
                // don't open cdx if cdx file doesn't exist
                if (!System.IO.File.Exists(table.ToUpper().Replace(".DBF", ".CDX")))
                {
                    // The path is upper-cased before .DBF becomes .CDX, so "abc.dbf" is checked as
                    // "ABC.CDX"; when that index is absent the NTX type is used, while SQL folders
                    // always use VFP.
                    shared = AdsTableTypeOptions.ADS_NTX;
                }
            }
            // options defaults to exclusive access; success is judged by the return code.
            lastAdsCode = wbDatabaseFolder.OpenTable(hdlConnectionDBFolder, table, alias, (int)shared, 1, 0, 2, (int)options, ref hdl);
            return lastAdsCode == SUCCESS_CODE;
        }


        internal bool AppendRecord(int hdl)
        {
            lastAdsCode = wbDatabaseFolder.AppendRecord(hdl);
            return lastAdsCode == SUCCESS_CODE;
        }

        internal (string fieldName, AdsFieldType fieldType, int fieldLength, int decimals)[] GetFieldsInformation(int hdl)
        {
            // Only the field-count call sets lastAdsCode here; a failed count returns null, and
            // the codes of the per-field calls are not checked.
            int numFields = 0;
            lastAdsCode = wbDatabaseFolder.GetNumFields(hdl, ref numFields);
            if (lastAdsCode != SUCCESS_CODE)
                return null!;
            (string fieldName, AdsFieldType fieldType, int fieldLength, int decimals)[] resultTable = new (string fieldName, AdsFieldType fieldType, int fieldLength, int decimals)[numFields];
            for (int iField = 0; iField < numFields; iField++)
            {
                // Each name is read into a 250-character buffer and cut to the length the library
                // writes back; field numbers passed to the library start at 1.
                int fieldNameLength = 250;
                string fieldName = new string(' ', fieldNameLength);
                wbDatabaseFolder.GetFieldName(hdl, iField + 1, ref fieldName, ref fieldNameLength);
                resultTable[iField].fieldName = fieldName.Substring(0, fieldNameLength);
                int fieldtype = 0;
                wbDatabaseFolder.GetFieldType(hdl, resultTable[iField].fieldName, ref fieldtype);
                resultTable[iField].fieldType = (AdsFieldType)fieldtype;
                wbDatabaseFolder.GetFieldLength(hdl, resultTable[iField].fieldName, ref resultTable[iField].fieldLength);
                // Decimals are read only for NUMERIC and DOUBLE fields; all other fields keep 0.
                if (resultTable[iField].fieldType == AdsFieldType.NUMERIC || resultTable[iField].fieldType == AdsFieldType.DOUBLE)
                    wbDatabaseFolder.GetFieldDecimals(hdl, resultTable[iField].fieldName, ref resultTable[iField].decimals);
            }
            return resultTable;
        }

        internal bool GotoRecord(int hdlTable, int record)
        {
            lastAdsCode = wbDatabaseFolder.GotoRecord(hdlTable, record);
            return lastAdsCode == SUCCESS_CODE;
        }

        internal int GetRecordNumber(int hdlTable, AdsFilterOptions filter = AdsFilterOptions.ADS_RESPECTFILTERS)
        {
            int record = -1;
            // -1 is returned on failure; filters are respected unless the caller passes another
            // option.
            lastAdsCode = wbDatabaseFolder.GetRecordNum(hdlTable, (int)filter, ref record);
            if (lastAdsCode == SUCCESS_CODE)
                return record;
            return -1;
        }

        internal bool GotoTop(int hdl)
        {
            lastAdsCode = wbDatabaseFolder.GotoTop(hdl);
            return lastAdsCode == SUCCESS_CODE;
        }

        /// <summary>
        /// nb defaults to one record forward and is passed through unchanged, including negative
        /// counts.
        /// </summary>
        internal bool Skip(int hdl, int nb=1)
        {
            lastAdsCode = wbDatabaseFolder.Skip(hdl, nb);
            return lastAdsCode == SUCCESS_CODE;
        }

        internal bool IsTableEOF(int hdl)
        {
            // Only 1 counts as end of file; if the call fails, di stays 0 and the table is
            // reported as not at EOF.
            int di = 0;
            lastAdsCode = wbDatabaseFolder.AtEOF(hdl, ref di);
            return di == 1;
        }

        internal bool SetStringValue(int hdl, string fieldName, string value)
        {
            // The length passed is the .NET string length of value.
            int len = value.Length;
            lastAdsCode = wbDatabaseFolder.SetString(hdl, fieldName, value, len);
            return lastAdsCode == SUCCESS_CODE;
        }

        internal bool SetDoubleValue(int hdl, string fieldName, double value)
        {
            lastAdsCode = wbDatabaseFolder.SetDouble(hdl, fieldName, value);
            return lastAdsCode == SUCCESS_CODE;
        }

        internal bool SetBoolValue(int hdl, string fieldName, bool value)
        {
            lastAdsCode = wbDatabaseFolder.SetLogical(hdl, fieldName, value ? 1 : 0);
            return lastAdsCode == SUCCESS_CODE;
        }

        internal bool FlushTable(int hdl)
        {
            lastAdsCode = wbDatabaseFolder.FlushFileBuffers(hdl);
            return lastAdsCode == SUCCESS_CODE;
        }


        internal string GetStringValue(int hdl, string fieldName,int bufferSize=500)
        {
            // The buffer is pre-filled with bufferSize spaces, and maxLength comes back as the
            // actual length that the result is cut to; a failure gives an empty string, which only
            // LastAdsCode distinguishes from an empty field.
            int maxLength = bufferSize;
            string fieldValue = new String(' ', maxLength);
            lastAdsCode = wbDatabaseFolder.GetString(hdl, fieldName, ref fieldValue, ref maxLength, 0);
            if (lastAdsCode != SUCCESS_CODE)
                return string.Empty;
            return fieldValue.Substring(0, maxLength);
        }

        internal double GetDoubleValue(int hdl, string fieldName)
        {
            // Gives 0.0 when the read fails.
            double fieldValue = 0.0;
            lastAdsCode = wbDatabaseFolder.GetDouble(hdl, fieldName, ref fieldValue);
            return fieldValue;
        }

        internal bool GetBoolValue(int hdl, string fieldName)
        {
            int fieldValue = 0;
            lastAdsCode = wbDatabaseFolder.GetLogical(hdl, fieldName, ref fieldValue);

            // Any value other than 1, including a failed read, gives false.
            return fieldValue == 1;
        }

        internal bool CloseTable(int hdl)
        {
            lastAdsCode = wbDatabaseFolder.CloseTable(hdl);
            return lastAdsCode == SUCCESS_CODE;
        }
        internal bool CloseDatabase()
        {
            // A handle of 0 or less means no connection was made, which counts as already closed.
            if (hdlConnectionDBFolder <= 0) return true;
            lastAdsCode = wbDatabaseFolder.Disconnect(hdlConnectionDBFolder);
            return lastAdsCode == SUCCESS_CODE;
        }

        internal int GetIndexHandle(int tableHdl, string indexName)
        {
            int hdlIndex = -1;
            lastAdsCode = wbDatabaseFolder.GetIndexHandle(tableHdl, indexName, ref hdlIndex);
            // BrideVio maps a failed look-up to a handle too: -1 tells callers the tag is missing.
            return lastAdsCode == SUCCESS_CODE ? hdlIndex : -1;
        }

        internal bool Seek(int tableHdl, string indexName, string key, AdsSeekDataTypeOptions dataType = AdsSeekDataTypeOptions.ADS_STRINGKEY, AdsSeekTypeOptions option = AdsSeekTypeOptions.ADS_SOFTSEEK)
        {
            // GetIndexHandle sets lastAdsCode, so the check below sees the index look-up result; a
            // missing tag returns false without seeking.
            int idxHdl = GetIndexHandle(tableHdl, indexName);
            if (LastAdsCode != AdsReturnCode.SUCCESS)
                return false;
            return Seek(idxHdl, key, dataType, option);
        }

        internal bool Seek(int idxHdl, string key, AdsSeekDataTypeOptions dataType = AdsSeekDataTypeOptions.ADS_STRINGKEY, AdsSeekTypeOptions option = AdsSeekTypeOptions.ADS_SOFTSEEK)
        {
            int keyLength = key.Length;
            int found = 0;
            // The result depends only on found, which the library writes; the return code is kept
            // in lastAdsCode.
            lastAdsCode = wbDatabaseFolder.Seek(idxHdl, key, keyLength, (int)dataType, (int)option, ref found);
            return found == 1;
        }

        internal bool SetScope(int idxHdl, string key1, string key2)
        {
            // set lower limit
            int keyLength = key1.Length;
            // A failure on the lower bound returns before the upper bound is set; if the upper
            // bound fails, the lower bound is not cleared here.
            lastAdsCode = wbDatabaseFolder.SetScope(idxHdl, 1, key1, keyLength, 1);
            if (lastAdsCode != SUCCESS_CODE)
                return false;
            // set upper limit
            keyLength = key2.Length;
            lastAdsCode = wbDatabaseFolder.SetScope(idxHdl, 2, key2, keyLength, 1);
            if (lastAdsCode != SUCCESS_CODE)
                return false;
            return true;
        }

        internal bool IsExclusive(string table)
        {
            // IsExclusive, TableExists and DropTable pass straight through and leave lastAdsCode
            // unchanged.
            return wbDatabaseFolder.IsTableExclusive(table);
        }

        internal bool TableExists(string tableName)
        {
            return wbDatabaseFolder.TableExists(tableName);
        }


        internal AdsFieldType GetFieldType(int hdlTable, string fieldName)
        {
            int fieldtype = 0;
            lastAdsCode = wbDatabaseFolder.GetFieldType(hdlTable, fieldName, ref fieldtype);
            // An unknown field or a failed call gives AdsFieldType.UNKNOW.
            if (lastAdsCode != SUCCESS_CODE)
                return AdsFieldType.UNKNOW;
            return (AdsFieldType)fieldtype;
        }

        internal bool DropTable(string tableName)
        {
            return wbDatabaseFolder.DropTable(tableName);
        }

        internal string GetSQLTableName(string file)
        {
            // ADS folders have no SQL table name, so an empty string is returned; SQL folders
            // derive the name from the file using the short name and path set in InitConnection.
            if (!this.isSqlFolder)
                return string.Empty;
            else
                return SQLTools.GetCleanTableName(file, wbDatabaseFolder.database.socShortName, wbDatabaseFolder.database.pathName);
        }
    }
}
