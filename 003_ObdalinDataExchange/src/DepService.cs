/*
 * Moves files between local folders and the DEP service through its REST SDK. It uploads zipped,
 * optionally split, password-protected archives, uploads single or multiple documents into
 * batches, and downloads documents with checksum verification. The two archive uploads share one
 * pattern: SplitZip writes the parts into a GUID-named temporary subfolder, each part is uploaded
 * with up to three attempts, the temporary folder is deleted, and only then is the batch set
 * ready. Document uploads resolve a folder, an optional journal and a batch first, caching
 * validated ids in _currentFolderId and _currentBatchId so later calls skip those lookups.
 * Downloads write into _downloadPath after IsInDownloadPath accepts the name, and after fetching
 * bytes they delete or flag the remote file only once the local hash matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.ServiceModel;
using System.Runtime.InteropServices;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using const_rt = ObdaLin.DEP.SDK.DotNet.Client.Constantes;
using tools_rt = ObdaLin.DEP.SDK.DotNet.Client.Tools;
using dao_rt = ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ZalreDor.Tools;

namespace Obdalin.DataExchange
{
    public partial class DepService : IObdaLinDepService
    {
        #region DepService methods

        /// <summary>
        /// Zips the source file into a temporary subfolder, creates a batch of the OnWeb custom
        /// type in folderId on the factory's connection, uploads every archive part into it and
        /// marks the batch ready. On success, Id holds the new batch id and TokenSession echoes the
        /// caller's token. sizeFile is the segment size in kilobytes and is passed straight to
        /// SplitZip.
        /// </summary>
        public Result UploadToObdaLinOnWeb(string tokenSession, string directoryPath, string fileName, string folderId, int sizeFile)
        {
            // The whole upload needs a factory with a connection whose Refresh(false) returns
            // true; any other case falls through to the NoSession error at the end.
            if (_DepFactory != null && _DepFactory.Connection != null && _DepFactory.Connection.Refresh(false))
            {
                // These checks repeat SplitZip's own checks so that the caller gets a specific
                // error code (NoDownloadPath or NoFile) rather than the generic NoZip.
                if (!Directory.Exists(directoryPath))
                    return SetInternalError(tokenSession, InternalErrorType.NoDownloadPath);
                if (!File.Exists(directoryPath + "\\" + fileName))
                    return SetInternalError(tokenSession, InternalErrorType.NoFile);

                string zipFileName = string.Empty;
                // directoryPath is reassigned to the GUID subfolder that holds the archive parts.
                // The original folder and source file are never touched again, and every later
                // DeleteDirectory call removes only this temporary folder.
                directoryPath = SplitZip(true, sizeFile, directoryPath, fileName, out zipFileName);
                if (string.IsNullOrWhiteSpace(directoryPath))
                    return SetInternalError(tokenSession, InternalErrorType.NoZip);

                // An empty temporary folder means no archive was written, so the folder is removed
                // and the call reports NoFile.
                if (IsDirectoryEmpty(directoryPath))
                {
                    DeleteDirectory(directoryPath);
                    return SetInternalError(tokenSession, InternalErrorType.NoFile);
                }
                // Every file in the temporary folder is an archive part (for example a .z01 and a
                // .ZIP when the archive was split), and each one is uploaded as a separate file
                // into the same batch.
                string[] files = Directory.GetFiles(directoryPath, "*.*");

                Result res = new Result();

                var batch = new ObdaLin.DEP.SDK.DotNet.Client.OM.Batch();
                batch.custom_type = CustomTypeObdaLinOnWeb;
                batch.folder_id = folderId;

                // CreateBatchRest fills res by ref; when it returns null, that res is returned
                // unchanged as the error result.
                batch = this.CreateBatchRest(ref res, batch);
                if (batch == null)
                    return res;

                var dao_file = new ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO(this._DepFactory.Connection);
                int countRetry = 0;
                ObdaLin.DEP.SDK.DotNet.Client.OM.UploadResult.FileResult fileResult;
                // Each part gets up to three upload attempts. countRetry is reset per part, and
                // the loop breaks early only on a non-null result with error 0.
                for (int i = 0; i < files.Length; i++)
                {
                    countRetry = 0;
                    do
                    {
                        fileResult = dao_file.Upload(batch.id, new ObdaLin.DEP.SDK.DotNet.Client.OM.FileData(files[i]));
                        countRetry++;
                        if (fileResult != null && fileResult.error == 0)
                            break;
                    } while (countRetry < 3);
                    // The whole upload is abandoned when the last attempt returned error 2063 or
                    // when three attempts ended without success. A success on the third attempt
                    // leaves error at 0, so it passes this check. On abort, the temporary folder
                    // is removed and the error comes from the FileDAO.
                    if ((fileResult != null && fileResult.error == 2063) || countRetry >= 3 && (fileResult == null || fileResult.error != 0))
                    {
                        DeleteDirectory(directoryPath);
                        return SetError(dao_file.Error, InternalErrorType.None);
                    }
                }
                // The temporary parts are removed once all uploads succeed, before the batch is
                // marked ready, so a SetReady failure still leaves no local leftovers.
                DeleteDirectory(directoryPath);
                var dao_batch = new ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO(this._DepFactory.Connection);
                // SetReady(batch.id, true) is the last remote step; its failure is reported from
                // the BatchDAO error even though all parts were uploaded.
                if (dao_batch.SetReady(batch.id, true) == false)
                    return SetError(dao_batch.Error, InternalErrorType.None);
                res.IsSuccess = true;
                res.TokenSession = tokenSession;
                res.Id = batch.id;
                // The connection is closed only on this success path; every earlier return leaves
                // it open.
                this._DepFactory.Connection.Close();
                return res;
            }
            return this.SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Counts both files and subdirectories, so a folder that holds only an empty subfolder is
        /// not reported as empty.
        /// </summary>
        private bool IsDirectoryEmpty(string path)
        {
            return !Directory.EnumerateFileSystemEntries(path).Any();
        }

        /// <summary>
        /// Recursive delete that swallows every exception and reports the outcome as a bool. The
        /// callers in this file ignore that result, so a failed cleanup never changes what they
        /// return.
        /// </summary>
        private bool DeleteDirectory(string path)
        {
            try
            {
                Directory.Delete(path, true);
                return true;
            }
            catch (Exception) {; }
            return false;
        }

        /// <summary>
        /// Creates a GUID-named subfolder inside directoryPath and saves the file there as a new
        /// archive with a random GUID name ending in .ZIP. It returns the subfolder path, or an
        /// empty string when the source folder or file is missing or the subfolder cannot be
        /// created. zipFileName stays empty in those failure cases.
        /// </summary>
        public string SplitZip(bool withPasswordAuto, int sizeFile, string directoryPath, string fileName, out string zipFileName)
        {
            zipFileName = string.Empty;

            if (!Directory.Exists(directoryPath))
                return string.Empty;
            if (!File.Exists(directoryPath + "\\" + fileName))
                return string.Empty;

            // A fresh GUID per call keeps concurrent or repeated calls on the same source folder
            // from writing into the same temporary folder.
            string newPath = directoryPath + @"\" + Guid.NewGuid().ToString();
            try
            {
                Directory.CreateDirectory(newPath);
            }
            catch (Exception) { return string.Empty; }
            if (!Directory.Exists(newPath))
                return string.Empty;

            // This is a second, independent GUID. The callers reuse it: the upload methods derive
            // the archive password from it, and the token encryption key from it.
            zipFileName = Guid.NewGuid().ToString() + ".ZIP";

            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                // The password is the archive's GUID text, without the .ZIP suffix, with its
                // characters reversed. For example, a name starting "1a2b" and ending "9f" becomes
                // a password starting "f9" and ending "b2a1".
                if (withPasswordAuto)
                    zip.Password = Reverse(zipFileName.Replace(".ZIP", ""));
                // The empty directory-in-archive argument puts the file at the archive root
                // instead of under its full source path.
                zip.AddFile(directoryPath + "\\" + fileName, "");
                zip.Comment = @"ObdaLin";
                // sizeFile is in kilobytes. For example, 500 gives segments of 512000 bytes and
                // the archive is split into several part files. A value of zero or below leaves
                // the archive as a single file.
                if (sizeFile > 0)
                    zip.MaxOutputSegmentSize = sizeFile * 1024;
                // The archive and any segments are written only into the new subfolder. The using
                // block disposes the ZipFile once saving ends.
                zip.Save(newPath + @"\" + zipFileName);
            }
            // Returns the folder rather than the archive path, because callers upload every file
            // found in it.
            return newPath;
        }

        /// <summary>
        /// Checks that _downloadPath + name resolves to a location strictly inside the download
        /// folder, which guards the download methods against names such as "..\x" that would climb
        /// out of it. A null or empty name, or any exception from path resolution (for example
        /// invalid characters), yields false.
        /// </summary>
        private bool IsInDownloadPath(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            try
            {
                // With no download path configured, the base becomes the process's current
                // directory, written as "." plus the separator so that GetFullPath yields a
                // directory path ending in a separator.
                string basePath = string.IsNullOrEmpty(this._downloadPath) ? "." + Path.DirectorySeparatorChar : this._downloadPath;
                string fullBase = Path.GetFullPath(basePath);
                // A base without a trailing separator is treated as a file path and reduced to its
                // parent. For example, C:\dl resolves to C:\, while C:\dl\ stays as it is.
                if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    fullBase = Path.GetDirectoryName(fullBase) ?? fullBase;
                // Forcing exactly one trailing separator stops a sibling such as C:\dl2\x from
                // matching the base C:\dl by plain prefix.
                fullBase = fullBase.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // The target is built the same way the download methods build it, by plain
                // concatenation, so _downloadPath must end with a separator for names to land
                // inside it.
                string fullTarget = Path.GetFullPath(this._downloadPath + name);
                // The strict length check rejects a name that resolves to the base folder itself,
                // such as ".". Example: base C:\dl\ and name a.pdf give C:\dl\a.pdf, which is
                // accepted, while name ..\a.pdf gives C:\a.pdf, which is rejected.
                return fullTarget.Length > fullBase.Length && fullTarget.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns s with its characters in reverse order; SplitZip uses it to build the archive
        /// password.
        /// </summary>
        private static string Reverse(string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        /// <summary>
        /// Uploads the zipped file through a plugin batch endpoint on its own new connection rather
        /// than the factory's, so no session check is made. The POST response supplies both the
        /// access token for later calls and the batch id. The result's TokenSession is that new
        /// access token, not a caller token. A null moduleString or notificationAddress throws a
        /// NullReferenceException before any request is sent.
        /// </summary>
        public Result UploadToExactOnline(string directoryPath, string fileName, string licenseSerial, string licenseName, string installationCode, string moduleString, string adminCode, string folderName, string accessToken, string refreshToken, string expiresAt, string notificationAddress, int sizeFile)
        {
            if (!Directory.Exists(directoryPath))
                return SetInternalError(string.Empty, InternalErrorType.NoDownloadPath);
            if (!File.Exists(directoryPath + "\\" + fileName))
                return SetInternalError(string.Empty, InternalErrorType.NoFile);

            string zipFileName = string.Empty;
            // Same temporary-folder flow as the OnWeb upload: directoryPath now points at the GUID
            // subfolder, and every error return after this line deletes it first.
            directoryPath = SplitZip(true, sizeFile, directoryPath, fileName, out zipFileName);
            if (string.IsNullOrWhiteSpace(directoryPath))
                return SetInternalError(string.Empty, InternalErrorType.NoZip);

            if (IsDirectoryEmpty(directoryPath))
            {
                DeleteDirectory(directoryPath);
                return SetInternalError(string.Empty, InternalErrorType.NoFile);
            }
            string[] files = Directory.GetFiles(directoryPath, "*.*");

            //license part
            JObject jSonLicense = new JObject();
            // The license identity is serialized to JSON, encrypted, and sent only in request
            // headers, not in the batch body.
            jSonLicense.Add("serial", licenseSerial);
            jSonLicense.Add("name", licenseName);
            jSonLicense.Add("installation_code", installationCode);

            // The license is encrypted with Rijndael using adminCode followed by moduleString with
            // its dashes removed as the key. For example, module "AB-12" and admin code "X" give
            // the key "XAB12".
            string licenseEncryptedPassword = CryptoTools.Rijndael.Encrypt(JsonConvert.SerializeObject(jSonLicense), adminCode + moduleString.Replace("-", ""));
            Dictionary<string, string> customHeaders = new Dictionary<string, string>
            { {"X-ObdaLin-Serial", licenseSerial},{"X-ObdaLin-Key", licenseEncryptedPassword}};

            //metadata part :
            JObject metadata_content = new JObject();
            // Both tokens are encrypted with a key built from the upper-cased, trimmed archive
            // name followed by the upper-cased, trimmed source file name. For example, archive
            // "e4….zip" and file "data.bak" give "E4….ZIPDATA.BAK". This ties the key to the GUID
            // generated in SplitZip.
            metadata_content.Add("AccessToken", CryptoTools.Rijndael.Encrypt(accessToken, zipFileName.ToUpper().Trim() + fileName.ToUpper().Trim()));
            metadata_content.Add("RefreshToken", CryptoTools.Rijndael.Encrypt(refreshToken, zipFileName.ToUpper().Trim() + fileName.ToUpper().Trim()));
            metadata_content.Add("ExpiresAt", expiresAt);
            // Only the notification address is trimmed; ExpiresAt and the folder name are sent
            // exactly as given.
            metadata_content.Add("NotificationAddress", notificationAddress.Trim());

            JObject metadata_json = new JObject();
            metadata_json.Add("custom_type", CustomTypeExactOnline);
            metadata_json.Add("folder_name", folderName);
            metadata_json.Add("metadata", metadata_content);

            //new batch zalrinex part
            ObdaLin.DEP.SDK.DotNet.Client.Authentication auth = new ObdaLin.DEP.SDK.DotNet.Client.Authentication(this._endPoint, _ObdalinApplicationId);
            var con = new ObdaLin.DEP.SDK.DotNet.Client.Connection(auth);
            // The batch is created with a POST to the plugin route, sending the JSON body and the
            // license headers. This request carries no batch id yet; the response provides one.
            ObdaLin.DEP.SDK.DotNet.Client.OM.Result result = con.Query("POST", new ObdaLin.DEP.SDK.DotNet.Client.Tools.Url(con, string.Format("plugins/obdalin/zalrinex/batches")).ToUri(), metadata_json, customHeaders);

            // Only HTTP 201 Created counts as success; any other status removes the temporary
            // folder and reports DepError.
            if (result.status != HttpStatusCode.Created)
            {
                DeleteDirectory(directoryPath);
                return SetInternalError(string.Empty, InternalErrorType.DepError);
            }
            // One response body is read twice: as an auth response, to obtain the access token and
            // its lifetime, and as a raw JObject, to read batch_id.
            var authResponse = result.Value<ObdaLin.DEP.SDK.DotNet.Client.OM.AuthResponse>();
            auth.SetAccessToken(authResponse.access_token, DateTime.Now.AddSeconds(authResponse.expires_in));
            // A response without a batch_id field makes the indexer return null, and ToString then
            // throws.
            string batch_id = result.Value<Newtonsoft.Json.Linq.JObject>()["batch_id"].ToString();

            // The file and batch DAOs run on con, whose authentication now carries the token from
            // the response. For example, expires_in 3600 gives an expiry one hour from
            // DateTime.Now.
            var dao_file = new ObdaLin.DEP.SDK.DotNet.Client.DAO.FileDAO(con);
            ObdaLin.DEP.SDK.DotNet.Client.OM.UploadResult.FileResult fileResult;
            int countRetry = 0;
            // Uses the same three-attempt upload per part and the same abort rule, including error
            // 2063, as the OnWeb upload.
            for (int i = 0; i < files.Length; i++)
            {
                countRetry = 0;
                do
                {
                    fileResult = dao_file.Upload(batch_id, new ObdaLin.DEP.SDK.DotNet.Client.OM.FileData(files[i]));
                    countRetry++;
                    if (fileResult != null && fileResult.error == 0)
                        break;
                } while (countRetry < 3);
                if ((fileResult != null && fileResult.error == 2063) || countRetry >= 3 && (fileResult == null || fileResult.error != 0))
                {
                    DeleteDirectory(directoryPath);
                    return SetError(dao_file.Error, InternalErrorType.None);
                }
            }
            // The temporary folder is removed before the batch is marked ready, so the parts are
            // gone whether or not SetReady succeeds.
            DeleteDirectory(directoryPath);
            var dao_batch = new ObdaLin.DEP.SDK.DotNet.Client.DAO.BatchDAO(con);
            if (dao_batch.SetReady(batch_id, true) == false)
                return SetError(dao_batch.Error, InternalErrorType.None);
            Result res = new Result();
            res.IsSuccess = true;
            // The caller receives the access token issued by the batch endpoint, and can reuse it
            // with the same application.
            res.TokenSession = authResponse.access_token;
            res.Id = batch_id;
            con.Close();
            return res;
        }

        /// <summary>
        /// Sends the file to the non-SQL view type and closes the batch when the upload succeeds.
        /// </summary>
        public Result UploadToObdaLinView(string tokenSession, string userLogin, string fileName, string directoryPath, string folderCode, string folderVatNumber)
        {
            return this.SendToObdaLinView(tokenSession, userLogin, fileName, directoryPath, folderCode, folderVatNumber, false);

        }
        /// <summary>
        /// Upload document to DEP directory
        /// </summary>
        /// <param name="tokenSession">current Token Session</param>
        /// <param name="userLogin">GUID of user login</param>
        /// <param name="fileName">Name of file to upload</param>
        /// <param name="directoryPath">Directory of file (if is null or empty consider fileName is a complete path)</param>
        /// <param name="folderCode">Code of folder</param>
        /// <param name="folderVatNumber">Vat Number of folder (use just if the id and the code of folder aren't available</param>
        /// <param name="isSql">if true upload to ObdaLinViewSql, else to ObdaLinView</param>
        /// <returns>Object contain the request's Result</returns>
        public Result SendToObdaLinView(string tokenSession, string userLogin, string fileName, string directoryPath, string folderCode, string folderVatNumber, bool isSql = false)
        {
            Result res;
            // The flag selects only the custom type; folder, journal and batch handling are the
            // same for both.
            var type = isSql ? CustomTypeObdaLinViewSQL : CustomTypeObdaLinView;
            // The caller's folder id, license, tag and batch id are passed as empty strings, so
            // this upload always resolves the folder from folderCode and gets a new batch.
            res = this.UploadDocument(tokenSession, userLogin, fileName, directoryPath, "", folderCode, "", folderVatNumber, type, "", "");
            // CloseBatch runs only after a successful upload, and its Result replaces the upload
            // result. The caller therefore sees the close outcome, not the document tag.
            if (res.IsSuccess)//close batch
                res = this.CloseBatch(tokenSession, res.Id);
            return res;
        }

        /// <summary>
        /// Same path as the plain view upload, but with isSql true, so the batch uses the SQL view
        /// custom type.
        /// </summary>
        public Result UploadWBCSQLToObdaLinView(string tokenSession, string userLogin, string fileName, string directoryPath, string folderCode, string folderVatNumber)
        {
            return this.SendToObdaLinView(tokenSession, userLogin, fileName, directoryPath, folderCode, folderVatNumber, true);
        }

        /// <summary>
        /// Delete document and batch if no more document
        /// </summary>
        /// <param name="tokenSession">current Token Session</param>
        /// <param name="documentId">Id of document. possibility to use the uploaded document id (if not use id of previous document)</param>
        /// <param name="batchId">Id of batch to delete if there is no more document in the batch (Not required).</param>
        /// <returns>Object contain the request's Result</returns>
        public Result AutoDeleteDocumentAndBatchIfEmpty(string tokenSession, string documentId, string batchId)
        {
            // Requires only the factory; the connection is not refreshed here.
            if (this._DepFactory != null)
            {
                Result res = new Result();
                //delete document
                if (!string.IsNullOrEmpty(documentId))
                {
                    // A document deletion failure stops the call before the batch is examined.
                    // DeleteFileRest fills res by ref.
                    if (!this.DeleteFileRest(ref res, documentId))
                        return res;
                }

                // Without a batch id the call reports NoBatch, even when the document was deleted
                // successfully just before.
                if (!string.IsNullOrEmpty(batchId))
                {
                    // The batch is deleted only when its remaining document count is zero, so one
                    // batch can hold several uploads until the last of them is removed.
                    if (this.GetDocumentCount(tokenSession, batchId).Count == 0)
                    {
                        return DeleteBatch(tokenSession, batchId);
                    }
                    // A batch that still holds documents is left in place and reported as a
                    // success, with its id in Id.
                    res = new Result();
                    res.IsSuccess = true;
                    res.TokenSession = tokenSession;
                    res.Id = batchId;
                    return res;
                }
                else
                    return SetInternalError(tokenSession, InternalErrorType.NoBatch);
            }
            return this.SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Resolves the target folder, an optional journal and the batch, applies processing
        /// options to newly created batches, then uploads one file. On success, Id is the batch id
        /// and Tag is the tag returned by the upload. The MarshalAs attributes make the two option
        /// arrays marshal as arrays of wide strings for COM callers.
        /// </summary>
        public Result UploadDocument(string tokenSession, string userLogin, string fileName, string directoryPath, string licenseCode, string folderCode, string folderId,
            string folderVatNumber, string customType, string tag, string batchId, uint processingAction,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)]
            string[] processingOptionsName,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)]
            string[] processingOptionsValue,
            string JournalName)
        {
            // Requires only the factory; any REST error from the helpers is returned through res,
            // which they fill by ref.
            if (this._DepFactory != null)
            {
                Result res = new Result();
                //get folder id by code
                if (string.IsNullOrEmpty(folderId))
                {
                    // With no folder id, folderCode is mandatory and the folder is looked up by
                    // code. This path does not update _currentFolderId.
                    if (!string.IsNullOrEmpty(folderCode))
                    {
                        ObdaLin.DEP.SDK.DotNet.Client.OM.Folder folder = this.GetFolderRest(ref res, string.Empty, folderCode);
                        if (folder != null)
                        {
                            folderId = folder.id;
                        }
                        else
                            return res;
                    }
                    else
                        return SetInternalError(tokenSession, InternalErrorType.NoFolder);
                }
                else if (string.IsNullOrEmpty(_currentFolderId))
                {
                    // A given folder id is checked remotely only when nothing is cached yet or it
                    // differs from the cached id. Once checked, it is cached, so repeated calls
                    // with the same folder skip the lookup.
                    if (this.GetFolderRest(ref res, folderId) == null)
                    {
                        return res;
                    }
                    this._currentFolderId = folderId;
                }
                else if (this._currentFolderId != folderId)
                {
                    if (this.GetFolderRest(ref res, folderId) == null)
                    {
                        return res;
                    }
                    this._currentFolderId = folderId;
                }
                // This is false only when a folder found by code came back with an empty id; in
                // that case the call returns a failed res.
                if (!string.IsNullOrEmpty(folderId))
                {
                    string journal_id = "";
                    // Dispute documents always go into the folder's "Dispute" journal, which is
                    // created with the value 100 when it is missing.
                    if (customType == CustomTypeDisputeDoc)
                    {
                        //get journal "Dispute"
                        ObdaLin.DEP.SDK.DotNet.Client.OM.Journal journal = this.GetJournalRest(ref res, "", folderId, "Dispute");
                        if (journal == null)
                        {
                            journal = this.CreateJournalRest(ref res, new ObdaLin.DEP.SDK.DotNet.Client.OM.Journal(folderId, "Dispute", 100, ""));
                            if (journal == null)
                            {
                                return res;
                            }

                        }
                        journal_id = journal.id;
                    }

                    if (!string.IsNullOrEmpty(JournalName))
                    {
						// Journal names are lower-cased before lookup and creation, so "Sales" and
						// "sales" map to the same journal. A named journal is created with 0
						// instead of 100, and its id overrides the Dispute journal id when both
						// apply.
						JournalName = JournalName.ToLower();
                        ObdaLin.DEP.SDK.DotNet.Client.OM.Journal journal = this.GetJournalRest(ref res, "", folderId, JournalName);
                        if (journal == null)
                        {
                            journal = this.CreateJournalRest(ref res, new ObdaLin.DEP.SDK.DotNet.Client.OM.Journal(folderId, JournalName, 0, ""));
                            if (journal == null)
                            {
                                return res;
                            }

                        }
                        journal_id = journal.id;
                    }

                    // isNewBatch decides below whether processing options are sent, so it must be
                    // true only when this call created the batch.
                    string batch_id = batchId;
                    bool isNewBatch = false;

                    // Without a caller batch id, a new batch is created with the folder, journal,
                    // tag, type and processing action, and it becomes the cached current batch.
                    if (string.IsNullOrEmpty(batch_id))
                    {
                        var batch = this.CreateBatchRest(ref res, new ObdaLin.DEP.SDK.DotNet.Client.OM.Batch(folderId, journal_id, tag, customType, (int)processingAction, ""));
                        if (batch == null)
                            return res;
                        batch_id = batch.id;
                        this._currentBatchId = batch.id;
                        isNewBatch = true;

                    }
                    else if (this._currentBatchId != batch_id)
                    {
                        // A batch id that differs from the cached one is verified remotely. If it
                        // no longer exists, a new batch replaces it, and the caller learns the new
                        // id from Id in the result. An id equal to the cached one is reused
                        // without any remote check.
                        var batch = GetBatchRest(ref res, batch_id, false);
                        if (batch == null)
                        {
                            // The replacement batch is created with the same folder, journal, tag,
                            // type and processing action as a first-time batch.
                            batch = this.CreateBatchRest(ref res, new ObdaLin.DEP.SDK.DotNet.Client.OM.Batch(folderId, journal_id, tag, customType, (int)processingAction, ""));
                            if (batch == null)
                                return res;
                            batch_id = batch.id;
                            this._currentBatchId = batch_id;
                            isNewBatch = true;
                        }

                    }

                    // Safety net in case the created batch came back with an empty id.
                    if (string.IsNullOrEmpty(batch_id))
                        return SetInternalError(tokenSession, InternalErrorType.NoBatch);

                    // Options are applied only to a batch created by this call, only for
                    // non-dispute types, and only when the name and value arrays have the same
                    // length. Arrays of different lengths are skipped silently and do not cause an
                    // error.
                    if (customType != CustomTypeDisputeDoc && isNewBatch &&
                        processingOptionsName != null && processingOptionsValue != null &&
                        processingOptionsName.Length == processingOptionsValue.Length)
                    {
                        // Options are sent as one update per name/value pair in array order; the
                        // first failing update ends the call and returns its res.
                        for (int i = 0; i < processingOptionsName.Length; i++)
                        {
                            if (!this.UpdateBatchRest(ref res, batch_id, processingOptionsName[i], processingOptionsValue[i]))
                            {
                                return res;
                            }
                        }

                    }
                    // The file path is formed by plain concatenation, so directoryPath must be
                    // empty or end with a separator. The overload returns the uploaded tag and its
                    // own Result through out parameters.
                    string tagUploaded = string.Empty;
                    //upload document
                    if (!this.UploadDocument(tokenSession, directoryPath + fileName, out tagUploaded, batch_id, out res))
                    {
                        // When the upload produced a tag before failing, the partial document is
                        // removed, and so is the batch if that leaves it empty. The upload's res
                        // is still what gets returned.
                        if (!string.IsNullOrEmpty(tagUploaded))
                            this.AutoDeleteDocumentAndBatchIfEmpty(tokenSession, tagUploaded, batch_id);
                        res.IsSuccess = false;
                        return res;
                    }
                    // res here is the Result produced by the upload overload, filled in with the
                    // batch id and tag.
                    res.IsSuccess = true;
                    res.TokenSession = tokenSession;
                    res.Id = batch_id;
                    res.Tag = tagUploaded;
                    return res;
                }

                // Reached only when folder resolution left folderId empty.
                res.IsSuccess = false;
                return res;
            }
            return this.SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Uploads several files into one batch and returns one Result per file, followed by a
        /// final summary Result that carries the batch id. Error exits return a list that holds
        /// only the error Result, except the empty-folder-id exit at the end, which returns an
        /// empty list.
        /// </summary>
        public List<Result> UploadDocuments(string tokenSession, string userLogin, IList<ScanFile> files, string licenseCode, string folderCode,
            string folderId, string folderVatNumber, string customType, string tag, string batchId)
        {
            List<Result> list = new List<Result>();
            if (this._DepFactory != null)
            {
                Result res = new Result();
                // The REST connection is tested before any lookup; on failure, its res is the only
                // list entry.
                if (!this.TestRestConnection(ref res))
                {
                    list.Add(res);
                    return list;
                }

                //get folder id by code
                if (string.IsNullOrEmpty(folderId))
                {
                    // Without a folder id, both a license code and a folder code are required, and
                    // the folder is looked up by code within that license's id.
                    ObdaLin.DEP.SDK.DotNet.Client.OM.License lic = new ObdaLin.DEP.SDK.DotNet.Client.OM.License();
                    if (!string.IsNullOrEmpty(licenseCode))
                    {
                        lic = GetRestLicense(string.Empty, ref res, licenseCode, "", false);
                        if (lic == null)
                        {
                            res.IsSuccess = false;
                            list.Add(res);
                            return list;
                        }
                    }
                    else
                    {
                        list.Add(SetInternalError(tokenSession, InternalErrorType.NoLicense));
                        return list;
                    }
                    if (!string.IsNullOrEmpty(folderCode))
                    {
                        ObdaLin.DEP.SDK.DotNet.Client.OM.Folder folder = this.GetFolderRest(ref res, string.Empty, folderCode, lic.id);
                        if (folder != null)
                        {
                            folderId = folder.id;
                        }
                        else
                        {
                            res.IsSuccess = false;
                            list.Add(res);
                            return list;
                        }
                    }
                    else
                    {
                        list.Add(SetInternalError(tokenSession, InternalErrorType.NoFolder));
                        return list;
                    }
                }
                else
                {
                    // A given folder id is always verified here; unlike the single-file upload,
                    // this method neither reads nor updates _currentFolderId.
                    if (this.GetFolderRest(ref res, folderId) == null)
                    {
                        list.Add(res);
                        return list;
                    }
                }

                if (!string.IsNullOrEmpty(folderId))
                {
                    string batch_id = batchId;
                    // A new batch is created only when none is given. It has no journal and
                    // processing action 0, and it is not cached as the current batch.
                    if (string.IsNullOrEmpty(batch_id))
                    {
                        var batch = this.CreateBatchRest(ref res, new ObdaLin.DEP.SDK.DotNet.Client.OM.Batch(folderId, "", tag, customType, 0, ""));
                        if (batch != null)
                            batch_id = batch.id;

                    }
                    // Covers both a failed batch creation and a creation that returned no id.
                    if (string.IsNullOrEmpty(batch_id))
                    {
                        list.Add(SetInternalError(tokenSession, InternalErrorType.NoBatch));
                        return list;
                    }
                    bool isErrorUpload = false;
                    // A null or empty file list uploads nothing, and the summary entry reports
                    // success.
                    if (files != null && files.Count > 0)
                    {
                        string tagUploaded = string.Empty;
                        bool isSuccess = true;
                        foreach (ScanFile item in files)
                        {
                            // Each file's Result comes from the upload overload and is added
                            // whether or not the upload succeeded, so list positions follow the
                            // order of files, with the summary last.
                            Result res_upload = new Result();
                            if (!this.UploadDocument(tokenSession, item.DirectoryPath + item.FileName, out tagUploaded, batch_id, out res_upload))
                            {
                                isSuccess = false;
                            }
                            res_upload.TokenSession = tokenSession;
                            res_upload.Tag = tagUploaded;
                            list.Add(res_upload);
                            // isSuccess is reset after each file, while isErrorUpload stays set
                            // once any file fails.
                            if (!isSuccess)
                                isErrorUpload = true;
                            isSuccess = true;
                        }
                    }
                    // The summary reuses the folder/batch res and is successful only if every file
                    // uploaded.
                    res.IsSuccess = !isErrorUpload;
                    res.TokenSession = tokenSession;
                    res.Id = batch_id;
                    list.Add(res);
                    return list;
                }

                // Reached only if folder resolution left folderId empty, in which case the list is
                // returned with no entries.
                res.IsSuccess = false;
                return list;
            }
            list.Add(this.SetInternalError(tokenSession, InternalErrorType.NoSession));
            return list;
        }

        /// <summary>
        /// Reports the batch's document count in Count.
        /// </summary>
        public Result GetDocumentCount(string tokenSession, string batchId)
        {
            if (this._DepFactory != null)
            {
                Result res = new Result();
                // IsSuccess is set to true whatever CountFileRest put into res, so callers such as
                // AutoDeleteDocumentAndBatchIfEmpty act on Count alone.
                res.Count = this.CountFileRest(ref res, batchId);
                res.IsSuccess = true;
                res.TokenSession = tokenSession;
                return res;
            }
            return this.SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Returns three parallel arrays for the batch: List holds document names, ListId their
        /// ids, and ListCheckSum their checksums, with the same index naming the same document.
        /// </summary>
        public Result GetDocumentList(string tokenSession, string batchId)
        {
            if (this._DepFactory != null)
            {
                Result res = new Result();
                res.IsSuccess = true;
                res.TokenSession = tokenSession;

                // The null argument asks ListFileRest for the whole list rather than one indexed
                // entry.
                var dep_resultlist = this.ListFileRest(ref res, batchId, null);
                List<string> resultList = new List<string>();
                List<string> resultListIndex = new List<string>();
                List<string> resultCheckSum = new List<string>();
                string pathName = "";
                string hashMethod = "";
                // Both out values are reset before each call so a document whose checksum is not
                // found does not inherit the previous one; the hash method is read but not
                // returned.
                for (var i = 0; i < dep_resultlist.Count; i++)
                {
                    resultList.Add(dep_resultlist[i].name);
                    resultListIndex.Add(dep_resultlist[i].id);
                    pathName = "";
                    hashMethod = "";
                    GetCheckSumAndHashMethod(dep_resultlist[i], ref pathName, ref hashMethod);
                    resultCheckSum.Add(pathName);
                }
                res.IsSuccess = true;
                res.TokenSession = tokenSession;
                res.List = resultList.ToArray();
                res.ListId = resultListIndex.ToArray();
                res.ListCheckSum = resultCheckSum.ToArray();
                return res;
            }
            return this.SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Looks up a document by name in the batch's approval list and returns its id in Id and
        /// its data serialized as JSON in Tag. When no name matches, the call still succeeds with
        /// Id and Tag left unset.
        /// </summary>
        public Result GetJSonApprovalStatus(string tokenSession, string batchId, string docName)
        {
            if (this._DepFactory != null)
            {
                Result res = new Result();
                // The batch must exist; otherwise, the lookup error in res is returned.
                if (this.GetBatchRest(ref res, batchId, false) == null)
                    return res;
                // res is replaced so that the batch lookup's state does not leak into the approval
                // result.
                res = new Result();
                // Names are compared after upper-casing both sides, so the match ignores case; a
                // null docName throws here.
                docName = docName.ToUpper();
                var dep_resultlist = this.ListDocumentApprovalRest(ref res, batchId, null);
                for (int i = 0; i < dep_resultlist.Count; i++)
                {
                    // Only the first matching document is used.
                    if (dep_resultlist[i].Name.ToUpper().CompareTo(docName) == 0)
                    {
                        res.Id = dep_resultlist[i].id;
                        res.Tag = tools_rt.JTools.Serialize(dep_resultlist[i].Data);
                        break;
                    }
                }
                // Success is reported even when ListDocumentApprovalRest recorded an error in res.
                res.IsSuccess = true;
                res.TokenSession = tokenSession;
                return res;
            }
            return this.SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Downloads a document by id into _downloadPath under docName, checks its hash against
        /// docCheckSum, then deletes the remote file or flags it is_downloaded. With bAppendToFile
        /// false, an existing local file can change this: a matching local copy skips the download,
        /// and the no-replace option skips it too.
        /// </summary>
        public Result DownloadDocument(string tokenSession, string batchId, string docId, string docName, string docCheckSum, bool deleteFile, bool bAppendToFile = true, bool bReplaceLocalFileIfExist = true)
        {
            if (this._DepFactory != null)
            {
                Result res;
                //download bytes
                byte[] result;

                // The name is validated before any local file is read, deleted or written, so a
                // name that leaves the download folder is rejected as ErrorDownloadingFile.
                if (!this.IsInDownloadPath(docName))
                    return this.SetInternalError(tokenSession, InternalErrorType.ErrorDownloadingFile);


                // With the default bAppendToFile true, none of the local-file checks run and the
                // download always overwrites any existing file.
                if (bAppendToFile == false)
                {
                    try
                    {
                        // With replacement allowed, an existing local file whose hash already
                        // equals a non-empty docCheckSum counts as downloaded. Any other existing
                        // file is removed so that the download can rewrite it.
                        if (bReplaceLocalFileIfExist == true)
                        {
                            if (File.Exists(this._downloadPath + docName))
                            {
                                // The shortcut marks the remote file exactly as a real download
                                // would, by deleting it or setting is_downloaded, without fetching
                                // any bytes.
                                if (!string.IsNullOrEmpty(docCheckSum) && this.ComputeHash(this._downloadPath + docName) == docCheckSum)
                                {
                                    Result res_bis = new Result();
                                    //delete File
                                    if (deleteFile)
                                    {
                                        if (!this.DeleteFileRest(ref res_bis, docId))
                                            return res_bis;
                                    }
                                    else
                                    {
                                        if (!this.UpdateFileRest(ref res_bis, docId, "is_downloaded", true))
                                            return res_bis;
                                    }
                                    res_bis.IsSuccess = true;
                                    res_bis.TokenSession = tokenSession;
                                    res_bis.Id = docId;
                                    res_bis.Tag = docName;
                                    return res_bis;
                                }
                                else
                                {
                                    // The read-only attribute is cleared first because File.Delete
                                    // throws on read-only files.
                                    FileAttributes attributes = File.GetAttributes(this._downloadPath + docName);
                                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                    {
                                        attributes = attributes & ~FileAttributes.ReadOnly;
                                        File.SetAttributes(this._downloadPath + docName, attributes);
                                    }
                                    File.Delete(this._downloadPath + docName);
                                }
                            }
                        }
                        else
                        {
                            // Without replacement, the remote file is marked as downloaded and
                            // nothing is written locally, whether or not a local file exists.
                            Result res_bis = new Result();
                            //delete File
                            if (deleteFile)
                            {
                                if (!this.DeleteFileRest(ref res_bis, docId))
                                    return res_bis;
                            }
                            else
                            {
                                if (!this.UpdateFileRest(ref res_bis, docId, "is_downloaded", true))
                                    return res_bis;
                            }

                            return new Result() { IsSuccess = true, TokenSession = tokenSession, Id = docId, Tag = docName };
                        }
                    }
                    catch (Exception e)
                    {
                        Result res_bis = new Result();
                        // Any I/O failure in the block above falls back to comparing the local
                        // file's hash. A mismatch is reported as ErrorDownloadingFile with the
                        // exception message, while a match is treated as already downloaded.
                        if (this.ComputeHash(this._downloadPath + docName) != docCheckSum)
                        {
                            res_bis.TokenSession = tokenSession;
                            res_bis.IsSuccess = false;
                            res_bis.IsInternalError = true;
                            res_bis.ErrorCode = Convert.ToInt16(InternalErrorType.ErrorDownloadingFile);
                            res_bis.ErrorMessage = e.Message.ToString();
                            return res_bis;
                        }
                        else
                        {
                            //delete File
                            if (deleteFile)
                            {
                                if (!this.DeleteFileRest(ref res_bis, docId))
                                    return res_bis;
                            }
                            else
                            {
                                if (!this.UpdateFileRest(ref res_bis, docId, "is_downloaded", true))
                                    return res_bis;
                            }
                            res_bis.IsSuccess = true;
                            res_bis.TokenSession = tokenSession;
                            res_bis.Id = docId;
                            res_bis.Tag = docName;
                            return res_bis;
                        }

                    }
                }
                // A fresh res keeps earlier state out of the download result;
                // DownloadBytesFileRest fills it on failure and it is returned.
                res = new Result();
                // WriteAllBytes creates or overwrites the file, so the append flag does not append
                // here.
                result = this.DownloadBytesFileRest(ref res, docId);
                if (result != null)
                {
                    //ecriture du fichier
                    File.WriteAllBytes(this._downloadPath + docName, result);
                }
                else
                    return res;

                res = new Result();
                // The hash is checked before the remote file is touched, so a mismatch leaves the
                // remote document in place for a retry.
                if (this.ComputeHash(this._downloadPath + docName) != docCheckSum)
                    return this.SetInternalError(tokenSession, InternalErrorType.DifferentChecksum);
                //delete File
                if (deleteFile)
                {
                    // deleteFile removes the remote document; otherwise, it stays and is flagged
                    // is_downloaded true.
                    if (!this.DeleteFileRest(ref res, docId))
                        return res;
                }
                else
                {
                    if (!this.UpdateFileRest(ref res, docId, "is_downloaded", true))
                        return res;
                }
                res.IsSuccess = true;
                res.TokenSession = tokenSession;
                res.Id = docId;
                res.Tag = docName;
                return res;
            }

            return this.SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Downloads the document at indexDocument in the batch, using the name and checksum stored
        /// remotely rather than caller-supplied values. Unlike the by-id overload, it requires a
        /// configured _downloadPath and a batch that exists.
        /// </summary>
        public Result DownloadDocument(string tokenSession, string batchId, int indexDocument, bool deleteFile, bool bAppendToFile = true, bool bReplaceLocalFileIfExist = true)
        {
            if (string.IsNullOrEmpty(this._downloadPath))
                return this.SetInternalError(tokenSession, InternalErrorType.NoDownloadPath);

            if (this._DepFactory != null)
            {
                Result res = new Result();
                // Only a batch that GetBatchRest finds continues; any other case ends in the
                // NoBatch error below.
                if (this.GetBatchRest(ref res, batchId, false) != null)
                {
                    //get id doc
                    Result res_bis = new Result();
                    // The index is passed to ListFileRest, and only the first returned entry is
                    // used.
                    var resultfiles = this.ListFileRest(ref res_bis, batchId, indexDocument);
                    if (resultfiles == null)
                        return res_bis;
                    // The remote name must stay inside the download folder before it is used as a
                    // local path.
                    if (!this.IsInDownloadPath(resultfiles[0].name))
                        return this.SetInternalError(tokenSession, InternalErrorType.ErrorDownloadingFile);

                    if (bAppendToFile == false)
                    {
                        try
                        {
                            // With replacement allowed, an existing local file is always deleted,
                            // clearing read-only first. There is no checksum shortcut as in the
                            // by-id overload.
                            if (bReplaceLocalFileIfExist == true)
                            {
                                // Any exception in this block is swallowed and the download
                                // proceeds anyway.
                                if (File.Exists(this._downloadPath + resultfiles[0].name))
                                {
                                    FileAttributes attributes = File.GetAttributes(this._downloadPath + resultfiles[0].name);
                                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                    {
                                        attributes = attributes & ~FileAttributes.ReadOnly;
                                        File.SetAttributes(this._downloadPath + resultfiles[0].name, attributes);
                                    }
                                    File.Delete(this._downloadPath + resultfiles[0].name);
                                }
                            }
                            else
                            {
                                //delete File
                                if (deleteFile)
                                {
                                    if (!this.DeleteFileRest(ref res_bis, resultfiles[0].id))
                                        return res_bis;
                                }
                                else
                                {
                                    if (!this.UpdateFileRest(ref res_bis, resultfiles[0].id, "is_downloaded", true))
                                        return res_bis;
                                }
                                // Without replacement, the document is only marked remotely and
                                // nothing is downloaded.
                                return new Result() { IsSuccess = true, TokenSession = tokenSession, Id = resultfiles[0].id, Tag = resultfiles[0].name };
                            }
                        }
                        catch (Exception) {; }
                    }
                    //download bytes
                    byte[] result = this.DownloadBytesFileRest(ref res_bis, resultfiles[0].id);
                    // When no bytes come back, nothing is written, and the checksum comparison
                    // below decides the outcome against whatever file is already there.
                    if (result != null)
                    {
                        //ecriture du fichier
                        File.WriteAllBytes(this._downloadPath + resultfiles[0].name, result);
                    }

                    res = new Result();
                    // The remote checksum must match the hash of the local file before the remote
                    // document is deleted or flagged.
                    if (this.ComputeHash(this._downloadPath + resultfiles[0].name) != resultfiles[0].checksum)
                        return this.SetInternalError(tokenSession, InternalErrorType.DifferentChecksum);
                    //delete File
                    if (deleteFile)
                    {
                        if (!this.DeleteFileRest(ref res, resultfiles[0].id))
                            return res;
                    }
                    else
                    {
                        if (!this.UpdateFileRest(ref res, resultfiles[0].id, "is_downloaded", true))
                            return res;
                    }
                    // Id and Tag carry the remote document id and its name as written locally.
                    res.IsSuccess = true;
                    res.TokenSession = tokenSession;
                    res.Id = resultfiles[0].id;
                    res.Tag = resultfiles[0].name;
                    return res;
                }

                return this.SetInternalError(tokenSession, InternalErrorType.NoBatch);
            }
            return this.SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        /// <summary>
        /// Resolves the license by code, then the folder by code within that license, and delegates
        /// to DownloadDocumentsByType with the folder id, the custom type and deleteFile.
        /// </summary>
        public Result DownloadDocuments(string tokenSession, string licenseCode, string folderCode, string customType, bool deleteFile)
        {
            // The download path is checked before the session so that a missing path is reported
            // even without a factory.
            if (string.IsNullOrEmpty(this._downloadPath))
                return this.SetInternalError(tokenSession, InternalErrorType.NoDownloadPath);

            if (this._DepFactory != null)
            {
                Result res = new Result();
                //get license id by code
                ObdaLin.DEP.SDK.DotNet.Client.OM.License licenseObdaLin = new ObdaLin.DEP.SDK.DotNet.Client.OM.License();
                // A license code is mandatory; without one, the call returns NoLicense before any
                // remote lookup.
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    licenseObdaLin = this.GetRestLicense(string.Empty, ref res, licenseCode, "", false);
                    if (licenseObdaLin == null)
                    {
                        res.IsSuccess = false;
                        return res;
                    }
                }
                else
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);

                //get folder id by name
                {
                    // The folder lookup is scoped to the license's id; a failed lookup returns the
                    // res filled by GetFolderRest.
                    ObdaLin.DEP.SDK.DotNet.Client.OM.Folder folder = this.GetFolderRest(ref res, string.Empty, folderCode, licenseObdaLin.id);
                    if (folder != null)
                    {
                        // The result of DownloadDocumentsByType is returned unchanged.
                        return this.DownloadDocumentsByType(tokenSession, folder.id, customType, deleteFile);
                    }
                    else
                        return res;
                }
            }

            return this.SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        #endregion
    }
}
