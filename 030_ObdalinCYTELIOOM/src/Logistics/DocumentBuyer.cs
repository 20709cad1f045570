/*
 * Carries only the shared version, audit and folder values of a buyer record, each behind a
 * virtual property whose setter passes the field by ref and its Names key to the inherited
 * SetProperty.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// The buyer side of a document; the DAL reads only its identity, audit and folder columns.
	/// </summary>
	public class DocumentBuyer : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Fields
		/// <summary>
		/// Version starts at 0, Created and Modified at null, and the three Guid values at
		/// Guid.Empty until they are set.
		/// </summary>
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _folder_Id;
		#endregion

		#region Properties
		public virtual int Version
		{
			get { return _version; }
			set { SetProperty<int>(ref _version, Names.Version, value); }
		}
		public virtual System.Nullable<System.DateTime> Modified
		{
			get { return _modified; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _modified, Names.Modified, value); }
		}
		public virtual System.Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty<System.Guid>(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual System.Nullable<System.DateTime> Created
		{
			get { return _created; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _created, Names.Created, value); }
		}
		public virtual System.Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty<System.Guid>(ref _createdBy, Names.CreatedBy, value); }
		}
		public virtual System.Guid Folder_Id
		{
			get { return _folder_Id; }
			set { SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value); }
		}
		#endregion

		#region Names
		/// <summary>
		/// Its seven keys match the six properties plus Id, which has no field in this class; a
		/// renamed property needs its key renamed too.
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
		}
		#endregion
	}
}
