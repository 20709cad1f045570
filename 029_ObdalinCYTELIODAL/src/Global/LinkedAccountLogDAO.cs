/*
 * Maps LinkedAccountLog rows to objects by overriding only GetObject. Unlike the other global
 * entities read here, the log has no Version, Created or Modified columns.
 */
using Obdalin.CYTELIO.OM.Global;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Global
{
    #region LinkedAccountLogDAO

    public class LinkedAccountLogDAO : BaseGlobalDAO<LinkedAccountLog>
    {
        protected override LinkedAccountLog GetObject(DataRow row , ResultState state)
        {
            if (row == null)
                return base.GetObject(row, state);

            LinkedAccountLog item = new LinkedAccountLog();
            #region from database
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[LinkedAccountLog.Names.Id]);
            // Folder, Licence, Provider and User are stored as strings rather than Guid links,
            // while FolderSignature is a Guid.
            item.Folder = DbConverter.ToString(row[LinkedAccountLog.Names.Folder]);
            item.FolderSignature = DbConverter.ToGuid(row[LinkedAccountLog.Names.FolderSignature]);
            item.Licence = DbConverter.ToString(row[LinkedAccountLog.Names.Licence]);
            item.Provider = DbConverter.ToString(row[LinkedAccountLog.Names.Provider]);
            item.User = DbConverter.ToString(row[LinkedAccountLog.Names.User]);
            item.Operation = DbConverter.ToString(row[LinkedAccountLog.Names.Operation]);
            item.Value = DbConverter.ToString(row[LinkedAccountLog.Names.Value]);
            item.EndBinding();
            #endregion
            return item;
        }
    }
    #endregion
}
