/*
 * Declares the COM-visible message thread contracts. IConversations indexes a Conversation
 * collection, and IConversation holds one thread's ids, flags and an optional document link.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /* windows COM interface used for ComVisible interop */
    [ComVisible(true)]
    [Guid("2104A748-2D26-4D94-88B7-C96DE0438C1B")]
    public interface IConversations
    {
        int Count();
        Conversation Item(int Range);
    }

    [ComVisible(true)]
    [Guid("E789CE68-092E-48E8-AAB0-38242CCF7BDA")]
    public interface IConversation
    {
        int id { get; set; }
        int sender_id { get; set; }
        /// <summary>
        /// Nullable, so a thread can exist with no document attached.
        /// </summary>
        int? document_id { get; set; }
        int? limit { get; set; }
        bool unread { get; set; }
        bool notify { get; set; }
    };
}
