/*
 * Subject of a paged history report: general ledger account is 0, customer 1 and supplier 2.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty( Name="DAL.Reporting.ReportType")]
    public enum HistoricsPagedReportType : int
    {
        GLAccount = 0,
        Customer = 1,
        Supplier = 2
    }
}
