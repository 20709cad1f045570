/*
 * Username and password pair held as auto-properties and exposed to COM; Result carries one in its
 * Credentials property.
 */
using System;
using System.Security;
using Newtonsoft.Json;
using System.Security.Policy;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;

namespace ObdaLin.CodaBox
{
    [Guid("8FD59E77-9639-478F-9312-2EC9D61B06FE")]
    [ComVisible(true)]
    public class Credentials
    {
        public string username { get; set; }
        public string password { get; set; }

    }
}
