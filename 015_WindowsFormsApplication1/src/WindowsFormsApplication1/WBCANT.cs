/*
 * Holds one record as private fields, each behind a get/set property that stores and returns the
 * value unchanged, and lets callers read those fields by name as text. getValue takes a field
 * expression joined by "+" or " or " and checks the condition through isValue. It then joins the
 * named values with spaces, or returns the first non-empty one. getTypeOfField maps a single name
 * to its type. getNumberOfField tells how many positions a name has, which is more than 1 only for
 * the ZONANA array, whose entries getValue reads one at a time through nFieldPos.
 */
namespace WindowsFormsApplication1
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Properties do no checks or conversion, so each reads back exactly what was last set, null
    /// included. Fields never set keep their defaults: null strings, 0 amounts, false flags and
    /// DateTime.MinValue dates.
    /// </summary>
    internal class WBCANT : ZALRINEXObject
    {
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
        /// This field has no initializer, so ZONANA holds null until a caller assigns an array; its
        /// length is what getNumberOfField reports for ZONANA names.
        /// </summary>
        private string[] vecsZONANA;
        /// <summary>
        /// DATESTAMP, TIMESTAMP and USERNAME appear in no getValue case, so naming them in a field
        /// expression adds nothing to the result; only their properties read them.
        /// </summary>
        private DateTime dateDATESTAMP;
        private string sTIMESTAMP;
        private string sUSERNAME;
        /// <summary>
        /// ROWID, unlike the three fields above it, is read by getValue and typed as string by
        /// getTypeOfField.
        /// </summary>
        private string sROWID;

        public string DBKCODE
        {
            set
            {
                this.sDBKCODE = value;
            }
            get
            {
                return this.sDBKCODE;
            }
        }

        public string DBKTYPE
        {
            get
            {
                return this.sDBKTYPE;
            }
            set
            {
                this.sDBKTYPE = value;
            }
        }

        public string DOCNUMBER
        {
            set
            {
                this.sDOCNUMBER = value;
            }
            get
            {
                return this.sDOCNUMBER;
            }
        }

        public string BOOKYEAR
        {
            set
            {
                this.sBOOKYEAR = value;
            }
            get
            {
                return this.sBOOKYEAR;
            }
        }

        public string PERIOD
        {
            set
            {
                this.sPERIOD = value;
            }
            get
            {
                return this.sPERIOD;
            }
        }

        public string ACCOUNTGL
        {
            set
            {
                this.sACCOUNTGL = value;
            }
            get
            {
                return this.sACCOUNTGL;
            }
        }

        public DateTime DATE
        {
            set
            {
                this.dateDATE = value;
            }
            get
            {
                return this.dateDATE;
            }
        }

        public string COMMENT
        {
            set
            {
                this.sCOMMENT = value;
            }
            get
            {
                return this.sCOMMENT;
            }
        }

        public decimal AMOUNT
        {
            set
            {
                this.lAMOUNT = value;
            }
            get
            {
                return this.lAMOUNT;
            }
        }

        public decimal AMOUNTEUR
        {
            set
            {
                this.lAMOUNTEUR = value;
            }
            get
            {
                return this.lAMOUNTEUR;
            }
        }

        public string MATCHNO
        {
            set
            {
                this.sMATCHNO = value;
            }
            get
            {
                return this.sMATCHNO;
            }
        }

        public DateTime OLDDATE
        {
            set
            {
                this.dateOLDDATE = value;
            }
            get
            {
                return this.dateOLDDATE;
            }
        }

        public bool ISMATCHED
        {
            set
            {
                this.bISMATCHED = value;
            }
            get
            {
                return this.bISMATCHED;
            }
        }

        public bool ISLOCKED
        {
            set
            {
                this.bISLOCKED = value;
            }
            get
            {
                return this.bISLOCKED;
            }
        }

        public bool ISIMPORTED
        {
            set
            {
                this.bISIMPORTED = value;
            }
            get
            {
                return this.bISIMPORTED;
            }
        }

        public bool ISPOSITIVE
        {
            set
            {
                this.bISPOSITIVE = value;
            }
            get
            {
                return this.bISPOSITIVE;
            }
        }

        public bool ISTEMP
        {
            set
            {
                this.bISTEMP = value;
            }
            get
            {
                return this.bISTEMP;
            }
        }

        public string MEMOTYPE
        {
            set
            {
                this.sMEMOTYPE = value;
            }
            get
            {
                return this.sMEMOTYPE;
            }
        }

        public bool ISDOC
        {
            set
            {
                this.bISDOC = value;
            }
            get
            {
                return this.bISDOC;
            }
        }

        public decimal LINEORDER
        {
            set
            {
                this.lLINEORDER = value;
            }
            get
            {
                return this.lLINEORDER;
            }
        }

        public decimal AMOUNTGL
        {
            set
            {
                this.lAMOUNTGL = value;
            }
            get
            {
                return this.lAMOUNTGL;
            }
        }

        public string DOCORDER
        {
            set
            {
                this.sDOCORDER = value;
            }
            get
            {
                return this.sDOCORDER;
            }
        }

        public string[] ZONANA
        {
            set
            {
                this.vecsZONANA = value;
            }
            get
            {
                return this.vecsZONANA;
            }
        }

        public DateTime DATESTAMP
        {
            get
            {
                return this.dateDATESTAMP;
            }
            set
            {
                this.dateDATESTAMP = value;
            }
        }

        public string TIMESTAMP
        {
            get
            {
                return this.sTIMESTAMP;
            }
            set
            {
                this.sTIMESTAMP = value;
            }
        }

        public string USERNAME
        {
            get
            {
                return this.sUSERNAME;
            }
            set
            {
                this.sUSERNAME = value;
            }
        }

        public string ROWID
        {
            set
            {
                this.sROWID = value;
            }
            get
            {
                return this.sROWID;
            }
        }

        /// <summary>
        /// Answers how many values a field name holds: 1 for every scalar name and for any unknown
        /// name, and the ZONANA array length for names that begin with ZONANA.
        /// </summary>
        public int getNumberOfField(string strFieldName)
        {
            int num = 1;
            // The switch compares the raw name, so "dbkcode" misses its case. Every listed case
            // and the default give the same 1, so only the ZONANA test in the default branch
            // changes the result.
            switch (strFieldName)
            {
                case "DBKCODE":
                    num = 1;
                    break;

                case "DBKTYPE":
                    num = 1;
                    break;

                case "DOCNUMBER":
                    num = 1;
                    break;

                case "BOOKYEAR":
                    num = 1;
                    break;

                case "PERIOD":
                    num = 1;
                    break;

                case "ACCOUNTGL":
                    num = 1;
                    break;

                case "DATE":
                    num = 1;
                    break;

                case "COMMENT":
                    num = 1;
                    break;

                case "AMOUNT":
                    num = 1;
                    break;

                case "AMOUNTEUR":
                    num = 1;
                    break;

                case "MATCHNO":
                    num = 1;
                    break;

                case "OLDDATE":
                    num = 1;
                    break;

                case "ISMATCHED":
                    num = 1;
                    break;

                case "ISLOCKED":
                    num = 1;
                    break;

                case "ISIMPORTED":
                    num = 1;
                    break;

                case "ISPOSITIVE":
                    num = 1;
                    break;

                case "ISTEMP":
                    num = 1;
                    break;

                case "MEMOTYPE":
                    num = 1;
                    break;

                case "ISDOC":
                    num = 1;
                    break;

                case "LINEORDER":
                    num = 1;
                    break;

                case "AMOUNTGL":
                    num = 1;
                    break;

                case "DOCORDER":
                    num = 1;
                    break;

                case "ROWID":
                    num = 1;
                    break;

                default:
                    // This is a prefix test after upper-casing but without trimming. "zonana" and
                    // "ZONANA2" both count entries, so a 5-entry array gives 5, while " ZONANA"
                    // with a leading space finds the match at index 1 and keeps 1.
                    if (strFieldName.ToUpper().IndexOf("ZONANA") == 0)
                    {
                        num = this.ZONANA.Count<string>();
                    }
                    break;
            }
            return num;
        }

        /// <summary>
        /// The name is upper-cased and trimmed before matching. String fields report the string
        /// type directly, so they need not be set when asked. Value-type fields always
        /// report DateTime, decimal or bool. Names with no case, among them DATESTAMP, TIMESTAMP
        /// and USERNAME, give null.
        /// </summary>
        public override Type getTypeOfField(string strFielName)
        {
            Type type;
            // Takes one plain name: an expression such as "AMOUNT+DATE" matches no case and gives
            // null, unlike getValue, which splits it into parts.
            switch (strFielName.ToUpper().Trim())
            {
                case "DBKCODE":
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
                    type = this.DATE.GetType();
                    break;

                case "COMMENT":
                    return typeof(string);

                case "AMOUNT":
                    type = this.AMOUNT.GetType();
                    break;

                case "AMOUNTEUR":
                    type = this.AMOUNTEUR.GetType();
                    break;

                case "MATCHNO":
                    return typeof(string);

                case "OLDDATE":
                    type = this.OLDDATE.GetType();
                    break;

                case "ISMATCHED":
                    type = this.ISMATCHED.GetType();
                    break;

                case "ISLOCKED":
                    type = this.ISLOCKED.GetType();
                    break;

                case "ISIMPORTED":
                    type = this.ISIMPORTED.GetType();
                    break;

                case "ISPOSITIVE":
                    type = this.ISPOSITIVE.GetType();
                    break;

                case "ISTEMP":
                    type = this.ISTEMP.GetType();
                    break;

                case "MEMOTYPE":
                    return typeof(string);

                case "ISDOC":
                    type = this.ISDOC.GetType();
                    break;

                case "LINEORDER":
                    type = this.LINEORDER.GetType();
                    break;

                case "AMOUNTGL":
                    type = this.AMOUNTGL.GetType();
                    break;

                case "DOCORDER":
                    return typeof(string);

                // ZONANA reports string, the type of one entry, not string[]. The match is exact,
                // so "ZONANA2" gives null even though getNumberOfField treats it as a ZONANA name.
                case "ZONANA":
                    return typeof(string);

                case "ROWID":
                    return typeof(string);

                default:
                    return null;
            }
            return type;
        }

        /// <summary>
        /// Builds the text for a field expression by splitting it into names and appending each
        /// recognised property's value as text; "DBKCODE+DOCNUMBER" with values "V" and "12" gives
        /// "V 12". An unrecognised name appends nothing. The whole result is "" when isValue
        /// rejects the condition.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // The " or " separators need a space on each side, and only all-lower or all-upper
            // case splits. "DBKCODE Or DOCNUMBER" stays one piece, upper-cases to "DBKCODE OR
            // DOCNUMBER", matches no case and gives "". Empty pieces, as from "A++B", are dropped.
            string[] separator = new string[] { "+", " or ", " OR " };
            string[] strArray = strFieldName.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            string str = "";
            // The condition is checked once, before any name is read, and receives the same
            // nFieldPos that the ZONANA case uses.
            if (this.isValue(strCondition, nFieldPos))
            {
                for (int i = 0; i < strArray.Length; i++)
                {
                    // The space is added before the next value is known, so an empty last value
                    // leaves a trailing space: "A+B" with B empty gives "A ". If " or" appears
                    // anywhere in the name, even alongside "+", the loop instead stops at the
                    // first non-empty value, before adding a space. So "COMMENT or MATCHNO"
                    // gives "x" when COMMENT is "x", and reads MATCHNO only when COMMENT is null
                    // or empty.
                    if (str != "")
                    {
                        if ((strFieldName.IndexOf(" or") != -1) || (strFieldName.IndexOf(" OR") != -1))
                        {
                            break;
                        }
                        str = str + " ";
                    }
                    // Each piece is upper-cased and trimmed, so "dbkcode + docnumber" splits into
                    // "dbkcode " and " docnumber" and still matches both cases.
                    switch (strArray[i].ToUpper().Trim())
                    {
                        case "DBKCODE":
                            // String properties are appended as they are. A null string appends
                            // nothing, since string concatenation treats null as empty, so that
                            // piece counts as empty for " or".
                            str = str + this.DBKCODE;
                            break;

                        case "DBKTYPE":
                            str = str + this.DBKTYPE;
                            break;

                        case "DOCNUMBER":
                            str = str + this.DOCNUMBER;
                            break;

                        case "BOOKYEAR":
                            str = str + this.BOOKYEAR;
                            break;

                        case "PERIOD":
                            str = str + this.PERIOD;
                            break;

                        case "ACCOUNTGL":
                            str = str + this.ACCOUNTGL;
                            break;

                        case "DATE":
                            // Dates and amounts use ToString with the current culture. A DATE
                            // never set is DateTime.MinValue and still prints as a non-empty date.
                            str = str + this.DATE.ToString();
                            break;

                        case "COMMENT":
                            str = str + this.COMMENT;
                            break;

                        case "AMOUNT":
                            // A decimal always prints something: 0 prints as "0", and 12.50m keeps
                            // its two decimals. So with " or", an amount placed first always wins:
                            // "AMOUNT or COMMENT" never reads COMMENT.
                            str = str + this.AMOUNT.ToString();
                            break;

                        case "AMOUNTEUR":
                            str = str + this.AMOUNTEUR.ToString();
                            break;

                        case "MATCHNO":
                            str = str + this.MATCHNO;
                            break;

                        case "OLDDATE":
                            str = str + this.OLDDATE.ToString();
                            break;

                        case "ISMATCHED":
                            // Flags print as "True" or "False", never empty, so like amounts they
                            // end an " or" chain as soon as they are reached.
                            str = str + this.ISMATCHED.ToString();
                            break;

                        case "ISLOCKED":
                            str = str + this.ISLOCKED.ToString();
                            break;

                        case "ISIMPORTED":
                            str = str + this.ISIMPORTED.ToString();
                            break;

                        case "ISPOSITIVE":
                            str = str + this.ISPOSITIVE.ToString();
                            break;

                        case "ISTEMP":
                            str = str + this.ISTEMP.ToString();
                            break;

                        case "MEMOTYPE":
                            str = str + this.MEMOTYPE;
                            break;

                        case "ISDOC":
                            str = str + this.ISDOC.ToString();
                            break;

                        case "LINEORDER":
                            str = str + this.LINEORDER.ToString();
                            break;

                        case "AMOUNTGL":
                            str = str + this.AMOUNTGL.ToString();
                            break;

                        case "DOCORDER":
                            str = str + this.DOCORDER;
                            break;

                        case "ZONANA":
                            // nFieldPos picks one entry: with ZONANA {"a","b"}, position 1 appends
                            // "b", while 2 or the default -1 appends nothing. All ZONANA pieces in
                            // one expression share the same position, so repeating ZONANA repeats
                            // that entry.
                            if ((nFieldPos <= -1) || (nFieldPos >= this.ZONANA.Count<string>()))
                            {
                                break;
                            }
                            str = str + this.ZONANA[nFieldPos];
                            break;

                        case "ROWID":
                            str = str + this.ROWID;
                            break;

                        default:
                            if (str == null)
                            {
                                str = "";
                            }
                            break;
                    }
                }
            }
            // The result is "" when the condition fails or no piece yields a non-empty value.
            return str;
        }
    }
}
