/*
 * Holds a list of Document objects, and the list itself may be null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("70767C30-7D2F-4A38-BF93-6C94DEE9A124")]
    public class DocumentsData
    {
        public List<Document> data { get; set; }
        /// <summary>
        /// Returns 0 when the list has not been set, instead of failing on a null list.
        /// </summary>
        public int Count()
        {
            if (data != null) return data.Count;
            return 0;
        }
    }
}
