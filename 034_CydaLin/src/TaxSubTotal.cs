/*
 * Groups one tax subtotal: taxable total, tax amount and tax category, each its own COM-visible
 * object; IField collects these in its taxsubtotals list.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
     [ComVisible(true)]
    [Guid("462FB42B-007D-4A5D-BD4F-46E9D84869E4")]
    public interface ITaxSubTotal
    { 
         TaxableTotal taxableamount { get; set; }
         TaxAmount taxamount { get; set; }
         TaxCategory taxcategory { get; set; }
    }
     
     [ComVisible(true)]
    [Guid("D4FA70D2-D46B-4A1F-8D7A-2A729BA3039A")]
    public class TaxSubTotal : ITaxSubTotal
    {
        /// <summary>
        /// All three parts start as new objects, so taxableamount.value or
        /// taxcategory.percent.value can be set on a fresh TaxSubTotal; note that taxableamount
        /// holds a TaxableTotal.
        /// </summary>
        private TaxableTotal _taxableamount = new TaxableTotal();
        private TaxAmount _taxamount = new TaxAmount();
        private TaxCategory _taxcategory = new TaxCategory();
        public TaxableTotal taxableamount { get { return _taxableamount; } set { _taxableamount = value; } }
        public TaxAmount taxamount { get { return _taxamount; } set { _taxamount = value; } }
        public TaxCategory taxcategory { get { return _taxcategory; } set { _taxcategory = value; } }
    }
}
