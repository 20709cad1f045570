using System;

using System.Windows.Forms;		// SplitterPanel
using System.Drawing;			// ContentAlignment
using System.ComponentModel;
using System.Xml.Serialization;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Journal record. getValue behaves like the VAT code class: "+" appends values joined by
    /// spaces, while " or" returns the first non-empty value alone.
    /// </summary>
    class WBCDBK : ZALRINEXObject
    {
        #region "Attributes"

        private string sDBKID;           //**      HRF DBK í   Identifier         C(005) ch'`NNN             
        private string sDBKDESC;         //       HRF DBK í   Description        C(040) ((o1)-                  
        private string sDBKTYPE;         //      HRF DBK í    Type               C(004) XXXX-                   
        private string sDBKTYPE2;        //      HRF DBK í   SubType            C(020) '-                      
        private string sDBKEXT;          //       HRF DBK í   Extra data         C(012) '                       
        private string sDBKOPT;          //       HRF DBK í   Options            C(012) '                       
        private string sDBKBEGEXP;       //      HRF DBK í  Begin _ exped      C(008) JJJY-'-                  
        private string sDBKENDEXP;       //       HRF DBK í   End _ expedl      C(008) JJ YA'-                  
        private bool bDBKLOCKED;         //      HRF DBK í    Verrouillage      L(001) ' ow                       
        #endregion
        #region "get/set"

        public string DBKID{
            get { return sDBKID; }
            set { sDBKID = value; }
        }
        public string DBKDESC{
            get { return sDBKDESC; }
            set { sDBKDESC = value; }
        }
        public string DBKTYPE{
            get { return sDBKTYPE; }
            set { sDBKTYPE = value; }
        }
        public string DBKTYPE2{
            get { return sDBKTYPE2; }
            set { sDBKTYPE2 = value; }
        }
        public string DBKEXT{
            get { return sDBKEXT; }
            set { sDBKEXT = value; }
        }
        public string DBKOPT{
            get { return sDBKOPT; }
            set { sDBKOPT = value; }
        }
        public string DBKBEGEXP{
            get { return sDBKBEGEXP; }
            set { sDBKBEGEXP = value; }
        }
        public string DBKENDEXP{
            get { return sDBKENDEXP; }
            set { sDBKENDEXP = value; }
        }
        public bool DBKLOCKED{
            get { return bDBKLOCKED; }
            set { bDBKLOCKED = value; }
        }
        #endregion


		public override string getValue( string strFieldName, string strCondition, int nFieldPos = -1 ) {
			string [] strListOfFields = strFieldName.Split( new string [] { " or ",  " OR ", "+" }, StringSplitOptions.RemoveEmptyEntries );
			string strValue = "";
			if (isValue(strCondition )) {
				for (int i = 0; i < strListOfFields.Length; i++) {
					if (strValue != "") {
						// The " or" test runs on the whole field name, so a single " or" makes
						// every separator act as first-found.
						if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1)
							break;
						strValue += " ";  //  only if the result isn't empty OR if we only catch one value
					}

					string FIELD = strListOfFields[i];
					// Names match case-insensitively after trimming. Unknown names contribute
					// nothing.
					switch (FIELD.ToUpper().Trim()) {
						case "DBKID":
							strValue += this.DBKID;
							break;
						case "DBKDESC":
							strValue += this.DBKDESC;
							break;
						case "DBKTYPE":
							strValue += this.DBKTYPE; break;
						case "DBKTYPE2":
							strValue += this.DBKTYPE2; break;
						case "DBKEXT":
							strValue += this.DBKEXT; break;
						case "DBKOPT":
							strValue += this.DBKOPT; break;
						// Begin and end are stored as strings and returned as stored, with no date
						// formatting applied.
						case "DBKBEGEXP":
							strValue += this.DBKBEGEXP; break;
						case "DBKENDEXP":
							strValue += this.DBKENDEXP; break;
						case "DBKLOCKED":
							// bool concatenation gives "True" or "False".
							strValue += this.DBKLOCKED; break;
						default:
							break;
					}
				}
			}
			return strValue;
		}

    }
}
