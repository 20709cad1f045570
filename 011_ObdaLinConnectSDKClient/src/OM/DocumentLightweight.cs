using System;
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// This object contain either an Invoice or a payment data
    /// /!\ Only one type of data could be set (invoice / payment) /!\
    /// </summary>
    public class DocumentLightweight : BaseDocument
    {
        /// <summary>
        /// Only one of invoice and payment should be set; the null one is left out of the JSON
        /// because NullValueHandling is Ignore.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public Invoice invoice;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public Payment payment;

        public DocumentLightweight()
        {
        }

        /// <summary>
        /// This attribute contain an invoice data.
        /// It must be set to NULL if the data is a payment.
        /// </summary>
        public class Invoice
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? type;
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? payment_status;
            public string date;

            /// <summary>
            /// Values for the type field; these are mutable static fields, not constants, so they
            /// cannot be used in switch case labels.
            /// </summary>
            public class Type
            {
                public static int Purchase = 0;
                public static int PurchaseCredit = 1;
                public static int Sale = 2;
                public static int SaleCredit = 3;
            }
        }

        /// <summary>
        /// This attribute contain a payment data.
        /// It must be set to NULL if the data is an invoice.
        /// </summary>
        public class Payment
        {
            /// <summary>
            /// A null bank_account_id is omitted from the serialized payment.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public int? bank_account_id;
        }
    }
}
