/*
 * Declares the COM persistence interfaces so managed code can cast a COM object to them and have
 * it load, save or reset its state through an IStream.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("0000010C-0000-0000-C000-000000000046")]
interface IPersist
{
    void GetClassID(out Guid pClassId);
}

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("7FD52380-4E07-101B-AE2D-08002B2EC713")]
interface IPersistStreamInit : IPersist
{
    /// <summary>
    /// Repeated from IPersist because a ComImport interface must list every vtable slot in order,
    /// base methods first.
    /// </summary>
    void GetClassID(
        [In, Out] ref Guid pClassId);

    /// <summary>
    /// Returns the raw HRESULT instead of throwing: 0 means unsaved changes exist and 1 means none.
    /// </summary>
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.I4)]
    int IsDirty();

    void Load(IStream pStm);

    void Save(IStream pStm, [MarshalAs(UnmanagedType.Bool), In] bool fClearDirty);

    void GetMaxSize(out long pCbSize);

    void InitNew();
}
