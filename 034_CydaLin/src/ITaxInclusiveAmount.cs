/*
 * COM contract with one read-write string value, so the tax-inclusive amount is text.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("DF861117-5303-421A-8A00-1EC86ABC349C")]
    public interface ITaxInclusiveAmount
    {
        string value { get; set; }
    }
}
