/*
 * Carries the message content and the notify flag for a post to an existing conversation.
 */
using System;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("58558DB5-52D9-401C-8519-81BC5D1D7F71")]
    public class PostConversation
    {
        public string content { get; set; }
        public bool notify { get; set; }
    }
}
