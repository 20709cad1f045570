/*
 * Holds one record of codes, dates, amounts and flags as get/set properties, and reads any of them
 * by name as text through getValue. A caller sets the properties, then asks getValue for an
 * expression such as "ACCOUNTGL+PERIOD" or "COMMENT or COMMENTEXT". Names are matched regardless
 * of case, and values are joined with spaces. For an or-list, the first non-empty value is
 * returned alone. Dates, doubles and flags are turned into text with their own ToString.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Overrides getValue from ZALRINEXObject and calls the inherited isValue. Each of its
    /// properties has a case in getValue under the same upper-case name.
    /// </summary>
    class WBCACT : ZALRINEXObject
    {
        #region Attributes
        /// <summary>
        /// Each backing field sits just above its property and keeps its type default until set:
        /// strings null, doubles 0, bools false, DateTime DateTime.MinValue.
        /// </summary>
        private string sDOCTYPE;
        public string DOCTYPE
        {
            set { sDOCTYPE = value; }
            get { return sDOCTYPE; }
        }
        private string sDBKCODE;
        public string DBKCODE
        {
            set { sDBKCODE = value; }
            get { return sDBKCODE; }
        }
        private string sDBKTYPE;
        public string DBKTYPE
        {
            set { sDBKTYPE = value; }
            get { return sDBKTYPE; }
        }
        private string sDOCNUMBER;
        public string DOCNUMBER
        {
            set { sDOCNUMBER = value; }
            get { return sDOCNUMBER; }
        }
        private string sDOCORDER;
        public string DOCORDER
        {
            set { sDOCORDER = value; }
            get { return sDOCORDER; }
        }
        private string sOPCODE;
        public string OPCODE
        {
            set { sOPCODE = value; }
            get { return sOPCODE; }
        }
        private string sACCOUNTGL;
        public string ACCOUNTGL
        {
            set { sACCOUNTGL = value; }
            get { return sACCOUNTGL; }
        }
        private string sACCOUNTRP;
        public string ACCOUNTRP
        {
            set { sACCOUNTRP = value; }
            get { return sACCOUNTRP; }
        }
        private string sBOOKYEAR;
        public string BOOKYEAR
        {
            set { sBOOKYEAR = value; }
            get { return sBOOKYEAR; }
        }
        private string sPERIOD;
        public string PERIOD
        {
            set { sPERIOD = value; }
            get { return sPERIOD; }
        }
        /// <summary>
        /// An unset DateTime is DateTime.MinValue, which getValue prints as text such as "1/1/0001
        /// 12:00:00 AM" under an en-US culture. So a date is never empty in getValue.
        /// </summary>
        private DateTime sDATE;
        public DateTime DATE
        {
            set { sDATE = value; }
            get { return sDATE; }
        }
        private DateTime sDATEDOC;
        public DateTime DATEDOC
        {
            set { sDATEDOC = value; }
            get { return sDATEDOC; }
        }
        private DateTime sDUEDATE;
        public DateTime DUEDATE
        {
            set { sDUEDATE = value; }
            get { return sDUEDATE; }
        }
        private string sCOMMENT;
        public string COMMENT
        {
            set { sCOMMENT = value; }
            get { return sCOMMENT; }
        }
        private string sCOMMENTEXT;
        public string COMMENTEXT
        {
            set { sCOMMENTEXT = value; }
            get { return sCOMMENTEXT; }
        }
        /// <summary>
        /// Amounts are doubles, and an unset one reads "0", so in an or-list it wins over anything
        /// after it.
        /// </summary>
        private double sAMOUNT;
        public double AMOUNT
        {
            set { sAMOUNT = value; }
            get { return sAMOUNT; }
        }
        private double sAMOUNTEUR;
        public double AMOUNTEUR
        {
            set { sAMOUNTEUR = value; }
            get { return sAMOUNTEUR; }
        }
        private double sVATBASE;
        public double VATBASE
        {
            set { sVATBASE = value; }
            get { return sVATBASE; }
        }
        private string sVATCODE;
        public string VATCODE
        {
            set { sVATCODE = value; }
            get { return sVATCODE; }
        }
        private double sCURRAMOUNT;
        public double CURRAMOUNT
        {
            set { sCURRAMOUNT = value; }
            get { return sCURRAMOUNT; }
        }
        private string sCURRCODE;
        public string CURRCODE
        {
            set { sCURRCODE = value; }
            get { return sCURRCODE; }
        }
        private double sCUREURBASE;
        public double CUREURBASE
        {
            set { sCUREURBASE = value; }
            get { return sCUREURBASE; }
        }
        private double sVATTAX;
        public double VATTAX
        {
            set { sVATTAX = value; }
            get { return sVATTAX; }
        }
        private string sVATIMPUT;
        public string VATIMPUT
        {
            set { sVATIMPUT = value; }
            get { return sVATIMPUT; }
        }
        private double sCURRATE;
        public double CURRATE
        {
            set { sCURRATE = value; }
            get { return sCURRATE; }
        }
        private double sREMINDLEV;
        public double REMINDLEV
        {
            set { sREMINDLEV = value; }
            get { return sREMINDLEV; }
        }
        private string sMATCHNO;
        public string MATCHNO
        {
            set { sMATCHNO = value; }
            get { return sMATCHNO; }
        }
        private DateTime sOLDDATE;
        public DateTime OLDDATE
        {
            set { sOLDDATE = value; }
            get { return sOLDDATE; }
        }
        /// <summary>
        /// Flags print as "True" or "False", which are never empty.
        /// </summary>
        private bool sISMATCHED;
        public bool ISMATCHED
        {
            set { sISMATCHED = value; }
            get { return sISMATCHED; }
        }
        private bool sISLOCKED;
        public bool ISLOCKED
        {
            set { sISLOCKED = value; }
            get { return sISLOCKED; }
        }
        private bool sISIMPORTED;
        public bool ISIMPORTED
        {
            set { sISIMPORTED = value; }
            get { return sISIMPORTED; }
        }
        private bool sISPOSITIVE;
        public bool ISPOSITIVE
        {
            set { sISPOSITIVE = value; }
            get { return sISPOSITIVE; }
        }
        private bool sISTEMP;
        public bool ISTEMP
        {
            set { sISTEMP = value; }
            get { return sISTEMP; }
        }
        private string sMEMOTYPE;
        public string MEMOTYPE
        {
            set { sMEMOTYPE = value; }
            get { return sMEMOTYPE; }
        }
        private bool sISDOC;
        public bool ISDOC
        {
            set { sISDOC = value; }
            get { return sISDOC; }
        }
        private string sDOCSTATUS;
        public string DOCSTATUS
        {
            set { sDOCSTATUS = value; }
            get { return sDOCSTATUS; }
        }
        private string sDICFROM;
        public string DICFROM
        {
            set { sDICFROM = value; }
            get { return sDICFROM; }
        }
        private string sCODAKEY;
        public string CODAKEY
        {
            set { sCODAKEY = value; }
            get { return sCODAKEY; }
        }
        private string sWOW;
        public string WOW
        {
            set { sWOW = value; }
            get { return sWOW; }
        }
        private double sQUANTITY;
        public double QUANTITY
        {
            set { sQUANTITY = value; }
            get { return sQUANTITY; }
        }
        private DateTime sDISCDATE;
        public DateTime DISCDATE
        {
            set { sDISCDATE = value; }
            get { return sDISCDATE; }
        }
        private double sDISCAMOUNT;
        public double DISCAMOUNT
        {
            set { sDISCAMOUNT = value; }
            get { return sDISCAMOUNT; }
        }
        /// <summary>
        /// DATESTAMP is a DateTime here, while TIMESTAMP stays a string, so the two take different
        /// paths in getValue.
        /// </summary>
        private DateTime sDATESTAMP;
        public DateTime DATESTAMP
        {
            set { sDATESTAMP = value; }
            get { return sDATESTAMP; }
        }
        private string sTIMESTAMP;
        public string TIMESTAMP
        {
            set { sTIMESTAMP = value; }
            get { return sTIMESTAMP; }
        }
        private string sUSERNAME;
        public string USERNAME
        {
            set { sUSERNAME = value; }
            get { return sUSERNAME; }
        }

        #endregion

        /// <summary>
        /// Splits the expression, appends each known property's text and returns the joined string.
        /// It returns "" when isValue rejects strCondition or no name gives any text. A null
        /// strFieldName throws at Split.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // "+" splits with or without spaces around it. " or " and " OR " need spaces on both
            // sides, so "COMMENT Or COMMENTEXT" stays one unknown name.
            string[] scor = { "+", " or ", " OR " };

            // Empty pieces are dropped, so "DOCTYPE++DBKCODE" yields two names, and an empty
            // expression yields none.
            string[] arrField = strFieldName.Split(scor, StringSplitOptions.RemoveEmptyEntries);
            string memValue = "";

            // When the condition fails, no property is read and "" returns.
            if (isValue(strCondition))
                for (int nFld = 0; nFld < arrField.Length; nFld++)
                {
                    if (memValue != "")
                    {
                        // The stop comes before the space: "COMMENT or COMMENTEXT" with
                        // COMMENT "Rent" gives "Rent".
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1) break;
                        // The space is added before the next lookup, so "COMMENT+COMMENTEXT" with
                        // "Rent" and null gives "Rent " with a trailing space. With null and
                        // "Rent", it gives "Rent".
                        memValue += " ";
                    }
                    // The trimmed, upper-cased name picks the case. Unknown names append nothing
                    // and leave an or-list free to go on.
                    switch (arrField[nFld].ToUpper().Trim())
                    {
                        // Strings are appended as stored. A null string appends nothing, so it
                        // counts as empty.
                        case "DOCTYPE": memValue += DOCTYPE; break;
                        case "DBKCODE": memValue += DBKCODE; break;
                        case "DBKTYPE": memValue += DBKTYPE; break;
                        case "DOCNUMBER": memValue += DOCNUMBER; break;
                        case "DOCORDER": memValue += DOCORDER; break;
                        case "OPCODE": memValue += OPCODE; break;
                        case "ACCOUNTGL": memValue += ACCOUNTGL; break;
                        case "ACCOUNTRP": memValue += ACCOUNTRP; break;
                        case "BOOKYEAR": memValue += BOOKYEAR; break;
                        case "PERIOD": memValue += PERIOD; break;
                        // DateTime.ToString() uses the current culture's general date and time
                        // format, so the text differs between machines with different cultures.
                        case "DATE": memValue += DATE.ToString(); break;
                        case "DATEDOC": memValue += DATEDOC.ToString(); break;
                        case "DUEDATE": memValue += DUEDATE.ToString(); break;
                        case "COMMENT": memValue += COMMENT; break;
                        case "COMMENTEXT": memValue += COMMENTEXT; break;
                        // double.ToString() follows the current culture, so 12.5 reads "12.5" or
                        // "12,5" depending on its decimal separator.
                        case "AMOUNT": memValue += AMOUNT.ToString(); break;
                        case "AMOUNTEUR": memValue += AMOUNTEUR.ToString(); break;
                        case "VATBASE": memValue += VATBASE.ToString(); break;
                        case "VATCODE": memValue += VATCODE; break;
                        case "CURRAMOUNT": memValue += CURRAMOUNT.ToString(); break;
                        case "CURRCODE": memValue += CURRCODE; break;
                        case "CUREURBASE": memValue += CUREURBASE.ToString(); break;
                        case "VATTAX": memValue += VATTAX.ToString(); break;
                        case "VATIMPUT": memValue += VATIMPUT; break;
                        case "CURRATE": memValue += CURRATE.ToString(); break;
                        case "REMINDLEV": memValue += REMINDLEV.ToString(); break;
                        case "MATCHNO": memValue += MATCHNO; break;
                        case "OLDDATE": memValue += OLDDATE.ToString(); break;
                        // These ToString calls have no try/catch here, unlike the flag cases of
                        // the other getValue overrides.
                        case "ISMATCHED": memValue += ISMATCHED.ToString(); break;
                        case "ISLOCKED": memValue += ISLOCKED.ToString(); break;
                        case "ISIMPORTED": memValue += ISIMPORTED.ToString(); break;
                        case "ISPOSITIVE": memValue += ISPOSITIVE.ToString(); break;
                        case "ISTEMP": memValue += ISTEMP.ToString(); break;
                        case "MEMOTYPE": memValue += MEMOTYPE; break;
                        case "ISDOC": memValue += ISDOC.ToString(); break;
                        case "DOCSTATUS": memValue += DOCSTATUS; break;
                        case "DICFROM": memValue += DICFROM; break;
                        case "CODAKEY": memValue += CODAKEY; break;
                        case "WOW": memValue += WOW; break;
                        case "QUANTITY": memValue += QUANTITY.ToString(); break;
                        // DISCDATE, like the other dates, never reads as empty, so "DISCDATE or
                        // DUEDATE" always returns DISCDATE's text.
                        case "DISCDATE": memValue +=DISCDATE.ToString(); break;
                        case "DISCAMOUNT": memValue += DISCAMOUNT.ToString(); break;
                        // The DateTime DATESTAMP is formatted, while TIMESTAMP on the next line is
                        // appended as a plain string.
                        case "DATESTAMP": memValue += DATESTAMP.ToString(); break;
                        case "TIMESTAMP": memValue += TIMESTAMP; break;
                        case "USERNAME": memValue += USERNAME; break;
                    }


                }
            // The result can be empty or end in spaces, and it gives no sign of which names
            // matched.
            return memValue;
        }

    }
}
