using System;
using System.Collections.Generic;
using System.Linq;
namespace Obdalin.CYTELIO.OM.Logistics
{
    /// <summary>
    /// OM  Definition for the table ItemPurchasePrice
    /// </summary>
	public class ItemPurchasePrice:BaseOM,IHasId,IVersionOM,IAuditLog,IHasFolderId
	{
	 	#region Constructors

        public ItemPurchasePrice():base()
        {
        
        }

		#endregion 
		
		#region constants 
		/// <summary>
		/// Property-name constants used by SetProperty, Bind, Set and the sub-code lookups. Each
		/// string must match its member name exactly, or the mapping breaks silently.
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
 			
 			public static string Supplier_Id 
			{
				get
				{
					return "Supplier_Id";
				}
 			}
 			
 			public static string ItemUnit_Id 
			{
				get
				{
					return "ItemUnit_Id";
				}
 			}
 			
 			public static string QuantityFrom 
			{
				get
				{
					return "QuantityFrom";
				}
 			}
 			
 			public static string QuantityTo 
			{
				get
				{
					return "QuantityTo";
				}
 			}
 			
 			public static string SupplierReference 
			{
				get
				{
					return "SupplierReference";
				}
 			}
 			
 			public static string SupplierName 
			{
				get
				{
					return "SupplierName";
				}
 			}
 			
 			public static string SupplierDescription 
			{
				get
				{
					return "SupplierDescription";
				}
 			}
 			
 			public static string DeliveryDelay 
			{
				get
				{
					return "DeliveryDelay";
				}
 			}
 			
 			public static string Price 
			{
				get
				{
					return "Price";
				}
 			}
 			
 			public static string DiscountRate 
			{
				get
				{
					return "DiscountRate";
				}
 			}
 			
 			public static string Cost 
			{
				get
				{
					return "Cost";
				}
 			}
 			
 			public static string CostCompute 
			{
				get
				{
					return "CostCompute";
				}
 			}
 			
 			public static string CoefPurchase2StockQuantity 
			{
				get
				{
					return "CoefPurchase2StockQuantity";
				}
 			}
 			
 			public static string IsDefault 
			{
				get
				{
					return "IsDefault";
				}
 			}
 			
 			public static string Index 
			{
				get
				{
					return "Index";
				}
 			}
 			
 			public static string OrderMinimumQuantity 
			{
				get
				{
					return "OrderMinimumQuantity";
				}
 			}
 			
 			public static string OrderQuantityMultipleOf 
			{
				get
				{
					return "OrderQuantityMultipleOf";
				}
 			}
 			
 			public static string TaxRate 
			{
				get
				{
					return "TaxRate";
				}
 			}
 			
 			public static string ShippingCost 
			{
				get
				{
					return "ShippingCost";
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
 			
 			public static string Supplier 
			{
				get
				{
					return "Supplier";
				}
 			}
 			
 			public static string ItemUnit 
			{
				get
				{
					return "ItemUnit";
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
		private Guid _supplier_Id;
		private Guid _itemUnit_Id;
		/// <summary>
		/// The quantity band is nullable on both ends, so a null bound is different from zero.
		/// Nothing in this class checks that QuantityFrom is not greater than QuantityTo.
		/// </summary>
		private Decimal? _quantityFrom;
		private Decimal? _quantityTo;
		private string _supplierReference;
		private string _supplierName;
		private string _supplierDescription;
		private int _deliveryDelay;
		/// <summary>
		/// Price is nullable while Cost, DiscountRate, TaxRate and ShippingCost are not. A missing
		/// price stays null, but the other amounts default to 0.
		/// </summary>
		private Decimal? _price;
		private decimal _discountRate;
		private decimal _cost;
		private CostCompute _costCompute;
		private decimal _coefPurchase2StockQuantity;
		private bool _isDefault;
		private int _index;
		private Decimal? _orderMinimumQuantity;
		private Decimal? _orderQuantityMultipleOf;
		private decimal _taxRate;
		private decimal _shippingCost;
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
		/// Mapping to ItemUnit object
		/// </summary>
		private ItemUnit _itemUnit;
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
				// Once the Folder mapping has been read, this returns the held folder's Id and
				// ignores whatever was set into _folder_Id.
				if (_folder == null)
				{
					return _folder_Id;
				}
				return _folder.Id;
			}
			 // Only code in this assembly can assign the folder key. It still goes through
			 // SetProperty so the change is recorded the same way as other columns.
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
		/// <summary>
		/// Properties definition for ItemUnit_Id
		/// </summary>
		public virtual Guid ItemUnit_Id
		{
			get 
			{ 
				return _itemUnit_Id;
			}
			set
			{    
			    SetProperty(ref _itemUnit_Id, Names.ItemUnit_Id, value);
			}
		}
		/// <summary>
		/// Properties definition for QuantityFrom
		/// </summary>
		public virtual Decimal? QuantityFrom
		{
			get 
			{ 
				return _quantityFrom;
			}
			set
			{    
			    SetProperty(ref _quantityFrom, Names.QuantityFrom, value);
			}
		}
		/// <summary>
		/// Properties definition for QuantityTo
		/// </summary>
		public virtual Decimal? QuantityTo
		{
			get 
			{ 
				return _quantityTo;
			}
			set
			{    
			    SetProperty(ref _quantityTo, Names.QuantityTo, value);
			}
		}
		/// <summary>
		/// Properties definition for SupplierReference
		/// </summary>
		public virtual string SupplierReference
		{
			get 
			{ 
				return _supplierReference;
			}
			set
			{    
			    SetProperty(ref _supplierReference, Names.SupplierReference, value);
			}
		}
		/// <summary>
		/// Properties definition for SupplierName
		/// </summary>
		public virtual string SupplierName
		{
			get 
			{ 
				return _supplierName;
			}
			set
			{    
			    SetProperty(ref _supplierName, Names.SupplierName, value);
			}
		}
		/// <summary>
		/// Properties definition for SupplierDescription
		/// </summary>
		public virtual string SupplierDescription
		{
			get 
			{ 
				return _supplierDescription;
			}
			set
			{    
			    SetProperty(ref _supplierDescription, Names.SupplierDescription, value);
			}
		}
		/// <summary>
		/// Properties definition for DeliveryDelay
		/// </summary>
		public virtual int DeliveryDelay
		{
			get 
			{ 
				return _deliveryDelay;
			}
			set
			{    
			    SetProperty(ref _deliveryDelay, Names.DeliveryDelay, value);
			}
		}
		/// <summary>
		/// Properties definition for Price
		/// </summary>
		public virtual Decimal? Price
		{
			get 
			{ 
				return _price;
			}
			set
			{    
			    SetProperty(ref _price, Names.Price, value);
			}
		}
		/// <summary>
		/// Properties definition for DiscountRate
		/// </summary>
		public virtual decimal DiscountRate
		{
			get 
			{ 
				return _discountRate;
			}
			set
			{    
			    SetProperty(ref _discountRate, Names.DiscountRate, value);
			}
		}
		/// <summary>
		/// Properties definition for Cost
		/// </summary>
		public virtual decimal Cost
		{
			get 
			{ 
				return _cost;
			}
			set
			{    
			    SetProperty(ref _cost, Names.Cost, value);
			}
		}
		/// <summary>
		/// Properties definition for CostCompute
		/// </summary>
		public virtual CostCompute CostCompute
		{
			get 
			{ 
				return _costCompute;
			}
			set
			{    
			    SetProperty(ref _costCompute, Names.CostCompute, value);
			}
		}
		/// <summary>
		/// Properties definition for CoefPurchase2StockQuantity
		/// </summary>
		public virtual decimal CoefPurchase2StockQuantity
		{
			get 
			{ 
				return _coefPurchase2StockQuantity;
			}
			set
			{    
			    SetProperty(ref _coefPurchase2StockQuantity, Names.CoefPurchase2StockQuantity, value);
			}
		}
		/// <summary>
		/// Properties definition for IsDefault
		/// </summary>
		public virtual bool IsDefault
		{
			get 
			{ 
				return _isDefault;
			}
			set
			{    
			    SetProperty(ref _isDefault, Names.IsDefault, value);
			}
		}
		/// <summary>
		/// Properties definition for Index
		/// </summary>
		public virtual int Index
		{
			get 
			{ 
				return _index;
			}
			set
			{    
			    SetProperty(ref _index, Names.Index, value);
			}
		}
		/// <summary>
		/// Properties definition for OrderMinimumQuantity
		/// </summary>
		public virtual Decimal? OrderMinimumQuantity
		{
			get 
			{ 
				return _orderMinimumQuantity;
			}
			set
			{    
			    SetProperty(ref _orderMinimumQuantity, Names.OrderMinimumQuantity, value);
			}
		}
		/// <summary>
		/// Properties definition for OrderQuantityMultipleOf
		/// </summary>
		public virtual Decimal? OrderQuantityMultipleOf
		{
			get 
			{ 
				return _orderQuantityMultipleOf;
			}
			set
			{    
			    SetProperty(ref _orderQuantityMultipleOf, Names.OrderQuantityMultipleOf, value);
			}
		}
		/// <summary>
		/// Properties definition for TaxRate
		/// </summary>
		public virtual decimal TaxRate
		{
			get 
			{ 
				return _taxRate;
			}
			set
			{    
			    SetProperty(ref _taxRate, Names.TaxRate, value);
			}
		}
		/// <summary>
		/// Properties definition for ShippingCost
		/// </summary>
		public virtual decimal ShippingCost
		{
			get 
			{ 
				return _shippingCost;
			}
			set
			{    
			    SetProperty(ref _shippingCost, Names.ShippingCost, value);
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
				// Assigning the object writes its Id into Folder_Id through the lambda.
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
				// Loads the Item on demand from Item_Id and caches it in _item. Changing Item_Id
				// later does not go through this setter.
				return Bind<Item>(ref _item,Item_Id,false,Names.Item);
			}
			set
			{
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
				// Keeps Supplier_Id in step with the assigned object through the lambda.
				Set<Supplier>(ref _supplier, value,p=>Supplier_Id = p,false,Names.Supplier);
			}
		}
		/// <summary>
		/// Object mapping for ItemUnit
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="ItemUnit",ColumnId="ItemUnit_Id",PropertyType="ItemUnit")]
		public ItemUnit ItemUnit
		{
		    get
			{
				// The unit is resolved from ItemUnit_Id, which is not in the mandatory list. An
				// unset key (Guid.Empty) is passed to Bind as it is.
				return Bind<ItemUnit>(ref _itemUnit,ItemUnit_Id,false,Names.ItemUnit);
			}
			set
			{
				Set<ItemUnit>(ref _itemUnit, value,p=>ItemUnit_Id = p,false,Names.ItemUnit);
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
				// Only the item is required. Supplier_Id, ItemUnit_Id and Price can all be left
				// unset and the record still passes this list. A new list is returned on each
				// read.
				return new List<MandatoryField>() 
						{
							new MandatoryField("Item_Id", typeof(Guid), "Item")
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
		public ItemPurchasePrice CloneObject()
		{
			// The clone keeps the same Id, Version and audit values, so it stands for the same
			// stored record. Only scalar columns and keys are copied. Item, Supplier and ItemUnit
			// are bound again lazily from the copied keys.
			ItemPurchasePrice clone = new ItemPurchasePrice();
            clone.Id = Id;
            clone.Version = Version;
            clone.Modified = Modified;
            clone.ModifiedBy = ModifiedBy;
            clone.Created = Created;
            clone.CreatedBy = CreatedBy;
            // This reads through the Folder_Id getter, so a held Folder's Id is copied.
            clone.Folder_Id = Folder_Id;
            clone.Item_Id = Item_Id;
            clone.Supplier_Id = Supplier_Id;
            clone.ItemUnit_Id = ItemUnit_Id;
            clone.QuantityFrom = QuantityFrom;
            clone.QuantityTo = QuantityTo;
            clone.SupplierReference = this.SupplierReference;
            clone.SupplierName = SupplierName;
            clone.SupplierDescription = SupplierDescription;
            clone.DeliveryDelay = DeliveryDelay;
            clone.Price = Price;
            clone.DiscountRate = DiscountRate;
            clone.Cost = Cost;
            // CostCompute is copied as a value. How Cost relates to Price, DiscountRate and the
            // other amounts is not worked out anywhere in this class.
            clone.CostCompute = this.CostCompute;
            clone.CoefPurchase2StockQuantity = CoefPurchase2StockQuantity;
            clone.IsDefault = IsDefault;
            clone.Index = Index;
            clone.OrderMinimumQuantity = OrderMinimumQuantity;
            // The order limits are nullable and copied as they stand. Null stays null and does not
            // become zero.
            clone.OrderQuantityMultipleOf = OrderQuantityMultipleOf;
            clone.TaxRate = TaxRate;
            clone.ShippingCost = ShippingCost;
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
            // Entries are listed as Folder, Item, Supplier, ItemUnit. Each one pairs a local key
            // column (PropertyReferenceFrom) with the target's "Id" and names the code column to
            // return.
            var subCodeInfo = new List<SubPropertyInfo> ();
				// Folder.Names here means the Folder type's nested Names class, not the Folder
				// property. Because it is static, building this entry does not run the property
				// getter.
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
				// The supplier code name is read from BaseSupplier.Names even though the mapped
				// type is Supplier.
				subCodeInfo.Add(new SubPropertyInfo 
								{ FieldReturn = BaseSupplier.Names.Code
									,ObjectPropertyType = typeof(Supplier)
									,PropertyName = Names.Supplier
									,PropertyReferenceTo = "Id"
									,PropertyReferenceFrom = Names.Supplier_Id
								});
				subCodeInfo.Add(new SubPropertyInfo 
								{ FieldReturn = ItemUnit.Names.Code
									,ObjectPropertyType = typeof(ItemUnit)
									,PropertyName = Names.ItemUnit
									,PropertyReferenceTo = "Id"
									,PropertyReferenceFrom = Names.ItemUnit_Id
								});
			return this.GetSubCode<ItemPurchasePrice>(Id,subCodeInfo);
        }
		#endregion
    }
}
