/*
 * Holds a tax amount as one string behind a COM-visible interface; TaxSubTotal and ITaxTotal both
 * use it.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{  
    [ComVisible(true)]
    [Guid("B3671230-2213-4ACC-B6FF-2251305DEE2A")]
    public interface ITaxAmount
    {
         string value { get; set; }
    }
    
    [ComVisible(true)]
    [Guid("433A652B-FE6F-49FA-A8F7-BF91775BA235")]
    public class TaxAmount : ITaxAmount
    {
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private string _value;
        public string value { get { return _value; } set { _value = value; } }
    }
}
