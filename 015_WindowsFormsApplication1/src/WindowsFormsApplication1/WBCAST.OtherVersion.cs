/*
 * Holds one record's named values, all of them scalars, as typed properties and returns them as
 * text by field name through a getValue override for the ZALRINEXObject base. getValue splits a
 * field expression on "+", " or " and " OR " and asks the inherited isValue whether the condition
 * holds. It then joins the named values with single spaces or, for an " or" expression, keeps the
 * first one with text. There are no array fields, so nFieldPos plays no part here.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Every property passes straight through to its private field, so unset values read as type
    /// defaults: null strings, DateTime.MinValue dates and 0 decimals.
    /// </summary>
    class WBCAST : ZALRINEXObject
    {
        public string TYPE
        {
            get { return sTYPE; }
            set { sTYPE = value; }
        }
        public string REF
        {
            get { return sREF; }
            set { sREF = value; }
        }
        public string DBKTYPE
        {
            get { return sDBKTYPE; }
            set { sDBKTYPE = value; }
        }
        public string DBKCODE
        {
            get { return sDBKCODE; }
            set { sDBKCODE = value; }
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
        public DateTime DATE_BEG
        {
            get { return dateDATE_BEG; }
            set { dateDATE_BEG = value; }
        }
        public string COMMENT
        {
            get { return sCOMMENT; }
            set { sCOMMENT = value; }
        }
        public decimal AMOUNT
        {
            get { return dAMOUNT; }
            set { dAMOUNT = value; }
        }
        public decimal AMOUNTBIS
        {
            get { return dAMOUNTBIS; }
            set { dAMOUNTBIS = value; }
        }
        public decimal AMOUNTBEG
        {
            get { return dAMOUNTBEG; }
            set { dAMOUNTBEG = value; }
        }
        public decimal RATE
        {
            get { return dRATE; }
            set { dRATE = value; }
        }
        public string FREQUENCY
        {
            get { return sFREQUENCY; }
            set { sFREQUENCY = value; }
        }
        public string NUMPER
        {
            get { return sNUMPER; }
            set { sNUMPER = value; }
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
        private string sREF;
        private string sDBKTYPE;
        private string sDBKCODE;
        private string sDOCNUMBER;
        private string sBOOKYEAR;
        private string sPERIOD;
        private string sACCOUNTGL;
        private DateTime dateDATE;
        private DateTime dateDATE_BEG;
        private string sCOMMENT;
        private decimal dAMOUNT;
        private decimal dAMOUNTBIS;
        private decimal dAMOUNTBEG;
        private decimal dRATE;
        private string sFREQUENCY;
        private string sNUMPER;
        private DateTime dateDATESTAMP;
        private string sTIMESTAMP;
        private string sUSERNAME;


        /// <summary>
        /// nFieldPos is never read. isValue gets -1 and no field is indexed, so the result depends
        /// only on the expression, the condition and the current values.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // "DBKCODE + DOCNUMBER" splits into two names, and empty pieces from doubled
            // separators are dropped. A separator written " Or " is not split, so that text
            // becomes one name that matches nothing.
            string[] vecstrName = strFieldName.Split(new string[] { "+", " or ", " OR " }, StringSplitOptions.RemoveEmptyEntries);
            string sTmpValue = "";
            // A rejected condition skips the loop and returns the empty string.
            if (isValue(strCondition, -1))
            {

                for (int i = 0; i < vecstrName.Length; i++)
                {

                    // The separator is added only once text exists: DBKCODE "D1" and DOCNUMBER
                    // "42" give "D1 42", and an empty DBKCODE gives just "42". A later empty field
                    // still leaves a trailing space, as in "D1 ".
                    if (sTmpValue != "")
                    {

                        // A single " or" anywhere switches the whole expression to first-non-empty
                        // mode. The stop comes before the separator space is appended, so the
                        // result is that value alone.
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1)
                        {
                            break;
                        }
                        sTmpValue += " ";
                    }

                    // Names are upper-cased and trimmed before matching. With no default case, an
                    // unknown name adds nothing, while any space added before it stays.
                    switch (vecstrName[i].ToUpper().Trim())
                    {
                        case "TYPE":
                            sTmpValue += TYPE;
                            break;
                        case "REF":
                            sTmpValue += REF;
                            break;
                        case "DBKTYPE":
                            sTmpValue += DBKTYPE;
                            break;
                        case "DBKCODE":
                            sTmpValue += DBKCODE;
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
                        // DATE and DATE_BEG use ToString() in the current culture, so an unset
                        // date still yields the formatted DateTime.MinValue rather than empty
                        // text, and counts as found in an " or" expression.
                        case "DATE":
                            sTmpValue += DATE.ToString();
                            break;
                        case "DATE_BEG":
                            sTmpValue += DATE_BEG.ToString();
                            break;
                        case "COMMENT":
                            sTmpValue += COMMENT;
                            break;
                        // Decimals also use the current culture, so the decimal separator in
                        // "12.50" or "12,50" follows the machine settings, and an unset amount
                        // gives "0".
                        case "AMOUNT":
                            sTmpValue += AMOUNT.ToString();
                            break;
                        case "AMOUNTBIS":
                            sTmpValue += AMOUNTBIS.ToString();
                            break;
                        case "AMOUNTBEG":
                            sTmpValue += AMOUNTBEG.ToString();
                            break;
                        case "RATE":
                            sTmpValue += RATE.ToString();
                            break;
                        case "FREQUENCY":
                            sTmpValue += FREQUENCY;
                            break;
                        case "NUMPER":
                            sTmpValue += NUMPER;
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
    }
}
