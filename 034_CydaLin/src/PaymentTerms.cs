/*
 * Holds a settlement discount amount for payment terms behind a COM-visible interface.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
     [ComVisible(true)]
    [Guid("F2AD4DF0-DE33-4ABF-B87B-0B25C64D4772")]
    public interface IPaymentTerms
    { 
         SettlementDiscountAmount settlementdiscountamount { get; set; }
    }

    [ComVisible(true)]
    [Guid("1075AA44-0295-4E20-BE5E-331546A74DB7")]
    public class PaymentTerms : IPaymentTerms
    {
        /// <summary>
        /// Created up front so settlementdiscountamount.value can be set on a new PaymentTerms
        /// without first building the inner object.
        /// </summary>
        private SettlementDiscountAmount _settlementdiscountamount = new SettlementDiscountAmount();
        public SettlementDiscountAmount settlementdiscountamount { get { return _settlementdiscountamount; } set { _settlementdiscountamount = value; } }
    }
}
