namespace SolnoMex
{
    /// <summary>
    /// Constants shared by the engine: the system user, the book-year field, the caption of local
    /// companies and the demo installation markers.
    /// </summary>
    internal static class ConstVariables
    {
        /// <summary>The administrator row of the USERS table.</summary>
        public const string USERSYSTEM = "SYSTEM";
        /// <summary>The book-year field of the transaction tables and the prefix of the PARAM book-year keys.</summary>
        public const string FISCANNUS = "BOOKYEAR";
        /// <summary>Appended to a company name when its folder is a local copy.</summary>
        public const string LOCAL_DOSSIER_CAPTION = "(LOCAL)";
        /// <summary>A demo installation has a blank serial (OpenDossier refuses it as DemoVersion).</summary>
        public const string DEMO_SERIAL_NUMBER = " ";
        /// <summary>A demo installation registers no module.</summary>
        public const string DEMO_MODULE_STRING = "0";
    }

    /// <summary>Table numbers of the user tables (TablesUser.TableType, Fields.pType).</summary>
    public enum TableNumType : int
    {
        tbZipCode = 101,
        tbCountries = 102,
        tbCivilities = 103,
        tbLanguages = 104,
        tbPayCodes = 105,
        MoneyRates = 106,
        Diaries = 107,
        tbLogBook = 108,
        tbAccounts = 109,
        tbCustomer = 110,
        tbSupplier = 111,
        tbAnalytique = 112,
        tbAssets = 113
    }

    /// <summary>Genre of a field list: 1 = master file, 2 = transactions, 3 = user table.</summary>
    public enum TableGenType : int
    {
        tgMaster = 1,
        tgTransaction = 2,
        tgEditable = 3
    }
}

namespace SolnoMex
{
    /// <summary>Login codes that decide how the analytical module is reached (SocParamAnalytical.IsInstalled).</summary>
    public enum SocParamAnalyticalConstant : int
    {
        sopanaparam = 1,
        soploginisana = 2
    }

    /// <summary>Module bits of analytical accounting (the same bits SocParam checks for ISANA).</summary>
    public enum ModuleAnalyticalType : int
    {
        mtAna = 4,
        mtAdmin = 65528
    }
}
