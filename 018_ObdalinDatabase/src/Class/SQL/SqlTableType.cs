/*
 * Three table kinds numbered 0 to 2, Table being the default; hidden from COM export.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class.SQL
{
    [ComVisible(false)]
    public enum SqlTableType
    {
        Table,
        TemporaryTable,
        View
    }
}
