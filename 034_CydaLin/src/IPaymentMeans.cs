/*
 * COM contract for payment details: due date, payment id and a list of payee accounts.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("C6ED24C5-3B95-491D-ADA5-8584DC998859")]
    public interface IPaymentMeans
    {
        PaymentDueDate paymentduedate { get; set; }
        PaymentID paymentid { get; set; }
        /// <summary>
        /// COM clients add, count and fetch accounts through these three methods, since the List
        /// below is hidden from COM.
        /// </summary>
        void AddPayeeFinancialAccount(PayeeFinancialAccount payeefinancialaccount);
        int CountPayeeFinancialAccount();
        PayeeFinancialAccount ItemPayeeFinancialAccount(int index);

        [System.Runtime.InteropServices.ComVisible(false)]
        List<PayeeFinancialAccount> payeefinancialaccounts { get; set; }
    }
}
