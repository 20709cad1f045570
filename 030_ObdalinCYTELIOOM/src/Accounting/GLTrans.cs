using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.OM.Accounting
{
	/// <summary>
	/// Transaction line
	/// </summary>
	public class GLTrans : BaseOM, IHasEvent, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Fields

		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _folder_Id;
		private System.Guid _gLTransHeader_Id;
		private System.Guid _bookPeriod_Id;
		private System.Guid _currency_Id;
		private System.Guid _gLAccount_Id;
		private System.Guid _centralAccountType_Id;
		private System.Guid _vat_Id;
		private System.Guid _supplier_Id;
		private System.Guid _customer_Id;
		private System.Guid _gLTrans_Id;
		private System.Guid _gLMatch_Id;
		private System.Nullable<int> _lineOrder;
		private System.DateTime _valueDate;
		private decimal _amount;
		private System.Nullable<decimal> _amount2;
		private System.Nullable<decimal> _vatBaseAmount;
		private System.Nullable<decimal> _turnOverAmount;
		private System.Nullable<decimal> _vatTaxAmount;
		private bool _isNegativeBooking;
		private bool _isVatAllocation;
		private System.Nullable<System.DateTime> _oldestMatchedDate;
		private System.Nullable<decimal> _currencyAmount;
		private System.Nullable<decimal> _currencyRate;
		private System.Nullable<decimal> _currencyVatBaseAmount;
		private System.Nullable<decimal> _currencyVatTaxAmount;
		private string _commentBooking;
		private string _commentBooking2;
		private string _commentExternal;
		private string _reference;
		private string _bankStatementReference;
		private bool _isVatInputByUser;
		private System.Guid _deductibilityRate_Id;
		private bool _isCoda;
		private System.Guid _codaTransaction_Id;
		private System.Guid _gLAccount2_Id;
		private System.Guid _vatPeriod_Id;
		private System.Nullable<System.DateTime> _vatDate;
		private VatEvent _vatEvent;
		private bool _isPayroll;
		private Folder _folder;
		private GLTransHeader _header;
		private BookPeriod _bookPeriod;
		private Currency _currency;
		private GLAccount _gLAccount;
		private CentralAccountType _centralAccountType;
		private VatAccount _vat;
		private Supplier _supplier;
		private Customer _customer;
		private GLTrans _parent;
		private GLMatch _gLMatch;
		private DeductibilityRate _deductibilityRate;
		private GLAccount _gLAccount2;
		private Period _vatPeriod;
		private CodaTransaction _codaTransaction;
		private IList<ALTrans> _aLTransactions;
		private IList<GLTrans> _subGLTransactions;
		private IList<AssetTransaction_GLTrans> _assetTransactionGLTransactions;
		private IList<DocumentDetail> _documentDetails;
		#endregion

		#region Override Methods

		/// <summary>
		/// Lists the relations that carry persistence rules for this line. GLMatch and
		/// CodaTransaction are single, non-nullable references with cascading delete behaviour.
		/// ALTransactions and AssetTransactionGLTransactions are aggregate lists that are only
		/// linked through their own GLTrans_Id column. A new list is built on every call, so
		/// callers may change it freely.
		/// </summary>
		internal override IList<MapItem> GetMappings()
		{					
			List<MapItem> list = new List<MapItem>();
						// Cascade.DeleteParent on the match link ties the match record's lifetime
						// to this line's key. Keep this entry consistent with the extra true
						// argument that the GLMatch property passes to Bind and Set.
						list.Add(new MapItem("GLMatch", typeof(GLMatch), Names.GLMatch_Id , Cascade.DeleteParent , nullable:false , isAggregateList:false));
						// Cascade.DeleteOrphan is the only orphan rule in this list. The
						// CodaTransaction property passes the same extra true flag as GLMatch, so
						// change both places together.
						list.Add(new MapItem("CodaTransaction", typeof(CodaTransaction), Names.CodaTransaction_Id , Cascade.DeleteOrphan , nullable:false , isAggregateList:false));
						// The foreign key lives on ALTrans. The link is made through
						// ALTrans.Names.GLTrans_Id, not through a column on this class.
						list.Add(new MapItem("ALTransactions", typeof(ALTrans), ALTrans.Names.GLTrans_Id , Cascade.Link , nullable:true , isAggregateList:true));
						list.Add(new MapItem("AssetTransactionGLTransactions", typeof(AssetTransaction_GLTrans), AssetTransaction_GLTrans.Names.GLTrans_Id , Cascade.Link , nullable:true , isAggregateList:true));

			return list;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Version
		/// </summary>
		public virtual int Version
		{
			get
			{
				return _version;
			}
			set
			{
				// Changes go through SetProperty with the matching name from Names, so change
				// tracking is keyed by that string.
				SetProperty(ref _version, Names.Version, value);
			}
		}
		
		/// <summary>
		/// Date and time when this object was last modified
		/// </summary>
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
		
		/// <summary>
		/// Id of the user who last modified this object
		/// </summary>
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
		
		/// <summary>
		/// Date and time when this object was created
		/// </summary>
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
		
		/// <summary>
		/// Id of the user who created this object
		/// </summary>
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
		/// <summary>
		/// This is the Id of the folder where this object has been or will be saved.
		/// </summary>
		public virtual System.Guid Folder_Id
		{
			// Once a Folder object is attached, its Id wins over the stored key.
			get
			{
				return _folder == null ? _folder_Id : _folder.Id;
			}
			internal set
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
		/// <summary>
		/// Journal header Id
		/// </summary>
		public virtual System.Guid GLTransHeader_Id
		{
			get
			{
				return _gLTransHeader_Id;
			}
			set
			{
				SetProperty(ref _gLTransHeader_Id, Names.GLTransHeader_Id, value);
			}
		}
		/// <summary>
		/// Period Id
		/// </summary>
		public virtual System.Guid BookPeriod_Id
		{
			get
			{
				return _bookPeriod_Id;
			}
			set
			{
				// BookPeriod_Id is a required field; see MandatoryField.
				SetProperty(ref _bookPeriod_Id, Names.BookPeriod_Id, value);
			}
		}
		/// <summary>
		/// Currency Id
		/// </summary>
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
		/// <summary>
		/// GLAccount Id
		/// </summary>
		public virtual System.Guid GLAccount_Id
		{
			get
			{
				return _gLAccount_Id;
			}
			set
			{
				SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value);
			}
		}
		/// <summary>
		/// CentralAccountType Id
		/// </summary>
		public virtual System.Guid CentralAccountType_Id
		{
			get
			{
				return _centralAccountType_Id;
			}
			set
			{
				SetProperty(ref _centralAccountType_Id, Names.CentralAccountType_Id, value);
			}
		}
		/// <summary>
		/// Vat Id
		/// </summary>
		public virtual System.Guid Vat_Id
		{
			get
			{
				return _vat_Id;
			}
			set
			{
				SetProperty(ref _vat_Id, Names.Vat_Id, value);
			}
		}
		/// <summary>
		/// Supplier Id
		/// </summary>
		public virtual System.Guid Supplier_Id
		{
			get
			{
				return _supplier_Id;
			}
			set
			{
				SetProperty(ref _supplier_Id, Names.Supplier_Id, value);
			}
		}
		/// <summary>
		/// Customer Id
		/// </summary>
		public virtual System.Guid Customer_Id
		{
			get
			{
				return _customer_Id;
			}
			set
			{
				SetProperty(ref _customer_Id, Names.Customer_Id, value);
			}
		}
		/// <summary>
		/// Parent GLTrans Id or Guid.Empty
		/// </summary>
		public virtual System.Guid GLTrans_Id
		{
			get
			{
				return _gLTrans_Id;
			}
			set
			{
				// Setting this key does not reset a cached Parent object. Only the Parent setter
				// keeps the object and the key aligned.
				SetProperty(ref _gLTrans_Id, Names.GLTrans_Id, value);
			}
		}
		/// <summary>
		/// GLMatch Id
		/// </summary>
		public virtual System.Guid GLMatch_Id
		{
			get
			{
				return _gLMatch_Id;
			}
			set
			{
				// Changing the match key directly leaves any cached GLMatch in place until it is
				// rebound.
				SetProperty(ref _gLMatch_Id, Names.GLMatch_Id, value);
			}
		}
		/// <summary>
		/// Line Order
		/// </summary>
		public virtual System.Nullable<int> LineOrder
		{
			get
			{
				return _lineOrder;
			}
			set
			{
				SetProperty(ref _lineOrder, Names.LineOrder, value);
			}
		}
		/// <summary>
		/// Value Date
		/// </summary>
		public virtual System.DateTime ValueDate
		{
			get
			{
				return _valueDate;
			}
			set
			{
				// ValueDate is a required field with no nullable form, so it defaults to
				// DateTime.MinValue until it is set.
				SetProperty(ref _valueDate, Names.ValueDate, value);
			}
		}
		/// <summary>
		/// Debit or Credit amount of the line (+ for a debit and - for a credit)
		/// </summary>
		public virtual decimal Amount
		{
			get
			{
				return _amount;
			}
			set
			{
				// Amount is a required field; see MandatoryField.
				SetProperty(ref _amount, Names.Amount, value);
			}
		}
		/// <summary>
		/// second debit or credit amount . This is only used in special cases
		/// </summary>
		public virtual System.Nullable<decimal> Amount2
		{
			get
			{
				return _amount2;
			}
			set
			{
				SetProperty(ref _amount2, Names.Amount2, value);
			}
		}
		public virtual System.Nullable<decimal> VatBaseAmount
		{
			get
			{
				return _vatBaseAmount;
			}
			set
			{
				SetProperty(ref _vatBaseAmount, Names.VatBaseAmount, value);
			}
		}
		public virtual System.Nullable<decimal> TurnOverAmount
		{
			get
			{
				return _turnOverAmount;
			}
			set
			{
				SetProperty(ref _turnOverAmount, Names.TurnOverAmount, value);
			}
		}
		/// <summary>
		/// set if a different value for the the tax amount has been calculated
		/// </summary>
		public virtual System.Nullable<decimal> VatTaxAmount
		{
			get
			{
				return _vatTaxAmount;
			}
			set
			{
				SetProperty(ref _vatTaxAmount, Names.VatTaxAmount, value);
			}
		}
		/// <summary>
		/// Is NegativeBooking
		/// </summary>
		public virtual bool IsNegativeBooking
		{
			get
			{
				return _isNegativeBooking;
			}
			set
			{
				SetProperty(ref _isNegativeBooking, Names.IsNegativeBooking, value);
			}
		}
		/// <summary>
		/// Is VatAllocation
		/// </summary>
		public virtual bool IsVatAllocation
		{
			get
			{
				return _isVatAllocation;
			}
			set
			{
				SetProperty(ref _isVatAllocation, Names.IsVatAllocation, value);
			}
		}
		/// <summary>
		/// Oldest Matched Date
		/// </summary>
		public virtual System.Nullable<System.DateTime> OldestMatchedDate
		{
			get
			{
				return _oldestMatchedDate;
			}
			set
			{
				SetProperty(ref _oldestMatchedDate, Names.OldestMatchedDate, value);
			}
		}
		public virtual System.Nullable<decimal> CurrencyAmount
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
		public virtual System.Nullable<decimal> CurrencyRate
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
		public virtual System.Nullable<decimal> CurrencyVatBaseAmount
		{
			get
			{
				return _currencyVatBaseAmount;
			}
			set
			{
				SetProperty(ref _currencyVatBaseAmount, Names.CurrencyVatBaseAmount, value);
			}
		}
		public virtual System.Nullable<decimal> CurrencyVatTaxAmount
		{
			get
			{
				return _currencyVatTaxAmount;
			}
			set
			{
				SetProperty(ref _currencyVatTaxAmount, Names.CurrencyVatTaxAmount, value);
			}
		}
		/// <summary>
		/// M_CommentBookingLabel
		/// </summary>
		public virtual string CommentBooking
		{
			get
			{
				return _commentBooking;
			}
			set
			{
				SetProperty(ref _commentBooking, Names.CommentBooking, value);
			}
		}
		/// <summary>
		/// Comment Booking 2
		/// </summary>
		public virtual string CommentBooking2
		{
			get
			{
				return _commentBooking2;
			}
			set
			{
				SetProperty(ref _commentBooking2, Names.CommentBooking2, value);
			}
		}
		/// <summary>
		/// External comment for this line
		/// </summary>
		public virtual string CommentExternal
		{
			get
			{
				return _commentExternal;
			}
			set
			{
				SetProperty(ref _commentExternal, Names.CommentExternal, value);
			}
		}
		/// <summary>
		/// Reference
		/// </summary>
		public virtual string Reference
		{
			get
			{
				return _reference;
			}
			set
			{
				SetProperty(ref _reference, Names.Reference, value);
			}
		}
		/// <summary>
		/// Bank Statemenet Ref
		/// </summary>
		public virtual string BankStatementReference
		{
			get
			{
				return _bankStatementReference;
			}
			set
			{
				SetProperty(ref _bankStatementReference, Names.BankStatementReference, value);
			}
		}
		/// <summary>
		/// Is VatInputByUser
		/// </summary>
		public virtual bool IsVatInputByUser
		{
			get
			{
				return _isVatInputByUser;
			}
			set
			{
				SetProperty(ref _isVatInputByUser, Names.IsVatInputByUser, value);
			}
		}
		/// <summary>
		/// Deductibility Rate link
		/// </summary>
		public virtual System.Guid DeductibilityRate_Id
		{
			get
			{
				return _deductibilityRate_Id;
			}
			set
			{
				SetProperty(ref _deductibilityRate_Id, Names.DeductibilityRate_Id, value);
			}
		}
		/// <summary>
		/// Is Coda
		/// </summary>
		public virtual bool IsCoda
		{
			get
			{
				return _isCoda;
			}
			set
			{
				SetProperty(ref _isCoda, Names.IsCoda, value);
			}
		}
		/// <summary>
		/// Coda Transaction link
		/// </summary>
		public virtual System.Guid CodaTransaction_Id
		{
			get
			{
				return _codaTransaction_Id;
			}
			set
			{
				SetProperty(ref _codaTransaction_Id, Names.CodaTransaction_Id, value);
			}
		}
		/// <summary>
		/// G/L Account 2 Id
		/// </summary>
		public virtual System.Guid GLAccount2_Id
		{
			get
			{
				return _gLAccount2_Id;
			}
			set
			{
				SetProperty(ref _gLAccount2_Id, Names.GLAccount2_Id, value);
			}
		}
		/// <summary>
		/// Vat Period Id
		/// </summary>
		public virtual System.Guid VatPeriod_Id
		{
			get
			{
				return _vatPeriod_Id;
			}
			set
			{
				SetProperty(ref _vatPeriod_Id, Names.VatPeriod_Id, value);
			}
		}
		/// <summary>
		/// Vat date
		/// </summary>
		public virtual System.Nullable<System.DateTime> VatDate
		{
			get
			{
				return _vatDate;
			}
			set
			{
				SetProperty(ref _vatDate, Names.VatDate, value);
			}
		}
		/// <summary>
		/// Vat Event
		/// </summary>
		public virtual VatEvent VatEvent
		{
			get
			{
				return _vatEvent;
			}
			set
			{
				SetProperty(ref _vatEvent, Names.VatEvent, value);
			}
		}
		/// <summary>
		/// Is Payroll
		/// </summary>
		public virtual bool IsPayroll
		{
			get
			{
				return _isPayroll;
			}
			set
			{
				SetProperty(ref _isPayroll, Names.IsPayroll, value);
			}
		}
		/// <summary>
		/// Returns the list of mandatory fields (Name, Type, ...) 
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get { 
				// A fresh list is returned on each read. BookPeriod_Id, ValueDate and Amount are
				// the required fields, and only BookPeriod_Id carries a related type name for
				// display.
				return new List<MandatoryField>() {
					new MandatoryField("BookPeriod_Id", typeof (Guid),"BookPeriod"),
					new MandatoryField("ValueDate", typeof (DateTime), ""),
					new MandatoryField("Amount", typeof (Decimal), "")
				};
			}
		}
		#endregion

		#region Public Virtual Properties
		
		/// <summary>
		/// Folder in charge of this object
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore()]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType="Folder")]
		public Folder Folder
		{
			get 
			{ 
			    // The getter takes the provider's local folder when no folder is known yet and the
			    // folder key is empty or the local one. Otherwise the folder is bound from Folder_Id.
			    if (_folder == null)
			        _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				return _folder ?? Bind(ref _folder, Folder_Id); 
			}
			internal set
			{
				// Assigning a folder also writes its Id into Folder_Id through the callback, so
				// the key and the object stay aligned.
				Set(ref _folder, value, p => Folder_Id = p);
			}
		}

		/// <summary>
		/// D_Journal All Journal lines are part of a 'Journal Entry'. Every Journal Entry must be completely balanced to be valid.All lines from the same journal entry must have a identical common entry header.
		/// </summary>
		[DbIgnore()]
		[ObdaLinSerializeCustomDisplay(Name = "Header", ReferenceField = "GLTransHeader_Id")]
		[MetaInfo(PropertyName = "Header", ColumnId = "GLTransHeader_Id", PropertyType="GLTransHeader")]
		public GLTransHeader Header
		{
			get 
			{
                // The header is bound lazily from GLTransHeader_Id. Changing the key alone does
                // not clear an already cached header object.
                return Bind(ref _header, GLTransHeader_Id);
            }
			set
			{
				// The setter pushes the header's Id back into GLTransHeader_Id, which keeps the
				// key and the object in step. Set is the only place where the key follows the
				// object.
				Set(ref _header, value, p => GLTransHeader_Id = p);				
			}
		}

		/// <summary>
		/// Book Period (this column is used for performance reason, should we drop it?)
		/// </summary>
		[DbIgnore()]
		[ObdaLinSerializeCustomDisplay(Name = "BookPeriod", ReferenceField = "BookPeriod_Id")]
		[MetaInfo(PropertyName = "BookPeriod", ColumnId = "BookPeriod_Id", PropertyType="BookPeriod")]
		public BookPeriod BookPeriod
		{
			get 
			{
			return Bind(ref _bookPeriod, BookPeriod_Id);
            }
			set
			{
				Set(ref _bookPeriod, value, p => BookPeriod_Id = p);				
			}
		}

		/// <summary>
		/// Journal Line Currency
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType="Currency")]
		public Currency Currency
		{
			get 
			{
			return Bind(ref _currency, Currency_Id);
            }
			set
			{
				Set(ref _currency, value, p => Currency_Id = p);				
			}
		}

		/// <summary>
		/// G/L Account used in this journal entries line
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id", PropertyType="GLAccount")]
		public GLAccount GLAccount
		{
			get 
			{
			return Bind(ref _gLAccount, GLAccount_Id);
            }
			set
			{
				Set(ref _gLAccount, value, p => GLAccount_Id = p);				
			}
		}

		/// <summary>
		/// Central Account Type (Required in case your General Ledger Account is not expecting a secondary detail, otherwise left empty)
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "CentralAccountType", ColumnId = "CentralAccountType_Id", PropertyType="CentralAccountType")]
		public CentralAccountType CentralAccountType
		{
			get 
			{
			return Bind(ref _centralAccountType, CentralAccountType_Id);
            }
			set
			{
				Set(ref _centralAccountType, value, p => CentralAccountType_Id = p);				
			}
		}

		/// <summary>
		/// VAT Account
		/// </summary>
		[DbIgnore()]
		[ObdaLinSerializeCustomDisplay(Name = "Vat", ReferenceField = "Vat_Id")]
		[MetaInfo(PropertyName = "Vat", ColumnId = "Vat_Id", PropertyType="VatAccount")]
		public VatAccount Vat
		{
			get 
			{
				return Bind(ref _vat, Vat_Id);
            }
			set
			{
				Set(ref _vat, value, p => Vat_Id = p);				
			}
		}

		/// <summary>
		/// Supplier (will always be filled in when the GL account is linked to a supplier account)
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "Supplier", ColumnId = "Supplier_Id", PropertyType="Supplier")]
		public Supplier Supplier
		{
			get 
			{
			return Bind(ref _supplier, Supplier_Id);
            }
			set
			{
				Set(ref _supplier, value, p => Supplier_Id = p);				
			}
		}

		/// <summary>
		/// Customer (will always be filled in when the GL account is linked to a customer account)
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "Customer", ColumnId = "Customer_Id", PropertyType="Customer")]
		public Customer Customer
		{
			get 
			{
			return Bind(ref _customer, Customer_Id);
            }
			set
			{
				Set(ref _customer, value, p => Customer_Id = p);				
			}
		}

		/// <summary>
		/// D_Journal All Journal lines are part of a 'Journal Entry'. Every Journal Entry must be completely balanced to be valid.This is the reference to the master line of the journal entry.All the individual VAT lines (from a multiline entry) linked to the same master line tell which VAT amount they cover.
		/// </summary>
		[DbIgnore()]
		[ObdaLinSerializeCustomDisplay(Name = "Parent", ReferenceField = "GLTrans_Id")]
		[MetaInfo(PropertyName = "Parent", ColumnId = "GLTrans_Id", PropertyType="GLTrans")]
		public GLTrans Parent
		{
			get 
			{
			// The parent is another GLTrans, found through this line's GLTrans_Id.
			// SubGLTransactions is the reverse side of the same column, so a parent and its
			// children share one key.
			return Bind(ref _parent, GLTrans_Id);
            }
			set
			{
				Set(ref _parent, value, p => GLTrans_Id = p);				
			}
		}

		/// <summary>
		/// GL Match
		/// </summary>
		[DbIgnore()]
		[ObdaLinSerializeCustomDisplay(Name = "GLMatch", ReferenceField = "GLMatch_Id")]
		[MetaInfo(PropertyName = "GLMatch", ColumnId = "GLMatch_Id", PropertyType="GLMatch")]
		public GLMatch GLMatch
		{
			get 
			{
			// The third argument marks this as the same relation that GetMappings registers with
			// Cascade.DeleteParent.
			return Bind(ref _gLMatch, GLMatch_Id,true);
            }
			set
			{
				Set(ref _gLMatch, value, p => GLMatch_Id = p,true);				
			}
		}

		/// <summary>
		/// Deductibility Rate
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "DeductibilityRate", ColumnId = "DeductibilityRate_Id", PropertyType="DeductibilityRate")]
		public DeductibilityRate DeductibilityRate
		{
			get 
			{
			return Bind(ref _deductibilityRate, DeductibilityRate_Id);
            }
			set
			{
				Set(ref _deductibilityRate, value, p => DeductibilityRate_Id = p);				
			}
		}

		/// <summary>
		/// G/L Account 2
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "GLAccount2", ColumnId = "GLAccount2_Id", PropertyType="GLAccount")]
		public GLAccount GLAccount2
		{
			get 
			{
			return Bind(ref _gLAccount2, GLAccount2_Id);
            }
			set
			{
				Set(ref _gLAccount2, value, p => GLAccount2_Id = p);				
			}
		}

		/// <summary>
		/// D_Journal All Journal lines are part of a 'Journal Entry'. Every Journal Entry must be completely balanced to be valid.This is the period when the Tax is collected/declared.This period should be identical to the journal entry load period in all normal cases, but it is possible to load a VAT transaction in a more recent period than the original transaction.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "VatPeriod", ColumnId = "VatPeriod_Id", PropertyType="Period")]
		public Period VatPeriod
		{
			get 
			{
			return Bind(ref _vatPeriod, VatPeriod_Id);
            }
			set
			{
				Set(ref _vatPeriod, value, p => VatPeriod_Id = p);				
			}
		}

		/// <summary>
		/// Coda transaction link
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "CodaTransaction", ColumnId = "CodaTransaction_Id", PropertyType="CodaTransaction")]
		public CodaTransaction CodaTransaction
		{
			get 
			{
			// The true flag pairs with the Cascade.DeleteOrphan mapping of this relation in
			// GetMappings.
			return Bind(ref _codaTransaction, CodaTransaction_Id, true);
            }
			set
			{
				Set(ref _codaTransaction, value, p => CodaTransaction_Id = p, true);				
			}
		}

		/// <summary>
		/// List of all A/L Transactions linked to this GL transactions
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "ALTransactions", IsList = true, PropertyType = "ALTrans", ReferenceColumn = "GLTrans_Id", ColumnId = "Id")]
		public virtual IList<ALTrans> ALTransactions
		{
			get 
			{
			// Children are looked up by their GLTrans_Id equal to this line's Id. For an unsaved
			// line, the lookup uses whatever Id has already been assigned.
			return BindList(ref _aLTransactions, ALTrans.Names.GLTrans_Id, Id);
            }
			set
			{
				// Replaces the cached list as a whole. Items are not relinked here; their
				// GLTrans_Id is what ties them to this line.
				SetList(ref _aLTransactions, value);				
			}
		}

		/// <summary>
		/// List of all child gl transactions
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "SubGLTransactions", IsList = true, PropertyType = "GLTrans", ReferenceColumn = "GLTrans_Id", ColumnId = "Id")]
		public virtual IList<GLTrans> SubGLTransactions
		{
			get 
			{
			// Uses this class's own GLTrans_Id column. A line's children are the lines whose
			// parent key is this Id.
			return BindList(ref _subGLTransactions, Names.GLTrans_Id, Id);
            }
			set
			{
				SetList(ref _subGLTransactions, value);				
			}
		}

		/// <summary>
		/// Asset transactions gltransactions
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "AssetTransactionGLTransactions", IsList = true, PropertyType = "AssetTransaction_GLTrans", ReferenceColumn = "GLTrans_Id", ColumnId = "Id")]
		public virtual IList<AssetTransaction_GLTrans> AssetTransactionGLTransactions
		{
			get 
			{
			return BindList(ref _assetTransactionGLTransactions, AssetTransaction_GLTrans.Names.GLTrans_Id, Id);
            }
			set
			{
				SetList(ref _assetTransactionGLTransactions, value);				
			}
		}

		/// <summary>
		/// List of Document details linked to this object
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "DocumentDetails", IsList = true, PropertyType = "DocumentDetail", ReferenceColumn = "GLTrans_Id", ColumnId = "Id")]
		public virtual IList<DocumentDetail> DocumentDetails
		{
			get 
			{
			return BindList(ref _documentDetails, DocumentDetail.Names.GLTrans_Id, Id);
            }
			set
			{
				SetList(ref _documentDetails, value);				
			}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Creates a clone of this object, can be used to make bulk changes without updating the original object
		/// </summary>
		public GLTrans CloneObject()
		{		
		    // Copies only the Id and the stored scalar and key values. No loaded related object or
		    // list is copied, so each navigation property on the clone loads again from its key
		    // when it is first read. Changes made to the clone do not reach this instance. Saving
		    // the clone would still target the same record, because the Id and Version are copied
		    // as well.
		    return new GLTrans {
                Id = Id,
                
				Version = Version, 
				Modified = Modified, 
				ModifiedBy = ModifiedBy, 
				Created = Created, 
				CreatedBy = CreatedBy, 
				Folder_Id = Folder_Id, 
				GLTransHeader_Id = GLTransHeader_Id, 
				BookPeriod_Id = BookPeriod_Id, 
				Currency_Id = Currency_Id, 
				GLAccount_Id = GLAccount_Id, 
				CentralAccountType_Id = CentralAccountType_Id, 
				Vat_Id = Vat_Id, 
				Supplier_Id = Supplier_Id, 
				Customer_Id = Customer_Id, 
				GLTrans_Id = GLTrans_Id, 
				GLMatch_Id = GLMatch_Id, 
				LineOrder = LineOrder, 
				ValueDate = ValueDate, 
				Amount = Amount, 
				Amount2 = Amount2, 
				VatBaseAmount = VatBaseAmount, 
				TurnOverAmount = TurnOverAmount, 
				VatTaxAmount = VatTaxAmount, 
				IsNegativeBooking = IsNegativeBooking, 
				IsVatAllocation = IsVatAllocation, 
				OldestMatchedDate = OldestMatchedDate, 
				CurrencyAmount = CurrencyAmount, 
				CurrencyRate = this.CurrencyRate, 
				CurrencyVatBaseAmount = CurrencyVatBaseAmount, 
				CurrencyVatTaxAmount = CurrencyVatTaxAmount, 
				CommentBooking = CommentBooking, 
				CommentBooking2 = CommentBooking2, 
				CommentExternal = CommentExternal, 
				Reference = Reference, 
				BankStatementReference = BankStatementReference, 
				IsVatInputByUser = IsVatInputByUser, 
				DeductibilityRate_Id = DeductibilityRate_Id, 
				IsCoda = IsCoda, 
				CodaTransaction_Id = CodaTransaction_Id, 
				GLAccount2_Id = GLAccount2_Id, 
				VatPeriod_Id = VatPeriod_Id, 
				VatDate = VatDate, 
				VatEvent = this.VatEvent, 
				IsPayroll = IsPayroll
			};
		}

		
		/// <summary>
		/// Gets the sub codes.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
            // Builds one descriptor for each linked record whose Code should be returned. Each
            // descriptor names the key column on this line, the matching Id column on the target,
            // and the property name used as the dictionary key.
            var subProps = new List<SubPropertyInfo>();
            
             subProps.Add(new SubPropertyInfo
                     {
                       FieldReturn = Folder.Names.Code,
                       ObjectPropertyType = typeof (Folder), 
                       PropertyReferenceFrom = Names.Folder_Id,
                       PropertyReferenceTo = "Id",
					   PropertyName = "Folder"
                     });
			
             subProps.Add(new SubPropertyInfo
                     {
                       FieldReturn = Currency.Names.Code,
                       ObjectPropertyType = typeof (Currency), 
                       PropertyReferenceFrom = Names.Currency_Id,
                       PropertyReferenceTo = "Id",
					   PropertyName = "Currency"
                     });
			
             // GLAccount and GLAccount2 both resolve to GLAccount codes. Only PropertyName and the
             // reference column tell them apart, so those two values must stay distinct.
             subProps.Add(new SubPropertyInfo
                     {
                       FieldReturn = BaseGLAccount.Names.Code,
                       ObjectPropertyType = typeof (GLAccount), 
                       PropertyReferenceFrom = Names.GLAccount_Id,
                       PropertyReferenceTo = "Id",
					   PropertyName = "GLAccount"
                     });
			
             subProps.Add(new SubPropertyInfo
                     {
                       FieldReturn = CentralAccountType.Names.Code,
                       ObjectPropertyType = typeof (CentralAccountType), 
                       PropertyReferenceFrom = Names.CentralAccountType_Id,
                       PropertyReferenceTo = "Id",
					   PropertyName = "CentralAccountType"
                     });
			
             subProps.Add(new SubPropertyInfo
                     {
                       FieldReturn = Obdalin.CYTELIO.OM.Accounting.Vat.Names.Code,
                       ObjectPropertyType = typeof (VatAccount), 
                       PropertyReferenceFrom = Names.Vat_Id,
                       PropertyReferenceTo = "Id",
					   PropertyName = "Vat"
                     });
			
             subProps.Add(new SubPropertyInfo
                     {
                       FieldReturn = BaseSupplier.Names.Code,
                       ObjectPropertyType = typeof (Supplier), 
                       PropertyReferenceFrom = Names.Supplier_Id,
                       PropertyReferenceTo = "Id",
					   PropertyName = "Supplier"
                     });
			
             subProps.Add(new SubPropertyInfo
                     {
                       FieldReturn = BaseCustomer.Names.Code,
                       ObjectPropertyType = typeof (Customer), 
                       PropertyReferenceFrom = Names.Customer_Id,
                       PropertyReferenceTo = "Id",
					   PropertyName = "Customer"
                     });
			
             subProps.Add(new SubPropertyInfo
                     {
                       FieldReturn = GLMatch.Names.Code,
                       ObjectPropertyType = typeof (GLMatch), 
                       PropertyReferenceFrom = Names.GLMatch_Id,
                       PropertyReferenceTo = "Id",
					   PropertyName = "GLMatch"
                     });
			
             subProps.Add(new SubPropertyInfo
                     {
                       FieldReturn = BaseGLAccount.Names.Code,
                       ObjectPropertyType = typeof (GLAccount), 
                       PropertyReferenceFrom = Names.GLAccount2_Id,
                       PropertyReferenceTo = "Id",
					   PropertyName = "GLAccount2"
                     });
		// Resolves all descriptors for this line's Id in one call and returns the codes keyed by
		// the PropertyName of each descriptor.
		return GetSubCode<GLTrans>(Id,subProps);
		}
		#endregion

        #region Public Names Class
        /// <summary>
        /// Friendly names for all properties of this object, useful when creating a CYTELIOQuery
        /// </summary>
		public new class Names {
			/// <summary>
			/// Name of the Id property: Technical Primary Key
			/// </summary>
			public static string Id {
				get {
				return "Id";
				}
			}
			/// <summary>
			/// Name of the Version property: Version
			/// </summary>
			public static string Version {
				get {
				return "Version";
				}
			}
			/// <summary>
			/// Name of the Modified property: Date and time when this object was last modified
			/// </summary>
			public static string Modified {
				get {
				return "Modified";
				}
			}
			/// <summary>
			/// Name of the ModifiedBy property: Id of the user who last modified this object
			/// </summary>
			public static string ModifiedBy {
				get {
				return "ModifiedBy";
				}
			}
			/// <summary>
			/// Name of the Created property: Date and time when this object was created
			/// </summary>
			public static string Created {
				get {
				return "Created";
				}
			}
			/// <summary>
			/// Name of the CreatedBy property: Id of the user who created this object
			/// </summary>
			public static string CreatedBy {
				get {
				return "CreatedBy";
				}
			}
			/// <summary>
			/// Name of the Folder_Id property: This is the Id of the folder where this object has been or will be saved.
			/// </summary>
			public static string Folder_Id {
				get {
				return "Folder_Id";
				}
			}
			/// <summary>
			/// Name of the GLTransHeader_Id property: Journal header Id
			/// </summary>
			public static string GLTransHeader_Id {
				get {
				return "GLTransHeader_Id";
				}
			}
			/// <summary>
			/// Name of the BookPeriod_Id property: Period Id
			/// </summary>
			public static string BookPeriod_Id {
				get {
				return "BookPeriod_Id";
				}
			}
			/// <summary>
			/// Name of the Currency_Id property: Currency Id
			/// </summary>
			public static string Currency_Id {
				get {
				return "Currency_Id";
				}
			}
			/// <summary>
			/// Name of the GLAccount_Id property: GLAccount Id
			/// </summary>
			public static string GLAccount_Id {
				get {
				return "GLAccount_Id";
				}
			}
			/// <summary>
			/// Name of the CentralAccountType_Id property: CentralAccountType Id
			/// </summary>
			public static string CentralAccountType_Id {
				get {
				return "CentralAccountType_Id";
				}
			}
			/// <summary>
			/// Name of the Vat_Id property: Vat Id
			/// </summary>
			public static string Vat_Id {
				get {
				return "Vat_Id";
				}
			}
			/// <summary>
			/// Name of the Supplier_Id property: Supplier Id
			/// </summary>
			public static string Supplier_Id {
				get {
				return "Supplier_Id";
				}
			}
			/// <summary>
			/// Name of the Customer_Id property: Customer Id
			/// </summary>
			public static string Customer_Id {
				get {
				return "Customer_Id";
				}
			}
			/// <summary>
			/// Name of the GLTrans_Id property: Parent GLTrans Id or Guid.Empty
			/// </summary>
			public static string GLTrans_Id {
				// This column is the parent link. It is also the column the sub-line list uses, so
				// changing it affects both sides.
				get {
				return "GLTrans_Id";
				}
			}
			/// <summary>
			/// Name of the GLMatch_Id property: GLMatch Id
			/// </summary>
			public static string GLMatch_Id {
				get {
				return "GLMatch_Id";
				}
			}
			/// <summary>
			/// Name of the LineOrder property: Line Order
			/// </summary>
			public static string LineOrder {
				get {
				return "LineOrder";
				}
			}
			/// <summary>
			/// Name of the ValueDate property: Value Date
			/// </summary>
			public static string ValueDate {
				get {
				return "ValueDate";
				}
			}
			/// <summary>
			/// Name of the Amount property: Debit or Credit amount of the line (+ for a debit and - for a credit)
			/// </summary>
			public static string Amount {
				get {
				return "Amount";
				}
			}
			/// <summary>
			/// Name of the Amount2 property: second debit or credit amount . This is only used in special cases
			/// </summary>
			public static string Amount2 {
				get {
				return "Amount2";
				}
			}
			/// <summary>
			/// Name of the VatBaseAmount property
			/// </summary>
			public static string VatBaseAmount {
				get {
				return "VatBaseAmount";
				}
			}
			/// <summary>
			/// Name of the TurnOverAmount property
			/// </summary>
			public static string TurnOverAmount {
				get {
				return "TurnOverAmount";
				}
			}
			/// <summary>
			/// Name of the VatTaxAmount property: set if a different value for the the tax amount has been calculated
			/// </summary>
			public static string VatTaxAmount {
				get {
				return "VatTaxAmount";
				}
			}
			/// <summary>
			/// Name of the IsNegativeBooking property: Is NegativeBooking
			/// </summary>
			public static string IsNegativeBooking {
				get {
				return "IsNegativeBooking";
				}
			}
			/// <summary>
			/// Name of the IsVatAllocation property: Is VatAllocation
			/// </summary>
			public static string IsVatAllocation {
				get {
				return "IsVatAllocation";
				}
			}
			/// <summary>
			/// Name of the OldestMatchedDate property: Oldest Matched Date
			/// </summary>
			public static string OldestMatchedDate {
				get {
				return "OldestMatchedDate";
				}
			}
			/// <summary>
			/// Name of the CurrencyAmount property
			/// </summary>
			public static string CurrencyAmount {
				get {
				return "CurrencyAmount";
				}
			}
			/// <summary>
			/// Name of the CurrencyRate property
			/// </summary>
			public static string CurrencyRate {
				get {
				return "CurrencyRate";
				}
			}
			/// <summary>
			/// Name of the CurrencyVatBaseAmount property
			/// </summary>
			public static string CurrencyVatBaseAmount {
				get {
				return "CurrencyVatBaseAmount";
				}
			}
			/// <summary>
			/// Name of the CurrencyVatTaxAmount property
			/// </summary>
			public static string CurrencyVatTaxAmount {
				get {
				return "CurrencyVatTaxAmount";
				}
			}
			/// <summary>
			/// Name of the CommentBooking property: M_CommentBookingLabel
			/// </summary>
			public static string CommentBooking {
				get {
				return "CommentBooking";
				}
			}
			/// <summary>
			/// Name of the CommentBooking2 property: Comment Booking 2
			/// </summary>
			public static string CommentBooking2 {
				get {
				return "CommentBooking2";
				}
			}
			/// <summary>
			/// Name of the CommentExternal property: External comment for this line
			/// </summary>
			public static string CommentExternal {
				get {
				return "CommentExternal";
				}
			}
			/// <summary>
			/// Name of the Reference property: Reference
			/// </summary>
			public static string Reference {
				get {
				return "Reference";
				}
			}
			/// <summary>
			/// Name of the BankStatementReference property: Bank Statemenet Ref
			/// </summary>
			public static string BankStatementReference {
				get {
				return "BankStatementReference";
				}
			}
			/// <summary>
			/// Name of the IsVatInputByUser property: Is VatInputByUser
			/// </summary>
			public static string IsVatInputByUser {
				get {
				return "IsVatInputByUser";
				}
			}
			/// <summary>
			/// Name of the DeductibilityRate_Id property: Deductibility Rate link
			/// </summary>
			public static string DeductibilityRate_Id {
				get {
				return "DeductibilityRate_Id";
				}
			}
			/// <summary>
			/// Name of the IsCoda property: Is Coda
			/// </summary>
			public static string IsCoda {
				get {
				return "IsCoda";
				}
			}
			/// <summary>
			/// Name of the CodaTransaction_Id property: Coda Transaction link
			/// </summary>
			public static string CodaTransaction_Id {
				get {
				return "CodaTransaction_Id";
				}
			}
			/// <summary>
			/// Name of the GLAccount2_Id property: G/L Account 2 Id
			/// </summary>
			public static string GLAccount2_Id {
				get {
				return "GLAccount2_Id";
				}
			}
			/// <summary>
			/// Name of the VatPeriod_Id property: Vat Period Id
			/// </summary>
			public static string VatPeriod_Id {
				get {
				return "VatPeriod_Id";
				}
			}
			/// <summary>
			/// Name of the VatDate property: Vat date
			/// </summary>
			public static string VatDate {
				get {
				return "VatDate";
				}
			}
			/// <summary>
			/// Name of the VatEvent property: Vat Event
			/// </summary>
			public static string VatEvent {
				get {
				return "VatEvent";
				}
			}
			/// <summary>
			/// Name of the IsPayroll property: Is Payroll
			/// </summary>
			public static string IsPayroll {
				get {
				return "IsPayroll";
				}
			}
			/// <summary>
			/// Name of the Folder property: Folder in charge of this object
			/// </summary>
			public static string Folder {
				get {
				return "Folder";
				}
			}
			/// <summary>
			/// Name of the Header property: D_Journal All Journal lines are part of a 'Journal Entry'. Every Journal Entry must be completely balanced to be valid.All lines from the same journal entry must have a identical common entry header.
			/// </summary>
			public static string Header {
				get {
				return "Header";
				}
			}
			/// <summary>
			/// Name of the BookPeriod property: Book Period (this column is used for performance reason, should we drop it?)
			/// </summary>
			public static string BookPeriod {
				get {
				return "BookPeriod";
				}
			}
			/// <summary>
			/// Name of the Currency property: Journal Line Currency
			/// </summary>
			public static string Currency {
				get {
				return "Currency";
				}
			}
			/// <summary>
			/// Name of the GLAccount property: G/L Account used in this journal entries line
			/// </summary>
			public static string GLAccount {
				get {
				return "GLAccount";
				}
			}
			/// <summary>
			/// Name of the CentralAccountType property: Central Account Type (Required in case your General Ledger Account is not expecting a secondary detail, otherwise left empty)
			/// </summary>
			public static string CentralAccountType {
				get {
				return "CentralAccountType";
				}
			}
			/// <summary>
			/// Name of the Vat property: VAT Account
			/// </summary>
			public static string Vat {
				get {
				return "Vat";
				}
			}
			/// <summary>
			/// Name of the Supplier property: Supplier (will always be filled in when the GL account is linked to a supplier account)
			/// </summary>
			public static string Supplier {
				get {
				return "Supplier";
				}
			}
			/// <summary>
			/// Name of the Customer property: Customer (will always be filled in when the GL account is linked to a customer account)
			/// </summary>
			public static string Customer {
				get {
				return "Customer";
				}
			}
			/// <summary>
			/// Name of the Parent property: D_Journal All Journal lines are part of a 'Journal Entry'. Every Journal Entry must be completely balanced to be valid.This is the reference to the master line of the journal entry.All the individual VAT lines (from a multiline entry) linked to the same master line tell which VAT amount they cover.
			/// </summary>
			public static string Parent {
				get {
				return "Parent";
				}
			}
			/// <summary>
			/// Name of the GLMatch property: GL Match
			/// </summary>
			public static string GLMatch {
				get {
				return "GLMatch";
				}
			}
			/// <summary>
			/// Name of the DeductibilityRate property: Deductibility Rate
			/// </summary>
			public static string DeductibilityRate {
				get {
				return "DeductibilityRate";
				}
			}
			/// <summary>
			/// Name of the GLAccount2 property: G/L Account 2
			/// </summary>
			public static string GLAccount2 {
				get {
				return "GLAccount2";
				}
			}
			/// <summary>
			/// Name of the VatPeriod property: D_Journal All Journal lines are part of a 'Journal Entry'. Every Journal Entry must be completely balanced to be valid.This is the period when the Tax is collected/declared.This period should be identical to the journal entry load period in all normal cases, but it is possible to load a VAT transaction in a more recent period than the original transaction.
			/// </summary>
			public static string VatPeriod {
				get {
				return "VatPeriod";
				}
			}
			/// <summary>
			/// Name of the CodaTransaction property: Coda transaction link
			/// </summary>
			public static string CodaTransaction {
				get {
				return "CodaTransaction";
				}
			}
			/// <summary>
			/// Name of the ALTransactions property: List of all A/L Transactions linked to this GL transactions
			/// </summary>
			public static string ALTransactions {
				get {
				return "ALTransactions";
				}
			}
			/// <summary>
			/// Name of the SubGLTransactions property: List of all child gl transactions
			/// </summary>
			public static string SubGLTransactions {
				get {
				return "SubGLTransactions";
				}
			}
			/// <summary>
			/// Name of the AssetTransactionGLTransactions property: Asset transactions gltransactions
			/// </summary>
			public static string AssetTransactionGLTransactions {
				get {
				return "AssetTransactionGLTransactions";
				}
			}
			/// <summary>
			/// Name of the DocumentDetails property: List of Document details linked to this object
			/// </summary>
			public static string DocumentDetails {
				get {
				return "DocumentDetails";
				}
			}
		}
		#endregion
	}
}
