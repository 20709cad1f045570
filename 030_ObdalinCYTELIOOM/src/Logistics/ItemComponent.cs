/*
 * Models one line of a component list: a ComponentItem used in a CompoundItem, optionally under an
 * ItemComponentRevision. Each line carries an order, quantity, net quantity, scrap percentage,
 * cost price, comment and lock flag, plus version and audit stamps. Every scalar setter passes
 * through the base SetProperty, keyed by its Names string. The three references are cached
 * privately. Each is read through Bind from its key and written through Set, whose callback
 * assigns the key property. GetSubCodes describes the two item references by their Code; the
 * revision reference is not described.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// ItemComponent Object (Logistics)
	/// </summary>	
	public class ItemComponent : BaseOM , IHasId, IVersionOM, IAuditLog
	{
		#region FIELDS  
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _itemComponentRevision_Id;
		private System.Guid _compoundItem_Id;
		private System.Guid _componentItem_Id;
		/// <summary>
		/// Order is in the mandatory list. Quantity is not, although it is non-nullable and reads 0
		/// until assigned.
		/// </summary>
		private int _order;
		private decimal _quantity;
		/// <summary>
		/// QuantityNet, ScrapPercentage and CostPrice are nullable and independent of Quantity.
		/// Nothing here computes a net amount from a quantity and scrap, so each keeps whatever was
		/// last assigned.
		/// </summary>
		private System.Nullable<decimal> _quantityNet;
		private System.Nullable<decimal> _scrapPercentage;
		private string _comment;
		private System.Nullable<decimal> _costPrice;
		/// <summary>
		/// IsLocked is stored as a plain flag, with no logic in this class beyond its getter and
		/// setter.
		/// </summary>
		private bool _isLocked;
		
		private ItemComponentRevision _itemComponentRevision;
		private Item _compoundItem;
		private Item _componentItem;
		#endregion
		#region PROPERTIES		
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
	
		public virtual System.Nullable<System.DateTime> Modified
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
	
		public virtual System.Guid ModifiedBy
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
	
		public virtual System.Nullable<System.DateTime> Created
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
	
		public virtual System.Guid CreatedBy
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
	
		public virtual System.Guid ItemComponentRevision_Id
		{ 
			get 
			{  
				return _itemComponentRevision_Id; 
			}
			set
			{
				SetProperty(ref _itemComponentRevision_Id, Names.ItemComponentRevision_Id, value);
			}
		}
	
		public virtual System.Guid CompoundItem_Id
		{ 
			get 
			{  
				return _compoundItem_Id; 
			}
			set
			{
				SetProperty(ref _compoundItem_Id, Names.CompoundItem_Id, value);
			}
		}
	
		public virtual System.Guid ComponentItem_Id
		{ 
			get 
			{  
				return _componentItem_Id; 
			}
			set
			{
				SetProperty(ref _componentItem_Id, Names.ComponentItem_Id, value);
			}
		}
	
		public virtual int Order
		{ 
			get 
			{  
				return _order; 
			}
			set
			{
				SetProperty(ref _order, Names.Order, value);
			}
		}
	
		public virtual decimal Quantity
		{ 
			get 
			{  
				return _quantity; 
			}
			set
			{
				SetProperty(ref _quantity, Names.Quantity, value);
			}
		}
	
		public virtual System.Nullable<decimal> QuantityNet
		{ 
			get 
			{  
				return _quantityNet; 
			}
			set
			{
				SetProperty(ref _quantityNet, Names.QuantityNet, value);
			}
		}
	
		public virtual System.Nullable<decimal> ScrapPercentage
		{ 
			get 
			{  
				return _scrapPercentage; 
			}
			set
			{
				SetProperty(ref _scrapPercentage, Names.ScrapPercentage, value);
			}
		}
	
		public virtual string Comment
		{ 
			get 
			{  
				return _comment; 
			}
			set
			{
				SetProperty(ref _comment, Names.Comment, value);
			}
		}
	
		public virtual System.Nullable<decimal> CostPrice
		{ 
			get 
			{  
				return _costPrice; 
			}
			set
			{
				SetProperty(ref _costPrice, Names.CostPrice, value);
			}
		}
	
		public virtual bool IsLocked
		{ 
			get 
			{  
				return _isLocked; 
			}
			set
			{
				SetProperty(ref _isLocked, Names.IsLocked, value);
			}
		}
	
				
		/// <summary>
		/// A new list is built on every read. The two item keys name the property they back, and
		/// Order has an empty third argument. ItemComponentRevision_Id is absent from the list.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField => new List<MandatoryField>() {			new MandatoryField("CompoundItem_Id", typeof(System.Guid), "CompoundItem"),			new MandatoryField("ComponentItem_Id", typeof(System.Guid), "ComponentItem"),			new MandatoryField("Order", typeof(int), "")		};
				
		/// <summary>
		/// All three references share one pattern. The getter passes Bind the cached field, the
		/// current key and the property name. The setter passes Set a callback that writes the new
		/// key back through the Id property.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "ItemComponentRevision", ColumnId = "ItemComponentRevision_Id", PropertyType = "ItemComponentRevision")]
		public ItemComponentRevision ItemComponentRevision
		{ 
			get
			{
				return Bind(ref _itemComponentRevision,ItemComponentRevision_Id, false, "ItemComponentRevision");
			}
			set
			{
				Set<ItemComponentRevision>(ref _itemComponentRevision, value, p => ItemComponentRevision_Id = p, false, "ItemComponentRevision");
			}
		}
				
		/// <summary>
		/// CompoundItem and ComponentItem are both of type Item and differ only in which key they
		/// read and write.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "CompoundItem", ColumnId = "CompoundItem_Id", PropertyType = "Item")]
		public Item CompoundItem
		{ 
			get
			{
				return Bind(ref _compoundItem,CompoundItem_Id, false, "CompoundItem");
			}
			set
			{
				Set<Item>(ref _compoundItem, value, p => CompoundItem_Id = p, false, "CompoundItem");
			}
		}
				
		[DbIgnore]
		[MetaInfo(PropertyName = "ComponentItem", ColumnId = "ComponentItem_Id", PropertyType = "Item")]
		public Item ComponentItem
		{ 
			get
			{
				return Bind(ref _componentItem,ComponentItem_Id, false, "ComponentItem");
			}
			set
			{
				Set<Item>(ref _componentItem, value, p => ComponentItem_Id = p, false, "ComponentItem");
			}
		}
				
		#endregion
		/// <summary>
		/// Copies stored values including Id; related objects reload from the copied Ids. IsLocked
		/// is among the copied values, so the copy keeps the lock state of the original.
		/// </summary>
		public ItemComponent CloneObject()
		{
			// The initializer assigns through the property setters, so each copied value goes
			// through SetProperty just as a normal edit would.
			return new ItemComponent
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				ItemComponentRevision_Id = ItemComponentRevision_Id,
				CompoundItem_Id = CompoundItem_Id,
				ComponentItem_Id = ComponentItem_Id,
				Order = Order,
				Quantity = Quantity,
				QuantityNet = QuantityNet,
				ScrapPercentage = ScrapPercentage,
				Comment = Comment,
				CostPrice = CostPrice,
				IsLocked = IsLocked,			};
		}
		/// <summary>
		/// String keys equal to the property names. They are the keys passed to SetProperty and the
		/// PropertyReferenceFrom values in GetSubCodes.
		/// </summary>
		public class Names
		{			
			public static string Id => "Id";			public static string Version => "Version";			public static string Modified => "Modified";			public static string ModifiedBy => "ModifiedBy";			public static string Created => "Created";			public static string CreatedBy => "CreatedBy";			public static string ItemComponentRevision_Id => "ItemComponentRevision_Id";			public static string CompoundItem_Id => "CompoundItem_Id";			public static string ComponentItem_Id => "ComponentItem_Id";			public static string Order => "Order";			public static string Quantity => "Quantity";			public static string QuantityNet => "QuantityNet";			public static string ScrapPercentage => "ScrapPercentage";			public static string Comment => "Comment";			public static string CostPrice => "CostPrice";			public static string IsLocked => "IsLocked";			public static string ItemComponentRevision => "ItemComponentRevision";			public static string CompoundItem => "CompoundItem";			public static string ComponentItem => "ComponentItem";
		}


		/// <summary>
		/// The two descriptions share the Item type and its Code field and differ only in key
		/// column and property name. For a line with CompoundItem_Id A and ComponentItem_Id B, A
		/// and B are both matched against Item's Id column. They are tagged CompoundItem and
		/// ComponentItem respectively. ItemComponentRevision is not described.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> propsSub = new List<SubPropertyInfo>();
			SubPropertyInfo infoCompoundItem_Id = new SubPropertyInfo();
			infoCompoundItem_Id.FieldReturn = Item.Names.Code;
			infoCompoundItem_Id.ObjectPropertyType = typeof(Item);
			infoCompoundItem_Id.PropertyReferenceFrom = ItemComponent.Names.CompoundItem_Id;
			infoCompoundItem_Id.PropertyReferenceTo = "Id";
			infoCompoundItem_Id.PropertyName = "CompoundItem";
			propsSub.Add(infoCompoundItem_Id);
			
			SubPropertyInfo infoComponentItem_Id = new SubPropertyInfo();
			infoComponentItem_Id.FieldReturn = Item.Names.Code;
			infoComponentItem_Id.ObjectPropertyType = typeof(Item);
			infoComponentItem_Id.PropertyReferenceFrom = ItemComponent.Names.ComponentItem_Id;
			infoComponentItem_Id.PropertyReferenceTo = "Id";
			infoComponentItem_Id.PropertyName = "ComponentItem";
			propsSub.Add(infoComponentItem_Id);
			
			return GetSubCode<ItemComponent>(Id, propsSub);
		}
	}
}
