/*
 * A COM-visible field holder with a fixed GUID. The environment travels as an int, which the
 * Advantage cast converts.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [ComVisible(true)]
    [Guid("2199A781-2A29-45FF-8850-C339ED3286A9")]
    public class AdvantageVM
    {
        public bool not_installed;
        public string validation_code;
        public string not_installed_code;
        public int environment;
    }
}
