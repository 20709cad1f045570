/*
 * Handles Process records. The handling covers an optional default filter on the current folder,
 * soft deletion, and terminating processes together with their queue entries and schedules.
 * GetDefaultFilter restricts queries to DALEngine.CurrentContext.FolderId, but only when there is
 * a context with a non-empty folder and DefaultFilter is true. Delete and DeleteCommit mark a
 * process as Deleted and save it instead of removing the row. Both TerminateCommit overloads
 * remove the queue entries (ProcessQueueDAO), then the schedules (ProcessScheduleDAO), then the
 * process, all inside a DALGlobalTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class ProcessDAO : BaseGlobalDAO<Process> 
    {
        public ProcessDAO() : base() { }
        /// <summary>
        /// The flag is stored in DefaultFilter, which GetDefaultFilter reads. The parameterless
        /// constructor leaves DefaultFilter at whatever value the base class sets.
        /// </summary>
        public ProcessDAO(bool defaultFilter) : base()
        {
            this.DefaultFilter = defaultFilter;
        }

        protected override IList<Condition> GetDefaultFilter()
        {
            // if there is no user context in the DALEngine, the DefaultFilter is not applicable, 
            // since the purpose of the filter is to retrieve data for the user/folder in the context
            // if DefaultFilter property is false, it means user filter should be ignored

            if (DALEngine.CurrentContext == null ||
                DALEngine.CurrentContext.FolderId == Guid.Empty ||
                this.DefaultFilter == false)
            {
                return null;
            }
            else
            {
                // The filter is a single condition, Folder_Id equals the context folder. In the
                // other cases the method returns null.
                return new List<Condition>
                {
                    Condition.Eq(Process.Names.Folder_Id, DALEngine.CurrentContext.FolderId),
                };
            }
        }

		internal IList<Process> GetProcess(Module module)
		{
			// This uses a new ProcessDAO created with the parameterless constructor, so the base
			// default for DefaultFilter applies to this query.
			BaseGlobalDAO<Process> processDao = new ProcessDAO();

			return processDao.CreateCriteria().Add(Condition.Eq(Process.Names.Module_Id, module.Id)).List<Process>();
		}

        public override void Delete(Process deletedObject)
        {
            // This is a soft delete: the row stays in the table, Deleted is set to true, and the
            // object is saved through SaveOrUpdate.
            deletedObject.Deleted = true;
            base.SaveOrUpdate(deletedObject);
        }

        public override bool DeleteCommit(Process deletedObject)
        {
            // Any exception from the save is caught and reported only as false, and the exception
            // itself is not passed on.
            try
            {
                deletedObject.Deleted = true;
                base.SaveOrUpdateCommit(deletedObject);
                return true;
            }
            catch
            {
                return false; 
            }
        }

		public void TerminateProcess(Guid id)
		{
			BaseGlobalDAO<Process> processDao = new ProcessDAO();
			// The condition is added to this DAO's criteria, and the parameterless Delete is then
			// called on the same instance. Both steps need that one object.
			processDao.CreateCriteria().Add(Condition.Eq(Process.Names.Id, id));
			processDao.Delete(); 
		}

		public void TerminateCommit(Process process)
		{
			// A null process returns at once, and no transaction is opened.
			if (process == null)
			{
				return; 
			}

			// The queue entries, the schedules and the process are removed in one transaction.
			// Commit is reached only if none of the three calls throws.
			using (DALGlobalTransaction transaction = new DALGlobalTransaction())
			{
				//remove the process file from the queue
				ProcessQueueDAO processQueueDao = new ProcessQueueDAO();
				processQueueDao.Terminate(process);

				//remove the process schedule 
				ProcessScheduleDAO processScheduleDao = new ProcessScheduleDAO();
				processScheduleDao.Terminate(process);

				//remove the process
				BaseGlobalDAO<Process> processDao = new BaseGlobalDAO<Process>();
				// The DAO here is a plain BaseGlobalDAO<Process>, so this class's soft-delete
				// override of Delete is not used for this call.
				processDao.Delete(process);
				transaction.Commit(); 
			}
		}

		/// <summary>
		/// Removes the processes given in the processes list
		/// </summary>
		/// <param name="processes">List of proceess that should be deleted</param>
		public void TerminateCommit(IList<Process> processes)
		{
			// A null or empty list returns without opening a transaction.
			if (processes.IsNULLOrEmpty())
			{
				return;
			}

			// Processes are handled in batches of at most 1000, covering [start, end). For
			// example, 2500 items run as [0,1000), [1000,2000) and [2000,2500), which is three
			// transactions.
			int max = processes.Count;
			int start = 0;
			int end = 1000;
			
			// A list shorter than 1000, say 300 items, makes the first and only batch [0,300).
			if (end > max)
			{
				end = max;
			}

			do
			{
				//the deletion is performed in batches 
				using (DALGlobalTransaction transaction = new DALGlobalTransaction())
				{					
					for (int i = start; i < end; i++)
					{
                        //remove the process file from the queue
                        ProcessQueueDAO processQueueDao = new ProcessQueueDAO();
                        processQueueDao.Terminate(processes[i]);

                        //remove the process schedule 
                        ProcessScheduleDAO processScheduleDao = new ProcessScheduleDAO();
                        processScheduleDao.Terminate(processes[i]);

						//remove the process
                        BaseDAO<Process> processDao = new BaseDAO<Process>();
						processDao.Delete(processes[i]);						
					}

					transaction.Commit(); 
				}

				// The next batch starts where the last one ended. End is capped at max so that the
				// last batch does not index past the list.
				start = end; 
				if (end + 1000 > max)
				{
					end = max;
				}
				else
				{
					end += 1000; 
				}
			}
			while (start < max);			
		}

        protected override Process GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            Process p = new Process();
            p.BeginBinding(state);
            p.Id = DbConverter.ToGuid(row[Process.Names.Id]);
            p.Version = DbConverter.ToInt32(row[Process.Names.Version]);
            p.Modified = DbConverter.ToDateTimeNullable(row[Process.Names.Modified]);
            p.ModifiedBy = DbConverter.ToGuid(row[Process.Names.ModifiedBy]);
            p.Created = DbConverter.ToDateTimeNullable(row[Process.Names.Created]);
            p.CreatedBy = DbConverter.ToGuid(row[Process.Names.CreatedBy]);
            p.Module_Id = DbConverter.ToGuid(row[Process.Names.Module_Id]);
            p.Folder_Id = DbConverter.ToGuid(row[Process.Names.Folder_Id]);
            p.Name = DbConverter.ToString(row[Process.Names.Name]);
            // The process Type is read as text and parsed into OM.ProcessType.
            p.Type = DbConverter.ToEnum <OM.ProcessType>(Convert.ToString(row[Process.Names.Type]));
            p.Status = DbConverter.ToInt32(row[Process.Names.Status]);
            p.PercentageDone = DbConverter.ToInt32(row[Process.Names.PercentageDone]);
            p.Active = DbConverter.ToBool(row[Process.Names.Active]);
            p.Deleted = DbConverter.ToBool(row[Process.Names.Deleted]);
            // The two configuration/context blobs and their temporary copies are each read as byte
            // arrays.
            p.DALConfig = DbConverter.ToByteArray(row[Process.Names.DALConfig]);
            p.DALContext = DbConverter.ToByteArray(row[Process.Names.DALContext]);
            p.DALConfigTemp = DbConverter.ToByteArray(row[Process.Names.DALConfigTemp]);
            p.DALContextTemp = DbConverter.ToByteArray(row[Process.Names.DALContextTemp]);
            p.EndPoint = DbConverter.ToString(row[Process.Names.EndPoint]);
            p.EndBinding();
            return p;
        }
    }
}
