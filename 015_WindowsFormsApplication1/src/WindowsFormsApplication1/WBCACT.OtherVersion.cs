/*
 * Holds one record of string, DateTime, double and Boolean values behind plain get/set properties,
 * and renders named fields as text through the ZALRINEXObject getValue override. The expression is
 * split on "+", " or " and " OR ", and each token is matched by its upper-cased name. The matching
 * property's text is appended, joined by spaces for "+" expressions, or as a first-non-empty
 * fallback when " or" appears anywhere. Nothing is produced when the inherited isValue rejects the
 * condition.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Shares the ZALRINEXObject base, whose isValue gates every getValue call.
    /// </summary>
    internal class WBCACT : ZALRINEXObject
    {
        /// <summary>
        /// Unset string fields are null and add nothing to getValue's result.
        /// </summary>
        String sDOCTYPE;
        String sDBKCODE;
        String sDBKTYPE;
        String sDOCNUMBER;
        String sDOCORDER;
        String sOPCODE;
        String sACCOUNTGL;
        String sACCOUNTRP;
        String sBOOKYEAR;
        String sPERIOD;
        /// <summary>
        /// DateTime fields default to DateTime.MinValue, which getValue still formats as a full
        /// date-and-time string, so an unset date is never empty text and ends the search in an
        /// or-expression.
        /// </summary>
        DateTime sDATE;
        DateTime sDATEDOC;
        DateTime sDUEDATE;
        String sCOMMENT;
        String sCOMMENTEXT;
        /// <summary>
        /// Amounts, rates and bases are doubles starting at 0.0 and render as "0" until set.
        /// </summary>
        double sAMOUNT;
        double sAMOUNTEUR;
        double sVATBASE;
        String sVATCODE;
        double sCURRAMOUNT;
        String sCURRCODE;
        double sCUREURBASE;
        double sVATTAX;
        String sVATIMPUT;
        double sCURRATE;
        double sREMINDLEV;
        String sMATCHNO;
        DateTime sOLDDATE;
        /// <summary>
        /// Flags default to false and render as "False".
        /// </summary>
        Boolean sISMATCHED;
        Boolean sISLOCKED;
        Boolean sISIMPORTED;
        Boolean sISPOSITIVE;
        Boolean sISTEMP;
        String sMEMOTYPE;
        Boolean sISDOC;
        String sDOCSTATUS;
        String sDICFROM;
        String sCODAKEY;
        String sWOW;
        double sQUANTITY;
        DateTime sDISCDATE;
        double sDISCAMOUNT;
        /// <summary>
        /// DATESTAMP is a DateTime here while TIMESTAMP stays a string, so the two appear in
        /// different forms in getValue output.
        /// </summary>
        DateTime sDATESTAMP;
        String sTIMESTAMP;
        String sUSERNAME;
        /// <summary>
        /// Properties pass values straight to and from their fields with no checks.
        /// </summary>
        public String DOCTYPE { get => sDOCTYPE; set => sDOCTYPE = value; }
        public String DBKCODE { get => sDBKCODE; set => sDBKCODE = value; }
        public String DBKTYPE { get => sDBKTYPE; set => sDBKTYPE = value; }
        public String DOCNUMBER { get => sDOCNUMBER; set => sDOCNUMBER = value; }
        public String DOCORDER { get => sDOCORDER; set => sDOCORDER = value; }
        public String OPCODE { get => sOPCODE; set => sOPCODE = value; }
        public String ACCOUNTGL { get => sACCOUNTGL; set => sACCOUNTGL = value; }
        public String ACCOUNTRP { get => sACCOUNTRP; set => sACCOUNTRP = value; }
        public String BOOKYEAR { get => sBOOKYEAR; set => sBOOKYEAR = value; }
        public String PERIOD { get => sPERIOD; set => sPERIOD = value; }
        public DateTime DATE { get => sDATE; set => sDATE = value; }
        public DateTime DATEDOC { get => sDATEDOC; set => sDATEDOC = value; }
        public DateTime DUEDATE { get => sDUEDATE; set => sDUEDATE = value; }
        public String COMMENT { get => sCOMMENT; set => sCOMMENT = value; }
        public String COMMENTEXT { get => sCOMMENTEXT; set => sCOMMENTEXT = value; }
        public double AMOUNT { get => sAMOUNT; set => sAMOUNT = value; }
        public double AMOUNTEUR { get => sAMOUNTEUR; set => sAMOUNTEUR = value; }
        public double VATBASE { get => sVATBASE; set => sVATBASE = value; }
        public String VATCODE { get => sVATCODE; set => sVATCODE = value; }
        public double CURRAMOUNT { get => sCURRAMOUNT; set => sCURRAMOUNT = value; }
        public String CURRCODE { get => sCURRCODE; set => sCURRCODE = value; }
        public double CUREURBASE { get => sCUREURBASE; set => sCUREURBASE = value; }
        public double VATTAX { get => sVATTAX; set => sVATTAX = value; }
        public String VATIMPUT { get => sVATIMPUT; set => sVATIMPUT = value; }
        public double CURRATE { get => sCURRATE; set => sCURRATE = value; }
        public double REMINDLEV { get => sREMINDLEV; set => sREMINDLEV = value; }
        public String MATCHNO { get => sMATCHNO; set => sMATCHNO = value; }
        public DateTime OLDDATE { get => sOLDDATE; set => sOLDDATE = value; }
        public Boolean ISMATCHED { get => sISMATCHED; set => sISMATCHED = value; }
        public Boolean ISLOCKED { get => sISLOCKED; set => sISLOCKED = value; }
        public Boolean ISIMPORTED { get => sISIMPORTED; set => sISIMPORTED = value; }
        public Boolean ISPOSITIVE { get => sISPOSITIVE; set => sISPOSITIVE = value; }
        public Boolean ISTEMP { get => sISTEMP; set => sISTEMP = value; }
        public String MEMOTYPE { get => sMEMOTYPE; set => sMEMOTYPE = value; }
        public Boolean ISDOC { get => sISDOC; set => sISDOC = value; }
        public String DOCSTATUS { get => sDOCSTATUS; set => sDOCSTATUS = value; }
        public String DICFROM { get => sDICFROM; set => sDICFROM = value; }
        public String CODAKEY { get => sCODAKEY; set => sCODAKEY = value; }
        public String WOW { get => sWOW; set => sWOW = value; }
        public double QUANTITY { get => sQUANTITY; set => sQUANTITY = value; }
        public DateTime DISCDATE { get => sDISCDATE; set => sDISCDATE = value; }
        public double DISCAMOUNT { get => sDISCAMOUNT; set => sDISCAMOUNT = value; }
        public DateTime DATESTAMP { get => sDATESTAMP; set => sDATESTAMP = value; }
        public String TIMESTAMP { get => sTIMESTAMP; set => sTIMESTAMP = value; }
        public String USERNAME { get => sUSERNAME; set => sUSERNAME = value; }

        /// <summary>
        /// Returns "" without reading fields when isValue rejects strCondition. Tokens are trimmed
        /// and upper-cased, so "amount" matches AMOUNT. With AMOUNT 12.5 and CURRCODE "EUR",
        /// "AMOUNT+CURRCODE" gives "12.5 EUR" (decimal separator per current culture), while
        /// "CURRCODE or AMOUNT" gives just "EUR", because the loop breaks once sRep is non-empty.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // Only the exact lower-case " or " and upper-case " OR " split the expression; a
            // mixed-case " Or " leaves it as one token that matches nothing.
            string[] arrSep = new string[] { "+", " or ", " OR " };
            // Empty pieces from doubled separators are dropped, so "DATE++PERIOD" reads the same
            // as "DATE+PERIOD".
            string[] arrFieldName = strFieldName.Split(arrSep, StringSplitOptions.RemoveEmptyEntries);
            string sRep = "";
            if (isValue(strCondition) == true)
                for (int i = 0; i < arrFieldName.Length; i++)
                {
                    // The space is only added once text exists, and in fallback mode the loop
                    // stops here after the first non-empty value, before adding a space.
                    if (sRep != "")
                    {
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1) break;
                        sRep += " ";
                    }
                    // Unlike the other record classes here, no conversion is wrapped in try/catch,
                    // so any exception from a ToString call reaches the caller.
                    switch (arrFieldName[i].ToUpper().Trim())
                    {
                        case "DOCTYPE":
                            sRep += DOCTYPE;
                            break;
                        case "DBKCODE":
                            sRep += DBKCODE;
                            break;
                        case "DBKTYPE":
                            sRep += DBKTYPE;
                            break;
                        case "DOCNUMBER":
                            sRep += DOCNUMBER;
                            break;
                        case "DOCORDER":
                            sRep += DOCORDER;
                            break;
                        case "OPCODE":
                            sRep += OPCODE;
                            break;
                        case "ACCOUNTGL":
                            sRep += ACCOUNTGL;
                            break;
                        case "ACCOUNTRP":
                            sRep += ACCOUNTRP;
                            break;
                        case "BOOKYEAR":
                            sRep += BOOKYEAR;
                            break;
                        case "PERIOD":
                            sRep += PERIOD;
                            break;
                        case "DATE":
                            // Dates use the parameterless DateTime.ToString, which includes the
                            // time part, so a date set at midnight still carries its time portion.
                            sRep += DATE.ToString();
                            break;
                        case "DATEDOC":
                            sRep += DATEDOC.ToString();
                            break;
                        case "DUEDATE":
                            sRep += DUEDATE.ToString();
                            break;
                        case "COMMENT":
                            // Like the plain string cases, a null COMMENT appends nothing.
                            sRep += COMMENT;
                            break;
                        case "COMMENTEXT":
                            // A null COMMENTEXT appends nothing for the same reason.
                            sRep += COMMENTEXT;
                            break;
                        case "AMOUNT":
                            // Doubles use the default ToString, so 100.0 gives "100" with no
                            // trailing decimals.
                            sRep += AMOUNT.ToString();
                            break;
                        case "AMOUNTEUR":
                            sRep += AMOUNTEUR.ToString();
                            break;
                        case "VATBASE":
                            sRep += VATBASE.ToString();
                            break;
                        case "VATCODE":
                            sRep += VATCODE;
                            break;
                        case "CURRAMOUNT":
                            sRep += CURRAMOUNT.ToString();
                            break;
                        case "CURRCODE":
                            sRep += CURRCODE;
                            break;
                        case "CUREURBASE":
                            sRep += CUREURBASE.ToString();
                            break;
                        case "VATTAX":
                            sRep += VATTAX.ToString();
                            break;
                        case "VATIMPUT":
                            sRep += VATIMPUT;
                            break;
                        case "CURRATE":
                            sRep += CURRATE.ToString();
                            break;
                        case "REMINDLEV":
                            sRep += REMINDLEV.ToString();
                            break;
                        case "MATCHNO":
                            sRep += MATCHNO;
                            break;
                        case "OLDDATE":
                            sRep += OLDDATE.ToString();
                            break;
                        case "ISMATCHED":
                            // Flags render as "True" or "False".
                            sRep += ISMATCHED.ToString();
                            break;
                        case "ISLOCKED":
                            sRep += ISLOCKED.ToString();
                            break;
                        case "ISIMPORTED":
                            sRep += ISIMPORTED.ToString();
                            break;
                        case "ISPOSITIVE":
                            sRep += ISPOSITIVE.ToString();
                            break;
                        case "ISTEMP":
                            sRep += ISTEMP.ToString();
                            break;
                        case "MEMOTYPE":
                            sRep += MEMOTYPE;
                            break;
                        case "ISDOC":
                            sRep += ISDOC.ToString();
                            break;
                        case "DOCSTATUS":
                            sRep += DOCSTATUS;
                            break;
                        case "DICFROM":
                            sRep += DICFROM;
                            break;
                        case "CODAKEY":
                            sRep += CODAKEY;
                            break;
                        case "WOW":
                            sRep += WOW;
                            break;
                        case "QUANTITY":
                            sRep += QUANTITY.ToString();
                            break;
                        case "DISCDATE":
                            sRep += DISCDATE.ToString();
                            break;
                        case "DISCAMOUNT":
                            sRep += DISCAMOUNT.ToString();
                            break;
                        case "DATESTAMP":
                            // DATESTAMP is rendered like the other dates; TIMESTAMP below is
                            // appended as stored.
                            sRep += DATESTAMP.ToString();
                            break;
                        case "TIMESTAMP":
                            sRep += TIMESTAMP;
                            break;
                        case "USERNAME":
                            sRep += USERNAME;
                            break;
                        // sRep is never null at this point, so this assignment leaves it
                        // unchanged; an unknown name adds no text, though a space added before it
                        // remains.
                        default: sRep = sRep ?? "";
                            break;
                    }
                }
            // In fallback mode the result is the first non-empty field; if every field gives empty
            // text the result is "".
            return sRep;
        }
    }
}
