/*
 * Declares the COM-visible task contracts: ITasks walks a Task collection through Count and Item,
 * and ITask holds one task's fields.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /* windows COM interface used for ComVisible interop */
    [ComVisible(true)]
    [Guid("819D935A-EABF-433E-B1D0-BADDBB23D763")]
    public interface ITasks
    {
        int Count();
        Task Item(int Range);
    }

    [ComVisible(true)]
    [Guid("DD529AB4-5167-4D01-88AB-5DCD9F1791C8")]
    public interface ITask
    {
        int id { get; set; }
        string name { get; set; }
        string description { get; set; }
        string date { get; set; }
        /// <summary>
        /// Nullable, so a task can have no assignee or no linked document.
        /// </summary>
        int? assigned_to { get; set; }
        int? document_id { get; set; }
        bool notify { get; set; }
    };
}
