/*
 * Builds a password-protected backup archive of one folder (BKFolder). It clones the source data
 * into a temporary SQL Server database through an embedded T-SQL script, then fills a working
 * directory with that database's .bak file, table scripts for the "r" and "x" schemas, JSON-lines
 * exports of file entries, labels, images and preferences, and a signature XML, and zips that
 * directory to every path in BackupPaths. Physical files from disk are copied into the working
 * directory by kind, split into zip packages of about 10 MiB and kept beside the licence data;
 * Perform returns their paths. Callers must set Connection, BKFolder, FolderSignature,
 * GlobalDatabaseName and ZipPwd before Perform, which calls the other methods in a fixed order
 * while they share counters and collected entry sets. When ProcessId.IsNotSet() is true, a static
 * flag and timer refuse a new run for 11 seconds after the previous one ends.
 */
using log4net;
using Microsoft.SqlServer.Management.Smo;
using ServiceStack.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    public class BackupFolder
    {
        #region Properties

        /// <summary>
        /// Identifies the process whose progress UpdateProgress reports; when ProcessId.IsNotSet()
        /// is true the run is throttled through available and STimer instead.
        /// </summary>
        public Guid ProcessId;

        /// <summary>
        /// Shared by all instances: a throttled Perform sets it false at its end and STimer_Elapsed
        /// sets it back to true, so a second throttled Perform within the delay throws
        /// BackupDelayTimeException.
        /// </summary>
        private static bool available = true;
        /// <summary>
        /// Throttle delay in milliseconds (11 seconds), used as the interval of STimer.
        /// </summary>
        private const int SLEEP_AFTER_BACKUP_DELAY = 11000;

        /// <summary>
        /// Static and shared by every instance; started after a throttled Perform and stopped by
        /// its own Elapsed handler, so it fires once per run.
        /// </summary>
        private static readonly Timer STimer = new Timer();

        /// <summary>
        /// Partial resource name of the embedded T-SQL script that fills the temporary database;
        /// CreateSriptContent replaces its placeholders.
        /// </summary>
        private const string script_file = "Cfg.BackupFolder.sql";
        /// <summary>
        /// Size threshold in bytes for one physical-file package: 10485760 = 10 × 1024 × 1024.
        /// CalculateAndZip closes a package when its running total reaches this value.
        /// </summary>
        private const long MaxSplitingSize = 10485760;

        /// <summary>
        /// Folder being backed up; its Id, Code, Licence and related codes name the source
        /// directories, script parameters and signature fields, so it must be set before Perform.
        /// </summary>
        public OM.Global.Folder BKFolder;

        private static ILog log = LogManager.GetLogger(typeof(BackupFolder));

        /// <summary>
        /// T-SQL text built by CreateSriptContent and executed by CloneDBSource.
        /// </summary>
        private string sql_script = string.Empty;

        /// <summary>
        /// Every archive target; the finished working directory is zipped to each. The first entry
        /// also sets where the working directory goes and gives the base name of the package files.
        /// </summary>
        private List<string> BackupPaths;
        private string _backup_main_path;

        public ConnectionOM Connection;
        /// <summary>
        /// GlobalDatabaseName fills the GlobalDB placeholder of the script; ZipPwd is passed to
        /// every ArchiveUtility.Zip call, for both the main archives and the physical packages.
        /// </summary>
        public string GlobalDatabaseName, ZipPwd;
        /// <summary>
        /// Must be assigned before Perform; InitSignatureInfo fills its fields in place and the
        /// template serialises it into Signature.xml.
        /// </summary>
        public BackupFolderSignature FolderSignature;

        /// <summary>
        /// Name from DatabaseUtility.GenerateTempDatabaseUniqueName with prefix "backup_temp"; it
        /// names both the temporary database and the working directory.
        /// </summary>
        private string temp_db;
        private string _app_version_full;

        /// <summary>
        /// Cleanup flags read by the catch block of Perform. Each is set only once its resource
        /// (temporary database, working directory, package directory) exists, so an earlier failure
        /// does not try to remove something that was never created.
        /// </summary>
        private bool _temdbCreated, _temfolderCreated, _temphysicalCreated;

        /// <summary>
        /// PhysicalFiles subdirectory of the working directory. Physical files are gathered here
        /// before being split into packages, and it is removed afterwards.
        /// </summary>
        private string _physicalFilePath;

        /// <summary>
        /// Entries with IType "F" kept during the export passes; the physical collectors copy only
        /// disk files whose name without extension equals one of these Ids. The licence and global
        /// sets are filled only for an admin run with global files selected.
        /// </summary>
        private HashSet<OM.Global.FileEntry> _globalFiles;
        private HashSet<OM.Global.DirectoryEntry> _licenceDirectories;
        private HashSet<OM.Global.FileEntry> _licenceFiles;
        private HashSet<OM.DirectoryEntry> _folderDirectories;
        private HashSet<OM.FileEntry> _folderFiles;

        /// <summary>
        /// _line counts records in the current export chunk and is shared by the FileEntry and
        /// Preference exports. _fileNumber and _preferenceNumber number the output files and keep
        /// growing across the passes that share them.
        /// </summary>
        private bool _isAdmin;
        private int _line, _fileNumber, _preferenceNumber;
        /// <summary>
        /// JSON lines not yet written to disk; WriteFileEntryContent and WritePreferenceContent
        /// write and clear them. They start null, which string concatenation treats as empty.
        /// </summary>
        private string _fileEntry_Content, _preference_Content;
        /// <summary>
        /// Selection flags from the constructor that choose which physical files and file-entry
        /// exports go into the backup.
        /// </summary>
        private bool _bkFolderFile, _bkInvoicingFile, _bkVIFile, _bkGlobalFile;

        /// <summary>
        /// Entries returned by Beam.BmFileEntry.GetVIFiles; they are packaged separately under VI
        /// and left out of the folder Data files.
        /// </summary>
        private List<OM.FileEntry> _VIFiles;
        /// <summary>
        /// Full paths of the package zips created by CalculateAndZip; they are listed in the
        /// signature and returned by Perform.
        /// </summary>
        private readonly List<string> _physicalFiles;

        /// <summary>
        /// Timestamped package directory (yyyyMMddHHmmss) under the licence Backups/Physical
        /// directory. It holds the packages after the run and is deleted by Perform's catch block
        /// on failure; it stays null when there are no physical files.
        /// </summary>
        private string _name_time;

        /// <summary>
        /// Source database as seen through SMO, cached by the first BackupExtraSchema call and
        /// reused for the second schema.
        /// </summary>
        private Database _db;

        /// <summary>
        /// When true, each data query switches DALEngine's current context to a shared connection
        /// on Connection.DatabaseName for that query only.
        /// </summary>
        public bool IsWala = false;
        #endregion Properties

        /// <summary>
        /// Copies the selection flags, creates empty entry sets and picks the working name. paths
        /// must not be empty, because First() throws InvalidOperationException on an empty list.
        /// </summary>
        public BackupFolder(string version, bool isAdmin, List<string> paths, 
            bool isFolderFile, bool isInvoicingFile, bool isVIFile, bool isGlobalFile)
        {
            this.BackupPaths = paths;
            _backup_main_path = BackupPaths.First();
            temp_db = DatabaseUtility.GenerateTempDatabaseUniqueName("backup_temp");

            if (ProcessId.IsNotSet())
            {
                STimer.Interval = SLEEP_AFTER_BACKUP_DELAY;
                STimer.Elapsed += STimer_Elapsed;
            }

            this._app_version_full = version;

            this._licenceDirectories = new HashSet<OM.Global.DirectoryEntry>();
            this._licenceFiles = new HashSet<OM.Global.FileEntry>();
            this._folderDirectories = new HashSet<OM.DirectoryEntry>();
            this._folderFiles = new HashSet<OM.FileEntry>();
            this._globalFiles = new HashSet<OM.Global.FileEntry>();
            this._isAdmin = isAdmin;
            this._bkFolderFile = isFolderFile;
            this._bkInvoicingFile = isInvoicingFile;
            this._bkVIFile = isVIFile;
            this._bkGlobalFile = isGlobalFile;
            this._physicalFiles = new List<string> { };
            this._db = null;
        }

        /// <summary>
        /// Ends the throttle window: it allows throttled runs again and stops the timer so that it
        /// does not keep firing every interval.
        /// </summary>
        private void STimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            available = true;
            STimer.Stop();
        }

        /// <summary>
        /// Runs the whole backup and returns the paths of the physical package zips, which is empty
        /// when no physical file was found. Order matters: Backup.bak must exist before the
        /// signature hashes it, and the packages must exist before the signature lists them, so the
        /// signature is produced last before archiving. Progress goes from 10 to 90 percent, and
        /// any exception triggers cleanup and is rethrown.
        /// </summary>
        public List<string> Perform()
        {
            string _zip_directory = string.Empty;
            try
            {
                // A throttled run is refused while the delay of the previous throttled run is
                // still counting.
                if (ProcessId.IsNotSet() && !available)
                    throw new BackupDelayTimeException();

                log.InfoFormat("Launched folder backup process on connection = {0}", this.Connection.ConnectionString);
                this.CloneDBSource();
                UpdateProgress(10);

                // The working directory sits beside the first archive path and is named after the
                // temporary database. For example, a first path of Out\b.zip with temp_db T gives
                // Out\T.
                _zip_directory = Path.Combine(Path.GetDirectoryName(_backup_main_path), temp_db);

                CreateContentFolder(_zip_directory);
                UpdateProgress(20);

                // ...finaly we add SQL supports
                // schemas
                BackupExtraSchema(_zip_directory, "r");
                // Both schemas are scripted from the source database on Connection, not from the
                // temporary copy; a schema that does not exist is skipped.
                BackupExtraSchema(_zip_directory, "x");
                UpdateProgress(30);

                // create the FileEntry files
                if (_bkFolderFile || _bkInvoicingFile || _bkVIFile || _bkGlobalFile)
                    CreateFileEntryData(_zip_directory);
                UpdateProgress(40);

                // containing the PhysicalFiles
                CreateZipPhysicalFiles(_zip_directory);
                UpdateProgress(50);


                // create the Preference.txt
                CreatePreferenceData(_zip_directory);
                UpdateProgress(60);

                // ... and create the signature file as the last content to produce
                this.CreateSignatureFile(_zip_directory);

                // Every target receives a zip of the same working directory, protected with
                // ZipPwd.
                foreach (string path in BackupPaths)
                    ArchiveUtility.Zip(_zip_directory, path, ZipPwd, true);

                UpdateProgress(70);

                log.InfoFormat("Dropping temp database = {0}", this.temp_db);
                // The temporary database can go once archiving is done, because Backup.bak inside
                // the archives already holds its data.
                DatabaseUtility.DropDatabase(this.Connection.ConnectionString, this.temp_db);

                UpdateProgress(80);

                log.InfoFormat("Deleting directory {0}", _zip_directory);
                Directory.Delete(_zip_directory, true);

                UpdateProgress(90);

                // Starts the throttle window only after a successful run; a failed run leaves
                // available unchanged.
                if (ProcessId.IsNotSet())
                {
                    available = false;
                    STimer.Start();
                }

                return _physicalFiles;

            }
            catch 
            {
                // Removes only what the flags say was created. _zip_directory may still be empty
                // if the failure came before it was computed, and in that case _temfolderCreated
                // is false. _name_time is the package directory, so partial packages are removed
                // as well.
                if (_temdbCreated) DatabaseUtility.DropDatabase(Connection.ConnectionString, temp_db);
                if (_temfolderCreated) DALUtility.DeleteDirectory(_zip_directory);
                if (_temphysicalCreated) DALUtility.DeleteDirectory(_name_time);
                throw;
            }
        }

        /// <summary>
        /// Recreates the temporary database from scratch and fills it by running the parameterised
        /// embedded script against the server of Connection.
        /// </summary>
        private void CloneDBSource()
        {
            try
            {
                // Drops any database that already holds the name, so CreateDatabase always starts
                // empty.
                DatabaseUtility.DropDatabase(this.Connection.ConnectionString, this.temp_db);
                DatabaseUtility.CreateDatabase(this.Connection.ConnectionString, this.temp_db);
                // Set right after creation, so Perform's cleanup drops the database even when the
                // script then fails.
                _temdbCreated = true;
                this.CreateSriptContent();
                DatabaseUtility.ExecuteBatchQuery(this.Connection.ConnectionString, this.sql_script, true, "", "");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Writes the SQL Server backup of the temporary database into the working directory as
        /// Backup.bak. The existing archive at the first path is deleted first; the other target
        /// paths are not touched here.
        /// </summary>
        private void CreateContentFolder(string basedir)
        {
            if (File.Exists(_backup_main_path))
            {
                log.InfoFormat("Deleting file = {0}", _backup_main_path);
                File.Delete(_backup_main_path );
            }

            log.InfoFormat("Creating output directory: {0}", basedir);

            if (!Directory.Exists(basedir))
                Directory.CreateDirectory(basedir);

            // Set even when the directory already existed, so cleanup after a failure deletes it
            // either way.
            _temfolderCreated = true;

            string backup_file = Path.Combine(basedir, "Backup.bak");

            log.InfoFormat("Creating MS SQL backup of database {0} to file {1}", temp_db, backup_file);

            DatabaseUtility.BackupDatabase(this.Connection.ConnectionString, temp_db, backup_file);
        }

        /// <summary>
        /// Loads the embedded script and fills four placeholders: GlobalDB with GlobalDatabaseName,
        /// RootDB with the database of Connection, TempDatabaseName with temp_db and TargetFolder
        /// with the Id of BKFolder. BKFolder and Connection must be set, or this throws.
        /// </summary>
        private void CreateSriptContent()
        {
            try
            {
                log.Info("Executing backup T-SQL batch");
                this.sql_script = ResourceUtility.GetResourceFromPartialName(script_file);
                this.sql_script = ResourceUtility.SetValueToScript(this.sql_script, "GlobalDB", this.GlobalDatabaseName);
                this.sql_script = ResourceUtility.SetValueToScript(this.sql_script, "RootDB", this.Connection.DatabaseName);
                this.sql_script = ResourceUtility.SetValueToScript(this.sql_script, "TempDatabaseName", this.temp_db);
                this.sql_script = ResourceUtility.SetValueToScript(this.sql_script, "TargetFolder", this.BKFolder.Id.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Fills FolderSignature from BKFolder and the environment. The hash covers Backup.bak, so
        /// this must run after CreateContentFolder. Language and Currency are required and raise an
        /// Exception with a message when null; Currency2 is optional and leaves CurrencyAlt
        /// unchanged when null.
        /// </summary>
        private void InitSignatureInfo(string backup_file_path)
        {
            try
            {
                FolderSignature.DateTime = DateTime.Now;

                FolderSignature.DataFileName = "Backup.bak";
                FolderSignature.DataFileHash = Encryptor.GetFileMd5Hash(backup_file_path);

                FolderSignature.Root = new Structs.GuidCodePair()
                {
                    Id = BKFolder.Root.Id,
                    Code = BKFolder.Root.Code
                };

                FolderSignature.Folder = new Structs.GuidCodeNameSignatureSignatureOriginal()
                {
                    Id = BKFolder.Id,
                    Code = BKFolder.Code,
                    Name = BKFolder.Name,
                    Signature = BKFolder.Signature,
                    SignatureOriginal = BKFolder.SignatureOriginal
                };

                FolderSignature.Licence = new Structs.GuidCodeNameTriple()
                {
                    Id = BKFolder.Licence.Id,
                    Code = BKFolder.Licence.Code,
                    Edition = BKFolder.Licence.Edition
                };

                if (BKFolder.Language == null)
                    throw new Exception("Language of folder not found");
                FolderSignature.FolderLanguage = BKFolder.Language.Code;

                if (BKFolder.Currency == null)
                    throw new Exception("Currency of folder not found");
                FolderSignature.Currency = BKFolder.Currency.Code;

                if (BKFolder.Currency2 != null)
                    FolderSignature.CurrencyAlt = BKFolder.Currency2.Code;

                FolderSignature.FolderLegislationCountry = BKFolder.LegislationCountry.Code;

                FolderSignature.MachineName = System.Environment.MachineName;

                // The global database and server names come from DALEngine.Connection, parsed by
                // ConnectionSettings.FromString, not from the Connection field.
                ConnectionOM conOm = ConnectionSettings.FromString(DALEngine.Connection);
                FolderSignature.GlobalDbName = conOm.DatabaseName;
                FolderSignature.ServerName = conOm.ServerName;

                // Only the last segment of the package directory (its yyyyMMddHHmmss name) is
                // stored. It is null when no packages were made, because _name_time stays null and
                // Path.GetFileName returns null for null.
                FolderSignature.PhysicalDirectory = System.IO.Path.GetFileName(_name_time);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Writes Signature.xml into the working directory from FolderSignature, the application
        /// version and the list of package zips, so it must run after CreateZipPhysicalFiles.
        /// </summary>
        private void CreateSignatureFile(string baseDir)
        {
            try
            {
                string backup_file_path = Path.Combine(baseDir, "Backup.bak");

                this.InitSignatureInfo(backup_file_path);

                string signature_file_path = Path.Combine(baseDir, "Signature.xml");

                log.InfoFormat("Generating XML signature to: {0}", signature_file_path);
                BackupSignatureTemplate template = new BackupSignatureTemplate(this.FolderSignature, this._app_version_full);

                template.Create(this._physicalFiles)
                    .Save(signature_file_path);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Exports the folder's file entries, labels and entity images. Licence and global file
        /// entries are added only for an admin run with global files selected. The three file-entry
        /// passes share _fileEntry_Content, _line and _fileNumber, so the numbering of
        /// FileEntry1.txt, FileEntry2.txt and so on continues across passes.
        /// </summary>
        private void CreateFileEntryData(string basedir)
        {
            this.CollectFolderFileEntries(basedir);
            this.CollectFolderFileEntryLabel(basedir);
            this.CollectFolderEntityImage(basedir);

            if (_isAdmin && _bkGlobalFile)
            {
                this.CollectLicenceFileEntries(basedir);
                this.CollectGlobalFileEntries(basedir);
            }
        }

        /// <summary>
        /// Reads all base entries, converts each with Transformer.TransferData and appends it as
        /// one JSON line. Every 1000 lines are flushed to the next FileEntryN.txt, and the
        /// remainder is flushed at the end. For example, 2500 entries give FileEntry1 and
        /// FileEntry2 with 1000 lines each and FileEntry3 with 500.
        /// </summary>
        private void CollectFolderFileEntries(string baseDir)
        {
            try
            {
                Models.FileEntry fileEntry = null;

                // JsConfig.IncludeNullValues is a global ServiceStack setting: with true, null
                // properties appear in every serialised line, and nothing here sets it back.
                JsConfig.IncludeNullValues = true;

                if (this.IsWala)
                {
                    // Must be restored
                    DALEngine.CurrentContext.SetSharedConnection(this.Connection.DatabaseName);
                    DALEngine.CurrentContext.ActiveSharedConnection(true);
                }

                IList<BaseEntry> data = Beam.BmBaseEntry.GetAll();
                // Deactivates right after the query so that later calls use the default
                // connection; the finally block repeats this in case the query throws.
                DALEngine.CurrentContext.ActiveSharedConnection(false);

                // A null result writes nothing, while an empty list still reaches the final flush
                // and writes an empty FileEntry file.
                if (data == null)
                    return;

                for (int i = 0; i < data.Count; i++)
                {
                    // Only IType "F" entries are cast to OM.FileEntry and kept for the physical
                    // pass; other entries are exported but not kept.
                    if (data[i].IType == "F")
                        _folderFiles.Add((OM.FileEntry)data[i]);
                    fileEntry = Transformer.TransferData(data[i]);
                    this._fileEntry_Content += JsonSerializer.SerializeToString(fileEntry);
                    this._fileEntry_Content += System.Environment.NewLine;

                    this._line++;
                    if (this._line == 1000)
                    {
                        WriteFileEntryContent(baseDir);
                        this._line = 0;
                    }
                }
                // Flushes the remainder. When the count is an exact multiple of 1000, this writes
                // an empty file after the last full one.
                WriteFileEntryContent(baseDir);
                this._line = 0;
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }
        /// <summary>
        /// Same chunking as the file entries but with local counters, producing
        /// FileEntry_Label1.txt, FileEntry_Label2.txt and so on; nothing is written when there are
        /// no labels.
        /// </summary>
        private void CollectFolderFileEntryLabel(string baseDir)
        {
            try
            {
                Models.FileEntry_Label fileLabel = null;

                JsConfig.IncludeNullValues = true;

                string content = string.Empty;
                int line = 0;
                int number = 0;

                if (this.IsWala)
                {
                    // Must be restored
                    DALEngine.CurrentContext.SetSharedConnection(this.Connection.DatabaseName);
                    DALEngine.CurrentContext.ActiveSharedConnection(true);
                }

                IList<FileEntry_Label> data = Beam.BmFileEntryLabel.GetAll();
                DALEngine.CurrentContext.ActiveSharedConnection(false);

                if (data.IsNULLOrEmpty())
                    return;

                foreach (var lbl in data)
                {
                    fileLabel = Transformer.TransferData(lbl);
                    content += JsonSerializer.SerializeToString(fileLabel);
                    content += System.Environment.NewLine;
                    line++;

                    if (line == 1000)
                    {
                        // ++number increments before use, so numbering starts at 1.
                        File.WriteAllText(Path.Combine(baseDir, String.Format("{0}{1}.txt", "FileEntry_Label", ++number)), content);
                        content = string.Empty;
                        line = 0;
                    }
                }
                File.WriteAllText(Path.Combine(baseDir, String.Format("{0}{1}.txt", "FileEntry_Label", ++number)), content);
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }
        /// <summary>
        /// Same pattern for entity images, written to EntityImage1.txt, EntityImage2.txt and so on;
        /// nothing is written when the list is null or empty.
        /// </summary>
        private void CollectFolderEntityImage(string baseDir)
        {
            try
            {
                Models.EntityImage entityImage = null;

                JsConfig.IncludeNullValues = true;

                string content = string.Empty;
                int line = 0;
                int number = 0;

                if (this.IsWala)
                {
                    // Must be restored
                    DALEngine.CurrentContext.SetSharedConnection(this.Connection.DatabaseName);
                    DALEngine.CurrentContext.ActiveSharedConnection(true);
                }

                IList<EntityImage> data = Beam.BmEntityImage.GetAll();
                DALEngine.CurrentContext.ActiveSharedConnection(false);

                if (data.IsNULLOrEmpty())
                    return;

                foreach (var i in data)
                {
                    entityImage = Transformer.TransferData(i);
                    content += JsonSerializer.SerializeToString(entityImage);
                    content += System.Environment.NewLine;
                    line++;

                    if (line == 1000)
                    {
                        File.WriteAllText(Path.Combine(baseDir, String.Format("{0}{1}.txt", "EntityImage", ++number)), content);
                        content = string.Empty;
                        line = 0;
                    }
                }
                File.WriteAllText(Path.Combine(baseDir, String.Format("{0}{1}.txt", "EntityImage", ++number)), content);
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// Exports the file entries of BKFolder's licence, looked up by Licence_Id, into the shared
        /// FileEntry sequence after the folder entries. IType "F" entries are kept in _licenceFiles
        /// for CollectPhysicalLicense.
        /// </summary>
        private void CollectLicenceFileEntries(string baseDir)
        {
            try
            {
                Models.FileEntry fileEntry = null;

                JsConfig.IncludeNullValues = true;

                if (this.IsWala)
                {
                    // Must be restored
                    DALEngine.CurrentContext.SetSharedConnection(this.Connection.DatabaseName);
                    DALEngine.CurrentContext.ActiveSharedConnection(true);
                }

                var list = Beam.BmGlobalBaseEntry.GetLicenceFiles(this.BKFolder.Licence_Id);
                DALEngine.CurrentContext.ActiveSharedConnection(false);

                if (list.IsNULLOrEmpty())
                    return;

                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].IType == "F")
                        _licenceFiles.Add((OM.Global.FileEntry)list[i]);
                    fileEntry = Transformer.TransferData(list[i]);

                    this._fileEntry_Content += JsonSerializer.SerializeToString(fileEntry);
                    this._fileEntry_Content += System.Environment.NewLine;

                    this._line++;
                    if(this._line == 1000)
                    {
                        WriteFileEntryContent(baseDir);
                        this._line = 0;
                    }
                }
                WriteFileEntryContent(baseDir);
                this._line = 0;
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// Same for global file entries, which follow the licence ones in the sequence; IType "F"
        /// entries go to _globalFiles for CollectPhysicalGlobal.
        /// </summary>
        private void CollectGlobalFileEntries(string baseDir)
        {
            try
            {
                Models.FileEntry fileEntry = null;

                JsConfig.IncludeNullValues = true;

                if (this.IsWala)
                {
                    // Must be restored
                    DALEngine.CurrentContext.SetSharedConnection(this.Connection.DatabaseName);
                    DALEngine.CurrentContext.ActiveSharedConnection(true);
                }

                var list = Beam.BmGlobalBaseEntry.GetGlobalFiles();
                DALEngine.CurrentContext.ActiveSharedConnection(false);

                if (list.IsNULLOrEmpty())
                    return;

                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].IType == "F")
                        _globalFiles.Add((OM.Global.FileEntry)list[i]);
                    fileEntry = Transformer.TransferData(list[i]);

                    this._fileEntry_Content += JsonSerializer.SerializeToString(fileEntry);
                    this._fileEntry_Content += System.Environment.NewLine;

                    this._line++;
                    if (this._line == 1000)
                    {
                        WriteFileEntryContent(baseDir);
                        this._line = 0;
                    }
                }
                WriteFileEntryContent(baseDir);
                this._line = 0;
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }
        /// <summary>
        /// Writes the pending file-entry lines to the next FileEntryN.txt and clears the buffer.
        /// _fileNumber is incremented first, so the first file is FileEntry1.txt.
        /// </summary>
        private void WriteFileEntryContent(string basedir)
        {
            File.WriteAllText(Path.Combine(basedir, String.Format("{0}{1}.txt", "FileEntry", ++_fileNumber)), this._fileEntry_Content);
            this._fileEntry_Content = string.Empty;
        }
        private void WritePreferenceContent(string basedir)
        {
            File.WriteAllText(Path.Combine(basedir, String.Format("{0}{1}.txt", "Preference", ++_preferenceNumber)), this._preference_Content);
            this._preference_Content = string.Empty;
        }
        /// <summary>
        /// Resets the shared line counter, exports the preferences, then writes once more. After
        /// PreferenceFromLocal has flushed its last chunk, this write adds one more Preference file
        /// with whatever is still pending; if PreferenceFromLocal returned early, it is the only
        /// Preference file.
        /// </summary>
        private void CreatePreferenceData(string basedir)
        {
            this._line = 0;
            this.PreferenceFromLocal(basedir);
            this.WritePreferenceContent(basedir);
        }

        /// <summary>
        /// Serialises every preference from PreferenceDAO as one JSON line, 1000 per Preference
        /// file, with the same shared-connection handling as the file-entry exports.
        /// </summary>
        private void PreferenceFromLocal(string baseDir)
        {
            try
            {
                JsConfig.IncludeNullValues = true;

                if (this.IsWala)
                {
                    // Must be restored
                    DALEngine.CurrentContext.SetSharedConnection(this.Connection.DatabaseName);
                    DALEngine.CurrentContext.ActiveSharedConnection(true);
                }

                var list = new PreferenceDAO().GetAll();
                DALEngine.CurrentContext.ActiveSharedConnection(false);

                if (list.IsNULLOrEmpty())
                    return;

                Models.Preference preference = null;

                foreach (OM.Preference baseEntry in list)
                {
                    preference = Transformer.TransferData(baseEntry);
                    this._preference_Content += JsonSerializer.SerializeToString(preference);
                    this._preference_Content += System.Environment.NewLine;

                    this._line++;
                    if (this._line == 1000)
                    {
                        WritePreferenceContent(baseDir);
                        this._line = 0;
                    }
                }
                WritePreferenceContent(baseDir);
                this._line = 0;
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// Gathers physical files into PhysicalFiles. If any file was copied, it creates a
        /// timestamped directory under the licence's Backups/Physical data directory, splits the
        /// files into zip packages there and removes PhysicalFiles. If nothing was copied,
        /// PhysicalFiles is deleted and _name_time stays null.
        /// </summary>
        private void CreateZipPhysicalFiles(string zipDir)
        {
            this._physicalFilePath = Path.Combine(zipDir, "PhysicalFiles");
            this.CollectPhysicalFiles();

            if (!Directory.Exists(this._physicalFilePath))
                return;

            if (Directory.GetFiles(this._physicalFilePath, "*", SearchOption.AllDirectories).IsNULLOrEmpty())
            {
                DALUtility.DeleteDirectory(this._physicalFilePath);
                return;
            }

            var licencePath = Path.Combine( ConfigUtility.Data, string.Format("licence_{0}", BKFolder.Licence.Code),
                "Backups", "Physical");
            if (!Directory.Exists(licencePath))
                Directory.CreateDirectory(licencePath);

             // The name is the current time to the second, so two runs in the same second share
             // one directory.
             _name_time = Path.Combine(licencePath, DateTime.Now.ToString("yyyyMMddHHmmss"));
            if (!Directory.Exists(_name_time))
                Directory.CreateDirectory(_name_time);
            // Set after creation, so cleanup removes the packages when a later step fails.
            _temphysicalCreated = true;

            this.SplitPackages();

            DALUtility.DeleteDirectory(this._physicalFilePath);
        }
        /// <summary>
        /// Loads the VI entries first, because CollectPhysicalFolder leaves them out of Data and
        /// CollectVIFiles copies them. It then runs each collector chosen by the flags, metadata
        /// before data.
        /// </summary>
        private void CollectPhysicalFiles()
        {
            try
            {
                if (this.IsWala)
                {
                    // Must be restored
                    DALEngine.CurrentContext.SetSharedConnection(this.Connection.DatabaseName);
                    DALEngine.CurrentContext.ActiveSharedConnection(true);
                }

                this._VIFiles = Beam.BmFileEntry.GetVIFiles();
                DALEngine.CurrentContext.ActiveSharedConnection(false);
                if (_bkFolderFile)
                {
                    this.CollectPhysicalFolder(true);
                    this.CollectPhysicalFolder(false);
                }
                if (_bkInvoicingFile)
                {
                    this.CollectInvoicingFiles(true);
                    this.CollectInvoicingFiles(false);
                }
                if (_bkVIFile)
                    this.CollectVIFiles();
                if (_bkGlobalFile)
                {
                    this.CollectPhysicalLicense(true);
                    this.CollectPhysicalLicense(false);
                    this.CollectPhysicalGlobal(true);
                    this.CollectPhysicalGlobal(false);
                }
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// Copies files from the flat folder directory (metadata or data root, in a subdirectory
        /// named by the BKFolder Id) into PhysicalFiles/FolderFiles/Metadata or Data. A file is
        /// copied when its name without extension matches the Id of a folder entry with the same
        /// IsMetaData value. Subdirectories are searched, but the copies are flattened and
        /// overwrite equal names.
        /// </summary>
        private void CollectPhysicalFolder(bool isMetadata)
        {
            string physicalPath = Path.Combine(isMetadata ? ConfigUtility.FlatDirectoryMetaDataFolder : ConfigUtility.FlatDirectoryFolder, this.BKFolder.Id.ToString());

            if (!Directory.Exists(physicalPath))
                return;

            DirectoryInfo info = new DirectoryInfo(physicalPath);
            FileInfo[] filesInfo = info.GetFiles("*", SearchOption.AllDirectories);

            string dirPath = Path.Combine(_physicalFilePath, "FolderFiles", isMetadata ? "Metadata" : "Data");
            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);

            List<OM.FileEntry> folderFile = null;

            if (isMetadata)
                folderFile = this._folderFiles.Where(r => r.IsMetaData).ToList();
            else
            {
                folderFile = this._folderFiles.Where(r => !r.IsMetaData).ToList();
                // VI entries are removed from the Data list so that they are packaged only once,
                // under VI.
                if (!_VIFiles.IsNullOrEmpty())
                    folderFile = folderFile.Where(r => this._VIFiles.Select(v => v.Id).Contains(r.Id) == false).ToList();
            }

            foreach (FileInfo fileInfo in filesInfo)
            {
                if (folderFile.Any(r => r.Id.ToString().Equals(Path.GetFileNameWithoutExtension(fileInfo.Name))))
                    File.Copy(fileInfo.FullName, Path.Combine(dirPath, fileInfo.Name), true);
            }
        }

        /// <summary>
        /// Same matching for licence files, from the licence's flat directory into
        /// GlobalFiles/Licence. _licenceFiles is filled only on admin runs, so on other runs no
        /// file matches and only the empty target directory is created.
        /// </summary>
        private void CollectPhysicalLicense(bool isMetadata)
        {
            string physicalPath = Path.Combine(isMetadata ? ConfigUtility.FlatDirectoryMetaDataLicence : ConfigUtility.FlatDirectoryLicence, this.BKFolder.Licence.Id.ToString());

            if (!Directory.Exists(physicalPath))
                return;

            DirectoryInfo info = new DirectoryInfo(physicalPath);
            FileInfo[] filesInfo = info.GetFiles("*", SearchOption.AllDirectories);

            string dirPath = Path.Combine(_physicalFilePath, "GlobalFiles", "Licence", isMetadata ? "Metadata" : "Data");
            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);

            List<OM.Global.FileEntry> licenceFile = null;

            if (isMetadata)
                licenceFile = this._licenceFiles.Where(r => r.IsMetaData).ToList();
            else
                licenceFile = this._licenceFiles.Where(r => !r.IsMetaData).ToList();

            foreach (FileInfo fileInfo in filesInfo)
            {
                if (licenceFile.Any(r => r.Id.ToString().Equals(Path.GetFileNameWithoutExtension(fileInfo.Name))))
                    File.Copy(fileInfo.FullName, Path.Combine(dirPath, fileInfo.Name), true);
            }
        }

        /// <summary>
        /// Same matching for global files into GlobalFiles/Global, but only the top level of the
        /// global directory is searched, and nothing is created when it holds no files.
        /// </summary>
        private void CollectPhysicalGlobal(bool isMetadata)
        {
            string physicalPath = isMetadata ? ConfigUtility.FlatDirectoryMetaDataGlobal : ConfigUtility.FlatDirectoryGlobal;

            if (!Directory.Exists(physicalPath))
                return;

            DirectoryInfo info = new DirectoryInfo(physicalPath);
            FileInfo[] filesInfo = info.GetFiles("*", SearchOption.TopDirectoryOnly);
            if (filesInfo.Length == 0)
                return;

            string dirPath = Path.Combine(_physicalFilePath, "GlobalFiles", "Global", isMetadata ? "Metadata" : "Data");
            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);

            List<OM.Global.FileEntry> globalFile = null;

            if (isMetadata)
                globalFile = this._globalFiles.Where(r => r.IsMetaData).ToList();
            else
                globalFile = this._globalFiles.Where(r => !r.IsMetaData).ToList();

            foreach (FileInfo fileInfo in filesInfo)
            {
                if (globalFile.Any(r => r.Id.ToString().Equals(Path.GetFileNameWithoutExtension(fileInfo.Name))))
                    File.Copy(fileInfo.FullName, Path.Combine(dirPath, fileInfo.Name), true);
            }
        }

        /// <summary>
        /// Copies the folder's whole invoicing tree, found under the metadata or data root in
        /// Licence_{licence code}\Folder_{folder code}, to PhysicalFiles/Invoicing/Metadata or
        /// Data, keeping its subdirectories. It is skipped when the tree is missing or empty, and
        /// unlike the other collectors it does no entry matching.
        /// </summary>
        private void CollectInvoicingFiles(bool isMetadata)
        {
            string physicalPath = isMetadata ? ConfigUtility.Metadata : ConfigUtility.Data;
            physicalPath = Path.Combine(physicalPath, String.Format("{0}_{1}", "Licence", BKFolder.Licence.Code),
                String.Format("{0}_{1}", "Folder", BKFolder.Code));

            if (!Directory.Exists(physicalPath))
                return;

            if (Directory.GetFiles(physicalPath, "*", SearchOption.AllDirectories).IsNullOrEmpty())
                return;

            string dirPath = string.Empty;
            if (isMetadata)
                dirPath = Path.Combine(_physicalFilePath, "Invoicing", "Metadata");
            else
                dirPath = Path.Combine(_physicalFilePath, "Invoicing", "Data");

            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);

            DALUtility.CopyDirectory(physicalPath, dirPath, true);
        }
        /// <summary>
        /// Copies into PhysicalFiles/VI, flattened, the files of the folder's flat data directory
        /// whose names match a VI entry Id. It does nothing when there are no VI entries.
        /// </summary>
        private void CollectVIFiles()
        {
            if (this._VIFiles.IsNullOrEmpty())
                return;

            string physicalPath = Path.Combine(ConfigUtility.FlatDirectoryFolder, this.BKFolder.Id.ToString());

            if (!Directory.Exists(physicalPath))
                return;

            DirectoryInfo info = new DirectoryInfo(physicalPath);
            FileInfo[] filesInfo = info.GetFiles("*", SearchOption.AllDirectories);

            string dirPath = Path.Combine(_physicalFilePath, "VI");

            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);

            foreach (FileInfo fileInfo in filesInfo)
            {
                if (this._VIFiles.Any(r => r.Id.ToString().Equals(Path.GetFileNameWithoutExtension(fileInfo.Name))))
                    File.Copy(fileInfo.FullName, Path.Combine(dirPath, fileInfo.Name), true);
            }
        }
        /// <summary>
        /// Scripts the tables of one schema in the source database (Connection.DatabaseName) to
        /// {schema}.sql in the working directory, for example r.sql. A missing schema or an empty
        /// script produces no file. Each call opens its own SMO server connection with a one-hour
        /// statement timeout (3600 seconds).
        /// </summary>
        private void BackupExtraSchema(string zipDir, string schema)
        {
            Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(new Microsoft.SqlServer.Management.Common.ServerConnection(new Microsoft.Data.SqlClient.SqlConnection(this.Connection.ConnectionString)));
            server.ConnectionContext.StatementTimeout = 3600;

            // Cached so that the database object is looked up once per instance; the second schema
            // reuses it.
            if (_db == null)
                this._db = server.Databases[this.Connection.DatabaseName];

            if (_db.Schemas[schema] == null)
                return;

            string dbDataScriptAsString = GenSqlScript(server, _db, schema);

            if (string.IsNullOrEmpty(dbDataScriptAsString))
                return;

            File.WriteAllText(Path.Combine(zipDir, String.Format("{0}.sql", schema)), dbDataScriptAsString);
        }
        /// <summary>
        /// Reports progress for ProcessId through Beam.BmGlobalProcess; Perform calls it with
        /// values from 10 to 90.
        /// </summary>
        private void UpdateProgress(int percentage)
        {
            Beam.BmGlobalProcess.UpdatePercentedDone(ProcessId, percentage);
        }

        //
        // from http://stackoverflow.com/questions/2597664/sql-server-generate-script-to-create-database-and-all-its-tables-stored-procedu
        //
        private static string GenSqlScript(Microsoft.SqlServer.Management.Smo.Server server, Microsoft.SqlServer.Management.Smo.Database db, string schema)
        {
            // Scripts every table of db whose Schema equals the given name, one table at a time,
            // and joins the statements line by line. DriAll adds keys, constraints and other
            // declarative integrity to each table script. Returns an empty string when no table
            // matches.
            StringBuilder sb = new StringBuilder();

            Scripter scripter = new Scripter(server);
            scripter.Options.DriAll = true;

            // A one-element URN array is reused, so each EnumScriptWithList call scripts exactly
            // one table.
            Microsoft.SqlServer.Management.Sdk.Sfc.Urn[] obj = new Microsoft.SqlServer.Management.Sdk.Sfc.Urn[1];

            // http://sqlmag.com/database-administration/scripting-sql-server-databases-scripting-database-objects
            foreach (Table item in db.Tables)
            {
                if (item.Schema == schema)
                {
                    obj[0] = item.Urn;
                    foreach (string s in scripter.EnumScriptWithList(obj))
                    {
                        sb.AppendLine(s);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Sends each top-level directory of PhysicalFiles to its splitter by name; any other name
        /// is ignored.
        /// </summary>
        private void SplitPackages()
        {
            DirectoryInfo info = new DirectoryInfo(_physicalFilePath);
            var directories = info.GetDirectories("*", SearchOption.TopDirectoryOnly);

            if (directories.Length == 0)
                return;

            foreach (var directory in directories)
            {
                switch (directory.Name)
                {
                    case "FolderFiles":
                        SplitFolderFiles(directory);
                        break;
                    case "Invoicing":
                        SplitInvoicing(directory);
                        break;
                    case "VI":
                        SplitVIFiles(directory);
                        break;
                    case "GlobalFiles":
                        SplitGlobalFiles(directory);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Makes one package series per subdirectory (Metadata, Data), prefixed with the string of
        /// BackupPhysicalFile.FF and the subdirectory name joined by an underscore.
        /// </summary>
        private void SplitFolderFiles(DirectoryInfo dir)
        {
            var dirs = dir.GetDirectories("*", SearchOption.TopDirectoryOnly);

            if (dirs.Length == 0)
                return;

            string zipFilePath = string.Empty;

            foreach (var subDir in dirs)
            {
                zipFilePath = this.CreatePatternName(BackupPhysicalFile.FF.ToString(), subDir.Name);

                CalculateAndZip(zipFilePath, subDir, subDir.FullName);
            }
        }

        /// <summary>
        /// Same for Invoicing with BackupPhysicalFile.IF as the prefix; isInvoicing keeps the
        /// relative directory structure inside each package.
        /// </summary>
        private void SplitInvoicing(DirectoryInfo dir)
        {
            var dirs = dir.GetDirectories("*", SearchOption.TopDirectoryOnly);

            if (dirs.Length == 0)
                return;

            string zipFilePath = string.Empty;

            foreach (var subDir in dirs)
            {
                zipFilePath = this.CreatePatternName(BackupPhysicalFile.IF.ToString(), subDir.Name);

                CalculateAndZip(zipFilePath, subDir, subDir.FullName, true);
            }
        }

        /// <summary>
        /// VI has no subdirectories, so it gets a single series prefixed with BackupPhysicalFile.VF
        /// alone, because CreatePatternName returns the name unchanged for an empty type.
        /// </summary>
        private void SplitVIFiles(DirectoryInfo dir)
        {
            string zipFilePath = this.CreatePatternName(BackupPhysicalFile.VF.ToString(), string.Empty);
            
            CalculateAndZip(zipFilePath,  dir, dir.FullName);
        }

        /// <summary>
        /// Goes two levels down, GlobalFiles/{Licence or Global}/{Metadata or Data}, joining
        /// BackupPhysicalFile.GF and both directory names with underscores. Second-level
        /// directories without children are skipped.
        /// </summary>
        private void SplitGlobalFiles (DirectoryInfo dir)
        {
            var dirs = dir.GetDirectories("*", SearchOption.TopDirectoryOnly);

            if (dirs.Length == 0)
                return;

            string zipFilePath = string.Empty;

            foreach (var subDir in dirs)
            {
                var subSubDirs = subDir.GetDirectories("*", SearchOption.TopDirectoryOnly);
                
                if (subSubDirs.Length == 0)
                    continue;                

                foreach(var subLastDir in subSubDirs)
                {
                    zipFilePath = this.CreatePatternName(String.Format("{0}_{1}", BackupPhysicalFile.GF, subDir.Name), subLastDir.Name);
                    CalculateAndZip(zipFilePath, subLastDir, subLastDir.FullName);
                }
            }
        }

        /// <summary>
        /// Returns the name alone for a null, empty or whitespace type, and otherwise name_type.
        /// </summary>
        private string CreatePatternName(string name, string type)
        {
            if (string.IsNullOrEmpty(type) || string.IsNullOrWhiteSpace(type))
                return name;
            return string.Format("{0}_{1}", name, type);
        }

        /// <summary>
        /// Sorts the files by last write time and cuts them into consecutive groups that stay under
        /// MaxSplitingSize where possible. Each group is zipped as {prefix}_{backup name}_{first
        /// date}_{last date}_{n}.zip into _name_time, and its path is recorded. The dates are the
        /// yyyyMMdd last-write dates of the group's first and last file; n counts from 1 per call.
        /// </summary>
        private void CalculateAndZip(string prefix, DirectoryInfo dir,string baseDir, bool isInvoicing = false)
        {
            var files = dir.GetFiles("*", SearchOption.AllDirectories);

            if (files.Length == 0)
                return;

            // Sorting makes each package cover a contiguous range of dates.
            files = files.OrderBy(r => r.LastWriteTime).ToArray();

            double Folder_Size = 0;
            Dictionary<int, int> lstPosition = new Dictionary<int, int>();
            int begin = 0;

            // When the running total reaches the threshold at file i, the group before i is closed
            // and i is visited again to start the next group; a single file at or above the
            // threshold forms a group alone. With files of 4, 4 and 4 MiB, the total is 12 MiB at
            // i=2, so group (0,1) closes, i steps back and file 2 starts a new total; the tail
            // check then adds (2,2).
            for (int i = 0; i < files.Length; i++)
            {
                Folder_Size += files[i].Length; 
                if (Folder_Size >= MaxSplitingSize) // more than 10MB
                {
                    Folder_Size = 0;
                    if (begin == i)
                    {
                        lstPosition.Add(begin, i);
                        begin = i+1;
                    }
                    else
                    {
                        lstPosition.Add(begin, i-1);
                        begin = i;
                        i--;
                    }
                }
            }
            // Adds the files after the last cut as the final group.
            if (begin < files.Length)
                lstPosition.Add(begin, files.Length - 1);

            // Underscores are removed so that they do not mix with the separators of the package
            // name; for example, a first path ending my_backup.zip gives mybackup.
            string fileName = Path.GetFileNameWithoutExtension(_backup_main_path).Replace("_", string.Empty);
            string min = string.Empty; string max = string.Empty; string parent = string.Empty;
            int number = 1; string tmpDir = string.Empty;
            
            foreach (var item in lstPosition)
            {
                min = files[item.Key].LastWriteTime.ToString("yyyyMMdd");
                max = files[item.Value].LastWriteTime.ToString("yyyyMMdd");
                parent = Path.Combine(_name_time, string.Format("{0}_{1}_{2}_{3}_{4}.zip",
                                                          prefix, fileName, min, max, number++));

                // Each group is staged in a randomly named subdirectory of the source directory.
                // The files were listed before it existed, so the staged copies are not picked up
                // again, and the directory is removed after zipping.
                tmpDir = Path.Combine(baseDir, DALUtility.RandomNumber(12));
                if (!Directory.Exists(tmpDir))
                    Directory.CreateDirectory(tmpDir);

                // Invoicing groups keep each file's path relative to baseDir by removing that
                // prefix and any leading backslashes; other groups are copied flat.
                if (isInvoicing)
                {
                    for (int i = item.Key; i <= item.Value; i++)
                    {
                        string relative = Path.GetDirectoryName(files[i].FullName).Replace(baseDir, string.Empty).TrimStart(new char[] { '\\' });
                        string destPath = Path.Combine(tmpDir, relative);
                        if (!Directory.Exists(destPath))
                            Directory.CreateDirectory(destPath);

                        File.Copy(files[i].FullName, Path.Combine(destPath, files[i].Name));
                    }
                }
                else
                {
                    for (int i = item.Key; i <= item.Value; i++)
                        File.Copy(files[i].FullName, Path.Combine(tmpDir, files[i].Name));
                }

                // Each package is protected with the same ZipPwd as the main archive.
                ArchiveUtility.Zip(tmpDir, parent, ZipPwd, true);
                this._physicalFiles.Add(parent);
                DALUtility.DeleteDirectory(tmpDir);
            }
        }
    }
}
