/*
 * COM-visible set of accounting consistency checks. Init receives a BrideVio folder, and each test
 * takes book year, year, currency or table arguments and returns a SqlComDataTable, or null, as
 * its result. The return type is nullable, so COM callers must handle a missing table.
 */
using System.Runtime.InteropServices;
using Obdalin.Database.Interfaces;

namespace Obdalin.Database.Sql;

[ComVisible(true)]
[Guid("770150D6-F017-42A2-AE6B-BEC006E7BAE7")]
public interface ISqlAccountingTest
{
	#region Methods
	bool Init(BrideVio folder);

	SqlComDataTable? Test1_ACF(string year);

	SqlComDataTable? Test1_CSF(string year);

	/// <summary>
	/// Alongside the book year, this test takes a euro flag and a per-year count.
	/// </summary>
	SqlComDataTable? Test1_ACT(string bookyear, bool IsBookYearInEuro, int nbrPerByYear);

	/// <summary>
	/// The table file, type, year field name and currency are all parameters, so one method serves
	/// several tables.
	/// </summary>
	SqlComDataTable? Test2(string file, string type, string bookyear, string yearField, string currency, bool isBookYearInEuro);

	SqlComDataTable? Test3(string bookyear, bool isBookYearInEuro);

	SqlComDataTable? Test4(bool isOnlyEUR);

	SqlComDataTable? Test5_ACF_CSF(string bookyear);

	SqlComDataTable? Test5_ANF(string bookyear);

	SqlComDataTable? Test6(string bookyear);
	/// <summary>
	/// This is the only member that returns an int instead of a table, and it compares two years
	/// within one table.
	/// </summary>
	int FoundBlankDocOrder(string table, string firstYear, string secondYear);

    SqlComDataTable? Test9_CSF(string bookYearReopen, string bookYearEnd);

	SqlComDataTable? Test9_ACF(string bookYearReopen, string bookYearEnd);

	SqlComDataTable? Test10();

	SqlComDataTable? Test12();

	SqlComDataTable? Test13_VatMissing(string bookyear);

	SqlComDataTable? Test13_NoVatInDoc(string bookyear);

	SqlComDataTable? Test14_ACF(string year);

	SqlComDataTable? Test14_CSF();

	/// <summary>
	/// This test and Test14_BPAYBENEF_IBAN take updateDB, unlike the read-only signatures around
	/// them.
	/// </summary>
	SqlComDataTable? Test14_CSF_IBAN(bool updateDB);

    SqlComDataTable? Test14_BPAYBENEF_IBAN(bool updateDB);

	SqlComDataTable? Test14_ACT(string bookyear);

	SqlComDataTable? Test17_CheckVAT(string bookyear);

	SqlComDataTable? Test17_CheckNumFields(string bookyear);

	SqlComDataTable? Test17_CheckDBKTYPE(string bookyear, string year);

	/// <summary>
	/// This is the only test taking a decimal rate.
	/// </summary>
	SqlComDataTable? Test17BIS(string bookyear, string yearField, decimal dRate);

	SqlComDataTable? Test18_Customer(string bookyear);

	SqlComDataTable? Test18_Supplier(string bookyear);

	SqlComDataTable? Test19(string bookyear, string year);

	SqlComDataTable? Test19Next(string bookyear, string year);

	SqlComDataTable? Test19a(string bookyear, string year);

	SqlComDataTable? Test20_ACF(string year);

	SqlComDataTable? Test20_CSF();

	SqlComDataTable? Test20_ART();

	SqlComDataTable? Test20_ASF();

	SqlComDataTable? Test20bis();

	SqlComDataTable? Test21(string year);

	SqlComDataTable? Test22(string year);

	SqlComDataTable? Test23(string bookyear, string year);

	SqlComDataTable? Test24();


	/// <summary>
	/// The CSF variant takes two bank-account flags, while the BPAYBENEF variant takes three.
	/// </summary>
	SqlComDataTable? Test25_CSF_CheckBnkCheckSum(bool testBnk1, bool testBnk2);

	SqlComDataTable? Test25_BPAYBENEF_CheckBnkCheckSum(bool testBnk1, bool testBnk2, bool testBnk3);

	/// <summary>
	/// The journal tests take a count of book years rather than a year string.
	/// </summary>
	SqlComDataTable? TestJournal_CheckDBK(int bookYearCount);

	SqlComDataTable? TestJournal_CreateMissingDBK_REOPEN(int bookYearCount, string reopenLib);

	SqlComDataTable? TestJournal_CheckACT(int bookYearCount);
	#endregion
}
