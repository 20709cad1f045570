/*
 * Declares invoice payment-status and invoice-type enums, and the COM-visible IMissingInvoice
 * shape, whose amount is text with a flag saying whether it is in cents.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    public enum InvoicePaymentStatus
    {
        Unpaid = 0,
        Paid = 1,
        Unknown = -1
    }

    public enum InvoiceType
    {
        /// <summary>
        /// Only Purchase is given a value; the rest follow as 1, 2 and 3, so reordering them
        /// changes their codes.
        /// </summary>
        Purchase = 0, Purchase_credit_note, Sale, Sale_credit_note
    }

    [ComVisible(true)]
    [Guid("F15B0923-E780-4CAD-9FED-A2649EF0A320")]
    public interface IMissingInvoice
    {
        string name { get; set; }
        string date { get; set; }
        string amount { get; set; }
        string currency { get; set; }
        string journal { get; set; }
        string comment { get; set; }
        bool amount_in_cents { get; set; }
    }
}
