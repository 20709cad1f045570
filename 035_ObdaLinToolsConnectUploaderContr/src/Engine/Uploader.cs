/*
 * Walks a local directory, sends each file's bytes to the server and creates a document for it,
 * reporting progress to a ProgressProvider. Upload drives the loop. GetFolder maps each file's
 * local directory to a server folder id, caching ids in a dictionary that Upload seeds with the
 * source directory. As a result, sub-folders are created lazily and once each, and only for
 * directories holding a file that is not skipped. Each run emits OnReady, one OnStep per file and
 * a final OnFinish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using ObdaLin.Connect.SDK.Client.DAO;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;
using ObdaLin.Library.DP.UIHelper.Progress;
using Connection = ObdaLin.Tools.Connect.Uploader.Engine.OM.Connection;

namespace ObdaLin.Tools.Connect.Uploader.Engine
{
    /// <summary>
    /// Uploads the files of a local directory as documents of a server folder (0: no folder); with
    /// UploadSubDir each sub-directory becomes a sub-folder of the same type. With skipExisting a file
    /// whose CRC-32 the server already knows is not sent again.
    /// </summary>
    public class Uploader
    {
        public Boolean UploadSubDir;
        public ProgressProvider ProgressProvider { get; } = new ProgressProvider();

        protected Connection connection;
        protected String sourcePath;
        protected Int32 folderId;
        protected Boolean skipExisting;

        public Uploader(Connection connection, IProgressListener listener, String sourcePath, Int32 folderId, Boolean skipExisting)
        {
            this.connection = connection;
            this.sourcePath = sourcePath;
            this.folderId = folderId;
            this.skipExisting = skipExisting;
            ProgressProvider.Add(listener);
        }

        public void Upload()
        {
            // Stays true only if every file is skipped or becomes a document and no exception
            // escapes.
            Boolean result = true;
            try
            {
                String[] files = Directory.GetFiles(sourcePath, "*", UploadSubDir ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                ProgressProvider.OnReady(files.Length);

                FolderDAO folderDao = new FolderDAO(connection);
                // New sub-folders take the target folder's type. With no target (0 or less), or
                // when the target cannot be read, they use the plain Folder type.
                Int32 folderType = folderId > 0 ? folderDao.Get(folderId)?.type ?? FolderBase.Type.Folder : FolderBase.Type.Folder;
                Dictionary<String, Int32?> folders = new Dictionary<String, Int32?>(StringComparer.OrdinalIgnoreCase);
                // Seeds the cache with the source directory as a full path without a trailing
                // separator, the form GetDirectoryName gives for a file's directory, so
                // GetFolder's recursion stops here. A null value means the server root.
                folders[Path.GetFullPath(sourcePath).TrimEnd(Path.DirectorySeparatorChar)] = folderId > 0 ? folderId : (Int32?)null;
                FileDAO fileDao = new FileDAO(connection);
                DocumentDAO documentDao = new DocumentDAO(connection);

                foreach (String file in files)
                {
                    String name = Path.GetFileName(file);
                    ProgressProvider.OnMessage("upload", name);
                    // The lookup key is the CRC-32 of the file's content, not its name; a non-null
                    // answer skips the file.
                    if (skipExisting && fileDao.Exist(HashTools.Crc32(file)) != null)
                    {
                        ProgressProvider.OnMessage("skip", name + " is already on the server");
                        ProgressProvider.OnStep();
                        continue;
                    }
                    Int32? target = GetFolder(folderDao, folders, Path.GetDirectoryName(Path.GetFullPath(file)), folderType);
                    UploadResult upload = fileDao.Upload(new FileData(name, File.ReadAllBytes(file)));
                    // A document is created only when the upload returned a result.
                    Document document = upload == null ? null : documentDao.Create(new Document { name = name, file_uuid = upload.file_uuid, folder_id = target });
                    if (document == null)
                    {
                        result = false;
                        Error error = fileDao.Error ?? documentDao.Error ?? folderDao.Error;
                        ProgressProvider.OnMessage("error", name + ": " + error?.message);
                    }
                    ProgressProvider.OnStep();
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining files; OnFinish below still runs, with false.
                result = false;
                ProgressProvider.OnMessage("error", ex.Message);
            }
            ProgressProvider.OnFinish(result);
        }

        /// <summary>
        /// The server folder of a local directory, created under the folder of its parent directory.
        /// </summary>
        protected Int32? GetFolder(FolderDAO folderDao, Dictionary<String, Int32?> folders, String directory, Int32 folderType)
        {
            // Example: with source C:\Data and file C:\Data\A\B\x.pdf, the lookup for C:\Data\A\B
            // misses and recurses to C:\Data\A, which misses and reaches the seeded C:\Data. A is
            // then created under the target, and B under A, and both ids are cached. A failed
            // creation caches null, so that directory is not retried.
            Int32? id;
            if (folders.TryGetValue(directory, out id))
                return id;
            Int32? parent = GetFolder(folderDao, folders, Path.GetDirectoryName(directory), folderType);
            Folder folder = folderDao.Create(Path.GetFileName(directory), folderType, null, parent ?? 0);
            folders[directory] = folder?.id;
            return folder?.id;
        }
    }
}
