/*
 * Declares folder, page-collection and error contracts, plus two enums. GetBaseDocumentCOM extends
 * BaseDocumentCOM with nullable numeric fields, each paired with a string-returning method.
 * IFolder and IFolders give COM clients single folders and an indexed list. FolderType and
 * ErrorType are COM-visible with fixed Guids; HttpVerb is not.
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

    
    internal interface GetBaseDocumentCOM : BaseDocumentCOM
    {
        int id { get; set; }
        string idToString();
        
        /// <summary>
        /// Nullable ints let a read document leave status, source and the other codes unset. The
        /// paired ToString methods give callers text instead of a nullable value.
        /// </summary>
        Nullable<int> status { get; set; }
        string StatusToString();
        Nullable<int> source { get; set; }
        string SourceToString();
        Nullable<int> folder_id { get; set; }
        string Folder_idToString();
        Nullable<int> type { get; set; }
        string TypeToString();
        Nullable<int> creator_id { get; set; }
        string Creator_idToString();
        Nullable<int> conversation_id { get; set; }
        string conversation_idToString();
        Nullable<int> task_id { get; set; }
        string task_idToString();
        Nullable<int> dep_status { get; set; }
        string Dep_statusToString();
        Nullable<int> page_count { get; set; }
        string Page_countToString();
        Nullable<int> original_document_id { get; set; }
        string Original_document_idToString();       
    }

    [ComVisible(true)]
    [Guid("B8E917A3-D2D5-4BBB-90B6-7CA5777DA9F2")]
    public interface IFolder
    {
        /// <summary>
        /// Every field except name and group is nullable, so an unset id or parent_id stays
        /// distinct from 0.
        /// </summary>
        int? id { get; set; }
        int? parent_id { get; set; }
        string name { get; set; }
        int? position { get; set; }
        int? type { get; set; }
        string group { get; set; }
        string idToString();
    }

    [ComVisible(true)]
    [Guid("3122B56A-5E91-4154-937F-18FE10F38C21")]
    public interface IFolders
    {
        int Count();
        Folder Item(int Range);
    }

    [ComVisible(true)]
    [Guid("B03367D2-A273-4D3D-AEEA-BB4885FA9D15")]
    public interface IGetPages
    {
        int Count();
        GetPage Item(int Range);
    }

    /// <summary>
    /// Codes 2 to 4 match DocType's report, payslip and bank statement codes, but 0 and 1 differ:
    /// FolderType 0 is Document, while DocType 0 is Invoice.
    /// </summary>
    [ComVisible(true)]
    [Guid("AF9A9059-59A3-4873-9265-A7C1EFA120CD")]
    public enum FolderType
    {
        Document = 0,
        Archive = 1,
        Reports_and_miscellaneous_operations = 2,
        Payslips = 3,
        Bank_statements = 4,
        Accountant_folder = 5
    }

    [ComVisible(true)]
    [Guid("B286EC19-F7B0-4270-BECC-14A206B46F88")]

    public enum ErrorType
    {
        /// <summary>
        /// None is -1, so every real error has a code of 0 or more.
        /// </summary>
        None = -1,
        BadLoginPassword = 0,
        TokenExpired = 1,
        FolderDoesntExists = 2,
        FileDoesntExists = 3,
        DocumentDoesntExists = 4,
        CompanyDoesntExists = 5,
        CreationFolder = 6,
        BadUpdateFormatStatus = 7,
        BadUpdateFormatAmount = 8,
        BadUpdateFormatPayment = 9,
        BadUpdateFormatType = 10,
        BadUpdateFormatFolderId = 11,
        DocumentIdDoesntExists = 12,
        NoParameters = 13,
        InvalidParameters = 14,
        CreationBankAccount = 15,
        FileNotReady = 16,
        NoAccess = 17,
        PageIdDoesntExists = 18,
        ImpossibleToPostData = 19,
        TooManyPages = 20
    }

    public enum HttpVerb
    {
        /// <summary>
        /// No explicit values are given, so the codes run from GET at 0 to DELETE at 4; inserting
        /// or reordering names shifts them.
        /// </summary>
        GET,
        POST,
        PUT,
        PATH,
        DELETE
    }
}
