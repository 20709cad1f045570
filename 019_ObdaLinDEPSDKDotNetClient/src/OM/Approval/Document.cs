/*
 * Approval document record: identifier, name, a MetaData key-value map, creation time and a
 * thumbnail URL string.
 */
using System;


namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Approval
{
    /// <summary>
    /// An approval document model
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
