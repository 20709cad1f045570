/*
 * COM-visible contract linking virtual-invoice third parties to accounting. It takes a BrideVio
 * database, creates a named table with an IBAN/BIC switch, and updates a reference.
 */
using System.Runtime.InteropServices;
using Obdalin.Database.Interfaces;

namespace Obdalin.Database.Core.VirtualInvoice;

[ComVisible(true)]
[Guid("DD410D0F-E45C-48CC-A0D9-F9269E1456DE")]
public interface ICVILinkAccounting
{
	/// <summary>
	/// PreserveSig makes each bool reach COM callers directly instead of becoming an HRESULT.
	/// </summary>
	[PreserveSig]
	public bool UpdateReference(CVIAccountingRefInfos thirdInfo, VIConstants.ThirdInfo thirdInfoToReplaceIfNull);

	[PreserveSig]
	public bool Initialize(BrideVio database);

	[PreserveSig]
	public bool CreateTable(string tableName, bool isIbanBic);
}
