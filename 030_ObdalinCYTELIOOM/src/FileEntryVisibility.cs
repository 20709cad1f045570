/*
 * File entry visibility as a short: Private is 0, Public is 9, and no member lies between them.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    public enum FileEntryVisibility : short
    {
        Private = 0,
        Public = 9
    }
}
