/*
 * Plain data object for one bank account, exposed to COM with a fixed Guid; mandates is a plain
 * string array, and twikey_supported reads false until set.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("1A97AD45-7CCC-45F0-B363-993D201B6732")]
    [ComVisible(true)]
    public class Bank_Account
    {
        public string iban;
        public string bic;
        public string name;
        public bool twikey_supported;
        public string[] mandates;
    }
}
