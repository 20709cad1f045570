/*
 * Exposes the code and comment of one row of the CONFLICTS table through a database wrapper. Each
 * read of Code or Param first calls ActiveFatal, which builds a query on that table, moves to its
 * top and skips by the stored position, then reads one field. The setters only store strings, and
 * the getters never return those strings. Code must hold an integer string before either getter
 * runs, or Convert.ToInt32 throws; the default empty string does so.
 */
using System;
using System.Runtime.InteropServices;

namespace SolnoMex.Classes.Inner_Object
{
    [Guid("f4391853-f13f-4711-95ca-4561b117f287")] 
    [ComVisible(true)]
    public class FatalError : IFatalError
    {
        /// <summary>
        /// Stored by the Param setter; the getter ignores it and reads the database.
        /// </summary>
        private string pParam = "";
        /// <summary>
        /// Row position, set through Code and converted to an integer in ActiveFatal.
        /// </summary>
        private string pCode = "";

        private SolnoMex.Tools.DBClass_ADS m_currentDB = null;

        internal SolnoMex.Tools.DBClass_ADS CurrentDB
        {
            get
            {
                return m_currentDB;
            }
            set
            {
                m_currentDB = value;
            }
        }

        /// <summary>
        /// Positions on the row at pCode before reading, as Code does.
        /// </summary>
        public string Param
        {
            get
            {
                ActiveFatal();
                // ActiveFatal has already logged the missing database, so this logs the same error
                // again before returning an empty string.
                if (m_currentDB == null)
                {
                    ObdalinObject64.Log.Error = ("No database object");
                    return "";

                }
                else
                {
                    return m_currentDB.GetFieldValue("CONFLICTS->COMMENT").ToString();
                }
            }
            set
            {
                pParam = value;
            }
        }

        public string Code
        {
            get
            {
                ActiveFatal();
                if (m_currentDB == null)
                {
                    ObdalinObject64.Log.Error = ("No database object");
                    return "";
                }
                else
                {
                    return m_currentDB.GetFieldValue("CONFLICTS->CODE").ToString();
                }
            }
            set
            {
                pCode = value;
            }
        }
        private void ActiveFatal()
        {
            if ( m_currentDB== null )
            {
                ObdalinObject64.Log.Error = ("No database object");
                return;
            }
            m_currentDB .AddQuery ("CONFLICTS", "WCOUNT", "CONFLENUM", "", 0, "1E", "1E", "NO COMMENT");
            m_currentDB.ActivateQuery("WCOUNT");
            m_currentDB.MoveTop();
            System.IntPtr WCount = m_currentDB.GetCurrentSelectedIndexHandle;
            // For example, a pCode of "3" becomes 3, and 2 is passed to AdsSkipToPos from the top
            // row.
            int lRange = Convert.ToInt32(pCode);
            m_currentDB.AdsSkipToPos(WCount, lRange - 1);
        }




    }
}
