/*
 * Exposes the database layer's debug settings as a configuration element: an enabled flag, login
 * name, password and folder index, each kept in the base element's property bag under its
 * attribute name.
 */
using System;
using System.Configuration;
using System.Diagnostics;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>Login section implementation</summary>
	[Serializable()]
    public class Debug : ConfigurationElement
    {
        /// <summary>Debug mode in the database layer</summary>
        [ConfigurationProperty("enabled")]
        public bool? Enabled
        {
           // Convert.ToBoolean turns a missing value into false, so this nullable property never
           // returns null.
           get { return Convert.ToBoolean(this["enabled"]); }
           set { this["enabled"] = value; }
        }
        
        /// <summary> Login name </summary> 
        [ConfigurationProperty("loginName", DefaultValue = "1")]
        public string LoginName
        {
            get { return this["loginName"] as string; }
            set { this["loginName"] = value; }
        }

        /// <summary> Password </summary> 
        [ConfigurationProperty("password", DefaultValue = "")]
        public string Password
        {
            get { return this["password"] as string; }
            set { this["password"] = value; }
        }

        /// <summary> Folder Index</summary> 
        [ConfigurationProperty("folderIndex", DefaultValue = "0")]
        public int? FolderIndex
        {
            // The as cast gives null instead of throwing when the stored value is not an int.
            get { return this["folderIndex"] as int?; }
            set { this["folderIndex"] = value; }
        }
    }
}
