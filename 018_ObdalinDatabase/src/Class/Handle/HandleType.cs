/*
 * Handle kinds with UNKNOWN at 0; ComVisible(false) keeps the enum out of the exported COM type
 * library.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class.Handle
{
    [ComVisible(false)]
    public enum HandleType
    {
        UNKNOWN = 0,
        CONNECTION = 1,
        TABLE = 2,
        INDEX_ORDER = 3,
        STATEMENT = 4,
        CURSOR = 5,
        DICTIONARY_CONNECTION = 6,
        DICTIONARY = 7
    }
}
