/*
 * Holds one record's named values as typed properties and returns them as text by field name for
 * the ZALRINEXObject base. getValue splits a field expression and checks the condition through the
 * inherited isValue. It then joins the named values with spaces or, for an " or" expression, keeps
 * the first one with text. Two fields are arrays, ZONANA and ZONEASSET: getNumberOfField reports
 * how many positions each holds, and getValue reads the single element picked by nFieldPos.
 * ZONEASSET starts as a ten-slot array, while ZONANA stays null until set, and both methods treat
 * that null as having no elements.
 */
using System;
using System.Linq;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Every property passes straight through to its private field with no checks, so an unset
    /// value reads as its type default: null for strings and ZONANA, DateTime.MinValue for dates, 0
    /// for decimals and false for bools.
    /// </summary>
    class WBCASF : ZALRINEXObject
    {
        public string TYPE
        {
            get { return sTYPE; }
            set { sTYPE = value; }
        }
        public string NUMBER
        {
            get { return sNUMBER; }
            set { sNUMBER = value; }
        }
        public string NAME1
        {
            get { return sNAME1; }
            set { sNAME1 = value; }
        }
        public string NAME2
        {
            get { return sNAME2; }
            set { sNAME2 = value; }
        }
        public string CATEGORY
        {
            get { return sCATEGORY; }
            set { sCATEGORY = value; }
        }
        public string INVSUP
        {
            get { return sINVSUP; }
            set { sINVSUP = value; }
        }
        public string INVDBK
        {
            get { return sINVDBK; }
            set { sINVDBK = value; }
        }
        public string INVDOC
        {
            get { return sINVDOC; }
            set { sINVDOC = value; }
        }
        public DateTime DATEACQ
        {
            get { return dateDATEACQ; }
            set { dateDATEACQ = value; }
        }
        public decimal AMOUNTACQ
        {
            get { return dAMOUNTACQ; }
            set { dAMOUNTACQ = value; }
        }
        public DateTime PERBEGIN
        {
            get { return datePERBEGIN; }
            set { datePERBEGIN = value; }
        }
        public string METHOD
        {
            get { return sMETHOD; }
            set { sMETHOD = value; }
        }
        public string FREQUENCY
        {
            get { return sFREQUENCY; }
            set { sFREQUENCY = value; }
        }
        public bool FULLYEAR
        {
            get { return bFULLYEAR; }
            set { bFULLYEAR = value; }
        }
        public decimal TPRORATA
        {
            get { return dTPRORATA; }
            set { dTPRORATA = value; }
        }
        public decimal AMOUNTEND
        {
            get { return dAMOUNTEND; }
            set { dAMOUNTEND = value; }
        }
        public decimal RATE
        {
            get { return dRATE; }
            set { dRATE = value; }
        }
        public string ACCIMO
        {
            get { return sACCIMO; }
            set { sACCIMO = value; }
        }
        public string ACCAMO
        {
            get { return sACCAMO; }
            set { sACCAMO = value; }
        }
        public string ACCASSET
        {
            get { return sACCASSET; }
            set { sACCASSET = value; }
        }
        public string ACCDOT
        {
            get { return sACCDOT; }
            set { sACCDOT = value; }
        }
        public bool ISLOCKED
        {
            get { return bISLOCKED; }
            set { bISLOCKED = value; }
        }
        public bool ISAMO
        {
            get { return bISAMO; }
            set { bISAMO = value; }
        }
        public string MEMO
        {
            get { return sMEMO; }
            set { sMEMO = value; }
        }
        public string GLOBALASS
        {
            get { return sGLOBALASS; }
            set { sGLOBALASS = value; }
        }
        public string BKYMODBEG
        {
            get { return sBKYMODBEG; }
            set { sBKYMODBEG = value; }
        }
        public string BKYMODEND
        {
            get { return sBKYMODEND; }
            set { sBKYMODEND = value; }
        }
        public string BKYMODSTAT
        {
            get { return sBKYMODSTAT; }
            set { sBKYMODSTAT = value; }
        }
        /// <summary>
        /// Stored as given, with no copy or check. It may be null, which getValue and
        /// getNumberOfField both treat as holding no elements.
        /// </summary>
        public string[] ZONANA
        {
            get { return listZONANA; }
            set { listZONANA = value; }
        }
        public string CODE276U
        {
            get { return sCODE276U; }
            set { sCODE276U = value; }
        }
        public string EXIMP
        {
            get { return sEXIMP; }
            set { sEXIMP = value; }
        }
        /// <summary>
        /// Replacing the array changes the count getNumberOfField reports, since that count is the
        /// current array's length rather than a fixed ten.
        /// </summary>
        public string[] ZONEASSET
        {
            get { return listZONEASSET; }
            set { listZONEASSET = value; }
        }
        public bool INVISIBLE
        {
            get { return bINVISIBLE; }
            set { bINVISIBLE = value; }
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

        private string sTYPE;
        private string sNUMBER;
        private string sNAME1;
        private string sNAME2;
        private string sCATEGORY;
        private string sINVSUP;
        private string sINVDBK;
        private string sINVDOC;
        private DateTime dateDATEACQ;
        private decimal dAMOUNTACQ;
        private DateTime datePERBEGIN;
        private string sMETHOD;
        private string sFREQUENCY;
        private bool bFULLYEAR;
        private decimal dTPRORATA;
        private decimal dAMOUNTEND;
        private decimal dRATE;
        private string sACCIMO;
        private string sACCAMO;
        private string sACCASSET;
        private string sACCDOT;
        private bool bISLOCKED;
        private bool bISAMO;
        private string sMEMO;
        private string sGLOBALASS;
        private string sBKYMODBEG;
        private string sBKYMODEND;
        private string sBKYMODSTAT;
        private string[] listZONANA;
        private string sCODE276U;
        private string sEXIMP;
        /// <summary>
        /// Holds ten null slots from construction, so getNumberOfField gives 10 for ZONEASSET.
        /// getValue adds nothing for any slot not yet filled, because appending a null string adds
        /// no text.
        /// </summary>
        private string[] listZONEASSET = new string[10];
        private bool bINVISIBLE;
        private DateTime dateDATESTAMP;
        private string sTIMESTAMP;
        private string sUSERNAME;

        /// <summary>
        /// isValue always receives -1 here, not nFieldPos, so the condition check does not see the
        /// position. nFieldPos only selects which ZONANA or ZONEASSET element is read.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // Turns "NAME1 + NAME2" into two names and drops empty pieces from doubled or trailing
            // separators. Separators in other casings, such as " Or ", are not split, so the whole
            // text becomes one unmatched name.
            string[] vecstrName = strFieldName.Split(new string[] { "+", " or ", " OR " }, StringSplitOptions.RemoveEmptyEntries);
            string sTmpValue = "";

            // A rejected condition skips the loop and returns the empty string.
            if (isValue(strCondition, -1))
            {

                for (int i = 0; i < vecstrName.Length; i++)
                {

                    // The separator goes in only after some text exists: NAME1 "A1" and NAME2 "B2"
                    // give "A1 B2", while an empty NAME1 gives just "B2". An empty later field
                    // still leaves a trailing space.
                    if (sTmpValue != "")
                    {

                        // Any " or" in the whole expression makes the loop stop at the first name
                        // that produced text, before the space is added. So "NAME2 or NAME1" with
                        // NAME2 empty and NAME1 "A1" gives "A1".
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1)
                        {
                            break;
                        }
                        sTmpValue += " ";
                    }

                    // Names are upper-cased and trimmed before matching. There is no default case,
                    // so an unknown name adds nothing, though a space added before it stays.
                    switch (vecstrName[i].ToUpper().Trim())
                    {
                        case "TYPE":
                            sTmpValue += TYPE;
                            break;
                        case "NUMBER":
                            sTmpValue += NUMBER;
                            break;
                        case "NAME1":
                            sTmpValue += NAME1;
                            break;
                        case "NAME2":
                            sTmpValue += NAME2;
                            break;
                        case "CATEGORY":
                            sTmpValue += CATEGORY;
                            break;
                        case "INVSUP":
                            sTmpValue += INVSUP;
                            break;
                        case "INVDBK":
                            sTmpValue += INVDBK;
                            break;
                        case "INVDOC":
                            sTmpValue += INVDOC;
                            break;
                        // Date, decimal and bool fields are turned to text with ToString() in the
                        // current culture, so even unset values give non-empty text, such as "0"
                        // or the formatted DateTime.MinValue, and count as found in an " or"
                        // expression.
                        case "DATEACQ":
                            sTmpValue += DATEACQ.ToString();
                            break;
                        case "AMOUNTACQ":
                            sTmpValue += AMOUNTACQ.ToString();
                            break;
                        case "PERBEGIN":
                            sTmpValue += PERBEGIN.ToString();
                            break;
                        case "METHOD":
                            sTmpValue += METHOD;
                            break;
                        case "FREQUENCY":
                            sTmpValue += FREQUENCY;
                            break;
                        case "FULLYEAR":
                            sTmpValue += FULLYEAR.ToString();
                            break;
                        case "TPRORATA":
                            sTmpValue += TPRORATA.ToString();
                            break;
                        case "AMOUNTEND":
                            sTmpValue += AMOUNTEND.ToString();
                            break;
                        case "RATE":
                            sTmpValue += RATE.ToString();
                            break;
                        case "ACCIMO":
                            sTmpValue += ACCIMO;
                            break;
                        case "ACCAMO":
                            sTmpValue += ACCAMO;
                            break;
                        case "ACCASSET":
                            sTmpValue += ACCASSET;
                            break;
                        case "ACCDOT":
                            sTmpValue += ACCDOT;
                            break;
                        case "ISLOCKED":
                            sTmpValue += ISLOCKED.ToString();
                            break;
                        case "ISAMO":
                            sTmpValue += ISAMO.ToString();
                            break;
                        case "MEMO":
                            sTmpValue += MEMO;
                            break;
                        case "GLOBALASS":
                            sTmpValue += GLOBALASS;
                            break;
                        case "BKYMODBEG":
                            sTmpValue += BKYMODBEG;
                            break;
                        case "BKYMODEND":
                            sTmpValue += BKYMODEND;
                            break;
                        case "BKYMODSTAT":
                            sTmpValue += BKYMODSTAT;
                            break;
                        // The null test comes first, so an unset ZONANA adds nothing instead of
                        // being indexed. A position of -1, the default, or one past the end also
                        // adds nothing.
                        case "ZONANA":
                            if (ZONANA != null && nFieldPos > -1 && nFieldPos < ZONANA.Count())
                            {
                                sTmpValue += ZONANA[nFieldPos];
                            }
                            break;
                        case "CODE276U":
                            sTmpValue += CODE276U;
                            break;
                        case "EXIMP":
                            sTmpValue += EXIMP;
                            break;
                        // Reads one slot of the current array. With nFieldPos 3 and nothing yet
                        // assigned there, the slot is null and adds no text.
                        case "ZONEASSET":
                            if (nFieldPos > -1 && nFieldPos < ZONEASSET.Count())
                            {
                                sTmpValue += ZONEASSET[nFieldPos];
                            }
                            break;
                        case "INVISIBLE":
                            sTmpValue += INVISIBLE.ToString();
                            break;
                        case "DATESTAMP":
                            sTmpValue += DATESTAMP.ToString();
                            break;
                        case "TIMESTAMP":
                            sTmpValue += TIMESTAMP;
                            break;
                        case "USERNAME":
                            sTmpValue += USERNAME;
                            break;

                    }
                }
            }

            return sTmpValue;
        }

        /// <summary>
        /// j starts at 1, so every scalar and unknown name counts as one position. Both prefix
        /// tests run on the upper-cased name, and since no name can start with both ZONANA and
        /// ZONEASSET, at most one of them changes the result.
        /// </summary>
        public int getNumberOfField(string strFieldName)
        {
            int j = 1;

            int i = strFieldName.ToUpper().IndexOf("ZONANA");

            if (i == 0)
            {
                // An unset ZONANA counts as 0 positions, which matches getValue adding nothing for
                // it.
                j = ZONANA == null ? 0 : ZONANA.Count();
            }

            i = strFieldName.ToUpper().IndexOf("ZONEASSET");

            // Any name beginning with ZONEASSET, such as "zoneasset", gives the array length: 10
            // unless the array was replaced.
            if (i == 0)
            {
                j = ZONEASSET.Count();
            }

            return j;
        }
    }
}
