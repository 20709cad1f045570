/*
 * Maps a row of the folder-to-backup link into a Folder_Backup object holding its own Id plus the
 * Folder_Id and Backup_Id it joins.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class Folder_BackupDAO : BaseGlobalDAO<Folder_Backup>
    {
        protected override Folder_Backup GetObject(DataRow row, ResultState state)
        {
            // A null row is passed to the base GetObject; otherwise the three ids are bound with
            // the given state.
            if (row == null) return base.GetObject(null, state);
            Folder_Backup res = new Folder_Backup();

            res.BeginBinding(state);

            res.Id = DbConverter.ToGuid(row[Folder_Backup.Names.Id]);
            res.Folder_Id = DbConverter.ToGuid(row[Folder_Backup.Names.Folder_Id]);
            res.Backup_Id = DbConverter.ToGuid(row[Folder_Backup.Names.Backup_Id]);
            res.EndBinding();
            return res;
        }
    }
}
