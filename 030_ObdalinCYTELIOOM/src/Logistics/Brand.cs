/*
 * Holds a brand as a coded, named record within a folder. It also carries a hidden flag, a typed
 * memo, and the version and audit members. Getters return the fields directly, and setters go
 * through SetProperty with the matching Names string. The class does no validation, so nothing
 * here checks Code for emptiness or uniqueness.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// Brand of items.
	/// </summary>
	public class Brand : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId
	{
		#region Fields
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		/// <summary>
		/// Folder_Id is a non-nullable Guid, and it reads as Guid.Empty until assigned.
		/// </summary>
		private System.Guid _folder_Id;
		/// <summary>
		/// Code and Name are stored exactly as set. No trimming, case change or length check
		/// happens in this class.
		/// </summary>
		private string _code;
		private string _name;
		/// <summary>
		/// IsHidden is a plain bool that defaults to false. Hiding a brand does not change any
		/// other field.
		/// </summary>
		private bool _isHidden;
		/// <summary>
		/// MemoType and Memo are stored separately. Nothing here checks that the memo text matches
		/// its type, or clears one when the other changes.
		/// </summary>
		private MemoType _memoType;
		private string _memo;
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
		public virtual string Code
		{
			get { return _code; }
			set { SetProperty<string>(ref _code, Names.Code, value); }
		}
		public virtual string Name
		{
			get { return _name; }
			set { SetProperty<string>(ref _name, Names.Name, value); }
		}
		public virtual bool IsHidden
		{
			get { return _isHidden; }
			set { SetProperty<bool>(ref _isHidden, Names.IsHidden, value); }
		}
		public virtual MemoType MemoType
		{
			get { return _memoType; }
			set { SetProperty<MemoType>(ref _memoType, Names.MemoType, value); }
		}
		public virtual string Memo
		{
			get { return _memo; }
			set { SetProperty<string>(ref _memo, Names.Memo, value); }
		}
		#endregion

		#region Names
		/// <summary>
		/// Each string equals its property's name, and the setters pass these strings instead of
		/// literals. Id names the identifier this class inherits.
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
			public static string Name { get { return "Name"; } }
			public static string IsHidden { get { return "IsHidden"; } }
			public static string MemoType { get { return "MemoType"; } }
			public static string Memo { get { return "Memo"; } }
		}
		#endregion
	}
}
