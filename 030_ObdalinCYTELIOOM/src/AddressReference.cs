/*
 * Models a stored link record that ties one address id to a CRM address id and an account id, and
 * also carries version and audit columns. Every setter passes its new value and a key from the
 * nested Names class to SetProperty, which is inherited from BaseOM, so each Names string must
 * keep matching its property name. The Address property reads or assigns the linked object through
 * Bind and Set, with Address_Id as the stored column and the object itself marked DbIgnore.
 * MandatoryField lists the three link ids as required, and CloneObject copies stored columns only.
 */
using System;
using System.Collections.Generic;
 
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// AddressReference class
    /// </summary>
    public class AddressReference : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Constructors

        public AddressReference()
        {
        }

        #endregion

        #region IVersionOM properties

        private int _version;
        public virtual int Version
        {
            get { return _version; }
            // The key comes from Names.Version, so if the property is renamed without its Names
            // entry, SetProperty stays keyed on the old string.
            set { SetProperty(ref _version, Names.Version, value); }
        }

        #endregion

        #region IAuditLog properties

        private DateTime? _created;
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Guid fields default to Guid.Empty until a setter runs, so a new instance starts with all
        /// three link ids empty.
        /// </summary>
        private Guid _address_Id;
        public virtual Guid Address_Id
        {
            get { return _address_Id; }
            set { SetProperty(ref _address_Id, Names.Address_Id, value); }
        }

        private Guid _crmAddress_Id;
        public virtual Guid CrmAddress_Id
        {
            get { return _crmAddress_Id; }
            set { SetProperty(ref _crmAddress_Id, Names.CrmAddress_Id, value); }
        }

        private Guid _account_Id;
        public virtual Guid Account_Id
        {
            get { return _account_Id; }
            set { SetProperty(ref _account_Id, Names.Account_Id, value); }
        }

        private bool _isFromWb;
        public virtual bool IsFromWb
        {
            get { return _isFromWb; }
            set { SetProperty(ref _isFromWb, Names.IsFromWb, value); }
        }

        #endregion

        #region Mandatory field

        /// <summary>
        /// Excluded from serialization with ObdaLinSerializeIgnore. This is a computed list, not
        /// data.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        { 
            // A new list is built on every read, so any change a caller makes to the returned list
            // is not kept. The third argument of each entry is a label: nameof(Address) gives
            // "Address", next to the literals "CrmAddress" and "Account".
            get {
                return new List<MandatoryField>()
                {
                    new MandatoryField(Names.Address_Id, typeof(Guid), nameof(Address)),
                    new MandatoryField(Names.CrmAddress_Id, typeof(Guid), "CrmAddress"),
                    new MandatoryField(Names.Account_Id, typeof(Guid), "Account")
                };
            }
        }
        #endregion

        #region Meta-programming properties

        private Address _address;
        /// <summary>
        /// Address
        /// </summary>
        [MetaInfo(PropertyName = "Address", ColumnId = "Address_Id", PropertyType = "Address")]
        [DbIgnore]
        public Address Address
        {
            // Bind receives both the cached backing field and the current Address_Id, so BaseOM
            // decides from that id what the getter returns.
            get { return Bind(ref _address, Address_Id); }
            // The lambda gives Set a way to write an id into Address_Id, which keeps the stored
            // column in step with the object assigned here.
            set { Set(ref _address, value, p => Address_Id = p); }
        }
        #endregion

        #region Cloning
        public AddressReference CloneObject()
        {
            // Only stored properties are copied, so _address stays null in the copy and its
            // Address is resolved again through Bind from the copied Address_Id. Each assignment
            // runs through its setter and so through SetProperty.
            return new AddressReference
            { 
                Id = this.Id,
                Version = this.Version,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Address_Id = this.Address_Id,
                CrmAddress_Id = this.CrmAddress_Id,
                Account_Id = this.Account_Id,
                IsFromWb = this.IsFromWb,
            };
        }
        #endregion

        #region Code system field
        public override IDictionary<string, string> GetSubCodes()
        {
            // Returns null rather than an empty dictionary, so callers must check for null before
            // reading sub-codes.
            return null;
        }
        #endregion

        #region Names class for referencing property name as string ("database field style")

        public class Names
        {
            public static string Id => "Id";
            public static string Version => "Version";
            public static string Created => "Created";
            public static string CreatedBy => "CreatedBy";
            public static string Modified => "Modified";
            public static string ModifiedBy => "ModifiedBy";
            public static string Address_Id => "Address_Id";
            public static string CrmAddress_Id => "CrmAddress_Id";
            public static string Account_Id => "Account_Id";
            public static string IsFromWb => "IsFromWb";

            /// <summary>
            /// Inside Names, nameof(Address) refers to this member itself and yields "Address",
            /// which matches the navigation property's name.
            /// </summary>
            public static string Address => nameof(Address);
        }

        #endregion
    }
}
