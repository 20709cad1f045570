/*
 * Turns one data row into a new StockTransaction entity for BaseDAO<StockTransaction>, the widest
 * mapping among these DAOs. A null row goes to the base implementation. Otherwise the entity is
 * opened with BeginBinding(state) and each column is looked up in StockTransaction.Names and
 * converted by DbConverter. The fields are Guid keys, an order, an enum type, a date, quantity and
 * valuation decimals, and one boolean flag. EndBinding closes the entity before it is returned.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class StockTransactionDAO : BaseDAO<StockTransaction>
    {
        protected override StockTransaction GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is handed to the base implementation instead of being mapped.
            if(row == null) return base.GetObject(null, state);
            StockTransaction _stocktransaction = new StockTransaction();

            // The caller's result state is applied before any property is set, and every
            // assignment stays between this call and EndBinding.
            _stocktransaction.BeginBinding(state);
            _stocktransaction.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.Id]);
            _stocktransaction.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.StockTransaction.Names.Version]);
            _stocktransaction.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.StockTransaction.Names.Modified]);
            _stocktransaction.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.ModifiedBy]);
            _stocktransaction.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.StockTransaction.Names.Created]);
            _stocktransaction.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.CreatedBy]);
            _stocktransaction.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.Folder_Id]);
            // Six Guid keys follow: DocumentDetail_Id, Item_Id, JournalLog_Id, Warehouse_Id, a
            // StockTransaction_Id column of this same entity, and ItemBatchSerial_Id. Only the ids
            // are copied.
            _stocktransaction.DocumentDetail_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.DocumentDetail_Id]);
            _stocktransaction.Item_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.Item_Id]);
            _stocktransaction.JournalLog_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.JournalLog_Id]);
            _stocktransaction.Warehouse_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.Warehouse_Id]);
            _stocktransaction.StockTransaction_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.StockTransaction_Id]);
            _stocktransaction.ItemBatchSerial_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.StockTransaction.Names.ItemBatchSerial_Id]);
            // Order is nullable here, while Date is read with the non-nullable ToDateTime, unlike
            // the nullable audit dates above.
            _stocktransaction.Order = DbConverter.ToInt32Nullable(row[CYTELIO.OM.Logistics.StockTransaction.Names.Order]);
            // Type is read as text and parsed into StockTransactionType by DbConverter.ToEnum.
            _stocktransaction.Type = DbConverter.ToEnum<CYTELIO.OM.StockTransactionType>(Convert.ToString(row[CYTELIO.OM.Logistics.StockTransaction.Names.Type]));
            _stocktransaction.Date = DbConverter.ToDateTime(row[CYTELIO.OM.Logistics.StockTransaction.Names.Date]);
            _stocktransaction.Quantity = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.Quantity]);
            // ValueAveragePurchasePrice, ValueFIFO, ValueOther and ValueWAP are four separate
            // decimal valuations. ValueWAP is read last, after the flag.
            _stocktransaction.ValueAveragePurchasePrice = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.ValueAveragePurchasePrice]);
            _stocktransaction.ValueFIFO = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.ValueFIFO]);
            _stocktransaction.ValueOther = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.ValueOther]);
            _stocktransaction.Cost = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.Cost]);
            _stocktransaction.CostOfGoods = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.CostOfGoods]);
            _stocktransaction.Taxes = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.Taxes]);
            // QuantityInStock and QuantityReserved are stored on each transaction row as decimals,
            // next to Quantity.
            _stocktransaction.QuantityInStock = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.QuantityInStock]);
            _stocktransaction.QuantityReserved = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.QuantityReserved]);
            // RecomputeNextTransactions is the only boolean column in this mapping.
            _stocktransaction.RecomputeNextTransactions = DbConverter.ToBool(row[CYTELIO.OM.Logistics.StockTransaction.Names.RecomputeNextTransactions]);
            _stocktransaction.ValueWAP = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.StockTransaction.Names.ValueWAP]);

            // Binding ends only after all columns are assigned.
            _stocktransaction.EndBinding();
            return _stocktransaction;
        }

    }
}
