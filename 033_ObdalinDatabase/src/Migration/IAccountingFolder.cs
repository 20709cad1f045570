/*
 * COM-visible contract for migrating an accounting folder. It can connect from an XML file or a
 * BrideVio folder, back up and delete backup tables, and build zip code, country, currency, ACF
 * and related tables from org files.
 */
using Obdalin.Database.Interfaces;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Migration;

[ComVisible(true)]
[Guid("ab12a2a3-5c24-4aa2-bf77-a29cc86b3383")]
public interface IAccountingFolder
{
	#region Process Methods
	/// <summary>
	/// Every method carries PreserveSig, so COM callers receive the bool directly. serialNumber
	/// defaults to empty.
	/// </summary>
	[PreserveSig]
	bool InitializeConnectionFromXML(string path, string serialNumber = "");

	[PreserveSig]
	bool BackupTable(string databaseName, string tableName, string outputDirectory, string outputFileName, bool createStructTableFile);

	[PreserveSig]
	bool deleteBackupTables();

	[PreserveSig]
	bool Init(BrideVio folder);

	[PreserveSig]
	bool createZipCodeFromOrgFile(string legislation);

	[PreserveSig]
	bool createCodForFromOrgFile();

	[PreserveSig]
	bool createCountryFromOrgFile(string language);

	[PreserveSig]
	bool createCurrencyFromOrgFile(string language);

	[PreserveSig]
	bool copyACFFromOrgFile(string orgPath, string language, bool updateRefPCN, int numberLength);
	#endregion
}
