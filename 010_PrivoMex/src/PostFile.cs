/*
 * Declares the COM-visible shapes for adding a page. IPostPage names the target document, an
 * optional position, OCR text and a PostFile, which carries only the file uuid.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /* Post doc interfaces */

    [ComVisible(true)]
    [Guid("6bc9da5c-4ed0-40f2-a6a5-02e16b61cf6c")]
    public interface IPostPage
    {
        int document_id { get; set; }
        /// <summary>
        /// Nullable, so a page can be posted without choosing a position.
        /// </summary>
        int? position { get; set; }
        string ocr { get; set; }
        PostFile file { get; set; }
    }

    [ComVisible(true)]
    [Guid("90f930b2-d31b-4b0a-92e8-6ff7d66a7fb8")]
    public interface IPostFile
    {
        string uuid { get; set; }
    }
}
