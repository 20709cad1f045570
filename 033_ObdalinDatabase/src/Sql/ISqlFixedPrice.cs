/*
 * COM-visible contract exporting a named table's rows under a condition after Init with a
 * BrideVio. forfaitPath and lastAdsCode are read-only.
 */
using System.Runtime.InteropServices;
using Obdalin.Database.Interfaces;

namespace Obdalin.Database.Sql;

[ComVisible(true)]
[Guid("45852CAD-2F4B-4D63-80E7-2A78D28AF36C")]
public interface ISqlFixedPrice
{
	#region Properties
	public string forfaitPath { get; }
	public int lastAdsCode { get; }
	#endregion
	#region Methods
	bool Init(BrideVio sqlDb);
	bool ExportTableData(string tableName, string condition);
	#endregion
}
