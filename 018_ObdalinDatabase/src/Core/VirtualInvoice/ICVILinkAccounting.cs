/*
 * COM-visible contract that links accounting references to a database. Initialize takes the
 * database, CreateTable builds a named table with an IBAN/BIC switch, and UpdateReference writes
 * one reference with a ThirdInfo second argument.
 */
using Microsoft.Win32;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static Obdalin.Database.Core.VirtualInvoice.VIConstants;

namespace Obdalin.Database.Core.VirtualInvoice
{
    [ComVisible(true), Guid("DD410D0F-E45C-48CC-A0D9-F9269E1456DE")]
    public interface ICVILinkAccounting
    {
        /// <summary>
        /// PreserveSig keeps each bool as the COM return value instead of mapping it to an HRESULT
        /// plus an out result.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool UpdateReference(CVIAccountingRefInfos thirdInfo, ThirdInfo thirdInfoToReplaceIfNull);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool Initialize(BrideVio database);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool CreateTable(string tableName, bool isIbanBic);
    }
}
