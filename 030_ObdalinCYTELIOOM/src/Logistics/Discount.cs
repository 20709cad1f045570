using System;
using Obdalin.CYTELIO.OM;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// The Discount object
	/// </summary>
	public class Discount : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
    		#region Variables
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
			private Guid _folder_Id;
			private Guid _customerDiscountCategory_Id;
			private Guid _itemDiscountCategory_Id;
		private decimal _rate;
		private DateTime? _promoValidFrom;
		private DateTime? _promoValidTo;
		private decimal? _promoRate;
		private Folder _folder;
		private FolderCategory _customerDiscountCategory;
		private FolderCategory _itemDiscountCategory;

		#endregion

		/// <summary>
		/// Property names as strings, so change notification, mandatory-field checks and sub-code
		/// lookups stay in step with the real property names; renaming a property without updating
		/// its entry here breaks those lookups.
		/// </summary>
		public class Names
		{
			/// <summary>
			/// Name of Id property
			/// </summary>
			public static string Id { get { return "Id"; } }

			/// <summary>
			/// Name of Version property
			/// </summary>
			public static string Version { get { return "Version"; } }

			/// <summary>
			/// Name of Modified property
			/// </summary>
			public static string Modified { get { return "Modified"; } }

			/// <summary>
			/// Name of ModifiedBy property 
			/// </summary>
			public static string ModifiedBy { get { return "ModifiedBy"; } }

			/// <summary>
			/// Name of Created property
			/// </summary>
			public static string Created { get { return "Created"; } }

			/// <summary>
			/// name of CreatedBy property
			/// </summary>
			public static string CreatedBy { get { return "CreatedBy"; } }

			/// <summary>
			/// The name of Folder_Id property
			/// </summary>
			public static string Folder_Id { get { return "Folder_Id"; } }
			/// <summary>
			/// The name of CustomerDiscountCategory_Id property
			/// </summary>
			public static string CustomerDiscountCategory_Id { get { return "CustomerDiscountCategory_Id"; } }
			/// <summary>
			/// The name of ItemDiscountCategory_Id property
			/// </summary>
			public static string ItemDiscountCategory_Id { get { return "ItemDiscountCategory_Id"; } }
			/// <summary>
			/// The name of Rate property
			/// </summary>
			public static string Rate { get { return "Rate"; } }
			/// <summary>
			/// The name of PromoValidFrom property
			/// </summary>
			public static string PromoValidFrom { get { return "PromoValidFrom"; } }
			/// <summary>
			/// The name of PromoValidTo property
			/// </summary>
			public static string PromoValidTo { get { return "PromoValidTo"; } }
			/// <summary>
			/// The name of PromoRate property
			/// </summary>
			public static string PromoRate { get { return "PromoRate"; } }

			public static string Folder { get { return "Folder"; } }
			public static string CustomerDiscountCategory { get { return "CustomerDiscountCategory"; } }
			public static string ItemDiscountCategory { get { return "ItemDiscountCategory"; } }
		}

		#region Table Properties
		#region Simple Properties

		///<summary>
		/// SQL Mapping: Version
		///</summary>
		public virtual int Version
		{
			get { return _version; }
			set { SetProperty<int>(ref _version, Names.Version, value); }
		}

		///<summary>
		/// SQL Mapping: Modified
		///</summary>
		public virtual DateTime? Modified
		{
			get { return _modified; }
			set { SetProperty<DateTime?>(ref _modified, Names.Modified, value); }
		}

		///<summary>
		/// SQL Mapping: ModifiedBy
		///</summary>
		public virtual Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value); }
		}

		///<summary>
		/// SQL Mapping: Created
		///</summary>
		public virtual DateTime? Created
		{
			get { return _created; }
			set { SetProperty<DateTime?>(ref _created, Names.Created, value); }
		}

		///<summary>
		/// SQL Mapping: CreatedBy
		///</summary>
		public virtual Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value); }
		}

		/// <summary>
		///  SQL Mapping: Folder_Id
		/// </summary>
		public virtual Guid Folder_Id
		{
			// While a Folder object is attached its Id wins over the stored key, so the key can be
			// stale until the Folder setter's callback writes it back.
			get { if (_folder != null) return _folder.Id; else return _folder_Id; }
			internal set { SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value); }
		}
		/// <summary>
		///  SQL Mapping: CustomerDiscountCategory_Id
		/// </summary>
		public virtual Guid CustomerDiscountCategory_Id
		{
			get { return _customerDiscountCategory_Id; }
			set { SetProperty<Guid>(ref _customerDiscountCategory_Id, Names.CustomerDiscountCategory_Id, value); }
		}
		/// <summary>
		///  SQL Mapping: ItemDiscountCategory_Id
		/// </summary>
		public virtual Guid ItemDiscountCategory_Id
		{
			get { return _itemDiscountCategory_Id; }
			set { SetProperty<Guid>(ref _itemDiscountCategory_Id, Names.ItemDiscountCategory_Id, value); }
		}
		/// <summary>
		///  SQL Mapping: Rate
		/// </summary>
		public virtual decimal Rate
		{
			get { return _rate; }
			set { SetProperty<decimal>(ref _rate, Names.Rate, value); }
		}
		/// <summary>
		///  SQL Mapping: PromoValidFrom
		/// </summary>
		public virtual DateTime? PromoValidFrom
		{
			get { return _promoValidFrom; }
			set { SetProperty<DateTime?>(ref _promoValidFrom, Names.PromoValidFrom, value); }
		}
		/// <summary>
		///  SQL Mapping: PromoValidTo
		/// </summary>
		public virtual DateTime? PromoValidTo
		{
			get { return _promoValidTo; }
			set { SetProperty<DateTime?>(ref _promoValidTo, Names.PromoValidTo, value); }
		}
		/// <summary>
		///  SQL Mapping: PromoRate
		/// </summary>
		public virtual decimal? PromoRate
		{
			get { return _promoRate; }
			set { SetProperty<decimal?>(ref _promoRate, Names.PromoRate, value); }
		}
		#endregion

		#endregion
		/// <summary>
		/// Returns the list of mandatory fields.
		/// </summary>
		/// <returns>List of mandatory fields.</returns>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				 // A new list is built on every read, so callers may change the result without
				 // touching later reads.
				 List<MandatoryField> mandatoryFields = new List<MandatoryField>();
				// The third argument names the navigation property, which lets the check refer to
				// the category rather than the raw Guid.
				mandatoryFields.Add(new MandatoryField(Names.CustomerDiscountCategory_Id,typeof(Guid),"CustomerDiscountCategory"));
				mandatoryFields.Add(new MandatoryField(Names.ItemDiscountCategory_Id,typeof(Guid),"ItemDiscountCategory"));
				// Rate has no related object, so its third argument is empty.
				mandatoryFields.Add(new MandatoryField(Names.Rate,typeof(decimal),""));
				 return mandatoryFields;
			}
		}

		/// <summary>
		/// SQL Mapping Folder_Id
		/// </summary>
		[ObdaLinSerializeIgnore]
		[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
		[DbIgnore]
		public Folder Folder
		{
		    get 
		    {
		        // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
		        if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
		        return _folder ?? Bind(ref _folder, _folder_Id);
		    }  
		     internal set
		     { 
					// The callback copies the new folder's Id into Folder_Id, so that the object
					// and the key agree.
					Set<Folder>(ref _folder, value,p => Folder_Id = p);
			}
		}
		/// <summary>
		/// SQL Mapping CustomerDiscountCategory_Id
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="CustomerDiscountCategory", ColumnId="CustomerDiscountCategory_Id", PropertyType="FolderCategory")]
		public FolderCategory CustomerDiscountCategory
		{
		    get 
		    {
		        // Bind is given the current key, so a category set by Id alone can still be
		        // reached through this property; the cached object lives in
		        // _customerDiscountCategory.
		        return Bind<FolderCategory>(ref _customerDiscountCategory, CustomerDiscountCategory_Id);
		    }
		    set
		    {
					// Assigning the object also rewrites CustomerDiscountCategory_Id through the
					// callback, so callers never need to set both.
					Set<FolderCategory>(ref _customerDiscountCategory, value,p => CustomerDiscountCategory_Id = p);
			}
		}
		/// <summary>
		/// SQL Mapping ItemDiscountCategory_Id
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="ItemDiscountCategory", ColumnId="ItemDiscountCategory_Id", PropertyType="FolderCategory")]
		public FolderCategory ItemDiscountCategory
		{
		    get 
		    {
		        // Same binding as CustomerDiscountCategory, keyed on ItemDiscountCategory_Id.
		        return Bind<FolderCategory>(ref _itemDiscountCategory, ItemDiscountCategory_Id);
		    }
		    set
		    {
					Set<FolderCategory>(ref _itemDiscountCategory, value,p => ItemDiscountCategory_Id = p);
			}
		}

		/// <summary>
		/// Return a clone of the object
		/// </summary> 
		public Discount CloneObject()
		{
			// Only scalar and key fields are copied; the cached Folder and category objects stay
			// unset on the clone, so its category properties load again from the copied Ids.
			// Folder_Id is read through its getter, so the clone receives an attached folder's Id
			// rather than a stale stored key.
			return new Discount { Id = this.Id, Version = this.Version, Modified = this.Modified, ModifiedBy = this.ModifiedBy, Created = this.Created, CreatedBy = this.CreatedBy, Folder_Id = this.Folder_Id, CustomerDiscountCategory_Id = this.CustomerDiscountCategory_Id, ItemDiscountCategory_Id = this.ItemDiscountCategory_Id, Rate = this.Rate, PromoValidFrom = this.PromoValidFrom, PromoValidTo = this.PromoValidTo, PromoRate = this.PromoRate };
		}

			/// <summary>
			/// Resolves the Code of the folder and of both categories for this discount, one entry
			/// per reference.
			/// </summary>
			public override IDictionary<string, string> GetSubCodes()
			{
				var properties = new List<SubPropertyInfo>();
				var property = new SubPropertyInfo();
				// The fully qualified name is needed because inside this class Folder also names
				// the Folder property and the Names.Folder string.
				property.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
				property.ObjectPropertyType = typeof(Folder);
				property.PropertyReferenceFrom = Names.Folder_Id;
				// Each reference joins this object's key column to the target's Id.
				property.PropertyReferenceTo = "Id";
				property.PropertyName = "Folder";
				properties.Add(property);
				// A fresh SubPropertyInfo is created for each entry, because reusing one object
				// would leave every list entry pointing at the last settings.
				property = new SubPropertyInfo();
				property.FieldReturn = FolderCategory.Names.Code;
				property.ObjectPropertyType= typeof(FolderCategory);
				property.PropertyReferenceFrom = Names.CustomerDiscountCategory_Id;
				property.PropertyReferenceTo = "Id";
				property.PropertyName = "CustomerDiscountCategory";
				properties.Add(property);
				property = new SubPropertyInfo();
				property.FieldReturn = FolderCategory.Names.Code;
				property.ObjectPropertyType= typeof(FolderCategory);
				property.PropertyReferenceFrom = Names.ItemDiscountCategory_Id;
				property.PropertyReferenceTo = "Id";
				property.PropertyName = "ItemDiscountCategory";
				properties.Add(property);
				return GetSubCode<Discount>(this.Id, properties);
			}
	}
}
