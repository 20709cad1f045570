/*
 * COM contract for an object that exposes one string value, readable and writable.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("A7D96911-D0B4-4D03-99FD-9C726ACEF33D")]
    public interface IEndpoint
    {
        string value { get; set; }
    }
}
