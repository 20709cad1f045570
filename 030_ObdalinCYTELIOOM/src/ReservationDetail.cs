/*
 * Reservation detail entity that links a reservation header, a user and a person through Guid
 * keys, alongside version and audit columns. Column setters store values through SetProperty keyed
 * by Names strings. ReservationHeader and Person are navigation properties that are read from
 * their keys through Bind and written back through Set. MandatoryField requires all three keys,
 * and CloneObject copies the columns. GetSubCodes asks GetSubCode for the referenced person's
 * Code.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
	public partial class ReservationDetail : BaseOM, IHasId, IVersionOM, IAuditLog
	{
        #region Structuring
        /// <summary>
        /// Each getter returns its property's name. ReservationHeader and Person name navigation
        /// properties, and no entry exists for User.
        /// </summary>
        public class Names
        {
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string ReservationHeader_Id { get { return "ReservationHeader_Id"; } }
			public static string User_Id { get { return "User_Id"; } }
			public static string Person_Id { get { return "Person_Id"; } }
			public static string ReservationHeader { get { return "ReservationHeader"; } }
			public static string Person { get { return "Person"; } }
        }
        #endregion

        #region Private variables
        private int _version;
		private System.DateTime? _modified;
		private System.Guid _modifiedBy;
		private System.DateTime? _created;
		private System.Guid _createdBy;
		private System.Guid _reservationHeader_Id;
		/// <summary>
		/// Unlike the other two keys, _user_Id has no object field or navigation property paired
		/// with it.
		/// </summary>
		private System.Guid _user_Id;
		private System.Guid _person_Id;
		/// <summary>
		/// These fields hold the related objects and are passed by ref to Bind and Set.
		/// </summary>
		private ReservationHeader _reservationHeader;
		private Person _person;
        #endregion

        #region Columns Mapping
		/// <summary>
		/// Every column setter routes through SetProperty with its Names key instead of assigning
		/// the field.
		/// </summary>
		public virtual int Version
		{
			get { return _version; }
			set { SetProperty(ref _version, Names.Version, value); }
		}
		public virtual System.DateTime? Modified
		{
			get { return _modified; }
			set { SetProperty(ref _modified, Names.Modified, value); }
		}
		public virtual System.Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual System.DateTime? Created
		{
			get { return _created; }
			set { SetProperty(ref _created, Names.Created, value); }
		}
		public virtual System.Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
		}
		public virtual System.Guid ReservationHeader_Id
		{
			get { return _reservationHeader_Id; }
			set { SetProperty(ref _reservationHeader_Id, Names.ReservationHeader_Id, value); }
		}
		public virtual System.Guid User_Id
		{
			get { return _user_Id; }
			set { SetProperty(ref _user_Id, Names.User_Id, value); }
		}
		public virtual System.Guid Person_Id
		{
			get { return _person_Id; }
			set { SetProperty(ref _person_Id, Names.Person_Id, value); }
		}
        #endregion

        #region All mandatory fields
		/// <summary>
		/// Every key is required. User_Id is labelled with the literal "User" because Names has no
		/// User entry, while the other two keys use their navigation names. An unset Guid key reads
		/// as Guid.Empty, never null.
		/// </summary>
		[ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
					new MandatoryField(nameof(ReservationHeader_Id), typeof(System.Guid), Names.ReservationHeader),
					new MandatoryField(nameof(User_Id), typeof(System.Guid), "User"),
					new MandatoryField(nameof(Person_Id), typeof(System.Guid), Names.Person)
                };
            }
        }
        #endregion

        #region Relationship mapping
		/// <summary>
		/// Bind gets _reservationHeader by ref and the current ReservationHeader_Id; the lambda
		/// lets Set write a new key back through the ReservationHeader_Id setter.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = nameof(ReservationHeader), ColumnId = nameof(ReservationHeader_Id), PropertyType = "ReservationHeader")]
		public ReservationHeader ReservationHeader 
		{ 
			get
			{
				return Bind(ref _reservationHeader, ReservationHeader_Id);
			}
			set
			{
				Set(ref _reservationHeader, value, p => ReservationHeader_Id = p);
			}
		}
		/// <summary>
		/// Same pattern, keyed by Person_Id and holding the object in _person.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = nameof(Person), ColumnId = nameof(Person_Id), PropertyType = "Person")]
		public Person Person 
		{ 
			get
			{
				return Bind(ref _person, Person_Id);
			}
			set
			{
				Set(ref _person, value, p => Person_Id = p);
			}
		}
        #endregion

        #region Constructors
        public ReservationDetail() 
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Copies Id and all eight column values, but not _reservationHeader or _person. Navigation
        /// reads on the copy therefore go to Bind with the copied keys.
        /// </summary>
        public ReservationDetail CloneObject()
        {
			return new ReservationDetail()
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				ReservationHeader_Id = ReservationHeader_Id,
				User_Id = User_Id,
				Person_Id = Person_Id
			};
        }

        /// <summary>
        /// Single lookup: follow Person_Id to the Person with the matching Id and return its Code
        /// field under the name "Person". GetSubCode&lt;ReservationDetail&gt; combines this with
        /// the detail's Id; ReservationHeader is not looked up.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
			var subCodes = new List<SubPropertyInfo>();
			var subCode = new SubPropertyInfo();
			subCode.FieldReturn = Obdalin.CYTELIO.OM.Person.Names.Code;
			subCode.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Person);
			subCode.PropertyReferenceFrom = Names.Person_Id;
			subCode.PropertyReferenceTo = "Id";
			subCode.PropertyName = "Person";
			subCodes.Add(subCode);
            return GetSubCode<ReservationDetail>(Id, subCodes);
		}
        #endregion
    }
}
