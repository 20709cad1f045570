/*
 * Describes a background process as data, following the same pattern as the other model classes:
 * stored properties read their fields directly and write through SetProperty with a Names key. The
 * stored part covers the module and folder links, name, type, status, progress, two flags, four
 * byte-array blobs for the DAL configuration and context with their Temp copies, and an end point.
 * The members in the Related region are marked DbIgnore and have no Names entry. ParamValues is
 * filled lazily through BindDictionary from the ProcessParamValue rows whose Process_Id equals
 * this process's Id. The other three are plain auto-properties that the caller sets before
 * starting the process.
 */
namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// Background process run for a module and folder by the general service, with its DAL configuration and progress.
	/// </summary>
	public class Process : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId, IObdalinGlobal
	{
		#region Fields
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _module_Id;
		private System.Guid _folder_Id;
		private string _name;
		private ProcessType _type;
		/// <summary>
		/// Status is a plain int with no enum here, so its values are interpreted elsewhere.
		/// </summary>
		private int _status;
		/// <summary>
		/// PercentageDone is stored as given. Nothing clamps it to 0–100, so a value of 150 would
		/// be kept as 150.
		/// </summary>
		private int _percentageDone;
		/// <summary>
		/// Active and Deleted are independent flags and both start false. Setting one does not
		/// change the other.
		/// </summary>
		private bool _active;
		private bool _deleted;
		/// <summary>
		/// The getters return the array itself. A caller that changes bytes inside it alters this
		/// object's data without going through the setter.
		/// </summary>
		private byte[] _dALConfig;
		private byte[] _dALContext;
		/// <summary>
		/// The Temp blobs sit beside DALConfig and DALContext. Nothing in this class copies one
		/// pair into the other.
		/// </summary>
		private byte[] _dALConfigTemp;
		private byte[] _dALContextTemp;
		/// <summary>
		/// EndPoint is a stored column, while GSEndPointName below is not stored and has no Names
		/// entry.
		/// </summary>
		private string _endPoint;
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
		public virtual System.Guid Module_Id
		{
			get { return _module_Id; }
			set { SetProperty<System.Guid>(ref _module_Id, Names.Module_Id, value); }
		}
		public virtual System.Guid Folder_Id
		{
			get { return _folder_Id; }
			set { SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value); }
		}
		public virtual string Name
		{
			get { return _name; }
			set { SetProperty<string>(ref _name, Names.Name, value); }
		}
		public virtual ProcessType Type
		{
			get { return _type; }
			set { SetProperty<ProcessType>(ref _type, Names.Type, value); }
		}
		public virtual int Status
		{
			get { return _status; }
			set { SetProperty<int>(ref _status, Names.Status, value); }
		}
		public virtual int PercentageDone
		{
			get { return _percentageDone; }
			set { SetProperty<int>(ref _percentageDone, Names.PercentageDone, value); }
		}
		public virtual bool Active
		{
			get { return _active; }
			set { SetProperty<bool>(ref _active, Names.Active, value); }
		}
		public virtual bool Deleted
		{
			get { return _deleted; }
			set { SetProperty<bool>(ref _deleted, Names.Deleted, value); }
		}
		public virtual byte[] DALConfig
		{
			get { return _dALConfig; }
			set { SetProperty<byte[]>(ref _dALConfig, Names.DALConfig, value); }
		}
		public virtual byte[] DALContext
		{
			get { return _dALContext; }
			set { SetProperty<byte[]>(ref _dALContext, Names.DALContext, value); }
		}
		public virtual byte[] DALConfigTemp
		{
			get { return _dALConfigTemp; }
			set { SetProperty<byte[]>(ref _dALConfigTemp, Names.DALConfigTemp, value); }
		}
		public virtual byte[] DALContextTemp
		{
			get { return _dALContextTemp; }
			set { SetProperty<byte[]>(ref _dALContextTemp, Names.DALContextTemp, value); }
		}
		public virtual string EndPoint
		{
			get { return _endPoint; }
			set { SetProperty<string>(ref _endPoint, Names.EndPoint, value); }
		}
		#endregion

		#region Related
		/// <summary>
		/// The field starts null, and the first read of ParamValues hands it by reference to
		/// BindDictionary to be filled.
		/// </summary>
		private System.Collections.Generic.IDictionary<string, string> _paramValues;
		/// <summary>
		/// Parameters handed to the process, keyed by ProcessParamValue.Key.
		/// </summary>
		[DbIgnore]
		public System.Collections.Generic.IDictionary<string, string> ParamValues
		{
			// BindDictionary receives the field, the row type, "Key" as the dictionary key,
			// "Process_Id" as the link column, this object's Id, and "Value" as the dictionary
			// value. For example, a ProcessParamValue with Process_Id equal to Id, Key "Mode" and
			// Value "Full" appears as ParamValues["Mode"] == "Full". The Id is read at the moment
			// of the call.
			get { return BindDictionary(ref _paramValues, typeof(ProcessParamValue), ProcessParamValue.Names.Key, ProcessParamValue.Names.Process_Id, Id, ProcessParamValue.Names.Value); }
		}

		/// <summary>
		/// Assemblies the general service loads to run the process; set by whoever starts it.
		/// </summary>
		[DbIgnore]
		public string[] AssembliesPath { get; set; }

		/// <summary>
		/// Version whose "GeneralServiceUrl" parameter gives the service address.
		/// </summary>
		[DbIgnore]
		public string WowVersion { get; set; }

		/// <summary>
		/// Name of the general service end point, appended to the service address.
		/// </summary>
		[DbIgnore]
		public string GSEndPointName { get; set; }
		#endregion

		#region Names
		/// <summary>
		/// Only stored properties appear here. ParamValues, AssembliesPath, WowVersion and
		/// GSEndPointName have no entry because none of them goes through SetProperty.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Module_Id { get { return "Module_Id"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string Name { get { return "Name"; } }
			public static string Type { get { return "Type"; } }
			public static string Status { get { return "Status"; } }
			public static string PercentageDone { get { return "PercentageDone"; } }
			public static string Active { get { return "Active"; } }
			public static string Deleted { get { return "Deleted"; } }
			public static string DALConfig { get { return "DALConfig"; } }
			public static string DALContext { get { return "DALContext"; } }
			public static string DALConfigTemp { get { return "DALConfigTemp"; } }
			public static string DALContextTemp { get { return "DALContextTemp"; } }
			public static string EndPoint { get { return "EndPoint"; } }
		}
		#endregion
	}
}
