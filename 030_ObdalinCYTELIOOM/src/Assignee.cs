/*
 * Holds one assignee entry of a task as a BaseOM entity. It has a Task_Id, an Index, a ToEntity
 * number, a Name, and seven Guid target ids for a user, contact, customer, supplier, person, agent
 * or prospect. Scalar setters pass their backing field by ref to the inherited SetProperty with
 * the matching string from Names. Seven navigation properties, Task and six of the targets, are
 * read through Bind and written through Set against their id field; ToUser_Id is stored only as a
 * Guid. CloneObject copies the scalars, and GetSubCodes describes code lookups for five of the
 * targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Obdalin.CYTELIO.OM
{
    public class Assignee : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Generated
        /// <summary>
        /// Literal property-name strings. Each returns text equal to the member it names, and the
        /// setters and GetSubCodes read them, so a renamed property needs its entry here changed at
        /// the same time.
        /// </summary>
        public class Names
        {
            public static string		Id          {get {  return "Id";}}
            public static string		Version          {get {  return "Version";}}
            public static string		Modified          {get {  return "Modified";}}
            public static string		ModifiedBy          {get {  return "ModifiedBy";}}
            public static string		Created          {get {  return "Created";}}
            public static string		CreatedBy          {get {  return "CreatedBy";}}
            public static string		Task_Id          {get {  return "Task_Id";}}
            public static string		Index          {get {  return "Index";}}
            public static string		ToEntity          {get {  return "ToEntity";}}
            public static string		Name          {get {  return "Name";}}
            public static string		ToUser_Id          {get {  return "ToUser_Id";}}
            public static string		ToContact_Id          {get {  return "ToContact_Id";}}
            public static string		ToCustomer_Id          {get {  return "ToCustomer_Id";}}
            public static string		ToSupplier_Id          {get {  return "ToSupplier_Id";}}
            public static string		ToPerson_Id          {get {  return "ToPerson_Id";}}
            public static string		ToAgent_Id          {get {  return "ToAgent_Id";}}
            public static string		ToProspect_Id          {get {  return "ToProspect_Id";}}
            public static string		Task          {get {  return "Task";}}
            public static string		ToContact          {get {  return "ToContact";}}
            public static string		ToCustomer          {get {  return "ToCustomer";}}
            public static string		ToSupplier          {get {  return "ToSupplier";}}
            public static string		ToPerson          {get {  return "ToPerson";}}
            public static string		ToAgent          {get {  return "ToAgent";}}
            public static string		ToProspect          {get {  return "ToProspect";}}
        }        
        /// <summary>
        /// Version and the audit members below share one pattern: the getter returns the backing
        /// field and the setter goes through SetProperty.
        /// </summary>
        private int _version;
        public virtual int Version
        {
            get
            {
                return _version;
            }
            set
            {
                SetProperty<int>(ref _version, Names.Version, value);
            }
        }
        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                SetProperty<DateTime?>(ref _modified, Names.Modified, value);
            }
        }
        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }
        private DateTime? _created;
        public virtual DateTime? Created
        {
            get
            {
                return _created;
            }
            set
            {
                SetProperty<DateTime?>(ref _created, Names.Created, value);
            }
        }
        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value);
            }
        }
        /// <summary>
        /// Task_Id is the stored key behind the Task property. It does not appear in
        /// MandatoryField, which lists only Index and ToEntity.
        /// </summary>
        private Guid _task_Id;
        public virtual Guid Task_Id
        {
            get
            {
                return _task_Id;
            }
            set
            {
                SetProperty<Guid>(ref _task_Id, Names.Task_Id, value);
            }
        }
        /// <summary>
        /// Index is an int listed as mandatory. This class does not check that indexes are unique
        /// or contiguous within a task.
        /// </summary>
        private int _index;
        public virtual int Index
        {
            get
            {
                return _index;
            }
            set
            {
                SetProperty<int>(ref _index, Names.Index, value);
            }
        }
        /// <summary>
        /// ToEntity is an int listed as mandatory. No code here ties its value to which of the
        /// To*_Id fields is filled, and more than one of them can be set at the same time.
        /// </summary>
        private int _toEntity;
        public virtual int ToEntity
        {
            get
            {
                return _toEntity;
            }
            set
            {
                SetProperty<int>(ref _toEntity, Names.ToEntity, value);
            }
        }
        private string _name;
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty<string>(ref _name, Names.Name, value);
            }
        }
        /// <summary>
        /// ToUser_Id has no navigation property and no sub-code descriptor in this class; it is
        /// only stored and copied by CloneObject.
        /// </summary>
        private Guid _toUser_Id;
        public virtual Guid ToUser_Id
        {
            get
            {
                return _toUser_Id;
            }
            set
            {
                SetProperty<Guid>(ref _toUser_Id, Names.ToUser_Id, value);
            }
        }
        /// <summary>
        /// The six target ids from here down are independent Guid fields. Each is paired with a
        /// cached object and a navigation property further down.
        /// </summary>
        private Guid _toContact_Id;
        public virtual Guid ToContact_Id
        {
            get
            {
                return _toContact_Id;
            }
            set
            {
                SetProperty<Guid>(ref _toContact_Id, Names.ToContact_Id, value);
            }
        }
        private Guid _toCustomer_Id;
        public virtual Guid ToCustomer_Id
        {
            get
            {
                return _toCustomer_Id;
            }
            set
            {
                SetProperty<Guid>(ref _toCustomer_Id, Names.ToCustomer_Id, value);
            }
        }
        private Guid _toSupplier_Id;
        public virtual Guid ToSupplier_Id
        {
            get
            {
                return _toSupplier_Id;
            }
            set
            {
                SetProperty<Guid>(ref _toSupplier_Id, Names.ToSupplier_Id, value);
            }
        }
        private Guid _toPerson_Id;
        public virtual Guid ToPerson_Id
        {
            get
            {
                return _toPerson_Id;
            }
            set
            {
                SetProperty<Guid>(ref _toPerson_Id, Names.ToPerson_Id, value);
            }
        }
        private Guid _toAgent_Id;
        public virtual Guid ToAgent_Id
        {
            get
            {
                return _toAgent_Id;
            }
            set
            {
                SetProperty<Guid>(ref _toAgent_Id, Names.ToAgent_Id, value);
            }
        }
        private Guid _toProspect_Id;
        public virtual Guid ToProspect_Id
        {
            get
            {
                return _toProspect_Id;
            }
            set
            {
                SetProperty<Guid>(ref _toProspect_Id, Names.ToProspect_Id, value);
            }
        }
        /// <summary>
        /// Caches for the navigation properties, one per related object. Each is passed by ref to
        /// Bind and Set. CloneObject does not copy them, so a clone starts with all of them null.
        /// </summary>
        private Task _task;
        private Contact _toContact;
        private Customer _toCustomer;
        private Supplier _toSupplier;
        private Person _toPerson;
        private Logistics.Agent _toAgent;
        private Logistics.Prospect _toProspect;
        /// <summary>
        /// Returns a new list on each read naming Index and ToEntity, both int with an empty third
        /// argument. These are literals, not Names entries, so they have to be kept equal to the
        /// property names by hand.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>() 
            {
            
                        new MandatoryField("Index",  typeof(int), ""),
          
                        new MandatoryField("ToEntity",  typeof(int), ""),
          
            
            };
            }
        }
        /// <summary>
        /// Task and the six target properties below share one shape. The getter calls Bind with the
        /// cache field, the id property and the property name. The setter calls Set with the cache
        /// field, the new value, a callback that assigns its argument to the id property, and the
        /// same name. All of them pass false.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Task", ColumnId = "Task_Id", PropertyType = "Task")]
        public Task Task
        {
            get
            {
                return Bind(ref _task, Task_Id, false, "Task");
            }
            set
            {
                Set(ref _task, value, (p) => Task_Id = p, false, "Task");
            }
        }
        [DbIgnore]
        [MetaInfo(PropertyName = "ToContact", ColumnId = "ToContact_Id", PropertyType = "Contact")]
        public Contact ToContact
        {
            get
            {
                return Bind(ref _toContact, ToContact_Id, false, "ToContact");
            }
            set
            {
                Set(ref _toContact, value, (p) => ToContact_Id = p, false, "ToContact");
            }
        }
        [DbIgnore]
        [MetaInfo(PropertyName = "ToCustomer", ColumnId = "ToCustomer_Id", PropertyType = "Customer")]
        public Customer ToCustomer
        {
            get
            {
                return Bind(ref _toCustomer, ToCustomer_Id, false, "ToCustomer");
            }
            set
            {
                Set(ref _toCustomer, value, (p) => ToCustomer_Id = p, false, "ToCustomer");
            }
        }
        [DbIgnore]
        [MetaInfo(PropertyName = "ToSupplier", ColumnId = "ToSupplier_Id", PropertyType = "Supplier")]
        public Supplier ToSupplier
        {
            get
            {
                return Bind(ref _toSupplier, ToSupplier_Id, false, "ToSupplier");
            }
            set
            {
                Set(ref _toSupplier, value, (p) => ToSupplier_Id = p, false, "ToSupplier");
            }
        }
        [DbIgnore]
        [MetaInfo(PropertyName = "ToPerson", ColumnId = "ToPerson_Id", PropertyType = "Person")]
        public Person ToPerson
        {
            get
            {
                return Bind(ref _toPerson, ToPerson_Id, false, "ToPerson");
            }
            set
            {
                Set(ref _toPerson, value, (p) => ToPerson_Id = p, false, "ToPerson");
            }
        }
        /// <summary>
        /// The PropertyType in MetaInfo is the short name Agent, even though the property's type is
        /// in Logistics. The same holds for Prospect below.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ToAgent", ColumnId = "ToAgent_Id", PropertyType = "Agent")]
        public Logistics.Agent ToAgent
        {
            get
            {
                return Bind(ref _toAgent, ToAgent_Id, false, "ToAgent");
            }
            set
            {
                Set(ref _toAgent, value, (p) => ToAgent_Id = p, false, "ToAgent");
            }
        }
        [DbIgnore]
        [MetaInfo(PropertyName = "ToProspect", ColumnId = "ToProspect_Id", PropertyType = "Prospect")]
        public Logistics.Prospect ToProspect
        {
            get
            {
                return Bind(ref _toProspect, ToProspect_Id, false, "ToProspect");
            }
            set
            {
                Set(ref _toProspect, value, (p) => ToProspect_Id = p, false, "ToProspect");
            }
        }
        #endregion
        /// <summary>
        /// Copies Id, the version and audit fields, Task_Id, Index, ToEntity, Name and all seven
        /// target ids through the public setters. None of the cached related objects are copied.
        /// </summary>
        public Assignee CloneObject()
        {
            Assignee instance = new Assignee();
            instance.Id = Id;
            instance.Version = Version;
            instance.Modified = Modified;
            instance.ModifiedBy = ModifiedBy;
            instance.Created = Created;
            instance.CreatedBy = CreatedBy;
            instance.Task_Id = Task_Id;
            instance.Index = Index;
            instance.ToEntity = ToEntity;
            instance.Name = Name;
            instance.ToUser_Id = ToUser_Id;
            instance.ToContact_Id = ToContact_Id;
            instance.ToCustomer_Id = ToCustomer_Id;
            instance.ToSupplier_Id = ToSupplier_Id;
            instance.ToPerson_Id = ToPerson_Id;
            instance.ToAgent_Id = ToAgent_Id;
            instance.ToProspect_Id = ToProspect_Id;
            return instance;
        }
        /// <summary>
        /// Builds five descriptors, for customer, supplier, person, agent and prospect, and hands
        /// them with this Id to the inherited GetSubCode; Task, ToContact and ToUser_Id get none.
        /// Each descriptor pairs a local id field with Id on the target type and names that type's
        /// Code as the field to return, under the navigation property name. For customer and
        /// supplier, the Code name comes from BaseCustomer.Names and BaseSupplier.Names, while the
        /// object type is Customer or Supplier.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subPropertyInfos = new List<SubPropertyInfo>();
            SubPropertyInfo subPropertyInfo2 = new SubPropertyInfo();
            subPropertyInfo2.FieldReturn = BaseCustomer.Names.Code;
            subPropertyInfo2.ObjectPropertyType = typeof(Customer);
            subPropertyInfo2.PropertyReferenceFrom = Names.ToCustomer_Id;
            subPropertyInfo2.PropertyReferenceTo = "Id";
            subPropertyInfo2.PropertyName = "ToCustomer";
            subPropertyInfos.Add(subPropertyInfo2);
            SubPropertyInfo subPropertyInfo3 = new SubPropertyInfo();
            subPropertyInfo3.FieldReturn = BaseSupplier.Names.Code;
            subPropertyInfo3.ObjectPropertyType = typeof(Supplier);
            subPropertyInfo3.PropertyReferenceFrom = Names.ToSupplier_Id;
            subPropertyInfo3.PropertyReferenceTo = "Id";
            subPropertyInfo3.PropertyName = "ToSupplier";
            subPropertyInfos.Add(subPropertyInfo3);
            SubPropertyInfo subPropertyInfo4 = new SubPropertyInfo();
            subPropertyInfo4.FieldReturn = Person.Names.Code;
            subPropertyInfo4.ObjectPropertyType = typeof(Person);
            subPropertyInfo4.PropertyReferenceFrom = Names.ToPerson_Id;
            subPropertyInfo4.PropertyReferenceTo = "Id";
            subPropertyInfo4.PropertyName = "ToPerson";
            subPropertyInfos.Add(subPropertyInfo4);
            // For example, an assignee whose ToAgent_Id holds some Guid gets a descriptor pointing
            // at the Logistics.Agent whose Id equals it, with ToAgent as its property name. All
            // five descriptors are added whatever the id fields hold, since none of them is
            // checked first.
            SubPropertyInfo subPropertyInfo5 = new SubPropertyInfo();
            subPropertyInfo5.FieldReturn = Logistics.Agent.Names.Code;
            subPropertyInfo5.ObjectPropertyType = typeof(Logistics.Agent);
            subPropertyInfo5.PropertyReferenceFrom = Names.ToAgent_Id;
            subPropertyInfo5.PropertyReferenceTo = "Id";
            subPropertyInfo5.PropertyName = "ToAgent";
            subPropertyInfos.Add(subPropertyInfo5);
            SubPropertyInfo subPropertyInfo6 = new SubPropertyInfo();
            subPropertyInfo6.FieldReturn = Logistics.Prospect.Names.Code;
            subPropertyInfo6.ObjectPropertyType = typeof(Logistics.Prospect);
            subPropertyInfo6.PropertyReferenceFrom = Names.ToProspect_Id;
            subPropertyInfo6.PropertyReferenceTo = "Id";
            subPropertyInfo6.PropertyName = "ToProspect";
            subPropertyInfos.Add(subPropertyInfo6);
            return GetSubCode<Assignee>(Id, subPropertyInfos);
        }
    }
}
