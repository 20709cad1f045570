/*
 * Declares a managed view of a COM interface so .NET code can call the analytics object of an
 * external component. No member has a managed body, so every call crosses into the COM server.
 * Strings travel as BSTRs, amounts come back as COM CURRENCY, and loosely typed results come back
 * as VARIANTs. All properties and methods go to the same underlying COM object instance.
 */
namespace FensaRia
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport with this Guid tells the runtime that an existing COM type implements this
    /// interface, and the Guid must match the server's interface ID or the cast fails. With no
    /// InterfaceType attribute the interface is treated as dual, so member order here defines the
    /// vtable slots, and reordering or inserting members would call the wrong native entry.
    /// </summary>
    [ComImport()]
    [Guid("B264C23C-7B15-45AF-B941-5C028D9B5541")]
    [TypeLibType(((short)(16)))]
    public interface Analytiques___v2
    {
        
        /// <summary>
        /// The getter and setter share one DispId, as a COM propget/propput pair does. The value
        /// marshals as an interface pointer, so the setter hands the server a COM reference.
        /// </summary>
        [DispId(1073938434)]
        Fields Fields
        {
            // InternalCall with MethodCodeType.Runtime means there is no IL body, and the runtime
            // routes the call through the COM interface.
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispId(1073938434)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispId(1073938434)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }
        
        /// <summary>
        /// Looks up an AnaLytique by a string key sent as a BSTR, and the result comes back as a
        /// COM interface wrapped by the runtime.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809349)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AnaLytique Item([In()] [MarshalAs(UnmanagedType.BStr)] string Range);

        /// <summary>
        /// A COM short, so only values from -32768 to 32767 can be stored.
        /// </summary>
        [DispId(1745027076)]
        short SortOrder
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispId(1745027076)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispId(1745027076)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// On a COM interface a bool marshals by default as VARIANT_BOOL, where -1 is true and 0 is
        /// false.
        /// </summary>
        [DispId(1745027073)]
        bool OnlyBooked
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispId(1745027073)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispId(1745027073)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Selects an AnaLytique by a short index, where Item uses a string key.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809350)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AnaLytique Wichplan([In()] short strindex);
        
        /// <summary>
        /// Takes two BSTR keys, Section and Plan, and returns an AnaLytique interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809351)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AnaLytique WichSectionPlan([In()] [MarshalAs(UnmanagedType.BStr)] string Section, [In()] [MarshalAs(UnmanagedType.BStr)] string Plan);
        
        /// <summary>
        /// Struct on an object return marshals a VARIANT, so the caller gets whatever runtime type
        /// the server stored, and an empty VARIANT arrives as null. Check the type before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809352)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object FromWichNumber([In()] [MarshalAs(UnmanagedType.BStr)] string tipe);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809353)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object FromWichAccount();
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809354)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object EnumCategory();

        /// <summary>
        /// Read and written as a BSTR. NotPeriodRange below is a separate method, not this
        /// property's setter.
        /// </summary>
        [DispId(1745027072)]
        string PeriodRange
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispId(1745027072)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [DispId(1745027072)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809355)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object FromPeriods();
        
        /// <summary>
        /// Every argument is passed by reference with In and Out, so the server may overwrite the
        /// caller's variables. Pass copies if the originals must stay unchanged. CURRENCY is a
        /// 64-bit integer scaled by 10,000, so the decimal result has at most four decimal places.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809356)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal BalanceCum([In(), Out()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna, [In(), Out()] [MarshalAs(UnmanagedType.BStr)] ref string Periode, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccountG, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccountG, [In(), Out()] [Optional()] ref byte Typeofbal);
        
        /// <summary>
        /// PlanAna2, StartAccount2 and EndAccount2 come before Typeofbal here but after it in
        /// BalanceCum2, so a positional argument list cannot be moved between the two calls
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809357)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal BalancePerEx([In(), Out()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna, [In(), Out()] [MarshalAs(UnmanagedType.BStr)] ref string Periode, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccountG, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccountG, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna2, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount2, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount2, [In(), Out()] [Optional()] ref byte Typeofbal);
        
        /// <summary>
        /// SectionAna goes by value as a short, and the three filters are by-reference BSTRs that
        /// the server may change. Nothing is returned to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809359)]
        void ExportListeOfAnalyticalPlan([In()] short SectionAna, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string Category);
        
        /// <summary>
        /// Takes the same parameters as ExportListeOfAnalyticalPlan plus docname, under its own
        /// DispId, so late-bound callers reach a distinct member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809363)]
        void ExportListeOfAnalyticalPlan2([In()] short SectionAna, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string Category, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string docname);

        /// <summary>
        /// Takes its string by value as an input-only BSTR and returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809366)]
        void NotPeriodRange([In()] [MarshalAs(UnmanagedType.BStr)] string vNewValue);
        
        /// <summary>
        /// Keeps BalanceCum's seven parameters in the same order and appends PlanAna2,
        /// StartAccount2 and EndAccount2, so an existing BalanceCum argument list carries over as
        /// the leading arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1610809369)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal BalanceCum2([In(), Out()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna, [In(), Out()] [MarshalAs(UnmanagedType.BStr)] ref string Periode, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccountG, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccountG, [In(), Out()] [Optional()] ref byte Typeofbal, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna2, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount2, [In(), Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount2);
    }
}
