/*
 * Holds a settlement discount as one string behind a COM-visible interface; PaymentTerms creates
 * one for each instance.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
     [ComVisible(true)]
    [Guid("45CBEA6D-C425-46F2-99AC-5C52DCEC1618")]
    public interface ISettlementDiscountAmount
    {
         string value { get; set; }
    }
     
     [ComVisible(true)]
    [Guid("2C377196-D606-4112-9234-87E2FEEB3A97")]
    public class SettlementDiscountAmount : ISettlementDiscountAmount
    {
        /// <summary>
        /// Null until value is assigned, with no format check.
        /// </summary>
        private string _value;
        public string value { get { return _value; } set { _value = value; } }
    }
}
