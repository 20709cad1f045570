/*
 * COM-visible document type codes with explicit values, so the integers COM clients pass never
 * shift.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("FEFE7276-A40C-400B-9049-4B884C38A981")]
    public enum TypeCode : int
    {
        Invoice = 380,
        CreditNote = 381
    }
}
