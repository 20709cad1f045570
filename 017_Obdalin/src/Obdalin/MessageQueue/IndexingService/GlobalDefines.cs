/*
 * Declares the COM-visible contracts of the indexing service. IIndexAPI initializes against a DLL
 * path and a catalog path, runs searches and counts files. IIndexedResult exposes search hits by
 * index, and IIndexedDataInfo describes one hit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Obdalin.MessageQueue.Logging;

namespace Obdalin.MessageQueue.IndexingService
{
    /// <summary>
    /// Service d'indexage
    /// </summary> 
    /// 
    [Guid("13026e41-f44e-46a9-901c-60c7418d3f47")]
    [ComVisible(true)]
    public interface IIndexAPI
    {

        String LastErrorMessage { get; }

        string normalizePath(string path);
        Boolean Initialize(String _DllPath, String _CatalogPath);
        void Uninitialize();
        /// <summary>
        /// result is passed by ref, so the callee may replace the caller's IndexedResult object as
        /// well as fill it; the Boolean reports success.
        /// </summary>
        Boolean Search(String _Query, ref IndexedResult result);
        int CountFile();
    };

    [Guid("1281ac25-601a-4ab2-a9bc-495b61f57d73")]
    [ComVisible(true)]
    public interface IIndexedDataInfo
    {
        string id { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "WB_Portal Ipotentially Clearable issue.")]
        string UpdateTimeToString();
    };

    [Guid("eb4f025f-b856-4e68-9101-95766d7252da")]
    [ComVisible(true)]
    public interface IIndexedResult
    {
        Int32 Count();
        IndexedDataInfo Item(Int32 nIndex);
        void Clear();
    };
}
