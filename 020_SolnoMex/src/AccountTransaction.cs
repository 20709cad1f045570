/*
 * Queries general, customer and supplier accounts and their transactions through the Db query
 * layer, totals balances and turnover, and writes transaction lists into the active Excel
 * worksheet. A caller sets Type, ThePeriodRange, TheBookyearNum and WithMatched, then assigns
 * Range: that setter stores the account scope in pScope and the period bounds in pRange, and
 * builds the LIST query on the transaction table. The export, Balance, FastBalance, BalanceCur,
 * Turnover and TurnoverAcc members read pScope, pRange and LIST, so Range has to be set before
 * them. Named queries such as LIST, BROGEN, BROWSEING and BROWSET are rebuilt on each call and
 * share one Db cursor, so nested lookups save and restore the active query or alias. Opening
 * amounts come from CalcReport and Solde67, and confidential accounts are masked with asterisks
 * unless IsAccessToAllAccounts is set.
 */
using System;
using System.Linq;
using SolnoMex.Tools;
using static SolnoMex.ObdalinObject64;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace SolnoMex
{
    /// <summary>
    /// Exposed to COM with a fixed GUID, so COM clients can create the class and call its public
    /// members, properties and export methods through IAccountTransaction.
    /// </summary>
    [ComVisible(true), Guid("b353f61d-e931-49ce-9b98-5bb8eff0143e"),]
    public class AccountTransaction : Classes.Inner_Object.Data, IAccountTransaction
    {
        //*****************************************************************************/
        // Account's Transaction Query class
        //*****************************************************************************/
        private const string CODEEURO = "EUR";
        /// <summary>
        /// Central-account code that CalcReport and BalanceCur compare with the trimmed CENTRALID
        /// field; an account carrying it gets the class 6/7 total held in TotClasse67 instead of
        /// its own amounts.
        /// </summary>
        private const string CENTRREP67 = "REP67";
        /// <summary>
        /// Copy of SocParam.IsYear1BEFYear2EUR that Balance, FastBalance, TurnoverAcc and Turnover
        /// store before their loops; CalcReport reads it only in the full-report branch of the
        /// REP67 case, to zero the amount.
        /// </summary>
        private bool SocYear1BefYear2Eur = false;
        /// <summary>
        /// Fixed divisor for year-one amounts when SocParam.IsYear1BEFYear2EUR is true; results are
        /// rounded to two decimals, so a difference of 403.399 becomes 403.399 / 40.3399 = 10.00.
        /// </summary>
        private const decimal COURSEURO = 40.3399m;
        /// <summary>
        /// Running total of TOTDEB1 minus TOTCRE1 over the accounts Solde67 selects; CalcReport and
        /// BalanceCur read it for the REP67 account, so Solde67 must run before it is used in those
        /// branches.
        /// </summary>
        decimal TotClasse67 = 0.0m;
        /// <summary>
        /// Static, so it is shared by every instance: IsAccountIsConfidential stores here the
        /// trimmed number of the last account it found secret and answers true at once when asked
        /// about that number again.
        /// </summary>
        public static string CurrentValueOfAcf = "";

        /// <summary>
        /// Account scope per query type: the row is the Type value (0 general, 1 customer, 2
        /// supplier), column 0 holds the first account and column 1 the last. The Range setter
        /// fills only the row of the current Type.
        /// </summary>
        string[,] pScope = new string[3, 2];
        /// <summary>
        /// Period bounds taken from ThePeriodRange by the Range setter; both are cleared when
        /// TheBookyearNum is 0. Balance, FastBalance and the Turnover members append them to
        /// transaction keys or compare them with PERIOD.
        /// </summary>
        string[] pRange = new string[2];

        /// <summary>
        /// Set by Balance, FastBalance and the Turnover members from SocParam.IsFullBookYearReport;
        /// CalcReport reads it to decide whether class 6/7 accounts get their own year-one balance.
        /// </summary>
        bool m_SocIsFullReport = false;
        /// <summary>
        /// Get if it's the full book report. It's defined after the open
        /// </summary>
        public bool SocIsFullReport
        {
            get
            {
                return m_SocIsFullReport;
            }
            set
            {
                this.m_SocIsFullReport = value;
            }
        }

        /// <summary>
        /// Type of query
        /// - 1 ' Customer's Accounts
        /// - 2 ' Supplier's Accounts
        /// - 0 ' General Accounts
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public int Type
        {
            get
            {
                return m_Type;
            }
            // Type selects the key prefix ("1", "2" or "3" for general-account keys) and also
            // indexes pScope, so any value outside 0 to 2 makes the Range setter throw
            // IndexOutOfRangeException and makes the switch statements build no query.
            set
            {
                m_Type = value;
            }
        }

        /// <summary>
        /// Comma-separated "start,end" period pair; the Range setter can replace it with converted
        /// period numbers, and an empty value means no period filter.
        /// </summary>
        string m_strThePeriodRange;
        /// <summary>
        /// Book-year number used by the Number and Range setters to add a fiscal-year clause, and
        /// turned into a key part by ValYear in the balance members; 0 means no book-year filter.
        /// </summary>
        int m_nTheBookyearNum;

        /// <summary>
        /// When true, the exports write real amounts for secret accounts and the balance members
        /// skip the confidentiality scan, so no total is replaced by asterisks.
        /// </summary>
        bool m_bIsAccessToAllAccounts = false;
        /// <summary>
        /// True if  the current user has a right to display all confidential accounts
        /// </summary>
        public bool IsAccessToAllAccounts
        {
            get
            {
                return m_bIsAccessToAllAccounts;
            }
            set
            {
                m_bIsAccessToAllAccounts = value;
            }
        }

        /// <summary>
        /// ExportExcelWithReport2Thread turns a non-blank value into a CATEGORY filter on the
        /// account query; ExportXL2Thread instead compares it, trimmed, with each account's
        /// category from GetAccountCategory.
        /// </summary>
        string m_nCategoryFilter = "";
        /// <summary>
        /// Category of the accounts to export
        /// </summary>
        public string CategoryFilter
        {
            get
            {
                return m_nCategoryFilter;
            }
            set
            {
                m_nCategoryFilter = value;
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public AccountTransaction()
        {
            // Starting with an empty period range means the Range setter adds no period bounds
            // until a caller sets ThePeriodRange; matched entries stay excluded until WithMatched
            // is set.
            m_strThePeriodRange = "";
            m_bnWithMatched = false;
        }
        /// <summary>
        /// Return the field value condition the current category
        /// </summary>
        /// <param name="FieldName"></param>
        /// <returns></returns>
        public object fieldvalue(string FieldName)
        {
            // Field names are upper-cased, so "amount" and "AMOUNT" read the same field.
            string fld = FieldName.ToUpper();

            // LIST is reactivated and moved to its first record, so the value always comes from
            // the first record of LIST, whatever record was current before; the cursor stays there
            // afterwards.
            Db.ActivateQuery("LIST");
            Db.MoveTop();
            var ret = Db.GetFieldValue(fld);
            if (ret != null)
            {
                return ret;
            }
            // A null field value is returned as an empty string, so COM callers never receive
            // null.
            return "";
        }
        /// <summary>
        /// Return the field value condition the curretn category on indice
        /// </summary>
        /// <param name="FieldNum"></param>
        /// <returns></returns>
        public object fieldvalue(int FieldNum)
        {
            // Looks up the field name in m_FieldS by number, counting the same way the export
            // loops do with Item(1) to Item(Count), then reads it from the first record of LIST
            // like the string overload.
            string fld = m_FieldS.Item(FieldNum).Name;

            Db.ActivateQuery("LIST");
            Db.MoveTop();
            var ret = Db.GetFieldValue(fld);
            if (ret != null)
            {
                return ret;
            }
            return "";
        }
        /// <summary>
        /// Number Seek in query 
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string Number
        {
            // Setting Number seeks the account and then builds EXTRACTTRANSACTION with the
            // transactions of that single account; when Db is set, LIST stays on the account table
            // and the extraction query is left active at its first record.
            get { return m_sValue; }
            set
            {
                m_sValue = value;
                if (Db != null)
                {
                    // Account keys carry a one-character prefix for the account kind: "1"
                    // customer, "2" supplier, "3" general. The scope uses the untrimmed value
                    // while the seek uses the trimmed one.
                    switch (Type)
                    {
                        case 1:         //' Customers Accounts
                            Db.AddQuery("CSF", "LIST", "NUMBER", "", 0, "1" + value, "1" + value);
                            Db.ActivateQuery("LIST");
                            Db.SeekKey("1" + value.Trim());
                            break;
                        case 2:		//' Suppliers Accounts
                            Db.AddQuery("CSF", "LIST", "NUMBER", "", 0, "2" + value, "2" + value);
                            Db.ActivateQuery("LIST");
                            Db.SeekKey("2" + value.Trim());
                            break;
                        case 0: //' General Accounts
                            // The general-account index name ends with
                            // SocParam.SigIndiceOfYear(0); for example a result of 2 selects index
                            // "GLNUMBER2".
                            Db.AddQuery("ACF", "LIST", "GLNUMBER" + SocParam.SigIndiceOfYear(0), "", 0, "3" + value, "3" + value);
                            Db.ActivateQuery("LIST");
                            Db.SeekKey("3" + value.Trim());
                            break;
                    }
                }

                // ThePeriodRange is read as a comma-separated pair; for "01,03" strRange becomes
                // {"01","03"}.
                var strRange = new string[2];
                strRange[0] = Tools.Tools.GetItemFromList(ThePeriodRange, 1);
                strRange[1] = Tools.Tools.GetItemFromList(ThePeriodRange, 2);

                // Filter link with Period
                string Filter = "";
                // Clearing the scope first keeps an earlier scope from narrowing the queries built
                // below.
                Db.sx_SetScope("", "");

                // The book year goes through ShortLabel, GetBookyearNumFromName and ValYear, and
                // the result is compared with the field named by ConstVariables.FISCANNUS; this
                // setter quotes the value with double quotes.
                if (TheBookyearNum != 0)
                {
                    string vF = Tools.Tools.ValYear(SocParam.GetBookyearNumFromName(SocParam.ShortLabel(TheBookyearNum)));
                    Filter = ConstVariables.FISCANNUS + "=\"" + vF + "\"";
                }

                // Clauses are joined with " .AND. " only when something precedes them, so with no
                // book year the filter starts directly with ISMATCHED =.F.
                if (!WithMatched)
                {
                    // don't select the match entries
                    Filter = Filter + (Filter.Trim() == "" ? "" : " .AND. ") + "ISMATCHED =.F.";
                }

                // Both bounds must be non-blank to add the period clause. With a book year,
                // WithMatched false and range "01,03" the result is the year clause .AND.
                // ISMATCHED =.F. .AND. PERIOD>="01" .AND. PERIOD<="03".
                if (strRange[0].Trim() != "" & strRange[1].Trim() != "")
                {
                    if (Filter.Trim() == "")
                    {
                        Filter = "PERIOD>=\"" + strRange[0] + "\" .AND. PERIOD<=\"" + strRange[1] + "\"";
                    }
                    else
                    {
                        Filter = Filter + " .AND. PERIOD>=\"" + strRange[0] + "\" .AND. PERIOD<=\"" + strRange[1] + "\"";
                    }
                }

                // Transactions of general accounts are keyed on the GL index without a prefix;
                // customer and supplier transactions use GLCUSTSUPP with the same "1" or "2"
                // prefix as the account keys.
                switch (Type)
                {
                    case 0:
                        Db.AddQuery("ACT", "EXTRACTTRANSACTION", "GL", Filter, 0, value, value, "NO COMMENT");
                        Db.ActivateQuery("EXTRACTTRANSACTION");
                        Db.MoveTop();
                        break;
                    case 1:
                        Db.AddQuery("ACT", "EXTRACTTRANSACTION", "GLCUSTSUPP", Filter, 0, "1" + value, "1" + value, "NO COMMENT");
                        Db.ActivateQuery("EXTRACTTRANSACTION");
                        Db.MoveTop();
                        break;
                    case 2:
                        Db.AddQuery("ACT", "EXTRACTTRANSACTION", "GLCUSTSUPP", Filter, 0, "2" + value, "2" + value, "NO COMMENT");
                        Db.ActivateQuery("EXTRACTTRANSACTION");
                        Db.MoveTop();
                        break;
                }
            }
        }
        /// <summary>
        /// Get the period range
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string ThePeriodRange { get => m_strThePeriodRange; set => m_strThePeriodRange = value; }

        public int TheBookyearNum { get => m_nTheBookyearNum; set => m_nTheBookyearNum = value; }

        bool m_bnWithMatched = false;
        /// <summary>
        /// True to include the matched entries
        /// </summary>
        public bool WithMatched { get => m_bnWithMatched; set => m_bnWithMatched = value; }

        Param m_Param;
        /// <summary>
        /// Parameters of the book years
        /// </summary>
        public Param Param { get => m_Param; set => m_Param = value; }

        /// <summary>
        /// Scope for the query
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string Range
        {
            set
            {
                // copy Scope
                pScope[Type, 0] = Tools.Tools.GetItemFromList(value, 1);
                pScope[Type, 1] = Tools.Tools.GetItemFromList(value, 2);
                if (pScope[Type, 1].Trim() == "")
                {
                    pScope[Type, 1] = pScope[Type, 0];
                }
                // transform period like 2010/01 to 1001
                try
                {
                    // Period labels are converted to period numbers only when ThePeriodRange
                    // starts with something other than a digit; a range that already starts with a
                    // digit is kept as it is.
                    if (ThePeriodRange != null)
                    {
                        // An empty ThePeriodRange makes Substring throw; the catch below then
                        // keeps the empty value, so no period bounds are set. A null Param also
                        // lands in that catch and leaves the labels unconverted.
                        if (!int.TryParse(ThePeriodRange.Substring(0, 1), out _) && ThePeriodRange.Substring(0, 1) != "0")
                        {
                            string P1, P2;
                            P1 = TranformPeriodToVal(Tools.Tools.GetItemFromList(ThePeriodRange, 1));
                            P2 = TranformPeriodToVal(Tools.Tools.GetItemFromList(ThePeriodRange, 2));
                            ThePeriodRange = P1 + "," + P2;
                        }
                    } else {
                        // Null becomes empty here so the GetItemFromList calls below receive a
                        // string.
                        ThePeriodRange = "";
                    }

                }
                catch
                {
                    // Only a null range is repaired; any other failure during conversion leaves
                    // ThePeriodRange as it was before the try.
                    if (ThePeriodRange == null)
                    {
                        ThePeriodRange = "";
                    }
                }

                // pRange keeps these bounds for the balance members, which append them to
                // transaction keys after the account and book-year parts.
                pRange[0] = Tools.Tools.GetItemFromList(ThePeriodRange, 1);
                pRange[1] = Tools.Tools.GetItemFromList(ThePeriodRange, 2);
                // Filter links with period on bookyear
                var Filter = "";
                Db.sx_SetScope("", "");

                // This setter quotes the book-year value with single quotes, unlike the Number
                // setter.
                if (TheBookyearNum != 0)
                {
                    string vF = Tools.Tools.ValYear(SocParam.GetBookyearNumFromName(SocParam.ShortLabel(TheBookyearNum)));

                    Filter = ConstVariables.FISCANNUS + "='" + vF + "'";
                }
                else
                {
                    // Without a book year, transactions whose DBKCODE is REOPEN are excluded and
                    // the period bounds are cleared, so every period is taken and the balance keys
                    // get empty period parts.
                    Filter = "DBKCODE <> 'REOPEN'";
                    pRange[0] = "";
                    pRange[1] = "";
                }
                if (!WithMatched)
                {
                    // don't select the match entries
                    Filter = Filter + (Filter.Trim() == "" ? "" : " .AND. ") + "ISMATCHED =.F.";
                }

                // For example, book year set, WithMatched false and pRange {"01","12"} gives: year
                // clause .AND. ISMATCHED =.F. .AND. PERIOD>='01' .AND. PERIOD<='12'.
                if (pRange[0].Trim() != "" & pRange[1].Trim() != "")
                {
                    if (Filter.Trim() == "")
                    {
                        Filter = "PERIOD>='" + pRange[0] + "' .AND. PERIOD<='" + pRange[1] + "'";
                    }
                    else
                    {
                        Filter = Filter + " .AND. PERIOD>='" + pRange[0] + "' .AND. PERIOD<='" + pRange[1] + "'";
                    }
                }

                // LIST is only defined here, not activated; callers such as the export threads
                // activate LIST and move to its top themselves.
                switch (Type)
                {
                    case 0:
                        // General-account transactions use the scope without a prefix, while
                        // customers and suppliers add "1" or "2" to both ends.
                        Db.AddQuery("ACT", "LIST", "GL", Filter, 0, pScope[0, 0], pScope[0, 1], "NO COMMENT");
                        break;
                    case 1:
                        Db.AddQuery("ACT", "LIST", "GLCUSTSUPP", Filter, 0, "1" + pScope[1, 0], "1" + pScope[1, 1], "NO COMMENT");
                        break;
                    case 2:
                        Db.AddQuery("ACT", "LIST", "GLCUSTSUPP", Filter, 0, "2" + pScope[2, 0], "2" + pScope[2, 1], "NO COMMENT");
                        break;
                }
            }
        }
        /// <summary>
        /// Convert a period label into its period number in the current book year
        /// </summary>
        /// <returns></returns>
        private string TranformPeriodToVal(string per)
        {
            // Takes the element at index 1 of the Periods of the current book year
            // (Param.CurrentBookYearNumber) and lets its NumOfPeriod map the label; Param must be
            // set, otherwise the Range setter's catch absorbs the exception.
            return Param.BookYears.GetBookYearWithBookYearNum(Param.CurrentBookYearNumber).Periods.ElementAt(1).NumOfPeriod(per);
        }
        /// <summary>
        /// Export result of query in excel
        /// </summary>
        public void ExportXL()
        {

        }
        /// <summary>
        /// Option associated to the current query
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        Options m_Options = null;
        /// <summary>
        /// Both export threads read NewSheet, ClearSheet and WithTitle from Options and stop with a
        /// logged error when it is null.
        /// </summary>
        public Options Options { get => m_Options; set => m_Options = value; }
        /// <summary>
        /// Both export threads write "row;total" into this text box whenever the current row number
        /// is a multiple of 100.
        /// </summary>
        protected Microsoft.Vbe.Interop.Forms.TextBox m_pObj_callBack;
        /// <summary>
        /// Callback to update the user interface or somthing else
        /// </summary>
        /// <param name="CallbackObject"></param>
        public void InitializeCallBack(Microsoft.Vbe.Interop.Forms.TextBox CallbackObject)
        {
            // Stores the text box only; the export threads read the field without synchronisation,
            // so it should be set before an export starts.
            m_pObj_callBack = CallbackObject;
        }
        /// <summary>
        /// Return the CalcReport amount
        /// </summary>
        /// <param name="GNlorCOU">GNlorCOU-General Account or Customer Supplier Account</param>
        /// <param name="QueryName">QueryName</param>
        /// <param name="Total">Total</param>
        /// <returns></returns>
        private decimal CalcReport(string GNlorCOU,string QueryName="",string Total="")
        {
            // Gets the opening amount of the current account record from its year-one totals.
            // Callers position the account alias (ACF or CSF) first, and QueryName tells Solde67
            // which query to restore afterwards.
            decimal new_body = 0.0m;
            if (GNlorCOU == "ACF")
            {
                
                // The first character of NUMBER is looked up in "67", so accounts starting with 6
                // or 7 are skipped unless the full book year is reported. NUMBER must be non-empty
                // for Substring(0,1).
                if ("67".IndexOf(Db.sx_GetString("NUMBER").Substring(0, 1)) == -1 | SocIsFullReport == true)
                {
                    // Without the mixed-currency case the amount is simply totdeb1 minus totcre1,
                    // e.g. 1200 - 200 = 1000.
                    if (!SocParam.IsYear1BEFYear2EUR) {
                           new_body = Db.sx_GetDouble("totdeb1") - Db.sx_GetDouble("totcre1");
                    }
                    else
                    {
                        // Adding a space before Substring(0,1) keeps an empty CENTRALID from
                        // throwing; accounts whose currency is EUR and whose CENTRALID starts with
                        // F take totcur1 directly instead of a converted amount.
                        if (Db.sx_GetString("ACF->CURRENCY") == CODEEURO & (Db.sx_GetString("ACF->CENTRALID") + " ").Substring(0, 1) == "F")
                        {
                            new_body = Db.sx_GetDouble("totcur1");
                        }
                        else
                        {
                            // Other accounts divide the year-one balance by COURSEURO and round to
                            // two decimals: (1000 - 193.3195) / 40.3399 gives 20.00.
                            new_body = System.Math.Round((Db.sx_GetDouble("totdeb1") - Db.sx_GetDouble("totcre1")) / COURSEURO, 2);
                        }
                    }
                }
                
                
                // The REP67 account replaces whatever was computed above with the class 6/7 total,
                // unless the full book year is reported.
                if (Db.sx_GetString("CENTRALID").Trim() == CENTRREP67)
                {
                    // In the non-full report the REP67 account carries the summed 6/7 result,
                    // since those accounts were skipped individually above.
                    if (!SocIsFullReport)
                    {
                        // Solde67 is recomputed only in this branch; the converted branch below
                        // divides whatever TotClasse67 already holds.
                        if (!SocParam.IsYear1BEFYear2EUR)
                        {
                            if (QueryName.Trim() != "")
                            {
                                Solde67(QueryName);
                            }
                            else
                            {
                                Solde67();
                            }
                            new_body = TotClasse67;
                        }
                        else
                        {
                            // For example TotClasse67 = 403.399 gives 403.399 / 40.3399 = 10.00.
                            new_body = System.Math.Round(TotClasse67 / COURSEURO, 2);
                        }
                    }
                    else
                    {
                        // In the full report the REP67 account keeps the amount from above, except
                        // when the stored SocYear1BefYear2Eur flag is set, which forces zero.
                        if (SocYear1BefYear2Eur == true)
                        {
                            new_body = 0;
                        }
                    }
                }
            }
            else
            {
                if (!SocParam.IsYear1BEFYear2EUR)
                {
                    new_body = new_body + Db.sx_GetDouble("totdeb1") - Db.sx_GetDouble("totcre1");
                }
                else
                {
                    new_body = new_body + System.Math.Round((Db.sx_GetDouble("totdeb1") - Db.sx_GetDouble("totcre1")) / COURSEURO, 2);
                }
            }
            
            // "D" keeps only debit results and "C" only credit results: -150 becomes 0 under "D"
            // and stays -150 under "C"; any other value, including "", leaves the amount
            // unchanged.
            switch (Total)
            {
                case "D":
                    {
                        if (new_body < 0)
                        {
                            new_body = 0;
                        }
                        break;
                    }
                case "C":
                    {
                        if (new_body > 0)
                        {
                            new_body = 0;
                        }
                        break;
                    }
            }

            return new_body;
        }
        /// <summary>
        /// Extract Solde67 and store at the place of the variable Solde67 
        /// </summary>
        /// <param name="QueryName"></param>
        private void Solde67(string QueryName="")
        {
            // Without Db the method logs and returns, leaving TotClasse67 unchanged.
            if (Db == null)
            {
                Log.Error = "No db object initialized";
                return;
            }

            int oldrec;
            string oldquery = "";

            if (QueryName != "")
            {
                oldquery = QueryName;
            }
            // The record number is captured before UPD67 is activated so that the caller's
            // position can be restored once the sum is done.
            oldrec = Db.RecNo();
            // The scope "36" to "37" uses the same "3" prefix that marks general-account keys
            // elsewhere, so this selects general accounts whose numbers start in the 6 to 7 range.
            Db.AddQuery("ACF", "UPD67", "GLNUMBER" + SocParam.SigIndiceOfYear(0), "", 0, "36", "37", "NO COMMENT");
            Db.ActivateQuery("UPD67");
            Db.MoveTop();
            // Reset before summing so that repeated calls don't accumulate; each call gives the
            // current total only.
            TotClasse67 = 0;
            while (!Db.SelectionEof())
            {
                TotClasse67 = TotClasse67 + (Db.sx_GetDouble("TOTDEB1") - (Db.sx_GetDouble("TOTCRE1")));
                Db.MoveNext();
            }
            // The named query, or LIST by default, is reactivated before MoveAbsolute, so the
            // saved record number is applied in that query.
            if (QueryName != "")
            {
                Db.ActivateQuery(oldquery);
            }
            else
            {
                Db.ActivateQuery("LIST");
            }
            Db.MoveAbsolute(oldrec);
            return;
        }

        /// <summary>
        /// Detect confidential account
        /// </summary>
        /// <param name="StrNew"></param>
        private bool IsConfidential(string StrNew)
        {
            // Reads ACF->SECRET of the record that is current now; Convert.ToBoolean accepts
            // "True" or "False" in any case and throws FormatException for other text.
            object result = Db.GetFieldValue("ACF->SECRET");
            if (result != null && Convert.ToBoolean(result.ToString()))
                return true;
            return false;
        }
        /// <summary>
        /// Detect confidential account return bool
        /// </summary>
        private bool IsAccountConfidential()
        {
            // Scans from the current position to the end of the active selection and stops at the
            // first secret account, leaving the cursor there or at end-of-file; callers move to
            // the top before and after.
            while (!Db.SelectionEof())
            {
                object result = Db.GetFieldValue("ACF->SECRET");
                if (result != null && Convert.ToBoolean(result.ToString()))
                    return true;

                Db.MoveNext();
            }
            return false;
        }

        /// <summary>
        /// Exporte lista records in excel workbook with report amount
        /// </summary>
		public void ExportExcelWithReport2(string docname)
        {
            // Starts the export on a worker thread and returns at once without waiting;
            // IsThreadRunning tells when it has ended.
            m_docname = docname;
            // m_Thread is shared with ExportXL2, so starting one export replaces the reference to
            // the other.
            m_Thread = new System.Threading.Thread(ExportExcelWithReport2Thread);
            try
            {
                m_Thread.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Thread of the latest export started by ExportExcelWithReport2 or ExportXL2;
        /// IsThreadRunning reads it.
        /// </summary>
        private System.Threading.Thread m_Thread = null;
        private string m_docname;
        /// <summary>
        /// For each account in scope it writes an optional opening-amount row followed by one row
        /// per transaction, starting at the active cell, then formats the columns, sorts and
        /// optionally adds totals.
        /// </summary>
        private void ExportExcelWithReport2Thread()
        {
            int n;
            int lastrow, saverow, col;
            int x = 0;
            string sqlfilter = "";
            int noofrecs;
            string strfieldname = "";
            bool confidentiallabelset = false;

            decimal AmountReport;
            AmountReport = 0.0m;
            // Both checks return before Excel's settings are changed, so a missing object leaves
            // screen updating and calculation untouched.
            if (ExcelApp == null)
            {
                Log.Error = "No excel object";
                return;
            }
            if (m_Options == null)
            {
                Log.Error = "No option object";
                return;
            }
            // A workbook with three sheets is created when none is open, so ActiveWorkbook below
            // is not null.
            var oBooks = ExcelApp.Workbooks;
            if (oBooks.Count == 0)
            {
                ExcelApp.SheetsInNewWorkbook = 3;
                oBooks.Add();
            }

            // Screen updating and automatic calculation stay off for the whole write and are
            // turned back on at the end of the method.
            ExcelApp.ScreenUpdating = false;
            ExcelApp.Calculation = XlCalculation.xlCalculationManual;
            var oBook = ExcelApp.ActiveWorkbook;
            Sheets oSheets = oBook.Sheets;
            if (this.Options.NewSheet)
            {
                oSheets.Add();
            }
            else
            {
                if (this.Options.ClearSheet)
                {
                    ResetSheet();
                }
            }
            // Filter on the account category
            if (CategoryFilter != null && CategoryFilter.Trim() != "")
            {
                // Single quotes are removed from the category so it cannot end the quoted filter
                // value early; "A'B" becomes CATEGORY='AB'.
                sqlfilter = "CATEGORY='" + CategoryFilter.Replace("'", "") + "'";
            }
            // BROGEN lists the accounts to export, using the same "3", "1" or "2" prefix with the
            // scope of the current Type; strfieldname holds the alias used later to read NUMBER.
            switch (Type)
            {
                case 0:
                    Db.AddQuery("ACF", "BROGEN", "GLNUMBER2", sqlfilter, 0, "3" + pScope[Type, 0], "3" + pScope[Type, 1], "");
                    Db.ActivateQuery("BROGEN");
                    Db.MoveTop();
                    strfieldname = "ACF";
                    break;
                case 1:
                    Db.AddQuery("CSF", "BROGEN", "NUMBER", sqlfilter, 0, "1" + pScope[Type, 0], "1" + pScope[Type, 1], "");
                    Db.ActivateQuery("BROGEN");
                    Db.MoveTop();
                    strfieldname = "CSF";
                    break;
                case 2:
                    Db.AddQuery("CSF", "BROGEN", "NUMBER", sqlfilter, 0, "2" + pScope[Type, 0], "2" + pScope[Type, 1], "");
                    Db.ActivateQuery("BROGEN");
                    Db.MoveTop();
                    strfieldname = "CSF";
                    break;
            }
            // A second sheet is added when the workbook has fewer than two.
            if (oSheets.Count < 2)
            {
                oSheets.Add();
            }

            // Output starts at the active cell: lastrow is the next row to write, saverow
            // remembers the first row, and col is the first column.
            var _window = ExcelApp.ActiveWindow;
            var _activeSheet = (Microsoft.Office.Interop.Excel.Worksheet)_window.ActiveSheet;
            Range fcell = ExcelApp.ActiveCell;
            lastrow = fcell.Row;
            saverow = lastrow;
            col = fcell.Column;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // These are the column titles
            if (this.Options.WithTitle)
            {
                // Only visible fields get a title cell, so title columns line up with the data
                // columns, which also skip hidden fields.
                for (n = 1; n <= FieldS.Count; n++)
                {
                    if (FieldS.Item(n).Visible)
                    {
                        Range cell = _activeSheet.Cells[lastrow, col + x] as Range;
                        cell.FormulaArray = FieldS.Item(n).Name;
                        // AddComment throws when the cell already has a comment; the exception is
                        // swallowed and the caption is appended to the existing comment text
                        // below.
                        try
                        {
                            cell.AddComment();
                        }
                        catch { };
                        cell.Comment.Text(cell.Comment.Text() + FieldS.Item(n).Caption);
                        cell.Interior.ColorIndex = 15;
                        x++;
                        if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                        cell = null;
                    }
                }
                lastrow = lastrow + 1;
            }

            // The record count is taken from BROGEN and shown as the total in the progress text.
            noofrecs = Db.SelectionRecCount;
            Range _rangelist = _activeSheet.Cells;
            while (!Db.SelectionEof())
            {
                // Starting x at -col makes col + x equal 0, so the first visible value goes into
                // slot 0 of thepost.
                x = -col;
                // thepost has one slot per field, visible or not. Visible values are written from
                // index 0 onward, into the row that starts at the active cell's column.
                object[] thepost = new object[this.m_FieldS.Count];

                // Report amount of the account
                Db.ActivateAlias("ACT");
                // Assigning Range with "number,number" rebuilds LIST on the transaction table for
                // this one account, with the same period, book-year and matched filters.
                this.Range = Db.GetFieldValue(strfieldname + "->NUMBER")?.ToString() + "," + Db.GetFieldValue(strfieldname + "->NUMBER")?.ToString();
                // LIST is moved to its top so the transaction loop below starts at this account's
                // first transaction; then the account alias is made current for CalcReport.
                Db.ActivateQuery("LIST");
                Db.MoveTop();
                Db.ActivateAlias(strfieldname);
                // General accounts pass "BROGEN" so Solde67 restores that query; customer and
                // supplier accounts take the plain year-one balance.
                switch (Type)
                {
                    case 0:
                        AmountReport = CalcReport("ACF", "BROGEN");
                        break;
                    case 1:
                    case 2:
                        AmountReport = CalcReport("");
                        break;
                }
                Db.ActivateAlias("ACT");

                // An opening row is written only when the opening amount is non-zero.
                if (AmountReport != 0)
                {
                    Range cell1 = _rangelist[lastrow, col] as Range;
                    Range cell2 = _rangelist[lastrow, col + this.m_FieldS.Count - 1] as Range;
                    Range row = _activeSheet.get_Range(cell1, cell2);

                    // Only AMOUNTEUR, COMMENT and the account-number column of the current kind
                    // get values; other visible columns of the opening row stay empty.
                    for (n = 1; n <= FieldS.Count; n++)
                    {
                        // Every slot of the row is first set to empty, so a field that isn't
                        // filled leaves an empty cell rather than a value from the previous
                        // account.
                        thepost[col + x] = "";
                        if (FieldS.Item(n).Visible)
                        {
                            // The AMOUNTEUR column holds the opening amount, or asterisks when the
                            // current ACF record is secret.
                            if (FieldS.Item(n).Name.Trim() == "AMOUNTEUR")
                            {
                                if (IsConfidential(Db.sx_GetString("ACCOUNTGL")))
                                {
                                    thepost[col + x] = "*************";
                                }
                                else
                                {
                                    thepost[col + x] = AmountReport;
                                }
                                
                            }
                            else if (FieldS.Item(n).Name.Trim() == "COMMENT")
                            {
                                // The comment column gets the translated text with number 2020 for
                                // language "F".
                                thepost[col + x] = LanguageSwitcher.Translate(2020, "F");
                            }
                            else if (FieldS.Item(n).Name.Trim() == "ACCOUNTGL" && Type == 0)
                            {
                                var value = Db.GetFieldValue("ACF->NUMBER");
                                if (value != null) { 
                                    thepost[col + x] = value.ToString().TrimEnd();
                                }
                            }
                            else if (FieldS.Item(n).Name.Trim() == "ACCOUNTRP" && Type != 0)
                            {
                                var value = Db.GetFieldValue("CSF->NUMBER");
                                if (value != null)
                                {
                                    thepost[col + x] = value.ToString();
                                }
                            }
                            x++;
                        }
                    }
                    // The whole row is written in one set_Value call covering Count columns from
                    // col, which avoids a COM call per cell.
                    row.set_Value(System.Type.Missing, thepost);
                    if (Marshal.IsComObject(row)) Marshal.ReleaseComObject(row);
                    row = null;

                    if (Marshal.IsComObject(cell2)) Marshal.ReleaseComObject(cell2);
                    cell2 = null;
                    if (Marshal.IsComObject(cell1)) Marshal.ReleaseComObject(cell1);

                    lastrow++;
                }

                // Transactions of the account
                while (!Db.SelectionEof())
                {
                    // Inner loop over this account's transactions in LIST; the ACT alias was made
                    // current above so the field reads come from the transaction table.
                    Range cell1 = _rangelist[lastrow, col] as Range;
                    Range cell2 = _rangelist[lastrow, col + this.m_FieldS.Count - 1] as Range;
                    Range row = _activeSheet.get_Range(cell1, cell2);

                    // Clearing all slots first keeps values from the previous transaction out of
                    // columns this row doesn't fill.
                    for (n = 1; n <= FieldS.Count; n++)
                    {
                        thepost[n - 1] = "";
                    }
                    // Three ways to fill a row: full access writes every value, a secret account
                    // masks AMOUNT and AMOUNTEUR, and otherwise all values are written as for full
                    // access.
                    if (IsAccessToAllAccounts)
                    {
                        x = -col;
                        for (n = 1; n <= FieldS.Count; n++)
                        {
                            if (FieldS.Item(n).Visible)
                            {
                                // Fields with a non-blank Expression are skipped without advancing
                                // x, so they take no column in the sheet.
                                if (FieldS.Item(n).Expression.Trim() == "")
                                {
                                    // Date fields are passed as raw values so Excel stores real
                                    // dates that the column format below can display.
                                    if (FieldS.Item(n).Name == "DATEDOC" || FieldS.Item(n).Name == "DATE" || FieldS.Item(n).GetFieldType == "Date")
                                    {
                                        var value = Db.GetFieldValue(FieldS.Item(n).Name);
                                        if (value != null)
                                        {
                                            thepost[col + x] = value;
                                        }
                                    }
                                    else
                                    {
                                        var value = Db.GetFieldValue(FieldS.Item(n).Name);
                                        if (value != null)
                                        {
                                            if (FieldS.Item(n).GetFieldType.CompareTo("Numeric") == 0)
                                            {
                                                // Numeric values are formatted with the field's
                                                // Format through FormatValueToExcelString; other
                                                // values are trimmed at the end.
                                                thepost[col + x] = Tools.Tools.FormatValueToExcelString(value, FieldS.Item(n).Format);
                                            }
                                            else
                                            {
                                                thepost[col + x] = value.ToString().TrimEnd();
                                            }
                                        }
                                    }
                                    x++;
                                }
                            }
                        }
                    }
                    else if (IsConfidential(Db.sx_GetString("ACCOUNTGL")))
                    {
                        // Masked rows keep the non-amount columns readable so the transaction can
                        // still be identified.
                        x = -col;
                        for (n = 1; n <= FieldS.Count; n++)
                        {
                            thepost[col + x] = "";
                            if (FieldS.Item(n).Visible)
                            {
                                if (FieldS.Item(n).Expression.Trim() == "")
                                {
                                    if (FieldS.Item(n).Name == "AMOUNT" || FieldS.Item(n).Name == "AMOUNTEUR")
                                    {
                                        thepost[col + x] = "*************";
                                        // Once set, the flag stays set for the rest of the export
                                        // and turns every numeric total in the sum row into
                                        // asterisks.
                                        confidentiallabelset = true;
                                    }
                                    else if (FieldS.Item(n).Name == "DATEDOC" || FieldS.Item(n).Name == "DATE" || FieldS.Item(n).GetFieldType == "Date")
                                    {
                                        var value = Db.GetFieldValue(FieldS.Item(n).Name);
                                        if (value != null)
                                        {
                                            thepost[col + x] = value;
                                        }
                                    }
                                    else
                                    {
                                        var value = Db.GetFieldValue(FieldS.Item(n).Name);
                                        if (value != null)
                                        {
                                            if (FieldS.Item(n).GetFieldType.CompareTo("Numeric") == 0)
                                            {
                                                thepost[col + x] = Tools.Tools.FormatValueToExcelString(value, FieldS.Item(n).Format);
                                            }
                                            else
                                            {
                                                thepost[col + x] = value.ToString().TrimEnd();
                                            }
                                        }
                                    }
                                    x++;
                                }
                            }
                        }
                    }
                    else
                    {
                        x = -col;
                        for (n = 1; n <= FieldS.Count; n++)
                        {
                            if (FieldS.Item(n).Visible)
                            {
                                if (FieldS.Item(n).Expression.Trim() == "")
                                {
                                    // DUEDATE is treated as a date only in this branch.
                                    if (FieldS.Item(n).Name == "DATE" || FieldS.Item(n).Name == "DATEDOC" || FieldS.Item(n).Name == "DUEDATE" || FieldS.Item(n).GetFieldType == "Date")
                                    {
                                        var value = Db.GetFieldValue(FieldS.Item(n).Name);
                                        if (value != null)
                                        {
                                            thepost[col + x] = value;
                                        }
                                    }
                                    else
                                    {
                                        var value = Db.GetFieldValue(FieldS.Item(n).Name);
                                        if (value != null)
                                        {
                                            if (FieldS.Item(n).GetFieldType.CompareTo("Numeric") == 0)
                                            {
                                                thepost[col + x] = Tools.Tools.FormatValueToExcelString(value, FieldS.Item(n).Format);
                                            }
                                            else
                                            {
                                                thepost[col + x] = value.ToString().TrimEnd();
                                            }
                                        }
                                    }
                                    x++;
                                }
                            }
                        }
                    }
                    // Each transaction row is written in one call and its Range objects are
                    // released at once, so Excel does not keep one COM reference per row.
                    row.set_Value(System.Type.Missing, thepost);
                    if (Marshal.IsComObject(row)) Marshal.ReleaseComObject(row);
                    row = null;
                    if (Marshal.IsComObject(cell2)) Marshal.ReleaseComObject(cell2);
                    cell2 = null;
                    if (Marshal.IsComObject(cell1)) Marshal.ReleaseComObject(cell1);
                    cell1 = null;

                    lastrow++;
                    Db.MoveNext();
                }

                // The account query is advanced only after all of its transactions have been
                // written.
                Db.ActivateAlias(strfieldname);
                Db.MoveNext();

                // keep user informed but don't slow loading
                if (lastrow % 100 == 0)
                {
                    // Progress is reported only when lastrow is an exact multiple of 100; because
                    // an account can add several rows, some multiples can be passed over.
                    Microsoft.Vbe.Interop.Forms.TextBox txt = m_pObj_callBack;
                    if (txt != null)
                        txt.Text = lastrow.ToString() + ";" + noofrecs.ToString();
                    // Cancellation is checked only at those progress points, so the export can run
                    // on a while after m_pCancelProcess is set.
                    if (m_pCancelProcess == true)
                    {
                        break;
                    }
                }
            }

            // Format Sheet Columns
            x = 0;
            // x counts visible columns again so each format lands on the same column as its data.
            for (n = 1; n <= FieldS.Count; n++)
	        {
                if (FieldS.Item(n).Visible)
	            {
                    // The whole sheet column is formatted, so rows above and below the export get
                    // the same format.
                    Range cell = _activeSheet.Columns[col + x, System.Type.Missing] as Range;
                    // Date columns get a day/month/year format and are right-aligned here.
                    if (FieldS.Item(n).Name == "DATEDOC" || FieldS.Item(n).Name == "DATE" || FieldS.Item(n).GetFieldType == "Date")
	                {
                        cell.NumberFormat = "dd/mm/yyyy";
                        cell.HorizontalAlignment = XlHAlign.xlHAlignRight;
                        cell.AutoFit();
	                }
                    else
	                {
                        cell.NumberFormat = FieldS.Item(n).Format;
                        cell.WrapText = false;
                        cell.AutoFit();
	                }
                    // Numeric columns are right-aligned in both branches.
                    if (FieldS.Item(n).GetFieldType.CompareTo("Numeric") == 0)
	                {
                        cell.HorizontalAlignment = XlHAlign.xlHAlignRight;
	                }
                    x++;
                    if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                    cell = null;
	            }
                
            }
            // Sort data columns
            if(SortOrder>0)
            {
                // With titles the sort starts one row lower so the title row stays in place.
                if (m_Options.WithTitle)
                {
                    saverow++;
                }
                // The sort range runs from the first data row to the last written row (lastrow -
                // 1) across the x visible columns.
                Range plage1 = _rangelist[saverow, col] as Range;
                Range plage2 = _rangelist[lastrow - 1, col + x - 1] as Range;
                Range cell = _activeSheet.get_Range(plage1, plage2);
                // The sort key is column SortOrder counted inside the range, ascending, with no
                // header row.
                cell.Sort(cell.Columns[SortOrder, System.Type.Missing], XlSortOrder.xlAscending, System.Type.Missing, System.Type.Missing, XlSortOrder.xlAscending, System.Type.Missing, XlSortOrder.xlAscending, XlYesNoGuess.xlNo, System.Type.Missing, System.Type.Missing, XlSortOrientation.xlSortColumns, XlSortMethod.xlPinYin, XlSortDataOption.xlSortNormal, XlSortDataOption.xlSortNormal, XlSortDataOption.xlSortNormal);
                if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                cell = null;
                if (Marshal.IsComObject(plage1)) Marshal.ReleaseComObject(plage1);
                cell = null;
                if (Marshal.IsComObject(plage2)) Marshal.ReleaseComObject(plage2);
                cell = null;

            }

            // Calc and Format Data End
            x = 1;
            // x restarts at 1 because the SUM formula uses absolute R1C1 column numbers counted
            // from column 1.
            if (nCalcSum == true)
            {
                for (n = 1; n <= FieldS.Count; n++)
                {
                    if (FieldS.Item(n).Visible)
                    {
                        // The total row is lastrow + 1, which leaves the row at lastrow empty
                        // between the data and the totals.
                        Range cell = _activeSheet.Cells[lastrow + 1, x] as Range;
                        if ((Db.sx_FieldType(FieldS.Item(n).Name) == "I" || Db.sx_FieldType(FieldS.Item(n).Name) == "N") && !confidentiallabelset)
                        {
                            // For saverow 2, lastrow 10 and x 1 the text is "=SUM(R2C1:R10C1)";
                            // only fields whose Db type is "I" or "N" get a total.
                            cell.FormulaArray = "=SUM(R" + saverow + "C" + x + ":R" + lastrow + "C" + x + ")";
                            cell.Interior.ColorIndex = 15;
                         
                        }
                        else if ((Db.sx_FieldType(FieldS.Item(n).Name) == "I" | Db.sx_FieldType(FieldS.Item(n).Name) == "N") & confidentiallabelset)
                        {
                            // When any amount was masked, numeric totals are replaced by asterisks
                            // so a secret amount cannot be recovered by subtraction.
                            cell.FormulaArray = "***************";                            
                            cell.Interior.ColorIndex = 15;
                        }
                        x++;
                        if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                        cell = null;

                    }
                }
            }
            // Cursor, screen updating and automatic calculation are restored only when the method
            // reaches its end; the early returns happen before they were changed.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            ExcelApp.ScreenUpdating = true;
            ExcelApp.Calculation = XlCalculation.xlCalculationAutomatic;
            // The COM objects are released in order from the smallest (the cell range) to the
            // largest (the workbooks collection).
            if (Marshal.IsComObject(_rangelist)) Marshal.ReleaseComObject(_rangelist);
            _rangelist = null;
            if (Marshal.IsComObject(_activeSheet)) Marshal.ReleaseComObject(_activeSheet);
            _activeSheet = null;
            if (Marshal.IsComObject(oSheets)) Marshal.ReleaseComObject(oSheets);
            oSheets = null;
            if (Marshal.IsComObject(oBook)) Marshal.ReleaseComObject(oBook);
            oBook = null;
            if (Marshal.IsComObject(oBooks)) Marshal.ReleaseComObject(oBooks);
            oBooks = null;
        }
        /// <summary>
        /// Exportr DataRS into Excel with report
        /// </summary>
        /// <param name="docname"></param>
        public void ExportXL2(string docname)
        {
            // Runs ExportXL2Thread on a worker thread and waits for it, keeping the caller's
            // message loop alive while it runs.
            m_docname = docname;
            m_Thread = new System.Threading.Thread(ExportXL2Thread);
            try
            {
                m_Thread.Start();
                // The caller stays blocked here, pumping Windows messages, until the thread has
                // ended.
                while (m_Thread.IsAlive)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception e)
            {
                // Only exceptions from starting the thread are caught and printed; exceptions
                // inside the thread are not caught here.
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Check if the transction thread is running.
        /// </summary>
        /// <returns></returns>
		public bool IsThreadRunning()
        {
            // Returns false when no export has started yet.
            if (m_Thread != null)
            {
                // True until the thread has ended, also while it is blocked or sleeping.
                return m_Thread.IsAlive;
            }
            else return false;
        }
        private void ExportXL2Thread()
        {
            int n;
            int lastrow, saverow, col;
            int x = 0;
            // Result of the category test for the current account, kept across records of the same
            // account so the lookup runs once per account.
            bool ok = false;
            int noofrecs;
            // Account number of the previous record; the category is looked up again only when the
            // current number differs.
            String oldAn = "";
            String newAn = "";
            bool  confidentialfieldset = false;

            // Both checks return before any Excel setting is changed.
            if (ExcelApp == null)
            {
                Log.Error = "No excel object";
                return;
            }
            if (m_Options == null)
            {
                Log.Error = "No option object";
                return;
            }

            ExcelApp.ScreenUpdating = false;
            ExcelApp.Calculation = XlCalculation.xlCalculationManual;

            var oBooks = ExcelApp.Workbooks;
            if (oBooks.Count == 0)
            {
                ExcelApp.SheetsInNewWorkbook = 3;
                oBooks.Add();
            }

            var oBook = ExcelApp.ActiveWorkbook;
            Sheets oSheets = oBook.Sheets;

            if (this.Options.NewSheet)
            {
                oSheets.Add();
            }
            else
            {
                if (this.Options.ClearSheet)
                {
                    ResetSheet();
                }
            }
            //' Filter link with Period
            if (SocParam.SigIndiceOfYear(0) == 2 && pRange[0] == "00")
            {
                // With a second-year index and a first period of "00", BROGEN is built over the
                // whole "3", "1" or "2" prefix for the current Type.
                switch (Type)
                {
                    case 0:
                        Db.AddQuery("ACF", "BROGEN", "GLNUMBER2", "", 0, "3", "3", "");
                        Db.ActivateQuery("BROGEN");
                        Db.MoveTop();
                        break;
                    case 1:
                        Db.AddQuery("CSF", "BROGEN", "NUMBER", "", 0, "1", "1", "");
                        Db.ActivateQuery("BROGEN");
                        Db.MoveTop();
                        break;
                    case 2:
                        Db.AddQuery("CSF", "BROGEN", "NUMBER", "", 0, "2", "2", "");
                        Db.ActivateQuery("BROGEN");
                        Db.MoveTop();
                        break;
                }
            }
            if (oSheets.Count < 2)
            {
                oSheets.Add();
            }

            //' these are the column titles
            var fRange = (Microsoft.Office.Interop.Excel.Worksheet)ExcelApp.ActiveSheet;
            // Output starts at the active cell of the active sheet; saverow keeps the first row
            // for sorting and totals.
            Range fcell = ExcelApp.ActiveCell;
            lastrow = fcell.Row;
            saverow = lastrow;
            col = fcell.Column;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            if (this.Options.WithTitle)
            {
                for (n = 1; n <= this.FieldS.Count; n++)
                {
                    if (FieldS.Item(n).Visible)
                    {
                        Range cell = fRange.Cells[lastrow, col + x] as Range;
                        cell.FormulaArray = FieldS.Item(n).Name;
                        try
                        {
                            cell.AddComment();
                        }
                        catch { };

                        // Unlike the other export, titles also set each column's NumberFormat from
                        // the field's Format as they are written.
                        Range c2 = fRange.Columns[col + x, System.Type.Missing] as Range;
                        c2.NumberFormat = m_FieldS.Item(n).Format;
                        cell.Comment.Text(cell.Comment.Text().ToString() + m_FieldS.Item(n).Caption);
                        cell.Interior.ColorIndex = 15;
                        x++;
                        if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                        cell = null;
                    }
                }
                lastrow = lastrow + 1;
            }
            // The transactions come from LIST as built by the Range setter, so Range must be set
            // before this export runs.
            Db.ActivateQuery("LIST");
            Db.MoveTop();

            var noofrecsLong = Db.SelectionRecCount;
            noofrecs = noofrecsLong;
            Range _rangelist = fRange.Cells;

            // One row per transaction in LIST; rows of accounts rejected by the category filter
            // are skipped without advancing lastrow.
            while (!Db.SelectionEof())
            {
                if (CategoryFilter != null && CategoryFilter != "")
                {
                    // The account number is ACCOUNTGL for general accounts and ACCOUNTRP for
                    // customers and suppliers.
                    if (oldAn.Trim() != Db.sx_GetString(Type == 0 ? "ACCOUNTGL" : "ACCOUNTRP").Trim())
                    {
                        // The category is compared with the trimmed filter, so " A " matches
                        // accounts in category "A".
                        if (GetAccountCategory(Type, Db.sx_GetString(Type == 0 ? "ACCOUNTGL" : "ACCOUNTRP")) == CategoryFilter.Trim())
                        {
                            ok = true;
                        }
                        else
                        {
                            ok = false;
                        }
                    }
                }
                else
                {
                    ok = true;
                }

                // Only accepted records allocate a row buffer and Range objects.
                if (ok == true)
                {
                    x = -col;
                    // The buffer has one slot per field, hidden ones included; hidden fields leave
                    // their slots empty.
                    object[] thepost = new object[this.m_FieldS.Count];
                    Range cell1 = _rangelist[lastrow, col] as Range;
                    Range cell2 = _rangelist[lastrow, col + this.m_FieldS.Count - 1] as Range;
                    Range cell = fRange.get_Range(cell1, cell2);
                    // Full access writes every value; otherwise each record is tested for a secret
                    // general account.
                    if (IsAccessToAllAccounts)
                    {
                        for (n = 1; n <= this.m_FieldS.Count; n++)
                        {
                            thepost[col + x] = "";
                            if (FieldS.Item(n).Visible)
                            {
                                if (FieldS.Item(n).Expression.Trim() == "")
                                {
                                    if (FieldS.Item(n).Name == "DATEDOC" || FieldS.Item(n).Name == "DATE" || FieldS.Item(n).Name == "DUEDATE" || FieldS.Item(n).GetFieldType == "Date")
                                    {
                                        thepost[col + x] = Db.GetFieldValue(m_FieldS.Item(n).Name);
                                    }
                                    else
                                    {
                                        var value = Db.GetFieldValue(m_FieldS.Item(n).Name);
                                        if (FieldS.Item(n).GetFieldType.CompareTo("Numeric") == 0)
                                        {
                                            thepost[col + x] = Tools.Tools.FormatValueToExcelString(value, FieldS.Item(n).Format);
                                        }
                                        else
                                        {
                                            // A null field leaves the cell empty in this branch.
                                            thepost[col + x] = value?.ToString().TrimEnd();
                                        }
                                    }
                                    x++;
                                }
                            }
                        }
                        cell.set_Value(System.Type.Missing, thepost);

                    }
                    else
                    {
                        // Confidentiality is tested on the record's ACCOUNTGL, for customer and
                        // supplier queries too.
                        if (IsAccountIsConfidential(Db.sx_GetString("ACCOUNTGL")))
                        {
                            // Write out a locked confidential record
                            for (n = 1; n <= this.m_FieldS.Count; n++)
                            {
                                thepost[col + x] = "";
                                if (FieldS.Item(n).Visible)
                                {
                                    if (FieldS.Item(n).Expression.Trim() == "")
                                    {
                                        // AMOUNT and AMOUNTEUR are masked while the other columns
                                        // keep their values.
                                        if (FieldS.Item(n).Name == "AMOUNT" || FieldS.Item(n).Name == "AMOUNTEUR")
                                        {
                                            thepost[col + x] = "*************";
                                            confidentialfieldset = true;

                                        }
                                        else if (FieldS.Item(n).Name == "DATEDOC" || FieldS.Item(n).Name == "DATE" || FieldS.Item(n).Name == "DUEDATE" || FieldS.Item(n).GetFieldType == "Date")
                                        {
                                            thepost[col + x] = Db.GetFieldValue(FieldS.Item(n).Name);
                                        }
                                        else
                                        {
                                            var value = Db.GetFieldValue(m_FieldS.Item(n).Name);
                                            if (FieldS.Item(n).GetFieldType.CompareTo("Numeric") == 0)
                                            {
                                                thepost[col + x] = Tools.Tools.FormatValueToExcelString(value, FieldS.Item(n).Format);
                                            }
                                            else
                                            {
                                                thepost[col + x] = value?.ToString().TrimEnd();
                                            }
                                        }
                                        x++;
                                    }
                                }
                            }
                            cell.set_Value(System.Type.Missing, thepost);
                        }
                        else
                        {
                            // Write out the whole record
                            for (n = 1; n <= this.m_FieldS.Count; n++)
                            {
                                thepost[col + x] = "";
                                if (FieldS.Item(n).Visible)
                                {
                                    if (FieldS.Item(n).Expression.Trim() == "")
                                    {
                                        if (FieldS.Item(n).Name == "DATEDOC" || FieldS.Item(n).Name == "DATE" || FieldS.Item(n).Name == "DUEDATE" || FieldS.Item(n).GetFieldType == "Date")
                                        {
                                            thepost[col + x] = Db.GetFieldValue(FieldS.Item(n).Name);
                                        }
                                        else
                                        {
                                            var value = Db.GetFieldValue(m_FieldS.Item(n).Name);
                                            if (FieldS.Item(n).GetFieldType.CompareTo("Numeric") == 0)
                                            {
                                                thepost[col + x] = Tools.Tools.FormatValueToExcelString(value, FieldS.Item(n).Format);
                                            }
                                            else
                                            {
                                                // A DateTime value in a non-date field is passed
                                                // unchanged so Excel stores it as a date; other
                                                // values are trimmed text, and null leaves the cell
                                                // empty.
                                                if (value?.GetType().ToString().ToUpper() != "SYSTEM.DATETIME")
                                                {
                                                    thepost[col + x] = value?.ToString().TrimEnd();
                                                }
                                                else
                                                {
                                                    thepost[col + x] = value;
                                                }
                                            }
                                        }
                                        x++;
                                    }
                                }
                            }
                            cell.set_Value(System.Type.Missing, thepost);
                        }

                    }

                    if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                    cell = null;
                    if (Marshal.IsComObject(cell2)) Marshal.ReleaseComObject(cell2);
                    cell2 = null;
                    if (Marshal.IsComObject(cell1)) Marshal.ReleaseComObject(cell1);
                    cell1 = null;
                }
                newAn = Db.GetFieldValue("ACT->ACCOUNTGL").ToString().Trim();
                // oldAn is updated before MoveNext so the next record can tell whether the account
                // has changed.
                oldAn = Db.sx_GetString(Type == 0 ? "ACCOUNTGL" : "ACCOUNTRP");
                Db.MoveNext();
                // keep user informed but don't slow loading
                if (lastrow % 100 == 0)
                {
                    // Errors from the callback text box are swallowed so a closed form does not
                    // stop the export.
                    try
                    {
                        Microsoft.Vbe.Interop.Forms.TextBox txt = m_pObj_callBack;
                        if (txt != null)
                            txt.Text = lastrow.ToString() + ";" + noofrecs.ToString();
                    }
                    catch { };
                    if (m_pCancelProcess == true)
                    {
                        break;
                    }
                }
                // lastrow advances only for written rows, so rejected records leave no gaps.
                if (ok == true)
                {
                    lastrow++;
                }
            }

            x = 0;
            for (n = 1; n <= this.m_FieldS.Count; n++)
            {
                if (FieldS.Item(n).Visible)
                {
                    Range cell = fRange.Columns[col + x, System.Type.Missing] as Range;
                    if (FieldS.Item(n).Name == "DATEDOC" || FieldS.Item(n).Name == "DATE" || FieldS.Item(n).GetFieldType == "Date")
                    {
                        cell.NumberFormat = "dd/mm/yyyy";
                        // In this export date columns are left-aligned.
                        cell.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                        cell.AutoFit();
                    }
                    else
                    {
                        cell.WrapText = false;
                        cell.AutoFit();
                    }
                    if (FieldS.Item(n).GetFieldType.CompareTo("Numeric") == 0)
                    {
                        cell.HorizontalAlignment = XlHAlign.xlHAlignRight;
                    }
                    x++;
                    if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                    cell = null;
                }
            }

            // Sort data columns
            if (SortOrder > 0)
            {
                if (m_Options.WithTitle)
                {
                    saverow++;
                }
                Range plage1 = _rangelist[saverow, col] as Range;
                Range plage2 = _rangelist[lastrow - 1, col + x - 1] as Range;
                Range cell = fRange.get_Range(plage1, plage2);
                // Here the sort key index passed is col + SortOrder - 1 inside the sort range.
                cell.Sort(cell.Columns[col + SortOrder - 1, System.Type.Missing], XlSortOrder.xlAscending, System.Type.Missing, System.Type.Missing, XlSortOrder.xlAscending, System.Type.Missing, XlSortOrder.xlAscending, XlYesNoGuess.xlNo, System.Type.Missing, System.Type.Missing, XlSortOrientation.xlSortColumns, XlSortMethod.xlPinYin, XlSortDataOption.xlSortNormal, XlSortDataOption.xlSortNormal, XlSortDataOption.xlSortNormal);
                if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                cell = null;
                if (Marshal.IsComObject(plage1)) Marshal.ReleaseComObject(plage1);
                cell = null;
                if (Marshal.IsComObject(plage2)) Marshal.ReleaseComObject(plage2);
                cell = null;
            }
            // Calc and Format Data End
            x = 1;
            if (nCalcSum == true)
            {
                for (n = 1; n <= FieldS.Count; n++)
                {
                    if (FieldS.Item(n).Visible)
                    {
                        Range cell = fRange.Cells[lastrow + 1, x] as Range;
                        if ((Db.sx_FieldType(FieldS.Item(n).Name) == "I" || Db.sx_FieldType(FieldS.Item(n).Name) == "N") && !confidentialfieldset)
                        {
                            // Totals use FormulaR1C1 here; for saverow 3 and lastrow 12 in column
                            // 2 the text is "=SUM(R3C2:R12C2)".
                            cell.FormulaR1C1 = "=SUM(R" + saverow + "C" + x + ":R" + lastrow + "C" + x + ")";
                            cell.Interior.ColorIndex = 15;
                            
                        }
                        else if ((Db.sx_FieldType(FieldS.Item(n).Name) == "I" | Db.sx_FieldType(FieldS.Item(n).Name) == "N") & confidentialfieldset)
                        {
                            cell.FormulaArray = "***************";                            
                            cell.Interior.ColorIndex = 15;
                        }
                        x++;
                        if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
                        cell = null;

                    }
                }
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            ExcelApp.ScreenUpdating = true;
            ExcelApp.Calculation = XlCalculation.xlCalculationAutomatic;
            // A garbage collection runs before the releases below, so runtime wrappers that are no
            // longer referenced can be freed first.
            GC.Collect();
            if (Marshal.IsComObject(_rangelist)) Marshal.ReleaseComObject(_rangelist);
            _rangelist = null;
            if (Marshal.IsComObject(oSheets)) Marshal.ReleaseComObject(oSheets);
            oSheets = null;
            if (Marshal.IsComObject(oBook)) Marshal.ReleaseComObject(oBook);
            oBook = null;
            if (Marshal.IsComObject(oBooks)) Marshal.ReleaseComObject(oBooks);
            oBooks = null;
        }
        /// <summary>
        /// Answers whether the general account StrNew is marked secret, using CurrentValueOfAcf as
        /// a one-entry cache that holds only the last secret account found.
        /// </summary>
        private bool IsAccountIsConfidential(string StrNew)
        {
            // A cache hit returns true without a query; non-secret accounts are never cached, so
            // they are queried each time.
            if (CurrentValueOfAcf == StrNew.Trim())
            {
                return true;
            }

            // This builds a separate seek query on the single general account, so the LIST
            // selection the caller had is kept. ACT is reactivated at the end.
            Db.AddQuery("ACF", "SEEKSECRET", "GLNUMBER" + SocParam.SigIndiceOfYear(0), "", 0, "3" + StrNew, "3" + StrNew);
            Db.ActivateQuery("SEEKSECRET");

            bool result = false;

            // If the seek fails the account counts as not secret.
            if (Db.SeekKey("3" + StrNew))
            {
                var secret = Db.GetFieldValue("ACF->SECRET");
                if (secret != null && Convert.ToBoolean(secret.ToString()))
                {
                    result = true;
                    // Stores the trimmed number, so the trimmed comparison above matches it on the
                    // next call.
                    CurrentValueOfAcf = Db.sx_GetString("ACF->NUMBER").Trim();
                }
            }

            // The ACT alias is reactivated, so callers reading transaction fields after this call
            // keep working.
            Db.ActivateAlias("ACT");
            return result;
        }
        /// <summary>
        /// Returns the trimmed CATEGORY of the account, or an empty string when the seek fails; the
        /// kind of account is chosen by the Type property.
        /// </summary>
        private string GetAccountCategory(int pTypeAccount, string pAccountNumber)
        {
            // The current alias is saved and restored at the end so the caller's transaction loop
            // continues where it was.
            var prevAlias = Db.GetCurrentAlias();
            string categoryFilt = "";
            switch (Type)
            {
                case 1:         //' Customers Accounts
                    Db.AddQuery("CSF", "SEEKCATEGORYCLIENT", "NUMBER", "", 0, "1", "1");
                    Db.ActivateQuery("SEEKCATEGORYCLIENT");
                    Db.MoveTop();
                    // The seek key is the kind prefix followed by the account number as passed,
                    // untrimmed.
                    if (Db.SeekKey("1" + pAccountNumber))
                    {
                        categoryFilt = Db.GetFieldValue("CATEGORY").ToString().Trim();
                    }
                    break;
                case 2:		//' Suppliers Accounts
                    Db.AddQuery("CSF", "SEEKCATEGORYSUPP", "NUMBER", "", 0, "2", "2");
                    Db.ActivateQuery("SEEKCATEGORYSUPP");
                    Db.MoveTop();
                    if (Db.SeekKey("2" + pAccountNumber))
                    {
                        categoryFilt = Db.GetFieldValue("CATEGORY").ToString().Trim();
                    }
                    break;
                case 0: //' General Accounts
                    Db.AddQuery("ACF", "SEEKCATEGORYACCOUNT", "GLNUMBER" + SocParam.SigIndiceOfYear(0), "", 0,
                        "3", "3");
                    Db.ActivateQuery("SEEKCATEGORYACCOUNT");
                    Db.MoveTop();
                    if (Db.SeekKey("3" + pAccountNumber))
                    {
                        categoryFilt = Db.GetFieldValue("CATEGORY").ToString().Trim();
                    }
                    break;
            }
            // Only the alias is restored; the seek queries stay defined and are rebuilt on the
            // next call.
            Db.ActivateAlias(prevAlias);
            return categoryFilt;
        }
        /// <summary>
        /// Returns a decimal total, an empty string when SocParam or Db is missing, or asterisks
        /// when a secret general account lies in the scope; callers must handle all three.
        /// </summary>
        public object Balance(string Total = "")
        {
            // Balance of the debits and credits of the accounts in the scope.
            // Total "D" keeps only the debit amounts, "C" only the credit amounts, "" both.
            decimal Balance = 0.0m;
            string Currency = "";
            string currbookyearnum = "";
            string ysale = "";
            string rangelabel = "";
            string strfieldname = "";
            bool confidentiallabelset = false;

            // Both checks log an error and return an empty string, not zero.
            if (this.SocParam == null)
            {
                Log.Error = "No Socparam initialized";
                return "";
            }

            if (Db == null)
            {
                Log.Error = "No Db initialized";
                return "";
            }

            this.SocParam.CurrentbookYearNum1 = this.SocParam.CurrentBookYearNum;

            //' determine currency
            switch (this.SocParam.SocCurrency(""))
            {
                // EUR and any unlisted currency read AMOUNTEUR; only BEF reads AMOUNT.
                case CODEEURO:
                    Currency = "AMOUNTEUR";
                    break;
                case "BEF":
                    Currency = "AMOUNT";
                    break;
                default:
                    Currency = "AMOUNTEUR";
                    break;
            }
            // BROWSEING lists the accounts in the scope of the current Type; strfieldname then
            // selects how the transaction key is built, and rangelabel names the alias to return
            // to.
            switch (Type)
            {
                case 0: Db.AddQuery("ACF", "BROWSEING", "GLNUMBER" + SocParam.SigIndiceOfYear(0), "", 0, "3" + pScope[Type, 0], "3" + pScope[Type, 1], "NO COMMENT");
                    strfieldname = "NUMBER";
                    rangelabel = "ACF";
                    break;
                // Customer bounds are upper-cased and passed through UnTrim with width 10;
                // supplier bounds get the same UnTrim but are not upper-cased.
                case 1: Db.AddQuery("CSF", "BROWSEING", "NUMBER", "", 0, "1" + Tools.Tools.UnTrim(pScope[1, 0].ToUpper(), 10), "1" + Tools.Tools.UnTrim(pScope[1, 1].ToUpper(), 10), "NO COMMENT");
                    rangelabel = "CSF";
                    strfieldname = "ACCOUNTRP1";
                    break;
                case 2: Db.AddQuery("CSF", "BROWSEING", "NUMBER", "", 0, "2" + Tools.Tools.UnTrim(pScope[Type, 0], 10), "2" + Tools.Tools.UnTrim(pScope[Type, 1], 10), "NO COMMENT");
                    rangelabel = "CSF";
                    strfieldname = "ACCOUNTRP2";
                    break;
            }
            // The confidentiality scan covers general accounts only, and one secret account
            // anywhere in the scope hides the whole total.
            if (!IsAccessToAllAccounts && Type == 0)
            {
                Db.ActivateQuery("BROWSEING");
                Db.MoveTop();
                if (IsAccountConfidential())
                {
                    confidentiallabelset = true;
                }

            }
            if (confidentiallabelset)
            {
                return "**********";
            }


            // The book-year part of the keys comes from ValYear(TheBookyearNum); with
            // TheBookyearNum 0 the Range setter also cleared pRange.
            currbookyearnum = Tools.Tools.ValYear(TheBookyearNum);
            // main Loop to total all balances
            Db.ActivateQuery("BROWSEING");
            Db.MoveTop();
            // The flags are copied before the loop because CalcReport reads the stored
            // SocYear1BefYear2Eur and SocIsFullReport rather than SocParam directly.
            SocYear1BefYear2Eur = this.SocParam.IsYear1BEFYear2EUR;
            SocIsFullReport = this.SocParam.IsFullBookYearReport;

            while (!Db.SelectionEof())
            {
                switch (strfieldname)
                {
                    // Transaction keys are built as account part + book-year part + period bound,
                    // so BROWSET covers one account's transactions from period pRange[0] to
                    // pRange[1]; general accounts use UnTrim width 8 and no prefix.
                    case "NUMBER":
                        // Scope for the query of accounts.
                        ysale = Tools.Tools.UnTrim(Db.sx_GetString("NUMBER"), 8);

                        // Filter links with period in BROWSEING
                        Db.AddQuery("ACT", "BROWSET", "GL", "", 0, ysale + currbookyearnum + pRange[0], ysale + currbookyearnum + pRange[1], "NO COMMENT");
                        break;
                    case "ACCOUNTRP1":
                        // Customer and supplier keys use width 10 and the "1" or "2" prefix on the
                        // GLCUSTSUPP index.
                        ysale = Tools.Tools.UnTrim(Db.sx_GetString("NUMBER"), 10);
                        Db.AddQuery("ACT", "BROWSET", "GLCUSTSUPP", "", 0, "1" + ysale + currbookyearnum + pRange[0], "1" + ysale + currbookyearnum + pRange[1], "NO COMMENT");
                        break;
                    case "ACCOUNTRP2":
                        ysale = Tools.Tools.UnTrim(Db.sx_GetString("NUMBER"), 10);
                        Db.AddQuery("ACT", "BROWSET", "GLCUSTSUPP", "", 0, "2" + ysale + currbookyearnum + pRange[0], "2" + ysale + currbookyearnum + pRange[1], "NO COMMENT");
                        break;
                }

                Db.ActivateQuery("BROWSET");
                Db.MoveTop();

                // Each transaction amount is clipped before adding: under "D" the amounts -50, 80
                // and 20 sum to 100, under "C" to -50.
                while (!Db.SelectionEof())
                {
                    decimal _vDecimal;
                    _vDecimal = Db.sx_GetDouble(Currency);

                    switch (Total)
                    {
                        case "D":
                            {
                                if (_vDecimal < 0)
                                {
                                    _vDecimal = 0;
                                }
                                break;
                            }
                        case "C":
                            {
                                if (_vDecimal > 0)
                                {
                                    _vDecimal = 0;
                                }
                                break;
                            }
                    }
                    Balance = Balance + _vDecimal;
                    Db.MoveNext();
                }
                // The account alias is reactivated so CalcReport reads the account totals and
                // MoveNext advances to the next account.
                Db.ActivateAlias(rangelabel);
                // Opening amounts are added only with a second-year index and a first period of
                // "00"; CalcReport applies the same D/C clipping to the account's year-one
                // balance.
                if (this.SocParam.SigIndiceOfYear(0) == 2 && pRange[0] == "00")
                {
                    Balance = Balance + CalcReport(rangelabel, "BROWSEING", Total);
                }
                Db.MoveNext();
            }

            return Balance;

        }

        /// <summary>
        /// Accelerate balance
        /// </summary>
        public object FastBalance(string Total = "")
        {
            // Balance of the debits and credits from the account totals

            decimal Balance = 0.0m;
            // Sums amounts from the ACTTOT table filtered by period instead of walking individual
            // transactions, then adds opening amounts under the same condition as Balance; the
            // return values match Balance's cases.
            string Currency = "";
            string modefield = "";
            bool confidentialfieldset = false;
            String Period = "";
            decimal tmpval = 0.0m;

            if (Db == null)
            {
                Log.Error = "No Db object initialized";
                return "";
            }

            if (this.SocParam == null)
            {
                Log.Error = "No socparam initialized";
                return "";
            }

            //' determine currency
            switch (this.SocParam.SocCurrency(""))
            {
                case CODEEURO:
		                    Currency = "AMOUNTEUR";
		                    break;
                case "BEF":
		                    Currency = "AMOUNT";
		                    break;
                default:
		                    Currency = "AMOUNTEUR";
		                    break;
            }
            // Both queries use ACF and the "3" prefix for every Type, so this total is meant for
            // general accounts in the scope.
            Db.AddQuery("ACF", "BROWSEACF", "GLNUMBER" + SocParam.SigIndiceOfYear(0), "", 0, "3" + pScope[Type, 0], "3" + pScope[Type, 1], "NO COMMENT");
            // BROWSEING here reads ACTTOT on the GL index over the same prefixed scope.
            Db.AddQuery("ACTTOT", "BROWSEING", "GL", "", 0, "3" + pScope[Type, 0], "3" + pScope[Type, 1], "NO COMMENT");
            modefield = "ACF";
            // Unlike Balance, the confidentiality scan runs for any Type when full access is not
            // granted.
            if (!IsAccessToAllAccounts)
            {
                Db.ActivateQuery("BROWSEACF");
                Db.MoveTop();
                if (IsAccountConfidential())
                {
                    confidentialfieldset = true;
                }
            }

            if (confidentialfieldset == true)
            {
                return "**********";
            }

            Db.ActivateQuery("BROWSEING");
            Db.MoveTop();
            // Every ACTTOT record in the scope is visited and filtered by its PERIOD inside the
            // loop.
            while (!Db.SelectionEof())
            {
                Period = Db.sx_GetString("ACTTOT->PERIOD");
                // Nothing is added when either bound or the record's period is blank, so with
                // TheBookyearNum 0 (bounds cleared) the loop adds only opening amounts.
                if (pRange[0] != "" && Period != "" && pRange[1] != "")
                {
                    try
                    {
                        // Periods are compared as integers and the range is inclusive: with bounds
                        // "01" and "03", period "02" passes (1 <= 2 and not 3 < 2). Non-numeric
                        // text throws and the empty catch skips that record.
                        if (Convert.ToInt32(pRange[0]) <= Convert.ToInt32(Period) && !(Convert.ToInt32(pRange[1]) < Convert.ToInt32(Period)))
                        {
                            tmpval = Db.sx_GetDouble(Currency);
                            switch (Total)
                            {
                                case "D":
                                    {
                                        if (tmpval < 0)
                                        {
                                            tmpval = 0;
                                        }
                                        break;
                                    }
                                case "C":
                                    {
                                        if (tmpval > 0)
                                        {
                                            tmpval = 0;
                                        }
                                        break;
                                    }
                            }
                            Balance = Balance + tmpval;
                        }
                    }
                    catch
                    {
                    }
                }
                Db.MoveNext();
            }

            Db.ActivateQuery("BROWSEACF");
            Db.MoveTop();
            // Opening amounts are added for every account in BROWSEACF, after copying the flags
            // CalcReport reads.
            if (this.SocParam.SigIndiceOfYear(0) == 2 && pRange[0] == "00")
            {
                SocYear1BefYear2Eur = this.SocParam.IsYear1BEFYear2EUR;
                SocIsFullReport = this.SocParam.IsFullBookYearReport;
                while (!Db.SelectionEof())
                {
                    Balance = Balance + CalcReport(modefield, "BROWSEACF", Total);
                    Db.MoveNext();
                }
            }
            // The total combines period amounts and any opening amounts, without rounding.
            return Balance;

        }

        /// <summary>
        /// Details if account exists in the generala account table
        /// </summary>
        public string DetermineCompte
        {
            // Seeks the given account in LIST on the account table and beeps when it is missing;
            // LIST stays active on the found record or wherever the failed seek left it.
            set
            {
                if (Db == null)
                {
                    Log.Error = "No db object initialized";
                    return;
                }

                switch (Type)
                {
	                case 1: //' Customers Accounts
		                    // Non-blank customer and supplier numbers go through UnTrim with the
		                    // field length of CSF->NUMBER before they become the key; a blank
		                    // value is used as it is.
		                    if (value.Trim() != "")
			                {
                                value = Tools.Tools.UnTrim(value, Db.FieldLength("CSF->NUMBER"));
                            }
			                Db.AddQuery("CSF", "LIST", "NUMBER", "", 0, "1" + value, "1" + value);
			                Db.ActivateQuery("LIST");
			                if (!Db.SeekKey("1" + value.Trim()))
			                {
                                // The beep is the only signal of a missing account; no error is
                                // logged and nothing is returned.
                                System.Media.SystemSounds.Beep.Play();
			                }
			                break;
                    case 2: //' Suppliers Accounts
		                    if (value.Trim() != "")
		                    {
                                value = Tools.Tools.UnTrim(value, Db.FieldLength("CSF->NUMBER"));
                            }
			                Db.AddQuery("CSF", "LIST", "NUMBER", "", 0, "2" + value, "2" + value);
			                Db.ActivateQuery("LIST");
			                if (!Db.SeekKey("2" + value.Trim()))
			                {
                                System.Media.SystemSounds.Beep.Play();
                            }
			                break;
                    case 0: //' General Accounts
		                    // General-account numbers are used as given, without the UnTrim step.
		                    Db.AddQuery("ACF", "LIST", "GLNUMBER" + SocParam.SigIndiceOfYear(0), "", 0, "3" + value, "3" + value);
		                    Db.ActivateQuery("LIST");
		                    if (!Db.SeekKey("3" + value.Trim()))
		                    {
                                System.Media.SystemSounds.Beep.Play();
                            }
			                break;
                }
            }

        }
        /// <summary>
        /// Return balance in currency
        /// </summary>
		public object BalanceCur(string Total = "")
        {
            // Balance of the debits and credits of the selected accounts.
            // Total "D" takes the debits, "C" the credits, "" both.

            decimal Amount2 = 0.0m;
            decimal AmountD = 0.0m;
            decimal AmountC = 0.0m;
            decimal Balance = 0.0m;
            string bk = "";
            bool confidentialfieldset = false;

            if (this.SocParam == null)
            {
                Log.Error = "No socparam initialized";
                return "";
            }

            if (Db == null)
            {
                Log.Error = "No Db initialized";
                return "";
            }
            
            // bk is the second-year index as text and selects the total fields: "1" reads
            // totdeb1/totcre1 and "2" reads totdeb2/totcre2.
            bk = this.SocParam.SigIndiceOfYear(0).ToString();
	        // Reset so that, when Solde67 isn't run below, the REP67 branch works with zero.
	        TotClasse67 = 0;
	        // default field is secret
	        if (!IsAccessToAllAccounts && Type == 0)
	        {
		                    // The scan runs on LIST, so any secret general account among the
		                    // listed accounts hides the total.
		                    Db.ActivateQuery("LIST");
                            Db.MoveTop();
                            if (IsAccountConfidential())
                            {
                                confidentialfieldset = true;
                            }
	        }
	        if (confidentialfieldset == true)
	        {
		            return "*********";
	        }
	        // recalc TotClasse67 first
	        if (bk == "2" && !this.SocParam.IsFullBookYearReport){
                // The class 6/7 total is computed before the main loop because the REP67 branch
                // inside the loop reads it.
                Solde67();
            }
	        // Now go thru all lines and sum them up
	        this.SocParam.CurrentbookYearNum1 =this.SocParam.CurrentBookYearNum;
	        Db.ActivateQuery("LIST");
            Db.MoveTop();
            while (!Db.SelectionEof())
            {
                // "D" adds the debit total, "C" subtracts the credit total, and the default adds
                // debit minus credit; with totdeb 500 and totcre 200 the three results are 500,
                // -200 and 300.
                switch (Total)
                {
	                case "D":
		                    Balance = Balance + Db.sx_GetDouble("totdeb" + bk);
                            break;
                    case "C":
			                // Credits are subtracted, so a "C" balance is negative or zero.
			                Balance = Balance - Db.sx_GetDouble("totcre" + bk);
			                break;
		            default:
			                Balance = Balance + Db.sx_GetDouble("totdeb" + bk) - (Db.sx_GetDouble("totcre" + bk));
			                break;
	            }
	            // Only with a second-year index are the year-one totals added as opening amounts.
	            if (bk == "2")
	            {
	                // Accounts starting with 6 or 7 get no year-one amount unless the full book
	                // year is reported; NUMBER must be non-empty here.
	                if ("67".IndexOf(Db.sx_GetString("NUMBER").Substring(0, 1)) == -1 || this.SocParam.IsFullBookYearReport) 
	                {
	                    AmountD = Db.sx_GetDouble("totdeb1");
                        AmountC = Db.sx_GetDouble("totcre1");
                        Amount2 = 0.0m;
                        switch (Total)
                        {
	                        case "D":
		                            Amount2 = Db.sx_GetDouble("totdeb1");
		                            break;
                            case "C":
			                            Amount2 = Db.sx_GetDouble("totcre1");
			                            break;
		                    default:
			                            Amount2 = AmountD - AmountC;
			                            break;
                        }
                        // "D" and "C" take the year-one debit or credit total as read, while the
                        // default takes their difference.
                        if (!this.SocParam.IsYear1BEFYear2EUR)
                        {
			                Balance = Balance + Amount2;
			                
                        }
                        else {
                                    // Exception for 67 computing,
                                    // only 67 account can have value in AmountEUR
                                    if (Db.sx_GetString("ACF->CURRENCY") == CODEEURO && (Db.sx_GetString("ACF->CENTRALID") + " ").Substring(0, 1) == "F")
			                        {
                                        // EUR accounts whose CENTRALID starts with F use totcur1,
                                        // clipped by D/C the same way CalcReport does.
                                        Amount2 = Db.sx_GetDouble("totcur1");
                                        switch (Total)
                                        {
                                            case "D":
                                                {
                                                    if (Amount2 < 0)
                                                    {
                                                        Amount2 = 0;
                                                    }
                                                    break;
                                                }
                                            case "C":
                                                {
                                                    if (Amount2 > 0)
                                                    {
                                                        Amount2 = 0;
                                                    }
                                                    break;
                                                }
                                        }
				                        Balance = Balance + Amount2;
			                        }
			                    else
			                    {
			                                // Other accounts in the mixed-currency case divide the
			                                // chosen amount by COURSEURO and round to two
			                                // decimals.
			                                Balance = Balance + System.Math.Round(Amount2 / COURSEURO, 2);
			                    }                       
                        }
                    }
                    // The balance of classe 6/7 must be calculated in view of Solde67
                    if (Db.sx_GetString("CENTRALID").Trim() == CENTRREP67)
                    {
                            // For the REP67 account the running Balance is assigned, not added to:
                            // it becomes the clipped class 6/7 total, converted in the
                            // mixed-currency case.
                            if (!this.SocParam.IsFullBookYearReport)
                            {
                                Amount2 = TotClasse67;
                                switch (Total)
                                {
                                    case "D":
                                        {
                                            if (Amount2 < 0)
                                            {
                                                Amount2 = 0;
                                            }
                                            break;
                                        }
                                    case "C":
                                        {
                                            if (Amount2 > 0)
                                            {
                                                Amount2 = 0;
                                            }
                                            break;
                                        }
                                }
                                if (!this.SocParam.IsYear1BEFYear2EUR)
                                {
                                    Balance = Amount2;
                                }
                                else
                                {
                                    Balance = System.Math.Round(Amount2/COURSEURO,2);
                                }
                            }
			                else 
			                {
			                        // In the full report with the mixed-currency case the REP67
			                        // account sets Balance to 0.
			                        if (this.SocParam.IsYear1BEFYear2EUR == true)
			                        {
				                        // exercice 1 don't report external account
				                        // but report own account
				                        Balance = 0;
                                    }
                            }
	                }
	            }
	            Db.MoveNext();
	        }
            // Returns the sum as a decimal; the error and confidential cases above return strings
            // instead.
            return Balance;	
           
	}
        /// <summary>
        /// Account Quotation
        /// </summary>
        public object TurnoverAcc
        {
            // Sums AMOUNTEUR of transactions whose ACCOUNTGL starts with the text in pScope[Type,
            // 1], for the customer or supplier in pScope[Type, 0]; the return values follow the
            // same cases as Balance.
            get
            {

               decimal Balance = 0.0m;
                bool confidentialfieldset = false;
                string realquery = "";
                string senum = ""; // account number in query
                string curbk = "";
                string currperiod = "";

                if (this.SocParam == null)
                {
                    Log.Error = "No socparam initialized";
                    return "";
                }

                if (Db == null)
                {
                    Log.Error = "No Db initialized";
                    return "";
                }
                this.SocParam.CurrentbookYearNum1 = this.SocParam.CurrentBookYearNum;

                // BROWSEING uses the first scope bound at both ends, so it selects the single
                // account in pScope[Type, 0].
                switch (Type)
                {
                    case 1:
                        Db.AddQuery("CSF", "BROWSEING", "NUMBER", "", 0, "1" + Tools.Tools.UnTrim(pScope[1, 0].ToUpper(), 10), "1" + Tools.Tools.UnTrim(pScope[1, 0].ToUpper(), 10), "NO COMMENT");
                        realquery = "CSF";
                        break;
                    case 2:
                        Db.AddQuery("CSF", "BROWSEING", "NUMBER", "", 0, "2" + Tools.Tools.UnTrim(pScope[Type, 0], 10), "2" + Tools.Tools.UnTrim(pScope[Type, 0], 10), "NO COMMENT");
                        realquery = "CSF";
                        break;
                }

                // Filter out if confidential account in account
                if (!IsAccessToAllAccounts && Type == 0)
                {
                    // The scan runs only for general accounts, while this getter builds BROWSEING
                    // only for customers and suppliers.
                    Db.ActivateQuery("BROWSEING");
                    Db.MoveTop();
                    if (IsAccountConfidential())
                    {
                        confidentialfieldset = true;
                    }
                }
                if (confidentialfieldset == true)
                {
                    return "**********";
                }

                curbk = Tools.Tools.ValYear(this.TheBookyearNum);

                //' main Loop to total all balances
                Db.ActivateQuery("BROWSEING");
                Db.MoveTop();

                SocYear1BefYear2Eur = this.SocParam.IsYear1BEFYear2EUR;

                SocIsFullReport = this.SocParam.IsFullBookYearReport;

                while (!Db.SelectionEof())
                {
                    // senum is the account number through UnTrim width 10; currperiod is the
                    // second scope value through UnTrim width 8, compared trimmed below.
                    senum = Tools.Tools.UnTrim(Db.sx_GetString("NUMBER"), 10);
                    currperiod = Tools.Tools.UnTrim(pScope[Type, 1], 8);

                    // The key uses the "3" prefix with the account number, book-year part and
                    // period bounds on the GLCUSTSUPP index.
                    Db.AddQuery("ACT", "BROWSET", "GLCUSTSUPP", "", 0, "3" + senum + curbk + pRange[0], "3" + senum + curbk + pRange[1], "NO COMMENT");

                    Db.ActivateQuery("BROWSET");
                    Db.MoveTop();

                    while (!Db.SelectionEof())
                    {
                        // Prefix match on ACCOUNTGL: with pScope[Type, 1] = "70", an ACCOUNTGL of
                        // "700000" passes because its first two characters are "70".
                        if (Db.GetFieldValue("ACCOUNTGL").ToString().Substring(0, currperiod.Trim().Length) == currperiod.Trim())
                        {
                            switch (Type)
                            {
                                case 1:
                                    // Customers add transactions whose DBKTYPE is "2" or "3";
                                    // suppliers add those whose DBKTYPE is "0" or "1".
                                    if (Db.GetFieldValue("DBKTYPE").ToString().Trim() == "2" || Db.GetFieldValue("DBKTYPE").ToString().Trim() == "3")
                                    {
                                        Balance = Balance + Db.sx_GetDouble("AMOUNTEUR");
                                    }
                                    break;
                                case 2:
                                    if (Db.GetFieldValue("DBKTYPE").ToString().Trim() == "0" || Db.GetFieldValue("DBKTYPE").ToString().Trim() == "1")
                                    {
                                        Balance = Balance + Db.sx_GetDouble("AMOUNTEUR");
                                    }
                                    break;
                            }
                        }
                        Db.MoveNext();
                    }

                    // The CSF alias is reactivated before MoveNext so the outer loop advances over
                    // accounts, not transactions.
                    Db.ActivateAlias(realquery);
                    Db.MoveNext();

                }
                return Balance;
            }
        }
        /// <summary>
        /// Renvoie le chiffre d'affaire
        /// </summary>
		public object Turnover
        {
            // Sums VATBASE over every transaction of each customer or supplier in the scope,
            // limited to the book year and period bounds by the BROWSET key; returns the same
            // string cases as Balance.
            get
            {
                // Sum of the VAT base of the customer or supplier transactions

                decimal Balance = 0.0m;
                bool confidentialfieldset = false;
                string realquery = "";
                string senum = ""; // account number in query
                string curbk = "";
                string rangelabel = "";

                if (this.SocParam == null)
                {
                    Log.Error = "No socparam initialized";
                    return "";
                }

                if (Db == null)
                {
                    Log.Error = "No Db initialized";
                    return "";
                }

                this.SocParam.CurrentbookYearNum1 = this.SocParam.CurrentBookYearNum;

                // Both scope bounds are upper-cased and passed through UnTrim with width 10, with
                // the "1" or "2" prefix.
                switch (Type)
                {
                    case 1:
                        Db.AddQuery("CSF", "BROWSEING", "NUMBER", "", 0, "1" + Tools.Tools.UnTrim(pScope[1, 0].ToUpper(), 10), "1" + Tools.Tools.UnTrim(pScope[1, 1].ToUpper(), 10), "NO COMMENT");
                        rangelabel = "CSF";
                        realquery = "ACCOUNTRP1";
                        break;
                    case 2:
                        Db.AddQuery("CSF", "BROWSEING", "NUMBER", "", 0, "2" + Tools.Tools.UnTrim(pScope[2, 0].ToUpper(), 10), "2" + Tools.Tools.UnTrim(pScope[2, 1].ToUpper(), 10), "NO COMMENT");
                        rangelabel = "CSF";
                        realquery = "ACCOUNTRP2";
                        break;
                }
                // Filter out if confidential account in account
                if (!IsAccessToAllAccounts && Type == 0)
                {
                    Db.ActivateQuery("BROWSEING");
                    Db.MoveTop();
                    if (IsAccountConfidential())
                    {
                        confidentialfieldset = true;
                    }
                }
                if (confidentialfieldset == true)
                {
                    return "**********";
                }

                // With TheBookyearNum 0 the book-year part comes from ValYear(0) and the bounds in
                // pRange are empty.
                curbk = Tools.Tools.ValYear(this.TheBookyearNum);


                //' main Loop to total all balances
                Db.ActivateQuery("BROWSEING");
                Db.MoveTop();

                SocYear1BefYear2Eur = this.SocParam.IsYear1BEFYear2EUR;
                SocIsFullReport = this.SocParam.IsFullBookYearReport;

                while (!Db.SelectionEof())
                {
                    // The account number goes through UnTrim width 10 before it is put between the
                    // prefix and the book-year part of the key.
                    senum = Tools.Tools.UnTrim(Db.sx_GetString("NUMBER"), 10);

                    // The key is prefix + account + book year + period bound; for bounds "01" and
                    // "12" the query covers that account's transactions from period 01 to 12.
                    switch (realquery)
                    {
                        case "ACCOUNTRP1":
                            Db.AddQuery("ACT", "BROWSET", "GLCUSTSUPP", "", 0, "1" + senum + curbk + pRange[0], "1" + senum + curbk + pRange[1], "NO COMMENT");
                            break;
                        case "ACCOUNTRP2":
                            Db.AddQuery("ACT", "BROWSET", "GLCUSTSUPP", "", 0, "2" + senum + curbk + pRange[0], "2" + senum + curbk + pRange[1], "NO COMMENT");
                            break;
                    }

                    Db.ActivateQuery("BROWSET");
                    Db.MoveTop();

                    while (!Db.SelectionEof())
                    {
                        // VATBASE is added as stored, with no D/C clipping and no currency
                        // conversion.
                        Balance = Balance + Db.sx_GetDouble("VATBASE");
                        Db.MoveNext();
                    }
                    // The CSF alias is reactivated so MoveNext steps to the next account in
                    // BROWSEING.
                    Db.ActivateAlias(rangelabel);
                    Db.MoveNext();
                }

                return Balance;
            }
        }
    }
}
