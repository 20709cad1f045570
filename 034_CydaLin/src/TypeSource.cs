/*
 * COM-visible source kinds with fixed hex values, 20, 30 and 40 in decimal.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("BAC4A645-4636-46E1-9CB6-11F6427A3CD2")]
    public enum TypeSource : int
    {
        Original = 0x14,
        VI = 0x1e,
        ZALRINEX = 0x28
    }
}
