/*
 * Turns one data row into a new PayCodeRate entity for BaseDAO<PayCodeRate>. A null row goes to
 * the base; otherwise the entity is opened with BeginBinding(state), filled through DbConverter,
 * and closed with EndBinding.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class PayCodeRateDAO : BaseDAO<PayCodeRate>
    {
        protected override PayCodeRate GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is delegated to the base implementation.
            if(row == null) return base.GetObject(null, state);
            PayCodeRate _paycoderate = new PayCodeRate();

            _paycoderate.BeginBinding(state);
            _paycoderate.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayCodeRate.Names.Id]);
            _paycoderate.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.PayCodeRate.Names.Version]);
            _paycoderate.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.PayCodeRate.Names.Modified]);
            _paycoderate.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayCodeRate.Names.ModifiedBy]);
            _paycoderate.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.PayCodeRate.Names.Created]);
            _paycoderate.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayCodeRate.Names.CreatedBy]);
            _paycoderate.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayCodeRate.Names.Folder_Id]);
            // PayTerm_Id and PayCode_Id are the two Guid keys of the row. Rate, read just below as
            // a decimal, is its only value column.
            _paycoderate.PayTerm_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayCodeRate.Names.PayTerm_Id]);
            _paycoderate.PayCode_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayCodeRate.Names.PayCode_Id]);
            _paycoderate.Rate = DbConverter.ToDecimal(row[CYTELIO.OM.Logistics.PayCodeRate.Names.Rate]);

            // EndBinding closes the binding opened with the caller's state before the entity is
            // returned.
            _paycoderate.EndBinding();
            return _paycoderate;
        }

    }
}
