/*
 * String dictionary whose Get returns default_value for a null, empty or missing key, where the
 * indexer would throw.
 */
using System.Collections.Generic;

namespace PrineRex.OM
{
    public class MetaData : Dictionary<string, string>
    {
        public string Get(string key, string default_value = "")
        {
            if (string.IsNullOrEmpty(key))
                return default_value;
            if (this.ContainsKey(key))
                return this[key];
            return default_value;
        }
    }
}
