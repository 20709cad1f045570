/*
 * Models one tracking entry against a task. It holds a status, a reason, an assignee, start and
 * end dates and times, an estimate type and value, an index, and billing fields. Scalar setters
 * all go through SetProperty keyed by the nested Names strings. Task, TaskStatus, Reason and
 * Assignee are DbIgnore navigation properties that read through Bind and write through Set,
 * passing false. Set's callback writes the new id into the matching *_Id column. GetSubCodes asks
 * the base class for the Code of the linked status and reason only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obdalin.CYTELIO.OM;
using System.Collections;

namespace Obdalin.CYTELIO.OM
{
    public class Tracking : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        protected int _version;
        public virtual int Version
        {
            get { return this._version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }
        protected DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return this._modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }
        protected Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return this._modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        protected DateTime? _created;
        public virtual DateTime? Created
        {
            get { return this._created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }
        protected Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return this._createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }
        /// <summary>
        /// Task_Id, TaskStatus_Id, Reason_Id and Assignee_Id are the stored keys; their navigation
        /// properties below resolve and cache the objects.
        /// </summary>
        protected Guid _task_Id;
        public virtual Guid Task_Id
        {
            get { return this._task_Id; }
            set { SetProperty(ref _task_Id, Names.Task_Id, value); }
        }

        protected Guid _taskStatus_Id;
        public virtual Guid TaskStatus_Id
        {
            get { return this._taskStatus_Id; }
            set { SetProperty(ref _taskStatus_Id, Names.TaskStatus_Id, value); }
        }
        protected string _description;
        public virtual string Description
        {
            get { return this._description; }
            set { SetProperty(ref _description, Names.Description, value); }
        }
        /// <summary>
        /// Dates are nullable DateTime and times are separate nullable TimeSpan columns. Each of
        /// the four can be null on its own, and none is computed from another.
        /// </summary>
        protected DateTime? _startDate;
        public virtual DateTime? StartDate
        {
            get { return this._startDate; }
            set { SetProperty(ref _startDate, Names.StartDate, value); }
        }
        protected DateTime? _endDate;
        public virtual DateTime? EndDate
        {
            get { return this._endDate; }
            set { SetProperty(ref _endDate, Names.EndDate, value); }
        }
        protected TimeSpan? _startTime;
        public virtual TimeSpan? StartTime
        {
            get { return this._startTime; }
            set { SetProperty(ref _startTime, Names.StartTime, value); }
        }
        protected TimeSpan? _endTime;
        public virtual TimeSpan? EndTime
        {
            get { return this._endTime; }
            set { SetProperty(ref _endTime, Names.EndTime, value); }
        }
        protected Guid _reason_Id;
        public virtual Guid Reason_Id
        {
            get { return this._reason_Id; }
            set { SetProperty(ref _reason_Id, Names.Reason_Id, value); }
        }
        /// <summary>
        /// EstimateType is an int and EstimateValue a long; this class stores both as given and
        /// applies no rule linking them.
        /// </summary>
        protected int _estimateType;
        public virtual int EstimateType
        {
            get { return this._estimateType; }
            set { SetProperty(ref _estimateType, Names.EstimateType, value); }
        }
        protected long _estimateValue;
        public virtual long EstimateValue
        {
            get { return this._estimateValue; }
            set { SetProperty(ref _estimateValue, Names.EstimateValue, value); }
        }
        protected Guid _assignee_Id;
        public virtual Guid Assignee_Id
        {
            get { return this._assignee_Id; }
            set { SetProperty(ref _assignee_Id, Names.Assignee_Id, value); }
        }
        protected int _index;
        public virtual int Index
        {
            get { return this._index; }
            set { SetProperty(ref _index, Names.Index, value); }
        }
        /// <summary>
        /// ToBill is a flag and QuantityToBill a decimal; the class stores both independently and
        /// does not check one against the other.
        /// </summary>
        protected bool _toBill;
        public virtual bool ToBill
        {
            get { return this._toBill; }
            set { SetProperty(ref _toBill, Names.ToBill, value); }
        }
        protected decimal _quantityToBill;
        public virtual decimal QuantityToBill
        {
            get { return this._quantityToBill; }
            set { SetProperty(ref _quantityToBill, Names.QuantityToBill, value); }
        }
        /// <summary>
        /// Task has no ObdaLinSerializeCustomDisplay attribute, unlike TaskStatus and Reason, and
        /// it is not among the GetSubCodes lookups.
        /// </summary>
        Task _task;
        [DbIgnore]
        [MetaInfo(PropertyName = "Task", ColumnId = "Task_Id", PropertyType = "Task")]
        public Task Task
        {
            // Passes the cached field and the current Task_Id to Bind with the same trailing false
            // used by every navigation property here.
            get { return Bind(ref _task, Task_Id, false); }
            set
            {
                // The callback writes the id it receives into Task_Id, so assigning Task also
                // updates the stored key through SetProperty.
                Set(ref _task,
                    value,
                    p => this.Task_Id = p,
                    false
                    );
            }
        }

        TaskStatus _taskStatus;
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "TaskStatus", ReferenceField = "TaskStatus_Id")]
        [MetaInfo(PropertyName = "TaskStatus", ColumnId = "TaskStatus_Id", PropertyType = "TaskStatus")]
        public TaskStatus TaskStatus
        {
            get { return Bind(ref _taskStatus, TaskStatus_Id, false); }
            set
            {
                Set(ref _taskStatus,
                    value,
                    p => this.TaskStatus_Id = p,
                    false
                    );
            }
        }

        TrackingReason _reason;
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Reason", ReferenceField = "Reason_Id")]
        [MetaInfo(PropertyName = "Reason", ColumnId = "Reason_Id", PropertyType = "TrackingReason")]
        public TrackingReason Reason
        {
            get { return Bind(ref _reason, Reason_Id, false); }
            set
            {
                Set(ref _reason,
                    value,
                    p => this.Reason_Id = p,
                    false
                    );
            }
        }

        /// <summary>
        /// Assignee, like Task, has no custom-display attribute and is not among the GetSubCodes
        /// lookups.
        /// </summary>
        Assignee _assignee;
        [DbIgnore]
        [MetaInfo(PropertyName = "Assignee", ColumnId = "Assignee_Id", PropertyType = "Assignee")]
        public Assignee Assignee
        {
            get { return Bind(ref _assignee, Assignee_Id, false); }
            set
            {
                Set(ref _assignee,
                    value,
                    p => this.Assignee_Id = p,
                    false);
            }
        }


        /// <summary>
        /// Copies Id and all scalar columns through the setters into a new Tracking. The cached
        /// Task, TaskStatus, Reason and Assignee objects are not carried over; the clone resolves
        /// them again from the copied ids.
        /// </summary>
        public Tracking CloneObject()
        {
            return new Tracking()
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Task_Id = this.Task_Id,
                TaskStatus_Id = this.TaskStatus_Id,
                Description = this.Description,
                StartDate = this.StartDate,
                EndDate = this.EndDate,
                StartTime = this.StartTime,
                EndTime = this.EndTime,
                Reason_Id = this.Reason_Id,
                EstimateType = this.EstimateType,
                EstimateValue = this.EstimateValue,
                Assignee_Id = this.Assignee_Id,
                Index = this.Index,
                ToBill = this.ToBill,
                QuantityToBill = this.QuantityToBill
            };
        }

        /// <summary>
        /// Builds two lookup descriptions, for TaskStatus then Reason, and passes them with this
        /// entry's Id to GetSubCode&lt;Tracking&gt;.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var queryData = new List<SubPropertyInfo>();

            // Follow TaskStatus_Id to the Id of a TaskStatus and return FolderCategory's Code
            // field, labelled "TaskStatus".
            var svTaskStatus = new SubPropertyInfo
            {
                FieldReturn = FolderCategory.Names.Code,
                ObjectPropertyType = typeof(TaskStatus),
                PropertyReferenceFrom = Tracking.Names.TaskStatus_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "TaskStatus"
            };
            queryData.Add(svTaskStatus);

            // Same shape for Reason_Id against TrackingReason, labelled "Reason".
            var svReason = new SubPropertyInfo
            {
                FieldReturn = FolderCategory.Names.Code,
                ObjectPropertyType = typeof(TrackingReason),
                PropertyReferenceFrom = Tracking.Names.Reason_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Reason"
            };
            queryData.Add(svReason);

            // Task and Assignee have ids on this row but no entries in the list, so no code is
            // looked up for them.
            return GetSubCode<Tracking>(this.Id, queryData);
        }

        /// <summary>
        /// Each key returns the literal name of its property, e.g. Names.QuantityToBill is
        /// "QuantityToBill"; SetProperty and SubPropertyInfo depend on these matching.
        /// </summary>
        public class Names
        {
            public static string Id { get => "Id"; }
            public static string Version { get => "Version"; }
            public static string Modified { get => "Modified"; }
            public static string ModifiedBy { get => "ModifiedBy"; }
            public static string Created { get => "Created"; }
            public static string CreatedBy { get => "CreatedBy"; }
            public static string Task_Id { get => "Task_Id"; }
            public static string TaskStatus_Id { get => "TaskStatus_Id"; }
            public static string Description { get => "Description"; }
            public static string StartDate { get => "StartDate"; }
            public static string EndDate { get => "EndDate"; }
            public static string StartTime { get => "StartTime"; }
            public static string EndTime { get => "EndTime"; }
            public static string Reason_Id { get => "Reason_Id"; }
            public static string EstimateType { get => "EstimateType"; }
            public static string EstimateValue { get => "EstimateValue"; }
            public static string Assignee_Id { get => "Assignee_Id"; }
            public static string Index { get => "Index"; }
            public static string ToBill { get => "ToBill"; }
            public static string QuantityToBill { get => "QuantityToBill"; }



            /// <summary>
            /// Navigation-property keys, matching the PropertyName values in MetaInfo.
            /// </summary>
            public static string Task { get => "Task"; }
            public static string TaskStatus { get => "TaskStatus"; }
            public static string Reason { get => "Reason"; }
            public static string Assignee { get => "Assignee"; }

        }
    }



}
