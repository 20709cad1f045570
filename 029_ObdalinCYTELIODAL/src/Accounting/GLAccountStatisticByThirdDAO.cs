/*
 * Builds GL account statistics grouped by third party from result rows, all inside one binding.
 * The common statistic fields come from GetBaseGLAccountStatistic. The third party, the last
 * header amount and the last header book date are read afterwards.
 */
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLAccountStatisticByThirdDAO : BaseGLAccountStatisticDAO<OM.Accounting.GLAccountStatisticByThird>
    {
        protected override OM.Accounting.GLAccountStatisticByThird GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);

            OM.Accounting.GLAccountStatisticByThird glAccountStatisticByThird = new OM.Accounting.GLAccountStatisticByThird();
            glAccountStatisticByThird.BeginBinding(state);
            GetBaseGLAccountStatistic(row, glAccountStatisticByThird);

            //Specific properties
            glAccountStatisticByThird.Third_Id = DbConverter.ToGuid(row[OM.Accounting.GLAccountStatisticByThird.Names.Third_Id]);
            // The amount and the book date use the non-nullable converters, unlike the nullable
            // date conversions in the base account mapping.
            glAccountStatisticByThird.LastHeaderAmount = DbConverter.ToDecimal(row[OM.Accounting.GLAccountStatisticByThird.Names.LastHeaderAmount]);
            glAccountStatisticByThird.LastHeaderBookDate = DbConverter.ToDateTime(row[OM.Accounting.GLAccountStatisticByThird.Names.LastHeaderBookDate]);
            
            glAccountStatisticByThird.EndBinding();
            return glAccountStatisticByThird;
        }
    }
}
