/*
 * Narrows the default filter to Vat rows whose IType equals "V" and maps each row to a VatAccount.
 * The mapping reuses GetVat from the generic base and finishes every object with EndBinding.
 */
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class VatAccountDAO : VatGenericDAO<VatAccount>
    {
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition>()
            {
                Condition.Eq(Vat.Names.IType, "V")
            };
        }

        /// <summary>
        /// GetInstance, GetVatAccount and GetObject all end in the same mapping, so they behave the
        /// same for a given row and state.
        /// </summary>
        internal override VatAccount GetInstance(DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }

        protected override VatAccount GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            // CreateInternalInstance(state) supplies the object, GetVat fills it, and EndBinding
            // is called only afterwards.
            VatAccount vat = CreateInternalInstance(state);
            this.GetVat(row, vat);
            vat.EndBinding();
            return vat;
        }

        internal VatAccount GetVatAccount(DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }
    }
}
