/*
 * Declares the COM-visible bank account contracts. IBank_Accounts walks a Bank_Account collection
 * through Count and Item, IBank_AccountData wraps one account under data, and IBank_Account holds
 * its id, name, IBAN and BIC.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("31803947-37FC-485F-A196-C0CE69DF7E3E")]
    public interface IBank_Accounts
    {
        int Count();
        Bank_Account Item(int Range);
    }

    [ComVisible(true)]
    [Guid("B7F84E85-8CCB-4E71-A3A2-50B478DDAB7B")]
    public interface IBank_AccountData
    {
        Bank_Account data { get; set; }
    }

    [ComVisible(true)]
    [Guid("C5E7D31E-D8CF-4AA3-AED0-333FD16FD3A6")]
    public interface IBank_Account
    {
        int id { get; set; }
        string name { get; set; }
        string iban { get; set; }
        string bic { get; set; }
    };
}
