/*
 * Holds a debit note header as a change-tracked object, with a customer-side and a dealer-side set
 * of currency, totals and balance flags, plus print, send, payment and export state. Scalars are
 * written through SetProperty, and the licence and dealer are reached through Guid keys that
 * DbIgnore navigation properties resolve with Bind and rewrite with Set. The header owns its
 * DebitNoteDetail lines: GetMappings declares the collection, and Details loads it through
 * BindList keyed on DebitNoteDetail.DebitNoteHeader_Id matched against this header's Id.
 * MandatoryField, CloneObject, GetSubCodes and Names follow the same pattern as in the detail
 * class.
 */
using System;
using System.Collections.Generic;


namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// Header of a Debit note
	/// </summary>
	public class DebitNoteHeader : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{

		/// <summary>
		/// Declares the one child collection of this header, and nothing else: Details holds
		/// DebitNoteDetail rows joined on their DebitNoteHeader_Id, with Cascade.AllDeleteOrphan as
		/// the cascade setting.
		/// </summary>
		internal override IList<MapItem> GetMappings()
		{
			var mapping = new List<MapItem>();
			// The foreign key named here has to stay the same column that the Details getter
			// passes to BindList; otherwise the mapping and the loaded list would disagree.
			mapping.Add(new MapItem(nameof(Details), typeof(DebitNoteDetail), nameof(DebitNoteDetail.DebitNoteHeader_Id), Cascade.AllDeleteOrphan, true, true));
			return mapping;
		}

		/// <summary>
		/// Each backing field below is changed only through SetProperty together with its property
		/// name, as in the detail class.
		/// </summary>
		private int _version;
		public virtual int Version 
		{ 
			get
			{
				return _version;
			}
			set
			{
				SetProperty(ref _version, nameof(Version), value);
			}
		}
		
		private DateTime? _modified;
		public virtual DateTime? Modified 
		{ 
			get
			{
				return _modified;
			}
			set
			{
				SetProperty(ref _modified, nameof(Modified), value);
			}
		}
		
		private Guid _modifiedBy;
		public virtual Guid ModifiedBy 
		{ 
			get
			{
				return _modifiedBy;
			}
			set
			{
				SetProperty(ref _modifiedBy, nameof(ModifiedBy), value);
			}
		}
		
		private DateTime? _created;
		public virtual DateTime? Created 
		{ 
			get
			{
				return _created;
			}
			set
			{
				SetProperty(ref _created, nameof(Created), value);
			}
		}
		
		private Guid _createdBy;
		public virtual Guid CreatedBy 
		{ 
			get
			{
				return _createdBy;
			}
			set
			{
				SetProperty(ref _createdBy, nameof(CreatedBy), value);
			}
		}
		
		/// <summary>
		/// Licence_Id is mandatory and is resolved by the Licence property; GetSubCodes also uses
		/// it to fetch the licence Code.
		/// </summary>
		private Guid _licence_Id;
		public virtual Guid Licence_Id 
		{ 
			get
			{
				return _licence_Id;
			}
			set
			{
				SetProperty(ref _licence_Id, nameof(Licence_Id), value);
			}
		}
		
		/// <summary>
		/// Dealer_Id is resolved by Dealer but is not among the mandatory fields, so a header may
		/// keep Guid.Empty here.
		/// </summary>
		private Guid _dealer_Id;
		public virtual Guid Dealer_Id 
		{ 
			get
			{
				return _dealer_Id;
			}
			set
			{
				SetProperty(ref _dealer_Id, nameof(Dealer_Id), value);
			}
		}
		
		/// <summary>
		/// The property name is kept as spelled; Names.InoivceBy and the clone use the same
		/// spelling, so any rename must change all three.
		/// </summary>
		private LicenceInvoicingBy _inoivceBy;
		public virtual LicenceInvoicingBy InoivceBy 
		{ 
			get
			{
				return _inoivceBy;
			}
			set
			{
				SetProperty(ref _inoivceBy, nameof(InoivceBy), value);
			}
		}
		
		private LicenceProduct _licenceProduct;
		public virtual LicenceProduct LicenceProduct 
		{ 
			get
			{
				return _licenceProduct;
			}
			set
			{
				SetProperty(ref _licenceProduct, nameof(LicenceProduct), value);
			}
		}
		
		/// <summary>
		/// Number is a long and is mandatory; this class neither assigns nor checks it for
		/// uniqueness.
		/// </summary>
		private long _number;
		public virtual long Number 
		{ 
			get
			{
				return _number;
			}
			set
			{
				SetProperty(ref _number, nameof(Number), value);
			}
		}
		
		/// <summary>
		/// Date, DueDate and both period bounds are non-nullable and mandatory; nothing here
		/// enforces DueDate after Date or PeriodInvoicedFrom before PeriodInvoicedTo.
		/// </summary>
		private DateTime _date;
		public virtual DateTime Date 
		{ 
			get
			{
				return _date;
			}
			set
			{
				SetProperty(ref _date, nameof(Date), value);
			}
		}
		
		private DateTime _dueDate;
		public virtual DateTime DueDate 
		{ 
			get
			{
				return _dueDate;
			}
			set
			{
				SetProperty(ref _dueDate, nameof(DueDate), value);
			}
		}
		
		private DateTime _periodInvoicedFrom;
		public virtual DateTime PeriodInvoicedFrom 
		{ 
			get
			{
				return _periodInvoicedFrom;
			}
			set
			{
				SetProperty(ref _periodInvoicedFrom, nameof(PeriodInvoicedFrom), value);
			}
		}
		
		private DateTime _periodInvoicedTo;
		public virtual DateTime PeriodInvoicedTo 
		{ 
			get
			{
				return _periodInvoicedTo;
			}
			set
			{
				SetProperty(ref _periodInvoicedTo, nameof(PeriodInvoicedTo), value);
			}
		}
		
		/// <summary>
		/// Start of the customer-side group: communication text, currency, amount to pay,
		/// corrections, amount paid and a balance flag.
		/// </summary>
		private string _customerCommunication;
		public virtual string CustomerCommunication 
		{ 
			get
			{
				return _customerCommunication;
			}
			set
			{
				SetProperty(ref _customerCommunication, nameof(CustomerCommunication), value);
			}
		}
		
		private string _customerCurrency;
		public virtual string CustomerCurrency 
		{ 
			get
			{
				return _customerCurrency;
			}
			set
			{
				SetProperty(ref _customerCurrency, nameof(CustomerCurrency), value);
			}
		}
		
		/// <summary>
		/// The amount to pay is nullable and can be absent, while corrections and the amount paid
		/// are plain decimals that read 0 when unset.
		/// </summary>
		private decimal? _customerTotalToPay;
		public virtual decimal? CustomerTotalToPay 
		{ 
			get
			{
				return _customerTotalToPay;
			}
			set
			{
				SetProperty(ref _customerTotalToPay, nameof(CustomerTotalToPay), value);
			}
		}
		
		private decimal _customerTotalCorrections;
		public virtual decimal CustomerTotalCorrections 
		{ 
			get
			{
				return _customerTotalCorrections;
			}
			set
			{
				SetProperty(ref _customerTotalCorrections, nameof(CustomerTotalCorrections), value);
			}
		}
		
		private decimal _customerTotalPaid;
		public virtual decimal CustomerTotalPaid 
		{ 
			get
			{
				return _customerTotalPaid;
			}
			set
			{
				SetProperty(ref _customerTotalPaid, nameof(CustomerTotalPaid), value);
			}
		}
		
		/// <summary>
		/// The balance flag is stored as set; this class does not compute it from the totals, so it
		/// can disagree with them if callers do not keep it in step.
		/// </summary>
		private bool _customerIsBalanced;
		public virtual bool CustomerIsBalanced 
		{ 
			get
			{
				return _customerIsBalanced;
			}
			set
			{
				SetProperty(ref _customerIsBalanced, nameof(CustomerIsBalanced), value);
			}
		}
		
		/// <summary>
		/// Dealer-side mirror of the customer group; here the currency, corrections and amount paid
		/// are all mandatory, while on the customer side only the currency is.
		/// </summary>
		private string _dealerCommunication;
		public virtual string DealerCommunication 
		{ 
			get
			{
				return _dealerCommunication;
			}
			set
			{
				SetProperty(ref _dealerCommunication, nameof(DealerCommunication), value);
			}
		}
		
		private string _dealerCurrency;
		public virtual string DealerCurrency 
		{ 
			get
			{
				return _dealerCurrency;
			}
			set
			{
				SetProperty(ref _dealerCurrency, nameof(DealerCurrency), value);
			}
		}
		
		private decimal? _dealerTotalToPay;
		public virtual decimal? DealerTotalToPay 
		{ 
			get
			{
				return _dealerTotalToPay;
			}
			set
			{
				SetProperty(ref _dealerTotalToPay, nameof(DealerTotalToPay), value);
			}
		}
		
		private decimal _dealerTotalCorrections;
		public virtual decimal DealerTotalCorrections 
		{ 
			get
			{
				return _dealerTotalCorrections;
			}
			set
			{
				SetProperty(ref _dealerTotalCorrections, nameof(DealerTotalCorrections), value);
			}
		}
		
		private decimal _dealerTotalPaid;
		public virtual decimal DealerTotalPaid 
		{ 
			get
			{
				return _dealerTotalPaid;
			}
			set
			{
				SetProperty(ref _dealerTotalPaid, nameof(DealerTotalPaid), value);
			}
		}
		
		private bool _dealerIsBalanced;
		public virtual bool DealerIsBalanced 
		{ 
			get
			{
				return _dealerIsBalanced;
			}
			set
			{
				SetProperty(ref _dealerIsBalanced, nameof(DealerIsBalanced), value);
			}
		}
		
		/// <summary>
		/// Payment, print and send states are independent flags with no ordering rule enforced
		/// here.
		/// </summary>
		private bool _isObdalinPaid;
		public virtual bool IsObdalinPaid 
		{ 
			get
			{
				return _isObdalinPaid;
			}
			set
			{
				SetProperty(ref _isObdalinPaid, nameof(IsObdalinPaid), value);
			}
		}
		
		private bool _isDealerPaid;
		public virtual bool IsDealerPaid 
		{ 
			get
			{
				return _isDealerPaid;
			}
			set
			{
				SetProperty(ref _isDealerPaid, nameof(IsDealerPaid), value);
			}
		}
		
		private bool _isPrinted;
		public virtual bool IsPrinted 
		{ 
			get
			{
				return _isPrinted;
			}
			set
			{
				SetProperty(ref _isPrinted, nameof(IsPrinted), value);
			}
		}
		
		private bool _isSent;
		public virtual bool IsSent 
		{ 
			get
			{
				return _isSent;
			}
			set
			{
				SetProperty(ref _isSent, nameof(IsSent), value);
			}
		}
		
		/// <summary>
		/// Export timestamps are nullable; null means that export has no recorded date.
		/// </summary>
		private DateTime? _dateExportDealer;
		public virtual DateTime? DateExportDealer 
		{ 
			get
			{
				return _dateExportDealer;
			}
			set
			{
				SetProperty(ref _dateExportDealer, nameof(DateExportDealer), value);
			}
		}
		
		private DateTime? _dateExportGlobal;
		public virtual DateTime? DateExportGlobal 
		{ 
			get
			{
				return _dateExportGlobal;
			}
			set
			{
				SetProperty(ref _dateExportGlobal, nameof(DateExportGlobal), value);
			}
		}
		
		/// <summary>
		/// Nullable rate kept next to the two currencies; no conversion between them happens in
		/// this class.
		/// </summary>
		private decimal? _currencyRate;
		public virtual decimal? CurrencyRate 
		{ 
			get
			{
				return _currencyRate;
			}
			set
			{
				SetProperty(ref _currencyRate, nameof(CurrencyRate), value);
			}
		}
		
		/// <summary>
		/// DbIgnore navigation to the licence; Bind resolves it from Licence_Id, and the Set
		/// callback writes the new object's Guid back into Licence_Id.
		/// </summary>
		private Licence _licence;
		[DbIgnore]
		[MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
		public Licence Licence 
		{
			get
			{
				return Bind(ref _licence, Licence_Id);
			}
			set
			{
				Set(ref _licence, value, p => Licence_Id = p);
			}
		}
		
		/// <summary>
		/// Same pattern for the dealer through Dealer_Id.
		/// </summary>
		private Dealer _dealer;
		[DbIgnore]
		[MetaInfo(PropertyName = "Dealer", ColumnId = "Dealer_Id", PropertyType = "Dealer")]
		public Dealer Dealer 
		{
			get
			{
				return Bind(ref _dealer, Dealer_Id);
			}
			set
			{
				Set(ref _dealer, value, p => Dealer_Id = p);
			}
		}
		
		/// <summary>
		/// Lines of this debit note; the MetaInfo marks it as a list whose rows carry
		/// DebitNoteHeader_Id pointing at this header's Id column.
		/// </summary>
		private IList<DebitNoteDetail> _details;
		[DbIgnore]
		[MetaInfo(PropertyName = "Details", IsList = true, PropertyType = "DebitNoteDetail", ReferenceColumn = "DebitNoteHeader_Id", ColumnId ="Id" )]
		public virtual IList<DebitNoteDetail> Details 
		{
			get
			{
				// Loads the detail rows whose DebitNoteHeader_Id equals this header's Id, using
				// the name string from DebitNoteDetail.Names so that the column name matches the
				// detail class.
				return BindList(ref _details, DebitNoteDetail.Names.DebitNoteHeader_Id, Id, true);
			}
			set
			{
				// Replaces the cached list with the given one, passing the same true flag as
				// BindList.
				SetList(ref _details, value, true);
			}
		}


		/// <summary>
		/// Built fresh on each read and excluded from serialization. Dealer_Id and every customer
		/// total are absent, so a header passes this list with only the licence, number, dates,
		/// currencies and the two dealer amounts filled.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>()
				{
new MandatoryField(nameof(Licence_Id), typeof(Guid), nameof(Licence)),
new MandatoryField(nameof(Number), typeof(long), string.Empty),
new MandatoryField(nameof(Date), typeof(DateTime), string.Empty),
new MandatoryField(nameof(DueDate), typeof(DateTime), string.Empty),
new MandatoryField(nameof(PeriodInvoicedFrom), typeof(DateTime), string.Empty),
new MandatoryField(nameof(PeriodInvoicedTo), typeof(DateTime), string.Empty),
new MandatoryField(nameof(CustomerCurrency), typeof(string), string.Empty),
new MandatoryField(nameof(DealerCurrency), typeof(string), string.Empty),
new MandatoryField(nameof(DealerTotalCorrections), typeof(decimal), string.Empty),
new MandatoryField(nameof(DealerTotalPaid), typeof(decimal), string.Empty)
				};
			}
		}

		/// <summary>
		/// Copies Id, the audit fields and every scalar, but not the Licence or Dealer objects or
		/// the Details list; the copy has the same Id and must load its lines again through
		/// Details.
		/// </summary>
		public DebitNoteHeader CloneObject()
		{
			return new DebitNoteHeader() { Id = Id, Version = Version ,Modified = Modified	,ModifiedBy = ModifiedBy	,Created = Created	,CreatedBy = CreatedBy	,Licence_Id = Licence_Id	,Dealer_Id = Dealer_Id	,InoivceBy = InoivceBy	,LicenceProduct = LicenceProduct	,Number = Number	,Date = Date	,DueDate = DueDate	,PeriodInvoicedFrom = PeriodInvoicedFrom	,PeriodInvoicedTo = PeriodInvoicedTo	,CustomerCommunication = CustomerCommunication	,CustomerCurrency = CustomerCurrency	,CustomerTotalToPay = CustomerTotalToPay	,CustomerTotalCorrections = CustomerTotalCorrections	,CustomerTotalPaid = CustomerTotalPaid	,CustomerIsBalanced = CustomerIsBalanced	,DealerCommunication = DealerCommunication	,DealerCurrency = DealerCurrency	,DealerTotalToPay = DealerTotalToPay	,DealerTotalCorrections = DealerTotalCorrections	,DealerTotalPaid = DealerTotalPaid	,DealerIsBalanced = DealerIsBalanced	,IsObdalinPaid = IsObdalinPaid	,IsDealerPaid = IsDealerPaid	,IsPrinted = IsPrinted	,IsSent = IsSent	,DateExportDealer = DateExportDealer	,DateExportGlobal = DateExportGlobal	,CurrencyRate = CurrencyRate	};
		}

		/// <summary>
		/// Asks the base GetSubCode for this header's related codes; only the licence is described,
		/// so the result covers the licence Code and not the dealer.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			var subProperties = new List<SubPropertyInfo>();

			#region Licence
			// Follows Licence_Id to Licence.Id and returns that licence's Code under the name
			// Licence.
			var p_Licence = new SubPropertyInfo();
			p_Licence.FieldReturn = global::Obdalin.CYTELIO.OM.Global.Licence.Names.Code;
			p_Licence.ObjectPropertyType = typeof(global::Obdalin.CYTELIO.OM.Global.Licence);
			p_Licence.PropertyReferenceFrom = global::Obdalin.CYTELIO.OM.Global.DebitNoteHeader.Names.Licence_Id;
			p_Licence.PropertyReferenceTo = "Id";
			p_Licence.PropertyName = "Licence";
			subProperties.Add(p_Licence);
			#endregion

			return GetSubCode<DebitNoteHeader>(Id, subProperties);
		}

		/// <summary>
		/// Hides the base Names class and returns each member's name as a string, including the
		/// navigation properties Licence, Dealer and Details.
		/// </summary>
		public new class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Licence_Id { get { return "Licence_Id"; } }
			public static string Dealer_Id { get { return "Dealer_Id"; } }
			public static string InoivceBy { get { return "InoivceBy"; } }
			public static string LicenceProduct { get { return "LicenceProduct"; } }
			public static string Number { get { return "Number"; } }
			public static string Date { get { return "Date"; } }
			public static string DueDate { get { return "DueDate"; } }
			public static string PeriodInvoicedFrom { get { return "PeriodInvoicedFrom"; } }
			public static string PeriodInvoicedTo { get { return "PeriodInvoicedTo"; } }
			public static string CustomerCommunication { get { return "CustomerCommunication"; } }
			public static string CustomerCurrency { get { return "CustomerCurrency"; } }
			public static string CustomerTotalToPay { get { return "CustomerTotalToPay"; } }
			public static string CustomerTotalCorrections { get { return "CustomerTotalCorrections"; } }
			public static string CustomerTotalPaid { get { return "CustomerTotalPaid"; } }
			public static string CustomerIsBalanced { get { return "CustomerIsBalanced"; } }
			public static string DealerCommunication { get { return "DealerCommunication"; } }
			public static string DealerCurrency { get { return "DealerCurrency"; } }
			public static string DealerTotalToPay { get { return "DealerTotalToPay"; } }
			public static string DealerTotalCorrections { get { return "DealerTotalCorrections"; } }
			public static string DealerTotalPaid { get { return "DealerTotalPaid"; } }
			public static string DealerIsBalanced { get { return "DealerIsBalanced"; } }
			public static string IsObdalinPaid { get { return "IsObdalinPaid"; } }
			public static string IsDealerPaid { get { return "IsDealerPaid"; } }
			public static string IsPrinted { get { return "IsPrinted"; } }
			public static string IsSent { get { return "IsSent"; } }
			public static string DateExportDealer { get { return "DateExportDealer"; } }
			public static string DateExportGlobal { get { return "DateExportGlobal"; } }
			public static string CurrencyRate { get { return "CurrencyRate"; } }
			public static string Licence { get { return "Licence"; } }
			public static string Dealer { get { return "Dealer"; } }
			public static string Details { get { return "Details"; } }


		}
		
		
	}
}
