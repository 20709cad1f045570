/*
 * Holds the total without VAT as the string the TOTXVAT tag supplied, with no parsing.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("397E3A8D-F783-471A-93BB-03EA67E9AB11")]
    public class TaxExclusiveAmount : ITaxExclusiveAmount
    {
        private string _value;
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }

        public TaxExclusiveAmount()
        { }
    }
}
