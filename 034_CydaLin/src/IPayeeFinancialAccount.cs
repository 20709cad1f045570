/*
 * COM contract with one read-write Id; IPaymentMeans collects PayeeFinancialAccount objects.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("CC52C7BD-A076-489F-9289-7975C07F28F2")]
    public interface IPayeeFinancialAccount
    {
        Id id { get; set; }
    }  
}
