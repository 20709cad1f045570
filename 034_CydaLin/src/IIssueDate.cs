/*
 * COM contract with one read-write string value rather than a DateTime.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("2B496BA4-25C7-4317-B6C0-AB1D08E6D583")]
    public interface IIssueDate
    {
        string value { get; set; }
    }
}
