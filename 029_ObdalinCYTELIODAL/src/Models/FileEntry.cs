/*
 * Describes one stored file as a JSON-serializable record whose fields are all strings except the
 * boolean Local, so sizes, timestamps and yes/no flags must be parsed by whoever reads them.
 */
using Newtonsoft.Json;

namespace Obdalin.CYTELIO.DAL.Models
{
    public class FileEntry
    {
        [JsonProperty]
        public string Id { get; set; }

        [JsonProperty]
        public string IType { get; set; }

        [JsonProperty]
        public string User_Id { get; set; }

        [JsonProperty]
        public string Parent_Id { get; set; }

        [JsonProperty]
        public string Licence_Id { get; set; }

        [JsonProperty]
        public string Folder_Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Extension { get; set; }

        /// <summary>
        /// Size is text, so any arithmetic on it needs parsing first; an unset value is null, not
        /// zero.
        /// </summary>
        [JsonProperty]
        public string Size { get; set; }

        [JsonProperty]
        public string Storage { get; set; }

        [JsonProperty]
        public string Visibility { get; set; }

        [JsonProperty]
        public string Created { get; set; }

        [JsonProperty]
        public string Modified { get; set; }

        [JsonProperty]
        public string Thumbnail { get; set; }

        [JsonProperty]
        public string Comment { get; set; }

        [JsonProperty]
        public string IsMain { get; set; }

        [JsonProperty]
        public string IsMetaData { get; set; }

        [JsonProperty]
        public string OrderNumber { get; set; }

        [JsonProperty]
        public string Deleted { get; set; }

        /// <summary>
        /// The only non-string field: it defaults to false and serializes as a JSON boolean, unlike
        /// the string flags above.
        /// </summary>
        [JsonProperty]
        public bool Local { get; set; }

    }
}
