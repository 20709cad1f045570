/*
 * Keeps an ordered, one-based collection of Bookyear objects in an array that grows by one slot
 * per Add. Item falls back to a search by year number, and when that finds nothing it returns a
 * new, empty year that is not stored. CurSocParam is internal so that COM clients cannot reach it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static SolnoMex.ObdalinObject64;
using SolnoMex.Tools;

namespace SolnoMex
{
    /// <summary>
    /// Defines a BookYears object with all its properties and methods
    /// </summary>
    [System.Runtime.InteropServices.Guid("d907670a-21b0-461d-b545-1ab80b582e65")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class BookYears : 
        #region Implements IBookyears
        IBookYears
        #endregion
    {
        /// <summary>
        /// Set the soc param as a private in order not to expose it to the owner COM object (Excel for instance).
        /// </summary>
        private Bookyear[] m_Bookyears = null;
        private SocParam m_curSocParam = null;
        public BookYears()
        {
            if (m_Bookyears != null)
            {
                m_Bookyears = null;
            }
        }

        internal SocParam CurSocParam
        {
            get { return m_curSocParam; }
            set { m_curSocParam = value; }
        }

        public void Add(Bookyear newBookyear)
        {
            if (m_Bookyears == null)
            {
                m_Bookyears = new Bookyear[1];
            }
            else
            {
                // The array is resized on every Add, so appending n years copies the array n - 1
                // times.
                m_Bookyears = (Bookyear[])Tools.Tools.ResizeArray(m_Bookyears, m_Bookyears.Length + 1);
            }

            m_Bookyears[m_Bookyears.Length - 1] = newBookyear;
        }

        public Bookyear Item(int nIndex)
        {
            // Item is one-based: Item(1) returns the first element added. Outside that range it
            // searches by Num, so Item(2007) returns the year whose Num is 2007.
            nIndex--;
            if (m_Bookyears != null && nIndex >= 0 && nIndex < m_Bookyears.Length)
                return m_Bookyears[nIndex];

            Bookyear bookYear = GetBookYearWithBookYearNum(nIndex + 1);
            // An empty ShortName marks a fallback year. It is given the requested number, an empty
            // period list and this collection's SocParam, but it is not added to the array.
            if (bookYear.ShortName == "")
            {
                bookYear.Num = nIndex + 1;
                bookYear.Periods = new List<Period>();
                bookYear.CurSocParam = CurSocParam;
            }
            return bookYear;
        }

        /// <summary>
        /// This is a linear search on Num that returns the first match, or a new default Bookyear
        /// with an empty ShortName when nothing matches or the array is null.
        /// </summary>
        public Bookyear GetBookYearWithBookYearNum(int nIndex)
        {
            if (m_Bookyears != null)
            {
                for (int i = 0; i < m_Bookyears.Count(); i++)
                {
                    if (m_Bookyears[i].Num == nIndex)
                    {
                        return m_Bookyears[i];
                    }
                }
            }
            return new Bookyear();
        }

        public int Count {
            get
            {
                if (m_Bookyears != null) return m_Bookyears.Length;

                return 0;
            }
        }

        /// <summary>
        /// Clear drops the whole array, so Count returns 0 and Item falls back to empty years until
        /// Add is called again.
        /// </summary>
        public void Clear()
        {
            m_Bookyears = null;
        }
    }
}
