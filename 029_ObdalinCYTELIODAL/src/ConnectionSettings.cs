using System;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM;
using log4net;

namespace Obdalin.CYTELIO.DAL
{
    public class ConnectionSettings
    {
        private static ILog log = LogManager.GetLogger(typeof(ConnectionSettings));

        // Parses connection string and returns initialized instance of ConnectionOM.
        // Parameters: === connectionString
        // Note, that strings "property-value" have to be separated using semicolon ";"
        // properties (case-insensitive):
        //          "Server" ===> ServerName property of ConnectionOM;
        //          "Initial Catalog" ===> DatabaseName property of ConnectionOM;
        //          "User ID" ===> UserName property of ConnectionOM;
        //          "Password" ===> Password property of ConnectionOM;
        //          "Integrated Security" ===> AuthenticationType property of ConnectionOM (Windows, if value is "true", "SSPI" or "yes"; SQL otherwise);
        public static ConnectionOM FromString(string connectionString)
        {
            if(string.IsNullOrEmpty(connectionString))
                throw new ArgumentException("Connection string not specified");

            log.Debug("Parsing connection string");

            ConnectionOM conObj = new ConnectionOM();
            // Values are split on every ";", so a value that itself contains that
            // character, such as a password, is cut off there.
            foreach (String pair in connectionString.Split(';'))
            {
                // Empty pieces, for example from a trailing semicolon, are skipped.
                if (string.IsNullOrEmpty(pair))
                    continue;
                
                String[] prop_val = pair.Split(new char[] { '=' }, 2);
                String prop = prop_val[0];
                // A piece with no "=" throws IndexOutOfRangeException here.
                String val = prop_val[1];
                // Keys are matched case-insensitively and must match exactly; surrounding spaces
                // or aliases such as "Data Source" fall to default and are ignored.
                switch(prop.ToLower())
                {
                    case("server"):
                        conObj.ServerName = val;
                        break;
                    case("initial catalog"):
                        conObj.DatabaseName = val;
                        break;
                    case("user id"):
                        conObj.UserName = val;
                        break;
                    case("password"):
                        conObj.Password = val;
                        break;
                    case("integrated security"):
                        // "true", "SSPI" and "yes" in any case select Windows authentication; any
                        // other value selects SQL.
                        conObj.AuthenticationType = (val.ToLower() == "true" || val.ToLower() == "sspi" || val.ToLower() == "yes" ? SqlAuthenticationType.WindowsAuth : SqlAuthenticationType.SqlAuthentication);
                        break;
                    default:
                        break;
                }
            }
            return conObj;
        }
    }
}
