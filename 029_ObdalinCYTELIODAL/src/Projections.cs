/*
 * Builds query projection descriptors. Each instance pairs an Operator with a PropertyName, an
 * optional Alias and a Values array whose layout depends on the operator. Nested projections,
 * conditions, data types and subquery criteria are placed in Values or DetachedCriteria, so
 * factory calls compose into a tree. The static factories are the entry points, while As and
 * AsUpdate change the same instance and return it for chaining. GetMeta passes the instance to an
 * IProjectionMeta reader, and JSON handling is routed to ProjectionConverter by the attribute.
 */
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Obdalin.CYTELIO.DAL
{
   /// <summary>
    /// This class allows to define the Projections
    /// <para>The Projections can't be C# object:
    /// <para>Projections.Distinct(Projections.Property("Code"),Projections.Property("Site")) 
    ///       is not the same as Projections.Distinct(Projections.Property("Code")).Property("Site") </para>
    /// </summary>
    [JsonConverter(typeof(ProjectionConverter))]
    public class Projections
    {
        /// <summary>
        /// Usually a column name, but it is reused by some operators: the template for Function,
        /// the referenced alias for FromAlias, the partition property for RowNumber, Rank and
        /// DenseRank, and "*" for All.
        /// </summary>
        public string PropertyName { get; internal set; }

        private string _alias;

        public string Alias
        {
            get { return _alias; }
            // Every assignment goes through this check, including object initializers in the
            // factories and Copy, so a dotted alias throws wherever it is set; null and empty are
            // accepted.
            internal set
            {
                if (value != null && value.Contains("."))
                    throw new Exception("The projection's alias can't contain '.' character");

                _alias = value;
            }
        }

        public Operator Operator { get; internal set; }
        /// <summary>
        /// Operand slots whose order is fixed per operator, e.g. GroupBy(string) gives { option },
        /// GroupBy(Projections) gives { projections, option }, Having gives { property, o, oValue
        /// }.
        /// </summary>
        public object[] Values { get; internal set; }
        public DetachedCriteria DetachedCriteria { get; internal set; }
        /// <summary>
        /// Set only through AsUpdate or Copy; callers outside the assembly can read neither this
        /// flag nor its setter.
        /// </summary>
        internal Boolean IsUpdate { get; set; }

        //Json constructor
        public Projections() { }

        /// <summary>
        /// Base form used by most single-property factories; Values stays null.
        /// </summary>
        public Projections(string property, Operator operators)
        {
            this.PropertyName = property;
            this.Operator = operators;
        }

        /// <summary>
        /// Wraps one nested projection as the only element of Values and leaves PropertyName null;
        /// LTrim and RTrim use this for their projection overloads.
        /// </summary>
        public Projections(Projections projections, Operator operators)
        {
            this.Values = new object[] { projections };
            this.Operator = operators;
        }

        /// <summary>
        /// Runs the (property, operators) constructor first, then assigns Alias through the
        /// validating setter.
        /// </summary>
        public Projections(string property, string alias, Operator operators) : this(property, operators)
        {
            this.Alias = alias;
        }

        public Projections(string property, Operator operators, object[] values) : this(property, operators)
        {
            this.Values = values;
        }

        /// <summary>
        /// For operators whose operands are all in Values; PropertyName stays null.
        /// </summary>
        public Projections(Operator operators, object[] values)
        {
            this.Operator = operators;
            this.Values = values;
        }

        /// <summary>
        /// The operator is fixed to SubQuery, and the criteria go into their own property rather
        /// than into Values.
        /// </summary>
        public Projections(DetachedCriteria detachedCriteria)
        {
            this.DetachedCriteria = detachedCriteria;
            this.Operator = Operator.SubQuery;
        }

        
        /// <summary>
        /// Mutates this instance instead of returning a new one, so any other reference to the same
        /// projection sees the new alias too.
        /// </summary>
        public Projections As(string alias)
        {
            this.Alias = alias;
            return this;
        }

        /// <summary>
        /// Creates a fresh T with its parameterless constructor and asks it to read this
        /// projection; the cast throws if GetFrom returns an object that is not a T.
        /// </summary>
        public T GetMeta<T>() where T : Obdalin.CYTELIO.DAL.IProjectionMeta, new()
        {
            return (T)new T().GetFrom(this);
        }

        /// <summary>
        /// Empty counts as absent, so Distinct(), Now() and GroupBy(Projections), which store
        /// string.Empty, report false just like the null-property factories.
        /// </summary>
        public bool HasPropertyName()
        {
            return !string.IsNullOrEmpty(this.PropertyName);
        }

        public bool HasAlias()
        {
            return !string.IsNullOrEmpty(this.Alias);
        }

        /// <summary>
        /// Shallow copy: the Values array and the DetachedCriteria are shared by reference with the
        /// original, so changing an element of copy.Values also changes the source. T needs a
        /// public parameterless constructor for Activator.CreateInstance.
        /// </summary>
        public T Copy<T>() where T : Projections
        {
            var copy = (T)Activator.CreateInstance(typeof(T));

            if (copy == null)
                return null;

            copy.PropertyName = this.PropertyName;
            // Passes through the Alias setter again; it cannot throw here because the value was
            // already validated when first set.
            copy.Alias = this.Alias;
            copy.Operator = this.Operator;
            copy.Values = this.Values;
            copy.DetachedCriteria = this.DetachedCriteria;
            copy.IsUpdate = this.IsUpdate;

            return copy;
        }

        /// <summary>
        /// Mutates and returns this instance, like As.
        /// </summary>
        public Projections AsUpdate()
        {
            IsUpdate = true;
            return this;
        }

        public static Projections Property(string property, string alias)
        {
            return new Projections(property, alias, Operator.Select);
        }

        public static Projections Property(string property)
        {
            return new Projections(property, Operator.Select);
        }

        /// <summary>
        /// Stores string.Empty rather than null as the property.
        /// </summary>
        public static Projections Distinct()
        {
            return new Projections(string.Empty, Operator.Distinct);
        }

        public static Projections Distinct(string property)
        {
            return new Projections(property, Operator.Distinct);
        }

        public static Projections Avg(string property)
        {
            return new Projections(property, Operator.Avg);
        }

        #region Count
        public static Projections Count(string property)
        {
            return new Projections(property, Operator.Count);
        }

        /// <summary>
        /// Property is null, and the counted expression is the only element of Values.
        /// </summary>
        public static Projections Count(Projections projections)
        {
            return new Projections(null, Operator.Count, new object[] { projections });
        }

        public static Projections Count(string property, string alias)
        {
            return new Projections(property, alias, Operator.Count);
        }
        #endregion

        public static Projections First(string property)
        {
            return new Projections(property, Operator.First);
        }

        public static Projections Last(string property)
        {
            return new Projections(property, Operator.Last);
        }

        public static Projections Max(string property)
        {
            return new Projections(property, Operator.Max);
        }

        public static Projections Min(string property)
        {
            return new Projections(property, Operator.Min);
        }

        #region Sum
        public static Projections Sum(string property)
        {
            return new Projections(property, Operator.Sum);
        }

        public static Projections Sum(Projections projections)
        {
            return new Projections(Operator.Sum, new object[] { projections });
        }
        #endregion

        #region Abs
        public static Projections Abs(string property)
        {
            return new Projections(property, Operator.Abs);
        }

        public static Projections Abs(Projections projections)
        {
            return new Projections(Operator.Abs, new object[] { projections });
        }
        #endregion

        #region GroupBy
        /// <summary>
        /// Values holds just the option, which defaults to Select.
        /// </summary>
        public static Projections GroupBy(string property, GroupByOption option = GroupByOption.Select)
        {
            return new Projections(property, Operator.GroupBy, new object[] { option });
        }

        /// <summary>
        /// The nested projection comes first and the option second, one slot later than in the
        /// string overload.
        /// </summary>
        public static Projections GroupBy(Projections projections, GroupByOption option = GroupByOption.Select)
        {
            return new Projections(string.Empty, Operator.GroupBy, new object[] { projections, option });
        }
        #endregion

        /// <summary>
        /// The comparison operator and its value are kept beside the aggregated projection, giving
        /// Values = { property, o, oValue }.
        /// </summary>
        public static Projections Having(Projections property, Operator o, object oValue)
        {
            return new Projections(null, Operator.Having, new object[] { property, o, oValue });
        }

        public static Projections UCase(string property)
        {
            return new Projections(property, Operator.UCase);
        }

        public static Projections LCase(string property)
        {
            return new Projections(property, Operator.LCase);
        }

        #region Mid
        /// <summary>
        /// The two Mid overloads differ only in Values length: { start } here, { start, length }
        /// below.
        /// </summary>
        public static Projections Mid(string property, int start)
        {
            return new Projections(property, Operator.Mid, new object[] { start });
        }

        public static Projections Mid(string property, int start, int length)
        {
            return new Projections(property, Operator.Mid, new object[] { start, length });
        }
        #endregion

        public static Projections Len(string property)
        {
            return new Projections(property, Operator.Len);
        }

        #region Round
        /// <summary>
        /// Values = { decimals } here, while the projection overloads put the nested projection at
        /// index 0 and shift the second operand to index 1.
        /// </summary>
        public static Projections Round(string property, int decimals)
        {
            return new Projections(property, Operator.Round, new object[] { decimals });
        }

        public static Projections Round(Projections projections, int decimals)
        {
            return new Projections(string.Empty, Operator.Round, new object[] { projections, decimals });
        }

        /// <summary>
        /// A null criteria returns null instead of throwing; any ICriteria other than
        /// DetachedCriteria throws. The subquery then takes index 1, where the other overload keeps
        /// the int decimals.
        /// </summary>
        public static Projections Round(Projections projections, ICriteria detachedCriteria)
        {
            if (detachedCriteria == null)
                return null;

            if (!(detachedCriteria is DetachedCriteria))
                throw new InvalidOperationException("The param 'detachedCriteria' should is a instance of DetachedCriteria");

            return new Projections(string.Empty, Operator.Round, new object[] { projections, detachedCriteria });
        }
        #endregion

        public static Projections Now()
        {
            return new Projections(string.Empty, Operator.Now);
        }

        public static Projections Format(string property, string format)
        {
            return new Projections(property, Operator.Format, new object[] { format });
        }

        public static Projections Left(string property, int integer)
        {
            return new Projections(property, Operator.Left, new object[] { integer });
        }

        public static Projections Right(string property, int integer)
        {
            return new Projections(property, Operator.Right, new object[] { integer });
        }

        /// <summary>
        /// Same null and type checks as Round; the result carries the criteria in DetachedCriteria,
        /// not in Values.
        /// </summary>
        public static Projections SubQuery(ICriteria detachedCriteria)
        {
            if (detachedCriteria == null)
                return null;

            if (!(detachedCriteria is DetachedCriteria))
                throw new InvalidOperationException("The param 'detachedCriteria' should is a instance of DetachedCriteria");

            return new Projections(detachedCriteria as DetachedCriteria);
        }

        /// <summary>
        /// Values order is condition, then the result when true, then the result when false.
        /// </summary>
        public static Projections Conditional(Condition condition, Projections trueProjection, Projections falseProjection)
        {
            return new Projections(Operator.CaseWhen, new object[] { condition, trueProjection, falseProjection });
        }

        /// <summary>
        /// Cast stores { dataType, projections }, while Constant below puts the value first: {
        /// data, dataType }.
        /// </summary>
        public static Projections Cast(DataType dataType, Projections projections)
        {
            return new Projections(Operator.Cast, new object[] { dataType, projections });
        }

        public static Projections Constant(object data, DataType dataType)
        {
            return new Projections(Operator.Constant, new object[] { data, dataType });
        }

        /// <summary>
        /// The referenced alias goes into PropertyName, not Alias, so the no-dot check of the Alias
        /// setter does not apply to it.
        /// </summary>
        public static Projections FromAlias(string projectionsAlias)
        {
            if (string.IsNullOrEmpty(projectionsAlias))
                throw new Exception("The projections can't null or empty");

            return new Projections() { Operator = Operator.FromAlias, PropertyName = projectionsAlias };
        }

        /// <summary>
        /// A null or empty alias becomes "_dal_sort_row"; Rank and DenseRank use the same default,
        /// so unaliased window projections in one query share that alias.
        /// </summary>
        public static Projections RowNumber(string alias = "", string propertyPartition = "")
        {
            return new Projections { Operator = Operator.RowNumber, Alias = string.IsNullOrEmpty(alias) ? "_dal_sort_row" : alias, PropertyName = propertyPartition };
        }

        public static Projections Rank(string alias = "", string propertyPartition = "", OrderBy[] orders = null)
        {
            // The OrderBy[] is stored in Values through array covariance, so Values keeps the
            // runtime type OrderBy[] and writing a non-OrderBy element into it later throws
            // ArrayTypeMismatchException.
            return new Projections { Operator = Operator.Rank, Alias = string.IsNullOrEmpty(alias) ? "_dal_sort_row" : alias, PropertyName = propertyPartition, Values = orders };
        }

        public static Projections DenseRank(string alias = "", string propertyPartition = "", OrderBy[] orders = null)
        {
            return new Projections { Operator = Operator.DenseRank, Alias = string.IsNullOrEmpty(alias) ? "_dal_sort_row" : alias, PropertyName = propertyPartition, Values = orders };
        }

        /// <summary>
        /// Values = { datepart, start, projections }; PropertyName stays null.
        /// </summary>
        public static Projections DateAdd(Datepart datepart, int start, Projections projections)
        {
            return new Projections()
            {
                Operator = Operator.DateAdd,
                Values = new object[] { datepart, start, projections },
            };
        }

        /// <summary>
        /// Both DateDiff overloads build the same layout; index 1 holds either a raw start value or
        /// a projection, so readers must check its type.
        /// </summary>
        public static Projections DateDiff(Datepart datepart, object startdate, Projections projections)
        {
            return new Projections()
            {
                Operator = Operator.DateDiff,
                Values = new object[] { datepart, startdate, projections },
            };
        }

        public static Projections DateDiff(Datepart datepart, Projections startdate, Projections projections)
        {
            return new Projections()
            {
                Operator = Operator.DateDiff,
                Values = new object[] { datepart, startdate, projections },
            };
        }

        /// <summary>
        /// The property path puts the column in PropertyName with Values = { datepart }, while the
        /// projection overload below gives { datepart, projections }.
        /// </summary>
        public static Projections DatePart(Datepart datepart, string propertyName)
        {
            return new Projections(propertyName, Operator.DatePart, new object[] { datepart });
        }

        public static Projections DatePart(Datepart datepart, Projections projections)
        {
            return new Projections(Operator.DatePart, new object[] { datepart, projections });
        }

        /// <summary>
        /// Operator only; no property, alias or operands.
        /// </summary>
        public static Projections RowCount()
        {
            return new Projections { Operator = Operator.RowCount };
        }
        #region Concat
        /// <summary>
        /// The whole params array is one element of Values, so Concat(a, b, c) gives Values = { [a,
        /// b, c] } with Values.Length 1 whatever the count.
        /// </summary>
        public static Projections Concat(params Projections[] projections)
        {
            return new Projections()
            {
                Operator = Operator.Concat,
                Values = new object[] { projections }
            };
        }
        #endregion

        #region Plus
        /// <summary>
        /// Rejects null and exactly one operand. Builds a template from the operand count and the
        /// "+" symbol with CriteriaUtility.GenerateFormat, then hands it to Function; Subtract,
        /// Multiply and Divide follow the same path with their own symbols.
        /// </summary>
        public static Projections Plus(params Projections[] projections)
        {
            if (projections == null || projections.Length == 1)
                throw new InvalidOperationException("Projection.Plus : The total param should be greater than 1");

            return Projections.Function(CriteriaUtility.GenerateFormat(projections.Length, "+"), projections);
        }
        #endregion

        #region Subtract
        public static Projections Subtract(params Projections[] projections)
        {
            if (projections == null || projections.Length == 1)
                throw new InvalidOperationException("Projection.Subtract : The total param should be greater than 1");

            return Projections.Function(CriteriaUtility.GenerateFormat(projections.Length, "-"), projections);
        }
        #endregion

        #region Multiply
        public static Projections Multiply(params Projections[] projections)
        {
            if (projections == null || projections.Length == 1)
                throw new InvalidOperationException("Projection.Multiply : The total param should be greater than 1");

            return Projections.Function(CriteriaUtility.GenerateFormat(projections.Length, "*"), projections);
        }
        #endregion

        #region Divide
        public static Projections Divide(params Projections[] projections)
        {
            if (projections == null || projections.Length == 1)
                throw new InvalidOperationException("Projection.Divide : The total param should be greater than 1");

            return Projections.Function(CriteriaUtility.GenerateFormat(projections.Length, "/"), projections);
        }
        #endregion
        #region function
        /// <summary>
        /// Stores the template in PropertyName and, like Concat, wraps the operand array as the
        /// single element of Values.
        /// </summary>
        public static Projections Function(string functionTemplate, params Projections[] projections)
        {
            return new Projections
            {
                Operator = Operator.Function,
                PropertyName = functionTemplate,
                Values = new object[] { projections }
            };
        }
        #endregion

        #region LTrim
        public static Projections LTrim(string property)
        {
            return new Projections(property, Operator.LTrim);
        }

        /// <summary>
        /// Nested form: Values = { projections } with a null PropertyName.
        /// </summary>
        public static Projections LTrim(Projections projections)
        {
            return new Projections(projections, Operator.LTrim);
        }
        #endregion

        #region RTrim
        public static Projections RTrim(string property)
        {
            return new Projections(property, Operator.RTrim);
        }

        public static Projections RTrim(Projections projections)
        {
            return new Projections(projections, Operator.RTrim);
        }
        #endregion

        /// <summary>
        /// Produces two nested nodes: the outer LTrim's Values holds an RTrim projection, and only
        /// that inner node carries the property name.
        /// </summary>
        public static Projections Trim(string property)
        {
            return Projections.LTrim(Projections.RTrim(property));
        }

        public static Projections Trim(Projections projections)
        {
            return Projections.LTrim(Projections.RTrim(projections));
        }

        #region All
        /// <summary>
        /// Internal only; marks a select of every column with "*" as its property.
        /// </summary>
        internal static Projections All()
        {
            return new Projections()
            {
                Operator = Operator.All,
                PropertyName = "*"
            };
        }
        #endregion
    }
}
