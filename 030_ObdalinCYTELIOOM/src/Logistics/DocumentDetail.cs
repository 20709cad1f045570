/*
 * Stores one detail line of a document: its audit and folder values, Guid links to a header, a
 * row, two ledger transactions and an item unit, plus a row number, quantities, amounts and three
 * flags. Every value lives in a private field behind a virtual property. Each setter sends the
 * field by ref, its key from the nested Names class and the value to SetProperty from BaseOM.
 * Names returns strings equal to the property names, so adding a column means adding a field, a
 * property and a key together.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// Detail line of a document: quantity and amounts of one document row, linked to its header, row and ledger transactions.
	/// </summary>
	public class DocumentDetail : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Fields
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _folder_Id;
		/// <summary>
		/// DocumentHeader_Id and DocumentRow_Id are separate Guid values that both read Guid.Empty
		/// until set; nothing in this class checks that the row belongs to the header.
		/// </summary>
		private System.Guid _documentHeader_Id;
		private System.Guid _documentRow_Id;
		/// <summary>
		/// RowNumber is a plain int, so an unset line reads 0. Format and CompositionLevel below
		/// are nullable and read null until set, so only they can keep "no value" apart from 0.
		/// </summary>
		private int _rowNumber;
		private System.Nullable<int> _format;
		/// <summary>
		/// The four decimal values start at 0; no setter here rejects negative figures or relates
		/// Quantity to NextTotalQuantity, or Amount to CostAmount.
		/// </summary>
		private decimal _quantity;
		private decimal _nextTotalQuantity;
		private decimal _amount;
		private decimal _costAmount;
		/// <summary>
		/// The three flags default to false, and nothing here stops more than one of them being
		/// true at once.
		/// </summary>
		private bool _isClosed;
		private bool _isFreeItem;
		private bool _isGlobalDiscountItem;
		/// <summary>
		/// The two ledger transaction links are independent; GLTrans2_Id has its own field,
		/// property and key, so each link must be set on its own.
		/// </summary>
		private System.Guid _gLTrans_Id;
		private System.Guid _gLTrans2_Id;
		private System.Nullable<int> _compositionLevel;
		private System.Guid _itemUnit_Id;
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
		public virtual System.Guid DocumentHeader_Id
		{
			get { return _documentHeader_Id; }
			set { SetProperty<System.Guid>(ref _documentHeader_Id, Names.DocumentHeader_Id, value); }
		}
		public virtual System.Guid DocumentRow_Id
		{
			get { return _documentRow_Id; }
			set { SetProperty<System.Guid>(ref _documentRow_Id, Names.DocumentRow_Id, value); }
		}
		public virtual int RowNumber
		{
			get { return _rowNumber; }
			set { SetProperty<int>(ref _rowNumber, Names.RowNumber, value); }
		}
		public virtual System.Nullable<int> Format
		{
			get { return _format; }
			set { SetProperty<System.Nullable<int>>(ref _format, Names.Format, value); }
		}
		/// <summary>
		/// Quantity is stored exactly as given: decimal keeps a value such as 2.5 without the
		/// binary rounding a double would bring.
		/// </summary>
		public virtual decimal Quantity
		{
			get { return _quantity; }
			set { SetProperty<decimal>(ref _quantity, Names.Quantity, value); }
		}
		public virtual decimal NextTotalQuantity
		{
			get { return _nextTotalQuantity; }
			set { SetProperty<decimal>(ref _nextTotalQuantity, Names.NextTotalQuantity, value); }
		}
		public virtual decimal Amount
		{
			get { return _amount; }
			set { SetProperty<decimal>(ref _amount, Names.Amount, value); }
		}
		public virtual decimal CostAmount
		{
			get { return _costAmount; }
			set { SetProperty<decimal>(ref _costAmount, Names.CostAmount, value); }
		}
		public virtual bool IsClosed
		{
			get { return _isClosed; }
			set { SetProperty<bool>(ref _isClosed, Names.IsClosed, value); }
		}
		public virtual bool IsFreeItem
		{
			get { return _isFreeItem; }
			set { SetProperty<bool>(ref _isFreeItem, Names.IsFreeItem, value); }
		}
		public virtual bool IsGlobalDiscountItem
		{
			get { return _isGlobalDiscountItem; }
			set { SetProperty<bool>(ref _isGlobalDiscountItem, Names.IsGlobalDiscountItem, value); }
		}
		public virtual System.Guid GLTrans_Id
		{
			get { return _gLTrans_Id; }
			set { SetProperty<System.Guid>(ref _gLTrans_Id, Names.GLTrans_Id, value); }
		}
		public virtual System.Guid GLTrans2_Id
		{
			get { return _gLTrans2_Id; }
			set { SetProperty<System.Guid>(ref _gLTrans2_Id, Names.GLTrans2_Id, value); }
		}
		public virtual System.Nullable<int> CompositionLevel
		{
			get { return _compositionLevel; }
			set { SetProperty<System.Nullable<int>>(ref _compositionLevel, Names.CompositionLevel, value); }
		}
		public virtual System.Guid ItemUnit_Id
		{
			get { return _itemUnit_Id; }
			set { SetProperty<System.Guid>(ref _itemUnit_Id, Names.ItemUnit_Id, value); }
		}
		#endregion

		#region Names
		/// <summary>
		/// Names.Id is the only key here with no field or property in this class; a new property's
		/// key must be spelled like the property.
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
			public static string DocumentHeader_Id { get { return "DocumentHeader_Id"; } }
			public static string DocumentRow_Id { get { return "DocumentRow_Id"; } }
			public static string RowNumber { get { return "RowNumber"; } }
			public static string Format { get { return "Format"; } }
			public static string Quantity { get { return "Quantity"; } }
			public static string NextTotalQuantity { get { return "NextTotalQuantity"; } }
			public static string Amount { get { return "Amount"; } }
			public static string CostAmount { get { return "CostAmount"; } }
			public static string IsClosed { get { return "IsClosed"; } }
			public static string IsFreeItem { get { return "IsFreeItem"; } }
			public static string IsGlobalDiscountItem { get { return "IsGlobalDiscountItem"; } }
			public static string GLTrans_Id { get { return "GLTrans_Id"; } }
			public static string GLTrans2_Id { get { return "GLTrans2_Id"; } }
			public static string CompositionLevel { get { return "CompositionLevel"; } }
			public static string ItemUnit_Id { get { return "ItemUnit_Id"; } }
		}
		#endregion
	}
}
