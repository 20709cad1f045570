/*
 * Dual COM interface for an object list: Get by index, Add and Count, with fixed dispatch IDs 0 to
 * 2.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NorlaLio
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IList
    {
        [DispId(0)]
        Object Get(int index);
        [DispId(1)]
        void Add(Object Element);
        [DispId(2)]
        int Count();
    }
}
