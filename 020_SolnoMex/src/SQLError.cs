/*
 * Holds the COM-visible text of an SQL error in a settable Description property, and Clear resets
 * that text to an empty string.
 */
using Microsoft.Office.Interop.Excel;
using System;
using SolnoMex.Tools;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SolnoMex
{
    [Guid("3517cbb9-45cd-466a-a5b8-e9914a0c1e42")]
    [ComVisible(true)]
    public class SQLError : ISQLError
    {
        #region ISQLError Members
        public string Description
        {
            get;
            set;
        }

        public void Clear()
        {
            Description = "";
        }
        #endregion
    }
}
