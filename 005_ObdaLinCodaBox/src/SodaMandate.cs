/*
 * Data object for one social mandate, linking a client, a fiduciary and a social_welfare_id with a
 * validity start and a state, all held as strings.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("F707DC3D-81A2-FD9A-944E-2A530D7712C1")]
    [ComVisible(true)]
    public class SodaMandate
    {
        public string id;
	    public string client_id;
	    public string fiduciary_id;
	    public string social_welfare_id;
	    public string validity_start;
        public string state;
    }
}
