/*
 * Holds one book year: its names, archive flag, number and period list, plus a SocParam used to
 * classify the year relative to the latest one. getPeriod and getPeriodsCount read the list
 * without throwing when it is missing or the index is out of range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolnoMex.Tools;

namespace SolnoMex
{
    /// <summary>
    /// BookYear object
    /// </summary>
    [System.Runtime.InteropServices.Guid("73960e05-28b0-4857-b64d-a87285967e1b")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Bookyear
    {
        public IList<Period> Periods
        {
            get { return m_Periods; }
            set { m_Periods = value; }
        }

        public int getPeriodsCount
        {
            get
            {
                // Returns 0 when no period list has been assigned.
                if (m_Periods != null) return m_Periods.Count;

                return 0;
            }
        }

        public Period getPeriod(int nIndex)
        {
            // An index outside the list, or a missing list, returns a new Period carrying this
            // year's SocParam, with BookYearNum set to nIndex + 1.
            if (m_Periods != null && nIndex >= 0 && nIndex < m_Periods.Count)
                return m_Periods.ElementAt(nIndex);

            Period period = new Period();
            period.SocParam = CurSocParam;
            period.BookYearNum = nIndex + 1;

            return period;
        }

        public IList<Period> m_Periods = null;

        private SocParam m_curSocParam = null;

        public Bookyear()
        {
            ShortName = "";
            LongName = "";
            IsArchive = false;
            Num = 0;
        }
        public string ShortName { get; set; }

        public string LongName { get; set; }

        public bool IsArchive { get; set; }

        public int Num { get; set; }

        internal SocParam CurSocParam
        {
            get { return m_curSocParam; }
            set { m_curSocParam = value; }
        }

        public string ValYear()
        {
            return Tools.Tools.ValYear(Num);
        }

        /// <summary>
        /// Determine the 'indice' of the book year
        /// </summary>
        /// <param name="BookYearNum"></param>
        /// <returns></returns>
        public int SigIndiceOfYear(int BookYearNum = 0)
        {
            // The result compares the year with BookyearCount. It is 1 when there is a single year
            // or the year is one before the last, 2 when it is the last, and 0 otherwise. With 3
            // years, year 3 gives 2, year 2 gives 1, and year 1 gives 0. Without SocParam it logs
            // an error and returns -1.
            if (CurSocParam == null)
            {
                ObdalinObject64.Log.Error = "No Soc Param initialized";
                return -1;
            }

            if (BookYearNum == 0) BookYearNum = CurSocParam.CurrentBookYearNum;

            if (CurSocParam.BookyearCount == 1)
            {
                return 1;
            }
            if (CurSocParam.BookyearCount - BookYearNum == 1)   // no archive
            {
                return 1;
            }
            if (CurSocParam.BookyearCount - BookYearNum == 0)
            {
                return 2;
            }

            return 0;
        }
    }
}
