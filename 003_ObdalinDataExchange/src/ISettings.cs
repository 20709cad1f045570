/*
 * COM-friendly Setting collection: count, lookup by integer index, append and clear, without
 * generic types.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("ff3447d4-d7b8-45f1-b05b-15fcf3c841cd")]
    [ComVisible(true)]
    public interface ISettings
    {
        int Count();
        Setting Item(int index);
        void Add(Setting settingToAdd);
        void Clear();
    }
}
