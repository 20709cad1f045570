/*
 * Casts a BalanceAnalysisVM into the SDK BalanceAnalysis product, copying only terminal_code.
 */
using Newtonsoft.Json;

namespace Obdalin.DataExchange
{
	public class BalanceAnalysis : ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products.BalanceAnalysis
	{
        public static explicit operator BalanceAnalysis(BalanceAnalysisVM obj)
        {

            // A null source maps to a null result instead of throwing.
            if (obj == null)
            {
                return null;
            }

            return new BalanceAnalysis()
            {
				terminal_code = obj.terminal_code
            };
        }
    }
}
