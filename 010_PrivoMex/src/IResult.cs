/*
 * Declares IResult: an Id string, a single Document, one settable slot for each kind of
 * collection, and success and error fields. A caller checks IsSuccess, then reads whichever slot
 * the operation filled.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /* windows COM interface used for ComVisible interop */
    [ComVisible(true)]
    [Guid("2CC9CEE0-5C7B-4D0F-AFEB-BAED1A30C324")]
    public interface IResult
    {
        string Id { get; set; }
        Companies Companies { get; set; }
        Conversations Conversations { get; set; }
        Documents Documents { get; set; }
        Document Document { get; set; }
        Files Files { get; set; }
        Folders Folders { get; set; }
        Tasks Tasks { get; set; }
        Bank_Accounts Bank_Accounts { get; set; }
        Page_Infos Page_Infos { get; set; }
        /// <summary>
        /// Count is a plain settable int, separate from the Count method that each collection
        /// exposes.
        /// </summary>
        bool IsSuccess { get; set; }
        string ErrorMessage { get; set; }
        int ErrorCode { get; set; }
        int Count { get; set; }
    }
}
