using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Analytical sub-account
    /// </summary>
    public class ALSubAccount : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
      #region Fields
        private int _version;
        private Nullable<DateTime> _modified;
        private Guid _modifiedBy;
        private Nullable<DateTime> _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _parentALAccount_Id;
        private Guid _aLAccount_Id;
        private decimal _percentage;
        private Nullable<decimal> _unit;
        private Folder _folder;
        private ALAccount _parentALAccount;
        private ALAccount _aLAccount;

       /// <summary>
       /// Descriptor containing information about the model
       /// </summary>
       public class Names
       {
        /// <summary>
        /// Identity for this object.
        /// </summary>
        public static string Id { get { return "Id"; } }
       /// <summary>
       /// Managed column
       /// </summary>
        public static string Version { get { return "Version"; } }
       /// <summary>
       /// Managed column
       /// </summary>
        public static string Modified { get { return "Modified"; } }
       /// <summary>
       /// Managed column
       /// </summary>
        public static string ModifiedBy { get { return "ModifiedBy"; } }
       /// <summary>
       /// Managed column
       /// </summary>
        public static string Created { get { return "Created"; } }
       /// <summary>
       /// Managed column
       /// </summary>
        public static string CreatedBy { get { return "CreatedBy"; } }
       /// <summary>
       /// Managed column
       /// </summary>
        public static string Folder_Id { get { return "Folder_Id"; } }
        /// <summary>
        /// Reference to ALAccount parent object.
        /// </summary>
        public static string ParentALAccount_Id { get { return "ParentALAccount_Id"; } }
        /// <summary>
        /// Reference to ALAccount object.
        /// </summary>
        public static string ALAccount_Id { get { return "ALAccount_Id"; } }
        /// <summary>
        /// Percentage of affectation
        /// </summary>
        public static string Percentage { get { return "Percentage"; } }
        /// <summary>
        /// Unit.
        /// </summary>
        public static string Unit { get { return "Unit"; } }
       /// <summary>
       /// Resolve Folder
       /// </summary>
        public static string Folder { get { return "Folder"; } }
       /// <summary>
       /// Resolve ParentALAccount
       /// </summary>
        public static string ParentALAccount { get { return "ParentALAccount"; } }
       /// <summary>
       /// Resolve ALAccount
       /// </summary>
        public static string ALAccount { get { return "ALAccount"; } }
       }
       #endregion

       #region Constructors

        /// <summary>
        /// Parameterless constructor; Percentage starts at 0 and both account keys start at
        /// Guid.Empty.
        /// </summary>
        public ALSubAccount()
          : base()
        {
          
        }

      #endregion 

      #region Public Properties
        /// <summary>
        /// Managed column
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            set
            {
                SetProperty(ref _version, Names.Version, value);
            }
        }

        /// <summary>
        /// Managed column
        /// </summary>
        public virtual Nullable<DateTime> Modified
        {
            get { return _modified; }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        /// <summary>
        /// Managed column
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        /// <summary>
        /// Managed column
        /// </summary>
        public virtual Nullable<DateTime> Created
        {
            get { return _created; }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        /// <summary>
        /// Managed column
        /// </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        /// <summary>
        /// Managed column
        /// </summary>
        public virtual Guid Folder_Id
        {
            get
            {
                // The stored folder column is used until the Folder getter caches a folder. After
                // that, the folder's Id is returned.
                if (_folder == null)
                {
                    return _folder_Id;
                } 
                return _folder.Id;
            }            
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);                
            }
        }

        /// <summary>
        /// Reference to ALAccount parent object.
        /// </summary>
        public virtual Guid ParentALAccount_Id
        {
            get { return _parentALAccount_Id; }
            set
            {
                // Mandatory. This key is the account being split into sub-accounts.
                SetProperty(ref _parentALAccount_Id, Names.ParentALAccount_Id, value);
            }
        }

        /// <summary>
        /// Reference to ALAccount object.
        /// </summary>
        public virtual Guid ALAccount_Id
        {
            get { return _aLAccount_Id; }
            set
            {
                // Mandatory. This key is the sub-account that receives a share of the parent.
                SetProperty(ref _aLAccount_Id, Names.ALAccount_Id, value);
            }
        }

        /// <summary>
        /// Percentage of affectation
        /// </summary>
        public virtual decimal Percentage
        {
            get { return _percentage; }
            set
            {
                // Unlike the template booking line, this value is a non-nullable decimal, so a
                // missing percentage reads as 0. No check keeps it in range or makes sibling rows
                // add up to 100.
                SetProperty(ref _percentage, Names.Percentage, value);
            }
        }

        /// <summary>
        /// Unit.
        /// </summary>
        public virtual Nullable<decimal> Unit
        {
            get { return _unit; }
            set
            {
                // Nullable, unlike Percentage, so leaving it unset is possible.
                SetProperty(ref _unit, Names.Unit, value);
            }
        }
        

        #endregion

      #region Mandatory
        /// <summary>
        /// Gets the mandatory fields for the instance.
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { {new MandatoryField(Names.ParentALAccount_Id, typeof(Guid), Names.ParentALAccount) },{new MandatoryField(Names.ALAccount_Id, typeof(Guid), Names.ALAccount) } }; } }
      #endregion
      #region Non Managed
        /// <summary>
        /// Resolved object reference from property
        /// </summary>
        [ObdaLinSerializeIgnore()]
        [DbIgnore()]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                return _folder ?? Bind(ref _folder, _folder_Id);
            }            
            internal set
            {
                Set(ref _folder, value, p => { Folder_Id = p; }, false, Names.Folder);
            }
        }

        /// <summary>
        /// Resolved object reference from property
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "ParentALAccount", ColumnId = "ParentALAccount_Id", PropertyType = "ALAccount")]
        public ALAccount ParentALAccount
        {
            get
            {
                // Parent and child accounts are cached separately, so changing one key never
                // affects the other binding.
                return Bind(ref _parentALAccount, ParentALAccount_Id, false, Names.ParentALAccount);
            }
            set
            {
                Set(ref _parentALAccount, value, p => { ParentALAccount_Id = p; }, false, Names.ParentALAccount);
            }
        }

        /// <summary>
        /// Resolved object reference from property
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "ALAccount", ColumnId = "ALAccount_Id", PropertyType = "ALAccount")]
        public ALAccount ALAccount
        {
            get
            {
                return Bind(ref _aLAccount, ALAccount_Id, false, Names.ALAccount);
            }
            set
            {
                Set(ref _aLAccount, value, p => { ALAccount_Id = p; }, false, Names.ALAccount);
            }
        }


        #endregion
      #region Clone
        /// <summary>
        /// Clone the ALSubAccount object.
        /// </summary>
        /// <returns></returns>
        public ALSubAccount CloneObject()
        {
            // Copies every column including Unit and Id. Cached account and folder objects are
            // left out.
            return new ALSubAccount()
            {Id = this.Id, Version = this.Version, Modified = this.Modified, ModifiedBy = this.ModifiedBy, Created = this.Created, CreatedBy = this.CreatedBy, Folder_Id = this.Folder_Id, ParentALAccount_Id = this.ParentALAccount_Id, ALAccount_Id = this.ALAccount_Id, Percentage = this.Percentage, Unit = this.Unit};
        }
      #endregion


        /// <summary>
        /// Returns the SubCodes for this object as a dictionary.
        /// </summary>
        /// <returns>Dictionary of SubCodes</returns>
        public override IDictionary<string, string> GetSubCodes()
        {
            // Builds three lookups: the folder Code, and the Code of each of the two accounts.
            List<SubPropertyInfo> subPInfo = new List<SubPropertyInfo>();
            SubPropertyInfo SubInfo = new SubPropertyInfo();
            SubInfo.FieldReturn = Folder.Names.Code;
            SubInfo.ObjectPropertyType = typeof(Folder);
            SubInfo.PropertyReferenceFrom = ALSubAccount.Names.Folder_Id;
            SubInfo.PropertyReferenceTo = "Id";
            SubInfo.PropertyName = "Folder";
            subPInfo.Add(SubInfo);
            SubInfo = new SubPropertyInfo();
            SubInfo.FieldReturn = ALAccount.Names.Code;
            SubInfo.ObjectPropertyType = typeof(ALAccount);
            SubInfo.PropertyReferenceFrom = ALSubAccount.Names.ParentALAccount_Id;
            SubInfo.PropertyReferenceTo = "Id";
            SubInfo.PropertyName = "ParentALAccount";
            subPInfo.Add(SubInfo);
            // Same target type as the parent entry. Keys stay distinct only because PropertyName
            // differs.
            SubInfo = new SubPropertyInfo();
            SubInfo.FieldReturn = ALAccount.Names.Code;
            SubInfo.ObjectPropertyType = typeof(ALAccount);
            SubInfo.PropertyReferenceFrom = ALSubAccount.Names.ALAccount_Id;
            SubInfo.PropertyReferenceTo = "Id";
            SubInfo.PropertyName = "ALAccount";
            subPInfo.Add(SubInfo);

            // Returns the resolved codes keyed by PropertyName for this sub-account's Id.
            return GetSubCode<ALSubAccount>(Id, subPInfo);
        }
    }
}
