/*
 * Holds one conversation for COM clients. document_id and limit are nullable, so either one can be
 * absent.
 */
using System;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("A18D7AFB-DE60-43B6-949B-FC474D5A0FF8")]
    public class  Conversation: IConversation
    {
        public int id { get; set; }
        public int sender_id { get; set; }
        public Nullable<int> document_id { get; set; }
        public Nullable<int> limit { get; set; }
        public bool unread { get; set; }
        public bool notify { get; set; }
    }
}
