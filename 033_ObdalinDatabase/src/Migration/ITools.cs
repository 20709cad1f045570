/*
 * Defines migration severity levels and a COM-visible check of server connectivity and ODBC driver
 * presence.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Migration;


public enum MigrationErrorLevel
{
	Warning = 0,
	/// <summary>
	/// Critical is implicitly 1.
	/// </summary>
	Critical
};

[ComVisible(true)]
[Guid("3A6C0214-8A6B-4F66-A42B-61211EA2006F")]
public interface ITools
{
	#region Process Methods
	/// <summary>
	/// Login and password default to empty strings.
	/// </summary>
	[PreserveSig]
	bool checkConnection(string serverName, string userLogin = "", string userPwd = "");

	[PreserveSig]
	bool isMSODBCDriveInstalled();
	#endregion
}
