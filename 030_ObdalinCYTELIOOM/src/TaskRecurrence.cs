/*
 * Stores recurrence settings that point at one Task through Task_Id: two int counters, a nullable
 * plan date and a nullable end date, plus the usual version and audit fields. Setters go through
 * SetProperty with keys from Names, and the Task navigation property resolves through Bind and Set
 * as in Task. MandatoryField declares Task_Id as the one required field, and GetSubCodes supplies
 * no sub-codes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obdalin.CYTELIO.OM
{
	/// <summary>
	/// Task inside this class means Obdalin.CYTELIO.OM.Task, not the threading Task that is also
	/// imported here. The property named Task can share its type's name under normal C# lookup
	/// rules.
	/// </summary>
	public class TaskRecurrence : BaseOM, IHasId, IVersionOM, IAuditLog
    {
		#region Property_Names
        /// <summary>
        /// Keys passed to SetProperty. Task names the navigation property and Task_Id names its
        /// column.
        /// </summary>
        public class Names
		{
			public static string Id { get { return "Id"; } }			
		    public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Task_Id { get { return "Task_Id"; } }
			public static string Repeat { get { return "Repeat"; } }
			public static string RepeatEvery { get { return "RepeatEvery"; } }
			public static string PlanAt { get { return "PlanAt"; } }
			public static string EndDate { get { return "EndDate"; } }
			public static string Task { get { return "Task"; } }
		}

	    #endregion

		#region IVersionOM Members
        private int _version;
		public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }
		#endregion
		#region IVersionOM Members
        private DateTime? _modified;
		public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }
		#endregion
		#region IVersionOM Members
        private Guid _modifiedBy;
		public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
		#endregion
		#region IVersionOM Members
        private DateTime? _created;
		public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }
		#endregion
		#region IVersionOM Members
        private Guid _createdBy;
		public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }
		#endregion
		//Navigation property
		#region Task
        private Guid _task_Id;
		/// <summary>
		/// Task_Id is the only field listed in MandatoryField, so a recurrence is meant to
		/// reference a task. Until it is set, it holds Guid.Empty.
		/// </summary>
		public virtual Guid Task_Id
        {
            get { return _task_Id; }
            set { SetProperty(ref _task_Id, Names.Task_Id, value); }
        }

        private Task _task;
        /// <summary>
        /// Gets or sets Task
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Task", ColumnId = "Task_Id", PropertyType = "Task")]
        public Task Task
        {
            get { return Bind(ref _task, Task_Id, false, "Task"); }
            set
            {
                Set(ref _task, value, p => Task_Id = p, false, "Task");
            }
        }
        #endregion
        #region Repeat
		/// <summary>
		/// Repeat and RepeatEvery are ints that default to 0. This class puts no range on either of
		/// them.
		/// </summary>
		private int _repeat;
		public virtual int Repeat
        {
            get { return _repeat; }
            set { SetProperty(ref _repeat, Names.Repeat, value); }
        }
        #endregion
        #region RepeatEvery
		private int _repeatEvery;
		public virtual int RepeatEvery
        {
            get { return _repeatEvery; }
            set { SetProperty(ref _repeatEvery, Names.RepeatEvery, value); }
        }
        #endregion
		#region PlanAt
        /// <summary>
        /// PlanAt and EndDate are both nullable, and nothing in this class checks them against each
        /// other.
        /// </summary>
        private DateTime? _planAt;
		public virtual DateTime? PlanAt
        {
            get { return _planAt; }
            set { SetProperty(ref _planAt, Names.PlanAt, value); }
        }
		#endregion
		#region EndDate
        private DateTime? _endDate;
		public virtual DateTime? EndDate
        {
            get { return _endDate; }
            set { SetProperty(ref _endDate, Names.EndDate, value); }
        }
		#endregion
				
        /// <summary>
        /// A new list is built on every read, so a caller that changes the returned list does not
        /// affect later reads.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // The single entry names the Task_Id column, its Guid type and the label Task.
                return new List<MandatoryField> { new MandatoryField("Task_Id", typeof(Guid), "Task") };
            }
        }
				
        /// <summary>
        /// Copies only the scalar and id values. The clone's _task cache stays null, so its Task
        /// getter goes through Bind with the copied Task_Id.
        /// </summary>
        public TaskRecurrence CloneObject()
        {
            return new TaskRecurrence {Id = Id, Version = Version, Modified = Modified, ModifiedBy = ModifiedBy, Created = Created, CreatedBy = CreatedBy, Task_Id = Task_Id, Repeat = Repeat, RepeatEvery = RepeatEvery, PlanAt = PlanAt, EndDate = EndDate };
        }
        
        public override IDictionary<string, string> GetSubCodes()
        {            
            // Returns null rather than an empty dictionary, so callers of GetSubCodes have to
            // allow for null from this type.
            return null;            
        }

        public TaskRecurrence()
        { }

	}

}
