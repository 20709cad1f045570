/*
 * Records and releases logical locks as rows of a LockRecord table on the SQL connection shared
 * with the SQLClass. Each row is keyed by table alias and a record number: SetOpenTable writes 0
 * for a shared open and -2 for an exclusive open, and RecLock writes a real record number or -1.
 * The engine stamps every row with this machine's name, the process ID and a connection or session
 * id, and the delete methods use those stamps to pick out their own rows. A local list mirrors
 * some of the locks this instance holds, so RecLock can answer without querying. Every method
 * needs the connection the constructor opens to stay open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Obdalin.Database.Class.SQL
{
    public class LockEngine
    {
        /// <summary>
        /// Shared with the SQLClass passed in, not created here; every command in this class runs
        /// on it.
        /// </summary>
        private SqlConnection _mySqlConnection;
        /// <summary>
        /// Entries have the form "Alias RecNo", for example "ORDERS 15" or "ORDERS -2", and are
        /// added only after an insert succeeds.
        /// </summary>
        private List<string> myLockedRecords = new List<string>();
        private SQLClass sqlClass;

        /// <summary>
        /// Written into each inserted row; UnlockAll and CloseTable match on it together with
        /// processID to find this instance's rows.
        /// </summary>
        public string machineName;
        public int processID;

        public LockEngine(SQLClass sql)
        {
            sqlClass = sql;
            this._mySqlConnection = sql.systemSqlConnection;
            processID = System.Diagnostics.Process.GetCurrentProcess().Id;
            machineName = System.Environment.MachineName;
            if (this._mySqlConnection.State != ConnectionState.Open)
            {
                this._mySqlConnection.Open();
            }
        }

        /// <summary>
        /// Returns true if the lock is already cached or was just inserted, and false if another
        /// connection holds a conflicting row. ConnectId is both the owner written into the row and
        /// the connection excluded from the conflict check.
        /// </summary>
        public bool RecLock(string Alias, int RecNo, string UserName, int ConnectId)
        {
            string cmdstring = "";
            if(myLockedRecords.Contains(Alias + " " + RecNo.ToString()))
            {
                return true;
            }
            // With RecNo -1, any row on the alias owned by another connection blocks the lock.
            // Otherwise only the same record number or a negative table-level row blocks it. For
            // RecNo 15, another connection's row 15 or -2 blocks it, while rows 0 or 16 do not.
            if (RecNo == -1)
            {
                cmdstring = "select count(*) from LockRecord where alias=@alias and connectionId <> @connectId";
            }
            else
            {
                cmdstring = "select count(*) from LockRecord where alias=@alias " +
                    " and connectionId <> @connectId" +
                    " and (wb_recno = @recNo or wb_recno < 0)";
            }

            SqlCommand my_sqlCommand = new SqlCommand(cmdstring, this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@alias", Alias ?? "");
            my_sqlCommand.Parameters.AddWithValue("@connectId", ConnectId);
            my_sqlCommand.Parameters.AddWithValue("@recNo", RecNo);
            if ((int)my_sqlCommand.ExecuteScalar() > 0)
            {
                return false;
            }

            if ((int)my_sqlCommand.ExecuteScalar() > 0)
            {
                return false;
            }

            cmdstring = "Insert into LockRecord (Alias,wb_RecNo,DateRegister,UserName,MachineName,ProcessID,ConnectionID) ";
            cmdstring = cmdstring + "values (@alias, @recNo, getdate(), @userName, @machineName, @processID, @connectId)";
            my_sqlCommand = new SqlCommand(cmdstring, this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@alias", Alias ?? "");
            my_sqlCommand.Parameters.AddWithValue("@recNo", RecNo);
            my_sqlCommand.Parameters.AddWithValue("@userName", UserName ?? "");
            my_sqlCommand.Parameters.AddWithValue("@machineName", machineName ?? "");
            my_sqlCommand.Parameters.AddWithValue("@processID", processID);
            my_sqlCommand.Parameters.AddWithValue("@connectId", ConnectId);
            my_sqlCommand.ExecuteNonQuery();
            // Later calls with the same alias and number return true at the cache check without
            // reaching the database.
            myLockedRecords.Add(Alias + " " + RecNo.ToString());

            return true;
        }

        /// <summary>
        /// Deletes every row stamped with this machine, process and the SQLClass spid, whatever the
        /// alias, and then empties the cache.
        /// </summary>
        internal void UnlockAll()
        {
            SqlCommand my_sqlCommand = new SqlCommand("DELETE FROM LockRecord WHERE machinename = @machineName AND processID = @processID AND ConnectionId = @spid", this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@machineName", machineName ?? "");
            my_sqlCommand.Parameters.AddWithValue("@processID", processID);
            my_sqlCommand.Parameters.AddWithValue("@spid", sqlClass.spid);
            my_sqlCommand.ExecuteNonQuery();
            myLockedRecords.Clear();
        }

        /// <summary>
        /// Runs the inactive-session cleanup procedure on the current database first. If any
        /// exclusive row (-2) exists on the alias, nothing is deleted and 5064 is returned.
        /// Otherwise this process and session's rows on the alias are deleted, except the
        /// shared-open row 0, and 0 is returned.
        /// </summary>
        public int UnlockTable(string Alias, string UserName, int ConnectId)
        {
            SqlCommand my_sqlCommand = new SqlCommand("EXEC [ObdalinClassicDB].[dbo].[UnlockRecordsForInactiveSession] @db = @dbName; " +
                         "IF (SELECT COUNT(*) FROM [lockrecord] WHERE alias = @alias AND wb_recno = -2) = 0 BEGIN " +
                         "DELETE FROM [LockRecord] WHERE alias = @alias AND processid = @processID AND wb_recno != 0 AND connectionID = @spid;" +
                         string.Format("SELECT {0};", 0) +
                         "END ELSE BEGIN " +
                         string.Format("SELECT {0};", 5064) +
                         "END", this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@dbName", _mySqlConnection.Database ?? "");
            my_sqlCommand.Parameters.AddWithValue("@alias", Alias ?? "");
            my_sqlCommand.Parameters.AddWithValue("@processID", processID);
            my_sqlCommand.Parameters.AddWithValue("@spid", sqlClass.spid);
            int result = Convert.ToInt32(my_sqlCommand.ExecuteScalar());
            if (result == 0)
            {
                // Example with alias ORDERS: "ORDERS 15" and "ORDERS -2" are removed, "ORDERS 0"
                // stays, and "ORDERS2 3" is untouched because of the trailing space in the prefix.
                myLockedRecords.RemoveAll(x => x.StartsWith(Alias + " ") && x != Alias + " 0");
            }
            return result;
        }

        /// <summary>
        /// Counts every row for the alias, whoever owns it and whatever its record number.
        /// </summary>
        public int GetNumLocks(string Alias)
        {
            SqlCommand my_sqlCommand = new SqlCommand("select count(*) from LockRecord where Alias = @alias ", this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@alias", Alias ?? "");
            return (int)my_sqlCommand.ExecuteScalar();
        }

        /// <summary>
        /// Counts open and table-level rows (wb_recno &lt;= 0) left after the cleanup procedure.
        /// When withMe is false, rows owned by this session's spid are excluded, so the method
        /// answers whether anyone else has the table.
        /// </summary>
        public bool TableIsUse(string tablename, bool withMe = true)
        {
            SqlCommand my_sqlCommand = new SqlCommand(@"EXEC[ObdalinClassicDB].[dbo].[UnlockRecordsForInactiveSession] @db = @dbName
                            SELECT count(*) FROM LockRecord WHERE wb_recno <= 0
                            AND alias = @alias" + (withMe ? "" : " AND ConnectionId != @spid") + ";", this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@dbName", _mySqlConnection.Database ?? "");
            my_sqlCommand.Parameters.AddWithValue("@alias", tablename ?? "");
            my_sqlCommand.Parameters.AddWithValue("@spid", sqlClass.spid);
            return ((int)my_sqlCommand.ExecuteScalar()) > 0;
        }

        /// <summary>
        /// A shared open is blocked only by an existing exclusive row and inserts 0. An exclusive
        /// open is blocked by any row &lt;= 0 and inserts -2. The check and the insert run in one
        /// batch. lockRecno receives the new row's identity from SCOPE_IDENTITY, or -1 when the
        /// open is blocked, so the return value is true only when a row was inserted.
        /// </summary>
        public bool SetOpenTable(string tableName, bool exclusive, out int lockRecno)
        {
            string withExclusive = "wb_RecNo = -2";
            string rec = (0).ToString();
            if (exclusive)
            {
                withExclusive = "wb_RecNo <= 0";
                rec = (-2).ToString();
            }

            SqlCommand my_sqlCommand = new SqlCommand(string.Format(@"
            DECLARE @countOpen INT;
            DECLARE @rec INT;
            SET @rec = -1;
            IF DB_ID('{0}') is not null
            BEGIN
                EXEC [{1}].[dbo].[UnlockRecordsForInactiveSession] @db = @dbName
            END
            SELECT @countOpen = count(*) FROM LockRecord WHERE {2} AND alias = @alias;
            IF (@countOpen = 0)
            BEGIN
               INSERT INTO LockRecord([Alias], [wb_RecNo], [DateRegister], [UserName], [MachineName], [ProcessID], [ConnectionId]) 
                    VALUES(@alias, {3}, GETDATE(), @userName, @machineName, '{4}', {5});
                SET @rec = SCOPE_IDENTITY();
            END
            SELECT @rec as record;", "ObdalinClassicDB", "ObdalinClassicDB",
                withExclusive, rec, processID, sqlClass.spid), this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@dbName", _mySqlConnection.Database ?? "");
            my_sqlCommand.Parameters.AddWithValue("@alias", tableName ?? "");
            my_sqlCommand.Parameters.AddWithValue("@userName", (object)sqlClass.sqlData.wbUser ?? "");
            my_sqlCommand.Parameters.AddWithValue("@machineName", machineName ?? "");
            lockRecno = (int)my_sqlCommand.ExecuteScalar();
            // Only exclusive opens are cached, as "tableName -2", so a later RecLock with -2 on
            // that table returns true from the cache.
            if (rec != (0).ToString() && lockRecno > 0)
            {
                myLockedRecords.Add(tableName + " " + rec);
            }

            return lockRecno > 0;

        }

        /// <summary>
        /// A lockRecno of 0 is treated as no open row and returns false without a query. Otherwise
        /// the method deletes the open row by id, together with every row on that alias stamped
        /// with this machine, process and session. It returns true if any row went.
        /// </summary>
        public bool CloseTable(SQLTable table)
        {
            if (table.lockRecno == 0)
                return false;
           
            SqlCommand my_sqlCommand = new SqlCommand("DELETE FROM lockrecord WHERE id = @lockRecno OR (alias = @alias AND  machinename = @machineName AND processID = @processID AND ConnectionId = @spid)", this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@lockRecno", table.lockRecno);
            my_sqlCommand.Parameters.AddWithValue("@alias", table.name ?? "");
            my_sqlCommand.Parameters.AddWithValue("@machineName", machineName ?? "");
            my_sqlCommand.Parameters.AddWithValue("@processID", processID);
            my_sqlCommand.Parameters.AddWithValue("@spid", sqlClass.spid);
            int id = my_sqlCommand.ExecuteNonQuery();
            // Clears every cached entry for the table, including its "-2" exclusive entry.
            myLockedRecords.RemoveAll(x => x.StartsWith(table.name + " "));
            return id > 0;
        }

        /// <summary>
        /// Permette di far verificare con un'unica chamata al database se la tabella è in uso
        /// senza utilizzare due chiamate di cui una è la chiamata classica TableIsUse
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public bool IsTableExclusive(string tableName)
        {
            // Counts exclusive rows from any connection, without running the inactive-session
            // cleanup that TableIsUse runs.
            SqlCommand my_sqlCommand = new SqlCommand("SELECT count(*) from LockRecord where Alias = @alias and wb_RecNo = -2 ", this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@alias", tableName ?? "");
            return ((int)my_sqlCommand.ExecuteScalar()) > 0;
        }

        public void IsLock()
        {

        }

        /// <summary>
        /// Matches rows by process ID only, not by machine or connection, and removes just the
        /// exact "Alias RecNo" cache entry.
        /// </summary>
        public void UnLockRec(string Alias, int RecNo)
        {
            SqlCommand my_sqlCommand = new SqlCommand("delete from LockRecord where Alias = @alias and ProcessID = @processID and wb_RecNo = @recNo", this._mySqlConnection);
            my_sqlCommand.Parameters.AddWithValue("@alias", Alias ?? "");
            my_sqlCommand.Parameters.AddWithValue("@processID", this.processID);
            my_sqlCommand.Parameters.AddWithValue("@recNo", RecNo);
            my_sqlCommand.ExecuteNonQuery();
            myLockedRecords.RemoveAll(x => x.Equals(Alias + " " + RecNo.ToString()));

        }

    }
}
