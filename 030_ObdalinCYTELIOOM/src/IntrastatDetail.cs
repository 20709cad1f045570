/*
 * Holds one Intrastat detail row (commodity code, value, weight, quantity, origin country) that
 * belongs to an IntrastatHeader through IntrastatHeader_Id, plus version and created/modified
 * audit stamps. Every stored property writes through SetProperty from BaseOM with its key from the
 * nested Names class, so the field-name strings and the property names come from one place via
 * nameof. The IntrastatHeader navigation property is not stored itself: its getter goes through
 * Bind with the current header id, and its setter pushes the new header's id back into
 * IntrastatHeader_Id. CloneObject copies only the stored properties, and MandatoryField lists the
 * two required columns.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    public class IntrastatDetail : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        public IntrastatDetail()
        {
        }

        /// <summary>
        /// The version and audit fields below are plain values here; nothing in this class fills or
        /// compares them, so any stamping or version checking happens in whatever code reads them.
        /// </summary>
        private int _version;
        public virtual int Version
        {
            get { return _version; }
            set
            {
                // The Names key passed to SetProperty must match the property, because BaseOM only
                // gets the string and not the member.
                SetProperty(ref _version, Names.Version, value);
            }
        }

        private DateTime? _created;
        public virtual DateTime? Created
        {
            get { return _created; }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        private int _rowNumber;
        public virtual int RowNumber
        {
            get { return _rowNumber; }
            set
            {
                SetProperty(ref _rowNumber, Names.RowNumber, value);
            }
        }

        private Guid _intrastatHeader_Id;
        public virtual Guid IntrastatHeader_Id
        {
            get { return _intrastatHeader_Id; }
            set
            {
                SetProperty(ref _intrastatHeader_Id, Names.IntrastatHeader_Id, value);
            }
        }

        private string _commodityCode;
        public virtual string CommodityCode
        {
            get { return _commodityCode; }
            set
            {
                SetProperty(ref _commodityCode, Names.CommodityCode, value);
            }
        }

        private decimal _value;
        public virtual decimal Value
        {
            get { return _value; }
            set
            {
                SetProperty(ref _value, Names.Value, value);
            }
        }

        private decimal _weight;
        public virtual decimal Weight
        {
            get { return _weight; }
            set
            {
                SetProperty(ref _weight, Names.Weight, value);
            }
        }

        private decimal _quantity;
        public virtual decimal Quantity
        {
            get { return _quantity; }
            set
            {
                SetProperty(ref _quantity, Names.Quantity, value);
            }
        }

        /// <summary>
        /// The backing field is _countryId, but the property and its Names key are
        /// CountryOrigin_Id, so searches for the key will not find the field by name.
        /// </summary>
        private Guid _countryId;
        public virtual Guid CountryOrigin_Id
        {
            get { return _countryId; }
            set
            {
                SetProperty(ref _countryId, Names.CountryOrigin_Id, value);
            }
        }

        /// <summary>
        /// Each getter returns nameof of the matching member, so renaming a property changes its
        /// key at compile time instead of leaving a stale string behind.
        /// </summary>
        public class Names
        {
            public static string Id
            {
                get { return nameof(IntrastatDetail.Id); }
            }
            public static string Version
            {
                get { return nameof(IntrastatDetail.Version); }
            }
            public static string Created
            {
                get { return nameof(IntrastatDetail.Created); }
            }
            public static string CreatedBy
            {
                get { return nameof(IntrastatDetail.CreatedBy); }
            }
            public static string Modified
            {
                get { return nameof(IntrastatDetail.Modified); }
            }
            public static string ModifiedBy
            {
                get { return nameof(IntrastatDetail.ModifiedBy); }
            }
            public static string RowNumber
            {
                get { return nameof(IntrastatDetail.RowNumber); }
            }
            public static string IntrastatHeader_Id
            {
                get { return nameof(IntrastatDetail.IntrastatHeader_Id); }
            }
            public static string CommodityCode
            {
                get { return nameof(IntrastatDetail.CommodityCode); }
            }
            public static string Value
            {
                get { return nameof(IntrastatDetail.Value); }
            }
            public static string Weight
            {
                get { return nameof(IntrastatDetail.Weight); }
            }
            public static string Quantity
            {
                get { return nameof(IntrastatDetail.Quantity); }
            }
            /// <summary>
            /// This is the navigation property's name, not a stored column; MandatoryField pairs it
            /// with IntrastatHeader_Id.
            /// </summary>
            public static string IntrastatHeader
            {
                get { return nameof(IntrastatDetail.IntrastatHeader); }
            }
            public static string CountryOrigin_Id
            {
                get { return nameof(IntrastatDetail.CountryOrigin_Id); }
            }
        }

        /// <summary>
        /// A new list is built on every read, so callers can change the returned list without
        /// affecting later reads.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                var _list = new List<MandatoryField>();
                // The header id is required, and the entry also names the IntrastatHeader property
                // that this id resolves to.
                _list.Add(new MandatoryField(Names.IntrastatHeader_Id, typeof(Guid), Names.IntrastatHeader));
                // CommodityCode is required as a string and is listed with String.Empty in the
                // slot where the header entry names its related property.
                _list.Add(new MandatoryField(Names.CommodityCode, typeof(String), String.Empty));
                return _list;
            }
        }

        private IntrastatHeader _intrastatHeader = null;
        [DbIgnore]
        [MetaInfo(PropertyName = nameof(IntrastatHeader), ColumnId = nameof(IntrastatHeader_Id), PropertyType = nameof(IntrastatHeader))]
        public IntrastatHeader IntrastatHeader
        {
            // The cached header and the current IntrastatHeader_Id both go to Bind, so what comes
            // back depends on how Bind checks the cache against that id.
            get { return Bind(ref _intrastatHeader, IntrastatHeader_Id); }
            // The callback writes the Guid it is given into IntrastatHeader_Id through that
            // property's setter, so setting the header also updates the stored id through
            // SetProperty.
            set { Set(ref _intrastatHeader, value, (Guid p) => { IntrastatHeader_Id = p; }); }
        }

        /// <summary>
        /// The cached header is not copied; the copy loads the header again from
        /// IntrastatHeader_Id.
        /// </summary>
        public IntrastatDetail CloneObject()
        {
            // The object initializer runs each public setter on the new instance, so every copied
            // value also goes through SetProperty there; CommodityCode is a string, so both
            // objects share the same immutable instance.
            return new IntrastatDetail
            {
                Id = this.Id,
                Version = this.Version,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                RowNumber = this.RowNumber,
                IntrastatHeader_Id = this.IntrastatHeader_Id,
                CommodityCode = this.CommodityCode,
                Value = this.Value,
                Weight = this.Weight,
                Quantity = this.Quantity,
                CountryOrigin_Id = this.CountryOrigin_Id
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // A detail row has no sub-codes here, so callers of GetSubCodes get null, not an empty
            // dictionary, and must check for it.
            return null;
        }
    }
}
