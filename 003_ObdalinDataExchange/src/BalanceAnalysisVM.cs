/*
 * A COM-visible holder with a fixed GUID that carries only terminal_code.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [ComVisible(true)]
    [Guid("9D71A632-03F9-4340-99A0-B0D2C1B48939")]
    public class BalanceAnalysisVM
    {
        public string terminal_code;
    }
}
