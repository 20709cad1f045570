/*
 * Maps a row recording a deleted folder into a DeletedFolder object, keeping the folder's id,
 * code, name and deletion time. No version or audit columns are read for it.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class DeletedFolderDAO : BaseGlobalDAO<DeletedFolder>
    {
        protected override DeletedFolder GetObject(DataRow row, ResultState state)
        {
            // A null row is delegated to the base GetObject before any binding starts.
            if (row == null) return base.GetObject(null, state);
            DeletedFolder res = new DeletedFolder();

            res.BeginBinding(state);

            res.Id = DbConverter.ToGuid(row[DeletedFolder.Names.Id]);
            res.Folder_Id = DbConverter.ToGuid(row[DeletedFolder.Names.Folder_Id]);
            res.Code = DbConverter.ToString(row[DeletedFolder.Names.Code]);
            res.Name = DbConverter.ToString(row[DeletedFolder.Names.Name]);
            // Deleted here is a non-nullable timestamp, not the boolean flag that Folder uses.
            res.Deleted = DbConverter.ToDateTime(row[DeletedFolder.Names.Deleted]);
            res.EndBinding();
            return res;
        }
    }
}
