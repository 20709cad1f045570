using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{

    /// <summary> Force fetch mode.</summary>
	public enum ForceFetchMode
	{
		/// <summary>
        /// Specifies that, when fetching an individual property that contains
        /// a reference to other objects, only those other objects that are reachable from 
        /// that property's foreign key will be refreshed. No other objects reachable
        /// from those other objects will be refreshed.
		/// </summary>
		OnlyNearest,
		/// <summary>
        /// Specifies that, when fetching an individual property that contains
        /// a reference to other objects, those other objects that are reachable from 
        /// that property's foreign key will be refreshed. In addition, all other 
        /// objects reachable from those objects will also be refreshed.
		/// </summary>
		RecursiveAll
	}
}
