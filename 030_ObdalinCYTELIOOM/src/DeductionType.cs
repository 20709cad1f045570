using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Define what kind of deduction the act regards
    /// </summary>
    [EnumProperty( Name="OM.Accounting.Vat.DeductionType")]
    public enum DeductionType : short
    {
        /// <summary>
        /// The account of the vat is a deductible account and not the act's account. 
        /// </summary>
        Deductible = 0,
        /// <summary>
        /// The account of the vat is the account of the act
        /// </summary>
        Undeductible = 1,
        /// <summary>
        /// An other account needs to be specified
        /// </summary>
        PartlyDeductible = 2
    }
}
