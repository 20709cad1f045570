/*
 * Holds one record of text, date, amount and flag fields behind get/set properties that store
 * values unchanged, plus two string arrays, ZONANA and ZONEASSET, whose entries are read one
 * position at a time. getValue splits a field expression on "+" or " or " and checks the condition
 * through isValue. It then joins the matching values with spaces, or keeps the first non-empty
 * one. getNumberOfField gives 1 for scalar names and the array length for names starting with
 * ZONANA or ZONEASSET, so a caller can step nFieldPos through those arrays.
 */
namespace WindowsFormsApplication1
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Unset fields keep their defaults: null strings, 0 amounts, false flags, DateTime.MinValue
    /// dates, a null ZONANA and a ZONEASSET of ten null entries.
    /// </summary>
    internal class WBCASF : ZALRINEXObject
    {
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
        /// Starts as ten null entries, so getNumberOfField reports 10 for ZONEASSET names until a
        /// different array is assigned, and reading an unset position appends nothing.
        /// </summary>
        private string[] listZONEASSET = new string[10];
        private bool bINVISIBLE;
        private DateTime dateDATESTAMP;
        private string sTIMESTAMP;
        private string sUSERNAME;

        public string TYPE
        {
            get
            {
                return this.sTYPE;
            }
            set
            {
                this.sTYPE = value;
            }
        }

        public string NUMBER
        {
            get
            {
                return this.sNUMBER;
            }
            set
            {
                this.sNUMBER = value;
            }
        }

        public string NAME1
        {
            get
            {
                return this.sNAME1;
            }
            set
            {
                this.sNAME1 = value;
            }
        }

        public string NAME2
        {
            get
            {
                return this.sNAME2;
            }
            set
            {
                this.sNAME2 = value;
            }
        }

        public string CATEGORY
        {
            get
            {
                return this.sCATEGORY;
            }
            set
            {
                this.sCATEGORY = value;
            }
        }

        public string INVSUP
        {
            get
            {
                return this.sINVSUP;
            }
            set
            {
                this.sINVSUP = value;
            }
        }

        public string INVDBK
        {
            get
            {
                return this.sINVDBK;
            }
            set
            {
                this.sINVDBK = value;
            }
        }

        public string INVDOC
        {
            get
            {
                return this.sINVDOC;
            }
            set
            {
                this.sINVDOC = value;
            }
        }

        public DateTime DATEACQ
        {
            get
            {
                return this.dateDATEACQ;
            }
            set
            {
                this.dateDATEACQ = value;
            }
        }

        public decimal AMOUNTACQ
        {
            get
            {
                return this.dAMOUNTACQ;
            }
            set
            {
                this.dAMOUNTACQ = value;
            }
        }

        public DateTime PERBEGIN
        {
            get
            {
                return this.datePERBEGIN;
            }
            set
            {
                this.datePERBEGIN = value;
            }
        }

        public string METHOD
        {
            set
            {
                this.sMETHOD = value;
            }
            get
            {
                return this.sMETHOD;
            }
        }

        public string FREQUENCY
        {
            set
            {
                this.sFREQUENCY = value;
            }
            get
            {
                return this.sFREQUENCY;
            }
        }

        public bool FULLYEAR
        {
            set
            {
                this.bFULLYEAR = value;
            }
            get
            {
                return this.bFULLYEAR;
            }
        }

        public decimal TPRORATA
        {
            set
            {
                this.dTPRORATA = value;
            }
            get
            {
                return this.dTPRORATA;
            }
        }

        public decimal AMOUNTEND
        {
            set
            {
                this.dAMOUNTEND = value;
            }
            get
            {
                return this.dAMOUNTEND;
            }
        }

        public decimal RATE
        {
            set
            {
                this.dRATE = value;
            }
            get
            {
                return this.dRATE;
            }
        }

        public string ACCIMO
        {
            set
            {
                this.sACCIMO = value;
            }
            get
            {
                return this.sACCIMO;
            }
        }

        public string ACCAMO
        {
            set
            {
                this.sACCAMO = value;
            }
            get
            {
                return this.sACCAMO;
            }
        }

        public string ACCASSET
        {
            set
            {
                this.sACCASSET = value;
            }
            get
            {
                return this.sACCASSET;
            }
        }

        public string ACCDOT
        {
            set
            {
                this.sACCDOT = value;
            }
            get
            {
                return this.sACCDOT;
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

        public bool ISAMO
        {
            set
            {
                this.bISAMO = value;
            }
            get
            {
                return this.bISAMO;
            }
        }

        public string MEMO
        {
            set
            {
                this.sMEMO = value;
            }
            get
            {
                return this.sMEMO;
            }
        }

        public string GLOBALASS
        {
            set
            {
                this.sGLOBALASS = value;
            }
            get
            {
                return this.sGLOBALASS;
            }
        }

        public string BKYMODBEG
        {
            set
            {
                this.sBKYMODBEG = value;
            }
            get
            {
                return this.sBKYMODBEG;
            }
        }

        public string BKYMODEND
        {
            set
            {
                this.sBKYMODEND = value;
            }
            get
            {
                return this.sBKYMODEND;
            }
        }

        public string BKYMODSTAT
        {
            set
            {
                this.sBKYMODSTAT = value;
            }
            get
            {
                return this.sBKYMODSTAT;
            }
        }

        /// <summary>
        /// Unlike ZONEASSET, ZONANA has no default array and stays null until assigned; until then
        /// it counts 0 entries and reads nothing.
        /// </summary>
        public string[] ZONANA
        {
            set
            {
                this.listZONANA = value;
            }
            get
            {
                return this.listZONANA;
            }
        }

        public string CODE276U
        {
            set
            {
                this.sCODE276U = value;
            }
            get
            {
                return this.sCODE276U;
            }
        }

        public string EXIMP
        {
            set
            {
                this.sEXIMP = value;
            }
            get
            {
                return this.sEXIMP;
            }
        }

        public string[] ZONEASSET
        {
            set
            {
                this.listZONEASSET = value;
            }
            get
            {
                return this.listZONEASSET;
            }
        }

        public bool INVISIBLE
        {
            get
            {
                return this.bINVISIBLE;
            }
            set
            {
                this.bINVISIBLE = value;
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

        /// <summary>
        /// Builds the text for a field expression by splitting it into names and appending each
        /// recognised property's value as text; "NAME1+CATEGORY" with "A" and "C" gives "A C". If
        /// isValue rejects the condition, the result is "" and no field is read.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // Only " or " in all lower or all upper case, with a space on each side, splits.
            // "NAME1 Or NAME2" stays one piece that matches no case. Empty pieces, as from a
            // trailing "+", are dropped.
            string[] separator = new string[] { "+", " or ", " OR " };
            string[] strArray = strFieldName.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            string str = "";
            // The condition always sees position -1 here, whatever nFieldPos is; the position
            // reaches only the ZONANA and ZONEASSET cases.
            if (this.isValue(strCondition, -1))
            {
                for (int i = 0; i < strArray.Length; i++)
                {
                    // The space goes in before the next value is known, so "NAME1+NAME2" with
                    // NAME2 empty gives "A ". Any " or" in the name, even alongside "+", makes the
                    // first non-empty value win. The loop then stops before adding a
                    // space, so "NAME2 or NAME1" gives "B" when NAME2 is "B".
                    if (str != "")
                    {
                        if ((strFieldName.IndexOf(" or") != -1) || (strFieldName.IndexOf(" OR") != -1))
                        {
                            break;
                        }
                        str = str + " ";
                    }
                    // Pieces are upper-cased and trimmed before matching. There is no default
                    // case, so an unknown name appends nothing, though a space added before it
                    // stays: "NAME1+FOO" gives "A ".
                    switch (strArray[i].ToUpper().Trim())
                    {
                        case "TYPE":
                            // A null string appends nothing, since concatenation treats null as
                            // empty, so that piece counts as empty and an " or" chain moves on to
                            // the next name.
                            str = str + this.TYPE;
                            break;

                        case "NUMBER":
                            str = str + this.NUMBER;
                            break;

                        case "NAME1":
                            str = str + this.NAME1;
                            break;

                        case "NAME2":
                            str = str + this.NAME2;
                            break;

                        case "CATEGORY":
                            str = str + this.CATEGORY;
                            break;

                        case "INVSUP":
                            str = str + this.INVSUP;
                            break;

                        case "INVDBK":
                            str = str + this.INVDBK;
                            break;

                        case "INVDOC":
                            str = str + this.INVDOC;
                            break;

                        case "DATEACQ":
                            // Dates print with ToString in the current culture; an unset date is
                            // DateTime.MinValue and is still a non-empty string.
                            str = str + this.DATEACQ.ToString();
                            break;

                        case "AMOUNTACQ":
                            // Amounts and the rate print as decimals with their scale kept and are
                            // never empty. So with " or", any of them placed first wins: "RATE or
                            // MEMO" never reads MEMO.
                            str = str + this.AMOUNTACQ.ToString();
                            break;

                        case "PERBEGIN":
                            str = str + this.PERBEGIN.ToString();
                            break;

                        case "METHOD":
                            str = str + this.METHOD;
                            break;

                        case "FREQUENCY":
                            str = str + this.FREQUENCY;
                            break;

                        case "FULLYEAR":
                            // Flags print "True" or "False" and likewise end an " or" chain as
                            // soon as they are reached.
                            str = str + this.FULLYEAR.ToString();
                            break;

                        case "TPRORATA":
                            str = str + this.TPRORATA.ToString();
                            break;

                        case "AMOUNTEND":
                            str = str + this.AMOUNTEND.ToString();
                            break;

                        case "RATE":
                            str = str + this.RATE.ToString();
                            break;

                        case "ACCIMO":
                            str = str + this.ACCIMO;
                            break;

                        case "ACCAMO":
                            str = str + this.ACCAMO;
                            break;

                        case "ACCASSET":
                            str = str + this.ACCASSET;
                            break;

                        case "ACCDOT":
                            str = str + this.ACCDOT;
                            break;

                        case "ISLOCKED":
                            str = str + this.ISLOCKED.ToString();
                            break;

                        case "ISAMO":
                            str = str + this.ISAMO.ToString();
                            break;

                        case "MEMO":
                            str = str + this.MEMO;
                            break;

                        case "GLOBALASS":
                            str = str + this.GLOBALASS;
                            break;

                        case "BKYMODBEG":
                            str = str + this.BKYMODBEG;
                            break;

                        case "BKYMODEND":
                            str = str + this.BKYMODEND;
                            break;

                        case "BKYMODSTAT":
                            str = str + this.BKYMODSTAT;
                            break;

                        case "ZONANA":
                            // Only positions 0 to Count-1 add an entry; -1, any out-of-range
                            // position or a null ZONANA adds nothing.
                            if ((nFieldPos <= -1) || (this.ZONANA == null) || (nFieldPos >= this.ZONANA.Count<string>()))
                            {
                                break;
                            }
                            // Every piece shares the one nFieldPos, so "ZONANA+ZONANA" appends the
                            // same entry twice, with a space between.
                            str = str + this.ZONANA[nFieldPos];
                            break;

                        case "CODE276U":
                            str = str + this.CODE276U;
                            break;

                        case "EXIMP":
                            str = str + this.EXIMP;
                            break;

                        case "ZONEASSET":
                            // With the default ten entries, positions 0 to 9 read an entry, while
                            // 10 or -1 appends nothing. An entry never set also appends nothing.
                            if ((nFieldPos <= -1) || (nFieldPos >= this.ZONEASSET.Count<string>()))
                            {
                                break;
                            }
                            str = str + this.ZONEASSET[nFieldPos];
                            break;

                        case "INVISIBLE":
                            str = str + this.INVISIBLE.ToString();
                            break;

                        // DATESTAMP, TIMESTAMP and USERNAME are readable by name here and are
                        // printed like the other dates and strings.
                        case "DATESTAMP":
                            str = str + this.DATESTAMP.ToString();
                            break;

                        case "TIMESTAMP":
                            str = str + this.TIMESTAMP;
                            break;

                        case "USERNAME":
                            str = str + this.USERNAME;
                            break;
                    }
                }
            }
            // The result is "" when the condition fails or no piece yields a non-empty value.
            return str;
        }

        /// <summary>
        /// Gives 1 for every name except those starting with ZONANA or ZONEASSET after
        /// upper-casing, which give the array length. The name is not checked against the known
        /// fields, so "FOO" also gives 1.
        /// </summary>
        public int getNumberOfField(string strFieldName)
        {
            int num = 1;
            // The prefix test runs without trimming: "zonana1" matches, but " ZONANA" with a
            // leading space does not and stays 1.
            if (strFieldName.ToUpper().IndexOf("ZONANA") == 0)
            {
                num = this.ZONANA == null ? 0 : this.ZONANA.Count<string>();
            }
            // The two tests run independently, but no name can start with both prefixes, so at
            // most one of them changes num; ZONEASSET names give 10 with the default array.
            if (strFieldName.ToUpper().IndexOf("ZONEASSET") == 0)
            {
                num = this.ZONEASSET.Count<string>();
            }
            return num;
        }
    }
}
