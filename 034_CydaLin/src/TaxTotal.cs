/*
 * Wraps the document's VAT amount, which the TOTVAT tag fills; TaxAmount is created up front so
 * that write needs no null check.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("BD61E926-2D58-4B11-82F5-64B0D5E12D27")]
    public class TaxTotal : ITaxTotal
    {
        private TaxAmount _taxamount = new TaxAmount();
        public TaxAmount taxamount
        {
            get { return _taxamount; }
            set { _taxamount = value; }
        }
    }
}
