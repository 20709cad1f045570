/*
 * Abstract base for document records exchanged as JSON. Every field is nullable and is left out of
 * the JSON when null, so a serialized instance carries only the fields that were set. Status and
 * Type hold plain int constants rather than enums, and Warning groups two flags.
 */
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public abstract class BaseDocument : IOM
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public Warning warning;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? original_document_id;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? status;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? page_count;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? folder_id;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? type;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? acc_doc_nr;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string name;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string file_uuid;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string ext;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string date;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string thumb;

        /// <summary>
        /// These are constants only; the int? status field is not limited to these values, and the
        /// same holds for Type and the type field.
        /// </summary>
        public class Status
        {
            public const int Desk = 0;
            public const int Progress = 1;
            public const int Archived = 2;
            public const int Documents = 3;
        }

        public class Type
        {
            public const int Invoices = 0;
            public const int Documents = 1;
            public const int Accountant = 2;
            public const int Payslips = 3;
            public const int BankStatements = 4;
        }

        /// <summary>
        /// Nested flag object, left out entirely when the warning field is null; both flags default
        /// to false.
        /// </summary>
        public class Warning
        {
            public bool duplicate;
            public bool bad_quality;
        }
    }
}
