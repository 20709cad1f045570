/*
 * Looks up currency data: the id behind a currency code, and the decimal count of the currency a
 * folder refers to.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    using Currency = Obdalin.CYTELIO.OM.Currency;
    class BmCurrency
    {
        internal static Guid GetId(string code)
        {
            IList<Currency> currencies =new CurrencyDAO().CreateCriteria()
                  .Add(Condition.Eq(Currency.Names.Code, code))
                  .List<Currency>();

            // No match gives Guid.Empty instead of an error, while two or more rows with the same
            // code throw; e.g. code "EUR" stored twice ends in an exception naming it.
            if (currencies.IsNullOrEmpty())
                return Guid.Empty;
            else if (currencies.Count > 1)
                throw new Exception("Duplicate currency with code" + code);
            else
                return currencies[0].Id;

        }

        internal static int DefaultDecimalNumber()
        {
            // The join keeps only currencies that a Folder row points to through Currency_Id;
            // UniqueResult expects one such row.
            return new CurrencyDAO().CreateCriteria()
                .CreateAlias("folder", typeof(Obdalin.CYTELIO.OM.Folder), Obdalin.CYTELIO.OM.Folder.Names.Currency_Id, Currency.Names.Id)
                .SetProjection(Projections.Property(Currency.Names.NumberOfDecimals))
                .UniqueResult<int>(); 
        }
    }
}
