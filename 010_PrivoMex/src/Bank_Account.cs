/*
 * Holds one bank account's id, name, IBAN and BIC for COM clients. COM creates it through the
 * parameterless constructor, while internal code fills it from either of two bank-account wrappers
 * with Tools.CopyProperties.
 */
using System;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("4EA84285-A8B2-4ABB-99CB-DCAF3EEDF8E9")]
    public class Bank_Account : IBank_Account
    {
        public int id { get; set; }
        public string name { get; set; }
        public string iban { get; set; }
        public string bic { get; set; }
        public Bank_Account()
        {
        }
        internal Bank_Account(BankAccountCOM bank)
        {
            Tools.CopyProperties(bank, this);
        }
        internal Bank_Account(DocumentBankAccountCOM bank)
        {
            Tools.CopyProperties(bank, this);
        }
    }
}
