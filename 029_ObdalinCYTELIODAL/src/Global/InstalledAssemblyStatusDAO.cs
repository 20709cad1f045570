/*
 * Turns a database row into an InstalledAssemblyStatus, or defers to the base reader when the row
 * is null. Each column is copied through DbConverter between BeginBinding, which receives the
 * result state, and EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;


namespace Obdalin.CYTELIO.DAL.Global
{
	public class InstalledAssemblyStatusDAO : BaseGlobalDAO<InstalledAssemblyStatus>
	{

		#region IInternalReadDAO

		protected override InstalledAssemblyStatus GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			InstalledAssemblyStatus installedAssemblyStatus = new InstalledAssemblyStatus();
			installedAssemblyStatus.BeginBinding(state);
			installedAssemblyStatus.Id = DbConverter.ToGuid(row[InstalledAssemblyStatus.Names.Id]);
			installedAssemblyStatus.Version = DbConverter.ToInt32(row[InstalledAssemblyStatus.Names.Version]);
			installedAssemblyStatus.Modified = DbConverter.ToDateTimeNullable(row[InstalledAssemblyStatus.Names.Modified]);
			installedAssemblyStatus.ModifiedBy = DbConverter.ToGuid(row[InstalledAssemblyStatus.Names.ModifiedBy]);
			installedAssemblyStatus.Created = DbConverter.ToDateTimeNullable(row[InstalledAssemblyStatus.Names.Created]);
			installedAssemblyStatus.CreatedBy = DbConverter.ToGuid(row[InstalledAssemblyStatus.Names.CreatedBy]);
			// InstalledAssembly_Id is read as a Guid, like the other id columns.
			installedAssemblyStatus.InstalledAssembly_Id = DbConverter.ToGuid(row[InstalledAssemblyStatus.Names.InstalledAssembly_Id]);
			installedAssemblyStatus.Status = DbConverter.ToInt32(row[InstalledAssemblyStatus.Names.Status]);
			installedAssemblyStatus.Description = DbConverter.ToString(row[InstalledAssemblyStatus.Names.Description]);
			// Index uses the non-nullable ToInt32 here, whereas InstalledAssemblyDAO reads its
			// Index with ToInt32Nullable.
			installedAssemblyStatus.Index = DbConverter.ToInt32(row[InstalledAssemblyStatus.Names.Index]);
            installedAssemblyStatus.EndBinding();
			return installedAssemblyStatus;
		}

        #endregion

    }
}
