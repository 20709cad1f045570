/*
 * Describes a full document as exchanged in JSON: ids and flags, keywords, and nested invoice,
 * creation date, journal, pages, payment and accounting objects. Almost every field carries
 * NullValueHandling.Ignore, so when serializing, a field left null is dropped from the JSON rather
 * than written as null. The nested Invoice and Payment extend the lightweight classes in
 * DocumentLightweight and add their own fields to the inherited ones. Journal and Page are
 * declared inside this class, so within Document those names mean the nested types, not the
 * top-level OM.Journal and OM.Page. Source and Journal.Type hold integer constants for the
 * matching int fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class Document : BaseDocument
    {
        /// <summary>
        /// Nullable ints, so a key missing from the JSON reads as null rather than 0, and an unset
        /// value is left out when serialized.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? creator_id;
        /// <summary>
        /// Compare against the constants in Document.Source; the field is a plain int, so no range
        /// is enforced.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? source;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? conversation_id;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? task_id;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? dep_status;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string preview;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string notes;
        /// <summary>
        /// Three-state flags: null means not present, which is distinct from false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public bool? starred;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public bool? unread;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public bool? processing;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public bool? indexed;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public bool? is_bulk;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public bool? convert;
        /// <summary>
        /// A List here, whereas SetDocument uses a string array; both map to a JSON array.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public List<string> keywords;

        /// <summary>
        /// Also carries type, payment_status and date inherited from DocumentLightweight.Invoice;
        /// date has no NullValueHandling attribute there, so a null date is written as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public Invoice invoice;

        /// <summary>
        /// An object with date, timezone and timezone_type rather than a single timestamp string.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateResponse created_at;

        /// <summary>
        /// Means the nested Document.Journal with id, type, name and code, not OM.Journal.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public Journal journal;
        /// <summary>
        /// Elements are the nested Document.Page, which adds nothing to PageDoc, so only id, ocr,
        /// preview and thumb are read, not the file or position of OM.Page.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public List<Page> pages;
        /// <summary>
        /// Also carries bank_account_id inherited from DocumentLightweight.Payment.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public Payment payment;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public Accounting accounting;

        /// <summary>
        /// Document sources
        /// </summary>
        public class Source
        {
            /// <summary>
            /// Values for the source field, compared by value only.
            /// </summary>
            public const int Upload = 0;
            public const int Email = 1;
            public const int Accountant = 2;
            public const int Scanner = 3;
            public const int Zoomit = 4;
            public const int Codabox = 5;
            public const int Basware = 6;
            public const int ObdaLin_Scan = 7;
        }

        /// <summary>
        /// This attribute contain an invoice data.
        /// </summary>
        public class Invoice : DocumentLightweight.Invoice
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? payment_with;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? amount;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? paid_amount;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? balance_amount;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? fiscal_year;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? payment_reference_format;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string currency;

            /// <summary>
            /// Dates stay raw strings; nothing in this class parses or checks their format.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string due_date;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string payment_reference;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string reference;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string third_name;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public List<VatNumber> vat_numbers;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public List<BankAccount> bank_accounts;

            public class VatNumber
            {
                /// <summary>
                /// Unlike the other fields, id has no NullValueHandling attribute, so a null id is
                /// written as null.
                /// </summary>
                public string id;
            }

            /// <summary>
            /// This object is a bank account instance and hold all its attributes.
            /// </summary>
            public class BankAccount
            {
                [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
                public string iban;

                [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
                public string bic;
            }
        }

        /// <summary>
        /// Shape of created_at; all three parts are kept as received, with no conversion to
        /// DateTime.
        /// </summary>
        public class DateResponse
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string date;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string timezone;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? timezone_type;
        }

        /// <summary>
        /// This attribute return the journal linked to the document if exists.
        /// </summary>
        public class Journal
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? id;

            /// <summary>
            /// Compare against the constants in Journal.Type below.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? type;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string name;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string code;

            public class Type
            {
                public const int Others = 0;
                public const int Purchases = 1;
                public const int Sales = 2;
                public const int Purchases_credit_note = 3;
                public const int Sales_credit_note = 4;
                public const int Misc_operations = 5;
                public const int Bank_and_cash = 6;
            }
        }

        /// <summary>
        /// Empty subclass that takes all its fields from PageDoc.
        /// </summary>
        public class Page : PageDoc
        {
        }

        /// <summary>
        /// This attribute contain a payment data.
        /// </summary>
        public class Payment : DocumentLightweight.Payment
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string beneficiary;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string iban;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string bic;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string reference;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string pay_on_date;

            /// <summary>
            /// Numeric here, while pay_on_date stays a raw string.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? reference_format;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? amount;
        }

        public class Accounting
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string third_code;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string journal;

            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public string period;

            /// <summary>
            /// A long?, so document numbers beyond the int range still deserialize.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public long? doc_nr;
        }
    }
}
