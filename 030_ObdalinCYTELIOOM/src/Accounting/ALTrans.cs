/*
 * Models a transaction line as a change-tracked record. Scalar setters pass their Names keys to
 * SetProperty, and the GLTrans, Currency and Folder references each pair a stored Guid with an
 * object field filled on demand. Amount is the one non-nullable amount and the only entry that
 * MandatoryField reports. The ALTransactionDimensions children appear both in GetMappings and as a
 * list bound by this record's Id. CloneObject copies values and ids but no loaded objects, and
 * GetSubCodes describes Code lookups for Folder and Currency only.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class ALTrans : BaseOM, IHasId, IVersionOM, IMemo, IAuditLog, IHasFolderId, IHasLock
    {
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		/// <summary>
		/// Stored folder id. Folder_Id returns it, and the Folder getter looks it up, only while
		/// _folder is still null.
		/// </summary>
		private Guid _folder_Id;
		private Guid _gLTrans_Id;
		private Guid _currency_Id;
		/// <summary>
		/// Non-nullable, so a new record starts at 0 rather than null, unlike Amount2 and
		/// CurrencyAmount, which can be empty.
		/// </summary>
		private decimal _amount;
		private decimal? _amount2;
		private decimal? _currencyAmount;
		private int? _lineOrder;
		private string _commentBooking;
		private string _commentBooking2;
		private string _commentExternal;
		private bool _isNegativeBooking;
		private bool _isImported;
		private bool _isLocked;
		private bool _isTemp;
		private MemoType _memoType;
		private string _memo;
		/// <summary>
		/// Cache shared by the Folder getter and Folder_Id. When it is set, its Id replaces
		/// _folder_Id in every read of Folder_Id.
		/// </summary>
		private Folder _folder;
		private GLTrans _gLTrans;
		private Currency _currency;
		/// <summary>
		/// Backing list for ALTransactionDimensions, handed by ref to BindList and SetList.
		/// </summary>
		private IList<ALTransactionDimension> _aLTransactionDimensions;
        
        /// <summary>
        /// One child relation: ALTransactionDimension rows linked through their ALTrans_Id column,
        /// with Cascade.AllDeleteOrphan as the cascade setting. The name string equals the
        /// ALTransactionDimensions property and its Names key.
        /// </summary>
        internal override IList<MapItem> GetMappings()   
        {
            return new List<MapItem>
            {

				new MapItem("ALTransactionDimensions", typeof(ALTransactionDimension), ALTransactionDimension.Names.ALTrans_Id, Cascade.AllDeleteOrphan, true, true),

            };
        }


        
		/// <summary>
		/// Version
		/// </summary>
		public virtual int Version
		{
			get { return _version; }
			// The Names key passed with each field must stay equal to the property name, since the
			// same strings identify the properties in mappings and lookups.
			set { this.SetProperty(ref _version, Names.Version, value); }
		}


		/// <summary>
		/// Modified
		/// </summary>
		public virtual DateTime?   Modified
		{
			get { return _modified; }
			set { this.SetProperty(ref _modified, Names.Modified, value); }
		}


		/// <summary>
		/// ModifiedBy
		/// </summary>
		public virtual Guid    ModifiedBy
		{
			get { return _modifiedBy; }
			set { this.SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
		}


		/// <summary>
		/// Created
		/// </summary>
		public virtual DateTime?   Created
		{
			get { return _created; }
			set { this.SetProperty(ref _created, Names.Created, value); }
		}


		/// <summary>
		/// CreatedBy
		/// </summary>
		public virtual Guid    CreatedBy
		{
			get { return _createdBy; }
			set { this.SetProperty(ref _createdBy, Names.CreatedBy, value); }
		}


		/// <summary>
		/// Folder_Id
		/// </summary>
		public virtual Guid    Folder_Id
		{
			// A cached Folder object takes precedence over the stored id.
			get { if(_folder != null)return  _folder.Id; else return _folder_Id; }
			// Internal, so only this assembly can change it. While a Folder object is cached, a
			// write here does not change what the getter returns.
			internal set { this.SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}


		/// <summary>
		/// GLTrans_Id
		/// </summary>
		public virtual Guid    GLTrans_Id
		{
			get { return _gLTrans_Id; }
			set { this.SetProperty(ref _gLTrans_Id, Names.GLTrans_Id, value); }
		}


		/// <summary>
		/// Currency_Id
		/// </summary>
		public virtual Guid    Currency_Id
		{
			get { return _currency_Id; }
			set { this.SetProperty(ref _currency_Id, Names.Currency_Id, value); }
		}


		/// <summary>
		/// Amount
		/// Is Mandatory
		/// </summary>
		public virtual decimal   Amount
		{
			// Also listed in MandatoryField. Because the type is decimal, an Amount that was never
			// set reads as 0, not null.
			get { return _amount; }
			set { this.SetProperty(ref _amount, Names.Amount, value); }
		}


		/// <summary>
		/// Amount2
		/// </summary>
		public virtual decimal?    Amount2
		{
			get { return _amount2; }
			set { this.SetProperty(ref _amount2, Names.Amount2, value); }
		}


		/// <summary>
		/// CurrencyAmount
		/// </summary>
		public virtual decimal?    CurrencyAmount
		{
			get { return _currencyAmount; }
			set { this.SetProperty(ref _currencyAmount, Names.CurrencyAmount, value); }
		}


		/// <summary>
		/// LineOrder
		/// </summary>
		public virtual int?    LineOrder
		{
			get { return _lineOrder; }
			set { this.SetProperty(ref _lineOrder, Names.LineOrder, value); }
		}


		/// <summary>
		/// CommentBooking
		/// </summary>
		public virtual string CommentBooking
		{
			get { return _commentBooking; }
			set { this.SetProperty(ref _commentBooking, Names.CommentBooking, value); }
		}


		/// <summary>
		/// CommentBooking2
		/// </summary>
		public virtual string CommentBooking2
		{
			get { return _commentBooking2; }
			set { this.SetProperty(ref _commentBooking2, Names.CommentBooking2, value); }
		}


		/// <summary>
		/// CommentExternal
		/// </summary>
		public virtual string CommentExternal
		{
			get { return _commentExternal; }
			set { this.SetProperty(ref _commentExternal, Names.CommentExternal, value); }
		}


		/// <summary>
		/// IsNegativeBooking
		/// </summary>
		public virtual bool IsNegativeBooking
		{
			get { return _isNegativeBooking; }
			set { this.SetProperty(ref _isNegativeBooking, Names.IsNegativeBooking, value); }
		}


		/// <summary>
		/// IsImported
		/// </summary>
		public virtual bool IsImported
		{
			get { return _isImported; }
			set { this.SetProperty(ref _isImported, Names.IsImported, value); }
		}


		/// <summary>
		/// IsLocked
		/// </summary>
		public virtual bool IsLocked
		{
			get { return _isLocked; }
			set { this.SetProperty(ref _isLocked, Names.IsLocked, value); }
		}


		/// <summary>
		/// IsTemp
		/// </summary>
		public virtual bool IsTemp
		{
			get { return _isTemp; }
			set { this.SetProperty(ref _isTemp, Names.IsTemp, value); }
		}


		/// <summary>
		/// MemoType
		/// </summary>
		public virtual MemoType MemoType
		{
			get { return _memoType; }
			set { this.SetProperty(ref _memoType, Names.MemoType, value); }
		}


		/// <summary>
		/// Memo
		/// </summary>
		public virtual string Memo
		{
			get { return _memo; }
			set { this.SetProperty(ref _memo, Names.Memo, value); }
		}


		/// <summary>
		/// Excluded from serialization. The getter builds a new list on every read, with one entry
		/// for Amount typed decimal and an empty third argument, so changes made to a returned list
		/// are not kept.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get 
			{
				return new List<MandatoryField> 
				{
            	new MandatoryField("Amount", typeof(decimal), ""),
 
            };
			}
		}

		/// <summary>
		/// Folder
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
				
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);	
							  
						// The fallback to Bind runs only when GetLocalFolder gave null. Passing
						// _folder by ref lets Bind fill the cache, after which both lookups are
						// skipped on later gets.
						return _folder ?? Bind(ref _folder, _folder_Id);				
			}
			// The callback assigns Folder_Id through its internal setter, which is how setting a
			// Folder can move the stored id.
			internal set { this.Set(ref _folder, value, p => Folder_Id = p,false, Names.Folder); }
		}


		/// <summary>
		/// GLTrans
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "GLTrans", ColumnId = "GLTrans_Id", PropertyType = "GLTrans")]
		public GLTrans GLTrans
		{
			// Resolved only through Bind with GLTrans_Id and cached in _gLTrans; there is no local
			// lookup as there is for Folder.
			get { return this.Bind(ref _gLTrans,GLTrans_Id, false, Names.GLTrans); }
			// The callback writes GLTrans_Id, so assigning the object is the path that updates the
			// stored link.
			set { this.Set(ref _gLTrans, value, p => GLTrans_Id = p,false, Names.GLTrans); }
		}


		/// <summary>
		/// Currency
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
		public Currency Currency
		{
			get { return this.Bind(ref _currency,Currency_Id, false, Names.Currency); }
			set { this.Set(ref _currency, value, p => Currency_Id = p,false, Names.Currency); }
		}


		/// <summary>
		/// ALTransactionDimensions
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "ALTransactionDimensions", IsList = true,PropertyType = "ALTransactionDimension",ReferenceColumn ="ALTrans_Id",ColumnId ="Id")]
		public virtual IList<ALTransactionDimension> ALTransactionDimensions
		{
			// Children are matched on their ALTrans_Id column against this record's Id, the same
			// column GetMappings declares.
			get { return this.BindList(ref _aLTransactionDimensions, ALTransactionDimension.Names.ALTrans_Id, Id, true, null, Names.ALTransactionDimensions); }
			set { this.SetList(ref _aLTransactionDimensions, value,true, Names.ALTransactionDimensions); }
		}

       
        /// <summary>
        /// Copies all scalar and id properties, including Id, IsLocked, IsTemp, MemoType and Memo,
        /// into a new instance. No referenced objects or dimension list are copied, so the clone's
        /// getters resolve them from the copied ids. Folder_Id is copied through its getter, so a
        /// cached folder's Id takes precedence.
        /// </summary>
        public ALTrans CloneObject()
        {
            var clone = new ALTrans {
				Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				Folder_Id = this.Folder_Id,
				GLTrans_Id = this.GLTrans_Id,
				Currency_Id = this.Currency_Id,
				Amount = this.Amount,
				Amount2 = this.Amount2,
				CurrencyAmount = this.CurrencyAmount,
				LineOrder = this.LineOrder,
				CommentBooking = this.CommentBooking,
				CommentBooking2 = this.CommentBooking2,
				CommentExternal = this.CommentExternal,
				IsNegativeBooking = this.IsNegativeBooking,
				IsImported = this.IsImported,
				IsLocked = this.IsLocked,
				IsTemp = this.IsTemp,
				MemoType = this.MemoType,
				Memo = this.Memo,
            };


            return clone;
        }

		/// <summary>
		/// Describes two Code lookups, for Folder and Currency, each from this class's id column to
		/// the target's Id. GLTrans has no entry. The list and this.Id go to GetSubCode, whose
		/// dictionary is returned.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
        {
			List<SubPropertyInfo> subProps = new List<SubPropertyInfo>();

			
				SubPropertyInfo folderProp = new SubPropertyInfo();
				// FieldReturn names the column read from the referenced Folder, here its Code.
				folderProp.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;


					folderProp.ObjectPropertyType = typeof(Folder);


					folderProp.PropertyReferenceFrom = Names.Folder_Id;
					folderProp.PropertyReferenceTo = "Id";
					folderProp.PropertyName = "Folder";

				subProps.Add(folderProp);
			
				SubPropertyInfo currencyProp = new SubPropertyInfo();
				currencyProp.FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code;


					currencyProp.ObjectPropertyType = typeof(Currency);


					// From and To pair Currency_Id on this record with Id on Currency;
					// PropertyName names the navigation property.
					currencyProp.PropertyReferenceFrom = Names.Currency_Id;
					currencyProp.PropertyReferenceTo = "Id";
					currencyProp.PropertyName = "Currency";

				subProps.Add(currencyProp);
			

            
            return GetSubCode<ALTrans>(this.Id, subProps);
        }

	    /// <summary>
	    /// Property-name keys for this class, used by the setters, the binders and the sub-code
	    /// lookups. Each key returns exactly its own property name as text.
	    /// </summary>
	    public class Names
        {
			public static string Id{get{return "Id";}}
			public static string Version{get{return "Version";}}
			public static string Modified{get{return "Modified";}}
			public static string ModifiedBy{get{return "ModifiedBy";}}
			public static string Created{get{return "Created";}}
			public static string CreatedBy{get{return "CreatedBy";}}
			public static string Folder_Id{get{return "Folder_Id";}}
			public static string GLTrans_Id{get{return "GLTrans_Id";}}
			public static string Currency_Id{get{return "Currency_Id";}}
			public static string Amount{get{return "Amount";}}
			public static string Amount2{get{return "Amount2";}}
			public static string CurrencyAmount{get{return "CurrencyAmount";}}
			public static string LineOrder{get{return "LineOrder";}}
			public static string CommentBooking{get{return "CommentBooking";}}
			public static string CommentBooking2{get{return "CommentBooking2";}}
			public static string CommentExternal{get{return "CommentExternal";}}
			public static string IsNegativeBooking{get{return "IsNegativeBooking";}}
			public static string IsImported{get{return "IsImported";}}
			public static string IsLocked{get{return "IsLocked";}}
			public static string IsTemp{get{return "IsTemp";}}
			public static string MemoType{get{return "MemoType";}}
			public static string Memo{get{return "Memo";}}
			public static string Folder{get{return "Folder";}}
			public static string GLTrans{get{return "GLTrans";}}
			public static string Currency{get{return "Currency";}}
			public static string ALTransactionDimensions{get{return "ALTransactionDimensions";}}
			

        }
	}
}
