/*
 * COM contract with a single read-write string named value.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("08FABCCA-50EB-4482-9BC7-35EB787CE530")]
    public interface IId
    {
        string value { get; set; }
    }
}
