/*
 * Base record linking an integer handle number to a HandleType tag and an untyped object, all set
 * once by the constructor. Subclasses fix the object's type, and GetValue<T> casts it back,
 * returning default(T) when nothing is stored and throwing InvalidCastException on a mismatched
 * type.
 */
using System;

namespace Obdalin.Database.Class.Handle
{
    public class Handle
    {
        public int handle { get; protected set; }

        // Type of the current handle
        public HandleType type { get; protected set; }

        // Value of the current handle
        public object value { get; protected set; }

        public T GetValue<T>()
        {
            return value == null ? default(T) : (T)value;
        }

        public Handle(int handle, HandleType type, Object value)
        {
            this.handle = handle;
            this.type = type;
            this.value = value;
        }
    }
}
