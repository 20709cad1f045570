/*
 * Holds one line of a debit note as a change-tracked object whose scalar setters all go through
 * the base SetProperty together with the property's name. Related rows are held as Guid keys; each
 * DbIgnore navigation property resolves its key with Bind, and its setter rewrites the key through
 * a callback passed to Set. The line belongs to a DebitNoteHeader through DebitNoteHeader_Id, the
 * column that the header's Details list and mapping both use. MandatoryField lists what must be
 * filled, CloneObject copies the scalar state, GetSubCodes fetches the dealer VAT row's Code, and
 * Names supplies property-name strings.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// Detail of a debit note
	/// </summary>
	public class DebitNoteDetail : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{
		/// <summary>
		/// Every backing field in this class is written only through SetProperty, which also
		/// receives the property name; assigning a field directly would skip that call.
		/// </summary>
		private int _version;
		public virtual int Version 
		{ 
			get
			{
				return _version;
			}
			set
			{
				SetProperty(ref _version, nameof(Version), value);
			}
		}
		
		/// <summary>
		/// Modified and Created are nullable, so a row can carry no timestamp, while ModifiedBy and
		/// CreatedBy are plain Guids that default to Guid.Empty when unset.
		/// </summary>
		private DateTime? _modified;
		public virtual DateTime? Modified 
		{ 
			get
			{
				return _modified;
			}
			set
			{
				SetProperty(ref _modified, nameof(Modified), value);
			}
		}
		
		private Guid _modifiedBy;
		public virtual Guid ModifiedBy 
		{ 
			get
			{
				return _modifiedBy;
			}
			set
			{
				SetProperty(ref _modifiedBy, nameof(ModifiedBy), value);
			}
		}
		
		private DateTime? _created;
		public virtual DateTime? Created 
		{ 
			get
			{
				return _created;
			}
			set
			{
				SetProperty(ref _created, nameof(Created), value);
			}
		}
		
		private Guid _createdBy;
		public virtual Guid CreatedBy 
		{ 
			get
			{
				return _createdBy;
			}
			set
			{
				SetProperty(ref _createdBy, nameof(CreatedBy), value);
			}
		}
		
		/// <summary>
		/// Key of the owning header, listed as mandatory; DebitNoteHeader.Details loads detail rows
		/// by this column, and assigning the DebitNoteHeader property writes it through a callback.
		/// </summary>
		private Guid _debitNoteHeader_Id;
		public virtual Guid DebitNoteHeader_Id 
		{ 
			get
			{
				return _debitNoteHeader_Id;
			}
			set
			{
				SetProperty(ref _debitNoteHeader_Id, nameof(DebitNoteHeader_Id), value);
			}
		}
		
		/// <summary>
		/// Key of another DebitNoteDetail, resolved by ChildDebitNoteDetail, so one row can point
		/// at a second row of the same type; it is not among the mandatory fields.
		/// </summary>
		private Guid _debitNoteDetail_Id;
		public virtual Guid DebitNoteDetail_Id 
		{ 
			get
			{
				return _debitNoteDetail_Id;
			}
			set
			{
				SetProperty(ref _debitNoteDetail_Id, nameof(DebitNoteDetail_Id), value);
			}
		}
		
		/// <summary>
		/// RowNumber and ItemCode are mandatory; nothing here checks that RowNumber is unique
		/// within a header.
		/// </summary>
		private int _rowNumber;
		public virtual int RowNumber 
		{ 
			get
			{
				return _rowNumber;
			}
			set
			{
				SetProperty(ref _rowNumber, nameof(RowNumber), value);
			}
		}
		
		private string _itemCode;
		public virtual string ItemCode 
		{ 
			get
			{
				return _itemCode;
			}
			set
			{
				SetProperty(ref _itemCode, nameof(ItemCode), value);
			}
		}
		
		/// <summary>
		/// Quantity and UnitPrice are stored as given; this class does not derive either amount
		/// from them or from the discount rates.
		/// </summary>
		private decimal _quantity;
		public virtual decimal Quantity 
		{ 
			get
			{
				return _quantity;
			}
			set
			{
				SetProperty(ref _quantity, nameof(Quantity), value);
			}
		}
		
		private decimal _unitPrice;
		public virtual decimal UnitPrice 
		{ 
			get
			{
				return _unitPrice;
			}
			set
			{
				SetProperty(ref _unitPrice, nameof(UnitPrice), value);
			}
		}
		
		/// <summary>
		/// Mandatory key of the customer VAT row; unlike the dealer key, no navigation property in
		/// this class resolves it.
		/// </summary>
		private Guid _customerDebitNoteVat_Id;
		public virtual Guid CustomerDebitNoteVat_Id 
		{ 
			get
			{
				return _customerDebitNoteVat_Id;
			}
			set
			{
				SetProperty(ref _customerDebitNoteVat_Id, nameof(CustomerDebitNoteVat_Id), value);
			}
		}
		
		private decimal _customerDiscountRate;
		public virtual decimal CustomerDiscountRate 
		{ 
			get
			{
				return _customerDiscountRate;
			}
			set
			{
				SetProperty(ref _customerDiscountRate, nameof(CustomerDiscountRate), value);
			}
		}
		
		/// <summary>
		/// CustomerAmount is nullable and may stay unset, whereas DealerAmount is a plain decimal
		/// that defaults to 0.
		/// </summary>
		private decimal? _customerAmount;
		public virtual decimal? CustomerAmount 
		{ 
			get
			{
				return _customerAmount;
			}
			set
			{
				SetProperty(ref _customerAmount, nameof(CustomerAmount), value);
			}
		}
		
		private Guid _dealerDebitNoteVat_Id;
		public virtual Guid DealerDebitNoteVat_Id 
		{ 
			get
			{
				return _dealerDebitNoteVat_Id;
			}
			set
			{
				SetProperty(ref _dealerDebitNoteVat_Id, nameof(DealerDebitNoteVat_Id), value);
			}
		}
		
		private decimal _dealerDiscountRate;
		public virtual decimal DealerDiscountRate 
		{ 
			get
			{
				return _dealerDiscountRate;
			}
			set
			{
				SetProperty(ref _dealerDiscountRate, nameof(DealerDiscountRate), value);
			}
		}
		
		private decimal _dealerAmount;
		public virtual decimal DealerAmount 
		{ 
			get
			{
				return _dealerAmount;
			}
			set
			{
				SetProperty(ref _dealerAmount, nameof(DealerAmount), value);
			}
		}
		
		/// <summary>
		/// Navigation to the owning header; DbIgnore keeps the object itself out of storage, and
		/// only DebitNoteHeader_Id holds the link.
		/// </summary>
		private DebitNoteHeader _debitNoteHeader;
		[DbIgnore]
		[MetaInfo(PropertyName = "DebitNoteHeader", ColumnId = "DebitNoteHeader_Id", PropertyType = "DebitNoteHeader")]
		public DebitNoteHeader DebitNoteHeader 
		{
			get
			{
				// Bind is given the current DebitNoteHeader_Id together with the cached field to
				// resolve the header from that key.
				return Bind(ref _debitNoteHeader, DebitNoteHeader_Id);
			}
			set
			{
				// The callback writes the Guid that Set hands it into DebitNoteHeader_Id, so
				// assigning the object also updates the key that gets stored.
				Set(ref _debitNoteHeader, value, p => DebitNoteHeader_Id = p);
			}
		}
		
		/// <summary>
		/// Self-reference resolved through DebitNoteDetail_Id in the same Bind and Set pattern.
		/// </summary>
		private DebitNoteDetail _childDebitNoteDetail;
		[DbIgnore]
		[MetaInfo(PropertyName = "ChildDebitNoteDetail", ColumnId = "DebitNoteDetail_Id", PropertyType = "DebitNoteDetail")]
		public DebitNoteDetail ChildDebitNoteDetail 
		{
			get
			{
				return Bind(ref _childDebitNoteDetail, DebitNoteDetail_Id);
			}
			set
			{
				Set(ref _childDebitNoteDetail, value, p => DebitNoteDetail_Id = p);
			}
		}




		/// <summary>
		/// Navigation to the dealer VAT row, keyed by DealerDebitNoteVat_Id; GetSubCodes reads its
		/// Code through the same key.
		/// </summary>
		private DebitNoteVat _dealerDebitNoteVat;

		[DbIgnore]
		[MetaInfo(PropertyName = "DealerDebitNoteVat", ColumnId = "DealerDebitNoteVat_Id", PropertyType = "DebitNoteVat")]
		public DebitNoteVat DealerDebitNoteVat
		{
			get
			{
				return  Bind(ref _dealerDebitNoteVat, DealerDebitNoteVat_Id);
			}
			set
			{
				Set(ref _dealerDebitNoteVat, value, p => DealerDebitNoteVat_Id = p);
			}
		}

		/// <summary>
		/// A new list is built on every read and excluded from serialization. Each entry gives a
		/// property name, its type, and the related property name where there is one, or an empty
		/// string for plain values.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>()
				{
new MandatoryField(nameof(DebitNoteHeader_Id), typeof(Guid), nameof(DebitNoteHeader)),
new MandatoryField(nameof(RowNumber), typeof(int), string.Empty),
new MandatoryField(nameof(ItemCode), typeof(string), string.Empty),
new MandatoryField(nameof(CustomerDebitNoteVat_Id), typeof(Guid), "CustomerDebitNoteVat"),
new MandatoryField(nameof(DealerDebitNoteVat_Id), typeof(Guid), nameof(DealerDebitNoteVat))
				};
			}
		}

		/// <summary>
		/// Copies Id, the audit fields and every scalar through the setters, but not the cached
		/// navigation objects; the copy keeps the same Id, so it stands for the same row and
		/// resolves its relations again from the copied keys.
		/// </summary>
		public DebitNoteDetail CloneObject()
		{
			return new DebitNoteDetail() { Id = Id, Version = Version ,Modified = Modified	,ModifiedBy = ModifiedBy	,Created = Created	,CreatedBy = CreatedBy	,DebitNoteHeader_Id = DebitNoteHeader_Id	,DebitNoteDetail_Id = DebitNoteDetail_Id	,RowNumber = RowNumber	,ItemCode = ItemCode	,Quantity = Quantity	,UnitPrice = UnitPrice	,CustomerDebitNoteVat_Id = CustomerDebitNoteVat_Id	,CustomerDiscountRate = CustomerDiscountRate	,CustomerAmount = CustomerAmount	,DealerDebitNoteVat_Id = DealerDebitNoteVat_Id	,DealerDiscountRate = DealerDiscountRate	,DealerAmount = DealerAmount	};
		}

		/// <summary>
		/// Describes each related code to look up and hands the list, together with this row's Id,
		/// to the base GetSubCode, which builds the returned dictionary.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			var subProperties = new List<SubPropertyInfo>();

			#region DealerDebitNoteVat
			// The DealerDebitNoteVat_Id of this row is followed to DebitNoteVat.Id and that row's
			// Code field is returned under the name DealerDebitNoteVat; the header and customer
			// VAT relations are not listed here.
			var p_DealerDebitNoteVat = new SubPropertyInfo();
			p_DealerDebitNoteVat.FieldReturn = global::Obdalin.CYTELIO.OM.Global.DebitNoteVat.Names.Code;
			p_DealerDebitNoteVat.ObjectPropertyType = typeof(global::Obdalin.CYTELIO.OM.Global.DebitNoteVat);
			p_DealerDebitNoteVat.PropertyReferenceFrom = global::Obdalin.CYTELIO.OM.Global.DebitNoteDetail.Names.DealerDebitNoteVat_Id;
			p_DealerDebitNoteVat.PropertyReferenceTo = "Id";
			p_DealerDebitNoteVat.PropertyName = "DealerDebitNoteVat";
			subProperties.Add(p_DealerDebitNoteVat);
			#endregion

			return GetSubCode<DebitNoteDetail>(Id, subProperties);
		}

		/// <summary>
		/// Hides the base Names class; each static property returns its member's name as a string,
		/// and the header's Details getter reads DebitNoteHeader_Id from here.
		/// </summary>
		public new class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string DebitNoteHeader_Id { get { return "DebitNoteHeader_Id"; } }
			public static string DebitNoteDetail_Id { get { return "DebitNoteDetail_Id"; } }
			public static string RowNumber { get { return "RowNumber"; } }
			public static string ItemCode { get { return "ItemCode"; } }
			public static string Quantity { get { return "Quantity"; } }
			public static string UnitPrice { get { return "UnitPrice"; } }
			public static string CustomerDebitNoteVat_Id { get { return "CustomerDebitNoteVat_Id"; } }
			public static string CustomerDiscountRate { get { return "CustomerDiscountRate"; } }
			public static string CustomerAmount { get { return "CustomerAmount"; } }
			public static string DealerDebitNoteVat_Id { get { return "DealerDebitNoteVat_Id"; } }
			public static string DealerDiscountRate { get { return "DealerDiscountRate"; } }
			public static string DealerAmount { get { return "DealerAmount"; } }
			public static string DebitNoteHeader { get { return "DebitNoteHeader"; } }
			public static string DebitNoteDetail { get { return "DebitNoteDetail"; } }
			public static string DealerDebitNoteVat { get { return "DealerDebitNoteVat"; } }
		}
	}
}
