/*
 * Holds one language record as a change-tracked entity. Every setter goes through SetProperty with
 * a key from the nested Names class. Folder_Id and Folder share the _folder and _folder_Id fields,
 * so a held Folder decides which Folder_Id is reported. A second constructor copies descriptive
 * fields from a Global.Language, MandatoryField requires Code, and GetSubCodes describes the
 * Folder link so the folder's Code can be found for this record's Id. CloneObject reads through
 * the public getters, so derived values such as Folder_Id are copied as currently reported.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM
{
	/// <summary>
	/// Entity for a language row, keyed by Code, which is the only mandatory field. Folder_Id
	/// follows a held Folder.
	/// </summary>
	public class Language : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Ctor
		/// <summary>
		/// Constructor
		/// </summary>
		public Language() { }
		/// <summary>
		/// Copies only Code, ZALRINEXCode, Name and NameNative; Id, Version, audit fields and
		/// Folder_Id keep their defaults. A null argument gives an entity with every field at its
		/// default, the same as the parameterless constructor.
		/// </summary>
		public Language(Global.Language language)
		{
			if (language != null)
			{
				Code = language.Code;
				ZALRINEXCode = language.ZALRINEXCode;
				Name = language.Name;
				NameNative = language.NameNative;
			}
		}
		#endregion

		#region Members
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private string _code;
		private string _zalriNexCode;
		private string _name;
		private string _nameNative;
		#endregion

		#region Properties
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
			// When _folder is set, its Id wins over the stored _folder_Id.
			get { return _folder == null ? _folder_Id : _folder.Id; }
			// Writes only _folder_Id. While a Folder object is held, the getter keeps reporting
			// that folder's Id instead of the value set here.
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}
		public virtual string Code
		{
			get { return _code; }
			set { SetProperty(ref _code, Names.Code, value); }
		}
		public virtual string ZALRINEXCode
		{
			get { return _zalriNexCode; }
			set { SetProperty(ref _zalriNexCode, Names.ZALRINEXCode, value); }
		}
		public virtual string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, Names.Name, value); }
		}
		public virtual string NameNative
		{
			get { return _nameNative; }
			set { SetProperty(ref _nameNative, Names.NameNative, value); }
		}

		#endregion



		/// <summary>
		/// String keys passed to SetProperty and used as column or property names by MandatoryField
		/// and GetSubCodes; each value equals its member name.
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
			public static string Code { get { return "Code"; } }
			public static string ZALRINEXCode { get { return "ZALRINEXCode"; } }
			public static string Name { get { return "Name"; } }
			public static string NameNative { get { return "NameNative"; } }
			public static string Folder { get { return "Folder"; } }
		}

		#region Mandatory Field
		/// <summary>
		/// Builds a new list on every read, holding one entry that marks Code as a required string.
		/// </summary>
		[ObdaLinSerializeIgnore()]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>
				{
					new MandatoryField(Names.Code, typeof(string), "")
				};
			}
		}
		#endregion

		#region Folder
		/// <summary>
		/// Cache behind the Folder property; once it is non-null, it also supplies the value the
		/// Folder_Id getter returns.
		/// </summary>
		Folder _folder;
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = nameof(OM.Folder))]
		public Folder Folder
		{
			// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
			get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); }
			// Stores the folder through Set and passes a callback that writes through the
			// Folder_Id setter, so the id also goes through SetProperty.
			internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}
		#endregion

		/// <summary>
		/// Shallow field copy that includes Id, so the clone refers to the same stored row.
		/// Folder_Id is copied as its current value, a held Folder's Id if one is held.
		/// </summary>
		public Language CloneObject()
		{
			return new Language()
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Folder_Id = Folder_Id,
				Code = Code,
				ZALRINEXCode = ZALRINEXCode,
				Name = Name,
				NameNative = NameNative,
			};
		}

		/// <summary>
		/// Describes one link, from this record's Folder_Id to Folder's Id column, returning
		/// Folder's Code under the property name Folder. It then hands that list and this record's
		/// Id to GetSubCode&lt;Language&gt;.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> lstSubTypes = new List<SubPropertyInfo>();
			SubPropertyInfo st_Folder = new SubPropertyInfo();
			st_Folder.FieldReturn = Folder.Names.Code;
			st_Folder.ObjectPropertyType = typeof(OM.Folder);
			st_Folder.PropertyReferenceFrom = Names.Folder_Id;
			st_Folder.PropertyReferenceTo = "Id";
			st_Folder.PropertyName = Names.Folder;
			lstSubTypes.Add(st_Folder);

			return GetSubCode<Language>(Id, lstSubTypes);
		}
	}
}
