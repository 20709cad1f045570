/*
 * Plain string key and value pair, with no serialization attributes.
 */
namespace ObdaLin.Connect.SDK.Client.OM
{
    public class Flag
    {
        public string key;
        public string value;
    }
}
