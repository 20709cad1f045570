/*
 * Models one link from a parent JournalLogType to a next JournalLogType, with an Order and a
 * Transformation, plus version, audit and folder fields. Related records are held both as Guid id
 * fields and as lazily resolved object fields. The object getters resolve from the ids, and the
 * object setters write the id back through a callback. Scalar setters go through SetProperty with
 * the matching Names key. CloneObject and GetSubCodes work only from the ids, not from loaded
 * objects.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	using System;
	using System.Web;
	using System.Collections.Generic;
	using System.Linq;
	using Obdalin;

	public class JournalLogTypeNext : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region MEMBERS
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _parentType_Id;
		private Guid _nextType_Id;
		private int _order;
		private Obdalin.CYTELIO.OM.TransformationType _transformation;
		private Obdalin.CYTELIO.OM.Folder _folder;
		private Obdalin.CYTELIO.OM.Logistics.JournalLogType _parentType;
		private Obdalin.CYTELIO.OM.Logistics.JournalLogType _nextType;
		#endregion

		#region Properties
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
		/// Once a Folder object is loaded, its Id is returned instead of the stored _folder_Id, so
		/// the loaded object takes precedence over the raw field.
		/// </summary>
		public virtual Guid Folder_Id
		{
			get
			{
				if (_folder == null)
					return _folder_Id;
				return _folder.Id;
			}
			// Only code in the same assembly can move the record to another folder, either here or
			// through the Folder setter.
			internal set
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}

		public virtual Guid ParentType_Id
		{
			get
			{
				return _parentType_Id;
			}
			set
			{
				SetProperty(ref _parentType_Id, Names.ParentType_Id, value);
			}
		}

		public virtual Guid NextType_Id
		{
			get
			{
				return _nextType_Id;
			}
			set
			{
				SetProperty(ref _nextType_Id, Names.NextType_Id, value);
			}
		}

		public virtual int Order
		{
			get
			{
				return _order;
			}
			set
			{
				SetProperty(ref _order, Names.Order, value);
			}
		}

		public virtual Obdalin.CYTELIO.OM.TransformationType Transformation
		{
			get
			{
				return _transformation;
			}
			set
			{
				SetProperty(ref _transformation, Names.Transformation, value);
			}
		}

		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// A new list is built on every read. Each entry pairs a required id column with
				// its navigation property name. Folder_Id is not listed, so only the parent and
				// next types are required.
				return new List<MandatoryField>() { new MandatoryField("ParentType_Id", typeof(System.Guid), "ParentType"), new MandatoryField("NextType_Id", typeof(System.Guid), "NextType") };
			}
		}

		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Obdalin.CYTELIO.OM.Folder Folder
		{
			get
			{
				// The local folder cache is tried first by the stored id. While that lookup
				// returns null it is repeated on every read, and Bind is the fallback.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				return _folder ?? Bind(ref _folder, _folder_Id);
			}
			internal set
			{
				// The callback copies the value Set passes it into Folder_Id, keeping the id
				// column in step with the assigned object.
				Set(ref _folder, value, p => Folder_Id = p);
			}
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "ParentType", ColumnId = "ParentType_Id", PropertyType = "JournalLogType")]
		public Obdalin.CYTELIO.OM.Logistics.JournalLogType ParentType
		{
			get
			{
				// The object is always resolved through the current ParentType_Id, so setting only
				// the id is enough to change the parent.
				return Bind(ref _parentType, ParentType_Id);
			}
			set
			{
				Set(ref _parentType, value, p => ParentType_Id = p);
			}
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "NextType", ColumnId = "NextType_Id", PropertyType = "JournalLogType")]
		public Obdalin.CYTELIO.OM.Logistics.JournalLogType NextType
		{
			get
			{
				return Bind(ref _nextType, NextType_Id);
			}
			set
			{
				Set(ref _nextType, value, p => NextType_Id = p);
			}
		}


		#endregion // PROPERTIES

		#region Clone members
		public JournalLogTypeNext CloneObject()
		{
			// Only ids and scalar values are copied; the clone resolves its Folder, ParentType and
			// NextType from those ids. Folder_Id is read through its getter, so if the source has
			// a loaded Folder, the clone gets that object's Id.
			return new JournalLogTypeNext()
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
				ParentType_Id = this.ParentType_Id
			,
				NextType_Id = this.NextType_Id
			,
				Order = this.Order
			,
				Transformation = this.Transformation
			};
		}

		#endregion	// Clone members

		#region Sub_Codes
		public override IDictionary<string, string> GetSubCodes()
		{
			// Each entry means: follow the PropertyReferenceFrom column to the target type's Id
			// and return that object's Code under PropertyName. Folder, ParentType and NextType
			// give three lookups.
			List<SubPropertyInfo> list = new List<SubPropertyInfo>();
			list.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder), PropertyReferenceFrom = "Folder_Id", PropertyReferenceTo = "Id", PropertyName = "Folder" });
			list.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Logistics.JournalLogType.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Logistics.JournalLogType), PropertyReferenceFrom = "ParentType_Id", PropertyReferenceTo = "Id", PropertyName = "ParentType" });
			list.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Logistics.JournalLogType.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Logistics.JournalLogType), PropertyReferenceFrom = "NextType_Id", PropertyReferenceTo = "Id", PropertyName = "NextType" });
			// The lookups are keyed by this record's Id, so a record whose Id is not yet set has
			// no row to resolve from.
			return base.GetSubCode<JournalLogTypeNext>(this.Id, list);
		}
		#endregion Sub_Codes

		#region NAMES
		/// <summary>
		/// These keys are the property names passed to SetProperty by each setter; each one returns
		/// a string equal to its own member name.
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
			public static string ParentType_Id { get { return "ParentType_Id"; } }
			public static string NextType_Id { get { return "NextType_Id"; } }
			public static string Order { get { return "Order"; } }
			public static string Transformation { get { return "Transformation"; } }
			public static string Folder { get { return "Folder"; } }
			public static string ParentType { get { return "ParentType"; } }
			public static string NextType { get { return "NextType"; } }
		#endregion // NAMES
		}
	}
}
