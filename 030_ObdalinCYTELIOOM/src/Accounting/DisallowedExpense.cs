using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	#region DisallowedExpense class

	/// <summary>
	/// Obdalin.CYTELIO.OM.Accounting.DisallowedExpense objects
	/// </summary>
	public class DisallowedExpense : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, IHasLock, ILocalized, ILocReporting, ILocalizable
	{
		#region Declarations
		
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private string _code;
		private string _name;
		private DateTime _validFrom;
		private DateTime? _validTo;
		private string _officialCode;
		private bool _isLocked;
		private bool _isHidden;
		private MemoType _memoType;
		private string _memo;
		private Folder _folder;
		/// <summary>
		/// Child rate rows, loaded lazily through the Rates property and keyed by
		/// DisallowedExpense_Id.
		/// </summary>
		private IList<DisallowedExpenseRate> _rates;
		
		#endregion

		/// <summary>
		/// Registers Rates as a child collection joined on DisallowedExpense_Id with Cascade.All,
		/// so saving or deleting the expense applies to its rates too.
		/// </summary>
		internal override IList<MapItem> GetMappings()					
		{
			return new List<MapItem>()
			{
				new MapItem("Rates", typeof(DisallowedExpenseRate), DisallowedExpenseRate.Names.DisallowedExpense_Id, Cascade.All, true, true)
			};
		}


		#region BindableProperties

		#region Version

		/// <summary>
		/// Gets or Sets Version
		/// </summary>
		public virtual int Version
		{
			get { return this._version; }
			set { SetProperty(ref _version, Names.Version, value); }
		}

		#endregion

		#region Modified

		/// <summary>
		/// Gets or Sets Modified
		/// </summary>
		public virtual DateTime? Modified
		{
			get { return this._modified; }
			set { SetProperty(ref _modified, Names.Modified, value); }
		}

		#endregion

		#region ModifiedBy

		/// <summary>
		/// Gets or Sets ModifiedBy
		/// </summary>
		public virtual Guid ModifiedBy
		{
			get { return this._modifiedBy; }
			set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
		}

		#endregion

		#region Created

		/// <summary>
		/// Gets or Sets Created
		/// </summary>
		public virtual DateTime? Created
		{
			get { return this._created; }
			set { SetProperty(ref _created, Names.Created, value); }
		}

		#endregion

		#region CreatedBy

		/// <summary>
		/// Gets or Sets CreatedBy
		/// </summary>
		public virtual Guid CreatedBy
		{
			get { return this._createdBy; }
			set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
		}

		#endregion

		#region Folder_Id

		/// <summary>
		/// Gets or Sets Folder_Id
		/// </summary>
		public virtual Guid Folder_Id
		{
			get 
			{
				// A loaded folder object wins over the stored key.
				if (_folder == null) return _folder_Id;
				return _folder.Id;
			}
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}

		#endregion

		#region Code

		/// <summary>
		/// Gets or Sets Code
		/// </summary>
		public virtual string Code
		{
			get { return this._code; }
			set { SetProperty(ref _code, Names.Code, value); }
		}

		#endregion

		#region Name

		/// <summary>
		/// Gets or Sets Name
		/// </summary>
		public virtual string Name
		{
			get { return this._name; }
			set { SetProperty(ref _name, Names.Name, value); }
		}

		#endregion

		#region ValidFrom

		/// <summary>
		/// Gets or Sets ValidFrom
		/// </summary>
		public virtual DateTime ValidFrom
		{
			get { return this._validFrom; }
			// ValidFrom is a non-nullable date that is required below; ValidTo is nullable and may
			// be left empty.
			set { SetProperty(ref _validFrom, Names.ValidFrom, value); }
		}

		#endregion

		#region ValidTo

		/// <summary>
		/// Gets or Sets ValidTo
		/// </summary>
		public virtual DateTime? ValidTo
		{
			get { return this._validTo; }
			set { SetProperty(ref _validTo, Names.ValidTo, value); }
		}

		#endregion

		#region OfficialCode

		/// <summary>
		/// Gets or Sets OfficialCode
		/// </summary>
		public virtual string OfficialCode
		{
			get { return this._officialCode; }
			set { SetProperty(ref _officialCode, Names.OfficialCode, value); }
		}

		#endregion

		#region IsLocked

		/// <summary>
		/// Gets or Sets IsLocked
		/// </summary>
		public virtual bool IsLocked
		{
			get { return this._isLocked; }
			set { SetProperty(ref _isLocked, Names.IsLocked, value); }
		}

		#endregion

		#region IsHidden

		/// <summary>
		/// Gets or Sets IsHidden
		/// </summary>
		public virtual bool IsHidden
		{
			get { return this._isHidden; }
			set { SetProperty(ref _isHidden, Names.IsHidden, value); }
		}

		#endregion

		#region MemoType

		/// <summary>
		/// Gets or Sets MemoType
		/// </summary>
		public virtual MemoType MemoType
		{
			get { return this._memoType; }
			set { SetProperty(ref _memoType, Names.MemoType, value); }
		}

		#endregion

		#region Memo

		/// <summary>
		/// Gets or Sets Memo
		/// </summary>
		public virtual string Memo
		{
			get { return this._memo; }
			set { SetProperty(ref _memo, Names.Memo, value); }
		}

		#endregion

		#endregion

		#region Localization

		/// <summary>
		/// Localized Properties of this object. 
		/// Used to know what property of the object uses localization
		/// </summary>
		public virtual string[] LocalizedProperties
		{
			get
			{
				return new string[] 
				{ 
					   Names.Name
				};
			}
		}

		/// <summary>
		/// Localized Columns of this object.
		/// Used to know what column of the object uses localization
		/// </summary>
		public virtual string[] LocalizedColumns
		{	
			get 
			{ 
				return new string[] 
				{ 
					   LocData.Names.Name
				};
			}
		}

		#endregion

		#region Non DB Properties

		#region MandatoryFields

		[ObdaLinSerializeIgnore()]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// Code and ValidFrom are required; because ValidFrom is a non-nullable DateTime,
				// it always holds some value, even when never set.
				return new List<MandatoryField>()
				{
					new MandatoryField("Code", typeof(string), "")
					, new MandatoryField("ValidFrom", typeof(DateTime), "")
				};
			}
		}

		#endregion

		#region NameLocalized

		[DbIgnore()]
		public  string NameLocalized 
		{ 
			// Returns the localized Name when one exists, otherwise Name itself.
			get { return GetLocalizedValue("Name", Name); } 
		}

		#endregion

		#endregion

		#region ForeignKeyProperties
		#region Folder

		[ObdaLinSerializeIgnore()]
		[DbIgnore()]
		[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
		
		public Folder Folder
		{
			get
			{
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				return _folder ?? Bind(ref _folder, _folder_Id);
			}
			internal set { Set<Folder>(ref _folder, value, p => Folder_Id = p); }
		}

		#endregion
		#region Rates

		[DbIgnore()]
		[MetaInfo(PropertyName="Rates", IsList=true, PropertyType="DisallowedExpenseRate", ReferenceColumn="DisallowedExpense_Id", ColumnId="Id")]
		
		public virtual IList<DisallowedExpenseRate> Rates
		{
			// Lazily loads the rates whose DisallowedExpense_Id equals this Id; a new entity with
			// an unset Id matches none of its own rows.
			get { return BindList<DisallowedExpenseRate>(ref _rates, DisallowedExpenseRate.Names.DisallowedExpense_Id, Id, true); }
			// Replaces the whole list; because the mapping cascades everything, rows left out of
			// the new list are affected when the object is saved.
			set { SetList<IList<DisallowedExpenseRate>>(ref _rates, value, true); }
		}

		#endregion
		#endregion


		#region Methods

		#region Clone

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>Clone of this object</returns>
		public DisallowedExpense CloneObject()
		{
			// Rates are not copied; the clone keeps the same Id, so it loads the original's rate
			// rows from the store when Rates is read.
			return new DisallowedExpense()
			{
				  Id = this.Id
				, Version = this.Version
				, Modified = this.Modified
				, ModifiedBy = this.ModifiedBy
				, Created = this.Created
				, CreatedBy = this.CreatedBy
				, Folder_Id = this.Folder_Id
				, Code = this.Code
				, Name = this.Name
				, ValidFrom = this.ValidFrom
				, ValidTo = this.ValidTo
				, OfficialCode = this.OfficialCode
				, IsLocked = this.IsLocked
				, IsHidden = this.IsHidden
				, MemoType = this.MemoType
				, Memo = this.Memo
			};
		}
		/// <summary>
		/// Get Sub Values
		/// </summary>
		/// <returns>Dictionary with attribute and value</returns>
		public override IDictionary<string,string> GetSubCodes()
		{
			List<SubPropertyInfo> miList = new List<SubPropertyInfo>();
			SubPropertyInfo mi = new SubPropertyInfo();
			// Looks up the Code of the folder referenced by Folder_Id, returned under the key
			// "Folder".
			mi.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
			mi.ObjectPropertyType = typeof(Folder);
			mi.PropertyReferenceFrom = DisallowedExpense.Names.Folder_Id;
			mi.PropertyReferenceTo = "Id";
			mi.PropertyName = "Folder";
			miList.Add(mi);
			return GetSubCode<DisallowedExpense>(Id, miList);
		}

		#endregion Clone

		#endregion Methods

		/// <summary>
		/// Class that allow easily access Property names
		/// </summary>
		public class Names
		{
			#region Constructors

			/// <summary>
			/// Constructor
			/// </summary>
			public Names() { }
			#endregion Constructors

			#region Properties

			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string Code { get { return "Code"; } }
			public static string Name { get { return "Name"; } }
			public static string ValidFrom { get { return "ValidFrom"; } }
			public static string ValidTo { get { return "ValidTo"; } }
			public static string OfficialCode { get { return "OfficialCode"; } }
			public static string IsLocked { get { return "IsLocked"; } }
			public static string IsHidden { get { return "IsHidden"; } }
			public static string MemoType { get { return "MemoType"; } }
			public static string Memo { get { return "Memo"; } }
			public static string Folder { get { return "Folder"; } }
			public static string Rates { get { return "Rates"; } }
			public static string Localized { get { return "Localized"; } }
			public static string NameLocalized { get { return "NameLocalized"; } }
			#endregion Properties
		}

	}
	#endregion
}
