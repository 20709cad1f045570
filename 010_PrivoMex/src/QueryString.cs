/*
 * Declares internal, non-COM document shapes. BaseDocumentCOM holds the fields shared by every
 * document, and SetBaseDocumentCOM adds status, source, folder_id and type as plain ints.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace PrivoMex
{
    /* windows COM interface used for ComVisible interop */
    internal interface BaseDocumentCOM
    {
        string name { get; set; }
        string ext { get; set; }
        string date { get; set; }
        bool starred { get; set; }
        bool unread { get; set; }
        string file_uuid { get; set; }
        string[] keywords { get; set; }
        string notes { get; set; }
        InvoiceCOM invoice { get; set; }
        AccountingCOM accounting { get; set; }
        string from_accountant { get; set; }
        string pay_on_date { get; set; }
    }

    internal interface SetBaseDocumentCOM : BaseDocumentCOM
    {
        /// <summary>
        /// Plain ints here, whereas GetBaseDocumentCOM makes the same fields nullable, so a
        /// document being set always carries a value for each field, 0 if unset.
        /// </summary>
        int status { get; set; }
        int source { get; set; }
        int folder_id { get; set; }
        int type { get; set; }
    }
}
