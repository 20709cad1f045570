/*
 * Declares eleven dual COM interfaces so .NET code can call a COM server through runtime callable
 * wrappers. Each interface is marked ComImport with a fixed Guid, so the runtime matches a COM
 * object to it by interface identifier. Early-bound calls go through the object's vtable in
 * declaration order, and the DispIds serve late-bound IDispatch callers. Properties appear as
 * get_/set_ method pairs that share one DispId, and most collection interfaces make Item their
 * default member through DispId 0 and DefaultMember. Strings cross as BSTR, object results as
 * VARIANT, and Currency results become decimal; no member has a managed body.
 */
namespace FensaRia {
    /// <summary>
    ///_DossierName
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("3A0FA540-BD6B-4853-86C4-9E743CE70CA5")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _DossierName {

        /// <summary>
        /// Getter for ShortName: the BSTR the server returns is copied into a managed string and
        /// then freed by the marshaler. SpecialName plus the get_ prefix mark this as a property
        /// accessor, and getter and setter share DispId 0x68030004. Declaration order matters here
        /// and in every interface below, because early-bound calls bind by vtable slot. Moving,
        /// inserting or removing a member shifts every later slot and sends calls to the wrong COM
        /// method.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030004)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string get_ShortName();

        /// <summary>
        /// Setter for ShortName. The value goes by reference as a BSTR pointer marked In and Out,
        /// so the caller passes an assignable variable, and whatever string sits at that address
        /// after the call is copied back into it. The same by-reference In/Out pattern holds for
        /// every set_ accessor in these interfaces, including the bool and short ones.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030004)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void set_ShortName([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);

        /// <summary>
        /// Path getter at DispId 0x68030003. This interface gives each property its own id, from
        /// 0x68030000 for Language up to 0x68030004 for ShortName, so a late-bound lookup by name
        /// resolves to exactly one getter/setter pair.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030003)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string get_Path();

        /// <summary>
        /// Path setter on the same DispId as get_Path; a null managed string is sent as a null BSTR
        /// pointer rather than as an empty BSTR.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030003)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void set_Path([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);

        /// <summary>
        /// Name getter. An empty BSTR and a null BSTR from the server arrive differently, the first
        /// as an empty string and the second as null, so callers of this and the other string
        /// getters should handle both.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030002)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string get_Name();

        /// <summary>
        /// Name setter at DispId 0x68030002. C# lets calls on ComImport interfaces omit the ref
        /// keyword; the compiler then passes a hidden temporary, and any value the server writes
        /// back is discarded.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030002)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void set_Name([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);

        /// <summary>
        /// Password getter at DispId 0x68030001, marshaled like the other string getters: the
        /// returned BSTR is copied into a new managed string and released by the marshaler.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030001)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string get_Password();

        /// <summary>
        /// Password setter; as with the other setters the argument is In/Out by reference, so the
        /// caller's variable ends up holding whatever string the server leaves at that BSTR
        /// address.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030001)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void set_Password([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);

        /// <summary>
        /// Language getter at DispId 0x68030000, the lowest property id of this interface.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030000)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string get_Language();

        /// <summary>
        /// Language setter and last member of the interface, so a new member can only be added
        /// after it without shifting an existing vtable slot.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030000)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void set_Language([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);
    }

    /// <summary>
    ///_Dossiers
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("A111BDF0-F3BB-4AF7-8DD9-8246ED71139A")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Reflection.DefaultMemberAttribute("Item")]
    public interface _Dossiers {

        /// <summary>
        /// Returns a System.Array rather than a typed vector, so rank and lower bound come from the
        /// array the COM side produced. Read them with Rank, GetLowerBound and GetUpperBound
        /// instead of assuming a zero-based one-dimensional array.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        System.Array GetAllCompanies();

        /// <summary>
        /// UnmanagedType.Struct on an object return means a VARIANT, converted to the managed type
        /// its tag maps to. A BSTR becomes a string, an array a managed array, and VT_EMPTY null,
        /// so check the runtime type before casting.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030003)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object GetCompanyListSorted();

        /// <summary>
        /// Both arguments are BSTRs passed by value, so unlike the property setters they accept
        /// literals directly. The bool result crosses as VARIANT_BOOL, the COM interop default for
        /// bool: true travels as -1 (0xFFFF) and false as 0.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030005)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool IsLocalDossierExist([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string PathInUsersFile, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string MyShortName);

        /// <summary>
        /// Default member of the collection. DispId 0 is the id reserved for an object's value
        /// member, and it matches DefaultMember("Item") on the interface, so late-bound callers can
        /// index the object without naming Item. The index is a 16-bit short, capping positions at
        /// 32767; this declaration does not fix whether counting starts at 0 or 1.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        Dossier Item([global::System.Runtime.InteropServices.InAttribute()] short index);
    }

    /// <summary>
    ///_Comptes
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("69FCE361-532E-4BBA-9067-0377F4D4E281")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Reflection.DefaultMemberAttribute("Item")]
    public interface _Comptes {

        /// <summary>
        /// Default member of this collection, reached through DispId 0. It is keyed by a BSTR named
        /// Range rather than a number, so whatever key text the caller passes reaches the server
        /// unchanged as a string.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        Compte Item([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Range);

        /// <summary>
        /// CalcSum getter; the bool crosses as VARIANT_BOOL, like the other bool results in these
        /// interfaces.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030001)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool get_CalcSum();

        /// <summary>
        /// CalcSum setter, sharing DispId 0x68030001 with the getter; the flag goes by reference as
        /// In/Out, so the caller's bool variable reflects any value the server writes back.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030001)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void set_CalcSum([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref bool p0);
    }

    /// <summary>
    ///_ApiIni
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("BDF6055F-1279-4EFA-A3D2-C3D4300D3203")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _ApiIni {

        /// <summary>
        /// Section and Key go by reference with In and Out, so either caller variable may hold a
        /// different string after the call. The result is a VARIANT whose managed type depends on
        /// its tag, so type-check it before use.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030001)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object ReadINI([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Section, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Key);

        /// <summary>
        /// Section, Key and Text all go by In/Out reference and nothing is returned. Because none
        /// is passed by value, C# callers either pass variables or rely on ref omission, and with
        /// omission any value written back is lost.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void WriteINI([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Section, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Key, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Text);

        /// <summary>
        /// Unlike ReadINI and WriteINI, this takes all three BSTRs by value and is the only member
        /// here with a file name argument, IniFileName. The bool result crosses as VARIANT_BOOL.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030003)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool IsSpecifiedKeyExist([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Section, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Key, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string IniFileName);

        /// <summary>
        /// Takes no arguments and returns a BSTR converted to string; a null BSTR from the server
        /// becomes null, not an empty string.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030004)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string GetUserDbfPath();
    }

    /// <summary>
    ///_Compte
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("AC59215A-A103-49F7-84C9-5213D4977B8F")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _Compte {

        /// <summary>
        /// No parameters and no result. Every member in these interfaces is declared without
        /// PreserveSig, so a failure HRESULT from the server surfaces as an exception, typically
        /// COMException, rather than as a return code.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030005)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void InitializeCancel();

        /// <summary>
        /// Takes and returns nothing. DispIds 0x60030005 to 0x60030009 run consecutively across
        /// this interface's first five members, with this one at 0x60030006.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030006)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CancelOperation();
        
        /// <summary>
        /// Passes an object as an IDispatch pointer by reference, so the managed object supplied
        /// must be exposable through IDispatch, for instance a class visible to COM. With ref plus
        /// In and Out, the caller's variable may afterwards hold whatever pointer the server leaves
        /// there.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030007)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void InitializeCallBack([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] ref object ObjCallBack);
        
        /// <summary>
        /// Takes no arguments; ExportXL2 below is the member that accepts a docname string.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030008)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExportXL();
        
        /// <summary>
        /// Returns an 8-byte double, unlike the balance methods of _Analytiques that return
        /// Currency as decimal. Values here can therefore carry binary rounding; 0.1, for example,
        /// has no exact double representation.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030009)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double Balance();
        
        /// <summary>
        /// docname goes by value as a BSTR. The DispId 0x6003000D jumps past three ids after
        /// Balance; late-bound calls find ids by name and early-bound calls use vtable slots, so
        /// the gap does not affect either.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x6003000D)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExportXL2([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string docname);
    }

    /// <summary>
    ///_FatalErrors
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("D57C307D-1F12-4EF7-9EB0-E1D7DE718BD6")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Reflection.DefaultMemberAttribute("Item")]
    public interface _FatalErrors {

        /// <summary>
        /// Default member through DispId 0 and DefaultMember, taking a 16-bit index. TypeLibFunc
        /// FHidden only hides it from type-library browsers and member listings; it stays callable.
        /// For positions above 32767 there is LItem, which takes an int.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(global::System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        FatalError Item([global::System.Runtime.InteropServices.InAttribute()] short Range);

        /// <summary>
        /// Count returns a short, so it can report at most 32767 entries; LCount below returns an
        /// int instead.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        short Count();

        /// <summary>
        /// 32-bit counterpart of Item with its own DispId 0x60030001. It is not the default member,
        /// so it must be called by name, and its int index reaches 2147483647.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030001)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        FatalError LItem([global::System.Runtime.InteropServices.InAttribute()] int Range);

        /// <summary>
        /// Returns an int, removing the 32767 ceiling that the short return of Count imposes.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int LCount();
    }

    /// <summary>
    ///_ErrorCodes
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("C5DB9EF2-02CB-4C0D-9268-44CE8C3C1441")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Reflection.DefaultMemberAttribute("Item")]
    public interface _ErrorCodes {

        /// <summary>
        /// Default, hidden member keyed by a BSTR rather than a position, so an entry is requested
        /// by the text passed in The_Error; FHidden does not stop it being called.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(global::System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        ErrorCode Item([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string The_Error);

        /// <summary>
        /// Returns a short, so the count this interface can report tops out at 32767.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        short Count();
    }

    /// <summary>
    ///_BookYears
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("572FF118-5B4D-41AE-AC0C-39EE9B84D67A")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Reflection.DefaultMemberAttribute("Item")]
    public interface _BookYears {

        /// <summary>
        /// Only member of this collection: a default Item with a 16-bit index passed by value. The
        /// interface declares no Count, so its size cannot be read through it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        BookYear Item([global::System.Runtime.InteropServices.InAttribute()] short index);
    }

    /// <summary>
    ///_Field
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("02C99414-8A31-40AD-939B-243377B6F0ED")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _Field {

        /// <summary>
        /// Getter for indice at DispId 0x68030009, returning a 16-bit short in the range -32768 to
        /// 32767.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030009)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        short get_indice();

        /// <summary>
        /// Setter for indice on the same DispId; the short goes by reference with In and Out, so
        /// the caller's variable may be updated on return.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x68030009)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void set_indice([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref short p0);
    }

    /// <summary>
    ///_Fields
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("68F66EF8-B2EE-4E33-81DB-61282C877D79")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Reflection.DefaultMemberAttribute("Item")]
    public interface _Fields {

        /// <summary>
        /// Default member keyed by a BSTR, so whatever key the caller holds travels as text; a
        /// numeric position has to be converted to a string such as "3" before the call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        Field Item([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string FieldNameorFieldNum);

        /// <summary>
        /// Takes a field name by value and returns a 16-bit short, the same type as the indice
        /// property of _Field.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030003)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        short GetIndiceInCollection([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string FieldName);
    }

    /// <summary>
    ///_Analytiques
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("F69D86DF-75F1-415D-A33B-386AB6E65EF9")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _Analytiques {

        /// <summary>
        /// Item here has DispId 0x60030005, not 0, and the interface carries no DefaultMember
        /// attribute. It is therefore not the default member, and late-bound callers must name it
        /// explicitly; the key is a BSTR passed by value.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030005)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        AnaLytique Item([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Range);

        /// <summary>
        /// strindex is a 16-bit short passed by value, whatever its prefix suggests; the result is
        /// marshaled as an interface pointer to AnaLytique, like Item above.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030006)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        AnaLytique Wichplan([global::System.Runtime.InteropServices.InAttribute()] short strindex);
        
        /// <summary>
        /// Section and Plan are both BSTRs passed by value; the result is an interface pointer
        /// marshaled to AnaLytique, the same type that Item and Wichplan return.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030007)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        AnaLytique WichSectionPlan([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Section, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Plan);
        
        /// <summary>
        /// tipe goes by value as a BSTR, and the result is a VARIANT converted to whatever managed
        /// type its tag maps to, so check it before casting.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030008)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object FromWichNumber([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string tipe);
        
        /// <summary>
        /// Takes no arguments and returns a VARIANT; as with the other VARIANT results, VT_EMPTY
        /// arrives as null.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030009)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object FromWichAccount();
        
        /// <summary>
        /// Returns a VARIANT with no arguments; its managed type, for example an array or a string,
        /// depends entirely on what the server puts in it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x6003000A)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object EnumCategory();
        
        /// <summary>
        /// Takes no arguments and returns a VARIANT that should be type-checked before use.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x6003000B)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object FromPeriods();
        
        /// <summary>
        /// Seven parameters: PlanAna and Periode are required, and the five after them are marked
        /// Optional, with Typeofbal last as a byte from 0 to 255. The return is marshaled as
        /// Currency, a 64-bit integer scaled by 10,000, converted to decimal: 123456 on the wire
        /// becomes 12.3456m. Values are therefore exact to four decimal places.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x6003000C)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Currency)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        decimal BalanceCum([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string PlanAna, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Periode, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccountG, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccountG, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref byte Typeofbal);
        
        /// <summary>
        /// Ten parameters, with PlanAna and Periode required and eight Optional. PlanAna2,
        /// StartAccount2 and EndAccount2 come before Typeofbal, which is last here, and the
        /// Currency result becomes a decimal with four decimal places.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x6003000D)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Currency)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        decimal BalancePerEx([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string PlanAna, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Periode, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccountG, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccountG, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string PlanAna2, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccount2, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccount2, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref byte Typeofbal);
        
        /// <summary>
        /// SectionAna is a 16-bit short passed by value. StartAccount, EndAccount and Category are
        /// Optional BSTRs passed by In/Out reference, so caller variables may change on return;
        /// nothing is returned.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x6003000F)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExportListeOfAnalyticalPlan([global::System.Runtime.InteropServices.InAttribute()] short SectionAna, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Category);
        
        /// <summary>
        /// Same leading parameters as ExportListeOfAnalyticalPlan, with an extra Optional docname
        /// BSTR at the end; it has its own DispId 0x60030013 and its own vtable slot after
        /// NotPeriodRange's predecessor.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030013)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExportListeOfAnalyticalPlan2([global::System.Runtime.InteropServices.InAttribute()] short SectionAna, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Category, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string docname);
        
        /// <summary>
        /// Takes a single BSTR by value and returns nothing; a null string reaches the server as a
        /// null BSTR pointer.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030016)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void NotPeriodRange([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string vNewValue);
        
        /// <summary>
        /// Also ten parameters, but Typeofbal comes seventh, before PlanAna2, StartAccount2 and
        /// EndAccount2, whereas BalancePerEx puts it last. Positional callers must follow each
        /// signature separately; the result is Currency converted to decimal.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(0x60030019)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Currency)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        decimal BalanceCum2([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string PlanAna, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Periode, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccount, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccountG, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccountG, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref byte Typeofbal, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string PlanAna2, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StartAccount2, [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string EndAccount2);
    }
}
