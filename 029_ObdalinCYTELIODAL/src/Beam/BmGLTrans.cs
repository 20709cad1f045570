/*
 * Reads general-ledger transaction lines through criteria queries on GLTransDAO. GetThirdCode
 * finds the customer or supplier code on a header's first line. GetTrans fetches light GLTrans
 * objects for one header, period, journal and account code. Each call builds its own DAO and
 * criteria, and the methods share no state.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmGLTrans
    {
        internal static string GetThirdCode(Guid glTransHeaderId)
        {
            // An empty header id returns null without running a query.
            if (glTransHeaderId == Guid.Empty) return null;
            
            // Only the line with LineOrder 0 is read. Both joins are left outer, so the row is
            // kept when it has no customer or no supplier. The projection returns the customer
            // code when Customer_Id is set and the supplier code otherwise.
            return (new GLTransDAO()).CreateCriteria()
                    .CreateAlias(JoinType.LeftOuterJoin, "cus", typeof(OM.Customer), OM.Customer.Names.Id, GLTrans.Names.Customer_Id)
                    .CreateAlias(JoinType.LeftOuterJoin, "sup", typeof(OM.Supplier), OM.Supplier.Names.Id, GLTrans.Names.Supplier_Id)
                    .Add(Condition.Eq(GLTrans.Names.GLTransHeader_Id, glTransHeaderId))
                    .Add(Condition.Eq(GLTrans.Names.LineOrder, 0))
                    .SetProjection(Projections.Conditional(Condition.IsNotNull(GLTrans.Names.Customer_Id),
                        Projections.Property("cus." + OM.Customer.Names.Code),
                        Projections.Property("sup." + OM.Supplier.Names.Code)))
                    .UniqueResult<string>();
        }

        internal static IList<GLTrans> GetTrans(Guid headerId, Guid periodId, Guid journalId, string glAccount)
        {
            // The inner joins carry the filters. The account alias keeps lines whose account code
            // equals glAccount, and the header alias pins headerId. The journal alias is joined
            // through the header alias, so journalId is matched via the header's Journal_Id. The
            // returned objects are filled only with Id, Amount, LineOrder and GLAccount_Id.
            return new GLTransDAO().CreateCriteria()
                .CreateAlias("g", typeof(GLAccount), GLAccount.Names.Id, GLTrans.Names.GLAccount_Id, Condition.Eq("g." + GLAccount.Names.Code, glAccount))
                .CreateAlias("h", typeof(GLTransHeader), GLTransHeader.Names.Id, GLTrans.Names.GLTransHeader_Id, Condition.Eq("h." + GLTransHeader.Names.Id, headerId))
                    .CreateAlias("h", "j", typeof(Journal), Journal.Names.Id, GLTransHeader.Names.Journal_Id, Condition.Eq("j." + Journal.Names.Id, journalId))
                    .Add(Condition.Eq(GLTrans.Names.BookPeriod_Id, periodId))
                    .SetProjection(Projections.Property(GLTrans.Names.Id), 
                    Projections.Property(GLTrans.Names.Amount),
                    Projections.Property(GLTrans.Names.LineOrder),
                    Projections.Property(GLTrans.Names.GLAccount_Id))
                    .SetResultTransformer<GLTrans>()
                    .List<GLTrans>();
        }
    }
}
