/*
 * Holds one record's named values as typed properties and returns them by field name as text, as a
 * CLR type, or as a count of positions, through overrides for the ZALRINEXObject base. getValue is
 * the main path. It splits a field expression into names and asks the inherited isValue whether
 * the record meets the given condition. It then either joins the named values with spaces or, for
 * an " or" expression, returns the first name that produced text. ZONANA is the one multi-valued
 * field: getNumberOfField gives its length, and getValue reads the single element chosen by
 * nFieldPos.
 */
using System;
using System.Linq;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Every property passes straight through to its private field with no checks, so setting never
    /// fails and reading an unset value gives the type default: null for strings and the array,
    /// DateTime.MinValue for dates, 0 for decimals and false for bools.
    /// </summary>
    class WBCANT : ZALRINEXObject
    {
        public string DBKCODE
        {
            get { return sDBKCODE; }
            set { sDBKCODE = value; }
        }
        public string DBKTYPE
        {
            get { return sDBKTYPE; }
            set { sDBKTYPE = value; }
        }
        public string DOCNUMBER
        {
            get { return sDOCNUMBER; }
            set { sDOCNUMBER = value; }
        }
        public string BOOKYEAR
        {
            get { return sBOOKYEAR; }
            set { sBOOKYEAR = value; }
        }
        public string PERIOD
        {
            get { return sPERIOD; }
            set { sPERIOD = value; }
        }
        public string ACCOUNTGL
        {
            get { return sACCOUNTGL; }
            set { sACCOUNTGL = value; }
        }
        public DateTime DATE
        {
            get { return dateDATE; }
            set { dateDATE = value; }
        }
        public string COMMENT
        {
            get { return sCOMMENT; }
            set { sCOMMENT = value; }
        }
        public decimal AMOUNT
        {
            get { return lAMOUNT; }
            set { lAMOUNT = value; }
        }
        public decimal AMOUNTEUR
        {
            get { return lAMOUNTEUR; }
            set { lAMOUNTEUR = value; }
        }
        public string MATCHNO
        {
            get { return sMATCHNO; }
            set { sMATCHNO = value; }
        }
        public DateTime OLDDATE
        {
            get { return dateOLDDATE; }
            set { dateOLDDATE = value; }
        }
        public bool ISMATCHED
        {
            get { return bISMATCHED; }
            set { bISMATCHED = value; }
        }
        public bool ISLOCKED
        {
            get { return bISLOCKED; }
            set { bISLOCKED = value; }
        }
        public bool ISIMPORTED
        {
            get { return bISIMPORTED; }
            set { bISIMPORTED = value; }
        }
        public bool ISPOSITIVE
        {
            get { return bISPOSITIVE; }
            set { bISPOSITIVE = value; }
        }
        public bool ISTEMP
        {
            get { return bISTEMP; }
            set { bISTEMP = value; }
        }
        public string MEMOTYPE
        {
            get { return sMEMOTYPE; }
            set { sMEMOTYPE = value; }
        }
        public bool ISDOC
        {
            get { return bISDOC; }
            set { bISDOC = value; }
        }
        public decimal LINEORDER
        {
            get { return lLINEORDER; }
            set { lLINEORDER = value; }
        }
        public decimal AMOUNTGL
        {
            get { return lAMOUNTGL; }
            set { lAMOUNTGL = value; }
        }
        public string DOCORDER
        {
            get { return sDOCORDER; }
            set { sDOCORDER = value; }
        }
        /// <summary>
        /// The setter stores the array reference it is given, so later changes the caller makes to
        /// that same array are seen by getValue and getNumberOfField.
        /// </summary>
        public string[] ZONANA
        {
            get { return vecsZONANA; }
            set { vecsZONANA = value; }
        }
        public DateTime DATESTAMP
        {
            get { return dateDATESTAMP; }
            set { dateDATESTAMP = value; }
        }
        public string TIMESTAMP
        {
            get { return sTIMESTAMP; }
            set { sTIMESTAMP = value; }
        }
        public string USERNAME
        {
            get { return sUSERNAME; }
            set { sUSERNAME = value; }
        }

        public string ROWID
        {
            get { return sROWID; }
            set { sROWID = value; }
        }

        private string sDBKCODE;
        private string sDBKTYPE;
        private string sDOCNUMBER;
        private string sBOOKYEAR;
        private string sPERIOD;
        private string sACCOUNTGL;
        private DateTime dateDATE;
        private string sCOMMENT;
        private decimal lAMOUNT;
        private decimal lAMOUNTEUR;
        private string sMATCHNO;
        private DateTime dateOLDDATE;
        private bool bISMATCHED;
        private bool bISLOCKED;
        private bool bISIMPORTED;
        private bool bISPOSITIVE;
        private bool bISTEMP;
        private string sMEMOTYPE;
        private bool bISDOC;
        private decimal lLINEORDER;
        private decimal lAMOUNTGL;
        private string sDOCORDER;
        /// <summary>
        /// Starts as null; nothing in this class allocates it.
        /// </summary>
        private string[] vecsZONANA;
        private DateTime dateDATESTAMP;
        private string sTIMESTAMP;
        private string sUSERNAME;
        private string sROWID;

        /// <summary>
        /// Returns how many positions a field holds. j starts at 1, so every listed scalar name and
        /// any unknown name counts as one. The case labels match exact upper-case text only, so
        /// "dbkcode" misses them and falls to default, where it still gets 1 unless it begins with
        /// ZONANA.
        /// </summary>
        public int getNumberOfField(string strFieldName)
        {

            int j = 1;

            switch (strFieldName)
            {
                case "DBKCODE":
                    {
                        j = 1;
                        break;
                    }
                
                case "DBKTYPE":
                    {
                        j = 1;
                        break;
                    }

                case "DOCNUMBER":
                    {
                        j = 1;
                        break;
                    }

                case "BOOKYEAR":
                    {
                        j = 1;
                        break;
                    }

                case "PERIOD":
                    {
                        j = 1;
                        break;
                    }

                case "ACCOUNTGL":
                    {
                        j = 1;
                        break;
                    }

                case "DATE":
                    {
                        j = 1;
                        break;
                    }

                case "COMMENT":
                    {
                        j = 1;
                        break;
                    }

                case "AMOUNT":
                    {
                        j = 1;
                        break;
                    }

                case "AMOUNTEUR":
                    {
                        j = 1;
                        break;
                    }

                case "MATCHNO":
                    {
                        j = 1;
                        break;
                    }

                case "OLDDATE":
                    {
                        j = 1;
                        break;
                    }

                case "ISMATCHED":
                    {
                        j = 1;
                        break;
                    }

                case "ISLOCKED":
                    {
                        j = 1;
                        break;
                    }

                case "ISIMPORTED":
                    {
                        j = 1;
                        break;
                    }

                case "ISPOSITIVE":
                    {
                        j = 1;
                        break;
                    }

                case "ISTEMP":
                    {
                        j = 1;
                        break;
                    }

                case "MEMOTYPE":
                    {
                        j = 1;
                        break;
                    }

                case "ISDOC":
                    {
                        j = 1;
                        break;
                    }

                case "LINEORDER":
                    {
                        j = 1;
                        break;
                    }

                case "AMOUNTGL":
                    {
                        j = 1;
                        break;
                    }

                case "DOCORDER":
                    {
                        j = 1;
                        break;
                    }

                case "ROWID":
                    {
                        j = 1;
                        break;
                    }

                default:
                    {
                        // The name is upper-cased first and must start with ZONANA at index 0. So
                        // "zonana" and "ZONANA_1" both return the array length, for example 5 for
                        // a five-item array, while "X_ZONANA" finds it at index 2 and keeps 1.
                        int i = strFieldName.ToUpper().IndexOf("ZONANA");

                        if (i == 0)
                        {
                            j = ZONANA.Count();
                        }
                        break;
                    }
            }

            return j;
        }

        /// <summary>
        /// Matches the name after upper-casing and trimming, so " amount " finds AMOUNT. Value-type
        /// fields return GetType() of the current value, which for these non-nullable DateTime,
        /// decimal and bool properties is always the declared type, whatever the value. Names not
        /// listed, including DATESTAMP, TIMESTAMP and USERNAME, return null, so callers have to
        /// handle a null result.
        /// </summary>
        public override Type getTypeOfField(string strFielName)
        {
            switch (strFielName.ToUpper().Trim())
            {
                case "DBKCODE":
                    // String fields report the string type directly, so the value need not be set
                    // before the type is asked for.
                    return typeof(string);

                case "DBKTYPE":
                    return typeof(string);

                case "DOCNUMBER":
                    return typeof(string);

                case "BOOKYEAR":
                    return typeof(string);

                case "PERIOD":
                    return typeof(string);

                case "ACCOUNTGL":
                    return typeof(string);

                case "DATE":
                    return DATE.GetType();

                case "COMMENT":
                    return typeof(string);

                case "AMOUNT":
                    return AMOUNT.GetType();

                case "AMOUNTEUR":
                    return AMOUNTEUR.GetType();

                case "MATCHNO":
                    return typeof(string);

                case "OLDDATE":
                    return OLDDATE.GetType();

                case "ISMATCHED":
                    return ISMATCHED.GetType();

                case "ISLOCKED":
                    return ISLOCKED.GetType();

                case "ISIMPORTED":
                    return ISIMPORTED.GetType();

                case "ISPOSITIVE":
                    return ISPOSITIVE.GetType();

                case "ISTEMP":
                    return ISTEMP.GetType();

                case "MEMOTYPE":
                    return typeof(string);

                case "ISDOC":
                    return ISDOC.GetType();

                case "LINEORDER":
                    return LINEORDER.GetType();

                case "AMOUNTGL":
                    return AMOUNTGL.GetType();

                case "DOCORDER":
                    return typeof(string);

                // Reports the type of one element, string rather than string[], which matches
                // getValue returning one ZONANA element at a time.
                case "ZONANA":
                    return typeof(string);

                case "ROWID":
                    return typeof(string);
            }

            return null;
        }

        /// <summary>
        /// nFieldPos is handed to isValue as well as used to pick the ZONANA element, so the
        /// condition check receives the same position that is read.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // Splitting on "+", " or " and " OR " turns "DBKCODE + DOCNUMBER" into two names, and
            // RemoveEmptyEntries drops the empty pieces left by doubled or trailing separators
            // such as "DBKCODE++". Other casings such as " Or " are not separators, so "DBKCODE Or
            // COMMENT" stays one name, matches no case and adds nothing.
            string[] vecstrName = strFieldName.Split(new string[] { "+", " or ", " OR " }, StringSplitOptions.RemoveEmptyEntries);
            string sTmpValue = "";

            // When isValue rejects the condition the loop is skipped and the empty string is
            // returned, the same result as a record whose named fields are all empty.
            if (isValue(strCondition, nFieldPos))
            {

                for (int i = 0; i < vecstrName.Length; i++)
                {

                    // A space is added only once something has been collected, so empty leading
                    // fields leave no leading space: with DBKCODE empty and DOCNUMBER "42",
                    // "DBKCODE+DOCNUMBER" gives "42". A later empty field still leaves the space,
                    // so DBKCODE "D1" with COMMENT null gives "D1 ".
                    if (sTmpValue != "")
                    {

                        // This test looks at the whole expression, not the separator between these
                        // two fields. Any " or" makes the lookup stop at the first field with
                        // text, even when "+" is also used. The stop comes before the space,
                        // so "MATCHNO or COMMENT" with MATCHNO "M1" gives "M1". With MATCHNO
                        // empty or null it gives COMMENT's value.
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1)
                        {
                            break;
                        }
                        sTmpValue += " ";
                    }

                    // Each name is upper-cased and trimmed, so spaces around "+" and any letter
                    // case are accepted. String fields are appended as they are, and a null adds
                    // nothing. DateTime and decimal values go through ToString() in the current
                    // culture, and bools give "True" or "False".
                    switch (vecstrName[i].ToUpper().Trim())
                    {
                        case "DBKCODE":
                            sTmpValue += DBKCODE;
                            break;
                        case "DBKTYPE":
                            sTmpValue += DBKTYPE;
                            break;
                        case "DOCNUMBER":
                            sTmpValue += DOCNUMBER;
                            break;
                        case "BOOKYEAR":
                            sTmpValue += BOOKYEAR;
                            break;
                        case "PERIOD":
                            sTmpValue += PERIOD;
                            break;
                        case "ACCOUNTGL":
                            sTmpValue += ACCOUNTGL;
                            break;
                        // Value-type fields never add empty text. An unset DATE gives the
                        // formatted DateTime.MinValue and an unset AMOUNT gives "0", so in an "
                        // or" expression the search ends once one of them has been appended.
                        case "DATE":
                            sTmpValue += DATE.ToString();
                            break;
                        case "COMMENT":
                            sTmpValue += COMMENT;
                            break;
                        case "AMOUNT":
                            sTmpValue += AMOUNT.ToString();
                            break;
                        case "AMOUNTEUR":
                            sTmpValue += AMOUNTEUR.ToString();
                            break;
                        case "MATCHNO":
                            sTmpValue += MATCHNO;
                            break;
                        case "OLDDATE":
                            sTmpValue += OLDDATE.ToString();
                            break;
                        case "ISMATCHED":
                            sTmpValue += ISMATCHED.ToString();
                            break;
                        case "ISLOCKED":
                            sTmpValue += ISLOCKED.ToString();
                            break;
                        case "ISIMPORTED":
                            sTmpValue += ISIMPORTED.ToString();
                            break;
                        case "ISPOSITIVE":
                            sTmpValue += ISPOSITIVE.ToString();
                            break;
                        case "ISTEMP":
                            sTmpValue += ISTEMP.ToString();
                            break;
                        case "MEMOTYPE":
                            sTmpValue += MEMOTYPE;
                            break;
                        case "ISDOC":
                            sTmpValue += ISDOC.ToString();
                            break;
                        case "LINEORDER":
                            sTmpValue += LINEORDER.ToString();
                            break;
                        case "AMOUNTGL":
                            sTmpValue += AMOUNTGL.ToString();
                            break;
                        case "DOCORDER":
                            sTmpValue += DOCORDER;
                            break;

                        // Only the element at nFieldPos is added. A position of -1, the default,
                        // or one past the end adds nothing, so a plain "ZONANA" call without a
                        // position contributes no text.
                        case "ZONANA":
                            if (nFieldPos > -1 && nFieldPos < ZONANA.Count())
                            {
                                sTmpValue += ZONANA[nFieldPos];
                            }
                            break;

                        case "ROWID":
                            sTmpValue += ROWID;
                            break;

                        // Unknown names, which here include DATESTAMP, TIMESTAMP and USERNAME, add
                        // no text. sTmpValue cannot be null at this point because string
                        // concatenation never yields null, so it stays as it was. Any separator
                        // space added before the unknown name remains: "DBKCODE+XYZ" with DBKCODE
                        // "D1" gives "D1 ".
                        default:
                            sTmpValue = sTmpValue ?? ""; // Replace null with either a value or empty string
                            break;
                    }
                }
            }

            return sTmpValue;
        }
    }
}
