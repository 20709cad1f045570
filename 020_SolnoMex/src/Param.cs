using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SolnoMex.Tools;

namespace SolnoMex
{
    [Guid("1e62b38d-467f-4a2c-b24c-2d1e84a996a8")]
	[ComVisible(true)]
	public partial class Param : IParam
    {
        // private variables
        private long m_nLoginSucceeded = 0; // apollo = 0 
        private long m_ModuleNumber = 0;
        private DBClass_ADS m_currentDB = null;
        private SocParam m_CurrentSocParam;
        private string m_MainPath = "";
        private BookYears m_Bookyears = null; // array of bookyears structure
        private bool m_bShowArchivedBookyears = false;

        public bool IsFolderOpen
        {
            get
            {
                // A folder counts as open only when the current SocParam has a non-blank name; a
                // SocParam with a null or whitespace-only name reads as closed.
                if (m_CurrentSocParam != null && m_CurrentSocParam.Name != null && m_CurrentSocParam.Name.Trim() != "")
                {
                    return true;
                }
                return false;
            }
        }

        // Default Constructor
        public Param() { ObdalinObject64.Log.Info("Param()"); }

        /// <summary>
        /// Path to the sub folder of the current dll's loaded
        /// </summary>
        public string MainPath
        {
            get { return m_MainPath; }
            set { m_MainPath = value; }
        }

        /// <summary>
        /// Current db. This is an adminstrative DB, for access to internal tables ONLY.
        /// </summary>
        internal DBClass_ADS CurrentDB
        {
            get { return m_currentDB; }
            set { m_currentDB = value; }
        }

        /// <summary>
        /// current Module.
        /// </summary>
        public long ModuleNumber
        {
            get { return m_ModuleNumber; }
            set { m_ModuleNumber = value; }
        }

        /// <summary>
        /// 'Security' Login was Succeeding ?
        /// </summary>
        public long LoginSucceeded
        {
            get { return m_nLoginSucceeded; }
            set { m_nLoginSucceeded = value; }
        }

        /// <summary>
        /// current SocParam.
        /// </summary>
        internal SocParam CurrentSocParam
        {
            get { return m_CurrentSocParam; }

            set
            {
                m_CurrentSocParam = value;

                // Assigning a SocParam replaces the bookyear collection with a new empty one tied
                // to it; FillCollectionOfBookyears must run again before BookYears holds entries.
                m_Bookyears = new BookYears();
                m_Bookyears.CurSocParam = m_CurrentSocParam;
            }
        }

        /// <summary>
        /// Current Directory name
        /// </summary>
        public string PathName
        {
            get
            {
                if (m_CurrentSocParam != null)
                {
                    return m_CurrentSocParam.PathName;
                }
                else
                {
                    return "";
                }
            }
        }

        public string PathExcel
        {
            get { return MainPath + "\\DataExcel"; }
        }

        /// <summary>
        /// Is the current socparam an Asset one ?
        /// </summary>
        public bool IsAsset
        {
            get
            {
                if (m_CurrentSocParam == null) { return false; }
                // Any login value other than 2 takes the ISASSET flag alone; only a value of 2
                // also requires the module to be registered for flag 0x00000800.
                if (m_nLoginSucceeded != 2) // 2=register ok
                {
                    return (m_CurrentSocParam.GetParamValue("ISASSET") == "1");
                }
                else
                {
                    // Inside this branch the login value is 2, so this test never returns here.
                    if (LoginSucceeded == 0) { return false; }
                    return ((m_CurrentSocParam.GetParamValue("ISASSET") == "1") && m_CurrentSocParam.IsModuleRegistered(m_ModuleNumber, 0x00000800));
                }
            }
        }

        public BookYears BookYears { get { return m_Bookyears; } }
        

        /// <summary>
        /// Are the archived bookyears shown ?
        /// </summary>
        public bool ShowArchivedBookyears
        {
            get { return m_bShowArchivedBookyears; }
            set { m_bShowArchivedBookyears = value; }
        }

        public void FillCollectionOfBookyears()
        {
            ObdalinObject64.Log.Info("Param.FillCollectionOfBookyears");
            ObdalinObject64.Log.Debug(string.Format("_CurrentSocParam.BookyearCount={0}", m_CurrentSocParam.BookyearCount));
            Boolean ExerciceYear = false;

            //Bookyear collection
            m_Bookyears.Clear();

            // Bookyears are numbered from 1 to BookyearCount inclusive, matching the BOOKYEARn
            // parameter keys.
            for (int i = 1; i < m_CurrentSocParam.BookyearCount + 1; i++)
            {
                Bookyear BY = new Bookyear();
                BY.LongName = m_CurrentSocParam.GetParamValue(string.Format("BOOKYEAR{0}.LONGLABEL", i));
                BY.ShortName = m_CurrentSocParam.GetParamValue(string.Format("BOOKYEAR{0}.SHORTLABEL", i));
                BY.CurSocParam = m_CurrentSocParam;
                BY.Num = i;
                string sname = m_CurrentSocParam.SocShortName;
                try
                {
                    // ExerciceYear becomes true when the short name ends in "-" followed by four
                    // digits forming a number above 1900, e.g. "SOC-2023". Names of four
                    // characters or fewer leave the value from the previous bookyear in place.
                    if (sname.Length > 4)
                    {
                        if ((sname.Length - sname.LastIndexOf("-") - 1 == 4) && Convert.ToInt32(sname.Substring(sname.Length - 4)) > 1900 && sname.LastIndexOf("-") != -1)
                        {
                            ExerciceYear = true;
                        }
                        else
                        {
                            ExerciceYear = false;
                        }
                    }
                }

                catch (Exception )
                {
                    ExerciceYear = false;
                }

                // With more than two bookyears, every bookyear numbered below BookyearCount - 2 is
                // archived whatever its status. For example, with 5 bookyears, 1 and 2 are
                // archived and 3 to 5 follow their STATUS. With two or fewer, only a "CLOSED"
                // status archives a bookyear.
                if (m_CurrentSocParam.BookyearCount > 2)
                {
                    if (i < m_CurrentSocParam.BookyearCount -2)
                    {
                        BY.IsArchive = true;
                    }
                    else
                    {
                        BY.IsArchive = m_CurrentSocParam.GetParamValue(string.Format("BOOKYEAR{0}.STATUS", i)).Trim().ToUpper().Equals("CLOSED");
                    }
                }
                else
                {
                    BY.IsArchive = (m_CurrentSocParam.GetParamValue(string.Format("BOOKYEAR{0}.STATUS", i))).Trim().ToUpper().Equals("CLOSED");
                }
                // Bookyears with an empty short label are never added, even when archived ones are
                // shown.
                if (!string.IsNullOrEmpty(BY.ShortName))
                { // fill the period collection for this bookyear

                    if (!ShowArchivedBookyears)
                    {
                        // With archived bookyears hidden, an archived one is still kept when the
                        // folder's short name carries a year suffix.
                        if (BY.IsArchive == false || ExerciceYear == true)
                        {
                            IList<Period> pl = this.FillCollectionOfPeriods(i);
                            BY.Periods = pl;
                            m_Bookyears.Add(BY);
                        }
                    }
                    else
                    {
                        IList<Period> pl = this.FillCollectionOfPeriods(i);
                        BY.Periods = pl;
                        m_Bookyears.Add(BY);
                    }
                }
            }
            ObdalinObject64.Log.Debug(string.Format("Collection of Bookyears={0}", m_Bookyears.Count));
        }

        /// <summary>
        /// Fill the map of all periods for a given exercice or bookyear
        /// </summary>
        /// <param name="exercice">Bookyear number to retrieve</param>
        private IList<Period> FillCollectionOfPeriods(int exercice)
        {
            IList<Period> pl = new List<Period>();

            // read the period labels row and split it in 8 character names
            string PerLib;
            PerLib = m_CurrentSocParam.GetParamValue(string.Format("BOOKYEAR{0}.PERLIB", exercice));
            ObdalinObject64.Log.Info(string.Format("Param.FillCollectionOfPeriods({0})", exercice));
            ObdalinObject64.Log.Debug(string.Format("Periods={0}", (PerLib.Length / 8)));
            pl.Clear();
            for (int i = 0; i < PerLib.Length / 8; i++) // ascii 8
            {
                Period p = new Period();
                p.Name = PerLib.Substring(i * 8, 8);
                // index is zero-based, while BookYearNum keeps the one-based bookyear number.
                p.index = i;
                p.SocParam = m_CurrentSocParam;
                p.BookYearNum = exercice;
                pl.Add(p);
            }
            ObdalinObject64.Log.Debug(string.Format("Collection of Periods={0}", pl.Count));
            return pl;
        }

        /// <summary>
        /// get the current bookyear
        /// </summary>
        public int CurrentBookYearNumber
        {
            get { return m_CurrentSocParam.CurrentBookYearNum; }
        }

        /// <summary>
        /// Get the bookyear number from a given one
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int BookYearNumFromName(string name)
        {
            return m_CurrentSocParam.GetBookyearNumFromName(name);
        }

        /// <summary>
        /// Get the bookyear indice "in the table" from the given number
        /// </summary>
        /// <param name="exernum"></param>
        /// <returns></returns>
        public int BookyearIndiceFromBookyearNum(int exernum)
        {
            if (m_Bookyears != null)
            {
                // The search is by bookyear number, not position, because hidden bookyears leave
                // gaps in the list.
                for (int i = 0; i < m_Bookyears.Count; i++)
                {
                    if (m_Bookyears.Item(i).Num.Equals(exernum))
                        return i;
                }
            }

            // An unknown number returns 0, the same as a match on the first entry, so callers
            // cannot tell the two apart.
            return 0;
        }

        /// <summary>
        /// Get the bookyear indice "in the table" from the given letter 
        /// </summary>
        /// <param name="exerletter"></param>
        /// <returns></returns>
        public int BookyearIndiceFromBooyearLetter(string exerletter)
        {
            return BookyearIndiceFromBookyearNum(Tools.Tools.YearVal(exerletter));
        }

        /// <summary>
        /// get the current Bookyear letter.
        /// </summary>
        /// <returns></returns>
        public string CurrentValYear
        {
            get
            {
                return Tools.Tools.ValYear(m_CurrentSocParam.CurrentBookYearNum);
            }
        }

        /// <summary>
        /// Get the vail year
        /// </summary>
        /// <param name="exernum">number</param>
        /// <returns></returns>
        public string ValYearFromNum(int exernum)
        {
            return Tools.Tools.ValYear(exernum);
        }

        /// <summary>
        /// Get the Bookyear number
        /// </summary>
        /// <param name="exerletter"></param>
        /// <returns></returns>
        public int ValYearFromLetter(string exerletter)
        {
            return Tools.Tools.YearVal(exerletter);
        }

        // change the title of the form depending of the kind of DB case any. 
        public string IsNetwork()
        {

            if (m_currentDB == null)
            {
                return "";
            }
            // An APOLLO database reports only local or network in lowercase. Other databases use
            // uppercase and separate client/server, internet and plain network modes.
            if (m_currentDB.Version() == "APOLLO")
            {
                // This reads m_CurrentSocParam without a null check, so a SocParam must be set
                // whenever a database is.
                if (m_CurrentSocParam.IsNetwork == false)
                {
                    return " [local]";
                }
                else
                {
                    return " [network]";
                }
            }
            else
            {
                if (m_CurrentSocParam.IsNetwork == false)
                {
                    return " [LOCAL]";
                }
                else
                {
                    if (m_currentDB.IsClientServer())
                    {
                        return " [C/S]";
                    }
                    else
                    {
                        if (m_currentDB.IsInternetServer())
                        {
                            return " [INTERNET]";
                        }
                        else
                        {
                            return " [NETWORK]";
                        }
                    }
                }
            }
        }

        public string TranformPeriodToVal(string per, int BookYearNum = -1)
        {
            if (BookYearNum == -1)
            {
                BookYearNum = this.CurrentBookYearNumber;
            }
            // The bookyear is looked up by its number, not by its position in the list.
            // The period lookup goes through the second period of that bookyear, so the bookyear
            // needs at least two periods.
            return this.BookYears.GetBookYearWithBookYearNum(BookYearNum).Periods.ElementAt(1).NumOfPeriod((per));
        }

        /// <summary>
        /// Get the Bookyear number from Name
        /// </summary>
        /// <param name="ExName"></param>
        /// <returns></returns>
        public int CurrentBookYearNumBis(string ExName)
        {
            if (m_CurrentSocParam == null)
            {
                // A missing SocParam returns 0 rather than throwing.
                ObdalinObject64.Log.Error = "No soc param";
                return 0; // no soc param loaded
            }
            // Trailing spaces are removed because names may arrive padded to a fixed width.
            return m_CurrentSocParam.GetBookyearNumFromName(ExName.TrimEnd());
        }

        /// <summary>
        /// adjust a period string format
        /// </summary>
        /// <param name="per"></param>
        /// <returns></returns>
        public string AdjustPeriode(string per)
        {
            // The current bookyear is looked up by its number, and the first period
            // of that bookyear is used to obtain the label list.
            string strPer = this.BookYears.GetBookYearWithBookYearNum(CurrentBookYearNumber).Periods.ElementAt(
                0).ListOfPeriods();

            // The input is cut to three characters with title case, e.g. "JANVIER" becomes "Jan".
            // The input must be at least three characters long, or Substring throws.
            string per4 = per.Length > 3 ? per.Substring(0, 1).ToUpper() + per.Substring(1, 3).ToLower() : "";
            per = per.Substring(0, 1).ToUpper() + per.Substring(1, 2).ToLower();

            if (strPer.IndexOf(per.Substring(0, 3)) == -1)
            {
                // The four-letter cases match on the first four characters of the input; all
                // other inputs are matched on their three-character form.
                switch (new[] { "Clot", "Juin", "Aout", "Juil", "Repo", "Dece" }.Contains(per4) ? per4 : per)
                {
                    case "Clot":
                        per = "Clô";
                        break;
                    case "Clo":
                        per = "Clô";
                        break;
                    case "Juin":
                        per = "Jun";
                        break;
                    case "Aout":
                        per = "Aoû";
                        break;
                    case "Juil":
                        per = "Jul";
                        break;
                    case "Repo":
                        per = "Répé";
                        break;
                    case "Rep":
                        per = "Répé";
                        break;
                    case "Dece":
                        per = "Déc";
                        break;
                }
                per = per.Substring(0, 3);
                string Period = "";
                // The search starts at position 1, so a label at the very start of the list is
                // never found by this path.
                if (strPer.IndexOf(per, 1) != -1)
                {
                    Period = strPer.Substring(strPer.IndexOf(per, 1), 3);
                }

                // "Error" is returned as a value instead of throwing, so callers must check for
                // that string.
                if (Period == "")
                { return "Error"; }
                else
                {
                    return Period;
                }

            }
            else
            {
                return per.Substring(0, 3);
            }
        }

        /// <summary>
        /// This function gathers the info about the soc param by entering a Param Identifier (strID)
        /// </summary>
        /// <param name="StrID"></param>
        /// <returns></returns>
        public string GetParamValue(string StrID)
        {
            if (m_currentDB == null)
            {
                ObdalinObject64.Log.Error = "No Db initialized";
                return "";
            }
            // Without a "PARAM" alias the method returns an empty string without logging, unlike
            // the other early exits.
            if (!m_currentDB.IsAlias("PARAM"))
            {
                return "";
            }
            if (m_CurrentSocParam == null)
            {
                ObdalinObject64.Log.Error = "No socparam initialized";
                return "";
            }

            string sb = "";
            // The identifier is matched after trimming and uppercasing, so "  city " works.
            // Unknown identifiers return "bad parameter" rather than an empty string.
            switch (StrID.Trim().ToUpper())
            {
                case "SHORTNAME":
                    sb = m_CurrentSocParam.SocShortName;
                    break;
                case "LONGNAME":
                    sb = m_CurrentSocParam.SocName;
                    break;
                case "ADDRESS":
                    sb = m_CurrentSocParam.SocAdr;
                    break;
                case "ZIPCODE":
                    sb = m_CurrentSocParam.SocZip;
                    break;
                case "CITY":
                    sb = m_CurrentSocParam.SocCity;
                    break;
                case "COUNTRY":
                    sb = m_CurrentSocParam.SocCountry;
                    break;
                case "VATNUMBER":
                    sb = m_CurrentSocParam.SocVatNo;
                    break;
                case "CURBOOKYEARNAME":
                    sb = m_CurrentSocParam.CurrentBookYearName;
                    break;
                default:
                    sb = "bad parameter";
                    break;
            }

            return sb;
        }
    }
}
