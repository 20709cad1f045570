/*
 * Manages a server registry file, Org.data, holding Database elements that each carry servername,
 * datasource and an encrypted connection string. InitializeOrgData checks that a fixed database
 * exists on the given server, writes a fresh file with one Database entry, and reloads this
 * instance from it. The lookup methods read the loaded document and treat a missing file as empty.
 * Connection strings are decrypted with encryptionKey and the same fixed salt used when writing.
 * lastErrorMessage carries the reason for the latest failure of IsXmlValid, InitializeOrgData,
 * Save or GetOrgServerInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using System.IO;
using System.Data.SqlClient;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database
{
    public class OrgXml : IOrgXml
    {
        /// <summary>
        /// File name joined to a directory path by InitializeOrgData and GetOrgServerInfo.
        /// </summary>
        public const string ORGDATA_FILE_NAME = "Org.data";

        private string file;
        private XDocument doc;
        /// <summary>
        /// Set by Load; the readers return an empty result while it is true.
        /// </summary>
        private bool emptyFile = true;
        private const string defaultEncryptionKey = "ORG_ENCRYPTION_KEY_PLACEHOLDER";
        private string _encryptionKey = "";
        public string encryptionKey
        {
            get
            {
                // Falls back to the constant default when no key, or an empty one, has been set.
                if (!string.IsNullOrEmpty(_encryptionKey))
                    return this._encryptionKey;
                else
                    return defaultEncryptionKey;
            }
            set { _encryptionKey = value; }
        }

        /// <summary>
        /// Filled by GetOrgServerInfo from the stored connection string.
        /// </summary>
        private SqlConnectionStringBuilder myConnectionString;
        public string lastErrorMessage { get; set; }

        public OrgXml()
        {
            file = "";
            doc = new XDocument();
            emptyFile = true;
        }

        public OrgXml(string file)
        {
            Load(file);
        }

        public bool Load(string file)
        {
            this.file = file;
            // A missing file gives an empty document and a false return rather than an exception.
            if (File.Exists(file))
            {
                using (XmlReader xmlReader = XmlReader.Create(file))
                {
                    doc = XDocument.Load(xmlReader);
                    emptyFile = false;
                }
            }
            else
            {
                doc = new XDocument();
                emptyFile = true;
            }
            return !emptyFile;
        }

        public bool IsXmlValid()
        {
            lastErrorMessage = "";
            if (emptyFile == true)
            {
                lastErrorMessage = "org.data file is empty";
                return false;
            }
            return true;
        }

        public bool InitializeOrgData(string path, string dataSource, string userName, string pwd, bool bWindowsAuth)
        {
            string orgDataFile = Path.Combine(path, ORGDATA_FILE_NAME);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // A separate instance writes the new file; this one loads it at the end.
            OrgXml orgData = new OrgXml(orgDataFile);

            if (File.Exists(orgDataFile))
                File.Copy(orgDataFile, orgDataFile + ".old", true);

            XElement root = new XElement("ObdalinOrg");
            XElement database = new XElement("Database");


            SqlConnectionStringBuilder sqlConnectionString = new SqlConnectionStringBuilder();

            // UserID and Password are set even when Windows authentication is chosen, so they are
            // stored in the encrypted string too.
            sqlConnectionString.DataSource = dataSource;
            sqlConnectionString.UserID = userName;
            sqlConnectionString.Password = pwd;
            if (bWindowsAuth)
            {
                // Windows authentication is stored as IntegratedSecurity, which is what
                // GetOrgServerInfo later checks to report it.
                sqlConnectionString.IntegratedSecurity = true;
            }
            else
            {
                sqlConnectionString.IntegratedSecurity = false;
            }
            lastErrorMessage = "";
            try
            {
                // The existence check and the @@SERVERNAME query both run against master.
                sqlConnectionString.InitialCatalog = "master";
                SqlConnection myConnection = new SqlConnection(sqlConnectionString.ConnectionString);
                myConnection.Open();

                string dbName = "ObdalinClassicDB";
                if(!Obdalin.Database.Class.SQLClass.DatabaseExists(sqlConnectionString.ConnectionString, dbName))
                {
                    myConnection.Close();
                    lastErrorMessage = "database " + dbName + " isn't exists";
                    // On this path the existing file is unchanged and its .old copy is left in
                    // place.
                    return false;
                }

                // @@SERVERNAME is the name SQL Server reports, which can differ from the
                // dataSource passed in; both are stored, and GetServers and IsServerExist use the
                // former while IsDataSourceExist uses the latter.
                string serverName = new SqlCommand("SELECT @@SERVERNAME", myConnection).ExecuteScalar().ToString();

                myConnection.Close();

                // The stored string points at ObdalinClassicDB, not master.
                sqlConnectionString.InitialCatalog = dbName;
                string encrypt = SQLTools.Encrypt(sqlConnectionString.ConnectionString, encryptionKey, "ENCRYPTION_SALT_PLACEHOLDER");
            
                // add information to XML root element
                database.Add(new XAttribute("servername", serverName));
                database.Add(new XAttribute("datasource", sqlConnectionString.DataSource));
                database.Add(new XAttribute("connectionString", encrypt));
                root.Add(database);

                // A loaded file already has a root, and an XDocument holds only one, so it is
                // replaced before adding.
                if (!orgData.emptyFile)
                    orgData.doc = new XDocument();

                orgData.doc.Add(root);
                if (!orgData.Save())
                {
                    lastErrorMessage = orgData.lastErrorMessage;
                    return false;
                }

                // From here on this instance saves to the new file, and its own document is
                // reloaded from it.
                Load(orgDataFile);
                if (File.Exists(orgDataFile + ".old"))
                    File.Delete(orgDataFile + ".old");
            }
            catch (Exception e)
            {
                lastErrorMessage = e.Message;
                return false;
            }
            return true;
        }

        public string GetConnectionString()
        {
            if (emptyFile == true)
                return "";

            var children = doc.Root.Descendants("Database");

            if (children.Count() == 0)
                return "";

            // Uses the first Database entry, whichever server it belongs to.
            return SQLTools.Decrypt(children.First().Attribute("connectionString").Value, encryptionKey, "ENCRYPTION_SALT_PLACEHOLDER");
        }

        public string GetConnectionString(string serverName)
        {
            if (emptyFile == true)
                return "";

            // Matches servername exactly and case-sensitively; the first match is decrypted.
            var children = doc.Root.Descendants("Database").Where(x => x.Attribute("servername").Value == serverName);

            if (children.Count() == 0)
                return "";

            return SQLTools.Decrypt(children.First().Attribute("connectionString").Value, encryptionKey, "ENCRYPTION_SALT_PLACEHOLDER");
        }

        /// <summary>
        /// Writes the document in Windows-1252 to the path from the last Load, overwriting it, and
        /// keeps the message of any exception in lastErrorMessage.
        /// </summary>
        public bool Save()
        {
            bool result = true;
            lastErrorMessage = "";
            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Encoding = System.Text.Encoding.GetEncoding("Windows-1252");

                using (XmlWriter xmlWriter = XmlWriter.Create(file, xmlWriterSettings))
                {
                    doc.WriteTo(xmlWriter);
                    xmlWriter.Close();
                }
            }
            catch (Exception ex)
            {
                lastErrorMessage = ex.Message;
                result = false;
            }
            return result;
        }

        public bool GetOrgServerInfo(string path, out string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth)
        {
            string orgPath = System.IO.Path.Combine(path, ORGDATA_FILE_NAME);

            // Outputs get empty defaults first so they are assigned on the false path.
            sqlUser = "";
            sqlPassword = "";
            sqlWindowsAuth = false;
            serverName = "";
            lastErrorMessage = "";


            OrgXml orgXML = new OrgXml(System.IO.Path.Combine(path, ORGDATA_FILE_NAME));

            if (orgXML.IsXmlValid())
            {
                SqlConnectionStringBuilder SqlConnectionString = new SqlConnectionStringBuilder(orgXML.GetConnectionString());
                sqlUser = SqlConnectionString.UserID;
                sqlPassword = SqlConnectionString.Password;
                serverName = SqlConnectionString.DataSource;
                // Windows authentication is reported for either IntegratedSecurity or
                // ActiveDirectoryIntegrated.
                if (SqlConnectionString.IntegratedSecurity || SqlConnectionString.Authentication == SqlAuthenticationMethod.ActiveDirectoryIntegrated)
                {
                    sqlWindowsAuth = true;
                }


                myConnectionString = new SqlConnectionStringBuilder(SqlConnectionString.ConnectionString);
            }
            else
            {
                return false;
            }
            return true;
        }

        public List<string> GetServers()
        {
            List<string> serverList = new List<string>();

            if (this.doc == null)
                return serverList;

            if (this.doc.Root == null)
                return serverList;

            if (emptyFile == true)
                return serverList;

            // Descendants finds Database elements at any depth; those without servername are
            // skipped below.
            if(this.doc.Root.Descendants("Database").Count() == 0)
                return serverList;

            foreach (var c in doc.Root.Descendants("Database"))
            {
                if (c.Attribute("servername") != null)
                    serverList.Add(c.Attribute("servername").Value);
            }
                
            return serverList;
        }

        public string[] GetServersToArray()
        {
            return GetServers().ToArray();
        }

        /// <summary>
        /// Compares against the stored servername exactly; IsDataSourceExist checks the datasource
        /// attribute instead.
        /// </summary>
        public bool IsServerExist(string serverName)
        {
            if (this.doc == null)
                return false;

            if (this.doc.Root == null)
                return false;

            if (emptyFile == true)
                return false;

            if (this.doc.Root.Descendants("Database").Count() == 0)
                return false;

            int count =  this.doc.Root.Descendants("Database").Where(x => x.Attribute("servername").Value == serverName).Count();

            if (count == 0)
                return false;

            return true;
        }
        public bool IsDataSourceExist(string datasource)
        {
            if (this.doc == null)
                return false;

            if (this.doc.Root == null)
                return false;

            if (emptyFile == true)
                return false;

            if (this.doc.Root.Descendants("Database").Count() == 0)
                return false;

            int count = this.doc.Root.Descendants("Database").Where(x => x.Attribute("datasource").Value == datasource).Count();

            if (count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Looks the entry up by servername; an empty result, from a missing entry or an empty
        /// file, gives false with empty outputs.
        /// </summary>
        public bool GetSqlCredential(string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth)
        {
            string sqlConnection = GetConnectionString(serverName);
            if (!string.IsNullOrEmpty(sqlConnection))
               {
                    SqlConnectionStringBuilder sqlConn = new SqlConnectionStringBuilder(sqlConnection);
                    // Windows authentication is taken from IntegratedSecurity here; GetOrgServerInfo
                    // also accepts Authentication.
                    sqlWindowsAuth = sqlConn.IntegratedSecurity;
                    sqlUser = sqlConn.UserID;
                    sqlPassword = sqlConn.Password;

               return true;
            }
            else
            {
                sqlWindowsAuth = false;
                sqlUser = "";
                sqlPassword = "";
               return false;
            }
        }
    }
}
