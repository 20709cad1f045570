/*
 * Defines an abstract supplier entity that keeps its column values in private fields, its links to
 * other records as Guid keys, and caches for the related objects and child lists loaded through
 * those keys. Scalar setters pass their field by ref, together with a string from the nested Names
 * class, to the inherited SetProperty. Each reference property pairs a cached object field with
 * its key field: Bind on read, and Set with a callback that writes the key back on assignment.
 * Each child list is loaded by BindList on a child column equal to this supplier's inherited Id.
 * GetMappings, MandatoryField and GetSubCodes describe the entity to the base layer: the one
 * reference to follow, the two required fields, and the code columns to read from eleven
 * referenced objects.
 */
namespace Obdalin.CYTELIO.OM
{
	using System;
	using System.Data.Common;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	using Obdalin.CYTELIO.OM;
	using Obdalin.CYTELIO.OM.Accounting;
	using Obdalin.CYTELIO.OM.Logistics;

	// class BaseSupplier




	public abstract class BaseSupplier : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, IHasLock, IComponent,  ILocThird, ILocalizable
	{
		/// <summary>
		/// Each static property returns a string equal to its own identifier. The setters below
		/// pass these strings to SetProperty, and GetMappings and GetSubCodes use them as column
		/// names, so renaming a property without its string changes what the base layer receives.
		/// </summary>
		public class Names
		{
			/// <summary>
			/// Id is named here although the Id property is not declared in this class; it is
			/// inherited and is the value every child list below is matched against.
			/// </summary>
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			/// <summary>
			/// Names ending in _Id are key columns of this entity; the plain names further down,
			/// such as Folder and Third, name the object properties bound from those keys.
			/// </summary>
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string Third_Id { get { return "Third_Id"; } }
			public static string Vat_Id { get { return "Vat_Id"; } }
			public static string SupplierCategory_Id { get { return "SupplierCategory_Id"; } }
			public static string GLTemplate_Id { get { return "GLTemplate_Id"; } }
			/// <summary>
			/// GLAccount_Id is the key behind GLAccountDefault and GLAccount2_Id the key behind
			/// GLAccountCentral; the property names do not share a stem with their keys.
			/// </summary>
			public static string GLAccount_Id { get { return "GLAccount_Id"; } }
			public static string GLAccount2_Id { get { return "GLAccount2_Id"; } }
			public static string PayCode_Id { get { return "PayCode_Id"; } }
			public static string DeliveryTerm_Id { get { return "DeliveryTerm_Id"; } }
			public static string PayTerm_Id { get { return "PayTerm_Id"; } }
			public static string PayMode_Id { get { return "PayMode_Id"; } }
			public static string ThirdAccountGroup_Id { get { return "ThirdAccountGroup_Id"; } }
			public static string Code { get { return "Code"; } }
			public static string VatApplicable { get { return "VatApplicable"; } }
			public static string DiscountRate { get { return "DiscountRate"; } }
			public static string IsLocked { get { return "IsLocked"; } }
			public static string IsPaymentBlocked { get { return "IsPaymentBlocked"; } }
			public static string IsInvoiceApproval { get { return "IsInvoiceApproval"; } }
			public static string IsHidden { get { return "IsHidden"; } }
			public static string IsTemplate { get { return "IsTemplate"; } }
			public static string MemoType { get { return "MemoType"; } }
			public static string Memo { get { return "Memo"; } }
			public static string ConditionalDiscountRate { get { return "ConditionalDiscountRate"; } }
			public static string ConditionalDiscountDays { get { return "ConditionalDiscountDays"; } }
			public static string CommodityCode { get { return "CommodityCode"; } }
			public static string Agent_Id { get { return "Agent_Id"; } }
			public static string IsWorkplace { get { return "IsWorkplace"; } }
			public static string WorkplaceWarehouse_Id { get { return "WorkplaceWarehouse_Id"; } }
			public static string GlobalDiscountRate { get { return "GlobalDiscountRate"; } }
			public static string CreditLimit { get { return "CreditLimit"; } }
			/// <summary>
			/// From here the names refer to object properties that carry DbIgnore, not to stored
			/// columns.
			/// </summary>
			public static string Folder { get { return "Folder"; } }
			public static string Third { get { return "Third"; } }
			public static string Vat { get { return "Vat"; } }
			public static string SupplierCategory { get { return "SupplierCategory"; } }
			public static string GLTemplate { get { return "GLTemplate"; } }
			public static string GLAccountDefault { get { return "GLAccountDefault"; } }
			public static string GLAccountCentral { get { return "GLAccountCentral"; } }
			public static string PayCode { get { return "PayCode"; } }
			public static string ThirdAccountGroup { get { return "ThirdAccountGroup"; } }
			public static string Agent { get { return "Agent"; } }
			public static string WorkplaceWarehouse { get { return "WorkplaceWarehouse"; } }
			public static string DeliveryTerm { get { return "DeliveryTerm"; } }
			public static string PayTerm { get { return "PayTerm"; } }
			public static string PayMode { get { return "PayMode"; } }
			/// <summary>
			/// The remaining names belong to child lists, each loaded from another type's table by
			/// that type's reference column.
			/// </summary>
			public static string GLTransactions { get { return "GLTransactions"; } }
			public static string Balances { get { return "Balances"; } }
			public static string BalancesCurrency { get { return "BalancesCurrency"; } }
			public static string TotalBalances { get { return "TotalBalances"; } }
			public static string TotalBalancesCurrency { get { return "TotalBalancesCurrency"; } }
			public static string CodaKeys { get { return "CodaKeys"; } }
			public static string BalancesCurrent { get { return "BalancesCurrent"; } }
			public static string TotalBalancesCurrent { get { return "TotalBalancesCurrent"; } }
			public static string DocumentHeaders { get { return "DocumentHeaders"; } }
			public static string ItemPurchasePrices { get { return "ItemPurchasePrices"; } }
			public static string Fee28150Collection { get { return "Fee28150Collection"; } }
			public static string Fee28150HeaderCollection { get { return "Fee28150HeaderCollection"; } }
			public static string ItemBatchSerialCollection { get { return "ItemBatchSerialCollection"; } }
		}
		// End of class Names



		// class pour tenir les variables internes
		private int _version;
		/// <summary>
		/// The timestamps are nullable, so an unassigned Created or Modified stays null rather than
		/// holding a default date, while the user keys are plain Guids that start as Guid.Empty.
		/// </summary>
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		/// <summary>
		/// Key fields start as Guid.Empty. The reference getters pass these keys to Bind, so an
		/// unlinked reference reaches Bind as Guid.Empty.
		/// </summary>
		private Guid _folder_Id;
		private Guid _third_Id;
		private Guid _vat_Id;
		private Guid _supplierCategory_Id;
		private Guid _gLTemplate_Id;
		private Guid _gLAccount_Id;
		private Guid _gLAccount2_Id;
		private Guid _payCode_Id;
		private Guid _deliveryTerm_Id;
		private Guid _payTerm_Id;
		private Guid _payMode_Id;
		private Guid _thirdAccountGroup_Id;
		/// <summary>
		/// Code is one of the two fields listed in MandatoryField; the setter itself does not check
		/// it.
		/// </summary>
		private String _code;
		private VatApplicable _vatApplicable;
		/// <summary>
		/// Rates, the day count and the credit limit are nullable decimals, so null (no value)
		/// stays distinct from zero.
		/// </summary>
		private Decimal? _discountRate;
		private Boolean _isLocked;
		private Boolean _isPaymentBlocked;
		private Boolean _isInvoiceApproval;
		private Boolean _isHidden;
		private Boolean _isTemplate;
		private MemoType _memoType;
		private String _memo;
		private Decimal? _conditionalDiscountRate;
		private Decimal? _conditionalDiscountDays;
		private String _commodityCode;
		private Guid _agent_Id;
		private Boolean _isWorkplace;
		private Guid _workplaceWarehouse_Id;
		private Decimal? _globalDiscountRate;
		private Decimal? _creditLimit;
		/// <summary>
		/// Cached related objects, null until the first read through Bind or the first assignment
		/// through Set; each one sits beside the key field it mirrors.
		/// </summary>
		private Folder _folder = null;
		private Third _third = null;
		private VatAccount _vat = null;
		private SupplierCategory _supplierCategory = null;
		private GLTemplate _gLTemplate = null;
		private GLAccount _gLAccountDefault = null;
		private GLAccount _gLAccountCentral = null;
		private PayCode _payCode = null;
		private ThirdAccountGroup _thirdAccountGroup = null;
		private Agent _agent = null;
		private Warehouse _workplaceWarehouse = null;
		private DeliveryTerm _deliveryTerm = null;
		private PayTerm _payTerm = null;
		private PayMode _payMode = null;
		/// <summary>
		/// Cached child lists, null until the first read through BindList or the first assignment
		/// through SetList.
		/// </summary>
		private IList<GLTrans> _gLTransactions = null;
		private IList<SupplierBalance> _balances = null;
		private IList<SupplierBalanceCurrency> _balancesCurrency = null;
		private IList<SupplierBalance_Tot> _totalBalances = null;
		private IList<SupplierBalance_TotCurrency> _totalBalancesCurrency = null;
		private IList<CodaKey> _codaKeys = null;
		/// <summary>
		/// Kept apart from _balances because it holds the book-year filtered subset;
		/// _totalBalancesCurrent stands in the same relation to _totalBalances.
		/// </summary>
		private IList<SupplierBalance> _balancesCurrent = null;
		private IList<SupplierBalance_Tot> _totalBalancesCurrent = null;
		private IList<DocumentHeader> _documentHeaders = null;
		private IList<ItemPurchasePrice> _itemPurchasePrices = null;
		private IList<Fee28150> _fee28150Collection = null;
		private IList<Fee28150> _fee28150HeaderCollection = null;
		private IList<ItemBatchSerial> _itemBatchSerialCollection = null;

		// this method implements the BaseOM specifications for the list of references to follow
		internal override IList<MapItem> GetMappings()
		{
			// Only Third is listed, keyed by Third_Id with Cascade.Always; none of the other
			// references is given to the base layer as a mapping to follow.
			var mappings = new List<MapItem>();
			mappings.Add(new MapItem("Third", typeof(Third), BaseSupplier.Names.Third_Id,Cascade.Always));
			return mappings;
		}

		/// <summary>
		/// Version  
		/// </summary>      
		public virtual Int32 Version
		{
			get { return this._version; }
			// Like every scalar setter in this class, this passes the backing field by ref so
			// SetProperty can write it, together with the Names string that identifies the
			// property.
			set { SetProperty(ref this._version, Names.Version, value); }
		}

		/// <summary>
		/// Modified  
		/// </summary>      
		public virtual DateTime? Modified
		{
			get { return this._modified; }
			// Null until assigned; nothing in this class fills it in.
			set { SetProperty(ref this._modified, Names.Modified, value); }
		}

		/// <summary>
		/// ModifiedBy  
		/// </summary>      
		public virtual Guid ModifiedBy
		{
			get { return this._modifiedBy; }
			set { SetProperty(ref this._modifiedBy, Names.ModifiedBy, value); }
		}

		/// <summary>
		/// Created  
		/// </summary>      
		public virtual DateTime? Created
		{
			get { return this._created; }
			set { SetProperty(ref this._created, Names.Created, value); }
		}

		/// <summary>
		/// CreatedBy  
		/// </summary>      
		public virtual Guid CreatedBy
		{
			get { return this._createdBy; }
			set { SetProperty(ref this._createdBy, Names.CreatedBy, value); }
		}

		/// <summary>
		/// Folder_Id Id of the Folder object  
		/// </summary>      
		public virtual Guid Folder_Id
		{
			// Once Folder has been read or set, this returns the folder object's Id and no longer
			// the stored field.
			get { return this._folder != null ? this._folder.Id : this._folder_Id; }
			// Only code in this assembly can set the key, and the Folder setter's callback is one
			// such caller.
			internal set { SetProperty(ref this._folder_Id, Names.Folder_Id, value); }
		}

		/// <summary>
		/// Third_Id Id of the Third object  
		/// </summary>      
		public virtual Guid Third_Id
		{
			// Unlike Folder_Id, this getter returns the stored key even after Third has been bound
			// or assigned.
			get { return this._third_Id; }
			set { SetProperty(ref this._third_Id, Names.Third_Id, value); }
		}

		/// <summary>
		/// Vat_Id Id of the VatAccount object  
		/// </summary>      
		public virtual Guid Vat_Id
		{
			get { return this._vat_Id; }
			set { SetProperty(ref this._vat_Id, Names.Vat_Id, value); }
		}

		/// <summary>
		/// SupplierCategory_Id Id of the SupplierCategory object  
		/// </summary>      
		public virtual Guid SupplierCategory_Id
		{
			get { return this._supplierCategory_Id; }
			set { SetProperty(ref this._supplierCategory_Id, Names.SupplierCategory_Id, value); }
		}

		/// <summary>
		/// GLTemplate_Id Id of the GLTemplate object  
		/// </summary>      
		public virtual Guid GLTemplate_Id
		{
			get { return this._gLTemplate_Id; }
			set { SetProperty(ref this._gLTemplate_Id, Names.GLTemplate_Id, value); }
		}

		/// <summary>
		/// GLAccount_Id Id of the GLAccount object  
		/// </summary>      
		public virtual Guid GLAccount_Id
		{
			// Key behind GLAccountDefault.
			get { return this._gLAccount_Id; }
			set { SetProperty(ref this._gLAccount_Id, Names.GLAccount_Id, value); }
		}

		/// <summary>
		/// GLAccount2_Id Id of the GLAccount object  
		/// </summary>      
		public virtual Guid GLAccount2_Id
		{
			// Key behind GLAccountCentral, which has the same type as GLAccountDefault.
			get { return this._gLAccount2_Id; }
			set { SetProperty(ref this._gLAccount2_Id, Names.GLAccount2_Id, value); }
		}

		/// <summary>
		/// PayCode_Id Id of the PayCode object  
		/// </summary>      
		public virtual Guid PayCode_Id
		{
			get { return this._payCode_Id; }
			set { SetProperty(ref this._payCode_Id, Names.PayCode_Id, value); }
		}

		/// <summary>
		/// DeliveryTerm_Id Id of the DeliveryTerm object  
		/// </summary>      
		public virtual Guid DeliveryTerm_Id
		{
			get { return this._deliveryTerm_Id; }
			set { SetProperty(ref this._deliveryTerm_Id, Names.DeliveryTerm_Id, value); }
		}

		/// <summary>
		/// PayTerm_Id Id of the PayTerm object  
		/// </summary>      
		public virtual Guid PayTerm_Id
		{
			get { return this._payTerm_Id; }
			set { SetProperty(ref this._payTerm_Id, Names.PayTerm_Id, value); }
		}

		/// <summary>
		/// PayMode_Id Id of the PayMode object  
		/// </summary>      
		public virtual Guid PayMode_Id
		{
			get { return this._payMode_Id; }
			set { SetProperty(ref this._payMode_Id, Names.PayMode_Id, value); }
		}

		/// <summary>
		/// ThirdAccountGroup_Id Id of the ThirdAccountGroup object  
		/// </summary>      
		public virtual Guid ThirdAccountGroup_Id
		{
			get { return this._thirdAccountGroup_Id; }
			set { SetProperty(ref this._thirdAccountGroup_Id, Names.ThirdAccountGroup_Id, value); }
		}

		/// <summary>
		/// Code  
		/// </summary>      
		public virtual String Code
		{
			get { return this._code; }
			// SetProperty receives any string, including null or empty.
			set { SetProperty(ref this._code, Names.Code, value); }
		}

		/// <summary>
		/// VatApplicable  
		/// </summary>      
		public virtual VatApplicable VatApplicable
		{
			get { return this._vatApplicable; }
			set { SetProperty(ref this._vatApplicable, Names.VatApplicable, value); }
		}

		/// <summary>
		/// DiscountRate  
		/// </summary>      
		public virtual Decimal? DiscountRate
		{
			get { return this._discountRate; }
			// No range check is made here; any decimal or null goes straight to SetProperty, and
			// the same holds for the other rate properties.
			set { SetProperty(ref this._discountRate, Names.DiscountRate, value); }
		}

		/// <summary>
		/// IsLocked [Lock] 
		/// </summary>      
		public virtual Boolean IsLocked
		{
			get { return this._isLocked; }
			set { SetProperty(ref this._isLocked, Names.IsLocked, value); }
		}

		/// <summary>
		/// IsPaymentBlocked  
		/// </summary>      
		public virtual Boolean IsPaymentBlocked
		{
			get { return this._isPaymentBlocked; }
			set { SetProperty(ref this._isPaymentBlocked, Names.IsPaymentBlocked, value); }
		}

		/// <summary>
		/// IsInvoiceApproval  
		/// </summary>      
		public virtual Boolean IsInvoiceApproval
		{
			get { return this._isInvoiceApproval; }
			set { SetProperty(ref this._isInvoiceApproval, Names.IsInvoiceApproval, value); }
		}

		/// <summary>
		/// IsHidden [Hidden] 
		/// </summary>      
		public virtual Boolean IsHidden
		{
			get { return this._isHidden; }
			set { SetProperty(ref this._isHidden, Names.IsHidden, value); }
		}

		/// <summary>
		/// IsTemplate  
		/// </summary>      
		public virtual Boolean IsTemplate
		{
			get { return this._isTemplate; }
			set { SetProperty(ref this._isTemplate, Names.IsTemplate, value); }
		}

		/// <summary>
		/// MemoType MemoType  
		/// </summary>      
		public virtual MemoType MemoType
		{
			get { return this._memoType; }
			set { SetProperty(ref this._memoType, Names.MemoType, value); }
		}

		/// <summary>
		/// Memo Memo  
		/// </summary>      
		public virtual String Memo
		{
			get { return this._memo; }
			set { SetProperty(ref this._memo, Names.Memo, value); }
		}

		/// <summary>
		/// ConditionalDiscountRate  
		/// </summary>      
		public virtual Decimal? ConditionalDiscountRate
		{
			get { return this._conditionalDiscountRate; }
			set { SetProperty(ref this._conditionalDiscountRate, Names.ConditionalDiscountRate, value); }
		}

		/// <summary>
		/// ConditionalDiscountDays  
		/// </summary>      
		public virtual Decimal? ConditionalDiscountDays
		{
			get { return this._conditionalDiscountDays; }
			// Stored as a nullable decimal like the rates beside it.
			set { SetProperty(ref this._conditionalDiscountDays, Names.ConditionalDiscountDays, value); }
		}

		/// <summary>
		/// CommodityCode CommodityCode  
		/// </summary>      
		public virtual String CommodityCode
		{
			get { return this._commodityCode; }
			set { SetProperty(ref this._commodityCode, Names.CommodityCode, value); }
		}

		/// <summary>
		/// Agent_Id Id of the Agent object  
		/// </summary>      
		public virtual Guid Agent_Id
		{
			get { return this._agent_Id; }
			set { SetProperty(ref this._agent_Id, Names.Agent_Id, value); }
		}

		/// <summary>
		/// IsWorkplace [CheckBox1] 
		/// </summary>      
		public virtual Boolean IsWorkplace
		{
			get { return this._isWorkplace; }
			// Independent of WorkplaceWarehouse_Id in this class: changing the flag neither sets
			// nor clears that key.
			set { SetProperty(ref this._isWorkplace, Names.IsWorkplace, value); }
		}

		/// <summary>
		/// WorkplaceWarehouse_Id Id of the Warehouse object  
		/// </summary>      
		public virtual Guid WorkplaceWarehouse_Id
		{
			get { return this._workplaceWarehouse_Id; }
			set { SetProperty(ref this._workplaceWarehouse_Id, Names.WorkplaceWarehouse_Id, value); }
		}

		/// <summary>
		/// GlobalDiscountRate  
		/// </summary>      
		public virtual Decimal? GlobalDiscountRate
		{
			get { return this._globalDiscountRate; }
			set { SetProperty(ref this._globalDiscountRate, Names.GlobalDiscountRate, value); }
		}

		/// <summary>
		/// CreditLimit  
		/// </summary>      
		public virtual Decimal? CreditLimit
		{
			get { return this._creditLimit; }
			// Null means no limit value has been stored; zero is a separate, stored value.
			set { SetProperty(ref this._creditLimit, Names.CreditLimit, value); }
		}


		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// A new list is built on every read, so a caller may change the returned list
				// without affecting later reads. Two fields are required: Third_Id, typed Guid and
				// tied to the Third property, and Code, typed string with an empty third argument.
				return new List<MandatoryField>(new MandatoryField[]{
		 new MandatoryField("Third_Id",typeof(Guid),"Third"),
		 new MandatoryField("Code",typeof( string),""),
		});
			}
		}


		/// <summary>
		/// Folder 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		[ObdaLinSerializeIgnore]
		public Folder Folder
		{
			get
			{   // No binding needed, use local object
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				// Bind runs only when the local lookup left _folder null. It is given the raw
				// _folder_Id field, not the Folder_Id property, because that getter returns
				// _folder.Id once an object is cached.
				return _folder ?? Bind(ref _folder, _folder_Id);
				}
			// The callback writes the new object's key through the internal Folder_Id setter, so
			// the key field and the cached object stay paired.
			internal set { Set(ref this._folder, value, (p) => this.Folder_Id = p); }
		}

		/// <summary>
		/// Third 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Third", ColumnId = "Third_Id", PropertyType = "Third")]
		public Third Third
		{
			// Third, DeliveryTerm, PayTerm and PayMode pass an extra true to both Bind and Set,
			// unlike the other references; each of them uses the same flag in its getter and its
			// setter.
			get { return Bind(ref this._third, this.Third_Id, true); }
			// The callback writes the assigned object's key into Third_Id, the key that
			// GetMappings and MandatoryField name.
			set { Set(ref this._third, value, (p) => this.Third_Id = p, true); }
		}

		/// <summary>
		/// Vat 
		/// </summary>
		[DbIgnore]
		[ObdaLinSerializeCustomDisplay(Name = "Vat", ReferenceField = "Vat_Id")]
		[MetaInfo(PropertyName = "Vat", ColumnId = "Vat_Id", PropertyType = "VatAccount")]
		public VatAccount Vat
		{
			// Typed VatAccount, while GetSubCodes takes this reference's code column name from the
			// Vat class's Names.
			get { return Bind(ref this._vat, this.Vat_Id); }
			set { Set(ref this._vat, value, (p) => this.Vat_Id = p); }
		}

		/// <summary>
		/// SupplierCategory 
		/// </summary>
		[DbIgnore]
		[ObdaLinSerializeCustomDisplay(Name = "SupplierCategory", ReferenceField = "SupplierCategory_Id")]
		[MetaInfo(PropertyName = "SupplierCategory", ColumnId = "SupplierCategory_Id", PropertyType = "SupplierCategory")]
		public SupplierCategory SupplierCategory
		{
			// Bound from SupplierCategory_Id; GetSubCodes takes its code column name from
			// FolderCategory.Names.
			get { return Bind(ref this._supplierCategory, this.SupplierCategory_Id); }
			set { Set(ref this._supplierCategory, value, (p) => this.SupplierCategory_Id = p); }
		}

		/// <summary>
		/// GLTemplate 
		/// </summary>
		[DbIgnore]
		[ObdaLinSerializeCustomDisplay(Name = "GLTemplate", ReferenceField = "GLTemplate_Id")]
		[MetaInfo(PropertyName = "GLTemplate", ColumnId = "GLTemplate_Id", PropertyType = "GLTemplate")]
		public GLTemplate GLTemplate
		{
			get { return Bind(ref this._gLTemplate, this.GLTemplate_Id); }
			set { Set(ref this._gLTemplate, value, (p) => this.GLTemplate_Id = p); }
		}

		/// <summary>
		/// GLAccountDefault 
		/// </summary>
		[DbIgnore]
		[ObdaLinSerializeCustomDisplay(Name = "GLAccountDefault", ReferenceField = "GLAccount_Id")]
		[MetaInfo(PropertyName = "GLAccountDefault", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
		public GLAccount GLAccountDefault
		{
			get { return Bind(ref this._gLAccountDefault, this.GLAccount_Id); }
			set { Set(ref this._gLAccountDefault, value, (p) => this.GLAccount_Id = p); }
		}

		/// <summary>
		/// GLAccountCentral 
		/// </summary>
		[DbIgnore]
		[ObdaLinSerializeCustomDisplay(Name = "GLAccountCentral", ReferenceField = "GLAccount2_Id")]
		[MetaInfo(PropertyName = "GLAccountCentral", ColumnId = "GLAccount2_Id", PropertyType = "GLAccount")]
		public GLAccount GLAccountCentral
		{
			// Same type as GLAccountDefault but bound from GLAccount2_Id into its own cache, so
			// the two properties can hold different accounts.
			get { return Bind(ref this._gLAccountCentral, this.GLAccount2_Id); }
			set { Set(ref this._gLAccountCentral, value, (p) => this.GLAccount2_Id = p); }
		}

		/// <summary>
		/// PayCode 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "PayCode", ColumnId = "PayCode_Id", PropertyType = "PayCode")]
		public PayCode PayCode
		{
			get { return Bind(ref this._payCode, this.PayCode_Id); }
			set { Set(ref this._payCode, value, (p) => this.PayCode_Id = p); }
		}

		/// <summary>
		/// ThirdAccountGroup 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "ThirdAccountGroup", ColumnId = "ThirdAccountGroup_Id", PropertyType = "ThirdAccountGroup")]
		public ThirdAccountGroup ThirdAccountGroup
		{
			get { return Bind(ref this._thirdAccountGroup, this.ThirdAccountGroup_Id); }
			set { Set(ref this._thirdAccountGroup, value, (p) => this.ThirdAccountGroup_Id = p); }
		}

		/// <summary>
		/// Agent 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Agent", ColumnId = "Agent_Id", PropertyType = "Agent")]
		public Agent Agent
		{
			get { return Bind(ref this._agent, this.Agent_Id); }
			set { Set(ref this._agent, value, (p) => this.Agent_Id = p); }
		}

		/// <summary>
		/// WorkplaceWarehouse 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "WorkplaceWarehouse", ColumnId = "WorkplaceWarehouse_Id", PropertyType = "Warehouse")]
		public Warehouse WorkplaceWarehouse
		{
			// Bound from WorkplaceWarehouse_Id whatever the value of IsWorkplace.
			get { return Bind(ref this._workplaceWarehouse, this.WorkplaceWarehouse_Id); }
			set { Set(ref this._workplaceWarehouse, value, (p) => this.WorkplaceWarehouse_Id = p); }
		}

		/// <summary>
		/// DeliveryTerm 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "DeliveryTerm", ColumnId = "DeliveryTerm_Id", PropertyType = "DeliveryTerm")]
		public DeliveryTerm DeliveryTerm
		{
			// The trailing true matches the flag that the setter passes to Set.
			get { return Bind(ref this._deliveryTerm, this.DeliveryTerm_Id, true); }
			set { Set(ref this._deliveryTerm, value, (p) => this.DeliveryTerm_Id = p, true); }
		}

		/// <summary>
		/// PayTerm 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "PayTerm", ColumnId = "PayTerm_Id", PropertyType = "PayTerm")]
		public PayTerm PayTerm
		{
			get { return Bind(ref this._payTerm, this.PayTerm_Id, true); }
			set { Set(ref this._payTerm, value, (p) => this.PayTerm_Id = p, true); }
		}

		/// <summary>
		/// PayMode 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "PayMode", ColumnId = "PayMode_Id", PropertyType = "PayMode")]
		public PayMode PayMode
		{
			get { return Bind(ref this._payMode, this.PayMode_Id, true); }
			set { Set(ref this._payMode, value, (p) => this.PayMode_Id = p, true); }
		}

		/// <summary>
		/// GLTransactions 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "GLTransactions", IsList = true, PropertyType = "GLTrans", ReferenceColumn = "Supplier_Id", ColumnId = "Id")]
		public virtual IList<GLTrans> GLTransactions
		{
			// BindList receives the child column Supplier_Id and this object's Id, and keeps the
			// result in _gLTransactions.
			get { return BindList( ref this._gLTransactions, GLTrans.Names.Supplier_Id, Id, true); }
			// SetList receives the cache field by ref and the same true flag that the getter
			// passes to BindList, as every list setter here does.
			set { this.SetList(ref this._gLTransactions, value, true); }
		}

		/// <summary>
		/// Balances 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Balances", IsList = true, PropertyType = "SupplierBalance", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
		public virtual IList<SupplierBalance> Balances
		{
			// No book-year condition: every SupplierBalance whose Parent_Id equals this Id is in
			// scope, unlike BalancesCurrent.
			get { return BindList( ref this._balances, SupplierBalance.Names.Parent_Id, Id, true); }
			set { this.SetList(ref this._balances, value, true); }
		}

		/// <summary>
		/// BalancesCurrency 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "BalancesCurrency", IsList = true, PropertyType = "SupplierBalanceCurrency", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
		public virtual IList<SupplierBalanceCurrency> BalancesCurrency
		{
			get { return BindList( ref this._balancesCurrency, SupplierBalanceCurrency.Names.Parent_Id, Id, true); }
			set { this.SetList(ref this._balancesCurrency, value, true); }
		}

		/// <summary>
		/// TotalBalances 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "TotalBalances", IsList = true, PropertyType = "SupplierBalance_Tot", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
		public virtual IList<SupplierBalance_Tot> TotalBalances
		{
			get { return BindList( ref this._totalBalances, SupplierBalance_Tot.Names.Parent_Id, Id, true); }
			set { this.SetList(ref this._totalBalances, value, true); }
		}

		/// <summary>
		/// TotalBalancesCurrency 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "TotalBalancesCurrency", IsList = true, PropertyType = "SupplierBalance_TotCurrency", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
		public virtual IList<SupplierBalance_TotCurrency> TotalBalancesCurrency
		{
			get { return BindList( ref this._totalBalancesCurrency, SupplierBalance_TotCurrency.Names.Parent_Id, Id, true); }
			set { this.SetList(ref this._totalBalancesCurrency, value, true); }
		}

		/// <summary>
		/// CodaKeys [Coda] 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "CodaKeys", IsList = true, PropertyType = "CodaKey", ReferenceColumn = "Supplier_Id", ColumnId = "Id")]
		public virtual IList<CodaKey> CodaKeys
		{
			// Matched on CodaKey's Supplier_Id column rather than on a Parent_Id column.
			get { return BindList( ref this._codaKeys, CodaKey.Names.Supplier_Id, Id, true); }
			set { this.SetList(ref this._codaKeys, value, true); }
		}

		/// <summary>
		/// BalancesCurrent 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "BalancesCurrent", IsList = true, PropertyType = "SupplierBalance", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
		public virtual IList<SupplierBalance> BalancesCurrent
		{
			// Same child type and key as Balances, plus a condition that BookYear_Id equals
			// DataProviderUtilities.BookYear_Id, read when this getter runs. Example: with balance
			// rows for the current book year and for an earlier one, Balances covers both while
			// BalancesCurrent covers only the current year's row.
			get { return BindList( ref this._balancesCurrent, SupplierBalance.Names.Parent_Id, Id, new ConditionExpress(OperatorExpress.Eq, SupplierBalance.Names.BookYear_Id, DataProviderUtilities.BookYear_Id), true, string.Empty); }
			set { this.SetList(ref this._balancesCurrent, value, true); }
		}

		/// <summary>
		/// TotalBalancesCurrent 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "TotalBalancesCurrent", IsList = true, PropertyType = "SupplierBalance_Tot", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
		public virtual IList<SupplierBalance_Tot> TotalBalancesCurrent
		{
			// The same book-year condition as BalancesCurrent, applied to SupplierBalance_Tot rows
			// through their own BookYear_Id column.
			get { return BindList( ref this._totalBalancesCurrent, SupplierBalance_Tot.Names.Parent_Id, Id, new ConditionExpress(OperatorExpress.Eq, SupplierBalance_Tot.Names.BookYear_Id, DataProviderUtilities.BookYear_Id), true, string.Empty); }
			set { this.SetList(ref this._totalBalancesCurrent, value, true); }
		}

		/// <summary>
		/// DocumentHeaders 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "DocumentHeaders", IsList = true, PropertyType = "DocumentHeader", ReferenceColumn = "Supplier_Id", ColumnId = "Id")]
		public virtual IList<DocumentHeader> DocumentHeaders
		{
			// Document headers are matched on their Supplier_Id column against this Id.
			get { return BindList( ref this._documentHeaders, DocumentHeader.Names.Supplier_Id, Id, true); }
			set { this.SetList(ref this._documentHeaders, value, true); }
		}

		/// <summary>
		/// ItemPurchasePrices 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "ItemPurchasePrices", IsList = true, PropertyType = "ItemPurchasePrice", ReferenceColumn = "Supplier_Id", ColumnId = "Id")]
		public virtual IList<ItemPurchasePrice> ItemPurchasePrices
		{
			get { return BindList( ref this._itemPurchasePrices, ItemPurchasePrice.Names.Supplier_Id, Id, true); }
			set { this.SetList(ref this._itemPurchasePrices, value, true); }
		}

		/// <summary>
		/// Fee28150Collection 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Fee28150Collection", IsList = true, PropertyType = "Fee28150", ReferenceColumn = "Supplier_Id", ColumnId = "Id")]
		public virtual IList<Fee28150> Fee28150Collection
		{
			// Matches Fee28150 rows whose Supplier_Id equals this Id.
			get { return BindList( ref this._fee28150Collection, Fee28150.Names.Supplier_Id, Id, true); }
			set { this.SetList(ref this._fee28150Collection, value, true); }
		}

		/// <summary>
		/// Fee28150HeaderCollection 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Fee28150HeaderCollection", IsList = true, PropertyType = "Fee28150", ReferenceColumn = "Supplier_Id", ColumnId = "Id")]
		public virtual IList<Fee28150> Fee28150HeaderCollection
		{
			// Passes the same child type, column, key and flag to BindList as Fee28150Collection,
			// but caches in its own field.
			get { return BindList( ref this._fee28150HeaderCollection, Fee28150.Names.Supplier_Id, Id, true); }
			set { this.SetList(ref this._fee28150HeaderCollection, value, true); }
		}

		/// <summary>
		/// ItemBatchSerialCollection 
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "ItemBatchSerialCollection", IsList = true, PropertyType = "ItemBatchSerial", ReferenceColumn = "Supplier_Id", ColumnId = "Id")]
		public virtual IList<ItemBatchSerial> ItemBatchSerialCollection
		{
			// Batch and serial rows are matched on their Supplier_Id column, like the other
			// supplier-keyed lists.
			get { return BindList( ref this._itemBatchSerialCollection, ItemBatchSerial.Names.Supplier_Id, Id, true); }
			set { this.SetList(ref this._itemBatchSerialCollection, value, true); }
		}
		/// <summary>
		/// Gets a dictionnary with the path and the returned name describing the current instance of the class
		/// </summary>
		public override IDictionary<String, String> GetSubCodes()
		{
			// Builds one SubPropertyInfo for each referenced object whose code describes this
			// supplier, then hands the list and this Id to GetSubCode. Eleven references are
			// listed; DeliveryTerm, PayTerm and PayMode are not.
			var subPropertyInfos = new List<SubPropertyInfo>();
			var item = new SubPropertyInfo();

			// FieldReturn names the column read from the target, PropertyReferenceFrom the key
			// column on this supplier, and PropertyReferenceTo the target's key column, which is
			// Id in all eleven entries.
			item.FieldReturn = Folder.Names.Code;
			item.ObjectPropertyType = typeof(Folder);
			item.PropertyReferenceFrom = Names.Folder_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "Folder";
			subPropertyInfos.Add(item);
			// A new SubPropertyInfo is created after each Add because the list holds the object
			// itself; reusing one instance would leave every entry with the last values written.
			item = new SubPropertyInfo();

			// Third is the only reference that also appears in GetMappings and MandatoryField.
			item.FieldReturn = Third.Names.Code;
			item.ObjectPropertyType = typeof(Third);
			item.PropertyReferenceFrom = Names.Third_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "Third";
			subPropertyInfos.Add(item);
			item = new SubPropertyInfo();

			item.FieldReturn = Obdalin.CYTELIO.OM.Accounting.Vat.Names.Code;
			item.ObjectPropertyType = typeof(VatAccount);
			item.PropertyReferenceFrom = Names.Vat_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "Vat";
			subPropertyInfos.Add(item);
			item = new SubPropertyInfo();

			// The code column name comes from FolderCategory.Names while the target type is
			// SupplierCategory; only the string is used here.
			item.FieldReturn = FolderCategory.Names.Code;
			item.ObjectPropertyType = typeof(SupplierCategory);
			item.PropertyReferenceFrom = Names.SupplierCategory_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "SupplierCategory";
			subPropertyInfos.Add(item);
			item = new SubPropertyInfo();

			// The code column name comes from Template.Names, with GLTemplate as the target type.
			item.FieldReturn = Obdalin.CYTELIO.OM.Accounting.Template.Names.Code;
			item.ObjectPropertyType = typeof(GLTemplate);
			item.PropertyReferenceFrom = Names.GLTemplate_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "GLTemplate";
			subPropertyInfos.Add(item);
			item = new SubPropertyInfo();

			// The two GL account entries share their type and code column and differ only in the
			// key column and the property name.
			item.FieldReturn = BaseGLAccount.Names.Code;
			item.ObjectPropertyType = typeof(GLAccount);
			item.PropertyReferenceFrom = Names.GLAccount_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "GLAccountDefault";
			subPropertyInfos.Add(item);
			item = new SubPropertyInfo();

			item.FieldReturn = BaseGLAccount.Names.Code;
			item.ObjectPropertyType = typeof(GLAccount);
			item.PropertyReferenceFrom = Names.GLAccount2_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "GLAccountCentral";
			subPropertyInfos.Add(item);
			item = new SubPropertyInfo();

			item.FieldReturn = PayCode.Names.Code;
			item.ObjectPropertyType = typeof(PayCode);
			item.PropertyReferenceFrom = Names.PayCode_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "PayCode";
			subPropertyInfos.Add(item);
			item = new SubPropertyInfo();

			item.FieldReturn = ThirdAccountGroup.Names.Code;
			item.ObjectPropertyType = typeof(ThirdAccountGroup);
			item.PropertyReferenceFrom = Names.ThirdAccountGroup_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "ThirdAccountGroup";
			subPropertyInfos.Add(item);
			item = new SubPropertyInfo();

			item.FieldReturn = Obdalin.CYTELIO.OM.Logistics.Agent.Names.Code;
			item.ObjectPropertyType = typeof(Agent);
			item.PropertyReferenceFrom = Names.Agent_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "Agent";
			subPropertyInfos.Add(item);
			item = new SubPropertyInfo();

			// The last entry; unlike the others, it is added without a new SubPropertyInfo being
			// created afterwards, since no further entry follows.
			item.FieldReturn = Obdalin.CYTELIO.OM.Logistics.Warehouse.Names.Code;
			item.ObjectPropertyType = typeof(Warehouse);
			item.PropertyReferenceFrom = Names.WorkplaceWarehouse_Id;
			item.PropertyReferenceTo = "Id";
			item.PropertyName = "WorkplaceWarehouse";
			subPropertyInfos.Add(item);

			// Supplier is given as the type argument and this Id as the key, so the dictionary
			// returned is whatever GetSubCode builds for that pair.
			return GetSubCode<Supplier>(this.Id, subPropertyInfos);
		}
	}
	// End of class BaseSupplier

}
// End of namespace Obdalin.CYTELIO.OM
