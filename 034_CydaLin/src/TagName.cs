/*
 * Defines the tag strings that CydaLinOcr.SetInformation tests against, once as const fields
 * usable in case labels and again as read-only properties of the same name. The switch compares
 * against an upper-cased name, so each constant must stay all upper case to be matched. Only
 * VATBASE and BNKNUM are tested by prefix; every other tag needs an exact match. Changing a
 * constant's text changes which incoming names are recognized, and its property returns the new
 * text as well.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydaLin
{
    /// <summary>
    /// Tag names accepted by CydaLinOcr.SetInformation. The properties return the constants so COM
    /// clients, which cannot read const fields, can get them.
    /// </summary>
    [ComVisible(true)]
    [Guid("72e128d1-f49a-403b-b7e4-f753d1787266")]
    public class TagName : ITagName
    {
        // Label constantes 
        public const string _DOCUMENT_NAME = "DOCUMENT_NAME";
        /// <summary>
        /// The value under this tag replaces the GUID id that a new Reference generates.
        /// </summary>
        public const string _DEP_DOCUMENT_ID = "DEP_DOCUMENT_ID";
        /// <summary>
        /// The value likewise replaces the folder's generated GUID id.
        /// </summary>
        public const string _DEP_FOLDER_ID = "DEP_FOLDER_ID";
        /// <summary>
        /// Written to the folder party's endpoint, not to the third party's.
        /// </summary>
        public const string _FOLDER_VAT_NUMBER = "FOLDER_VAT_NUMBER";
        public const string _FOLDER_CODE = "FOLDER_CODE";
        public const string _FOLDER_NAME = "FOLDER_NAME";
        /// <summary>
        /// JOURNAL_CODE and JOURNAL_NAME both write to the journalType object of CydaLinOcr.
        /// </summary>
        public const string _JOURNAL_CODE = "JOURNAL_CODE";
        public const string _JOURNAL_NAME = "JOURNAL_NAME";
        /// <summary>
        /// The only exact-match tag whose extra data (endpoint and code) is read from a subclass,
        /// GenericElementThird.
        /// </summary>
        public const string _THIRD_INFORMATION = "THIRD_INFORMATION";
        public const string _VATTYPE = "VATTYPE";
        /// <summary>
        /// Unlike most tags, each VATNUM adds a party entry rather than replacing a value.
        /// </summary>
        public const string _VATNUM = "VATNUM";
        public const string _NUMBER = "NUMBER";
        /// <summary>
        /// Matched exactly, so DATE and DUEDATE remain distinct tags even though they share a
        /// prefix.
        /// </summary>
        public const string _DATE = "DATE";
        public const string _DUEDATE = "DUEDATE";
        public const string _TOTXVAT = "TOTXVAT";
        public const string _TOTVAT = "TOTVAT";
        /// <summary>
        /// Exact matching keeps TOT, TOTVAT and TOTXVAT apart; they set the tax-inclusive total,
        /// the tax amount and the tax-exclusive total respectively.
        /// </summary>
        public const string _TOT = "TOT";
        public const string _CURRENCY = "CURRENCY";
        public const string _INVOICE_TYPE = "INVOICE_TYPE";
        public const string _COMPAY = "COMPAY";
        /// <summary>
        /// DEPOSIT_NEG has its own case, and exact matching keeps it from being taken as DEPOSIT.
        /// </summary>
        public const string _DEPOSIT = "DEPOSIT";
        public const string _DEPOSIT_NEG = "DEPOSIT_NEG";
        public const string _DISCOUNT = "DISCOUNT";
        public const string _FREIGHTCOSTS = "FREIGHTCOSTS";
        /// <summary>
        /// Matched by prefix, so VATBASE1, VATBASE2 and so on each add a tax subtotal line. A
        /// GenericElementVATBase also gives the rate and VAT; a plain element only the base.
        /// </summary>
        public const string _VATBASE = "VATBASE";
        /// <summary>
        /// Matched by prefix, case-sensitively, in the default branch; each matching element adds
        /// one payee financial account.
        /// </summary>
        public const string _BNKNUM = "BNKNUM";

        /// <summary>
        /// Each property returns its constant's text; adding a tag means adding the const, a
        /// property like these, and a case or prefix test in CydaLinOcr.SetInformation.
        /// </summary>
        public string DOCUMENT_NAME
        {
            get 
            {
                return _DOCUMENT_NAME;
            }
        }

        public string DEP_DOCUMENT_ID {
            get 
            {
                return _DEP_DOCUMENT_ID;
            }
        }

        public string DEP_FOLDER_ID 
        {
            get 
            {
                return _DEP_FOLDER_ID;
            }
        }

        public string FOLDER_VAT_NUMBER
        {
            get 
            {
                return _FOLDER_VAT_NUMBER;
            }
        }

        public string FOLDER_CODE {
            get 
            {
                return _FOLDER_CODE;
            }
        } 

        public string FOLDER_NAME
        {
            get 
            {
                return _FOLDER_NAME;
            }
        }

        public string JOURNAL_CODE {
            get 
            {
                return _JOURNAL_CODE;
            }
        }

        public string JOURNAL_NAME 
        {
            get 
            {
                return _JOURNAL_NAME;
            }
        }

        public string THIRD_INFORMATION
        {
            get 
            {
                return _THIRD_INFORMATION;
            }
        }

        public string VATTYPE 
        {
            get 
            {
                return _VATTYPE;
            }
        }

        public string VATNUM 
        {
            get 
            {
                return _VATNUM;
            }
        }

        public string NUMBER
        {
            get 
            {
                return _NUMBER;
            }
        }

        public string DATE 
        {
            get 
            {
                return _DATE;
            }
        }

        public string DUEDATE 
        {
            get 
            {
                return _DUEDATE;
            }
        }

        public string TOTXVAT 
        {
            get 
            {
                return _TOTXVAT;
            }
        }

        public string TOTVAT
        {
            get 
            {
                return _TOTVAT;
            }
        }

        public string TOT
        {
            get 
            {
                return _TOT;
            }
        }

        public string CURRENCY
        {
            get 
            {
                return _CURRENCY;
            }
        }

        public string INVOICE_TYPE 
        {
            get 
            {
                return _INVOICE_TYPE;
            }
        }

        public string COMPAY 
        {
            get 
            {
                return _COMPAY;
            }
        }

        public string DEPOSIT 
        {
            get 
            {
                return _DEPOSIT;
            }
        }

        public string DEPOSIT_NEG 
        {
            get
            {
                return _DEPOSIT_NEG;
            }
        }

        public string DISCOUNT
        {
            get 
            {
                return _DISCOUNT;
            }
        }

        public string FREIGHTCOSTS 
        {
            get 
            {
                return _FREIGHTCOSTS;
            }
        }

        /// <summary>
        /// Returns the bare prefix; a COM client builds each line's name by appending its own
        /// suffix, as in VATBASE + "1".
        /// </summary>
        public string VATBASE 
        {
            get 
            {
                return _VATBASE;
            }
        }

        public string BNKNUM 
        {
            get 
            {
                return _BNKNUM;
            }
        }
    }
}
