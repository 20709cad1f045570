/*
 * Holds the settings of a general service connection as a configuration element: an enabled flag,
 * login, password and service URL, each read and written through the base element's property bag
 * by attribute name.
 */
using System;
using System.Configuration;


namespace Obdalin.CYTELIO.DAL
{
    /// <summary>General service connection section</summary>
    [Serializable()]
    public class GeneralServiceConnection : ConfigurationElement
    {
        #region Public Properties

        /// <summary>
        /// Value of enabled property
        /// </summary>
        [ConfigurationProperty("enabled")]
        public bool? Enabled
        {
            // Unlike the Debug element's Convert call, the as cast leaves Enabled null when the
            // stored value is not a bool, so callers must handle null besides true and false.
            get { return this["enabled"] as bool?; }
            set { this["enabled"] = value; }
        }

        /// <summary>
        /// Service Login Name
        /// </summary>
        [ConfigurationProperty("login")]
        public string Login
        {
            get { return this["login"] as string; }
            set { this["login"] = value; }
        }

        /// <summary>
        /// Service Password
        /// </summary>
        [ConfigurationProperty("password")]
        public string Password
        {
            get { return this["password"] as string; }
            set { this["password"] = value; }
        }

        /// <summary>
        /// Url of service
        /// </summary>
        [ConfigurationProperty("url")]
        public string URL
        {
            // Returned as stored, with no check of its format.
            get { return this["url"] as string; }
            set { this["url"] = value; }
        }
        #endregion
    }
}
