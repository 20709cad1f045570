/*
 * Holds the stored state of three accounting records: private backing fields, virtual properties
 * over them, and a nested Names class of field-name strings. Every setter routes its write through
 * SetProperty together with the Names key of the field, and getters return the backing field
 * directly, except BalanceRe.Folder_Id, which reports a held folder's Id. The MandatoryField and
 * GetSubCodes code refers to fields through these Names strings, while the MetaInfo attributes
 * spell the same names as literals, so renaming a field means changing both.
 */
namespace Obdalin.CYTELIO.OM
{
	using System;
	namespace Accounting
	{
		public partial class AssetTransaction_GLTrans : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
		{
			/// <summary>
			/// Modified and Created are nullable and can be null, while ModifiedBy and CreatedBy
			/// default to Guid.Empty.
			/// </summary>
			private int _version;
			private DateTime? _modified;
			private Guid _modifiedBy;
			private DateTime? _created;
			private Guid _createdBy;
			private Guid _folder_Id;
			/// <summary>
			/// Reference keys hold Guid.Empty until they are set.
			/// </summary>
			private Guid _assetTransaction_Id;
			private Guid _gLTrans_Id;
			/// <summary>
			/// Amount is non-nullable and starts at 0; Amount2 and CurrencyAmount are nullable and
			/// start as null.
			/// </summary>
			private decimal _amount;
			private decimal? _amount2;
			private decimal? _currencyAmount;
			/// <summary>
			/// Caches for the bound objects, filled through the reference properties and not copied
			/// by CloneObject.
			/// </summary>
			private AssetTransaction _assetTransaction;
			private GLTrans _gLTrans;

			/// <summary>
			/// Each setter below gives SetProperty the backing field by reference, the Names key
			/// and the new value, so every write passes through one place, keyed by name.
			/// </summary>
			public virtual int Version
			{
				get { return _version; }
				set { SetProperty(ref _version, Names.Version, value); }
			}

			public virtual DateTime? Modified
			{
				get { return _modified; }
				set { SetProperty(ref _modified, Names.Modified, value); }
			}

			public virtual Guid ModifiedBy
			{
				get { return _modifiedBy; }
				set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
			}

			public virtual DateTime? Created
			{
				get { return _created; }
				set { SetProperty(ref _created, Names.Created, value); }
			}

			public virtual Guid CreatedBy
			{
				get { return _createdBy; }
				set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
			}

			/// <summary>
			/// The setter is internal on all three types, so only code in this assembly, such as
			/// CloneObject, can assign it.
			/// </summary>
			public virtual Guid Folder_Id
			{
				get { return _folder_Id; }
				internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
			}

			/// <summary>
			/// Also written by the AssetTransaction setter, through the lambda passed to Set.
			/// </summary>
			public virtual Guid AssetTransaction_Id
			{
				get { return _assetTransaction_Id; }
				set { SetProperty(ref _assetTransaction_Id, Names.AssetTransaction_Id, value); }
			}

			/// <summary>
			/// Also written by the GLTrans setter, through the lambda passed to Set.
			/// </summary>
			public virtual Guid GLTrans_Id
			{
				get { return _gLTrans_Id; }
				set { SetProperty(ref _gLTrans_Id, Names.GLTrans_Id, value); }
			}

			/// <summary>
			/// Listed as mandatory alongside both reference ids.
			/// </summary>
			public virtual decimal Amount
			{
				get { return _amount; }
				set { SetProperty(ref _amount, Names.Amount, value); }
			}

			public virtual decimal? Amount2
			{
				get { return _amount2; }
				set { SetProperty(ref _amount2, Names.Amount2, value); }
			}

			public virtual decimal? CurrencyAmount
			{
				get { return _currencyAmount; }
				set { SetProperty(ref _currencyAmount, Names.CurrencyAmount, value); }
			}

			/// <summary>
			/// Each static getter returns its own name as text; besides the stored fields it also
			/// holds the object property names AssetTransaction and GLTrans, which have no backing
			/// scalar field.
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
				public static string AssetTransaction_Id { get { return "AssetTransaction_Id"; } }
				public static string GLTrans_Id { get { return "GLTrans_Id"; } }
				public static string Amount { get { return "Amount"; } }
				public static string Amount2 { get { return "Amount2"; } }
				public static string CurrencyAmount { get { return "CurrencyAmount"; } }
				public static string AssetTransaction { get { return "AssetTransaction"; } }
				public static string GLTrans { get { return "GLTrans"; } }
			}
		};
		public partial class BalanceRe : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
		{
			private int _version;
			private DateTime? _modified;
			private Guid _modifiedBy;
			private DateTime? _created;
			private Guid _createdBy;
			private Guid _folder_Id;
			private DateTime _started;
			private DateTime _ended;
			/// <summary>
			/// Filled by the Folder getter or setter; while it is set, Folder_Id reads from it
			/// instead of _folder_Id.
			/// </summary>
			private Folder _folder;

			public virtual int Version
			{
				get { return _version; }
				set { SetProperty(ref _version, Names.Version, value); }
			}

			public virtual DateTime? Modified
			{
				get { return _modified; }
				set { SetProperty(ref _modified, Names.Modified, value); }
			}

			public virtual Guid ModifiedBy
			{
				get { return _modifiedBy; }
				set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
			}

			public virtual DateTime? Created
			{
				get { return _created; }
				set { SetProperty(ref _created, Names.Created, value); }
			}

			public virtual Guid CreatedBy
			{
				get { return _createdBy; }
				set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
			}

			public virtual Guid Folder_Id
			{
				// Prefers the loaded folder's Id over the stored field.
				get
				{
					// Example: with _folder_Id = A and a held folder whose Id is B, this returns
					// B; the internal setter writes only _folder_Id, so after Folder_Id = C the
					// getter keeps returning B while _folder is held.
					if (_folder == null)
					{
						return _folder_Id;
					}
					return _folder.Id;
				}
				internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
			}

			public virtual DateTime Started
			{
				get { return _started; }
				set { SetProperty(ref _started, Names.Started, value); }
			}

			public virtual DateTime Ended
			{
				get { return _ended; }
				set { SetProperty(ref _ended, Names.Ended, value); }
			}

			/// <summary>
			/// Folder is the only object property key here, matching the Folder property and its
			/// MetaInfo.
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
				public static string Started { get { return "Started"; } }
				public static string Ended { get { return "Ended"; } }
				public static string Folder { get { return "Folder"; } }
			}
		};
		public partial class BankTransferDetail : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
		{
			private int _version;
			private DateTime? _modified;
			private Guid _modifiedBy;
			private DateTime? _created;
			private Guid _createdBy;
			private Guid _folder_Id;
			/// <summary>
			/// Nine reference ids run from BankTransferHeader_Id to GLTrans_Id; the first seven
			/// back object properties through Bind and Set, while GLMatch_Id and GLTrans_Id are
			/// held only as ids.
			/// </summary>
			private Guid _bankTransferHeader_Id;
			private Guid _gLAccount_Id;
			private Guid _customer_Id;
			private Guid _supplier_Id;
			private Guid _otherBeneficiary_Id;
			private Guid _bankAccount_Id;
			private Guid _currency_Id;
			private Guid _gLMatch_Id;
			private Guid _gLTrans_Id;
			/// <summary>
			/// Date is nullable, unlike BalanceRe's Started and Ended.
			/// </summary>
			private DateTime? _date;
			/// <summary>
			/// The three flags default to false.
			/// </summary>
			private bool _isAddedByUser;
			private bool _isSelected;
			private bool _isNational;
			/// <summary>
			/// Amount is required and non-nullable; the other amount fields here and below are
			/// nullable decimals.
			/// </summary>
			private decimal _amount;
			private decimal? _amount2;
			private decimal? _amountDue;
			private decimal? _currencyAmount;
			/// <summary>
			/// Free-text fields, null until set.
			/// </summary>
			private string _comment;
			private string _commentExternal;
			private string _gLTransRecognition;
			private decimal? _originalAmount;
			private decimal? _originalCurrencyAmount;
			/// <summary>
			/// Cost and Payments are nullable 16-bit integers, so a value must lie between -32768
			/// and 32767.
			/// </summary>
			private short? _cost;
			private short? _payments;
			/// <summary>
			/// Object caches for the seven reference properties.
			/// </summary>
			private BankTransferHeader _bankTransferHeader;
			private GLAccount _gLAccount;
			private Customer _customer;
			private Supplier _supplier;
			private OtherBeneficiary _otherBeneficiary;
			private BankAccount _bankAccount;
			private Currency _currency;

			public virtual int Version
			{
				get { return _version; }
				set { SetProperty(ref _version, Names.Version, value); }
			}

			public virtual DateTime? Modified
			{
				get { return _modified; }
				set { SetProperty(ref _modified, Names.Modified, value); }
			}

			public virtual Guid ModifiedBy
			{
				get { return _modifiedBy; }
				set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
			}

			public virtual DateTime? Created
			{
				get { return _created; }
				set { SetProperty(ref _created, Names.Created, value); }
			}

			public virtual Guid CreatedBy
			{
				get { return _createdBy; }
				set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
			}

			public virtual Guid Folder_Id
			{
				get { return _folder_Id; }
				internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
			}

			/// <summary>
			/// Required by MandatoryField; also written by the BankTransferHeader setter through
			/// the lambda passed to Set.
			/// </summary>
			public virtual Guid BankTransferHeader_Id
			{
				get { return _bankTransferHeader_Id; }
				set { SetProperty(ref _bankTransferHeader_Id, Names.BankTransferHeader_Id, value); }
			}

			/// <summary>
			/// GLAccount_Id, Customer_Id, Supplier_Id and Currency_Id are the columns GetSubCodes
			/// joins from to fetch codes.
			/// </summary>
			public virtual Guid GLAccount_Id
			{
				get { return _gLAccount_Id; }
				set { SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value); }
			}

			public virtual Guid Customer_Id
			{
				get { return _customer_Id; }
				set { SetProperty(ref _customer_Id, Names.Customer_Id, value); }
			}

			public virtual Guid Supplier_Id
			{
				get { return _supplier_Id; }
				set { SetProperty(ref _supplier_Id, Names.Supplier_Id, value); }
			}

			public virtual Guid OtherBeneficiary_Id
			{
				get { return _otherBeneficiary_Id; }
				set { SetProperty(ref _otherBeneficiary_Id, Names.OtherBeneficiary_Id, value); }
			}

			public virtual Guid BankAccount_Id
			{
				get { return _bankAccount_Id; }
				set { SetProperty(ref _bankAccount_Id, Names.BankAccount_Id, value); }
			}

			public virtual Guid Currency_Id
			{
				get { return _currency_Id; }
				set { SetProperty(ref _currency_Id, Names.Currency_Id, value); }
			}

			/// <summary>
			/// GLMatch_Id and GLTrans_Id have Names keys and are cloned, but no GetSubCodes or
			/// MandatoryField entry uses them.
			/// </summary>
			public virtual Guid GLMatch_Id
			{
				get { return _gLMatch_Id; }
				set { SetProperty(ref _gLMatch_Id, Names.GLMatch_Id, value); }
			}

			public virtual Guid GLTrans_Id
			{
				get { return _gLTrans_Id; }
				set { SetProperty(ref _gLTrans_Id, Names.GLTrans_Id, value); }
			}

			public virtual DateTime? Date
			{
				get { return _date; }
				set { SetProperty(ref _date, Names.Date, value); }
			}

			public virtual bool IsAddedByUser
			{
				get { return _isAddedByUser; }
				set { SetProperty(ref _isAddedByUser, Names.IsAddedByUser, value); }
			}

			public virtual bool IsSelected
			{
				get { return _isSelected; }
				set { SetProperty(ref _isSelected, Names.IsSelected, value); }
			}

			public virtual bool IsNational
			{
				get { return _isNational; }
				set { SetProperty(ref _isNational, Names.IsNational, value); }
			}

			/// <summary>
			/// The only required value besides BankTransferHeader_Id.
			/// </summary>
			public virtual decimal Amount
			{
				get { return _amount; }
				set { SetProperty(ref _amount, Names.Amount, value); }
			}

			public virtual decimal? Amount2
			{
				get { return _amount2; }
				set { SetProperty(ref _amount2, Names.Amount2, value); }
			}

			public virtual decimal? AmountDue
			{
				get { return _amountDue; }
				set { SetProperty(ref _amountDue, Names.AmountDue, value); }
			}

			public virtual decimal? CurrencyAmount
			{
				get { return _currencyAmount; }
				set { SetProperty(ref _currencyAmount, Names.CurrencyAmount, value); }
			}

			public virtual string Comment
			{
				get { return _comment; }
				set { SetProperty(ref _comment, Names.Comment, value); }
			}

			public virtual string CommentExternal
			{
				get { return _commentExternal; }
				set { SetProperty(ref _commentExternal, Names.CommentExternal, value); }
			}

			public virtual string GLTransRecognition
			{
				get { return _gLTransRecognition; }
				set { SetProperty(ref _gLTransRecognition, Names.GLTransRecognition, value); }
			}

			public virtual decimal? OriginalAmount
			{
				get { return _originalAmount; }
				set { SetProperty(ref _originalAmount, Names.OriginalAmount, value); }
			}

			public virtual decimal? OriginalCurrencyAmount
			{
				get { return _originalCurrencyAmount; }
				set { SetProperty(ref _originalCurrencyAmount, Names.OriginalCurrencyAmount, value); }
			}

			public virtual short? Cost
			{
				get { return _cost; }
				set { SetProperty(ref _cost, Names.Cost, value); }
			}

			public virtual short? Payments
			{
				get { return _payments; }
				set { SetProperty(ref _payments, Names.Payments, value); }
			}

			/// <summary>
			/// Keys for Id, the thirty backed fields and the seven object properties, 38 in all.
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
				public static string BankTransferHeader_Id { get { return "BankTransferHeader_Id"; } }
				public static string GLAccount_Id { get { return "GLAccount_Id"; } }
				public static string Customer_Id { get { return "Customer_Id"; } }
				public static string Supplier_Id { get { return "Supplier_Id"; } }
				public static string OtherBeneficiary_Id { get { return "OtherBeneficiary_Id"; } }
				public static string BankAccount_Id { get { return "BankAccount_Id"; } }
				public static string Currency_Id { get { return "Currency_Id"; } }
				public static string GLMatch_Id { get { return "GLMatch_Id"; } }
				public static string GLTrans_Id { get { return "GLTrans_Id"; } }
				public static string Date { get { return "Date"; } }
				public static string IsAddedByUser { get { return "IsAddedByUser"; } }
				public static string IsSelected { get { return "IsSelected"; } }
				public static string IsNational { get { return "IsNational"; } }
				public static string Amount { get { return "Amount"; } }
				public static string Amount2 { get { return "Amount2"; } }
				public static string AmountDue { get { return "AmountDue"; } }
				public static string CurrencyAmount { get { return "CurrencyAmount"; } }
				public static string Comment { get { return "Comment"; } }
				public static string CommentExternal { get { return "CommentExternal"; } }
				public static string GLTransRecognition { get { return "GLTransRecognition"; } }
				public static string OriginalAmount { get { return "OriginalAmount"; } }
				public static string OriginalCurrencyAmount { get { return "OriginalCurrencyAmount"; } }
				public static string Cost { get { return "Cost"; } }
				public static string Payments { get { return "Payments"; } }
				public static string BankTransferHeader { get { return "BankTransferHeader"; } }
				public static string GLAccount { get { return "GLAccount"; } }
				public static string Customer { get { return "Customer"; } }
				public static string Supplier { get { return "Supplier"; } }
				public static string OtherBeneficiary { get { return "OtherBeneficiary"; } }
				public static string BankAccount { get { return "BankAccount"; } }
				public static string Currency { get { return "Currency"; } }
			}
		};
	}
}
