/*
 * Holds a taxable amount as one string behind a COM-visible interface; TaxSubTotal exposes it as
 * taxableamount.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
     [ComVisible(true)]
    [Guid("1A42F1F2-5D36-4B6A-839B-3A8810343E95")]
    public interface ITaxableTotal
    {
         string value { get; set; }
    }
     
     [ComVisible(true)]
    [Guid("20DEEEA7-1543-455B-BC41-4D7FF246C1B7")]
    public class TaxableTotal : ITaxableTotal
    {
        /// <summary>
        /// Null until value is assigned.
        /// </summary>
        private string _value;
        public string value { get { return _value; } set { _value = value; } }
    }
}
