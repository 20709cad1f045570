/*
 * Single-field data object holding one social_welfare_id as a string, exposed to COM.
 */
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("E707DC3D-81A2-FD9A-944E-2A530D7712C1")]
    [ComVisible(true)]
    public class SocialOffice
    {
        public string social_welfare_id;
    }
}
