/*
 * Holds one approval document as DocumentDAO reads it, with its approval metadata nested under
 * Data.
 */
using System;

namespace EvteRioRestApproval.OM
{
    /// <summary>
    /// Document approbation
    /// </summary>
    public class Document
    {
        public string id;
        public string Name;
        public MetaData Data;
        public DateTime CreationTime;
        public string ThumbnailUrl;
    }
}
