/*
 * COM contract with one read-write string value holding the due date as text.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("1A66B72C-8FB5-4D26-A843-266F5DFB8DF7")]
    public interface IPaymentDueDate
    {
        string value { get; set; }
    }
}
