/*
 * One bank account entry in PaymentMeans; each tag whose name starts with BNKNUM creates one and
 * stores its value as the account id.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("DBC9390D-4B8C-4799-B9C6-9D162581E2C2")]
    public class PayeeFinancialAccount : IPayeeFinancialAccount
    {
        private Id _id = new Id();
        public Id id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public PayeeFinancialAccount()
        {
        }
    }
}
