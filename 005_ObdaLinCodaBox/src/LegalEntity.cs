/*
 * Data object for a legal entity's name, enterprise number and address, nested in Client,
 * ClientResponse, Fiduciary and FeedClient.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("379CDF63-6CBD-4F58-A09E-9A9EF2E14519")]
    [ComVisible(true)]
    public class LegalEntity
    {
        public string name;
        public string enterprise_num;
        /// <summary>
        /// Nullable, so a null value stays distinct from false.
        /// </summary>
        public Nullable<bool> is_enterprise_num_validated;
        public string representative_name;
        public string representative_function;
        public string address;
        public string address2;
        public string zip;
        public string city;
    }
}
