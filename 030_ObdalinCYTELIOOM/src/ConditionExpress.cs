/*
 * Builds a tree of query conditions. A leaf node pairs an operator with a property name and either
 * compared values or a second property name. And/Or nodes leave the property name empty and keep
 * their two child conditions in Values. The static factories are the usual entry point, and the
 * leaf factories return null instead of a node when the name is null, empty or whitespace. Setters
 * are internal, so code outside the assembly can't change a node once it is built.
 */
using System;


namespace Obdalin.CYTELIO.OM
{
    public class ConditionExpress
    {
        public OperatorExpress Operator { get; internal set; }

        public string PropertyName { get; internal set; }

        public string OtherPropertyName { get; internal set; }

        /// <summary>
        /// Holds one element for comparisons and the two child conditions for And/Or; it stays null
        /// when a node is built by the name-only or two-name constructors.
        /// </summary>
        public object[] Values { get; internal set; }

        /// <summary>
        /// Chains to the two-name constructor with an empty other name, so OtherPropertyName is
        /// empty rather than null and Values is never set.
        /// </summary>
        public ConditionExpress(OperatorExpress oper, string propertyName) // for Is NUll
            : this(oper, propertyName, string.Empty)
        {
            
        }

        public ConditionExpress(OperatorExpress oper, string propertyName, string otherPropertyName)
        {
            Operator = oper;
            PropertyName = propertyName;
            OtherPropertyName = otherPropertyName;
        }

        /// <summary>
        /// A string argument binds to the two-name overload instead of this one, so only a
        /// non-string static type such as object lands here.
        /// </summary>
        public ConditionExpress(OperatorExpress oper, string propertyName, object value) // = > <
            : this (oper, propertyName)
        {
            Values = new object[] {value};
        }

        public ConditionExpress(OperatorExpress oper, string propertyName, object[] values)   // And and Or
            : this(oper, propertyName)
        {
            Values = values;
        }


        public static ConditionExpress Eq(String propertyName, object value)
        {
            // A blank name gives null; And/Or will store that null child as it is.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return null;
            }
            return new ConditionExpress(OperatorExpress.Eq, propertyName, value);
        }


        public static ConditionExpress And(ConditionExpress leftCondition, ConditionExpress rightCondition)
        {
            // Left child is Values[0] and right is Values[1]; And(And(a, b), c) nests to the left.
            return new ConditionExpress(OperatorExpress.And, "", new object[] {leftCondition, rightCondition});
        }

        public static ConditionExpress Or(ConditionExpress leftCondition, ConditionExpress rightCondition)
        {
            return new ConditionExpress(OperatorExpress.Or, "", new object[] {leftCondition, rightCondition});
        }

        public static ConditionExpress IsNull(String propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return null;
            }
            return new ConditionExpress(OperatorExpress.IsNull, propertyName);
        }

        /// <summary>
        /// Gt, Ge and Lt take a projection instead of a plain value and apply the same blank-name
        /// guard.
        /// </summary>
        public static ConditionExpress Gt(String propertyName, ProjectionsExpress projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return null;
            }
            return new ConditionExpress(OperatorExpress.Gt, propertyName, projections);
        }

        public static ConditionExpress Ge(String propertyName, ProjectionsExpress projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return null;
            }
            return new ConditionExpress(OperatorExpress.Ge, propertyName, projections);
        }

        public static ConditionExpress Lt(String propertyName, ProjectionsExpress projection)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return null;
            }
            return new ConditionExpress(OperatorExpress.Lt, propertyName, projection);
        }
    }
}
