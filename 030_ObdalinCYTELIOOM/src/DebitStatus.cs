/*
 * Status of a debit note as a short: Printed is 0 and Sent is 1.
 */
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.Global.DebitNoteStatus.Status")]
    public enum DebitStatus : short
    {
        Printed = 0,
        Sent = 1

    }
}
