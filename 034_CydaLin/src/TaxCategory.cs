/*
 * Holds the Percent of a tax category behind a COM-visible interface.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
     [ComVisible(true)]
    [Guid("97D43329-8C85-4811-8AEB-81170974C226")]
    public interface ITaxCategory
    {
         Percent percent { get; set; }
    }
     
     [ComVisible(true)]
    [Guid("BEBC086E-59C8-49F0-96A3-8CED6A41D8BE")]
    public class TaxCategory : ITaxCategory
    {
        /// <summary>
        /// Created up front so percent.value can be set on a new TaxCategory directly.
        /// </summary>
        private Percent _percent = new Percent();
        public Percent percent { get { return _percent; } set { _percent = value; } }
    }
}
