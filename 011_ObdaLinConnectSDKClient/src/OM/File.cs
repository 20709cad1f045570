/*
 * Identifies a file by numeric id and uuid; null members are omitted when serialized.
 */
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class File
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? id;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string uuid;
    }
}
