/*
 * COM-visible contract for reorganising an accounting folder. Init takes a log-fields flag and a
 * BrideVio folder. The remaining methods recalculate ACF and CSF balances, bulk-update ACT rows,
 * check anticipation entries, delete blank rows and update third-party files, each reporting
 * success as a bool.
 */
using System.Runtime.InteropServices;
using Obdalin.Database.Interfaces;

namespace Obdalin.Database.Sql;

[ComVisible(true)]
[Guid("2C037E12-8F53-41F1-A5EB-B7EFCCE43E0A")]
public interface ISqlReorg
{
	#region Methods

	bool Init(bool useLogFields, BrideVio folder);
	bool CheckSqlScripts();
	/// <summary>
	/// The CSF variant takes an account type, whereas the ACF variant takes a currency instead.
	/// </summary>
	bool Calc_soldes_ACT_for_CSF(string type, string number, string YearACT, string yearAcfCsf, string cpt, string soccur);
	bool Calc_soldes_ACT_for_ACF(string number, string YearACT, string yearAcfCsf, string cpt, string soccur, string currency);
	bool Calc_soldes_ACF(string type, string YearACT, string yearAcfCsf, string soccur);
	bool Calc_soldes_CSF(string type, string YearACT, string yearAcfCsf, string soccur);
	/// <summary>
	/// Several methods take a book year both as an int and as a code string, so callers must keep
	/// the two consistent.
	/// </summary>
	bool Update_EmptyAccountrp(int bookyear, string bookyearCode);
	/// <summary>
	/// isFromImport distinguishes turnover updates made during an import.
	/// </summary>
	bool Update_Turnover(int bookyear, string bookyearCode, bool isBookYearInEuro, bool isFromImport);
	bool Update_AllAct_IsDoc(string bookYearScanDoc, string pathDctYear, bool majAna);
	bool Update_DbkType(int bookyear, string bookyearCode1, string bookyearCode2);
	bool Update_AllAct_Memotype();
	bool Update_AllAct_CommentExt();
	bool Update_AllAct_IsMatched();
	bool Update_AllAct_Accountgl();
	bool Update_AllAct_Check_Dbktype_Docdate_Memotype();
	bool Update_AllAct_Reopen_Opcode();
	bool Update_AllAct_Csf_Memotype();
	bool Update_AllAct_Acf_Memotype();
	/// <summary>
	/// Two flags control the handling of unmatched and matched rows across two book years.
	/// </summary>
	bool Update_OldDate(bool updNoMatch, bool checkIsMatched, string bookyear1, string bookyear2);
	bool Check_Ant(int bookyear, string bookyearCode);
	bool Update_AntAct(string bookyearCode);
	bool DelAct_blank(int bookyear, string bookyearCode);
	bool ReorganizeFileASF();
	bool UpdateFin_55only(int bookyerar, string bookyearCode, string yearNum, bool isBookyearInEuro);

    /// <summary>
    /// Update Blanc 3th info for virtual Inv
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="isIbanBic"></param>
    /// <returns></returns>
    bool updateVIThirdFile(string tableName, bool isIbanBic);

    #endregion
}
