using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("92d6c89f-5ee0-497b-abd8-f75fd72f51e4")]
    public class Documents : IDocuments
    {
        #region properties
        /// <summary>BaseUrl/ Token</summary>
        private Globals global;
        /// <summary>Mode Rapid</summary>
        private bool bFast;

        /// <summary> list of document</summary>
        public List<Document> data { get; set; }
        #endregion
        /// <summary>list of results</summary>
        public Documents(Globals _global, bool _bFast)
        {
            bFast = _bFast;
            global = _global;
            data = new List<Document>();
            data.Clear();
        }
        /// <summary>read one result in the list</summary>
        /// <param name="Range"> number of the result</param>
        /// <returns>return results (or blanck result) at position Range</returns>
        public Document Item(int Range)
        {
            // The blank fallback document is built with the same globals and fast flag, so it
            // behaves like the listed ones.
            Document d = new Document(global, bFast);
            if (Range < data.Count) d = data[Range];
            return d;
        }
        /// <summary>return the number of document</summary>
        /// <returns>number of document in the list</returns>
        public int Count() { return data.Count; }
        /// <summary>empty the list</summary>
        public void resetResult() { data.Clear(); }

        public void AddDocuments(Document ToAdd)
        {
            data.Add(ToAdd);
        }
    }
}
