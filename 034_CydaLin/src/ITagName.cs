/*
 * COM contract listing 26 tag names as get-only string properties, such as DOCUMENT_NAME, which
 * the IGenericElement JSON sample uses as a Name.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("697a4346-58f6-4d80-8cdc-bd0ee0b96443")]
    public interface ITagName
    {
        /// <summary>
        /// Every member is get-only, so COM clients can read each name but not change it, and the
        /// interface fixes only the member names, not the text each returns.
        /// </summary>
        string DOCUMENT_NAME { get; }
        string DEP_DOCUMENT_ID { get; }
        string DEP_FOLDER_ID { get; }
        string FOLDER_VAT_NUMBER { get; }
        string FOLDER_CODE { get; }
        string FOLDER_NAME { get; }
        string JOURNAL_CODE { get; }
        string JOURNAL_NAME { get; }
        string THIRD_INFORMATION { get; }
        string VATTYPE { get; }
        string VATNUM { get; }
        string NUMBER { get; }
        string DATE { get; }
        string DUEDATE { get; }
        string TOTXVAT { get; }
        string TOTVAT { get; }
        string TOT { get; }
        string CURRENCY { get; }
        string INVOICE_TYPE { get; }
        string COMPAY { get; }
        string DEPOSIT { get; }
        string DEPOSIT_NEG { get; }
        string DISCOUNT { get; }
        string FREIGHTCOSTS { get; }
        string VATBASE { get; }
        string BNKNUM { get; }

    }
}
