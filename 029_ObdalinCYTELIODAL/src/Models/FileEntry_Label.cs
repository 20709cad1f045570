/*
 * Pairs a file entry id with a label id under its own Id, all as strings.
 */
using Newtonsoft.Json;

namespace Obdalin.CYTELIO.DAL.Models
{
    public class FileEntry_Label
    {
        [JsonProperty]
        public string Id { get; set; }

        [JsonProperty]
        public string FileEntry_Id { get; set; }

        [JsonProperty]
        public string Label_Id { get; set; }

    }
}
