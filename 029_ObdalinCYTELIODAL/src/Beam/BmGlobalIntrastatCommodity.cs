/*
 * Intrastat commodity queries: one counts rows with a null BeginYear, and the other loads the
 * commodity with a given code whose year range covers a given year.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalIntrastatCommodity
    {
        internal static int CountBeginYearEmpty()
        {
            return new IntrastatCommodityDAO().CreateCriteria()
                             .Add(Condition.IsNull(IntrastatCommodity.Names.BeginYear))
                             .SetProjection(Projections.RowCount())
                             .UniqueResult<int>();
        }

        internal static IntrastatCommodity Load(string code, int beginYear)
        {
            return new IntrastatCommodityDAO().CreateCriteria()
               .Add(Condition.Eq(IntrastatCommodity.Names.Code, code))
               .Add(Condition.Or(Condition.Le(IntrastatCommodity.Names.BeginYear, beginYear), Condition.Eq(IntrastatCommodity.Names.BeginYear, beginYear)))
               .Add(Condition.Or(Condition.IsNull(IntrastatCommodity.Names.UntilYear), Condition.Ge(IntrastatCommodity.Names.UntilYear, beginYear)))
               .UniqueResult<IntrastatCommodity>();
        }

    }
}
