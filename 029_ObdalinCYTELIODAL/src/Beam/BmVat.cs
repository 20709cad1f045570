/*
 * Returns the id of the first VAT whose IdentificationCode equals the given code. Only the Id
 * column is selected, and paging limits the read to one row.
 */
using System;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmVat
    {
        internal static Guid GetVatId(string code)
        {
            return (new VatDAO()).CreateCriteria()
                .Add(Condition.Eq(Vat.Names.IdentificationCode, code))
                .SetProjection(Projections.Property(Vat.Names.Id))
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<Guid>();
        }
    }
}
