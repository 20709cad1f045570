/*
 * Carries the recipients, subject, content, document id and notify flag used to start a new
 * conversation about a document.
 */
using System;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("3EE6D5F0-3964-4816-A958-2DC8CA7D14F4")]
    public class PostConversations
    {
        public string[] recipients { get; set; }
        public string subject { get; set; }
        public string content { get; set; }
        public int document_id { get; set; }
        public bool notify { get; set; }
    }
}
