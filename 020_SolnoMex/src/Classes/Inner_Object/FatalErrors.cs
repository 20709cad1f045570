/*
 * Collection over the fatal conflict records of the CONFLICTS table. Item and LItem return a new
 * FatalError that shares this collection's database and carries the requested position as text; no
 * record is read until the caller reads Code. Count and LCount run the CONFLENUM query under the
 * name FACOUNT and return its record count.
 */
using System;
using System.Runtime.InteropServices;

namespace SolnoMex.Classes.Inner_Object
{
    [Guid("0cbb374e-98c7-496a-967c-d71a00e3b71b")] 
    [ComVisible(true)]
    public class FatalErrors :IFatalErrors
    {
        public FatalError Item(int Range)
        {
            FatalError m_FataError = new FatalError ();
            m_FataError.CurrentDB = CurrentDB;
            m_FataError.Param = Range.ToString();
            m_FataError.Code = Range.ToString();
            return m_FataError;
        }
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
        public int Count
        {
            get
            {
                if (m_CurrentDB == null)
                {
                    ObdalinObject64.Log.Error = ("No database object");
                    return 0;
                }
                else
                {
                    // Each read adds and activates FACOUNT again, which changes the database's
                    // active selection; FatalError.Code activates its own WCOUNT query before
                    // positioning.
                    m_CurrentDB.AddQuery("CONFLICTS", "FACOUNT", "CONFLENUM", "", 0, "1E", "1E", "NO COMMENT");
                    m_CurrentDB.ActivateQuery("FACOUNT");
                    return m_CurrentDB.SelectionRecCount;
                }
            }
        }
        /// <summary>
        /// Behaves like Item but takes a long. A value beyond int range passes through as text and
        /// then makes Convert.ToInt32 in FatalError throw OverflowException when Code is read.
        /// </summary>
        public FatalError  LItem (long Range)
        {
            FatalError  m_FataError = new FatalError ();
            m_FataError.CurrentDB = CurrentDB;
            m_FataError.Param = Range.ToString();
            m_FataError.Code = Range.ToString();
            return m_FataError;
        }
        public long LCount()
        {
            if (m_CurrentDB == null)
            {
                ObdalinObject64.Log.Error = ("No database object");
                return 0;
            }
            else
            {
                m_CurrentDB.AddQuery("CONFLICTS", "FACOUNT", "CONFLENUM", "", 0, "1E", "1E", "NO COMMENT");
                m_CurrentDB.ActivateQuery("FACOUNT");
                return m_CurrentDB.SelectionRecCount;
            }
        }
        
    }
}
