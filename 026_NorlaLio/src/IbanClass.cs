/*
 * Validates, formats and builds IBAN numbers. Input is cleaned of colons, dots, dashes and spaces;
 * IbanCheckValid then checks the country's length through IbanCheckValidSize and the mod-97 check
 * digits, and ExtractBankCodeFromIban cuts a country-specific bank code out of a valid number.
 * IbanWrittenFormat and IbanElectronicFormat convert between the spaced "IBAN:" form and the
 * compact form, and BbanToIban builds an IBAN from a Belgian BBAN. Failures come back as false, ""
 * or fixed message strings.
 */
using System;
using System.Linq;
using System.Text;

namespace NorlaLio
{
    public class IbanClass
    {
        /// <summary>
        /// Verify that the specific IBAN character count for the country is correct
        /// </summary>
        /// <param name="pcIbanNumber"></param>
        /// <returns></returns>
        private bool IbanCheckValidSize(string pcIbanNumber)
        {
            // The 14-character minimum is tested on the raw string, before IbanElectronicFormat
            // strips the separators.
            if (pcIbanNumber == null)
                return false;

            if (pcIbanNumber.Length <= 14)
                return false;

            String lcElectronicNumber = IbanElectronicFormat(pcIbanNumber);
            // Lengths are compared on the compact form, so "BE" passes only with exactly 16
            // characters; a prefix missing from this table, including a lowercase one, gives
            // false.
            switch (lcElectronicNumber.Substring(0 , 2))
            {
                case "AD": 
                    return (lcElectronicNumber.Length == 24);
                case "AT": 
                    return (lcElectronicNumber.Length == 20);
                case "BA": 
                    return (lcElectronicNumber.Length == 20);
                case "BE": 
                    return (lcElectronicNumber.Length == 16);
                case "DE": 
                    return (lcElectronicNumber.Length == 22);
                case "ES": 
                    return (lcElectronicNumber.Length == 24);
                case "FR": 
                    return (lcElectronicNumber.Length == 27);
                case "PL": 
                    return (lcElectronicNumber.Length == 28);
                case "BG": 
                    return (lcElectronicNumber.Length == 22);
                case "HR": 
                    return (lcElectronicNumber.Length == 21);
                case "CY": 
                    return (lcElectronicNumber.Length == 28);
                case "CZ": 
                    return (lcElectronicNumber.Length == 24);
                case "DK": 
                    return (lcElectronicNumber.Length == 18);
                case "EE": 
                    return (lcElectronicNumber.Length == 20);
                case "FO": 
                    return (lcElectronicNumber.Length == 18);
                case "FI": 
                    return (lcElectronicNumber.Length == 18);
                case "GI": 
                    return (lcElectronicNumber.Length == 23);
                case "GB": 
                    return (lcElectronicNumber.Length == 22);
                case "GR": 
                    return (lcElectronicNumber.Length == 27);
                case "GL": 
                    return (lcElectronicNumber.Length == 18);
                case "HU": 
                    return (lcElectronicNumber.Length == 28);
                case "IS": 
                    return (lcElectronicNumber.Length == 26);
                case "IE": 
                    return (lcElectronicNumber.Length == 22);
                case "IT": 
                    return (lcElectronicNumber.Length == 27);
                case "LV": 
                    return (lcElectronicNumber.Length == 21);
                case "LI": 
                    return (lcElectronicNumber.Length == 21);
                case "LT": 
                    return (lcElectronicNumber.Length == 20);
                case "LU": 
                    return (lcElectronicNumber.Length == 20);
                case "MK":
                    return (lcElectronicNumber.Length == 19);
                case "MT": 
                    return (lcElectronicNumber.Length == 31);
                case "MC": 
                    return (lcElectronicNumber.Length == 27);
                case "NL": 
                    return (lcElectronicNumber.Length == 18);
                case "NO": 
                    return (lcElectronicNumber.Length == 15);
                case "PT": 
                    return (lcElectronicNumber.Length == 25);
                case "RO": 
                    return (lcElectronicNumber.Length == 24);
                case "SM": 
                    return (lcElectronicNumber.Length == 27);
                case "CS": 
                    return (lcElectronicNumber.Length == 22);
                case "SK": 
                    return (lcElectronicNumber.Length == 24);
                case "SI": 
                    return (lcElectronicNumber.Length == 19);
                case "SE": 
                    return (lcElectronicNumber.Length == 24);
                case "CH": 
                    return (lcElectronicNumber.Length == 21);
                case "TR": 
                    return (lcElectronicNumber.Length == 26);
                case "TN": 
                    return (lcElectronicNumber.Length == 24);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the bank code of a valid IBAN, or one of two fixed message strings when the
        /// number is invalid or the country has no entry; the code is a fixed-width slice taken
        /// after the four-character country and check-digit prefix.
        /// </summary>
        public string ExtractBankCodeFromIban(string pcIbanNumber)
        {
            if (IbanCheckValid(pcIbanNumber) == false)
                return "INVALID BANK NUMBER";

            String lcElectronicNumber = IbanElectronicFormat(pcIbanNumber);
            switch (lcElectronicNumber.Substring(0, 2))
            {
                // Most countries start at offset 4, right after the prefix; IE starts at 8 and IT
                // and SM at 5. For example a DE number gives its characters 4 to 11.
                case "AD":
                    return lcElectronicNumber.Substring(4, 4);
                case "AT":
                    return lcElectronicNumber.Substring(4, 5);
                case "BA":
                    return lcElectronicNumber.Substring(4, 3);
                case "BE":
                    return lcElectronicNumber.Substring(4, 3);
                case "DE":
                    return lcElectronicNumber.Substring(4, 8);
                case "ES":
                    return lcElectronicNumber.Substring(4, 4);
                case "FR":
                    return lcElectronicNumber.Substring(4, 5);
                case "PL":
                    return lcElectronicNumber.Substring(4, 7);
                case "BG":
                    return lcElectronicNumber.Substring(4, 4);
                case "HR":
                    return lcElectronicNumber.Substring(4, 7);
                case "CY":
                    return lcElectronicNumber.Substring(4, 3);
                case "CZ":
                    return lcElectronicNumber.Substring(4, 4);
                case "DK":
                    return lcElectronicNumber.Substring(4, 4);
                case "EE":
                    return lcElectronicNumber.Substring(4, 4);
                case "FO":
                    return lcElectronicNumber.Substring(4, 4);
                case "FI":
                    return lcElectronicNumber.Substring(4, 6);
                case "GI":
                    return lcElectronicNumber.Substring(4, 4);
                case "GB":
                    return lcElectronicNumber.Substring(4, 4);
                case "GR":
                    return lcElectronicNumber.Substring(4, 7);
                case "GL":
                    return lcElectronicNumber.Substring(4, 4);
                case "HU":
                    return lcElectronicNumber.Substring(4, 7);
                case "IS":
                    return lcElectronicNumber.Substring(4, 4);
                case "IE":
                    return lcElectronicNumber.Substring(8, 6);
                case "IT":
                    return lcElectronicNumber.Substring(5, 5);
                case "LV":
                    return lcElectronicNumber.Substring(4, 4);
                case "LI":
                    return lcElectronicNumber.Substring(4, 5);
                case "LT":
                    return lcElectronicNumber.Substring(4, 5);
                case "LU":
                    return lcElectronicNumber.Substring(4, 3);
                case "MK":
                    return lcElectronicNumber.Substring(4, 3);
                case "MT":
                    return lcElectronicNumber.Substring(4, 4);
                case "MC":
                    return lcElectronicNumber.Substring(4, 5);
                case "NL":
                    return lcElectronicNumber.Substring(4, 4);
                case "NO":
                    return lcElectronicNumber.Substring(4, 4);
                case "PT":
                    return lcElectronicNumber.Substring(4, 8);
                case "RO":
                    return lcElectronicNumber.Substring(4, 4);
                case "SM":
                    return lcElectronicNumber.Substring(5, 5);
                case "CS":
                    return lcElectronicNumber.Substring(4, 3);
                case "SK":
                    return lcElectronicNumber.Substring(4, 4);
                case "SI":
                    return lcElectronicNumber.Substring(4, 5);
                case "SE":
                    return lcElectronicNumber.Substring(4, 4);
                case "CH":
                    return lcElectronicNumber.Substring(4, 5);
                case "TR":
                    return lcElectronicNumber.Substring(4, 5);
                case "TN":
                    return lcElectronicNumber.Substring(4, 4);
                default:
                    return "THE FUNCTION CAN NOT EXTRACT THE BANK NUMBER FOR THIS COUNTRY";
            }
        }

        /// <summary>
        /// Compute IBAN number validity
        /// </summary>
        /// <param name="pcIbanNumber"></param>
        /// <returns></returns>
        public bool IbanCheckValid(string pcIbanNumber)
        {
            //
            // Clean string
            //
            pcIbanNumber = pcIbanNumber.Replace(":", "");
            pcIbanNumber = pcIbanNumber.Replace(".", "");
            pcIbanNumber = pcIbanNumber.Replace("-", "");
            pcIbanNumber = pcIbanNumber.Replace(" ", "");


            //
            // Verify that the country code is valid in IBAN and the number of character as well.
            //
            if (IbanCheckValidSize(pcIbanNumber) == false)
                return false;


            //
            // Move the four initial characters to the end of the string.
            //
            string lcReArrangedIban = pcIbanNumber.Substring(4, pcIbanNumber.Length - 4) +
                                         pcIbanNumber.Substring(0, 4);


            //
            // Replace each letter in the string with two digits, 
            // thereby expanding the string, where A = 10, B = 11, ..., Z = 35
            //
            StringBuilder tmpSb = new StringBuilder();
            // The conversion assumes uppercase ASCII, since letters are measured from 'A' = 65 and
            // digits from '0' = 48; each letter adds two digits, each digit one.
            foreach (char tmpLetter in lcReArrangedIban)
            {
                int tmpCharNum = 0;
                if (Char.IsLetter(tmpLetter))
                    tmpCharNum = ((int)tmpLetter) - 65 + 10;
                else
                    tmpCharNum = ((int)tmpLetter) - 48;
                tmpSb.Append(tmpCharNum);
            }
            string lcExtendedKey = tmpSb.ToString();

            // Perform modulo operation to find remainder after dividing the (very) large number by 97
            int lnMod = int.Parse(lcExtendedKey.Substring(0, 1));
            // Folds the digits left to right, keeping only the remainder mod 97, so lnMod stays
            // below 979 and never overflows int however long the string is; e.g. "1234" gives 1,
            // 12, 123 % 97 = 26, then 264 % 97 = 70.
            for (int i = 1; i < lcExtendedKey.Length; i++)
            {
                int next_digit = int.Parse(lcExtendedKey.Substring(i, 1));
                lnMod *= 10;
                lnMod += next_digit;
                lnMod %= 97;
            }

            // A remainder of exactly 1 is the IBAN check-digit condition.
            return (lnMod == 1);
        }

        /// <summary>
        /// Builds "IBAN:" followed by the compact number in groups of four, each preceded by a
        /// space, e.g. 16 characters give "IBAN: AAAA BBBB CCCC DDDD"; only an exactly empty string
        /// returns "".
        /// </summary>
        public string IbanWrittenFormat(string pcIbanNumber)
        {
            //
            // Verify input argument are valid
            //
            if (pcIbanNumber == string.Empty)
                return "";

            string lcCountryCode = pcIbanNumber.Substring(0, 4);

            string lcReturnedFormat = "";
            lcReturnedFormat = "IBAN:";

            //
            // Clean string
            //
            pcIbanNumber = pcIbanNumber.Replace(":", "");
            pcIbanNumber = pcIbanNumber.Replace(".", "");
            pcIbanNumber = pcIbanNumber.Replace("-", "");
            pcIbanNumber = pcIbanNumber.Replace(" ", "");

            int lnSize;
            for (int i = 0; i < pcIbanNumber.Length; i += 4)
            {
                // The last group takes whatever is left, so 18 characters give four groups of 4
                // and one of 2.
                if (pcIbanNumber.Length - i < 4)
                    lnSize = pcIbanNumber.Length - i;
                else
                    lnSize = 4;
                lcReturnedFormat += " " + pcIbanNumber.Substring(i, lnSize);
            }

            return lcReturnedFormat;
        }

        /// <summary>
        /// Remove unnecessary characters such as space, dash, dot and return IBAN number in electronic format
        /// </summary>
        /// <param name="pcIbanNumber"></param>
        /// <returns></returns>
        public string IbanElectronicFormat(string pcIbanNumber)
        {
            //
            // Clean string
            //
            // Remove IBAN:
            pcIbanNumber = pcIbanNumber.Replace("IBAN:", "");

            // "IBAN:" has to be removed before the lone colons; in the other order the letters
            // "IBAN" would stay at the front.
            pcIbanNumber = pcIbanNumber.Replace(":", "");
            pcIbanNumber = pcIbanNumber.Replace(".", "");
            pcIbanNumber = pcIbanNumber.Replace("-", "");
            pcIbanNumber = pcIbanNumber.Replace(" ", "");

            return pcIbanNumber;
        }
        /// <summary>
        /// Convert a BBAN to an IBAN
        /// </summary>
        /// <param name="pcCountryCode"></param>
        /// <param name="pcBBANNumber"></param>
        /// <returns></returns>
        public string BbanToIban(string pcCountryCode, string pcBBANNumber)
        {
            //
            // Clean string
            //
            pcBBANNumber = pcBBANNumber.Replace(":", "");
            pcBBANNumber = pcBBANNumber.Replace(".", "");
            pcBBANNumber = pcBBANNumber.Replace("-", "");
            pcBBANNumber = pcBBANNumber.Replace(" ", "");


            // Only BE is handled; any other country code, and any BE number that is not 12 digits
            // after letter conversion or has a wrong check key, returns "".
            string lcIban = pcBBANNumber;
            string lcIbanReStructured;
            long lnKey;

            //
            // Compute the control key depending of the country
            //
            System.Text.StringBuilder tmpSb = new System.Text.StringBuilder();
            // Letters become two-digit numbers as in IbanCheckValid, so the length test below
            // counts converted digits.
            foreach (char tmpLetter in lcIban)
            {
                int tmpCharNum = 0;
                if (Char.IsLetter(tmpLetter))
                    tmpCharNum = ((int)tmpLetter) - 65 + 10;
                else
                    tmpCharNum = ((int)tmpLetter) - 48;
                tmpSb.Append(tmpCharNum);
            }
            lcIban = tmpSb.ToString();
            lnKey = 0;
            switch (pcCountryCode)
            {
                case "BE":
                    // Verification size
                    if (lcIban.Length != 12)
                        return "";
                    // CHeck control key
                    lnKey = long.Parse(lcIban.Substring(0, 10)) % 97;
                    // The last two digits must equal the first ten mod 97, or be 00 or 97; e.g.
                    // first ten digits 1234567890 leave 2, so a key of 02 is accepted.
                    if (lnKey != long.Parse(lcIban.Substring(10, 2)) && long.Parse(lcIban.Substring(10, 2)) != 0 && long.Parse(lcIban.Substring(10, 2)) != 97)
                        return "";
                    // Compute new key
                    lnKey = 98 - (long.Parse(lcIban + "111400") % 97);
                    // The new check digits are 98 minus the remainder of an 18-digit number, which
                    // fits in a long, so they run from 2 to 98; values below 10 are zero-padded, 5
                    // giving "05", and the cleaned BBAN, not its digit form, follows them.
                    if (lnKey < 10)
                        lcIbanReStructured = pcCountryCode + "0" + Convert.ToString(lnKey) + pcBBANNumber;
                    else
                        lcIbanReStructured = pcCountryCode + Convert.ToString(lnKey) + pcBBANNumber;
                    break;
                default:
                    return "";
            }

            return lcIbanReStructured;
        }
        public IbanClass()
        {

        }

    }
}
