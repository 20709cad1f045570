/*
 * COM-visible contract for reorganization steps on an accounting folder. Init takes a log-fields
 * flag and the folder as a BrideVio. CheckSqlScripts and each recalculation, update, check and
 * delete step return a bool. Many steps are scoped by a book year passed both as an int and as a
 * code string.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Sql
{
    [ComVisible(true), Guid("2C037E12-8F53-41F1-A5EB-B7EFCCE43E0A")]

    public interface ISqlReorg
    {
        bool Init(bool useLogFields, BrideVio folder);
        bool CheckSqlScripts();

        /// <summary>
        /// The two ACT-scoped Calc_soldes methods take a single number and cpt, while the ACF and
        /// CSF ones take only a type and the years.
        /// </summary>
        bool Calc_soldes_ACT_for_CSF(string type, string number, string YearACT, string yearAcfCsf, string cpt, string soccur);
        bool Calc_soldes_ACT_for_ACF(string number, string YearACT, string yearAcfCsf, string cpt, string soccur, string currency);
        bool Calc_soldes_ACF(string type, string YearACT, string yearAcfCsf, string soccur);
        bool Calc_soldes_CSF(string type, string YearACT, string yearAcfCsf, string soccur);

        bool Update_EmptyAccountrp(int bookyear, string bookyearCode);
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
        /// Takes two bools and two book year strings.
        /// </summary>
        bool Update_OldDate(bool updNoMatch, bool checkIsMatched, string bookyear1, string bookyear2);

        bool Check_Ant(int bookyear, string bookyearCode);
        bool Update_AntAct(string bookyearCode);

        bool DelAct_blank(int bookyear, string bookyearCode);

        bool ReorganizeFileASF();

        bool UpdateFin_55only(int bookyerar, string bookyearCode, string yearNum, bool isBookyearInEuro);

        /// <summary>
        /// Takes the same isIbanBic switch as ICVILinkAccounting.CreateTable.
        /// </summary>
        bool updateVIThirdFile(string tableName, bool isIbanBic);
    }
}
