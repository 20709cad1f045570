/*
 * Defines the persisted record that ties one item to a batch or serial number, with an optional
 * validity window and an optional supplier, plus its child stock transactions. Scalar columns live
 * in private fields, and each setter passes the field by reference and its `Names` key to
 * `SetProperty` in `BaseOM`. The `Item`, `Supplier` and `Folder` properties resolve objects from
 * the matching `_Id` keys through `Bind`. Assigning one of them writes the new key back through
 * `Set`. `CloneObject` copies only the scalar columns, and `GetSubCodes` describes which foreign
 * keys lead to which `Code` values.
 */
using System;
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM.Logistics
{
    /// <summary>
    /// OM  Definition for the table ItemBatchSerial
    /// </summary>
	public class ItemBatchSerial:BaseOM,IHasId,IVersionOM,IAuditLog,IHasFolderId
	{
	 	#region Constructors

        /// <summary>
        /// Runs only the `BaseOM` constructor, so every `Guid` key starts as `Guid.Empty`, the
        /// nullable dates start as null and `BatchSerialNumber` starts as null until set.
        /// </summary>
        public ItemBatchSerial():base()
        {
        
        }

		#endregion 
		
		#region constants 
		/// <summary>
		/// Each member returns a fixed string equal to a property name of this class. Setters,
		/// `Bind`, `Set`, `BindList` and `GetSubCodes` pass these strings, so renaming a property
		/// means changing its entry here and the matching `MetaInfo` text as well.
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
 			
 			public static string BatchSerialNumber 
			{
				get
				{
					return "BatchSerialNumber";
				}
 			}
 			
 			public static string StartDate 
			{
				get
				{
					return "StartDate";
				}
 			}
 			
 			public static string EndDate 
			{
				get
				{
					return "EndDate";
				}
 			}
 			
 			public static string Supplier_Id 
			{
				get
				{
					return "Supplier_Id";
				}
 			}
 			
 			public static string Item 
			{
				get
				{
					return "Item";
				}
 			}
 			
 			public static string Supplier 
			{
				get
				{
					return "Supplier";
				}
 			}
 			
 			public static string Folder 
			{
				get
				{
					return "Folder";
				}
 			}
 			
 			/// <summary>
 			/// Unlike the entries above, this names the child list rather than a column of this
 			/// table.
 			/// </summary>
 			public static string StockTransactions 
			{
				get
				{
					return "StockTransactions";
				}
 			}
 			
        }
  		#endregion 
		
		#region Fields
		/// <summary>
		/// These fields back the scalar properties. The `Guid` keys are non-nullable, so an unset
		/// reference reads as `Guid.Empty` rather than null.
		/// </summary>
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _item_Id;
		private string _batchSerialNumber;
		private DateTime? _startDate;
		private DateTime? _endDate;
		private Guid _supplier_Id;
		#region mapping objects 
		/// <summary>
		/// Mapping to Item object
		/// </summary>
		private Item _item;
		/// <summary>
		/// Mapping to Supplier object
		/// </summary>
		private Supplier _supplier;
		/// <summary>
		/// Mapping to Folder object
		/// </summary>
		private Folder _folder;
		#endregion
		#region list objects 
		/// <summary>
		/// Mapping to children StockTransaction
		/// </summary>
		private IList<StockTransaction> _stockTransactions;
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
			    // Every scalar setter in this class follows this shape: the backing field goes by
			    // reference, together with its `Names` key, so the base class receives both the
			    // storage and the property name.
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
				return _folder_Id;
			}
			 // Only code inside this assembly can assign the key directly, for example
			 // `CloneObject` or the lambda given to `Set` in the `Folder` setter.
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
		/// Properties definition for BatchSerialNumber
		/// </summary>
		public virtual string BatchSerialNumber
		{
			get 
			{ 
				return _batchSerialNumber;
			}
			set
			{    
			    SetProperty(ref _batchSerialNumber, Names.BatchSerialNumber, value);
			}
		}
		/// <summary>
		/// Properties definition for StartDate
		/// </summary>
		public virtual DateTime? StartDate
		{
			get 
			{ 
				return _startDate;
			}
			set
			{    
			    SetProperty(ref _startDate, Names.StartDate, value);
			}
		}
		/// <summary>
		/// Properties definition for EndDate
		/// </summary>
		public virtual DateTime? EndDate
		{
			get 
			{ 
				return _endDate;
			}
			set
			{    
			    SetProperty(ref _endDate, Names.EndDate, value);
			}
		}
		/// <summary>
		/// Properties definition for Supplier_Id
		/// </summary>
		public virtual Guid Supplier_Id
		{
			get 
			{ 
				return _supplier_Id;
			}
			set
			{    
			    SetProperty(ref _supplier_Id, Names.Supplier_Id, value);
			}
		}
		#region mapping properties 
		/// <summary>
		/// Object mapping for Item
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="Item",ColumnId="Item_Id",PropertyType="Item")]
		public Item Item
		{
		    get
			{
				// `Bind` gets the cache field by reference and the key value as it is at the
				// moment of the read, so the object returned follows whatever `Item_Id` holds
				// then.
				return Bind<Item>(ref _item,Item_Id,false,Names.Item);
			}
			set
			{
				// The lambda writes the new object's key back through the `Item_Id` setter. As a
				// result, the object and its key change together, and the key change also passes
				// through `SetProperty`.
				Set<Item>(ref _item, value,p=>Item_Id = p,false,Names.Item);
			}
		}
		/// <summary>
		/// Object mapping for Supplier
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="Supplier",ColumnId="Supplier_Id",PropertyType="Supplier")]
		public Supplier Supplier
		{
		    get
			{
				return Bind<Supplier>(ref _supplier,Supplier_Id,false,Names.Supplier);
			}
			set
			{
				Set<Supplier>(ref _supplier, value,p=>Supplier_Id = p,false,Names.Supplier);
			}
		}
		/// <summary>
		/// Object mapping for Folder
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="Folder",ColumnId="Folder_Id",PropertyType="Folder")]
		public Folder Folder
		{
		    get
			{
				return Bind<Folder>(ref _folder,Folder_Id,false,Names.Folder);
			}
			set
			{
				// This call passes true in the same position where the `Item` and `Supplier`
				// setters pass false. Keep that difference when editing, since `Set` treats the
				// argument as given.
				Set<Folder>(ref _folder, value,p=>Folder_Id = p,true,Names.Folder);
			}
		}
		#endregion
		#region mapping list 
		/// <summary>
		/// List mapping for StockTransactions
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="StockTransactions",IsList=true,PropertyType="StockTransaction",ReferenceColumn="ItemBatchSerial_Id", ColumnId = "Id")]
		public virtual IList<StockTransaction> StockTransactions
		{
		    get
			{
				// `BindList` is asked for `StockTransaction` rows whose `ItemBatchSerial_Id`
				// equals this record's `Id`, which matches `ReferenceColumn` and `ColumnId` in the
				// `MetaInfo` above. If one side changes, the other must change with it.
				return BindList<StockTransaction>(ref _stockTransactions,StockTransaction.Names.ItemBatchSerial_Id,Id, false,null,Names.StockTransactions);
			}
			set
			{
				// `SetList` takes the list as given. Unlike `Set`, it gets no lambda, so nothing
				// is written back into a key on this object.
				SetList<IList<StockTransaction>>(ref _stockTransactions, value, false, Names.StockTransactions);
			}
		}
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
				// A new list is built on every read, so a caller that changes the returned list
				// does not change later reads. The entries name `Item_Id` and `BatchSerialNumber`
				// by literal strings equal to their `Names` values.
				return new List<MandatoryField>() 
						{
							new MandatoryField("Item_Id", typeof(Guid), "Item")
							, new MandatoryField("BatchSerialNumber", typeof(String), "")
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
		public ItemBatchSerial CloneObject()
		{
			// Copies `Id` and every scalar column, foreign keys included. The cached `_item`,
			// `_supplier` and `_folder` objects and the `StockTransactions` list are not copied,
			// so the clone's mapped properties resolve again from the copied keys.
			ItemBatchSerial clone = new ItemBatchSerial();
            clone.Id = Id;
            clone.Version = Version;
            clone.Modified = Modified;
            clone.ModifiedBy = ModifiedBy;
            clone.Created = Created;
            clone.CreatedBy = CreatedBy;
            // Allowed because `Folder_Id` has an internal setter and this code sits in the same
            // class.
            clone.Folder_Id = Folder_Id;
            clone.Item_Id = Item_Id;
            clone.BatchSerialNumber = BatchSerialNumber;
            clone.StartDate = StartDate;
            clone.EndDate = EndDate;
            clone.Supplier_Id = Supplier_Id;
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
            // Each entry tells `GetSubCode` to follow the key named in `PropertyReferenceFrom` on
            // this object to the target type's `Id` and read that target's `Code`. Only `Item` and
            // `Supplier` are listed here; `Folder` is not, unlike the two other classes in this
            // namespace.
            var subCodeInfo = new List<SubPropertyInfo> ();
				subCodeInfo.Add(new SubPropertyInfo 
								{ FieldReturn = Item.Names.Code
									,ObjectPropertyType = typeof(Item)
									,PropertyName = Names.Item
									,PropertyReferenceTo = "Id"
									,PropertyReferenceFrom = Names.Item_Id
								});
				// The supplier's code column name comes from `BaseSupplier.Names` rather than from
				// `Supplier`.
				subCodeInfo.Add(new SubPropertyInfo 
								{ FieldReturn = BaseSupplier.Names.Code
									,ObjectPropertyType = typeof(Supplier)
									,PropertyName = Names.Supplier
									,PropertyReferenceTo = "Id"
									,PropertyReferenceFrom = Names.Supplier_Id
								});
			// Passes this record's `Id` and the entry list, in the order added, to the
			// `GetSubCode` extension, which builds the returned dictionary.
			return this.GetSubCode<ItemBatchSerial>(Id,subCodeInfo);
        }
		#endregion
    }
}
