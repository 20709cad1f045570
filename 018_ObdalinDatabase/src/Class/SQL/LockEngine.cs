/*
 * Keeps record and table locks as rows in the server's LockRecord table, shared by all clients of
 * the database. Each row carries an alias, a wb_RecNo, the user, machine, process ID and
 * connection ID. A positive wb_RecNo locks one record, 0 marks a shared table open, and -2 marks
 * an exclusive open. RecLock checks for conflicting rows from other connections before inserting.
 * SetOpenTable and CloseTable manage table-level rows, and the unlock methods delete rows owned by
 * this process. myLockedRecords keeps "alias recno" keys for locks this instance believes it
 * holds, so repeated RecLock calls skip the server.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Obdalin.Database.Interfaces;

namespace Obdalin.Database.Class.SQL
{
    [ComVisible(false)]
    public class LockEngine
    {
        private SqlConnection _mySqlConnection;
        private SQLClass sqlClass;
        public System.Int32 processID;
        public System.String machineName;
        /// <summary>
        /// Keys are the alias and record number joined by one space, for example "CLIENTS 42". This
        /// format is what the prefix removals in UnlockTable and CloseTable rely on.
        /// </summary>
        private List<string> myLockedRecords = new List<string>();

        /// <summary>
        /// Uses the SQLClass system connection for all lock queries and opens it if needed. Process
        /// ID and machine name are captured once and stamped on every row this instance inserts.
        /// </summary>
        public LockEngine(SQLClass sql)
        {
            sqlClass = sql;

            _mySqlConnection = sql.systemSqlConnection;

            processID = Process.GetCurrentProcess().Id;
            machineName =System.Environment.MachineName;
            if (_mySqlConnection.State != ConnectionState.Open)
                _mySqlConnection.Open();
        }

        /// <summary>
        /// Returns true if the lock is held, either from the cache or after inserting a new row.
        /// Returns false when another connection's row conflicts.
        /// </summary>
        public bool RecLock(string Alias, int RecNo, string UserName, int ConnectId)
        {
            string sql = "";

            // Check if the record is already lock
            if (myLockedRecords.Contains(Alias + " " + RecNo.ToString()))
                return true;

            // On verifie si la record est déjà vérouillé
            if (RecNo == -1)
                sql = "select count(*) from LockRecord where alias=@alias and connectionId <> " + ConnectId.ToString();
            else
                sql = "select count(*) from LockRecord where alias=@alias and connectionId <> " + ConnectId.ToString() + " and (wb_recno =" + RecNo.ToString() + " or wb_recno < 0)";

            SqlCommand mySqlCmd = new SqlCommand(sql, _mySqlConnection);
            mySqlCmd.Parameters.AddWithValue("@alias", Alias ?? "");
            int countOcc = Convert.ToInt32(mySqlCmd.ExecuteScalar());
            if (countOcc > 0)
                return false;

            countOcc = Convert.ToInt32(mySqlCmd.ExecuteScalar());
            if (countOcc > 0)
                return false;

            // We can set a lock the record
            sql = "Insert into LockRecord (Alias,wb_RecNo,DateRegister,UserName,MachineName,ProcessID,ConnectionID) ";
            // The row stores RecNo as given, so -1 inserts a row with wb_RecNo -1. That row blocks
            // other connections' record locks through the "wb_recno < 0" test.
            sql = sql + "values (@alias," + RecNo.ToString() + ",getdate()" + ",@userName,@machineName," + processID.ToString() + "," + ConnectId.ToString() + ")";
            mySqlCmd = new SqlCommand(sql, _mySqlConnection);
            mySqlCmd.Parameters.AddWithValue("@alias", Alias ?? "");
            mySqlCmd.Parameters.AddWithValue("@userName", UserName ?? "");
            mySqlCmd.Parameters.AddWithValue("@machineName", machineName ?? "");
            mySqlCmd.ExecuteNonQuery();
            myLockedRecords.Add(Alias + " " + RecNo.ToString());
            return true;
        }

        /// <summary>
        /// Deletes every row stamped with this machine, process and the SQLClass spid, whatever the
        /// alias, then empties the cache.
        /// </summary>
        internal void UnlockAll()
        {
            //Delete all the locks set for recordset and/or table

            SqlCommand mySqlCmd = new SqlCommand(@$"DELETE FROM LockRecord WHERE machinename = @machineName AND processID={processID} AND ConnectionId = {sqlClass.spid}", _mySqlConnection);
            mySqlCmd.Parameters.AddWithValue("@machineName", machineName ?? "");
            mySqlCmd.ExecuteNonQuery();
            // Clear the list of locked records
            myLockedRecords.Clear();
        }

        /// <summary>
        /// Runs the inactive-session cleanup procedure first. If no exclusive (-2) row exists for
        /// the alias, it deletes this process's non-zero rows on this spid, including its record
        /// locks and any -1 row, and returns FCH_SETTOPSUCCESS. Otherwise it returns
        /// FCH_FILEALREADYLOCKED and deletes nothing, even when the -2 row belongs to this process.
        /// </summary>
        public int UnlockTable(string Alias, string UserName, int ConnectId)
        {
            //Delete all the locks set for recordset and/or table
            SqlCommand mySqlCmd = new SqlCommand(@$"EXEC [ObdalinClassicDB].[dbo].[UnlockRecordsForInactiveSession] @db = @databaseName; "
                + "IF (SELECT COUNT(*) FROM [lockrecord] WHERE alias=@alias AND wb_recno = -2) = 0 "
                + @"BEGIN "
                + @$"DELETE FROM [LockRecord] WHERE alias=@alias AND processid = {processID} AND wb_recno != 0 AND connectionID = {sqlClass.spid};"
                + @$"SELECT {(int)FileError.FCH_SETTOPSUCCESS};"
                + @"END "
                + @"ELSE "
                + "BEGIN "
                + @$"SELECT {(int)FileError.FCH_FILEALREADYLOCKED};"
                + "END", _mySqlConnection);
            mySqlCmd.Parameters.AddWithValue("@databaseName", _mySqlConnection.Database ?? "");
            mySqlCmd.Parameters.AddWithValue("@alias", Alias ?? "");
            int result = Convert.ToInt32(mySqlCmd.ExecuteScalar());
            // To remove from locked records
            if (result == (int)FileError.FCH_SETTOPSUCCESS)
                myLockedRecords.RemoveAll(x => x.StartsWith(Alias + " "));
            return result;
        }

        /// <summary>
        /// Counts all rows for the alias from every connection, including table-open rows with
        /// wb_RecNo 0 or -2.
        /// </summary>
        public int GetNumLocks(string Alias)
        {
            string sql = "select count(*) from LockRecord where Alias=@alias ";
            SqlCommand mySqlCmd = new SqlCommand(sql, _mySqlConnection);
            mySqlCmd.Parameters.AddWithValue("@alias", Alias ?? "");
            return Convert.ToInt32(mySqlCmd.ExecuteScalar());
        }

        /// <summary>
        /// True if any table-level row (wb_recno &lt;= 0) exists for the table. With withMe false,
        /// rows on this instance's spid are ignored, so only other sessions count.
        /// </summary>
        public bool TableIsUse(string tablename, bool withMe = true)
        {
            SqlCommand mySqlCmd = new SqlCommand(@$"EXEC[ObdalinClassicDB].[dbo].[UnlockRecordsForInactiveSession] @db = @databaseName
                            SELECT count(*) FROM LockRecord WHERE wb_recno <= 0
                            AND alias = @tableName{(withMe ? "" : " AND ConnectionId != " + sqlClass.spid.ToString())};", _mySqlConnection);
            mySqlCmd.Parameters.AddWithValue("@databaseName", _mySqlConnection.Database ?? "");
            mySqlCmd.Parameters.AddWithValue("@tableName", tablename ?? "");
            return Convert.ToInt32(mySqlCmd.ExecuteScalar()) > 0;
        }

        /// <summary>
        /// Tries to register an open of the table. Shared opens fail only if an exclusive -2 row
        /// exists. Exclusive opens fail if any row with wb_RecNo &lt;= 0 exists, including shared
        /// opens. lockRecno receives the new row's identity, or -1 when nothing was inserted. The
        /// method returns true only for a positive id.
        /// </summary>
        public bool SetOpenTable(string tableName, bool exclusive, out int lockRecno)
        {
            string recordValueQuery = "wb_RecNo = -2";
            string recordValue = "0";

            if (exclusive)
            {
                recordValueQuery = "wb_RecNo <= 0";
                recordValue = "-2";
            }
            SqlCommand mySqlClient = new SqlCommand(@$"
            DECLARE @countOpen INT;
            DECLARE @rec INT;
            SET @rec = -1;
            IF DB_ID('ObdalinClassicDB') is not null
            BEGIN
                EXEC [ObdalinClassicDB].[dbo].[UnlockRecordsForInactiveSession] @db = @databaseName
            END
            SELECT @countOpen = count(*) FROM LockRecord WHERE {recordValueQuery} AND alias = @tableName;
            IF (@countOpen = 0)
            BEGIN
               INSERT INTO LockRecord([Alias], [wb_RecNo], [DateRegister], [UserName], [MachineName], [ProcessID], [ConnectionId]) 
                    VALUES(@tableName, {recordValue}, GETDATE(), @userName, @machineName, '{processID}', {sqlClass.spid});
                SET @rec = SCOPE_IDENTITY();
            END
            SELECT @rec as record;", _mySqlConnection);
            mySqlClient.Parameters.AddWithValue("@databaseName", _mySqlConnection.Database ?? "");
            mySqlClient.Parameters.AddWithValue("@tableName", tableName ?? "");
            mySqlClient.Parameters.AddWithValue("@userName", sqlClass.sqlData.wbUser ?? "");
            mySqlClient.Parameters.AddWithValue("@machineName", machineName ?? "");

            // to not re-allocate a lock already existing
            if (recordValue != "0")
                myLockedRecords.Add(tableName + " " + recordValue);

            lockRecno = Convert.ToInt32(mySqlClient.ExecuteScalar());
            return lockRecno > 0;
        }

        /// <summary>
        /// Returns false without a query when the table has no lock id. Otherwise it deletes the
        /// row with that id and every row this machine, process and spid hold for the table name,
        /// then drops the table's cached keys.
        /// </summary>
        public bool CloseTable(SQLTable table)
        {
            if (table.lockRecno == 0)
                return false;

            SqlCommand mySqlClient = new SqlCommand(@$"DELETE FROM lockrecord WHERE id = {table.lockRecno} OR (alias = @tableName AND  machinename = @machineName AND processID = {processID} AND ConnectionId = {sqlClass.spid})", _mySqlConnection);
            mySqlClient.Parameters.AddWithValue("@tableName", table.name ?? "");
            mySqlClient.Parameters.AddWithValue("@machineName", machineName ?? "");
            var returnvalue = mySqlClient.ExecuteNonQuery();
            // To remove from locked records
            myLockedRecords.RemoveAll(x => x.StartsWith(table.name + " "));
            return returnvalue > 0;
        }

        /// <summary>
        /// True when any connection, this one included, holds an exclusive -2 row for the table.
        /// </summary>
        public bool IsTableExclusive(string tableName)
        {
            SqlCommand mySqlClient = new SqlCommand("SELECT count(*) from LockRecord where Alias=@tableName and wb_RecNo = -2 ", _mySqlConnection);
            mySqlClient.Parameters.AddWithValue("@tableName", tableName ?? "");
            return Convert.ToInt32(mySqlClient.ExecuteScalar()) > 0;
        }

        public void IsLock()
        {
        }

        /// <summary>
        /// Deletes the row by alias, process ID and record number only. A lock taken by another
        /// connection of the same process is removed too.
        /// </summary>
        public void UnLockRec(string Alias, int RecNo)
        {
            string sql = "delete from LockRecord where Alias=@alias and ProcessID=" + processID.ToString() + " and wb_RecNo=" + RecNo.ToString();
            SqlCommand mySqlCmd = new SqlCommand(sql, _mySqlConnection);
            mySqlCmd.Parameters.AddWithValue("@alias", Alias ?? "");
            mySqlCmd.ExecuteNonQuery();
            // To remove from locked records
            myLockedRecords.RemoveAll(x => x.Equals(Alias + " " + RecNo.ToString()));
        }
    }
}
