/*
 * Keeps a users.data XML file whose Database element holds an encrypted SQL Server connection
 * string, and reads it back. Load sets doc and the emptyFile flag, and IsXmlValid,
 * GetConnectionString and Save all depend on them. Save rewrites the whole document to the loaded
 * path in Windows-1252. InitializeUsersData and CreateXmlUsersFile build a fresh document through
 * a second UsersXml instance. They back the old file up to users.data.old and delete the backup
 * only once the new file is saved. GetUsersServerInfo splits the stored string into server and
 * credentials and keeps it in myConnectionString, which DBFtoSQLConvert needs along with the file
 * path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Obdalin.Database.Class.SQL; 
using Obdalin.Database.Migration;

using Obdalin.Database;

using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Obdalin.Database.Sql;

namespace Obdalin.Database
{
    [ComVisible(true)]
    [Guid("3059CBA6-FD47-4D88-8E04-7676ECA24CBD")]
    public class UsersXml : IUsersXml
    {
        private const string defaultEncryptionKey = "<ENCRYPTION_KEY>";
        string file;
        XDocument doc;
        /// <summary>
        /// True when the last Load found no file; it says nothing about whether an existing
        /// document holds a Database element.
        /// </summary>
        bool emptyFile;
        string lastErrorMessage;
        /// <summary>
        /// Filled only by GetUsersServerInfo and read by DBFtoSQLConvert.
        /// </summary>
        SqlConnectionStringBuilder myConnectionString;
        string serial;

        private string _encryptionKey = "";
        public string encryptionKey
        {
            // A null or empty stored key falls back to the built-in default, so assigning ""
            // restores it. Every Encrypt and Decrypt call in this class passes this value with the
            // same salt argument.
            get { return (!String.IsNullOrEmpty(_encryptionKey) ? _encryptionKey : defaultEncryptionKey); }

            set { _encryptionKey = value; }
        }

        public UsersXml()
        {
            file = "";
            doc = new XDocument();
            emptyFile = true;
        }
        public UsersXml(string file)
        {
            // A missing file is not an error and leaves an empty document, but a malformed file
            // makes XDocument.Load throw out of the constructor.
            Load(file);
        }
        public bool Load(string file)
        {
            this.file = file;
            if (File.Exists(this.file))
            {
                // Registering the code-page provider lets the reader decode the Windows-1252
                // encoding that Save writes, which is not built into .NET Core.
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                                using (XmlReader r = XmlReader.Create(this.file))
                {
                    doc = XDocument.Load(r);
                    emptyFile = false;
                }
            }
            else
            {
                doc = new XDocument();
                emptyFile = true;
            }
            return (!emptyFile);
        }

        public string LastErrorMessage
        {
            get
            {
                return lastErrorMessage;
            }

            set
            {
                lastErrorMessage = value;
            }
        }

        public bool IsXmlValid()
        {
            lastErrorMessage = "";
            // Checks only that the file existed when loaded; a file without any Database element
            // still passes.
            if (emptyFile)
            {
                lastErrorMessage = "Users.data file is empty";
                return false;
            }
            return true;
        }
        public string GetConnectionString()
        {
            if (emptyFile)
                return "";
            // Takes the first Database element at any depth; if it lacks a connectionString
            // attribute, Attribute returns null and the Value access throws to the caller.
            IEnumerable<XElement> elements = doc.Root.Descendants("Database");
            if (elements.Count<XElement>() == 0)
                return "";

            return SQLTools.Decrypt(elements.First<XElement>().Attribute("connectionString").Value, encryptionKey, "<ENCRYPTION_SALT>");
        }
        public bool Save()
        {

            bool result = true;
            lastErrorMessage = "";
            try
            {
                var xws = new XmlWriterSettings();
                xws.Encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1252);
                // Create overwrites the file from the start; an empty path, as left by the
                // parameterless constructor, throws here and ends up in lastErrorMessage.
                using (XmlWriter w = XmlWriter.Create(file, xws))
                {
                    doc.WriteTo(w);
                    w.Close();
                }

            }
            catch (Exception ex)
            {
                lastErrorMessage = ex.Message;
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Creates the licence database through ObdalinLicenceDB before anything is written, so
        /// users.data never points at a database that failed to create.
        /// </summary>
        public bool InitializeUsersData(string path, string serverName, string userName, string pwd, bool bWindowsAuth, string serial)
        {
            string ufile = Path.Combine(path, "users.data");

            // Directory creation and the load below run outside the try, so their exceptions reach
            // the caller instead of lastErrorMessage.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            UsersXml xmlUsers;
            xmlUsers = new UsersXml(ufile);


            if (File.Exists(ufile))
            {
                // The previous file is kept as users.data.old until the new one is saved.
                File.Copy(ufile, ufile + ".old", true);
            }

            XElement root = new XElement("ObdalinUsers");
            XElement dbXml = new XElement("Database");

            // User name and password stay in the string even with Windows authentication; no
            // catalog is set here, whereas CreateXmlUsersFile always sets one.
            SqlConnectionStringBuilder sqlConnectionString = new SqlConnectionStringBuilder() { DataSource = serverName, UserID = userName, Password = pwd};
            if (bWindowsAuth)
            {
                sqlConnectionString.IntegratedSecurity = true;
            }
            else
            {
                sqlConnectionString.IntegratedSecurity = false;

            }
            lastErrorMessage = "";
            try
            {
                ObdalinLicenceDB wldb = new ObdalinLicenceDB(sqlConnectionString.ConnectionString, serial, false);
                if (!wldb.Create())
                {
                    lastErrorMessage = "Error creating database";
                    return false;
                }

                string enccon = SQLTools.Encrypt(sqlConnectionString.ConnectionString, encryptionKey, "<ENCRYPTION_SALT>");

                dbXml.Add(new XAttribute("connectionString", enccon));

                root.Add(dbXml);

                // An XDocument holds one root element and a loaded file already has one, so the
                // document is replaced before the new root is added; otherwise Add would throw.
                // The saved file thus holds exactly one Database entry.
                if (!xmlUsers.emptyFile)
                    xmlUsers.doc = new XDocument();
                xmlUsers.doc.Add(root);

                if (!xmlUsers.Save())
                {
                    lastErrorMessage = xmlUsers.lastErrorMessage;
                    return false;
                }
                // Only after a successful save does this instance switch to the new file and drop
                // the backup; on any failure users.data.old stays next to users.data.
                file = ufile;
                if (File.Exists(ufile + ".old"))
                    File.Delete(ufile + ".old");

            }
            catch (Exception ex)
            {
                lastErrorMessage = ex.Message;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Writes users.data from a connection string without touching the server; the catalog
        /// becomes ZALRINEX_LIC_ followed by the serial, so serial "123" gives ZALRINEX_LIC_123.
        /// </summary>
        public bool CreateXmlUsersFile(string path, string connectionString, string serial)
        {
            string ufile = Path.Combine(path, "users.data");

            try
            {
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // Here the load sits inside the try, so a malformed existing file is reported
                // through lastErrorMessage.
                UsersXml xmlUsers = new UsersXml(ufile);
                if (File.Exists(ufile))
                {
                    File.Copy(ufile, ufile + ".old", true);
                }

                XElement root = new XElement("ObdalinUsers");
                XElement dbXml = new XElement("Database");
                // An unparsable connection string throws here and is reported the same way; any
                // catalog it already names is replaced below.
                SqlConnectionStringBuilder sqlConnect = new SqlConnectionStringBuilder(connectionString);

                sqlConnect.InitialCatalog = "ZALRINEX_LIC_" + serial;

                string enccon = SQLTools.Encrypt(sqlConnect.ConnectionString, encryptionKey, "<ENCRYPTION_SALT>");

                dbXml.Add(new XAttribute("connectionString", enccon));

                root.Add(dbXml);

                if (!xmlUsers.emptyFile)
                    xmlUsers.doc = new XDocument();
                xmlUsers.doc.Add(root);

                if (!xmlUsers.Save())
                {
                    lastErrorMessage = xmlUsers.lastErrorMessage;
                    return false;
                }
                file = ufile;
                if (File.Exists(ufile + ".old"))
                    File.Delete(ufile + ".old");
                return true;

            }
            catch (Exception ex)
            {
                lastErrorMessage = ex.Message;
                return false;
            }

        }
        public bool GetUsersServerInfo(string path, out string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth)
        {
            string ufile = Path.Combine(path, "users.data");

            // Outputs are cleared first so every failure return leaves them empty.
            sqlUser = "";
            sqlPassword = "";
            sqlWindowsAuth = false;
            serverName = "";
            lastErrorMessage = "";
            // A separate instance reads the file, so this object's doc and file are not changed by
            // the call.
            UsersXml oldusers = new UsersXml(Path.Combine(path, "users.data"));

            if (oldusers.IsXmlValid())
            {
                // With no Database element GetConnectionString returns "", which the builder
                // accepts, so the method still returns true with empty outputs.
                SqlConnectionStringBuilder dbconnection = new SqlConnectionStringBuilder(oldusers.GetConnectionString());

                sqlUser = dbconnection.UserID;
                sqlPassword = dbconnection.Password;
                serverName = dbconnection.DataSource;
                if (dbconnection.IntegratedSecurity)
                    sqlWindowsAuth = true;

                myConnectionString = new SqlConnectionStringBuilder(dbconnection.ConnectionString);
            }
            else
            {
                return false;
            }

            return true;
        }
        public bool DBFtoSQLConvert()
        {
            bool result = false;
            SqlDatabase sqldata = new SqlDatabase();

            try
            {
                // Depends on GetUsersServerInfo having filled myConnectionString and on file being
                // set; otherwise this throws inside the try and the method returns false.
                ObdalinLicenceDB wldb = new ObdalinLicenceDB(myConnectionString.ConnectionString, serial, false) ;
                // users.dbf is looked for in the folder of the loaded users.data.
                if (!wldb.Migrate(Path.Combine(Path.GetDirectoryName(file), "users.dbf")))
                {
                    lastErrorMessage = "Error creating database";
                    return false;
                }
                result = true;
            }
            catch (Exception)
            {

                result = false;
            }
            return result;
        }
    }
}
