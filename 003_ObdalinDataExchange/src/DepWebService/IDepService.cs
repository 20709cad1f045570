namespace Obdalin.DataExchange.DepWebService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DepWebService.IDepService")]
    public interface IDepService {
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailGetCount", ReplyAction="http://tempuri.org/IDepService/DropMailGetCountResponse")]
        int DropMailGetCount(string cToken, string idLicense, string idFolder, bool onlyNotActivated);
        /// <summary>
        /// Return : DropMail[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailGetRange", ReplyAction="http://tempuri.org/IDepService/DropMailGetRangeResponse")]
        DropMail[] DropMailGetRange(string cToken, string idLicense, string idFolder, bool onlyNotActivated, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailForward", ReplyAction="http://tempuri.org/IDepService/DropMailForwardResponse")]
        bool DropMailForward(string cToken, string idDropMail, string mail);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailNotify", ReplyAction="http://tempuri.org/IDepService/DropMailNotifyResponse")]
        bool DropMailNotify(string cToken, string idDropMail, string type);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailSetJournal", ReplyAction="http://tempuri.org/IDepService/DropMailSetJournalResponse")]
        bool DropMailSetJournal(string cToken, string idDropMail, string idJournal);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailEnable", ReplyAction="http://tempuri.org/IDepService/DropMailEnableResponse")]
        bool DropMailEnable(string cToken, string idDropMail, bool value);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DisputeNotify", ReplyAction="http://tempuri.org/IDepService/DisputeNotifyResponse")]
        bool DisputeNotify(string cToken, string idBatch, string note);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DisputeGetJournal", ReplyAction="http://tempuri.org/IDepService/DisputeGetJournalResponse")]
        string DisputeGetJournal(string cToken, string idFolder);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DisputeGetFiltered", ReplyAction="http://tempuri.org/IDepService/DisputeGetFilteredResponse")]
        Dispute[] DisputeGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DisputeGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/DisputeGetFilteredCountResponse")]
        int DisputeGetFilteredCount(string cToken, string parameters, string search);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DisputeSetChecked", ReplyAction="http://tempuri.org/IDepService/DisputeSetCheckedResponse")]
        bool DisputeSetChecked(string cToken, string idDispute, string message);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetFiltered", ReplyAction="http://tempuri.org/IDepService/FolderGetFilteredResponse")]
        Folder[] FolderGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/FolderGetFilteredCountResponse")]
        int FolderGetFilteredCount(string cToken, string parameters, string search);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalGetFiltered", ReplyAction="http://tempuri.org/IDepService/JournalGetFilteredResponse")]
        Journal[] JournalGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/JournalGetFilteredCountResponse")]
        int JournalGetFilteredCount(string cToken, string parameters, string search);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetFiltered", ReplyAction="http://tempuri.org/IDepService/LicenseGetFilteredResponse")]
        License[] LicenseGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/LicenseGetFilteredCountResponse")]
        int LicenseGetFilteredCount(string cToken, string parameters, string search);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetFiltered", ReplyAction="http://tempuri.org/IDepService/CustomerGetFilteredResponse")]
        Customer[] CustomerGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/CustomerGetFilteredCountResponse")]
        int CustomerGetFilteredCount(string cToken, string parameters, string search);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserGetFiltered", ReplyAction="http://tempuri.org/IDepService/UserGetFilteredResponse")]
        User[] UserGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/UserGetFilteredCountResponse")]
        int UserGetFilteredCount(string cToken, string parameters, string search);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentLogBatchGetFiltered", ReplyAction="http://tempuri.org/IDepService/DocumentLogBatchGetFilteredResponse")]
        Batch[] DocumentLogBatchGetFiltered(string cToken, string parameters, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentLogBatchGetCount", ReplyAction="http://tempuri.org/IDepService/DocumentLogBatchGetCountResponse")]
        int DocumentLogBatchGetCount(string cToken, string parameters);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentLogGetFiltered", ReplyAction="http://tempuri.org/IDepService/DocumentLogGetFilteredResponse")]
        DocumentLog[] DocumentLogGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentLogGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/DocumentLogGetFilteredCountResponse")]
        int DocumentLogGetFilteredCount(string cToken, string parameters, string search);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetFiltered", ReplyAction="http://tempuri.org/IDepService/BatchGetFilteredResponse")]
        Batch[] BatchGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/BatchGetFilteredCountResponse")]
        int BatchGetFilteredCount(string cToken, string parameters, string search);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogGetFiltered", ReplyAction="http://tempuri.org/IDepService/LogGetFilteredResponse")]
        Log[] LogGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/LogGetFilteredCountResponse")]
        int LogGetFilteredCount(string cToken, string parameters, string search);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchIdExists", ReplyAction="http://tempuri.org/IDepService/BatchIdExistsResponse")]
        bool BatchIdExists(string cToken, string idBatch);
        /// <summary>
        /// Return : Batch[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetRangeFromUser", ReplyAction="http://tempuri.org/IDepService/BatchGetRangeFromUserResponse")]
        Batch[] BatchGetRangeFromUser(string cToken, string idUser, System.Nullable<bool> undone, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetCountFromUser", ReplyAction="http://tempuri.org/IDepService/BatchGetCountFromUserResponse")]
        int BatchGetCountFromUser(string cToken, string idUser, System.Nullable<bool> undone);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchClose", ReplyAction="http://tempuri.org/IDepService/BatchCloseResponse")]
        bool BatchClose(string cToken, string idBatch, bool value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchSetAction", ReplyAction="http://tempuri.org/IDepService/BatchSetActionResponse")]
        bool BatchSetAction(string cToken, string idBatch, uint flags);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchSetPerformed", ReplyAction="http://tempuri.org/IDepService/BatchSetPerformedResponse")]
        bool BatchSetPerformed(string cToken, string idBatch, uint flags);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchSetCustomType", ReplyAction="http://tempuri.org/IDepService/BatchSetCustomTypeResponse")]
        bool BatchSetCustomType(string cToken, string idBatch, string value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchSetLock", ReplyAction="http://tempuri.org/IDepService/BatchSetLockResponse")]
        bool BatchSetLock(string cToken, string idBatch, bool value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchDelete", ReplyAction="http://tempuri.org/IDepService/BatchDeleteResponse")]
        bool BatchDelete(string cToken, string idBatch);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchDeleteAll", ReplyAction="http://tempuri.org/IDepService/BatchDeleteAllResponse")]
        bool BatchDeleteAll(string cToken, string idBatch);
        /// <summary>
        /// Return : Batch
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetResult", ReplyAction="http://tempuri.org/IDepService/BatchGetResultResponse")]
        Batch BatchGetResult(string cToken, string idBatch);
        /// <summary>
        /// Return : Batch
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetResultP", ReplyAction="http://tempuri.org/IDepService/BatchGetResultPResponse")]
        Batch BatchGetResultP(string cToken, string idBatch, string outputType);
        /// <summary>
        /// Return : Batch
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetResultPF", ReplyAction="http://tempuri.org/IDepService/BatchGetResultPFResponse")]
        Batch BatchGetResultPF(string cToken, string idBatch, string outputType, uint flag);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetWaitingManagerCount", ReplyAction="http://tempuri.org/IDepService/BatchGetWaitingManagerCountResponse")]
        int BatchGetWaitingManagerCount(string cToken, string idUser, string idFolder, string idJournal);
        /// <summary>
        /// Return : Batch[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetWaitingManager", ReplyAction="http://tempuri.org/IDepService/BatchGetWaitingManagerResponse")]
        Batch[] BatchGetWaitingManager(string cToken, string idUser, string idFolder, string idJournal, int start, int count);
        /// <summary>
        /// Return : Batch[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetRangeFolder", ReplyAction="http://tempuri.org/IDepService/BatchGetRangeFolderResponse")]
        Batch[] BatchGetRangeFolder(string cToken, string idFolder, string idJournal, bool getInsideJournal, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetCountFolder", ReplyAction="http://tempuri.org/IDepService/BatchGetCountFolderResponse")]
        int BatchGetCountFolder(string cToken, string idFolder, string idJournal, bool getInsideJournal);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchSetCallback", ReplyAction="http://tempuri.org/IDepService/BatchSetCallbackResponse")]
        bool BatchSetCallback(string cToken, string idBatch, string value);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentCreate", ReplyAction="http://tempuri.org/IDepService/DocumentCreateResponse")]
        string DocumentCreate(string cToken, string idBatch, string fileName, string checksum);
        /// <summary>
        /// Return : Document
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGet", ReplyAction="http://tempuri.org/IDepService/DocumentGetResponse")]
        Document DocumentGet(string cToken, string idDocument);
        /// <summary>
        /// Return : Document
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetByName", ReplyAction="http://tempuri.org/IDepService/DocumentGetByNameResponse")]
        Document DocumentGetByName(string cToken, string idBatch, string name);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentSendByte", ReplyAction="http://tempuri.org/IDepService/DocumentSendByteResponse")]
        bool DocumentSendByte(string cToken, string idDocument, byte[] data);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentCheck", ReplyAction="http://tempuri.org/IDepService/DocumentCheckResponse")]
        bool DocumentCheck(string cToken, string idDocument);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentSetDownloaded", ReplyAction="http://tempuri.org/IDepService/DocumentSetDownloadedResponse")]
        bool DocumentSetDownloaded(string cToken, string idDocument);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentSetMain", ReplyAction="http://tempuri.org/IDepService/DocumentSetMainResponse")]
        bool DocumentSetMain(string cToken, string idDocument, bool value);
        /// <summary>
        /// Return : byte[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentDownload", ReplyAction="http://tempuri.org/IDepService/DocumentDownloadResponse")]
        byte[] DocumentDownload(string cToken, string idDocument, int startOffset, int blockSize);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentDelete", ReplyAction="http://tempuri.org/IDepService/DocumentDeleteResponse")]
        bool DocumentDelete(string cToken, string idDocument);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetCount", ReplyAction="http://tempuri.org/IDepService/DocumentGetCountResponse")]
        int DocumentGetCount(string cToken, string idBatch, bool onlyNotDownloaded, string excludeExt);
        /// <summary>
        /// Return : Document[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetRange", ReplyAction="http://tempuri.org/IDepService/DocumentGetRangeResponse")]
        Document[] DocumentGetRange(string cToken, string idBatch, bool onlyNotDownloaded, string excludeExt, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetCountFromFolder", ReplyAction="http://tempuri.org/IDepService/DocumentGetCountFromFolderResponse")]
        int DocumentGetCountFromFolder(string cToken, string idFolder, string idJournal, bool incChildren, string excludeExt);
        /// <summary>
        /// Return : Document[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetRangeFromFolder", ReplyAction="http://tempuri.org/IDepService/DocumentGetRangeFromFolderResponse")]
        Document[] DocumentGetRangeFromFolder(string cToken, string idFolder, string idJournal, bool incChildren, string excludeExt, int start, int count);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentRename", ReplyAction="http://tempuri.org/IDepService/DocumentRenameResponse")]
        bool DocumentRename(string cToken, string idDocument, string name, bool changeExtention);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentMove", ReplyAction="http://tempuri.org/IDepService/DocumentMoveResponse")]
        bool DocumentMove(string cToken, string idDocument, string idBatch);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetCountEx", ReplyAction="http://tempuri.org/IDepService/DocumentGetCountExResponse")]
        int DocumentGetCountEx(string cToken, string idBatch, bool onlyNotDownloaded, string excludeExt, string likename, bool onlyMain);
        /// <summary>
        /// Return : Document[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetRangeEx", ReplyAction="http://tempuri.org/IDepService/DocumentGetRangeExResponse")]
        Document[] DocumentGetRangeEx(string cToken, string idBatch, bool onlyNotDownloaded, string excludeExt, int start, int count, bool loadThumbnail, string orderBy, string likename, bool onlyMain);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogCount", ReplyAction="http://tempuri.org/IDepService/LogCountResponse")]
        int LogCount(string cToken, string idLicense, string idFolder, string idJournal, string idBatch, string login, int action, string dateMin, string dateMax, string valueText);
        /// <summary>
        /// Return : Log[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogGet", ReplyAction="http://tempuri.org/IDepService/LogGetResponse")]
        Log[] LogGet(string cToken, int start, int count, string idLicense, string idFolder, string idJournal, string idBatch, string login, int action, string dateMin, string dateMax, string valueText);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogCountAll", ReplyAction="http://tempuri.org/IDepService/LogCountAllResponse")]
        int LogCountAll(string cToken);
        /// <summary>
        /// Return : Log[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogGetAll", ReplyAction="http://tempuri.org/IDepService/LogGetAllResponse")]
        Log[] LogGetAll(string cToken, int start, int count);
        /// <summary>
        /// Return : string[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogGetMethod", ReplyAction="http://tempuri.org/IDepService/LogGetMethodResponse")]
        string[] LogGetMethod(string cToken);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/InvokeMethod", ReplyAction="http://tempuri.org/IDepService/InvokeMethodResponse")]
        string InvokeMethod(string cToken, string pluginId, string methodName, string parameters);
        /// <summary>
        /// Return : PlugIn[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PlugInGet", ReplyAction="http://tempuri.org/IDepService/PlugInGetResponse")]
        PlugIn[] PlugInGet(string cToken);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeTypeCount", ReplyAction="http://tempuri.org/IDepService/CartridgeTypeCountResponse")]
        int CartridgeTypeCount(string cToken, string idLicense);
        /// <summary>
        /// Return : CartridgeType[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeTypeGetRange", ReplyAction="http://tempuri.org/IDepService/CartridgeTypeGetRangeResponse")]
        CartridgeType[] CartridgeTypeGetRange(string cToken, string idLicense, int start, int count);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeCreate", ReplyAction="http://tempuri.org/IDepService/CartridgeCreateResponse")]
        string CartridgeCreate(string cToken, string idLicense, string key);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeGetCount", ReplyAction="http://tempuri.org/IDepService/CartridgeGetCountResponse")]
        int CartridgeGetCount(string cToken, string idLicense, int cType, bool onlyValid);
        /// <summary>
        /// Return : Cartridge[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeGetRange", ReplyAction="http://tempuri.org/IDepService/CartridgeGetRangeResponse")]
        Cartridge[] CartridgeGetRange(string cToken, string idLicense, int cType, bool onlyValid, int start, int count);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeActivate", ReplyAction="http://tempuri.org/IDepService/CartridgeActivateResponse")]
        bool CartridgeActivate(string cToken, string idCartridge);
        /// <summary>
        /// Return : Cartridge
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeGetCurrent", ReplyAction="http://tempuri.org/IDepService/CartridgeGetCurrentResponse")]
        Cartridge CartridgeGetCurrent(string cToken, string idLicense, int type);
        /// <summary>
        /// Return : Cartridge
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeGetById", ReplyAction="http://tempuri.org/IDepService/CartridgeGetByIdResponse")]
        Cartridge CartridgeGetById(string cToken, string id);
        /// <summary>
        /// Return : CartridgeActivator
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeIsActivator", ReplyAction="http://tempuri.org/IDepService/CartridgeIsActivatorResponse")]
        CartridgeActivator CartridgeIsActivator(string cToken, string idUser);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchLogGetCount", ReplyAction="http://tempuri.org/IDepService/BatchLogGetCountResponse")]
        int BatchLogGetCount(string cToken, string idBatch);
        /// <summary>
        /// Return : BatchLog[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchLogGetRange", ReplyAction="http://tempuri.org/IDepService/BatchLogGetRangeResponse")]
        BatchLog[] BatchLogGetRange(string cToken, string idBatch, int start, int count);
        /// <summary>
        /// Return : BatchInfo
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchInfoGet", ReplyAction="http://tempuri.org/IDepService/BatchInfoGetResponse")]
        BatchInfo BatchInfoGet(string cToken, string idBatch);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchOptionSet", ReplyAction="http://tempuri.org/IDepService/BatchOptionSetResponse")]
        bool BatchOptionSet(string cToken, string idBatch, string option, string value);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactSaveUser", ReplyAction="http://tempuri.org/IDepService/ContactSaveUserResponse")]
        string ContactSaveUser(string cToken, string idUser, string firstname, string lastname, string companyName, string email, string phone, string vatNumber);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactSaveLicense", ReplyAction="http://tempuri.org/IDepService/ContactSaveLicenseResponse")]
        string ContactSaveLicense(string cToken, string idLicense, string firstname, string lastname, string companyName, string email, string phone, string vatNumber);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactSavePartner", ReplyAction="http://tempuri.org/IDepService/ContactSavePartnerResponse")]
        string ContactSavePartner(string cToken, string idPartner, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactSaveCustomer", ReplyAction="http://tempuri.org/IDepService/ContactSaveCustomerResponse")]
        string ContactSaveCustomer(string cToken, string idCustomer, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactSaveFolder", ReplyAction="http://tempuri.org/IDepService/ContactSaveFolderResponse")]
        string ContactSaveFolder(string cToken, string idFolder, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city);
        /// <summary>
        /// Return : Contact
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactGetById", ReplyAction="http://tempuri.org/IDepService/ContactGetByIdResponse")]
        Contact ContactGetById(string cToken, string idContact);
        /// <summary>
        /// Return : Contact
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactGet", ReplyAction="http://tempuri.org/IDepService/ContactGetResponse")]
        Contact ContactGet(string cToken);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactSave", ReplyAction="http://tempuri.org/IDepService/ContactSaveResponse")]
        bool ContactSave(string cToken, string id, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactSetLogo", ReplyAction="http://tempuri.org/IDepService/ContactSetLogoResponse")]
        bool ContactSetLogo(string cToken, string id, string logo);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ContactSetLanguage", ReplyAction="http://tempuri.org/IDepService/ContactSetLanguageResponse")]
        bool ContactSetLanguage(string cToken, string id, string language);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/EmailSendUser", ReplyAction="http://tempuri.org/IDepService/EmailSendUserResponse")]
        bool EmailSendUser(string cToken, string idUser, string key, string extra);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/EmailSendUserToList", ReplyAction="http://tempuri.org/IDepService/EmailSendUserToListResponse")]
        bool EmailSendUserToList(string cToken, string idUser, string recipients, string key, string extra);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentLogGetCount", ReplyAction="http://tempuri.org/IDepService/DocumentLogGetCountResponse")]
        int DocumentLogGetCount(string cToken, string idLicense, string idParent, string fileName);
        /// <summary>
        /// Return : DocumentLog[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentLogGetRange", ReplyAction="http://tempuri.org/IDepService/DocumentLogGetRangeResponse")]
        DocumentLog[] DocumentLogGetRange(string cToken, string idLicense, string idParent, string fileName, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentLogGetCountFJ", ReplyAction="http://tempuri.org/IDepService/DocumentLogGetCountFJResponse")]
        int DocumentLogGetCountFJ(string cToken, string idFolder, string idJournal, string likeName);
        /// <summary>
        /// Return : DocumentLog[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentLogGetRangeFJ", ReplyAction="http://tempuri.org/IDepService/DocumentLogGetRangeFJResponse")]
        DocumentLog[] DocumentLogGetRangeFJ(string cToken, string idFolder, string idJournal, string likeName, int start, int count);
        /// <summary>
        /// Return : byte[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FileDownload", ReplyAction="http://tempuri.org/IDepService/FileDownloadResponse")]
        byte[] FileDownload(string cToken, string guid, int startOffset, int blockSize);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FileGetExtention", ReplyAction="http://tempuri.org/IDepService/FileGetExtentionResponse")]
        string FileGetExtention(string cToken, string guid);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FileDelete", ReplyAction="http://tempuri.org/IDepService/FileDeleteResponse")]
        bool FileDelete(string cToken, string guid);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GAuthenticate", ReplyAction="http://tempuri.org/IDepService/GAuthenticateResponse")]
        string GAuthenticate(string application, string host, string login, string password, string code);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GAuthenticateCreate", ReplyAction="http://tempuri.org/IDepService/GAuthenticateCreateResponse")]
        string GAuthenticateCreate(string cToken);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GAuthenticationActivated", ReplyAction="http://tempuri.org/IDepService/GAuthenticationActivatedResponse")]
        bool GAuthenticationActivated(string cToken);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GDAuthenticationDisable", ReplyAction="http://tempuri.org/IDepService/GDAuthenticationDisableResponse")]
        bool GDAuthenticationDisable(string cToken, string idUser);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/SettingsGetValue", ReplyAction="http://tempuri.org/IDepService/SettingsGetValueResponse")]
        string SettingsGetValue(string cToken, string key);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/SettingsSetValue", ReplyAction="http://tempuri.org/IDepService/SettingsSetValueResponse")]
        bool SettingsSetValue(string cToken, string idUser, string key, string value);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/SettingsGetUserValue", ReplyAction="http://tempuri.org/IDepService/SettingsGetUserValueResponse")]
        string SettingsGetUserValue(string cToken, string idUser, string key);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/SettingsGetFolderValue", ReplyAction="http://tempuri.org/IDepService/SettingsGetFolderValueResponse")]
        string SettingsGetFolderValue(string cToken, string idFolder, string key);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/SettingsSetFolderValue", ReplyAction="http://tempuri.org/IDepService/SettingsSetFolderValueResponse")]
        bool SettingsSetFolderValue(string cToken, string idFolder, string key, string value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/SettingsDeleteFolderValue", ReplyAction="http://tempuri.org/IDepService/SettingsDeleteFolderValueResponse")]
        bool SettingsDeleteFolderValue(string cToken, string idFolder, string key);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/SettingsSetLicenseValue", ReplyAction="http://tempuri.org/IDepService/SettingsSetLicenseValueResponse")]
        bool SettingsSetLicenseValue(string cToken, string idLicense, string key, string value);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/SettingsGetLicenseValue", ReplyAction="http://tempuri.org/IDepService/SettingsGetLicenseValueResponse")]
        string SettingsGetLicenseValue(string cToken, string idLicense, string key);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleAdd", ReplyAction="http://tempuri.org/IDepService/ModuleAddResponse")]
        bool ModuleAdd(string cToken, string idLicense, string code);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleRemove", ReplyAction="http://tempuri.org/IDepService/ModuleRemoveResponse")]
        bool ModuleRemove(string cToken, string idLicense, string code);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleRemoveFolder", ReplyAction="http://tempuri.org/IDepService/ModuleRemoveFolderResponse")]
        bool ModuleRemoveFolder(string cToken, string idFolder, string code);
        /// <summary>
        /// Return : Module
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGet", ReplyAction="http://tempuri.org/IDepService/ModuleGetResponse")]
        Module ModuleGet(string cToken, string idLicense, string code);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetCount", ReplyAction="http://tempuri.org/IDepService/ModuleGetCountResponse")]
        int ModuleGetCount(string cToken, string idLicense, int type);
        /// <summary>
        /// Return : Module[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetRange", ReplyAction="http://tempuri.org/IDepService/ModuleGetRangeResponse")]
        Module[] ModuleGetRange(string cToken, string idLicense, int type, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetListCount", ReplyAction="http://tempuri.org/IDepService/ModuleGetListCountResponse")]
        int ModuleGetListCount(string cToken, int type);
        /// <summary>
        /// Return : Module[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetListRange", ReplyAction="http://tempuri.org/IDepService/ModuleGetListRangeResponse")]
        Module[] ModuleGetListRange(string cToken, int type, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetFolderCount", ReplyAction="http://tempuri.org/IDepService/ModuleGetFolderCountResponse")]
        int ModuleGetFolderCount(string cToken, string idFolder, int type);
        /// <summary>
        /// Return : Module[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetFolderRange", ReplyAction="http://tempuri.org/IDepService/ModuleGetFolderRangeResponse")]
        Module[] ModuleGetFolderRange(string cToken, string idFolder, int type, int start, int count);
        /// <summary>
        /// Return : Module
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetFolder", ReplyAction="http://tempuri.org/IDepService/ModuleGetFolderResponse")]
        Module ModuleGetFolder(string cToken, string idFolder, string code, bool onlyEnabled);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleExistsFolder", ReplyAction="http://tempuri.org/IDepService/ModuleExistsFolderResponse")]
        bool ModuleExistsFolder(string cToken, string idFolder, string code, bool onlyEnabled);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleAddFolder", ReplyAction="http://tempuri.org/IDepService/ModuleAddFolderResponse")]
        string ModuleAddFolder(string cToken, string idFolder, string code, string settings);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleUpdate", ReplyAction="http://tempuri.org/IDepService/ModuleUpdateResponse")]
        bool ModuleUpdate(string cToken, string idModuleRight, string settings);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleSetAllowedCount", ReplyAction="http://tempuri.org/IDepService/ModuleSetAllowedCountResponse")]
        bool ModuleSetAllowedCount(string cToken, string idModuleRight, int value);
        /// <summary>
        /// Return : Module
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetByRightKey", ReplyAction="http://tempuri.org/IDepService/ModuleGetByRightKeyResponse")]
        Module ModuleGetByRightKey(string cToken, string key);
        /// <summary>
        /// Return : Module
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetById", ReplyAction="http://tempuri.org/IDepService/ModuleGetByIdResponse")]
        Module ModuleGetById(string cToken, string id);
        /// <summary>
        /// Return : Module
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetByIdRight", ReplyAction="http://tempuri.org/IDepService/ModuleGetByIdRightResponse")]
        Module ModuleGetByIdRight(string cToken, string id);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleSetRightKey", ReplyAction="http://tempuri.org/IDepService/ModuleSetRightKeyResponse")]
        string ModuleSetRightKey(string cToken, string idModuleRight);
        /// <summary>
        /// Return : Module[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetFiltered", ReplyAction="http://tempuri.org/IDepService/ModuleGetFilteredResponse")]
        Module[] ModuleGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetFilteredCount", ReplyAction="http://tempuri.org/IDepService/ModuleGetFilteredCountResponse")]
        int ModuleGetFilteredCount(string cToken, string parameters, string search);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleEnable", ReplyAction="http://tempuri.org/IDepService/ModuleEnableResponse")]
        bool ModuleEnable(string cToken, string idModuleRight, bool value);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleGetDefinition", ReplyAction="http://tempuri.org/IDepService/ModuleGetDefinitionResponse")]
        string ModuleGetDefinition(string cToken, string id);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleAddLicense", ReplyAction="http://tempuri.org/IDepService/ModuleAddLicenseResponse")]
        string ModuleAddLicense(string cToken, string idLicense, string code, string settings);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleAddLicenseEx", ReplyAction="http://tempuri.org/IDepService/ModuleAddLicenseExResponse")]
        string ModuleAddLicenseEx(string cToken, string idLicense, string code, string settings, int allowedChilds);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleDelete", ReplyAction="http://tempuri.org/IDepService/ModuleDeleteResponse")]
        bool ModuleDelete(string cToken, string idModuleRight);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/ModuleSettingContainsValue", ReplyAction="http://tempuri.org/IDepService/ModuleSettingContainsValueResponse")]
        bool ModuleSettingContainsValue(string cToken, string code, string value);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/StatsPRGetSumFolderCount", ReplyAction="http://tempuri.org/IDepService/StatsPRGetSumFolderCountResponse")]
        int StatsPRGetSumFolderCount(string cToken, string idCartridge);
        /// <summary>
        /// Return : StatsPRFolder[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/StatsPRGetSumFolderRange", ReplyAction="http://tempuri.org/IDepService/StatsPRGetSumFolderRangeResponse")]
        StatsPRFolder[] StatsPRGetSumFolderRange(string cToken, string idCartridge, int start, int count);
        /// <summary>
        /// Return : StatsPRFolder[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/StatsPRGetFoldersSumRange", ReplyAction="http://tempuri.org/IDepService/StatsPRGetFoldersSumRangeResponse")]
        StatsPRFolder[] StatsPRGetFoldersSumRange(string cToken, string idCartridge, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/StatsPRGetSumCount", ReplyAction="http://tempuri.org/IDepService/StatsPRGetSumCountResponse")]
        int StatsPRGetSumCount(string cToken, string idCartridge, bool byMonth);
        /// <summary>
        /// Return : StatsPRFolder[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/StatsPRGetSumRange", ReplyAction="http://tempuri.org/IDepService/StatsPRGetSumRangeResponse")]
        StatsPRFolder[] StatsPRGetSumRange(string cToken, string idCartridge, int start, int count, bool byMonth);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/StatsPRGetSumCountEx", ReplyAction="http://tempuri.org/IDepService/StatsPRGetSumCountExResponse")]
        int StatsPRGetSumCountEx(string cToken, string idCartridge, string idLicense, string idFolder, bool byMonth);
        /// <summary>
        /// Return : StatsPRFolder[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/StatsPRGetSumRangeEx", ReplyAction="http://tempuri.org/IDepService/StatsPRGetSumRangeExResponse")]
        StatsPRFolder[] StatsPRGetSumRangeEx(string cToken, string idCartridge, string idLicense, string idFolder, int start, int count, bool byMonth);
        /// <summary>
        /// Return : LicenseType
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseTypeGetById", ReplyAction="http://tempuri.org/IDepService/LicenseTypeGetByIdResponse")]
        LicenseType LicenseTypeGetById(string cToken, string id);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseTypeGetCount", ReplyAction="http://tempuri.org/IDepService/LicenseTypeGetCountResponse")]
        int LicenseTypeGetCount(string cToken, string idPartner);
        /// <summary>
        /// Return : LicenseType[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseTypeGetRange", ReplyAction="http://tempuri.org/IDepService/LicenseTypeGetRangeResponse")]
        LicenseType[] LicenseTypeGetRange(string cToken, string idPartner, int start, int count);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailExists", ReplyAction="http://tempuri.org/IDepService/DropMailExistsResponse")]
        bool DropMailExists(string cToken, string address);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailInsert", ReplyAction="http://tempuri.org/IDepService/DropMailInsertResponse")]
        string DropMailInsert(string cToken, string idFolder, string address);
        /// <summary>
        /// Return : DropMail
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailGet", ReplyAction="http://tempuri.org/IDepService/DropMailGetResponse")]
        DropMail DropMailGet(string cToken, string address);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailActivate", ReplyAction="http://tempuri.org/IDepService/DropMailActivateResponse")]
        bool DropMailActivate(string cToken, string idDropMail);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DropMailSetLastSent", ReplyAction="http://tempuri.org/IDepService/DropMailSetLastSentResponse")]
        bool DropMailSetLastSent(string cToken, string idDropMail);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GetError", ReplyAction="http://tempuri.org/IDepService/GetErrorResponse")]
        int GetError(string cToken);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GetMaxBlockSize", ReplyAction="http://tempuri.org/IDepService/GetMaxBlockSizeResponse")]
        int GetMaxBlockSize();
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/Authenticate", ReplyAction="http://tempuri.org/IDepService/AuthenticateResponse")]
        string Authenticate(string application, string host, string tokenCustomer);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogOff", ReplyAction="http://tempuri.org/IDepService/LogOffResponse")]
        bool LogOff(string cToken);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsConnected", ReplyAction="http://tempuri.org/IDepService/IsConnectedResponse")]
        bool IsConnected(string cToken);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GetErrorMessage", ReplyAction="http://tempuri.org/IDepService/GetErrorMessageResponse")]
        string GetErrorMessage(string lng, int code);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/NotifyBatch", ReplyAction="http://tempuri.org/IDepService/NotifyBatchResponse")]
        bool NotifyBatch(string cToken, string tokenNotifier, string idBatch, string Tag, string idResult, uint performed);
        /// <summary>
        /// Return : ServiceStatus
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/StatusGet", ReplyAction="http://tempuri.org/IDepService/StatusGetResponse")]
        ServiceStatus StatusGet();
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GetTTL", ReplyAction="http://tempuri.org/IDepService/GetTTLResponse")]
        int GetTTL(string cToken);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/Duplicate", ReplyAction="http://tempuri.org/IDepService/DuplicateResponse")]
        string Duplicate(string cToken, string application, string host);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GetProcessingMode", ReplyAction="http://tempuri.org/IDepService/GetProcessingModeResponse")]
        int GetProcessingMode(string cToken, string idFolder, string idJournal);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PartnerGetCount", ReplyAction="http://tempuri.org/IDepService/PartnerGetCountResponse")]
        int PartnerGetCount(string cToken);
        /// <summary>
        /// Return : Partner[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PartnerGetRange", ReplyAction="http://tempuri.org/IDepService/PartnerGetRangeResponse")]
        Partner[] PartnerGetRange(string cToken, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PartnerGetCountF", ReplyAction="http://tempuri.org/IDepService/PartnerGetCountFResponse")]
        int PartnerGetCountF(string cToken, string name);
        /// <summary>
        /// Return : Partner[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PartnerGetRangeF", ReplyAction="http://tempuri.org/IDepService/PartnerGetRangeFResponse")]
        Partner[] PartnerGetRangeF(string cToken, string name, int start, int count);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PartnerCreate", ReplyAction="http://tempuri.org/IDepService/PartnerCreateResponse")]
        string PartnerCreate(string cToken, string name);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsAdminPartner", ReplyAction="http://tempuri.org/IDepService/IsAdminPartnerResponse")]
        bool IsAdminPartner(string cToken);
        /// <summary>
        /// Return : Partner
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PartnerGetById", ReplyAction="http://tempuri.org/IDepService/PartnerGetByIdResponse")]
        Partner PartnerGetById(string cToken, string id);
        /// <summary>
        /// Return : Partner
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PartnerGetByName", ReplyAction="http://tempuri.org/IDepService/PartnerGetByNameResponse")]
        Partner PartnerGetByName(string cToken, string name);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerCreate", ReplyAction="http://tempuri.org/IDepService/CustomerCreateResponse")]
        string CustomerCreate(string cToken, string idPartner, string name);
        /// <summary>
        /// Return : Customer
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGet", ReplyAction="http://tempuri.org/IDepService/CustomerGetResponse")]
        Customer CustomerGet(string cToken, string id);
        /// <summary>
        /// Return : Customer
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetByName", ReplyAction="http://tempuri.org/IDepService/CustomerGetByNameResponse")]
        Customer CustomerGetByName(string cToken, string idPartner, string name);
        /// <summary>
        /// Return : Customer
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetByToken", ReplyAction="http://tempuri.org/IDepService/CustomerGetByTokenResponse")]
        Customer CustomerGetByToken(string cToken, string token);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsAdminService", ReplyAction="http://tempuri.org/IDepService/IsAdminServiceResponse")]
        bool IsAdminService(string cToken);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetCount", ReplyAction="http://tempuri.org/IDepService/CustomerGetCountResponse")]
        int CustomerGetCount(string cToken, string idPartner);
        /// <summary>
        /// Return : Customer[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetRange", ReplyAction="http://tempuri.org/IDepService/CustomerGetRangeResponse")]
        Customer[] CustomerGetRange(string cToken, string idPartner, bool fullData, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetCountF", ReplyAction="http://tempuri.org/IDepService/CustomerGetCountFResponse")]
        int CustomerGetCountF(string cToken, string idPartner, string name);
        /// <summary>
        /// Return : Customer[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetRangeF", ReplyAction="http://tempuri.org/IDepService/CustomerGetRangeFResponse")]
        Customer[] CustomerGetRangeF(string cToken, string idPartner, string name, bool fullData, int start, int count);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerExists", ReplyAction="http://tempuri.org/IDepService/CustomerExistsResponse")]
        bool CustomerExists(string cToken, string idPartner, string name);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserCreate", ReplyAction="http://tempuri.org/IDepService/UserCreateResponse")]
        string UserCreate(string cToken, string login, string password, string email);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserCreateFromLicense", ReplyAction="http://tempuri.org/IDepService/UserCreateFromLicenseResponse")]
        string UserCreateFromLicense(string cToken, string idLicense, string login, string password, string email);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserDelete", ReplyAction="http://tempuri.org/IDepService/UserDeleteResponse")]
        bool UserDelete(string cToken, string login);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserDeleteById", ReplyAction="http://tempuri.org/IDepService/UserDeleteByIdResponse")]
        bool UserDeleteById(string cToken, string idUser);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserUpdate", ReplyAction="http://tempuri.org/IDepService/UserUpdateResponse")]
        bool UserUpdate(string cToken, User user);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsAdminLicense", ReplyAction="http://tempuri.org/IDepService/IsAdminLicenseResponse")]
        bool IsAdminLicense(string cToken);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsAdminCustomer", ReplyAction="http://tempuri.org/IDepService/IsAdminCustomerResponse")]
        bool IsAdminCustomer(string cToken);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserChangeLicense", ReplyAction="http://tempuri.org/IDepService/UserChangeLicenseResponse")]
        bool UserChangeLicense(string cToken, string idUser, string idLicense);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserSetPassword", ReplyAction="http://tempuri.org/IDepService/UserSetPasswordResponse")]
        bool UserSetPassword(string cToken, string idUser, string password);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserChangePassword", ReplyAction="http://tempuri.org/IDepService/UserChangePasswordResponse")]
        bool UserChangePassword(string cToken, string password);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserHasPassword", ReplyAction="http://tempuri.org/IDepService/UserHasPasswordResponse")]
        bool UserHasPassword(string cToken, string login, string password);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserExists", ReplyAction="http://tempuri.org/IDepService/UserExistsResponse")]
        bool UserExists(string cToken, string login);
        /// <summary>
        /// Return : User
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserGet", ReplyAction="http://tempuri.org/IDepService/UserGetResponse")]
        User UserGet(string cToken, string login);
        /// <summary>
        /// Return : User
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserGetById", ReplyAction="http://tempuri.org/IDepService/UserGetByIdResponse")]
        User UserGetById(string cToken, string idUser);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserActivate", ReplyAction="http://tempuri.org/IDepService/UserActivateResponse")]
        bool UserActivate(string cToken, string login, string code);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserDisable", ReplyAction="http://tempuri.org/IDepService/UserDisableResponse")]
        bool UserDisable(string cToken, string login, string code);
        /// <summary>
        /// Return : User
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserGetCurrent", ReplyAction="http://tempuri.org/IDepService/UserGetCurrentResponse")]
        User UserGetCurrent(string cToken);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserSetLimitedLog", ReplyAction="http://tempuri.org/IDepService/UserSetLimitedLogResponse")]
        bool UserSetLimitedLog(string cToken, string idUser, bool value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserSetIsManaged", ReplyAction="http://tempuri.org/IDepService/UserSetIsManagedResponse")]
        bool UserSetIsManaged(string cToken, string idUser, bool value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserSetLevel", ReplyAction="http://tempuri.org/IDepService/UserSetLevelResponse")]
        bool UserSetLevel(string cToken, string idUser, byte level);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserAskResetPassword", ReplyAction="http://tempuri.org/IDepService/UserAskResetPasswordResponse")]
        bool UserAskResetPassword(string host, string application, string login, string url);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserResetPassword", ReplyAction="http://tempuri.org/IDepService/UserResetPasswordResponse")]
        bool UserResetPassword(string host, string application, string login, string code, string url);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserEnableAllFolder", ReplyAction="http://tempuri.org/IDepService/UserEnableAllFolderResponse")]
        bool UserEnableAllFolder(string cToken, string idUser);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseCreate", ReplyAction="http://tempuri.org/IDepService/LicenseCreateResponse")]
        string LicenseCreate(string cToken, string code, string name);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseSetEnabled", ReplyAction="http://tempuri.org/IDepService/LicenseSetEnabledResponse")]
        bool LicenseSetEnabled(string cToken, string idLicense, bool value);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseCreateFromCustomer", ReplyAction="http://tempuri.org/IDepService/LicenseCreateFromCustomerResponse")]
        string LicenseCreateFromCustomer(string cToken, string code, string name, string idCustomer);
        /// <summary>
        /// Return : License[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetRange", ReplyAction="http://tempuri.org/IDepService/LicenseGetRangeResponse")]
        License[] LicenseGetRange(string cToken, string idCustomer, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetCount", ReplyAction="http://tempuri.org/IDepService/LicenseGetCountResponse")]
        int LicenseGetCount(string cToken, string idCustomer);
        /// <summary>
        /// Return : License[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetRangeF", ReplyAction="http://tempuri.org/IDepService/LicenseGetRangeFResponse")]
        License[] LicenseGetRangeF(string cToken, string idCustomer, string code, string name, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetCountF", ReplyAction="http://tempuri.org/IDepService/LicenseGetCountFResponse")]
        int LicenseGetCountF(string cToken, string idCustomer, string code, string name);
        /// <summary>
        /// Return : License
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGet", ReplyAction="http://tempuri.org/IDepService/LicenseGetResponse")]
        License LicenseGet(string cToken, string code);
        /// <summary>
        /// Return : License
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetById", ReplyAction="http://tempuri.org/IDepService/LicenseGetByIdResponse")]
        License LicenseGetById(string cToken, string id);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetUsersCount", ReplyAction="http://tempuri.org/IDepService/LicenseGetUsersCountResponse")]
        int LicenseGetUsersCount(string cToken, string idLicense);
        /// <summary>
        /// Return : User[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetUsersRange", ReplyAction="http://tempuri.org/IDepService/LicenseGetUsersRangeResponse")]
        User[] LicenseGetUsersRange(string cToken, string idLicense, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetManagerCount", ReplyAction="http://tempuri.org/IDepService/LicenseGetManagerCountResponse")]
        int LicenseGetManagerCount(string cToken, string idLicense);
        /// <summary>
        /// Return : User[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetManagerRange", ReplyAction="http://tempuri.org/IDepService/LicenseGetManagerRangeResponse")]
        User[] LicenseGetManagerRange(string cToken, string idLicense, int start, int count);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseSetDemo", ReplyAction="http://tempuri.org/IDepService/LicenseSetDemoResponse")]
        bool LicenseSetDemo(string cToken, string idLicense);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseSetType", ReplyAction="http://tempuri.org/IDepService/LicenseSetTypeResponse")]
        bool LicenseSetType(string cToken, string idLicense, string idType);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsDemo", ReplyAction="http://tempuri.org/IDepService/IsDemoResponse")]
        bool IsDemo(string cToken);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseExists", ReplyAction="http://tempuri.org/IDepService/LicenseExistsResponse")]
        bool LicenseExists(string cToken, string idCustomer, string code);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseSetCustomer", ReplyAction="http://tempuri.org/IDepService/LicenseSetCustomerResponse")]
        bool LicenseSetCustomer(string cToken, string idLicense, string idCustomer);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetUsersCount", ReplyAction="http://tempuri.org/IDepService/FolderGetUsersCountResponse")]
        int FolderGetUsersCount(string cToken, string idFolder);
        /// <summary>
        /// Return : User[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetUsersRange", ReplyAction="http://tempuri.org/IDepService/FolderGetUsersRangeResponse")]
        User[] FolderGetUsersRange(string cToken, string idFolder, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetUsersExcludedCount", ReplyAction="http://tempuri.org/IDepService/FolderGetUsersExcludedCountResponse")]
        int FolderGetUsersExcludedCount(string cToken, string idFolder);
        /// <summary>
        /// Return : User[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetUsersExcludedRange", ReplyAction="http://tempuri.org/IDepService/FolderGetUsersExcludedRangeResponse")]
        User[] FolderGetUsersExcludedRange(string cToken, string idFolder, int start, int count);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderCreate", ReplyAction="http://tempuri.org/IDepService/FolderCreateResponse")]
        string FolderCreate(string cToken, string name, string vatNumber, string token);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderCreateFromLicense", ReplyAction="http://tempuri.org/IDepService/FolderCreateFromLicenseResponse")]
        string FolderCreateFromLicense(string cToken, string idLicense, string name, string vatNumber, string token);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderAddUser", ReplyAction="http://tempuri.org/IDepService/FolderAddUserResponse")]
        bool FolderAddUser(string cToken, string idFolder, string login);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderRemoveUser", ReplyAction="http://tempuri.org/IDepService/FolderRemoveUserResponse")]
        bool FolderRemoveUser(string cToken, string idFolder, string login);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderAddUserById", ReplyAction="http://tempuri.org/IDepService/FolderAddUserByIdResponse")]
        bool FolderAddUserById(string cToken, string idFolder, string idUser);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderRemoveUserById", ReplyAction="http://tempuri.org/IDepService/FolderRemoveUserByIdResponse")]
        bool FolderRemoveUserById(string cToken, string idFolder, string idUser);
        /// <summary>
        /// Return : Folder
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetById", ReplyAction="http://tempuri.org/IDepService/FolderGetByIdResponse")]
        Folder FolderGetById(string cToken, string idFolder);
        /// <summary>
        /// Return : Folder
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGet", ReplyAction="http://tempuri.org/IDepService/FolderGetResponse")]
        Folder FolderGet(string cToken, string idlicense, string name);
        /// <summary>
        /// Return : Folder
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetByVAT", ReplyAction="http://tempuri.org/IDepService/FolderGetByVATResponse")]
        Folder FolderGetByVAT(string cToken, string idlicense, string vatNumber);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderUpdate", ReplyAction="http://tempuri.org/IDepService/FolderUpdateResponse")]
        bool FolderUpdate(string cToken, Folder folder);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderDelete", ReplyAction="http://tempuri.org/IDepService/FolderDeleteResponse")]
        bool FolderDelete(string cToken, string idFolder);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetCount", ReplyAction="http://tempuri.org/IDepService/FolderGetCountResponse")]
        int FolderGetCount(string cToken, string idLicense);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetCountF", ReplyAction="http://tempuri.org/IDepService/FolderGetCountFResponse")]
        int FolderGetCountF(string cToken, string idLicense, string likeName);
        /// <summary>
        /// Return : Folder[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetRange", ReplyAction="http://tempuri.org/IDepService/FolderGetRangeResponse")]
        Folder[] FolderGetRange(string cToken, string idLicense, int start, int count);
        /// <summary>
        /// Return : Folder[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetRangeF", ReplyAction="http://tempuri.org/IDepService/FolderGetRangeFResponse")]
        Folder[] FolderGetRangeF(string cToken, string idLicense, string likeName, int start, int count);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderChangeLicense", ReplyAction="http://tempuri.org/IDepService/FolderChangeLicenseResponse")]
        bool FolderChangeLicense(string cToken, string idFolder, string idLicense);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderExists", ReplyAction="http://tempuri.org/IDepService/FolderExistsResponse")]
        bool FolderExists(string cToken, string idLicense, string name);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderExistsVAT", ReplyAction="http://tempuri.org/IDepService/FolderExistsVATResponse")]
        bool FolderExistsVAT(string cToken, string idLicense, string vatNumber);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetCountU", ReplyAction="http://tempuri.org/IDepService/FolderGetCountUResponse")]
        int FolderGetCountU(string cToken, string idUser);
        /// <summary>
        /// Return : Folder[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetRangeU", ReplyAction="http://tempuri.org/IDepService/FolderGetRangeUResponse")]
        Folder[] FolderGetRangeU(string cToken, string idUser, int start, int count);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderSetPRNotification", ReplyAction="http://tempuri.org/IDepService/FolderSetPRNotificationResponse")]
        bool FolderSetPRNotification(string cToken, string idFolder, string idUser, bool value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderSetPRNotificationAll", ReplyAction="http://tempuri.org/IDepService/FolderSetPRNotificationAllResponse")]
        bool FolderSetPRNotificationAll(string cToken, string idUser, bool value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderSetDMNotification", ReplyAction="http://tempuri.org/IDepService/FolderSetDMNotificationResponse")]
        bool FolderSetDMNotification(string cToken, string idFolder, string idUser, bool value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetPRNotification", ReplyAction="http://tempuri.org/IDepService/FolderGetPRNotificationResponse")]
        bool FolderGetPRNotification(string cToken, string idFolder, string idUser);
        /// <summary>
        /// Return : Folder[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetByPriority", ReplyAction="http://tempuri.org/IDepService/FolderGetByPriorityResponse")]
        Folder[] FolderGetByPriority(string cToken, string idLicense, int start, int count);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderInitializePriority", ReplyAction="http://tempuri.org/IDepService/FolderInitializePriorityResponse")]
        bool FolderInitializePriority(string cToken, string idLicense);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderSetPriority", ReplyAction="http://tempuri.org/IDepService/FolderSetPriorityResponse")]
        bool FolderSetPriority(string cToken, string idFolder, int dstPriority);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderSetDefaultProcessingMode", ReplyAction="http://tempuri.org/IDepService/FolderSetDefaultProcessingModeResponse")]
        bool FolderSetDefaultProcessingMode(string cToken, string idFolder, int mode);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetDefaultProcessingMode", ReplyAction="http://tempuri.org/IDepService/FolderGetDefaultProcessingModeResponse")]
        int FolderGetDefaultProcessingMode(string cToken, string idFolder);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderSetRetrieveRequest", ReplyAction="http://tempuri.org/IDepService/FolderSetRetrieveRequestResponse")]
        bool FolderSetRetrieveRequest(string cToken, string idFolder);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderSetDocSeparatorType", ReplyAction="http://tempuri.org/IDepService/FolderSetDocSeparatorTypeResponse")]
        bool FolderSetDocSeparatorType(string cToken, string idFolder, int value);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetDocSeparatorType", ReplyAction="http://tempuri.org/IDepService/FolderGetDocSeparatorTypeResponse")]
        int FolderGetDocSeparatorType(string cToken, string idFolder);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderSetIsManager", ReplyAction="http://tempuri.org/IDepService/FolderSetIsManagerResponse")]
        bool FolderSetIsManager(string cToken, string idFolder, string idUser, bool value);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetIsManager", ReplyAction="http://tempuri.org/IDepService/FolderGetIsManagerResponse")]
        bool FolderGetIsManager(string cToken, string idFolder, string idUser);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderSetVatNumber", ReplyAction="http://tempuri.org/IDepService/FolderSetVatNumberResponse")]
        bool FolderSetVatNumber(string cToken, string idFolder, string value);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalCreate", ReplyAction="http://tempuri.org/IDepService/JournalCreateResponse")]
        string JournalCreate(string cToken, string idFolder, string name);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalGetCount", ReplyAction="http://tempuri.org/IDepService/JournalGetCountResponse")]
        int JournalGetCount(string cToken, string idFolder, string likeName);
        /// <summary>
        /// Return : Journal[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalGetRange", ReplyAction="http://tempuri.org/IDepService/JournalGetRangeResponse")]
        Journal[] JournalGetRange(string cToken, string idFolder, string likeName, int start, int count);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalDelete", ReplyAction="http://tempuri.org/IDepService/JournalDeleteResponse")]
        bool JournalDelete(string cToken, string idJournal);
        /// <summary>
        /// Return : Journal
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalGetByName", ReplyAction="http://tempuri.org/IDepService/JournalGetByNameResponse")]
        Journal JournalGetByName(string cToken, string idFolder, string name);
        /// <summary>
        /// Return : Journal
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalGetById", ReplyAction="http://tempuri.org/IDepService/JournalGetByIdResponse")]
        Journal JournalGetById(string cToken, string idJournal);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalExists", ReplyAction="http://tempuri.org/IDepService/JournalExistsResponse")]
        bool JournalExists(string cToken, string idFolder, string name);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalSetType", ReplyAction="http://tempuri.org/IDepService/JournalSetTypeResponse")]
        bool JournalSetType(string cToken, string idJournal, short type);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalSetDefaultProcessingMode", ReplyAction="http://tempuri.org/IDepService/JournalSetDefaultProcessingModeResponse")]
        bool JournalSetDefaultProcessingMode(string cToken, string idJournal, int mode);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchCreate", ReplyAction="http://tempuri.org/IDepService/BatchCreateResponse")]
        string BatchCreate(string cToken, string idFolder, string idJournal, string tag);
        /// <summary>
        /// Return : string
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchCreateEx", ReplyAction="http://tempuri.org/IDepService/BatchCreateExResponse")]
        string BatchCreateEx(string cToken, string idFolder, string idJournal, string tag, int flags, string customType, string callback);
        /// <summary>
        /// Return : bool
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchMove", ReplyAction="http://tempuri.org/IDepService/BatchMoveResponse")]
        bool BatchMove(string cToken, string idFolder, string idJournal, string idBatch);
        /// <summary>
        /// Return : Batch
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGet", ReplyAction="http://tempuri.org/IDepService/BatchGetResponse")]
        Batch BatchGet(string cToken, string idBatch);
        /// <summary>
        /// Return : Batch
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetByName", ReplyAction="http://tempuri.org/IDepService/BatchGetByNameResponse")]
        Batch BatchGetByName(string cToken, string idFolder, string idJournal, string name);
        /// <summary>
        /// Return : Batch
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetByNameEx", ReplyAction="http://tempuri.org/IDepService/BatchGetByNameExResponse")]
        Batch BatchGetByNameEx(string cToken, string idFolder, string idJournal, string name, bool onlyOpen);
        /// <summary>
        /// Return : Batch[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetRange", ReplyAction="http://tempuri.org/IDepService/BatchGetRangeResponse")]
        Batch[] BatchGetRange(string cToken, string idFolder, string idJournal, string customType, bool onlyNotDownloaded, System.Nullable<bool> closed, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetCount", ReplyAction="http://tempuri.org/IDepService/BatchGetCountResponse")]
        int BatchGetCount(string cToken, string idFolder, string idJournal, string customType, bool onlyNotDownloaded, System.Nullable<bool> closed);
        /// <summary>
        /// Return : Batch[]
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetRangeFromFlag", ReplyAction="http://tempuri.org/IDepService/BatchGetRangeFromFlagResponse")]
        Batch[] BatchGetRangeFromFlag(string cToken, string idFolder, string idJournal, bool recursive, uint flags, System.Nullable<bool> performed, int start, int count);
        /// <summary>
        /// Return : int
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetCountFromFlag", ReplyAction="http://tempuri.org/IDepService/BatchGetCountFromFlagResponse")]
        int BatchGetCountFromFlag(string cToken, string idFolder, string idJournal, bool recursive, uint flags, System.Nullable<bool> performed);
    }
}
