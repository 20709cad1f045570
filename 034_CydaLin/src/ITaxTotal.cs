/*
 * COM contract with one read-write TaxAmount, whose value is itself a string.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("C2ABF352-E1A1-4DF2-99CF-39EEDF6231F2")]
    public interface ITaxTotal
    {
        TaxAmount taxamount { get; set; }
    }
}
