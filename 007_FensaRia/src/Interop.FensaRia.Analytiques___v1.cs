/*
 * Declares a managed view of a COM interface so .NET code can call a native object through a
 * runtime callable wrapper. Callers get an object that implements it, read or set its properties,
 * and call its methods. Strings cross as BSTRs, currency results as COM CY values, and several
 * results come back as VARIANTs typed as object.
 */
namespace FensaRia {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport means no .NET class implements this interface; the runtime forwards calls to the
    /// COM object whose interface ID is this Guid. With no InterfaceType attribute the interface is
    /// treated as dual, so members are called through the vtable in declaration order. They must
    /// not be reordered, and none may be inserted or removed before the end.
    /// </summary>
    [ComImport]
    [Guid("48126C19-E48C-4702-9F36-B3BC509D6B34")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface Analytiques___v1 {
        
        /// <summary>
        /// Each DispId identifies its member for late-bound IDispatch calls and must match the COM
        /// type library.
        /// </summary>
        [DispId(1073938434)]
        Fields Fields { get; set; }
        
        [DispId(1610809349)]
        AnaLytique Item([In, MarshalAs(UnmanagedType.BStr)] string Range);
        
        [DispId(1745027076)]
        short SortOrder { get; set; }
        
        [DispId(1745027073)]
        bool OnlyBooked { get; set; }
        
        [DispId(1610809350)]
        AnaLytique Wichplan([In] short strindex);
        
        [DispId(1610809351)]
        AnaLytique WichSectionPlan([In, MarshalAs(UnmanagedType.BStr)] string Section, [In, MarshalAs(UnmanagedType.BStr)] string Plan);
        
        /// <summary>
        /// The Struct return marshals a VARIANT to object, so the caller must check the runtime
        /// type of the result before using it.
        /// </summary>
        [DispId(1610809352)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object FromWichNumber([In, MarshalAs(UnmanagedType.BStr)] string tipe);
        
        [DispId(1610809353)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object FromWichAccount();
        
        [DispId(1610809354)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object EnumCategory();
        
        /// <summary>
        /// Both accessors pass the value as a BSTR, and the In attribute on the setter marks it as
        /// sent one way only.
        /// </summary>
        [DispId(1745027072)]
        string PeriodRange { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In()] [param: MarshalAs(UnmanagedType.BStr)] set; }
        
        [DispId(1610809355)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object FromPeriods();
        
        /// <summary>
        /// Currency maps the COM CY type, a 64-bit integer scaled by 10,000, to decimal, so results
        /// carry at most four decimal places. Every parameter is ref with In and Out, so the COM
        /// side may overwrite the caller's strings and byte. Optional marks the later parameters as
        /// optional in metadata.
        /// </summary>
        [DispId(1610809356)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal BalanceCum([In, Out, MarshalAs(UnmanagedType.BStr)] ref string PlanAna, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Periode, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string StartAccount, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string EndAccount, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string StartAccountG, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string EndAccountG, [In, Out, Optional()] ref byte Typeofbal);
        
        [DispId(1610809357)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal BalancePerEx([In, Out, MarshalAs(UnmanagedType.BStr)] ref string PlanAna, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Periode, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string StartAccount, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string EndAccount, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string StartAccountG, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string EndAccountG, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string PlanAna2, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string StartAccount2, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string EndAccount2, [In, Out, Optional()] ref byte Typeofbal);
        
        /// <summary>
        /// Returns nothing, so any values the COM side sends back arrive only through the ref
        /// parameters.
        /// </summary>
        [DispId(1610809359)]
        void ExportListeOfAnalyticalPlan([In] short SectionAna, [In, Out, Optional(), MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In, Out, Optional(), MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In, Out, Optional(), MarshalAs(UnmanagedType.BStr)] ref string Category);
        
        [DispId(1610809363)]
        void ExportListeOfAnalyticalPlan2([In] short SectionAna, [In, Out, Optional(), MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In, Out, Optional(), MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In, Out, Optional(), MarshalAs(UnmanagedType.BStr)] ref string Category, [In, Out, Optional(), MarshalAs(UnmanagedType.BStr)] ref string docname);
        
        /// <summary>
        /// Unlike the PeriodRange setter, this passes its string one way only, with no ref.
        /// </summary>
        [DispId(1610809366)]
        void NotPeriodRange([In, MarshalAs(UnmanagedType.BStr)] string vNewValue);
        
        /// <summary>
        /// Takes the same arguments as BalanceCum plus three trailing strings. Arguments bind by
        /// position, so their order must match the COM declaration.
        /// </summary>
        [DispId(1610809369)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal BalanceCum2([In, Out, MarshalAs(UnmanagedType.BStr)] ref string PlanAna, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Periode, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string StartAccount, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string EndAccount, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string StartAccountG, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string EndAccountG, [In, Out, Optional()] ref byte Typeofbal, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string PlanAna2, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string StartAccount2, [In, Out, MarshalAs(UnmanagedType.BStr), Optional()] ref string EndAccount2);
    }
}
