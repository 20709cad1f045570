/*
 * Describes a schedule record that refers to several parties (user, contact, customer, supplier,
 * person, prospect), together with department, position, marital status, social and health
 * insurance data, a date range and a time-of-day range. Stored values are Guid ids, strings, dates
 * and times, and every setter routes through SetProperty with a key from the nested Names class.
 * For most ids, a DbIgnore navigation property reads or assigns the referenced object through Bind
 * and Set and writes the id back through a lambda. GetSubCodes describes how to fetch the Code of
 * eight referenced records and passes that description, with this record's Id, to GetSubCode.
 * CloneObject copies stored columns but not loaded objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// WorkingSchedule class
    /// </summary>
    public class WorkingSchedule : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Constructors

        public WorkingSchedule()
        {
        }

        #endregion

        #region IVersionOM properties

        private int _version;
        public virtual int Version
        {
            get { return _version; }
            // Version is a plain int. Nothing in this class increments it; it changes only when a
            // caller sets it.
            set { SetProperty(ref _version, Names.Version, value); }
        }

        #endregion

        #region IAuditLog properties

        /// <summary>
        /// Nullable, so null is a state distinct from any date. CloneObject copies it unchanged,
        /// including null.
        /// </summary>
        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        private DateTime? _created;
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// ForUser_Id is the one party id with no navigation property and no GetSubCodes entry, so
        /// only the raw Guid is available for it here.
        /// </summary>
        private Guid _forUser_Id;
        public virtual Guid ForUser_Id
        {
            get { return _forUser_Id; }
            set { SetProperty(ref _forUser_Id, Names.ForUser_Id, value); }
        }

        /// <summary>
        /// Each party id defaults to Guid.Empty. Nothing in this class requires exactly one of them
        /// to be set, so several can hold values at once.
        /// </summary>
        private Guid _forContact_Id;
        public virtual Guid ForContact_Id
        {
            get { return _forContact_Id; }
            set { SetProperty(ref _forContact_Id, Names.ForContact_Id, value); }
        }

        private Guid _forCustomer_Id;
        public virtual Guid ForCustomer_Id
        {
            get { return _forCustomer_Id; }
            set { SetProperty(ref _forCustomer_Id, Names.ForCustomer_Id, value); }
        }

        private Guid _forSupplier_Id;
        public virtual Guid ForSupplier_Id
        {
            get { return _forSupplier_Id; }
            set { SetProperty(ref _forSupplier_Id, Names.ForSupplier_Id, value); }
        }

        private Guid _forPerson_Id;
        public virtual Guid ForPerson_Id
        {
            get { return _forPerson_Id; }
            set { SetProperty(ref _forPerson_Id, Names.ForPerson_Id, value); }
        }

        private Guid _forProspect_Id;
        public virtual Guid ForProspect_Id
        {
            get { return _forProspect_Id; }
            set { SetProperty(ref _forProspect_Id, Names.ForProspect_Id, value); }
        }

        /// <summary>
        /// Order is a plain int that defaults to 0, and no range is enforced in this class.
        /// </summary>
        private int _order;
        public virtual int Order
        {
            get { return _order; }
            set { SetProperty(ref _order, Names.Order, value); }
        }

        private Guid _department_Id;
        public virtual Guid Department_Id
        {
            get { return _department_Id; }
            set { SetProperty(ref _department_Id, Names.Department_Id, value); }
        }

        private Guid _position_Id;
        public virtual Guid Position_Id
        {
            get { return _position_Id; }
            set { SetProperty(ref _position_Id, Names.Position_Id, value); }
        }

        private Guid _maritalStatus_Id;
        public virtual Guid MaritalStatus_Id
        {
            get { return _maritalStatus_Id; }
            set { SetProperty(ref _maritalStatus_Id, Names.MaritalStatus_Id, value); }
        }

        /// <summary>
        /// Strings are stored as given, including null or empty, and this class applies no format
        /// check.
        /// </summary>
        private string _socialNumber;
        public virtual string SocialNumber
        {
            get { return _socialNumber; }
            set { SetProperty(ref _socialNumber, Names.SocialNumber, value); }
        }

        private DateTime? _socialIssuedDate;
        public virtual DateTime? SocialIssuedDate
        {
            get { return _socialIssuedDate; }
            set { SetProperty(ref _socialIssuedDate, Names.SocialIssuedDate, value); }
        }

        private string _healthInsuranceNumber;
        public virtual string HealthInsuranceNumber
        {
            get { return _healthInsuranceNumber; }
            set { SetProperty(ref _healthInsuranceNumber, Names.HealthInsuranceNumber, value); }
        }

        private DateTime? _healthIssuedDate;
        public virtual DateTime? HealthIssuedDate
        {
            get { return _healthIssuedDate; }
            set { SetProperty(ref _healthIssuedDate, Names.HealthIssuedDate, value); }
        }

        /// <summary>
        /// DateStart and DateEnd are nullable dates, and TimeStart and TimeEnd are nullable
        /// TimeSpan values. Each is set independently through SetProperty, so this class does not
        /// tie a start value to its end value.
        /// </summary>
        private DateTime? _dateStart;
        public virtual DateTime? DateStart
        {
            get { return _dateStart; }
            set { SetProperty(ref _dateStart, Names.DateStart, value); }
        }

        private DateTime? _dateEnd;
        public virtual DateTime? DateEnd
        {
            get { return _dateEnd; }
            set { SetProperty(ref _dateEnd, Names.DateEnd, value); }
        }

        private TimeSpan? _timeStart;
        public virtual TimeSpan? TimeStart
        {
            get { return _timeStart; }
            set { SetProperty(ref _timeStart, Names.TimeStart, value); }
        }

        private TimeSpan? _timeEnd;
        public virtual TimeSpan? TimeEnd
        {
            get { return _timeEnd; }
            set { SetProperty(ref _timeEnd, Names.TimeEnd, value); }
        }

        /// <summary>
        /// The name HealhthStatus_Id appears identically in the property, its Names key, the
        /// MetaInfo ColumnId and GetSubCodes, so renaming one of them breaks the match with the
        /// others.
        /// </summary>
        private Guid _healhthStatus_Id;
        public virtual Guid HealhthStatus_Id
        {
            get { return _healhthStatus_Id; }
            set { SetProperty(ref _healhthStatus_Id, Names.HealhthStatus_Id, value); }
        }

        private Guid _healthIssuedPlace_Id;
        public virtual Guid HealthIssuedPlace_Id
        {
            get { return _healthIssuedPlace_Id; }
            set { SetProperty(ref _healthIssuedPlace_Id, Names.HealthIssuedPlace_Id, value); }
        }

        #endregion

        #region Meta-programming properties

        /// <summary>
        /// Navigation backing fields start null and are never stored, because their properties
        /// carry DbIgnore.
        /// </summary>
        private Contact _forContact;
        /// <summary>
        /// Contact
        /// </summary>
        [MetaInfo(PropertyName = "ForContact", ColumnId = "ForContact_Id", PropertyType = "Contact")]
        [DbIgnore]
        public Contact ForContact
        {
            // Bind gets the cached field and ForContact_Id, and BaseOM decides from that id what
            // the getter returns.
            get { return Bind(ref _forContact, ForContact_Id); }
            // Set receives the assigned object and a lambda that writes an id into ForContact_Id,
            // so assigning the object updates the stored column.
            set { Set(ref _forContact, value, p => ForContact_Id = p); }
        }

        private Customer _forCustomer;
        /// <summary>
        /// Customer
        /// </summary>
        [MetaInfo(PropertyName = "ForCustomer", ColumnId = "ForCustomer_Id", PropertyType = "Customer")]
        [DbIgnore]
        public Customer ForCustomer
        {
            get { return Bind(ref _forCustomer, ForCustomer_Id); }
            set { Set(ref _forCustomer, value, p => ForCustomer_Id = p); }
        }

        private Supplier _forSupplier;
        /// <summary>
        /// Supplier
        /// </summary>
        [MetaInfo(PropertyName = "ForSupplier", ColumnId = "ForSupplier_Id", PropertyType = "Supplier")]
        [DbIgnore]
        public Supplier ForSupplier
        {
            get { return Bind(ref _forSupplier, ForSupplier_Id); }
            set { Set(ref _forSupplier, value, p => ForSupplier_Id = p); }
        }

        private Person _forPerson;
        /// <summary>
        /// Person
        /// </summary>
        [MetaInfo(PropertyName = "ForPerson", ColumnId = "ForPerson_Id", PropertyType = "Person")]
        [DbIgnore]
        public Person ForPerson
        {
            get { return Bind(ref _forPerson, ForPerson_Id); }
            set { Set(ref _forPerson, value, p => ForPerson_Id = p); }
        }

        /// <summary>
        /// Prospect comes from the Logistics namespace, both here and in GetSubCodes.
        /// </summary>
        private Logistics.Prospect _forProspect;
        /// <summary>
        /// Prospect
        /// </summary>
        [MetaInfo(PropertyName = "ForProspect", ColumnId = "ForProspect_Id", PropertyType = "Prospect")]
        [DbIgnore]
        public Logistics.Prospect ForProspect
        {
            get { return Bind(ref _forProspect, ForProspect_Id); }
            set { Set(ref _forProspect, value, p => ForProspect_Id = p); }
        }

        /// <summary>
        /// Department, Position, MaritalStatus and HealhthStatus also carry
        /// ObdaLinSerializeCustomDisplay, which names the display type and the id field it reads
        /// from.
        /// </summary>
        private Department _department;
        /// <summary>
        /// Department
        /// </summary>
        [MetaInfo(PropertyName = "Department", ColumnId = "Department_Id", PropertyType = "Department")]
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Department", ReferenceField = "Department_Id")]
        public Department Department
        {
            // Department_Id is the id Bind reads here, and it is also named as ReferenceField in
            // the display attribute above.
            get { return Bind(ref _department, Department_Id); }
            set { Set(ref _department, value, p => Department_Id = p); }
        }

        private Position _position;
        /// <summary>
        /// Position
        /// </summary>
        [MetaInfo(PropertyName = "Position", ColumnId = "Position_Id", PropertyType = "Position")]
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Position", ReferenceField = "Position_Id")]
        public Position Position
        {
            get { return Bind(ref _position, Position_Id); }
            set { Set(ref _position, value, p => Position_Id = p); }
        }

        private MaritalStatus _maritalStatus;
        /// <summary>
        /// MaritalStatus
        /// </summary>
        [MetaInfo(PropertyName = "MaritalStatus", ColumnId = "MaritalStatus_Id", PropertyType = "MaritalStatus")]
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "MaritalStatus", ReferenceField = "MaritalStatus_Id")]
        public MaritalStatus MaritalStatus
        {
            get { return Bind(ref _maritalStatus, MaritalStatus_Id); }
            set { Set(ref _maritalStatus, value, p => MaritalStatus_Id = p); }
        }

        private HealhthStatus _healhthStatus;
        /// <summary>
        /// HealhthStatus
        /// </summary>
        [MetaInfo(PropertyName = "HealhthStatus", ColumnId = "HealhthStatus_Id", PropertyType = "HealhthStatus")]
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "HealhthStatus", ReferenceField = "HealhthStatus_Id")]
        public HealhthStatus HealhthStatus
        {
            get { return Bind(ref _healhthStatus, HealhthStatus_Id); }
            set { Set(ref _healhthStatus, value, p => HealhthStatus_Id = p); }
        }

        /// <summary>
        /// HealthIssuedPlace points at an Address and carries MetaInfo, but it has no custom
        /// display attribute and no GetSubCodes entry.
        /// </summary>
        private Address _healthIssuedPlace;
        /// <summary>
        /// HealthIssuedPlace
        /// </summary>
        [MetaInfo(PropertyName = "HealthIssuedPlace", ColumnId = "HealthIssuedPlace_Id", PropertyType = "Address")]
        [DbIgnore]
        public Address HealthIssuedPlace
        {
            get { return Bind(ref _healthIssuedPlace, HealthIssuedPlace_Id); }
            set { Set(ref _healthIssuedPlace, value, p => HealthIssuedPlace_Id = p); }
        }

        #endregion

        #region Cloning

        public WorkingSchedule CloneObject()
        {
            // Copies Id and each stored property declared in this class. The navigation backing
            // fields stay null in the copy, so ForContact, Department and the others are resolved
            // again from the copied ids.
            return new WorkingSchedule
            { 
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                ForUser_Id = ForUser_Id,
                ForContact_Id = ForContact_Id,
                ForCustomer_Id = ForCustomer_Id,
                ForSupplier_Id = ForSupplier_Id,
                ForPerson_Id = ForPerson_Id,
                ForProspect_Id = ForProspect_Id,
                Order = Order,
                Department_Id = Department_Id,
                Position_Id = Position_Id,
                MaritalStatus_Id = MaritalStatus_Id,
                SocialNumber = SocialNumber,
                SocialIssuedDate = SocialIssuedDate,
                HealthInsuranceNumber = HealthInsuranceNumber,
                HealthIssuedDate = HealthIssuedDate,
                DateStart = DateStart,
                DateEnd = DateEnd,
                TimeStart = TimeStart,
                TimeEnd = TimeEnd,
                HealhthStatus_Id = HealhthStatus_Id,
                HealthIssuedPlace_Id = HealthIssuedPlace_Id,
            };
        }

        #endregion

        #region Code system field

        public override IDictionary<string, string> GetSubCodes()
        {
            // The list is rebuilt on every call. Each entry tells GetSubCode which field to
            // return, which type to look up, which id property on this object to read
            // (PropertyReferenceFrom), which column to match that id against ("Id") and which
            // navigation property the entry belongs to. For example, the first entry reads
            // ForCustomer_Id and asks for the Customer whose Id equals it, returning the field
            // named by BaseCustomer.Names.Code.
            var lstSubPropertyInfo = new List<SubPropertyInfo>()
            {
                new SubPropertyInfo()
                {
                     // The Customer, Supplier, Person and Prospect entries take the Code name from
                     // their own Names classes. The Department, Position, MaritalStatus and
                     // HealhthStatus entries take it from FolderCategory.Names.Code.
                     FieldReturn = BaseCustomer.Names.Code,
                     ObjectPropertyType = typeof(Customer),
                     PropertyReferenceFrom = Names.ForCustomer_Id,
                     PropertyReferenceTo = "Id",
                     PropertyName = Names.ForCustomer,
                },
                new SubPropertyInfo()
                {
                     FieldReturn = BaseSupplier.Names.Code,
                     ObjectPropertyType = typeof(Supplier),
                     PropertyReferenceFrom = Names.ForSupplier_Id,
                     PropertyReferenceTo = "Id",
                     PropertyName = Names.ForSupplier,
                },
                new SubPropertyInfo()
                {
                     FieldReturn = Person.Names.Code,
                     ObjectPropertyType = typeof(Person),
                     PropertyReferenceFrom = Names.ForPerson_Id,
                     PropertyReferenceTo = "Id",
                     PropertyName = Names.ForPerson,
                },
                new SubPropertyInfo()
                {
                     FieldReturn = Logistics.Prospect.Names.Code,
                     ObjectPropertyType = typeof(Logistics.Prospect),
                     PropertyReferenceFrom = Names.ForProspect_Id,
                     PropertyReferenceTo = "Id",
                     PropertyName = Names.ForProspect,
                },
                new SubPropertyInfo()
                {
                     FieldReturn = FolderCategory.Names.Code,
                     ObjectPropertyType = typeof(Department),
                     PropertyReferenceFrom = Names.Department_Id,
                     PropertyReferenceTo = "Id",
                     PropertyName = Names.Department,
                },
                new SubPropertyInfo()
                {
                     FieldReturn = FolderCategory.Names.Code,
                     ObjectPropertyType = typeof(Position),
                     PropertyReferenceFrom = Names.Position_Id,
                     PropertyReferenceTo = "Id",
                     PropertyName = Names.Position,
                },
                new SubPropertyInfo()
                {
                     FieldReturn = FolderCategory.Names.Code,
                     ObjectPropertyType = typeof(MaritalStatus),
                     PropertyReferenceFrom = Names.MaritalStatus_Id,
                     PropertyReferenceTo = "Id",
                     PropertyName = Names.MaritalStatus,
                },
                new SubPropertyInfo()
                {
                     FieldReturn = FolderCategory.Names.Code,
                     ObjectPropertyType = typeof(HealhthStatus),
                     PropertyReferenceFrom = Names.HealhthStatus_Id,
                     PropertyReferenceTo = "Id",
                     PropertyName = Names.HealhthStatus,
                },

            };
            // Passes this record's Id along with the eight descriptions. ForUser_Id, ForContact_Id
            // and HealthIssuedPlace_Id are not described, so GetSubCode is not asked about them.
            return GetSubCode<WorkingSchedule>(Id, lstSubPropertyInfo);
        }
        #endregion

        #region Names class for referencing property name as string ("database field style")

        /// <summary>
        /// Holds the keys used by every setter and by GetSubCodes; each string equals the name of
        /// its property.
        /// </summary>
        public class Names
        {
            public static string Id => "Id";
            public static string Version => "Version";
            public static string Modified => "Modified";
            public static string ModifiedBy => "ModifiedBy";
            public static string Created => "Created";
            public static string CreatedBy => "CreatedBy";
            public static string ForUser_Id => "ForUser_Id";
            public static string ForContact_Id => "ForContact_Id";
            public static string ForCustomer_Id => "ForCustomer_Id";
            public static string ForSupplier_Id => "ForSupplier_Id";
            public static string ForPerson_Id => "ForPerson_Id";
            public static string ForProspect_Id => "ForProspect_Id";
            public static string Order => "Order";
            public static string Department_Id => "Department_Id";
            public static string Position_Id => "Position_Id";
            public static string MaritalStatus_Id => "MaritalStatus_Id";
            public static string SocialNumber => "SocialNumber";
            public static string SocialIssuedDate => "SocialIssuedDate";
            public static string HealthInsuranceNumber => "HealthInsuranceNumber";
            public static string HealthIssuedDate => "HealthIssuedDate";
            public static string DateStart => "DateStart";
            public static string DateEnd => "DateEnd";
            public static string TimeStart => "TimeStart";
            public static string TimeEnd => "TimeEnd";
            public static string HealhthStatus_Id => "HealhthStatus_Id";
            public static string HealthIssuedPlace_Id => "HealthIssuedPlace_Id";

            /// <summary>
            /// Names for the navigation properties, used as PropertyName in GetSubCodes. Each one
            /// matches the PropertyName given in that property's MetaInfo attribute.
            /// </summary>
            public static string ForContact => "ForContact";
            public static string ForCustomer => "ForCustomer";
            public static string ForSupplier => "ForSupplier";
            public static string ForPerson => "ForPerson";
            public static string ForProspect => "ForProspect";
            public static string Department => "Department";
            public static string Position => "Position";
            public static string MaritalStatus => "MaritalStatus";
            public static string HealhthStatus => "HealhthStatus";
            public static string HealthIssuedPlace => "HealthIssuedPlace";
        }

        #endregion

    }
}
