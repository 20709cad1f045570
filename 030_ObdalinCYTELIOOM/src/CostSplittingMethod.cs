using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    ///<summary>
    /// Enumeration ot type how to compute the purchase price based on alll the charges from the documents
    ///</summary>
    [EnumProperty(Name = "OM.Logistics.DocumentHeader.CostSplittingMethod")]
    public enum CostSplittingMethod : short
    {
        /// <summary>
        /// Compute the price propotionnaly to the weigth of thea rticle determined by quantity
        /// </summary>
        OnQuantities = 0,
        /// <summary>
        /// Compute the price propotionnaly to the weigth of thea rticle determined by value
        /// </summary>
        OnValues = 1,
        /// <summary>
        /// Compute the price propotionnaly to the weigth of thea rticle determined by number of items
        /// </summary>
        OnItems = 2
    }
}
