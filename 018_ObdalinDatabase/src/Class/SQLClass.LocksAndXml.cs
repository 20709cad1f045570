/*
 * Adds to SQLClass the setters for per-statement table options, the table and record locking
 * calls, and export and import of a table's live rows through an XML file that can be encrypted.
 * Most SQLClass methods first turn an integer handle into a statement or table object and return
 * an error code when that fails, so callers check for nonzero results rather than exceptions.
 * Locks go through lockManager, keyed by table name together with the current user and connection
 * id (spid). SqlXml, a COM-visible class, keeps the sql.data settings file: it writes a Database
 * element holding an encrypted connection string and later reads it back to get the server, user
 * and password.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Data;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Class.Handle;
using System.Text;
using System.Diagnostics;
using System.Linq;

namespace Obdalin.Database.Class
{
    public partial class SQLClass
   {
        /// <summary>
        /// Pairs a record number with a string value.
        /// </summary>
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

        public int SQLDDSetDatabaseProperty(int hDictionary, int iPropertyID, object oProperty, int lPropertyLen)
        {
            return (0);
        }

        public int SQLDDSetUserProperty(int hDictionary, string sUsername, int iPropertyID, object oProperty, int lPropertyLen)
        {
            return (0);
        }

        // ********************************** SQL STATEMENT ********************************

        public int SQLStmtEnableEncryption(int lStatement, string sPassword)
        {
            return 0;
        }


        /// <summary>
        /// Each statement setter first resolves the handle through _handles and returns
        /// SQL_INVALID_SQLSTATEMENT_HANDLE when it maps to no statement, so an unknown handle
        /// changes nothing.
        /// </summary>
        public int SQLStmtSetTableCharType(int lStatement, int iChartType)
        {
            SQLStatement stmt = _handles.GetStatement(lStatement);
            if (stmt == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;

            stmt.charType = iChartType;
            return 0;
        }

        public int SQLStmtSetTableReadOnly(int lStatement, int iReadOnly)
        {
            SQLStatement stmt = _handles.GetStatement(lStatement);
            if (stmt == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;

            // Only 0 and 1 are accepted; any other value leaves the statement unchanged and
            // returns SQL_INVALID_READONLY_OPTION.
            if (iReadOnly != 0 && iReadOnly != 1)
                return SQL_INVALID_READONLY_OPTION;

            stmt.readOnly = (iReadOnly == 0 ? true : false);
            return 0;
        }

        public int SQLStmtSetTableRights(int lStatement, int iCheckRights)
        {
            SQLStatement stmt = _handles.GetStatement(lStatement);
            if (stmt == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;

            // Enum.IsDefined accepts only values that are declared members, so a number that is
            // not a named option, such as a combination of flags, is rejected before conversion.
            if (!Enum.IsDefined(typeof(AdsTableCheckRightsOptions), iCheckRights))
                return SQL_INVALID_RIGHTSOPTION;

            stmt.checkRights = SQLTools.EnumGetObject<AdsTableCheckRightsOptions>(iCheckRights);
            return 0;
        }

        public int SQLStmtSetTableType(int lStatement, int iTableType)
        {
            SQLStatement stmt = _handles.GetStatement(lStatement);

            if (stmt == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;

            // Same guard as the rights option: an undeclared table type number returns
            // SQL_INVALIDTABLETYPE and the statement is left as it was.
            if (!Enum.IsDefined(typeof(AdsTableTypeOptions), iTableType))
                return SQL_INVALIDTABLETYPE;

            stmt.typeTable = SQLTools.EnumGetObject<AdsTableTypeOptions>(iTableType);
            return 0;
        }

        public int SQLStmtSetTablePassword(int lStatement, string sTableName, string sPassword)
        {
            SQLStatement stmt = _handles.GetStatement(lStatement);
            if (stmt == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;

            return 0;
        }

        public int SQLStmtSetTableLockType(int lStatement, int iLockType)
        {
            SQLStatement stmt = _handles.GetStatement(lStatement);

            if (stmt == null)
                return SQL_INVALID_SQLSTATEMENT_HANDLE;

            // An undeclared lock type returns SQL_INVALID_LOCKTYPE before the statement's lockType
            // is touched.
            if (!Enum.IsDefined(typeof(AdsTableLockTypeOptions), iLockType))
                return SQL_INVALID_LOCKTYPE;

            stmt.lockType = SQLTools.EnumGetObject<AdsTableLockTypeOptions>(iLockType);
            return 0;
        }

        // ********************************* Cache for open cursors ************************************

        public int SetCacheOpenCursors(int iNumOpen)
        {
            // The count is stored as given, with no range check.
            adsCacheOpenCursors = iNumOpen;
            return (0);
        }

        // ******************************************* LOCK **********************************************

        public int GetNumLocks(int handle)
        {
            // GetHandleValue fills table from the handle; on a nonzero result that code goes back
            // to the caller and table is not used.
            SQLTable table = null;
            int result = GetHandleValue(handle, ref table);
            if (result != 0)
                return result;

            // A table opened exclusively reports zero locks without asking the lock manager.
            if (table.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE)
                return 0;

            return (lockManager.GetNumLocks(table.name));
        }

        public bool IsTableExclusive(string file)
        {
            bool bExclusive = false;
            if (SQLTableExists(file))
            {
                string tableName = SQLTools.GetCleanTableName(file, sqlData);
                // Counts lock rows on this alias that belong to another connection and another
                // process and carry recno -2; one such row is enough to report the table as
                // exclusive. The alias is passed as a parameter, while the spid and process id are
                // written into the text.
                string sqlCmd = $"SELECT COUNT(*) FROM lockrecord WHERE ConnectionId != {spid} AND ProcessID != {Process.GetCurrentProcess().Id} AND alias = @alias AND wb_recno = -2";
                SqlCommand cmd = new SqlCommand(sqlCmd, systemSqlConnection);
                // The cleaned name goes in as @alias, and a null name is sent as DBNull.
                cmd.Parameters.AddWithValue("@alias", (object)tableName ?? DBNull.Value);
                // Non-existent tables skip the query and report false.
                bExclusive = Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
            return (bExclusive);
        }

        public int LockTable(int handle)
        {
            SQLTable table = null;
            int result = GetHandleValue(handle, ref table);
            if (result != 0)
                return result;
            // A table lock is a RecLock with record number -1 for the current user and connection;
            // 0 means the lock was taken and 1 means it was refused.
            bool bLocked = lockManager.RecLock(table.name, -1, sqlData.wbUser, spid);
            return (bLocked ? 0 : 1);
        }

        public int UnLockTable(int handle)
        {
            SQLTable table = null;
            int result = GetHandleValue(handle, ref table);
            if (result != 0)
                return result;

            //The lock needs to be unlocked by the same connection
            return lockManager.UnlockTable(table.name, sqlData.wbUser, spid);
        }

        /// <summary>
        /// Exclusive tables return SQL_TABLE_NOT_SHARED, since record locks apply only to shared
        /// opens.
        /// </summary>
        public int UnLockRecord(int handle, int rec)
        {
            SQLTable table = null;
            int result = GetHandleValue(handle, ref table);
            if (result != 0)
                return result;
            if (table.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE)
                return (SQL_TABLE_NOT_SHARED);

            // The outcome of UnLockRec is not checked, so this returns 0 whenever the handle is
            // valid and the table is shared.
            lockManager.UnLockRec(table.name, rec);
            return (0);
        }

        /// <summary>
        /// Takes the record number first and the handle second, the reverse of UnLockRecord.
        /// </summary>
        public int LockRecord(int rec, int handle)
        {
            SQLTable table = null;
            int result = GetHandleValue(handle, ref table);
            if (result != 0)
                return result;
            if (table.adsTableOption == AdsOpenTableOptions.ADS_EXCLUSIVE)
                return (SQL_TABLE_NOT_SHARED);

            // Returns 0 when the lock manager grants the record lock for this user and spid, and 1
            // when it refuses.
            bool bLocked = lockManager.RecLock(table.name, rec, sqlData.wbUser, spid);
            if (bLocked)
                return (0);
            else
                return (1);

        }

        ~SQLClass()
        {
        }



        /// <summary>
        /// Reads the current record of the table as one string through SQLGetRecord and returns its
        /// hash from SQLTools.GetHashString.
        /// </summary>
        public string HashRow(int hTable)
        {
            string strRow = "";
            int len = 0;
            SQLGetRecord(hTable, ref strRow, ref len, false);
            return SQLTools.GetHashString(strRow);
        }

        public void Dispose()
        {
        }

        //command to import data by table
        public int ImportTable(int sourceType, string origin, string destination)
        {
            // A destination of "WBSQL", in any letter case, goes to ImportWBSQLTable, which gets
            // only the origin; any other destination uses the general import with sourceType.
            ImportAPI import = new ImportAPI(this, mySqlConnection);
            if (String.Compare(destination, "WBSQL", true) == 0)
                return import.ImportWBSQLTable(origin);
            return import.ImportTable(sourceType, origin, destination);
        }

        public void RefreshTable(string sAlias)
        {
            // Searches every open table handle for the alias, ignoring case with invariant culture
            // rules.
            SQLTable[] tables = _handles.TablesHandles();
            foreach (SQLTable table in tables)
            {
                if (table.alias.Equals(sAlias, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Marks the natural order query and each named index query to be refreshed, so
                    // they are rebuilt when next used instead of serving cached rows.
                    table.naturalOrderIndex.ActiveQuery.ToRefresh = true;

                    SQLIndex[] indexes = table.GetIndexes();
                    foreach (SQLIndex idx in indexes)
                    {
                        if (!string.IsNullOrEmpty(idx.Name))
                            idx.ActiveQuery.ToRefresh = true;
                    }
                    // Stops at the first table with this alias, so only one open handle per alias
                    // is flagged.
                    break;
                }
            }
        }

        /// <summary>
        /// Flags a record as deleted in an index's cached result set without going back to the
        /// server.
        /// </summary>
        private void SetDeletedInDataSet(SQLIndex idx, int wbrecno)
        {
            if (idx.ActiveQuery._myResult.Tables != null && idx.ActiveQuery._myResult.Tables.Count > 0)
            {
                // The filter compares WB_RECNO as a quoted value; for wbrecno 42 it becomes
                // [WB_RECNO]='42'.
                DataRow[] selectedRows = idx.ActiveQuery._myResult.Tables[0].Select(string.Format("[WB_RECNO]='{0}'", wbrecno));
                if (selectedRows != null && selectedRows.Count() > 0)
                {
                    int idxWBDeleted = idx.ActiveQuery._myResult.Tables[0].Columns.IndexOf("WB_DELETED");
                    // Only the first matching row is set; if no row matches, or the result has no
                    // tables, nothing changes.
                    selectedRows[0].SetField(idxWBDeleted, true);
                }
            }
        }

        public int SaveTableToXml(string tableName, string xmlFile, string cryptKey)
        {
            // A missing table returns SQL_NOT_FOUND before any file is created.
            if (!SQLTableExists(tableName))
                return SQL_NOT_FOUND;

            AdsReturnCode retCode = AdsReturnCode.SUCCESS;
            string tableCleaned = SQLTools.GetCleanTableName(tableName, sqlData);
            // The DataSet is named after the company short name and holds one DataTable named
            // after the cleaned table name; these names go into the written XML.
            DataSet myDataSet = new DataSet(sqlData.socShortName);
            DataTable myDataTable = new DataTable(tableCleaned);
            myDataSet.Tables.Add(myDataTable);

            SQLFields[] tableFields = SQLTools.GetTableFields(this, tableCleaned, true);
            StringBuilder sFields = new StringBuilder();
            foreach (var field in tableFields)
            {
                // Computed fields are left out of both the column list and the SELECT, so they are
                // not written.
                if (!field.isComputed)
                {
                    myDataTable.Columns.Add(field.fieldName, Obdalin.Database.Migration.Export.GetSqlFieldType((int)field.GetAdsType()));
                    DataColumn Column = myDataTable.Columns[field.fieldName];
                    Column.AllowDBNull = field.isNullable;
                    // AdsType, Length and Decimal are saved as column extended properties, which
                    // the schema written with the data carries; LoadTableFromXml reads them back
                    // to rebuild the field definitions.
                    Column.ExtendedProperties.Add("AdsType", field.GetAdsType());
                    Column.ExtendedProperties.Add("Length", field.fieldLength);
                    Column.ExtendedProperties.Add("Decimal", field.fieldDecimal);

                    if (sFields.Length > 0)
                        sFields.Append(",");
                    // String columns are trimmed in the query and keep their name through the
                    // alias, so padding is not stored in the XML.
                    if (field.GetAdsType() == AdsFieldType.STRING)
                        sFields.Append($"TRIM([{field.fieldName}]) as [{field.fieldName}]");
                    else
                        sFields.Append($"[{field.fieldName}]");
                }
            }
            // Rows whose WB_DELETED is set are left out, and a null WB_DELETED counts as not
            // deleted; rows are written in WB_RECNO order.
            SqlCommand cmd = new SqlCommand($"SELECT {sFields.ToString()} FROM [{tableCleaned}] WHERE isNull(WB_DELETED,0) = 0 ORDER BY WB_RECNO", systemSqlConnection);
            myDataTable.Load(cmd.ExecuteReader());
            // With no key the XML, schema included, goes straight to xmlFile; with a key it is
            // written to a temporary file, read back as text, encrypted and written to xmlFile.
            if (string.IsNullOrEmpty(cryptKey))
                myDataSet.WriteXml(xmlFile, XmlWriteMode.WriteSchema);
            else
            {
                // GetTempFileName creates an empty file and returns its full path; the finally
                // block deletes it whether or not encryption succeeds.
                string tempFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetTempFileName());
                try
                {
                    myDataSet.WriteXml(tempFile, XmlWriteMode.WriteSchema);
                    System.IO.File.WriteAllText(xmlFile, SQLTools.Encrypt(System.IO.File.ReadAllText(tempFile), cryptKey, "<encryption-salt>"));
                }
                catch (Exception ex)
                {
                    // Any failure while writing or encrypting returns RESTRUCTURE_FAILED; the
                    // unencrypted path has no catch, so errors there reach the caller.
                    retCode = AdsReturnCode.RESTRUCTURE_FAILED;
                }
                finally
                {
                    if (System.IO.File.Exists(tempFile))
                        System.IO.File.Delete(tempFile);
                }
            }
            myDataSet = null;
            myDataTable = null;

            sFields = null;
            
            return (int)retCode;
        }

        public int LoadTableFromXml(string xmlFile, string tableName, string cryptKey)
        {
            if (!System.IO.File.Exists(xmlFile))
                return SQL_NOT_FOUND;
            AdsReturnCode retCode = AdsReturnCode.SUCCESS;
            DataSet myDataSet = new DataSet(sqlData.socShortName);
            // Mirrors SaveTableToXml: a plain file is read directly, while an encrypted one is
            // decrypted into a temporary file and read from there with its schema.
            if (string.IsNullOrEmpty(cryptKey))
                myDataSet.ReadXml(xmlFile, XmlReadMode.ReadSchema);
            else
            {
                string tempFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetTempFileName());
                try
                {
                    System.IO.File.WriteAllText(tempFile, SQLTools.Decrypt(System.IO.File.ReadAllText(xmlFile), cryptKey, "<encryption-salt>"));
                    myDataSet.ReadXml(tempFile, XmlReadMode.ReadSchema);
                }
                catch (Exception ex)
                {
                    // A wrong key or an unreadable file returns UNRECOGNIZED_ENCRYPTION, and the
                    // temporary file is removed in the finally block.
                    retCode = AdsReturnCode.UNRECOGNIZED_ENCRYPTION;
                }
                finally
                {
                    if (System.IO.File.Exists(tempFile))
                        System.IO.File.Delete(tempFile);
                }
            }
            if (retCode != AdsReturnCode.SUCCESS)
                return (int)retCode;

            string tableCleaned = SQLTools.GetCleanTableName(tableName, sqlData);
            // Bulk copy sends rows in batches of 50000 with a 240-second timeout per operation to
            // the bracketed table name.
            SqlBulkCopy bulkData = new SqlBulkCopy(systemSqlConnection);
            bulkData.BulkCopyTimeout = 240;
            bulkData.DestinationTableName = "[" + tableCleaned + "]";
            bulkData.BatchSize = 50000;

            List<Obdalin.Database.Migration.DefDbfField> fields = new List<Obdalin.Database.Migration.DefDbfField>();

            // Only the first table of the read DataSet is used; it is renamed to the target so the
            // created table and the bulk copy destination match.
            var myDataTable = myDataSet.Tables[0];
            myDataTable.TableName = tableCleaned;
            var adsFieldTypes = Enum.GetValues(typeof(AdsFieldType));
            foreach (DataColumn column in myDataTable.Columns)
            {
                // WB_RECNO and WB_HASH get neither a field definition nor a column mapping.
                if (!column.ColumnName.Equals("WB_RECNO") && !column.ColumnName.Equals("WB_HASH"))
                {
                    foreach (AdsFieldType type in adsFieldTypes)
                    {
                        // A column's AdsType text is matched against the AdsFieldType names,
                        // ignoring case; a column whose type matches no name gets no field and no
                        // mapping, so its data is not copied.
                        if (type.ToString().Equals(column.ExtendedProperties["AdsType"].ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            fields.Add(new Obdalin.Database.Migration.DefDbfField(column.ColumnName, (int)type, Convert.ToInt32(column.ExtendedProperties["Length"]), Convert.ToInt32(column.ExtendedProperties["Decimal"]), column.ColumnName.Equals("WB_RECNO")));
                            bulkData.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                            break;
                        }
                    }
                }
            }
            // Builds a table definition with the collected fields and no indexes, then runs its
            // CREATE TABLE text before loading.
            Obdalin.Database.Migration.DefTable newDefTable = new Obdalin.Database.Migration.DefTable(myDataTable, 0, myDataTable.Rows.Count, fields.ToArray(), new Obdalin.Database.Migration.DefDbfIndex[0]);
            SqlCommand creTable = new SqlCommand(newDefTable.GetCreateTableExpression(), systemSqlConnection);
            creTable.ExecuteNonQuery();

            // Rows are copied only through the added column mappings.
            bulkData.WriteToServer(myDataTable);
            bulkData.Close();
            bulkData = null;
            myDataSet = null;
            myDataTable = null;
            return (int)retCode;
        }
    }
    
    [Guid("294E0360-D8B7-441C-B78B-CB06EB41C37E")]
    [ComVisibleAttribute(true)]
    public class SqlXml : ISqlXml
    {
        /// <summary>
        /// File name of the settings document inside the folder passed to InitializeOrgData and
        /// GetSqlServerInfo.
        /// </summary>
        internal const string SQLDATA_FILE_NAME = "sql.data";
        private string file;
        private System.Xml.Linq.XDocument doc;
        private bool emptyFile;
        private string _encryptionKey = "";
        private const string defaultEncryptionKey = @"<default-encryption-key>";
        private SqlConnectionStringBuilder myConnectionString;

        /// <summary>
        /// An empty or null key falls back to the built-in default, so connection strings are
        /// encrypted and decrypted with the default unless a key is set.
        /// </summary>
        public string encryptionKey { get { return (!String.IsNullOrEmpty(_encryptionKey) ? _encryptionKey : defaultEncryptionKey); } set { _encryptionKey = value; } }

        public string lastErrorMessage { get; set; }

        public SqlXml()
        {
            this.file = "";
            doc = new System.Xml.Linq.XDocument();
            emptyFile = true;
        }

        public SqlXml(string file)
        {
            Load(file);
        }
       
        /// <summary>
        /// Returns false and starts an empty document when the file is missing; emptyFile records
        /// this and the readers check it.
        /// </summary>
        public bool Load(string file)
        {
            this.file = file;
            if (System.IO.File.Exists(file))
            {
                // Registers the code page provider so the reader can decode a file declared in a
                // Windows code page such as 1252, which Save writes.
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                using (System.Xml.XmlReader rdr = System.Xml.XmlReader.Create(file))
                {
                    doc = System.Xml.Linq.XDocument.Load(rdr);
                    emptyFile = false;
                }
            }
            else
            {
                doc = new System.Xml.Linq.XDocument();
                emptyFile = true;
            }
            return !emptyFile;
        }

        public bool IsXmlValid()
        {
            lastErrorMessage = "";

            if (emptyFile)
            {
                lastErrorMessage = SQLDATA_FILE_NAME + " file is empty";
                return false;
            }
            else
            {
                return (true);
            }
        }

        /// <summary>
        /// Writes a new sql.data under path for the given SQL Server login, after checking that the
        /// target database exists on that server.
        /// </summary>
        public bool InitializeOrgData(string path, string dataSource, string userName, string pwd, bool bWindowsAuth)
        {
            string filepath = System.IO.Path.Combine(path, SQLDATA_FILE_NAME);
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
            // A separate instance opened on the target path does the writing; this instance only
            // takes the new file path at the end.
            SqlXml sqlData = new SqlXml(filepath);
            
            // The existing file is copied to a .old backup, which is deleted only after a
            // successful save, so a failed run leaves the backup in place.
            if (System.IO.File.Exists(filepath))
                System.IO.File.Copy(filepath, filepath + ".old", true);

            System.Xml.Linq.XElement rootElem = new System.Xml.Linq.XElement("ObdalinSQL");
            System.Xml.Linq.XElement dbElem = new System.Xml.Linq.XElement("Database");
            SqlConnectionStringBuilder data = new SqlConnectionStringBuilder();
            data.TrustServerCertificate = true;
            data.DataSource = dataSource;
            data.UserID = userName;
            data.Password = pwd;
            if (bWindowsAuth)
            {
                data.IntegratedSecurity = true;
            }
            else
                data.IntegratedSecurity = false;

            lastErrorMessage = "";
            try
            {
                // Connects to master first because the target database may not exist yet;
                // DatabaseExists then checks for it.
                data.InitialCatalog = "master";
                SqlConnection cnx = new SqlConnection(data.ConnectionString);
                cnx.Open();
                string dbName = "ObdalinClassicDB";
                if (!SQLClass.DatabaseExists(data.ConnectionString, dbName))
                {
                    cnx.Close();
                    lastErrorMessage = "database " + dbName + " isn't exists";
                    return (false);
                }
                // The server's own name from @@SERVERNAME becomes the servername attribute that
                // GetConnectionString(servername) later matches.
                string serverName = new SqlCommand("SELECT @@SERVERNAME", cnx).ExecuteScalar().ToString();
                cnx.Close();
                data.InitialCatalog = dbName;
                // The connection string, with the credentials it carries, is encrypted with this
                // instance's key and a fixed salt before it is stored.
                string connString = SQLTools.Encrypt(data.ConnectionString, encryptionKey, "<encryption-salt>");

                dbElem.Add(new System.Xml.Linq.XAttribute("servername", serverName));
                dbElem.Add(new System.Xml.Linq.XAttribute("datasource", data.DataSource));
                dbElem.Add(new System.Xml.Linq.XAttribute("connectionString", connString));
                rootElem.Add(dbElem);
                // When a file was loaded, its document is replaced by a fresh one, so the saved
                // file holds only the new Database element.
                if (!sqlData.emptyFile)
                    sqlData.doc = new System.Xml.Linq.XDocument();
                sqlData.doc.Add(rootElem);
                if (!sqlData.Save())
                {
                    lastErrorMessage = sqlData.lastErrorMessage;
                    return false;
                }
                // Only the file path of this instance changes; its loaded document stays as it
                // was.
                file = filepath;
                if (System.IO.File.Exists(filepath + ".old"))
                    System.IO.File.Delete(filepath + ".old");
            }
            catch (Exception ex)
            {
                lastErrorMessage = ex.Message;
                return false;
            }
            return (true);
        }

        public string GetConnectionString()
        {
            // Returns an empty string when no file was loaded, and otherwise decrypts the first
            // Database element's connection string.
            if (emptyFile)
                return ""; ;
            System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> connList = doc.Root.Descendants("Database");
            if (connList.Count() == 0)
                return "";
            return SQLTools.Decrypt(connList.First().Attribute("connectionString").Value, this.encryptionKey, "<encryption-salt>");
        }

        public string GetConnectionString(string servername)
        {
            // Returns null when no file was loaded but an empty string when no element matches the
            // server name; GetSqlCredential treats both as not found.
            if (emptyFile)
                return null;
            System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> connList = doc.Root.Descendants("Database").Where(x => x.Attribute("servername").Value == servername);
            if (connList.Count() == 0)
                return "";

            return SQLTools.Decrypt(connList.First().Attribute("connectionString").Value, this.encryptionKey, "<encryption-salt>");
        }

        public List<string> GetFolderServers()
        {
            System.Collections.Generic.List<string> servers = new List<string>();
            // A document with no root gives an empty list, not an exception.
            foreach (var element in doc.Root?.Descendants("Database") ?? Enumerable.Empty<System.Xml.Linq.XElement>())
            {
                servers.Add(element.Attribute("servername").Value);
            }
            return (servers);
        }

        public string[] GetFolderServersToArray()
        {
            var serverList = GetFolderServers();
            return serverList.ToArray();
        }

        public bool Save()
        {
            bool success = true;

            lastErrorMessage = "";
            try
            {
                System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
                // Writes in code page 1252, which Load can read back because it registers the code
                // page provider.
                xmlWriterSettings.Encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1252);
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(this.file, xmlWriterSettings))
                {
                    doc.WriteTo(writer);
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                // Write errors do not throw; they leave false and put the message in
                // lastErrorMessage.
                lastErrorMessage = ex.Message;
                success = false;
            }

            return (success);
        }

        /// <summary>
        /// Reads sql.data from path and returns the server, user, password and Windows
        /// authentication flag from its first connection string; false when the file is missing or
        /// empty.
        /// </summary>
        public bool GetSqlServerInfo(string path, out string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth)
        {
            string filepath = System.IO.Path.Combine(path, SQLDATA_FILE_NAME);
            sqlUser = "";
            sqlPassword = "";
            sqlWindowsAuth = false;
            serverName = "";
            lastErrorMessage = "";
            // The temporary instance decrypts with its own key, which is the default because none
            // is set on it.
            SqlXml sqlData = new SqlXml(System.IO.Path.Combine(path, "sql.data"));
            if (sqlData.IsXmlValid())
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(sqlData.GetConnectionString());
                builder.TrustServerCertificate = true;
                sqlUser = builder.UserID;
                sqlPassword = builder.Password;
                serverName = builder.DataSource;
                if (builder.IntegratedSecurity)
                    sqlWindowsAuth = true;
                // Keeps a copy of the decoded connection string, with TrustServerCertificate set,
                // in this instance.
                myConnectionString = new SqlConnectionStringBuilder(builder.ConnectionString);
            }
            else
                return false;
            return true;
        }

        public bool GetSqlCredential(string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth)
        {
            // Looks up the stored connection for this server name; a null or empty result sets the
            // outputs to blank values and returns false.
            string strConnect = GetConnectionString(serverName);
            if (!String.IsNullOrEmpty(strConnect))
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(strConnect);
                builder.TrustServerCertificate = true;
                sqlWindowsAuth = builder.IntegratedSecurity;
                sqlUser = builder.UserID;
                sqlPassword = builder.Password;
                return (true);
            }
            else
            {
                sqlWindowsAuth = false;
                sqlUser = "";
                sqlPassword = "";
                return (false);
            }
        }

    }
}
