/*
 * Holds one record of code, rate, validity dates, descriptions, account and form fields as plain
 * get/set properties, and renders any of them as text through getValue. getValue takes a field
 * expression such as "CODE+DESC1" or "DESC1 or DESC2" and splits it into names. It matches each
 * name case-insensitively against a fixed list and appends that property's text. Whether anything
 * is produced at all depends on the inherited isValue check of strCondition. The properties share
 * no state beyond their own backing fields, so they can be set in any order before getValue is
 * called.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Derives from ZALRINEXObject. getValue overrides the base method, and isValue, which getValue
    /// calls, comes from that base.
    /// </summary>
    class WBCCODEVAT : ZALRINEXObject
    {
        private string sCODE;
        private string sUSRCODE1;
        private string sUSRCODE2;
        /// <summary>
        /// Decimal keeps its scale, so a rate set as 21.00m is printed by getValue as "21.00", with
        /// the current culture's decimal separator, and not as "21".
        /// </summary>
        private Decimal dRATE;
        private string sTREELEVEL;
        /// <summary>
        /// Unset dates stay at default(DateTime), which is DateTime.MinValue, so getValue then
        /// prints a date and time in year 1 rather than an empty string.
        /// </summary>
        private DateTime dateDATE_BEG;
        private DateTime dateDATE_END;
        private string sTREELIB1;
        private string sTREELIB2;
        private string sDESC1;
        private string sDESC2;
        private string sTAX;
        private string sTYPDED;
        /// <summary>
        /// Booleans are printed through bool.ToString(), giving "True" or "False". Like the rate
        /// and the dates, they always produce text.
        /// </summary>
        private bool bTOVER;
        private string sICOM;
        private bool bISTAT;
        private string sBASE_INV;
        private string sTAX_INV;
        private string sBASE_CN;
        private string sTAX_CN;
        private string sACCINV1;
        private string sACCINV2;
        private string sACCCN1;
        private string sACCCN2;
        private string sDEFCLASS;
        private string sBASFORM;
        private string sTAXFORM;
        private string sRESUME1;
        private string sRESUME2;
        private string sCODEND;
        private bool bISFIN;

        #region Getters/Setters
        public string CODE
        {
            get { return sCODE; }
            set { sCODE = value; }
        }
        public string USRCODE1
        {
            get { return sUSRCODE1; }
            set { sUSRCODE1 = value; }
        }
        public string USRCODE2
        {
            get { return sUSRCODE2; }
            set { sUSRCODE2 = value; }
        }
        public Decimal RATE
        {
            get { return dRATE; }
            set { dRATE = value; }
        }
        public string TREELEVEL
        {
            get { return sTREELEVEL; }
            set { sTREELEVEL = value; }
        }
        public DateTime DATE_BEG
        {
            get { return dateDATE_BEG; }
            set { dateDATE_BEG = value; }
        }
        public DateTime DATE_END
        {
            get { return dateDATE_END; }
            set { dateDATE_END = value; }
        }
        public string TREELIB1
        {
            get { return sTREELIB1; }
            set { sTREELIB1 = value; }
        }
        public string TREELIB2
        {
            get { return sTREELIB2; }
            set { sTREELIB2 = value; }
        }
        public string DESC1
        {
            get { return sDESC1; }
            set { sDESC1 = value; }
        }
        public string DESC2
        {
            get { return sDESC2; }
            set { sDESC2 = value; }
        }
        public string TAX
        {
            get { return sTAX; }
            set { sTAX = value; }
        }
        public string TYPDED
        {
            get { return sTYPDED; }
            set { sTYPDED = value; }
        }
        public bool TOVER
        {
            get { return bTOVER; }
            set { bTOVER = value; }
        }
        public string ICOM
        {
            get { return sICOM; }
            set { sICOM = value; }
        }
        public bool ISTAT
        {
            get { return bISTAT; }
            set { bISTAT = value; }
        }
        public string BASE_INV
        {
            get { return sBASE_INV; }
            set { sBASE_INV = value; }
        }
        public string TAX_INV
        {
            get { return sTAX_INV; }
            set { sTAX_INV = value; }
        }
        public string BASE_CN
        {
            get { return sBASE_CN; }
            set { sBASE_CN = value; }
        }
        public string TAX_CN
        {
            get { return sTAX_CN; }
            set { sTAX_CN = value; }
        }
        public string ACCINV1
        {
            get { return sACCINV1; }
            set { sACCINV1 = value; }
        }
        public string ACCINV2
        {
            get { return sACCINV2; }
            set { sACCINV2 = value; }
        }
        public string ACCCN1
        {
            get { return sACCCN1; }
            set { sACCCN1 = value; }
        }
        public string ACCCN2
        {
            get { return sACCCN2; }
            set { sACCCN2 = value; }
        }
        public string DEFCLASS
        {
            get { return sDEFCLASS; }
            set { sDEFCLASS = value; }
        }
        public string BASFORM
        {
            get { return sBASFORM; }
            set { sBASFORM = value; }
        }
        public string TAXFORM
        {
            get { return sTAXFORM; }
            set { sTAXFORM = value; }
        }
        public string RESUME1
        {
            get { return sRESUME1; }
            set { sRESUME1 = value; }
        }
        public string RESUME2
        {
            get { return sRESUME2; }
            set { sRESUME2 = value; }
        }
        public string CODEND
        {
            get { return sCODEND; }
            set { sCODEND = value; }
        }
        public bool ISFIN
        {
            get { return bISFIN; }
            set { bISFIN = value; }
        }
        #endregion
        /// <summary>
        /// Builds text from the property values named in strFieldName. strFieldName must not be
        /// null, because Split is called on it first. A name not found in the switch adds nothing,
        /// so a misspelt name fails silently rather than raising an error.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // Only these two spellings of "or" act as separators. A mixed-case " Or " is not
            // split, so "DESC1 Or DESC2" stays one name, which then matches no case.
            string[] arrSeperator = { "+", " or ", " OR " };
            // RemoveEmptyEntries drops the empty pieces between adjacent separators, so
            // "CODE++DESC1" is read as two names, not three.
            string[] arrSplit = strFieldName.Split(arrSeperator, System.StringSplitOptions.RemoveEmptyEntries);
            string strValue = "";
            // When the condition check fails, the loop is skipped and the empty string set above
            // is returned.
            if ((isValue(strCondition)))
            {
                for (int i = 0; i < arrSplit.Length; i++)
                {
                    // The space is added only after a field has produced text. Empty or null
                    // fields before it add no separator, so "DESC1+CODE" with DESC1 null gives
                    // just the CODE. With "+", a filled field followed by an empty one leaves a
                    // trailing space, as in "A1 ".
                    if (strValue != "")
                    {
                        // In "or" mode the loop stops at the first filled field, before the space
                        // below is appended. "DESC1 or DESC2" with DESC1 = "Food" returns "Food"
                        // and never reads DESC2. The test looks for " or"
                        // anywhere in the whole name, so one " or" turns the entire expression
                        // into first-filled mode, even where "+" is also used.
                        if ((strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1))
                        {
                            break;
                        }
                        // The space is added before the next field is read, so an empty field in
                        // the middle leaves two spaces. With CODE "A1", DESC1 null and TAX "B",
                        // "CODE+DESC1+TAX" gives "A1  B". WBCCSF.getValue instead joins only
                        // filled values.
                        strValue += " ";
                    }
                    // Each name is trimmed and upper-cased with the current culture before
                    // matching, so " desc1 " and "Desc1" both select DESC1.
                    switch (arrSplit[i].ToUpper().Trim())
                    {
                        case "CODE":
                            strValue += CODE;
                            break;
                        case "USRCODE1":
                            strValue += USRCODE1;
                            break;
                        case "USRCODE2":
                            strValue += USRCODE2;
                            break;
                        case "RATE":
                            // RATE, DATE_BEG, DATE_END, TOVER and ISTAT are value types and never
                            // add empty text. In "or" mode a name after one of them is therefore
                            // never read, so "RATE or DESC1" always returns the rate.
                            strValue += RATE.ToString();
                            break;
                        case "TREELEVEL":
                            strValue += TREELEVEL;
                            break;
                        case "DATE_BEG":
                            // DateTime.ToString() uses the current culture's general format, with
                            // date and time together, so the same value prints differently under
                            // different regional settings.
                            strValue += DATE_BEG.ToString();
                            break;
                        case "DATE_END":
                            strValue += DATE_END.ToString();
                            break;
                        case "TREELIB1":
                            strValue += TREELIB1;
                            break;
                        case "TREELIB2":
                            strValue += TREELIB2;
                            break;
                        case "DESC1":
                            strValue += DESC1;
                            break;
                        case "DESC2":
                            strValue += DESC2;
                            break;
                        case "TAX":
                            strValue += TAX;
                            break;
                        case "TYPDED":
                            strValue += TYPDED;
                            break;
                        case "TOVER":
                            strValue += TOVER.ToString();
                            break;
                        case "ICOM":
                            strValue += ICOM;
                            break;
                        case "ISTAT":
                            strValue += ISTAT.ToString();
                            break;
                        case "BASE_INV":
                            strValue += BASE_INV;
                            break;
                        case "TAX_INV":
                            strValue += TAX_INV;
                            break;
                        case "BASE_CN":
                            strValue += BASE_CN;
                            break;
                        case "TAX_CN":
                            strValue += TAX_CN;
                            break;
                        case "ACCINV1":
                            strValue += ACCINV1;
                            break;
                        case "ACCINV2":
                            strValue += ACCINV2;
                            break;
                        case "ACCCN1":
                            strValue += ACCCN1;
                            break;
                        case "ACCCN2":
                            strValue += ACCCN2;
                            break;
                        case "DEFCLASS":
                            strValue += DEFCLASS;
                            break;
                        case "BASFORM":
                            strValue += BASFORM;
                            break;
                        case "TAXFORM":
                            strValue += TAXFORM;
                            break;
                        case "RESUME1":
                            strValue += RESUME1;
                            break;
                        case "RESUME2":
                            strValue += RESUME2;
                            break;
                        case "CODEND":
                            strValue += CODEND;
                            break;
                        case "ISFIN":
                            strValue += ISFIN.ToString();
                            break;
                    }
                }
            }
            // The result is not trimmed, so it can end in one or more spaces when the last names
            // in a "+" expression are empty.
            return strValue;

        }
    }
}
