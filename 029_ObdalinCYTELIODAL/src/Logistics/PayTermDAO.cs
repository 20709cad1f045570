/*
 * Turns one data row into a new PayTerm entity for BaseDAO<PayTerm>. A null row goes to the base.
 * Otherwise the entity is opened with BeginBinding(state), given its audit fields, PayMode_Id,
 * Code and Name, and closed with EndBinding.
 */
using System;
using Obdalin.CYTELIO.OM.Logistics;

namespace Obdalin.CYTELIO.DAL.Logistics
{
    public class PayTermDAO : BaseDAO<PayTerm>
    {
        protected override PayTerm GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // A null row is delegated to the base implementation.
            if(row == null) return base.GetObject(null, state);
            PayTerm _payterm = new PayTerm();

            _payterm.BeginBinding(state);
            _payterm.Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayTerm.Names.Id]);
            _payterm.Version = DbConverter.ToInt32(row[CYTELIO.OM.Logistics.PayTerm.Names.Version]);
            _payterm.Modified = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.PayTerm.Names.Modified]);
            _payterm.ModifiedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayTerm.Names.ModifiedBy]);
            _payterm.Created = DbConverter.ToDateTimeNullable(row[CYTELIO.OM.Logistics.PayTerm.Names.Created]);
            _payterm.CreatedBy = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayTerm.Names.CreatedBy]);
            _payterm.Folder_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayTerm.Names.Folder_Id]);
            // PayMode_Id is copied as a Guid only; no PayMode object is loaded here.
            _payterm.PayMode_Id = DbConverter.ToGuid(row[CYTELIO.OM.Logistics.PayTerm.Names.PayMode_Id]);
            _payterm.Code = DbConverter.ToString(row[CYTELIO.OM.Logistics.PayTerm.Names.Code]);
            _payterm.Name = DbConverter.ToString(row[CYTELIO.OM.Logistics.PayTerm.Names.Name]);

            // EndBinding closes the binding opened with the caller's state.
            _payterm.EndBinding();
            return _payterm;
        }

    }
}
