namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products
{
    /// <summary>
    /// A Balance Analysis model
    /// </summary>
    public class BalanceAnalysis
    {
        /// <summary>
        /// Stored in Product.properties for this product.
        /// </summary>
        public string terminal_code;

    }
}
