using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// Adds upload metadata; the pdf fields mirror those in FileInfo but are left out of the JSON
    /// when null.
    /// </summary>
    public class FileEx : File
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string hash;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string original_filename;

        /// <summary>
        /// In case of PDF document type, this attribute returns the file pages count.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? pdf_page_count;

        /// <summary>
        /// This attribute tells if the PDF file will be split from a parser upload (multipart/mixed) that is currently being asynchronously processed.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? pdf_will_be_split;
    }
}
