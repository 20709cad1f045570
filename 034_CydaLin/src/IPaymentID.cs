/*
 * COM contract with one read-write string value; IPaymentMeans holds a PaymentID.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("1292715D-B2A7-4441-A558-231D1CC7FBAD")]
    public interface IPaymentID
    {
        string value { get; set; }
    }
}
