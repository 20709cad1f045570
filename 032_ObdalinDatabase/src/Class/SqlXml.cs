/*
 * Persists a SQL Server connection for the application in a small XML file named sql.data, with
 * the connection string stored encrypted. InitializeOrgData checks the server and the application
 * database, then writes a single ObdalinSQL root holding one Database element with the servername,
 * datasource and encrypted connectionString attributes. The getters load that document through
 * Load and decrypt the stored string with the same key and salt. The emptyFile flag, set by Load
 * and the constructors, makes every reader return an empty or false result instead of reading a
 * missing file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.IO;

namespace Obdalin.Database.Class
{
    public class SqlXml : ISqlXml
    {
        internal const string SQLDATA_FILE_NAME = "sql.data";
        private string file;
        private XDocument doc;
        /// <summary>
        /// True when the file did not exist at Load time or when built by the parameterless
        /// constructor; it does not reflect whether the XML content itself is empty.
        /// </summary>
        private bool emptyFile = false;
        private string _encryptionKey = "";
        private const string defaultEncryptionKey = "<ENCRYPTION_KEY>";
        private const string encryptionSalt = "<ENCRYPTION_SALT>";
        /// <summary>
        /// Filled only by GetSqlServerInfo, as a copy of the decrypted connection string it read.
        /// </summary>
        private SqlConnectionStringBuilder myConnectionString;

        /// <summary>
        /// Encryption key - if not defined uses a default value 
        /// </summary>
        public string encryptionKey
        {
            // Null and empty both fall back to the default key, so clearing the property restores
            // the default. Files are decrypted with whatever key is current, so it must match the
            // key used when the file was written.
            get
            {
                if (!string.IsNullOrEmpty(_encryptionKey))
                    return _encryptionKey;

                return defaultEncryptionKey;
            }
            set
            {
                this._encryptionKey = value;
            }
        }


        public string lastErrorMessage { get; set; }

        #region Constructor
        public SqlXml()
        {
            this.file = "";
            this.doc = new XDocument();
            this.emptyFile = true;
        }

        public SqlXml(string file)
        {
            this.Load(file);
        }

        #endregion

        /// <summary>
        /// Returns true only when the file existed and was parsed; a missing file leaves an empty
        /// document in place. A malformed file throws out of XDocument.Load, and the flag stays as
        /// it was before the call.
        /// </summary>
        public bool Load(string file)
        {
            this.file = file;

            if (File.Exists(file))
            {
                using (XmlReader reader = XmlReader.Create(file))
                {
                    doc = XDocument.Load(reader);
                    this.emptyFile = false;
                }
            }
            else
            {
                doc = new XDocument();
                this.emptyFile = true;
            }

            return !this.emptyFile;

        }

        /// <summary>
        /// Only checks that Load found a file; the XML structure and attributes are not inspected.
        /// </summary>
        public bool IsXmlValid()
        {
            lastErrorMessage = "";
            if (this.emptyFile)
            {
                lastErrorMessage = "sql.data file is empty";
                return false;
            }
            return true;
        }

        public bool InitializeOrgData(string path, string dataSource, string userName, string pwd, bool bWindowsAuth)
        {
            string sqlpath = System.IO.Path.Combine(path, SQLDATA_FILE_NAME);
            
            // Path & folder management
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            
            // A separate instance loads the existing file so its document can be replaced and
            // saved. The encryption below still uses this instance's key.
            var sqlFile = new SqlXml(sqlpath);
            // backup the file if exist
            if (File.Exists(sqlpath))
                File.Copy(sqlpath, sqlpath + ".old", true);

            XElement xsql = new XElement("ObdalinSQL");

            XElement xdb = new XElement("Database");

            // Builds the connectionstring from the parameters
            SqlConnectionStringBuilder strConn = new SqlConnectionStringBuilder();
            strConn.DataSource = dataSource;
            strConn.UserID = userName;
            strConn.Password = pwd;
            if (bWindowsAuth)
            {
                // Windows authentication is stored as IntegratedSecurity;
                // GetSqlServerInfo and GetSqlCredential both read it.
                strConn.IntegratedSecurity = true;
            }
            else
                strConn.IntegratedSecurity = false;

            #region "Save list of folders"
            string serverName;
            lastErrorMessage = "";
            try
            {
                strConn.InitialCatalog = "master";
                System.Data.SqlClient.SqlConnection cnn = new SqlConnection(strConn.ConnectionString);
                cnn.Open();

                string sObdalinCloneDB = "ObdalinClassicDB";
                // The database check runs on its own connection string while cnn stays open, so
                // cnn is closed explicitly before returning.
                if (!SQLClass.DatabaseExists(strConn.ConnectionString, sObdalinCloneDB))
                {
                    cnn.Close();
                    lastErrorMessage = "database " + sObdalinCloneDB + " isn't exists";
                    return false;
                }

                System.Data.SqlClient.SqlCommand srv = new System.Data.SqlClient.SqlCommand("SELECT @@SERVERNAME", cnn);
                // The server's own name, not the data source typed by the caller, becomes the
                // lookup key used by GetConnectionString(servername) and GetSqlCredential.
                serverName = srv.ExecuteScalar().ToString();
                cnn.Close();

                // Change the initial catalog to the application database
                strConn.InitialCatalog = sObdalinCloneDB;

                // Encrypt connectionString
                string sconn = Obdalin.Database.Class.SQL.SQLTools.Encrypt(strConn.ConnectionString, this.encryptionKey, encryptionSalt);

                // Save information in the sql.data file
                xdb.Add(new XAttribute("servername", serverName));
                xdb.Add(new XAttribute("datasource", strConn.DataSource));
                xdb.Add(new XAttribute("connectionString", sconn));

                xsql.Add(xdb);

                // A fresh document replaces any loaded one so the file always ends up with a
                // single ObdalinSQL root; adding a second root to a loaded document would throw.
                if (!sqlFile.emptyFile)
                    sqlFile.doc = new XDocument();

                sqlFile.doc.Add(xsql);

                if (!sqlFile.Save())
                {
                    lastErrorMessage = sqlFile.lastErrorMessage;
                    return false;
                }

                // Delete old saving
                this.file = sqlpath;
                this.doc = sqlFile.doc;
                this.emptyFile = false;
                if (File.Exists(sqlpath + ".old"))
                    File.Delete(sqlpath + ".old");

            }
            catch (Exception ex)
            {
                lastErrorMessage = ex.Message;
                return false;
            }
            #endregion

            return true;

        }

        /// <summary>
        /// Returns the decrypted string of the first Database element in document order, or "" when
        /// there is no file or no such element.
        /// </summary>
        public string GetConnectionString()
        {
            if (this.emptyFile) return "";

            var serverNames = this.doc.Root.Descendants("Database");
            if (serverNames.Count() == 0) return "";

            return Obdalin.Database.Class.SQL.SQLTools.Decrypt(serverNames.First().Attribute("connectionString").Value, this.encryptionKey, encryptionSalt);
        }

        /// <summary>
        /// Unlike the overload above, a missing file yields null while an unknown server yields "".
        /// Callers should test both, as GetSqlCredential does with IsNullOrEmpty. Matching is an
        /// exact, case-sensitive comparison with the stored servername attribute.
        /// </summary>
        public string GetConnectionString(string servername)
        {
            if (this.emptyFile) return null;

            var serverNames = (from x in this.doc.Root.Descendants("Database")
                               where (x.Attribute("servername").Value == servername)
                               select x);
            if (serverNames.Count() == 0) return "";

            return Obdalin.Database.Class.SQL.SQLTools.Decrypt(serverNames.First().Attribute("connectionString").Value, this.encryptionKey, encryptionSalt);
        }

        /// <summary>
        /// Collects the servername attribute of each Database element, in document order.
        /// </summary>
        public List<string> GetFolderServers()
        {
            var list = new List<string>();

            // Like the getters above, an empty document (e.g. from the parameterless
            // constructor) yields no servers.
            if (this.emptyFile || this.doc.Root == null) return list;
            foreach (var node in this.doc.Root.Descendants("Database"))
            {
                list.Add(node.Attribute("servername").Value);
            }

            return list;

        }

        /// <summary>
        /// Get folders server to string array
        /// </summary>
        public string[] GetFolderServersToArray()
        {
            return this.GetFolderServers().ToArray();
        }

        /// <summary>
        /// Saves the xml to the file
        /// </summary>
        public bool Save()
        {
            // Any exception from creating or writing the file is caught; false is returned and its
            // message is left in lastErrorMessage.
            bool Saved = true;
            lastErrorMessage = "";
            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                // The XML declaration and the content are written in Windows-1252 rather than the
                // XmlWriter default of UTF-8.
                xmlWriterSettings.Encoding = System.Text.Encoding.GetEncoding("Windows-1252");

                using (XmlWriter writer = XmlWriter.Create(file, xmlWriterSettings))
                {
                    doc.WriteTo(writer);
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                lastErrorMessage = ex.Message;
                Saved = false;
            }

            return Saved;

        }

        /// <summary>
        /// Get SqlServer connection setting from the sql.data file
        /// </summary>        
        public bool GetSqlServerInfo(string path, out string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth)
        {
            string file = System.IO.Path.Combine(path, SQLDATA_FILE_NAME);
            sqlUser = "";
            sqlPassword = "";
            sqlWindowsAuth = false;
            serverName = "";

            lastErrorMessage = "";

            SqlXml sqlFile = new SqlXml(System.IO.Path.Combine(path, SQLDATA_FILE_NAME));

            if (sqlFile.IsXmlValid())
            {
                SqlConnectionStringBuilder strConn = new SqlConnectionStringBuilder(sqlFile.GetConnectionString());
                sqlUser = strConn.UserID;
                sqlPassword = strConn.Password;
                serverName = strConn.DataSource;

                // Both integrated Windows security and Active Directory integrated authentication
                // count as Windows authentication here.
                if (strConn.IntegratedSecurity || strConn.Authentication == SqlAuthenticationMethod.ActiveDirectoryIntegrated)
                    sqlWindowsAuth = true;

                this.myConnectionString = new SqlConnectionStringBuilder(strConn.ConnectionString);
            }
            else
                return false;

            return true;

        }

        public bool GetSqlCredential(string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth)
        {

            // Check if servername is in the sql.data file

            string connectionString = this.GetConnectionString(serverName);

            if (!string.IsNullOrEmpty(connectionString))
            {
                SqlConnectionStringBuilder strConn = new SqlConnectionStringBuilder(connectionString);

                sqlWindowsAuth = (bool)strConn.IntegratedSecurity;
                sqlUser = strConn.UserID;
                sqlPassword = strConn.Password;

                return true;
            }

            // Reached both when there is no file and when the server is not listed; either way the
            // outputs are cleared and false is returned.
            sqlWindowsAuth = false;
            sqlUser = "";
            sqlPassword = "";

            return false;
        }
        
    }


}
