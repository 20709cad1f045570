using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{ 
    
	#region BaseGLAccount
	/// <summary>
	/// Object that represents the 'GLAccount' table
	/// </summary>
	public abstract class BaseGLAccount : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, IHasLock, ILocalized, IComponent, ILocReporting, ILocalizable
	{
	
		#region Public properties and constructor
		#region Version
		private int _version;

		/// <summary> Gets or sets the Version </summary>
		public virtual int Version
		{
			get { return _version; }
			set
			{	
                // Version, like every scalar field below, goes through SetProperty with its Names
                // constant. The name passed must stay equal to the one the data layer maps.
                this.SetProperty(ref _version, Names.Version, value);
			}
		}
		#endregion

		#region Modified
		private DateTime? _modified;

		/// <summary> Gets or sets the Modified </summary>
		public virtual DateTime? Modified
		{
			get { return _modified; }
			set
			{	
                this.SetProperty(ref _modified, Names.Modified, value);
			}
		}
		#endregion

		#region ModifiedBy
		private Guid _modifiedBy;

		/// <summary> Gets or sets the ModifiedBy </summary>
		public virtual Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set
			{	
                this.SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}
		#endregion

		#region Created
		private DateTime? _created;

		/// <summary> Gets or sets the Created </summary>
		public virtual DateTime? Created
		{
			get { return _created; }
			set
			{	
                this.SetProperty(ref _created, Names.Created, value);
			}
		}
		#endregion

		#region CreatedBy
		private Guid _createdBy;

		/// <summary> Gets or sets the CreatedBy </summary>
		public virtual Guid CreatedBy
		{
			get { return _createdBy; }
			set
			{	
                this.SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}
		#endregion

		#region Folder_Id
		private Guid _folder_Id;

		/// <summary> Gets or sets the Folder_Id </summary>
		public virtual Guid Folder_Id
		{
			get
            {
                // A Folder object already assigned wins over the raw id. Once _folder is set,
                // reading Folder_Id returns _folder.Id even if _folder_Id holds another value.
                // With no folder object, the stored id is returned, which is Guid.Empty if the id
                // was never set.
                return _folder?.Id ?? _folder_Id;
            }
			// The setter is internal so that outside callers change the folder only through the
			// Folder reference. That reference writes the id back through this setter.
			internal set
			{	
                this.SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
		#endregion

		#region Title_Id
		private Guid _title_Id;

		/// <summary> Gets or sets the Title_Id </summary>
		public virtual Guid Title_Id
		{
			get { return _title_Id; }
			set
			{	
                this.SetProperty(ref _title_Id, Names.Title_Id, value);
			}
		}
		#endregion

		#region GLCategory_Id
		private Guid _gLCategory_Id;

		/// <summary> Gets or sets the GLCategory_Id </summary>
		public virtual Guid GLCategory_Id
		{
			get { return _gLCategory_Id; }
			set
			{	
                this.SetProperty(ref _gLCategory_Id, Names.GLCategory_Id, value);
			}
		}
		#endregion

		#region Vat_Id
		private Guid _vat_Id;

		/// <summary> Gets or sets the Vat_Id </summary>
		public virtual Guid Vat_Id
		{
			get { return _vat_Id; }
			set
			{	
                this.SetProperty(ref _vat_Id, Names.Vat_Id, value);
			}
		}
		#endregion

		#region CentralAccountType_Id
		private Guid _centralAccountType_Id;

		/// <summary> Gets or sets the CentralAccountType_Id </summary>
		public virtual Guid CentralAccountType_Id
		{
			get { return _centralAccountType_Id; }
			set
			{	
                this.SetProperty(ref _centralAccountType_Id, Names.CentralAccountType_Id, value);
			}
		}
		#endregion

		#region Currency_Id
		private Guid _currency_Id;

		/// <summary> Gets or sets the Currency_Id </summary>
		public virtual Guid Currency_Id
		{
			get { return _currency_Id; }
			set
			{	
                this.SetProperty(ref _currency_Id, Names.Currency_Id, value);
			}
		}
		#endregion

		#region GLAccount_Id
		private Guid _gLAccount_Id;

		/// <summary> Gets or sets the GLAccount_Id </summary>
		public virtual Guid GLAccount_Id
		{
			get { return _gLAccount_Id; }
			set
			{	
                this.SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value);
			}
		}
		#endregion

		#region GLAccount2_Id
		private Guid _gLAccount2_Id;

		/// <summary> Gets or sets the GLAccount2_Id </summary>
		public virtual Guid GLAccount2_Id
		{
			get { return _gLAccount2_Id; }
			set
			{	
                this.SetProperty(ref _gLAccount2_Id, Names.GLAccount2_Id, value);
			}
		}
		#endregion

		#region GLAccount3_Id
		private Guid _gLAccount3_Id;

		/// <summary> Gets or sets the GLAccount3_Id </summary>
		public virtual Guid GLAccount3_Id
		{
			get { return _gLAccount3_Id; }
			set
			{	
                this.SetProperty(ref _gLAccount3_Id, Names.GLAccount3_Id, value);
			}
		}
		#endregion

		#region GLAccount4_Id
		private Guid _gLAccount4_Id;

		/// <summary> Gets or sets the GLAccount4_Id </summary>
		public virtual Guid GLAccount4_Id
		{
			get { return _gLAccount4_Id; }
			set
			{	
                this.SetProperty(ref _gLAccount4_Id, Names.GLAccount4_Id, value);
			}
		}
		#endregion

		#region Name
		private string _name;

		/// <summary> Gets or sets the Name </summary>
		public virtual string Name
		{
			get { return _name; }
			set
			{	
                this.SetProperty(ref _name, Names.Name, value);
			}
		}
		#endregion

		#region Code
		private string _code;

		/// <summary> Gets or sets the Code </summary>
		public virtual string Code
		{
			get { return _code; }
			set
			{	
                this.SetProperty(ref _code, Names.Code, value);
			}
		}
		#endregion

		#region Type
		/// <summary>
		/// The stored column is AccountType, per RealNameInDB. Names.Type returns that same column
		/// name, so change notifications use the database name rather than the property name.
		/// </summary>
		private GLAccountType _type;

		/// <summary> Gets or sets the Type </summary>
		[RealNameInDB(Name = "AccountType")]
		public virtual GLAccountType Type
		{
			get { return _type; }
			set
			{	
                this.SetProperty(ref _type, Names.Type, value);
			}
		}
		#endregion

		#region Side
		/// <summary>
		/// The stored column is AccountSide, per RealNameInDB. Names.Side returns that same name.
		/// </summary>
		private GLAccountSide _side;

		/// <summary> Gets or sets the Side </summary>
		[RealNameInDB(Name = "AccountSide")]
		public virtual GLAccountSide Side
		{
			get { return _side; }
			set
			{	
                this.SetProperty(ref _side, Names.Side, value);
			}
		}
		#endregion

		#region IsToMatch
		private bool _isToMatch;

		/// <summary> Gets or sets the IsToMatch </summary>
		public virtual bool IsToMatch
		{
			get { return _isToMatch; }
			set
			{	
                this.SetProperty(ref _isToMatch, Names.IsToMatch, value);
			}
		}
		#endregion

		#region IsLocked
		private bool _isLocked;

		/// <summary> Gets or sets the IsLocked </summary>
		public virtual bool IsLocked
		{
			get { return _isLocked; }
			set
			{	
                this.SetProperty(ref _isLocked, Names.IsLocked, value);
			}
		}
		#endregion

		#region IsPrintSum
		private bool _isPrintSum;

		/// <summary> Gets or sets the IsPrintSum </summary>
		public virtual bool IsPrintSum
		{
			get { return _isPrintSum; }
			set
			{	
                this.SetProperty(ref _isPrintSum, Names.IsPrintSum, value);
			}
		}
		#endregion

		#region IsTitle
		private bool _isTitle;

		/// <summary> Gets or sets the IsTitle </summary>
		public virtual bool IsTitle
		{
			get { return _isTitle; }
			set
			{	
                this.SetProperty(ref _isTitle, Names.IsTitle, value);
			}
		}
		#endregion

		#region IsResultAccount
		private bool _isResultAccount;

		/// <summary> Gets or sets the IsResultAccount </summary>
		public virtual bool IsResultAccount
		{
			get { return _isResultAccount; }
			set
			{	
                this.SetProperty(ref _isResultAccount, Names.IsResultAccount, value);
			}
		}
		#endregion

		#region IsDisallowedExpense
		private bool _isDisallowedExpense;

		/// <summary> Gets or sets the IsDisallowedExpense </summary>
		public virtual bool IsDisallowedExpense
		{
			get { return _isDisallowedExpense; }
			set
			{	
                this.SetProperty(ref _isDisallowedExpense, Names.IsDisallowedExpense, value);
			}
		}
		#endregion

		#region IsHidden
		private bool _isHidden;

		/// <summary> Gets or sets the IsHidden </summary>
		public virtual bool IsHidden
		{
			get { return _isHidden; }
			set
			{	
                this.SetProperty(ref _isHidden, Names.IsHidden, value);
			}
		}
		#endregion

		#region MemoType
		private MemoType _memoType;

		/// <summary> Gets or sets the MemoType </summary>
		public virtual MemoType MemoType
		{
			get { return _memoType; }
			set
			{	
                this.SetProperty(ref _memoType, Names.MemoType, value);
			}
		}
		#endregion

		#region Memo
		private string _memo;

		/// <summary> Gets or sets the Memo </summary>
		public virtual string Memo
		{
			get { return _memo; }
			set
			{	
                this.SetProperty(ref _memo, Names.Memo, value);
			}
		}
		#endregion

		#region DeductibilityRate_Id
		private Guid _deductibilityRate_Id;

		/// <summary> Gets or sets the DeductibilityRate_Id </summary>
		public virtual Guid DeductibilityRate_Id
		{
			get { return _deductibilityRate_Id; }
			set
			{	
                this.SetProperty(ref _deductibilityRate_Id, Names.DeductibilityRate_Id, value);
			}
		}
		#endregion

		#region Localized
        /// <summary> Gets a list of localized properties </summary>
		public virtual string[] LocalizedProperties
        {
            get
            {
                // This lists the properties that have translations. Only Name is localized.
                return new string[] {Names.Name };
            }
        }

        /// <summary> Gets a list of localized columns </summary>
        public virtual string[] LocalizedColumns
        {
            get
            {
                // This is the column-side counterpart of LocalizedProperties and uses LocData's
                // column name. Each call returns a new array.
                return new string[] { LocData.Names.Name };
            }
        }

        #endregion
		#region NameLocalized
        /// <summary> Gets Localized Value for Name in the current application language </summary>
		[DbIgnore]
        public string NameLocalized
        {
            get
            {
                // The untranslated Name is passed along with the key for the localized lookup.
                return this.GetLocalizedValue(Names.Name, Name);
            }
        }
        #endregion

        /// <summary> Gets or sets the List of Mandatory fields. Each entry defines a name and type of the field that needs to be non-empty when saving/inserting the row. </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Code is the only field that must be non-empty on save or insert. A new list is
                // built on every read, so changes made to the returned list are not kept.
                return new List<MandatoryField>() { new MandatoryField(Names.Code, typeof(String), "") }; 
            } 
        }

       

        #endregion
		#region References

        #region Folder
		private Folder _folder;

        /// <summary> Gets the Folder object with Folder_Id as Id </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                return _folder ?? Bind(ref _folder, _folder_Id);
            }
            internal set
            {
                // This keeps the object and the id in step. Set stores the object and then writes
                // its id into Folder_Id through the lambda.
                Set(ref _folder, value, p => Folder_Id = p, false, Names.Folder);
            }
        }
		#endregion
        #region Category
        private GLCategory _category;
        /// <summary> Gets the GLCategory object with GLCategory_Id as Id </summary>
        [ObdaLinSerializeCustomDisplay(Name = "Category", ReferenceField = "GLCategory_Id")]
        [DbIgnore]
        [MetaInfo(PropertyName = "Category", ColumnId = "GLCategory_Id", PropertyType = "GLCategory")]
        public GLCategory Category
		{
			get
			{
				// The category loads lazily from GLCategory_Id and is cached in _category. The
				// reference flag is false here, while every list property passes true.
				return Bind<GLCategory>(ref _category, GLCategory_Id, false, Names.Category);
			}
			set
			{
				// Assigning a category also rewrites GLCategory_Id through the lambda, so the id
				// and the object cannot drift apart after a set.
				Set(ref _category, value, p => GLCategory_Id = p, false, Names.Category);
			}
		}
		#endregion
        #region Vat
        private VatAccount _vat;
        /// <summary> Gets the VatAccount object with Vat_Id as Id </summary>
        [ObdaLinSerializeCustomDisplay(Name = "Vat", ReferenceField = "Vat_Id")]
        [DbIgnore]
        [MetaInfo(PropertyName = "Vat", ColumnId = "Vat_Id", PropertyType = "VatAccount")]
        public VatAccount Vat
		{
			get
			{
				// The VAT account loads lazily from Vat_Id and is cached in _vat.
				return Bind<VatAccount>(ref _vat, Vat_Id, false, Names.Vat);
			}
			set
			{
				// Setting the VAT object also updates Vat_Id.
				Set(ref _vat, value, p => Vat_Id = p, false, Names.Vat);
			}
		}
		#endregion
        #region DefaultCentralAccountType
        private CentralAccountType _defaultCentralAccountType;
        /// <summary> Gets the CentralAccountType object with CentralAccountType_Id as Id </summary>
        [ObdaLinSerializeCustomDisplay(Name = "DefaultCentralAccountType", ReferenceField = "CentralAccountType_Id")]
        [DbIgnore]
        [MetaInfo(PropertyName = "DefaultCentralAccountType", ColumnId = "CentralAccountType_Id", PropertyType = "CentralAccountType")]
        public CentralAccountType DefaultCentralAccountType
		{
			get
			{
				// The type loads from CentralAccountType_Id. It is a single default and is
				// separate from the CentralAccountTypes link list further down.
				return Bind<CentralAccountType>(ref _defaultCentralAccountType, CentralAccountType_Id, false, Names.DefaultCentralAccountType);
			}
			set
			{
				Set(ref _defaultCentralAccountType, value, p => CentralAccountType_Id = p, false, Names.DefaultCentralAccountType);
			}
		}
		#endregion
        #region Currency
        private Currency _currency;
        /// <summary> Gets the Currency object with Currency_Id as Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
        public Currency Currency
		{
			get
			{
				// The currency loads lazily from Currency_Id and is cached in _currency.
				return Bind<Currency>(ref _currency, Currency_Id, false, Names.Currency);
			}
			set
			{
				Set(ref _currency, value, p => Currency_Id = p, false, Names.Currency);
			}
		}
		#endregion
        #region GLAccountInternalBalanceDB
        private GLAccount _gLAccountInternalBalanceDB;
        /// <summary> Gets the GLAccount object with GLAccount_Id as Id </summary>
        [ObdaLinSerializeCustomDisplay(Name = "GLAccountInternalBalanceDB", ReferenceField = "GLAccount_Id")]
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccountInternalBalanceDB", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccountInternalBalanceDB
		{
			get
			{
				// This points to another GLAccount row through GLAccount_Id. The same pattern
				// repeats for GLAccount2_Id, GLAccount3_Id and GLAccount4_Id, each feeding its own
				// property and cache field.
				return Bind<GLAccount>(ref _gLAccountInternalBalanceDB, GLAccount_Id, false, Names.GLAccountInternalBalanceDB);
			}
			set
			{
				Set(ref _gLAccountInternalBalanceDB, value, p => GLAccount_Id = p, false, Names.GLAccountInternalBalanceDB);
			}
		}
		#endregion
        #region GLAccountInternalBalanceCD
        private GLAccount _gLAccountInternalBalanceCD;
        /// <summary> Gets the GLAccount object with GLAccount2_Id as Id </summary>
        [ObdaLinSerializeCustomDisplay(Name = "GLAccountInternalBalanceCD", ReferenceField = "GLAccount2_Id")]
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccountInternalBalanceCD", ColumnId = "GLAccount2_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccountInternalBalanceCD
		{
			get
			{
				// This reads through GLAccount2_Id. Swapping the id columns between the four
				// GLAccount references would silently move the counterpart accounts.
				return Bind<GLAccount>(ref _gLAccountInternalBalanceCD, GLAccount2_Id, false, Names.GLAccountInternalBalanceCD);
			}
			set
			{
				Set(ref _gLAccountInternalBalanceCD, value, p => GLAccount2_Id = p, false, Names.GLAccountInternalBalanceCD);
			}
		}
		#endregion
        #region GLAccountOfficialBalanceDB
        private GLAccount _gLAccountOfficialBalanceDB;
        /// <summary> Gets the GLAccount object with GLAccount3_Id as Id </summary>
        [ObdaLinSerializeCustomDisplay(Name = "GLAccountOfficialBalanceDB", ReferenceField = "GLAccount3_Id")]
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccountOfficialBalanceDB", ColumnId = "GLAccount3_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccountOfficialBalanceDB
		{
			get
			{
				// This reads through GLAccount3_Id.
				return Bind<GLAccount>(ref _gLAccountOfficialBalanceDB, GLAccount3_Id, false, Names.GLAccountOfficialBalanceDB);
			}
			set
			{
				Set(ref _gLAccountOfficialBalanceDB, value, p => GLAccount3_Id = p, false, Names.GLAccountOfficialBalanceDB);
			}
		}
		#endregion
        #region GLAccountOfficialBalanceCD
        private GLAccount _gLAccountOfficialBalanceCD;
        /// <summary> Gets the GLAccount object with GLAccount4_Id as Id </summary>
        [ObdaLinSerializeCustomDisplay(Name = "GLAccountOfficialBalanceCD", ReferenceField = "GLAccount4_Id")]
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccountOfficialBalanceCD", ColumnId = "GLAccount4_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccountOfficialBalanceCD
		{
			get
			{
				// This reads through GLAccount4_Id.
				return Bind<GLAccount>(ref _gLAccountOfficialBalanceCD, GLAccount4_Id, false, Names.GLAccountOfficialBalanceCD);
			}
			set
			{
				Set(ref _gLAccountOfficialBalanceCD, value, p => GLAccount4_Id = p, false, Names.GLAccountOfficialBalanceCD);
			}
		}
		#endregion
        #region DeductibilityRate
        private DeductibilityRate _deductibilityRate;
        /// <summary> Gets the DeductibilityRate object with DeductibilityRate_Id as Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "DeductibilityRate", ColumnId = "DeductibilityRate_Id", PropertyType = "DeductibilityRate")]
        public DeductibilityRate DeductibilityRate
		{
			get
			{
				// The rate loads lazily from DeductibilityRate_Id and is cached in
				// _deductibilityRate.
				return Bind<DeductibilityRate>(ref _deductibilityRate, DeductibilityRate_Id, false, Names.DeductibilityRate);
			}
			set
			{
				Set(ref _deductibilityRate, value, p => DeductibilityRate_Id = p, false, Names.DeductibilityRate);
			}
		}
		#endregion


		#endregion
		#region Lists

        #region GLTransactions

		private IList<GLTrans> _gLTransactions;
        /// <summary> Gets the list of GLTrans objects with GLTrans.GLAccount_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLTransactions", IsList = true, PropertyType = "GLTrans", ReferenceColumn = "GLAccount_Id", ColumnId = "Id")]
        public virtual IList<GLTrans> GLTransactions
		{ 
			get 
            { 
                // Rows are selected where GLTrans.GLAccount_Id equals this account's Id. The
                // result is cached in _gLTransactions after the first bind.
                return BindList<GLTrans>(ref _gLTransactions, GLTrans.Names.GLAccount_Id, Id, true, null, Names.GLTransactions); 
            }
			set 
            { 
                // Assigning replaces the cached list, and the change is reported under
                // Names.GLTransactions.
                SetList(ref _gLTransactions, value, true, Names.GLTransactions); 
            }
		}
		#endregion
        #region BankAccounts

		private IList<BankAccount> _bankAccounts;
        /// <summary> Gets the list of BankAccount objects with BankAccount.GLAccount_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "BankAccounts", IsList = true, PropertyType = "BankAccount", ReferenceColumn = "GLAccount_Id", ColumnId = "Id")]
        public virtual IList<BankAccount> BankAccounts
		{ 
			get 
            { 
                return BindList<BankAccount>(ref _bankAccounts, BankAccount.Names.GLAccount_Id, Id, true, null, Names.BankAccounts); 
            }
			set 
            { 
                SetList(ref _bankAccounts, value, true, Names.BankAccounts); 
            }
		}
		#endregion
        #region CodaKeys

		private IList<CodaKey> _codaKeys;
        /// <summary> Gets the list of CodaKey objects with CodaKey.GLAccount_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "CodaKeys", IsList = true, PropertyType = "CodaKey", ReferenceColumn = "GLAccount_Id", ColumnId = "Id")]
        public virtual IList<CodaKey> CodaKeys
		{ 
			get 
            { 
                return BindList<CodaKey>(ref _codaKeys, CodaKey.Names.GLAccount_Id, Id, true, null, Names.CodaKeys); 
            }
			set 
            { 
                SetList(ref _codaKeys, value, true, Names.CodaKeys); 
            }
		}
		#endregion
        #region CodaOperations

		private IList<CodaOperation> _codaOperations;
        /// <summary> Gets the list of CodaOperation objects with CodaOperation.GLAccount_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "CodaOperations", IsList = true, PropertyType = "CodaOperation", ReferenceColumn = "GLAccount_Id", ColumnId = "Id")]
        public virtual IList<CodaOperation> CodaOperations
		{ 
			get 
            { 
                return BindList<CodaOperation>(ref _codaOperations, CodaOperation.Names.GLAccount_Id, Id, true, null, Names.CodaOperations); 
            }
			set 
            { 
                SetList(ref _codaOperations, value, true, Names.CodaOperations); 
            }
		}
		#endregion
        #region GrossToPayCodaCards

		private IList<CodaCard> _grossToPayCodaCards;
        /// <summary> Gets the list of CodaCard objects with CodaCard.GLAccount_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GrossToPayCodaCards", IsList = true, PropertyType = "CodaCard", ReferenceColumn = "GLAccount_Id", ColumnId = "Id")]
        public virtual IList<CodaCard> GrossToPayCodaCards
		{ 
			get 
            { 
                // GrossToPayCodaCards and CommissionCodaCards both hold CodaCard rows. They differ
                // only in the foreign key: this one uses GLAccount_Id, the commission list uses
                // GLAccount2_Id.
                return BindList<CodaCard>(ref _grossToPayCodaCards, CodaCard.Names.GLAccount_Id, Id, true, null, Names.GrossToPayCodaCards); 
            }
			set 
            { 
                SetList(ref _grossToPayCodaCards, value, true, Names.GrossToPayCodaCards); 
            }
		}
		#endregion
        #region CommissionCodaCards

		private IList<CodaCard> _commissionCodaCards;
        /// <summary> Gets the list of CodaCard objects with CodaCard.GLAccount2_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "CommissionCodaCards", IsList = true, PropertyType = "CodaCard", ReferenceColumn = "GLAccount2_Id", ColumnId = "Id")]
        public virtual IList<CodaCard> CommissionCodaCards
		{ 
			get 
            { 
                // This matches on CodaCard.GLAccount2_Id, not GLAccount_Id.
                return BindList<CodaCard>(ref _commissionCodaCards, CodaCard.Names.GLAccount2_Id, Id, true, null, Names.CommissionCodaCards); 
            }
			set 
            { 
                SetList(ref _commissionCodaCards, value, true, Names.CommissionCodaCards); 
            }
		}
		#endregion
        #region Balances

		private IList<GLAccountBalance> _balances;
        /// <summary> Gets the list of GLAccountBalance objects with GLAccountBalance.Parent_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Balances", IsList = true, PropertyType = "GLAccountBalance", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
        public virtual IList<GLAccountBalance> Balances
		{ 
			get 
            { 
                // The balance tables link back through Parent_Id rather than a GLAccount_Id
                // column.
                return BindList<GLAccountBalance>(ref _balances, GLAccountBalance.Names.Parent_Id, Id, true, null, Names.Balances); 
            }
			set 
            { 
                SetList(ref _balances, value, true, Names.Balances); 
            }
		}
		#endregion
        #region BalancesCurrency

		private IList<GLAccountBalanceCurrency> _balancesCurrency;
        /// <summary> Gets the list of GLAccountBalanceCurrency objects with GLAccountBalanceCurrency.Parent_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "BalancesCurrency", IsList = true, PropertyType = "GLAccountBalanceCurrency", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
        public virtual IList<GLAccountBalanceCurrency> BalancesCurrency
		{ 
			get 
            { 
                return BindList<GLAccountBalanceCurrency>(ref _balancesCurrency, GLAccountBalanceCurrency.Names.Parent_Id, Id, true, null, Names.BalancesCurrency); 
            }
			set 
            { 
                SetList(ref _balancesCurrency, value, true, Names.BalancesCurrency); 
            }
		}
		#endregion
        #region TotalBalances

		private IList<GLAccountBalance_Tot> _totalBalances;
        /// <summary> Gets the list of GLAccountBalance_Tot objects with GLAccountBalance_Tot.Parent_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "TotalBalances", IsList = true, PropertyType = "GLAccountBalance_Tot", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
        public virtual IList<GLAccountBalance_Tot> TotalBalances
		{ 
			get 
            { 
                return BindList<GLAccountBalance_Tot>(ref _totalBalances, GLAccountBalance_Tot.Names.Parent_Id, Id, true, null, Names.TotalBalances); 
            }
			set 
            { 
                SetList(ref _totalBalances, value, true, Names.TotalBalances); 
            }
		}
		#endregion
        #region TotalBalancesCurrency

		private IList<GLAccountBalance_TotCurrency> _totalBalancesCurrency;
        /// <summary> Gets the list of GLAccountBalance_TotCurrency objects with GLAccountBalance_TotCurrency.Parent_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "TotalBalancesCurrency", IsList = true, PropertyType = "GLAccountBalance_TotCurrency", ReferenceColumn = "Parent_Id", ColumnId = "Id")]
        public virtual IList<GLAccountBalance_TotCurrency> TotalBalancesCurrency
		{ 
			get 
            { 
                return BindList<GLAccountBalance_TotCurrency>(ref _totalBalancesCurrency, GLAccountBalance_TotCurrency.Names.Parent_Id, Id, true, null, Names.TotalBalancesCurrency); 
            }
			set 
            { 
                SetList(ref _totalBalancesCurrency, value, true, Names.TotalBalancesCurrency); 
            }
		}
		#endregion
        #region GLAccountALDimensions

		private IList<GLAccountALDimension> _gLAccountALDimensions;
        /// <summary> Gets the list of GLAccountALDimension objects with GLAccountALDimension.GLAccount_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccountALDimensions", IsList = true, PropertyType = "GLAccountALDimension", ReferenceColumn = "GLAccount_Id", ColumnId = "Id")]
        public virtual IList<GLAccountALDimension> GLAccountALDimensions
		{ 
			get 
            { 
                return BindList<GLAccountALDimension>(ref _gLAccountALDimensions, GLAccountALDimension.Names.GLAccount_Id, Id, true, null, Names.GLAccountALDimensions); 
            }
			set 
            { 
                SetList(ref _gLAccountALDimensions, value, true, Names.GLAccountALDimensions); 
            }
		}
		#endregion
        #region GLAccountDisallowedExpenses

		private IList<GLAccount_DisallowedExpense> _gLAccountDisallowedExpenses;
        /// <summary> Gets the list of GLAccount_DisallowedExpense objects with GLAccount_DisallowedExpense.GLAccount_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccountDisallowedExpenses", IsList = true, PropertyType = "GLAccount_DisallowedExpense", ReferenceColumn = "GLAccount_Id", ColumnId = "Id")]
        public virtual IList<GLAccount_DisallowedExpense> GLAccountDisallowedExpenses
		{ 
			get 
            { 
                return BindList<GLAccount_DisallowedExpense>(ref _gLAccountDisallowedExpenses, GLAccount_DisallowedExpense.Names.GLAccount_Id, Id, true, null, Names.GLAccountDisallowedExpenses); 
            }
			set 
            { 
                SetList(ref _gLAccountDisallowedExpenses, value, true, Names.GLAccountDisallowedExpenses); 
            }
		}
		#endregion
        #region NamesCurrent

		private IList<GLAccount_Name> _namesCurrent;
        /// <summary> Gets the list of GLAccount_Name objects with GLAccount_Name.GLAccount_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "NamesCurrent", IsList = true, PropertyType = "GLAccount_Name", ReferenceColumn = "GLAccount_Id", ColumnId = "Id")]
        public virtual IList<GLAccount_Name> NamesCurrent
		{ 
			get 
            { 
                return BindList<GLAccount_Name>(ref _namesCurrent, GLAccount_Name.Names.GLAccount_Id, Id, true, null, Names.NamesCurrent); 
            }
			set 
            { 
                SetList(ref _namesCurrent, value, true, Names.NamesCurrent); 
            }
		}
		#endregion
        #region BookYears

		private IList<BookYear> _bookYears;
        /// <summary> Gets the list of BookYear objects from the GLAccount_BookYear with BookYear_Id to Id and with GLAccount_Id to Id </summary>
		[DbIgnore]
        [MetaInfo(IsList = true, PropertyType = "BookYear", MiddleType = "Obdalin.CYTELIO.OM.Accounting.GLAccount_BookYear", LinkColumn = "BookYear_Id", MainColumn = "GLAccount_Id", MainId = "Id")]
        public virtual IList<BookYear> BookYears
		{
			get
            {
                // This is a many-to-many read through the GLAccount_BookYear link table. Link rows
                // are matched on GLAccount_Id = Id, and their BookYear_Id values select the
                // BookYear rows.
                return BindList<BookYear>(ref _bookYears, typeof(GLAccount_BookYear), GLAccount_BookYear.Names.BookYear_Id, GLAccount_BookYear.Names.GLAccount_Id, Id, true, propertyName: Names.BookYears);
			}
			set
            {
                SetList(ref _bookYears, value, true, Names.BookYears);
			}
		}
        #endregion
        #region CentralAccountTypes

        private IList<CentralAccountType> _centralAccountTypes;
        /// <summary> Gets the list of CentralAccountType objects from the GLAccount_CentralAccountType with CentralAccountType_Id to Id and with GLAccount_Id to Id </summary>
        [DbIgnore]
        [MetaInfo(IsList = true, PropertyType = "CentralAccountType", MiddleType = "Obdalin.CYTELIO.OM.Accounting.GLAccount_CentralAccountType", LinkColumn = "CentralAccountType_Id", MainColumn = "GLAccount_Id", MainId = "Id")]
        public virtual IList<CentralAccountType> CentralAccountTypes
		{
			get
            {
                // This is a many-to-many read through GLAccount_CentralAccountType. It is
                // independent of the single DefaultCentralAccountType reference.
                return BindList<CentralAccountType>(ref _centralAccountTypes, typeof(GLAccount_CentralAccountType), GLAccount_CentralAccountType.Names.CentralAccountType_Id, GLAccount_CentralAccountType.Names.GLAccount_Id, Id, true, propertyName: Names.CentralAccountTypes);
			}
			set
            {
                SetList(ref _centralAccountTypes, value, true, Names.CentralAccountTypes);
			}
		}
		#endregion
		#endregion

        #region GetSubCode

        /// <summary>
        /// This builds one SubPropertyInfo per single-object reference. Each entry says which
        /// foreign-key column on this row points to which type's Id, and which field to return from
        /// it. The list is then resolved for this account's Id. For example, Currency_Id leads to
        /// Currency.Id, which returns Currency.Code under the key "Currency".
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var col = new List<SubPropertyInfo>();

            
            var folder = new SubPropertyInfo();
            // Each entry returns the Code of the referenced row, not its Id.
            folder.FieldReturn = Folder.Names.Code;
            folder.ObjectPropertyType = typeof(Folder);
            folder.PropertyReferenceFrom = BaseGLAccount.Names.Folder_Id;
            // Every target is matched on its "Id" column.
            folder.PropertyReferenceTo = "Id";
            // PropertyName matches the reference property's name and its Names constant.
            folder.PropertyName = "Folder";
            col.Add(folder);


            
             var category = new SubPropertyInfo();
            category.FieldReturn = FolderCategory.Names.Code;
            category.ObjectPropertyType = typeof(GLCategory);
            category.PropertyReferenceFrom = BaseGLAccount.Names.GLCategory_Id;
            category.PropertyReferenceTo = "Id";
            category.PropertyName = "Category";
            col.Add(category);


            
             var vat = new SubPropertyInfo();
            vat.FieldReturn = Obdalin.CYTELIO.OM.Accounting.Vat.Names.Code;
            vat.ObjectPropertyType = typeof(VatAccount);
            vat.PropertyReferenceFrom = BaseGLAccount.Names.Vat_Id;
            vat.PropertyReferenceTo = "Id";
            vat.PropertyName = "Vat";
            col.Add(vat);


            
             var defaultCentralAccountType = new SubPropertyInfo();
            defaultCentralAccountType.FieldReturn = CentralAccountType.Names.Code;
            defaultCentralAccountType.ObjectPropertyType = typeof(CentralAccountType);
            defaultCentralAccountType.PropertyReferenceFrom = BaseGLAccount.Names.CentralAccountType_Id;
            defaultCentralAccountType.PropertyReferenceTo = "Id";
            defaultCentralAccountType.PropertyName = "DefaultCentralAccountType";
            col.Add(defaultCentralAccountType);


            
             var currency = new SubPropertyInfo();
            currency.FieldReturn = Currency.Names.Code;
            currency.ObjectPropertyType = typeof(Currency);
            currency.PropertyReferenceFrom = BaseGLAccount.Names.Currency_Id;
            currency.PropertyReferenceTo = "Id";
            currency.PropertyName = "Currency";
            col.Add(currency);


            
             var gLAccountInternalBalanceDB = new SubPropertyInfo();
            // The four counterpart-account entries target GLAccount itself and return
            // BaseGLAccount's Code column. They differ only in the id column read and in
            // PropertyName.
            gLAccountInternalBalanceDB.FieldReturn = BaseGLAccount.Names.Code;
            gLAccountInternalBalanceDB.ObjectPropertyType = typeof(GLAccount);
            gLAccountInternalBalanceDB.PropertyReferenceFrom = BaseGLAccount.Names.GLAccount_Id;
            gLAccountInternalBalanceDB.PropertyReferenceTo = "Id";
            gLAccountInternalBalanceDB.PropertyName = "GLAccountInternalBalanceDB";
            col.Add(gLAccountInternalBalanceDB);


            
             var gLAccountInternalBalanceCD = new SubPropertyInfo();
            gLAccountInternalBalanceCD.FieldReturn = BaseGLAccount.Names.Code;
            gLAccountInternalBalanceCD.ObjectPropertyType = typeof(GLAccount);
            gLAccountInternalBalanceCD.PropertyReferenceFrom = BaseGLAccount.Names.GLAccount2_Id;
            gLAccountInternalBalanceCD.PropertyReferenceTo = "Id";
            gLAccountInternalBalanceCD.PropertyName = "GLAccountInternalBalanceCD";
            col.Add(gLAccountInternalBalanceCD);


            
             var gLAccountOfficialBalanceDB = new SubPropertyInfo();
            gLAccountOfficialBalanceDB.FieldReturn = BaseGLAccount.Names.Code;
            gLAccountOfficialBalanceDB.ObjectPropertyType = typeof(GLAccount);
            gLAccountOfficialBalanceDB.PropertyReferenceFrom = BaseGLAccount.Names.GLAccount3_Id;
            gLAccountOfficialBalanceDB.PropertyReferenceTo = "Id";
            gLAccountOfficialBalanceDB.PropertyName = "GLAccountOfficialBalanceDB";
            col.Add(gLAccountOfficialBalanceDB);


            
             var gLAccountOfficialBalanceCD = new SubPropertyInfo();
            gLAccountOfficialBalanceCD.FieldReturn = BaseGLAccount.Names.Code;
            gLAccountOfficialBalanceCD.ObjectPropertyType = typeof(GLAccount);
            gLAccountOfficialBalanceCD.PropertyReferenceFrom = BaseGLAccount.Names.GLAccount4_Id;
            gLAccountOfficialBalanceCD.PropertyReferenceTo = "Id";
            gLAccountOfficialBalanceCD.PropertyName = "GLAccountOfficialBalanceCD";
            col.Add(gLAccountOfficialBalanceCD);


            
            // This resolves all collected references for this row's Id. If the list is empty, no
            // sub-codes are requested.
            return GetSubCode<GLAccount>(Id, col);
        }


        /// <summary> Blank Constructor</summary>
        protected BaseGLAccount() : base()
		{
		}
		#endregion


		#region Public static helper classes

		/// <summary> Display Names of the Columns </summary>
		public class Names
		{
            /// <summary> Gets the Id name </summary>
			public static string Id
			{
				get { return "Id"; }
			}
            /// <summary> Gets the Version name </summary>
			public static string Version
			{
				get { return "Version"; }
			}
            /// <summary> Gets the Modified name </summary>
			public static string Modified
			{
				get { return "Modified"; }
			}
            /// <summary> Gets the ModifiedBy name </summary>
			public static string ModifiedBy
			{
				get { return "ModifiedBy"; }
			}
            /// <summary> Gets the Created name </summary>
			public static string Created
			{
				get { return "Created"; }
			}
            /// <summary> Gets the CreatedBy name </summary>
			public static string CreatedBy
			{
				get { return "CreatedBy"; }
			}
            /// <summary> Gets the Folder_Id name </summary>
			public static string Folder_Id
			{
				get { return "Folder_Id"; }
			}
            /// <summary> Gets the Title_Id name </summary>
			public static string Title_Id
			{
				get { return "Title_Id"; }
			}
            /// <summary> Gets the GLCategory_Id name </summary>
			public static string GLCategory_Id
			{
				get { return "GLCategory_Id"; }
			}
            /// <summary> Gets the Vat_Id name </summary>
			public static string Vat_Id
			{
				get { return "Vat_Id"; }
			}
            /// <summary> Gets the CentralAccountType_Id name </summary>
			public static string CentralAccountType_Id
			{
				get { return "CentralAccountType_Id"; }
			}
            /// <summary> Gets the Currency_Id name </summary>
			public static string Currency_Id
			{
				get { return "Currency_Id"; }
			}
            /// <summary> Gets the GLAccount_Id name </summary>
			public static string GLAccount_Id
			{
				get { return "GLAccount_Id"; }
			}
            /// <summary> Gets the GLAccount2_Id name </summary>
			public static string GLAccount2_Id
			{
				get { return "GLAccount2_Id"; }
			}
            /// <summary> Gets the GLAccount3_Id name </summary>
			public static string GLAccount3_Id
			{
				get { return "GLAccount3_Id"; }
			}
            /// <summary> Gets the GLAccount4_Id name </summary>
			public static string GLAccount4_Id
			{
				get { return "GLAccount4_Id"; }
			}
            /// <summary> Gets the Name name </summary>
			public static string Name
			{
				get { return "Name"; }
			}
            /// <summary> Gets the Code name </summary>
			public static string Code
			{
				get { return "Code"; }
			}
            /// <summary> Gets the Type name </summary>
			public static string Type
			{
				// The value is "AccountType", not "Type", so it matches the RealNameInDB attribute
				// on the Type property. Change both together, or the setter will report a name the
				// database mapping does not know.
				get { return "AccountType"; }
			}
            /// <summary> Gets the Side name </summary>
			public static string Side
			{
				// The value is "AccountSide", matching the RealNameInDB attribute on Side. Keep
				// the two in step.
				get { return "AccountSide"; }
			}
            /// <summary> Gets the IsToMatch name </summary>
			public static string IsToMatch
			{
				get { return "IsToMatch"; }
			}
            /// <summary> Gets the IsLocked name </summary>
			public static string IsLocked
			{
				get { return "IsLocked"; }
			}
            /// <summary> Gets the IsPrintSum name </summary>
			public static string IsPrintSum
			{
				get { return "IsPrintSum"; }
			}
            /// <summary> Gets the IsTitle name </summary>
			public static string IsTitle
			{
				get { return "IsTitle"; }
			}
            /// <summary> Gets the IsResultAccount name </summary>
			public static string IsResultAccount
			{
				get { return "IsResultAccount"; }
			}
            /// <summary> Gets the IsDisallowedExpense name </summary>
			public static string IsDisallowedExpense
			{
				get { return "IsDisallowedExpense"; }
			}
            /// <summary> Gets the IsHidden name </summary>
			public static string IsHidden
			{
				get { return "IsHidden"; }
			}
            /// <summary> Gets the MemoType name </summary>
			public static string MemoType
			{
				get { return "MemoType"; }
			}
            /// <summary> Gets the Memo name </summary>
			public static string Memo
			{
				get { return "Memo"; }
			}
            /// <summary> Gets the DeductibilityRate_Id name </summary>
			public static string DeductibilityRate_Id
			{
				get { return "DeductibilityRate_Id"; }
			}
            /// <summary> Gets the Folder name </summary>
            public static string Folder
            {
                // Names also carries the reference and list property names, not only stored
                // columns. These entries have no column of their own, because the matching
                // properties are marked DbIgnore.
                get { return "Folder"; }
            }
				
            /// <summary> Gets the Category name </summary>
            public static string Category
            {
                get { return "Category"; }
            }
				
            /// <summary> Gets the Vat name </summary>
            public static string Vat
            {
                get { return "Vat"; }
            }
				
            /// <summary> Gets the DefaultCentralAccountType name </summary>
            public static string DefaultCentralAccountType
            {
                get { return "DefaultCentralAccountType"; }
            }
				
            /// <summary> Gets the Currency name </summary>
            public static string Currency
            {
                get { return "Currency"; }
            }
				
            /// <summary> Gets the GLAccountInternalBalanceDB name </summary>
            public static string GLAccountInternalBalanceDB
            {
                get { return "GLAccountInternalBalanceDB"; }
            }
				
            /// <summary> Gets the GLAccountInternalBalanceCD name </summary>
            public static string GLAccountInternalBalanceCD
            {
                get { return "GLAccountInternalBalanceCD"; }
            }
				
            /// <summary> Gets the GLAccountOfficialBalanceDB name </summary>
            public static string GLAccountOfficialBalanceDB
            {
                get { return "GLAccountOfficialBalanceDB"; }
            }
				
            /// <summary> Gets the GLAccountOfficialBalanceCD name </summary>
            public static string GLAccountOfficialBalanceCD
            {
                get { return "GLAccountOfficialBalanceCD"; }
            }
				
            /// <summary> Gets the DeductibilityRate name </summary>
            public static string DeductibilityRate
            {
                get { return "DeductibilityRate"; }
            }
				
            /// <summary> Gets the GLTransactions name </summary>
			public static string GLTransactions
			{
				get { return "GLTransactions"; }
			}
            /// <summary> Gets the BankAccounts name </summary>
			public static string BankAccounts
			{
				get { return "BankAccounts"; }
			}
            /// <summary> Gets the CodaKeys name </summary>
			public static string CodaKeys
			{
				get { return "CodaKeys"; }
			}
            /// <summary> Gets the CodaOperations name </summary>
			public static string CodaOperations
			{
				get { return "CodaOperations"; }
			}
            /// <summary> Gets the GrossToPayCodaCards name </summary>
			public static string GrossToPayCodaCards
			{
				get { return "GrossToPayCodaCards"; }
			}
            /// <summary> Gets the CommissionCodaCards name </summary>
			public static string CommissionCodaCards
			{
				get { return "CommissionCodaCards"; }
			}
            /// <summary> Gets the Balances name </summary>
			public static string Balances
			{
				get { return "Balances"; }
			}
            /// <summary> Gets the BalancesCurrency name </summary>
			public static string BalancesCurrency
			{
				get { return "BalancesCurrency"; }
			}
            /// <summary> Gets the TotalBalances name </summary>
			public static string TotalBalances
			{
				get { return "TotalBalances"; }
			}
            /// <summary> Gets the TotalBalancesCurrency name </summary>
			public static string TotalBalancesCurrency
			{
				get { return "TotalBalancesCurrency"; }
			}
            /// <summary> Gets the GLAccountALDimensions name </summary>
			public static string GLAccountALDimensions
			{
				get { return "GLAccountALDimensions"; }
			}
            /// <summary> Gets the GLAccountDisallowedExpenses name </summary>
			public static string GLAccountDisallowedExpenses
			{
				get { return "GLAccountDisallowedExpenses"; }
			}
            /// <summary> Gets the NamesCurrent name </summary>
			public static string NamesCurrent
			{
				get { return "NamesCurrent"; }
			}
            /// <summary> Gets the BookYears name </summary>
			public static string BookYears
			{
				get { return "BookYears"; }
			}
            /// <summary> Gets the CentralAccountTypes name </summary>
			public static string CentralAccountTypes
			{
				get { return "CentralAccountTypes"; }
			}
            /// <summary> Gets the Localized name </summary>
			public static string Localized
			{
				get { return "Localized"; }
			}
            /// <summary> Gets the NameLocalized name </summary>
			public static string NameLocalized
			{
				// NameLocalized is computed from Name and marked DbIgnore, so this name matches no
				// stored column.
				get { return "NameLocalized"; }
			}
		}
       
		#endregion
	}
	#endregion
}
