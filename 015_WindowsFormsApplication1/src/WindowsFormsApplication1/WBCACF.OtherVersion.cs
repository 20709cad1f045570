/*
 * Holds one record of string, Boolean and double values behind plain get/set properties and turns
 * a field expression into text through the ZALRINEXObject getValue override. getValue first asks
 * the inherited isValue about the condition. It then splits the expression on "+", " or " and " OR
 * ", looks up each token by its upper-cased name and appends that property's text. Whether the
 * results are joined with spaces or treated as first-non-empty fallbacks depends on the whole
 * expression, not on each separator. Nothing is checked when properties are set, and unset fields
 * keep their C# defaults.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Derives from ZALRINEXObject, whose isValue method decides whether getValue reads any field
    /// at all.
    /// </summary>
    internal class WBCACF : ZALRINEXObject
    {
        /// <summary>
        /// String fields start as null; getValue appends nothing for a null, so an unset NAME11
        /// adds no text and no separator is added for it.
        /// </summary>
        String strTYPE;
        String strNumber;
        String strNAME11;
        String strNAME21;
        String strNAME12;
        String strNAME22;
        /// <summary>
        /// Boolean fields start false, which getValue renders as "False"; that is never empty text,
        /// so in an or-expression such a field always ends the search.
        /// </summary>
        Boolean bISINBY1;
        Boolean bISINBY2;
        String strCATEGORY;
        String strDEBCREDFLT;
        Boolean bISTOMATCH;
        String strCENTRALID;
        Boolean bISLOCKED;
        Boolean bISPRINTSUM;
        String strVATCODE;
        String strCURRENCY;
        String strCNCYONLY;
        /// <summary>
        /// These hold doubles; getValue converts them with ToString under the current culture, so
        /// 1234.5 may come out as "1234.5" or "1234,5" depending on the machine's settings.
        /// </summary>
        double lTOTDEB1;
        double lTOTCRE1;
        double lTOTDEBTMP1;
        double lTOTCRETMP1;
        /// <summary>
        /// These fields are doubles as well, whatever their prefix, default to 0.0 and render as
        /// "0" until set.
        /// </summary>
        double strTOTDEB2;
        double strTOTCRE2;
        double strTOTDEBTMP2;
        double strTOTCRETMP2;
        double strTOTCUR1;
        double strTOTCUR2;
        String strMEMOTYPE;
        Boolean bISDOC;
        String strISANALYT;
        String strACCBILDB;
        String strACCBILCD;
        String strACCBNBDB;
        String strACCBNBCD;
        String strF28150;
        Boolean bSECRET;
        double lTAX;
        String strTAXCODE;
        Boolean bISVATFIN;
        String strZONANA1;
        String strZONGEN1;
        Boolean bINVISIBLE;
        /// <summary>
        /// DATESTAMP is kept as a string here and passed through unchanged, while the other record
        /// classes in this document store it as a DateTime.
        /// </summary>
        String strDATESTAMP;
        String strTIMESTAMP;
        String strUSERNAME;
        /// <summary>
        /// Each property reads and writes its backing field directly with no checks, so getValue
        /// sees exactly the last value set, including null.
        /// </summary>
        public String TYPE { get => strTYPE; set => strTYPE = value; }
        public String Number { get => strNumber; set => strNumber = value; }
        public String NAME11 { get => strNAME11; set => strNAME11 = value; }
        public String NAME21 { get => strNAME21; set => strNAME21 = value; }
        public String NAME12 { get => strNAME12; set => strNAME12 = value; }
        public String NAME22 { get => strNAME22; set => strNAME22 = value; }
        public Boolean ISINBY1 { get => bISINBY1; set => bISINBY1 = value; }
        public Boolean ISINBY2 { get => bISINBY2; set => bISINBY2 = value; }
        public String CATEGORY { get => strCATEGORY; set => strCATEGORY = value; }
        public String DEBCREDFLT { get => strDEBCREDFLT; set => strDEBCREDFLT = value; }
        public Boolean ISTOMATCH { get => bISTOMATCH; set => bISTOMATCH = value; }
        public String CENTRALID { get => strCENTRALID; set => strCENTRALID = value; }
        public Boolean ISLOCKED { get => bISLOCKED; set => bISLOCKED = value; }
        public Boolean ISPRINTSUM { get => bISPRINTSUM; set => bISPRINTSUM = value; }
        public String VATCODE { get => strVATCODE; set => strVATCODE = value; }
        public String CURRENCY { get => strCURRENCY; set => strCURRENCY = value; }
        public String CNCYONLY { get => strCNCYONLY; set => strCNCYONLY = value; }
        public double TOTDEB1 { get => lTOTDEB1; set => lTOTDEB1 = value; }
        public double TOTCRE1 { get => lTOTCRE1; set => lTOTCRE1 = value; }
        public double TOTDEBTMP1 { get => lTOTDEBTMP1; set => lTOTDEBTMP1 = value; }
        public double TOTCRETMP1 { get => lTOTCRETMP1; set => lTOTCRETMP1 = value; }
        public double TOTDEB2 { get => strTOTDEB2; set => strTOTDEB2 = value; }
        public double TOTCRE2 { get => strTOTCRE2; set => strTOTCRE2 = value; }
        public double TOTDEBTMP2 { get => strTOTDEBTMP2; set => strTOTDEBTMP2 = value; }
        public double TOTCRETMP2 { get => strTOTCRETMP2; set => strTOTCRETMP2 = value; }
        public double TOTCUR1 { get => strTOTCUR1; set => strTOTCUR1 = value; }
        public double TOTCUR2 { get => strTOTCUR2; set => strTOTCUR2 = value; }
        public String MEMOTYPE { get => strMEMOTYPE; set => strMEMOTYPE = value; }
        public Boolean ISDOC { get => bISDOC; set => bISDOC = value; }
        public String ISANALYT { get => strISANALYT; set => strISANALYT = value; }
        public String ACCBILDB { get => strACCBILDB; set => strACCBILDB = value; }
        public String ACCBILCD { get => strACCBILCD; set => strACCBILCD = value; }
        public String ACCBNBDB { get => strACCBNBDB; set => strACCBNBDB = value; }
        public String ACCBNBCD { get => strACCBNBCD; set => strACCBNBCD = value; }
        public String F28150 { get => strF28150; set => strF28150 = value; }
        public Boolean SECRET { get => bSECRET; set => bSECRET = value; }
        public double TAX { get => lTAX; set => lTAX = value; }
        public String TAXCODE { get => strTAXCODE; set => strTAXCODE = value; }
        public Boolean ISVATFIN { get => bISVATFIN; set => bISVATFIN = value; }
        public String ZONANA1 { get => strZONANA1; set => strZONANA1 = value; }
        public String ZONGEN1 { get => strZONGEN1; set => strZONGEN1 = value; }
        public Boolean INVISIBLE { get => bINVISIBLE; set => bINVISIBLE = value; }
        public String DATESTAMP { get => strDATESTAMP; set => strDATESTAMP = value; }
        public String TIMESTAMP { get => strTIMESTAMP; set => strTIMESTAMP = value; }
        public String USERNAME { get => strUSERNAME; set => strUSERNAME = value; }

        /// <summary>
        /// Returns "" when isValue rejects strCondition, without reading any field. Otherwise each
        /// token is trimmed and upper-cased before lookup, so " name11 " matches NAME11. Unknown
        /// tokens add no text but still count for spacing: with NAME11 "A" and NAME21 "B",
        /// "NAME11+FOO+NAME21" gives "A  B" with two spaces, because a space is added before FOO
        /// and again before NAME21.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // Splitting is case-sensitive, so " Or " is not a separator: "NAME11 Or NAME21" stays
            // one token, which upper-cases to "NAME11 OR NAME21", matches no case and yields "".
            string[] arrSep = new string[] { "+", " or ", " OR " };
            // RemoveEmptyEntries drops the empty pieces left by leading or doubled separators, so
            // "+NAME11++NAME21" is read as just NAME11 and NAME21.
            string[] arrFieldName = strFieldName.Split(arrSep, StringSplitOptions.RemoveEmptyEntries);
            string sRep = "";
            // The condition is checked once for the whole expression, not once per field.
            if (isValue(strCondition) == true)
                for (int i = 0; i < arrFieldName.Length; i++)
                {
                    // A separator is added only after something non-empty has been collected, so
                    // fields that yield "" add no space before them. With "+", a non-empty field
                    // followed only by empty ones still leaves one trailing space.
                    if (sRep != "")
                    {
                        // If " or" appears anywhere in the expression, the whole expression
                        // becomes a fallback list: the first field with a non-empty value wins and
                        // the loop stops. For example, "NAME11 or NAME21" with NAME11 "Cash"
                        // gives "Cash", with no trailing space.
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1) break;
                        sRep += " ";
                    }
                    // Matching is exact after trimming and upper-casing; a token with an inner
                    // space, such as "NAME 11", matches nothing.
                    switch (arrFieldName[i].ToUpper().Trim())
                    {
                        case "TYPE":
                            sRep += TYPE;
                            break;
                        case "NUMBER":
                            sRep += Number;
                            break;
                        case "NAME11":
                            sRep += NAME11;
                            break;
                        case "NAME21":
                            sRep += NAME21;
                            break;
                        case "NAME12":
                            sRep += NAME12;
                            break;
                        case "NAME22":
                            sRep += NAME22;
                            break;
                        case "ISINBY1":
                            // Boolean fields are appended as "True" or "False"; any exception
                            // thrown while converting is swallowed, and the field then adds
                            // nothing.
                            try
                            {
                                sRep += ISINBY1.ToString();
                            }
                            catch { }
                            break;
                        case "ISINBY2":
                            try
                            {
                                sRep += ISINBY2.ToString();
                            }
                            catch { }
                            break;
                        case "CATEGORY":
                            sRep += CATEGORY;
                            break;
                        case "DEBCREDFLT":
                            sRep += DEBCREDFLT;
                            break;
                        case "ISTOMATCH":
                            try
                            {
                                sRep += ISTOMATCH.ToString();
                            }
                            catch { }
                            break;
                        case "CENTRALID":
                            // CENTRALID is a string and is appended as stored, with a null adding
                            // nothing, inside the same try/catch pattern as the Boolean and double
                            // fields.
                            try
                            {
                                sRep += CENTRALID;
                            }
                            catch { }
                            break;
                        case "ISLOCKED":
                            try
                            {
                                sRep += ISLOCKED.ToString();
                            }
                            catch { }
                            break;
                        case "ISPRINTSUM":
                            try
                            {
                                sRep += ISPRINTSUM.ToString();
                            }
                            catch { }
                            break;
                        case "VATCODE":
                            sRep += VATCODE;
                            break;
                        case "CURRENCY":
                            sRep += CURRENCY;
                            break;
                        case "CNCYONLY":
                            sRep += CNCYONLY;
                            break;
                        case "TOTDEB1":
                            // Double totals use the default ToString, so 0.0 becomes "0" and no
                            // fixed number of decimal places is forced.
                            try
                            {
                                sRep += TOTDEB1.ToString();
                            }
                            catch { }
                            break;
                        case "TOTCRE1":
                            try
                            {
                                sRep += TOTCRE1.ToString();
                            }
                            catch { }
                            break;
                        case "TOTDEBTMP1":
                            try
                            {
                                sRep += TOTDEBTMP1.ToString();
                            }
                            catch { }
                            break;
                        case "TOTCRETMP1":
                            try
                            {
                                sRep += TOTCRETMP1.ToString();
                            }
                            catch { }
                            break;
                        case "TOTDEB2":
                            try
                            {
                                // The second set of totals follows the same rules; an unset total
                                // still produces "0", which ends the search in an or-expression.
                                sRep += TOTDEB2.ToString();
                            }
                            catch { }
                            break;
                        case "TOTCRE2":
                            try
                            {
                                sRep += TOTCRE2.ToString();
                            }
                            catch { }
                            break;
                        case "TOTDEBTMP2":
                            try
                            {
                                sRep += TOTDEBTMP2.ToString();
                            }
                            catch { }
                            break;
                        case "TOTCRETMP2":
                            try
                            {
                                sRep += TOTCRETMP2.ToString();
                            }
                            catch { }
                            break;
                        case "TOTCUR1":
                            try
                            {
                                sRep += TOTCUR1.ToString();
                            }
                            catch { }
                            break;
                        case "TOTCUR2":
                            try
                            {
                                sRep += TOTCUR2.ToString();
                            }
                            catch { }
                            break;
                        case "MEMOTYPE":
                            sRep += MEMOTYPE;
                            break;
                        case "ISDOC":
                            try
                            {
                                sRep += ISDOC.ToString();
                            }
                            catch { }
                            break;
                        case "ISANALYT":
                            sRep += ISANALYT;
                            break;
                        case "ACCBILDB":
                            sRep += ACCBILDB;
                            break;
                        case "ACCBILCD":
                            sRep += ACCBILCD;
                            break;
                        case "ACCBNBDB":
                            sRep += ACCBNBDB;
                            break;
                        case "ACCBNBCD":
                            sRep += ACCBNBCD;
                            break;
                        case "F28150":
                            sRep += F28150;
                            break;
                        case "SECRET":
                            try
                            {
                                sRep += SECRET.ToString();
                            }
                            catch { }
                            break;
                        case "TAX":
                            try
                            {
                                // TAX goes through the same double-to-text conversion as the
                                // totals.
                                sRep += TAX.ToString();
                            }
                            catch { }
                            break;
                        case "TAXCODE":
                            sRep += TAXCODE;
                            break;
                        case "ISVATFIN":
                            try
                            {
                                sRep += ISVATFIN.ToString();
                            }
                            catch { }
                            break;
                        case "ZONANA1":
                            sRep += ZONANA1;
                            break;
                        case "ZONGEN1":
                            sRep += ZONGEN1;
                            break;
                        case "INVISIBLE":
                            try
                            {
                                sRep += INVISIBLE.ToString();
                            }
                            catch { }
                            break;
                        case "DATESTAMP":
                            sRep += DATESTAMP;
                            break;
                        case "TIMESTAMP":
                            sRep += TIMESTAMP;
                            break;
                        case "USERNAME":
                            sRep += USERNAME;
                            break;
                        // Unknown names fall through here without changing sRep; any space already
                        // added before them stays.
                        default: break;
                    }
                }
            // The result is never null, because sRep starts as "" and concatenating a null string
            // leaves it unchanged.
            return sRep;
        }
    }
}
