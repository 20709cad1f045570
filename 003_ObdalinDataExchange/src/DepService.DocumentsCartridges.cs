/*
 * Implements the document, cartridge and module operations of the DEP service as wrappers over
 * REST helper calls defined elsewhere in the partial class. Each public operation that returns a
 * Result gives a NoSession internal error when _DepFactory is null. Otherwise most of them build
 * one Result, pass it by reference through a chain of helper calls, and set IsSuccess and
 * TokenSession at the end; an early return hands back the Result as those calls left it. Document
 * downloads walk licenses, folders, batches and files in that order and write bytes under
 * _downloadPath through GetDownloadFilePath. Cartridge methods first resolve a license, then list
 * cartridges and map them into DepWebService.Cartridge or CartridgeInfo objects. Module methods
 * look up, create or toggle modules by key, code or id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.DataExchange;
using ObdaLin.DEP.SDK.DotNet.Client;
using System.IO;
using ObdaLin.DEP.SDK.DotNet.Client.DEP_Box;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Users;
using Batch = ObdaLin.DEP.SDK.DotNet.Client.OM.Batch;
using File = ObdaLin.DEP.SDK.DotNet.Client.OM.File;
using Folder = ObdaLin.DEP.SDK.DotNet.Client.OM.Folder;
using License = ObdaLin.DEP.SDK.DotNet.Client.OM.License;
using CartridgeType = ObdaLin.DEP.SDK.DotNet.Client.OM.CartridgeType;

namespace Obdalin.DataExchange
{
    public partial class DepService : IObdaLinDepService
    {
        #region DOCUMENT FUNCTIONS

        /// <summary>
        /// Downloads every file of every batch of customType in one folder, then either deletes the
        /// files and batches or flags each file as downloaded. The argument checks run in a fixed
        /// order (download path, folder, type), so an empty folderId reports NoFolder even when
        /// customType is also empty. A failing CheckDocument, delete or update returns at once with
        /// the Result those calls produced, leaving later files and batches untouched.
        /// </summary>
        public Result DownloadDocumentsByType(string tokenSession, String folderId, String customType, bool deleteFile)
        {
            if (string.IsNullOrEmpty(_downloadPath))
            {
                return SetInternalError(tokenSession, InternalErrorType.NoDownloadPath);
            }
            if (string.IsNullOrEmpty(folderId))
            {
                return SetInternalError(tokenSession, InternalErrorType.NoFolder);
            }
            if (string.IsNullOrEmpty(customType))
            {
                // An empty type is reported under the NoBatch error kind.
                return SetInternalError(tokenSession, InternalErrorType.NoBatch);
            }
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                // Batches are filtered only by folder and customType; the other filter arguments
                // are passed empty or null.
                List<Batch> mylistresult = ListBatchRest(ref myresult, folderId, "", customType, null, "", "", null, null, null, false);
                for (int i = 0; i < mylistresult.Count; i++)
                {
                    List<File> mylistfile = ListFileRest(ref myresult, mylistresult[i].id,null,"","",true);
                    // A null file list ends the whole batch loop, not just this batch, and the
                    // method still goes on to report success below.
                    if (mylistfile == null)
                    {
                        break;
                    }
                    for (int j = 0; j < mylistfile.Count; j++)
                    { 
                        byte[] filedata = DownloadBytesFileRest(ref myresult, mylistfile[j].id);
                        string filepath = GetDownloadFilePath(mylistfile[j].name);
                        // The write is skipped when no bytes came back or the name resolves
                        // outside the download directory, yet the file is still checked and then
                        // deleted or flagged.
                        if (filedata != null && filepath != null)
                        {
                            System.IO.File.WriteAllBytes(filepath, filedata);
                        }
                        // CheckDocument assigns myresult through its out parameter, so on failure
                        // its Result is what the caller receives.
                        if (!CheckDocument(tokenSession, mylistfile[j].id, out myresult)) { return myresult; }
                        // With deleteFile the server file is removed; otherwise only its
                        // is_downloaded field is set to true.
                        if (deleteFile)
                        {
                            if (!DeleteFileRest(ref myresult, mylistfile[j].id)) { return myresult; }
                        }
                        else
                        {
                            if (!UpdateFileRest(ref myresult, mylistfile[j].id, "is_downloaded", true)) { return myresult; }
                        }
                    }
                    // The batch is deleted only after every one of its files went through the
                    // steps above without an early return.
                    if (deleteFile)
                    {
                        if (!DeleteBatchRest(ref myresult, mylistresult[i].id, true)) { return myresult; }
                    }
                }
                // Reached after all batches, including when a null file list cut the loop short.
                myresult.IsSuccess = true;
                myresult.TokenSession = tokenSession;
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Downloads files of customType from every folder the profile user has in every license of
        /// the profile's dealer, writing them under _downloadPath. It only writes local files:
        /// nothing is checked, deleted or flagged on the server afterwards.
        /// </summary>
        public Result DownloadDocuments(string tokenSession, String customType)
        {
            if (string.IsNullOrEmpty(_downloadPath))
            {
                return SetInternalError(tokenSession, InternalErrorType.NoDownloadPath);
            }
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                // Licenses are listed for _Profile.user.dealer_id, so _Profile and its user must
                // already be set when this runs.
                List<License> mylistlicence = ListRestLicense(ref myresult, _Profile.user.dealer_id, null, "", "", null, "", "");

                for (int j = 0; j < mylistlicence.Count; j++)
                {
                    // Folders are those of the profile user within the current license.
                    List<Folder> mylistfolder = ListFolderRest(ref myresult, mylistlicence[j].id, _Profile.user.id);
                    for (int i = 0; i < mylistfolder.Count; i++)
                    {
                        List<Batch> mylistresult = ListBatchRest(ref myresult, mylistfolder[i].id, "", customType, null, "", "", null, null, null, false);

                        for (int y = 0; y < mylistresult.Count; y++)
                        {
                            List<File> mylistfile = ListFileRest(ref myresult, mylistresult[y].id,null, "", "", true);
                            if (mylistfile == null)
                            {
                                // A null file list ends only the batch loop of the current folder;
                                // the next folder is still scanned.
                                break;
                            }
                            for (int x = 0; x < mylistfile.Count; x++)
                            {
                                byte[] filedata = DownloadBytesFileRest(ref myresult, mylistfile[x].id);
                                string filepath = GetDownloadFilePath(mylistfile[x].name);
                                // Files with no bytes or a name resolving outside the download
                                // directory are skipped without any error; an existing local file
                                // of the same name is overwritten by WriteAllBytes.
                                if (filedata != null && filepath != null)
                                {
                                    System.IO.File.WriteAllBytes(filepath, filedata);
                                }
                            }
                        }
                    }
                }
                myresult.IsSuccess = true;
                myresult.TokenSession = tokenSession;
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Fetches the original content of one document, writes it under the file name that came
        /// with it, deletes the server file, and marks the local copy read-only. On success Id
        /// holds the local path. Any exception raised inside the try, including file-system errors,
        /// becomes an ErrorDownloadingFile result carrying the exception message.
        /// </summary>
        public Result DownloadOriginal(string tokenSession, string folderid, string documentId)
        {
            if (string.IsNullOrEmpty(_downloadPath))
            {
                return SetInternalError(tokenSession, InternalErrorType.NoDownloadPath);
            }
            if (_DepFactory != null)
            {

                Result myresult = new Result();
                try
                {
                    ResultByte myresultoriginal = GetOriginalRest(ref myresult, documentId, folderid);
                    // A null original ends the call with the Result as the helper left it.
                    if (myresultoriginal == null)
                    {
                        return myresult;
                    }

                    string filepath = GetDownloadFilePath(myresultoriginal.filename);
                    // The server-supplied file name resolved outside the download directory, so
                    // nothing is written.
                    if (filepath == null)
                    {
                        return SetInternalError(tokenSession, InternalErrorType.ErrorDownloadingFile);
                    }

                    // An earlier copy is made writable first because File.Delete throws on a
                    // read-only file, and this method leaves its own output read-only.
                    if (System.IO.File.Exists(filepath))
                    {
                        var file = new FileInfo(filepath);
                        if (file.IsReadOnly)
                        {
                            file.IsReadOnly = false;
                        }

                        System.IO.File.Delete(filepath);
                    }

                    byte[] filedata = myresultoriginal.Value();
                    // If Value() yields null nothing is written, yet the server file is still
                    // deleted and success is still reported.
                    if (filedata != null)
                    {
                        System.IO.File.WriteAllBytes(filepath, filedata);
                    }

                    // Success is set below whatever this delete returns.
                    DeleteFileRest(ref myresult, documentId);

                    myresult.IsSuccess = true;
                    myresult.Id = filepath;

                    // A file exists here unless no data was written; in that case the read-only
                    // flag is not set.
                    if (System.IO.File.Exists(filepath))
                    {
                        FileInfo file = new FileInfo(filepath);
                        file.IsReadOnly = true;
                    }
                }
                catch (Exception ex)
                {
                    // myresult is replaced by the error Result, so Id and anything else set
                    // earlier in the try is dropped.
                    myresult = SetInternalError(tokenSession, InternalErrorType.ErrorDownloadingFile);
                    myresult.ErrorMessage = ex.Message.ToString();
                }
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Joins _downloadPath and fileName by plain concatenation and returns that joined path
        /// only when its fully resolved form lies under the download directory, otherwise null.
        /// With _downloadPath C:\dl\, appending _ gives C:\dl\_, whose directory is C:\dl; a name
        /// such as ..\x.txt joins to C:\dl\..\x.txt, resolves to C:\x.txt, fails the prefix test
        /// and yields null.
        /// </summary>
        private string GetDownloadFilePath(string fileName)
        {
            string filepath = _downloadPath + fileName;
            string basePath = Path.GetDirectoryName(Path.GetFullPath(_downloadPath + "_"));
            // The trailing separator stops a sibling directory such as C:\dl2 from passing the
            // prefix test for C:\dl.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filepath);
            // The comparison ignores case, and the joined path is returned rather than fullPath.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? filepath : null;
        }
        /// <summary>
        /// Takes the first license, in list order, in which the profile user has at least one
        /// folder and hands the first of those folders to DownloadDocumentsByType, returning its
        /// Result unchanged. When no license has a folder it reports success without downloading
        /// anything.
        /// </summary>
        public Result DownloadDocumentsOfCurrentUser(string tokenSession, String customType, bool deleteFile)
        {
            if (string.IsNullOrEmpty(_downloadPath))
            {
                return SetInternalError(tokenSession, InternalErrorType.NoDownloadPath);
            }
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                List<License> mylistlicence = ListRestLicense(ref myresult, _Profile.user.dealer_id, null, "", "", null, "", "");
               

                // A null license list returns the Result as the listing helper left it.
                if (mylistlicence == null)
                {
                    return myresult;
                }
                for (int i =0; i < mylistlicence.Count; i++) { 
                    List<Folder> mylistfolder = ListFolderRest(ref myresult, mylistlicence[i].id, _Profile.user.id);

                    // A null folder list for any license stops the search there, even if later
                    // licenses would have folders.
                    if (mylistfolder == null)
                    {
                        return myresult;
                    }

                    // Only the first folder is used; other folders of that license and all later
                    // licenses are not visited.
                    if (mylistfolder.Count > 0)
                    {
                        return DownloadDocumentsByType(tokenSession, mylistfolder[0].id, customType, deleteFile);
                    }
                }    

                myresult.IsSuccess = true;
                myresult.TokenSession = tokenSession;
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }

        /// <summary>
        /// Deletes one server file by its id.
        /// </summary>
        public Result DeleteDocument(string tokenSession, String LicenseId, string FileId)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();

                // On success a new Result replaces the one the helper touched, so only IsSuccess
                // and TokenSession are set; on failure the helper's Result is returned.
                if (DeleteFileRest(ref myresult, FileId))
                {
                    myresult = new Result();
                    myresult.IsSuccess = true;
                    myresult.TokenSession = tokenSession;
                    return myresult;
                }
                return myresult;

            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Resolves a license by licenseCode and a folder by folderCode inside it, then deletes
        /// every file in every batch of customType in that folder. Batches themselves are kept, and
        /// a failed delete neither stops the loop nor changes the success reported at the end. An
        /// empty licenseCode yields NoLicense.
        /// </summary>
        public Result DeleteDocuments(string tokenSession, String licenseCode, String folderCode, String customType)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();

                // This empty License is either replaced by the lookup below or the method returns
                // before it is read.
                ObdaLin.DEP.SDK.DotNet.Client.OM.License myresultlicence = new License(); 
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    myresultlicence = GetRestLicense(string.Empty, ref myresult, licenseCode);

                    if (myresultlicence == null)
                    {
                        // IsSuccess is forced false on top of whatever the lookup recorded.
                        myresult.IsSuccess = false;
                        return myresult;
                    }
                }
                else
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }
                
                // The folder is found by its code, not its id, within the resolved license.
                Folder myresultfolder = GetFolderRest(ref myresult, string.Empty, folderCode, myresultlicence.id);

                if (myresultfolder == null)
                {
                    return myresult;
                }

                List<Batch> mylistresult = ListBatchRest(ref myresult, myresultfolder.id, "", customType, null, "", "", null, null, null, false);
                for (int i = 0; i < mylistresult.Count; i++)
                {
                    List<File> mylistfile = ListFileRest(ref myresult, mylistresult[i].id, null, "", "", true);
                    // A null file list stops all remaining batches, and success is still reported.
                    if (mylistfile == null)
                    {
                        break;
                    }
                    for (int j = 0; j < mylistfile.Count; j++)
                    {
                        DeleteFileRest(ref myresult, mylistfile[j].id);
                    }
                }
                myresult.IsSuccess = true;
                myresult.TokenSession = tokenSession;
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Looks up a file by name within batch idBatch. Success with Id set to the file id means
        /// it exists; IsSuccess false covers both a missing file and a failed lookup.
        /// </summary>
        public Result IsDocumentExist(string tokenSession, String licenseCode, string idBatch, string fileName)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                File foundfile = GetFileRest(ref myresult, "", idBatch, fileName);
                // A returned file object with an empty id counts as not found.
                if (foundfile != null && !string.IsNullOrEmpty(foundfile.id))
                {
                    myresult.IsSuccess = true;
                    myresult.Id = foundfile.id;
                    myresult.TokenSession = tokenSession;
                    return myresult;
                }
                else
                {
                    myresult.IsSuccess = false;
                    myresult.TokenSession = tokenSession;
                    return myresult;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Sets the is_main field of one document to bSetMain; on failure the helper's Result is
        /// returned without TokenSession being set.
        /// </summary>
        public Result DocumentSetMain(string tokenSession, String licenseCode, String documentId, bool bSetMain)
        {
            if (_DepFactory != null)
            {
                Result myresult=new Result();
                if (UpdateFileRest(ref myresult, documentId, "is_main", bSetMain))
                {
                    myresult.IsSuccess = true;
                    myresult.TokenSession = tokenSession;
                    return myresult;
                }
                else
                {
                    return myresult;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Writes one field named key on a document. This overload and the two below differ only in
        /// the value type handed to UpdateFileRest: MetadataDocument here,
        /// MetadataDocumentWithJnlType and plain string below.
        /// </summary>
        public Result DocumentSetMetaData(string tokenSession, String documentId, string key, MetadataDocument newMetadata)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                if (UpdateFileRest(ref myresult, documentId, key, newMetadata))
                {
                    myresult.IsSuccess = true;
                    myresult.TokenSession = tokenSession;
                    return myresult;
                }
                else
                {
                    return myresult;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Same flow as the MetadataDocument overload, for a MetadataDocumentWithJnlType value.
        /// </summary>
        public Result DocumentSetMetaData(string tokenSession, String documentId, string key, MetadataDocumentWithJnlType newMetadata)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                if (UpdateFileRest(ref myresult, documentId, key, newMetadata))
                {
                    myresult.IsSuccess = true;
                    myresult.TokenSession = tokenSession;
                    return myresult;
                }
                else
                {
                    return myresult;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Same flow as the other overloads, for a plain string value.
        /// </summary>
        public Result DocumentSetMetaData(string tokenSession, String documentId, string key, String Value)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                if (UpdateFileRest(ref myresult, documentId, key, Value))
                {
                    myresult.IsSuccess = true;
                    myresult.TokenSession = tokenSession;
                    return myresult;
                }
                else
                {
                    return myresult;
                }
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        #endregion
        #region CARTRIDGE SERVICE

        /// <summary>
        /// Returns in CartridgeInfo the first cartridge, in list order, that is ready and not
        /// expired, with IsSuccess false when none qualifies. With a blank licenseCode the
        /// profile's license is fetched by id; when the profile user's level is 0 that license's
        /// embedded cartridges are scanned as they are, so cartridgeType is not applied. In every
        /// other case unused, ready cartridges of cartridgeType are listed from the server.
        /// </summary>
        public Result GetLastActiveCartridge(String tokenSession, String licenseCode, int cartridgeType)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                ObdaLin.DEP.SDK.DotNet.Client.OM.License myresultlicence;
                if (string.IsNullOrWhiteSpace(licenseCode)) // Use current license
                {
                    if (_Profile != null && _Profile.license != null &&
                        !string.IsNullOrWhiteSpace(_Profile.license.id))
                    {
                        myresultlicence = GetRestLicense(_Profile.license.id, ref myresult, "", "", true);
                        if (myresultlicence == null) { return myresult; }
                    }
                    else
                    {
                        // A blank code with no license id on the profile cannot name any license.
                        return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                    }

                }
                else
                {
                    // A given code is looked up directly and takes precedence over the profile's
                    // license.
                    myresultlicence = GetRestLicense(string.Empty, ref myresult, licenseCode);
                    if (myresultlicence == null)
                    {
                        return myresult;
                    }
                }
                if (myresultlicence == null)
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }
                // IsSuccess is set true here and turned false below only when no cartridge
                // qualifies.
                myresult.IsSuccess = true;
                myresult.TokenSession = tokenSession;
                List<ObdaLin.DEP.SDK.DotNet.Client.OM.Cartridge> listcartridge = null;
                // The embedded list is taken only with both a blank code and a level 0 profile
                // user; a blank code with any other level goes to the server listing below.
                if (string.IsNullOrWhiteSpace(licenseCode) && _Profile != null && _Profile.user != null && _Profile.user.level == 0)
                {
                    listcartridge = myresultlicence.cartridges;
                }
                else { 
                    listcartridge = ListCartridgeRest(
                        ref myresult,
                        parent: myresultlicence.id,
                        type: cartridgeType,
                        is_used: false,
                        is_ready: true);
                }
                DepWebService.Cartridge mycartridge = null;
                if (listcartridge != null)
                {
                    if (listcartridge.Count() > 0)
                    {
                        for (int i = 0; i < listcartridge.Count(); i++)
                        {
                            // Each cartridge is re-checked, since the embedded license list
                            // arrives without any server-side filter.
                            if (listcartridge[i].is_ready && !listcartridge[i].is_expired)
                            {
                                mycartridge = CreateCartridge(listcartridge[i], myresultlicence);
                                break;
                            }
                        }
                    }
                }
                if (mycartridge != null)
                {
                    // The cartridge is wrapped in CartridgeInfo through its
                    // DepWebService.Cartridge form.
                    myresult.CartridgeInfo = new CartridgeInfo(mycartridge);
                }
                else
                {
                    myresult.IsSuccess = false;
                }
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Copies an SDK cartridge into the DepWebService.Cartridge shape, taking the customer,
        /// partner and license name from the license rather than from the cartridge; CType is
        /// narrowed to ushort by a cast.
        /// </summary>
        private DepWebService.Cartridge CreateCartridge(ObdaLin.DEP.SDK.DotNet.Client.OM.Cartridge myCartridge, ObdaLin.DEP.SDK.DotNet.Client.OM.License myLicense)
        {
            return new DepWebService.Cartridge
            {
                ActivationTime = myCartridge.activationtime
                ,
                Capacity = myCartridge.capacity
                ,
                CreationTime = myCartridge.creationtime
                ,
                CType = (ushort)myCartridge.type
                ,
                ExpirationTime = myCartridge.expirationtime
                ,
                id = myCartridge.id,
                idCustomer = myLicense.dealer_id,
                idLicense = myCartridge.license_id
                ,
                idPartner = myLicense.partner_id,
                idType = myCartridge.type_id
                ,
                IsExpired = myCartridge.is_expired
                ,
                IsLocal = myCartridge.is_local
                ,
                IsOptimum = myCartridge.is_optimum
                ,
                IsReady = myCartridge.is_ready
                ,
                License = myLicense.name
                ,
                Used = myCartridge.used
                ,
                Version = myCartridge.version
            };
        }
        /// <summary>
        /// Adds to Count the number of cartridges of cartridgeType in the license named by
        /// licenseCode, only valid ones when onlyValid is set. Count is incremented, not assigned,
        /// so the total starts from whatever value the Result held after the license lookup. An
        /// empty code yields NoLicense.
        /// </summary>
        public Result GetCartridgeCount(string tokenSession, String licenseCode, int cartridgeType, bool onlyValid)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                ObdaLin.DEP.SDK.DotNet.Client.OM.License myresultlicence = null;
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    myresultlicence = GetRestLicense(string.Empty, ref myresult, licenseCode);
                    if (myresultlicence == null)
                    {
                        // IsSuccess is forced false on top of whatever the lookup recorded.
                        myresult.IsSuccess = false;
                        return myresult;
                    }
                }
                else
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }
                
                myresult.IsSuccess = true;
                myresult.TokenSession = tokenSession;
                if (myresultlicence == null)
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }

                // The listing is filtered on the server by license id, type and validity.
                List<ObdaLin.DEP.SDK.DotNet.Client.OM.Cartridge> listcartridge = ListCartridgeRest(
                            ref myresult,
                            myresultlicence.id,
                            type: cartridgeType,
                            valid: onlyValid);
                myresult.Count += listcartridge.Count;
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Lists the license's cartridges of the given type and validity with indexCartridge passed
        /// as the listing call's third argument, and fills CartridgeInfo only when exactly one
        /// cartridge comes back. IsSuccess is true even when none or several come back, so callers
        /// have to test CartridgeInfo. An empty code yields NoLicense.
        /// </summary>
        public Result GetCartridge(string tokenSession, String licenseCode, int cartridgeType, bool onlyValid, int indexCartridge)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                ObdaLin.DEP.SDK.DotNet.Client.OM.License myresultlicense = null;
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    myresultlicense = GetRestLicense(string.Empty, ref myresult, licenseCode);
                    if (myresultlicense == null)
                    {
                        myresult.IsSuccess = false;
                        return myresult;
                    }
                }
                else
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }
                if (myresultlicense == null)
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }
                DepWebService.Cartridge mycartridge = null;
                List<ObdaLin.DEP.SDK.DotNet.Client.OM.Cartridge> listcartridge = ListCartridgeRest(
                            ref myresult,
                            myresultlicense.id,
                            indexCartridge,
                            type: cartridgeType,
                            valid: onlyValid);
                // Zero or more than one result leaves mycartridge null, so CartridgeInfo stays
                // unset.
                if (listcartridge != null && listcartridge.Count == 1)
                {
                    mycartridge = CreateCartridge(listcartridge[0], myresultlicense);
                }
                myresult.IsSuccess = true;
                myresult.TokenSession = tokenSession;
                if (mycartridge != null)
                {
                    myresult.CartridgeInfo = new CartridgeInfo(mycartridge);
                }
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Returns in ListCartridgeInfo every cartridge of the license that matches the type and
        /// validity filters, each converted through DepWebService.Cartridge into CartridgeInfo. An
        /// empty match gives an empty list with success.
        /// </summary>
        public Result GetCartridges(string tokenSession, String licenseCode, int cartridgeType, bool onlyValid)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                ObdaLin.DEP.SDK.DotNet.Client.OM.License myresultlicense = null;
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    myresultlicense = GetRestLicense(string.Empty, ref myresult, licenseCode);
                    
                    // Here the lookup is judged by the Result rather than the returned license: it
                    // has to report success and carry a non-empty Id.
                    if (!myresult.IsSuccess || string.IsNullOrEmpty(myresult.Id))
                    {
                        myresult.IsSuccess = false;
                        return myresult;
                    }
                }
                else
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }
                if (myresultlicense == null)
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }
                IList<DepWebService.Cartridge> mycartridges = new List<DepWebService.Cartridge>();
                List<ObdaLin.DEP.SDK.DotNet.Client.OM.Cartridge> listcartridge = ListCartridgeRest(
                            ref myresult,
                            myresultlicense.id,
                            type: cartridgeType,
                            valid: onlyValid);
                for (int i = 0; i < listcartridge.Count; i++)
                {
                    mycartridges.Add(CreateCartridge(listcartridge[i], myresultlicense));
                }

                myresult.IsSuccess = true;
                myresult.TokenSession = tokenSession;
                List<CartridgeInfo> mycartridgesinfo =new List<CartridgeInfo>();
                if (mycartridges != null && mycartridges.Count > 0)
                {
                    foreach (DepWebService.Cartridge mycartridge in mycartridges)
                    {
                        mycartridgesinfo.Add(new CartridgeInfo(mycartridge));
                    }
                }
                // ListCartridgeInfo is always a list here, empty when nothing matched.
                myresult.ListCartridgeInfo = mycartridgesinfo;
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Lists cartridge types for the license named by licenseCode, or with an empty license id
        /// when the code is blank, and returns them as four parallel string arrays of equal length
        /// indexed alike. An empty or null type list yields a NoCartridgeType error.
        /// </summary>
        public Result GetAllCartrigeType(string tokenSession, String licenseCode)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                string mylicenseid;
                if (!string.IsNullOrWhiteSpace(licenseCode))
                {
                    ObdaLin.DEP.SDK.DotNet.Client.OM.License myresultlicense = GetRestLicense(string.Empty, ref myresult, licenseCode);

                    // A lookup that returns no license, or one with an empty id, returns the
                    // Result as the lookup left it.
                    if (myresultlicense == null || string.IsNullOrEmpty(myresultlicense.id))
                    {
                        return myresult;
                    }
                    mylicenseid = myresultlicense.id;
                }
                else
                {
                    mylicenseid = "";
                }
                List<CartridgeType> listCartridgeType = ListCartridgeTypeRest(ref myresult, mylicenseid, null, "", "", false);
                if (listCartridgeType == null || listCartridgeType.Count == 0)
                {
                    myresult.IsSuccess = false;
                        myresult = SetInternalError(tokenSession, InternalErrorType.NoCartridgeType);
                    return myresult;
                }


                List<string> ArrayType = new List<string>();
                List<string> ArrayIdType = new List<string>();
                List<string> ArrayName = new List<string>();
                List<string> ArrayCap = new List<string>();

                if (listCartridgeType != null && listCartridgeType.Count > 0)
                {
                    for (int i = 0; i < listCartridgeType.Count; i++)
                    {
                        // Each type fills all four lists in the same step, so index i refers to
                        // the same type in every array.
                        ArrayType.Add(listCartridgeType[i].type.ToString());
                        ArrayIdType.Add(listCartridgeType[i].id);
                        ArrayName.Add(listCartridgeType[i].name);
                        ArrayCap.Add(listCartridgeType[i].capacity.ToString());
                    }
                }
                myresult.IsSuccess = true;
                // Result fields are reused for other data here: ListVATNumber carries the type
                // names and ListCheckSum the capacities as text.
                myresult.List = ArrayType.ToArray();
                myresult.ListId = ArrayIdType.ToArray();
                myresult.ListVATNumber = ArrayName.ToArray();
                myresult.ListCheckSum = ArrayCap.ToArray();
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Maps an SDK cartridge into CartridgeInfo, returning null for null input. A missing
        /// activation time becomes default(DateTime), which GetLastActiveCartridgeList compares
        /// against when choosing one cartridge per type; a missing expiration time leaves
        /// ExpirationTime at its initial value.
        /// </summary>
        public CartridgeInfo CreateCartridgeInfo(ObdaLin.DEP.SDK.DotNet.Client.OM.Cartridge myCartridge)
        {
            CartridgeInfo myCartridgeInfo =null;
            if (myCartridge == null)
            {
                return myCartridgeInfo;
            }
            myCartridgeInfo = new CartridgeInfo();
            if (myCartridge.activationtime.HasValue)
            {
                myCartridgeInfo.ActivationTime = Convert.ToDateTime(myCartridge.activationtime);
            }
            else
            {
                myCartridgeInfo.ActivationTime = new DateTime();
            }
            myCartridgeInfo.Capacity = myCartridge.capacity;
            myCartridgeInfo.CreationTime = myCartridge.creationtime;
            myCartridgeInfo.CType = myCartridge.type;
            if (myCartridge.expirationtime.HasValue)
            {
                myCartridgeInfo.ExpirationTime = Convert.ToDateTime(myCartridge.expirationtime);
            }
            myCartridgeInfo.Id = myCartridge.id;
            myCartridgeInfo.IsExpired = myCartridge.is_expired;
            myCartridgeInfo.isOptimum = myCartridge.is_optimum;
            myCartridgeInfo.IsReady = myCartridge.is_ready;
            myCartridgeInfo.TypeId = myCartridge.type_id;
            myCartridgeInfo.Used = myCartridge.used;
            myCartridgeInfo.Version = myCartridge.version;

            return myCartridgeInfo;
        }
        /// <summary>
        /// Maps an SDK cartridge type into DepWebService.CartridgeType, returning null for null
        /// input; CType is narrowed to ushort by a cast.
        /// </summary>
        public DepWebService.CartridgeType CreateCartridgeType(ObdaLin.DEP.SDK.DotNet.Client.OM.CartridgeType myCartridgeType)
        {
            DepWebService.CartridgeType mycartridgeType = new DepWebService.CartridgeType();
            if (myCartridgeType == null)
            {
                return null;
            }
            mycartridgeType.Capacity = myCartridgeType.capacity;
            mycartridgeType.Code = myCartridgeType.code;
            mycartridgeType.CreationTime = myCartridgeType.creationtime;
            mycartridgeType.CType = (ushort)myCartridgeType.type;
            mycartridgeType.id = myCartridgeType.id;
            mycartridgeType.IsOptimum = myCartridgeType.is_optimum;
            mycartridgeType.Name = myCartridgeType.name;
            mycartridgeType.ValidityPeriod = myCartridgeType.validity_period;
            return mycartridgeType;
        }
        /// <summary>
        /// Returns in ListCartridgeInfo ready, unexpired cartridges reduced to one per CType by the
        /// rules in the Find below. With a blank licenseCode and a level 0 profile user, the
        /// profile license's embedded cartridges are used; otherwise unused, ready cartridges of
        /// any type are listed from the server for the resolved license id, or for an empty id when
        /// no code was given.
        /// </summary>
        public Result GetLastActiveCartridgeList(string tokenSession, String licenseCode)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();

                ObdaLin.DEP.SDK.DotNet.Client.OM.License myresultlicense =null;
                string mylicenseid="";
                if (!string.IsNullOrWhiteSpace(licenseCode))
                {
                    myresultlicense = GetRestLicense(string.Empty, ref myresult, licenseCode);
                    
                    // A lookup that returns no license, or one with an empty id, returns the
                    // Result as the lookup left it.
                    if (myresultlicense == null || string.IsNullOrEmpty(myresultlicense.id))
                    {
                        return myresult;
                    }
                    mylicenseid = myresultlicense.id;
                }
                else
                {
                    mylicenseid = "";
                }

                List<ObdaLin.DEP.SDK.DotNet.Client.OM.Cartridge> listcartridge = null;
                if (mylicenseid == "" && _Profile != null && _Profile.license != null && _Profile.user != null && _Profile.user.level == 0) {
                    //user's license, not the requested one, search the token with user's license (if id not specified)
                    myresultlicense = GetRestLicense(_Profile.license.id, ref myresult, "", "",true);
                    // A null embedded cartridge list leaves listcartridge null, which produces an
                    // empty result list below.
                    if (myresultlicense == null) { return myresult; }
                    if (myresultlicense.cartridges != null)
                    { listcartridge = myresultlicense.cartridges; }
                }
                else { 
                    listcartridge = ListCartridgeRest(
                            ref myresult,
                            parent: mylicenseid,
                            type: 0,
                            is_used:false,
                            is_ready:true);
                }
                List<CartridgeInfo> _listcartridges =new List<CartridgeInfo>();
                if (listcartridge != null)
                {
                    // Nullable activation times sort with nulls lowest, so descending order puts
                    // the newest first and cartridges without an activation time last; this order
                    // decides which cartridge the Find below sees first.
                    listcartridge = listcartridge.OrderByDescending(o => o.activationtime).ToList();

                    //go throw the current list to block addition of cartridge of the same type, we want only the newlast cartridge by type. 
                    foreach (ObdaLin.DEP.SDK.DotNet.Client.OM.Cartridge cartridge in listcartridge)
                    {
                        if (cartridge.is_ready && !cartridge.is_expired)
                        {
                            CartridgeInfo _newcartridge = CreateCartridgeInfo(cartridge);
                            if (!string.IsNullOrEmpty(cartridge.type_id))
                            {
                                // A separate Result keeps a failed type lookup out of myresult;
                                // the cartridge's Name is then left unset.
                                Result result = new Result();
                                ObdaLin.DEP.SDK.DotNet.Client.OM.CartridgeType mycartridgetype = GetCartridgeTypeRest(ref result, cartridge.type_id);
                                if (mycartridgetype != null)
                                {
                                    _newcartridge.Name = mycartridgetype.name;
                                }
                            }
                            else
                            {
                                // Without a type_id, type 4 is named Optimum or Standard by
                                // is_optimum and type 16 Premium; any other type gets no Name.
                                switch (cartridge.type)
                                {
                                    case 4:
                                        _newcartridge.Name = cartridge.is_optimum ? "Optimum" : "Standard";
                                        break;
                                    case 16:
                                        _newcartridge.Name = "Premium";
                                        break;
                                }
                            }
                            // Find is used only for its side effects: the predicate meets the
                            // listed cartridges of the same CType, removes the listed one or drops
                            // the new one, and returns true to stop. A dated cartridge beats an
                            // undated one; between two dated ones the earlier activation stays, a
                            // tie keeping the new one. For example, listed at day 5 and new at day
                            // 3 removes the listed one and adds the new one. Two undated
                            // cartridges of one CType both stay.
                            _listcartridges.Find(delegate (CartridgeInfo _cartridgeToCheck)
                            {
                                if (_cartridgeToCheck.CType == _newcartridge.CType)
                                {
                                    if (_cartridgeToCheck.ActivationTime == default(DateTime)
                                    && _newcartridge.ActivationTime != default(DateTime))
                                    {
                                        _listcartridges.Remove(_cartridgeToCheck);
                                        return true;
                                    }
                                    if (_cartridgeToCheck.ActivationTime != default(DateTime)
                                    && _newcartridge.ActivationTime == default(DateTime))
                                    {
                                        _newcartridge = null;
                                        return true;
                                    }
                                    if (_cartridgeToCheck.ActivationTime != default(DateTime)
                                    && _newcartridge.ActivationTime != default(DateTime))
                                    {
                                        if (_cartridgeToCheck.ActivationTime < _newcartridge.ActivationTime)
                                        {
                                            _newcartridge = null;
                                            return true;
                                        }
                                        _listcartridges.Remove(_cartridgeToCheck);
                                        return true;
                                    }
                                }
                                // Returning false lets Find move on to the next listed cartridge.
                                return false;
                            });
                            // A null here means an already listed cartridge of the same CType was
                            // kept instead.
                            if (_newcartridge != null)
                            {
                                _listcartridges.Add(_newcartridge);
                            }
                        }
                    }
                }

                myresult.ListCartridgeInfo = _listcartridges;
                myresult.IsSuccess = true;

                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        #endregion
        #region MODULE SERVICE
        /// <summary>
        /// Looks up a module by its right key; when found, a fresh Result carries the mapped module
        /// in Module, otherwise the helper's Result comes back unchanged.
        /// </summary>
        public Result ModuleGetByRightKey(string tokenSession, String key)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();

                ObdaLin.DEP.SDK.DotNet.Client.OM.Module myresultmodule = GetModuleRest(ref myresult, right: key );

                if (myresultmodule != null)
                {
                    myresult = new Result();
                    myresult.IsSuccess = true;
                    myresult.TokenSession = tokenSession;
                    myresult.Module = CreateModule(myresultmodule);
                    return myresult;
                }
                return myresult;

            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Copies an SDK module into DepWebService.Module; a null children_count_allowed becomes 0.
        /// </summary>
        private DepWebService.Module CreateModule(ObdaLin.DEP.SDK.DotNet.Client.OM.Module RestModule)
        {
            return new DepWebService.Module
            {
                ActivationTime = RestModule.activationtime
                ,
                ChildrenCount = RestModule.children_count
                ,
                ChildrenCountAllowed = RestModule.children_count_allowed.HasValue ? (int)RestModule.children_count_allowed : 0
                ,
                Code = RestModule.code
                ,
                CreationTime = RestModule.creationtime
                ,
                DisableTime = RestModule.disabletime
                ,
                Enabled = RestModule.is_enabled
                ,
                ExpirationTime = RestModule.expirationtime
                ,
                id = RestModule.id
                ,
                idFolder = RestModule.folder_id
                ,
                idLicense = RestModule.license_id
                ,
                IsCounter = RestModule.is_counter
                ,
                Name = RestModule.name
            };
        }
        /// <summary>
        /// Returns in Id the id of the module of moduleCode on folder idFolder, creating it first
        /// when none is found. Creation needs the module type resolved from moduleCode, and
        /// non-blank settings are attached as a parsed JSON object. Success looks the same whether
        /// the module already existed or was just created.
        /// </summary>
        public Result ModuleAddFolder(string tokenSession, string idFolder, string moduleCode, string settings)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                ObdaLin.DEP.SDK.DotNet.Client.OM.Module myrestresult = GetModuleRest(ref myresult, "", "", idFolder, moduleCode);
                // An existing module ends the call here, so settings are neither parsed nor
                // applied to it.
                if (myrestresult != null)
                {
                    myresult.IsSuccess = true;
                    myresult.TokenSession = tokenSession;
                    myresult.Id = myrestresult.id;
                    return myresult;
                }

                ObdaLin.DEP.SDK.DotNet.Client.OM.ModuleType myresultmoduletype = GetModuleTypeRest(ref myresult , code: moduleCode);
                // An unknown moduleCode returns the Result as the type lookup left it, and nothing
                // is created.
                if (myresultmoduletype == null)
                {
                    return myresult;
                }
                // The new module carries only its folder, its type and optional settings;
                // everything else is left to CreateModuleRest.
                myrestresult = new ObdaLin.DEP.SDK.DotNet.Client.OM.Module();
                myrestresult.folder_id = idFolder;
                myrestresult.type_id = myresultmoduletype.id;
                if (!string.IsNullOrWhiteSpace(settings))
                {
                    // settings must be JSON text; a malformed string fails inside Parse before
                    // anything is created.
                    myrestresult.settings = Newtonsoft.Json.Linq.JObject.Parse(settings);
                }
                // The id sent back comes from the created object, not from the one built above.
                ObdaLin.DEP.SDK.DotNet.Client.OM.Module result = CreateModuleRest(ref myresult, myrestresult);
                if (result != null)
                {
                    myresult.IsSuccess = true;
                    myresult.TokenSession = tokenSession;
                    myresult.Id = result.id;
                    return myresult;
                }
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        /// <summary>
        /// Sets the is_enabled field of the module with id idModuleRight to bEnabled; on failure
        /// the helper's Result is returned without TokenSession being set.
        /// </summary>
        public Result ModuleEnable(string tokenSession, String idModuleRight, bool bEnabled)
        {
            if (_DepFactory != null)
            {
                Result myresult = new Result();
                if (UpdateModuleRest(ref myresult, idModuleRight , "is_enabled", bEnabled))
                {        
                    myresult.IsSuccess = true;
                    myresult.TokenSession = tokenSession;
                    return myresult;
                }
                return myresult;
            }
            else
            {
                return SetInternalError(tokenSession, InternalErrorType.NoSession);
            }
        }
        #endregion
    }
}
