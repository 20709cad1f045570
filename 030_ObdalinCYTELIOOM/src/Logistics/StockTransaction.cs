using System;
using System.Collections.Generic;
using System.Collections;
#if NHIBERNATE
using FirebirdSql.Data.FirebirdClient;
using NHibernate;
using NHibernate.SqlCommand;  
using System.Reflection.Emit;
#endif

using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Obdalin.CYTELIO.OM.Logistics
{
    /// <summary>
    /// 
    ///  BUSINESS RULES :
    ///     MANDATORY:  ITEM, JOURNAL , WAREHOUSE , DATE , TYPE
    /// 
    /// </summary>
    /// 
    public class StockTransaction : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        #region GENERATED CODE

        private int _version;    private DateTime? _modified;    private Guid _modifiedBy;    private DateTime? _created;    private Guid _createdBy;    private Guid _folder_Id;    private Guid _documentDetail_Id;    private Guid _item_Id;    private Guid _journalLog_Id;    private Guid _warehouse_Id;    private Guid _stockTransaction_Id;    private Guid _itemBatchSerial_Id;    private int? _order;    private StockTransactionType _type;    private DateTime _date;    private decimal _quantity;    private decimal _valueAveragePurchasePrice;    private decimal _valueFIFO;    private decimal _valueOther;    private decimal _cost;    private decimal _costOfGoods;    private decimal _taxes;    private decimal _quantityInStock;    private decimal _quantityReserved;    private bool _recomputeNextTransactions;    private decimal _valueWAP;

        public virtual int Version { get { return _version; } set { SetProperty<int>(ref _version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return _modified; } set { SetProperty<DateTime?>(ref _modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return _created; } set { SetProperty<DateTime?>(ref _created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value); } }
        public virtual Guid Folder_Id { get { return _folder_Id; } internal set { SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value); } }
        public virtual Guid DocumentDetail_Id { get { return _documentDetail_Id; } set { SetProperty<Guid>(ref _documentDetail_Id, Names.DocumentDetail_Id, value); } }
        public virtual Guid Item_Id { get { return _item_Id; } set { SetProperty<Guid>(ref _item_Id, Names.Item_Id, value); } }
        public virtual Guid JournalLog_Id { get { return _journalLog_Id; } set { SetProperty<Guid>(ref _journalLog_Id, Names.JournalLog_Id, value); } }
        public virtual Guid Warehouse_Id { get { return _warehouse_Id; } set { SetProperty<Guid>(ref _warehouse_Id, Names.Warehouse_Id, value); } }
        public virtual Guid StockTransaction_Id { get { return _stockTransaction_Id; } set { SetProperty<Guid>(ref _stockTransaction_Id, Names.StockTransaction_Id, value); } }
        public virtual Guid ItemBatchSerial_Id { get { return _itemBatchSerial_Id; } set { SetProperty<Guid>(ref _itemBatchSerial_Id, Names.ItemBatchSerial_Id, value); } }
        public virtual int? Order { get { return _order; } set { SetProperty<int?>(ref _order, Names.Order, value); } }
        public virtual StockTransactionType Type { get { return _type; } set { SetProperty<StockTransactionType>(ref _type, Names.Type, value); } }
        public virtual DateTime Date { get { return _date; } set { SetProperty<DateTime>(ref _date, Names.Date, value); } }
        public virtual decimal Quantity { get { return _quantity; } set { SetProperty<decimal>(ref _quantity, Names.Quantity, value); } }
        public virtual decimal ValueAveragePurchasePrice { get { return _valueAveragePurchasePrice; } set { SetProperty<decimal>(ref _valueAveragePurchasePrice, Names.ValueAveragePurchasePrice, value); } }
        public virtual decimal ValueFIFO { get { return _valueFIFO; } set { SetProperty<decimal>(ref _valueFIFO, Names.ValueFIFO, value); } }
        public virtual decimal ValueOther { get { return _valueOther; } set { SetProperty<decimal>(ref _valueOther, Names.ValueOther, value); } }
        public virtual decimal Cost { get { return _cost; } set { SetProperty<decimal>(ref _cost, Names.Cost, value); } }
        public virtual decimal CostOfGoods { get { return _costOfGoods; } set { SetProperty<decimal>(ref _costOfGoods, Names.CostOfGoods, value); } }
        public virtual decimal Taxes { get { return _taxes; } set { SetProperty<decimal>(ref _taxes, Names.Taxes, value); } }
        public virtual decimal QuantityInStock { get { return _quantityInStock; } set { SetProperty<decimal>(ref _quantityInStock, Names.QuantityInStock, value); } }
        public virtual decimal QuantityReserved { get { return _quantityReserved; } set { SetProperty<decimal>(ref _quantityReserved, Names.QuantityReserved, value); } }
        public virtual bool RecomputeNextTransactions { get { return _recomputeNextTransactions; } set { SetProperty<bool>(ref _recomputeNextTransactions, Names.RecomputeNextTransactions, value); } }
        public virtual decimal ValueWAP { get { return _valueWAP; } set { SetProperty<decimal>(ref _valueWAP, Names.ValueWAP, value); } }


        #region Object References

        DocumentDetail _documentDetail;
        Item _item;
        JournalLog _journalLog;
        Warehouse _warehouse;
        StockTransaction _childStockTransaction;
        ItemBatchSerial _itemBatchSerial;
        Folder _folder;

        [DbIgnore]
        [MetaInfo(PropertyName = "DocumentDetail", ColumnId = "DocumentDetail_Id", PropertyType = "DocumentDetail")]
        public DocumentDetail DocumentDetail { get { return Bind<DocumentDetail>(ref _documentDetail, DocumentDetail_Id, false, Names.DocumentDetail); } set { Set<DocumentDetail>(ref _documentDetail, value, (p) => DocumentDetail_Id = p, false, Names.DocumentDetail); } }

        [DbIgnore]
        [MetaInfo(PropertyName = "Item", ColumnId = "Item_Id", PropertyType = "Item")]
        public Item Item { get { return Bind<Item>(ref _item, Item_Id, false, Names.Item); } set { Set<Item>(ref _item, value, (p) => Item_Id = p, false, Names.Item); } }

        [DbIgnore]
        [MetaInfo(PropertyName = "JournalLog", ColumnId = "JournalLog_Id", PropertyType = "JournalLog")]
        public JournalLog JournalLog { get { return Bind<JournalLog>(ref _journalLog, JournalLog_Id, false, Names.JournalLog); } set { Set<JournalLog>(ref _journalLog, value, (p) => JournalLog_Id = p, false, Names.JournalLog); } }

        [DbIgnore]
        [MetaInfo(PropertyName = "Warehouse", ColumnId = "Warehouse_Id", PropertyType = "Warehouse")]
        public Warehouse Warehouse { get { return Bind<Warehouse>(ref _warehouse, Warehouse_Id, false, Names.Warehouse); } set { Set<Warehouse>(ref _warehouse, value, (p) => Warehouse_Id = p, false, Names.Warehouse); } }

        [DbIgnore]
        [MetaInfo(PropertyName = "ChildStockTransaction", ColumnId = "StockTransaction_Id", PropertyType = "StockTransaction")]
        public StockTransaction ChildStockTransaction { get { return Bind<StockTransaction>(ref _childStockTransaction, StockTransaction_Id, false, "ChildStockTransaction"); } set { Set<StockTransaction>(ref _childStockTransaction, value, (p) => StockTransaction_Id = p, false, "ChildStockTransaction"); } }

        [DbIgnore]
        [MetaInfo(PropertyName = "ItemBatchSerial", ColumnId = "ItemBatchSerial_Id", PropertyType = "ItemBatchSerial")]
        public ItemBatchSerial ItemBatchSerial { get { return Bind<ItemBatchSerial>(ref _itemBatchSerial, ItemBatchSerial_Id, false, Names.ItemBatchSerial); } set { Set<ItemBatchSerial>(ref _itemBatchSerial, value, (p) => ItemBatchSerial_Id = p, false, Names.ItemBatchSerial); } }

        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder { get { return Bind<Folder>(ref _folder, Folder_Id, false, Names.Folder); } set { Set<Folder>(ref _folder, value, (p) => Folder_Id = p, true, Names.Folder); } }

        #endregion


        #region Gets Fields Description
        // Gets Description of Fields
        public class Names
        {
            
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string DocumentDetail_Id { get { return "DocumentDetail_Id"; } }
            public static string Item_Id { get { return "Item_Id"; } }
            public static string JournalLog_Id { get { return "JournalLog_Id"; } }
            public static string Warehouse_Id { get { return "Warehouse_Id"; } }
            public static string StockTransaction_Id { get { return "StockTransaction_Id"; } }
            public static string ItemBatchSerial_Id { get { return "ItemBatchSerial_Id"; } }
            public static string Order { get { return "Order"; } }
            public static string Type { get { return "Type"; } }
            public static string Date { get { return "Date"; } }
            public static string Quantity { get { return "Quantity"; } }
            public static string ValueAveragePurchasePrice { get { return "ValueAveragePurchasePrice"; } }
            public static string ValueFIFO { get { return "ValueFIFO"; } }
            public static string ValueOther { get { return "ValueOther"; } }
            public static string Cost { get { return "Cost"; } }
            public static string CostOfGoods { get { return "CostOfGoods"; } }
            public static string Taxes { get { return "Taxes"; } }
            public static string QuantityInStock { get { return "QuantityInStock"; } }
            public static string QuantityReserved { get { return "QuantityReserved"; } }
            public static string RecomputeNextTransactions { get { return "RecomputeNextTransactions"; } }
            public static string ValueWAP { get { return "ValueWAP"; } }
            public static string DocumentDetail
        {
             get { return "DocumentDetail"; }
        }
            
             public static string Item
        {
             get { return "Item"; }
        }
            
             public static string JournalLog
        {
             get { return "JournalLog"; }
        }
            
             public static string Warehouse
        {
             get { return "Warehouse"; }
        }
            
             public static string StockTransaction
        {
             get { return "StockTransaction"; }
        }
            
             public static string ItemBatchSerial
        {
             get { return "ItemBatchSerial"; }
        }
            

             public static string Folder
        {
             get { return "Folder"; }
        }
            
        }
        #endregion


        #region Mandatory Fields
        //Returns the list of mandatory Fields
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {new MandatoryField(Names.Item_Id, typeof(Guid), Names.Item)
               ,new MandatoryField(Names.JournalLog_Id, typeof(Guid), Names.JournalLog)
               ,new MandatoryField(Names.Warehouse_Id, typeof(Guid), Names.Warehouse)
               ,new MandatoryField(Names.Type, typeof(StockTransactionType), "")
               ,new MandatoryField(Names.Date, typeof(DateTime), "")

                };
            }
        }
        #endregion

        #region Clone Object
        /// <summary>
        /// This method clones the object StockTransaction
        /// </summary>
        /// <returns>Returns an independent copy of the StockTransaction object</returns>
        public StockTransaction CloneObject()
        {
            return new StockTransaction
            {
                Id = this.Id 
               ,  Version = this.Version
               ,  Modified = this.Modified 
               ,  ModifiedBy = this.ModifiedBy 
               ,  Created = this.Created 
               ,  CreatedBy = this.CreatedBy 
               ,  Folder_Id = this.Folder_Id 
               ,  DocumentDetail_Id = this.DocumentDetail_Id 
               ,  Item_Id = this.Item_Id 
               ,  JournalLog_Id = this.JournalLog_Id 
               ,  Warehouse_Id = this.Warehouse_Id 
               ,  StockTransaction_Id = this.StockTransaction_Id 
               ,  ItemBatchSerial_Id = this.ItemBatchSerial_Id 
               ,  Order = this.Order 
               ,  Type = this.Type 
               ,  Date = this.Date 
               ,  Quantity = this.Quantity 
               ,  ValueAveragePurchasePrice = this.ValueAveragePurchasePrice 
               ,  ValueFIFO = this.ValueFIFO 
               ,  ValueOther = this.ValueOther 
               ,  Cost = this.Cost 
               ,  CostOfGoods = this.CostOfGoods 
               ,  Taxes = this.Taxes 
               ,  QuantityInStock = this.QuantityInStock 
               ,  QuantityReserved = this.QuantityReserved 
               ,  RecomputeNextTransactions = this.RecomputeNextTransactions 
               ,  ValueWAP = this.ValueWAP 
            };

        }
        #endregion

        #region FasterCode Feature - Subcodes
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> lSubPropertyInfo = new List<SubPropertyInfo>();
            SubPropertyInfo info = new SubPropertyInfo();
            info.FieldReturn = CYTELIO.OM.Logistics.Item.Names.Code;
            info.ObjectPropertyType = typeof(Item);
            info.PropertyReferenceFrom = StockTransaction.Names.Item_Id;
            info.PropertyReferenceTo = CYTELIO.OM.Logistics.Item.Names.Id;
            info.PropertyName =Names.Item;
            lSubPropertyInfo.Add(info);
                
            info = new SubPropertyInfo();
            info.FieldReturn = CYTELIO.OM.Logistics.JournalLog.Names.Code;
            info.ObjectPropertyType = typeof(JournalLog);
            info.PropertyReferenceFrom = StockTransaction.Names.JournalLog_Id;
            info.PropertyReferenceTo = CYTELIO.OM.Logistics.JournalLog.Names.Id;
            info.PropertyName =Names.JournalLog;
            lSubPropertyInfo.Add(info);
                
            info = new SubPropertyInfo();
            info.FieldReturn = CYTELIO.OM.Logistics.Warehouse.Names.Code;
            info.ObjectPropertyType = typeof(Warehouse);
            info.PropertyReferenceFrom = StockTransaction.Names.Warehouse_Id;
            info.PropertyReferenceTo = CYTELIO.OM.Logistics.Warehouse.Names.Id;
            info.PropertyName =Names.Warehouse;
            lSubPropertyInfo.Add(info);
                

            return GetSubCode<StockTransaction>(Id, lSubPropertyInfo);
        }
        #endregion
        #endregion

    }
}
