/*
 * Removes a folder's custom classes together with their custom properties. A subquery projects the
 * ids of the folder's classes, the properties whose CustomClassEntry_Id is among those ids are
 * deleted first, and then the classes themselves are deleted. Properties go first because the
 * subquery finds them through their classes, which must still exist at that point.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalCustomClassEntry
    {
        internal static void Delete(System.Guid folderId)
        {
            // The subquery stays detached; it yields the ids of the folder's classes for the In
            // condition below.
            ICriteria subQueryCreteria = DetachedCriteria.For<CustomClassEntry>("customClass")
                     .Add(Condition.Eq("customClass." + CustomClassEntry.Names.Folder_Id, folderId))
                     .SetProjection(Projections.Property("customClass." + CustomClassEntry.Names.Id));

            CustomPropertyEntryDAO customPropertyEntryDAO = new CustomPropertyEntryDAO();
            customPropertyEntryDAO.CreateCriteria()
                         .Add(Condition.In(CustomPropertyEntry.Names.CustomClassEntry_Id, Projections.SubQuery(subQueryCreteria)));
            customPropertyEntryDAO.Delete();

            CustomClassEntryDAO customClassEntryDAO = new CustomClassEntryDAO();
            customClassEntryDAO.CreateCriteria()
               .Add(Condition.Eq(CustomClassEntry.Names.Folder_Id, folderId));
            customClassEntryDAO.Delete();
        }
    }
}
