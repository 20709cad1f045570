/*
 * Creates and checks the SQL Server principals the Obdalin databases rely on: server roles and
 * logins, database roles and users, and the grants between them. Passwords are not kept anywhere
 * in this code. GetGeneratePassword computes them by hashing @@SERVERNAME, the licence serial when
 * one is given, and a constant. CheckObdalinGenericServerUser and CheckObdalinLicenceServerUser
 * both go through CheckObdalinServerRoleAndUser, which creates the role, grants to it, creates the
 * login, adds the login to the role and returns a connection string.
 * checkObdalinDatabaseRoleAndUser does the matching steps inside one database. Names are placed
 * into T-SQL text through EscapeSqlIdentifier and EscapeSqlLiteral, and every batch runs on the
 * caller's connection.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.Sql;
using Obdalin.Database.Class.SQL;
using Obdalin.Database.Class;

namespace Obdalin.Database.Migration
{
    public static class UsersAndRolesTools
    {
        /// <summary>
        /// Two constants, one per login type; GetGeneratePassword appends them to the text it
        /// hashes.
        /// </summary>
        private const string Licence_Guid = "<LICENCE_SALT_PLACEHOLDER>";
        private const string Generic_Guid = "<GENERIC_SALT_PLACEHOLDER>";
        /// <summary>
        /// The fixed generic login name. It is compared with ==, which is an exact, case-sensitive
        /// string comparison.
        /// </summary>
        internal const string GenericUserName = "ZALRINEX_GENERIC";
        /// <summary>
        /// None means the type has not been chosen; ObdalinClassicDB then calls CheckUserUsed.
        /// </summary>
        public enum TypeOfUser { Generic, Licence, Other, None }
        /// <summary>
        /// The order of checks matters. "ZALRINEX_GENERIC" also starts with "ZALRINEX_", so the generic test
        /// has to come before the licence test. Integrated security wins over any user id.
        /// </summary>
        public static TypeOfUser CheckUserUsed(SqlConnectionStringBuilder cs)
        {
            if (cs.IntegratedSecurity) { return TypeOfUser.Other; }
            if (cs.UserID == GenericUserName) { return TypeOfUser.Generic; }
            // An empty user id, which is the builder's default, fails both tests and gives Other.
            if (cs.UserID.StartsWith("ZALRINEX_")) { return TypeOfUser.Licence; }
            return TypeOfUser.Other;
        }
        public static TypeOfUser CheckUserUsed(String cs) { return CheckUserUsed(new SqlConnectionStringBuilder(cs)); }
        /// <summary>
        /// Doubles each ] so the value can sit inside [ ]; for example, "a]b" becomes [a]]b]. A
        /// null value comes back as null.
        /// </summary>
        internal static string EscapeSqlIdentifier(string value) { return value?.Replace("]", "]]"); }
        /// <summary>
        /// Doubles each ' for use inside a T-SQL string literal; for example, O'Neil becomes
        /// 'O''Neil'.
        /// </summary>
        internal static string EscapeSqlLiteral(string value) { return value?.Replace("'", "''"); }
        /// <summary>
        /// Sends one batch with one GRANT line per entry. For example, entry "SELECT ON [dbo].[T]"
        /// and role R give "GRANT SELECT ON [dbo].[T] TO [R];". Entries are not escaped here, so
        /// any names inside them must already be escaped.
        /// </summary>
        public static bool GrantTo(SqlConnection conn, string roleName, string[] grantArray)
        {
            SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder(conn.ConnectionString);
            // cas du user generic qui ne peut pas se GRANT sur le role
            if (cs.UserID == GenericUserName && roleName == "Obdalin-Server-Role") return true;
            // The bypass above matches only Obdalin-Server-Role, so grants to
            // Obdalin-Server-Role-Lic are always sent.
            StringBuilder sb = new StringBuilder();
            foreach (var item in grantArray)
            {
                sb.AppendLine("GRANT " + item + " TO [" + EscapeSqlIdentifier(roleName) + "];");
            }
            return SQLTools.SqlExecuteNonQuery(sb.ToString(), conn);
        }
        public static (bool succes, string message) CheckObdalinGenericServerUser(SqlConnection conn)
        {
            // An empty licence selects the generic login and the wider set of server rights.
            return CheckObdalinServerRoleAndUser(conn, string.Empty);
        }
        public static (bool succes, string message) CheckObdalinLicenceServerUser(SqlConnection conn, string licence)
        {
            // The serial must be exactly 8 characters. Anything else, null included, is refused
            // before any SQL runs.
            if (string.IsNullOrEmpty(licence) || licence.Length != 8)
            {
                return (false, "bad licence");
            }
            return CheckObdalinServerRoleAndUser(conn, licence);
        }
        /// <summary>
        /// Opens its own connection from cs only to read the server name, then closes it.
        /// </summary>
        internal static string GetGeneratePassword(string cs, string licence = "")
        {
            string mRet = "";
            SqlConnection conn = new(cs);
            conn.Open();
            mRet = GetGeneratePassword(conn, licence);

            conn.Close();

            return mRet;
        }
        internal static string GetGeneratePassword(SqlConnection conn, string licence = "")
        {
            string mRet;
            // @@SERVERNAME is the name SQL Server reports for itself, so the password depends on
            // the server and not on how the client wrote the data source.
            mRet = mRet = new SqlCommand("SELECT @@SERVERNAME", conn).ExecuteScalar().ToString();

            if (!string.IsNullOrWhiteSpace(licence))
            {
                // Hashes twice. The inner hash covers the licence, the server name, "_" and the
                // licence constant; the outer hash covers "ZALRINEX@" followed by the inner
                // result. For example, licence L on server S first hashes "LS_" plus the constant.
                // An empty or whitespace-only licence takes the generic branch.
                return SQLTools.GetHashString("ZALRINEX@" + SQLTools.GetHashString(licence + mRet + "_" + Licence_Guid));
            }
            else
            {
                return SQLTools.GetHashString("ZALRINEX@" + SQLTools.GetHashString(mRet + "_" + Generic_Guid));
            }
        }
        /// <summary>
        /// The order matters: the role must exist before it can receive rights or members, and the
        /// password is computed before the login is created. Returns (false, reason) at the first
        /// failing step, or (true, connection string) when every step succeeds.
        /// </summary>
        private static (bool succes, string message) CheckObdalinServerRoleAndUser(SqlConnection conn, string licence)
        {
            string login;
            string pw;
            string[] grant;
            string role;

            if (!string.IsNullOrEmpty(licence))
            {
                login = $"ZALRINEX_{licence}";
                grant = new string[] { "ADMINISTER BULK OPERATIONS", "CONNECT SQL", "CREATE ANY DATABASE", "VIEW SERVER STATE" };
                role = "Obdalin-Server-Role-Lic";

                SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder(conn.ConnectionString);
                // The licence login is created through the generic login. Unless conn already uses
                // that login, the caller's SqlConnection object is closed and reopened as
                // ZALRINEX_GENERIC, and it stays switched after this method returns.
                if (cs.IntegratedSecurity || cs.UserID != GenericUserName)
                {
                    SqlConnectionStringBuilder csGen = new SqlConnectionStringBuilder(conn.ConnectionString);
                    csGen.IntegratedSecurity = false;
                    csGen.UserID = GenericUserName;
                    // Computed before Close, because GetGeneratePassword needs the open connection
                    // to read @@SERVERNAME.
                    csGen.Password = GetGeneratePassword(conn);
                    conn.Close();
                    conn.ConnectionString=(csGen.ConnectionString);
                    conn.Open();
                }

            }
            else
            {
                login = GenericUserName;
                // Only the generic login gets ALTER ANY LOGIN, ALTER ANY SERVER ROLE and CONTROL
                // SERVER. These rights let it run the licence path above, which creates logins and
                // changes server roles.
                grant = new string[] { "ADMINISTER BULK OPERATIONS", "CONNECT SQL", "CREATE ANY DATABASE", "VIEW SERVER STATE", "ALTER ANY LOGIN", "ALTER ANY SERVER ROLE", "CONTROL SERVER" };
                role = "Obdalin-Server-Role";

            }

            // With an empty licence this yields the generic password; otherwise it yields the
            // licence password.
            pw = GetGeneratePassword(conn, licence);

            if (!CheckAndCreatelServerRole(conn, role))
            {
                return (false, "Cannot create Server Role " + role);
            }
            if (!GrantTo(conn, role, grant))
            {
                return (false, "Cannot grant right to Server Role " + role);
            }

            if (!CheckAndCreateServerLogin(conn, login, pw, role))
            {
                return (false, "Cannot Create Server Login " + login);
            }

            // Only the data source and credentials are set and no catalog, so a connection opened
            // from this string lands on the login's default database.
            SqlConnectionStringBuilder csLic = new SqlConnectionStringBuilder();
            csLic.DataSource = conn.DataSource;
            csLic.UserID = login;
            csLic.Password = pw;
            csLic.IntegratedSecurity = false;

            return (true, csLic.ConnectionString);
        }
        /// <summary>
        /// Creates the role only when no server principal of type R has that name, so calls after
        /// the first change nothing.
        /// </summary>
        private static bool CheckAndCreatelServerRole(SqlConnection conn, string roleName)
        {
            return SQLTools.SqlExecuteNonQuery(@$"DECLARE @countVal as int
                          SELECT @countVal = count(*) FROM sys.server_principals WHERE [NAME] = '{EscapeSqlLiteral(roleName)}' AND [Type] = 'R'
                          IF @countVal = 0
                            BEGIN 
                                CREATE SERVER ROLE [{EscapeSqlIdentifier(roleName)}]
                            END", conn);
        }
        /// <summary>
        /// Works in two idempotent steps: it creates the login only if it is missing, then adds the
        /// login to the role only if it is not already a member. An existing login keeps its
        /// current password, and new logins are created with policy and expiry checks turned off.
        /// </summary>
        private static bool CheckAndCreateServerLogin(SqlConnection conn, string user, string password, string role)
        {
            return SQLTools.SqlExecuteNonQuery(@$"DECLARE @countVal as int
                          SELECT @countVal = COUNT(*) FROM sys.server_principals WHERE [name] = '{EscapeSqlLiteral(user)}'
                          IF (@countVal = 0)
                          BEGIN
                            CREATE LOGIN [{EscapeSqlIdentifier(user)}] WITH PASSWORD = N'{EscapeSqlLiteral(password)}',DEFAULT_DATABASE=[master], DEFAULT_LANGUAGE=[us_english], CHECK_EXPIRATION = OFF, CHECK_POLICY = OFF
                          END
                          
                          SELECT @countVal = COUNT(*) 
                          FROM sys.server_role_members rm
                          INNER JOIN sys.server_principals r on r.principal_id = rm.role_principal_id and r.type = 'R'
                          INNER JOIN sys.server_principals m on m.principal_id = rm.member_principal_id
                          WHERE r.name = '{EscapeSqlLiteral(role)}' AND m.name = '{EscapeSqlLiteral(user)}'
                          IF(@countVal = 0)
                          BEGIN
                            ALTER SERVER ROLE [{EscapeSqlIdentifier(role)}] ADD MEMBER [{EscapeSqlIdentifier(user)}]
                          END", conn);
        }
        /// <summary>
        /// The USE line is placed ahead of the ALTER AUTHORIZATION lines so the whole batch runs in
        /// the given database. Each named schema then gets databaseRole as its owner.
        /// </summary>
        public static bool AuthorizeOnSchemaTo(SqlConnection conn, string databaseRole, string database, string[] authorizeArray)
        {
            StringBuilder sb = new StringBuilder();

            string dbActual = conn.Database;

            sb.AppendLine("USE [" + EscapeSqlIdentifier(database) + "]");
            foreach (var item in authorizeArray)
            {
                sb.AppendLine("ALTER AUTHORIZATION ON SCHEMA::[" + EscapeSqlIdentifier(item) + "] TO [" + EscapeSqlIdentifier(databaseRole) + "]");
            }

            return SQLTools.SqlExecuteNonQuery(sb.ToString(), conn);
        }
        /// <summary>
        /// Creates the role, authorizes the schemas and creates the user, in that order, and skips
        /// the remaining steps once one fails. The message stays null on success.
        /// </summary>
        public static (bool Successed, string Message) checkObdalinDatabaseRoleAndUser(SqlConnection conn, string database, string user)
        {
            // Database role
            bool succes = true;
            String message = null;
            if (!CheckAndCreateDbRole(conn, database, "ZALRINEX-GeneralDatabase-DatabaseRole"))
            {
                succes = false;
                message = "cannot create database role ZALRINEX-GeneralDatabase-DatabaseRole";
            }
            string[] authorize = new string[] { "db_owner", "db_ddladmin", "db_datareader", "db_datawriter" };
            if (succes && !AuthorizeOnSchemaTo(conn, "ZALRINEX-GeneralDatabase-DatabaseRole", database, authorize))
            {
                succes = false;
                message = "cannot authorise DB role  ZALRINEX-GeneralDatabase-DatabaseRole";
            }
            if (succes && !CheckAndCreateDbUser(conn, database, user, "ZALRINEX-GeneralDatabase-DatabaseRole"))
            {
                succes = false;
                message = "cannot create database user or add user to role member in DB role ZALRINEX-GeneralDatabase-DatabaseRole";
            }
            return (succes, message);
        }
        /// <summary>
        /// Creates the role in the given database if sysusers has no SQL role of that name, and
        /// gives it the db_owner schema. The batch then uses USE to return to the database conn was
        /// on, so the caller's context is kept.
        /// </summary>
        public static bool CheckAndCreateDbRole(SqlConnection conn, string database, string roleName)
        {
            string dbActual = conn.Database;
            return SQLTools.SqlExecuteNonQuery(@$"USE [{EscapeSqlIdentifier(database)}]
                          DECLARE @countVal as int
                          SELECT @countVal = count(*) FROM sysusers WHERE issqlrole = 1 AND [NAME] = '{EscapeSqlLiteral(roleName)}'
                          IF @countVal = 0
                            BEGIN 
                                CREATE ROLE [{EscapeSqlIdentifier(roleName)}]
                            END
                          ALTER AUTHORIZATION ON SCHEMA::[db_owner] TO [{EscapeSqlIdentifier(roleName)}]
                          USE [{EscapeSqlIdentifier(dbActual)}]", conn);
        }
        /// <summary>
        /// Looks up a database user mapped to the SQL login by sid; sys.sql_logins lists only SQL
        /// Server authentication logins. If no such user exists, one is created for the login. If
        /// one exists but no user has this name, a user without login is created under the name.
        /// The user is then added to the role unless already a member, and the batch ends back on
        /// the starting database.
        /// </summary>
        public static bool CheckAndCreateDbUser(SqlConnection conn, string database, string user, string roleName)
        {
            string dbActual = conn.Database;
            return SQLTools.SqlExecuteNonQuery(@$"USE [{EscapeSqlIdentifier(database)}]
                          DECLARE @user as nvarchar(max)
                          DECLARE @countVal as int
                          
                          SET @user = '{EscapeSqlLiteral(user)}'
	                      SELECT @countVal = count(*) FROM sysusers u INNER JOIN sys.sql_logins l ON u.sid = l.sid WHERE l.name = '{EscapeSqlLiteral(user)}'

                          IF @countVal = 0
                            BEGIN 
                                CREATE USER [{EscapeSqlIdentifier(user)}] FOR LOGIN [{EscapeSqlIdentifier(user)}]  WITH DEFAULT_SCHEMA=[dbo]
                            END
                          ELSE
                            BEGIN
                                SELECT @countVal = count(*) FROM sysusers WHERE [name] = '{EscapeSqlLiteral(user)}'
                                IF @countVal = 0
                                BEGIN 
                                    CREATE USER [{EscapeSqlIdentifier(user)}] WITHOUT LOGIN WITH DEFAULT_SCHEMA=[dbo]
                                END
                            END


                          SELECT @countVal = count(*) 
                          FROM sys.database_role_members rm
                            INNER JOIN sysusers r ON r.uid = rm.role_principal_id
                            INNER JOIN sysusers m ON m.uid = rm.member_principal_id
                          WHERE r.name = '{EscapeSqlLiteral(roleName)}' AND m.name = '{EscapeSqlLiteral(user)}'
                          IF @countVal = 0
                            BEGIN 
                                ALTER ROLE [{EscapeSqlIdentifier(roleName)}] ADD MEMBER [{EscapeSqlIdentifier(user)}]
                            END
                          USE [{EscapeSqlIdentifier(dbActual)}]", conn);
        }
        /// <summary>
        /// Counts server principals named ZALRINEX_GENERIC, or ZALRINEX_&lt;licence&gt; when a
        /// licence is given. The name is passed as a parameter rather than written into the SQL
        /// text.
        /// </summary>
        public static bool CheckIfUserExist(SqlConnection conn, string licence)
        {
            string userName = GenericUserName;
            if (!string.IsNullOrEmpty(licence))
            {
                userName = $"ZALRINEX_{licence}";
            }
            SqlCommand countCmd = new SqlCommand("SELECT  COUNT(*) FROM sys.server_principals WHERE[name] = @name", conn);
            countCmd.Parameters.AddWithValue("@name", userName);
            return Convert.ToInt32(countCmd.ExecuteScalar()) != 0;
        }
    }
}
