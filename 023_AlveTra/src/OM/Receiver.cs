using System.Collections.Generic;

namespace AlveTra.OM
{
    /// <summary>
    /// Class Receiver.
    /// </summary>
    public class Receiver
    {

        /// <summary>
        /// Instantiates a new instance of the Receiver class.
        /// </summary>
        public Receiver() { }
        /// <summary>
        /// Instantiates a new instance of the Receiver class.
        /// </summary>
        public Receiver(string scheme_id, string value)
        {
            // Only the lookup key is set here; supported_formats stays null until a Receiver is
            // filled from a service response.
            this.scheme_id = scheme_id;
            this.value = value;
        }
        /// <summary>
        /// Scheme ID of EAS code
        /// </summary>
        public string scheme_id;

        /// <summary>
        ///  VAT number or Peppol ID if empty and not found
        /// </summary>
        public string value;


        /// <summary>
        /// Detailed list of supported formats
        /// </summary>
        public SupportedFormats supported_formats;

        /// <summary>
        /// Class SupportedFormats.
        /// </summary>
        public class SupportedFormats
        { 
            /// <summary>
            /// Invoice Format list
            /// </summary>
            public List<string> invoice;

            /// <summary>
            /// CreditNote Format list
            /// </summary>
            public List<string> creditnote;
        }
    }
}
