namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// It hold the necessary information about an uploaded file (via /files POST call).
    /// All fields in that object are required.
    /// </summary>
    public class FileInfo
    {
        /// <summary>
        /// The uuid of the file that have been just uploaded via the /files POST call.
        /// </summary>
        public string file_uuid;

        /// <summary>
        /// The sha1 hash of the file to upload.
        /// </summary>
        public string hash;

        /// <summary>
        /// For PDF document type, this attribute returns the file pages count.
        /// </summary>
        public int? pdf_page_count;

        /// <summary>
        /// This attribute tells if the PDF file will be generate (split) from a parser upload (multipart/mixed).
        /// </summary>
        public bool? pdf_will_be_split;
    }
}
