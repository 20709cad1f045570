/*
 * Turns a DataRow into a BatchOfStatements by overriding GetObject of BaseGlobalDAO. Each column
 * is read under the key in BatchOfStatements.Names and converted with DbConverter.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class BatchOfStatementsDAO : BaseGlobalDAO<BatchOfStatements>
    {
        protected override BatchOfStatements GetObject(DataRow row, ResultState state)
        {
            // A null row goes to the base implementation with the same state, so the result for a
            // missing row is whatever BaseGlobalDAO returns.
            if (row == null)
                return base.GetObject(null, state);

            BatchOfStatements o = new BatchOfStatements();
            // Every column assignment sits between BeginBinding(state) and EndBinding, so a newly
            // added column must be read inside that span. Only Modified and Created use the
            // nullable conversion.
            o.BeginBinding(state);
            o.Id = DbConverter.ToGuid(row[BatchOfStatements.Names.Id]);
            o.Version = DbConverter.ToInt32(row[BatchOfStatements.Names.Version]);
            o.Modified = DbConverter.ToDateTimeNullable(row[BatchOfStatements.Names.Modified]);
            o.ModifiedBy = DbConverter.ToGuid(row[BatchOfStatements.Names.ModifiedBy]);
            o.Created = DbConverter.ToDateTimeNullable(row[BatchOfStatements.Names.Created]);
            o.CreatedBy = DbConverter.ToGuid(row[BatchOfStatements.Names.CreatedBy]);
            o.Licence_Id = DbConverter.ToGuid(row[BatchOfStatements.Names.Licence_Id]);
            o.Type = DbConverter.ToInt32(row[BatchOfStatements.Names.Type]);
            o.Year = DbConverter.ToInt32(row[BatchOfStatements.Names.Year]);
            o.Month = DbConverter.ToInt32(row[BatchOfStatements.Names.Month]);
            o.Note = DbConverter.ToString(row[BatchOfStatements.Names.Note]);
            o.IsDeclared = DbConverter.ToBool(row[BatchOfStatements.Names.IsDeclared]);
            o.EndBinding();
            return o;
        }
    }
}
