/*
 * COM contract for a folder: a string id and a Party object.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("3DCBB6B5-4E2F-46EF-8903-EA059FA1529F")]
    public interface IFolder
    {
        string id { get; set; }
        Party party { get; set; } 
    }
}
