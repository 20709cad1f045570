/*
 * COM-visible contract of the exchange client. Get-only properties publish fixed custom type
 * codes, module codes, role codes and setting keys. Configuration methods change or restore the
 * application name, endpoint, language and download path. The remaining members work on users,
 * folders, batches, journals, documents, cartridges, modules and settings and return a Result.
 * Most of them take a tokenSession first, which GetTokenSession produces from a login and
 * password; entities are named by license, folder, batch, journal or document identifiers. Several
 * members are overloaded and differ only in extra trailing arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ServiceModel;
using Obdalin.DataExchange.DepWebService;
using Obdalin.DataExchange.WoWFileWebService;
using ZalreDor.Tools;

namespace Obdalin.DataExchange
{
    [Guid("43A8B898-4D2C-4C92-9602-375FF2ED8CE0")]
    [ComVisible(true)]
    public partial interface IObdaLinDepService
    {
        /// <summary>
        /// Get-only strings naming custom document types, the kind of value the customType
        /// arguments of the batch, upload and download calls expect.
        /// </summary>
        string CustomTypeDashboard { get; }
        string CustomTypeScanDoc { get; }
        string CustomTypeUBL { get; }
        string CustomTypeApprobation { get; }
        string CustomTypeDisputeDoc { get; }
        string CustomTypeObdaLinOnWeb { get; }
        string CustomTypeExactOnline { get; }
        string CustomTypeObdaLinView { get; }
        string CustomTypePEPPOL { get; }

        string ModulePrivoMexFolder { get; }

        /// <summary>
        /// Integer cartridge kinds, matching the int cartridgeType parameter of the cartridge
        /// queries.
        /// </summary>
        int CartridgeTypeStandard { get; }
        int CartridgeTypePremium { get; }

        string ModulePEPPOLFolder { get; }

        string ModuleObdaLinView { get; }

        string PluginPEPPOLCodabox { get; }

        /// <summary>
        /// Role codes, the kind of value passed in the connectRolesCode array of
        /// UserHadConnectRoles.
        /// </summary>
        string ConnectRoleEntrepreneur { get; }
        string ConnectRoleAccountant { get; }

        string ConnectFileToDocument { get; }
        string ConnectFileToDesk { get; }

        string SettingWBConnectJournals { get; }

        string SettingProcessingPathProcessed { get; }
        string SettingProcessingPathOriginals { get; }
        string SettingProcessingPathAccounting { get; }

        string DLLVersion { get; }

        string ModuleOffloadDataTransfert { get; }

        string CustomTypeCoda { get; }
        string CustomTypeSoda { get; }

        //  Methods
        void SetApplication(string applicationName);
        /// <summary>
        /// Every Set method here except SetSecureConnexion has a matching RestoreDefault method;
        /// none of them returns the current value, so a caller that needs the previous setting must
        /// keep it itself.
        /// </summary>
        void RestoreDefaultApplicationName();
        void SetEndPoint(string endPoint);
        /// <summary>
        /// Has no restore counterpart; to switch it back, pass the opposite flag.
        /// </summary>
        void SetSecureConnexion(bool bSet);
        void RestoreDefaultEndPoint();
        void SetLanguage(string lng);
        void RestoreDefaultLanguage();
        void SetDownloadDirectoryPath(string path);
        void RestoreDefaultDownloadDirectoryPath();

        //  Result
        Result GetTokenSession(string userLogin, string userPassword);
        /// <summary>
        /// Both take the token string that GetTokenSession returns, not a login.
        /// </summary>
        Result CloseSession(string tokenSession);
        Result IsSessionConnected(string tokenSession);

        /// <summary>
        /// The two further CreateUser overloads below add contact fields and then an email flag;
        /// COM exports overloads under decorated names, so they appear as CreateUser_2 and
        /// CreateUser_3.
        /// </summary>
        Result CreateUser(string tokenSession, string userLogin, string userPassword, string userEmail);
        Result CheckUserPassword(string tokenSession, string userLogin, string userPassword);
        Result UpdateUserPassword(string tokenSession, string userLogin, string userOldPassword, string userNewPassword);
        Result GetUserId(string tokenSession, string userLogin);
        Result RemoveUserFromFolder(string tokenSession, string userLogin, string licenseCode, string folderCode);
        Result GetUsersFolder(string tokenSession, string licenseCode, string folderCode);
        Result UserGetCurrent(string tokenSession);
        Result AddUserFolder(string tokenSession, string userLogin, string folderId);

        Result BatchIsClosed(string tokenSession, string batchId);
        /// <summary>
        /// folerCode is spelled as declared. Counts batches for a license, folder and custom type;
        /// GetBatchId takes the same three keys plus an index, so together they let a COM caller
        /// walk batches by position.
        /// </summary>
        Result GetBatchCount(string tokenSession, string licenseCode, string folerCode, string customType);
        /// <summary>
        /// Same count keyed by folder id alone instead of license plus folder code.
        /// </summary>
        Result GetBatchCountByType(string tokenSession, string folerId, string customType);
        Result GetBatchId(string tokenSession, string licenseCode, string folerCode, string customType, int indexBatch);
        Result GetBatchTag(string tokenSession, string batchId);
        Result GetProcessedBatchId(string tokenSession, string batchId);
        /// <summary>
        /// These two add a journalCode to the license, folder and custom type keys.
        /// </summary>
        Result GetProcessedBatchesId(string tokenSession, string licenseCode, string folderCode, string journalCode, string customType);
        Result GetWaitingBatchesId(string tokenSession, string licenseCode, string folderCode, string journalCode, string customType);
        Result CloseBatch(string tokenSession, string batchId);
        Result DeleteBatch(string tokenSession, string batchId);
        Result GetJournalNameFromBatchId(string tokenSession, string batchId);

        /// <summary>
        /// The WithLogin variant takes the same arguments plus userLogin.
        /// </summary>
        Result GetFolderByCode(string tokenSession, string folderCode, string folderVatNumber, bool forceCreation);
        Result GetFolderByCodeWithLogin(string tokenSession, string folderCode, string folderVatNumber, bool forceCreation, string userLogin);

        /// <summary>
        /// GetFolderCodeFromId maps an id to a code; GetFolderId goes the other way, using user
        /// login, license code and VAT number as extra keys.
        /// </summary>
        Result GetFolderCodeFromId(string tokenSession, string idFolder);
        Result GetFolderId(string tokenSession, string userLogin, string licenseCode, string folderCode, string folderVatNumber);
        Result FolderExist(string tokenSession, string licenseCode, string folderCode);
        Result FolderGetListFromUser(string tokenSession, string licenseCode, string userLogin);

        /// <summary>
        /// Takes no tokenSession: credentials arrive as accessToken, refreshToken and expiresAt
        /// strings, together with license, installation and module data. sizeFile is an int, so a
        /// size above int.MaxValue cannot be expressed.
        /// </summary>
        Result UploadToExactOnline (string directoryPath, string fileName, string licenseSerial, string licenseName, string installationCode
          ,string moduleString, string adminCode, string folderName, string accessToken, string refreshToken, string expiresAt, string notificationAddress, int sizeFile);

        /// <summary>
        /// Keyed by folderId; sizeFile has the same int range as in UploadToExactOnline.
        /// </summary>
        Result UploadToObdaLinOnWeb(string tokenSession, string directoryPath, string fileName, string folderId, int sizeFile);
        Result UploadToObdaLinView(string tokenSession, string userLogin, string fileName, string directoryPath, string folderCode, string folderVatNumber);
        /// <summary>
        /// Base form. The overload below adds processingAction, option names and values, and a
        /// journal name, and COM exposes it as UploadDocument_2.
        /// </summary>
        Result UploadDocument(string tokenSession, string userLogin, string fileName, string directoryPath, string licenseCode, string folderCode, string folderId, string folderVatNumber, string customType, string tag, string batchId);
        /// <summary>
        /// The option names and values arrive as two separate arrays, each marshalled for COM
        /// callers as a C-style array of wide-string pointers (LPWStr).
        /// </summary>
        Result UploadDocument(string tokenSession, string userLogin, string fileName, string directoryPath, string licenseCode, string folderCode, string folderId, string folderVatNumber, string customType, string tag, string batchId,
            uint processingAction,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] processingOptionsName,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] processingOptionsValue,
            string JournalName);

        /// <summary>
        /// Generic types such as IList&lt;ScanFile&gt; and List&lt;Result&gt; cannot be exported to
        /// COM, so this member serves .NET callers; IListScanFile offers a non-generic way to build
        /// the file list.
        /// </summary>
        List<Result> UploadDocuments(string tokenSession, string userLogin, IList<ScanFile> files, string licenseCode, string folderCode, string folderId, string folderVatNumber, string customType, string tag, string batchId);

        Result GetDocumentCount(string tokenSession, string batchId);
        Result DisputeNotify(string tokenSession, string batchId, string comment);
        Result CheckContactFolder(string tokenSession, string folderId, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city);

        /// <summary>
        /// Selects the document by its position in the batch; both optional flags default to true.
        /// </summary>
        Result DownloadDocument(string tokenSession, string batchId, int indexDocument, bool deleteFile, bool bAppendToFile = true, bool bReplaceLocalFileIfExist = true);

        /// <summary>
        /// Bulk download keyed by license, folder code and custom type; the ByType form keys on
        /// folder id instead.
        /// </summary>
        Result DownloadDocuments(string tokenSession, string licenseCode, string folerCode, string customType, bool deleteFile);
        Result DownloadDocumentsByType(string tokenSession, string folerId, string customType, bool deleteFile);
        Result DeleteDocuments(string tokenSession, string licenseCode, string folerCode, string customType);
        /// <summary>
        /// Single-document delete keyed by license and file id, unlike DeleteDocuments, which is
        /// keyed by license, folder code and custom type.
        /// </summary>
        Result DeleteDocument(string tokenSession, string LicenseId, string FileId);

        //  Cartridge
        Result GetLastActiveCartridge(string tokenSession, string licenseCode, int cartridgeType);
        /// <summary>
        /// onlyValid narrows which cartridges are considered. GetCartridge takes the same filter
        /// plus an index, and GetCartridges returns the whole set in one call.
        /// </summary>
        Result GetCartridgeCount(string tokenSession, string licenseCode, int cartridgeType, bool onlyValid);
        Result GetCartridge(string tokenSession, string licenseCode, int cartridgeType, bool onlyValid, int indexCartridge);
        Result GetCartridges(string tokenSession, string licenseCode, int cartridgeType, bool onlyValid);

        /// <summary>
        /// ModuleGetByRightKey and ModuleEnable address a module right by key or id;
        /// ModuleAddFolder and ModuleGetFolder address it by folder id and module code.
        /// </summary>
        Result ModuleGetByRightKey(string tokenSession, string key);
        Result ModuleAddFolder(string tokenSession, string idFolder, string moduleCode, string settings);
        Result ModuleEnable(string tokenSession, string idModuleRight, bool bEnabled);
        Result ModuleGetFolder(string tokenSession, string idFolder, string moduleCode, bool onlyEnabled);

        Result DropMailGet(string tokenSession, string key);

        Result GetDocumentList(string tokenSession, string batchId);
        
        /// <summary>
        /// Second overload, exported to COM as DownloadDocument_2. It names the document by id,
        /// name and checksum instead of by index, and it shares the same two trailing defaults.
        /// </summary>
        Result DownloadDocument(string tokenSession, string batchId, string docId, string docName, string docCheckSum, bool deleteFile, bool bAppendToFile = true, bool bReplaceLocalFileIfExist = true);

        Result GetJournalList(string tokenSession, string licenseCode, string folderCode);
        /// <summary>
        /// journalType is Int16, which COM sees as a 16-bit short; UpdateJournalType uses the same
        /// width, while UpdateJournalProcessingMode takes a plain int.
        /// </summary>
        Result CreateJournal(string tokenSession, string licenseCode, string folderCode, string journalCode, Int16 journalType);
        Result DeleteJournal(string tokenSession, string licenseCode, string folderCode, string journalCode);
        
        //  Methods with tag
        Result GetBatchWithTag(string tokenSession, string licenseCode, string folderCode, string customType, string tag);
        Result IsDocumentExist(string tokenSession, string licenseCode, string idBatch, string fileName);
        Result AutoDeleteDocumentAndBatchIfEmpty(string tokenSession, string documentId, string batchId);

        /// <summary>
        /// The method name and its parameters travel as strings, so nothing in this signature fixes
        /// their format.
        /// </summary>
        Result InvokeMethod(string tokenSession, string licenseCode, string pluginId, string methodName, string parameters);

        Result DocumentSetMain(string tokenSession, string licenseCode, string documentId, bool bSetMain);

        Result GetJSonApprovalStatus(string tokenSession, string batchId, string docName);

        Result UserGetLevel(string tokenSession, string userLogin);

        /// <summary>
        /// Reads and writes a folder's VAT number keyed by folder code alone, with no license code.
        /// </summary>
        Result GetFolderVatNumber(string tokenSession, string folderCode);
        Result SetFolderVatNumber(string tokenSession, string folderCode, string strVatNumber);

        Result GetJournalType(string tokenSession, string licenseCode, string folderCode, string journalCode);

        Result UpdateJournalType(string tokenSession, string licenseCode, string folderCode, string journalCode, Int16 journalType);

        Result GetFolderDefaultProcessingMode(string tokenSession, string folderCode);
        Result GetAllCartrigeType(string tokenSession, string licenseCode);

        /// <summary>
        /// Permet de mettre à jour le ProcessingMode pour un journal d'un dossier donné
        /// </summary>
        /// <param name="folderCode">Code du dossier pour lequel le ProcessingMode est à mettre à jour</param>
        /// <param name="journalCode">Journal pour lequel le ProcessingMode doit être mis à jour</param>
        /// <param name="ProcessingMode">Nouvelle valeur du ProcessingMode pour le journal</param>
        Result UpdateJournalProcessingMode(string tokenSession, string licenseCode, string folderCode,
            string journalCode, int ProcessingMode);

        /// <summary>
        /// Téléchargement du document original au format Serina
        /// </summary>
        /// <param name="folderid">Id du dossier auquel appartient le document</param>
        Result DownloadOriginal(string tokenSession, string folderid, string documentId);
        /// <summary>
        /// Like DocumentApproval below, this takes no tokenSession; creditnote defaults to false.
        /// </summary>
        Result PeppolReceiverExist(string schemeId, string code, string type, bool creditnote = false);
        Result DocumentApproval(string guidApproval, string idDocument);
        /// <summary>
        /// Adds contact first name, name, email and language to the basic CreateUser.
        /// </summary>
        Result CreateUser(string tokenSession, string userLogin, string userPassword, string userEmail, string contactFirstName,
            string contactName, string contactEmail, string contactLanguage);
        Result GetLastActiveCartridgeList(string tokenSession, string licenseCode);
        /// <summary>
        /// The roles array marshals as a SAFEARRAY of BSTR, the form Automation clients pass
        /// natively, unlike the LPWStr arrays used elsewhere in this interface.
        /// </summary>
        Result UserHadConnectRoles(string tokenSession, string userLogin, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] connectRolesCode);
        Result ModuleIsEnabled(string tokenSession, string licenseCode, string folderCode, string moduleCode);
        /// <summary>
        /// settings is passed by ref, so the call can fill or replace the caller's Settings object;
        /// GetPluginsServicesSettings at the end has the same shape.
        /// </summary>
        Result GetModuleFolderSettings(string tokenSession, string foldercode, string moduleId, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] settingsID, ref Settings settings);
        /// <summary>
        /// Third overload, adding bSendEmailWithUserInfo on top of the contact fields.
        /// </summary>
        Result CreateUser(string tokenSession, string userLogin, string userPassword, string userEmail, string contactFirstName,
            string contactName, string contactEmail, string contactLanguage, bool bSendEmailWithUserInfo);
        /// <summary>
        /// The three DocumentSetMetaData overloads differ only in the value: a string, a
        /// MetadataDocumentWithJnlType or a MetadataDocument. COM sees them as DocumentSetMetaData,
        /// DocumentSetMetaData_2 and DocumentSetMetaData_3, in declaration order.
        /// </summary>
        Result DocumentSetMetaData(string tokenSession, string documentId, string key, string Value);
        Result DocumentSetMetaData(string tokenSession, string documentId, string key, MetadataDocumentWithJnlType newMetadata);
        /// <summary>
        /// The only member here that returns a bare string, computed from a local file path, rather
        /// than a Result.
        /// </summary>
        string ComputeHash(string path);
        Result DocumentSetMetaData(string tokenSession, string documentId, string key, MetadataDocument newMetadata);
        Result DisputeAddCommentToFile(string tokenSession, string fileId, string comment);
        Result GetPluginsServicesSettings(string tokenSession, string foldercode, string moduleId, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] settingsID, ref Settings settings);
    }
}
