/*
 * Entity recording one support case for a licence. It holds the user, an optional dealer, a ticket
 * number, start and end times, a duration, classification codes kept as nullable shorts, and free
 * text. Scalar setters go through SetProperty with a Names key. User, Dealer and Licence are
 * resolved from their Guid keys via Bind and written back via Set. MandatoryField, CloneObject and
 * GetSubCodes report the required fields, a flat copy and the licence code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM;

using Obdalin.CYTELIO.OM.Global;

#pragma warning disable 1591

namespace Obdalin.CYTELIO.OM.Global {
	public class Support: BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{
        /// <summary>
        /// Names gives each property its string key, including the three navigation properties; Id
        /// is listed even though Id itself is inherited.
        /// </summary>
        public class Names
        {
					
						public static string Id {
							get {
								return "Id";
							}
						}
					
						public static string Version {
							get {
								return "Version";
							}
						}
					
						public static string Modified {
							get {
								return "Modified";
							}
						}
					
						public static string ModifiedBy {
							get {
								return "ModifiedBy";
							}
						}
					
						public static string Created {
							get {
								return "Created";
							}
						}
					
						public static string CreatedBy {
							get {
								return "CreatedBy";
							}
						}
					
						public static string User_Id {
							get {
								return "User_Id";
							}
						}
					
						public static string Dealer_Id {
							get {
								return "Dealer_Id";
							}
						}
					
						public static string Licence_Id {
							get {
								return "Licence_Id";
							}
						}
					
						public static string TicketNumber {
							get {
								return "TicketNumber";
							}
						}
					
						public static string StartDatetime {
							get {
								return "StartDatetime";
							}
						}
					
						public static string EndDatetime {
							get {
								return "EndDatetime";
							}
						}
					
						public static string DurationMinutes {
							get {
								return "DurationMinutes";
							}
						}
					
						public static string Type {
							get {
								return "Type";
							}
						}
					
						public static string Media {
							get {
								return "Media";
							}
						}
					
						public static string Product {
							get {
								return "Product";
							}
						}
					
						public static string ProductVersion {
							get {
								return "ProductVersion";
							}
						}
					
						public static string Module {
							get {
								return "Module";
							}
						}
					
						public static string Summary {
							get {
								return "Summary";
							}
						}
					
						public static string Note {
							get {
								return "Note";
							}
						}
					
						public static string Status {
							get {
								return "Status";
							}
						}
					
						public static string User {
							get {
								return "User";
							}
						}
					
						public static string Dealer {
							get {
								return "Dealer";
							}
						}
					
						public static string Licence {
							get {
								return "Licence";
							}
						}
        			}

		/// <summary>
		/// Among the value-typed fields, only Modified, Created, EndDatetime, DurationMinutes and
		/// the four short codes can hold null; the Guid keys and StartDatetime always hold a value.
		/// </summary>
		private int _version;	
		private Nullable<DateTime> _modified;	
		private Guid _modifiedBy;	
		private Nullable<DateTime> _created;	
		private Guid _createdBy;	
		private Guid _user_Id;	
		/// <summary>
		/// Dealer_Id is not listed in MandatoryField, unlike User_Id and Licence_Id.
		/// </summary>
		private Guid _dealer_Id;	
		private Guid _licence_Id;	
		private int _ticketNumber;	
		private DateTime _startDatetime;	
		private Nullable<DateTime> _endDatetime;	
		private Nullable<int> _durationMinutes;	
		private Nullable<short> _type;	
		private Nullable<short> _media;	
		private Nullable<short> _product;	
		private string _productVersion;	
		private string _module;	
		private string _summary;	
		private string _note;	
		private Nullable<short> _status;	
	
        /// <summary>
        /// Version carries the IVersionOM number; like every property here, it only stores what it
        /// is given.
        /// </summary>
        public virtual int Version
		{
			get
			{
				
				return this._version;
			}
			set
			{				
				// As in every setter of this class, the value goes through SetProperty with its
				// Names key rather than straight into the field.
				this.SetProperty(ref _version, Names.Version, value);                
			}
		}
        public virtual Nullable<DateTime> Modified
		{
			get
			{
				
				return this._modified;
			}
			set
			{				
				this.SetProperty(ref _modified, Names.Modified, value);                
			}
		}
        public virtual Guid ModifiedBy
		{
			get
			{
				
				return this._modifiedBy;
			}
			set
			{				
				this.SetProperty(ref _modifiedBy, Names.ModifiedBy, value);                
			}
		}
        public virtual Nullable<DateTime> Created
		{
			get
			{
				
				return this._created;
			}
			set
			{				
				this.SetProperty(ref _created, Names.Created, value);                
			}
		}
        public virtual Guid CreatedBy
		{
			get
			{
				
				return this._createdBy;
			}
			set
			{				
				this.SetProperty(ref _createdBy, Names.CreatedBy, value);                
			}
		}
        /// <summary>
        /// User_Id and Licence_Id are the two Guid keys that MandatoryField requires.
        /// </summary>
        public virtual Guid User_Id
		{
			get
			{
				
				return this._user_Id;
			}
			set
			{				
				this.SetProperty(ref _user_Id, Names.User_Id, value);                
			}
		}
        public virtual Guid Dealer_Id
		{
			get
			{
				
				return this._dealer_Id;
			}
			set
			{				
				this.SetProperty(ref _dealer_Id, Names.Dealer_Id, value);                
			}
		}
        public virtual Guid Licence_Id
		{
			get
			{
				
				return this._licence_Id;
			}
			set
			{				
				this.SetProperty(ref _licence_Id, Names.Licence_Id, value);                
			}
		}
        /// <summary>
        /// TicketNumber is marked DbIgnore, yet it is a mandatory field and CloneObject copies it.
        /// </summary>
        [DbIgnore]
        public virtual int TicketNumber
		{
			get
			{
				
				return this._ticketNumber;
			}
			set
			{				
				this.SetProperty(ref _ticketNumber, Names.TicketNumber, value);                
			}
		}
        /// <summary>
        /// StartDatetime is non-nullable, so it always has a value, which is DateTime.MinValue when
        /// unset.
        /// </summary>
        public virtual DateTime StartDatetime
		{
			get
			{
				
				return this._startDatetime;
			}
			set
			{				
				this.SetProperty(ref _startDatetime, Names.StartDatetime, value);                
			}
		}
        public virtual Nullable<DateTime> EndDatetime
		{
			get
			{
				
				return this._endDatetime;
			}
			set
			{				
				this.SetProperty(ref _endDatetime, Names.EndDatetime, value);                
			}
		}
        /// <summary>
        /// DurationMinutes is stored on its own; nothing here derives it from StartDatetime and
        /// EndDatetime.
        /// </summary>
        public virtual Nullable<int> DurationMinutes
		{
			get
			{
				
				return this._durationMinutes;
			}
			set
			{				
				this.SetProperty(ref _durationMinutes, Names.DurationMinutes, value);                
			}
		}
        /// <summary>
        /// Type, Media, Product and Status are nullable shorts with no enum conversion in this
        /// class.
        /// </summary>
        public virtual Nullable<short> Type
		{
			get
			{
				
				return this._type;
			}
			set
			{				
				this.SetProperty(ref _type, Names.Type, value);                
			}
		}
        public virtual Nullable<short> Media
		{
			get
			{
				
				return this._media;
			}
			set
			{				
				this.SetProperty(ref _media, Names.Media, value);                
			}
		}
        public virtual Nullable<short> Product
		{
			get
			{
				
				return this._product;
			}
			set
			{				
				this.SetProperty(ref _product, Names.Product, value);                
			}
		}
        /// <summary>
        /// ProductVersion, Module, Summary and Note are free strings with no length check here.
        /// </summary>
        public virtual string ProductVersion
		{
			get
			{
				
				return this._productVersion;
			}
			set
			{				
				this.SetProperty(ref _productVersion, Names.ProductVersion, value);                
			}
		}
        public virtual string Module
		{
			get
			{
				
				return this._module;
			}
			set
			{				
				this.SetProperty(ref _module, Names.Module, value);                
			}
		}
        public virtual string Summary
		{
			get
			{
				
				return this._summary;
			}
			set
			{				
				this.SetProperty(ref _summary, Names.Summary, value);                
			}
		}
        public virtual string Note
		{
			get
			{
				
				return this._note;
			}
			set
			{				
				this.SetProperty(ref _note, Names.Note, value);                
			}
		}
        public virtual Nullable<short> Status
		{
			get
			{
				
				return this._status;
			}
			set
			{				
				this.SetProperty(ref _status, Names.Status, value);                
			}
		}

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // The list is built fresh on each read. User_Id and Licence_Id are tied to their
                // navigation properties. TicketNumber and StartDatetime have none, so their third
                // argument is an empty string.
                return new List<MandatoryField>(){new MandatoryField("User_Id", typeof (Guid), Names.User),new MandatoryField("Licence_Id", typeof (Guid), Names.Licence),new MandatoryField("TicketNumber", typeof (int), ""),new MandatoryField("StartDatetime", typeof (DateTime), "")};
            }
        }
	


        [DbIgnore]
        [MetaInfo(PropertyName = "User", ColumnId = "User_Id", PropertyType = "User")]
        public  User User 
		{
            // The getter passes the cached _user by ref to Bind, together with the User_Id key.
            get { return Bind<User>(ref _user, this.User_Id, false, Names.User); }
            set
            {
                // Set receives a callback that writes the assigned user's Guid through the User_Id
                // setter, so the new key passes through SetProperty like any other change.
                Set<User>(ref _user, value, p => User_Id = p, false, Names.User);
            }
		}	
		/// <summary>
		/// NonSerialized leaves the cached user out of runtime serialization; the key field still
		/// travels.
		/// </summary>
		[NonSerialized]
		private User _user;


        [DbIgnore]
        [MetaInfo(PropertyName = "Dealer", ColumnId = "Dealer_Id", PropertyType = "Dealer")]
        public  Dealer Dealer 
		{
            // Dealer uses the same Bind and Set pair, keyed by Dealer_Id.
            get { return Bind<Dealer>(ref _dealer, this.Dealer_Id, false, Names.Dealer); }
            set
            {
                Set<Dealer>(ref _dealer, value, p => Dealer_Id = p, false, Names.Dealer);
            }
		}	
		[NonSerialized]
		private Dealer _dealer;


        [DbIgnore]
        [MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
        public  Licence Licence 
		{
            // Licence uses the same pair, keyed by Licence_Id, and is the only relation
            // GetSubCodes reads from.
            get { return Bind<Licence>(ref _licence, this.Licence_Id, false, Names.Licence); }
            set
            {
                Set<Licence>(ref _licence, value, p => Licence_Id = p, false, Names.Licence);
            }
		}	
		[NonSerialized]
		private Licence _licence;



        #region CloneObject members

        /// <summary>
        /// Flat copy of all scalar values, including the inherited Id, made through the setters.
        /// The three cached navigation objects are not copied, so the clone reaches them again via
        /// Bind.
        /// </summary>
        public Support CloneObject()
        {
			return new Support(){
				Id = Id , 
				Version = Version , 
				Modified = Modified , 
				ModifiedBy = ModifiedBy , 
				Created = Created , 
				CreatedBy = CreatedBy , 
				User_Id = User_Id , 
				Dealer_Id = Dealer_Id , 
				Licence_Id = Licence_Id , 
				TicketNumber = TicketNumber , 
				StartDatetime = StartDatetime , 
				EndDatetime = EndDatetime , 
				DurationMinutes = DurationMinutes , 
				Type = Type , 
				Media = Media , 
				Product = Product , 
				ProductVersion = ProductVersion , 
				Module = Module , 
				Summary = Summary , 
				Note = Note , 
				Status = Status 			 			
			};
		}		

        #endregion		
		
        #region GetSubCodes members

        /// <summary>
        /// Declares one sub-property, the Code of the Licence whose Id equals Licence_Id; User and
        /// Dealer add none.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes() 
		{
			
			var lstSubProps = new List<SubPropertyInfo>();
				
			SubPropertyInfo subProp1 = new SubPropertyInfo();
			// FieldReturn is the column read from the related Licence.
			subProp1.FieldReturn = OM.Global.Licence.Names.Code;
			subProp1.ObjectPropertyType = typeof (Licence);
			// PropertyReferenceFrom is this object's key, and PropertyReferenceTo is the matching
			// column on Licence, here Id.
			subProp1.PropertyReferenceFrom = Names.Licence_Id;
			subProp1.PropertyReferenceTo = "Id";
			subProp1.PropertyName = Names.Licence;	
			
			lstSubProps.Add(subProp1);
			
			// The list goes to GetSubCode along with this object's Id, with Support as the type
			// argument.
			return GetSubCode<Support>(this.Id, lstSubProps);		
		}
		#endregion	
	}

}

#pragma warning restore 1591
