/*
 * Stores one link between a person and an allowance-or-expense entry. The record holds base and
 * gross amounts in three decimal properties each, a currency reference, a validity window, two
 * nullable flags and an index, next to version and audit fields. Every scalar setter passes its
 * backing field and its Names key to the inherited SetProperty. Each reference appears twice: as a
 * Guid property, and as an object property marked [DbIgnore] that Bind resolves from that Guid and
 * that Set writes back into it. CloneObject copies the Guid and scalar values. GetSubCodes
 * describes the three references so the inherited GetSubCode can return their Code values for this
 * record's Id.
 */
using System;

namespace Obdalin.CYTELIO.OM
{
    public class PersonAllowanceAndExpense:BaseOM, IHasId, IVersionOM, IAuditLog
    {
        /// <summary>
        /// Like every scalar property in this class, the setter does not assign the field directly.
        /// It hands the field by reference, together with its Names key, to SetProperty, so
        /// whatever the base does on a write runs for each assignment, including those made by
        /// CloneObject.
        /// </summary>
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
        /// A plain Guid, not nullable, so an unset user reads as Guid.Empty. The Modified and
        /// Created dates, by contrast, can be null.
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
        /// Holds the key of the linked Person. The Person property below passes this value to Bind,
        /// and when Person is assigned, its lambda writes a Guid back here through this same
        /// setter.
        /// </summary>
        public virtual  Guid Person_Id
        {
            get{return _person_Id;}
            set { this.SetProperty(ref _person_Id,Names.Person_Id, value); }
        }

        /// <summary>
        /// The base and gross amounts come as three decimal properties each. Nothing in this class
        /// derives one from another or checks them against each other, so each must be set on its
        /// own.
        /// </summary>
        public virtual  decimal BaseAmount
        {
            get{return _baseAmount;}
            set { this.SetProperty(ref _baseAmount,Names.BaseAmount, value); }
        }

        public virtual  decimal BaseAmount2
        {
            get{return _baseAmount2;}
            set { this.SetProperty(ref _baseAmount2,Names.BaseAmount2, value); }
        }

        public virtual  decimal BaseAmountCurrency
        {
            get{return _baseAmountCurrency;}
            set { this.SetProperty(ref _baseAmountCurrency,Names.BaseAmountCurrency, value); }
        }

        public virtual  decimal GrossAmount
        {
            get{return _grossAmount;}
            set { this.SetProperty(ref _grossAmount,Names.GrossAmount, value); }
        }

        public virtual  decimal GrossAmount2
        {
            get{return _grossAmount2;}
            set { this.SetProperty(ref _grossAmount2,Names.GrossAmount2, value); }
        }

        public virtual  decimal GrossAmountCurrency
        {
            get{return _grossAmountCurrency;}
            set { this.SetProperty(ref _grossAmountCurrency,Names.GrossAmountCurrency, value); }
        }

        /// <summary>
        /// Holds the key of the linked Currency, read and written by the Currency property below in
        /// the same way as Person_Id.
        /// </summary>
        public virtual  Guid Currency_Id
        {
            get{return _currency_Id;}
            set { this.SetProperty(ref _currency_Id,Names.Currency_Id, value); }
        }

        public virtual  Guid AllowanceAndExpense_Id
        {
            get{return _allowanceAndExpense_Id;}
            set { this.SetProperty(ref _allowanceAndExpense_Id,Names.AllowanceAndExpense_Id, value); }
        }

        /// <summary>
        /// Both ends of the validity window are nullable, and the class never compares ValidFrom
        /// with ValidTo.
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
        /// A nullable flag, so null is a third state distinct from false. CloneObject copies that
        /// state as it is.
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
        /// Not nullable, so a new record starts at 0 until it is set.
        /// </summary>
        public virtual int Index
        {
            get{return _index;}
            set { this.SetProperty(ref _index,Names.Index, value); }
        }

        /// <summary>
        /// MetaInfo ties this object property to the Person_Id column, and DbIgnore marks the
        /// property itself. The getter gives Bind the cached _person, the current Person_Id and the
        /// Names key. The setter gives Set a lambda that stores the Guid into Person_Id through its
        /// own setter, so the key and the cached object are written together.
        /// </summary>
        [MetaInfo(PropertyName="Person",ColumnId="Person_Id",PropertyType="Person")]
        [DbIgnore]
        public Person Person
        {
            get { return this.Bind(ref _person,Person_Id,false,Names.Person);}
            set { this.Set(ref _person,value,p=> Person_Id = p,false,Names.Person);}
        }

        /// <summary>
        /// Works the same way as Person: the object is bound from Currency_Id and cached in
        /// _currency.
        /// </summary>
        [MetaInfo(PropertyName="Currency",ColumnId="Currency_Id",PropertyType="Currency")]
        [DbIgnore]
        public Currency Currency
        {
            get { return this.Bind(ref _currency,Currency_Id,false,Names.Currency);}
            set { this.Set(ref _currency,value,p=> Currency_Id = p,false,Names.Currency);}
        }

        /// <summary>
        /// Works the same way as Person, bound from AllowanceAndExpense_Id and cached in
        /// _allowanceAndExpense.
        /// </summary>
        [MetaInfo(PropertyName="AllowanceAndExpense",ColumnId="AllowanceAndExpense_Id",PropertyType="AllowanceAndExpense")]
        [DbIgnore]
        public AllowanceAndExpense AllowanceAndExpense
        {
            get { return this.Bind(ref _allowanceAndExpense,AllowanceAndExpense_Id,false,Names.AllowanceAndExpense);}
            set { this.Set(ref _allowanceAndExpense,value,p=> AllowanceAndExpense_Id = p,false,Names.AllowanceAndExpense);}
        }

        /// <summary>
        /// These are the backing fields for the properties above. The last three cache the
        /// referenced objects and are read or written only inside Bind and Set calls.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private System.Guid _modifiedBy;
        private DateTime? _created;
        private System.Guid _createdBy;
        private System.Guid _person_Id;
        private decimal _baseAmount;
        private decimal _baseAmount2;
        private decimal _baseAmountCurrency;
        private decimal _grossAmount;
        private decimal _grossAmount2;
        private decimal _grossAmountCurrency;
        private System.Guid _currency_Id;
        private System.Guid _allowanceAndExpense_Id;
        private DateTime? _validFrom;
        private DateTime? _validTo;
        private bool? _isValid;
        private bool? _isClose;
        private int _index;
        private Person _person;
        private Currency _currency;
        private AllowanceAndExpense _allowanceAndExpense;





        /// <summary>
        /// Each key returns its property name as a literal. It is passed to SetProperty, Bind and
        /// Set, and used in GetSubCodes. Id has a key even though the Id property is inherited
        /// rather than declared here.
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
            public static string BaseAmount
            {
                get { return "BaseAmount"; }
            }
            public static string BaseAmount2
            {
                get { return "BaseAmount2"; }
            }
            public static string BaseAmountCurrency
            {
                get { return "BaseAmountCurrency"; }
            }
            public static string GrossAmount
            {
                get { return "GrossAmount"; }
            }
            public static string GrossAmount2
            {
                get { return "GrossAmount2"; }
            }
            public static string GrossAmountCurrency
            {
                get { return "GrossAmountCurrency"; }
            }
            public static string Currency_Id
            {
                get { return "Currency_Id"; }
            }
            public static string AllowanceAndExpense_Id
            {
                get { return "AllowanceAndExpense_Id"; }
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
            public static string Currency
            {
                get { return "Currency"; }
            }
            public static string AllowanceAndExpense
            {
                get { return "AllowanceAndExpense"; }
            }
        }

        /// <summary>
        /// Builds a new instance and copies Id and every stored value through the public setters.
        /// It does not copy the cached _person, _currency or _allowanceAndExpense, so the clone
        /// holds only the ids, and its object properties come from Bind. A property added to the
        /// class must also be added here, or the clone keeps its default value.
        /// </summary>
        public PersonAllowanceAndExpense CloneObject()
        {
            var obj = new PersonAllowanceAndExpense();
            obj.Id = this.Id;
            obj.Version = this.Version;
            obj.Modified = this.Modified;
            obj.ModifiedBy = this.ModifiedBy;
            obj.Created = this.Created;
            obj.CreatedBy = this.CreatedBy;
            obj.Person_Id = this.Person_Id;
            obj.BaseAmount = this.BaseAmount;
            obj.BaseAmount2 = this.BaseAmount2;
            obj.BaseAmountCurrency = this.BaseAmountCurrency;
            obj.GrossAmount = this.GrossAmount;
            obj.GrossAmount2 = this.GrossAmount2;
            obj.GrossAmountCurrency = this.GrossAmountCurrency;
            obj.Currency_Id = this.Currency_Id;
            obj.AllowanceAndExpense_Id = this.AllowanceAndExpense_Id;
            obj.ValidFrom = this.ValidFrom;
            obj.ValidTo = this.ValidTo;
            obj.IsValid = this.IsValid;
            obj.IsClose = this.IsClose;
            obj.Index = this.Index;
            return obj;
        }

        /// <summary>
        /// Builds one SubPropertyInfo for each reference. Each entry says: match this record's Guid
        /// column against the target's Id, and return the target's Code field. The list and this
        /// record's Id then go to the inherited GetSubCode, which builds the returned dictionary.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            var info = new System.Collections.Generic.List<SubPropertyInfo>();

            {
                var subInfo = new SubPropertyInfo();
                subInfo.FieldReturn = Person.Names.Code;
                subInfo.ObjectPropertyType = typeof(Person);
                subInfo.PropertyReferenceFrom = Names.Person_Id;
                // The target column is written as the literal "Id" rather than a Names key. This
                // matches the Names.Id literal on the target side.
                subInfo.PropertyReferenceTo = "Id";
                subInfo.PropertyName = "Person";
                info.Add(subInfo);
            }

            {
                var subInfo = new SubPropertyInfo();
                // The field to return comes from Currency's own Names class, just as the Person
                // entry uses Person.Names.Code.
                subInfo.FieldReturn = Currency.Names.Code;
                subInfo.ObjectPropertyType = typeof(Currency);
                subInfo.PropertyReferenceFrom = Names.Currency_Id;
                subInfo.PropertyReferenceTo = "Id";
                subInfo.PropertyName = "Currency";
                info.Add(subInfo);
            }

            {
                var subInfo = new SubPropertyInfo();
                subInfo.FieldReturn = AllowanceAndExpense.Names.Code;
                subInfo.ObjectPropertyType = typeof(AllowanceAndExpense);
                subInfo.PropertyReferenceFrom = Names.AllowanceAndExpense_Id;
                subInfo.PropertyReferenceTo = "Id";
                subInfo.PropertyName = "AllowanceAndExpense";
                info.Add(subInfo);
            }

            // The type argument tells the base which entity owns the listed references.
            return GetSubCode<PersonAllowanceAndExpense>(this.Id, info);
        }
    }
}
