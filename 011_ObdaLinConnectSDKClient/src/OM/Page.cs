/*
 * Extends PageDoc with the owning document id, position and file details. created_at and
 * updated_at are non-nullable DateTime, so NullValueHandling.Ignore never drops them, and an unset
 * value serializes as DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// Page object
    /// </summary>
    public class Page : PageDoc
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? document_id;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? position;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public FileEx file;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime created_at;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime updated_at;
    }
}
