/*
 * Holds a list of Conversation records for COM clients. Callers fill it with AddConversation, read
 * it with Item and Count, and empty it with resetResult.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("C0482EB4-DD33-4C2F-83EA-9E1ACF61EE8E")]
    public class Conversations : IConversations
    {
        public List<Conversation> data { get; set; }
        public Conversations()
        {
            data = new List<Conversation>();
            data.Clear();
        }
        /// <summary>
        /// Returns the stored conversation when Range is below Count and a new blank Conversation
        /// otherwise. For example, Item(5) on a three-item list returns a blank one.
        /// </summary>
        public Conversation Item(int Range)
        {
            Conversation ret = new Conversation();
            if (Range < data.Count) ret = data[Range];
            return ret;
        }
        public int Count() { return data.Count; }
        public void resetResult() { data.Clear(); }
        public void AddConversation(Conversation ToAdd)
        {
            data.Add(ToAdd);
        }
    }
}
