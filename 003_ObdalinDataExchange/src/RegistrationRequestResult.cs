/*
 * Holds the outcome of a registration request as settable properties that COM clients can read,
 * with status and message beside installation and module codes.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// Changing this GUID breaks COM clients registered against it.
    /// </summary>
    [ComVisible(true)]
    [Guid("7EAD5116-FCFA-4C90-A26B-5E657BF1DA41")]
    public class RegistrationRequestResult : IRegistrationRequestResult
    {
        public int status { get; set; }
        public string message { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string installation_code { get; set; }
        public string installation_code_temporary { get; set; }
        public string installation_code_temporary_validity { get; set; }
        public string modules { get; set; }
        public string terminalservices_code { get; set; }
    }
}
