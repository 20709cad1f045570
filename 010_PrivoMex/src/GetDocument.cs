/*
 * Declares the document-side contracts: page, payment, invoice, date, flag and VAT shapes,
 * counters for notifications and statistics, and the status, type and source enums. IDocument ties
 * them together by holding a DocumentInvoice, a Payment, a DocumentDate, pages and keywords. It
 * pairs several ids with string-returning methods so that COM clients get text. Most interfaces
 * carry ComVisible and a fixed Guid; PageDoc and the three enums do not.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /// <summary>
    /// PageDoc has no ComVisible or Guid, and its accessors use PreserveSig, so each accessor is
    /// exported with its signature exactly as declared, without HRESULT rewriting.
    /// </summary>
    public interface PageDoc
    {
        int id { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        string idToString();
        string preview { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
        string thumb { [MethodImpl(MethodImplOptions.PreserveSig)] get; [MethodImpl(MethodImplOptions.PreserveSig)] set; }
    };

    [ComVisible(true)]
    [Guid("87D1840D-1898-4971-900F-4848D4322AF2")]
    public interface INotificationCount
    {
        int documents { get; set; }
        int messages { get; set; }
        int tasks_Uncompleted { get; set; }
        int tasks_Overdue { get; set; }
    }

    [ComVisible(true)]
    [Guid("52C6F0E8-BF89-46DD-B8C9-8BCAF8BD7FB5")]
    public interface IStatisticsCount
    {
        int unreadDocuments { get; set; }
        int unreadInvoices { get; set; }
        int unreadMessages { get; set; }
        int unfinishedTasks { get; set; }
        int tasksOverdue { get; set; }
        /// <summary>
        /// Nullable, so a missing count stays distinct from zero.
        /// </summary>
        int? customerDeskDocuments { get; set; }
        int? customerDocumentsToApprove { get; set; }
    };

    [ComVisible(true)]
    [Guid("387D05AE-6209-4B58-BBD4-BD1F6E034BB4")]
    public interface IPayment
    {
        string beneficiary { get; set; }
        string iban { get; set; }
        string bic { get; set; }
        string reference { get; set; }
        string reference_format { get; set; }
        /// <summary>
        /// amount and bank_account are nullable ints; null means no value was set, which stays
        /// distinct from 0.
        /// </summary>
        int? amount { get; set; }
        string pay_on_date { get; set; }
        int? bank_account { get; set; }
    }

    [ComVisible(true)]
    [Guid("fef504a1-0d6c-465a-95f0-f29f3645b8cb")]
    public interface IDocument
    {
        /// <summary>
        /// keywordsToArray sits beside the keywords list because COM cannot see a generic
        /// List&lt;T&gt; but can marshal an array.
        /// </summary>
        string[] keywordsToArray { get; set; }
        string idToString();
        string name { get; set; }
        string thumb { get; set; }
        string creator_idToString();
        string from_accountant { get; set; }
        string folder_idToString();
        string date { get; set; }
        string statusToString();
        string typeToString();
        bool starred { get; set; }
        int source { get; set; }
        string task_idToString();
        string conversation_idToString();
        string ext { get; set; }
        /// <summary>
        /// created_at is a nested object with date, timezone_type and timezone, unlike the plain
        /// string date above.
        /// </summary>
        DocumentDate created_at { get; set; }
        string pay_on_date { get; set; }
        DocumentInvoice invoice { get; set; }
        Payment payment { get; set; }
        string notes { get; set; }
        bool notify { get; set; }
        List<string> keywords { get; set; }
        List<Page> pages { get; set; }
        string file_uuid { get; set; }
        Globals Globalparam { get; set; }
    }

    [ComVisible(true)]
    [Guid("8E4C91EC-1E4B-4D6C-BAA1-34C6FE2CC5DB")]
    public interface IVatNumber
    {
        string id { get; set; }
    }

    [ComVisible(true)]
    [Guid("78cd28e1-d1e8-42f1-8712-1f72d8ca8b99")]
    public interface IDocumentInvoice
    {
        string date { get; set; }
        string due_date { get; set; }
        string typeToString();
        /// <summary>
        /// Arrays rather than lists, so COM clients can read VAT numbers and bank accounts
        /// directly.
        /// </summary>
        VatNumber[] vat_numbersToArray { get; set; }
        Bank_Account[] bank_accountsToArray { get; set; }
        string amountToString();
        string payment_statusToString();
        string currency { get; set; }
        string third_name { get; set; }
        string reference { get; set; }
        string payment_reference { get; set; }
        string payment_withToString();
    }

    [ComVisible(true)]
    [Guid("b3e764e2-8d54-4aac-a5af-8b0677e49753")]
    public interface IDocumentDate
    {
        string date { get; set; }
        int timezone_type { get; set; }
        string timezone { get; set; }
    }

    [ComVisible(true)]
    [Guid("B94197E2-0A06-46DE-9B36-AE300F6A7880")]
    public interface IFlag
    {
        string key { get; set; }
        string value { get; set; }
    }

    /// <summary>
    /// Explicit values keep the numeric codes stable, so reordering the names does not change them.
    /// Invoice is 0 in both DocStatus and DocType, but the other codes differ between the two
    /// enums: Document is 3 here and 1 in DocType. Status and type numbers are therefore not
    /// interchangeable.
    /// </summary>
    public enum DocStatus
    {
        Invoice = 0,
        Invoice_sent_to_accountant = 1,
        Archive = 2,
        Document = 3,
        Document_sent_to_accountant = 4,
        Accountant_document = 5
    }

    public enum DocType
    {
        Invoice = 0,
        Document = 1,
        Report_and_Misc_operation = 2,
        Payslip = 3,
        Bank_statement = 4
    }

    /// <summary>
    /// Source codes run from 0 to 7. A number outside that range still converts to DocSource but
    /// matches no name.
    /// </summary>
    public enum DocSource
    {
        Upload = 0,
        Email = 1,
        Accountant = 2,
        Scanner = 3,
        Zoomit = 4,
        Codabox = 5,
        Basware = 6,
        ObdaLin_Scan = 7
    }
}
