/*
 * Represents a result set that belongs to a folder and a job, carries an optional expiry time, and
 * exposes its child items as two bound lists. Scalar fields are stored through SetProperty. The
 * Folder and Job references are resolved on read from their id fields, and assigning a reference
 * writes an id back into the matching id field through the callback passed to Set. GetMappings
 * ties Items to ResultsetItem rows by their Resultset_Id, and GetSubCodes asks for the folder's
 * Code through the Folder_Id link.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
	public class Resultset : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		/// <summary>
		/// Besides the stored fields, this also names Folder, Job, Items and BaseItems, which have
		/// no column of their own; Folder and Job are passed to Set under these names.
		/// </summary>
		public class Names
		{
			public static string Id
			{
				get { return "Id"; }
			}
			public static string Version
			{
				get { return "Version"; }
			}
			public static string Modified
			{
				get { return "Modified"; }
			}
			public static string ModifiedBy
			{
				get { return "ModifiedBy"; }
			}
			public static string Created
			{
				get { return "Created"; }
			}
			public static string CreatedBy
			{
				get { return "CreatedBy"; }
			}
			public static string Folder_Id
			{
				get { return "Folder_Id"; }
			}
			public static string Job_Id
			{
				get { return "Job_Id"; }
			}
			public static string Expires
			{
				get { return "Expires"; }
			}
			public static string Folder
			{
				get { return "Folder"; }
			}
			public static string Job
			{
				get { return "Job"; }
			}
			public static string Items
			{
				get { return "Items"; }
			}
			public static string BaseItems
			{
				get { return "BaseItems"; }
			}
		}

		private int _version;
		private Nullable<DateTime> _modified;
		private Guid _modifiedBy;
		private Nullable<DateTime> _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _job_Id;
		private Nullable<DateTime> _expires;
		private Folder _folder;
		private Job _job;
		private IList<ResultsetItem> _items;
		private IList<BaseResultsetItem> _baseItems;
		/// <summary>
		/// Declares one child mapping: ResultsetItem rows whose Resultset_Id equals this Id, with
		/// Cascade.DeleteReferenceModify. BaseItems is bound by the same column but has no mapping
		/// here.
		/// </summary>
		internal override IList<MapItem> GetMappings()
		{
			return new List<MapItem>
				{
					new MapItem(Names.Items, typeof(ResultsetItem), ResultsetItem.Names.Resultset_Id, Cascade.DeleteReferenceModify, true, true)
				};
		}

		#region Scalar properties

		public virtual int Version
		{
			get { return this._version; }
			set { SetProperty(ref this._version, Names.Version, value); }
		}
		public virtual Nullable<DateTime> Modified
		{
			get { return this._modified; }
			set { SetProperty(ref this._modified, Names.Modified, value); }
		}
		public virtual Guid ModifiedBy
		{
			get { return this._modifiedBy; }
			set { SetProperty(ref this._modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual Nullable<DateTime> Created
		{
			get { return this._created; }
			set { SetProperty(ref this._created, Names.Created, value); }
		}
		public virtual Guid CreatedBy
		{
			get { return this._createdBy; }
			set { SetProperty(ref this._createdBy, Names.CreatedBy, value); }
		}
		public virtual Guid Folder_Id
		{
			get
			{
				// A loaded folder wins over the stored id, so once Folder has been assigned or
				// resolved this returns that folder's Id even if _folder_Id holds another value.
				if (this._folder != null)
					return this._folder.Id;
				return this._folder_Id;
			}
			// Internal, like the Folder setter, so only code in this assembly can move the
			// resultset to another folder.
			internal set { SetProperty(ref this._folder_Id, Names.Folder_Id, value); }
		}
		public virtual Guid Job_Id
		{
			get { return this._job_Id; }
			set { SetProperty(ref this._job_Id, Names.Job_Id, value); }
		}
		public virtual Nullable<DateTime> Expires
		{
			get { return this._expires; }
			set { SetProperty(ref this._expires, Names.Expires, value); }
		}
		#endregion

		#region Reference properties
		[ObdaLinSerializeIgnore, DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get {
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (this._folder == null) this._folder = DataProviderUtilities.GetLocalFolder(this._folder_Id);
			return this._folder ?? Bind(ref this._folder, this._folder_Id); }
			// The callback writes the Guid that Set hands it into Folder_Id, keeping the stored id
			// in step with the assigned folder.
			internal set { Set(ref this._folder, value, (p) => { this.Folder_Id = p; }, false, Names.Folder); }
            
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Job", ColumnId = "Job_Id", PropertyType = "Job")]
		public Job Job
		{
			// Unlike Folder, Job has no local lookup and is bound straight from Job_Id.
			get { return Bind(ref this._job, this.Job_Id); }
			set { Set(ref this._job, value, (p) => { this.Job_Id = p; }, false, Names.Job); }
		}
		#endregion
		[DbIgnore]
		[MetaInfo(PropertyName = "Items", IsList = true, PropertyType = "ResultsetItem", ReferenceColumn = "Resultset_Id", ColumnId = "Id")]
		public virtual IList<ResultsetItem> Items
		{
			// Both lists select rows whose Resultset_Id equals this Id and differ only in the item
			// type bound.
			get { return this.BindList(ref this._items, ResultsetItem.Names.Resultset_Id, this.Id, true); }
			set { this.SetList(ref this._items, value, true); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "BaseItems", IsList = true, PropertyType = "BaseResultsetItem", ReferenceColumn = "Resultset_Id", ColumnId = "Id")]
		public virtual IList<BaseResultsetItem> BaseItems
		{
			get { return this.BindList(ref this._baseItems, BaseResultsetItem.Names.Resultset_Id, this.Id, true); }
			set { this.SetList(ref this._baseItems, value, true); }
		}
		

		#region Copy methods
		/// <summary>
		/// Copies only scalar fields, leaving Folder, Job, Items and BaseItems for their getters to
		/// resolve again from the copied ids. Folder_Id is read through its getter, so a loaded
		/// folder's Id is what gets copied.
		/// </summary>
		public Resultset CloneObject()
		{
			var newOM = new Resultset();
			newOM.Id = this.Id;
			newOM.Version = this.Version;
			newOM.Modified = this.Modified;
			newOM.ModifiedBy = this.ModifiedBy;
			newOM.Created = this.Created;
			newOM.CreatedBy = this.CreatedBy;
			newOM.Folder_Id = this.Folder_Id;
			newOM.Job_Id = this.Job_Id;
			newOM.Expires = this.Expires;
			return newOM;
		}
		#endregion

        public override IDictionary<String, String> GetSubCodes()
        {
			// Describes one lookup: follow Folder_Id to a Folder's Id and return its Code under
			// the name Folder. GetSubCode then resolves it for this record's Id.
			List<SubPropertyInfo> props = new List<SubPropertyInfo>();
			props.Add(new SubPropertyInfo() { FieldReturn = Folder.Names.Code, ObjectPropertyType = typeof(Folder), PropertyReferenceFrom = Resultset.Names.Folder_Id, PropertyReferenceTo = "Id", PropertyName = "Folder" });
			return this.GetSubCode<Resultset>(this.Id, props);
		}

    }
}
