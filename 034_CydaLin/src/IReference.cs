/*
 * COM contract for a reference made of two read-write strings, id and name.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("96D9C4A8-5E88-45F4-8319-17CF54265F05")]
    public interface IReference
    {
        string id { get; set; }
        string name { get; set; }
    }
}
