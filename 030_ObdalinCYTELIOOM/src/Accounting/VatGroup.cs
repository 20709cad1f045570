namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// A node of the VAT tree grouping other VAT rows, stored with the VAT rows and told apart
    /// from VAT accounts by IType "G".
    /// </summary>
    public class VatGroup : Vat
    {
        public const string ITypeDefault = "G";

        public VatGroup() { IType = ITypeDefault; }

        /// <summary>
        /// Constructor for the data layer: binding begins before IType is set.
        /// </summary>
        internal VatGroup(ResultState state = ResultState.None)
        {
            this.BeginBinding(state);
            IType = ITypeDefault;
        }
    }
}
