/*
 * Contract is a persisted record with audit and version fields, a code and description, several
 * Guid reference columns, dates, amounts, and object-valued navigation properties. Every stored
 * property writes through SetProperty with its key from the nested Names class. Each navigation
 * property pairs a private cache field with its *_Id column: the getter hands both to Bind, and
 * the setter hands Set a lambda that writes the id back through the column's own setter.
 * CloneObject copies the column values. GetSubCodes lists seven of those references (customer,
 * supplier, person, prospect, type, status, currency) and passes the list and the contract's Id to
 * GetSubCode.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.OM
{
    public class Contract : BaseOM,IVersionOM,IAuditLog
    {
        /// <summary>
        /// String keys matching the property names. The setters pass them to SetProperty, and
        /// GetSubCodes and DescriptionLocalized also use them. They are literals rather than
        /// nameof, so renaming a property does not update its key; keep both in step by hand.
        /// </summary>
        public class Names{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Code { get { return "Code"; } }
			public static string Description { get { return "Description"; } }
			public static string ForUser_Id { get { return "ForUser_Id"; } }
			public static string ForContact_Id { get { return "ForContact_Id"; } }
			public static string ForCustomer_Id { get { return "ForCustomer_Id"; } }
			public static string ForSupplier_Id { get { return "ForSupplier_Id"; } }
			public static string ForPerson_Id { get { return "ForPerson_Id"; } }
			public static string ForProspect_Id { get { return "ForProspect_Id"; } }
			public static string BankAccount_Id { get { return "BankAccount_Id"; } }
			public static string Type_Id { get { return "Type_Id"; } }
			public static string Status_Id { get { return "Status_Id"; } }
			public static string BeginDate { get { return "BeginDate"; } }
			public static string EndDate { get { return "EndDate"; } }
			public static string AniversaryDate { get { return "AniversaryDate"; } }
			public static string Currency_Id { get { return "Currency_Id"; } }
			public static string Amount { get { return "Amount"; } }
			public static string Amount2 { get { return "Amount2"; } }
			public static string CurrencyAmount { get { return "CurrencyAmount"; } }
			public static string LineOrder { get { return "LineOrder"; } }
			public static string SalaryCategory { get { return "SalaryCategory"; } }
			public static string ForContact { get { return "ForContact"; } }
			public static string ForCustomer { get { return "ForCustomer"; } }
			public static string ForSupplier { get { return "ForSupplier"; } }
			public static string ForPerson { get { return "ForPerson"; } }
			public static string ForProspect { get { return "ForProspect"; } }
			public static string BankAccount { get { return "BankAccount"; } }
			public static string Type { get { return "Type"; } }
			public static string Status { get { return "Status"; } }
			public static string Currency { get { return "Currency"; } }
			public static string Localized { get { return "Localized"; } }
			public static string DescriptionLocalized { get { return "DescriptionLocalized"; } }
		}
		/// <summary>
		/// Version and the four audit fields below match the IVersionOM and IAuditLog interfaces
		/// the class lists. They follow the same backing-field and SetProperty pattern as every
		/// other stored property.
		/// </summary>
		private int _version;

        /// <summary>
        /// Each setter passes the backing field by ref, the Names key and the new value to
        /// SetProperty. A new stored property needs the same three parts (field, Names entry,
        /// SetProperty call) and a line in CloneObject.
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty<int>(ref _version,Names.Version, value); }
        }
        private DateTime? _modified;

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty<DateTime?>(ref _modified,Names.Modified, value); }
        }
        private Guid _modifiedBy;

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty<Guid>(ref _modifiedBy,Names.ModifiedBy, value); }
        }
        private DateTime? _created;

        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty<DateTime?>(ref _created,Names.Created, value); }
        }
        private Guid _createdBy;

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty<Guid>(ref _createdBy,Names.CreatedBy, value); }
        }
        private string _code;

        public virtual string Code
        {
            get { return _code; }
            set { SetProperty<string>(ref _code,Names.Code, value); }
        }
        private string _description;

        public virtual string Description
        {
            get { return _description; }
            set { SetProperty<string>(ref _description,Names.Description, value); }
        }
        /// <summary>
        /// ForUser_Id is stored and cloned like the other reference ids. Unlike them, it has no
        /// object property in this class and no entry in GetSubCodes.
        /// </summary>
        private Guid _forUser_Id;

        public virtual Guid ForUser_Id
        {
            get { return _forUser_Id; }
            set { SetProperty<Guid>(ref _forUser_Id,Names.ForUser_Id, value); }
        }
        /// <summary>
        /// Guid reference columns default to Guid.Empty until assigned. The object property further
        /// down writes to this setter through its lambda, so both routes end in the same
        /// SetProperty call.
        /// </summary>
        private Guid _forContact_Id;

        public virtual Guid ForContact_Id
        {
            get { return _forContact_Id; }
            set { SetProperty<Guid>(ref _forContact_Id,Names.ForContact_Id, value); }
        }
        private Guid _forCustomer_Id;

        public virtual Guid ForCustomer_Id
        {
            get { return _forCustomer_Id; }
            set { SetProperty<Guid>(ref _forCustomer_Id,Names.ForCustomer_Id, value); }
        }
        private Guid _forSupplier_Id;

        public virtual Guid ForSupplier_Id
        {
            get { return _forSupplier_Id; }
            set { SetProperty<Guid>(ref _forSupplier_Id,Names.ForSupplier_Id, value); }
        }
        private Guid _forPerson_Id;

        public virtual Guid ForPerson_Id
        {
            get { return _forPerson_Id; }
            set { SetProperty<Guid>(ref _forPerson_Id,Names.ForPerson_Id, value); }
        }
        private Guid _forProspect_Id;

        public virtual Guid ForProspect_Id
        {
            get { return _forProspect_Id; }
            set { SetProperty<Guid>(ref _forProspect_Id,Names.ForProspect_Id, value); }
        }
        private Guid _bankAccount_Id;

        public virtual Guid BankAccount_Id
        {
            get { return _bankAccount_Id; }
            set { SetProperty<Guid>(ref _bankAccount_Id,Names.BankAccount_Id, value); }
        }
        private Guid _type_Id;

        public virtual Guid Type_Id
        {
            get { return _type_Id; }
            set { SetProperty<Guid>(ref _type_Id,Names.Type_Id, value); }
        }
        private Guid _status_Id;

        public virtual Guid Status_Id
        {
            get { return _status_Id; }
            set { SetProperty<Guid>(ref _status_Id,Names.Status_Id, value); }
        }
        /// <summary>
        /// All three dates are nullable and independent: nothing here requires EndDate to be after
        /// BeginDate, or AniversaryDate to fall between them.
        /// </summary>
        private DateTime? _beginDate;

        public virtual DateTime? BeginDate
        {
            get { return _beginDate; }
            set { SetProperty<DateTime?>(ref _beginDate,Names.BeginDate, value); }
        }
        private DateTime? _endDate;

        public virtual DateTime? EndDate
        {
            get { return _endDate; }
            set { SetProperty<DateTime?>(ref _endDate,Names.EndDate, value); }
        }
        private DateTime? _aniversaryDate;

        public virtual DateTime? AniversaryDate
        {
            get { return _aniversaryDate; }
            set { SetProperty<DateTime?>(ref _aniversaryDate,Names.AniversaryDate, value); }
        }
        private Guid _currency_Id;

        public virtual Guid Currency_Id
        {
            get { return _currency_Id; }
            set { SetProperty<Guid>(ref _currency_Id,Names.Currency_Id, value); }
        }
        /// <summary>
        /// Amount, Amount2 and CurrencyAmount are three separate decimals. No code here derives one
        /// from another or from Currency_Id, so callers must keep them consistent.
        /// </summary>
        private decimal _amount;

        public virtual decimal Amount
        {
            get { return _amount; }
            set { SetProperty<decimal>(ref _amount,Names.Amount, value); }
        }
        private decimal _amount2;

        public virtual decimal Amount2
        {
            get { return _amount2; }
            set { SetProperty<decimal>(ref _amount2,Names.Amount2, value); }
        }
        private decimal _currencyAmount;

        public virtual decimal CurrencyAmount
        {
            get { return _currencyAmount; }
            set { SetProperty<decimal>(ref _currencyAmount,Names.CurrencyAmount, value); }
        }

        /// <summary>
        /// Nullable, so an unset line order is null rather than zero.
        /// </summary>
        private int? _lineOrder;
        public virtual int? LineOrder
        {
            get { return _lineOrder; }
            set { SetProperty<int?>(ref _lineOrder, Names.LineOrder, value); }
        }

        /// <summary>
        /// Goes through SetProperty like the other stored values. It is the last member set in
        /// CloneObject's initializer.
        /// </summary>
        private SalaryCategory _salaryCategory;

        public virtual SalaryCategory SalaryCategory
        {
            get { return _salaryCategory; }
            set { SetProperty<SalaryCategory>(ref _salaryCategory, Names.SalaryCategory, value); }
        }

        /// <summary>
        /// Builds a new array on every read, so changing the returned array has no effect on later
        /// reads. Its single entry (the Description key) sits at the same position as the single
        /// column in LocalizedColumns.
        /// </summary>
        public virtual string[] LocalizedProperties
        {
            get
            {
                return new string[]{
                    Names.Description
                };
            }
        }

        /// <summary>
        /// One column name, at the same index as Names.Description in LocalizedProperties. Add any
        /// further localized property to both arrays at matching positions.
        /// </summary>
        public virtual string[] LocalizedColumns
        {
            get
            {
                return new string[]{
                    LocData.Names.largestring0
                };
            }
        }

        /// <summary>
        /// A new list is built on each read, and its only entry is Code as a string with an empty
        /// third argument. Adding a required field means adding another MandatoryField here.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>() { 
				new MandatoryField("Code", typeof(string), ""),  
                };
            }
        }

        /// <summary>
        /// Has no backing field and is computed on every read. It passes the Description key and
        /// the current Description value to GetLocalizedValue, and it is not part of CloneObject.
        /// </summary>
        [DbIgnore]
        public string DescriptionLocalized
        {
            get
            {
                return GetLocalizedValue(Names.Description, Description);
            }
        }

        /// <summary>
        /// Cache for the ForContact object. It is never copied by CloneObject, so a clone starts
        /// with this field null and its getter calls Bind again with the copied ForContact_Id.
        /// </summary>
        private Contact _forContact;

        /// <summary>
        /// MetaInfo ties the object property to its id column by name. nameof(Contact) yields
        /// "Contact".
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ForContact", ColumnId = "ForContact_Id", PropertyType=nameof(Contact))]
        public Contact ForContact
        {
            // Bind receives the cache field by ref, the current ForContact_Id, false, and the
            // property name. All eight navigation getters in this class use this same call shape.
            get
            {
                return Bind<Contact>(ref _forContact, ForContact_Id, false, "ForContact");
            }
            set
            {
                // Set receives the cache field, the new object and a lambda that assigns
                // ForContact_Id. The id update therefore runs through the ForContact_Id setter and
                // its SetProperty call.
                Set<Contact>(ref _forContact, value, p => ForContact_Id = p, false, "ForContact");
            }
        }

        private Customer _forCustomer;

        /// <summary>
        /// nameof on the fully qualified Obdalin.CYTELIO.OM.Customer yields only the last
        /// identifier, "Customer", the same as nameof(Customer) would.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ForCustomer", ColumnId = "ForCustomer_Id", PropertyType=nameof(Obdalin.CYTELIO.OM.Customer))]
        public Customer ForCustomer
        {
            get
            {
                return Bind<Customer>(ref _forCustomer, ForCustomer_Id, false, "ForCustomer");
            }
            set
            {
                Set<Customer>(ref _forCustomer, value, p => ForCustomer_Id = p, false, "ForCustomer");
            }
        }

        private Supplier _forSupplier;

        [DbIgnore]
        [MetaInfo(PropertyName = "ForSupplier", ColumnId = "ForSupplier_Id", PropertyType=nameof(Obdalin.CYTELIO.OM.Supplier))]
        public Supplier ForSupplier
        {
            get
            {
                return Bind<Supplier>(ref _forSupplier, ForSupplier_Id, false, "ForSupplier");
            }
            set
            {
                Set<Supplier>(ref _forSupplier, value, p => ForSupplier_Id = p, false, "ForSupplier");
            }
        }

        private Person _forPerson;

        [DbIgnore]
        [MetaInfo(PropertyName = "ForPerson", ColumnId = "ForPerson_Id", PropertyType=nameof(Person))]
        public Person ForPerson
        {
            get
            {
                return Bind<Person>(ref _forPerson, ForPerson_Id, false, "ForPerson");
            }
            set
            {
                Set<Person>(ref _forPerson, value, p => ForPerson_Id = p, false, "ForPerson");
            }
        }

        private Prospect _forProspect;

        [DbIgnore]
        [MetaInfo(PropertyName = "ForProspect", ColumnId = "ForProspect_Id", PropertyType=nameof(Prospect))]
        public Prospect ForProspect
        {
            get
            {
                return Bind<Prospect>(ref _forProspect, ForProspect_Id, false, "ForProspect");
            }
            set
            {
                Set<Prospect>(ref _forProspect, value, p => ForProspect_Id = p, false, "ForProspect");
            }
        }

        /// <summary>
        /// The property has the same name as its type. Bind&lt;BankAccount&gt; and
        /// nameof(BankAccount) give the type name "BankAccount" either way. This reference is not
        /// listed in GetSubCodes.
        /// </summary>
        private BankAccount _bankAccount;

        [DbIgnore]
        [MetaInfo(PropertyName = "BankAccount", ColumnId = "BankAccount_Id", PropertyType=nameof(BankAccount))]
        public BankAccount BankAccount
        {
            get
            {
                return Bind<BankAccount>(ref _bankAccount, BankAccount_Id, false, "BankAccount");
            }
            set
            {
                Set<BankAccount>(ref _bankAccount, value, p => BankAccount_Id = p, false, "BankAccount");
            }
        }

        /// <summary>
        /// Type and Status also carry ObdaLinSerializeCustomDisplay, naming the id column (Type_Id
        /// here) as its ReferenceField. The other navigation properties do not have this attribute.
        /// </summary>
        private ContractType _type;

        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Type", ReferenceField = "Type_Id")]
        [MetaInfo(PropertyName = "Type", ColumnId = "Type_Id", PropertyType=nameof(ContractType))]
        public ContractType Type
        {
            get
            {
                return Bind<ContractType>(ref _type, Type_Id, false, "Type");
            }
            set
            {
                Set<ContractType>(ref _type, value, p => Type_Id = p, false, "Type");
            }
        }

        private ContractStatus _status;

        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Status", ReferenceField = "Status_Id")]
        [MetaInfo(PropertyName = "Status", ColumnId = "Status_Id", PropertyType=nameof(ContractStatus))]
        public ContractStatus Status
        {
            get
            {
                return Bind<ContractStatus>(ref _status, Status_Id, false, "Status");
            }
            set
            {
                Set<ContractStatus>(ref _status, value, p => Status_Id = p, false, "Status");
            }
        }

        /// <summary>
        /// Property and type share the name Currency. GetSubCodes writes OM.Currency.Names.Code to
        /// name the type's Names class explicitly.
        /// </summary>
        private Currency _currency;

        [DbIgnore]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType=nameof(Currency))]
        public Currency Currency
        {
            get
            {
                return Bind<Currency>(ref _currency, Currency_Id, false, "Currency");
            }
            set
            {
                Set<Currency>(ref _currency, value, p => Currency_Id = p, false, "Currency");
            }
        }


        /// <summary>
        /// Copies Id and each stored column value through the public setters, so each assignment
        /// goes through SetProperty on the new object. The navigation caches, localized arrays and
        /// DescriptionLocalized are not copied; the clone's object getters rebuild from the copied
        /// ids. Add any new stored property here, or clones will silently carry its default.
        /// </summary>
        public Contract CloneObject()
        {
            return new Contract()
            {
                Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Code = Code,
				Description = Description,
				ForUser_Id = ForUser_Id,
				ForContact_Id = ForContact_Id,
				ForCustomer_Id = ForCustomer_Id,
				ForSupplier_Id = ForSupplier_Id,
				ForPerson_Id = ForPerson_Id,
				ForProspect_Id = ForProspect_Id,
				BankAccount_Id = BankAccount_Id,
				Type_Id = Type_Id,
				Status_Id = Status_Id,
				BeginDate = BeginDate,
				EndDate = EndDate,
				AniversaryDate = AniversaryDate,
				Currency_Id = Currency_Id,
				Amount = Amount,
				Amount2 = Amount2,
				CurrencyAmount = CurrencyAmount,
				LineOrder = LineOrder
				,
				SalaryCategory = SalaryCategory    
            };
        }

        /// <summary>
        /// Each SubPropertyInfo pairs a reference column on Contract (PropertyReferenceFrom) with
        /// the target type's "Id" (PropertyReferenceTo). It names the target field to return
        /// (FieldReturn) and the navigation property it belongs to. GetSubCode&lt;Contract&gt; gets
        /// the whole list together with this contract's Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();
            // Example: for the customer reference, ForCustomer_Id is matched to Customer.Id, the
            // field returned is BaseCustomer.Names.Code, and the entry is labelled "ForCustomer".
            subProperties.Add(
                                new SubPropertyInfo()
                                {
                                    FieldReturn = BaseCustomer.Names.Code,
                                    ObjectPropertyType = typeof(Customer),
                                    PropertyReferenceFrom = Names.ForCustomer_Id,
                                    PropertyReferenceTo = "Id",
                                    PropertyName = Names.ForCustomer
                                });
            subProperties.Add(
                                new SubPropertyInfo()
                                {
                                    FieldReturn = BaseSupplier.Names.Code,
                                    ObjectPropertyType = typeof(Supplier),
                                    PropertyReferenceFrom = Names.ForSupplier_Id,
                                    PropertyReferenceTo = "Id",
                                    PropertyName = Names.ForSupplier
                                });
            subProperties.Add(
                                new SubPropertyInfo()
                                {
                                    FieldReturn = Person.Names.Code,
                                    ObjectPropertyType = typeof(Person),
                                    PropertyReferenceFrom = Names.ForPerson_Id,
                                    PropertyReferenceTo = "Id",
                                    PropertyName = Names.ForPerson
                                });
            subProperties.Add(
                                new SubPropertyInfo()
                                {
                                    FieldReturn = Prospect.Names.Code,
                                    ObjectPropertyType = typeof(Prospect),
                                    PropertyReferenceFrom = Names.ForProspect_Id,
                                    PropertyReferenceTo = "Id",
                                    PropertyName = Names.ForProspect
                                });
            // ContractType and ContractStatus both derive from FolderCategory. That is why their
            // entries take the Code key from FolderCategory.Names rather than from a Names class
            // of their own.
            subProperties.Add(
                                new SubPropertyInfo()
                                {
                                    FieldReturn = FolderCategory.Names.Code,
                                    ObjectPropertyType = typeof(ContractType),
                                    PropertyReferenceFrom = Names.Type_Id,
                                    PropertyReferenceTo = "Id",
                                    PropertyName = Names.Type
                                });
            subProperties.Add(
                                new SubPropertyInfo()
                                {
                                    FieldReturn = FolderCategory.Names.Code,
                                    ObjectPropertyType = typeof(ContractStatus),
                                    PropertyReferenceFrom = Names.Status_Id,
                                    PropertyReferenceTo = "Id",
                                    PropertyName = Names.Status
                                });
            subProperties.Add(
                                new SubPropertyInfo()
                                {
                                    FieldReturn = OM.Currency.Names.Code,
                                    ObjectPropertyType = typeof(Currency),
                                    PropertyReferenceFrom = Names.Currency_Id,
                                    PropertyReferenceTo = "Id",
                                    PropertyName = Names.Currency
                                });
            
            // Only the seven references above are described. ForUser_Id, ForContact and
            // BankAccount are not in the list, so they contribute nothing to the result.
            return GetSubCode<Contract>(Id, subProperties);
       }

    }
}
