/*
 * Mail request payload: a mail kind and a type, a list of Extra entries each carrying a value and
 * a string list, and a Format naming the batch, folder and license it concerns.
 */
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Communication
{
    /// <summary>
    /// A mail definition model
    /// </summary>
    public class MailData
    {
        public class Extra
        {
            public string value;
            public string[] list;

            public Extra() : base()
            { }
        }

        public class Format
        {
            public string batch_id;
            public string folder_id;
            public string license_id;

            public Format() : base()
            { }

        }

        public string mail_type;
        public string type;
        public List<Extra> extras;
        public Format format;

        public MailData() : base()
        { }
    }
}
