/*
 * Reads ProcessQueue entries and removes them, either one entry at a time or every entry of a
 * given process. The Process and Guid overloads of Terminate build the same Process_Id condition
 * on a fresh DAO and call its parameterless Delete. ProcessDAO.TerminateCommit uses them to clear
 * a process's queue before the process itself is removed.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class ProcessQueueDAO : BaseGlobalDAO<ProcessQueue>
	{
		public void Terminate(ProcessQueue queue)
		{
			// Removes the single queue entry passed in, through a new DAO instance.
			new ProcessQueueDAO().Delete(queue);
		}

		public void Terminate(Process process)
		{
			// Matches on process.Id, so a null process throws a NullReferenceException before any
			// deletion.
			BaseGlobalDAO<ProcessQueue> processQueueDao = new ProcessQueueDAO();
			processQueueDao.CreateCriteria().Add(Condition.Eq(ProcessQueue.Names.Process_Id, process.Id));
			processQueueDao.Delete();
		}

		public void Terminate(Guid processId)
		{
			// Works the same as the Process overload, but takes the id directly when no Process
			// object is at hand.
			BaseGlobalDAO<ProcessQueue> processQueueDao = new ProcessQueueDAO();
			processQueueDao.CreateCriteria().Add(Condition.Eq(ProcessQueue.Names.Process_Id, processId));
			processQueueDao.Delete();
		}
		
		protected override ProcessQueue GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            ProcessQueue pQObj = new ProcessQueue();
            pQObj.BeginBinding(state);
            pQObj.Id = DbConverter.ToGuid(row[ProcessQueue.Names.Id]);
            pQObj.Version = DbConverter.ToInt32(row[ProcessQueue.Names.Version]);
            pQObj.Modified = DbConverter.ToDateTimeNullable(row[ProcessQueue.Names.Modified]);
            pQObj.ModifiedBy = DbConverter.ToGuid(row[ProcessQueue.Names.ModifiedBy]);
            pQObj.Created = DbConverter.ToDateTimeNullable(row[ProcessQueue.Names.Created]);
            pQObj.CreatedBy = DbConverter.ToGuid(row[ProcessQueue.Names.CreatedBy]);
            pQObj.Process_Id = DbConverter.ToGuid(row[ProcessQueue.Names.Process_Id]);
            pQObj.Schedule_Id = DbConverter.ToGuid(row[ProcessQueue.Names.Schedule_Id]);
            // Start, Started and Ended are nullable dates, so a queue entry can exist before it
            // has started or ended.
            pQObj.Start = DbConverter.ToDateTimeNullable(row[ProcessQueue.Names.Start]);
            pQObj.Started = DbConverter.ToDateTimeNullable(row[ProcessQueue.Names.Started]);
            pQObj.Ended = DbConverter.ToDateTimeNullable(row[ProcessQueue.Names.Ended]);
            pQObj.Status = DbConverter.ToInt32(row[ProcessQueue.Names.Status]);
            // StatusNoteLocId is nullable, while Status is always read as a plain Int32.
            pQObj.StatusNoteLocId = DbConverter.ToInt32Nullable(row[ProcessQueue.Names.StatusNoteLocId]);
            pQObj.StatusError = DbConverter.ToString(row[ProcessQueue.Names.StatusError]);
            pQObj.Active = DbConverter.ToBool(row[ProcessQueue.Names.Active]);
            pQObj.EndBinding();
            return pQObj;
        }
    }
}
