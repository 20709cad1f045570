/*
 * Reservation header entity that ties an item from the Logistics namespace to a validity window of
 * dates and times, plus optional minimum and maximum counts. Column setters route through
 * SetProperty with Names keys. The Item navigation property is read from Item_Id through Bind and
 * written back through Set. MandatoryField requires the key and the four window bounds, and
 * CloneObject copies the columns. GetSubCodes asks GetSubCode for the item's Code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.OM
{
	public partial class ReservationHeader : BaseOM, IHasId, IVersionOM, IAuditLog
	{
        #region Structuring
        /// <summary>
        /// Each getter returns its property's name; Item names the navigation property rather than
        /// a column.
        /// </summary>
        public class Names
        {
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Item_Id { get { return "Item_Id"; } }
			public static string ValidFromDate { get { return "ValidFromDate"; } }
			public static string ValidToDate { get { return "ValidToDate"; } }
			public static string ValidFromTime { get { return "ValidFromTime"; } }
			public static string ValidToTime { get { return "ValidToTime"; } }
			public static string MinCount { get { return "MinCount"; } }
			public static string MaxCount { get { return "MaxCount"; } }
			public static string Item { get { return "Item"; } }
        }
        #endregion

        #region Private variables
        private int _version;
		private System.DateTime? _modified;
		private System.Guid _modifiedBy;
		private System.DateTime? _created;
		private System.Guid _createdBy;
		private System.Guid _item_Id;
		/// <summary>
		/// The window's dates and times are non-nullable, so an unset bound reads as
		/// DateTime.MinValue or TimeSpan.Zero rather than null.
		/// </summary>
		private System.DateTime _validFromDate;
		private System.DateTime _validToDate;
		private System.TimeSpan _validFromTime;
		private System.TimeSpan _validToTime;
		/// <summary>
		/// MinCount and MaxCount are nullable and are not listed in MandatoryField, so either can
		/// stay unset.
		/// </summary>
		private int? _minCount;
		private int? _maxCount;
		/// <summary>
		/// Holds the related item, passed by ref to Bind and Set.
		/// </summary>
		private Obdalin.CYTELIO.OM.Logistics.Item _item;
        #endregion

        #region Columns Mapping
		/// <summary>
		/// Every column setter routes through SetProperty with its Names key instead of assigning
		/// the field.
		/// </summary>
		public virtual int Version
		{
			get { return _version; }
			set { SetProperty(ref _version, Names.Version, value); }
		}
		public virtual System.DateTime? Modified
		{
			get { return _modified; }
			set { SetProperty(ref _modified, Names.Modified, value); }
		}
		public virtual System.Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual System.DateTime? Created
		{
			get { return _created; }
			set { SetProperty(ref _created, Names.Created, value); }
		}
		public virtual System.Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
		}
		public virtual System.Guid Item_Id
		{
			get { return _item_Id; }
			set { SetProperty(ref _item_Id, Names.Item_Id, value); }
		}
		/// <summary>
		/// Dates and times are separate properties, and this class neither combines them nor
		/// compares a From value with its To value or MinCount with MaxCount.
		/// </summary>
		public virtual System.DateTime ValidFromDate
		{
			get { return _validFromDate; }
			set { SetProperty(ref _validFromDate, Names.ValidFromDate, value); }
		}
		public virtual System.DateTime ValidToDate
		{
			get { return _validToDate; }
			set { SetProperty(ref _validToDate, Names.ValidToDate, value); }
		}
		public virtual System.TimeSpan ValidFromTime
		{
			get { return _validFromTime; }
			set { SetProperty(ref _validFromTime, Names.ValidFromTime, value); }
		}
		public virtual System.TimeSpan ValidToTime
		{
			get { return _validToTime; }
			set { SetProperty(ref _validToTime, Names.ValidToTime, value); }
		}
		public virtual int? MinCount
		{
			get { return _minCount; }
			set { SetProperty(ref _minCount, Names.MinCount, value); }
		}
		public virtual int? MaxCount
		{
			get { return _maxCount; }
			set { SetProperty(ref _maxCount, Names.MaxCount, value); }
		}
        #endregion

        #region All mandatory fields
		/// <summary>
		/// A new list is built on every read. Item_Id is labelled by the Item navigation name,
		/// while the four window bounds carry empty labels.
		/// </summary>
		[ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
					new MandatoryField(nameof(Item_Id), typeof(System.Guid), Names.Item),
					new MandatoryField(nameof(ValidFromDate), typeof(System.DateTime), ""),
					new MandatoryField(nameof(ValidToDate), typeof(System.DateTime), ""),
					new MandatoryField(nameof(ValidFromTime), typeof(System.TimeSpan), ""),
					new MandatoryField(nameof(ValidToTime), typeof(System.TimeSpan), "")
                };
            }
        }
        #endregion

        #region Relationship mapping
		/// <summary>
		/// DbIgnore and MetaInfo pair this property with the Item_Id column. Bind gets _item by ref
		/// and the current key, and the lambda lets Set write a new key through the Item_Id setter.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = nameof(Item), ColumnId = nameof(Item_Id), PropertyType = "Item")]
		public Obdalin.CYTELIO.OM.Logistics.Item Item 
		{ 
			get
			{
				return Bind(ref _item, Item_Id);
			}
			set
			{
				Set(ref _item, value, p => Item_Id = p);
			}
		}
        #endregion

        #region Constructors
        public ReservationHeader() 
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Copies Id and every column value but not _item, so reading Item on the copy goes to Bind
        /// with the copied Item_Id.
        /// </summary>
        public ReservationHeader CloneObject()
        {
			return new ReservationHeader()
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Item_Id = Item_Id,
				ValidFromDate = ValidFromDate,
				ValidToDate = ValidToDate,
				ValidFromTime = ValidFromTime,
				ValidToTime = ValidToTime,
				MinCount = MinCount,
				MaxCount = MaxCount
			};
        }

        /// <summary>
        /// Single lookup: follow Item_Id to the Logistics Item with the matching Id and return its
        /// Code field under the name "Item". GetSubCode&lt;ReservationHeader&gt; receives this list
        /// with the header's Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
			var subCodes = new List<SubPropertyInfo>();
			var subCode = new SubPropertyInfo();
			subCode.FieldReturn = Obdalin.CYTELIO.OM.Logistics.Item.Names.Code;
			subCode.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Logistics.Item);
			subCode.PropertyReferenceFrom = Names.Item_Id;
			subCode.PropertyReferenceTo = "Id";
			subCode.PropertyName = "Item";
			subCodes.Add(subCode);
            return GetSubCode<ReservationHeader>(Id, subCodes);
		}
        #endregion
    }
}
