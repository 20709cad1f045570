/*
 * Declares managed bindings to two creatable COM classes and one hidden COM interface, so .NET
 * code can create and call a native SQL query component and a section-parameter component.
 * Constructing either class with new activates the registered COM class identified by its GUID,
 * and every member call then crosses into native code. Strings travel as BSTRs and object values
 * as VARIANTs. SqlClassClass covers query execution, filtering, alias-based record navigation and
 * field reads, and can raise events through its source interface. SqlClass___v0 repeats the
 * SqlClass methods under the same dispatch ids and adds error, output-file, timing and
 * record-count properties.
 */
namespace FensaRia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// ComImport with this Guid makes new SocAnalyticalParamClass() activate the registered COM
    /// class through the runtime. ClassInterface None means no class interface is produced, so
    /// callers reach the members through _SocAnalyticalParam or SocAnalyticalParam.
    /// </summary>
    [ComImport, Guid("209411EA-5621-42FA-A99E-BCE0A06E0642"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class SocAnalyticalParamClass : _SocAnalyticalParam, SocAnalyticalParam
    {
        /// <summary>
        /// This is an explicit interface implementation, so IsInstalled can be read only after
        /// casting the instance to SocAnalyticalParam, not through a SocAnalyticalParamClass
        /// reference.
        /// </summary>
        extern bool SocAnalyticalParam.IsInstalled { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// The DispId values must match the ones the COM server publishes, because late-bound
        /// IDispatch calls resolve members by these numbers; changing one sends the call to another
        /// member or makes it fail. sectionnum is a 16-bit short, and the BSTR result arrives as a
        /// managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030001)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public extern virtual string SectionName([In] short sectionnum);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public extern virtual string SectionType([In] short sectionnum);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030003)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public extern virtual string SectionLength([In] short sectionnum);
        /// <summary>
        /// The count is a short, the same type that SectionName, SectionType and SectionLength take
        /// as their index, so both stay within the Int16 range.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030004)]
        public extern virtual short SectionsCount();
    }

    /// <summary>
    /// ComSourceInterfaces names the COM event interface in the attribute's null-terminated list
    /// format. Together with __SqlClass_Event, it lets managed handlers subscribe to events the
    /// server raises.
    /// </summary>
    [ComImport, Guid("CEA217D2-2E26-4E20-A7E4-094A55E3C421"), 
     ComSourceInterfaces("FensaRia.__SqlClass\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class SqlClassClass : _SqlClass, SqlClass, __SqlClass_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030008)]
        public extern virtual void Initialize();
        /// <summary>
        /// WithCallBack is an in-out ref parameter, so the server may write back to the caller's
        /// variable. Because it is Optional with a default of false, callers can leave it out and
        /// false is sent. The VARIANT result is unwrapped into whatever managed type it holds, so
        /// callers must check its runtime type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object WbSqlFunction([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000a)]
        public extern virtual short ExecuteSqlQuery([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack);

        /// <summary>
        /// FHidden only hides this method from type library browsers; managed code can still call
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public extern virtual bool WanTotCallBack();

        /// <summary>
        /// SqlStatement is marshalled as a VARIANT, so any value that converts to one can be
        /// passed, not only a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030010)]
        public extern virtual bool ValidateQueryStatement([In, MarshalAs(UnmanagedType.Struct)] object SqlStatement);
        /// <summary>
        /// docname is Optional here with no declared default, unlike the same parameter on
        /// ExecuteSqlQuery2, which sends an empty string when it is omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030014)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object WbSqlFunction2([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string docname);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030015)]
        public extern virtual short ExecuteSqlQuery2([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack, [In, Out, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] ref string docname);
        /// <summary>
        /// Both arguments go to the server as BSTRs, and the short result is the server's return
        /// value, passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030019)]
        public extern virtual short SetFilter([In, MarshalAs(UnmanagedType.BStr)] string tableName, [In, MarshalAs(UnmanagedType.BStr)] string condition);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001a)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object ClearCurrentFilter();

        /// <summary>
        /// The eight leading arguments are required. nFormNum is an optional in-out VARIANT; when
        /// it is omitted, C# passes Type.Missing for it rather than null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030035)]
        public extern virtual int AddQuery([In, MarshalAs(UnmanagedType.BStr)] string AliasName, [In, MarshalAs(UnmanagedType.BStr)] string QueryName, [In, MarshalAs(UnmanagedType.BStr)] string QueryIndexName, [In, MarshalAs(UnmanagedType.BStr)] string QueryFilterExpr, [In] int QueryRecNum, [In, MarshalAs(UnmanagedType.BStr)] string QueryBegScope, [In, MarshalAs(UnmanagedType.BStr)] string QueryEndScope, [In, MarshalAs(UnmanagedType.BStr)] string QueryComment, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object nFormNum);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030036)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object MoveTop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030037)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object MoveNext();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030038)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object ActivateQuery([In, MarshalAs(UnmanagedType.BStr)] string AliasName, [In, MarshalAs(UnmanagedType.BStr)] string QueryName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030039)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object GetFieldValue([In, MarshalAs(UnmanagedType.BStr)] string FieldName);
        /// <summary>
        /// Recno is a 32-bit int, the same type GetRecNo returns, so a position read there fits
        /// here without conversion. AliasName is optional and in-out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003a)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object MoveAbsolutePos([In] int Recno, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string AliasName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003b)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object CloseAlias([In, MarshalAs(UnmanagedType.BStr)] string AliasName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003c)]
        public extern virtual int GetRecNo([In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string AliasName);
        /// <summary>
        /// The count comes back as a short, so unlike GetRecNo's int it is limited to the Int16
        /// range.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003d)]
        public extern virtual short GetSQLCountForQuery([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack);
    }

    /// <summary>
    /// This hidden interface repeats the SqlClass methods under the same DispIds and adds
    /// properties. It has no InterfaceType attribute, so it is treated as dual, and member
    /// declaration order defines its vtable slots. Reordering, inserting or removing a member
    /// shifts every later slot and sends early-bound calls to the wrong native entry.
    /// </summary>
    [ComImport, Guid("DD4EEC66-9249-4085-BCC9-4DE6173E0B9C"), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface SqlClass___v0
    {
        /// <summary>
        /// Error is the only property here with both a getter and a setter, and its value is
        /// marshalled as a COM interface pointer.
        /// </summary>
        [DispId(0x4003000d)]
        SqlError Error { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000d)][return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4003000d)][param: In, MarshalAs(UnmanagedType.Interface)] set; }
        /// <summary>
        /// OutputFileFormat, OutputFileName and OutputFileMode declare only setters, so managed
        /// code can assign them but cannot read them back through this interface.
        /// </summary>
        [DispId(0x68030006)]
        FileType OutputFileFormat { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030006)][param: In] set; }
        [DispId(0x68030005)]
        string OutputFileName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030005)][param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x68030004)]
        Mode OutputFileMode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)][param: In] set; }
        /// <summary>
        /// Despite its Get prefix, GetExecutionTime is a read-only double property, not a method,
        /// so it is read without parentheses.
        /// </summary>
        [DispId(0x68030003)]
        double GetExecutionTime { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030003)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030008)]
        void Initialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object WbSqlFunction([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000a)]
        short ExecuteSqlQuery([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        bool WanTotCallBack();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030010)]
        bool ValidateQueryStatement([In, MarshalAs(UnmanagedType.Struct)] object SqlStatement);
        /// <summary>
        /// LastQueryRecCount is read-only and sits between ValidateQueryStatement and
        /// WbSqlFunction2. Under the dual-interface layout that position is part of the slot order,
        /// so it must stay there.
        /// </summary>
        [DispId(0x68030002)]
        int LastQueryRecCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030014)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object WbSqlFunction2([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string docname);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030015)]
        short ExecuteSqlQuery2([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack, [In, Out, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] ref string docname);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030019)]
        short SetFilter([In, MarshalAs(UnmanagedType.BStr)] string tableName, [In, MarshalAs(UnmanagedType.BStr)] string condition);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001a)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ClearCurrentFilter();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030035)]
        int AddQuery([In, MarshalAs(UnmanagedType.BStr)] string AliasName, [In, MarshalAs(UnmanagedType.BStr)] string QueryName, [In, MarshalAs(UnmanagedType.BStr)] string QueryIndexName, [In, MarshalAs(UnmanagedType.BStr)] string QueryFilterExpr, [In] int QueryRecNum, [In, MarshalAs(UnmanagedType.BStr)] string QueryBegScope, [In, MarshalAs(UnmanagedType.BStr)] string QueryEndScope, [In, MarshalAs(UnmanagedType.BStr)] string QueryComment, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object nFormNum);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030036)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object MoveTop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030037)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object MoveNext();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030038)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ActivateQuery([In, MarshalAs(UnmanagedType.BStr)] string AliasName, [In, MarshalAs(UnmanagedType.BStr)] string QueryName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030039)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetFieldValue([In, MarshalAs(UnmanagedType.BStr)] string FieldName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003a)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object MoveAbsolutePos([In] int Recno, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string AliasName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003b)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object CloseAlias([In, MarshalAs(UnmanagedType.BStr)] string AliasName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003c)]
        int GetRecNo([In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string AliasName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003d)]
        short GetSQLCountForQuery([In, MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In, Out, Optional, DefaultParameterValue(false)] ref bool WithCallBack);
    }
}
