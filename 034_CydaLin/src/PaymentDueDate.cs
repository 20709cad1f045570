/*
 * Holds the due date from the DUEDATE tag as an unparsed string.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("F3851133-EAFF-43F9-B0F5-0EDF356259D3")]
    public class PaymentDueDate : IPaymentDueDate
    {
        private string _value;
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }

        public PaymentDueDate()
        { }
    }
}
