/*
 * Adds document counters to FolderBase; lacking NullValueHandling, null counts are written as
 * null.
 */
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
    public class Folder : FolderBase
    {
        public int? document_count;
        public int? deep_document_unread;
        public int? deep_document_count;
    }
}
