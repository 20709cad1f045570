using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// Base for objects with an optional numeric id; a null id is not serialized.
    /// </summary>
    public class IOM
    {
        /// <summary>
        /// The object's id.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? id;
    }
}
