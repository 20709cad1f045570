/*
 * Holds one item record: plain columns, foreign-key ids, reference objects resolved from those
 * ids, and child lists resolved from this item's Id. It also carries the metadata the base class
 * uses to store, cascade, check, localize and describe the item. Every column setter passes its
 * value and the matching key from the nested Names class to SetProperty. Each reference property
 * pairs a Guid id field with an object field. Its getter resolves the object from the id through
 * Bind, and its setter stores the object through Set, whose callback writes the id back into the
 * matching _Id property. GetMappings and GetSubCodes describe those same links to the base class
 * by column name.
 */
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Logistics;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM.Logistics
{
    /// <summary>
    /// Column properties and child lists are virtual, while the single-object reference properties
    /// and the localized read-only properties are not; every reference and list property carries
    /// DbIgnore and a MetaInfo attribute naming the column it resolves through.
    /// </summary>
    public class Item : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IAuditLog, IHasFolderId, IHasLock, ILocalized, ILocThird, ILocalizable
    {
        /// <summary>
        /// _version and the four audit fields after it back Version, Modified, ModifiedBy, Created
        /// and CreatedBy; only the two timestamps are nullable, so a new Item has no dates until
        /// they are assigned.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        /// <summary>
        /// _folder_Id through _saleUnit_Id are the raw foreign keys; the _Id properties read and
        /// write them, and the reference getters hand them to Bind to resolve the object.
        /// </summary>
        private Guid _folder_Id;
        private Guid _itemDiscountCategory_Id;
        private Guid _intrastatFamily_Id;
        private Guid _brand_Id;
        private Guid _vatSale_Id;
        private Guid _vatPurchase_Id;
        private Guid _gLAccountSale_Id;
        private Guid _gLAccountPurchase_Id;
        private Guid _itemAccountGroup_Id;
        private Guid _stockUnit_Id;
        private Guid _saleUnit_Id;
        private string _code;
        private string _name;
        private string _description;
        private StockManagementType _stockManagementType;
        private StockValuationMethod _stockValuationMethod;
        private decimal? _netWeightKg;
        /// <summary>
        /// Unlike the weights, tax rates and prices around it, this coefficient is not nullable, so
        /// an item that never sets it carries 0 rather than null.
        /// </summary>
        private decimal _coefSale2StockQuantity;
        private decimal? _taxImportRate;
        private decimal? _taxExportRate;
        private decimal? _globalStockQuantity;
        private decimal? _lastPurchasePrice;
        private bool _isOutDiscount;
        private bool _isOutGlobalDiscount;
        private bool _isOutPayDiscount;
        private bool _isTemplate;
        private bool _isHidden;
        private bool _isLocked;
        /// <summary>
        /// _item_Id links this item to another Item: ChildItem resolves the item it names, and on
        /// that other item SubItems lists every Item whose Item_Id equals its Id.
        /// </summary>
        private Guid _item_Id;
        private Guid _gLAccountCost_Id;
        private int? _lineOrder;
        private CompositionType _compositionType;
        private decimal? _grossWeightKg;
        private Guid _itemComponentCategory_Id;
        private bool _isHiddenForComponents;
        private bool _isHiddenForSales;
        private decimal _quantityProduction;
        private decimal _quantityPurchaseOrderMin;
        private decimal _quantityPurchaseOrderBy;
        private decimal? _stockMin;
        private decimal? _stockMax;
        private bool _stockMinMaxPerWarehouse;
        private short _levelMax;
        private Guid _defaultWarehouse_Id;
        /// <summary>
        /// Object fields for the single references, each passed by ref to Bind in its getter and to
        /// Set in its setter, so the resolved or assigned object is held here next to its _Id
        /// field.
        /// </summary>
        private Folder _folder;
        private ItemDiscountCategory _itemDiscountCategory;
        private IntrastatFamily _intrastatFamily;
        private Brand _brand;
        private Accounting.Vat _vatSale;
        private Accounting.Vat _vatPurchase;
        private Accounting.GLAccount _gLAccountSale;
        private Accounting.GLAccount _gLAccountPurchase;
        private Accounting.ItemAccountGroup _itemAccountGroup;
        private ItemUnit _stockUnit;
        private ItemUnit _saleUnit;
        private Item _childItem;
        private Accounting.GLAccount _gLAccountCost;
        private ItemComponentCategory _itemComponentCategory;
        private Warehouse _defaultWarehouse;
        /// <summary>
        /// List fields for the collections, passed by ref to BindList and SetList; GetMappings has
        /// entries for five of these lists plus ItemComponents, while _families, _subItems and
        /// _documentRows have none there.
        /// </summary>
        private IList<Family> _families;
        private IList<Item> _subItems;
        private IList<ItemTariff> _itemTariffs;
        private IList<CustomerPriceDiscount> _customerPriceDiscounts;
        private IList<ItemStockLimit> _stockLimits;
        private IList<ItemPurchasePrice> _purchasePrices;
        private IList<Barcode> _barcodes;
        private IList<DocumentRow> _documentRows;
        private IList<ItemComponent> _itemComponents;

        /// <summary>
        /// String keys for each column, reference and list, used by SetProperty, GetMappings and
        /// GetSubCodes; renaming a property means renaming its key here as well, because the links
        /// are made by these strings. It also holds keys for the localized members, and Localized
        /// has no member in this class.
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Id is inherited from the base type rather than declared here; CloneObject and every
            /// list binding read it from there.
            /// </summary>
            public static string Id => "Id";
            public static string Version => "Version";
            public static string Modified => "Modified";
            public static string ModifiedBy => "ModifiedBy";
            public static string Created => "Created";
            public static string CreatedBy => "CreatedBy";
            public static string Folder_Id => "Folder_Id";
            public static string ItemDiscountCategory_Id => "ItemDiscountCategory_Id";
            public static string IntrastatFamily_Id => "IntrastatFamily_Id";
            public static string Brand_Id => "Brand_Id";
            public static string VatSale_Id => "VatSale_Id";
            public static string VatPurchase_Id => "VatPurchase_Id";
            public static string GLAccountSale_Id => "GLAccountSale_Id";
            public static string GLAccountPurchase_Id => "GLAccountPurchase_Id";
            public static string ItemAccountGroup_Id => "ItemAccountGroup_Id";
            public static string StockUnit_Id => "StockUnit_Id";
            public static string SaleUnit_Id => "SaleUnit_Id";
            public static string Code => "Code";
            public static string Name => "Name";
            public static string Description => "Description";
            public static string StockManagementType => "StockManagementType";
            public static string StockValuationMethod => "StockValuationMethod";
            public static string NetWeightKg => "NetWeightKg";
            public static string CoefSale2StockQuantity => "CoefSale2StockQuantity";
            public static string TaxImportRate => "TaxImportRate";
            public static string TaxExportRate => "TaxExportRate";
            public static string GlobalStockQuantity => "GlobalStockQuantity";
            public static string LastPurchasePrice => "LastPurchasePrice";
            public static string IsOutDiscount => "IsOutDiscount";
            public static string IsOutGlobalDiscount => "IsOutGlobalDiscount";
            public static string IsOutPayDiscount => "IsOutPayDiscount";
            public static string IsTemplate => "IsTemplate";
            public static string IsHidden => "IsHidden";
            public static string IsLocked => "IsLocked";
            public static string Item_Id => "Item_Id";
            public static string GLAccountCost_Id => "GLAccountCost_Id";
            public static string LineOrder => "LineOrder";
            public static string CompositionType => "CompositionType";
            public static string GrossWeightKg => "GrossWeightKg";
            public static string ItemComponentCategory_Id => "ItemComponentCategory_Id";
            public static string IsHiddenForComponents => "IsHiddenForComponents";
            public static string IsHiddenForSales => "IsHiddenForSales";
            public static string QuantityProduction => "QuantityProduction";
            public static string QuantityPurchaseOrderMin => "QuantityPurchaseOrderMin";
            public static string QuantityPurchaseOrderBy => "QuantityPurchaseOrderBy";
            public static string StockMin => "StockMin";
            public static string StockMax => "StockMax";
            public static string StockMinMaxPerWarehouse => "StockMinMaxPerWarehouse";
            public static string LevelMax => "LevelMax";
            public static string DefaultWarehouse_Id => "DefaultWarehouse_Id";
            public static string Folder => "Folder";
            public static string ItemDiscountCategory => "ItemDiscountCategory";
            public static string IntrastatFamily => "IntrastatFamily";
            public static string Brand => "Brand";
            public static string VatSale => "VatSale";
            public static string VatPurchase => "VatPurchase";
            public static string GLAccountSale => "GLAccountSale";
            public static string GLAccountPurchase => "GLAccountPurchase";
            public static string ItemAccountGroup => "ItemAccountGroup";
            public static string StockUnit => "StockUnit";
            public static string SaleUnit => "SaleUnit";
            public static string Item => "Item";
            public static string GLAccountCost => "GLAccountCost";
            public static string ItemComponentCategory => "ItemComponentCategory";
            public static string DefaultWarehouse => "DefaultWarehouse";
            public static string SubItems => "SubItems";
            public static string ItemTariffs => "ItemTariffs";
            public static string CustomerPriceDiscounts => "CustomerPriceDiscounts";
            public static string StockLimits => "StockLimits";
            public static string PurchasePrices => "PurchasePrices";
            public static string Barcodes => "Barcodes";
            public static string DocumentRows => "DocumentRows";
            public static string ItemComponents => "ItemComponents";
            public static string Families => "Families";
            public static string Localized => "Localized";
            public static string NameLocalized => "NameLocalized";
            public static string DescriptionLocalized => "DescriptionLocalized";
        }

        /// <summary>
        /// Builds a new list on every call describing each link and its cascade rule to the base
        /// class: the single references use Cascade.Nullify on this item's own _Id column, while
        /// the child lists name the key column on the child type.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            var mappings = new List<MapItem>();
            // The first argument is a label that does not always match the property: this entry is
            // labelled DiscountCategory and typed FolderCategory for ItemDiscountCategory_Id, and
            // the AccountGroup entry below is typed Accounting.AccountGroup for
            // ItemAccountGroup_Id.
            mappings.Add(new MapItem("DiscountCategory", typeof(FolderCategory), Names.ItemDiscountCategory_Id, Cascade.Nullify));
            mappings.Add(new MapItem("IntrastatFamily", typeof(IntrastatFamily), Names.IntrastatFamily_Id, Cascade.Nullify));
            mappings.Add(new MapItem("Brand", typeof(Brand), Names.Brand_Id, Cascade.Nullify));
            mappings.Add(new MapItem("VatSale", typeof(Accounting.Vat), Names.VatSale_Id, Cascade.Nullify));
            mappings.Add(new MapItem("VatPurchase", typeof(Accounting.Vat), Names.VatPurchase_Id, Cascade.Nullify));
            mappings.Add(new MapItem("GLAccountSale", typeof(GLAccount), Names.GLAccountSale_Id, Cascade.Nullify));
            mappings.Add(new MapItem("GLAccountPurchase", typeof(GLAccount), Names.GLAccountPurchase_Id, Cascade.Nullify));
            mappings.Add(new MapItem("AccountGroup", typeof(Accounting.AccountGroup), Names.ItemAccountGroup_Id, Cascade.Nullify));
            mappings.Add(new MapItem("StockUnit", typeof(Logistics.ItemUnit), Names.StockUnit_Id, Cascade.Nullify));
            mappings.Add(new MapItem("SaleUnit", typeof(Logistics.ItemUnit), Names.SaleUnit_Id, Cascade.Nullify));
            // From here the key column sits on the child type and is read from that type's own
            // Names class, so the link runs from the child row back to this item's Id; these five
            // lists use Cascade.Delete and pass the two extra true flags.
            mappings.Add(new MapItem("ItemTariffs", typeof(ItemTariff), ItemTariff.Names.Item_Id, Cascade.Delete, true, true));
            mappings.Add(new MapItem("CustomerPriceDiscounts", typeof(CustomerPriceDiscount), CustomerPriceDiscount.Names.Item_Id, Cascade.Delete, true, true));
            mappings.Add(new MapItem("StockLimits", typeof(ItemStockLimit), ItemStockLimit.Names.Item_Id, Cascade.Delete, true, true));
            mappings.Add(new MapItem("PurchasePrices", typeof(ItemPurchasePrice), ItemPurchasePrice.Names.Item_Id, Cascade.Delete, true, true));
            mappings.Add(new MapItem("Barcodes", typeof(Barcode), Barcode.Names.Item_Id, Cascade.Delete, true, true));
            // ItemComponents keys on CompoundItem_Id rather than Item_Id, and it is the only list
            // here given Cascade.None; it passes the same two true flags as the five lists above.
            mappings.Add(new MapItem("ItemComponents", typeof(ItemComponent), ItemComponent.Names.CompoundItem_Id, Cascade.None, true, true));
            return mappings;
        }

        public virtual int Version
        {
            get { return _version; }
            set
            {
                // Every column setter in the class has this shape: the field goes by ref to
                // SetProperty together with its Names key. Writing the field directly instead
                // skips whatever SetProperty does with that key.
                SetProperty(ref _version, Names.Version, value);
            }
        }

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        public virtual DateTime? Created
        {
            get { return _created; }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        /// <summary>
        /// Prefers the loaded folder over the stored key. While _folder holds an object, Folder_Id
        /// reports that object's Id; only while _folder is null does it return _folder_Id.
        /// </summary>
        public virtual Guid Folder_Id
        {
            get { return _folder == null ? _folder_Id : _folder.Id; }
            // The setter is internal, unlike the other _Id setters, and it writes only _folder_Id.
            // For example, if _folder is loaded with Id A and internal code assigns Folder_Id = B,
            // the getter still returns A until _folder changes.
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        public virtual Guid ItemDiscountCategory_Id
        {
            get { return _itemDiscountCategory_Id; }
            set
            {
                SetProperty(ref _itemDiscountCategory_Id, Names.ItemDiscountCategory_Id, value);
            }
        }

        public virtual Guid IntrastatFamily_Id
        {
            get { return _intrastatFamily_Id; }
            set
            {
                SetProperty(ref _intrastatFamily_Id, Names.IntrastatFamily_Id, value);
            }
        }

        public virtual Guid Brand_Id
        {
            get { return _brand_Id; }
            set
            {
                SetProperty(ref _brand_Id, Names.Brand_Id, value);
            }
        }

        public virtual Guid VatSale_Id
        {
            get { return _vatSale_Id; }
            set
            {
                SetProperty(ref _vatSale_Id, Names.VatSale_Id, value);
            }
        }

        public virtual Guid VatPurchase_Id
        {
            get { return _vatPurchase_Id; }
            set
            {
                SetProperty(ref _vatPurchase_Id, Names.VatPurchase_Id, value);
            }
        }

        public virtual Guid GLAccountSale_Id
        {
            get { return _gLAccountSale_Id; }
            set
            {
                SetProperty(ref _gLAccountSale_Id, Names.GLAccountSale_Id, value);
            }
        }

        public virtual Guid GLAccountPurchase_Id
        {
            get { return _gLAccountPurchase_Id; }
            set
            {
                SetProperty(ref _gLAccountPurchase_Id, Names.GLAccountPurchase_Id, value);
            }
        }

        public virtual Guid ItemAccountGroup_Id
        {
            get { return _itemAccountGroup_Id; }
            set
            {
                SetProperty(ref _itemAccountGroup_Id, Names.ItemAccountGroup_Id, value);
            }
        }

        /// <summary>
        /// StockUnit_Id and SaleUnit_Id both point at ItemUnit rows and are set independently;
        /// CoefSale2StockQuantity is stored beside them as a plain number, and this class performs
        /// no arithmetic with it.
        /// </summary>
        public virtual Guid StockUnit_Id
        {
            get { return _stockUnit_Id; }
            set
            {
                SetProperty(ref _stockUnit_Id, Names.StockUnit_Id, value);
            }
        }

        public virtual Guid SaleUnit_Id
        {
            get { return _saleUnit_Id; }
            set
            {
                SetProperty(ref _saleUnit_Id, Names.SaleUnit_Id, value);
            }
        }

        /// <summary>
        /// Code is one of the two fields MandatoryField lists, and GetSubCodes asks for this same
        /// column from the Item named by Item_Id.
        /// </summary>
        public virtual string Code
        {
            get { return _code; }
            set
            {
                SetProperty(ref _code, Names.Code, value);
            }
        }

        /// <summary>
        /// Name and Description each have a localized reader below; NameLocalized and
        /// DescriptionLocalized pass these stored values, with their Names keys, to
        /// GetLocalizedValue.
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, Names.Name, value);
            }
        }

        public virtual string Description
        {
            get { return _description; }
            set
            {
                SetProperty(ref _description, Names.Description, value);
            }
        }

        /// <summary>
        /// StockManagementType, StockValuationMethod and CompositionType are enum columns; an Item
        /// that never sets them holds the enum's zero value.
        /// </summary>
        public virtual StockManagementType StockManagementType
        {
            get { return _stockManagementType; }
            set
            {
                SetProperty(ref _stockManagementType, Names.StockManagementType, value);
            }
        }

        public virtual StockValuationMethod StockValuationMethod
        {
            get { return _stockValuationMethod; }
            set
            {
                SetProperty(ref _stockValuationMethod, Names.StockValuationMethod, value);
            }
        }

        /// <summary>
        /// Net and gross weight are separate nullable columns; nothing in this class derives one
        /// from the other or compares them.
        /// </summary>
        public virtual decimal? NetWeightKg
        {
            get { return _netWeightKg; }
            set
            {
                SetProperty(ref _netWeightKg, Names.NetWeightKg, value);
            }
        }

        public virtual decimal CoefSale2StockQuantity
        {
            get { return _coefSale2StockQuantity; }
            set
            {
                SetProperty(ref _coefSale2StockQuantity, Names.CoefSale2StockQuantity, value);
            }
        }

        public virtual decimal? TaxImportRate
        {
            get { return _taxImportRate; }
            set
            {
                SetProperty(ref _taxImportRate, Names.TaxImportRate, value);
            }
        }

        public virtual decimal? TaxExportRate
        {
            get { return _taxExportRate; }
            set
            {
                SetProperty(ref _taxExportRate, Names.TaxExportRate, value);
            }
        }

        public virtual decimal? GlobalStockQuantity
        {
            get { return _globalStockQuantity; }
            set
            {
                SetProperty(ref _globalStockQuantity, Names.GlobalStockQuantity, value);
            }
        }

        public virtual decimal? LastPurchasePrice
        {
            get { return _lastPurchasePrice; }
            set
            {
                SetProperty(ref _lastPurchasePrice, Names.LastPurchasePrice, value);
            }
        }

        public virtual bool IsOutDiscount
        {
            get { return _isOutDiscount; }
            set
            {
                SetProperty(ref _isOutDiscount, Names.IsOutDiscount, value);
            }
        }

        public virtual bool IsOutGlobalDiscount
        {
            get { return _isOutGlobalDiscount; }
            set
            {
                SetProperty(ref _isOutGlobalDiscount, Names.IsOutGlobalDiscount, value);
            }
        }

        public virtual bool IsOutPayDiscount
        {
            get { return _isOutPayDiscount; }
            set
            {
                SetProperty(ref _isOutPayDiscount, Names.IsOutPayDiscount, value);
            }
        }

        public virtual bool IsTemplate
        {
            get { return _isTemplate; }
            set
            {
                SetProperty(ref _isTemplate, Names.IsTemplate, value);
            }
        }

        public virtual bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                SetProperty(ref _isHidden, Names.IsHidden, value);
            }
        }

        public virtual bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                SetProperty(ref _isLocked, Names.IsLocked, value);
            }
        }

        /// <summary>
        /// Item_Id is the self-reference behind both ChildItem and SubItems; the ChildItem mapping
        /// in GetMappings is absent, so the only metadata for it here is the MetaInfo on ChildItem
        /// and the childItem entry in GetSubCodes.
        /// </summary>
        public virtual Guid Item_Id
        {
            get { return _item_Id; }
            set
            {
                SetProperty(ref _item_Id, Names.Item_Id, value);
            }
        }

        public virtual Guid GLAccountCost_Id
        {
            get { return _gLAccountCost_Id; }
            set
            {
                SetProperty(ref _gLAccountCost_Id, Names.GLAccountCost_Id, value);
            }
        }

        public virtual int? LineOrder
        {
            get { return _lineOrder; }
            set
            {
                SetProperty(ref _lineOrder, Names.LineOrder, value);
            }
        }

        public virtual CompositionType CompositionType
        {
            get { return _compositionType; }
            set
            {
                SetProperty(ref _compositionType, Names.CompositionType, value);
            }
        }

        public virtual decimal? GrossWeightKg
        {
            get { return _grossWeightKg; }
            set
            {
                SetProperty(ref _grossWeightKg, Names.GrossWeightKg, value);
            }
        }

        public virtual Guid ItemComponentCategory_Id
        {
            get { return _itemComponentCategory_Id; }
            set
            {
                SetProperty(ref _itemComponentCategory_Id, Names.ItemComponentCategory_Id, value);
            }
        }

        public virtual bool IsHiddenForComponents
        {
            get { return _isHiddenForComponents; }
            set
            {
                SetProperty(ref _isHiddenForComponents, Names.IsHiddenForComponents, value);
            }
        }

        public virtual bool IsHiddenForSales
        {
            get { return _isHiddenForSales; }
            set
            {
                SetProperty(ref _isHiddenForSales, Names.IsHiddenForSales, value);
            }
        }

        /// <summary>
        /// QuantityProduction and the two purchase order quantities after it are not nullable, so
        /// an item that never sets them carries 0, whereas StockMin and StockMax below can be null.
        /// </summary>
        public virtual decimal QuantityProduction
        {
            get { return _quantityProduction; }
            set
            {
                SetProperty(ref _quantityProduction, Names.QuantityProduction, value);
            }
        }

        public virtual decimal QuantityPurchaseOrderMin
        {
            get { return _quantityPurchaseOrderMin; }
            set
            {
                SetProperty(ref _quantityPurchaseOrderMin, Names.QuantityPurchaseOrderMin, value);
            }
        }

        public virtual decimal QuantityPurchaseOrderBy
        {
            get { return _quantityPurchaseOrderBy; }
            set
            {
                SetProperty(ref _quantityPurchaseOrderBy, Names.QuantityPurchaseOrderBy, value);
            }
        }

        /// <summary>
        /// StockMin and StockMax are nullable and each setter writes only its own field; this class
        /// does not relate the two values to each other.
        /// </summary>
        public virtual decimal? StockMin
        {
            get { return _stockMin; }
            set
            {
                SetProperty(ref _stockMin, Names.StockMin, value);
            }
        }

        public virtual decimal? StockMax
        {
            get { return _stockMax; }
            set
            {
                SetProperty(ref _stockMax, Names.StockMax, value);
            }
        }

        public virtual bool StockMinMaxPerWarehouse
        {
            get { return _stockMinMaxPerWarehouse; }
            set
            {
                SetProperty(ref _stockMinMaxPerWarehouse, Names.StockMinMaxPerWarehouse, value);
            }
        }

        /// <summary>
        /// Stored as a short, so the value is limited to the range -32768 to 32767.
        /// </summary>
        public virtual short LevelMax
        {
            get { return _levelMax; }
            set
            {
                SetProperty(ref _levelMax, Names.LevelMax, value);
            }
        }

        public virtual Guid DefaultWarehouse_Id
        {
            get { return _defaultWarehouse_Id; }
            set
            {
                SetProperty(ref _defaultWarehouse_Id, Names.DefaultWarehouse_Id, value);
            }
        }

        /// <summary>
        /// Lists the properties that have translations, by their Names keys; a new array is built
        /// on each read, so callers may change the returned array without affecting the item.
        /// </summary>
        public virtual string[] LocalizedProperties
        {
            get { return new string[] { Names.Name, Names.Description }; }
        }

        /// <summary>
        /// Names the LocData storage columns for the same properties, in the same order: Name sits
        /// beside LocData Name and Description beside largestring0. Adding a localized property
        /// means appending to both arrays at the same position.
        /// </summary>
        public virtual string[] LocalizedColumns
        {
            get { return new string[] { LocData.Names.Name, LocData.Names.largestring0 }; }
        }

        /// <summary>
        /// Builds a fresh list on each read naming Code and Name as required, both typed as string;
        /// a further required field would be added here.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                List<MandatoryField> listMandatory = new List<MandatoryField>();
                listMandatory.Add(new MandatoryField("Code", typeof(string), ""));
                listMandatory.Add(new MandatoryField("Name", typeof(string), ""));
                return listMandatory;
            }
        }
        /// <summary>
        /// Computed on each read from the Name key and the stored Name through the base class's
        /// GetLocalizedValue; it has no setter and no backing field.
        /// </summary>
        [DbIgnore]
        public string NameLocalized
        {
            get { return GetLocalizedValue(Names.Name, Name); }
        }

        [DbIgnore]
        public string DescriptionLocalized
        {
            get { return GetLocalizedValue(Names.Description, Description); }
        }

        /// <summary>
        /// The property is not virtual and its setter is internal. While _folder is null, every
        /// read calls GetLocalFolder first, and Bind is reached only when that call returns null.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = nameof(OM.Folder))]
        public Folder Folder
        {
            // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
            get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id);}
            // Set stores the object, and its callback assigns Folder_Id through the internal
            // setter, which updates _folder_Id to match.
            internal set { Set(ref _folder, value, p => Folder_Id = p); }
        }

        /// <summary>
        /// This is the only reference property here with ObdaLinSerializeCustomDisplay, which names
        /// ItemDiscountCategory_Id as its reference field.
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "ItemDiscountCategory", ReferenceField = "ItemDiscountCategory_Id")]
        [MetaInfo(PropertyName = "ItemDiscountCategory", ColumnId = "ItemDiscountCategory_Id", PropertyType = nameof(ItemDiscountCategory))]
        public ItemDiscountCategory ItemDiscountCategory
        {
            // The getter resolves the object from the id through Bind. The setter stores the
            // object, and its callback pushes the object's id back into ItemDiscountCategory_Id,
            // keeping the object and the id in step. The references below follow the same shape.
            get { return Bind(ref _itemDiscountCategory, ItemDiscountCategory_Id); }
            set { Set(ref _itemDiscountCategory, value, p => ItemDiscountCategory_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "IntrastatFamily", ColumnId = "IntrastatFamily_Id", PropertyType = nameof(IntrastatFamily))]
        public IntrastatFamily IntrastatFamily
        {
            // IntrastatFamily and Brand pass an extra true to both Bind and Set, unlike the other
            // single references in this class.
            get { return Bind(ref _intrastatFamily, IntrastatFamily_Id, true); }
            set { Set(ref _intrastatFamily, value, p => IntrastatFamily_Id = p, true); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Brand", ColumnId = "Brand_Id", PropertyType = nameof(Brand))]
        public Brand Brand
        {
            get { return Bind(ref _brand, Brand_Id, true); }
            set { Set(ref _brand, value, p => Brand_Id = p, true); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "VatSale", ColumnId = "VatSale_Id", PropertyType = nameof(Accounting.Vat))]
        public Accounting.Vat VatSale
        {
            get { return Bind(ref _vatSale, VatSale_Id); }
            set { Set(ref _vatSale, value, p => VatSale_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "VatPurchase", ColumnId = "VatPurchase_Id", PropertyType = nameof(Accounting.Vat))]
        public Accounting.Vat VatPurchase
        {
            get { return Bind(ref _vatPurchase, VatPurchase_Id); }
            set { Set(ref _vatPurchase, value, p => VatPurchase_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccountSale", ColumnId = "GLAccountSale_Id", PropertyType = nameof(GLAccount))]
        public Accounting.GLAccount GLAccountSale
        {
            get { return Bind(ref _gLAccountSale, GLAccountSale_Id); }
            set { Set(ref _gLAccountSale, value, p => GLAccountSale_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccountPurchase", ColumnId = "GLAccountPurchase_Id", PropertyType = nameof(GLAccount))]
        public Accounting.GLAccount GLAccountPurchase
        {
            get { return Bind(ref _gLAccountPurchase, GLAccountPurchase_Id); }
            set { Set(ref _gLAccountPurchase, value, p => GLAccountPurchase_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "ItemAccountGroup", ColumnId = "ItemAccountGroup_Id", PropertyType = nameof(Accounting.ItemAccountGroup))]
        public Accounting.ItemAccountGroup ItemAccountGroup
        {
            get { return Bind(ref _itemAccountGroup, ItemAccountGroup_Id); }
            set { Set(ref _itemAccountGroup, value, p => ItemAccountGroup_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "StockUnit", ColumnId = "StockUnit_Id", PropertyType = nameof(ItemUnit))]
        public ItemUnit StockUnit
        {
            get { return Bind(ref _stockUnit, StockUnit_Id); }
            set { Set(ref _stockUnit, value, p => StockUnit_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "SaleUnit", ColumnId = "SaleUnit_Id", PropertyType = nameof(ItemUnit))]
        public ItemUnit SaleUnit
        {
            get { return Bind(ref _saleUnit, SaleUnit_Id); }
            set { Set(ref _saleUnit, value, p => SaleUnit_Id = p); }
        }

        /// <summary>
        /// Resolves the Item named by this row's Item_Id. Its MetaInfo gives ColumnId Item_Id,
        /// while GetSubCodes registers the same link under the name childItem, with a lower-case c.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ChildItem", ColumnId = "Item_Id", PropertyType = nameof(Item))]
        public Item ChildItem
        {
            get { return Bind(ref _childItem, Item_Id); }
            set { Set(ref _childItem, value, p => Item_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccountCost", ColumnId = "GLAccountCost_Id", PropertyType = nameof(GLAccount))]
        public Accounting.GLAccount GLAccountCost
        {
            get { return Bind(ref _gLAccountCost, GLAccountCost_Id); }
            set { Set(ref _gLAccountCost, value, p => GLAccountCost_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "ItemComponentCategory", ColumnId = "ItemComponentCategory_Id", PropertyType = nameof(ItemComponentCategory))]
        public ItemComponentCategory ItemComponentCategory
        {
            get { return Bind(ref _itemComponentCategory, ItemComponentCategory_Id); }
            set { Set(ref _itemComponentCategory, value, p => ItemComponentCategory_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "DefaultWarehouse", ColumnId = "DefaultWarehouse_Id", PropertyType = nameof(Warehouse))]
        public Warehouse DefaultWarehouse
        {
            get { return Bind(ref _defaultWarehouse, DefaultWarehouse_Id); }
            set { Set(ref _defaultWarehouse, value, p => DefaultWarehouse_Id = p); }
        }

        // Families
        // Item_Family mapping

        [DbIgnore]
        [MetaInfo(IsList = true, PropertyType = nameof(Family), MiddleType = "Obdalin.CYTELIO.OM.Logistics.Item_Family", LinkColumn = "Family_Id", MainColumn = "Item_Id", MainId = "Id")]
        public virtual IList<Family> Families
        {
            // Resolves a many-to-many link through Item_Family rows, as the MetaInfo shows: rows
            // whose Item_Id equals this Id are read, and their Family_Id values select the Family
            // objects. Unlike the one-to-many lists below, neither call passes the extra true
            // flag.
            get { return BindList(ref _families, typeof(Item_Family), Item_Family.Names.Family_Id, Item_Family.Names.Item_Id, Id); }
            set { SetList(ref _families, value); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "SubItems", IsList = true, PropertyType = nameof(Item), ReferenceColumn = "Item_Id", ColumnId = "Id")]
        public virtual IList<Item> SubItems
        {
            // SubItems is the reverse of ChildItem: every Item whose Item_Id equals this item's
            // Id. For example, if items B and C both carry Item_Id = A.Id, then A.SubItems binds
            // to B and C, and B.ChildItem resolves to A.
            get { return BindList(ref _subItems, Item.Names.Item_Id, Id, true); }
            set { SetList(ref _subItems, value, true); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "ItemTariffs", IsList = true, PropertyType = nameof(ItemTariff), ReferenceColumn = "Item_Id", ColumnId = "Id")]
        public virtual IList<ItemTariff> ItemTariffs
        {
            // Each owned list binds the child rows whose Item_Id equals this Id, and each is
            // mirrored in GetMappings with Cascade.Delete.
            get { return BindList(ref _itemTariffs, ItemTariff.Names.Item_Id, Id, true); }
            set { SetList(ref _itemTariffs, value, true); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "CustomerPriceDiscounts", IsList = true, PropertyType = nameof(CustomerPriceDiscount), ReferenceColumn = "Item_Id", ColumnId = "Id")]
        public virtual IList<CustomerPriceDiscount> CustomerPriceDiscounts
        {
            get { return BindList(ref _customerPriceDiscounts, CustomerPriceDiscount.Names.Item_Id, Id, true); }
            set { SetList(ref _customerPriceDiscounts, value, true); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "StockLimits", IsList = true, PropertyType = nameof(ItemStockLimit), ReferenceColumn = "Item_Id", ColumnId = "Id")]
        public virtual IList<ItemStockLimit> StockLimits
        {
            get { return BindList(ref _stockLimits, ItemStockLimit.Names.Item_Id, Id, true); }
            set { SetList(ref _stockLimits, value, true); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "PurchasePrices", IsList = true, PropertyType = nameof(ItemPurchasePrice), ReferenceColumn = "Item_Id", ColumnId = "Id")]
        public virtual IList<ItemPurchasePrice> PurchasePrices
        {
            get { return BindList(ref _purchasePrices, ItemPurchasePrice.Names.Item_Id, Id, true); }
            set { SetList(ref _purchasePrices, value, true); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Barcodes", IsList = true, PropertyType = nameof(Barcode), ReferenceColumn = "Item_Id", ColumnId = "Id")]
        public virtual IList<Barcode> Barcodes
        {
            get { return BindList(ref _barcodes, Barcode.Names.Item_Id, Id, true); }
            set { SetList(ref _barcodes, value, true); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "DocumentRows", IsList = true, PropertyType = nameof(DocumentRow), ReferenceColumn = "Item_Id", ColumnId = "Id")]
        public virtual IList<DocumentRow> DocumentRows
        {
            // DocumentRows binds the same way, but it has no entry in GetMappings, so this class
            // declares no cascade rule for it.
            get { return BindList(ref _documentRows, DocumentRow.Names.Item_Id, Id, true); }
            set { SetList(ref _documentRows, value, true); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "ItemComponents", IsList = true, PropertyType = nameof(ItemComponent), ReferenceColumn = "CompoundItem_Id", ColumnId = "Id")]
        public virtual IList<ItemComponent> ItemComponents
        {
            get
            {
                // Only components with a null ItemComponentRevision_Id are bound. Rows tied to a
                // revision share the same CompoundItem_Id but are filtered out by
                // ConditionExpress.IsNull, so this list holds only the components not attached to
                // any revision.
                return BindList(ref _itemComponents, ItemComponent.Names.CompoundItem_Id, Id, ConditionExpress.IsNull(ItemComponent.Names.ItemComponentRevision_Id), true);
            }
            set { SetList(ref _itemComponents, value, true); }
        }

        /// <summary>
        /// Copies Id and every column and _Id value through the public setters, so each write goes
        /// through SetProperty as usual. Reference objects and child lists are not copied; on the
        /// clone their fields start null and resolve from the copied ids when first read.
        /// </summary>
        public Item CloneObject()
        {
            var clone = new Item();
            // Id is copied too, so the clone carries the same identity as the source.
            clone.Id = this.Id;
            clone.Version = Version;
            clone.Modified = Modified;
            clone.ModifiedBy = ModifiedBy;
            clone.Created = Created;
            clone.CreatedBy = CreatedBy;
            // Reads the Folder_Id property, not the field, so when a Folder object is loaded on
            // the source, the clone receives that object's Id.
            clone.Folder_Id = Folder_Id;
            clone.ItemDiscountCategory_Id = ItemDiscountCategory_Id;
            clone.IntrastatFamily_Id = IntrastatFamily_Id;
            clone.Brand_Id = Brand_Id;
            clone.VatSale_Id = VatSale_Id;
            clone.VatPurchase_Id = VatPurchase_Id;
            clone.GLAccountSale_Id = GLAccountSale_Id;
            clone.GLAccountPurchase_Id = GLAccountPurchase_Id;
            clone.ItemAccountGroup_Id = ItemAccountGroup_Id;
            clone.StockUnit_Id = StockUnit_Id;
            clone.SaleUnit_Id = SaleUnit_Id;
            clone.Code = Code;
            clone.Name = Name;
            clone.Description = Description;
            clone.StockManagementType = StockManagementType;
            clone.StockValuationMethod = StockValuationMethod;
            clone.NetWeightKg = NetWeightKg;
            clone.CoefSale2StockQuantity = CoefSale2StockQuantity;
            clone.TaxImportRate = TaxImportRate;
            clone.TaxExportRate = TaxExportRate;
            clone.GlobalStockQuantity = GlobalStockQuantity;
            clone.LastPurchasePrice = LastPurchasePrice;
            clone.IsOutDiscount = IsOutDiscount;
            clone.IsOutGlobalDiscount = IsOutGlobalDiscount;
            clone.IsOutPayDiscount = IsOutPayDiscount;
            clone.IsTemplate = IsTemplate;
            clone.IsHidden = IsHidden;
            clone.IsLocked = IsLocked;
            clone.Item_Id = Item_Id;
            clone.GLAccountCost_Id = GLAccountCost_Id;
            clone.LineOrder = LineOrder;
            clone.CompositionType = CompositionType;
            clone.GrossWeightKg = GrossWeightKg;
            clone.ItemComponentCategory_Id = ItemComponentCategory_Id;
            clone.IsHiddenForComponents = IsHiddenForComponents;
            clone.IsHiddenForSales = IsHiddenForSales;
            clone.QuantityProduction = QuantityProduction;
            clone.QuantityPurchaseOrderMin = QuantityPurchaseOrderMin;
            clone.QuantityPurchaseOrderBy = QuantityPurchaseOrderBy;
            clone.StockMin = StockMin;
            clone.StockMax = StockMax;
            clone.StockMinMaxPerWarehouse = StockMinMaxPerWarehouse;
            clone.LevelMax = LevelMax;
            // The copy is made one column at a time, so a column added to the class is missing
            // from clones until a line is added here.
            clone.DefaultWarehouse_Id = DefaultWarehouse_Id;
            return clone;
        }

        /// <summary>
        /// Builds one SubPropertyInfo per single reference, fifteen in all. Each entry names the
        /// Code column to return, the target type, the id column on Item to follow, the target's Id
        /// column and a property name.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            // The list is rebuilt on every call, and its order follows the reference properties
            // declared above.
            var properties = new List<SubPropertyInfo>
            {
                new SubPropertyInfo
                {
                    // FieldReturn comes from each target type's Names class: both Vat entries use
                    // Vat.Names.Code, the three ledger accounts use BaseGLAccount.Names.Code, and
                    // the discount category uses FolderCategory.Names.Code while its
                    // ObjectPropertyType is ItemDiscountCategory.
                    FieldReturn = Folder.Names.Code, ObjectPropertyType = typeof(Folder),
                    PropertyReferenceFrom = Item.Names.Folder_Id, PropertyReferenceTo = "Id",
                    PropertyName = "Folder",
                },
                new SubPropertyInfo
                {
                    FieldReturn = FolderCategory.Names.Code, ObjectPropertyType = typeof(ItemDiscountCategory),
                    PropertyReferenceFrom = Item.Names.ItemDiscountCategory_Id, PropertyReferenceTo = "Id",
                    PropertyName = "ItemDiscountCategory",
                },
                new SubPropertyInfo
                {
                    FieldReturn = IntrastatFamily.Names.Code, ObjectPropertyType = typeof(IntrastatFamily),
                    PropertyReferenceFrom = Item.Names.IntrastatFamily_Id, PropertyReferenceTo = "Id",
                    PropertyName = "IntrastatFamily",
                },
                new SubPropertyInfo
                {
                    FieldReturn = Brand.Names.Code, ObjectPropertyType = typeof(Brand),
                    PropertyReferenceFrom = Item.Names.Brand_Id, PropertyReferenceTo = "Id",
                    PropertyName = "Brand",
                },
                new SubPropertyInfo
                {
                    FieldReturn = Accounting.Vat.Names.Code, ObjectPropertyType = typeof(Accounting.Vat),
                    PropertyReferenceFrom = Item.Names.VatSale_Id, PropertyReferenceTo = "Id",
                    PropertyName = "VatSale",
                },
                new SubPropertyInfo
                {
                    FieldReturn = Accounting.Vat.Names.Code, ObjectPropertyType = typeof(Accounting.Vat),
                    PropertyReferenceFrom = Item.Names.VatPurchase_Id, PropertyReferenceTo = "Id",
                    PropertyName = "VatPurchase",
                },
                new SubPropertyInfo
                {
                    FieldReturn = Accounting.BaseGLAccount.Names.Code, ObjectPropertyType = typeof(Accounting.GLAccount),
                    PropertyReferenceFrom = Item.Names.GLAccountSale_Id, PropertyReferenceTo = "Id",
                    PropertyName = "GLAccountSale",
                },
                new SubPropertyInfo
                {
                    FieldReturn = Accounting.BaseGLAccount.Names.Code, ObjectPropertyType = typeof(Accounting.GLAccount),
                    PropertyReferenceFrom = Item.Names.GLAccountPurchase_Id, PropertyReferenceTo = "Id",
                    PropertyName = "GLAccountPurchase",
                },
                new SubPropertyInfo
                {
                    FieldReturn = Accounting.ItemAccountGroup.Names.Code, ObjectPropertyType = typeof(Accounting.ItemAccountGroup),
                    PropertyReferenceFrom = Item.Names.ItemAccountGroup_Id, PropertyReferenceTo = "Id",
                    PropertyName = "ItemAccountGroup",
                },
                new SubPropertyInfo
                {
                    FieldReturn = ItemUnit.Names.Code, ObjectPropertyType = typeof(ItemUnit),
                    PropertyReferenceFrom = Item.Names.StockUnit_Id, PropertyReferenceTo = "Id",
                    PropertyName = "StockUnit",
                },
                new SubPropertyInfo
                {
                    FieldReturn = ItemUnit.Names.Code, ObjectPropertyType = typeof(ItemUnit),
                    PropertyReferenceFrom = Item.Names.SaleUnit_Id, PropertyReferenceTo = "Id",
                    PropertyName = "SaleUnit",
                },
                new SubPropertyInfo
                {
                    FieldReturn = Item.Names.Code, ObjectPropertyType = typeof(Item),
                    PropertyReferenceFrom = Item.Names.Item_Id, PropertyReferenceTo = "Id",
                    PropertyName = "childItem",
                },
                new SubPropertyInfo
                {
                    FieldReturn = Accounting.BaseGLAccount.Names.Code, ObjectPropertyType = typeof(Accounting.GLAccount),
                    PropertyReferenceFrom = Item.Names.GLAccountCost_Id, PropertyReferenceTo = "Id",
                    PropertyName = "GLAccountCost",
                },
                new SubPropertyInfo
                {
                    FieldReturn = ItemComponentCategory.Names.Code, ObjectPropertyType = typeof(ItemComponentCategory),
                    PropertyReferenceFrom = Item.Names.ItemComponentCategory_Id, PropertyReferenceTo = "Id",
                    PropertyName = "ItemComponentCategory",
                },
                new SubPropertyInfo
                {
                    FieldReturn = Warehouse.Names.Code, ObjectPropertyType = typeof(Warehouse),
                    PropertyReferenceFrom = Item.Names.DefaultWarehouse_Id, PropertyReferenceTo = "Id",
                    PropertyName = "DefaultWarehouse",
                },

            };
            // The result comes entirely from the base class's GetSubCode<Item>, given this item's
            // Id and the list above, and the dictionary it returns is passed through unchanged.
            return GetSubCode<Item>(Id, properties);
        }
    }
}
