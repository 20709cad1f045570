/*
 * Defines a row that gives an EfffSocMapping a Name in one Language, linked through EfffMapping_Id
 * and Language_Id. Setters pass through SetProperty with Names keys. Both linked objects are
 * cached fields, read with Bind and written with Set, whose lambdas assign the matching id. All
 * three entity columns are mandatory. CloneObject copies stored columns only, and GetSubCodes
 * resolves the language's Code.
 */
namespace Obdalin.CYTELIO.OM
{
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using Obdalin;
    
    #pragma warning disable 162
    /// <summary>
    /// Carries version and audit fields but no code or localization interface of its own.
    /// </summary>
    public class EfffSocName : BaseOM, IHasId, IVersionOM, IAuditLog
    { 
        #region "User code"
		
		#endregion

        #region "Code generated"
        #region Override default property values for new object
        
        #endregion
        #region BASE Properties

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
        /// Together with Language_Id, this identifies the mapping that the name belongs to. Both
        /// ids are listed in MandatoryField.
        /// </summary>
        private System.Guid _efffMapping_Id;
        public virtual System.Guid EfffMapping_Id
        {
            get { return _efffMapping_Id; }
            set { SetProperty(ref _efffMapping_Id, Names.EfffMapping_Id, value); }
        }

        private System.Guid _language_Id;
        public virtual System.Guid Language_Id
        {
            get { return _language_Id; }
            set { SetProperty(ref _language_Id, Names.Language_Id, value); }
        }

        private string _name;
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        #endregion

        /// <summary>
        /// A new list on each read. The two ids pass their navigation property name as the third
        /// argument, while Name, a plain string, passes an empty one.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() {new MandatoryField("EfffMapping_Id", typeof(System.Guid), "EfffMapping") , new MandatoryField("Language_Id", typeof(System.Guid), "Language") , new MandatoryField("Name", typeof(string), "") }; } }
		
         #region "unmapped properties"
        /// <summary>
        /// Cached mapping object. Bind receives it by ref with EfffMapping_Id, and Set is handed a
        /// lambda that assigns EfffMapping_Id.
        /// </summary>
        private EfffSocMapping _efffMapping;
        [DbIgnore]
        [MetaInfo(PropertyName = "EfffMapping", ColumnId = "EfffMapping_Id", PropertyType = "EfffSocMapping")]
        public EfffSocMapping EfffMapping
        {
            get { return Bind(ref _efffMapping, EfffMapping_Id, false, Names.EfffMapping);}
            set { Set(ref _efffMapping, value, p => EfffMapping_Id = p, false, Names.EfffMapping);}
        }

        /// <summary>
        /// Same pattern for the language, keyed by Names.Language and Language_Id.
        /// </summary>
        private Language _language;
        [DbIgnore]
        [MetaInfo(PropertyName = "Language", ColumnId = "Language_Id", PropertyType = "Language")]
        public Language Language
        {
            get { return Bind(ref _language, Language_Id, false, Names.Language);}
            set { Set(ref _language, value, p => Language_Id = p, false, Names.Language);}
        }
        #endregion
        #region Clone And Static Names

        /// <summary>
        /// Copies Id, the audit block, both ids and Name. The cached _efffMapping and _language are
        /// not copied, so the clone reaches them through Bind on the copied ids.
        /// </summary>
        public EfffSocName CloneObject()
            {
            return new EfffSocName()
              {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                EfffMapping_Id = EfffMapping_Id,
                Language_Id = Language_Id,
                Name = Name
            };
        }

        /// <summary>
        /// Reports one lookup: Language_Id is matched to Language.Id to return the language's Code
        /// under the Language name. The mapping link is not looked up here.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> fields = new List<SubPropertyInfo>();
            SubPropertyInfo f = new SubPropertyInfo();
            f.FieldReturn = Obdalin.CYTELIO.OM.Language.Names.Code;
            f.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Language); 
            f.PropertyReferenceFrom = Names.Language_Id;
            f.PropertyReferenceTo = "Id";
            f.PropertyName = Names.Language;
            fields.Add(f);
            
            return GetSubCode<EfffSocName>(Id, fields);
        }
  

        #endregion
        

        

        /// <summary>
        /// Keys used by SetProperty, Bind and Set. Each getter returns a literal equal to its
        /// member's name.
        /// </summary>
        public class Names {
            public static string Id {get{ return "Id"; } }
            public static string Version {get{ return "Version";} }
            public static string Modified {get{ return "Modified"; } }
            public static string ModifiedBy {get{ return "ModifiedBy";} }
            public static string Created {get{ return "Created"; } }
            public static string CreatedBy {get{ return "CreatedBy"; } }
            public static string EfffMapping_Id {get{ return "EfffMapping_Id"; } }
            public static string Language_Id {get{ return "Language_Id"; } }
            public static string Name {get{ return "Name"; } }
             public static string EfffMapping {get{ return "EfffMapping";} }
            public static string Language {get{ return "Language";} }
        }
        #endregion
    }
  #pragma warning restore 162
}
