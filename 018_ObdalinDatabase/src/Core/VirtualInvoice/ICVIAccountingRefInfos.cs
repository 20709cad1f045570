/*
 * COM-visible property set for one accounting reference, with a fixed interface Guid. Every
 * property is a string except Type, which is a long. There are three bank account slots alongside
 * name, VAT number, country, extra keys and rule keys.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Core.VirtualInvoice
{
    [ComVisible(true), Guid("9BEB68EE-89F7-4F05-9DE8-B048B6DB9D83")]
    public interface ICVIAccountingRefInfos
    {
        string Reference { get; set; }
        string Name { get; set; }
        string VATNumber { get; set; }
        string BankAccount1 { get; set; }
        string BankAccount2 { get; set; }
        string BankAccount3 { get; set; }
        string ExtraKeys { get; set; }
        string ExtraKeysLib { get; set; }
        string Country { get; set; }
        long Type { get; set; }
        string RuleKeys { get; set; }
    }
}
