/*
 * Level a journal log layout belongs to, as a short; Other is 10, with no members between 3 and
 * 10.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.Logistics.JournalLogLayout.Level")]
    public enum JournalLogLayoutLevel : short
    {
        NA = 0,
        Standard = 1,
        Licence = 2,
        Folder = 3,
        Other = 10
    }
}
