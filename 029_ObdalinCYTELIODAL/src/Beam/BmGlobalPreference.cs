/*
 * Preference rows: Delete removes all of a folder's rows, and Load returns a key's values for
 * either one user or the folder as a whole.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalPreference
    {
        internal static void Delete(System.Guid folderId)
        {
            PreferenceDAO dao = new PreferenceDAO();
            dao.CreateCriteria()
               .Add(Condition.Eq(Preference.Names.Folder_Id, folderId));
            dao.Delete();
        }

        internal static IList<Preference> Load(Guid folderId, Guid UserId, string key)
        {
            // When UserId passes IsSet, only that user's rows are returned. Folder-wide rows are
            // not added as a fallback.
            if (UserId.IsSet())
            {
                //specific To user
                return new PreferenceDAO().CreateCriteria()
                    .Add(Condition.Eq(Preference.Names.Folder_Id, folderId))
                    .Add(Condition.Eq(Preference.Names.User_Id, UserId))
                    .Add(Condition.Eq(Preference.Names.Key, key))
                    .List<Preference>();
            }
            else
            {
                //Not specific To user, for folder
                return new PreferenceDAO().CreateCriteria()
                        .Add(Condition.Eq(Preference.Names.Folder_Id, folderId))
                        .Add(Condition.Eq(Preference.Names.Key, key))
                        .Add(Condition.IsNull(Preference.Names.User_Id))
                        .List<Preference>();
            }
        }
    }
}
