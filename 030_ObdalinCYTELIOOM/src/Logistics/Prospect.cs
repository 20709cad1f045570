/*
 * Holds one prospect record: audit fields, references to a Folder, a Third and an Agent, a code,
 * hidden, template and lock flags, a memo and a nullable VAT value. Scalar setters go through
 * SetProperty with the matching string from Names. Each reference property resolves its object
 * from the id field and writes the id back when an object is assigned. Third is treated apart from
 * the others: it is the one mapping in GetMappings, it is listed in MandatoryField, and it passes
 * a true flag to Bind and Set. GetSubCodes gathers the Codes of all three references.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Logistics;
namespace Obdalin.CYTELIO.OM.Logistics
{
    public class Prospect: BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, IHasLock
    {
        
        /// <summary>
        /// All nineteen getters return text identical to their property's name; renaming a property
        /// means changing its string here too.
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
            public static string Third_Id { get { return "Third_Id"; } }
            public static string Agent_Id { get { return "Agent_Id"; } }
            public static string Code { get { return "Code"; } }
            public static string IsHidden { get { return "IsHidden"; } }
            public static string IsTemplate { get { return "IsTemplate"; } }
            public static string IsLocked { get { return "IsLocked"; } }
            public static string MemoType { get { return "MemoType"; } }
            public static string Memo { get { return "Memo"; } }
            public static string VatApplicable { get { return "VatApplicable"; } }
            public static string Folder { get { return "Folder"; } }
            public static string Third { get { return "Third"; } }
            public static string Agent { get { return "Agent"; } }
        }
        
        private int _version;
        
        private System.DateTime? _modified;
        
        private System.Guid _modifiedBy;
        
        private System.DateTime? _created;
        
        private System.Guid _createdBy;
        
        private System.Guid _folder_Id;
        
        private System.Guid _third_Id;
        
        private System.Guid _agent_Id;
        
        private string _code;
        
        private bool _isHidden;
        
        private bool _isTemplate;
        
        private bool _isLocked;
        
        /// <summary>
        /// Copied as a plain value by CloneObject together with Memo.
        /// </summary>
        private MemoType _memoType;
        
        private string _memo;
        
        /// <summary>
        /// Nullable, so a missing value stays null and is distinct from 0.
        /// </summary>
        private Nullable<short> _vatApplicable;
        
        /// <summary>
        /// These three caches are never copied by CloneObject; only the id fields carry over to a
        /// clone.
        /// </summary>
        private Folder _folder;
        
        private Third _third;
        
        private Agent _agent;
        
        /// <summary>
        /// Declares one many-to-one mapping from this record's own Third_Id column to Third, with
        /// both flags false. PayTerm's mapping, by contrast, points at a column on the child type.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            List<MapItem> result;
            result = new List<MapItem>();
            result.Add(new MapItem("Third", typeof(Third), Prospect.Names.Third_Id, Cascade.ManyToOne, false, false));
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
        /// When _folder is loaded the getter returns its Id, otherwise the stored _folder_Id. The
        /// setter is internal, so code outside the assembly can change the folder neither by id nor
        /// by object.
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
        
        public virtual System.Guid Third_Id
        {
            get {
                return this._third_Id;
            }
            set {
                this.SetProperty(ref this._third_Id, Names.Third_Id, value);
            }
        }
        
        public virtual System.Guid Agent_Id
        {
            get {
                return this._agent_Id;
            }
            set {
                this.SetProperty(ref this._agent_Id, Names.Agent_Id, value);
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
        
        /// <summary>
        /// Plain flags that start false on a new instance and are copied unchanged by CloneObject.
        /// </summary>
        public virtual bool IsHidden
        {
            get {
                return this._isHidden;
            }
            set {
                this.SetProperty(ref this._isHidden, Names.IsHidden, value);
            }
        }
        
        public virtual bool IsTemplate
        {
            get {
                return this._isTemplate;
            }
            set {
                this.SetProperty(ref this._isTemplate, Names.IsTemplate, value);
            }
        }
        
        /// <summary>
        /// CloneObject copies this flag, so a clone of a locked prospect is also locked.
        /// </summary>
        public virtual bool IsLocked
        {
            get {
                return this._isLocked;
            }
            set {
                this.SetProperty(ref this._isLocked, Names.IsLocked, value);
            }
        }
        
        public virtual MemoType MemoType
        {
            get {
                return this._memoType;
            }
            set {
                this.SetProperty(ref this._memoType, Names.MemoType, value);
            }
        }
        
        public virtual string Memo
        {
            get {
                return this._memo;
            }
            set {
                this.SetProperty(ref this._memo, Names.Memo, value);
            }
        }
        
        public virtual Nullable<short> VatApplicable
        {
            get {
                return this._vatApplicable;
            }
            set {
                this.SetProperty(ref this._vatApplicable, Names.VatApplicable, value);
            }
        }
        
        /// <summary>
        /// The local folder when Folder_Id is empty or names it, else bound from Folder_Id.
        /// </summary>
        [MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
        [ObdaLinSerializeIgnore()]
        [DbIgnore()]
        public Folder Folder
        {
            get {
                // GetLocalFolder gets the raw _folder_Id field. If it returns null, Bind is tried,
                // and a non-null result is cached so neither call repeats.
                if (this._folder == null) this._folder = DataProviderUtilities.GetLocalFolder(this._folder_Id);
                return this._folder ?? Bind(ref this._folder, this._folder_Id);
            }
            internal set {
                // The lambda receives the new folder's id and stores it in Folder_Id; both this
                // setter and Folder_Id's setter are internal.
                this.Set(ref this._folder, value, ((p) => 
                        {
                            this.Folder_Id = p;
                        }), false, Names.Folder);
            }
        }
        
        [MetaInfo(PropertyName="Third", ColumnId="Third_Id", PropertyType="Third")]
        [DbIgnore()]
        public Third Third
        {
            get {
                // This getter passes true to Bind, while Agent passes false; the Third setter
                // passes the same true to Set.
                return this.Bind(ref this._third, this.Third_Id, true, Names.Third);
            }
            set {
                // The lambda writes the new object's id into Third_Id, which keeps the mandatory
                // Third_Id field in step with the object.
                this.Set(ref this._third, value, ((p) => 
                        {
                            this.Third_Id = p;
                        }), true, Names.Third);
            }
        }
        
        [MetaInfo(PropertyName="Agent", ColumnId="Agent_Id", PropertyType="Agent")]
        [DbIgnore()]
        public Agent Agent
        {
            get {
                // Bound from Agent_Id with a false flag. Agent is not listed in MandatoryField or
                // GetMappings, so an empty Agent_Id is not flagged as missing by this class.
                return this.Bind(ref this._agent, this.Agent_Id, false, Names.Agent);
            }
            set {
                this.Set(ref this._agent, value, ((p) => 
                        {
                            this.Agent_Id = p;
                        }), false, Names.Agent);
            }
        }
        
        /// <summary>
        /// Built anew on each read; Third_Id is listed as a Guid with "Third" as its third
        /// argument, and Code as a string with an empty one.
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField
        {
            get {
                return new List<MandatoryField>(new MandatoryField[] {
                                new MandatoryField("Third_Id", typeof(System.Guid), "Third"),
                                new MandatoryField("Code", typeof(string), "")});
            }
        }
        
        /// <summary>
        /// Copies sixteen members, including Id, so the copy refers to the same record. Folder_Id
        /// is read through its getter, so a loaded folder's Id wins over the stored one.
        /// </summary>
        public Prospect CloneObject()
        {
            return new Prospect() {
                    Id = this.Id, 
                    Version = this.Version, 
                    Modified = this.Modified, 
                    ModifiedBy = this.ModifiedBy, 
                    Created = this.Created, 
                    CreatedBy = this.CreatedBy, 
                    Folder_Id = this.Folder_Id, 
                    Third_Id = this.Third_Id, 
                    Agent_Id = this.Agent_Id, 
                    Code = this.Code, 
                    IsHidden = this.IsHidden, 
                    IsTemplate = this.IsTemplate, 
                    IsLocked = this.IsLocked, 
                    MemoType = this.MemoType, 
                    Memo = this.Memo, 
                    VatApplicable = this.VatApplicable};
        }
        
        /// <summary>
        /// Builds three join descriptions, Folder_Id, Third_Id and Agent_Id, each matched to the
        /// target's Id and returning its Code. GetSubCode then turns them, with this record's Id,
        /// into the dictionary.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> list_prop;
            list_prop = new List<SubPropertyInfo>();
            SubPropertyInfo spi;
            spi = new SubPropertyInfo();
            // Folder.Names names the Folder type's nested class here, not the Folder property, by
            // C#'s rule for a member named like its type; Third.Names and Agent.Names below
            // resolve the same way.
            spi.FieldReturn = Folder.Names.Code;
            spi.ObjectPropertyType = typeof(Folder);
            spi.PropertyReferenceFrom = Prospect.Names.Folder_Id;
            spi.PropertyReferenceTo = "Id";
            spi.PropertyName = "Folder";
            list_prop.Add(spi);
            SubPropertyInfo spithird;
            spithird = new SubPropertyInfo();
            spithird.FieldReturn = Third.Names.Code;
            spithird.ObjectPropertyType = typeof(Third);
            spithird.PropertyReferenceFrom = Prospect.Names.Third_Id;
            spithird.PropertyReferenceTo = "Id";
            spithird.PropertyName = "Third";
            list_prop.Add(spithird);
            SubPropertyInfo spiagent;
            spiagent = new SubPropertyInfo();
            spiagent.FieldReturn = Agent.Names.Code;
            spiagent.ObjectPropertyType = typeof(Agent);
            spiagent.PropertyReferenceFrom = Prospect.Names.Agent_Id;
            spiagent.PropertyReferenceTo = "Id";
            spiagent.PropertyName = "Agent";
            list_prop.Add(spiagent);
            // The order of entries in list_prop follows Folder, Third, Agent.
            return this.GetSubCode<Prospect>(this.Id, list_prop);
        }
    }
}
