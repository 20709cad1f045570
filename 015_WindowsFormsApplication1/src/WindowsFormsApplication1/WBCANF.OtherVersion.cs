/*
 * Holds one record of strings, decimal totals, two flags and a DateTime stamp, and renders fields
 * as text through the ZALRINEXObject getValue override. getValue checks the condition with the
 * inherited isValue and splits the expression on "+", " or " and " OR ". It appends each matched
 * property's text joined by spaces, or stops at the first non-empty value when " or" appears
 * anywhere in the expression.
 */
using System;

namespace WindowsFormsApplication1
{
    internal class WBCANF : ZALRINEXObject
    {
        String sTYPE;
        String sNUMBER;
        String sNAME1;
        String sNAME2;
        String sCATEGORY;
        Boolean bISLOCKED;
        String sMEMOTYPE;
        String sEXPRESSION;
        /// <summary>
        /// Totals are decimals, so ToString keeps their scale: a value set as 12.50m prints as
        /// "12.50" (with the current culture's separator), while an unset total prints "0".
        /// </summary>
        decimal dTOTDEBREP;
        decimal dTOTCREREP;
        decimal dTOTDEB1;
        decimal dTOTCRE1;
        decimal dTOTDEB2;
        decimal dTOTCRE2;
        Boolean bINVISIBLE;
        /// <summary>
        /// An unset DATESTAMP is DateTime.MinValue and still renders as a non-empty date string.
        /// </summary>
        DateTime dateDATESTAMP;
        String sTIMESTAMP;
        String sUSERNAME;
        public String TYPE { get => sTYPE; set => sTYPE = value; }
        public String NUMBER { get => sNUMBER; set => sNUMBER = value; }
        public String NAME1 { get => sNAME1; set => sNAME1 = value; }
        public String NAME2 { get => sNAME2; set => sNAME2 = value; }
        public String CATEGORY { get => sCATEGORY; set => sCATEGORY = value; }
        public Boolean ISLOCKED { get => bISLOCKED; set => bISLOCKED = value; }
        public String MEMOTYPE { get => sMEMOTYPE; set => sMEMOTYPE = value; }
        public String EXPRESSION { get => sEXPRESSION; set => sEXPRESSION = value; }
        public decimal TOTDEBREP { get => dTOTDEBREP; set => dTOTDEBREP = value; }
        public decimal TOTCREREP { get => dTOTCREREP; set => dTOTCREREP = value; }
        public decimal TOTDEB1 { get => dTOTDEB1; set => dTOTDEB1 = value; }
        public decimal TOTCRE1 { get => dTOTCRE1; set => dTOTCRE1 = value; }
        public decimal TOTDEB2 { get => dTOTDEB2; set => dTOTDEB2 = value; }
        public decimal TOTCRE2 { get => dTOTCRE2; set => dTOTCRE2 = value; }
        public Boolean INVISIBLE { get => bINVISIBLE; set => bINVISIBLE = value; }
        public DateTime DATESTAMP { get => dateDATESTAMP; set => dateDATESTAMP = value; }
        public string TIMESTAMP { get => sTIMESTAMP; set => sTIMESTAMP = value; }
        public string USERNAME { get => sUSERNAME; set => sUSERNAME = value; }
        /// <summary>
        /// Returns "" when isValue rejects strCondition. With NAME1 null and NAME2 "B", "NAME1 or
        /// NAME2" skips the empty NAME1 and returns "B", and "NAME1+NAME2" also returns "B" with no
        /// leading space, because no space is added while sRep is still empty.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            string[] arrSep = new string[] { "+", " or ", " OR " };
            string[] arrFieldName = strFieldName.Split(arrSep, StringSplitOptions.RemoveEmptyEntries);
            string sRep = "";
            if (isValue(strCondition) == true)
                for (int i = 0; i < arrFieldName.Length; i++)
                {
                    if (sRep != "")
                    {
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1) break;
                        sRep += " ";
                    }
                    // Tokens are trimmed and upper-cased before matching; names not listed fall to
                    // the default case and add no text.
                    switch (arrFieldName[i].ToUpper().Trim())
                    {
                        case "TYPE":
                            sRep += TYPE;
                            break;
                        case "NUMBER":
                            sRep += NUMBER;
                            break;
                        case "NAME1":
                            sRep += NAME1;
                            break;
                        case "NAME2":
                            sRep += NAME2;
                            break;
                        case "CATEGORY":
                            sRep += CATEGORY;
                            break;
                        case "ISLOCKED":
                            sRep += ISLOCKED.ToString();
                            break;
                        case "MEMOTYPE":
                            sRep += MEMOTYPE;
                            break;
                        case "EXPRESSION":
                            sRep += EXPRESSION;
                            break;
                        case "TOTDEBREP":
                            // Decimal totals print their stored digits exactly, without rounding
                            // to a fixed number of places.
                            sRep += TOTDEBREP.ToString();
                            break;
                        case "TOTCREREP":
                            sRep += TOTCREREP.ToString();
                            break;
                        case "TOTDEB1":
                            sRep += TOTDEB1.ToString();
                            break;
                        case "TOTCRE1":
                            sRep += TOTCRE1.ToString();
                            break;
                        case "TOTDEB2":
                            sRep += TOTDEB2.ToString();
                            break;
                        case "TOTCRE2":
                            sRep += TOTCRE2.ToString();
                            break;
                        case "INVISIBLE":
                            sRep += INVISIBLE.ToString();
                            break;
                        case "DATESTAMP":
                            sRep += DATESTAMP.ToString();
                            break;
                        case "TIMESTAMP":
                            sRep += TIMESTAMP;
                            break;
                        case "USERNAME":
                            sRep += USERNAME;
                            break;
                        default: break;
                    }
                }
            // Never null: sRep starts as "" and only grows by concatenation.
            return sRep;
        }
    }
}
