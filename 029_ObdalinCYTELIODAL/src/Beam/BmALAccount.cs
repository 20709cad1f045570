/*
 * Reads ALAccount rows through ALAccountDAO criteria queries: every account, read in pages once
 * the count exceeds Constants.MAXIMUM_ENTITY_QUERY, or the one account with a given code in a
 * given dimension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmALAccount
    {
        /// <summary>
        /// Counts ids first. At or under the limit, one unpaged query returns everything. Above it,
        /// pages ordered by Code then Id are read so each offset sees the same sequence; with a
        /// limit of 1000 and 2500 rows, offsets 0, 1000 and 2000 are read.
        /// </summary>
        internal static IList<ALAccount> GetAll()
        {
            var DAO = new ALAccountDAO();
            Int32 count = DAO.CreateCriteria().SetProjection(Projections.Count(ALAccount.Names.Id)).UniqueResult<Int32>();

            if(count <= Constants.MAXIMUM_ENTITY_QUERY)
                return DAO.CreateCriteria().List<ALAccount>();

            var list = new List<ALAccount>();
            for (int i = 0; i <= count; i += Constants.MAXIMUM_ENTITY_QUERY)
            {
                list.AddRange(DAO.CreateCriteria().Order(ALAccount.Names.Code).Order(ALAccount.Names.Id).SetFirstResult(i).SetMaxResults(Constants.MAXIMUM_ENTITY_QUERY).List<ALAccount>());
            }

            return list;
        }

        /// <summary>
        /// Returns null when nothing matches and throws when more than one account has the code in
        /// that dimension.
        /// </summary>
        internal static ALAccount Get(Guid dimensionId, string code)
        {
                var result = new ALAccountDAO().CreateCriteria()
                    .Add(Condition.Eq(ALAccount.Names.Code, code))
                    .Add(Condition.Eq(ALAccount.Names.ALDimension_Id, dimensionId))
                    .List<ALAccount>();

                if (result.IsNULLOrEmpty())
                {
                    return null;
                }

                if (result.Count > 1)
                {
                    throw new Exception("There are multiple ALAccount found");
                }

                return result[0];
        }
    }
}
