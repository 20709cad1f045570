using System;
using System.Configuration;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>Auditing properties class</summary>
    [Serializable]
    public class Auditing : ConfigurationElement
    {
        #region Public Properties

        /// <summary>
        /// Specify if auditing and trace logins are enabled (default is true)
        /// </summary>
        [ConfigurationProperty("enabled", DefaultValue = true, IsRequired = true)]
        public bool Enabled
        {
            // Convert.ToBoolean turns a missing or null value into false, but the declared default
            // of true means an absent attribute still reads as true.
            get { return Convert.ToBoolean(this["enabled"]); }
            set { this["enabled"] = value; }
        }

        /// <summary>
        /// Specify if logging of Database action is enabled (default is false)
        /// </summary>
        [ConfigurationProperty("logEnabled")]
        public bool LogEnabled
        {
            // With no declared default, an absent attribute reads as false through
            // Convert.ToBoolean.
            get { return Convert.ToBoolean(this["logEnabled"]); }
            set { this["logEnabled"] = value; }
        }

        /// <summary>
        /// Specify if databsae changes should be tracked (default is false)
        /// </summary>
        [ConfigurationProperty("trackChanges")]
        public bool TrackChanges
        {
            // Same rule as LogEnabled: an absent attribute yields false.
            get { return Convert.ToBoolean(this["trackChanges"]); }
            set { this["trackChanges"] = value; }
        }
        #endregion

    }
}
