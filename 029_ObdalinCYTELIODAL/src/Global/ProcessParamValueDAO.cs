/*
 * Reads the key/value parameter records that belong to a process, and deletes all of a process's
 * parameters at once. Delete(Guid) filters on Process_Id. GetObject converts a row into a
 * ProcessParamValue, with both Key and Value read as strings.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class ProcessParamValueDAO : BaseGlobalDAO<ProcessParamValue>
    {
        public void Delete(Guid processId)
        {
            // A new DAO instance holds the Process_Id condition, and its parameterless Delete is
            // called. Every value row of that process matches the condition, not just a single
            // one.
            var dao = new ProcessParamValueDAO();
            dao.CreateCriteria().Add(Condition.Eq(ProcessParamValue.Names.Process_Id, processId));
            dao.Delete();
        }
        protected override ProcessParamValue GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            var prvObj = new ProcessParamValue();
            prvObj.BeginBinding(state);
            prvObj.Id = DbConverter.ToGuid(row[ProcessParamValue.Names.Id]);
            prvObj.Process_Id = DbConverter.ToGuid(row[ProcessParamValue.Names.Process_Id]);
            prvObj.Key = DbConverter.ToString(row[ProcessParamValue.Names.Key]);
            prvObj.Value = DbConverter.ToString(row[ProcessParamValue.Names.Value]);
            prvObj.EndBinding();
            return prvObj;
        }
    }
}
