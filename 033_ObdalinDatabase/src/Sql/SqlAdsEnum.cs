namespace Obdalin.Database.Sql;

/// <summary>
/// The values are not in numeric order: IGNOREFILTERS is 2 and RESPECTSCOPES is 3.
/// </summary>
public enum FilterOption
{
	ADS_RESPECTFILTERS = 1,
   	ADS_RESPECTSCOPES = 3,
   	ADS_IGNOREFILTERS = 2
}

/* ------------------------------------------------ */
/*	Use with adsConnectEx functions to specify here */
/*	the local (ADSDT.INI) or remote (ACE.INI) server */
/*	should be contacted for connection.				*/
/*	WARNING: These flags may be used in a bitwise	*/
/*	(OR) fashion with ads_xxxxAIS_SERVER flag!		*/
/* ------------------------------------------------ */
public enum ServerConnexionType
{
	/// <summary>
	/// These are single-bit flags, so they can be ORed together to allow more than one server type.
	/// </summary>
	LOCAL_SERVER = 0x0001,
	REMOTE_SERVER = 0x0002,
	AIS_SERVER = 0x0004
}
/* ---------------------------------------------------- */
/*	Use with 'ads_ddGetTableFileName' function in order */
/* to specify the type of filename to be returned.		*/
/*	ADS_BASENAME - Only the base name without extension	*/
/*	ADS_BASENAMEANDEXT - Only the name and extension	*/
/*			Full path is not included.					*/
/*	ADS_FULLPATHNAME - 	Full path name of the file		*/
/*			& name is returned.							*/
/* ---------------------------------------------------- */
public enum TableFileNameOptions
{
	/// <summary>
	/// These are sequential values, not bit flags, so pass exactly one.
	/// </summary>
	ADS_BASENAME = 0x0001,
	ADS_BASENAMEANDEXT = 0x0002,
	ADS_FULLPATHNAME = 0x0003
}
