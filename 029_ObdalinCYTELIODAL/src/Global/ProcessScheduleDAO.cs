/*
 * Reads ProcessSchedule records and removes every schedule of a given process. The Process and
 * Guid overloads of Terminate each put a Process_Id condition on a fresh DAO and call its
 * parameterless Delete. ProcessDAO.TerminateCommit calls the Process overload after clearing the
 * queue and before removing the process. GetObject binds a schedule row, including its validity
 * and timing dates.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
	public class ProcessScheduleDAO : BaseGlobalDAO<ProcessSchedule>
	{
		public void Terminate(Process process)
		{
			// Reads process.Id, so passing a null process throws before any criteria is built.
			BaseGlobalDAO<ProcessSchedule> processScheduleDao = new ProcessScheduleDAO();
			processScheduleDao.CreateCriteria().Add(Condition.Eq(ProcessSchedule.Names.Process_Id, process.Id));
			processScheduleDao.Delete();
		}


		public void Terminate(Guid processId)
		{
			// Works the same as the Process overload, but is keyed directly by the process id.
			BaseGlobalDAO<ProcessSchedule> processScheduleDao = new ProcessScheduleDAO();
			processScheduleDao.CreateCriteria().Add(Condition.Eq(ProcessSchedule.Names.Process_Id, processId));
			processScheduleDao.Delete();
		}

        protected override ProcessSchedule GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            ProcessSchedule pSObj = new ProcessSchedule();
            pSObj.BeginBinding(state);
            pSObj.Id = DbConverter.ToGuid(row[ProcessSchedule.Names.Id]);
            pSObj.Version = DbConverter.ToInt32(row[ProcessSchedule.Names.Version]);
            pSObj.Modified = DbConverter.ToDateTimeNullable(row[ProcessSchedule.Names.Modified]);
            pSObj.ModifiedBy = DbConverter.ToGuid(row[ProcessSchedule.Names.ModifiedBy]);
            pSObj.Created = DbConverter.ToDateTimeNullable(row[ProcessSchedule.Names.Created]);
            pSObj.CreatedBy = DbConverter.ToGuid(row[ProcessSchedule.Names.CreatedBy]);
            pSObj.Folder_Id = DbConverter.ToGuid(row[ProcessSchedule.Names.Folder_Id]);
            pSObj.Process_Id = DbConverter.ToGuid(row[ProcessSchedule.Names.Process_Id]);
            // Type is read as text and parsed into OM.ProcessScheduleType.
            pSObj.Type = DbConverter.ToEnum <OM.ProcessScheduleType>(Convert.ToString(row[ProcessSchedule.Names.Type]));
            pSObj.Active = DbConverter.ToBool(row[ProcessSchedule.Names.Active]);
            // ValidFrom, ValidTo, SpecificTime and ActiveDate use the non-nullable
            // DbConverter.ToDateTime, unlike Modified and Created. What a database null becomes in
            // these four columns is therefore decided by DbConverter.
            pSObj.ValidFrom = DbConverter.ToDateTime(row[ProcessSchedule.Names.ValidFrom]);
            pSObj.ValidTo = DbConverter.ToDateTime(row[ProcessSchedule.Names.ValidTo]);
            // The lower-case deleted column is bound as a boolean, next to Active.
            pSObj.deleted = DbConverter.ToBool(row[ProcessSchedule.Names.deleted]);
            pSObj.SpecificTime = DbConverter.ToDateTime(row[ProcessSchedule.Names.SpecificTime]);
            pSObj.ActiveDate = DbConverter.ToDateTime(row[ProcessSchedule.Names.ActiveDate]);
            pSObj.EndPoint = DbConverter.ToString(row[ProcessSchedule.Names.EndPoint]);
            pSObj.EndBinding();
            return pSObj;
        }
    }
}
