/*
 * Converts integers to enum values with a fallback, declares two COM-visible data holders, and
 * implements FolderXml, which keeps one XML document describing a folder: a Data element with a
 * short name and an encrypted connection string, and a FiscalYears element listing years.
 * CreateFolderXml builds that document from the PARAM table of a SQL connection and writes it
 * through Save, which stamps a hash on the root and writes in code page 1252. The instance readers
 * work on whatever Load parsed, and most of them use the emptyFile flag set by Load to return
 * empty results when no file was found. DropDatabase uses the decrypted connection string to drop
 * the catalog it names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Obdalin.Database
{
    [ComVisible(false)]
    public static class AdsEnum
    {
    
        /// <summary>
        /// Returns the member of enumType whose underlying value equals value, or null when
        /// enumType is not an enum or value is not a declared member; Enum.IsDefined throws when
        /// the enum's underlying type is not int, so that is a precondition.
        /// </summary>
        public static Enum GetEnumByInt(int value, Type enumType)
        {
            if (enumType.IsEnum && Enum.IsDefined(enumType, value))
            {
                return (Enum)(Enum.ToObject(enumType, value));
            }
            return null;
        }
        /// <summary>
        /// Same lookup, but an undefined value or a non-enum T gives default(T); for an enum T that
        /// is the value 0, whether or not 0 is a declared member.
        /// </summary>
        public static T GetEnumByInt<T>(int value)
        {
            Type typeParameterType = typeof(T);
            if (typeParameterType.IsEnum && Enum.IsDefined(typeParameterType, value))
            {
                return (T)(Enum.ToObject(typeParameterType, value));
            }
            return default(T);
        }
        /// <summary>
        /// Same lookup with a caller-chosen fallback, so an undefined value can be told apart from
        /// a real member that happens to be 0.
        /// </summary>
        public static T GetEnumByInt<T>(int value, T myDefault)
        {
            Type typeParameterType = typeof(T);
            if (typeParameterType.IsEnum && Enum.IsDefined(typeParameterType, value))
            {
                return (T)(Enum.ToObject(typeParameterType, value));
            }
            return myDefault;
        }
    
    }

    /// <summary>
    /// Holds one int followed by seven byte arrays whose marshalled lengths are fixed by SizeConst:
    /// 36 bytes for the first and 16 bytes for each of the other six.
    /// </summary>
    [ComVisible(true)]
    [Guid("207B84F1-1C8E-496C-A3A2-44D83D2509C7")]
    public class MGMT_INSTALL_INFO
    {
        public int ulUserOption;
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 36)]
        public byte[] aucRegisteredOwner;
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
        public byte[] aucVersionStr;
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
        public byte[] aucInstallDate;
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
        public byte[] aucOemCharName;
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
        public byte[] aucAnsiCharName;
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
        public byte[] aucEvalExpireDate;

        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U8, SizeConst = 16)]
        public byte[] aucSerialNumber;
    }

    /// <summary>
    /// Plain holder of thirteen int fields, exposed to COM under the given Guid.
    /// </summary>
    [ComVisible(true)]
    [Guid("FDEF58D4-4DD4-4BED-B40D-F01DDAC26A7B")]
    public class MGMT_CONFIG_MEMORY
    {
        public int ulTotalConfigMem;
        public int ulConnectionMem;
        public int ulWorkAreaMem;
        public int ulTableMem;
        public int ulIndexMem;
        public int ulLockMem;
        public int ulUserBufferMem;
        public int ulTPSHeaderElemMem;
        public int ulTPSVisibilityElemMem;
        public int ulTPSMemoTransElemMem;
        public int ulReceiveEcbMem;
        public int ulSendEcbMem;
        public int ulWorkerThreadMem;
    }

    [ComVisible(true)]
    [Guid("CF50426F-CE89-402D-ADE0-A0B7F5976B3C")]
    public class FolderXml
    {
        /// <summary>
        /// The getter falls back to the built-in default whenever the stored key is null or empty,
        /// so assigning "" restores it; CreateFolderXml encrypts and GetConnectionString decrypts
        /// with this property, so both sides must see the same key.
        /// </summary>
        public string encryptionKey
        {
            get
            {
                if (!string.IsNullOrEmpty(_encryptionKey))
                {
                    return _encryptionKey;
                }
                return defaultEncryptionKey;
            }
            set
            {
                _encryptionKey = value;
            }
        }
        string _encryptionKey = "";
        const string defaultEncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
        private string file;
        private System.Xml.Linq.XDocument doc;
        /// <summary>
        /// True when the last Load found no file, or for a new instance; GetFiscalYearCount,
        /// GetConnectionString, GetFiscalYearValue and GetNameOfFiscalYears check it before
        /// touching doc.Root, which is null in that state.
        /// </summary>
        private bool emptyFile;
        /// <summary>
        /// Leaves a document with no root, so Save on this instance ends in its catch block and
        /// returns false.
        /// </summary>
        public FolderXml()
        {
            this.file = "";
            this.doc = new System.Xml.Linq.XDocument();
            this.emptyFile = true;
        }
        public FolderXml(string file)
        {
            Load(file);
        }

        /// <summary>
        /// The path is stored even when the file does not exist, so a later Save creates it there;
        /// returns true only when the file existed and was parsed, and a malformed file throws out
        /// of XDocument.Load.
        /// </summary>
        public bool Load(string file)
        {
            this.file = file;
            if (System.IO.File.Exists(file))
            {
                // Registers the code-page encodings so a file that declares windows-1252, which
                // Save writes, can be read on runtimes that do not ship those encodings by
                // default.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(file))
                {
                    this.doc = System.Xml.Linq.XDocument.Load(reader);
                    this.emptyFile = false;
                }
            } else
            {
                this.doc = new System.Xml.Linq.XDocument();
                this.emptyFile = true;
            }
            return !this.emptyFile;
        }

        /// <summary>
        /// Only reports whether a file was loaded; neither the content nor the hash attribute
        /// written by Save is checked.
        /// </summary>
        public bool IsXmlValid()
        {
            if(emptyFile)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the count attribute of the first FiscalYears descendant; a missing attribute
        /// throws NullReferenceException and non-numeric text throws FormatException.
        /// </summary>
        public int GetFiscalYearCount()
        {
            if(emptyFile)
            {
                return 0;
            }
            var connStrSelect = doc.Root.Descendants("FiscalYears");
            if(connStrSelect.Count() == 0)
            {
                return 0;
            }
            return Convert.ToInt32(connStrSelect.First().Attribute("count").Value);
        }
        public string GetConnectionString()
        {
            if (emptyFile)
            {
                return "";
            }
            var connStrSelect = doc.Root.Descendants("Data");
            if (connStrSelect.Count() == 0)
            {
                return "";
            }
            // The salt literal must match the one CreateFolderXml passes to Encrypt, or decryption
            // of the stored value fails.
            return Obdalin.Database.Class.SQL.SQLTools.Decrypt(connStrSelect.First().Attribute("connectionString").Value, this.encryptionKey, "ENCRYPTION_SALT_PLACEHOLDER");
        }
        /// <summary>
        /// Compares the id attribute as text with id.ToString(), so an attribute "01" does not
        /// match id 1; the first matching year wins and a missing requested attribute throws
        /// NullReferenceException.
        /// </summary>
        public string GetFiscalYearValue(int id, string attribute)
        {
            if (emptyFile)
            {
                return "";
            }
            var fiscalYearsSelect = doc.Root.Descendants("FiscalYears");
            if (fiscalYearsSelect.Count() == 0)
            {
                return "";
            }
            
            var fiscalYears = fiscalYearsSelect.First().Nodes();
            foreach (System.Xml.Linq.XElement fiscalYear in fiscalYears)
            {
                if (fiscalYear.Attribute("id").Value == id.ToString())
                {
                    return fiscalYear.Attribute(attribute).Value;
                }
            }

            return "";
        }
        public string[] GetNameOfFiscalYears()
        {
            if (emptyFile)
            {
                return null;
            }
            List<string> lst = new List<string>();
            // Takes the root's first child rather than searching by name, which relies on
            // FiscalYears being written before Data, as CreateFolderXml does; labels come back in
            // document order.
            var fiscalYears = ((System.Xml.Linq.XElement)doc.Root.FirstNode).Nodes();
            foreach (System.Xml.Linq.XElement fiscalYear in fiscalYears)
            {
                lst.Add(fiscalYear.Attribute("shortLabel").Value);
            }
            return lst.ToArray();
        }

        public bool Save()
        {
            bool resultat = true;
            try
            {
                // The hash covers only the root's first child, the FiscalYears element as
                // serialized by ToString, so adding a year changes it while changing the Data
                // element does not.
                System.Xml.Linq.XAttribute xAttribute = new System.Xml.Linq.XAttribute("hash", Obdalin.Database.Class.SQL.SQLTools.GetHashString(this.doc.Root.FirstNode.ToString()));
                if (this.doc.Root.Attribute("hash") == null)
                {
                    this.doc.Root.Add(xAttribute);
                }
                else
                {
                    // ReplaceAttributes removes every attribute on the root and leaves only the
                    // new hash.
                    this.doc.Root.ReplaceAttributes(xAttribute);
                }
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                // The code-page provider is used directly here, so this encoding is available even
                // if Load never ran; any failure from here through writing is reported only as a
                // false result.
                settings.Encoding = CodePagesEncodingProvider.Instance.GetEncoding(1252);
                using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(this.file, settings))
                {
                    this.doc.WriteTo(xmlWriter);
                    xmlWriter.Close();
                }
            }
            catch (Exception)
            {
                resultat = false;
            }
            return resultat;
        }

        /// <summary>
        /// Drops the catalog named by InitialCatalog in the decrypted connection string, returning
        /// true when it no longer exists afterwards or did not exist at all, and false on any
        /// exception.
        /// </summary>
        public bool DropDatabase()
        {
            var resultat = false;
            try
            {
                var connStrSelect = GetConnectionString();

                System.Data.SqlClient.SqlConnectionStringBuilder connectionStringBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder(connStrSelect);
                var DB_NAME = connectionStringBuilder.InitialCatalog;
                // Doubling closing brackets keeps the name a single bracketed identifier: a]b
                // becomes [a]]b].
                var quotedName = DB_NAME.Replace("]", "]]");

                if (Obdalin.Database.Class.SQLClass.DatabaseExists(connectionStringBuilder.ConnectionString, DB_NAME))
                {
                    // The connection is switched to master because SQL Server will not drop the
                    // database the current connection is using.
                    connectionStringBuilder.InitialCatalog = "master";
                    System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(connectionStringBuilder.ConnectionString);
                    connection.Open();

                    // Single-user mode with immediate rollback disconnects other sessions and
                    // rolls back their open transactions, so the DROP is not refused for a
                    // database in use.
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(string.Format("alter database [{0}] set single_user with rollback immediate", quotedName), connection);
                    command.ExecuteNonQuery();

                    command = new System.Data.SqlClient.SqlCommand(string.Format("DROP DATABASE [{0}];", quotedName), connection);
                    command.ExecuteNonQuery();

                    // The builder now points at master, so the database name is passed explicitly
                    // for the re-check.
                    if (Obdalin.Database.Class.SQLClass.DatabaseExists(connectionStringBuilder.ConnectionString, DB_NAME))
                    {
                        resultat = false;
                    }
                    else
                    {
                        resultat = true;
                    }
                }
                else
                {
                    resultat = true;
                }
            }
            catch (Exception)
            {
                resultat = false;
            }

            return resultat;
        }
        public string GetFolderName()
        {
            // Unlike the other readers this does not test emptyFile; an unloaded document has no
            // root, so the null-conditional yields "" instead, while a root with no Data
            // descendant makes First throw InvalidOperationException.
            var result = doc.Root?.Descendants("Data");
            if(result != null)
            {
                var firstNode = result.First();
                if(firstNode != null)
                {
                    var folderAttribute = firstNode.Attribute("shortName");
                    if(folderAttribute != null)
                    {
                        return folderAttribute.Value;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Returns false for any connection other than SQL; the previous file is copied to file.old
        /// before rebuilding and that copy is removed only after Save succeeds, so a failed save
        /// leaves the backup beside the target.
        /// </summary>
        public static bool CreateFolderXml(string file, string connectionString, BrideVio db, int connectionHandle, bool addBookyear = true)
        {
            if(db.TypeOfConnection != "SQL")
            {
                return false;
            }
            // The path must contain a directory part: GetDirectoryName gives "" or null for a bare
            // file name, and CreateDirectory throws for either.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));

            // Loading through the constructor records the target path for Save and sets emptyFile
            // from whether the file already existed.
            FolderXml fd = new FolderXml(file);
            var sql = (Obdalin.Database.Sql.SqlDatabase)db.database;
            // Translates the caller's connectionHandle through db._DicoHandle into the handle
            // OpenTable expects; an unknown handle throws KeyNotFoundException.
            int sqlConn = db._DicoHandle[connectionHandle];
            if (System.IO.File.Exists(file))
            {
                System.IO.File.Copy(file, file + ".old", true);
            }
            var result = new System.Xml.Linq.XElement("ObdalinFolder");
            var fiscalYears = new System.Xml.Linq.XElement("FiscalYears");
            // FiscalYears is added before Data so it becomes the root's first child, which
            // GetNameOfFiscalYears and the hash in Save rely on.
            result.Add(fiscalYears);
            int hTable = -1;

            System.Data.SqlClient.SqlConnectionStringBuilder connectionStringBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder(connectionString);
            var data = new System.Xml.Linq.XElement("Data");
            data.Add(new System.Xml.Linq.XAttribute("shortName", sql.socShortName));
            string encryptedConnection = Obdalin.Database.Class.SQL.SQLTools.Encrypt(connectionStringBuilder.ConnectionString, fd.encryptionKey, "ENCRYPTION_SALT_PLACEHOLDER");
            data.Add(new System.Xml.Linq.XAttribute("connectionString", encryptedConnection));

            result.Add(data);
            if (addBookyear)
            {
                // An existing handle for PARAM is tried first and the table is opened only when
                // that lookup fails; the method gives up only if both fail.
                if (sql.GetTableHandle("PARAM", ref hTable) != 0 && sql.OpenTable(sqlConn, "PARAM", "PARAM", 2, 1, 0, 2, 4, ref hTable) != 0)
                {
                    return false;
                }

                int myRecordsExists = 0;
                int hIndex = 0;
                sql.sqlClass.SQLGetIndexHandle(hTable, "ID", ref hIndex);

                string sKeyVal = "BOOKYEARCOUNT";
                int sKeyLen = sKeyVal.Length;
                int eLockType = 2;
                int wbLockType = 1;
                // Positions the ID index on the BOOKYEARCOUNT record; a non-zero result or a
                // missing record ends the method with false.
                if (sql.Seek(hIndex, sKeyVal, sKeyLen, wbLockType, eLockType, ref myRecordsExists) != 0 || myRecordsExists == 0)
                {
                    return false;
                }
                // The 200-space buffer sets the capacity passed in pLen for GetString to fill.
                String pVal = "".PadLeft(200, ' ');
                int pLen = pVal.Length;
                sql.GetString(hTable, "VALUE", ref pVal, ref pLen, 0);
                // int.Parse throws FormatException for non-numeric text, and there is no catch
                // here, so that exception leaves CreateFolderXml.
                int bookyearcount = int.Parse(pVal);
                fiscalYears.Add(new System.Xml.Linq.XAttribute("count", bookyearcount));
                // Year ids run from 1 to the count, so a count of 3 reads BOOKYEAR1, BOOKYEAR2 and
                // BOOKYEAR3 keys and writes three year elements.
                for (int iBy = 1; iBy <= bookyearcount; iBy++)
                {
                    var baseElement = new System.Xml.Linq.XElement("year");
                    baseElement.Add(new System.Xml.Linq.XAttribute("id", iBy));

                    // Each read starts from a fresh buffer of the same 200-character capacity.
                    pVal = "".PadLeft(200, ' ');
                    pLen = pVal.Length;
                    sKeyVal = $"BOOKYEAR{iBy}.SHORTLABEL";
                    sKeyLen = sKeyVal.Length;
                    sql.Seek(hIndex, sKeyVal, sKeyLen, wbLockType, eLockType, ref myRecordsExists);
                    sql.GetString(hTable, "VALUE", ref pVal, ref pLen, 0);
                    baseElement.Add(new System.Xml.Linq.XAttribute("shortLabel", pVal.Trim()));

                    pVal = "".PadLeft(200, ' ');
                    pLen = pVal.Length;
                    sKeyVal = $"BOOKYEAR{iBy}.NAMEARCH";
                    sKeyLen = sKeyVal.Length;
                    sql.Seek(hIndex, sKeyVal, sKeyLen, wbLockType, eLockType, ref myRecordsExists);
                    // NAMEARCH is optional: when no record is found the year's folder falls back
                    // to sql.socShortName.
                    if (myRecordsExists == 1)
                    {
                        sql.GetString(hTable, "VALUE", ref pVal, ref pLen, 0);
                        baseElement.Add(new System.Xml.Linq.XAttribute("folder", pVal.Trim()));

                    }
                    else
                    {
                        baseElement.Add(new System.Xml.Linq.XAttribute("folder", sql.socShortName.Trim()));
                    }
                    fiscalYears.Add(baseElement);
                }

            }
            // An XDocument accepts only one root element, so a document parsed from an existing
            // file is replaced before the new root is added.
            if(!fd.emptyFile)
            {
                fd.doc = new System.Xml.Linq.XDocument();
            }
            fd.doc.Add(result);
            bool saved = fd.Save();

            if (saved && System.IO.File.Exists(file + ".old"))
            {
                System.IO.File.Delete(file + ".old");
            }
            // The table is closed at the end; the early returns above leave it open.
            if (hTable != -1)
            {
                sql.CloseTable(hTable);
            }
            return saved;
        }

        /// <summary>
        /// Years are matched by shortLabel, ignoring case: a match with a different folder is
        /// updated and gives true, a match with the same folder gives false, and otherwise the
        /// count attribute is created as "1" or incremented (for example "2" becomes "3") and a new
        /// year is appended. The change stays in memory until Save is called.
        /// </summary>
        public bool AddFiscalYearInXml(string bookYearID, string shortLabel, string folder)
        {
            try
            {
                // Element looks only at direct children of the root, whereas the readers search
                // all descendants.
                var fy = doc.Root.Element("FiscalYears");
                if (fy != null)
                {
                    var attCount = fy.Attribute("count");
                    foreach (var elem in fy.Elements())
                    {
                        // A year element without a shortLabel attribute throws here, and the catch
                        // turns that into a false result.
                        if ((elem.Attribute("shortLabel").Value).Equals(shortLabel, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (!(elem.Attribute("folder").Value).Equals(folder, StringComparison.InvariantCultureIgnoreCase))
                            {
                                elem.Attribute("folder").Value = folder;
                                return true;
                            }
                            return false;
                        }
                    }
                    if (attCount == null)
                    {
                        fy.Add(new System.Xml.Linq.XAttribute("count", "1"));
                    }
                    else
                    {
                        attCount.Value = (Convert.ToInt32(attCount.Value) + 1).ToString();
                    }
                    var baseElement = new System.Xml.Linq.XElement("year");
                    // bookYearID is not checked against existing ids; only shortLabel identifies
                    // an existing year.
                    baseElement.Add(new System.Xml.Linq.XAttribute("id", bookYearID));
                    baseElement.Add(new System.Xml.Linq.XAttribute("shortLabel", shortLabel));
                    baseElement.Add(new System.Xml.Linq.XAttribute("folder", folder));
                    fy.Add(baseElement);
                    return true;
                }
            }catch(Exception)
            {
                
            }
                
            return false;
        }
    }
}
