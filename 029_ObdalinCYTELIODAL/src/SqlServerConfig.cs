/*
 * Defines the data-access configuration section: setup flags, auditing, settings, result-set
 * assemblies, a general service connection and a keyed collection of database connections.
 * GlobalConnection ties two of these together by looking up the connection whose code equals
 * Setup.UseConnection. That value defaults to "1", the same code the single-argument Connection
 * constructor assigns. The section can also be written to an ASCII Base64 byte array holding its
 * UTF-16 XML and read back from one.
 */
using System;
using System.Configuration;
using System.Xml;
using System.IO;
using System.Text;

namespace Obdalin.CYTELIO.DAL
{
    [Serializable]
    public class ConfigSection : ConfigurationSection
    {
        [ConfigurationProperty("xmlns", IsRequired = false)]
        public string Xmlns
        {
            get { return (string)this["xmlns"]; }
        }

        [ConfigurationProperty("setup")]
        public Setup Setup
        {
            get { return (this["setup"] as Setup); }
        }

        [ConfigurationProperty("auditing")]
        public Auditing Auditing
        {
            get { return (this["auditing"] as Auditing); }
        }

        /// <summary>
        /// Marked required, so the configuration system rejects a section with no connections
        /// element.
        /// </summary>
        [ConfigurationProperty("connections", IsRequired = true, IsDefaultCollection = false)]
        public ConnectionCollection Connections
        {
            get
            {
                return (this["connections"] as ConnectionCollection);
            }
        }

        [ConfigurationProperty("generalServiceConnection", IsRequired = false)]
        public GeneralServiceConnection GeneralServiceConnection
        {
            get { return (this["generalServiceConnection"] as GeneralServiceConnection); }
        }

        [ConfigurationProperty("resultsetAssemblies", IsRequired = false, IsDefaultCollection = false)]
        public ResultsetAssembliesCollection ResultsetAssemblies
        {
            get { return (this["resultsetAssemblies"] as ResultsetAssembliesCollection); }
        }

        public Connection GlobalConnection
        {
            // Returns null when UseConnection is null or empty, or when no connection has that
            // code.
            get { return this.Connections[Setup.UseConnection]; }
        }

        [ConfigurationProperty("settings")]
        public DALSettings Settings
        {
            get { return (this["settings"] as DALSettings); }
        }

        public Byte[] Serialize()
        {
            // Saves the whole section under the element name "ObdalinTDAL";
            // ConfigurationSaveMode.Full writes every property, including ones that still hold
            // their defaults.
            var config = this.SerializeSection(null, "ObdalinTDAL", ConfigurationSaveMode.Full);
            // The XML text is encoded as UTF-16 bytes, Base64-encoded, and the Base64 text
            // returned as ASCII bytes; Deserialize undoes these steps in reverse, so the two
            // encodings must stay matched.
            var c = Convert.ToBase64String(Encoding.Unicode.GetBytes(config));
            return Encoding.ASCII.GetBytes(c);
        }

        public void Deserialize(Byte[] serializedConfig)
        {
            var x = Convert.FromBase64String(Encoding.ASCII.GetString(serializedConfig));
            // DTD processing is prohibited and no resolver is set, so a document containing a DTD
            // raises an error and no external entity is fetched.
            XmlReader cfg = new XmlTextReader(new StringReader(Encoding.Unicode.GetString(x))) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            this.DeserializeSection(cfg);
        }
    }

    [Serializable]
    public class Connection : ConfigurationElement
    {
        /// <summary>
        /// Cache for NHSFIdent, filled on first read.
        /// </summary>
        private string _nHSFIdent;
        
        public Connection()
        { }

        /// <summary>
        /// Defaults the code to "1"; the two-argument form then defaults the dialect to
        /// "MsSql2005Dialect".
        /// </summary>
        public Connection(string globalConnectionString)
            : this(globalConnectionString, "1")
        { }

        public Connection(string globalConnectionString, string code)
            : this(globalConnectionString, code, "MsSql2005Dialect")
        { }

        public Connection(string globalConnectionString, string code, string dialect)
        {
            GlobalConnectionString = globalConnectionString;
            Code = code;
            GlobalDialect = dialect;
        }

        private static readonly string NHSF_PREFIX = "_L_";

        public static string NHSFPrefix
        {
            get { return NHSF_PREFIX; }
        }

        [ConfigurationProperty("code", IsRequired = true, IsKey = true)]
        public string Code
        {
            get
            {
                return this["code"] as string;
            }
            set
            {
                this["code"] = value;
            }
        }

        [ConfigurationProperty("globalConnString", IsRequired = true)]
        public string GlobalConnectionString
        {
            get
            {
                return (this["globalConnString"] as string);
            }
            set
            {
                this["globalConnString"] = value;
            }
        }

        [ConfigurationProperty("dialect", IsRequired = true)]
        public string GlobalDialect
        {
            get
            {
                return (this["dialect"] as string);
            }
            set
            {
                this["dialect"] = value;
            }
        }

        internal string NHSFIdent
        {
            get
            {
                // Computed once from the prefix and Code, so Code "1" gives "_L_1"; a later change
                // to Code is not reflected in the cached value.
                if (string.IsNullOrEmpty(_nHSFIdent))
                {
                    _nHSFIdent = NHSF_PREFIX + this.Code;
                }
                return _nHSFIdent;
            }
        }
    }

    [Serializable]
    [ConfigurationCollection(typeof(Connection), AddItemName = "add", CollectionType = ConfigurationElementCollectionType.BasicMap)]
    public class ConnectionCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new Connection();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Connection)element).Code;
        }
        public Connection this[int index]
        {
            get
            {
                return BaseGet(index) as Connection;
            }
        }
        public Connection this[string code]
        {
            get
            {
                // Null or empty codes return null without a lookup.
                if (string.IsNullOrEmpty(code))
                {
                    return null;
                }
                return BaseGet(code) as Connection;
            }
        }

        public void Add(Connection connection)
        {
            // Passes throwIfExists as true, so adding a second connection with an existing code
            // throws.
            BaseAdd(connection, true);
        }
    }

    [Serializable]
    public class Setup : ConfigurationElement
    {
        [ConfigurationProperty("useConnection", DefaultValue = "1", IsRequired = true)]
        public string UseConnection
        {
            get
            {
                return this["useConnection"] as string;
            }
            set
            {
                this["useConnection"] = value;
            }
        }
        [ConfigurationProperty("useFullText")]
        public Nullable<bool> UseFullText
        {
            get
            {
                // Read with an as-cast to a nullable bool, so a stored value of another type reads
                // as null.
                return this["useFullText"] as Nullable<bool>;
            }
            set
            {
                this["useFullText"] = value;
            }
        }
        [ConfigurationProperty("useConfigurationCache", DefaultValue = false)]
        public bool UseConfigurationCache
        {
            get
            {
                // Convert.ToBoolean turns the stored value into a bool; DefaultValue false applies
                // when the attribute is absent.
                return Convert.ToBoolean(this["useConfigurationCache"]);
            }
            set
            {
                this["useConfigurationCache"] = value;
            }
        }
        [ConfigurationProperty("fullTextPath")]
        public string FullTextPath
        {
            get
            {
                return this["fullTextPath"] as string;
            }
            set
            {
                this["fullTextPath"] = value;
            }
        }
        [ConfigurationProperty("ignoreUnbalancedChange", DefaultValue = false)]
        public bool IgnoreUnbalancedChange
        {
            get
            {
                return Convert.ToBoolean(this["ignoreUnbalancedChange"]);
            }
            set
            {
                this["ignoreUnbalancedChange"] = value;
            }
        }
        [ConfigurationProperty("commandTimeout", IsRequired = false)]
        public string CommandTimeout
        {
            // Kept as a string; no conversion to a number happens in this class.
            get
            {
                return this["commandTimeout"] as string;
            }
            set
            {
                this["commandTimeout"] = value;
            }
        }
        [ConfigurationProperty("enableDbUpgrade", DefaultValue = true, IsRequired = false)]
        public Nullable<bool> EnableDatabaseUpgrade
        {
            get
            {
                // Nullable, but its DefaultValue of true applies when the attribute is absent.
                return this["enableDbUpgrade"] as Nullable<bool>;
            }
            set
            {
                this["enableDbUpgrade"] = value;
            }
        }
        [ConfigurationProperty("customizationSchemaName", DefaultValue = "x", IsRequired = false)]
        public string CustomizationSchemaName
        {
            get
            {
                // Defaults to "x" when the attribute is absent.
                return this["customizationSchemaName"] as string;
            }
            set
            {
                this["customizationSchemaName"] = value;
            }
        }
        [ConfigurationProperty("enableDataLocalization", DefaultValue = true, IsRequired = false)]
        public bool EnableDataLocalization
        {
            get
            {
                return Convert.ToBoolean(this["enableDataLocalization"]);
            }
            set
            {
                this["enableDataLocalization"] = value;
            }
        }
        [ConfigurationProperty("profilerEnabled", DefaultValue = false, IsRequired = false)]
        public bool ProfilerEnabled
        {
            get
            {
                return Convert.ToBoolean(this["profilerEnabled"]);
            }
            set
            {
                this["profilerEnabled"] = value;
            }
        }
    }
}
