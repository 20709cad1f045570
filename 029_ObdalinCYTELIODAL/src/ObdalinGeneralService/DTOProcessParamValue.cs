namespace Obdalin.CYTELIO.DAL.ObdalinGeneralService
{
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DTOProcessParamValue", Namespace="http://schemas.datacontract.org/2004/07/Obdalin.GeneralService.Core")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOExecuteNowStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Obdalin.CYTELIO.DAL.ObdalinGeneralService.ProcessQueueStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOModuleParamsStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOProcessParamValue[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOProcess))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOModule))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Obdalin.CYTELIO.DAL.ObdalinGeneralService.ModuleType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Obdalin.CYTELIO.DAL.ObdalinGeneralService.ProcessType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(string[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.Generic.Dictionary<string, string>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.Generic.Dictionary<System.Uri, string>))]
    public partial class DTOProcessParamValue : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOProcess ProcessField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object ValueField;
        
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
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyField, value) != true)) {
                    this.KeyField = value;
                    this.RaisePropertyChanged("Key");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOProcess Process {
            get {
                return this.ProcessField;
            }
            set {
                if ((object.ReferenceEquals(this.ProcessField, value) != true)) {
                    this.ProcessField = value;
                    this.RaisePropertyChanged("Process");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Value {
            get {
                return this.ValueField;
            }
            set {
                if ((object.ReferenceEquals(this.ValueField, value) != true)) {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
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
