using System;
using System.Configuration;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>Resultset assembly section implementation</summary>
	[Serializable()]
    public class ResultsetAssembly : ConfigurationElement
    {
        #region Constructor
        /// <summary>Constructor</summary>
        public ResultsetAssembly()
            : base()
        {
        }

        /// <summary>Constructor</summary>
        /// <param name="assemblyName">Name of the assembly</param>
        public ResultsetAssembly(string assemblyName)
            : base()
        {
            // Name is the required key attribute used by the collection.
            this.Name = assemblyName;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Name of the assembly
        /// </summary>
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return this["name"] as string; }
            set { this["name"] = value; }
        }
        #endregion

        /// <summary>Texte representation of the object</summary>
        public override string ToString()
        {
            // Null when Name has not been set.
            return Name;
        }

    }
}
