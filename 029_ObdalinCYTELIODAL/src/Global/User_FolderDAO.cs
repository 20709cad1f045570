/*
 * Maps a result row onto a User_Folder link that pairs a user Id with a folder Id under its own
 * Id. It reads no Version column, and a null row goes to the base GetObject.
 */
#region

using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class User_FolderDAO : BaseGlobalDAO<User_Folder>
    {
        #region Object creation

        protected override User_Folder GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new User_Folder();
            // Both foreign keys are read with ToGuid between BeginBinding(state) and EndBinding().
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[User_Folder.Names.Id]);
            obj.User_Id = DbConverter.ToGuid(row[User_Folder.Names.User_Id]);
            obj.Folder_Id = DbConverter.ToGuid(row[User_Folder.Names.Folder_Id]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
