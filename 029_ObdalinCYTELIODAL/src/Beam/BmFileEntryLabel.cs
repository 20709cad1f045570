/*
 * Loads all FileEntry_Label rows whose FileEntry is not marked deleted. A row-count query decides
 * between one unpaged fetch and a loop of Id-ordered pages no larger than
 * Constants.MAXIMUM_ENTITY_QUERY, whose results are joined into a single list.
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
    class BmFileEntryLabel
    {
        internal static IList<FileEntry_Label> GetAll()
        {
            FileEntry_LabelDAO dao = new FileEntry_LabelDAO();
            // FileEntry is aliased by pairing its Id with the label's FileEntry_Id, so the Deleted
            // flag tested here is the file's, not the label's.
            int max=dao.CreateCriteria()
                      .CreateAlias("FileEntry", typeof(FileEntry), BaseEntry.Names.Id, FileEntry_Label.Names.FileEntry_Id)
                      .Add(Condition.Eq("FileEntry." + BaseEntry.Names.Deleted, false))
                    .SetProjection(Projections.RowCount())
                .UniqueResult<int>();
            // When the count fits the limit, one query is enough and no paging or ordering is
            // applied.
            if (max <= Constants.MAXIMUM_ENTITY_QUERY)
            {
                return dao.CreateCriteria()
                       .CreateAlias("FileEntry", typeof(FileEntry), BaseEntry.Names.Id, FileEntry_Label.Names.FileEntry_Id)
                        .Add(Condition.Eq("FileEntry." + BaseEntry.Names.Deleted, false))
                    .List<FileEntry_Label>();
            }
            else
            {
                List<FileEntry_Label> lstRet = new List<FileEntry_Label>();
                // The offset i grows by the limit each pass until it exceeds max; with a limit of
                // 1000 and 1500 rows, pages start at 0 and 1000, and the second returns the last
                // 500.
                for (int i = 0; i <= max; i = i + Constants.MAXIMUM_ENTITY_QUERY)
                {
                    // Each page repeats the deleted-file filter and orders by Id so that page
                    // boundaries stay consistent across the separate queries.
                    lstRet.AddRange(dao.CreateCriteria()
                        .CreateAlias("FileEntry", typeof(FileEntry), BaseEntry.Names.Id, FileEntry_Label.Names.FileEntry_Id)
                        .Add(Condition.Eq("FileEntry." + BaseEntry.Names.Deleted, false))
                        .Order(FileEntry_Label.Names.Id)
                        .SetFirstResult(i)
                        .SetMaxResults(Constants.MAXIMUM_ENTITY_QUERY)
                            .List<FileEntry_Label>());
                }
                return lstRet;
            }
        }
    }
}
