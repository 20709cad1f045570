/*
 * Exposes Import to COM under a fixed GUID as an IImport implementation declaring no members.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

//  Description : Object Import.
namespace SolnoMex.Classes
{
    [ComVisible(true), Guid("49AAC9B1-5EC5-4925-8CE3-81A60F7ACDD9")]
    public class Import : IImport
    {
    }
}
