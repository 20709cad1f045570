namespace FensaRia
{
    using System.Runtime.InteropServices;

    // The coclass interfaces of the type library, as tlbimp writes them: the default interface under
    // the coclass name, with that interface's id and no members of their own (their members stay
    // on the interface that holds them, so early-bound calls keep its slots).

    [ComImport, Guid("3A0FA540-BD6B-4853-86C4-9E743CE70CA5"), CoClass(typeof(DossierNameClass))]
    public interface DossierName : _DossierName { }

    /// <summary>Customers, suppliers or accounts: Comptes___v0 is the copy that holds Fields.</summary>
    [ComImport, Guid("46326803-3FB9-475B-9398-78D0CED4797B")]
    public interface Comptes : Comptes___v0 { }

    [ComImport, Guid("AC59215A-A103-49F7-84C9-5213D4977B8F")]
    public interface Compte : _Compte { }

    [ComImport, Guid("D57C307D-1F12-4EF7-9EB0-E1D7DE718BD6"), CoClass(typeof(FatalErrorsClass))]
    public interface FatalErrors : _FatalErrors { }

    [ComImport, Guid("C5DB9EF2-02CB-4C0D-9268-44CE8C3C1441"), CoClass(typeof(ErrorCodesClass))]
    public interface ErrorCodes : _ErrorCodes { }

    [ComImport, Guid("F69D86DF-75F1-415D-A33B-386AB6E65EF9")]
    public interface Analytiques : _Analytiques { }

    [ComImport, Guid("069CCD5D-A337-4E34-9E51-8EC49D42A646"), CoClass(typeof(ImportClass))]
    public interface Import : _Import { }

    [ComImport, Guid("4D934226-A202-4A64-9578-B96F1038C2A3"), CoClass(typeof(ParamClass))]
    public interface Param : _Param { }

    [ComImport, Guid("9FE88D0B-23E1-4F60-A3DE-A013950EE1A7"), CoClass(typeof(SqlClassClass))]
    public interface SqlClass : _SqlClass { }

    [ComImport, Guid("3C578363-4969-430C-A62C-8E0275A69F8B"), CoClass(typeof(SqlErrorClass))]
    public interface SqlError : _SqlError { }

    [ComImport, Guid("61194574-8FCA-4482-80B0-76FA0CC1E5B8"), CoClass(typeof(TableUserClass))]
    public interface TableUser : _TableUser { }

    [ComImport, Guid("B537B733-0707-4ABD-8EFF-4356012F4150"), CoClass(typeof(TablesUserClass))]
    public interface TablesUser : _TablesUser { }

    /// <summary>The main object of the API (CLSID B67F206D-2887-4898-89D8-8AD5691B6DF0).</summary>
    [ComImport, Guid("7717FD5F-8F88-408C-B566-75123F2D9E5E")]
    public interface ObdalinObject : _ObdalinObject { }

    // Types and members that no copy holds: their interface ids, dispatch ids and slots are in none,
    // so they are plain interfaces with only the members the callers use (a guessed id or slot
    // would send the call to another member of the server).

    public interface Dossiers : _Dossiers
    {
        short Count { get; }
    }

    public interface Dossier
    {
        string Name { get; }
        string Path { get; }
    }

    public interface FatalError
    {
        string code { get; }
        string Param { get; }
    }

    public interface ErrorCode
    {
        string Description { get; }
        TypeSolution SetResolution { set; }
        int GetResolution { get; }
        string AllowableActions { get; }
    }

    public interface Warnings : _Warnings
    {
        short Count();
        Warning Item(short Range);
    }

    public interface Warning
    {
        string code { get; }
        string Param { get; }
        int GetResolution { get; }
    }

    public interface BookYears : _BookYears
    {
        short Count { get; }
    }

    public interface BookYear
    {
        string ShortName { get; }
        Periods Periods { get; }
    }

    public interface Field : _Field
    {
        string Name { get; }
        string Caption { get; }
    }

    public interface Fields : _Fields
    {
        short Count { get; }
    }

    public interface AnaLytique { }

    public interface Options : _Options
    {
        string Lang { set; }
    }

    public interface Period : _Period
    {
        string Name { get; }
    }

    public interface Periods : _Periods
    {
        short Count { get; }
    }

    public interface SocAnalyticalParam : _SocAnalyticalParam
    {
        bool IsInstalled { get; }
    }

    [ComVisible(false)]
    public interface __SqlClass_Event { }

    public interface Tables { }

    public interface _Transaction { }

    public interface Transaction : _Transaction { }

    public interface Transactions { }

    public interface WbApiUtilities { }

    /// <summary>How an import error is resolved; the values are those of 020's engine (SolnoMex.Enumerations.TypeSolution).</summary>
    public enum TypeSolution : int
    {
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
