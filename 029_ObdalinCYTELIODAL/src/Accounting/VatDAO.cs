/*
 * Maps a data row to a Vat by reading its type column: "G" rows are built by VatGroupDAO, "V" rows
 * by VatAccountDAO, and any other value by the base mapping.
 */
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class VatDAO : VatGenericDAO<Vat>
    {
        #region Methods

        /// <summary>
        /// Routes through GetObject so this entry point gets the same type dispatch.
        /// </summary>
        internal override Vat GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override Vat GetObject(DataRow row, ResultState state)
        {
            // Handled before indexing the row, which would fail on null.
            if (row == null) return base.GetObject(null, state);
            string type = DbConverter.ToString(row[Vat.Names.IType]);
            if(type == "G")
                return new VatGroupDAO().GetVatGroup(row, state);
            else if(type == "V")
                return new VatAccountDAO().GetVatAccount(row, state);
            else
                return base.GetObject(row, state);
        }        

        #endregion Methods
    }
}
