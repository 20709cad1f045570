/*
 * Holds a party record: audit fields, keys to a folder, a civility, a VAT country, a language and
 * a currency, and child lists of bank accounts, customers, suppliers, contacts and addresses.
 * Scalar setters route through SetProperty with a constant from the nested Names class. Each
 * reference property pairs a cached object with its Guid key, loading lazily through Bind and
 * keeping the key in step through Set. Child lists load lazily through BindList, keyed on this
 * record's Id. GetMappings gives the child relations and their cascade rules, GetSubCodes builds
 * lookups that read each referenced object's Code, and Name is the only localized property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
	public class Third : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocThird, ILocalizable
	{
		#region Names
		/// <summary>
		/// String constants whose values equal their member names, used as the keys for
		/// SetProperty, the localization lookup and the sub-code entries.
		/// </summary>
		public class Names
		{
			#region Properties
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string ThirdCivility_Id { get { return "ThirdCivility_Id"; } }
			public static string VatCountry_Id { get { return "VatCountry_Id"; } }
			public static string Language_Id { get { return "Language_Id"; } }
			public static string Currency_Id { get { return "Currency_Id"; } }
			public static string Code { get { return "Code"; } }
			public static string Name { get { return "Name"; } }
			public static string VatNumber { get { return "VatNumber"; } }
			public static string WebSite { get { return "WebSite"; } }
			public static string Folder { get { return "Folder"; } }
			public static string Civility { get { return "Civility"; } }
			public static string VatCountry { get { return "VatCountry"; } }
			public static string Language { get { return "Language"; } }
			public static string Currency { get { return "Currency"; } }
			public static string BankAccounts { get { return "BankAccounts"; } }
			public static string Customers { get { return "Customers"; } }
			public static string Suppliers { get { return "Suppliers"; } }
			public static string Contacts { get { return "Contacts"; } }
			public static string Addresses { get { return "Addresses"; } }
			public static string Localized { get { return "Localized"; } }
			public static string NameLocalized { get { return "NameLocalized"; } }
			#endregion
		}
		#endregion

		#region Member Variables
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _thirdCivility_Id;
		private Guid _vatCountry_Id;
		private Guid _language_Id;
		private Guid _currency_Id;
		private string _code;
		private string _name;
		private string _vatNumber;
		private string _webSite;
		private Third_Address _defaultAddress;
		private Folder _folder;
		private ThirdCivility _civility;
		private Country _vatCountry;
		private Language _language;
		private Currency _currency;
		private IList<BankAccount> _bankAccounts;
		private IList<Customer> _customers;
		private IList<Supplier> _suppliers;
		private IList<Third_Contact> _contacts;
		private IList<Third_Address> _addresses;
		#endregion

		/// <summary>
		/// Addresses, bank accounts and contacts cascade All and allow null, while suppliers and
		/// customers cascade only Delete. Addresses and contacts also carry an Index order column.
		/// </summary>
		internal override IList<MapItem> GetMappings()
		{
			List<MapItem> mappings = new List<MapItem>();
			// The Index order column here matches the one the Addresses getter passes to BindList,
			// so list order and stored order agree.
			mappings.Add(new MapItem("Addresses", typeof(Third_Address), Third_Address.Names.Third_Id, Cascade.All, true, true) { AllowNull = true, OrderColumn = Third_Address.Names.Index });
			mappings.Add(new MapItem("BankAccounts", typeof(BankAccount), "Third_Id", Cascade.All, true, true) { AllowNull = true });
			mappings.Add(new MapItem("Contacts", typeof(Third_Contact), Third_Contact.Names.Third_Id, Cascade.All, true, true) { AllowNull = true, OrderColumn = Third_Contact.Names.Index });
			mappings.Add(new MapItem("Suppliers", typeof(Supplier), BaseSupplier.Names.Third_Id, Cascade.Delete, true, true));
			mappings.Add(new MapItem("Customers", typeof(Customer), BaseCustomer.Names.Third_Id, Cascade.Delete, true, true));
			return mappings;
		}

		#region Properties

		/// <summary>
		/// Each scalar setter hands its backing field and its Names constant to SetProperty instead
		/// of assigning directly, so whatever the base class does on a change applies to every
		/// field alike.
		/// </summary>
		public virtual int Version
		{
			get
			{
				return _version;
			}
			set
			{
				SetProperty(ref _version, Names.Version, value);
			}
		}
		public virtual DateTime? Modified
		{
			get
			{
				return _modified;
			}
			set
			{
				SetProperty(ref _modified, Names.Modified, value);
			}
		}
		public virtual Guid ModifiedBy
		{
			get
			{
				return _modifiedBy;
			}
			set
			{
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}
		public virtual DateTime? Created
		{
			get
			{
				return _created;
			}
			set
			{
				SetProperty(ref _created, Names.Created, value);
			}
		}
		public virtual Guid CreatedBy
		{
			get
			{
				return _createdBy;
			}
			set
			{
				SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}
		public virtual Guid Folder_Id
		{
			get
			{
				// Once a folder object is cached, its Id wins over the stored key, so the key
				// follows a folder that was set or loaded even if _folder_Id was never written.
				if (_folder != null) return _folder.Id;
				return _folder_Id;
			}
			internal set
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
		public virtual Guid ThirdCivility_Id
		{
			get
			{
				return _thirdCivility_Id;
			}
			set
			{
				SetProperty(ref _thirdCivility_Id, Names.ThirdCivility_Id, value);
			}
		}
		public virtual Guid VatCountry_Id
		{
			get
			{
				return _vatCountry_Id;
			}
			set
			{
				SetProperty(ref _vatCountry_Id, Names.VatCountry_Id, value);
			}
		}
		public virtual Guid Language_Id
		{
			get
			{
				return _language_Id;
			}
			set
			{
				SetProperty(ref _language_Id, Names.Language_Id, value);
			}
		}
		public virtual Guid Currency_Id
		{
			get
			{
				return _currency_Id;
			}
			set
			{
				SetProperty(ref _currency_Id, Names.Currency_Id, value);
			}
		}
		public virtual string Code
		{
			get
			{
				return _code;
			}
			set
			{
				SetProperty(ref _code, Names.Code, value);
			}
		}
		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				SetProperty(ref _name, Names.Name, value);
			}
		}
		public virtual string VatNumber
		{
			get
			{
				return _vatNumber;
			}
			set
			{
				SetProperty(ref _vatNumber, Names.VatNumber, value);
			}
		}
		public virtual string WebSite
		{
			get
			{
				return _webSite;
			}
			set
			{
				SetProperty(ref _webSite, Names.WebSite, value);
			}
		}

		/// <summary>
		/// Parallel to LocalizedColumns: the property Name maps to the LocData column Name. A new
		/// array is built on each read.
		/// </summary>
		public virtual string[] LocalizedProperties { get { return new string[] { Names.Name }; } }

		public virtual string[] LocalizedColumns { get { return new string[] { LocData.Names.Name }; } }

		/// <summary>
		/// Code is the only required field, declared as a string with an empty string as the third
		/// argument.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>
				{
					new MandatoryField("Code",typeof(string), ""),
				};
			}
		}

		[ObdaLinSerializeIgnore]
		public DefaultAddress DefaultAddress
		{
			get
			{
				// Reading Addresses may trigger its lazy load. Only the first entry in Index order
				// is checked: if it has no Address, null is returned even when later entries have
				// one. For example, three addresses with a null Address at Index 0 yield null.
				var defauletAddress = Addresses != null && Addresses.Count > 0 ? Addresses.FirstOrDefault() : null;
				if (defauletAddress != null && defauletAddress.Address != null)
				{
					// Returns a new DefaultAddress filled from the stored address, so changes to
					// the result are not made on the list entry's Address itself.
					return new DefaultAddress().CloneObject(defauletAddress.Address);
				}
				return null;
			}
		}

		[DbIgnore]
		public string NameLocalized
		{
			get
			{
				// Read-only and excluded from the database; it asks the base localization lookup
				// for the Name property, supplying the stored Name as well.
				return GetLocalizedValue(Names.Name, Name);
			}
		}
		#endregion

		#region Bind Object

		/// <summary>
		/// The local folder when Folder_Id is empty or names it, else bound from Folder_Id.
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
				// A folder from the local lookup is tried first, and Bind on _folder_Id runs only
				// when that lookup yields null. Once _folder is set it stays cached, and Folder_Id
				// then reads its Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				return _folder ?? Bind(ref _folder, _folder_Id);
			}
			internal set
			{
				// The lambda writes the new folder's Id into Folder_Id, so the key and the object
				// change together; outside code cannot call this setter.
				Set(ref _folder, value, p => Folder_Id = p, false);
			}
		}

		[DbIgnore]
		[ObdaLinSerializeCustomDisplay(Name = "Civility", ReferenceField = "ThirdCivility_Id")]
		[MetaInfo(PropertyName = "Civility", ColumnId = "ThirdCivility_Id", PropertyType = "ThirdCivility")]
		public ThirdCivility Civility
		{
			get
			{
				// Same pattern as VatCountry, Language and Currency: the getter binds from the key
				// on first use, and the setter updates both the cached object and the key through
				// the lambda. Unlike Folder, there is no local lookup first.
				return Bind(ref _civility, ThirdCivility_Id, false);
			}
			set
			{
				Set(ref _civility, value, p => ThirdCivility_Id = p, false);
			}
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "VatCountry", ColumnId = "VatCountry_Id", PropertyType = "Country")]
		public Country VatCountry
		{
			get
			{
				return Bind(ref _vatCountry, VatCountry_Id, false);
			}
			set
			{
				Set(ref _vatCountry, value, p => VatCountry_Id = p, false);
			}
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Language", ColumnId = "Language_Id", PropertyType = "Language")]
		public Language Language
		{
			get
			{
				return Bind(ref _language, Language_Id, false);
			}
			set
			{
				Set(ref _language, value, p => Language_Id = p, false);
			}
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
		public Currency Currency
		{
			get
			{
				return Bind(ref _currency, Currency_Id, false);
			}
			set
			{
				Set(ref _currency, value, p => Currency_Id = p, false);
			}
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "BankAccounts", IsList = true, PropertyType = "BankAccount", ReferenceColumn = "Third_Id", ColumnId = "Id")]
		public virtual IList<BankAccount> BankAccounts
		{
			// Children are matched where their Third_Id equals this Id. BankAccounts passes null
			// as the order column, Customers, Suppliers and Contacts omit it, and Addresses passes
			// Index.
			get { return BindList(ref _bankAccounts, BankAccount.Names.Third_Id, Id, true, null); }
			set { SetList(ref _bankAccounts, value); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Customers", IsList = true, PropertyType = "Customer", ReferenceColumn = "Third_Id", ColumnId = "Id")]
		public virtual IList<Customer> Customers
		{
			get { return BindList(ref _customers, BaseCustomer.Names.Third_Id, Id, true); }
			set { SetList(ref _customers, value); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Suppliers", IsList = true, PropertyType = "Supplier", ReferenceColumn = "Third_Id", ColumnId = "Id")]
		public virtual IList<Supplier> Suppliers
		{
			get { return BindList(ref _suppliers, BaseSupplier.Names.Third_Id, Id, true); }
			set { SetList(ref _suppliers, value); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Contacts", IsList = true, PropertyType = "Third_Contact", ReferenceColumn = "Third_Id", ColumnId = "Id")]
		public virtual IList<Third_Contact> Contacts
		{
			get { return BindList(ref _contacts, Third_Contact.Names.Third_Id, Id, true); }
			set { SetList(ref _contacts, value); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Addresses", IsList = true, PropertyType = "Third_Address", ReferenceColumn = "Third_Id", ColumnId = "Id")]
		public virtual IList<Third_Address> Addresses
		{
			// Ordered by Index, which is what makes DefaultAddress pick the lowest-indexed
			// address.
			get { return BindList(ref _addresses, Third_Address.Names.Third_Id, Id, true, Third_Address.Names.Index); }
			set { SetList(ref _addresses, value); }
		}

		#endregion

		#region Public
		/// <summary>
		/// Copies only Id, audit fields, keys and scalar values. Cached reference objects and child
		/// lists are left empty, so the clone binds them again when they are read. Folder_Id is
		/// read through its getter, so the Id of a loaded folder is the one copied.
		/// </summary>
		public Third CloneObject()
		{
			return new Third
			{
				Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				Folder_Id = this.Folder_Id,
				ThirdCivility_Id = this.ThirdCivility_Id,
				VatCountry_Id = this.VatCountry_Id,
				Language_Id = this.Language_Id,
				Currency_Id = this.Currency_Id,
				Code = this.Code,
				Name = this.Name,
				VatNumber = this.VatNumber,
				WebSite = this.WebSite,
			};
		}

		/// <summary>
		/// Builds one entry per referenced object, five in all. Each entry follows a key column on
		/// this record to the target type's Id and returns that target's Code. Child lists are not
		/// included.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			var objectPropertiesInfo = new List<SubPropertyInfo>();

			SubPropertyInfo subObjectInfo = new SubPropertyInfo();
			// Folder here resolves to the type even though a property shares the name, because
			// that property's type is also Folder.
			subObjectInfo.FieldReturn = Folder.Names.Code;
			subObjectInfo.ObjectPropertyType = typeof(Folder);
			subObjectInfo.PropertyReferenceFrom = Names.Folder_Id;
			subObjectInfo.PropertyReferenceTo = "Id";
			subObjectInfo.PropertyName = "Folder";
			objectPropertiesInfo.Add(subObjectInfo);

			subObjectInfo = new SubPropertyInfo();
			// The global qualifier is needed because the property Civility is typed ThirdCivility,
			// so the bare name would reach the property rather than the Civility type. The code
			// field comes from Civility.Names while the object type is ThirdCivility.
			subObjectInfo.FieldReturn = global::Obdalin.CYTELIO.OM.Civility.Names.Code;
			subObjectInfo.ObjectPropertyType = typeof(ThirdCivility);
			subObjectInfo.PropertyReferenceFrom = Names.ThirdCivility_Id;
			subObjectInfo.PropertyReferenceTo = "Id";
			subObjectInfo.PropertyName = "Civility";
			objectPropertiesInfo.Add(subObjectInfo);

			subObjectInfo = new SubPropertyInfo();
			subObjectInfo.FieldReturn = Country.Names.Code;
			subObjectInfo.ObjectPropertyType = typeof(Country);
			subObjectInfo.PropertyReferenceFrom = Names.VatCountry_Id;
			subObjectInfo.PropertyReferenceTo = "Id";
			subObjectInfo.PropertyName = "VatCountry";
			objectPropertiesInfo.Add(subObjectInfo);

			subObjectInfo = new SubPropertyInfo();
			subObjectInfo.FieldReturn = Language.Names.Code;
			subObjectInfo.ObjectPropertyType = typeof(Language);
			subObjectInfo.PropertyReferenceFrom = Names.Language_Id;
			subObjectInfo.PropertyReferenceTo = "Id";
			subObjectInfo.PropertyName = "Language";
			objectPropertiesInfo.Add(subObjectInfo);

			subObjectInfo = new SubPropertyInfo();
			subObjectInfo.FieldReturn = Currency.Names.Code;
			subObjectInfo.ObjectPropertyType = typeof(Currency);
			subObjectInfo.PropertyReferenceFrom = Names.Currency_Id;
			subObjectInfo.PropertyReferenceTo = "Id";
			subObjectInfo.PropertyName = "Currency";
			objectPropertiesInfo.Add(subObjectInfo);
			// The assembled entries and this record's Id go to the base GetSubCode, which produces
			// the returned dictionary.
			return GetSubCode(Id, objectPropertiesInfo);
		}
		#endregion
	}
}
