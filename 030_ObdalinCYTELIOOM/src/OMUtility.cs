using System;
namespace Obdalin.CYTELIO.OM
{
    public class OMUtility
    {
        /// <summary>
        /// Generic method to get enum from it's string
        /// </summary>
        /// <typeparam name="T">enum type</typeparam>
        /// <param name="enumString">enum value string</param>
        /// <returns>Enum type whose string value is input string</returns>
        internal static T ToEnum<T>(string enumString)
        {
            // Null or empty input gives default(T), the enum's zero value, instead of throwing.
            if (string.IsNullOrEmpty(enumString))
            {
                return default(T);
            }

            // The match is case-sensitive and an unknown name throws ArgumentException. A numeric
            // string is also accepted and can produce a value with no named member.
            return (T)Enum.Parse(typeof(T), enumString);
        }

        /// <summary>
        /// Define separator of string array
        /// </summary>
        public static readonly char StringArraySeparator = ';';

        /// <summary>
        /// compare object type. Same object type, if le Id are the same
        /// </summary>
        /// <param name="objA">initigal object</param>
        /// <param name="objB"> second object</param>
        /// <returns>return true if is same otherwise false</returns>
        internal static Boolean EqualsObject(Object objA, Object objB)
        {
            
            if (EqualsNullObject(objA, objB)) { return false; }

            // The types themselves are never compared. Two objects of different types with equal
            // Ids count as equal.
            Type typA = objA.GetType();
            Type typB = objB.GetType();
           

            var piA = typA.GetProperty(DataProviderUtilities.IdProperty);
            var piB = typB.GetProperty(DataProviderUtilities.IdProperty);
            
            if (EqualsNullObject(piA,piB)) { return true; }
            Object objIdA = piA.GetValue(objA, null);
            Object objIdB = piB.GetValue(objB, null);

            if (EqualsNullObject(objIdA,objIdB)) { return ReferenceEquals(objA, objB); }

            // Ids are compared by their string form, so a Guid and a string holding the same text
            // can match.
            if (objIdA.ToString().Equals(objIdB.ToString())) { return true; }
            return false;
        }
        /// <summary>
        /// Compare null Object, if one of the object is null, return true, 
        /// otherwise false
        /// </summary>
        /// <param name="objA"> initial object</param>
        /// <param name="objB">second object</param>
        /// <returns>return true if one of the object is Null, otherwise false</returns>
        internal static Boolean EqualsNullObject(object objA, object objB)
        {
            // True when either object is null, including when both are.
            return objA == null || objB == null;
        }
    }
}
