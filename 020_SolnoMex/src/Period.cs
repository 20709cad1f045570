/*
 * Exposes an accounting period to COM, taking its label and its two-digit number from the period
 * list string that SocParam.PerLib returns for the book year. That string is read as 8-character
 * blocks after one leading character. Name cuts a block out by index, and NumOfPeriod turns the
 * position of a matched name back into a block number. SocParam must be assigned first; without it
 * both lookups give an empty string.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace SolnoMex
{
    [Guid("3bd52ecc-1c6e-47e2-8c64-d17296c4aab6")]
    [ComVisible(true)]
    public class Period : IPeriod
    {
        /// <summary>
        /// When set, this value replaces the label built from the period list; null means the label
        /// is rebuilt on each read.
        /// </summary>
        private string m_Name = null;
        private int m_pNumber = 0;
        private int m_pBookYearNum = 0;
        private SocParam m_SocParam = null;

        public string Name
        {
            get
            {
                if (m_Name == null)
                {
                    string Chaine = "";
                    if (SocParam == null)
                        return "";
                    // Book year 99 takes everything after the first 8 characters rather than a
                    // single block.
                    if (m_pBookYearNum == 99)
                    {
                        Chaine = SocParam.PerLib(m_pBookYearNum.ToString()).Substring(8);
                    }
                    else
                    {
                        Chaine = SocParam.PerLib(m_pBookYearNum.ToString());
                        // Block n starts at n*8+1. For example, index 2 reads characters 17 to 24,
                        // so the list must hold at least 25 characters; a shorter list is returned
                        // whole.
                        if (Chaine.Length >= ((m_pNumber * 8) + 9))
                        {
                            Chaine = Chaine.Substring((m_pNumber * 8) + 1, 8);
                        }
                    }
                    return Chaine;
                }
                else
                    return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public int BookYearNum
        {
            set
            {
                m_pBookYearNum = value;
            }
            get
            {
                return m_pBookYearNum;
            }
        }

        public int index
        {
            set
            {
                m_pNumber = value;
            }
            get
            {
                return m_pNumber;
            }
        }

        public string ListOfPeriods()
        {

            if (SocParam != null)
            {
                return SocParam.PerLib(m_pBookYearNum.ToString());
            }
            else
                return "";

        }

        public string NumOfPeriod(string NamePeriod)
        {
            string Periode = "";
            int iPeriode;
            if (m_SocParam == null)
            {
                ObdalinObject64.Log.Error = "No socparam initialized";
                return "";
            }

            // Names that begin with these prefixes map straight to closing period 99 without
            // searching the list.
            if (NamePeriod != "" && (NamePeriod.IndexOf("Clô", 0) == 0 || NamePeriod.IndexOf("Afs", 0) == 0 || NamePeriod.IndexOf("Clo", 0) == 0))
            {
                Periode = "99"; /* Numéro de bouclement */
            }
            else
            {
                // The search ignores case and starts at position 1. A match at position 17 gives
                // "18", then (18-1)/8 = 2, padded to "02". A miss gives -1+1, which is "0".
                Periode = m_SocParam.PerLib(m_pBookYearNum.ToString()).ToUpper().IndexOf(NamePeriod.ToUpper(), 1) + 1 + "";
                if (Periode == "0")  // Pas trouvé
                {
                    return "";
                }
                iPeriode = Convert.ToInt32(Periode);
                iPeriode = iPeriode - 1;
                iPeriode = iPeriode / 8;
                Periode = iPeriode.ToString();
                if (Convert.ToInt32(Periode) < 10)
                {
                    Periode = "0" + Periode;
                }
            }
            return Periode;
        }

        internal SocParam SocParam
        {
            get
            {
                return m_SocParam;
            }

            set
            {
                m_SocParam = value;
            }
        }
    }
}
