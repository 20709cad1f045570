/*
 * Holds the payment reference string that the COMPAY tag fills.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("404DC90D-2128-480D-8535-3270CC3AF45A")]
    public class PaymentID : IPaymentID
    {
        private string _value;
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }

        public PaymentID()
        { }
    }
}
