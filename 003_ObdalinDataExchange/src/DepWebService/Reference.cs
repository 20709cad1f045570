namespace Obdalin.DataExchange.DepWebService
{
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "Cartridge", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public class Cartridge : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalField]
        private System.Nullable<System.DateTime> ActivationTimeField;

        [System.Runtime.Serialization.OptionalField]
        private ushort CTypeField;

        [System.Runtime.Serialization.OptionalField]
        private int CapacityField;

        [System.Runtime.Serialization.OptionalField]
        private int CorrectorField;

        [System.Runtime.Serialization.OptionalField]
        private int CountPageField;

        [System.Runtime.Serialization.OptionalField]
        private System.DateTime CreationTimeField;

        [System.Runtime.Serialization.OptionalField]
        private System.Nullable<System.DateTime> ExpirationTimeField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsCanceledField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsDepField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsExpiredField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsLocalField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsOptimumField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsReadyField;

        [System.Runtime.Serialization.OptionalField]
        private System.Nullable<System.DateTime> LastUsageTimeField;

        [System.Runtime.Serialization.OptionalField]
        private string LicenseField;

        [System.Runtime.Serialization.OptionalField]
        private int OverLapField;

        [System.Runtime.Serialization.OptionalField]
        private int RetProcessedUnitsField;

        [System.Runtime.Serialization.OptionalField]
        private int RetWaitingUnitsField;

        [System.Runtime.Serialization.OptionalField]
        private int UsedField;

        [System.Runtime.Serialization.OptionalField]
        private int UsedVirtualField;

        [System.Runtime.Serialization.OptionalField]
        private int VersionField;

        [System.Runtime.Serialization.OptionalField]
        private string idField;

        [System.Runtime.Serialization.OptionalField]
        private string idCustomerField;

        [System.Runtime.Serialization.OptionalField]
        private string idLicenseField;

        [System.Runtime.Serialization.OptionalField]
        private string idPartnerField;

        [System.Runtime.Serialization.OptionalField]
        private string idTypeField;

        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Nullable<System.DateTime> ActivationTime
        {
            get { return this.ActivationTimeField; }
            set
            {
                if (this.ActivationTimeField.Equals(value) != true)
                {
                    this.ActivationTimeField = value;
                    this.RaisePropertyChanged("ActivationTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public ushort CType
        {
            get { return this.CTypeField; }
            set
            {
                if (this.CTypeField.Equals(value) != true)
                {
                    this.CTypeField = value;
                    this.RaisePropertyChanged("CType");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int Capacity
        {
            get { return this.CapacityField; }
            set
            {
                if (this.CapacityField.Equals(value) != true)
                {
                    this.CapacityField = value;
                    this.RaisePropertyChanged("Capacity");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int Corrector
        {
            get { return this.CorrectorField; }
            set
            {
                if (this.CorrectorField.Equals(value) != true)
                {
                    this.CorrectorField = value;
                    this.RaisePropertyChanged("Corrector");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int CountPage
        {
            get { return this.CountPageField; }
            set
            {
                if (this.CountPageField.Equals(value) != true)
                {
                    this.CountPageField = value;
                    this.RaisePropertyChanged("CountPage");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public System.DateTime CreationTime
        {
            get { return this.CreationTimeField; }
            set
            {
                if (this.CreationTimeField.Equals(value) != true)
                {
                    this.CreationTimeField = value;
                    this.RaisePropertyChanged("CreationTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Nullable<System.DateTime> ExpirationTime
        {
            get { return this.ExpirationTimeField; }
            set
            {
                if (this.ExpirationTimeField.Equals(value) != true)
                {
                    this.ExpirationTimeField = value;
                    this.RaisePropertyChanged("ExpirationTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsCanceled
        {
            get { return this.IsCanceledField; }
            set
            {
                if (this.IsCanceledField.Equals(value) != true)
                {
                    this.IsCanceledField = value;
                    this.RaisePropertyChanged("IsCanceled");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsDep
        {
            get { return this.IsDepField; }
            set
            {
                if (this.IsDepField.Equals(value) != true)
                {
                    this.IsDepField = value;
                    this.RaisePropertyChanged("IsDep");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsExpired
        {
            get { return this.IsExpiredField; }
            set
            {
                if (this.IsExpiredField.Equals(value) != true)
                {
                    this.IsExpiredField = value;
                    this.RaisePropertyChanged("IsExpired");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsLocal
        {
            get { return this.IsLocalField; }
            set
            {
                if (this.IsLocalField.Equals(value) != true)
                {
                    this.IsLocalField = value;
                    this.RaisePropertyChanged("IsLocal");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsOptimum
        {
            get { return this.IsOptimumField; }
            set
            {
                if (this.IsOptimumField.Equals(value) != true)
                {
                    this.IsOptimumField = value;
                    this.RaisePropertyChanged("IsOptimum");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsReady
        {
            get { return this.IsReadyField; }
            set
            {
                if (this.IsReadyField.Equals(value) != true)
                {
                    this.IsReadyField = value;
                    this.RaisePropertyChanged("IsReady");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Nullable<System.DateTime> LastUsageTime
        {
            get { return this.LastUsageTimeField; }
            set
            {
                if (this.LastUsageTimeField.Equals(value) != true)
                {
                    this.LastUsageTimeField = value;
                    this.RaisePropertyChanged("LastUsageTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string License
        {
            get { return this.LicenseField; }
            set
            {
                if (object.ReferenceEquals(this.LicenseField, value) != true)
                {
                    this.LicenseField = value;
                    this.RaisePropertyChanged("License");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int OverLap
        {
            get { return this.OverLapField; }
            set
            {
                if (this.OverLapField.Equals(value) != true)
                {
                    this.OverLapField = value;
                    this.RaisePropertyChanged("OverLap");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int RetProcessedUnits
        {
            get { return this.RetProcessedUnitsField; }
            set
            {
                if (this.RetProcessedUnitsField.Equals(value) != true)
                {
                    this.RetProcessedUnitsField = value;
                    this.RaisePropertyChanged("RetProcessedUnits");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int RetWaitingUnits
        {
            get { return this.RetWaitingUnitsField; }
            set
            {
                if (this.RetWaitingUnitsField.Equals(value) != true)
                {
                    this.RetWaitingUnitsField = value;
                    this.RaisePropertyChanged("RetWaitingUnits");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int Used
        {
            get { return this.UsedField; }
            set
            {
                if (this.UsedField.Equals(value) != true)
                {
                    this.UsedField = value;
                    this.RaisePropertyChanged("Used");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int UsedVirtual
        {
            get { return this.UsedVirtualField; }
            set
            {
                if (this.UsedVirtualField.Equals(value) != true)
                {
                    this.UsedVirtualField = value;
                    this.RaisePropertyChanged("UsedVirtual");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int Version
        {
            get { return this.VersionField; }
            set
            {
                if (this.VersionField.Equals(value) != true)
                {
                    this.VersionField = value;
                    this.RaisePropertyChanged("Version");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string id
        {
            get { return this.idField; }
            set
            {
                if (object.ReferenceEquals(this.idField, value) != true)
                {
                    this.idField = value;
                    this.RaisePropertyChanged("id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string idCustomer
        {
            get { return this.idCustomerField; }
            set
            {
                if (object.ReferenceEquals(this.idCustomerField, value) != true)
                {
                    this.idCustomerField = value;
                    this.RaisePropertyChanged("idCustomer");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string idLicense
        {
            get { return this.idLicenseField; }
            set
            {
                if (object.ReferenceEquals(this.idLicenseField, value) != true)
                {
                    this.idLicenseField = value;
                    this.RaisePropertyChanged("idLicense");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string idPartner
        {
            get { return this.idPartnerField; }
            set
            {
                if (object.ReferenceEquals(this.idPartnerField, value) != true)
                {
                    this.idPartnerField = value;
                    this.RaisePropertyChanged("idPartner");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string idType
        {
            get { return this.idTypeField; }
            set
            {
                if (object.ReferenceEquals(this.idTypeField, value) != true)
                {
                    this.idTypeField = value;
                    this.RaisePropertyChanged("idType");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "Customer", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public class Customer : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalField]
        private System.DateTime CreationTimeField;

        [System.Runtime.Serialization.OptionalField]
        private int LicenseCountField;

        [System.Runtime.Serialization.OptionalField]
        private string NameField;

        [System.Runtime.Serialization.OptionalField]
        private string PartnerNameField;

        [System.Runtime.Serialization.OptionalField]
        private string idField;

        [System.Runtime.Serialization.OptionalField]
        private string idContactField;

        [System.Runtime.Serialization.OptionalField]
        private string idPartnerField;

        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public System.DateTime CreationTime
        {
            get { return this.CreationTimeField; }
            set
            {
                if (this.CreationTimeField.Equals(value) != true)
                {
                    this.CreationTimeField = value;
                    this.RaisePropertyChanged("CreationTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int LicenseCount
        {
            get { return this.LicenseCountField; }
            set
            {
                if (this.LicenseCountField.Equals(value) != true)
                {
                    this.LicenseCountField = value;
                    this.RaisePropertyChanged("LicenseCount");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string Name
        {
            get { return this.NameField; }
            set
            {
                if (object.ReferenceEquals(this.NameField, value) != true)
                {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string PartnerName
        {
            get { return this.PartnerNameField; }
            set
            {
                if (object.ReferenceEquals(this.PartnerNameField, value) != true)
                {
                    this.PartnerNameField = value;
                    this.RaisePropertyChanged("PartnerName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string id
        {
            get { return this.idField; }
            set
            {
                if (object.ReferenceEquals(this.idField, value) != true)
                {
                    this.idField = value;
                    this.RaisePropertyChanged("id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string idContact
        {
            get { return this.idContactField; }
            set
            {
                if (object.ReferenceEquals(this.idContactField, value) != true)
                {
                    this.idContactField = value;
                    this.RaisePropertyChanged("idContact");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string idPartner
        {
            get { return this.idPartnerField; }
            set
            {
                if (object.ReferenceEquals(this.idPartnerField, value) != true)
                {
                    this.idPartnerField = value;
                    this.RaisePropertyChanged("idPartner");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "User", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public class User : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalField]
        private string ActivationCodeField;

        [System.Runtime.Serialization.OptionalField]
        private System.Nullable<System.DateTime> ActivationTimeField;

        [System.Runtime.Serialization.OptionalField]
        private int CountBatchWManagerField;

        [System.Runtime.Serialization.OptionalField]
        private int CountDocReadyField;

        [System.Runtime.Serialization.OptionalField]
        private int CountFoldersField;

        [System.Runtime.Serialization.OptionalField]
        private System.DateTime CreationTimeField;

        [System.Runtime.Serialization.OptionalField]
        private string EmailField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsActivatedField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsAdminInvoicedCustomerField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsAdminLicenseField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsDMNotifiedField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsGoogleAuthField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsLinkFolderManagerField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsManagedField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsManagerField;

        [System.Runtime.Serialization.OptionalField]
        private bool IsPRNotifiedField;

        [System.Runtime.Serialization.OptionalField]
        private int LevelField;

        [System.Runtime.Serialization.OptionalField]
        private string LicenseCodeField;

        [System.Runtime.Serialization.OptionalField]
        private string LicenseNameField;

        [System.Runtime.Serialization.OptionalField]
        private string LoginField;

        [System.Runtime.Serialization.OptionalField]
        private string idField;

        [System.Runtime.Serialization.OptionalField]
        private string idContactField;

        [System.Runtime.Serialization.OptionalField]
        private string idCustomerField;

        [System.Runtime.Serialization.OptionalField]
        private string idLicenseField;

        [System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string ActivationCode
        {
            get { return this.ActivationCodeField; }
            set
            {
                if (object.ReferenceEquals(this.ActivationCodeField, value) != true)
                {
                    this.ActivationCodeField = value;
                    this.RaisePropertyChanged("ActivationCode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public System.Nullable<System.DateTime> ActivationTime
        {
            get { return this.ActivationTimeField; }
            set
            {
                if (this.ActivationTimeField.Equals(value) != true)
                {
                    this.ActivationTimeField = value;
                    this.RaisePropertyChanged("ActivationTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int CountBatchWManager
        {
            get { return this.CountBatchWManagerField; }
            set
            {
                if (this.CountBatchWManagerField.Equals(value) != true)
                {
                    this.CountBatchWManagerField = value;
                    this.RaisePropertyChanged("CountBatchWManager");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int CountDocReady
        {
            get { return this.CountDocReadyField; }
            set
            {
                if (this.CountDocReadyField.Equals(value) != true)
                {
                    this.CountDocReadyField = value;
                    this.RaisePropertyChanged("CountDocReady");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int CountFolders
        {
            get { return this.CountFoldersField; }
            set
            {
                if (this.CountFoldersField.Equals(value) != true)
                {
                    this.CountFoldersField = value;
                    this.RaisePropertyChanged("CountFolders");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public System.DateTime CreationTime
        {
            get { return this.CreationTimeField; }
            set
            {
                if (this.CreationTimeField.Equals(value) != true)
                {
                    this.CreationTimeField = value;
                    this.RaisePropertyChanged("CreationTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string Email
        {
            get { return this.EmailField; }
            set
            {
                if (object.ReferenceEquals(this.EmailField, value) != true)
                {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsActivated
        {
            get { return this.IsActivatedField; }
            set
            {
                if (this.IsActivatedField.Equals(value) != true)
                {
                    this.IsActivatedField = value;
                    this.RaisePropertyChanged("IsActivated");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsAdminInvoicedCustomer
        {
            get { return this.IsAdminInvoicedCustomerField; }
            set
            {
                if (this.IsAdminInvoicedCustomerField.Equals(value) != true)
                {
                    this.IsAdminInvoicedCustomerField = value;
                    this.RaisePropertyChanged("IsAdminInvoicedCustomer");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsAdminLicense
        {
            get { return this.IsAdminLicenseField; }
            set
            {
                if (this.IsAdminLicenseField.Equals(value) != true)
                {
                    this.IsAdminLicenseField = value;
                    this.RaisePropertyChanged("IsAdminLicense");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsDMNotified
        {
            get { return this.IsDMNotifiedField; }
            set
            {
                if (this.IsDMNotifiedField.Equals(value) != true)
                {
                    this.IsDMNotifiedField = value;
                    this.RaisePropertyChanged("IsDMNotified");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsGoogleAuth
        {
            get { return this.IsGoogleAuthField; }
            set
            {
                if (this.IsGoogleAuthField.Equals(value) != true)
                {
                    this.IsGoogleAuthField = value;
                    this.RaisePropertyChanged("IsGoogleAuth");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsLinkFolderManager
        {
            get { return this.IsLinkFolderManagerField; }
            set
            {
                if (this.IsLinkFolderManagerField.Equals(value) != true)
                {
                    this.IsLinkFolderManagerField = value;
                    this.RaisePropertyChanged("IsLinkFolderManager");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsManaged
        {
            get { return this.IsManagedField; }
            set
            {
                if (this.IsManagedField.Equals(value) != true)
                {
                    this.IsManagedField = value;
                    this.RaisePropertyChanged("IsManaged");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsManager
        {
            get { return this.IsManagerField; }
            set
            {
                if (this.IsManagerField.Equals(value) != true)
                {
                    this.IsManagerField = value;
                    this.RaisePropertyChanged("IsManager");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool IsPRNotified
        {
            get { return this.IsPRNotifiedField; }
            set
            {
                if (this.IsPRNotifiedField.Equals(value) != true)
                {
                    this.IsPRNotifiedField = value;
                    this.RaisePropertyChanged("IsPRNotified");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int Level
        {
            get { return this.LevelField; }
            set
            {
                if (this.LevelField.Equals(value) != true)
                {
                    this.LevelField = value;
                    this.RaisePropertyChanged("Level");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string LicenseCode
        {
            get { return this.LicenseCodeField; }
            set
            {
                if (object.ReferenceEquals(this.LicenseCodeField, value) != true)
                {
                    this.LicenseCodeField = value;
                    this.RaisePropertyChanged("LicenseCode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string LicenseName
        {
            get { return this.LicenseNameField; }
            set
            {
                if (object.ReferenceEquals(this.LicenseNameField, value) != true)
                {
                    this.LicenseNameField = value;
                    this.RaisePropertyChanged("LicenseName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string Login
        {
            get { return this.LoginField; }
            set
            {
                if (object.ReferenceEquals(this.LoginField, value) != true)
                {
                    this.LoginField = value;
                    this.RaisePropertyChanged("Login");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string id
        {
            get { return this.idField; }
            set
            {
                if (object.ReferenceEquals(this.idField, value) != true)
                {
                    this.idField = value;
                    this.RaisePropertyChanged("id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string idContact
        {
            get { return this.idContactField; }
            set
            {
                if (object.ReferenceEquals(this.idContactField, value) != true)
                {
                    this.idContactField = value;
                    this.RaisePropertyChanged("idContact");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string idCustomer
        {
            get { return this.idCustomerField; }
            set
            {
                if (object.ReferenceEquals(this.idCustomerField, value) != true)
                {
                    this.idCustomerField = value;
                    this.RaisePropertyChanged("idCustomer");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string idLicense
        {
            get { return this.idLicenseField; }
            set
            {
                if (object.ReferenceEquals(this.idLicenseField, value) != true)
                {
                    this.idLicenseField = value;
                    this.RaisePropertyChanged("idLicense");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
