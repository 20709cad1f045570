/*
 * COM contract with two read-write strings, value and name, both exposed to COM clients.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("4A6BF7CF-58E3-4F82-8A48-F96CC90E5832")]
    public interface IJournalType
    {
        string value { get; set; }
        string name { get; set; }
    }
}
