/*
 * Maps a result row onto an InstallationTrace. The trace links to an installation token and to a
 * client authorization, and carries the controller, method, accessed entity, access time and error
 * details. A null row is delegated to the base GetObject.
 */
#region

using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class InstallationTraceDAO : BaseGlobalDAO<InstallationTrace>
    {
        #region Object creation

        /// <summary>
        /// Each read uses a constant from InstallationTrace.Names, so a renamed column is handled
        /// by changing that constant rather than this mapper.
        /// </summary>
        protected override InstallationTrace GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new InstallationTrace();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[InstallationTrace.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[InstallationTrace.Names.Version]);
            obj.InstallationToken_Id = DbConverter.ToGuid(row[InstallationTrace.Names.InstallationToken_Id]);
            obj.Controller = DbConverter.ToString(row[InstallationTrace.Names.Controller]);
            obj.Method = DbConverter.ToString(row[InstallationTrace.Names.Method]);
            obj.AccessedEntity = DbConverter.ToString(row[InstallationTrace.Names.AccessedEntity]);
            // Accessed is the only date here and is read through the nullable converter.
            obj.Accessed = DbConverter.ToDateTimeNullable(row[InstallationTrace.Names.Accessed]);
            obj.ErrorCode = DbConverter.ToString(row[InstallationTrace.Names.ErrorCode]);
            obj.ErrorDescription = DbConverter.ToString(row[InstallationTrace.Names.ErrorDescription]);
            // ClientAuthorization_Id points at the rows that ClientAuthorizationDAO maps.
            obj.ClientAuthorization_Id = DbConverter.ToGuid(row[InstallationTrace.Names.ClientAuthorization_Id]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
