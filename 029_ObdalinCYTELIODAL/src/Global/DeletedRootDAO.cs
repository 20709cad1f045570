/*
 * Maps a row recording a deleted root into a DeletedRoot object with the root's id, code, name and
 * deletion time. It has the same shape as the deleted-folder mapping, with Root_Id in place of
 * Folder_Id.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class DeletedRootDAO : BaseGlobalDAO<DeletedRoot>
    {
        protected override DeletedRoot GetObject(DataRow row, ResultState state)
        {
            // A null row is delegated to the base; otherwise the five fields are bound with the
            // given state.
            if (row == null) return base.GetObject(null, state);
            DeletedRoot res = new DeletedRoot();

            res.BeginBinding(state);

            res.Id = DbConverter.ToGuid(row[DeletedRoot.Names.Id]);
            res.Root_Id = DbConverter.ToGuid(row[DeletedRoot.Names.Root_Id]);
            res.Code = DbConverter.ToString(row[DeletedRoot.Names.Code]);
            res.Name = DbConverter.ToString(row[DeletedRoot.Names.Name]);
            res.Deleted = DbConverter.ToDateTime(row[DeletedRoot.Names.Deleted]);
            res.EndBinding();
            return res;
        }
    }
}
