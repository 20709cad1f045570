/*
 * Builds query filter conditions as plain data: each Condition records an Operator, an optional
 * property name, an optional second property name and a Values array, and nothing here evaluates
 * them. The static factories encode each comparison into one of a few fixed Values layouts, and
 * code reading a Condition must unpack Values by Operator. Composite factories such as NotEq,
 * IsNotEmpty and IsNullOrWhiteSpace nest Conditions and Projections inside Values to form trees.
 * Most factories return null instead of throwing when the name is blank or the projection is null,
 * and Not passes that null through, so one rejected operand can make a whole composite null.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.CYTELIO.DAL
{
   
    /// <summary>
    /// Setters are internal, so outside this assembly a Condition can only be shaped through its
    /// constructors and the static factories below; JSON reading and writing go through
    /// ConditionConverter.
    /// </summary>
    [JsonConverter(typeof(ConditionConverter))]
    public class Condition
    {
       
        public Operator Operator { get; internal set; }
        public string PropertyName { get; internal set; }
        /// <summary>
        /// Set only by the property-to-property factories; every other constructor path leaves it
        /// as string.Empty, and the parameterless constructor leaves it null.
        /// </summary>
        public string OtherPropertyName { get; internal set; }
        /// <summary>
        /// Holds the right-hand operands when PropertyName names the left side, e.g. Ge("Qty", 5)
        /// gives {5}; when the left side is a projection, PropertyName is empty and the projection
        /// is Values[0], e.g. Ge(p, 5) gives {p, 5}.
        /// </summary>
        public object[] Values { get; internal set; }

        //Json constructor
        public Condition() { }

        /// <summary>
        /// string.Empty binds to the string overload, so OtherPropertyName becomes empty and Values
        /// stays null, which is the state IsNull, IsEmpty, IsNumeric and the other single-operand
        /// factories produce.
        /// </summary>
        public Condition(Operator oper, string propertyName) : this(oper, propertyName, string.Empty) { }

        public Condition(Operator oper, string propertyName, string otherPropertyName)
        {
            this.Operator = oper;
            this.PropertyName = propertyName;
            this.OtherPropertyName = otherPropertyName;
        }

        /// <summary>
        /// Any argument whose static type is neither string nor object[] binds here, including a
        /// Projections, a bool or a collection, and becomes the sole element, so In("Id", someList)
        /// yields Values {someList}, not the list's items.
        /// </summary>
        public Condition(Operator oper, string propertyName, object value) : this(oper, propertyName)
        {
            this.Values = new[] { value };
        }

        /// <summary>
        /// Stores the caller's array itself, so later changes to that array show through the
        /// Condition.
        /// </summary>
        public Condition(Operator oper, string propertyName, object[] values) : this(oper, propertyName)
        {
            this.Values = values;
        }

        
        /// <summary>
        /// Creates a new T through its parameterless constructor (Activator throws if T has none)
        /// and copies the four properties; Values is the same array reference, so the copy is
        /// shallow and nested Conditions or Projections are shared with the source.
        /// </summary>
        public T Copy<T>() where T : Condition
        {
            var copy = (T)Activator.CreateInstance(typeof(T));

            if (copy == null)
                return null;

            copy.Operator = this.Operator;
            copy.PropertyName = this.PropertyName;
            copy.OtherPropertyName = this.OtherPropertyName;
            copy.Values = this.Values;

            return copy;
        }

 
        /// <summary>
        /// Neither operand is checked; Values becomes {left, right}, and a null operand from a
        /// rejected factory call is stored as is.
        /// </summary>
        public static Condition And(Condition leftCondition, Condition rightCondition)
        {
            return new Condition(Operator.And, string.Empty, new object[] { leftCondition, rightCondition });
        }

        /// <summary>
        /// Unlike the two-argument form, the whole list is wrapped as the single element of Values,
        /// so readers of an And must accept either {left, right} or {list}; a null list or one with
        /// fewer than two entries throws, and the list reference is kept, so later edits to it show
        /// through.
        /// </summary>
        public static Condition And(IList<Condition> lstCondition)
        {
            if (lstCondition == null || lstCondition.Count < 2)
                throw new InvalidOperationException("The list 'And' operator should have more than one element");
            return new Condition(Operator.And, string.Empty, new object[] { lstCondition });
        }

  
        public static Condition Or(Condition leftCondition, Condition rightCondition)
        {
            return new Condition(Operator.Or, string.Empty, new object[] { leftCondition, rightCondition });
        }

        /// <summary>
        /// Same two layouts and the same count rule as And, under Operator.Or.
        /// </summary>
        public static Condition Or(IList<Condition> lstCondition)
        {
            if (lstCondition == null || lstCondition.Count < 2)
                throw new InvalidOperationException("The list 'Or' operator should have more than one element");
            return new Condition(Operator.Or, string.Empty, new object[] { lstCondition });
        }

      
        public static Condition Eq(string propertyName, object value)
        {
            return Condition.EqValue(propertyName, value);
        }

        /// <summary>
        /// Shared by Eq and the null-projection branch below; a blank name returns null, otherwise
        /// Values is {value}, so Eq("Code", null) gives Values holding one null.
        /// </summary>
        private static Condition EqValue(string propertyName, object value)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Eq, propertyName, value);
        }

        public static Condition Eq(string propertyName, Projections projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            // A null projection falls back to a comparison with null, giving Values {null}, rather
            // than returning null as the projection-first overloads do.
            if (projections == null)
                return EqValue(propertyName, null);

            return new Condition(Operator.Eq, propertyName, projections);
        }

        /// <summary>
        /// Projection on the left: PropertyName stays empty and Values is {projections, value};
        /// IsEmptyWhiteSpace builds its check through this overload.
        /// </summary>
        public static Condition Eq(Projections projections, object value)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.Eq, string.Empty, new object[] { projections, value });
        }

     
        /// <summary>
        /// Negation is a Not node whose Values is {Eq node}, not a separate operator; if Eq yields
        /// null, Not also yields null.
        /// </summary>
        public static Condition NotEq(string propertyName, object value)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return Condition.Not(Condition.Eq(propertyName, value));
        }

        public static Condition NotEq(string propertyName, Projections projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return Condition.Not(Condition.Eq(propertyName, projections));
        }

        public static Condition NotEq(Projections projections, object value)
        {
            if (projections == null)
                return null;

            return Condition.Not(Condition.Eq(projections, value));
        }

 
        /// <summary>
        /// Both names must be non-blank; the second goes to OtherPropertyName through the string
        /// constructor and Values stays null. The same four layouts repeat for GeProperty,
        /// GtProperty, LeProperty and LtProperty.
        /// </summary>
        public static Condition EqProperty(string propertyName, string otherPropertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || string.IsNullOrWhiteSpace(otherPropertyName))
                return null;

            return new Condition(Operator.EqProperty, propertyName, otherPropertyName);
        }

        /// <summary>
        /// Property against projection: Values is {projections} and OtherPropertyName stays empty.
        /// </summary>
        public static Condition EqProperty(string propertyName, Projections projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.EqProperty, propertyName, projections);
        }

        /// <summary>
        /// Reversed order gives an empty PropertyName and Values {projections, propertyName};
        /// readers tell the two forms apart by whether PropertyName is empty.
        /// </summary>
        public static Condition EqProperty(Projections projections, string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.EqProperty, string.Empty, new object[] { projections, propertyName });
        }

        /// <summary>
        /// Both sides are projections, stored as {left, right} with an empty PropertyName.
        /// </summary>
        public static Condition EqProperty(Projections leftProjections, Projections rightProjections)
        {
            if (leftProjections == null || rightProjections == null)
                return null;

            return new Condition(Operator.EqProperty, string.Empty, new object[] { leftProjections, rightProjections });
        }

       
        /// <summary>
        /// Values is {lower, higher}; the bounds are not checked for null or order, and the
        /// projection overload prepends the projection, giving three elements.
        /// </summary>
        public static Condition Between(string propertyName, object lower, object higher)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Between, propertyName, new object[] { lower, higher });
        }

        public static Condition Between(Projections projections, object lower, object higher)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.Between, string.Empty, new object[] { projections, lower, higher });
        }

 
        public static Condition Ge(string propertyName, object value)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Ge, propertyName, value);
        }

        /// <summary>
        /// Produces the same layout as GeProperty(string, Projections) and differs only in the
        /// Operator value; a null projection is not rejected here and is stored as Values {null}.
        /// </summary>
        public static Condition Ge(string propertyName, Projections projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Ge, propertyName, projections);
        }

        public static Condition Ge(Projections projections, object value)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.Ge, string.Empty, new object[] { projections, value });
        }

       
        public static Condition GeProperty(string propertyName, string otherPropertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || string.IsNullOrWhiteSpace(otherPropertyName))
                return null;

            return new Condition(Operator.GeProperty, propertyName, otherPropertyName);
        }

        public static Condition GeProperty(string propertyName, Projections projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.GeProperty, propertyName, projections);
        }

        public static Condition GeProperty(Projections projections, string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.GeProperty, string.Empty, new object[] { projections, propertyName });
        }

        public static Condition GeProperty(Projections leftProjections, Projections rightProjections)
        {
            if (leftProjections == null || rightProjections == null)
                return null;

            return new Condition(Operator.GeProperty, string.Empty, new object[] { leftProjections, rightProjections });
        }

    
        public static Condition Gt(string propertyName, object value)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Gt, propertyName, value);
        }

        public static Condition Gt(string propertyName, Projections projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Gt, propertyName, projections);
        }

        public static Condition Gt(Projections projections, object value)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.Gt, string.Empty, new object[] { projections, value });
        }

    
        public static Condition GtProperty(string propertyName, string otherPropertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || string.IsNullOrWhiteSpace(otherPropertyName))
                return null;

            return new Condition(Operator.GtProperty, propertyName, otherPropertyName);
        }

        public static Condition GtProperty(string propertyName, Projections projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.GtProperty, propertyName, projections);
        }

        public static Condition GtProperty(Projections projections, string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.GtProperty, string.Empty, new object[] { projections, propertyName });
        }

        public static Condition GtProperty(Projections leftProjections, Projections rightProjections)
        {
            if (leftProjections == null || rightProjections == null)
                return null;

            return new Condition(Operator.GtProperty, string.Empty, new object[] { leftProjections, rightProjections });
        }

       
        /// <summary>
        /// Returning null for null keeps a rejected inner factory call null after wrapping;
        /// otherwise Values is {condition}.
        /// </summary>
        public static Condition Not(Condition condition)
        {
            if (condition == null)
                return null;

            return new Condition(Operator.Not, string.Empty, condition);
        }

       
        /// <summary>
        /// An object[] goes through the array constructor, so its items become Values directly:
        /// In("Id", new object[] { 1, 2 }) gives {1, 2}.
        /// </summary>
        public static Condition In(string propertyName, object[] values)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.In, propertyName, values);
        }

        /// <summary>
        /// An ICollection binds to the object constructor, so the whole collection becomes the
        /// single element of Values; readers must handle this shape as well as the spread array.
        /// </summary>
        public static Condition In(string propertyName, ICollection values)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.In, propertyName, values);
        }

        /// <summary>
        /// Also wraps the list as one element; a List&lt;T&gt; resolves to this overload as the
        /// more specific match over ICollection.
        /// </summary>
        public static Condition In(string propertyName, IList values)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.In, propertyName, values);
        }

        /// <summary>
        /// Only the projection is checked; the property name is stored as given, and Values is
        /// {projections}.
        /// </summary>
        public static Condition In(string propertyName, Projections projections)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.In, propertyName, new object[] { projections });
        }

        /// <summary>
        /// Values is {projections, values}, with the array kept as one nested element rather than
        /// spread.
        /// </summary>
        public static Condition In(Projections projections, object[] values)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.In, string.Empty, new object[] { projections, values });
        }

        public static Condition In(Projections projections, IList values)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.In, string.Empty, new object[] { projections, values });
        }

     
        public static Condition IsNotNull(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.IsNotNull, propertyName);
        }

        /// <summary>
        /// Projection form of the single-operand layout: empty PropertyName and Values
        /// {projections}; IsNull and IsEmpty follow the same pattern.
        /// </summary>
        public static Condition IsNotNull(Projections projections)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.IsNotNull, string.Empty, projections);
        }

    
        /// <summary>
        /// Expressed as a Not node around IsEmpty, in the same way NotEq wraps Eq.
        /// </summary>
        public static Condition IsNotEmpty(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return Condition.Not(Condition.IsEmpty(propertyName));
        }

        public static Condition IsNotEmpty(Projections projections)
        {
            if (projections == null)
                return null;

            return Condition.Not(Condition.IsEmpty(projections));
        }

      
        /// <summary>
        /// Trims both sides and compares with the empty string: for "Code" this is Eq with Values
        /// {LTrim over RTrim("Code"), ""}, so a value made only of spaces matches;
        /// IsNullOrWhiteSpace adds a separate IsNull branch.
        /// </summary>
        public static Condition IsEmptyWhiteSpace(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            var projectionTrim = Projections.Trim(propertyName);
            return Condition.Eq(projectionTrim, string.Empty);
        }

        public static Condition IsEmptyWhiteSpace(Projections projections)
        {
            if (projections == null)
                return null;

            var projectionTrim = Projections.Trim(projections);
            return Condition.Eq(projectionTrim, string.Empty);
        }

      
        public static Condition IsNull(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.IsNull, propertyName);
        }

        public static Condition IsNull(Projections projections)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.IsNull, string.Empty, projections);
        }

  
        /// <summary>
        /// Builds Or with Values {IsNull(name), IsEmptyWhiteSpace(name)}; both branches are
        /// non-null because the name has already passed the blank check.
        /// </summary>
        public static Condition IsNullOrWhiteSpace(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return Condition.Or(Condition.IsNull(propertyName), Condition.IsEmptyWhiteSpace(propertyName));
        }

        public static Condition IsNullOrWhiteSpace(Projections projections)
        {
            if (projections == null)
                return null;

            return Condition.Or(Condition.IsNull(projections), Condition.IsEmptyWhiteSpace(projections));
        }

       
        public static Condition IsEmpty(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.IsEmpty, propertyName);
        }

        public static Condition IsEmpty(Projections projections)
        {
            if (projections == null)
                return null;

            return new Condition(Operator.IsEmpty, string.Empty, projections);
        }

       
        /// <summary>
        /// IsNotNumeric is its own operator with the single-operand layout, unlike IsNotEmpty,
        /// which is built with Not.
        /// </summary>
        public static Condition IsNotNumeric(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.IsNotNumeric, propertyName);
        }

      
        public static Condition IsNumeric(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.IsNumeric, propertyName);

        }

      
        public static Condition Le(string propertyName, object value)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Le, propertyName, value);
        }

        public static Condition Le(string propertyName, Projections projection)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Le, propertyName, projection);
        }

        public static Condition Le(Projections projection, object value)
        {
            if (projection == null)
                return null;

            return new Condition(Operator.Le, string.Empty, new object[] { projection, value });
        }

  
        public static Condition LeProperty(string propertyName, string otherPropertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || string.IsNullOrWhiteSpace(otherPropertyName))
                return null;

            return new Condition(Operator.LeProperty, propertyName, otherPropertyName);
        }

        public static Condition LeProperty(string propertyName, Projections projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.LeProperty, propertyName, projections);
        }

        public static Condition LeProperty(Projections projections, string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.LeProperty, string.Empty, new object[] { projections, propertyName });
        }

        public static Condition LeProperty(Projections leftProjections, Projections rightProjections)
        {
            if (leftProjections == null || rightProjections == null)
                return null;

            return new Condition(Operator.LeProperty, string.Empty, new object[] { leftProjections, rightProjections });
        }

     
        /// <summary>
        /// Defaults to MatchMode.Anywhere; Values is {value, matchMode}, and the value itself is
        /// not checked for null.
        /// </summary>
        public static Condition Like(string propertyName, string value)
        {
            return Condition.Like(propertyName, value, MatchMode.Anywhere);
        }

        public static Condition Like(string propertyName, string value, MatchMode matchMode)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Like, propertyName, new object[] { value, matchMode });
        }

        public static Condition Like(Projections projection, string value)
        {
            return Condition.Like(projection, value, MatchMode.Anywhere);
        }

        /// <summary>
        /// The projection form puts the projection first: Values is {projection, value, matchMode}.
        /// </summary>
        public static Condition Like(Projections projection, string value, MatchMode matchMode)
        {
            if (projection == null)
                return null;

            return new Condition(Operator.Like, string.Empty, new object[] { projection, value, matchMode });
        }

      
        public static Condition Lt(string propertyName, object value)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Lt, propertyName, value);
        }

        public static Condition Lt(string propertyName, Projections projection)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Lt, propertyName, projection);
        }

        public static Condition Lt(Projections projection, object value)
        {
            if (projection == null)
                return null;

            return new Condition(Operator.Lt, string.Empty, new object[] { projection, value });
        }

       
        public static Condition LtProperty(string propertyName, string otherPropertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || string.IsNullOrWhiteSpace(otherPropertyName))
                return null;

            return new Condition(Operator.LtProperty, propertyName, otherPropertyName);
        }

        public static Condition LtProperty(string propertyName, Projections projections)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.LtProperty, propertyName, projections);
        }

        public static Condition LtProperty(Projections projections, string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || projections == null)
                return null;

            return new Condition(Operator.LtProperty, string.Empty, new object[] { projections, propertyName });
        }

        public static Condition LtProperty(Projections leftProjections, Projections rightProjections)
        {
            if (leftProjections == null || rightProjections == null)
                return null;

            return new Condition(Operator.LtProperty, string.Empty, new object[] { leftProjections, rightProjections });
        }

      
        public static Condition Grouping(string propertyName, bool value)
        {
            return Condition.GroupingValue(propertyName, value);
        }

        /// <summary>
        /// The bool binds to the object constructor and is boxed as the single element of Values.
        /// </summary>
        private static Condition GroupingValue(string propertyName, bool value)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            return new Condition(Operator.Grouping, propertyName, value);
        }
      
        /// <summary>
        /// Unlike the other factories there is no null check: PropertyName is empty and a null
        /// projection is stored as Values {null}.
        /// </summary>
        public static Condition Exists(Projections projection)
        {
            return new Condition(Operator.Exists, string.Empty, new object[] { projection });
        }
    }
}
