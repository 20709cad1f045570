using System;

namespace SolnoMex.Tools
{
    /// <summary>
    /// The members of the table layer that DBClass_ADS hands on, and the ADS-mode engine:
    /// the same BrideVio layer with the connection type "ADS", keeping its state in the owner.
    /// </summary>
    internal partial class DBClass_SQL
    {
        internal DBClass_SQL(DBClass_ADS owner)
        {
            mBrideVio.TypeOfConnection = "ADS";
            m_Owner = owner;
        }

        internal void SetBrideVio(Obdalin.Database.BrideVio brideVio)
        {
            brideVio.TypeOfConnection = mBrideVio.TypeOfConnection;
            mBrideVio = brideVio;
        }

        /// <summary>DBClass_ADS opens the USERS table of an ADS installation with the same key step.</summary>
        internal bool SetPasswordOfEngine(string key) => SetPassword(key);

        public override unsafe int GetAllTables(ref IntPtr[] tablesHandle, int* tablesNumber)
        {
            int count = tablesHandle.Length;
            int[] handles = new int[count];
            int bReturn = mBrideVio.GetAllTable(ref count, ref handles);
            for (int i = 0; i < count && i < tablesHandle.Length; i++)
                tablesHandle[i] = new IntPtr(handles[i]);
            *tablesNumber = bReturn == 0 ? count : 0;
            return bReturn;
        }

        /// <summary>A table that failed to open as corrupted gets its indexes rebuilt.</summary>
        private void TryToFixCorruptedTable(string filename)
        {
            int hTable = 0;
            if (mBrideVio.OpenTable(HandleLocalConnection.ToInt32(), filename, "FIXTABLE", 2, 1, 0, 2, 1, ref hTable) == 0)
            {
                mBrideVio.Reindex(hTable);
                mBrideVio.CloseTable(hTable);
            }
        }
    }
}
