/*
 * Holds one availability record for a logistics item: a date range, a time-of-day range, optional
 * minimum and maximum counts, and version and audit values. Each property setter passes its
 * backing field, the matching key from the nested Names class and the new value to the inherited
 * SetProperty, so property names are spelled in one place. The Item property links the record to
 * an Item through Item_Id, reading via Bind and writing via Set. GetSubCodes describes that same
 * link so the base class can look up the item's Code. MandatoryField lists the item key and the
 * four date and time bounds as required, and CloneObject copies the stored values into a new
 * instance.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Class : AvailabilityHeader
    /// 
    /// </summary>
    public class AvailabilityHeader : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Private Members
        /// <summary>
        /// Version and audit values, the same set kept by CashDetail and CashHeader; inside this
        /// class they are written only through their property setters.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        /// <summary>
        /// Foreign key of the linked Item: the Item getter reads it, and the Item setter writes it
        /// back through the Item_Id setter.
        /// </summary>
        private Guid _item_Id;
        private DateTime _validFromDate;
        private DateTime _validToDate;
        /// <summary>
        /// Time-of-day bounds are held apart from the date bounds as TimeSpan values; no ordering
        /// between from and to is enforced here, so callers must keep it.
        /// </summary>
        private TimeSpan _validFromTime;
        private TimeSpan _validToTime;
        /// <summary>
        /// Null means no bound was given; unlike the date and time bounds, these two are nullable
        /// and are not listed in MandatoryField.
        /// </summary>
        private int? _minCount;
        private int? _maxCount;
        #endregion
        #region All Column names

        /// <summary>
        /// Internal names of all properties
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Each getter returns the literal property name, giving setters, MandatoryField and
            /// GetSubCodes one shared spelling; the Item entry names the navigation property rather
            /// than a stored column.
            /// </summary>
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
        #region Constructors
        public AvailabilityHeader()
        {

        }
        #endregion;
        #region Public Properties

        /// <summary>
        /// Version
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            // Writes through SetProperty with the Names key instead of assigning the field
            // directly, the call shape every setter below repeats.
            set { SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary>
        /// Modified
        /// </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }
        /// <summary>
        /// ModifiedBy
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        /// <summary>
        /// Created
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }
        /// <summary>
        /// CreatedBy
        /// </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        /// <summary>
        /// Item_Id
        /// </summary>
        public virtual Guid Item_Id
        {
            get { return _item_Id; }
            set { SetProperty(ref _item_Id, Names.Item_Id, value); }
        }

        /// <summary>
        /// ValidFromDate
        /// </summary>
        public virtual DateTime ValidFromDate
        {
            get { return _validFromDate; }
            set { SetProperty(ref _validFromDate, Names.ValidFromDate, value); }
        }

        /// <summary>
        /// ValidToDate
        /// </summary>
        public virtual DateTime ValidToDate
        {
            get { return _validToDate; }
            set { SetProperty(ref _validToDate, Names.ValidToDate, value); }
        }

        /// <summary>
        /// ValidFromTime
        /// </summary>
        public virtual TimeSpan ValidFromTime
        {
            get { return _validFromTime; }
            set { SetProperty(ref _validFromTime, Names.ValidFromTime, value); }
        }

        /// <summary>
        /// ValidToTime
        /// </summary>
        public virtual TimeSpan ValidToTime
        {
            get { return _validToTime; }
            set { SetProperty(ref _validToTime, Names.ValidToTime, value); }
        }

        /// <summary>
        /// MinCount
        /// </summary>
        public virtual int? MinCount
        {
            get { return _minCount; }
            set { SetProperty(ref _minCount, Names.MinCount, value); }
        }

        /// <summary>
        /// MaxCount
        /// </summary>
        public virtual int? MaxCount
        {
            get { return _maxCount; }
            set { SetProperty(ref _maxCount, Names.MaxCount, value); }
        }
        #endregion;

        #region MandatoryField Fields
        /// <summary>
        /// Mandatory field
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField("Item_Id", typeof(Guid), nameof(this.Item)), new MandatoryField("ValidFromDate", typeof(DateTime), ""), new MandatoryField("ValidToDate", typeof(DateTime), ""), new MandatoryField("ValidFromTime", typeof(TimeSpan), ""), new MandatoryField("ValidToTime", typeof(TimeSpan), "") }; } }
        #endregion

        /// <summary>
        /// Returns a Full clone copy of this object
        /// </summary>
        /// <returns>New Object</returns>
        public AvailabilityHeader CloneObject()
        {
            // Assigns through the public setters, so each copied value passes through SetProperty;
            // the cached _item is not copied, so the clone's Item getter starts from an empty
            // cache and goes to Bind with the copied Item_Id.
            return new AvailabilityHeader()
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
        /// Describes one lookup: take Item_Id, match it against Id on Item, and return that item's
        /// Code under the property name Item. base.GetSubCode then handles the lookup for this
        /// record's Id and produces the dictionary.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> lst = new List<SubPropertyInfo>();
            lst.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Logistics.Item.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Logistics.Item), PropertyReferenceFrom = Names.Item_Id, PropertyReferenceTo = "Id", PropertyName = nameof(this.Item) });
            return base.GetSubCode<AvailabilityHeader>(Id, lst);
        }
        #region Binding

        #region Item (MetaInfo)
        /// <summary>
        /// MetaInfo pairs the Item property with Item_Id as its key column and Item as its type.
        /// </summary>
        [MetaInfo(PropertyName = nameof(Item), ColumnId = nameof(Item_Id), PropertyType = nameof(Item))]
        [DbIgnore]
        public Obdalin.CYTELIO.OM.Logistics.Item Item
        {
            // Every read hands Bind the cache field by reference together with the current
            // Item_Id, and returns whatever Bind gives back.
            get { return Bind(ref _item, Item_Id, false, nameof(Item)); }
            // Set is given a callback that assigns the key through the Item_Id setter, so an
            // assigned Item can update Item_Id by the same SetProperty path as any other write.
            set { Set(ref _item, value, (p) => Item_Id = p, false, nameof(Item)); }
        }
        /// <summary>
        /// Cache behind the Item property; CloneObject does not carry it over.
        /// </summary>
        private Obdalin.CYTELIO.OM.Logistics.Item _item;
        #endregion

        #endregion
    }
}
