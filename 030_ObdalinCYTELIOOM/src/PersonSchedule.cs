/*
 * Represents one link between a person and a schedule. The link carries an optional validity
 * window, nullable valid and close flags, an index, and the version and audit columns. Every
 * scalar property writes its backing field through the base class's SetProperty, tagged with the
 * matching key from the nested Names class. The Person and Schedule properties are resolved by
 * Bind from the Person_Id and Schedule_Id columns, and assigning one writes that object's id back
 * into the column. CloneObject copies the column values, and GetSubCodes asks the base class for
 * the Code of the linked person and schedule.
 */
namespace Obdalin.CYTELIO.OM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    #pragma warning disable CS0618 // Type or member is obsolete

    
    /// <summary>
    /// Id is inherited rather than declared here; CloneObject still assigns it along with the
    /// declared columns.
    /// </summary>
    public class PersonSchedule : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Members
        
        private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		/// <summary>
		/// Both link columns are non-nullable Guids, so an unset link holds Guid.Empty rather than
		/// null.
		/// </summary>
		private System.Guid _person_Id;
		private System.Guid _schedule_Id;
		private System.Nullable<System.DateTime> _validFrom;
		private System.Nullable<System.DateTime> _validTo;
		private System.Nullable<bool> _isValid;
		private System.Nullable<bool> _isClose;
		private int _index;
		/// <summary>
		/// Cached navigation objects, filled only inside the Person and Schedule properties through
		/// Bind and Set.
		/// </summary>
		private Person _person;
		private Schedule _schedule;
		#endregion
		
		#region Properties
		
		public virtual int Version
		{
		    get { return _version; }
		    // Each scalar setter in this class writes through SetProperty with its Names key
		    // instead of assigning the field, so the base class receives the property name with
		    // every write.
		    set { SetProperty(ref _version, Names.Version, value); }
		}
		
		public virtual System.Nullable<System.DateTime> Modified
		{
		    get { return _modified; }
		    set { SetProperty(ref _modified, Names.Modified, value); }
		}
		
		public virtual System.Guid ModifiedBy
		{
		    get { return _modifiedBy; }
		    set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		
		public virtual System.Nullable<System.DateTime> Created
		{
		    get { return _created; }
		    set { SetProperty(ref _created, Names.Created, value); }
		}
		
		public virtual System.Guid CreatedBy
		{
		    get { return _createdBy; }
		    set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
		}
		
		public virtual System.Guid Person_Id
		{
		    get { return _person_Id; }
		    set { SetProperty(ref _person_Id, Names.Person_Id, value); }
		}
		
		public virtual System.Guid Schedule_Id
		{
		    get { return _schedule_Id; }
		    set { SetProperty(ref _schedule_Id, Names.Schedule_Id, value); }
		}
		
		public virtual System.Nullable<System.DateTime> ValidFrom
		{
		    get { return _validFrom; }
		    set { SetProperty(ref _validFrom, Names.ValidFrom, value); }
		}
		
		public virtual System.Nullable<System.DateTime> ValidTo
		{
		    get { return _validTo; }
		    set { SetProperty(ref _validTo, Names.ValidTo, value); }
		}
		
		public virtual System.Nullable<bool> IsValid
		{
		    get { return _isValid; }
		    set { SetProperty(ref _isValid, Names.IsValid, value); }
		}
		
		public virtual System.Nullable<bool> IsClose
		{
		    get { return _isClose; }
		    set { SetProperty(ref _isClose, Names.IsClose, value); }
		}
		
		public virtual int Index
		{
		    get { return _index; }
		    set { SetProperty(ref _index, Names.Index, value); }
		}
		
		[DbIgnore()]
        [MetaInfo(PropertyName = "Person", ColumnId = "Person_Id", PropertyType = "Person")]
		public Person Person
        {
            // Bind gets the cached field, the current Person_Id and the Names key, so the object
            // returned follows the id column; MetaInfo records Person_Id as the column behind this
            // property.
            get { return Bind<Person>(ref _person, this.Person_Id, false, Names.Person); }
            // Set receives a callback that stores the Guid it is given into Person_Id, so
            // assigning a Person also changes the stored id.
            set { Set<Person>(ref _person, value, (p) => { Person_Id = p; }, false, Names.Person); }
        }

        [DbIgnore()]
        [MetaInfo(PropertyName = "Schedule", ColumnId = "Schedule_Id", PropertyType = "Schedule")]
		public Schedule Schedule
        {
            // Same pattern as Person: Bind follows Schedule_Id, and the setter's callback writes
            // the assigned schedule's id into Schedule_Id.
            get { return Bind<Schedule>(ref _schedule, this.Schedule_Id, false, Names.Schedule); }
            set { Set<Schedule>(ref _schedule, value, (p) => { Schedule_Id = p; }, false, Names.Schedule); }
        }
		#endregion
		
		
	    /// <summary>
	    /// Builds a new instance with Id and each column value copied through the property setters;
	    /// _person and _schedule are left null in the copy, so its navigation properties are
	    /// resolved again by Bind from the copied ids.
	    /// </summary>
	    public PersonSchedule CloneObject()
        {
            return new PersonSchedule
            {
                Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				Person_Id = this.Person_Id,
				Schedule_Id = this.Schedule_Id,
				ValidFrom = this.ValidFrom,
				ValidTo = this.ValidTo,
				IsValid = this.IsValid,
				IsClose = this.IsClose,
				Index = this.Index
			};
        }

        /// <summary>
        /// Each member returns its own property name as text, giving the setters, Bind, Set and
        /// GetSubCodes one shared spelling of each key.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Person_Id { get { return "Person_Id"; } }
			public static string Schedule_Id { get { return "Schedule_Id"; } }
			public static string ValidFrom { get { return "ValidFrom"; } }
			public static string ValidTo { get { return "ValidTo"; } }
			public static string IsValid { get { return "IsValid"; } }
			public static string IsClose { get { return "IsClose"; } }
			public static string Index { get { return "Index"; } }
			public static string Person { get { return "Person"; } }
			public static string Schedule { get { return "Schedule"; } }
        }

        /// <summary>
        /// Builds one SubPropertyInfo per link, mapping a local id column to the target type's Id
        /// and asking for the target's Code. It then passes the list with this row's Id to
        /// GetSubCode.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subPropertys = new List<SubPropertyInfo>();

            SubPropertyInfo subProperty = new SubPropertyInfo();
            subProperty.FieldReturn = Person.Names.Code;
            subProperty.ObjectPropertyType = typeof(Person);
            subProperty.PropertyReferenceFrom = Names.Person_Id;
            subProperty.PropertyReferenceTo = "Id";
            subProperty.PropertyName = "Person";
            subPropertys.Add(subProperty);

            // A new SubPropertyInfo is created here because the list already holds the Person
            // entry; changing that object in place would overwrite it.
            subProperty = new SubPropertyInfo();
            subProperty.FieldReturn = Schedule.Names.Code;
            subProperty.ObjectPropertyType = typeof(Schedule);
            subProperty.PropertyReferenceFrom = Names.Schedule_Id;
            subProperty.PropertyReferenceTo = "Id";
            subProperty.PropertyName = "Schedule";
            subPropertys.Add(subProperty);
            return GetSubCode<PersonSchedule>(this.Id, subPropertys);
        }
	}
}
#pragma warning restore CS0618 // Type or member is obsolete
