/*
 * Holds one price or discount line for a customer and an item: a quantity range, a normal unit
 * price, retail price and discount rate, and a separate promotional set with its own validity
 * dates. Getters return fields directly, and setters go through SetProperty with the matching
 * Names string. The class computes nothing. It derives no net price from a price and a rate, does
 * not choose between normal and promotional values, and does not check ranges or dates.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// Price or discount of an item for one customer, by quantity range, with an optional promotion period.
	/// </summary>
	public class CustomerPriceDiscount : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Fields
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _folder_Id;
		/// <summary>
		/// Customer_Id and Item_Id are non-nullable Guids, so an unlinked row reads as Guid.Empty
		/// rather than null.
		/// </summary>
		private System.Guid _customer_Id;
		private System.Guid _item_Id;
		/// <summary>
		/// QuantityFrom and QuantityTo are nullable decimals, and either end may be left open as
		/// null. Nothing here checks that From &lt;= To or that rows for the same customer and item
		/// do not overlap.
		/// </summary>
		private System.Nullable<decimal> _quantityFrom;
		private System.Nullable<decimal> _quantityTo;
		/// <summary>
		/// UnitPrice, RetailPrice and DiscountRate are independent. If UnitPrice is 10 and
		/// DiscountRate is 5, both are kept exactly as given, and no discounted value is stored or
		/// returned by this class.
		/// </summary>
		private System.Nullable<decimal> _unitPrice;
		private System.Nullable<decimal> _retailPrice;
		private System.Nullable<decimal> _discountRate;
		/// <summary>
		/// The promo period is a nullable pair. Either end may be null, and nothing here checks the
		/// dates against each other or against the current date.
		/// </summary>
		private System.Nullable<System.DateTime> _promoValidFrom;
		private System.Nullable<System.DateTime> _promoValidTo;
		/// <summary>
		/// The promo values mirror the normal discount rate, retail price and unit price. Setting
		/// them leaves the normal values unchanged, and the reverse holds too.
		/// </summary>
		private System.Nullable<decimal> _promoDiscountRate;
		private System.Nullable<decimal> _promoRetailPrice;
		private System.Nullable<decimal> _promoUnitPrice;
		/// <summary>
		/// IsStandardDiscount is a plain bool that defaults to false. It does not change any price
		/// field.
		/// </summary>
		private bool _isStandardDiscount;
		#endregion

		#region Properties
		public virtual int Version
		{
			get { return _version; }
			set { SetProperty<int>(ref _version, Names.Version, value); }
		}
		public virtual System.Nullable<System.DateTime> Modified
		{
			get { return _modified; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _modified, Names.Modified, value); }
		}
		public virtual System.Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty<System.Guid>(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual System.Nullable<System.DateTime> Created
		{
			get { return _created; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _created, Names.Created, value); }
		}
		public virtual System.Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty<System.Guid>(ref _createdBy, Names.CreatedBy, value); }
		}
		public virtual System.Guid Folder_Id
		{
			get { return _folder_Id; }
			set { SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value); }
		}
		public virtual System.Guid Customer_Id
		{
			get { return _customer_Id; }
			set { SetProperty<System.Guid>(ref _customer_Id, Names.Customer_Id, value); }
		}
		public virtual System.Guid Item_Id
		{
			get { return _item_Id; }
			set { SetProperty<System.Guid>(ref _item_Id, Names.Item_Id, value); }
		}
		public virtual System.Nullable<decimal> QuantityFrom
		{
			get { return _quantityFrom; }
			set { SetProperty<System.Nullable<decimal>>(ref _quantityFrom, Names.QuantityFrom, value); }
		}
		public virtual System.Nullable<decimal> QuantityTo
		{
			get { return _quantityTo; }
			set { SetProperty<System.Nullable<decimal>>(ref _quantityTo, Names.QuantityTo, value); }
		}
		public virtual System.Nullable<decimal> UnitPrice
		{
			get { return _unitPrice; }
			set { SetProperty<System.Nullable<decimal>>(ref _unitPrice, Names.UnitPrice, value); }
		}
		public virtual System.Nullable<decimal> RetailPrice
		{
			get { return _retailPrice; }
			set { SetProperty<System.Nullable<decimal>>(ref _retailPrice, Names.RetailPrice, value); }
		}
		public virtual System.Nullable<decimal> DiscountRate
		{
			get { return _discountRate; }
			set { SetProperty<System.Nullable<decimal>>(ref _discountRate, Names.DiscountRate, value); }
		}
		public virtual System.Nullable<System.DateTime> PromoValidFrom
		{
			get { return _promoValidFrom; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _promoValidFrom, Names.PromoValidFrom, value); }
		}
		public virtual System.Nullable<System.DateTime> PromoValidTo
		{
			get { return _promoValidTo; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _promoValidTo, Names.PromoValidTo, value); }
		}
		public virtual System.Nullable<decimal> PromoDiscountRate
		{
			get { return _promoDiscountRate; }
			set { SetProperty<System.Nullable<decimal>>(ref _promoDiscountRate, Names.PromoDiscountRate, value); }
		}
		public virtual System.Nullable<decimal> PromoRetailPrice
		{
			get { return _promoRetailPrice; }
			set { SetProperty<System.Nullable<decimal>>(ref _promoRetailPrice, Names.PromoRetailPrice, value); }
		}
		public virtual System.Nullable<decimal> PromoUnitPrice
		{
			get { return _promoUnitPrice; }
			set { SetProperty<System.Nullable<decimal>>(ref _promoUnitPrice, Names.PromoUnitPrice, value); }
		}
		public virtual bool IsStandardDiscount
		{
			get { return _isStandardDiscount; }
			set { SetProperty<bool>(ref _isStandardDiscount, Names.IsStandardDiscount, value); }
		}
		#endregion

		#region Names
		/// <summary>
		/// Each string equals its property's name, and the setters pass these strings instead of
		/// literals. Id refers to the inherited identifier.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string Customer_Id { get { return "Customer_Id"; } }
			public static string Item_Id { get { return "Item_Id"; } }
			public static string QuantityFrom { get { return "QuantityFrom"; } }
			public static string QuantityTo { get { return "QuantityTo"; } }
			public static string UnitPrice { get { return "UnitPrice"; } }
			public static string RetailPrice { get { return "RetailPrice"; } }
			public static string DiscountRate { get { return "DiscountRate"; } }
			public static string PromoValidFrom { get { return "PromoValidFrom"; } }
			public static string PromoValidTo { get { return "PromoValidTo"; } }
			public static string PromoDiscountRate { get { return "PromoDiscountRate"; } }
			public static string PromoRetailPrice { get { return "PromoRetailPrice"; } }
			public static string PromoUnitPrice { get { return "PromoUnitPrice"; } }
			public static string IsStandardDiscount { get { return "IsStandardDiscount"; } }
		}
		#endregion
	}
}
