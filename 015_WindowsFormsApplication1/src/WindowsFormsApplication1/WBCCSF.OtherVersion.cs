/*
 * Keeps one account record as get/set properties covering names, address, contact, banking, VAT,
 * balances, reminder state, flags and audit stamps, and turns any of them into text through
 * getValue. getValue reads a field expression such as "NAME1+CITY" or "NAME1 or NAME2". It maps
 * each name through a switch whose keys often differ from the property names, then joins the
 * non-empty results with single spaces. Each name is read inside its own try block, so a field
 * that throws only drops out instead of ending the call. The ZON1 list is indexed by the nFieldPos
 * argument, and that is the only case using the parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Derives from ZALRINEXObject. getValue overrides the base method, and isValue, which getValue
    /// calls, comes from that base.
    /// </summary>
    class WBCCSF : ZALRINEXObject
    {
        #region variables
        private string sNumber;
        private string sType;
        private string sName1;
        private string sName2;
        private string sCivilityName1;
        private string sCivilityName2;
        private string sAddress1;
        private string sAddress2;
        /// <summary>
        /// Read under the key "VATCAT", not under the property name VatCategory.
        /// </summary>
        private string strVatCategory;
        private string sCountry;
        private string sVatNumber;
        private string sPayCode;
        private string sPhoneNumber;
        private string sFaxNumber;
        private string sBankAccount;
        private string sZipCode;
        private string sCity;
        private string sDefltPost;
        private string sLanguage;
        private string sCategory;
        private string sCentral;
        private string sVatCode;
        private string sCurrency;
        /// <summary>
        /// An int, so LASTREMLEV prints "0" until a level is set, and that text always counts as
        /// filled.
        /// </summary>
        private int iLastReminderLevel;
        /// <summary>
        /// Defaults to DateTime.MinValue, which LASTREMDAT prints as a full date and time in year 1
        /// rather than as empty text.
        /// </summary>
        private DateTime dLastReminderDate;
        /// <summary>
        /// The eight totals are decimals printed with their own scale, so 10.50m becomes "10.50".
        /// Their keys are TOTDEB1/2, TOTCRE1/2, TOTDEBTMP1/2 and TOTCRETMP1/2.
        /// </summary>
        private decimal dTotDeb1;
        private decimal dTotCre1;
        private decimal dTotDeb2;
        private decimal dTotCre2;
        private decimal dTotTmpDeb1;
        private decimal dTotTmpCre1;
        private decimal dTotTmpDeb2;
        private decimal dTotTmpCre2;
        private bool bIsLocked;
        private string sMemoType;
        private bool bIsDoc;
        private string sF28150;
        private bool bWbModified;
        private string strWow;
        /// <summary>
        /// Backs the DISCPRCT key. It is a decimal kept apart from fDiscountPrct, so setting
        /// DiscountPrct does not change what DISCPRCT prints. lDISCTIME below relates to
        /// iDiscountTime in the same way.
        /// </summary>
        private decimal lDISCPRCT;
        private decimal lDISCTIME;
        private string sEMail;
        private string sReg28150;
        private bool bPayLocked;
        private string sEReminders;
        private bool bStatus281;
        private string sSecName281;
        private string sFirstName281;
        private string sNum281;
        private string sIBANAuto;
        private string sBICAuto;
        /// <summary>
        /// No initializer or constructor in this class creates the list, so it stays null until the
        /// ZON1 property is assigned. Reading the ZON1 key before then throws inside getValue's try
        /// block and adds nothing.
        /// </summary>
        private List<string> listZON1;
        /// <summary>
        /// A float, separate from the decimal lDISCPRCT. The switch in getValue has no key that
        /// reads it or iDiscountTime.
        /// </summary>
        private float fDiscountPrct;
        private int iDiscountTime;
        private bool bInvisible;
        private bool bToApprove;
        /// <summary>
        /// Date and time are kept as two full DateTime values. DATESTAMP and TIMESTAMP each print
        /// the whole DateTime.ToString() text, so each shows both a date and a time.
        /// </summary>
        private DateTime dLastUpdateDate;
        private DateTime dLastUpdateTime;
        private string sLastUpdateName;
        private string sIntrastat;
        private string sUSERNAME;
        #endregion

        #region Getter/Setter/constructors
        public string Number
        {
            get { return sNumber; }
            set { sNumber = value; }
        }

        public string Type
        {
            get { return sType; }
            set { sType = value; }
        }

        public string Name1
        {
            get { return sName1; }
            set { sName1 = value; }
        }

        public string Name2
        {
            get { return sName2; }
            set { sName2 = value; }
        }

        public string CivilityName1
        {
            get { return sCivilityName1; }
            set { sCivilityName1 = value; }
        }

        public string CivilityName2
        {
            get { return sCivilityName2; }
            set { sCivilityName2 = value; }
        }

        public string Address1
        {
            get { return sAddress1; }
            set { sAddress1 = value; }
        }

        public string Address2
        {
            get { return sAddress2; }
            set { sAddress2 = value; }
        }

        public string VatCategory
        {
            get { return strVatCategory; }
            set { strVatCategory = value; }
        }

        public string Country
        {
            get { return sCountry; }
            set { sCountry = value; }
        }

        public string VatNumber
        {
            get { return sVatNumber; }
            set { sVatNumber = value; }
        }

        public string PayCode
        {
            get { return sPayCode; }
            set { sPayCode = value; }
        }

        public string PhoneNumber
        {
            get { return sPhoneNumber; }
            set { sPhoneNumber = value; }
        }

        public string FaxNumber
        {
            get { return sFaxNumber; }
            set { sFaxNumber = value; }
        }

        public string BankAccount
        {
            get { return sBankAccount; }
            set { sBankAccount = value; }
        }

        public string ZipCode
        {
            get { return sZipCode; }
            set { sZipCode = value; }
        }

        public string City
        {
            get { return sCity; }
            set { sCity = value; }
        }

        public string DefltPost
        {
            get { return sDefltPost; }
            set { sDefltPost = value; }
        }

        public string Language
        {
            get { return sLanguage; }
            set { sLanguage = value; }
        }

        public string Category
        {
            get { return sCategory; }
            set { sCategory = value; }
        }

        public string Central
        {
            get { return sCentral; }
            set { sCentral = value; }
        }

        public string VatCode
        {
            get { return sVatCode; }
            set { sVatCode = value; }
        }

        /// <summary>
        /// Backed by sCurrency and read under the key "CURRENCY".
        /// </summary>
        public string CurrencyCode
        {
            get { return sCurrency; }
            set { sCurrency = value; }
        }

        public int LastReminderLevel
        {
            get { return iLastReminderLevel; }
            set { iLastReminderLevel = value; }
        }

        public DateTime LastReminderDate
        {
            get { return dLastReminderDate; }
            set { dLastReminderDate = value; }
        }

        public decimal TotalDebit1
        {
            get { return dTotDeb1; }
            set { dTotDeb1 = value; }
        }

        public decimal TotalCredit1
        {
            get { return dTotCre1; }
            set { dTotCre1 = value; }
        }

        public decimal TotalDebit2
        {
            get { return dTotDeb2; }
            set { dTotDeb2 = value; }
        }

        public decimal TotalCredit2
        {
            get { return dTotCre2; }
            set { dTotCre2 = value; }
        }

        public decimal TotalTempDebit1
        {
            get { return dTotTmpDeb1; }
            set { dTotTmpDeb1 = value; }
        }

        public decimal TotalTempCredit1
        {
            get { return dTotTmpCre1; }
            set { dTotTmpCre1 = value; }
        }

        public decimal TotalTempDebit2
        {
            get { return dTotTmpDeb2; }
            set { dTotTmpDeb2 = value; }
        }

        public decimal TotalTempCredit2
        {
            get { return dTotTmpCre2; }
            set { dTotTmpCre2 = value; }
        }

        public bool IsLocked
        {
            get { return bIsLocked; }
            set { bIsLocked = value; }
        }

        public string MemoType
        {
            get { return sMemoType; }
            set { sMemoType = value; }
        }

        public bool IsDoc
        {
            get { return bIsDoc; }
            set { bIsDoc = value; }
        }

        public string F28150
        {
            get { return sF28150; }
            set { sF28150 = value; }
        }
        public bool WbModified
        {
            get { return bWbModified; }
            set { bWbModified = value; }
        }

        public string Wow
        {
            get { return strWow; }
            set { strWow = value; }
        }

        public decimal DISCPRCT
        {
            get { return lDISCPRCT; }
            set { lDISCPRCT = value; }
        }

        public decimal DISCTIME
        {
            get { return lDISCTIME; }
            set { lDISCTIME = value; }
        }
        public string EMail
        {
            get { return sEMail; }
            set { sEMail = value; }
        }

        public string Reg28150
        {
            get { return sReg28150; }
            set { sReg28150 = value; }
        }

        public bool PayLocked
        {
            get { return bPayLocked; }
            set { bPayLocked = value; }
        }

        public string EReminders
        {
            get { return sEReminders; }
            set { sEReminders = value; }
        }

        public bool Status281
        {
            get { return bStatus281; }
            set { bStatus281 = value; }
        }

        public string SecName281
        {
            get { return sSecName281; }
            set { sSecName281 = value; }
        }

        public string FirstName281
        {
            get { return sFirstName281; }
            set { sFirstName281 = value; }
        }

        public string Num281
        {
            get { return sNum281; }
            set { sNum281 = value; }
        }

        public string IBANAuto
        {
            get { return sIBANAuto; }
            set { sIBANAuto = value; }
        }

        public string BICAuto
        {
            get { return sBICAuto; }
            set { sBICAuto = value; }
        }

        /// <summary>
        /// The setter stores the reference it is given, and getValue indexes whatever list is
        /// assigned at the time of the call.
        /// </summary>
        public List<string> ZON1
        {
            get { return listZON1; }
            set { listZON1 = value; }
        }

        public float DiscountPrct
        {
            get { return fDiscountPrct; }
            set { fDiscountPrct = value; }
        }

        public int DiscountTime
        {
            get { return iDiscountTime; }
            set { iDiscountTime = value; }
        }

        public bool Invisible
        {
            get { return bInvisible; }
            set { bInvisible = value; }
        }

        public bool ToApprove
        {
            get { return bToApprove; }
            set { bToApprove = value; }
        }

        public DateTime LastUpdateDate
        {
            get { return dLastUpdateDate; }
            set { dLastUpdateDate = value; }
        }

        public DateTime LastUpdateTime
        {
            get { return dLastUpdateTime; }
            set { dLastUpdateTime = value; }
        }

        /// <summary>
        /// Backed by sLastUpdateName, which is distinct from sUSERNAME. The USERNAME key in
        /// getValue reads sUSERNAME and not this value.
        /// </summary>
        public string LAstUpdateName
        {
            get { return sLastUpdateName; }
            set { sLastUpdateName = value; }
        }

        public string Intrastat
        {
            get { return sIntrastat; }
            set { sIntrastat = value; }
        }

        public string USERNAME
        {
            get { return sUSERNAME; }
            set { sUSERNAME = value; }
        }
        #endregion

        /// <summary>
        /// Returns the fields as text, or an empty string when isValue(strCondition) is false. Each
        /// case reads one field, which is then joined to the earlier ones with one space, so
        /// "NAME1+CITY" returns the name and the City. Fields that are empty, null or unknown add
        /// nothing. nFieldPos selects the element of ZON1 for the "ZON1" name.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            string[] arrSeperator = { "+", " or ", " OR " };
            // "+" and the two "or" spellings split the names alike. Whether fields are joined or
            // the first filled one is taken is decided separately, by the " or" test inside the
            // loop.
            string[] arrSplit = strFieldName.Split(arrSeperator, System.StringSplitOptions.RemoveEmptyEntries);
            string strValue = "";
            // Collects the filled values across passes. strValue holds only the current field's
            // text for one pass.
            string strJoined = "";
            // If the inherited check rejects strCondition, no field is read and the empty
            // strJoined is returned.
            if ((isValue(strCondition)))
            {
                // Names are read in the order written, and every name is read unless the " or"
                // test below ends the loop.
                for (int i = 0; i < arrSplit.Length; i++)
                {
                    // A null property assigned below makes strValue null, which counts as empty,
                    // so the next pass moves on to the following field.
                    if (!string.IsNullOrEmpty(strJoined))
                    {
                        // In "or" mode the loop stops after the first pass that produced text,
                        // returning that value. "NAME1 or NAME2" with Name1 = "Smith" gives
                        // "Smith". Because the check scans the whole name for " or", any " or"
                        // switches the entire expression to first-filled mode.
                        if ((strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1))
                        {
                            break;
                        }
                    }
                    // The reset keeps a previous field's text from being joined a second time.
                    // Without it, "NAME1+FOO" with Name1 "Smith" would reach the join with
                    // strValue still "Smith", because FOO matches no case, and return "Smith
                    // Smith". The same would happen when a case throws before assigning.
                    strValue = "";
                    // Anything thrown by a case is swallowed by the empty catch, and that field
                    // adds nothing. Examples are ToString() on a null Wow, IBANAuto or BICAuto,
                    // or Count() on a null ZON1.
                    try
                    {

                        // Keys are matched after Trim and ToUpper and must be spelt exactly as
                        // listed. Several differ from the property names: "ADRESS1", "ADRESS2",
                        // "TELNUMBER", "BNKACCNT", "LANG", "CIVNAME1", "VATCAT" and "FIRNAME281".
                        // "ADDRESS1" matches nothing and adds no text.
                        switch (arrSplit[i].ToUpper().Trim())
                        {
                            case "NUMBER":
                                strValue = Number;
                                break;
                            case "TYPE":
                                strValue = Type;
                                break;
                            case "NAME1":
                                strValue = Name1;
                                break;
                            case "NAME2":
                                strValue = Name2;
                                break;
                            case "CIVNAME1":
                                strValue = CivilityName1;
                                break;
                            case "CIVNAME2":
                                strValue = CivilityName2;
                                break;
                            case "ADRESS1":
                                strValue = Address1;
                                break;
                            case "ADRESS2":
                                strValue = Address2;
                                break;
                            case "VATCAT":
                                strValue = VatCategory;
                                break;
                            case "COUNTRY":
                                strValue = Country;
                                break;
                            case "VATNUMBER":
                                strValue = VatNumber;
                                break;
                            case "PAYCODE":
                                strValue = PayCode;
                                break;
                            case "TELNUMBER":
                                strValue = PhoneNumber;
                                break;
                            case "FAXNUMBER":
                                strValue = FaxNumber;
                                break;
                            case "BNKACCNT":
                                strValue = BankAccount;
                                break;
                            case "ZIPCODE":
                                strValue = ZipCode;
                                break;
                            case "CITY":
                                strValue = City;
                                break;
                            case "DEFLTPOST":
                                strValue = DefltPost;
                                break;
                            case "LANG":
                                strValue = Language;
                                break;
                            case "CATEGORY":
                                strValue = Category;
                                break;
                            case "CENTRAL":
                                strValue = Central;
                                break;
                            case "VATCODE":
                                strValue = VatCode;
                                break;
                            case "CURRENCY":
                                strValue = CurrencyCode;
                                break;
                            case "LASTREMLEV":
                                // Numeric, date and bool keys never give empty text, so in "or"
                                // mode no name after them is read. "LASTREMLEV or NAME1" always
                                // returns the level, for example "0".
                                strValue = LastReminderLevel.ToString();
                                break;
                            case "LASTREMDAT":
                                strValue = LastReminderDate.ToString();
                                break;
                            case "TOTDEB1":
                                // Decimal.ToString() uses the current culture, so the decimal
                                // separator depends on the machine's regional settings.
                                strValue = TotalDebit1.ToString();
                                break;
                            case "TOTDEB2":
                                strValue = TotalDebit2.ToString();
                                break;
                            case "TOTCRE1":
                                strValue = TotalCredit1.ToString();
                                break;
                            case "TOTCRE2":
                                strValue = TotalCredit2.ToString();
                                break;
                            case "TOTDEBTMP1":
                                strValue = TotalTempDebit1.ToString();
                                break;
                            case "TOTCRETMP1":
                                strValue = TotalTempCredit1.ToString();
                                break;
                            case "TOTDEBTMP2":
                                strValue = TotalTempDebit2.ToString();
                                break;
                            case "TOTCRETMP2":
                                strValue = TotalTempCredit2.ToString();
                                break;
                            case "ISLOCKED":
                                // ISLOCKED prints upper-case "TRUE" or "FALSE". The other bool
                                // keys go through bool.ToString() and print "True" or "False", so
                                // comparisons on these texts must match that case.
                                if (IsLocked) strValue = "TRUE"; else strValue = "FALSE";
                                break;
                            case "MEMOTYPE":
                                strValue = MemoType;
                                break;
                            case "ISDOC":
                                strValue = IsDoc.ToString();
                                break;
                            case "F28150":
                                strValue = F28150;
                                break;
                            case "WBMODIFIED":
                                // Reads the backing field directly, which gives the same value as
                                // the WbModified property.
                                strValue = bWbModified.ToString();
                                break;
                            case "WOW":
                                // For a non-null string, ToString() returns the same text, so the
                                // result equals reading Wow directly.
                                strValue = Wow.ToString();
                                break;
                            case "DISCPRCT":
                                strValue = DISCPRCT.ToString();
                                break;
                            case "DISCTIME":
                                strValue = DISCTIME.ToString();
                                break;
                            case "EMAIL":
                                strValue = EMail;
                                break;
                            case "REG28150":
                                strValue = Reg28150;
                                break;
                            case "PAYLOCKED":
                                strValue = PayLocked.ToString();
                                break;
                            case "TOAPPROVE":
                                strValue = ToApprove.ToString();
                                break;
                            case "EREMINDERS":
                                strValue = EReminders;
                                break;
                            case "IBANAUTO":
                                strValue = IBANAuto.ToString();
                                break;
                            case "BICAUTO":
                                strValue = BICAuto.ToString();
                                break;
                            case "STATUS281":
                                strValue = Status281.ToString();
                                break;
                            case "SECNAME281":
                                strValue = SecName281;
                                break;
                            case "FIRNAME281":
                                strValue = FirstName281;
                                break;
                            case "NUM281":
                                strValue = Num281;
                                break;
                            case "ZON1":
                                // The range check makes the default nFieldPos of -1, and any index
                                // past the end, add nothing. With three entries, nFieldPos 2
                                // returns the third entry and 3 returns nothing. Every ZON1 name
                                // in one expression uses the same index.
                                if (nFieldPos > -1 && nFieldPos < ZON1.Count())
                                {
                                    // A null entry in the list leaves strValue null, and the join
                                    // below then skips it.
                                    strValue = ZON1[nFieldPos];
                                }
                                break;
                            case "INVISIBLE":
                                strValue = Invisible.ToString();
                                break;
                            case "DATESTAMP":
                                strValue = LastUpdateDate.ToString();
                                break;
                            case "TIMESTAMP":
                                strValue = LastUpdateTime.ToString();
                                break;
                            case "USERNAME":
                                strValue = USERNAME;
                                break;
                        }

                    }
                    catch { }
                    // Null, empty or unknown results skip the join. "NAME1+NAME2+CITY" with Name1
                    // "Smith", Name2 null and City "Paris" gives "Smith Paris" with one space,
                    // where the WBCCODEVAT and WBCDBK versions would leave two.
                    if (!string.IsNullOrEmpty(strValue))
                        strJoined += (strJoined != "" ? " " : "") + strValue;
                }
            }
            // Never has a leading or trailing space, and is the empty string when no field had
            // text.
            return strJoined;
        }
    }
}
