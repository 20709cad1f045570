/*
 * Holds one record of text, date and amount fields behind get/set properties that store values
 * unchanged, and reads them by name as text. getValue splits a field expression on "+" or " or "
 * and checks the condition through isValue. It then joins the named values with spaces, or keeps
 * the first non-empty one. There are no array fields, so each name stands for exactly one value.
 */
namespace WindowsFormsApplication1
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Fields never set keep their defaults: null strings, 0 for the amounts and the rate, and
    /// DateTime.MinValue for DATE, DATE_BEG and DATESTAMP.
    /// </summary>
    internal class WBCAST : ZALRINEXObject
    {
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

        public string TYPE
        {
            get
            {
                return this.sTYPE;
            }
            set
            {
                this.sTYPE = value;
            }
        }

        public string REF
        {
            get
            {
                return this.sREF;
            }
            set
            {
                this.sREF = value;
            }
        }

        public string DBKTYPE
        {
            set
            {
                this.sDBKTYPE = value;
            }
            get
            {
                return this.sDBKTYPE;
            }
        }

        public string DBKCODE
        {
            set
            {
                this.sDBKCODE = value;
            }
            get
            {
                return this.sDBKCODE;
            }
        }

        public string DOCNUMBER
        {
            set
            {
                this.sDOCNUMBER = value;
            }
            get
            {
                return this.sDOCNUMBER;
            }
        }

        public string BOOKYEAR
        {
            set
            {
                this.sBOOKYEAR = value;
            }
            get
            {
                return this.sBOOKYEAR;
            }
        }

        public string PERIOD
        {
            set
            {
                this.sPERIOD = value;
            }
            get
            {
                return this.sPERIOD;
            }
        }

        public string ACCOUNTGL
        {
            set
            {
                this.sACCOUNTGL = value;
            }
            get
            {
                return this.sACCOUNTGL;
            }
        }

        public DateTime DATE
        {
            set
            {
                this.dateDATE = value;
            }
            get
            {
                return this.dateDATE;
            }
        }

        public DateTime DATE_BEG
        {
            get
            {
                return this.dateDATE_BEG;
            }
            set
            {
                this.dateDATE_BEG = value;
            }
        }

        public string COMMENT
        {
            set
            {
                this.sCOMMENT = value;
            }
            get
            {
                return this.sCOMMENT;
            }
        }

        public decimal AMOUNT
        {
            set
            {
                this.dAMOUNT = value;
            }
            get
            {
                return this.dAMOUNT;
            }
        }

        public decimal AMOUNTBIS
        {
            set
            {
                this.dAMOUNTBIS = value;
            }
            get
            {
                return this.dAMOUNTBIS;
            }
        }

        public decimal AMOUNTBEG
        {
            set
            {
                this.dAMOUNTBEG = value;
            }
            get
            {
                return this.dAMOUNTBEG;
            }
        }

        public decimal RATE
        {
            set
            {
                this.dRATE = value;
            }
            get
            {
                return this.dRATE;
            }
        }

        public string FREQUENCY
        {
            set
            {
                this.sFREQUENCY = value;
            }
            get
            {
                return this.sFREQUENCY;
            }
        }

        public string NUMPER
        {
            set
            {
                this.sNUMPER = value;
            }
            get
            {
                return this.sNUMPER;
            }
        }

        public DateTime DATESTAMP
        {
            set
            {
                this.dateDATESTAMP = value;
            }
            get
            {
                return this.dateDATESTAMP;
            }
        }

        public string TIMESTAMP
        {
            set
            {
                this.sTIMESTAMP = value;
            }
            get
            {
                return this.sTIMESTAMP;
            }
        }

        public string USERNAME
        {
            set
            {
                this.sUSERNAME = value;
            }
            get
            {
                return this.sUSERNAME;
            }
        }

        /// <summary>
        /// Splits the expression into names and appends each recognised property's value as text;
        /// "TYPE+DBKCODE" with "T" and "D" gives "T D". When isValue rejects the condition, it
        /// returns "" without reading any field.
        /// </summary>
        public override string getValue(string strFieldName, string strCondition, int nFieldPos = -1)
        {
            // Only " or " in all lower or all upper case, with a space on each side, splits. "REF
            // Or COMMENT" stays one piece, upper-cases to "REF OR COMMENT", matches no case and
            // gives "". Empty pieces are dropped.
            string[] separator = new string[] { "+", " or ", " OR " };
            string[] strArray = strFieldName.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            string str = "";
            // The condition is checked once, before any name is read, and always with position -1.
            if (this.isValue(strCondition, -1))
            {
                for (int i = 0; i < strArray.Length; i++)
                {
                    // The space is added before the next value is known, so an empty last value
                    // leaves a trailing space: "REF+COMMENT" with COMMENT empty gives "R ". Any "
                    // or" in the name makes the first non-empty value win, and the loop stops
                    // before adding a space. So "REF or COMMENT" gives "R" when REF is "R", and
                    // reads COMMENT only when REF is null or empty.
                    if (str != "")
                    {
                        if ((strFieldName.IndexOf(" or") != -1) || (strFieldName.IndexOf(" OR") != -1))
                        {
                            break;
                        }
                        str = str + " ";
                    }
                    // Pieces are upper-cased and trimmed, so "date_beg" matches DATE_BEG. There is
                    // no default case, so an unknown name appends nothing, though a space added
                    // before it stays.
                    switch (strArray[i].ToUpper().Trim())
                    {
                        case "TYPE":
                            // A null string appends nothing, since concatenation treats null as
                            // empty, so an " or" chain moves on to the next name.
                            str = str + this.TYPE;
                            break;

                        case "REF":
                            str = str + this.REF;
                            break;

                        case "DBKTYPE":
                            str = str + this.DBKTYPE;
                            break;

                        case "DBKCODE":
                            str = str + this.DBKCODE;
                            break;

                        case "DOCNUMBER":
                            str = str + this.DOCNUMBER;
                            break;

                        case "BOOKYEAR":
                            str = str + this.BOOKYEAR;
                            break;

                        case "PERIOD":
                            str = str + this.PERIOD;
                            break;

                        case "ACCOUNTGL":
                            str = str + this.ACCOUNTGL;
                            break;

                        case "DATE":
                            // Both dates print with ToString in the current culture; an unset date
                            // is DateTime.MinValue and still prints as a non-empty string.
                            str = str + this.DATE.ToString();
                            break;

                        case "DATE_BEG":
                            str = str + this.DATE_BEG.ToString();
                            break;

                        case "COMMENT":
                            str = str + this.COMMENT;
                            break;

                        case "AMOUNT":
                            // Decimals always print something, 0 as "0", with their scale kept. So
                            // with " or", an amount or the rate placed first wins: "AMOUNT or REF"
                            // never reads REF.
                            str = str + this.AMOUNT.ToString();
                            break;

                        case "AMOUNTBIS":
                            str = str + this.AMOUNTBIS.ToString();
                            break;

                        case "AMOUNTBEG":
                            str = str + this.AMOUNTBEG.ToString();
                            break;

                        case "RATE":
                            str = str + this.RATE.ToString();
                            break;

                        case "FREQUENCY":
                            str = str + this.FREQUENCY;
                            break;

                        case "NUMPER":
                            str = str + this.NUMPER;
                            break;

                        case "DATESTAMP":
                            str = str + this.DATESTAMP.ToString();
                            break;

                        case "TIMESTAMP":
                            str = str + this.TIMESTAMP;
                            break;

                        case "USERNAME":
                            str = str + this.USERNAME;
                            break;
                    }
                }
            }
            // The result is "" when the condition fails or no piece yields a non-empty value.
            return str;
        }
    }
}
