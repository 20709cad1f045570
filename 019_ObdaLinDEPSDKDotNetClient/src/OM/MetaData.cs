using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A dictionary<string,string> that allow to recover a default value
    /// </summary>
    public class MetaData : Dictionary<string, string>
    {
        /// <summary>
        /// A null or empty key, or a missing key, gives default_value instead of throwing.
        /// </summary>
        public string Get(string key, string default_value = "")
        {
            if (string.IsNullOrEmpty(key)) return default_value;

            if (ContainsKey(key)) return this[key];

            return default_value;
        }


    }
}
