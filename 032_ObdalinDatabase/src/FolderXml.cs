/*
 * Reads and writes a per-folder XML document whose root holds a FiscalYears element with year
 * children (id, shortLabel, folder) and a Data element with shortName and an encrypted connection
 * string. Load, or the file constructor, fills the document and the emptyFile flag, and most
 * readers return an empty value or zero while that flag is set. CreateFolderXml builds a fresh
 * document from the PARAM table of an open SQL database. Save stamps the root with a hash of its
 * first child before writing the file in Windows-1252. DropDatabase uses the decrypted connection
 * string to drop the catalog it names.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Text;
using System.Xml.Linq;
using Obdalin.Database.Class;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database
{
    public class FolderXml
    {
        /// <summary>
        /// Returned by encryptionKey whenever no key has been set, so documents written and read
        /// without a custom key share this key.
        /// </summary>
        private const string defaultEncryptionKey = "FOLDER_ENCRYPTION_KEY_PLACEHOLDER";
        private string file;
        private XDocument doc;
        /// <summary>
        /// True while no file has been read; readers check it before touching doc.Root, which is
        /// null in a new XDocument.
        /// </summary>
        private bool emptyFile = true;
        private string _encryptionKey = "";
        public string encryptionKey
        {
            // A null or empty assignment falls back to the default constant, so the getter never
            // returns an empty key.
            get {
                if (!string.IsNullOrEmpty(_encryptionKey))
                    return this._encryptionKey; 
                else
                    return defaultEncryptionKey;
            }
            set { _encryptionKey = value; } 
        }

        public FolderXml()
        {
            file = "";
            doc = new XDocument();
            emptyFile = true;
        }

        /// <summary>
        /// Unlike the parameterless constructor, emptyFile here reflects whether the file was
        /// found.
        /// </summary>
        public FolderXml(string file)
        {
            Load(file);
        }

        public bool Load(string file)
        {
            this.file = file;
            // A missing file is not an error: the document is reset to empty and Load returns
            // false. A file that exists but is not well-formed XML makes XDocument.Load throw out
            // of this method.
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
            if (emptyFile == true)
                return false;
            return true;
        }

        public int GetFiscalYearCount()
        {
            if (emptyFile == true)
                return 0;

            // Descendants searches the whole tree, so the first FiscalYears element at any depth
            // is used.
            var children = doc.Root.Descendants("FiscalYears");

            if (children.Count() == 0)
                return 0;

            // The count comes from the stored attribute, not from counting year children; a
            // missing attribute throws here.
            return Convert.ToInt32(children.First().Attribute("count").Value);
        }

        public string GetConnectionString()
        {
            if (emptyFile == true)
                return "";

            var children = doc.Root.Descendants("Data");

            if (children.Count() == 0)
                return "";

            // Decrypts with the current encryptionKey and the fixed salt; CreateFolderXml encrypts
            // with the same pair, so a changed key leaves the stored value unreadable.
            return SQLTools.Decrypt(children.First().Attribute("connectionString").Value, encryptionKey, "ENCRYPTION_SALT_PLACEHOLDER");
        }

        /// <summary>
        /// GetFiscalYearValue
        /// </summary>
        /// <param name="id"></param>
        /// <param name="attribute">shortLabel folder</param>
        /// <returns></returns>
        public string GetFiscalYearValue(int id, string attribute)
        {
            if (emptyFile == true)
                return "";

            var children = doc.Root.Descendants("FiscalYears");

            if (children.Count() == 0)
                return "";

            foreach (XElement node in children.First().Nodes())
            {
                // Ids are compared as strings, so id 3 matches id="3" but not id="03"; the first
                // match wins, and a year missing the requested attribute throws.
                if (node.Attribute("id").Value == id.ToString())
                    return node.Attribute(attribute).Value;
            }

            return "";
        }

        public string[] GetNameOfFiscalYears()
        {
            if (emptyFile == true)
                return null;


            List<string> temp = new List<string>();

            // Takes the root's first node as the year list, which matches the layout
            // CreateFolderXml writes, where FiscalYears is added before Data; unlike the other
            // readers it does not look the element up by name.
            foreach (XElement node in (((XElement)doc.Root.FirstNode).Nodes()))
            {
                temp.Add(node.Attribute("shortLabel").Value);
            }

            return temp.ToArray();
        }

        public bool Save()
        {
            bool result = true;
            try
            {
                // The hash covers only the root's first child (FiscalYears in files built by
                // CreateFolderXml), so changes to Data do not change it.
                XAttribute attr =  new XAttribute("hash", SQLTools.GetHashString(doc.Root.FirstNode.ToString()));
                if (doc.Root.Attribute("hash") == null)
                {
                    doc.Root.Add(attr);
                }
                else
                {
                    // ReplaceAttributes removes every existing root attribute and leaves only the
                    // new hash.
                    doc.Root.ReplaceAttributes(attr);
                }

                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Encoding = System.Text.Encoding.GetEncoding("Windows-1252");

                // Overwrites the file at the path from the last Load; with the parameterless
                // constructor that path is empty, the create call throws, and Save returns false.
                using (XmlWriter xmlWriter = XmlWriter.Create(file, xmlWriterSettings))
                {
                    doc.WriteTo(xmlWriter);
                    xmlWriter.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a document with no root, yields false.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Drop the database
        /// </summary>
        /// <returns></returns>
            public bool DropDatabase()
            {
                bool result = false;
                try
                {
                    SqlConnectionStringBuilder mySqlconnection = new SqlConnectionStringBuilder( GetConnectionString());
                    string dbName = mySqlconnection.InitialCatalog;

                    // A database that is already absent counts as dropped.
                    if (!SQLClass.DatabaseExists(mySqlconnection.ConnectionString, dbName))
                        return true;

                    // Switches to master because the database being dropped cannot be the
                    // connection's current database.
                    mySqlconnection.InitialCatalog = "master";


                    SqlConnection myConnection = new SqlConnection(mySqlconnection.ConnectionString);
                    myConnection.Open();
                    // Single-user mode with immediate rollback disconnects other sessions so the
                    // drop does not fail on open connections; closing brackets are doubled to keep
                    // the bracketed name intact.
                    SqlCommand Command = new SqlCommand(String.Format("alter database [{0}] set single_user with rollback immediate", dbName.Replace("]", "]]")), myConnection);
                    Command.ExecuteNonQuery();

                
                    Command = new SqlCommand(String.Format("DROP DATABASE [{0}];", dbName.Replace("]", "]]")), myConnection);
                    Command.ExecuteNonQuery();

                    // Success is confirmed by checking existence again rather than by the command
                    // results.
                    if (!SQLClass.DatabaseExists(mySqlconnection.ConnectionString, dbName))
                        result = true;
                    else
                        result = false;

                }
                catch (Exception ex)
                {
                    // Connection, SQL or decryption errors all produce false.
                    result = false;
                }

                return result;
            }

        /// <summary>
        /// Get the folder name from the doc folder
        /// </summary>
        /// <returns></returns>
        public string GetFolderName()
        {
            // Descendants never returns null, and FirstOrDefault gives null if there is no Data element.
            if (doc.Root == null)
                return "";
            System.Collections.Generic.IEnumerable<XElement> children = doc.Root.Descendants("Data");
            if (children != null)
            {
                XElement node = children.FirstOrDefault();
                if (node != null)
                {
                    XAttribute attribute = node.Attribute("shortName");
                    if (attribute != null)
                    {
                        return attribute.Value;
                    }
                }
            }
            return "";
        }

        #region Static functions
        /// <summary>
        /// Only SQL connections are handled. Any existing file is backed up to .old, and a new
        /// document is built with FiscalYears first and Data second. When addBookyear is set, each
        /// year is read from PARAM rows keyed BOOKYEARCOUNT, BOOKYEARn.SHORTLABEL and
        /// BOOKYEARn.NAMEARCH. The backup is deleted only after a successful save.
        /// </summary>
        public static bool CreateFolderXml(string file, string connectionString, BrideVio db, int connectionHandle, bool addBookyear = true )
        {
            if (db.TypeOfConnection != "SQL")
                return false;

            // create directory if it doesn't exist
            Directory.CreateDirectory(Path.GetDirectoryName(file));

            // Loading here only sets the path and emptyFile of the new object; its contents are
            // replaced below.
            FolderXml doc = new FolderXml(file);
            Obdalin.Database.Sql.SqlDatabase sqlDatabase = ((Obdalin.Database.Sql.SqlDatabase)db.database);
            int databaseHandle = db._DicoHandle[connectionHandle];

            if (File.Exists(file))
                File.Copy(file, file + ".old", true);

            XElement root = new XElement("ObdalinFolder");

            // fiscalYear
            XElement fiscalYear = new XElement("FiscalYears");
            root.Add(fiscalYear);

            int hTablePARAM = -1;
            // Get data
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(connectionString);
            XElement data = new XElement("Data");
            data.Add(new XAttribute("shortName", sqlDatabase.socShortName));
            // Encrypted with the new object's key, which is the default because none is set on it,
            // and the same salt GetConnectionString decrypts with.
            string encrypt = SQLTools.Encrypt(csb.ConnectionString, doc.encryptionKey, "ENCRYPTION_SALT_PLACEHOLDER");
            data.Add(new XAttribute("connectionString", encrypt));
            root.Add(data);

            if (addBookyear)
            {
                // A non-zero result from GetTableHandle leads to opening the table; if that also
                // fails the method returns false, leaving the existing file and its .old copy in
                // place.
                if (sqlDatabase.GetTableHandle("PARAM", ref hTablePARAM) != 0)
                    if (sqlDatabase.OpenTable(databaseHandle, "PARAM", "PARAM", 2, 1, 0, 2, 4, ref hTablePARAM) != 0)
                        return false;

                int is_found = 0;
                int hindex = 0;
                sqlDatabase.sqlClass.SQLGetIndexHandle(hTablePARAM, "ID", ref hindex);
                string field = "BOOKYEARCOUNT";
                int field_size = field.Length;
                int is_approx = 2;
                int search_mode = 1;
                // Aborts only when Seek reports an error and no row was found.
                if (sqlDatabase.Seek(hindex, field, field_size, search_mode, is_approx, ref is_found) != 0 &&
                    is_found == 0)
                    return false;

                // Each read starts from a fresh 200-space buffer and its length, both passed by
                // reference to GetString.
                string value = "".PadLeft(200, ' ');
                int value_size = value.Length;
                sqlDatabase.GetString(hTablePARAM, "VALUE", ref value, ref value_size, 0);
                // Int32.Parse accepts surrounding whitespace, so padding left in the buffer does
                // not stop the parse; a non-numeric value throws out of this method.
                int bookYearCount = Int32.Parse(value);

                fiscalYear.Add(new XAttribute("count", bookYearCount));

                // Years are numbered from 1: a count of 2 produces ids 1 and 2, reading the
                // BOOKYEAR1.* and BOOKYEAR2.* rows.
                for (int i = 1; i <= bookYearCount; i++)
                {
                    XElement year = new XElement("year");
                    year.Add(new XAttribute("id", i));


                    value = "".PadLeft(200, ' ');
                    value_size = value.Length;
                    field = String.Format("BOOKYEAR{0}.SHORTLABEL", i);
                    field_size = field.Length;
                    sqlDatabase.Seek(hindex, field, field_size, search_mode, is_approx, ref is_found);
                    sqlDatabase.GetString(hTablePARAM, "VALUE", ref value, ref value_size, 0);
                    year.Add(new XAttribute("shortLabel", value.Trim()));

                    value = "".PadLeft(200, ' ');
                    value_size = value.Length;
                    field = String.Format("BOOKYEAR{0}.NAMEARCH", i);
                    field_size = field.Length;
                    sqlDatabase.Seek(hindex, field, field_size, search_mode, is_approx, ref is_found);
                    // When no NAMEARCH row is found the folder defaults to the database's
                    // socShortName.
                    if (is_found == 1)
                        sqlDatabase.GetString(hTablePARAM, "VALUE", ref value, ref value_size, 0);
                    else
                        value = sqlDatabase.socShortName;
                    year.Add(new XAttribute("folder", value.Trim()));

                    fiscalYear.Add(year);
                }
            }


            // A file that existed was loaded into doc, so it is replaced with an empty document
            // before the root is added, since an XDocument holds only one root.
            if(!doc.emptyFile)
                doc.doc = new XDocument();
            doc.doc.Add(root);

            bool saved = doc.Save();

            // On a failed save the .old copy is kept.
            if (saved && File.Exists(file + ".old"))
                File.Delete(file + ".old");

            // The PARAM table is closed at the end; the early returns above leave it open.
            if (hTablePARAM != -1)
                sqlDatabase.CloseTable(hTablePARAM);
            
            return saved;
        }
        #endregion


        /// <summary>
        /// Changes only the in-memory document; Save must be called to persist it. A
        /// case-insensitive shortLabel match either repoints that year to a different folder (true)
        /// or changes nothing when the folder is already the same (false).
        /// </summary>
        public bool AddFiscalYearInXml(string bookYearID, string shortLabel, string folder)
        {
            try
            {
                // Element looks only at direct children of the root, unlike the Descendants
                // lookups elsewhere; a document with no root throws, is caught, and gives false.
                XElement fiscalYear = doc.Root.Element("FiscalYears");
                if (fiscalYear != null)
                {
                    var countAttr = fiscalYear.Attribute("count");

                    foreach(XElement child in fiscalYear.Elements())
                    {
                        if(child.Attribute("shortLabel").Value.Equals(shortLabel, StringComparison.InvariantCultureIgnoreCase))
                        {
                        // The shortLabel already exists, we verify that the database is the same in case of user pottentially mistook a folder for another
                        if(!child.Attribute("folder").Value.Equals(folder, StringComparison.InvariantCultureIgnoreCase))
                        {
                            child.Attribute("folder").Value = folder;
                            return true;
                        }
                            return false;
                        }
                    }

                    // The count attribute is incremented so GetFiscalYearCount stays in step; the
                    // caller's id is not checked for duplicates.
                    if (countAttr == null)
                        fiscalYear.Add(new XAttribute("count", "1"));
                    else
                        countAttr.Value = (Convert.ToInt32(countAttr.Value) + 1).ToString();

                    var year = new XElement("year");
                    year.Add(new XAttribute("id", bookYearID));
                    year.Add(new XAttribute("shortLabel", shortLabel));
                    year.Add(new XAttribute("folder", folder));
                    fiscalYear.Add(year);

                    return true;
                }
            }
            catch(Exception)
            {
                
            }
            // Reached when FiscalYears is missing or an exception occurred, for example a year
            // lacking shortLabel or folder.
            return false;
        }
    }
}
