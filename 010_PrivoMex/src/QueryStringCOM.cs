/*
 * Exposes a document to COM clients as a flat set of named properties, and fills those properties
 * from a tagged text string. Each setter first passes its own name and value to the inherited
 * PropertyModified. It then either writes through to the wrapped SetDocumentCOM (directly, via its
 * GetInvoiceToAdd() invoice or via its GetAccountingToAdd() entry) or does nothing more; in that
 * case the getter reads back through the inherited GetProperty under the same name.
 * LoadQueryString finds a fixed list of [#tag#] markers in the string, cuts out each quoted value
 * and assigns it through these same setters, so parsed and manual values take one path. The
 * constructor must run before any accessor, because the document-backed ones dereference the
 * document it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("5D14EAB8-FA1A-4E5F-A514-A42E42BE6F66")]
    public class QueryStringCOM : DataPropertiesManagement
    {
        /// <summary>
        /// Backing field for document. It is set in the constructor and cleared in the finalizer
        /// through the private setter, so every document-backed property below reads and writes
        /// this one instance.
        /// </summary>
        SetDocumentCOM documentData;
        /// <summary>
        /// Hands COM clients the live document object. Changes made directly on it show up in the
        /// document-backed properties here, but they are not reported to PropertyModified.
        /// </summary>
        public SetDocumentCOM document { [MethodImpl(MethodImplOptions.PreserveSig)] get { return documentData; } private set { documentData = value; } }

        #region Properties
        /// <summary>
        /// Name of the bill.
        /// </summary>
        public string name { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.name; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.name = value; } }

        /// <summary>
        /// Due date of the bill.
        /// </summary>
        public string dueDate { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().due_date; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().due_date = value; } }

        /// <summary>
        /// Notes of the bill.
        /// </summary>
        public string notes { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.notes; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.notes = value; } }

        /// <summary>
        /// Enterprise number of the third party emitting the bill. It must include the VATType (e.g.: US, GB, BE...) at the beginning. It's important to keep the spaces.
        /// </summary>
        public string vatNo {
            // Unlike most properties, this getter does not read the document. It asks GetProperty
            // for the name taken from the accessor: "get_vatNo".Substring(4) gives "vatNo", the
            // same name the setter passes to PropertyModified.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<string>
                    (MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set {
                // Every setter builds its key this way, from "set_vatNo" minus the four-character
                // "set_" prefix. Renaming a property therefore also renames the key the base class
                // receives.
                PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
                // Replaces the whole vat_numbers array with a single entry holding the value, so
                // any earlier VAT numbers on the invoice are dropped rather than added to.
                document.GetInvoiceToAdd().vat_numbers = new VatNumberCOM[] { new VatNumberCOM { id = value } };
            }
        }

        /// <summary>
        /// Id of the document.
        /// </summary>
        public int idDoc { [MethodImpl(MethodImplOptions.PreserveSig)] get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); } }

        /// <summary>
        /// Status of the document.
        /// </summary>
        public int status { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.status; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.status = value; } }

        /// <summary>
        /// Payment status of the document.
        /// </summary>
        public int paymentStatus { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().payment_status; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().payment_status = value; } }

        /// <summary>
        /// Indicates how the payment was made.
        /// </summary>
        public int paymentWith { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().payment_with; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().payment_with = value; } }

        /// <summary>
        /// Type of the document.
        /// </summary>
        public int type { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.type; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.type = value; } }

        /// <summary>
        /// Folder id of the bill.
        /// </summary>
        public int folder { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.folder_id; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.folder_id = value; } }

        /// <summary>
        /// Total amount of the bill.
        /// </summary>
        public int amount { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().amount; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().amount = value; } }

        /// <summary>
        /// Date of the bill.
        /// </summary>
        public string date { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().date; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().date = value; } }

        /// <summary>
        /// Iban of the first paying account, in string.
        /// </summary>
        public string bankaccountIban {
            // Reads back the value recorded by the setter under "bankaccountIban", not the iban
            // held in the invoice's bank account. An iban changed on the account directly is
            // therefore not seen here.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
                InvoiceCOM invoice = document.GetInvoiceToAdd();
                // When the invoice has no bank account list yet, a new account is added with only
                // iban set. The return keeps the indexing below from running on a null list.
                if (invoice.bank_accounts == null)
                {
                    invoice.AddBankAccount(new DocumentBankAccountCOM { iban = value });
                    return;
                }
                // Otherwise only the first account is changed; any further accounts keep their
                // values.
                invoice.bank_accounts[0].iban = value;
            }
        }

        /// <summary>
        /// Bic of the first paying account.
        /// </summary>
        public string bankaccountBic {
            // Mirrors bankaccountIban. The getter reads the recorded value, and the setter writes
            // bic to the first bank account or adds an account when the list is null.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
                InvoiceCOM invoice = document.GetInvoiceToAdd();
                if (invoice.bank_accounts == null)
                {
                    invoice.AddBankAccount(new DocumentBankAccountCOM { bic = value });
                    return;
                }
                invoice.bank_accounts[0].bic = value;
            }
        }

        /// <summary>
        /// Currency of the bill.
        /// </summary>
        public string currency { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().currency; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().currency = value; } }

        /// <summary>
        /// Third name of the bill.
        /// </summary>
        public string third_name { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().third_name; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().third_name = value; } }

        /// <summary>
        /// Reference of the bill.
        /// </summary>
        public string reference { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().reference; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().reference = value; } }

        /// <summary>
        /// The payment reference of the bill.
        /// </summary>
        public string payment_reference { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().payment_reference; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().payment_reference = value; } }

        /// <summary>
        /// Specifies how the payment reference is formatted.
        /// </summary>
        public int payment_reference_format { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().payment_reference_format; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().payment_reference_format = value; } }

        /// <summary>
        /// Code of the third party associated with this accounting entry.
        /// </summary>
        public string third_code { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetAccountingToAdd().third_code; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetAccountingToAdd().third_code = value; } }

        /// <summary>
        /// The document number. (ObdaLin only)
        /// </summary>
        public string doc_nr { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetAccountingToAdd().doc_nr.ToString(); } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetAccountingToAdd().doc_nr = long.Parse(value); } }

        /// <summary>
        /// The journal code value. (ObdaLin only)
        /// </summary>
        public string journal { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetAccountingToAdd().journal; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetAccountingToAdd().journal = value; } }

        /// <summary>
        /// The accounting period. (ObdaLin only)
        /// </summary>
        public string period { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetAccountingToAdd().period; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetAccountingToAdd().period = value; } }

        /// <summary>
        /// Keywords of the document.
        /// </summary>
        public string[] keywords { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.keywords; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.keywords = value; } }
        /// <summary>
        /// Wraps the keywords array as an ArrayCOM for COM clients. The string[] is assigned to
        /// object[] through array covariance, so the same array object is passed on and its
        /// elements stay strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM KeywordsArray() { object[] items = keywords; ArrayCOM keywordsCOM = new ArrayCOM(items); return keywordsCOM; }

        /// <summary>
        /// Fiscal year of the bill.
        /// </summary>
        public string year { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().fiscal_year; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().fiscal_year = value; } }

        /// <summary>
        /// The temporary path to the PDF/image of the invoice. This is the document you want to upload
        /// </summary>
        public string filePath { [MethodImpl(MethodImplOptions.PreserveSig)] get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); } }

        /// <summary>
        /// The file name of the PDF/image of the invoice
        /// </summary>
        public string fileName { [MethodImpl(MethodImplOptions.PreserveSig)] get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); } }

        /// <summary>
        /// The file directory of the PDF/image of the invoice
        /// </summary>
        public string fileDirectory { [MethodImpl(MethodImplOptions.PreserveSig)] get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); } }

        /// <summary>
        /// States is this is a bulk upload
        /// </summary>
        public bool isBulk { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.is_bulk; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.is_bulk = value; } }

        /// <summary>
        /// OCR value of the document.
        /// </summary>
        public string ocr { [MethodImpl(MethodImplOptions.PreserveSig)] get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); } }

        /// <summary>
        /// Type of the bill.
        /// </summary>
        public int invType { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.GetInvoiceToAdd().type; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.GetInvoiceToAdd().type = value; } }

        /// <summary>
        /// List of available pages id example : [id, id2, id3, id4, id5, id6, id7]
        /// </summary>
        public string[] pages { [MethodImpl(MethodImplOptions.PreserveSig)] get { return GetProperty<string[]>(MethodBase.GetCurrentMethod().Name.Substring(4)); } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        /// <summary>
        /// Same wrapping as KeywordsArray, here for the pages list, whose getter reads back from
        /// GetProperty rather than from the document.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM PagesArray() { object[] items = pages; ArrayCOM keywordsCOM = new ArrayCOM(items); return keywordsCOM; }

        /// <summary>
        /// Notify flag of the document.
        /// </summary>
        public bool notify { [MethodImpl(MethodImplOptions.PreserveSig)] get { return GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4)); } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); } }

        /// <summary>
        /// Indicates whether the document has been read.
        /// </summary>
        public bool read { [MethodImpl(MethodImplOptions.PreserveSig)] get { return !document.unread; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.unread = !value; } }

        /// <summary>
        /// Indicate the type of folder if the folder id isn't used
        /// </summary>
        public int folderType { [MethodImpl(MethodImplOptions.PreserveSig)] get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); } }

        /// <summary>
        /// A numeric code indicating the source of the invoice.
        /// </summary>
        public int source { [MethodImpl(MethodImplOptions.PreserveSig)] get { return document.source; } [MethodImpl(MethodImplOptions.PreserveSig)] set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); document.source = value; } }
        #endregion

        #region Methods
        /// <summary>
        /// Sets a specific value of your choosing.
        /// </summary>
        /// <param name="propertyName">Name of the specific value.</param>
        /// <param name="value">Value to set.</param>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void SetProperty(string propertyName, object value)
        {
            // Passes any name and value straight to the inherited SetPropertyData, bypassing the
            // typed properties. The name need not match a property of this class, and this method
            // itself writes nothing to the document.
            SetPropertyData(propertyName, value);
        }

        /// <summary>
        /// Loads the querystring but only sets the correct values if it's sure that these value come from the awnsered value of a windows query request.
        /// If you have manual made querystrings then use SetProperty to set the data correctly.
        /// </summary>
        /// <param name="queryString">Incoming querystring.</param>
        /// <returns>TRUE if succeeded FALSE if failed.</returns>
        public bool LoadQueryString(string queryString, bool uploadFile = true)
        {
            // Tags searched for, each written as [#key#]. The brackets on both sides stop one tag
            // matching inside a longer one: "[#type#]" is not found inside "[#inv_type#]", and
            // "[#folder#]" is not found inside "[#folder_type#]". Several keys differ from the
            // property names (due_date sets dueDate, iban sets bankaccountIban), and each tag has
            // a matching case in the switch below.
            string[] propertiesPath = new string[]
            {
                "[#idDoc#]",
                "[#name#]",
                "[#status#]",
                "[#due_date#]",
                "[#payment_status#]",
                "[#payment_reference_format#]",
                "[#type#]",
                "[#notes#]",
                "[#keywords#]",
                "[#folder#]",
                "[#amount#]",
                "[#vat_numbers#]",
                "[#date#]",
                "[#iban#]",
                "[#bic#]",
                "[#currency#]",
                "[#third_name#]",
                "[#reference#]",
                "[#payment_reference#]",
                "[#third_code#]",
                "[#doc_nr#]",
                "[#journal#]",
                "[#period#]",
                "[#year#]",
                "[#file_path#]",
                "[#file_name#]",
                "[#file_directory#]",
                "[#isbulk#]",
                "[#ocr#]",
                "[#inv_type#]",
                "[#pages#]",
                "[#notify#]",
                "[#read#]",
                "[#folder_type#]",
                "[#source#]"
            };
            // Tags whose value may be a bracketed list such as ["a","b"]. Only these tags get the
            // list-specific end search below.
            string[] represents = new string[] // represents the arrays in the query string.
            {
                "[#keywords#]",
                "[#pages#]"
            };
            // A null or empty string returns false without touching any property.
            if (!string.IsNullOrEmpty(queryString))
            {
                // PARSING QUERY STRING (So we don't need extern library's for re use of components)
                string sT = "";
                try
                {
                    // Tags are handled in the order of propertiesPath, not the order they appear
                    // in the string. A tag that is absent leaves its property unchanged, and only
                    // its first occurrence is read.
                    for (int i = 0; i < propertiesPath.Length; i++)
                    {
                        int start = queryString.IndexOf(propertiesPath[i]);
                        if (start != -1)
                        {
                            // Skips the tag and the one separator character after it, so start
                            // lands on the value's opening quote. Example: in
                            // [#name#],"Bill",[#status#],"2" the tag is at 0 with length 8, so
                            // start = 0 + 8 + 1 = 9, the index of the opening quote.
                            start = start + propertiesPath[i].Length + 1; // +1 cuz of the ' , '
                            // The end is the value's closing quote, found as a quote followed by a
                            // separator and the next tag, searching from just after the opening
                            // quote; in the example it is 14. The four separator styles are tried
                            // in this order, and the first style found anywhere later in the
                            // string wins. A string should therefore use one style throughout.
                            int end = queryString.IndexOf("\",[#", start + 1);
                            if (end <= 0)
                            {
                                end = queryString.IndexOf("\", [#", start + 1);
                                if (end <= 0)
                                {
                                    end = queryString.IndexOf("\";[#", start + 1);
                                    if (end <= 0)
                                    {
                                        end = queryString.IndexOf("\"; [#", start + 1);
                                        if (end <= 0)
                                        {
                                            // With no following tag, the value is treated as the
                                            // last one and its closing quote as the string's final
                                            // character. In the example, [#status#] gives start 27
                                            // and end 29 in a string of length 30.
                                            end = queryString.Length - 1;
                                        }
                                    }
                                }
                            }
                            // A list tag whose value has '[' exactly at start is a bracketed list.
                            // Its end is searched again as the quote just before the closing
                            // bracket, because there a ']' sits between the closing quote and the
                            // separator, which the plain patterns above do not allow for.
                            if (represents.Contains(propertiesPath[i]) && queryString.IndexOf('[', start) == start)
                            {
                                end = queryString.IndexOf("\"],[#", start + 1);
                                if (end <= 0)
                                {
                                    end = queryString.IndexOf("\"], [#", start + 1);
                                    if (end <= 0)
                                    {
                                        end = queryString.IndexOf("\"];[#", start + 1);
                                        if (end <= 0)
                                        {
                                            end = queryString.IndexOf("\"]; [#", start + 1);
                                            if (end <= 0)
                                            {
                                                end = queryString.Length - 1;
                                            }
                                        }
                                    }
                                }
                            }

                            if ((start + (end - start)) < queryString.Length)
                            {
                                // Takes the characters strictly between the opening quote at start
                                // and the closing quote at end. In the example, Substring(10, 4)
                                // gives Bill and Substring(28, 1) gives 2. If end falls before
                                // start, the negative length throws and the catch below returns
                                // false.
                                sT = queryString.Substring(start + 1, end - start - 1);
                                // Each value is assigned through its property setter. It is
                                // therefore reported to PropertyModified and, for document-backed
                                // properties, written to the document exactly as a manual
                                // assignment would be.
                                switch (propertiesPath[i])
                                {
                                    case "[#idDoc#]":
                                        // Convert.ToInt32 throws on text that is not a whole
                                        // number, and the catch then returns false. Properties
                                        // already assigned from earlier tags keep their new
                                        // values, because nothing is rolled back.
                                        idDoc = Convert.ToInt32(sT);
                                        break;
                                    case "[#name#]":
                                        name = sT;
                                        break;
                                    case "[#status#]":
                                        status = Convert.ToInt32(sT);
                                        break;
                                    case "[#due_date#]":
                                        dueDate = sT;
                                        break;
                                    case "[#payment_status#]":
                                        paymentStatus = Convert.ToInt32(sT);
                                        break;
                                    case "[#type#]":
                                        type = Convert.ToInt32(sT);
                                        break;
                                    case "[#folder_type#]":
                                        folderType = Convert.ToInt32(sT);
                                        break;
                                    case "[#notes#]":
                                        notes = sT;
                                        break;
                                    case "[#keywords#]":
                                        // Strips an outer [ and ], then a leading quote, before
                                        // splitting on commas. Example: for
                                        // [#keywords#],["a","b"],[#x#] the cut value is "a","b,
                                        // with the bracket and final quote already excluded.
                                        // Dropping the leading quote leaves a","b, which splits
                                        // into a" and "b, and the loop below trims those to a and
                                        // b.
                                        if (sT.StartsWith("["))
                                            sT = sT.Substring(1);
                                        if (sT.EndsWith("]"))
                                            sT = sT.Substring(0, sT.Length - 1);
                                        if (sT.StartsWith("\""))
                                            sT = sT.Substring(1);
                                        sT.IndexOf("\"");
                                        // The split ignores quotes, so a comma inside a keyword
                                        // also splits it, and an empty value yields one empty
                                        // string rather than an empty array. The result replaces
                                        // the existing keywords; it is not added to them.
                                        keywords = sT.Split(',');
                                        // Each element is trimmed of surrounding whitespace, then
                                        // of one leading and one trailing quote. An element that
                                        // is only a quote becomes empty.
                                        for (int index = 0; index < keywords.Length; index++)
                                        {
                                            keywords[index] = keywords[index].TrimStart();
                                            keywords[index] = keywords[index].TrimEnd();
                                            if (keywords[index].StartsWith("\""))
                                                keywords[index] = keywords[index].Substring(1);
                                            if (keywords[index].EndsWith("\""))
                                                keywords[index] = keywords[index].Substring(0, keywords[index].Length - 1);
                                        }
                                        break;
                                    case "[#folder#]":
                                        folder = Convert.ToInt32(sT);
                                        break;
                                    case "[#amount#]":
                                        amount = Convert.ToInt32(sT);
                                        break;
                                    case "[#vat_numbers#]":
                                        // The whole value becomes the single VAT number; a
                                        // comma-separated list is not split here.
                                        vatNo = sT;
                                        break;
                                    case "[#date#]":
                                        date = sT;
                                        break;
                                    case "[#iban#]":
                                        // iban and bic both target the first bank account. iban is
                                        // handled first because its tag comes earlier in
                                        // propertiesPath.
                                        bankaccountIban = sT;
                                        break;
                                    case "[#bic#]":
                                        bankaccountBic = sT;
                                        break;
                                    case "[#currency#]":
                                        currency = sT;
                                        break;
                                    case "[#third_name#]":
                                        third_name = sT;
                                        break;
                                    case "[#reference#]":
                                        reference = sT;
                                        break;
                                    case "[#payment_reference#]":
                                        payment_reference = sT;
                                        break;
                                    case "[#payment_reference_format#]":
                                        payment_reference_format = Convert.ToInt32(sT);
                                        break;
                                    case "[#third_code#]":
                                        third_code = sT;
                                        break;
                                    case "[#doc_nr#]":
                                        // The doc_nr setter records the value with
                                        // PropertyModified before calling long.Parse. A
                                        // non-numeric doc_nr is therefore reported even though the
                                        // exception then makes this method return false.
                                        doc_nr = sT;
                                        break;
                                    case "[#journal#]":
                                        journal = sT;
                                        break;
                                    case "[#period#]":
                                        period = sT;
                                        break;
                                    case "[#year#]":
                                        year = sT;
                                        break;
                                    case "[#file_path#]":
                                        // With uploadFile false, the file path is skipped and
                                        // filePath keeps its previous value. file_name and
                                        // file_directory are still read.
                                        if (!uploadFile)
                                            break;
                                        filePath = sT;
                                        break;
                                    case "[#file_name#]":
                                        fileName = sT;
                                        break;
                                    case "[#file_directory#]":
                                        fileDirectory = sT;
                                        break;
                                    case "[#isbulk#]":
                                        // Any value other than exactly "0" counts as true,
                                        // including "false" or an empty string. For a true value
                                        // the setter runs twice, so PropertyModified is called
                                        // with false and then with true.
                                        isBulk = false;
                                        if (sT != "0")
                                            isBulk = true;
                                        break;
                                    case "[#notify#]":
                                        // Same rule as isbulk: only "0" gives false. notify is
                                        // only recorded through PropertyModified and read back
                                        // with GetProperty.
                                        notify = false;
                                        if (sT != "0")
                                            notify = true;
                                        break;
                                    case "[#read#]":
                                        // Same "0" rule. read is stored inverted, in the
                                        // document's unread flag.
                                        read = false;
                                        if (sT != "0")
                                            read = true;
                                        break;
                                    case "[#ocr#]":
                                        ocr = sT;
                                        break;
                                    case "[#inv_type#]":
                                        invType = Convert.ToInt32(sT);
                                        break;
                                    case "[#source#]":
                                        source = Convert.ToInt32(sT);
                                        break;
                                    case "[#pages#]":
                                        // Same list handling as keywords. The resulting strings go
                                        // through the pages setter, which records them without
                                        // writing to the document.
                                        if (sT.StartsWith("["))
                                            sT = sT.Substring(1);
                                        if (sT.EndsWith("]"))
                                            sT = sT.Substring(0, sT.Length - 1);
                                        if (sT.StartsWith("\""))
                                            sT = sT.Substring(1);
                                        sT.IndexOf("\"");
                                        pages = sT.Split(',');
                                        for (int index = 0; index < pages.Length; index++)
                                        {
                                            pages[index] = pages[index].TrimStart();
                                            pages[index] = pages[index].TrimEnd();
                                            if (pages[index].StartsWith("\""))
                                                pages[index] = pages[index].Substring(1);
                                            if (pages[index].EndsWith("\""))
                                                pages[index] = pages[index].Substring(0, pages[index].Length - 1);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
                catch (Exception) { return false; }
            }
            else
                return false;
            // Reached whenever the string was non-empty and no conversion or substring threw, even
            // if no tag was found at all.
            return true;
        }

        /// <summary>
        /// Appends through AddToArray and assigns the result back to keywords. The addition
        /// therefore goes through the setter and replaces document.keywords with the new array.
        /// </summary>
        public void AddKeywords(string value)
        {
            keywords = AddToArray<string>(keywords, value);
        }

        /// <summary>
        /// Same as AddKeywords but for pages, whose setter only records the new array.
        /// </summary>
        public void AddPages(string value)
        {
            pages = AddToArray<string>(pages, value);
        }

        /// <summary>
        /// Returns the same document instance that the properties write into, for code that takes a
        /// SetDocumentCOM.
        /// </summary>
        public SetDocumentCOM GetSetDocumentCOM()
        {
            return document;
        }
        #endregion

        /// <summary>
        /// Creates the document up front, because every document-backed accessor dereferences it,
        /// including those that reach the invoice or accounting entry.
        /// </summary>
        public QueryStringCOM()
        {
            document = new SetDocumentCOM();
        }

        /// <summary>
        /// Finalizer that drops the document, then clears the inherited propertiesDic and sets it
        /// to null.
        /// </summary>
        ~QueryStringCOM()
        {
            document = null;
            propertiesDic.Clear();
            propertiesDic = null;
        }
    }
}
