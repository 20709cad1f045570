/*
 * Plain data object holding the format name lists for coda, soda and invoice; PodClient carries
 * one in allowed_formats.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("3152643E-59EE-4735-926E-22E7A08F67B4")]
    [ComVisible(true)]
    public class AllowedFormats
    {
        public List<string> coda;
        public List<string> soda;
        public List<string> invoice;
    }
}
