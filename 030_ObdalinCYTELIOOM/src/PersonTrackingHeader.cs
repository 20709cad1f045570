/*
 * Represents a person's tracking record for one Date. It holds type and subtype codes, day, hour
 * and minute totals, close and approval values, three calculated decimal totals, and the version
 * and audit columns. PersonTrackingDetail rows point to it through their PersonTrackingHeader_Id,
 * while this class has no member that lists those details. Scalar setters write through
 * SetProperty with keys from Names, and Person is resolved by Bind from Person_Id. MandatoryField
 * requires Person_Id and Date, CloneObject copies the column values, and GetSubCodes asks for the
 * linked person's Code.
 */
namespace Obdalin.CYTELIO.OM
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    #pragma warning disable CS0618 // Type or member is obsolete

    
    public class PersonTrackingHeader : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Members
        
        private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _person_Id;
		/// <summary>
		/// Type is a plain int and SubType a nullable int, so only the subtype may be absent.
		/// </summary>
		private int _type;
		private System.Nullable<int> _subType;
		/// <summary>
		/// Date is not nullable, so an unset value reads as DateTime.MinValue even though
		/// MandatoryField lists it.
		/// </summary>
		private System.DateTime _date;
		/// <summary>
		/// The totals use different widths: int for days and ToralHour, long for TotalMinute.
		/// ToralHour is spelled the same in the property and its Names key, so both must change
		/// together.
		/// </summary>
		private int _totalDay;
		private int _toralHour;
		private long _totalMinute;
		private bool _isClose;
		/// <summary>
		/// _isApproved is a long, not a bool like _isClose, so it can hold values other than 0 and
		/// 1.
		/// </summary>
		private long _isApproved;
        /// <summary>
        /// The three Cal totals are stored like any other column; nothing in this class computes
        /// them from the details.
        /// </summary>
        private decimal _calTotalDetail;
		private decimal _calTotalPeriod;
		private decimal _calTotalStartEnd;
        private Person _person;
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
		
		public virtual int Type
		{
		    get { return _type; }
		    set { SetProperty(ref _type, Names.Type, value); }
		}
		
		public virtual System.Nullable<int> SubType
		{
		    get { return _subType; }
		    set { SetProperty(ref _subType, Names.SubType, value); }
		}
		
		public virtual System.DateTime Date
		{
		    get { return _date; }
		    set { SetProperty(ref _date, Names.Date, value); }
		}
		
		public virtual int TotalDay
		{
		    get { return _totalDay; }
		    set { SetProperty(ref _totalDay, Names.TotalDay, value); }
		}
		
		public virtual int ToralHour
		{
		    get { return _toralHour; }
		    set { SetProperty(ref _toralHour, Names.ToralHour, value); }
		}
		
		public virtual long TotalMinute
		{
		    get { return _totalMinute; }
		    set { SetProperty(ref _totalMinute, Names.TotalMinute, value); }
		}
		
		public virtual bool IsClose
		{
		    get { return _isClose; }
		    set { SetProperty(ref _isClose, Names.IsClose, value); }
		}
		
		public virtual long IsApproved
		{
		    get { return _isApproved; }
		    set { SetProperty(ref _isApproved, Names.IsApproved, value); }
		}
		
		public virtual decimal CalTotalDetail
		{
		    get { return _calTotalDetail; }
		    set { SetProperty(ref _calTotalDetail, Names.CalTotalDetail, value); }
		}
		
		public virtual decimal CalTotalPeriod
		{
		    get { return _calTotalPeriod; }
		    set { SetProperty(ref _calTotalPeriod, Names.CalTotalPeriod, value); }
		}
		
		public virtual decimal CalTotalStartEnd
		{
		    get { return _calTotalStartEnd; }
		    set { SetProperty(ref _calTotalStartEnd, Names.CalTotalStartEnd, value); }
		}
		
		/// <summary>
		/// A new list is built on each read. Person_Id is typed as Guid and tagged with the Person
		/// key as its third argument, and Date comes with its DateTime type.
		/// </summary>
		[ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField(Names.Person_Id, typeof(System.Guid), Names.Person), new MandatoryField(Names.Date, typeof(System.DateTime))}; } }


        [DbIgnore()]
        [MetaInfo(PropertyName = "Person", ColumnId = "Person_Id", PropertyType = "Person")]
		public Person Person
        {
            // Bind follows Person_Id; assigning a Person writes its id back into Person_Id through
            // the callback.
            get { return Bind<Person>(ref _person, this.Person_Id, false, Names.Person); }
            set { Set<Person>(ref _person, value, (p) => { Person_Id = p; }, false, Names.Person); }
        }
		#endregion
		
		
	    /// <summary>
	    /// Copies Id and all column values, the calculated totals included, into a new instance
	    /// through the setters; _person stays null in the copy and is bound again from Person_Id.
	    /// </summary>
	    public PersonTrackingHeader CloneObject()
        {
            return new PersonTrackingHeader
            {
                Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				Person_Id = this.Person_Id,
				Type = this.Type,
				SubType = this.SubType,
				Date = this.Date,
				TotalDay = this.TotalDay,
				ToralHour = this.ToralHour,
				TotalMinute = this.TotalMinute,
				IsClose = this.IsClose,
				IsApproved = this.IsApproved,
				CalTotalDetail = this.CalTotalDetail,
				CalTotalPeriod = this.CalTotalPeriod,
				CalTotalStartEnd = this.CalTotalStartEnd
			};
        }

        /// <summary>
        /// Holds the key for every column plus the Person navigation key used by MandatoryField,
        /// Bind and Set.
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
			public static string Type { get { return "Type"; } }
			public static string SubType { get { return "SubType"; } }
			public static string Date { get { return "Date"; } }
			public static string TotalDay { get { return "TotalDay"; } }
			public static string ToralHour { get { return "ToralHour"; } }
			public static string TotalMinute { get { return "TotalMinute"; } }
			public static string IsClose { get { return "IsClose"; } }
			public static string IsApproved { get { return "IsApproved"; } }
			public static string CalTotalDetail { get { return "CalTotalDetail"; } }
			public static string CalTotalPeriod { get { return "CalTotalPeriod"; } }
			public static string CalTotalStartEnd { get { return "CalTotalStartEnd"; } }
			public static string Person { get { return "Person"; } }
        }

        /// <summary>
        /// Builds a single lookup that matches the Person_Id column to Person.Id and returns the
        /// person's Code for this row's Id.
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

            return GetSubCode<PersonTrackingHeader>(this.Id, subPropertys);
        }
	}
}
#pragma warning restore CS0618 // Type or member is obsolete
