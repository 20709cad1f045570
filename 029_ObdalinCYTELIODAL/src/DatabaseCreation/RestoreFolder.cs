/*
 * Restores a folder from an unzipped backup into the database named by Connection. The constructor
 * captures the target user, licence and folder, from its arguments or else
 * DALEngine.CurrentContext, and picks a temporary database name; callers then set the public
 * fields before calling Perform. Perform reads Signature.xml, optionally checks the backup's MD5
 * and restores Backup.bak into the temporary database. It then repairs that database, runs an
 * embedded T-SQL script that copies the data across, copies language settings, imports files
 * through FileEntryImporter and reports progress. Helpers point DALEngine.CurrentContext's shared
 * connection at the temporary or target database and switch it off again in finally blocks.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Models;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    public class RestoreFolder
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RestoreFolder));
        private const string restore_script_file = "Cfg.RestoreFolder.sql";

        private readonly int _app_version;
        private readonly string _user_Id;
        private readonly Guid _folderId;
        private readonly string _current_licence_Id;
        private readonly string _current_licence_Code;
        private readonly string _current_folder_Id;
        private readonly string _current_folder_Code;

        /// <summary>
        /// Name of the scratch database that Backup.bak is restored into; Perform drops it at the
        /// end.
        /// </summary>
        private string _temp_db;
        private string _sql_script = string.Empty;
        private readonly ProcessTargetContextCoordinates _target;
        /// <summary>
        /// Set once the temp database exists, so the cleanup in Perform drops only a database this
        /// run created.
        /// </summary>
        private bool _temdbCreated;
        /// <summary>
        /// Folder that the embedded PhysicalFiles.zip is extracted to; stays null when the backup
        /// has none.
        /// </summary>
        private string physicalFilePath;

        /// <summary>
        /// Copied and deleted file names and the two name dictionaries compare keys without regard
        /// to case; Purge reads them to decide what to strip from the original archive.
        /// </summary>
        private HashSet<string> _copied_files;
        private HashSet<string> _deleted_files;
        private Dictionary<string, string> _transformer_licence;
        private Dictionary<string, string> _transformer_folder;
        private string _outing_path;

        /// <summary>
        /// Set by the caller before Perform. Connection is the target database, UnzipDirectory
        /// holds the extracted backup, OriginalZipPath is the archive that Purge rewrites, and
        /// ZipPwd is the password used for every archive.
        /// </summary>
        public bool CheckBackupHash;
        public ConnectionOM Connection;
        public string OriginalZipPath;
        public string ZipPwd;
        public string UnzipDirectory;
        public RestoreFolderType RestoreType;
        public List<string> PhysicalPaths = new List<string>();
        /// <summary>
        /// Filled by ReadSignatureDataFileHash from Signature.xml and passed to FileEntryImporter;
        /// each stays null when its element is missing.
        /// </summary>
        private string _backup_licence_Id;
        private string _machineName;
        private string _server;
        private string _globalDbName;
        private string _backupFolderCode;
        private string _tempDirectory;
        private List<string> _physicalAttachments;

        /// <summary>
        /// Identifies the global process whose percentage UpdateProgress writes.
        /// </summary>
        public Guid ProcessId;

        public RestoreFolder(string version, string outingPath, Obdalin.CYTELIO.OM.Global.User user = null, Obdalin.CYTELIO.OM.Global.Folder f = null, string docTemp = "")
        {
            // Only the major part of version is kept, e.g. 5.2.1 gives 5.
            _app_version = DbConverter.ToInt32(version.Split('.')[0]);
            _user_Id = DALEngine.CurrentContext.GlobalUserId.ToString();
            // Null user or folder arguments fall back to the current context; a user without a
            // Licence still supplies its Licence_Id but takes the licence code from the context.
            _folderId = f == null ? DALEngine.CurrentContext.GlobalFolderId : f.Id;
            _current_licence_Id = user == null ? DALEngine.CurrentContext.LicenceId.ToString() :  user.Licence_Id.ToString();
            _current_folder_Id = f == null ? DALEngine.CurrentContext.GlobalFolderId.ToString() : f.Id.ToString();
            _current_folder_Code = f == null ? DALEngine.CurrentContext.GlobalFolder.Code : f.Code;
            _current_licence_Code = user == null || user.Licence == null ? DALEngine.CurrentContext.LicenceCode : user.Licence.Code;
            _temp_db = DatabaseUtility.GenerateTempDatabaseUniqueName("restore_temp");
            _target = new ProcessTargetContextCoordinates
            {
                GlobalDatabaseName = ConnectionSettings.FromString(DALEngine.Connection).DatabaseName,
                Licence = user == null ? DALEngine.CurrentContext.LicenceId : user.Licence_Id,
                User = user == null ? DALEngine.CurrentContext.GlobalUserId : user.Id
            };
            _copied_files = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            _deleted_files = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            _transformer_licence = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            _transformer_folder = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Trailing backslashes are removed, so C:\Out\ becomes C:\Out.
            _outing_path = outingPath.TrimEnd('\\');
            // Without docTemp, the Backups subfolder of ConfigUtility.DocumentTemporary is used;
            // the folder is created if absent.
            if (string.IsNullOrEmpty(docTemp))
            {
                _tempDirectory = Path.Combine(ConfigUtility.DocumentTemporary, "Backups");
            }
            else
            {
                _tempDirectory = Path.Combine(docTemp, "Backups");
            }
            _physicalAttachments = new List<string>();
            if (!Directory.Exists(_tempDirectory))
            {
                Directory.CreateDirectory(_tempDirectory);
            }

        }

        /// <summary>
        /// The steps run in a fixed order because each uses the previous one's output. The
        /// signature fields feed the importer, the temp database must be restored and fixed before
        /// the copy script reads it, and languages are copied only after the script has run.
        /// </summary>
        public void Perform()
        {
            // The neutral connection string serves the drop, create and restore of the temp
            // database; the copy script runs with Connection.DatabaseName as its database.
            var connectionString = Connection.DatabaseNeutralConnectionString;
            try
            {
                var backupFilePath = Path.Combine(UnzipDirectory, "Backup.bak");
                var signatureFilePath = Path.Combine(UnzipDirectory, "Signature.xml");
                var fileEntryFilePath = Path.Combine(UnzipDirectory, "FileEntry");
                var fileEntryLabelFilePath = Path.Combine(UnzipDirectory, "FileEntry_Label");
                var entityImageFilePath = Path.Combine(UnzipDirectory, "EntityImage");
                var entityPictureFilePath = Path.Combine(UnzipDirectory, "EntityPicture");
                var preferenceFilePath = Path.Combine(UnzipDirectory, "Preference");
                var physicalZipFilePath = Path.Combine(UnzipDirectory, "PhysicalFiles.zip");
                // Whether PhysicalFiles.zip exists decides both whether physicalFilePath is set
                // and which import path runs below.
                bool isHavePhysical = File.Exists(physicalZipFilePath);

                UpdateProgress(30);
                if (isHavePhysical)
                {
                    physicalFilePath = Path.Combine(UnzipDirectory, "PhysicalFiles");
                    ArchiveUtility.Unzip(physicalZipFilePath, physicalFilePath, ZipPwd);
                }

                // Must run even without the hash check, because it also fills the backup licence
                // id, server, machine, global database name, folder code and attachment list used
                // by the importer.
                var signFileDataHash = ReadSignatureDataFileHash(signatureFilePath);

                //compare Hash
                if (CheckBackupHash)
                {
                    var backupHash = Encryptor.GetFileMd5Hash(backupFilePath);
                    if (backupHash != signFileDataHash)
                        throw new Exception("Invalid backup file hash");
                }

                log.InfoFormat("Restoring file {0} to database {1}", backupFilePath, _temp_db);
                // Dropping first clears a leftover database of the same name. The flag is set only
                // after creation, so the finally block never drops a database this run did not
                // create.
                DatabaseUtility.DropDatabase(connectionString, _temp_db);
                DatabaseUtility.CreateDatabase(connectionString, _temp_db);
                _temdbCreated = true;
                DatabaseUtility.RestoreDatabase(connectionString, _temp_db, backupFilePath);
                UpdateProgress(40);

                FixTempDataBeforeRestore();

                UpdateProgress(50);

                // The script runs, and languages are copied, only when the resource text is
                // non-empty.
                CreateSriptRestoring();
                if (!string.IsNullOrEmpty(_sql_script))
                {
                    DatabaseUtility.ExecuteBatchQuery(connectionString, _sql_script, false, Connection.DatabaseName, "");
                    CopyLanguages();
                }
                UpdateProgress(60);

                // Licence_Id_Signature needs the licence id from the signature; if it was absent,
                // the Guid constructor throws here.
                var fileImporter = new FileEntryImporter(new PhysicalFile
                {
                    User_Id = new Guid(_user_Id),
                    Folder_Id = new Guid(_current_folder_Id),
                    FolderCode_Signature = _backupFolderCode,
                    FolderCode = _current_folder_Code,
                    Licence_Id_Signature = new Guid(_backup_licence_Id),
                    Licence_Id = new Guid(_current_licence_Id),
                    LicenceCode = _current_licence_Code,
                    OutingPath = _outing_path,
                    FileEntry_Path = fileEntryFilePath,
                    GlobalDbName = _target.GlobalDatabaseName,
                    FileEntryLabelFile_Path = fileEntryLabelFilePath,
                    EntityImageFile_Path = entityImageFilePath,
                    EntityPictureFile_Path = entityPictureFilePath,
                    PhysicalFile_Path = physicalFilePath,
                    ServerName = _server,
                    MachineName = _machineName,
                    GlobalDbName_Signature = _globalDbName,
                    PhysicalAttachments = _physicalAttachments,
                    PhysicalPaths = PhysicalPaths,
                    TempDirectory = _tempDirectory,
                    ZipPwd = ZipPwd
                },Connection);
                // Preferences are imported in every case; file entries, labels and images only
                // when there is a PhysicalFiles.zip or the caller supplied PhysicalPaths.
                fileImporter.AddPreferences(preferenceFilePath);

                //restore FileEntry+PhysicalFiles, FileEntrylabel, EntityImage
                if (isHavePhysical || !PhysicalPaths.IsNullOrEmpty())
                {
                    // With the embedded archive, files come from physicalFilePath and Purge then
                    // rewrites OriginalZipPath; otherwise AddPhysicalFiles_New is used and the
                    // archive is left as it is.
                    if (isHavePhysical)
                    {
                        fileImporter.AddFileEntries();
                        fileImporter.AddPhysicalFiles();
                        //recreate physical.zip without file deleted.
                        Purge();
                    }
                    else
                    {
                        fileImporter.AddFileEntries();
                        fileImporter.AddPhysicalFiles_New();
                    }

                    UpdateProgress(70);

                    fileImporter.AddFileEntrylabel();
                    fileImporter.AddEntityImage();
                    UpdateProgress(80);
                }

                UpdateProgress(100);
            }
            finally
            {
                // Cleanup runs on success and on failure. DropTempDb swallows its own errors, so a
                // failed drop cannot replace an exception already thrown above.
                if (_temdbCreated)
                {
                    log.Info("Clean up temporary database");
                    DropTempDb(Connection.DatabaseNeutralConnectionString, _temp_db);
                }
            }

        }

        /// <summary>
        /// Returns false instead of throwing when the drop fails.
        /// </summary>
        private bool DropTempDb(string connectionString, string tempDb)
        {
            try
            {
                DatabaseUtility.DropDatabase(connectionString, tempDb);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the MD5 attribute of the root element, then details under its Root child. A
        /// missing Root or Information element ends the read early with the hash found so far. A
        /// missing Folder element or any other error returns an empty string, discarding the hash.
        /// </summary>
        private string ReadSignatureDataFileHash(string path)
        {
            string hash = string.Empty;
            try
            {
                var root = XElement.Load(path);
                if (root == null)
                    throw new Exception("Cannot read Signature file");
                if (root.Attribute("MD5") != null)
                {
                    hash = root.Attribute("MD5").Value;
                }

                var element = root.Element("Root");
                if (element == null)
                    return hash;

                // The licence Id is optional here, but Perform later needs it.
                if (element.Element("Licence") != null &&
                    element.Element("Licence").Attribute("Id") != null)
                {
                    _backup_licence_Id = element.Element("Licence")
                        .Attribute("Id")
                        .Value;
                }

               var _info = element.Element("Information");
                if (_info == null)
                    return hash;
                if (_info.Element("MachineName") != null)
                    _machineName = _info.Element("MachineName").Value;
                if (_info.Element("ServerName") != null)
                    _server = _info.Element("ServerName").Value;
                if (_info.Element("GlobalDbName") != null)
                    _globalDbName = _info.Element("GlobalDbName").Value;

                _backupFolderCode = element.Element("Folder").Attribute("Code").Value;

                // Attachment names are appended from the Root/Physical/Files/Name elements, one
                // per element.
                if(element.Element("Physical")!=null && element.Element("Physical").Element("Files")!=null)
                {
                    foreach (XElement file in element.Element("Physical").Element("Files").Elements("Name"))
                    {
                        _physicalAttachments.Add(file.Value);
                    }
                }

                return hash;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Loads the embedded Cfg.RestoreFolder.sql by partial name. It fills the placeholders with
        /// the temp, global and target database names, the licence, user and target folder ids, and
        /// the restore mode.
        /// </summary>
        private void CreateSriptRestoring()
        {
            try
            {
                log.Info("Executing backup T-SQL batch");
                _sql_script = ResourceUtility.GetResourceFromPartialName(restore_script_file);
                _sql_script = ResourceUtility.SetValueToScript(_sql_script, "TempDB", _temp_db);
                _sql_script = ResourceUtility.SetValueToScript(_sql_script, "GlobalDB", _target.GlobalDatabaseName);
                _sql_script = ResourceUtility.SetValueToScript(_sql_script, "RootDB", Connection.DatabaseName);

                _sql_script = ResourceUtility.SetValueToScript(_sql_script, "Licence", _target.Licence.ToString());
                _sql_script = ResourceUtility.SetValueToScript(_sql_script, "CurrentUser", _target.User.ToString());
                _sql_script = ResourceUtility.SetValueToScript(_sql_script, "TargetFolder", _folderId.ToString());


                // Each RestoreFolderType maps to the script code EMPTY, NEW or PREV; any other
                // value leaves the RestoreType placeholder as it was loaded.
                switch (RestoreType)
                {
                    case RestoreFolderType.IntoEmptyFolder:
                        _sql_script = ResourceUtility.SetValueToScript(_sql_script, "RestoreType", "EMPTY");
                        break;
                    case RestoreFolderType.CreateNewFolder:
                        _sql_script = ResourceUtility.SetValueToScript(_sql_script, "RestoreType", "NEW");
                        break;
                    case RestoreFolderType.RestorePreviousState:
                        _sql_script = ResourceUtility.SetValueToScript(_sql_script, "RestoreType", "PREV");
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Repairs run against the temp database before the copy script reads from it.
        /// DatabaseUtility runs first, with a connection string cloned from Connection and pointed
        /// at the temp database; the journal codes follow, then the duplicate customers.
        /// </summary>
        private void FixTempDataBeforeRestore()
        {
            log.Info("Fixing data for temp folder before copy data");
            ConnectionOM cs = Connection.Clone();
            cs.DatabaseName = _temp_db;
            DatabaseUtility.FixRestoreTempDatabase(cs.ConnectionString, _temp_db,Connection.DatabaseName);
            FixJournal();
            FixDuplicateCustomer();
        }

        /// <summary>
        /// DataVersion works through the shared connection, so that connection is pointed at the
        /// temp database for the call and deactivated afterwards, even on failure.
        /// </summary>
        private void FixJournal()
        {
            DALEngine.CurrentContext.SetSharedConnection(_temp_db);
            DALEngine.CurrentContext.ActiveSharedConnection(true);
            try
            {
                DataVersion.FixJournal_Type_SubType_Code_Bookyear();
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        private void FixDuplicateCustomer()
        {
            BmCustomer.FixDuplicateCustomer(_temp_db);
        }

        /// <summary>
        /// Both lists are read from the temp database first, because each helper switches the
        /// shared connection itself. Then the target database is activated and all rows are saved
        /// in one transaction, each reassigned to _folderId. A null list, meaning no languages, is
        /// skipped.
        /// </summary>
        private void CopyLanguages()
        {
            var reportingLanguages=CopyRepotingLanguages();
            var thirdLanguage = CopyThirdLanguages();

            DALEngine.CurrentContext.SetSharedConnection(Connection.DatabaseName);
            DALEngine.CurrentContext.ActiveSharedConnection(true);
            try
            {
                var repoDAO = new Folder_LanguageReportingDAO();
                var thirdDAO = new Folder_LanguageThirdDAO();

                using (var tran = new DALTransaction())
                {
                if (!reportingLanguages.IsNullOrEmpty())
                {
                    foreach (Folder_LanguageReporting flanguage in reportingLanguages)
                    {
                            flanguage.Folder_Id = _folderId;
                            repoDAO.SaveOrUpdate(flanguage);
                    }                    
                }


                if (!thirdLanguage.IsNullOrEmpty())
                {
                    foreach (Folder_LanguageThird flanguage in thirdLanguage)
                    {
                            flanguage.Folder_Id = _folderId;
                            thirdDAO.SaveOrUpdate(flanguage);
                    }

                }

                    tran.Commit();
                }
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// The saved display order is read from the target database before switching to the temp
        /// one. Without a usable order, the default language gets 0 and the rest get 1, 2, ... in
        /// query order: with EN, FR, NL and default FR, EN is 1, FR 0 and NL 2.
        /// </summary>
        private List<Folder_LanguageReporting> CopyRepotingLanguages()
        {
            var key_name = string.Format("{0}__{1}", "LangugageFormPreference", "OrderLanguageReporting");
            var languagesOrder = GetLanguagesOrder(key_name);

            DALEngine.CurrentContext.SetSharedConnection(_temp_db);
            DALEngine.CurrentContext.ActiveSharedConnection(true);
            try
            {
                var defaultLang = BmLanguage.GetDefaultLanguage();

                var langs = new Folder_LanguageReportingDAO().CreateCriteria()
                                                     .CreateAlias("Language", typeof(Language), Language.Names.Id, Folder_LanguageReporting.Names.Language_Id)
                                                     .SetProjection(Projections.Property("Language." + Language.Names.Code)).List<string>();
                if (langs.IsNullOrEmpty())
                    return null;

                var list = new List<Folder_LanguageReporting>();
                Folder_LanguageReporting f_lang = null;
                new Folder_LanguageReportingDAO();
                Int32 order = 0;
                // A saved order is used only when it lists exactly as many codes as the temp
                // folder has.
                if (languagesOrder.IsNullOrEmpty() || (languagesOrder.Length != langs.Count))
                {
                    foreach (var l in langs)
                    {
                        f_lang = new Folder_LanguageReporting();
                        // Language ids are looked up by code while the temp database connection is
                        // active.
                        f_lang.Language_Id = new LanguageDAO().LoadByCode(l).Id;
                        if (l == defaultLang.Code)
                        {
                            f_lang.Order = 0;
                        }
                        else
                        {
                            f_lang.Order = ++order;
                        }
                        list.Add(f_lang);
                    }
                }
                else
                {
                    // Each order is the code's index in the saved list: with NL EN FR saved, NL
                    // gets 0, EN 1 and FR 2. A code absent from the list gets -1.
                    foreach (var lang in langs)
                    {
                        f_lang = new Folder_LanguageReporting();
                        f_lang.Language_Id = new LanguageDAO().LoadByCode(lang).Id;
                        f_lang.Order = Array.FindIndex(languagesOrder, r => r == lang);
                        list.Add(f_lang);
                    }
                }
                return list;
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// Builds third-language rows by the same rules as CopyRepotingLanguages, under its own
        /// preference key.
        /// </summary>
        private List<Folder_LanguageThird> CopyThirdLanguages()
        {
            var key_name = string.Format("{0}__{1}", "LangugageFormPreference", "OrderLanguageThird");
            var languagesOrder = GetLanguagesOrder(key_name);

            DALEngine.CurrentContext.SetSharedConnection(_temp_db);
            DALEngine.CurrentContext.ActiveSharedConnection(true);
            try
            {
                var defaultLang = BmLanguage.GetDefaultLanguage();

                var langs = new Folder_LanguageThirdDAO().CreateCriteria()
                                                     .CreateAlias("Language", typeof(Language), Language.Names.Id, Folder_LanguageThird.Names.Language_Id)
                                                     .SetProjection(Projections.Property("Language." + Language.Names.Code)).List<string>();
                if (langs.IsNullOrEmpty())
                    return null;
                var list = new List<Folder_LanguageThird>();
                Folder_LanguageThird f_lang = null;
                new Folder_LanguageThirdDAO();
                Int32 order = 0;

                if (languagesOrder.IsNullOrEmpty() || (languagesOrder.Length != langs.Count))
                {
                    foreach (var l in langs)
                    {
                        f_lang = new Folder_LanguageThird();
                        f_lang.Language_Id = new LanguageDAO().LoadByCode(l).Id;
                        if (l == defaultLang.Code)
                        {
                            f_lang.Order = 0;
                        }
                        else
                        {
                            f_lang.Order = ++order;
                        }
                        list.Add(f_lang);
                    }
                }
                else
                {
                    foreach (var lang in langs)
                    {
                        f_lang = new Folder_LanguageThird();
                        f_lang.Language_Id = new LanguageDAO().LoadByCode(lang).Id;
                        f_lang.Order = Array.FindIndex(languagesOrder, r => r == lang);
                        list.Add(f_lang);
                    }
                }

                return list;
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// Reads the preference value from the target database and splits it on spaces, dropping
        /// empty parts, so EN  FR NL gives three codes. Returns null for an empty key or value.
        /// </summary>
        private string[] GetLanguagesOrder(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;
            try
            {
                // Set inside the try, so the finally deactivates the shared connection even if
                // setting it fails.
                DALEngine.CurrentContext.SetSharedConnection(Connection.DatabaseName);
                DALEngine.CurrentContext.ActiveSharedConnection(true);

                var result = new PreferenceDAO().GetStringValue(key.Trim());
                if (string.IsNullOrEmpty(result))
                    return null;

                return result.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        private void UpdateProgress(int percentage)
        {
            // Passes the percentage for ProcessId to BmGlobalProcess.
            Beam.BmGlobalProcess.UpdatePercentedDone(ProcessId, percentage);
        }

        /// <summary>
        /// Rewrites OriginalZipPath so its inner PhysicalFiles.zip no longer holds deleted files.
        /// Errors are only logged, so a failed purge does not fail the restore.
        /// </summary>
        private void Purge()
        {
            try
            {
                // With deletions but no copies, the whole inner archive is dropped; with no
                // deletions nothing changes.
                if (_copied_files.Count == 0 && _deleted_files.Count > 0)
                {
                    PurgeAll();
                    return;
                }
                if (_deleted_files.Count == 0)
                {
                    return;
                }
                //convert to original value
                var deleted_keys = new HashSet<string>();
                // Deleted names are compared without their extension. A name found among the
                // dictionary values is replaced by the key of the first matching entry before it
                // is stored.
                foreach (var f in _deleted_files)
                {
                    var key = Path.GetFileNameWithoutExtension(f);
                    if (_transformer_licence.Values.Contains(key))
                    {
                        key = _transformer_licence.FirstOrDefault(x => x.Value == key).Key;
                    }
                    else if (_transformer_folder.Values.Contains(key))
                    {
                        key = _transformer_folder.FirstOrDefault(x => x.Value == key).Key;
                    }
                    deleted_keys.Add(key);

                }
                // The original archive is extracted into a generated folder beside UnzipDirectory;
                // a missing inner zip or folder ends the purge with no changes.
                var temp_physical = Path.Combine(Path.GetDirectoryName(UnzipDirectory), DatabaseUtility.GenerateTempDatabaseUniqueName("restore_temp"));
                ArchiveUtility.Unzip(OriginalZipPath, temp_physical, ZipPwd);
                var physcal_path = Path.Combine(temp_physical, "PhysicalFiles.zip");
                if (!File.Exists(physcal_path))
                {
                    return;
                }
                ArchiveUtility.Unzip(physcal_path, Path.Combine(temp_physical, "PhysicalFiles"), ZipPwd);
                physcal_path = Path.Combine(temp_physical, "PhysicalFiles");
                if (!Directory.Exists(physcal_path))
                {
                    return;
                }
                var root = new DirectoryInfo(physcal_path);
                var files = root.GetFiles("*", SearchOption.AllDirectories);
                // Every file in any subfolder whose name without extension is a deleted key is
                // removed. The inner folder is then zipped back to PhysicalFiles.zip, and the
                // whole extract is zipped back to OriginalZipPath.
                foreach (var file in files)
                {
                    if (deleted_keys.Contains(Path.GetFileNameWithoutExtension(file.Name)))
                    {
                        File.Delete(file.FullName);
                    }
                }
                ArchiveUtility.Zip(physcal_path, Path.Combine(Path.GetDirectoryName(physcal_path), "PhysicalFiles.zip"), ZipPwd, true);
                DALUtility.DeleteDirectory(physcal_path);
                ArchiveUtility.Zip(temp_physical, OriginalZipPath, ZipPwd, true);
                DALUtility.DeleteDirectory(temp_physical);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Acts only when the extracted physical folder holds at least one file. The original
        /// archive is extracted beside itself, its PhysicalFiles.zip is deleted, and the rest is
        /// zipped back to OriginalZipPath.
        /// </summary>
        private void PurgeAll()
        {
            if (Directory.Exists(physicalFilePath) && (new DirectoryInfo(physicalFilePath).GetFiles("*", SearchOption.AllDirectories).Length > 0))
            {
                var temp_physical = Path.Combine(Path.GetDirectoryName(OriginalZipPath), DatabaseUtility.GenerateTempDatabaseUniqueName("restore_temp"));
                ArchiveUtility.Unzip(OriginalZipPath, temp_physical, ZipPwd);
                var physcal_path = Path.Combine(temp_physical, "PhysicalFiles.zip");
                if (File.Exists(physcal_path))
                {
                    File.Delete(physcal_path);
                }
                ArchiveUtility.Zip(temp_physical, OriginalZipPath, ZipPwd, true);
                DALUtility.DeleteDirectory(temp_physical);
            }
        }
    }

}
