using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Define the type of the object : maybe an asset, a prepayment or something wrong
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.Asset.AssetType")]
    public enum AssetType : int
    {
        /// <summary>
        /// Default value probably a bug
        /// </summary>
        None = 0,

        /// <summary>
        /// When it's a real asset
        /// </summary>
        Asset = 1,

        /// <summary>
        /// When it's a temporary prepayment
        /// </summary>
        Prepayment = 2,
        // the names the DAL (029) uses
        Component = 3,
    }
}
