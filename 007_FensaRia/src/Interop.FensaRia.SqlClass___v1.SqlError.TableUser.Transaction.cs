/*
 * Declares the managed bindings to a COM component: SqlClass___v1 covers query execution, filters,
 * query registration and record moves, and the classes and interfaces after it cover record field
 * reads, exports and balance or turnover calls. No member has a managed body. Each is an extern
 * InternalCall that the runtime sends to the COM object behind the reference, found by the type's
 * Guid and, for late-bound calls, by the member's DispId. Strings cross as BSTR, object arguments
 * and results as VARIANT, and the decimal results as COM CURRENCY. Managed code keeps no state, so
 * anything a call sets lives in the COM object.
 */
namespace FensaRia
{
   using System;
   using System.Runtime.InteropServices;
   using System.Reflection;
   using System.Runtime.CompilerServices;
   
   
   /// <summary>
   /// The runtime asks the COM object for this Guid when a reference is cast to SqlClass___v1, so
   /// if the object does not answer to it the cast throws InvalidCastException. FHidden only hides
   /// the interface from type browsers.
   /// </summary>
   [Guid("33314AF5-FA6E-46EE-9E7A-7B7FA01CEA59")]
   [ComImport()]
   [TypeLibType(TypeLibTypeFlags.FHidden)]
   public interface SqlClass___v1
   {
       /// <summary>
       /// Error is the only property here with both a getter and a setter, and both accessors share
       /// one DispId, so late-bound get and put reach the same member; the value crosses as a COM
       /// interface pointer.
       /// </summary>
       [DispId(1073938445)]
       SqlError Error
       {
           [return: MarshalAs(UnmanagedType.Interface)]
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1073938445)]
           get;
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1073938445)]
           [param: In()]
           [param: MarshalAs(UnmanagedType.Interface)]
           set;
       }

       /// <summary>
       /// OutputFileFormat, OutputFileName and OutputFileMode have setters only, so managed code
       /// can write them but cannot read back what was set.
       /// </summary>
       [DispId(1745027078)]
       FileType OutputFileFormat
       {
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027078)]
           [param: In()]
           set;
       }

       [DispId(1745027077)]
       string OutputFileName
       {
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027077)]
           [param: In()]
           [param: MarshalAs(UnmanagedType.BStr)]
           set;
       }

       [DispId(1745027076)]
       Mode OutputFileMode
       {
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027076)]
           [param: In()]
           set;
       }

       /// <summary>
       /// Despite its name this is a read-only property, so it is read as GetExecutionTime without
       /// parentheses.
       /// </summary>
       [DispId(1745027075)]
       double GetExecutionTime
       {
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027075)]
           get;
       }

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809352)]
       void Initialize();

       /// <summary>
       /// The VARIANT result arrives as object, so callers must check its runtime type. Because of
       /// Optional and DefaultParameterValue, a caller may leave out WithCallBack and false is
       /// passed. If a variable is passed, In/Out by ref lets the COM side overwrite it.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809353)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object WbSqlFunction([In()] [MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In()] [Out()] [Optional()] [DefaultParameterValue(false)] ref bool WithCallBack);

       /// <summary>
       /// Takes the same arguments as WbSqlFunction, but returns a 16-bit integer instead of a
       /// VARIANT.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809354)]
       short ExecuteSqlQuery([In()] [MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In()] [Out()] [Optional()] [DefaultParameterValue(false)] ref bool WithCallBack);

       /// <summary>
       /// FHidden keeps this out of type browsers, but the method can still be called.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809355)]
       [TypeLibFunc(TypeLibFuncFlags.FHidden)]
       bool WanTotCallBack();

       /// <summary>
       /// SqlStatement is marshalled as a VARIANT, so any boxed value compiles here; the COM side
       /// decides which types it accepts.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809360)]
       bool ValidateQueryStatement([In()] [MarshalAs(UnmanagedType.Struct)] object SqlStatement);

       [DispId(1745027074)]
       int LastQueryRecCount
       {
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027074)]
           get;
       }

       /// <summary>
       /// Here docname is Optional with no DefaultParameterValue, while ExecuteSqlQuery2 sends an
       /// empty string when docname is left out.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809364)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object WbSqlFunction2([In()] [MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In()] [Out()] [Optional()] [DefaultParameterValue(false)] ref bool WithCallBack, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string docname);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809365)]
       short ExecuteSqlQuery2([In()] [MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In()] [Out()] [Optional()] [DefaultParameterValue(false)] ref bool WithCallBack, [In()] [Out()] [Optional()] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string docname);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809369)]
       short SetFilter([In()] [MarshalAs(UnmanagedType.BStr)] string tableName, [In()] [MarshalAs(UnmanagedType.BStr)] string condition);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809370)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object ClearCurrentFilter();

       /// <summary>
       /// The first eight arguments go in only. nFormNum is an optional in/out VARIANT, and when it
       /// is left out C# passes Type.Missing, which COM receives as the usual missing-parameter
       /// VARIANT.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809397)]
       int AddQuery([In()] [MarshalAs(UnmanagedType.BStr)] string AliasName, [In()] [MarshalAs(UnmanagedType.BStr)] string QueryName, [In()] [MarshalAs(UnmanagedType.BStr)] string QueryIndexName, [In()] [MarshalAs(UnmanagedType.BStr)] string QueryFilterExpr, [In()] int QueryRecNum, [In()] [MarshalAs(UnmanagedType.BStr)] string QueryBegScope, [In()] [MarshalAs(UnmanagedType.BStr)] string QueryEndScope, [In()] [MarshalAs(UnmanagedType.BStr)] string QueryComment, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object nFormNum);

       /// <summary>
       /// MoveTop and MoveNext return their result as a VARIANT.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809398)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object MoveTop();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809399)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object MoveNext();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809400)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object ActivateQuery([In()] [MarshalAs(UnmanagedType.BStr)] string AliasName, [In()] [MarshalAs(UnmanagedType.BStr)] string QueryName);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809401)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object GetFieldValue([In()] [MarshalAs(UnmanagedType.BStr)] string FieldName);

       /// <summary>
       /// Recno is a 32-bit int. AliasName is an optional in/out BSTR, so a passed variable may
       /// come back changed.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809402)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object MoveAbsolutePos([In()] int Recno, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string AliasName);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809403)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object CloseAlias([In()] [MarshalAs(UnmanagedType.BStr)] string AliasName);

       /// <summary>
       /// Like MoveAbsolutePos, this takes AliasName as an optional in/out string.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809404)]
       int GetRecNo([In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string AliasName);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809405)]
       short GetSQLCountForQuery([In()] [MarshalAs(UnmanagedType.BStr)] string QueryStatement, [In()] [Out()] [Optional()] [DefaultParameterValue(false)] ref bool WithCallBack);
   }
   
   /// <summary>
   /// ClassInterfaceType.None means no class interface is generated, so COM callers reach this
   /// class only through the interfaces it lists. ComImport makes new SqlErrorClass() ask COM to
   /// create the object, with this Guid as the class identifier.
   /// </summary>
   [Guid("E67D7428-EECE-4624-9CA3-D9B5F985789A")]
   [ClassInterface(ClassInterfaceType.None)]
   [ComImport()]
   public class SqlErrorClass : _SqlError, SqlError
   {
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809345)]
       public virtual extern void Clear();
   }
   
   /// <summary>
   /// Values cross COM as a plain int. Every member has an explicit number, so reordering the lines
   /// changes nothing, but editing a number changes what the COM side receives; for example, wbMEMO
   /// sends 8.
   /// </summary>
   [Guid("420EDCD6-7358-4AB7-8146-7B35FE6238A8")]
   public enum TableQuery : int
   {
       wbCSF = 0,
       wbACF = 1,
       wbACT = 2,
       wbEXPCSF = 3,
       wbEXPACF = 4,
       wbEXPDBK = 5,
       wbEXPMEMO = 6,
       wbEXPVAT = 7,
       wbMEMO = 8,
       wbEXPACT = 9,
       wbDBK = 10,
       wbCODEVAT = 11,
   }
   
   /// <summary>
   /// FCanCreate marks the class as creatable. new TableUserClass() creates the COM object through
   /// its Guid, and throws COMException if that class is not registered on the machine.
   /// </summary>
   [TypeLibType(TypeLibTypeFlags.FCanCreate)]
   [Guid("C2C9C138-51C3-4BB4-9F43-4C5006B23644")]
   [ClassInterface(ClassInterfaceType.None)]
   [ComImport()]
   public class TableUserClass : _TableUser, TableUser
   {
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809349)]
       public virtual extern void ExportXL();

       /// <summary>
       /// Same DispId and signature as ExportXL2 on TableUser___v0, so late-bound calls through
       /// either reach the same member; docname goes in only.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809352)]
       public virtual extern void ExportXL2([In()] [MarshalAs(UnmanagedType.BStr)] string docname);
   }
   
   /// <summary>
   /// Number (BSTR) and SortOrder (short) are read-only here.
   /// </summary>
   [Guid("4698EA32-916E-4586-ACAC-061E0353B0D3")]
   [ComImport()]
   [TypeLibType(TypeLibTypeFlags.FHidden)]
   public interface TableUser___v0
   {
       [DispId(1745027074)]
       string Number
       {
           [return: MarshalAs(UnmanagedType.BStr)]
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027074)]
           get;
       }

       [DispId(1745027073)]
       short SortOrder
       {
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027073)]
           get;
       }

       /// <summary>
       /// IndexerName exposes this indexer as fieldvalue to languages that see named properties. In
       /// C# it is read as obj["name"] and has no setter, and the result is a VARIANT.
       /// </summary>
       [IndexerName("fieldvalue")]
       [DispId(1745027072)]
       object this[[In()] [MarshalAs(UnmanagedType.BStr)] string FieldNameorNum]
       {
           [return: MarshalAs(UnmanagedType.Struct)]
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027072)]
           get;
       }

       /// <summary>
       /// These use the same DispIds as the matching methods on TableUserClass.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809349)]
       void ExportXL();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809352)]
       void ExportXL2([In()] [MarshalAs(UnmanagedType.BStr)] string docname);
   }
   
   /// <summary>
   /// DispId 0 on Item is the standard default-member id. Together with DefaultMember("Item"),
   /// late-bound callers can write tables("x") to call Item, while C# must call Item explicitly.
   /// </summary>
   [TypeLibType(TypeLibTypeFlags.FCanCreate)]
   [ComConversionLoss()]
   [Guid("215B53FC-49C1-49E3-B4DF-F1E0A652CB3E")]
   [ClassInterface(ClassInterfaceType.None)]
   [ComImport()]
   [DefaultMember("Item")]
   public class TablesUserClass : _TablesUser, TablesUser
   {
       /// <summary>
       /// Returns a TableUser interface pointer for the given Range string.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(0)]
       [TypeLibFunc(TypeLibFuncFlags.FHidden)]
       [return: MarshalAs(UnmanagedType.Interface)]
       public virtual extern TableUser Item([In()] [MarshalAs(UnmanagedType.BStr)] string Range);
   }
   
   /// <summary>
   /// The methods below carry the same DispIds as their counterparts on Transaction___v0.
   /// </summary>
   [TypeLibType(TypeLibTypeFlags.FCanCreate)]
   [Guid("DCCB2DE6-FA2A-430D-A79D-F79B258FF15A")]
   [ClassInterface(ClassInterfaceType.None)]
   [ComImport()]
   public class TransactionClass : _Transaction, Transaction
   {
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809350)]
       public virtual extern void InitializeCancel();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809351)]
       public virtual extern void CancelOperation();

       /// <summary>
       /// ObjCallBack is marshalled as IDispatch, so the object passed must expose IDispatch to
       /// COM. Because it is an in/out ref, the callee may replace the caller's reference.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809352)]
       public virtual extern void InitializeCallBack([In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object ObjCallBack);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809353)]
       public virtual extern void ExportXL();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809355)]
       public virtual extern void ExportExcelWithReport();

       /// <summary>
       /// In FastBalance, Balance and BalanceCur, a left-out Total is sent as an empty string. A
       /// passed variable may be overwritten on return.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809358)]
       [return: MarshalAs(UnmanagedType.Struct)]
       public virtual extern object FastBalance([In()] [Out()] [Optional()] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string Total);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809359)]
       [return: MarshalAs(UnmanagedType.Struct)]
       public virtual extern object Balance([In()] [Out()] [Optional()] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string Total);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809360)]
       [return: MarshalAs(UnmanagedType.Struct)]
       public virtual extern object Turnover();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809361)]
       [return: MarshalAs(UnmanagedType.Struct)]
       public virtual extern object TurnoverAcc();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809365)]
       [return: MarshalAs(UnmanagedType.Struct)]
       public virtual extern object BalanceCur([In()] [Out()] [Optional()] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string Total);

       /// <summary>
       /// COM CURRENCY is a 64-bit integer scaled by 10000. For example, a stored 1234567 arrives
       /// as 123.4567m, and decimal keeps all four fractional digits exactly.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809366)]
       [return: MarshalAs(UnmanagedType.Currency)]
       public virtual extern decimal CliFouBalCur();

       /// <summary>
       /// ExportXL2 and ExportExcelWithReport2 take docname as input only, so the caller's string
       /// is never changed.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809371)]
       public virtual extern void ExportXL2([In()] [MarshalAs(UnmanagedType.BStr)] string docname);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809373)]
       public virtual extern void ExportExcelWithReport2([In()] [MarshalAs(UnmanagedType.BStr)] string docname);
   }
   
   /// <summary>
   /// Holds the same methods as TransactionClass with the same DispIds, and adds the read-only
   /// ListCount and the fieldvalue indexer.
   /// </summary>
   [Guid("1A03E82B-F4C5-42D5-A851-8DA1DCF90CF8")]
   [ComImport()]
   [TypeLibType(TypeLibTypeFlags.FHidden)]
   public interface Transaction___v0
   {
       [DispId(1745027074)]
       int ListCount
       {
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027074)]
           get;
       }

       /// <summary>
       /// The indexer has a getter only, takes the field as a BSTR and returns a VARIANT, matching
       /// TableUser___v0.
       /// </summary>
       [IndexerName("fieldvalue")]
       [DispId(1745027073)]
       object this[[In()] [MarshalAs(UnmanagedType.BStr)] string FieldNameorNum]
       {
           [return: MarshalAs(UnmanagedType.Struct)]
           [MethodImpl(MethodImplOptions.InternalCall)]
           [DispId(1745027073)]
           get;
       }

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809350)]
       void InitializeCancel();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809351)]
       void CancelOperation();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809352)]
       void InitializeCallBack([In()] [Out()] [MarshalAs(UnmanagedType.IDispatch)] ref object ObjCallBack);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809353)]
       void ExportXL();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809355)]
       void ExportExcelWithReport();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809358)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object FastBalance([In()] [Out()] [Optional()] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string Total);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809359)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object Balance([In()] [Out()] [Optional()] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string Total);

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809360)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object Turnover();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809361)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object TurnoverAcc();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809365)]
       [return: MarshalAs(UnmanagedType.Struct)]
       object BalanceCur([In()] [Out()] [Optional()] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string Total);

       /// <summary>
       /// Marshalled as CURRENCY, like the same method on TransactionClass.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809366)]
       [return: MarshalAs(UnmanagedType.Currency)]
       decimal CliFouBalCur();

       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809371)]
       void ExportXL2([In()] [MarshalAs(UnmanagedType.BStr)] string docname);

       /// <summary>
       /// docname is sent as a BSTR, in only.
       /// </summary>
       [MethodImpl(MethodImplOptions.InternalCall)]
       [DispId(1610809373)]
       void ExportExcelWithReport2([In()] [MarshalAs(UnmanagedType.BStr)] string docname);
   }
}
