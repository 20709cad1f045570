/*
 * Gathers the fixed names and limits the data layer shares: file and folder names for backup,
 * restore and physical files, schema and stored procedure names, SQL script resource prefixes and
 * suffixes, temporary folder names, parameter keys and query size caps. Every member except the
 * last is const, so its value is compiled into each assembly that reads it, and a change reaches
 * those assemblies only when they are rebuilt. Members marked internal are visible only inside
 * this assembly.
 */
using System.Data.SqlTypes;

namespace Obdalin.CYTELIO.DAL
{
    public static class Constants
    {
        public const string BACKUP_FILE_NAME = "Backup.bak";
        public const string SIGNATURE_FILE_NAME = "Signature.xml";
        public const string FILE_ENTRY_FILE_NAME = "FileEntry";
        public const string FILE_ENTRY_LABEL_FILE_NAME = "FileEntry_Label";
        public const string ENTITY_PICTURE_FILE_NAME = "EntityPicture";
        public const string ENTITY_IMAGE_FILE_NAME = "EntityImage";
        public const string DIRECTORY_ENTRY_FILE_NAME = "DirectoryEntry";
        public const string INFO_FILE_NAME = "info.txt";
        public const string PREFERENCE_FILE_NAME = "Preference";
        public const string PHYSICAL = "Physical";
        public const string PHYSICAL_FILES_DIRECTORY = "PhysicalFiles";
        /// <summary>
        /// Built at compile time from the folder name, giving "PhysicalFiles.zip", so renaming the
        /// folder constant renames the archive too.
        /// </summary>
        public const string PHYSICAL_FILES_ZIP = PHYSICAL_FILES_DIRECTORY + ".zip";
        public const string GLOBAL = "Global";
        public const string GLOBALFILES = "GlobalFiles";
        public const string FOLDER = "Folder";
        public const string FOLDERFILES = "FolderFiles";
        public const string LICENCE = "Licence";
        public const string DATA = "Data";
        public const string METADATA = "Metadata";

        public const string DType = "D";
        public const string FType = "F";
        public const string localhost = "localhost";
        public const string outings = "outings";
        //code management
        public const string BREAKFILE = nameof(BREAKFILE);
        /// <summary>
        /// nameof yields the identifier itself, so VI equals "VI" and BREAKFILE above equals
        /// "BREAKFILE"; renaming such a constant also changes its value.
        /// </summary>
        public const string VI = nameof(VI);
        public const string INVOICING = "Invoicing";

        public const char RESMARK = '♣';    //resource mark
        //database
        public const string SP_CreateDatabase = "[dbo].[CreateDatabase]";
        public const string MASTER_DATABASE = "master";
        public const int COMMAND_TIMEOUT = 18000;

        public const string property = nameof(property);

        public const string none = nameof(none);

        public const string BE = nameof(BE);

        public const string Obdalin = nameof(Obdalin);
        public const string LegislationCode = nameof(LegislationCode);
        public const string nested = nameof(nested);

        public const string Backups = nameof(Backups);

        public const string Restore = nameof(Restore);
        public const string FileEntryRestorePoint = nameof(FileEntryRestorePoint);
        //namespace
        internal const string OM = nameof(OM);
        internal const string DAL = nameof(DAL);
        internal const string DAO = nameof(DAO);
        internal const string localization = nameof(localization);
        internal const string resources = nameof(resources);
        /// <summary>
        /// The @ prefix lets the C# keyword serve as an identifier; nameof drops it, so the value
        /// is "default".
        /// </summary>
        internal const string @default = nameof(@default);

        internal const string FILE_JOURNAL = "Tjournal.xml";
        internal const string FILE_GLACCOUNT = "Tglaccount.xml";


        public const string INTRASTAT = nameof(INTRASTAT);

        public const string Resources = nameof(Resources);

        /// <summary>
        /// Prefixes, suffixes and file names for SQL script resources; the two suffixes both end in
        /// ".sql" and differ only in what comes before it.
        /// </summary>
        public const string Resources_Upgrade = "DBUpgrade";
        public const string Resources_Downgrade = "DBDowngrade";
        public const string Global_Suffix = "_global.sql";
        public const string Root_Suffix = "_.sql";
        public const string Global_Append = "globalUpgradeAppend.sql";
        public const string Root_UpgradeAppend = "rootUpgradeAppend.sql";
        public const string Root_DowngradeAppend = "rootDowngradeAppend.sql";


        /// <summary>
        /// Temporary folder names; all but sf_upgrade_temp are internal, so only the upgrade one
        /// can be referenced from other assemblies.
        /// </summary>
        internal const string sf_restore_temp = "restore_temp";
        internal const string sf_backup_temp = "backup_temp";
        internal const string sf_bulkcopy_temp = "bulkcopy_temp";
        internal const string sf_migration_temp = "migration_temp";
        public const string sf_upgrade_temp = "upgrade_temp";

        public const string R_SCHEMA = "r";
        public const string X_SCHEMA = "x";
        public const string DBO_SCHEMA = "dbo";
        
      
        //IOB
        public const string PARAM_GROUP_GSUrl = "GeneralServiceUrl";
        public const string DataExchangeUrl = nameof(DataExchangeUrl);
        public const string ConnectApiUrl = nameof(ConnectApiUrl);
        public const string PARAM_SCHEDULE = "Schedule";
        /// <summary>
        /// Custom date format with a two-digit day, a two-digit month and a four-digit year run
        /// together with no separators, eight characters in all.
        /// </summary>
        public const string CheckSumDateTimeFormat = "ddMMyyyy";

        public const string ModuleExtraUserFull = "US.USERFUL";

        public const string OLDTOTAL = "OLDTOTAL";
        public const string REOPEN = "REOPEN";
        public const string ODAMO = "ODAMO";

        public const int MAXIMUM_ENTITY_QUERY = 2000;
        /// <summary>
        /// Evaluated at compile time as 2000 / 2 = 1000, so raising the query cap also raises the
        /// delete cap.
        /// </summary>
        public const int MAXIMUM_ENTITY_DELETE = MAXIMUM_ENTITY_QUERY / 2; // Avoid max latency in SQL

        /// <summary>
        /// The value is kept exactly as spelled; changing the spelling would change the string
        /// itself.
        /// </summary>
        internal const string ref_LangugageFormPreference = "LangugageFormPreference";
        internal const string ref_OrderLanguageReporting = "OrderLanguageReporting";
        internal const string ref_OrderLanguageThird = "OrderLanguageThird";

        /// <summary>
        /// static readonly instead of const, so the value is read at run time from this assembly
        /// and is not copied into callers when they compile.
        /// </summary>
        public static readonly string appender_DALProfiler = "DALProfilerAppender";
    }
}
