namespace Obdalin.CYTELIO.OM
{	
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Obdalin.CYTELIO;
    using Obdalin.CYTELIO.OM.Accounting;

	/// <summary>
	/// This class was developed to exchange the information
	/// </summary>	
	public class Folder : BaseOM, IHasEvent, IHasCode, IHasId, IVersionOM, IMemo, IAuditLog 
	{   
	
	/// <summary>
	///		The all the property names
	/// </summary>
	public class Names{

		/// <summary>
		/// Return the name of the Id property in the object 
		/// </summary>
		public static string Id {
			// These strings must match the property names exactly, because the mapping and change
			// tracking find members by these names.
			get {
				return "Id";
			}
		}

		/// <summary>
		/// Return the name of the Version property in the object 
		/// </summary>
		public static string Version {
			get {
				return "Version";
			}
		}

		/// <summary>
		/// Return the name of the Modified property in the object 
		/// </summary>
		public static string Modified {
			get {
				return "Modified";
			}
		}

		/// <summary>
		/// Return the name of the ModifiedBy property in the object 
		/// </summary>
		public static string ModifiedBy {
			get {
				return "ModifiedBy";
			}
		}

		/// <summary>
		/// Return the name of the Created property in the object 
		/// </summary>
		public static string Created {
			get {
				return "Created";
			}
		}

		/// <summary>
		/// Return the name of the CreatedBy property in the object 
		/// </summary>
		public static string CreatedBy {
			get {
				return "CreatedBy";
			}
		}

		/// <summary>
		/// Return the name of the BookYear_Id property in the object 
		/// </summary>
		public static string BookYear_Id {
			get {
				return "BookYear_Id";
			}
		}

		/// <summary>
		/// Return the name of the Language_Id property in the object 
		/// </summary>
		public static string Language_Id {
			get {
				return "Language_Id";
			}
		}

		/// <summary>
		/// Return the name of the Third_Id property in the object 
		/// </summary>
		public static string Third_Id {
			get {
				return "Third_Id";
			}
		}

		/// <summary>
		/// Return the name of the Currency_Id property in the object 
		/// </summary>
		public static string Currency_Id {
			get {
				return "Currency_Id";
			}
		}

		/// <summary>
		/// Return the name of the Currency2_Id property in the object 
		/// </summary>
		public static string Currency2_Id {
			get {
				return "Currency2_Id";
			}
		}

		/// <summary>
		/// Return the name of the Country_Id property in the object 
		/// </summary>
		public static string Country_Id {
			get {
				return "Country_Id";
			}
		}

		/// <summary>
		/// Return the name of the Code property in the object 
		/// </summary>
		public static string Code {
			get {
				return "Code";
			}
		}

		/// <summary>
		/// Return the name of the Name property in the object 
		/// </summary>
		public static string Name {
			get {
				return "Name";
			}
		}

		/// <summary>
		/// Return the name of the VatNumber property in the object 
		/// </summary>
		public static string VatNumber {
			get {
				return "VatNumber";
			}
		}

		/// <summary>
		/// Return the name of the ActivationKey property in the object 
		/// </summary>
		public static string ActivationKey {
			get {
				return "ActivationKey";
			}
		}

		/// <summary>
		/// Return the name of the MigrationStatus property in the object 
		/// </summary>
		public static string MigrationStatus {
			get {
				return "MigrationStatus";
			}
		}

		/// <summary>
		/// Return the name of the IsNPO property in the object 
		/// </summary>
		public static string IsNPO {
			get {
				return "IsNPO";
			}
		}

		/// <summary>
		/// Return the name of the Settings property in the object 
		/// </summary>
		public static string Settings {
			get {
				return "Settings";
			}
		}

		/// <summary>
		/// Return the name of the LocalizedSettings property in the object 
		/// </summary>
		public static string LocalizedSettings {
			get {
				return "LocalizedSettings";
			}
		}

		/// <summary>
		/// Return the name of the SettingsVersion property in the object 
		/// </summary>
		public static string SettingsVersion {
			get {
				return "SettingsVersion";
			}
		}

		/// <summary>
		/// Return the name of the LastModified property in the object 
		/// </summary>
		public static string LastModified {
			get {
				return "LastModified";
			}
		}

		/// <summary>
		/// Return the name of the MemoType property in the object 
		/// </summary>
		public static string MemoType {
			get {
				return "MemoType";
			}
		}

		/// <summary>
		/// Return the name of the Memo property in the object 
		/// </summary>
		public static string Memo {
			get {
				return "Memo";
			}
		}

		/// <summary>
		/// Return the name of the ExternalModules property in the object 
		/// </summary>
		public static string ExternalModules {
			get {
				return "ExternalModules";
			}
		}

		/// <summary>
		/// Return the name of the ValidFrom property in the object 
		/// </summary>
		public static string ValidFrom {
			get {
				return "ValidFrom";
			}
		}

		/// <summary>
		/// Return the name of the ValidTo property in the object 
		/// </summary>
		public static string ValidTo {
			get {
				return "ValidTo";
			}
		}

		/// <summary>
		/// Return the name of the BookYearCurrent property in the object 
		/// </summary>
		public static string BookYearCurrent {
			get {
				return "BookYearCurrent";
			}
		}

		/// <summary>
		/// Return the name of the Currency property in the object 
		/// </summary>
		public static string Currency {
			get {
				return "Currency";
			}
		}

		/// <summary>
		/// Return the name of the Currency2 property in the object 
		/// </summary>
		public static string Currency2 {
			get {
				return "Currency2";
			}
		}

		/// <summary>
		/// Return the name of the DefaultLanguage property in the object 
		/// </summary>
		public static string DefaultLanguage {
			get {
				return "DefaultLanguage";
			}
		}

		/// <summary>
		/// Return the name of the Third property in the object 
		/// </summary>
		public static string Third {
			get {
				return "Third";
			}
		}

		/// <summary>
		/// Return the name of the LegislationCountry property in the object 
		/// </summary>
		public static string LegislationCountry {
			get {
				return "LegislationCountry";
			}
		}

		/// <summary>
		/// Return the name of the Customers property in the object 
		/// </summary>
		public static string Customers {
			get {
				return "Customers";
			}
		}

		/// <summary>
		/// Return the name of the Suppliers property in the object 
		/// </summary>
		public static string Suppliers {
			get {
				return "Suppliers";
			}
		}

		/// <summary>
		/// Return the name of the PayCodes property in the object 
		/// </summary>
		public static string PayCodes {
			get {
				return "PayCodes";
			}
		}

		/// <summary>
		/// Return the name of the ALTemplateBookings property in the object 
		/// </summary>
		public static string ALTemplateBookings {
			get {
				return "ALTemplateBookings";
			}
		}

		/// <summary>
		/// Return the name of the SupplierCategories property in the object 
		/// </summary>
		public static string SupplierCategories {
			get {
				return "SupplierCategories";
			}
		}

		/// <summary>
		/// Return the name of the CustomerCategories property in the object 
		/// </summary>
		public static string CustomerCategories {
			get {
				return "CustomerCategories";
			}
		}

		/// <summary>
		/// Return the name of the ALCategories property in the object 
		/// </summary>
		public static string ALCategories {
			get {
				return "ALCategories";
			}
		}

		/// <summary>
		/// Return the name of the GLCategories property in the object 
		/// </summary>
		public static string GLCategories {
			get {
				return "GLCategories";
			}
		}

		/// <summary>
		/// Return the name of the GLAccounts property in the object 
		/// </summary>
		public static string GLAccounts {
			get {
				return "GLAccounts";
			}
		}

		/// <summary>
		/// Return the name of the CentralAccountTypes property in the object 
		/// </summary>
		public static string CentralAccountTypes {
			get {
				return "CentralAccountTypes";
			}
		}

		/// <summary>
		/// Return the name of the BookYears property in the object 
		/// </summary>
		public static string BookYears {
			get {
				return "BookYears";
			}
		}

		/// <summary>
		/// Return the name of the VatTree property in the object 
		/// </summary>
		public static string VatTree {
			get {
				return "VatTree";
			}
		}

		/// <summary>
		/// Return the name of the LanguagesReporting property in the object 
		/// </summary>
		public static string LanguagesReporting {
			get {
				return "LanguagesReporting";
			}
		}

		/// <summary>
		/// Return the name of the LanguagesThird property in the object 
		/// </summary>
		public static string LanguagesThird {
			get {
				return "LanguagesThird";
			}
		}
	}

    /// <summary>
    /// Relation map for this folder. Currency, Currency2 and LegislationCountry pass two extra
    /// flags that Third and DefaultLanguage leave out, so the relations are not handled the same
    /// way. VatTree and BookYears use Cascade.AllInsert, so their children are inserted along with
    /// the folder. Only the VAT root nodes, those whose Parent_Id is null, are mapped, ordered by
    /// ParentIndex. Book years are ordered by Period.Number. If an order column or the null-parent
    /// condition is changed here, the same change must be made in the VatTree and BookYears
    /// getters, or loading and saving will disagree.
    /// </summary>
    internal override IList<MapItem> GetMappings()
        {
            return new List<MapItem>()
                       {
						new MapItem("Third", typeof(Third), Folder.Names.Third_Id, Cascade.ExceptReference),
						new MapItem("Currency", typeof(Currency), Obdalin.CYTELIO.OM.Currency.Names.Folder_Id, Cascade.ExceptReference, false, true),
						new MapItem("Currency2", typeof(Currency), Obdalin.CYTELIO.OM.Currency.Names.Folder_Id, Cascade.ExceptReference, false, true),
						new MapItem("DefaultLanguage", typeof(Language), Language.Names.Folder_Id, Cascade.ExceptReference),
						new MapItem("LegislationCountry", typeof(Country), Country.Names.Folder_Id, Cascade.ExceptReference, false, true),
						
						new MapItem("VatTree", typeof(Obdalin.CYTELIO.OM.Accounting.VatGroup), Obdalin.CYTELIO.OM.Accounting.Vat.Names.Folder_Id, Cascade.AllInsert, true, true)
							{ OrderColumn = Obdalin.CYTELIO.OM.Accounting.Vat.Names.ParentIndex, ConditionExpress = new ConditionExpress(OperatorExpress.IsNull, Obdalin.CYTELIO.OM.Accounting.Vat.Names.Parent_Id)},
						new MapItem("BookYears", typeof(Obdalin.CYTELIO.OM.Accounting.BookYear), Obdalin.CYTELIO.OM.Accounting.Period.Names.Folder_Id, Cascade.AllInsert, true, true)
							{ OrderColumn = Obdalin.CYTELIO.OM.Accounting.Period.Names.Number},
                           };
        }

        #region properties
        #region Non-Mapped Properties

        // Fields
        private int _version;
        /// <summary>
        /// The version of the object in the database. This version is control by the database and set by the persistor.
        /// The version is used to prevent writing a updated element which was up to date
        ///  
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            set
            {
                // SetProperty carries the property name from Names. That name must match the
                // member name the rest of the mapping uses.
                SetProperty(ref _version, Names.Version, value);
            }
        }

        private DateTime? _modified;
        /// <summary>
        /// The date and time of the last modification. On most places this field is read only, as it is being filled by the system. If you still try to assign a value then on save it will be overwritten again    
        /// </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        private Guid _modifiedBy;
        /// <summary>
        /// The rights.login.id of the last person who updated this object in some way.
        /// This field is filled by the serveur. All values set will be overwritten upon save    
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }
        
        private DateTime? _created;
        /// <summary>
        /// The date an time for the creation of this object on the server. This field is only filled once when the object is saved. Afterwards the field is immutable.
        /// The field is usefull to sort data in the order they were entered in the database.
        /// The field can be set manually however it will not be saved to the database if it was not null at loading
        ///   
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        private Guid _createdBy;
        /// <summary>
        /// The person who created this object the first time on the database.
        /// Will be 0000-0000-00000-00000 if the system create the object.
        /// The field can be set manually however it will not be saved to the database if it was not null at loading
        ///    
        /// </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }
        
        private Guid _bookYear_Id;
        /// <summary>
        /// The main book year
        /// </summary>
        public virtual Guid BookYear_Id
        {
            get { return _bookYear_Id; }
            set
            {
                SetProperty(ref _bookYear_Id, Names.BookYear_Id, value);
            }
        }

        private Guid _language_Id;
        /// <summary>
        /// The default language of the folder
        /// </summary>
        public virtual Guid Language_Id
        {
            get { return _language_Id; }
            set
            {
                SetProperty(ref _language_Id, Names.Language_Id, value);
            }
        }

        private Guid _third_Id;
        /// <summary>
        /// The representing account for this folder
        /// </summary>
        public virtual Guid Third_Id
        {
            get { return _third_Id; }
            set
            {
                SetProperty(ref _third_Id, Names.Third_Id, value);
            }
        }

        private Guid _currency_Id;
        /// <summary>
        /// The default currency
        /// </summary>
        public virtual Guid Currency_Id
        {
            get { return _currency_Id; }
            set
            {
                SetProperty(ref _currency_Id, Names.Currency_Id, value);
            }
        }

        /// <summary>
        /// This currency is optional, so the Guid may be empty when no secondary currency is set.
        /// </summary>
        private Guid _currency2_Id;
        /// <summary>
        /// Optional secondary currency
        /// </summary>
        public virtual Guid Currency2_Id
        {
            get { return _currency2_Id; }
            set
            {
                SetProperty(ref _currency2_Id, Names.Currency2_Id, value);
            }
        }

        private Guid _country_Id;
        /// <summary>
        /// The default country for the NCC
        /// </summary>
        public virtual Guid Country_Id
        {
            get { return _country_Id; }
            set
            {
                SetProperty(ref _country_Id, Names.Country_Id, value);
            }
        }

        private string _code;
        public virtual string Code
        {
            get { return _code; }
            set
            {
                SetProperty(ref _code, Names.Code, value);
            }
        }

        private string _name;
        public virtual string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, Names.Name, value);
            }
        }

        private string _vatNumber;
        /// <summary>
        /// The main VAT identification
        /// </summary>
        public virtual string VatNumber
        {
            get { return _vatNumber; }
            set
            {
                SetProperty(ref _vatNumber, Names.VatNumber, value);
            }
        }

        private string _activationKey;
        /// <summary>
        /// The activation key provided by the distributor to release the application
        /// </summary>
        public virtual string ActivationKey
        {
            get { return _activationKey; }
            set
            {
                SetProperty(ref _activationKey, Names.ActivationKey, value);
            }
        }

        private MigrationStatusEnum _migrationStatus;
        /// <summary>
        /// The migration status
        /// </summary>
        public virtual MigrationStatusEnum MigrationStatus
        {
            get { return _migrationStatus; }
            set
            {
                SetProperty(ref _migrationStatus, Names.MigrationStatus, value);
            }
        }

        private bool _isNPO;
        /// <summary>
        /// For NPO folder (non profit organization)
        /// </summary>
        public virtual bool IsNPO
        {
            get { return _isNPO; }
            set
            {
                SetProperty(ref _isNPO, Names.IsNPO, value);
            }
        }

        private string _settings;
        /// <summary>
        /// Settings of the module option in Json format
        /// </summary>
        public virtual string Settings
        {
            get { return _settings; }
            set
            {
                SetProperty(ref _settings, Names.Settings, value);
            }
        }

        private string _localizedSettings;
        /// <summary>
        /// Client localized module option settings 
        /// </summary>
        public virtual string LocalizedSettings
        {
            get { return _localizedSettings; }
            set
            {
                SetProperty(ref _localizedSettings, Names.LocalizedSettings, value);
            }
        }

        private int _settingsVersion;
        /// <summary>
        /// The version of the settings module of the folder
        /// </summary>
        public virtual int SettingsVersion
        {
            get { return _settingsVersion; }
            set
            {
                SetProperty(ref _settingsVersion, Names.SettingsVersion, value);
            }
        }

        private DateTime? _lastModified;
        public virtual DateTime? LastModified
        {
            get { return _lastModified; }
            set
            {
                SetProperty(ref _lastModified, Names.LastModified, value);
            }
        }

        private MemoType _memoType;
        public virtual MemoType MemoType
        {
            get { return _memoType; }
            set
            {
                SetProperty(ref _memoType, Names.MemoType, value);
            }
        }

        private string _memo;
        public virtual string Memo
        {
            get { return _memo; }
            set
            {
                SetProperty(ref _memo, Names.Memo, value);
            }
        }

        /// <summary>
        /// The names are joined by "|". Splitting must use the same separator.
        /// </summary>
        private string _externalModules;
        /// <summary>
        /// A list of woont modules that will be merged to this folder when they are opened next time. String containing list of names separated by "|"
        /// </summary>
        public virtual string ExternalModules
        {
            get { return _externalModules; }
            set
            {
                SetProperty(ref _externalModules, Names.ExternalModules, value);
            }
        }

        private DateTime? _validFrom;
        /// <summary>
        /// The starting date from which the customer is valid
        /// </summary>
        public virtual DateTime? ValidFrom
        {
            get { return _validFrom; }
            set
            {
                SetProperty(ref _validFrom, Names.ValidFrom, value);
            }
        }

        private DateTime? _validTo;
        /// <summary>
        /// The ending date until which the customer is valid
        /// </summary>
        public virtual DateTime? ValidTo
        {
            get { return _validTo; }
            set
            {
                SetProperty(ref _validTo, Names.ValidTo, value);
            }
        }
        
        #endregion
        #region Mapped Properties

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Code and Name are the only mandatory fields. A new list is built on each read.
                return new List<MandatoryField>()
                           {
                               new MandatoryField(Names.Code,typeof(string), ""),
                               new MandatoryField(Names.Name,typeof(string), ""),                          
                           };
            }
        }
        private Obdalin.CYTELIO.OM.Accounting.BookYear _bookYearCurrent;
        /// <summary>
        /// The main book year
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "BookYearCurrent", ReferenceField = "BookYear_Id")]
        [MetaInfo(PropertyName = "BookYearCurrent",
            ColumnId = "BookYear_Id", PropertyType = "BookYear")]
        public Obdalin.CYTELIO.OM.Accounting.BookYear BookYearCurrent
        {
            // Resolves the BookYear whose id is BookYear_Id. The setter writes the new object's id
            // back to BookYear_Id through the callback, which keeps the object and the key in
            // step.
            get { return Bind(ref _bookYearCurrent, BookYear_Id, false); }
            // Assigning the object also updates BookYear_Id. Setting BookYear_Id alone does not
            // clear _bookYearCurrent here.
            set { Set(ref _bookYearCurrent, value, (p) => BookYear_Id = p, false); }
        }

        private Currency _currency;
        /// <summary>
        /// The default currency
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Currency",
            ColumnId = "Currency_Id", PropertyType = "Currency")]
        public Currency Currency
        {
            // Uses false like BookYearCurrent and Currency2. DefaultLanguage, Third and
            // LegislationCountry pass true. Keep the same flag on the getter and setter of each
            // property.
            get { return Bind(ref _currency, Currency_Id, false); }
            set { Set(ref _currency, value, (p) => Currency_Id = p, false); }
        }

        private Currency _currency2;
        /// <summary>
        /// Optional secondary currency
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Currency2",
            ColumnId = "Currency2_Id", PropertyType = "Currency")]
        public Currency Currency2
        {
            get { return Bind(ref _currency2, Currency2_Id, false); }
            set { Set(ref _currency2, value, (p) => Currency2_Id = p, false); }
        }

        private Language _defaultLanguage;
        /// <summary>
        /// The default language of the folder
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "DefaultLanguage",
            ColumnId = "Language_Id", PropertyType = "Language")]
        public Language DefaultLanguage
        {
            // Passes true, where Currency passes false. The getter and setter use the same value.
            get { return Bind(ref _defaultLanguage, Language_Id, true); }
            set { Set(ref _defaultLanguage, value, (p) => Language_Id = p, true); }
        }

        private Third _third;
        /// <summary>
        /// The representing account for this folder
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Third",
            ColumnId = "Third_Id", PropertyType = "Third")]
        public Third Third
        {
            get { return Bind(ref _third, Third_Id, true); }
            set { Set(ref _third, value, (p) => Third_Id = p, true); }
        }

        private Country _legislationCountry;
        /// <summary>
        /// The default country for the NCC
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "LegislationCountry",
            ColumnId = "Country_Id", PropertyType = "Country")]
        public Country LegislationCountry
        {
            get { return Bind(ref _legislationCountry, Country_Id, true); }
            set { Set(ref _legislationCountry, value, (p) => Country_Id = p, true); }
        }

        private Folder_Defaults _defaults;
        /// <summary>
        /// The default settings for a user for UI, documents, templates and spreading
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Defaults",
            ColumnId = "Id", IsReverseMapping=true, ReferenceColumn="Folder_Id", PropertyType = "Folder_Defaults")]
        public Folder_Defaults Defaults
        {
            // This is a reverse mapping. The Folder_Defaults row is found by its Folder_Id column,
            // which matches this folder's Id. No id on the folder points to it, so the setter
            // passes null in place of a key callback.
            get { return Bind(ref _defaults, Folder_Defaults.Names.Folder_Id, Id, true); }
            // With no key callback, assigning Defaults does not change any id field on the folder.
            set { Set(ref _defaults, value, null, true); }
        }

        private IList<Language> _languagesReporting;
        [DbIgnore]
        [MetaInfo(IsList = true,
            PropertyType = "Language", MiddleType = "Obdalin.CYTELIO.OM.Folder_LanguageReporting",
            LinkColumn = "Language_Id", MainColumn = "Folder_Id", MainId = "Id")]
        public virtual IList<Language> LanguagesReporting
        {
            // The Folder_LanguageReporting link table resolves many languages for this folder, in
            // the order of its Order column. The false flag is also passed to SetList, so the
            // getter and setter stay consistent.
            get { return BindList(ref _languagesReporting, typeof(Folder_LanguageReporting), Folder_LanguageReporting.Names.Language_Id, Folder_LanguageReporting.Names.Folder_Id, Id, false, null, Folder_LanguageReporting.Names.Order); }
            // The false flag matches the getter. Keep the two in step.
            set { SetList(ref _languagesReporting, value, false); }
        }

        private IList<Language> _languagesThird;
        [DbIgnore]
        [MetaInfo(IsList = true,
            PropertyType = "Language", MiddleType = "Obdalin.CYTELIO.OM.Folder_LanguageThird",
            LinkColumn = "Language_Id", MainColumn = "Folder_Id", MainId = "Id")]
        public virtual IList<Language> LanguagesThird
        {
            // Uses the same link-table pattern as LanguagesReporting, but through
            // Folder_LanguageThird and its own Order column.
            get { return BindList(ref _languagesThird, typeof(Folder_LanguageThird), Folder_LanguageThird.Names.Language_Id, Folder_LanguageThird.Names.Folder_Id, Id, false, null, Folder_LanguageThird.Names.Order); }
            // The false flag matches the getter. Keep the two in step.
            set { SetList(ref _languagesThird, value, false); }
        }

        private IList<Customer> _customers;
        [DbIgnore]
        [MetaInfo(PropertyName = "Customers", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "Customer")]
        public virtual IList<Customer> Customers
        {
            get { return BindList(ref _customers, BaseCustomer.Names.Folder_Id, Id, true); }
            set { SetList(ref _customers, value); }
        }

        private IList<Supplier> _suppliers;
        [DbIgnore]
        [MetaInfo(PropertyName = "Suppliers", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "Supplier")]
        public virtual IList<Supplier> Suppliers
        {
            get { return BindList(ref _suppliers, BaseSupplier.Names.Folder_Id, Id, true); }
            set { SetList(ref _suppliers, value); }
        }

        private IList<Obdalin.CYTELIO.OM.Accounting.PayCode> _payCodes;
        [DbIgnore]
        [MetaInfo(PropertyName = "PayCodes", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "PayCode")]
        public virtual IList<Obdalin.CYTELIO.OM.Accounting.PayCode> PayCodes
        {
            get { return BindList(ref _payCodes, Obdalin.CYTELIO.OM.Accounting.PayCode.Names.Folder_Id, Id, true); }
            set { SetList(ref _payCodes, value); }
        }

        private IList<Obdalin.CYTELIO.OM.Accounting.ALTemplateBooking> _aLTemplateBookings;
        [DbIgnore]
        [MetaInfo(PropertyName = "ALTemplateBookings", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "ALTemplateBooking")]
        public virtual IList<Obdalin.CYTELIO.OM.Accounting.ALTemplateBooking> ALTemplateBookings
        {
            get { return BindList(ref _aLTemplateBookings, Obdalin.CYTELIO.OM.Accounting.ALTemplateBooking.Names.Folder_Id, Id, true); }
            set { SetList(ref _aLTemplateBookings, value); }
        }

        private IList<SupplierCategory> _supplierCategories;
        [DbIgnore]
        [MetaInfo(PropertyName = "SupplierCategories", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "SupplierCategory")]
        public virtual IList<SupplierCategory> SupplierCategories
        {
            // SupplierCategories, CustomerCategories, ALCategories and GLCategories all filter on
            // FolderCategory.Names.Folder_Id. They tell the rows apart only by the element type
            // passed to BindList. Keep the element type of each list in step with its MetaInfo
            // PropertyType.
            get { return BindList(ref _supplierCategories, FolderCategory.Names.Folder_Id, Id, true); }
            set { SetList(ref _supplierCategories, value); }
        }

        private IList<CustomerCategory> _customerCategories;
        [DbIgnore]
        [MetaInfo(PropertyName = "CustomerCategories", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "CustomerCategory")]
        public virtual IList<CustomerCategory> CustomerCategories
        {
            get { return BindList(ref _customerCategories, FolderCategory.Names.Folder_Id, Id, true); }
            set { SetList(ref _customerCategories, value); }
        }

        private IList<ALCategory> _aLCategories;
        [DbIgnore]
        [MetaInfo(PropertyName = "ALCategories", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "ALCategory")]
        public virtual IList<ALCategory> ALCategories
        {
            get { return BindList(ref _aLCategories, FolderCategory.Names.Folder_Id, Id, true); }
            set { SetList(ref _aLCategories, value); }
        }

        private IList<GLCategory> _gLCategories;
        [DbIgnore]
        [MetaInfo(PropertyName = "GLCategories", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "GLCategory")]
        public virtual IList<GLCategory> GLCategories
        {
            get { return BindList(ref _gLCategories, FolderCategory.Names.Folder_Id, Id, true); }
            set { SetList(ref _gLCategories, value); }
        }

        private IList<Obdalin.CYTELIO.OM.Accounting.GLAccount> _gLAccounts;
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccounts", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "GLAccount")]
        public virtual IList<Obdalin.CYTELIO.OM.Accounting.GLAccount> GLAccounts
        {
            get { return BindList(ref _gLAccounts, Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Folder_Id, Id, true); }
            set { SetList(ref _gLAccounts, value); }
        }

        private IList<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> _centralAccountTypes;
        [DbIgnore]
        [MetaInfo(PropertyName = "CentralAccountTypes", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "CentralAccountType")]
        public virtual IList<Obdalin.CYTELIO.OM.Accounting.CentralAccountType> CentralAccountTypes
        {
            get { return BindList(ref _centralAccountTypes, Obdalin.CYTELIO.OM.Accounting.CentralAccountType.Names.Folder_Id, Id, true); }
            set { SetList(ref _centralAccountTypes, value); }
        }

        private IList<Obdalin.CYTELIO.OM.Accounting.BookYear> _bookYears;
        [DbIgnore]
        [MetaInfo(PropertyName = "BookYears", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "BookYear")]
        public virtual IList<Obdalin.CYTELIO.OM.Accounting.BookYear> BookYears
        {
            // Book years are ordered by Period.Number, the same order column used for BookYears in
            // GetMappings.
            get { return BindList(ref _bookYears, Obdalin.CYTELIO.OM.Accounting.Period.Names.Folder_Id, Id, true, Obdalin.CYTELIO.OM.Accounting.Period.Names.Number); }
            set { SetList(ref _bookYears, value); }
        }

        private IList<Obdalin.CYTELIO.OM.Accounting.Vat> _vatTree;
        [DbIgnore]
        [MetaInfo(PropertyName = "VatTree", IsList = true,
            ColumnId = "Id", ReferenceColumn = "Folder_Id", PropertyType = "Vat")]
        public virtual IList<Obdalin.CYTELIO.OM.Accounting.Vat> VatTree
        {
            // Binds only the root VAT nodes, where Parent_Id is null, ordered by ParentIndex. This
            // matches the VatTree entry in GetMappings. Lower levels of the tree are not placed in
            // this list.
            get { return BindList(ref _vatTree, Obdalin.CYTELIO.OM.Accounting.Vat.Names.Folder_Id, Id, new ConditionExpress(OperatorExpress.IsNull, Obdalin.CYTELIO.OM.Accounting.Vat.Names.Parent_Id), true, Obdalin.CYTELIO.OM.Accounting.Vat.Names.ParentIndex); }
            set { SetList(ref _vatTree, value); }
        }
        #endregion
        #endregion
    	
        /// <summary>
        /// Force clone to have the right type
        /// </summary>
        public Folder CloneObject()
        {
            // Copies only the scalar fields and the id keys. The bound objects and lists
            // (Currency, Third, BookYears, VatTree and others) are not copied. A clone will
            // resolve them again from the ids it carries.
            return new Folder()
            {
				Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                BookYear_Id = this.BookYear_Id,
                Language_Id = this.Language_Id,
                Third_Id = this.Third_Id,
                Currency_Id = this.Currency_Id,
                Currency2_Id = this.Currency2_Id,
                Country_Id = this.Country_Id,
                Code = this.Code,
                Name = this.Name,
                VatNumber = this.VatNumber,
                ActivationKey = this.ActivationKey,
                MigrationStatus = this.MigrationStatus,
                IsNPO = this.IsNPO,
                Settings = this.Settings,
                LocalizedSettings = this.LocalizedSettings,
                SettingsVersion = this.SettingsVersion,
                LastModified = this.LastModified,
                MemoType = this.MemoType,
                Memo = this.Memo,
                ExternalModules = this.ExternalModules,
                ValidFrom = this.ValidFrom,
                ValidTo = this.ValidTo,
											};
        }
   
        /// <summary>
        /// Builds lookups that return the Currency.Code for Currency_Id and Currency2_Id, each
        /// joined on the Currency Id. The result is a dictionary from sub-property name to code.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            
            List<SubPropertyInfo> prop = new List<SubPropertyInfo>();
            
            SubPropertyInfo cu = new SubPropertyInfo();
                     
            // The value returned for this entry is the currency's Code, not its id.
            cu.FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code;
            cu.ObjectPropertyType = typeof(Currency);
            // The join starts from the folder's Currency_Id column and targets the currency's Id.
            cu.PropertyReferenceFrom = Folder.Names.Currency_Id;
            cu.PropertyReferenceTo = "Id";
            // "Currency" is the key of this entry in the returned dictionary.
            cu.PropertyName = "Currency";            
            prop.Add(cu);
            SubPropertyInfo cu2 = new SubPropertyInfo();
                     
            cu2.FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code;
            cu2.ObjectPropertyType = typeof(Currency);
            // This entry is the same as the one above, but it goes through Currency2_Id. It is
            // keyed "Currency2", so the two codes do not overwrite each other.
            cu2.PropertyReferenceFrom = Folder.Names.Currency2_Id;
            cu2.PropertyReferenceTo = "Id";
            cu2.PropertyName = "Currency2";            
            prop.Add(cu2);
            
            // The generic argument Folder tells GetSubCode which type the lookups start from.
            return this.GetSubCode<Folder>(Id,prop);
        }
    }
}
