/*
 * Records one run of a process as plain data: the links to the process and to a schedule, three
 * nullable times, a status, an optional status note id, an error text and an Active flag. As in
 * the other model classes, getters return the fields directly and setters go through SetProperty
 * with the matching Names string. The class holds no logic. It sets no times by itself, derives
 * nothing from Status, and does not check that the times are in order.
 */
namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// One queued or finished run of a process, with its start, end and status.
	/// </summary>
	public class ProcessQueue : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{
		#region Fields
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		/// <summary>
		/// Process_Id and Schedule_Id are non-nullable Guids, so an unset link reads as Guid.Empty.
		/// </summary>
		private System.Guid _process_Id;
		private System.Guid _schedule_Id;
		/// <summary>
		/// Start, Started and Ended are three separate nullable times, and any of them may be null.
		/// Nothing here fills Started or Ended, or checks Start &lt;= Started &lt;= Ended.
		/// </summary>
		private System.Nullable<System.DateTime> _start;
		private System.Nullable<System.DateTime> _started;
		private System.Nullable<System.DateTime> _ended;
		/// <summary>
		/// This Status is a plain int of its own and is separate from Process.Status. Changing one
		/// does not touch the other.
		/// </summary>
		private int _status;
		/// <summary>
		/// StatusNoteLocId is a nullable int, so a run without a note keeps null rather than 0.
		/// </summary>
		private System.Nullable<int> _statusNoteLocId;
		/// <summary>
		/// StatusError is free text stored as given. Nothing here ties it to the value of Status.
		/// </summary>
		private string _statusError;
		/// <summary>
		/// Active defaults to false until it is set.
		/// </summary>
		private bool _active;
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
		public virtual System.Guid Process_Id
		{
			get { return _process_Id; }
			set { SetProperty<System.Guid>(ref _process_Id, Names.Process_Id, value); }
		}
		public virtual System.Guid Schedule_Id
		{
			get { return _schedule_Id; }
			set { SetProperty<System.Guid>(ref _schedule_Id, Names.Schedule_Id, value); }
		}
		public virtual System.Nullable<System.DateTime> Start
		{
			get { return _start; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _start, Names.Start, value); }
		}
		public virtual System.Nullable<System.DateTime> Started
		{
			get { return _started; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _started, Names.Started, value); }
		}
		public virtual System.Nullable<System.DateTime> Ended
		{
			get { return _ended; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _ended, Names.Ended, value); }
		}
		public virtual int Status
		{
			get { return _status; }
			set { SetProperty<int>(ref _status, Names.Status, value); }
		}
		public virtual System.Nullable<int> StatusNoteLocId
		{
			get { return _statusNoteLocId; }
			set { SetProperty<System.Nullable<int>>(ref _statusNoteLocId, Names.StatusNoteLocId, value); }
		}
		public virtual string StatusError
		{
			get { return _statusError; }
			set { SetProperty<string>(ref _statusError, Names.StatusError, value); }
		}
		public virtual bool Active
		{
			get { return _active; }
			set { SetProperty<bool>(ref _active, Names.Active, value); }
		}
		#endregion

		#region Names
		/// <summary>
		/// The strings equal the property names. Id refers to the inherited identifier, not to a
		/// member declared here.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Process_Id { get { return "Process_Id"; } }
			public static string Schedule_Id { get { return "Schedule_Id"; } }
			public static string Start { get { return "Start"; } }
			public static string Started { get { return "Started"; } }
			public static string Ended { get { return "Ended"; } }
			public static string Status { get { return "Status"; } }
			public static string StatusNoteLocId { get { return "StatusNoteLocId"; } }
			public static string StatusError { get { return "StatusError"; } }
			public static string Active { get { return "Active"; } }
		}
		#endregion
	}
}
