/*
 * Holds one task record as an object-model entity. It has scalar fields for dates, times, flags
 * and billing amounts, plus Guid id columns, each paired with a navigation object. Every setter
 * hands its value to the inherited SetProperty with a key from the nested Names class, so all
 * property writes pass through one base-class path. Each navigation getter calls Bind with its
 * cached field and the current id, and each navigation setter calls Set with a callback that
 * writes the matching id property. CloneObject copies ids and scalars only, and GetSubCodes tells
 * the inherited GetSubCode which referenced records supply a code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.OM
{
	/// <summary>
	/// Inside this namespace the simple name Task binds to this class rather than
	/// System.Threading.Tasks.Task. Names declared in the enclosing namespace win over using
	/// directives, so code here that needs the threading type must qualify it.
	/// </summary>
	public class Task : BaseOM, IHasId, IVersionOM, IAuditLog
    {
		#region Property_Names
        /// <summary>
        /// String keys, one per property, each returned from a static getter. Setters pass them to
        /// SetProperty, and GetSubCodes uses them as PropertyReferenceFrom, so a renamed property
        /// needs its entry here kept in step. The _Id entries name id columns, and the entries
        /// without the suffix name the navigation properties.
        /// </summary>
        public class Names
		{
			public static string Id { get { return "Id"; } }			
		    public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string ForUser_Id { get { return "ForUser_Id"; } }
			public static string ForContact_Id { get { return "ForContact_Id"; } }
			public static string ForCustomer_Id { get { return "ForCustomer_Id"; } }
			public static string ForSupplier_Id { get { return "ForSupplier_Id"; } }
			public static string ForPerson_Id { get { return "ForPerson_Id"; } }
			public static string ForProspect_Id { get { return "ForProspect_Id"; } }
			public static string Type_Id { get { return "Type_Id"; } }
			public static string Category_Id { get { return "Category_Id"; } }
			public static string Description { get { return "Description"; } }
			public static string StartDate { get { return "StartDate"; } }
			public static string StartTime { get { return "StartTime"; } }
			public static string DueDate { get { return "DueDate"; } }
			public static string Priority_Id { get { return "Priority_Id"; } }
			public static string Address_Id { get { return "Address_Id"; } }
			public static string Repeat { get { return "Repeat"; } }
			public static string Status_Id { get { return "Status_Id"; } }
			public static string ForAgent_Id { get { return "ForAgent_Id"; } }
			public static string IsOpen { get { return "IsOpen"; } }
			public static string Ticket_Id { get { return "Ticket_Id"; } }
			public static string Opportunity_Id { get { return "Opportunity_Id"; } }
			public static string EndDate { get { return "EndDate"; } }
			public static string EndTime { get { return "EndTime"; } }
			public static string AddressType { get { return "AddressType"; } }
			public static string ExternalCode { get { return "ExternalCode"; } }
			public static string IsFirstTask { get { return "IsFirstTask"; } }
			public static string ToBill { get { return "ToBill"; } }
			public static string DocumentDetail_Id { get { return "DocumentDetail_Id"; } }
			public static string QtyToBill { get { return "QtyToBill"; } }
			public static string Duration { get { return "Duration"; } }
			public static string IsTimeTracking { get { return "IsTimeTracking"; } }
			public static string ForContact { get { return "ForContact"; } }
			public static string ForCustomer { get { return "ForCustomer"; } }
			public static string ForSupplier { get { return "ForSupplier"; } }
			public static string ForPerson { get { return "ForPerson"; } }
			public static string ForProspect { get { return "ForProspect"; } }
			public static string Type { get { return "Type"; } }
			public static string Category { get { return "Category"; } }
			public static string Priority { get { return "Priority"; } }
			public static string Address { get { return "Address"; } }
			public static string Status { get { return "Status"; } }
			public static string ForAgent { get { return "ForAgent"; } }
			public static string Ticket { get { return "Ticket"; } }
			public static string Opportunity { get { return "Opportunity"; } }
			public static string DocumentDetail { get { return "DocumentDetail"; } }
		}

	    #endregion

		#region IVersionOM Members
        /// <summary>
        /// Version and the four audit members that follow make up the IVersionOM part; each keeps
        /// its value in a private field that is only written through SetProperty.
        /// </summary>
        private int _version;
		public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }
		#endregion
		#region IVersionOM Members
        /// <summary>
        /// Modified and Created are nullable, so a record can exist with no timestamp, while
        /// ModifiedBy and CreatedBy are plain Guids that hold Guid.Empty until assigned.
        /// </summary>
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
		#region IAuditLog Members
        /// <summary>
        /// ForUser_Id is a bare Guid column with no navigation property beside it, unlike the id
        /// columns below.
        /// </summary>
        private Guid _forUser_Id;
		public virtual Guid ForUser_Id
        {
            get { return _forUser_Id; }
            set { SetProperty(ref _forUser_Id, Names.ForUser_Id, value); }
        }
		#endregion
		//Navigation property
		#region ForContact
        private Guid _forContact_Id;
		/// <summary>
		/// Id column for the contact reference. Writing it directly changes only this column; the
		/// cached _forContact field is separate state and is not touched here.
		/// </summary>
		public virtual Guid ForContact_Id
        {
            get { return _forContact_Id; }
            set { SetProperty(ref _forContact_Id, Names.ForContact_Id, value); }
        }

        /// <summary>
        /// Cache for the navigation object. It starts null and is passed by ref to Bind and Set, so
        /// those calls can replace it.
        /// </summary>
        private Contact _forContact;
        /// <summary>
        /// Gets or sets ForContact
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ForContact", ColumnId = "ForContact_Id", PropertyType = "Contact")]
        public Contact ForContact
        {
            // Delegates entirely to Bind, passing the cache, the current ForContact_Id, false and
            // the property name. Every navigation getter in this class uses the same call shape.
            get { return Bind(ref _forContact, ForContact_Id, false, "ForContact"); }
            set
            {
                // The lambda writes through the ForContact_Id property, so any id that Set hands
                // it is recorded through SetProperty just like a direct assignment.
                Set(ref _forContact, value, p => ForContact_Id = p, false, "ForContact");
            }
        }
        #endregion
        #region ForCustomer
        private Guid _forCustomer_Id;
		/// <summary>
		/// Same id-plus-navigation pairing as ForContact. GetSubCodes joins on this column to fetch
		/// the customer's Code.
		/// </summary>
		public virtual Guid ForCustomer_Id
        {
            get { return _forCustomer_Id; }
            set { SetProperty(ref _forCustomer_Id, Names.ForCustomer_Id, value); }
        }

        private Customer _forCustomer;
        /// <summary>
        /// Gets or sets ForCustomer
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ForCustomer", ColumnId = "ForCustomer_Id", PropertyType = "Customer")]
        public Customer ForCustomer
        {
            get { return Bind(ref _forCustomer, ForCustomer_Id, false, "ForCustomer"); }
            set
            {
                Set(ref _forCustomer, value, p => ForCustomer_Id = p, false, "ForCustomer");
            }
        }
        #endregion
        #region ForSupplier
        private Guid _forSupplier_Id;
		/// <summary>
		/// GetSubCodes joins on this column to read the supplier's Code under the name ForSupplier.
		/// </summary>
		public virtual Guid ForSupplier_Id
        {
            get { return _forSupplier_Id; }
            set { SetProperty(ref _forSupplier_Id, Names.ForSupplier_Id, value); }
        }

        private Supplier _forSupplier;
        /// <summary>
        /// Gets or sets ForSupplier
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ForSupplier", ColumnId = "ForSupplier_Id", PropertyType = "Supplier")]
        public Supplier ForSupplier
        {
            get { return Bind(ref _forSupplier, ForSupplier_Id, false, "ForSupplier"); }
            set
            {
                Set(ref _forSupplier, value, p => ForSupplier_Id = p, false, "ForSupplier");
            }
        }
        #endregion
        #region ForPerson
        private Guid _forPerson_Id;
		/// <summary>
		/// GetSubCodes joins on this column to read the person's Code under the name ForPerson.
		/// </summary>
		public virtual Guid ForPerson_Id
        {
            get { return _forPerson_Id; }
            set { SetProperty(ref _forPerson_Id, Names.ForPerson_Id, value); }
        }

        private Person _forPerson;
        /// <summary>
        /// Gets or sets ForPerson
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ForPerson", ColumnId = "ForPerson_Id", PropertyType = "Person")]
        public Person ForPerson
        {
            get { return Bind(ref _forPerson, ForPerson_Id, false, "ForPerson"); }
            set
            {
                Set(ref _forPerson, value, p => ForPerson_Id = p, false, "ForPerson");
            }
        }
        #endregion
        #region ForProspect
        private Guid _forProspect_Id;
		/// <summary>
		/// The navigation type for this column is the Logistics Prospect, and GetSubCodes reads its
		/// Code through this id.
		/// </summary>
		public virtual Guid ForProspect_Id
        {
            get { return _forProspect_Id; }
            set { SetProperty(ref _forProspect_Id, Names.ForProspect_Id, value); }
        }

        private Obdalin.CYTELIO.OM.Logistics.Prospect _forProspect;
        /// <summary>
        /// Gets or sets ForProspect
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ForProspect", ColumnId = "ForProspect_Id", PropertyType = "Prospect")]
        public Obdalin.CYTELIO.OM.Logistics.Prospect ForProspect
        {
            get { return Bind(ref _forProspect, ForProspect_Id, false, "ForProspect"); }
            set
            {
                Set(ref _forProspect, value, p => ForProspect_Id = p, false, "ForProspect");
            }
        }
        #endregion
        #region Type
        private Guid _type_Id;
		/// <summary>
		/// Type and Category both reference FolderCategory, so each keeps its own id column and
		/// cache. GetSubCodes lists them as two separate entries that read the same Code field.
		/// </summary>
		public virtual Guid Type_Id
        {
            get { return _type_Id; }
            set { SetProperty(ref _type_Id, Names.Type_Id, value); }
        }

        private FolderCategory _type;
        /// <summary>
        /// Gets or sets Type
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Type", ColumnId = "Type_Id", PropertyType = "FolderCategory")]
        public FolderCategory Type
        {
            get { return Bind(ref _type, Type_Id, false, "Type"); }
            set
            {
                Set(ref _type, value, p => Type_Id = p, false, "Type");
            }
        }
        #endregion
        #region Category
        private Guid _category_Id;
		public virtual Guid Category_Id
        {
            get { return _category_Id; }
            set { SetProperty(ref _category_Id, Names.Category_Id, value); }
        }

        private FolderCategory _category;
        /// <summary>
        /// Gets or sets Category
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Category", ColumnId = "Category_Id", PropertyType = "FolderCategory")]
        public FolderCategory Category
        {
            get { return Bind(ref _category, Category_Id, false, "Category"); }
            set
            {
                Set(ref _category, value, p => Category_Id = p, false, "Category");
            }
        }
        #endregion
		#region Description
        private string _description;
		public virtual string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, Names.Description, value); }
        }
		#endregion
		#region StartDate
        /// <summary>
        /// Date and time of day are kept in separate nullable fields, so either can be null on its
        /// own. Nothing here rejects a start time that has no start date.
        /// </summary>
        private DateTime? _startDate;
		public virtual DateTime? StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, Names.StartDate, value); }
        }
		#endregion
		#region StartTime
        private TimeSpan? _startTime;
		public virtual TimeSpan? StartTime
        {
            get { return _startTime; }
            set { SetProperty(ref _startTime, Names.StartTime, value); }
        }
		#endregion
		#region DueDate
        /// <summary>
        /// DueDate has no time part of its own, unlike the StartDate/StartTime and EndDate/EndTime
        /// pairs.
        /// </summary>
        private DateTime? _dueDate;
		public virtual DateTime? DueDate
        {
            get { return _dueDate; }
            set { SetProperty(ref _dueDate, Names.DueDate, value); }
        }
		#endregion
		#region Priority
        private Guid _priority_Id;
		public virtual Guid Priority_Id
        {
            get { return _priority_Id; }
            set { SetProperty(ref _priority_Id, Names.Priority_Id, value); }
        }

        private Priority _priority;
        /// <summary>
        /// Gets or sets Priority
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Priority", ColumnId = "Priority_Id", PropertyType = "Priority")]
        [ObdaLinSerializeCustomDisplay(Name = "Priority", ReferenceField = "Priority_Id")]
        public Priority Priority
        {
            // The ObdaLinSerializeCustomDisplay attribute above ties how Priority is displayed
            // when serialized to Priority_Id.
            get { return Bind(ref _priority, Priority_Id, false, "Priority"); }
            set
            {
                Set(ref _priority, value, p => Priority_Id = p, false, "Priority");
            }
        }
        #endregion
		//Navigation property
		#region Address
        private Guid _address_Id;
		public virtual Guid Address_Id
        {
            get { return _address_Id; }
            set { SetProperty(ref _address_Id, Names.Address_Id, value); }
        }

        private Address _address;
        /// <summary>
        /// Gets or sets Address
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Address", ColumnId = "Address_Id", PropertyType = "Address")]
        public Address Address
        {
            get { return Bind(ref _address, Address_Id, false, "Address"); }
            set
            {
                Set(ref _address, value, p => Address_Id = p, false, "Address");
            }
        }
        #endregion
        #region Repeat
		/// <summary>
		/// A plain bool flag on the task. TaskRecurrence also declares a Repeat member but as an
		/// int, so the two values do not map directly onto each other.
		/// </summary>
		private bool _repeat;
		public virtual bool Repeat
        {
            get { return _repeat; }
            set { SetProperty(ref _repeat, Names.Repeat, value); }
        }
        #endregion
		//Navigation property
		#region Status
        private Guid _status_Id;
		public virtual Guid Status_Id
        {
            get { return _status_Id; }
            set { SetProperty(ref _status_Id, Names.Status_Id, value); }
        }

        /// <summary>
        /// TaskStatus here resolves to the class in this namespace, not
        /// System.Threading.Tasks.TaskStatus, for the same name-lookup reason as the Task class
        /// itself.
        /// </summary>
        private TaskStatus _status;
        /// <summary>
        /// Gets or sets Status
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Status", ColumnId = "Status_Id", PropertyType = "TaskStatus")]
        [ObdaLinSerializeCustomDisplay(Name = "Status", ReferenceField = "Status_Id")]
        public TaskStatus Status
        {
            // The ObdaLinSerializeCustomDisplay attribute above ties how Status is displayed when
            // serialized to Status_Id.
            get { return Bind(ref _status, Status_Id, false, "Status"); }
            set
            {
                Set(ref _status, value, p => Status_Id = p, false, "Status");
            }
        }
        #endregion
		//Navigation property
		#region ForAgent
        private Guid _forAgent_Id;
		public virtual Guid ForAgent_Id
        {
            get { return _forAgent_Id; }
            set { SetProperty(ref _forAgent_Id, Names.ForAgent_Id, value); }
        }

        private Obdalin.CYTELIO.OM.Logistics.Agent _forAgent;
        /// <summary>
        /// Gets or sets ForAgent
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ForAgent", ColumnId = "ForAgent_Id", PropertyType = "Agent")]
        public Obdalin.CYTELIO.OM.Logistics.Agent ForAgent
        {
            get { return Bind(ref _forAgent, ForAgent_Id, false, "ForAgent"); }
            set
            {
                Set(ref _forAgent, value, p => ForAgent_Id = p, false, "ForAgent");
            }
        }
        #endregion
        #region IsOpen
		/// <summary>
		/// IsOpen is stored on its own and is independent of Status_Id; no code in this class keeps
		/// the two in agreement.
		/// </summary>
		private bool _isOpen;
		public virtual bool IsOpen
        {
            get { return _isOpen; }
            set { SetProperty(ref _isOpen, Names.IsOpen, value); }
        }
        #endregion
		//Navigation property
		#region Ticket
        private Guid _ticket_Id;
		public virtual Guid Ticket_Id
        {
            get { return _ticket_Id; }
            set { SetProperty(ref _ticket_Id, Names.Ticket_Id, value); }
        }

        private Ticket _ticket;
        /// <summary>
        /// Gets or sets Ticket
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Ticket", ColumnId = "Ticket_Id", PropertyType = "Ticket")]
        public Ticket Ticket
        {
            get { return Bind(ref _ticket, Ticket_Id, false, "Ticket"); }
            set
            {
                Set(ref _ticket, value, p => Ticket_Id = p, false, "Ticket");
            }
        }
        #endregion
        #region Opportunity
        private Guid _opportunity_Id;
		public virtual Guid Opportunity_Id
        {
            get { return _opportunity_Id; }
            set { SetProperty(ref _opportunity_Id, Names.Opportunity_Id, value); }
        }

        private Opportunity _opportunity;
        /// <summary>
        /// Gets or sets Opportunity
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Opportunity", ColumnId = "Opportunity_Id", PropertyType = "Opportunity")]
        public Opportunity Opportunity
        {
            get { return Bind(ref _opportunity, Opportunity_Id, false, "Opportunity"); }
            set
            {
                Set(ref _opportunity, value, p => Opportunity_Id = p, false, "Opportunity");
            }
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
		#region EndTime
        private TimeSpan? _endTime;
		public virtual TimeSpan? EndTime
        {
            get { return _endTime; }
            set { SetProperty(ref _endTime, Names.EndTime, value); }
        }
		#endregion
		#region AddressType
        /// <summary>
        /// A plain int stored beside Address_Id. No set of allowed values is defined in this class.
        /// </summary>
        private int _addressType;
		public virtual int AddressType
        {
            get { return _addressType; }
            set { SetProperty(ref _addressType, Names.AddressType, value); }
        }
		#endregion
		#region ExternalCode
        private string _externalCode;
		public virtual string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, Names.ExternalCode, value); }
        }
		#endregion
        #region IsFirstTask
		private bool _isFirstTask;
		public virtual bool IsFirstTask
        {
            get { return _isFirstTask; }
            set { SetProperty(ref _isFirstTask, Names.IsFirstTask, value); }
        }
        #endregion
        #region ToBill
		private bool _toBill;
		public virtual bool ToBill
        {
            get { return _toBill; }
            set { SetProperty(ref _toBill, Names.ToBill, value); }
        }
        #endregion
		//Navigation property
		#region DocumentDetail
        private Guid _documentDetail_Id;
		public virtual Guid DocumentDetail_Id
        {
            get { return _documentDetail_Id; }
            set { SetProperty(ref _documentDetail_Id, Names.DocumentDetail_Id, value); }
        }

        /// <summary>
        /// GetSubCodes has no entry for this reference, so no code is looked up through
        /// DocumentDetail_Id.
        /// </summary>
        private Obdalin.CYTELIO.OM.Logistics.DocumentDetail _documentDetail;
        /// <summary>
        /// Gets or sets DocumentDetail
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "DocumentDetail", ColumnId = "DocumentDetail_Id", PropertyType = "DocumentDetail")]
        public Obdalin.CYTELIO.OM.Logistics.DocumentDetail DocumentDetail
        {
            get { return Bind(ref _documentDetail, DocumentDetail_Id, false, "DocumentDetail"); }
            set
            {
                Set(ref _documentDetail, value, p => DocumentDetail_Id = p, false, "DocumentDetail");
            }
        }
        #endregion
		#region QtyToBill
        /// <summary>
        /// QtyToBill and Duration are decimals, so fractional quantities keep exact base-10 values.
        /// Both are 0 until assigned, and ToBill does not change when they are set.
        /// </summary>
        private decimal _qtyToBill;
		public virtual decimal QtyToBill
        {
            get { return _qtyToBill; }
            set { SetProperty(ref _qtyToBill, Names.QtyToBill, value); }
        }
		#endregion
		#region Duration
        private decimal _duration;
		public virtual decimal Duration
        {
            get { return _duration; }
            set { SetProperty(ref _duration, Names.Duration, value); }
        }
		#endregion
        #region IsTimeTracking
		private bool _isTimeTracking;
		public virtual bool IsTimeTracking
        {
            get { return _isTimeTracking; }
            set { SetProperty(ref _isTimeTracking, Names.IsTimeTracking, value); }
        }
        #endregion
				
        /// <summary>
        /// Builds a new Task through its public setters, so every copied value passes through
        /// SetProperty on the clone. Only Id, the scalars and the _Id columns are copied. The
        /// cached navigation objects stay null, so the clone's navigation getters call Bind with
        /// the copied ids.
        /// </summary>
        public Task CloneObject()
        {
            // A property added to this class must also be added to this initializer, or clones
            // will carry that property's default value.
            return new Task {Id = Id, Version = Version, Modified = Modified, ModifiedBy = ModifiedBy, Created = Created, CreatedBy = CreatedBy, ForUser_Id = ForUser_Id, ForContact_Id = ForContact_Id, ForCustomer_Id = ForCustomer_Id, ForSupplier_Id = ForSupplier_Id, ForPerson_Id = ForPerson_Id, ForProspect_Id = ForProspect_Id, Type_Id = Type_Id, Category_Id = Category_Id, Description = Description, StartDate = StartDate, StartTime = StartTime, DueDate = DueDate, Priority_Id = Priority_Id, Address_Id = Address_Id, Repeat = Repeat, Status_Id = Status_Id, ForAgent_Id = ForAgent_Id, IsOpen = IsOpen, Ticket_Id = Ticket_Id, Opportunity_Id = Opportunity_Id, EndDate = EndDate, EndTime = EndTime, AddressType = AddressType, ExternalCode = ExternalCode, IsFirstTask = IsFirstTask, ToBill = ToBill, DocumentDetail_Id = DocumentDetail_Id, QtyToBill = QtyToBill, Duration = Duration, IsTimeTracking = IsTimeTracking };
        }
        
        /// <summary>
        /// Lists, for nine references, which field to fetch from the referenced type and how to
        /// join to it. It then hands that list and this task's Id to the inherited GetSubCode,
        /// which produces the returned dictionary.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {            
            // Each SubPropertyInfo joins one of this task's id columns (PropertyReferenceFrom) to
            // the referenced type's Id (PropertyReferenceTo). It also names the field to return
            // and the navigation property it belongs to. For example, the first entry reads Code
            // from the Customer whose Id equals ForCustomer_Id, under the name ForCustomer.
            var search = new List<SubPropertyInfo>();
            search.Add(new SubPropertyInfo {FieldReturn = BaseCustomer.Names.Code, ObjectPropertyType = typeof(Customer), PropertyReferenceFrom = Task.Names.ForCustomer_Id, PropertyReferenceTo = "Id", PropertyName = "ForCustomer"});
            search.Add(new SubPropertyInfo {FieldReturn = BaseSupplier.Names.Code, ObjectPropertyType = typeof(Supplier), PropertyReferenceFrom = Task.Names.ForSupplier_Id, PropertyReferenceTo = "Id", PropertyName = "ForSupplier"});
            search.Add(new SubPropertyInfo {FieldReturn = Person.Names.Code, ObjectPropertyType = typeof(Person), PropertyReferenceFrom = Task.Names.ForPerson_Id, PropertyReferenceTo = "Id", PropertyName = "ForPerson"});
            search.Add(new SubPropertyInfo {FieldReturn = Obdalin.CYTELIO.OM.Logistics.Prospect.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Logistics.Prospect), PropertyReferenceFrom = Task.Names.ForProspect_Id, PropertyReferenceTo = "Id", PropertyName = "ForProspect"});
            search.Add(new SubPropertyInfo {FieldReturn = FolderCategory.Names.Code, ObjectPropertyType = typeof(FolderCategory), PropertyReferenceFrom = Task.Names.Type_Id, PropertyReferenceTo = "Id", PropertyName = "Type"});
            search.Add(new SubPropertyInfo {FieldReturn = FolderCategory.Names.Code, ObjectPropertyType = typeof(FolderCategory), PropertyReferenceFrom = Task.Names.Category_Id, PropertyReferenceTo = "Id", PropertyName = "Category"});
            search.Add(new SubPropertyInfo {FieldReturn = FolderCategory.Names.Code, ObjectPropertyType = typeof(Priority), PropertyReferenceFrom = Task.Names.Priority_Id, PropertyReferenceTo = "Id", PropertyName = "Priority"});
            search.Add(new SubPropertyInfo {FieldReturn = FolderCategory.Names.Code, ObjectPropertyType = typeof(TaskStatus), PropertyReferenceFrom = Task.Names.Status_Id, PropertyReferenceTo = "Id", PropertyName = "Status"});
            search.Add(new SubPropertyInfo {FieldReturn = Obdalin.CYTELIO.OM.Logistics.Agent.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Logistics.Agent), PropertyReferenceFrom = Task.Names.ForAgent_Id, PropertyReferenceTo = "Id", PropertyName = "ForAgent"});

            // ForContact, Address, Ticket, Opportunity and DocumentDetail have no entry in the
            // list, so no code is looked up for them. The dictionary from GetSubCode is returned
            // unchanged.
            return GetSubCode<Task>(Id, search);            
        }

        /// <summary>
        /// Only field defaults apply: every Guid id is Guid.Empty, flags are false, nullable dates
        /// and times are null, strings are null and decimals are 0.
        /// </summary>
        public Task()
        { }

	}

}
