/*
 * Holds the total including VAT as the string the TOT tag supplied, with no parsing.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("616C8AB8-2C82-4AF3-BA61-A1035ED65548")]
    public class TaxInclusiveAmount : ITaxInclusiveAmount
    {
        private string _value;
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }

        public TaxInclusiveAmount()
        { }
    }
}
