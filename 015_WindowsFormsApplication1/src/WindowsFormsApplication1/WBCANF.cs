/*
 * Holds one record of codes, names, decimal totals and stamps as get/set properties, and reads any
 * of them by name as text through getValue. A caller sets the properties and passes an expression
 * of names joined by "+" or " or ". Matching ignores case, and decimals, flags and the date stamp
 * are turned into text with their own ToString.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Overrides getValue from ZALRINEXObject and calls the inherited isValue. Each property has a
    /// case under its upper-case name.
    /// </summary>
    class WBCANF : ZALRINEXObject
    {
        #region Attributes
        private string sTYPE;
        public string TYPE
        {
            set { sTYPE = value; }
            get { return sTYPE; }
        }
        private string sNUMBER;
        public string NUMBER
        {
            set { sNUMBER = value; }
            get { return sNUMBER; }
        }
        private string sNAME1;
        public string NAME1
        {
            set { sNAME1 = value; }
            get { return sNAME1; }
        }
        private string sNAME2;
        public string NAME2
        {
            set { sNAME2 = value; }
            get { return sNAME2; }
        }
        private string sCATEGORY;
        public string CATEGORY
        {
            set { sCATEGORY = value; }
            get { return sCATEGORY; }
        }
        private bool bISLOCKED;
        public bool ISLOCKED
        {
            set { bISLOCKED = value; }
            get { return bISLOCKED; }
        }
        private string sMEMOTYPE;
        public string MEMOTYPE
        {
            set { sMEMOTYPE = value; }
            get { return sMEMOTYPE; }
        }
        private string sEXPRESSION;
        public string EXPRESSION
        {
            set { sEXPRESSION = value; }
            get { return sEXPRESSION; }
        }
        /// <summary>
        /// The totals are decimals, so they keep the scale they were stored with when read as text,
        /// and an unset total reads "0".
        /// </summary>
        private decimal dTOTDEBREP;
        public decimal TOTDEBREP
        {
            set { dTOTDEBREP = value; }
            get { return dTOTDEBREP; }
        }
        private decimal dTOTCREREP;
        public decimal TOTCREREP
        {
            set { dTOTCREREP = value; }
            get { return dTOTCREREP; }
        }
        private decimal dTOTDEB1;
        public decimal TOTDEB1
        {
            set { dTOTDEB1 = value; }
            get { return dTOTDEB1; }
        }
        private decimal dTOTCRE1;
        public decimal TOTCRE1
        {
            set { dTOTCRE1 = value; }
            get { return dTOTCRE1; }
        }
        private decimal dTOTDEB2;
        public decimal TOTDEB2
        {
            set { dTOTDEB2 = value; }
            get { return dTOTDEB2; }
        }
        private decimal dTOTCRE2;
        public decimal TOTCRE2
        {
            set { dTOTCRE2 = value; }
            get { return dTOTCRE2; }
        }
        private bool bINVISIBLE;
        public bool INVISIBLE
        {
            set { bINVISIBLE = value; }
            get { return bINVISIBLE; }
        }
        /// <summary>
        /// An unset DATESTAMP is DateTime.MinValue and still prints a date in the current culture's
        /// format, never an empty string.
        /// </summary>
        private DateTime dateDATESTAMP;
        public DateTime DATESTAMP
        {
            set { dateDATESTAMP = value; }
            get { return dateDATESTAMP; }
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
        /// Follows the same rules as the other getValue overrides. "+" joins values with spaces,
        /// and any " or" keeps the first non-empty value alone. An empty string
        /// returns when isValue rejects strCondition. strFieldName must not be null.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            string[] scor = { "+", " or ", " OR " };

            // Splitting on "+" alone also catches "+" inside spaces, so "NAME1 + NAME2" yields "
            // NAME1 " and " NAME2 ", which are trimmed at the switch.
            string[] arrField = strFieldName.Split(scor, StringSplitOptions.RemoveEmptyEntries);
            string memValue = "";

            if (isValue(strCondition))
                for (int nFld = 0; nFld < arrField.Length; nFld++)
                {
                    // With NAME1 "A" and NAME2 "B", "NAME1+NAME2" gives "A B". "NAME1 or NAME2"
                    // gives "A", and it gives "B" when NAME1 is null or empty.
                    if (memValue != "")
                    {
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1) break;
                        memValue += " ";
                    }
                    // Unknown names match no case and add nothing, so they neither join text nor
                    // end an or-list.
                    switch (arrField[nFld].ToUpper().Trim())
                    {
                        case "TYPE": memValue += TYPE; break;
                        case "NUMBER": memValue += NUMBER; break;
                        case "NAME1": memValue += NAME1; break;
                        case "NAME2": memValue += NAME2; break;
                        case "CATEGORY": memValue += CATEGORY; break;
                        case "ISLOCKED": memValue += ISLOCKED.ToString(); break;
                        case "MEMOTYPE": memValue += MEMOTYPE; break;
                        case "EXPRESSION": memValue += EXPRESSION; break;
                        // decimal.ToString() keeps trailing zeros from the stored scale, so 10.50m
                        // reads "10.50" and 10.5m reads "10.5", with the current culture's decimal
                        // separator.
                        case "TOTDEBREP": memValue += TOTDEBREP.ToString(); break;
                        case "TOTCREREP": memValue += TOTCREREP.ToString(); break;
                        case "TOTDEB1": memValue += TOTDEB1.ToString(); break;
                        case "TOTCRE1": memValue += TOTCRE1.ToString(); break;
                        case "TOTDEB2": memValue += TOTDEB2.ToString(); break;
                        case "TOTCRE2": memValue += TOTCRE2.ToString(); break;
                        case "INVISIBLE": memValue += INVISIBLE.ToString(); break;
                        // The date stamp is formatted with the current culture, while TIMESTAMP is
                        // appended as its stored string.
                        case "DATESTAMP": memValue += DATESTAMP.ToString(); break;
                        case "TIMESTAMP": memValue += TIMESTAMP; break;
                        case "USERNAME": memValue += USERNAME; break;
                    }


                }
            // The result may be empty or end in spaces when a later joined name gives no text.
            return memValue;
        }
    }
}
