/*
 * Describes a document payload to send. Each field is written only when set, since
 * NullValueHandling.Ignore drops nulls, so leaving a field null keeps that key out of the JSON
 * entirely. It mirrors Document but is a separate type: its Invoice stands alone rather than
 * extending DocumentLightweight.Invoice, journal resolves to the top-level OM.Journal, and pages
 * holds PageDoc items directly. The Accounting fields are documented as read only.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class SetDocument
    {
        // The ocr string contained in the document. Editing the ocr field is usefull to move the vat value frome exluding to including.
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ocr;
        /// <summary>
        /// An empty string is still sent; only null omits the key.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string name;
        /// <summary>
        /// The uuid returned by the file upload, as described for FileInfo.file_uuid.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string file_uuid;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string notes;
        /// <summary>
        /// Nullable ints let 0 be sent explicitly while null sends nothing.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? status;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? folder_id;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? type;
        /// <summary>
        /// Same int form as Document.source, whose constants sit in Document.Source.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? source;
        /// <summary>
        /// Nullable so false can be sent explicitly; null omits the flag.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public bool? starred;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? unread;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? is_bulk;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? convert;

        /// <summary>
        /// An array here, whereas Document.keywords is a List; both serialize as a JSON array.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string[] keywords;

        /// <summary>
        /// Per its summary, leave null for documents that are not invoices.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Invoice invoice;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Accounting accounting;

        /// <summary>
        /// Resolves to OM.Journal, whose name and type lack NullValueHandling, so once a journal is
        /// set, a null name is written and type is always sent, as 0 if unset.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Journal journal;

        /// <summary>
        /// PageDoc items, so only id, ocr, preview and thumb can be sent per page.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<PageDoc> pages;

        /// <summary>
        /// This attribute contain an invoice data.
        /// It must be set to NULL (or removed from request) if the document is not of Invoice type.
        /// </summary>
        public class Invoice
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            private int? id;

            /// <summary>
            /// Amounts are whole numbers held as int?.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? amount;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? paid_amount;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? balance_amount;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? fiscal_year;

            /// <summary>
            /// payment_status and type are declared directly here instead of being inherited as in
            /// Document.Invoice.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? payment_status;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? payment_reference_format;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? type;

            /// <summary>
            /// An empty list is still sent as an empty array; only null drops the key.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public List<VatNumber> vat_numbers;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public List<BankAccount> bank_accounts;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string currency;

            /// <summary>
            /// Dates pass through as raw strings with no format check here.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string date;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string due_date;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string payment_reference;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string reference;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string third_name;

            public class VatNumber
            {
                /// <summary>
                /// Unlike Document's VatNumber, this id is omitted when null.
                /// </summary>
                [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
                public string id;
            }

            /// <summary>
            /// This object is a bank account instance and hold all its attributes.
            /// </summary>
            public class BankAccount
            {
                /// <summary>
                /// Adds id and name to the iban and bic found in Document's BankAccount; any left
                /// null are omitted.
                /// </summary>
                [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
                public int? id;

                [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
                public string name;

                [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
                public string iban;

                [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
                public string bic;
            }
        }

        /// <summary>
        /// This attribute contain an instance of the Accounting
        /// </summary>
        public class Accounting
        {
            /// <summary>
            /// /!\ Read Only
            /// </summary>
            /// <remarks /> Only for invoices.
            /// <example /> BE0123654.
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string third_code;

            /// <summary>
            /// /!\ Read Only
            /// </summary>
            /// Only for invoices.
            /// <example /> VEN, ACH, BQU...
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string journal;

            /// <summary>
            /// /!\ Read Only
            /// </summary>
            /// <remarks /> Only for invoices.
            /// <example /> 62022407.
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string period;

            /// <summary>
            /// /!\ Read Only
            /// </summary>
            /// <remarks /> Only for invoices.
            /// <example /> 12345678.
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? doc_nr;
        }

        /// <summary>
        /// This attribute contain a payment data.
        /// </summary>
        public class Payment
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            private string beneficiary;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            private string iban;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            private string bic;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            private string reference;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            private string reference_format;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            private string pay_on_date;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            private int? amount;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            private int? bank_account_id;
        }
    }
}
