/*
 * COM contract with one read-write string value, so the tax-exclusive amount is text.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("7372686E-7EEC-4BAA-AC19-5D0537785DAF")]
    public interface ITaxExclusiveAmount
    {
        string value { get; set; }
    }
}
