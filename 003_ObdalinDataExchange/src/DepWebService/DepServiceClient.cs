#pragma warning disable 1591

namespace Obdalin.DataExchange.DepWebService {
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DepServiceClient : System.ServiceModel.ClientBase<IDepService>, IDepService {
        
        public DepServiceClient() {
        }
        
        public DepServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DepServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DepServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DepServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int DropMailGetCount(string cToken, string idLicense, string idFolder, bool onlyNotActivated) {
            return base.Channel.DropMailGetCount(cToken, idLicense, idFolder, onlyNotActivated);
        }
        
        public DropMail[] DropMailGetRange(string cToken, string idLicense, string idFolder, bool onlyNotActivated, int start, int count) {
            return base.Channel.DropMailGetRange(cToken, idLicense, idFolder, onlyNotActivated, start, count);
        }
        
        public bool DropMailForward(string cToken, string idDropMail, string mail) {
            return base.Channel.DropMailForward(cToken, idDropMail, mail);
        }
        
        public bool DropMailNotify(string cToken, string idDropMail, string type) {
            return base.Channel.DropMailNotify(cToken, idDropMail, type);
        }
        
        public bool DropMailSetJournal(string cToken, string idDropMail, string idJournal) {
            return base.Channel.DropMailSetJournal(cToken, idDropMail, idJournal);
        }
        
        public bool DropMailEnable(string cToken, string idDropMail, bool value) {
            return base.Channel.DropMailEnable(cToken, idDropMail, value);
        }
        
        public bool DisputeNotify(string cToken, string idBatch, string note) {
            return base.Channel.DisputeNotify(cToken, idBatch, note);
        }
        
        public string DisputeGetJournal(string cToken, string idFolder) {
            return base.Channel.DisputeGetJournal(cToken, idFolder);
        }
        
        public Dispute[] DisputeGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.DisputeGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int DisputeGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.DisputeGetFilteredCount(cToken, parameters, search);
        }
        
        public bool DisputeSetChecked(string cToken, string idDispute, string message) {
            return base.Channel.DisputeSetChecked(cToken, idDispute, message);
        }
        
        public Folder[] FolderGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.FolderGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int FolderGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.FolderGetFilteredCount(cToken, parameters, search);
        }
        
        public Journal[] JournalGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.JournalGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int JournalGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.JournalGetFilteredCount(cToken, parameters, search);
        }
        
        public License[] LicenseGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.LicenseGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int LicenseGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.LicenseGetFilteredCount(cToken, parameters, search);
        }
        
        public Customer[] CustomerGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.CustomerGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int CustomerGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.CustomerGetFilteredCount(cToken, parameters, search);
        }
        
        public User[] UserGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.UserGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int UserGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.UserGetFilteredCount(cToken, parameters, search);
        }
        
        public Batch[] DocumentLogBatchGetFiltered(string cToken, string parameters, int start, int count) {
            return base.Channel.DocumentLogBatchGetFiltered(cToken, parameters, start, count);
        }
        
        public int DocumentLogBatchGetCount(string cToken, string parameters) {
            return base.Channel.DocumentLogBatchGetCount(cToken, parameters);
        }
        
        public DocumentLog[] DocumentLogGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.DocumentLogGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int DocumentLogGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.DocumentLogGetFilteredCount(cToken, parameters, search);
        }
        
        public Batch[] BatchGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.BatchGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int BatchGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.BatchGetFilteredCount(cToken, parameters, search);
        }
        
        public Log[] LogGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.LogGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int LogGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.LogGetFilteredCount(cToken, parameters, search);
        }
        
        public bool BatchIdExists(string cToken, string idBatch) {
            return base.Channel.BatchIdExists(cToken, idBatch);
        }
        
        public Batch[] BatchGetRangeFromUser(string cToken, string idUser, System.Nullable<bool> undone, int start, int count) {
            return base.Channel.BatchGetRangeFromUser(cToken, idUser, undone, start, count);
        }
        
        public int BatchGetCountFromUser(string cToken, string idUser, System.Nullable<bool> undone) {
            return base.Channel.BatchGetCountFromUser(cToken, idUser, undone);
        }
        
        public bool BatchClose(string cToken, string idBatch, bool value) {
            return base.Channel.BatchClose(cToken, idBatch, value);
        }
        
        public bool BatchSetAction(string cToken, string idBatch, uint flags) {
            return base.Channel.BatchSetAction(cToken, idBatch, flags);
        }
        
        public bool BatchSetPerformed(string cToken, string idBatch, uint flags) {
            return base.Channel.BatchSetPerformed(cToken, idBatch, flags);
        }
        
        public bool BatchSetCustomType(string cToken, string idBatch, string value) {
            return base.Channel.BatchSetCustomType(cToken, idBatch, value);
        }
        
        public bool BatchSetLock(string cToken, string idBatch, bool value) {
            return base.Channel.BatchSetLock(cToken, idBatch, value);
        }
        
        public bool BatchDelete(string cToken, string idBatch) {
            return base.Channel.BatchDelete(cToken, idBatch);
        }
        
        public bool BatchDeleteAll(string cToken, string idBatch) {
            return base.Channel.BatchDeleteAll(cToken, idBatch);
        }
        
        public Batch BatchGetResult(string cToken, string idBatch) {
            return base.Channel.BatchGetResult(cToken, idBatch);
        }
        
        public Batch BatchGetResultP(string cToken, string idBatch, string outputType) {
            return base.Channel.BatchGetResultP(cToken, idBatch, outputType);
        }
        
        public Batch BatchGetResultPF(string cToken, string idBatch, string outputType, uint flag) {
            return base.Channel.BatchGetResultPF(cToken, idBatch, outputType, flag);
        }
        
        public int BatchGetWaitingManagerCount(string cToken, string idUser, string idFolder, string idJournal) {
            return base.Channel.BatchGetWaitingManagerCount(cToken, idUser, idFolder, idJournal);
        }
        
        public Batch[] BatchGetWaitingManager(string cToken, string idUser, string idFolder, string idJournal, int start, int count) {
            return base.Channel.BatchGetWaitingManager(cToken, idUser, idFolder, idJournal, start, count);
        }
        
        public Batch[] BatchGetRangeFolder(string cToken, string idFolder, string idJournal, bool getInsideJournal, int start, int count) {
            return base.Channel.BatchGetRangeFolder(cToken, idFolder, idJournal, getInsideJournal, start, count);
        }
        
        public int BatchGetCountFolder(string cToken, string idFolder, string idJournal, bool getInsideJournal) {
            return base.Channel.BatchGetCountFolder(cToken, idFolder, idJournal, getInsideJournal);
        }
        
        public bool BatchSetCallback(string cToken, string idBatch, string value) {
            return base.Channel.BatchSetCallback(cToken, idBatch, value);
        }
        
        public string DocumentCreate(string cToken, string idBatch, string fileName, string checksum) {
            return base.Channel.DocumentCreate(cToken, idBatch, fileName, checksum);
        }
        
        public Document DocumentGet(string cToken, string idDocument) {
            return base.Channel.DocumentGet(cToken, idDocument);
        }
        
        public Document DocumentGetByName(string cToken, string idBatch, string name) {
            return base.Channel.DocumentGetByName(cToken, idBatch, name);
        }
        
        public bool DocumentSendByte(string cToken, string idDocument, byte[] data) {
            return base.Channel.DocumentSendByte(cToken, idDocument, data);
        }
        
        public bool DocumentCheck(string cToken, string idDocument) {
            return base.Channel.DocumentCheck(cToken, idDocument);
        }
        
        public bool DocumentSetDownloaded(string cToken, string idDocument) {
            return base.Channel.DocumentSetDownloaded(cToken, idDocument);
        }
        
        public bool DocumentSetMain(string cToken, string idDocument, bool value) {
            return base.Channel.DocumentSetMain(cToken, idDocument, value);
        }
        
        public byte[] DocumentDownload(string cToken, string idDocument, int startOffset, int blockSize) {
            return base.Channel.DocumentDownload(cToken, idDocument, startOffset, blockSize);
        }
        
        public bool DocumentDelete(string cToken, string idDocument) {
            return base.Channel.DocumentDelete(cToken, idDocument);
        }
        
        public int DocumentGetCount(string cToken, string idBatch, bool onlyNotDownloaded, string excludeExt) {
            return base.Channel.DocumentGetCount(cToken, idBatch, onlyNotDownloaded, excludeExt);
        }
        
        public Document[] DocumentGetRange(string cToken, string idBatch, bool onlyNotDownloaded, string excludeExt, int start, int count) {
            return base.Channel.DocumentGetRange(cToken, idBatch, onlyNotDownloaded, excludeExt, start, count);
        }
        
        public int DocumentGetCountFromFolder(string cToken, string idFolder, string idJournal, bool incChildren, string excludeExt) {
            return base.Channel.DocumentGetCountFromFolder(cToken, idFolder, idJournal, incChildren, excludeExt);
        }
        
        public Document[] DocumentGetRangeFromFolder(string cToken, string idFolder, string idJournal, bool incChildren, string excludeExt, int start, int count) {
            return base.Channel.DocumentGetRangeFromFolder(cToken, idFolder, idJournal, incChildren, excludeExt, start, count);
        }
        
        public bool DocumentRename(string cToken, string idDocument, string name, bool changeExtention) {
            return base.Channel.DocumentRename(cToken, idDocument, name, changeExtention);
        }
        
        public bool DocumentMove(string cToken, string idDocument, string idBatch) {
            return base.Channel.DocumentMove(cToken, idDocument, idBatch);
        }
        
        public int DocumentGetCountEx(string cToken, string idBatch, bool onlyNotDownloaded, string excludeExt, string likename, bool onlyMain) {
            return base.Channel.DocumentGetCountEx(cToken, idBatch, onlyNotDownloaded, excludeExt, likename, onlyMain);
        }
        
        public Document[] DocumentGetRangeEx(string cToken, string idBatch, bool onlyNotDownloaded, string excludeExt, int start, int count, bool loadThumbnail, string orderBy, string likename, bool onlyMain) {
            return base.Channel.DocumentGetRangeEx(cToken, idBatch, onlyNotDownloaded, excludeExt, start, count, loadThumbnail, orderBy, likename, onlyMain);
        }
        
        public int LogCount(string cToken, string idLicense, string idFolder, string idJournal, string idBatch, string login, int action, string dateMin, string dateMax, string valueText) {
            return base.Channel.LogCount(cToken, idLicense, idFolder, idJournal, idBatch, login, action, dateMin, dateMax, valueText);
        }
        
        public Log[] LogGet(string cToken, int start, int count, string idLicense, string idFolder, string idJournal, string idBatch, string login, int action, string dateMin, string dateMax, string valueText) {
            return base.Channel.LogGet(cToken, start, count, idLicense, idFolder, idJournal, idBatch, login, action, dateMin, dateMax, valueText);
        }
        
        public int LogCountAll(string cToken) {
            return base.Channel.LogCountAll(cToken);
        }
        
        public Log[] LogGetAll(string cToken, int start, int count) {
            return base.Channel.LogGetAll(cToken, start, count);
        }
        
        public string[] LogGetMethod(string cToken) {
            return base.Channel.LogGetMethod(cToken);
        }
        
        public string InvokeMethod(string cToken, string pluginId, string methodName, string parameters) {
            return base.Channel.InvokeMethod(cToken, pluginId, methodName, parameters);
        }
        
        public PlugIn[] PlugInGet(string cToken) {
            return base.Channel.PlugInGet(cToken);
        }
        
        public int CartridgeTypeCount(string cToken, string idLicense) {
            return base.Channel.CartridgeTypeCount(cToken, idLicense);
        }
        
        public CartridgeType[] CartridgeTypeGetRange(string cToken, string idLicense, int start, int count) {
            return base.Channel.CartridgeTypeGetRange(cToken, idLicense, start, count);
        }
        
        public string CartridgeCreate(string cToken, string idLicense, string key) {
            return base.Channel.CartridgeCreate(cToken, idLicense, key);
        }
        
        public int CartridgeGetCount(string cToken, string idLicense, int cType, bool onlyValid) {
            return base.Channel.CartridgeGetCount(cToken, idLicense, cType, onlyValid);
        }
        
        public Cartridge[] CartridgeGetRange(string cToken, string idLicense, int cType, bool onlyValid, int start, int count) {
            return base.Channel.CartridgeGetRange(cToken, idLicense, cType, onlyValid, start, count);
        }
        
        public bool CartridgeActivate(string cToken, string idCartridge) {
            return base.Channel.CartridgeActivate(cToken, idCartridge);
        }
        
        public Cartridge CartridgeGetCurrent(string cToken, string idLicense, int type) {
            return base.Channel.CartridgeGetCurrent(cToken, idLicense, type);
        }
        
        public Cartridge CartridgeGetById(string cToken, string id) {
            return base.Channel.CartridgeGetById(cToken, id);
        }
        
        public CartridgeActivator CartridgeIsActivator(string cToken, string idUser) {
            return base.Channel.CartridgeIsActivator(cToken, idUser);
        }
        
        public int BatchLogGetCount(string cToken, string idBatch) {
            return base.Channel.BatchLogGetCount(cToken, idBatch);
        }
        
        public BatchLog[] BatchLogGetRange(string cToken, string idBatch, int start, int count) {
            return base.Channel.BatchLogGetRange(cToken, idBatch, start, count);
        }
        
        public BatchInfo BatchInfoGet(string cToken, string idBatch) {
            return base.Channel.BatchInfoGet(cToken, idBatch);
        }
        
        public bool BatchOptionSet(string cToken, string idBatch, string option, string value) {
            return base.Channel.BatchOptionSet(cToken, idBatch, option, value);
        }
        
        public string ContactSaveUser(string cToken, string idUser, string firstname, string lastname, string companyName, string email, string phone, string vatNumber) {
            return base.Channel.ContactSaveUser(cToken, idUser, firstname, lastname, companyName, email, phone, vatNumber);
        }
        
        public string ContactSaveLicense(string cToken, string idLicense, string firstname, string lastname, string companyName, string email, string phone, string vatNumber) {
            return base.Channel.ContactSaveLicense(cToken, idLicense, firstname, lastname, companyName, email, phone, vatNumber);
        }
        
        public string ContactSavePartner(string cToken, string idPartner, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city) {
            return base.Channel.ContactSavePartner(cToken, idPartner, firstName, lastName, companyName, phone, email, vatNumber, address, zip, country, city);
        }
        
        public string ContactSaveCustomer(string cToken, string idCustomer, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city) {
            return base.Channel.ContactSaveCustomer(cToken, idCustomer, firstName, lastName, companyName, phone, email, vatNumber, address, zip, country, city);
        }
        
        public string ContactSaveFolder(string cToken, string idFolder, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city) {
            return base.Channel.ContactSaveFolder(cToken, idFolder, firstName, lastName, companyName, phone, email, vatNumber, address, zip, country, city);
        }
        
        public Contact ContactGetById(string cToken, string idContact) {
            return base.Channel.ContactGetById(cToken, idContact);
        }
        
        public Contact ContactGet(string cToken) {
            return base.Channel.ContactGet(cToken);
        }
        
        public bool ContactSave(string cToken, string id, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city) {
            return base.Channel.ContactSave(cToken, id, firstName, lastName, companyName, phone, email, vatNumber, address, zip, country, city);
        }
        
        public bool ContactSetLogo(string cToken, string id, string logo) {
            return base.Channel.ContactSetLogo(cToken, id, logo);
        }
        
        public bool ContactSetLanguage(string cToken, string id, string language) {
            return base.Channel.ContactSetLanguage(cToken, id, language);
        }
        
        public bool EmailSendUser(string cToken, string idUser, string key, string extra) {
            return base.Channel.EmailSendUser(cToken, idUser, key, extra);
        }
        
        public bool EmailSendUserToList(string cToken, string idUser, string recipients, string key, string extra) {
            return base.Channel.EmailSendUserToList(cToken, idUser, recipients, key, extra);
        }
        
        public int DocumentLogGetCount(string cToken, string idLicense, string idParent, string fileName) {
            return base.Channel.DocumentLogGetCount(cToken, idLicense, idParent, fileName);
        }
        
        public DocumentLog[] DocumentLogGetRange(string cToken, string idLicense, string idParent, string fileName, int start, int count) {
            return base.Channel.DocumentLogGetRange(cToken, idLicense, idParent, fileName, start, count);
        }
        
        public int DocumentLogGetCountFJ(string cToken, string idFolder, string idJournal, string likeName) {
            return base.Channel.DocumentLogGetCountFJ(cToken, idFolder, idJournal, likeName);
        }
        
        public DocumentLog[] DocumentLogGetRangeFJ(string cToken, string idFolder, string idJournal, string likeName, int start, int count) {
            return base.Channel.DocumentLogGetRangeFJ(cToken, idFolder, idJournal, likeName, start, count);
        }
        
        public byte[] FileDownload(string cToken, string guid, int startOffset, int blockSize) {
            return base.Channel.FileDownload(cToken, guid, startOffset, blockSize);
        }
        
        public string FileGetExtention(string cToken, string guid) {
            return base.Channel.FileGetExtention(cToken, guid);
        }
        
        public bool FileDelete(string cToken, string guid) {
            return base.Channel.FileDelete(cToken, guid);
        }
        
        public string GAuthenticate(string application, string host, string login, string password, string code) {
            return base.Channel.GAuthenticate(application, host, login, password, code);
        }
        
        public string GAuthenticateCreate(string cToken) {
            return base.Channel.GAuthenticateCreate(cToken);
        }
        
        public bool GAuthenticationActivated(string cToken) {
            return base.Channel.GAuthenticationActivated(cToken);
        }
        
        public bool GDAuthenticationDisable(string cToken, string idUser) {
            return base.Channel.GDAuthenticationDisable(cToken, idUser);
        }
        
        public string SettingsGetValue(string cToken, string key) {
            return base.Channel.SettingsGetValue(cToken, key);
        }
        
        public bool SettingsSetValue(string cToken, string idUser, string key, string value) {
            return base.Channel.SettingsSetValue(cToken, idUser, key, value);
        }
        
        public string SettingsGetUserValue(string cToken, string idUser, string key) {
            return base.Channel.SettingsGetUserValue(cToken, idUser, key);
        }
        
        public string SettingsGetFolderValue(string cToken, string idFolder, string key) {
            return base.Channel.SettingsGetFolderValue(cToken, idFolder, key);
        }
        
        public bool SettingsSetFolderValue(string cToken, string idFolder, string key, string value) {
            return base.Channel.SettingsSetFolderValue(cToken, idFolder, key, value);
        }
        
        public bool SettingsDeleteFolderValue(string cToken, string idFolder, string key) {
            return base.Channel.SettingsDeleteFolderValue(cToken, idFolder, key);
        }
        
        public bool SettingsSetLicenseValue(string cToken, string idLicense, string key, string value) {
            return base.Channel.SettingsSetLicenseValue(cToken, idLicense, key, value);
        }
        
        public string SettingsGetLicenseValue(string cToken, string idLicense, string key) {
            return base.Channel.SettingsGetLicenseValue(cToken, idLicense, key);
        }
        
        public bool ModuleAdd(string cToken, string idLicense, string code) {
            return base.Channel.ModuleAdd(cToken, idLicense, code);
        }
        
        public bool ModuleRemove(string cToken, string idLicense, string code) {
            return base.Channel.ModuleRemove(cToken, idLicense, code);
        }
        
        public bool ModuleRemoveFolder(string cToken, string idFolder, string code) {
            return base.Channel.ModuleRemoveFolder(cToken, idFolder, code);
        }
        
        public Module ModuleGet(string cToken, string idLicense, string code) {
            return base.Channel.ModuleGet(cToken, idLicense, code);
        }
        
        public int ModuleGetCount(string cToken, string idLicense, int type) {
            return base.Channel.ModuleGetCount(cToken, idLicense, type);
        }
        
        public Module[] ModuleGetRange(string cToken, string idLicense, int type, int start, int count) {
            return base.Channel.ModuleGetRange(cToken, idLicense, type, start, count);
        }
        
        public int ModuleGetListCount(string cToken, int type) {
            return base.Channel.ModuleGetListCount(cToken, type);
        }
        
        public Module[] ModuleGetListRange(string cToken, int type, int start, int count) {
            return base.Channel.ModuleGetListRange(cToken, type, start, count);
        }
        
        public int ModuleGetFolderCount(string cToken, string idFolder, int type) {
            return base.Channel.ModuleGetFolderCount(cToken, idFolder, type);
        }
        
        public Module[] ModuleGetFolderRange(string cToken, string idFolder, int type, int start, int count) {
            return base.Channel.ModuleGetFolderRange(cToken, idFolder, type, start, count);
        }
        
        public Module ModuleGetFolder(string cToken, string idFolder, string code, bool onlyEnabled) {
            return base.Channel.ModuleGetFolder(cToken, idFolder, code, onlyEnabled);
        }
        
        public bool ModuleExistsFolder(string cToken, string idFolder, string code, bool onlyEnabled) {
            return base.Channel.ModuleExistsFolder(cToken, idFolder, code, onlyEnabled);
        }
        
        public string ModuleAddFolder(string cToken, string idFolder, string code, string settings) {
            return base.Channel.ModuleAddFolder(cToken, idFolder, code, settings);
        }
        
        public bool ModuleUpdate(string cToken, string idModuleRight, string settings) {
            return base.Channel.ModuleUpdate(cToken, idModuleRight, settings);
        }
        
        public bool ModuleSetAllowedCount(string cToken, string idModuleRight, int value) {
            return base.Channel.ModuleSetAllowedCount(cToken, idModuleRight, value);
        }
        
        public Module ModuleGetByRightKey(string cToken, string key) {
            return base.Channel.ModuleGetByRightKey(cToken, key);
        }
        
        public Module ModuleGetById(string cToken, string id) {
            return base.Channel.ModuleGetById(cToken, id);
        }
        
        public Module ModuleGetByIdRight(string cToken, string id) {
            return base.Channel.ModuleGetByIdRight(cToken, id);
        }
        
        public string ModuleSetRightKey(string cToken, string idModuleRight) {
            return base.Channel.ModuleSetRightKey(cToken, idModuleRight);
        }
        
        public Module[] ModuleGetFiltered(string cToken, string parameters, string search, string orderBy, int start, int count) {
            return base.Channel.ModuleGetFiltered(cToken, parameters, search, orderBy, start, count);
        }
        
        public int ModuleGetFilteredCount(string cToken, string parameters, string search) {
            return base.Channel.ModuleGetFilteredCount(cToken, parameters, search);
        }
        
        public bool ModuleEnable(string cToken, string idModuleRight, bool value) {
            return base.Channel.ModuleEnable(cToken, idModuleRight, value);
        }
        
        public string ModuleGetDefinition(string cToken, string id) {
            return base.Channel.ModuleGetDefinition(cToken, id);
        }
        
        public string ModuleAddLicense(string cToken, string idLicense, string code, string settings) {
            return base.Channel.ModuleAddLicense(cToken, idLicense, code, settings);
        }
        
        public string ModuleAddLicenseEx(string cToken, string idLicense, string code, string settings, int allowedChilds) {
            return base.Channel.ModuleAddLicenseEx(cToken, idLicense, code, settings, allowedChilds);
        }
        
        public bool ModuleDelete(string cToken, string idModuleRight) {
            return base.Channel.ModuleDelete(cToken, idModuleRight);
        }
        
        public bool ModuleSettingContainsValue(string cToken, string code, string value) {
            return base.Channel.ModuleSettingContainsValue(cToken, code, value);
        }
        
        public int StatsPRGetSumFolderCount(string cToken, string idCartridge) {
            return base.Channel.StatsPRGetSumFolderCount(cToken, idCartridge);
        }
        
        public StatsPRFolder[] StatsPRGetSumFolderRange(string cToken, string idCartridge, int start, int count) {
            return base.Channel.StatsPRGetSumFolderRange(cToken, idCartridge, start, count);
        }
        
        public StatsPRFolder[] StatsPRGetFoldersSumRange(string cToken, string idCartridge, int start, int count) {
            return base.Channel.StatsPRGetFoldersSumRange(cToken, idCartridge, start, count);
        }
        
        public int StatsPRGetSumCount(string cToken, string idCartridge, bool byMonth) {
            return base.Channel.StatsPRGetSumCount(cToken, idCartridge, byMonth);
        }
        
        public StatsPRFolder[] StatsPRGetSumRange(string cToken, string idCartridge, int start, int count, bool byMonth) {
            return base.Channel.StatsPRGetSumRange(cToken, idCartridge, start, count, byMonth);
        }
        
        public int StatsPRGetSumCountEx(string cToken, string idCartridge, string idLicense, string idFolder, bool byMonth) {
            return base.Channel.StatsPRGetSumCountEx(cToken, idCartridge, idLicense, idFolder, byMonth);
        }
        
        public StatsPRFolder[] StatsPRGetSumRangeEx(string cToken, string idCartridge, string idLicense, string idFolder, int start, int count, bool byMonth) {
            return base.Channel.StatsPRGetSumRangeEx(cToken, idCartridge, idLicense, idFolder, start, count, byMonth);
        }
        
        public LicenseType LicenseTypeGetById(string cToken, string id) {
            return base.Channel.LicenseTypeGetById(cToken, id);
        }
        
        public int LicenseTypeGetCount(string cToken, string idPartner) {
            return base.Channel.LicenseTypeGetCount(cToken, idPartner);
        }
        
        public LicenseType[] LicenseTypeGetRange(string cToken, string idPartner, int start, int count) {
            return base.Channel.LicenseTypeGetRange(cToken, idPartner, start, count);
        }
        
        public bool DropMailExists(string cToken, string address) {
            return base.Channel.DropMailExists(cToken, address);
        }
        
        public string DropMailInsert(string cToken, string idFolder, string address) {
            return base.Channel.DropMailInsert(cToken, idFolder, address);
        }
        
        public DropMail DropMailGet(string cToken, string address) {
            return base.Channel.DropMailGet(cToken, address);
        }
        
        public bool DropMailActivate(string cToken, string idDropMail) {
            return base.Channel.DropMailActivate(cToken, idDropMail);
        }
        
        public bool DropMailSetLastSent(string cToken, string idDropMail) {
            return base.Channel.DropMailSetLastSent(cToken, idDropMail);
        }
        
        public int GetError(string cToken) {
            return base.Channel.GetError(cToken);
        }
        
        public int GetMaxBlockSize() {
            return base.Channel.GetMaxBlockSize();
        }
        
        public string Authenticate(string application, string host, string tokenCustomer) {
            return base.Channel.Authenticate(application, host, tokenCustomer);
        }
        
        public bool LogOff(string cToken) {
            return base.Channel.LogOff(cToken);
        }
        
        public bool IsConnected(string cToken) {
            return base.Channel.IsConnected(cToken);
        }
        
        public string GetErrorMessage(string lng, int code) {
            return base.Channel.GetErrorMessage(lng, code);
        }
        
        public bool NotifyBatch(string cToken, string tokenNotifier, string idBatch, string Tag, string idResult, uint performed) {
            return base.Channel.NotifyBatch(cToken, tokenNotifier, idBatch, Tag, idResult, performed);
        }
        
        public ServiceStatus StatusGet() {
            return base.Channel.StatusGet();
        }
        
        public int GetTTL(string cToken) {
            return base.Channel.GetTTL(cToken);
        }
        
        public string Duplicate(string cToken, string application, string host) {
            return base.Channel.Duplicate(cToken, application, host);
        }
        
        public int GetProcessingMode(string cToken, string idFolder, string idJournal) {
            return base.Channel.GetProcessingMode(cToken, idFolder, idJournal);
        }
        
        public int PartnerGetCount(string cToken) {
            return base.Channel.PartnerGetCount(cToken);
        }
        
        public Partner[] PartnerGetRange(string cToken, int start, int count) {
            return base.Channel.PartnerGetRange(cToken, start, count);
        }
        
        public int PartnerGetCountF(string cToken, string name) {
            return base.Channel.PartnerGetCountF(cToken, name);
        }
        
        public Partner[] PartnerGetRangeF(string cToken, string name, int start, int count) {
            return base.Channel.PartnerGetRangeF(cToken, name, start, count);
        }
        
        public string PartnerCreate(string cToken, string name) {
            return base.Channel.PartnerCreate(cToken, name);
        }
        
        public bool IsAdminPartner(string cToken) {
            return base.Channel.IsAdminPartner(cToken);
        }
        
        public Partner PartnerGetById(string cToken, string id) {
            return base.Channel.PartnerGetById(cToken, id);
        }
        
        public Partner PartnerGetByName(string cToken, string name) {
            return base.Channel.PartnerGetByName(cToken, name);
        }
        
        public string CustomerCreate(string cToken, string idPartner, string name) {
            return base.Channel.CustomerCreate(cToken, idPartner, name);
        }
        
        public Customer CustomerGet(string cToken, string id) {
            return base.Channel.CustomerGet(cToken, id);
        }
        
        public Customer CustomerGetByName(string cToken, string idPartner, string name) {
            return base.Channel.CustomerGetByName(cToken, idPartner, name);
        }
        
        public Customer CustomerGetByToken(string cToken, string token) {
            return base.Channel.CustomerGetByToken(cToken, token);
        }
        
        public bool IsAdminService(string cToken) {
            return base.Channel.IsAdminService(cToken);
        }
        
        public int CustomerGetCount(string cToken, string idPartner) {
            return base.Channel.CustomerGetCount(cToken, idPartner);
        }
        
        public Customer[] CustomerGetRange(string cToken, string idPartner, bool fullData, int start, int count) {
            return base.Channel.CustomerGetRange(cToken, idPartner, fullData, start, count);
        }
        
        public int CustomerGetCountF(string cToken, string idPartner, string name) {
            return base.Channel.CustomerGetCountF(cToken, idPartner, name);
        }
        
        public Customer[] CustomerGetRangeF(string cToken, string idPartner, string name, bool fullData, int start, int count) {
            return base.Channel.CustomerGetRangeF(cToken, idPartner, name, fullData, start, count);
        }
        
        public bool CustomerExists(string cToken, string idPartner, string name) {
            return base.Channel.CustomerExists(cToken, idPartner, name);
        }
        
        public string UserCreate(string cToken, string login, string password, string email) {
            return base.Channel.UserCreate(cToken, login, password, email);
        }
        
        public string UserCreateFromLicense(string cToken, string idLicense, string login, string password, string email) {
            return base.Channel.UserCreateFromLicense(cToken, idLicense, login, password, email);
        }
        
        public bool UserDelete(string cToken, string login) {
            return base.Channel.UserDelete(cToken, login);
        }
        
        public bool UserDeleteById(string cToken, string idUser) {
            return base.Channel.UserDeleteById(cToken, idUser);
        }
        
        public bool UserUpdate(string cToken, User user) {
            return base.Channel.UserUpdate(cToken, user);
        }
        
        public bool IsAdminLicense(string cToken) {
            return base.Channel.IsAdminLicense(cToken);
        }
        
        public bool IsAdminCustomer(string cToken) {
            return base.Channel.IsAdminCustomer(cToken);
        }
        
        public bool UserChangeLicense(string cToken, string idUser, string idLicense) {
            return base.Channel.UserChangeLicense(cToken, idUser, idLicense);
        }
        
        public bool UserSetPassword(string cToken, string idUser, string password) {
            return base.Channel.UserSetPassword(cToken, idUser, password);
        }
        
        public bool UserChangePassword(string cToken, string password) {
            return base.Channel.UserChangePassword(cToken, password);
        }
        
        public bool UserHasPassword(string cToken, string login, string password) {
            return base.Channel.UserHasPassword(cToken, login, password);
        }
        
        public bool UserExists(string cToken, string login) {
            return base.Channel.UserExists(cToken, login);
        }
        
        public User UserGet(string cToken, string login) {
            return base.Channel.UserGet(cToken, login);
        }
        
        public User UserGetById(string cToken, string idUser) {
            return base.Channel.UserGetById(cToken, idUser);
        }
        
        public bool UserActivate(string cToken, string login, string code) {
            return base.Channel.UserActivate(cToken, login, code);
        }
        
        public bool UserDisable(string cToken, string login, string code) {
            return base.Channel.UserDisable(cToken, login, code);
        }
        
        public User UserGetCurrent(string cToken) {
            return base.Channel.UserGetCurrent(cToken);
        }
        
        public bool UserSetLimitedLog(string cToken, string idUser, bool value) {
            return base.Channel.UserSetLimitedLog(cToken, idUser, value);
        }
        
        public bool UserSetIsManaged(string cToken, string idUser, bool value) {
            return base.Channel.UserSetIsManaged(cToken, idUser, value);
        }
        
        public bool UserSetLevel(string cToken, string idUser, byte level) {
            return base.Channel.UserSetLevel(cToken, idUser, level);
        }
        
        public bool UserAskResetPassword(string host, string application, string login, string url) {
            return base.Channel.UserAskResetPassword(host, application, login, url);
        }
        
        public bool UserResetPassword(string host, string application, string login, string code, string url) {
            return base.Channel.UserResetPassword(host, application, login, code, url);
        }
        
        public bool UserEnableAllFolder(string cToken, string idUser) {
            return base.Channel.UserEnableAllFolder(cToken, idUser);
        }
        
        public string LicenseCreate(string cToken, string code, string name) {
            return base.Channel.LicenseCreate(cToken, code, name);
        }
        
        public bool LicenseSetEnabled(string cToken, string idLicense, bool value) {
            return base.Channel.LicenseSetEnabled(cToken, idLicense, value);
        }
        
        public string LicenseCreateFromCustomer(string cToken, string code, string name, string idCustomer) {
            return base.Channel.LicenseCreateFromCustomer(cToken, code, name, idCustomer);
        }
        
        public License[] LicenseGetRange(string cToken, string idCustomer, int start, int count) {
            return base.Channel.LicenseGetRange(cToken, idCustomer, start, count);
        }
        
        public int LicenseGetCount(string cToken, string idCustomer) {
            return base.Channel.LicenseGetCount(cToken, idCustomer);
        }
        
        public License[] LicenseGetRangeF(string cToken, string idCustomer, string code, string name, int start, int count) {
            return base.Channel.LicenseGetRangeF(cToken, idCustomer, code, name, start, count);
        }
        
        public int LicenseGetCountF(string cToken, string idCustomer, string code, string name) {
            return base.Channel.LicenseGetCountF(cToken, idCustomer, code, name);
        }
        
        public License LicenseGet(string cToken, string code) {
            return base.Channel.LicenseGet(cToken, code);
        }
        
        public License LicenseGetById(string cToken, string id) {
            return base.Channel.LicenseGetById(cToken, id);
        }
        
        public int LicenseGetUsersCount(string cToken, string idLicense) {
            return base.Channel.LicenseGetUsersCount(cToken, idLicense);
        }
        
        public User[] LicenseGetUsersRange(string cToken, string idLicense, int start, int count) {
            return base.Channel.LicenseGetUsersRange(cToken, idLicense, start, count);
        }
        
        public int LicenseGetManagerCount(string cToken, string idLicense) {
            return base.Channel.LicenseGetManagerCount(cToken, idLicense);
        }
        
        public User[] LicenseGetManagerRange(string cToken, string idLicense, int start, int count) {
            return base.Channel.LicenseGetManagerRange(cToken, idLicense, start, count);
        }
        
        public bool LicenseSetDemo(string cToken, string idLicense) {
            return base.Channel.LicenseSetDemo(cToken, idLicense);
        }
        
        public bool LicenseSetType(string cToken, string idLicense, string idType) {
            return base.Channel.LicenseSetType(cToken, idLicense, idType);
        }
        
        public bool IsDemo(string cToken) {
            return base.Channel.IsDemo(cToken);
        }
        
        public bool LicenseExists(string cToken, string idCustomer, string code) {
            return base.Channel.LicenseExists(cToken, idCustomer, code);
        }
        
        public bool LicenseSetCustomer(string cToken, string idLicense, string idCustomer) {
            return base.Channel.LicenseSetCustomer(cToken, idLicense, idCustomer);
        }
        
        public int FolderGetUsersCount(string cToken, string idFolder) {
            return base.Channel.FolderGetUsersCount(cToken, idFolder);
        }
        
        public User[] FolderGetUsersRange(string cToken, string idFolder, int start, int count) {
            return base.Channel.FolderGetUsersRange(cToken, idFolder, start, count);
        }
        
        public int FolderGetUsersExcludedCount(string cToken, string idFolder) {
            return base.Channel.FolderGetUsersExcludedCount(cToken, idFolder);
        }
        
        public User[] FolderGetUsersExcludedRange(string cToken, string idFolder, int start, int count) {
            return base.Channel.FolderGetUsersExcludedRange(cToken, idFolder, start, count);
        }
        
        public string FolderCreate(string cToken, string name, string vatNumber, string token) {
            return base.Channel.FolderCreate(cToken, name, vatNumber, token);
        }
        
        public string FolderCreateFromLicense(string cToken, string idLicense, string name, string vatNumber, string token) {
            return base.Channel.FolderCreateFromLicense(cToken, idLicense, name, vatNumber, token);
        }
        
        public bool FolderAddUser(string cToken, string idFolder, string login) {
            return base.Channel.FolderAddUser(cToken, idFolder, login);
        }
        
        public bool FolderRemoveUser(string cToken, string idFolder, string login) {
            return base.Channel.FolderRemoveUser(cToken, idFolder, login);
        }
        
        public bool FolderAddUserById(string cToken, string idFolder, string idUser) {
            return base.Channel.FolderAddUserById(cToken, idFolder, idUser);
        }
        
        public bool FolderRemoveUserById(string cToken, string idFolder, string idUser) {
            return base.Channel.FolderRemoveUserById(cToken, idFolder, idUser);
        }
        
        public Folder FolderGetById(string cToken, string idFolder) {
            return base.Channel.FolderGetById(cToken, idFolder);
        }
        
        public Folder FolderGet(string cToken, string idlicense, string name) {
            return base.Channel.FolderGet(cToken, idlicense, name);
        }
        
        public Folder FolderGetByVAT(string cToken, string idlicense, string vatNumber) {
            return base.Channel.FolderGetByVAT(cToken, idlicense, vatNumber);
        }
        
        public bool FolderUpdate(string cToken, Folder folder) {
            return base.Channel.FolderUpdate(cToken, folder);
        }
        
        public bool FolderDelete(string cToken, string idFolder) {
            return base.Channel.FolderDelete(cToken, idFolder);
        }
        
        public int FolderGetCount(string cToken, string idLicense) {
            return base.Channel.FolderGetCount(cToken, idLicense);
        }
        
        public int FolderGetCountF(string cToken, string idLicense, string likeName) {
            return base.Channel.FolderGetCountF(cToken, idLicense, likeName);
        }
        
        public Folder[] FolderGetRange(string cToken, string idLicense, int start, int count) {
            return base.Channel.FolderGetRange(cToken, idLicense, start, count);
        }
        
        public Folder[] FolderGetRangeF(string cToken, string idLicense, string likeName, int start, int count) {
            return base.Channel.FolderGetRangeF(cToken, idLicense, likeName, start, count);
        }
        
        public bool FolderChangeLicense(string cToken, string idFolder, string idLicense) {
            return base.Channel.FolderChangeLicense(cToken, idFolder, idLicense);
        }
        
        public bool FolderExists(string cToken, string idLicense, string name) {
            return base.Channel.FolderExists(cToken, idLicense, name);
        }
        
        public bool FolderExistsVAT(string cToken, string idLicense, string vatNumber) {
            return base.Channel.FolderExistsVAT(cToken, idLicense, vatNumber);
        }
        
        public int FolderGetCountU(string cToken, string idUser) {
            return base.Channel.FolderGetCountU(cToken, idUser);
        }
        
        public Folder[] FolderGetRangeU(string cToken, string idUser, int start, int count) {
            return base.Channel.FolderGetRangeU(cToken, idUser, start, count);
        }
        
        public bool FolderSetPRNotification(string cToken, string idFolder, string idUser, bool value) {
            return base.Channel.FolderSetPRNotification(cToken, idFolder, idUser, value);
        }
        
        public bool FolderSetPRNotificationAll(string cToken, string idUser, bool value) {
            return base.Channel.FolderSetPRNotificationAll(cToken, idUser, value);
        }
        
        public bool FolderSetDMNotification(string cToken, string idFolder, string idUser, bool value) {
            return base.Channel.FolderSetDMNotification(cToken, idFolder, idUser, value);
        }
        
        public bool FolderGetPRNotification(string cToken, string idFolder, string idUser) {
            return base.Channel.FolderGetPRNotification(cToken, idFolder, idUser);
        }
        
        public Folder[] FolderGetByPriority(string cToken, string idLicense, int start, int count) {
            return base.Channel.FolderGetByPriority(cToken, idLicense, start, count);
        }
        
        public bool FolderInitializePriority(string cToken, string idLicense) {
            return base.Channel.FolderInitializePriority(cToken, idLicense);
        }
        
        public bool FolderSetPriority(string cToken, string idFolder, int dstPriority) {
            return base.Channel.FolderSetPriority(cToken, idFolder, dstPriority);
        }
        
        public bool FolderSetDefaultProcessingMode(string cToken, string idFolder, int mode) {
            return base.Channel.FolderSetDefaultProcessingMode(cToken, idFolder, mode);
        }
        
        public int FolderGetDefaultProcessingMode(string cToken, string idFolder) {
            return base.Channel.FolderGetDefaultProcessingMode(cToken, idFolder);
        }
        
        public bool FolderSetRetrieveRequest(string cToken, string idFolder) {
            return base.Channel.FolderSetRetrieveRequest(cToken, idFolder);
        }
        
        public bool FolderSetDocSeparatorType(string cToken, string idFolder, int value) {
            return base.Channel.FolderSetDocSeparatorType(cToken, idFolder, value);
        }
        
        public int FolderGetDocSeparatorType(string cToken, string idFolder) {
            return base.Channel.FolderGetDocSeparatorType(cToken, idFolder);
        }
        
        public bool FolderSetIsManager(string cToken, string idFolder, string idUser, bool value) {
            return base.Channel.FolderSetIsManager(cToken, idFolder, idUser, value);
        }
        
        public bool FolderGetIsManager(string cToken, string idFolder, string idUser) {
            return base.Channel.FolderGetIsManager(cToken, idFolder, idUser);
        }
        
        public bool FolderSetVatNumber(string cToken, string idFolder, string value) {
            return base.Channel.FolderSetVatNumber(cToken, idFolder, value);
        }
        
        public string JournalCreate(string cToken, string idFolder, string name) {
            return base.Channel.JournalCreate(cToken, idFolder, name);
        }
        
        public int JournalGetCount(string cToken, string idFolder, string likeName) {
            return base.Channel.JournalGetCount(cToken, idFolder, likeName);
        }
        
        public Journal[] JournalGetRange(string cToken, string idFolder, string likeName, int start, int count) {
            return base.Channel.JournalGetRange(cToken, idFolder, likeName, start, count);
        }
        
        public bool JournalDelete(string cToken, string idJournal) {
            return base.Channel.JournalDelete(cToken, idJournal);
        }
        
        public Journal JournalGetByName(string cToken, string idFolder, string name) {
            return base.Channel.JournalGetByName(cToken, idFolder, name);
        }
        
        public Journal JournalGetById(string cToken, string idJournal) {
            return base.Channel.JournalGetById(cToken, idJournal);
        }
        
        public bool JournalExists(string cToken, string idFolder, string name) {
            return base.Channel.JournalExists(cToken, idFolder, name);
        }
        
        public bool JournalSetType(string cToken, string idJournal, short type) {
            return base.Channel.JournalSetType(cToken, idJournal, type);
        }
        
        public bool JournalSetDefaultProcessingMode(string cToken, string idJournal, int mode) {
            return base.Channel.JournalSetDefaultProcessingMode(cToken, idJournal, mode);
        }
        
        public string BatchCreate(string cToken, string idFolder, string idJournal, string tag) {
            return base.Channel.BatchCreate(cToken, idFolder, idJournal, tag);
        }
        
        public string BatchCreateEx(string cToken, string idFolder, string idJournal, string tag, int flags, string customType, string callback) {
            return base.Channel.BatchCreateEx(cToken, idFolder, idJournal, tag, flags, customType, callback);
        }
        
        public bool BatchMove(string cToken, string idFolder, string idJournal, string idBatch) {
            return base.Channel.BatchMove(cToken, idFolder, idJournal, idBatch);
        }
        
        public Batch BatchGet(string cToken, string idBatch) {
            return base.Channel.BatchGet(cToken, idBatch);
        }
        
        public Batch BatchGetByName(string cToken, string idFolder, string idJournal, string name) {
            return base.Channel.BatchGetByName(cToken, idFolder, idJournal, name);
        }
        
        public Batch BatchGetByNameEx(string cToken, string idFolder, string idJournal, string name, bool onlyOpen) {
            return base.Channel.BatchGetByNameEx(cToken, idFolder, idJournal, name, onlyOpen);
        }
        
        public Batch[] BatchGetRange(string cToken, string idFolder, string idJournal, string customType, bool onlyNotDownloaded, System.Nullable<bool> closed, int start, int count) {
            return base.Channel.BatchGetRange(cToken, idFolder, idJournal, customType, onlyNotDownloaded, closed, start, count);
        }
        
        public int BatchGetCount(string cToken, string idFolder, string idJournal, string customType, bool onlyNotDownloaded, System.Nullable<bool> closed) {
            return base.Channel.BatchGetCount(cToken, idFolder, idJournal, customType, onlyNotDownloaded, closed);
        }
        
        public Batch[] BatchGetRangeFromFlag(string cToken, string idFolder, string idJournal, bool recursive, uint flags, System.Nullable<bool> performed, int start, int count) {
            return base.Channel.BatchGetRangeFromFlag(cToken, idFolder, idJournal, recursive, flags, performed, start, count);
        }
        
        public int BatchGetCountFromFlag(string cToken, string idFolder, string idJournal, bool recursive, uint flags, System.Nullable<bool> performed) {
            return base.Channel.BatchGetCountFromFlag(cToken, idFolder, idJournal, recursive, flags, performed);
        }
    }
}

#pragma warning restore 1591
