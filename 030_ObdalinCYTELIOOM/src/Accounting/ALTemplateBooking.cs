/*
 * Holds one booking line of an ALTemplate as a change-tracked record. Every scalar setter hands
 * its field by ref, with the matching key from the nested Names class, to SetProperty. Each
 * reference (Folder, ALTemplate, GLTemplateBooking, Currency) pairs a stored Guid with an object
 * field that is filled on demand. The id getters and the reference getters share state: Folder_Id
 * reads the cached Folder first, and each reference getter binds from its id. The
 * ALDimensionTemplateBookings children are declared twice, once in GetMappings and once as a list
 * bound by this record's Id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class ALTemplateBooking : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		/// <summary>
		/// Raw folder id. Folder_Id reports it only while _folder is null; once a folder object is
		/// cached, that object's Id wins.
		/// </summary>
		private Guid _folder_Id;
		private Guid _aLTemplate_Id;
		private Guid _gLTemplateBooking_Id;
		private Guid _currency_Id;
		private decimal? _amount;
		private string _commentBooking;
		private string _commentBooking2;
		private string _commentExternal;
		private decimal? _currencyAmount;
		private bool _isNegativeBooking;
		private int? _lineOrder;
		/// <summary>
		/// Cache for the Folder getter, filled either from DataProviderUtilities.GetLocalFolder or
		/// from Bind. Once it is non-null it overrides _folder_Id in Folder_Id.
		/// </summary>
		private Folder _folder;
		private ALTemplate _aLTemplate;
		private GLTemplateBooking _gLTemplateBooking;
		private Currency _currency;
		/// <summary>
		/// Backing list for ALDimensionTemplateBookings. BindList and SetList receive it by ref, so
		/// they decide when it is filled or replaced.
		/// </summary>
		private IList<ALDimensionTemplateBooking> _aLDimensionTemplateBookings;
        
        /// <summary>
        /// Declares a single child relation: ALDimensionTemplateBooking rows linked through their
        /// ALTemplateBooking_Id column, with Cascade.AllDeleteOrphan as the cascade setting. The
        /// relation name equals the ALDimensionTemplateBookings property and Names entry. A new
        /// list is built on each call.
        /// </summary>
        internal override IList<MapItem> GetMappings()   
        {
            return new List<MapItem>
            {

				new MapItem("ALDimensionTemplateBookings", typeof(ALDimensionTemplateBooking), ALDimensionTemplateBooking.Names.ALTemplateBooking_Id, Cascade.AllDeleteOrphan, true, true),

            };
        }


        
		/// <summary>
		/// Version
		/// </summary>
		public virtual int Version
		{
			get { return _version; }
			// Each setter in this class passes its field by ref together with its Names key.
			// Renaming a property without its Names entry leaves the key out of step with the
			// property name.
			set { this.SetProperty(ref _version, Names.Version, value); }
		}


		/// <summary>
		/// Modified
		/// </summary>
		public virtual DateTime?   Modified
		{
			get { return _modified; }
			set { this.SetProperty(ref _modified, Names.Modified, value); }
		}


		/// <summary>
		/// ModifiedBy
		/// </summary>
		public virtual Guid    ModifiedBy
		{
			get { return _modifiedBy; }
			set { this.SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
		}


		/// <summary>
		/// Created
		/// </summary>
		public virtual DateTime?   Created
		{
			get { return _created; }
			set { this.SetProperty(ref _created, Names.Created, value); }
		}


		/// <summary>
		/// CreatedBy
		/// </summary>
		public virtual Guid    CreatedBy
		{
			get { return _createdBy; }
			set { this.SetProperty(ref _createdBy, Names.CreatedBy, value); }
		}


		/// <summary>
		/// Folder_Id
		/// </summary>
		public virtual Guid    Folder_Id
		{
			// A cached Folder's Id is returned even when _folder_Id holds another value. For
			// example, after folder A is loaded, an internal write of folder B's id still reads
			// back as A's id.
			get { if(_folder != null)return  _folder.Id; else return _folder_Id; }
			// Internal, so only code in this assembly can move the record to another folder, such
			// as CloneObject and the callback passed by the Folder setter.
			internal set { this.SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}


		/// <summary>
		/// ALTemplate_Id
		/// </summary>
		public virtual Guid    ALTemplate_Id
		{
			get { return _aLTemplate_Id; }
			set { this.SetProperty(ref _aLTemplate_Id, Names.ALTemplate_Id, value); }
		}


		/// <summary>
		/// GLTemplateBooking_Id
		/// </summary>
		public virtual Guid    GLTemplateBooking_Id
		{
			get { return _gLTemplateBooking_Id; }
			set { this.SetProperty(ref _gLTemplateBooking_Id, Names.GLTemplateBooking_Id, value); }
		}


		/// <summary>
		/// Currency_Id
		/// </summary>
		public virtual Guid    Currency_Id
		{
			get { return _currency_Id; }
			set { this.SetProperty(ref _currency_Id, Names.Currency_Id, value); }
		}


		/// <summary>
		/// Amount
		/// </summary>
		public virtual decimal?    Amount
		{
			get { return _amount; }
			set { this.SetProperty(ref _amount, Names.Amount, value); }
		}


		/// <summary>
		/// CommentBooking
		/// </summary>
		public virtual string CommentBooking
		{
			get { return _commentBooking; }
			set { this.SetProperty(ref _commentBooking, Names.CommentBooking, value); }
		}


		/// <summary>
		/// CommentBooking2
		/// </summary>
		public virtual string CommentBooking2
		{
			get { return _commentBooking2; }
			set { this.SetProperty(ref _commentBooking2, Names.CommentBooking2, value); }
		}


		/// <summary>
		/// CommentExternal
		/// </summary>
		public virtual string CommentExternal
		{
			get { return _commentExternal; }
			set { this.SetProperty(ref _commentExternal, Names.CommentExternal, value); }
		}


		/// <summary>
		/// CurrencyAmount
		/// </summary>
		public virtual decimal?    CurrencyAmount
		{
			get { return _currencyAmount; }
			set { this.SetProperty(ref _currencyAmount, Names.CurrencyAmount, value); }
		}


		/// <summary>
		/// IsNegativeBooking
		/// </summary>
		public virtual bool IsNegativeBooking
		{
			get { return _isNegativeBooking; }
			set { this.SetProperty(ref _isNegativeBooking, Names.IsNegativeBooking, value); }
		}


		/// <summary>
		/// LineOrder
		/// </summary>
		public virtual int?    LineOrder
		{
			get { return _lineOrder; }
			set { this.SetProperty(ref _lineOrder, Names.LineOrder, value); }
		}



		/// <summary>
		/// Folder
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
				
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);	
							  
						// Bind is reached only when GetLocalFolder returned null. It gets the
						// field by ref, so it can fill the cache; once _folder is non-null, later
						// gets skip both lookups.
						return _folder ?? Bind(ref _folder, _folder_Id);				
			}
			// Set receives a callback that writes a Guid into Folder_Id. That callback is the
			// route by which assigning a Folder object can update the stored id.
			internal set { this.Set(ref _folder, value, p => Folder_Id = p,false, Names.Folder); }
		}


		/// <summary>
		/// ALTemplate
		/// </summary>
		[DbIgnore]
		[ObdaLinSerializeCustomDisplay(Name ="ALTemplate",ReferenceField ="ALTemplate_Id")]
		[MetaInfo(PropertyName = "ALTemplate", ColumnId = "ALTemplate_Id", PropertyType = "ALTemplate")]
		public ALTemplate ALTemplate
		{
			// Unlike Folder, no local lookup is tried here; the object comes only from Bind, keyed
			// by the ALTemplate_Id property and cached in _aLTemplate.
			get { return this.Bind(ref _aLTemplate,ALTemplate_Id, false, Names.ALTemplate); }
			// The callback assigns ALTemplate_Id, so setting the object is how the stored id
			// follows it.
			set { this.Set(ref _aLTemplate, value, p => ALTemplate_Id = p,false, Names.ALTemplate); }
		}


		/// <summary>
		/// GLTemplateBooking
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "GLTemplateBooking", ColumnId = "GLTemplateBooking_Id", PropertyType = "GLTemplateBooking")]
		public GLTemplateBooking GLTemplateBooking
		{
			// Resolved from GLTemplateBooking_Id in the same way as ALTemplate, with no local
			// fallback.
			get { return this.Bind(ref _gLTemplateBooking,GLTemplateBooking_Id, false, Names.GLTemplateBooking); }
			set { this.Set(ref _gLTemplateBooking, value, p => GLTemplateBooking_Id = p,false, Names.GLTemplateBooking); }
		}


		/// <summary>
		/// Currency
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Currency", ColumnId = "Currency_Id", PropertyType = "Currency")]
		public Currency Currency
		{
			get { return this.Bind(ref _currency,Currency_Id, false, Names.Currency); }
			set { this.Set(ref _currency, value, p => Currency_Id = p,false, Names.Currency); }
		}


		/// <summary>
		/// ALDimensionTemplateBookings
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "ALDimensionTemplateBookings", IsList = true,PropertyType = "ALDimensionTemplateBooking",ReferenceColumn ="ALTemplateBooking_Id",ColumnId ="Id")]
		public virtual IList<ALDimensionTemplateBooking> ALDimensionTemplateBookings
		{
			// Children are matched by their ALTemplateBooking_Id column against this record's Id.
			// This is the same column GetMappings names for the relation.
			get { return this.BindList(ref _aLDimensionTemplateBookings, ALDimensionTemplateBooking.Names.ALTemplateBooking_Id, Id, true, null, Names.ALDimensionTemplateBookings); }
			set { this.SetList(ref _aLDimensionTemplateBookings, value,true, Names.ALDimensionTemplateBookings); }
		}

       
        /// <summary>
        /// Copies every scalar and id property into a new instance, Id included, so the clone
        /// carries the same identity. No reference objects and no child list are copied; the
        /// clone's getters resolve them from the copied ids. Folder_Id is read through its getter,
        /// so a cached folder's Id is the value copied.
        /// </summary>
        public ALTemplateBooking CloneObject()
        {
            var clone = new ALTemplateBooking {
				Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				Folder_Id = this.Folder_Id,
				ALTemplate_Id = this.ALTemplate_Id,
				GLTemplateBooking_Id = this.GLTemplateBooking_Id,
				Currency_Id = this.Currency_Id,
				Amount = this.Amount,
				CommentBooking = this.CommentBooking,
				CommentBooking2 = this.CommentBooking2,
				CommentExternal = this.CommentExternal,
				CurrencyAmount = this.CurrencyAmount,
				IsNegativeBooking = this.IsNegativeBooking,
				LineOrder = this.LineOrder,
            };


            return clone;
        }

		/// <summary>
		/// Builds lookup descriptions for three references: Folder, ALTemplate and Currency. Each
		/// one matches a column of this class to the target's Id and asks for the target's Code
		/// field. GLTemplateBooking gets no entry, so it contributes nothing to the result.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
        {
			List<SubPropertyInfo> subProps = new List<SubPropertyInfo>();

			
				SubPropertyInfo folderProp = new SubPropertyInfo();
				folderProp.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;


					folderProp.ObjectPropertyType = typeof(Folder);


					// PropertyReferenceFrom names this class's id column, PropertyReferenceTo the
					// target's key column, and PropertyName the navigation property.
					folderProp.PropertyReferenceFrom = Names.Folder_Id;
					folderProp.PropertyReferenceTo = "Id";
					folderProp.PropertyName = "Folder";

				subProps.Add(folderProp);
			
				SubPropertyInfo aLTemplateProp = new SubPropertyInfo();
				// The ALTemplate entry takes its Code field name from Template.Names rather than
				// from an ALTemplate-specific Names class.
				aLTemplateProp.FieldReturn = Template.Names.Code;


					aLTemplateProp.ObjectPropertyType = typeof(ALTemplate);


					aLTemplateProp.PropertyReferenceFrom = Names.ALTemplate_Id;
					aLTemplateProp.PropertyReferenceTo = "Id";
					aLTemplateProp.PropertyName = "ALTemplate";

				subProps.Add(aLTemplateProp);
			
				SubPropertyInfo currencyProp = new SubPropertyInfo();
				currencyProp.FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code;


					currencyProp.ObjectPropertyType = typeof(Currency);


					currencyProp.PropertyReferenceFrom = Names.Currency_Id;
					currencyProp.PropertyReferenceTo = "Id";
					currencyProp.PropertyName = "Currency";

				subProps.Add(currencyProp);
			

            
            // The assembled list and this record's Id go to GetSubCode, whose dictionary is
            // returned unchanged.
            return GetSubCode<ALTemplateBooking>(this.Id, subProps);
        }

	    /// <summary>
	    /// String keys for every property, used by SetProperty, Set, Bind, BindList and the
	    /// sub-code lookups. Each key returns exactly its property's name as text.
	    /// </summary>
	    public class Names
        {
			public static string Id{get{return "Id";}}
			public static string Version{get{return "Version";}}
			public static string Modified{get{return "Modified";}}
			public static string ModifiedBy{get{return "ModifiedBy";}}
			public static string Created{get{return "Created";}}
			public static string CreatedBy{get{return "CreatedBy";}}
			public static string Folder_Id{get{return "Folder_Id";}}
			public static string ALTemplate_Id{get{return "ALTemplate_Id";}}
			public static string GLTemplateBooking_Id{get{return "GLTemplateBooking_Id";}}
			public static string Currency_Id{get{return "Currency_Id";}}
			public static string Amount{get{return "Amount";}}
			public static string CommentBooking{get{return "CommentBooking";}}
			public static string CommentBooking2{get{return "CommentBooking2";}}
			public static string CommentExternal{get{return "CommentExternal";}}
			public static string CurrencyAmount{get{return "CurrencyAmount";}}
			public static string IsNegativeBooking{get{return "IsNegativeBooking";}}
			public static string LineOrder{get{return "LineOrder";}}
			public static string Folder{get{return "Folder";}}
			public static string ALTemplate{get{return "ALTemplate";}}
			public static string GLTemplateBooking{get{return "GLTemplateBooking";}}
			public static string Currency{get{return "Currency";}}
			public static string ALDimensionTemplateBookings{get{return "ALDimensionTemplateBookings";}}
			

        }
	}
}
