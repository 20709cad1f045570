/*
 * Holds one named parameter, identified by Key, with typed value slots, an OrderNumber and a link
 * to a ParamGroup. The value slots are string, decimal, 64-bit integer, date-time and long string.
 * Name is localizable: LocalizedProperties lists the entity's Name, LocalizedColumns lists
 * LocData's Name column, and NameLocalized reads through GetLocalizedValue. Two related objects
 * are cached beside their ids, Folder in _folder and Group in _group, and each setter writes the
 * matching id. GetSubCodes lists both links so the folder's and the group's Codes can be looked up
 * for this record's Id.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
	public class Param : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocThird, ILocalizable
	{
		#region Members
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		/// <summary>
		/// Id of the owning ParamGroup. ParamGroup binds its Params list on this column and maps it
		/// with cascades.
		/// </summary>
		private Guid _paramGroup_Id;
		private string _key;
		private string _name;
		/// <summary>
		/// Sort key inside a group; ParamGroup names it as the order column for both its Params
		/// mapping and its Params list.
		/// </summary>
		private int _orderNumber;
		/// <summary>
		/// Value slots are kept apart by type. The nullable ones default to null, and nothing in
		/// this class checks how many of them are filled.
		/// </summary>
		private string _valueString;
		private decimal? _valueDecimal;
		private long? _valueInt64;
		private DateTime? _valueDateTime;
		private string _valueLongString;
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
			// A held Folder object overrides the stored _folder_Id, so a lazily loaded folder
			// decides the reported id.
			get { return _folder == null ? _folder_Id : _folder.Id; }
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}
		public virtual Guid ParamGroup_Id
		{
			get { return _paramGroup_Id; }
			set { SetProperty(ref _paramGroup_Id, Names.ParamGroup_Id, value); }
		}
		public virtual string Key
		{
			get { return _key; }
			set { SetProperty(ref _key, Names.Key, value); }
		}
		public virtual string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, Names.Name, value); }
		}
		public virtual int OrderNumber
		{
			get { return _orderNumber; }
			set { SetProperty(ref _orderNumber, Names.OrderNumber, value); }
		}
		public virtual string ValueString
		{
			get { return _valueString; }
			set { SetProperty(ref _valueString, Names.ValueString, value); }
		}
		public virtual decimal? ValueDecimal
		{
			get { return _valueDecimal; }
			set { SetProperty(ref _valueDecimal, Names.ValueDecimal, value); }
		}
		public virtual Int64? ValueInt64
		{
			get { return _valueInt64; }
			set { SetProperty(ref _valueInt64, Names.ValueInt64, value); }
		}
		public virtual DateTime? ValueDateTime
		{
			get { return _valueDateTime; }
			set { SetProperty(ref _valueDateTime, Names.ValueDateTime, value); }
		}
		public virtual string ValueLongString
		{
			get { return _valueLongString; }
			set { SetProperty(ref _valueLongString, Names.ValueLongString, value); }
		}
		/// <summary>
		/// Names the entity property to localize, in a new one-element array on each read.
		/// LocalizedColumns below holds LocData's Name column in the same position.
		/// </summary>
		public virtual string[] LocalizedProperties
		{
			get { return new string[] {
					Names.Name,
				}; }
		}
		public virtual string[] LocalizedColumns
		{
			get { return new string[] {
					LocData.Names.Name,
				}; }
		}
		#endregion



		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string ParamGroup_Id { get { return "ParamGroup_Id"; } }
			public static string Key { get { return "Key"; } }
			public static string Name { get { return "Name"; } }
			public static string OrderNumber { get { return "OrderNumber"; } }
			public static string ValueString { get { return "ValueString"; } }
			public static string ValueDecimal { get { return "ValueDecimal"; } }
			public static string ValueInt64 { get { return "ValueInt64"; } }
			public static string ValueDateTime { get { return "ValueDateTime"; } }
			public static string ValueLongString { get { return "ValueLongString"; } }
			public static string Folder { get { return "Folder"; } }
			public static string Group { get { return "Group"; } }
			public static string Localized { get { return "Localized"; } }
			public static string NameLocalized { get { return "NameLocalized"; } }
		}

		#region Mandatory Field
		/// <summary>
		/// Key is the only required field; Name and every value slot are absent from this list.
		/// </summary>
		[ObdaLinSerializeIgnore()]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>
				{
					new MandatoryField(Names.Key, typeof(string), "")
				};
			}
		}
		#endregion

		#region Additional read-only properties
		// Localized
		[DbIgnore]
		public string NameLocalized { get { return GetLocalizedValue(Names.Name, Name); } }
		#endregion

		#region Folder
		Folder _folder;
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = nameof(OM.Folder))]
		public Folder Folder
		{
			// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
			get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); }
			internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}
		#endregion

		#region Group (ParamGroup)
		/// <summary>
		/// Cache for Group. Unlike Folder, it has no local lookup first: the getter goes straight
		/// to Bind with ParamGroup_Id.
		/// </summary>
		ParamGroup _group;
		[DbIgnore]
		[ObdaLinSerializeCustomDisplay(Name = "Group", ReferenceField = "ParamGroup_Id")]
		[MetaInfo(PropertyName = "Group", ColumnId = "ParamGroup_Id", PropertyType = nameof(ParamGroup))]
		public ParamGroup Group
		{
			get { return Bind(ref _group, ParamGroup_Id); }
			// Public setter, unlike Folder's internal one. The callback writes the new id through
			// ParamGroup_Id, so the stored link follows the assigned group.
			set { Set(ref _group, value, p => ParamGroup_Id = p); }
		}
		#endregion

		/// <summary>
		/// Copies Id and every scalar field but not the cached Folder or Group objects. Folder_Id
		/// is read through its getter, so a held folder's Id is what the clone gets.
		/// </summary>
		public Param CloneObject()
		{
			return new Param()
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Folder_Id = Folder_Id,
				ParamGroup_Id = ParamGroup_Id,
				Key = Key,
				Name = Name,
				OrderNumber = OrderNumber,
				ValueString = ValueString,
				ValueDecimal = ValueDecimal,
				ValueInt64 = ValueInt64,
				ValueDateTime = ValueDateTime,
				ValueLongString = ValueLongString,
			};
		}
		/// <summary>
		/// Builds two links, Folder_Id to Folder's Id and ParamGroup_Id to ParamGroup's Id. Each
		/// link returns the target's Code under the property names Folder and Group, and both are
		/// resolved for this record's Id.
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
			SubPropertyInfo st_Group = new SubPropertyInfo();
			st_Group.FieldReturn = ParamGroup.Names.Code;
			st_Group.ObjectPropertyType = typeof(ParamGroup);
			st_Group.PropertyReferenceFrom = Names.ParamGroup_Id;
			st_Group.PropertyReferenceTo = ParamGroup.Names.Id;
			st_Group.PropertyName = Names.Group;
			lstSubTypes.Add(st_Group);

			return GetSubCode<Param>(Id, lstSubTypes);
		}
	}
}
