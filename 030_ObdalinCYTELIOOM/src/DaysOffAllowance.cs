/*
 * Defines a stored entity that holds a yearly days-off amount (DaysOffInYear), extra days, a memo
 * and an open flag, and links to a DaysOff record through DaysOff_Id. Every setter goes through
 * the base SetProperty with a key from the nested Names class, so those strings must stay equal to
 * the property names. The DaysOff object is a cached field that is read with Bind and written with
 * Set. Name also has a localized read through GetLocalizedValue. CloneObject and GetSubCodes work
 * from the stored ids, not from loaded objects.
 */
namespace Obdalin.CYTELIO.OM
{
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Obdalin;
    
    /// <summary>
    /// Besides its version and audit fields, the class reports Name as its only localized property
    /// and Code as its only mandatory field.
    /// </summary>
    public class DaysOffAllowance : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, ILocalized, ILocReporting, ILocalizable
    {
        #region "User code"
		
		#endregion

        #region "Code generated"
        #region Override default property values for new object
        
        #endregion
        #region BASE Properties

        /// <summary>
        /// Version, Modified, ModifiedBy, Created and CreatedBy make up the audit block. Each
        /// setter passes its field by ref with its Names key, so a new audit property needs a
        /// matching Names entry.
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

        private string _code;
        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value); }
        }

        private string _name;
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        private System.Guid _daysOff_Id;
        public virtual System.Guid DaysOff_Id
        {
            get { return _daysOff_Id; }
            set { SetProperty(ref _daysOff_Id, Names.DaysOff_Id, value); }
        }

        /// <summary>
        /// Decimal, so fractional amounts such as 12.5 days fit. DaysExtra uses the same type, and
        /// neither value is range-checked here.
        /// </summary>
        private decimal _daysOffInYear;
        public virtual decimal DaysOffInYear
        {
            get { return _daysOffInYear; }
            set { SetProperty(ref _daysOffInYear, Names.DaysOffInYear, value); }
        }

        private decimal _daysExtra;
        public virtual decimal DaysExtra
        {
            get { return _daysExtra; }
            set { SetProperty(ref _daysExtra, Names.DaysExtra, value); }
        }

        private string _memo;
        public virtual string Memo
        {
            get { return _memo; }
            set { SetProperty(ref _memo, Names.Memo, value); }
        }

        private short _memoType;
        public virtual short MemoType
        {
            get { return _memoType; }
            set { SetProperty(ref _memoType, Names.MemoType, value); }
        }

        private bool _isOpen;
        public virtual bool IsOpen
        {
            get { return _isOpen; }
            set { SetProperty(ref _isOpen, Names.IsOpen, value); }
        }

        #endregion


        #region static localized data

        /// <summary>
        /// A new array is built on each read, so a caller that changes it does not affect other
        /// readers. Its one entry pairs with the one entry of LocalizedColumns.
        /// </summary>
        public virtual string[] LocalizedProperties
        {
            get { return new string[] {Names.Name};}
        }

        public virtual string[] LocalizedColumns
        {
            get { return new string[] {LocData.Names.Name};}
        }

        #endregion

        /// <summary>
        /// Rebuilt on each read. Code has an empty third argument, as plain columns do in the other
        /// classes here, while foreign-key fields pass the name of their related property.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField("Code", typeof(string), "") }; } }
		
        #region unmapped properties

        /// <summary>
        /// Not stored. Each read calls GetLocalizedValue with the Name key and the stored Name
        /// value, and nothing is cached here.
        /// </summary>
        [DbIgnore]
        public string NameLocalized
        {
            get { return GetLocalizedValue(Names.Name, Name); }
        }

        /// <summary>
        /// Cached DaysOff object. Bind receives it by ref together with DaysOff_Id. The setter
        /// hands Set a lambda that assigns DaysOff_Id, which is the route by which an assigned
        /// object's id can reach the stored column.
        /// </summary>
        private DaysOff _daysOff;
        [DbIgnore]
        [MetaInfo(PropertyName = "DaysOff", ColumnId = "DaysOff_Id", PropertyType = "DaysOff")]
        public DaysOff DaysOff
        {
            get { return Bind(ref _daysOff, DaysOff_Id, false, Names.DaysOff); }
            set { Set(ref _daysOff, value, p => DaysOff_Id = p, false, Names.DaysOff); }
        }
        #endregion
        #region Clone And Static Names

        /// <summary>
        /// Copies Id and every stored column into a new instance through the property setters. The
        /// cached _daysOff is not copied, so the clone reaches its DaysOff only through Bind on the
        /// copied DaysOff_Id.
        /// </summary>
        public DaysOffAllowance CloneObject()
        {
          return new DaysOffAllowance()
          {
            Id = Id
            , Version = Version
            , Modified = Modified
            , ModifiedBy = ModifiedBy
            , Created = Created
            , CreatedBy = CreatedBy
            , Code = Code
            , Name = Name
            , DaysOff_Id = DaysOff_Id
            , DaysOffInYear = DaysOffInYear
            , DaysExtra = DaysExtra
            , Memo = Memo
            , MemoType = MemoType
            , IsOpen = IsOpen
          };
        }


        /// <summary>
        /// Describes one lookup: match this row's DaysOff_Id against DaysOff.Id and return that
        /// record's Code, labelled with the DaysOff property name. GetSubCode then runs the list
        /// for this Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> fields = new List<SubPropertyInfo>();
            SubPropertyInfo f = new SubPropertyInfo();
            f.FieldReturn = Obdalin.CYTELIO.OM.DaysOff.Names.Code;
            f.ObjectPropertyType = typeof(DaysOff); 
            f.PropertyReferenceFrom = Names.DaysOff_Id;
            f.PropertyReferenceTo = "Id";
            f.PropertyName = Names.DaysOff;
            fields.Add(f);
            
            return GetSubCode<DaysOffAllowance>(Id, fields);
        }
        

        #endregion
        
        /// <summary>
        /// Each getter returns a literal equal to its member's name. These keys are what
        /// SetProperty, Bind and SubPropertyInfo receive, so they must be renamed together with the
        /// properties.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version";} }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy";} }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Code { get { return "Code";} }
            public static string Name { get { return "Name"; } }
            public static string DaysOff_Id { get { return "DaysOff_Id"; } }
            public static string DaysOffInYear { get { return "DaysOffInYear"; } }
            public static string DaysExtra { get { return "DaysExtra"; } }
            public static string Memo { get { return "Memo"; } }
            public static string MemoType { get { return "MemoType"; } }
            public static string IsOpen { get { return "IsOpen"; } }
            public static string DaysOff { get { return "DaysOff"; } }
            public static string Localized { get { return "Localized"; } }
            public static string NameLocalized { get { return "NameLocalized"; } }
        }
        #endregion
    }
}
