/*
 * Describes one SQL Server connection that can be serialized as XML attributes, and builds
 * connection strings from it. IsValid checks that the parts needed for the chosen authentication
 * type are present. Three string properties produce the same key-value form: with the configured
 * database, with no database, or with master as the catalog. Clone and CopyTo copy the five stored
 * settings into a new or an existing instance.
 */
using log4net;
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.DAL
{
    [Serializable]
    public class ConnectionOM
    {
        #region Public properties
        /// <summary>
        /// XmlSerializer uses these attribute names; XML written with other names would not fill
        /// these properties.
        /// </summary>
        [XmlAttribute("authType")]
        public SqlAuthenticationType AuthenticationType { get; set; }
        [XmlAttribute("serverName")]
        public String ServerName { get; set; }
        [XmlAttribute("databaseName")]
        public String DatabaseName { get; set; }
        [XmlAttribute("usernameName")]
        public String UserName { get; set; }
        [XmlAttribute("passwordName")]
        public String Password { get; set; }
        public Boolean IsValid
        {
            get
            {
                // Server and database are always required, and a user name only for SQL
                // authentication; the password is never checked. Example: WindowsAuth with server
                // and database set is valid even without a user name.
                if (String.IsNullOrEmpty(ServerName) || String.IsNullOrEmpty(DatabaseName)) return false;
                if (AuthenticationType == SqlAuthenticationType.SqlAuthentication)
                {
                    if (String.IsNullOrEmpty(UserName)) return false;
                }
                return true;
            }
        }
        public String ConnectionString
        {
            get
            {
                // Example: server "srv", database "db", user "u", password "p" and SQL
                // authentication give "Server=srv;User ID=u;Password=p;Integrated
                // Security=false;Initial Catalog=db". User ID and Password are written even for
                // Windows authentication, and a null value adds nothing after the "=".
                StringBuilder sbr = new StringBuilder();
                sbr.Append("Server=").Append(ServerName);
                sbr.Append(";User ID=").Append(UserName);
                sbr.Append(";Password=").Append(Password);
                sbr.Append(";Integrated Security=").Append(AuthenticationType == SqlAuthenticationType.WindowsAuth ? "true" : "false");
                sbr.Append(";Initial Catalog=").Append(DatabaseName);
                return sbr.ToString();
            }
        }
        /// <summary>
        /// Get database neutral connection string from connection om. 
        /// </summary>
        public string DatabaseNeutralConnectionString
        {
            get
            {
                // Same as ConnectionString but without Initial Catalog, so SQL Server connects to
                // the login's default database.
                var sbr = new StringBuilder();
                sbr.Append("Server=")
                    .Append(ServerName);
                sbr.Append(";User ID=")
                    .Append(UserName);
                sbr.Append(";Password=")
                    .Append(Password);
                sbr.Append(";Integrated Security=")
                    .Append(AuthenticationType == SqlAuthenticationType.WindowsAuth ? "true" : "false");
                return sbr.ToString();
            }
        }

        /// <summary>
        /// Return connection string use to connect to sql server master database.
        /// </summary>
        internal string ConnectionStringMaster
        {
            get
            {
                // DatabaseName is ignored here; the catalog is always master, which exists on
                // every SQL Server instance.
                return new StringBuilder().Append("Server=")
                    .Append(ServerName)
                    .Append(";User ID=")
                    .Append(UserName)
                    .Append(";Password=")
                    .Append(Password)
                    .Append(";Integrated Security=")
                    .Append(AuthenticationType == SqlAuthenticationType.WindowsAuth ? "true" : "false")
                    .Append(";Initial Catalog=")
                    .Append("master")
                    .ToString();

            }
        }

   
        #endregion
        #region Methods
        public ConnectionOM Clone()
        {
            // Copies the five stored settings; the computed properties follow from them.
            return new ConnectionOM
            {
                AuthenticationType = AuthenticationType,
                ServerName = ServerName,
                DatabaseName = DatabaseName,
                UserName = UserName,
                Password = Password
            };
        }
        public ConnectionOM CopyTo(ConnectionOM connection)
        {
            // A null target comes back as null and nothing is copied. Otherwise all five settings
            // of the target are overwritten, and the same target is returned so calls can be
            // chained.
            if (connection == null) return connection;
            connection.AuthenticationType = AuthenticationType;
            connection.ServerName = ServerName;
            connection.DatabaseName = DatabaseName;
            connection.UserName = UserName;
            connection.Password = Password;
            return connection;
        }
        #endregion
    }
}
