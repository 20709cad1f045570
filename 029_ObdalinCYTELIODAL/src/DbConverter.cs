/*
 * Converts values read from a database, which may be null or DBNull, into .NET types, and converts
 * arrays, enums and byte data back to stored text or bytes. Most To* methods turn a missing value
 * into a per-type fallback, unbox a value already of the target type, and otherwise format the
 * value as text and parse it back; the TryParse-based ones return the type's default on bad text,
 * while Convert-based ones throw. Decimal, date and string conversions share the lazily built
 * DefaultCutureInfo. ChangeType picks a path for enums and Nullable<> types before handing off to
 * ConvertData and GetDefaultValue. The Get* family wraps Convert calls in try/catch and falls back
 * to zero, false or empty.
 */
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Utility that convert database value to DotNet value and inverse
    /// </summary>
    public class DbConverter
    {
        #region Fields

        /// <summary>
        /// Backing store for DefaultCutureInfo; it is public, so other code can replace it, and
        /// setting it to null makes the getter rebuild the default on its next read.
        /// </summary>
        public static CultureInfo _defaultCutureInfo = null;

        #endregion Fields

        /// <summary>
        /// Built on first read and reused afterwards: en-US with '.' as decimal separator, ',' for
        /// grouping, day-first dd/MM/yyyy short dates and 24-hour times, so slash dates are read
        /// with the day first.
        /// </summary>
        public static CultureInfo DefaultCutureInfo
        {
            get
            {
                if (_defaultCutureInfo == null)
                {
                    // The second argument is useUserOverride, so machine settings for en-US may
                    // apply; the properties set below are then fixed explicitly.
                    _defaultCutureInfo = new CultureInfo("en-US", true);
                    _defaultCutureInfo.NumberFormat.NumberDecimalSeparator = ".";
                    _defaultCutureInfo.NumberFormat.NumberGroupSeparator = ",";
                    _defaultCutureInfo.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
                    _defaultCutureInfo.DateTimeFormat.LongDatePattern = "dd MMMM yyyy";
                    _defaultCutureInfo.DateTimeFormat.ShortTimePattern = "HH:mm";
                    _defaultCutureInfo.DateTimeFormat.LongTimePattern = "HH:mm:ss";
                    _defaultCutureInfo.DateTimeFormat.FirstDayOfWeek = DayOfWeek.Monday;
                }
                return _defaultCutureInfo;
            }
        }

        /// <summary>
        /// DBNull and null give Guid.Empty, and so does text that does not parse, because TryParse
        /// leaves the out value empty on failure.
        /// </summary>
        public static Guid ToGuid(object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return Guid.Empty;
            }
            if (p is Guid)
            {
                return (Guid)p;
            }
            Guid value;
            Guid.TryParse(p.ToString(), out value);
            return value;
        }

        /// <summary>
        /// Only a boxed short is unboxed; a boxed int 5 goes through its text "5", and out-of-range
        /// text such as "40000" gives 0.
        /// </summary>
        public static short ToInt16(Object obj)
        {
            if (obj == DBNull.Value || obj == null)
            {
                return 0;
            }
            if (obj is Int16)
                return (short)obj;
            short value;
            Int16.TryParse(obj.ToString(), out value);
            return value;
        }

        /// <summary>
        /// A missing value gives Int32.MinValue, but unparsable text gives 0, so only DBNull or
        /// null can be told apart from zero.
        /// </summary>
        public static Int32 ToInt32(object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return Int32.MinValue;
            }
            if (p is Int32)
                return (Int32)p;
            int value;
            Int32.TryParse(p.ToString(), out value);
            return value;
        }

        /// <summary>
        /// Every value goes through ToString and TryParse with no unboxing shortcut, so text with a
        /// fractional part such as "12.5" gives 0.
        /// </summary>
        public static Int64 ToInt64(object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return 0;
            }
            long value;
            Int64.TryParse(p.ToString(), out value);
            return value;
        }

        /// <summary>
        /// Convert.ToInt64 rounds fractions to even (2.5 gives 2, 3.5 gives 4); any exception, from
        /// bad text, overflow or DBNull, is swallowed and gives 0.
        /// </summary>
        public static long GetInt64(object value)
        {
            if (value == null) return 0;

            long result = 0;
            try
            {
                result = Convert.ToInt64(value);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        public static decimal ToDecimal(Object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return 0M;
            }
            if (p is Decimal)
            {
                return (Decimal)p;
            }
            // Binary floating values are converted numerically, so 1.5d becomes 1.5M; values
            // beyond decimal's range make Convert throw OverflowException.
            if (p is Double || p is Single)
            {
                return Convert.ToDecimal(p, DefaultCutureInfo);
            }
            // Other non-decimal values are formatted and reparsed with the default culture, so an
            // int 15 becomes "15" and then 15M.
            return DbConverter.StringToDecimal(Convert.ToString(p, DefaultCutureInfo));
        }

        /// <summary>
        /// Numbers convert as nonzero-is-true and the strings "True"/"False" are accepted in any
        /// case, but the text "1" throws FormatException, unlike GetBool.
        /// </summary>
        public static bool ToBool(Object obj)
        {
            if (obj == DBNull.Value || obj == null)
            {
                return false;
            }
            return Convert.ToBoolean(obj);
        }

        /// <summary>
        /// Non-DateTime values are formatted and reparsed through StringToDateTime, so text is read
        /// day-first and unparsable text throws FormatException.
        /// </summary>
        public static DateTime ToDateTime(Object obj)
        {
            if (obj == DBNull.Value || obj == null)
            {
                return DateTime.MinValue;
            }
            if (obj is DateTime)
                return (DateTime)obj;
            return DbConverter.StringToDateTime(Convert.ToString(obj, DefaultCutureInfo));
        }

        /// <summary>
        /// Text must be exactly one character; "ab" or "" leaves the out value as '\0'.
        /// </summary>
        public static char ToChar(Object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return '\0';
            }
            if (p is Char)
                return (Char)p;
            char value;
            Char.TryParse(p.ToString(), out value);
            return value;
        }

        /// <summary>
        /// Enums become numeric text through EnumToString, and other values are formatted with the
        /// default culture, so 1234.5M gives "1234.5".
        /// </summary>
        public static String ToString(Object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return String.Empty;
            }
            if (p is System.Enum)
            {
                return EnumToString(p);
            }
            return Convert.ToString(p, DefaultCutureInfo);
        }

        /// <summary>
        /// Blank names fall back to DefaultCutureInfo; any other name goes to the CultureInfo
        /// constructor, which throws CultureNotFoundException for unknown names.
        /// </summary>
        public static CultureInfo ToCultureInfo(Object p)
        {
            if (p == DBNull.Value || p == null || String.IsNullOrEmpty(p.ToString().Trim()))
            {
                return DefaultCutureInfo;
            }
            return new CultureInfo(p.ToString());
        }

        /// <summary>
        /// Reverses ArrayStringToString. Null input becomes empty text through Convert.ToString, so
        /// null, DBNull and blank text all give null; empty items between separators are kept by
        /// Split.
        /// </summary>
        public static String[] ToArrayString(Object obj)
        {
            if (obj == DBNull.Value)
            {
                return null;
            }
            string str = Convert.ToString(obj, DefaultCutureInfo);
            if (String.IsNullOrWhiteSpace(str))
            {
                return null;
            }
            return str.Split(OMUtility.StringArraySeparator);
        }

        /// <summary>
        /// Items are joined with OMUtility.StringArraySeparator after each one and the trailing one
        /// is then removed; items are not escaped, so an item that holds the separator splits apart
        /// when read back.
        /// </summary>
        public static String ArrayStringToString(String[] arrayStr)
        {
            if (arrayStr == null || arrayStr.Length == 0)
            {
                return String.Empty;
            }
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < arrayStr.Length; ++i)
            {
                builder.Append(arrayStr[i]);
                builder.Append(OMUtility.StringArraySeparator);
            }
            if (builder.Length > 0)
            {
                // For {"a","b"} the builder holds a, separator, b, separator; removing one
                // character leaves a, separator, b.
                builder.Remove(builder.Length - 1, 1); //retire le dernier séparateur
            }
            return builder.ToString();
        }

        /// <summary>
        /// Formats with the current thread culture, not DefaultCutureInfo.
        /// </summary>
        public static String DateToString(DateTime d, String format)
        {
            return d.ToString(format);
        }

        /// <summary>
        /// Enum.Parse takes names or numeric text and is case-sensitive; an unknown name throws
        /// ArgumentException, and empty text gives default(T), the zero value.
        /// </summary>
        public static T ToEnum<T>(String enumString)
        {
            if (String.IsNullOrEmpty(enumString))
            {
                return default(T);
            }
            return (T)Enum.Parse(typeof(T), enumString);
        }

        /// <summary>
        /// An enum input is first turned into numeric text by DbConverter.ToString and then parsed
        /// back into T.
        /// </summary>
        public static T ToEnum<T>(object value)
        {
            return ToEnum<T>(DbConverter.ToString(value));
        }

        /// <summary>
        /// Enum.GetName returns null for a value with no named member, such as a combination of
        /// flags, so such values give an empty string; a named member with value 3 gives "3".
        /// </summary>
        public static String EnumToString(Object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return String.Empty;
            }
            Type t = p.GetType();
            String name = Enum.GetName(t, p);
            if (String.IsNullOrWhiteSpace(name))
            {
                return String.Empty;
            }
            // Written as the numeric value of the enum's underlying type.
            return ((Enum)Enum.Parse(t, name)).ToString("D");
        }

        /// <summary>
        /// A direct cast, so any value that is not a byte[] throws InvalidCastException.
        /// </summary>
        public static byte[] ToByteArray(Object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return null;
            }
            return (byte[])p;
        }

        /// <summary>
        /// Input must not be null, since Trim is called on it. Blank text gives null; otherwise the
        /// untrimmed text is encoded as ASCII, where non-ASCII characters become '?'.
        /// </summary>
        public static byte[] StringToByteArray(String input)
        {
            if (String.IsNullOrEmpty(input.Trim()))
            {
                return null;
            }
            return System.Text.Encoding.ASCII.GetBytes(input);
        }

        /// <summary>
        /// The inverse of StringToByteArray; a null array gives an empty string.
        /// </summary>
        public static String ByteArrayToString(byte[] array)
        {
            if (array != null)
            {
                return System.Text.Encoding.ASCII.GetString(array);
            }
            return string.Empty;
        }

        /// <summary>
        /// These nullable variants use Convert directly, so unparsable text or overflow throws
        /// instead of giving a default.
        /// </summary>
        public static Int16? ToInt16Nullable(object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return null;
            }
            return Convert.ToInt16(p);
        }

        public static byte? ToByteNullable(object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return null;
            }
            return Convert.ToByte(p);
        }

        public static Int32? ToInt32Nullable(Object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return null;
            }
            return Convert.ToInt32(p);
        }

        public static Int64? ToInt64Nullable(Object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return null;
            }
            return Convert.ToInt64(p);
        }

        /// <summary>
        /// Every value, even a decimal, is formatted and reparsed with DefaultCutureInfo, so 2.5M
        /// becomes "2.5" and then 2.5M.
        /// </summary>
        public static Decimal? ToDecimalNullable(Object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return null;
            }
            return DbConverter.StringToDecimal(Convert.ToString(p, DefaultCutureInfo));
        }

        public static DateTime? ToDateTimeNullable(object obj)
        {
            if (obj == DBNull.Value || obj == null)
            {
                return null;
            }
            if (obj is DateTime)
                return (DateTime)obj;
            DateTime value;
            // Uses DefaultCutureInfo; unparsable text returns null.
            if (!DateTime.TryParse(Convert.ToString(obj, DefaultCutureInfo), DefaultCutureInfo, DateTimeStyles.None, out value))
                return null;
            return value;
        }

        /// <summary>
        /// Parses with the current culture; text that does not parse gives TimeSpan.Zero rather
        /// than null, while "01:30:00" gives one hour thirty.
        /// </summary>
        public static TimeSpan? ToTimeSpanNullable(object obj)
        {
            if (obj == DBNull.Value || obj == null)
            {
                return null;
            }
            TimeSpan value;
            TimeSpan.TryParse(Convert.ToString(obj), out value);
            return value;
        }

        /// <summary>
        /// No missing-value check is needed: null and DBNull both format as empty text, which fails
        /// TryParse and gives TimeSpan.Zero.
        /// </summary>
        public static TimeSpan ToTimeSpan(object obj)
        {
            TimeSpan value;
            TimeSpan.TryParse(Convert.ToString(obj), out value);
            return value;
        }

        /// <summary>
        /// The enum check runs first, then Nullable&lt;&gt;, and only then ConvertData; a missing
        /// value for a non-nullable enum gives the enum's zero value from Activator.CreateInstance.
        /// </summary>
        public static object ChangeType(Type type, Object objValue)
        {
            if (type.IsEnum)
            {
                if (objValue == null || objValue == DBNull.Value)
                {
                    return Activator.CreateInstance(type);
                }
                return Enum.Parse(type, Convert.ToString(objValue));
            }
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                // For int? this yields Int32, which then picks the enum or non-enum branch.
                Type underlying_type = type.GetGenericArguments()[0];
                if (underlying_type.IsEnum)
                {
                    if (objValue == DBNull.Value)
                    {
                        return null;
                    }
                    return Enum.Parse(underlying_type, Convert.ToString(objValue));
                }
                else
                {
                    // A missing value gives null; any other value is converted to the underlying type.
                    if (objValue == null || objValue == DBNull.Value)
                    {
                        return null;
                    }
                    return ConvertData(underlying_type, objValue);
                }
            }
            return ConvertData(type, objValue);
        }

        /// <summary>
        /// A Guid is returned as it is, since Convert.ChangeType cannot target Guid; other values
        /// use Convert.ChangeType with the current culture, so "42" to Int32 gives 42.
        /// </summary>
        public static Object ConvertData(Type type, Object objValue)
        {
            if (objValue == DBNull.Value || objValue == null)
            {
                return GetDefaultValue(type);
            }
            if (objValue is Guid)
            {
                return objValue;
            }
            return Convert.ChangeType(objValue, type);
        }

        /// <summary>
        /// Nullable&lt;T&gt; is a value type, so the nullable check must follow IsValueType. An
        /// enum reaches the table through its underlying type code, so it gives a boxed 0 of that
        /// type, not an enum value.
        /// </summary>
        public static Object GetDefaultValue(Type type)
        {
            // Reference types return null; value types use the type-code table below.
            if (!type.IsValueType)
            {
                return null;
            }
            Type underlyingType = Nullable.GetUnderlyingType(type);
            if (underlyingType != null)
            {
                // A nullable type's default is null.
                return null;
            }
            return GetDefaultValue(Type.GetTypeCode(type));
        }

        /// <summary>
        /// Value types without their own code, such as Guid or TimeSpan, report TypeCode.Object and
        /// therefore also get null.
        /// </summary>
        public static Object GetDefaultValue(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    return false;
                case TypeCode.Byte:
                    return (byte)0;
                case TypeCode.Char:
                    return '\0';
                case TypeCode.DBNull:
                    return DBNull.Value;
                case TypeCode.DateTime:
                    return new DateTime();
                case TypeCode.Double:
                    return 0.0d;
                case TypeCode.Empty:
                default:
                    return null;
                case TypeCode.Decimal:
                    return 0M;
                case TypeCode.Int16:
                    return (short)0;
                case TypeCode.Int32:
                    return 0;
                case TypeCode.Int64:
                    return 0L;
                case TypeCode.Object:
                    return null;
                case TypeCode.SByte:
                    return (sbyte)0;
                case TypeCode.Single:
                    return 0.0f;
                case TypeCode.String:
                    return null;
                case TypeCode.UInt16:
                    return (UInt16)0;
                case TypeCode.UInt32:
                    return (UInt32)0;
                case TypeCode.UInt64:
                    return (UInt64)0;
            }
        }

        /// <summary>
        /// Rounds half away from zero, not toward positive infinity: 2.5 gives 3, -2.5 gives -3,
        /// 2.4 gives 2.
        /// </summary>
        public static Decimal RoundUp(Decimal d)
        {
            return Decimal.Round(d, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Decimals must be 0 to 28, or Decimal.Round throws; 1.005M with 2 gives 1.01M.
        /// </summary>
        public static Decimal RoundUp(Decimal d, int decimals)
        {
            return Decimal.Round(d, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Convert.ToDecimal allows ',' grouping here, so "1,234.5" gives 1234.5M; text it cannot
        /// read throws FormatException.
        /// </summary>
        public static Decimal StringToDecimal(string strValue)
        {
            if (String.IsNullOrWhiteSpace(strValue))
            {
                return 0M;
            }
            return Convert.ToDecimal(strValue, DefaultCutureInfo);
        }

        /// <summary>
        /// Blank text gives DateTime.MinValue; other text is read day-first and throws
        /// FormatException if it cannot be read.
        /// </summary>
        public static DateTime StringToDateTime(string strValue)
        {
            if (String.IsNullOrWhiteSpace(strValue))
            {
                return DateTime.MinValue;
            }
            return Convert.ToDateTime(strValue, DefaultCutureInfo);
        }

        /// <summary>
        /// Convert rounds fractions to even and any exception, including overflow such as 40000, is
        /// swallowed to 0.
        /// </summary>
        public static short GetInt16(object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return 0;
            }
            short result = 0;
            try
            {
                result = Convert.ToInt16(p);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Same as GetInt16 for int: 2.5 gives 2, 3.5 gives 4, and overflowing or bad text gives 0.
        /// </summary>
        public static int GetInt32(object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return 0;
            }
            int result = 0;
            try
            {
                result = Convert.ToInt32(p);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Text "true"/"false" in any case and "1"/"0" are checked before Convert, so "1" is
        /// accepted here; an int 2 falls through to Convert and gives true, while "yes" throws
        /// inside and gives false.
        /// </summary>
        public static bool GetBool(object p)
        {
            if (p == DBNull.Value || p == null)
            {
                return false;
            }
            bool result = false;
            try
            {
                string str = p.ToString().Trim();
                if (str.ToLower() == "false" || str == "0")
                    return false;
                if (str.ToLower() == "true" || str == "1")
                    return true;
                result = Convert.ToBoolean(p);
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Uses the current culture, unlike ToString, and gives enum names rather than numeric
        /// text.
        /// </summary>
        public static string GetString(object value)
        {
            if (value == null || value == DBNull.Value) return String.Empty;

            string result = String.Empty;
            try
            {
                result = Convert.ToString(value);
            }
            catch
            {
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Scans from the right and returns the last '.' or ',' found: "1,234.50" gives ".",
        /// "1.234,50" gives ",", and "1,234" gives ","; text with neither, such as "1234", gets the
        /// default culture's ".".
        /// </summary>
        internal static string GetDecimalSeparator(object value)
        {
            string str = DbConverter.GetString(value).Trim();
            for (int i = str.Length - 1; i >= 0; i--)
            {
                if (str[i].Equals('.'))
                {
                    return ".";
                }
                if (str[i].Equals(','))
                {
                    return ",";
                }
            }
            return DbConverter.DefaultCutureInfo.NumberFormat.NumberDecimalSeparator;
        }
    }
}
