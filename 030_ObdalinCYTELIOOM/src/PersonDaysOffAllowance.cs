/*
 * Stores one link between a person and a DaysOffAllowance. The record holds a nullable validity
 * window, two nullable flags and an index, next to version and audit fields. Every scalar setter
 * passes its backing field and its Names key to the inherited SetProperty. Each reference appears
 * twice: as a Guid property, and as an object property marked [DbIgnore] that Bind resolves from
 * that Guid and that Set writes back into it. CloneObject copies the Guid and scalar values.
 * GetSubCodes describes the two references so the inherited GetSubCode can return their Code
 * values for this record's Id.
 */
using System;

namespace Obdalin.CYTELIO.OM
{
    public class PersonDaysOffAllowance:BaseOM, IHasId, IVersionOM, IAuditLog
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
        /// Holds the key of the linked Person, read by the Person property's Bind call and
        /// rewritten by its Set lambda.
        /// </summary>
        public virtual  Guid Person_Id
        {
            get{return _person_Id;}
            set { this.SetProperty(ref _person_Id,Names.Person_Id, value); }
        }

        /// <summary>
        /// Holds the key for the Allowance property below. The target type is DaysOffAllowance,
        /// even though the property and column names say only Allowance.
        /// </summary>
        public virtual  Guid Allowance_Id
        {
            get{return _allowance_Id;}
            set { this.SetProperty(ref _allowance_Id,Names.Allowance_Id, value); }
        }

        /// <summary>
        /// Both dates are nullable, and nothing here checks that ValidFrom comes before ValidTo.
        /// </summary>
        public virtual  DateTime? ValidFrom
        {
            get{return _validFrom;}
            set { this.SetProperty(ref _validFrom,Names.ValidFrom, value); }
        }

        public virtual  DateTime? ValidTo
        {
            get{return _validTo;}
            set { this.SetProperty(ref _validTo,Names.ValidTo, value); }
        }

        /// <summary>
        /// A nullable flag, so null is kept apart from false and copied as null by CloneObject.
        /// </summary>
        public virtual  bool? IsValid
        {
            get{return _isValid;}
            set { this.SetProperty(ref _isValid,Names.IsValid, value); }
        }

        public virtual  bool? IsClose
        {
            get{return _isClose;}
            set { this.SetProperty(ref _isClose,Names.IsClose, value); }
        }

        /// <summary>
        /// Not nullable, so a new record starts at 0.
        /// </summary>
        public virtual int Index
        {
            get{return _index;}
            set { this.SetProperty(ref _index,Names.Index, value); }
        }

        /// <summary>
        /// The getter gives Bind the cached _person and the current Person_Id. The setter's lambda
        /// stores the Guid into Person_Id through its own setter, so the key and the object are
        /// written together.
        /// </summary>
        [MetaInfo(PropertyName="Person",ColumnId="Person_Id",PropertyType="Person")]
        [DbIgnore]
        public Person Person
        {
            get { return this.Bind(ref _person,Person_Id,false,Names.Person);}
            set { this.Set(ref _person,value,p=> Person_Id = p,false,Names.Person);}
        }

        /// <summary>
        /// MetaInfo links the property Allowance, the column Allowance_Id and the type
        /// DaysOffAllowance. These three names differ, so a rename must update each of them, as
        /// well as the Names keys.
        /// </summary>
        [MetaInfo(PropertyName="Allowance",ColumnId="Allowance_Id",PropertyType="DaysOffAllowance")]
        [DbIgnore]
        public DaysOffAllowance Allowance
        {
            get { return this.Bind(ref _allowance,Allowance_Id,false,Names.Allowance);}
            set { this.Set(ref _allowance,value,p=> Allowance_Id = p,false,Names.Allowance);}
        }

        /// <summary>
        /// These are the backing fields. _person and _allowance cache the bound objects and are
        /// read or written only inside Bind and Set calls.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private System.Guid _modifiedBy;
        private DateTime? _created;
        private System.Guid _createdBy;
        private System.Guid _person_Id;
        private System.Guid _allowance_Id;
        private DateTime? _validFrom;
        private DateTime? _validTo;
        private bool? _isValid;
        private bool? _isClose;
        private int _index;
        private Person _person;
        private DaysOffAllowance _allowance;
        /// <summary>
        /// Each key returns its property name as a literal. It is used by the setters, by Bind and
        /// Set, and by GetSubCodes.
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
            public static string Allowance_Id
            {
                get { return "Allowance_Id"; }
            }
            public static string ValidFrom
            {
                get { return "ValidFrom"; }
            }
            public static string ValidTo
            {
                get { return "ValidTo"; }
            }
            public static string IsValid
            {
                get { return "IsValid"; }
            }
            public static string IsClose
            {
                get { return "IsClose"; }
            }
            public static string Index
            {
                get { return "Index"; }
            }
            public static string Person
            {
                get { return "Person"; }
            }
            public static string Allowance
            {
                get { return "Allowance"; }
            }
        }

        /// <summary>
        /// Copies Id and every stored value through the setters, but not the cached _person or
        /// _allowance. The clone's object properties are therefore bound again from the copied ids
        /// when they are read.
        /// </summary>
        public PersonDaysOffAllowance CloneObject()
        {
            var obj = new PersonDaysOffAllowance();
            obj.Id = this.Id;
            obj.Version = this.Version;
            obj.Modified = this.Modified;
            obj.ModifiedBy = this.ModifiedBy;
            obj.Created = this.Created;
            obj.CreatedBy = this.CreatedBy;
            obj.Person_Id = this.Person_Id;
            obj.Allowance_Id = this.Allowance_Id;
            obj.ValidFrom = this.ValidFrom;
            obj.ValidTo = this.ValidTo;
            obj.IsValid = this.IsValid;
            obj.IsClose = this.IsClose;
            obj.Index = this.Index;
            return obj;
        }

        /// <summary>
        /// Builds two SubPropertyInfo entries, for Person and for Allowance. Each one maps a local
        /// Guid column onto the target's Id and names the target's Code field. It then asks the
        /// inherited GetSubCode for this record's Id.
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
                // The field to return comes from DaysOffAllowance.Names, while PropertyName stays
                // "Allowance" to match the property on this class.
                subInfo.FieldReturn = DaysOffAllowance.Names.Code;
                subInfo.ObjectPropertyType = typeof(DaysOffAllowance);
                subInfo.PropertyReferenceFrom = Names.Allowance_Id;
                subInfo.PropertyReferenceTo = "Id";
                subInfo.PropertyName = "Allowance";
                info.Add(subInfo);
            }

            // The type argument tells the base which entity owns the listed references.
            return GetSubCode<PersonDaysOffAllowance>(this.Id, info);
        }
    }
}
