/*
 * Holds one other-beneficiary record: audit fields, one amount and three nullable amounts, two
 * comments, and Guid keys to a folder, a third party, a general-ledger account and a currency.
 * Scalars go through SetProperty with strings from Names, and references pair a cached object with
 * its key through Bind and Set. Third is the one reference bound with true, listed in GetMappings
 * with Cascade.Req and required by MandatoryField. CloneObject copies values into a new instance,
 * and GetSubCodes requests the Code of three referenced objects.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	public class OtherBeneficiary : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		/// <summary>
		/// Has no entry for Folder, so the Folder property passes the literal "Folder" instead.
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

			public static string Third_Id { get { return "Third_Id"; } }

			public static string GLAccount_Id { get { return "GLAccount_Id"; } }

			public static string Currency_Id { get { return "Currency_Id"; } }

			public static string Amount { get { return "Amount"; } }

			public static string Amount2 { get { return "Amount2"; } }

			public static string AmountDue { get { return "AmountDue"; } }

			public static string CurrencyAmount { get { return "CurrencyAmount"; } }

			public static string Comment { get { return "Comment"; } }

			public static string CommentExternal { get { return "CommentExternal"; } }

			public static string Third { get { return "Third"; } }

			public static string GLAccount { get { return "GLAccount"; } }

			public static string Currency { get { return "Currency"; } }
		}

		/// <summary>
		/// Filled by the Folder getter or setter; CloneObject copies neither it nor the other
		/// cached objects.
		/// </summary>
		private Folder _folder;

		private int _version;

		private DateTime? _modified;

		private Guid _modifiedBy;

		private DateTime? _created;

		private Guid _createdBy;

		private Guid _folder_Id;

		private Guid _third_Id;

		private Guid _gLAccount_Id;

		private Guid _currency_Id;

		/// <summary>
		/// Amount is a non-nullable decimal and mandatory, while Amount2, AmountDue and
		/// CurrencyAmount are nullable and may stay null.
		/// </summary>
		private decimal _amount;

		private decimal? _amount2;

		private decimal? _amountDue;

		private decimal? _currencyAmount;

		private string _comment;

		private string _commentExternal;

		private Third _third;

		private GLAccount _gLAccount;

		private Currency _currency;

		/// <summary>
		/// The folder here is bound lazily from the stored Folder_Id.
		/// </summary>
		[DbIgnore]
		public Folder Folder
		{
			get
			{
				return Bind(ref _folder, Folder_Id,false,"Folder");
			}
			set
			{
				// The callback stores the value p it receives through the internal Folder_Id
				// setter.
				Set(ref _folder, value, (p) => { Folder_Id = p; },false,"Folder");
			} 
		}


		/// <summary>
		/// Returns a single mapping, for Third, keyed on Third_Id with Cascade.Req; no other
		/// reference is mapped here.
		/// </summary>
		internal override System.Collections.Generic.IList<MapItem> GetMappings()
		{
			var list = new List<MapItem>();
			list.Add(new MapItem("Third", typeof(Obdalin.CYTELIO.OM.Third), OtherBeneficiary.Names.Third_Id, Cascade.Req));
			return list;
		}
    
		
		public virtual int Version
		{
			get {
				return _version;

			}
			set	{
				SetProperty(ref _version, Names.Version, value);
			}
		}
    
		
		public virtual DateTime? Modified
		{
			get {
				return _modified;

			}
			set	{
				SetProperty(ref _modified, Names.Modified, value);
			}
		}
    
		
		public virtual Guid ModifiedBy
		{
			get {
				return _modifiedBy;

			}
			set	{
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}
    
		
		public virtual DateTime? Created
		{
			get {
				return _created;

			}
			set	{
				SetProperty(ref _created, Names.Created, value);
			}
		}
    
		
		public virtual Guid CreatedBy
		{
			get {
				return _createdBy;

			}
			set	{
				SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}
    
		
		/// <summary>
		/// Returns the stored key only; unlike Journal.Folder_Id, it does not consult a cached
		/// Folder.
		/// </summary>
		public virtual Guid Folder_Id
		{
			get {
				return _folder_Id;

			}
			internal set {
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
    
		
		public virtual Guid Third_Id
		{
			get {
				return _third_Id;

			}
			set	{
				SetProperty(ref _third_Id, Names.Third_Id, value);
			}
		}
    
		
		public virtual Guid GLAccount_Id
		{
			get {
				return _gLAccount_Id;

			}
			set	{
				SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value);
			}
		}
    
		
		public virtual Guid Currency_Id
		{
			get {
				return _currency_Id;

			}
			set	{
				SetProperty(ref _currency_Id, Names.Currency_Id, value);
			}
		}
    
		
		public virtual decimal Amount
		{
			get {
				return _amount;

			}
			set	{
				SetProperty(ref _amount, Names.Amount, value);
			}
		}
    
		
		public virtual decimal? Amount2
		{
			get {
				return _amount2;

			}
			set	{
				SetProperty(ref _amount2, Names.Amount2, value);
			}
		}
    
		
		public virtual decimal? AmountDue
		{
			get {
				return _amountDue;

			}
			set	{
				SetProperty(ref _amountDue, Names.AmountDue, value);
			}
		}
    
		
		public virtual decimal? CurrencyAmount
		{
			get {
				return _currencyAmount;

			}
			set	{
				SetProperty(ref _currencyAmount, Names.CurrencyAmount, value);
			}
		}
    
		
		public virtual string Comment
		{
			get {
				return _comment;

			}
			set	{
				SetProperty(ref _comment, Names.Comment, value);
			}
		}
    
		
		public virtual string CommentExternal
		{
			get {
				return _commentExternal;

			}
			set	{
				SetProperty(ref _commentExternal, Names.CommentExternal, value);
			}
		}

		
        /// <summary>
        /// Builds a new list on each read with Third_Id, whose third argument names the Third
        /// property, and Amount; since Amount cannot be null, a new object holds 0 there.
        /// </summary>
        [ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField {
            get
            {
                return new List<MandatoryField>{
                    new MandatoryField("Third_Id", typeof(Guid), "Third"),new MandatoryField("Amount", typeof(decimal), "")
                };
            }
            
        }

		[DbIgnore]
        [MetaInfo(PropertyName = "Third", ColumnId = "Third_Id", PropertyType = "Third")]
		public Third Third
		{
			get
			{
				// Third alone passes true to Bind and Set, where GLAccount, Currency and Folder
				// pass false.
				return Bind(ref _third, Third_Id,true,Names.Third);
			}
			set
			{
				Set(ref _third, value, (p) => { Third_Id = p; },true,Names.Third);
			} 
		}

		[DbIgnore]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
		public GLAccount GLAccount
		{
			get
			{
				return Bind(ref _gLAccount, GLAccount_Id,false,Names.GLAccount);
			}
			set
			{
				Set(ref _gLAccount, value, (p) => { GLAccount_Id = p; },false,Names.GLAccount);
			} 
		}

		[DbIgnore]
        [MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
		public Currency Currency
		{
			get
			{
				return Bind(ref _currency, Currency_Id,false,Names.Currency);
			}
			set
			{
				Set(ref _currency, value, (p) => { Currency_Id = p; },false,Names.Currency);
			} 
		}

		/// <summary>
		/// Copies Id, audit fields, keys, amounts and comments; Folder_Id comes from the stored
		/// key, because its getter reads only the field.
		/// </summary>
		public OtherBeneficiary CloneObject()
		{
			return new OtherBeneficiary()
			{
					Id = this.Id
					,
					Version = this.Version
					,
					Modified = this.Modified
					,
					ModifiedBy = this.ModifiedBy
					,
					Created = this.Created
					,
					CreatedBy = this.CreatedBy
					,
					Folder_Id = this.Folder_Id
					,
					Third_Id = this.Third_Id
					,
					GLAccount_Id = this.GLAccount_Id
					,
					Currency_Id = this.Currency_Id
					,
					Amount = this.Amount
					,
					Amount2 = this.Amount2
					,
					AmountDue = this.AmountDue
					,
					CurrencyAmount = this.CurrencyAmount
					,
					Comment = this.Comment
					,
					CommentExternal = this.CommentExternal
			};
		}

		/// <summary>
		/// Builds three entries, Third, GLAccount and Currency, each reading the target's Code
		/// joined from this record's key to the target's Id; GetSubCode&lt;OtherBeneficiary&gt;
		/// resolves them for this Id.
		/// </summary>
		public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
		{
			var inf = new List<SubPropertyInfo>();
			inf.Add(new SubPropertyInfo{FieldReturn=Obdalin.CYTELIO.OM.Third.Names.Code
										 , ObjectPropertyType=typeof(Obdalin.CYTELIO.OM.Third)
										 , PropertyReferenceFrom = OtherBeneficiary.Names.Third_Id
										 , PropertyReferenceTo = "Id"
										 , PropertyName = "Third"});
			// As in Journal, the Code name comes from BaseGLAccount.Names while the object type is
			// GLAccount.
			inf.Add(new SubPropertyInfo{FieldReturn=Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code 
										, ObjectPropertyType=typeof(GLAccount)
										 , PropertyReferenceFrom = OtherBeneficiary.Names.GLAccount_Id
										 , PropertyReferenceTo = "Id"
										 , PropertyName = "GLAccount"});
			inf.Add(new SubPropertyInfo{FieldReturn=Obdalin.CYTELIO.OM.Currency.Names.Code 
										, ObjectPropertyType=typeof(Obdalin.CYTELIO.OM.Currency)
										 , PropertyReferenceFrom = OtherBeneficiary.Names.Currency_Id
										 , PropertyReferenceTo = "Id"
										 , PropertyName = "Currency"});
			return GetSubCode<OtherBeneficiary>(Id,inf);
		}
	}
}
