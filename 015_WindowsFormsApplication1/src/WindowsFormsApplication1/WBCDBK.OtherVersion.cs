/*
 * Holds a small set of string fields and one lock flag as get/set properties, and renders any of
 * them as text through getValue. getValue splits an expression such as "DBKID+DBKDESC" into names,
 * matches each one case-insensitively and appends its value with spaces between. It does this only
 * when the inherited isValue check of strCondition passes. The properties share no state, so they
 * can be set in any order before the call.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Derives from ZALRINEXObject. getValue overrides the base method, and isValue comes from that
    /// base.
    /// </summary>
    class WBCDBK : ZALRINEXObject
    {
        private string sDBKID;
        private string sDBKDESC;
        private string sDBKTYPE;
        private string sDBKTYPE2;
        private string sDBKEXT;
        private string sDBKOPT;
        private string sDBKBEGEXP;
        private string sDBKENDEXP;
        /// <summary>
        /// The only value-type field, so DBKLOCKED always prints "True" or "False". In "or" mode no
        /// name after it is ever read.
        /// </summary>
        private Boolean bDBKLOCKED;

        #region Variables/Accessor
        public string DBKID
        {
            get { return sDBKID; }
            set { sDBKID = value; }
        }
        public string DBKDESC
        {
            get { return sDBKDESC; }
            set { sDBKDESC = value; }
        }
        public string DBKTYPE
        {
            get { return sDBKTYPE; }
            set { sDBKTYPE = value; }
        }
        public string DBKTYPE2
        {
            get { return sDBKTYPE2; }
            set { sDBKTYPE2 = value; }
        }
        public string DBKEXT
        {
            get { return sDBKEXT; }
            set { sDBKEXT = value; }
        }
        public string DBKOPT
        {
            get { return sDBKOPT; }
            set { sDBKOPT = value; }
        }
        public string DBKBEGEXP
        {
            get { return sDBKBEGEXP; }
            set { sDBKBEGEXP = value; }
        }
        public string DBKENDEXP
        {
            get { return sDBKENDEXP; }
            set { sDBKENDEXP = value; }
        }
        public Boolean DBKLOCKED
        {
            get { return bDBKLOCKED; }
            set { bDBKLOCKED = value; }
        }
       
        #endregion

        /// <summary>
        /// strFieldName must not be null, because Split is called on it. Unknown names add nothing,
        /// but the space before them is still written, so "DBKID+X+DBKDESC" with X unknown leaves
        /// two spaces.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            string[] arrSeperator = { "+", " or ", " OR " };
            string[] arrSplit = strFieldName.Split(arrSeperator, System.StringSplitOptions.RemoveEmptyEntries);
            string strValue = "";
            if ((isValue(strCondition)))
            {
                for (int i = 0; i < arrSplit.Length; i++)
                {
                    // The separator is written only after text exists, so a first field that is
                    // empty or null adds no leading space. In "or" mode the loop returns the first
                    // filled value with no trailing space, for example "VEN".
                    if (strValue != "")
                    {
                        if ((strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1))
                        {
                            break;
                        }
                        strValue += " ";
                    }
                    // Names are trimmed and upper-cased with the current culture before matching,
                    // so "dbkdesc" selects DBKDESC.
                    switch (arrSplit[i].ToUpper().Trim())
                    {
                        case "DBKID":
                            strValue += DBKID;
                            break;
                        case "DBKDESC":
                            strValue += DBKDESC;
                            break;
                        case "DBKTYPE":
                            strValue += DBKTYPE;
                            break;
                        case "DBKTYPE2":
                            strValue += DBKTYPE2;
                            break;
                        case "DBKEXT":
                            strValue += DBKEXT;
                            break;
                        case "DBKOPT":
                            strValue += DBKOPT;
                            break;
                        case "DBKBEGEXP":
                            strValue += DBKBEGEXP;
                            break;
                        case "DBKENDEXP":
                            strValue += DBKENDEXP;
                            break;
                        case "DBKLOCKED":
                            // bool.ToString() gives "True" or "False" in this mixed case.
                            strValue += DBKLOCKED.ToString();
                            break;
                    }
                }
            }
            // Empty when the condition check fails or no field had text. The result is not trimmed
            // and may end with a space after an empty last field.
            return strValue;

        }
    }
}
