/*
 * Holds one conversion between two item units: audit and version fields, a source unit key, a
 * target unit key and a decimal rate. Each value is written through SetProperty with the matching
 * name from Names. ItemUnitFrom and ItemUnitTo both refer to ItemUnit records, yet each is bound
 * from and written back to its own key through its own cache field. MandatoryField requires both
 * keys, GetSubCodes asks for each unit's Code, and CloneObject copies the stored values without
 * the cached units.
 */
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM.Logistics
{

    public class ItemUnitConvertion : BaseOM, IHasId, IVersionOM, IAuditLog
    {

        #region Properties

        private int _version;
        private System.Nullable<System.DateTime> _modified;
        private System.Guid _modifiedBy;
        private System.Nullable<System.DateTime> _created;
        private System.Guid _createdBy;
        /// <summary>
        /// Two separate keys to the same record type; nothing in this class prevents them from
        /// holding the same value.
        /// </summary>
        private System.Guid _itemUnitFrom_Id;
        private System.Guid _itemUnitTo_Id;
        /// <summary>
        /// Rate is not in MandatoryField, so nothing here requires it to be set, and an unset rate
        /// reads as 0.
        /// </summary>
        private decimal _rate;
        private ItemUnit _itemUnitFrom;
        private ItemUnit _itemUnitTo;

        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version,  value);}
        }

        public virtual System.Nullable<System.DateTime> Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified,  value);}
        }

        public virtual System.Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy,  value);}
        }

        public virtual System.Nullable<System.DateTime> Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created,  value);}
        }

        public virtual System.Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy,  value);}
        }

        public virtual System.Guid ItemUnitFrom_Id
        {
            get { return _itemUnitFrom_Id; }
            set { SetProperty(ref _itemUnitFrom_Id, Names.ItemUnitFrom_Id,  value);}
        }

        public virtual System.Guid ItemUnitTo_Id
        {
            get { return _itemUnitTo_Id; }
            set { SetProperty(ref _itemUnitTo_Id, Names.ItemUnitTo_Id,  value);}
        }

        public virtual decimal Rate
        {
            get { return _rate; }
            set { SetProperty(ref _rate, Names.Rate,  value);}
        }

        #endregion

        #region Mandatory Fields

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Both keys are required, each linked by nameof to its own object property so the
                // two are reported separately.
                return new List<MandatoryField>()
                {
                    new MandatoryField("ItemUnitFrom_Id", typeof(System.Guid), nameof(ItemUnitFrom)),
                    new MandatoryField("ItemUnitTo_Id", typeof(System.Guid), nameof(ItemUnitTo)),
                };
            }
        }

        #endregion

        #region Object References

        [DbIgnore]
        [MetaInfo(PropertyName = "ItemUnitFrom", ColumnId = "ItemUnitFrom_Id", PropertyType = "ItemUnit")]
        public ItemUnit ItemUnitFrom
        {
            // Bound from ItemUnitFrom_Id into _itemUnitFrom; it never reads the target's cache, so
            // the two directions stay independent.
            get { return this.Bind(ref _itemUnitFrom, ItemUnitFrom_Id); }

            // The lambda writes only ItemUnitFrom_Id; assigning here leaves the target key
            // untouched.
            set { this.Set(ref _itemUnitFrom, value, (p) => ItemUnitFrom_Id = p); }
        }


        [DbIgnore]
        [MetaInfo(PropertyName = "ItemUnitTo", ColumnId = "ItemUnitTo_Id", PropertyType = "ItemUnit")]
        public ItemUnit ItemUnitTo
        {
            // Mirrors ItemUnitFrom, but uses ItemUnitTo_Id and _itemUnitTo.
            get { return this.Bind(ref _itemUnitTo, ItemUnitTo_Id); }

            set { this.Set(ref _itemUnitTo, value, (p) => ItemUnitTo_Id = p); }
        }
        #endregion

        #region Clone

        /// <summary>
        /// Copies Id, both keys and Rate; the clone binds its units again from the copied keys.
        /// </summary>
        public ItemUnitConvertion CloneObject()
        {
            return new ItemUnitConvertion
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                ItemUnitFrom_Id = this.ItemUnitFrom_Id,
                ItemUnitTo_Id = this.ItemUnitTo_Id,
                Rate = this.Rate
            };
        }

        #endregion

        #region SubCodes

        public override IDictionary<string, string> GetSubCodes()
        {
            
            // Two entries with the same FieldReturn and object type; only PropertyReferenceFrom
            // and PropertyName tell them apart. For example, the source unit's Code is reported
            // under ItemUnitFrom and the target unit's under ItemUnitTo.
            var subpropertylist = new List<SubPropertyInfo>()
            {
                new SubPropertyInfo
                {
                    // ItemUnit.Names.Code names the column read from the linked unit; the From
                    // entry joins on ItemUnitFrom_Id.
                    FieldReturn = ItemUnit.Names.Code,
                    ObjectPropertyType = typeof(ItemUnit),
                    PropertyReferenceFrom = ItemUnitConvertion.Names.ItemUnitFrom_Id,
                    PropertyReferenceTo = "Id",
                    PropertyName = nameof(ItemUnitFrom),
                },
                
                new SubPropertyInfo
                {
                    FieldReturn = ItemUnit.Names.Code,
                    ObjectPropertyType = typeof(ItemUnit),
                    PropertyReferenceFrom = ItemUnitConvertion.Names.ItemUnitTo_Id,
                    PropertyReferenceTo = "Id",
                    PropertyName = nameof(ItemUnitTo),
                },
                
            } ;
            // Both entries go to GetSubCode with this record's Id, so one call yields codes for
            // both ends of the conversion.
            return this.GetSubCode<ItemUnitConvertion>(this.Id, subpropertylist);

        }

        #endregion

        #region Names Class

        /// <summary>
        /// Name strings used by SetProperty and GetSubCodes; each must match its member name
        /// exactly.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string ItemUnitFrom_Id { get { return "ItemUnitFrom_Id"; } }
			public static string ItemUnitTo_Id { get { return "ItemUnitTo_Id"; } }
			public static string Rate { get { return "Rate"; } }
			public static string ItemUnitFrom { get { return "ItemUnitFrom"; } }
			public static string ItemUnitTo { get { return "ItemUnitTo"; } }
        }
        #endregion
    }
}
