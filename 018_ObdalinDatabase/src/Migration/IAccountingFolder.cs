/*
 * COM-visible contract for migrating an accounting folder. A connection is set up from an XML file
 * or from a BrideVio folder, and tables can be backed up to a directory and those backups deleted.
 * Zip code, CodFor, country, currency and ACF tables are built from an org file. Every method is
 * PreserveSig and returns its bool directly to COM callers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Migration
{
    [ComVisible(true), Guid("ab12a2a3-5c24-4aa2-bf77-a29cc86b3383")]
    public interface IAccountingFolder
    {
        /// <summary>
        /// serialNumber defaults to an empty string, so callers may omit it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool InitializeConnectionFromXML(string path, string serialNumber = "");
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool BackupTable(string databaseName, string tableName, string outputDirectory, string outputFileName, bool createStructTableFile);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool deleteBackupTables();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool Init(BrideVio folder);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool createZipCodeFromOrgFile(string legislation);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool createCodForFromOrgFile();
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool createCountryFromOrgFile(string language);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool createCurrencyFromOrgFile(string language);
        /// <summary>
        /// Unlike the other org-file builders, this one takes the org path itself, along with
        /// language, an updateRefPCN switch and a numberLength int.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool copyACFFromOrgFile(string orgPath, string language, bool updateRefPCN, int numberLength);
    }
}
