/*
 * Declares a COM interface through which managed code drives an external analytics object. The
 * runtime forwards every property access and method call to the COM object behind it. Strings
 * cross as BSTRs, balances as OLE currency and loosely typed results as VARIANTs. The interface
 * holds no managed state, so values such as the period range, sort order and booked filter live in
 * the COM object and persist between calls.
 */
namespace FensaRia
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// ComImport marks the interface as defined in COM under the GUID below. A COM object that does
    /// not expose this GUID makes the cast to this interface fail with InvalidCastException.
    /// </summary>
    [ComImport]
    [Guid("635D8F31-9371-474B-915C-2FE7E1697176")]
    [TypeLibType((short)16)]
    public interface Analytiques___v0
    {
        
        /// <summary>
        /// The getter and setter share one dispatch id, so both reach the same COM property, and
        /// the value crosses as an interface pointer wrapped in a runtime callable wrapper.
        /// </summary>
        [DispId(0x40030002)]
        FensaRia.Fields Fields
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x40030002)]
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x40030002)]
            [param: In()]
            [param: MarshalAsAttribute(UnmanagedType.Interface)]
            set;
        }
        
        /// <summary>
        /// The key crosses as a BSTR and the result comes back as an interface pointer wrapped for
        /// managed use.
        /// </summary>
        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        FensaRia.AnaLytique Item([In()] [MarshalAs(UnmanagedType.BStr)] string Range);
        
        /// <summary>
        /// Both accessors share one dispatch id, and the value is a 16-bit signed integer, so only
        /// -32768 to 32767 can be stored.
        /// </summary>
        [DispId(0x68030004)]
        short SortOrder
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x68030004)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x68030004)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Under default COM interop marshalling this bool crosses as a VARIANT_BOOL, where true is
        /// -1 and false is 0.
        /// </summary>
        [DispId(0x68030001)]
        bool OnlyBooked
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x68030001)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x68030001)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// The index is a 16-bit short, so values above 32767 cannot be passed.
        /// </summary>
        [DispId(0x60030006)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        FensaRia.AnaLytique Wichplan([In()] short strindex);
        
        [DispId(0x60030007)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        FensaRia.AnaLytique WichSectionPlan([In()] [MarshalAs(UnmanagedType.BStr)] string Section, [In()] [MarshalAs(UnmanagedType.BStr)] string Plan);
        
        /// <summary>
        /// The VARIANT result is unboxed by its runtime type, for example a BSTR arrives as string
        /// and a SAFEARRAY as an array, so callers must test the type before casting.
        /// </summary>
        [DispId(0x60030008)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        object FromWichNumber([In()] [MarshalAs(UnmanagedType.BStr)] string tipe);
        
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        object FromWichAccount();
        
        [DispId(0x6003000A)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        object EnumCategory();
        
        /// <summary>
        /// Text crosses as a BSTR in both directions under one dispatch id.
        /// </summary>
        [DispId(0x68030000)]
        string PeriodRange
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x68030000)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x68030000)]
            [param: In()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Like the other VARIANT results, the returned object's concrete type is decided by the
        /// COM side.
        /// </summary>
        [DispId(0x6003000B)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        object FromPeriods();
        
        /// <summary>
        /// CURRENCY is a 64-bit integer scaled by 10,000, so the result keeps four decimals:
        /// 1234.5678 travels as 12345678. Every argument is ref, so it must be an assignable
        /// variable, and the callee may overwrite it.
        /// </summary>
        [DispId(0x6003000C)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Currency)]
        decimal BalanceCum([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string Periode, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccountG, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccountG, [In()] [Out()] [Optional()] ref byte Typeofbal);
        
        /// <summary>
        /// Takes the same leading parameters as BalanceCum, then inserts a second plan and account
        /// range, with Typeofbal still last.
        /// </summary>
        [DispId(0x6003000D)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Currency)]
        decimal BalancePerEx([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string Periode, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccountG, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccountG, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna2, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount2, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount2, [In()] [Out()] [Optional()] ref byte Typeofbal);
        
        /// <summary>
        /// Returns nothing, and the section is a 16-bit short while the range and category are
        /// optional ref BSTRs.
        /// </summary>
        [DispId(0x6003000F)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExportListeOfAnalyticalPlan([In()] short SectionAna, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string Category);
        
        /// <summary>
        /// Matches ExportListeOfAnalyticalPlan except for the trailing docname argument.
        /// </summary>
        [DispId(0x60030013)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExportListeOfAnalyticalPlan2([In()] short SectionAna, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string Category, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string docname);
        
        /// <summary>
        /// This is a method with its own dispatch id, separate from the PeriodRange property, and
        /// it takes its BSTR by value and returns nothing.
        /// </summary>
        [DispId(0x60030016)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void NotPeriodRange([In()] [MarshalAs(UnmanagedType.BStr)] string vNewValue);
        
        /// <summary>
        /// Takes the same parameters as BalancePerEx, but Typeofbal sits seventh, before the second
        /// plan group. Positional calls copied between the two methods therefore misalign, and
        /// named arguments avoid this.
        /// </summary>
        [DispId(0x60030019)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Currency)]
        decimal BalanceCum2([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string Periode, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccountG, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccountG, [In()] [Out()] [Optional()] ref byte Typeofbal, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string PlanAna2, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string StartAccount2, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string EndAccount2);
    }
}
