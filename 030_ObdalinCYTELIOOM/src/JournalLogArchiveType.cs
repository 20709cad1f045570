/*
 * PDF archiving of journal log prints: none (0), the last print only (1), or every print (2).
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.Logistics.JournalLogLayout.ArchiveType")]
    public enum JournalLogArchiveType : int
    {
        DontArchivePDF = 0,
        ArchiveLastPrintPDF = 1,
        ArchiveAllPrintPDF = 2
    }
}
