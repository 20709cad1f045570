/*
 * Models a customer record with plain columns, Guid keys to related records, related objects read
 * on demand, and lists of child rows. Every scalar setter hands its backing field by reference to
 * SetProperty, together with a key string from the nested Names class. Each object property is
 * paired with one _Id property. It reads through Bind with that key and writes through Set with a
 * callback that assigns the _Id property. Child lists go through BindList and SetList, matched on
 * a child column against this record's Id, and BalancesCurrent adds a book-year condition.
 * GetMappings, MandatoryField and GetSubCodes return descriptions of relations, required fields
 * and code lookups.
 */
namespace Obdalin.CYTELIO.OM {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    using Obdalin.CYTELIO.OM.Logistics;
    using Obdalin.CYTELIO.OM.Accounting;
    
    /// <summary>
    /// Abstract, so only derived types are created; GetSubCodes passes Customer as the type
    /// argument to GetSubCode. Id is read throughout but not declared in this class, so it comes
    /// from BaseOM or a class above it.
    /// </summary>
    public abstract class BaseCustomer : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, IHasLock, IComponent, ILocThird, ILocalizable {

        /// <summary>
        /// The scalar backing fields from here to _creditLimit are assigned in this class only
        /// through SetProperty, each in its own setter.
        /// </summary>
        private Int32 _version;
        /// <summary>
        /// Modified and Created are nullable, so they can hold no value at all, while ModifiedBy
        /// and CreatedBy are plain Guids that default to Guid.Empty.
        /// </summary>
        private Nullable<System.DateTime> _modified;
        private Guid _modifiedBy;
        private Nullable<System.DateTime> _created;
        private Guid _createdBy;
        /// <summary>
        /// Stored folder key. The Folder_Id getter ignores it once _folder is set, and the Folder
        /// getter passes this raw field, not the Folder_Id property, to GetLocalFolder and Bind.
        /// </summary>
        private Guid _folder_Id;
        /// <summary>
        /// Each _Id field from here to _thirdAccountGroup_Id is the key for one object field
        /// further down; its default before any assignment is Guid.Empty.
        /// </summary>
        private Guid _third_Id;
        private Guid _vat_Id;
        private Guid _customerCategory_Id;
        private Guid _gLTemplate_Id;
        /// <summary>
        /// _gLAccount_Id backs the GLAccountDefault object and _gLAccount2_Id backs
        /// GLAccountCentral; both point at GLAccount records, so only the column tells them apart.
        /// </summary>
        private Guid _gLAccount_Id;
        private Guid _gLAccount2_Id;
        private Guid _payCode_Id;
        private Guid _discountCategory_Id;
        private Guid _tariff_Id;
        private Guid _payMode_Id;
        private Guid _payTerm_Id;
        private Guid _deliveryTerm_Id;
        private Guid _agent_Id;
        private Guid _thirdAccountGroup_Id;
        private string _code;
        private VatApplicable _vatApplicable;
        private Nullable<short> _lastReminderLevel;
        private Nullable<System.DateTime> _lastReminderDate;
        /// <summary>
        /// The rates are nullable decimals, so null stays distinct from an explicit 0.
        /// </summary>
        private Nullable<decimal> _discountRate;
        private Nullable<decimal> _globalDiscountRate;
        private Boolean _isPartialDelivery;
        private Boolean _isPartialDeliveryClosed;
        private Boolean _isGroupOrderAllowed;
        private Boolean _isGroupOrderDifferentAgent;
        private Boolean _isGroupOrderDifferentReference;
        private Boolean _isGroupDeliveryAllowed;
        private Boolean _isGroupDeliveryDifferentAgent;
        private Boolean _isGroupDeliveryDifferentAddress;
        private Boolean _isGroupDeliveryDifferentReference;
        private Boolean _isReminderBlocked;
        private Boolean _isLocked;
        private Boolean _isHidden;
        private MemoType _memoType;
        private string _memo;
        private Nullable<decimal> _conditionalDiscountRate;
        private Nullable<decimal> _conditionalDiscountDays;
        private string _commodityCode;
        private Int16 _electronicInvoiceFormat;
        private Boolean _includePDF;
        private Nullable<decimal> _creditLimit;
        /// <summary>
        /// Cached related objects, passed by reference to Bind or Set in the properties below;
        /// _folder can also be filled from DataProviderUtilities.GetLocalFolder.
        /// </summary>
        private Folder _folder;
        private Third _third;
        private Accounting.VatAccount _vat;
        private CustomerCategory _category;
        private Accounting.GLTemplate _gLTemplate;
        private Accounting.GLAccount _gLAccountDefault;
        private Accounting.GLAccount _gLAccountCentral;
        private Accounting.PayCode _payCode;
        private CustomerDiscountCategory _discountCategory;
        private Accounting.ThirdAccountGroup _thirdAccountGroup;
        private Logistics.PayTerm _payTerm;
        private Logistics.PayMode _payMode;
        private Logistics.Tariff _tariff;
        private Logistics.Agent _agent;
        private Logistics.DeliveryTerm _deliveryTerm;
        /// <summary>
        /// Cached child lists, passed by reference to BindList or SetList; each list is filtered on
        /// this record's Id.
        /// </summary>
        private IList<Logistics.CustomerPriceDiscount> _priceDiscounts;
        private IList<Logistics.DocumentHeader> _documentHeaders;
        private IList<Accounting.GLTrans> _gLTransactions;
        private IList<Accounting.CustomerBalance> _balances;
        private IList<Accounting.CustomerBalanceCurrency> _balancesCurrency;
        private IList<Accounting.CustomerBalance_Tot> _totalBalances;
        private IList<Accounting.CustomerBalance_TotCurrency> _totalBalancesCurrency;
        private IList<Accounting.CodaKey> _codaKeys;
        /// <summary>
        /// Loaded with the same Parent_Id column as _balances but with an extra book-year
        /// condition, and cached in its own field rather than in _balances.
        /// </summary>
        private IList<Accounting.CustomerBalance> _balancesCurrent;

        /// <summary>
        /// Returns a new list on each call describing six relations: a name, the related type, a
        /// key column, a cascade kind and two flags. The order is Third, then the four balance
        /// tables from currency totals down to plain balances, then PriceDiscounts.
        /// DocumentHeaders, GLTransactions, CodaKeys and BalancesCurrent do not appear here.
        /// </summary>
        internal override IList<MapItem> GetMappings() {

            List<MapItem> mapping = new List<MapItem>();
            // The Third entry names this customer's own Third_Id column, so the key sits on this
            // side, while every other entry names a column on the child type that holds this
            // customer's Id. It is also the only entry with Cascade.RemoveExclusive and both flags
            // false.
            mapping.Add(new MapItem("Third", typeof(Third), BaseCustomer.Names.Third_Id, Cascade.RemoveExclusive, false, false));
            // The four balance tables share one shape: the child's Parent_Id column,
            // Cascade.RemoveInclusive and both flags true.
            mapping.Add(new MapItem("TotalBalancesCurrency", typeof(Accounting.CustomerBalance_TotCurrency), Accounting.CustomerBalance_TotCurrency.Names.Parent_Id, Cascade.RemoveInclusive, true, true));
            mapping.Add(new MapItem("TotalBalances", typeof(Accounting.CustomerBalance_Tot), Accounting.CustomerBalance_Tot.Names.Parent_Id, Cascade.RemoveInclusive, true, true));
            mapping.Add(new MapItem("BalancesCurrency", typeof(Accounting.CustomerBalanceCurrency), Accounting.CustomerBalanceCurrency.Names.Parent_Id, Cascade.RemoveInclusive, true, true));
            mapping.Add(new MapItem("Balances", typeof(Accounting.CustomerBalance), Accounting.CustomerBalance.Names.Parent_Id, Cascade.RemoveInclusive, true, true));
            // PriceDiscounts is keyed by Customer_Id rather than Parent_Id and is the only entry
            // with Cascade.All.
            mapping.Add(new MapItem("PriceDiscounts", typeof(Logistics.CustomerPriceDiscount), Logistics.CustomerPriceDiscount.Names.Customer_Id, Cascade.All, true, true));
            // Callers get a new list each time, so changing the returned list does not affect
            // later calls.
            return mapping;
        }

        /// <summary>
        /// Version is stored like any other scalar; nothing in this class increments it.
        /// </summary>
        public virtual Int32 Version {
            get {
                return _version;
            }
            // SetProperty receives Names.Version, the literal "Version". Every scalar setter
            // follows this pattern, so a new column needs both a property and a matching Names
            // entry.
            set {
                SetProperty(ref _version, Names.Version, value);
            }
        }

        /// <summary>
        /// Modified, ModifiedBy, Created and CreatedBy are plain settable values; no code in this
        /// class stamps them.
        /// </summary>
        public virtual Nullable<System.DateTime> Modified {
            get {
                return _modified;
            }
            set {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        public virtual Guid ModifiedBy {
            get {
                return _modifiedBy;
            }
            set {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        public virtual Nullable<System.DateTime> Created {
            get {
                return _created;
            }
            set {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        public virtual Guid CreatedBy {
            get {
                return _createdBy;
            }
            set {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        /// <summary>
        /// When the folder object has been loaded, its Id takes precedence over the stored column
        /// value.
        /// </summary>
        public virtual Guid Folder_Id {
            get {
                return _folder == null ? _folder_Id : _folder.Id;
            }
            // Internal, so code outside the assembly cannot set the folder key directly; the
            // Folder setter, also internal, reaches it through its callback. While _folder is
            // loaded, a value written here is stored, but the getter keeps returning _folder.Id.
            internal set {
                SetProperty (ref _folder_Id, Names.Folder_Id, value);
            }
        }

        /// <summary>
        /// Unlike Folder_Id, this returns only the stored column. The Third setter's callback calls
        /// this setter. Third_Id is required by MandatoryField and is the key column of the Third
        /// entry in GetMappings.
        /// </summary>
        public virtual Guid Third_Id {
            get {
                return _third_Id;
            }
            set {
                SetProperty(ref _third_Id, Names.Third_Id, value);
            }
        }

        /// <summary>
        /// Backs the Vat object, which is typed VatAccount.
        /// </summary>
        public virtual Guid Vat_Id {
            get {
                return _vat_Id;
            }
            set {
                SetProperty(ref _vat_Id, Names.Vat_Id, value);
            }
        }

        /// <summary>
        /// The key column is CustomerCategory_Id, but the object property and its Names entry are
        /// both called Category.
        /// </summary>
        public virtual Guid CustomerCategory_Id {
            get {
                return _customerCategory_Id;
            }
            set {
                SetProperty(ref _customerCategory_Id, Names.CustomerCategory_Id, value);
            }
        }

        /// <summary>
        /// Backs the GLTemplate object in the Accounting namespace.
        /// </summary>
        public virtual Guid GLTemplate_Id {
            get {
                return _gLTemplate_Id;
            }
            set {
                SetProperty(ref _gLTemplate_Id, Names.GLTemplate_Id, value);
            }
        }

        /// <summary>
        /// Column GLAccount_Id feeds GLAccountDefault; there is no property named GLAccount.
        /// </summary>
        public virtual Guid GLAccount_Id {
            get {
                return _gLAccount_Id;
            }
            set {
                SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value);
            }
        }

        /// <summary>
        /// Column GLAccount2_Id feeds GLAccountCentral; swapping it with GLAccount_Id would
        /// exchange the two accounts without any error.
        /// </summary>
        public virtual Guid GLAccount2_Id {
            get {
                return _gLAccount2_Id;
            }
            set {
                SetProperty(ref _gLAccount2_Id, Names.GLAccount2_Id, value);
            }
        }

        /// <summary>
        /// Backs PayCode from the Accounting namespace, which is separate from PayMode and PayTerm
        /// in Logistics.
        /// </summary>
        public virtual Guid PayCode_Id {
            get {
                return _payCode_Id;
            }
            set {
                SetProperty(ref _payCode_Id, Names.PayCode_Id, value);
            }
        }

        /// <summary>
        /// Backs DiscountCategory, which is typed CustomerDiscountCategory.
        /// </summary>
        public virtual Guid DiscountCategory_Id {
            get {
                return _discountCategory_Id;
            }
            set {
                SetProperty(ref _discountCategory_Id, Names.DiscountCategory_Id, value);
            }
        }

        /// <summary>
        /// Tariff_Id, PayMode_Id, PayTerm_Id, DeliveryTerm_Id and Agent_Id back the five Logistics
        /// objects. Together with Third, these are the references whose Bind and Set calls pass
        /// true.
        /// </summary>
        public virtual Guid Tariff_Id {
            get {
                return _tariff_Id;
            }
            set {
                SetProperty(ref _tariff_Id, Names.Tariff_Id, value);
            }
        }

        public virtual Guid PayMode_Id {
            get {
                return _payMode_Id;
            }
            set {
                SetProperty(ref _payMode_Id, Names.PayMode_Id, value);
            }
        }

        public virtual Guid PayTerm_Id {
            get {
                return _payTerm_Id;
            }
            set {
                SetProperty(ref _payTerm_Id, Names.PayTerm_Id, value);
            }
        }

        public virtual Guid DeliveryTerm_Id {
            get {
                return _deliveryTerm_Id;
            }
            set {
                SetProperty(ref _deliveryTerm_Id, Names.DeliveryTerm_Id, value);
            }
        }

        public virtual Guid Agent_Id {
            get {
                return _agent_Id;
            }
            set {
                SetProperty(ref _agent_Id, Names.Agent_Id, value);
            }
        }

        /// <summary>
        /// Backs ThirdAccountGroup in the Accounting namespace.
        /// </summary>
        public virtual Guid ThirdAccountGroup_Id {
            get {
                return _thirdAccountGroup_Id;
            }
            set {
                SetProperty(ref _thirdAccountGroup_Id, Names.ThirdAccountGroup_Id, value);
            }
        }

        /// <summary>
        /// Code is one of the two fields listed by MandatoryField, and GetSubCodes reads the Code
        /// column of each referenced record. No format or uniqueness check happens here.
        /// </summary>
        public virtual string Code {
            get {
                return _code;
            }
            set {
                SetProperty(ref _code, Names.Code, value);
            }
        }

        /// <summary>
        /// A VatApplicable value held directly; in this class it is not tied to Vat_Id.
        /// </summary>
        public virtual VatApplicable VatApplicable {
            get {
                return _vatApplicable;
            }
            set {
                SetProperty(ref _vatApplicable, Names.VatApplicable, value);
            }
        }

        /// <summary>
        /// A nullable short, so a customer can carry no reminder level at all; LastReminderDate is
        /// nullable too.
        /// </summary>
        public virtual Nullable<short> LastReminderLevel {
            get {
                return _lastReminderLevel;
            }
            set {
                SetProperty(ref _lastReminderLevel, Names.LastReminderLevel, value);
            }
        }

        public virtual Nullable<System.DateTime> LastReminderDate {
            get {
                return _lastReminderDate;
            }
            set {
                SetProperty(ref _lastReminderDate, Names.LastReminderDate, value);
            }
        }

        public virtual Nullable<decimal> DiscountRate {
            get {
                return _discountRate;
            }
            set {
                SetProperty(ref _discountRate, Names.DiscountRate, value);
            }
        }

        /// <summary>
        /// GlobalDiscountRate is stored apart from DiscountRate; this class never combines them.
        /// </summary>
        public virtual Nullable<decimal> GlobalDiscountRate {
            get {
                return _globalDiscountRate;
            }
            set {
                SetProperty(ref _globalDiscountRate, Names.GlobalDiscountRate, value);
            }
        }

        /// <summary>
        /// IsPartialDelivery and IsPartialDeliveryClosed are independent flags; no setter here
        /// clears one when the other changes.
        /// </summary>
        public virtual Boolean IsPartialDelivery {
            get {
                return _isPartialDelivery;
            }
            set {
                SetProperty(ref _isPartialDelivery, Names.IsPartialDelivery, value);
            }
        }

        public virtual Boolean IsPartialDeliveryClosed {
            get {
                return _isPartialDeliveryClosed;
            }
            set {
                SetProperty(ref _isPartialDeliveryClosed, Names.IsPartialDeliveryClosed, value);
            }
        }

        /// <summary>
        /// The order group has three flags and the delivery group four, the extra one being
        /// IsGroupDeliveryDifferentAddress; no flag is checked against another here.
        /// </summary>
        public virtual Boolean IsGroupOrderAllowed {
            get {
                return _isGroupOrderAllowed;
            }
            set {
                SetProperty(ref _isGroupOrderAllowed, Names.IsGroupOrderAllowed, value);
            }
        }

        public virtual Boolean IsGroupOrderDifferentAgent {
            get {
                return _isGroupOrderDifferentAgent;
            }
            set {
                SetProperty(ref _isGroupOrderDifferentAgent, Names.IsGroupOrderDifferentAgent, value);
            }
        }

        public virtual Boolean IsGroupOrderDifferentReference {
            get {
                return _isGroupOrderDifferentReference;
            }
            set {
                SetProperty(ref _isGroupOrderDifferentReference, Names.IsGroupOrderDifferentReference, value);
            }
        }

        public virtual Boolean IsGroupDeliveryAllowed {
            get {
                return _isGroupDeliveryAllowed;
            }
            set {
                SetProperty(ref _isGroupDeliveryAllowed, Names.IsGroupDeliveryAllowed, value);
            }
        }

        public virtual Boolean IsGroupDeliveryDifferentAgent {
            get {
                return _isGroupDeliveryDifferentAgent;
            }
            set {
                SetProperty(ref _isGroupDeliveryDifferentAgent, Names.IsGroupDeliveryDifferentAgent, value);
            }
        }

        public virtual Boolean IsGroupDeliveryDifferentAddress {
            get {
                return _isGroupDeliveryDifferentAddress;
            }
            set {
                SetProperty(ref _isGroupDeliveryDifferentAddress, Names.IsGroupDeliveryDifferentAddress, value);
            }
        }

        public virtual Boolean IsGroupDeliveryDifferentReference {
            get {
                return _isGroupDeliveryDifferentReference;
            }
            set {
                SetProperty(ref _isGroupDeliveryDifferentReference, Names.IsGroupDeliveryDifferentReference, value);
            }
        }

        /// <summary>
        /// IsReminderBlocked is stored next to LastReminderLevel and LastReminderDate, but none of
        /// the three affects another in this class.
        /// </summary>
        public virtual Boolean IsReminderBlocked {
            get {
                return _isReminderBlocked;
            }
            set {
                SetProperty(ref _isReminderBlocked, Names.IsReminderBlocked, value);
            }
        }

        /// <summary>
        /// IsLocked and IsHidden are ordinary stored flags here; this class attaches no lock or
        /// hide behavior to them.
        /// </summary>
        public virtual Boolean IsLocked {
            get {
                return _isLocked;
            }
            set {
                SetProperty(ref _isLocked, Names.IsLocked, value);
            }
        }

        public virtual Boolean IsHidden {
            get {
                return _isHidden;
            }
            set {
                SetProperty(ref _isHidden, Names.IsHidden, value);
            }
        }

        /// <summary>
        /// MemoType and Memo are stored independently, and setting one does not change the other.
        /// </summary>
        public virtual MemoType MemoType {
            get {
                return _memoType;
            }
            set {
                SetProperty(ref _memoType, Names.MemoType, value);
            }
        }

        public virtual string Memo {
            get {
                return _memo;
            }
            set {
                SetProperty(ref _memo, Names.Memo, value);
            }
        }

        /// <summary>
        /// ConditionalDiscountDays is a nullable decimal, not an integer, so this property accepts
        /// fractional values.
        /// </summary>
        public virtual Nullable<decimal> ConditionalDiscountRate {
            get {
                return _conditionalDiscountRate;
            }
            set {
                SetProperty(ref _conditionalDiscountRate, Names.ConditionalDiscountRate, value);
            }
        }

        public virtual Nullable<decimal> ConditionalDiscountDays {
            get {
                return _conditionalDiscountDays;
            }
            set {
                SetProperty(ref _conditionalDiscountDays, Names.ConditionalDiscountDays, value);
            }
        }

        public virtual string CommodityCode {
            get {
                return _commodityCode;
            }
            set {
                SetProperty(ref _commodityCode, Names.CommodityCode, value);
            }
        }

        /// <summary>
        /// A short integer with no enum behind it in this class; values are not checked here.
        /// </summary>
        public virtual Int16 ElectronicInvoiceFormat {
            get {
                return _electronicInvoiceFormat;
            }
            set {
                SetProperty(ref _electronicInvoiceFormat, Names.ElectronicInvoiceFormat, value);
            }
        }

        /// <summary>
        /// IncludePDF sits next to ElectronicInvoiceFormat, but neither reads the other here.
        /// </summary>
        public virtual Boolean IncludePDF {
            get {
                return _includePDF;
            }
            set {
                SetProperty(ref _includePDF, Names.IncludePDF, value);
            }
        }

        /// <summary>
        /// A null CreditLimit means no limit value is stored, which differs from 0. Nothing here
        /// compares it with balances.
        /// </summary>
        public virtual Nullable<decimal> CreditLimit {
            get {
                return _creditLimit;
            }
            set {
                SetProperty(ref _creditLimit, Names.CreditLimit, value);
            }
        }

        /// <summary>
        /// Builds a new list on each read with two entries: Third_Id as a Guid shown as "Third",
        /// and Code as a String with an empty third argument. Being marked ObdaLinSerializeIgnore,
        /// this computed list is left out of serialized output.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField {
            get {
                // The field names are literals rather than Names keys, so renaming Third_Id or
                // Code means editing them here as well.
                return new List<MandatoryField>() {
                    new MandatoryField("Third_Id", typeof(Guid), "Third"),
                    new MandatoryField("Code", typeof(String), ""),
                };
            }
        }

        /// <summary>
        /// Folder is the only object reference here marked ObdaLinSerializeIgnore and the only one
        /// with an internal setter.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore()]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder {
            get {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                // If the local lookup returned null, this falls back to the two-argument Bind with
                // the raw _folder_Id. The other references use the four-argument form with their
                // _Id property.
                return _folder ?? Bind(ref _folder, _folder_Id);
            }
            internal set {
                // Passes false and a callback that writes Folder_Id through its internal setter.
                Set(ref _folder, value, (p) => Folder_Id = p, false, "Folder");
            }
        }

        /// <summary>
        /// Third carries no ObdaLinSerializeCustomDisplay attribute, unlike Vat and most Accounting
        /// references, and passes true to both Bind and Set.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "Third",ColumnId = "Third_Id", PropertyType = "Third")]
        public Third Third {
            get {
                // Reads through the Third_Id property rather than the field; since that getter
                // just returns _third_Id, the value is the same.
                return Bind(ref _third, Third_Id, true, "Third");
            }
            set {
                // The callback assigns Third_Id. Every object setter here passes a lambda that
                // writes its own _Id property, and a new reference should do the same.
                Set(ref _third, value, (p) => Third_Id = p, true, "Third");
            }
        }

        /// <summary>
        /// The custom display attribute links the name Vat to the Vat_Id field, while MetaInfo
        /// records the type as VatAccount.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "Vat", ReferenceField = "Vat_Id")]
        [MetaInfo(PropertyName = "Vat",ColumnId = "Vat_Id", PropertyType = "VatAccount")]
        public Accounting.VatAccount Vat {
            get {
                return Bind(ref _vat, Vat_Id, false, "Vat");
            }
            set {
                Set(ref _vat, value, (p) => Vat_Id = p, false, "Vat");
            }
        }

        /// <summary>
        /// Reads and writes CustomerCategory_Id, which both the MetaInfo and the display attribute
        /// name as the column.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "Category", ReferenceField = "CustomerCategory_Id")]
        [MetaInfo(PropertyName = "Category",ColumnId = "CustomerCategory_Id", PropertyType = "CustomerCategory")]
        public CustomerCategory Category {
            get {
                return Bind(ref _category, CustomerCategory_Id, false, "Category");
            }
            set {
                Set(ref _category, value, (p) => CustomerCategory_Id = p, false, "Category");
            }
        }

        /// <summary>
        /// Uses GLTemplate_Id with the false flag, like the other Accounting references.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "GLTemplate", ReferenceField = "GLTemplate_Id")]
        [MetaInfo(PropertyName = "GLTemplate",ColumnId = "GLTemplate_Id", PropertyType = "GLTemplate")]
        public Accounting.GLTemplate GLTemplate {
            get {
                return Bind(ref _gLTemplate, GLTemplate_Id, false, "GLTemplate");
            }
            set {
                Set(ref _gLTemplate, value, (p) => GLTemplate_Id = p, false, "GLTemplate");
            }
        }

        /// <summary>
        /// GLAccountDefault and GLAccountCentral are both GLAccount objects and differ only in
        /// their key; this one uses GLAccount_Id.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "GLAccountDefault", ReferenceField = "GLAccount_Id")]
        [MetaInfo(PropertyName = "GLAccountDefault",ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
        public Accounting.GLAccount GLAccountDefault {
            get {
                return Bind(ref _gLAccountDefault, GLAccount_Id, false, "GLAccountDefault");
            }
            set {
                Set(ref _gLAccountDefault, value, (p) => GLAccount_Id = p, false, "GLAccountDefault");
            }
        }

        /// <summary>
        /// Uses GLAccount2_Id for the second account of the same type.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "GLAccountCentral", ReferenceField = "GLAccount2_Id")]
        [MetaInfo(PropertyName = "GLAccountCentral",ColumnId = "GLAccount2_Id", PropertyType = "GLAccount")]
        public Accounting.GLAccount GLAccountCentral {
            get {
                return Bind(ref _gLAccountCentral, GLAccount2_Id, false, "GLAccountCentral");
            }
            set {
                Set(ref _gLAccountCentral, value, (p) => GLAccount2_Id = p, false, "GLAccountCentral");
            }
        }

        /// <summary>
        /// PayCode has MetaInfo but no ObdaLinSerializeCustomDisplay, unlike the other Accounting
        /// references.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "PayCode",ColumnId = "PayCode_Id", PropertyType = "PayCode")]
        public Accounting.PayCode PayCode {
            get {
                return Bind(ref _payCode, PayCode_Id, false, "PayCode");
            }
            set {
                Set(ref _payCode, value, (p) => PayCode_Id = p, false, "PayCode");
            }
        }

        /// <summary>
        /// Reads and writes DiscountCategory_Id as a CustomerDiscountCategory.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "DiscountCategory", ReferenceField = "DiscountCategory_Id")]
        [MetaInfo(PropertyName = "DiscountCategory",ColumnId = "DiscountCategory_Id", PropertyType = "CustomerDiscountCategory")]
        public CustomerDiscountCategory DiscountCategory {
            get {
                return Bind(ref _discountCategory, DiscountCategory_Id, false, "DiscountCategory");
            }
            set {
                Set(ref _discountCategory, value, (p) => DiscountCategory_Id = p, false, "DiscountCategory");
            }
        }

        /// <summary>
        /// Uses ThirdAccountGroup_Id with the false flag, like the other Accounting references.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "ThirdAccountGroup", ReferenceField = "ThirdAccountGroup_Id")]
        [MetaInfo(PropertyName = "ThirdAccountGroup",ColumnId = "ThirdAccountGroup_Id", PropertyType = "ThirdAccountGroup")]
        public Accounting.ThirdAccountGroup ThirdAccountGroup {
            get {
                return Bind(ref _thirdAccountGroup, ThirdAccountGroup_Id, false, "ThirdAccountGroup");
            }
            set {
                Set(ref _thirdAccountGroup, value, (p) => ThirdAccountGroup_Id = p, false, "ThirdAccountGroup");
            }
        }

        /// <summary>
        /// PayTerm, PayMode, Tariff, Agent and DeliveryTerm form the Logistics group. Each passes
        /// true to Bind and Set, has no custom display attribute and has no entry in GetSubCodes.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "PayTerm",ColumnId = "PayTerm_Id", PropertyType = "PayTerm")]
        public Logistics.PayTerm PayTerm {
            get {
                return Bind(ref _payTerm, PayTerm_Id, true, "PayTerm");
            }
            set {
                Set(ref _payTerm, value, (p) => PayTerm_Id = p, true, "PayTerm");
            }
        }

        /// <summary>
        /// Same pattern as PayTerm, keyed by PayMode_Id.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "PayMode",ColumnId = "PayMode_Id", PropertyType = "PayMode")]
        public Logistics.PayMode PayMode {
            get {
                return Bind(ref _payMode, PayMode_Id, true, "PayMode");
            }
            set {
                Set(ref _payMode, value, (p) => PayMode_Id = p, true, "PayMode");
            }
        }

        /// <summary>
        /// Same pattern as PayTerm, keyed by Tariff_Id.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "Tariff",ColumnId = "Tariff_Id", PropertyType = "Tariff")]
        public Logistics.Tariff Tariff {
            get {
                return Bind(ref _tariff, Tariff_Id, true, "Tariff");
            }
            set {
                Set(ref _tariff, value, (p) => Tariff_Id = p, true, "Tariff");
            }
        }

        /// <summary>
        /// Same pattern as PayTerm, keyed by Agent_Id.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "Agent",ColumnId = "Agent_Id", PropertyType = "Agent")]
        public Logistics.Agent Agent {
            get {
                return Bind(ref _agent, Agent_Id, true, "Agent");
            }
            set {
                Set(ref _agent, value, (p) => Agent_Id = p, true, "Agent");
            }
        }

        /// <summary>
        /// Same pattern as PayTerm, keyed by DeliveryTerm_Id.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "DeliveryTerm",ColumnId = "DeliveryTerm_Id", PropertyType = "DeliveryTerm")]
        public Logistics.DeliveryTerm DeliveryTerm {
            get {
                return Bind(ref _deliveryTerm, DeliveryTerm_Id, true, "DeliveryTerm");
            }
            set {
                Set(ref _deliveryTerm, value, (p) => DeliveryTerm_Id = p, true, "DeliveryTerm");
            }
        }

        /// <summary>
        /// BindList receives the child's key column, this record's Id, true, null and the property
        /// name. SetList receives the new list with the same true flag and name.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore()]
        [MetaInfo(PropertyName = "PriceDiscounts", IsList = true, PropertyType = "OM.Logistics.CustomerPriceDiscount", ReferenceColumn = "Customer_Id", ColumnId = "Id")]
        public virtual IList<Logistics.CustomerPriceDiscount> PriceDiscounts {
            get {
                // The filter column CustomerPriceDiscount.Customer_Id is the same one GetMappings
                // uses for PriceDiscounts.
                return BindList(ref _priceDiscounts, CustomerPriceDiscount.Names.Customer_Id, Id, true, null, "PriceDiscounts");
            }
            set {
                SetList(ref _priceDiscounts, value, true, "PriceDiscounts");
            }
        }

        /// <summary>
        /// DocumentHeaders match DocumentHeader.Customer_Id and have no entry in GetMappings.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore()]
        [MetaInfo(PropertyName = "DocumentHeaders", IsList = true, PropertyType = "OM.Logistics.DocumentHeader", ReferenceColumn = "Customer_Id", ColumnId = "Id")]
        public virtual IList<Logistics.DocumentHeader> DocumentHeaders {
            get {
                return BindList(ref _documentHeaders, DocumentHeader.Names.Customer_Id, Id, true, null, "DocumentHeaders");
            }
            set {
                SetList(ref _documentHeaders, value, true, "DocumentHeaders");
            }
        }

        /// <summary>
        /// GLTransactions match GLTrans.Customer_Id against this record's Id.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore()]
        [MetaInfo(PropertyName = "GLTransactions", IsList = true, PropertyType = "GLTrans", ReferenceColumn = "Customer_Id", ColumnId = "Id")]
        public virtual IList<Accounting.GLTrans> GLTransactions {
            get {
                return BindList(ref _gLTransactions, GLTrans.Names.Customer_Id, Id, true, null, "GLTransactions");
            }
            set {
                SetList(ref _gLTransactions, value, true, "GLTransactions");
            }
        }

        /// <summary>
        /// Balances is requested with no condition beyond Parent_Id; BalancesCurrent reads the same
        /// table with a book-year condition added.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore()]
        [MetaInfo(PropertyName = "Balances", IsList = true, PropertyType = "CustomerBalance", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
        public virtual IList<Accounting.CustomerBalance> Balances {
            get {
                return BindList(ref _balances, Accounting.CustomerBalance.Names.Parent_Id, Id, true, null, "Balances");
            }
            set {
                SetList(ref _balances, value, true, "Balances");
            }
        }

        /// <summary>
        /// Uses the child's Parent_Id, like the other three balance lists.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore()]
        [MetaInfo(PropertyName = "BalancesCurrency", IsList = true, PropertyType = "CustomerBalanceCurrency", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
        public virtual IList<Accounting.CustomerBalanceCurrency> BalancesCurrency {
            get {
                return BindList(ref _balancesCurrency, Accounting.CustomerBalanceCurrency.Names.Parent_Id, Id, true, null, "BalancesCurrency");
            }
            set {
                SetList(ref _balancesCurrency, value, true, "BalancesCurrency");
            }
        }

        /// <summary>
        /// Uses CustomerBalance_Tot.Parent_Id, matching its GetMappings entry.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore()]
        [MetaInfo(PropertyName = "TotalBalances", IsList = true, PropertyType = "CustomerBalance_Tot", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
        public virtual IList<Accounting.CustomerBalance_Tot> TotalBalances {
            get {
                return BindList(ref _totalBalances, Accounting.CustomerBalance_Tot.Names.Parent_Id, Id, true, null, "TotalBalances");
            }
            set {
                SetList(ref _totalBalances, value, true, "TotalBalances");
            }
        }

        /// <summary>
        /// Uses CustomerBalance_TotCurrency.Parent_Id, matching its GetMappings entry.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore()]
        [MetaInfo(PropertyName = "TotalBalancesCurrency", IsList = true, PropertyType = "CustomerBalance_TotCurrency", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
        public virtual IList<Accounting.CustomerBalance_TotCurrency> TotalBalancesCurrency {
            get {
                return BindList(ref _totalBalancesCurrency, Accounting.CustomerBalance_TotCurrency.Names.Parent_Id, Id, true, null, "TotalBalancesCurrency");
            }
            set {
                SetList(ref _totalBalancesCurrency, value, true, "TotalBalancesCurrency");
            }
        }

        /// <summary>
        /// CodaKeys match CodaKey.Customer_Id and, like DocumentHeaders and GLTransactions, have no
        /// entry in GetMappings.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore()]
        [MetaInfo(PropertyName = "CodaKeys", IsList = true, PropertyType = "CodaKey", ReferenceColumn = "Customer_Id", ColumnId = "Id")]
        public virtual IList<Accounting.CodaKey> CodaKeys {
            get {
                return BindList(ref _codaKeys, Accounting.CodaKey.Names.Customer_Id, Id, true, null, "CodaKeys");
            }
            set {
                SetList(ref _codaKeys, value, true, "CodaKeys");
            }
        }

        /// <summary>
        /// Unlike the other lists, this one is not marked ObdaLinSerializeIgnore, so it is
        /// serialized.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "BalancesCurrent", IsList = true, PropertyType = "CustomerBalance", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
        public virtual IList<Accounting.CustomerBalance> BalancesCurrent {
            get {
                // Adds a ConditionExpress requiring CustomerBalance.BookYear_Id to equal
                // DataProviderUtilities.BookYear_Id, read each time this getter runs. It passes
                // string.Empty where the other lists pass null. For example, if that static holds
                // book year B, only this customer's rows with BookYear_Id B are requested.
                return BindList(ref _balancesCurrent, Accounting.CustomerBalance.Names.Parent_Id, Id, new ConditionExpress(OperatorExpress.Eq, Accounting.CustomerBalance.Names.BookYear_Id, DataProviderUtilities.BookYear_Id), true, string.Empty, "BalancesCurrent");
            }
            set {
                // Only _balancesCurrent is passed by reference here, so assigning this list does
                // not hand _balances to SetList.
                SetList(ref _balancesCurrent, value, true, "BalancesCurrent");
            }
        }

        /// <summary>
        /// Builds ten descriptions, one for each reference that has a Code: the Code column of the
        /// target, the target type, this record's key column, the target's Id column and the
        /// property name. GetSubCode&lt;Customer&gt; receives this record's Id together with that
        /// list and returns the dictionary. The Logistics references and the child lists are left
        /// out.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            // The list order matches the reference properties from Folder to ThirdAccountGroup,
            // skipping PayCode's Logistics neighbours.
            var subs = new List<SubPropertyInfo>();
            // Folder.Names.Code names the Code key of the Folder type, because Names is a nested
            // type and cannot be reached through the Folder property's instance.
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = Folder.Names.Code,
                ObjectPropertyType = typeof(Folder),
                PropertyReferenceFrom = Names.Folder_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Folder"
            });
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = Third.Names.Code,
                ObjectPropertyType = typeof(Third),
                PropertyReferenceFrom = Names.Third_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Third"
            });
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = Accounting.Vat.Names.Code,
                ObjectPropertyType = typeof(Accounting.VatAccount),
                PropertyReferenceFrom = Names.Vat_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Vat"
            });
            // The category's code is read through FolderCategory.Names.Code; the DiscountCategory
            // entry below uses the same key.
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = FolderCategory.Names.Code,
                ObjectPropertyType = typeof(CustomerCategory),
                PropertyReferenceFrom = Names.CustomerCategory_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Category"
            });
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = Accounting.Template.Names.Code,
                ObjectPropertyType = typeof(Accounting.GLTemplate),
                PropertyReferenceFrom = Names.GLTemplate_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "GLTemplate"
            });
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = Accounting.BaseGLAccount.Names.Code,
                ObjectPropertyType = typeof(Accounting.GLAccount),
                PropertyReferenceFrom = Names.GLAccount_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "GLAccountDefault"
            });
            // This entry and the previous one both target GLAccount and differ only in reference
            // column and property name.
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = Accounting.BaseGLAccount.Names.Code,
                ObjectPropertyType = typeof(Accounting.GLAccount),
                PropertyReferenceFrom = Names.GLAccount2_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "GLAccountCentral"
            });
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = Accounting.PayCode.Names.Code,
                ObjectPropertyType = typeof(Accounting.PayCode),
                PropertyReferenceFrom = Names.PayCode_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "PayCode"
            });
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = FolderCategory.Names.Code,
                ObjectPropertyType = typeof(CustomerDiscountCategory),
                PropertyReferenceFrom = Names.DiscountCategory_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "DiscountCategory"
            });
            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = Accounting.ThirdAccountGroup.Names.Code,
                ObjectPropertyType = typeof(Accounting.ThirdAccountGroup),
                PropertyReferenceFrom = Names.ThirdAccountGroup_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "ThirdAccountGroup"
            });
            // Customer, not BaseCustomer, is the type argument; the shape of the result comes from
            // GetSubCode.
            return GetSubCode<Customer>(Id, subs);
        }

        /// <summary>
        /// String keys for columns, references and lists, each getter returning its own property
        /// name as a literal. Other types follow the same pattern, as with
        /// CustomerPriceDiscount.Names.Customer_Id. Changing a returned string changes the key that
        /// every caller in this file passes.
        /// </summary>
        public class Names {
            /// <summary>
            /// Id has a key here even though its property is declared outside this class; the lists
            /// use this record's Id as their filter value.
            /// </summary>
            public static string Id {
                get {
                    return "Id";
                }
            }

            public static string Version {
                get {
                    return "Version";
                }
            }

            public static string Modified {
                get {
                    return "Modified";
                }
            }

            public static string ModifiedBy {
                get {
                    return "ModifiedBy";
                }
            }

            public static string Created {
                get {
                    return "Created";
                }
            }

            public static string CreatedBy {
                get {
                    return "CreatedBy";
                }
            }

            /// <summary>
            /// Used by the Folder_Id setter and as the reference column of the Folder entry in
            /// GetSubCodes.
            /// </summary>
            public static string Folder_Id {
                get {
                    return "Folder_Id";
                }
            }

            public static string Third_Id {
                get {
                    return "Third_Id";
                }
            }

            public static string Vat_Id {
                get {
                    return "Vat_Id";
                }
            }

            public static string CustomerCategory_Id {
                get {
                    return "CustomerCategory_Id";
                }
            }

            public static string GLTemplate_Id {
                get {
                    return "GLTemplate_Id";
                }
            }

            public static string GLAccount_Id {
                get {
                    return "GLAccount_Id";
                }
            }

            public static string GLAccount2_Id {
                get {
                    return "GLAccount2_Id";
                }
            }

            public static string PayCode_Id {
                get {
                    return "PayCode_Id";
                }
            }

            public static string DiscountCategory_Id {
                get {
                    return "DiscountCategory_Id";
                }
            }

            public static string Tariff_Id {
                get {
                    return "Tariff_Id";
                }
            }

            public static string PayMode_Id {
                get {
                    return "PayMode_Id";
                }
            }

            public static string PayTerm_Id {
                get {
                    return "PayTerm_Id";
                }
            }

            public static string DeliveryTerm_Id {
                get {
                    return "DeliveryTerm_Id";
                }
            }

            public static string Agent_Id {
                get {
                    return "Agent_Id";
                }
            }

            public static string ThirdAccountGroup_Id {
                get {
                    return "ThirdAccountGroup_Id";
                }
            }

            /// <summary>
            /// The key for the Code scalar; MandatoryField spells "Code" out as a literal instead
            /// of using this.
            /// </summary>
            public static string Code {
                get {
                    return "Code";
                }
            }

            public static string VatApplicable {
                get {
                    return "VatApplicable";
                }
            }

            public static string LastReminderLevel {
                get {
                    return "LastReminderLevel";
                }
            }

            public static string LastReminderDate {
                get {
                    return "LastReminderDate";
                }
            }

            public static string DiscountRate {
                get {
                    return "DiscountRate";
                }
            }

            public static string GlobalDiscountRate {
                get {
                    return "GlobalDiscountRate";
                }
            }

            public static string IsPartialDelivery {
                get {
                    return "IsPartialDelivery";
                }
            }

            public static string IsPartialDeliveryClosed {
                get {
                    return "IsPartialDeliveryClosed";
                }
            }

            public static string IsGroupOrderAllowed {
                get {
                    return "IsGroupOrderAllowed";
                }
            }

            public static string IsGroupOrderDifferentAgent {
                get {
                    return "IsGroupOrderDifferentAgent";
                }
            }

            public static string IsGroupOrderDifferentReference {
                get {
                    return "IsGroupOrderDifferentReference";
                }
            }

            public static string IsGroupDeliveryAllowed {
                get {
                    return "IsGroupDeliveryAllowed";
                }
            }

            public static string IsGroupDeliveryDifferentAgent {
                get {
                    return "IsGroupDeliveryDifferentAgent";
                }
            }

            public static string IsGroupDeliveryDifferentAddress {
                get {
                    return "IsGroupDeliveryDifferentAddress";
                }
            }

            public static string IsGroupDeliveryDifferentReference {
                get {
                    return "IsGroupDeliveryDifferentReference";
                }
            }

            public static string IsReminderBlocked {
                get {
                    return "IsReminderBlocked";
                }
            }

            public static string IsLocked {
                get {
                    return "IsLocked";
                }
            }

            public static string IsHidden {
                get {
                    return "IsHidden";
                }
            }

            public static string MemoType {
                get {
                    return "MemoType";
                }
            }

            public static string Memo {
                get {
                    return "Memo";
                }
            }

            public static string ConditionalDiscountRate {
                get {
                    return "ConditionalDiscountRate";
                }
            }

            public static string ConditionalDiscountDays {
                get {
                    return "ConditionalDiscountDays";
                }
            }

            public static string CommodityCode {
                get {
                    return "CommodityCode";
                }
            }

            public static string ElectronicInvoiceFormat {
                get {
                    return "ElectronicInvoiceFormat";
                }
            }

            public static string IncludePDF {
                get {
                    return "IncludePDF";
                }
            }

            public static string CreditLimit {
                get {
                    return "CreditLimit";
                }
            }

            /// <summary>
            /// Reference keys from here down match the last string passed to Bind and Set. The
            /// exception is Folder, whose name is passed only to Set.
            /// </summary>
            public static string Folder {
                get {
                    return "Folder";
                }
            }

            public static string Third {
                get {
                    return "Third";
                }
            }

            public static string Vat {
                get {
                    return "Vat";
                }
            }

            /// <summary>
            /// Category is the property name; its column key is CustomerCategory_Id above.
            /// </summary>
            public static string Category {
                get {
                    return "Category";
                }
            }

            public static string GLTemplate {
                get {
                    return "GLTemplate";
                }
            }

            /// <summary>
            /// GLAccountDefault and GLAccountCentral are property names whose columns are
            /// GLAccount_Id and GLAccount2_Id.
            /// </summary>
            public static string GLAccountDefault {
                get {
                    return "GLAccountDefault";
                }
            }

            public static string GLAccountCentral {
                get {
                    return "GLAccountCentral";
                }
            }

            public static string PayCode {
                get {
                    return "PayCode";
                }
            }

            public static string DiscountCategory {
                get {
                    return "DiscountCategory";
                }
            }

            public static string ThirdAccountGroup {
                get {
                    return "ThirdAccountGroup";
                }
            }

            public static string PayTerm {
                get {
                    return "PayTerm";
                }
            }

            public static string PayMode {
                get {
                    return "PayMode";
                }
            }

            public static string Tariff {
                get {
                    return "Tariff";
                }
            }

            public static string Agent {
                get {
                    return "Agent";
                }
            }

            public static string DeliveryTerm {
                get {
                    return "DeliveryTerm";
                }
            }

            /// <summary>
            /// List keys from here down match the name passed to BindList and SetList in each list
            /// property.
            /// </summary>
            public static string PriceDiscounts {
                get {
                    return "PriceDiscounts";
                }
            }

            public static string DocumentHeaders {
                get {
                    return "DocumentHeaders";
                }
            }

            public static string GLTransactions {
                get {
                    return "GLTransactions";
                }
            }

            public static string Balances {
                get {
                    return "Balances";
                }
            }

            public static string BalancesCurrency {
                get {
                    return "BalancesCurrency";
                }
            }

            public static string TotalBalances {
                get {
                    return "TotalBalances";
                }
            }

            public static string TotalBalancesCurrency {
                get {
                    return "TotalBalancesCurrency";
                }
            }

            public static string CodaKeys {
                get {
                    return "CodaKeys";
                }
            }

            /// <summary>
            /// BalancesCurrent is only a list name; it shares the child column Parent_Id with
            /// Balances.
            /// </summary>
            public static string BalancesCurrent {
                get {
                    return "BalancesCurrent";
                }
            }
        }
    }
}
