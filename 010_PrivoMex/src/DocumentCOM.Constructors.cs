/*
 * Builds a COM-exposed document from one of two SDK document models: the lightweight form or the
 * full form. Each internal constructor first copies matching members through Tools.CopyOmToCom. It
 * then sets nested objects to their COM wrapper types and records which form it came from in
 * isLightweightDocument. Only the full form sets journal, accounting, created_at, pages and
 * keywords here. PagesArray wraps pages for COM callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoMex
{
    public partial class DocumentCOM : GetBaseDocumentCOM, BaseDocumentCOM
    {
        #region basic properties


        public DocumentDateCOM created_at { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        #endregion

        #region advenced

        public JournalCOM journal { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }

        public DocumentWarningCOM warnings { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }

        public PaymentCOM payment { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        
        public PageDocCOM[] pages { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public ArrayCOM PagesArray()
        {
            // Returns a new wrapper on each call, built from whatever pages holds at that moment.
            return new ArrayCOM(this.pages);
        }

        #endregion

        /// <summary>
        /// Leaves every property at its default value. Both other constructors do the same when
        /// passed null.
        /// </summary>
        public DocumentCOM() { }

        internal DocumentCOM(ObdaLin.Connect.SDK.Client.OM.DocumentLightweight doc)
        {
            if (doc == null) { return; }

            this.isLightweightDocument = true;
            // The bulk copy runs before the explicit assignments, so the COM wrappers set below
            // are what these properties finally hold.
            Tools.CopyOmToCom<DocumentCOM>(this, doc);
            this.warnings = new DocumentWarningCOM(doc.warning);
            this.payment = new PaymentCOM(doc.payment);
            this.invoice = new InvoiceCOM(doc.invoice);
        }

        internal DocumentCOM(ObdaLin.Connect.SDK.Client.OM.Document doc)
        {
            if (doc == null) { return; }

            this.isLightweightDocument = false;
            Tools.CopyOmToCom<DocumentCOM>(this, doc);
            this.warnings = new DocumentWarningCOM(doc.warning);

            this.invoice = new InvoiceCOM(doc.invoice);
            this.journal = new JournalCOM(doc.journal);
            this.accounting = new AccountingCOM(doc.accounting);
            this.created_at = new DocumentDateCOM(doc.created_at);
            this.payment = new PaymentCOM(doc.payment);

            List<PageDocCOM> pagesCom = new List<PageDocCOM>();
            // Each SDK page becomes one PageDocCOM, in the same order, and the list is then stored
            // as an array.
            foreach (ObdaLin.Connect.SDK.Client.OM.Document.Page page in doc.pages)
            {
                pagesCom.Add(new PageDocCOM(page));
            }
            this.pages = pagesCom.ToArray();

            // A null keyword list becomes an empty array, so the full form always leaves keywords
            // non-null.
            if (doc.keywords == null)
            {
                this.keywords = new String[0];
            }
            else
            {
                this.keywords = doc.keywords.ToArray();
            }
        }
    }
}
