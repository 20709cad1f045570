using System;
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM.Logistics
{
    /// <summary>
    /// OM  Definition for the table ItemStockLimit
    /// </summary>
	public class ItemStockLimit:BaseOM,IHasId,IVersionOM,IAuditLog,IHasFolderId
	{
	 	#region Constructors

        public ItemStockLimit():base()
        {
        
        }

		#endregion 
		
		#region constants 
		/// <summary>
		/// Property-name constants used by SetProperty, Bind, Set and the sub-code lookups. Each
		/// string must stay equal to its member name.
		/// </summary>
		public class Names
	    {
 			public static string Id 
			{
				get
				{
					return "Id";
				}
 			}
 			
 			public static string Version 
			{
				get
				{
					return "Version";
				}
 			}
 			
 			public static string Modified 
			{
				get
				{
					return "Modified";
				}
 			}
 			
 			public static string ModifiedBy 
			{
				get
				{
					return "ModifiedBy";
				}
 			}
 			
 			public static string Created 
			{
				get
				{
					return "Created";
				}
 			}
 			
 			public static string CreatedBy 
			{
				get
				{
					return "CreatedBy";
				}
 			}
 			
 			public static string Folder_Id 
			{
				get
				{
					return "Folder_Id";
				}
 			}
 			
 			public static string Item_Id 
			{
				get
				{
					return "Item_Id";
				}
 			}
 			
 			public static string Warehouse_Id 
			{
				get
				{
					return "Warehouse_Id";
				}
 			}
 			
 			public static string MinQuantity 
			{
				get
				{
					return "MinQuantity";
				}
 			}
 			
 			public static string MaxQuantity 
			{
				get
				{
					return "MaxQuantity";
				}
 			}
 			
 			public static string Folder 
			{
				get
				{
					return "Folder";
				}
 			}
 			
 			public static string Item 
			{
				get
				{
					return "Item";
				}
 			}
 			
 			public static string Warehouse 
			{
				get
				{
					return "Warehouse";
				}
 			}
 			
        }
  		#endregion 
		
		#region Fields
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _item_Id;
		private Guid _warehouse_Id;
		/// <summary>
		/// Both limits are nullable, so null means "no limit set" and is not the same as 0. Nothing
		/// in this class requires MinQuantity to be at most MaxQuantity. For example, Min 10 with
		/// Max 5 is accepted as it stands.
		/// </summary>
		private Decimal? _minQuantity;
		private Decimal? _maxQuantity;
		#region mapping objects 
		/// <summary>
		/// Mapping to Item object
		/// </summary>
		private Item _item;
		/// <summary>
		/// Mapping to Warehouse object
		/// </summary>
		private Warehouse _warehouse;
		/// <summary>
		/// Mapping to Folder object
		/// </summary>
		private Folder _folder;
		#endregion
		#region list objects 
		#endregion
		#endregion 
		#region Properties
		/// <summary>
		/// Properties definition for Version
		/// </summary>
		public virtual int Version
		{
			get 
			{ 
				return _version;
			}
			set
			{    
			    SetProperty(ref _version, Names.Version, value);
			}
		}
		/// <summary>
		/// Properties definition for Modified
		/// </summary>
		public virtual DateTime? Modified
		{
			get 
			{ 
				return _modified;
			}
			set
			{    
			    SetProperty(ref _modified, Names.Modified, value);
			}
		}
		/// <summary>
		/// Properties definition for ModifiedBy
		/// </summary>
		public virtual Guid ModifiedBy
		{
			get 
			{ 
				return _modifiedBy;
			}
			set
			{    
			    SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}
		/// <summary>
		/// Properties definition for Created
		/// </summary>
		public virtual DateTime? Created
		{
			get 
			{ 
				return _created;
			}
			set
			{    
			    SetProperty(ref _created, Names.Created, value);
			}
		}
		/// <summary>
		/// Properties definition for CreatedBy
		/// </summary>
		public virtual Guid CreatedBy
		{
			get 
			{ 
				return _createdBy;
			}
			set
			{    
			    SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}
		/// <summary>
		/// Properties definition for Folder_Id
		/// </summary>
		public virtual Guid Folder_Id
		{
			get 
			{
				// After the Folder mapping has been read, the held folder's Id wins over any value
				// set into _folder_Id.
				if (_folder == null)
				{
					return _folder_Id;
				}
				return _folder.Id;
			}
			 // Only code in this assembly can set the folder key.
			 internal set 
			{    
			    SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
		/// <summary>
		/// Properties definition for Item_Id
		/// </summary>
		public virtual Guid Item_Id
		{
			get 
			{ 
				return _item_Id;
			}
			set
			{    
			    SetProperty(ref _item_Id, Names.Item_Id, value);
			}
		}
		/// <summary>
		/// Properties definition for Warehouse_Id
		/// </summary>
		public virtual Guid Warehouse_Id
		{
			get 
			{ 
				return _warehouse_Id;
			}
			set
			{    
			    SetProperty(ref _warehouse_Id, Names.Warehouse_Id, value);
			}
		}
		/// <summary>
		/// Properties definition for MinQuantity
		/// </summary>
		public virtual Decimal? MinQuantity
		{
			get 
			{ 
				return _minQuantity;
			}
			set
			{    
			    SetProperty(ref _minQuantity, Names.MinQuantity, value);
			}
		}
		/// <summary>
		/// Properties definition for MaxQuantity
		/// </summary>
		public virtual Decimal? MaxQuantity
		{
			get 
			{ 
				return _maxQuantity;
			}
			set
			{    
			    SetProperty(ref _maxQuantity, Names.MaxQuantity, value);
			}
		}
		#region mapping properties 
		/// <summary>
		/// Object mapping for Folder
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName="Folder",ColumnId="Folder_Id",PropertyType="Folder")]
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
				Set<Folder>(ref _folder, value,p=>Folder_Id = p,false,Names.Folder);
			}
		}
		/// <summary>
		/// Object mapping for Item
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="Item",ColumnId="Item_Id",PropertyType="Item")]
		public Item Item
		{
		    get
			{
				return Bind<Item>(ref _item,Item_Id,false,Names.Item);
			}
			set
			{
				Set<Item>(ref _item, value,p=>Item_Id = p,false,Names.Item);
			}
		}
		/// <summary>
		/// Object mapping for Warehouse
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="Warehouse",ColumnId="Warehouse_Id",PropertyType="Warehouse")]
		public Warehouse Warehouse
		{
		    get
			{
				// Loads the Warehouse on demand from Warehouse_Id and caches it in _warehouse.
				return Bind<Warehouse>(ref _warehouse,Warehouse_Id,false,Names.Warehouse);
			}
			set
			{
				// Assigning the warehouse writes its Id into Warehouse_Id through the lambda, so
				// key and object stay paired.
				Set<Warehouse>(ref _warehouse, value,p=>Warehouse_Id = p,false,Names.Warehouse);
			}
		}
		#endregion
		#region mapping list 
		#endregion
		#endregion 
		#region Mandatory Fields Definition
		/// <summary>
		/// mandatory fields definition
		/// </summary>
		/// <returns></returns>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// Both keys are required, because a limit only applies to one item in one
				// warehouse. The quantities themselves may stay null. A new list is built on each
				// read.
				return new List<MandatoryField>() 
						{
							new MandatoryField("Item_Id", typeof(Guid), "Item")
							, new MandatoryField("Warehouse_Id", typeof(Guid), "Warehouse")
						};
			}
		}
		#endregion
		#region Interfaces implementation

        #endregion
		#region Copy cloning

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>clone of current object</returns>
		public ItemStockLimit CloneObject()
		{
			// The clone keeps the same Id, Version and audit values, so it is the same stored
			// record and not a copy to insert. Item, Warehouse and Folder objects are not copied
			// and are bound again from the keys.
			ItemStockLimit clone = new ItemStockLimit();
            clone.Id = Id;
            clone.Version = Version;
            clone.Modified = Modified;
            clone.ModifiedBy = ModifiedBy;
            clone.Created = Created;
            clone.CreatedBy = CreatedBy;
            // This reads through the Folder_Id getter, so a held Folder's Id is copied.
            clone.Folder_Id = Folder_Id;
            clone.Item_Id = Item_Id;
            clone.Warehouse_Id = Warehouse_Id;
            clone.MinQuantity = MinQuantity;
            clone.MaxQuantity = MaxQuantity;
			return clone;

		}

		#endregion
		
		#region Subcode Implementation
        /// <summary>
        /// gets the dictionary of associated sub codes
        /// </summary>
        /// <returns>a dictionary with the code and its description related to the object</returns>
        public override IDictionary<string, string> GetSubCodes()
        {
            // Entries are listed as Folder, Item, Warehouse. Each one maps a local key column onto
            // the target's "Id" and names the code column that is returned for this record's Id.
            var subCodeInfo = new List<SubPropertyInfo> ();
				subCodeInfo.Add(new SubPropertyInfo 
								{ FieldReturn = Folder.Names.Code
									,ObjectPropertyType = typeof(Folder)
									,PropertyName = Names.Folder
									,PropertyReferenceTo = "Id"
									,PropertyReferenceFrom = Names.Folder_Id
								});
				subCodeInfo.Add(new SubPropertyInfo 
								{ FieldReturn = Item.Names.Code
									,ObjectPropertyType = typeof(Item)
									,PropertyName = Names.Item
									,PropertyReferenceTo = "Id"
									,PropertyReferenceFrom = Names.Item_Id
								});
				subCodeInfo.Add(new SubPropertyInfo 
								{ FieldReturn = Warehouse.Names.Code
									,ObjectPropertyType = typeof(Warehouse)
									,PropertyName = Names.Warehouse
									,PropertyReferenceTo = "Id"
									,PropertyReferenceFrom = Names.Warehouse_Id
								});
			return this.GetSubCode<ItemStockLimit>(Id,subCodeInfo);
        }
		#endregion
    }
}
