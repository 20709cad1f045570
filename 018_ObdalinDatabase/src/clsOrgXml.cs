/*
 * Keeps an Org.data XML file listing SQL Server entries, each a Database element with servername,
 * datasource and an encrypted connectionString attribute, and answers lookups on it. Load sets doc
 * and emptyFile, which the readers check first, and Save rewrites the whole document in
 * Windows-1252. InitializeOrgData checks the server through master and requires the
 * ObdalinClassicDB database. It then replaces the file with a single entry, backing up first and
 * saving last. GetConnectionString(serverName), IsServerExist, GetServers and GetSqlCredential
 * select entries by servername, and IsDataSourceExist selects by datasource. PARAM_CONFIG is a
 * separate field container whose byte-array getters return 0 outside the array bounds.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.IO;


using System.Runtime.InteropServices;
using Obdalin;
using Obdalin.Database.Class;
using Obdalin.Database.Class.SQL;
using Obdalin.Database;


namespace Obdalin.Database
{
    [ComVisible(true)]
    [Guid("BF50A950-DEE2-4E29-AE33-CF860807B2EA")]
    public class OrgXml : IOrgXml
    {
        /// <summary>
        /// File name every OrgXml helper joins to a folder path; ZALRINEXSqlUtils builds the same name
        /// in lower case, so a case-sensitive file system would treat the two as different files.
        /// </summary>
        public const string ORGDATA_FILE_NAME = "Org.data";
        private string file;
        private XDocument doc;
        /// <summary>
        /// True when the last Load found no file; the lookups then return empty results instead of
        /// touching doc.Root.
        /// </summary>
        private bool emptyFile;
        private const string defaultEncryptionKey = "<ENCRYPTION_KEY>";
        /// <summary>
        /// Set only by GetOrgServerInfo from the stored connection string.
        /// </summary>
        private SqlConnectionStringBuilder myConnectionString;
        private string _encryptionKey = "";
        public string encryptionKey
        {
            // A null or empty stored key falls back to the built-in default; every Encrypt and
            // Decrypt call here passes this value with the same salt argument.
            get { return (!String.IsNullOrEmpty(_encryptionKey)? _encryptionKey : defaultEncryptionKey); }

            set { _encryptionKey = value; }
        }
        public OrgXml()
        {
            file = "";
            doc = new XDocument();
            emptyFile = true;
        }
        public OrgXml(string file)
        {
            // A missing file leaves an empty document; a malformed one makes XDocument.Load throw
            // out of the constructor.
            Load(file);
        }
        public bool Load(string file)
        {
            this.file = file;
            if (File.Exists(this.file))
            {
                // Lets the reader decode the Windows-1252 encoding that Save writes, which is not
                // built into .NET Core.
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

        public string lastErrorMessage { get; set; }

        public bool IsXmlValid()
        {
            lastErrorMessage = "";
            // Checks only that the file existed when loaded, not that it holds any Database
            // element.
            if (emptyFile)
            {
                lastErrorMessage = "org.data file is empty";
                return false;
            }
            return true;
        }
        public bool InitializeOrgData(string path, string dataSource, string userName, string pwd, bool bWindowsAuth)
        {
            string ofile = Path.Combine(path, OrgXml.ORGDATA_FILE_NAME);

            // Directory creation and the load below run outside the try, so their exceptions reach
            // the caller rather than lastErrorMessage.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            OrgXml xmlOrg;
            // Loaded only for its document; its contents are discarded further
            // down.
            xmlOrg = new OrgXml(ofile);

            if (File.Exists(ofile))
            {
                // The previous file survives as Org.data.old until the new one is saved.
                File.Copy(ofile, ofile + ".old", true);
            }

            XElement root = new XElement("ObdalinOrg");
            XElement dbXml = new XElement("Database");

            // User name and password stay in the string even when Windows authentication is
            // chosen.
            SqlConnectionStringBuilder sqlConnectionString = new SqlConnectionStringBuilder() { DataSource = dataSource, UserID = userName, Password = pwd };
            if (bWindowsAuth)
            {
                // Windows authentication is stored as IntegratedSecurity, which GetOrgServerInfo
                // and GetSqlCredential read.
                sqlConnectionString.IntegratedSecurity = true;
            }
            else
            {
                sqlConnectionString.IntegratedSecurity = false;

            }
            lastErrorMessage = "";
            try
            {
                // Connecting to master lets the login be checked before the target database is
                // known to exist.
                sqlConnectionString.InitialCatalog = "master";
                SqlConnection sqlConn = new SqlConnection(sqlConnectionString.ConnectionString);
                // An unreachable server or rejected login throws here, and the catch turns it into
                // lastErrorMessage.
                sqlConn.Open();

                string MyDbName = "ObdalinClassicDB";

                // The existence check receives the string that still names master; the catalog
                // switches only after it passes.
                if (!SQLClass.DatabaseExists(sqlConnectionString.ConnectionString, MyDbName))
                {
                    sqlConn.Close();
                    lastErrorMessage = "database " + MyDbName + " isn't exists";
                    return false;
                }
                else
                {
                    string serverName = null;

                    // @@SERVERNAME gives the server's own name, which can differ from the data
                    // source typed in, such as an address. Both are stored: servername feeds the
                    // server lookups, datasource feeds IsDataSourceExist.
                    SqlCommand sqlCmd = new SqlCommand("SELECT @@SERVERNAME", sqlConn);
                    serverName = sqlCmd.ExecuteScalar().ToString();

                    sqlConn.Close();

                    // The saved string targets ObdalinClassicDB, not master.
                    sqlConnectionString.InitialCatalog = MyDbName;

                    string encconn = SQLTools.Encrypt(sqlConnectionString.ConnectionString, encryptionKey, "<ENCRYPTION_SALT>");


                    dbXml.Add(new XAttribute("servername", serverName));
                    dbXml.Add(new XAttribute("datasource", sqlConnectionString.DataSource));
                    dbXml.Add(new XAttribute("connectionString", encconn));

                    root.Add(dbXml);
                    // An XDocument holds one root and a loaded file already has one, so the
                    // document is replaced first; after this method the file holds exactly one
                    // Database entry.
                    if (!xmlOrg.emptyFile)
                        xmlOrg.doc = new XDocument();
                    xmlOrg.doc.Add(root);

                    if (!xmlOrg.Save())
                    {
                        lastErrorMessage = xmlOrg.lastErrorMessage;
                        return false;
                    }
                    // Only a successful save switches this instance to the new file and removes
                    // the backup; any failure leaves Org.data.old in place.
                    file = ofile;
                    if (File.Exists(ofile + ".old"))
                        File.Delete(ofile + ".old");
                }

            }
            catch (Exception ex)
            {
                lastErrorMessage = ex.Message;
                return false;
            }
            return true;

        }

        public string GetConnectionString()
        {
            if (emptyFile)
                return "";
            // Takes the first Database element regardless of its servername; a missing
            // connectionString attribute makes the Value access throw.
            IEnumerable<XElement> elements = doc.Root.Descendants("Database");
            if (elements.Count<XElement>() == 0)
                return "";

            return SQLTools.Decrypt(elements.First<XElement>().Attribute("connectionString").Value, encryptionKey, "<ENCRYPTION_SALT>");
        }
        public string GetConnectionString(string serverName)
        {
            if (emptyFile)
                return "";

            // Every Database element must carry servername, since the filter reads Value without a
            // null check; the comparison is ordinal and case-sensitive, and the first match wins
            // when names repeat.
            IEnumerable<XElement> elements = doc.Root.Descendants("Database").Where(x => x.Attribute("servername").Value == serverName);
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
                // Overwrites the loaded path; an empty path from the parameterless constructor
                // throws and lands in lastErrorMessage.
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
        public bool GetOrgServerInfo(string path, out string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth)
        {
            string ofile = Path.Combine(path, ORGDATA_FILE_NAME);

            // Outputs are cleared first so every failure return leaves them empty.
            sqlUser = "";
            sqlPassword = "";
            sqlWindowsAuth = false;
            serverName = "";
            lastErrorMessage = "";

            // A separate instance reads the file, so this object's doc, and with it GetServers and
            // the other lookups, is not changed by the call.
            OrgXml orgdata = new OrgXml(Path.Combine(path, OrgXml.ORGDATA_FILE_NAME));

            if (orgdata.IsXmlValid())
            {
                // A file without a Database element gives "", which the builder accepts, so the
                // method returns true with empty outputs.
                SqlConnectionStringBuilder dbconnection = new SqlConnectionStringBuilder(orgdata.GetConnectionString());

                sqlUser = dbconnection.UserID;
                sqlPassword = dbconnection.Password;
                serverName = dbconnection.DataSource;
                // Windows authentication is taken from IntegratedSecurity, as GetSqlCredential
                // does (the Authentication keyword is not supported by every SqlClient).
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
        public List<string> GetServers()
        {
            List<string> Servers = new List<string>();

            // Any of these conditions yields an empty list rather than an exception.
            if ((doc == null) || (doc.Root == null) || emptyFile || (doc.Root.Descendants("Database").Count() == 0))
            {
                return Servers;
            }
            foreach (XElement element in doc.Root.Descendants("Database"))
            {
                // Entries lacking servername are skipped here, whereas the servername lookups
                // would throw on them.
                if (element.Attribute("servername") != null)
                {
                    Servers.Add(element.Attribute("servername").Value);
                }
            }
            return Servers;
        }
        public string[] GetServersToArray()
        {
            // Same names as GetServers in document order, as an array.
            return GetServers().ToArray();
        }

        public bool IsServerExist(string serverName)
        {
            if ((doc == null) || (doc.Root == null) || emptyFile || (doc.Root.Descendants("Database").Count() == 0))
            {
                return false;
            }

            // Exact ordinal match; a name differing only in case is reported as missing.
            if (doc.Root.Descendants("Database").Where(x => x.Attribute("servername").Value == serverName).Count() == 0)
            {
                return false;
            }
            return true;
        }
        public bool IsDataSourceExist(string datasource)
        {
            if ((doc == null) || (doc.Root == null) || emptyFile || (doc.Root.Descendants("Database").Count() == 0))
            {
                return false;
            }

            // Matches the datasource attribute as stored, which is the value given to
            // InitializeOrgData rather than the @@SERVERNAME result.
            if (doc.Root.Descendants("Database").Where(x => x.Attribute("datasource").Value == datasource).Count() == 0)
            {
                return false;
            }
            return true;
        }


        public bool GetSqlCredential(string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth)
        {
            // Goes through the servername lookup, so any name returned by GetServers finds its
            // entry.
            string connectionString = GetConnectionString(serverName);
            // An entry whose string decrypts to empty is reported like a missing one, with blank
            // outputs and false.
            if (!string.IsNullOrEmpty(connectionString))
            {
                SqlConnectionStringBuilder dbconnection = new SqlConnectionStringBuilder(connectionString);

                sqlWindowsAuth = dbconnection.IntegratedSecurity;
                sqlUser = dbconnection.UserID;
                sqlPassword = dbconnection.Password;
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

    /// <summary>
    /// Holds public fields plus three bounded getters; the byte arrays are declared with SizeConst
    /// 256 for marshalling but are not allocated here.
    /// </summary>
    [ComVisible(true)]
    [Guid("c056144c-5624-4af4-a198-80080b7c7a93")]
    public class PARAM_CONFIG
    {
        public int lNumConnections;
        public int lNumWorkAreas;
        public int lNumTables;
        public int lNumIndexes;
        public int lNumLocks;
        public int lUsersBufferSize;
        public int lStatDumpInterval;
        public int lErrorLogMax;
        public int lNumTPSHeaderElems;
        public int lNumTPSVisibilityElems;
        public int lNumTPSMemoTransElems;
        public int iNumReceiveECBs;
        public int iNumSendECBs;
        public int iNumBurstPackets;
        public int usNumWorkerThreads;
        public int usSortBuffSize;
        public byte ucReserved1;
        public byte ucReserved2;
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 256)]
        public byte[] aucErLog;
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 256)]
        public byte[] aucSempho;
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 256)]
        public byte[] aucTrans;
        public byte ucReserved3;
        public byte ucReserved4;
        public int usSendIPPort;
        public int usReceiveIPPort;
        public byte ucUseIPProtocol;
        public byte ucFlushEveryUpdate;
        public int ulGhostTimeout;
        public int ulFlushFrequency;
        public int ulKeepAliveTimeOut;
        public byte ucDisplayNWLoginNames;
        public byte ucUseSemaphoreFiles;
        public byte ucUseDynamicAOFs;
        public byte ucUseInternet;
        public int usInternetPort;
        public int usMaxConnFailures;
        public int ulInternetKeepAlive;

        public byte GetaucErLog(int ind)
        {
            // Bounds come from the array's actual length, not SizeConst: on a 256-byte array index
            // 255 returns a byte, while -1 or 256 return 0, so a zero byte and an out-of-range
            // index look alike. A null array makes Count throw.
            if ((ind < 0) || ind >= aucErLog.Count())
            {
                return 0;
            }

            return aucErLog[ind];
        }
        public byte GetaucSempho(int ind)
        {
            // Same bounds rule as GetaucErLog.
            if ((ind < 0) || ind >= aucSempho.Count())
            {
                return 0;
            }

            return aucSempho[ind];
        }
        public byte GetaucTrans(int ind)
        {
            // Same bounds rule as GetaucErLog.
            if ((ind < 0) || ind >= aucTrans.Count())
            {
                return 0;
            }

            return aucTrans[ind];
        }
    }
}
