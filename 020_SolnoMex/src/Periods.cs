/*
 * Carries the book year and SocParam needed to size that year's period list, plus a reference to
 * one Period; Count is the only derived value, and it is 0 while SocParam is unset.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SolnoMex
{
    internal class Periods  // Pas en ClassInterface && Guid && ComVisible.
    {
        int m_npBookYearNum = 0;
        Period m_The_period = null;
        private SocParam m_SocParam = null;

        public int BookYearNum
        {
            set
            {
                m_npBookYearNum = value;
            }
            get
            {
                return m_npBookYearNum;
            }
        }

        public Period The_period
        {
            set
            {
                m_The_period = value;
            }
            get
            {
                return m_The_period;
            }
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

        public int Count
        {
            get
            {
                if (SocParam != null)
                {
                    // Integer division by the 8-character slot width: a 97-character list gives 12
                    // periods, the extra character being dropped by rounding down.
                    return SocParam.PerLib(m_npBookYearNum.ToString()).Length / 8;
                }
                else
                    return 0;
            }
        }
    }
}
