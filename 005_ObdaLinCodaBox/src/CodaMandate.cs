/*
 * Two shapes for a coda mandate: PostCodaMandate has no state and no helpers, while CodaMandate
 * adds state plus ibansItem and ibansCount for index access to ibans.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("F707DC3D-81A2-4D9A-C44E-2A530D7712C1")]
    [ComVisible(true)]
    public class PostCodaMandate
    {
         public string id;
	     public string client_id;
	     public string fiduciary_id;
	     public string bank_id;
	     public string[] ibans; 
	     public string validity_start;
         public string reason;
         public string twikey_url;
    }

    [Guid("F707DC3D-81A2-4D9A-944E-2A530D7712C1")]
    [ComVisible(true)]
    public class CodaMandate
    {
        public string id;
        public string client_id;
        public string fiduciary_id;
        public string bank_id;
        public string[] ibans; 
        public string validity_start;
        public string state;
        public string reason;
        public string twikey_url;

        /// <summary>
        /// Returns ibans[Range], or an empty string when Range &gt;= Length; ibans must be
        /// non-null, and a negative Range throws IndexOutOfRangeException.
        /// </summary>
        public string ibansItem(int Range)
        {
            if (Range < ibans.Length)
                return ibans[Range];
            else return string.Empty;

        }

        public int ibansCount()
        {
            return ibans.Length;
        }
    }
}
