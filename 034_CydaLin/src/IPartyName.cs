/*
 * COM contract with two read-write strings, name and code, for a party's name.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("54BDA222-70AE-475E-9AE7-AE19DC0A64F8")]
    public interface IPartyName
    {
        string name { get; set; }
        string code { get; set; }
    }
}
