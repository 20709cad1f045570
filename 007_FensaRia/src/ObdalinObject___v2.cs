/*
 * Declares the managed view of a COM object whose members are all implemented outside .NET, so the
 * runtime forwards every property access and method call across COM interop to the registered
 * component. It exposes helper and collection objects as read/write interface-typed properties, a
 * few status values and flags, and methods that take and return strings and short integers. Each
 * member carries a dispatch identifier that has to match the component's type library, and every
 * string crosses the boundary as a BSTR.
 */
namespace FensaRia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    /// <summary>
    /// With ComImport, the runtime uses this Guid as the interface identifier when a COM object is
    /// cast to this type, and a different Guid makes that cast fail. There is no InterfaceType
    /// attribute, so the interface is treated as dual. Besides the DispIds, the order of the member
    /// declarations therefore sets the vtable layout and must not be changed.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("244E22CB-475F-441B-89F0-49946BEA3538")]
    public interface ObdalinObject___v2
    {
        /// <summary>
        /// Each interface-typed property passes a COM interface pointer in both directions. The
        /// getter wraps the returned pointer in a runtime callable wrapper, and the setter hands
        /// the caller's object to the component. The same DispId is repeated on the property and on
        /// both accessors, and all three must agree.
        /// </summary>
        [DispId(0x40030000)]
        Comptes Customers { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030000)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030000)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        /// <summary>
        /// Suppliers and Accounts use the same Comptes type as Customers, so one managed type
        /// serves three collections that are reached through different DispIds.
        /// </summary>
        [DispId(0x40030001)]
        Comptes Suppliers { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030001)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030001)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x40030002)]
        Comptes Accounts { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030002)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030002)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x40030003)]
        SocAnalyticalParam Analytical { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030003)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030003)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        /// <summary>
        /// CustomerTrans returns the plural Transactions type, while CustTrans below returns the
        /// single Transaction type, so the two are not interchangeable despite their similar names.
        /// </summary>
        [DispId(0x40030004)]
        Transactions CustomerTrans { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030004)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030004)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x40030005)]
        Transaction CustTrans { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030005)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030005)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x40030006)]
        Transactions SupplierTrans { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030006)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030006)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x40030007)]
        Transactions AccountTrans { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030007)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030007)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x40030008)]
        Analytiques AnalyticalTrans { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030008)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030008)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x40030009)]
        Tables Tables { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030009)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030009)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x4003000a)]
        Import Import { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000a)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000a)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x4003000b)]
        BookYears BookYear { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000b)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000b)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x4003000c)]
        Options Options { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000c)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000c)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x4003000d)]
        SqlClass Sql { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000d)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000d)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x4003000e)]
        Param Param { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000e)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000e)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x4003000f)]
        WbApiUtilities Utilities { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000f)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000f)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x40030010)]
        Dossiers Companies { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030010)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030010)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        /// <summary>
        /// LastErrorMessage has only a getter. The marshaler turns the returned BSTR into a managed
        /// string and releases the native copy.
        /// </summary>
        [DispId(0x68030005)]
        string LastErrorMessage { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030005)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// ActiveLanguage is write-only, and its setter has no MarshalAs, so the LanguageDll value
        /// uses the default marshaling for its type.
        /// </summary>
        [DispId(0x68030004)]
        LanguageDll ActiveLanguage { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)] [param: In] set; }


        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030006)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ReturnLanguage();
        /// <summary>
        /// Init, InitLocal, Login, OpenDossier and OpenBookYear report their outcome as a short
        /// returned by the component. This interface gives no meaning to particular values, so
        /// callers have to check them against the component's own conventions.
        /// </summary>
        [DispId(0x60030007), MethodImpl(MethodImplOptions.InternalCall)]
        short Init();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030008)]
        short InitLocal();
        /// <summary>
        /// UserLanguage is marked Optional, so callers may leave it out, while UserName and
        /// UserPassword must always be supplied.
        /// </summary>
        [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)]
        short Login([In, MarshalAs(UnmanagedType.BStr)] string UserName, [In, MarshalAs(UnmanagedType.BStr)] string UserPassword, [In, Optional, MarshalAs(UnmanagedType.BStr)] string UserLanguage);
        [DispId(0x6003000a), MethodImpl(MethodImplOptions.InternalCall)]
        short OpenDossier([In, MarshalAs(UnmanagedType.BStr)] string ShortName);
        /// <summary>
        /// LoadFieldDefs returns nothing, so a failure can only surface as an exception raised by
        /// the interop layer from a failing HRESULT, not as a return code.
        /// </summary>
        [DispId(0x6003000c), MethodImpl(MethodImplOptions.InternalCall)]
        void LoadFieldDefs();
        [DispId(0x6003000e), MethodImpl(MethodImplOptions.InternalCall)]
        short OpenBookYear([In, MarshalAs(UnmanagedType.BStr)] string BookYearShortName);
        /// <summary>
        /// SetPath is a write-only string property despite its method-like name, so a path can be
        /// assigned but not read back through this interface.
        /// </summary>
        [DispId(0x68030003)]
        string SetPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030003)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }


        [DispId(0x60030012), MethodImpl(MethodImplOptions.InternalCall)]
        void CloseDossier();
        /// <summary>
        /// GetDossierPath takes a ShortName argument, like OpenDossier, and returns the component's
        /// string as a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030013)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDossierPath([In, MarshalAs(UnmanagedType.BStr)] string ShortName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030014)]
        void FreeClipBoard();
        /// <summary>
        /// PutInClipBoard sends Str_buffer1 as a BSTR and gets no result back. FreeClipBoard is a
        /// separate call with no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030015)]
        void PutInClipBoard([In, MarshalAs(UnmanagedType.BStr)] string Str_buffer1);
        /// <summary>
        /// Version is a read-only property, while GetDllVersion below is a method with its own
        /// DispId, so the two are separate members of the component.
        /// </summary>
        [DispId(0x68030002)]
        string Version { [DispId(0x68030002), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }



        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030017)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDllVersion();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030018)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDllCompilDate();
        [DispId(0x60030019), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDllInstallationPath();
        /// <summary>
        /// GetEncryptionPwd has only a setter despite its name, so a string can be written to it
        /// but nothing can be read from it through this interface.
        /// </summary>
        [DispId(0x68030001)]
        string GetEncryptionPwd { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Bool members without MarshalAs use the COM default, a VARIANT_BOOL, which the marshaler
        /// converts to and from a managed bool.
        /// </summary>
        [DispId(0x68030000)]
        bool IsFullAccess { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] get; }
        [DispId(0x4003001A)]
        string logSkipRecord { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003001A)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003001A)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// SkipRecordLocked and DirectImport are read/write flags that are marshaled like
        /// IsFullAccess. They are separate from the logSkipRecord string above.
        /// </summary>
        [DispId(0x6803001A)]
        bool SkipRecordLocked { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001A)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001A)] [param: In] set; }

        [DispId(0x6803001B)]
        bool DirectImport { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001B)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001B)] [param: In] set; }
        /// <summary>
        /// The result is marshaled as a VARIANT and arrives as an object whose runtime type depends
        /// on what the component stores in it. Callers must test that type before casting, and an
        /// empty VARIANT comes back as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001E)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SaftOpenBookYearPath([In, MarshalAs(UnmanagedType.BStr)] string Path);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030022)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetObdaLinSerial();

        /// <summary>
        /// TypeOfVATDecl is a read/write short passed by value. Nothing on the managed side limits
        /// its range, so any short value reaches the component unchecked.
        /// </summary>
        [DispId(0x6803001F)]
        short TypeOfVATDecl { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001F)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001F)] [param: In] set; }

    }
}
