/*
 * Represents one time span, FromTime to ToTime, that belongs to a PersonTrackingHeader through
 * PersonTrackingHeader_Id, with an index and the version and audit columns. Scalar setters write
 * through SetProperty with keys from Names. The PersonTrackingHeader property is resolved by Bind
 * from the id column and writes the id back when assigned. MandatoryField lists the header link
 * and both times, CloneObject copies the column values, and GetSubCodes returns null.
 */
namespace Obdalin.CYTELIO.OM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    #pragma warning disable CS0618 // Type or member is obsolete

    
    public class PersonTrackingDetail : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Members
        
        private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _personTrackingHeader_Id;
		private int _index;
		/// <summary>
		/// FromTime and ToTime are not nullable, so until they are set they hold DateTime.MinValue.
		/// </summary>
		private System.DateTime _fromTime;
        private System.DateTime _toTime;
        /// <summary>
        /// Cached header object, filled through Bind and Set inside the PersonTrackingHeader
        /// property and left null by CloneObject.
        /// </summary>
        private PersonTrackingHeader _personTrackingHeader;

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
		
		public virtual System.Guid PersonTrackingHeader_Id
		{
		    get { return _personTrackingHeader_Id; }
		    set { SetProperty(ref _personTrackingHeader_Id, Names.PersonTrackingHeader_Id, value); }
		}
		
		public virtual int Index
		{
		    get { return _index; }
		    set { SetProperty(ref _index, Names.Index, value); }
		}
		
		public virtual System.DateTime FromTime
		{
		    get { return _fromTime; }
		    set { SetProperty(ref _fromTime, Names.FromTime, value); }
		}
		
		public virtual System.DateTime ToTime
		{
		    get { return _toTime; }
		    set { SetProperty(ref _toTime, Names.ToTime, value); }
		}

		/// <summary>
		/// A new list is built on each read. The header id is typed as Guid and tagged with the
		/// PersonTrackingHeader key as its third argument, and FromTime and ToTime each come with
		/// their DateTime type.
		/// </summary>
		[ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField(Names.PersonTrackingHeader_Id, typeof(System.Guid), Names.PersonTrackingHeader), new MandatoryField(Names.FromTime, typeof(System.DateTime)), new MandatoryField(Names.ToTime, typeof(System.DateTime)) }; } }

        [DbIgnore()]
        [MetaInfo(PropertyName = "PersonTrackingHeader", ColumnId = "PersonTrackingHeader_Id", PropertyType = "PersonTrackingHeader")]
		public PersonTrackingHeader PersonTrackingHeader
        {
            // Bind follows PersonTrackingHeader_Id; the setter's callback writes the assigned
            // header's id into that column, keeping object and column in step.
            get { return Bind<PersonTrackingHeader>(ref _personTrackingHeader, this.PersonTrackingHeader_Id, false, Names.PersonTrackingHeader); }
            set { Set<PersonTrackingHeader>(ref _personTrackingHeader, value, (p) => { PersonTrackingHeader_Id = p; }, false, Names.PersonTrackingHeader); }
        }
		#endregion
		
		
	    /// <summary>
	    /// Copies Id and each column value through the setters into a new instance; the cached
	    /// header is not copied, so the copy resolves it again from the copied id.
	    /// </summary>
	    public PersonTrackingDetail CloneObject()
        {
            return new PersonTrackingDetail
            {
                Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				PersonTrackingHeader_Id = this.PersonTrackingHeader_Id,
				Index = this.Index,
				FromTime = this.FromTime,
				ToTime = this.ToTime
			};
        }

        public class Names
        {
            public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string PersonTrackingHeader_Id { get { return "PersonTrackingHeader_Id"; } }
			public static string Index { get { return "Index"; } }
			public static string FromTime { get { return "FromTime"; } }
			public static string ToTime { get { return "ToTime"; } }
			public static string PersonTrackingHeader { get { return "PersonTrackingHeader"; } }
        }

        /// <summary>
        /// Returns null instead of an empty dictionary, so callers of this type get no code lookups
        /// at all, unlike PersonTrackingHeader which builds one for its person.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
	}
}
#pragma warning restore CS0618 // Type or member is obsolete
