/*
 * Warehouse entity with a code, a name, three availability flags, audit and version fields, and
 * keys to a folder and an address. Every scalar setter passes its backing field and matching Names
 * constant to the base SetProperty. The Folder, Address and StockTransactions navigation
 * properties resolve related objects from the stored keys through the base Bind and BindList
 * helpers. Assigning a related object writes its key back through a callback. Name is declared
 * localizable, CloneObject copies only scalar values, and GetSubCodes describes how to reach the
 * folder's code.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Logistics
{
	public class Warehouse : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocThird, ILocalizable
    {
        #region Public Properties

        /// <summary>
        /// Each constant equals its property's name, so renaming a property means updating its
        /// entry here too, or SetProperty calls, metadata and sub-code lookups would use a stale
        /// name.
        /// </summary>
        public class Names
        {
            public static string Id => "Id";

            public static string Version => "Version";

            public static string Modified => "Modified";

            public static string ModifiedBy => "ModifiedBy";

            public static string Created => "Created";

            public static string CreatedBy => "CreatedBy";

            public static string Folder_Id => "Folder_Id";

            public static string Address_Id => "Address_Id";

            public static string Code => "Code";

            public static string Name => "Name";

            public static string IsAvailableForSale => "IsAvailableForSale";

            public static string IsAvailableForFutureStock => "IsAvailableForFutureStock";

            public static string IsAvailableForAccountingInventory => "IsAvailableForAccountingInventory";

            public static string Folder => "Folder";

            public static string Address => "Address";

            public static string StockTransactions => "StockTransactions";

            public static string Localized => "Localized";

            public static string NameLocalized => "NameLocalized";

        }

        #endregion Public Properties
        #region Private Variables

        /// <summary>
        /// Key fields start at Guid.Empty and the version at zero until values are assigned.
        /// </summary>
        private int _version = 0;

        private DateTime? _modified;

        private Guid _modifiedBy = Guid.Empty;

        private DateTime? _created;

        private Guid _createdBy = Guid.Empty;

        private Guid _folder_Id = Guid.Empty;

        private Guid _address_Id = Guid.Empty;

        private string _code;

        private string _name;

        private bool _isAvailableForSale;

        private bool _isAvailableForFutureStock;

        private bool _isAvailableForAccountingInventory;

        private Folder _folder;

        private Address _address;

        private IList<StockTransaction> _stockTransactions;

        #endregion Private Variables
        #region Public Properties

        public virtual int Version
        {
            get => _version;
            set => SetProperty(ref _version, Names.Version, value);
        }

        public virtual DateTime? Modified
        {
            get => _modified;
            set => SetProperty(ref _modified, Names.Modified, value);
        }

        public virtual Guid ModifiedBy
        {
            get => _modifiedBy;
            set => SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
        }

        public virtual DateTime? Created
        {
            get => _created;
            set => SetProperty(ref _created, Names.Created, value);
        }

        public virtual Guid CreatedBy
        {
            get => _createdBy;
            set => SetProperty(ref _createdBy, Names.CreatedBy, value);
        }

        public virtual Guid Folder_Id
        {
            // A loaded folder object wins over the stored key, so once Folder is assigned or
            // resolved, this reports that object's Id even if _folder_Id holds a different value.
            get => (_folder != null) ? _folder.Id : _folder_Id;
            internal set => SetProperty(ref _folder_Id, Names.Folder_Id, value);
        }

        public virtual Guid Address_Id
        {
            // Unlike Folder_Id, this returns only the stored key, and the Address getter binds
            // from it.
            get => _address_Id;
            set => SetProperty(ref _address_Id, Names.Address_Id, value);
        }

        public virtual string Code
        {
            get => _code;
            set => SetProperty(ref _code, Names.Code, value);
        }

        public virtual string Name
        {
            get => _name;
            set => SetProperty(ref _name, Names.Name, value);
        }

        public virtual bool IsAvailableForSale
        {
            get => _isAvailableForSale;
            set => SetProperty(ref _isAvailableForSale, Names.IsAvailableForSale, value);
        }

        public virtual bool IsAvailableForFutureStock
        {
            get => _isAvailableForFutureStock;
            set => SetProperty(ref _isAvailableForFutureStock, Names.IsAvailableForFutureStock, value);
        }

        public virtual bool IsAvailableForAccountingInventory
        {
            get => _isAvailableForAccountingInventory;
            set => SetProperty(ref _isAvailableForAccountingInventory, Names.IsAvailableForAccountingInventory, value);
        }

        /// <summary>
        /// This array and LocalizedColumns pair by position, mapping the Name property to the
        /// LocData Name column; both build a new array on each read.
        /// </summary>
        public virtual string[] LocalizedProperties => new[] { Names.Name };

        public virtual string[] LocalizedColumns => new[] { LocData.Names.Name };

        #endregion Public Properties
        #region Mandatory

        /// <summary>
        /// Code is the only mandatory field, and the list is rebuilt on each read and kept out of
        /// serialization.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField => new List<MandatoryField>
        {
            new MandatoryField("Code", typeof(string), "")
        };

        #endregion Mandatory

        #region Public Object Properties

        [DbIgnore]
        public string NameLocalized => GetLocalizedValue(Names.Name, Name);

        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        public Folder Folder
        {
            // The getter resolves the folder from the stored key; with no key stored, or the local
            // folder's key, it takes the local folder.
            get => _folder ?? (_folder = DataProviderUtilities.GetLocalFolder(_folder_Id)) ?? Bind(ref _folder, _folder_Id);
            // The key callback keeps Folder_Id in step with the assigned folder.
            internal set => Set(ref _folder, value, key => Folder_Id = key);
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Address", ColumnId = "Address_Id", PropertyType = "Address")]
        public Address Address
        {
            // The current Address_Id is handed to Bind on every read, so a changed key is used on
            // the next access.
            get => Bind(ref _address, Address_Id);
            set => Set(ref _address, value, key => Address_Id = key);
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "StockTransactions", PropertyType = "StockTransaction", ReferenceColumn = "Warehouse_Id", ColumnId = "Id", IsList = true)]
        public virtual IList<StockTransaction> StockTransactions { get => BindList(ref _stockTransactions, StockTransaction.Names.Warehouse_Id, Id); set => SetList(ref _stockTransactions, value); }

        #endregion Public Object Properties

        /// <summary>
        /// Copies Id and scalar values only; related objects are not copied and the clone resolves
        /// them again from the copied keys. Folder_Id is read through its getter, so a loaded
        /// folder's Id is what the clone receives.
        /// </summary>
        public Warehouse CloneObject()
        {
            return new Warehouse()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                Address_Id = Address_Id,
                Code = Code,
                Name = Name,
                IsAvailableForSale = IsAvailableForSale,
                IsAvailableForFutureStock = IsAvailableForFutureStock,
                IsAvailableForAccountingInventory = IsAvailableForAccountingInventory,
            };
        }

        /// <summary>
        /// Describes one path: follow Folder_Id to Folder.Id and return the folder's Code under the
        /// Folder property name, then lets GetSubCode resolve it for this warehouse's Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var lstPropInfos = new List<SubPropertyInfo>();
            var fe = new SubPropertyInfo();
            fe.FieldReturn = Folder.Names.Code;
            fe.ObjectPropertyType = typeof(Folder);
            fe.PropertyReferenceFrom = Warehouse.Names.Folder_Id;
            fe.PropertyReferenceTo = "Id";
            fe.PropertyName = Warehouse.Names.Folder;
            lstPropInfos.Add(fe);

            return GetSubCode<Warehouse>(Id, lstPropInfos);
        }

    }
}
