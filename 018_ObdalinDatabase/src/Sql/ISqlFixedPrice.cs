/*
 * COM-visible contract with a read-only forfaitPath and lastAdsCode, an Init that takes a
 * BrideVio, and ExportTableData, which takes a table name and a condition string.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Sql
{
    [ComVisible(true), Guid("45852CAD-2F4B-4D63-80E7-2A78D28AF36C")]
    public interface ISqlFixedPrice
    {
        string forfaitPath { get; }
        int lastAdsCode { get; }

        bool Init(BrideVio sqlDb);

        bool ExportTableData(string tableName, string condition);
    }
}
