/*
 * Returns every sub-account, querying only its Id, account, parent account, percentage and unit
 * columns, which the result transformer maps back onto ALSubAccount objects.
 */
using System.Collections.Generic;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmALSubAccount
    {
        internal static IList<ALSubAccount> GetAll()
        {
            var DAO = new ALSubAccountDAO();
            return DAO.CreateCriteria().SetProjection(
                Projections.Property(ALSubAccount.Names.Id),
                Projections.Property(ALSubAccount.Names.ALAccount_Id), 
                Projections.Property(ALSubAccount.Names.ParentALAccount_Id), 
                Projections.Property(ALSubAccount.Names.Percentage), 
                Projections.Property(ALSubAccount.Names.Unit)).SetResultTransformer<ALSubAccount>().List<ALSubAccount>();
        }
    }
}
