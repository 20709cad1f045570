using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Analytical accounting dimension.
    /// </summary>
    public class ALDimension : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, IHasLock, ILocalized, ILocReporting, ILocalizable
    {
      #region Fields
        private int _version;
        private Nullable<DateTime> _modified;
        private Guid _modifiedBy;
        private Nullable<DateTime> _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Nullable<int> _order;
        private string _code;
        private string _name;
        private ALDimensionType _type;
        private Nullable<int> _minimumLength;
        private Nullable<int> _length;
        private Nullable<int> _decimal;
        private bool _isLocked;
        private bool _isHidden;
        private MemoType _memoType;
        private string _memo;
        private Nullable<int> _subType;
        private Folder _folder;
        private IList<ALAccount> _aLAccounts;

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
        /// Order index to sort dimensions
        /// </summary>
        public static string Order { get { return "Order"; } }
        /// <summary>
        /// Dimension code
        /// </summary>
        public static string Code { get { return "Code"; } }
        /// <summary>
        /// Dimension name
        /// </summary>
        public static string Name { get { return "Name"; } }
        /// <summary>
        /// Search criteria: 1=range,
        /// 2=starts from min length
        /// </summary>
        public static string Type { get { return "Type"; } }
        /// <summary>
        /// Minimum length in search
        /// </summary>
        public static string MinimumLength { get { return "MinimumLength"; } }
        /// <summary>
        /// Length
        /// </summary>
        public static string Length { get { return "Length"; } }
        /// <summary>
        /// Total number of decimals
        /// </summary>
        public static string Decimal { get { return "Decimal"; } }
        /// <summary>
        /// Locked for modifications
        /// </summary>
        public static string IsLocked { get { return "IsLocked"; } }
        /// <summary>
        /// Not visible
        /// </summary>
        public static string IsHidden { get { return "IsHidden"; } }
        /// <summary>
        /// Reference to the memo content type
        /// </summary>
        public static string MemoType { get { return "MemoType"; } }
        /// <summary>
        /// Notes about the Dimension
        /// </summary>
        public static string Memo { get { return "Memo"; } }
        /// <summary>
        /// Reference to the SubType of the Dimension.
        /// </summary>
        public static string SubType { get { return "SubType"; } }
       /// <summary>
       /// Resolve Folder
       /// </summary>
        public static string Folder { get { return "Folder"; } }
        /// <summary>
        /// Get list of ALAccounts where ALDimension_Id=this.Id
        /// </summary>
        public static string ALAccounts { get { return "ALAccounts"; } }
        /// <summary>
        /// Localized
        /// </summary>
        public static string Localized { get { return "Localized"; } }
        /// <summary>
        /// Localized NameLocalized property
        /// </summary>
        public static string NameLocalized { get { return "NameLocalized"; } }
       }
       #endregion

       #region Constructors

        /// <summary>
        /// Parameterless constructor; every field keeps its default until the data layer or a
        /// caller assigns it through the property setters.
        /// </summary>
        public ALDimension()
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
                // Every setter goes through SetProperty with the matching Names key, so change
                // tracking sees the column name that the descriptor publishes.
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
                // While no Folder object is cached, the stored column value is returned. Once the
                // Folder getter has run, the cached object's Id wins over the stored column.
                if (_folder == null)
                {
                    return _folder_Id;
                } 
                return _folder.Id;
            }            
            // Internal setter: only code in this assembly, such as CloneObject or the Folder
            // setter callback, can move the record to another folder.
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);                
            }
        }

        /// <summary>
        /// Order index to sort dimensions
        /// </summary>
        public virtual Nullable<int> Order
        {
            get { return _order; }
            set
            {
                SetProperty(ref _order, Names.Order, value);
            }
        }

        /// <summary>
        /// Dimension code
        /// </summary>
        public virtual string Code
        {
            get { return _code; }
            set
            {
                // Code is a mandatory field, but the setter still accepts null or empty values.
                // The check runs against the MandatoryField list, not here.
                SetProperty(ref _code, Names.Code, value);
            }
        }

        /// <summary>
        /// Dimension name
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, Names.Name, value);
            }
        }

        /// <summary>
        /// Search criteria: 1=range,
        /// 2=starts from min length
        /// </summary>
        public virtual ALDimensionType Type
        {
            get { return _type; }
            set
            {
                // Type is listed as mandatory. Because it is an enum, an unset instance still
                // holds the enum's default value rather than null.
                SetProperty(ref _type, Names.Type, value);
            }
        }

        /// <summary>
        /// Minimum length in search
        /// </summary>
        public virtual Nullable<int> MinimumLength
        {
            get { return _minimumLength; }
            set
            {
                // MinimumLength, Length and Decimal are nullable, so they store "not set"
                // separately from zero. No range check is made here.
                SetProperty(ref _minimumLength, Names.MinimumLength, value);
            }
        }

        /// <summary>
        /// Length
        /// </summary>
        public virtual Nullable<int> Length
        {
            get { return _length; }
            set
            {
                SetProperty(ref _length, Names.Length, value);
            }
        }

        /// <summary>
        /// Total number of decimals
        /// </summary>
        public virtual Nullable<int> Decimal
        {
            get { return _decimal; }
            set
            {
                SetProperty(ref _decimal, Names.Decimal, value);
            }
        }

        /// <summary>
        /// Locked for modifications
        /// </summary>
        public virtual bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                SetProperty(ref _isLocked, Names.IsLocked, value);
            }
        }

        /// <summary>
        /// Not visible
        /// </summary>
        public virtual bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                SetProperty(ref _isHidden, Names.IsHidden, value);
            }
        }
        
        /// <summary>
        /// Reference to the memo content type
        /// </summary>
        public virtual MemoType MemoType
        {
            get
            {
                return _memoType ;
            }
            set
            {
               
                    // The value is stored unchanged. Nothing ties MemoType to the Memo content at
                    // this point.
                    SetProperty(ref _memoType, Names.MemoType, value);
            }
        }

        /// <summary>
        /// Notes about the Dimension
        /// </summary>
        public virtual string Memo
        {
            get { return _memo; }
            set
            {
                SetProperty(ref _memo, Names.Memo, value);
            }
        }

        /// <summary>
        /// Reference to the SubType of the Dimension.
        /// </summary>
        public virtual Nullable<int> SubType
        {
            get { return _subType; }
            set
            {
                SetProperty(ref _subType, Names.SubType, value);
            }
        }

        /// <summary>
        /// Gets the properties that can be localized.
        /// </summary>
        public virtual string[] LocalizedProperties { get { return new string[] { Names.Name }; } }
        /// <summary>
        /// Gets the columns which hold localized data.
        /// </summary>
        public virtual string[] LocalizedColumns { get { return new string[] { LocData.Names.Name }; } }
        

        #endregion

      #region Mandatory
        /// <summary>
        /// Gets the mandatory fields for the instance.
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { {new MandatoryField(Names.Code, typeof(string), "") },{new MandatoryField(Names.Type, typeof(ALDimensionType), "") } }; } }
      #endregion
      #region Non Managed
        /// <summary>
        /// Get localized property
        /// </summary>
        [DbIgnore()]
        public string NameLocalized { get { return GetLocalizedValue(Names.Name, this.Name); } }
        /// <summary>
        /// Resolved object reference from property
        /// </summary>
        [ObdaLinSerializeIgnore()]
        [DbIgnore()]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            // A read resolves the local folder only when Folder_Id is empty or already names it;
            // otherwise no folder is cached and Folder_Id keeps the stored column value.
            get
            {
                if (_folder == null || _folder.Id != _folder_Id)
                {
                    Folder local = DataProviderUtilities.GetLocalFolder();
                    _folder = (_folder_Id == Guid.Empty || (local != null && local.Id == _folder_Id)) ? local : null;
                }
                return _folder;
            }            
            internal set
            {
                // Assigning a folder also writes its Id into Folder_Id through the callback, so
                // the object reference and the column stay aligned.
                Set(ref _folder, value, p => { Folder_Id = p; }, false, Names.Folder);
            }
        }

        /// <summary>
        /// Get list of ALAccount where ALDimension_Id=this.Id
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "ALAccounts", IsList = true, PropertyType = "ALAccount", ReferenceColumn = "ALDimension_Id", ColumnId = "Id")]
        public virtual IList<ALAccount> ALAccounts
        {
            get
            {
                // Loads the ALAccount rows whose ALDimension_Id equals this Id into the backing
                // field on demand. For an unsaved dimension, the query runs with whatever Id it
                // currently holds.
                return BindList(ref _aLAccounts, ALAccount.Names.ALDimension_Id, Id, false, null, Names.ALAccounts);
            }
            set
            {
                // Replaces the whole child list through SetList under the ALAccounts name;
                // individual items are not merged.
                SetList(ref _aLAccounts, value, false, Names.ALAccounts); 
            }
        }


        #endregion
      #region Clone
        /// <summary>
        /// Clone the ALDimension object.
        /// </summary>
        /// <returns></returns>
        public ALDimension CloneObject()
        {
            // Copies scalar columns only, including Id, so the clone refers to the same record.
            // Cached Folder and ALAccounts are not carried over and will load again on access.
            return new ALDimension()
            {Id = this.Id, Version = this.Version, Modified = this.Modified, ModifiedBy = this.ModifiedBy, Created = this.Created, CreatedBy = this.CreatedBy, Folder_Id = this.Folder_Id, Order = this.Order, Code = this.Code, Name = this.Name, Type = this.Type, MinimumLength = this.MinimumLength, Length = this.Length, Decimal = this.Decimal, IsLocked = this.IsLocked, IsHidden = this.IsHidden, MemoType = this.MemoType, Memo = this.Memo, SubType = this.SubType};
        }
      #endregion


        /// <summary>
        /// Returns the SubCodes for this object as a dictionary.
        /// </summary>
        /// <returns>Dictionary of SubCodes</returns>
        public override IDictionary<string, string> GetSubCodes()
        {
            // Describes how to turn each foreign key into a readable code. Here Folder_Id is
            // joined to Folder.Id and yields the folder's Code under the key "Folder".
            List<SubPropertyInfo> subPInfo = new List<SubPropertyInfo>();
            SubPropertyInfo SubInfo = new SubPropertyInfo();
            SubInfo.FieldReturn = Folder.Names.Code;
            SubInfo.ObjectPropertyType = typeof(Folder);
            SubInfo.PropertyReferenceFrom = ALDimension.Names.Folder_Id;
            SubInfo.PropertyReferenceTo = "Id";
            SubInfo.PropertyName = "Folder";
            subPInfo.Add(SubInfo);

            // Base helper resolves the listed references for this Id and returns them as a
            // name-to-code dictionary.
            return GetSubCode<ALDimension>(Id, subPInfo);
        }
    }
}
