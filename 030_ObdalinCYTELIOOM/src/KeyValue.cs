/*
 * Pairs a string key with an object value, both settable after construction.
 */
using System;

namespace    Obdalin.CYTELIO.OM
{
    public class KeyValue
    {
        public KeyValue(String key, object value)
        {
            Key = key;
            Value = value;
        }

        public String Key { get; set; }

        public object Value { get; set; }
    }
}
