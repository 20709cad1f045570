/*
 * Keeps the users.data XML file, which holds one encrypted SQL Server connection string in a
 * Database element under an ObdalinUsers root, and uses it to set up and reach the licence
 * database. Load reads the file into an XDocument and records whether it existed; IsXmlValid and
 * GetConnectionString work from that state. InitializeUsersData and CreateXmlUsersFile build a
 * fresh document in a second instance, back up any existing file as users.data.old, save, then
 * delete or restore that backup. GetUsersServerInfo fills the file, serial and connection fields
 * that DBFtoSQLConvert reads, so it has to run first.
 */
using System;
using System.Data.SqlClient;
using Obdalin.Database.Class.SQL;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Obdalin.Database.Migration;
using Obdalin.Database.Class;
using Obdalin.Database.Sql;

namespace Obdalin.Database
{
    public class UsersXml : IUsersXml
    {
        #region Privates variables

        //Ancienne valeur important ne pas changer ce serait incompatible avec version Classic
        private const string defaultEncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
        private const string encryptionSalt = "ENCRYPTION_SALT_PLACEHOLDER";

        /// <summary>
        /// Empty means "use the default"; the encryptionKey getter falls back to
        /// defaultEncryptionKey whenever this is null or empty.
        /// </summary>
        private string _encryptionKey = "";
        private string file;
        private XDocument doc;
        /// <summary>
        /// True when no file was read; IsXmlValid and GetConnectionString return early on it, and
        /// the create methods use it to decide whether to discard a loaded document.
        /// </summary>
        private bool emptyFile;
        private string lastErrorMessage;
        /// <summary>
        /// Set only by GetUsersServerInfo; DBFtoSQLConvert dereferences it, so calling that method
        /// first without it throws inside its try and returns false.
        /// </summary>
        private SqlConnectionStringBuilder myConnectionString;
        /// <summary>
        /// Set only by GetUsersServerInfo from the catalog name suffix; the serial passed to
        /// InitializeUsersData or CreateXmlUsersFile is not stored here.
        /// </summary>
        private string serial;
        #endregion

        public string encryptionKey
        {
            get
            {
                // An explicit non-empty key overrides the default for both Encrypt and Decrypt, so
                // a file written with one key can only be read back with the same key.
                if (!String.IsNullOrEmpty(_encryptionKey))
                    return _encryptionKey;
                else
                    return defaultEncryptionKey;
            }
            set
            {
                _encryptionKey = value;
            }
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


        public UsersXml()
        {
            file = "";
            doc = new XDocument();
            emptyFile = true;
        }

        public UsersXml(string file)
        {
            Load(file);
        }

        /// <summary>
        /// Returns true only when the file existed and parsed; a missing file yields an empty
        /// document and false. Parse errors from XDocument.Load are not caught and reach the
        /// caller.
        /// </summary>
        public bool Load(string file)
        {
            this.file = file;
            if (System.IO.File.Exists(file))
            {
                using (XmlReader reader = XmlReader.Create(file))
                {
                    doc = XDocument.Load(reader);
                    emptyFile = false;
                }
            }
            else
            {
                doc = new XDocument();
                emptyFile = true;
            }
            return emptyFile ? false : true;
        }

        /// <summary>
        /// Only checks that a file was loaded; the document's contents are not inspected.
        /// </summary>
        public bool IsXmlValid()
        {
            lastErrorMessage = "";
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
            // Only the first Database element anywhere under the root is used; with none, the
            // result is an empty string, as for a missing file.
            var items = doc.Root.Descendants("Database");
            if (items.Count() == 0)
                return "";

            return SQLTools.Decrypt(items.First().Attribute("connectionString").Value, encryptionKey, encryptionSalt);
        }

        /// <summary>
        /// Writes the whole document to the path given to Load or the constructor. With the
        /// parameterless constructor that path is empty, so XmlWriter.Create throws and the method
        /// returns false with the exception message.
        /// </summary>
        public bool Save()
        {
            bool ret = true;
            lastErrorMessage = "";
            try
            {
                // Create the new file
                XmlWriterSettings writesetting = new XmlWriterSettings();
                // The file is written in Windows code page 1252 rather than the writer's default
                // UTF-8.
                writesetting.Encoding = Encoding.GetEncoding(1252);
                using (XmlWriter writer = XmlWriter.Create(file, writesetting))
                {
                    doc.WriteTo(writer);
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                lastErrorMessage = ex.Message;
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// The directory creation and backup copy run before the try, so an exception there reaches
        /// the caller instead of setting lastErrorMessage. No InitialCatalog is set on the stored
        /// string, so GetUsersServerInfo finds no serial in a file written here.
        /// </summary>
        public bool InitializeUsersData(string path, string serverName, string userName, string pwd, bool bWindowsAuth, string serial)
        {
            string pathFile;
            pathFile = Path.Combine(path, "users.data");
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            // Loading the target first sets emptyFile on the helper instance, which later decides
            // whether its document must be replaced.
            UsersXml myXml = new UsersXml(pathFile);
            if (System.IO.File.Exists(pathFile))
                System.IO.File.Copy(pathFile, pathFile + ".old", true);


            // build the xml for users.data
            XElement root = new XElement("ObdalinUsers");
            XElement database = new XElement("Database");
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
            sb.DataSource = serverName;
            sb.UserID = userName;
            sb.Password = pwd;
            if (bWindowsAuth)
            {
                // Windows authentication sets the integrated security flag;
                // GetUsersServerInfo reads it back to report it.
                sb.IntegratedSecurity = true;
            }
            else
            {
                sb.IntegratedSecurity = false;
            }
            lastErrorMessage = "";
            try
            {
                // Cr ation de la base de donn es avec la bonne licence;
                ObdalinLicenceDB lic = new ObdalinLicenceDB(sb.ConnectionString, serial, false);
                // The licence database is created before anything is written, so on failure
                // users.data and its backup are left untouched.
                if (!lic.Create())
                {
                    lastErrorMessage = "Error creating database";
                    return false;
                }

                // The current instance's encryptionKey is used, not the helper's, so the key must
                // be set on this object beforehand.
                string connectString = SQLTools.Encrypt(sb.ConnectionString, encryptionKey, encryptionSalt);
                database.Add(new XAttribute("connectionString", connectString));
                root.Add(database);
                if (!myXml.emptyFile)
                    myXml.doc = new XDocument();
                myXml.doc.Add(root);
                // A failed write restores the previous file and returns false with its message.
                if (!myXml.Save())
                {
                    lastErrorMessage = myXml.LastErrorMessage;
                    if (System.IO.File.Exists(pathFile + ".old"))
                        System.IO.File.Copy(pathFile + ".old", pathFile, true);
                    return false;
                }
                // Only the path is updated on success; this instance's doc still holds whatever it
                // had before.
                this.file = pathFile;
                if (System.IO.File.Exists(pathFile + ".old"))
                    System.IO.File.Delete(pathFile + ".old");
            }
            catch (Exception e)
            {
                lastErrorMessage = e.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Unlike InitializeUsersData, no database is created here; the given connection string is
        /// stored as is, apart from the catalog name.
        /// </summary>
        public bool CreateXmlUsersFile(string path, string connectionString, string serial)
        {
            string pathFile;
            pathFile = System.IO.Path.Combine(path, "users.data");
            try
            {
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                UsersXml myXml = new UsersXml(pathFile);
                if (System.IO.File.Exists(pathFile))
                    System.IO.File.Copy(pathFile, pathFile + ".old", true);


                // build the xml for users.data
                XElement root = new XElement("ObdalinUsers");
                XElement database = new XElement("Database");
                SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(connectionString);
                // The catalog name is built from the serial, e.g. serial 1234 gives
                // ZALRINEX_LIC_1234.
                sb.InitialCatalog = "ZALRINEX_LIC_" + serial;
                string connectString = SQLTools.Encrypt(sb.ConnectionString, encryptionKey, encryptionSalt);
                database.Add(new XAttribute("connectionString", connectString));
                root.Add(database);
                if (!myXml.emptyFile)
                    myXml.doc = new XDocument();
                myXml.doc.Add(root);
                // On failure the backup is copied back over the partial file and left in place; on
                // success it is deleted.
                if (!myXml.Save())
                {
                    lastErrorMessage = myXml.LastErrorMessage;
                    if (System.IO.File.Exists(pathFile + ".old"))
                        System.IO.File.Copy(pathFile + ".old", pathFile, true);
                    return false;
                }
                this.file = pathFile;
                if (System.IO.File.Exists(pathFile + ".old"))
                    System.IO.File.Delete(pathFile + ".old");
                return true;
            }
            catch (Exception e)
            {
                lastErrorMessage = e.Message;
                return false;
            }
        }
        /// <summary>
        /// Retrive the server info
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool GetUsersServerInfo(string path, out string serverName, out string sqlUser, out string sqlPassword,out bool sqlWindowsAuth )
        {
            string pathFile;
            pathFile = Path.Combine(path, "users.data");
            sqlUser = "";
            sqlPassword = "";
            sqlWindowsAuth = false;
            serverName = "";
            lastErrorMessage = "";
            UsersXml myUsers = new UsersXml(Path.Combine(path, "users.data"));
            if (myUsers.IsXmlValid())
            {
                SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(myUsers.GetConnectionString());
                sqlUser = sb.UserID; sqlPassword = sb.Password;
                serverName = sb.DataSource;
                // Either flag counts as Windows authentication, so a string with Authentication
                // set to ActiveDirectoryIntegrated reports true even without Integrated Security.
                if (sb.Authentication == SqlAuthenticationMethod.ActiveDirectoryIntegrated || sb.IntegratedSecurity)
                    sqlWindowsAuth = true;
                this.file = pathFile;
                // For example, catalog ZALRINEX_LIC_0042 gives serial "0042"; without the prefix,
                // serial keeps its previous value.
                if (!String.IsNullOrEmpty(sb.InitialCatalog) && sb.InitialCatalog.StartsWith("ZALRINEX_LIC_"))
                    this.serial = sb.InitialCatalog.Substring("ZALRINEX_LIC_".Length);
                // Copied through its ConnectionString so DBFtoSQLConvert works from the decrypted
                // values read here.
                this.myConnectionString = new SqlConnectionStringBuilder(sb.ConnectionString);
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Migrate a DBF users to SQL Database
        /// </summary>
        /// <returns></returns>
        public bool DBFtoSQLConvert()
        {
            bool ret = true;
            Sql.SqlDatabase sqldb = new Sql.SqlDatabase();

            try
            {
                ObdalinLicenceDB dbf = new ObdalinLicenceDB(myConnectionString.ConnectionString, serial, false);
                // Path.GetDirectoryName(file) takes the folder from the file path kept by
                // GetUsersServerInfo.
                if (!dbf.Migrate(Path.Combine(Path.GetDirectoryName(file), "users.dbf")))
                {
                    lastErrorMessage = "Error creating database";
                    return false;
                }

            }
            catch (Exception e)
            {
                // An exception here returns false without setting lastErrorMessage, so the caller
                // sees whatever message was there before.
                ret = false;
            }

            return ret;
        }
    }
}
