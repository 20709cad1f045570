/*
 * Reads a DisallowedExpenseRate from one DataRow for BaseDAO<DisallowedExpenseRate>. A null row is
 * passed with the ResultState to the base GetObject. Otherwise a new rate gets its audit columns,
 * its DisallowedExpense_Id link, a validity range and a rate between BeginBinding(state) and
 * EndBinding().
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class DisallowedExpenseRateDAO : BaseDAO<DisallowedExpenseRate>
    {
        protected override DisallowedExpenseRate GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            DisallowedExpenseRate value = new DisallowedExpenseRate();
            value.BeginBinding(state);
            value.Id = DbConverter.ToGuid(row[DisallowedExpenseRate.Names.Id]);
            value.Version = DbConverter.ToInt32(row[DisallowedExpenseRate.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[DisallowedExpenseRate.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[DisallowedExpenseRate.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[DisallowedExpenseRate.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[DisallowedExpenseRate.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[DisallowedExpenseRate.Names.Folder_Id]);
            value.DisallowedExpense_Id = DbConverter.ToGuid(row[DisallowedExpenseRate.Names.DisallowedExpense_Id]);
            // As in DisallowedExpenseDAO, the start date is read as required and the end date as
            // nullable.
            value.ValidFrom = DbConverter.ToDateTime(row[DisallowedExpenseRate.Names.ValidFrom]);
            value.ValidTo = DbConverter.ToDateTimeNullable(row[DisallowedExpenseRate.Names.ValidTo]);
            // Rate is nullable here, unlike the plain decimal Rate read by DeductibilityRateDAO.
            value.Rate = DbConverter.ToDecimalNullable(row[DisallowedExpenseRate.Names.Rate]);
            value.EndBinding();
            return value;
        }
    }
}
