/*
 * Agent is a persisted record holding an agent's code, commission rate, audit stamps, lock, hidden
 * and memo flags, and the ids of its folder, contact and user. Every stored property routes its
 * writes through BaseOM's SetProperty, keyed by a string from the nested Names class. Folder and
 * Contact are object references resolved lazily from their ids, and assigning them writes the
 * matching id back through a callback. MandatoryField, CloneObject and GetSubCodes describe, copy
 * and derive codes from these same stored fields.
 */
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM.Logistics
{

    public class Agent : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, IHasLock
    {


        #region Properties

        /// <summary>
        /// Backing fields; each setter passes its field by ref to SetProperty together with the
        /// matching Names string, so a renamed property needs its Names entry renamed too.
        /// </summary>
        private int _version;
        private System.Nullable<System.DateTime> _modified;
        private System.Guid _modifiedBy;
        private System.Nullable<System.DateTime> _created;
        private System.Guid _createdBy;
        /// <summary>
        /// Read directly by the Folder getter and by Folder_Id only while _folder is null, so once
        /// a Folder object is cached this raw value is no longer what callers see.
        /// </summary>
        private System.Guid _folder_Id;
        private System.Guid _contact_Id;
        private string _code;
        private decimal _comissionRate;
        private bool _isLocked;
        private bool _isHidden;
        private MemoType _memoType;
        private string _memo;
        private System.Guid _user_Id;
        /// <summary>
        /// Caches for the resolved reference objects, filled by the Folder and Contact getters or
        /// setters.
        /// </summary>
        private Folder _folder;
        private Contact _contact;

        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value);}
        }

        public virtual System.Nullable<System.DateTime> Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value);}
        }

        public virtual System.Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value);}
        }

        public virtual System.Nullable<System.DateTime> Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value);}
        }

        public virtual System.Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value);}
        }

        public virtual System.Guid Folder_Id
        {
            // Resolves from the cached Folder object when one is held.
            get { return _folder == null ? _folder_Id : _folder.Id; }
            // Writes only _folder_Id, while the getter prefers a cached _folder. For example, if
            // _folder.Id is A and Folder_Id is set to B, the getter still returns A.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value);}
        }

        public virtual System.Guid Contact_Id
        {
            get { return _contact_Id; }
            set { SetProperty(ref _contact_Id, Names.Contact_Id, value);}
        }

        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value);}
        }

        public virtual decimal ComissionRate
        {
            get { return _comissionRate; }
            set { SetProperty(ref _comissionRate, Names.ComissionRate, value);}
        }

        public virtual bool IsLocked
        {
            get { return _isLocked; }
            set { SetProperty(ref _isLocked, Names.IsLocked, value);}
        }

        public virtual bool IsHidden
        {
            get { return _isHidden; }
            set { SetProperty(ref _isHidden, Names.IsHidden, value);}
        }

        public virtual MemoType MemoType
        {
            get { return _memoType; }
            set { SetProperty(ref _memoType, Names.MemoType, value);}
        }

        public virtual string Memo
        {
            get { return _memo; }
            set { SetProperty(ref _memo, Names.Memo, value);}
        }

        public virtual System.Guid User_Id
        {
            get { return _user_Id; }
            set { SetProperty(ref _user_Id, Names.User_Id, value);}
        }

        #endregion

        #region Mandatory Fields

        /// <summary>
        /// A fresh list is built on every read, so changes made to the returned list are not kept.
        /// The literal names must match Names.Contact_Id and Names.Code. Folder_Id is not required.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>()
                {
                    new MandatoryField("Contact_Id", typeof(System.Guid),nameof(Contact)),
                    new MandatoryField("Code", typeof(string)),
                };
            }
        }

        #endregion

        #region Object References
        
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
            get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); }
            // The lambda lets Set push the new object's Guid into Folder_Id, so the stored id
            // follows the assigned Folder. The setter is internal, unlike Contact's.
            internal set { this.Set(ref _folder, value, (p) => Folder_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Contact", ColumnId = "Contact_Id", PropertyType = "Contact")]
        public Contact Contact
        {
            // Binds from Contact_Id, whose getter returns the raw field; unlike Folder_Id, it
            // never consults the cached object.
            get { return this.Bind(ref _contact, Contact_Id); }

            // Public setter; the callback keeps Contact_Id in step with the assigned Contact.
            set { this.Set(ref _contact, value, (p) => Contact_Id = p); }
        }
        #endregion

        #region Clone

        /// <summary>
        /// Copies only the stored fields; cached Folder and Contact objects are not carried over.
        /// Folder_Id is copied through its getter, so the clone gets a held Folder object's Id.
        /// </summary>
        public Agent CloneObject()
        {
            // The object initializer runs each setter in the order listed, so every copied value
            // goes through SetProperty on the new instance. Folder_Id's internal setter is
            // reachable here because the code is in the same class.
            return new Agent
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Contact_Id = this.Contact_Id,
                Code = this.Code,
                ComissionRate = this.ComissionRate,
                IsLocked = this.IsLocked,
                IsHidden = this.IsHidden,
                MemoType = this.MemoType,
                Memo = this.Memo,
                User_Id = this.User_Id
            };
        }

        #endregion

        #region SubCodes

        public override IDictionary<string, string> GetSubCodes()
        {
            
            // A single lookup: follow this Agent's Folder_Id to a Folder's Id and return that
            // Folder's Code.
            var subpropertylist = new List<SubPropertyInfo>()
            {
                new SubPropertyInfo
                {
                    // This reads the Folder property, so the getter runs here and resolves _folder
                    // before the sub code is resolved.
                    FieldReturn = Folder.Names.Code,
                    ObjectPropertyType = typeof(Folder),
                    PropertyReferenceFrom = Agent.Names.Folder_Id,
                    PropertyReferenceTo = "Id",
                    PropertyName = nameof(Folder),
                },
                
            } ;
            // The generic argument and this.Id identify which record the lookups in
            // subpropertylist start from.
            return this.GetSubCode<Agent>(this.Id, subpropertylist);

        }

        #endregion

        #region Names Class

        /// <summary>
        /// String keys used by the setters and by GetSubCodes; each value equals its property name,
        /// including the ComissionRate spelling, so the strings must stay identical to the property
        /// and column names they refer to.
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
			public static string Contact_Id { get { return "Contact_Id"; } }
			public static string Code { get { return "Code"; } }
			public static string ComissionRate { get { return "ComissionRate"; } }
			public static string IsLocked { get { return "IsLocked"; } }
			public static string IsHidden { get { return "IsHidden"; } }
			public static string MemoType { get { return "MemoType"; } }
			public static string Memo { get { return "Memo"; } }
			public static string User_Id { get { return "User_Id"; } }
			public static string Folder { get { return "Folder"; } }
			public static string Contact { get { return "Contact"; } }
        }
        #endregion
    }
}
