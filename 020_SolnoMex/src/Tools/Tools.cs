using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace SolnoMex.Tools
{
/// <summary>
    /// Fonctions standard supplémentaires pour les scripts
    /// </summary>
    static class Tools
    {
        //Pour le test sur le répertoire windows.
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern UInt32 GetWindowsDirectory([Out] StringBuilder lpBuffer, UInt32 uSize);


        /// <summary>
        /// Retourne le nom du dossier de Windows XP2 ou Win7...
        /// </summary>
        /// <returns></returns>
        public static string GetWindowsPath()
        {

            // GetWindowsDirectory returns the number of characters written, which sets the cut of
            // the buffer.
            StringBuilder sb = new StringBuilder(255);
            int res = (int)GetWindowsDirectory(sb, 255);
            return sb.ToString().Substring(0, res);

        }

        /// <summary>
        /// Retourne le nom du dossier Obdalin.
        /// </summary>
        /// <returns></returns>
        public static string GetObdalinPath()
        {
            // Computed but not read in this method.
            bool is32bits = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));

            RegistryKey regKey = null;
            regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Obdalin\Obdalin");
            // The registry view is changed when the native key is missing or has no version
            // subkeys.
            if (regKey == null)
            {
                //Si l'accès depuis le driver pour Microsoft office est en mode 32 bits sur un OS 64 bits
                //On doit lire la clé depuis l'architecture 32 bits sur un système 64 bits
                //Pour accèder à la clé 32 bits il nous faut WOW6432Node.
                regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Obdalin\Obdalin");
            }
            else if (regKey.GetSubKeyNames().Count() == 0)
            {
                //Si l'accès depuis le driver pour Microsoft office est en mode 32 bits sur un OS 64 bits
                //On doit lire la clé depuis l'architecture 32 bits sur un système 64 bits
                //Pour accèder à la clé 32 bits il nous faut WOW6432Node.
                regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Obdalin\Obdalin");
            }

            // No key in either view means the application is not installed, so the result is an
            // empty string.
            if (regKey == null)
            {
                //L'application n'est pas encore installée.
                return "";
            }

            string strVersion = "0";

            foreach (String keyName in regKey.GetSubKeyNames())
            {
                // Versions are compared number by number between the dots, so "10.2" is above
                // "9.10". A subkey whose name has non-digits throws.
                if (CompareVersionNames(keyName, strVersion) > 0) strVersion = keyName;
            }


            // "0" left unchanged means no version subkey was found.
            if (strVersion.Equals("0"))
            {
                regKey.Close();
                //L'application n'est pas encore installée.
                return "";
            }


            // Throws if the chosen version has no ObdalinPath value.
            string strPath = regKey.OpenSubKey(strVersion).GetValue("ObdalinPath").ToString();
            if (!strPath.EndsWith("\\"))
            {
                strPath += "\\";
            }
            regKey.Close();

            return strPath;

        }

        private static int CompareVersionNames(string a, string b)
        {
            string[] pa = a.Split('.');
            string[] pb = b.Split('.');
            for (int k = 0; k < Math.Max(pa.Length, pb.Length); k++)
            {
                int va = k < pa.Length ? Convert.ToInt32(pa[k]) : 0;
                int vb = k < pb.Length ? Convert.ToInt32(pb[k]) : 0;
                if (va != vb) return va.CompareTo(vb);
            }
            return 0;
        }



        /// <summary>
        /// Retourne le nom du dossier Obdalin.
        /// </summary>
        /// <returns></returns>
        public static string GetObdaLinMainPath()
        {
            RegistryKey regKey = null;

            // Per-user setting under the current user; an empty result means the key or value is
            // missing.
            regKey = Registry.CurrentUser.OpenSubKey(@"Software\VB and VBA Program Settings\Obdalin\Installation");

            string strPath = "";
            if (regKey == null)
            {
                return strPath;
            }
            Object objValue = regKey.GetValue("MainPath");
            if (objValue != null)
            {
                strPath = objValue.ToString();
                if (!strPath.EndsWith("\\"))
                {
                    strPath += "\\";
                }
            }
            return strPath;

        }

        /// <summary>
        /// Permet de savoir si une valeur est numérique.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static bool IsNumeric(object expression)
        {
            
            double retNum;

            // Invariant culture and NumberStyles.Any, so "1,234.5" and currency symbols also count
            // as numeric.
            return Double.TryParse(Convert.ToString(expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out retNum);
        }

        /// <summary>
        /// Repeats repeatChar nbVal times; zero or a negative count gives an empty string.
        /// </summary>
        public static string String(int nbVal, string repeatChar)
        {
            string strReturn = "";
            for (int x = 0; x < nbVal; x++)
            {
                strReturn += repeatChar;
            }
            return strReturn;
        }
        /// <summary>
        /// Permet de vérifier s'il s'agit d'une date.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static bool IsDate(object expression)
        {
            DateTime lngDate;
            // Uses the current culture, so the same text can pass or fail depending on the machine
            // settings.
            return DateTime.TryParse(Convert.ToString(expression), out lngDate);
        }

        /// <summary>
        /// Determine is a file is exclusivly opened.
        /// Cette fonction ne doit pas être utilisée en multi-user sur serveur pour l'accès aux fichiers...
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool IsFileOpenInExclusive(string filename)
        {
            try
            {
                System.IO.FileStream _FileStream = System.IO.File.Open(filename, System.IO.FileMode.Open,
                System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                _FileStream.Close();
            }
            catch (Exception)
            {
                //File is open in exclusive mode
                return true;
            }
            return false;
        }


        /// <summary>
        /// Chaine : ajout ou troncation de la longueur de la chaine.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string UnTrim(string value, int length)
        {

            // Trims, pads with spaces, then cuts, so ("ab", 4) gives "ab  " and ("abcdef", 3)
            // gives "abc". Null throws.
            value = value.Trim();

            value += String(length, " ");//Ajout d'espace la longueur children si juste.
            return value.Substring(0, length);

        }

        /// <summary>
        /// Converit un int en valeur string.
        /// </summary>
        /// <param name="Year"></param>
        /// <returns></returns>
        public static string ValYear(int Year)
        {
            string strReturn;
            string s = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            // Single-digit code: 0 to 9 then A to Z for 10 to 35; 12 gives "C", and values outside
            // 0 to 35 throw.
            strReturn = s.Substring(Year, 1);
            return strReturn;
        }
        /// <summary>
        /// Converit un code en valeur numéric.
        /// </summary>
        /// <param name="Year"></param>
        /// <returns></returns>
        public static int YearVal(string Year)
        {
            int intReturn;
            int intValue;
            if (int.TryParse(Year, out intValue))
            {
                intReturn = intValue;
            }
            else
            {
                // Reverses ValYear for letters: 'A' (65) minus 55 gives 10. Only the first
                // character is read, and lower case is not mapped.
                intReturn = Convert.ToInt32(Year.ToCharArray()[0]) - 55;
            }
            return intReturn;
        }

        /// <summary>
        /// Contrôle de la validité de la période.
        /// </summary>
        /// <param name="_Period"></param>
        /// <param name="_param"></param>
        /// <returns></returns>
        public static bool ValidatePeriod(string _Period, Param _param)
        {
            // Only the part before the first comma is checked.
            if (_Period.IndexOf(",") != -1)
                _Period = _Period.Substring(0, _Period.IndexOf(","));


            if (_Period == "")
            {
                return false;
            }


            if (_param == null)
            {
                ObdalinObject64.Log.Error = "No param initialized";
                return false;
            }
            // A name goes through AdjustPeriode; a number is an index into the periods of the
            // current book year.
            if (IsNumeric(_Period) == false)
            {
                _Period = AdjustPeriode(_Period, _param);
                if (_Period.CompareTo("Error") == 0)
                {
                    return false;
                }
            }
            else
            {
                //periode en indexation numéric
                try
                {
                    // Any lookup error empties _Period, so such a number counts as invalid; 99, the
                    // closing period's number (Period.NumOfPeriod), has no slot and stays valid.
                    _Period = _param.BookYears.GetBookYearWithBookYearNum(_param.CurrentBookYearNumber).Periods[Convert.ToInt32(_Period)].Name;
                }
                catch
                {
                    if (_Period != "99") _Period = "";
                }
                if (_Period == "")
                {
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Permet de s'assurer que le code période est a deux chiffres avec 0 si nombre à un chiffre.
        /// </summary>
        /// <param name="cPeriod"></param>
        /// <returns></returns>
        public static string AdjustPer(string cPeriod)
        {
            // "5" gives "05"; longer values come back unchanged and untrimmed.
            if (cPeriod.Trim().Length == 1)
            {
                return "0" + cPeriod.Trim();
            }
            else
            {
                return cPeriod;
            }
        }

        /// <summary>
        /// Keeps the last period list read by AdjustPeriode.
        /// </summary>
        private static string Ref = "";
        /// <summary>
        /// 
        /// </summary>
        /// <param name="per"></param>
        /// <param name="_param"></param>
        /// <returns></returns>
        public static string AdjustPeriode(string per, Param _param)
        {
            string strReturn = "";
            //Recherche des périodes, y compris les périodes de BILAN.

            Ref = _param.BookYears.GetBookYearWithBookYearNum(_param.CurrentBookYearNumber).getPeriod(_param.CurrentBookYearNumber - 1).ListOfPeriods();

            // Matched case-sensitively against the list; a name shorter than 3 characters throws
            // at the cuts below.
            per = per.Substring(0, 1).ToUpper() + per.Substring(1).ToLower();

            // Searching from index 1 skips a match at the very first character of the list.
            if (Ref.IndexOf(per.Substring(0, 3), 1) != -1)
            {
                //'La période est connue
                return per.Substring(0, 3);
            }

            // Spellings without accents or in a longer form are mapped to the codes the list uses;
            // "Répé" is cut to "Rép" just below.
            switch (per)
            {
                case "Clot": per = "Clô"; break;
                case "Clo": per = "Clô"; break;
                case "Juin": per = "Jun"; break;
                case "Aout": per = "Aoû"; break;
                case "Juil": per = "Jul"; break;
                case "Repo": per = "Répé"; break;
                case "Rep": per = "Répé"; break;
                case "Dece": per = "Déc"; break;
                default: break;

            }
            //'La période n'est pas connue => recherche avec les priorités
            per = per.Substring(0, 3);
            if (Ref.IndexOf(per, 0) != -1)
            {
                strReturn = Ref.Substring(Ref.IndexOf(per, 0), 3);
            }
            if (strReturn == "")
            {
                strReturn = "Error";
            }
            return strReturn;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ListString"></param>
        /// <param name="itemnum"></param>
        /// <returns></returns>
        public static string GetItemFromList(string ListString, long itemnum)
        {
            // Returns the 1-based itemnum-th comma item: ("a,b,c", 2) gives "b"; zero or an index
            // past the end gives "".
            int posvirgule;
            int startpos;
            int List;

            if (ListString == null)
            {
                return "";
            }

            if (ListString == "")
            {
                return "";
            }
            if ((itemnum == 0) | ListString.Length == 0)
            {
                return "";
            }
            startpos = 0;
            List = 1;

            while ((posvirgule = ListString.IndexOf(",", startpos)) != -1)
            {
                if (List == itemnum)
                {
                    return ListString.Substring(startpos, posvirgule - startpos);
                }
                startpos = posvirgule + 1;
                List++;
            }
            // The last item has no trailing comma, so it is taken up to the end.
            if ((posvirgule == -1) & (List == itemnum))
            {
                return ListString.Substring(startpos, ListString.Length - startpos);
            }

            return "";

        }




        /// <summary>
        /// 
        /// </summary>
        /// <param name="StringList"></param>
        /// <param name="ItemName"></param>
        /// <returns></returns>
        public static int GetItemNum(string StringList, string ItemName)
        {
            int pos;
            int cnt;
            int i;

            // The leading comma lets the first item match the same ",name=" pattern as the others.
            string ItemNameVir = "," + StringList;


            // Returns the 1-based position of the "name=value" item, or 0 when the name is absent.
            pos = ItemNameVir.IndexOf("," + ItemName + "=");


            if (pos == -1)
            {
                return 0;
            }
            else
            {
                //Est-ce le premier élement de la liste ??
                if (pos == 0)
                {
                    return 1;
                }

                else
                {
                    cnt = 1;
                    // Counts the commas before the match to get the item number: in "a=1,b=2" the
                    // name b is found at 3 and gives 2.
                    for (i = 0; i <= StringList.Substring(0, pos - 1).Length; i++)
                    {
                        if (StringList.Substring(i, 1) == ",")
                        {
                            cnt++;//On compte le nombre de virgule en ayant supprimer l'espace pour le trimpour garder l'index des virgules...
                        }
                    }
                    return cnt;

                }

            }

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="the_string"></param>
        /// <returns></returns>
        public static string GetItemValue(string the_string)
        {
            int pos = the_string.IndexOf("=");
            string ret = "";
            // "key=" and a string without '=' both give "". Null throws.
            if (pos == -1 || pos + 1 == the_string.Length)
            {
                //Pas de valeur donc on laisse vide.
                ret = "";
            }
            else
            {
                //eviter la valeur en retour d'un tableau null
                ret = the_string.Substring(pos + 1).TrimEnd().TrimStart();
               
            }
            return ret;
        }

        /// <summary>
        /// let's add char for variable mr in Automate, this function receive a string and add the wanted char before the string in order to have a string
        /// with totallength signs
        /// </summary>
        /// <param name="strText">Text to convert</param>
        /// <param name="character">The char added before the variable</param>
        /// <param name="totallength">final total length</param>
        /// <returns></returns>
        public static string InsertCharInString(string strText, char character = ' ', int totallength = 15)
        {
            // remove excedent characters
            if (strText.Length > totallength && character == ' ')
            {
                while (strText.Length > totallength)
                {
                    if (strText.ElementAt(strText.Length - 1) == ' ')
                    {
                        strText = strText.Substring(0, strText.Length - 1);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // add characters
            for (int i = strText.Length; i < totallength; i++)
            {
                strText = strText + character;
            }
            return strText;
        }

        /// <summary>
        /// Retourne le nom universal du dossier pour des opérations dans dossier réseau.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetUniversalPath(string path)
        {
            String ret_path = path;
            try
            {
                var dir = new DirectoryInfo(path);
                var shares = new GetNetShares();
                // Local shares are listed, and the first whose folder begins the path is rewritten
                // as \\machine\share\rest; on any error or no match the path returns unchanged.
                foreach (GetNetShares.ShareInfo dInfo in shares.EnumNetShares("127.0.0.1"))
                {
                    // Plain prefix match, so a share on C:\Data also matches C:\Database.
                    if (dInfo.Path.Length > 0 && path.StartsWith(dInfo.Path, StringComparison.OrdinalIgnoreCase))
                    {
                        var partPath = path.Substring(dInfo.Path.Length);
                        return BuildPath(@"\\" + System.Environment.MachineName, dInfo.ShareName, partPath);
                    }
                }
            }
            catch
            {
                // Not important
            }

            return ret_path;
        }

        /// <summary>
        /// Retourne le nom de l'ordinateur.
        /// </summary>
        /// <returns></returns>
        public static string GetComputerName()
        {
            return System.Windows.Forms.SystemInformation.ComputerName;
        }

        /// <summary>
        /// Build a full UNC path given host, share, and path
        /// </summary>
        /// <param name="pathPart1"></param>
        /// <param name="pathPart2"></param>
        /// <param name="pathPart3"></param>
        /// <returns></returns>
        public static String BuildPath(String pathPart1, String pathPart2, String pathPart3)
        {
            StringBuilder path = new StringBuilder();
            path.Append(pathPart1);
            // An empty part throws on the last-character check.
            if (pathPart1[pathPart1.Length - 1] != '\\')
                path.Append('\\');
            path.Append(pathPart2);
            if (pathPart2[pathPart2.Length - 1] != '\\')
                path.Append('\\');
            path.Append(pathPart3);
            return path.ToString();
        }

        /// <summary>
        /// Retourne le premier nom de fichier correspondant à un patern.
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="strfileNamePatern"></param>
        /// <returns></returns>
        public static string GetFirstFileName(string strPath, string strfileNamePatern = "")
        {
            if (!strPath.EndsWith(@"\"))
            {
                strPath += @"\";
            }
            DirectoryInfo directory = new DirectoryInfo(strPath);
            // An empty pattern makes GetFiles throw, even though it is the default argument.
            var aFiles = directory.GetFiles(strfileNamePatern);
            if (aFiles.Length > 0)
            {
                return aFiles[0].Name;
            }
            return "";
        }

        /// <summary>
        /// Retourne si la connexion est une connexion TS.
        /// </summary>
        /// <returns></returns>
        public static bool IsTerminalServer(Ini _ini)
        {
            // A TS value of ON or OFF decides; any other value leaves it to the Windows session
            // check.
            if (_ini == null)
            {
                ObdalinObject64.Log.Error = "No ini object";
                return false;
            }

            string str = "";
            str = _ini.TsConnection;
            if (!string.IsNullOrEmpty(str))
            {
                str = str.ToUpper();
                if (str == "OFF")
                    return false;
                else if (str == "ON")
                    return true;
            }


            try
            {

                return System.Windows.Forms.SystemInformation.TerminalServerSession;
            }
            catch
            {

            }
            return false;

        }


        #region Conversion pour excel.
        /// <summary>
        /// Conversion de la valeur dans le bon type, conversion suivant le format Excel demandé...
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="strFormat"></param>
        /// <returns></returns>
        public static object FormatValueToExcelString(object obj, string strFormat)
        {
            if (obj != null)
            {
                try
                {
                    System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
                    // Doubles and decimals both come back as decimal; other values are returned
                    // unchanged, and null gives "".
                    if (obj.GetType().ToString().ToUpper() == "SYSTEM.DOUBLE")
                    {
                        double dValue = (double)obj;
                        return Convert.ToDecimal((double)obj);
                    }
                    else if (obj.GetType().ToString().ToUpper() == "SYSTEM.DECIMAL")
                    {
                        return Convert.ToDecimal((decimal)obj);
                    }
                }
                catch
                {
                    //Dans le cas d'une conversion impossible on retourne la valeur directement.
                }

                return obj;
            }
            return "";
        }

        /// <summary>
        /// Formatage d'une valeur numeric en chaine pour Excel en ajoutant spécialement les , de centaines pour Excel
        /// </summary>
        /// <param name="doubleVal"></param>
        /// <param name="strFormat"></param>
        /// <returns></returns>
        public static string FormatDecimalToExcelString(double doubleVal, string strFormat)
        {
            return FormatDecimalToExcelString(Convert.ToDecimal(doubleVal), strFormat);
        }

        /// <summary>
        /// Formatage d'une valeur decimal en chaine pour Excel en ajoutant spécialement les , de centaines pour Excel
        /// </summary>
        /// <param name="dec"></param>
        /// <param name="strFormat"></param>
        /// <returns></returns>
        public static string FormatDecimalToExcelString(decimal dec, string strFormat)
        {
            // Precision and separator come from the format: "#,##0.00" gives 2 decimals with '.';
            // "#.##0,00" gives ',' as the decimal separator.
            if (strFormat != "")
            {
                //La conversion doit se faire pour des formats spéciaux incorrect pour Excel, par exemple 
                //#,##0.00[Black];[Red]-#,##0.00[Black] pour la conversion correcte doit passer vers #.##0,00[BLACK]
                //Les formatage supprmiment les virgules ou autre.


                System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
                int i = 0;
                string DecimalSeparator = "";


                // Only the first section counts, without its [colour] or [condition] parts.
                strFormat = System.Text.RegularExpressions.Regex.Replace(strFormat.Split(';')[0], @"\[[^\]]*\]", "");

                // Scans from the end for the last ',' or '.'; the first character is never
                // checked.
                for (int lngChar = strFormat.Length - 1; lngChar > 0; lngChar--)
                {
                    if (strFormat.ElementAt(lngChar) == ',' || strFormat.ElementAt(lngChar) == '.')
                    {
                        DecimalSeparator = strFormat.ElementAt(lngChar).ToString();
                        break;
                    }
                    i++;
                }

                // A ',' with no '.' before it groups thousands ("#,##0"): it is no decimal separator.
                if (DecimalSeparator == "," && !strFormat.Contains("."))
                    DecimalSeparator = "";

                // Without a separator no decimals are written.
                if (DecimalSeparator == "")
                    i = 0;

                ni.NumberDecimalDigits = i;
                if (DecimalSeparator != "")
                {
                    ni.CurrencyDecimalSeparator = DecimalSeparator;
                    ni.NumberDecimalSeparator = DecimalSeparator;
                }

                return dec.ToString("N", ni);//On applique la précision comme le format...

            }

            return dec.ToString();
        }

        #endregion


        #region Convert ChartPtr
        /// <summary>
        /// Convert un string en Long ptr.
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static IntPtr ConvertStringToIntPtr(string strValue)
        {
            if (strValue.Trim() != "")
            {
                IntPtr lngValue = IntPtr.Zero;
                try
                {
                    // Text that is not a 64-bit integer gives IntPtr.Zero instead of throwing; a
                    // null string throws on the trim.
                    lngValue = new IntPtr(Convert.ToInt64(strValue));
                }
                catch (FormatException)
                {
                    //Format is not a 64 bit number.
                    return IntPtr.Zero;
                }
                catch
                {
                    return IntPtr.Zero;
                }


                return lngValue;
            }
            return IntPtr.Zero;
        }
        #endregion 

        #region Array in C#
        /// <summary>
        /// Redimensionne un tableau comme en VB.net la fonction native
        /// </summary>
        /// <param name="oldArray">le tableau ancien à redim</param>
        /// <param name="newSize">nouvelle taille du tableau</param>
        /// <returns></returns>
        public static Array ResizeArray(Array oldArray, int newSize)
        {
            int oldSize = oldArray.Length;
            Type elementType = oldArray.GetType().GetElementType();
            Array newArray = Array.CreateInstance(elementType, newSize);
            // Keeps as many elements as both sizes allow, like VB ReDim Preserve; growing leaves
            // default values at the end.
            int preserveLength = Math.Min(oldSize, newSize);
            if (preserveLength > 0)
                Array.Copy(oldArray, newArray, preserveLength);
            return newArray;
        }
        #endregion
        #region Dictionnaire
        /// <summary>
        /// Retourne la première key dont la valeur est celle indiquée.
        /// </summary>
        /// <param name="Data_Array"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string findFirstKeyByValue(Dictionary<string, string> Data_Array, string value)
        {
            if (Data_Array.ContainsValue(value))
            {
                // iterate over all elements in the dictionary
                foreach (string item in Data_Array.Keys)
                {
                    // Dictionary order is not guaranteed, so with duplicate values the key found
                    // first may vary.
                    if (Data_Array[item].Equals(value)) return item;
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Retourne le chemin destinction pour receuillir les fichiers temporaire d'un export en CSV.
        /// </summary>
        /// <returns></returns>
        public static string TempPath(bool bForceLocalTemp, DBClass_ADS _DBclass, SocParam _socParam, Ini _iniFile, User _user)
        {
            string strReturn = "";
            try
            {
                // Server modes, or a terminal server with a company path when no local folder is
                // forced, use a per-user folder under the company USERS folder.
                if (_DBclass.IsClientServer() || _DBclass.IsInternetServer() || (IsTerminalServer(_iniFile) && _socParam.PathName.Trim() != "" && !bForceLocalTemp))
                {
                    strReturn = _socParam.PathName + "\\USERS\\$Tmp$\\" + _user.Name.Trim();

                    if (!Directory.Exists(strReturn))
                    {
                        Directory.CreateDirectory(strReturn);
                    }


                    // If the folder still does not exist, a message is shown and the method
                    // returns "".
                    if (!Directory.Exists(strReturn))
                    {
                        // Need to notify the user
                        MessageBox.Show("Problem getting TempPath");
                    }
                    else
                    {
                        return strReturn;
                    }
                }
                else
                {
                    String path = System.IO.Path.GetTempPath();
                    // If the temp folder from the environment is missing, TMP under the Windows
                    // folder is used.
                    if (!System.IO.Directory.Exists(path))
                    {
                        // If we didn't get 'TEMP' path, try using 'SystemRoot' or 'WINDIR'
                        path = GetWindowsPath() + "\\TMP\\";
                    }

                    path = path + "Obdalin";
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    return path;
                }

                return "";
            }
            catch (Exception ex)
            {
                // Any failure is logged and gives "", so callers must test for an empty path.
                ObdalinObject64.Log.Error = ex.Message.ToString();
                strReturn = "";
                return strReturn;
            }
        }

        #region Version C#
        /// <summary>
        /// Retourne le répertoire dans l'extraction du répertoire.
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <returns></returns>
        public static string getDirectoryName(string directoryPath)
        {
            //On peut avoir plusieurs cas ou directement le nom du répertoire ou le chemin complet donc on défait le parent pour obtenir le répertoire correct uniquement...
            string strUserPath = System.IO.Path.GetDirectoryName(directoryPath);

            // A root or bare name has no parent, so the input comes back unchanged.
            if (!string.IsNullOrEmpty(strUserPath))
            {
                return strUserPath;
            }

            return directoryPath;
        }
        #endregion

        #region APIS Tools
        /// <summary>
        /// Source http://www.pinvoke.net/default.aspx/netapi32.netshareenum
        /// </summary>
        public class GetNetShares
        {
            /// <summary>
            /// Field order matches the level-2 share record the call below asks for; changing the
            /// order breaks the mapping.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct ShareInfo
            {
                public string ShareName;
                public uint ShareType;
                public string Remark;
                public uint Permissions;
                public uint MaxUses;
                public uint CurrentUses;
                public string Path;
                public string Password;

                public ShareInfo(string netname, uint type, string remark, uint permissions, uint max_uses, uint current_uses, string path, string password)
                {
                    ShareName = netname;
                    ShareType = type;
                    Remark = remark;
                    Permissions = permissions;
                    MaxUses = max_uses;
                    CurrentUses = current_uses;
                    Path = path;
                    Password = password;
                }
            }

            /// <summary>
            /// Asks for every entry in one buffer, so no resume loop is needed.
            /// </summary>
            private const UInt32 MAX_PREFERRED_LENGTH = 0xFFFFFFFF;
            private const int SuccessCode = (int)NetErrorResults.Success;

            private enum SHARE_TYPE : uint
            {
                DiskTree = 0,
                PrintQ = 1,
                Device = 2,
                IPC = 3,
                Special = 0x80000000,
            }

            private enum NetErrorResults : uint
            {
                Success = 0,
                BASE = 2100,
                UnknownDevDir = (BASE + 16),
                DuplicateShare = (BASE + 18),
                BufTooSmall = (BASE + 23),
            }

            [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
            private static extern int NetShareEnum(
                StringBuilder ServerName,
                int level,
                ref IntPtr bufPtr,
                uint prefmaxlen,
                ref int entriesread,
                ref int totalentries,
                ref int resume_handle
            );

            [DllImport("Netapi32.dll", SetLastError = true)]
            private static extern int NetApiBufferFree(IntPtr Buffer);

            public List<ShareInfo> EnumNetShares(string Server)
            {
                List<ShareInfo> ShareInfos = new List<ShareInfo>();
                int entriesread = 0;
                int totalentries = 0;
                int resume_handle = 0;
                int nStructSize = Marshal.SizeOf(typeof(ShareInfo));
                IntPtr bufPtr = IntPtr.Zero;
                StringBuilder server = new StringBuilder(Server);
                // Level 2 returns share paths, which GetUniversalPath needs.
                int ret = NetShareEnum(server, 2, ref bufPtr, MAX_PREFERRED_LENGTH, ref entriesread, ref totalentries, ref resume_handle);
                if (ret == SuccessCode)
                {
                    IntPtr currentPtr = bufPtr;
                    for (int i = 0; i < entriesread; i++)
                    {
                        ShareInfo shi1 = (ShareInfo)Marshal.PtrToStructure(currentPtr, typeof(ShareInfo));
                        ShareInfos.Add(shi1);
                        currentPtr += nStructSize;
                    }
                    // The buffer is allocated by the network API and must be released with
                    // NetApiBufferFree, after the records are copied into ShareInfos.
                    NetApiBufferFree(bufPtr);
                    return ShareInfos;
                }
                else
                {
                    return new List<ShareInfo>();
                }
            }
        }
        #endregion
    }
}
