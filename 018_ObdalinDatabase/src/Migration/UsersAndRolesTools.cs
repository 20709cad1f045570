/*
 * Manages the SQL Server logins, roles and users the migration needs. These are a generic server
 * login with broad server rights, licence logins with fewer rights, each in its own server role,
 * and a database role with a mapped user in each database. Passwords are not stored; they are
 * recomputed from the server name, plus the licence when one is given, through
 * SQLTools.GetHashString. Most checks are single T-SQL batches that create an object only when a
 * system view shows it is missing, so they can run again on a server that is already set up.
 */
using System.Data.SqlClient;
using System;
using System.Data.SqlTypes;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Migration
{
    [ComVisible(false)]
    public static class UsersAndRolesTools
    {
        private const string Licence_Guid = "LICENCE-SALT-PLACEHOLDER";
        private const string Generic_Guid = "GENERIC-SALT-PLACEHOLDER";

        /// <summary>
        /// Fixed name of the generic server login; CheckUserUsed and GrantTo compare against it.
        /// </summary>
        internal const string GenericUserName = "ZALRINEX_GENERIC";

        /// <summary>
        /// None is the constructor's default and means "infer from the connection string".
        /// CheckUserUsed itself only returns Generic, Licence or Other.
        /// </summary>
        public enum TypeOfUser
        {
            Generic,
            Licence,
            Other,
            None,
            AdminTCPPwd,
            Unknown
        }

        /// <summary>
        /// Windows authentication counts as Other whatever the user ID. The exact generic name is
        /// tested before the prefix because it also starts with that prefix and would otherwise be
        /// classed as Licence.
        /// </summary>
        public static TypeOfUser CheckUserUsed(SqlConnectionStringBuilder cs)
        {
            if (cs.IntegratedSecurity)
            {
                return TypeOfUser.Other;
            }
            else
            {
                if (cs.UserID == GenericUserName)
                {
                    return TypeOfUser.Generic;
                }
                else if (cs.UserID.StartsWith("ZALRINEX_"))
                {
                    return TypeOfUser.Licence;
                }
                else
                {
                    return TypeOfUser.Other;
                }
            }
        }

        public static TypeOfUser CheckUserUsed(string cs)
        {
            return CheckUserUsed(new SqlConnectionStringBuilder(cs));
        }

        /// <summary>
        /// Builds one batch with a GRANT line per entry: entry SELECT ON [dbo].[T] with role R
        /// becomes GRANT SELECT ON [dbo].[T] TO [R];. When connected as the generic login and
        /// granting to the generic server role, nothing is sent and true is returned.
        /// </summary>
        public static bool GrantTo(SqlConnection conn, string roleName, string[] grantArray)
        {
            if ((new SqlConnectionStringBuilder(conn.ConnectionString) { TrustServerCertificate = true}).UserID == GenericUserName && roleName == "Obdalin-Server-Role")
            {
                return true;
            }
            StringBuilder sb = new StringBuilder();
            foreach (string s in grantArray)
            {
                sb.AppendLine($"GRANT {s} TO [{roleName}];");
            }
            return SQLTools.SqlExecuteNonQuery(sb.ToString(), conn);
        }

        public static (bool, string) CheckObdalinGenericServerUser(SqlConnection conn)
        {
            return CheckObdalinServerRoleAndUser(conn, string.Empty);
        }

        /// <summary>
        /// A licence code must be exactly eight characters; anything else fails before the server
        /// is contacted.
        /// </summary>
        public static (bool, string) CheckObdalinLicenceServerUser(SqlConnection conn, string licence)
        {
            if (string.IsNullOrEmpty(licence) || licence.Length != 8)
            {
                return (false, "bad licence");
            }
            return CheckObdalinServerRoleAndUser(conn, licence);
        }
        /// <summary>
        /// Opens and disposes its own connection only to read the server name.
        /// </summary>
        internal static string GetGeneratePassword(string cs, string licence = "")
        {
            string result = "";
            using(SqlConnection genconn = new SqlConnection(cs))
            {
                genconn.Open();
                result = GetGeneratePassword(genconn, licence);
                genconn.Close();
            }
            return result;
        }
        internal static string GetGeneratePassword(SqlConnection conn, string licence = "")
        {
            string servername;
            servername = new SqlCommand("SELECT @@SERVERNAME", conn).ExecuteScalar().ToString();


            if (string.IsNullOrWhiteSpace(licence))
            {
                return SQLTools.GetHashString("ZALRINEX@" + SQLTools.GetHashString(servername + "_GENERIC-SALT-PLACEHOLDER"));
            }
            else
            {
                return SQLTools.GetHashString("ZALRINEX@" + SQLTools.GetHashString(licence + servername+"_LICENCE-SALT-PLACEHOLDER"));
            }
        }
        /// <summary>
        /// Returns (true, connection string for the login) or (false, message). The connection
        /// string holds only server, login and password, so no database is selected.
        /// </summary>
        private static (bool, string) CheckObdalinServerRoleAndUser(SqlConnection conn, string licence)
        {
            string login;
            string[] rights;
            string role;
            if (!string.IsNullOrEmpty(licence))
            {
                login = "ZALRINEX_" + licence;
                rights = new string[] {
                    "ADMINISTER BULK OPERATIONS",
                    "CONNECT SQL",
                    "CREATE ANY DATABASE",
                    "VIEW SERVER STATE"
                };

                role = "Obdalin-Server-Role-Lic";

                // For a licence login, the role and login are created while connected as the
                // generic login. A session using another login or Windows authentication is closed
                // and reopened on the same SqlConnection object with generic credentials, so the
                // caller's connection stays switched afterwards.
                SqlConnectionStringBuilder newcs = new SqlConnectionStringBuilder(conn.ConnectionString) { TrustServerCertificate= true};
                if (newcs.IntegratedSecurity || newcs.UserID != GenericUserName)
                {                    
                    SqlConnectionStringBuilder newgencs = new SqlConnectionStringBuilder(conn.ConnectionString) { TrustServerCertificate = true};
                    newgencs.IntegratedSecurity = false;
                    newgencs.UserID = GenericUserName;
                    newgencs.Password = GetGeneratePassword(conn);
                    conn.Close();
                    conn.ConnectionString = newgencs.ConnectionString;
                    conn.Open();
                }
            }
            else   // generic
            {
                login = "ZALRINEX_GENERIC";
                rights = new string[] {
                    "ADMINISTER BULK OPERATIONS",
                    "CONNECT SQL",
                    "CREATE ANY DATABASE",
                    "VIEW SERVER STATE",
                    "ALTER ANY LOGIN",
                    "ALTER ANY SERVER ROLE",
                    "CONTROL SERVER"
                };
                role = "Obdalin-Server-Role";
            }
            // This is the password of the login being ensured, not of the current session.
            string passWord = GetGeneratePassword(conn, licence);

            // Order matters: first the role, then its rights, then the login and its membership in
            // that role.
            if (!CheckAndCreatelServerRole(conn, role))
            {
                return (false, "Cannot create Server Role " + role);
            }

            if (!GrantTo(conn, role, rights))
            {
                return (false, "Cannot grant right to Server Role " + role);
            }

            if (!CheckAndCreateServerLogin(conn, login, passWord, role))
            {
                return (false, "Cannot Create Server Login " + login);
            }

            SqlConnectionStringBuilder newCScript0 = new SqlConnectionStringBuilder();
            newCScript0.DataSource = conn.DataSource;
            newCScript0.UserID = login;
            newCScript0.Password = passWord;
            newCScript0.IntegratedSecurity = false;
            newCScript0.TrustServerCertificate = true;

            return (true, newCScript0.ConnectionString);

        }

        /// <summary>
        /// Creates the role only when sys.server_principals has no role (type R) of that name, so
        /// repeated calls change nothing.
        /// </summary>
        private static bool CheckAndCreatelServerRole(SqlConnection conn, string roleName)
        {
            return SQLTools.SqlExecuteNonQuery(@$"DECLARE @countVal as int
                          SELECT @countVal = count(*) FROM sys.server_principals WHERE [NAME] = '{roleName}' AND [Type] = 'R'
                          IF @countVal = 0
                            BEGIN 
                                CREATE SERVER ROLE [{roleName}]
                            END", conn);
        }

        /// <summary>
        /// Creates the login only when no principal has that name, so an existing login keeps its
        /// current password. Password policy and expiration checks are turned off. Membership in
        /// the role is then added only if it is missing.
        /// </summary>
        private static bool CheckAndCreateServerLogin(SqlConnection conn, string user, string password, string role)
        {
            return SQLTools.SqlExecuteNonQuery(@$"DECLARE @countVal as int
                          SELECT @countVal = COUNT(*) FROM sys.server_principals WHERE [name] = '{user}'
                          IF (@countVal = 0)
                          BEGIN
                            CREATE LOGIN [{user}] WITH PASSWORD = N'{password}',DEFAULT_DATABASE=[master], DEFAULT_LANGUAGE=[us_english], CHECK_EXPIRATION = OFF, CHECK_POLICY = OFF
                          END
                          
                          SELECT @countVal = COUNT(*) 
                          FROM sys.server_role_members rm
                          INNER JOIN sys.server_principals r on r.principal_id = rm.role_principal_id and r.type = 'R'
                          INNER JOIN sys.server_principals m on m.principal_id = rm.member_principal_id
                          WHERE r.name = '{role}' AND m.name = '{user}'
                          IF(@countVal = 0)
                          BEGIN
                            ALTER SERVER ROLE [{role}] ADD MEMBER [{user}]
                          END", conn);
        }

        /// <summary>
        /// Sends a USE for the database, followed by one ALTER AUTHORIZATION per schema, making the
        /// role the owner of each listed schema.
        /// </summary>
        public static bool AuthorizeOnSchemaTo(SqlConnection conn, string databaseRole, string database, string[] authorizeArray)
        {
            StringBuilder sb = new StringBuilder();
            string currentdb = conn.Database;
            sb.AppendLine($"USE [{database}]");
            foreach (string s in authorizeArray)
            {
                sb.AppendLine($"ALTER AUTHORIZATION ON SCHEMA::[{s}] TO [{databaseRole}]");
            }
            return SQLTools.SqlExecuteNonQuery(sb.ToString(), conn);
        }

        /// <summary>
        /// Runs role creation, schema authorization and user mapping in that order. Each step runs
        /// only if the earlier ones succeeded, and the message names the first step that failed.
        /// Returns (true, null) on success.
        /// </summary>
        public static (bool, string) checkObdalinDatabaseRoleAndUser(SqlConnection conn, string database, string user)
        {
            bool result = true;
            string error = null;
            if (!CheckAndCreateDbRole(conn, database, "ZALRINEX-GeneralDatabase-DatabaseRole"))
            {
                result = false;
                error = "cannot create database role ZALRINEX-GeneralDatabase-DatabaseRole";
            }
            string[] authorizeMembersArray = new string[] {"db_owner", "db_ddladmin", "db_datareader", "db_datawriter" };
            if (result == true && !AuthorizeOnSchemaTo(conn, "ZALRINEX-GeneralDatabase-DatabaseRole", database, authorizeMembersArray))
            {
                result = false;
                error = "cannot authorise DB role  ZALRINEX-GeneralDatabase-DatabaseRole";
            }
            if (result == true && !CheckAndCreateDbUser(conn, database, user, "ZALRINEX-GeneralDatabase-DatabaseRole"))
            {
                result = false;
                error = "cannot create database user or add user to role member in DB role ZALRINEX-GeneralDatabase-DatabaseRole";
            }
            return (result, error);
        }
        /// <summary>
        /// Creates the role if sysusers has no SQL role of that name, gives it the db_owner schema
        /// and, at the end of the batch, switches back to the database the connection was on.
        /// </summary>
        public static bool CheckAndCreateDbRole(SqlConnection conn, string database, string roleName)
        {
            string currentdb = conn.Database;

            return SQLTools.SqlExecuteNonQuery(@$"USE [{database}]
                          DECLARE @countVal as int
                          SELECT @countVal = count(*) FROM sysusers WHERE issqlrole = 1 AND [NAME] = '{roleName}'
                          IF @countVal = 0
                            BEGIN 
                                CREATE ROLE [{roleName}]
                            END
                          ALTER AUTHORIZATION ON SCHEMA::[db_owner] TO [{roleName}]
                          USE [{currentdb}]", conn);
        }
        /// <summary>
        /// Doubles closing brackets so the text can sit inside [...]: a]b becomes a]]b. Null stays
        /// null.
        /// </summary>
        private static string QuoteIdentifier(string s)
        {
            return s?.Replace("]", "]]");
        }

        /// <summary>
        /// Doubles single quotes for use inside a T-SQL string literal: it's becomes it''s. Null
        /// stays null.
        /// </summary>
        private static string QuoteLiteral(string s)
        {
            return s?.Replace("'", "''");
        }

        /// <summary>
        /// If no database user is mapped by SID to a SQL login of this name, a user is created for
        /// that login. Otherwise a user without a login is created only when no user of that name
        /// exists. The user then joins the role if not already a member, and the batch returns to
        /// the original database.
        /// </summary>
        public static bool CheckAndCreateDbUser(SqlConnection conn, string database, string user, string roleName)
        {
            string currentdb = QuoteIdentifier(conn.Database);
            string dbId = QuoteIdentifier(database);
            string userId = QuoteIdentifier(user);
            string userLit = QuoteLiteral(user);
            string roleId = QuoteIdentifier(roleName);
            string roleLit = QuoteLiteral(roleName);
            return SQLTools.SqlExecuteNonQuery(@$"USE [{dbId}]
                          DECLARE @user as nvarchar(max)
                          DECLARE @countVal as int
                          
                          SET @user = '{userLit}'
	                      SELECT @countVal = count(*) FROM sysusers u INNER JOIN sys.sql_logins l ON u.sid = l.sid WHERE l.name = '{userLit}'

                          IF @countVal = 0
                            BEGIN 
                                CREATE USER [{userId}] FOR LOGIN [{userId}]  WITH DEFAULT_SCHEMA=[dbo]
                            END
                          ELSE
                            BEGIN
                                SELECT @countVal = count(*) FROM sysusers WHERE [name] = '{userLit}'
                                IF @countVal = 0
                                BEGIN 
                                    CREATE USER [{userId}] WITHOUT LOGIN WITH DEFAULT_SCHEMA=[dbo]
                                END
                            END


                          SELECT @countVal = count(*) 
                          FROM sys.database_role_members rm
                            INNER JOIN sysusers r ON r.uid = rm.role_principal_id
                            INNER JOIN sysusers m ON m.uid = rm.member_principal_id
                          WHERE r.name = '{roleLit}' AND m.name = '{userLit}'
                          IF @countVal = 0
                            BEGIN 
                                ALTER ROLE [{roleId}] ADD MEMBER [{userId}]
                            END
                          USE [{currentdb}]", conn);
        }

        /// <summary>
        /// Checks only the server login, passing the name as a parameter. The name is the generic
        /// login when licence is empty, otherwise the prefixed licence login.
        /// </summary>
        public static bool CheckIfUserExist(SqlConnection conn, string licence)
        {
            string login = UsersAndRolesTools.GenericUserName;
            if (!string.IsNullOrEmpty(licence))
            {
                login = "ZALRINEX_" + licence;
            }
            SqlCommand cmd = new SqlCommand("SELECT  COUNT(*) FROM sys.server_principals WHERE[name] = @name", conn);
            cmd.Parameters.AddWithValue("@name", login);
            return Convert.ToInt32(cmd.ExecuteScalar()) != 0;

        }

    }
}
