/*
 * Holds one licence record as private fields, each exposed through a virtual property. The getter
 * returns the field, and the setter calls SetProperty<T> with the field type spelled out, the
 * field by reference, the key from the nested Names class and the new value. One navigation
 * property, Dealer, reaches the dealer object through Bind using the current Dealer_Id. When
 * Dealer is assigned, it hands Set a callback that writes Dealer_Id through that property's own
 * setter. Apart from those calls, the class holds no logic of its own.
 */
namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// Licence of a customer or dealer: product, edition, validity, invoicing and synchronisation settings, stored in the global database.
	/// </summary>
	public class Licence : BaseOM, IHasCode, IHasId, IVersionOM, IMemo, IAuditLog, IObdalinGlobal
	{
		#region Fields
		/// <summary>
		/// Starts at 0 on a new instance, and nothing in this class changes it except the Version
		/// setter.
		/// </summary>
		private int _version;
		/// <summary>
		/// The audit times are nullable and stay null on a new object. The matching user ids are
		/// plain Guids that start as Guid.Empty, so an unset creator reads Guid.Empty, not null.
		/// </summary>
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		/// <summary>
		/// Guid.Empty until assigned. The Dealer getter passes this value, through the Dealer_Id
		/// property, to Bind on every read.
		/// </summary>
		private System.Guid _dealer_Id;
		/// <summary>
		/// Only the id is kept here. Unlike Dealer, no related-object property for it is declared
		/// in this class.
		/// </summary>
		private System.Guid _debitNoteVat_Id;
		/// <summary>
		/// Code, Name and the other string fields start as null, not as empty strings, on a new
		/// instance.
		/// </summary>
		private string _code;
		private string _name;
		private string _customerCodeForDealer;
		private string _customerCodeForObdalin;
		private string _administratorCode;
		/// <summary>
		/// These fields are private and touched only by their own properties, so every change to
		/// product or edition passes through SetProperty.
		/// </summary>
		private LicenceProduct _product;
		private LicenceEdition _edition;
		/// <summary>
		/// Held as a string, so this class does no version comparison on it.
		/// </summary>
		private string _release;
		private System.Nullable<System.DateTime> _validFrom;
		private System.Nullable<System.DateTime> _validTo;
		private System.Nullable<System.DateTime> _freeFrom;
		private System.Nullable<System.DateTime> _freeTo;
		private LicenceReasonFree _reasonFree;
		/// <summary>
		/// These flags are non-nullable bools, so a new licence starts with all of them false, and
		/// an unknown state cannot be stored.
		/// </summary>
		private bool _isDealer;
		private bool _isPurchased;
		private bool _isUpdate;
		private bool _isRenting;
		private bool _isHosting;
		private string _hostingItemCode;
		/// <summary>
		/// Held as a short and 0 on a new licence.
		/// </summary>
		private short _invoicingMonth;
		private RentingInvoicingFrequency _rentingInvoicingFrequency;
		private System.Nullable<System.DateTime> _dateLastInvoice;
		/// <summary>
		/// A nullable int, so null and 0 are distinct states.
		/// </summary>
		private System.Nullable<int> _reasonStop;
		private string _softwareComingFrom;
		private string _softwareGoingTo;
		private string _comment;
		/// <summary>
		/// Stored as given; no checksum is computed in this class.
		/// </summary>
		private string _checksum;
		private System.Nullable<System.DateTime> _dateLastPayment;
		private System.Nullable<System.DateTime> _dueDate;
		private LicenceLocking _locking;
		private LicenceInvoicingBy _invoicingBy;
		private string _enterpriseNumber;
		private string _address1;
		private string _address2;
		private string _addressTown;
		private string _addressZip;
		private string _addressCountry;
		private string _pool;
		/// <summary>
		/// The money and rate fields are nullable decimals, so null and 0 stay distinct: a licence
		/// with DiscountRate null is not the same as one with DiscountRate 0.
		/// </summary>
		private System.Nullable<decimal> _discountRate;
		private System.Nullable<decimal> _amountToPayBack;
		private System.Nullable<decimal> _amountPaidBack;
		private System.Nullable<decimal> _discountRatePayBack;
		private MemoType _memoType;
		private string _memo;
		/// <summary>
		/// Nullable, so an unset token limit reads null rather than 0.
		/// </summary>
		private System.Nullable<int> _maxCountOfToken;
		/// <summary>
		/// A bool that starts false. The delay fields beside it are nullable and are set
		/// independently of this flag.
		/// </summary>
		private bool _synchronisationRequired;
		/// <summary>
		/// The three synchronisation delays are separate nullable ints, and no code here relates
		/// Min, Warning and Max to one another.
		/// </summary>
		private System.Nullable<int> _synchronisationDelayMin;
		private System.Nullable<int> _synchronisationDelayWarning;
		private System.Nullable<int> _synchronisationDelayMax;
		private System.Nullable<System.DateTime> _synchronisationLastDone;
		private string _synchronisationChecksum;
		private bool _toCheck;
		private bool _deleted;
		private string _localSupportPassword;
		private System.Nullable<decimal> _dealerHostingDiscountRate;
		private bool _isObdalinLicence;
		private bool _isPrivateHosting;
		private bool _isNPO;
		/// <summary>
		/// Nullable like the other rates, so a missing rate is null rather than 0 or 1.
		/// </summary>
		private System.Nullable<decimal> _currencyRate;
		#endregion

		#region Properties
		/// <summary>
		/// Every column below follows this shape. The getter returns the field unchanged. The
		/// setter passes SetProperty&lt;int&gt; the field by reference, the Names key and the
		/// value, so the type argument, field and key must all match the property being edited.
		/// </summary>
		public virtual int Version
		{
			get { return _version; }
			set { SetProperty<int>(ref _version, Names.Version, value); }
		}
		public virtual System.Nullable<System.DateTime> Modified
		{
			get { return _modified; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _modified, Names.Modified, value); }
		}
		public virtual System.Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty<System.Guid>(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual System.Nullable<System.DateTime> Created
		{
			get { return _created; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _created, Names.Created, value); }
		}
		public virtual System.Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty<System.Guid>(ref _createdBy, Names.CreatedBy, value); }
		}
		/// <summary>
		/// Dealer reads this property, not the field, when it calls Bind. Dealer's setter also
		/// writes through here, so an id set either way goes through SetProperty.
		/// </summary>
		public virtual System.Guid Dealer_Id
		{
			get { return _dealer_Id; }
			set { SetProperty<System.Guid>(ref _dealer_Id, Names.Dealer_Id, value); }
		}
		public virtual System.Guid DebitNoteVat_Id
		{
			get { return _debitNoteVat_Id; }
			set { SetProperty<System.Guid>(ref _debitNoteVat_Id, Names.DebitNoteVat_Id, value); }
		}
		public virtual string Code
		{
			get { return _code; }
			set { SetProperty<string>(ref _code, Names.Code, value); }
		}
		public virtual string Name
		{
			get { return _name; }
			set { SetProperty<string>(ref _name, Names.Name, value); }
		}
		public virtual string CustomerCodeForDealer
		{
			get { return _customerCodeForDealer; }
			set { SetProperty<string>(ref _customerCodeForDealer, Names.CustomerCodeForDealer, value); }
		}
		public virtual string CustomerCodeForObdalin
		{
			get { return _customerCodeForObdalin; }
			set { SetProperty<string>(ref _customerCodeForObdalin, Names.CustomerCodeForObdalin, value); }
		}
		public virtual string AdministratorCode
		{
			get { return _administratorCode; }
			set { SetProperty<string>(ref _administratorCode, Names.AdministratorCode, value); }
		}
		public virtual LicenceProduct Product
		{
			get { return _product; }
			set { SetProperty<LicenceProduct>(ref _product, Names.Product, value); }
		}
		public virtual LicenceEdition Edition
		{
			get { return _edition; }
			set { SetProperty<LicenceEdition>(ref _edition, Names.Edition, value); }
		}
		public virtual string Release
		{
			get { return _release; }
			set { SetProperty<string>(ref _release, Names.Release, value); }
		}
		/// <summary>
		/// ValidFrom and ValidTo, like FreeFrom and FreeTo, are separate nullable dates, so either
		/// end of a pair may be null without the other.
		/// </summary>
		public virtual System.Nullable<System.DateTime> ValidFrom
		{
			get { return _validFrom; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _validFrom, Names.ValidFrom, value); }
		}
		public virtual System.Nullable<System.DateTime> ValidTo
		{
			get { return _validTo; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _validTo, Names.ValidTo, value); }
		}
		public virtual System.Nullable<System.DateTime> FreeFrom
		{
			get { return _freeFrom; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _freeFrom, Names.FreeFrom, value); }
		}
		public virtual System.Nullable<System.DateTime> FreeTo
		{
			get { return _freeTo; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _freeTo, Names.FreeTo, value); }
		}
		public virtual LicenceReasonFree ReasonFree
		{
			get { return _reasonFree; }
			set { SetProperty<LicenceReasonFree>(ref _reasonFree, Names.ReasonFree, value); }
		}
		public virtual bool IsDealer
		{
			get { return _isDealer; }
			set { SetProperty<bool>(ref _isDealer, Names.IsDealer, value); }
		}
		public virtual bool IsPurchased
		{
			get { return _isPurchased; }
			set { SetProperty<bool>(ref _isPurchased, Names.IsPurchased, value); }
		}
		public virtual bool IsUpdate
		{
			get { return _isUpdate; }
			set { SetProperty<bool>(ref _isUpdate, Names.IsUpdate, value); }
		}
		public virtual bool IsRenting
		{
			get { return _isRenting; }
			set { SetProperty<bool>(ref _isRenting, Names.IsRenting, value); }
		}
		public virtual bool IsHosting
		{
			get { return _isHosting; }
			set { SetProperty<bool>(ref _isHosting, Names.IsHosting, value); }
		}
		public virtual string HostingItemCode
		{
			get { return _hostingItemCode; }
			set { SetProperty<string>(ref _hostingItemCode, Names.HostingItemCode, value); }
		}
		/// <summary>
		/// Because the property type is short, assigning an int variable needs an explicit cast,
		/// while an in-range constant converts implicitly.
		/// </summary>
		public virtual short InvoicingMonth
		{
			get { return _invoicingMonth; }
			set { SetProperty<short>(ref _invoicingMonth, Names.InvoicingMonth, value); }
		}
		public virtual RentingInvoicingFrequency RentingInvoicingFrequency
		{
			get { return _rentingInvoicingFrequency; }
			set { SetProperty<RentingInvoicingFrequency>(ref _rentingInvoicingFrequency, Names.RentingInvoicingFrequency, value); }
		}
		public virtual System.Nullable<System.DateTime> DateLastInvoice
		{
			get { return _dateLastInvoice; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _dateLastInvoice, Names.DateLastInvoice, value); }
		}
		public virtual System.Nullable<int> ReasonStop
		{
			get { return _reasonStop; }
			set { SetProperty<System.Nullable<int>>(ref _reasonStop, Names.ReasonStop, value); }
		}
		public virtual string SoftwareComingFrom
		{
			get { return _softwareComingFrom; }
			set { SetProperty<string>(ref _softwareComingFrom, Names.SoftwareComingFrom, value); }
		}
		public virtual string SoftwareGoingTo
		{
			get { return _softwareGoingTo; }
			set { SetProperty<string>(ref _softwareGoingTo, Names.SoftwareGoingTo, value); }
		}
		public virtual string Comment
		{
			get { return _comment; }
			set { SetProperty<string>(ref _comment, Names.Comment, value); }
		}
		/// <summary>
		/// Checksum and SynchronisationChecksum are separate strings. Each setter passes only its
		/// own field, so setting one leaves the other as it was.
		/// </summary>
		public virtual string Checksum
		{
			get { return _checksum; }
			set { SetProperty<string>(ref _checksum, Names.Checksum, value); }
		}
		public virtual System.Nullable<System.DateTime> DateLastPayment
		{
			get { return _dateLastPayment; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _dateLastPayment, Names.DateLastPayment, value); }
		}
		public virtual System.Nullable<System.DateTime> DueDate
		{
			get { return _dueDate; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _dueDate, Names.DueDate, value); }
		}
		public virtual LicenceLocking Locking
		{
			get { return _locking; }
			set { SetProperty<LicenceLocking>(ref _locking, Names.Locking, value); }
		}
		public virtual LicenceInvoicingBy InvoicingBy
		{
			get { return _invoicingBy; }
			set { SetProperty<LicenceInvoicingBy>(ref _invoicingBy, Names.InvoicingBy, value); }
		}
		public virtual string EnterpriseNumber
		{
			get { return _enterpriseNumber; }
			set { SetProperty<string>(ref _enterpriseNumber, Names.EnterpriseNumber, value); }
		}
		public virtual string Address1
		{
			get { return _address1; }
			set { SetProperty<string>(ref _address1, Names.Address1, value); }
		}
		public virtual string Address2
		{
			get { return _address2; }
			set { SetProperty<string>(ref _address2, Names.Address2, value); }
		}
		public virtual string AddressTown
		{
			get { return _addressTown; }
			set { SetProperty<string>(ref _addressTown, Names.AddressTown, value); }
		}
		public virtual string AddressZip
		{
			get { return _addressZip; }
			set { SetProperty<string>(ref _addressZip, Names.AddressZip, value); }
		}
		public virtual string AddressCountry
		{
			get { return _addressCountry; }
			set { SetProperty<string>(ref _addressCountry, Names.AddressCountry, value); }
		}
		public virtual string Pool
		{
			get { return _pool; }
			set { SetProperty<string>(ref _pool, Names.Pool, value); }
		}
		/// <summary>
		/// DiscountRate and DiscountRatePayBack are independent values; neither setter reads or
		/// changes the other.
		/// </summary>
		public virtual System.Nullable<decimal> DiscountRate
		{
			get { return _discountRate; }
			set { SetProperty<System.Nullable<decimal>>(ref _discountRate, Names.DiscountRate, value); }
		}
		public virtual System.Nullable<decimal> AmountToPayBack
		{
			get { return _amountToPayBack; }
			set { SetProperty<System.Nullable<decimal>>(ref _amountToPayBack, Names.AmountToPayBack, value); }
		}
		public virtual System.Nullable<decimal> AmountPaidBack
		{
			get { return _amountPaidBack; }
			set { SetProperty<System.Nullable<decimal>>(ref _amountPaidBack, Names.AmountPaidBack, value); }
		}
		public virtual System.Nullable<decimal> DiscountRatePayBack
		{
			get { return _discountRatePayBack; }
			set { SetProperty<System.Nullable<decimal>>(ref _discountRatePayBack, Names.DiscountRatePayBack, value); }
		}
		public virtual MemoType MemoType
		{
			get { return _memoType; }
			set { SetProperty<MemoType>(ref _memoType, Names.MemoType, value); }
		}
		public virtual string Memo
		{
			get { return _memo; }
			set { SetProperty<string>(ref _memo, Names.Memo, value); }
		}
		public virtual System.Nullable<int> MaxCountOfToken
		{
			get { return _maxCountOfToken; }
			set { SetProperty<System.Nullable<int>>(ref _maxCountOfToken, Names.MaxCountOfToken, value); }
		}
		public virtual bool SynchronisationRequired
		{
			get { return _synchronisationRequired; }
			set { SetProperty<bool>(ref _synchronisationRequired, Names.SynchronisationRequired, value); }
		}
		public virtual System.Nullable<int> SynchronisationDelayMin
		{
			get { return _synchronisationDelayMin; }
			set { SetProperty<System.Nullable<int>>(ref _synchronisationDelayMin, Names.SynchronisationDelayMin, value); }
		}
		public virtual System.Nullable<int> SynchronisationDelayWarning
		{
			get { return _synchronisationDelayWarning; }
			set { SetProperty<System.Nullable<int>>(ref _synchronisationDelayWarning, Names.SynchronisationDelayWarning, value); }
		}
		public virtual System.Nullable<int> SynchronisationDelayMax
		{
			get { return _synchronisationDelayMax; }
			set { SetProperty<System.Nullable<int>>(ref _synchronisationDelayMax, Names.SynchronisationDelayMax, value); }
		}
		/// <summary>
		/// Nullable, so a licence that has never been given a synchronisation time holds null here.
		/// </summary>
		public virtual System.Nullable<System.DateTime> SynchronisationLastDone
		{
			get { return _synchronisationLastDone; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _synchronisationLastDone, Names.SynchronisationLastDone, value); }
		}
		public virtual string SynchronisationChecksum
		{
			get { return _synchronisationChecksum; }
			set { SetProperty<string>(ref _synchronisationChecksum, Names.SynchronisationChecksum, value); }
		}
		public virtual bool ToCheck
		{
			get { return _toCheck; }
			set { SetProperty<bool>(ref _toCheck, Names.ToCheck, value); }
		}
		/// <summary>
		/// A plain flag column; nothing in this class hides or filters a licence when it is true.
		/// </summary>
		public virtual bool Deleted
		{
			get { return _deleted; }
			set { SetProperty<bool>(ref _deleted, Names.Deleted, value); }
		}
		public virtual string LocalSupportPassword
		{
			get { return _localSupportPassword; }
			set { SetProperty<string>(ref _localSupportPassword, Names.LocalSupportPassword, value); }
		}
		public virtual System.Nullable<decimal> DealerHostingDiscountRate
		{
			get { return _dealerHostingDiscountRate; }
			set { SetProperty<System.Nullable<decimal>>(ref _dealerHostingDiscountRate, Names.DealerHostingDiscountRate, value); }
		}
		public virtual bool IsObdalinLicence
		{
			get { return _isObdalinLicence; }
			set { SetProperty<bool>(ref _isObdalinLicence, Names.IsObdalinLicence, value); }
		}
		public virtual bool IsPrivateHosting
		{
			get { return _isPrivateHosting; }
			set { SetProperty<bool>(ref _isPrivateHosting, Names.IsPrivateHosting, value); }
		}
		public virtual bool IsNPO
		{
			get { return _isNPO; }
			set { SetProperty<bool>(ref _isNPO, Names.IsNPO, value); }
		}
		public virtual System.Nullable<decimal> CurrencyRate
		{
			get { return _currencyRate; }
			set { SetProperty<System.Nullable<decimal>>(ref _currencyRate, Names.CurrencyRate, value); }
		}
		#endregion

		#region Related
		/// <summary>
		/// Cache for the Dealer property. It starts null and is passed by reference to Bind and
		/// Set, which lets them assign it.
		/// </summary>
		private Dealer _dealer;
		/// <summary>
		/// These attribute values tie together, as strings, the property name Dealer, the id column
		/// Dealer_Id and the type name Dealer. Renaming any of them means editing these literals as
		/// well.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Dealer", ColumnId = "Dealer_Id", PropertyType = "Dealer")]
		public Dealer Dealer
		{
			// Every read passes the cached field by reference together with the current Dealer_Id,
			// so a changed id reaches Bind on the next read.
			get { return Bind(ref _dealer, Dealer_Id); }
			// Set receives the cache field, the new dealer and a callback that assigns Dealer_Id
			// through its setter. Unlike the column properties, Dealer is not virtual, so a
			// subclass cannot override it.
			set { Set(ref _dealer, value, p => Dealer_Id = p); }
		}
		#endregion

		#region Names
		/// <summary>
		/// These are static properties that return literals rather than const fields, so they
		/// cannot appear in attribute arguments or switch case labels. Each literal equals its
		/// property's name and is the key the setters pass to SetProperty.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Dealer_Id { get { return "Dealer_Id"; } }
			public static string DebitNoteVat_Id { get { return "DebitNoteVat_Id"; } }
			public static string Code { get { return "Code"; } }
			public static string Name { get { return "Name"; } }
			public static string CustomerCodeForDealer { get { return "CustomerCodeForDealer"; } }
			public static string CustomerCodeForObdalin { get { return "CustomerCodeForObdalin"; } }
			public static string AdministratorCode { get { return "AdministratorCode"; } }
			public static string Product { get { return "Product"; } }
			public static string Edition { get { return "Edition"; } }
			public static string Release { get { return "Release"; } }
			public static string ValidFrom { get { return "ValidFrom"; } }
			public static string ValidTo { get { return "ValidTo"; } }
			public static string FreeFrom { get { return "FreeFrom"; } }
			public static string FreeTo { get { return "FreeTo"; } }
			public static string ReasonFree { get { return "ReasonFree"; } }
			public static string IsDealer { get { return "IsDealer"; } }
			public static string IsPurchased { get { return "IsPurchased"; } }
			public static string IsUpdate { get { return "IsUpdate"; } }
			public static string IsRenting { get { return "IsRenting"; } }
			public static string IsHosting { get { return "IsHosting"; } }
			public static string HostingItemCode { get { return "HostingItemCode"; } }
			public static string InvoicingMonth { get { return "InvoicingMonth"; } }
			public static string RentingInvoicingFrequency { get { return "RentingInvoicingFrequency"; } }
			public static string DateLastInvoice { get { return "DateLastInvoice"; } }
			public static string ReasonStop { get { return "ReasonStop"; } }
			public static string SoftwareComingFrom { get { return "SoftwareComingFrom"; } }
			public static string SoftwareGoingTo { get { return "SoftwareGoingTo"; } }
			public static string Comment { get { return "Comment"; } }
			public static string Checksum { get { return "Checksum"; } }
			public static string DateLastPayment { get { return "DateLastPayment"; } }
			public static string DueDate { get { return "DueDate"; } }
			public static string Locking { get { return "Locking"; } }
			public static string InvoicingBy { get { return "InvoicingBy"; } }
			public static string EnterpriseNumber { get { return "EnterpriseNumber"; } }
			public static string Address1 { get { return "Address1"; } }
			public static string Address2 { get { return "Address2"; } }
			public static string AddressTown { get { return "AddressTown"; } }
			public static string AddressZip { get { return "AddressZip"; } }
			public static string AddressCountry { get { return "AddressCountry"; } }
			public static string Pool { get { return "Pool"; } }
			public static string DiscountRate { get { return "DiscountRate"; } }
			public static string AmountToPayBack { get { return "AmountToPayBack"; } }
			public static string AmountPaidBack { get { return "AmountPaidBack"; } }
			public static string DiscountRatePayBack { get { return "DiscountRatePayBack"; } }
			public static string MemoType { get { return "MemoType"; } }
			public static string Memo { get { return "Memo"; } }
			public static string MaxCountOfToken { get { return "MaxCountOfToken"; } }
			public static string SynchronisationRequired { get { return "SynchronisationRequired"; } }
			public static string SynchronisationDelayMin { get { return "SynchronisationDelayMin"; } }
			public static string SynchronisationDelayWarning { get { return "SynchronisationDelayWarning"; } }
			public static string SynchronisationDelayMax { get { return "SynchronisationDelayMax"; } }
			public static string SynchronisationLastDone { get { return "SynchronisationLastDone"; } }
			public static string SynchronisationChecksum { get { return "SynchronisationChecksum"; } }
			public static string ToCheck { get { return "ToCheck"; } }
			public static string Deleted { get { return "Deleted"; } }
			public static string LocalSupportPassword { get { return "LocalSupportPassword"; } }
			public static string DealerHostingDiscountRate { get { return "DealerHostingDiscountRate"; } }
			public static string IsObdalinLicence { get { return "IsObdalinLicence"; } }
			public static string IsPrivateHosting { get { return "IsPrivateHosting"; } }
			public static string IsNPO { get { return "IsNPO"; } }
			/// <summary>
			/// A new column needs its key here as well as a field and a property, or its setter has
			/// no key to pass.
			/// </summary>
			public static string CurrencyRate { get { return "CurrencyRate"; } }
		}
		#endregion
	}
}
