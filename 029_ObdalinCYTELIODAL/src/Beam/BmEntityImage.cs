/*
 * Returns every EntityImage whose linked FileEntry is not flagged deleted. It first counts the
 * matching rows, then fetches them in one query or in pages of at most
 * Constants.MAXIMUM_ENTITY_QUERY rows, which are appended into one list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    using BaseEntry = Obdalin.CYTELIO.OM.BaseEntry;
    using FileEntry = Obdalin.CYTELIO.OM.FileEntry;
    class BmEntityImage
    {
        internal static IList<EntityImage> GetAll()
        {
            EntityImageDAO dao = new EntityImageDAO();
          
            // The count uses the same FileEntry alias and Deleted = false filter as the fetches
            // below, so max is the number of rows the pages have to cover.
            int max=dao.CreateCriteria()
                 .CreateAlias("FileEntry", typeof(FileEntry), BaseEntry.Names.Id, EntityImage.Names.FileEntry_Id)
                 .Add(Condition.Eq("FileEntry." + BaseEntry.Names.Deleted, false))
                 .SetProjection(Projections.RowCount())
               .UniqueResult<int>();
            // At or under the limit a single query with no ordering returns all matches at once.
            if (max <= Constants.MAXIMUM_ENTITY_QUERY)
            {
                return  dao.CreateCriteria()
                 .CreateAlias("FileEntry", typeof(FileEntry), BaseEntry.Names.Id, EntityImage.Names.FileEntry_Id)
                 .Add(Condition.Eq("FileEntry." + BaseEntry.Names.Deleted, false))
               .List<EntityImage>();
            }
            else
            {
                List<EntityImage> lstRet = new List<EntityImage>();
                // Page offsets run 0, N, 2N and so on while they do not pass max; with N = 1000
                // and max = 2500 the offsets are 0, 1000 and 2000, giving three queries.
                for (int i = 0; i <= max; i = i + Constants.MAXIMUM_ENTITY_QUERY)
                {
                    lstRet.AddRange(dao.CreateCriteria()
                            .CreateAlias("FileEntry", typeof(FileEntry), BaseEntry.Names.Id, EntityImage.Names.FileEntry_Id)
                            .Add(Condition.Eq("FileEntry." + BaseEntry.Names.Deleted, false))
                        .Order(EntityImage.Names.Id)
                        .SetFirstResult(i)
                        .SetMaxResults(Constants.MAXIMUM_ENTITY_QUERY)
                            .List<EntityImage>());

                }
                return lstRet;
            }
        }
    }
}
