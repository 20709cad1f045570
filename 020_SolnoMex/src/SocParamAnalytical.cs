/*
 * Answers whether analytical accounting is available and describes the analytical sections stored
 * as zones in the shared SocParam settings. IsInstalled combines the ISANA parameter with the
 * login mode, and in one mode also with module registration for ModuleNumber. The section members
 * scan the GEN zones from 1 to SigGlParamZoneCount, find the zone named ZONANA followed by the
 * section number, and read one attribute of it. Param must be assigned before any section member
 * is read, because they use it without a null check.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SolnoMex
{
    [Guid("883da89a-d0c2-4cdc-9ffc-7b03f4c6cad6")]
    [ComVisible(true)]
    public class SocParamAnalytical : ISocParamAnalytical
    {
        /// <summary>
        /// Compared against SocParamAnalyticalConstant values to choose how IsInstalled decides.
        /// </summary>
        long m_nLoginSucceeded = 0;
        long m_ModuleNumber = 0;
        SocParam m_Param;

        public long ModuleNumber
        {
            get
            {
                return m_ModuleNumber;
            }

            set
            {
                m_ModuleNumber = value;
            }
        }

        public long LoginSucceeded
        {
            get
            {
                return m_nLoginSucceeded;
            }

            set
            {
                m_nLoginSucceeded = value;
            }
        }


        internal SocParam Param
        {
            get
            {
                return m_Param;
            }

            set
            {
                m_Param = value;
            }
        }


        public bool IsInstalled()
        {
            if (m_Param == null)
            {
                ObdalinObject64.Log.Error = "No Param object initialized";
                return false;
            }
            if (LoginSucceeded != (int)SocParamAnalyticalConstant.soploginisana) // Fonctionnalité Analytique (true si  sopanaLogin (2) (en admin ou périodique) ou sopanaparam (1) (en params sociaux))
            {
                // In any other login mode, availability depends only on the ISANA parameter being
                // "1".
                return (m_Param.GetParamValue("ISANA") == "1");
            }
            else
            {
                if (LoginSucceeded == (int)SocParamAnalyticalConstant.sopanaparam) /* Droit du module comptabilité analytique */
                {
                    return false;
                }
                else
                {
                    // Requires ISANA to be "1" and ModuleNumber to be registered either as the
                    // analytical module or as the administration module.
                    return ((m_Param.GetParamValue("ISANA") == "1") &&
              (m_Param.IsModuleRegistered(ModuleNumber, (int)ModuleAnalyticalType.mtAna) ||
               m_Param.IsModuleRegistered(ModuleNumber, (int)ModuleAnalyticalType.mtAdmin)));
                }
            }
        }

        /// <summary>
        /// Returns the TIT1 value of the first matching zone, or an empty string when no zone
        /// matches.
        /// </summary>
        public string SectionName(int sectionnum)
        {
            int i;
            string ZoneSearch = "ZONANA" + sectionnum.ToString();

            for (i = 1; i <= m_Param.SigGlParamZoneCount; i++)
            {
                string str = m_Param.GetSigParamItemValue("GEN", "NAME", i);
                // The name must start with the search text and must not continue with another digit.
                if (str.StartsWith(ZoneSearch) && (str.Length == ZoneSearch.Length || !char.IsDigit(str[ZoneSearch.Length])))
                {
                    return m_Param.GetSigParamItemValue("GEN", "TIT1", i);
                }
            }
            return "";
        }

        /// <summary>
        /// Same lookup as SectionName, returning the zone's USRTYP value.
        /// </summary>
        public string SectionType(int sectionnum)
        {
            int i;
            string ZoneSearch = "ZONANA" + sectionnum.ToString();

            for (i = 1; i <= m_Param.SigGlParamZoneCount; i++)
            {
                string str = m_Param.GetSigParamItemValue("GEN", "NAME", i);
                // Section 1 matches ZONANA1 or ZONANA1A but not ZONANA12, so sections 1 and 12
                // stay distinct.
                if (str.StartsWith(ZoneSearch) && (str.Length == ZoneSearch.Length || !char.IsDigit(str[ZoneSearch.Length])))
                {
                    return m_Param.GetSigParamItemValue("GEN", "USRTYP", i);
                }
            }
            return "";
        }

        /// <summary>
        /// Same lookup again, returning the zone's LEN value as text without parsing it.
        /// </summary>
        public string SectionLength(int sectionnum)
        {
            int i;
            string ZoneSearch = "ZONANA" + sectionnum.ToString();

            for (i = 1; i <= m_Param.SigGlParamZoneCount; i++)
            {
                string str = m_Param.GetSigParamItemValue("GEN", "NAME", i);
                if (str.StartsWith(ZoneSearch) && (str.Length == ZoneSearch.Length || !char.IsDigit(str[ZoneSearch.Length])))
                {
                    return m_Param.GetSigParamItemValue("GEN", "LEN", i);
                }
            }
            return "";
        }

        public int SectionsCount
        {
            get {                
                int i;
                int n = 0;

                for (i = 1; i <= m_Param.SigGlParamZoneCount; i++)
                {
                    string str = m_Param.GetSigParamItemValue("GEN", "NAME", i);
                    // Counts every zone whose name starts with ZONANA, whatever follows, so the
                    // count need not match the section numbers that the Section methods accept.
                    if ((str != "") && (str.Length >=  6) && (str.Substring(0, 6) == "ZONANA"))
                    {
                        n++;
                    }
                }
                return n;
            }
        }
    }
}
