/*
 * Wraps a single Document under a data property for COM clients.
 */
using System;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("AF7D0D7B-92FF-45FC-B3CA-623BEA22542A")]
    public class DocumentData
    {
        public Document data { get; set; }
    }
}
