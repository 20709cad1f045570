/*
 * Holds one bank account record as a persistent object. Each stored column has a private field and
 * a virtual property whose setter passes the value, with its column name from the nested Names
 * class, to SetProperty. The related Folder, Third, GLAccount, Owner and BankAddress objects are
 * reached through their matching _Id columns via Bind and Set. Journals is a list bound from
 * Journal rows whose BankAccount_Id equals this account's Id, the same relation GetMappings
 * declares. Once a Folder object is held, Folder_Id reports that object's id; CloneObject copies
 * values and ids only, and GetSubCodes asks for the Code of four referenced records.
 */
using System;

using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Accounting;


namespace Obdalin.CYTELIO.OM
{
public class BankAccount: BaseOM, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId
{
  /// <summary>
  /// Declares one relation for the data layer: Journal rows whose Journal.Names.BankAccount_Id
  /// column points here form the Journals list, with Cascade.None. The Journals getter passes the
  /// same column to BindList, so the two places must name the same column.
  /// </summary>
  internal override IList<OM.MapItem> GetMappings()
  {
    return new List<MapItem>
    {
			new MapItem("Journals", typeof(Journal), Journal.Names.BankAccount_Id, Cascade.None, false, true),
    };
  }

        /// <summary>
        /// Every setter in this class follows one pattern: the backing field goes by ref to
        /// SetProperty together with the matching Names entry. Renaming a property therefore means
        /// keeping its Names string in step.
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
				SetProperty(ref _version, Names.Version, value);
			}
		}
        /// <summary>
        /// Modified and Created are nullable, so a record without those timestamps holds null
        /// rather than a default date. ModifiedBy and CreatedBy are non-nullable Guids, so their
        /// unset value is Guid.Empty.
        /// </summary>
        private DateTime? _modified;
		public virtual DateTime? Modified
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
        private Guid _modifiedBy;
		public virtual Guid ModifiedBy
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
        private DateTime? _created;
		public virtual DateTime? Created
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
        private Guid _createdBy;
		public virtual Guid CreatedBy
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
        /// Folder_Id and Folder both have internal setters, so only code in this assembly can move
        /// the account to another folder. Because the getter prefers a held Folder, assigning
        /// Folder_Id while _folder is non-null leaves the returned value unchanged.
        /// </summary>
        private Guid _folder_Id;
		public virtual Guid Folder_Id
		{
			get
			{ 
				// A bound Folder takes precedence over the stored column.
				if (_folder != null)
					return _folder.Id;
				return _folder_Id;
			}
			internal set 
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
        /// <summary>
        /// Third_Id, BankAddress_Id, GLAccount_Id and Owner_Id are plain foreign-key columns.
        /// Nothing in this class clears _third, _bankAddress, _gLAccount or _owner when an id
        /// changes; their getters pass the current id to Bind on each read.
        /// </summary>
        private Guid _third_Id;
		public virtual Guid Third_Id
		{
			get
			{ 
				return _third_Id;
			}
			set 
			{
				SetProperty(ref _third_Id, Names.Third_Id, value);
			}
		}
        private Guid _bankAddress_Id;
		public virtual Guid BankAddress_Id
		{
			get
			{ 
				return _bankAddress_Id;
			}
			set 
			{
				SetProperty(ref _bankAddress_Id, Names.BankAddress_Id, value);
			}
		}
        private Guid _gLAccount_Id;
		public virtual Guid GLAccount_Id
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
        private bool _isDefault;
		public virtual bool IsDefault
		{
			get
			{ 
				return _isDefault;
			}
			set 
			{
				SetProperty(ref _isDefault, Names.IsDefault, value);
			}
		}
        private string _number;
		public virtual string Number
		{
			get
			{ 
				return _number;
			}
			set 
			{
				SetProperty(ref _number, Names.Number, value);
			}
		}
        private string _name;
		public virtual string Name
		{
			get
			{ 
				return _name;
			}
			set 
			{
				SetProperty(ref _name, Names.Name, value);
			}
		}
        private string _bankCode;
		public virtual string BankCode
		{
			get
			{ 
				return _bankCode;
			}
			set 
			{
				SetProperty(ref _bankCode, Names.BankCode, value);
			}
		}
        private string _bankName;
		public virtual string BankName
		{
			get
			{ 
				return _bankName;
			}
			set 
			{
				SetProperty(ref _bankName, Names.BankName, value);
			}
		}
        private string _iBAN;
		public virtual string IBAN
		{
			get
			{ 
				return _iBAN;
			}
			set 
			{
				SetProperty(ref _iBAN, Names.IBAN, value);
			}
		}
        private string _codeBic;
		public virtual string CodeBic
		{
			get
			{ 
				return _codeBic;
			}
			set 
			{
				SetProperty(ref _codeBic, Names.CodeBic, value);
			}
		}
        /// <summary>
        /// Nullable, so an unset limit (null) stays distinct from a limit of zero.
        /// </summary>
        private decimal? _creditLimit;
		public virtual decimal? CreditLimit
		{
			get
			{ 
				return _creditLimit;
			}
			set 
			{
				SetProperty(ref _creditLimit, Names.CreditLimit, value);
			}
		}
        private bool _isHidden;
		public virtual bool IsHidden
		{
			get
			{ 
				return _isHidden;
			}
			set 
			{
				SetProperty(ref _isHidden, Names.IsHidden, value);
			}
		}
        
        private MemoType _memoType;
        public virtual MemoType MemoType
        {
            get
            {
                return _memoType;
            }
            set
            {
                SetProperty(ref _memoType, Names.MemoType, value);
            }
        }
        private string _memo;
        public virtual string Memo
        {
            get
            {
                return _memo;
            }
            set
            {
                SetProperty(ref _memo, Names.Memo, value);
            }
        }

        /// <summary>
        /// Cost and Payments are nullable shorts, so values range from -32768 to 32767, and null
        /// stays apart from zero.
        /// </summary>
        private short? _cost;
		public virtual short? Cost
		{
			get
			{ 
				return _cost;
			}
			set 
			{
				SetProperty(ref _cost, Names.Cost, value);
			}
		}
        private short? _payments;
		public virtual short? Payments
		{
			get
			{ 
				return _payments;
			}
			set 
			{
				SetProperty(ref _payments, Names.Payments, value);
			}
		}
        private Guid _owner_Id;
		public virtual Guid Owner_Id
		{
			get
			{ 
				return _owner_Id;
			}
			set 
			{
				SetProperty(ref _owner_Id, Names.Owner_Id, value);
			}
		}
        /// <summary>
        /// Gives each persisted property its column-name string, used by the setters, GetSubCodes
        /// and the mapping. The final six entries name navigation properties that carry DbIgnore
        /// and have no column of their own.
        /// </summary>
        public class Names
        {
		    public static string Id 
		    { 
			    get 
			    {
				    return "Id";
			    } 
		    } 
		    public static string Version 
		    { 
			    get 
			    {
				    return "Version";
			    } 
		    } 
		    public static string Modified 
		    { 
			    get 
			    {
				    return "Modified";
			    } 
		    } 
		    public static string ModifiedBy 
		    { 
			    get 
			    {
				    return "ModifiedBy";
			    } 
		    } 
		    public static string Created 
		    { 
			    get 
			    {
				    return "Created";
			    } 
		    } 
		    public static string CreatedBy 
		    { 
			    get 
			    {
				    return "CreatedBy";
			    } 
		    } 
		    public static string Folder_Id 
		    { 
			    get 
			    {
				    return "Folder_Id";
			    } 
		    } 
		    public static string Third_Id 
		    { 
			    get 
			    {
				    return "Third_Id";
			    } 
		    } 
		    public static string BankAddress_Id 
		    { 
			    get 
			    {
				    return "BankAddress_Id";
			    } 
		    } 
		    public static string GLAccount_Id 
		    { 
			    get 
			    {
				    return "GLAccount_Id";
			    } 
		    } 
		    public static string IsDefault 
		    { 
			    get 
			    {
				    return "IsDefault";
			    } 
		    } 
		    public static string Number 
		    { 
			    get 
			    {
				    return "Number";
			    } 
		    } 
		    public static string Name 
		    { 
			    get 
			    {
				    return "Name";
			    } 
		    } 
		    public static string BankCode 
		    { 
			    get 
			    {
				    return "BankCode";
			    } 
		    } 
		    public static string BankName 
		    { 
			    get 
			    {
				    return "BankName";
			    } 
		    } 
		    public static string IBAN 
		    { 
			    get 
			    {
				    return "IBAN";
			    } 
		    } 
		    public static string CodeBic 
		    { 
			    get 
			    {
				    return "CodeBic";
			    } 
		    } 
		    public static string CreditLimit 
		    { 
			    get 
			    {
				    return "CreditLimit";
			    } 
		    } 
		    public static string IsHidden 
		    { 
			    get 
			    {
				    return "IsHidden";
			    } 
		    } 
		    public static string MemoType 
		    { 
			    get 
			    {
				    return "MemoType";
			    } 
		    } 
		    public static string Memo 
		    { 
			    get 
			    {
				    return "Memo";
			    } 
		    } 
		    public static string Cost 
		    { 
			    get 
			    {
				    return "Cost";
			    } 
		    } 
		    public static string Payments 
		    { 
			    get 
			    {
				    return "Payments";
			    } 
		    } 
		    public static string Owner_Id 
		    { 
			    get 
			    {
				    return "Owner_Id";
			    } 
		    } 
            /// <summary>
            /// These strings match the MetaInfo PropertyName values on the navigation properties
            /// further down.
            /// </summary>
            public static string Folder { get { return "Folder"; } }
            public static string Third { get { return "Third"; } }
            public static string GLAccount { get { return "GLAccount"; } }
            public static string Owner { get { return "Owner"; } }
            public static string BankAddress { get { return "BankAddress"; } }
            public static string Journals { get { return "Journals"; } }
        }
      
		/// <summary>
		/// Cached Folder, filled by the Folder getter or setter. Once it is non-null, it overrides
		/// _folder_Id in the Folder_Id getter. Folder is the only navigation property here that
		/// also carries ObdaLinSerializeIgnore.
		/// </summary>
		private Folder _folder;
		[ObdaLinSerializeIgnore()]
		[DbIgnore()]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				// Bind runs only when GetLocalFolder gave null. If either call fills _folder,
				// later Folder_Id reads report that object's Id instead of the stored column.
				return _folder ?? Bind(ref _folder, _folder_Id);  
			}
			internal set 
			{
				string propertyName = "Folder";
                // The lambda passed to Set is the only code here that writes Folder_Id from a
                // Folder, going through the internal Folder_Id setter.
                Set(ref _folder, value, p => {Folder_Id = p; }, false, propertyName);
            }
		}
        private Third _third;
        [DbIgnore()]
        [MetaInfo(PropertyName = "Third", ColumnId = "Third_Id", PropertyType = "Third")]
        public Third Third
        {
            get
            { 
				// Unlike Folder, no local lookup comes first: Bind gets the cached _third by ref
				// and the current Third_Id on each read.
				return Bind(ref _third, this.Third_Id, false, "Third");
            }
            set 
			{
				string propertyName = "Third";
                Set(ref _third, value, p => {Third_Id = p; }, false, propertyName);
            }
        }
        private GLAccount _gLAccount;
        [DbIgnore()]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccount
        {
            get
            { 
				return Bind(ref _gLAccount, this.GLAccount_Id, false, "GLAccount");
            }
            set 
			{
				string propertyName = "GLAccount";
                Set(ref _gLAccount, value, p => {GLAccount_Id = p; }, false, propertyName);
            }
        }
        private Person _owner;
        [DbIgnore()]
        [MetaInfo(PropertyName = "Owner", ColumnId = "Owner_Id", PropertyType = "Person")]
        public Person Owner
        {
            get
            { 
				return Bind(ref _owner, this.Owner_Id, false, "Owner");
            }
            set 
			{
				string propertyName = "Owner";
                Set(ref _owner, value, p => {Owner_Id = p; }, false, propertyName);
            }
        }
        private Address _bankAddress;
        [DbIgnore()]
        [MetaInfo(PropertyName = "BankAddress", ColumnId = "BankAddress_Id", PropertyType = "Address")]
        public Address BankAddress
        {
            get
            { 
				// BankAddress passes true to both Bind and Set, where Third, GLAccount and Owner
				// pass false.
				return Bind(ref _bankAddress, this.BankAddress_Id, true, "BankAddress");
            }
            set 
			{
				string propertyName = "BankAddress";
                Set(ref _bankAddress, value, p => {BankAddress_Id = p; }, true, propertyName);
            }
        }
        private IList<OM.Accounting.Journal> _journals;
        [DbIgnore()]
        [MetaInfo(PropertyName = "Journals", IsList = true, PropertyType = "Journal", ReferenceColumn = "BankAccount_Id", ColumnId = "Id")]
        public virtual IList<OM.Accounting.Journal> Journals
        {
            get
            { 
				// The lookup uses the account's own Id as the value to match.
				// Journal.Names.BankAccount_Id must stay the same column as in GetMappings and the
				// MetaInfo ReferenceColumn above.
				return BindList(ref _journals, Journal.Names.BankAccount_Id, this.Id, true, null, "Journals");
            }
            set 
			{
				string propertyName = "Journals";
                SetList(ref _journals, value, true, propertyName);
            }
        }
        /// <summary>
        /// Copies scalar fields and foreign-key ids only, so the clone has no Third, GLAccount,
        /// Owner, BankAddress or Journals objects of its own. Folder_Id is read through its getter,
        /// so the clone gets a held Folder's id.
        /// </summary>
        public BankAccount CloneObject()
        {
            // Each initializer entry goes through the property setters, and so through SetProperty
            // on the new object, rather than writing its fields directly.
            return new BankAccount
            {
	          Id = Id,
	          Version = Version,
	          Modified = Modified,
	          ModifiedBy = ModifiedBy,
	          Created = Created,
	          CreatedBy = CreatedBy,
	          Folder_Id = Folder_Id,
	          Third_Id = Third_Id,
	          BankAddress_Id = BankAddress_Id,
	          GLAccount_Id = GLAccount_Id,
	          IsDefault = IsDefault,
	          Number = Number,
	          Name = Name,
	          BankCode = BankCode,
	          BankName = BankName,
	          IBAN = IBAN,
	          CodeBic = CodeBic,
	          CreditLimit = CreditLimit,
	          IsHidden = IsHidden,
	          MemoType = this.MemoType,
	          Memo = Memo,
	          Cost = Cost,
	          Payments = Payments,
	          Owner_Id = Owner_Id,
	
            };
        }
        /// <summary>
        /// Describes four lookups. Each follows one id column here to the Id of the referenced type
        /// and asks for its Code: Folder, Third, GLAccount (with the code field from
        /// BaseGLAccount.Names) and Owner as a Person. BankAddress and Journals are left out.
        /// GetSubCode&lt;BankAccount&gt; resolves the list for this.Id and returns the dictionary.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            IList<SubPropertyInfo> l = new List<SubPropertyInfo>();
            
            l.Add(new SubPropertyInfo{FieldReturn = Folder.Names.Code, ObjectPropertyType = typeof(Folder), PropertyReferenceFrom = Names.Folder_Id, PropertyReferenceTo = "Id", PropertyName = "Folder"});
            l.Add(new SubPropertyInfo{FieldReturn = Third.Names.Code, ObjectPropertyType = typeof(Third), PropertyReferenceFrom = Names.Third_Id, PropertyReferenceTo = "Id", PropertyName = "Third"});
            l.Add(new SubPropertyInfo{FieldReturn = BaseGLAccount.Names.Code, ObjectPropertyType = typeof(GLAccount), PropertyReferenceFrom = Names.GLAccount_Id, PropertyReferenceTo = "Id", PropertyName = "GLAccount"});
            l.Add(new SubPropertyInfo{FieldReturn = Person.Names.Code, ObjectPropertyType = typeof(Person), PropertyReferenceFrom = Names.Owner_Id, PropertyReferenceTo = "Id", PropertyName = "Owner"});
            return GetSubCode<BankAccount>(this.Id, l);
        }
    }
}
