/*
 * COM contract grouping two totals, one tax inclusive and one tax exclusive, each held in its own
 * typed object.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("62B740AA-2073-451C-8266-27719F9AC8DA")]
    public interface ILegalMonetaryTotal
    {
        TaxInclusiveAmount taxinclusiveamount { get; set; }
        TaxExclusiveAmount taxexclusiveamount { get; set; }
    }
}
