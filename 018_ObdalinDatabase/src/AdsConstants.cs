/*
 * Plain int-backed enums name the numeric options, type codes, property IDs, handle kinds and
 * return codes for tables, indexes, seeks, scopes, filters and data dictionaries. None carries
 * [Flags]. Some are powers of two that combine by OR: index creation, seek types, seek data types
 * and open-table options. Others are counters, where OR-ing two members lands on a third.
 * IBrideVio's members take and return plain int, so a value from here reaches them only through a
 * cast: (int)AdsTableTypeOptions.ADS_ADT is 3. The file-scoped namespace puts every enum directly
 * in Obdalin.Database.
 */
namespace Obdalin.Database;

 /// <summary>
 /// Same member names and values as AdsOptimizedFilterResolution, but a distinct type, so assigning
 /// one to the other needs a cast even though both ADS_RESOLVE_DYNAMIC members are 2 as int.
 /// </summary>
 public enum AdsAOFOptions
        {
            ADS_RESOLVE_IMMEDIATE = 1,
            ADS_RESOLVE_DYNAMIC = 2
        }

/// <summary>
/// Only 1 and 2 are named; default(AdsCharacterTypes), as held by an unassigned field or a new
/// array element, is 0 and has no name, so ToString gives "0".
/// </summary>
public enum AdsCharacterTypes
        {
            ADS_ANSI = 1,
            ADS_OEM = 2
        }

/// <summary>
/// Property IDs run 100 to 112 with no gaps and no member at 0, so an unassigned value of this type
/// is not any named property.
/// </summary>
public enum AdsDataBaseProperties
        {
            ADS_DD_DEFAULT_TABLE_PATH = 100,
            ADS_DD_ADMIN_PASSWORD = 101,
            ADS_DD_TEMP_TABLE_PATH = 102,
            ADS_DD_LOG_IN_REQUIRED = 103,
            ADS_DD_VERIFY_ACCESS_RIGHTS = 104,
            ADS_DD_ENCRYPT_TABLE_PASSWORD = 105,
            ADS_DD_ENCRYPT_NEW_TABLE = 106,
            ADS_DD_ENABLE_INTERNET = 107,
            ADS_DD_INTERNET_SECURITY_LEVEL = 108,
            ADS_DD_MAX_FAILED_ATTEMPTS = 109,
            ADS_DD_ALLOW_ADSSYS_NET_ACCESS = 110,
            ADS_DD_VERSION_MAJOR = 111,
            ADS_DD_VERSION_MINOR = 112
        }

/// <summary>
/// Codes 0 to 14 are consecutive; UNKNOW at 0 is what a field or array element of this type holds
/// until assigned.
/// </summary>
public enum AdsFieldType
        {
            UNKNOW = 0,
            LOGICAL = 1,
            NUMERIC = 2,
            DATE = 3,
            STRING = 4,
            MEMO = 5,
            BINARY = 6,
            IMAGE = 7,
            VARCHAR = 8,
            COMPACTDATE = 9,
            DOUBLE = 10,
            INTEGER = 11,
            SHORTINT = 12,
            TIME = 13,
            TIMESTAMP = 14
        }

/// <summary>
/// Values are counters, not bits: ADS_RESPECTFILTERS | ADS_IGNOREFILTERS is 1 | 2 = 3, which is
/// ADS_RESPECTSCOPES, so OR-ing two members yields a third member rather than both.
/// </summary>
public enum AdsFilterOptions
        {
            ADS_RESPECTFILTERS = 1,
            ADS_IGNOREFILTERS = 2,
            ADS_RESPECTSCOPES = 3,
            ADS_REFRESHCOUNT = 4
        }

/// <summary>
/// ADS_TRIM is the union of the other two, ADS_LTRIM 1 | ADS_RTRIM 2 = 3, and ADS_NONE 0 sets
/// neither bit.
/// </summary>
public enum AdsGetStringOptions
        {
            ADS_NONE = 0,
            ADS_LTRIM = 1,
            ADS_RTRIM = 2,
            ADS_TRIM = 3
        }

/// <summary>
/// Codes 1 to 5 match HandleType by name apart from the ADS_ prefix; at 6 and 7 the names differ
/// (ADS_DATABASE_CONNECTION vs DICTIONARY_CONNECTION, ADS_SYS_ADMIN_CONNECTION vs DICTIONARY), and
/// only HandleType names 0.
/// </summary>
public enum AdsHandleTypes
        {
            ADS_CONNECTION = 1,
            ADS_TABLE = 2,
            ADS_INDEX_ORDER = 3,
            ADS_STATEMENT = 4,
            ADS_CURSOR = 5,
            ADS_DATABASE_CONNECTION = 6,
            ADS_SYS_ADMIN_CONNECTION = 7
        }

/// <summary>
/// Bit flags apart from ADS_ASCENDING, which is 0 and so sets no bit: ADS_UNIQUE | ADS_DESCENDING =
/// 9. Because HasFlag(ADS_ASCENDING) is true for every value, ascending order shows only as the 8
/// bit being clear.
/// </summary>
public enum AdsIndexCreationOptions
        {
            ADS_ASCENDING = 0,
            ADS_UNIQUE = 1,
            ADS_COMPOUND = 2,
            ADS_CUSTOM = 4,
            ADS_DESCENDING = 8,
            ADS_USER_DEFINED = 16
        }

/// <summary>
/// Each member is a length; five of them share 16, so an int 16 cast to this type cannot say which
/// one was meant, and ToString returns only one of those names.
/// </summary>
public enum AdsMgInstallInfo
        {
            ADS_REG_OWNER_LEN = 36,
            ADS_REVISION_LEN = 16,
            ADS_INST_DATE_LEN = 16,
            ADS_OEM_CHAR_NAME_LEN = 16,
            ADS_ANSI_CHAR_NAME_LEN = 16,
            ADS_SERIAL_NUM_LEN = 16
        }

/// <summary>
/// ADS_DEFAULT 0 and the bits 1, 2, 4 and 8 combine by OR. The values 5 and 6 have the bit patterns
/// 1|4 and 2|4, so (options &amp; ADS_SHARED) != 0 also holds for them. ADS_TEMP_TABLE and
/// ADS_CLIPPER_MEMOS are both 8 and cannot be told apart after a cast.
/// </summary>
public enum AdsOpenTableOptions
        {
            ADS_DEFAULT = 0,
            ADS_EXCLUSIVE = 1,
            ADS_READONLY = 2,
            ADS_SHARED = 4,
            ADS_CLIPPER_MEMOS = 8,
            ADS_REINDEX_ON_COLLATION_MISMATCH = 5,
            ADS_IGNORE_COLLATION_MISMATCH = 6,
            ADS_TEMP_TABLE = 8
        }

public enum AdsOptimizedFilterResolution
        {
            ADS_RESOLVE_IMMEDIATE = 1,
            ADS_RESOLVE_DYNAMIC = 2
        }

public enum AdsReadOnlySettings
        {
            ADS_CURSOR_READONLY = 1,
            ADS_CURSOR_READWRITE = 2
        }

/// <summary>
/// SUCCESS is 0 and every other member is nonzero, so a zero test separates success from any listed
/// failure. Members are not in numeric order (9999 precedes 5001), and none is 5052 or 5167.
/// Casting such a code gives a value whose ToString is its digits and for which Enum.IsDefined is
/// false.
/// </summary>
public enum AdsReturnCode
        {
            SUCCESS = 0,
            SQL_REQUEST_FAILED = 9999,
            ALLOCATION_FAILED = 5001,
            COMM_MISTMATCH = 5002,
            DATA_TOO_int = 5003,
            FILE_NOT_FOUND = 5004,
            INSUFFICIENT_BUFFER = 5005,
            INVALID_BOOKMARK = 5006,
            INVALID_CALLBACK = 5007,
            INVALID_CENTURY = 5008,
            INVALID_DATEFORMAT = 5009,
            INVALID_DECIMALS = 5010,
            INVALID_EXPRESSION = 5011,
            INVALID_FIELDDEF = 5012,
            INVALID_FILTER_OPTION = 5013,
            INVALID_INDEX_HANDLE = 5014,
            INVALID_INDEX_NAME = 5015,
            INVALID_INDEX_ORDER_NAME = 5016,
            INVALID_INDEX_TYPE = 5017,
            INVALID_HANDLE = 5018,
            INVALID_OPTION = 5019,
            INVALID_PATH = 5020,
            INVALID_POINTER = 5021,
            INVALID_RECORD_NUMBER = 5022,
            INVALID_TABLE_HANDLE = 5023,
            INVALID_CONNECTION_HANDLE = 5024,
            INVALIDTABLETYPE = 5025,
            INVALID_WORKAREA = 5026,
            INVALID_CHARSET = 5027,
            INVALID_LOCKTYPE = 5028,
            INVALID_RIGHTSOPTION = 5029,
            INVALID_FIELDNUMBER = 5030,
            INVALID_KEY_LENGTH = 5031,
            INVALID_FIELDNAME = 5032,
            NO_DRIVE_CONNECTION = 5033,
            FILE_NOT_ON_SERVER = 5034,
            LOCK_FAILED = 5035,
            NO_CONNECTION = 5036,
            NO_FILTER = 5037,
            NO_SCOPE = 5038,
            NO_TABLE = 5039,
            NO_WORKAREA = 5040,
            NOT_FOUND = 5041,
            NOT_IMPLEMENTED = 5042,
            MAX_THREADS_EXCEEDED = 5043,
            START_THREAD_FAIL = 5044,
            TOO_MANY_INDEXES = 5045,
            TOO_MANY_TAGS = 5046,
            TRANS_OUT_OF_SEQUENCE = 5047,
            UNKNOWN_ERRCODE = 5048,
            UNSUPPORTED_LANGUAGE = 5049,
            NAME_TOO_LONG = 5050,
            DUPLICATE_ALIAS = 5051,
            TABLE_CLOSED_IN_TRANSACTION = 5053,
            PERMISSION_DENIED = 5054,
            STRING_NOT_FOUND = 5055,
            AE_UNKNOWN_CHAR_SET = 5056,
            INVALID_OEM_CHAR_FILE = 5057,
            INVALID_MEMO_BLOCK_SIZE = 5058,
            NO_FILE_FOUND = 5059,
            NO_INF_LOCK = 5060,
            INF_FILE_ERROR = 5061,
            RECORD_NOT_LOCKED = 5062,
            ILLEGAL_COMMAND_DURING_TRANS = 5063,
            TABLE_NOT_SHARED = 5064,
            INDEX_ALREADY_OPEN = 5065,
            INVALID_FIELD_TYPE = 5066,
            TABLE_NOT_EXCLUSIVE = 5067,
            AE_NO_CURRENT_RECORD = 5068,
            PRECISION_LOST = 5069,
            INVALID_DATA_TYPE = 5070,
            DATA_TRUNCATED = 5071,
            TABLE_READONLY = 5072,
            INVALID_RECORD_LENGTH = 5073,
            NO_ERROR_MESSAGE = 5074,
            INDEX_SHARED = 5075,
            INDEX_EXISTS = 5076,
            CYCLIC_RELATION = 5077,
            INVALID_RELATION = 5078,
            INVALID_DAY = 5079,
            INVALID_MONTH = 5080,
            CORRUPT_TABLE = 5081,
            INVALID_BINARY_OFFSET = 5082,
            BINARY_FILE_ERROR = 5083,
            INVALID_DELETED_BYTE_VALUE = 5084,
            NO_PENDING_UPDATE = 5085,
            PENDING_UPDATE = 5086,
            TABLE_NOT_LOCKED = 5087,
            CORRUPT_INDEX = 5088,
            AUTOOPEN_INDEX = 5089,
            SAME_TABLE = 5090,
            INVALID_IMAGE = 5091,
            COLLATION_SEQUENCE_MISMATCH = 5092,
            INVALID_INDEX_ORDER = 5093,
            TABLE_CACHED = 5094,
            INVALID_DATE = 5095,
            ENCRYPTION_NOT_ENABLED = 5096,
            INVALID_PASSWORD = 5097,
            TABLE_ENCRYPTED = 5098,
            SERVER_MISMATCH = 5099,
            INVALID_USERNAME = 5100,
            INVALID_VALUE = 5101,
            INVALID_CONTINUE = 5102,
            UNRECOGNIZED_VERSION = 5103,
            RECORD_ENCRYPTED = 5104,
            UNRECOGNIZED_ENCRYPTION = 5105,
            INVALID_SQLSTATEMENT_HANDLE = 5106,
            INVALID_SQLCURSOR_HANDLE = 5107,
            NOT_PREPARED = 5108,
            CURSOR_NOT_CLOSED = 5109,
            INVALID_SQL_PARAM_NUMBER = 5110,
            INVALID_SQL_PARAM_NAME = 5111,
            INVALID_COLUMN_NUMBER = 5112,
            INVALID_COLUMN_NAME = 5113,
            INVALID_READONLY_OPTION = 5114,
            IS_CURSOR_HANDLE = 5115,
            INDEX_EXPR_NOT_FOUND = 5116,
            NOT_DML = 5117,
            INVALID_CONSTRAIN_TYPE = 5118,
            INVALID_CURSORHANDLE = 5119,
            OBSOLETE_FUNCTION = 5120,
            TADSDATASET_GENERAL = 5121,
            UDF_OVERWROTE_BUFFER = 5122,
            INDEX_UDF_NOT_SET = 5123,
            CONCURRENT_PROBLEM = 5124,
            INVALID_DICTIONARY_HANDLE = 5125,
            INVALID_PROPERTY_ID = 5126,
            INVALID_PROPERTY = 5127,
            DICTIONARY_ALREADY_EXISTS = 5128,
            INVALID_FIND_HANDLE = 5129,
            DD_REQUEST_NOT_COMPLETED = 5130,
            INVALID_OBJECT_ID = 5131,
            INVALID_OBJECT_NAME = 5132,
            INVALID_PROPERTY_LENGTH = 5133,
            INVALID_KEY_OPTIONS = 5134,
            CONSTRAINT_VALIDATION_ERROR = 5135,
            INVALID_OBJECT_TYPE = 5136,
            NO_OBJECT_FOUND = 5137,
            PROPERTY_NOT_SET = 5138,
            NO_PRIMARY_KEY_EXISTS = 5139,
            LOCAL_CONN_DISABLED = 5140,
            RI_RESTRICT = 5141,
            RI_CASCADE = 5142,
            RI_FAILED = 5143,
            RI_CORRUPTED = 5144,
            RI_UNDO_FAILED = 5145,
            RI_RULE_EXISTS = 5146,
            COLUMN_CANNOT_BE_NULL = 5147,
            MIN_CONSTRAINT_VIOLATION = 5148,
            MAX_CONSTRAINT_VIOLATION = 5149,
            RECORD_CONSTRAINT_VIOLATION = 5150,
            CANNOT_DELETE_TEMP_INDEX = 5151,
            RESTRUCTURE_FAILED = 5152,
            INVALID_STATEMENT = 5153,
            STORED_PROCEDURE_FAILED = 5154,
            INVALID_DICTIONARY_FILE = 5155,
            NOT_MEMBER_OF_GROUP = 5156,
            ALREADY_MEMBER_OF_GROUP = 5157,
            INVALID_OBJECT_RIGHT = 5158,
            CANNOT_OPEN_DATABASE_TABLE = 5159,
            INVALID_CONSTRAINT = 5160,
            NOT_ADMINISTRATOR = 5161,
            NO_TABLE_ENCRYPTION_PASSWORD = 5162,
            TABLE_NOT_ENCRYPTED = 5163,
            INVALID_ENCRYPTION_VERSION = 5164,
            NO_STORED_PROC_EXEC_RIGHTS = 5165,
            DD_UNSUPPORTED_DEPLOYMENT = 5166,
            INFO_AUTO_CREATION_OCCURRED = 5168,
            INFO_COPY_MADE_BY_CLIENT = 5169,
            FILE_OPEN_FAILURE = 7008,
            UNABLE_TO_SET_CONNECTION = 8010
        }

/// <summary>
/// Because the aliases are the same values, a switch cannot have case labels for both ADS_TOP and
/// ADS_SCOPED_TOP, since the compiler rejects duplicate cases, and ToString on 1 or 2 may return
/// either name.
/// </summary>
public enum AdsScopeOptions
        {
            ADS_TOP = 1,
            ADS_BOTTOM = 2,
            // Names the SQL engine reads: the top bound (GetScope), and the bottom bound, the second of
            // the two SetScope calls, after which both bounds are set and the scope is applied.
            ADS_SCOPED_TOP = ADS_TOP,
            ADS_BOTH = ADS_BOTTOM
        }

/// <summary>
/// Values 1, 2 and 4; OR-ing two of them gives a number no member names, for example ADS_STRINGKEY
/// | ADS_DOUBLEKEY = 6.
/// </summary>
public enum AdsSeekDataTypeOptions
        {
            ADS_RAWKEY = 1,
            ADS_STRINGKEY = 2,
            ADS_DOUBLEKEY = 4
        }

/// <summary>
/// Bits 1 through 16 combine by OR, for example ADS_SOFTSEEK | ADS_SEEKGT = 5; ADS_SOFTSEEK_DESCEND
/// and ADS_SOFTSEEK_UNIQUE are separate bits, not variants of the 1 bit.
/// </summary>
public enum AdsSeekTypeOptions
        {
            ADS_SOFTSEEK = 1,
            ADS_HARDSEEK = 2,
            ADS_SEEKGT = 4,
            ADS_SOFTSEEK_DESCEND = 8,
            ADS_SOFTSEEK_UNIQUE = 16
        }

public enum AdsTableCheckRightsOptions
        {
            ADS_CHECKRIGHTS = 1,
            ADS_IGNORERIGHTS = 2
        }

/// <summary>
/// ADS_COMPATIBLE_LOCKING is 0, so it is what an unassigned value of this type holds.
/// </summary>
public enum AdsTableLockTypeOptions
        {
            ADS_COMPATIBLE_LOCKING = 0,
            ADS_PROPRIETARY_LOCKING = 1
        }

/// <summary>
/// Declared out of numeric order (2, 4, 3, 1) with no 0. Enum.GetValues sorts by value and yields
/// ADS_NTX, ADS_CDX, ADS_ADT, ADS_VFP, and default(AdsTableTypeOptions) is an unnamed 0.
/// </summary>
public enum AdsTableTypeOptions
        {
            ADS_CDX = 2,
            ADS_VFP = 4,
            ADS_ADT = 3,
            ADS_NTX = 1,
        }
