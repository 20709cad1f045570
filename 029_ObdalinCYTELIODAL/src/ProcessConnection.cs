/*
 * Holds SQL Server connection settings that serialize as XML attributes, checks that the required
 * ones are set, and formats them into connection strings with or without a database. FromString
 * goes the other way, parsing a semicolon-separated key=value string into a new instance.
 */
using System;
using Obdalin.CYTELIO.OM;
using System.Xml.Serialization;
using System.Xml;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 数据库连接参数
    /// </summary>
    public class ProcessConnection
    {
        /// <summary>
        /// 数据库验证方式
        /// </summary>
        [XmlAttribute("authType")]
        public SqlAuthenticationType AuthenticationType { get; set; }

        /// <summary>
        /// 国际化服务器名
        /// </summary>
        [XmlAttribute("serverName")]
        public string ServerName { get; set; }

        /// <summary>
        /// 国际化数据库名
        /// </summary>
        [XmlAttribute("databaseName")]
        public string DatabaseName { get; set; }

        /// <summary>
        /// 帐户名
        /// </summary> 
        [XmlAttribute("usernameName")]
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary> 
        [XmlAttribute("passwordName")]
        public string Password { get; set; }

        /// <summary>
        /// 连接实例是否有效的
        /// </summary>
        public bool IsValid
        {
            // Windows authentication needs only server and database; SQL authentication also needs
            // a user name, while an empty password is accepted.
            get
            {
                if (string.IsNullOrEmpty(this.ServerName)
                    || string.IsNullOrEmpty(this.DatabaseName))
                    return false;

                if (AuthenticationType == SqlAuthenticationType.SqlAuthentication && string.IsNullOrEmpty(this.UserName))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// 获得连接字符串
        /// </summary>
        public string ConnectionString
        {
            // Null values format as empty text. For example, server "srv", database "db", Windows
            // authentication and no user give "Server=srv;Initial Catalog=db;Integrated
            // Security=true;User ID=;Password=;".
            get
            {
                //Server=...;Initial Catalog=...;Integrated Security=true;User ID=...;Password=...; [支持集成身份验证]
                return string.Format("Server={0};Initial Catalog={1};Integrated Security={2};User ID={3};Password={4};",
                    this.ServerName, this.DatabaseName, AuthenticationType == SqlAuthenticationType.WindowsAuth ? "true" : "false", this.UserName, this.Password);
            }
        }

        /// <summary>
        /// 连接到逻辑服务器的字符串
        /// </summary>
        public string DatabaseNeutralConnectionString
        {
            // Leaves out Initial Catalog, so the string reaches the server without naming a
            // database.
            get
            {
                //Server=...;User ID=...;Password=...;Integrated Security=true [支持集成身份验证]
                return string.Format("Server={0};User ID={1};Password={2};Integrated Security={3};",
                    this.ServerName, this.UserName, this.Password, AuthenticationType == SqlAuthenticationType.WindowsAuth ? "true" : "false");
            }
        }

        /// <summary>
        /// 克隆自身
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            ProcessConnection clone = null;
            // The copy is produced by DALUtility.Clone and returned typed as object.
            DALUtility.Clone<ProcessConnection>(this, out clone);

            return clone;
        }

        /// <summary>
        /// 由连接字符串抽取连接构造实例
        /// 构造因式分解类似：Server=...;Initial Catalog=...;Integrated Security=true;
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static ProcessConnection FromString(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentException("Connection string not specified");

            ProcessConnection con = new ProcessConnection();
            // Empty entries are removed, so a trailing or doubled semicolon adds no pair.
            string[] splits = connectionString.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

            foreach (string split in splits)
            {
                // Splitting at the first '=' only keeps any '=' inside a value, such as in a
                // password.
                string[] kv = split.Split(new char[] { '=' }, 2);
                string key = kv[0], value = kv[1];

                // Keys match without regard to case, and unknown keys are ignored. Missing keys
                // leave their property at its default, so AuthenticationType keeps the enum's
                // default value when Integrated Security is absent.
                switch (key.ToLower())
                {
                    //服务器
                    case "server":
                        con.ServerName = value;
                        break;
                    //数据库名
                    case "initial catalog":
                        con.DatabaseName = value;
                        break;
                    //帐户
                    case "user id":
                        con.UserName = value;
                        break;
                    //密码
                    case "password":
                        con.Password = value;
                        break;
                    //验证方式：集成身份验证
                    case "integrated security":
                        // "true", "SSPI" and "yes" in any case select Windows authentication; any
                        // other value selects SQL Server authentication.
                        con.AuthenticationType = value.ToLower() == "true" || value.ToLower() == "sspi" || value.ToLower() == "yes" ? SqlAuthenticationType.WindowsAuth : SqlAuthenticationType.SqlAuthentication;
                        break;
                }
            }

            // For example, "Server=a;Initial Catalog=b;Integrated Security=SSPI" gives ServerName
            // a, DatabaseName b and Windows authentication, with no user or password.
            return con;
        }
    }
}
