/*
 * Maps a DataRow to a new DeductibilityRate for BaseDAO<DeductibilityRate>. A null row and its
 * ResultState are passed on to the base GetObject; otherwise the audit columns, rate and name are
 * copied between BeginBinding(state) and EndBinding().
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class DeductibilityRateDAO : BaseDAO<DeductibilityRate>
    {
        protected override DeductibilityRate GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            DeductibilityRate value = new DeductibilityRate();
            value.BeginBinding(state);
            value.Id = DbConverter.ToGuid(row[DeductibilityRate.Names.Id]);
            value.Version = DbConverter.ToInt32(row[DeductibilityRate.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[DeductibilityRate.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[DeductibilityRate.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[DeductibilityRate.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[DeductibilityRate.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[DeductibilityRate.Names.Folder_Id]);
            // Rate uses the plain decimal converter, not a nullable one. The row must hold every
            // column named by DeductibilityRate.Names, since the DataRow indexer throws on an
            // unknown name.
            value.Rate = DbConverter.ToDecimal(row[DeductibilityRate.Names.Rate]);
            value.Name = DbConverter.ToString(row[DeductibilityRate.Names.Name]);
            value.EndBinding();
            return value;
        }
    }
}
