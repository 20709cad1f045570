/*
 * Turns one data row into a new JournalLogType entity by overriding the GetObject hook of
 * BaseDAO<JournalLogType>. A null row goes to the base implementation. Otherwise the entity is
 * opened with BeginBinding(state) and each column is looked up by its constant in
 * JournalLogType.Names. DbConverter converts each value to the property's type, and EndBinding
 * closes the entity before it is returned. Every assignment sits between the two binding calls.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class JournalLogTypeDAO : BaseDAO<JournalLogType>
    {
        protected override JournalLogType GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is handed to the base implementation instead of producing a half-filled
            // entity.
            if(row == null) return base.GetObject(null, state);
            JournalLogType _journaltype = new JournalLogType();

            // Binding is opened with the caller's result state before any property is set, and
            // every assignment below stays between this call and EndBinding.
            _journaltype.BeginBinding(state);
            _journaltype.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogType.Names.Id]);
            _journaltype.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.JournalLogType.Names.Version]);
            // Audit dates use the nullable converter, while the audit user columns go through
            // ToGuid.
            _journaltype.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.JournalLogType.Names.Modified]);
            _journaltype.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogType.Names.ModifiedBy]);
            _journaltype.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.JournalLogType.Names.Created]);
            _journaltype.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogType.Names.CreatedBy]);
            _journaltype.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.JournalLogType.Names.Folder_Id]);
            _journaltype.Code = DbConverter.ToString(row[CYTELIO.OM.Logistics.JournalLogType.Names.Code]);
            _journaltype.Order = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.JournalLogType.Names.Order]);
            _journaltype.Name = DbConverter.ToString(row[CYTELIO.OM.Logistics.JournalLogType.Names.Name]);
            _journaltype.IsProspect = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogType.Names.IsProspect]);
            _journaltype.IsWarehouseFrom = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogType.Names.IsWarehouseFrom]);
            _journaltype.IsWarehouseTo = DbConverter.ToBool(row[CYTELIO.OM.Logistics.JournalLogType.Names.IsWarehouseTo]);
            // Category is stored as text, so the cell goes through Convert.ToString and
            // DbConverter.ToEnum maps it to JournalLogTypeCategory. StockTransactionType on the
            // next line is read the same way.
            _journaltype.Category = DbConverter.ToEnum<CYTELIO.OM.JournalLogTypeCategory>(Convert.ToString(row[CYTELIO.OM.Logistics.JournalLogType.Names.Category]));
            _journaltype.StockTransactionType = DbConverter.ToEnum<CYTELIO.OM.StockTransactionType>(Convert.ToString(row[CYTELIO.OM.Logistics.JournalLogType.Names.StockTransactionType]));
            _journaltype.CoefTurnOver = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.JournalLogType.Names.CoefTurnOver]);
            _journaltype.CoefStock = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.JournalLogType.Names.CoefStock]);
            _journaltype.CoefStockFuture = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.JournalLogType.Names.CoefStockFuture]);

            _journaltype.EndBinding();
            return _journaltype;
        }

    }
}
