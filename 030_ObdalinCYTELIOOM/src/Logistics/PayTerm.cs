/*
 * Holds one payment-term record: audit fields, a folder and payment-mode reference, a code and a
 * name, plus a child list of PayCodeRate rows keyed by their PayTerm_Id. Each scalar setter hands
 * its backing field, by reference, to SetProperty with the matching string from Names. The Folder
 * and PayMode objects are resolved from their id fields, and assigning an object writes its id
 * back through a callback. GetMappings and the PayCodeRates getter both tie the children to this
 * term through the same PayTerm_Id column. GetSubCodes describes how to read the Code of the
 * referenced Folder and PayMode.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Logistics;
namespace Obdalin.CYTELIO.OM.Logistics
{
    public class PayTerm: BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocThird, ILocalizable
    {
        
        /// <summary>
        /// Each getter returns text identical to its property's name, so renaming a property also
        /// means changing its string here.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string PayMode_Id { get { return "PayMode_Id"; } }
            public static string Code { get { return "Code"; } }
            public static string Name { get { return "Name"; } }
            public static string Folder { get { return "Folder"; } }
            public static string PayMode { get { return "PayMode"; } }
            public static string PayCodeRates { get { return "PayCodeRates"; } }
            public static string Localized { get { return "Localized"; } }
            public static string NameLocalized { get { return "NameLocalized"; } }
        }
        
        private int _version;
        
        private System.DateTime? _modified;
        
        private System.Guid _modifiedBy;
        
        private System.DateTime? _created;
        
        private System.Guid _createdBy;
        
        private System.Guid _folder_Id;
        
        private System.Guid _payMode_Id;
        
        private string _code;
        
        private string _name;
        
        /// <summary>
        /// Once loaded, this object's Id takes precedence over _folder_Id in the Folder_Id getter.
        /// </summary>
        private Folder _folder;
        
        private PayMode _payMode;
        
        /// <summary>
        /// Filled through BindList in the PayCodeRates getter and replaced through SetList in its
        /// setter; CloneObject does not copy it.
        /// </summary>
        private IList<PayCodeRate> _payCodeRates;
        
        /// <summary>
        /// Declares one mapping: PayCodeRates joins PayCodeRate rows whose PayTerm_Id column equals
        /// this term, with a one-to-many cascade. The column name is the same one the PayCodeRates
        /// getter binds on, so the two must change together.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            List<MapItem> result;
            result = new List<MapItem>();
            result.Add(new MapItem("PayCodeRates", typeof(PayCodeRate), PayCodeRate.Names.PayTerm_Id, Cascade.OneToMany, true, true));
            return result;
        }
        
        public virtual int Version
        {
            get {
                return this._version;
            }
            set {
                this.SetProperty(ref this._version, Names.Version, value);
            }
        }
        
        public virtual DateTime? Modified
        {
            get {
                return this._modified;
            }
            set {
                this.SetProperty(ref this._modified, Names.Modified, value);
            }
        }
        
        public virtual System.Guid ModifiedBy
        {
            get {
                return this._modifiedBy;
            }
            set {
                this.SetProperty(ref this._modifiedBy, Names.ModifiedBy, value);
            }
        }
        
        public virtual DateTime? Created
        {
            get {
                return this._created;
            }
            set {
                this.SetProperty(ref this._created, Names.Created, value);
            }
        }
        
        public virtual System.Guid CreatedBy
        {
            get {
                return this._createdBy;
            }
            set {
                this.SetProperty(ref this._createdBy, Names.CreatedBy, value);
            }
        }
        
        /// <summary>
        /// The getter prefers the loaded Folder's Id, so the id always matches the object once one
        /// is loaded. For example, with _folder holding a folder whose Id is X and _folder_Id still
        /// holding Y, the getter returns X. The setter is internal, as is the Folder setter.
        /// </summary>
        public virtual System.Guid Folder_Id
        {
            get {
                if ((this._folder == null)) {
                    return this._folder_Id;
                }
                else {
                    return this._folder.Id;
                }
            }
            internal set {
                this.SetProperty(ref this._folder_Id, Names.Folder_Id, value);
            }
        }
        
        public virtual System.Guid PayMode_Id
        {
            get {
                return this._payMode_Id;
            }
            set {
                this.SetProperty(ref this._payMode_Id, Names.PayMode_Id, value);
            }
        }
        
        public virtual string Code
        {
            get {
                return this._code;
            }
            set {
                this.SetProperty(ref this._code, Names.Code, value);
            }
        }
        
        public virtual string Name
        {
            get {
                return this._name;
            }
            set {
                this.SetProperty(ref this._name, Names.Name, value);
            }
        }
        
        /// <summary>
        /// A new one-entry array is built on each read; Name here lines up with LocData's Name
        /// column at index 0 of LocalizedColumns.
        /// </summary>
        public virtual string[] LocalizedProperties
        {
            get {
                return new string[] {
                        Names.Name};
            }
        }
        
        public virtual string[] LocalizedColumns
        {
            get {
                return new string[] {
                        LocData.Names.Name};
            }
        }
        
        /// <summary>
        /// A new list is built on each read; it names Code and Name as required string fields, each
        /// with an empty third argument.
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField
        {
            get {
                return new List<MandatoryField>(new MandatoryField[] {
                                new MandatoryField("Code", typeof(string), ""),
                                new MandatoryField("Name", typeof(string), "")});
            }
        }
        
        /// <summary>
        /// Computed on every read and has no setter; it passes the key Name and the stored Name
        /// value to GetLocalizedValue.
        /// </summary>
        [DbIgnore()]
        public string NameLocalized
        {
            get {
                return this.GetLocalizedValue(Names.Name, this.Name);
            }
        }
        
        [ObdaLinSerializeIgnore()]
        [DbIgnore()]
        [MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
        public Folder Folder
        {
            get {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (this._folder == null) this._folder = DataProviderUtilities.GetLocalFolder(this._folder_Id);
                return this._folder ?? Bind(ref this._folder, this._folder_Id);
            }
            internal set {
                // Set receives the id of the new folder through the lambda, which writes it to
                // Folder_Id so the id and object stay in step.
                this.Set(ref this._folder, value, ((p) => 
                        {
                            this.Folder_Id = p;
                        }), false, Names.Folder);
            }
        }
        
        [DbIgnore()]
        [MetaInfo(PropertyName="PayMode", ColumnId="PayMode_Id", PropertyType="PayMode")]
        public PayMode PayMode
        {
            get {
                // Unlike the Folder getter, this goes straight to Bind, passing PayMode_Id, a
                // false flag and the property name.
                return this.Bind(ref this._payMode, this.PayMode_Id, false, Names.PayMode);
            }
            set {
                // Public, unlike the internal Folder setter; the lambda copies the new object's id
                // into PayMode_Id.
                this.Set(ref this._payMode, value, ((p) => 
                        {
                            this.PayMode_Id = p;
                        }), false, Names.PayMode);
            }
        }
        
        [DbIgnore()]
        [MetaInfo(IsList=true, PropertyName="PayCodeRates", PropertyType="PayCodeRate", ReferenceColumn="PayTerm_Id", ColumnId="Id")]
        public virtual IList<PayCodeRate> PayCodeRates
        {
            get {
                // Binds the rows whose PayTerm_Id equals this record's Id, the same column named
                // in GetMappings and in the MetaInfo ReferenceColumn.
                return this.BindList(ref this._payCodeRates, PayCodeRate.Names.PayTerm_Id, this.Id, false, null, Names.PayCodeRates);
            }
            set {
                this.SetList(ref this._payCodeRates, value, false, Names.PayCodeRates);
            }
        }
        
        /// <summary>
        /// Copies Id and the scalar fields only, so the copy has the same Id but no loaded Folder,
        /// PayMode or PayCodeRates. Folder_Id is read through its getter, so a loaded folder's Id
        /// is what gets copied.
        /// </summary>
        public PayTerm CloneObject()
        {
            return new PayTerm() {
                    Id = this.Id, 
                    Version = this.Version, 
                    Modified = this.Modified, 
                    ModifiedBy = this.ModifiedBy, 
                    Created = this.Created, 
                    CreatedBy = this.CreatedBy, 
                    Folder_Id = this.Folder_Id, 
                    PayMode_Id = this.PayMode_Id, 
                    Code = this.Code, 
                    Name = this.Name};
        }
        
        /// <summary>
        /// Builds two join descriptions, Folder_Id to Folder.Id and PayMode_Id to PayMode.Id, each
        /// returning the target's Code. It passes them, with this record's Id, to GetSubCode, which
        /// produces the dictionary.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> list_prop;
            list_prop = new List<SubPropertyInfo>();
            SubPropertyInfo spi;
            spi = new SubPropertyInfo();
            // Folder.Names here resolves to the Folder type's nested class rather than this
            // object's Folder property, under C#'s rule for a member named like its own type; the
            // same holds for PayMode.Names below.
            spi.FieldReturn = Folder.Names.Code;
            spi.ObjectPropertyType = typeof(Folder);
            spi.PropertyReferenceFrom = PayTerm.Names.Folder_Id;
            spi.PropertyReferenceTo = "Id";
            spi.PropertyName = "Folder";
            list_prop.Add(spi);
            SubPropertyInfo spipay_mode;
            spipay_mode = new SubPropertyInfo();
            spipay_mode.FieldReturn = PayMode.Names.Code;
            spipay_mode.ObjectPropertyType = typeof(PayMode);
            spipay_mode.PropertyReferenceFrom = PayTerm.Names.PayMode_Id;
            spipay_mode.PropertyReferenceTo = "Id";
            spipay_mode.PropertyName = "PayMode";
            list_prop.Add(spipay_mode);
            return this.GetSubCode<PayTerm>(this.Id, list_prop);
        }
    }
}
