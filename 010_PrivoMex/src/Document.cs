/*
 * Carries one document of the service, with its name, type, status, folder, invoice, payment,
 * keywords and pages. Json.NET maps each property to the JSON key in its JsonProperty attribute,
 * and COM callers see it through IDocument. It can be filled from the JSON of the direct upload
 * path, or built from a DocumentCOM of the SDK calls, in which case the nested objects are
 * converted into their own types. The ...ToString methods give COM callers the nullable ids as
 * text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /// <summary>
    /// ClassInterface None means COM clients reach this object only through IDocument, not through
    /// a generated class interface.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Document : IDocument
    {
        [JsonProperty(PropertyName = "id")]
        public int? id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "thumb")]
        public string thumb { get; set; }

        [JsonProperty(PropertyName = "creator_id")]
        public int? creator_id { get; set; }

        [JsonProperty(PropertyName = "from_accountant")]
        public string from_accountant { get; set; }

        [JsonProperty(PropertyName = "folder_id")]
        public int? folder_id { get; set; }

        [JsonProperty(PropertyName = "date")]
        public string date { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int? status { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int? type { get; set; }

        /// <summary>
        /// starred and source aren't nullable. When these keys are missing from the JSON they stay
        /// false and 0, and serializing always writes them.
        /// </summary>
        [JsonProperty(PropertyName = "starred")]
        public bool starred { get; set; }

        [JsonProperty(PropertyName = "source")]
        public int source { get; set; }

        [JsonProperty(PropertyName = "task_id")]
        public int? task_id { get; set; }

        [JsonProperty(PropertyName = "conversation_id")]
        public int? conversation_id { get; set; }

        [JsonProperty(PropertyName = "ext")]
        public string ext { get; set; }

        /// <summary>
        /// created_at is a nested DocumentDate object rather than a string like date and
        /// pay_on_date.
        /// </summary>
        [JsonProperty(PropertyName = "created_at")]
        public DocumentDate created_at { get; set; }

        [JsonProperty(PropertyName = "pay_on_date")]
        public string pay_on_date { get; set; }

        [JsonProperty(PropertyName = "invoice")]
        public DocumentInvoice invoice { get; set; }

        [JsonProperty(PropertyName = "accounting")]
        public Accounting accounting { get; set; }

        [JsonProperty(PropertyName = "payment")]
        public Payment payment { get; set; }

        [JsonProperty(PropertyName = "notes")]
        public string notes { get; set; }

        [JsonProperty(PropertyName = "notify")]
        public bool notify { get; set; }

        [JsonProperty(PropertyName = "keywords")]
        public List<string> keywords { get; set; }

        [JsonProperty(PropertyName = "pages")]
        public List<Page> pages { get; set; }

        [JsonProperty(PropertyName = "file_uuid")]
        public string file_uuid { get; set; }

        /// <summary>
        /// JsonIgnore keeps the session globals out of both serialized and deserialized JSON.
        /// </summary>
        [JsonIgnore]
        public Globals Globalparam { get; set; }

        public string[] keywordsToArray
        {
            // A document without keywords gives COM callers null rather than an empty array.
            get { if (keywords != null) return keywords.ToArray(); else return null; }
            // The setter replaces the list with a new List built from the array.
            set { keywords = value.ToList(); }
        }

        public Document()
        {
        }

        /// <summary>
        /// A document of a list keeps the globals of the session that listed it.
        /// </summary>
        public Document(Globals globalparam, bool fast)
        {
            // Only the globals are stored; the documents of a list keep a reference to the session
            // that produced them.
            Globalparam = globalparam;
        }

        /// <summary>
        /// Builds the older document from the COM document of the SDK calls.
        /// </summary>
        internal Document(DocumentCOM doc)
        {
            // Tools.CopyProperties copies first; the lines below then build the keywords, nested
            // objects and pages from doc explicitly.
            Tools.CopyProperties(doc, this);
            if (doc.keywords != null) keywords = doc.keywords.ToList();
            // The invoice and the payment are rebuilt through their own constructors from the
            // DocumentCOM parts, and only when those parts aren't null.
            if (doc.invoice != null) invoice = new DocumentInvoice(doc.invoice);
            if (doc.payment != null) payment = new Payment(doc.payment);
            if (doc.created_at != null)
            {
                created_at = new DocumentDate();
                // created_at gets a new DocumentDate filled by the same property copy, so it
                // doesn't share an object with doc.
                Tools.CopyProperties(doc.created_at, created_at);
            }
            // Only the page ids are carried over; every other page field stays at its default.
            if (doc.pages != null) pages = doc.pages.Select(x => new Page { id = x.id }).ToList();
        }

        /// <summary>
        /// Each of these goes through Tools.NullableToString, so the COM side receives ids and
        /// codes as strings.
        /// </summary>
        public string idToString() { return Tools.NullableToString(id); }
        public string creator_idToString() { return Tools.NullableToString(creator_id); }
        public string folder_idToString() { return Tools.NullableToString(folder_id); }
        public string statusToString() { return Tools.NullableToString(status); }
        public string typeToString() { return Tools.NullableToString(type); }
        public string task_idToString() { return Tools.NullableToString(task_id); }
        public string conversation_idToString() { return Tools.NullableToString(conversation_id); }
    }
}
