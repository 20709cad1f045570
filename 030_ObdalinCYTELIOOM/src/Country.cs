/*
 * Holds one country row. Each scalar setter hands its backing field and a key from the nested
 * Names class to SetProperty. Folder, ThirdsByVatCountry and Addresses resolve related records
 * through Bind and BindList, which receive their private fields by reference. Folder_Id and the
 * held Folder share state, so the id getter prefers the loaded folder's Id. A second constructor
 * copies reference data from the Global Country, CloneObject copies the scalar values, and
 * GetSubCodes describes how to reach the folder's code.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Country record that can be seeded from the matching Obdalin.CYTELIO.OM.Global.Country; Name is
    /// the only localized property, read through NameLocalized.
    /// </summary>
    public class Country : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocThird, ILocalizable
    {
        /// <summary>
        /// Scalar fields change only through SetProperty in the setters below. The reference fields
        /// at the end are passed by ref to Bind, BindList, Set and SetList, and the Folder getter
        /// also assigns _folder itself.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private string _code;
        private string _name;
        private string _phoneCode;
        private bool _isCountry;
        private DateTime? _eUEntryDate;
        private string _vatNumberMask;
        private string _country281;
        private Folder _folder;
        private IList<Third> _thirdsByVatCountry;
        private IList<Address> _addresses;

        public Country()
        {
        }

        /// <summary>
        /// Copies the seven descriptive values from the Global record through the setters, so each
        /// one passes through SetProperty. Version, the audit fields and Folder_Id keep their
        /// defaults (0, null or Guid.Empty). A null refCountry throws NullReferenceException on its
        /// first read.
        /// </summary>
        public Country(Obdalin.CYTELIO.OM.Global.Country refCountry)
        {
            Code = refCountry.Code;
            Name = refCountry.Name;
            EUEntryDate = refCountry.EUEntryDate;
            IsCountry = refCountry.IsCountry;
            PhoneCode = refCountry.PhoneCode;
            VatNumberMask = refCountry.VatNumberMask;
            Country281 = refCountry.Country281;
        }

        public virtual int Version
        {
            get { return _version; }
            set { this.SetProperty<int>(ref _version, Country.Names.Version, value); }
        }

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { this.SetProperty<DateTime?>(ref _modified, Country.Names.Modified, value); }
        }

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { this.SetProperty<Guid>(ref _modifiedBy, Country.Names.ModifiedBy, value); }
        }

        public virtual DateTime? Created
        {
            get { return _created; }
            set { this.SetProperty<DateTime?>(ref _created, Country.Names.Created, value); }
        }

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { this.SetProperty<Guid>(ref _createdBy, Country.Names.CreatedBy, value); }
        }

        /// <summary>
        /// Returns the held folder's Id whenever _folder is set, and falls back to _folder_Id only
        /// while no folder object is held. For example, after Folder has been read or assigned,
        /// this reports that folder's Id even if _folder_Id still holds another value. The setter
        /// is internal, so code outside this assembly changes the link by assigning Folder.
        /// </summary>
        public virtual Guid Folder_Id
        {
            get
            {
                if (_folder == null)
                {
                    return _folder_Id;
                }
                return _folder.Id;
            }
            internal set { this.SetProperty<Guid>(ref _folder_Id, Country.Names.Folder_Id, value); }
        }

        public virtual string Code
        {
            get { return _code; }
            set { this.SetProperty<string>(ref _code, Country.Names.Code, value); }
        }

        public virtual string Name
        {
            get { return _name; }
            set { this.SetProperty<string>(ref _name, Country.Names.Name, value); }
        }

        public virtual string PhoneCode
        {
            get { return _phoneCode; }
            set { this.SetProperty<string>(ref _phoneCode, Country.Names.PhoneCode, value); }
        }

        public virtual bool IsCountry
        {
            get { return _isCountry; }
            set { this.SetProperty<bool>(ref _isCountry, Country.Names.IsCountry, value); }
        }

        public virtual DateTime? EUEntryDate
        {
            get { return _eUEntryDate; }
            set { this.SetProperty<DateTime?>(ref _eUEntryDate, Country.Names.EUEntryDate, value); }
        }

        public virtual string VatNumberMask
        {
            get { return _vatNumberMask; }
            set { this.SetProperty<string>(ref _vatNumberMask, Country.Names.VatNumberMask, value); }
        }

        public virtual string Country281
        {
            get { return _country281; }
            set { this.SetProperty<string>(ref _country281, Country.Names.Country281, value); }
        }

        /// <summary>
        /// Built anew on each read with Name as its only entry. LocalizedColumns holds the one
        /// matching LocData column in the same position.
        /// </summary>
        public virtual string[] LocalizedProperties
        {
            get { return new string[] { Country.Names.Name }; }
        }

        public virtual string[] LocalizedColumns
        {
            get { return new string[] { LocData.Names.Name }; }
        }

        /// <summary>
        /// Returns a new list on each read, naming Code as the single required field, typed string.
        /// It passes an empty third argument, as CurrencyRate does for its plain fields, whereas
        /// CurrencyRate's Guid fields pass their navigation property names there.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>() { new MandatoryField("Code", typeof(string), "") };
            }
        }

        /// <summary>
        /// Has no setter and no field of its own. Each read passes the Name key and the current
        /// Name to GetLocalizedValue.
        /// </summary>
        [DbIgnore]
        public string NameLocalized
        {
            get { return GetLocalizedValue(Country.Names.Name, Name); }
        }

        /// <summary>
        /// After the getter runs, _folder holds whatever GetLocalFolder or Bind produced, and
        /// Folder_Id then reports that object's Id. The setter gives Set a callback that stores the
        /// Guid it receives in Folder_Id, keeping the scalar link in step with the object.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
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
                this.Set<Folder>(ref _folder, value, p => Folder_Id = p, false, "Folder");
            }
        }

        /// <summary>
        /// Binds into _thirdsByVatCountry the Third records whose VatCountry_Id equals this
        /// country's Id. That is the same column the MetaInfo names as ReferenceColumn. Both
        /// accessors pass false, as Addresses does.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ThirdsByVatCountry", IsList = true, PropertyType = "Third", ReferenceColumn = "VatCountry_Id", ColumnId = "Id")]
        public virtual IList<Third> ThirdsByVatCountry
        {
            get { return this.BindList<Third>(ref _thirdsByVatCountry, Third.Names.VatCountry_Id, Id, false, null, "ThirdsByVatCountry"); }
            set { this.SetList<IList<Third>>(ref _thirdsByVatCountry, value, false, "ThirdsByVatCountry"); }
        }

        /// <summary>
        /// Filters on BaseAddress.Names.Country_Id rather than a key declared on Address, so the
        /// column name comes from the base address type.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Addresses", IsList = true, PropertyType = "Address", ReferenceColumn = "Country_Id", ColumnId = "Id")]
        public virtual IList<Address> Addresses
        {
            get { return this.BindList<Address>(ref _addresses, BaseAddress.Names.Country_Id, Id, false, null, "Addresses"); }
            set { this.SetList<IList<Address>>(ref _addresses, value, false, "Addresses"); }
        }

        /// <summary>
        /// Copies Id and every scalar through the setters, which is why the internal Folder_Id
        /// setter is reachable here. Folder_Id is read through its getter, so the clone gets a
        /// loaded folder's Id when one is held. The cached Folder and both lists are not copied, so
        /// the clone starts with those fields null.
        /// </summary>
        public Country CloneObject()
        {
            return new Country() { Id = Id, Version = Version, Modified = Modified, ModifiedBy = ModifiedBy, Created = Created, CreatedBy = CreatedBy, Folder_Id = Folder_Id, Code = Code, Name = Name, PhoneCode = PhoneCode, IsCountry = IsCountry, EUEntryDate = EUEntryDate, VatNumberMask = VatNumberMask, Country281 = Country281 };
        }

        /// <summary>
        /// Describes one hop for GetSubCode: follow this record's Folder_Id to a Folder's Id and
        /// return that folder's Code under the property name Folder. GetSubCode receives this Id
        /// and the one-entry list, and its dictionary is returned as is.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();
            SubPropertyInfo folderInfo = new SubPropertyInfo();
            folderInfo.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
            folderInfo.ObjectPropertyType = typeof(Folder);
            folderInfo.PropertyReferenceFrom = Country.Names.Folder_Id;
            folderInfo.PropertyReferenceTo = "Id";
            folderInfo.PropertyName = "Folder";
            subProperties.Add(folderInfo);
            return this.GetSubCode<Country>(Id, subProperties);
        }

        /// <summary>
        /// Each static property returns its own name as a string. Setters pass these keys to
        /// SetProperty. Localized and NameLocalized have no backing field in this class.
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
            public static string Code { get { return "Code"; } }
            public static string Name { get { return "Name"; } }
            public static string PhoneCode { get { return "PhoneCode"; } }
            public static string IsCountry { get { return "IsCountry"; } }
            public static string EUEntryDate { get { return "EUEntryDate"; } }
            public static string VatNumberMask { get { return "VatNumberMask"; } }
            public static string Country281 { get { return "Country281"; } }
            public static string Folder { get { return "Folder"; } }
            public static string ThirdsByVatCountry { get { return "ThirdsByVatCountry"; } }
            public static string Addresses { get { return "Addresses"; } }
            public static string Localized { get { return "Localized"; } }
            public static string NameLocalized { get { return "NameLocalized"; } }
        }
    }
}
