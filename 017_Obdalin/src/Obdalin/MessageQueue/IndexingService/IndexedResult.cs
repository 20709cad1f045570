/*
 * COM-visible wrappers for search results. IndexedResult keeps a private list that callers reach
 * through Count, Item and Clear.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obdalin.MessageQueue.IndexingService
{
    /// <summary>
    /// One document found by the indexing service
    /// </summary>
    [Guid("0c5a3e7d-8b14-4f62-9d2e-3a7b6c1f5e81")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class IndexedDataInfo : IIndexedDataInfo
    {
        public string id { get; set; }
        public DateTime UpdateTime { get; set; }

        public string UpdateTimeToString()
        {
            // Fixed 24-hour pattern with no milliseconds, so two updates within the same second
            // give the same text.
            return UpdateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    /// <summary>
    /// Documents found by a search of the indexing service
    /// </summary>
    [Guid("7a2d9f4b-3e58-4c17-a6b0-9e1c5d8f2a71")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class IndexedResult : IIndexedResult
    {
        private readonly List<IndexedDataInfo> m_list = new List<IndexedDataInfo>();

        public Int32 Count()
        {
            return m_list.Count;
        }

        public IndexedDataInfo Item(Int32 nIndex)
        {
            // Valid indexes run from 0 to Count()-1; any other index makes the list throw
            // ArgumentOutOfRangeException.
            return m_list[nIndex];
        }

        public void Clear()
        {
            m_list.Clear();
        }
    }
}
