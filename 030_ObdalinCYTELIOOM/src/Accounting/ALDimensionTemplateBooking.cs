/*
 * Holds one dimension line of a template booking: audit columns, a folder, four Guid references
 * (account, dimension, template booking, parent account), search values and two amounts. Every
 * scalar setter hands its field and its Names key to SetProperty. Each reference exists twice, as
 * a Guid column and as a cached object: getters pass the Guid to Bind, and setters pass the object
 * to Set with a callback that writes the Guid back. MandatoryField requires the dimension and
 * template booking references. GetSubCodes describes how the folder and three references map to
 * the Code of their target type, then hands those descriptors and this Id to GetSubCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Dimension of a nested template booking object.
    /// </summary>
    public class ALDimensionTemplateBooking : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
      #region Fields
        /// <summary>
        /// The version and audit fields below are plain storage; only the Folder_Id getter reads
        /// something other than its own field.
        /// </summary>
        private int _version;
        private Nullable<DateTime> _modified;
        private Guid _modifiedBy;
        private Nullable<DateTime> _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        /// <summary>
        /// Foreign-key columns. Guid.Empty is their default until a setter, a Set callback or the
        /// data layer assigns them.
        /// </summary>
        private Guid _aLAccount_Id;
        private Guid _aLDimension_Id;
        private Guid _aLTemplateBooking_Id;
        private Guid _parentALAccount_Id;
        /// <summary>
        /// Nullable search and amount values; null is kept as is, so an unset quantity differs from
        /// a zero one.
        /// </summary>
        private Nullable<DateTime> _aLDate;
        private Nullable<decimal> _aLQuantity;
        private Nullable<decimal> _unit;
        private Nullable<decimal> _percentage;
        private string _aLString;
        private Nullable<decimal> _amount;
        private Nullable<decimal> _currencyAmount;
        /// <summary>
        /// Cached objects resolved from the Guid columns above. They carry no column of their own
        /// and are not copied by CloneObject.
        /// </summary>
        private Folder _folder;
        private ALAccount _aLAccount;
        private ALDimension _aLDimension;
        private ALTemplateBooking _aLTemplateBooking;
        private ALAccount _parentALAccount;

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
        /// Reference to an ALAccount object to use
        /// </summary>
        public static string ALAccount_Id { get { return "ALAccount_Id"; } }
        /// <summary>
        /// Reference to an analytical accounting dimension object to use
        /// </summary>
        public static string ALDimension_Id { get { return "ALDimension_Id"; } }
        /// <summary>
        /// Reference to the ALTemplateBooking
        /// </summary>
        public static string ALTemplateBooking_Id { get { return "ALTemplateBooking_Id"; } }
        /// <summary>
        /// Affected analytical accounting item
        /// </summary>
        public static string ParentALAccount_Id { get { return "ParentALAccount_Id"; } }
        /// <summary>
        /// Used when searching
        /// </summary>
        public static string ALDate { get { return "ALDate"; } }
        /// <summary>
        /// Used when searching
        /// </summary>
        public static string ALQuantity { get { return "ALQuantity"; } }
        /// <summary>
        /// Used when searching
        /// </summary>
        public static string Percentage { get { return "Percentage"; } }
        /// <summary>
        /// Unit
        /// </summary>
        public static string Unit { get { return "Unit"; } }
        /// <summary>
        /// Used when searching
        /// </summary>
        public static string ALString { get { return "ALString"; } }
        /// <summary>
        /// Amount
        /// </summary>
        public static string Amount { get { return "Amount"; } }
        /// <summary>
        /// Amount in currency.
        /// </summary>
        public static string CurrencyAmount { get { return "CurrencyAmount"; } }
       /// <summary>
       /// Resolve Folder
       /// </summary>
        public static string Folder { get { return "Folder"; } }
       /// <summary>
       /// Resolve ALAccount
       /// </summary>
        public static string ALAccount { get { return "ALAccount"; } }
       /// <summary>
       /// Resolve ALDimension
       /// </summary>
        public static string ALDimension { get { return "ALDimension"; } }
       /// <summary>
       /// Resolve ALTemplateBooking
       /// </summary>
        public static string ALTemplateBooking { get { return "ALTemplateBooking"; } }
       /// <summary>
       /// Resolve ParentALAccount
       /// </summary>
        public static string ParentALAccount { get { return "ParentALAccount"; } }
       }
       #endregion

       #region Constructors

        /// <summary>
        /// No field is set here, so every Guid starts as Guid.Empty, every nullable as null and
        /// _version as 0.
        /// </summary>
        public ALDimensionTemplateBooking()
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
                // Each setter passes its field by ref with its matching Names key, so a setter and
                // its Names entry must stay paired when either is renamed.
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
                // Once the Folder getter has cached an object, its Id wins over the stored column.
                // Example: _folder_Id is empty and the getter caches the local folder with Id X,
                // so this returns X while _folder_Id stays empty.
                if (_folder == null)
                {
                    return _folder_Id;
                } 
                return _folder.Id;
            }            
            // Internal, so only code in this assembly writes the column directly; the Folder
            // setter reaches it through its callback.
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);                
            }
        }

        /// <summary>
        /// Reference to an ALAccount object to use
        /// </summary>
        public virtual Guid ALAccount_Id
        {
            get { return _aLAccount_Id; }
            set
            {
                // Writing the Guid does not clear _aLAccount; the ALAccount getter passes the new
                // Id to Bind on its next read.
                SetProperty(ref _aLAccount_Id, Names.ALAccount_Id, value);
            }
        }

        /// <summary>
        /// Reference to an analytical accounting dimension object to use
        /// </summary>
        public virtual Guid ALDimension_Id
        {
            get { return _aLDimension_Id; }
            set
            {
                // ALDimension_Id is one of the two columns listed in MandatoryField, paired there
                // with the ALDimension property name.
                SetProperty(ref _aLDimension_Id, Names.ALDimension_Id, value);
            }
        }

        /// <summary>
        /// Reference to the ALTemplateBooking
        /// </summary>
        public virtual Guid ALTemplateBooking_Id
        {
            get { return _aLTemplateBooking_Id; }
            set
            {
                // ALTemplateBooking_Id is the other mandatory column; it links this line to its
                // owning template booking.
                SetProperty(ref _aLTemplateBooking_Id, Names.ALTemplateBooking_Id, value);
            }
        }

        /// <summary>
        /// Affected analytical accounting item
        /// </summary>
        public virtual Guid ParentALAccount_Id
        {
            get { return _parentALAccount_Id; }
            set
            {
                // A second ALAccount reference, kept apart from ALAccount_Id in its own field,
                // column and cached object.
                SetProperty(ref _parentALAccount_Id, Names.ParentALAccount_Id, value);
            }
        }

        /// <summary>
        /// Used when searching
        /// </summary>
        public virtual Nullable<DateTime> ALDate
        {
            get { return _aLDate; }
            set
            {
                // ALDate, ALQuantity, Percentage and ALString share the same nullable pattern and
                // differ only in type and Names key.
                SetProperty(ref _aLDate, Names.ALDate, value);
            }
        }

        /// <summary>
        /// Used when searching
        /// </summary>
        public virtual Nullable<decimal> ALQuantity
        {
            get { return _aLQuantity; }
            set
            {
                SetProperty(ref _aLQuantity, Names.ALQuantity, value);
            }
        }

        /// <summary>
        /// Used when searching
        /// </summary>
        public virtual Nullable<decimal> Percentage
        {
            get { return _percentage; }
            set
            {
                SetProperty(ref _percentage, Names.Percentage, value);
            }
        }

        /// <summary>
        /// Unit
        /// </summary>
        public virtual Nullable<decimal> Unit
        {
            get { return _unit; }
            set
            {
                SetProperty(ref _unit, Names.Unit, value);
            }
        }

        /// <summary>
        /// Used when searching
        /// </summary>
        public virtual string ALString
        {
            get { return _aLString; }
            set
            {
                SetProperty(ref _aLString, Names.ALString, value);
            }
        }

        /// <summary>
        /// Amount
        /// </summary>
        public virtual Nullable<decimal> Amount
        {
            get { return _amount; }
            set
            {
                // Amount and CurrencyAmount are stored independently; nothing here derives one
                // from the other.
                SetProperty(ref _amount, Names.Amount, value);
            }
        }

        /// <summary>
        /// Amount in currency.
        /// </summary>
        public virtual Nullable<decimal> CurrencyAmount
        {
            get { return _currencyAmount; }
            set
            {
                SetProperty(ref _currencyAmount, Names.CurrencyAmount, value);
            }
        }
        

        #endregion

      #region Mandatory
        /// <summary>
        /// Gets the mandatory fields for the instance.
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { {new MandatoryField(Names.ALDimension_Id, typeof(Guid), Names.ALDimension) },{new MandatoryField(Names.ALTemplateBooking_Id, typeof(Guid), Names.ALTemplateBooking) } }; } }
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
            // Two sources are tried in order: the local-folder lookup first, then Bind on the
            // stored column.
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                // A non-null lookup result is kept in _folder, and from then on Folder_Id reports
                // that object's Id. When the lookup gives null, Bind receives _folder by ref
                // together with the raw _folder_Id field, not the Folder_Id property.
                return _folder ?? Bind(ref _folder, _folder_Id);
            }            
            internal set
            {
                // The callback receives a Guid and assigns it through Folder_Id's internal setter,
                // so the column follows the assigned object.
                Set(ref _folder, value, p => { Folder_Id = p; }, false, Names.Folder);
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
                // Bind is given the property ALAccount_Id rather than the field. Both hold the
                // same value, because that getter has no fallback.
                return Bind(ref _aLAccount, ALAccount_Id, false, Names.ALAccount);
            }
            set
            {
                // The lambda keeps ALAccount_Id in step with the object assigned here, so later
                // reads and clones see the matching Guid.
                Set(ref _aLAccount, value, p => { ALAccount_Id = p; }, false, Names.ALAccount);
            }
        }

        /// <summary>
        /// Resolved object reference from property
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "ALDimension", ColumnId = "ALDimension_Id", PropertyType = "ALDimension")]
        public ALDimension ALDimension
        {
            get
            {
                // ALDimension resolves from the mandatory ALDimension_Id; with that Guid left
                // empty, Bind gets Guid.Empty.
                return Bind(ref _aLDimension, ALDimension_Id, false, Names.ALDimension);
            }
            set
            {
                Set(ref _aLDimension, value, p => { ALDimension_Id = p; }, false, Names.ALDimension);
            }
        }

        /// <summary>
        /// Resolved object reference from property
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "ALTemplateBooking", ColumnId = "ALTemplateBooking_Id", PropertyType = "ALTemplateBooking")]
        public ALTemplateBooking ALTemplateBooking
        {
            get
            {
                // Resolves the owning template booking from ALTemplateBooking_Id, the same way as
                // the other references.
                return Bind(ref _aLTemplateBooking, ALTemplateBooking_Id, false, Names.ALTemplateBooking);
            }
            set
            {
                Set(ref _aLTemplateBooking, value, p => { ALTemplateBooking_Id = p; }, false, Names.ALTemplateBooking);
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
                // ParentALAccount and ALAccount share a type but not a field, so reading one never
                // fills or replaces the other's cache.
                return Bind(ref _parentALAccount, ParentALAccount_Id, false, Names.ParentALAccount);
            }
            set
            {
                Set(ref _parentALAccount, value, p => { ParentALAccount_Id = p; }, false, Names.ParentALAccount);
            }
        }


        #endregion
      #region Clone
        /// <summary>
        /// Clone the ALDimensionTemplateBooking object.
        /// </summary>
        /// <returns></returns>
        public ALDimensionTemplateBooking CloneObject()
        {
            // Copies column values only; the five cached objects stay null in the copy and are
            // resolved again on first read. Folder_Id is read through its getter, so a cached
            // folder's Id lands in the clone's _folder_Id field. The setter is internal, and that
            // is why this initializer can assign it.
            return new ALDimensionTemplateBooking()
            {Id = this.Id, Version = this.Version, Modified = this.Modified, ModifiedBy = this.ModifiedBy, Created = this.Created, CreatedBy = this.CreatedBy, Folder_Id = this.Folder_Id, ALAccount_Id = this.ALAccount_Id, ALDimension_Id = this.ALDimension_Id, ALTemplateBooking_Id = this.ALTemplateBooking_Id, ParentALAccount_Id = this.ParentALAccount_Id, ALDate = this.ALDate, ALQuantity = this.ALQuantity, Percentage = this.Percentage, Unit = this.Unit, ALString = this.ALString, Amount = this.Amount, CurrencyAmount = this.CurrencyAmount};
        }
      #endregion


        /// <summary>
        /// Returns the SubCodes for this object as a dictionary.
        /// </summary>
        /// <returns>Dictionary of SubCodes</returns>
        public override IDictionary<string, string> GetSubCodes()
        {
            // One descriptor is built for each of Folder, ALAccount, ALDimension and
            // ParentALAccount, in that order.
            List<SubPropertyInfo> subPInfo = new List<SubPropertyInfo>();
            SubPropertyInfo SubInfo = new SubPropertyInfo();
            // A descriptor matches this object's PropertyReferenceFrom column against the target's
            // Id and names the target field to return. Example: the ALDimension entry matches
            // ALDimension_Id against ALDimension.Id and returns ALDimension.Code.
            SubInfo.FieldReturn = Folder.Names.Code;
            SubInfo.ObjectPropertyType = typeof(Folder);
            SubInfo.PropertyReferenceFrom = ALDimensionTemplateBooking.Names.Folder_Id;
            SubInfo.PropertyReferenceTo = "Id";
            SubInfo.PropertyName = "Folder";
            subPInfo.Add(SubInfo);
            // A new instance is needed before each block. The list holds references, so reusing
            // the old object would overwrite the entry already added.
            SubInfo = new SubPropertyInfo();
            SubInfo.FieldReturn = ALAccount.Names.Code;
            SubInfo.ObjectPropertyType = typeof(ALAccount);
            SubInfo.PropertyReferenceFrom = ALDimensionTemplateBooking.Names.ALAccount_Id;
            SubInfo.PropertyReferenceTo = "Id";
            SubInfo.PropertyName = "ALAccount";
            subPInfo.Add(SubInfo);
            SubInfo = new SubPropertyInfo();
            SubInfo.FieldReturn = ALDimension.Names.Code;
            SubInfo.ObjectPropertyType = typeof(ALDimension);
            SubInfo.PropertyReferenceFrom = ALDimensionTemplateBooking.Names.ALDimension_Id;
            SubInfo.PropertyReferenceTo = "Id";
            SubInfo.PropertyName = "ALDimension";
            subPInfo.Add(SubInfo);
            SubInfo = new SubPropertyInfo();
            // FieldReturn and type repeat the ALAccount entry; only PropertyReferenceFrom and
            // PropertyName tell the two account lookups apart.
            SubInfo.FieldReturn = ALAccount.Names.Code;
            SubInfo.ObjectPropertyType = typeof(ALAccount);
            SubInfo.PropertyReferenceFrom = ALDimensionTemplateBooking.Names.ParentALAccount_Id;
            SubInfo.PropertyReferenceTo = "Id";
            SubInfo.PropertyName = "ParentALAccount";
            subPInfo.Add(SubInfo);

            // The generic argument and this object's Id go to GetSubCode with the four
            // descriptors; its dictionary is returned unchanged.
            return GetSubCode<ALDimensionTemplateBooking>(Id, subPInfo);
        }
    }
}
