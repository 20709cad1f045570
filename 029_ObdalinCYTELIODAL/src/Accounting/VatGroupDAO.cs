/*
 * Restricts the shared VAT DAO to rows whose IType equals "G" and builds VatGroup objects through
 * the inherited CreateInternalInstance and GetVat helpers.
 */
using System.Collections.Generic;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    /// <summary>
    /// VatGroupDAO
    /// </summary>
    public class VatGroupDAO: VatGenericDAO<VatGroup>
    {

        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(Vat.Names.IType, "G") };

        }

        /// <summary>
        /// GetInstance and GetVatGroup both just forward to GetObject, so all three give the same
        /// result for the same row and state.
        /// </summary>
        internal override VatGroup GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override VatGroup GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }

            // The instance comes from CreateInternalInstance(state) instead of new plus
            // BeginBinding, and GetVat fills it before EndBinding.
            VatGroup data = CreateInternalInstance(state);

            this.GetVat<VatGroup>(row, data);

            data.EndBinding();

            return data;
        }

        internal VatGroup GetVatGroup(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
