/*
 * Groups Param records under one Code and owns them as a list. GetMappings declares the Params
 * relation with cascading insert, update and delete, and the Params property binds Params by
 * ParamGroup_Id in OrderNumber order. Otherwise it follows the shared entity pattern, with
 * Version, audit fields, a Folder link that feeds Folder_Id, Code as the one required field and a
 * GetSubCodes entry for the folder's Code.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
	public class ParamGroup : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Members
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private string _code;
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
			get { return _folder == null ? _folder_Id : _folder.Id; }
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}
		public virtual string Code
		{
			get { return _code; }
			set { SetProperty(ref _code, Names.Code, value); }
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
			public static string Code { get { return "Code"; } }
			public static string Folder { get { return "Folder"; } }
			public static string Params { get { return "Params"; } }
		}

		/// <summary>
		/// Returns a single mapping: Params of type Param, joined on Param.ParamGroup_Id, with the
		/// Delete, Insert and Update cascade flags combined, and OrderNumber as the order column.
		/// </summary>
		internal override IList<MapItem> GetMappings()
		{
			var ret = new List<MapItem>();

			ret.Add(new MapItem("Params", typeof(Param), Param.Names.ParamGroup_Id, Cascade.Delete | Cascade.Insert | Cascade.Update, true, true) { OrderColumn = Param.Names.OrderNumber });
			return ret;
		}

		#region Mandatory Field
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

		#region Params (Param)
		/// <summary>
		/// Cache behind Params, handed by reference to BindList and SetList.
		/// </summary>
		IList<Param> _params;
		[DbIgnore]
		[MetaInfo(PropertyName = "Params", IsList = true, PropertyType = "Param", ReferenceColumn = "ParamGroup_Id", ColumnId = "Id")]
		public virtual IList<Param> Params
		{
			// Binds on Param's ParamGroup_Id against this group's Id and passes OrderNumber as the
			// sort column, the same column the mapping uses.
			get { return BindList(ref _params, Param.Names.ParamGroup_Id, Id, true, Param.Names.OrderNumber); }
			set { SetList(ref _params, value); }
		}
		#endregion

		/// <summary>
		/// Copies Id and the scalar fields only. The Params list is not carried over, so the clone
		/// reaches children only through its own Params getter.
		/// </summary>
		public ParamGroup CloneObject()
		{
			return new ParamGroup()
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Folder_Id = Folder_Id,
				Code = Code,
			};
		}

		/// <summary>
		/// Only the Folder link is described here, not Params.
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

			return GetSubCode<ParamGroup>(Id, lstSubTypes);
		}
	}
}
