/*
 * Groups the document totals: the TOT tag fills the tax-inclusive amount and TOTXVAT the
 * tax-exclusive one. Both are created up front so those writes need no null check.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("65402B40-C806-42BD-AC0D-B855B72E320B")]
    public class LegalMonetaryTotal : ILegalMonetaryTotal
    {
        private TaxInclusiveAmount _taxinclusiveamount = new TaxInclusiveAmount();
        public TaxInclusiveAmount taxinclusiveamount
        {
            get { return _taxinclusiveamount; }
            set { _taxinclusiveamount = value; }
        }

        private TaxExclusiveAmount _taxexclusiveamount = new TaxExclusiveAmount();
        public TaxExclusiveAmount taxexclusiveamount
        {
            get { return _taxexclusiveamount; }
            set { _taxexclusiveamount = value; }
        }
    }
}
