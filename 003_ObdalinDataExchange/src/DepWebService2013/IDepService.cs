namespace Obdalin.DataExchange.DepWebService2013 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DepWebService2013.IDepService")]
    public interface IDepService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GetError", ReplyAction="http://tempuri.org/IDepService/GetErrorResponse")]
        int GetError();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GetMaxBlockSize", ReplyAction="http://tempuri.org/IDepService/GetMaxBlockSizeResponse")]
        int GetMaxBlockSize();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/Authenticate", ReplyAction="http://tempuri.org/IDepService/AuthenticateResponse")]
        bool Authenticate(string application, string host, string tokenCustomer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/AuthenticateUser", ReplyAction="http://tempuri.org/IDepService/AuthenticateUserResponse")]
        bool AuthenticateUser(string application, string host, string login, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogOff", ReplyAction="http://tempuri.org/IDepService/LogOffResponse")]
        bool LogOff();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsConnected", ReplyAction="http://tempuri.org/IDepService/IsConnectedResponse")]
        bool IsConnected();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/GetErrorMessage", ReplyAction="http://tempuri.org/IDepService/GetErrorMessageResponse")]
        string GetErrorMessage(string lng, int code);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/NotifyBatch", ReplyAction="http://tempuri.org/IDepService/NotifyBatchResponse")]
        bool NotifyBatch(string tokenNotifier, string idBatch, string Tag, string idResult, uint performed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PartnerGetCount", ReplyAction="http://tempuri.org/IDepService/PartnerGetCountResponse")]
        int PartnerGetCount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PartnerGetRange", ReplyAction="http://tempuri.org/IDepService/PartnerGetRangeResponse")]
        Partner[] PartnerGetRange(int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerCreate", ReplyAction="http://tempuri.org/IDepService/CustomerCreateResponse")]
        string CustomerCreate(string idPartner, string name, string email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGet", ReplyAction="http://tempuri.org/IDepService/CustomerGetResponse")]
        Customer CustomerGet(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsAdminService", ReplyAction="http://tempuri.org/IDepService/IsAdminServiceResponse")]
        bool IsAdminService();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetCount", ReplyAction="http://tempuri.org/IDepService/CustomerGetCountResponse")]
        int CustomerGetCount(string idPartner);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CustomerGetRange", ReplyAction="http://tempuri.org/IDepService/CustomerGetRangeResponse")]
        Customer[] CustomerGetRange(string idPartner, bool fullData, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserCreate", ReplyAction="http://tempuri.org/IDepService/UserCreateResponse")]
        string UserCreate(string login, string password, string email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserCreateFromLicense", ReplyAction="http://tempuri.org/IDepService/UserCreateFromLicenseResponse")]
        string UserCreateFromLicense(string idLicense, string login, string password, string email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserDelete", ReplyAction="http://tempuri.org/IDepService/UserDeleteResponse")]
        bool UserDelete(string login);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserUpdate", ReplyAction="http://tempuri.org/IDepService/UserUpdateResponse")]
        bool UserUpdate(User user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsAdminLicense", ReplyAction="http://tempuri.org/IDepService/IsAdminLicenseResponse")]
        bool IsAdminLicense();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/IsAdminCustomer", ReplyAction="http://tempuri.org/IDepService/IsAdminCustomerResponse")]
        bool IsAdminCustomer();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserChangeLicense", ReplyAction="http://tempuri.org/IDepService/UserChangeLicenseResponse")]
        bool UserChangeLicense(string idUser, string idLicense);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserSetPassword", ReplyAction="http://tempuri.org/IDepService/UserSetPasswordResponse")]
        bool UserSetPassword(string idUser, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserChangePassword", ReplyAction="http://tempuri.org/IDepService/UserChangePasswordResponse")]
        bool UserChangePassword(string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserHasPassword", ReplyAction="http://tempuri.org/IDepService/UserHasPasswordResponse")]
        bool UserHasPassword(string login, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserExists", ReplyAction="http://tempuri.org/IDepService/UserExistsResponse")]
        bool UserExists(string login);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserGet", ReplyAction="http://tempuri.org/IDepService/UserGetResponse")]
        User UserGet(string login);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/UserGetById", ReplyAction="http://tempuri.org/IDepService/UserGetByIdResponse")]
        User UserGetById(string idUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseCreate", ReplyAction="http://tempuri.org/IDepService/LicenseCreateResponse")]
        bool LicenseCreate(string licenseKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseCreateFromCustomer", ReplyAction="http://tempuri.org/IDepService/LicenseCreateFromCustomerResponse")]
        bool LicenseCreateFromCustomer(string licenseKey, string idCustomer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetRange", ReplyAction="http://tempuri.org/IDepService/LicenseGetRangeResponse")]
        License[] LicenseGetRange(string idCustomer, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetCount", ReplyAction="http://tempuri.org/IDepService/LicenseGetCountResponse")]
        int LicenseGetCount(string idCustomer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGet", ReplyAction="http://tempuri.org/IDepService/LicenseGetResponse")]
        License LicenseGet(string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetUsersCount", ReplyAction="http://tempuri.org/IDepService/LicenseGetUsersCountResponse")]
        int LicenseGetUsersCount(string idLicense);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseGetUsersRange", ReplyAction="http://tempuri.org/IDepService/LicenseGetUsersRangeResponse")]
        User[] LicenseGetUsersRange(string idLicense, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseConnect", ReplyAction="http://tempuri.org/IDepService/LicenseConnectResponse")]
        bool LicenseConnect(string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LicenseConnectById", ReplyAction="http://tempuri.org/IDepService/LicenseConnectByIdResponse")]
        bool LicenseConnectById(string idLicense);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetUsersCount", ReplyAction="http://tempuri.org/IDepService/FolderGetUsersCountResponse")]
        int FolderGetUsersCount(string idFolder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetUsersRange", ReplyAction="http://tempuri.org/IDepService/FolderGetUsersRangeResponse")]
        User[] FolderGetUsersRange(string idFolder, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderCreate", ReplyAction="http://tempuri.org/IDepService/FolderCreateResponse")]
        string FolderCreate(string folderKey, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderCreateFromLicense", ReplyAction="http://tempuri.org/IDepService/FolderCreateFromLicenseResponse")]
        string FolderCreateFromLicense(string idLicense, string folderKey, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderAddUser", ReplyAction="http://tempuri.org/IDepService/FolderAddUserResponse")]
        bool FolderAddUser(string idFolder, string login);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderRemoveUser", ReplyAction="http://tempuri.org/IDepService/FolderRemoveUserResponse")]
        bool FolderRemoveUser(string idFolder, string login);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGet", ReplyAction="http://tempuri.org/IDepService/FolderGetResponse")]
        Folder FolderGet(string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetById", ReplyAction="http://tempuri.org/IDepService/FolderGetByIdResponse")]
        Folder FolderGetById(string idFolder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderUpdate", ReplyAction="http://tempuri.org/IDepService/FolderUpdateResponse")]
        bool FolderUpdate(Folder folder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderDelete", ReplyAction="http://tempuri.org/IDepService/FolderDeleteResponse")]
        bool FolderDelete(string idFolder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetCount", ReplyAction="http://tempuri.org/IDepService/FolderGetCountResponse")]
        int FolderGetCount(string idLicense);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderGetRange", ReplyAction="http://tempuri.org/IDepService/FolderGetRangeResponse")]
        Folder[] FolderGetRange(string idLicense, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/FolderChangeLicense", ReplyAction="http://tempuri.org/IDepService/FolderChangeLicenseResponse")]
        bool FolderChangeLicense(string idFolder, string idLicense);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalCreate", ReplyAction="http://tempuri.org/IDepService/JournalCreateResponse")]
        bool JournalCreate(string idFolder, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalGetCount", ReplyAction="http://tempuri.org/IDepService/JournalGetCountResponse")]
        int JournalGetCount(string idFolder);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalGetRange", ReplyAction="http://tempuri.org/IDepService/JournalGetRangeResponse")]
        Journal[] JournalGetRange(string idFolder, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/JournalDelete", ReplyAction="http://tempuri.org/IDepService/JournalDeleteResponse")]
        bool JournalDelete(string idJournal);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchCreate", ReplyAction="http://tempuri.org/IDepService/BatchCreateResponse")]
        string BatchCreate(string idFolder, string idJournal, string tag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGet", ReplyAction="http://tempuri.org/IDepService/BatchGetResponse")]
        Batch BatchGet(string idBatch);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetByName", ReplyAction="http://tempuri.org/IDepService/BatchGetByNameResponse")]
        Batch BatchGetByName(string idFolder, string idJournal, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetRange", ReplyAction="http://tempuri.org/IDepService/BatchGetRangeResponse")]
        Batch[] BatchGetRange(string idFolder, string idJournal, string customType, bool onlyNotDownloaded, System.Nullable<bool> closed, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetCount", ReplyAction="http://tempuri.org/IDepService/BatchGetCountResponse")]
        int BatchGetCount(string idFolder, string idJournal, string customType, bool onlyNotDownloaded, System.Nullable<bool> closed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetRangeFromFlag", ReplyAction="http://tempuri.org/IDepService/BatchGetRangeFromFlagResponse")]
        Batch[] BatchGetRangeFromFlag(string idFolder, string idJournal, bool recursive, uint flags, System.Nullable<bool> performed, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetCountFromFlag", ReplyAction="http://tempuri.org/IDepService/BatchGetCountFromFlagResponse")]
        int BatchGetCountFromFlag(string idFolder, string idJournal, bool recursive, uint flags, System.Nullable<bool> performed);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetRangeFromUser", ReplyAction="http://tempuri.org/IDepService/BatchGetRangeFromUserResponse")]
        Batch[] BatchGetRangeFromUser(string idUser, System.Nullable<bool> undone, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetCountFromUser", ReplyAction="http://tempuri.org/IDepService/BatchGetCountFromUserResponse")]
        int BatchGetCountFromUser(string idUser, System.Nullable<bool> undone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchClose", ReplyAction="http://tempuri.org/IDepService/BatchCloseResponse")]
        bool BatchClose(string idBatch, bool value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchSetAction", ReplyAction="http://tempuri.org/IDepService/BatchSetActionResponse")]
        bool BatchSetAction(string idBatch, uint flags);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchSetPerformed", ReplyAction="http://tempuri.org/IDepService/BatchSetPerformedResponse")]
        bool BatchSetPerformed(string idBatch, uint flags);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchSetCustomType", ReplyAction="http://tempuri.org/IDepService/BatchSetCustomTypeResponse")]
        bool BatchSetCustomType(string idBatch, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchSetLock", ReplyAction="http://tempuri.org/IDepService/BatchSetLockResponse")]
        bool BatchSetLock(string idBatch, bool value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchDelete", ReplyAction="http://tempuri.org/IDepService/BatchDeleteResponse")]
        bool BatchDelete(string idBatch);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchGetResult", ReplyAction="http://tempuri.org/IDepService/BatchGetResultResponse")]
        Batch BatchGetResult(string idBatch);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentCreate", ReplyAction="http://tempuri.org/IDepService/DocumentCreateResponse")]
        string DocumentCreate(string idBatch, string fileName, string checksum);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGet", ReplyAction="http://tempuri.org/IDepService/DocumentGetResponse")]
        Document DocumentGet(string idDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetByName", ReplyAction="http://tempuri.org/IDepService/DocumentGetByNameResponse")]
        Document DocumentGetByName(string idBatch, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentSendByte", ReplyAction="http://tempuri.org/IDepService/DocumentSendByteResponse")]
        bool DocumentSendByte(string idDocument, byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentCheck", ReplyAction="http://tempuri.org/IDepService/DocumentCheckResponse")]
        bool DocumentCheck(string idDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentSetDownloaded", ReplyAction="http://tempuri.org/IDepService/DocumentSetDownloadedResponse")]
        bool DocumentSetDownloaded(string idDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentDownload", ReplyAction="http://tempuri.org/IDepService/DocumentDownloadResponse")]
        byte[] DocumentDownload(string idDocument, int startOffset, int blockSize);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentDelete", ReplyAction="http://tempuri.org/IDepService/DocumentDeleteResponse")]
        bool DocumentDelete(string idDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetCount", ReplyAction="http://tempuri.org/IDepService/DocumentGetCountResponse")]
        int DocumentGetCount(string idBatch, bool onlyNotDownloaded, string excludeExt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/DocumentGetRange", ReplyAction="http://tempuri.org/IDepService/DocumentGetRangeResponse")]
        Document[] DocumentGetRange(string idBatch, bool onlyNotDownloaded, string excludeExt, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogCount", ReplyAction="http://tempuri.org/IDepService/LogCountResponse")]
        int LogCount(string idLicense, string idFolder, string idJournal, string idBatch, string login, int action, string dateMin, string dateMax, string valueText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogGet", ReplyAction="http://tempuri.org/IDepService/LogGetResponse")]
        Log[] LogGet(int start, int count, string idLicense, string idFolder, string idJournal, string idBatch, string login, int action, string dateMin, string dateMax, string valueText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogCountAll", ReplyAction="http://tempuri.org/IDepService/LogCountAllResponse")]
        int LogCountAll();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/LogGetAll", ReplyAction="http://tempuri.org/IDepService/LogGetAllResponse")]
        Log[] LogGetAll(int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/InvokeMethod", ReplyAction="http://tempuri.org/IDepService/InvokeMethodResponse")]
        string InvokeMethod(string pluginId, string methodName, string parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PlugInGet", ReplyAction="http://tempuri.org/IDepService/PlugInGetResponse")]
        PlugIn[] PlugInGet();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeCreate", ReplyAction="http://tempuri.org/IDepService/CartridgeCreateResponse")]
        bool CartridgeCreate(string idLicense, int capacity, uint ctype);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeGetCount", ReplyAction="http://tempuri.org/IDepService/CartridgeGetCountResponse")]
        int CartridgeGetCount(string idLicense);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/CartridgeGetRange", ReplyAction="http://tempuri.org/IDepService/CartridgeGetRangeResponse")]
        Cartridge[] CartridgeGetRange(string idLicense, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchLogGetCount", ReplyAction="http://tempuri.org/IDepService/BatchLogGetCountResponse")]
        int BatchLogGetCount(string idBatch);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchLogGetRange", ReplyAction="http://tempuri.org/IDepService/BatchLogGetRangeResponse")]
        BatchLog[] BatchLogGetRange(string idBatch, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/BatchInfoGet", ReplyAction="http://tempuri.org/IDepService/BatchInfoGetResponse")]
        BatchInfo BatchInfoGet(string idBatch);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingPoolGetRange", ReplyAction="http://tempuri.org/IDepService/PostProcessingPoolGetRangeResponse")]
        PostProcessingPool[] PostProcessingPoolGetRange(int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingPoolGetCount", ReplyAction="http://tempuri.org/IDepService/PostProcessingPoolGetCountResponse")]
        int PostProcessingPoolGetCount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingPoolOperatorsGetRange", ReplyAction="http://tempuri.org/IDepService/PostProcessingPoolOperatorsGetRangeResponse")]
        User[] PostProcessingPoolOperatorsGetRange(string idPool, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingPoolOperatorsGetCount", ReplyAction="http://tempuri.org/IDepService/PostProcessingPoolOperatorsGetCountResponse")]
        int PostProcessingPoolOperatorsGetCount(string idPool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingOperatorAdd", ReplyAction="http://tempuri.org/IDepService/PostProcessingOperatorAddResponse")]
        bool PostProcessingOperatorAdd(string idPool, string idUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingOperatorDelete", ReplyAction="http://tempuri.org/IDepService/PostProcessingOperatorDeleteResponse")]
        bool PostProcessingOperatorDelete(string idUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingSourceAdd", ReplyAction="http://tempuri.org/IDepService/PostProcessingSourceAddResponse")]
        bool PostProcessingSourceAdd(string idPool, string idFolderPool, string idPartner, string idCustomer, string idLicense);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingSourcesGetCount", ReplyAction="http://tempuri.org/IDepService/PostProcessingSourcesGetCountResponse")]
        int PostProcessingSourcesGetCount(string idFolderPool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingSourcesGetRange", ReplyAction="http://tempuri.org/IDepService/PostProcessingSourcesGetRangeResponse")]
        PostProcessingSource[] PostProcessingSourcesGetRange(string idFolderPool, bool withName, int start, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingSourceDelete", ReplyAction="http://tempuri.org/IDepService/PostProcessingSourceDeleteResponse")]
        bool PostProcessingSourceDelete(string idSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDepService/PostProcessingPoolCreate", ReplyAction="http://tempuri.org/IDepService/PostProcessingPoolCreateResponse")]
        string PostProcessingPoolCreate(string idLicense, string name);
    }
}
