/*
 * Holds an Intrastat DBF table in an in-memory DataTable, tracks whether that copy has been
 * edited, and writes it back to disk. LoadIntrastat opens the file exclusively at a path built
 * from the regime and period, builds columns from the file's field information plus a
 * record-number column, and reads every record. SaveDataToTable backs up the open table to a temp
 * file, then drops and recreates the file and appends each row. If any step throws, it restores
 * the backup. hdlFile is the shared open handle, and 0 means no table is open.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Obdalin.Database;

namespace Obdalin.Intrastat.Classes
{
  public class IntrastatData
  {
    private WbDatabase db;

    internal SharedProperties properties;
    internal System.Data.DataTable dataTable;
    /// <summary>
    /// Set to true by any column change, row change or row deletion, and cleared only after a
    /// successful load or save.
    /// </summary>
    internal bool modifiedValues { get; private set; }

    /// <summary>
    /// Handle of the table opened under the alias INTRA; OpenIntrastatTable and CloseIntrastatTable
    /// test it against 0.
    /// </summary>
    internal int hdlFile { get; private set; }
    public IntrastatData(SharedProperties properties)
    {
      this.properties = properties;
      this.db = properties.database;
      // Named without a forced extension, so in a SQL folder the name carries no ".DBF".
      dataTable = new DataTable(GetIntrastatFileName(false));
      dataTable.ColumnChanged += DataTable_ColumnChanged;
      dataTable.RowChanged += DataTable_RowChanged;
      dataTable.RowDeleting += DataTable_RowDeleting;
    }

    private void DataTable_RowDeleting(object sender, DataRowChangeEventArgs e)
    {
      modifiedValues = true;
    }

    private void DataTable_RowChanged(object sender, DataRowChangeEventArgs e)
    {
      modifiedValues = true;
    }

    private void DataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
    {
      modifiedValues = true;
    }

    /// <summary>
    /// Creates the Intrastat DBF table
    /// </summary>
    /// <param name="pathFile"></param>
    /// <param name="autoOpenFile"></param>
    /// <returns></returns>
    internal bool CreateIntrastatTable(string pathFile = null, bool autoOpenFile = false)
    {
      // An empty path falls back to the default location, with ".DBF" forced.
      if (string.IsNullOrEmpty(pathFile))
        pathFile = GetIntrastatPathFile(true);
      // A throwaway alias for a table that is created and closed at once; autoOpen uses the fixed
      // alias INTRA and first closes the current handle, because the new handle replaces hdlFile.
      string tableName = "T" + Path.GetRandomFileName().Substring(0, 7);
      if (autoOpenFile)
      {
        tableName = "INTRA";
        CloseIntrastatTable();
      }

      // Each field is name,type,length,decimals, separated by semicolons; WEIGHT, QTY and AMOUNT
      // are numeric with 2 decimals, and TRANSACT's width comes from the shared properties.
      string fieldsList = $"JNL,C,6,0;" +
                          $"NUMBER,C,8,0;" +
                          $"COUNTRY,C,2,0;" +
                          $"CUSTID,C,10,0;" +
                          $"FAMILY,C,1,0;" +
                          $"TRANSACT,C,{properties.GetLenghtOfTransac()},0;" +
                          $"EXPEDIT,C,1,0;" +
                          $"ARTID,C,1,0;" +
                          $"LIB,C,40,0;" +
                          $"STATID,C,8,0;" +
                          $"DLVTERM,C,3,0;" +
                          $"REGIO,C,1,0;" +
                          $"WEIGHT,N,15,2;" +
                          $"QTY,N,15,2;" +
                          $"UNIT,C,10,0;" +
                          $"AMOUNT,N,15,2;" +
                          $"ORIGIN,C,2,0;" +
                          $"VATNUMBER,C,15,0;";
      int hdlTable = db.CreateTable(pathFile, tableName, fieldsList);
      // Only a negative handle counts as failure; without autoOpen the result is whether closing
      // the new table succeeded.
      if (hdlTable >= 0)
      {
        if (autoOpenFile)
        {
          hdlFile = hdlTable;
          return true;
        }
        else
          return db.CloseTable(hdlTable);
      }
      return false;
    }

    /// <summary>
    /// Create and populate Intrastat table for selected period
    /// </summary>
    /// <returns>true if successful</returns>
    internal bool CreateIntrastatTableFromObdalin()
    {
      CreateIntrastatDataFromObdalin creator = new CreateIntrastatDataFromObdalin(this);
      return creator.Generate();
    }

    /// <summary>
    /// Returns the filename of the intrastat file for the pricipal attributes specified
    /// </summary>
    internal string GetIntrastatFileName(bool forceExtention)
    {
      // Example: regime 3 and period "ABC" give "IS3ABC   " in a SQL folder without
      // forceExtention, else "IS3ABC   .DBF"; PadRight never truncates longer periods.
      string fileName = "IS" + ((int)properties.regimeSelected).ToString()
                        + properties.CivilPeriodTo.PadRight(6) 
                        + (properties.database.isSqlFolder && !forceExtention ? "" : ".DBF");
      return fileName;
    }

    /// <summary>
    /// Returns the full path to the intrastat file for the pricipal attributes specified
    /// </summary>
    internal string GetIntrastatPathFile(bool forceExtention = false)
    {
      // Files live under the company path in an INTRASTAT subfolder.
      return Path.Combine(properties.CompagnyPath, "INTRASTAT", GetIntrastatFileName(forceExtention));
    }

    /// <summary>
    /// Saves data to the new Intrastat DBF file
    /// </summary>
    /// <returns>true if successful</returns>
    internal bool SaveDataToTable()
    {
      //Save to a temp file
      string tempFile = Path.Combine(Path.GetTempPath(), Path.GetTempFileName());
      // The copy made next is the backup that the catch block copies back over the file.
      bool okSave = true;
      try
      {
        // Copy the table to a temp table.
        int hdlTempFile = db.wbDatabaseFolder.CopyTable(hdlFile, 2, tempFile);
        // Close table before copying it back.
        CloseIntrastatTable();
        if (!db.wbDatabaseFolder.DropTable(GetIntrastatPathFile(false)))
          throw new Exception("Cannot delete table");
        // Recreating with autoOpen leaves hdlFile on the new, empty table built from the fixed
        // field list.
        if (!CreateIntrastatTable("", true))
          throw new Exception("Error creating Intrastat table");
        // Copy columns to correct structure.
        foreach (DataRow row in dataTable.Rows)
        {
          db.wbDatabaseFolder.AppendRecord(hdlFile);
          foreach (DataColumn col in dataTable.Columns)
          {
            // columnLine is the record number added by LoadIntrastat, not a field of the file.
            if (col.ColumnName.Equals("columnLine"))
              continue;
            // Bool columns match neither branch, so they are not written.
            if (col.DataType == typeof(string))
            {
              db.SetStringValue(hdlFile, col.ColumnName, row[col.Ordinal].ToString());
            }
            else if (col.DataType == typeof(decimal) || col.DataType == typeof(int))
            {
              // Numbers go through their string form, so DBNull (which prints as "") or any
              // unparsable value is written as 0.
              if (!double.TryParse(row[col.Ordinal].ToString(), out double value))
                value = 0;
              db.SetDoubleValue(hdlFile, col.ColumnName, value);
            }
          }
        }
        db.FlushTable(hdlFile);
        // The flag is cleared only after the flush, so a failed save leaves the edits marked as
        // unsaved.
        this.modifiedValues = false;
      }
      catch (Exception)
      {
        // Restore: close the recreated table, copy the backup over the path with overwrite, and
        // reopen it.
        okSave = false;
        CloseIntrastatTable();
        db.wbDatabaseFolder.TableCopy(tempFile, GetIntrastatPathFile(false), true);
        OpenIntrastatTable();
      }
      finally
      {
        // The temp backup is removed whether or not the save succeeded.
        db.wbDatabaseFolder.TableDelete(tempFile);
      }
      return okSave;
    }

    /// <summary>
    /// Open Intrastat table
    /// </summary>
    /// <returns></returns>
    private bool OpenIntrastatTable()
    {
      // A table that is already open is kept as is; a new one opens exclusively under the alias
      // INTRA.
      if (hdlFile == 0)
      {
        if (!db.OpenTable(GetIntrastatPathFile(false), "INTRA", out int newhdl, Database.AdsOpenTableOptions.ADS_EXCLUSIVE))
          return false;
        this.hdlFile = newhdl;
      }
      return true;
    }

    /// <summary>
    /// Load Intrastat data from current Intrastatdbf table to Intrastat record
    /// </summary>
    internal bool LoadIntrastat()
    {
      // Handlers are detached so that filling the table does not set modifiedValues; they are
      // reattached after the rows are read.
      dataTable.ColumnChanged -= DataTable_ColumnChanged;
      dataTable.RowChanged -= DataTable_RowChanged;
      dataTable.RowDeleting -= DataTable_RowDeleting;
      dataTable.Rows.Clear();
      object value = null;
      // Closing first forces a fresh open, so the load reflects the file as it is on disk.
      CloseIntrastatTable();

      if (!OpenIntrastatTable())
        return false;
      else
      {
        dataTable.Columns.Clear();
        // Stores each row's record number; SaveDataToTable skips this column.
        dataTable.Columns.Add("columnLine", typeof(Int64));
        (string, Database.AdsFieldType, int, int)[] infocols = db.GetFieldsInformation(hdlFile);
        foreach ((string, Database.AdsFieldType, int, int) infocol in infocols)
        {
          DataColumn newCol = new DataColumn(infocol.Item1);
          // The original field type, size and decimals are kept on the column for later use.
          newCol.ExtendedProperties.Add("AdsType", infocol.Item2.ToString());
          newCol.ExtendedProperties.Add("AdsSize", infocol.Item3);
          newCol.ExtendedProperties.Add("AdsDecimals", infocol.Item4);
          // LOGICAL maps to bool, INTEGER to int, NUMERIC and DOUBLE to decimal, and every other
          // type to string.
          switch (infocol.Item2)
          {
            case Database.AdsFieldType.LOGICAL:
              newCol.DataType = typeof(bool);
              newCol.MaxLength = 1;
              break;
            case Database.AdsFieldType.INTEGER:
              newCol.DataType = typeof(int);
              break;
            case Database.AdsFieldType.NUMERIC:
            case Database.AdsFieldType.DOUBLE:
              newCol.DataType = typeof(decimal);
              break;
            default:
              newCol.DataType = typeof(string);
              break;
          }
          this.dataTable.Columns.Add(newCol);
        }

        db.wbDatabaseFolder.GotoTop(hdlFile);
        while (!db.IsTableEOF(hdlFile))
        {
          DataRow row = this.dataTable.NewRow();
          foreach (DataColumn col in this.dataTable.Columns)
          {
            value = null;
            if (col.ColumnName.Equals("columnLine"))
            {
              int recnum = 0;
              db.wbDatabaseFolder.GetRecordNum(hdlFile, 1, ref recnum);
              value = recnum;
            }
            else if (col.DataType == typeof(string))
            {
              // Reads up to 500 characters and trims the DBF padding.
              value = db.GetStringValue(hdlFile, col.ColumnName, 500).TrimEnd();
            }
            else if (col.DataType == typeof(decimal) || col.DataType == typeof(int))
            {
              // Int and decimal columns are both read as double; the DataRow converts the value to
              // the column's type on assignment.
              double val = db.GetDoubleValue(hdlFile, col.ColumnName);
              value = val;
            }

            // Bool columns get no value and stay DBNull.
            if (value != null)
            {
              row[col.Ordinal] = value;
            }

          }
          dataTable.Rows.Add(row);
          // Advances one record; the loop ends at end-of-file.
          db.wbDatabaseFolder.Skip(hdlFile, 1);
        }
        dataTable.ColumnChanged += DataTable_ColumnChanged;
        dataTable.RowChanged += DataTable_RowChanged;
        dataTable.RowDeleting += DataTable_RowDeleting;
        modifiedValues = false;
        return true;
      }
    }

    internal bool CloseIntrastatTable()
    {
      bool closeOk = true;
      // With nothing open this returns true; otherwise the handle is reset to 0 even if the close
      // fails.
      if (hdlFile != 0)
      {
        closeOk = db.CloseTable(hdlFile);
        hdlFile = 0;
      }
      return closeOk;
    }

  }
}
