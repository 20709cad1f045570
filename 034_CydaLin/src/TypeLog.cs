/*
 * Log levels for ICydaLin.Write and WriteOcr, numbered 0 to 3 from Debug to Error.
 */
using System;
using System.Runtime.InteropServices; 

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("F5A462E7-D713-4452-BFBB-ED6186A0B736")]
    public enum TypeLog : int
    {
        Debug = 0x00,
        Info = 0x01,
        Warning = 0x02,
        Error = 0x03
    }
}
