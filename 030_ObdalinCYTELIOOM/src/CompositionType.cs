using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Define the type of composition or article
    /// </summary>
    [EnumProperty(Name="OM.Logistics.Item.CompositionType")]
    public enum CompositionType : short
    {
        /// <summary>
        /// A simple business item
        /// </summary>
        None = 0,
        /// <summary>
        /// Kit for commercial purpose
        /// </summary>
        KitCommercial = 1,
        /// <summary>
        /// For cross-linked items
        /// </summary>
		LinkedItems = 2,
        /// <summary>
        /// Used in the BOM
        /// </summary>
        Production = 3
    }
}
