/*
 * Removes all processes of a folder together with their dependent rows, and writes one process's
 * completion percentage. Delete builds one detached subquery that selects the ids of the folder's
 * processes. It reuses that subquery to delete parameter values, queue entries and schedules, and
 * only then deletes the processes themselves. UpdatePercentedDone runs a set-based update of a
 * single column inside its own global transaction.
 */
using System;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
	internal class BmGlobalProcess
    {
        #region Internals

        internal static void Delete(Guid folderId)
        {
            // The subquery, aliased "process", reads Process rows each time a child delete runs,
            // so the processes must be deleted last; removing them first would empty the subquery
            // and leave the child rows behind.
            ICriteria criteria = DetachedCriteria.For<OM.Global.Process>("process");
            criteria.Add(Condition.Eq("process." + Obdalin.CYTELIO.OM.Global.Process.Names.Folder_Id, folderId));
            criteria.SetProjection(Projections.Property("process." + Obdalin.CYTELIO.OM.Global.Process.Names.Id));
            ProcessParamValueDAO processParamValueDao = new ProcessParamValueDAO();
            processParamValueDao.CreateCriteria().Add(Condition.In(Obdalin.CYTELIO.OM.Global.ProcessParamValue.Names.Process_Id, Projections.SubQuery(criteria)));
            processParamValueDao.Delete();

            ProcessQueueDAO processQueueDao = new ProcessQueueDAO();
            processQueueDao.CreateCriteria().Add(Condition.In(Obdalin.CYTELIO.OM.Global.ProcessQueue.Names.Process_Id, Projections.SubQuery(criteria)));
            processQueueDao.Delete();

            ProcessScheduleDAO processScheduleDao = new ProcessScheduleDAO();
            processScheduleDao.CreateCriteria().Add(Condition.In(Obdalin.CYTELIO.OM.Global.ProcessSchedule.Names.Process_Id, Projections.SubQuery(criteria)));
            processScheduleDao.Delete();

            ProcessDAO processDao = new ProcessDAO();
            processDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Process.Names.Folder_Id, folderId));
            processDao.Delete();
        }

        internal static void UpdatePercentedDone(Guid processId, int percentage)
        {
            // Nothing is written unless IsSet() holds for the id.
            if (processId.IsSet())
            {
                using (DALGlobalTransaction trans = new DALGlobalTransaction())
                {
                    System.Collections.Generic.Dictionary<string, Projections> updateProjections = new System.Collections.Generic.Dictionary<string, Projections>();
                    // Only PercentageDone is written, and no entity is loaded; for example, 75 is
                    // sent as an Int32 constant and stored in that column as 75.
                    updateProjections.Add(Obdalin.CYTELIO.OM.Global.Process.Names.PercentageDone, Projections.Constant(percentage, DataType.Int32));

                    ProcessDAO processDao = new ProcessDAO();
                    processDao.CreateCriteria().Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.Process.Names.Id, processId)).SetUpdateProjections(updateProjections);
                    processDao.Update();
                    trans.Commit();
                }
            }
        }
        #endregion
    }
}
