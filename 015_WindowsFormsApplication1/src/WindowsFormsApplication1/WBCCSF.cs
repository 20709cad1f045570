/*
 * Holds one account record as plain fields (number, names, address, VAT data, payment terms, debit
 * and credit totals, reminder data, flags and a list of extra values) and turns chosen fields into
 * text on request. Each field is written and read through its own property, and getValue is the
 * one member that reads several of them together. getValue splits a field expression into tokens
 * and maps each upper-cased token to one field. It then either joins the non-empty values with
 * single spaces or, when the expression contains " or", keeps only the first non-empty value.
 * Values must be set through the setters before getValue is called: unset strings are null and
 * getValue drops them, while unset dates and numbers still produce text.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;		// SplitterPanel
using System.Drawing;			// ContentAlignment
using System.ComponentModel;
using System.Xml.Serialization;
using System.Linq;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Account record that answers field lookups through its getValue override of ZALRINEXObject.
    /// The tokens getValue accepts are not always the property names, for example CIVNAME1,
    /// ADRESS1, VATCAT, TELNUMBER, BNKACCNT, LANG and FIRNAME281.
    /// </summary>
    class WBCCSF : ZALRINEXObject
    {
        #region "Attributes"

        private string sNumber;  // account number
        private string sType;  // type de compte
        private string sName1;  // code impression 1
        private string sName2;  // code impression 2
        private string sCivilityName1;  // civilité 1
        private string sCivilityName2;    // civilité 2
        private string sAddress1;  // adresse 1
        private string sAddress2; //  adresse 2
       
        private string strVatCategory; //  TVA
        private string sCountry; //  pays
        private string sVatNumber;  // num TVA
        private string sPayCode;  // terme paiement
        private string sPhoneNumber;  // telephone
        private string sFaxNumber;  // fax
        private string sBankAccount; //  numero compte
        private string sZipCode; //  code postal
        private string sCity; //   ville
        private string sDefltPost; //   default post for currency
       
        private string sLanguage; // langue
        private string sCategory; // catégorie
        private string sCentral; //  nature
        private string sVatCode; // code de tva
        private string sCurrency; // devise
        /// <summary>
        /// Read by getValue under the token LASTREMLEV as the int's ToString text, so an unset
        /// level gives "0" and is appended rather than skipped.
        /// </summary>
        private int iLastReminderLevel;
        private DateTime dLastReminderDate; //  last reminder date

        /// <summary>
        /// The four totals are read by getValue as TOTDEB1, TOTCRE1, TOTDEB2 and TOTCRE2. A decimal
        /// never yields empty text, so a requested total is appended even when unset, as "0".
        /// </summary>
        private decimal dTotDeb1; 
        private decimal dTotCre1;
        private decimal dTotDeb2;
        private decimal dTotCre2;

        /// <summary>
        /// Read by getValue as TOTDEBTMP1, TOTCRETMP1, TOTDEBTMP2 and TOTCRETMP2, producing the
        /// same culture-dependent decimal text as the totals above.
        /// </summary>
        private decimal dTotTmpDeb1;
        private decimal dTotTmpCre1;
        private decimal dTotTmpDeb2;
        private decimal dTotTmpCre2;
        
        private bool bIsLocked; //  verrouillé ou pas
        private string sMemoType; // compte de type fax ou mail?
        private bool bIsDoc; //  assigné au document?
        
        private string sF28150; // formulaire fiscale 281.50
        private bool bWbModified; // flag pour débenter le double integration

        private string strWow; //  for WoW
        /// <summary>
        /// The DISCPRCT and DISCTIME tokens in getValue read these two decimals, not the float and
        /// int discount fields further down.
        /// </summary>
        private decimal lDISCPRCT;  //  active remise
        private decimal lDISCTIME;  //  Période de la remise en mois
        private string  sEMail;  //  E-mail
        private string sReg28150;  //  Régimen Fiscal exigé par l'administration Espagnole
        private bool  bPayLocked;  //  Attribut représentant le vérrou des conditions de paiement
        private string  sEReminders;  //  Communication electronique des Rappels de paiement pour les comptes de contrepartie
        private bool bStatus281;  //  État fiscale pour la déclaration 281
        private string  sSecName281;  //  Nom de famille de la contrepartie en cours d'exploitation pour le document fiscal 281
        private string  sFirstName281;  //  Prénom de la contrepartie en cours d'exploitation pour le document fiscal 281
        private string  sNum281;  //  NID/CIF de la contrepartie en cours d'exploitation pour le document fiscal 281
        private string sIBANAuto;  //  IBAN généré selon le format du numéro du compte bancaire
        private string sBICAuto;  //  BIC généré selon le format du numéro du compte bancaire
        /// <summary>
        /// Read by getValue only through the ZON1 token together with a position argument. Nothing
        /// in this class creates the list, so it stays null until the ZON1 setter assigns one.
        /// </summary>
        private List<string> listZON1;
        private float fDiscountPrct;
        private int iDiscountTime;
        private bool bInvisible;
        private bool bToApprove;
        /// <summary>
        /// The DATESTAMP and TIMESTAMP tokens in getValue read these two fields. Both are full
        /// DateTime values, so each token returns date and time in the current culture's default
        /// format.
        /// </summary>
        private DateTime dLastUpdateDate;
        private DateTime dLastUpdateTime;
        private string sLastUpdateName;
        private string sIntrastat;
        private string sUSERNAME;

        #endregion

        #region "get/set"

        public string Number {
            get { return sNumber; }
            set { sNumber = value; }
        }
        public string Type {
            get { return sType; }
            set { sType = value; }
        }
        public string Name1 {
            get { return sName1; }
            set { sName1 = value; }
        }
        public string Name2 {
            get { return sName2; }
            set { sName2 = value; }
        }
        public string CivilityName1 {
            get { return sCivilityName1; }
            set { sCivilityName1 = value; }
        }
        public string CivilityName2 {
            get { return sCivilityName2; }
            set { sCivilityName2 = value; }
        }
        public string Address1 {
            get { return sAddress1; }
            set { sAddress1 = value; }
        }
        public string Address2 {
            get { return sAddress2; }
            set { sAddress2 = value; }
        }
        public string VatCategory {
            get { return strVatCategory; }
            set { strVatCategory = value; }
        }
        public string Country {
            get { return sCountry; }
            set { sCountry = value; }
        }
        public string VatNumber {
            get { return sVatNumber; }
            set { sVatNumber = value; }
        }
        public string PayCode {
            get { return sPayCode; }
            set { sPayCode = value; }
        }
        public string PhoneNumber {
            get { return sPhoneNumber; }
            set { sPhoneNumber = value; }
        }
        public string FaxNumber {
            get { return sFaxNumber; }
            set { sFaxNumber = value; }
        }
        public string BankAccount {
            get { return sBankAccount; }
            set { sBankAccount = value; }
        }
        public string ZipCode {
            get { return sZipCode; }
            set { sZipCode = value; }
        }
        public string City {
            get { return sCity; }
            set { sCity = value; }
        }
        public string DefltPost {
            get { return sDefltPost; }
            set { sDefltPost = value; }
        }

        public string Language {
            get { return sLanguage; }
            set { sLanguage = value; }
        }
        public string Category {
            get { return sCategory; }
            set { sCategory = value; }
        }
        public string Central {
            get { return sCentral; }
            set { sCentral = value; }
        }
        public string VatCode {
            get { return sVatCode; }
            set { sVatCode = value; }
        }
        /// <summary>
        /// Backs sCurrency; getValue reads it under the token CURRENCY, not CURRENCYCODE.
        /// </summary>
        public string CurrencyCode {
            get { return sCurrency; }
            set { sCurrency = value; }
        }
        public int LastReminderLevel {
            get { return iLastReminderLevel; }
            set { iLastReminderLevel = value; }
        }
        public DateTime LastReminderDate {
            get { return dLastReminderDate; }
            set { dLastReminderDate = value; }
        }

        public decimal TotalDebit1 {
            get { return dTotDeb1; }
            set { dTotDeb1 = value; }
        }
        public decimal TotalCredit1 {
            get { return dTotCre1; }
            set { dTotCre1 = value; }
        }
        public decimal TotalDebit2 {
            get { return dTotDeb2; }
            set { dTotDeb2 = value; }
        }
        public decimal TotalCredit2 {
            get { return dTotCre2; }
            set { dTotCre2 = value; }
        }

        public decimal TotalTempDebit1 {
            get { return dTotTmpDeb1; }
            set { dTotTmpDeb1 = value; }
        }
        public decimal TotalTempCredit1 {
            get { return dTotTmpCre1; }
            set { dTotTmpCre1 = value; }
        }
        public decimal TotalTempDebit2 {
            get { return dTotTmpDeb2; }
            set { dTotTmpDeb2 = value; }
        }
        public decimal TotalTempCredit2 {
            get { return dTotTmpCre2; }
            set { dTotTmpCre2 = value; }
        }
        
        
        public bool IsLocked {
            get { return bIsLocked; }
            set { bIsLocked = value; }
        }
        public string MemoType {
            get { return sMemoType; }
            set { sMemoType = value; }
        }
        public bool IsDoc {
            get { return bIsDoc; }
            set { bIsDoc = value; }
        }

        public string F28150 {
            get { return sF28150; }
            set { sF28150 = value; }
        }
        public bool WbModified {
            get { return bWbModified; }
            set { bWbModified = value; }
        }

        public string Wow {
            get { return strWow; }
            set { strWow = value; }
        }
        public decimal DISCPRCT {
            get { return lDISCPRCT; }
            set { lDISCPRCT = value; }
        }
        public decimal DISCTIME {
            get { return lDISCTIME; }
            set { lDISCTIME = value; }
        }
        public string EMail {
            get { return sEMail; }
            set { sEMail = value; }
        }
        public string Reg28150{
            get { return sReg28150; }
            set { sReg28150 = value; }
        }
        public bool PayLocked {
            get { return bPayLocked; }
            set { bPayLocked = value; }
        }
        public string EReminders {
            get { return sEReminders; }
            set { sEReminders = value; }
        }
        public bool Status281 {
            get { return bStatus281; }
            set { bStatus281 = value; }
        }
        public string SecName281 {
            get { return sSecName281; }
            set { sSecName281 = value; }
        }
        public string FirstName281 {
            get { return sFirstName281; }
            set { sFirstName281 = value; }
        }
        public string Num281 {
            get { return sNum281; }
            set { sNum281 = value; }
        }
        public string IBANAuto {
            get { return sIBANAuto; }
            set { sIBANAuto = value; }
        }
        public string BICAuto {
            get { return sBICAuto; }
            set { sBICAuto = value; }
        }

        /// <summary>
        /// The setter stores the caller's list reference, so later changes the caller makes to that
        /// list are seen by getValue.
        /// </summary>
        public List<string> ZON1 {
            get { return listZON1;}
            set { listZON1 = value; }
        }
        public float DiscountPrct{
            get{return fDiscountPrct;}
            set{fDiscountPrct = value;}
        }
        public int DiscountTime {
            get {return iDiscountTime;}
            set {iDiscountTime = value;}
        }
        public bool Invisible {
            get { return bInvisible;}
            set { bInvisible = value;}
        }
        public bool ToApprove {
            get { return bToApprove;}
            set { bToApprove = value;}
        }
        public DateTime LastUpdateDate{
            get { return dLastUpdateDate;}
            set { dLastUpdateDate = value;}
        }
        public DateTime LastUpdateTime {
            get { return dLastUpdateTime;}
            set { dLastUpdateTime = value;}
        }
        public string LAstUpdateName {
            get { return sLastUpdateName;}
            set { sLastUpdateName = value;}
        }
        public string Intrastat {
            get { return sIntrastat;}
            set { sIntrastat = value;}
        }
        public string USERNAME{
            get { return sUSERNAME; }
            set { sUSERNAME = value; }
        }

        #endregion

        /// <summary>
        /// Builds the text for a field expression such as "NAME1+CITY" or "EMAIL or TELNUMBER";
        /// nFieldPos is used only by the ZON1 token. Example: with Name1 "A" and City "B",
        /// "NAME1+CITY" gives "A B". With Name1 empty, the same expression gives "B" with no
        /// leading space, because empty values are skipped before joining.
        /// </summary>
        public override string getValue( string strFieldName, string strCondition, int nFieldPos = -1) {
            // Splitting is case-sensitive: only " or ", " OR " and "+" separate tokens, and empty
            // pieces such as the one in "NAME1++CITY" are dropped. "NAME1 Or NAME2" is not split
            // and, once upper-cased, matches no case. A null strFieldName throws here, outside the
            // try block below.
            string [] strListOfFields = strFieldName.Split( new string [] { " or ",  " OR ", "+" }, StringSplitOptions.RemoveEmptyEntries );
            string strValue = "";
            string strJoined = "";
            // When the inherited isValue check on strCondition is false, no field is read and the
            // method returns the empty string.
            if (isValue(strCondition )) {  
                for ( int i=0; i< strListOfFields.Length; i++ ) {
                    if (strJoined != "") {
                        // An " or" or " OR" anywhere in the name ends the loop at the first field
                        // after one that produced a non-empty value.
                        if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1 )
                            break;
                    }
                    // Reset for every token, so a token that matches no case, or whose case
                    // throws, contributes nothing instead of repeating the previous token's value.
                    strValue = "";
                    // Any exception from a case is swallowed, and that field adds nothing to the
                    // result. This includes ToString on a null Wow, IBANAuto or
                    // BICAuto, or Count on a null ZON1.
                    try
                    { //in case of sFIELD enter a field doesn't exist
                    // Tokens are trimmed and upper-cased before matching, so " city" and "City"
                    // both select City. An unknown token falls to the default case and adds
                    // nothing.
                    string FIELD = strListOfFields[i];	switch( FIELD.ToUpper().Trim() ) {
                        
                        case "NUMBER":
                            strValue = this.Number;
                            break;
                        case "TYPE":
                            strValue = this.Type;
                            break;
                        case "NAME1":                                       
                            strValue = this.Name1;
                            break;
                        case "NAME2":     
                            strValue = this.Name2;
                            break;
                        // CIVNAME1 and CIVNAME2 select the civility properties, and ADRESS1 and
                        // ADRESS2 below select the address properties; the property names
                        // themselves are not accepted as tokens.
                        case "CIVNAME1":
                            strValue = this.CivilityName1;
                            break;
                        case "CIVNAME2":
                            strValue = this.CivilityName2;
                            break;
                        case "ADRESS1":
                            strValue = this.Address1;
                            break;
                        case "ADRESS2":
                            strValue = this.Address2;
                            break;
                        case "COUNTRY":                           
                            strValue = this.Country;
                            break;
                        case "VATNUMBER":
                            strValue = this.VatNumber;
                            break;
                        case "VATCAT":                        
                            strValue = this.VatCategory;
                            break;
                        case "VATCODE":                      
                            strValue = this.VatCode;
                            break;
                        case "PAYCODE":                      
                            strValue = this.PayCode;
                            break;
                        case "TELNUMBER":
                            strValue = this.PhoneNumber;
                            break;
                        case "FAXNUMBER":
                            strValue = this.FaxNumber;
                            break;
                        case "BNKACCNT":
                            strValue = this.BankAccount;
                            break;
                        case "ZIPCODE":
                            strValue = this.ZipCode;
                            break;
                        case "CITY":                           
                            strValue = this.City;
                            break;
                        case "DEFLTPOST":                      
                            strValue = this.DefltPost;
                            break;
                        case "LANG":
                            strValue = this.Language;
                            break;
                        case "CATEGORY":                       
                            strValue = this.Category;
                            break;
                        case "CENTRAL":                        
                            strValue = this.Central;
                            break;
                        case "CURRENCY":
                            strValue = this.CurrencyCode;
                            break;
                        case "LASTREMLEV":                       
                            strValue = this.LastReminderLevel.ToString();
                            break;
                        case "LASTREMDAT":                        
                            // An unset date holds DateTime.MinValue, whose text is not empty, so
                            // it is appended like any set date.
                            strValue = this.LastReminderDate.ToString();
                            break;
                        case "TOTDEB1":                       
                            // decimal.ToString uses the current culture, so a total of 1234.5
                            // becomes "1234.5" or "1234,5" depending on the thread's culture.
                            strValue = this.TotalDebit1.ToString();
                            break;
                        case "TOTCRE1":                       
                            strValue = this.TotalCredit1.ToString();
                            break;
                        case "TOTDEB2":                       
                            strValue = this.TotalDebit2.ToString();
                            break;
                        case "TOTCRE2":                       
                            strValue = this.TotalCredit2.ToString();
                            break;
                        case "TOTDEBTMP1":                       
                            strValue = this.TotalTempDebit1.ToString();
                            break;
                        case "TOTCRETMP1":                       
                            strValue = this.TotalTempCredit1.ToString();
                            break;
                        case "TOTDEBTMP2":                       
                            strValue = this.TotalTempDebit2.ToString();
                            break;
                        case "TOTCRETMP2":                       
                            strValue = this.TotalTempCredit2.ToString();
                            break;
                        case "ISLOCKED":

                            // ISLOCKED gives upper-case "TRUE" or "FALSE". The other bool tokens,
                            // such as ISDOC, PAYLOCKED and STATUS281, use bool.ToString and give
                            // "True" or "False", so callers comparing the text must match that
                            // casing.
                            if(this.IsLocked)
                                strValue="TRUE";
                            else
                                strValue="FALSE";
                            break;
                        case "MEMOTYPE":                       
                            strValue = this.MemoType;
                            break;
                        case "ISDOC":
                            strValue = this.IsDoc.ToString();
                            break;
                        case "F28150":                      
                            strValue = this.F28150;
                            break;                            
                        case "WBMODIFIED":                      
                            strValue = this.WbModified.ToString();
                            break;
                        case "WOW":
                            strValue = this.Wow.ToString();
                            break;
                        case "DISCPRCT":
                            strValue = this.DISCPRCT.ToString();
                            break;
                        case "DISCTIME":
                            strValue = this.DISCTIME.ToString();
                            break;
                        case "EMAIL":                      
                            strValue = this.EMail;
                            break;
                        case "REG28150":                      
                            strValue = this.Reg28150;
                            break;
                        case "PAYLOCKED":                      
                            strValue = this.PayLocked.ToString();
                            break;
                        case "EREMINDERS":                      
                            strValue = this.EReminders;
                            break;
                        case "STATUS281":                      
                            strValue = this.Status281.ToString();
                            break;
                        case "SECNAME281":                      
                            strValue = this.SecName281;
                            break;
                        case "FIRNAME281":                      
                            strValue = this.FirstName281;
                            break;
                        case "NUM281":                      
                            strValue = this.Num281;
                            break;
                        case "IBANAUTO":                      
                            strValue = this.IBANAuto.ToString();
                            break;
                        case "BICAUTO":                      
                            strValue = this.BICAuto.ToString();
                            break;
                        case "ZON1":   
                            // Only a position from 0 to Count - 1 reads an element. The default
                            // nFieldPos of -1, or any position past the end, leaves strValue empty
                            // so nothing is added. Example: with three elements, nFieldPos 2
                            // returns the third and 3 returns nothing. In "NAME1+ZON1" the
                            // position matters only to the ZON1 token.
                            if( ( nFieldPos > -1 ) && ( nFieldPos < ZON1.Count() ) )                                                     
                                strValue = this.ZON1[nFieldPos];                                
                            break;
                        case "TOAPPROVE":                        
                            strValue = this.ToApprove.ToString();
                            break;
                        case "INVISIBLE":              
                            strValue = this.Invisible.ToString();
                            break;
                        case "DATESTAMP":
                            strValue = this.LastUpdateDate.ToString();
                            break;
                        case "TIMESTAMP":
                            strValue = this.LastUpdateTime.ToString();
                            break;
                        case "USERNAME":
                            strValue = this.USERNAME;
                            break;
                        default:
                            break;
                    }
                    }
                    catch{}
                    // A null or empty value is never added, so strJoined stays empty until some
                    // field yields text. This is also why the " or" check above waits for the
                    // first non-empty value rather than stopping after the first token.
                    if (!string.IsNullOrEmpty(strValue))
                        strJoined += ( strJoined != "" ? " " : "" ) + strValue;  // values are separated by one space
                }
            }
            // Returns the joined text, or the empty string when the condition check fails, no
            // token matches, or every matched field is null or empty.
            return strJoined;
        }

    }
}
