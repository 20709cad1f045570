using System;
using System.Configuration;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>Resultset assemblies collection implementation</summary>
    [Serializable()]
	[ConfigurationCollection(typeof(Connection), AddItemName = "add", CollectionType = ConfigurationElementCollectionType.BasicMap)]
    public class ResultsetAssembliesCollection : ConfigurationElementCollection
    {
        /// <summary>Indexer</summary>
        /// <param name="index">Assembly index</param>
        public ResultsetAssembly this[int index]
        {
            // BaseGet with an out-of-range index throws rather than returning null.
            get { return base.BaseGet(index) as ResultsetAssembly; }
        }

        /// <summary>Indexer based on key</summary>
        /// <param name="code">Assembly name</param>
        public new ResultsetAssembly this[string code]
        {
            get
            {
                // A null or empty key gives null instead of being passed to BaseGet.
                if (string.IsNullOrEmpty(code)) return null;
                // Null when no element has this name.
                return BaseGet(code) as ResultsetAssembly;
            }
        }

        /// <summary> Add a resultset assembly</summary>
        /// <param name="resultsetAssembly">Resultset assembly</param>
        public void Add(ResultsetAssembly resultsetAssembly)
        {
            // Passing true makes an element with an existing name replace the old one instead of
            // throwing.
            base.BaseAdd(resultsetAssembly, true);
        }


        /// <summary>Abstract method used to create a new element</summary>
        /// <returns>Associated configuration element</returns>
        protected override ConfigurationElement CreateNewElement()
        {
			// Called by the configuration system for each "add" item it reads.
			return new ResultsetAssembly();
        }

        /// <summary>Abstract method that return the key of a specified element</summary>
        /// <param name="element">Element</param>
        protected override Object GetElementKey(ConfigurationElement element)
        {
            // Elements are keyed by Name, so names must be unique within the collection.
            return ((ResultsetAssembly)element).Name;
        }
                
    }
}
