/*
 * Each method passes its receiver and arguments unchanged to a static helper (DbConverter,
 * ReflectionHelper or CriteriaUtility) and returns that helper's result, so what happens on null
 * or bad input depends on that helper.
 */
using System;
using System.Reflection;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Extension forms of the DbConverter and ReflectionHelper conversions used by the DAOs.
    /// </summary>
    internal static class DALExtensions
    {
        /// <summary>
        /// Because this extends object, it is offered on every value where this namespace is in
        /// scope, boxed value types included.
        /// </summary>
        public static Guid ToGuid(this object p)
        {
            return DbConverter.ToGuid(p);
        }

        public static Int32 ToInt32(this object p)
        {
            return DbConverter.ToInt32(p);
        }

        public static bool ToBool(this object p)
        {
            return DbConverter.ToBool(p);
        }

        public static DateTime ToDateTime(this object p)
        {
            return DbConverter.ToDateTime(p);
        }

        /// <summary>
        /// The return type is DateTime?, so the result can be null where ToDateTime's cannot;
        /// DbConverter decides which inputs give null.
        /// </summary>
        public static DateTime? ToDateTimeNullable(this object p)
        {
            return DbConverter.ToDateTimeNullable(p);
        }

        public static Int64? ToInt64Nullable(this object p)
        {
            return DbConverter.ToInt64Nullable(p);
        }

        public static Decimal? ToDecimalNullable(this object p)
        {
            return DbConverter.ToDecimalNullable(p);
        }

        /// <summary>
        /// This extends string, not object, so other values must be turned into text first.
        /// </summary>
        public static T ToEnum<T>(this string value)
        {
            return DbConverter.ToEnum<T>(value);
        }

        public static object GetPropertyValue(this object target, string propertyName)
        {
            return ReflectionHelper.GetPropertyValue(target, propertyName);
        }

        /// <summary>
        /// This forwards to ReflectionHelper.SetProperty, whose name differs from this method's.
        /// </summary>
        public static void SetPropertyValue(this object target, string propertyName, object value)
        {
            ReflectionHelper.SetProperty(target, propertyName, value);
        }

        public static bool IsSaveOrUpdateState(this Obdalin.CYTELIO.OM.ActionState state)
        {
            return CriteriaUtility.IsSaveOrUpdateState(state);
        }

        public static T GetAttribute<T>(this PropertyInfo propertyInfo)
        {
            return ReflectionHelper.GetAttribute<T>(propertyInfo);
        }
    }
}
