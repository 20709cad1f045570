/*
 * Minimal IHandle implementation carrying only a settable integer handle.
 */
namespace Obdalin.Database.Class.SQL {
    public class SQLGenericHandle : IHandle {
        public int handle { get; set; }
    }
}
