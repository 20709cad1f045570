/*
 * Holds one detail row of an availability header as a BaseOM entity, linking that header, a user
 * id and a person id, along with version and audit fields. Scalar setters pass their backing field
 * by ref to the inherited SetProperty with the matching Names string. AvailabilityHeader and
 * Person are reached through their id fields by way of Bind and Set, while User_Id is stored only
 * as a Guid. CloneObject copies the scalars, and GetSubCodes describes a lookup of the person's
 * code.
 */
using System;
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM
{
    public class AvailabilityDetail : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Generated
        /// <summary>
        /// Literal names of the stored columns and navigation properties, read by the setters
        /// below.
        /// </summary>
        public class Names
        {
            public static string		Id          {get {  return "Id";}}
            public static string		Version          {get {  return "Version";}}
            public static string		Modified          {get {  return "Modified";}}
            public static string		ModifiedBy          {get {  return "ModifiedBy";}}
            public static string		Created          {get {  return "Created";}}
            public static string		CreatedBy          {get {  return "CreatedBy";}}
            public static string		AvailabilityHeader_Id          {get {  return "AvailabilityHeader_Id";}}
            public static string		User_Id          {get {  return "User_Id";}}
            public static string		Person_Id          {get {  return "Person_Id";}}
            public static string		AvailabilityHeader          {get {  return "AvailabilityHeader";}}
            public static string		Person          {get {  return "Person";}}
        }        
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
        /// AvailabilityHeader_Id, User_Id and Person_Id are the three foreign keys, and all three
        /// are listed in MandatoryField. Only the header and the person have navigation properties
        /// here.
        /// </summary>
        private Guid _availabilityHeader_Id;
        public virtual Guid AvailabilityHeader_Id
        {
            get
            {
                return _availabilityHeader_Id;
            }
            set
            {
                SetProperty<Guid>(ref _availabilityHeader_Id, Names.AvailabilityHeader_Id, value);
            }
        }
        private Guid _user_Id;
        public virtual Guid User_Id
        {
            get
            {
                return _user_Id;
            }
            set
            {
                SetProperty<Guid>(ref _user_Id, Names.User_Id, value);
            }
        }
        private Guid _person_Id;
        public virtual Guid Person_Id
        {
            get
            {
                return _person_Id;
            }
            set
            {
                SetProperty<Guid>(ref _person_Id, Names.Person_Id, value);
            }
        }
        /// <summary>
        /// Cached related objects, passed by ref to Bind and Set. CloneObject leaves them unset on
        /// the copy.
        /// </summary>
        private AvailabilityHeader _availabilityHeader;
        private Person _person;
        /// <summary>
        /// Returns a new list on every read, naming all three id fields as Guid. The third argument
        /// here names the related entity (AvailabilityHeader, User or Person) rather than being
        /// empty.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>() 
            {
            
                        new MandatoryField("AvailabilityHeader_Id",  typeof(Guid), "AvailabilityHeader"),
          
                        new MandatoryField("User_Id",  typeof(Guid), "User"),
          
                        new MandatoryField("Person_Id",  typeof(Guid), "Person"),
          
            
            };
            }
        }
        /// <summary>
        /// The getter calls Bind with the cache field, AvailabilityHeader_Id and the property name.
        /// The setter calls Set with a callback that assigns its argument to AvailabilityHeader_Id.
        /// Person below has the same shape with Person_Id.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "AvailabilityHeader", ColumnId = "AvailabilityHeader_Id", PropertyType = "AvailabilityHeader")]
        public AvailabilityHeader AvailabilityHeader
        {
            get
            {
                return Bind(ref _availabilityHeader, AvailabilityHeader_Id, false, "AvailabilityHeader");
            }
            set
            {
                Set(ref _availabilityHeader, value, (p) => AvailabilityHeader_Id = p, false, "AvailabilityHeader");
            }
        }
        [DbIgnore]
        [MetaInfo(PropertyName = "Person", ColumnId = "Person_Id", PropertyType = "Person")]
        public Person Person
        {
            get
            {
                return Bind(ref _person, Person_Id, false, "Person");
            }
            set
            {
                Set(ref _person, value, (p) => Person_Id = p, false, "Person");
            }
        }
        #endregion
        /// <summary>
        /// Copies Id, the version and audit fields and the three ids through the public setters.
        /// The cached AvailabilityHeader and Person objects are not copied.
        /// </summary>
        public AvailabilityDetail CloneObject()
        {
            AvailabilityDetail instance = new AvailabilityDetail();
            instance.Id = Id;
            instance.Version = Version;
            instance.Modified = Modified;
            instance.ModifiedBy = ModifiedBy;
            instance.Created = Created;
            instance.CreatedBy = CreatedBy;
            instance.AvailabilityHeader_Id = AvailabilityHeader_Id;
            instance.User_Id = User_Id;
            instance.Person_Id = Person_Id;
            return instance;
        }
        /// <summary>
        /// Builds a single descriptor for the inherited GetSubCode. Person_Id is paired with Id on
        /// Person, and Person's Code is named as the field to return under the name Person. For
        /// example, with Person_Id set to some Guid, the descriptor points at the Person whose Id
        /// equals it. The header and User_Id get no descriptor.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subPropertyInfos = new List<SubPropertyInfo>();
            SubPropertyInfo subPropertyInfo7 = new SubPropertyInfo();
            subPropertyInfo7.FieldReturn = Obdalin.CYTELIO.OM.Person.Names.Code;
            subPropertyInfo7.ObjectPropertyType = typeof(Person);
            subPropertyInfo7.PropertyReferenceFrom = Names.Person_Id;
            subPropertyInfo7.PropertyReferenceTo = "Id";
            subPropertyInfo7.PropertyName = "Person";
            subPropertyInfos.Add(subPropertyInfo7);
            return GetSubCode<AvailabilityDetail>(Id, subPropertyInfos);
        }
    }
}
