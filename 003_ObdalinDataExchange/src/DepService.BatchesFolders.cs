/*
 * Service operations for batches, folders, contacts and document uploads against a remote platform
 * reached through helper calls such as GetFolderRest, GetBatchRest and UploadFileRest. Every
 * public operation first requires _DepFactory to be set, and answers NoSession otherwise. Each
 * operation builds a Result and passes it by ref to the helpers. When a helper returns null or
 * false, that same Result goes back to the caller. On success the method usually replaces it with
 * a fresh Result marked IsSuccess. Folder lookups resolve a code to an id and, depending on the
 * overload, create the folder and link a user to it. Uploads resolve or create a folder and a
 * batch, send the file bytes, and compare the checksum the server reports against a hash computed
 * locally with the algorithm set in the HashMethod app setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using ObdaLin.DEP.SDK.DotNet.Client;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace Obdalin.DataExchange
{
    public partial class DepService : IObdaLinDepService 
    {

        #region ObdaLin.DataExchange.IObdaLinDepService

        /// <summary>
        /// Ids collected here are the result; the list stays empty when no batch qualifies.
        /// </summary>
        public Result GetWaitingBatchesId(string tokenSession, string licenseCode, string folderCode, string journalCode, string customType)
        {

            IList<string> listWaitingBatchIds = new List<string>();

            if (_DepFactory != null)
            {
                Result result = new Result();

                License license = new License();

                // A license code is required. Without one the method stops with NoLicense before
                // any folder lookup.
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    license = GetRestLicense(string.Empty, ref result, licenseCode);
                    if (license == null)
                    {
                        result.IsSuccess = false;
                        return result;
                    }
                }
                else
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoLicense);
                }

                // The folder is looked up by code only inside the resolved license, so the same
                // code under another license is not found here.
                Folder folder = GetFolderRest(ref result, string.Empty, folderCode, license.id);
                if (folder == null)
                {
                    return result;
                }

                // An empty journalId is passed on when no journal code was given, so the batch
                // listing is not narrowed by journal.
                string journalId = string.Empty;
                List<Batch> batchsList;
				if (!string.IsNullOrEmpty(journalCode))
				{
				    Journal journal = GetJournalRest(ref result, string.Empty, folder.id, journalCode);
					if(journal == null)
						return result;

					journalId = journal.id;
				}
				
				batchsList = ListBatchRest(ref result, folder.id, journalId, customType, 
											null, string.Empty, string.Empty, null, null, true);

                // A batch counts as waiting when its action value is 4 or more and it is not
                // locked. For example, action 4 with is_lock false is kept, while action 5 with
                // is_lock true or action 3 with is_lock false is skipped.
                for (int i = 0; i < batchsList.Count; i++)
                {
                    if (batchsList[i].action >= 4 && 
						batchsList[i].is_lock == false)
                    {
                        listWaitingBatchIds.Add(batchsList[i].id);
                    }
                }

                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.ListId = listWaitingBatchIds.ToArray();
                return result;

            }

            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

		public Result CloseBatch(string tokenSession, string batchId)
        {
            // Cleared before any check, so even a call that then fails with NoSession or NoBatch
            // forgets the current batch id.
            _currentBatchId = null;
            if(_DepFactory != null)
            {
                Result result = new Result();

                if (string.IsNullOrEmpty(batchId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoBatch);
                }
				
				Batch batch = GetBatchRest(ref result, batchId);
				if(batch == null)
					return result;

				// Closing means setting the batch's is_ready flag to true; BatchIsClosed reads
				// that same flag back.
				if( UpdateBatchRest(ref result, batch.id, "is_ready", true) )
				{
					result = new Result();
					result.IsSuccess = true;
					result.TokenSession = tokenSession;
					return result;
				}
					
				return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
		public Result BatchIsClosed(string tokenSession, string batchId)
        {
            if(_DepFactory != null)
            {
                Result result = new Result();

                if (string.IsNullOrEmpty(batchId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoBatch);
                }
				Batch batch = GetBatchRest(ref result, batchId);
				if(batch == null)
					return result;
				
				// A fresh Result is built so that nothing the batch lookup left in the shared
				// result leaks into the answer.
				result = new Result();
				result.IsSuccess = true;
                result.IsClosed = batch.is_ready;
				result.TokenSession = tokenSession;
				return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        public Result DeleteBatch(string tokenSession, string batchId)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();

                if (string.IsNullOrEmpty(batchId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoBatch);
                }

                Batch batch = GetBatchRest(ref result, batchId);
                if (batch == null)
                    return result;

                // The batch is fetched first so that a missing id fails through GetBatchRest's
                // result before any delete is attempted.
                if (DeleteBatchRest(ref result, batch.id, true))
                {
                    result = new Result();
                    result.IsSuccess = true;
                    result.TokenSession = tokenSession;
                    return result;
                }

                return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }
        public Result GetJournalNameFromBatchId(string tokenSession, string batchId)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();

                if (string.IsNullOrEmpty(batchId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoBatch);
                }

                Batch batch = GetBatchRest(ref result, batchId);
                if (batch == null)
                    return result;

                // Success is set before the journal lookup, and that lookup receives the same
                // result by ref.
                result.IsSuccess = true;
                result.TokenSession = tokenSession;

                string journalId = batch.journal_id;
				// A batch with no journal yields an empty Tag. When the journal lookup returns
				// null, Tag is left untouched.
				if(!string.IsNullOrEmpty(journalId))
				{
				    Journal journal = GetJournalRest(ref result, journalId, "", "");
					if(journal != null)
						result.Tag = journal.name;
				}
				else
				{
					result.Tag = "";
				}

				return result;
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

        public Result GetFolderCodeFromId(string tokenSession, string idFolder)
        {
            if(_DepFactory != null)
            {
                Result result = new Result();

                // Uses the id-based GetFolderRest overload; the folder's name comes back in Tag.
                Folder folder = GetFolderRest(ref result, idFolder);
                if (folder == null)
                    return result;

                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Tag = folder.name;
				return result; 
            }
            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

		public Result GetFolderId(string tokenSession, string userLogin, string licenseCode, string folderCode, string folderVatNumber)
		{
			if (_DepFactory != null)
            {
				Result result = new Result();
				
				string licenseId;
				// When a license code is given but GetLicenseId fails, the method falls back to
				// the license of the current profile, the same one used when no code is given.
				if (!string.IsNullOrWhiteSpace(licenseCode))
				{
					result = GetLicenseId(tokenSession, licenseCode);
					if (!result.IsSuccess)
						licenseId = _Profile.license.id;
					else
						licenseId = result.Id;
				}
				else
				{
					licenseId = _Profile.license.id;
				}

                // Passing five strings selects the GetFolder overload that also links userLogin to
                // the folder. If that returns null, the four-string overload without a user is
                // tried, and it creates the folder when it is missing.
                Obdalin.DataExchange.DepWebService.Folder folder = GetFolder(tokenSession, userLogin, licenseId, folderCode, folderVatNumber, out result);
                if(folder == null)
                {
                    Obdalin.DataExchange.DepWebService.Folder folder2 = GetFolder(tokenSession, licenseId, folderCode, folderVatNumber, out result);
                    if(result.IsSuccess && folder2 != null)
                    {
                        result.IsSuccess = true;
                        result.TokenSession = tokenSession; 
                        result.Id = folder2.id;
                        return result;
                    }
                    result.IsSuccess = false;
                    return result;
                }
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                result.Id = folder.id;
                return result;

			}

            return SetInternalError(tokenSession, InternalErrorType.NoSession);
        }

		 /***
		 * Check if a folder exist in DEP without creating it
		 * */
		public Result FolderExist(string tokenSession, string licenseCode, string folderCode)
		{
			if (_DepFactory != null)
			{
				Result result = new Result();
				result.IsSuccess = false;

				// Looks up by folder code alone and never creates the folder. IsSuccess stays
				// false unless a folder is found.
				Folder folder = GetFolderRest(ref result, string.Empty, folderCode);
				if (folder != null)
				{
					result.IsSuccess = true;
					result.Id = folder.id;
				}

				return result;
			}
			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}

		/***
		 * Return the list of folders codes for a user
		 * */
		public Result FolderGetListFromUser(string tokenSession, string licenseCode, string userLogin)
		{
            if (_DepFactory != null)
            {
                Result result = new Result();
                
                string licenseId;
                License license = new License();
                // Without a license code, licenseId stays empty and is passed as is to the folder
                // listing.
                if (!string.IsNullOrEmpty(licenseCode))
                {
                    license = GetRestLicense(string.Empty, ref result, licenseCode);
                    if (license == null)
                    {
                        result.IsSuccess = false;
                        return result;
                    }
                    licenseId = license.id;
                }
                else
                {
                    licenseId = string.Empty;
                }

                string userId;
                if (!string.IsNullOrEmpty(userLogin))
                {
                    // The result returned by GetUserId replaces the local one, so its fields carry
                    // over into the final answer unless they are overwritten.
                    result = GetUserId(tokenSession, userLogin);
                    if (!result.IsSuccess || string.IsNullOrEmpty(result.Id))
                    {
                        result.IsSuccess = false;
                        return result;
                    }
                    userId = result.Id;
                }
                else
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoUser);
                }

                result.IsSuccess = true;

                IList<string> fileName = new List<string>();
                IList<string> fileId = new List<string>();
                IList<string> fileVat = new List<string>();
                List<Folder> folders = ListFolderRest(ref result, licenseId, userId);

                // The three arrays are filled in the same loop, so index i in List, ListId and
                // ListVATNumber always describes the same folder.
                for (int i = 0; i < folders.Count; i++)
                {
                    fileName.Add(folders[i].name);
                    fileId.Add(folders[i].id);
                    fileVat.Add(folders[i].vatnumber);
                }
                result.List = fileName.ToArray();
                result.ListId = fileId.ToArray();
                result.ListVATNumber = fileVat.ToArray();
                return result;
			}
			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}

		
		/***
		 * return the folder's processing mode
		 * */
		public Result GetFolderDefaultProcessingMode(string tokenSession, string folderCode)
		{
            if (_DepFactory != null)
            {
                Result result = new Result();

                Folder folder = GetFolderRest(ref result, string.Empty, folderCode);
                if (folder == null)
                    return result;

                // The integer mode is returned as text in Tag, for example 2 becomes "2".
                int intDefaultProcessingMode = folder.default_processing_mode;
                result.IsSuccess = true;
                result.Tag = intDefaultProcessingMode.ToString();
                return result;
			}
			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}

		/***
		 * Return the folder's vat number
		 * */
		public Result GetFolderVatNumber(string tokenSession, string folderCode)
		{
            if (_DepFactory != null)
            {
                Result result = new Result();

                Folder folder = GetFolderRest(ref result, string.Empty, folderCode);
                if (folder == null)
                    return result;

                result.IsSuccess = true;
                IList<string> strVatNumber = new List<string>();
                // A single VAT number is returned as a one-element array in ListVATNumber.
                strVatNumber.Add(folder.vatnumber);
                result.ListVATNumber = strVatNumber.ToArray();
                return result;
			}
			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}
         

		/***
		 * Set the folder's Vat Number
		 * */
		public Result SetFolderVatNumber(string tokenSession, string folderCode, string strVatNumber)
		{
            if (_DepFactory != null)
            {
                Result result = new Result();

                Folder folder = GetFolderRest(ref result, string.Empty, folderCode);
                if (folder == null)
                    return result;

                // Updates the single field "vatnumber" on the folder found by code; a failed
                // update returns the result as the update left it.
                if (UpdateFolderRest(ref result, folder.id, "vatnumber", strVatNumber))
                {
                    result.IsSuccess = true;
                    return result;
                }
                return result;
			}

			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}
		public Result GetFolderByCode(string tokenSession, string folderCode, string folderVatNumber, bool forceCreation)
		{
            // Same as the login variant with an empty login, so a folder created here is not
            // linked to any user.
            return GetFolderByCodeWithLogin(tokenSession, folderCode, folderVatNumber, forceCreation, string.Empty);
		}
        public Result GetFolderByCodeWithLogin(string tokenSession, string folderCode, string folderVatNumber, bool forceCreation, string userLogin)
        {
            Result result = new Result();

            if (_DepFactory != null)
            {
                Folder folder = GetFolderRest(ref result, string.Empty, folderCode); 
                if(folder == null)
                {
                    // Without forceCreation, a missing folder ends the call with the lookup's
                    // result.
                    if(forceCreation)
                    {
                        folder = new Folder();
                        folder.name = folderCode;
                        folder.vatnumber = folderVatNumber;
                        folder = CreateFolderRest(folder, ref result);
                        if (folder == null)
                            return result;

                        string folderId = folder.id;
                        if (!string.IsNullOrEmpty(userLogin))
                        {
                            // The user is looked up by login alone. When no user is found, linking
                            // is skipped and the call still reports success with the new folder.
                            User user = GetUserRest(ref result, "", "", userLogin);
                            if(user!= null)
                            {
                                // check if it's already one of the user's folders
                                List<User> users = ListUserRest(ref result, "", folderId);
                                bool isOk = false;
                                for(int i=0; i<users.Count; i++)
                                {
                                    if(users[i].username == userLogin)
                                    {
                                        isOk = true;
                                        break;
                                    }
                                }
                                // The link is added only if the login is not already among the
                                // folder's users, so repeated calls do not add duplicates.
                                if (!isOk && !AddUserFolderRest(ref result, user, folder, false))
                                    return result;
                            }

                        }

                    }
                    else
                        return result;

                }
                // A fresh Result is returned with the converted folder, whether it was found or
                // just created.
                result = new Result();
                result.IsSuccess = true;
                result.Folder = CreateFolder(folder);
                return result;
			}
			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}

        /// <summary>
        /// Copies the client-library folder into the web-service type. A null input gives an empty
        /// object, not null. The processing mode is cast to ushort, so values above 65535 wrap: for
        /// example, 70000 becomes 4464.
        /// </summary>
        public Obdalin.DataExchange.DepWebService.Folder CreateFolder(ObdaLin.DEP.SDK.DotNet.Client.OM.Folder folder)
        {
            Obdalin.DataExchange.DepWebService.Folder myFolder = new Obdalin.DataExchange.DepWebService.Folder();
            if(folder != null)
            {
                myFolder.CreationTime = folder.creationtime;
                myFolder.DefaultProcessingMode = (ushort)(folder.default_processing_mode);
                myFolder.id = folder.id;
                myFolder.idContact = folder.contact_id;
                myFolder.idLicense = folder.license_id;
                myFolder.LastSendPRTime = folder.last_send_time;
                myFolder.LicenseCode = folder.license_serial;
                myFolder.LicenseName = folder.license_name;
                myFolder.Name = folder.name;
                myFolder.VatNumber = folder.vatnumber;
            }

            return myFolder;
        }

        /// <summary>
        /// Lookup only: a missing folder returns null, with the lookup's result in the out
        /// parameter.
        /// </summary>
        private Obdalin.DataExchange.DepWebService.Folder GetFolder(string tokenSession, string licenseId, string folderCode, out Result result)
        {
            if (_DepFactory != null)
            {
                result = new Result();

				Folder folder = GetFolderRest(ref result, string.Empty, folderCode, licenseId);
				if(folder == null)
					return null;

                result = new Result();
                result.IsSuccess = true;
                
                return CreateFolder(folder);
            }
            result = SetInternalError(tokenSession, InternalErrorType.NoSession);
            return null;
        }
        private Obdalin.DataExchange.DepWebService.Folder GetFolder(string tokenSession, string licenseId, string folderCode, string vatNumber, out Result result)
        {
            if (_DepFactory != null)
            {
                result = new Result();

                Folder folder = GetFolderRest(ref result, string.Empty, folderCode, licenseId);
                // A folder that cannot be found in the license is created with the given code as
                // its name and the given VAT number.
                if (folder == null)
                {
                    folder = new Folder();
                    folder.license_id = licenseId;
                    folder.vatnumber = vatNumber;
                    folder.name = folderCode;
                    folder = CreateFolderRest(folder, ref result);
                    if (folder == null)
                        return null;
                }
                
                result = new Result();
                result.IsSuccess = true;

                return CreateFolder(folder);
            }
            result = SetInternalError(tokenSession, InternalErrorType.NoSession);
            return null;
        }
        private Obdalin.DataExchange.DepWebService.Folder GetFolder(string tokenSession, string userLogin, string licenseId, string folderCode, string vatNumber, out Result result)
        {
            if (_DepFactory != null)
            {
                result = new Result();

                Folder folder = GetFolderRest(ref result, string.Empty, folderCode, licenseId);
                if (folder == null)
                {
                    folder = new Folder();
                    folder.license_id = licenseId;
                    folder.name = folderCode;
                    folder.vatnumber = vatNumber;

                    folder = CreateFolderRest(folder, ref result);
                    if (folder == null)
                        return null;

                    // For a newly created folder, a login whose user cannot be found, or whose
                    // link fails, makes the method return null even though the folder already
                    // exists on the server.
                    if (!string.IsNullOrWhiteSpace(userLogin))
                    {
                        User user = GetUserRest(ref result, "", licenseId, userLogin);
                        if (user != null)
                        {
                            if (!AddUserFolderRest(ref result, user, folder, false))
                                return null;
                        }
                        else
                        {
                            return null;
                        }
                    }

                    result = new Result();
                    return CreateFolder(folder);
                }
                // For an existing folder, the user is linked only when found and not yet listed
                // among the folder's users; a login that finds no user is ignored.
                if (!string.IsNullOrWhiteSpace(userLogin))
                {
                    User user = GetUserRest(ref result, "", licenseId, userLogin);
                    if (user != null)
                    {
                        // check if it's already one of the user's folders
                        List<User> users = ListUserRest(ref result, licenseId, folder.id);
                        bool isOk = false;
                        for (int i = 0; i < users.Count; i++)
                        {
                            if (users[i].username == userLogin)
                            {
                                isOk = true;
                                break;
                            }
                        }
                        if (!isOk && !AddUserFolderRest(ref result, user, folder, false))
                            return null;
                    }
                }

                result = new Result();
                result.IsSuccess = true;

                return CreateFolder(folder);
            }
            result = SetInternalError(tokenSession, InternalErrorType.NoSession);
            return null;
        }

        public Result CheckContactFolder(string tokenSession, string folderId, string companyName,
                                string phone, string email, string vatNumber, string address,
                                string zip, string country, string city)
        {
            Result result = new Result();

            if (_DepFactory != null)
            {
                // The folder is looked up by id, and its contact_id leads to the contact record
                // that is checked.
                Folder folder = GetFolderRest(ref result, folderId);
                if (folder == null)
                    return result;

                string contactId = string.Empty;

                Contact contact = GetContactRest(ref result, folder.contact_id);
                if (contact == null)
                    return result;

                // Each field follows the same rule: a non-blank value already on the contact wins,
                // and a blank one is filled from the argument. For example, if the contact's phone
                // is blank and the argument is "123", the contact's phone becomes "123" and
                // hasChanged becomes true.
                bool hasChanged = false;
                if (!string.IsNullOrWhiteSpace(contact.companyname))
                {
                    companyName = contact.companyname;
                }
                else
                {
                    contact.companyname = companyName;
                    hasChanged = true;
                }
                if (!string.IsNullOrWhiteSpace(contact.phone))
                {
                    phone = contact.phone;
                }
                else
                {
                    contact.phone = phone;
                    hasChanged = true;
                }
                if (!string.IsNullOrWhiteSpace(contact.email))
                {
                    email = contact.email;
                }
                else
                {
                    contact.email = email;
                    hasChanged = true;
                }
                if (!string.IsNullOrWhiteSpace(contact.vatnumber))
                {
                    vatNumber = contact.vatnumber;
                }
                else
                {
                    contact.vatnumber = vatNumber;
                    hasChanged = true;
                }
                if (!string.IsNullOrWhiteSpace(contact.address))
                {
                    address = contact.address;
                }
                else
                {
                    contact.address = address;
                    hasChanged = true;
                }
                if (!string.IsNullOrWhiteSpace(contact.zip))
                {
                    zip = contact.zip;
                }
                else
                {
                    contact.zip = zip;
                    hasChanged = true;
                }
                if (!string.IsNullOrWhiteSpace(contact.country))
                {
                    country = contact.country;
                }
                else
                {
                    contact.country = country;
                    hasChanged = true;
                }
                if (!string.IsNullOrWhiteSpace(contact.city))
                {
                    city = contact.city;
                }
                else
                {
                    contact.city = city;
                    hasChanged = true;
                }

                // The contact is written back only if at least one field was filled, so a fully
                // populated contact causes no update call.
                if (hasChanged)
                {
                    if (!UpdateContactRest(ref result, contact))
                        return result;
                }

				result = new Result();
				result.IsSuccess = true;
				result.Id = contactId;

				return result;
			}

			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}


        /// <summary>
        /// Unlike CreateFolder, a null contact gives null here, not an empty object.
        /// </summary>
        public Obdalin.DataExchange.DepWebService.Contact CreateContact(Contact myContact)
        {
            Obdalin.DataExchange.DepWebService.Contact myWBContact = new Obdalin.DataExchange.DepWebService.Contact();
            if(myContact == null)
                return null;
            myWBContact.Address = myContact.address;
            myWBContact.City = myContact.city;
            myWBContact.CompanyName = myContact.companyname;
            myWBContact.Country = myContact.country;
            myWBContact.Email = myContact.email;
            myWBContact.FirstName = myContact.firstname;
            myWBContact.id = myContact.id;
            myWBContact.Language = myContact.language;
            myWBContact.LastName = myContact.lastname;
            myWBContact.Logo = myContact.logo_uri;
            myWBContact.Phone = myContact.phone;
            myWBContact.VatNumber = myContact.vatnumber;
            myWBContact.Zip = myContact.zip;
            return myWBContact;
        }

        public Result DisputeNotify(string tokenSession, string batchId, string comment)
        {
            if (_DepFactory != null)
            {
                Result result = new Result();

                if (string.IsNullOrEmpty(batchId))
                {
                    return SetInternalError(tokenSession, InternalErrorType.NoBatch);
                }

                // The batch must exist; beyond that lookup, success is reported without further
                // calls.
                Batch batch = GetBatchRest(ref result, batchId);
                if (batch == null)
                    return result;

                result = new Result();
                result.IsSuccess = true;
                result.TokenSession = tokenSession;
                return result;
            }
			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}

		public Result DisputeAddCommentToFile(string tokenSession, string fileId, string comment) 
		{

            if (_DepFactory != null)
            {
                Result result = new Result();

                if (string.IsNullOrEmpty(fileId))
				{
					return SetInternalError(tokenSession, InternalErrorType.NoFileId);
				}

                // The comment becomes the only message of a Dispute object, which is placed under
                // a "metadata" key and sent as an update to the file's record.
                Dispute dds = new Dispute();
                dds.messages = new string[] { comment }; 
				Newtonsoft.Json.Linq.JObject metadata = new Newtonsoft.Json.Linq.JObject();
				
				metadata.Add("metadata", ObdaLin.DEP.SDK.DotNet.Client.Tools.JTools.ToJObject("dispute", dds));

                // A failed update is turned into an error from the FileDAO's own Error.
                if (!_DepFactory.Get<FileDAO>().Update(fileId, metadata))
					return SetError(_DepFactory.Get<FileDAO>().Error, InternalErrorType.None);

                return new Result() { IsSuccess = true, TokenSession = tokenSession }; 
			}

			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}

		/// <summary>
		/// Whenever a factory exists, this returns true with an empty idDocument and a success
		/// result.
		/// </summary>
		private bool CreateDocument(string tokenSession, string fileName, string directoryPath, string idBatch, out string idDocument, out Result result)
		{
			idDocument = string.Empty;

			if (_DepFactory != null)
			{
				result = new Result();
				result.IsSuccess = true;
				result.TokenSession = tokenSession;

				return true;

			}
			result = SetInternalError(tokenSession, InternalErrorType.NoSession);
			return false;
		}

        private bool UploadDocument(string tokenSession, string directoryPath, out string idDocument, string batchId, out Result result)
        {
			idDocument = "";

			// Check if all parameters ok
			if (_DepFactory != null)
			{
				if(string.IsNullOrWhiteSpace(batchId))
				{
					result = SetInternalError(tokenSession, InternalErrorType.NoBatch);
				}

                // The name sent to the server is taken from the path by FTools.GetName, and the
                // whole file is read into memory before upload.
                string fileName = FTools.GetName(directoryPath);
                Result resu = new Result();
				try
				{
                    byte[] bytesFile = System.IO.File.ReadAllBytes(directoryPath);

                    ObdaLin.DEP.SDK.DotNet.Client.OM.FileData fileData = new ObdaLin.DEP.SDK.DotNet.Client.OM.FileData(fileName, bytesFile);

                    ObdaLin.DEP.SDK.DotNet.Client.OM.UploadResult.FileResult test = UploadFileRest(ref resu, batchId, fileData);
                    if(test != null)
                    {
                        idDocument = test.file.id;
                        // The document id is set as soon as the upload returns, so idDocument
                        // holds it even when the checksum comparison fails.
                        if(CompareCheckSum(test.file, bytesFile))
                        {
                            result = new Result();
                            result.IsSuccess = true;
                            return true;
                        }
                        else
                        {
                            result = SetInternalError(tokenSession, InternalErrorType.DifferentChecksum);
                            return false;
                        }
                    }
				}
                
				catch (Exception ex)
				{
					resu = SetInternalError(tokenSession, InternalErrorType.ErrorSendingByte);
					resu.ErrorMessage = ex.Message.ToString();
				}	
				resu.IsSuccess = false;
				result = resu;
				return false;
			}
			result = SetInternalError(tokenSession, InternalErrorType.NoSession);

			return false;
        }

        /// <summary>
        /// Whenever a factory exists, this returns true with a success result.
        /// </summary>
        private bool CheckDocument(string tokenSession, string idDocument, out Result result)
        {
			if (_DepFactory != null)
			{
				result = new Result();
				result.IsSuccess = true;
				return true;

			}
			result = SetInternalError(tokenSession, InternalErrorType.NoSession);
			return false;
        }

		private void Store(string path, byte[] data)
		{
			// Appends when the file already exists and creates it otherwise, so repeated calls for
			// one path concatenate the data.
			System.IO.FileMode mode = System.IO.FileMode.Create;
			if (System.IO.File.Exists(path))
				mode = System.IO.FileMode.Append;

			using (System.IO.FileStream fs = new System.IO.FileStream(path, mode))
			{
				fs.Write(data, 0, data.Length);
				fs.Close();
			}
		}

        /// <summary>
        /// A missing file gives "". Reading the file is outside the try, so read errors propagate,
        /// while errors during hashing are swallowed and also give "".
        /// </summary>
        public string ComputeHash(string path)
		{
            if (!System.IO.File.Exists(path))
            {
                return "";
            }

            Byte[] bytesFile;
            string hash = "";

        	bytesFile = System.IO.File.ReadAllBytes(path);
			try
			{
                // The configured HashMethod decides the algorithm; without one, MD5 is used.
                string checkSumMethod = GetHashMethod();
                if(string.IsNullOrEmpty(checkSumMethod))
                    checkSumMethod = "md5";
				hash = ComputeHash(checkSumMethod, bytesFile);

			}
			catch (Exception)
			{
			}
            return hash;

        }

        private string ComputeHash(string hashingalgo, byte[] data)
        {
            string hash = "";

            // The name is matched without regard to case: "md5" and "MD5" both take the FTools
            // route.
            switch (hashingalgo.ToUpper())
            {
                case "MD5":
                    hash = FTools.ComputeHash(data);

                    break;
                case "SHA256":
                    try
                    {
                        SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
                        hash = ComputeHash(sha256, data);
                    }
                    catch (Exception)
                    {
                        hash = FTools.ComputeHash(data);
                    }
                    break;
                default:
                    // Any other name goes to HashAlgorithm.Create. An unknown name makes Create
                    // return null, so hashing throws and falls back to the MD5 of
                    // FTools.ComputeHash.
                    try
                    {
                        HashAlgorithm hashobj = HashAlgorithm.Create(hashingalgo);
                        hash = ComputeHash(hashobj, data);
                    }
                    catch (Exception)
                    {
                        hash = FTools.ComputeHash(data);
                    }
                    break;
            }
            return hash;
        }

        /// <summary>
        /// The checksum is chosen in this order: the server's checksum stored under the configured
        /// method name; if that is empty, the one stored under "md5"; if still empty, the single
        /// checksum field, treated as MD5. For example, with HashMethod "sha256" and only an "md5"
        /// entry, hashingalgo ends as "md5".
        /// </summary>
        private void GetCheckSumAndHashMethod(ObdaLin.DEP.SDK.DotNet.Client.OM.File fileToCheck, ref string checkSum, ref string hashingalgo)
        {

            if (fileToCheck.checksums != null)
            {
                string checkSumMethod = GetHashMethod();
                if (!string.IsNullOrEmpty(checkSumMethod))
                    hashingalgo = checkSumMethod;
                fileToCheck.checksums.TryGetValue(hashingalgo, out checkSum);
                if(string.IsNullOrEmpty(checkSum))
                {
                    hashingalgo = "md5";
                    fileToCheck.checksums.TryGetValue(hashingalgo, out checkSum);
                }
            }
            if (string.IsNullOrEmpty(checkSum))
            {
                checkSum = fileToCheck.checksum;
                hashingalgo = "md5";
            }
        }

        private bool CompareCheckSum(ObdaLin.DEP.SDK.DotNet.Client.OM.File fileToCheck, byte[] data)
        {
            string checkSum = "";
            string hashingalgo = "md5";

            bool result = false;
            if (fileToCheck != null)
            {
                // Resolves the checksum and its algorithm first, and then hashes the local bytes
                // with that same algorithm.
                GetCheckSumAndHashMethod(fileToCheck, ref checkSum, ref hashingalgo);

                switch (hashingalgo.ToUpper())
                {
                    case "MD5":
                        result = checkSum.CompareTo(FTools.ComputeHash(data)) == 0;
                        break;
                    case "SHA256":
                        try
                        {
                            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
                            result = checkSum.CompareTo(ComputeHash(sha256, data)) == 0;
                        }
                        catch (Exception)
                        {
                            result = fileToCheck.checksum.CompareTo(FTools.ComputeHash(data)) == 0;
                        }
                        break;
                    default:
                        try
                        {
                            HashAlgorithm hashobj = HashAlgorithm.Create(hashingalgo);
                            result = checkSum.CompareTo(ComputeHash(hashobj, data)) == 0;
                        }
                        catch (Exception)
                        {
                            result = fileToCheck.checksum.CompareTo(FTools.ComputeHash(data)) == 0;
                        }
                        break;
                }
                
            }
            return result;
        }

        private string GetHashMethod()
        {
            // Reads the .config file that belongs to this assembly, not the host process's config,
            // and returns null when that file or the HashMethod key is absent.
            System.Configuration.Configuration machineConfig = System.Configuration.ConfigurationManager.OpenExeConfiguration(this.GetType().Assembly.Location);
			if(System.IO.File.Exists(machineConfig.FilePath))
			{
                AppSettingsSection section = (AppSettingsSection)machineConfig.GetSection("appSettings");
                if (section != null && section.Settings["HashMethod"] != null)
                    return section.Settings["HashMethod"].Value;
			}
            return null;
        }

		private string ComputeHash(HashAlgorithm hash, byte[] data)
		{
			byte[] hashedData = hash.ComputeHash(data);

            StringBuilder builder = new StringBuilder();
            // Each byte becomes two lowercase hex digits, for example 10 becomes "0a". A 32-byte
            // SHA-256 digest therefore gives a 64-character string.
            for(int i = 0; i < hashedData.Length; ++i)
            {
                builder.Append(hashedData[i].ToString("x2"));
            }
			return builder.ToString();
		}

		public Result UploadDocument(string tokenSession, string userLogin, string fileName, string directoryPath, 
											string licenseCode, string folderCode, string folderId, string folderVatNumber, 
											string customType, string tag, string batchId)
		{
            if(_DepFactory != null)
            {
                Result result = new Result();
                // Without a folder id, a folder code is required. It is resolved inside the
                // license when a license code is given, and with an empty license id otherwise. A
                // given folder id is only checked for existence.
                if(string.IsNullOrEmpty(folderId))
                {
				    if(!string.IsNullOrEmpty(folderCode))
					{
					    License license = new License();
					    license.id = string.Empty;
					    if (!string.IsNullOrEmpty(licenseCode))
					    {
					        license = GetRestLicense(string.Empty, ref result, licenseCode);
					        if(license == null)
					        {
					            result.IsSuccess = false;
					            return result;
					        }
                        }
                       
                        Folder folder = GetFolderRest(ref result, string.Empty, folderCode, license.id);
                        if (folder != null)
						{
						    folderId = folder.id;
						}
						else
						{
						    return result;
						}                     
                    }
                    else{
                        return SetInternalError(tokenSession, InternalErrorType.NoFolder);
                    }   
                }
                else
                {
                    if (GetFolderRest(ref result, folderId) == null)
                        return result;
                }

                if (!string.IsNullOrEmpty(folderId))
                {
                    // get_Batch From BatchId
                    string currentBatchId = batchId;
                    Batch batch;
                    // A blank batch id, or one that GetBatchRest cannot find, leads to a new batch
                    // created in the folder with the given tag and customType.
                    if(string.IsNullOrWhiteSpace(currentBatchId))
                    {
                        batch = CreateBatchRest(ref result, new Batch(folderId, "", tag, customType, 0, ""));
						
                    }
                    else
                    {
                        batch = GetBatchRest(ref result, currentBatchId);
						if(batch == null)
							batch = CreateBatchRest(ref result, new Batch(folderId, "", tag, customType, 0, ""));

					}
					if(batch == null)
						return result;

					currentBatchId = batch.id;
					if(string.IsNullOrEmpty(currentBatchId))
						return SetInternalError(tokenSession, InternalErrorType.NoBatch);
					
					string idDocument = string.Empty;
					// The path is plain concatenation, so directoryPath must already end with a
					// separator. On success, Id carries the batch id, which may belong to a newly
					// created batch.
					if(!UploadDocument(tokenSession, directoryPath + fileName, out idDocument, currentBatchId, out result))
						return result;
						
						result.IsSuccess = true;
						result.TokenSession = tokenSession;
						result.Id = currentBatchId;
						return result;
                }
            
				result.IsSuccess = false;
				return result;
			}

			return SetInternalError(tokenSession, InternalErrorType.NoSession);
		}
        #endregion

    }
}
