/*
 * Declares COM-visible read/write fields for a third-party reference record: identity, VAT number,
 * three bank account slots, extra keys, country, a long type code and rule keys.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Core.VirtualInvoice;

[ComVisible(true)]
[Guid("9BEB68EE-89F7-4F05-9DE8-B048B6DB9D83")]
public interface ICVIAccountingRefInfos
{
	public string Reference { get; set; }
	public string Name { get; set; }
	public string VATNumber { get; set; }
	public string BankAccount1 { get; set; }
	public string BankAccount2 { get; set; }
	public string BankAccount3 { get; set; }
	public string ExtraKeys { get; set; }
	public string ExtraKeysLib { get; set; }
	public string Country { get; set; }
	public long Type { get; set; }
	public string RuleKeys { get; set; }
}
