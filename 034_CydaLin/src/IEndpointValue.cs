/*
 * COM contract with one read-write string value; same shape as IEndpoint, separate GUID.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("0A0E58DD-FE02-4646-9DD8-0D52D4334CB6")]
    public interface IEndpointValue
    {
        string value { get; set; }
    }
}
