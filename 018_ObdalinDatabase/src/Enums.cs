namespace Obdalin.Database
{
    /// <summary>
    /// Results of LockEngine.UnlockTable, passed back as the engine's return code: 0 is success.
    /// </summary>
    public enum FileError
    {
        FCH_SETTOPSUCCESS = (int)AdsReturnCode.SUCCESS,
        FCH_FILEALREADYLOCKED = (int)AdsReturnCode.LOCK_FAILED
    }

    /// <summary>
    /// The bForward argument of Locate: non-zero searches forward through every record.
    /// </summary>
    public enum LocateOptions
    {
        ADS_ALL = 1
    }

    /// <summary>
    /// Options the host passes to GetTableFileName (the engine's ADS_BASENAME, ADS_BASENAMEANDEXT,
    /// ADS_FULLPATHNAME) and to CopyTableContents (ADS_RESPECTFILTERS, ADS_IGNOREFILTERS,
    /// ADS_RESPECTSCOPES).
    /// </summary>
    public static class AXDD
    {
        public enum eTypes
        {
            eFILENAME_NO_EXT = (int)Sql.TableFileNameOptions.ADS_BASENAME,
            eFILENAME_SQL_WITH_EXT = (int)Sql.TableFileNameOptions.ADS_BASENAMEANDEXT,
            eFILENAME_FULLPATH_EXT = (int)Sql.TableFileNameOptions.ADS_FULLPATHNAME,
            eFILTER = (int)AdsFilterOptions.ADS_RESPECTFILTERS,
            eNO_FILTER = (int)AdsFilterOptions.ADS_IGNOREFILTERS,
            eINDEX_FILTER = (int)AdsFilterOptions.ADS_RESPECTSCOPES
        }
    }
}

namespace Obdalin.Database.Enums
{
    /// <summary>
    /// Source kind of ImportTable; DBF is 2, as the host passes it for WBSQL.
    /// </summary>
    public enum DataType
    {
        TYPE_DBF = 2,
        TYPE_CSV = 21,
        TYPE_SQL = 22
    }
}
