/*
 * Declares a COM interface that lets .NET code drive an external COM component: it exposes
 * sub-objects as interface-typed properties, status-returning operations, and string and flag
 * settings. Every member is `InternalCall`, so the runtime forwards each call to the wrapped COM
 * object and no managed code runs. Nothing in this interface enforces an order between `Init`,
 * `Login`, `OpenDossier` and `OpenBookYear`; any required sequence is decided by the component.
 * Values cross the boundary as `BSTR` strings, interface pointers, shorts, booleans and one
 * VARIANT.
 */
namespace FensaRia
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// With `ComImport`, this GUID is the interface ID the runtime passes to `QueryInterface` when
    /// a COM object is cast to this type. If it differs from the component's registered ID, the
    /// cast fails. `TypeLibType` value 0x10 is `TypeLibTypeFlags.FHidden`.
    /// </summary>
    [Guid("1463172C-7346-418B-9C6B-8C939E12D2C6")]
    [TypeLibType((short) 0x10)]
    [ComImport]
    public interface ObdalinObject___v0
    {
        /// <summary>
        /// Each read/write property takes two vtable slots. Its `DispId` must match the component's
        /// type library, because late-bound callers resolve members by that ID. The setter passes a
        /// COM interface pointer inward only, marked by `In`.
        /// </summary>
        [DispId(0x40030000)]
        Comptes Customers { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030000)] get; [param: MarshalAs(UnmanagedType.Interface)] [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030000)] set; }

        /// <summary>
        /// `Customers`, `Suppliers` and `Accounts` all have type `Comptes`, so the compiler will
        /// not catch one being assigned or read in place of another.
        /// </summary>
        [DispId(0x40030001)]
        Comptes Suppliers { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030001), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(0x40030001), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x40030002)]
        Comptes Accounts { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030002), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(0x40030002), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x40030003)]
        SocAnalyticalParam Analytical { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030003), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(0x40030003), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x40030004)]
        Transactions CustomerTrans { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030004), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x40030004), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x40030005)]
        Transaction CustTrans { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030005), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x40030005), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x40030006)]
        Transactions SupplierTrans { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030006), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x40030006), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x40030007)]
        Transactions AccountTrans { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030007), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x40030007), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x40030008)]
        Analytiques AnalyticalTrans { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030008), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x40030008), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x40030009)]
        Tables Tables { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030009), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x40030009), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x4003000a)]
        Import Import { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x4003000a), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x4003000a), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x4003000b)]
        BookYears BookYear { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x4003000b), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x4003000b), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x4003000c)]
        Options Options { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x4003000c), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x4003000c), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x4003000d)]
        SqlClass Sql { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x4003000d), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x4003000d), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x4003000e)]
        Param Param { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x4003000e), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Interface), In] [DispId(0x4003000e), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x4003000f)]
        WbApiUtilities Utilities { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x4003000f), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(0x4003000f), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x40030010)]
        Dossiers Companies { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x40030010), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [DispId(0x40030010), MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// This property is read-only, so it has one slot, a getter, returned as a `BSTR` and
        /// converted to a managed string.
        /// </summary>
        [DispId(0x68030005)]
        string LastErrorMessage { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x68030005), MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// `ActiveLanguage` is write-only: C# code can assign it but cannot read it back through
        /// this interface.
        /// </summary>
        [DispId(0x68030004)]
        LanguageDll ActiveLanguage { [param: In] [DispId(0x68030004), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030006)]
        string ReturnLanguage();
        /// <summary>
        /// The `short` result is passed back unchanged, and its meaning is defined by the COM
        /// component. Callers can pair a result with `LastErrorMessage`, which is exposed above.
        /// </summary>
        [DispId(0x60030007), MethodImpl(MethodImplOptions.InternalCall)]
        short Init();
        [DispId(0x60030008), MethodImpl(MethodImplOptions.InternalCall)]
        short InitLocal();
        /// <summary>
        /// `UserLanguage` carries `OptionalAttribute`, so C# callers may omit it. The user name and
        /// password are marshalled as `BSTR` values into the component.
        /// </summary>
        [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)]
        short Login([In, MarshalAs(UnmanagedType.BStr)] string UserName, [MarshalAs(UnmanagedType.BStr), In] string UserPassword, [In, Optional, MarshalAs(UnmanagedType.BStr)] string UserLanguage);
        [DispId(0x6003000a), MethodImpl(MethodImplOptions.InternalCall)]
        short OpenDossier([MarshalAs(UnmanagedType.BStr), In] string ShortName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000c)]
        void LoadFieldDefs();
        [DispId(0x6003000e), MethodImpl(MethodImplOptions.InternalCall)]
        short OpenBookYear([In, MarshalAs(UnmanagedType.BStr)] string BookYearShortName);
        /// <summary>
        /// `SetPath` is a setter-only property declared among methods. Its single slot sits between
        /// `OpenBookYear` and `CloseDossier`, and moving it would shift both neighbours.
        /// </summary>
        [DispId(0x68030003)]
        string SetPath { [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(0x68030003), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x60030012), MethodImpl(MethodImplOptions.InternalCall)]
        void CloseDossier();
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030013)]
        string GetDossierPath([In, MarshalAs(UnmanagedType.BStr)] string ShortName);
        [DispId(0x60030014), MethodImpl(MethodImplOptions.InternalCall)]
        void FreeClipBoard();
        /// <summary>
        /// The string is passed one-way as a `BSTR`; what the component does with it is not visible
        /// here.
        /// </summary>
        [DispId(0x60030015), MethodImpl(MethodImplOptions.InternalCall)]
        void PutInClipBoard([MarshalAs(UnmanagedType.BStr), In] string Str_buffer1);
        [DispId(0x68030002)]
        string Version { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x68030002), MethodImpl(MethodImplOptions.InternalCall)] get; }

        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030017)]
        string GetDllVersion();
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60030018), MethodImpl(MethodImplOptions.InternalCall)]
        string GetDllCompilDate();
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030019)]
        string GetDllInstallationPath();
        /// <summary>
        /// Despite its name, `GetEncryptionPwd` is write-only. Assigning it hands a string to the
        /// component, and there is no getter to read a value back.
        /// </summary>
        [DispId(0x68030001)]
        string GetEncryptionPwd { [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(0x68030001), MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// A `bool` with no `MarshalAs` on a COM interface member is marshalled as `VARIANT_BOOL`,
        /// so the native side returns -1 or 0.
        /// </summary>
        [DispId(0x68030000)]
        bool IsFullAccess { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] get; }

        /// <summary>
        /// `logSkipRecord` is a read/write string property. Its `DispId` shares the low bits with
        /// `SkipRecordLocked` below, but the two IDs differ in their high part, so they remain
        /// distinct members.
        /// </summary>
        [DispId(0x4003001a)]
        string logSkipRecord { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x4003001a), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x4003001a), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x6803001a)]
        bool SkipRecordLocked { [DispId(0x6803001a), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [DispId(0x6803001a), MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(0x6803001b)]
        bool DirectImport { [DispId(0x6803001b), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [DispId(0x6803001b), MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// `UnmanagedType.Struct` on an `object` return means the native side returns a VARIANT.
        /// The caller must check the runtime type of the result before casting it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001e)]
        object SaftOpenBookYearPath([MarshalAs(UnmanagedType.BStr), In] string Path);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030022)]
        string GetObdaLinSerial();
        /// <summary>
        /// `TypeOfVATDecl` is a read/write 16-bit value. It is the last declared member, so it
        /// occupies the final two vtable slots.
        /// </summary>
        [DispId(0x6803001f)]
        short TypeOfVATDecl { [DispId(0x6803001f), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [DispId(0x6803001f), MethodImpl(MethodImplOptions.InternalCall)] set; }
    }
}
