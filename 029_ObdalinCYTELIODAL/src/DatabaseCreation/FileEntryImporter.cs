/*
 * Imports a backup's exported records and physical files for the user, folder and licence
 * described by a PhysicalFile. Records are stored as JSON lines in text files that may be split
 * into numbered parts. Each record is turned into an SQL insert by SqlScriptor and run through
 * DatabaseUtility, either against the given connection's database or against the global database.
 * AddFileEntries collects the ids of file-type entries into a shared set, and the older copy
 * methods (AddPhysicalFiles) copy only files whose names match that set, so AddFileEntries must
 * run first for those copies to happen. AddPhysicalFiles_New instead unzips the archives listed in
 * PhysicalPaths and routes each one by the prefix and shape of its name.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using Ionic.Zip;
using Obdalin.CYTELIO.OM.Models;
using Obdalin.CYTELIO.DAL.Beam;
using Obdalin.CYTELIO.DAL.Models;
using Newtonsoft.Json;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    /// <summary>
    /// A class to continue import data from physical file
    /// </summary>
    public class FileEntryImporter
    {
        #region Properties

        /// <summary>
        /// Source description holding the ids, their signatures, the export paths and the target
        /// names; set once in the constructor and read by every method.
        /// </summary>
        PhysicalFile _physicalData;

        /// <summary>
        /// Ids of entries with IType "F", filled by AddEntriesToLocal and AddEntriesGlobal; the
        /// case-insensitive comparer makes ids that differ only in letter case count as one.
        /// </summary>
        HashSet<String> _copied_files;

        /// <summary>
        /// Names of source files that CopyFolderFiles and CopyGlobalFile found but did not copy
        /// because their name was not in _copied_files.
        /// </summary>
        HashSet<String> _deleted_files;

        /// <summary>
        /// Target connection; its ConnectionString and DatabaseName receive every local insert
        /// batch.
        /// </summary>
        ConnectionOM _connection;

        #endregion

        #region Constructor

        /// <summary>
        /// create the table of file entry importer
        /// </summary>
        /// <param name="physicalFile">The physical file data to import</param>
        /// <param name="conn">The target connection</param>
        public FileEntryImporter(PhysicalFile physicalFile, ConnectionOM conn)
        {
            // Checks run in a fixed order (user, folder, licence), so the first missing value
            // decides the exception message.
            if (physicalFile.User_Id.IsNotSet() == true)
            {
                throw new System.Exception("User Id must be set");
            }

            if (physicalFile.Folder_Id.IsNotSet() == true)
            {
                throw new System.Exception("Folder Id must be set");
            }

            // Both the licence id and its signature are required, because AddEntriesGlobal,
            // AddPhysicalFiles and AddPhysicalFiles_New compare the two to decide whether global
            // data is imported.
            if (physicalFile.Licence_Id_Signature.IsNotSet() == true ||
                physicalFile.Licence_Id.IsNotSet() == true)
            {
                throw new System.Exception("Licence Id must be set");
            }

            _physicalData = physicalFile;

            this._connection = conn;

            _copied_files = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
            _deleted_files = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
        }
        #endregion

        #region Private Methods   

        /// <summary>
        /// To Get a specific type of object from file
        /// </summary>
        /// <typeparam name="T">The type of object to extract</typeparam>
        /// <param name="path">The File path</param>
        /// <returns>The wished object</returns>
        private List<T> GetObjectFromFile<T>(string path)
        {
            List<T> objects = new List<T>();

            List<String> paths = new List<String>();

            // Parts are gathered in a fixed order: "path.txt", then "path1.txt", "path2.txt" and
            // so on, then "path.txt1.txt", "path.txt2.txt" and so on. Each numbered run stops at
            // its first gap, so with a.txt, a1.txt and a3.txt only a.txt and a1.txt are read. The
            // numbered runs are probed even when "path.txt" itself is absent.
            string file_path = String.Format("{0}.txt", path);
            if (File.Exists(file_path))
            {
                paths.Add(file_path);
            }

            for (int i = 1; i < int.MaxValue; i++)
            {
                file_path = String.Format("{0}{1}.txt", path, i);
                if (File.Exists(file_path) == false)
                {
                    break;
                }

                paths.Add(file_path);
            }

            for (int i = 1; i < int.MaxValue; i++)
            {
                file_path = String.Format("{0}.txt{1}.txt", path, i);
                if (File.Exists(file_path) == false)
                {
                    break;
                }

                paths.Add(file_path);
            }

            // A single reader variable is reused: the previous reader is disposed before the next
            // file is opened, and the last one is disposed after the loop.
            StreamReader reader = null;

            foreach (string file in paths)
            {
                if (reader != null)
                {
                    reader.Dispose();
                }

                reader = new StreamReader(file);

                string line = string.Empty;

                // Replace makes the deserializer build new collections instead of adding items to
                // collections that a model's constructor already filled.
                JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

                // Each non-empty line holds one JSON object. Unlike AddPreferences, a null result
                // is added to the list as is.
                while ((line = reader.ReadLine()) != null)
                {
                    if (string.IsNullOrEmpty(line) == true)
                    {
                        continue;
                    }

                    T obj = JsonConvert.DeserializeObject<T>(line, settings);

                    objects.Add(obj);
                }
            }

            if (reader != null)
            {
                reader.Dispose();
            }

            return objects;
        }

        internal void AddPreferences(string path)
        {
            // Part files are discovered in the same order and with the same gap rule as in
            // GetObjectFromFile.
            List<String> paths = new List<String>();

            string file_path = String.Format("{0}.txt", path);
            if (File.Exists(file_path))
            {
                paths.Add(file_path);
            }

            for (int i = 1; i < int.MaxValue; i++)
            {
                file_path = String.Format("{0}{1}.txt", path, i);
                if (File.Exists(file_path) == false)
                {
                    break;
                }

                paths.Add(file_path);
            }

            for (int i = 1; i < int.MaxValue; i++)
            {
                file_path = String.Format("{0}.txt{1}.txt", path, i);
                if (File.Exists(file_path) == false)
                {
                    break;
                }

                paths.Add(file_path);
            }

            StreamReader reader = null;

            JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

            // The separator is appended after every statement, and the same string is passed as
            // the last argument to ExecuteBatchQuery.
            var separator = "♥";

            var batch = new StringBuilder();
            // This scriptor is given only the user id.
            SqlScriptor scriptor = new SqlScriptor(this._physicalData.User_Id.ToString());

            // Shared across all part files, so a Key and User_Id pair already seen in an earlier
            // file is also skipped in later files.
            List<Preference> preferences = new List<Preference>();

            foreach (string file in paths)
            {
                if (reader != null)
                {
                    reader.Dispose();
                }

                reader = new StreamReader(file);

                // The batch is cleared for each file, so each part file is executed as its own
                // batch right after it has been read.
                batch.Clear();
                string line = string.Empty;
                while ((line = reader.ReadLine()) != null)
                {

                    if (string.IsNullOrEmpty(line) == true)
                    {
                        continue;
                    }

                    var entry = JsonConvert.DeserializeObject<Preference>(line, settings);

                    if (entry is null == true)
                    {
                        continue;
                    }


                    // The first occurrence wins: with two lines that both have Key "x" for the
                    // same user, only the first line produces an insert.
                    if (preferences.Where(x => x.Key == entry.Key && x.User_Id == entry.User_Id).Count() > 0)
                    {
                        continue;
                    }

                    batch.Append(string.Format("{0}{1}", scriptor.CreateLocalPreferenceInsertStatement(entry), separator));
                    preferences.Add(entry);

                }

                if (batch.Length > 0)
                {
                    DatabaseUtility.ExecuteBatchQuery(this._connection.ConnectionString, batch.ToString(), true, this._connection.DatabaseName, separator);
                }
            }

            if (reader != null)
            {
                reader.Dispose();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// To Execute add data in file entry
        /// </summary>
        public void AddFileEntries()
        {
            // The same list feeds both steps. Local entries go to the connection's database, and
            // global entries go to the global database. Both steps add file ids to _copied_files.
            var fileEntries = this.GetObjectFromFile<FileEntry>(_physicalData.FileEntry_Path);
            AddEntriesToLocal(fileEntries);
            AddEntriesGlobal(fileEntries);
        }

        private void AddEntriesToLocal(List<FileEntry> entries)
        {
            var local_entries = entries.Where(r => r.Local == true).ToList();

            if (local_entries.IsNullOrEmpty())
            {
                return;
            }

            // Keeps only entries reachable from a root, ordered parent before child and returned
            // as new instances. Entries whose parent chain does not lead to a root are dropped.
            local_entries = CreateFileEntriesData2(local_entries);


            // IType "F" marks the entries whose ids are matched against physical file names by the
            // copy methods.
            var local_files = local_entries.Where(r => r.IType == "F");

            if (local_files != null)
            {
                foreach (var file in local_files)
                {
                    _copied_files.Add(file.Id);
                }
            }

            StringBuilder data = new StringBuilder(1000);
            // This scriptor is built from the user, folder and licence ids in their ToString form.
            SqlScriptor scriptor = new SqlScriptor(this._physicalData.User_Id.ToString(),
                                                     this._physicalData.Folder_Id.ToString(),
                                                     this._physicalData.Licence_Id.ToString());

            foreach (var entry in local_entries)
            {
                // Only root entries are checked. CreateFileEntriesData2 has already turned a
                // Guid.Empty parent into an empty string, so those roots count here as well.
                if (string.IsNullOrEmpty(entry.Parent_Id) &&
                    entry.Name == _physicalData.FolderCode_Signature)
                {
                    // for global file.directories the folder signature must be replaced with the folder code
                    // because for this table the folder column is not changed to folder code
                    entry.Name = _physicalData.FolderCode;
                }

                data.AppendLine(scriptor.CreateLocalFileEntryInsertStatement(entry));
            }

            if (data.Length > 0)
            {
                // Statements are joined by AppendLine, so Environment.NewLine is passed as the
                // separator. Nothing is executed when no statement was produced.
                DatabaseUtility.ExecuteFileEntry(this._connection.ConnectionString, data, this._connection.DatabaseName, Environment.NewLine);
            }
        }

        private void AddEntriesGlobal(List<FileEntry> entries)
        {
            // When the licence id equals its signature, global entries are skipped entirely, and
            // their file ids never reach _copied_files.
            if (_physicalData.Licence_Id.Equals(_physicalData.Licence_Id_Signature))
            {
                return;
            }

            List<FileEntry> global_entries = entries.Where(r => r.Local == false).ToList();

            if (global_entries.IsNullOrEmpty() == true)
            {
                return;
            }

            global_entries = CreateFileEntriesData2(global_entries);

            // Ids from global entries go into the same set that the folder copy methods read.
            var local_files = global_entries.Where(r => r.IType == "F");
            if (local_files != null)
            {
                foreach (var file in local_files)
                {
                    _copied_files.Add(file.Id);
                }
            }

            StringBuilder data = new StringBuilder(1000);

            // Unlike AddEntriesToLocal, the ids are converted with DbConverter.ToString.
            SqlScriptor scriptor = new SqlScriptor(DbConverter.ToString(_physicalData.User_Id),
                                                    DbConverter.ToString(_physicalData.Folder_Id),
                                                    DbConverter.ToString(_physicalData.Licence_Id));

            foreach (var entry in global_entries)
            {
                data.AppendLine(scriptor.CreateGlobalFileEntryInsertStatement(entry));
            }
            if (data.Length > 0)
            {
                // This batch targets _physicalData.GlobalDbName rather than the connection's
                // database, with the flag set to false and an empty separator.
                DatabaseUtility.ExecuteBatchQuery(this._connection.ConnectionString, data.ToString(), false, _physicalData.GlobalDbName, "");
            }
        }

        /// <summary>
        /// Orders entries level by level, starting from the roots. For example, take A as a root, B
        /// under A, C under B, and D whose parent X is absent. The first pass takes B, the second
        /// takes C, and the third finds nothing, so Entries stays [D]. The loop then stops because
        /// the count no longer changes, and the result is A, B, C.
        /// </summary>
        private List<FileEntry> CreateFileEntriesData2(List<FileEntry> Entries)
        {
            List<FileEntry> results = new List<FileEntry>();

            var parents_ids = new List<string>();

            // Roots are entries whose Parent_Id is empty or the Guid.Empty string. With no root at
            // all, an empty list is returned.
            var childrenDir = Entries.Where(r => string.IsNullOrEmpty(r.Parent_Id) || r.Parent_Id.Equals(Guid.Empty.ToString())).ToList();

            if (childrenDir.Count == 0)
            {
                return new List<FileEntry>();
            }


            foreach (var directory in childrenDir)
            {
                // Normalises the Guid.Empty parent to an empty string on the caller's own objects
                // before they are serialized.
                if (directory.Parent_Id == Guid.Empty.ToString())
                {
                    directory.Parent_Id = String.Empty;
                }

                // If two roots share an Id, only the first one is kept.
                if (parents_ids.Contains(directory.Id) == false)
                {
                    parents_ids.Add(directory.Id);

                    results.Add(directory);
                }
            }

            Entries = Entries.Except(childrenDir).ToList();

            int oldListCount = 0;

            while (Entries.Count > 0 && oldListCount != Entries.Count)
            {
                // parents_ids is cleared after each pass, so each pass matches children only
                // against the ids found in the previous level.
                var list = Entries.Where(r => parents_ids.Contains(r.Parent_Id)).ToList();

                parents_ids.Clear();

                foreach (var FileEntryContent in list)
                {
                    if (parents_ids.Contains(FileEntryContent.Id) == false)
                    {
                        parents_ids.Add(FileEntryContent.Id);

                        results.Add(FileEntryContent);
                    }
                }

                // Recording the count before removal ends the loop once a pass removes nothing,
                // which stops it on orphans or cycles.
                oldListCount = Entries.Count;

                Entries = Entries.Except(list).ToList();
            }

            // The serialize and deserialize round trip returns fresh FileEntry objects, detached
            // from the list the caller passed in.
            StringBuilder fileEntryContentResult = new StringBuilder(1000);
            foreach (var fileEntry in results)
            {
                fileEntryContentResult.AppendLine(JsonConvert.SerializeObject(fileEntry));
            }

            return GetFileEntriesFromString(fileEntryContentResult.ToString());
        }

        private List<FileEntry> GetFileEntriesFromString(String content)
        {
            var entries = new List<FileEntry>();

            // AppendLine writes Environment.NewLine, and Json.NET's default unindented output
            // keeps each entry on one line, so every piece is one entry.
            var fileEntryContents = content.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

            foreach (var item in fileEntryContents)
            {
                var FileEntry = JsonConvert.DeserializeObject<FileEntry>(item, settings);
                entries.Add(FileEntry);
            }

            return entries;
        }


        /// <summary>
        /// Does nothing when the label file path is empty or no labels are read.
        /// </summary>
        public void AddFileEntrylabel()
        {
            if (String.IsNullOrEmpty(_physicalData.FileEntryLabelFile_Path))
            {
                return;
            }

            List<FileEntry_Label> labels = this.GetObjectFromFile<FileEntry_Label>(_physicalData.FileEntryLabelFile_Path);
            if (labels.IsNullOrEmpty() == true)
            {
                return;
            }

            StringBuilder datas = new StringBuilder(1000);
            // This scriptor is created without any ids.
            SqlScriptor scriptor = new SqlScriptor();

            foreach (var label in labels)
            {
                // A label is inserted only when both its file entry and its label can be loaded;
                // otherwise it is skipped. Any id that is not a valid GUID makes the Guid
                // constructor throw.
                var fileEntry = new FileEntryDAO().Load(new Guid(label.FileEntry_Id));
                if (fileEntry == null)
                {
                    continue;
                }

                // label values
                var blabel = BmLabel.Load(new Guid(label.Label_Id));
                if (blabel == null)
                {
                    continue;
                }

                datas.AppendLine(scriptor.CreateLocalInsertStatement(label));
            }

            if (datas.Length > 0)
            {
                DatabaseUtility.ExecuteBatchQuery(this._connection.ConnectionString, datas.ToString(), true, this._connection.DatabaseName, Environment.NewLine);
            }
        }

        /// <summary>
        /// Add EntityImage
        /// </summary>
        public void AddEntityImage()
        {
            // Only the image path is checked here. Images and pictures from both paths are
            // combined and sent in one batch.
            if (string.IsNullOrEmpty(_physicalData.EntityImageFile_Path))
            {
                return;
            }

            List<EntityImage> images = new List<EntityImage>();
            images.AddRange(this.GetObjectFromFile<EntityImage>(_physicalData.EntityImageFile_Path));
            images.AddRange(this.GetObjectFromFile<EntityImage>(_physicalData.EntityPictureFile_Path));

            if (images.IsNullOrEmpty() == true)
            {
                return;
            }

            StringBuilder datas = new StringBuilder(1000);
            SqlScriptor scriptor = new SqlScriptor(this._physicalData.User_Id.ToString());

            foreach (var image in images)
            {
                datas.AppendLine(scriptor.CreateLocalInsertStatement(image));
            }

            if (datas.Length > 0)
            {
                DatabaseUtility.ExecuteBatchQuery(this._connection.ConnectionString, datas.ToString(), true, this._connection.DatabaseName,Environment.NewLine);
            }
        }


        /// <summary>
        /// To Execute the creation of pysical files
        /// </summary>
        public void AddPhysicalFiles()
        {
            // Metadata is copied before data for folder files and invoicing files. Global files
            // are copied only when the licence differs from its signature, and CopyGlobalFile
            // additionally skips when SameGlobal is true.
            CopyFolderFiles(true);
            CopyFolderFiles(false);

            CopyInvoicingFile(true);
            CopyInvoicingFile(false);

            if (_physicalData.Licence_Id.Equals(_physicalData.Licence_Id_Signature))
            {
                return;
            }

            CopyGlobalFile(true);
            CopyGlobalFile(false);
        }

        private void CopyFolderFiles(bool isMetadata)
        {
            string folderPath = String.Empty;
            if (isMetadata)
            {
                // The destination is the flat directory plus the folder id, and it is created even
                // when the source directory is missing.
                folderPath = Path.Combine(ConfigUtility.FlatDirectoryMetaDataFolder, _physicalData.Folder_Id.ToString());
            }
            else
            {
                folderPath = Path.Combine(ConfigUtility.FlatDirectoryFolder, _physicalData.Folder_Id.ToString());
            }
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            string physicalPath = String.Empty;
            if (isMetadata)
            {
                physicalPath = Path.Combine(this._physicalData.PhysicalFile_Path, "Metadata", "Folder");
            }
            else
            {
                physicalPath = Path.Combine(this._physicalData.PhysicalFile_Path, "Data", "Folder");
            }

            if (!Directory.Exists(physicalPath))
            {
                return;
            }

            DirectoryInfo directory = new DirectoryInfo(physicalPath);
            foreach (FileInfo file in directory.GetFiles("*", SearchOption.TopDirectoryOnly))
            {
                // A file is copied when its name without the extension is a collected id, so
                // "1234.pdf" matches id "1234". Files that do not match are recorded in
                // _deleted_files.
                if (_copied_files.Contains(Path.GetFileNameWithoutExtension(file.Name)))
                {
                    //overwrite existing file
                    File.Copy(file.FullName, Path.Combine(folderPath, file.Name), true);
                }
                else
                {
                    _deleted_files.Add(file.Name);
                }
            }
        }

        private void CopyGlobalFile(bool isMetadata)
        {
            if (this.SameGlobal() == true)
            {
                return;
            }

            string globalPath = String.Empty;
            if (isMetadata)
            {
                globalPath = ConfigUtility.FlatDirectoryMetaDataGlobal;
            }
            else
            {
                globalPath = ConfigUtility.FlatDirectoryGlobal;
            }

            string physicalPath = string.Empty;
            if (isMetadata)
            {
                physicalPath = Path.Combine(this._physicalData.PhysicalFile_Path, "Metadata", "Global");
            }
            else
            {
                physicalPath = Path.Combine(this._physicalData.PhysicalFile_Path, "Data", "Global");
            }

            if (!Directory.Exists(physicalPath))
            {
                return;
            }

            DirectoryInfo directory = new DirectoryInfo(physicalPath);

            foreach (FileInfo file in directory.GetFiles("*", SearchOption.TopDirectoryOnly))
            {
                // Here the full file name, extension included, is compared against the collected
                // ids. The destination directory is not created by this method.
                if (_copied_files.Contains(file.Name))
                {
                    File.Copy(file.FullName, Path.Combine(globalPath, file.Name), true);
                }
                else
                {
                    _deleted_files.Add(file.Name);
                }
            }
        }

        private void CopyInvoicingFile(bool isMetadata)
        {
            string physicalPath = String.Empty;
            if (isMetadata)
            {
                physicalPath = Path.Combine(this._physicalData.PhysicalFile_Path, "Metadata", "outings");
            }
            else
            {
                physicalPath = Path.Combine(this._physicalData.PhysicalFile_Path, "Data", "outings");
            }

            if (!Directory.Exists(physicalPath))
            {
                return;
            }

            DirectoryInfo directory = new DirectoryInfo(physicalPath);
            // Copies every file in all subdirectories, whether or not its name is in
            // _copied_files.
            FileInfo[] files = directory.GetFiles("*", SearchOption.AllDirectories);

            foreach (var file in files)
            {
                // Keeps the part of the path after the first "outings" found anywhere in the full
                // path, compared case-insensitively, and appends it by plain concatenation. For
                // example, "...\Data\outings\2\a.pdf" becomes OutingPath + "\2\a.pdf".
                var subPath = file.FullName.Substring(file.FullName.IndexOf("outings", StringComparison.InvariantCultureIgnoreCase) + "outings".Length);
                var filePath = _physicalData.OutingPath + subPath;

                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }

                File.Copy(file.FullName, filePath, true);
            }
        }

        private bool SameGlobal()
        {
            // Returns false when any identifying value is missing, so global files are then
            // copied.
            if (string.IsNullOrEmpty(this._physicalData.ServerName) ||
                string.IsNullOrEmpty(this._physicalData.MachineName) ||
                string.IsNullOrEmpty(this._physicalData.GlobalDbName_Signature))
            {
                return false;
            }

            bool same = false;
            // For "localhost" (an exact, case-sensitive match), the stored machine name must equal
            // the current machine's name, and the DALEngine connection's database name must equal
            // the signature. Otherwise, both the server name and the database name must equal
            // those of that connection. All comparisons are ordinal.
            if (_physicalData.ServerName == "localhost")
            {
                if (_physicalData.MachineName == Environment.MachineName)
                {
                    same = ConnectionSettings.FromString(DALEngine.Connection).DatabaseName.Equals(_physicalData.GlobalDbName_Signature);
                }
            }
            else
            {
                var conn = ConnectionSettings.FromString(DALEngine.Connection);
                same = _physicalData.ServerName.Equals(conn.ServerName) && _physicalData.GlobalDbName_Signature.Equals(conn.DatabaseName);
            }
            return same;
        }


        public void AddPhysicalFiles_New()
        {
            // Prunes PhysicalPaths before they are dispatched, so only archives that match an
            // attachment are processed.
            RemoveStrangeFiles();

            if (this._physicalData.PhysicalPaths.IsNullOrEmpty())
            {
                return;
            }

            foreach (var path in this._physicalData.PhysicalPaths)
            {
                // The first two characters of the file name choose the handler. Values other than
                // FF, GF, IF and VF fall through the switch and are ignored, and a name shorter
                // than two characters throws.
                var type = DbConverter.ToEnum<BackupPhysicalFile>(Path.GetFileNameWithoutExtension(path).Substring(0, 2));

                switch (type)
                {
                    case BackupPhysicalFile.FF:
                        this.CopyFolderFiles_New(path);
                        break;
                    case BackupPhysicalFile.GF:
                        // Global archives are skipped when the licence id equals its signature, as
                        // in AddPhysicalFiles.
                        if (!_physicalData.Licence_Id.Equals(_physicalData.Licence_Id_Signature))
                        {
                            this.CopyGlobalFiles_New(path);
                        }
                        break;
                    case BackupPhysicalFile.IF:
                        this.CopyInvoicingFiles_New(path);
                        break;
                    case BackupPhysicalFile.VF:
                        this.CopyVIFiles_New(path);
                        break;
                }
            }
        }

        private void RemoveStrangeFiles()
        {
            // Replaces the attachment list with names without extensions; this changes the shared
            // PhysicalFile.
            this._physicalData.PhysicalAttachments = this._physicalData.PhysicalAttachments.Select(r => Path.GetFileNameWithoutExtension(r)).ToList();

            String filePath = String.Empty;

            // Iterates backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = this._physicalData.PhysicalPaths.Count - 1; i >= 0; i--)
            {
                filePath = Path.GetFileNameWithoutExtension(this._physicalData.PhysicalPaths[i]);

                bool found = false;

                foreach (var attachment in this._physicalData.PhysicalAttachments)
                {
                    // A path is kept when its file name starts with any attachment name, so
                    // attachment "FF_Data.zip" keeps "FF_Data_1.zip". StartsWith here is
                    // culture-sensitive and case-sensitive.
                    if (filePath.StartsWith(attachment))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    this._physicalData.PhysicalPaths.RemoveAt(i);
                }
            }
        }

        private void CopyFolderFiles_New(String path)
        {
            // Characters 3 to 6 of the file name decide the kind: "FF_Data..." is treated as data,
            // and anything else as metadata. The name needs at least seven characters.
            var IsMetadata = Path.GetFileNameWithoutExtension(path).Substring(3).Substring(0, 4).Equals("Data") == false;

            string folderPath = String.Empty;

            if (IsMetadata == true)
            {
                folderPath = Path.Combine(ConfigUtility.FlatDirectoryMetaDataFolder, DbConverter.ToString(this._physicalData.Folder_Id));
            }
            else
            {
                folderPath = Path.Combine(ConfigUtility.FlatDirectoryFolder, DbConverter.ToString(this._physicalData.Folder_Id));
            }

            if (Directory.Exists(folderPath) == false)
            {
                Directory.CreateDirectory(folderPath);
            }

            // Unzips with ZipPwd into a temporary folder named after the archive. Only top-level
            // files are copied, overwriting existing ones, and the temporary folder is deleted
            // afterwards.
            var tempDir = Path.Combine(this._physicalData.TempDirectory, Path.GetFileNameWithoutExtension(path));

            ArchiveUtility.Unzip(path, tempDir, this._physicalData.ZipPwd);

            DirectoryInfo directory = new DirectoryInfo(tempDir);

            foreach (FileInfo file in directory.GetFiles("*", SearchOption.TopDirectoryOnly))
            {
                File.Copy(file.FullName, Path.Combine(folderPath, file.Name), true);
            }

            DALUtility.DeleteDirectory(tempDir);
        }

        private void CopyGlobalFiles_New(String path)
        {
            if (this.SameGlobal())
            {
                return;
            }

            // The part after the three-character prefix decides the target: a "Global" start
            // (case-insensitive) selects the global directories, and anything else selects the
            // licence directories. The four characters after the first "_" decide data versus
            // metadata. So "GF_Global_Data" goes to FlatDirectoryGlobal, and "GF_Licence_Meta"
            // goes to FlatDirectoryMetaDataLicence. If there is no "_", IndexOf returns -1, so the
            // first four characters are checked.
            var name = Path.GetFileNameWithoutExtension(path).Substring(3);

            var IsGlobal = name.StartsWith("Global", StringComparison.InvariantCultureIgnoreCase);

            var IsMetadata = name.Substring(name.IndexOf("_", StringComparison.InvariantCultureIgnoreCase) + 1, 4).Equals("Data") == false;

            string globalPath = String.Empty;

            if (IsMetadata == true)
            {
                if (IsGlobal)
                {
                    globalPath = ConfigUtility.FlatDirectoryMetaDataGlobal;
                }
                else
                {
                    globalPath = ConfigUtility.FlatDirectoryMetaDataLicence;
                }
            }
            else
            {
                if (IsGlobal)
                {
                    globalPath = ConfigUtility.FlatDirectoryGlobal;
                }
                else
                {
                    globalPath = ConfigUtility.FlatDirectoryLicence;
                }
            }

            // Target directories are not created here. Only top-level files from the unzipped
            // archive are copied.
            var tempDir = Path.Combine(this._physicalData.TempDirectory, Path.GetFileNameWithoutExtension(path));
            ArchiveUtility.Unzip(path, tempDir, this._physicalData.ZipPwd);

            DirectoryInfo directory = new DirectoryInfo(tempDir);

            foreach (FileInfo file in directory.GetFiles("*", SearchOption.TopDirectoryOnly))
            {
                File.Copy(file.FullName, Path.Combine(globalPath, file.Name), true);
            }

            DALUtility.DeleteDirectory(tempDir);
        }

        private void CopyInvoicingFiles_New(String path)
        {
            var IsMetadata = Path.GetFileNameWithoutExtension(path).Substring(3).Substring(0, 4).Equals("Data") == false;

            // The destination is Metadata or Data, then "Licence_" plus the licence code, then
            // "Folder_" plus the folder code, and it is created if missing.
            var physicalPath = IsMetadata == true ? ConfigUtility.Metadata : ConfigUtility.Data;

            physicalPath = Path.Combine(physicalPath, String.Format("{0}_{1}", "Licence", this._physicalData.LicenceCode), String.Format("{0}_{1}", "Folder", this._physicalData.FolderCode));

            if (Directory.Exists(physicalPath) == false)
            {
                Directory.CreateDirectory(physicalPath);
            }

            var tempDir = Path.Combine(this._physicalData.TempDirectory, Path.GetFileNameWithoutExtension(path));
            ArchiveUtility.Unzip(path, tempDir, this._physicalData.ZipPwd);

            DirectoryInfo directory = new DirectoryInfo(tempDir);
            FileInfo[] files = directory.GetFiles("*", SearchOption.AllDirectories);

            var newPath = String.Empty;

            foreach (var file in files)
            {
                // Subfolders are preserved by replacing the temporary directory prefix with the
                // destination. string.Replace is case-sensitive and replaces every occurrence in
                // the path.
                newPath = file.FullName.Replace(tempDir, physicalPath);

                if (Directory.Exists(Path.GetDirectoryName(newPath)) == false)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(newPath));
                }
                File.Copy(file.FullName, newPath, true);
            }

            DALUtility.DeleteDirectory(tempDir);
        }

        private void CopyVIFiles_New(String path)
        {
            string folderPath = String.Empty;

            // Always targets the data flat directory for the folder; these archives make no
            // metadata distinction.
            folderPath = Path.Combine(ConfigUtility.FlatDirectoryFolder, DbConverter.ToString(this._physicalData.Folder_Id));
            

            if (Directory.Exists(folderPath) == false)
            {
                Directory.CreateDirectory(folderPath);
            }

            var tempDir = Path.Combine(this._physicalData.TempDirectory, Path.GetFileNameWithoutExtension(path));

            ArchiveUtility.Unzip(path, tempDir, this._physicalData.ZipPwd);

            DirectoryInfo directory = new DirectoryInfo(tempDir);

            // Only top-level files are copied, overwriting existing ones. The unzipped temporary
            // folder is removed afterwards.
            foreach (FileInfo file in directory.GetFiles("*", SearchOption.TopDirectoryOnly))
            {
                File.Copy(file.FullName, Path.Combine(folderPath, file.Name), true);
            }

            DALUtility.DeleteDirectory(tempDir);
        }

        #endregion

    }
}
