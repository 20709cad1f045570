/*
 * Holds the settings of the open company file and answers questions about them, mostly by reading
 * keyed rows of the PARAM table through the DBClass_ADS held in CurrentDBClass. GetParamValue is
 * the hub: book-year labels, period strings, currencies, company identity and the Sig zone
 * parameters all go through it, and it reactivates whichever alias was current before it ran.
 * Licence questions go through IsModuleRegistered. That method either peels a numeric module value
 * down through fixed thresholds or, when NEWVOUCHER is set, hands over to IsNewModuleRegistered to
 * search the NEWMODULE_NUMBER string. CurrentDBClass must be assigned before any parameter-backed
 * member is used, while ObdalinIni, NEWVOUCHER, NEWMODULE_NUMBER, ModuleNumber and LoginSucceeded
 * steer the licence answers.
 */
using System;
using System.Runtime.InteropServices;

using static SolnoMex.ObdalinObject64;
using SolnoMex.Tools;

namespace SolnoMex
{
    /// <summary>
    /// COM-visible with a fixed GUID, so COM clients create it and reach it through ISocParam;
    /// changing the GUID changes the class identity those clients bind to.
    /// </summary>
    [ComVisible(true), Guid("1f17ac20-7b92-4cb5-a621-dba5a3021a58")]
    public class SocParam : ISocParam
    {
        /// <summary>
        /// Database object shared by every parameter lookup; GetParamValue dereferences it without
        /// a check, so it must be assigned through CurrentDBClass before any parameter-backed
        /// member is read.
        /// </summary>
        private DBClass_ADS m_CurrentDBClass = null;

        /// <summary>
        /// Analytical section rows filled by InitializeAnalDescription, one row per ZONANA zone,
        /// with columns USRTYP, TIT1, LEN and MSK in that order; null until that method runs or a
        /// caller assigns it.
        /// </summary>
        public string[,] pAnaSectionDescr
        {
            set { m_pAnaSectionDescr = value; }
            get { return m_pAnaSectionDescr; }
        }
        public DBClass_ADS CurrentDBClass
        {
            set { m_CurrentDBClass = value; }
            get { return m_CurrentDBClass; }
        }
        /// <summary>
        /// Stored separately from CurrentBookYearNum; none of the lookups in this class read it.
        /// </summary>
        public int CurrentbookYearNum1
        {
            set { mCurrentbookYearNum1 = value; }
            get { return mCurrentbookYearNum1;}
        }

        /// <summary>
        /// Book year that every member with an optional year argument falls back to (PerLib,
        /// NbrPerByYear, SocCurrency, IsBookYearInEuro, SigIndiceOfYear); the value 0 also makes
        /// CurrentBookYearName return an empty string.
        /// </summary>
        public int CurrentBookYearNum
        {
            set { mCurrentBookYearNum = value; }
            get { return mCurrentBookYearNum; }
        }

        /// <summary>
        /// Numeric module value that IsAnalytical, IsAsset and IsNetwork pass to
        /// IsModuleRegistered; 0 makes that method take the value from the ini file or the demo
        /// module string instead.
        /// </summary>
        public long ModuleNumber
        {
            set { m_ModuleNumber = value; }
            get { return m_ModuleNumber; }
        }

        /// <summary>
        /// Login state; the code gives meaning to 1, which selects the demo module string in
        /// IsModuleRegistered, and to 2, which makes IsAnalytical also require a registered module.
        /// </summary>
        public long LoginSucceeded
        {
            set { m_nLoginSucceeded = value; }
            get { return m_nLoginSucceeded; }
        }

        private bool m_bNEWVOUCHER = false;
        /// <summary>
        /// Ini file read by IsModuleRegistered for the serial and module values, and passed to the
        /// terminal server check in IsNetwork.
        /// </summary>
        private Ini m_ObdalinIni = null;
        private long m_nLoginSucceeded = 0;
        private long m_ModuleNumber = 0;
        private int mCurrentBookYearNum = 0;
        private int mCurrentbookYearNum1 = 0;
        private string[,] m_pAnaSectionDescr = null;

        private string m_szNEWMODULE_NUMBER="";   // the client module number for newvouhcer mode modules

        /// <summary>
        /// Only logs; all state arrives afterwards through the property setters.
        /// </summary>
        public SocParam()
        {
            Log.Debug("SocParam()");
        }

        internal Ini ObdalinIni
        {
            set { m_ObdalinIni = value; }
            get { return m_ObdalinIni; }
        }
        /// <summary>
        /// When true, IsModuleRegistered skips the numeric decoding and looks for module codes in
        /// NEWMODULE_NUMBER through IsNewModuleRegistered.
        /// </summary>
        public bool NEWVOUCHER
        {
            set { m_bNEWVOUCHER = value; }
            get { return m_bNEWVOUCHER; }
        }
        public string NEWMODULE_NUMBER
        {
            set { m_szNEWMODULE_NUMBER = value; }
            get { return m_szNEWMODULE_NUMBER; }
        }
        public string Name { get; set; }
        /// <summary>
        /// Second name for Name; both read and write the same auto-property.
        /// </summary>
        public string SocShortName
        {
           get { return Name; }
           set { Name = value; }
        }
        /// <summary>
        /// Reads BOOKYEARCOUNT on every access; a missing key gives 0, but a non-numeric value
        /// throws FormatException from Convert.ToInt32 because nothing here catches it.
        /// </summary>
        public int BookyearCount 
        {
            get
            {
                string syearcount=GetParamValue("BOOKYEARCOUNT");
                if (!String.IsNullOrEmpty(syearcount))
                    return Convert.ToInt32(syearcount);
                return 0;
            }
        }
        public bool IsBookYearClosed { get; set; }
        public string BookYearStatus { get; set; }
        public int SigCSParamZoneCount
        {
            get
            {
                // Any failure is swallowed and gives 0, including the FormatException raised by
                // the empty string that a missing key produces, so loops bounded by this count
                // simply do not run.
                try
                {
                    return Convert.ToInt32(GetParamValue("SigCSParamZoneCount"));
                }
                catch { }
                return 0;

            }
        }
        public int SiGLStdZoneCount { get; set; }

        public int SigGlParamZoneCount
        {
            get
            {
                // Same swallow-to-zero rule as SigCSParamZoneCount; InitializeAnalDescription and
                // AnalyticalSectionLength use it as their zone loop bound.
                try
                {
                    return Convert.ToInt32(GetParamValue("SigGlParamZoneCount"));
                }
                catch
                { }
                return 0;

            }
        }
        public int SigArStdZoneCount { get; set; }

        public int SigArParamZoneCount { get; set; }

        public int SigAssetParamZoneCount { get; set; }

        /// <summary>
        /// Indices are 1-based, as GetBookyearNumFromName walks them; indice 2 reads
        /// BOOKYEAR2.LONGLABEL, and GetParamValue upper-cases the key before seeking.
        /// </summary>
        public string LongLabel(int indice)
        {
            return GetParamValue(String.Format("BOOKYEAR{0}.LONGLABEL",indice));
        }

        public string ShortLabel(int indice)
        {
            return GetParamValue(String.Format("BOOKYEAR{0}.SHORTLABEL",indice));
        }

        /// <summary>
        /// A null or empty strVal falls back to the current book year, so with current year 3 the
        /// key is ConstVariables.FISCANNUS followed by 3.PERLIB.
        /// </summary>
        public string PerLib(string strVal = "")
        {
            if (String.IsNullOrEmpty(strVal))
            {
                strVal = String.Format("{0}", CurrentBookYearNum);
            }
            return GetParamValue(ConstVariables.FISCANNUS + strVal + ".PERLIB");
        }

        public int NbrPerByYear(string cBookYear = "")
        {
            // Only "" triggers the fallback here; null goes on to PerLib, which also treats null
            // as the current year.
            if (cBookYear == "")
            {
                cBookYear = this.CurrentBookYearNum.ToString();
            }
            string scPerLib = this.PerLib(cBookYear);
            // Integer division of the period string length by 8, minus 2. A 112-character string
            // gives 14 - 2 = 12, and a missing key gives an empty string and so -2.
            return scPerLib.Length / 8 - 2; //Retourne le nombre de périodes dispos dans l'exer

        }


        public string PerDate 
        {
            // Period dates of the current book year; GetParamValue retries with suffixes only for
            // .PERLIB keys, so a missing PERDATE key gives "".
            get{return GetParamValue(String.Format("BOOKYEAR{0}.PERDATE",this.CurrentBookYearNum));}
        }

        /// <summary>
        /// True only when the trimmed ISINVOICE value is exactly "1"; a missing key gives "" and so
        /// false.
        /// </summary>
        public bool IsInvoice 
        {
            get { return GetParamValue("ISINVOICE").Equals("1"); }
        }
        public bool IsScanModule { get; set; }
        public bool Is2Language { get; set; }
        public string LangOfCreation { get; set; }

        /// <summary>
        /// Needs both the ISASSET flag and the offset-2048 check against ModuleNumber; the flag is
        /// tested first, so no licence lookup happens when it is off.
        /// </summary>
        public bool IsAsset
        {
            get
            {
                return GetParamValue("ISASSET").Equals("1") && IsModuleRegistered(this.ModuleNumber, 2048);
            }
        }

        public string Inv_DescUser { get; set; }
        public int NbrPeriodByYear 
        {
            // Unlike NbrPerByYear, this reads the BOOKYEAR{n}.PERLIB key and does not subtract 2,
            // so 112 characters give 14. When the plain key is absent it relies on the suffix
            // fallback in GetParamValue.
            get { return GetParamValue(String.Format("BOOKYEAR{0}.PERLIB", this.CurrentBookYearNum)).Length / 8; }
        }
        public string Currency { get ; set ; }

        public bool IsMonthly { get; set; }

        public string Vat { get; set; }

        public string Address { get; set; }

        public string VatNumber { get; set; }

        public string Zip { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Archive { get; set; }

        public string GetNewMatchNumber { get; set; }
        public int AnalyticalPlansCount { get; set; }

        public bool IsFullBookYearReport { get; set; }

        public bool IsYear1BEFYear2Eur { get; set; }

        public bool IsAnalytical
        {
            get
            {
                // Outside login state 2 only the ISANA flag matters; in state 2 the flag must be
                // "1" and ModuleNumber must also pass IsModuleRegistered for offset 4 or offset
                // 65528.
                if (LoginSucceeded != 2)
                    return GetParamValue("ISANA").Equals("1");
                else
                {
                    long modulenum = m_ModuleNumber;
                    return GetParamValue("ISANA").Equals("1") && (IsModuleRegistered(modulenum, 4) || IsModuleRegistered(modulenum, 65528));

                }

            }
        }

        public bool IsNetwork
        {
            get
            {
                // The terminal server check runs before the module check, so both are evaluated;
                // either one being true makes the result true.
                long modulenum = m_ModuleNumber;
                bool ists = Tools.Tools.IsTerminalServer(m_ObdalinIni);
                return (IsModuleRegistered(modulenum, 64) || ists);
            }
        }

        public int AnalyticalSectionsCount { get; set; }

        public bool IsVAT { get; set; }

        public string PathName { get; set; }

        public string ProtectBy { get; set; }

        /// <summary>
        /// Returns the 1-based index of the first book year whose SHORTLABEL equals the trimmed
        /// name, compared case-sensitively, or 0 when none matches or BookyearCount is 0. Each loop
        /// step is a separate PARAM lookup, and a null name throws.
        /// </summary>
        public int GetBookyearNumFromName(string name)
        { 
            int ret = 0;
             
            ret = BookyearCount;
            for (int i = 1; i < ret+1; i++)
            {
                if (name.Trim().Equals(this.ShortLabel(i)))
                         return i;
            }
             return 0;
        }

        /// <summary>
        /// Maps vType to a zone family (GEN to Gl, CLIFOU to Cs, ART to Ar, ASSET to As) and reads
        /// Sig{family}ParamZone{n}.Params, so GEN with zone 3 reads SigGlParamZone3.Params. An
        /// unmapped vType leaves the family empty and reads SigParamZone3.Params.
        /// </summary>
        public string GetSigParamItemValue(string vType, string ItemName, int Zonenum)
        {
            int itemnum = 0;
            string sztype = "";
            switch (vType) 
            {
                case "GEN":             sztype = "Gl"; break;
                case "CLIFOU":          sztype = "Cs"; break;
                case "ART":             sztype = "Ar" ; break;
                case "ASSET":           sztype = "As"; break;
            }
            
            string InfoItem = "";
            string InfoTotal = this.GetParamValue("Sig" + sztype + "ParamZone" + Zonenum.ToString() + ".Params");
            if (InfoTotal!=null)
            {
                // The item list is searched by name with the Tools helpers; an item number of 0 is
                // treated as not found and yields "".
                itemnum = Tools.Tools.GetItemNum(InfoTotal, ItemName);

                if (itemnum == 0)
                {
                    InfoItem = "";
                }
                else
                {
                    InfoItem = Tools.Tools.GetItemValue(Tools.Tools.GetItemFromList(InfoTotal, itemnum));
                }
            }          
            return InfoItem;
        }

        /// <summary>
        /// Switches the shared database object to the PARAM alias and seeks the upper-cased key
        /// from the top. Every return path reactivates the alias that was current on entry, so
        /// callers can interleave lookups with their own reads on another alias.
        /// </summary>
        public string GetParamValue(string Key)
        {
            string alias = m_CurrentDBClass.GetCurrentAlias();
            m_CurrentDBClass.ActivateAlias("PARAM");
            m_CurrentDBClass.MoveTop();
            if (m_CurrentDBClass.SeekKey(Key.ToUpper()))
            {
                string value = (String)m_CurrentDBClass.GetFieldValue("VALUE");
                // VALUE is trimmed before VALUEEXT is appended, so trailing spaces in VALUE do not
                // end up inside the joined text; the final Trim removes spaces left at the end by
                // VALUEEXT.
                value = value.Trim() + (String)m_CurrentDBClass.GetFieldValue("VALUEEXT");
                m_CurrentDBClass.ActivateAlias(alias);
                return value.Trim();
            }
            else if (Key.EndsWith(".PERLIB") && Key.StartsWith("BOOKYEAR")) 
            {
                m_CurrentDBClass.MoveTop();
                if (m_CurrentDBClass.SeekKey((Key + "1").ToUpper()))
                {
                    string value = (String)m_CurrentDBClass.GetFieldValue("VALUE");
                    value = value.Trim() + (String)m_CurrentDBClass.GetFieldValue("VALUEEXT");
                    m_CurrentDBClass.ActivateAlias(alias);
                    return value.Trim();
                }
                else if (m_CurrentDBClass.SeekKey((Key + "2").ToUpper()))
                {
                    string value = (String)m_CurrentDBClass.GetFieldValue("VALUE");
                    value = value.Trim() + (String)m_CurrentDBClass.GetFieldValue("VALUEEXT");
                    m_CurrentDBClass.ActivateAlias(alias);
                    return value.Trim();
                }
                else if (m_CurrentDBClass.SeekKey((Key + "3").ToUpper()))
                {
                    string value = (String)m_CurrentDBClass.GetFieldValue("VALUE");
                    value = value.Trim() + (String)m_CurrentDBClass.GetFieldValue("VALUEEXT");
                    m_CurrentDBClass.ActivateAlias(alias);
                    return value.Trim();
                }
            }
            // No form of the key was found: the alias is restored and this path returns
            // String.Empty rather than null.
            m_CurrentDBClass.ActivateAlias(alias);
            return String.Empty;
        }

        /// <summary>
        /// Reports whether moduleOffset is contained in the numeric module value the_module. With
        /// NEWVOUCHER set, the string check receives moduleOffset, or the_module itself when no
        /// offset is given.
        /// </summary>
        public bool IsModuleRegistered(long the_module, long moduleOffset = 0)
        {
            //si CEO activé, appel le NEW_isModuleRegistered
            if (NEWVOUCHER)
                return IsNewModuleRegistered(moduleOffset == 0 ? the_module : moduleOffset);

            // A zero module value is replaced. A serial starting with "1" takes Fiduc_Modules from
            // the ini, and the demo serial or login state 1 takes the demo module string. Any
            // other case leaves 0, which reaches no threshold below. A non-numeric replacement
            // returns false.
            if (the_module == 0)
            {
                if (ObdalinIni == null)
                {
                    Log.Error = "obdalin ini object not initialized";
                    return false;
                }

                if (ObdalinIni.ReadValue("Install", "Serial").Substring(0, 1) == "1")
                {
                    try
                    {
                        the_module = Convert.ToInt64(ObdalinIni.ReadValue("Fiduc", "Fiduc_Modules"));

                    }
                    catch (FormatException)
                    {
                        return false;
                    }
                }
                else
                {
                    if (ObdalinIni.ReadValue("Install", "Serial") == ConstVariables.DEMO_SERIAL_NUMBER ||
                        LoginSucceeded == 1 )
                    {
                        try
                        {
                            the_module = Convert.ToInt64(ConstVariables.DEMO_MODULE_STRING);
                        }
                        catch (FormatException)
                        {
                            return false;
                        }
                    }
                }
            }
            // Peels the value from the largest threshold down: wherever the remaining value
            // reaches a threshold, that threshold either equals moduleOffset (true) or is
            // subtracted before the next test. For 2112 and offset 64, 2112 reaches 2048, which is
            // not the offset, leaving 64; 64 then reaches 64, which is the offset, so the result
            // is true.
            if (the_module >= 536805376)
            {
                if (moduleOffset == 536805376)
                    return true;
                else
                    the_module = the_module - 536805376;
            }

            if (the_module >= 134201344)
            {
                if (moduleOffset == 134201344)
                    return true;
                else
                    the_module = the_module - 134201344;
            }


            if (the_module >= 67100672)
            {
                if (moduleOffset == 67100672)
                    return true;
                else
                    the_module = the_module - 67100672;
            }
            if (the_module >= 33550336)
            {
                if (moduleOffset == 33550336)
                    return true;
                else
                    the_module = the_module - 33550336;
            }
            if (the_module >= 16775168)
            {
                if (moduleOffset == 16775168)
                    return true;
                else
                    the_module = the_module - 16775168;
            }

            if (the_module >= 8387584)
            {
                if (moduleOffset == 8387584)
                    return true;
                else
                    the_module = the_module - 8387584;

            }

            if (the_module >= 4193792)
            {
                if (moduleOffset == 4193792)
                    return true;
                else
                    the_module = the_module - 4193792;
            }
            if (the_module >= 1048448)
            {
                if (moduleOffset == 1048448)
                    return true;
                else
                    the_module = the_module - 1048448;
            }

            if (the_module >= 524224)
            {
                if (moduleOffset == 524224)
                    return true;
                else
                    the_module = the_module - 524224;
            }

            if (the_module >= 262112)
            {
                if (moduleOffset == 262112)
                    return true;
                else
                    the_module = the_module - 262112;
            }
            if (the_module >= 131056)
            {
                if (moduleOffset == 131056)
                    return true;
                else
                    the_module = the_module - 131056;
            }
            if (the_module >= 65528)
            {
                if (moduleOffset == 65528)
                    return true;
                else
                    the_module = the_module - 65528;
            }
            if (the_module >= 32764)
            {
                if (moduleOffset == 32764)
                    return true;
                else
                    the_module = the_module - 32764;
            }
            if (the_module >= 16384)
            {
                if (moduleOffset == 16384)
                    return true;
                else
                    the_module = the_module - 16384;
            }
            if (the_module >= 4096)
            {
                if (moduleOffset == 4096)
                    return true;
                else
                    the_module = the_module - 4096;
            }
            if (the_module >= 2048)
            {
                if (moduleOffset == 2048)
                    return true;
                else
                    the_module = the_module - 2048;
            }
            if (the_module >= 1024)
            {
                if (moduleOffset == 1024)
                    return true;
                else
                    the_module = the_module - 1024;
            }
            if (the_module >= 512)
            {
                if (moduleOffset == 512)
                    return true;
                else
                    the_module = the_module - 512;
            }
            if (the_module >= 256)
            {
                if (moduleOffset == 256)
                    return true;
                else
                    the_module = the_module - 256;
            }
            if (the_module >= 128)
            {
                if (moduleOffset == 128)
                    return true;
                else
                    the_module = the_module - 128;
            }
            if (the_module >= 128)
            {
                if (moduleOffset == 128)
                    return true;
                else
                    the_module = the_module - 128;
            }
            if (the_module >= 64)
            {
                if (moduleOffset == 64)
                    return true;
                else
                    the_module = the_module - 64;
            }
            if (the_module >= 32)
            {
                if (moduleOffset == 32)
                    return true;
                else
                    the_module = the_module - 32;
            }
            if (the_module >= 16)
            {
                if (moduleOffset == 16)
                    return true;
                else
                    the_module = the_module - 16;
            }
            if (the_module >= 8)
            {
                if (moduleOffset == 8)
                    return true;
                else
                    the_module = the_module - 8;
            }
            if (the_module >= 4)
            {
                if (moduleOffset == 4)
                    return true;
                else
                    the_module = the_module - 4;
            }
            if (the_module >= 2)
            {
                if (moduleOffset == 2)
                    return true;
                else
                    the_module = the_module - 2;
            }
            // Reached when no threshold that was reached equals moduleOffset. This includes every
            // call with moduleOffset 0, and offset 4 on 2112, where the value drops to 0 after the
            // 64 step.
            return false;
        }
        /// <summary>
        /// Regarde si le module en question est présent
        /// </summary>
        /// <param name="moduleOffset">numéro de module décimale</param>
        /// <returns>true si présent, false sinon</returns>
        public bool IsNewModuleRegistered(long moduleOffset )
        {
            string _client_num_module = NEWMODULE_NUMBER;

            //On retire les "-" du numéro
            _client_num_module = _client_num_module.Replace("-", "");

            // Each listed offset maps to a two-character code. The result is true only when the
            // first occurrence of that code sits at an even index, because IndexOf gives -1 when
            // the code is absent and 0 % 2 fails, while index 0 gives 1 % 2 == 1. In F3C3, C3 is
            // at index 2, so offset 4 is true; in XF3, F3 is at index 1, so offset 2 is false.
            switch (moduleOffset)
            {
                case 2:             /* F3 */    return (_client_num_module.IndexOf("F3") + 1) % 2 == 1;
                case 4:             /* C3 */    return (_client_num_module.IndexOf("C3") + 1) % 2 == 1;
                case 8:             /* C6 */    return (_client_num_module.IndexOf("C6") + 1) % 2 == 1;
                case 16:            /* A3 */    return (_client_num_module.IndexOf("A3") + 1) % 2 == 1;
                case 32:            /* G0 */    return (_client_num_module.IndexOf("G0") + 1) % 2 == 1;
                case 64:            /* I0 */    return (_client_num_module.IndexOf("I0") + 1) % 2 == 1;
                case 128:           /* H6 */    return (_client_num_module.IndexOf("H6") + 1) % 2 == 1;
                case 256:           /* I6 */    return (_client_num_module.IndexOf("I6") + 1) % 2 == 1;
                case 512:           /* A6 */    return (_client_num_module.IndexOf("A6") + 1) % 2 == 1;
                case 1024:          /* D0 */    return (_client_num_module.IndexOf("D0") + 1) % 2 == 1;
                case 2048:          /* D3 */    return (_client_num_module.IndexOf("D3") + 1) % 2 == 1;
                case 8192:          /* B6 */    return (_client_num_module.IndexOf("B6") + 1) % 2 == 1;
                case 16384:         /* F0 */    return (_client_num_module.IndexOf("F0") + 1) % 2 == 1;
                case 32764:         /* I3 */    return (_client_num_module.IndexOf("I3") + 1) % 2 == 1;
                case 65528:         /* C0 */    return (_client_num_module.IndexOf("C0") + 1) % 2 == 1;
                case 131056:        /* B0 */    return (_client_num_module.IndexOf("B0") + 1) % 2 == 1;
                case 262112:        /* H3 */    return (_client_num_module.IndexOf("H3") + 1) % 2 == 1;
                case 524224:        /* E6 */    return (_client_num_module.IndexOf("E6") + 1) % 2 == 1;
                case 1048448:       /* J0 */    return (_client_num_module.IndexOf("J0") + 1) % 2 == 1;
                case 2096896:       /* E3 */    return (_client_num_module.IndexOf("E3") + 1) % 2 == 1;
                case 4193792:       /* J3 */    return (_client_num_module.IndexOf("J3") + 1) % 2 == 1;
                case 8387584:       /* B3 */    return (_client_num_module.IndexOf("B3") + 1) % 2 == 1;
                case 33550336:      /* D6 */    return (_client_num_module.IndexOf("D6") + 1) % 2 == 1;
                case 67100672:      /* G3 */    return (_client_num_module.IndexOf("G3") + 1) % 2 == 1;
                case 134201344:     /* G6 */    return (_client_num_module.IndexOf("G6") + 1) % 2 == 1;
                case 268402688:     /* J6 */    return (_client_num_module.IndexOf("J6") + 1) % 2 == 1;
                case 536805376:     /* E0 */    return (_client_num_module.IndexOf("E0") + 1) % 2 == 1;

                // Offsets not listed in the switch are never registered on this path.
                default:                        return false;

            }

        }

        /// <summary>
        /// Returns 1 when there is a single book year or the current one is second to last, and 2
        /// otherwise; with three years, current 2 gives 1, while current 3 or current 1 gives 2.
        /// </summary>
        public int IndiceOfYear()
        {
            if (this.BookyearCount == 1) return 1;
            if (this.BookyearCount - this.CurrentBookYearNum == 1) return 1;
            return 2;
        }

        /// <summary>
        /// Like IndiceOfYear, but for any year (0 meaning the current one), and it returns 0 for
        /// years before the last two: with three years, year 2 gives 1, year 3 gives 2 and year 1
        /// gives 0.
        /// </summary>
        public int SigIndiceOfYear(int BookYearNum=0) {
            if (BookYearNum == 0)
            {
                BookYearNum = CurrentBookYearNum;
            }
            if (BookyearCount == 1) return 1;
            if (BookyearCount - BookYearNum == 1) return 1;
            if (BookyearCount - BookYearNum == 0) return 2;
            return 0;
        }

        /// <summary>
        /// Works in two passes over the GL zones. The first pass counts zones whose NAME begins
        /// with ZONANA, to size the array. The second pass resets the counter and fills one row per
        /// such zone, so AnalyticalSectionsCount ends equal to the number of rows written. The loop
        /// bound is re-read from PARAM on every iteration.
        /// </summary>
        public void InitializeAnalDescription()
        {
            int zone = 0;
            for (zone = 1; zone <= this.SigGlParamZoneCount; zone++)
            {
                string szTemp = GetSigParamItemValue("GEN", "NAME", zone);
                if (szTemp != null)
                {
                    // Names are cut to six characters so that ZONANA1 and ZONANA12 are both
                    // counted as analytical zones.
                    if (szTemp.Length > 6)
                        szTemp = szTemp.Substring(0, 6);
                    if (szTemp == "ZONANA")
                        AnalyticalSectionsCount++;
                }
            }

            // The second pass must find the same zones as the first, because the row index is the
            // running count and must stay inside the array sized here.
            m_pAnaSectionDescr = new string[AnalyticalSectionsCount, 4];
            AnalyticalSectionsCount = 0;
            for (zone = 1; zone <= this.SigGlParamZoneCount; zone++)
            {
                string szTemp = GetSigParamItemValue("GEN", "NAME", zone);
                if (szTemp != null)
                {
                    if (szTemp.Length > 6)
                        szTemp = szTemp.Substring(0, 6);
                    if (szTemp == "ZONANA")
                    {
                        pAnaSectionDescr[AnalyticalSectionsCount, 0] = GetSigParamItemValue("GEN", "USRTYP", zone);
                        pAnaSectionDescr[AnalyticalSectionsCount, 1] = GetSigParamItemValue("GEN", "TIT1", zone);
                        pAnaSectionDescr[AnalyticalSectionsCount, 2] = GetSigParamItemValue("GEN", "LEN", zone);
                        pAnaSectionDescr[AnalyticalSectionsCount, 3] = GetSigParamItemValue("GEN", "MSK", zone);
                        AnalyticalSectionsCount++;
                    }
                }
            }
        }

        public bool IsBookYearInEuro(int BookYearNum =0)
        {
            if (BookYearNum == 0)
            {
                BookYearNum = CurrentBookYearNum;
            }
            // The stored currency is upper-cased before comparing, so eur and Eur also count as
            // euro.
            return (GetParamValue(ConstVariables.FISCANNUS + BookYearNum.ToString() + ".Currency").ToUpper() == "EUR");
        }

        /// <summary>
        /// SigIndiceOfYear gives 2 only when there are several book years and the current one is
        /// the last, so CurrentBookYearNum - 1 is at least 1 and never becomes the 0 that
        /// IsBookYearInEuro reads as the current year.
        /// </summary>
        public bool IsYear1BEFYear2EUR {
            get
            {
                // Si le 2e exercice est l'exercice en cours et est en EUR  et le 1er ne l'est pas
                return SigIndiceOfYear() == 2 && (GetParamValue(ConstVariables.FISCANNUS + CurrentBookYearNum.ToString() + ".Currency").ToUpper() == "EUR" && !IsBookYearInEuro(CurrentBookYearNum - 1));  
            } 
        }

        /// <summary>
        /// Company identity values are read straight from PARAM on each access, so missing keys
        /// give empty strings; the address property reads SocAdr1.
        /// </summary>
        public string SocName { get { return GetParamValue("SocName"); } }

        public string Vatparam { get { return GetParamValue("VatParam"); } }

        public string SocAdr { get { return GetParamValue("SocAdr1"); } }

        public string SocVatNo { get { return GetParamValue("SocVatNo"); } }

        public string SocZip { get { return GetParamValue("SocZip"); } }

        public string SocCity { get { return GetParamValue("SocCity"); } }

        public string SocCountry { get { return GetParamValue("SocCountry"); } }

        /// <summary>
        /// Returns the currency of the given book year, or of the current one when cBookYear is
        /// empty. It reads ConstVariables.FISCANNUS followed by the year and .Currency, and a
        /// missing key gives "".
        /// </summary>
        public string SocCurrency(string cBookYear = "")
        {
            string sRetVal = "";
            string sRetVal2 = "";
            if (cBookYear == "")
            {
                cBookYear = CurrentBookYearNum.ToString();
            }
            if (sRetVal == "")
            {
                sRetVal2 = GetParamValue(ConstVariables.FISCANNUS + cBookYear + ".Currency");
                try{
                    if (Convert.ToInt32(cBookYear) == CurrentBookYearNum)
                    {
                        sRetVal =sRetVal2;
                    }
                }
                catch (FormatException )
                {
                }
 
                
            }
            else
            {
                try
                {
                    if (Convert.ToInt32(cBookYear) == CurrentBookYearNum)
                    {
                        sRetVal2 = sRetVal;
                    }
                    else
                    {
                        sRetVal2 = GetParamValue(ConstVariables.FISCANNUS + cBookYear + ".Currency");
                    }
                }
                catch (FormatException)
                {
                    
                }
            }


            return sRetVal2;
        
        }

        public string CurrentBookYearName 
        { 
            get 
            { 
                // Year 0 returns "" without touching the database; for other years the lowercase
                // suffix still matches because GetParamValue upper-cases the key.
                if (this.CurrentBookYearNum == 0) return ""; 
                return GetParamValue( ConstVariables.FISCANNUS + CurrentBookYearNum.ToString() + ".shortlabel"); } 

        }

        public string AnalyticalSectionLength(int sectionnum)
        {
            // The name must start with the zone key and must not continue with another digit, so
            // section 1 does not match "ZONANA12". Returns "" when no zone matches.
            string szZone = "ZONANA" + sectionnum.ToString();
            // Each zone NAME is fetched again for every test, each fetch being a fresh PARAM
            // lookup, and the LEN of the first matching zone is returned; section 2 matches
            // ZONANA2A as well as ZONANA2.
            for (int lq = 1; lq <= this.SigGlParamZoneCount; lq++)
            {
                if (GetSigParamItemValue("GEN", "NAME", lq).Length < 7)
                {
                    if (GetSigParamItemValue("GEN", "NAME", lq) == szZone)
                        return GetSigParamItemValue("GEN", "LEN", lq);
                }
                else
                {
                    string szName = GetSigParamItemValue("GEN", "NAME", lq);
                    if (szName.StartsWith(szZone) && (szName.Length == szZone.Length || !char.IsDigit(szName[szZone.Length])))
                        return GetSigParamItemValue("GEN", "LEN", lq);
                }
            }
            return "";
        }

        public bool IsSQL { get ; set;  }
    }
}
