/*
 * Holds one module line of a licence as private fields behind virtual properties. Each setter
 * calls SetProperty<T> with the type spelled out, the field by reference, the Names key and the
 * value. Licence_Id links the line to its licence. The Licence property reads through Bind with
 * that id and, when assigned, gives Set a callback that writes Licence_Id through its own setter.
 * Apart from those calls, the class holds no logic.
 */
namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// Module granted by a licence, with its count, validity and prices.
	/// </summary>
	public class LicenceModule : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{
		#region Fields
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		/// <summary>
		/// Guid.Empty on a new instance. The Licence getter passes this value, through Licence_Id,
		/// to Bind on every read.
		/// </summary>
		private System.Guid _licence_Id;
		private string _moduleCode;
		private string _moduleItemCode;
		/// <summary>
		/// A non-nullable int, so a new line starts with a count of 0 rather than null.
		/// </summary>
		private int _moduleCount;
		/// <summary>
		/// The four module dates are nullable and independent, so either end of each from/to pair
		/// may be null on its own.
		/// </summary>
		private System.Nullable<System.DateTime> _moduleDateFrom;
		private System.Nullable<System.DateTime> _moduleDateTo;
		private System.Nullable<System.DateTime> _moduleDateFreeFrom;
		private System.Nullable<System.DateTime> _moduleDateFreeTo;
		/// <summary>
		/// A flag only; no price in this class is computed from it or from the other values.
		/// </summary>
		private bool _isPriceFixed;
		/// <summary>
		/// The three prices are non-nullable decimals that start at 0, while DiscountRate is
		/// nullable. An unset price therefore reads 0, but an unset discount reads null.
		/// </summary>
		private decimal _modulePurchasePrice;
		private decimal _moduleUpdatePrice;
		private decimal _moduleRentingPrice;
		private string _checksum;
		/// <summary>
		/// A plain int starting at 0; nothing in this class keeps it unique among a licence's
		/// modules.
		/// </summary>
		private int _order;
		private System.Nullable<decimal> _discountRate;
		#endregion

		#region Properties
		/// <summary>
		/// Every column below shares this accessor shape, so the explicit type argument, the field
		/// and the Names key must all match the property.
		/// </summary>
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
		public virtual System.Guid Licence_Id
		{
			get { return _licence_Id; }
			set { SetProperty<System.Guid>(ref _licence_Id, Names.Licence_Id, value); }
		}
		public virtual string ModuleCode
		{
			get { return _moduleCode; }
			set { SetProperty<string>(ref _moduleCode, Names.ModuleCode, value); }
		}
		public virtual string ModuleItemCode
		{
			get { return _moduleItemCode; }
			set { SetProperty<string>(ref _moduleItemCode, Names.ModuleItemCode, value); }
		}
		public virtual int ModuleCount
		{
			get { return _moduleCount; }
			set { SetProperty<int>(ref _moduleCount, Names.ModuleCount, value); }
		}
		public virtual System.Nullable<System.DateTime> ModuleDateFrom
		{
			get { return _moduleDateFrom; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _moduleDateFrom, Names.ModuleDateFrom, value); }
		}
		public virtual System.Nullable<System.DateTime> ModuleDateTo
		{
			get { return _moduleDateTo; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _moduleDateTo, Names.ModuleDateTo, value); }
		}
		public virtual System.Nullable<System.DateTime> ModuleDateFreeFrom
		{
			get { return _moduleDateFreeFrom; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _moduleDateFreeFrom, Names.ModuleDateFreeFrom, value); }
		}
		public virtual System.Nullable<System.DateTime> ModuleDateFreeTo
		{
			get { return _moduleDateFreeTo; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _moduleDateFreeTo, Names.ModuleDateFreeTo, value); }
		}
		public virtual bool IsPriceFixed
		{
			get { return _isPriceFixed; }
			set { SetProperty<bool>(ref _isPriceFixed, Names.IsPriceFixed, value); }
		}
		public virtual decimal ModulePurchasePrice
		{
			get { return _modulePurchasePrice; }
			set { SetProperty<decimal>(ref _modulePurchasePrice, Names.ModulePurchasePrice, value); }
		}
		public virtual decimal ModuleUpdatePrice
		{
			get { return _moduleUpdatePrice; }
			set { SetProperty<decimal>(ref _moduleUpdatePrice, Names.ModuleUpdatePrice, value); }
		}
		public virtual decimal ModuleRentingPrice
		{
			get { return _moduleRentingPrice; }
			set { SetProperty<decimal>(ref _moduleRentingPrice, Names.ModuleRentingPrice, value); }
		}
		public virtual string Checksum
		{
			get { return _checksum; }
			set { SetProperty<string>(ref _checksum, Names.Checksum, value); }
		}
		public virtual int Order
		{
			get { return _order; }
			set { SetProperty<int>(ref _order, Names.Order, value); }
		}
		public virtual System.Nullable<decimal> DiscountRate
		{
			get { return _discountRate; }
			set { SetProperty<System.Nullable<decimal>>(ref _discountRate, Names.DiscountRate, value); }
		}
		#endregion

		#region Related
		/// <summary>
		/// Cache for the Licence property. It is null on a new instance and is passed by reference
		/// so Bind and Set can store into it.
		/// </summary>
		private Licence _licence;
		/// <summary>
		/// The attribute strings name the property, its id column Licence_Id and the type, so they
		/// must change whenever those names change.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
		public Licence Licence
		{
			// Each read uses the current Licence_Id, so a changed id reaches Bind on the next
			// access.
			get { return Bind(ref _licence, Licence_Id); }
			// The callback assigns Licence_Id through its property, so the id change goes through
			// SetProperty. Unlike the column properties, this one is not virtual.
			set { Set(ref _licence, value, p => Licence_Id = p); }
		}
		#endregion

		#region Names
		/// <summary>
		/// These are static properties that return literals equal to the property names, not
		/// constants, so they cannot be used in attribute arguments or case labels.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Licence_Id { get { return "Licence_Id"; } }
			public static string ModuleCode { get { return "ModuleCode"; } }
			public static string ModuleItemCode { get { return "ModuleItemCode"; } }
			public static string ModuleCount { get { return "ModuleCount"; } }
			public static string ModuleDateFrom { get { return "ModuleDateFrom"; } }
			public static string ModuleDateTo { get { return "ModuleDateTo"; } }
			public static string ModuleDateFreeFrom { get { return "ModuleDateFreeFrom"; } }
			public static string ModuleDateFreeTo { get { return "ModuleDateFreeTo"; } }
			public static string IsPriceFixed { get { return "IsPriceFixed"; } }
			public static string ModulePurchasePrice { get { return "ModulePurchasePrice"; } }
			public static string ModuleUpdatePrice { get { return "ModuleUpdatePrice"; } }
			public static string ModuleRentingPrice { get { return "ModuleRentingPrice"; } }
			public static string Checksum { get { return "Checksum"; } }
			public static string Order { get { return "Order"; } }
			public static string DiscountRate { get { return "DiscountRate"; } }
		}
		#endregion
	}
}
