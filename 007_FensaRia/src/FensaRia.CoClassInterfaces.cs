/*
 * Declares the COM interfaces through which .NET code reaches the objects of a registered type
 * library: company lists, accounts and fields, book years and periods, import results, options,
 * parameters, SQL and user-table objects, and the main API object. An interface carrying a CoClass
 * attribute can be written as new Interface(), which C# turns into creating the named class; the
 * others are only reached through members of other objects, such as Import.Warnings or
 * Param.BookYears. Interfaces marked InterfaceIsIDispatch are called late-bound by DispId.
 * TypeSolution names the resolution values that are set on an import error.
 */
namespace FensaRia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    // The coclass interfaces of the type library (each on the default interface of its coclass,
    // as tlbimp names them) and the interfaces this copy lacks, with the members the callers use.
    // On Windows they bind to the registered COM server; in process the engine is SolnoMex (020).

    [ComImport, Guid("3A0FA540-BD6B-4853-86C4-9E743CE70CA5"), CoClass(typeof(DossierNameClass))]
    public interface DossierName : _DossierName { }

    /// <summary>
    /// new Dossiers() creates a DossiersClass through the CoClass attribute. Count is a short, so
    /// it can report at most 32767 companies.
    /// </summary>
    [ComImport, Guid("A111BDF0-F3BB-4AF7-8DD9-8246ED71139A"), CoClass(typeof(DossiersClass))]
    public interface Dossiers : _Dossiers
    {
        /// <summary>
        /// The DispId sits on both the property and its getter. A late-bound call finds the member
        /// by this number, so it must match the server's type library.
        /// </summary>
        [DispId(0x68030001)]
        short Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] get; }
    }

    /// <summary>One company of the list: short name, name and folder.</summary>
    [ComImport, Guid("4E1C6B1A-0F3E-4C38-9A55-2C7E1B5D8F01"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Dossier
    {
        /// <summary>
        /// Every string getter here is marshaled from a COM BSTR into a .NET string, so callers get
        /// ordinary managed strings.
        /// </summary>
        [DispId(0x68030000)]
        string ShortName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030001)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030002)]
        string Path { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// Without a CoClass attribute, new Comptes() doesn't compile; an instance has to come from
    /// another object of the library.
    /// </summary>
    [ComImport, Guid("69FCE361-532E-4BBA-9067-0377F4D4E281")]
    public interface Comptes : _Comptes
    {
        /// <summary>
        /// Returns the account field collection as a COM interface pointer, typed as the Fields
        /// interface declared below.
        /// </summary>
        [DispId(0x40030000)]
        Fields Fields { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030000)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("AC59215A-A103-49F7-84C9-5213D4977B8F")]
    public interface Compte : _Compte { }

    /// <summary>
    /// Can be created with new, but the errors of an import are read through Import.FatalErrors.
    /// </summary>
    [ComImport, Guid("D57C307D-1F12-4EF7-9EB0-E1D7DE718BD6"), CoClass(typeof(FatalErrorsClass))]
    public interface FatalErrors : _FatalErrors { }

    /// <summary>A fatal error of the last import test: its code and parameter.</summary>
    [ComImport, Guid("7B2F0C55-3E0A-4F61-8D2B-6A1C9E4F2B02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FatalError
    {
        [DispId(0x68030000)]
        string Code { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030001)]
        string Param { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// The error codes of an import are read through Import.ErrorCodes; each entry is an ErrorCode.
    /// </summary>
    [ComImport, Guid("C5DB9EF2-02CB-4C0D-9268-44CE8C3C1441"), CoClass(typeof(ErrorCodesClass))]
    public interface ErrorCodes : _ErrorCodes { }

    /// <summary>An import error code: its text and the resolution chosen for it.</summary>
    [ComImport, Guid("2D6E8A40-5B7C-4E19-9F3A-0C4B7D2E6A03"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ErrorCode
    {
        [DispId(0x68030000)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The property is set-only and takes a TypeSolution. Reading back goes through
        /// GetResolution, which returns an int, so compare it against the enum cast to int, for
        /// example (int)TypeSolution.wbIgnore, which is 4.
        /// </summary>
        [DispId(0x68030001)]
        TypeSolution SetResolution { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)]
        int GetResolution();
        /// <summary>
        /// Read as plain text. Its format is whatever the server returns; nothing here parses it.
        /// </summary>
        [DispId(0x68030003)]
        string AllowableActions { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030003)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, Guid("A0D469CB-2A86-44D7-8106-796CAD730A95"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Warnings
    {
        /// <summary>
        /// Count is an int here, while Dossiers, BookYears, Fields and Periods count with a short.
        /// </summary>
        [DispId(0x68030000)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] get; }
        /// <summary>
        /// Takes an int position named Range and returns one Warning through a COM interface
        /// pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030001)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Warning Item([In] int Range);
    }

    /// <summary>A warning of the last import test: its code and parameter.</summary>
    [ComImport, Guid("9A4C2E71-6D3B-4B8F-A1E0-5F2C8D3B7E04"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Warning
    {
        [DispId(0x68030000)]
        string Code { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030001)]
        string Param { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// On Warning, GetResolution is a read-only property, but on ErrorCode it is a method.
        /// Callers must write warning.GetResolution but errorCode.GetResolution().
        /// </summary>
        [DispId(0x68030002)]
        int GetResolution { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] get; }
    }

    /// <summary>
    /// No CoClass attribute; the book years of a company come from Param.BookYears.
    /// </summary>
    [ComImport, Guid("572FF118-5B4D-41AE-AC0C-39EE9B84D67A")]
    public interface BookYears : _BookYears
    {
        [DispId(0x68030001)]
        short Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] get; }
    }

    /// <summary>A book year: its names and periods.</summary>
    [ComImport, Guid("6F3B9D22-8C4E-4A7D-B5F1-2E9A0C6D4F05"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface BookYear
    {
        [DispId(0x68030000)]
        string ShortName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030001)]
        string LongName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Each book year carries its own Periods collection; the Count and Name members of that
        /// collection and its items are declared below.
        /// </summary>
        [DispId(0x68030002)]
        Periods Periods { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Name and Caption are both read-only. A Field created with new has whatever values the
    /// FieldClass server gives it.
    /// </summary>
    [ComImport, Guid("02C99414-8A31-40AD-939B-243377B6F0ED"), CoClass(typeof(FieldClass))]
    public interface Field : _Field
    {
        [DispId(0x68030000)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030001)]
        string Caption { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, Guid("68F66EF8-B2EE-4E33-81DB-61282C877D79"), CoClass(typeof(FieldsClass))]
    public interface Fields : _Fields
    {
        [DispId(0x68030000)]
        short Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] get; }
    }

    /// <summary>
    /// No CoClass attribute; this collection has to come from another object of the library.
    /// </summary>
    [ComImport, Guid("F69D86DF-75F1-415D-A33B-386AB6E65EF9")]
    public interface Analytiques : _Analytiques { }

    /// <summary>One analytical section.</summary>
    [ComImport, Guid("1C8E5F33-9A2D-4E6B-8C70-3D5B1A9E7F06"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface AnaLytique { }

    /// <summary>
    /// new Import() creates an ImportClass. Its three getters below return the error codes,
    /// warnings and fatal errors as interface pointers.
    /// </summary>
    [ComImport, Guid("069CCD5D-A337-4E34-9E51-8EC49D42A646"), CoClass(typeof(ImportClass))]
    public interface Import : _Import
    {
        [DispId(0x40030000)]
        ErrorCodes ErrorCodes { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030000)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x40030001)]
        Warnings Warnings { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030001)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x40030002)]
        FatalErrors FatalErrors { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030002)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("B4367929-275C-4A77-B306-FD08B1C760EB"), CoClass(typeof(OptionsClass))]
    public interface Options : _Options
    {
        /// <summary>
        /// Lang is readable and writable. The setter passes the string in as a BSTR and the getter
        /// returns one.
        /// </summary>
        [DispId(0x68030000)]
        string Lang { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    /// <summary>
    /// Param carries the company's short name, path and current book year number, plus named
    /// parameters read through its indexer.
    /// </summary>
    [ComImport, Guid("4D934226-A202-4A64-9578-B96F1038C2A3"), CoClass(typeof(ParamClass))]
    public interface Param : _Param
    {
        [DispId(0x40030000)]
        BookYears BookYears { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030000)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030005)]
        string ShortName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030005)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030004)]
        string PathName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// CurrentBookYearNumber is a short, like the collection counts of BookYears and Periods.
        /// </summary>
        [DispId(0x68030002)]
        short CurrentBookYearNumber { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] get; }
        /// <summary>A company parameter by name (the indexed property value of _Param).</summary>
        [IndexerName("value"), DispId(0x68030000)]
        string this[[In, MarshalAs(UnmanagedType.BStr)] string ParamName] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, Guid("099C39AF-17B0-4ECC-936C-4D47CE2BF8CA"), CoClass(typeof(PeriodClass))]
    public interface Period : _Period
    {
        [DispId(0x68030000)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, Guid("864D25BA-A31D-4E28-A41E-334834CB8D50"), CoClass(typeof(PeriodsClass))]
    public interface Periods : _Periods
    {
        /// <summary>
        /// Count is a short; Period items give only their Name here.
        /// </summary>
        [DispId(0x68030000)]
        short Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] get; }
    }

    [ComImport, Guid("A5FBA90C-E3E6-4065-835F-9E7FAFCB0151"), CoClass(typeof(SocAnalyticalParamClass))]
    public interface SocAnalyticalParam : _SocAnalyticalParam
    {
        /// <summary>
        /// IsInstalled is a method call, not a property, and returns a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030005)]
        bool IsInstalled();
    }

    [ComImport, Guid("9FE88D0B-23E1-4F60-A3DE-A013950EE1A7"), CoClass(typeof(SqlClassClass))]
    public interface SqlClass : _SqlClass { }

    /// <summary>The event source of SqlClass (no event is used by the callers).</summary>
    [ComVisible(false)]
    public interface __SqlClass_Event { }

    [ComImport, Guid("3C578363-4969-430C-A62C-8E0275A69F8B"), CoClass(typeof(SqlErrorClass))]
    public interface SqlError : _SqlError { }

    [ComImport, Guid("61194574-8FCA-4482-80B0-76FA0CC1E5B8"), CoClass(typeof(TableUserClass))]
    public interface TableUser : _TableUser { }

    [ComImport, Guid("B537B733-0707-4ABD-8EFF-4356012F4150"), CoClass(typeof(TablesUserClass))]
    public interface TablesUser : _TablesUser { }

    /// <summary>The user tables of the company.</summary>
    [ComImport, Guid("5D2A7C44-B31E-4F08-9E6D-7A4C0B8E2F07"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Tables { }

    [ComImport, Guid("1A03E82B-F4C5-42D5-A851-8DA1DCF90CF8")]
    public interface _Transaction { }

    /// <summary>
    /// Transaction can be created with new through TransactionClass. _Transaction declares no
    /// members here.
    /// </summary>
    [ComImport, Guid("1A03E82B-F4C5-42D5-A851-8DA1DCF90CF8"), CoClass(typeof(TransactionClass))]
    public interface Transaction : _Transaction { }

    /// <summary>The transactions of the company by account type.</summary>
    [ComImport, Guid("8E6B1D55-C42F-4A19-8F7E-9B3D2C0A4E08"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Transactions { }

    /// <summary>The saved-query helpers.</summary>
    [ComImport, Guid("3F9C2B66-D53A-4B2A-9081-AC4E3D1B5F09"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface WbApiUtilities { }

    /// <summary>The main object of the API (default interface ObdalinObject___v2).</summary>
    [ComImport, Guid("244E22CB-475F-441B-89F0-49946BEA3538")]
    public interface ObdalinObject : ObdalinObject___v2
    {
        /// <summary>
        /// Read-only flag on the main object. Its meaning comes from the server.
        /// </summary>
        [DispId(0x68030023)]
        bool FolderSQL { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030023)] get; }
    }

    /// <summary>How an import error is resolved (the digits of an error's allowed-resolution list).</summary>
    [Guid("5E7A3C19-2B4D-4F6E-8A1C-9D0B3E5F7A10")]
    public enum TypeSolution : int
    {
        /// <summary>
        /// 0 is the default value of an int-backed enum, so a TypeSolution field that was never set
        /// reads as wbToResolve.
        /// </summary>
        wbToResolve = 0,
        wbAccept = 1,
        wbReplace = 2,
        wbBlankRecord = 3,
        wbIgnore = 4,
        WbDontCopy = 5,
        wbEraseAll = 6,
        wbInformation = 7,
    }
}
