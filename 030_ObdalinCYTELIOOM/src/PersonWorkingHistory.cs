/*
 * Represents one entry in a person's work history. An entry holds a title, a From and To period, a
 * description, a memo with a type code, and a line order. It also links to a position, department,
 * worked address, worked contact and profession. Each link is a Guid column plus a navigation
 * property that Bind resolves from the column and that writes the id back when assigned. Scalar
 * setters go through SetProperty with keys from Names, and MandatoryField requires only Person_Id.
 * CloneObject copies the column values, and GetSubCodes asks for codes of four of the six links.
 */
namespace Obdalin.CYTELIO.OM
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    #pragma warning disable CS0618 // Type or member is obsolete

    
    public class PersonWorkingHistory : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Members
        
        private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		/// <summary>
		/// All link columns are non-nullable Guids, so an unset link holds Guid.Empty; only
		/// Person_Id appears in MandatoryField.
		/// </summary>
		private System.Guid _person_Id;
		private string _title;
		private System.Guid _position_Id;
		private System.Guid _department_Id;
		private System.Guid _workedAddress_Id;
		/// <summary>
		/// From and To are nullable, so either end of the period may be absent.
		/// </summary>
		private System.Nullable<System.DateTime> _from;
		private System.Nullable<System.DateTime> _to;
		private string _description;
		private string _memo;
		/// <summary>
		/// MemoType is a short code and LineOrder a nullable int; both are stored exactly as given.
		/// </summary>
		private short _memoType;
		private System.Guid _workedContact_Id;
		private System.Nullable<int> _lineOrder;
		private System.Guid _profession_Id;
        /// <summary>
        /// Cached navigation objects for the six links, filled only inside their properties through
        /// Bind and Set and not copied by CloneObject.
        /// </summary>
        private Person _person;
        private Position _position;
		private Department _department;
		private Address _workedAddress;
		private Contact _workedContact;
        private Profession _profession;
        #endregion
        
        #region Properties
        
        public virtual int Version
		{
		    get { return _version; }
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
		
		public virtual string Title
		{
		    get { return _title; }
		    set { SetProperty(ref _title, Names.Title, value); }
		}
		
		public virtual System.Guid Position_Id
		{
		    get { return _position_Id; }
		    set { SetProperty(ref _position_Id, Names.Position_Id, value); }
		}
		
		public virtual System.Guid Department_Id
		{
		    get { return _department_Id; }
		    set { SetProperty(ref _department_Id, Names.Department_Id, value); }
		}
		
		public virtual System.Guid WorkedAddress_Id
		{
		    get { return _workedAddress_Id; }
		    set { SetProperty(ref _workedAddress_Id, Names.WorkedAddress_Id, value); }
		}
		
		public virtual System.Nullable<System.DateTime> From
		{
		    get { return _from; }
		    set { SetProperty(ref _from, Names.From, value); }
		}
		
		public virtual System.Nullable<System.DateTime> To
		{
		    get { return _to; }
		    set { SetProperty(ref _to, Names.To, value); }
		}
		
		public virtual string Description
		{
		    get { return _description; }
		    set { SetProperty(ref _description, Names.Description, value); }
		}
		
		public virtual string Memo
		{
		    get { return _memo; }
		    set { SetProperty(ref _memo, Names.Memo, value); }
		}
		
		public virtual short MemoType
		{
		    get { return _memoType; }
		    set { SetProperty(ref _memoType, Names.MemoType, value); }
		}
		
		public virtual System.Guid WorkedContact_Id
		{
		    get { return _workedContact_Id; }
		    set { SetProperty(ref _workedContact_Id, Names.WorkedContact_Id, value); }
		}
		
		public virtual System.Nullable<int> LineOrder
		{
		    get { return _lineOrder; }
		    set { SetProperty(ref _lineOrder, Names.LineOrder, value); }
		}
		
		public virtual System.Guid Profession_Id
		{
		    get { return _profession_Id; }
		    set { SetProperty(ref _profession_Id, Names.Profession_Id, value); }
		}
		
		/// <summary>
		/// A new list is built on each read with one entry: Person_Id, typed as Guid and tagged
		/// with the Person key. The other five links are not listed here.
		/// </summary>
		[ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField(Names.Person_Id, typeof(System.Guid), Names.Person) }; } }


        [DbIgnore()]
        [MetaInfo(PropertyName = "Person", ColumnId = "Person_Id", PropertyType = "Person")]
		public Person Person
        {
            // Bind receives the cached field and the current Person_Id; the setter's callback
            // copies the assigned Person's id into Person_Id.
            get { return Bind<Person>(ref _person, this.Person_Id, false, Names.Person); }
            set { Set<Person>(ref _person, value, (p) => { Person_Id = p; }, false, Names.Person); }
        }

        /// <summary>
        /// Position, Department and Profession also carry ObdaLinSerializeCustomDisplay, which
        /// gives a display name and the id column it refers to; WorkedAddress and WorkedContact do
        /// not.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name="Position", ReferenceField="Position_Id")]
        [MetaInfo(PropertyName = "Position", ColumnId = "Position_Id", PropertyType = "Position")]
		public Position Position
        {
            get { return Bind<Position>(ref _position, this.Position_Id, false, Names.Position); }
            set { Set<Position>(ref _position, value, (p) => { Position_Id = p; }, false, Names.Position); }
        }

        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "Department", ReferenceField = "Department_Id")]
        [MetaInfo(PropertyName = "Department", ColumnId = "Department_Id", PropertyType = "Department")]
		public Department Department
        {
            get { return Bind<Department>(ref _department, this.Department_Id, false, Names.Department); }
            set { Set<Department>(ref _department, value, (p) => { Department_Id = p; }, false, Names.Department); }
        }

        /// <summary>
        /// The property type is Address while the property and its Names key keep the Worked
        /// prefix; MetaInfo's PropertyType records the Address type and ColumnId the
        /// WorkedAddress_Id column.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "WorkedAddress", ColumnId = "WorkedAddress_Id", PropertyType = "Address")]
		public Address WorkedAddress
        {
            get { return Bind<Address>(ref _workedAddress, this.WorkedAddress_Id, false, Names.WorkedAddress); }
            set { Set<Address>(ref _workedAddress, value, (p) => { WorkedAddress_Id = p; }, false, Names.WorkedAddress); }
        }

        [DbIgnore()]
        [MetaInfo(PropertyName = "WorkedContact", ColumnId = "WorkedContact_Id", PropertyType = "Contact")]
		public Contact WorkedContact
        {
            get { return Bind<Contact>(ref _workedContact, this.WorkedContact_Id, false, Names.WorkedContact); }
            set { Set<Contact>(ref _workedContact, value, (p) => { WorkedContact_Id = p; }, false, Names.WorkedContact); }
        }

        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "Profession", ReferenceField = "Profession_Id")]
        [MetaInfo(PropertyName = "Profession", ColumnId = "Profession_Id", PropertyType = "Profession")]
        public Profession Profession
        {
            get { return Bind<Profession>(ref _profession, this.Profession_Id, false, Names.Profession); }
            set { Set<Profession>(ref _profession, value, (p) => { Profession_Id = p; }, false, Names.Profession); }
        }
        #endregion
		
		
	    /// <summary>
	    /// Copies Id and each column value, link ids included, into a new instance; the six cached
	    /// objects stay null in the copy, so each link is resolved again by Bind from its copied
	    /// id.
	    /// </summary>
	    public PersonWorkingHistory CloneObject()
        {
            return new PersonWorkingHistory
            {
                Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				Person_Id = this.Person_Id,
				Title = this.Title,
				Position_Id = this.Position_Id,
				Department_Id = this.Department_Id,
				WorkedAddress_Id = this.WorkedAddress_Id,
				From = this.From,
				To = this.To,
				Description = this.Description,
				Memo = this.Memo,
				MemoType = this.MemoType,
				WorkedContact_Id = this.WorkedContact_Id,
				LineOrder = this.LineOrder,
				Profession_Id = this.Profession_Id
			};
        }

        /// <summary>
        /// Keys for every column and for each navigation property; the navigation keys are the last
        /// argument passed to Bind and Set.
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
			public static string Title { get { return "Title"; } }
			public static string Position_Id { get { return "Position_Id"; } }
			public static string Department_Id { get { return "Department_Id"; } }
			public static string WorkedAddress_Id { get { return "WorkedAddress_Id"; } }
			public static string From { get { return "From"; } }
			public static string To { get { return "To"; } }
			public static string Description { get { return "Description"; } }
			public static string Memo { get { return "Memo"; } }
			public static string MemoType { get { return "MemoType"; } }
			public static string WorkedContact_Id { get { return "WorkedContact_Id"; } }
			public static string LineOrder { get { return "LineOrder"; } }
			public static string Profession_Id { get { return "Profession_Id"; } }
			public static string Person { get { return "Person"; } }
			public static string Position { get { return "Position"; } }
			public static string Department { get { return "Department"; } }
			public static string WorkedAddress { get { return "WorkedAddress"; } }
			public static string WorkedContact { get { return "WorkedContact"; } }
			public static string Profession { get { return "Profession"; } }
		}

        /// <summary>
        /// Builds lookups for Person, Position, Department and Profession, each matching the local
        /// id column to the target type's Id; WorkedAddress and WorkedContact get no entry. The
        /// list goes to GetSubCode with this row's Id.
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

            // Each entry starts from a new SubPropertyInfo, since the list keeps a reference to
            // the earlier one and changing it in place would overwrite that entry.
            subProperty = new SubPropertyInfo();
            subProperty.FieldReturn = FolderCategory.Names.Code;
            subProperty.ObjectPropertyType = typeof(Position);
            subProperty.PropertyReferenceFrom = Names.Position_Id;
            subProperty.PropertyReferenceTo = "Id";
            subProperty.PropertyName = "Position";
            subPropertys.Add(subProperty);

            subProperty = new SubPropertyInfo();
            subProperty.FieldReturn = FolderCategory.Names.Code;
            subProperty.ObjectPropertyType = typeof(Department);
            subProperty.PropertyReferenceFrom = Names.Department_Id;
            subProperty.PropertyReferenceTo = "Id";
            subProperty.PropertyName = "Department";
            subPropertys.Add(subProperty);

            subProperty = new SubPropertyInfo();
            subProperty.FieldReturn = FolderCategory.Names.Code;
            subProperty.ObjectPropertyType = typeof(Profession);
            subProperty.PropertyReferenceFrom = Names.Profession_Id;
            subProperty.PropertyReferenceTo = "Id";
            subProperty.PropertyName = "Profession";
            subPropertys.Add(subProperty);

            return GetSubCode<PersonWorkingHistory>(this.Id, subPropertys);
        }
	}
}
#pragma warning restore CS0618 // Type or member is obsolete
