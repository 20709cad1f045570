/*
 * Maps a row to a RefreshToken that carries only Id, Version and the RefreshTokenOneTime string.
 * Null rows go to the base GetObject.
 */
#region

using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class RefreshTokenDAO : BaseGlobalDAO<RefreshToken>
    {
        #region Object creation

        protected override RefreshToken GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new RefreshToken();
            // Assignments are bracketed by BeginBinding(state) and EndBinding(), the same pattern
            // every mapper here follows.
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[RefreshToken.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[RefreshToken.Names.Version]);
            obj.RefreshTokenOneTime = DbConverter.ToString(row[RefreshToken.Names.RefreshTokenOneTime]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
