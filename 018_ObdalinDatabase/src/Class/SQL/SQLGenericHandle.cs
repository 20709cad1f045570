/*
 * Minimal IHandle implementation that carries only a settable integer handle.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Class.SQL
{
    [ComVisible(false)]
    public class SQLGenericHandle : IHandle
    {
        public int handle { get; set; }
    }
}
