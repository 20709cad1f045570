namespace Obdalin.CYTELIO.OM
{
	///<summary>
	/// The  enum enumerates the values that are returned after comparing the version
	/// number of the underlying database with that of the dal.
	/// </summary>
	public enum DALVersionComparisonResult
	{
		///<summary>
		/// The versions are the same. Compatible.
		///</summary>
		Equals,
		///<summary>
		/// The database version number is below that of the DAL, meaning that
		/// the database can be upgraded to support the full feature set of the 
		/// installed version of the DAL.
		///</summary>
		DatabaseUpgradeRequired,
		///<summary>
		///The database version number is greater that that of the DAL, meaning that
		///the DAL must be upgraded to support all the features of the version of the database.
		///</summary>
		DALUpgradeRequired
	}
	
}
