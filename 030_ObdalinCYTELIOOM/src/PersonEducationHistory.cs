/*
 * Stores one education entry for a person. It holds references to a major, a certification and an
 * Address used as the place of certification. It also holds a nullable From/To period, text
 * fields, a memo with a short type code and a nullable line order. Every scalar setter passes its
 * backing field and its Names key to the inherited SetProperty. Each reference is a Guid property
 * paired with a [DbIgnore] object property that Bind resolves from the Guid and that Set writes
 * back into it. GetSubCodes lists three of the references for code lookup, and MandatoryField
 * reports Person_Id as the single required field.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    public class PersonEducationHistory:BaseOM, IHasId, IVersionOM, IAuditLog
    {
        public virtual  int Version
        {
            get{return _version;}
            set { this.SetProperty(ref _version,Names.Version, value); }
        }

        public virtual  DateTime? Modified
        {
            get{return _modified;}
            set { this.SetProperty(ref _modified,Names.Modified, value); }
        }

        /// <summary>
        /// A plain Guid, not nullable, so an unset user reads as Guid.Empty.
        /// </summary>
        public virtual  Guid ModifiedBy
        {
            get{return _modifiedBy;}
            set { this.SetProperty(ref _modifiedBy,Names.ModifiedBy, value); }
        }

        public virtual  DateTime? Created
        {
            get{return _created;}
            set { this.SetProperty(ref _created,Names.Created, value); }
        }

        public virtual  Guid CreatedBy
        {
            get{return _createdBy;}
            set { this.SetProperty(ref _createdBy,Names.CreatedBy, value); }
        }

        /// <summary>
        /// Holds the key of the linked Person. It is the only field listed in MandatoryField below.
        /// </summary>
        public virtual  Guid Person_Id
        {
            get{return _person_Id;}
            set { this.SetProperty(ref _person_Id,Names.Person_Id, value); }
        }

        /// <summary>
        /// Holds the key read by the Major property's Bind call and rewritten by its Set lambda.
        /// </summary>
        public virtual  Guid Major_Id
        {
            get{return _major_Id;}
            set { this.SetProperty(ref _major_Id,Names.Major_Id, value); }
        }

        public virtual  Guid Certification_Id
        {
            get{return _certification_Id;}
            set { this.SetProperty(ref _certification_Id,Names.Certification_Id, value); }
        }

        /// <summary>
        /// Holds the key of an Address, not of a dedicated type; the PlacesCertification property
        /// binds it as Address.
        /// </summary>
        public virtual  Guid PlacesCertification_Id
        {
            get{return _placesCertification_Id;}
            set { this.SetProperty(ref _placesCertification_Id,Names.PlacesCertification_Id, value); }
        }

        /// <summary>
        /// Both ends of the period are nullable, and the class never compares From with To.
        /// </summary>
        public virtual  DateTime? From
        {
            get{return _from;}
            set { this.SetProperty(ref _from,Names.From, value); }
        }

        public virtual  DateTime? To
        {
            get{return _to;}
            set { this.SetProperty(ref _to,Names.To, value); }
        }

        public virtual  string Description
        {
            get{return _description;}
            set { this.SetProperty(ref _description,Names.Description, value); }
        }

        /// <summary>
        /// Memo holds text, and MemoType holds a short code stored next to it. Neither value is
        /// read or checked in this class.
        /// </summary>
        public virtual  string Memo
        {
            get{return _memo;}
            set { this.SetProperty(ref _memo,Names.Memo, value); }
        }

        public virtual  short MemoType
        {
            get{return _memoType;}
            set { this.SetProperty(ref _memoType,Names.MemoType, value); }
        }

        /// <summary>
        /// Nullable, so an entry can have no position at all. This differs from the non-nullable
        /// Index used on other records.
        /// </summary>
        public virtual  int? LineOrder
        {
            get{return _lineOrder;}
            set { this.SetProperty(ref _lineOrder,Names.LineOrder, value); }
        }

        /// <summary>
        /// The getter gives Bind the cached _person and the current Person_Id. The setter's lambda
        /// writes the Guid into Person_Id through its own setter.
        /// </summary>
        [MetaInfo(PropertyName="Person",ColumnId="Person_Id",PropertyType="Person")]
        [DbIgnore]
        public Person Person
        {
            get { return this.Bind(ref _person,Person_Id,false,Names.Person);}
            set { this.Set(ref _person,value,p=> Person_Id = p,false,Names.Person);}
        }

        /// <summary>
        /// Major and Certification carry ObdaLinSerializeCustomDisplay, which names the property
        /// and its Guid column. Person and PlacesCertification do not carry it.
        /// </summary>
        [ObdaLinSerializeCustomDisplay(Name ="Major",ReferenceField ="Major_Id")]
        [MetaInfo(PropertyName="Major",ColumnId="Major_Id",PropertyType="Major")]
        [DbIgnore]
        public Major Major
        {
            get { return this.Bind(ref _major,Major_Id,false,Names.Major);}
            set { this.Set(ref _major,value,p=> Major_Id = p,false,Names.Major);}
        }

        [ObdaLinSerializeCustomDisplay(Name = "Certification", ReferenceField = "Certification_Id")]
        [MetaInfo(PropertyName="Certification",ColumnId="Certification_Id",PropertyType="Certification")]
        [DbIgnore]
        public Certification Certification
        {
            get { return this.Bind(ref _certification,Certification_Id,false,Names.Certification);}
            set { this.Set(ref _certification,value,p=> Certification_Id = p,false,Names.Certification);}
        }

        /// <summary>
        /// MetaInfo gives Address as the type, and this property is bound from
        /// PlacesCertification_Id in the same way as the other references.
        /// </summary>
        [MetaInfo(PropertyName="PlacesCertification",ColumnId="PlacesCertification_Id",PropertyType="Address")]
        [DbIgnore]
        public Address PlacesCertification
        {
            get { return this.Bind(ref _placesCertification,PlacesCertification_Id,false,Names.PlacesCertification);}
            set { this.Set(ref _placesCertification,value,p=> PlacesCertification_Id = p,false,Names.PlacesCertification);}
        }

        /// <summary>
        /// These are the backing fields. The last four cache the bound objects and are read or
        /// written only inside Bind and Set calls.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private System.Guid _modifiedBy;
        private DateTime? _created;
        private System.Guid _createdBy;
        private System.Guid _person_Id;
        private System.Guid _major_Id;
        private System.Guid _certification_Id;
        private System.Guid _placesCertification_Id;
        private DateTime? _from;
        private DateTime? _to;
        private string _description;
        private string _memo;
        private short _memoType;
        private int? _lineOrder;
        private Person _person;
        private Major _major;
        private Certification _certification;
        private Address _placesCertification;
        /// <summary>
        /// Each key returns its property name as a literal. From and To are keys here as well as
        /// property names.
        /// </summary>
        public class Names
        {

            public static string Id
            {
                get { return "Id"; }
            }

            public static string Version
            {
                get { return "Version"; }
            }
            public static string Modified
            {
                get { return "Modified"; }
            }
            public static string ModifiedBy
            {
                get { return "ModifiedBy"; }
            }
            public static string Created
            {
                get { return "Created"; }
            }
            public static string CreatedBy
            {
                get { return "CreatedBy"; }
            }
            public static string Person_Id
            {
                get { return "Person_Id"; }
            }
            public static string Major_Id
            {
                get { return "Major_Id"; }
            }
            public static string Certification_Id
            {
                get { return "Certification_Id"; }
            }
            public static string PlacesCertification_Id
            {
                get { return "PlacesCertification_Id"; }
            }
            public static string From
            {
                get { return "From"; }
            }
            public static string To
            {
                get { return "To"; }
            }
            public static string Description
            {
                get { return "Description"; }
            }
            public static string Memo
            {
                get { return "Memo"; }
            }
            public static string MemoType
            {
                get { return "MemoType"; }
            }
            public static string LineOrder
            {
                get { return "LineOrder"; }
            }
            public static string Person
            {
                get { return "Person"; }
            }
            public static string Major
            {
                get { return "Major"; }
            }
            public static string Certification
            {
                get { return "Certification"; }
            }
            public static string PlacesCertification
            {
                get { return "PlacesCertification"; }
            }
        }

        /// <summary>
        /// Copies Id and every stored value through the setters, but not the four cached objects.
        /// The clone's object properties are therefore bound again from the copied ids when read. A
        /// new property must be added here, or the clone keeps its default value.
        /// </summary>
        public PersonEducationHistory CloneObject()
        {
            var obj = new PersonEducationHistory();
            obj.Id = this.Id;
            obj.Version = this.Version;
            obj.Modified = this.Modified;
            obj.ModifiedBy = this.ModifiedBy;
            obj.Created = this.Created;
            obj.CreatedBy = this.CreatedBy;
            obj.Person_Id = this.Person_Id;
            obj.Major_Id = this.Major_Id;
            obj.Certification_Id = this.Certification_Id;
            obj.PlacesCertification_Id = this.PlacesCertification_Id;
            obj.From = this.From;
            obj.To = this.To;
            obj.Description = this.Description;
            obj.Memo = this.Memo;
            obj.MemoType = this.MemoType;
            obj.LineOrder = this.LineOrder;
            return obj;
        }

        /// <summary>
        /// Builds SubPropertyInfo entries for Person, Major and Certification. Each maps a local
        /// Guid column onto the target's Id and names the field to return. It then passes the list
        /// and this record's Id to the inherited GetSubCode.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            var info = new System.Collections.Generic.List<SubPropertyInfo>();

            {
                var subInfo = new SubPropertyInfo();
                subInfo.FieldReturn = Person.Names.Code;
                subInfo.ObjectPropertyType = typeof(Person);
                subInfo.PropertyReferenceFrom = Names.Person_Id;
                subInfo.PropertyReferenceTo = "Id";
                subInfo.PropertyName = "Person";
                info.Add(subInfo);
            }

            {
                var subInfo = new SubPropertyInfo();
                // The field to return is taken from FolderCategory.Names.Code, while the object
                // type is Major. The Certification entry below does the same.
                subInfo.FieldReturn = FolderCategory.Names.Code;
                subInfo.ObjectPropertyType = typeof(Major);
                subInfo.PropertyReferenceFrom = Names.Major_Id;
                subInfo.PropertyReferenceTo = "Id";
                subInfo.PropertyName = "Major";
                info.Add(subInfo);
            }

            {
                var subInfo = new SubPropertyInfo();
                subInfo.FieldReturn = FolderCategory.Names.Code;
                subInfo.ObjectPropertyType = typeof(Certification);
                subInfo.PropertyReferenceFrom = Names.Certification_Id;
                subInfo.PropertyReferenceTo = "Id";
                subInfo.PropertyName = "Certification";
                info.Add(subInfo);
            }

            // The type argument tells the base which entity owns the listed references.
            return GetSubCode<PersonEducationHistory>(this.Id, info);
        }
        /// <summary>
        /// The getter builds a new list on every call, holding one entry: Person_Id, typed Guid,
        /// labelled "Person". Changes a caller makes to the returned list therefore never show up
        /// in the next call. A second required field must be added inside this initializer.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
                    new MandatoryField(Names.Person_Id,typeof(Guid),"Person"),
                };
            }
        }
    }
}
