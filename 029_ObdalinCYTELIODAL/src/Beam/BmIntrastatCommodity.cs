/*
 * Loads the Intrastat commodity with a given code whose validity covers a given year.
 */
using Obdalin.CYTELIO.DAL.Global;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmIntrastatCommodity
    {
        internal static IntrastatCommodity Load(string code, int beginYear)
        {
            // BeginYear must be at most the year. UntilYear must be either null, which leaves the
            // range open-ended, or at least the year.
            return new IntrastatCommodityDAO().CreateCriteria()
                .Add(Condition.Eq(IntrastatCommodity.Names.Code, code))
                .Add(Condition.Or(
                      Condition.Le(IntrastatCommodity.Names.BeginYear, beginYear),
                      Condition.Eq(IntrastatCommodity.Names.BeginYear, beginYear))
                )
                .Add(Condition.Or(
                     Condition.IsNull(IntrastatCommodity.Names.UntilYear),
                     Condition.Ge(IntrastatCommodity.Names.UntilYear, beginYear))
                 )
                 .UniqueResult<IntrastatCommodity>();
        }
    }
}
