/*
 * Wraps a DataTable as a COM-visible, cursor-style result set. A SqlCommand's reader is loaded
 * into the table, and the cursor is then reset to the first row. Callers read fields either at the
 * current row, which GotoTop and ReadNext move, or at an explicit row index. Every field read goes
 * through GetRowData and ConvertData, which return the type's default for bad indexes, unknown
 * columns, DBNull or failed conversions instead of throwing.
 */
using System.Data.SqlClient;
using System;
using System.Data;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Sql
{
    /// <summary>
    /// The fixed Guid keeps the COM class identity stable across builds.
    /// </summary>
    [ComVisible(true)]
    [Guid("A68D3740-17B8-4D18-BC03-C7C8376CF245")]
    public class SqlComDataTable: ISqlComDataTable
    {
        #region Public method.
        public SqlComDataTable()
        {
            table = new DataTable();
        }
        ~SqlComDataTable()
        {
            table.Clear();
        }
        public int GetRowCount()
        {
            return table.Rows.Count;
        }
        public int GetIndex()
        {
            return rowIndex;
        }
        public int GetColumnCount()
        {
            return table.Columns.Count;
        }
        public string GetColumnName(int index)
        {
            // Unlike the field getters, this has no range check, so an invalid index throws from
            // the column collection.
            return table.Columns[index].ColumnName;
        }
        #endregion
        #region Internal method.
        /// <summary>
        /// Returns false instead of throwing and keeps the exception in fillExpection, which is
        /// reset first so an earlier failure does not outlive a later success.
        /// </summary>
        internal bool FillData(SqlCommand command)
        {
            // Clear the previous error.
            fillExpection = null;
            try
            {
                // Get data.
                SqlDataReader reader = command.ExecuteReader();
                // Fill data.
                FillData(reader);
                return true;
            }
            catch(Exception ex)
            {
                // Set error.
                fillExpection = ex;
                return false;
            }
        }
        internal void FillData(SqlDataReader reader)
        {
            // Clearing first means a failed load does not leave rows from the previous query.
            table.Clear();
            try
            {
                table.Load(reader);
            }
            finally
            {
                // Closing in finally releases the reader even when Load throws.
                reader.Close();
            }
            // Runs after loading so the cursor reflects the new row count.
            GotoTop();
        }
        #endregion
        #region GetFieldByIdx
        public Decimal GetFieldDecimalByIdx(string key, int index)
        {
            return GetRowData<Decimal>(key, index);
        }
        public int GetFieldIntByIdx(string key, int index)
        {
            return GetRowData<int>(key, index);
        }
        public string GetFieldStringByIdx(string key, int index)
        {
            return GetRowData<string>(key, index);
        }
        public string GetFieldDateInStringByIdx(string key, string format, int index)
        {
            // A missing column or DBNull yields default(DateTime), so a "yyyy-MM-dd" format
            // returns "0001-01-01" rather than null.
            return GetRowData<DateTime>(key, index).ToString(format);
        }
        #endregion

        private T GetRowData<T>(string key, int index) 
        {
             // Is the index in the range.
            if(index < 0 || index >= table.Rows.Count)
                return default;
            // Get the column index.
            int column_index = table.Columns.IndexOf(key);
            // Is not a valid key.
            if(column_index < 0)
               return default;
            // Get the value.
            object value = table.Rows[index][column_index];
            // DBNull is checked before conversion, so null database values become default(T),
            // which is null for string and 0 for int or decimal.
            if (value == DBNull.Value)
                return default;
            else
                return ConvertData<T>(value);
        }
        #region Current row access.
        public string GetFieldDateInString(string key, string format)
        {
            return GetData<DateTime>(key).ToString(format);
        }

        public decimal GetFieldDecimal(string key)
        {
            return GetData<decimal>(key);
        }
        public int GetFieldInt(string key)
        {
            return GetData<int>(key);
        }

        private T ConvertData<T>(object value)
        {
            // Is the same type.
            if (value is T)
                return (T)value;
            // DbType date to string.
            if (value is DbType && (DbType)value == DbType.Date && typeof(T) == typeof(string))
            {
                DateTime t = (DateTime)value;
                return (T)(object)t.ToString("yyyy-MM-dd");
            }
            // DateTime to string.
            if (value is DateTime && typeof(T) == typeof(string))
            {
                DateTime t = (DateTime)value;
                // A DateTime read as string always uses this fixed format and ignores culture.
                return (T)(object)t.ToString("yyyy-MM-dd HH:mm:ss");
            }
            try
            {
                // Convert to the desired type.
                return (T)Convert.ChangeType(value, typeof(T));               
            }
            // Exception.
            catch (InvalidCastException)
            {
                // Only cast and format failures are mapped to default; any other exception, such
                // as an overflow, reaches the caller.
                return default;
            }
            catch (FormatException)
            {
                return default;
            }
        }

        private T GetData<T>(string key)
        {
            return GetRowData<T>(key, rowIndex);
        }
        
        public string GetFieldString(string key)
        {
            // Reads at the cursor; before GotoTop or past the end, the range check in GetRowData
            // yields null.
            return GetRowData<string>(key, rowIndex);
        }
     
        /// <summary>
        /// Move to first record in the table.
        /// </summary>
        public void GotoTop()
        {
            // Go to the first row in the table.
            rowIndex = table.Rows.Count > 0 ? 0 : -1;
        }
        
        /// <summary>
        /// Move to the next record in the table.
        /// </summary>
        /// <returns>The end of file state after moving.</returns>
        public bool ReadNext()
        {
            // Is not a valid record.
            if (rowIndex >= table.Rows.Count)
                return false;
            // Next record.
            rowIndex++;
            // Is the end of file reached.
            return IsEOF();
        }
        /// <summary>
        /// Is past the last record.
        /// </summary>
        public bool IsEOF()
        {
            // Check end of file.
            return rowIndex >= table.Rows.Count || table.Rows.Count == 0;
        }
        #endregion
        #region Private member.
        /// <summary>
        /// The constructor replaces this initial instance.
        /// </summary>
        DataTable table = new DataTable();
        /// <summary>
        /// -1 means there is no current row, either before any load or when the table is empty.
        /// </summary>
        int rowIndex = -1;
        private Exception fillExpection;
        #endregion
    }
}
