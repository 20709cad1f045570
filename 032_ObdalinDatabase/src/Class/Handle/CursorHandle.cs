/*
 * Pairs an integer handle with an SQLCursor tagged CURSOR, and keeps the cursor typed in value.
 */
namespace Obdalin.Database.Class.Handle
{
    // Handle manipulant les cursors
    internal class CursorHandle : Handle
    {
        public SQL.SQLCursor value { get; private set; }

        public CursorHandle(int handle, SQL.SQLCursor obj) : base(handle, HandleType.CURSOR, obj)
        { value = obj; }
    }
}
