/*
 * COM-visible contract for a set of numbered checks on an accounting folder. Init takes the folder
 * as a BrideVio. Each check returns a SqlComDataTable, except FoundBlankDocOrder, which returns an
 * int. Checks are scoped by book year, year or euro flags, and several come in per-table variants
 * such as ACF, CSF, ACT and BPAYBENEF. The file also defines int-valued enums for filter options,
 * table file name forms and server connection types.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Sql
{
    [ComVisible(true), Guid("770150D6-F017-42A2-AE6B-BEC006E7BAE7")]
    public interface ISqlAccountingTest
    {
        bool Init(BrideVio folder);

        SqlComDataTable Test1_ACF(string year);
        SqlComDataTable Test1_CSF(string year);
        SqlComDataTable Test1_ACT(string bookyear, bool IsBookYearInEuro, int nbrPerByYear);
        SqlComDataTable Test2(string file, string type, string bookyear, string yearField, string currency, bool isBookYearInEuro);
        SqlComDataTable Test3(string bookyear, bool isBookYearInEuro);
        SqlComDataTable Test4(bool isOnlyEUR);
        SqlComDataTable Test5_ACF_CSF(string bookyear);
        SqlComDataTable Test5_ANF(string bookyear);
        SqlComDataTable Test6(string bookyear);
        /// <summary>
        /// The only check that returns an int instead of a table; it takes a table name and two
        /// year strings.
        /// </summary>
        int FoundBlankDocOrder(string table, string firstYear, string secondYear);
        SqlComDataTable Test9_CSF(string bookYearReopen, string bookYearEnd);
        SqlComDataTable Test9_ACF(string bookYearReopen, string bookYearEnd);
        SqlComDataTable Test10();
        SqlComDataTable Test12();
        SqlComDataTable Test13_VatMissing(string bookyear);
        SqlComDataTable Test13_NoVatInDoc(string bookyear);
        SqlComDataTable Test14_ACF(string year);
        SqlComDataTable Test14_CSF();
        /// <summary>
        /// Only these two IBAN checks take an updateDB bool.
        /// </summary>
        SqlComDataTable Test14_CSF_IBAN(bool updateDB);
        SqlComDataTable Test14_BPAYBENEF_IBAN(bool updateDB);
        SqlComDataTable Test14_ACT(string bookyear);
        SqlComDataTable Test17_CheckVAT(string bookyear);
        SqlComDataTable Test17_CheckNumFields(string bookyear);
        SqlComDataTable Test17_CheckDBKTYPE(string bookyear, string year);
        SqlComDataTable Test17BIS(string bookyear, string yearField, decimal dRate);
        SqlComDataTable Test18_Customer(string bookyear);
        SqlComDataTable Test18_Supplier(string bookyear);
        SqlComDataTable Test19(string bookyear, string year);
        SqlComDataTable Test19Next(string bookyear, string year);
        SqlComDataTable Test19a(string bookyear, string year);
        SqlComDataTable Test20_ACF(string year);
        SqlComDataTable Test20_CSF();
        SqlComDataTable Test20_ART();
        SqlComDataTable Test20_ASF();
        SqlComDataTable Test20bis();
        SqlComDataTable Test21(string year);
        SqlComDataTable Test22(string year);
        SqlComDataTable Test23(string bookyear, string year);
        SqlComDataTable Test24();
        /// <summary>
        /// The bank checksum checks take one bool per bank field: two for CSF and three for
        /// BPAYBENEF.
        /// </summary>
        SqlComDataTable Test25_CSF_CheckBnkCheckSum(bool testBnk1, bool testBnk2);
        SqlComDataTable Test25_BPAYBENEF_CheckBnkCheckSum(bool testBnk1, bool testBnk2, bool testBnk3);

        // journals tests
        SqlComDataTable TestJournal_CheckDBK(int bookYearCount);
        /// <summary>
        /// Journal checks take a count of book years as an int, not a book year code.
        /// </summary>
        SqlComDataTable TestJournal_CreateMissingDBK_REOPEN(int bookYearCount, string reopenLib);
        SqlComDataTable TestJournal_CheckACT(int bookYearCount);
    }

    /// <summary>
    /// Values aren't in declaration order: ADS_CURRENTORDER is 0, which is also
    /// default(FilterOption), ADS_IGNOREFILTERS is 2 and ADS_RESPECTSCOPES is 3.
    /// </summary>
    public enum FilterOption
    {
        ADS_RESPECTFILTERS = 1,   /* Don't traverse records which don't satisfy fltr-expressions in any filter. */
        ADS_RESPECTSCOPES = 3,    /* Don't traverse records which don't satisfy key condition of any index scope. */
        ADS_IGNOREFILTERS = 2,    /* Don't consider filter options. */
        ADS_CURRENTORDER = 0      /* Position in the current index order. */

    }

    public enum TableFileNameOptions
    {
        /// <summary>
        /// Only the first member has an explicit value, so the next two follow as 2 and 3.
        /// </summary>
        ADS_BASENAME = 1,    /* base name only (without path, without extension) */
        ADS_BASENAMEANDEXT,  /* filename only (without path) */
        ADS_FULLPATHNAME     /* full pathname */
    }

    /// <summary>
    /// Each member is a single bit, so the values can be combined with OR.
    /// </summary>
    public enum ServerConnexionType
    {
        LOCAL_SERVER = 0x0001,
        REMOTE_SERVER = 0x0002,
        AIS_SERVER = 0x0004,
        /// <summary>
        /// ORs the three flags: 1 | 2 | 4 = 7, so a bit test against it is true for each of the
        /// three.
        /// </summary>
        SierraData = LOCAL_SERVER | REMOTE_SERVER | AIS_SERVER
    }
}
