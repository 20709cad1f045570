/*
 * Acts as a COM collection over the CONFLICTS records of a shared database connection, handing out
 * Warning objects that read their record by 1-based position.
 */
using Microsoft.Vbe.Interop.Forms;
using System;
using System.Runtime.InteropServices;
using SolnoMex.Tools;

namespace SolnoMex.Classes.Inner_Object
{
	[Guid("69a8aef5-867f-4a97-a6a5-1fb5884dea21")]
    [ComVisible(true)]
	public class Warnings : IWarnings
    {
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
		/// The returned Warning gets the collection's CurrentDB, the same way LItem passes
		/// the connection on.
		/// </summary>
		public Warning Item(int Range)
		{
			Warning e = new Warning();
			e.CurrentDB = CurrentDB;
			e.Param = Range.ToString();
			e.Code = Range.ToString();
			return e;
		}
		
		/// <summary>
		/// Runs the same query that Warning uses to position itself, so Count gives the number of
		/// positions a Warning can address. It returns -1 when there is no connection.
		/// </summary>
		public int Count
		{
			get
			{
				if(m_currentDB == null)
				{
					ObdalinObject64.Log.Error = "No database object";
					return - 1;
				}
				m_currentDB.AddQuery("CONFLICTS", "WCOUNT", "CONFLENUM", "", 0, "1W", "1W", "NO COMMENT");
				m_currentDB.ActivateQuery("WCOUNT");
				return m_currentDB.SelectionRecCount;
			}
		}
		
		/// <summary>
		/// Same as Item: Range becomes the 1-based position of the record the Warning reads.
		/// </summary>
		public Warning LItem(int Range)
		{
			Warning e = new Warning();
			e.CurrentDB = CurrentDB;
			e.Param = Range.ToString();
			e.Code = Range.ToString();
			return e;
		}
		
		/// <summary>
		/// Same query and result as Count, returned as a long.
		/// </summary>
		public long LCount
		{
			get
			{
				if(m_currentDB == null)
				{
					ObdalinObject64.Log.Error = "No database object";
					return - 1;
				}
				m_currentDB.AddQuery("CONFLICTS", "WCOUNT", "CONFLENUM", "", 0, "1W", "1W", "NO COMMENT");
				m_currentDB.ActivateQuery("WCOUNT");
				return m_currentDB.SelectionRecCount;
			}
		}
	}
}
