/*
 * Turns an integer into a member of a given enum type, and returns a fallback when the type is not
 * an enum or the value has no defined member.
 */
using System;
using System.Data.SqlClient;

namespace Obdalin.Database
{
    public static class AdsEnum
    {
        public static Enum GetEnumByInt (int value, Type enumType)
        {
            if (enumType.IsEnum && Enum.IsDefined(enumType, value))
                return (Enum)Enum.ToObject(enumType, value);
            return null;
        }

        public static T GetEnumByInt<T>(int value)
        {
            Type enumType = typeof(T);
            if (enumType.IsEnum && Enum.IsDefined(enumType, value))
                return (T)Enum.ToObject(enumType, value);
            // For an enum T this is the value zero, even when zero is not a defined member.
            return default(T);
        }
        public static T GetEnumByInt<T>(int value, T myDefault)
        {
            Type enumType = typeof(T);
            if (enumType.IsEnum && Enum.IsDefined(enumType, value))
                return (T)Enum.ToObject(enumType, value);
            return myDefault;
        }
    }
}
