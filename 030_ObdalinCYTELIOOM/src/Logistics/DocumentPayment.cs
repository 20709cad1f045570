/*
 * Models one payment recorded against a DocumentHeader, carrying a pay mode, a currency, three
 * decimal amounts, a payment date, a deposit flag and a GLMatch reference, plus version and audit
 * stamps. Every scalar setter passes through the base SetProperty, keyed by its Names string. Each
 * of the four references is cached privately. It is read through Bind from its key and written
 * through Set, whose callback assigns the key property. GetSubCodes describes the PayMode,
 * Currency and GLMatch references by their Code for GetSubCode.
 */
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// DocumentPayment Object (Logistics)
	/// </summary>	
	public class DocumentPayment : BaseOM , IHasId, IVersionOM, IAuditLog
	{
		#region FIELDS  
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _documentHeader_Id;
		private System.Guid _payMode_Id;
		private System.Guid _currency_Id;
		/// <summary>
		/// CurrencyAmount, CurrencyRate and Amount are stored independently. Nothing in this class
		/// derives one from the others, so changing one leaves the other two as they were.
		/// </summary>
		private decimal _currencyAmount;
		private decimal _currencyRate;
		private decimal _amount;
		private string _comment;
		/// <summary>
		/// PaymentDate is a non-nullable DateTime. An object that was never assigned a date holds
		/// default(DateTime), even though the field is in the mandatory list.
		/// </summary>
		private System.DateTime _paymentDate;
		private bool _isDeposit;
		/// <summary>
		/// Unlike the document header, pay mode and currency keys, GLMatch_Id is not in the
		/// mandatory list.
		/// </summary>
		private System.Guid _gLMatch_Id;
		
		private DocumentHeader _documentHeader;
		private PayMode _payMode;
		private Currency _currency;
		private Obdalin.CYTELIO.OM.Accounting.GLMatch _gLMatch;
		#endregion
		#region PROPERTIES		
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
	
		public virtual System.Nullable<System.DateTime> Modified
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
	
		public virtual System.Guid ModifiedBy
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
	
		public virtual System.Nullable<System.DateTime> Created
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
	
		public virtual System.Guid CreatedBy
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
	
		public virtual System.Guid DocumentHeader_Id
		{ 
			get 
			{  
				return _documentHeader_Id; 
			}
			set
			{
				SetProperty(ref _documentHeader_Id, Names.DocumentHeader_Id, value);
			}
		}
	
		public virtual System.Guid PayMode_Id
		{ 
			get 
			{  
				return _payMode_Id; 
			}
			set
			{
				SetProperty(ref _payMode_Id, Names.PayMode_Id, value);
			}
		}
	
		public virtual System.Guid Currency_Id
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
	
		public virtual decimal CurrencyAmount
		{ 
			get 
			{  
				return _currencyAmount; 
			}
			set
			{
				SetProperty(ref _currencyAmount, Names.CurrencyAmount, value);
			}
		}
	
		public virtual decimal CurrencyRate
		{ 
			get 
			{  
				return _currencyRate; 
			}
			set
			{
				SetProperty(ref _currencyRate, Names.CurrencyRate, value);
			}
		}
	
		public virtual decimal Amount
		{ 
			get 
			{  
				return _amount; 
			}
			set
			{
				SetProperty(ref _amount, Names.Amount, value);
			}
		}
	
		public virtual string Comment
		{ 
			get 
			{  
				return _comment; 
			}
			set
			{
				SetProperty(ref _comment, Names.Comment, value);
			}
		}
	
		public virtual System.DateTime PaymentDate
		{ 
			get 
			{  
				return _paymentDate; 
			}
			set
			{
				SetProperty(ref _paymentDate, Names.PaymentDate, value);
			}
		}
	
		public virtual bool IsDeposit
		{ 
			get 
			{  
				return _isDeposit; 
			}
			set
			{
				SetProperty(ref _isDeposit, Names.IsDeposit, value);
			}
		}
	
		public virtual System.Guid GLMatch_Id
		{ 
			get 
			{  
				return _gLMatch_Id; 
			}
			set
			{
				SetProperty(ref _gLMatch_Id, Names.GLMatch_Id, value);
			}
		}
	
				
		/// <summary>
		/// A new list is built on every read. The three key entries name the related property they
		/// back. PaymentDate has an empty third argument, since no related object stands behind it.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField => new List<MandatoryField>() {			new MandatoryField("DocumentHeader_Id", typeof(System.Guid), "DocumentHeader"),			new MandatoryField("PayMode_Id", typeof(System.Guid), "PayMode"),			new MandatoryField("Currency_Id", typeof(System.Guid), "Currency"),			new MandatoryField("PaymentDate", typeof(System.DateTime), "")		};
				
		/// <summary>
		/// All four references below share one pattern. The getter passes Bind the cached field,
		/// the current key and the property name. The setter passes Set a callback that writes the
		/// new key back through the Id property.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "DocumentHeader", ColumnId = "DocumentHeader_Id", PropertyType = "DocumentHeader")]
		public DocumentHeader DocumentHeader
		{ 
			get
			{
				return Bind(ref _documentHeader,DocumentHeader_Id, false, "DocumentHeader");
			}
			set
			{
				Set<DocumentHeader>(ref _documentHeader, value, p => DocumentHeader_Id = p, false, "DocumentHeader");
			}
		}
				
		[DbIgnore]
		[MetaInfo(PropertyName = "PayMode", ColumnId = "PayMode_Id", PropertyType = "PayMode")]
		public PayMode PayMode
		{ 
			get
			{
				return Bind(ref _payMode,PayMode_Id, false, "PayMode");
			}
			set
			{
				Set<PayMode>(ref _payMode, value, p => PayMode_Id = p, false, "PayMode");
			}
		}
				
		[DbIgnore]
		[MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
		public Currency Currency
		{ 
			get
			{
				return Bind(ref _currency,Currency_Id, false, "Currency");
			}
			set
			{
				Set<Currency>(ref _currency, value, p => Currency_Id = p, false, "Currency");
			}
		}
				
		[DbIgnore]
		[MetaInfo(PropertyName = "GLMatch", ColumnId = "GLMatch_Id", PropertyType = "GLMatch")]
		public Obdalin.CYTELIO.OM.Accounting.GLMatch GLMatch
		{ 
			get
			{
				return Bind(ref _gLMatch,GLMatch_Id, false, "GLMatch");
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Accounting.GLMatch>(ref _gLMatch, value, p => GLMatch_Id = p, false, "GLMatch");
			}
		}
				
		#endregion
		/// <summary>
		/// Copies Id and every stored value, so the copy has the same identity and runs each
		/// setter, and thus SetProperty, once per value. The cached DocumentHeader, PayMode,
		/// Currency and GLMatch objects stay behind. The copy's reference getters therefore start
		/// from empty caches.
		/// </summary>
		public DocumentPayment CloneObject()
		{
			return new DocumentPayment
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				DocumentHeader_Id = DocumentHeader_Id,
				PayMode_Id = PayMode_Id,
				Currency_Id = Currency_Id,
				CurrencyAmount = CurrencyAmount,
				CurrencyRate = CurrencyRate,
				Amount = Amount,
				Comment = Comment,
				PaymentDate = PaymentDate,
				IsDeposit = IsDeposit,
				GLMatch_Id = GLMatch_Id,			};
		}
		/// <summary>
		/// String keys equal to the property names. They are the keys passed to SetProperty and the
		/// PropertyReferenceFrom values in GetSubCodes.
		/// </summary>
		public class Names
		{			
			public static string Id => "Id";			public static string Version => "Version";			public static string Modified => "Modified";			public static string ModifiedBy => "ModifiedBy";			public static string Created => "Created";			public static string CreatedBy => "CreatedBy";			public static string DocumentHeader_Id => "DocumentHeader_Id";			public static string PayMode_Id => "PayMode_Id";			public static string Currency_Id => "Currency_Id";			public static string CurrencyAmount => "CurrencyAmount";			public static string CurrencyRate => "CurrencyRate";			public static string Amount => "Amount";			public static string Comment => "Comment";			public static string PaymentDate => "PaymentDate";			public static string IsDeposit => "IsDeposit";			public static string GLMatch_Id => "GLMatch_Id";			public static string DocumentHeader => "DocumentHeader";			public static string PayMode => "PayMode";			public static string Currency => "Currency";			public static string GLMatch => "GLMatch";
		}


		/// <summary>
		/// Builds one SubPropertyInfo per described reference, in the order PayMode, Currency,
		/// GLMatch. Each entry holds the target type, the target's Code field as the field to
		/// return, this payment's key column and the target's Id column. DocumentHeader is not
		/// described.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> propsSub = new List<SubPropertyInfo>();
			SubPropertyInfo infoPayMode_Id = new SubPropertyInfo();
			// For example, a payment whose PayMode_Id is P is matched to the PayMode whose Id is
			// P, and that PayMode's Code is the field requested.
			infoPayMode_Id.FieldReturn = Obdalin.CYTELIO.OM.Logistics.PayMode.Names.Code;
			infoPayMode_Id.ObjectPropertyType = typeof(PayMode);
			infoPayMode_Id.PropertyReferenceFrom = DocumentPayment.Names.PayMode_Id;
			infoPayMode_Id.PropertyReferenceTo = "Id";
			infoPayMode_Id.PropertyName = "PayMode";
			propsSub.Add(infoPayMode_Id);
			
			SubPropertyInfo infoCurrency_Id = new SubPropertyInfo();
			// The Code field names come from each target type's own Names class. Currency and
			// GLMatch therefore use their own namespaces rather than this one.
			infoCurrency_Id.FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code;
			infoCurrency_Id.ObjectPropertyType = typeof(Currency);
			infoCurrency_Id.PropertyReferenceFrom = DocumentPayment.Names.Currency_Id;
			infoCurrency_Id.PropertyReferenceTo = "Id";
			infoCurrency_Id.PropertyName = "Currency";
			propsSub.Add(infoCurrency_Id);
			
			SubPropertyInfo infoGLMatch_Id = new SubPropertyInfo();
			infoGLMatch_Id.FieldReturn = Obdalin.CYTELIO.OM.Accounting.GLMatch.Names.Code;
			infoGLMatch_Id.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Accounting.GLMatch);
			infoGLMatch_Id.PropertyReferenceFrom = DocumentPayment.Names.GLMatch_Id;
			infoGLMatch_Id.PropertyReferenceTo = "Id";
			infoGLMatch_Id.PropertyName = "GLMatch";
			propsSub.Add(infoGLMatch_Id);
			
			return GetSubCode<DocumentPayment>(Id, propsSub);
		}
	}
}
