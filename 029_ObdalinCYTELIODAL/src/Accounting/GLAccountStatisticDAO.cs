/*
 * Builds plain GL account statistic objects from rows using only the shared statistic fields, with
 * GetInstance routing to GetObject.
 */
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLAccountStatisticDAO : BaseGLAccountStatisticDAO<OM.Accounting.GLAccountStatistic>
    {
        internal override OM.Accounting.GLAccountStatistic GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override OM.Accounting.GLAccountStatistic GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);

            OM.Accounting.GLAccountStatistic glAccountStatistic = new OM.Accounting.GLAccountStatistic();
            // Binding starts with ResultState.Default rather than with the state passed in.
            glAccountStatistic.BeginBinding(ResultState.Default);
            GetBaseGLAccountStatistic(row, glAccountStatistic);
       
            glAccountStatistic.EndBinding();
            return glAccountStatistic;
        }
    }
}
