/*
 * Names four file kinds under a fixed Guid attribute.
 */
using System;
using System.Runtime.InteropServices;

namespace FensaRia
{
    [Guid("6DFBC88A-7B83-4D36-9AF1-7C50833418A4")]
    public enum FileType
    {
        ExcelFile,
        dbffile,
        txtfile,
        csvfile
    }
}
