using System;
using System.Configuration;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>Connection section implementation</summary>
	[Serializable()]
    public class DALSettings : ConfigurationElement
    {
        #region Public Properties

        /// <summary>
        /// Limit of the number of items in a list index
        /// </summary>
        [ConfigurationProperty("listIndexLimit", DefaultValue = "100", IsRequired = false)]
        public int ListIndexLimit
        {
            // The default is the string "100", so Convert.ToInt32 parses it; a non-numeric
            // attribute throws FormatException here.
            get { return Convert.ToInt32(this["listIndexLimit"]); }
            // Stored as a string to match the string default, keeping the getter's Convert.ToInt32
            // path uniform.
            set { this["listIndexLimit"] = value.ToString(); }
        }
        #endregion
    }
}
