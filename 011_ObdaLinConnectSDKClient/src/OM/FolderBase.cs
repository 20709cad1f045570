using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// Shared folder fields; the id comes from IOM and every null field is left out of requests.
    /// </summary>
    public class FolderBase : IOM
    {
        /// <summary>
        /// The parent_id of the new folder. In the case of folder creation, if null, folder will be created at ROOT directory.
        /// In the case of non customer account type (customer_uuid is set), if null, folder will be created in the Archives Folder.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? parent_id;

        /// <summary>
        /// The display position for this folder in folder tree.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? position;

        /// <summary>
        /// The folder type identifier.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? type;

        /// <summary>
        /// The folder name. Must be unique if parent_id = null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string name;

        /// <summary>
        /// The group identifier for the folder.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string group;

        /// <summary>
        /// These are the folder type identifiers.
        /// </summary>
        public class Type
        {
            /// <summary>
            /// Values for the type field.
            /// </summary>
            public const int Folder = 0;
            public const int Archive = 1;
            public const int Accountant = 2;
            public const int Payslips = 3;
            public const int BankStatements = 4;
        }
    }
}
