/*
 * Hands out ErrorCode objects by code string, each stamped with this collection's language and
 * database, so that its resolution and description lookups use them. Count reports how many
 * entries the dictionary holds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SolnoMex.Classes.Inner_Object
{
    [Guid("01cddb29-aecc-44e8-b240-139753abfc6d")] 
    [ComVisible(true)]
    public class ErrorCodes : IErrorCodes
    {
        System.Collections.Generic.Dictionary <string  ,ErrorCode >m_ColErrorCode  = new System.Collections.Generic.Dictionary<string, ErrorCode >();
        private string m_WbLanguage = "";
        public string WbLanguage
        {
            get
            {
                return m_WbLanguage;
            }
            set
            {
                m_WbLanguage = value;
            }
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

        /// <summary>
        /// When the key is absent, TryGetValue leaves m_ErrorCode null, and the new object made in
        /// that case is not stored, so each such call returns a fresh instance and Count does not
        /// change. Language, database and code are reapplied on every call, and a null code makes
        /// TryGetValue throw ArgumentNullException.
        /// </summary>
        public ErrorCode  Item(string The_Error)
        {
            if( m_ColErrorCode!= null)
            {
                ErrorCode m_ErrorCode;
                m_ColErrorCode.TryGetValue(The_Error, out m_ErrorCode );
                if(m_ErrorCode  == null)
                {
                    m_ErrorCode  = new ErrorCode ();
                }
                m_ErrorCode.WbLanguage = m_WbLanguage;
                m_ErrorCode.CurrentDB = CurrentDB;
                m_ErrorCode.CurrentErrorCode = The_Error;
                return (m_ErrorCode );
            }
            return null;
        }
        public int Count()
        {
            if (m_ColErrorCode != null)
            {
                return m_ColErrorCode.Count;
            }
            return 0;
        }

    }
}
