/*
 * COM-visible wrappers that let a COM client build a document request and read parts of a document
 * response from the ObdaLin Connect SDK. SetDocumentCOM keeps its values in the property store it
 * inherits from DataPropertiesManagement, keyed by property name, and every setter records the
 * change through PropertyModified. A caller fills it through setters, the Add* methods and the
 * Get*ToAdd helpers, then calls GetOmObj to get an SDK Document in which the nested parts are
 * built only for properties that were set. DocumentDateCOM and DocumentWarningCOM work the other
 * way, copying SDK response objects into plain COM properties.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Policy;

namespace PrivoMex
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("84146195-DFDB-4CB4-BC0F-1E54FD6FAE73")]
    public class SetDocumentCOM : DataPropertiesManagement, SetBaseDocumentCOM
    {
        // add file for create a document

        public string name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                // The compiler names this accessor "get_name", and Substring(4) drops the
                // four-character "get_" prefix to give the store key "name". The same pattern in
                // every property, e.g. "get_file_uuid" to "file_uuid", means renaming a property
                // silently changes its key.
                return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                // The setter's method name is "set_name", so Substring(4) gives the same key as
                // the getter. Writing through PropertyModified, rather than storing directly, is
                // what marks the property as changed for later checks such as propertyIsModified
                // in GetOmObj.
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public string ext
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public string date
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        /// <summary>
        /// Typed as Int32 and read with GetProperty&lt;Int32&gt;, so the value in the store under
        /// "status" must be readable as an Int32.
        /// </summary>
        public Int32 status
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<Int32>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public Int32 source
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<Int32>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        /// <summary>
        /// The bool properties here (starred, unread, is_bulk, convert) use the same keyed store,
        /// read through GetProperty&lt;bool&gt;.
        /// </summary>
        public bool starred
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public bool unread
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public string file_uuid
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public Int32 folder_id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<Int32>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public Int32 type
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<Int32>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        /// <summary>
        /// An array property. The stored array is only seen as changed when it is assigned again
        /// through this setter, which is why AddKeywords reassigns it instead of editing it in
        /// place.
        /// </summary>
        public string[] keywords {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<string[]>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

		/// <summary>
		/// Wraps the current keywords array in an ArrayCOM so a COM client can walk it. It is built
		/// from whatever the getter returns at the time of the call.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		public ArrayCOM KeywordsArray() {
			return new ArrayCOM(keywords);
		}

		public string notes
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        /// <summary>
        /// Unlike the other nested objects, GetOmObj converts this one by calling the invoice's own
        /// GetOmObj, not Tools.CopyComToOm.
        /// </summary>
        public InvoiceCOM invoice
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<InvoiceCOM>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        /// <summary>
        /// GetOmObj copies this into a new SDK Accounting object only when "accounting" has been
        /// marked modified.
        /// </summary>
        public AccountingCOM accounting
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<AccountingCOM>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public string from_accountant
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public string pay_on_date
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public bool is_bulk
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public bool convert
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        public string ocr
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        /// <summary>
        /// Each element is copied into its own SDK Page object by GetOmObj, keeping the array's
        /// order.
        /// </summary>
        public SetPageDocCOM[] pages {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<SetPageDocCOM[]>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

		/// <summary>
		/// Gives COM clients the pages array as an ArrayCOM, built from the value the getter
		/// returns at call time.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		public ArrayCOM PagesArray() {
			return new ArrayCOM(pages);
		}

		/// <summary>
		/// Copied into a new SDK Document.Journal by GetOmObj only once "journal" is marked
		/// modified, for example by GetJournalToAdd.
		/// </summary>
		public SetJournalCOM journal {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get
            {
                return GetProperty<SetJournalCOM>(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set
            {
                this.PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value);
            }
        }

        /// <summary>
        /// A public parameterless constructor is needed for a COM client to create the object. The
        /// store starts with no properties marked modified.
        /// </summary>
        public SetDocumentCOM() { }

        /// <summary>
        /// AddToArray returns the array to keep, and assigning it through the keywords setter
        /// records "keywords" as modified, so GetOmObj will build doc.keywords.
        /// </summary>
        public void AddKeywords(string value)
        {
            keywords = this.AddToArray(keywords, value);
        }

        /// <summary>
        /// A by-name route for COM clients to set a value without a typed property. It goes through
        /// the base class's SetPropertyData, not through the typed setters above.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		public void SetProperty(string propertyName, object value)
		{
			this.SetPropertyData(propertyName, value);
		}

        /// <summary>
        /// Returns the existing journal, or creates one on first call. The assignment goes through
        /// the setter, so "journal" is recorded as modified, and the same instance is returned on
        /// later calls so the caller can fill it in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public SetJournalCOM GetJournalToAdd()
        {
            if(journal == null)
            {
                journal = new SetJournalCOM();
            }
            return journal;
        }
        /// <summary>
        /// The same lazy pattern for the invoice: the first call stores a new InvoiceCOM through
        /// the setter, and later calls return that instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public InvoiceCOM GetInvoiceToAdd()
        {
            if (invoice == null)
            {
                invoice = new InvoiceCOM();
            }
            return invoice;
        }

        /// <summary>
        /// The same lazy pattern for accounting: the first call stores a new AccountingCOM, and
        /// later calls return that same object for the caller to fill.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		public AccountingCOM GetAccountingToAdd() {
			if (accounting == null) {
				accounting = new AccountingCOM();
			}
			return accounting;
		}

		/// <summary>
		/// Like AddKeywords, it reassigns pages through the setter so the appended page is
		/// recorded. After two calls, pages holds two entries and GetOmObj emits two Page objects
		/// in that order.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public void AddPages(SetPageDocCOM value)
        {
            this.pages = this.AddToArray(this.pages, value);
        }

        /// <summary>
        /// Builds a fresh SDK Document on each call, so changes made on the SDK object do not flow
        /// back into this wrapper.
        /// </summary>
        internal ObdaLin.Connect.SDK.Client.OM.Document GetOmObj()
        {
            var doc = new ObdaLin.Connect.SDK.Client.OM.Document();
            // Copies the wrapper's own values first. The nested parts handled below are then set
            // explicitly on doc, after this copy.
            Tools.CopyComToOm<SetDocumentCOM>(doc, this);

            // Each nested part is built only when its property was set through PropertyModified.
            // Parts never set are left as the new Document has them.
            if (propertyIsModified("journal")){
                doc.journal = new ObdaLin.Connect.SDK.Client.OM.Document.Journal();
                Tools.CopyComToOm<SetJournalCOM>(doc.journal, this.journal);
            }
            if (propertyIsModified("invoice"))
            {
                // The invoice builds its own SDK object instead of being copied field by field
                // here.
                doc.invoice = this.invoice.GetOmObj();
            }
            if (propertyIsModified("accounting"))
            {
                doc.accounting = new ObdaLin.Connect.SDK.Client.OM.Document.Accounting();
                Tools.CopyComToOm<AccountingCOM>(doc.accounting, this.accounting);
            }
            // Each SetPageDocCOM gets its own new SDK Page object before its values are copied,
            // and pages are added in array order.
            if (propertyIsModified("pages"))
            {
                doc.pages = new List<ObdaLin.Connect.SDK.Client.OM.Document.Page>();
                foreach (var page in this.pages)
                {
                    var pageObj = new ObdaLin.Connect.SDK.Client.OM.Document.Page();
                    Tools.CopyComToOm<SetPageDocCOM>(pageObj, page);
                    doc.pages.Add(pageObj);
                }
            }
            // The keywords are copied one by one into a new List<string>, so the SDK document
            // holds its own list rather than a view of the wrapper's array.
            if (propertyIsModified("keywords"))
            {
                doc.keywords = new List<string>();
                foreach (var keyword in this.keywords)
                {
                    doc.keywords.Add(keyword);
                }
            }



            return doc;
        }
    }


    /// <summary>
    /// A separate COM class with its own fixed Guid. Its values are plain auto-properties, not the
    /// keyed store used by SetDocumentCOM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("A116CD32-5646-4F1F-866B-D5305C5214E8")]
    public class DocumentDateCOM
    {
        public string date { 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get; 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set; 
        }
        /// <summary>
        /// Generic Nullable&lt;int&gt; cannot be exposed cleanly to COM, so timezone_typeToString
        /// gives COM callers a string form.
        /// </summary>
        public Nullable<int> timezone_type { get; set; }
        /// <summary>
        /// The conversion is done by Tools.NullableToString, and its exact output for a missing
        /// value depends on that helper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string timezone_typeToString() { return Tools.NullableToString(timezone_type); }
        public string timezone { 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get; 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set; 
        }

        public DocumentDateCOM( )
        { }

        /// <summary>
        /// Internal, so only code in this assembly can build one from an SDK DateResponse. The
        /// values come across through Tools.CopyOmToCom.
        /// </summary>
        internal DocumentDateCOM(ObdaLin.Connect.SDK.Client.OM.Document.DateResponse dateResponse)
        {
            Tools.CopyOmToCom<DocumentDateCOM>(this, dateResponse);
        }
    }


    /// <summary>
    /// Exposed to COM like the other classes here, with its own fixed Guid and auto-properties.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("D023713B-3316-4C4D-8FE6-D4172AEFA0A1")]
    public class DocumentWarningCOM
    {
        public bool duplicate { 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get; 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set; 
        }
        public bool bad_quality { 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get; 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set; 
        }


		/// <summary>
		/// The public constructor leaves both flags at false, the default for bool.
		/// </summary>
		public DocumentWarningCOM() { }

        /// <summary>
        /// Builds the COM view of an SDK BaseDocument.Warning.
        /// </summary>
        internal DocumentWarningCOM(ObdaLin.Connect.SDK.Client.OM.BaseDocument.Warning warnings)
        {
            // When the response carries no warning object, the copy is skipped and duplicate and
            // bad_quality both stay false.
            if (warnings == null)
                return;
			// Copies the warning values into this object's properties through Tools.CopyOmToCom.
			Tools.CopyOmToCom<DocumentWarningCOM>(this, warnings);

		}
    }

}
