/*
 * Holds one record of text codes, flags, double totals and stamps as plain get/set properties, and
 * reads any of them by name as text through getValue. A caller fills the properties, then passes a
 * field expression such as "NAME11+NAME12" or "NAME11 or NAME21" with a condition. The expression
 * is split into names, each name is matched to a property regardless of case, and the values are
 * joined into one string. Nothing is read unless the inherited isValue accepts the condition.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Overrides getValue from ZALRINEXObject and calls the inherited isValue. Each property here
    /// has a case in getValue under its own name in upper case, so Number is read with "NUMBER" or
    /// "number".
    /// </summary>
    class WBCACF : ZALRINEXObject
    {
        /// <summary>
        /// Backing fields keep their type defaults until set: strings null, bools false, doubles 0.
        /// getValue reads them only through the properties.
        /// </summary>
        private string strTYPE;
        private string strNumber;
        private string strNAME11;
        private string strNAME21;
        private string strNAME12;
        private string strNAME22;
        private bool bISINBY1;
        private bool bISINBY2;
        private string strCATEGORY;
        private string strDEBCREDFLT;
        private bool bISTOMATCH;
        private string strCENTRALID;
        private bool bISLOCKED;
        private bool bISPRINTSUM;
        private string strVATCODE;
        private string strCURRENCY;
        private string strCNCYONLY;
        /// <summary>
        /// The totals are doubles, so an unset total reads as "0" in getValue, not as empty.
        /// </summary>
        private double lTOTDEB1;
        private double lTOTCRE1;
        private double lTOTDEBTMP1;
        private double lTOTCRETMP1;
        /// <summary>
        /// strTOTDEB2 to strTOTCUR2 are also double fields, behind TOTDEB2 to TOTCUR2, and are
        /// formatted as numbers rather than copied as text.
        /// </summary>
        private double strTOTDEB2;
        private double strTOTCRE2;
        private double strTOTDEBTMP2;
        private double strTOTCRETMP2;
        private double strTOTCUR1;
        private double strTOTCUR2;
        private string strMEMOTYPE;
        private bool bISDOC;
        private string strISANALYT;
        private string strACCBILDB;
        private string strACCBILCD;
        private string strACCBNBDB;
        private string strACCBNBCD;
        private string strF28150;
        private bool bSECRET;
        private double lTAX;
        private string strTAXCODE;
        private bool bISVATFIN;
        private string strZONANA1;
        private string strZONGEN1;
        private bool bINVISIBLE;
        private string strDATESTAMP;
        private string strTIMESTAMP;
        private string strUSERNAME;

        #region Attributes
        /// <summary>
        /// Each property stores and returns its field with no check, trim or conversion, so null
        /// and empty strings reach getValue unchanged.
        /// </summary>
        public string TYPE
        {
            set { strTYPE = value; }
            get { return strTYPE; }
        }
        public string Number
        {
            set { strNumber = value; }
            get { return strNumber; }
        }
        public string NAME11
        {
            set { strNAME11 = value; }
            get { return strNAME11; }
        }
        public string NAME21
        {
            set { strNAME21 = value; }
            get { return strNAME21; }
        }
        public string NAME12
        {
            set { strNAME12 = value; }
            get { return strNAME12; }
        }
        public string NAME22
        {
            set { strNAME22 = value; }
            get { return strNAME22; }
        }
        public bool ISINBY1
        {
            set { bISINBY1 = value; }
            get { return bISINBY1; }
        }
        public bool ISINBY2
        {
            set { bISINBY2 = value; }
            get { return bISINBY2; }
        }
        public string CATEGORY
        {
            set { strCATEGORY = value; }
            get { return strCATEGORY; }
        }
        public string DEBCREDFLT
        {
            set { strDEBCREDFLT = value; }
            get { return strDEBCREDFLT; }
        }
        public bool ISTOMATCH
        {
            set { bISTOMATCH = value; }
            get { return bISTOMATCH; }
        }
        public string CENTRALID
        {
            set { strCENTRALID = value; }
            get { return strCENTRALID; }
        }
        public bool ISLOCKED
        {
            set { bISLOCKED = value; }
            get { return bISLOCKED; }
        }
        public bool ISPRINTSUM
        {
            set { bISPRINTSUM = value; }
            get { return bISPRINTSUM; }
        }
        public string VATCODE
        {
            set { strVATCODE = value; }
            get { return strVATCODE; }
        }
        public string CURRENCY
        {
            set { strCURRENCY = value; }
            get { return strCURRENCY; }
        }
        public string CNCYONLY
        {
            set { strCNCYONLY = value; }
            get { return strCNCYONLY; }
        }
        public double TOTDEB1
        {
            set { lTOTDEB1 = value; }
            get { return lTOTDEB1; }
        }
        public double TOTCRE1
        {
            set { lTOTCRE1 = value; }
            get { return lTOTCRE1; }
        }
        public double TOTDEBTMP1
        {
            set { lTOTDEBTMP1 = value; }
            get { return lTOTDEBTMP1; }
        }
        public double TOTCRETMP1
        {
            set { lTOTCRETMP1 = value; }
            get { return lTOTCRETMP1; }
        }
        public double TOTDEB2
        {
            set { strTOTDEB2 = value; }
            get { return strTOTDEB2; }
        }
        public double TOTCRE2
        {
            set { strTOTCRE2 = value; }
            get { return strTOTCRE2; }
        }
        public double TOTDEBTMP2
        {
            set { strTOTDEBTMP2 = value; }
            get { return strTOTDEBTMP2; }
        }
        public double TOTCRETMP2
        {
            set { strTOTCRETMP2 = value; }
            get { return strTOTCRETMP2; }
        }
        public double TOTCUR1
        {
            set { strTOTCUR1 = value; }
            get { return strTOTCUR1; }
        }
        public double TOTCUR2
        {
            set { strTOTCUR2 = value; }
            get { return strTOTCUR2; }
        }
        public string MEMOTYPE
        {
            set { strMEMOTYPE = value; }
            get { return strMEMOTYPE; }
        }
        public bool ISDOC
        {
            set { bISDOC = value; }
            get { return bISDOC; }
        }
        public string ISANALYT
        {
            set { strISANALYT = value; }
            get { return strISANALYT; }
        }
        public string ACCBILDB
        {
            set { strACCBILDB = value; }
            get { return strACCBILDB; }
        }
        public string ACCBILCD
        {
            set { strACCBILCD = value; }
            get { return strACCBILCD; }
        }
        public string ACCBNBDB
        {
            set { strACCBNBDB = value; }
            get { return strACCBNBDB; }
        }
        public string ACCBNBCD
        {
            set { strACCBNBCD = value; }
            get { return strACCBNBCD; }
        }
        public string F28150
        {
            set { strF28150 = value; }
            get { return strF28150; }
        }
        public bool SECRET
        {
            set { bSECRET = value; }
            get { return bSECRET; }
        }
        public double TAX
        {
            set { lTAX = value; }
            get { return lTAX; }
        }
        public string TAXCODE
        {
            set { strTAXCODE = value; }
            get { return strTAXCODE; }
        }
        public bool ISVATFIN
        {
            set { bISVATFIN = value; }
            get { return bISVATFIN; }
        }
        public string ZONANA1
        {
            set { strZONANA1 = value; }
            get { return strZONANA1; }
        }
        public string ZONGEN1
        {
            set { strZONGEN1 = value; }
            get { return strZONGEN1; }
        }
        public bool INVISIBLE
        {
            set { bINVISIBLE = value; }
            get { return bINVISIBLE; }
        }
        public string DATESTAMP
        {
            set { strDATESTAMP = value; }
            get { return strDATESTAMP; }
        }
        public string TIMESTAMP
        {
            set { strTIMESTAMP = value; }
            get { return strTIMESTAMP; }
        }
        public string USERNAME
        {
            set { strUSERNAME = value; }
            get { return strUSERNAME; }
        }

        #endregion

        /// <summary>
        /// Splits the expression into names, looks each one up in the switch and appends what it
        /// finds, stopping early for or-lists. Returns "" when isValue rejects strCondition, when
        /// strFieldName holds no names, or when every named value is empty or unknown. A null
        /// strFieldName throws at the Split call.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // "+" needs no spaces, so "NAME11 + NAME21" splits into " NAME11 " and " NAME21 ",
            // which are trimmed later. " or " and " OR " need a space on both sides and are
            // case-sensitive, so "NAME11 Or NAME21" stays one name that matches no case.
            string[] scor = { "+", " or ", " OR " };

            // RemoveEmptyEntries drops gaps, so "NAME11++NAME21" gives two names, and an empty
            // strFieldName gives none and skips the loop.
            string[] arrField = strFieldName.Split(scor, StringSplitOptions.RemoveEmptyEntries);
            // Whether memValue is still empty decides both whether a space is added and whether an
            // or-list stops.
            string memValue = "";

            // When the condition fails, the loop is skipped and the empty memValue returns without
            // any property being read.
            if (isValue(strCondition))
                for (int nFld = 0; nFld < arrField.Length; nFld++)
                {
                    if (memValue != "")
                    {
                        // This tests the whole strFieldName, so any " or" makes the list
                        // first-non-empty-wins, even for parts joined by "+". The stop comes
                        // before the space: "NAME11 or NAME21" gives "Cash" when NAME11
                        // is "Cash", and gives NAME21's value when NAME11 is empty.
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1) break;
                        // The space goes in before the next name is looked up, so an empty next
                        // field leaves it behind. With NAME11 "A", NAME12 null and NAME21 "C",
                        // "NAME11+NAME12+NAME21" gives "A  C" with two spaces. It gives "A  " if
                        // NAME21 is empty too.
                        memValue += " ";
                    }
                    // Names are trimmed and upper-cased before matching, so " name11" reads
                    // NAME11. A name with no case adds nothing, which keeps memValue empty and
                    // lets an or-list go on to the next name.
                    switch (arrField[nFld].ToUpper().Trim())
                    {
                        // String values are appended directly. C# concatenation turns null into
                        // nothing, so a null field counts as empty both for joining and for
                        // or-lists.
                        case "TYPE": memValue += TYPE; break;
                        case "NUMBER": memValue += Number; break;
                        case "NAME11": memValue += NAME11; break;
                        case "NAME21": memValue += NAME21; break;
                        case "NAME12": memValue += NAME12; break;
                        case "NAME22": memValue += NAME22; break;
                        // bool.ToString() gives "True" or "False" and is never empty, so a flag
                        // ends an or-list as soon as it is reached. The empty catch swallows any
                        // exception and leaves memValue as it was.
                        case "ISINBY1": try { memValue += ISINBY1.ToString(); } catch { } break;
                        case "ISINBY2": try { memValue += ISINBY2.ToString(); } catch { } break;
                        case "CATEGORY": memValue += CATEGORY; break;
                        case "DEBCREDFLT": memValue += DEBCREDFLT; break;
                        case "ISTOMATCH": try { memValue += ISTOMATCH.ToString(); } catch { } break;
                        // CENTRALID is a string, but it sits in the same try/catch as the
                        // formatted values. Without an exception it behaves like the other string
                        // cases.
                        case "CENTRALID": try { memValue += CENTRALID; } catch { } break;
                        case "ISLOCKED": try { memValue += ISLOCKED.ToString(); } catch { } break;
                        case "ISPRINTSUM": try { memValue += ISPRINTSUM.ToString(); } catch { } break;
                        case "VATCODE": memValue += VATCODE; break;
                        case "CURRENCY": memValue += CURRENCY; break;
                        case "CNCYONLY": memValue += CNCYONLY; break;
                        // double.ToString() uses the current culture, so 1234.5 reads "1234.5" or
                        // "1234,5" depending on the decimal separator. An unset total reads "0",
                        // so "TOTDEB1 or TOTCRE1" returns TOTDEB1 even when it is zero.
                        case "TOTDEB1": try { memValue += TOTDEB1.ToString(); } catch { } break;
                        case "TOTCRE1": try { memValue += TOTCRE1.ToString(); } catch { } break;
                        case "TOTDEBTMP1": try { memValue += TOTDEBTMP1.ToString(); } catch { } break;
                        case "TOTCRETMP1": try { memValue += TOTCRETMP1.ToString(); } catch { } break;
                        case "TOTDEB2": try { memValue += TOTDEB2.ToString(); } catch { } break;
                        case "TOTCRE2": try { memValue += TOTCRE2.ToString(); } catch { } break;
                        case "TOTDEBTMP2": try { memValue += TOTDEBTMP2.ToString(); } catch { } break;
                        case "TOTCRETMP2": try { memValue += TOTCRETMP2.ToString(); } catch { } break;
                        case "TOTCUR1": try { memValue += TOTCUR1.ToString(); } catch { } break;
                        case "TOTCUR2": try { memValue += TOTCUR2.ToString(); } catch { } break;
                        case "MEMOTYPE": memValue += MEMOTYPE; break;
                        case "ISDOC": try { memValue += ISDOC.ToString(); } catch { } break;
                        case "ISANALYT": memValue += ISANALYT; break;
                        case "ACCBILDB": memValue += ACCBILDB; break;
                        case "ACCBILCD": memValue += ACCBILCD; break;
                        case "ACCBNBDB": memValue += ACCBNBDB; break;
                        case "ACCBNBCD": memValue += ACCBNBCD; break;
                        case "F28150": memValue += F28150; break;
                        case "SECRET": try { memValue += SECRET.ToString(); } catch { } break;
                        // TAX is a double as well, so it follows the same culture formatting and
                        // is never empty once reached.
                        case "TAX": try { memValue += TAX.ToString(); } catch { } break;
                        case "TAXCODE": memValue += TAXCODE; break;
                        case "ISVATFIN": try { memValue += ISVATFIN.ToString(); } catch { } break;
                        case "ZONANA1": memValue += ZONANA1; break;
                        case "ZONGEN1": memValue += ZONGEN1; break;
                        case "INVISIBLE": try { memValue += INVISIBLE.ToString(); } catch { } break;
                        // Here the stamps are stored strings and are appended as they are, with no
                        // date formatting.
                        case "DATESTAMP": memValue += DATESTAMP; break;
                        case "TIMESTAMP": memValue += TIMESTAMP; break;
                        case "USERNAME": memValue += USERNAME; break;
                    }


                }
            // The result may be empty or end in spaces, and it gives no sign of which names
            // matched.
            return memValue;
        }

    }
}
