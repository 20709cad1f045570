/*
 * Basic page fields shared by Page and Document.Page and sent directly in SetDocument.pages; any
 * field left null is omitted from the JSON.
 */
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// PageDoc object
    /// </summary>
    public class PageDoc
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? id;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string ocr;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string preview;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string thumb;
    }
}
