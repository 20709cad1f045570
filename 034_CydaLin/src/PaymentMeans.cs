/*
 * Groups the due date, the payment reference and a growing list of payee bank accounts. CydaLinOcr
 * appends to the list through AddPayeeFinancialAccount, and COM callers read it back with the
 * Count and Item methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("96A81519-20E1-4FEC-866C-2688B2CCA7DF")]
    public class PaymentMeans : IPaymentMeans
    {
        private PaymentDueDate _paymentduedate = new PaymentDueDate();
        public PaymentDueDate paymentduedate
        {
            get { return _paymentduedate; }
            set { _paymentduedate = value; }
        }

        private List<PayeeFinancialAccount> _payeefinancialaccounts = new List<PayeeFinancialAccount>();
        public List<PayeeFinancialAccount> payeefinancialaccounts
        {
            get { return _payeefinancialaccounts; }
            set { _payeefinancialaccounts = value; }
        }

        private PaymentID _paymentid = new PaymentID();
        public PaymentID paymentid
        {
            get { return _paymentid; }
            set { _paymentid = value; }
        }

        public void AddPayeeFinancialAccount(PayeeFinancialAccount payeefinancialaccount)
        {
            payeefinancialaccounts.Add(payeefinancialaccount);
        }

        /// <summary>
        /// Returns 0 if the list property was set to null.
        /// </summary>
        public int CountPayeeFinancialAccount()
        {
            if (payeefinancialaccounts != null)
            {
                return payeefinancialaccounts.Count;
            }
            return 0;
        }

        /// <summary>
        /// An index at or past the end gives a new empty account that is not added to the list; a
        /// negative index throws ArgumentOutOfRangeException from the List indexer.
        /// </summary>
        public PayeeFinancialAccount ItemPayeeFinancialAccount(int index)
        {
            if ((payeefinancialaccounts != null) && (index < payeefinancialaccounts.Count))
            {
                return payeefinancialaccounts[index];
            }
            else
            {
                return new PayeeFinancialAccount();
            }
        }
    }
}
