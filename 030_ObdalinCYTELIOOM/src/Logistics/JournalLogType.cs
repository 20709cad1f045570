/*
 * Describes a journal type: audit and folder values, a code, an order and a name, three flags, a
 * category and a stock transaction type from the CYTELIO.OM namespace, and three decimal
 * coefficients. Each value sits in a private field behind a virtual property. Its setter passes
 * the field by ref, the key from the nested Names class and the value to SetProperty, which comes
 * from BaseOM. Of the classes in this folder, only this one also declares IHasCode, and it has a
 * Code string.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// Type of a logistics journal (category, stock transaction type and the coefficients it applies to stock and turnover).
	/// </summary>
	public class JournalLogType : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Fields
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _folder_Id;
		/// <summary>
		/// Code and Name start null; no setter trims them or checks that a code is unique.
		/// </summary>
		private string _code;
		private int _order;
		private string _name;
		/// <summary>
		/// IsWarehouseFrom and IsWarehouseTo are independent flags, so both, one or neither may be
		/// true; all three flags start false.
		/// </summary>
		private bool _isProspect;
		private bool _isWarehouseFrom;
		private bool _isWarehouseTo;
		/// <summary>
		/// These names are written as CYTELIO.OM.X from inside Obdalin.CYTELIO.OM.Logistics, so
		/// C#'s outward namespace search finds them; it reaches Obdalin.CYTELIO.OM unless a nearer
		/// namespace declares CYTELIO. When unset, each enum holds the value 0.
		/// </summary>
		private CYTELIO.OM.JournalLogTypeCategory _category;
		private CYTELIO.OM.StockTransactionType _stockTransactionType;
		/// <summary>
		/// The coefficients are decimals that start at 0, so a type whose coefficients were never
		/// set carries 0 for each; no setter limits them to a range or sign.
		/// </summary>
		private decimal _coefTurnOver;
		private decimal _coefStock;
		private decimal _coefStockFuture;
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
		public virtual string Code
		{
			get { return _code; }
			set { SetProperty<string>(ref _code, Names.Code, value); }
		}
		public virtual int Order
		{
			get { return _order; }
			set { SetProperty<int>(ref _order, Names.Order, value); }
		}
		public virtual string Name
		{
			get { return _name; }
			set { SetProperty<string>(ref _name, Names.Name, value); }
		}
		public virtual bool IsProspect
		{
			get { return _isProspect; }
			set { SetProperty<bool>(ref _isProspect, Names.IsProspect, value); }
		}
		public virtual bool IsWarehouseFrom
		{
			get { return _isWarehouseFrom; }
			set { SetProperty<bool>(ref _isWarehouseFrom, Names.IsWarehouseFrom, value); }
		}
		public virtual bool IsWarehouseTo
		{
			get { return _isWarehouseTo; }
			set { SetProperty<bool>(ref _isWarehouseTo, Names.IsWarehouseTo, value); }
		}
		public virtual CYTELIO.OM.JournalLogTypeCategory Category
		{
			get { return _category; }
			set { SetProperty<CYTELIO.OM.JournalLogTypeCategory>(ref _category, Names.Category, value); }
		}
		public virtual CYTELIO.OM.StockTransactionType StockTransactionType
		{
			get { return _stockTransactionType; }
			set { SetProperty<CYTELIO.OM.StockTransactionType>(ref _stockTransactionType, Names.StockTransactionType, value); }
		}
		public virtual decimal CoefTurnOver
		{
			get { return _coefTurnOver; }
			set { SetProperty<decimal>(ref _coefTurnOver, Names.CoefTurnOver, value); }
		}
		public virtual decimal CoefStock
		{
			get { return _coefStock; }
			set { SetProperty<decimal>(ref _coefStock, Names.CoefStock, value); }
		}
		public virtual decimal CoefStockFuture
		{
			get { return _coefStockFuture; }
			set { SetProperty<decimal>(ref _coefStockFuture, Names.CoefStockFuture, value); }
		}
		#endregion

		#region Names
		/// <summary>
		/// Keys must match the property names exactly; Names.Id is the one key here with no field
		/// or property in this class.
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
			public static string Code { get { return "Code"; } }
			public static string Order { get { return "Order"; } }
			public static string Name { get { return "Name"; } }
			public static string IsProspect { get { return "IsProspect"; } }
			public static string IsWarehouseFrom { get { return "IsWarehouseFrom"; } }
			public static string IsWarehouseTo { get { return "IsWarehouseTo"; } }
			public static string Category { get { return "Category"; } }
			public static string StockTransactionType { get { return "StockTransactionType"; } }
			public static string CoefTurnOver { get { return "CoefTurnOver"; } }
			public static string CoefStock { get { return "CoefStock"; } }
			public static string CoefStockFuture { get { return "CoefStockFuture"; } }
		}
		#endregion
	}
}
