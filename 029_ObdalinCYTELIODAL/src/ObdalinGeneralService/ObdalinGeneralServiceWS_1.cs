namespace Obdalin.CYTELIO.DAL.ObdalinGeneralService
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DTOProcess", Namespace="http://schemas.datacontract.org/2004/07/Obdalin.GeneralService.Core")]
    [System.SerializableAttribute()]
    public class DTOProcess : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool activeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] DALConfigField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] DALContextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool deletedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid idField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DTOModule moduleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<string, string> parametersField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int percentageDoneField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int statusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ProcessType typeField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get => this.extensionDataField;
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {
            get => this.activeField;
            set {
                if ((this.activeField.Equals(value) != true)) {
                    this.activeField = value;
                    this.RaisePropertyChanged("Active");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] DALConfig {
            get => this.DALConfigField;
            set {
                if ((object.ReferenceEquals(this.DALConfigField, value) != true)) {
                    this.DALConfigField = value;
                    this.RaisePropertyChanged("DALConfig");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] DALContext {
            get => this.DALContextField;
            set {
                if ((object.ReferenceEquals(this.DALContextField, value) != true)) {
                    this.DALContextField = value;
                    this.RaisePropertyChanged("DALContext");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Deleted {
            get => this.deletedField;
            set {
                if ((this.deletedField.Equals(value) != true)) {
                    this.deletedField = value;
                    this.RaisePropertyChanged("Deleted");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get => this.idField;
            set {
                if ((this.idField.Equals(value) != true)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DTOModule Module {
            get => this.moduleField;
            set {
                if ((object.ReferenceEquals(this.moduleField, value) != true)) {
                    this.moduleField = value;
                    this.RaisePropertyChanged("Module");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get => this.nameField;
            set {
                if ((object.ReferenceEquals(this.nameField, value) != true)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, string> Parameters {
            get => this.parametersField;
            set {
                if ((object.ReferenceEquals(this.parametersField, value) != true)) {
                    this.parametersField = value;
                    this.RaisePropertyChanged("Parameters");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PercentageDone {
            get => this.percentageDoneField;
            set {
                if ((this.percentageDoneField.Equals(value) != true)) {
                    this.percentageDoneField = value;
                    this.RaisePropertyChanged("PercentageDone");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Status {
            get => this.statusField;
            set {
                if ((this.statusField.Equals(value) != true)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ProcessType Type {
            get => this.typeField;
            set {
                if ((this.typeField.Equals(value) != true)) {
                    this.typeField = value;
                    this.RaisePropertyChanged("Type");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="DTOModule", Namespace="http://schemas.datacontract.org/2004/07/Obdalin.GeneralService.Core")]
    [System.SerializableAttribute()]
    public class DTOModule : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string addInField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string assemblyNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string authorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private short categoryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> createdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> createdByField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool deletedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid idField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> modifiedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> modifiedByField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DTOProcessParamValue[] parametersField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ModuleType typeField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get => this.extensionDataField;
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AddIn {
            get => this.addInField;
            set {
                if ((object.ReferenceEquals(this.addInField, value) != true)) {
                    this.addInField = value;
                    this.RaisePropertyChanged("AddIn");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssemblyName {
            get => this.assemblyNameField;
            set {
                if ((object.ReferenceEquals(this.assemblyNameField, value) != true)) {
                    this.assemblyNameField = value;
                    this.RaisePropertyChanged("AssemblyName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Author {
            get => this.authorField;
            set {
                if ((object.ReferenceEquals(this.authorField, value) != true)) {
                    this.authorField = value;
                    this.RaisePropertyChanged("Author");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public short Category {
            get => this.categoryField;
            set {
                if ((this.categoryField.Equals(value) != true)) {
                    this.categoryField = value;
                    this.RaisePropertyChanged("Category");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> Created {
            get => this.createdField;
            set {
                if ((this.createdField.Equals(value) != true)) {
                    this.createdField = value;
                    this.RaisePropertyChanged("Created");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> CreatedBy {
            get => this.createdByField;
            set {
                if ((this.createdByField.Equals(value) != true)) {
                    this.createdByField = value;
                    this.RaisePropertyChanged("CreatedBy");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Deleted {
            get => this.deletedField;
            set {
                if ((this.deletedField.Equals(value) != true)) {
                    this.deletedField = value;
                    this.RaisePropertyChanged("Deleted");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get => this.descriptionField;
            set {
                if ((object.ReferenceEquals(this.descriptionField, value) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get => this.idField;
            set {
                if ((this.idField.Equals(value) != true)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> Modified {
            get => this.modifiedField;
            set {
                if ((this.modifiedField.Equals(value) != true)) {
                    this.modifiedField = value;
                    this.RaisePropertyChanged("Modified");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> ModifiedBy {
            get => this.modifiedByField;
            set {
                if ((this.modifiedByField.Equals(value) != true)) {
                    this.modifiedByField = value;
                    this.RaisePropertyChanged("ModifiedBy");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get => this.nameField;
            set {
                if ((object.ReferenceEquals(this.nameField, value) != true)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DTOProcessParamValue[] Parameters {
            get => this.parametersField;
            set {
                if ((object.ReferenceEquals(this.parametersField, value) != true)) {
                    this.parametersField = value;
                    this.RaisePropertyChanged("Parameters");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ModuleType Type {
            get => this.typeField;
            set {
                if ((this.typeField.Equals(value) != true)) {
                    this.typeField = value;
                    this.RaisePropertyChanged("Type");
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GeneralServiceWSClient : System.ServiceModel.ClientBase<IGeneralServiceWS>, IGeneralServiceWS {
        
        public GeneralServiceWSClient() {
        }
        
        public GeneralServiceWSClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public GeneralServiceWSClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GeneralServiceWSClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GeneralServiceWSClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool IsRunning()
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.IsRunning();
            }
        }
        
        public bool IsProcessing()
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.IsProcessing();
            }
        }

        public DTOExecuteNowStatus ExecuteProcess(System.Guid ProcessId, string[] AssembliesPath)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.ExecuteProcess(ProcessId, AssembliesPath);
            }
        }

        public DTOModuleParamsStatus GetProcessParams(System.Guid ModuleId, string path)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.GetProcessParams(ModuleId, path);
            }
        }
        public DTOExecuteNowStatus CancelProcess(System.Guid processId)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.CancelProcess(processId);
            }
        }

        public string GetGSDirectory()
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.GetGSDirectory();
            }
        }

        public string WriteLargeFile(System.Uri urlFilePath, string path)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.WriteLargeFile(urlFilePath, path);
            }
        }

        public byte[] ReadFile(string path)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.ReadFile(path);
            }
        }

        public bool RemoveFile(string path)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.RemoveFile(path);
            }
        }
        
        public string WriteAssembly(System.Uri url, string path)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.WriteAssembly(url, path);
            }
        }
        
        public string[] WriteAssemblies(System.Collections.Generic.Dictionary<System.Uri, string> urls)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.WriteAssemblies(urls);
            }
        }

        public bool InstallModule(string path)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.InstallModule(path);
            }
        }

        public bool InstallModules(string[] paths)
        {
            using (var scope = new OperationContextScope((IContextChannel)this.Channel))
            {
                var requestMessage = new System.ServiceModel.Channels.HttpRequestMessageProperty();
                requestMessage.Headers["ScopeId"] = DALEngine.CurrentContext.ThreadId;
                OperationContext.Current.OutgoingMessageProperties[System.ServiceModel.Channels.HttpRequestMessageProperty.Name] = requestMessage;
                return base.Channel.InstallModules(paths);
            }
        }
    }
}
