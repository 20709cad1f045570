namespace Obdalin.DataExchange.DepWebService2013 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PostProcessingPool", Namespace="http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    [System.SerializableAttribute()]
    public partial class PostProcessingPool : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string idField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string idLicenseField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                if ((object.ReferenceEquals(this.idField, value) != true)) {
                    this.idField = value;
                    this.RaisePropertyChanged("id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string idLicense {
            get {
                return this.idLicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.idLicenseField, value) != true)) {
                    this.idLicenseField = value;
                    this.RaisePropertyChanged("idLicense");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PostProcessingSource", Namespace="http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    [System.SerializableAttribute()]
    public partial class PostProcessingSource : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CustomerNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LicenseNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PartnerNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string idField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string idCustomerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string idFolderPoolField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string idLicenseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string idPartnerField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerName {
            get {
                return this.CustomerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomerNameField, value) != true)) {
                    this.CustomerNameField = value;
                    this.RaisePropertyChanged("CustomerName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseName {
            get {
                return this.LicenseNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseNameField, value) != true)) {
                    this.LicenseNameField = value;
                    this.RaisePropertyChanged("LicenseName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PartnerName {
            get {
                return this.PartnerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PartnerNameField, value) != true)) {
                    this.PartnerNameField = value;
                    this.RaisePropertyChanged("PartnerName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                if ((object.ReferenceEquals(this.idField, value) != true)) {
                    this.idField = value;
                    this.RaisePropertyChanged("id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string idCustomer {
            get {
                return this.idCustomerField;
            }
            set {
                if ((object.ReferenceEquals(this.idCustomerField, value) != true)) {
                    this.idCustomerField = value;
                    this.RaisePropertyChanged("idCustomer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string idFolderPool {
            get {
                return this.idFolderPoolField;
            }
            set {
                if ((object.ReferenceEquals(this.idFolderPoolField, value) != true)) {
                    this.idFolderPoolField = value;
                    this.RaisePropertyChanged("idFolderPool");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string idLicense {
            get {
                return this.idLicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.idLicenseField, value) != true)) {
                    this.idLicenseField = value;
                    this.RaisePropertyChanged("idLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string idPartner {
            get {
                return this.idPartnerField;
            }
            set {
                if ((object.ReferenceEquals(this.idPartnerField, value) != true)) {
                    this.idPartnerField = value;
                    this.RaisePropertyChanged("idPartner");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
namespace Obdalin.DataExchange.DepWebService2013 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class DepServiceClient : System.ServiceModel.ClientBase<IDepService>, IDepService {
        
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
        
        public int GetError() {
            return base.Channel.GetError();
        }
        
        public int GetMaxBlockSize() {
            return base.Channel.GetMaxBlockSize();
        }
        
        public bool Authenticate(string application, string host, string tokenCustomer) {
            return base.Channel.Authenticate(application, host, tokenCustomer);
        }
        
        public bool AuthenticateUser(string application, string host, string login, string password) {
            return base.Channel.AuthenticateUser(application, host, login, password);
        }
        
        public bool LogOff() {
            return base.Channel.LogOff();
        }
        
        public bool IsConnected() {
            return base.Channel.IsConnected();
        }
        
        public string GetErrorMessage(string lng, int code) {
            return base.Channel.GetErrorMessage(lng, code);
        }
        
        public bool NotifyBatch(string tokenNotifier, string idBatch, string Tag, string idResult, uint performed) {
            return base.Channel.NotifyBatch(tokenNotifier, idBatch, Tag, idResult, performed);
        }
        
        public int PartnerGetCount() {
            return base.Channel.PartnerGetCount();
        }
        
        public Partner[] PartnerGetRange(int start, int count) {
            return base.Channel.PartnerGetRange(start, count);
        }
        
        public string CustomerCreate(string idPartner, string name, string email) {
            return base.Channel.CustomerCreate(idPartner, name, email);
        }
        
        public Customer CustomerGet(string id) {
            return base.Channel.CustomerGet(id);
        }
        
        public bool IsAdminService() {
            return base.Channel.IsAdminService();
        }
        
        public int CustomerGetCount(string idPartner) {
            return base.Channel.CustomerGetCount(idPartner);
        }
        
        public Customer[] CustomerGetRange(string idPartner, bool fullData, int start, int count) {
            return base.Channel.CustomerGetRange(idPartner, fullData, start, count);
        }
        
        public string UserCreate(string login, string password, string email) {
            return base.Channel.UserCreate(login, password, email);
        }
        
        public string UserCreateFromLicense(string idLicense, string login, string password, string email) {
            return base.Channel.UserCreateFromLicense(idLicense, login, password, email);
        }
        
        public bool UserDelete(string login) {
            return base.Channel.UserDelete(login);
        }
        
        public bool UserUpdate(User user) {
            return base.Channel.UserUpdate(user);
        }
        
        public bool IsAdminLicense() {
            return base.Channel.IsAdminLicense();
        }
        
        public bool IsAdminCustomer() {
            return base.Channel.IsAdminCustomer();
        }
        
        public bool UserChangeLicense(string idUser, string idLicense) {
            return base.Channel.UserChangeLicense(idUser, idLicense);
        }
        
        public bool UserSetPassword(string idUser, string password) {
            return base.Channel.UserSetPassword(idUser, password);
        }
        
        public bool UserChangePassword(string password) {
            return base.Channel.UserChangePassword(password);
        }
        
        public bool UserHasPassword(string login, string password) {
            return base.Channel.UserHasPassword(login, password);
        }
        
        public bool UserExists(string login) {
            return base.Channel.UserExists(login);
        }
        
        public User UserGet(string login) {
            return base.Channel.UserGet(login);
        }
        
        public User UserGetById(string idUser) {
            return base.Channel.UserGetById(idUser);
        }
        
        public bool LicenseCreate(string licenseKey) {
            return base.Channel.LicenseCreate(licenseKey);
        }
        
        public bool LicenseCreateFromCustomer(string licenseKey, string idCustomer) {
            return base.Channel.LicenseCreateFromCustomer(licenseKey, idCustomer);
        }
        
        public License[] LicenseGetRange(string idCustomer, int start, int count) {
            return base.Channel.LicenseGetRange(idCustomer, start, count);
        }
        
        public int LicenseGetCount(string idCustomer) {
            return base.Channel.LicenseGetCount(idCustomer);
        }
        
        public License LicenseGet(string key) {
            return base.Channel.LicenseGet(key);
        }
        
        public int LicenseGetUsersCount(string idLicense) {
            return base.Channel.LicenseGetUsersCount(idLicense);
        }
        
        public User[] LicenseGetUsersRange(string idLicense, int start, int count) {
            return base.Channel.LicenseGetUsersRange(idLicense, start, count);
        }
        
        public bool LicenseConnect(string key) {
            return base.Channel.LicenseConnect(key);
        }
        
        public bool LicenseConnectById(string idLicense) {
            return base.Channel.LicenseConnectById(idLicense);
        }
        
        public int FolderGetUsersCount(string idFolder) {
            return base.Channel.FolderGetUsersCount(idFolder);
        }
        
        public User[] FolderGetUsersRange(string idFolder, int start, int count) {
            return base.Channel.FolderGetUsersRange(idFolder, start, count);
        }
        
        public string FolderCreate(string folderKey, string token) {
            return base.Channel.FolderCreate(folderKey, token);
        }
        
        public string FolderCreateFromLicense(string idLicense, string folderKey, string token) {
            return base.Channel.FolderCreateFromLicense(idLicense, folderKey, token);
        }
        
        public bool FolderAddUser(string idFolder, string login) {
            return base.Channel.FolderAddUser(idFolder, login);
        }
        
        public bool FolderRemoveUser(string idFolder, string login) {
            return base.Channel.FolderRemoveUser(idFolder, login);
        }
        
        public Folder FolderGet(string key) {
            return base.Channel.FolderGet(key);
        }
        
        public Folder FolderGetById(string idFolder) {
            return base.Channel.FolderGetById(idFolder);
        }
        
        public bool FolderUpdate(Folder folder) {
            return base.Channel.FolderUpdate(folder);
        }
        
        public bool FolderDelete(string idFolder) {
            return base.Channel.FolderDelete(idFolder);
        }
        
        public int FolderGetCount(string idLicense) {
            return base.Channel.FolderGetCount(idLicense);
        }
        
        public Folder[] FolderGetRange(string idLicense, int start, int count) {
            return base.Channel.FolderGetRange(idLicense, start, count);
        }
        
        public bool FolderChangeLicense(string idFolder, string idLicense) {
            return base.Channel.FolderChangeLicense(idFolder, idLicense);
        }
        
        public bool JournalCreate(string idFolder, string name) {
            return base.Channel.JournalCreate(idFolder, name);
        }
        
        public int JournalGetCount(string idFolder) {
            return base.Channel.JournalGetCount(idFolder);
        }
        
        public Journal[] JournalGetRange(string idFolder, int start, int count) {
            return base.Channel.JournalGetRange(idFolder, start, count);
        }
        
        public bool JournalDelete(string idJournal) {
            return base.Channel.JournalDelete(idJournal);
        }
        
        public string BatchCreate(string idFolder, string idJournal, string tag) {
            return base.Channel.BatchCreate(idFolder, idJournal, tag);
        }
        
        public Batch BatchGet(string idBatch) {
            return base.Channel.BatchGet(idBatch);
        }
        
        public Batch BatchGetByName(string idFolder, string idJournal, string name) {
            return base.Channel.BatchGetByName(idFolder, idJournal, name);
        }
        
        public Batch[] BatchGetRange(string idFolder, string idJournal, string customType, bool onlyNotDownloaded, System.Nullable<bool> closed, int start, int count) {
            return base.Channel.BatchGetRange(idFolder, idJournal, customType, onlyNotDownloaded, closed, start, count);
        }
        
        public int BatchGetCount(string idFolder, string idJournal, string customType, bool onlyNotDownloaded, System.Nullable<bool> closed) {
            return base.Channel.BatchGetCount(idFolder, idJournal, customType, onlyNotDownloaded, closed);
        }
        
        public Batch[] BatchGetRangeFromFlag(string idFolder, string idJournal, bool recursive, uint flags, System.Nullable<bool> performed, int start, int count) {
            return base.Channel.BatchGetRangeFromFlag(idFolder, idJournal, recursive, flags, performed, start, count);
        }
        
        public int BatchGetCountFromFlag(string idFolder, string idJournal, bool recursive, uint flags, System.Nullable<bool> performed) {
            return base.Channel.BatchGetCountFromFlag(idFolder, idJournal, recursive, flags, performed);
        }
        
        public Batch[] BatchGetRangeFromUser(string idUser, System.Nullable<bool> undone, int start, int count) {
            return base.Channel.BatchGetRangeFromUser(idUser, undone, start, count);
        }
        
        public int BatchGetCountFromUser(string idUser, System.Nullable<bool> undone) {
            return base.Channel.BatchGetCountFromUser(idUser, undone);
        }
        
        public bool BatchClose(string idBatch, bool value) {
            return base.Channel.BatchClose(idBatch, value);
        }
        
        public bool BatchSetAction(string idBatch, uint flags) {
            return base.Channel.BatchSetAction(idBatch, flags);
        }
        
        public bool BatchSetPerformed(string idBatch, uint flags) {
            return base.Channel.BatchSetPerformed(idBatch, flags);
        }
        
        public bool BatchSetCustomType(string idBatch, string value) {
            return base.Channel.BatchSetCustomType(idBatch, value);
        }
        
        public bool BatchSetLock(string idBatch, bool value) {
            return base.Channel.BatchSetLock(idBatch, value);
        }
        
        public bool BatchDelete(string idBatch) {
            return base.Channel.BatchDelete(idBatch);
        }
        
        public Batch BatchGetResult(string idBatch) {
            return base.Channel.BatchGetResult(idBatch);
        }
        
        public string DocumentCreate(string idBatch, string fileName, string checksum) {
            return base.Channel.DocumentCreate(idBatch, fileName, checksum);
        }
        
        public Document DocumentGet(string idDocument) {
            return base.Channel.DocumentGet(idDocument);
        }
        
        public Document DocumentGetByName(string idBatch, string name) {
            return base.Channel.DocumentGetByName(idBatch, name);
        }
        
        public bool DocumentSendByte(string idDocument, byte[] data) {
            return base.Channel.DocumentSendByte(idDocument, data);
        }
        
        public bool DocumentCheck(string idDocument) {
            return base.Channel.DocumentCheck(idDocument);
        }
        
        public bool DocumentSetDownloaded(string idDocument) {
            return base.Channel.DocumentSetDownloaded(idDocument);
        }
        
        public byte[] DocumentDownload(string idDocument, int startOffset, int blockSize) {
            return base.Channel.DocumentDownload(idDocument, startOffset, blockSize);
        }
        
        public bool DocumentDelete(string idDocument) {
            return base.Channel.DocumentDelete(idDocument);
        }
        
        public int DocumentGetCount(string idBatch, bool onlyNotDownloaded, string excludeExt) {
            return base.Channel.DocumentGetCount(idBatch, onlyNotDownloaded, excludeExt);
        }
        
        public Document[] DocumentGetRange(string idBatch, bool onlyNotDownloaded, string excludeExt, int start, int count) {
            return base.Channel.DocumentGetRange(idBatch, onlyNotDownloaded, excludeExt, start, count);
        }
        
        public int LogCount(string idLicense, string idFolder, string idJournal, string idBatch, string login, int action, string dateMin, string dateMax, string valueText) {
            return base.Channel.LogCount(idLicense, idFolder, idJournal, idBatch, login, action, dateMin, dateMax, valueText);
        }
        
        public Log[] LogGet(int start, int count, string idLicense, string idFolder, string idJournal, string idBatch, string login, int action, string dateMin, string dateMax, string valueText) {
            return base.Channel.LogGet(start, count, idLicense, idFolder, idJournal, idBatch, login, action, dateMin, dateMax, valueText);
        }
        
        public int LogCountAll() {
            return base.Channel.LogCountAll();
        }
        
        public Log[] LogGetAll(int start, int count) {
            return base.Channel.LogGetAll(start, count);
        }
        
        public string InvokeMethod(string pluginId, string methodName, string parameters) {
            return base.Channel.InvokeMethod(pluginId, methodName, parameters);
        }
        
        public PlugIn[] PlugInGet() {
            return base.Channel.PlugInGet();
        }
        
        public bool CartridgeCreate(string idLicense, int capacity, uint ctype) {
            return base.Channel.CartridgeCreate(idLicense, capacity, ctype);
        }
        
        public int CartridgeGetCount(string idLicense) {
            return base.Channel.CartridgeGetCount(idLicense);
        }
        
        public Cartridge[] CartridgeGetRange(string idLicense, int start, int count) {
            return base.Channel.CartridgeGetRange(idLicense, start, count);
        }
        
        public int BatchLogGetCount(string idBatch) {
            return base.Channel.BatchLogGetCount(idBatch);
        }
        
        public BatchLog[] BatchLogGetRange(string idBatch, int start, int count) {
            return base.Channel.BatchLogGetRange(idBatch, start, count);
        }
        
        public BatchInfo BatchInfoGet(string idBatch) {
            return base.Channel.BatchInfoGet(idBatch);
        }
        
        public PostProcessingPool[] PostProcessingPoolGetRange(int start, int count) {
            return base.Channel.PostProcessingPoolGetRange(start, count);
        }
        
        public int PostProcessingPoolGetCount() {
            return base.Channel.PostProcessingPoolGetCount();
        }
        
        public User[] PostProcessingPoolOperatorsGetRange(string idPool, int start, int count) {
            return base.Channel.PostProcessingPoolOperatorsGetRange(idPool, start, count);
        }
        
        public int PostProcessingPoolOperatorsGetCount(string idPool) {
            return base.Channel.PostProcessingPoolOperatorsGetCount(idPool);
        }
        
        public bool PostProcessingOperatorAdd(string idPool, string idUser) {
            return base.Channel.PostProcessingOperatorAdd(idPool, idUser);
        }
        
        public bool PostProcessingOperatorDelete(string idUser) {
            return base.Channel.PostProcessingOperatorDelete(idUser);
        }
        
        public bool PostProcessingSourceAdd(string idPool, string idFolderPool, string idPartner, string idCustomer, string idLicense) {
            return base.Channel.PostProcessingSourceAdd(idPool, idFolderPool, idPartner, idCustomer, idLicense);
        }
        
        public int PostProcessingSourcesGetCount(string idFolderPool) {
            return base.Channel.PostProcessingSourcesGetCount(idFolderPool);
        }
        
        public PostProcessingSource[] PostProcessingSourcesGetRange(string idFolderPool, bool withName, int start, int count) {
            return base.Channel.PostProcessingSourcesGetRange(idFolderPool, withName, start, count);
        }
        
        public bool PostProcessingSourceDelete(string idSource) {
            return base.Channel.PostProcessingSourceDelete(idSource);
        }
        
        public string PostProcessingPoolCreate(string idLicense, string name) {
            return base.Channel.PostProcessingPoolCreate(idLicense, name);
        }
    }
}
