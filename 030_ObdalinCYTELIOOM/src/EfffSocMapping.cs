namespace Obdalin.CYTELIO.OM
{
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Obdalin;
    using Obdalin.CYTELIO.OM.Accounting;
    
    #pragma warning disable 162
    /// <summary>
    /// Has no MandatoryField override, so the required-field list comes from BaseOM. It implements
    /// neither IHasCode nor the localization interfaces.
    /// </summary>
    public class EfffSocMapping : BaseOM, IHasId, IVersionOM, IAuditLog
    {   
        #region "User code"
		
		#endregion

        #region "Code generated"
        #region Override default property values for new object
        
        

        #endregion
        #region BASE Properties

        /// <summary>
        /// The five audit properties share one pattern: a backing field, a plain getter, and a
        /// setter through SetProperty with its Names key.
        /// </summary>
        private int _version;
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }

        private System.Nullable<System.DateTime> _modified;
        public virtual System.Nullable<System.DateTime> Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        private System.Guid _modifiedBy;
        public virtual System.Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        private System.Nullable<System.DateTime> _created;
        public virtual System.Nullable<System.DateTime> Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        private System.Guid _createdBy;
        public virtual System.Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        #endregion

        #region entity properties

        /// <summary>
        /// An int, unlike the string Type below. No value of either is checked in this class.
        /// </summary>
        private int _lineType;
        public virtual int LineType
        {
            get { return _lineType; }
            set { SetProperty(ref _lineType, Names.LineType, value); }
        }

        private string _type;
        public virtual string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, Names.Type, value); }
        }

        private string _destination;
        public virtual string Destination
        {
            get { return _destination; }
            set { SetProperty(ref _destination, Names.Destination, value); }
        }

        /// <summary>
        /// Foreign key, read by both the ALAccount property and GetSubCodes.
        /// </summary>
        private System.Guid _aLAccount_Id;
        public virtual System.Guid ALAccount_Id
        {
            get { return _aLAccount_Id; }
            set { SetProperty(ref _aLAccount_Id, Names.ALAccount_Id, value); }
        }

        /// <summary>
        /// Refers to another EfffSocMapping row, and the ChildEfffSocMapping property resolves it.
        /// </summary>
        private System.Guid _efffMapping_Id;
        public virtual System.Guid EfffMapping_Id
        {
            get { return _efffMapping_Id; }
            set { SetProperty(ref _efffMapping_Id, Names.EfffMapping_Id, value); }
        }

        private bool _isDetail;
        public virtual bool IsDetail
        {
            get { return _isDetail; }
            set { SetProperty(ref _isDetail, Names.IsDetail, value); }
        }

        /// <summary>
        /// INSS, WorkerFirstName and WorkerName are free strings with no validation here.
        /// </summary>
        private string _iNSS;
        public virtual string INSS
        {
            get { return _iNSS; }
            set { SetProperty(ref _iNSS, Names.INSS, value); }
        }

        private string _workerFirstName;
        public virtual string WorkerFirstName
        {
            get { return _workerFirstName; }
            set { SetProperty(ref _workerFirstName, Names.WorkerFirstName, value); }
        }

        private string _workerName;
        public virtual string WorkerName
        {
            get { return _workerName; }
            set { SetProperty(ref _workerName, Names.WorkerName, value); }
        }

        private string _name;
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        #endregion

         #region "unmapped properties"
        /// <summary>
        /// Cached account. Bind gets it by ref with ALAccount_Id, and Set's lambda assigns the id
        /// of a newly set account to ALAccount_Id.
        /// </summary>
        private ALAccount _aLAccount;
        [DbIgnore]
        [MetaInfo(PropertyName = "ALAccount", ColumnId = "ALAccount_Id", PropertyType = "ALAccount")]
        public ALAccount ALAccount
        {
            get { return Bind(ref _aLAccount, ALAccount_Id, false, Names.ALAccount);}
            set { Set(ref _aLAccount, value, p => ALAccount_Id = p, false, Names.ALAccount);}
        }

        /// <summary>
        /// Same pattern as ALAccount, but it points back at this class through EfffMapping_Id. Its
        /// key is the literal ChildEfffSocMapping, since Names has no entry under that name.
        /// </summary>
        private EfffSocMapping _childEfffSocMapping;
        [DbIgnore]
        [MetaInfo(PropertyName = "ChildEfffSocMapping", ColumnId = "EfffMapping_Id", PropertyType = "EfffSocMapping")]
        public EfffSocMapping ChildEfffSocMapping
        {
            get { return Bind(ref _childEfffSocMapping, EfffMapping_Id, false, "ChildEfffSocMapping");}
            set { Set(ref _childEfffSocMapping, value, p => EfffMapping_Id = p, false, "ChildEfffSocMapping");}
        }

        #endregion

        #region Clone And Static Names

        /// <summary>
        /// Copies Id and every stored column through the setters. The cached _aLAccount and
        /// _childEfffSocMapping are left unset in the clone, which reaches them only through Bind
        /// on the copied ids.
        /// </summary>
        public EfffSocMapping CloneObject()
            {
            return new EfffSocMapping()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                LineType = LineType,
                Type = Type,
                Destination = Destination,
                ALAccount_Id = ALAccount_Id,
                EfffMapping_Id = EfffMapping_Id,
                IsDetail = IsDetail,
                INSS = INSS,
                WorkerFirstName = WorkerFirstName,
                WorkerName = WorkerName,
                Name = Name
            };
        }

        /// <summary>
        /// Lists a single lookup: ALAccount_Id is matched against ALAccount.Id to return the
        /// account's Code under the ALAccount name. EfffMapping_Id is not resolved here, and
        /// GetSubCode runs the list for this Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> fields = new List<SubPropertyInfo>();
            SubPropertyInfo f = new SubPropertyInfo();
            f.FieldReturn = Obdalin.CYTELIO.OM.Accounting.ALAccount.Names.Code;
            f.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Accounting.ALAccount); 
            f.PropertyReferenceFrom = Names.ALAccount_Id;
            f.PropertyReferenceTo = "Id";
            f.PropertyName = Names.ALAccount;
            fields.Add(f);
            
            return GetSubCode<EfffSocMapping>(Id, fields);
        }
        

        #endregion

        

        

        /// <summary>
        /// Each getter returns a literal equal to its member's name. Keep this class in step with
        /// the properties whose setters and bindings use these keys.
        /// </summary>
        public class Names
        {
            public static string Id {get{ return "Id"; } }
            public static string Version {get{ return "Version";} }
            public static string Modified {get{ return "Modified"; } }
            public static string ModifiedBy {get{ return "ModifiedBy";} }
            public static string Created {get{ return "Created"; } }
            public static string CreatedBy {get{ return "CreatedBy"; } }
            public static string LineType {get{ return "LineType";} }
            public static string Type {get{ return "Type"; } }
            public static string Destination {get{ return "Destination"; } }
            public static string ALAccount_Id {get{ return "ALAccount_Id"; } }
            public static string EfffMapping_Id {get{ return "EfffMapping_Id"; } }
            public static string IsDetail {get{ return "IsDetail"; } }
            public static string INSS {get{ return "INSS"; } }
            public static string WorkerFirstName {get{ return "WorkerFirstName"; } }
            public static string WorkerName {get{ return "WorkerName"; } }
            public static string Name {get{ return "Name"; } }
            public static string ALAccount {get{ return "ALAccount";} }
            public static string EfffMapping {get{ return "EfffMapping";} }
        }
        #endregion
    }
	#pragma warning restore 162
}
