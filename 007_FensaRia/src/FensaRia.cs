/*
 * Declares .NET views of a COM type library so managed code can drive a COM component through its
 * collections, parameters, import routine and error lists. Each class marked ComImport is created
 * by COM using its Guid as the class id. Every extern member marked InternalCall forwards its call
 * to the underlying COM object and runs no managed code. The collection types make Item the
 * default member (DispId 0) and pair it with a count, so callers first reach a collection and then
 * index into it for single entries. The enums hold fixed integers that cross the COM boundary
 * unchanged.
 */
namespace FensaRia {
    /// <summary>
    /// Hidden interface (TypeLibType 16 is FHidden) whose Guid is the interface id the runtime asks
    /// the COM object for, so it must not change. Member order sets the vtable slots the COM object
    /// expects, so reordering or inserting members sends calls to the wrong slot.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("46326803-3FB9-475B-9398-78D0CED4797B")]
    [System.Reflection.DefaultMember("Item")]
    [System.Runtime.InteropServices.TypeLibType((short)16)]
    public interface Comptes___v0 {
        /// <summary>
        /// The getter and setter share one dispatch id, and the value crosses in both directions as
        /// a raw interface pointer rather than as a VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1073938434)]
        Fields Fields {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1073938434)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1073938434)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }
        /// <summary>
        /// DispId 0 makes Item the default member, which matches DefaultMember("Item"), so
        /// late-bound callers that index the object directly reach this method. The Range key is
        /// sent as a BSTR, and how the key is matched is decided inside the COM object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Compte Item([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Range);
        [System.Runtime.InteropServices.DispId(1745027074)]
        bool OnlyBooked {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1745027074)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1745027074)]
            [param: System.Runtime.InteropServices.In]
            set;
        }
        /// <summary>
        /// CalcSum is exposed as a get_/set_ method pair marked SpecialName rather than as a C#
        /// property, so callers must invoke get_CalcSum() and set_CalcSum(ref value) by name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027073)]
        bool get_CalcSum();
        /// <summary>
        /// The new value goes by ref with In and Out, so the caller must pass a variable rather
        /// than a literal, and any value the COM side leaves there is copied back after the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027073)]
        void set_CalcSum([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref bool p0);
        [System.Runtime.InteropServices.DispId(1745027072)]
        short SortOrder {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1745027072)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1745027072)]
            [param: System.Runtime.InteropServices.In]
            set;
        }
        [System.Runtime.InteropServices.DispId(1745027075)]
        bool WithInvisible {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1745027075)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1745027075)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

    }
    /// <summary>
    /// ClassInterface 0 is ClassInterfaceType.None, so no class interface is generated and COM
    /// callers reach this object only through _DossierName or DossierName. TypeLibType 2 is
    /// FCanCreate, and new DossierNameClass() asks COM to create the class registered under the
    /// Guid below.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.Guid("FC139AC9-7A03-4C5B-ADDC-8E9E06872E73")]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    public class DossierNameClass : _DossierName, DossierName {
        /// <summary>
        /// Getter of the ShortName pair; the returned BSTR is converted to a managed string and the
        /// native copy is freed by the marshaler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027076)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string get_ShortName();
        /// <summary>
        /// Setter of the ShortName pair: the string goes by ref as a BSTR, and if the COM side
        /// replaces it the caller's variable receives the new text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027076)]
        public virtual extern void set_ShortName([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);
        /// <summary>
        /// Path follows the same get_/set_ pattern as ShortName, with its own dispatch id shared by
        /// both halves.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027075)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string get_Path();
        /// <summary>
        /// By-ref setter like set_ShortName; pass a variable, because the value may come back
        /// changed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027075)]
        public virtual extern void set_Path([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);
        /// <summary>
        /// Name getter, returned as a BSTR converted to a string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027074)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string get_Name();
        /// <summary>
        /// Name setter; the In and Out flags make the marshaler copy the string both in and back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027074)]
        public virtual extern void set_Name([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);
        /// <summary>
        /// Password getter; the value travels as a plain BSTR with no special handling in this
        /// declaration.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027073)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string get_Password();
        /// <summary>
        /// Password setter, by ref in the same way as the other setters of this class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027073)]
        public virtual extern void set_Password([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);
        /// <summary>
        /// Language is a string here, not the LanguageDll enum, so any language value is sent as
        /// text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027072)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string get_Language();
        /// <summary>
        /// Language setter; it follows the by-ref BSTR pattern of the other setters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027072)]
        public virtual extern void set_Language([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string p0);
    }
    /// <summary>
    /// Creatable collection class (FCanCreate) whose default member is Item, so late-bound code can
    /// index the object directly.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    [System.Reflection.DefaultMember("Item")]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.Guid("02FD2AEF-1046-4C4A-97B3-6E4DFD79CD94")]
    public class DossiersClass : _Dossiers, Dossiers {
        /// <summary>
        /// Count is an explicit implementation of Dossiers.Count, so it is reachable only through a
        /// reference typed as Dossiers; a DossiersClass variable must be cast first. Its short type
        /// caps the count at 32767.
        /// </summary>
        extern short Dossiers.Count { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// The default marshaler builds the returned System.Array from a SAFEARRAY, whose rank,
        /// bounds and element type are set by the COM side, so check Rank and GetLowerBound before
        /// indexing rather than assuming a zero-based vector.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        public virtual extern System.Array GetAllCompanies();
        /// <summary>
        /// UnmanagedType.Struct marshals the result from a VARIANT, so the object may hold any
        /// boxed type or an array, and callers must test its runtime type before casting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809347)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object GetCompanyListSorted();
        /// <summary>
        /// Both strings go in as BSTRs and only the bool result comes back; neither argument is
        /// written back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809349)]
        public virtual extern bool IsLocalDossierExist([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PathInUsersFile, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string MyShortName);
        /// <summary>
        /// Default member indexed by a short, so positions above 32767 cannot be asked for; whether
        /// the first entry sits at 0 or 1 is decided by the COM object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Dossier Item([System.Runtime.InteropServices.In] short index);
    }
    /// <summary>
    /// Collection class keyed by string through Item; it is creatable and implements both
    /// _ErrorCodes and ErrorCodes.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("Item")]
    [System.Runtime.InteropServices.Guid("184F390B-1EA2-4CC0-B89D-4EA873B2F649")]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    public class ErrorCodesClass : _ErrorCodes, ErrorCodes {
        /// <summary>
        /// TypeLibFunc 64 is FHidden, which hides Item from type-library browsers, while DispId 0
        /// still keeps it the default member for late-bound indexing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.TypeLibFunc((short)64)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern ErrorCode Item([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string The_Error);
        /// <summary>
        /// Here Count is a method, not a property as on DossiersClass, so it must be called as
        /// Count().
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809344)]
        public virtual extern short Count();
    }
    /// <summary>
    /// Creatable error collection that offers two ways to index: a short pair (Item, Count) and an
    /// int pair (LItem, LCount).
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    [System.Reflection.DefaultMember("Item")]
    [System.Runtime.InteropServices.Guid("EBF5276A-68D3-48B0-96EF-3CDCB2D42C76")]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    public class FatalErrorsClass : _FatalErrors, FatalErrors {
        /// <summary>
        /// Default member taking a short position; it is hidden from browsers by TypeLibFunc 64 as
        /// in ErrorCodesClass.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.TypeLibFunc((short)64)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern FatalError Item([System.Runtime.InteropServices.In] short Range);
        /// <summary>
        /// The short count tops out at 32767; LCount reports the same kind of count as a 32-bit
        /// int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809344)]
        public virtual extern short Count();
        /// <summary>
        /// Takes an int position, so it can reach entries beyond what the short Item parameter can
        /// express, for example position 40000.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809345)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern FatalError LItem([System.Runtime.InteropServices.In] int Range);
        /// <summary>
        /// int counterpart of Count; loops meant to handle more than 32767 entries should pair
        /// LCount with LItem.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        public virtual extern int LCount();
    }
    /// <summary>
    /// Hidden interface with the same four members and dispatch ids as FatalErrorsClass; its
    /// declaration order fixes the vtable layout, so it must keep Item, Count, LItem, LCount in
    /// that order.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("Item")]
    [System.Runtime.InteropServices.Guid("BA6044C3-429E-419A-9994-01B31C973326")]
    [System.Runtime.InteropServices.TypeLibType((short)16)]
    public interface FatalErrors___v0 {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.TypeLibFunc((short)64)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        FatalError Item([System.Runtime.InteropServices.In] short Range);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809344)]
        short Count();
        /// <summary>
        /// Same int-indexed access as FatalErrorsClass.LItem, declared at the same relative slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809345)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        FatalError LItem([System.Runtime.InteropServices.In] int Range);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        int LCount();
    }
    /// <summary>
    /// Creatable class whose read-only Name and Caption reach callers only through the Field
    /// interface.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.Guid("FE3AC3CC-0C53-403F-8C8E-1A1FDDEE9F5B")]
    public class FieldClass : _Field, Field {
        /// <summary>
        /// Name and Caption are explicit, get-only implementations of Field, so they are visible
        /// only through a Field reference and cannot be set from .NET.
        /// </summary>
        extern string Field.Name { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
        extern string Field.Caption { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// indice is a short get_/set_ pair marked SpecialName, called by name rather than as a
        /// property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027081)]
        public virtual extern short get_indice();
        /// <summary>
        /// By-ref setter, so pass a short variable; the COM side may write a different value back
        /// into it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027081)]
        public virtual extern void set_indice([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref short p0);
    }
    /// <summary>
    /// Creatable collection of Field objects with Item as the default member and an explicit,
    /// get-only short Count.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("Item")]
    [System.Runtime.InteropServices.Guid("300F29DE-87B0-4E62-8B8C-CAF1CB264E0F")]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    public class FieldsClass : _Fields, Fields {
        extern short Fields.Count { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// The key is a BSTR even though its name allows a number, so a position must be passed as
        /// its text form, for example "3".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field Item([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FieldNameorFieldNum);
        /// <summary>
        /// Looks up a field by name and returns a short position, so the result cannot exceed
        /// 32767.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809347)]
        public virtual extern short GetIndiceInCollection([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FieldName);
    }
    /// <summary>
    /// The Guid identifies the enum in the type library, and the explicit values 0..3 cross COM as
    /// 32-bit ints; renumbering them changes what the COM side receives.
    /// </summary>
    [System.Runtime.InteropServices.Guid("6DFBC88A-7B83-4D36-9AF1-7C50833418A4")]
    public enum FileType : int {
        ExcelFile = 0,
        dbffile = 1,
        txtfile = 2,
        csvfile = 3,
    }
    /// <summary>
    /// Values sent through set_LinkFormat and read back by get_LinkFormat, stored as a 32-bit int
    /// on the COM side.
    /// </summary>
    [System.Runtime.InteropServices.Guid("B35DDCFF-7016-4A39-82F5-D449205E71DD")]
    public enum FormatLink : int {
        wbObdalin = 0,
        wbCubic = 1,
    }
    /// <summary>
    /// Creatable class that carries its settings through setters returning bool and runs its work
    /// with Execute, which returns a short.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("923C7ED7-E415-42CB-BDEA-6EB070C96BD9")]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    public class ImportClass : _Import, Import {
        // The members of _Import (031's copy, built here) that this class does not declare itself.
        extern ErrorCodes _Import.ErrorCodes { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The _VtblGap members take no arguments and return nothing; they are implemented here
        /// because _Import declares them and a class implementing that interface must supply every
        /// member.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Import._VtblGap1_1();
        extern Warnings _Import.Warnings { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Import._VtblGap2_1();
        extern FatalErrors _Import.FatalErrors { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Import._VtblGap3_1();
        /// <summary>
        /// Through _Import, LinkFormat has only a setter; reading the value back from .NET goes
        /// through the public get_LinkFormat below.
        /// </summary>
        extern FormatLink _Import.LinkFormat { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Import._VtblGap4_1();

        /// <summary>
        /// FormatLink goes by ref, so pass a variable; any value the COM side leaves there is
        /// copied back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027072)]
        public virtual extern void set_LinkFormat([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref FormatLink p0);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027072)]
        public virtual extern FormatLink get_LinkFormat();
        /// <summary>
        /// The period is passed as a string, and the bool result reports the outcome from the COM
        /// side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809345)]
        public virtual extern bool SetDefaultPeriod([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string sNewPeriod);
        /// <summary>
        /// Takes the file kind as a string named FileType, not as the FileType enum, so an enum
        /// value must be turned into the text the COM side accepts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        public virtual extern bool FileFormat([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileType);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809347)]
        public virtual extern bool Directory([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string vNewValue);
        /// <summary>
        /// Both parameters are Optional and by ref; if EraseExisting is left out,
        /// DefaultParameterValue supplies true, and both variables may be rewritten by the COM
        /// side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809348)]
        public virtual extern bool Backup([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string WayForBackup, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.DefaultParameterValue(true)] ref bool EraseExisting);
        /// <summary>
        /// Takes one string and returns a bool, like the other setting methods of this class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809349)]
        public virtual extern bool SigFieldToExclude([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string sigFieldString);
        /// <summary>
        /// Same shape as SigFieldToExclude: a single BSTR in, a bool out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809350)]
        public virtual extern bool SigParamFieldLink([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string sigFieldString);
        /// <summary>
        /// Returns a short status rather than a bool; a failing HRESULT from any of these calls
        /// becomes a COMException instead of a return value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809351)]
        public virtual extern short Execute();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809352)]
        public virtual extern bool test();
    }
    /// <summary>
    /// Four language values sent as 32-bit ints; their numbering must stay as declared to keep the
    /// same meaning on the COM side.
    /// </summary>
    [System.Runtime.InteropServices.Guid("9C3A7D0A-E455-4BF2-AD8F-FFD54A188ED1")]
    public enum LanguageDll : int {
        FRANCAIS = 0,
        NEEDERLANS = 1,
        ENGLISH = 2,
        GERMAN = 3,
    }
    /// <summary>
    /// Used by ParamClass.VATExternalCode, where wbFrench (0) is the default argument.
    /// </summary>
    [System.Runtime.InteropServices.Guid("071E1E9C-5F9D-423A-B3AB-080DE991D0CA")]
    public enum LangueforVat : int {
        wbFrench = 0,
        wbNetherland = 1,
    }
    /// <summary>
    /// Two fixed values, 0 and 1, passed as ints wherever a Mode is taken.
    /// </summary>
    [System.Runtime.InteropServices.Guid("B636BC4C-7FF1-4B43-AF2A-58A270CAEDA3")]
    public enum Mode : int {
        Overwrite = 0,
        Append = 1,
    }
    /// <summary>
    /// DefaultMember names NewSheet, so late-bound code that invokes the object without naming a
    /// member is routed to NewSheet.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.Guid("FD92BEAC-82DA-4AA8-BA93-EAA8C312512E")]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    [System.Reflection.DefaultMember("NewSheet")]
    public class OptionsClass : _Options, Options {
        /// <summary>
        /// Lang is write-only and explicit, so it can be set only through an Options reference and
        /// never read back from .NET.
        /// </summary>
        extern string Options.Lang { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// Returns nothing, so a failure shows up only as a COMException raised from the HRESULT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809347)]
        public virtual extern void Save();
        /// <summary>
        /// Void like Save; errors arrive as exceptions, not as return values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809348)]
        public virtual extern void LoadDefault();
    }
    /// <summary>
    /// Creatable parameter class that offers read-only values through the _Param interface and
    /// lookup methods returning strings or VARIANTs.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("BEEA7825-9F20-4A2F-B0D8-64ADC5E450CD")]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    public class ParamClass : _Param, Param {
        // The members of _Param (031's copy, built here) that this class does not declare itself.
        extern BookYears _Param.BookYears { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Gap member required by _Param; it takes nothing and returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Param._VtblGap1_1();
        /// <summary>
        /// ShortName and PathName are get-only through _Param, so neither can be set from .NET.
        /// </summary>
        extern string _Param.ShortName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
        extern string _Param.PathName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Param._VtblGap2_1();
        /// <summary>
        /// The current book year number comes back as a short.
        /// </summary>
        extern short _Param.CurrentBookYearNumber { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Param._VtblGap3_1();
        /// <summary>
        /// The string indexer is get-only and explicit, so it is reached only through a _Param
        /// reference; the public get_value below takes the same ParamName argument.
        /// </summary>
        extern string _Param.this[string ParamName] { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Param._VtblGap4_1();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Param._VtblGap5_1();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] extern void _Param._VtblGap6_1();

        /// <summary>
        /// Named get_value and marked SpecialName, so C# code calls it as a method rather than
        /// through an indexer on the class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(1745027072)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string get_value([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ParamName);
        /// <summary>
        /// Looks up a value by string id and returns it as a BSTR converted to a string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809350)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetParamValue([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string StrID);
        /// <summary>
        /// Langue is Optional and by ref, so it can be left out, or passed as a variable that the
        /// COM side may overwrite.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809351)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string VATInternalCode([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string CodeUser, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string CliFou, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Langue);
        /// <summary>
        /// The default marshaler sends a DateTime as an OLE Automation DATE, which stores a whole
        /// number of days plus the time as a fraction.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809352)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string PeriodInternalCode([System.Runtime.InteropServices.In] System.DateTime ccDate);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809353)]
        public virtual extern bool IsFolderOpen();
        /// <summary>
        /// Despite the Is prefix, it returns a string, not a bool.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809354)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string IsNetwork();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809355)]
        public virtual extern bool IsAsset();
        /// <summary>
        /// Returns a VARIANT as object, so the rate's runtime type, such as a double or decimal,
        /// must be checked before use.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809356)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object VatRate([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string InternCodeVat);
        /// <summary>
        /// Takes an internal VAT code and returns a string; VatAcc2 has the same signature.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809357)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string VatAcc1([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string InternCodeVat);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809358)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string VatAcc2([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string InternCodeVat);
        /// <summary>
        /// lLanguage defaults to wbFrench when left out, and the VARIANT result must be
        /// type-checked before casting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809359)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object VATExternalCode([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string InternalCode, [System.Runtime.InteropServices.In] LangueforVat lLanguage = LangueforVat.wbFrench);
    }
    /// <summary>
    /// Creatable class with a read-only Name and a lookup from a period name to a string.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    [System.Runtime.InteropServices.Guid("7FEC6EF4-EC37-48E0-918B-78A4AA0E69C1")]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    public class PeriodClass : _Period, Period {
        /// <summary>
        /// Name is explicit and get-only, so it is read through a Period reference.
        /// </summary>
        extern string Period.Name { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Takes a period name and returns the result as a string, not as a number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809348)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string NumOfPeriod([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NamePeriod);
    }
    /// <summary>
    /// Creatable collection of Period objects with Item as the default member.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("0E6494B9-10AC-48C0-A288-45A6F75187C6")]
    [System.Runtime.InteropServices.TypeLibType((short)2)]
    [System.Runtime.InteropServices.ClassInterface((short)0)]
    [System.Reflection.DefaultMember("Item")]
    public class PeriodsClass : _Periods, Periods {
        /// <summary>
        /// Explicit short Count, so it is read through a Periods reference and cannot exceed 32767.
        /// </summary>
        extern short Periods.Count { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Default member indexed by a short; whether the first entry sits at 0 or 1 is decided by
        /// the COM object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Period Item([System.Runtime.InteropServices.In] short index);
    }
}
