using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
	#region DeductibilityRate class

	/// <summary>
	/// Obdalin.CYTELIO.OM.Accounting.DeductibilityRate objects
	/// </summary>
	public class DeductibilityRate : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocReporting, ILocalizable
	{
		#region Declarations
		
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private decimal _rate;
		private string _name;
		private Folder _folder;
		
		#endregion

		#region Constructors

		public DeductibilityRate()
		{
		}

		#endregion Constructors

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
				// Once a folder object has been loaded, its Id takes precedence over the stored
				// key.
				if (_folder == null) return _folder_Id;
				return _folder.Id;
			}
			// This means the stored key can differ from what the getter reports once Folder has
			// been read.
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}

		#endregion

		#region Rate

		/// <summary>
		/// Gets or Sets Rate
		/// </summary>
		public virtual decimal Rate
		{
			get { return this._rate; }
			set { SetProperty(ref _rate, Names.Rate, value); }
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
				// Only Name is localized, and each entry must match a property name listed in
				// Names.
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
				// Column names come from LocData and must line up one-to-one with
				// LocalizedProperties.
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
				// Rate is the only required field; the empty third argument marks that it refers
				// to no related object.
				return new List<MandatoryField>()
				{
					new MandatoryField("Rate", typeof(Decimal), "")
				};
			}
		}

		#endregion

		#region NameLocalized

		[DbIgnore()]
		public  string NameLocalized 
		{ 
			// Falls back to Name, passed in as the default, when no localized value applies.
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
			// Internal setter; writes the folder's id back into Folder_Id through the callback.
			internal set { Set<Folder>(ref _folder, value, p => Folder_Id = p); }
		}

		#endregion
		#endregion


		#region Methods

		#region Clone

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>Clone of this object</returns>
		public DeductibilityRate CloneObject()
		{
			// Copies only plain fields; the cached folder is not carried over, so the clone's
			// Folder_Id falls back to the copied key until Folder is read.
			return new DeductibilityRate()
			{
				  Id = this.Id
				, Version = this.Version
				, Modified = this.Modified
				, ModifiedBy = this.ModifiedBy
				, Created = this.Created
				, CreatedBy = this.CreatedBy
				, Folder_Id = this.Folder_Id
				, Rate = this.Rate
				, Name = this.Name
			};
		}
		/// <summary>
		/// Get Sub Values
		/// </summary>
		/// <returns>Dictionary with attribute and value</returns>
		public override IDictionary<string,string> GetSubCodes()
		{
			// Describes one lookup: follow Folder_Id to Folder.Id and return the folder's Code,
			// reported under the name "Folder".
			List<SubPropertyInfo> miList = new List<SubPropertyInfo>();
			SubPropertyInfo mi = new SubPropertyInfo();
			mi.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
			mi.ObjectPropertyType = typeof(Folder);
			mi.PropertyReferenceFrom = DeductibilityRate.Names.Folder_Id;
			mi.PropertyReferenceTo = "Id";
			mi.PropertyName = "Folder";
			miList.Add(mi);
			// Resolved by the base helper for this entity's Id.
			return GetSubCode<DeductibilityRate>(Id, miList);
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
			public static string Rate { get { return "Rate"; } }
			public static string Name { get { return "Name"; } }
			public static string Folder { get { return "Folder"; } }
			public static string Localized { get { return "Localized"; } }
			public static string NameLocalized { get { return "NameLocalized"; } }
			#endregion Properties
		}

	}
	#endregion
}
