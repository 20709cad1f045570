/*
 * Reads and writes InstalledAssembly records for the global data layer. Deleting one is a soft
 * delete: the Deleted flag is set and the object is saved again. Terminate does its delete work
 * inside a DALGlobalTransaction and commits it. GetObject turns one DataRow into an
 * InstalledAssembly.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;


namespace Obdalin.CYTELIO.DAL.Global
{
	public class InstalledAssemblyDAO : BaseGlobalDAO<InstalledAssembly>
	{
        /// <summary>
        /// The row is kept; only its Deleted flag changes, and SaveOrUpdate persists it.
        /// </summary>
        public override void Delete(InstalledAssembly deletedObject)
        {
            deletedObject.Deleted = true;
            SaveOrUpdate(deletedObject);
        }

        /// <summary>
        /// This is the same soft delete through SaveOrUpdateCommit. Any exception is caught and
        /// turned into false, so callers must check the result. Deleted stays true on the passed
        /// object even when saving fails.
        /// </summary>
        public override Boolean DeleteCommit(InstalledAssembly deletedObject)
        {
            try
            {
                deletedObject.Deleted = true;

                SaveOrUpdateCommit(deletedObject);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public Boolean Terminate(InstalledAssembly deletedObject)
        {
            try
            {
                // tr.Commit is reached only if building the criteria and Delete() both return
                // without throwing.
                using (DALGlobalTransaction tr = new DALGlobalTransaction())
                {
                    ICriteria criteria = CreateCriteria();
                    // The criteria are matched on the assembly's Id.
                    criteria.Add(Condition.Eq(InstalledAssembly.Names.Id, deletedObject.Id));

                    Delete();
                    tr.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure in the transaction block is reported as false rather than rethrown.
                return false;
            }
        }

        #region Private Methods

        #endregion

        #region IInternalReadDAO

		protected override InstalledAssembly GetObject(DataRow row, ResultState state)
		{
			// A null row is handed to the base implementation instead of being mapped here.
			if (row == null)
				return base.GetObject(null, state);

			InstalledAssembly installedAssembly = new InstalledAssembly();
			// All property assignments sit between BeginBinding(state) and EndBinding(), so any
			// new column must be set inside that bracket.
			installedAssembly.BeginBinding(state);
			installedAssembly.Id = DbConverter.ToGuid(row[InstalledAssembly.Names.Id]);
			installedAssembly.Version = DbConverter.ToInt32(row[InstalledAssembly.Names.Version]);
			installedAssembly.Modified = DbConverter.ToDateTimeNullable(row[InstalledAssembly.Names.Modified]);
			installedAssembly.ModifiedBy = DbConverter.ToGuid(row[InstalledAssembly.Names.ModifiedBy]);
			installedAssembly.Created = DbConverter.ToDateTimeNullable(row[InstalledAssembly.Names.Created]);
			installedAssembly.CreatedBy = DbConverter.ToGuid(row[InstalledAssembly.Names.CreatedBy]);
			installedAssembly.Deleted = DbConverter.ToBool(row[InstalledAssembly.Names.Deleted]);
			installedAssembly.Name = DbConverter.ToString(row[InstalledAssembly.Names.Name]);
			installedAssembly.DisplayName = DbConverter.ToString(row[InstalledAssembly.Names.DisplayName]);
			installedAssembly.Level = DbConverter.ToInt32(row[InstalledAssembly.Names.Level]);
			// Index and Size use nullable converters, while Level and Type do not, so a change in
			// column nullability must be matched here.
			installedAssembly.Index = DbConverter.ToInt32Nullable(row[InstalledAssembly.Names.Index]);
			installedAssembly.Size = DbConverter.ToInt64Nullable(row[InstalledAssembly.Names.Size]);
			installedAssembly.Type = DbConverter.ToInt16(row[InstalledAssembly.Names.Type]);
			installedAssembly.Description = DbConverter.ToString(row[InstalledAssembly.Names.Description]);
			installedAssembly.Licence_Id = DbConverter.ToGuid(row[InstalledAssembly.Names.Licence_Id]);
			installedAssembly.Folder_Id = DbConverter.ToGuid(row[InstalledAssembly.Names.Folder_Id]);
            installedAssembly.Parent_Id = DbConverter.ToGuid(row[InstalledAssembly.Names.Parent_Id]);
            installedAssembly.EndBinding();
			return installedAssembly;
		}

		#endregion

    }
}
