/*
 * Exposes one record of the CONFLICTS table through COM as a warning whose fields are read live
 * from a shared database connection. Before each read, and before SetResolution writes,
 * ActiveConflict runs the same query, moves to its top and skips to the record whose 1-based
 * position was given through the Code setter. Reads return the CODE, COMMENT or ACTION field of
 * that record. SetResolution writes ACTION only when the value is allowed for the record's code.
 * CurrentDB must be set before use, or each member logs an error and returns a default.
 */
using System;
using System.Runtime.InteropServices;
using SolnoMex.Classes;
using SolnoMex.Classes.Inner_Object;
using SolnoMex.Tools;

namespace SolnoMex.Classes.Inner_Object
{
	[Guid("517c4188-c806-4a60-8e26-9d8452741095")]
    [ComVisible(true)]
	public class Warning : IWarning
    {
        /// <summary>
        /// pParam keeps the text given to the Param setter, while pCode keeps the text given to the
        /// Code setter, which ActiveConflict parses as the record position.
        /// </summary>
        private string pParam = "";
		private string pCode = "";
		private DBClass_ADS m_currentDB = null;
		
        internal DBClass_ADS CurrentDB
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
        /// Writing sets the record position, not the stored code. Reading moves to that record and
        /// returns its CODE field, or "" with a logged error when there is no connection.
        /// </summary>
        public string Code
		{
			set
			{
				pCode = value;
			}
			get
			{
				ActiveConflict();
				if(m_currentDB == null)
				{
					ObdalinObject64.Log.Error = "No database object";
					return "";
				}
				return m_currentDB.GetFieldValue("CONFLICTS->CODE").ToString();
			}
		}
		
        /// <summary>
        /// Reading moves to the record and returns its COMMENT field, so the value comes from the
        /// database and not from the text that was written.
        /// </summary>
        public string Param
		{
			set
			{
				pParam = value;
			}
			get
			{
				ActiveConflict();
				if(m_currentDB == null)
				{
					ObdalinObject64.Log.Error = "No database object";
					return "";
				}
				return m_currentDB.GetFieldValue("CONFLICTS->COMMENT").ToString();
			}
		}
        
		/// <summary>
		/// True when the ACTION field of the record holds anything other than whitespace, so any
		/// resolution written earlier counts as repaired.
		/// </summary>
		public bool IsRepaired
		{
			get
			{
				ActiveConflict();
				if(m_currentDB == null)
				{
					ObdalinObject64.Log.Error = "No database object";
					return false;
				}
				return (m_currentDB.GetFieldValue("ACTION").ToString().Trim() != "");
			}
		}
		
		public Enumerations.TypeSolution SetResolution
		{
			set
			{
				bool fieldputst = false;
				string VALIDCODE = "";
				if(m_currentDB == null)
				{
					ObdalinObject64.Log.Error = "No database object";
					return;
				}
				ActiveConflict();
				// Reading Code moves to the record again and returns its CODE field. Each known
				// code maps to a comma list of resolution numbers it allows.
				switch(Code.Trim())
				{
					case "ACC_MISS" : 
						VALIDCODE = "3"; 
						break;
					case "MEM_DIFF" : 
						VALIDCODE = "2,4"; 
						break;
					case "DOC_NUM" : 
						VALIDCODE = "2,4,6"; 
						break;
					case "SEQ_RUPT" : 
						VALIDCODE = "1"; 
						break;
					case "DBK_TYP" : 
						VALIDCODE = "3"; 
						break;
					case "TAB_MOD" : 
						VALIDCODE = "2"; 
						break;
					case "CUR_ERR" : 
						VALIDCODE = "2"; 
						break;
					case "PER_CLO" : 
						VALIDCODE = "1"; 
						break;
					case "DOC_SIM" : 
						VALIDCODE = "2,5"; 
						break;
					case "ZON_GLA" : 
						VALIDCODE = "1"; 
						break;
					case "SAM_FIL" : 
						VALIDCODE = "7"; 
						break;
					case "FILE_REV" : 
						VALIDCODE = "7"; 
						break;
					case "MANQUE_DATA" : 
						VALIDCODE = ""; 
						break;
					case "NOT_FILL" : 
						VALIDCODE = "3"; 
						break;
					case "ANF_MOD" : 
						VALIDCODE = "2,4"; 
						break;
					case "ACN_MIS" : 
						VALIDCODE = "3"; 
						break;
					case "ANA_BAL" : 
						VALIDCODE = "1"; 
						break;
					case "LANG_ERR" : 
						VALIDCODE = "7"; 
						break;
					case "OUT_DAT" : 
						VALIDCODE = "1"; 
						break;
					case "OUT_BKY" : 
						VALIDCODE = "1"; 
						break;
					case "ACC_MOD" : 
						VALIDCODE = "2,4"; 
						break;
					case "GLAN_INC" : 
						VALIDCODE = "4"; 
						break;
					case "DOC_ANA" : 
						VALIDCODE = "2,4,6"; 
						break;
					case "VAT_LOCK" : 
						VALIDCODE = "1"; 
						break;
					default : 
						VALIDCODE = ""; 
						break;
				}
				// A value is accepted when its number appears in that list. For example, MEM_DIFF
				// with 4 finds "4" in "2,4" and writes "4", while MANQUE_DATA and unknown codes
				// accept nothing. The flush and unlock below run in every case.
				if(VALIDCODE.IndexOf(((int)value).ToString()) != - 1)
				{
					fieldputst = m_currentDB.PutFieldValue("ACTION",((int)value).ToString());
				}
				m_currentDB.FlushAndUnLock();
			}
		}

        /// <summary>
        /// Returns ACTION as an integer, or -1 when there is no connection or the field does not
        /// convert.
        /// </summary>
        public int GetResolution
		{
			get
			{
				if(m_currentDB == null)
				{
					ObdalinObject64.Log.Error = "No database object";
					return - 1;
				}
				ActiveConflict();
				try
				{
					return Convert.ToInt32(m_currentDB.GetFieldValue("ACTION"));
				}
				catch(Exception e)
				{
					ObdalinObject64.Log.Error = e.Message;
					return - 1;
				}
			}
		}
		
		/// <summary>
		/// Text in pCode that is not an integer leaves the position at 1, the first record. For
		/// example, "3" skips 2 records from the top and lands on the third.
		/// </summary>
		private void  ActiveConflict()
		{
			IntPtr CurPos = IntPtr.Zero;
			int intPos = 1;
			if(m_currentDB == null)
			{
				ObdalinObject64.Log.Error = "No database object";
                return;
            }
			m_currentDB.AddQuery("CONFLICTS", "WCOUNT", "CONFLENUM", "", 0, "1W", "1W", "NO COMMENT");
			m_currentDB.ActivateQuery("WCOUNT");
			m_currentDB.MoveTop();
			CurPos = m_currentDB.GetCurrentSelectedIndexHandle;
			try
			{
				intPos = Convert.ToInt32(pCode);
			}
			catch(Exception)
			{
			}
			m_currentDB.AdsSkipToPos(CurPos, intPos -1);
		}
	}
}
