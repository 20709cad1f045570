using System;

using System.Windows.Forms;		// SplitterPanel
using System.Drawing;			// ContentAlignment
using System.Xml.Serialization;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// VAT code record read by field name for the audit export. getValue appends, so a "+" list
    /// yields every named value joined by single spaces.
    /// </summary>
    class WBCCODEVAT : ZALRINEXObject 
    {
		#region "Attributes"

        private string sCODE;            // K ¦      TVA   Code de la taxe      C 010 __- ____
        private string sUSRCODE1;        // KU¦      TVA   Code personnalisé 1  C 011 __- ____
        private string sUSRCODE2;        // KU¦      TVA   Code personnalisé 2  C 011 __- ____
        private decimal dRATE;           //  U¦      TVA   Pourcentage          N 012.2 ____ ____
        private string sTREELEVEL;       // KU¦      TVA   Niveau de l'arbre    C 012 ____ ____
        private DateTime dateDATE_BEG;    // KU¦      TVA   Date de début de val N 08 ____ ____..
        private DateTime dateDATE_END;    //  U¦      TVA   Date de fin de valid N 08 ____ ____..
        private string sTREELIB1;        // KU¦      TVA   Libellé du niveau 1  C 030 __- ____
        private string sTREELIB2;        //  U¦      TVA   Libellé du niveau 2  C 030 __- ____
        private string sDESC1;           //  U¦      TVA   Libellé 1            C 040 __- ____
        private string sDESC2;           //  U¦      TVA   Libellé 2            C 040 __- ____
        private string sTAX;              //  U¦      TVA   Traitement TVA       C 001 __- ____
        private string sTYPDED;          //  U¦      TVA   Déductibilité TVA    C 001 __- ____
        private bool bTOVER;              //  U¦      TVA   Versement en cours d L 001 ____ ____..
        private string sICOM;            //  U¦      TVA   Intracom             C 001 ____ ____..
        private bool bISTAT;             //  U¦      TVA   Financial class acti L 001 ____ ____..
        private string sBASE_INV;        //  U¦      TVA   Net amount ID fact.  C 020 __- ____
        private string sTAX_INV;         //  U¦      TVA   Tax amount ID facture C 020 __- ____
        private string sBASE_CN;         //  U¦      TVA   Net CR amnt ID.      C 020 __- ____
        private string sTAX_CN;          //  U¦      TVA   Tax CR id amount     C 020 __- ____
        private string sACCINV1;         //  U¦      TVA   Account facture 1    C 020 __- ____
        private string sACCINV2;         //  U¦      TVA   Account facture 2    C 020 __- ____
        private string sACCCN1;          //  U¦      TVA   Account N.C. 1       C 020 __- ____
        private string sACCCN2;          //  U¦      TVA   Account N.C. 2       C 020 __- ____
        private string sDEFCLASS;         //  U¦      TVA   Déclaration préétabl C 015 ____ ____..
        private string sBASFORM;         // KU¦      TVA   Formulaire base      C 006 __- ____
        private string sTAXFORM;         // KU¦      TVA   Formulaire Taxe      C 006 __- ____
        private string sRESUME1;          //  U¦      TVA   Populated by        C 040 ____ ____..
        private string sRESUME2;          //  U¦      TVA   Populated by        C 040 ____ ____..
        private string sCODEND;          //  U¦      TVA   Extra field          C 015 ____ ____..
        private bool bISFIN;              //  U¦      TVA   Finished populating  L 001 ____ ____..

		#endregion

		#region "get/set"
		public string CODE {
			get { return sCODE; }
			set { sCODE = value;   }
		}
		public string USRCODE1 {
			get { return sUSRCODE1; }
			set { sUSRCODE1 = value;   }
		}
		public string USRCODE2 {
			get { return sUSRCODE2; }
			set { sUSRCODE2 = value;   }
		}
		public decimal RATE {
			get { return dRATE; }
			set { dRATE = value;   }
		}
		public string TREELEVEL {
			get { return sTREELEVEL; }
			set { sTREELEVEL = value;   }
		}
		public DateTime DATE_BEG {
			get { return dateDATE_BEG; }
			set { dateDATE_BEG = value;   }
		}
		public DateTime DATE_END {
			get { return dateDATE_END; }
			set { dateDATE_END = value;   }
		}
		public string TREELIB1 {
			get { return sTREELIB1; }
			set { sTREELIB1 = value;   }
		}
		public string TREELIB2 {
			get { return sTREELIB2; }
			set { sTREELIB2 = value;   }
		}
		public string DESC1 {
			get { return sDESC1; }
			set { sDESC1 = value;   }
		}
		public string DESC2 {
			get { return sDESC2; }
			set { sDESC2 = value;   }
		}
		public string TAX {
			get { return sTAX; }
			set { sTAX = value;   }
		}
		public string TYPDED {
			get { return sTYPDED; }
			set { sTYPDED = value;   }
		}
		public bool TOVER {
			get { return bTOVER; }
			set { bTOVER = value;   }
		}
		public string ICOM {
			get { return sICOM; }
			set { sICOM = value;   }
		}
		public bool ISTAT {
			get { return bISTAT; }
			set { bISTAT = value;   }
		}
		public string BASE_INV {
			get { return sBASE_INV; }
			set { sBASE_INV = value;   }
		}
		public string TAX_INV {
			get { return sTAX_INV; }
			set { sTAX_INV = value;   }
		}
		public string BASE_CN {
			get { return sBASE_CN; }
			set { sBASE_CN = value;   }
		}
		public string TAX_CN {
			get { return sTAX_CN; }
			set { sTAX_CN = value;   }
		}
		public string ACCINV1 {
			get { return sACCINV1; }
			set { sACCINV1 = value;   }
		}
		public string ACCINV2 {
			get { return sACCINV2; }
			set { sACCINV2 = value;   }
		}
		public string ACCCN1 {
			get { return sACCCN1; }
			set { sACCCN1 = value;   }
		}
		public string ACCCN2 {
			get { return sACCCN2; }
			set { sACCCN2 = value;   }
		}
		public string DEFCLASS {
			get { return sDEFCLASS; }
			set { sDEFCLASS = value;   }
		}
		public string BASFORM {
			get { return sBASFORM; }
			set { sBASFORM = value;   }
		}
		public string TAXFORM {
			get { return sTAXFORM; }
			set { sTAXFORM = value;   }
		}
		public string RESUME1 {
			get { return sRESUME1; }
			set { sRESUME1 = value;   }
		}
		public string RESUME2 {
			get { return sRESUME2; }
			set { sRESUME2 = value;   }
		}
		public string CODEND {
			get { return sCODEND; }
			set { sCODEND = value;   }
		}
		public bool ISFIN {
			get { return bISFIN; }
			set { bISFIN = value;   }
		}


		#endregion
		public override string getValue( string strFieldName, string strCondition, int nFieldPos = -1 ) {
			// Only these exact separators split the name, so "Or" or " or" without a following
			// space stay inside one field name. RemoveEmptyEntries drops empty pieces, e.g.
			// "CODE++RATE" gives two names.
			string [] strListOfFields = strFieldName.Split( new string [] { " or ", " OR ", "+" }, StringSplitOptions.RemoveEmptyEntries );
			string strValue = "";

			// When isValue rejects the condition, the result is "".
			if (isValue(strCondition )) {
				for (int i = 0; i < strListOfFields.Length; i++) {
					// The separator is added only once something has been collected, so empty or
					// null leading values add no space. Example: "DESC1+DESC2" with DESC1 empty
					// and DESC2 "B" gives "B".
					if (strValue != "") {
						// Any " or" or " OR" anywhere in the whole field name makes the entire
						// list first-found, even when "+" is also used. Example: "DESC1 or DESC2"
						// with DESC1 empty and DESC2 "X" gives "X". With DESC1 "A" it stops at the
						// second field and gives "A", with no trailing space.
						if (strFieldName.IndexOf(" or") != -1 || strFieldName.IndexOf(" OR") != -1)
							break;
						strValue += " ";  //  only if the result isn't empty OR if we only catch one value
					}

					string FIELD = strListOfFields[i];
					// Names match case-insensitively and ignore surrounding spaces, so "code +
					// rate" works. Unknown names add nothing and no separator.
					switch (FIELD.ToUpper().Trim()) {
						case "CODE": strValue += this.CODE; break;
						case "USRCODE1": strValue += this.USRCODE1; break;
						case "USRCODE2": strValue += this.USRCODE2; break;
						// Concatenating the decimal uses the current culture, so 21.5 may come out
						// as "21.5" or "21,5".
						case "RATE": strValue += this.RATE; break;
						case "TREELEVEL": strValue += this.TREELEVEL; break;
						// DateTime concatenation uses the current culture's date and time pattern,
						// time part included.
						case "DATE_BEG": strValue += this.DATE_BEG; break;
						case "DATE_END": strValue += this.DATE_END; break;
						case "TREELIB1": strValue += this.TREELIB1; break;
						case "TREELIB2": strValue += this.TREELIB2; break;
						case "DESC1": strValue += this.DESC1; break;
						case "DESC2": strValue += this.DESC2; break;
						case "TAX": strValue += this.TAX; break;
						case "TYPDED": strValue += this.TYPDED; break;
						// bool values come out as "True" or "False".
						case "TOVER": strValue += this.TOVER; break;
						case "ICOM": strValue += this.ICOM; break;
						case "ISTAT": strValue += this.ISTAT; break;
						case "BASE_INV": strValue += this.BASE_INV; break;
						case "TAX_INV": strValue += this.TAX_INV; break;
						case "BASE_CN": strValue += this.BASE_CN; break;
						case "TAX_CN": strValue += this.TAX_CN; break;
						case "ACCINV1": strValue += this.ACCINV1; break;
						case "ACCINV2": strValue += this.ACCINV2; break;
						case "ACCCN1": strValue += this.ACCCN1; break;
						case "ACCCN2": strValue += this.ACCCN2; break;
						case "DEFCLASS": strValue += this.DEFCLASS; break;
						case "BASFORM": strValue += this.BASFORM; break;
						case "TAXFORM": strValue += this.TAXFORM; break;
						case "RESUME1": strValue += this.RESUME1; break;
						case "RESUME2": strValue += this.RESUME2; break;
						case "CODEND": strValue += this.CODEND; break;
						case "ISFIN": strValue += this.ISFIN; break;
						default:
							break;
					}
				}
			}
			return strValue;
		}

	}
}
