/*
 * Serves cost-accounting queries and exports for a caller that sets the database, company
 * parameters and period range first. The balance methods walk a range of analytical accounts in
 * the ANF selection. For each account they browse its ANT entries inside a key window of year and
 * period, and add the amounts into a net balance. Two of them also seek each entry in a
 * second-plan selection (BROWSEANT2) so that only entries which cross that plan are counted. Every
 * query shares the one m_CurrentDB cursor, so each method switches the active query or alias
 * before it moves. CurrentDB and SocParam must be set before any balance or listing, Param before
 * period names are converted, and ExcelApp, Options and ParamAna before the sheet export.
 */
using System.Runtime.InteropServices;
using SolnoMex.Tools;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolnoMex
{
    //
    // De classe Analytical
    //
    [Guid("12e4f048-f8e8-472b-9d91-8f9f1fa98d01")]
    [ComVisible(true)]
    public class Analyticals : IAnalyticals
    {
        private int m_Type;
        private int m_Genre;
        private Fields m_Fields;
        private DBClass_ADS m_CurrentDB = null;
        private Param m_Param = null;
        private SocParam m_SocParam = null;
        /// <summary>
        /// Zero means no book year was chosen, and the label branch of the PeriodRange setter then
        /// uses SocParam.CurrentBookYearNum instead.
        /// </summary>
        private int m_nTheBookyearNum = 0;
        /// <summary>
        /// Holds "start,end" as written by the PeriodRange setter or NotPeriodRange, or the marker
        /// "1000" when validation failed; Item hands it to each Analytical unchanged.
        /// </summary>
        private string m_ThePeriodRange = null;
        /// <summary>
        /// Passed on to Analytical objects by Item; the sheet labels from MsgT are chosen by
        /// WbLanguage, not by this field.
        /// </summary>
        private string m_strLanguage = "E";
        private Options m_Options = null;

        /// <summary>
        /// Chooses the labels MsgT writes into the exported sheet: "N" gives Dutch, "E" English,
        /// and any other value French.
        /// </summary>
        private string m_WbLanguage = "F";
        private Excel.Application m_ExcelApp = null;
        private SocParamAnalytical m_ParamAna = null;

        public Analyticals()
        {
            m_Fields = new Fields();
            // At construction CurrentDB and SocParam are still null, so Fields receives nulls
            // here; LoadFieldDefs copies the real values across once they have been set.
            m_Fields.CurrentDB = CurrentDB;
            m_Fields.CurrentSocParam = SocParam;
        }

        internal DBClass_ADS CurrentDB
        {
            get
            {
                return m_CurrentDB;
            }
            set
            {
                m_CurrentDB = value;
            }
        }
        /// <summary>
        /// The setter also forwards the value to Fields.pType, but only while a Fields object is
        /// attached, since the FieldS setter can replace it.
        /// </summary>
        public int Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
                if (m_Fields is not null)
                    m_Fields.pType = value;
            }
        }

        /// <summary>
        /// The setter mirrors the value into Fields.pGenre so the field definitions follow the
        /// selected cost type.
        /// </summary>
        public int Genre
        {
            get
            {
                return m_Genre;
            }
            set
            {
                m_Genre = value;
                //, "Modify the Cost accounting type. It allows to select the cost accounts among different ranges and categories linked to the cost type."
                m_Fields.pGenre = value;
            }
        }

        public Fields FieldS
        {
            get
            {
                return m_Fields;
            }
            set
            {
                m_Fields = value;
            }
        }

        public Param Param
        {
            get
            {
                return m_Param;
            }
            set
            {
                m_Param = value;
            }
        }

        internal SocParam SocParam
        {
            get
            {
                return m_SocParam;
            }
            set
            {
                m_SocParam = value;
            }
        }

        public int TheBookyearNum
        {
            get
            {
                return m_nTheBookyearNum;
            }
            set
            {
                m_nTheBookyearNum = value;
            }
        }

        public string ThePeriodRange
        {
            get
            {
                return m_ThePeriodRange;
            }
            set
            {
                m_ThePeriodRange = value;
            }
        }

        public string Language
        {
            get
            {
                return m_strLanguage;
            }
            set
            {
                m_strLanguage = value;
            }
        }

        /// <summary>
        /// The getter returns the stored range unchanged, while the setter normalises several input
        /// forms into the "start,end" pair kept in ThePeriodRange.
        /// </summary>
        public string PeriodRange
        {
            //return a string such as -> 01,10 -> ex march";
            get
            {
                return ThePeriodRange;
            }
            set
            {
                // The value is in the form "01,12" no "fr-be" type string
                Periods ArrayPeriod = new Periods();
                string[] strPeriod = new string[2];
                strPeriod[0] = "";
                strPeriod[1] = "";

                // A value that ValidatePeriod rejects leaves the marker "1000" and skips all
                // conversion below.
                if (!Tools.Tools.ValidatePeriod(value, m_Param))
                {
                    ThePeriodRange = "1000";
                    return;
                } // there is an error in the period format !!!!

                // Without SocParam the setter logs and returns, and the previous ThePeriodRange
                // stays in place.
                if (m_SocParam is null)
                {
                    ObdalinObject64.Log.Error = "Error no socparam initialized";
                    return;
                }

                // ArrayPeriod is only used for the Count test that may turn the end index into
                // "99".
                ArrayPeriod.BookYearNum = m_SocParam.SigIndiceOfYear(0);

                //Taking care of the problem with String "fr-be"
                // Return actual native period
                if (!Tools.Tools.IsNumeric(value.Substring(0, 1)))
                {
                    // A value whose first character is not a digit is treated as period names, and
                    // each of its two list items is turned into a number by TranformPeriodToVal.
                    string strTemp1 = TranformPeriodToVal(Tools.Tools.GetItemFromList(value, 1L));

                    string strTemp2 = TranformPeriodToVal(Tools.Tools.GetItemFromList(value, 2L));
                    if (strTemp1.Trim() == "" && strTemp2.Trim() == "")
                    {
                        // #Ambiguous processing cause i don't know what is the "default" value 
                        value = "Error,Error";
                    }
                    else
                    {
                        value = strTemp1 + "," + strTemp2;
                    }
                }
                // The thing to do now, is to see If we received "values "for period or an Array of period.
                if (Tools.Tools.GetItemFromList(value, 1L).Length < 8)
                {
                    //No array of value
                    strPeriod[0] = Tools.Tools.GetItemFromList(value, 1L).PadLeft(2);
                    // PadLeft pads with spaces, so "3,12" is stored as " 3,12", unlike
                    // NotPeriodRange, which pads with zeros.
                    strPeriod[1] = Tools.Tools.GetItemFromList(value, 2L).PadLeft(2);
                }
                else
                {
                    // PerLib returns the book year's labels run together in eight-character slots,
                    // so a label's offset divided by 8 gives its zero-based slot: an offset of 16
                    // gives " 2". A label that is not found gives IndexOf -1, and -1/8 truncates
                    // to 0, which yields " 0".
                    for (int i = 0; i <= 1; i++) // Generate a "normal" period range -> "01,12"
                        strPeriod[i] = (m_SocParam.PerLib(((TheBookyearNum == 0) ? m_SocParam.CurrentBookYearNum : TheBookyearNum).ToString()).IndexOf(Tools.Tools.GetItemFromList(value, 1 + i)) / 8).ToString().PadLeft(2);

                    //  ex:"2012010120120431" between 2012010120120131 and 2012030120120531
                    //  -> "01,03" = "01,02,03" does not work cause 03=Aug
                    //  so "99" means last period of the bookyear :
                    if ((strPeriod[1] != "") && (System.Convert.ToInt32(strPeriod[1]) + 1 == ArrayPeriod.Count))
                        strPeriod[1] = "99";
                }
                ThePeriodRange = strPeriod[0] + "," + strPeriod[1];
            }
        }

        /// <summary>
        /// Returns the net balance of the ANF accounts keyed from PlanAna+StartAccount to
        /// PlanAna+EndAccount by browsing each account's ANT entries in the chosen period window.
        /// The result is a decimal boxed as object, or "" when SocParam or CurrentDB is missing, so
        /// callers must handle both types.
        /// </summary>
        public object BalanceCum(string PlanAna, string Periode, string StartAccount = "", string EndAccount = "", string StartAccountG = "", string EndAccountG = "",
            byte Typeofbal = 0, string Total = "")
        {
            decimal dblBalance = 0.0m;
            string strInfo = "";
            string strNumC = "";
            string strSection = "";
            string strNumG = "";
            decimal dblValue;
            string strCurrentAna;
            string strAmountField = "";
            string strFerm = "";
            decimal dblPartialBalg = 0.0m;
            decimal dblPartialBalg2 = 0.0m;
            string strPerAnt = "";

            strNumG = EndAccount;
            strNumC = StartAccount;

            // Together with the key built in the inner query, Typeofbal picks the window. With 0
            // it runs from year+"00" to year+Periode, a cumulative balance. With 1 the lower key
            // is the account plus "000". Any other value gives year+Periode to year+Periode, so
            // Typeofbal 2 with Periode "04" keeps only period 04.
            if (Typeofbal == 0)
                strPerAnt = "00";
            else
                strPerAnt = Periode.Trim();

            // PERIOD
            if (m_SocParam is null)
            {
                ObdalinObject64.Log.Error = "No soc param initialized";
                return ""; // Fatal error -> not intialized
            }

            if (m_CurrentDB is null)
            {
                ObdalinObject64.Log.Error = "No current DB initialized";
                return "";
            }

            // Take the legal or euro amounts
            if (m_SocParam.IsBookYearInEuro(0))
                // Work in Euro
                strAmountField = "AMOUNTEUR";
            else
                // Work in legal
                strAmountField = "AMOUNT";

            // The general-ledger filter is added only when both bounds are non-blank, so a single
            // blank bound drops it; each bound is quoted through FilterLiteral.
            if (StartAccountG.Trim() != "" && EndAccountG.Trim() != "")
                strInfo = "ACCOUNTGL>=" + FilterLiteral(StartAccountG) + " .AND. ACCOUNTGL<=" + FilterLiteral(EndAccountG);
            else
                strInfo = "";


            strCurrentAna = PlanAna.Trim();
            // A failure to get the section length is swallowed, which leaves strSection blank for
            // the UnTrim calls below.
            try
            {
                strSection = m_SocParam.AnalyticalSectionLength(System.Convert.ToInt32(strCurrentAna));
            }
            catch
            {
            }
            if (strNumC.Trim() != "")
            {
                strNumC = Tools.Tools.UnTrim(strNumC, System.Convert.ToInt32(strSection));
            }
            else
            {
                strNumC = "";
            }

            if (strNumG.Trim() != "")
            {
                strNumG = Tools.Tools.UnTrim(strNumG, System.Convert.ToInt32(strSection));
            }
            else
            {
                strNumG = "";
            }

            // The account range is the plan code followed by the upper-cased bounds, so plan "1"
            // with "100" and "199" gives keys "1100" to "1199"; blank bounds leave the plan code
            // alone.
            m_CurrentDB.AddQuery("ANF", "BROWSEANF", "NUMBER", "", 0, strCurrentAna + strNumC.ToUpper(), strCurrentAna + strNumG.ToUpper(), "NO COMMENT");
            m_CurrentDB.ActivateQuery("BROWSEANF");
            m_CurrentDB.MoveTop();
            // The first account number is read right after MoveTop and passed through UnTrim with
            // the section length, because it becomes the key prefix of the ANT query.
            strNumC = Tools.Tools.UnTrim(m_CurrentDB.sx_GetString("NUMBER"), System.Convert.ToInt32(strSection));

            // The year part of every ANT key comes from SocParam.CurrentBookYearNum, not from
            // TheBookyearNum.
            strFerm = Tools.Tools.ValYear(m_SocParam.CurrentBookYearNum);

            while (!m_CurrentDB.SelectionEof())
            {

                // BROWSEANT is rebuilt on index GLANA+plan for each account, so the inner loop
                // sees only the current account's entries within the period window.
                m_CurrentDB.AddQuery("ANT", "BROWSEANT", "GLANA" + strCurrentAna, strInfo, 0, strNumC + ((Typeofbal == 1) ? "000" : strFerm + strPerAnt), strNumC + strFerm + Periode, "");
                m_CurrentDB.ActivateQuery("BROWSEANT");
                m_CurrentDB.MoveTop();
                while (!m_CurrentDB.SelectionEof())
                {
                    dblValue = m_CurrentDB.sx_GetDouble(strAmountField);
                    // Total "D" keeps debits and "C" keeps credits by setting the other sign to
                    // zero, and any other value keeps both; a zeroed amount lands in the negative
                    // sum as 0 and changes nothing.
                    switch (Total)
                    {
                        case "D":
                            {
                                if (dblValue < 0m)
                                {
                                    dblValue = 0.0m;
                                }

                                break;
                            }
                        case "C":
                            {
                                if (dblValue > 0m)
                                {
                                    dblValue = 0.0m;
                                }

                                break;
                            }
                    }
                    if (dblValue > 0m)
                        dblPartialBalg += dblValue;
                    else
                        dblPartialBalg2 += dblValue;

                    m_CurrentDB.MoveNext();
                }
                // Positive sum minus the absolute value of the negative sum is the plain net
                // total, so +500 and -200 give 300; both partial sums are reset afterwards so that
                // each account starts from zero.
                dblBalance += dblPartialBalg - System.Math.Abs(dblPartialBalg2);
                // ANF is made active again before MoveNext so that the advance moves the account
                // list, and the next account number is read only while the selection has not
                // ended.
                m_CurrentDB.ActivateAlias("ANF");
                m_CurrentDB.MoveNext();
                dblPartialBalg = 0.0m;
                dblPartialBalg2 = 0.0m;

                try
                {
                    if (!m_CurrentDB.SelectionEof())
                        strNumC = Tools.Tools.UnTrim(m_CurrentDB.sx_GetString("NUMBER"), System.Convert.ToInt32(strSection));
                }
                catch
                {
                }
            }

            return dblBalance;
        }

        /// <summary>
        /// Works like BalanceCum, but an entry counts only if its second-plan account, read from
        /// ZONANA+PlanAna2, can be found in BROWSEANT2, the PlanAna2 range StartAccount2 to
        /// EndAccount2 within the same period window. There is no Total filter here, and the same
        /// "" return covers missing state.
        /// </summary>
        public object BalanceCum2(string PlanAna, string Periode, string StartAccount = "", string EndAccount = "", string StartAccountG = "", string EndAccountG = "",
            byte Typeofbal = 0, string PlanAna2 = "", string StartAccount2 = "", string EndAccount2 = "")
        {
            string strInfo14 = "";
            string strNumC = "";
            string strNumG = "";
            decimal dblValue;
            string strCurrentAna;
            string strCurrentAna2 = "";
            string strAmountField = "";
            string strSectionA = "";
            string strSectionB = "";
            string strInfo26 = "";
            string strYearAna = "";
            decimal dblPartialBalg = 0.0m;
            decimal dblPartialBalg2 = 0.0m;
            string strPerAnt = "";
            string strNumC25 = "";
            string strDichiAna = "";
            string strOldBook = "";
            decimal dblBalance = 0.0m;


            if (m_SocParam is null)
            {
                ObdalinObject64.Log.Error = "No socparam initialized";
                return ""; // Fatal error -> not intialized
            }

            if (m_CurrentDB is null)
            {
                ObdalinObject64.Log.Error = "No db initiliazed";
                return "";
            }

            strNumG = EndAccount;
            strNumC = StartAccount;
            strNumC25 = StartAccount2;
            strDichiAna = EndAccount2;


            if (Typeofbal == 0)
                strPerAnt = "00";
            else
                strPerAnt = Periode.Trim();

            if (m_SocParam.IsBookYearInEuro(0))
                // Work in Euro
                strAmountField = "AMOUNTEUR";
            else
                // Work in legal
                strAmountField = "AMOUNT";

            if (StartAccountG.Trim() != "" && EndAccountG.Trim() != "")
                strInfo14 = "ACCOUNTGL>=" + FilterLiteral(StartAccountG) + " .AND. ACCOUNTGL<=" + FilterLiteral(EndAccountG);
            else
                strInfo14 = "";


            strCurrentAna = PlanAna.Trim();
            strCurrentAna2 = PlanAna2.Trim();
            try
            {
                // Each section length is looked up only for a non-blank plan code, and plan 2
                // comes first; a conversion failure is logged, not rethrown, so a bad PlanAna2
                // also skips the PlanAna lookup and leaves strSectionA blank.
                if (!(strCurrentAna2 is null) && strCurrentAna2 != "")
                {
                    strSectionB = m_SocParam.AnalyticalSectionLength(System.Convert.ToInt32(strCurrentAna2));
                }
                if (!(strCurrentAna is null) && strCurrentAna != "")
                {
                    strSectionA = m_SocParam.AnalyticalSectionLength(System.Convert.ToInt32(strCurrentAna));
                }
            }
            catch (System.FormatException ex)
            {
                ObdalinObject64.Log.Error = ex.Message;
            }
            catch
            {
                ObdalinObject64.Log.Error = "error converting to in";
            }

            m_CurrentDB.AddQuery("ANF", "BROWSEANF", "NUMBER", "", 0, strCurrentAna + strNumC.ToUpper(), strCurrentAna + strNumG.ToUpper(), "NO COMMENT");
            m_CurrentDB.ActivateQuery("BROWSEANF");
            m_CurrentDB.MoveTop();

            try
            {
                // strInfo26 holds the current ANF account number after UnTrim, and it is the
                // prefix of every BROWSEANT key for that account.
                strInfo26 = Tools.Tools.UnTrim(m_CurrentDB.sx_GetString("NUMBER"), System.Convert.ToInt32(strSectionA));
            }
            catch (System.FormatException ex)
            {
                ObdalinObject64.Log.Error = ex.Message;
            }
            catch
            {
                ObdalinObject64.Log.Error = "error converting to in";
            }

            strYearAna = Tools.Tools.ValYear(m_SocParam.CurrentBookYearNum);
            dblPartialBalg = 0.0m;
            dblPartialBalg2 = 0.0m;
            try
            {
                // BROWSEANT2 is built once before the loop and stays defined while BROWSEANT is
                // rebuilt for each account, because IsCrossWithTheSecondaryPlan seeks into it; its
                // window follows the same Typeofbal rule as the main query.
                m_CurrentDB.AddQuery("ANT", "BROWSEANT2", "GLANA" + strCurrentAna2, strInfo14, 0, Tools.Tools.UnTrim(strNumC25, System.Convert.ToInt32(strSectionB)) + ((Typeofbal == 1) ? "000" : strYearAna + strPerAnt), Tools.Tools.UnTrim(strDichiAna, System.Convert.ToInt32(strSectionB)) + strYearAna + Periode, "");
            }
            catch (System.FormatException ex)
            {
                ObdalinObject64.Log.Error = ex.Message;
            }
            catch
            {
                ObdalinObject64.Log.Error = "error converting to in";
            }

            // Makes ANF the active selection again, so the loop condition tests the account list
            // rather than the query just added.
            m_CurrentDB.ActivateAlias("ANF");
            while (!m_CurrentDB.SelectionEof())
            {
                m_CurrentDB.AddQuery("ANT", "BROWSEANT", "GLANA" + strCurrentAna, strInfo14, 0, strInfo26 + ((Typeofbal == 1) ? "000" : strYearAna + strPerAnt), strInfo26 + strYearAna + Periode, "");
                m_CurrentDB.ActivateQuery("BROWSEANT");
                m_CurrentDB.MoveTop();
                while (!m_CurrentDB.SelectionEof())
                {
                    // Entries with a blank second-plan account are passed over without a seek and
                    // add nothing.
                    strOldBook = m_CurrentDB.sx_GetString("ANT->ZONANA" + strCurrentAna2).Trim();
                    if (strOldBook != "")
                    {

                        // On vérifie que l'écriture se situe bien dans les croisements recherchées
                        try
                        {
                            // The seek key uses the second-plan account after UnTrim, the year
                            // derived through ValYear from the entry's own BOOKYEAR field, and the
                            // entry's PERIOD; a conversion failure is logged and the entry is
                            // skipped.
                            if (IsCrossWithTheSecondaryPlan(Tools.Tools.UnTrim(strOldBook, System.Convert.ToInt32(strSectionB)), Tools.Tools.ValYear(System.Convert.ToInt32(m_CurrentDB.sx_GetString("ANT->BOOKYEAR"))), m_CurrentDB.sx_GetString("ANT->PERIOD")))
                            {
                                dblValue = m_CurrentDB.sx_GetDouble(strAmountField);
                                if (dblValue > 0m)
                                    dblPartialBalg += dblValue;
                                else
                                    dblPartialBalg2 += dblValue;
                            }
                        }
                        catch (System.FormatException ex)
                        {
                            ObdalinObject64.Log.Error = ex.Message;
                        }
                        catch
                        {
                            ObdalinObject64.Log.Error = "error converting to in";
                        }
                    }
                    m_CurrentDB.MoveNext();
                }

                // Each account adds its net of positives and negatives, and the partial sums are
                // cleared after ANF has moved on.
                dblBalance += dblPartialBalg - System.Math.Abs(dblPartialBalg2);

                m_CurrentDB.ActivateAlias("ANF");
                m_CurrentDB.MoveNext();
                dblPartialBalg = 0.0m;
                dblPartialBalg2 = 0.0m;
                try
                {
                    strInfo26 = Tools.Tools.UnTrim(m_CurrentDB.sx_GetString("NUMBER"), System.Convert.ToInt32(strSectionA));
                }
                catch (System.FormatException ex)
                {
                    ObdalinObject64.Log.Error = ex.Message;
                }
                catch
                {
                    ObdalinObject64.Log.Error = "error converting to in";
                }
            }

            return dblBalance;
        }

        /// <summary>
        /// Combines the second-plan crossing check of BalanceCum2 with the Total debit/credit
        /// filter of BalanceCum; note that Typeofbal and Total follow the second-plan arguments in
        /// this signature.
        /// </summary>
        public object BalancePerEx(string PlanAna, string Periode, string StartAccount = "", string EndAccount = "", string StartAccountG = "", string EndAccountG = "",
            string PlanAna2 = "", string StartAccount2 = "", string EndAccount2 = "", byte Typeofbal = 0, string Total = "")
        {
            string strInfo14 = "";
            string strNumC = "";
            string strNumG = "";
            string strNumC25 = "";
            string strDichiAna = "";
            decimal dblValue;
            string strCurrentAna;
            string strCurrentAna2 = "";
            string strAmountField = "";
            string strInfo26 = "";
            string strYearAna = "";
            string strOldBook = "";
            decimal dblPartialBalg = 0.0m;
            decimal dblPartialBalg2 = 0.0m;
            decimal dblBalance = 0.0m;
            string strPerAnt = "";
            string strSectionA = "";
            string strSectionB = "";


            if (m_SocParam is null)
            {
                ObdalinObject64.Log.Error = "No socparam initialized";
                return ""; // Fatal error -> not intialized
            }

            if (m_CurrentDB is null)
            {
                ObdalinObject64.Log.Error = "No db initiliazed";
                return "";
            }

            strNumG = EndAccount;
            strNumC = StartAccount;

            strDichiAna = EndAccount2;
            strNumC25 = StartAccount2;

            // Here Typeofbal 1 sets the opening period "00", and Typeofbal 0 gives BROWSEANT the
            // lower key "000". Trace with Periode "05": with 0, BROWSEANT runs from acct+"000" to
            // acct+year+"05" and BROWSEANT2 from year+"05" to year+"05". With 1, both run from
            // year+"00" to year+"05". Any other value gives year+"05" to year+"05" for both.
            if (Typeofbal == 1)
                strPerAnt = "00";
            else
                strPerAnt = Periode.Trim();

            if (m_SocParam.IsBookYearInEuro(0))
                // Work in Euro
                strAmountField = "AMOUNTEUR";
            else
                // Work in legal
                strAmountField = "AMOUNT";

            if (StartAccountG.Trim() != "" && EndAccountG.Trim() != "")
                strInfo14 = "ACCOUNTGL>=" + FilterLiteral(StartAccountG) + " .AND. ACCOUNTGL<=" + FilterLiteral(EndAccountG);
            else
                strInfo14 = "";


            strCurrentAna = PlanAna.Trim();
            strCurrentAna2 = PlanAna2.Trim();
            // Both lengths are fetched in one try block, so a PlanAna that fails to convert skips
            // PlanAna2 as well and leaves strSectionB blank.
            try
            {
                strSectionA = m_SocParam.AnalyticalSectionLength(System.Convert.ToInt32(strCurrentAna));
                strSectionB = m_SocParam.AnalyticalSectionLength(System.Convert.ToInt32(strCurrentAna2));
            }
            catch (System.FormatException ex)
            {
                ObdalinObject64.Log.Error = ex.Message;
            }
            catch
            {
                ObdalinObject64.Log.Error = "error converting to in";
            }

            m_CurrentDB.AddQuery("ANF", "BROWSEANF", "NUMBER", "", 0, strCurrentAna + strNumC.ToUpper(), strCurrentAna + strNumG.ToUpper(), "NO COMMENT");
            m_CurrentDB.ActivateQuery("BROWSEANF");
            m_CurrentDB.MoveTop();
            try
            {
                strInfo26 = Tools.Tools.UnTrim(m_CurrentDB.sx_GetString("NUMBER"), System.Convert.ToInt32(strSectionA));
            }
            catch (System.FormatException ex)
            {
                ObdalinObject64.Log.Error = ex.Message;
            }
            catch
            {
                ObdalinObject64.Log.Error = "error converting to in";
            }
            strYearAna = Tools.Tools.ValYear(m_SocParam.CurrentBookYearNum);

            try
            {
                // The BROWSEANT2 window always starts at year+strPerAnt; it has no "000" variant
                // as the main query does.
                m_CurrentDB.AddQuery("ANT", "BROWSEANT2", "GLANA" + strCurrentAna2, strInfo14, 0, Tools.Tools.UnTrim(strNumC25, System.Convert.ToInt32(strSectionB)) + strYearAna + strPerAnt, Tools.Tools.UnTrim(strDichiAna, System.Convert.ToInt32(strSectionB)) + strYearAna + Periode, "");
            }
            catch (System.FormatException ex)
            {
                ObdalinObject64.Log.Error = ex.Message;
            }
            catch
            {
                ObdalinObject64.Log.Error = "error converting to in";
            }
            m_CurrentDB.ActivateAlias("ANF");
            while (!m_CurrentDB.SelectionEof())
            {
                m_CurrentDB.AddQuery("ANT", "BROWSEANT", "GLANA" + strCurrentAna, strInfo14, 0, strInfo26 + ((Typeofbal == 0) ? "000" : strYearAna + strPerAnt), strInfo26 + strYearAna + Periode, "");
                m_CurrentDB.ActivateQuery("BROWSEANT");
                m_CurrentDB.MoveTop();
                while (!m_CurrentDB.SelectionEof())
                {
                    strOldBook = m_CurrentDB.sx_GetString("ANT->ZONANA" + strCurrentAna2).Trim();
                    if (strOldBook != "")
                    {

                        // On vérifie que l'écriture se situe bien dans les croisements recherchées
                        try
                        {
                            // Unlike BalanceCum2, the year in the seek key is strYearAna, the
                            // current book year, rather than the entry's BOOKYEAR.
                            if (IsCrossWithTheSecondaryPlan(Tools.Tools.UnTrim(strOldBook, System.Convert.ToInt32(strSectionB)), strYearAna, m_CurrentDB.sx_GetString("ANT->PERIOD")))
                            {
                                dblValue = m_CurrentDB.sx_GetDouble(strAmountField);
                                // The debit/credit filter is applied only to entries that passed
                                // the crossing check.
                                switch (Total)
                                {
                                    case "D":
                                        {
                                            if (dblValue < 0m)
                                            {
                                                dblValue = 0.0m;
                                            }

                                            break;
                                        }
                                    case "C":
                                        {
                                            if (dblValue > 0m)
                                            {
                                                dblValue = 0.0m;
                                            }

                                            break;
                                        }
                                }
                                if (dblValue > 0m)
                                    dblPartialBalg += dblValue;
                                else
                                    dblPartialBalg2 += dblValue;
                            }
                        }
                        catch (System.FormatException ex)
                        {
                            ObdalinObject64.Log.Error = ex.Message;
                        }
                        catch
                        {
                            ObdalinObject64.Log.Error = "error converting to in";
                        }
                        // The advance sits after the try, so it happens whether or not the UnTrim
                        // and the seek throw.
                        m_CurrentDB.MoveNext();
                    }
                    else
                    {
                        m_CurrentDB.MoveNext();
                    }

                }

                // The account's net is added, ANF is reactivated before the advance, and the
                // partial sums are reset for the next account.
                dblBalance += dblPartialBalg - System.Math.Abs(dblPartialBalg2);
                m_CurrentDB.ActivateAlias("ANF");
                m_CurrentDB.MoveNext();
                dblPartialBalg = 0.0m;
                dblPartialBalg2 = 0.0m;
                try
                {
                    strInfo26 = Tools.Tools.UnTrim(m_CurrentDB.sx_GetString("NUMBER"), System.Convert.ToInt32(strSectionA));
                }
                catch (System.FormatException ex)
                {
                    ObdalinObject64.Log.Error = ex.Message;
                }
                catch
                {
                    ObdalinObject64.Log.Error = "error converting to in";
                }
            }

            return dblBalance;
        }

        /// <summary>
        /// Saves the current record number, switches to BROWSEANT2, seeks Name+Year+_Period, then
        /// reactivates BROWSEANT and returns to the saved record, so the caller's inner loop
        /// continues from the same entry. Both queries must already exist, and the caller must be
        /// iterating BROWSEANT.
        /// </summary>
        private bool IsCrossWithTheSecondaryPlan(string Name, string Year, string _Period)
        {
            int lnPos;
            bool IsCrossWithTheSecondaryPlanRet = default;
            // The position is taken before the switch because the seek moves the shared cursor.
            lnPos = m_CurrentDB.RecNo();
            m_CurrentDB.ActivateQuery("BROWSEANT2");
            if (m_CurrentDB.SeekKey(Name + Year + _Period))
            {
                IsCrossWithTheSecondaryPlanRet = true;
            }
            else
            {
                IsCrossWithTheSecondaryPlanRet = false;
            }
            m_CurrentDB.ActivateQuery("BROWSEANT");
            m_CurrentDB.MoveAbsolute(lnPos);
            return IsCrossWithTheSecondaryPlanRet;
        }

        // Builds a string literal for a filter expression; embedded single quotes are concatenated as a double-quoted literal.
        private static string FilterLiteral(string value)
        {
            // Example: O'Brien becomes 'O'+"'"+'Brien', and null becomes ''.
            return "'" + (value ?? "").Replace("'", "'+\"'\"+'") + "'";
        }

        /// <summary>
        /// Turns a period name into its period value through the first period object of Param's
        /// current book year, and returns "" when Param is not set, which the PeriodRange setter
        /// treats as blank.
        /// </summary>
        public string TranformPeriodToVal(string per)
        {
            if (m_Param is null)
            {
                ObdalinObject64.Log.Error = "No Param initialized";
                return ""; // Fatal error -> not intialized
            }
            // Uses Param.CurrentBookYearNumber, not TheBookyearNum or SocParam's book year.
            return m_Param.BookYears.GetBookYearWithBookYearNum(m_Param.CurrentBookYearNumber).getPeriod(1).NumOfPeriod(per);
        }

        /// <summary>
        /// Collects NUMBER from ACF records on the GLNUMBER index of SigIndiceOfYear(0) whose key
        /// lies from "3" to "3", skipping null values; it returns null rather than an empty array
        /// when nothing matches.
        /// </summary>
        public string[] FromWichAccount()
        {
            //BROWSE
            string[] rev = null;
            m_CurrentDB.AddQuery("ACF", "SEEKGEN", "GLNUMBER" + m_SocParam.SigIndiceOfYear(0).ToString(), "", 0, "3", "3", "");
            m_CurrentDB.ActivateQuery("SEEKGEN");
            m_CurrentDB.MoveTop();
            int i = 0;
            while (!m_CurrentDB.SelectionEof())
            {
                var itmp = m_CurrentDB.GetFieldValue("ACF->NUMBER");
                if (itmp is null)
                {
                    m_CurrentDB.MoveNext();
                    continue;
                }
                // The array grows by one slot per kept value, and i counts the values kept so far,
                // so skipped nulls leave no gaps.
                if (rev is null)
                    rev = new string[1];
                else
                    rev = (string[])Tools.Tools.ResizeArray(rev, rev.Length + 1);
                rev[i] = itmp.ToString();
                i = i + 1;
                m_CurrentDB.MoveNext();
            }
            return rev;
        }

        /// <summary>
        /// Builds an Analytical that shares this object's DB, SocParam, FieldS, Options, Excel
        /// application, language and period range. A comma in Range makes it a range and keeps
        /// Number "0", so "6000,6999" sets Range, while "6000" sets Number and leaves Range blank.
        /// </summary>
        public Analytical Item(string Range)
        {
            Analytical tmpAna = new Analytical();

            tmpAna.Db = m_CurrentDB;
            tmpAna.Type = Type;
            tmpAna.SocParam = SocParam;
            tmpAna.ThePeriodRange = ThePeriodRange;
            tmpAna.FieldS = FieldS;
            tmpAna.Range = "";
            tmpAna.Number = "0";
            tmpAna.ExcelApp = m_ExcelApp;
            tmpAna.Options = m_Options;
            tmpAna.Language = Language;
            if (Range.IndexOf(",") == -1)
                tmpAna.Number = Range;
            else
                tmpAna.Range = Range;
            return tmpAna;
        }

        /// <summary>
        /// Returns the TID of each TABLE record keyed "CATANA" on the IDCAT index, skipping null
        /// values, or null when none exist.
        /// </summary>
        public string[] EnumCategory
        {
            get
            {
                string[] rev = null;
                m_CurrentDB.AddQuery("TABLE", "CATANA", "IDCAT", "", 0, "CATANA", "CATANA", "");
                m_CurrentDB.ActivateQuery("CATANA");
                m_CurrentDB.MoveTop();
                int i = 0;
                while (!m_CurrentDB.SelectionEof())
                {
                    var itmp = m_CurrentDB.GetFieldValue("TABLE->TID");
                    if (itmp is null)
                    {
                        m_CurrentDB.MoveNext();
                        continue;
                    }
                    if (rev is null)
                        rev = new string[1];
                    else
                        rev = (string[])Tools.Tools.ResizeArray(rev, rev.Length + 1);
                    rev[i] = itmp.ToString();
                    i = i + 1;
                    m_CurrentDB.MoveNext();
                }
                return rev;
            }
        }

        /// <summary>
        /// Returns null without SocParam; otherwise it builds NbrPerByYear+2 entries, starting at i
        /// = 0, so a year of 12 periods gives 14 entries.
        /// </summary>
        public string[] FromPeriods
        {
            get
            {
                if (m_SocParam is null)
                {
                    return null; // Fatal error -> not intialized
                }
                int tmpbook = m_SocParam.CurrentBookYearNum;
                string[] rev = null;

                for (int i = 0; i <= this.SocParam.NbrPerByYear(tmpbook.ToString()) + 1; ++i)
                {
                    string tmpper = m_SocParam.PerLib(tmpbook.ToString());
                    if (rev is null)
                        rev = new string[1];
                    else
                        rev = (string[])Tools.Tools.ResizeArray(rev, rev.Length + 1);
                    // Entry i is the eight-character slot at offset i*8 of PerLib; when that slot
                    // would run past the end of the string, the entry is the whole PerLib string.
                    if (i * 8 + 8 <= tmpper.Length)
                        tmpper = tmpper.Substring(i * 8, 8);
                    rev[i] = tmpper;
                }
                return rev;
            }
        }

        /// <summary>
        /// Using the same value as lower and upper key limits the result to ANF records whose
        /// NUMBER key equals tipe; null values are skipped, and null is returned when none match.
        /// </summary>
        public string[] FromWichNumber(string tipe)
        {
            //BROWSE
            //Type me de number you would like to search.
            //Ex: Analytic.FromWichNumber("6000000")

            string[] rev = null;
            m_CurrentDB.AddQuery("ANF", "Typeofnumber", "NUMBER", "", 0, tipe, tipe, "");
            m_CurrentDB.ActivateQuery("Typeofnumber");
            m_CurrentDB.MoveTop();
            int i = 0;
            while (!m_CurrentDB.SelectionEof())
            {
                var itmp = m_CurrentDB.GetFieldValue("ANF->NUMBER");
                if (itmp is null)
                {
                    m_CurrentDB.MoveNext();
                }
                else
                {
                    if (rev is null)
                        rev = new string[1];
                    else
                        rev = (string[])Tools.Tools.ResizeArray(rev, rev.Length + 1);
                    rev[i] = itmp.ToString();
                    i = i + 1;
                    m_CurrentDB.MoveNext();
                }
            }
            return rev;
        }

        public string WbLanguage
        {
            get
            {
                return m_WbLanguage;
            }
            set
            {
                m_WbLanguage = value;
            }
        }

        public Options Options
        {
            get
            {
                return m_Options;
            }
            set
            {
                m_Options = value;
            }
        }

        public Excel.Application ExcelApp
        {
            get
            {
                return m_ExcelApp;
            }
            set
            {
                m_ExcelApp = value;
            }
        }

        /// <summary>
        /// Prepares the active sheet for new output by clearing contents and comments on every
        /// cell, resetting row height, setting a solid interior with ColorIndex 2 and dotted thin
        /// borders with ColorIndex 15, and scrolling to the top-left. Alerts, screen updating and
        /// recalculation are suspended meanwhile.
        /// </summary>
        private void EraseContentAndFormatSheet()
        {
            m_ExcelApp.DisplayAlerts = false;
            m_ExcelApp.ScreenUpdating = false;
            // Calculation is set back to automatic at the end whatever mode was in force before.
            ExcelApp.Calculation = Excel.XlCalculation.xlCalculationManual;

            Excel.Range ActCell = m_ExcelApp.ActiveCell;
            string strActCell = ActCell.get_Address(System.Type.Missing, System.Type.Missing, Excel.XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing);

            Excel.Window wind = m_ExcelApp.ActiveWindow;
            Excel.Worksheet Worksheet = (Excel.Worksheet)m_ExcelApp.ActiveWindow.ActiveSheet;
            Excel.Range CRange = Worksheet.Cells;
            CRange.Select();

            Excel.Range SelectedRange = (Excel.Range)m_ExcelApp.Selection;
            SelectedRange.ClearContents();
            SelectedRange.ClearComments();

            Worksheet.Columns.UseStandardHeight = true;

            Excel.Interior SelectionInterior = SelectedRange.Interior;
            SelectionInterior.ColorIndex = 2;
            SelectionInterior.Pattern = Excel.Constants.xlSolid;
            SelectionInterior.PatternColorIndex = Excel.Constants.xlAutomatic;

            CRange.Borders.ColorIndex = 15;
            CRange.Borders.LineStyle = Excel.XlLineStyle.xlDot;
            CRange.Borders.Weight = Excel.XlBorderWeight.xlThin;

            wind.ScrollRow = 1;
            wind.ScrollColumn = 1;

            SelectedRange.Select();

            m_ExcelApp.DisplayAlerts = true;
            m_ExcelApp.ScreenUpdating = true;
            ExcelApp.Calculation = Excel.XlCalculation.xlCalculationAutomatic;

            // Each interop wrapper obtained here is released explicitly, after the Excel settings
            // are restored, rather than being left for garbage collection.
            if (Marshal.IsComObject(SelectionInterior)) Marshal.ReleaseComObject(SelectionInterior);
            SelectionInterior = null;
            if (Marshal.IsComObject(ActCell)) Marshal.ReleaseComObject(ActCell);
            ActCell = null;
            if (Marshal.IsComObject(CRange)) Marshal.ReleaseComObject(CRange);
            CRange = null;
            if (Marshal.IsComObject(SelectedRange)) Marshal.ReleaseComObject(SelectedRange);
            SelectedRange = null;
            if (Marshal.IsComObject(Worksheet)) Marshal.ReleaseComObject(Worksheet);
            Worksheet = null;
            if (Marshal.IsComObject(wind)) Marshal.ReleaseComObject(wind);
            wind = null;
        }

        public SocParamAnalytical ParamAna
        {
            get
            {
                return m_ParamAna;
            }
            set
            {
                m_ParamAna = value;
            }
        }

        /// <summary>
        /// Lists ANF accounts in the active Excel sheet: two header lines, optional column titles,
        /// one row per account with section name, number, name and category, autofitted columns and
        /// a new sheet name. It returns silently when ExcelApp or ParamAna is not set.
        /// </summary>
        public void ExportListeOfAnalyticalPlan2(int SectionAna, string StartAccount = "", string EndAccount = "", string Category = "", string docname = "")
        {
            int lnAna;
            string strCrit1;
            int CurrentRow;

            if (m_ExcelApp is null)
            {
                // le type de tableau nécessite excel (UI et !Automation)
                return;
            }

            if (m_ParamAna is null)
            {
                return;
            }

            // An Excel instance with no workbook gets a new one with two sheets before anything is
            // written.
            if (ExcelApp.Workbooks.Count == 0)
            {
                ExcelApp.SheetsInNewWorkbook = 2;
                ExcelApp.Workbooks.Add();
            }


            // NewSheet takes precedence, and ClearSheet applies only when NewSheet is false.
            if (m_Options.NewSheet)
            {
                ExcelApp.Sheets.Add();
            }
            else if (m_Options.ClearSheet)
            {
                EraseContentAndFormatSheet();
            }
            // The layout is anchored at the active cell: with B5 active, the company goes in B5,
            // the book year in B6, the titles in row 8 across B to E, and the data from row 9.
            var RowCurrent = m_ExcelApp.ActiveWindow.ActiveCell.Row;
            var ColCurrent = m_ExcelApp.ActiveWindow.ActiveCell.Column;

            if (RowCurrent == 0 & ColCurrent == 0)
            { // if unselected
                RowCurrent = 1;
                ColCurrent = 1;
            }
            Excel.Worksheet ActSheet = (Excel.Worksheet)ExcelApp.ActiveSheet;
            CurrentRow = 0;

            m_ExcelApp.DisplayAlerts = false;

            // Les titres des colonnes
            if (m_Options.WithTitle)
            {
                var writeRange = ActSheet.Cells[RowCurrent + 3, ColCurrent] as Excel.Range;
                writeRange.FormulaArray = "Section";
                writeRange.Interior.ColorIndex = 15d;
                writeRange = ActSheet.Cells[RowCurrent + 3, ColCurrent + 1] as Excel.Range;
                writeRange.FormulaArray = "Referency";
                writeRange.Interior.ColorIndex = 15d;
                writeRange = ActSheet.Cells[RowCurrent + 3, ColCurrent + 2] as Excel.Range;
                writeRange.FormulaArray = "Name";
                writeRange.Interior.ColorIndex = 15d; // Gray
                writeRange = ActSheet.Cells[RowCurrent + 3, ColCurrent + 3] as Excel.Range;
                writeRange.FormulaArray = "Category";
                writeRange.Interior.ColorIndex = 15d;
            }
            CurrentRow = RowCurrent + 4;

            // A blank category means no filter; otherwise it becomes CATEGORY = 'value' quoted
            // through FilterLiteral.
            if (Category.Trim() == "")
            {
                strCrit1 = "";
            }
            else
                strCrit1 = "CATEGORY = " + FilterLiteral(Category.Trim()) + " ";

            // SectionAna 0 lists every account. Otherwise the keys run from
            // SectionAna+StartAccount to SectionAna+EndAccount, so 2 with "100" and "199" gives
            // "2100" to "2199", with no trimming or upper-casing here.
            if (SectionAna == 0)
            {
                m_CurrentDB.AddQuery("ANF", "BROWSEANF", "NUMBER", strCrit1, 0);
                m_CurrentDB.ActivateQuery("BROWSEANF");
                m_CurrentDB.MoveTop();
            }
            else
            {
                m_CurrentDB.AddQuery("ANF", "BROWSEANF", "NUMBER", strCrit1, 0, SectionAna.ToString() + StartAccount, SectionAna.ToString() + EndAccount);
                m_CurrentDB.ActivateQuery("BROWSEANF");
                m_CurrentDB.MoveTop();
            }

            while (!m_CurrentDB.SelectionEof())
            {
                Excel.Range writeRange = ActSheet.Cells[CurrentRow, ColCurrent] as Excel.Range;
                string tmpValue = "0";
                // A null TYPE falls back to "0" before the conversion, so such accounts show
                // SectionName(0).
                var valTmp = m_CurrentDB.GetFieldValue("ANF->TYPE");
                if (valTmp is not null)
                    tmpValue = valTmp.ToString();
                writeRange.FormulaArray = m_ParamAna.SectionName(System.Convert.ToInt32(tmpValue));

                writeRange = ActSheet.Cells[CurrentRow, ColCurrent + 1] as Excel.Range;
                writeRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
                tmpValue = "";
                // NUMBER is written as the raw field object in a right-aligned cell, and a null
                // value leaves that cell untouched.
                valTmp = m_CurrentDB.GetFieldValue("ANF->NUMBER");
                if (valTmp is not null)
                    writeRange.FormulaArray = valTmp;

                writeRange = ActSheet.Cells[CurrentRow, ColCurrent + 2] as Excel.Range;
                tmpValue = "";
                valTmp = m_CurrentDB.GetFieldValue("ANF->NAME1");
                if (valTmp is not null)
                    tmpValue = valTmp.ToString();
                writeRange.FormulaArray = tmpValue;

                writeRange = ActSheet.Cells[CurrentRow, ColCurrent + 3] as Excel.Range;
                tmpValue = "";
                valTmp = m_CurrentDB.GetFieldValue("ANF->CATEGORY");
                if (valTmp is not null)
                    tmpValue = valTmp.ToString();
                writeRange.FormulaArray = tmpValue;

                m_CurrentDB.MoveNext();
                CurrentRow = CurrentRow + 1;
            }
            for (lnAna = ColCurrent;
                lnAna <= ColCurrent + 3; lnAna = lnAna + 1)
            {
                var ColumnRange = ActSheet.Columns[lnAna, System.Type.Missing] as Excel.Range;
                ColumnRange.AutoFit();
            }
            // The sheet name joins the list title, the MsgT(80) word and the time as HH mm ss,
            // then is cut to 31 characters, the sheet-name length Excel accepts.
            string strTitleSheet = MsgT(100) + Tools.Tools.InsertCharInString("", ' ', 1) + MsgT(80) + Tools.Tools.InsertCharInString("", ' ', 1) + System.DateTime.Now.ToString("HH mm ss");
            if (strTitleSheet.Length >= 31)
                strTitleSheet = strTitleSheet.Substring(0, 31);
            ActSheet.Name = strTitleSheet;
            var writeRange1 = ActSheet.Cells[RowCurrent, ColCurrent] as Excel.Range;
            // The company and book-year lines fill the anchor row and the row after it, above the
            // gap left for the titles.
            writeRange1.FormulaArray = MsgT(40) + m_SocParam.SocName;
            writeRange1 = ActSheet.Cells[RowCurrent + 1, ColCurrent] as Excel.Range;
            writeRange1.FormulaArray = MsgT(50) + m_SocParam.CurrentBookYearName;

            m_ExcelApp.DisplayAlerts = true;
        }

        /// <summary>
        /// Two steps: the first switch picks the French, Dutch and English texts for 40, 50, 80 or
        /// 100 (any other number gives ""), and the second chooses by WbLanguage, with French as
        /// the fallback.
        /// </summary>
        private string MsgT(int NumMsg)
        {
            string msgfr = "";
            string msgnl = "";
            string msgen = "";

            switch (NumMsg)
            {
                case 40:
                    {
                        msgfr = "Dossier ";
                        msgnl = "Dossier ";
                        msgen = "Dossier ";
                        break;
                    }

                case 50:
                    {
                        msgfr = "Exercice ";
                        msgnl = "Boekjaar ";
                        msgen = "Bookyear ";
                        break;
                    }

                case 80:
                    {
                        msgfr = "à";
                        msgnl = "tot";
                        msgen = "to";
                        break;
                    }

                case 100:
                    {
                        msgfr = "Liste des comptes analytiques";
                        msgnl = "Lijst van de analytische rekeningen";
                        msgen = "Cost accounts list";
                        break;
                    }
            }

            string msgret = "";
            switch (WbLanguage)
            {
                case "N":
                    {
                        msgret = msgnl;
                        break;
                    }

                case "E":
                    {
                        msgret = msgen;
                        break;
                    }

                default:
                    {
                        msgret = msgfr;
                        break;
                    }
            }
            return msgret;
        }

        /// <summary>
        /// Returns an Analytical that shares FieldS and the DB, with DetermineSection set to
        /// Section followed by the trimmed Plan, so "A" and " 2 " give "A2"; no other property is
        /// set here.
        /// </summary>
        public Analytical WichSectionPlan(string Section, string Plan)
        {
            Analytical mAnalytical = new Analytical();

            mAnalytical.FieldS = FieldS;
            mAnalytical.Db = m_CurrentDB;
            mAnalytical.DetermineSection = Section + Plan.Trim();
            return mAnalytical;

        }

        /// <summary>
        /// Stores a period range directly, without ValidatePeriod or name conversion. Each item is
        /// parsed as an integer and zero-padded, so "3,12" gives "03,12", and an item that does not
        /// parse becomes blank, so "x,5" gives ",05". SocParam must be set because SigIndiceOfYear
        /// is called first.
        /// </summary>
        public void NotPeriodRange(string vNewValue)
        {
            Periods ArrayPeriod = new Periods();
            string[] strPeriod = new string[2];
            ArrayPeriod.BookYearNum = m_SocParam.SigIndiceOfYear(0);
            int tmp_num = 0;
            string tmp_str = Tools.Tools.GetItemFromList(vNewValue, 1L);
            try
            {
                tmp_num = int.Parse(tmp_str);
                strPeriod[0] = tmp_num.ToString("00");
            }
            catch
            {
                strPeriod[0] = "";
            }
            tmp_num = 0;
            tmp_str = Tools.Tools.GetItemFromList(vNewValue, 2L);
            try
            {
                tmp_num = int.Parse(tmp_str);
                strPeriod[1] = tmp_num.ToString("00");
            }
            catch
            {
                strPeriod[1] = "";
            }
            ThePeriodRange = strPeriod[0] + "," + strPeriod[1];
        }

        /// <summary>
        /// Pushes the current DB, SocParam and ParamAna into Fields before loading, so call it
        /// after those are set; it does nothing when FieldS is null.
        /// </summary>
        public void LoadFieldDefs()
        {
            if (m_Fields is not null)
            {
                m_Fields.CurrentDB = CurrentDB;
                m_Fields.CurrentSocParam = m_SocParam;
                m_Fields.ParamAnalytical = m_ParamAna;
                m_Fields.LoadFieldDefs();
            }
        }
    }
}
