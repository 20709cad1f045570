using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Define how to fix the base computation of the VAT
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.Vat.BaseCompute")]
    public enum BaseComputation : short
    {
        /// <summary>
        /// Undefined
        /// </summary>
        NA = 0,

        /// <summary>
        /// The base of the VAT must be computed with the rate percentage
        /// </summary>
        ByRate = 1,

        /// <summary>
        /// The base is equal to the input (when in doc)
        /// </summary>
        EqualToInput = 2,

        /// <summary>
        /// When a plugin is used to compute the base
        /// </summary>
        Plugin = 9

    }
}
