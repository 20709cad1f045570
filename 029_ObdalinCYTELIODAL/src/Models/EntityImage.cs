/*
 * Holds an image record for JSON serialization; every field is a string, Order included, so Order
 * must be parsed before numeric use.
 */
using Newtonsoft.Json;
using System;

namespace Obdalin.CYTELIO.DAL.Models
{
    public class EntityImage
    {
        [JsonProperty]
        public string Id { get; set; }

        [JsonProperty]
        public string Type { get; set; }

        [JsonProperty]
        public string Order { get; set; }

        [JsonProperty]
        public string Entity_Id { get; set; }

        [JsonProperty]
        public string FileEntry_Id { get; set; }

    }
}
