/*
 * Describes one conflict code for a workbook. The caller pushes in the code text, the message
 * language and the database connection. The object then reports which resolutions the code allows,
 * gives its description, and records a chosen resolution. SetResolution checks the chosen value
 * against a per-code list of digits, keeps it in memory, and writes it into the matching CONFLICTS
 * rows that have no ACTION yet. Description maps the code to a message number, and Msgt turns that
 * number into English, Dutch or French text according to WbLanguage. AllowableActions returns the
 * same per-code choices as names.
 */
using System;
using SolnoMex.Enumerations;
using System.Runtime.InteropServices;

namespace SolnoMex.Classes.Inner_Object
{
    [Guid("87363ea1-ca44-4b1d-aaff-a792225a756f")] 
    [ComVisible(true)]
    public class ErrorCode :IErrorCode
    {
        /// <summary>
        /// Language letter read by Msgt: "N" gives Dutch, "E" gives English, and any other value,
        /// including this "FR" default, gives French.
        /// </summary>
        private string m_WbLanguage = "FR";
        public string WbLanguage
        {
            get
            {
                return m_WbLanguage;
            }
            set
            {
                m_WbLanguage = value;
            }
        }

        /// <summary>
        /// Set only through the write-only CurrentErrorCode; SetResolution, Description and
        /// AllowableActions all switch on it.
        /// </summary>
        private string pCurrentErrorCode = "";

        /// <summary>
        /// Write-only; ErrorCodes.Item assigns it each time it hands out this object.
        /// </summary>
        public string CurrentErrorCode
        {
            set
            {
                pCurrentErrorCode = value;
            }
        }

        /// <summary>
        /// Resolution held in memory. It stays wbToResolve until SetResolution accepts a value, and
        /// GetResolution returns it as an int.
        /// </summary>
        TypeSolution m_nTypeSolution = TypeSolution.wbToResolve;

        SolnoMex.Tools.DBClass_ADS m_CurrentDB = null;

        internal SolnoMex.Tools.DBClass_ADS CurrentDB
        {
            get
            {
                return m_CurrentDB;
            }
            set
            {
                m_CurrentDB = value;
            }
        }

        /// <summary>
        /// Write-only: assigning a resolution validates it and records it, and GetResolution is the
        /// way to read it back.
        /// </summary>
        public TypeSolution SetResolution
        {
            set
            {
                string MessSolu;

                // Each string lists the digits accepted for the code and mirrors AllowableActions
                // position for position: digit n stands for TabAllowableActions[n], so "2,4" pairs
                // with wbReplace,wbIgnore. The two tables have to be changed together. This switch
                // uses the code untrimmed.
                switch (pCurrentErrorCode)
                {
                    case "ACC_MISS":  MessSolu = "3"; break;
                    case "DBK_TYP":  MessSolu = "3"; break;
                    case "NOT_FILL": MessSolu = "3"; break;
                    case "ACN_MIS":  MessSolu = "3"; break;           
                    case "MEM_DIFF": MessSolu = "2,4"; break;
                    case "ACC_MOD":  MessSolu = "2,4"; break;                  
                    case "ANF_MOD":  MessSolu = "2,4"; break;
                    case "DOC_NUM": MessSolu = "2,4,6"; break;
                    case "DOC_ANA": MessSolu = "2,4,6"; break;
                    case "SEQ_RUPT": MessSolu = "1"; break;
                    case "OUT_DAT": MessSolu = "1"; break;
                    case "PER_CLO": MessSolu = "1"; break;
                    case "ZON_GLA": MessSolu = "1"; break;
                    case "ANA_BAL": MessSolu = "1"; break;
                    // OUT_BKY, like the other codes listed with "1", accepts only the choice shown
                    // as wbAccept.
                    case "OUT_BKY": MessSolu = "1"; break;           
                    case "TAB_MOD": MessSolu = "2"; break;
                    case "CUR_ERR": MessSolu = "2"; break;
                    case "DOC_SIM": MessSolu = "2,5"; break;
                    case "SAM_FIL": MessSolu = "7"; break;
                    case "FILE_REV": MessSolu = "7"; break;
                    case "LANG_ERR": MessSolu = "7"; break;
                    case "VAT_LOCK": MessSolu = "1"; break;
                    case "GLAN_INC": MessSolu = "4"; break;
                    // Codes not listed here get an empty list, so no resolution is ever accepted
                    // for them.
                    default: MessSolu = ""; break;

                }
                // Substring test on the enum's integer written as text. For code DOC_NUM and a
                // value whose integer is 4, "4" is found in "2,4,6", so the value is accepted.
                // With 3, nothing is found, and the setter returns without logging and leaves the
                // previous resolution in place.
                if (MessSolu.IndexOf(Convert.ToInt32(value).ToString()) == -1)
                {
                    return;
                }
                // The in-memory resolution is updated before the database check, so GetResolution
                // reflects it even when no database object is set and the table update is skipped.
                m_nTypeSolution = value;
                if (m_CurrentDB == null)
                {
                    ObdalinObject64.Log.Error = ("No database Object");
                    return;
                }
                // Rows are written only when IsAlias reports true for CONFLICTS; otherwise the
                // setter ends quietly with only the in-memory value changed.
                if (m_CurrentDB .IsAlias ("CONFLICTS"))
                {
                    // Builds the WCOUNT query on CONFLICTS and makes it the active selection; the
                    // loop below then walks it from the first record.
                    m_CurrentDB .AddQuery ("CONFLICTS", "WCOUNT", "CONFLTAB", "", 0, "1", "1", "NO COMMENT");
                    m_CurrentDB.ActivateQuery("WCOUNT");
                    m_CurrentDB.MoveTop();
                    // SelectionEof is checked before each record, so an empty selection leaves the
                    // table untouched.
                    while (!m_CurrentDB.SelectionEof())
                    {
                        // A row is updated only if its trimmed CODE equals the trimmed current
                        // code and its ACTION is empty or whitespace. A resolution already written
                        // to the table is therefore never replaced by a later call, although
                        // m_nTypeSolution is.
                        if (m_CurrentDB.GetFieldValue("CODE").ToString().Trim() == pCurrentErrorCode.Trim () && string.IsNullOrWhiteSpace (m_CurrentDB.GetFieldValue ("ACTION").ToString()))
                        {
                            // The resolution is stored as its digit, the form Warning.GetResolution
                            // reads back. The result of PutFieldValue is ignored, so a failed
                            // write goes unreported.
                            bool Dummy = m_CurrentDB.PutFieldValue("ACTION", ((int)value).ToString()) ;
                        }
                        // MoveNext runs for every record, matched or not, so the loop ends only
                        // when SelectionEof turns true.
                        m_CurrentDB.MoveNext();
                    }
                }             
                
            }
        }

        /// <summary>
        /// Before any SetResolution call is accepted, this returns the integer of wbToResolve.
        /// </summary>
        public int GetResolution()
        {
            return Convert.ToInt32(m_nTypeSolution);
        }



 
        /// <summary>
        /// Maps the trimmed code to a message number for Msgt. Unknown codes give an empty string.
        /// A code such as ACC_FLD has a description here but no allowable actions and no accepted
        /// resolutions.
        /// </summary>
        public string Description
        {
            get
            {
                string m_Msgt = "";
                // Trimmed here, so a code with trailing spaces still gets its text, while
                // SetResolution and AllowableActions, which compare it untrimmed, treat it as
                // unknown.
                switch (pCurrentErrorCode.Trim())
                {
                    case "ACC_FLD":
                        m_Msgt = Msgt(300);
                        break;
                    case "ACC_MISS":
                        m_Msgt = Msgt(290);
                        break;
                    case "DBK_MISS":
                        m_Msgt = Msgt(280);
                        break;
                    case "SEQ_RUPT":
                        m_Msgt = Msgt(270);
                        break;
                    case "DOC_NUM":
                        m_Msgt = Msgt(260);
                        break;
                    case "DOC_BAL":
                        m_Msgt = Msgt(250);
                        break;
                    case "ACC_MOD":
                        m_Msgt = Msgt(240);
                        break;
                    case "DOC_EXI":
                        m_Msgt = Msgt(230);
                        break;
                    case "TAB_MOD":
                        m_Msgt = Msgt(220);
                        break;
                    case "DBK_TYP":
                        m_Msgt = Msgt(210);
                        break;
                    case "MEM_DIFF":
                        m_Msgt = Msgt(200);
                        break;
                    // DOC_SIM returns empty text here even though it does have allowable actions,
                    // wbReplace and wbDontCopy.
                    case "DOC_SIM":
                        m_Msgt = "";
                        break;
                    case "SAM_FIL":
                        m_Msgt = Msgt(190);
                        break;
                    case "NOT_FILL":
                        m_Msgt = Msgt(180);
                        break;
                    case "MAT_ERR":
                        m_Msgt = Msgt(170);
                        break;
                    case "VAT_NUM":
                        m_Msgt = Msgt(160);
                        break;
                    case "LEN_ACCO":
                        m_Msgt = Msgt(150);
                        break;
                    case "CUR_ERR":
                        m_Msgt = Msgt(140);
                        break;
                    case "CAR_SPA":
                        m_Msgt = Msgt(130);
                        break;
                    case "OUT_DAT":
                        m_Msgt = Msgt(120);
                        break;
                    case "OUT_BKY":                        
                        m_Msgt = Msgt(540);
                        break;
                    case "DBK_TYP2":
                        m_Msgt = Msgt(110);
                        break;
                    case "CAR_ERR":
                        m_Msgt = Msgt(100);
                        break;
                    case "DBK_ERR":
                        m_Msgt = Msgt(90);
                        break;
                    case "YEAR_ERR":
                        m_Msgt = Msgt(80);
                        break;
                    case "TYP_ERR":
                        m_Msgt = Msgt(70);
                        break;
                    case "CID_ERR":
                        m_Msgt = Msgt(60);
                        break;
                    case "NAM_ERR":
                        m_Msgt = Msgt(50);
                        break;
                    case "BKC_ERR":
                        m_Msgt = Msgt(40);
                        break;
                    case "VAT_ERR":
                        m_Msgt = Msgt(30);
                        break;
                    case "VAT_BAL":
                        m_Msgt = Msgt(20);
                        break;
                    case "PER_CLO":
                        m_Msgt = Msgt(10);
                        break;
                    case "LANG_ERR":
                        m_Msgt = Msgt(310);
                        break;
                    case "FILE_REV":
                        m_Msgt = Msgt(320);
                        break;
                    case "ANT_ZON":
                        m_Msgt = Msgt(330);
                        break;
                    case "ZON_MIS":
                        m_Msgt = Msgt(340);
                        break;
                    case "OPE_MIS":
                        m_Msgt = Msgt(350);
                        break;
                    case "ACN_MIS":
                        m_Msgt = Msgt(360);
                        break;
                    case "DBK_ANT":
                        m_Msgt = Msgt(370);
                        break;
                    // DBK_EMP maps to 380, whose text is empty in every language, so its
                    // description is always empty.
                    case "DBK_EMP":
                        m_Msgt = Msgt(380);
                        break;
                    case "DBT_ANT":
                        m_Msgt = Msgt(390);
                        break;
                    case "ANT_ST1":
                        m_Msgt = Msgt(400);
                        break;
                    case "ANT_ST2":
                        m_Msgt = Msgt(410);
                        break;
                    // Message numbers are not unique: ZON_GLA and GLAN_INC both use 530 and so
                    // show the same text.
                    case "ZON_GLA":
                        m_Msgt = Msgt(530);
                        break;
                    case "ANA_BAL":
                        m_Msgt = Msgt(430);
                        break;
                    case "DOC_ANA":
                        m_Msgt = Msgt(440);
                        break;
                    case "ANF_MOD":
                        m_Msgt = Msgt(450);
                        break;
                    case "CAR_INT":
                        m_Msgt = Msgt(460);
                        break;
                    case "LOCKPER":
                        m_Msgt = Msgt(470);
                        break;
                    case "DOC_LCK":
                        m_Msgt = Msgt(480);
                        break;
                    case "FLD_MISS":
                        m_Msgt = Msgt(490);
                        break;
                    case "DEC_ERR":
                        m_Msgt = Msgt(500);
                        break;
                    case "VAT_LIN":
                        m_Msgt = Msgt(510);
                        break;
                    case "BAD_DATE":
                        m_Msgt = Msgt(520);
                        break;
                    case "GLAN_INC":
                        m_Msgt = Msgt(530);
                        break;
                    // VAT_LOCK maps to 550, which has text only in French; with WbLanguage "E" or
                    // "N", the description comes back empty.
                    case "VAT_LOCK":
                        m_Msgt = Msgt(550);
                        break;
                    default:
                        m_Msgt = "";
                        break;
                }
                return m_Msgt;
            }
         }


        /// <summary>
        /// Returns a comma-separated list of action names with no spaces, picked from
        /// TabAllowableActions by index; unknown codes give an empty string.
        /// </summary>
        public string AllowableActions
        {
            get
            {
                string m_AllowableActions = "";
                // Index order here is the digit order used by SetResolution. Index 0, wbToResolve,
                // is offered for no code.
                string[] TabAllowableActions = { "wbToResolve", "wbAccept", "wbReplace", "wbBlankRecord", "wbIgnore", "wbDontCopy", "wbEraseAll", "wbInformation" };
                switch (pCurrentErrorCode)
                {
                    case "ACC_MISS":  m_AllowableActions = TabAllowableActions[3]; break;
                    case "DBK_TYP": m_AllowableActions = TabAllowableActions[3]; break;
                    case "NOT_FILL": m_AllowableActions = TabAllowableActions[3]; break;
                    case "ACN_MIS": m_AllowableActions = TabAllowableActions[3]; break;           
                    case "MEM_DIFF": m_AllowableActions = TabAllowableActions[2] + "," + TabAllowableActions[4]; break;
                    case "ACC_MOD":  m_AllowableActions = TabAllowableActions[2] + "," + TabAllowableActions[4]; break;                  
                    case "ANF_MOD":  m_AllowableActions = TabAllowableActions[2] + "," + TabAllowableActions[4]; break;
                    // DOC_NUM yields "wbReplace,wbIgnore,wbEraseAll", matching the digits "2,4,6"
                    // that SetResolution accepts for it.
                    case "DOC_NUM": m_AllowableActions = TabAllowableActions[2] + "," + TabAllowableActions[4] + "," + TabAllowableActions[6]; break;
                    case "DOC_ANA": m_AllowableActions = TabAllowableActions[2] + "," + TabAllowableActions[4] + "," + TabAllowableActions[6]; break;
                    case "SEQ_RUPT":  m_AllowableActions = TabAllowableActions[1]; break;
                    case "OUT_DAT":  m_AllowableActions = TabAllowableActions[1]; break;
                    case "PER_CLO":  m_AllowableActions = TabAllowableActions[1]; break;
                    case "ZON_GLA": m_AllowableActions = TabAllowableActions[1]; break;
                    case "ANA_BAL": m_AllowableActions = TabAllowableActions[1]; break;
                    case "OUT_BKY": m_AllowableActions = TabAllowableActions[1]; break;           
                    case "TAB_MOD": m_AllowableActions = TabAllowableActions[2]; break;
                    case "CUR_ERR": m_AllowableActions = TabAllowableActions[2]; break;
                    case "DOC_SIM": m_AllowableActions = TabAllowableActions[2] + "," + TabAllowableActions[5]; break;
                    // SAM_FIL, FILE_REV and LANG_ERR offer only wbInformation, index 7, which is
                    // also the only digit SetResolution accepts for them.
                    case "SAM_FIL": m_AllowableActions = TabAllowableActions[7]; break;
                    case "FILE_REV": m_AllowableActions = TabAllowableActions[7]; break;
                    case "LANG_ERR": m_AllowableActions = TabAllowableActions[7]; break;
                    case "GLAN_INC": m_AllowableActions = TabAllowableActions[4]; break;
                    case "VAT_LOCK": m_AllowableActions = TabAllowableActions[1]; break;
                    default: m_AllowableActions = ""; break;
                }  
                return m_AllowableActions;
            }
        }

        /// <summary>
        /// Fills the three language versions of message NumMsg, then returns one of them according
        /// to WbLanguage. The numbers handled are multiples of ten from 10 to 550, and any other
        /// number gives empty text in every language.
        /// </summary>
        string Msgt(int NumMsg)
        {
            string mesF = "";
            string mesN = "";
            string mesE = "";
            switch (NumMsg)
            {

                // Description for PER_CLO calls Msgt(10). With WbLanguage "E" the result is "The
                // periods will be closed", with "N" it is the Dutch line, and otherwise it is the
                // French one.
                case 10:
                    mesE = "The periods will be closed";
                    mesN = "Periodes gaan afgesloten worden";
                    mesF = "Des périodes vont être clôturées";
                    break;
                case 20:
                    mesE = "Unbalance of the vat amounts";
                    mesN = "De btw-bedragen zijn niet in evenwicht";
                    mesF = "Déséquilibre des montants TVA";
                    break;
                case 30:
                    mesE = "Invalid VAT number";
                    mesN = "Ongeldige BTW nummer";
                    mesF = "Numéro TVA invalide";
                    break;
                case 40:
                    mesE = "Invalid bank account";
                    mesN = "Ongeldige bankrekeningnummer";
                    mesF = "Compte banquaire invalide";
                    break;
                case 50:
                    mesE = "The title of the style sheet is not filled";
                    mesN = "De titel van de fiche werd niet ingevuld";
                    mesF = "L'intitulé de la fiche n'est pas rempli";
                    break;
                case 60:
                    mesE = "The posting-up accounts are incorrect";
                    mesN = "De centraliserende rekeningen zijn fout";
                    mesF = "Les centralisateurs sont incorrects";
                    break;
                case 70:
                    mesE = "There is some invalid document types";
                    mesN = "Sommige documenttypes zijn fout";
                    mesF = "Il existe des types de documents non valide";
                    break;
                case 80:
                    mesE = "There is an invalid fiscal year in the transactions";
                    mesN = "Het boekjaar vermeld in sommige boekingen is fout";
                    mesF = "Présence d'une année comptable non valide dans les écritures";
                    break;
                case 90:
                    mesE = "Abusive use of daybook REOPEN, reserved to Obdalin";
                    mesN = "Verkeerd gebruik van het REOPEN dagboek (voorbehouden aan Obdalin)";
                    mesF = "Utilisation abusive du journal REOPEN, réservé à Obdalin";
                    break;
                case 100:
                    mesE = "Forbidden character in reference field";
                    mesN = "Ongeldig teken in een referentie";
                    mesF = "Caractère interdit présent dans une référence";
                    break;
                case 110:
                    mesE = "Error in daybook consistency";
                    mesN = "De dagboeken zijn niet coherent";
                    mesF = "Erreur dans la cohérence des journaux";
                    break;
                case 120:
                    mesE = "Document out of period";
                    mesN = "Document buiten periode";
                    mesF = "Document hors période";
                    break;
                case 130:
                    mesE = "The field start with a space";
                    mesN = "Het eerste caracter is een spatie";
                    mesF = "Présence d'un espace comme premier caractère";
                    break;
                case 140:
                    mesE = "The currencies has been updated";
                    mesN = "De vreemde valuta's werden gewijzigd";
                    mesF = "Les monnaies ont été modifiées";
                    break;
                case 150:
                    mesE = "The length of accounts are different";
                    mesN = "Verschillende lengtes van rekeningen";
                    mesF = "Longueur des comptes différents";
                    break;
                case 160:
                    mesE = "VAT code not exists in Obdalin";
                    mesN = "Onbestaande BTW code";
                    mesF = "Code TVA inexistant dans Obdalin";
                    break;
                case 170:
                    mesE = "The matching information doesn't match to the Obdalin's structure.";
                    mesN = "De gegevens omtrent matching stemmen niet overeen met de structuur van ObdaLin.";
                    mesF = "Les informations de lettrages ne correspondent pas à la structure de Obdalin.";
                    break;
                case 180:
                    mesE = "There are mandatory field which are not filled";
                    mesN = "Sommige velden zijn leeg";
                    mesF = "Il y a des champs indispensables qui ne sont pas remplis";
                    break;
                case 190:
                    mesE = "Daybooks strictly identical to the matching.";
                    mesN = "Op de matching na zijn deze dagboeken strikt identiek.";
                    mesF = "Journaux rigoureusement identiques aux informations de lettrages près.";
                    break;
                case 200:
                    mesE = "Error in an associated memo";
                    mesN = "Fout in de verbonden memo";
                    mesF = "Erreur dans un mémo associé";
                    break;
                case 210:
                    mesE = "The daybook is not the same.";
                    mesN = "Het dagboek is niet gelijkaardig.";
                    mesF = "Le journal n'est pas semblable.";
                    break;
                case 220:
                    mesE = "The reference of a table has been updated.";
                    mesN = "De referentie van een tabel werd gewijzigd.";
                    mesF = "La référence d'une table a été modifiée.";
                    break;
                case 230:
                    mesE = "A document with this number already exists in the accounting";
                    mesN = "Een document met deze nummer bestaat in de boekhouding";
                    mesF = "Un document avec ce numéro existe déjà dans la comptabilité";
                    break;
                case 240:
                    mesE = "The contents of a style sheet has been modified ";
                    mesN = "De inhoud van een fiche werd gewijzigd ";
                    mesF = "Le contenu d'une fiche a été modifié ";
                    break;
                case 250:
                    mesE = "Unbalanced operation";
                    mesN = "Onevenwichtige verrichting";
                    mesF = "Opération déséquilibrée";
                    break;
                case 260:
                    mesE = "There are already transactions for one of the imported periods";
                    mesN = "Er bestaan reeds boekingen voor een van de geïmporteerde periodes";
                    mesF = "Il existe déjà des écritures pour une des périodes importées";
                    break;
                case 270:
                    mesE = "Sequentiality break";
                    mesN = "Onderbreking in de sequentie";
                    mesF = "Rupture de séquentialité";
                    break;
                case 280:
                    mesE = "The daybook doesn't exist";
                    mesN = "Het dagboek bestaat niet";
                    mesF = "Le journal n'existe pas";
                    break;
                case 290:
                    mesE = "The reference doesn't exist.";
                    mesN = "De referentie bestaat niet.";
                    mesF = "La référence n'existe nulle part.";
                    break;
                case 300:
                    mesE = "The number of fields is different";
                    mesN = "Er zijn niet evenveel velden";
                    mesF = "Le nombre de champs est différent";
                    break;
                // 310 and 320 serve LANG_ERR and FILE_REV, two of the codes whose only allowable
                // action is wbInformation.
                case 310:
                    mesE = "Dossier language is incorrect";
                    mesN = "Foutieve taal van het dossier";
                    mesF = "Langue du dossier incorrecte";
                    break;
                case 320:
                    mesE = "File versioning is incorrect";
                    mesN = "Foutieve versie van de bestanden";
                    mesF = "Version des fichiers incorrectes";
                    break;
                case 330:
                    mesE = "Number of field incorrect or null !";
                    mesN = "Foutieve aantal velden of aantal nul !";
                    mesF = "Nombre de zone incorrecte ou nulle !";
                    break;
                case 340:
                    mesE = "Cost field not kept (neither in the import or in the destination)";
                    mesN = "Analytisch veld niet teruggenomen (noch in de import noch in de bestemming)";
                    mesF = "Zone analytique non reprise (ni dans l'import, ni dans la destination)";
                    break;
                case 350:
                    mesE = "The counterparty doesn't exist in the accounting";
                    mesN = "De tegenboeking bestaat niet in de boekhouding";
                    mesF = "La contrepartie n'existe pas dans la comptabilité";
                    break;
                case 360:
                    mesE = "The general account doesn't exist";
                    mesN = "De algemene rekening bestaat niet";
                    mesF = "Le compte général n'existe pas";
                    break;
                case 370:
                    mesE = "The daybook doesn't exist";
                    mesN = "Het dagboek bestaat niet";
                    mesF = "Le journal n'existe pas";
                    break;
                case 380:
                    mesE = "";
                    mesN = "";
                    mesF = "";
                    break;
                case 390:
                    mesE = "The document type is incorrect";
                    mesN = "Foutieve documentstype";
                    mesF = "Le type de document est incorrect";
                    break;
                case 400:
                    mesE = "The structures of the cost fields do not exist";
                    mesN = "De structuren van de analytische velden bestaan niet";
                    mesF = "Les structures de zones analytiques n'existent pas";
                        break;
                case 410:
                    mesE = "The length of the cost fields doesn't match";
                    mesN = "De lengte van de analytische velden stemmen niet overeen";
                    mesF = "La longueur des zones analytique ne correspondent pas";
                    break;
                case 420:
                    mesE = "An incorrect field is filled";
                    mesN = "Een foutief veld werd ingevuld";
                    mesF = "Une zone incorrecte est remplie";
                    break;
                case 430:
                    mesE = "Discrepancy between the cost account and the transaction";
                    mesN = "Tegenstrijdigheid tussen de analytische bedragen en de verrichting";
                    mesF = "Discordance entre les montants analytique et la transaction";
                    break;
                case 440:
                    mesE = "Cost data transactions already exist";
                    mesN = "De analytische boekingen bestaan reeds";
                    mesF = "Ecritures analytique existent déjà";
                    break;
                case 450:
                    mesE = "The account is different";
                    mesN = "De rekening is niet dezelfde";
                    mesF = "Le compte est différent";
                    break;
                case 460:
                    mesE = "Used of a forbidden character";
                    mesN = "Gebruik van een verboden caracter";
                    mesF = "Utilisation d'un caractère interdit";
                    break;
                case 470:
                    mesE = "Period locked";
                    mesN = "Geblokkeerde periode";
                    mesF = "Période bloquée";
                    break;
                case 480:
                    mesE = "Period validated";
                    mesN = "Gevalideerde periode";
                    mesF = "Période validée";
                    break;
                case 490:
                    mesE = "Mandatory field missing";
                    mesN = "Het verplicht veld is ontbreekt";
                    mesF = "Champs obligatoire manquant";
                    break;
                // Messages 500 and 510 have no Dutch text, so with WbLanguage "N" the descriptions
                // of DEC_ERR and VAT_LIN are empty.
                case 500:
                    mesE = "The number of decimal allowed in ObdaLin is maximum 2";
                    mesN = "";
                    mesF = "Le nombre de décimale autorisée dans ObdaLin est de maximum 2";
                    break;
                case 510:
                    mesE = "The VAT code used requires a second line";
                    mesN = "";
                    mesF = "Le code TVA utilisé nécessite une seconde ligne";
                    break;
                case 520:
                    mesE = "Incorrect date format";
                    mesN = "Onjuiste datumlayout";
                    mesF = "Format de date incorrect";
                    break;
                // 530 is reached from both ZON_GLA and GLAN_INC in Description.
                case 530:
                    mesE = "Using an undefined cost plan for the general account";
                    mesN = "Er wordt gebruik gemaakt van een analytisch plan die niet bepaald werd voor deze algemene rekening";
                    mesF = "Utilisation d'un plan analytique non défini pour le compte général";
                    break;
                case 540:
                    mesE = "Bookyear is incorrect ";
                    mesN = "Verkeerd boekjaar";
                    mesF = "Exercice comptable incorrect";
                    break;
                case 550:
                    mesE = "";
                    mesN = "";
                    mesF = "Période TVA déjà clôturée";
                    break;
                // Any number not handled above leaves all three texts empty.
                default:
                    mesE = "";
                    mesN = "";
                    mesF = "";
                    break;
            }
            // The comparison is exact and case-sensitive: "n", "e" or a longer value such as "EN"
            // all fall through to French.
            switch (WbLanguage)
            {
                case ("N"):
                    return mesN;

                case ("E"):
                    return mesE;

                default:
                    return mesF;
            }

        }

    }

}
