/*
 * Exposes a set of integer counts to COM clients; the internal constructor fills them by passing
 * an SDK Counters object to a shared copying helper.
 */
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /// <summary>
    /// AutoDual and the fixed Guid give COM callers a stable class identity with both early-bound
    /// and late-bound access to these properties.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("807EF090-7008-4A9C-BDC1-F3B53DEC155B")]
    public class CountersCOM
    {
        public int threads { get; set; }
        public int documents { get; set; }
        public int desk { get; set; }
        public int accountant { get; set; }
        public int archive { get; set; }
        public int documents_sent_accountant { get; set; }
        public int document_accountant { get; set; }
        public int unreadThreads { get; set; }
        public int unreadDocuments { get; set; }
        public int unreadInvoices { get; set; }
        public int unreadMessages { get; set; }
        public int unfinishedTasks { get; set; }
        public int tasksOverdue { get; set; }
        public int customerDeskDocuments { get; set; }
        public int customerDocumentsToApprove { get; set; }

        /// <summary>
        /// COM activation needs this public parameterless constructor, and it leaves every count at
        /// zero.
        /// </summary>
        public CountersCOM()
        {
        }

        internal CountersCOM(ObdaLin.Connect.SDK.Client.OM.Counters counters)
        {
            Tools.CopyOmToCom<CountersCOM>(this, counters);
        }
    }
}
