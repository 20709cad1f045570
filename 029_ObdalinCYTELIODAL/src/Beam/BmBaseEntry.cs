/*
 * Reads BaseEntry rows that are not flagged Deleted, and deletes entries inside a transaction, all
 * through BaseEntryDAO criteria.
 */
using log4net;
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmBaseEntry
    {
        /// <summary>
        /// The Deleted filter is on the count and on every page, so both cover the same rows. Above
        /// Constants.MAXIMUM_ENTITY_QUERY rows, pages ordered by Id are read at offsets stepping by
        /// that limit.
        /// </summary>
        internal static IList<BaseEntry> GetAll()
        {
            var DAO = new BaseEntryDAO();
            Int32 count = DAO.CreateCriteria().Add(Condition.Eq(BaseEntry.Names.Deleted, false)).SetProjection(Projections.Count(BaseEntry.Names.Id)).UniqueResult<Int32>();

            if (count <= Constants.MAXIMUM_ENTITY_QUERY)
                return DAO.CreateCriteria().Add(Condition.Eq(BaseEntry.Names.Deleted, false)).List<BaseEntry>();

            var list = new List<BaseEntry>();
            for (int i = 0; i <= count; i += Constants.MAXIMUM_ENTITY_QUERY)
            {
                list.AddRange(DAO.CreateCriteria().Add(Condition.Eq(BaseEntry.Names.Deleted, false)).Order(BaseEntry.Names.Id).SetFirstResult(i).SetMaxResults(Constants.MAXIMUM_ENTITY_QUERY).List<BaseEntry>());
            }

            return list;
        }

        /// <summary>
        /// The commit is reached only if Delete does not throw.
        /// </summary>
        internal static void TerminateAll()
        {
            var DAO = new BaseEntryDAO();
            using (var tran = new DALTransaction())
            {
                DAO.CreateCriteria();
                DAO.Delete();
                tran.Commit();
            }
        }

        /// <summary>
        /// entry must be non-null; returns its direct children that are not flagged Deleted.
        /// </summary>
        internal static IList<BaseEntry> GetChildren(BaseEntry entry)
        {
            return new BaseEntryDAO().CreateCriteria().Add(Condition.Eq(BaseEntry.Names.Parent_Id, entry.Id)).Add(Condition.Eq(BaseEntry.Names.Deleted, false)).List<BaseEntry>();
        }

    }
}
