using System;
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.CYTELIO.OM
{
    internal static class ExtensionMethod
    {
        internal static bool IsSet(this Guid guid)
        {
            return guid != Guid.Empty;
        }

        internal static bool IsNotSet(this Guid guid)
        {
            return !guid.IsSet();
        }

#if !NETCOREAPP3_1
        internal static bool IsNullOrEmpty<T>(this IEnumerable<T> lst)
        {
            return lst == null || !lst.Any();
        }
#endif
    }
}
