/*
 * Maps a numeric message id and a one-letter language code to a fixed interface string. Translate
 * first fills four locals, one per locale, from a switch on the id. A second switch then picks
 * which of them to return, so every lookup computes all four texts. An id with no case leaves all
 * four empty and yields an empty string.
 */
namespace SolnoMex
{
    class LanguageSwitcher
    {
        /// <summary>
        /// strLanguage defaults to "F", so a caller that passes only the id gets French. Codes are
        /// case-sensitive single letters, and anything other than E, F, N or G, including null or
        /// "e", falls through to the English text.
        /// </summary>
        public static string Translate(int n, string strLanguage="F")
        {
            // All four start empty, so an unmatched id comes back as "". The German column is also
            // set to an empty string in every case, so "G" returns "".
            string frFR = "";
            string enUS = "";
            string nlBE = "";
            string deDE = "";

            switch (n)
            {
                // Ids 0 and 1070 give the same text in every language.
                case 0:
                    frFR = "Excel n\'est pas actif";
                    nlBE = "Excel is niet actief";
                    deDE = "";
                    enUS = "Excel is not active";
                    break;
                case 1000:
                    frFR = "L\'erreur n°";
                    nlBE = "De fout nr";
                    deDE = "";
                    enUS = "The error N°";
                    break;
                // This text begins with a space, so it reads correctly when appended directly
                // after other text.
                case 1020:
                    frFR = " est survenue pendant la génération du rapport";
                    nlBE = " is ontstaan tijdens het aanmaken van het rapport";
                    deDE = "";
                    enUS = " has occured during the generation of the report";
                    break;
                case 1030:
                    frFR = "Erreur de type : ";
                    nlBE = "Fouttype : ";
                    deDE = "";
                    enUS = "Type error : ";
                    break;
                case 1040:
                    frFR = "Dossier ";
                    nlBE = "Dossier ";
                    deDE = "";
                    enUS = "Dossier ";
                    break;
                case 1050:
                    frFR = "Exercice ";
                    nlBE = "Boekjaar ";
                    deDE = "";
                    enUS = "Fiscal year ";
                    break;
                case 1060:
                    frFR = "Bal Per Analytique";
                    nlBE = "Analytische bal per";
                    deDE = "";
                    enUS = "Per cost accounting bal";
                    break;
                case 1070:
                    frFR = "Excel n\'est pas actif";
                    nlBE = "Excel is niet actief";
                    deDE = "";
                    enUS = "Excel is not active";
                    break;
                // Ids 1080 and 1150 differ only by the trailing space in 1150, which lets 1150 be
                // followed directly by another word.
                case 1080:
                    frFR = "à";
                    nlBE = "tot";
                    deDE = "";
                    enUS = "to";
                    break;
                case 1090:
                    frFR = "Historique Analytique";
                    nlBE = "Analytische boekingen";
                    deDE = "";
                    enUS = "Cost account hist.";
                    break;
                case 1100:
                    frFR = "Débit";
                    nlBE = "Debet";
                    deDE = "";
                    enUS = "Debit";
                    break;
                case 1110:
                    frFR = "Crédit";
                    nlBE = "Credit";
                    deDE = "";
                    enUS = "Credit";
                    break;
                case 1120:
                    frFR = "Référence";
                    nlBE = "Referentie";
                    deDE = "";
                    enUS = "Reference";
                    break;
                case 1130:
                    frFR = "Nom";
                    nlBE = "Naam";
                    deDE = "";
                    enUS = "Name";
                    break;
                case 1140:
                    frFR = "Solde";
                    nlBE = "Saldo";
                    deDE = "";
                    enUS = "Balance";
                    break;
                case 1150:
                    frFR = "à ";
                    nlBE = "tot ";
                    deDE = "";
                    enUS = "to ";
                    break;
                case 2020:
                    frFR = "REPORT";
                    nlBE = "OVERDRACHT";
                    deDE = "";
                    enUS = "REPORT";
                    break;
                default:

                    break;
            }

            // This selection runs only after the texts for every locale are set. The default
            // branch returns English, and enUS starts as "", so the method never returns null.
            switch (strLanguage)
            {
                case "E":// English
                    return enUS;
                case "F":// French
                    return frFR;
                case "N":// Dutch
                    return nlBE;
                case "G":// German
                    return deDE;
                default:
                    return enUS;
            }
        }
    }
}
