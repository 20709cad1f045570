namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// A VAT code that is booked on (a leaf of the VAT tree), stored with the VAT rows and told
    /// apart from groups by IType "V".
    /// </summary>
    public class VatAccount : Vat
    {
        public const string ITypeDefault = "V";

        public VatAccount() { IType = ITypeDefault; }

        /// <summary>
        /// Constructor for the data layer: binding begins before IType is set.
        /// </summary>
        internal VatAccount(ResultState state = ResultState.None)
        {
            this.BeginBinding(state);
            IType = ITypeDefault;
        }
    }
}
