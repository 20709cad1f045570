/*
 * Declares contracts for pages, OCR text and page info, four of them exposed to COM under fixed
 * GUIDs.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /// <summary>
    /// Not marked COM-visible, and unlike IPage it also carries a position.
    /// </summary>
    public interface SetPageDoc
    {
        int id { get; set; }
        int position { get; set; }
        string ocr { get; set; }
    }

    [ComVisible(true)]
    [Guid("C743C448-9C0C-421C-9A0C-CC62A96DEF1B")]
    public interface IPage
    {
        int id { get; set; }
        string ocr { get; set; }
    }

    [ComVisible(true)]
    [Guid("02912A7E-07D0-4F92-886E-A20C3F089E83")]
    public interface IOcr
    {
        string ocr { get; set; }
    }

    [ComVisible(true)]
    [Guid("057C67F2-ADE5-4974-93CC-372E232F4F60")]
    public interface IPage_Info
    {
        /// <summary>
        /// These identifiers are strings, while IPage uses an int id.
        /// </summary>
        string PageId { get; set; }
        string DocId { get; set; }
    }

    [ComVisible(true)]
    [Guid("49B42699-86B5-44E7-AAF3-8FBB42EBEE6D")]
    public interface IPage_Infos
    {
        int Count();
        /// <summary>
        /// Returns the concrete Page_Info class rather than IPage_Info.
        /// </summary>
        Page_Info Item(int Range);
    }
}
