/*
 * Turns one data row into a new PayMode entity for BaseDAO<PayMode>. A null row goes to the base
 * implementation. Otherwise the entity is opened with BeginBinding(state) and given the audit
 * fields, Code, Name, five boolean flags and a nullable Order. EndBinding then closes the entity.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class PayModeDAO : BaseDAO<PayMode>
    {
        protected override PayMode GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is passed to the base implementation.
            if(row == null) return base.GetObject(null, state);
            PayMode _paymode = new PayMode();

            _paymode.BeginBinding(state);
            _paymode.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayMode.Names.Id]);
            _paymode.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.PayMode.Names.Version]);
            _paymode.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.PayMode.Names.Modified]);
            _paymode.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayMode.Names.ModifiedBy]);
            _paymode.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.PayMode.Names.Created]);
            _paymode.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayMode.Names.CreatedBy]);
            _paymode.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayMode.Names.Folder_Id]);
            _paymode.Code = DbConverter.ToString(row[CYTELIO.OM.Logistics.PayMode.Names.Code]);
            _paymode.Name = DbConverter.ToString(row[CYTELIO.OM.Logistics.PayMode.Names.Name]);
            // Five flags follow, from IsCash through IsComment, each read with DbConverter.ToBool.
            _paymode.IsCash = DbConverter.ToBool(row[CYTELIO.OM.Logistics.PayMode.Names.IsCash]);
            _paymode.IsCashInCurrency = DbConverter.ToBool(row[CYTELIO.OM.Logistics.PayMode.Names.IsCashInCurrency]);
            _paymode.IsReturnAllowed = DbConverter.ToBool(row[CYTELIO.OM.Logistics.PayMode.Names.IsReturnAllowed]);
            _paymode.IsDeposit = DbConverter.ToBool(row[CYTELIO.OM.Logistics.PayMode.Names.IsDeposit]);
            _paymode.IsComment = DbConverter.ToBool(row[CYTELIO.OM.Logistics.PayMode.Names.IsComment]);
            // Order uses ToInt32Nullable, so a pay mode can carry no order value.
            // JournalLogTypeDAO, by contrast, reads its Order with the non-nullable ToInt32.
            _paymode.Order = DbConverter.ToInt32Nullable(row[CYTELIO.OM.Logistics.PayMode.Names.Order]);

            // Binding is closed only after the last column is set.
            _paymode.EndBinding();
            return _paymode;
        }

    }
}
