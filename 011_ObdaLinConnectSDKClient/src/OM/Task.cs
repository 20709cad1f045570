/*
 * Describes a task with its name, description, status, people ids and an optional linked document,
 * plus any missing invoices, each a MissingInvoice carrying its own id from IOM. With no
 * NullValueHandling attributes, null fields are written as null.
 */
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class Task : IOM
    {
        public string name;
        public string description;
        public string date;
        public int? status;
        public int? assigned_to;
        public int? assigner;
        public int? document_id;

        public MissingInvoice[] missing_invoices;

        /// <summary>
        /// MissingInvoice object.
        /// </summary>
        public class MissingInvoice : IOM
        {
            public string name;
            public string date;
            public string currency;
            public string created_at;
            public string updated_at;
            public string journal;
            public string comment;
            public int? document_id;
            public double? amount;
        }
    }
}
