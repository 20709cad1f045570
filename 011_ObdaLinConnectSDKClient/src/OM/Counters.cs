/*
 * Counts of threads, documents, messages and tasks; integer fields read as 0 when absent, while
 * the last two stay null.
 */
namespace ObdaLin.Connect.SDK.Client.OM
{
	public class Counters
	{
		public int threads;
		public int documents;
		public int unreadDocuments;
		public int unreadInvoices;
		public int unreadMessages;
		public int unfinishedTasks;
		public int unreadThreads;
		public int desk;
		public int accountant;
		public int archive;
		public int documents_sent_accountant;
		public int document_accountant;
		public int tasksOverdue;
		public int? customerDeskDocuments;
		public int? customerDocumentsToApprove;
    }
}
