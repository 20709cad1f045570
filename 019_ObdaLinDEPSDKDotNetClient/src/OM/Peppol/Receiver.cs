/*
 * Receiver identified by a scheme id and a value, with the invoice and credit note format lists it
 * supports; the two-argument constructor sets only the identifier.
 */
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Peppol
{
    public class Receiver
    {
        public string scheme_id;
        public string value;
        public SupportedFormats supported_formats;

        public Receiver() : base()
        { }

        public Receiver(string scheme_id, string value) : base()
        {
            this.scheme_id = scheme_id;
            this.value = value;
        }

        public class SupportedFormats
        {
            public List<string> invoice;
            public List<string> creditnote;
        }
    }
}
